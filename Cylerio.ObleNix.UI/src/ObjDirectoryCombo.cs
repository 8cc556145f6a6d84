/*
 * Holds the design-time settings of a directory combo control built from an ObjBaseCtl. These are
 * a property name and value, layout flags, and a switch for each kind of drive the list may
 * contain. The constructor passes the source control to the base class and falls back to the
 * control's Name when the source has no property name. Boolean setters follow a change-tracking
 * pattern, setting a private flag whenever the stored value actually changes. The paired
 * ShouldSerialize methods expose those flags to the designer, so only edited settings are written
 * out. The six drive switches start false on a new control.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using System.Resources;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	public class ObjDirectoryCombo : ObjBaseCtl
	{
        private string _propertyvalue;
        private bool _righttoleft;
        private bool _rightaligned;
        private bool _leftscroll;
        private bool _showremovablevolumes;
        private bool _showfixedvolumes;
        private bool _showremotevolumes;
        private bool _showcdromvolumes;
        private bool _showramdiskvolumes;
        private bool _showfloppyvolumes;

        /// <summary>
        /// The test reads the source control's Property, not this instance's. Property = Name goes
        /// through the override below, so a null or empty Name throws ArgumentNullException during
        /// construction.
        /// </summary>
        public ObjDirectoryCombo(ObjBaseCtl basis) : base(basis)
        {
            if ((basis.Property == null) || (basis.Property.Length <= 0))
            {
                Property = Name;
            }
        }

        /// <summary>
        /// Rejects null and empty names alike, which keeps every directory combo bound to some
        /// property name.
        /// </summary>
        public override string Property
        {
            get
            {
                return base.Property;
            }
            set
            {
                if ((value == null) || (value.Length <= 0))
                    throw new ArgumentNullException("Property", "Property name cannot be null.");
                base.Property = value;
            }
        }

        [Category("Combo Box")]
        [Description("The value of the associated property.")]
        [FriendlyDisplayNameAttribute("Property value")]
        public string PropertyValue
        {
            get
            {
                return _propertyvalue;
            }
            // Stores any value, including null, with no comparison against the current value.
            set
            {
                _propertyvalue = value;
            }
        }
        private bool shouldSerializePropertyValue;
        /// <summary>
        /// Returns the private flag declared just above. The designer calls this by name to decide
        /// whether PropertyValue is written.
        /// </summary>
        public bool ShouldSerializePropertyValue()
        {
            return shouldSerializePropertyValue;
        }

        [Category("Combo Box")]
        [Description("Specifies if the control uses right-to-left reading order.")]
        [FriendlyDisplayNameAttribute("Right-to-left reading")]
        public bool RightToLeft
        {
            get
            {
                return _righttoleft;
            }
            // Assigning the current value does nothing, so a fresh control given false leaves the
            // flag clear. The first real change sets the flag, and nothing here resets it.
            set
            {
                if (value != _righttoleft)
                {
                    _righttoleft = value;
                    shouldSerializeRightToLeft = true;
                }
            }
        }
        /// <summary>
        /// Stays true after the first change even if the value is later set back. The designer then
        /// writes the default value explicitly.
        /// </summary>
        private bool shouldSerializeRightToLeft;
        public bool ShouldSerializeRightToLeft()
        {
            return shouldSerializeRightToLeft;
        }

        [Category("Combo Box")]
        [Description("Specifies if the control is right-aligned.")]
        [FriendlyDisplayNameAttribute("Right aligned")]
        public bool RightAligned
        {
            get
            {
                return _rightaligned;
            }
            set
            {
                if (value != _rightaligned)
                {
                    _rightaligned = value;
                    shouldSerializeRightAligned = true;
                }
            }
        }
        private bool shouldSerializeRightAligned;
        public bool ShouldSerializeRightAligned()
        {
            return shouldSerializeRightAligned;
        }

        [Category("Combo Box")]
        [Description("Should the control have the vertical scrollbar on the left side?")]
        [FriendlyDisplayNameAttribute("Left-hand scroll bar")]
        public bool LeftScroll
        {
            get
            {
                return _leftscroll;
            }
            set
            {
                if (value != _leftscroll)
                {
                    _leftscroll = value;
                    shouldSerializeLeftScroll = true;
                }
            }
        }
        private bool shouldSerializeLeftScroll;
        public bool ShouldSerializeLeftScroll()
        {
            return shouldSerializeLeftScroll;
        }

        /// <summary>
        /// Each Show...Volumes property is an independent switch. None of them is checked against
        /// the others, so all six may be false, or all true, at once.
        /// </summary>
        [Category("Combo Box")]
        [Description("Does the control list removable drives?")]
        [FriendlyDisplayNameAttribute("List removable drives")]
        public bool ShowRemovableVolumes
        {
            get
            {
                return _showremovablevolumes;
            }
            set
            {
                if (value != _showremovablevolumes)
                {
                    _showremovablevolumes = value;
                    shouldSerializeShowRemovableVolumes = true;
                }
            }
        }
        private bool shouldSerializeShowRemovableVolumes;
        /// <summary>
        /// Through the ShouldSerialize naming convention, this decides whether ShowRemovableVolumes
        /// appears in serialized output. A switch left untouched is omitted, and its field keeps
        /// the default false.
        /// </summary>
        public bool ShouldSerializeShowRemovableVolumes()
        {
            return shouldSerializeShowRemovableVolumes;
        }

        [Category("Combo Box")]
        [Description("Does the control list fixed (hard) drives?")]
        [FriendlyDisplayNameAttribute("List fixed drives")]
        public bool ShowFixedVolumes
        {
            get
            {
                return _showfixedvolumes;
            }
            set
            {
                if (value != _showfixedvolumes)
                {
                    _showfixedvolumes = value;
                    shouldSerializeShowFixedVolumes = true;
                }
            }
        }
        private bool shouldSerializeShowFixedVolumes;
        public bool ShouldSerializeShowFixedVolumes()
        {
            return shouldSerializeShowFixedVolumes;
        }

        [Category("Combo Box")]
        [Description("Does the control list network drives?")]
        [FriendlyDisplayNameAttribute("List network drives")]
        public bool ShowRemoteVolumes
        {
            get
            {
                return _showremotevolumes;
            }
            // Same pattern: setting true on a new control sets both the value and the flag, and
            // setting false afterwards changes only the value.
            set
            {
                if (value != _showremotevolumes)
                {
                    _showremotevolumes = value;
                    shouldSerializeShowRemoteVolumes = true;
                }
            }
        }
        private bool shouldSerializeShowRemoteVolumes;
        public bool ShouldSerializeShowRemoteVolumes()
        {
            return shouldSerializeShowRemoteVolumes;
        }

        [Category("Combo Box")]
        [Description("Does the control list CD-ROM drives?")]
        [FriendlyDisplayNameAttribute("List CD-ROM drives")]
        public bool ShowCDROMVolumes
        {
            get
            {
                return _showcdromvolumes;
            }
            set
            {
                if (value != _showcdromvolumes)
                {
                    _showcdromvolumes = value;
                    shouldSerializeShowCDROMVolumes = true;
                }
            }
        }
        private bool shouldSerializeShowCDROMVolumes;
        public bool ShouldSerializeShowCDROMVolumes()
        {
            return shouldSerializeShowCDROMVolumes;
        }

        [Category("Combo Box")]
        [Description("Does the control list RAM drives?")]
        [FriendlyDisplayNameAttribute("List RAM drives")]
        public bool ShowRAMDiskVolumes
        {
            get
            {
                return _showramdiskvolumes;
            }
            set
            {
                if (value != _showramdiskvolumes)
                {
                    _showramdiskvolumes = value;
                    shouldSerializeShowRAMDiskVolumes = true;
                }
            }
        }
        private bool shouldSerializeShowRAMDiskVolumes;
        public bool ShouldSerializeShowRAMDiskVolumes()
        {
            return shouldSerializeShowRAMDiskVolumes;
        }

        /// <summary>
        /// Last of the drive switches. Like the others, it only stores its value and change flag,
        /// and no other member of this class reads it.
        /// </summary>
        [Category("Combo Box")]
        [Description("Does the control list floppy drives?")]
        [FriendlyDisplayNameAttribute("List floppy drives")]
        public bool ShowFloppyVolumes
        {
            get
            {
                return _showfloppyvolumes;
            }
            set
            {
                if (value != _showfloppyvolumes)
                {
                    _showfloppyvolumes = value;
                    shouldSerializeShowFloppyVolumes = true;
                }
            }
        }
        private bool shouldSerializeShowFloppyVolumes;
        public bool ShouldSerializeShowFloppyVolumes()
        {
            return shouldSerializeShowFloppyVolumes;
        }
    }
}
