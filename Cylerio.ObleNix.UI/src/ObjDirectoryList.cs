/*
 * Holds the design-time settings of a directory list control built from an ObjBaseCtl. These are a
 * required property name, a property value, and three layout flags grouped under Directory List in
 * the property grid. The constructor supplies the control's Name as the property name when the
 * source has none. The boolean setters set a private flag on the first real change, and the
 * ShouldSerialize methods expose those flags so the designer writes only settings that were
 * edited.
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
	public class ObjDirectoryList : ObjBaseCtl
	{
        private string _propertyvalue;
        private bool _righttoleft;
        private bool _rightaligned;
        private bool _leftscroll;

        /// <summary>
        /// Property = Name uses the validating setter. A source with no property name, combined
        /// with an empty Name, therefore makes construction fail with ArgumentNullException.
        /// </summary>
        public ObjDirectoryList(ObjBaseCtl basis) : base(basis)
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
                // Null and empty names both throw. The exception carries "Property" as its
                // parameter name.
                if ((value == null) || (value.Length <= 0))
                    throw new ArgumentNullException("Property", "Property name cannot be null.");
                base.Property = value;
            }
        }

        [Category("Directory List")]
        [Description("The value of the associated property.")]
        [FriendlyDisplayNameAttribute("Property value")]
        public string PropertyValue
        {
            get
            {
                return _propertyvalue;
            }
            // Stores the value unconditionally, null included.
            set
            {
                _propertyvalue = value;
            }
        }
        private bool shouldSerializePropertyValue;
        public bool ShouldSerializePropertyValue()
        {
            return shouldSerializePropertyValue;
        }

        [Category("Directory List")]
        [Description("Specifies if the control uses right-to-left reading order.")]
        [FriendlyDisplayNameAttribute("Right-to-left reading order")]
        public bool RightToLeft
        {
            get
            {
                return _righttoleft;
            }
            // Setting a value equal to the current one leaves the flag unchanged. After one
            // change, the flag stays set for the life of the object.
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

        [Category("Directory List")]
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

        [Category("Directory List")]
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
        /// <summary>
        /// Returns false until LeftScroll has been changed at least once, which keeps an untouched
        /// left-scroll setting out of designer output.
        /// </summary>
        public bool ShouldSerializeLeftScroll()
        {
            return shouldSerializeLeftScroll;
        }
    }
}
