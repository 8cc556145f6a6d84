/*
 * Defines two property-grid items: a support file given by a path and a language list, and a
 * string resource given by an identifier and its text. As in the other grid objects, each setter
 * returns early on an equal value, validates, stores the value and raises a non-serialized flag
 * that the matching ShouldSerialize method returns. Validation throws from the setter before the
 * field is assigned, so a rejected entry leaves the old value in place.
 */
#region Using directives

using System;
using System.IO;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Converters;

#endregion

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Information about a support file.
	/// </summary>
	[Serializable]
	public class ObjSupportFile : GridObject
	{
		#region Fields

		/// <summary>
		/// Both fields start as null. Languages may be set back to null or empty to mark a
		/// language-independent file.
		/// </summary>
		string _path, _languages; // properties
		[NonSerialized] bool
			shouldSerializePath,
			shouldSerializeLanguages;

		#endregion

		#region Construction

		public ObjSupportFile()
		{
		}

		#endregion

		#region Properties

		[Category("Support File")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		[Description("The full path to the file.")]
		public string Path
		{
			get { return _path; }
			set
			{
				if(value == _path) return; // ignore identical values

				// 2004-05-02: Ensure we have a value
				if(value == null || value.Length <= 0)
					throw new ArgumentNullException("Path", 
						"The path to the file cannot be null.");

				// Check that there is a file at the specified path
				if(!System.IO.File.Exists(value))
					throw new FileNotFoundException(
						"The specified path is not valid. The file does not exist.");

				// This line is reached only when File.Exists found the file at the moment of
				// setting. A relative path was resolved against the current directory, and the
				// file can still vanish before it is used.
				_path = value;
				shouldSerializePath = true;
			}
		}

		[Category("Support File")]
		[Description("The IDs of the languages supported by this file, separated by semicolons. Example: '1033;1036'. Leave this blank for a language-independent file.")]
		public string Languages
		{
			get { return _languages; }
			set
			{
				if(value == _languages) return; // ignore identical values

				// 2003-12-01: Check that the language list is correct
				if(value != null && value.Length > 0)
				{
					// For example, 1033;1036 splits into two items that both parse, while 1033;
					// leaves an empty last item, so int.Parse throws FormatException. The parsed
					// numbers are discarded and the original string is stored, spaces included.
					foreach(string s in value.Split(';'))
					{
						int.Parse(s); // will throw exception on error
					}
				}

				_languages = value;
				shouldSerializeLanguages = true;
			}
		}

		#endregion

		#region Serialization

		public bool ShouldSerializePath()
		{
			return shouldSerializePath;
		}

		public bool ShouldSerializeLanguages()
		{
			return shouldSerializeLanguages;
		}

		#endregion
	}

	/// <summary>
	/// String resource in Unicode format.
	/// </summary>
	[Serializable]
	public class ObjString : GridObject
	{
		#region Fields

		string _id, _value; // properties
		[NonSerialized] bool
			shouldSerializeID,
			shouldSerializeValue;

		#endregion

		#region Construction

		public ObjString()
		{
		}

		#endregion

		#region Properties

		[Category("String Properties")]
		[Description("The unique ID of the string. This should start with 'IDS_'.")]
		public string ID
		{
			get { return _id; }
			set
			{
				if(value == _id) return; // ignore identical values

				// 2004-05-02: Ensure we have a value
				if(value == null || value.Length <= 0)
					throw new ArgumentNullException("ID", "Value cannot be null.");

				// Runs only on non-empty strings because of the check above; if it throws, the old
				// ID stays.
				Utility.ValidateIdentifier(value);

				_id = value;
				shouldSerializeID = true;
			}
		}

		[Category("String Properties")]
		[Editor(typeof(FormattedTextTypeEditor), typeof(UITypeEditor))]
		[TypeConverterAttribute(typeof(FormattedTextTypeConverter))]
		[Description("The localized string.")]
		public string Value
		{
			get { return _value; }
			set
			{
				// No validation is made: null, empty or any text is stored.
				if(value == _value) return; // ignore identical values

				_value = value;
				shouldSerializeValue = true;
			}
		}

		#endregion

		#region Serialization

		public bool ShouldSerializeID()
		{
			return shouldSerializeID;
		}

		public bool ShouldSerializeValue()
		{
			return shouldSerializeValue;
		}

		#endregion
	}
}
