/*
 * Holds the designer-side settings of a list view: its item collection, layout flags, an icon
 * size, an integer-value flag and an initial value. Every setter compares the new value with the
 * stored one and, only on a difference, stores it and raises a private change flag. The public
 * ShouldSerializeX methods return these flags, and System.ComponentModel looks such methods up by
 * name to choose which properties to persist. The flags start false and nothing here resets them,
 * so they record that a value was changed at some point, not that it differs from its starting
 * value.
 */
namespace Cylerio.ObleNix.UI
{
    using System;
    using System.ComponentModel;
    using Cylerio.ObleNix.Library;

    public class ObjListView : ObjBaseCtl
    {
        /// <summary>
        /// Set to a fresh collection by the constructor; it has no ShouldSerialize method of its
        /// own and is persisted through the Content visibility on ListItems.
        /// </summary>
        private ListViewItemCollection _listitems = null;
        /// <summary>
        /// Change flags pair with the value field declared just after each one and stay true once
        /// raised.
        /// </summary>
        private bool shouldSerializeIntegerProperty = false;
        private bool _integerproperty = false;
        private bool shouldSerializeRightToLeft = false;
        private bool _righttoleft = false;
        private bool shouldSerializeRightAligned = false;
        private bool _rightaligned = false;
        private bool shouldSerializeLeftScroll = false;
        private bool _leftscroll = false;
        private bool shouldSerializeSorted = false;
        private bool _sorted = false;
        private bool shouldSerializeFixedSize = false;
        private bool _fixedsize = false;
        private bool shouldSerializeIconSize = false;
        /// <summary>
        /// Not initialised, so it starts at the default value of IconSize, and
        /// ShouldSerializeIconSize stays false until a different value is assigned.
        /// </summary>
        private IconSize _iconsize;
        private bool shouldSerializePropertyValue = false;
        private string _propertyvalue = null;

        /// <summary>
        /// Passes the basis to the base constructor, fills in a missing property name, then creates
        /// an empty item collection owned by this control.
        /// </summary>
        public ObjListView(ObjBaseCtl basis)
            : base(basis)
        {
            // An absent or empty name on the basis is replaced by the control's Name through the
            // checked setter below, so an empty Name makes construction throw
            // ArgumentNullException.
            if (basis.Property == null || basis.Property.Length <= 0)
                Property = Name;

            _listitems = new ListViewItemCollection();
            // Points the collection back at this control through its myMaster field.
            _listitems.myMaster = this;
        }

        /// <summary>
        /// The setter throws ArgumentNullException for both null and "", so the name cannot be
        /// cleared once set.
        /// </summary>
        public override string Property
        {
            get { return base.Property; }
            set 
            {
                if (value == null || value.Length <= 0)
                    throw new ArgumentNullException("Property", "Property name cannot be null.");
                base.Property = value;
            }
        }

        /// <summary>
        /// Content visibility makes the serializer write the items rather than the collection
        /// reference; the Editor attribute supplies the property grid's collection editor.
        /// </summary>
        [Category("List View")]
        [Description("The items in the list view.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [FriendlyDisplayNameAttribute("List items")]
        [Editor(typeof(ListViewItemCollectionTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public ListViewItemCollection ListItems
        {
            get { return _listitems;  }
            // Takes the given collection as is, including null, without setting its myMaster.
            set { _listitems = value; }
        }

        [Category("List View")]
        [Description("Specifies if the property value is an integer.")]
        [FriendlyDisplayNameAttribute("Integer property value")]
        public bool IntegerProperty
        {
            get { return _integerproperty; }
            set 
            {
                // Example: on a new control RightToLeft is false; assigning false does nothing,
                // assigning true stores it and raises the flag, and a later false keeps the flag
                // true.
                if (value != _integerproperty)
                {
                    _integerproperty = value;
                    shouldSerializeIntegerProperty = true;
                }
            }
        }

        [Category("List View")]
        [Description("Specifies if the control uses right-to-left reading order.")]
        [FriendlyDisplayNameAttribute("Right-to-left reading")]
        public bool RightToLeft
        {
            get { return _righttoleft; }
            set 
            {
                if (value != _righttoleft)
                {
                    _righttoleft = value;
                    shouldSerializeRightToLeft = true;
                }
            }
        }

        [Category("List View")]
        [Description("Specifies if the control is right-aligned.")]
        [FriendlyDisplayNameAttribute("Right aligned")]
        public bool RightAligned
        {
            get { return _rightaligned; }
            set 
            {
                if (value != _rightaligned)
                {
                    _rightaligned = value;
                    shouldSerializeRightAligned = true;
                }
            }
        }

        [Category("List View")]
        [Description("Should the control have the vertical scrollbar on the left side?")]
        [FriendlyDisplayNameAttribute("Left-hand scroll bar")]
        public bool LeftScroll
        {
            get { return _leftscroll; }
            set 
            {
                if (value != _leftscroll)
                {
                    _leftscroll = value;
                    shouldSerializeLeftScroll = true;
                }
            }
        }

        [Category("List View")]
        [Description("If True, the order of the items will be based on the order in which they appear in the collection. If False, the items are alphabetically sorted.")]
        public bool Sorted
        {
            get { return _sorted; }
            set 
            {
                if (value != _sorted)
                {
                    _sorted = value;
                    shouldSerializeSorted = true;
                }
            }
        }

        [Category("List View")]
        [Description("If this is False, the icon image is stretched to fit. Otherwise it is cropped.")]
        [FriendlyDisplayNameAttribute("Don't stretch icons")]
        public bool FixedSize
        {
            get { return _fixedsize; }
            set 
            {
                if (value != _fixedsize)
                {
                    _fixedsize = value;
                    shouldSerializeFixedSize = true;
                }
            }
        }

        [Category("List View")]
        [Description("The dimensions of the icon image to use.")]
        [FriendlyDisplayNameAttribute("Icon image size")]
        public IconSize IconSize
        {
            get { return _iconsize; }
            set 
            {
                // Uses IconSize's != operator, so assigning the value already held, including the
                // starting default on a new control, raises no flag.
                if (value != _iconsize)
                {
                    _iconsize = value;
                    shouldSerializeIconSize = true;
                }
            }
        }

        [System.ComponentModel.Category("List View")]
        [System.ComponentModel.Description("The initial value of the property.")]
        [FriendlyDisplayNameAttribute("Initial value")]
        public string PropertyValue
        {
            get { return _propertyvalue; }
            set 
            {
                // String comparison is by content: "abc" over "abc" is ignored, while "" over the
                // initial null counts as a change and raises the flag.
                if (value != _propertyvalue)
                {
                    _propertyvalue = value;
                    shouldSerializePropertyValue = true;
                }
            }
        }

        /// <summary>
        /// Returns the change flag kept by the setter above; false means no setter call has changed
        /// the value yet.
        /// </summary>
        public bool ShouldSerializeIntegerProperty()
        {
            return shouldSerializeIntegerProperty;
        }

        public bool ShouldSerializeRightToLeft()
        {
            return shouldSerializeRightToLeft;
        }

        public bool ShouldSerializeRightAligned()
        {
            return shouldSerializeRightAligned;
        }

        public bool ShouldSerializeLeftScroll()
        {
            return shouldSerializeLeftScroll;
        }

        public bool ShouldSerializeSorted()
        {
            return shouldSerializeSorted;
        }

        public bool ShouldSerializeFixedSize()
        {
            return shouldSerializeFixedSize;
        }

        public bool ShouldSerializeIconSize()
        {
            return shouldSerializeIconSize;
        }

        public bool ShouldSerializePropertyValue()
        {
            return shouldSerializePropertyValue;
        }
    }
}
