/*
 * Holds three build switches for an MSI project and records which of them have been changed, so a
 * serializer can skip the rest. Each property setter stores a new value and sets a matching
 * private flag. The flag is never cleared, and the public ShouldSerialize methods report it to
 * serializers and property grids.
 */
using System;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.Formats
{
    [Serializable()]
    public class MSISettings : GridObjectNoComponent
    {
        /// <summary>
        /// The backing fields start as false before the constructor runs. So the constructor's
        /// assignments count as changes only when they assign true.
        /// </summary>
        private bool _incrementupdatersequence;
        private bool _nomsiremoveemptyfolders;
        private bool _extractassemblyattribs;

        public MSISettings()
            : base()
        {
            // Defaults are assigned through the setters rather than the fields.
            // IncrementUpdaterSequence goes from false to false, so its flag stays unset. The
            // other two go from false to true, so their flags are already set when construction
            // ends.
            this.IncrementUpdaterSequence = false;
            this.NoMSIRemoveEmptyFolders = true;
            this.ExtractAssemblyAttribs = true;
        }

        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Category("MSI Project Build Settings")]
        [FriendlyDisplayName("Increment updater sequence at build")]
        [System.ComponentModel.Description("Determines whether or not the updater sequence number should be incremented automatically at build time.")]
        public bool IncrementUpdaterSequence
        {
            get
            {
                return _incrementupdatersequence;
            }
            set
            {
                // Assigning the current value again does nothing, so it never marks the property
                // for serialization.
                if (value != _incrementupdatersequence)
                {
                    _incrementupdatersequence = value;
                    // Once set, the flag stays set. Setting the value back to its default later
                    // still reports it as one to serialize.
                    this.shouldSerializeIncrementUpdaterSequence = true;
                }
            }
        }

        private bool shouldSerializeIncrementUpdaterSequence;

        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.Description("Suppresses the default MSI behavior of removing folders automatically as they become empty.")]
        [System.ComponentModel.Category("MSI Project Build Settings")]
        [FriendlyDisplayName("Prevent Windows Installer from removing empty folders")]
        public bool NoMSIRemoveEmptyFolders
        {
            get
            {
                return _nomsiremoveemptyfolders;
            }
            set
            {
                if (value != _nomsiremoveemptyfolders)
                {
                    _nomsiremoveemptyfolders = value;
                    shouldSerializeNoMSIRemoveEmptyFolders = true;
                }
            }
        }

        private bool shouldSerializeNoMSIRemoveEmptyFolders;

        [FriendlyDisplayName("Extract .NET assembly attributes at build")]
        [System.ComponentModel.Description("Should ObleNix automatically attempt to extract the attributes for registered .NET assemblies at build time?")]
        [System.ComponentModel.Category("MSI Project Build Settings")]
        [System.ComponentModel.DefaultValue(true)]
        public bool ExtractAssemblyAttribs
        {
            get
            {
                return _extractassemblyattribs;
            }
            set
            {
                if (value != _extractassemblyattribs)
                {
                    _extractassemblyattribs = value;
                    shouldSerializeExtractAssemblyAttribs = true;
                }
            }
        }

        private bool shouldSerializeExtractAssemblyAttribs;

        /// <summary>
        /// System.ComponentModel and XmlSerializer find these by the
        /// ShouldSerialize&lt;PropertyName&gt; naming pattern and use them to decide whether to
        /// persist each property.
        /// </summary>
        public bool ShouldSerializeIncrementUpdaterSequence()
        {
            return shouldSerializeIncrementUpdaterSequence;
        }

        public bool ShouldSerializeNoMSIRemoveEmptyFolders()
        {
            return shouldSerializeNoMSIRemoveEmptyFolders;
        }

        public bool ShouldSerializeExtractAssemblyAttribs()
        {
            return shouldSerializeExtractAssemblyAttribs;
        }
    }
}
