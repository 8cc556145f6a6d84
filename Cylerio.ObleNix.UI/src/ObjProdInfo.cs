using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Converters;
using NETXP.Win32;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// A GridObject representing the product information of a WiX installer.
	/// </summary>
	public class ObjProdInfo : GridObject
	{

		#region User Defined Constructors
		/// <summary>
		/// Create a new product information object.
		/// </summary>
		/// <param name="container">The container for the test grid object.</param>
		public ObjProdInfo(IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			// InitializeComponent must run before SetDefaults so the components container exists
			// before any property is set; Dispose relies on that container.
			InitializeComponent();

			// SetDefaults assigns ProductCode and UpgradeCode through their setters, so both
			// ShouldSerialize flags are already true when construction finishes. A new object
			// therefore always persists its freshly generated codes.
			SetDefaults();
		}

		/// <summary>
		/// Create a new product information object.
		/// </summary>
		public ObjProdInfo()
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			InitializeComponent();

			// This constructor has the same order as the one above: the container first, then the
			// generated codes.
			SetDefaults();
		}

		/// <summary>
		/// Sets the default values of this object.
		/// </summary>
		private void SetDefaults()
		{
			// Need to create guids for new projects.
			API.GUID unifiedGuid = new API.GUID();
			// UuidCreate fills the struct in place. The Guid is then built from its Data1..Data4
			// parts.
			API.UuidCreate(ref unifiedGuid);
			// This goes through the property rather than the field, so the empty-Guid check runs
			// and the changed flag is set.
			this.ProductCode = new Guid(unifiedGuid.Data1, unifiedGuid.Data2, unifiedGuid.Data3, unifiedGuid.Data4);
			// The same struct is filled again, which overwrites the first values, so UpgradeCode
			// gets a separate generated value from ProductCode.
			API.UuidCreate(ref unifiedGuid);
			this.UpgradeCode = new Guid(unifiedGuid.Data1, unifiedGuid.Data2, unifiedGuid.Data3, unifiedGuid.Data4);
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not from the finalizer
			// path. The base class is always disposed last.
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// The backing fields start null or at their default values. Each ShouldSerialize flag
		/// stays false until the matching setter stores a different value.
		/// </summary>
		private Cylerio.ObleNix.Library.LocalizableString _manufacturer = null;		/// <summary>The name of the author or manufacturer of this product.</summary>
		private Cylerio.ObleNix.Library.LocalizableString _productname = null;			/// <summary>The name of this product.</summary>
		private string _productversion = null;				/// <summary>The version of this product.</summary>
		private string _keywords = null;					/// <summary>Key words that describe this installation.</summary>
		private string _pidkeypattern = null;				/// <summary>The pattern used to validate product ID keys.</summary>
		private string _initialpidkey = null;				/// <summary>The initial product ID key seen by the user.</summary>
		private bool _usescdkey;							/// <summary>Show the CD Key field on the user registration form. Ignored when importing.</summary>
		private PlatformType _platform;						/// <summary>The processor platform for which this installer is geared.</summary>
		private Guid _productcode;							/// <summary>A GUID that identifies a specific version of the product.</summary>
		private Guid _upgradecode;							/// <summary>A GUID that identifies a set of related products.</summary>
		private System.Drawing.Icon _icon = null;			/// <summary>The icon to show in Add/Remove Programs.</summary>
		// Add/Remove Programs
		private bool _hidefromlist;				/// <summary>Should the program be hidden from the Add/Remove Programs list?</summary>
		private bool _disablechangebutton;		/// <summary>Should the Change button for this program be disabled?</summary>
		private bool _disableremovebutton;		/// <summary>Should the Remove button for this program be disabled?</summary>
		private bool _disablerepairbutton;		/// <summary>Should the repair button for this program be disabled?</summary>
		private Cylerio.ObleNix.Library.LocalizableString _producturl;			/// <summary>Link to the product's website.</summary>
		private Cylerio.ObleNix.Library.LocalizableString _supportcontact = null;	/// <summary>The name to contact for technical support.</summary>
		private Cylerio.ObleNix.Library.LocalizableString _supporturl;			/// <summary>Link to the support website.</summary>
		private Cylerio.ObleNix.Library.LocalizableString _supportphonenumber;	/// <summary>The phone number to contact for technical support.</summary>
		private Cylerio.ObleNix.Library.LocalizableString _readmefile = null;			/// <summary>The readme file.</summary>
		private Cylerio.ObleNix.Library.LocalizableString _productupdateurl;	/// <summary>Link to the product update website.</summary>
		private Cylerio.ObleNix.Library.LocalizableString _comments = null;			/// <summary>Additional technical support information.</summary>
		#region Should Serialize Variables
		/// <summary>
		/// Each flag is set to true only inside its property setter, and only when the new value
		/// differs from the stored one. Nothing in this class sets a flag back to false.
		/// </summary>
		private bool shouldSerializeManufacturer;
		private bool shouldSerializeProductName;
		private bool shouldSerializeProductVersion;
		private bool shouldSerializeProductLanguage;
		private bool shouldSerializeKeywords;
		private bool shouldSerializePIDKeyPattern;
		private bool shouldSerializeInitialPIDKey;
		private bool shouldSerializeUsesCDKey;
		private bool shouldSerializePlatform;
		private bool shouldSerializeProductCode;
		private bool shouldSerializeUpgradeCode;
		private bool shouldSerializeIcon;
		private bool shouldSerializeHideFromList;
		private bool shouldSerializeDisableChangeButton;
		private bool shouldSerializeDisableRemoveButton;
		private bool shouldSerializeDisableRepairButton;
		private bool shouldSerializeProductURL;
		private bool shouldSerializeSupportContact;
		private bool shouldSerializeSupportURL;
		private bool shouldSerializeSupportPhoneNumber;
		private bool shouldSerializeReadmeFile;
		private bool shouldSerializeProductUpdateURL;
		private bool shouldSerializeComments;
		#endregion

		#region General
		/// <summary>
		/// The name of the author or manufacturer of this product.
		/// Contains a Value.
		/// AllowBlank is no.
		/// </summary>
		[Category("General")]
		[Description("The name manufacturer or author of this product.")]
		[Editor(typeof(LocalizedTextTypeEditor),typeof(UITypeEditor))]
		[TypeConverter(typeof(LocalizedTextTypeConverter))]
		public LocalizableString Manufacturer
		{
			get { return _manufacturer; }
			set
			{
				// The value is compared with != against the stored one, so assigning an equal
				// value changes nothing and leaves the flag untouched.
				if (value != _manufacturer)
				{
					// A value whose Text is null or empty is rejected. The exception is thrown
					// before assignment, so the previous value and its flag are kept.
					if (value.Text == null || value.Text.Length <= 0)
						throw new ArgumentNullException("Manufacturer", "Value cannot be null.");
					_manufacturer = value;
					shouldSerializeManufacturer = true;
				}
			}
		}

		/// <summary>
		/// The name of this product.
		/// Contains a Value.
		/// AllowBlank is no.
		/// </summary>
		[Category("General")]
		[Description("The name of this product.")]
		[FriendlyDisplayName("Product name")]
		[TypeConverter(typeof(LocalizedTextTypeConverter))]
		[Editor(typeof(LocalizedTextTypeEditor),typeof(UITypeEditor))]
		public LocalizableString ProductName
		{
			get { return _productname; }
			set
			{
				// Assigning an equal value is a no-op here as well.
				if (value != _productname)
				{
					// The product name follows the same rule as Manufacturer: empty or null Text
					// throws, and the old value remains.
					if (value.Text == null || value.Text.Length <= 0)
						throw new ArgumentNullException("ProductName", "Value cannot be null.");
					_productname = value;
					shouldSerializeProductName = true;
				}
			}
		}

		/// <summary>
		/// The version of this product.  In the format 'Major.Minor.Build'
		/// Contains a Value.
		/// AllowBlank is no.  Invalid version strings are rejected.
		/// </summary>
		[Category("General")]
		[Description("The version of this product. In the format Major.Minor.Build[.Revision] .")]
		[FriendlyDisplayName("Product version")]
		public string ProductVersion
		{
			get { return _productversion; }
			set
			{
				if (value != _productversion)
				{
					// A null or empty version string is refused before parsing.
					if (value == null || value.Length <= 0)
						throw new ArgumentNullException("value", "Value cannot be null.");

					new Version(value);

					_productversion = value;
					shouldSerializeProductVersion = true;
				}
			}
		}

		/// <summary>
		/// Key words that describe this installation.  Separated by semicolons.
		/// May be blank
		/// </summary>
		[Category("General")]
		[Description("Key words that describe this installation. Separated by semicolons.")]
		public string Keywords
		{
			get { return _keywords; }
			set
			{
				// The keywords may be null or empty; any different value is stored and marks the
				// field as changed.
				if (value != _keywords)
				{
					_keywords = value;
					shouldSerializeKeywords = true;
				}
			}
		}

		/// <summary>
		/// Shows a collection editor for launch conditions.
		/// May be blank
		/// </summary>
		[Category("General")]
		[Description("A set of conditions that must be met in order for the installation to begin.")]
		[FriendlyDisplayName("Launch conditions")]
		[TypeConverter(typeof(LaunchCondTypeConverter))]
		[Editor(typeof(LaunchCondTypeEditor),typeof(UITypeEditor))]
		public string LaunchConditions
		{
			get
			{
				// The grid always shows this fixed text. Edits go through LaunchCondTypeEditor, so
				// the setter deliberately ignores its value.
				return "(Collection)";
			}
			set
			{
			}
		}

		/// <summary>
		/// The INSTALLDIR property. This colum doesn't mean anything, its just here for completeness.
		/// </summary>
		[Category("General")]
		[Description("The directory into which, by default, the product will be installed.")]
		[FriendlyDisplayName("Installation directory")]
		[TypeConverter(typeof(DirTypeConverter))]
		[Editor(typeof(DirTypeEditor),typeof(UITypeEditor))]
		public string InstallDir
		{
			get
			{
				// The value is always the fixed name INSTALLDIR, and assignments are ignored, so
				// this property has no backing field and no ShouldSerialize method.
				return "INSTALLDIR";
			}
			set
			{
			}
		}

		/// <summary>
		/// The pattern used for product ID keys. See MaskedEdit control in help.
		/// May be blank
		/// </summary>
		[Category("General")]
		[Description("The pattern used to validate product ID keys. See Help, look for MaskedEdit control.")]
		[FriendlyDisplayName("Product ID key pattern")]
		public string PIDKeyPattern
		{
			get { return _pidkeypattern; }
			set
			{
				// The key pattern is stored as given, with no validation here.
				if (value != _pidkeypattern)
				{
					_pidkeypattern = value;
					shouldSerializePIDKeyPattern = true;
				}
			}
		}

		/// <summary>
		/// The initial product ID key seen by the user.
		/// May be blank
		/// </summary>
		[Category("General")]
		[Description("The initial product ID key seen by the user.")]
		[FriendlyDisplayName("Initial product ID key")]
		public string InitialPIDKey
		{
			get { return _initialpidkey; }
			set
			{
				if (value != _initialpidkey)
				{
					_initialpidkey = value;
					shouldSerializeInitialPIDKey = true;
				}
			}
		}

		/// <summary>
		/// Should this installer show the CD Key on the user registration form?
		/// </summary>
		/// <remarks>
		/// Ignored when importing.
		/// </remarks>
		[Category("General")]
		[Description("Show the CD Key field on the user registration form? This setting has no effect on imported installations.")]
		[FriendlyDisplayName("Uses CD key")]
		public bool UsesCDKey
		{
			get { return _usescdkey; }
			set
			{
				// Bool and enum properties use the same change test, so toggling a value back to
				// its original still leaves the flag set.
				if (value != _usescdkey)
				{
					_usescdkey = value;
					shouldSerializeUsesCDKey = true;
				}
			}
		}

		/// <summary>
		/// The platform that this installer targets.
		/// </summary>
		[Category("General")]
		[Description("The processor platform towards which this installer is geared.")]
		public PlatformType Platform
		{
			get { return _platform; }
			set
			{
				if (value != _platform)
				{
					_platform = value;
					shouldSerializePlatform = true;
				}
			}
		}

		/// <summary>
		/// A GUID that refers to a specific version of the product.
		/// Cannot be blank.
		/// Default guid is set in the constructor.  There's no sense in it being a blank guid.
		/// </summary>
		[Category("General")]
		[Description("A GUID that identifies this product and this version.")]
		[Editor(typeof(GuidTypeEditor),typeof(UITypeEditor))]
		[FriendlyDisplayName("Product code")]
		public Guid ProductCode
		{
			get { return _productcode; }
			set
			{
				if (value != _productcode)
				{
					// The empty Guid is rejected by comparing string forms. Because SetDefaults
					// always supplies a generated code, this check guards only later edits.
					if (value.ToString().Equals(new Guid().ToString()))
						throw new ArgumentException("Product code cannot be null.", "ProductCode");
					_productcode = value;
					shouldSerializeProductCode = true;
				}
			}
		}

		/// <summary>
		/// A GUID that refers to a set of related products.  Used to upgrade one type of product to another.
		/// Default guid is set in the constructor.  There's no sense in it being a blank guid.
		/// </summary>
		[Category("General")]
		[Description("A GUID that identifies a related set of products or versions.")]
		[FriendlyDisplayName("Upgrade code")]
		[Editor(typeof(GuidTypeEditor),typeof(UITypeEditor))]
		public Guid UpgradeCode
		{
			get { return _upgradecode; }
			set
			{
				// This setter stores any different Guid, and does no empty check of its own.
				if (value != _upgradecode)
				{
					_upgradecode = value;
					shouldSerializeUpgradeCode = true;
				}
			}
		}

		/// <summary>
		/// The icon that appears in Add/Remove Programs.
		/// </summary>
		[Category("Add/Remove Programs")]
		[Description("The icon to show in Add/Remove Programs.")]
		public System.Drawing.Icon Icon
		{
			get { return _icon; }
			set 
			{
				// Icons are compared by reference, so assigning a different Icon instance counts
				// as a change even if the image is the same.
				if (value != _icon)
				{
					_icon = value;
					shouldSerializeIcon = true;
				}
			}
		}
		#endregion
		#region Add/Remove
		/// <summary>
		/// Should the program be hidden from Add/Remove Programs?
		/// </summary>
		[Category("Add/Remove Programs")]
		[Description("Should the program be hidden from the Add/Remove Programs list?")]
		[FriendlyDisplayName("Don't show in list")]
		public bool HideFromList
		{
			get { return _hidefromlist; }
			set 
			{
				if (value != _hidefromlist)
				{
					_hidefromlist = value;
					shouldSerializeHideFromList = true;
				}
			}
		}

		/// <summary>
		/// Should the Change button for this program be disabled?
		/// </summary>
		[Category("Add/Remove Programs")]
		[Description("Should the Change button for this program be disabled?")]
		[FriendlyDisplayName("No Change button")]
		public bool DisableChangeButton
		{
			get { return _disablechangebutton; }
			set 
			{
				if (value != _disablechangebutton)
				{
					_disablechangebutton = value;
					shouldSerializeDisableChangeButton = true;
				}
			}
		}

		/// <summary>
		/// Should the Remove button for this program be disabled?
		/// </summary>
		[Category("Add/Remove Programs")]
		[Description("Should the Remove button for this program be disabled?")]
		[FriendlyDisplayName("No Remove button")]
		public bool DisableRemoveButton
		{
			get { return _disableremovebutton; }
			set 
			{
				if (value != _disableremovebutton)
				{
					_disableremovebutton = value;
					shouldSerializeDisableRemoveButton = true;
				}
			}
		}

		/// <summary>
		/// Should the Repair button for this program be disabled?
		/// </summary>
		[Category("Add/Remove Programs")]
		[Description("Should the repair button for this program be disabled?")]
		[FriendlyDisplayName("No Repair button")]
		public bool DisableRepairButton
		{
			get { return _disablerepairbutton; }
			set 
			{
				if (value != _disablerepairbutton)
				{
					_disablerepairbutton = value;
					shouldSerializeDisableRepairButton = true;
				}
			}
		}

		/// <summary>
		/// Any website address.
		/// May be blank.
		/// </summary>
		[Category("Add/Remove Programs")]
		[Description("Link to the product's website.")]
		[FriendlyDisplayName("Product website URL")]
		[TypeConverter(typeof(LocalizedTextTypeConverter))]
		[Editor(typeof(LocalizedTextTypeEditor),typeof(UITypeEditor))]
		public LocalizableString ProductURL
		{
			get { return _producturl; }
			set
			{
				// The localizable link fields may be null or blank and are stored without checks.
				if (value != _producturl)
				{
					_producturl = value;
					shouldSerializeProductURL = true;
				}
			}
		}

		/// <summary>
		/// The technical support contact to show in Add/Remove Programs.
		/// May be blank.
		/// </summary>
		[Category("Add/Remove Programs")]
		[Description("The name of the person to contact for technical support.")]
		[FriendlyDisplayName("Support contact")]
		[TypeConverter(typeof(LocalizedTextTypeConverter))]
		[Editor(typeof(LocalizedTextTypeEditor),typeof(UITypeEditor))]
		public LocalizableString SupportContact
		{
			get { return _supportcontact; }
			set
			{
				if (value != _supportcontact)
				{
					_supportcontact = value;
					shouldSerializeSupportContact = true;
				}
			}
		}

		/// <summary>
		/// Any website address.
		/// May be blank.
		/// </summary>
		[Category("Add/Remove Programs")]
		[Description("Link to the support website.")]
		[FriendlyDisplayName("Support website URL")]
		[TypeConverter(typeof(LocalizedTextTypeConverter))]
		[Editor(typeof(LocalizedTextTypeEditor),typeof(UITypeEditor))]
		public LocalizableString SupportURL
		{
			get { return _supporturl; }
			set
			{
				if (value != _supporturl)
				{
					_supporturl = value;
					shouldSerializeSupportURL = true;
				}
			}
		}

		/// <summary>
		/// The technical support phone number to show in Add/Remove Programs.
		/// May be blank.
		/// </summary>
		[Category("Add/Remove Programs")]
		[Description("The phone number to contact for technical support.")]
		[FriendlyDisplayName("Support phone number")]
		[TypeConverter(typeof(LocalizedTextTypeConverter))]
		[Editor(typeof(LocalizedTextTypeEditor),typeof(UITypeEditor))]
		public LocalizableString SupportPhoneNumber
		{
			get { return _supportphonenumber; }
			set
			{
				if (value != _supportphonenumber)
				{
					_supportphonenumber = value;
					shouldSerializeSupportPhoneNumber = true;
				}
			}
		}

		/// <summary>
		/// The readme file to show in Add/Remove Programs.
		/// May be blank.
		/// </summary>
		[Category("Add/Remove Programs")]
		[Description("The readme file.")]
		[FriendlyDisplayName("Readme file")]
		[TypeConverter(typeof(LocalizedTextTypeConverter))]
		[Editor(typeof(LocalizedTextTypeEditor),typeof(UITypeEditor))]
		public LocalizableString ReadmeFile
		{
			get { return _readmefile; }
			set
			{
				if (value != _readmefile)
				{
					_readmefile = value;
					shouldSerializeReadmeFile = true;
				}
			}
		}

		/// <summary>
		/// Any website address.
		/// May be blank.
		/// </summary>
		[Category("Add/Remove Programs")]
		[Description("Link to the product update website.")]
		[FriendlyDisplayName("Update website URL")]
		[TypeConverter(typeof(LocalizedTextTypeConverter))]
		[Editor(typeof(LocalizedTextTypeEditor),typeof(UITypeEditor))]
		public LocalizableString ProductUpdateURL
		{
			get { return _productupdateurl; }
			set
			{
				if (value != _productupdateurl)
				{
					_productupdateurl = value;
					shouldSerializeProductUpdateURL = true;
				}
			}
		}

		/// <summary>
		/// Technical support comments.  Can be quite long.
		/// May be blank.
		/// </summary>
		[Category("Add/Remove Programs")]
		[Description("Additional technical support information.")]
		[TypeConverter(typeof(LocalizedTextTypeConverter))]
		[Editor(typeof(LocalizedTextTypeEditor),typeof(UITypeEditor))]
		public LocalizableString Comments
		{
			get { return _comments; }
			set
			{
				if (value != _comments)
				{
					_comments = value;
					shouldSerializeComments = true;
				}
			}
		}
		#endregion

		#region ShouldSerialize methods
#pragma warning disable 1591
		/// <summary>
		/// The PropertyGrid and the designer find ShouldSerializeXxx methods by name to decide bold
		/// display and persistence. Each one returns whether its property was ever changed after
		/// construction.
		/// </summary>
		public bool ShouldSerializeManufacturer() { return this.shouldSerializeManufacturer; }
		public bool ShouldSerializeProductName() { return this.shouldSerializeProductName; }
		public bool ShouldSerializeProductVersion() { return this.shouldSerializeProductVersion; }
		/// <summary>
		/// This method reports a flag that no setter in this class assigns, so it returns false
		/// unless something else sets it.
		/// </summary>
		public bool ShouldSerializeProductLanguage() { return this.shouldSerializeProductLanguage; }
		public bool ShouldSerializeKeywords() { return this.shouldSerializeKeywords; }
		public bool ShouldSerializePIDKeyPattern() { return this.shouldSerializePIDKeyPattern; }
		public bool ShouldSerializeInitialPIDKey() { return this.shouldSerializeInitialPIDKey; }
		public bool ShouldSerializeUsesCDKey() { return this.shouldSerializeUsesCDKey; }
		public bool ShouldSerializePlatform() { return this.shouldSerializePlatform; }
		public bool ShouldSerializeProductCode() { return this.shouldSerializeProductCode; }
		public bool ShouldSerializeUpgradeCode() { return this.shouldSerializeUpgradeCode; }
		public bool ShouldSerializeIcon() { return this.shouldSerializeIcon; }
		public bool ShouldSerializeHideFromList() { return  this.shouldSerializeHideFromList; }
		public bool ShouldSerializeDisableChangeButton() { return  this.shouldSerializeDisableChangeButton; }
		public bool ShouldSerializeDisableRemoveButton() { return  this.shouldSerializeDisableRemoveButton; }
		public bool ShouldSerializeDisableRepairButton() { return  this.shouldSerializeDisableRepairButton; }
		public bool ShouldSerializeProductURL() { return this.shouldSerializeProductURL; }
		public bool ShouldSerializeSupportContact() { return this.shouldSerializeSupportContact; }
		public bool ShouldSerializeSupportURL() { return this.shouldSerializeSupportURL; }
		public bool ShouldSerializeSupportPhoneNumber() { return this.shouldSerializeSupportPhoneNumber; }
		public bool ShouldSerializeReadmeFile() { return this.shouldSerializeReadmeFile; }
		public bool ShouldSerializeProductUpdateURL() { return this.shouldSerializeProductUpdateURL; }
		public bool ShouldSerializeComments() { return this.shouldSerializeComments; }
#pragma warning restore 1591
		#endregion
	}
}
