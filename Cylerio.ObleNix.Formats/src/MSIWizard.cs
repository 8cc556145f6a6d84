using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Data;
using System.Xml.Serialization;
using File = Cylerio.ObleNix.Formats.Wizard.File;
using Directory = Cylerio.ObleNix.Formats.Wizard.Directory;
using TabPage = System.Windows.Forms.TabPage;

using NETXP.Library;
using NETXP.Controls;
using NETXP.Controls.Docking;
using NETXP.Controls.Bars;

namespace Cylerio.ObleNix.Formats
{
	/// <summary>
	/// Wizard
	/// </summary>
	public class MSIWizard : NETXP.Forms.Wizard
	{
		#region Variables
		/// <summary>
		/// The ten wizard pages. The constructor re-adds them in navigation order, so page order on
		/// screen comes from the constructor and not from InitializeComponent.
		/// </summary>
		private TabPage ctlTPProdInfo;
		private TabPage ctlTPLoc;
		private TabPage ctlTPUI;
		private TabPage ctlTPFeat;
		private TabPage ctlTPFiles;
		private TabPage ctlTPShortcuts;
		private TabPage ctlTPDistrib;
		private TabPage ctlTPReq;
		private TabPage ctlTPIntro;
		private TabPage ctlTPFinish;
		private Label ctlLblTitlePg1;
		private Label ctlLblTitlePg2;
		private Label ctlLblTitlePg3;
		private Label ctlLblTitlePg4;
		private Label ctlLblTitlePg5;
		private Label ctlLblTitlePg6;
		private Label ctlLblTitlePg7;
		private Label ctlLblTitlePg8;
		private Label ctlLblTitlePg9;
		private Label ctlLblTitlePg10;
		private System.ComponentModel.IContainer components;
		private Label ctlLblWelcome1;
		private Label ctlLblWelcome2;
		private Label ctlLblProdInfo;
		private Label ctlLblCompanyName;
		private Label ctlLblProductName;
		private Label ctlLblVersion;
		private Label ctlLblIcon;
		/// <summary>
		/// Its text goes into the Manufacturer property as typed, and its Validating handler
		/// refills it when it is cleared.
		/// </summary>
		private TextBox ctlTxtCompany;
		private TextBox ctlTxtProduct;
		/// <summary>
		/// Its text goes into ProductVersion as typed once it has passed the Version parse in
		/// ctlTxtVersion_Validating.
		/// </summary>
		private TextBox ctlTxtVersion;
		/// <summary>
		/// Tag holds the path of the chosen icon file. The batch job embeds an icon only when Tag
		/// is non-null, and it reads the file again from that path instead of using the displayed
		/// image.
		/// </summary>
		private PictureBox ctlPicIcon;
		private NETXP.Controls.XPButton ctlBtnBrowse;
		private Label ctlLblLoc;
		/// <summary>
		/// Each item's Tag is the boxed int LCID of a language folder. The batch job merges one
		/// string file for each checked item.
		/// </summary>
		private ListView ctlLVLoc;
		private Label ctlLblUI;
		private CheckBox ctlChkLicAgr;
		/// <summary>
		/// Holds the license file path. The batch job reads it only while ctlChkLicAgr is checked,
		/// and treats the content as plain text only for a .txt extension.
		/// </summary>
		private NETXP.Controls.AutoTextBox ctlTxtLicAgr;
		private Label ctlLblLicAgrFile;
		private NETXP.Controls.XPButton ctlBtnBrowseLic;
		private CheckBox ctlChkReg;
		private CheckBox ctlChkSerial;
		private Label ctlLblFeat;
		/// <summary>
		/// The untagged root "Product" node stands for the product itself. Every node beneath it
		/// carries a Feature tag, and the handlers use a null Tag to tell the root apart from real
		/// features.
		/// </summary>
		private TreeView ctlTVFeat;
		private Panel ctlPanelFeat;
		private CheckBox ctlChkRequired;
		private RadioButton ctlRadAll;
		private RadioButton ctlRadFull;
		private ColumnHeader cmpColName;
		private Label ctlLblFiles;
		private Panel ctlPnlFiles1;
		/// <summary>
		/// Every node is tagged with a Directory. ImageIndex encodes the kind of folder: 1 is a
		/// user folder, 2 a special folder and 3 the product folder, and the root "Target Machine"
		/// is created without an image and is treated as 0 or lower. Image 4 is reserved for file
		/// entries.
		/// </summary>
		private TreeView ctlTVFiles;
		/// <summary>
		/// Shows the files of the folder selected in ctlTVFiles. Each item's Tag is the File object
		/// itself, so removing or moving an item acts on the shared Directory contents.
		/// </summary>
		private ListView ctlLVFiles;
		private Splitter ctlSplitFiles;
		private Panel ctlPnlFiles2;
		private NETXP.Controls.XPButton ctlBtnLaunchExplorer;
		private NETXP.Controls.XPButton ctlBtnAddFiles;
		private NETXP.Controls.XPButton ctlBtnAddFolders;
		private Label ctlLblShortcuts;
		/// <summary>
		/// The four built-in top nodes use image 3 and have no Tag. User folders use image 1 and
		/// have no Tag, and shortcuts use image 5 and carry a Shortcut tag. A null Tag is what
		/// marks a node as a folder.
		/// </summary>
		private TreeView ctlTVShortcuts;
		private Label ctlLblReq;
		/// <summary>
		/// Each item's Tag is the ReqXML read from Requirements.xml. Every checked item becomes a
		/// requirement row in each build configuration.
		/// </summary>
		private ListView ctlLVReq;
		private Label ctlLblDist;
		/// <summary>
		/// The three media check boxes share ctlChkNet_CheckedChanged, which keeps at least one of
		/// them checked.
		/// </summary>
		private CheckBox ctlChkCD;
		private Label ctlLblCD;
		private Label ctlLblNet;
		private CheckBox ctlChkNet;
		private Label ctlLblWeb;
		private CheckBox ctlChkWeb;
		private Label ctlLblFinished;
		private OpenFileDialog cmpOpenIcon;
		private ImageList cmpILLoc;
		private OpenFileDialog cmpOpenRTF;
		private ImageList cmpILFeat;
		private Panel ctlPnlTop;
		private Label ctlLblAddFilesTo;
		/// <summary>
		/// Holds one CBFeature per feature in depth-first tree order. The selected entry decides
		/// the FeatureID of every file added next.
		/// </summary>
		private ComboBox ctlCBFeat;
		/// <summary>
		/// The context menus' Enabled flags are set by the AfterSelect handlers and are also tested
		/// inside the click handlers, because the keyboard shortcuts call those handlers directly.
		/// </summary>
		private CommandContextMenu cmpMnuFeat;
		private CommandBarButtonItem cmpCMCreatenewfeature;
		private CommandBarSeparatorItem cmpCMSep;
		private CommandBarButtonItem cmpCMDelete;
		private CommandBarButtonItem cmpCMRename;
		private ImageList cmpILFiles;
		private CommandContextMenu cmpMnuFolders;
		/// <summary>
		/// Its submenu is rebuilt at load with one item per entry of
		/// Library.Utility.SpecialFolders, and each item routes to addSpecialFolder.
		/// </summary>
		private CommandBarButtonItem cmpCMAddspecialfolder;
		private CommandBarSeparatorItem cmpCMSep1;
		private CommandBarButtonItem cmpCMNewfolder;
		private CommandBarSeparatorItem cmpCMSep2;
		private CommandBarButtonItem cmpCMDeletefldr;
		private CommandBarButtonItem cmpCMRenamefldr;
		private CommandContextMenu cmpMnuFiles;
		private CommandBarButtonItem cmpCMAddfiles;
		private CommandBarSeparatorItem cmpCMSep3;
		private CommandBarButtonItem cmpCMDelfile;
		private CommandContextMenu cmpMnuShortcuts;
		private CommandBarButtonItem cmpCMNewfldr;
		private CommandBarSeparatorItem cmpCMSep4;
		private CommandBarButtonItem cmpCMDelshc;
		private CommandBarButtonItem cmpCMRenshc;
		private CommandBarButtonItem cmpCMNewshc;
		private FolderBrowserDialog cmpAddFolders;
		private CommandBarSeparatorItem cmpCMSep5;
		private CommandBarButtonItem cmpCMChangetarget;
		private CheckBox ctlChkCustomDlg;
		private NETXP.Controls.XPButton HelpBtn;
		/// <summary>
		/// Multiselect is on, so ctlBtnAddFiles_Click passes every chosen path to AddFiles in one
		/// batch.
		/// </summary>
		private OpenFileDialog cmpAddFiles;

		/// <summary>
		/// The DataSet that receives all rows on OK. Its DataSetName is also used to build the name
		/// of each language string file.
		/// </summary>
		public DataSet Project;
		/// <summary>
		/// Supplies the command bar renderer for every context menu and reports exceptions, so it
		/// must be set before any menu opens or the load step for requirements can fail.
		/// </summary>
		public Cylerio.ObleNix.Plugins.IMainForm MainForm;
		/// <summary>
		/// Base folder for each build configuration's output path, which is written as
		/// ProjectFolder plus "\" plus media type and LCID.
		/// </summary>
		public string ProjectFolder;
		/// <summary>
		/// File name stem of the .msi written into every ASBuildConfig row.
		/// </summary>
		public string ProjectName;

		/// <summary>
		/// Next feature ID to hand out. It starts at 1, so the feature created at load gets ID 1,
		/// and it is only ever incremented, so IDs of deleted features are not reused.
		/// </summary>
		private int featId = 1;
		/// <summary>
		/// Next file ID. Because it starts at 1, no file ever has ID 0, and PopulateTgtTree relies
		/// on that when 0 is passed to mean no preselection.
		/// </summary>
		private int fileId = 1;

		/// <summary>
		/// Used when returning.
		/// </summary>
		public bool CancelAll;
		#endregion

		#region Constructors
		/// <summary>
		/// Only builds controls and reorders pages. All data seeding waits for MSIWizard_Load,
		/// which needs MainForm and the startup folder contents.
		/// </summary>
		public MSIWizard()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The pages are added again in a fixed order because wizard navigation follows this
			// order, not the designer order, which differs.
			WizardPages.TabPages.Clear();
			WizardPages.Controls.Add(ctlTPIntro);
			WizardPages.Controls.Add(ctlTPProdInfo);
			WizardPages.Controls.Add(ctlTPLoc);
			WizardPages.Controls.Add(ctlTPUI);
			WizardPages.Controls.Add(ctlTPFeat);
			WizardPages.Controls.Add(ctlTPFiles);
			WizardPages.Controls.Add(ctlTPShortcuts);
			WizardPages.Controls.Add(ctlTPReq);
			WizardPages.Controls.Add(ctlTPDistrib);
			WizardPages.Controls.Add(ctlTPFinish);
		}
		#endregion

		#region Component Designer code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components owns the image lists created with it in InitializeComponent, so disposing
			// it releases those as well.
			if( disposing && this.components != null )
			{
				this.components.Dispose();
			}
			base.Dispose( disposing );
		}
				
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MSIWizard));
			this.ctlTPProdInfo = new System.Windows.Forms.TabPage();
			this.ctlBtnBrowse = new NETXP.Controls.XPButton();
			this.ctlPicIcon = new System.Windows.Forms.PictureBox();
			this.ctlTxtVersion = new System.Windows.Forms.TextBox();
			this.ctlTxtProduct = new System.Windows.Forms.TextBox();
			this.ctlTxtCompany = new System.Windows.Forms.TextBox();
			this.ctlLblIcon = new System.Windows.Forms.Label();
			this.ctlLblVersion = new System.Windows.Forms.Label();
			this.ctlLblProductName = new System.Windows.Forms.Label();
			this.ctlLblCompanyName = new System.Windows.Forms.Label();
			this.ctlLblProdInfo = new System.Windows.Forms.Label();
			this.ctlLblTitlePg2 = new System.Windows.Forms.Label();
			this.ctlTPLoc = new System.Windows.Forms.TabPage();
			this.ctlLVLoc = new System.Windows.Forms.ListView();
			this.cmpILLoc = new System.Windows.Forms.ImageList(this.components);
			this.ctlLblLoc = new System.Windows.Forms.Label();
			this.ctlLblTitlePg3 = new System.Windows.Forms.Label();
			this.ctlTPUI = new System.Windows.Forms.TabPage();
			this.ctlChkSerial = new System.Windows.Forms.CheckBox();
			this.ctlChkCustomDlg = new System.Windows.Forms.CheckBox();
			this.ctlChkReg = new System.Windows.Forms.CheckBox();
			this.ctlBtnBrowseLic = new NETXP.Controls.XPButton();
			this.ctlLblLicAgrFile = new System.Windows.Forms.Label();
			this.ctlTxtLicAgr = new NETXP.Controls.AutoTextBox();
			this.ctlChkLicAgr = new System.Windows.Forms.CheckBox();
			this.ctlLblUI = new System.Windows.Forms.Label();
			this.ctlLblTitlePg4 = new System.Windows.Forms.Label();
			this.ctlTPFeat = new System.Windows.Forms.TabPage();
			this.ctlTVFeat = new System.Windows.Forms.TreeView();
			this.cmpILFeat = new System.Windows.Forms.ImageList(this.components);
			this.ctlLblFeat = new System.Windows.Forms.Label();
			this.ctlLblTitlePg5 = new System.Windows.Forms.Label();
			this.ctlPanelFeat = new System.Windows.Forms.Panel();
			this.ctlRadFull = new System.Windows.Forms.RadioButton();
			this.ctlRadAll = new System.Windows.Forms.RadioButton();
			this.ctlChkRequired = new System.Windows.Forms.CheckBox();
			this.ctlTPFiles = new System.Windows.Forms.TabPage();
			this.ctlPnlFiles1 = new System.Windows.Forms.Panel();
			this.ctlLVFiles = new System.Windows.Forms.ListView();
			this.cmpColName = new System.Windows.Forms.ColumnHeader();
			this.cmpILFiles = new System.Windows.Forms.ImageList(this.components);
			this.ctlSplitFiles = new System.Windows.Forms.Splitter();
			this.ctlTVFiles = new System.Windows.Forms.TreeView();
			this.ctlPnlFiles2 = new System.Windows.Forms.Panel();
			this.ctlBtnAddFolders = new NETXP.Controls.XPButton();
			this.ctlBtnAddFiles = new NETXP.Controls.XPButton();
			this.ctlBtnLaunchExplorer = new NETXP.Controls.XPButton();
			this.ctlPnlTop = new System.Windows.Forms.Panel();
			this.ctlCBFeat = new System.Windows.Forms.ComboBox();
			this.ctlLblAddFilesTo = new System.Windows.Forms.Label();
			this.ctlLblFiles = new System.Windows.Forms.Label();
			this.ctlLblTitlePg6 = new System.Windows.Forms.Label();
			this.ctlTPShortcuts = new System.Windows.Forms.TabPage();
			this.ctlTVShortcuts = new System.Windows.Forms.TreeView();
			this.ctlLblShortcuts = new System.Windows.Forms.Label();
			this.ctlLblTitlePg7 = new System.Windows.Forms.Label();
			this.ctlTPDistrib = new System.Windows.Forms.TabPage();
			this.ctlLblWeb = new System.Windows.Forms.Label();
			this.ctlChkWeb = new System.Windows.Forms.CheckBox();
			this.ctlLblNet = new System.Windows.Forms.Label();
			this.ctlChkNet = new System.Windows.Forms.CheckBox();
			this.ctlLblCD = new System.Windows.Forms.Label();
			this.ctlChkCD = new System.Windows.Forms.CheckBox();
			this.ctlLblDist = new System.Windows.Forms.Label();
			this.ctlLblTitlePg9 = new System.Windows.Forms.Label();
			this.ctlTPReq = new System.Windows.Forms.TabPage();
			this.ctlLVReq = new System.Windows.Forms.ListView();
			this.ctlLblReq = new System.Windows.Forms.Label();
			this.ctlLblTitlePg8 = new System.Windows.Forms.Label();
			this.ctlTPIntro = new System.Windows.Forms.TabPage();
			this.ctlLblWelcome2 = new System.Windows.Forms.Label();
			this.ctlLblWelcome1 = new System.Windows.Forms.Label();
			this.ctlLblTitlePg1 = new System.Windows.Forms.Label();
			this.ctlTPFinish = new System.Windows.Forms.TabPage();
			this.ctlLblFinished = new System.Windows.Forms.Label();
			this.ctlLblTitlePg10 = new System.Windows.Forms.Label();
			this.cmpOpenIcon = new System.Windows.Forms.OpenFileDialog();
			this.cmpOpenRTF = new System.Windows.Forms.OpenFileDialog();
			this.cmpMnuFeat = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpCMCreatenewfeature = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSep = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMDelete = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMRename = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpMnuFolders = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpCMAddspecialfolder = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSep1 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMNewfolder = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSep2 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMDeletefldr = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMRenamefldr = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpMnuFiles = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpCMAddfiles = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSep3 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMDelfile = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpMnuShortcuts = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpCMNewfldr = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMNewshc = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSep4 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMChangetarget = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSep5 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMDelshc = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMRenshc = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpAddFiles = new System.Windows.Forms.OpenFileDialog();
			this.cmpAddFolders = new System.Windows.Forms.FolderBrowserDialog();
			this.HelpBtn = new NETXP.Controls.XPButton();
			this.TitlePanel.SuspendLayout();
			this.LowerPanel.SuspendLayout();
			this.WizardPages.SuspendLayout();
			this.ctlTPProdInfo.SuspendLayout();
			this.ctlTPLoc.SuspendLayout();
			this.ctlTPUI.SuspendLayout();
			this.ctlTPFeat.SuspendLayout();
			this.ctlPanelFeat.SuspendLayout();
			this.ctlTPFiles.SuspendLayout();
			this.ctlPnlFiles1.SuspendLayout();
			this.ctlPnlFiles2.SuspendLayout();
			this.ctlPnlTop.SuspendLayout();
			this.ctlTPShortcuts.SuspendLayout();
			this.ctlTPDistrib.SuspendLayout();
			this.ctlTPReq.SuspendLayout();
			this.ctlTPIntro.SuspendLayout();
			this.ctlTPFinish.SuspendLayout();
			this.SuspendLayout();
			// 
			// TitlePanel
			// 
			this.TitlePanel.DockPadding.Bottom = 4;
			this.TitlePanel.DockPadding.Left = 8;
			this.TitlePanel.DockPadding.Right = 8;
			this.TitlePanel.DockPadding.Top = 4;
			this.TitlePanel.Name = "TitlePanel";
			this.TitlePanel.Size = new System.Drawing.Size(594, 40);
			// 
			// ProductLogo
			// 
			this.ProductLogo.Location = new System.Drawing.Point(554, 4);
			this.ProductLogo.Name = "ProductLogo";
			// 
			// PageTitle
			// 
			this.PageTitle.Font = new System.Drawing.Font("Tahoma", 14.25F);
			this.PageTitle.Location = new System.Drawing.Point(55, 4);
			this.PageTitle.Name = "PageTitle";
			this.PageTitle.Size = new System.Drawing.Size(531, 32);
			this.PageTitle.Text = "ObleNix Project Wizard";
			// 
			// Separator
			// 
			this.Separator.Location = new System.Drawing.Point(40, 4);
			this.Separator.Name = "Separator";
			// 
			// WizardLogo
			// 
			this.WizardLogo.Image = ((System.Drawing.Bitmap)(resources.GetObject("WizardLogo.Image")));
			this.WizardLogo.Location = new System.Drawing.Point(8, 4);
			this.WizardLogo.Name = "WizardLogo";
			// 
			// LowerPanel
			// 
			this.LowerPanel.Controls.Add(this.HelpBtn);
			this.LowerPanel.Location = new System.Drawing.Point(0, 368);
			this.LowerPanel.Name = "LowerPanel";
			this.LowerPanel.Size = new System.Drawing.Size(594, 40);
			this.LowerPanel.Controls.SetChildIndex(this.BackButton, 0);
			this.LowerPanel.Controls.SetChildIndex(this.NextButton, 0);
			this.LowerPanel.Controls.SetChildIndex(this.OKBtn, 0);
			this.LowerPanel.Controls.SetChildIndex(this.CancelBtn, 0);
			this.LowerPanel.Controls.SetChildIndex(this.HelpBtn, 0);
			// 
			// CancelBtn
			// 
			this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
			this.CancelBtn.Location = new System.Drawing.Point(392, 8);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
			// 
			// NextButton
			// 
			this.NextButton.Image = ((System.Drawing.Image)(resources.GetObject("NextButton.Image")));
			this.NextButton.Location = new System.Drawing.Point(288, 8);
			this.NextButton.Name = "NextButton";
			// 
			// BackButton
			// 
			this.BackButton.Image = ((System.Drawing.Image)(resources.GetObject("BackButton.Image")));
			this.BackButton.Location = new System.Drawing.Point(192, 8);
			this.BackButton.Name = "BackButton";
			// 
			// WizardPages
			// 
			this.WizardPages.Controls.Add(this.ctlTPIntro);
			this.WizardPages.Controls.Add(this.ctlTPDistrib);
			this.WizardPages.Controls.Add(this.ctlTPUI);
			this.WizardPages.Controls.Add(this.ctlTPProdInfo);
			this.WizardPages.Controls.Add(this.ctlTPFeat);
			this.WizardPages.Controls.Add(this.ctlTPLoc);
			this.WizardPages.Controls.Add(this.ctlTPFiles);
			this.WizardPages.Controls.Add(this.ctlTPShortcuts);
			this.WizardPages.Controls.Add(this.ctlTPReq);
			this.WizardPages.Controls.Add(this.ctlTPFinish);
			this.WizardPages.Location = new System.Drawing.Point(0, 42);
			this.WizardPages.Name = "WizardPages";
			this.WizardPages.Size = new System.Drawing.Size(594, 318);
			this.WizardPages.SelectedIndexChanged += new System.EventHandler(this.WizardPages_SelectedIndexChanged);
			// 
			// EtchedLine
			// 
			this.EtchedLine.Location = new System.Drawing.Point(0, 360);
			this.EtchedLine.Name = "EtchedLine";
			this.EtchedLine.Size = new System.Drawing.Size(594, 8);
			// 
			// OKBtn
			// 
			this.OKBtn.Location = new System.Drawing.Point(400, 8);
			this.OKBtn.Name = "OKBtn";
			// 
			// ctlTPProdInfo
			// 
			this.ctlTPProdInfo.Controls.Add(this.ctlBtnBrowse);
			this.ctlTPProdInfo.Controls.Add(this.ctlPicIcon);
			this.ctlTPProdInfo.Controls.Add(this.ctlTxtVersion);
			this.ctlTPProdInfo.Controls.Add(this.ctlTxtProduct);
			this.ctlTPProdInfo.Controls.Add(this.ctlTxtCompany);
			this.ctlTPProdInfo.Controls.Add(this.ctlLblIcon);
			this.ctlTPProdInfo.Controls.Add(this.ctlLblVersion);
			this.ctlTPProdInfo.Controls.Add(this.ctlLblProductName);
			this.ctlTPProdInfo.Controls.Add(this.ctlLblCompanyName);
			this.ctlTPProdInfo.Controls.Add(this.ctlLblProdInfo);
			this.ctlTPProdInfo.Controls.Add(this.ctlLblTitlePg2);
			this.ctlTPProdInfo.DockPadding.All = 8;
			this.ctlTPProdInfo.Location = new System.Drawing.Point(4, 22);
			this.ctlTPProdInfo.Name = "ctlTPProdInfo";
			this.ctlTPProdInfo.Size = new System.Drawing.Size(586, 292);
			this.ctlTPProdInfo.TabIndex = 0;
			this.ctlTPProdInfo.Text = "Product Information";
			// 
			// ctlBtnBrowse
			// 
			this.ctlBtnBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnBrowse.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnBrowse.Image")));
			this.ctlBtnBrowse.Location = new System.Drawing.Point(56, 237);
			this.ctlBtnBrowse.Name = "ctlBtnBrowse";
			this.ctlBtnBrowse.Size = new System.Drawing.Size(104, 23);
			this.ctlBtnBrowse.TabIndex = 11;
			this.ctlBtnBrowse.Text = "&Browse . . .";
			this.ctlBtnBrowse.Click += new System.EventHandler(this.ctlBtnBrowse_Click);
			// 
			// ctlPicIcon
			// 
			this.ctlPicIcon.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.ctlPicIcon.Location = new System.Drawing.Point(16, 232);
			this.ctlPicIcon.Name = "ctlPicIcon";
			this.ctlPicIcon.Size = new System.Drawing.Size(32, 32);
			this.ctlPicIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.ctlPicIcon.TabIndex = 10;
			this.ctlPicIcon.TabStop = false;
			// 
			// ctlTxtVersion
			// 
			this.ctlTxtVersion.Location = new System.Drawing.Point(16, 176);
			this.ctlTxtVersion.Name = "ctlTxtVersion";
			this.ctlTxtVersion.Size = new System.Drawing.Size(512, 21);
			this.ctlTxtVersion.TabIndex = 9;
			this.ctlTxtVersion.Text = "1.0.0";
			this.ctlTxtVersion.Validating += new System.ComponentModel.CancelEventHandler(this.ctlTxtVersion_Validating);
			// 
			// ctlTxtProduct
			// 
			this.ctlTxtProduct.Location = new System.Drawing.Point(16, 128);
			this.ctlTxtProduct.Name = "ctlTxtProduct";
			this.ctlTxtProduct.Size = new System.Drawing.Size(512, 21);
			this.ctlTxtProduct.TabIndex = 8;
			this.ctlTxtProduct.Text = "Your Product";
			this.ctlTxtProduct.Validating += new System.ComponentModel.CancelEventHandler(this.ctlTxtProduct_Validating);
			// 
			// ctlTxtCompany
			// 
			this.ctlTxtCompany.Location = new System.Drawing.Point(16, 80);
			this.ctlTxtCompany.Name = "ctlTxtCompany";
			this.ctlTxtCompany.Size = new System.Drawing.Size(512, 21);
			this.ctlTxtCompany.TabIndex = 7;
			this.ctlTxtCompany.Text = "Your Company";
			this.ctlTxtCompany.Validating += new System.ComponentModel.CancelEventHandler(this.ctlTxtCompany_Validating);
			// 
			// ctlLblIcon
			// 
			this.ctlLblIcon.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblIcon.Location = new System.Drawing.Point(16, 208);
			this.ctlLblIcon.Name = "ctlLblIcon";
			this.ctlLblIcon.TabIndex = 6;
			this.ctlLblIcon.Text = "Application Icon:";
			// 
			// ctlLblVersion
			// 
			this.ctlLblVersion.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblVersion.Location = new System.Drawing.Point(16, 160);
			this.ctlLblVersion.Name = "ctlLblVersion";
			this.ctlLblVersion.TabIndex = 5;
			this.ctlLblVersion.Text = "Product Version:";
			// 
			// ctlLblProductName
			// 
			this.ctlLblProductName.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblProductName.Location = new System.Drawing.Point(16, 112);
			this.ctlLblProductName.Name = "ctlLblProductName";
			this.ctlLblProductName.TabIndex = 4;
			this.ctlLblProductName.Text = "Product Name:";
			// 
			// ctlLblCompanyName
			// 
			this.ctlLblCompanyName.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblCompanyName.Location = new System.Drawing.Point(16, 64);
			this.ctlLblCompanyName.Name = "ctlLblCompanyName";
			this.ctlLblCompanyName.TabIndex = 3;
			this.ctlLblCompanyName.Text = "Company Name:";
			// 
			// ctlLblProdInfo
			// 
			this.ctlLblProdInfo.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblProdInfo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblProdInfo.Location = new System.Drawing.Point(8, 31);
			this.ctlLblProdInfo.Name = "ctlLblProdInfo";
			this.ctlLblProdInfo.Size = new System.Drawing.Size(570, 23);
			this.ctlLblProdInfo.TabIndex = 2;
			this.ctlLblProdInfo.Text = "Here you can supply information about the application you are installing.";
			// 
			// ctlLblTitlePg2
			// 
			this.ctlLblTitlePg2.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblTitlePg2.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
			this.ctlLblTitlePg2.Location = new System.Drawing.Point(8, 8);
			this.ctlLblTitlePg2.Name = "ctlLblTitlePg2";
			this.ctlLblTitlePg2.Size = new System.Drawing.Size(570, 23);
			this.ctlLblTitlePg2.TabIndex = 1;
			this.ctlLblTitlePg2.Text = "Product Information";
			// 
			// ctlTPLoc
			// 
			this.ctlTPLoc.Controls.Add(this.ctlLVLoc);
			this.ctlTPLoc.Controls.Add(this.ctlLblLoc);
			this.ctlTPLoc.Controls.Add(this.ctlLblTitlePg3);
			this.ctlTPLoc.DockPadding.All = 8;
			this.ctlTPLoc.Location = new System.Drawing.Point(4, 22);
			this.ctlTPLoc.Name = "ctlTPLoc";
			this.ctlTPLoc.Size = new System.Drawing.Size(568, 298);
			this.ctlTPLoc.TabIndex = 1;
			this.ctlTPLoc.Text = "Localization";
			// 
			// ctlLVLoc
			// 
			this.ctlLVLoc.CheckBoxes = true;
			this.ctlLVLoc.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlLVLoc.HideSelection = false;
			this.ctlLVLoc.LargeImageList = this.cmpILLoc;
			this.ctlLVLoc.Location = new System.Drawing.Point(8, 64);
			this.ctlLVLoc.MultiSelect = false;
			this.ctlLVLoc.Name = "ctlLVLoc";
			this.ctlLVLoc.Size = new System.Drawing.Size(552, 226);
			this.ctlLVLoc.SmallImageList = this.cmpILLoc;
			this.ctlLVLoc.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.ctlLVLoc.TabIndex = 4;
			this.ctlLVLoc.View = System.Windows.Forms.View.List;
			this.ctlLVLoc.Validating += new System.ComponentModel.CancelEventHandler(this.ctlLVLoc_Validating);
			// 
			// cmpILLoc
			// 
			this.cmpILLoc.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.cmpILLoc.ImageSize = new System.Drawing.Size(16, 16);
			this.cmpILLoc.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpILLoc.ImageStream")));
			this.cmpILLoc.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ctlLblLoc
			// 
			this.ctlLblLoc.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblLoc.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblLoc.Location = new System.Drawing.Point(8, 31);
			this.ctlLblLoc.Name = "ctlLblLoc";
			this.ctlLblLoc.Size = new System.Drawing.Size(552, 33);
			this.ctlLblLoc.TabIndex = 3;
			this.ctlLblLoc.Text = "Here you can specify which languages to include with this installation. Check the" +
				" box next to a language to include it in the installation.";
			// 
			// ctlLblTitlePg3
			// 
			this.ctlLblTitlePg3.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblTitlePg3.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
			this.ctlLblTitlePg3.Location = new System.Drawing.Point(8, 8);
			this.ctlLblTitlePg3.Name = "ctlLblTitlePg3";
			this.ctlLblTitlePg3.Size = new System.Drawing.Size(552, 23);
			this.ctlLblTitlePg3.TabIndex = 2;
			this.ctlLblTitlePg3.Text = "Localization";
			// 
			// ctlTPUI
			// 
			this.ctlTPUI.Controls.Add(this.ctlChkSerial);
			this.ctlTPUI.Controls.Add(this.ctlChkCustomDlg);
			this.ctlTPUI.Controls.Add(this.ctlChkReg);
			this.ctlTPUI.Controls.Add(this.ctlBtnBrowseLic);
			this.ctlTPUI.Controls.Add(this.ctlLblLicAgrFile);
			this.ctlTPUI.Controls.Add(this.ctlTxtLicAgr);
			this.ctlTPUI.Controls.Add(this.ctlChkLicAgr);
			this.ctlTPUI.Controls.Add(this.ctlLblUI);
			this.ctlTPUI.Controls.Add(this.ctlLblTitlePg4);
			this.ctlTPUI.DockPadding.All = 8;
			this.ctlTPUI.Location = new System.Drawing.Point(4, 22);
			this.ctlTPUI.Name = "ctlTPUI";
			this.ctlTPUI.Size = new System.Drawing.Size(586, 292);
			this.ctlTPUI.TabIndex = 2;
			this.ctlTPUI.Text = "User Interface";
			// 
			// ctlChkSerial
			// 
			this.ctlChkSerial.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlChkSerial.Location = new System.Drawing.Point(40, 168);
			this.ctlChkSerial.Name = "ctlChkSerial";
			this.ctlChkSerial.Size = new System.Drawing.Size(352, 24);
			this.ctlChkSerial.TabIndex = 16;
			this.ctlChkSerial.Text = "Require a serial number";
			// 
			// ctlChkCustomDlg
			// 
			this.ctlChkCustomDlg.Checked = true;
			this.ctlChkCustomDlg.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ctlChkCustomDlg.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlChkCustomDlg.Location = new System.Drawing.Point(16, 216);
			this.ctlChkCustomDlg.Name = "ctlChkCustomDlg";
			this.ctlChkCustomDlg.Size = new System.Drawing.Size(376, 24);
			this.ctlChkCustomDlg.TabIndex = 14;
			this.ctlChkCustomDlg.Text = "Allow the user to customize the installation";
			// 
			// ctlChkReg
			// 
			this.ctlChkReg.Checked = true;
			this.ctlChkReg.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ctlChkReg.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlChkReg.Location = new System.Drawing.Point(16, 144);
			this.ctlChkReg.Name = "ctlChkReg";
			this.ctlChkReg.Size = new System.Drawing.Size(376, 24);
			this.ctlChkReg.TabIndex = 13;
			this.ctlChkReg.Text = "Ask the user for their user name and company";
			this.ctlChkReg.CheckedChanged += new System.EventHandler(this.ctlChkReg_CheckedChanged);
			// 
			// ctlBtnBrowseLic
			// 
			this.ctlBtnBrowseLic.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnBrowseLic.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnBrowseLic.Image")));
			this.ctlBtnBrowseLic.Location = new System.Drawing.Point(432, 104);
			this.ctlBtnBrowseLic.Name = "ctlBtnBrowseLic";
			this.ctlBtnBrowseLic.Size = new System.Drawing.Size(104, 23);
			this.ctlBtnBrowseLic.TabIndex = 12;
			this.ctlBtnBrowseLic.Text = "&Browse . . .";
			this.ctlBtnBrowseLic.Click += new System.EventHandler(this.ctlBtnBrowseLic_Click);
			// 
			// ctlLblLicAgrFile
			// 
			this.ctlLblLicAgrFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblLicAgrFile.Location = new System.Drawing.Point(40, 104);
			this.ctlLblLicAgrFile.Name = "ctlLblLicAgrFile";
			this.ctlLblLicAgrFile.Size = new System.Drawing.Size(144, 20);
			this.ctlLblLicAgrFile.TabIndex = 6;
			this.ctlLblLicAgrFile.Text = "License Agreement File:";
			this.ctlLblLicAgrFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlTxtLicAgr
			// 
			this.ctlTxtLicAgr.AutoCompleteHeader = "LicAgr";
			this.ctlTxtLicAgr.Location = new System.Drawing.Point(192, 104);
			this.ctlTxtLicAgr.Name = "ctlTxtLicAgr";
			this.ctlTxtLicAgr.Size = new System.Drawing.Size(232, 21);
			this.ctlTxtLicAgr.TabIndex = 5;
			this.ctlTxtLicAgr.Validating += new System.ComponentModel.CancelEventHandler(this.ctlTxtLicAgr_Validating);
			// 
			// ctlChkLicAgr
			// 
			this.ctlChkLicAgr.Checked = true;
			this.ctlChkLicAgr.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ctlChkLicAgr.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlChkLicAgr.Location = new System.Drawing.Point(16, 72);
			this.ctlChkLicAgr.Name = "ctlChkLicAgr";
			this.ctlChkLicAgr.Size = new System.Drawing.Size(376, 24);
			this.ctlChkLicAgr.TabIndex = 4;
			this.ctlChkLicAgr.Text = "Display a license agreement";
			this.ctlChkLicAgr.CheckedChanged += new System.EventHandler(this.ctlChkLicAgr_CheckedChanged);
			// 
			// ctlLblUI
			// 
			this.ctlLblUI.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblUI.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblUI.Location = new System.Drawing.Point(8, 31);
			this.ctlLblUI.Name = "ctlLblUI";
			this.ctlLblUI.Size = new System.Drawing.Size(570, 33);
			this.ctlLblUI.TabIndex = 3;
			this.ctlLblUI.Text = "Here you can specify which prompts to show and which to omit during the installat" +
				"ion process. You can also specify your license agreement text.";
			// 
			// ctlLblTitlePg4
			// 
			this.ctlLblTitlePg4.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblTitlePg4.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
			this.ctlLblTitlePg4.Location = new System.Drawing.Point(8, 8);
			this.ctlLblTitlePg4.Name = "ctlLblTitlePg4";
			this.ctlLblTitlePg4.Size = new System.Drawing.Size(570, 23);
			this.ctlLblTitlePg4.TabIndex = 2;
			this.ctlLblTitlePg4.Text = "User Interface";
			// 
			// ctlTPFeat
			// 
			this.ctlTPFeat.Controls.Add(this.ctlTVFeat);
			this.ctlTPFeat.Controls.Add(this.ctlLblFeat);
			this.ctlTPFeat.Controls.Add(this.ctlLblTitlePg5);
			this.ctlTPFeat.Controls.Add(this.ctlPanelFeat);
			this.ctlTPFeat.DockPadding.All = 8;
			this.ctlTPFeat.Location = new System.Drawing.Point(4, 22);
			this.ctlTPFeat.Name = "ctlTPFeat";
			this.ctlTPFeat.Size = new System.Drawing.Size(568, 298);
			this.ctlTPFeat.TabIndex = 3;
			this.ctlTPFeat.Text = "Features";
			// 
			// ctlTVFeat
			// 
			this.ctlTVFeat.AllowDrop = true;
			this.ctlTVFeat.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTVFeat.HideSelection = false;
			this.ctlTVFeat.ImageList = this.cmpILFeat;
			this.ctlTVFeat.LabelEdit = true;
			this.ctlTVFeat.Location = new System.Drawing.Point(8, 104);
			this.ctlTVFeat.Name = "ctlTVFeat";
			this.ctlTVFeat.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
																				  new System.Windows.Forms.TreeNode("Product", new System.Windows.Forms.TreeNode[] {
																																										new System.Windows.Forms.TreeNode("Program Files", 1, 1)})});
			this.ctlTVFeat.Size = new System.Drawing.Size(552, 154);
			this.ctlTVFeat.TabIndex = 5;
			this.ctlTVFeat.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlTVFeat_MouseUp);
			this.ctlTVFeat.DragOver += new System.Windows.Forms.DragEventHandler(this.ctlTVFeat_DragOver);
			this.ctlTVFeat.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlTVFeat_KeyUp);
			this.ctlTVFeat.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ctlTVFeat_AfterSelect);
			this.ctlTVFeat.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.ctlTVFeat_AfterLabelEdit);
			this.ctlTVFeat.DragEnter += new System.Windows.Forms.DragEventHandler(this.ctlTVFeat_DragEnter);
			this.ctlTVFeat.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.ctlTVFeat_ItemDrag);
			this.ctlTVFeat.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.ctlTVFeat_BeforeLabelEdit);
			this.ctlTVFeat.DragLeave += new System.EventHandler(this.ctlTVFeat_DragLeave);
			this.ctlTVFeat.DragDrop += new System.Windows.Forms.DragEventHandler(this.ctlTVFeat_DragDrop);
			// 
			// cmpILFeat
			// 
			this.cmpILFeat.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.cmpILFeat.ImageSize = new System.Drawing.Size(16, 16);
			this.cmpILFeat.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpILFeat.ImageStream")));
			this.cmpILFeat.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ctlLblFeat
			// 
			this.ctlLblFeat.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblFeat.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblFeat.Location = new System.Drawing.Point(8, 31);
			this.ctlLblFeat.Name = "ctlLblFeat";
			this.ctlLblFeat.Size = new System.Drawing.Size(552, 73);
			this.ctlLblFeat.TabIndex = 4;
			this.ctlLblFeat.Text = "Here you can customize the features your application provides. Features are parts" +
				" of an application that the user can choose to install or not to install. For ex" +
				"ample, your application could contain three features: Program Files, Help Files," +
				" and Tutorials. Program Files would be a required feature (cannot be deselected " +
				"by the user), but the other two would be optional. When the user is asked to sel" +
				"ect which features they wish to install, they can choose whether or not to instal" +
				"l the Help Files and Tutorials.";
			// 
			// ctlLblTitlePg5
			// 
			this.ctlLblTitlePg5.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblTitlePg5.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
			this.ctlLblTitlePg5.Location = new System.Drawing.Point(8, 8);
			this.ctlLblTitlePg5.Name = "ctlLblTitlePg5";
			this.ctlLblTitlePg5.Size = new System.Drawing.Size(552, 23);
			this.ctlLblTitlePg5.TabIndex = 2;
			this.ctlLblTitlePg5.Text = "Product Features";
			// 
			// ctlPanelFeat
			// 
			this.ctlPanelFeat.Controls.Add(this.ctlRadFull);
			this.ctlPanelFeat.Controls.Add(this.ctlRadAll);
			this.ctlPanelFeat.Controls.Add(this.ctlChkRequired);
			this.ctlPanelFeat.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ctlPanelFeat.Enabled = false;
			this.ctlPanelFeat.Location = new System.Drawing.Point(8, 258);
			this.ctlPanelFeat.Name = "ctlPanelFeat";
			this.ctlPanelFeat.Size = new System.Drawing.Size(552, 32);
			this.ctlPanelFeat.TabIndex = 6;
			// 
			// ctlRadFull
			// 
			this.ctlRadFull.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ctlRadFull.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlRadFull.Location = new System.Drawing.Point(406, 8);
			this.ctlRadFull.Name = "ctlRadFull";
			this.ctlRadFull.Size = new System.Drawing.Size(152, 24);
			this.ctlRadFull.TabIndex = 2;
			this.ctlRadFull.Text = "Only In Full Install";
			this.ctlRadFull.CheckedChanged += new System.EventHandler(this.ctlRadFull_CheckedChanged);
			// 
			// ctlRadAll
			// 
			this.ctlRadAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ctlRadAll.Checked = true;
			this.ctlRadAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlRadAll.Location = new System.Drawing.Point(134, 8);
			this.ctlRadAll.Name = "ctlRadAll";
			this.ctlRadAll.Size = new System.Drawing.Size(264, 24);
			this.ctlRadAll.TabIndex = 1;
			this.ctlRadAll.TabStop = true;
			this.ctlRadAll.Text = "Included In All Configurations (Full and Typical)";
			this.ctlRadAll.CheckedChanged += new System.EventHandler(this.ctlRadAll_CheckedChanged);
			// 
			// ctlChkRequired
			// 
			this.ctlChkRequired.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlChkRequired.Location = new System.Drawing.Point(0, 8);
			this.ctlChkRequired.Name = "ctlChkRequired";
			this.ctlChkRequired.Size = new System.Drawing.Size(136, 24);
			this.ctlChkRequired.TabIndex = 0;
			this.ctlChkRequired.Text = "Required Feature";
			this.ctlChkRequired.CheckedChanged += new System.EventHandler(this.ctlChkRequired_CheckedChanged);
			// 
			// ctlTPFiles
			// 
			this.ctlTPFiles.Controls.Add(this.ctlPnlFiles1);
			this.ctlTPFiles.Controls.Add(this.ctlPnlFiles2);
			this.ctlTPFiles.Controls.Add(this.ctlPnlTop);
			this.ctlTPFiles.Controls.Add(this.ctlLblFiles);
			this.ctlTPFiles.Controls.Add(this.ctlLblTitlePg6);
			this.ctlTPFiles.DockPadding.All = 8;
			this.ctlTPFiles.Location = new System.Drawing.Point(4, 22);
			this.ctlTPFiles.Name = "ctlTPFiles";
			this.ctlTPFiles.Size = new System.Drawing.Size(568, 298);
			this.ctlTPFiles.TabIndex = 4;
			this.ctlTPFiles.Text = "Files";
			// 
			// ctlPnlFiles1
			// 
			this.ctlPnlFiles1.Controls.Add(this.ctlLVFiles);
			this.ctlPnlFiles1.Controls.Add(this.ctlSplitFiles);
			this.ctlPnlFiles1.Controls.Add(this.ctlTVFiles);
			this.ctlPnlFiles1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlPnlFiles1.Location = new System.Drawing.Point(8, 104);
			this.ctlPnlFiles1.Name = "ctlPnlFiles1";
			this.ctlPnlFiles1.Size = new System.Drawing.Size(552, 154);
			this.ctlPnlFiles1.TabIndex = 5;
			// 
			// ctlLVFiles
			// 
			this.ctlLVFiles.AllowDrop = true;
			this.ctlLVFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						 this.cmpColName});
			this.ctlLVFiles.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlLVFiles.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.ctlLVFiles.HideSelection = false;
			this.ctlLVFiles.LargeImageList = this.cmpILFiles;
			this.ctlLVFiles.Location = new System.Drawing.Point(243, 0);
			this.ctlLVFiles.Name = "ctlLVFiles";
			this.ctlLVFiles.Size = new System.Drawing.Size(309, 154);
			this.ctlLVFiles.SmallImageList = this.cmpILFiles;
			this.ctlLVFiles.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.ctlLVFiles.TabIndex = 1;
			this.ctlLVFiles.View = System.Windows.Forms.View.Details;
			this.ctlLVFiles.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlLVFiles_MouseUp);
			this.ctlLVFiles.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlLVFiles_KeyUp);
			this.ctlLVFiles.DragDrop += new System.Windows.Forms.DragEventHandler(this.ctlLVFiles_DragDrop);
			this.ctlLVFiles.DragEnter += new System.Windows.Forms.DragEventHandler(this.ctlLVFiles_DragEnter);
			this.ctlLVFiles.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.ctlLVFiles_ItemDrag);
			this.ctlLVFiles.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.ctlLVFiles_GiveFeedback);
			this.ctlLVFiles.SelectedIndexChanged += new System.EventHandler(this.ctlLVFiles_SelectedIndexChanged);
			// 
			// cmpColName
			// 
			this.cmpColName.Text = "File Name";
			this.cmpColName.Width = 250;
			// 
			// cmpILFiles
			// 
			this.cmpILFiles.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.cmpILFiles.ImageSize = new System.Drawing.Size(16, 16);
			this.cmpILFiles.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpILFiles.ImageStream")));
			this.cmpILFiles.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ctlSplitFiles
			// 
			this.ctlSplitFiles.Location = new System.Drawing.Point(240, 0);
			this.ctlSplitFiles.Name = "ctlSplitFiles";
			this.ctlSplitFiles.Size = new System.Drawing.Size(3, 154);
			this.ctlSplitFiles.TabIndex = 2;
			this.ctlSplitFiles.TabStop = false;
			// 
			// ctlTVFiles
			// 
			this.ctlTVFiles.AllowDrop = true;
			this.ctlTVFiles.Dock = System.Windows.Forms.DockStyle.Left;
			this.ctlTVFiles.HideSelection = false;
			this.ctlTVFiles.ImageList = this.cmpILFiles;
			this.ctlTVFiles.LabelEdit = true;
			this.ctlTVFiles.Location = new System.Drawing.Point(0, 0);
			this.ctlTVFiles.Name = "ctlTVFiles";
			this.ctlTVFiles.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
																				   new System.Windows.Forms.TreeNode("Target Machine", new System.Windows.Forms.TreeNode[] {
																																												new System.Windows.Forms.TreeNode("ProgramFilesFolder", 2, 2, new System.Windows.Forms.TreeNode[] {
																																																																	  new System.Windows.Forms.TreeNode("Your Company", 1, 1, new System.Windows.Forms.TreeNode[] {
																																																																																									   new System.Windows.Forms.TreeNode("Your Product", 3, 3)})})})});
			this.ctlTVFiles.Size = new System.Drawing.Size(240, 154);
			this.ctlTVFiles.TabIndex = 0;
			this.ctlTVFiles.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlTVFiles_MouseUp);
			this.ctlTVFiles.DragOver += new System.Windows.Forms.DragEventHandler(this.ctlTVFiles_DragOver);
			this.ctlTVFiles.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlTVFiles_KeyUp);
			this.ctlTVFiles.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ctlTVFiles_AfterSelect);
			this.ctlTVFiles.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.ctlTVFiles_AfterLabelEdit);
			this.ctlTVFiles.DragEnter += new System.Windows.Forms.DragEventHandler(this.ctlTVFiles_DragEnter);
			this.ctlTVFiles.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.ctlTVFiles_ItemDrag);
			this.ctlTVFiles.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.ctlTVFiles_BeforeLabelEdit);
			this.ctlTVFiles.DragLeave += new System.EventHandler(this.ctlTVFiles_DragLeave);
			this.ctlTVFiles.DragDrop += new System.Windows.Forms.DragEventHandler(this.ctlTVFiles_DragDrop);
			// 
			// ctlPnlFiles2
			// 
			this.ctlPnlFiles2.Controls.Add(this.ctlBtnAddFolders);
			this.ctlPnlFiles2.Controls.Add(this.ctlBtnAddFiles);
			this.ctlPnlFiles2.Controls.Add(this.ctlBtnLaunchExplorer);
			this.ctlPnlFiles2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ctlPnlFiles2.Location = new System.Drawing.Point(8, 258);
			this.ctlPnlFiles2.Name = "ctlPnlFiles2";
			this.ctlPnlFiles2.Size = new System.Drawing.Size(552, 32);
			this.ctlPnlFiles2.TabIndex = 6;
			// 
			// ctlBtnAddFolders
			// 
			this.ctlBtnAddFolders.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ctlBtnAddFolders.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnAddFolders.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnAddFolders.Image")));
			this.ctlBtnAddFolders.Location = new System.Drawing.Point(430, 8);
			this.ctlBtnAddFolders.Name = "ctlBtnAddFolders";
			this.ctlBtnAddFolders.Size = new System.Drawing.Size(120, 24);
			this.ctlBtnAddFolders.TabIndex = 2;
			this.ctlBtnAddFolders.Text = "Add F&olders";
			this.ctlBtnAddFolders.Click += new System.EventHandler(this.ctlBtnAddFolders_Click);
			// 
			// ctlBtnAddFiles
			// 
			this.ctlBtnAddFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ctlBtnAddFiles.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnAddFiles.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnAddFiles.Image")));
			this.ctlBtnAddFiles.Location = new System.Drawing.Point(310, 8);
			this.ctlBtnAddFiles.Name = "ctlBtnAddFiles";
			this.ctlBtnAddFiles.Size = new System.Drawing.Size(120, 24);
			this.ctlBtnAddFiles.TabIndex = 1;
			this.ctlBtnAddFiles.Text = "Add F&iles";
			this.ctlBtnAddFiles.Click += new System.EventHandler(this.ctlBtnAddFiles_Click);
			// 
			// ctlBtnLaunchExplorer
			// 
			this.ctlBtnLaunchExplorer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnLaunchExplorer.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnLaunchExplorer.Image")));
			this.ctlBtnLaunchExplorer.Location = new System.Drawing.Point(0, 8);
			this.ctlBtnLaunchExplorer.Name = "ctlBtnLaunchExplorer";
			this.ctlBtnLaunchExplorer.Size = new System.Drawing.Size(240, 24);
			this.ctlBtnLaunchExplorer.TabIndex = 0;
			this.ctlBtnLaunchExplorer.Text = "Launch Windows &Explorer";
			this.ctlBtnLaunchExplorer.Click += new System.EventHandler(this.ctlBtnLaunchExplorer_Click);
			// 
			// ctlPnlTop
			// 
			this.ctlPnlTop.Controls.Add(this.ctlCBFeat);
			this.ctlPnlTop.Controls.Add(this.ctlLblAddFilesTo);
			this.ctlPnlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlPnlTop.Location = new System.Drawing.Point(8, 80);
			this.ctlPnlTop.Name = "ctlPnlTop";
			this.ctlPnlTop.Size = new System.Drawing.Size(552, 24);
			this.ctlPnlTop.TabIndex = 7;
			// 
			// ctlCBFeat
			// 
			this.ctlCBFeat.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlCBFeat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlCBFeat.Location = new System.Drawing.Point(80, 0);
			this.ctlCBFeat.Name = "ctlCBFeat";
			this.ctlCBFeat.Size = new System.Drawing.Size(472, 21);
			this.ctlCBFeat.TabIndex = 1;
			// 
			// ctlLblAddFilesTo
			// 
			this.ctlLblAddFilesTo.Dock = System.Windows.Forms.DockStyle.Left;
			this.ctlLblAddFilesTo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblAddFilesTo.Location = new System.Drawing.Point(0, 0);
			this.ctlLblAddFilesTo.Name = "ctlLblAddFilesTo";
			this.ctlLblAddFilesTo.Size = new System.Drawing.Size(80, 24);
			this.ctlLblAddFilesTo.TabIndex = 0;
			this.ctlLblAddFilesTo.Text = "Add Files To:";
			// 
			// ctlLblFiles
			// 
			this.ctlLblFiles.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblFiles.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblFiles.Location = new System.Drawing.Point(8, 31);
			this.ctlLblFiles.Name = "ctlLblFiles";
			this.ctlLblFiles.Size = new System.Drawing.Size(552, 49);
			this.ctlLblFiles.TabIndex = 4;
			this.ctlLblFiles.Text = "Use this page to add files and folders to the installation. The folders in the tr" +
				"ee below represent the folders the application will create or use when it is in" +
				"stalled. Drag and drop files and folders from Windows Explorer to add them to th" +
				"e installation, or click Add Files or Add Folders.";
			// 
			// ctlLblTitlePg6
			// 
			this.ctlLblTitlePg6.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblTitlePg6.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
			this.ctlLblTitlePg6.Location = new System.Drawing.Point(8, 8);
			this.ctlLblTitlePg6.Name = "ctlLblTitlePg6";
			this.ctlLblTitlePg6.Size = new System.Drawing.Size(552, 23);
			this.ctlLblTitlePg6.TabIndex = 2;
			this.ctlLblTitlePg6.Text = "Files and Folders";
			// 
			// ctlTPShortcuts
			// 
			this.ctlTPShortcuts.Controls.Add(this.ctlTVShortcuts);
			this.ctlTPShortcuts.Controls.Add(this.ctlLblShortcuts);
			this.ctlTPShortcuts.Controls.Add(this.ctlLblTitlePg7);
			this.ctlTPShortcuts.DockPadding.All = 8;
			this.ctlTPShortcuts.Location = new System.Drawing.Point(4, 22);
			this.ctlTPShortcuts.Name = "ctlTPShortcuts";
			this.ctlTPShortcuts.Size = new System.Drawing.Size(568, 298);
			this.ctlTPShortcuts.TabIndex = 5;
			this.ctlTPShortcuts.Text = "Shortcuts";
			// 
			// ctlTVShortcuts
			// 
			this.ctlTVShortcuts.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTVShortcuts.HideSelection = false;
			this.ctlTVShortcuts.ImageList = this.cmpILFiles;
			this.ctlTVShortcuts.LabelEdit = true;
			this.ctlTVShortcuts.Location = new System.Drawing.Point(8, 104);
			this.ctlTVShortcuts.Name = "ctlTVShortcuts";
			this.ctlTVShortcuts.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
																					   new System.Windows.Forms.TreeNode("Desktop", 3, 3),
																					   new System.Windows.Forms.TreeNode("Start Menu", 3, 3),
																					   new System.Windows.Forms.TreeNode("Programs Folder", 3, 3),
																					   new System.Windows.Forms.TreeNode("Startup", 3, 3)});
			this.ctlTVShortcuts.Size = new System.Drawing.Size(552, 186);
			this.ctlTVShortcuts.TabIndex = 6;
			this.ctlTVShortcuts.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlTVShortcuts_MouseUp);
			this.ctlTVShortcuts.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlTVShortcuts_KeyUp);
			this.ctlTVShortcuts.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ctlTVShortcuts_AfterSelect);
			this.ctlTVShortcuts.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.ctlTVShortcuts_AfterLabelEdit);
			this.ctlTVShortcuts.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.ctlTVShortcuts_BeforeLabelEdit);
			// 
			// ctlLblShortcuts
			// 
			this.ctlLblShortcuts.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblShortcuts.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblShortcuts.Location = new System.Drawing.Point(8, 31);
			this.ctlLblShortcuts.Name = "ctlLblShortcuts";
			this.ctlLblShortcuts.Size = new System.Drawing.Size(552, 73);
			this.ctlLblShortcuts.TabIndex = 5;
			this.ctlLblShortcuts.Text = "Shortcuts can be placed on the Start Menu, in the Programs folder, in the Startup" +
				" folder, or on the desktop. On this page, you can specify the shortcuts you wish" +
				" to create during the installation. The tree view below shows a predefined folde" +
				"r structure containing the most common folders for placing shortcuts. Right-clic" +
				"k on one of these folders to create a shortcut or a subfolder there. To modify a" +
				" shortcut's target, right-click the shortcut and select Change Target.";
			// 
			// ctlLblTitlePg7
			// 
			this.ctlLblTitlePg7.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblTitlePg7.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
			this.ctlLblTitlePg7.Location = new System.Drawing.Point(8, 8);
			this.ctlLblTitlePg7.Name = "ctlLblTitlePg7";
			this.ctlLblTitlePg7.Size = new System.Drawing.Size(552, 23);
			this.ctlLblTitlePg7.TabIndex = 2;
			this.ctlLblTitlePg7.Text = "Shortcuts";
			// 
			// ctlTPDistrib
			// 
			this.ctlTPDistrib.Controls.Add(this.ctlLblWeb);
			this.ctlTPDistrib.Controls.Add(this.ctlChkWeb);
			this.ctlTPDistrib.Controls.Add(this.ctlLblNet);
			this.ctlTPDistrib.Controls.Add(this.ctlChkNet);
			this.ctlTPDistrib.Controls.Add(this.ctlLblCD);
			this.ctlTPDistrib.Controls.Add(this.ctlChkCD);
			this.ctlTPDistrib.Controls.Add(this.ctlLblDist);
			this.ctlTPDistrib.Controls.Add(this.ctlLblTitlePg9);
			this.ctlTPDistrib.DockPadding.All = 8;
			this.ctlTPDistrib.Location = new System.Drawing.Point(4, 22);
			this.ctlTPDistrib.Name = "ctlTPDistrib";
			this.ctlTPDistrib.Size = new System.Drawing.Size(586, 292);
			this.ctlTPDistrib.TabIndex = 7;
			this.ctlTPDistrib.Text = "Distribution";
			// 
			// ctlLblWeb
			// 
			this.ctlLblWeb.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblWeb.Location = new System.Drawing.Point(32, 216);
			this.ctlLblWeb.Name = "ctlLblWeb";
			this.ctlLblWeb.Size = new System.Drawing.Size(536, 72);
			this.ctlLblWeb.TabIndex = 10;
			this.ctlLblWeb.Text = @"This image type is optimized to be released as a web download. All files are compressed in CAB files, optimized for a small size. The disk size is unlimited. This image type is best used for web installs where the Setup launcher downloads the CAB file directly from the web. To enable such behavior, go to the Distribution section of the Project Explorer after completing this wizard, select the web install configuration, and set the WebInstaller property to True. Then, specify the BaseURL where the installation files will be located.";
			// 
			// ctlChkWeb
			// 
			this.ctlChkWeb.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlChkWeb.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.ctlChkWeb.Location = new System.Drawing.Point(16, 192);
			this.ctlChkWeb.Name = "ctlChkWeb";
			this.ctlChkWeb.Size = new System.Drawing.Size(120, 24);
			this.ctlChkWeb.TabIndex = 9;
			this.ctlChkWeb.Text = "Web Install";
			this.ctlChkWeb.CheckedChanged += new System.EventHandler(this.ctlChkNet_CheckedChanged);
			// 
			// ctlLblNet
			// 
			this.ctlLblNet.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblNet.Location = new System.Drawing.Point(33, 144);
			this.ctlLblNet.Name = "ctlLblNet";
			this.ctlLblNet.Size = new System.Drawing.Size(536, 48);
			this.ctlLblNet.TabIndex = 8;
			this.ctlLblNet.Text = "This image type is optimized for distribution over a network. Its disk size is un" +
				"limited and it is uncompressed. This is also known as an administrative image. T" +
				"his can also be used for web downloads if you compress all the installation file" +
				"s into a self-extracting archive using an archiving tool such as WinRAR.";
			// 
			// ctlChkNet
			// 
			this.ctlChkNet.Checked = true;
			this.ctlChkNet.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ctlChkNet.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlChkNet.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.ctlChkNet.Location = new System.Drawing.Point(17, 120);
			this.ctlChkNet.Name = "ctlChkNet";
			this.ctlChkNet.Size = new System.Drawing.Size(120, 24);
			this.ctlChkNet.TabIndex = 7;
			this.ctlChkNet.Text = "Network Image";
			this.ctlChkNet.CheckedChanged += new System.EventHandler(this.ctlChkNet_CheckedChanged);
			// 
			// ctlLblCD
			// 
			this.ctlLblCD.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblCD.Location = new System.Drawing.Point(32, 88);
			this.ctlLblCD.Name = "ctlLblCD";
			this.ctlLblCD.Size = new System.Drawing.Size(536, 32);
			this.ctlLblCD.TabIndex = 6;
			this.ctlLblCD.Text = "This image type is optimized for distribution via CD-ROM. All disk images are cre" +
				"ated to be smaller than 650 MB, in order to fit on CD-ROMs.";
			// 
			// ctlChkCD
			// 
			this.ctlChkCD.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlChkCD.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.ctlChkCD.Location = new System.Drawing.Point(16, 64);
			this.ctlChkCD.Name = "ctlChkCD";
			this.ctlChkCD.Size = new System.Drawing.Size(120, 24);
			this.ctlChkCD.TabIndex = 5;
			this.ctlChkCD.Text = "CD-ROM Image";
			this.ctlChkCD.CheckedChanged += new System.EventHandler(this.ctlChkNet_CheckedChanged);
			// 
			// ctlLblDist
			// 
			this.ctlLblDist.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblDist.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblDist.Location = new System.Drawing.Point(8, 31);
			this.ctlLblDist.Name = "ctlLblDist";
			this.ctlLblDist.Size = new System.Drawing.Size(570, 33);
			this.ctlLblDist.TabIndex = 4;
			this.ctlLblDist.Text = "Here you can specify how you wish to distribute this installation. Select the ins" +
				"tallation image types you wish to create. For a more advanced configuration, go " +
				"to the Distribution section of the Project Explorer after finishing this wizard." +
				"";
			// 
			// ctlLblTitlePg9
			// 
			this.ctlLblTitlePg9.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblTitlePg9.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
			this.ctlLblTitlePg9.Location = new System.Drawing.Point(8, 8);
			this.ctlLblTitlePg9.Name = "ctlLblTitlePg9";
			this.ctlLblTitlePg9.Size = new System.Drawing.Size(570, 23);
			this.ctlLblTitlePg9.TabIndex = 2;
			this.ctlLblTitlePg9.Text = "Product Distribution";
			// 
			// ctlTPReq
			// 
			this.ctlTPReq.Controls.Add(this.ctlLVReq);
			this.ctlTPReq.Controls.Add(this.ctlLblReq);
			this.ctlTPReq.Controls.Add(this.ctlLblTitlePg8);
			this.ctlTPReq.DockPadding.All = 8;
			this.ctlTPReq.Location = new System.Drawing.Point(4, 22);
			this.ctlTPReq.Name = "ctlTPReq";
			this.ctlTPReq.Size = new System.Drawing.Size(568, 298);
			this.ctlTPReq.TabIndex = 8;
			this.ctlTPReq.Text = "Required Components";
			// 
			// ctlLVReq
			// 
			this.ctlLVReq.CheckBoxes = true;
			this.ctlLVReq.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlLVReq.HideSelection = false;
			this.ctlLVReq.LargeImageList = this.cmpILFeat;
			this.ctlLVReq.Location = new System.Drawing.Point(8, 120);
			this.ctlLVReq.MultiSelect = false;
			this.ctlLVReq.Name = "ctlLVReq";
			this.ctlLVReq.Size = new System.Drawing.Size(552, 170);
			this.ctlLVReq.SmallImageList = this.cmpILFeat;
			this.ctlLVReq.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.ctlLVReq.TabIndex = 6;
			this.ctlLVReq.View = System.Windows.Forms.View.List;
			// 
			// ctlLblReq
			// 
			this.ctlLblReq.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblReq.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblReq.Location = new System.Drawing.Point(8, 31);
			this.ctlLblReq.Name = "ctlLblReq";
			this.ctlLblReq.Size = new System.Drawing.Size(552, 89);
			this.ctlLblReq.TabIndex = 5;
			this.ctlLblReq.Text = "Most applications depend on external components. These can range from the latest " +
				"version of Internet Explorer to the .NET Framework runtime. The list below allow" +
				"s you to quickly specify which components your application requires. This list " +
				"only shows common components provided by ObleNix. If a component you need is n" +
				"ot in the list, you can specify it later, after you finish this wizard, in the D" +
				"istribution section of the Project Explorer. Place a checkmark next to the compo" +
				"nents you wish to include in this installation. These components will be download" +
				"ed as necessary by the ObleNix boot strapper.";
			// 
			// ctlLblTitlePg8
			// 
			this.ctlLblTitlePg8.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblTitlePg8.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
			this.ctlLblTitlePg8.Location = new System.Drawing.Point(8, 8);
			this.ctlLblTitlePg8.Name = "ctlLblTitlePg8";
			this.ctlLblTitlePg8.Size = new System.Drawing.Size(552, 23);
			this.ctlLblTitlePg8.TabIndex = 2;
			this.ctlLblTitlePg8.Text = "Required Components";
			// 
			// ctlTPIntro
			// 
			this.ctlTPIntro.Controls.Add(this.ctlLblWelcome2);
			this.ctlTPIntro.Controls.Add(this.ctlLblWelcome1);
			this.ctlTPIntro.Controls.Add(this.ctlLblTitlePg1);
			this.ctlTPIntro.DockPadding.All = 8;
			this.ctlTPIntro.Location = new System.Drawing.Point(4, 22);
			this.ctlTPIntro.Name = "ctlTPIntro";
			this.ctlTPIntro.Size = new System.Drawing.Size(586, 292);
			this.ctlTPIntro.TabIndex = 9;
			this.ctlTPIntro.Text = "Introduction";
			// 
			// ctlLblWelcome2
			// 
			this.ctlLblWelcome2.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblWelcome2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblWelcome2.Location = new System.Drawing.Point(8, 96);
			this.ctlLblWelcome2.Name = "ctlLblWelcome2";
			this.ctlLblWelcome2.Size = new System.Drawing.Size(570, 48);
			this.ctlLblWelcome2.TabIndex = 2;
			this.ctlLblWelcome2.Text = "To begin configuring this new project using the wizard, click Next. If you wish t" +
				"o skip this wizard and create a blank project, click Cancel now. As you navigate" +
				" through the wizard, you can click Back at anytime to move back to a previous se" +
				"ction.";
			// 
			// ctlLblWelcome1
			// 
			this.ctlLblWelcome1.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblWelcome1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblWelcome1.Location = new System.Drawing.Point(8, 40);
			this.ctlLblWelcome1.Name = "ctlLblWelcome1";
			this.ctlLblWelcome1.Size = new System.Drawing.Size(570, 56);
			this.ctlLblWelcome1.TabIndex = 1;
			this.ctlLblWelcome1.Text = @"Welcome to the ObleNix project wizard.  This wizard will help you quickly get started creating your installation. You can use this wizard to create a very basic installation or lay the foundation for a more complex installation. You can fully customize your installation after you complete this wizard. ";
			// 
			// ctlLblTitlePg1
			// 
			this.ctlLblTitlePg1.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblTitlePg1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblTitlePg1.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.ctlLblTitlePg1.Location = new System.Drawing.Point(8, 8);
			this.ctlLblTitlePg1.Name = "ctlLblTitlePg1";
			this.ctlLblTitlePg1.Size = new System.Drawing.Size(570, 32);
			this.ctlLblTitlePg1.TabIndex = 0;
			this.ctlLblTitlePg1.Text = "Welcome";
			// 
			// ctlTPFinish
			// 
			this.ctlTPFinish.Controls.Add(this.ctlLblFinished);
			this.ctlTPFinish.Controls.Add(this.ctlLblTitlePg10);
			this.ctlTPFinish.DockPadding.All = 8;
			this.ctlTPFinish.Location = new System.Drawing.Point(4, 22);
			this.ctlTPFinish.Name = "ctlTPFinish";
			this.ctlTPFinish.Size = new System.Drawing.Size(568, 298);
			this.ctlTPFinish.TabIndex = 10;
			this.ctlTPFinish.Text = "Finish";
			// 
			// ctlLblFinished
			// 
			this.ctlLblFinished.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblFinished.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblFinished.Location = new System.Drawing.Point(8, 40);
			this.ctlLblFinished.Name = "ctlLblFinished";
			this.ctlLblFinished.Size = new System.Drawing.Size(552, 64);
			this.ctlLblFinished.TabIndex = 5;
			this.ctlLblFinished.Text = "Congratulations! You have completed the ObleNix project wizard. Click Finish no" +
				"w to create the project or click Back to go back and review your options. Make s" +
				"ure you save this project immediately after clicking Finish. Also, keep in mind " +
				"that once you click Finish, you cannot run the project wizard again for this pro" +
				"ject. However, you'll be able to fine-tune and expand this installation project " +
				"a lot better by using the project explorer.";
			// 
			// ctlLblTitlePg10
			// 
			this.ctlLblTitlePg10.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblTitlePg10.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblTitlePg10.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.ctlLblTitlePg10.Location = new System.Drawing.Point(8, 8);
			this.ctlLblTitlePg10.Name = "ctlLblTitlePg10";
			this.ctlLblTitlePg10.Size = new System.Drawing.Size(552, 32);
			this.ctlLblTitlePg10.TabIndex = 1;
			this.ctlLblTitlePg10.Text = "Finished";
			// 
			// cmpOpenIcon
			// 
			this.cmpOpenIcon.DefaultExt = "ico";
			this.cmpOpenIcon.Filter = "Icon Files|*.ico";
			this.cmpOpenIcon.RestoreDirectory = true;
			// 
			// cmpOpenRTF
			// 
			this.cmpOpenRTF.DefaultExt = "rtf";
			this.cmpOpenRTF.Filter = "Rich Text Files|*.rtf|Text Files|*.txt";
			this.cmpOpenRTF.RestoreDirectory = true;
			// 
			// cmpMnuFeat
			// 
			this.cmpMnuFeat.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																						this.cmpCMCreatenewfeature,
																						this.cmpCMSep,
																						this.cmpCMDelete,
																						this.cmpCMRename});
			// 
			// cmpCMCreatenewfeature
			// 
			this.cmpCMCreatenewfeature.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMCreatenewfeature.Image")));
			this.cmpCMCreatenewfeature.Shortcut = System.Windows.Forms.Shortcut.Ins;
			this.cmpCMCreatenewfeature.Text = "Create New &Feature";
			this.cmpCMCreatenewfeature.Click += new System.EventHandler(this.cmpCMCreatenewfeature_Click);
			// 
			// cmpCMDelete
			// 
			this.cmpCMDelete.Enabled = false;
			this.cmpCMDelete.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDelete.Image")));
			this.cmpCMDelete.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.cmpCMDelete.Text = "&Delete";
			this.cmpCMDelete.Click += new System.EventHandler(this.cmpCMDelete_Click);
			// 
			// cmpCMRename
			// 
			this.cmpCMRename.Enabled = false;
			this.cmpCMRename.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMRename.Image")));
			this.cmpCMRename.Shortcut = System.Windows.Forms.Shortcut.F2;
			this.cmpCMRename.Text = "&Rename";
			this.cmpCMRename.Click += new System.EventHandler(this.cmpCMRename_Click);
			// 
			// cmpMnuFolders
			// 
			this.cmpMnuFolders.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																						   this.cmpCMAddspecialfolder,
																						   this.cmpCMSep1,
																						   this.cmpCMNewfolder,
																						   this.cmpCMSep2,
																						   this.cmpCMDeletefldr,
																						   this.cmpCMRenamefldr});
			// 
			// cmpCMAddspecialfolder
			// 
			this.cmpCMAddspecialfolder.Enabled = false;
			this.cmpCMAddspecialfolder.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMAddspecialfolder.Image")));
			this.cmpCMAddspecialfolder.Text = "Add &Special Folder";
			// 
			// cmpCMNewfolder
			// 
			this.cmpCMNewfolder.Enabled = false;
			this.cmpCMNewfolder.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMNewfolder.Image")));
			this.cmpCMNewfolder.Shortcut = System.Windows.Forms.Shortcut.Ins;
			this.cmpCMNewfolder.Text = "&New Folder";
			this.cmpCMNewfolder.Click += new System.EventHandler(this.cmpCMNewfolder_Click);
			// 
			// cmpCMDeletefldr
			// 
			this.cmpCMDeletefldr.Enabled = false;
			this.cmpCMDeletefldr.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDeletefldr.Image")));
			this.cmpCMDeletefldr.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.cmpCMDeletefldr.Text = "&Delete";
			this.cmpCMDeletefldr.Click += new System.EventHandler(this.cmpCMDeletefldr_Click);
			// 
			// cmpCMRenamefldr
			// 
			this.cmpCMRenamefldr.Enabled = false;
			this.cmpCMRenamefldr.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMRenamefldr.Image")));
			this.cmpCMRenamefldr.Shortcut = System.Windows.Forms.Shortcut.F2;
			this.cmpCMRenamefldr.Text = "&Rename";
			this.cmpCMRenamefldr.Click += new System.EventHandler(this.cmpCMRenamefldr_Click);
			// 
			// cmpMnuFiles
			// 
			this.cmpMnuFiles.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																						 this.cmpCMAddfiles,
																						 this.cmpCMSep3,
																						 this.cmpCMDelfile});
			// 
			// cmpCMAddfiles
			// 
			this.cmpCMAddfiles.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMAddfiles.Image")));
			this.cmpCMAddfiles.Text = "Add &Files...";
			this.cmpCMAddfiles.Click += new System.EventHandler(this.cmpCMAddfiles_Click);
			// 
			// cmpCMDelfile
			// 
			this.cmpCMDelfile.Enabled = false;
			this.cmpCMDelfile.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDelfile.Image")));
			this.cmpCMDelfile.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.cmpCMDelfile.Text = "&Delete";
			this.cmpCMDelfile.Click += new System.EventHandler(this.cmpCMDelfile_Click);
			// 
			// cmpMnuShortcuts
			// 
			this.cmpMnuShortcuts.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																							 this.cmpCMNewfldr,
																							 this.cmpCMNewshc,
																							 this.cmpCMSep4,
																							 this.cmpCMChangetarget,
																							 this.cmpCMSep5,
																							 this.cmpCMDelshc,
																							 this.cmpCMRenshc});
			// 
			// cmpCMNewfldr
			// 
			this.cmpCMNewfldr.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMNewfldr.Image")));
			this.cmpCMNewfldr.Text = "New &Folder";
			this.cmpCMNewfldr.Click += new System.EventHandler(this.cmpCMNewfldr_Click);
			// 
			// cmpCMNewshc
			// 
			this.cmpCMNewshc.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMNewshc.Image")));
			this.cmpCMNewshc.Text = "New &Shortcut...";
			this.cmpCMNewshc.Click += new System.EventHandler(this.cmpCMNewshc_Click);
			// 
			// cmpCMChangetarget
			// 
			this.cmpCMChangetarget.Enabled = false;
			this.cmpCMChangetarget.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMChangetarget.Image")));
			this.cmpCMChangetarget.Text = "&Change Target...";
			this.cmpCMChangetarget.Click += new System.EventHandler(this.cmpCMChangetarget_Click);
			// 
			// cmpCMDelshc
			// 
			this.cmpCMDelshc.Enabled = false;
			this.cmpCMDelshc.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDelshc.Image")));
			this.cmpCMDelshc.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.cmpCMDelshc.Text = "&Delete";
			this.cmpCMDelshc.Click += new System.EventHandler(this.cmpCMDelshc_Click);
			// 
			// cmpCMRenshc
			// 
			this.cmpCMRenshc.Enabled = false;
			this.cmpCMRenshc.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMRenshc.Image")));
			this.cmpCMRenshc.Shortcut = System.Windows.Forms.Shortcut.F2;
			this.cmpCMRenshc.Text = "&Rename";
			this.cmpCMRenshc.Click += new System.EventHandler(this.cmpCMRenshc_Click);
			// 
			// cmpAddFiles
			// 
			this.cmpAddFiles.Filter = "All Files|*.*";
			this.cmpAddFiles.Multiselect = true;
			this.cmpAddFiles.RestoreDirectory = true;
			this.cmpAddFiles.Title = "Browse For Files";
			// 
			// cmpAddFolders
			// 
			this.cmpAddFolders.Description = "Select the folder you wish to add.";
			this.cmpAddFolders.ShowNewFolderButton = false;
			// 
			// HelpBtn
			// 
			this.HelpBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.HelpBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.HelpBtn.Image = ((System.Drawing.Image)(resources.GetObject("HelpBtn.Image")));
			this.HelpBtn.Location = new System.Drawing.Point(488, 8);
			this.HelpBtn.Name = "HelpBtn";
			this.HelpBtn.Size = new System.Drawing.Size(88, 23);
			this.HelpBtn.TabIndex = 12;
			this.HelpBtn.Text = "&Help";
			this.HelpBtn.Click += new System.EventHandler(this.HelpBtn_Click);
			// 
			// MSIWizard
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(594, 408);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimumSize = new System.Drawing.Size(600, 440);
			this.Name = "MSIWizard";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Project Wizard";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MSIWizard_Closing);
			this.Load += new System.EventHandler(this.MSIWizard_Load);
			this.TitlePanel.ResumeLayout(false);
			this.LowerPanel.ResumeLayout(false);
			this.WizardPages.ResumeLayout(false);
			this.ctlTPProdInfo.ResumeLayout(false);
			this.ctlTPLoc.ResumeLayout(false);
			this.ctlTPUI.ResumeLayout(false);
			this.ctlTPFeat.ResumeLayout(false);
			this.ctlPanelFeat.ResumeLayout(false);
			this.ctlTPFiles.ResumeLayout(false);
			this.ctlPnlFiles1.ResumeLayout(false);
			this.ctlPnlFiles2.ResumeLayout(false);
			this.ctlPnlTop.ResumeLayout(false);
			this.ctlTPShortcuts.ResumeLayout(false);
			this.ctlTPDistrib.ResumeLayout(false);
			this.ctlTPReq.ResumeLayout(false);
			this.ctlTPIntro.ResumeLayout(false);
			this.ctlTPFinish.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Validating does not cancel the focus change here. It only refills a cleared box with the
		/// designer default, so an empty Manufacturer is not handed on.
		/// </summary>
		private void ctlTxtCompany_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(ctlTxtCompany.Text == null || ctlTxtCompany.Text.Length <= 0)
			{
				ctlTxtCompany.Text = "Your Company";
			}
		}

		/// <summary>
		/// Same rule as the company box: a cleared product name falls back to the designer default
		/// "Your Product".
		/// </summary>
		private void ctlTxtProduct_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(ctlTxtProduct.Text == null || ctlTxtProduct.Text.Length <= 0)
			{
				ctlTxtProduct.Text = "Your Product";
			}
		}

		private void ctlTxtVersion_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(ctlTxtVersion.Text == null || ctlTxtVersion.Text.Length <= 0)
			{
				ctlTxtVersion.Text = "1.0.0";
				// Returns early so the refilled default is not parsed again.
				return;
			}
			// The Version constructor needs two to four numeric parts. So "2.1" and "2.1.3" stay
			// as typed, while "2" or "2.x" throw and are reset to 1.0.0.
			try
			{
				// A version string that Version cannot parse is reset to 1.0.0. One that parses,
				// including a 0 major version, is left as typed.
				Version version = new Version(ctlTxtVersion.Text);
				if(version.Major == 0)
				{
					version = new Version();
				}
			}
			catch(Exception)
			{
				ctlTxtVersion.Text = "1.0.0";
			}
		}

		/// <summary>
		/// Only an OK result changes anything, so cancelling the dialog keeps the previous icon and
		/// Tag.
		/// </summary>
		private void ctlBtnBrowse_Click(object sender, System.EventArgs e)
		{	
			if(cmpOpenIcon.ShowDialog(this) == DialogResult.OK)
			{
				// The icon goes through a 32x32, 32-bit ImageList so that the picture box gets a
				// bitmap at the icon's full size and depth.
				ImageList il = new ImageList();
				il.ColorDepth = ColorDepth.Depth32Bit;
				il.ImageSize = new Size(32, 32);
				il.Images.Add(new Icon(cmpOpenIcon.FileName));
				// The path stored here is what DoAllTheNastyBatchJobs later opens and embeds.
				ctlPicIcon.Tag = cmpOpenIcon.FileName;
				ctlPicIcon.Image = il.Images[0];
			}
		}

		/// <summary>
		/// Fills every page when the form loads. Each language subfolder named by a numeric LCID
		/// becomes a checkable item, and 1033 is checked by default. Folders whose names do not
		/// parse, or that are not valid cultures, are skipped silently.
		/// </summary>
		private void MSIWizard_Load(object sender, System.EventArgs e)
		{
			//Populate the Localization tab.
			string dir = Application.StartupPath + @"\Installer\Language";
			// GetDirectories sits outside the per-folder try, so only the per-folder steps below
			// are skipped silently.
			foreach(string d in System.IO.Directory.GetDirectories(dir))
			{
				try
				{
					// For a folder path this returns the folder name. For example
					// "...\Language\1031" gives "1031", and a folder named "1031.old" would also
					// give "1031".
					string dn = Path.GetFileNameWithoutExtension(d);
					int lcid = int.Parse(dn);
					string name = new CultureInfo(lcid).DisplayName;
					// Image 0 of cmpILLoc is used for every language. The list sorts ascending, so
					// item order follows the display names, not the LCIDs.
					ListViewItem lvi = ctlLVLoc.Items.Add(name, 0);
					// Stored as a boxed int. Later readers convert it through ToString and
					// int.Parse.
					lvi.Tag = lcid;
					if(lcid == 1033)
					{
						lvi.Checked = true;
					}
				}
				catch(Exception)
				{}
			}

			//Populate the License File.
			ctlTxtLicAgr.Text = Application.StartupPath + @"\Support\License.rtf";

			//Populate Features.
			{
				// The first feature always gets ID 1. The delete handler and all the "ProgFiles"
				// mappings depend on that ID, so it must be created before any other feature.
				Feature featMain = new Feature();
				featMain.All = true;
				featMain.Required = true;
				featMain.ID = featId;
				featId++;
				// Selects the deepest default folder ("Your Product") so files added before the
				// user picks a folder go there.
				ctlTVFiles.SelectedNode = ctlTVFiles.Nodes[0].Nodes[0].Nodes[0].Nodes[0];
				// Only the "Program Files" child is tagged. The "Product" root stays untagged,
				// which is how every feature handler recognises it.
				ctlTVFeat.Nodes[0].Nodes[0].Tag = featMain;
				PopulateCBFeat(ctlTVFeat.Nodes);
				// At this point the combo holds exactly one entry, the ID 1 feature, so index 0
				// selects it.
				ctlCBFeat.SelectedIndex = 0;
			}

			//Populate Files.
			{
				// Cleared first so that the submenu holds only the items built here.
				cmpCMAddspecialfolder.Items.Clear();
				foreach(string special in Library.Utility.SpecialFolders)
				{
					// The item's text is the special folder name, and addSpecialFolder reads that
					// text back from the sender to name the new node.
					CommandBarButtonItem ci = new CommandBarButtonItem(special, new EventHandler(addSpecialFolder));
					ci.Image = cmpCMAddspecialfolder.Image;
					cmpCMAddspecialfolder.Items.Add(ci);
				}
				// Every node in the default files tree gets an empty Directory tag. PopulateFiles,
				// FindDirectory and the writers below all cast Tag to Directory without checking.
				PopulateFileCollections(ctlTVFiles.Nodes);
			}

			//Populate Component Requirements.
			{
				ReqTemplates r;
				try
				{
					r = new ReqTemplates();
					// Failing to read the requirements list is only a warning, and the wizard
					// carries on with an empty component list.
					r = (ReqTemplates)NETXP.Library.Utility.Deserialize(Application.StartupPath + @"\Support\Requirements.xml", typeof(ReqTemplates));
					foreach(ReqXML req in r.Requirements)
					{
						// FriendlyName is shown in the list, and the whole ReqXML stays in Tag for
						// the batch job.
						string name = req.FriendlyName;
						ListViewItem lvi = ctlLVReq.Items.Add(name, 0);
						lvi.Tag = req;
					}
				}
				catch(Exception ex)
				{
					MainForm.HandleException(ex, Plugins.ErrorLevel.Warn);
				}
			}
		}

		/// <summary>
		/// If every language is unchecked, 1033 is checked again so the project always has at least
		/// one language when 1033 is present.
		/// </summary>
		private void ctlLVLoc_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// An empty check set would leave the batch job with no strings to merge and no LCIDs
			// for build configurations, so 1033 is re-checked if it is listed.
			if(ctlLVLoc.CheckedItems.Count <= 0)
			{
				//Select English (United States)
				foreach(ListViewItem lvi in ctlLVLoc.Items)
				{
					// Tag is the boxed LCID set at load, and parsing its ToString gets the int
					// back.
					int intLangID = int.Parse(lvi.Tag.ToString());
					if(intLangID == 1033)
					{
						lvi.Checked = true;
					}
				}
			}
		}

		/// <summary>
		/// The license path and browse button are enabled only while the license option is on,
		/// which matches the batch job reading the file only in that case.
		/// </summary>
		private void ctlChkLicAgr_CheckedChanged(object sender, System.EventArgs e)
		{
			ctlTxtLicAgr.Enabled = ctlChkLicAgr.Checked;
			ctlBtnBrowseLic.Enabled = ctlChkLicAgr.Checked;
		}

		/// <summary>
		/// The serial option is usable only with registration on. The batch job also clears
		/// UsesCDKey whenever registration is off.
		/// </summary>
		private void ctlChkReg_CheckedChanged(object sender, System.EventArgs e)
		{
			ctlChkSerial.Enabled = ctlChkReg.Checked;
		}

		/// <summary>
		/// A path that does not exist reverts to the bundled License.rtf path instead of cancelling
		/// the focus change.
		/// </summary>
		private void ctlTxtLicAgr_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(!System.IO.File.Exists(ctlTxtLicAgr.Text))
			{
				ctlTxtLicAgr.Text = Application.StartupPath + @"\Support\License.rtf";
			}
		}

		private void ctlBtnBrowseLic_Click(object sender, System.EventArgs e)
		{
			if(cmpOpenRTF.ShowDialog(this) == DialogResult.OK)
			{
				ctlTxtLicAgr.Text = cmpOpenRTF.FileName;
			}
		}

		/// <summary>
		/// Only tagged nodes can be dragged, so the untagged "Product" root stays in place. The
		/// node object itself is the drag data, and DragDrop reads it back by the TreeNode type.
		/// </summary>
		private void ctlTVFeat_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			TreeNode tn = (TreeNode)e.Item;
			if(tn.Tag != null)
			{
				ctlTVFeat.DoDragDrop(tn, DragDropEffects.Move);
			}
		}

		/// <summary>
		/// Setting the panel controls fires their CheckedChanged handlers, which write the same
		/// values back to the selected feature, so selecting a node does not change it.
		/// </summary>
		private void ctlTVFeat_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if(e.Node != null && e.Node.Tag != null)
			{
				Feature feature = (Feature)e.Node.Tag;
				ctlChkRequired.Checked = feature.Required;
				ctlRadAll.Checked = feature.All;
				ctlRadFull.Checked = !feature.All;
				cmpCMDelete.Enabled = true;
				cmpCMRename.Enabled = true;
				ctlPanelFeat.Enabled = true;
			}
			else
			{
				// For the root or an empty selection the panel and both menu items are disabled,
				// so there is no Feature to write to.
				ctlPanelFeat.Enabled = false;
				cmpCMDelete.Enabled = false;
				cmpCMRename.Enabled = false;
			}
		}

		private void ctlTVFeat_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			TreeNode node = (TreeNode)e.Data.GetData(typeof(TreeNode));
			Point pt = new Point(e.X, e.Y);
			pt = ctlTVFeat.PointToClient(pt);
			TreeNode nodeatpoint = ctlTVFeat.GetNodeAt(pt);
			// The drop target becomes the selection even when the drop is refused below.
			ctlTVFeat.SelectedNode = nodeatpoint;
			// A feature can only be dropped onto another node when it is not dropped onto itself
			// or into its own subtree, since IsChild rejects that, which prevents cycles. The
			// feature combo box is rebuilt because its order follows the tree.
			if(node != null && nodeatpoint != null && node.Tag is Feature && node.Tag != nodeatpoint.Tag
				&& node != nodeatpoint && !IsChild(nodeatpoint, node.Nodes))
			{
				// The node is removed from its old collection before being added to the new one,
				// because a node can belong to only one collection.
				node.Remove();
				nodeatpoint.Nodes.Add(node);
				ctlTVFeat.ExpandAll();
				PopulateCBFeat(ctlTVFeat.Nodes);
			}
		}

		/// <summary>
		/// Every drag is accepted as a move here, and the filtering happens in DragDrop.
		/// </summary>
		private void ctlTVFeat_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			e.Effect = DragDropEffects.Move;
		}

		/// <summary>
		/// Clearing the selection also fires AfterSelect with no node, which disables the feature
		/// panel and menu items.
		/// </summary>
		private void ctlTVFeat_DragLeave(object sender, System.EventArgs e)
		{
			ctlTVFeat.SelectedNode = null;
		}

		/// <summary>
		/// The node under the cursor is selected while dragging to show the drop target. This fires
		/// AfterSelect on every change of node.
		/// </summary>
		private void ctlTVFeat_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			Point pt = new Point(e.X, e.Y);
			pt = ctlTVFeat.PointToClient(pt);
			TreeNode nodeatpoint = ctlTVFeat.GetNodeAt(pt);
			ctlTVFeat.SelectedNode = nodeatpoint;
		}

		private void ctlTVFeat_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// && binds tighter than ||, so Shift+F10 opens the menu and the Apps key opens it with
			// or without modifiers. The menu opens at the control's top-left corner because there
			// is no mouse position.
			if(e.Shift && e.KeyCode.Equals(Keys.F10) || e.KeyCode.Equals(Keys.Apps)) //Open the popup.
			{
				cmpMnuFeat.Renderer = MainForm.CommandBarManager.Renderer;
				cmpMnuFeat.Show(sender as Control, new Point(0, 0));
			}

			if(e.Modifiers == Keys.None && e.KeyCode == Keys.Insert) //Create a new child feature.
			{
				// Calls the click handler directly. That handler does not check Enabled, so Insert
				// works with nothing or the root selected, and the new feature then goes under
				// "Product".
				cmpCMCreatenewfeature_Click(sender, e);
			}

			if(e.Modifiers == Keys.None && e.KeyCode == Keys.F2) //Rename selected.
			{
				cmpCMRename_Click(sender, e);
			}

			if(e.Modifiers == Keys.None && e.KeyCode == Keys.Delete) //Delete selected.
			{
				cmpCMDelete_Click(sender, e);
			}
		}

		private void ctlTVFeat_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Right-click first selects the node under the cursor so that menu actions apply to
			// it. Clicking empty space selects nothing, which disables Delete and Rename.
			if(e.Button == MouseButtons.Right) //Keep from openning the regular popup menu.
			{
				ctlTVFeat.SelectedNode = ctlTVFeat.GetNodeAt(e.X, e.Y);

				cmpMnuFeat.Renderer = MainForm.CommandBarManager.Renderer;
				cmpMnuFeat.Show(sender as Control, new Point(e.X, e.Y));
			}
		}

		private void cmpCMCreatenewfeature_Click(object sender, System.EventArgs e)
		{
			// Image 1 of cmpILFeat is the feature icon, the same one the designer gives "Program
			// Files".
			TreeNode tn = new TreeNode("New Feature", 1, 1);
			Feature feature = new Feature();
			feature.All = true;
			feature.Required = false;
			feature.ID = featId;
			featId++;
			tn.Tag = feature;
			// With no feature selected, or with the untagged root selected, the new feature goes
			// under "Product" with defaults. Otherwise it becomes a child that inherits its
			// parent's All and Required flags.
			if(ctlTVFeat.SelectedNode == null || ctlTVFeat.SelectedNode.Tag == null)
			{
				ctlTVFeat.Nodes[0].Nodes.Add(tn);
			}
			else
			{
				Feature parent = (Feature)ctlTVFeat.SelectedNode.Tag;
				feature.All = parent.All;
				feature.Required = parent.Required;
				ctlTVFeat.SelectedNode.Nodes.Add(tn);
			}
			ctlTVFeat.ExpandAll();
			// Starts an in-place rename at once. AfterLabelEdit rebuilds the combo again once a
			// name is accepted.
			tn.BeginEdit();
			PopulateCBFeat(ctlTVFeat.Nodes);
		}

		private void cmpCMDelete_Click(object sender, System.EventArgs e)
		{
			// The Enabled test is needed because the Delete key calls this handler without going
			// through the menu.
			if(cmpCMDelete.Enabled && ctlTVFeat.SelectedNode != null && ctlTVFeat.SelectedNode.Tag != null)
			{
				// Feature ID 1 is the one every file falls back to and the one mapped to
				// "ProgFiles", so it cannot be deleted.
				if(((Feature)ctlTVFeat.SelectedNode.Tag).ID == 1)
				{
					Msg.Notify(this, Application.ProductName, "You cannot delete this feature. It is required by ObleNix.");
					return;
				}
				// Files are moved back to feature 1 before the node is removed, because removing
				// it also drops all of its child features.
				ResetFeatureFiles(ctlTVFeat.SelectedNode);
				ctlTVFeat.SelectedNode.Remove();
				ctlTVFeat.ExpandAll();
				PopulateCBFeat(ctlTVFeat.Nodes);
			}
		}

		/// <summary>
		/// Walks the deleted feature's subtree and resets files for each tagged node. For example,
		/// deleting feature 3 with child feature 5 moves files with FeatureID 3 or 5 to feature 1.
		/// </summary>
		private void ResetFeatureFiles(TreeNode featNode)
		{
			ResetFeatureFiles2(((Feature)featNode.Tag).ID, ctlTVFiles.Nodes);
			foreach(TreeNode child in featNode.Nodes)
			{
				if(child.Tag != null)
				{
					ResetFeatureFiles(child);
				}
			}
		}

		/// <summary>
		/// Visits every node of the files tree depth-first and rewrites matching FeatureIDs in
		/// place on the shared File objects.
		/// </summary>
		private void ResetFeatureFiles2(int id, TreeNodeCollection nodes)
		{
			foreach(TreeNode tn in nodes)
			{
				if(tn.Tag is Directory)
				{
					foreach(File file in ((Directory)tn.Tag).Files)
					{
						if(file.FeatureID == id)
						{
							file.FeatureID = 1;
						}
					}
				}
				ResetFeatureFiles2(id, tn.Nodes);
			}
		}

		private void cmpCMRename_Click(object sender, System.EventArgs e)
		{
			// The Enabled test lets F2 do nothing when the root or no node is selected.
			if(cmpCMRename.Enabled && ctlTVFeat.SelectedNode != null && ctlTVFeat.SelectedNode.Tag != null)
			{
				ctlTVFeat.SelectedNode.BeginEdit();
			}
		}

		/// <summary>
		/// The two radio buttons are complementary views of one flag. Both handlers write All, so
		/// either one's event keeps the Feature in step.
		/// </summary>
		private void ctlRadAll_CheckedChanged(object sender, System.EventArgs e)
		{
			if(ctlTVFeat.SelectedNode != null && ctlTVFeat.SelectedNode.Tag != null)
			{
				(ctlTVFeat.SelectedNode.Tag as Feature).All = ctlRadAll.Checked;
			}
		}

		private void ctlRadFull_CheckedChanged(object sender, System.EventArgs e)
		{
			if(ctlTVFeat.SelectedNode != null && ctlTVFeat.SelectedNode.Tag != null)
			{
				(ctlTVFeat.SelectedNode.Tag as Feature).All = !ctlRadFull.Checked;
			}
		}

		private void ctlChkRequired_CheckedChanged(object sender, System.EventArgs e)
		{
			if(ctlTVFeat.SelectedNode != null && ctlTVFeat.SelectedNode.Tag != null)
			{
				(ctlTVFeat.SelectedNode.Tag as Feature).Required = ctlChkRequired.Checked;
			}
		}

		/// <summary>
		/// The untagged "Product" root keeps its label. Only features can be renamed.
		/// </summary>
		private void ctlTVFeat_BeforeLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			if(e.Node.Tag == null)
			{
				e.CancelEdit = true;
			}
		}

		/// <summary>
		/// Runs on every page change. Each tree is expanded when its page is entered so that nodes
		/// added deep in the tree stay visible.
		/// </summary>
		private void WizardPages_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			NETXP.Library.Utility.FixPropertyGridsAndTreeViews(WizardPages.SelectedTab);
			if(WizardPages.SelectedTab == ctlTPFeat)
			{
				ctlTVFeat.ExpandAll();
			}
			if(WizardPages.SelectedTab == ctlTPFiles)
			{
				ctlTVFiles.ExpandAll();
			}
			if(WizardPages.SelectedTab == ctlTPShortcuts)
			{
				ctlTVShortcuts.ExpandAll();
			}
		}

		/// <summary>
		/// Rebuilds the "Add Files To" list in depth-first tree order and tries to keep the
		/// previous selection. If that item is gone, the list falls back to the first entry, which
		/// is the ID 1 feature.
		/// </summary>
		private void PopulateCBFeat(TreeNodeCollection tnc)
		{
			object old = ctlCBFeat.SelectedItem;
			ctlCBFeat.Items.Clear();
			PopulateCBFeat2(tnc);
			try
			{
				// A failed assignment is swallowed, and the index check below supplies the
				// fallback.
				ctlCBFeat.SelectedItem = old;
			}
			catch(Exception)
			{}
			// SelectedIndex is -1 when the previous item was not found or the list was empty
			// before.
			if(ctlCBFeat.SelectedIndex < 0)
			{
				ctlCBFeat.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Parents are added before their children and the untagged root adds nothing. For example,
		/// Product with children Program Files and A, where A has child B, gives Program Files, A,
		/// B.
		/// </summary>
		private void PopulateCBFeat2(TreeNodeCollection tnc)
		{
			foreach(TreeNode tn in tnc)
			{
				if(tn.Tag != null)
				{
					CBFeature cbfeat = new CBFeature();
					cbfeat.Name = tn.Text;
					cbfeat.Feature = (Feature)tn.Tag;
					ctlCBFeat.Items.Add(cbfeat);
				}
				if(tn.Nodes != null)
				{
					PopulateCBFeat2(tn.Nodes);
				}
			}
		}

		private void ctlTVFeat_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			// Label is null when the user leaves the text unchanged or cancels. An empty label is
			// refused, so the old text stays.
			if(e.Label == null || e.Label.Length <= 0)
			{
				e.CancelEdit = true;
			}
			else
			{
				PopulateCBFeat(ctlTVFeat.Nodes);
			}
		}

		/// <summary>
		/// Returns "New Folder 1", "New Folder 2" and so on, picking the first name not already
		/// used by a direct child of the parent. Deeper nodes are not checked.
		/// </summary>
		private string CreateNewFolderName(TreeNode parent)
		{
			string basename = "New Folder";
			int num = 1;
			string name = basename + " " + num.ToString();
			while(GetLabelOwners(name, parent.Nodes, null))
			{
				num++;
				name = basename + " " + num.ToString();
			}
			return name;
		}

		/// <summary>
		/// Same scheme as CreateNewFolderName with the "New Shortcut" base. For example, siblings
		/// "New Shortcut 1" and "New Shortcut 2" give "New Shortcut 3".
		/// </summary>
		private string CreateNewShortcutName(TreeNode parent)
		{
			string basename = "New Shortcut";
			int num = 1;
			string name = basename + " " + num.ToString();
			while(GetLabelOwners(name, parent.Nodes, null))
			{
				num++;
				name = basename + " " + num.ToString();
			}
			return name;
		}

		private void cmpCMNewfolder_Click(object sender, System.EventArgs e)
		{
			// The Enabled test matters because the Insert key calls this handler even when nothing
			// is selected.
			if(cmpCMNewfolder.Enabled)
			{
				// Each new folder gets an empty FileCollection, because PopulateFiles and
				// FindDirectory read Files from every Directory tag.
				Directory dir = new Directory();
				dir.Files = new FileCollection();
				string name = CreateNewFolderName(ctlTVFiles.SelectedNode);
				// Image 1 marks a user folder. It can be renamed, and GetDirNameForImgIdx gives it
				// a hashed identifier.
				TreeNode tn = new TreeNode(name, 1, 1);
				tn.Tag = dir;
				ctlTVFiles.SelectedNode.Nodes.Add(tn);
				ctlTVFiles.ExpandAll();
				tn.BeginEdit();
			}
		}

		private void addSpecialFolder(object sender, System.EventArgs e)
		{
			CommandBarButtonItem cmnd = (CommandBarButtonItem)sender;
			string name = cmnd.Text;
			// The duplicate check searches the whole tree, not just siblings, so each special
			// folder can appear at most once anywhere.
			if(GetLabelOwnersTree(name, ctlTVFiles.Nodes, null))
			{
				Msg.Notify(this, Application.ProductName, "This folder already exists.");
				return;
			}
			Directory dir = new Directory();
			dir.Files = new FileCollection();
			// Image 2 makes the node a special folder. Its text becomes its identifier, and it
			// cannot be renamed.
			TreeNode tn = new TreeNode(name, 2, 2);
			tn.Tag = dir;
			ctlTVFiles.SelectedNode.Nodes.Add(tn);
			ctlTVFiles.ExpandAll();
		}

		private void cmpCMDeletefldr_Click(object sender, System.EventArgs e)
		{
			// Removing the node discards its Directory and every File below it. Shortcuts that
			// point at those files are later skipped, because FindFile returns null for them.
			if(cmpCMDeletefldr.Enabled && Msg.AskIsYes(this, Application.ProductName, "Are you sure you want to delete the selected folder and all files and subfolders it contains?"))
			{
				ctlTVFiles.SelectedNode.Remove();
				ctlTVFiles.ExpandAll();
			}
		}

		private void cmpCMRenamefldr_Click(object sender, System.EventArgs e)
		{
			if(cmpCMRenamefldr.Enabled && ctlTVFiles.SelectedNode != null)
			{
				ctlTVFiles.SelectedNode.BeginEdit();
			}
		}

		private void ctlTVFiles_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			TreeNode tn = (TreeNode)e.Item;
			// The root is recognised by its text "Target Machine" and cannot be dragged.
			if(!tn.Text.Equals("Target Machine"))
			{
				ctlTVFiles.DoDragDrop(tn, DragDropEffects.Move);
			}
		}

		/// <summary>
		/// Replaces every Tag in the given nodes, so it suits only the initial seeding at load,
		/// before any file has been added.
		/// </summary>
		private void PopulateFileCollections(TreeNodeCollection tnc)
		{
			foreach(TreeNode tn in tnc)
			{
				Directory dir = new Directory();
				dir.Files = new FileCollection();
				tn.Tag = dir;
				if(tn.Nodes != null)
				{
					PopulateFileCollections(tn.Nodes);
				}
			}
		}

		/// <summary>
		/// Checks only the given collection, one level deep, with a case-sensitive match. except
		/// lets a node being renamed ignore its own current label.
		/// </summary>
		private bool GetLabelOwners(string label, TreeNodeCollection tnc, TreeNode except)
		{
			foreach(TreeNode tn in tnc)
			{
				if(tn != except && tn.Text.Equals(label))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Depth-first version of GetLabelOwners that stops at the first match anywhere below tnc.
		/// </summary>
		private bool GetLabelOwnersTree(string label, TreeNodeCollection tnc, TreeNode except)
		{
			foreach(TreeNode tn in tnc)
			{
				if(tn != except && tn.Text.Equals(label))
				{
					return true;
				}
				if(tn.Nodes != null)
				{
					if(GetLabelOwnersTree(label, tn.Nodes, except))
					{
						return true;
					}
				}
			}
			return false;
		}

		private void ctlTVFiles_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			// Renaming is refused for the root and for special folders. Names that clash with a
			// sibling are also refused, where the comparison is case-sensitive and excludes the
			// node itself.
			if(e.Node.ImageIndex == 2 || e.Node.ImageIndex <= 0)
			{
				e.CancelEdit = true;
			}
			// When Label is null, Equals never matches, so an unchanged edit passes through.
			if(GetLabelOwners(e.Label, e.Node.Parent.Nodes, e.Node))
			{
				e.CancelEdit = true;
			}
		}

		private void ctlTVFiles_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if(ctlTVFiles.SelectedNode != null)
			{
				// New and special folders can be added under any selected node, including the
				// root.
				cmpCMAddspecialfolder.Enabled = true;
				cmpCMNewfolder.Enabled = true;
				cmpCMRenamefldr.Enabled = true;
				// With the designer tree, "Target Machine" allows neither delete nor rename, and
				// "ProgramFilesFolder" (image 2) can be deleted but not renamed. "Your Company"
				// (image 1) can be deleted and renamed, and "Your Product" (image 3) keeps rename
				// from above but cannot be deleted.
				if(ctlTVFiles.SelectedNode.Text.Equals("Target Machine"))
				{
					cmpCMDeletefldr.Enabled = false;
					cmpCMRenamefldr.Enabled = false;
				}
				else if(ctlTVFiles.SelectedNode.ImageIndex != 3)
				{
					// A folder that DirEditor reports as having a read-only child cannot be
					// deleted.
					if(!Converters.DirEditor.HasReadonlyChild(ctlTVFiles.SelectedNode))
					{
						cmpCMDeletefldr.Enabled = true;
						if(ctlTVFiles.SelectedNode.ImageIndex != 2)
						{
							cmpCMRenamefldr.Enabled = true;
						}
						else
						{
							cmpCMRenamefldr.Enabled = false;
						}
					}
					else
					{
						cmpCMDeletefldr.Enabled = false;
					}
				}
				else
				{
					cmpCMDeletefldr.Enabled = false;
				}
			}
			else
			{
				cmpCMDeletefldr.Enabled = false;
				cmpCMRenamefldr.Enabled = false;
				cmpCMAddspecialfolder.Enabled = false;
				cmpCMNewfolder.Enabled = false;
			}
			// The file list is rebuilt on every selection change, including the changes made while
			// hovering during a drag.
			PopulateFiles();
		}

		private void PopulateFiles()
		{
			// BeginUpdate and EndUpdate keep the list from redrawing for every item added.
			ctlLVFiles.BeginUpdate();
			ctlLVFiles.Items.Clear();
			if(ctlTVFiles.SelectedNode != null)
			{
				Directory dir = (Directory)ctlTVFiles.SelectedNode.Tag;
				foreach(File file in dir.Files)
				{
					// Image 4 of cmpILFiles is the file icon, the same index PopulateTgtTree uses
					// for file leaves.
					ListViewItem lvi = new ListViewItem(file.FileName, 4);
					lvi.Tag = file;
					ctlLVFiles.Items.Add(lvi);
				}
			}
			ctlLVFiles.EndUpdate();
		}

		private void ctlTVFiles_BeforeLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			// Rename permission follows the menu flag worked out in ctlTVFiles_AfterSelect, so the
			// same rules cover F2, the menu and a slow double-click.
			if(!cmpCMRenamefldr.Enabled)
			{
				e.CancelEdit = true;
			}
		}

		/// <summary>
		/// Matches by object identity through Contains and returns the first folder found
		/// depth-first, or null when no folder holds the file.
		/// </summary>
		private Directory FindDirectory(TreeNodeCollection tnc, File file)
		{
			foreach(TreeNode tn in tnc)
			{
				if(((Directory)tn.Tag).Files.Contains(file))
				{
					return (Directory)tn.Tag;
				}
				if(tn.Nodes != null)
				{
					Directory dir = FindDirectory(tn.Nodes, file);
					if(dir != null)
					{
						return dir;
					}
				}
			}
			return null;
		}

		private void ctlTVFiles_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if(e.Data.GetDataPresent(typeof(TreeNode)))
			{
				TreeNode node = (TreeNode)e.Data.GetData(typeof(TreeNode));
				Point pt = new Point(e.X, e.Y);
				pt = ctlTVFiles.PointToClient(pt);
				TreeNode nodeatpoint = ctlTVFiles.GetNodeAt(pt);
				ctlTVFiles.SelectedNode = nodeatpoint;
				// Folder nodes move within the tree under the same cycle check as features. Files
				// dragged from the list move from whichever Directory holds them into the
				// target's, and files the target already holds are skipped.
				if(nodeatpoint != null && node.Tag is Directory && node.Tag != nodeatpoint.Tag
					&& node != nodeatpoint && !IsChild(nodeatpoint, node.Nodes))
				{

					node.Remove();
					nodeatpoint.Nodes.Add(node);
					ctlTVFiles.ExpandAll();
				}
			}
			else if(e.Data.GetDataPresent(typeof(ListViewItem[])))
			{
				ListViewItem[] files = (ListViewItem[])e.Data.GetData(typeof(ListViewItem[]));
				Point pt = new Point(e.X, e.Y);
				pt = ctlTVFiles.PointToClient(pt);
				TreeNode nodeatpoint = ctlTVFiles.GetNodeAt(pt);
				ctlTVFiles.SelectedNode = nodeatpoint;
				foreach(ListViewItem lvi in files)
				{
					File file = (File)lvi.Tag;
					// Nothing is moved when the drop lands on empty space or on the folder that
					// already holds the file.
					if(nodeatpoint != null && !((Directory)nodeatpoint.Tag).Files.Contains(file))
					{
						// The source folder is found by search because the dragged items carry
						// only the File, not its folder.
						Directory dir = FindDirectory(ctlTVFiles.Nodes, file);
						dir.Files.Remove(file);
						((Directory)nodeatpoint.Tag).Files.Add(file);
					}
				}
				// Shows the target folder's contents, since the drop target was just made the
				// selection.
				PopulateFiles();
			}
			else if(e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				Point pt = new Point(e.X, e.Y);
				pt = ctlTVFiles.PointToClient(pt);
				TreeNode nodeatpoint = ctlTVFiles.GetNodeAt(pt);
				ctlTVFiles.SelectedNode = nodeatpoint;
				object dataObj = e.Data.GetData(DataFormats.FileDrop); 
				// Explorer drops arrive as an array of full paths, mixing files and folders.
				string[] filesAndFolders = ( string [] )dataObj;
				if(nodeatpoint != null)
				{
					// AddFilesAndFolders adds under SelectedNode, which was set to the drop target
					// just above.
					AddFilesAndFolders(filesAndFolders);
				}
			}
		}

		/// <summary>
		/// Searches the whole subtree under tnc. For example, dragging A onto A's grandchild
		/// returns true, and the drop is refused.
		/// </summary>
		private bool IsChild(TreeNode tn, TreeNodeCollection tnc)
		{
			foreach(TreeNode n in tnc)
			{
				if(tn == n)
				{
					return true;
				}
				if(n.Nodes != null)
				{
					if(IsChild(tn, n.Nodes))
					{
						return true;
					}
				}
			}
			return false;
		}

		private void ctlTVFiles_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Every drag is accepted as a move here, and DragDrop decides from the data type what
			// actually happens.
			e.Effect = DragDropEffects.Move;
		}

		private void ctlTVFiles_DragLeave(object sender, System.EventArgs e)
		{
			// Clears the selection, which fires AfterSelect and empties the file list and the
			// folder menu flags.
			ctlTVFiles.SelectedNode = null;
		}

		/// <summary>
		/// Selecting the hovered node shows the drop target and repaints the file list for it as
		/// the cursor moves.
		/// </summary>
		private void ctlTVFiles_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			Point pt = new Point(e.X, e.Y);
			pt = ctlTVFiles.PointToClient(pt);
			TreeNode nodeatpoint = ctlTVFiles.GetNodeAt(pt);
			ctlTVFiles.SelectedNode = nodeatpoint;
		}

		private void ctlTVFiles_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Same key handling as the feature tree: Shift+F10, or the Apps key with any
			// modifiers, opens the folder menu at the control's top-left corner.
			if(e.Shift && e.KeyCode.Equals(Keys.F10) || e.KeyCode.Equals(Keys.Apps)) //Open the popup.
			{
				cmpMnuFolders.Renderer = MainForm.CommandBarManager.Renderer;
				cmpMnuFolders.Show(sender as Control, new Point(0, 0));
			}

			if(e.Modifiers == Keys.None && e.KeyCode == Keys.F2) //Rename selected.
			{
				cmpCMRenamefldr_Click(sender, e);
			}

			if(e.Modifiers == Keys.None && e.KeyCode == Keys.Delete) //Delete selected.
			{
				cmpCMDeletefldr_Click(sender, e);
			}

			// Insert creates a folder under the selection. The handler's Enabled test stops it
			// when nothing is selected.
			if(e.Modifiers == Keys.None && e.KeyCode == Keys.Insert) //Create new.
			{
				cmpCMNewfolder_Click(sender, e);
			}
		}

		private void ctlTVFiles_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right) //Keep from openning the regular popup menu.
			{
				ctlTVFiles.SelectedNode = ctlTVFiles.GetNodeAt(e.X, e.Y);
				// AfterSelect is called explicitly so the menu flags match the clicked node even
				// when the selection did not change and no event fired.
				ctlTVFiles_AfterSelect(ctlTVFiles, new TreeViewEventArgs(ctlTVFiles.SelectedNode));

				cmpMnuFolders.Renderer = MainForm.CommandBarManager.Renderer;
				cmpMnuFolders.Show(sender as Control, new Point(e.X, e.Y));
			}
		}

		/// <summary>
		/// Delete is available only while at least one file is selected.
		/// </summary>
		private void ctlLVFiles_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(ctlLVFiles.SelectedItems != null && ctlLVFiles.SelectedItems.Count > 0)
			{
				cmpCMDelfile.Enabled = true;
			}
			else
			{
				cmpCMDelfile.Enabled = false;
			}
		}

		private void ctlLVFiles_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			// The selection is copied into a ListViewItem array because the files tree's DragDrop
			// checks for exactly that type.
			ListViewItem[] files = new ListViewItem[(sender as ListView).SelectedItems.Count];
			int i = 0;
			foreach(ListViewItem lvi in (sender as ListView).SelectedItems)
			{
				files[i] = lvi;
				i++;
			}
			(sender as ListView).DoDragDrop(files, DragDropEffects.Move);
		}

		/// <summary>
		/// Recursively mirrors a folder on disk as tree nodes. Every file is mapped to the node it
		/// will be placed under. Hashtable.Add throws if the same path shows up twice in one drop.
		/// </summary>
		private void AddPaths(System.Collections.Hashtable paths, string[] files, string[] folders, TreeNode parent)
		{
			foreach(string file in files)
			{
				paths.Add(file, parent);
			}
			foreach(string folder in folders)
			{
				// Each disk folder becomes an image 1 user folder named after the folder, with an
				// empty FileCollection ready for AddFiles.
				TreeNode node = new TreeNode(Path.GetFileName(folder), 1, 1);
				Directory dir = new Directory();
				dir.Files = new FileCollection();
				node.Tag = dir;
				parent.Nodes.Add(node);
				// Reads the disk at drop time. Later changes on disk are not reflected in the
				// tree.
				string[] f = System.IO.Directory.GetFiles(folder);
				string[] d = System.IO.Directory.GetDirectories(folder);
				AddPaths(paths, f, d, node);
			}
		}

		/// <summary>
		/// Works in two phases. First it builds folder nodes and maps every file path to its target
		/// node, then AddFiles turns each mapped path into a File.
		/// </summary>
		private void AddFilesAndFolders(string[] filesAndFolders)
		{
			System.Collections.Hashtable paths = new System.Collections.Hashtable();
			foreach(string fldr in filesAndFolders)
			{
				// GetAttributes throws for a path that no longer exists.
				if((System.IO.File.GetAttributes(fldr) & FileAttributes.Directory) == FileAttributes.Directory)
				{
					TreeNode node = new TreeNode(Path.GetFileName(fldr), 1, 1);
					Directory dir = new Directory();
					dir.Files = new FileCollection();
					node.Tag = dir;
					ctlTVFiles.SelectedNode.Nodes.Add(node);
					string[] files = System.IO.Directory.GetFiles(fldr);
					string[] dirs = System.IO.Directory.GetDirectories(fldr);
					AddPaths(paths, files, dirs, node);
				}
				else
				{
					// Loose files land in the currently selected folder.
					paths.Add(fldr, ctlTVFiles.SelectedNode);
				}
			}
			if(paths.Count > 0)
			{
				AddFiles(paths);
			}
		}

		private void ctlLVFiles_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Only drops from outside are handled here. Item drags within the list are ignored.
			if(e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				object dataObj = e.Data.GetData(DataFormats.FileDrop); 
				string[] filesAndFolders = ( string [] )dataObj;
				AddFilesAndFolders(filesAndFolders);
			}
		}

		private void ctlLVFiles_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if(e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				// Copy is shown for Explorer drops, and any other data is refused at the list.
				e.Effect = DragDropEffects.Copy;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		private void ctlLVFiles_GiveFeedback(object sender, System.Windows.Forms.GiveFeedbackEventArgs e)
		{
			// Keeps the standard move and copy cursors while dragging from the list.
			e.UseDefaultCursors = true;
		}

		private void ctlLVFiles_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.Shift && e.KeyCode.Equals(Keys.F10) || e.KeyCode.Equals(Keys.Apps)) //Open the popup.
			{
				cmpMnuFiles.Renderer = MainForm.CommandBarManager.Renderer;
				cmpMnuFiles.Show(sender as Control, new Point(0, 0));
			}

			if(e.Modifiers == Keys.None && e.KeyCode == Keys.Delete) //Delete selected.
			{
				cmpCMDelfile_Click(sender, e);
			}
		}

		private void ctlLVFiles_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right) //Keep from openning the regular popup menu.
			{
				cmpMnuFiles.Renderer = MainForm.CommandBarManager.Renderer;
				cmpMnuFiles.Show(sender as Control, new Point(e.X, e.Y));
			}
		}

		private void ctlBtnLaunchExplorer_Click(object sender, System.EventArgs e)
		{
			//Launch Windows Explorer in the current directory.
			Process.Start(Environment.CurrentDirectory);
		}

		private void AddFiles(string[] files)
		{
			System.Collections.Hashtable filesHT = new System.Collections.Hashtable();
			foreach(string f in files)
			{
				// All paths map to the selected folder. A path listed twice makes Hashtable.Add
				// throw.
				filesHT.Add(f, ctlTVFiles.SelectedNode);
			}
			AddFiles(filesHT);
		}

		private void AddFiles(System.Collections.Hashtable filesHT)
		{
			// An empty batch returns before the list is repainted.
			if(filesHT.Count <= 0)
			{
				return;
			}
			// Hashtable key order is unspecified, so file IDs within one batch do not follow the
			// order in which the files were picked.
			foreach(object o in filesHT.Keys)
			{
				string f = o.ToString();
				File file = new File();
				file.ID = fileId;
				// Every file in one batch goes to the feature selected in "Add Files To" at the
				// moment it is added.
				file.FeatureID = ((CBFeature)ctlCBFeat.SelectedItem).Feature.ID;
				file.FileName = Path.GetFileName(f);
				file.SourcePath = f;
				fileId++;
				// The value is the folder node chosen for this path in AddFilesAndFolders or
				// AddFiles(string[]).
				TreeNode tn = (TreeNode)filesHT[o];
				Directory dir = (Directory)tn.Tag;
				foreach(File aFile in dir.Files)
				{
					// Name clashes inside a folder, ignoring case, are resolved by adding
					// "Duplicate_" in front until no existing file matches. Example: adding a.txt
					// twice gives a.txt and Duplicate_a.txt.
					while(aFile.FileName.ToLower().Equals(file.FileName.ToLower()))
					{
						file.FileName = "Duplicate_" + file.FileName;
					}
				}
				// The File joins the folder's collection. From here it is found by identity in
				// FindDirectory and by ID in FindFile.
				dir.Files.Add(file);
			}
			// Only the selected folder is shown afterwards. Files placed into folders created from
			// a dropped tree appear once those folders are selected.
			PopulateFiles();
		}

		private void ctlBtnAddFiles_Click(object sender, System.EventArgs e)
		{
			if(cmpAddFiles.ShowDialog(this) == DialogResult.OK)
			{
				AddFiles(cmpAddFiles.FileNames);
			}
		}

		private void ctlBtnAddFolders_Click(object sender, System.EventArgs e)
		{
			if(cmpAddFolders.ShowDialog(this) == DialogResult.OK)
			{
				// The path is checked again before it is handed to AddFilesAndFolders.
				if(System.IO.Directory.Exists(cmpAddFolders.SelectedPath))
				{
					string[] fldrs = new string[1];
					fldrs[0] = cmpAddFolders.SelectedPath;
					AddFilesAndFolders(fldrs);
				}
			}
		}

		private void cmpCMAddfiles_Click(object sender, System.EventArgs e)
		{
			// Shares the file dialog path with the Add Files button.
			ctlBtnAddFiles_Click(sender, e);
		}

		private void cmpCMDelfile_Click(object sender, System.EventArgs e)
		{
			if(cmpCMDelfile.Enabled)
			{
				// Answering No leaves both the folders and the list untouched.
				if(!Msg.AskIsYes(this, Application.ProductName, "Are you sure you want to delete all selected files?"))
				{
					return;
				}
				foreach(ListViewItem lvi in ctlLVFiles.SelectedItems)
				{
					// Each file is removed from whichever Directory holds it, found by identity
					// search, and then its list item is removed.
					FindDirectory(ctlTVFiles.Nodes, (File)lvi.Tag).Files.Remove((File)lvi.Tag);
					lvi.Remove();
				}
			}
		}

		private void cmpCMNewfldr_Click(object sender, System.EventArgs e)
		{
			// Folders can be created only under untagged nodes, so never under a shortcut.
			if(ctlTVShortcuts.SelectedNode != null && ctlTVShortcuts.SelectedNode.Tag == null)
			{
				// Image 1 with no Tag makes the node a user folder for the shortcut AfterSelect
				// and for GetDirNameForImgIdxShc.
				TreeNode tn = new TreeNode(CreateNewFolderName(ctlTVShortcuts.SelectedNode), 1, 1);
				ctlTVShortcuts.SelectedNode.Nodes.Add(tn);
				ctlTVShortcuts.ExpandAll();
				tn.BeginEdit();
			}
		}

		/// <summary>
		/// Copies the files tree into the target picker, adding file leaves (image 4) under each
		/// folder. The file whose ID matches fileID is preselected. Passing 0 preselects nothing,
		/// because file IDs start at 1.
		/// </summary>
		private void PopulateTgtTree(TreeNodeCollection tncSrc, TreeNodeCollection tncDst, int fileID, TreeView tv)
		{
			foreach(TreeNode tn in tncSrc)
			{
				TreeNode tnSrc = new TreeNode(tn.Text, tn.ImageIndex, tn.SelectedImageIndex);
				// The copies share the original Tag objects, so the File read from the picker is
				// the same object that lives in the files tree.
				tnSrc.Tag = tn.Tag;
				if(tn.Nodes != null)
				{
					PopulateTgtTree(tn.Nodes, tnSrc.Nodes, fileID, tv);
				}
				TreeNode selected = null;
				Directory dir = (Directory)tn.Tag;
				foreach(File file in dir.Files)
				{
					TreeNode tnFile = new TreeNode(file.FileName, 4, 4);
					tnFile.Tag = file;
					tnSrc.Nodes.Add(tnFile);
					if(file.ID == fileID)
					{
						selected = tnFile;
					}
				}
				// Child folders are added to the copy before the file leaves, so in the picker
				// each folder's subfolders are listed above its files.
				tncDst.Add(tnSrc);
				if(selected != null)
				{
					// The selection is set only after the node is in the destination tree.
					tv.SelectedNode = selected;
				}
			}
		}

		private void cmpCMNewshc_Click(object sender, System.EventArgs e)
		{
			if(ctlTVShortcuts.SelectedNode != null && ctlTVShortcuts.SelectedNode.Tag == null)
			{
				// Image 5 marks a shortcut. CreateShortcutTree skips it as a directory because its
				// index is not below 4.
				TreeNode tn = new TreeNode(CreateNewShortcutName(ctlTVShortcuts.SelectedNode), 5, 5);
				Shortcut sc = new Shortcut();
				MSITarget tgt = new MSITarget();
				// Passing 0 leaves the picker with nothing preselected, since no file has ID 0.
				PopulateTgtTree(ctlTVFiles.Nodes, tgt.ctlTreeView.Nodes, 0, tgt.ctlTreeView);
				// Cancelling the picker discards the new node, so no shortcut is created without a
				// target.
				if(tgt.ShowDialog(this) == DialogResult.OK)
				{
					// The picker's selected node is cast to File, so a folder left selected when
					// OK is pressed fails here.
					int fileID = ((File)tgt.ctlTreeView.SelectedNode.Tag).ID;
					sc.FileID = fileID;
					// Giving the node a Shortcut tag is what turns it from a folder into a
					// shortcut for every other handler.
					tn.Tag = sc;
					ctlTVShortcuts.SelectedNode.Nodes.Add(tn);
					ctlTVShortcuts.ExpandAll();
					tn.BeginEdit();
				}
			}
		}

		private void cmpCMDelshc_Click(object sender, System.EventArgs e)
		{
			// The Enabled flag blocks deletion of the four built-in folders, and removing a node
			// drops any shortcuts below it.
			if(cmpCMDelshc.Enabled && Msg.AskIsYes(this, Application.ProductName, "Are you sure you want to delete the selected item and all its sub-items?"))
			{
				ctlTVShortcuts.SelectedNode.Remove();
				ctlTVShortcuts.ExpandAll();
			}
		}

		private void cmpCMRenshc_Click(object sender, System.EventArgs e)
		{
			// The Enabled test keeps F2 from renaming the built-in folders.
			if(cmpCMRenshc.Enabled && ctlTVShortcuts.SelectedNode != null)
			{
				ctlTVShortcuts.SelectedNode.BeginEdit();
			}
		}

		private void cmpCMChangetarget_Click(object sender, System.EventArgs e)
		{
			if(ctlTVShortcuts.SelectedNode != null && ctlTVShortcuts.SelectedNode.Tag != null)
			{
				Shortcut sc = (Shortcut)ctlTVShortcuts.SelectedNode.Tag;
				MSITarget tgt = new MSITarget();
				// The current target is passed so the picker opens with that file selected.
				PopulateTgtTree(ctlTVFiles.Nodes, tgt.ctlTreeView.Nodes, sc.FileID, tgt.ctlTreeView);
				if(tgt.ShowDialog(this) == DialogResult.OK)
				{
					int fileID = ((File)tgt.ctlTreeView.SelectedNode.Tag).ID;
					// Only the FileID changes, and the shortcut keeps its name and place.
					sc.FileID = fileID;
					ctlTVShortcuts.ExpandAll();
				}
			}
		}

		private void ctlTVShortcuts_BeforeLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			// Stops editing before it starts for the four built-in folders, matching the check in
			// AfterLabelEdit.
			if(e.Node.ImageIndex == 3)
			{
				e.CancelEdit = true;
			}
		}

		private void ctlTVShortcuts_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			// The four built-in shortcut folders (image 3) cannot be renamed, because their text
			// decides the folder property in GetDirNameForImgIdxShc.
			if(e.Node.ImageIndex == 3)
			{
				e.CancelEdit = true;
			}
			// Names must be unique among siblings, with a case-sensitive comparison that excludes
			// the node itself.
			if(GetLabelOwners(e.Label, e.Node.Parent.Nodes, e.Node))
			{
				e.CancelEdit = true;
			}
		}

		private void ctlTVShortcuts_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if(ctlTVShortcuts.SelectedNode != null)
			{
				// Folders, which have no Tag, can take new subfolders and shortcuts but have no
				// target to change. Shortcuts allow only change target, rename and delete.
				if(ctlTVShortcuts.SelectedNode.Tag == null)
				{
					cmpCMNewfldr.Enabled = true;
					cmpCMNewshc.Enabled = true;
					cmpCMChangetarget.Enabled = false;
					// The built-in folders (image 3) can hold items but cannot be renamed or
					// deleted.
					if(ctlTVShortcuts.SelectedNode.ImageIndex == 3)
					{
						cmpCMRenshc.Enabled = false;
						cmpCMDelshc.Enabled = false;
					}
					else
					{
						cmpCMRenshc.Enabled = true;
						cmpCMDelshc.Enabled = true;
					}
				}
				else
				{
					cmpCMNewfldr.Enabled = false;
					cmpCMNewshc.Enabled = false;
					cmpCMChangetarget.Enabled = true;
					cmpCMRenshc.Enabled = true;
					cmpCMDelshc.Enabled = true;
				}
			}
			else
			{
				cmpCMNewfldr.Enabled = false;
				cmpCMNewshc.Enabled = false;
				cmpCMChangetarget.Enabled = false;
				cmpCMRenshc.Enabled = false;
				cmpCMDelshc.Enabled = false;
			}
		}

		private void ctlTVShortcuts_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Same key handling as the other trees. There is no Insert shortcut here, since the
			// folder and shortcut items have no Shortcut key set.
			if(e.Shift && e.KeyCode.Equals(Keys.F10) || e.KeyCode.Equals(Keys.Apps)) //Open the popup.
			{
				cmpMnuShortcuts.Renderer = MainForm.CommandBarManager.Renderer;
				cmpMnuShortcuts.Show(sender as Control, new Point(0, 0));
			}

			if(e.Modifiers == Keys.None && e.KeyCode == Keys.F2) //Rename selected.
			{
				cmpCMRenshc_Click(sender, e);
			}

			if(e.Modifiers == Keys.None && e.KeyCode == Keys.Delete) //Delete selected.
			{
				cmpCMDelshc_Click(sender, e);
			}
		}

		private void ctlTVShortcuts_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right) //Keep from openning the regular popup menu.
			{
				// Right-click selects the node under the cursor and refreshes the menu flags
				// explicitly before the menu opens.
				ctlTVShortcuts.SelectedNode = ctlTVShortcuts.GetNodeAt(e.X, e.Y);
				ctlTVShortcuts_AfterSelect(ctlTVShortcuts, new TreeViewEventArgs(ctlTVShortcuts.SelectedNode));

				cmpMnuShortcuts.Renderer = MainForm.CommandBarManager.Renderer;
				cmpMnuShortcuts.Show(sender as Control, new Point(e.X, e.Y));
			}
		}

		/// <summary>
		/// Depth-first walk that adds one Feature row per tagged node. The untagged root "Product"
		/// node adds no row of its own, and its direct children get a null parent.
		/// </summary>
		private void CreateFeatureTree(TreeNodeCollection nodes)
		{
			foreach(TreeNode tn in nodes)
			{
				if(tn.Tag != null)
				{
					// Feature ID 1 is always written as "ProgFiles", and every other feature as
					// "Feature" plus its ID. Shortcut rows and FeatureComponents rows use the same
					// mapping, so all three must stay in step. The display column is Index*2+1,
					// which gives siblings at positions 0, 1, 2 the values 1, 3, 5. All features
					// get level 1+2=3 and full-install-only features get 1000. Required features
					// get 16, and all others get 0.
					Project.Tables["Feature"].Rows.Add(new object[] {
																				((Feature)tn.Tag).ID == 1 ? "ProgFiles" : "Feature" + ((Feature)tn.Tag).ID.ToString(),
																				tn.Parent.Tag == null ? null : "Feature" + ((Feature)tn.Parent.Tag).ID.ToString(),
																				tn.Text,
																				null,
																				tn.Index * 2 + 1,
																				((Feature)tn.Tag).All ? 1+2 : 1000,
																				"INSTALLDIR",
																				((Feature)tn.Tag).Required ? 16 : 0
																		   });
				}
				// Recursion runs after the node's own row is added, so each parent's row is added
				// before its children's rows.
				if(tn.Nodes != null)
				{
					CreateFeatureTree(tn.Nodes);
				}
			}
		}

		/// <summary>
		/// Maps a files-tree node to its directory identifier by image index. 0 or lower gives
		/// TARGETDIR. 1 (a user folder) gives a short ID plus the node's hash code, so folders with
		/// the same name stay unique. 2 (a special folder) gives its own text. 3 (the product
		/// folder) gives INSTALLDIR. A null node gives null, which means no parent.
		/// </summary>
		private string GetDirNameForImgIdx(TreeNode tn)
		{
			if(tn == null)
			{
				return null;
			}
			if(tn.ImageIndex <= 0)
			{
				return "TARGETDIR";
			}
			if(tn.ImageIndex == 1)
			{
				// The hash code belongs to this TreeNode instance, so a folder's identifier is
				// only stable within one run. Identifiers from different runs will not match.
				return Library.Utility.CreateDirIDShort(tn.Text) + "_" + ((uint)tn.GetHashCode()).ToString();
			}
			if(tn.ImageIndex == 2)
			{
				// A special folder's text is its identifier, so "ProgramFilesFolder" maps to
				// itself. In the default tree, "Your Product" (image 3) then sits under the hashed
				// identifier of "Your Company".
				return tn.Text;
			}
			if(tn.ImageIndex == 3)
			{
				//Create a new folder for the application.	
				return "INSTALLDIR";
			}
			// Any other image index uses the label as the identifier.
			return tn.Text;
		}

		/// <summary>
		/// Shortcut-tree version of GetDirNameForImgIdx. Here a null parent maps to TARGETDIR, and
		/// the four built-in shortcut folders (image 3) map to standard folder properties by their
		/// display text. Renaming those nodes would fall through to the raw text, which is why
		/// their label edits are blocked.
		/// </summary>
		private string GetDirNameForImgIdxShc(TreeNode tn)
		{
			if(tn == null)
			{
				return "TARGETDIR";
			}
			if(tn.ImageIndex == 1)
			{
				// User shortcut folders get the same hashed identifier scheme as user folders in
				// the files tree.
				return Library.Utility.CreateDirIDShort(tn.Text) + "_" + ((uint)tn.GetHashCode()).ToString();
			}
			if(tn.ImageIndex == 3)
			{
				switch(tn.Text)
				{
					case "Desktop":
						return "DesktopFolder";
					case "Start Menu":
						return "StartMenuFolder";
					case "Programs Folder":
						return "ProgramMenuFolder";
					case "Startup":
						return "StartupFolder";
				}
			}
			// Also reached for image 3 nodes whose text matches none of the four cases.
			return tn.Text;
		}

		/// <summary>
		/// Builds the directory record saved through DirEditor. The root uses SourceDir for both
		/// names. A special folder takes its source name from GetSpecialDirName and has no target
		/// name. A user folder uses its label for both names.
		/// </summary>
		private Converters.ObjDir GetDir(TreeNode tn)
		{
			Converters.ObjDir dir = new Converters.ObjDir();
			dir.Identifier = GetDirNameForImgIdx(tn);
			dir.Parent = GetDirNameForImgIdx(tn.Parent);
			if(tn.ImageIndex <= 0)
			{
				dir.SourceName = "SourceDir";
				dir.TargetName = "SourceDir";
			}
			else if(tn.ImageIndex == 2)
			{
				dir.SourceName = Library.Utility.GetSpecialDirName(tn.Text);
				dir.TargetName = null;
			}
			else
			{
				dir.SourceName = tn.Text;
				dir.TargetName = tn.Text;
			}
			return dir;
		}

		/// <summary>
		/// For the built-in folders the mapped identifier, not the display text, is what
		/// GetSpecialDirName receives. For example, "Desktop" goes in as "DesktopFolder".
		/// </summary>
		private Converters.ObjDir GetDirShc(TreeNode tn)
		{
			Converters.ObjDir dir = new Converters.ObjDir();
			dir.Identifier = GetDirNameForImgIdxShc(tn);
			dir.Parent = GetDirNameForImgIdxShc(tn.Parent);
			if(tn.ImageIndex == 3)
			{
				// Built-in folders get no target name, the same way GetDir treats special folders.
				dir.SourceName = Library.Utility.GetSpecialDirName(dir.Identifier);
				dir.TargetName = null;
			}
			else
			{
				dir.SourceName = tn.Text;
				dir.TargetName = tn.Text;
			}
			return dir;
		}

		/// <summary>
		/// Searches every folder node (image index below 4 with a Directory tag) for a file with
		/// this ID, depth-first, and returns the first match or null.
		/// </summary>
		private File FindFile(int id, TreeNodeCollection nodes)
		{
			foreach(TreeNode tn in nodes)
			{
				// Image 4 or above and untagged nodes hold no Directory, so they are skipped but
				// still searched below.
				if(tn.ImageIndex < 4 && tn.Tag != null)
				{
					Directory dir = (Directory)tn.Tag;
					foreach(File file in dir.Files)
					{
						if(file.ID == id)
						{
							return file;
						}
					}
				}
				if(tn.Nodes != null)
				{
					File file2 = FindFile(id, tn.Nodes);
					if(file2 != null)
					{
						return file2;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Writes one Directory row per shortcut-tree folder, then one Shortcut row for each
		/// Shortcut-tagged child of an untagged folder. Shortcut nodes use image 5, so the image
		/// index below 4 check keeps them from being written as directories.
		/// </summary>
		private void CreateShortcutTree(TreeNodeCollection nodes, ref int idCnt)
		{
			foreach(TreeNode tn in nodes)
			{
				if(tn.ImageIndex < 4) //Only create these when necessary.
				{
					// The four top nodes have no parent, so their rows get TARGETDIR as parent.
					// For example "Desktop" gives DesktopFolder, TARGETDIR, ".".
					Project.Tables["Directory"].Rows.Add(new object[] {
																			   GetDirNameForImgIdxShc(tn),
																			   GetDirNameForImgIdxShc(tn.Parent),
																			   "." });

					Converters.ObjDir dir = GetDirShc(tn);
					// Saved under the same identifier used in the Directory row.
					Converters.DirEditor.SaveDir(GetDirNameForImgIdxShc(tn), dir);

					if(tn.Tag == null)
					{
						foreach(TreeNode tn2 in tn.Nodes)
						{
							// Only direct children are checked here. Shortcuts in deeper folders
							// are handled when the recursion reaches their folder.
							if(tn2.Tag != null && tn2.Tag is Shortcut)
							{
								// idCnt is passed by ref so numbering continues across recursive
								// calls and does not restart in each folder.
								string name = idCnt.ToString();
								Shortcut shc = (Shortcut)tn2.Tag;
								// The target file is looked up by ID in the files tree. The
								// component and feature written must match the values
								// CreateDirectoryTree wrote for that file.
								File file = FindFile(shc.FileID, ctlTVFiles.Nodes);
								if(file == null)
								{
									// Shortcuts whose target file was deleted are skipped, and
									// they use no number.
									continue;
								}
								// Must match the key that CreateDirectoryTree built for the same
								// file, or the component name would point at nothing.
								string fileID = Library.Utility.CreateFileID(file.SourcePath) + "_" + file.ID.ToString();
								Project.Tables["Shortcut"].Rows.Add(new object[] {
																						  "Shortcut" + name,
																						  GetDirNameForImgIdxShc(tn),
																						  Library.Utility.FormatFilenameNoPath(tn2.Text), 
																						  "C_" + fileID,
																						  file.FeatureID == 1 ? "ProgFiles" : "Feature" + file.FeatureID.ToString(),
																						  null,
																						  null,
																						  null,
																						  null,
																						  null,
																						  null,
																						  null });
								idCnt++;
							}
						}
					}
				}
				if(tn.Nodes != null)
				{
					CreateShortcutTree(tn.Nodes, ref idCnt);
				}
			}
		}

		/// <summary>
		/// Depth-first walk over the files tree. Each folder node adds a Directory row, and each
		/// file adds a Component, FeatureComponents, File and ASFileSrc row, plus a Font row for a
		/// .ttf. The root (image index 0 or lower) gets "SourceDir" as its default directory and
		/// has no directory entry saved. Every other folder gets ".".
		/// </summary>
		private void CreateDirectoryTree(TreeNodeCollection nodes)
		{
			foreach(TreeNode tn in nodes)
			{
				if(tn.ImageIndex < 4) //Only create these when necessary.
				{
					// Every folder node gets a row. The root's DefaultDir is "SourceDir" and every
					// other folder's is ".".
					Project.Tables["Directory"].Rows.Add(new object[] {
																			   GetDirNameForImgIdx(tn),
																			   GetDirNameForImgIdx(tn.Parent),
																			   tn.ImageIndex <= 0 ? "SourceDir" : "." });

					// The root has no directory record, so only folders below it are saved through
					// DirEditor.
					if(tn.ImageIndex > 0)
					{
						Converters.ObjDir dir = GetDir(tn);
						Converters.DirEditor.SaveDir(GetDirNameForImgIdx(tn), dir);
					}

					if(tn.Tag != null)
					{
						Directory dir = (Directory)tn.Tag;
						foreach(File file in dir.Files)
						{
							// The file key is the ID created from the source path plus "_" and the
							// wizard's running file ID. The ID suffix keeps two identical source
							// paths added twice from colliding. The component name is "C_" plus
							// that key, and CreateShortcutTree rebuilds the same component name to
							// point its shortcuts at this component.
							string fileID = Library.Utility.CreateFileID(file.SourcePath) + "_" + file.ID.ToString();
							string compName = "C_" + fileID;
							string feature = file.FeatureID == 1 ? "ProgFiles" : "Feature" + file.FeatureID.ToString();

							// Each component gets a new GUID from UuidCreate. It is written in
							// brace format and upper case, for example "{0A1B...}".
							NETXP.Win32.API.GUID id = new NETXP.Win32.API.GUID();
							// UuidCreate fills the Win32 GUID struct, which is then rebuilt as a
							// .NET Guid from its four fields for formatting.
							NETXP.Win32.API.UuidCreate(ref id);
							Guid guid = new Guid(id.Data1, id.Data2, id.Data3, id.Data4);
							// The directory column uses the same identifier as this folder's
							// Directory row, which ties the component to its folder.
							Project.Tables["Component"].Rows.Add(new object[] {
																					   compName,
																					   guid.ToString("B").ToUpper(),
																					   GetDirNameForImgIdx(tn),
																					   2,
																					   null,
																					   fileID });
							// One component per file, so each file maps to its feature through
							// exactly one FeatureComponents row.
							Project.Tables["FeatureComponents"].Rows.Add(new object[] {
																							  feature,
																							  compName });

							// The sequence comes from GetMaxSequence on the current project, which
							// is why CurrentProject was switched first.
							int seq = Library.Utility.GetMaxSequence();

							Project.Tables["File"].Rows.Add(new object[] {
																				  fileID,
																				  compName,
																				  Library.Utility.FormatFilename(file.SourcePath, Library.Utility.GetOtherFiles(fileID, GetDirNameForImgIdx(tn), Project)),
																				  0,
																				  null,
																				  null,
																				  0x200,
																				  seq });

							Project.Tables["ASFileSrc"].Rows.Add(new object[] {
																					  fileID,
																					  Library.Utility.AutoCreatePathVar(file.SourcePath),
																					  Path.GetFileName(file.SourcePath) });

							// The extension check ignores case, so .TTF and .ttf both add a Font
							// row.
							if(file.SourcePath.ToLower().EndsWith(".ttf"))
							{
								Project.Tables["Font"].Rows.Add(new object[] { fileID, null });
							}
						}
					}
				}
				if(tn.Nodes != null)
				{
					CreateDirectoryTree(tn.Nodes);
				}
			}
		}

		/// <summary>
		/// Runs only once the dialog has closed with OK, and it changes the project in this order:
		/// properties, icon, language strings, UI flags, features, directories and files,
		/// shortcuts, build configurations. Library.Utility.CurrentProject points at Project for
		/// the whole run and is put back on both the success path and the failure path. Any
		/// exception ends the run at that step, so steps already done stay in the project.
		/// </summary>
		private void DoAllTheNastyBatchJobs()
		{
			// The progress window cannot be cancelled because the run has no way to stop part-way.
			Cylerio.Support.Progress wait = new Cylerio.Support.Progress();
			wait.CancelButton.Enabled = false;
			wait.Text = "Please Wait";
			wait.Show();
			wait.Refresh();

			wait.ProgressBar.Value = 0;
			wait.ProgressBar.Refresh();
			wait.Status.Text = "Creating project...";
			wait.Status.Refresh();

			// The caller's current project is saved so that both exit paths can put it back.
			DataSet curProj = Library.Utility.CurrentProject;
			// The Library.Utility helpers called below (GetMaxSequence, GetOtherFiles,
			// RefreshFiles, GetLCIDs, SetDefaultLCID) act on CurrentProject, so it has to point at
			// the new project before any of them run.
			Library.Utility.CurrentProject = Project;
			try
			{
				// The three product text boxes are written as they stand after validation.
				MSI.SetProperty(Project, "Manufacturer", ctlTxtCompany.Text);
				MSI.SetProperty(Project, "ProductName", ctlTxtProduct.Text);
				MSI.SetProperty(Project, "ProductVersion", ctlTxtVersion.Text);

				if(ctlPicIcon.Tag != null)
				{
					// The property names the icon "ASProductIcon", which is the same key the Icon
					// row is written under below.
					MSI.SetProperty(Project, "ARPPRODUCTICON", "ASProductIcon");
					MemoryStream fs = new MemoryStream();
					string filename = ctlPicIcon.Tag.ToString();
					// The icon file is read in full from the path kept in ctlPicIcon.Tag.
					System.IO.FileStream tempfile = System.IO.File.OpenRead(filename);
					byte[] data = new byte[tempfile.Length];
					tempfile.Read(data, 0, data.Length);
					fs.Write(data, 0, data.Length);
					tempfile.Close();
					Library.Utility.SetMSIField(Project, "Icon", "Data", "Name", "ASProductIcon", fs.GetBuffer());
					fs.Close();
				}

				wait.ProgressBar.Value = 20;
				wait.ProgressBar.Refresh();
				wait.Status.Text = "Merging language packs...";
				wait.Status.Refresh();
				// The string table is emptied first, so only the languages checked on the
				// Localization page get merged in.
				Project.Tables["ASString"].Rows.Clear();
				int defLang = 0;
				foreach(ListViewItem lvi in ctlLVLoc.CheckedItems)
				{
					// The boxed LCID is turned back into an int through its string form.
					int lcid = int.Parse(lvi.Tag.ToString());

					// The clone takes the project's schema but none of its rows. Reading with
					// IgnoreSchema then loads only the columns the project already has, and
					// merging with MissingSchemaAction.Error makes any schema difference throw
					// instead of widening the tables.
					DataSet ds = Project.Clone();
					// The string file name comes from DataSetName with "Data" replaced. For
					// example, a DataSet named "MSIData" reads "MSIStrings.xml" from that LCID's
					// folder.
					ds.ReadXml(Application.StartupPath + @"\Installer\Language\" + lcid.ToString() + @"\" + Project.DataSetName.Replace("Data", "Strings.xml"), XmlReadMode.IgnoreSchema);
					Project.Merge(ds, true, System.Data.MissingSchemaAction.Error);
					// The first checked language becomes the default unless 1033 is also checked.
					// Once 1033 is seen it is set straight away and defLang becomes -1, so no
					// later language can override it. Example: checking 1031 and 1033 makes 1033
					// the default, and checking only 1031 and 1036 makes 1031 the default.
					if(defLang == 0)
					{
						defLang = lcid;
					}
					if(lcid == 1033)
					{
						Library.Utility.SetDefaultLCID(1033);
						defLang = -1;
					}
				}
				if(defLang > 0)
				{
					Library.Utility.SetDefaultLCID(defLang);
				}

				wait.ProgressBar.Value = 35;
				wait.ProgressBar.Refresh();
				wait.Status.Text = "Setting UI parameters...";
				wait.Status.Refresh();
				if(ctlChkLicAgr.Checked)
				{
					// The license text is read only when the option is on. The path was checked
					// when the text box last lost focus.
					MSI.SetProperty(Project, "ShowLicenseAgreementDlg", "1");
					string text = null;
					System.IO.TextReader reader = new System.IO.StreamReader(ctlTxtLicAgr.Text);
					text = reader.ReadToEnd();
					reader.Close();
					// A .txt license is wrapped in a minimal RTF document with Courier New. Each
					// line break becomes "\par", so "A\r\nB" turns into "A \par B". Any other
					// extension goes in unchanged as RTF.
					if(ctlTxtLicAgr.Text.EndsWith(".txt"))
					{
						text = @"{\rtf1\ansi\ansicpg1252\deff0\deflang1033{\fonttbl{\f0\fmodern\fprq1\fcharset0 Courier New;}}\pard\fs20 " + text.Replace(Environment.NewLine, " \\par ") + @" \par }";
					}
					// This relies on the merged UI data containing a
					// LicenseAgreementDlg/AgreementText control row. If that row is missing,
					// indexing [0] throws and the catch below ends the run.
					Project.Tables["Control"].Select("Dialog_='LicenseAgreementDlg' AND Control='AgreementText'")[0]["Text"] = text;
				}
				else
				{
					// Passing null to SetProperty is the pattern used throughout this method to
					// turn an option off.
					MSI.SetProperty(Project, "ShowLicenseAgreementDlg", null);
				}
				// Registration and serial prompts are written as a pair, so registration off
				// clears both properties.
				if(ctlChkReg.Checked)
				{
					MSI.SetProperty(Project, "ShowUserRegistrationDlg", "1");
					if(ctlChkSerial.Checked)
					{
						MSI.SetProperty(Project, "UsesCDKey", "1");
					}
					else
					{
						// UsesCDKey is only written as on when registration is also on, so a
						// serial number prompt never goes in without the registration prompt.
						MSI.SetProperty(Project, "UsesCDKey", null);
					}
				}
				else
				{
					MSI.SetProperty(Project, "ShowUserRegistrationDlg", null);
					MSI.SetProperty(Project, "UsesCDKey", null);
				}
				// Customization is written on or off just like the other UI options.
				if(ctlChkCustomDlg.Checked)
				{
					MSI.SetProperty(Project, "ShowCustomDlg", "1");
				}
				else
				{
					MSI.SetProperty(Project, "ShowCustomDlg", null);
				}

				wait.ProgressBar.Value = 50;
				wait.ProgressBar.Refresh();
				wait.Status.Text = "Creating features...";
				wait.Status.Refresh();
				//Recurse through features.
				CreateFeatureTree(ctlTVFeat.Nodes);

				//Make directories and files.
				wait.ProgressBar.Value = 60;
				wait.ProgressBar.Refresh();
				wait.Status.Text = "Inserting directories and files...";
				wait.Status.Refresh();
				// The Directory table is emptied before the file tree is written, and
				// CreateShortcutTree appends its rows afterwards. That order means directory rows
				// from both trees end up side by side.
				Project.Tables["Directory"].Rows.Clear();
				CreateDirectoryTree(ctlTVFiles.Nodes);
				wait.ProgressBar.Value = 75;
				wait.ProgressBar.Refresh();
				wait.Status.Text = "Refreshing files...";
				wait.Status.Refresh();
				// RefreshFiles runs after every File row has been added and before any shortcut is
				// created.
				Library.Utility.RefreshFiles(Project);

				//Make shortcuts.
				wait.ProgressBar.Value = 80;
				wait.ProgressBar.Refresh();
				wait.Status.Text = "Creating shortcuts...";
				wait.Status.Refresh();
				{
					// Shortcut identifiers are numbered Shortcut1, Shortcut2 and so on in tree
					// order, across all shortcut folders.
					int sc = 1;
					CreateShortcutTree(ctlTVShortcuts.Nodes, ref sc);
				}

				//Build configurations.
				wait.ProgressBar.Value = 100;
				wait.ProgressBar.Refresh();
				wait.Status.Text = "Setting build preferences...";
				wait.Status.Refresh();
				{
					// Media types are added in the fixed order CD-ROM, Network, Web, so the first
					// checked one in that order gives the default configuration.
					System.Collections.Specialized.StringCollection compress = new System.Collections.Specialized.StringCollection();
					if(ctlChkCD.Checked)
					{
						compress.Add("CDROM");
					}
					if(ctlChkNet.Checked)
					{
						compress.Add("Network");
					}
					if(ctlChkWeb.Checked)
					{
						compress.Add("Web");
					}
					// The first media type crossed with the first LCID becomes DefaultBuildConfig.
					// Example: with Network and Web checked and languages 1033 and 1031, the
					// configurations are Network1033, Network1031, Web1033 and Web1031 in the
					// order GetLCIDs returns them, and the first one is the default.
					string defConfig = null;
					foreach(string s in compress)
					{
						foreach(string lang in Library.Utility.GetLCIDs())
						{
							if(defConfig == null)
							{
								defConfig = s + lang;
							}

							// The output folder is ProjectFolder plus the configuration name. For
							// example, ProjectFolder P and ProjectName App give P\Network1033\ and
							// App.msi.
							Project.Tables["ASBuildConfig"].Rows.Add(new object[] {
																						  s + lang,
																						  1,
																						  null,
																						  null,
																						  s.Equals("CDROM") ? 1 : 0,
																						  s.Equals("Network") ? 1 : 0,
																						  lang,
																						  ProjectFolder + @"\" + s + lang + @"\",
																						  ProjectName + ".msi",
																						  200,
																						  null,
																						  null,
																						  0,
																						  null,
																						  0
																					  });

							// Every configuration gets the same bootstrap row apart from its name.
							Project.Tables["ASBootStrap"].Rows.Add(new object[] {
																						s + lang,
																						1,
																						null,
																						null,
																						"Setup.exe",
																						"/i \"@@MSIFile##\"",
																						0,
																						null,
																						0,
																						"4.0.950.0",
																						0,
																						null });

							// Web images get 1/0 in the second and third columns, every other type
							// gets 2/1. Only CD-ROM gets the 650 limit, and the others get 0.
							Project.Tables["ASMedia"].Rows.Add(new object[] {
																					 s + lang,
																					 s.Equals("Web") ? 1 : 2,
																					 s.Equals("Web") ? 0 : 1,
																					 s.Equals("CDROM") ? 650 : 0});

							// For each configuration, every IDS_BOOTSTRAP_x string in that
							// language becomes a bootstrap string IDS_x whose value is the
							// "{{@IDS_BOOTSTRAP_x}}" reference. Example: IDS_BOOTSTRAP_TITLE maps
							// to IDS_TITLE.
							foreach(DataRow dr in Project.Tables["ASString"].Select("Language='" + lang + "'"))
							{
								// Only strings from this configuration's language with the
								// IDS_BOOTSTRAP_ prefix are copied, and other string rows are
								// skipped.
								string f = dr["ASString"].ToString();
								if(!f.StartsWith("IDS_BOOTSTRAP_"))
								{
									continue;
								}
								string name = f.Replace("IDS_BOOTSTRAP_", "IDS_");
								Project.Tables["ASBootStrapStrings"].Rows.Add(new object[] {
																								   s + lang,
																								   name,
																								   "{{@" + f + "}}" });
							}

							// Requirement numbers start again at 1 in every configuration. The
							// environment-variable rows use the same number, which ties them to
							// the requirement they belong to.
							int i = 1;
							foreach(ListViewItem lvi in ctlLVReq.CheckedItems)
							{
								// Each checked requirement's Tag carries the ReqXML loaded at
								// startup, and its fields are copied column by column.
								ReqXML req = (ReqXML)lvi.Tag;
								Project.Tables["ASBootStrapRequirements"].Rows.Add(new object[] {
																												s + lang,
																												i,
																												req.FriendlyName,
																												req.SearchFile,
																												req.RequiredVer,
																												req.ESTDLSize,
																												req.SourceFileNT,
																												req.SourceFile95,
																												req.DestFileName,
																												req.RunParams,
																												req.InfoURL
																												});
								if(req.EnvVars != null)
								{
									foreach(XMLEnvVar ev in req.EnvVars)
									{
										Project.Tables["ASBootStrapEnvVars"].Rows.Add(new object[] {
																																	   s + lang,
																																	   i,
																																	   ev.VarName,
																																	   ev.ValueName,
																																	   ev.IsRegVar ? 1 : 0,
																																	   ev.RegPath
																																   });
									}
								}
								i++;
							}
						}
					}
					// defConfig stays null only if no media type is checked or GetLCIDs returns
					// nothing. ctlChkNet_CheckedChanged keeps at least one type checked.
					if(defConfig != null)
					{
						Project.Tables["ASConfig"].Rows.Add(new object[] {
																				  "DefaultBuildConfig",
																				  defConfig });
					}
					// The success path closes the window and restores the caller's current project
					// inside the try.
					wait.Close();
					Library.Utility.CurrentProject = curProj;
				}
			}
			catch(Exception ex)
			{
				// Errors are reported as critical, and rows written before the failure stay in
				// Project.
				MainForm.HandleException(ex, Plugins.ErrorLevel.Critical);
				wait.Close();
				Library.Utility.CurrentProject = curProj;
			}
		}

		/// <summary>
		/// Project data is only written when the dialog closes with OK. Cancel and the close box
		/// skip it completely.
		/// </summary>
		private void MSIWizard_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The close is never cancelled here, so the form closes whether or not the batch job
			// succeeds.
			if(this.DialogResult == DialogResult.OK)
			{
				DoAllTheNastyBatchJobs();
			}
		}

		/// <summary>
		/// Shared handler for all three media check boxes. Unchecking the last checked one
		/// re-checks the box that was just cleared, so at least one image type is always selected.
		/// </summary>
		private void ctlChkNet_CheckedChanged(object sender, System.EventArgs e)
		{
			// This runs after the box has already changed, so all three being clear means the
			// sender was the last one checked, and the sender is checked again.
			if(!ctlChkCD.Checked && !ctlChkNet.Checked && !ctlChkWeb.Checked)
			{
				((CheckBox)sender).Checked = true;
			}
		}

		private void HelpBtn_Click(object sender, System.EventArgs e)
		{
			// Opens the new-project tutorial topic from the Help.chm next to the executable.
			Library.Utility.HtmlHelp(Handle, System.Windows.Forms.Application.StartupPath + "\\Help.chm::/Files/Tutorials/newproj.htm", Library.Utility.HH_DISPLAY_TOPIC, 0);
		}

		/// <summary>
		/// Answering No to the blank-project question sets CancelAll, which the caller reads to
		/// abandon project creation entirely.
		/// </summary>
		private void CancelBtn_Click(object sender, System.EventArgs e)
		{
			// Answering Yes leaves CancelAll unchanged.
			if(!Msg.AskIsYes(this, Application.ProductName, "Do you want to create a blank project? Click No to cancel project creation."))
			{
				CancelAll = true;
			}
		}
	}
}
