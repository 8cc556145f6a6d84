using System;
using System.Data;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;
using Cylerio.ObleNix.Library;
using Utility = Cylerio.ObleNix.Library.Utility;

namespace Cylerio.ObleNix.Converters
{
	#region Key converters
	/// <summary>
	/// Shows a key as stored and takes typed text only when it is one of the values the matching
	/// drop-down editor offers (a key of the table it lists); empty text clears the value.
	/// </summary>
	public abstract class KeyTypeConverter : StringConverter
	{
		/// <summary>
		/// The values the property may take.
		/// </summary>
		protected abstract ICollection GetKeys(ITypeDescriptorContext context);

		/// <summary>
		/// What a value is, for the message on a wrong one, e.g. "feature".
		/// </summary>
		protected abstract string KeyName { get; }

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				string text = (string)value;
				if (text.Length == 0)
					return text;
				foreach (object key in GetKeys(context))
				{
					if (key.ToString().Equals(text))
						return text;
				}
				throw new ArgumentException("'" + text + "' is not a " + KeyName + " of this project.");
			}
			return base.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// The values of one column of a project table, none when the project lacks the table.
		/// </summary>
		protected static ICollection TableKeys(string table, int column)
		{
			ArrayList keys = new ArrayList();
			if (Utility.CurrentProject != null && Utility.CurrentProject.Tables.Contains(table))
			{
				foreach (DataRow row in Utility.CurrentProject.Tables[table].Rows)
				{
					if (row.RowState != DataRowState.Deleted)
						keys.Add(row[column].ToString());
				}
			}
			return keys;
		}
	}

	/// <summary>
	/// A standard action or a custom action of the project (ActionTypeEditor).
	/// </summary>
	public class ActionTypeConverter : KeyTypeConverter
	{
		protected override ICollection GetKeys(ITypeDescriptorContext context)
		{
			ArrayList keys = new ArrayList(Utility.StandardActions);
			keys.AddRange(TableKeys("CustomAction", 0));
			return keys;
		}

		protected override string KeyName { get { return "standard or custom action"; } }
	}

	/// <summary>
	/// An AppId of the project (AppIdTypeEditor).
	/// </summary>
	public class AppIdTypeConverter : KeyTypeConverter
	{
		protected override ICollection GetKeys(ITypeDescriptorContext context)
		{
			return TableKeys("AppId", 0);
		}

		protected override string KeyName { get { return "AppId"; } }
	}

	/// <summary>
	/// A control attribute (AttributeTypeEditor).
	/// </summary>
	public class AttributeTypeConverter : KeyTypeConverter
	{
		protected override ICollection GetKeys(ITypeDescriptorContext context)
		{
			return Utility.StandardAttributes;
		}

		protected override string KeyName { get { return "control attribute"; } }
	}

	/// <summary>
	/// A Binary table resource (BinaryTypeEditor).
	/// </summary>
	public class BinaryTypeConverter : KeyTypeConverter
	{
		protected override ICollection GetKeys(ITypeDescriptorContext context)
		{
			return TableKeys("Binary", 0);
		}

		protected override string KeyName { get { return "binary resource"; } }
	}

	/// <summary>
	/// A COM class of the project (ComClassTypeEditor).
	/// </summary>
	public class ComClassTypeConverter : KeyTypeConverter
	{
		protected override ICollection GetKeys(ITypeDescriptorContext context)
		{
			return TableKeys("Class", 0);
		}

		protected override string KeyName { get { return "COM class"; } }
	}

	/// <summary>
	/// A component of the project (ComponentTypeEditor).
	/// </summary>
	public class ComponentTypeConverter : KeyTypeConverter
	{
		protected override ICollection GetKeys(ITypeDescriptorContext context)
		{
			return TableKeys("Component", 0);
		}

		protected override string KeyName { get { return "component"; } }
	}

	/// <summary>
	/// A control of the dialog being edited (ControlTypeEditor.ParentDialog).
	/// </summary>
	public class ControlTypeConverter : KeyTypeConverter
	{
		protected override ICollection GetKeys(ITypeDescriptorContext context)
		{
			ArrayList keys = new ArrayList();
			if (Utility.CurrentProject != null && Utility.CurrentProject.Tables.Contains("Control"))
			{
				foreach (DataRow row in Utility.CurrentProject.Tables["Control"].Select("Dialog_='" + ("" + ControlTypeEditor.ParentDialog).Replace("'", "''") + "'"))
					keys.Add(row[1].ToString());
			}
			return keys;
		}

		protected override string KeyName { get { return "control on this dialog"; } }
	}

	/// <summary>
	/// What a control condition does to its control (ControlActionTypeEditor).
	/// </summary>
	public class ControlActionTypeConverter : KeyTypeConverter
	{
		internal static readonly string[] Actions = new string[] {"Default", "Disable", "Enable", "Hide", "Show"};

		protected override ICollection GetKeys(ITypeDescriptorContext context)
		{
			return Actions;
		}

		protected override string KeyName { get { return "control action (Default, Disable, Enable, Hide or Show)"; } }
	}

	/// <summary>
	/// A directory of the project, by its identifier (DirTypeEditor and its drop-downs).
	/// </summary>
	public class DirTypeConverter : KeyTypeConverter
	{
		protected override ICollection GetKeys(ITypeDescriptorContext context)
		{
			return TableKeys("Directory", 0);
		}

		protected override string KeyName { get { return "directory"; } }
	}

	/// <summary>
	/// A feature of the project (FeatureTypeEditor).
	/// </summary>
	public class FeatureTypeConverter : KeyTypeConverter
	{
		protected override ICollection GetKeys(ITypeDescriptorContext context)
		{
			return TableKeys("Feature", 0);
		}

		protected override string KeyName { get { return "feature"; } }
	}

	/// <summary>
	/// A feature that holds the object's component (FeatureComponentTypeEditor).
	/// </summary>
	public class FeatureComponentTypeConverter : KeyTypeConverter
	{
		protected override ICollection GetKeys(ITypeDescriptorContext context)
		{
			return FeatureComponentTypeEditor.GetFeatures(context);
		}

		protected override string KeyName { get { return "feature that holds this component"; } }
	}

	/// <summary>
	/// A file of the project, by its File key (FileTypeEditor).
	/// </summary>
	public class FileTypeConverter : KeyTypeConverter
	{
		protected override ICollection GetKeys(ITypeDescriptorContext context)
		{
			return TableKeys("File", 0);
		}

		protected override string KeyName { get { return "file"; } }
	}

	/// <summary>
	/// An Icon table entry (IconTypeEditor).
	/// </summary>
	public class IconTypeConverter : KeyTypeConverter
	{
		protected override ICollection GetKeys(ITypeDescriptorContext context)
		{
			return TableKeys("Icon", 0);
		}

		protected override string KeyName { get { return "icon"; } }
	}

	/// <summary>
	/// A MIME content type of the project (MIMETypeEditor).
	/// </summary>
	public class MIMETypeConverter : KeyTypeConverter
	{
		protected override ICollection GetKeys(ITypeDescriptorContext context)
		{
			return TableKeys("MIME", 0);
		}

		protected override string KeyName { get { return "MIME content type"; } }
	}

	/// <summary>
	/// A ProgId of the project (ProgIdTypeEditor).
	/// </summary>
	public class ProgIdTypeConverter : KeyTypeConverter
	{
		protected override ICollection GetKeys(ITypeDescriptorContext context)
		{
			return TableKeys("ProgId", 0);
		}

		protected override string KeyName { get { return "ProgId"; } }
	}

	/// <summary>
	/// A _Storages entry (StorageTypeEditor).
	/// </summary>
	public class StorageTypeConverter : KeyTypeConverter
	{
		protected override ICollection GetKeys(ITypeDescriptorContext context)
		{
			return TableKeys("_Storages", 0);
		}

		protected override string KeyName { get { return "storage"; } }
	}

	/// <summary>
	/// An upgraded image of the patch (UpgradedImageEditor).
	/// </summary>
	public class UpgradedImageConverter : KeyTypeConverter
	{
		protected override ICollection GetKeys(ITypeDescriptorContext context)
		{
			return TableKeys("UpgradedImages", 0);
		}

		protected override string KeyName { get { return "upgraded image"; } }
	}
	#endregion

	#region Text converters
	/// <summary>
	/// A conditional statement, shown and taken as written; the Condition Builder checks it.
	/// </summary>
	public class ConditionTypeConverter : StringConverter
	{
	}

	/// <summary>
	/// Formatted text, shown and taken as written. Binary data (a byte[] property) shows as
	/// "(Binary Data)" and is changed through its editor only.
	/// </summary>
	public class FormattedTextTypeConverter : StringConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (context != null && context.PropertyDescriptor != null && context.PropertyDescriptor.PropertyType != typeof(string))
				return false;
			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value is byte[] && destinationType == typeof(string))
				return "(Binary Data)";
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// A value edited as a whole table by its editor (launch conditions): the grid shows the
	/// property's text and takes none.
	/// </summary>
	public class LaunchCondTypeConverter : StringConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return false;
		}
	}

	/// <summary>
	/// A feature's conditions, edited through FeatureCondTypeEditor only.
	/// </summary>
	public class FeatureCondTypeConverter : LaunchCondTypeConverter
	{
	}

	/// <summary>
	/// A GUID in the installer's form, {XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX} in upper case; the
	/// blank GUID shows as empty text and empty text gives it. Typed GUIDs may leave out the braces.
	/// </summary>
	public class GuidTypeConverter : GuidConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value is Guid && destinationType == typeof(string))
			{
				Guid guid = (Guid)value;
				return guid == Guid.Empty ? "" : guid.ToString("B").ToUpper();
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				string text = ((string)value).Trim();
				if (text.Length == 0)
					return Guid.Empty;
				return new Guid(text);
			}
			return base.ConvertFrom(context, culture, value);
		}
	}

	/// <summary>
	/// An icon index: the zero-based position of an icon in its file, or a negative resource ID.
	/// </summary>
	public class IconIndexTypeConverter : Int32Converter
	{
	}

	/// <summary>
	/// A LocalizableString shown as its ToString does: "{ID} text" when the text is a string table
	/// entry, the text alone otherwise. Typed "{ID} text" refers to the entry ID and writes the text
	/// into it for the default language; any other text is unlocalized.
	/// </summary>
	public class LocalizedTextTypeConverter : TypeConverter
	{
		private static readonly Regex Localized = new Regex(@"^\{([^{}\s]+)\} (.*)$", RegexOptions.Singleline);

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
				return value == null ? "" : value.ToString();
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				string text = (string)value;
				LocalizableString str = new LocalizableString("");
				Match m = Localized.Match(text);
				if (m.Success && Utility.CurrentProject.Tables.Contains("ASString"))
				{
					str.ID = m.Groups[1].Value;
					str.Text = m.Groups[2].Value;
					Utility.SetString(str.ID, Utility.GetDefaultLCID(), str.Text);
				}
				else
				{
					str.ID = null;
					str.Text = text;
				}
				return str;
			}
			return base.ConvertFrom(context, culture, value);
		}
	}

	/// <summary>
	/// A LocalizableString of formatted text; shown and taken as LocalizedTextTypeConverter does.
	/// </summary>
	public class LocalizedFormattedTextTypeConverter : LocalizedTextTypeConverter
	{
	}

	/// <summary>
	/// A LocalizableString of rich text: shown as "(Rich Text)", after its "{ID}" when localized,
	/// and changed through LocalizedRtfTypeEditor only.
	/// </summary>
	public class LocalizedRtfTypeConverter : LocalizedTextTypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return false;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				LocalizableString str = value as LocalizableString;
				if (str == null)
					return "";
				return str.ID != null ? "{" + str.ID + "} (Rich Text)" : "(Rich Text)";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
	#endregion
}
