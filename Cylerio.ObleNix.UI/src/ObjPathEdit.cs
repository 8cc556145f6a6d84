/*
 * Holds the designer-side settings of a path edit control: an initial value and two layout flags,
 * with Text described as carrying style and length prefixes. Each setter stores the value and
 * raises its change flag only when the value differs, and the public ShouldSerializeX methods
 * return those flags so System.ComponentModel persists only properties that were changed. Nothing
 * here resets a flag once raised.
 */
namespace Cylerio.ObleNix.UI
{
	using System;
	using System.ComponentModel;
	using Cylerio.ObleNix.Library;

	public class ObjPathEdit : ObjBaseCtl
	{
		private bool shouldSerializePropertyValue = false;
		private string _propertyvalue = null;
		private bool shouldSerializeRightToLeft = false;
		private bool _righttoleft = false;
		private bool shouldSerializeRightAligned = false;
		private bool _rightaligned = false;

		public ObjPathEdit(ObjBaseCtl basis)
			: base(basis)
		{
			// Falls back to the control's Name when the basis has no property name, using the
			// override below, which throws if Name is empty too.
			if (basis.Property == null || basis.Property.Length <= 0)
				Property = Name;
		}

		/// <summary>
		/// Delegates to the base; the override exists to attach the path edit category and
		/// description.
		/// </summary>
		[Category("Path Edit")]
		[Description("To set the font and font style, prefix this value with {\\style} or {&&style}. Where style is the name of a Text Style. To specify the number of characters the user can enter, add {n} after font specifications, where n is a positive integer.")]
		public override LocalizableString Text
		{
			get { return base.Text; }
			set { base.Text = value; }
		}

		[Category("Path Edit")]
		[Description("The initial value of the property.")]
		[FriendlyDisplayNameAttribute("Initial value")]
		public string PropertyValue
		{
			get { return _propertyvalue; }
			set 
			{
				// String equality is by content, so re-assigning the same text leaves the flag as
				// it was, while "" over null raises it.
				if (value != _propertyvalue)
				{
					_propertyvalue = value;
					shouldSerializePropertyValue = true;
				}
			}
		}

		[Category("Path Edit")]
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

		[Category("Path Edit")]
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

		/// <summary>
		/// Rejects null and "" with ArgumentNullException; the constructor relies on this check
		/// when it fills in the name.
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
		/// Each ShouldSerializeX method returns the flag its setter raises on the first real
		/// change.
		/// </summary>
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
	}
}
