/*
 * Holds one shell verb, with its verb name, localizable command text, argument and sequence
 * number, for editing in a property grid. Each setter stores a value only when it differs from the
 * current one and then raises a matching flag. The ShouldSerialize methods report those flags,
 * which the WinForms property grid finds by naming convention, so only properties changed since
 * construction are treated as set. No code here clears a flag once it is raised.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Cylerio.ObleNix.Converters;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
    /// <summary>
    /// Property grid object describing a shell verb.
    /// </summary>
    public class ObjVerb : GridObject
    {
        private string _verb;
        private LocalizableString _command;
        private LocalizableString _argument;
        private int _sequence;

        /// <summary>
        /// All flags start false, so a new object reports nothing as set even though Sequence holds
        /// 0 and the other fields are null.
        /// </summary>
        private bool shouldSerializeVerb         = false;
        private bool shouldSerializeCommand      = false;
        private bool shouldSerializeArgument     = false;
        private bool shouldSerializeSequence     = false;

        public ObjVerb()
        {
        }

        [Category("Verb Properties")]
        [Description("The verb for the command.")]
        public string Verb
        {
            get{ return _verb; }
            set 
            {
                if ( value != _verb)
                {
                    // The equality test runs first, so assigning null while _verb is still null is
                    // ignored rather than rejected; a different null or empty value throws and
                    // leaves both _verb and its flag unchanged.
                    if (null == value || value.Length <= 0) throw new ArgumentNullException("Verb","Value cannot be null.");
                    _verb = value;
                    shouldSerializeVerb = true;
                }
            }   
        }

        [Editor(typeof(LocalizedFormattedTextTypeEditor), typeof(UITypeEditor))]
        [Description("The localizable text displayed on the context menu." )]
        [Category("Verb Properties")]
        [TypeConverter(typeof(LocalizedFormattedTextTypeConverter))]
        public LocalizableString Command
        {
            get{ return _command; }
            set 
            {
                // Casting to object forces a reference comparison, so an equal but distinct
                // LocalizableString still counts as a change, while reassigning the same instance
                // does nothing.
                if ((object)value != (object)_command)
                {
                    _command = value;
                    shouldSerializeCommand = true;
                }
            }
        }

        [Description("Value for the command arguments. Note that the resolution of properties in the Argument field is limited. A property formatted as [Property] in this field can only be resolved if the property already has the intended value when the component owning the verb is installed. For example, for the argument \"[#MyDoc.doc]\" to resolve to the correct value, the same process must be installing the file MyDoc.doc and the component that owns the verb.")]
        [Category("Verb Properties")]
        [TypeConverter(typeof(LocalizedFormattedTextTypeConverter))]
        [Editor(typeof(LocalizedFormattedTextTypeEditor), typeof(UITypeEditor))]
        public LocalizableString Argument
        {
            get{ return _argument; }
            set 
            {
                // Uses the same reference-only test as Command, so a new but equal instance also
                // raises the flag.
                if ((object)value != (object)_argument)
                {
                    _argument = value;
                    shouldSerializeArgument = true;
                }
            }
        }

        [Description("The sequence of the commands. Only verbs for which the Sequence field is not empty or zero are used to prepare an ordered list for the default value of the shell key. The Verb with the lowest value in this field becomes the default verb.")]
        [Category("Verb Properties")]
        public int Sequence
        {
            get{ return _sequence; }
            set 
            {
                // On a new object, assigning 0 matches the default and leaves the flag false;
                // assigning 3 and then 0 leaves the flag true.
                if (value != _sequence)
                {
                    _sequence = value;
                    shouldSerializeSequence = true;
                }
            }
        }

        /// <summary>
        /// Becomes true after the first successful change to a non-empty verb and stays true.
        /// </summary>
        public bool ShouldSerializeVerb()
        {
            return shouldSerializeVerb;
        }
        public bool ShouldSerializeCommand()
        {
            return shouldSerializeCommand;
        }
        public bool ShouldSerializeArgument()
        {
            return shouldSerializeArgument;
        }
        public bool ShouldSerializeSequence()
        {
            return shouldSerializeSequence;
        }
    }
}
