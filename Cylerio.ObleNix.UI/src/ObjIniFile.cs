/*
 * Holds the editable fields of one INI file entry for a property grid. ComponentModel attributes
 * choose each property's category, description, editor and type converter. Each setter stores a
 * new value only when it differs from the current one, and then sets a matching flag. The text
 * setters also reject empty text by throwing ArgumentNullException before anything is stored. The
 * ShouldSerialize methods return those flags, using the ComponentModel naming pattern that tells a
 * property descriptor whether a property holds a value to persist or show as changed.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Converters;
using System.Resources;
using System.Drawing.Design;


namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Grid object describing an INI file entry to be written by the installer.
	/// </summary>
	public class ObjIniFile : GridObject
	{
		/// <summary>
		/// Backing fields start at their defaults, and nothing is checked until a setter runs.
		/// </summary>
		private LocalizableString _filename;
		private string _directory;
		private LocalizableString _section;
		private LocalizableString _key;
		private LocalizableString _value;
		private INIAction _action;
		/// <summary>
		/// There is one flag per property, and only that property's setter sets it, when the value
		/// changes. No code here clears a flag.
		/// </summary>
		private bool shouldSerializeFileName = false;
		private bool shouldSerializeDirectory = false;
		private bool shouldSerializeSection = false;
		private bool shouldSerializeKey = false;
		private bool shouldSerializeValue = false;
		private bool shouldSerializeAction = false;
		

		/// <summary>
		/// Leaves every field at its default, so every ShouldSerialize method returns false until a
		/// setter changes a value.
		/// </summary>
		public ObjIniFile()
		{
			
		}
		

		[Category("INI Properties")]
		[Description("The name of the INI file to which to write the information.")]
		[FriendlyDisplayName("INI filename")]
		[Editor(typeof(LocalizedTextTypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(LocalizedTextTypeConverter))]
		public LocalizableString FileName
		{
			get 
			{
				return _filename;
			}
			set 
			{
				// Assigning the current value skips both the empty-text check and the flag, so the
				// flag stays as it was.
				if (value != _filename)
				{
					// For example, assigning a string whose Text is "" throws here, leaving
					// _filename and shouldSerializeFileName unchanged.
					if (value.Text == null || value.Text.Length == 0)
					{
						throw new ArgumentNullException("FileName","Value cannot be null.");
					}
					_filename = value;
					shouldSerializeFileName = true;
				}
			}
		}

		[Category("INI Properties")]
		[Editor(typeof(DirTypeEditorDropDownNoEdit), typeof(UITypeEditor))]
		[Description("The name of a property having a value that resolves to the full path of the folder containing the INI file. The property can be the identifier of a directory (such as INSTALLDIR), a property set by the AppSearch action, or any other property that represents a full path. If this field is left blank, the INI file is created in the Windows folder.")]
		public string Directory
		{
			get 
			{
				return _directory;
			}
			set 
			{
				// Unlike the text properties, Directory accepts any string, including empty. Its
				// description says a blank value means the Windows folder.
				if (value != _directory)
				{				
					_directory = value;
					shouldSerializeDirectory = true;
				}
			}
		}

		[Category("INI Properties")]
		[Description("The name of an INI section. This will be represented in the INI file in the format [SectionName].")]
		[Editor(typeof(LocalizedTextTypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(LocalizedTextTypeConverter))]
		public LocalizableString Section
		{
			get 
			{
				return _section;
			}
			set 
			{
				if (value != _section)
				{
					// This uses the same empty-text rule as FileName, Key and Value: a Section
					// with null or zero-length Text is rejected before storing.
					if (value.Text == null || value.Text.Length == 0)
					{
						throw new ArgumentNullException("Sectioun","Value cannot be null.");
					}
					_section = value;
					shouldSerializeSection = true;
				}
			}
		}

		[Category("INI Properties")]
		[Description("The name of an INI key for which to specify a value. This will be written under the section specified in the Section field and will be written as a key-and-value pair in the format 'KeyName=Value' without the quotes.")]
		[Editor(typeof(LocalizedTextTypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(LocalizedTextTypeConverter))]
		public LocalizableString Key
		{
			get 
			{
				return _key;
			}
			set 
			{
				if (value != _key)
				{
					if (value.Text == null || value.Text.Length == 0)
					{
						throw new ArgumentNullException("Key","Value cannot be null.");
					}
					_key = value;
					shouldSerializeKey = true;
				}
			}
		}

		[Category("INI Properties")]
		[Description("The value assigned to the key. This will be written under the section specified in the Section field and will be written as a key-and-value pair in the format 'KeyName=Value' without the quotes.")]
		[Editor(typeof(LocalizedTextTypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(LocalizedTextTypeConverter))]
		public LocalizableString Value
		{
			get 
			{
				return _value;
			}
			set 
			{
				if (value != _value)
				{
					if (value.Text == null || value.Text.Length == 0)
					{
						throw new ArgumentNullException("Value","Value cannot be null.");
					}
					_value = value;
					shouldSerializeValue = true;
				}
			}
		}
		
		[Category("INI Properties")]
		[Description("The type of modification to be made.")]
		[TypeConverter(typeof(EnumDescConverter))]
		public INIAction Action
		{
			get 
			{
				return _action;
			}
			set 
			{
				// Any INIAction value is accepted without checks. EnumDescConverter controls how
				// the grid shows it.
				if (value != _action)
				{
					_action = value;
					shouldSerializeAction = true;
				}
			}
		}
	
		// Pieces required for property pages:

		public bool ShouldSerializeFileName()
		{
			// Returns true only after the FileName setter has accepted a changed value.
			return shouldSerializeFileName;
		}

		public bool ShouldSerializeDirectory()
		{
			return shouldSerializeDirectory;
		}

		public bool ShouldSerializeSection()
		{
			return shouldSerializeSection;
		}

		public bool ShouldSerializeKey()
		{
			return shouldSerializeKey;
		}

		public bool ShouldSerializeValue()
		{
			return shouldSerializeValue;
		}

		/// <summary>
		/// Like the other five, this only reads the flag and has no side effects, so the grid may
		/// call it as often as it likes.
		/// </summary>
		public bool ShouldSerializeAction()
		{
			return shouldSerializeAction;
		}
	}
}
