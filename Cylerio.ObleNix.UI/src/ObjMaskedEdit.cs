/*
 * Holds the designer-side settings of a masked edit control, whose Text carries the mask pattern
 * and whose PropertyValue gives an initial value. The PropertyValue setter raises a change flag
 * only when the value differs, and ShouldSerializePropertyValue returns that flag for
 * System.ComponentModel.
 */
namespace Cylerio.ObleNix.UI
{
	using System;
	using System.ComponentModel;
	using Cylerio.ObleNix.Library;

	public class ObjMaskedEdit : ObjBaseCtl
	{
		private bool shouldSerializePropertyValue = false;
		private string _propertyvalue = null;

		public ObjMaskedEdit(ObjBaseCtl basis)
			: base(basis)
		{
			// A missing property name on the basis is replaced by Name through the checked setter,
			// so an empty Name throws here.
			if (basis.Property == null || basis.Property.Length <= 0)
				Property = Name;
		}

		/// <summary>
		/// Delegates to the base and exists to give Text the mask-related category, description and
		/// display name.
		/// </summary>
		[Category("Masked Edit")]
		[Description("The mask pattern used by the control. See Masked Edit in help. To set the font and font style, prefix this value with {\\style} or {&&style}. Where style is the name of a Text Style.")]
		[FriendlyDisplayNameAttribute("Mask pattern")]
		public override LocalizableString Text
		{
			get { return base.Text; }
			set { base.Text = value; }
		}

		[Category("Masked Edit")]
		[Description("The initial value of the property.")]
		[FriendlyDisplayNameAttribute("Initial value")]
		public string PropertyValue
		{
			get { return _propertyvalue; }
			set 
			{
				// An equal string is ignored; "" over the initial null counts as a change.
				if (value != _propertyvalue)
				{
					_propertyvalue = value;
					shouldSerializePropertyValue = true;
				}
			}
		}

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

		public bool ShouldSerializePropertyValue()
		{
			return shouldSerializePropertyValue;
		}
	}
}
