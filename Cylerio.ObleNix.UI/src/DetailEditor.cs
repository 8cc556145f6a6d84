/*
 * Two property-grid models, ObjODBCDSN and ObjFeature, sit beside a small template-picker dialog.
 * Each model setter does nothing when the new value equals the current one. Otherwise it
 * validates, stores the value and sets a matching private flag. The public ShouldSerializeX
 * methods return those flags, and System.ComponentModel finds them by name to decide which
 * properties to persist or show as changed. Nothing resets a flag, so a property stays marked even
 * if it is later set back to its first value.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing;
using System.Windows.Forms;

using NETXP.Forms;
using NETXP.Controls;
using NETXP.Controls.TaskPane;
using NETXP.Controls.Bars;
using NETXP.Library;
using Utility = Cylerio.ObleNix.Library.Utility;

using Cylerio.ObleNix.Converters;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// ODBC data source settings for display in a property grid, where each property's Category and
	/// Description attributes set how it is grouped and labelled.
	/// </summary>
	public class ObjODBCDSN : GridObject
	{
		private string _name;
		private string _driver;
		private DSNType _datasourcetype;
		private ODBCAttributeCollection _attributes;

		/// <summary>
		/// All four flags start false, so a new object reports nothing to serialize until a setter
		/// changes a value.
		/// </summary>
		private bool shouldSerializeName;
		private bool shouldSerializeDriver;
		private bool shouldSerializeDataSourceType;
		private bool shouldSerializeAttributes;

		public ObjODBCDSN()
		{
			// The collection is created here, so Attributes is not null on a new object.
			_attributes = new ODBCAttributeCollection();
		}

		[Category("ODBC Data Source Properties")]
		[Description("The name or description registered for this data source. This should be unique.")]
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				// The equality test runs before validation. On a new object _name is null, so
				// assigning null is a no-op and does not throw, but assigning "" differs from null
				// and throws.
				if (value != _name)
				{
					// An empty string is rejected as well as null, and both cases raise
					// ArgumentNullException.
					if (value == null || value.Length == 0)
						throw new ArgumentNullException("Name", "Value cannot be null.");

					_name = value;
					shouldSerializeName = true;
				}
			}
		}

		[Category("ODBC Data Source Properties")]
		[Description("The name of the associated ODBC driver, which may be pre-existing, or is being installed with this installation. This must match the name exactly.")]
		public string Driver
		{
			get
			{
				return _driver;
			}
			set
			{
				if (value != _driver)
				{
					if (value == null || value.Length == 0)
						throw new ArgumentNullException("Driver", "Value cannot be null.");
 
					_driver = value;
					shouldSerializeDriver = true;
				}
			}
		}

		[FriendlyDisplayName("DSN type")]
		[Category("ODBC Data Source Properties")]
		[Description("This field specifies the type of registration for the data source.")]
		public DSNType DataSourceType
		{
			get
			{
				return _datasourcetype;
			}
			set
			{
				// A new object holds the enum's zero value, so assigning that value explicitly
				// leaves the property unmarked.
				if (value != _datasourcetype)
				{
					_datasourcetype = value;
					shouldSerializeDataSourceType = true;
				}
			}
		}

		/// <summary>
		/// Content visibility makes the designer serialize the collection's items rather than the
		/// property reference.
		/// </summary>
		[Category("Advanced")]
		[Description("Additional attributes (settings) configured for this ODBC data source.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ODBCAttributeCollection Attributes
		{
			get
			{
				return _attributes;
			}
			set
			{
				// Only replacing the whole collection goes through this setter. Items added to or
				// removed from the existing collection do not set the flag.
				if (value != _attributes)
				{
					_attributes = value;
					shouldSerializeAttributes = true;
				}
			}
		}

		/// <summary>
		/// The ShouldSerializeX methods return the flag for their property, so only properties
		/// changed through a setter since construction count as set.
		/// </summary>
		public bool ShouldSerializeName()
		{
			return shouldSerializeName;
		}

		public bool ShouldSerializeDriver()
		{
			return shouldSerializeDriver;
		}

		public bool ShouldSerializeDataSourceType()
		{
			return shouldSerializeDataSourceType;
		}

		public bool ShouldSerializeAttributes()
		{
			return shouldSerializeAttributes;
		}

	}

	/// <summary>
	/// Windows Installer feature settings for the property grid, using the same change-flag
	/// pattern. Field initializers supply the starting values that the grid shows.
	/// </summary>
	public class ObjFeature : GridObject
	{
		private string _name;
		private LocalizableString _displayname;
		private LocalizableString _description;
		/// <summary>
		/// Directory starts as "TARGETDIR" and has no DefaultValue attribute, so only its flag
		/// marks it as changed.
		/// </summary>
		private string _directory = "TARGETDIR";
		private bool _visible = true;
		private bool _expanded = true;
		private Advertising _advertise;
		private bool _nounsupportedadvertise = false;
		private bool _runfromsource = false;
		private bool _required = false;
		private bool _followparent = false;
		/// <summary>
		/// The starting level of 3 matches the DefaultValue(3) on InstallLevel.
		/// </summary>
		private int _installlevel = 3;

		private bool shouldSerializeName;
		private bool shouldSerializeDisplayName;
		private bool shouldSerializeDescription;
		private bool shouldSerializeDirectory;
		private bool shouldSerializeVisible;
		private bool shouldSerializeExpanded;
		private bool shouldSerializeAdvertise;
		private bool shouldSerializeNoUnsupportedAdvertise;
		private bool shouldSerializeRunFromSource;
		private bool shouldSerializeRequired;
		private bool shouldSerializeFollowParent;
		private bool shouldSerializeInstallLevel;

		public ObjFeature()
		{
		}

		[Category("Feature Properties")]
		[Description("A short unique identifier for this feature.")]
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				if (value != _name)
				{
					if (value == null || value.Length == 0)
						throw new ArgumentNullException("value", "Value cannot be null.");
					// Validation runs before assignment, so if ValidateIdentifier throws, both
					// _name and the flag keep their old state.
					Utility.ValidateIdentifier(value);

					_name = value;
					shouldSerializeName = true;
				}
			}
		}

		[Category("Feature Properties")]
		[FriendlyDisplayName("Display name")]
		[TypeConverter(typeof(LocalizedTextTypeConverter))]
		[Editor(typeof(LocalizedTextTypeEditor), typeof(UITypeEditor))]
		[Description("Short description of the feature. Listed as an item by the tree control during Custom installation.")]
		public LocalizableString DisplayName
		{
			get
			{
				return _displayname;
			}
			set
			{
				if (value != _displayname)
				{
					_displayname = value;
					shouldSerializeDisplayName = true;
				}
			}
		}

		[Category("Feature Properties")]
		[TypeConverter(typeof(LocalizedTextTypeConverter))]
		[Editor(typeof(LocalizedTextTypeEditor), typeof(UITypeEditor))]
		[Description("A longer description of the feature.")]
		public LocalizableString Description
		{
			get
			{
				return _description;
			}
			set
			{
				if (value != _description)
				{
					_description = value;
					shouldSerializeDescription = true;
				}
			}
		}

		[Category("Advanced")]
		[Description("A set of conditions that determine the feature's install level.")]
		[TypeConverter(typeof(FeatureCondTypeConverter))]
		[Editor(typeof(FeatureCondTypeEditor), typeof(UITypeEditor))]
		public string Conditions
		{
			// The getter always returns the fixed text "(Collection)" and the setter stores
			// nothing. The grid therefore always shows that text, and any editing goes through the
			// attached converter and editor.
			get
			{
				return "(Collection)";
			}
			set
			{
			}
		}
		[Category("Advanced")]
		[Description("Where the feature will be installed by default.")]
		[TypeConverter(typeof(DirTypeConverter))]
		[Editor(typeof(DirTypeEditorDropDown), typeof(UITypeEditor))]
		public string Directory
		{
			get
			{
				return _directory;
			}
			set
			{
				if (value != _directory)
				{
					_directory = value;
					shouldSerializeDirectory = true;
				}
			}
		}

		/// <summary>
		/// Where a ShouldSerializeX method exists, the property descriptor uses it rather than
		/// DefaultValue to decide serialization. DefaultValue still supplies the value for a grid
		/// reset.
		/// </summary>
		[Category("Attributes")]
		[Description("Is the feature shown in the tree?")]
		[DefaultValue(true)]
		public bool Visible
		{
			get
			{
				return _visible;
			}
			set
			{
				if (value != _visible)
				{
					_visible = value;
					shouldSerializeVisible = true;
				}
			}
		}

		[Category("Attributes")]
		[Description("If the feature is shown in the tree, is it expanded?")]
		[DefaultValue(true)]
		public bool Expanded
		{
			get
			{
				return _expanded;
			}
			set
			{
				if (value != _expanded)
				{
					_expanded = value;
					shouldSerializeExpanded = true;
				}
			}
		}

		[Category("Attributes")]
		[Description("How to advertise this feature. See help on advertising.")]
		[DefaultValue(Advertising.Allow)]
		public Advertising Advertise
		{
			get
			{
				return _advertise;
			}
			set
			{
				if (value != _advertise)
				{
					_advertise = value;
					shouldSerializeAdvertise = true;
				}
			}
		}

		[Category("Attributes")]
		[FriendlyDisplayName("Disallow unsupported advertise")]
		[Description("Set this to True and advertising is disabled for the feature if the operating system does not support it.")]
		[DefaultValue(false)]
		public bool NoUnsupportedAdvertise
		{
			get
			{
				return _nounsupportedadvertise;
			}
			set
			{
				if (value != _nounsupportedadvertise)
				{
					_nounsupportedadvertise = value;
					shouldSerializeNoUnsupportedAdvertise = true;
				}
			}
		}

		[Category("Attributes")]
		[FriendlyDisplayName("Run from source")]
		[Description("Components of this feature are installed to run from the source CD-ROM or server.")]
		[DefaultValue(false)]
		public bool RunFromSource
		{
			get
			{
				return _runfromsource;
			}
			set
			{
				if (value != _runfromsource)
				{
					_runfromsource = value;
					shouldSerializeRunFromSource = true;
				}
			}
		}

		[Category("Attributes")]
		[Description("Set this attribute and the user interface does not display an option to not install this feature.")]
		[DefaultValue(false)]
		public bool Required
		{
			get
			{
				return _required;
			}
			set
			{
				if (value != _required)
				{
					_required = value;
					shouldSerializeRequired = true;
				}
			}
		}

		[Category("Attributes")]
		[FriendlyDisplayName("Inherit parent")]
		[Description("Set this attribute and the state of the feature is the same as the state of the feature's parent.")]
		[DefaultValue(false)]
		public bool FollowParent
		{
			get
			{
				return _followparent;
			}
			set
			{
				if (value != _followparent)
				{
					_followparent = value;
					shouldSerializeFollowParent = true;
				}
			}
		}

		[Category("Advanced")]
		[FriendlyDisplayName("Install level")]
		[Description("For any installation, there is a defined install level, which is an integral value from 1 to 32,767. A feature is installed only if the feature level value is less than or equal to the current install level. The user interface can be authored such that once the installation is initialized, the installer allows the user to modify the install level of any feature in the Feature table. For example, an author can define install level values that represent specific installation options, such as Complete (1000) or Typical (3).")]
		[DefaultValue(3)]
		public int InstallLevel
		{
			get
			{
				return _installlevel;
			}
			set
			{
				if (value != _installlevel)
				{
					// Accepted values run from 0 through 32767, so 1000 is stored while 40000 or
					// -1 throws and leaves the field and flag unchanged. Because of the equality
					// check, assigning the current value never throws.
					if (value < 0 || value > 32767)
						throw new ArgumentOutOfRangeException("value", value, "InstallLevel must be a value between 1 and 32,767.");
					_installlevel = value;
					shouldSerializeInstallLevel = true;
				}
			}
		}


		public bool ShouldSerializeName()
		{
			return shouldSerializeName;
		}

		public bool ShouldSerializeDisplayName()
		{
			return shouldSerializeDisplayName;
		}

		public bool ShouldSerializeDescription()
		{
			return shouldSerializeDescription;
		}

		public bool ShouldSerializeDirectory()
		{
			return shouldSerializeDirectory;
		}

		public bool ShouldSerializeVisible()
		{
			return shouldSerializeVisible;
		}

		public bool ShouldSerializeExpanded()
		{
			return shouldSerializeExpanded;
		}

		public bool ShouldSerializeAdvertise()
		{
			return shouldSerializeAdvertise;
		}

		public bool ShouldSerializeNoUnsupportedAdvertise()
		{
			return shouldSerializeNoUnsupportedAdvertise;
		}

		public bool ShouldSerializeRunFromSource()
		{
			return shouldSerializeRunFromSource;
		}

		public bool ShouldSerializeRequired()
		{
			return shouldSerializeRequired;
		}

		public bool ShouldSerializeFollowParent()
		{
			return shouldSerializeFollowParent;
		}

		public bool ShouldSerializeInstallLevel()
		{
			return shouldSerializeInstallLevel;
		}


	}

	/// <summary>
	/// A dialog for choosing a predefined requirement as a template and whether it is online or
	/// offline. ctlList gets no items here, and both it and ctlLocation are public, so filling the
	/// list and reading the selections are left to code outside this class.
	/// </summary>
	public class NewReqFromTemplate : Dialog
	{
		private Label ctlTopDesc;
		public ListBox ctlList;
		private Label label1;
		public System.Windows.Forms.ComboBox ctlLocation;
		private System.ComponentModel.IContainer components;

		public NewReqFromTemplate()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Child components are released only when disposing is true. On the finalizer path,
			// only the base class cleanup runs.
			if( disposing )
				if (components != null) 
					components.Dispose();

			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// OKBtn and CancelBtn are inherited from Dialog. CancelBtn is hidden at the same spot as
		/// OKBtn, so the user sees only OK. Each SetChildIndex(x, 0) call brings a control to the
		/// front, so OKBtn, set last, ends up in front.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewReqFromTemplate));
			this.ctlTopDesc = new System.Windows.Forms.Label();
			this.ctlList = new System.Windows.Forms.ListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.ctlLocation = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// OKBtn
			// 
			this.OKBtn.Image = ((System.Drawing.Image)(resources.GetObject("OKBtn.Image")));
			this.OKBtn.ImageIndex = -1;
			this.OKBtn.Location = new System.Drawing.Point(329, 312);
			this.OKBtn.TabIndex = 2;
			// 
			// CancelBtn
			// 
			this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
			this.CancelBtn.Location = new System.Drawing.Point(329, 312);
			this.CancelBtn.Visible = false;
			// 
			// ctlTopDesc
			// 
			this.ctlTopDesc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.ctlTopDesc.Location = new System.Drawing.Point(8, 8);
			this.ctlTopDesc.Name = "ctlTopDesc";
			this.ctlTopDesc.Size = new System.Drawing.Size(409, 24);
			this.ctlTopDesc.TabIndex = 0;
			this.ctlTopDesc.Text = "From the list below, choose a predefined requirement to use as a template.";
			// 
			// ctlList
			// 
			this.ctlList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlList.IntegralHeight = false;
			this.ctlList.Location = new System.Drawing.Point(8, 32);
			this.ctlList.Name = "ctlList";
			this.ctlList.ScrollAlwaysVisible = true;
			this.ctlList.Size = new System.Drawing.Size(409, 217);
			this.ctlList.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(5, 260);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(139, 13);
			this.label1.TabIndex = 3;
			this.label1.Text = "This requirement is located:";
			// 
			// ctlLocation
			// 
			this.ctlLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlLocation.FormattingEnabled = true;
			this.ctlLocation.Items.AddRange(new object[] {
            "Online (downloaded at install time)",
            "Offline (included with package)"});
			this.ctlLocation.Location = new System.Drawing.Point(8, 285);
			this.ctlLocation.Name = "ctlLocation";
			this.ctlLocation.Size = new System.Drawing.Size(409, 21);
			this.ctlLocation.TabIndex = 4;
			// 
			// NewReqFromTemplate
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(427, 342);
			this.Controls.Add(this.ctlList);
			this.Controls.Add(this.ctlTopDesc);
			this.Controls.Add(this.ctlLocation);
			this.Controls.Add(this.label1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "NewReqFromTemplate";
			this.Text = "New Requirement From Template";
			this.Load += new System.EventHandler(this.NewReqFromTemplate_Load);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.ctlLocation, 0);
			this.Controls.SetChildIndex(this.ctlTopDesc, 0);
			this.Controls.SetChildIndex(this.ctlList, 0);
			this.Controls.SetChildIndex(this.CancelBtn, 0);
			this.Controls.SetChildIndex(this.OKBtn, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
 
		private void NewReqFromTemplate_Load(object sender, EventArgs e)
		{
			// Index 0 is the "Online (downloaded at install time)" entry, so the dialog opens with
			// that option selected. DropDownList style allows no typed text, so the selection
			// stays one of the listed items.
			this.ctlLocation.SelectedIndex = 0;
		}
	}
}
