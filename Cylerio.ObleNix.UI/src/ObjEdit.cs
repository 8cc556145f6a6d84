/*
 * Holds the design-time settings of an edit box control built from an ObjBaseCtl. These are a
 * required property name, an initial value, the display text, and flags for integer values,
 * reading order, alignment, scroll bar side, multiple lines and password entry. The constructor
 * falls back to the control's Name when the source has no property name. Text is overridden only
 * to give it an Edit Box category and a description of the style and length prefixes; it forwards
 * straight to the base class. Every other setter stores its value and, on a real change, sets a
 * flag that the matching ShouldSerialize method reports to the designer.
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
	public class ObjEdit : ObjBaseCtl
	{
        private string _propertyvalue;
        private bool _integerproperty;
        private bool _righttoleft;
        private bool _rightaligned;
        private bool _leftscroll;
        private bool _multiline;
        private bool _password;

        /// <summary>
        /// Name is assigned through the validating Property setter. An empty Name, when the source
        /// has no property name, throws ArgumentNullException.
        /// </summary>
        public ObjEdit(ObjBaseCtl basis) : base(basis)
        {
            if ((basis.Property == null) || (basis.Property.Length <= 0))
            {
                Property = Name;
            }
        }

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

        /// <summary>
        /// The style and length prefixes in the description are not parsed here. Both get and set
        /// hand the LocalizableString straight to the base class.
        /// </summary>
        [Category("Edit Box")]
        [Description("To set the font and font style, prefix this value with {\\style} or {&&style}. Where style is the name of a Text Style. To specify the number of characters the user can enter, add {n} after font specifications, where n is a positive integer.")]
        public override LocalizableString Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        [Category("Edit Box")]
        [Description("The initial value of the property.")]
        [FriendlyDisplayNameAttribute("Initial value")]
        public string PropertyValue
        {
            get
            {
                return _propertyvalue;
            }
            // String != compares contents, so reassigning identical text does not mark the value.
            // Changing from null to an empty string does set the flag, since those are unequal.
            set
            {
                if (value != _propertyvalue)
                {
                    _propertyvalue = value;
                    shouldSerializePropertyValue = true;
                }
            }
        }
        /// <summary>
        /// Never cleared. An initial value that is edited and then restored to null is still
        /// reported as needing serialization.
        /// </summary>
        private bool shouldSerializePropertyValue;
        public bool ShouldSerializePropertyValue()
        {
            return shouldSerializePropertyValue;
        }

        [Category("Edit Box")]
        [Description("Specifies if the property value is an integer.")]
        [FriendlyDisplayNameAttribute("Integer property value")]
        public bool IntegerProperty
        {
            get
            {
                return _integerproperty;
            }
            // IntegerProperty and PropertyValue are independent here: setting one neither changes
            // nor checks the other.
            set
            {
                if (value != _integerproperty)
                {
                    _integerproperty = value;
                    shouldSerializeIntegerProperty = true;
                }
            }
        }
        private bool shouldSerializeIntegerProperty;
        public bool ShouldSerializeIntegerProperty()
        {
            return shouldSerializeIntegerProperty;
        }

        [Category("Edit Box")]
        [Description("Specifies if the control uses right-to-left reading order.")]
        [FriendlyDisplayNameAttribute("Right-to-left reading")]
        public bool RightToLeft
        {
            get
            {
                return _righttoleft;
            }
            set
            {
                if (value != _righttoleft)
                {
                    _righttoleft = value;
                    shouldSerializeRightToLeft = true;
                }
            }
        }
        private bool shouldSerializeRightToLeft;
        public bool ShouldSerializeRightToLeft()
        {
            return shouldSerializeRightToLeft;
        }

        [Category("Edit Box")]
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

        [Category("Edit Box")]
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

        [Category("Edit Box")]
        [Description("Does this edit box support more than one line of text?")]
        [FriendlyDisplayNameAttribute("Multiple lines")]
        public bool MultiLine
        {
            get
            {
                return _multiline;
            }
            // Records only the choice and its change flag. MultiLine and Password are not checked
            // against each other.
            set
            {
                if (value != _multiline)
                {
                    _multiline = value;
                    shouldSerializeMultiLine = true;
                }
            }
        }
        private bool shouldSerializeMultiLine;
        public bool ShouldSerializeMultiLine()
        {
            return shouldSerializeMultiLine;
        }

        [Category("Edit Box")]
        [Description("Is this a password field?")]
        [FriendlyDisplayNameAttribute("Password field")]
        public bool Password
        {
            get
            {
                return _password;
            }
            set
            {
                if (value != _password)
                {
                    _password = value;
                    shouldSerializePassword = true;
                }
            }
        }
        private bool shouldSerializePassword;
        /// <summary>
        /// Reports whether Password has ever been changed on this object, not whether it differs
        /// from its default now.
        /// </summary>
        public bool ShouldSerializePassword()
        {
            return shouldSerializePassword;
        }
    }
}
