/*
 * Models one named property for a property grid, with an identifier-checked name and a localizable
 * value whose text may not be empty. Each setter records that its property was assigned, and the
 * ShouldSerialize methods report those flags to the grid or designer.
 */
namespace Cylerio.ObleNix.UI
{
	using System;
	using System.ComponentModel;

	using Cylerio.ObleNix.Library;
	using Cylerio.ObleNix.Converters;

	using System.Drawing.Design;

	#region GridObject

	public class ObjProperty : Library.GridObject
	{
		private string _name;
		private Library.LocalizableString _value;

		private bool shouldSerializeName;
		private bool shouldSerializeValue;

		public ObjProperty()
		{}

		[
			Category("Property"),
			Description("The name of the property. This must be unique. If this is all capitals, it is a public property. Otherwise, it is a private property.")
		]
		public string Name
		{
			get { return _name; }
			set
			{
				// Assigning the current name again does nothing and does not mark it for
				// serialization; ValidateIdentifier runs before the store, so if it throws, the
				// old name stays.
				if(value != _name)
				{
					if(null == value || 0 == value.Length)
					{
						throw new ArgumentNullException("Name", "The value cannot be null.");
					}
					Utility.ValidateIdentifier(value);
					_name = value;
                    shouldSerializeName = true;
				}
			}
		}

		[
			Category("Property"),
			Description("The value of the property. Cannot be null and cannot reference another property. Can optionally be localized."),
			Editor(typeof(LocalizedTextTypeEditor), typeof(UITypeEditor)),
			TypeConverter(typeof(LocalizedTextTypeConverter))
		]
		public Library.LocalizableString Value
		{
			get { return _value; }
			set
			{
				if(_value != value)
				{
					if(null == value.Text || 0 == value.Text.Length)
					{
						throw new ArgumentNullException("Value", "The value cannot be null. To clear this property's value, remove the property.");
					}
					_value = value;
					shouldSerializeValue = true;
				}
			}
		}

		/// <summary>
		/// Matched to Name by the ShouldSerialize naming convention; once a name is set, nothing in
		/// this class clears the flag.
		/// </summary>
		public bool ShouldSerializeName()
		{
			return shouldSerializeName;
		}

		public bool ShouldSerializeValue()
		{
			return shouldSerializeValue;
		}

	}
	#endregion GridObject
}
