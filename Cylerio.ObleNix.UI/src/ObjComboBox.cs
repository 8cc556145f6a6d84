/*
 * Holds the design-time settings of a combo box control built from an ObjBaseCtl. These are its
 * list items, a property name and initial value, and a set of layout and behaviour flags shown in
 * a property grid under the Combo Box category. The constructor passes a source control to the
 * base class, makes sure a property name exists, and gives the control a fresh item collection
 * linked back to it. Each value setter records in a matching private flag that the value was
 * changed. The public ShouldSerialize methods report that flag, so designer serialization writes
 * only the properties that were edited.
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
	/// <summary>
	/// Each setting pairs a backing field with a change flag. The fields keep their default values
	/// (false or null) until a setter receives a different value.
	/// </summary>
	public class ObjComboBox : ObjBaseCtl
	{
        private ComboBoxItemCollection _listitems;
        private bool _integerproperty;
        private bool _righttoleft;
        private bool _rightaligned;
        private bool _leftscroll;
        private bool _sorted;
        private bool _dropdownlist;
        private bool _userslanguage;
        private string _propertyvalue;

        /// <summary>
        /// When the source control has no property name, the control's Name is used instead. This
        /// goes through the overriding Property setter below, so an empty Name makes construction
        /// throw ArgumentNullException.
        /// </summary>
        public ObjComboBox(ObjBaseCtl basis) : base(basis)
        {
            if ((basis.Property == null) || (basis.Property.Length <= 0))
            {
                Property = Name;
            }
			// Replaces any item collection with an empty one, then sets its myMaster
			// back-reference to this control. The assignment must come first because the next line
			// dereferences the field.
			ListItems = new ComboBoxItemCollection();
            _listitems.myMaster = this;
        }

        /// <summary>
        /// Accepts any non-empty name. Null and the empty string both throw ArgumentNullException,
        /// so a combo box is never left without a property name.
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

        /// <summary>
        /// DesignerSerializationVisibility.Content makes the designer serialize the items inside
        /// the collection rather than the collection reference. The Editor attribute opens
        /// ComboBoxItemCollectionTypeEditor from the property grid.
        /// </summary>
        [Category("Combo Box")]
        [Description("The items in the combo box.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor(typeof(ComboBoxItemCollectionTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [FriendlyDisplayNameAttribute("List items")]
        public ComboBoxItemCollection ListItems
        {
            get
            {
                return _listitems;
            }
            // Stores the given collection reference as is.
            set
            {
                _listitems = value;
            }
        }

        [Category("Combo Box")]
        [Description("Specifies if the property value is an integer.")]
        [FriendlyDisplayNameAttribute("Integer property value")]
        public bool IntegerProperty
        {
            get
            {
                return _integerproperty;
            }
            // Only a real change sets the serialization flag. On a new control, assigning false
            // leaves the flag clear, while assigning true sets it.
            set
            {
                if (value != _integerproperty)
                {
                    _integerproperty = value;
                    shouldSerializeIntegerProperty = true;
                }
            }
        }
        /// <summary>
        /// Once set, this flag is never cleared in this class. Turning the value true and then back
        /// to false therefore still serializes false explicitly.
        /// </summary>
        private bool shouldSerializeIntegerProperty;
        /// <summary>
        /// The designer and PropertyGrid find this method by name through the
        /// ShouldSerialize&lt;Property&gt; convention. Returning false keeps IntegerProperty out of
        /// the generated code.
        /// </summary>
        public bool ShouldSerializeIntegerProperty()
        {
            return shouldSerializeIntegerProperty;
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
            // Uses the same compare-then-flag pattern as IntegerProperty, and each boolean
            // property below does likewise.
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
        /// This property only stores the value and its flag; nothing in this class reorders
        /// ListItems based on it.
        /// </summary>
        [Category("Combo Box")]
        [Description("If True, the order of the items will be based on the order in which they appear in the collection. If False, the items are alphabetically sorted.")]
        public bool Sorted
        {
            get
            {
                return _sorted;
            }
            set
            {
                if (value!=_sorted)
                {
                    _sorted = value;
                    shouldSerializeSorted = true;
                }
            }
        }
        private bool shouldSerializeSorted;
        public bool ShouldSerializeSorted()
        {
            return shouldSerializeSorted;
        }

        [Category("Combo Box")]
        [Description("Should the edit field be replaced by a static text field?")]
        [FriendlyDisplayNameAttribute("Drop-down list")]
        public bool DropDownList
        {
            get
            {
                return _dropdownlist;
            }
            set
            {
                if (value != _dropdownlist)
                {
                    _dropdownlist = value;
                    shouldSerializeDropDownList = true;
                }
            }
        }
        private bool shouldSerializeDropDownList;
        public bool ShouldSerializeDropDownList()
        {
            return shouldSerializeDropDownList;
        }

        [Category("Combo Box")]
        [Description("Should the control use the user's code page?")]
        [FriendlyDisplayNameAttribute("User's language")]
        public bool UsersLanguage
        {
            get
            {
                return _userslanguage;
            }
            set
            {
                if (value != _userslanguage)
                {
                    _userslanguage = value;
                    shouldSerializeUsersLanguage = true;
                }
            }
        }
        private bool shouldSerializeUsersLanguage;
        public bool ShouldSerializeUsersLanguage()
        {
            return shouldSerializeUsersLanguage;
        }

        [Category("Combo Box")]
        [Description("The initial value of the property.")]
        [FriendlyDisplayNameAttribute("Initial value")]
        public string PropertyValue
        {
            get
            {
                return _propertyvalue;
            }
            // On strings, != compares contents, so assigning an equal but distinct string instance
            // does not mark the property for serialization. Null and the empty string are unequal,
            // so switching between them does set the flag.
            set
            {
                if (value != _propertyvalue)
                {
                    _propertyvalue = value;
                    shouldSerializePropertyValue = true;
                }
            }
        }
        private bool shouldSerializePropertyValue;
        /// <summary>
        /// Returns false until PropertyValue has received a value different from the one it held,
        /// so an initial value that was never set is left out of designer output.
        /// </summary>
        public bool ShouldSerializePropertyValue()
        {
            return shouldSerializePropertyValue;
        }
    }
}
