/*
 * Holds the three settings of an ODBC translator entry for editing in a property grid, and tracks
 * which of them have been changed. Each setter that receives a value different from the current
 * one stores it and sets a matching flag, and the public ShouldSerialize methods return those
 * flags so that only changed properties are serialized. Name and TranslatorFile reject null or
 * empty text, while SetupFile accepts any value.
 */
using System;
using Cylerio.ObleNix.Library;
using System.ComponentModel;
using System.Drawing.Design;
using Cylerio.ObleNix.Converters;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// ODBC translator object class.
	/// </summary>
	public class ObjODBCXlator : Cylerio.ObleNix.Library.GridObject
	{
		/// <summary>
		/// All three start as null, so each getter returns null until its setter stores a value.
		/// </summary>
		private string _name, _xlatorfile, _setupfile;

		public ObjODBCXlator()
		{
		}

		#region Serialization control

		/// <summary>
		/// Once set, a flag is never cleared, so assigning a property back to its earlier value
		/// still leaves it marked for serialization.
		/// </summary>
		private bool shouldSerializeName = false;
		private bool shouldSerializeTranslatorFile = false;
		private bool shouldSerializeSetupFile = false;

		#endregion

		#region General

		[Description("The name or description registered for this ODBC translator. This value should be unique."),Category("ODBC Translator Properties")]
		public string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				// An equal value skips both the check and the flag, so assigning null while the
				// field is still null does not throw.
				if (value != _name)
				{
					if(value == null || value.Length <=0)
					{
						// Empty text is rejected the same way as null, with an
						// ArgumentNullException naming the property.
						throw new ArgumentNullException("Name","Value cannot be null.");
					}
					else
					{
						_name = value;
						shouldSerializeName = true;
					}
				}
			}
		}

		[Description("The DLL file for this translator. Use the Files section to add a new file. The filename of the translator MUST be a short file name (8.3 format)."),Category("ODBC Translator Properties"),TypeConverter(typeof(Cylerio.ObleNix.Converters.FileTypeConverter)),Editor(typeof(Cylerio.ObleNix.Converters.FileTypeEditor), typeof(UITypeEditor))]
		[Cylerio.ObleNix.Library.FriendlyDisplayName("Translator file")]
		public string TranslatorFile
		{
			get
			{
				return this._xlatorfile;
			}
			set
			{
				if (value != _xlatorfile)
				{
					if(value == null || value.Length <=0)
					{
						throw new ArgumentNullException("TranslatorFile","Value cannot be null.");
					}
					else
					{
						_xlatorfile = value;
						shouldSerializeTranslatorFile = true;
					}
				}
			}
		}

		[Description("The name of the setup DLL file. For most translators this is the same file as the TranslatorFile. The same rules apply as for the TranslatorFile."),Category("ODBC Translator Properties"),TypeConverter(typeof(Cylerio.ObleNix.Converters.FileTypeConverter)),Editor(typeof(Cylerio.ObleNix.Converters.FileTypeEditor), typeof(UITypeEditor))]
		[Cylerio.ObleNix.Library.FriendlyDisplayName("Setup file")]
		public string SetupFile
		{
			get
			{
				return this._setupfile;
			}
			set
			{
				if (value != _setupfile)
				{
					// Unlike the two properties above, null or empty text is stored and marks the
					// property for serialization.
					_setupfile = value;
					shouldSerializeSetupFile = true;
				}
			}
		}

		#endregion

		#region Serialization

		/// <summary>
		/// These follow the ShouldSerialize naming pattern, so the designer serializer or property
		/// grid can look each one up by its property name.
		/// </summary>
		public bool ShouldSerializeName()
		{
			return shouldSerializeName;
		}

		public bool ShouldSerializeTranslatorFile()
		{
			return shouldSerializeTranslatorFile;
		}

		public bool ShouldSerializeSetupFile()
		{
			return shouldSerializeSetupFile;
		}

		#endregion
	}
}
