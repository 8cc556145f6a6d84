/*
 * Converts enum values to and from their display text in a property grid. The display text is each
 * field's DescriptionAttribute, or the field name when it has none. ConvertTo maps an enum value
 * or a field name to that text, and ConvertFrom maps text back to a value through GetEnumValue.
 * The enum type given to the constructor is kept in myVal for the string-based lookups.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Globalization;
namespace Cylerio.ObleNix.Library
{
    /// <summary>
    /// Provides description of Enum values in the PropertyGrid
    /// </summary>
	public class EnumDescConverter : EnumConverter
	{
		/// <summary>
		/// Enum type passed to the constructor; the string-based lookups search its fields.
		/// </summary>
		protected Type myVal;

		public static string GetEnumDescription(Enum value)
		{
			FieldInfo fi = value.GetType().GetField(value.ToString());
			if(fi == null)
				return value.ToString();

			DescriptionAttribute[] attributes = 
				(DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);

			// Only the first DescriptionAttribute counts; a member Low without one yields "Low".
			return (attributes.Length > 0) ? attributes[0].Description : value.ToString();
		}

		public static string GetEnumDescription(Type value, string name)
		{
			FieldInfo fi = value.GetField(name);
			if(fi == null)
				return name;

			DescriptionAttribute[] attributes = 
				(DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);

			return (attributes.Length > 0) ? attributes[0].Description : name;
		}

		public static object GetEnumValue(Type value, string description)
		{
			FieldInfo[] fis = value.GetFields();

			foreach(FieldInfo fi in fis)
			{
				DescriptionAttribute[] attributes = 
					(DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);

				if(attributes.Length > 0)
				{
					if(attributes[0].Description == description)
					{
						return fi.GetValue(fi.Name);
					}
				}
				// Fields are scanned in order and each is tested by description, then by name, so
				// the first field that matches either way wins.
				if(fi.Name == description)
				{
					return fi.GetValue(fi.Name);
				}
			}
			// With no match the input text itself comes back, not an enum value.
			return description;
		}

		public EnumDescConverter(Type type) : base(type)
		{
			myVal = type;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, 
			object value, Type destinationType)
		{
			if(value is Enum && destinationType == typeof(string))
			{
				return GetEnumDescription((Enum)value);
			}

			else if(value is string && destinationType == typeof(string))
			{
				return GetEnumDescription(myVal, (string)value);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if(value is string)
			{
				return GetEnumValue(myVal, (string)value);
			}
			else if(value is Enum)
			{
				return GetEnumDescription((Enum)value);
			}
			return base.ConvertFrom (context, culture, value);
		}
	}
}
