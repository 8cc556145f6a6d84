/*
 * Holds the designer-side settings of a list box: its item collection, several layout flags, an
 * integer-value flag and an initial value. Each setter writes its field and raises a matching
 * change flag only when the new value differs from the stored one. The public ShouldSerializeX
 * methods return those flags, and System.ComponentModel finds such methods by name to decide
 * whether a property is persisted. The flags start false, the constructor sets none of them and
 * nothing here clears them, so a property counts as changed after any setter call that altered it,
 * even if it is later set back.
 */
namespace Cylerio.ObleNix.UI
{
	using System;
	using System.ComponentModel;
	using Cylerio.ObleNix.Library;

	public class ObjListBox : ObjBaseCtl
	{
		/// <summary>
		/// Created in the constructor, so it is non-null until ListItems is assigned. It has no
		/// ShouldSerialize method; the Content visibility on ListItems governs how it is persisted.
		/// </summary>
		private ListBoxItemCollection _listitems = null;
		/// <summary>
		/// Each shouldSerializeX field pairs with the value field after it: it is false at start,
		/// becomes true on the first real change through the setter, and is read by the matching
		/// ShouldSerializeX method.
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
        private bool shouldSerializeUsersLanguage = false;
        private bool _userslanguage = false;
		private bool shouldSerializePropertyValue = false;
		private string _propertyvalue = null;
		
		/// <summary>
		/// Builds on the basis control through the base constructor, then makes sure a property
		/// name exists and gives the list its own empty item collection.
		/// </summary>
		public ObjListBox(ObjBaseCtl basis)
			: base(basis)
		{
			// When the basis has no property name, the control's Name is used. This assignment
			// goes through the override below, so an empty or null Name throws
			// ArgumentNullException during construction.
			if (basis.Property == null || basis.Property.Length <= 0)
				Property = Name;

			_listitems = new ListBoxItemCollection();
			// Links the new collection back to this control through its myMaster field.
			_listitems.myMaster = this;
		}

		/// <summary>
		/// Rejects null and empty names with ArgumentNullException, so assigning "" throws instead
		/// of clearing the name; any other string is passed to the base.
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
		/// Content visibility makes the designer serializer write the items inside the collection
		/// rather than the collection reference, and the Editor attribute gives the property grid a
		/// collection editor for it.
		/// </summary>
		[Category("List Box")]
		[Description("The items in the list box.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[FriendlyDisplayNameAttribute("List items")]
		[Editor(typeof(ListBoxItemCollectionTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public ListBoxItemCollection ListItems
		{
			get { return _listitems;  }
			// Stores the given object as is, including null, and does not set its myMaster.
			set { _listitems = value; }
		}

		[Category("List Box")]
		[Description("Specifies if the property value is an integer.")]
		[FriendlyDisplayNameAttribute("Integer property value")]
		public bool IntegerProperty
		{
			get { return _integerproperty; }
			set 
			{
				// Comparing first makes assigning the current value a no-op: on a new control,
				// setting false leaves the flag false, while setting true and then false leaves
				// the value false and the flag true.
				if (value != _integerproperty)
				{
					_integerproperty = value;
					shouldSerializeIntegerProperty = true;
				}
			}
		}

		[Category("List Box")]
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

		[Category("List Box")]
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

		[Category("List Box")]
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

		[Category("List Box")]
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

        [Category("List Box")]
        [Description("Should the control use the user's code page?")]
        [FriendlyDisplayNameAttribute("User's language")]
        public bool UsersLanguage
        {
            get { return _userslanguage; }
            set 
            {
                if (value != _userslanguage)
                {
                    _userslanguage = value;
                    shouldSerializeUsersLanguage = true;
                }
            }
        }

		[System.ComponentModel.Category("List Box")]
		[System.ComponentModel.Description("The initial value of the property.")]
		[FriendlyDisplayNameAttribute("Initial value")]
		public string PropertyValue
		{
			get { return _propertyvalue; }
			set 
			{
				// String != compares contents, so an equal string changes nothing, but null and ""
				// differ: assigning "" on a new control stores it and raises the flag.
				if (value != _propertyvalue)
				{
					_propertyvalue = value;
					shouldSerializePropertyValue = true;
				}
			}
		}

		/// <summary>
		/// Returns the change flag, so a property that no setter has changed is left out when
		/// serializing.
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

        public bool ShouldSerializeUsersLanguage()
        {
            return shouldSerializeUsersLanguage;
        }

		public bool ShouldSerializePropertyValue()
		{
			return shouldSerializePropertyValue;
		}
	}
}
