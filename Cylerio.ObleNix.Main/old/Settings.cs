/*
 * A settings dialog that loads the program's stored options and its plugins' settings into its
 * controls, lets the user edit them, and writes them back when closed with OK. Settings_Load calls
 * PopulateSettings, which reads the settings object through MainForm and rebuilds the plugin list
 * from three plugin folders, recording each listed plugin in htPlugins by its list index. The
 * reset link acts at once, whatever the dialog result, and refills the controls when stored
 * settings were reset. Settings_Closing either saves the controls and every listed plugin or
 * reloads every listed plugin's settings.
 */
namespace Cylerio.ObleNix.Main
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Cylerio.ObleNix.Library;
	using Cylerio.ObleNix.Plugins;

	/// <summary>
	/// Derives from NETXP.Forms.Dialog, whose inherited OKBtn and CancelBtn are positioned in
	/// InitializeComponent and whose DialogResult decides what Settings_Closing does.
	/// </summary>
	public class Settings : NETXP.Forms.Dialog
	{
		private System.Windows.Forms.TabControl ctlTabCtl;
		private System.Windows.Forms.TabPage ctlTPGeneral;
		private System.Windows.Forms.TabPage ctlTPMSI;
		private System.Windows.Forms.ListBox ctlLBMergemodpaths;
		private NETXP.Controls.XPButton ctlBtnAdd;
		private NETXP.Controls.XPButton ctlBtnRemove;
		private System.Windows.Forms.Panel ctlPnlSkinnedTP1;
		private NETXP.Controls.XPGroupBox ctlGrpMergemodpaths;
		private System.Windows.Forms.Panel ctlPnlSkinnedTP2;
		private NETXP.Controls.XPGroupBox ctlGrpResetsettings;
		private NETXP.Controls.XPCheckBox ctlChkCleardocs;
		private NETXP.Controls.XPCheckBox ctlChkResettoolbars;
		private NETXP.Controls.XPCheckBox ctlChkResetdocking;
		private NETXP.Controls.TaskPane.XPLink ctlLnkApplyreset;
		private NETXP.Controls.XPGroupBox ctlGrpUI;
		private System.Windows.Forms.Label ctlLblInterface;
		private System.Windows.Forms.ComboBox ctlCBInterface;
		private NETXP.Controls.XPGroupBox ctlGrpAutosave;
		private NETXP.Controls.XPCheckBox ctlChkAutosave;
		private System.Windows.Forms.ComboBox ctlCBAutosave;
		private NETXP.Controls.XPButton ctlBtnPreview;
		private System.Windows.Forms.ListBox ctlLBPlugins;
		private System.Windows.Forms.Panel ctlPnlPlugins;
		private System.Windows.Forms.Label ctlLblPlugins;
		private System.Windows.Forms.PropertyGrid ctlPGPlugins;
		private NETXP.Controls.XPCheckBox ctlChkResetplugins;
		private System.Windows.Forms.FolderBrowserDialog cmpBrowseMergemod;
		private NETXP.Controls.XPGroupBox ctlGBInternet;
		private NETXP.Controls.XPCheckBox ctlChkProxy;
		private System.Windows.Forms.Label ctlLblHost;
		private System.Windows.Forms.TextBox ctlTxtHost;
		private System.Windows.Forms.TextBox ctlTxtPort;
		private System.Windows.Forms.Label ctlLblPort;
		private NETXP.Controls.XPButton HelpBtn;

		/// <summary>
		/// Supplies the settings object, plugin manager, main form and central control that the
		/// load, save, reset and closing code reads.
		/// </summary>
		public IMainForm MainForm;
		/// <summary>
		/// Maps each ctlLBPlugins index to the IPlugin shown at that index.
		/// </summary>
		private Hashtable htPlugins;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		public Settings() 
		{
			InitializeComponent();
			htPlugins = new Hashtable();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// ctlCBAutosave and ctlBtnRemove start disabled here, and their handlers enable them
		/// later. The item order of ctlCBInterface and ctlCBAutosave is relied on by
		/// PopulateSettings, GetVisualStyle and SaveSettings.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Settings));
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
			this.ctlTabCtl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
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
			this.ctlLnkApplyreset.ColorTable = new NETXP.Library.DynamicColorTable();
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

		/// <summary>
		/// Runs on Load and again after a plugin reset. Each time, every control is overwritten
		/// from the stored settings, so unsaved edits in the dialog are lost.
		/// </summary>
		private void PopulateSettings()
		{
			// MainForm must be assigned before the dialog loads, because every read here goes
			// through it.
			Library.Settings theSettings = (Library.Settings)MainForm.SettingsObject;
			int val = 0;
			// The cases must follow the item order of ctlCBInterface and match GetVisualStyle. An
			// unknown style leaves val at 0.
			switch (theSettings.Style)
			{
				case VisualStyle.Office2K3: val = 0; break;
				case VisualStyle.VS2008: val = 1; break;
				case VisualStyle.VS2K3: val = 2; break;
			}
			ctlCBInterface.SelectedIndex = val;
			// Setting Checked raises ctlChkAutosave_CheckedChanged only when the value changes,
			// and that handler enables or disables the interval list to match.
			ctlChkAutosave.Checked = theSettings.AutoSave;
			// Rounds a stored interval up to the next one the list offers. For example, 7 minutes
			// shows as "10 minutes" and 0 shows as "1 minute". A value above 30 selects no item.
			if (theSettings.AutoSaveMinutes <= 1)
				ctlCBAutosave.SelectedIndex = 0;
			else if (theSettings.AutoSaveMinutes <= 3)
				ctlCBAutosave.SelectedIndex = 1;
			else if (theSettings.AutoSaveMinutes <= 5)
				ctlCBAutosave.SelectedIndex = 2;
			else if (theSettings.AutoSaveMinutes <= 10)
				ctlCBAutosave.SelectedIndex = 3;
			else if (theSettings.AutoSaveMinutes <= 15)
				ctlCBAutosave.SelectedIndex = 4;
			else if (theSettings.AutoSaveMinutes <= 30)
				ctlCBAutosave.SelectedIndex = 5;
			ctlChkProxy.Checked = theSettings.UseProxyServer;
			ctlTxtHost.Text = theSettings.ProxyHost;
			// The port is shown as text and parsed back in SaveSettings.
			ctlTxtPort.Text = theSettings.ProxyPort.ToString();
			// The list is cleared first so that a second call does not add every path twice.
			ctlLBMergemodpaths.Items.Clear();
			foreach (string searchpath in theSettings.MergeModuleSearchPaths)
				ctlLBMergemodpaths.Items.Add(searchpath);
			// The map and the list are cleared together so their indexes stay aligned.
			htPlugins.Clear();
			ctlLBPlugins.Items.Clear();
			// Directory.GetFiles throws if a folder does not exist, so each of these three folders
			// is required.
			AddPlugins(Application.StartupPath + "\\Plugins\\Add-Ins");
			AddPlugins(Application.StartupPath + "\\Plugins\\Formats");
			AddPlugins(Application.StartupPath + "\\Plugins\\Tree");
		}

		/// <summary>
		/// For each "*.plugin.xml" file in the folder, finds the loaded plugin registered for that
		/// file, reloads its settings and lists it by display name. The folder is searched only at
		/// its top level.
		/// </summary>
		private void AddPlugins(string path)
		{
			foreach (string pluginPath in System.IO.Directory.GetFiles(path, "*.plugin.xml"))
			{
				// For example, if the file matches the third value enumerated from the table, i
				// ends at 2 and Plugins[2] is used.
				int i = 0;
				// Finds the position of this file among the PluginTable keys, then uses that
				// position to index Plugins. The enumeration order of the table and the Plugins
				// order must therefore match.
				foreach (object pluginPath2 in MainForm.PluginManager.PluginTable.Keys)
				{
					if (MainForm.PluginManager.PluginTable[pluginPath2].Equals(pluginPath))
						break;
					i++;
				}
				// If the file is not in the table, the loop above ran to the end and i is past the
				// last plugin. This check keeps that index from being used.
				if (MainForm.PluginManager.PluginTable.ContainsValue(pluginPath))
				{
					try
					{
						MainForm.PluginManager.Plugins[i].LoadSettings();
					}
					catch (Exception)
					{
						// A plugin whose settings fail to load is left out of the list and out of
						// htPlugins.
						continue;
					}
					// A plugin with no Settings object has its settings loaded but is not listed,
					// so closing the dialog neither saves nor reloads it.
					if (MainForm.PluginManager.Plugins[i].Settings != null)
					{
						PluginInfo pinfo;
						MainForm.PluginManager.Plugins[i].GetPluginInfo(out pinfo);
						// Items.Add returns the new item's index, which is 0, 1, 2 and so on in
						// the order plugins are added across all three folders.
						int idx = ctlLBPlugins.Items.Add(pinfo.Name);
						// The key is the list box index, so selection lookups work only while
						// items are added here and nowhere else.
						htPlugins.Add(idx, MainForm.PluginManager.Plugins[i]);
					}
				}
			}
		}

		/// <summary>
		/// Called only when the dialog closes with OK. It copies the control values into the shared
		/// settings object and then has the main form rebuild its renderers so that a new style
		/// applies.
		/// </summary>
		private void SaveSettings()
		{
			Library.Settings theSettings = (Library.Settings)MainForm.SettingsObject;
			theSettings.Style = GetVisualStyle();
			theSettings.AutoSave = ctlChkAutosave.Checked;
			// Takes the first two characters of the item text and trims them, so "1 minute" gives
			// 1, "10 minutes" gives 10 and "30 minutes" gives 30. Every item must start with a
			// number of at most two digits.
			// With no item selected, the stored interval is kept.
			if (ctlCBAutosave.SelectedItem != null)
				theSettings.AutoSaveMinutes = int.Parse(ctlCBAutosave.SelectedItem.ToString().Substring(0, 2).Trim());
			theSettings.UseProxyServer = ctlChkProxy.Checked;
			theSettings.ProxyHost = ctlTxtHost.Text;
			// A port that is not a valid integer is stored as 80.
			try
			{ theSettings.ProxyPort = int.Parse(ctlTxtPort.Text); }
			catch (Exception) { theSettings.ProxyPort = 80; }
			// The stored list is replaced by the list box contents, so removed paths are dropped
			// and the list box order is kept.
			theSettings.MergeModuleSearchPaths.Clear();
			foreach (string searchpath in ctlLBMergemodpaths.Items)
				theSettings.MergeModuleSearchPaths.Add(searchpath);
			(MainForm.FormObject as MainForm).InitRenderers();
		}

		/// <summary>
		/// Applies the checked resets immediately, whether or not the dialog later closes with OK.
		/// </summary>
		private void ctlLnkApplyreset_Click(object sender, System.EventArgs e)
		{
			// retransform records a reset of stored settings that needs the controls refilled.
			// changeddockorbars records a reset that needs the restart notice.
			bool retransform = false, changeddockorbars = false;
			if (ctlChkCleardocs.Checked)
			{
				(MainForm.SettingsObject as Library.Settings).RecentProjects.Clear();
				(MainForm.FormObject as MainForm).UpdateRecent();
			}
			if (ctlChkResetdocking.Checked)
			{
				(MainForm.FormObject as MainForm).ResetDocking();
				changeddockorbars = true;
			}
			if (ctlChkResettoolbars.Checked)
			{
				(MainForm.FormObject as MainForm).ResetToolbars();
				changeddockorbars = true;
			}
			if (ctlChkResetplugins.Checked)
			{
				(MainForm.FormObject as MainForm).ResetSettings();
				(MainForm.FormObject as MainForm).ResetPluginSettings();
				retransform = true;
			}
			// The reset changed the stored settings, so the controls and the plugin list are
			// filled again from them.
			if (retransform)
				PopulateSettings();
			// Docking and toolbar resets take effect only after a restart, so the user is told.
			if (changeddockorbars)
				NETXP.Library.Msg.Notify(this, Application.ProductName, "The toolbar and/or docking layouts will be restored the next time you start ObleNix.");
		}

		/// <summary>
		/// Shared by SaveSettings and the preview so that both map the combo index the same way.
		/// </summary>
		private VisualStyle GetVisualStyle()
		{
			// Any other index, including -1 for no selection, maps to VS2K3.
			if (ctlCBInterface.SelectedIndex == 0)
				return VisualStyle.Office2K3;
			else if (ctlCBInterface.SelectedIndex == 1)
				return VisualStyle.VS2008;
			else
				return VisualStyle.VS2K3;
		}

		/// <summary>
		/// Shows the chosen style in a modal preview without storing it.
		/// </summary>
		private void ctlBtnPreview_Click(object sender, System.EventArgs e)
		{
			PreviewForm comp = new PreviewForm();
			comp.SetRenderer(GetVisualStyle());
			comp.ShowDialog(this);
		}

		private void ctlChkAutosave_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.ctlChkAutosave.Checked == true)
			{
				this.ctlCBAutosave.Enabled = true;
			}
			else
			{
				this.ctlCBAutosave.Enabled = false;
			}
		}

		/// <summary>
		/// Appends the chosen folder as it is. Nothing compares it with the entries already in the
		/// list.
		/// </summary>
		private void ctlBtnAdd_Click(object sender, System.EventArgs e)
		{
			if (this.cmpBrowseMergemod.ShowDialog(this) == DialogResult.OK)
				this.ctlLBMergemodpaths.Items.Add(this.cmpBrowseMergemod.SelectedPath);
		}

		/// <summary>
		/// Keeps Remove enabled only while a path is selected.
		/// </summary>
		private void ctlLBMergemodpaths_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.ctlLBMergemodpaths.SelectedIndex >= 0)
				this.ctlBtnRemove.Enabled = true;
			else
				this.ctlBtnRemove.Enabled = false;
		}

		private void ctlBtnRemove_Click(object sender, System.EventArgs e)
		{
			// Remove is enabled only while an item is selected, so SelectedIndex is not -1 here.
			this.ctlLBMergemodpaths.Items.RemoveAt(this.ctlLBMergemodpaths.SelectedIndex);
		}

		/// <summary>
		/// The property grid edits the plugin's Settings object directly. That is why
		/// Settings_Closing reloads settings when the dialog is not confirmed.
		/// </summary>
		private void ctlLBPlugins_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.ctlLBPlugins.SelectedIndex >= 0)
				this.ctlPGPlugins.SelectedObject = ((IPlugin)htPlugins[ctlLBPlugins.SelectedIndex]).Settings;
			else
				this.ctlPGPlugins.SelectedObject = null;
		}

		private void Settings_Load(object sender, System.EventArgs e)
		{
			PopulateSettings();
		}

		private void Settings_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// On OK, the form settings and each listed plugin's settings are saved.
			if (DialogResult == DialogResult.OK)
			{
				SaveSettings();

				IPlugin iplugin;
				// A Hashtable enumerates its values in no defined order, so plugins are saved in
				// no particular sequence.
				foreach (object ipl in htPlugins.Values)
				{
					iplugin = (IPlugin)ipl;
					iplugin.SaveSettings();
				}

				// Only the first central control is refreshed, and only when it implements
				// ICenterControl.
				if (MainForm.CentralControl.Controls != null && MainForm.CentralControl.Controls.Count > 0)
					if (MainForm.CentralControl.Controls[0] is ICenterControl)
						(MainForm.CentralControl.Controls[0] as ICenterControl).RefreshContents();
			}
			else
			{
				// On any other result, each plugin reloads its settings, which discards edits made
				// in the property grid.
				IPlugin iplugin;
				foreach (object ipl in htPlugins.Values)
				{
					iplugin = (IPlugin)ipl;
					iplugin.LoadSettings();
				}
			}
		}

		private void ctlTabCtl_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Applied to the tab that has just become visible.
			NETXP.Library.Utility.FixPropertyGridsAndTreeViews(ctlTabCtl.SelectedTab);
		}

		/// <summary>
		/// Opens the settings topic in the Help.chm file in the application's startup folder, with
		/// this form's handle as the owner window.
		/// </summary>
		private void HelpBtn_Click(object sender, System.EventArgs e)
		{
			Library.Utility.HtmlHelp(Handle, Application.StartupPath + "\\Help.chm::/Files/General/settings.htm", Library.Utility.HH_DISPLAY_TOPIC, 0);
		}
	}
}
