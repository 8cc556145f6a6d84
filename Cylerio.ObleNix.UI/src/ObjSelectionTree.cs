/*
 * Describes a selection tree control built from an existing ObjBaseCtl. It adds reading-order,
 * alignment and scroll-bar switches and a required associated property name. The constructor takes
 * the property name from Name when the basis has none, and the Property override rejects empty
 * names. Each boolean setter marks its property for serialization only when the value changes, and
 * the matching ShouldSerialize method reports that mark to the component model.
 */
using System;
using System.ComponentModel;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Converters;

namespace Cylerio.ObleNix.UI
{
	#region ObjSelectionTree Declaration
	public class ObjSelectionTree : ObjBaseCtl
	{
		// property backers
		private string _propertyvalue;
		private bool _righttoleft;
		private bool _rightaligned;
		private bool _leftscroll;

		// serialization state holders
		private bool shouldSerializePropertyValue;
		private bool shouldSerializeRightToLeft;
		private bool shouldSerializeRightAligned;
		private bool shouldSerializeLeftScroll;

		#region Constructor(s)
		public ObjSelectionTree(ObjBaseCtl basis) : base(basis)
		{
			// A basis without a property name gets the control's Name instead. If Name is itself
			// null or empty, the Property setter below throws, so construction fails.
			if(basis.Property == null || basis.Property.Length <= 0)
				Property = Name;
		}
		#endregion

		#region Base Property Overrides
		public override string Property
		{
			get { return base.Property; }
			
			set
			{
				// Empty strings are rejected along with null, and both throw
				// ArgumentNullException.
				if (value == null || value.Length <= 0)
					throw new System.ArgumentNullException("Property", "Property name cannot be null.");

				base.Property = value;
			}
		}
		#endregion

		#region ObjSelectionTree Public Properties
		[Category("Selection Tree"),
		Description("The value of the associated property."), FriendlyDisplayName("Property value")]
		public string PropertyValue
		{
			get { return _propertyvalue; }
			set { _propertyvalue = value; }
		}

		[Category("Selection Tree"),
		Description("Specifies if the control uses right-to-left reading order."),
		FriendlyDisplayName("Right-to-left reading")]
		public bool RightToLeft
		{
			get { return _righttoleft; }
			
			set
			{
				// Only a real change sets the flag. On a new control, assigning false leaves it
				// unset and assigning true sets it. Assigning false again afterwards keeps it set,
				// because nothing clears it.
				if (value != _righttoleft)
				{
					_righttoleft = value;
					shouldSerializeRightToLeft = true;
				}
			}
		}

		[Category("Selection Tree"),
		Description("Specifies if the control is right-aligned."), FriendlyDisplayName("Right aligned")]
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

	
		[Category("Selection Tree"),
		Description("Should the control have the vertical scrollbar on the left side?"), FriendlyDisplayName("Left-hand scroll bar")]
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
		

		#endregion

		#region Serialization Control Methods
		public bool ShouldSerializePropertyValue()
		{
			return shouldSerializePropertyValue;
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
		#endregion
	}
	#endregion
}
