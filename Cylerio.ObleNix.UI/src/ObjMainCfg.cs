/*
 * Defines the main settings of a build configuration, edited in a property grid, and the folder
 * editor that its OutputPath uses. ObjMainCfg keeps one field and one non-serialized flag per
 * property. Each setter returns early when the new value equals the stored one; otherwise it
 * validates where needed, stores the value and raises the flag, which the matching ShouldSerialize
 * method reports. Only the constructor sets fields without raising flags, so its values count as
 * unchanged defaults. PathEditor is attached to OutputPath by the Editor attribute and returns the
 * chosen folder, or the old value when the dialog is cancelled.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Converters;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Specifies the name of the folder where build output is saved. Must
	/// have this editor applied to folder-related properties.
	/// </summary>
	internal class PathEditor : FolderNameEditor
	{
		public PathEditor()
		{ }

		/// <summary>
		/// Sets the prompt text and adds RestrictToFilesystem to the style the base call left,
		/// instead of replacing that style.
		/// </summary>
		protected override void InitializeDialog(FolderBrowser folderBrowser)
		{
			// The base call runs first so that the settings below override whatever it sets.
			base.InitializeDialog(folderBrowser);

			folderBrowser.Description = "Please select an output path.";
			folderBrowser.Style |= FolderNameEditor.FolderBrowserStyles.RestrictToFilesystem;
		}

		/// <summary>
		/// Mono's FolderBrowser shows no dialog (its ShowDialog throws NotImplementedException, which
		/// the grid swallows), so the folder is chosen in a FolderBrowserDialog with the prompt that
		/// InitializeDialog gives.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// This FolderBrowser is never shown; only its Description is read back after
			// InitializeDialog has run.
			FolderBrowser folderBrowser = new FolderBrowser();
			InitializeDialog(folderBrowser);
			FolderBrowserDialog dialog = new FolderBrowserDialog();
			dialog.Description = folderBrowser.Description;
			// A value that is not a string becomes null here, so the dialog gets no starting path
			// from it.
			dialog.SelectedPath = value as string;
			// Cancel returns the incoming value unchanged, so the grid sees no edit. OK returns
			// the folder as chosen, and the OutputPath setter then adds the trailing separator.
			return dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedPath : value;
		}
	}

	/// <summary>
	/// Information about a specific build configuration.
	/// </summary>
	[Serializable]
	public class ObjMainCfg : GridObject
	{
		#region Fields

		/// <summary>
		/// _name starts as null. The Name setter refuses null or empty values, but assigning null
		/// while the field is still null returns early at the equality check without throwing.
		/// </summary>
		string _name, _outputpath, _outputfile;
		int _language;

		bool
			_oblenixbranding, _generateautorun, _generatepdf;

		MSIVersion _schemaversion;
		/// <summary>
		/// Null until set. The setter stores the caller's array itself, so later changes to that
		/// array show through this property.
		/// </summary>
		string[] _excludefeatures;
		string _digitalsignaturecert, _digitalsignaturekey;

		Guid _productcode;

		// 2004-02-27: Updater support
		bool _enableupdater;
		string _updateurl;
		int _sequence;

		/// <summary>
		/// One flag per property, excluded from binary serialization, so after deserialization
		/// every ShouldSerialize method returns false until a setter runs again.
		/// </summary>
		[NonSerialized] bool
			shouldSerializeName,
			shouldSerializeOutputPath,
			shouldSerializeOutputFile,
			shouldSerializeLanguage,
			shouldSerializeObleNixBranding,
			shouldSerializeGenerateAutoRun,
			shouldSerializeGeneratePDF,
			shouldSerializeSchemaVersion,
			shouldSerializeExcludeFeatures,
			shouldSerializeDigitalSignatureCert,
			shouldSerializeDigitalSignatureKey,
			shouldSerializeProductCode,
			shouldSerializeEnableUpdater,
			shouldSerializeUpdateURL,
			shouldSerializeSequence;

		#endregion

		#region Construction

		/// <summary>
		/// These defaults agree with the DefaultValue attributes on ObleNixBranding,
		/// GenerateAutoRun, GeneratePDF, SchemaVersion and EnableUpdater. Name, Language,
		/// ExcludeFeatures, the signature files and UpdateURL keep their zero or null defaults.
		/// </summary>
		public ObjMainCfg()
		{
			_oblenixbranding = true;
			_generateautorun = false;
			_generatepdf = false;
			_schemaversion = MSIVersion.MSI310;

			// Set output-related defaults
			_outputpath = Environment.GetFolderPath(Environment.SpecialFolder.Personal)
				+ System.IO.Path.DirectorySeparatorChar;
			// The default path above already ends in a separator, as the OutputPath setter
			// requires, so the default output is MyProduct.msi in the user's personal folder.
			_outputfile = @"MyProduct.msi";

			// 2004-02-27: Updater support defaults
			_productcode = Guid.Empty;
			_enableupdater = false;
			_sequence = 0;
		}

		#endregion

		#region Overridden methods

		/// <summary>
		/// The grid shows this fixed text on the collapsed row in place of the type name.
		/// </summary>
		public override string ToString()
		{
			return @"(Expandable)";
		}

		#endregion

		#region Properties

		[Category("Build Configuration")]
		[Description("A unique name given to this configuration.")]
		public string Name
		{
			get { return _name; }
			set
			{
				if(value == _name) return; // ignore identical values
				// An empty string also raises ArgumentNullException, not ArgumentException.
				if(value == null || value.Length <= 0)
					throw new ArgumentNullException("Name", 
						"Value cannot be null.");

				_name = value;
				shouldSerializeName = true;
			}
		}

		[Category("Build Configuration")]
		[FriendlyDisplayName("Output directory")]
		[Editor(typeof(PathEditor), typeof(UITypeEditor))]
		[Description("The full path of the directory where the build output will be saved. Must end in '\\'.")]
		public string OutputPath
		{
			get { return _outputpath; }
			set
			{
				if(value == _outputpath) return; // ignore identical values
				if(value == null || value.Length <= 0) // value can't be empty
					throw new ArgumentNullException("OutputPath", 
						"Value cannot be null.");

				// The equality check runs before this step. On Windows, with D:\Out\ stored,
				// assigning D:\Out is not ignored: it becomes D:\Out\ again and still sets the
				// flag.
				if(!value.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
					value += System.IO.Path.DirectorySeparatorChar;

				_outputpath = value;
				shouldSerializeOutputPath = true;
			}
		}

		[Category("Build Configuration")]
		[FriendlyDisplayName("Output filename")]
		[Description("The file name of the MSI file. Must include the .msi extension.")]
		public string OutputFile
		{
			get { return _outputfile; }
			set
			{
				if(value == _outputfile) return; // ignore identical values
				if(value == null || value.Length <= 0)
					throw new ArgumentNullException("OutputFile", 
						"Value cannot be null.");

				_outputfile = value;
				shouldSerializeOutputFile = true;
			}
		}

		/// <summary>
		/// Contains the language ID from which we will extract all
		/// localizable resources, such as dialog boxes, etc.
		/// </summary>
		[Category("Build Configuration")]
		[Description("The language to use to build the MSI.")]
		[TypeConverter(typeof(ASLanguageStandardValuesConverter))]
		public int Language
		{
			get { return _language; }
			set
			{
				// No range check is made, so any integer is accepted, including the 0 the field
				// holds before a language is chosen.
				if(value == _language) return; // ignore identical values

				_language = value;
				shouldSerializeLanguage = true;
			}
		}

		#region Updater support

		[Category("Cylerio Updater")]
		[Description("The sequence number tells the updater how new this package is. A higher sequence number indicates a newer package.")]
		public int Sequence
		{
			get { return _sequence; }
			set
			{
				// Any integer is accepted, negative ones too, and the new value is not compared
				// with the old one.
				if(value == _sequence) return; // ignore identical values

				_sequence = value;
				shouldSerializeSequence = true;
			}
		}

		[Category("Cylerio Updater")]
		[DefaultValue(false)]
		[FriendlyDisplayName("Enable updater")]
		[Description("Enable support for Cylerio Updater?")]
		public bool EnableUpdater
		{
			get { return _enableupdater; }
			set
			{
				if(value == _enableupdater) return; // ignore identical values

				_enableupdater = value;
				shouldSerializeEnableUpdater = true;
			}
		}

		[Category("Cylerio Updater")]
		[FriendlyDisplayName("Update file URL")]
		[Description("The location on the web where the update list file (XML) is found. To create an update list, create a new updater project. This link should be an HTTP link with the http:// prefix.")]
		public string UpdateURL
		{
			get { return _updateurl; }
			set
			{
				// Stored as given: null, empty or a non-HTTP string is accepted, whether or not
				// EnableUpdater is set.
				if(value == _updateurl) return; // ignore identical values

				_updateurl = value;
				shouldSerializeUpdateURL = true;
			}
		}

		#endregion

		[Category("Build Configuration")]
		[FriendlyDisplayName("Show ObleNix branding")]
		[Description("Should each form include a label that shows that the installation was authored using ObleNix?")]
		[DefaultValue(true)]
		public bool ObleNixBranding
		{
			get { return _oblenixbranding; }
			set
			{
				// Like every flag in this class, it stays set even if the value is later put back
				// to its default, such as true for this property.
				if(value == _oblenixbranding) return; // ignore identical values

				_oblenixbranding = value;
				shouldSerializeObleNixBranding = true;
			}
		}

		[Category("Generate Files")]
		[FriendlyDisplayName("Generate Autorun.inf")]
		[Description("Should an AutoRun.inf file be generated in the root directory of the install image?")]
		[DefaultValue(false)]
		public bool GenerateAutoRun
		{
			get { return _generateautorun; }
			set
			{
				if(value == _generateautorun) return; // ignore identical values

				_generateautorun = value;
				shouldSerializeGenerateAutoRun = true;
			}
		}

		[Category("Generate Files")]
		[FriendlyDisplayName("Generate package definition")]
		[Description("Should a package definition file be generated?")]
		[DefaultValue(false)]
		public bool GeneratePDF
		{
			get { return _generatepdf; }
			set
			{
				if(value == _generatepdf) return; // ignore identical values

				_generatepdf = value;
				shouldSerializeGeneratePDF = true;
			}
		}

		[Category("Build Configuration")]
		[FriendlyDisplayName("Schema version")]
		[Description("The minimum version of MSI required.")]
		[TypeConverter(typeof(EnumDescConverter))]
		[DefaultValue(MSIVersion.MSI310)]
		public MSIVersion SchemaVersion
		{
			get { return _schemaversion; }
			set
			{
				// Enum values are not range-checked, so an integer cast to MSIVersion outside its
				// named members is stored too.
				if(value == _schemaversion) return; // ignore identical values

				_schemaversion = value;
				shouldSerializeSchemaVersion = true;
			}
		}

		[Category("Build Configuration")]
		[FriendlyDisplayName("Exclude features")]
		[Description("(Optional) A list of features to exclude from this configuration. For any given feature, all child features are also excluded.")]
		public string[] ExcludeFeatures
		{
			get { return _excludefeatures; }
			set
			{
				// Arrays compare by reference, so a new array with the same items still counts as
				// a change and sets the flag.
				if(value == _excludefeatures) return; // ignore identical values
				_excludefeatures = value;
				shouldSerializeExcludeFeatures = true;
			}
		}

		[Category("Digital Signature")]
		[FriendlyDisplayName("Certificate file")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		[Description("(Optional) A certificate file used to sign the MSI file.")]
		public string DigitalSignatureCert
		{
			get { return _digitalsignaturecert; }
			set
			{
				// Only the file name is stored; this setter does not check whether the file
				// exists.
				if(value == _digitalsignaturecert) return; // ignore identical values

				_digitalsignaturecert = value;
				shouldSerializeDigitalSignatureCert = true;
			}
		}

		[Category("Digital Signature")]
		[FriendlyDisplayName("Private key")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		[Description("(Optional) A private key file used to sign the MSI file.")]
		public string DigitalSignatureKey
		{
			get { return _digitalsignaturekey; }
			set
			{
				if(value == _digitalsignaturekey) return; // ignore identical values

				_digitalsignaturekey = value;
				shouldSerializeDigitalSignatureKey = true;
			}
		}

		/// <summary>
		/// Contains a Guid that uniquely identifies this product (and its version).
		/// 
		/// Each differnt language version must have a different product code. All
		/// upgrades of the product (including upgrades between languages) must use
		/// the same UpgradeCode (as specified in Product Information page) to
		/// identify the product and allow a seamless upgrade.
		/// </summary>
		[Category("Build Configuration")]
		[FriendlyDisplayName("Override product code")]
		[Editor(typeof(GuidTypeEditor), typeof(UITypeEditor))]
		[Description("(Optional) A GUID that identifies this product and this version. This overrides the default ProductCode specified in the Product Information section. A separate ProductCode must be assigned to each language version of this product. A blank GUID specified here means the build configuration will use the default ProductCode.")]
		public Guid ProductCode
		{
			get { return _productcode; }
			set
			{
				// Guid compares by value. Guid.Empty, the constructor default, is the blank GUID
				// that the description says falls back to the default product code.
				if(value == _productcode) return; // ignore identical values

				_productcode = value;
				shouldSerializeProductCode = true;
			}
		}

		#endregion

		#region Serialization

		/// <summary>
		/// Each method here returns the flag that its setter raises. ComponentModel calls them by
		/// the ShouldSerialize plus property name convention.
		/// </summary>
		public bool ShouldSerializeName()
		{
			return shouldSerializeName;
		}

		public bool ShouldSerializeOutputPath()
		{
			return shouldSerializeOutputPath;
		}

		public bool ShouldSerializeOutputFile()
		{
			return shouldSerializeOutputFile;
		}

		public bool ShouldSerializeLanguage()
		{
			return shouldSerializeLanguage;
		}

		public bool ShouldSerializeObleNixBranding()
		{
			return shouldSerializeObleNixBranding;
		}

		public bool ShouldSerializeGenerateAutoRun()
		{
			return shouldSerializeGenerateAutoRun;
		}

		public bool ShouldSerializeGeneratePDF()
		{
			return shouldSerializeGeneratePDF;
		}

		public bool ShouldSerializeSchemaVersion()
		{
			return shouldSerializeSchemaVersion;
		}

		public bool ShouldSerializeExcludeFeatures()
		{
			return shouldSerializeExcludeFeatures;
		}

		public bool ShouldSerializeDigitalSignatureCert()
		{
			return shouldSerializeDigitalSignatureCert;
		}

		public bool ShouldSerializeDigitalSignatureKey()
		{
			return shouldSerializeDigitalSignatureKey;
		}

		public bool ShouldSerializeProductCode()
		{
			return shouldSerializeProductCode;
		}

		/* Updater-related bits */

		public bool ShouldSerializeEnableUpdater()
		{
			return shouldSerializeEnableUpdater;
		}

		public bool ShouldSerializeUpdateURL()
		{
			return shouldSerializeUpdateURL;
		}

		public bool ShouldSerializeSequence()
		{
			return shouldSerializeSequence;
		}

		#endregion
	}
}
