/*
 * Shows and edits the program's settings in a two-tab dialog. On Load, PopulateSettings copies the
 * main window's shared settings object into the controls and lists plugins from three folders
 * under the startup path, keeping each listed plugin in htPlugins under its list index. Choosing a
 * plugin puts its settings in the property grid. Closing with OK calls SaveSettings, saves each
 * listed plugin and refreshes the central control; any other close reloads the plugins' settings.
 * The reset link acts at once, whatever button later closes the dialog, and MainForm must be
 * assigned before the dialog loads.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using NETXP.Forms;
using NETXP.Library;

namespace Cylerio.ObleNix.Main
{
	public class Settings : Dialog
	{
		private TabControl ctlTabCtl;
		private TabPage ctlTPGeneral;
		private TabPage ctlTPMSI;
		private ListBox ctlLBMergemodpaths;
		private NETXP.Controls.XPButton ctlBtnAdd;
		private NETXP.Controls.XPButton ctlBtnRemove;
		private Panel ctlPnlSkinnedTP1;
		private NETXP.Controls.XPGroupBox ctlGrpMergemodpaths;
		private Panel ctlPnlSkinnedTP2;
		private NETXP.Controls.XPGroupBox ctlGrpResetsettings;
		private NETXP.Controls.XPCheckBox ctlChkCleardocs;
		private NETXP.Controls.XPCheckBox ctlChkResettoolbars;
		private NETXP.Controls.XPCheckBox ctlChkResetdocking;
		private NETXP.Controls.TaskPane.XPLink ctlLnkApplyreset;
		private NETXP.Controls.XPGroupBox ctlGrpUI;
		private Label ctlLblInterface;
		private ComboBox ctlCBInterface;
		private NETXP.Controls.XPGroupBox ctlGrpAutosave;
		private NETXP.Controls.XPCheckBox ctlChkAutosave;
		private ComboBox ctlCBAutosave;
		private NETXP.Controls.XPButton ctlBtnPreview;
		private ListBox ctlLBPlugins;
		private Panel ctlPnlPlugins;
		private Label ctlLblPlugins;
		private PropertyGrid ctlPGPlugins;
		private NETXP.Controls.XPCheckBox ctlChkResetplugins;
		private System.Windows.Forms.FolderBrowserDialog cmpBrowseMergemod;
		private NETXP.Controls.XPGroupBox ctlGBInternet;
		private NETXP.Controls.XPCheckBox ctlChkProxy;
		private Label ctlLblHost;
		private TextBox ctlTxtHost;
		private TextBox ctlTxtPort;
		private Label ctlLblPort;
		private NETXP.Controls.XPButton HelpBtn;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Set by the caller before showing the dialog, because Load reads it at once; its
		/// SettingsObject is cast to Library.Settings and its FormObject to Main.MainForm
		/// throughout.
		/// </summary>
		public Plugins.IMainForm MainForm;
		/// <summary>
		/// Maps an int list box index to an IPlugin instance; Closing walks its values to save or
		/// reload every plugin the list shows.
		/// </summary>
		private Hashtable htPlugins;

		public Settings()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Filling it is safe to leave to Load, which only runs after the constructor has
			// finished.
			htPlugins = new Hashtable();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Settings));
			NETXP.Library.DynamicColorTable ctlLnkApplyreset_ColorTable = new NETXP.Library.DynamicColorTable();
			this.ctlTabCtl = new System.Windows.Forms.TabControl();
			this.ctlTPGeneral = new System.Windows.Forms.TabPage();
			this.ctlPnlSkinnedTP1 = new System.Windows.Forms.Panel();
			this.ctlGBInternet = new NETXP.Controls.XPGroupBox();
			this.ctlLblPort = new System.Windows.Forms.Label();
			this.ctlTxtPort = new System.Windows.Forms.TextBox();
			this.ctlTxtHost = new System.Windows.Forms.TextBox();
			this.ctlLblHost = new System.Windows.Forms.Label();
			this.ctlChkProxy = new NETXP.Controls.XPCheckBox();
			this.ctlGrpAutosave = new NETXP.Controls.XPGroupBox();
			this.ctlCBAutosave = new System.Windows.Forms.ComboBox();
			this.ctlChkAutosave = new NETXP.Controls.XPCheckBox();
			this.ctlGrpUI = new NETXP.Controls.XPGroupBox();
			this.ctlBtnPreview = new NETXP.Controls.XPButton();
			this.ctlCBInterface = new System.Windows.Forms.ComboBox();
			this.ctlLblInterface = new System.Windows.Forms.Label();
			this.ctlGrpResetsettings = new NETXP.Controls.XPGroupBox();
			this.ctlChkResetplugins = new NETXP.Controls.XPCheckBox();
			this.ctlLnkApplyreset = new NETXP.Controls.TaskPane.XPLink();
			this.ctlChkResetdocking = new NETXP.Controls.XPCheckBox();
			this.ctlChkResettoolbars = new NETXP.Controls.XPCheckBox();
			this.ctlChkCleardocs = new NETXP.Controls.XPCheckBox();
			this.ctlGrpMergemodpaths = new NETXP.Controls.XPGroupBox();
			this.ctlBtnRemove = new NETXP.Controls.XPButton();
			this.ctlLBMergemodpaths = new System.Windows.Forms.ListBox();
			this.ctlBtnAdd = new NETXP.Controls.XPButton();
			this.ctlTPMSI = new System.Windows.Forms.TabPage();
			this.ctlPnlSkinnedTP2 = new System.Windows.Forms.Panel();
			this.ctlPGPlugins = new System.Windows.Forms.PropertyGrid();
			this.ctlPnlPlugins = new System.Windows.Forms.Panel();
			this.ctlLBPlugins = new System.Windows.Forms.ListBox();
			this.ctlLblPlugins = new System.Windows.Forms.Label();
			this.cmpBrowseMergemod = new System.Windows.Forms.FolderBrowserDialog();
			this.HelpBtn = new NETXP.Controls.XPButton();
			this.ctlTabCtl.SuspendLayout();
			this.ctlTPGeneral.SuspendLayout();
			this.ctlPnlSkinnedTP1.SuspendLayout();
			this.ctlGBInternet.SuspendLayout();
			this.ctlGrpAutosave.SuspendLayout();
			this.ctlGrpUI.SuspendLayout();
			this.ctlGrpResetsettings.SuspendLayout();
			this.ctlGrpMergemodpaths.SuspendLayout();
			this.ctlTPMSI.SuspendLayout();
			this.ctlPnlSkinnedTP2.SuspendLayout();
			this.ctlPnlPlugins.SuspendLayout();
			this.SuspendLayout();
			// 
			// OKBtn
			// 
			this.OKBtn.Image = ((System.Drawing.Image)(resources.GetObject("OKBtn.Image")));
			this.OKBtn.ImageIndex = -1;
			this.OKBtn.Location = new System.Drawing.Point(160, 514);
			// 
			// CancelBtn
			// 
			this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
			this.CancelBtn.Location = new System.Drawing.Point(256, 514);
			// 
			// ctlTabCtl
			// 
			this.ctlTabCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.ctlTabCtl.Controls.Add(this.ctlTPGeneral);
			this.ctlTabCtl.Controls.Add(this.ctlTPMSI);
			this.ctlTabCtl.Location = new System.Drawing.Point(8, 8);
			this.ctlTabCtl.Name = "ctlTabCtl";
			this.ctlTabCtl.SelectedIndex = 0;
			this.ctlTabCtl.Size = new System.Drawing.Size(432, 496);
			this.ctlTabCtl.TabIndex = 2;
			this.ctlTabCtl.SelectedIndexChanged += new System.EventHandler(this.ctlTabCtl_SelectedIndexChanged);
			// 
			// ctlTPGeneral
			// 
			this.ctlTPGeneral.Controls.Add(this.ctlPnlSkinnedTP1);
			this.ctlTPGeneral.Location = new System.Drawing.Point(4, 22);
			this.ctlTPGeneral.Name = "ctlTPGeneral";
			this.ctlTPGeneral.Size = new System.Drawing.Size(424, 470);
			this.ctlTPGeneral.TabIndex = 0;
			this.ctlTPGeneral.Text = "Development Environment";
			this.ctlTPGeneral.UseVisualStyleBackColor = true;
			// 
			// ctlPnlSkinnedTP1
			// 
			this.ctlPnlSkinnedTP1.BackColor = System.Drawing.Color.Transparent;
			this.ctlPnlSkinnedTP1.Controls.Add(this.ctlGBInternet);
			this.ctlPnlSkinnedTP1.Controls.Add(this.ctlGrpAutosave);
			this.ctlPnlSkinnedTP1.Controls.Add(this.ctlGrpUI);
			this.ctlPnlSkinnedTP1.Controls.Add(this.ctlGrpResetsettings);
			this.ctlPnlSkinnedTP1.Controls.Add(this.ctlGrpMergemodpaths);
			this.ctlPnlSkinnedTP1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlPnlSkinnedTP1.Location = new System.Drawing.Point(0, 0);
			this.ctlPnlSkinnedTP1.Name = "ctlPnlSkinnedTP1";
			this.ctlPnlSkinnedTP1.Size = new System.Drawing.Size(424, 470);
			this.ctlPnlSkinnedTP1.TabIndex = 1;
			this.ctlPnlSkinnedTP1.Text = "skinnedPanel1";
			// 
			// ctlGBInternet
			// 
			this.ctlGBInternet.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlGBInternet.BackColor = System.Drawing.Color.Transparent;
			this.ctlGBInternet.Controls.Add(this.ctlLblPort);
			this.ctlGBInternet.Controls.Add(this.ctlTxtPort);
			this.ctlGBInternet.Controls.Add(this.ctlTxtHost);
			this.ctlGBInternet.Controls.Add(this.ctlLblHost);
			this.ctlGBInternet.Controls.Add(this.ctlChkProxy);
			this.ctlGBInternet.Location = new System.Drawing.Point(8, 272);
			this.ctlGBInternet.Name = "ctlGBInternet";
			this.ctlGBInternet.Size = new System.Drawing.Size(408, 72);
			this.ctlGBInternet.TabIndex = 3;
			this.ctlGBInternet.TabStop = false;
			this.ctlGBInternet.Text = "Online Settings";
			// 
			// ctlLblPort
			// 
			this.ctlLblPort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ctlLblPort.Location = new System.Drawing.Point(280, 45);
			this.ctlLblPort.Name = "ctlLblPort";
			this.ctlLblPort.Size = new System.Drawing.Size(40, 23);
			this.ctlLblPort.TabIndex = 3;
			this.ctlLblPort.Text = "Port:";
			this.ctlLblPort.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlTxtPort
			// 
			this.ctlTxtPort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ctlTxtPort.Location = new System.Drawing.Point(320, 40);
			this.ctlTxtPort.Name = "ctlTxtPort";
			this.ctlTxtPort.Size = new System.Drawing.Size(72, 21);
			this.ctlTxtPort.TabIndex = 4;
			this.ctlTxtPort.Text = "80";
			// 
			// ctlTxtHost
			// 
			this.ctlTxtHost.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlTxtHost.Location = new System.Drawing.Point(56, 45);
			this.ctlTxtHost.Name = "ctlTxtHost";
			this.ctlTxtHost.Size = new System.Drawing.Size(216, 21);
			this.ctlTxtHost.TabIndex = 2;
			this.ctlTxtHost.Text = "127.0.0.1";
			// 
			// ctlLblHost
			// 
			this.ctlLblHost.Location = new System.Drawing.Point(8, 40);
			this.ctlLblHost.Name = "ctlLblHost";
			this.ctlLblHost.Size = new System.Drawing.Size(48, 23);
			this.ctlLblHost.TabIndex = 1;
			this.ctlLblHost.Text = "Host:";
			this.ctlLblHost.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlChkProxy
			// 
			this.ctlChkProxy.BackColor = System.Drawing.Color.Transparent;
			this.ctlChkProxy.Location = new System.Drawing.Point(8, 16);
			this.ctlChkProxy.Name = "ctlChkProxy";
			this.ctlChkProxy.Size = new System.Drawing.Size(280, 24);
			this.ctlChkProxy.TabIndex = 0;
			this.ctlChkProxy.Text = "Use pro&xy server for Internet connections";
			this.ctlChkProxy.UseVisualStyleBackColor = false;
			// 
			// ctlGrpAutosave
			// 
			this.ctlGrpAutosave.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlGrpAutosave.BackColor = System.Drawing.Color.Transparent;
			this.ctlGrpAutosave.Controls.Add(this.ctlCBAutosave);
			this.ctlGrpAutosave.Controls.Add(this.ctlChkAutosave);
			this.ctlGrpAutosave.Location = new System.Drawing.Point(8, 216);
			this.ctlGrpAutosave.Name = "ctlGrpAutosave";
			this.ctlGrpAutosave.Size = new System.Drawing.Size(408, 48);
			this.ctlGrpAutosave.TabIndex = 2;
			this.ctlGrpAutosave.TabStop = false;
			this.ctlGrpAutosave.Text = "Auto-Save";
			// 
			// ctlCBAutosave
			// 
			this.ctlCBAutosave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ctlCBAutosave.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlCBAutosave.Enabled = false;
			this.ctlCBAutosave.Items.AddRange(new object[] {
															   "1 minute",
															   "3 minutes",
															   "5 minutes",
															   "10 minutes",
															   "15 minutes",
															   "30 minutes"});
			this.ctlCBAutosave.Location = new System.Drawing.Point(248, 21);
			this.ctlCBAutosave.Name = "ctlCBAutosave";
			this.ctlCBAutosave.Size = new System.Drawing.Size(152, 21);
			this.ctlCBAutosave.TabIndex = 1;
			// 
			// ctlChkAutosave
			// 
			this.ctlChkAutosave.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlChkAutosave.BackColor = System.Drawing.Color.Transparent;
			this.ctlChkAutosave.Location = new System.Drawing.Point(8, 21);
			this.ctlChkAutosave.Name = "ctlChkAutosave";
			this.ctlChkAutosave.Size = new System.Drawing.Size(240, 24);
			this.ctlChkAutosave.TabIndex = 0;
			this.ctlChkAutosave.Text = "Automatically &save projects every:";
			this.ctlChkAutosave.UseVisualStyleBackColor = false;
			this.ctlChkAutosave.CheckedChanged += new System.EventHandler(this.ctlChkAutosave_CheckedChanged);
			// 
			// ctlGrpUI
			// 
			this.ctlGrpUI.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlGrpUI.BackColor = System.Drawing.Color.Transparent;
			this.ctlGrpUI.Controls.Add(this.ctlBtnPreview);
			this.ctlGrpUI.Controls.Add(this.ctlCBInterface);
			this.ctlGrpUI.Controls.Add(this.ctlLblInterface);
			this.ctlGrpUI.Location = new System.Drawing.Point(8, 136);
			this.ctlGrpUI.Name = "ctlGrpUI";
			this.ctlGrpUI.Size = new System.Drawing.Size(408, 72);
			this.ctlGrpUI.TabIndex = 1;
			this.ctlGrpUI.TabStop = false;
			this.ctlGrpUI.Text = "User Interface";
			// 
			// ctlBtnPreview
			// 
			this.ctlBtnPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ctlBtnPreview.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnPreview.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnPreview.Image")));
			this.ctlBtnPreview.Location = new System.Drawing.Point(296, 45);
			this.ctlBtnPreview.Name = "ctlBtnPreview";
			this.ctlBtnPreview.Size = new System.Drawing.Size(104, 23);
			this.ctlBtnPreview.TabIndex = 2;
			this.ctlBtnPreview.Text = "&Preview...";
			this.ctlBtnPreview.Click += new System.EventHandler(this.ctlBtnPreview_Click);
			// 
			// ctlCBInterface
			// 
			this.ctlCBInterface.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlCBInterface.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlCBInterface.Items.AddRange(new object[] {
																"Office 2003",
																"Windows Default",
																"Visual Studio 2008",
																"Visual Studio 2003"});
			this.ctlCBInterface.Location = new System.Drawing.Point(8, 45);
			this.ctlCBInterface.Name = "ctlCBInterface";
			this.ctlCBInterface.Size = new System.Drawing.Size(280, 21);
			this.ctlCBInterface.TabIndex = 1;
			// 
			// ctlLblInterface
			// 
			this.ctlLblInterface.Location = new System.Drawing.Point(8, 24);
			this.ctlLblInterface.Name = "ctlLblInterface";
			this.ctlLblInterface.Size = new System.Drawing.Size(100, 16);
			this.ctlLblInterface.TabIndex = 0;
			this.ctlLblInterface.Text = "Interface Style:";
			// 
			// ctlGrpResetsettings
			// 
			this.ctlGrpResetsettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlGrpResetsettings.BackColor = System.Drawing.Color.Transparent;
			this.ctlGrpResetsettings.Controls.Add(this.ctlChkResetplugins);
			this.ctlGrpResetsettings.Controls.Add(this.ctlLnkApplyreset);
			this.ctlGrpResetsettings.Controls.Add(this.ctlChkResetdocking);
			this.ctlGrpResetsettings.Controls.Add(this.ctlChkResettoolbars);
			this.ctlGrpResetsettings.Controls.Add(this.ctlChkCleardocs);
			this.ctlGrpResetsettings.Location = new System.Drawing.Point(8, 8);
			this.ctlGrpResetsettings.Name = "ctlGrpResetsettings";
			this.ctlGrpResetsettings.Size = new System.Drawing.Size(408, 120);
			this.ctlGrpResetsettings.TabIndex = 0;
			this.ctlGrpResetsettings.TabStop = false;
			this.ctlGrpResetsettings.Text = "Reset Settings";
			// 
			// ctlChkResetplugins
			// 
			this.ctlChkResetplugins.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlChkResetplugins.BackColor = System.Drawing.Color.Transparent;
			this.ctlChkResetplugins.Location = new System.Drawing.Point(16, 81);
			this.ctlChkResetplugins.Name = "ctlChkResetplugins";
			this.ctlChkResetplugins.Size = new System.Drawing.Size(384, 16);
			this.ctlChkResetplugins.TabIndex = 3;
			this.ctlChkResetplugins.Text = "Reset environmnent and plug&in settings";
			this.ctlChkResetplugins.UseVisualStyleBackColor = false;
			// 
			// ctlLnkApplyreset
			// 
			this.ctlLnkApplyreset.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlLnkApplyreset.BackColor = System.Drawing.Color.Transparent;
			this.ctlLnkApplyreset.ColorTable = ctlLnkApplyreset_ColorTable;
			this.ctlLnkApplyreset.Cursor = System.Windows.Forms.Cursors.Hand;
			this.ctlLnkApplyreset.ForeColor = System.Drawing.SystemColors.ControlText;
			this.ctlLnkApplyreset.HotForeColor = System.Drawing.SystemColors.HotTrack;
			this.ctlLnkApplyreset.Image = ((System.Drawing.Image)(resources.GetObject("ctlLnkApplyreset.Image")));
			this.ctlLnkApplyreset.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLnkApplyreset.Location = new System.Drawing.Point(8, 97);
			this.ctlLnkApplyreset.Name = "ctlLnkApplyreset";
			this.ctlLnkApplyreset.Size = new System.Drawing.Size(376, 24);
			this.ctlLnkApplyreset.TabIndex = 4;
			this.ctlLnkApplyreset.Text = "Appl&y selected items";
			this.ctlLnkApplyreset.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLnkApplyreset.Click += new System.EventHandler(this.ctlLnkApplyreset_Click);
			// 
			// ctlChkResetdocking
			// 
			this.ctlChkResetdocking.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlChkResetdocking.BackColor = System.Drawing.Color.Transparent;
			this.ctlChkResetdocking.Location = new System.Drawing.Point(16, 61);
			this.ctlChkResetdocking.Name = "ctlChkResetdocking";
			this.ctlChkResetdocking.Size = new System.Drawing.Size(384, 16);
			this.ctlChkResetdocking.TabIndex = 2;
			this.ctlChkResetdocking.Text = "Reset doc&king layout and visibility";
			this.ctlChkResetdocking.UseVisualStyleBackColor = false;
			// 
			// ctlChkResettoolbars
			// 
			this.ctlChkResettoolbars.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlChkResettoolbars.BackColor = System.Drawing.Color.Transparent;
			this.ctlChkResettoolbars.Location = new System.Drawing.Point(16, 41);
			this.ctlChkResettoolbars.Name = "ctlChkResettoolbars";
			this.ctlChkResettoolbars.Size = new System.Drawing.Size(384, 16);
			this.ctlChkResettoolbars.TabIndex = 1;
			this.ctlChkResettoolbars.Text = "Reset toolbar &layout and visibility";
			this.ctlChkResettoolbars.UseVisualStyleBackColor = false;
			// 
			// ctlChkCleardocs
			// 
			this.ctlChkCleardocs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlChkCleardocs.BackColor = System.Drawing.Color.Transparent;
			this.ctlChkCleardocs.Location = new System.Drawing.Point(16, 21);
			this.ctlChkCleardocs.Name = "ctlChkCleardocs";
			this.ctlChkCleardocs.Size = new System.Drawing.Size(384, 16);
			this.ctlChkCleardocs.TabIndex = 0;
			this.ctlChkCleardocs.Text = "Clear recent &documents";
			this.ctlChkCleardocs.UseVisualStyleBackColor = false;
			// 
			// ctlGrpMergemodpaths
			// 
			this.ctlGrpMergemodpaths.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlGrpMergemodpaths.BackColor = System.Drawing.Color.Transparent;
			this.ctlGrpMergemodpaths.Controls.Add(this.ctlBtnRemove);
			this.ctlGrpMergemodpaths.Controls.Add(this.ctlLBMergemodpaths);
			this.ctlGrpMergemodpaths.Controls.Add(this.ctlBtnAdd);
			this.ctlGrpMergemodpaths.Location = new System.Drawing.Point(8, 352);
			this.ctlGrpMergemodpaths.Name = "ctlGrpMergemodpaths";
			this.ctlGrpMergemodpaths.Size = new System.Drawing.Size(408, 112);
			this.ctlGrpMergemodpaths.TabIndex = 4;
			this.ctlGrpMergemodpaths.TabStop = false;
			this.ctlGrpMergemodpaths.Text = "Merge Module Search Paths";
			// 
			// ctlBtnRemove
			// 
			this.ctlBtnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.ctlBtnRemove.Enabled = false;
			this.ctlBtnRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnRemove.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnRemove.Image")));
			this.ctlBtnRemove.Location = new System.Drawing.Point(304, 80);
			this.ctlBtnRemove.Name = "ctlBtnRemove";
			this.ctlBtnRemove.Size = new System.Drawing.Size(96, 23);
			this.ctlBtnRemove.TabIndex = 2;
			this.ctlBtnRemove.Text = "&Remove";
			this.ctlBtnRemove.Click += new System.EventHandler(this.ctlBtnRemove_Click);
			// 
			// ctlLBMergemodpaths
			// 
			this.ctlLBMergemodpaths.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlLBMergemodpaths.IntegralHeight = false;
			this.ctlLBMergemodpaths.Location = new System.Drawing.Point(8, 27);
			this.ctlLBMergemodpaths.Name = "ctlLBMergemodpaths";
			this.ctlLBMergemodpaths.Size = new System.Drawing.Size(392, 53);
			this.ctlLBMergemodpaths.TabIndex = 0;
			this.ctlLBMergemodpaths.SelectedIndexChanged += new System.EventHandler(this.ctlLBMergemodpaths_SelectedIndexChanged);
			// 
			// ctlBtnAdd
			// 
			this.ctlBtnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.ctlBtnAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnAdd.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnAdd.Image")));
			this.ctlBtnAdd.Location = new System.Drawing.Point(200, 80);
			this.ctlBtnAdd.Name = "ctlBtnAdd";
			this.ctlBtnAdd.Size = new System.Drawing.Size(96, 23);
			this.ctlBtnAdd.TabIndex = 1;
			this.ctlBtnAdd.Text = "&Add...";
			this.ctlBtnAdd.Click += new System.EventHandler(this.ctlBtnAdd_Click);
			// 
			// ctlTPMSI
			// 
			this.ctlTPMSI.Controls.Add(this.ctlPnlSkinnedTP2);
			this.ctlTPMSI.Location = new System.Drawing.Point(4, 22);
			this.ctlTPMSI.Name = "ctlTPMSI";
			this.ctlTPMSI.Size = new System.Drawing.Size(424, 470);
			this.ctlTPMSI.TabIndex = 1;
			this.ctlTPMSI.Text = "Plugin Settings";
			this.ctlTPMSI.UseVisualStyleBackColor = true;
			// 
			// ctlPnlSkinnedTP2
			// 
			this.ctlPnlSkinnedTP2.BackColor = System.Drawing.Color.Transparent;
			this.ctlPnlSkinnedTP2.Controls.Add(this.ctlPGPlugins);
			this.ctlPnlSkinnedTP2.Controls.Add(this.ctlPnlPlugins);
			this.ctlPnlSkinnedTP2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlPnlSkinnedTP2.Location = new System.Drawing.Point(0, 0);
			this.ctlPnlSkinnedTP2.Name = "ctlPnlSkinnedTP2";
			this.ctlPnlSkinnedTP2.Size = new System.Drawing.Size(424, 470);
			this.ctlPnlSkinnedTP2.TabIndex = 0;
			this.ctlPnlSkinnedTP2.Text = "skinnedPanel2";
			// 
			// ctlPGPlugins
			// 
			this.ctlPGPlugins.BackColor = System.Drawing.SystemColors.Control;
			this.ctlPGPlugins.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlPGPlugins.HelpVisible = false;
			this.ctlPGPlugins.LineColor = System.Drawing.SystemColors.Control;
			this.ctlPGPlugins.Location = new System.Drawing.Point(168, 0);
			this.ctlPGPlugins.Name = "ctlPGPlugins";
			this.ctlPGPlugins.Size = new System.Drawing.Size(256, 470);
			this.ctlPGPlugins.TabIndex = 2;
			this.ctlPGPlugins.ToolbarVisible = false;
			// 
			// ctlPnlPlugins
			// 
			this.ctlPnlPlugins.Controls.Add(this.ctlLBPlugins);
			this.ctlPnlPlugins.Controls.Add(this.ctlLblPlugins);
			this.ctlPnlPlugins.Dock = System.Windows.Forms.DockStyle.Left;
			this.ctlPnlPlugins.Location = new System.Drawing.Point(0, 0);
			this.ctlPnlPlugins.Name = "ctlPnlPlugins";
			this.ctlPnlPlugins.Padding = new System.Windows.Forms.Padding(4);
			this.ctlPnlPlugins.Size = new System.Drawing.Size(168, 470);
			this.ctlPnlPlugins.TabIndex = 1;
			// 
			// ctlLBPlugins
			// 
			this.ctlLBPlugins.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlLBPlugins.IntegralHeight = false;
			this.ctlLBPlugins.Location = new System.Drawing.Point(4, 20);
			this.ctlLBPlugins.Name = "ctlLBPlugins";
			this.ctlLBPlugins.Size = new System.Drawing.Size(160, 446);
			this.ctlLBPlugins.TabIndex = 0;
			this.ctlLBPlugins.SelectedIndexChanged += new System.EventHandler(this.ctlLBPlugins_SelectedIndexChanged);
			// 
			// ctlLblPlugins
			// 
			this.ctlLblPlugins.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblPlugins.Location = new System.Drawing.Point(4, 4);
			this.ctlLblPlugins.Name = "ctlLblPlugins";
			this.ctlLblPlugins.Size = new System.Drawing.Size(160, 16);
			this.ctlLblPlugins.TabIndex = 0;
			this.ctlLblPlugins.Text = "Plugins:";
			// 
			// cmpBrowseMergemod
			// 
			this.cmpBrowseMergemod.Description = "Please select the folder where merge modules are located from the tree below.";
			this.cmpBrowseMergemod.ShowNewFolderButton = false;
			// 
			// HelpBtn
			// 
			this.HelpBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.HelpBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.HelpBtn.Image = ((System.Drawing.Image)(resources.GetObject("HelpBtn.Image")));
			this.HelpBtn.Location = new System.Drawing.Point(352, 514);
			this.HelpBtn.Name = "HelpBtn";
			this.HelpBtn.Size = new System.Drawing.Size(88, 23);
			this.HelpBtn.TabIndex = 11;
			this.HelpBtn.Text = "&Help";
			this.HelpBtn.Click += new System.EventHandler(this.HelpBtn_Click);
			// 
			// Settings
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(450, 544);
			this.Controls.Add(this.HelpBtn);
			this.Controls.Add(this.ctlTabCtl);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "Settings";
			this.Text = "ObleNix Settings";
			this.Load += new System.EventHandler(this.Settings_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Settings_Closing);
			this.Controls.SetChildIndex(this.ctlTabCtl, 0);
			this.Controls.SetChildIndex(this.OKBtn, 0);
			this.Controls.SetChildIndex(this.CancelBtn, 0);
			this.Controls.SetChildIndex(this.HelpBtn, 0);
			this.ctlTabCtl.ResumeLayout(false);
			this.ctlTPGeneral.ResumeLayout(false);
			this.ctlPnlSkinnedTP1.ResumeLayout(false);
			this.ctlGBInternet.ResumeLayout(false);
			this.ctlGBInternet.PerformLayout();
			this.ctlGrpAutosave.ResumeLayout(false);
			this.ctlGrpUI.ResumeLayout(false);
			this.ctlGrpResetsettings.ResumeLayout(false);
			this.ctlGrpMergemodpaths.ResumeLayout(false);
			this.ctlTPMSI.ResumeLayout(false);
			this.ctlPnlSkinnedTP2.ResumeLayout(false);
			this.ctlPnlPlugins.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Copies the current settings object into the controls. It runs on load and again after a
		/// plugin reset, so every list is cleared before it is refilled.
		/// </summary>
		private void PopulateSettings()
		{
			// SaveSettings writes into this same instance, so the dialog edits the program's live
			// settings rather than a copy.
			Library.Settings set = (Library.Settings)MainForm.SettingsObject;

			// Combo indexes follow the item order Office 2003, Windows Default, VS2008, VS2003. A
			// style not matched here keeps index 0.
			int visualStyleVal = 0;
			switch(set.Style)
			{
				case Library.VisualStyle.Office2003:
					visualStyleVal = 0;
					break;
				case Library.VisualStyle.WindowsSE:
					visualStyleVal = 1;
					break;
				case Library.VisualStyle.VS2008:
					visualStyleVal = 2;
					break;
				case Library.VisualStyle.VS2003:
					visualStyleVal = 3;
					break;
			}
			ctlCBInterface.SelectedIndex = visualStyleVal;
			ctlChkAutosave.Checked = set.AutoSave;

			// A stored interval rounds up to the next listed entry, so 7 minutes selects index 3,
			// "10 minutes". Values above 30 leave the selection unchanged.
			if(set.AutoSaveMinutes <= 1)
				ctlCBAutosave.SelectedIndex = 0;
			else if(set.AutoSaveMinutes <= 3)
				ctlCBAutosave.SelectedIndex = 1;
			else if(set.AutoSaveMinutes <= 5)
				ctlCBAutosave.SelectedIndex = 2;
			else if(set.AutoSaveMinutes <= 10)
				ctlCBAutosave.SelectedIndex = 3;
			else if(set.AutoSaveMinutes <=15)
				ctlCBAutosave.SelectedIndex = 4;
			else if(set.AutoSaveMinutes <= 30)
				ctlCBAutosave.SelectedIndex = 5;

			ctlChkProxy.Checked = set.UseProxyServer;
			ctlTxtHost.Text = set.ProxyHost;
			// SaveSettings parses this text back and falls back to 80 when it cannot.
			ctlTxtPort.Text = set.ProxyPort.ToString();

			// Cleared first because this method also runs after a reset, which would otherwise
			// append the paths a second time.
			ctlLBMergemodpaths.Items.Clear();
			foreach(string path in set.MergeModuleSearchPaths)
				ctlLBMergemodpaths.Items.Add(path);
		
			// htPlugins is keyed by list box index, so both collections are cleared together to
			// keep the keys matching the items.
			htPlugins.Clear();
			ctlLBPlugins.Items.Clear();
			// Folders are read in this order, so add-ins list before formats and tree plugins;
			// Directory.GetFiles throws if one of them does not exist.
			AddPlugins(System.Windows.Forms.Application.StartupPath + @"\Plugins\Add-Ins");
			AddPlugins(System.Windows.Forms.Application.StartupPath + @"\Plugins\Formats");
			AddPlugins(System.Windows.Forms.Application.StartupPath + @"\Plugins\Tree");
		}

		private void AddPlugins(string path)
		{
			// GetFiles returns full paths, which are compared as whole strings against
			// PluginTable's values.
			foreach(string plugin in System.IO.Directory.GetFiles(path, "*.plugin.xml"))
			{
				// "Foo.plugin.xml" becomes "Foo.plugin" without the extension, then "Foo".
				string pluginfilename = System.IO.Path.GetFileNameWithoutExtension(plugin).Replace(".plugin", "");
				int findindex = 0;

				// The position of the matching key is used as an index into Plugins. This assumes
				// PluginTable enumerates in the same order as the Plugins list.
				foreach(object val in MainForm.PluginManager.PluginTable.Keys)
				{
					if(MainForm.PluginManager.PluginTable[val].Equals(plugin))
						break;
					findindex++;
				}

				// If no value matched, findindex has run past the end. This check keeps that index
				// from being used.
				if(MainForm.PluginManager.PluginTable.ContainsValue(plugin))
				{
					try
					{
						MainForm.PluginManager.Plugins[findindex].LoadSettings();
					}
					catch(Exception ex)
					{
						// A plugin whose settings fail to load is left off the list, so it is
						// neither edited nor saved.
						continue;
					}

					// A plugin with no Settings object has nothing for the grid to show, so it
					// gets no list entry and is not saved on OK.
					if(MainForm.PluginManager.Plugins[findindex].Settings != null)
					{
						Plugins.PluginInfo plugininfo;
						MainForm.PluginManager.Plugins[findindex].GetPluginInfo(out plugininfo);
						// Items are only ever appended, so the returned index stays valid as a key
						// until the next clear.
						int lv = ctlLBPlugins.Items.Add(plugininfo.Name);
						htPlugins.Add(lv, MainForm.PluginManager.Plugins[findindex]);
					}
				}
			}
		}

		private void SaveSettings()
		{
			Library.Settings set = (Library.Settings)MainForm.SettingsObject;
			// GetVisualStyle turns the combo index back into a style, the inverse of the switch in
			// PopulateSettings.
			set.Style = GetVisualStyle();
			set.AutoSave = ctlChkAutosave.Checked;
			// The first two characters hold the number. "1 minute" gives "1 ", trimmed to 1, and
			// "30 minutes" gives 30.
			// With no item selected, the stored interval is kept.
			if(ctlCBAutosave.SelectedItem != null)
				set.AutoSaveMinutes = int.Parse(ctlCBAutosave.SelectedItem.ToString().Substring(0,2).Trim());
			set.UseProxyServer = ctlChkProxy.Checked;
			set.ProxyHost = ctlTxtHost.Text;
	
			// Any port text that does not parse as an int is stored as 80.
			try
			{
				set.ProxyPort = int.Parse(ctlTxtPort.Text);
			}
			catch(Exception ex)
			{
				set.ProxyPort = 80;
			}
			
			// The list box is the full source of truth: the stored list is replaced in display
			// order, keeping any duplicates.
			set.MergeModuleSearchPaths.Clear();
			foreach(object val in ctlLBMergemodpaths.Items)
				set.MergeModuleSearchPaths.Add(val.ToString());

			(MainForm.FormObject as Main.MainForm).InitRenderers();
		}

		/// <summary>
		/// Resets apply immediately and are not undone by Cancel; clearing recent documents sets
		/// neither flag because UpdateRecent refreshes the menu right away.
		/// </summary>
		private void ctlLnkApplyreset_Click(object sender, System.EventArgs e)
		{
			bool changed = false;
			bool noticechanged = false;

			if(ctlChkCleardocs.Checked)
			{
				(MainForm.SettingsObject as Library.Settings).RecentProjects.Clear();
				(MainForm.FormObject as Main.MainForm).UpdateRecent();
			}

			if(ctlChkResetdocking.Checked)
			{
				(MainForm.FormObject as Main.MainForm).ResetDocking();
				noticechanged = true;
			}
			if(ctlChkResettoolbars.Checked)
			{
				(MainForm.FormObject as Main.MainForm).ResetToolbars();
				noticechanged = true;
			}
			// Only this reset sets changed, so only it reloads the controls, which also rebuilds
			// the plugin list and htPlugins.
			if(ctlChkResetplugins.Checked)
			{
				(MainForm.FormObject as Main.MainForm).ResetSettings();
				(MainForm.FormObject as Main.MainForm).ResetPluginSettings();
				changed = true;
			}

			// The reset changed the settings object, so the controls are reloaded from it.
			if(changed)
				PopulateSettings();

			// Docking and toolbar resets only take effect after a restart, so the user is told.
			if(noticechanged)
				Msg.Notify(this, System.Windows.Forms.Application.ProductName, "The toolbar and/or docking layouts will be restored the next time you start ObleNix.");
		}

		private Library.VisualStyle GetVisualStyle()
		{
			// Index 3 and any other index fall through to VS2003.
			if(ctlCBInterface.SelectedIndex == 0)
				return Library.VisualStyle.Office2003;
			else if(ctlCBInterface.SelectedIndex == 1)
				return Library.VisualStyle.WindowsSE;
			else if(ctlCBInterface.SelectedIndex == 2)
				return Library.VisualStyle.VS2008;
			else
				return Library.VisualStyle.VS2003;
		}

		/// <summary>
		/// Previews the style currently picked in the combo without storing it, so Cancel still
		/// leaves the saved style unchanged.
		/// </summary>
		private void ctlBtnPreview_Click(object sender, System.EventArgs e)
		{
			PreviewForm pf = new PreviewForm();
			pf.SetRenderer(GetVisualStyle());
			pf.ShowDialog(this);
		}

		/// <summary>
		/// The combo starts disabled in the designer; when PopulateSettings turns the check box on,
		/// this handler enables it.
		/// </summary>
		private void ctlChkAutosave_CheckedChanged(object sender, System.EventArgs e)
		{
			ctlCBAutosave.Enabled = ctlChkAutosave.Checked;
		}

		private void ctlBtnAdd_Click(object sender, System.EventArgs e)
		{
			// The chosen folder is appended without a duplicate check, so the same path can be
			// listed twice.
			if(this.cmpBrowseMergemod.ShowDialog(this) == DialogResult.OK)
				this.ctlLBMergemodpaths.Items.Add(this.cmpBrowseMergemod.SelectedPath);		
		}

		/// <summary>
		/// Also runs when Remove deletes the selected item and the selection changes, so the button
		/// follows whatever selection remains.
		/// </summary>
		private void ctlLBMergemodpaths_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(ctlLBMergemodpaths.SelectedIndex >= 0)
				this.ctlBtnRemove.Enabled = true;
			else
				this.ctlBtnRemove.Enabled = false;
		}

		private void ctlBtnRemove_Click(object sender, System.EventArgs e)
		{
			// Remove is enabled only while an item is selected, so the index is never -1 here.
			ctlLBMergemodpaths.Items.RemoveAt(ctlLBMergemodpaths.SelectedIndex);
		}

		/// <summary>
		/// The selected index is the key htPlugins was filled with in AddPlugins, so both must stay
		/// in step.
		/// </summary>
		private void ctlLBPlugins_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The property grid edits the plugin's live Settings object, not a copy.
			if(this.ctlLBPlugins.SelectedIndex >= 0)
				this.ctlPGPlugins.SelectedObject = ((Plugins.IPlugin)htPlugins[this.ctlLBPlugins.SelectedIndex]).Settings;
			else
				this.ctlPGPlugins.SelectedObject = null;
		}

		private void Settings_Load(object sender, System.EventArgs e)
		{
			PopulateSettings();
		}

		/// <summary>
		/// Closing fires however the form closes, so the only test that separates saving from
		/// discarding is DialogResult.
		/// </summary>
		private void Settings_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// OK writes back both the dialog fields and each listed plugin's settings.
			if(this.DialogResult == DialogResult.OK)
			{
				SaveSettings();

				foreach(Plugins.IPlugin plugin in htPlugins.Values)
					plugin.SaveSettings();
			
				// Only the first child of the central control is checked; if it implements
				// ICenterControl it redraws from the saved settings.
				if(MainForm.CentralControl.Controls != null && MainForm.CentralControl.Controls.Count > 0)
					if(MainForm.CentralControl.Controls[0] is Library.ICenterControl)
					{
						(MainForm.CentralControl.Controls[0] as Library.ICenterControl).RefreshContents();
						return;
					}

				// The return keeps the reload below from discarding the values just saved.
				return;
			}

			// On any other close, each plugin's settings are reloaded, which undoes edits made in
			// the property grid.
			foreach(Plugins.IPlugin plugin in htPlugins.Values)
				plugin.LoadSettings();
		}

		private void ctlTabCtl_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Runs on every tab switch, so the property grid on the newly shown page is handled
			// each time it appears.
			NETXP.Library.Utility.FixPropertyGridsAndTreeViews(ctlTabCtl.SelectedTab);
		}

		/// <summary>
		/// Opens the settings topic inside the compiled help file in the startup folder.
		/// </summary>
		private void HelpBtn_Click(object sender, System.EventArgs e)
		{
			Library.Utility.HtmlHelp(this.Handle, System.Windows.Forms.Application.StartupPath + @"\Help.chm::/Files/General/settings.htm", Library.Utility.HH_DISPLAY_TOPIC, 0);
		}
	}
}
