/*
 * Runs a tabbed wizard that builds a new build configuration and its boot-strapper requirement
 * rows for a project DataSet. The constructor fills Config with defaults and lists the requirement
 * templates read from Support\Requirements.xml. On load, the configuration gets a name not yet
 * used in the current project, and the three property grids are bound to its MainCfg, BootStrap
 * and Media parts. Next on the Build Options page copies the Distribution radio choice into
 * Config, and Next while the button reads Finish marks the wizard valid; closing with OK then
 * writes each checked requirement and its environment variables into Project.
 */
#region

using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Cylerio.ObleNix.Library;
using NETXP.Forms;
using NETXP.Library;
using Utility = Cylerio.ObleNix.Library.Utility;

#endregion

namespace Cylerio.ObleNix.UI
{
	public class NewCfgWizard : Wizard
	{
		private TabPage ctlTPWelcome;
		private TabPage ctlTPBuildOptions;
		private TabPage ctlTPBootStrap;
		private TabPage ctlTPMedia;
		private TabPage ctlTPFinish;
		private Label ctlWelcomeTitle;
		private Label ctlTP1Desc;
		private Label ctlTP2Desc;
		/// <summary>
		/// Must be assigned before the form closes with OK or the Name property is edited, since
		/// both read its tables.
		/// </summary>
		public DataSet Project;
		public ObjBuildCfg Config = new ObjBuildCfg();
		private PropertyGrid ctlTP2Grid;
		private PropertyGrid ctlTP3Grid;
		private Label ctlTP3Desc;
		private PropertyGrid ctlTP4Grid;
		private Label ctlTP4Desc;
		private Label ctlFinishDesc;
		private Label ctlFinish;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Set only when Next is clicked while its text is Finish; an OK close is refused until
		/// then.
		/// </summary>
		private bool IsValid = false;
		private TabPage ctlTPDistrib;
		private Label ctlLblWeb;
		private Label ctlLblNet;
		private Label ctlLblCD;
		private Label ctlLblDist;
		private System.Windows.Forms.RadioButton ctlRadCD;
		private System.Windows.Forms.RadioButton ctlRadNet;
		private System.Windows.Forms.RadioButton ctlRadWeb;
		private TabPage ctlTPReq;
		private ListView ctlLVReq;
		private Label ctlLblReq;

		public NewCfgWizard()
		{
			InitializeComponent();

			// Set default values
			Config.BootStrap = new ObjBootStrapWizard();
			Config.MainCfg.Language = Utility.GetDefaultLCID();

			// Read the requirements information file
			try
			{
				ReqTemplates reqTemplates = new ReqTemplates();
				// Any failure while reading or listing stops filling the list without raising, so
				// the wizard still opens.
				reqTemplates =
					(ReqTemplates)
					NETXP.Library.Utility.Deserialize(Application.StartupPath + @"\Support\Requirements.xml",
					                                  typeof (ReqTemplates));

				foreach (ReqXML reqXML in reqTemplates.Requirements)
				{
					string name = reqXML.FriendlyName;
					ListViewItem lvi = ctlLVReq.Items.Add(name, 0);
					// The template is kept in Tag so NewCfgWizard_Closing can read its fields for
					// checked items.
					lvi.Tag = reqXML;
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NewCfgWizard));
			this.ctlTPWelcome = new System.Windows.Forms.TabPage();
			this.ctlTP1Desc = new System.Windows.Forms.Label();
			this.ctlWelcomeTitle = new System.Windows.Forms.Label();
			this.ctlTPBuildOptions = new System.Windows.Forms.TabPage();
			this.ctlTP2Grid = new Cylerio.ObleNix.Library.PropertyGridEx();
			this.ctlTP2Desc = new System.Windows.Forms.Label();
			this.ctlTPBootStrap = new System.Windows.Forms.TabPage();
			this.ctlTP3Grid = new System.Windows.Forms.PropertyGrid();
			this.ctlTP3Desc = new System.Windows.Forms.Label();
			this.ctlTPMedia = new System.Windows.Forms.TabPage();
			this.ctlTP4Grid = new System.Windows.Forms.PropertyGrid();
			this.ctlTP4Desc = new System.Windows.Forms.Label();
			this.ctlTPFinish = new System.Windows.Forms.TabPage();
			this.ctlFinishDesc = new System.Windows.Forms.Label();
			this.ctlFinish = new System.Windows.Forms.Label();
			this.ctlTPDistrib = new System.Windows.Forms.TabPage();
			this.ctlLblWeb = new System.Windows.Forms.Label();
			this.ctlLblNet = new System.Windows.Forms.Label();
			this.ctlLblCD = new System.Windows.Forms.Label();
			this.ctlLblDist = new System.Windows.Forms.Label();
			this.ctlRadCD = new System.Windows.Forms.RadioButton();
			this.ctlRadNet = new System.Windows.Forms.RadioButton();
			this.ctlRadWeb = new System.Windows.Forms.RadioButton();
			this.ctlTPReq = new System.Windows.Forms.TabPage();
			this.ctlLVReq = new System.Windows.Forms.ListView();
			this.ctlLblReq = new System.Windows.Forms.Label();
			this.TitlePanel.SuspendLayout();
			this.LowerPanel.SuspendLayout();
			this.WizardPages.SuspendLayout();
			this.ctlTPWelcome.SuspendLayout();
			this.ctlTPBuildOptions.SuspendLayout();
			this.ctlTPBootStrap.SuspendLayout();
			this.ctlTPMedia.SuspendLayout();
			this.ctlTPFinish.SuspendLayout();
			this.ctlTPDistrib.SuspendLayout();
			this.ctlTPReq.SuspendLayout();
			this.SuspendLayout();
			// 
			// TitlePanel
			// 
			this.TitlePanel.DockPadding.All = 8;
			this.TitlePanel.Name = "TitlePanel";
			// 
			// ProductLogo
			// 
			this.ProductLogo.Image = ((System.Drawing.Bitmap)(resources.GetObject("ProductLogo.Image")));
			this.ProductLogo.Name = "ProductLogo";
			// 
			// PageTitle
			// 
			this.PageTitle.Name = "PageTitle";
			this.PageTitle.Text = "Build Configuration Wizard";
			// 
			// Separator
			// 
			this.Separator.Name = "Separator";
			// 
			// WizardLogo
			// 
			this.WizardLogo.Image = ((System.Drawing.Bitmap)(resources.GetObject("WizardLogo.Image")));
			this.WizardLogo.Name = "WizardLogo";
			// 
			// LowerPanel
			// 
			this.LowerPanel.Name = "LowerPanel";
			// 
			// CancelBtn
			// 
			this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
			this.CancelBtn.Name = "CancelBtn";
			// 
			// NextButton
			// 
			this.NextButton.Image = ((System.Drawing.Image)(resources.GetObject("NextButton.Image")));
			this.NextButton.Name = "NextButton";
			this.NextButton.Click += new System.EventHandler(this.NextButton_Click);
			// 
			// BackButton
			// 
			this.BackButton.Image = ((System.Drawing.Image)(resources.GetObject("BackButton.Image")));
			this.BackButton.Name = "BackButton";
			// 
			// WizardPages
			// 
			this.WizardPages.Controls.Add(this.ctlTPWelcome);
			this.WizardPages.Controls.Add(this.ctlTPDistrib);
			this.WizardPages.Controls.Add(this.ctlTPBuildOptions);
			this.WizardPages.Controls.Add(this.ctlTPBootStrap);
			this.WizardPages.Controls.Add(this.ctlTPMedia);
			this.WizardPages.Controls.Add(this.ctlTPReq);
			this.WizardPages.Controls.Add(this.ctlTPFinish);
			this.WizardPages.Name = "WizardPages";
			this.WizardPages.SelectedIndexChanged += new System.EventHandler(this.WizardPages_SelectedIndexChanged);
			// 
			// EtchedLine
			// 
			this.EtchedLine.Name = "EtchedLine";
			// 
			// OKBtn
			// 
			this.OKBtn.Name = "OKBtn";
			// 
			// ctlTPWelcome
			// 
			this.ctlTPWelcome.Controls.Add(this.ctlTP1Desc);
			this.ctlTPWelcome.Controls.Add(this.ctlWelcomeTitle);
			this.ctlTPWelcome.DockPadding.All = 8;
			this.ctlTPWelcome.Location = new System.Drawing.Point(4, 22);
			this.ctlTPWelcome.Name = "ctlTPWelcome";
			this.ctlTPWelcome.Size = new System.Drawing.Size(568, 298);
			this.ctlTPWelcome.TabIndex = 0;
			this.ctlTPWelcome.Text = "Welcome";
			// 
			// ctlTP1Desc
			// 
			this.ctlTP1Desc.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTP1Desc.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlTP1Desc.Location = new System.Drawing.Point(8, 40);
			this.ctlTP1Desc.Name = "ctlTP1Desc";
			this.ctlTP1Desc.Size = new System.Drawing.Size(552, 250);
			this.ctlTP1Desc.TabIndex = 1;
			this.ctlTP1Desc.Text = @"Welcome to the build configuration wizard. Build configurations allow you to control the built MSI file and what is included with it. You must set up at least one build configuration in order to be able to build an ObleNix project. This wizard allows you to set up a new build configuration for your project. Click Next to proceed to configuring the main build settings. In this wizard you will also be able to configure the ObleNix boot strapper and the media on which your installer will be distributed.";
			// 
			// ctlWelcomeTitle
			// 
			this.ctlWelcomeTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlWelcomeTitle.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlWelcomeTitle.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ctlWelcomeTitle.Location = new System.Drawing.Point(8, 8);
			this.ctlWelcomeTitle.Name = "ctlWelcomeTitle";
			this.ctlWelcomeTitle.Size = new System.Drawing.Size(552, 32);
			this.ctlWelcomeTitle.TabIndex = 0;
			this.ctlWelcomeTitle.Text = "Welcome";
			// 
			// ctlTPBuildOptions
			// 
			this.ctlTPBuildOptions.Controls.Add(this.ctlTP2Grid);
			this.ctlTPBuildOptions.Controls.Add(this.ctlTP2Desc);
			this.ctlTPBuildOptions.DockPadding.All = 8;
			this.ctlTPBuildOptions.Location = new System.Drawing.Point(4, 22);
			this.ctlTPBuildOptions.Name = "ctlTPBuildOptions";
			this.ctlTPBuildOptions.Size = new System.Drawing.Size(568, 298);
			this.ctlTPBuildOptions.TabIndex = 1;
			this.ctlTPBuildOptions.Text = "Build Options";
			// 
			// ctlTP2Grid
			// 
			this.ctlTP2Grid.CommandsVisibleIfAvailable = true;
			this.ctlTP2Grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTP2Grid.HelpVisible = false;
			this.ctlTP2Grid.LargeButtons = false;
			this.ctlTP2Grid.LineColor = System.Drawing.SystemColors.Control;
			this.ctlTP2Grid.Location = new System.Drawing.Point(8, 32);
			this.ctlTP2Grid.Name = "ctlTP2Grid";
			this.ctlTP2Grid.Size = new System.Drawing.Size(552, 258);
			this.ctlTP2Grid.TabIndex = 3;
			this.ctlTP2Grid.Text = "PropertyGrid";
			this.ctlTP2Grid.ToolbarVisible = false;
			this.ctlTP2Grid.ViewBackColor = System.Drawing.SystemColors.Window;
			this.ctlTP2Grid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.ctlTP2Grid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.ctlTP2Grid_PropertyValueChanged);
			// 
			// ctlTP2Desc
			// 
			this.ctlTP2Desc.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlTP2Desc.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlTP2Desc.Location = new System.Drawing.Point(8, 8);
			this.ctlTP2Desc.Name = "ctlTP2Desc";
			this.ctlTP2Desc.Size = new System.Drawing.Size(552, 24);
			this.ctlTP2Desc.TabIndex = 2;
			this.ctlTP2Desc.Text = "Please configure the main build settings below.";
			// 
			// ctlTPBootStrap
			// 
			this.ctlTPBootStrap.Controls.Add(this.ctlTP3Grid);
			this.ctlTPBootStrap.Controls.Add(this.ctlTP3Desc);
			this.ctlTPBootStrap.DockPadding.All = 8;
			this.ctlTPBootStrap.Location = new System.Drawing.Point(4, 22);
			this.ctlTPBootStrap.Name = "ctlTPBootStrap";
			this.ctlTPBootStrap.Size = new System.Drawing.Size(568, 298);
			this.ctlTPBootStrap.TabIndex = 2;
			this.ctlTPBootStrap.Text = "Boot Strapper";
			// 
			// ctlTP3Grid
			// 
			this.ctlTP3Grid.CommandsVisibleIfAvailable = true;
			this.ctlTP3Grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTP3Grid.HelpVisible = false;
			this.ctlTP3Grid.LargeButtons = false;
			this.ctlTP3Grid.LineColor = System.Drawing.SystemColors.Control;
			this.ctlTP3Grid.Location = new System.Drawing.Point(8, 32);
			this.ctlTP3Grid.Name = "ctlTP3Grid";
			this.ctlTP3Grid.Size = new System.Drawing.Size(552, 258);
			this.ctlTP3Grid.TabIndex = 5;
			this.ctlTP3Grid.Text = "PropertyGrid";
			this.ctlTP3Grid.ToolbarVisible = false;
			this.ctlTP3Grid.ViewBackColor = System.Drawing.SystemColors.Window;
			this.ctlTP3Grid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// ctlTP3Desc
			// 
			this.ctlTP3Desc.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlTP3Desc.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlTP3Desc.Location = new System.Drawing.Point(8, 8);
			this.ctlTP3Desc.Name = "ctlTP3Desc";
			this.ctlTP3Desc.Size = new System.Drawing.Size(552, 24);
			this.ctlTP3Desc.TabIndex = 4;
			this.ctlTP3Desc.Text = "Please configure the ObleNix boot strapper settings below.";
			// 
			// ctlTPMedia
			// 
			this.ctlTPMedia.Controls.Add(this.ctlTP4Grid);
			this.ctlTPMedia.Controls.Add(this.ctlTP4Desc);
			this.ctlTPMedia.DockPadding.All = 8;
			this.ctlTPMedia.Location = new System.Drawing.Point(4, 22);
			this.ctlTPMedia.Name = "ctlTPMedia";
			this.ctlTPMedia.Size = new System.Drawing.Size(568, 298);
			this.ctlTPMedia.TabIndex = 3;
			this.ctlTPMedia.Text = "Media";
			// 
			// ctlTP4Grid
			// 
			this.ctlTP4Grid.CommandsVisibleIfAvailable = true;
			this.ctlTP4Grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTP4Grid.HelpVisible = false;
			this.ctlTP4Grid.LargeButtons = false;
			this.ctlTP4Grid.LineColor = System.Drawing.SystemColors.Control;
			this.ctlTP4Grid.Location = new System.Drawing.Point(8, 32);
			this.ctlTP4Grid.Name = "ctlTP4Grid";
			this.ctlTP4Grid.Size = new System.Drawing.Size(552, 258);
			this.ctlTP4Grid.TabIndex = 5;
			this.ctlTP4Grid.Text = "PropertyGrid";
			this.ctlTP4Grid.ToolbarVisible = false;
			this.ctlTP4Grid.ViewBackColor = System.Drawing.SystemColors.Window;
			this.ctlTP4Grid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// ctlTP4Desc
			// 
			this.ctlTP4Desc.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlTP4Desc.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlTP4Desc.Location = new System.Drawing.Point(8, 8);
			this.ctlTP4Desc.Name = "ctlTP4Desc";
			this.ctlTP4Desc.Size = new System.Drawing.Size(552, 24);
			this.ctlTP4Desc.TabIndex = 4;
			this.ctlTP4Desc.Text = "Please configure the distribution media below.";
			// 
			// ctlTPFinish
			// 
			this.ctlTPFinish.Controls.Add(this.ctlFinishDesc);
			this.ctlTPFinish.Controls.Add(this.ctlFinish);
			this.ctlTPFinish.DockPadding.All = 8;
			this.ctlTPFinish.Location = new System.Drawing.Point(4, 22);
			this.ctlTPFinish.Name = "ctlTPFinish";
			this.ctlTPFinish.Size = new System.Drawing.Size(568, 298);
			this.ctlTPFinish.TabIndex = 4;
			this.ctlTPFinish.Text = "Finish";
			// 
			// ctlFinishDesc
			// 
			this.ctlFinishDesc.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlFinishDesc.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlFinishDesc.Location = new System.Drawing.Point(8, 48);
			this.ctlFinishDesc.Name = "ctlFinishDesc";
			this.ctlFinishDesc.Size = new System.Drawing.Size(552, 242);
			this.ctlFinishDesc.TabIndex = 5;
			this.ctlFinishDesc.Text = "Congratulations! You have completed the build configuration wizard. You may now proceed to building the current project. Select this configuration from the build configuration list in the toolbar and press F7 to build it. You can change this configuration in the Distribution section of the Project Explorer. To add any required components such as the .NET Framework to the boot strapper, make sure you configure the RequiredComponents property of the build configuration in the Distribution section. Click Finish to close this wizard and create the desired build configuration.";
			// 
			// ctlFinish
			// 
			this.ctlFinish.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlFinish.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlFinish.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ctlFinish.Location = new System.Drawing.Point(8, 8);
			this.ctlFinish.Name = "ctlFinish";
			this.ctlFinish.Size = new System.Drawing.Size(552, 40);
			this.ctlFinish.TabIndex = 4;
			this.ctlFinish.Text = "Finished";
			// 
			// ctlTPDistrib
			// 
			this.ctlTPDistrib.Controls.Add(this.ctlRadWeb);
			this.ctlTPDistrib.Controls.Add(this.ctlRadNet);
			this.ctlTPDistrib.Controls.Add(this.ctlRadCD);
			this.ctlTPDistrib.Controls.Add(this.ctlLblWeb);
			this.ctlTPDistrib.Controls.Add(this.ctlLblNet);
			this.ctlTPDistrib.Controls.Add(this.ctlLblCD);
			this.ctlTPDistrib.Controls.Add(this.ctlLblDist);
			this.ctlTPDistrib.DockPadding.All = 8;
			this.ctlTPDistrib.Location = new System.Drawing.Point(4, 22);
			this.ctlTPDistrib.Name = "ctlTPDistrib";
			this.ctlTPDistrib.Size = new System.Drawing.Size(568, 298);
			this.ctlTPDistrib.TabIndex = 8;
			this.ctlTPDistrib.Text = "Distribution";
			// 
			// ctlLblWeb
			// 
			this.ctlLblWeb.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblWeb.Location = new System.Drawing.Point(24, 208);
			this.ctlLblWeb.Name = "ctlLblWeb";
			this.ctlLblWeb.Size = new System.Drawing.Size(536, 48);
			this.ctlLblWeb.TabIndex = 10;
			this.ctlLblWeb.Text = "Release this installation as a web download. All files are compressed in CAB file" +
				"s, optimized for a small size. The disk size is unlimited. This image type is be" +
				"st used for web installs where the Setup launcher downloads the CAB file directl" +
				"y from the web.";
			// 
			// ctlLblNet
			// 
			this.ctlLblNet.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblNet.Location = new System.Drawing.Point(24, 136);
			this.ctlLblNet.Name = "ctlLblNet";
			this.ctlLblNet.Size = new System.Drawing.Size(536, 48);
			this.ctlLblNet.TabIndex = 8;
			this.ctlLblNet.Text = "Distribute this installation over a network. Its disk size is unlimited and it is" +
				" uncompressed. This can also be used for web downloads if you compress all the i" +
				"nstallation files into a self-extracting archive using an archiving tool such a" +
				"s WinRAR.";
			// 
			// ctlLblCD
			// 
			this.ctlLblCD.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblCD.Location = new System.Drawing.Point(24, 80);
			this.ctlLblCD.Name = "ctlLblCD";
			this.ctlLblCD.Size = new System.Drawing.Size(536, 32);
			this.ctlLblCD.TabIndex = 6;
			this.ctlLblCD.Text = "Distribute this product on CD-ROM. All disk images are created to be smaller than" +
				" 650 MB, in order to fit on CD-ROMs.";
			// 
			// ctlLblDist
			// 
			this.ctlLblDist.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.ctlLblDist.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblDist.Location = new System.Drawing.Point(8, 16);
			this.ctlLblDist.Name = "ctlLblDist";
			this.ctlLblDist.Size = new System.Drawing.Size(552, 40);
			this.ctlLblDist.TabIndex = 4;
			this.ctlLblDist.Text = "Specify how you wish to distribute this installation. Select the installation ima" +
				"ge type you want to start with. You can then configure the various options in mo" +
				"re detail after you click Next.";
			// 
			// ctlRadCD
			// 
			this.ctlRadCD.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlRadCD.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ctlRadCD.Location = new System.Drawing.Point(8, 56);
			this.ctlRadCD.Name = "ctlRadCD";
			this.ctlRadCD.Size = new System.Drawing.Size(200, 24);
			this.ctlRadCD.TabIndex = 11;
			this.ctlRadCD.Text = "CD-ROM Image";
			// 
			// ctlRadNet
			// 
			this.ctlRadNet.Checked = true;
			this.ctlRadNet.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlRadNet.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ctlRadNet.Location = new System.Drawing.Point(8, 112);
			this.ctlRadNet.Name = "ctlRadNet";
			this.ctlRadNet.Size = new System.Drawing.Size(200, 24);
			this.ctlRadNet.TabIndex = 12;
			this.ctlRadNet.TabStop = true;
			this.ctlRadNet.Text = "Network Image";
			// 
			// ctlRadWeb
			// 
			this.ctlRadWeb.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlRadWeb.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ctlRadWeb.Location = new System.Drawing.Point(8, 184);
			this.ctlRadWeb.Name = "ctlRadWeb";
			this.ctlRadWeb.Size = new System.Drawing.Size(200, 24);
			this.ctlRadWeb.TabIndex = 13;
			this.ctlRadWeb.Text = "Web Install";
			// 
			// ctlTPReq
			// 
			this.ctlTPReq.Controls.Add(this.ctlLVReq);
			this.ctlTPReq.Controls.Add(this.ctlLblReq);
			this.ctlTPReq.DockPadding.All = 8;
			this.ctlTPReq.Location = new System.Drawing.Point(4, 22);
			this.ctlTPReq.Name = "ctlTPReq";
			this.ctlTPReq.Size = new System.Drawing.Size(568, 298);
			this.ctlTPReq.TabIndex = 9;
			this.ctlTPReq.Text = "Required Components";
			// 
			// ctlLVReq
			// 
			this.ctlLVReq.CheckBoxes = true;
			this.ctlLVReq.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlLVReq.HideSelection = false;
			this.ctlLVReq.Location = new System.Drawing.Point(8, 97);
			this.ctlLVReq.MultiSelect = false;
			this.ctlLVReq.Name = "ctlLVReq";
			this.ctlLVReq.Size = new System.Drawing.Size(552, 193);
			this.ctlLVReq.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.ctlLVReq.TabIndex = 6;
			this.ctlLVReq.View = System.Windows.Forms.View.List;
			// 
			// ctlLblReq
			// 
			this.ctlLblReq.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblReq.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblReq.Location = new System.Drawing.Point(8, 8);
			this.ctlLblReq.Name = "ctlLblReq";
			this.ctlLblReq.Size = new System.Drawing.Size(552, 89);
			this.ctlLblReq.TabIndex = 5;
			this.ctlLblReq.Text = "Most applications depend on external components. These can range from the latest " +
				"version of Internet Explorer to the .NET Framework runtime. The list below allow" +
				"s you to quickly specify which components your application requires. This list " +
				"only shows common components provided by ObleNix. If a component you need is " +
				"not in the list, you can specify it later, after you finish this wizard, in the" +
				" Distribution section of the Project Explorer. Place a checkmark next to the co" +
				"mponents you wish to include in this installation. These components will be down" +
				"loaded as necessary by the ObleNix boot strapper.";
			// 
			// NewCfgWizard
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(576, 422);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "NewCfgWizard";
			this.Text = "Build Configuration Wizard";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.NewCfgWizard_Closing);
			this.Load += new System.EventHandler(this.NewCfgWizard_Load);
			this.TitlePanel.ResumeLayout(false);
			this.LowerPanel.ResumeLayout(false);
			this.WizardPages.ResumeLayout(false);
			this.ctlTPWelcome.ResumeLayout(false);
			this.ctlTPBuildOptions.ResumeLayout(false);
			this.ctlTPBootStrap.ResumeLayout(false);
			this.ctlTPMedia.ResumeLayout(false);
			this.ctlTPFinish.ResumeLayout(false);
			this.ctlTPDistrib.ResumeLayout(false);
			this.ctlTPReq.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
		private void NewCfgWizard_Closing(object sender, CancelEventArgs e)
		{
			if (DialogResult == DialogResult.OK)
			{
				e.Cancel = !IsValid;
				if (!e.Cancel)
				{
					// A 1-based number per checked item that links a requirement row to its
					// environment-variable rows; with two checked items, the second row and all
					// its variables get 2.
					int Counter = 1;
					foreach (ListViewItem lvi in ctlLVReq.CheckedItems)
					{
						ReqXML xmlR = (ReqXML)lvi.Tag;
						// Rows.Add fills columns by position, so the argument order must match the
						// table's column order.
						Project.Tables["ASBootStrapRequirements"].Rows.Add(Config.MainCfg.Name,
							Counter,
                                 xmlR.FriendlyName,
                                 xmlR.SearchFile,
                                 xmlR.RequiredVer,
                                 xmlR.ESTDLSize,
                                 xmlR.SourceFileNT,
                                 xmlR.SourceFile95,
                                 xmlR.DestFileName,
                                 xmlR.RunParams,
                                 xmlR.InfoURL);
						// Add any environment variables for this requirement

						if (xmlR.EnvVars != null)
						{
							foreach (XMLEnvVar envVar in xmlR.EnvVars)
							{
								// IsRegVar is stored as 1 or 0.
								Project.Tables["ASBootStrapEnvVars"].Rows.Add(Config.MainCfg.Name,
								                                              Counter,
								                                              envVar.VarName,
								                                              envVar.ValueName,
								                                              envVar.IsRegVar? 1 : 0,
								                                              envVar.RegPath);
							}
						}
						Counter ++;
					}
				}
			}
		}

		private void NextButton_Click(object sender, EventArgs e)
		{
			// The radio buttons sit on the Distribution page before this one: CD sets autorun and
			// a 650 limit, Network sets GeneratePDF, Web picks CAB storage with ieCmpCAB; the
			// others store files uncompressed with ieCmpOptimized and a limit of 0.
			if (WizardPages.SelectedTab == ctlTPBuildOptions)
			{
				Config.MainCfg.GenerateAutoRun = ctlRadCD.Checked;
				Config.MainCfg.GeneratePDF = ctlRadNet.Checked;
				Config.Media.FileStorageMethod = ctlRadWeb.Checked ? StorageMethod.CABs : StorageMethod.Uncompressed;
				Config.Media.CABCompressionType = ctlRadWeb.Checked ? CompressionType.ieCmpCAB : CompressionType.ieCmpOptimized;
				Config.Media.DiskSizeLimit = ctlRadCD.Checked ? 650 : 0;

				// Reassigning SelectedObject makes each grid show the values just written.
				ctlTP2Grid.SelectedObject = Config.MainCfg;
				ctlTP3Grid.SelectedObject = Config.BootStrap;
				ctlTP4Grid.SelectedObject = Config.Media;
			}
			if (NextButton.Text.Equals("Finish"))
			{
				IsValid = true;
			}
		}

		private void WizardPages_SelectedIndexChanged(object sender, EventArgs e)
		{
			NETXP.Library.Utility.FixPropertyGridsAndTreeViews(WizardPages.SelectedTab);
		}

		/// <summary>
		/// Returns the first NewConfigN, counting from 1, that no ASBuildConfig row uses; a match
		/// restarts the scan with the next number, so rows NewConfig1 and NewConfig2 give
		/// NewConfig3, and an empty table gives NewConfig1.
		/// </summary>
		private string CreateNewName()
		{
			int count = 1;
			string NewName = "NewConfig" + count;
			bool found = false;

			do
			{
				found = false;
				foreach (DataRow dr in Utility.CurrentProject.Tables["ASBuildConfig"].Rows)
				{
					NewName = "NewConfig" + count;
					if (dr["Name"].ToString().Equals(NewName))
					{
						found = true;
						count++;
						break;
					}
				}
			}
			while (found);
			return NewName;
		}

		private void NewCfgWizard_Load(object sender, EventArgs e)
		{
			// The name is set before binding so the grid shows it on first display.
			Config.MainCfg.Name = CreateNewName();
			ctlTP2Grid.SelectedObject = Config.MainCfg;
			ctlTP3Grid.SelectedObject = Config.BootStrap;
			ctlTP4Grid.SelectedObject = Config.Media;
		}

		private void ctlTP2Grid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			if (e.ChangedItem.Label.Equals("Name"))
			{
				// Doubling single quotes keeps a name such as a'b a literal inside the Select
				// filter expression.
				if (Project.Tables["ASBuildConfig"].Select("Name='" + e.ChangedItem.Value.ToString().Replace("'", "''") + "'").Length > 0)
				{
					Msg.Notify(this,Application.ProductName,"The name of this configuration is already in use.");
					// A duplicate name is rolled back to the previous value.
					Config.MainCfg.Name = e.OldValue.ToString();
				}
			}
		}
	}
}
