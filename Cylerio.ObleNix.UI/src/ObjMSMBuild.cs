/*
 * Holds the settings of one merge module build configuration as properties edited in a property
 * grid. Each property pairs a backing field with a private flag. A setter acts only when the new
 * value differs from the stored one; it then stores the value and raises the flag. The matching
 * ShouldSerialize method returns that flag, so the component model persists or highlights only
 * properties a user has changed. The constructor writes its defaults straight into the fields, so
 * those start unflagged, and nothing ever clears a flag once it is set.
 */
using System;
using System.IO;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;

using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	public class ObjMSMBuild : GridObject
	{
		private string _name;
		private string _outputpath;
		private string _outputfile;
		private int _language;
		private bool _oblenixbranding;
		private bool _copytomsmfolder;
		private bool _languageindependent;
		private MSIVersion _schemaversion;
		private MSMCompressionType _compression;

		/// <summary>
		/// One flag per property. It is false until that property's setter receives a value
		/// different from the stored one, and from then on it stays true for the life of the
		/// object.
		/// </summary>
		private bool shouldSerializeName = false;
		private bool shouldSerializeOutputPath = false;
		
		private bool shouldSerializeOutputFile = false;
		private bool shouldSerializeLanguage = false;
		private bool shouldSerializeObleNixBranding = false;
		private bool shouldSerializeSchemaVersion = false;
		private bool shouldSerializeCopyToMSMFolder = false;
		private bool shouldSerializeCompression = false;
		private bool shouldSerializeLanguageIndependent = false;

		/// <summary>
		/// Assigns the fields directly rather than through the setters, so none of these defaults
		/// count as changed. Name stays null and Language stays 0 until something sets them.
		/// </summary>
		public ObjMSMBuild()
		{
			_oblenixbranding = true;
			_copytomsmfolder = true;
			_languageindependent = true;
			_schemaversion = MSIVersion.MSI200;
			// Gives the user's documents folder plus the platform separator, so the default path
			// already ends in a separator as the OutputPath description asks.
			_outputpath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + Path.DirectorySeparatorChar;
			_outputfile = "MyModule.msm";
			_compression = MSMCompressionType.MSZIP;
		}

		[
		Category("Build Configuration"),
		Description("A unique name given to this configuration.")
		]
		public string Name
		{
			get { return _name; }
			set
			{
				// Assigning the current value does nothing. Because _name starts null, setting
				// null on a new object neither throws nor flags, while setting an empty string
				// throws.
				if (value != _name)
				{
					if (value == null || value.Length <= 0)
						throw new ArgumentNullException("Name", "Value cannot be null.");
				
					_name = value;
					shouldSerializeName = true;
				}
			}
		}

		[
		Category("Build Configuration"),
		FriendlyDisplayName("Output directory"),
		Description("The full path of the directory where the build output will be saved. Must end in '\\'."),
		Editor(typeof(PathEditor), typeof(UITypeEditor))
		]
		public string OutputPath
		{
			get { return _outputpath; }
			set
			{
				if (value != _outputpath)
				{
					if (value == null || value.Length <= 0)
						throw new ArgumentNullException("OutputPath", "Value cannot be null.");
				
					// The inequality check above runs before this append. So if C:\Out\ is stored
					// and C:\Out is assigned, the check passes, the same path is stored again, and
					// the property is flagged as changed.
					if (!value.EndsWith("\\"))
						value += "\\";

					_outputpath = value;
					shouldSerializeOutputPath = true;
				}
			}
		}

		[
		Category("Build Configuration"),
		FriendlyDisplayName("Output filename"),
		Description("The file name of the MSM file. Must include the .msm extension.")
		]
		public string OutputFile
		{
			get { return _outputfile; }
			set
			{
				if (value != _outputfile)
				{
					if (value == null || value.Length <= 0)
						throw new ArgumentNullException("OutputFile", "Value cannot be null.");
				
					_outputfile = value;
					shouldSerializeOutputFile = true;
				}
			}
		}

		/// <summary>
		/// The setter accepts any int without checking it against a list of languages; the only
		/// check is whether it differs from the current value.
		/// </summary>
		[
		TypeConverter(typeof(ASLanguageStandardValuesConverter)),
		Category("Build Configuration"),
		Description("The language to use to build the MSM.")
		]
		public int Language
		{
			get { return _language; }
			set
			{
				if (value != _language)
				{
					_language = value;
					shouldSerializeLanguage = true;
				}
			}
		}

		/// <summary>
		/// DefaultValue(true) matches the constructor's value. Because a
		/// ShouldSerializeObleNixBranding method exists, that method rather than this attribute
		/// decides whether the value is treated as changed.
		/// </summary>
		[
		FriendlyDisplayName("Show ObleNix branding"),
		Category("Build Configuration"),
		DefaultValue(true),
		Description("Should each form include a label that shows that the installation was authored using ObleNix?")
		]
		public bool ObleNixBranding
		{
			get { return _oblenixbranding; }
			set
			{
				if (value != _oblenixbranding)
				{
					_oblenixbranding = value;
					shouldSerializeObleNixBranding = true;
				}
			}
		}

		[
		Category("Build Configuration"),
		DefaultValue(true),
		FriendlyDisplayName("Copy to Merge Modules folder"),
		Description("Should the built MSM file be copied to the Merge Modules folder?")
		]
		public bool CopyToMSMFolder
		{
			get { return _copytomsmfolder; }
			set
			{
				if (value != _copytomsmfolder)
				{
					_copytomsmfolder = value;
					shouldSerializeCopyToMSMFolder = true;
				}
			}
		}

		[
		Category("Build Configuration"),
		Description("Should the merge module have an official language ID of 0?"),
		DefaultValue(true),
		FriendlyDisplayName("Language-independent")
		]
		public bool LanguageIndependent
		{
			get { return _languageindependent; }
			set
			{
				if (value != _languageindependent)
				{
					_languageindependent = value;
					shouldSerializeLanguageIndependent = true;
				}
			}
		}

		[
		Category("Build Configuration"),
		TypeConverter(typeof(EnumDescConverter)),
		DefaultValue(MSIVersion.MSI200),
		FriendlyDisplayName("Schema version"),
		Description("The minimum version of MSI required.")
		]
		public MSIVersion SchemaVersion
		{
			get { return _schemaversion; }
			set
			{
				if (value != _schemaversion)
				{
					_schemaversion = value;
					shouldSerializeSchemaVersion = true;
				}
			}
		}

		[
		Category("Build Configuration"),
		DefaultValue(MSMCompressionType.MSZIP),
		Description("The compression type used.")
		]
		public MSMCompressionType Compression
		{
			get { return _compression; }
			set
			{
				if (value != _compression)
				{
					_compression = value;
					shouldSerializeCompression = true;
				}
			}
		}

		/// <summary>
		/// The component model finds these methods by the ShouldSerialize-plus-property-name
		/// convention. Each returns its flag, so a property set back to its default by hand still
		/// reports true.
		/// </summary>
		public bool ShouldSerializeName() { return shouldSerializeName; }
		public bool ShouldSerializeOutputPath() { return shouldSerializeOutputPath; }
		public bool ShouldSerializeOutputFile() { return shouldSerializeOutputFile; }
		public bool ShouldSerializeLanguage() { return shouldSerializeLanguage; }
		public bool ShouldSerializeObleNixBranding() { return shouldSerializeObleNixBranding; }
		public bool ShouldSerializeSchemaVersion() { return shouldSerializeSchemaVersion; }
		public bool ShouldSerializeCopyToMSMFolder() { return shouldSerializeCopyToMSMFolder; }
		public bool ShouldSerializeCompression() { return shouldSerializeCompression; }
		public bool ShouldSerializeLanguageIndependent() { return shouldSerializeLanguageIndependent; }
	}
}
