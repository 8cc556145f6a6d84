using System;
using System.Collections;
using NETXP.Controls;
using NETXP.Controls.Docking;
using System.Windows.Forms;
using Cylerio.ObleNix.Library;
using Microsoft.Win32;
using Cylerio.ObleNix.Converters;

namespace Cylerio.ObleNix.UI
{
	#region BootStrapper
	
	/// <summary>
	/// Represents the boot strapper's configuration.
	/// </summary>
	public class ObjBootStrap : Cylerio.ObleNix.Library.GridObject
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ObjBootStrap"/> class.
		/// </summary>
		public ObjBootStrap()
		{
			// The defaults here match the DefaultValue attributes on the properties. Every setter
			// except Enable drops writes while _enable is false, so code that restores settings
			// must set Enable before the other properties.
			_enable = false;
			_filename = "Setup.exe";
			_msicommandlineargs = "/i \"@@MSIFile##\"";
			_continueifosnotfound = false;
			_noui = true;
			_requiredcomponents = new RequirementCollection();
			// Edits made inside the collection, such as adding, removing or replacing an item,
			// raise Changed. That marks Strings and RequiredComponents for serialization even
			// though the property itself was never assigned.
			_requiredcomponents.Changed += new EventHandler(_requiredcomponents_Changed);
			_requiredos = "4.0.950.0";
			_strings = new BootStrapStringCollection();
			_strings.Changed += new EventHandler(_strings_Changed);
			_webinstaller = false;
			_singlefile = false;
		}
		
		private void _strings_Changed(object sender, EventArgs e)
		{
			this.shouldSerializeStrings = true;
		}

		private void _requiredcomponents_Changed(object sender, EventArgs e)
		{
			this.shouldSerializeRequiredComponents = true;
		}

		private bool _enable;
		private string _filename;
		private string _msicommandlineargs;
		private bool _continueifosnotfound;
		private string _helpfile;
		private bool _noui;
		private RequirementCollection _requiredcomponents;
		private string _requiredos;
		private BootStrapStringCollection _strings;
		private bool _webinstaller;
		private string _baseurl;
		private string _digitalsignaturecert;
		private string _digitalsignaturekey;
		private bool _singlefile;

		/// <summary>
		/// Each flag backs the matching ShouldSerializeXxx method. A flag turns true on the first
		/// real change and nothing shown here clears it, so setting a value back to its default
		/// still counts as changed.
		/// </summary>
		private bool shouldSerializeEnable = false;
		private bool shouldSerializeFileName = false;
		private bool shouldSerializeMSICommandLineArgs = false;
		private bool shouldSerializeContinueIfOSNotFound = false;
		private bool shouldSerializeHelpFile = false;
		private bool shouldSerializeNoUI = false;
		private bool shouldSerializeRequiredComponents = false;
		private bool shouldSerializeRequiredOS = false;
		private bool shouldSerializeStrings = false;
		private bool shouldSerializeWebInstaller = false;
		private bool shouldSerializeBaseURL = false;
		private bool shouldSerializeDigitalSignatureCert = false;
		private bool shouldSerializeDigitalSignatureKey = false;
		private bool shouldSerializeSingleFile = false;

		/// <summary>
		/// Returns a string optionally describing the item.
		/// </summary>
		/// <returns>A <see cref="String"/>.</returns>
		public override string ToString()
		{
			// The property grid shows this text in the parent row instead of the type name.
			return "(Expandable)";
		}

		/// <summary>
		/// Gets or sets a value indicating whether to enable the use of the ObleNix boot strapper?
		/// </summary>
		/// <value><c>true</c> to enable; otherwise, <c>false</c>.</value>
		[System.ComponentModel.DefaultValue(false)]
		[System.ComponentModel.Description("Enable the use of the ObleNix boot strapper?")]
		[System.ComponentModel.Category("Boot Strapper Configuration")]
		public bool Enable
		{
			get
			{
				return _enable;
			}
			set
			{
				// Assigning the current value is a no-op, so the serialization flag is set only by
				// an actual change.
				if (value != this._enable)
				{
					_enable = value;
					shouldSerializeEnable = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the file name of the Setup.exe file, excluding the .exe extension.
		/// </summary>
		/// <value>A <see cref="String"/> instance.</value>
		[System.ComponentModel.DefaultValue("Setup.exe")]
		[Cylerio.ObleNix.Library.FriendlyDisplayName("Setup.exe filename")]
		[System.ComponentModel.Category("Boot Strapper Configuration")]
		[System.ComponentModel.Description("The file name of the Setup.exe file, excluding the .exe extension.")]
		public string FileName
		{
			get
			{
				return _filename;
			}
			set
			{
				// Writes are ignored while Enable is false. No exception is thrown and the
				// serialization flag stays false.
				if (value != _filename && this._enable)
				{
					// A null or empty value falls back to the default and is still marked as
					// changed. For example, clearing the field stores "Setup.exe" and it will
					// serialize.
					if (value == null || value.Length <= 0)
						value = "Setup.exe";
					_filename = value;
					shouldSerializeFileName = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the command line arguments to be passed to MSIEXEC.EXE when loading the installation.
		/// </summary>
		/// <value>A <see cref="String"/> instance.</value>
		[System.ComponentModel.Category("Boot Strapper Configuration")]
		[System.ComponentModel.Description("The command line arguments to be passed to MSIEXEC.EXE when loading the installation.")]
		[Cylerio.ObleNix.Library.FriendlyDisplayName("MSI command line arguments")]
		[System.ComponentModel.DefaultValue("/i \"@@MSIFile##\"")]
		public string MSICommandLineArgs
		{
			get
			{
				return _msicommandlineargs;
			}
			set
			{
				// Writes are ignored while Enable is false.
				if (value != _msicommandlineargs && this._enable)
				{
					// Empty input restores the default argument string, and the @@MSIFile## token
					// stays in place.
					if (value == null || value.Length <= 0)
						value = @"/i ""@@MSIFile##""";
					_msicommandlineargs = value;
					shouldSerializeMSICommandLineArgs = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to continue installation even if required operating system is not found?
		/// If True, only a warning message will be displayed if the operating system is not supported.
		/// </summary>
		/// <value><c>true</c> to continue installation; otherwise, <c>false</c>.</value>
		[System.ComponentModel.DefaultValue(false)]
		[System.ComponentModel.Category("Requirements")]
		[System.ComponentModel.Description("Continue installation even if required operating system is not found? If True, only a warning message will be displayed if the operating system is not supported.")]
		[Cylerio.ObleNix.Library.FriendlyDisplayName("Continue if required OS not found")]
		public bool ContinueIfOSNotFound
		{
			get
			{
				return _continueifosnotfound;
			}
			set
			{
				// Writes are ignored while Enable is false.
				if (value != _continueifosnotfound && this._enable)
				{
					_continueifosnotfound = value;
					shouldSerializeContinueIfOSNotFound = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of the file (including extension) containing installation instructions. 
		/// Relative to the source directory. This file is not copied by default at build time and must be
		/// added as a support file.
		/// </summary>
		/// <value>A <see cref="String"/> instance.</value>
		[System.ComponentModel.Category("Boot Strapper Configuration")]
		[Cylerio.ObleNix.Library.FriendlyDisplayName("Help file")]
		[System.ComponentModel.Description("The name of the file (including extension) containing installation instructions. Relative to the source directory. This file is not copied by default at build time and must be added as a support file.")]
		public string HelpFile
		{
			get
			{
				return _helpfile;
			}
			set
			{
				// Writes are ignored while Enable is false. Null and empty values are stored
				// unchanged, without falling back to a default.
				if (value != _helpfile && this._enable)
				{
					_helpfile = value;
					shouldSerializeHelpFile = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to run through the installation automatically? This suppresses any 
		/// user prompts and only shows progress information. It also implicitly disables support for launching 
		/// the ObleNix updater via the boot strapper.
		/// </summary>
		/// <value><c>true</c> to suppress the user interface; otherwise, <c>false</c>.</value>
		[System.ComponentModel.DefaultValue(true)]
		[System.ComponentModel.Category("Boot Strapper Configuration")]
		[System.ComponentModel.Description("Run through installation automatically? This suppresses any user prompts and only shows progress information. It also implicitly disables support for launching the ObleNix updater via the boot strapper.")]
		[Cylerio.ObleNix.Library.FriendlyDisplayName("Suppress user interface")]
		public bool NoUI
		{
			get
			{
				return _noui;
			}
			set
			{
				// Writes are ignored while Enable is false.
				if (value != _noui && this._enable)
				{
					_noui = value;
					shouldSerializeNoUI = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to create a single-file self-extracting installation?
		/// </summary>
		/// <value><c>true</c> if [single file]; otherwise, <c>false</c>.</value>
		[System.ComponentModel.Category("Boot Strapper Configuration")]
		[System.ComponentModel.Description("Create a single-file self-extracting installation?")]
		[Cylerio.ObleNix.Library.FriendlyDisplayName("Single-file installer")]
		[System.ComponentModel.DefaultValue(false)]
		public bool SingleFile
		{
			get { return _singlefile; }
			// Writes are ignored while Enable is false.
			set {if (value != _singlefile && this._enable)
			    {
					_singlefile = value;
					shouldSerializeSingleFile = true;
				}}
		}

		/// <summary>
		/// Gets or sets the list of required components for this installation, such as the .NET Framework.
		/// These aren't copied at build time and must be added as support files.
		/// </summary>
		/// <value>The required components.</value>
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		[System.ComponentModel.Description("The list of required components for this installation, such as the .NET Framework. These aren't copied at build time and must be added as support files.")]
		[System.ComponentModel.Category("Requirements")]
		[System.ComponentModel.Editor(typeof(RequirementCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Cylerio.ObleNix.Library.FriendlyDisplayName("Required components")]
		public virtual RequirementCollection RequiredComponents
		{
			get
			{
				return _requiredcomponents;
			}
			set
			{
				// Assigning a new collection requires Enable and compares references only. The
				// Changed handler hooked in the constructor stays on the original collection.
				if (value != _requiredcomponents && this._enable)
				{
					_requiredcomponents = value;
					shouldSerializeRequiredComponents = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the minimum version of Windows supported.
		/// </summary>
		/// <value>A <see cref="String"/> value.</value>
		[System.ComponentModel.DefaultValue("4.0.950.0")]
		[System.ComponentModel.Category("Requirements")]
		[System.ComponentModel.Description("The minimum version of Windows supported.")]
		[Cylerio.ObleNix.Library.FriendlyDisplayName("Required Windows version")]
		public string RequiredOS
		{
			get
			{
				return _requiredos;
			}
			set
			{
				// Writes are ignored while Enable is false.
				if (value != _requiredos && this._enable)
				{
					// Null or empty input falls back to the default version string.
					if (value == null || value.Length <= 0)
						value = "4.0.950.0";
					// The value is parsed only to validate it and the Version object is discarded.
					// Anything System.Version rejects, such as "abc" or "5", becomes the default.
					// A value like "5.1" is kept exactly as typed.
					try
					{
						System.Version v = new System.Version(value);
					}
					catch (Exception) 
					{
						value = "4.0.950.0";
					}

					_requiredos = value;
					shouldSerializeRequiredOS = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the strings used by the boot strapper.
		/// </summary>
		/// <value>The strings.</value>
		[System.ComponentModel.Category("Localization")]
		[System.ComponentModel.Editor(typeof(BootStrapStringCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		[System.ComponentModel.Description("A collection of strings used by the boot strapper. You should configure these, even if you're building an English-only boot strapper.")]
		public virtual BootStrapStringCollection Strings
		{
			get
			{
				return _strings;
			}
			set
			{
				// Only the reference is compared, and the setter requires Enable.
				if (value != _strings && this._enable)
				{
					_strings = value;
					shouldSerializeStrings = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to enable web installer functionality? If True, you must set the 
		/// BaseURL property.
		/// </summary>
		/// <value><c>true</c> to enable web installer; otherwise, <c>false</c>.</value>
		[System.ComponentModel.DefaultValue(false)]
		[Cylerio.ObleNix.Library.FriendlyDisplayName("Enable web installer")]
		[System.ComponentModel.Description("Enable web installer functionality? If True, you must set the BaseURL property.")]
		[System.ComponentModel.Category("Web Installer")]
		public bool WebInstaller
		{
			get
			{
				return _webinstaller;
			}
			set
			{
				// Writes are ignored while Enable is false. Setting this to true does not require
				// BaseURL to be set.
				if (value != _webinstaller && this._enable)
				{
					_webinstaller = value;
					shouldSerializeWebInstaller = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the URL at which the installation files are found, if this is a web installer.
		/// </summary>
		/// <value>A <see cref="String"/> instance.</value>
		[Cylerio.ObleNix.Library.FriendlyDisplayName("Base URL")]
		[System.ComponentModel.Description("The URL at which the installation files are found, if this is a web installer.")]
		[System.ComponentModel.Category("Web Installer")]
		public string BaseURL
		{
			get
			{
				return _baseurl;
			}
			set
			{
				// Writes are ignored while Enable is false. The URL is not validated.
				if (value != _baseurl && this._enable)
				{
					_baseurl = value;
					shouldSerializeBaseURL = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the certificate file used to sign the MSI file.
		/// </summary>
		/// <value>A <see cref="String"/> instance.</value>
		[System.ComponentModel.Editor(typeof(System.Windows.Forms.Design.FileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Cylerio.ObleNix.Library.FriendlyDisplayName("Certificate file")]
		[System.ComponentModel.Category("Digital Signature")]
		[System.ComponentModel.Description("(Optional) A certificate file used to sign the MSI file.")]
		public string DigitalSignatureCert
		{
			get
			{
				return _digitalsignaturecert;
			}
			set
			{
				// Writes are ignored while Enable is false. The file path is stored as given and
				// is not checked.
				if (value != this._digitalsignaturecert && this._enable)
				{
					_digitalsignaturecert = value;
					shouldSerializeDigitalSignatureCert = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the private key file used to sign the MSI file.
		/// </summary>
		/// <value>A <see cref="String"/> instance.</value>
		[System.ComponentModel.Description("(Optional) A private key file used to sign the MSI file.")]
		[System.ComponentModel.Editor(typeof(System.Windows.Forms.Design.FileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Cylerio.ObleNix.Library.FriendlyDisplayName("Private key")]
		[System.ComponentModel.Category("Digital Signature")]
		public string DigitalSignatureKey
		{
			get
			{
				return _digitalsignaturekey;
			}
			set
			{
				// Writes are ignored while Enable is false. The file path is stored as given and
				// is not checked.
				if (value != _digitalsignaturekey && this._enable)
				{
					_digitalsignaturekey = value;
					shouldSerializeDigitalSignatureKey = true;
				}
			}
		}

		/// <summary>
		/// Determines whether [is should serialize enable].
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [is should serialize enable]; otherwise, <c>false</c>.
		/// </returns>
		public bool ShouldSerializeEnable()
		{
			// The designer serializer and the property grid call ShouldSerializeXxx by name
			// convention. Renaming a property or one of these methods breaks that pairing.
			return shouldSerializeEnable;
		}

		/// <summary>
		/// Determines whether [is should serialize file name].
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [is should serialize file name]; otherwise, <c>false</c>.
		/// </returns>
		public bool ShouldSerializeFileName()
		{
			return shouldSerializeFileName;
		}

		/// <summary>
		/// Determines whether [is should serialize MSI command line args].
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [is should serialize MSI command line args]; otherwise, <c>false</c>.
		/// </returns>
		public bool ShouldSerializeMSICommandLineArgs()
		{
			return shouldSerializeMSICommandLineArgs;
		}

		/// <summary>
		/// Determines whether [is should serialize continue if OS not found].
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [is should serialize continue if OS not found]; otherwise, <c>false</c>.
		/// </returns>
		public bool ShouldSerializeContinueIfOSNotFound()
		{
			return shouldSerializeContinueIfOSNotFound;
		}

		/// <summary>
		/// Determines whether [is should serialize help file].
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [is should serialize help file]; otherwise, <c>false</c>.
		/// </returns>
		public bool ShouldSerializeHelpFile()
		{
			return shouldSerializeHelpFile;
		}

		/// <summary>
		/// Determines whether [is should serialize noui flag].
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [is should serialize noui flag]; otherwise, <c>false</c>.
		/// </returns>
		public bool ShouldSerializeNoUI()
		{
			return shouldSerializeNoUI;
		}

		/// <summary>
		/// Determines whether [is should serialize required components].
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [is should serialize required components]; otherwise, <c>false</c>.
		/// </returns>
		public bool ShouldSerializeRequiredComponents()
		{
			return shouldSerializeRequiredComponents;
		}

		/// <summary>
		/// Determines whether [is should serialize required OS].
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [is should serialize required OS]; otherwise, <c>false</c>.
		/// </returns>
		public bool ShouldSerializeRequiredOS()
		{
			return shouldSerializeRequiredOS;
		}

		/// <summary>
		/// Determines whether [is should serialize strings].
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [is should serialize strings]; otherwise, <c>false</c>.
		/// </returns>
		public bool ShouldSerializeStrings()
		{
			return shouldSerializeStrings;
		}

		/// <summary>
		/// Determines whether [is should serialize webinstaller flag].
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [is should serialize webinstaller flag]; otherwise, <c>false</c>.
		/// </returns>
		public bool ShouldSerializeWebInstaller()
		{
			return shouldSerializeWebInstaller;
		}

		/// <summary>
		/// Determines whether [is should serialize baseurl].
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [is should serialize baseurl]; otherwise, <c>false</c>.
		/// </returns>
		public bool ShouldSerializeBaseURL()
		{
			return shouldSerializeBaseURL;
		}

		/// <summary>
		/// Determines whether [is should serialize certificate file].
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [is should serialize certificate file]; otherwise, <c>false</c>.
		/// </returns>
		public bool ShouldSerializeDigitalSignatureCert()
		{
			return shouldSerializeDigitalSignatureCert;
		}

		/// <summary>
		/// Determines whether [is should serialize private key].
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [is should serialize private key]; otherwise, <c>false</c>.
		/// </returns>
		public bool ShouldSerializeDigitalSignatureKey()
		{
			return shouldSerializeDigitalSignatureKey;
		}

		/// <summary>
		/// Determines whether [is should serialize single file flag].
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [is should serialize single file flag]; otherwise, <c>false</c>.
		/// </returns>
		public bool ShouldSerializeSingleFile()
		{
			return shouldSerializeSingleFile;
		}


	}

	/// <summary>
	/// Represents the boot strapper configuration with the strings and required components hidden.
	/// </summary>
	public class ObjBootStrapWizard : ObjBootStrap
	{
		/// <summary>
		/// Gets or sets the strings used by the boot strapper.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public override Cylerio.ObleNix.UI.BootStrapStringCollection Strings
		{
			get
			{
				return base.Strings;
			}
			set
			{
				base.Strings = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the list of required components for this installation, such as the .NET Framework.
		/// These aren't copied at build time and must be added as support files.
		/// </summary>
		/// <value>The required components.</value>
		[System.ComponentModel.Browsable(false)]
		public override RequirementCollection RequiredComponents
		{
			get
			{
				return base.RequiredComponents;
			}
			set
			{
				base.RequiredComponents = value;
			}
		}
	}
	
	#endregion
	
	/// <summary>
	/// Represents media configuration.
	/// </summary>
	public class ObjMedia : Cylerio.ObleNix.Library.GridObject
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ObjMedia"/> class.
		/// </summary>
		public ObjMedia()
		{
			// These defaults must stay in step with the DefaultValue attributes, or the grid will
			// show the initial values as modified.
			_filestoragemethod = StorageMethod.CompressedInCABFiles;
			_cabcompressiontype = CompressionType.LZX;
			_disksizelimit = 0;
		}

		private StorageMethod _filestoragemethod;
		private CompressionType _cabcompressiontype;
		private int _disksizelimit;

		private bool shouldSerializeFileStorageMethod = false;
		private bool shouldSerializeCABCompressionType = false;
		private bool shouldSerializeDiskSizeLimit = false;

		/// <summary>
		/// Returns a string optionally describing the item.
		/// </summary>
		/// <returns>A <see cref="String"/>.</returns>
		public override string ToString()
		{
			return "(Expandable)";
		}

		/// <summary>
		/// Gets or sets the method used to store setup files.
		/// </summary>
		/// <value>A <see cref="Cylerio.ObleNix.Library.StorageMethod"/> enumeration value.</value>
		[System.ComponentModel.Description("The method used to store setup files.")]
		[System.ComponentModel.TypeConverter(typeof(EnumDescConverter))]
		[Cylerio.ObleNix.Library.FriendlyDisplayName("File storage method")]
		[System.ComponentModel.DefaultValue(StorageMethod.CompressedInCABFiles)]
		[System.ComponentModel.Category("Distribution Media")]
		public StorageMethod FileStorageMethod
		{
			get
			{
				return _filestoragemethod;
			}
			set
			{
				// Unlike ObjBootStrap, ObjMedia has no Enable gate, so every change is accepted.
				if (value != _filestoragemethod)
				{
					_filestoragemethod = value;
					shouldSerializeFileStorageMethod = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the degree of compression to use when compressing CAB files.
		/// </summary>
		/// <value>A <see cref="Cylerio.ObleNix.Library.CompressionType"/> enumeration value.</value>
		[System.ComponentModel.Description("The degree of compression to use when compressing CAB files.")]
		[System.ComponentModel.Category("Distribution Media")]
		[System.ComponentModel.DefaultValue(CompressionType.LZX)]
		[Cylerio.ObleNix.Library.FriendlyDisplayName("CAB compression")]
		public CompressionType CABCompressionType
		{
			get
			{
				return _cabcompressiontype;
			}
			set
			{
				if (value != _cabcompressiontype)
				{
					_cabcompressiontype = value;
					shouldSerializeCABCompressionType = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum size, in MB of one setup disk. For example, one CD-ROM disk = 650 MB.
		/// Specify '0' for unlimited size.
		/// </summary>
		/// <value>An <see cref="int"/> value.</value>
		[System.ComponentModel.DefaultValue(0)]
		[System.ComponentModel.Description("The maximum size, in MB of one setup disk. For example, one CD-ROM disk = 650 MB. Specify '0' for unlimited size.")]
		[Cylerio.ObleNix.Library.FriendlyDisplayName("Disk size limit")]
		[System.ComponentModel.Category("Distribution Media")]
		public int DiskSizeLimit
		{
			get
			{
				return _disksizelimit;
			}
			set
			{
				// The check runs on the raw input before clamping. Entering 5000 while the stored
				// value is already 0 therefore still marks the property as changed.
				if (value != _disksizelimit)
				{
					// Sizes above 2047 MB become 0, which means unlimited. For example, 4000 is
					// stored as 0 while 650 is kept. Negative values are not clamped.
					if (value > 2047)
						value = 0;
					_disksizelimit = value;
					shouldSerializeDiskSizeLimit = true;
				}
			}
		}

		/// <summary>
		/// Determines whether [is should serialize file storage method].
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [is should serialize file storage method]; otherwise, <c>false</c>.
		/// </returns>
		public bool ShouldSerializeFileStorageMethod()
		{
			return shouldSerializeFileStorageMethod;
		}

		/// <summary>
		/// Determines whether [is should serialize CAB compression type].
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [is should serialize CAB compression type]; otherwise, <c>false</c>.
		/// </returns>
		public bool ShouldSerializeCABCompressionType()
		{
			return shouldSerializeCABCompressionType;
		}

		/// <summary>
		/// Determines whether [is should serialize disk size limit].
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [is should serialize disk size limit]; otherwise, <c>false</c>.
		/// </returns>
		public bool ShouldSerializeDiskSizeLimit()
		{
			return shouldSerializeDiskSizeLimit;
		}

	}

    /// <summary>
    /// Represents a strongly-typed collection of requirement descriptors.
    /// </summary>
	[Serializable()]
	public class RequirementCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// Occurs when the collection has changed.
		/// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="RequirementCollection"/> class.
        /// </summary>
		public RequirementCollection()
		{
		
		}
		
		/// <summary>
		/// This field is not read or written anywhere in the class.
		/// </summary>
		internal bool dirty = false;
		
		/// <summary>
		/// Copies the elements of the <see cref="T:System.Collections.ICollection"/> to an <see cref="T:System.Array"/>, starting at a particular <see cref="T:System.Array"/> index.
		/// </summary>
		/// <param name="array">The one-dimensional <see cref="T:System.Array"/> that is the destination of the elements copied from <see cref="T:System.Collections.ICollection"/>. The <see cref="T:System.Array"/> must have zero-based indexing.</param>
		/// <param name="index">The zero-based index in <paramref name="array"/> at which copying begins.</param>
		/// <exception cref="T:System.ArgumentNullException"><paramref name="array"/> is null. </exception>
		/// <exception cref="T:System.ArgumentOutOfRangeException"><paramref name="index"/> is less than zero. </exception>
		/// <exception cref="T:System.ArgumentException"><paramref name="array"/> is multidimensional.-or- The number of elements in the source <see cref="T:System.Collections.ICollection"/> is greater than the available space from <paramref name="index"/> to the end of the destination <paramref name="array"/>. </exception>
		/// <exception cref="T:System.ArgumentException">The type of the source <see cref="T:System.Collections.ICollection"/> cannot be cast automatically to the type of the destination <paramref name="array"/>. </exception>
		public void CopyTo(System.Array array, int index)
		{
			this.List.CopyTo(array,index);
		}
		
		/// <summary>
		/// Performs additional custom processes when clearing the contents of the <see cref="T:System.Collections.CollectionBase"/> instance.
		/// </summary>
		protected override void OnClear()
		{
			base.OnClear ();
		}

		/// <summary>
		/// Performs additional custom processes after clearing the contents of the <see cref="T:System.Collections.CollectionBase"/> instance.
		/// </summary>
		protected override void OnClearComplete()
		{
			base.OnClearComplete ();
			// Clear goes through CollectionBase, so the only change notification comes from this
			// hook.
			this.RaiseChanged();
		}

		/// <summary>
		/// Performs additional custom processes after inserting a new element into the <see cref="T:System.Collections.CollectionBase"/> instance.
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted.</param>
		/// <param name="value">The new value of the element at index.</param>
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			// List.Add and List.Insert also pass through here. Add, Insert and AddRange therefore
			// raise Changed once from this hook and again from their own call, and AddRange raises
			// it once per item plus once at the end.
			this.RaiseChanged();
		}

		/// <summary>
		/// Performs additional custom processes after removing an element from the <see cref="T:System.Collections.CollectionBase"/> instance.
		/// </summary>
		/// <param name="index">The zero-based index at which value can be found.</param>
		/// <param name="value">The value of the element to remove from index.</param>
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value);
			// List.Remove and List.RemoveAt also trigger this hook, so those methods raise Changed
			// twice.
			this.RaiseChanged();
		}

		/// <summary>
		/// Performs additional custom processes after setting a value in the <see cref="T:System.Collections.CollectionBase"/> instance.
		/// </summary>
		/// <param name="index">The zero-based index at which oldValue can be found.</param>
		/// <param name="oldValue">The value to replace with newValue.</param>
		/// <param name="newValue">The new value of the element at index.</param>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete (index, oldValue, newValue);
			this.RaiseChanged();
		}

		/// <summary>
		/// Performs additional custom processes before inserting a new element into the <see cref="T:System.Collections.CollectionBase"/> instance.
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted.</param>
		/// <param name="value">The new value of the element at index.</param>
		protected override void OnInsert(int index, object value)
		{
			base.OnInsert (index, value);
		}
		
		#region Members (Require)
		
		/// <summary>
		/// Adds a new item.
		/// </summary>
		/// <param name="item">The item to add.</param>
		/// <returns>The ordinal of the added item.</returns>
		public int Add(Requirement item)
		{
			// The returned index comes from the underlying list, and Changed has already fired
			// once through OnInsertComplete before the explicit raise.
			int i = List.Add(item);
			this.RaiseChanged();
			return i;
		}
		
		/// <summary>
		/// Adds an array of items.
		/// </summary>
		/// <param name="items">The items to add.</param>
		public void AddRange(Requirement[] items)
		{
			// A null array throws before anything is added. If an item fails partway through, the
			// earlier items stay in the collection.
			foreach (Requirement item in items)
			{
				List.Add(item);
			}
			this.RaiseChanged();
		}
		
		/// <summary>
		/// Inserts a new item.
		/// </summary>
		/// <param name="index">The index (ordinal) at which to insert the new item.</param>
		/// <param name="item">The item to insert.</param>
		public void Insert(int index, Requirement item)
		{
			List.Insert(index, item);
			this.RaiseChanged();
		}
		
		/// <summary>
		/// Removes an item by its index.
		/// </summary>
		/// <param name="index">The index of the item to remove.</param>
		public void RemoveAt(int index)
		{
			// This read makes an out-of-range index throw from the list indexer before anything is
			// removed.
			Requirement item = (Requirement) List[index];
			List.RemoveAt(index);
			this.RaiseChanged();
		}
		
		/// <summary>
		/// Removes an item by its value.
		/// </summary>
		/// <param name="item">The requirement descriptor to find.</param>
		public void Remove(Requirement item)
		{
			// Removing an item that is not present returns silently and raises no event.
			if (!List.Contains(item))
				return;
			List.Remove(item);
			this.RaiseChanged();
		}
		
		/// <summary>
		/// Determines whether the collection has an item.
		/// </summary>
		/// <param name="item">The item to find.</param>
		/// <returns>
		/// 	<c>true</c> if the specified item exists; otherwise, <c>false</c>.
		/// </returns>
		public bool Contains(Requirement item)
		{
			return (List.Contains(item));
		}
		
		/// <summary>
		/// Gets the index of an item.
		/// </summary>
		/// <param name="item">The item to locate.</param>
		/// <returns>The ordinal of the item.</returns>
		public int IndexOf(Requirement item)
		{
			return (List.IndexOf(item));
		}
		
		#endregion

		/// <summary>
		/// Gets or sets the requirement at the specified index.
		/// </summary>
		/// <value>A <see cref="Cylerio.ObleNix.UI.Requirement"/> instance.</value>
		public Requirement this[int index]
		{
			get
			{
				// Only the getter validates the range here. The setter relies on the underlying
				// list to throw.
				if (index < 0 || index >= Count)
				{
					throw new ArgumentOutOfRangeException("index",index.ToString(),"Index out of range.");
				}
				return (Requirement)List[index];
			}
			set
			{
				List[index] = value;
				RaiseChanged();
			}
		}

        /// <summary>
		/// Raises the <see cref="Changed"/> event.
		/// </summary>
		public void RaiseChanged()
		{
			// Handlers receive null EventArgs and must not use e.
			if (Changed != null)
				Changed(this, null);
		}

	}
	
	/// <summary>
    /// Represents a strongly-typed collection of <see cref="Cylerio.ObleNix.UI.BootStrapString"/> objects.
    /// </summary>
	[Serializable()]
	public class BootStrapStringCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// Occurs when the collection has been changed.
		/// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="BootStrapStringCollection"/> class.
        /// </summary>
		public BootStrapStringCollection()
		{
		
		}
		
		/// <summary>
		/// This field is not read or written anywhere in the class.
		/// </summary>
		internal bool dirty = false;
		
		/// <summary>
		/// Copies the elements of the <see cref="T:System.Collections.ICollection"/> to an <see cref="T:System.Array"/>, starting at a particular <see cref="T:System.Array"/> index.
		/// </summary>
		/// <param name="array">The one-dimensional <see cref="T:System.Array"/> that is the destination of the elements copied from <see cref="T:System.Collections.ICollection"/>. The <see cref="T:System.Array"/> must have zero-based indexing.</param>
		/// <param name="index">The zero-based index in <paramref name="array"/> at which copying begins.</param>
		/// <exception cref="T:System.ArgumentNullException"><paramref name="array"/> is null. </exception>
		/// <exception cref="T:System.ArgumentOutOfRangeException"><paramref name="index"/> is less than zero. </exception>
		/// <exception cref="T:System.ArgumentException"><paramref name="array"/> is multidimensional.-or- The number of elements in the source <see cref="T:System.Collections.ICollection"/> is greater than the available space from <paramref name="index"/> to the end of the destination <paramref name="array"/>. </exception>
		/// <exception cref="T:System.ArgumentException">The type of the source <see cref="T:System.Collections.ICollection"/> cannot be cast automatically to the type of the destination <paramref name="array"/>. </exception>
		public void CopyTo(System.Array array, int index)
		{
			this.List.CopyTo(array,index);
		}
		
		/// <summary>
		/// Performs additional custom processes when clearing the contents of the <see cref="T:System.Collections.CollectionBase"/> instance.
		/// </summary>
		protected override void OnClear()
		{
			base.OnClear ();
		}

		/// <summary>
		/// Performs additional custom processes after clearing the contents of the <see cref="T:System.Collections.CollectionBase"/> instance.
		/// </summary>
		protected override void OnClearComplete()
		{
			base.OnClearComplete ();
			this.RaiseChanged();
		}

		/// <summary>
		/// Performs additional custom processes after inserting a new element into the <see cref="T:System.Collections.CollectionBase"/> instance.
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted.</param>
		/// <param name="value">The new value of the element at index.</param>
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			this.RaiseChanged();
		}

		/// <summary>
		/// Performs additional custom processes after removing an element from the <see cref="T:System.Collections.CollectionBase"/> instance.
		/// </summary>
		/// <param name="index">The zero-based index at which value can be found.</param>
		/// <param name="value">The value of the element to remove from index.</param>
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value);
			this.RaiseChanged();
		}

		/// <summary>
		/// Performs additional custom processes after setting a value in the <see cref="T:System.Collections.CollectionBase"/> instance.
		/// </summary>
		/// <param name="index">The zero-based index at which oldValue can be found.</param>
		/// <param name="oldValue">The value to replace with newValue.</param>
		/// <param name="newValue">The new value of the element at index.</param>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete (index, oldValue, newValue);
			this.RaiseChanged();
		}

		/// <summary>
		/// Performs additional custom processes before inserting a new element into the <see cref="T:System.Collections.CollectionBase"/> instance.
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted.</param>
		/// <param name="value">The new value of the element at index.</param>
		protected override void OnInsert(int index, object value)
		{
			base.OnInsert (index, value);
		}
		
		#region Members (Require)
		
		/// <summary>
		/// Adds a new item.
		/// </summary>
		/// <param name="item">The item to add.</param>
		/// <returns>The ordinal of the added item.</returns>
		public int Add(BootStrapString item)
		{
			// Changed fires here and also from OnInsertComplete, and each firing re-subscribes the
			// ID check on every item.
			int i = List.Add(item);
			this.RaiseChanged();
			return i;
		}
		
		/// <summary>
		/// Adds an array of items.
		/// </summary>
		/// <param name="items">The items to add.</param>
		public void AddRange(BootStrapString[] items)
		{
			foreach (BootStrapString item in items)
			{
				List.Add(item);
			}
			this.RaiseChanged();
		}
		
		/// <summary>
		/// Inserts a new item.
		/// </summary>
		/// <param name="index">The index (ordinal) at which to insert the new item.</param>
		/// <param name="item">The item to insert.</param>
		public void Insert(int index, BootStrapString item)
		{
			List.Insert(index, item);
			this.RaiseChanged();
		}
		
		/// <summary>
		/// Removes an item by its index.
		/// </summary>
		/// <param name="index">The index of the item to remove.</param>
		public void RemoveAt(int index)
		{
			BootStrapString item = (BootStrapString) List[index];
			List.RemoveAt(index);
			this.RaiseChanged();
		}
		
		/// <summary>
		/// Removes an item by its value.
		/// </summary>
		/// <param name="item">The string to find.</param>
		public void Remove(BootStrapString item)
		{
			// Removing an item that is not present returns before the system check, so it never
			// throws.
			if (!List.Contains(item))
				return;
			// Strings created through the id constructor are marked system and cannot be removed
			// by value. RemoveAt and Clear do not perform this check.
			if (item.system)
				throw new ApplicationException("Cannot delete this string as it is required by the boot strapper.");
			List.Remove(item);
			this.RaiseChanged();
		}
		
		/// <summary>
		/// Determines whether the collection has an item.
		/// </summary>
		/// <param name="item">The item to find.</param>
		/// <returns>
		/// 	<c>true</c> if the specified item exists; otherwise, <c>false</c>.
		/// </returns>
		public bool Contains(BootStrapString item)
		{
			return (List.Contains(item));
		}
		
		/// <summary>
		/// Gets the index of an item.
		/// </summary>
		/// <param name="item">The item to locate.</param>
		/// <returns>The ordinal of the item.</returns>
		public int IndexOf(BootStrapString item)
		{
			return (List.IndexOf(item));
		}
		
		#endregion

		/// <summary>
		/// Gets or sets the <see cref="Cylerio.ObleNix.UI.BootStrapString"/> at the specified index.
		/// </summary>
		/// <value>A <see cref="Cylerio.ObleNix.UI.BootStrapString"/> instance.</value>
		public BootStrapString this[int index]
		{
			get
			{
				if (index < 0 || index >= Count)
				{
					throw new ArgumentOutOfRangeException("index",index.ToString(),"Index out of range.");
				}
				return (BootStrapString)List[index];
			}
			set
			{
				List[index] = value;
				RaiseChanged();
			}
		}
		
		/// <summary>
		/// Raises the <see cref="Changed"/> event.
		/// </summary>
		public void RaiseChanged()
		{
			// Each raise attaches the duplicate-ID check to every current item, so items added
			// later are covered. An item already in the list receives another subscription each
			// time and runs the check once per subscription.
			foreach (BootStrapString str in this)
			{
				str.IDChanging += new BootStrapString.IDChangeHandler(str_IDChanging);
			}
			if (Changed != null)
				Changed(this, null);
		}
		
		private void str_IDChanging(BootStrapString sender, string newValue)
		{
			// Keeping the same ID skips the scan, so a string is never reported as a duplicate of
			// itself.
			if (!sender.ID.Equals(newValue))
			{
				foreach (BootStrapString str in this)
				{
					// The comparison is case-sensitive ordinal string equality, so "IDS_A" and
					// "ids_a" count as different IDs.
					if (str.ID.Equals(newValue))
					{
						// The exception reaches the ID setter before the assignment, so the old ID
						// stays in place.
						throw new ApplicationException("The string ID '" + newValue + "' is already used by another string.");
					}
				}
			}
		}

	}
	/// <summary>
	/// Represents a part of the boot strapper's user interface, such as an error message or a caption, 
	/// that needs to be localized.
	/// </summary>
	[Serializable]
	public class BootStrapString : Cylerio.ObleNix.Library.GridObject
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BootStrapString"/> class.
		/// </summary>
		public BootStrapString()
		{
			// A string built with this constructor is not marked system, so it can be renamed and
			// removed.
			_id = "IDS_NEW";
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="BootStrapString"/> class.
		/// </summary>
		/// <param name="id">The unique identifier of the string.</param>
		public BootStrapString(string id)
		{
			_id = id;
			// Only this constructor marks a string as system. Such strings cannot be renamed
			// through ID or removed through Remove.
			system = true;
			// The value points at a localization key derived from the ID. For example, the ID
			// "IDS_TITLE" gives the value "{{@IDS_BOOTSTRAP_TITLE}}". A null id throws here.
			string id2 = id.Replace("IDS_", "IDS_BOOTSTRAP_");
			this.Value = new Cylerio.ObleNix.Library.LocalizableString("{{@" + id2 + "}}");
		}
		
		/// <summary>
		/// A custom add and remove pair exposes this field, so the ID setter can invoke the
		/// delegate directly.
		/// </summary>
		private IDChangeHandler ID_Changing;
		/// <summary>
		/// Occurs when the string's unique identifier is about to change.
		/// </summary>
		public event IDChangeHandler IDChanging
		{
			add
			{
				ID_Changing += value;
			}
			remove
			{
				ID_Changing -= value;
			}
		}

		internal bool system = false;
		internal string _id;
		private Cylerio.ObleNix.Library.LocalizableString _value;
		private bool shouldSerializeID = false;
		private bool shouldSerializeValue = false;

		/// <summary>
		/// Returns a string optionally describing the item.
		/// </summary>
		/// <returns>A <see cref="String"/>.</returns>
		public override string ToString()
		{
			// The property grid and the collection editor list each string by its ID.
			return ID;
		}
		
		/// <summary>
		/// Gets or sets the unique ID of the string. This should start with 'IDS_'.
		/// </summary>
		/// <value>A <see cref="String"/> value.</value>
		[System.ComponentModel.Description("The unique ID of the string. This should start with 'IDS_'.")]
		[System.ComponentModel.Category("String Properties")]
		public string ID
		{
			get
			{
				return _id;
			}
			set
			{
				if (value != _id)
				{
					// Empty and null are both rejected, and both throw ArgumentNullException.
					if (value == null || value.Length <= 0)
						throw new ArgumentNullException("ID", "Value cannot be null.");
					// System strings cannot be renamed at all.
					if (system)
					{
						throw new ApplicationException("Cannot rename this string as it is required by the boot strapper.");
					}
					BootStrapString[] sysstrs = CCProdDist.SystemStrings;
					foreach (BootStrapString sysstr in sysstrs)
					{
						// A non-system string whose current ID matches one of the
						// CCProdDist.SystemStrings IDs is also locked against renaming.
						if (sysstr.ID.Equals(_id) && !system)
						{
							throw new ApplicationException("Cannot rename this string as it is required by the boot strapper.");
						}
					}
					
					// Subscribers such as the collection's duplicate check run before the
					// assignment. Any exception they throw cancels the rename.
					if (ID_Changing != null)
					{
						ID_Changing(this, value);
					}
					
					_id = value;
					// An ID that changed only in case is treated as a new value, passes the checks
					// and is stored.
					shouldSerializeID = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the localized string.
		/// </summary>
		/// <value>A <see cref="Cylerio.ObleNix.Library.LocalizableString"/> value.</value>
		[System.ComponentModel.Category("String Properties")]
		[System.ComponentModel.Description("The localized string.")]
		[System.ComponentModel.TypeConverter(typeof(LocalizedTextTypeConverter))]
		[System.ComponentModel.Editor(typeof(LocalizedTextTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public Cylerio.ObleNix.Library.LocalizableString Value
		{
			get
			{
				return _value;
			}
			set
			{
				// This compares references only. Assigning a different instance with the same text
				// still marks the value for serialization.
				if ((object)value != (object)_value)
				{
					_value = value;
					shouldSerializeValue = true;
				}
			}
		}

		/// <summary>
		/// Determines whether [is should serialize ID].
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if this instance [is should serialize ID]; otherwise, <c>false</c>.
		/// </returns>
		public bool ShouldSerializeID()
		{
			return shouldSerializeID;
		}

		/// <summary>
		/// Determines whether [is should serialize value].
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [is should serialize value]; otherwise, <c>false</c>.
		/// </returns>
		public bool ShouldSerializeValue()
		{
			// The Value property has no DefaultValue attribute, so this flag alone decides whether
			// the value is serialized.
			return shouldSerializeValue;
		}

		/// <summary>
		/// Represents the method that is called when the ID in a <see cref="BootStrapString"/> is about to change.
		/// </summary>
		public delegate void IDChangeHandler(BootStrapString sender, string newValue);
	}
}
