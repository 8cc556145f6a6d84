/*
 * A Windows Forms control edits the ODBC drivers, data sources and translators of a setup project
 * kept in a DataSet, whose tables mirror Windows Installer tables such as Component,
 * FeatureComponents, File, ODBCDriver, ODBCDataSource and ODBCTranslator. The host calls
 * AssignMainForm and AssignProject, then Attach, which hooks the shared property grid and builds
 * the tree views from the tables. Each tree node carries its DataRow in Tag. Selecting a node
 * builds a grid object from that row, and grid edits are written back into the rows. Every change
 * ends with SaveData and LoadData, which rebuild the trees and use the remembered selection rows
 * to select the same items again. Add commands create a Component row with a fresh GUID, link it
 * to the feature chosen in the filter, and then add the ODBC row; the existing-item variants read
 * the local ODBC configuration through the ODBC API and the registry.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using NETXP.Win32;
using NETXP.Library;
using Utility = Cylerio.ObleNix.Library.Utility;
using StringCollection = System.Collections.Specialized.StringCollection;
using Cylerio.ObleNix.Plugins;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI {
	/// <summary>
	/// Hosted as a center panel through ICenterControl; the main form supplies the property grid,
	/// renderers and edit-menu wiring, so the control needs AssignMainForm before Attach is called.
	/// </summary>
	public class CCODBC : System.Windows.Forms.UserControl, Cylerio.ObleNix.Library.ICenterControl {
		private System.ComponentModel.IContainer components;
		private NETXP.Controls.Docking.TabControl ctlTabControl;
		private NETXP.Controls.Docking.TabPage ctlTPDriversDSN;
		private System.Windows.Forms.Label ctlTP1Label;
		private System.Windows.Forms.PropertyGrid ctlPropertyGrid;
		private System.Windows.Forms.Label ctlTP2Label;
		private System.Windows.Forms.ImageList cmpImageList;
		private System.Windows.Forms.Splitter ctlTP1Splitter;
		private NETXP.Controls.Bars.CommandContextMenu cmpTP1ContextMenu;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMNewdrv;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMAdddrv;
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSep1;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMNewdsn;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMAdddsn;
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSep2;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMRenameTP1;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMDeleteTP1;
		private NETXP.Controls.Bars.CommandContextMenu cmpTP2ContextMenu;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMNewxlator;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMAddxlator;
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSep3;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMDeleteTP2;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMRenameTP2;
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSep4;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMSetkey;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMClearkey;
		private System.Windows.Forms.TreeView ctlTP1TreeViewDrivers;
		private System.Windows.Forms.TreeView ctlTP2TreeView;
		private System.Windows.Forms.Label ctlDriverLabel;
		private System.Windows.Forms.TreeView ctlTP1TreeViewDSN;
		private System.Windows.Forms.Panel ctlDriverPanel;
		private System.Windows.Forms.Panel ctlDSNPanel;
		private System.Windows.Forms.Label ctlDSNLabel;
		/// <summary>
		/// Supplies the feature that new components are linked to; LoadData reads its combo to
		/// decide whether the control can be used.
		/// </summary>
		private FeatureFilter ctlFilter;
		private NETXP.Controls.Docking.TabPage ctlTPTranslators;
		/// <summary>
		/// Set only by AssignMainForm, and read from Attach onward for the property grid, renderers
		/// and ProjectChanged notifications.
		/// </summary>
		private IMainForm mainForm;
		/// <summary>
		/// The project DataSet whose tables are read and edited in place; no copy is made, so every
		/// change lands directly in the host's data.
		/// </summary>
		private DataSet project;
		/// <summary>
		/// Remembered DataRow of the last selected driver; PopulateTP1 compares rows by reference
		/// to reselect the node after a rebuild, and the AfterSelect handler resets it to null
		/// whenever nothing is selected.
		/// </summary>
		private object TP1SelDrv = null;
		private object TP1SelDSN = null;
		/// <summary>
		/// The same remembered selection for the translator tree, used by PopulateTP2.
		/// </summary>
		private object TP2SelObj = null;

		public CCODBC() {
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ){
			if( disposing ){
				if (components != null){ 
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCODBC));
			this.ctlTabControl = new NETXP.Controls.Docking.TabControl();
			this.ctlTPDriversDSN = new NETXP.Controls.Docking.TabPage();
			this.ctlDSNPanel = new System.Windows.Forms.Panel();
			this.ctlTP1TreeViewDSN = new System.Windows.Forms.TreeView();
			this.cmpImageList = new System.Windows.Forms.ImageList(this.components);
			this.ctlDSNLabel = new System.Windows.Forms.Label();
			this.ctlTP1Splitter = new System.Windows.Forms.Splitter();
			this.ctlDriverPanel = new System.Windows.Forms.Panel();
			this.ctlTP1TreeViewDrivers = new System.Windows.Forms.TreeView();
			this.ctlDriverLabel = new System.Windows.Forms.Label();
			this.ctlTP1Label = new System.Windows.Forms.Label();
			this.ctlTPTranslators = new NETXP.Controls.Docking.TabPage();
			this.ctlTP2TreeView = new System.Windows.Forms.TreeView();
			this.ctlTP2Label = new System.Windows.Forms.Label();
			this.cmpTP1ContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpCMNewdrv = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMAdddrv = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSep1 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMNewdsn = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMAdddsn = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSep2 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMDeleteTP1 = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMRenameTP1 = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSep4 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMSetkey = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMClearkey = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpTP2ContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpCMNewxlator = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMAddxlator = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSep3 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMDeleteTP2 = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMRenameTP2 = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.ctlFilter = new FeatureFilter();
			this.ctlTabControl.BeginInit();
			this.ctlTabControl.SuspendLayout();
			this.ctlTPDriversDSN.SuspendLayout();
			this.ctlDSNPanel.SuspendLayout();
			this.ctlDriverPanel.SuspendLayout();
			this.ctlTPTranslators.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlTabControl
			// 
			this.ctlTabControl.Appearance = NETXP.Controls.Docking.TabPosition.Top;
			this.ctlTabControl.BoldSelectedPage = true;
			this.ctlTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTabControl.Location = new System.Drawing.Point(0, 24);
			this.ctlTabControl.Name = "ctlTabControl";
			this.ctlTabControl.PixelArea = true;
			this.ctlTabControl.PixelBorder = false;
			this.ctlTabControl.PositionTop = true;
			this.ctlTabControl.ShowArrows = true;
			this.ctlTabControl.ShowClose = true;
			this.ctlTabControl.ShrinkPagesToFit = false;
			this.ctlTabControl.Size = new System.Drawing.Size(480, 352);
			this.ctlTabControl.TabIndex = 1;
			this.ctlTabControl.TabPages.AddRange(new NETXP.Controls.Docking.TabPage[] {
																																									 this.ctlTPDriversDSN,
																																									 this.ctlTPTranslators});
			this.ctlTabControl.Text = "tabControl1";
			this.ctlTabControl.SelectionChanged += new System.EventHandler(this.ctlTabControl_SelectionChanged);
			// 
			// ctlTPDriversDSN
			// 
			this.ctlTPDriversDSN.Controls.Add(this.ctlDSNPanel);
			this.ctlTPDriversDSN.Controls.Add(this.ctlTP1Splitter);
			this.ctlTPDriversDSN.Controls.Add(this.ctlDriverPanel);
			this.ctlTPDriversDSN.Controls.Add(this.ctlTP1Label);
			this.ctlTPDriversDSN.DockPadding.All = 4;
			this.ctlTPDriversDSN.Location = new System.Drawing.Point(0, 23);
			this.ctlTPDriversDSN.Name = "ctlTPDriversDSN";
			this.ctlTPDriversDSN.Size = new System.Drawing.Size(480, 329);
			this.ctlTPDriversDSN.TabIndex = 3;
			this.ctlTPDriversDSN.Text = "tabPage1";
			this.ctlTPDriversDSN.Title = "Drivers and DSNs";
			this.ctlTPDriversDSN.ToolTipText = "Drivers and DSNs";
			// 
			// ctlDSNPanel
			// 
			this.ctlDSNPanel.Controls.Add(this.ctlTP1TreeViewDSN);
			this.ctlDSNPanel.Controls.Add(this.ctlDSNLabel);
			this.ctlDSNPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlDSNPanel.Location = new System.Drawing.Point(219, 80);
			this.ctlDSNPanel.Name = "ctlDSNPanel";
			this.ctlDSNPanel.Size = new System.Drawing.Size(257, 245);
			this.ctlDSNPanel.TabIndex = 7;
			// 
			// ctlTP1TreeViewDSN
			// 
			this.ctlTP1TreeViewDSN.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTP1TreeViewDSN.HideSelection = false;
			this.ctlTP1TreeViewDSN.ImageList = this.cmpImageList;
			this.ctlTP1TreeViewDSN.LabelEdit = true;
			this.ctlTP1TreeViewDSN.Location = new System.Drawing.Point(0, 16);
			this.ctlTP1TreeViewDSN.Name = "ctlTP1TreeViewDSN";
			this.ctlTP1TreeViewDSN.Size = new System.Drawing.Size(257, 229);
			this.ctlTP1TreeViewDSN.TabIndex = 5;
			this.ctlTP1TreeViewDSN.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlTP1TreeViewDSN_MouseUp);
			this.ctlTP1TreeViewDSN.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlTP1TreeViewDSN_KeyUp);
			this.ctlTP1TreeViewDSN.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ctlTP1TreeViewDSN_AfterSelect);
			this.ctlTP1TreeViewDSN.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.ctlTP1TreeViewDSN_AfterLabelEdit);
			this.ctlTP1TreeViewDSN.Enter += new System.EventHandler(this.ctlTP1TreeViewDSN_Enter);
			// 
			// cmpImageList
			// 
			this.cmpImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.cmpImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.cmpImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImageList.ImageStream")));
			this.cmpImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ctlDSNLabel
			// 
			this.ctlDSNLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlDSNLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlDSNLabel.Location = new System.Drawing.Point(0, 0);
			this.ctlDSNLabel.Name = "ctlDSNLabel";
			this.ctlDSNLabel.Size = new System.Drawing.Size(257, 16);
			this.ctlDSNLabel.TabIndex = 6;
			this.ctlDSNLabel.Text = "Data Sources:";
			// 
			// ctlTP1Splitter
			// 
			this.ctlTP1Splitter.Location = new System.Drawing.Point(216, 80);
			this.ctlTP1Splitter.MinExtra = 120;
			this.ctlTP1Splitter.MinSize = 120;
			this.ctlTP1Splitter.Name = "ctlTP1Splitter";
			this.ctlTP1Splitter.Size = new System.Drawing.Size(3, 245);
			this.ctlTP1Splitter.TabIndex = 3;
			this.ctlTP1Splitter.TabStop = false;
			// 
			// ctlDriverPanel
			// 
			this.ctlDriverPanel.Controls.Add(this.ctlTP1TreeViewDrivers);
			this.ctlDriverPanel.Controls.Add(this.ctlDriverLabel);
			this.ctlDriverPanel.Dock = System.Windows.Forms.DockStyle.Left;
			this.ctlDriverPanel.Location = new System.Drawing.Point(4, 80);
			this.ctlDriverPanel.Name = "ctlDriverPanel";
			this.ctlDriverPanel.Size = new System.Drawing.Size(212, 245);
			this.ctlDriverPanel.TabIndex = 6;
			// 
			// ctlTP1TreeViewDrivers
			// 
			this.ctlTP1TreeViewDrivers.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTP1TreeViewDrivers.HideSelection = false;
			this.ctlTP1TreeViewDrivers.ImageList = this.cmpImageList;
			this.ctlTP1TreeViewDrivers.LabelEdit = true;
			this.ctlTP1TreeViewDrivers.Location = new System.Drawing.Point(0, 16);
			this.ctlTP1TreeViewDrivers.Name = "ctlTP1TreeViewDrivers";
			this.ctlTP1TreeViewDrivers.Size = new System.Drawing.Size(212, 229);
			this.ctlTP1TreeViewDrivers.TabIndex = 1;
			this.ctlTP1TreeViewDrivers.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlTP1TreeViewDrivers_MouseUp);
			this.ctlTP1TreeViewDrivers.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlTP1TreeViewDrivers_KeyUp);
			this.ctlTP1TreeViewDrivers.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ctlTP1TreeViewDrivers_AfterSelect);
			this.ctlTP1TreeViewDrivers.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.ctlTP1TreeViewDrivers_AfterLabelEdit);
			this.ctlTP1TreeViewDrivers.Enter += new System.EventHandler(this.ctlTP1TreeViewDrivers_Enter);
			// 
			// ctlDriverLabel
			// 
			this.ctlDriverLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlDriverLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlDriverLabel.Location = new System.Drawing.Point(0, 0);
			this.ctlDriverLabel.Name = "ctlDriverLabel";
			this.ctlDriverLabel.Size = new System.Drawing.Size(212, 16);
			this.ctlDriverLabel.TabIndex = 4;
			this.ctlDriverLabel.Text = "Drivers:";
			// 
			// ctlTP1Label
			// 
			this.ctlTP1Label.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlTP1Label.Location = new System.Drawing.Point(4, 4);
			this.ctlTP1Label.Name = "ctlTP1Label";
			this.ctlTP1Label.Size = new System.Drawing.Size(472, 76);
			this.ctlTP1Label.TabIndex = 0;
			this.ctlTP1Label.Text = "Here you can configure the ODBC drivers and data sources (DSNs) to be installed o" +
				"n the target machine. Right-click the tree view below to add a new driver. Rig" +
				"ht-click a driver in the tree view to define a data source for that driver. Y" +
				"ou can also add existing drivers and data sources from this machine.";
			this.ctlTP1Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlTP1Label.Visible = false;
			// 
			// ctlTPTranslators
			// 
			this.ctlTPTranslators.Controls.Add(this.ctlTP2TreeView);
			this.ctlTPTranslators.Controls.Add(this.ctlTP2Label);
			this.ctlTPTranslators.DockPadding.All = 4;
			this.ctlTPTranslators.Location = new System.Drawing.Point(0, 23);
			this.ctlTPTranslators.Name = "ctlTPTranslators";
			this.ctlTPTranslators.Size = new System.Drawing.Size(480, 329);
			this.ctlTPTranslators.TabIndex = 4;
			this.ctlTPTranslators.Text = "tabPage1";
			this.ctlTPTranslators.Title = "Translators";
			this.ctlTPTranslators.ToolTipText = "Translators";
			// 
			// ctlTP2TreeView
			// 
			this.ctlTP2TreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTP2TreeView.HideSelection = false;
			this.ctlTP2TreeView.ImageIndex = -1;
			this.ctlTP2TreeView.LabelEdit = true;
			this.ctlTP2TreeView.Location = new System.Drawing.Point(4, 64);
			this.ctlTP2TreeView.Name = "ctlTP2TreeView";
			this.ctlTP2TreeView.SelectedImageIndex = -1;
			this.ctlTP2TreeView.Size = new System.Drawing.Size(472, 261);
			this.ctlTP2TreeView.TabIndex = 5;
			this.ctlTP2TreeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlTP2TreeView_MouseUp);
			this.ctlTP2TreeView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlTP2TreeView_KeyUp);
			this.ctlTP2TreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ctlTP2TreeView_AfterSelect);
			this.ctlTP2TreeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.ctlTP2TreeView_AfterLabelEdit);
			// 
			// ctlTP2Label
			// 
			this.ctlTP2Label.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlTP2Label.Location = new System.Drawing.Point(4, 4);
			this.ctlTP2Label.Name = "ctlTP2Label";
			this.ctlTP2Label.Size = new System.Drawing.Size(472, 60);
			this.ctlTP2Label.TabIndex = 1;
			this.ctlTP2Label.Text = "Here you can configure ODBC translators to be installed on the target machine. R" +
				"ight-click the list below to add a new translator. You can also add existing t" +
				"ranslators from this machine.";
			this.ctlTP2Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlTP2Label.Visible = false;
			// 
			// cmpTP1ContextMenu
			// 
			this.cmpTP1ContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																																												this.cmpCMNewdrv,
																																												this.cmpCMAdddrv,
																																												this.cmpCMSep1,
																																												this.cmpCMNewdsn,
																																												this.cmpCMAdddsn,
																																												this.cmpCMSep2,
																																												this.cmpCMDeleteTP1,
																																												this.cmpCMRenameTP1,
																																												this.cmpCMSep4,
																																												this.cmpCMSetkey,
																																												this.cmpCMClearkey});
			// 
			// cmpCMNewdrv
			// 
			this.cmpCMNewdrv.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMNewdrv.Image")));
			this.cmpCMNewdrv.Text = "&New Driver";
			this.cmpCMNewdrv.Click += new System.EventHandler(this.cmpCMNewdrv_Click);
			// 
			// cmpCMAdddrv
			// 
			this.cmpCMAdddrv.Text = "&Add Existing Driver...";
			this.cmpCMAdddrv.Click += new System.EventHandler(this.cmpCMAdddrv_Click);
			// 
			// cmpCMSep1
			// 
			this.cmpCMSep1.Visible = false;
			// 
			// cmpCMNewdsn
			// 
			this.cmpCMNewdsn.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMNewdsn.Image")));
			this.cmpCMNewdsn.Text = "New Data &Source";
			this.cmpCMNewdsn.Visible = false;
			this.cmpCMNewdsn.Click += new System.EventHandler(this.cmpCMNewdsn_Click);
			// 
			// cmpCMAdddsn
			// 
			this.cmpCMAdddsn.Text = "Add &Existing Data Source...";
			this.cmpCMAdddsn.Visible = false;
			this.cmpCMAdddsn.Click += new System.EventHandler(this.cmpCMAdddsn_Click);
			// 
			// cmpCMDeleteTP1
			// 
			this.cmpCMDeleteTP1.Enabled = false;
			this.cmpCMDeleteTP1.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDeleteTP1.Image")));
			this.cmpCMDeleteTP1.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.cmpCMDeleteTP1.Text = "&Delete";
			this.cmpCMDeleteTP1.Click += new System.EventHandler(this.cmpCMDeleteTP1_Click);
			// 
			// cmpCMRenameTP1
			// 
			this.cmpCMRenameTP1.Enabled = false;
			this.cmpCMRenameTP1.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMRenameTP1.Image")));
			this.cmpCMRenameTP1.Shortcut = System.Windows.Forms.Shortcut.F2;
			this.cmpCMRenameTP1.Text = "&Rename";
			this.cmpCMRenameTP1.Click += new System.EventHandler(this.cmpCMRenameTP1_Click);
			// 
			// cmpCMSep4
			// 
			this.cmpCMSep4.Visible = false;
			// 
			// cmpCMSetkey
			// 
			this.cmpCMSetkey.Enabled = false;
			this.cmpCMSetkey.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMSetkey.Image")));
			this.cmpCMSetkey.Text = "Set &Key";
			this.cmpCMSetkey.Visible = false;
			this.cmpCMSetkey.Click += new System.EventHandler(this.cmpCMSetkey_Click);
			// 
			// cmpCMClearkey
			// 
			this.cmpCMClearkey.Enabled = false;
			this.cmpCMClearkey.Text = "&Clear Key";
			this.cmpCMClearkey.Visible = false;
			this.cmpCMClearkey.Click += new System.EventHandler(this.cmpCMClearkey_Click);
			// 
			// cmpTP2ContextMenu
			// 
			this.cmpTP2ContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																																												this.cmpCMNewxlator,
																																												this.cmpCMAddxlator,
																																												this.cmpCMSep3,
																																												this.cmpCMDeleteTP2,
																																												this.cmpCMRenameTP2});
			// 
			// cmpCMNewxlator
			// 
			this.cmpCMNewxlator.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMNewxlator.Image")));
			this.cmpCMNewxlator.Shortcut = System.Windows.Forms.Shortcut.Ins;
			this.cmpCMNewxlator.Text = "&New Translator";
			this.cmpCMNewxlator.Click += new System.EventHandler(this.cmpCMNewxlator_Click);
			// 
			// cmpCMAddxlator
			// 
			this.cmpCMAddxlator.Text = "&Add Existing Translator...";
			this.cmpCMAddxlator.Click += new System.EventHandler(this.cmpCMAddxlator_Click);
			// 
			// cmpCMDeleteTP2
			// 
			this.cmpCMDeleteTP2.Enabled = false;
			this.cmpCMDeleteTP2.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDeleteTP2.Image")));
			this.cmpCMDeleteTP2.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.cmpCMDeleteTP2.Text = "&Delete";
			this.cmpCMDeleteTP2.Click += new System.EventHandler(this.cmpCMDeleteTP2_Click);
			// 
			// cmpCMRenameTP2
			// 
			this.cmpCMRenameTP2.Enabled = false;
			this.cmpCMRenameTP2.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMRenameTP2.Image")));
			this.cmpCMRenameTP2.Shortcut = System.Windows.Forms.Shortcut.F2;
			this.cmpCMRenameTP2.Text = "&Rename";
			this.cmpCMRenameTP2.Click += new System.EventHandler(this.cmpCMRenameTP2_Click);
			// 
			// ctlFilter
			// 
			this.ctlFilter.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlFilter.Location = new System.Drawing.Point(0, 0);
			this.ctlFilter.Name = "ctlFilter";
			this.ctlFilter.Size = new System.Drawing.Size(480, 24);
			this.ctlFilter.TabIndex = 2;
			// 
			// CCODBC
			// 
			this.Controls.Add(this.ctlTabControl);
			this.Controls.Add(this.ctlFilter);
			this.Name = "CCODBC";
			this.Size = new System.Drawing.Size(480, 376);
			this.ctlTabControl.EndInit();
			this.ctlTabControl.ResumeLayout(false);
			this.ctlTPDriversDSN.ResumeLayout(false);
			this.ctlDSNPanel.ResumeLayout(false);
			this.ctlDriverPanel.ResumeLayout(false);
			this.ctlTPTranslators.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region ICenterControl Members

		public void AssignMainForm(Cylerio.ObleNix.Plugins.IMainForm m) {
			mainForm = m;
		}

		public void AssignProject(DataSet prj) {
			project = prj;
		}

		/// <summary>
		/// Order matters: the property grid has to be fetched before LoadData, because the populate
		/// methods and selection handlers write to ctlPropertyGrid.SelectedObject.
		/// </summary>
		public void Attach() {
			Utility.AddPropertiesItem(cmpTP1ContextMenu, mainForm);
			Utility.AddPropertiesItem(cmpTP2ContextMenu, mainForm);
			Utility.AttachEditMenu(mainForm, cmpTP1ContextMenu);
			// ctlPropertyGrid has no other assignment, so Detach and every grid access depend on
			// this line having run first.
			ctlPropertyGrid = mainForm.PropertyGrid;
			ctlPropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
			// Changes committed in the attribute collection editor are routed to this control
			// while it is attached.
			ODBCAttributeCollectionTypeEditor.ValueChanged += new EventHandler(this.ODBCAttributeCollectionTypeEditor_ValueChanged);
			LoadData();
		}

		/// <summary>
		/// Undoes each subscription made in Attach; removing with a new delegate works because C#
		/// delegates compare equal by target and method.
		/// </summary>
		public void Detach() {
			Utility.DelPropertiesItem(cmpTP1ContextMenu);
			Utility.DelPropertiesItem(cmpTP2ContextMenu);
			Utility.DetachEditMenus(mainForm);
			ctlPropertyGrid.PropertyValueChanged -= new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
			ODBCAttributeCollectionTypeEditor.ValueChanged -= new EventHandler(this.ODBCAttributeCollectionTypeEditor_ValueChanged);
		}

		/// <summary>
		/// Detaching first keeps the two event subscriptions from being added twice before Attach
		/// reloads the trees.
		/// </summary>
		public void RefreshContents() {
			Detach();
			Attach();
		}

		#endregion

		/// <summary>
		/// Rebuilds both tabs from the project tables; it is called after nearly every edit so the
		/// trees always show the current rows.
		/// </summary>
		private void LoadData() {
			ctlTabControl.Renderer = mainForm.DockingManager.Renderer;

			// A project with a Feature table but no feature selected disables the whole control,
			// since new components could not be linked to a feature.
			if (ctlFilter.FeatureCombo.SelectedIndex < 0 && project.Tables.Contains("Feature")) {
				Msg.Notify(this, Application.ProductName, "You cannot access the ODBC browser because you have not yet defined any features for the setup project."); 
				this.Enabled = false;
				return;
			}
			this.Enabled = true;
			// With no Feature table the filter is disabled but editing continues, and the add
			// commands then skip the FeatureComponents row.
			if (ctlFilter.FeatureCombo.SelectedIndex < 0) {
				ctlFilter.Enabled = false;
			}
			PopulateTP1();
			PopulateTP2();
		}

		/// <summary>
		/// Persists nothing by itself; it only tells the main form that the project changed.
		/// </summary>
		private void SaveData() {
			mainForm.ProjectChanged();
		}
		
		#region Population Methods
		/// <summary>
		/// Clears and refills both tree views on the Drivers and DSNs tab. Node order follows row
		/// order, and the node whose row matches TP1SelDrv or TP1SelDSN is selected again.
		/// </summary>
		private void PopulateTP1() {
			ctlPropertyGrid.SelectedObject = null;
			// The AfterSelect handlers are detached while the trees are cleared; otherwise
			// clearing would run them and reset TP1SelDrv and TP1SelDSN to null, losing the
			// selection that is restored below.
			this.ctlTP1TreeViewDrivers.AfterSelect -= new TreeViewEventHandler(this.ctlTP1TreeViewDrivers_AfterSelect);
			this.ctlTP1TreeViewDSN.AfterSelect -= new TreeViewEventHandler(this.ctlTP1TreeViewDSN_AfterSelect);
			ctlTP1TreeViewDrivers.ImageList = null;
			ctlTP1TreeViewDSN.ImageList = null;
			ctlTP1TreeViewDrivers.SelectedNode = null;
			ctlTP1TreeViewDSN.SelectedNode = null;
			ctlTP1TreeViewDrivers.Nodes.Clear();
			ctlTP1TreeViewDSN.Nodes.Clear();
			ctlTP1TreeViewDrivers.ImageList = cmpImageList;
			ctlTP1TreeViewDSN.ImageList = cmpImageList;
			// Reattached before the nodes are added, so setting SelectedNode during the loop runs
			// AfterSelect and fills the grid and context menu for the restored node.
			this.ctlTP1TreeViewDrivers.AfterSelect += new TreeViewEventHandler(this.ctlTP1TreeViewDrivers_AfterSelect);
			this.ctlTP1TreeViewDSN.AfterSelect += new TreeViewEventHandler(this.ctlTP1TreeViewDSN_AfterSelect);

			// Driver nodes always use image 0.
			foreach (DataRow row in project.Tables["ODBCDriver"].Rows) {
				TreeNode node = new TreeNode(row["Description"].ToString(),0,0);
				node.Tag = row;
				node.ImageIndex = 0;
				node.SelectedImageIndex = 0;
				ctlTP1TreeViewDrivers.Nodes.Add(node);
				if(row == TP1SelDrv) {
					ctlTP1TreeViewDrivers.SelectedNode = node;
				}
			}

			// A DSN node gets image 1 when its component's KeyPath equals the DSN's DataSource
			// key, and image 0 otherwise. The DSN AfterSelect handler reads this index to choose
			// between Set Key and Clear Key.
			foreach(DataRow row in project.Tables["ODBCDataSource"].Rows) {
				bool isKeypath = false;
				// If the lookup fails, for example because no Component row matches and index 0
				// throws, the exception is swallowed and the node keeps image 0.
				try {
					DataRow comprow = project.Tables["Component"].Select("Component='"+row["Component_"].ToString()+"'")[0];
					if(comprow["KeyPath"].ToString().Equals(row["DataSource"].ToString()))
						isKeypath = true;
				} catch (Exception) {}
				TreeNode node = new TreeNode(row["Description"].ToString(),isKeypath?1:0,isKeypath?1:0);
				node.Tag = row;
				node.ImageIndex = isKeypath?1:0;
				node.SelectedImageIndex = isKeypath?1:0;
				ctlTP1TreeViewDSN.Nodes.Add(node);
				if(row == TP1SelDSN) {
					ctlTP1TreeViewDSN.SelectedNode = node;
				}
			}
			if(ctlTP1TreeViewDrivers.SelectedNode != null) {
				ctlTP1TreeViewDrivers.SelectedNode.EnsureVisible();
			}
			if(ctlTP1TreeViewDSN.SelectedNode != null) {
				ctlTP1TreeViewDSN.SelectedNode.EnsureVisible();
			}
		}

		/// <summary>
		/// The same rebuild as PopulateTP1 for the translator tree, with AfterSelect detached while
		/// clearing so TP2SelObj survives until the matching row is reselected.
		/// </summary>
		private void PopulateTP2() {
			ctlPropertyGrid.SelectedObject = null;
			this.ctlTP2TreeView.AfterSelect -= new TreeViewEventHandler(this.ctlTP2TreeView_AfterSelect);
			ctlTP2TreeView.ImageList = null;
			ctlTP2TreeView.SelectedNode = null;
			ctlTP2TreeView.Nodes.Clear();
			ctlTP2TreeView.ImageList = cmpImageList;
			this.ctlTP2TreeView.AfterSelect += new TreeViewEventHandler(this.ctlTP2TreeView_AfterSelect);

			foreach (DataRow row in project.Tables["ODBCTranslator"].Rows) {
				TreeNode node = new TreeNode(row["Description"].ToString(),0,0);
				node.Tag = row;
				node.ImageIndex = 0;
				node.SelectedImageIndex = 0;
				ctlTP2TreeView.Nodes.Add(node);
				if(row == TP2SelObj) {
					ctlTP2TreeView.SelectedNode = node;
				}
			}
		}
		#endregion

		#region Driver Tab

		/// <summary>
		/// Renames a driver from its tree node. In AfterLabelEdit, e.Label holds the new text and
		/// e.Node.Text still holds the old one, which the data source lookup below relies on.
		/// </summary>
		private void ctlTP1TreeViewDrivers_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e) {
			// A null label means the edit ended without a change; empty labels are refused as
			// well.
			if (e.Label == null || e.Label.Length <= 0 || e.CancelEdit) {
				e.CancelEdit = true;
				return;
			}
			// An unchanged label is cancelled so no save or cascade happens.
			if (e.Label.Equals(e.Node.Text)) {
				e.CancelEdit = true;
				return;
			}

			// Data sources point to their driver by description text, so each DSN naming the old
			// description is moved to the new one. Single quotes are doubled for the
			// DataTable.Select filter, so a driver named O'X is matched as 'O''X'.
			foreach( DataRow row in project.Tables["ODBCDataSource"].Select("DriverDescription='"+e.Node.Text.Replace("'","''")+"'")) {
				row["DriverDescription"] = e.Label;
			}

			DataRow origrow = (DataRow)e.Node.Tag;
			origrow["Description"] = e.Label;
			e.Node.Tag = origrow;
			// The selection is cleared and set again, then AfterSelect is called directly, so the
			// grid is rebuilt from the renamed row and the DSN tree loses its selection.
			SaveData();
			ctlPropertyGrid.SelectedObject = null;
			this.ctlTP1TreeViewDSN.SelectedNode = null;
			this.ctlTP1TreeViewDrivers.SelectedNode = null;
			this.ctlTP1TreeViewDrivers.SelectedNode = e.Node;
			ctlTP1TreeViewDrivers_AfterSelect(sender,new TreeViewEventArgs(e.Node));
		}

		/// <summary>
		/// Builds the grid object for a driver row or a DSN row, together with its attribute rows.
		/// The grid object is a copy; edits reach the tables only through
		/// ctlPropertyGrid_PropertyValueChanged.
		/// </summary>
		private void PopulateTP1Grid(DataRow r, bool isDriver) {
			if (isDriver) {
				ObjODBCDriver driver = new ObjODBCDriver();
				driver.Name = r["Description"].ToString();
				driver.DriverFile = r["File_"].ToString();
				// A missing File_Setup column throws and falls back to the driver file. A DBNull
				// value gives an empty string, which is caught by the next check.
				try {
					driver.SetupFile = r["File_Setup"].ToString();
				} catch (Exception) {
					driver.SetupFile = driver.DriverFile;
				}
				// The grid always shows a setup file. For example, File_ "drvfile" with no setup
				// gives SetupFile "drvfile", and saving without a change writes null back, because
				// the save path stores a setup file only when it differs.
				if (driver.SetupFile == null || driver.SetupFile.Length <= 0) {
					driver.SetupFile = driver.DriverFile;
				}
				// The filter inserts the Driver key without escaping and collects every
				// ODBCAttribute row of this driver; a row whose Value cannot be read keeps the
				// attribute's default value.
				foreach (DataRow attribRow in project.Tables["ODBCAttribute"].Select("Driver_='"+r["Driver"].ToString()+"'")) {
					ODBCAttribute attrib = new ODBCAttribute();
					attrib.Name = attribRow["Attribute"].ToString();
					try {
						attrib.Value = attribRow["Value"].ToString();
					} catch (Exception) {}
					driver.Attributes.Add(attrib);
				}
				ctlPropertyGrid.SelectedObject = driver;
			} else {
				ObjODBCDSN dsn = new ObjODBCDSN();
				dsn.Name = r["Description"].ToString();
				dsn.Driver = r["DriverDescription"].ToString();
				// Registration is parsed as an int and cast to DSNType; the add commands store 0
				// for a system DSN and 1 otherwise, and int.Parse throws if the stored text is not
				// numeric.
				dsn.DataSourceType = (DSNType)int.Parse(r["Registration"].ToString());
				foreach (DataRow attribRow in project.Tables["ODBCSourceAttribute"].Select("DataSource_='"+r["DataSource"].ToString()+"'")) {
					ODBCAttribute attrib = new ODBCAttribute();
					attrib.Name = attribRow["Attribute"].ToString();
					try {
						attrib.Value = attribRow["Value"].ToString();
					} catch (Exception) {}
					dsn.Attributes.Add(attrib);
				}
				ctlPropertyGrid.SelectedObject = dsn;
			}
			
		}

		/// <summary>
		/// The context menu is shared by both trees on this tab, so this handler switches it to
		/// driver mode: the driver commands are shown and the DSN and key commands are hidden. It
		/// then enables Delete and Rename only when a node with a row is selected.
		/// </summary>
		private void ctlTP1TreeViewDrivers_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e) {
			ctlPropertyGrid.SelectedObject = null;
			TP1SelDrv = null;
			cmpCMDeleteTP1.Enabled = false;
			cmpCMRenameTP1.Enabled = false;
			cmpCMNewdsn.Enabled = false;
			cmpCMAdddsn.Enabled = false;
			cmpCMNewdrv.Enabled = true;
			cmpCMAdddrv.Enabled = true;
			cmpCMSetkey.Enabled = false;
			cmpCMClearkey.Enabled = false;
			cmpCMAdddrv.Visible = true;
			cmpCMAdddsn.Visible = false;
			cmpCMClearkey.Visible = false;
			cmpCMSetkey.Visible = false;
			cmpCMNewdrv.Visible = true;
			cmpCMNewdsn.Visible = false;
			cmpCMSep1.Visible = false;
			cmpCMSep2.Visible = true;
			cmpCMSep4.Visible = false;
			// Tag is checked together with SelectedNode because a null selection, which the
			// right-click handler can pass in, leaves only the reset state above.
			if (ctlTP1TreeViewDrivers.SelectedNode != null && ctlTP1TreeViewDrivers.SelectedNode.Tag != null) {
				cmpCMDeleteTP1.Enabled = true;
				cmpCMRenameTP1.Enabled = true;
				PopulateTP1Grid((DataRow)ctlTP1TreeViewDrivers.SelectedNode.Tag, true);
				TP1SelDrv = ctlTP1TreeViewDrivers.SelectedNode.Tag;
			}
		}

		/// <summary>
		/// Shift+F10 or the Apps key opens the same menu as a right-click, anchored at the tree's
		/// top-left corner.
		/// </summary>
		private void ctlTP1TreeViewDrivers_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
			if ((e.Shift && e.KeyCode.Equals(Keys.F10)) || e.KeyCode.Equals(Keys.Apps)) {
				cmpTP1ContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpTP1ContextMenu.Show((Control)sender,new Point(0,0));
			}
		}

		/// <summary>
		/// A right-click first moves the selection to the node under the pointer, or to none over
		/// empty space, so the menu always acts on what was clicked.
		/// </summary>
		private void ctlTP1TreeViewDrivers_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			if (e.Button == MouseButtons.Right) {
				TreeNode orignode = ctlTP1TreeViewDrivers.SelectedNode;
				ctlTP1TreeViewDrivers.SelectedNode = ctlTP1TreeViewDrivers.GetNodeAt( e.X, e.Y);
				// The handler is called directly only when the selection changed, which keeps the
				// grid and the menu state in step with the new node, including the null case.
				if (orignode != ctlTP1TreeViewDrivers.SelectedNode) {
					ctlTP1TreeViewDrivers_AfterSelect(
						ctlTP1TreeViewDrivers,
						new TreeViewEventArgs(ctlTP1TreeViewDrivers.SelectedNode));
				}
				cmpTP1ContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpTP1ContextMenu.Show((Control)sender,new Point(e.X,e.Y));
			}
		}

		/// <summary>
		/// Writes a grid edit back to the row of the node selected in the matching tree; the type
		/// of the grid object decides whether that is the driver tree, the DSN tree or the
		/// translator tree. Every branch ends with SaveData and LoadData.
		/// </summary>
		private void ctlPropertyGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e) {
			if (ctlPropertyGrid.SelectedObject is ObjODBCDriver) {
				DataRow driverrow = (DataRow)ctlTP1TreeViewDrivers.SelectedNode.Tag;
				// A rename is handled on its own and returns early, so the attribute rows are not
				// rewritten for a Name change.
				if (e.ChangedItem.Label.Equals("Name")) {
					if (e.ChangedItem.Value == null || e.ChangedItem.Value.ToString().Length <= 0) {
						return;
					}
					if (e.ChangedItem.Value == e.OldValue) {
						return;
					}
					// As in the label-edit rename, data sources that name the old driver
					// description are moved to the new one before the driver row changes.
					foreach(DataRow row in project.Tables["ODBCDataSource"].Select("DriverDescription='"+e.OldValue.ToString().Replace("'","''")+"'")) {
						row["DriverDescription"] = e.ChangedItem.Value.ToString();
					}
					driverrow["Description"] = e.ChangedItem.Value.ToString();
					SaveData();
					LoadData();
					return;
				}
				ObjODBCDriver odbcdr = (ObjODBCDriver)ctlPropertyGrid.SelectedObject;
				// Attribute changes are saved by deleting every attribute row of the driver and
				// adding the grid's list again.
				foreach (DataRow odbcattrowcheck in project.Tables["ODBCAttribute"].Select("Driver_='"+driverrow["Driver"].ToString()+"'")) {
					odbcattrowcheck.Delete();
				}
				// Delete only marks the rows; AcceptChanges removes them from the table so the
				// re-added rows do not clash with them. It also commits any other pending changes
				// in this table.
				project.Tables["ODBCAttribute"].AcceptChanges();
				StringCollection sc = new StringCollection();
				// Duplicate names keep their first entry: for example, A=1, B=2, A=3 in the grid
				// gives the rows A=1 and B=2.
				foreach (ODBCAttribute attrib in odbcdr.Attributes) {
					if (!sc.Contains(attrib.Name)) {
						sc.Add(attrib.Name);
						project.Tables["ODBCAttribute"].Rows.Add(new object[] {driverrow["Driver"].ToString(), attrib.Name, attrib.Value,});
					}
				}
				driverrow["File_"] = odbcdr.DriverFile;
				// The setup file is stored only when it is non-empty and differs from the driver
				// file; otherwise the column is set to null, which reverses the fallback in
				// PopulateTP1Grid.
				if (odbcdr.SetupFile != null && odbcdr.SetupFile.Length > 0 && !odbcdr.SetupFile.Equals(odbcdr.DriverFile)) {
					driverrow["File_Setup"] = odbcdr.SetupFile;
				} else {
					driverrow["File_Setup"] = null;
				}
				SaveData();
				LoadData();
			} else if (ctlPropertyGrid.SelectedObject is ObjODBCDSN) {
				// For a DSN the rename needs no cascade, because other rows do not refer to a DSN
				// by description.
				DataRow dsnrow = (DataRow)ctlTP1TreeViewDSN.SelectedNode.Tag;
				if (e.ChangedItem.Label.Equals("Name")) {
					if (e.ChangedItem.Value == null || e.ChangedItem.Value.ToString().Length <= 0) {
						return;
					}
					if (e.ChangedItem.Value == e.OldValue) {
						return;
					}
					dsnrow["Description"] = e.ChangedItem.Value.ToString();
					SaveData();
					LoadData();
					return;
				}
				// The DSN attributes are rewritten in the same delete, accept and re-add way,
				// again keeping the first of any duplicate names.
				ObjODBCDSN odbcdrdsn = (ObjODBCDSN)ctlPropertyGrid.SelectedObject;
				foreach (DataRow odbcattrowcheck in project.Tables["ODBCSourceAttribute"].Select("DataSource_='"+dsnrow["DataSource"].ToString()+"'")) {
					odbcattrowcheck.Delete();
				}
				project.Tables["ODBCSourceAttribute"].AcceptChanges();
				StringCollection sc = new StringCollection();
				foreach (ODBCAttribute attrib in odbcdrdsn.Attributes) {
					if (!sc.Contains(attrib.Name)) {
						sc.Add(attrib.Name);
						project.Tables["ODBCSourceAttribute"].Rows.Add(new object[] {dsnrow["DataSource"].ToString(), attrib.Name, attrib.Value,});
					}
				}
				
				// The driver description and the registration type chosen in the grid are stored
				// as they are; the enum is written back as its integer value.
				dsnrow["DriverDescription"] = odbcdrdsn.Driver;
				dsnrow["Registration"] = (int)odbcdrdsn.DataSourceType;
				SaveData();
				LoadData();
			} else if (ctlPropertyGrid.SelectedObject is ObjODBCXlator) {
				// Translators have no attribute table, so only the name, translator file and setup
				// file are written back.
				DataRow translatorrow = (DataRow)ctlTP2TreeView.SelectedNode.Tag;
				if (e.ChangedItem.Label.Equals("Name")) {
					if (e.ChangedItem.Value == null || e.ChangedItem.Value.ToString().Length <= 0) {
						return;
					}
					if (e.ChangedItem.Value == e.OldValue) {
						return;
					}
					translatorrow["Description"] = e.ChangedItem.Value.ToString();
					SaveData();
					LoadData();
					return;
				}
				ObjODBCXlator odbcdr = (ObjODBCXlator)ctlPropertyGrid.SelectedObject;
				translatorrow["File_"] = odbcdr.TranslatorFile;
				if (odbcdr.SetupFile != null && odbcdr.SetupFile.Length > 0 && !odbcdr.SetupFile.Equals(odbcdr.TranslatorFile)) {
					translatorrow["File_Setup"] = odbcdr.SetupFile;
				} else {
					translatorrow["File_Setup"] = null;
				}
				SaveData();
				LoadData();
			}
		}

		/// <summary>
		/// The keyboard shortcut for the translator menu, matching the one on the driver tree.
		/// </summary>
		private void ctlTP2TreeView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
			if ((e.Shift && e.KeyCode.Equals(Keys.F10)) || e.KeyCode.Equals(Keys.Apps)) {
				cmpTP2ContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpTP2ContextMenu.Show((Control)sender,new Point(0,0));
			}
		}

		/// <summary>
		/// The right-click selection logic of the driver tree, applied to the translator tree.
		/// </summary>
		private void ctlTP2TreeView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			if (e.Button == MouseButtons.Right) {
				TreeNode orignode = ctlTP2TreeView.SelectedNode;
				ctlTP2TreeView.SelectedNode = ctlTP2TreeView.GetNodeAt( e.X, e.Y);
				if (orignode != ctlTP2TreeView.SelectedNode) {
					ctlTP2TreeView_AfterSelect(
						ctlTP2TreeView,
						new TreeViewEventArgs(ctlTP2TreeView.SelectedNode));
				}
				cmpTP2ContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpTP2ContextMenu.Show((Control)sender,new Point(e.X,e.Y));
			}
		}

		/// <summary>
		/// Builds a unique ODBCDriver key from a display name. Each character that is not an ASCII
		/// letter or digit becomes '_'. The result is prefixed with "ODBC_", cut to 70 characters,
		/// and numbered until no driver row uses it.
		/// </summary>
		private string CreateDriverKey(string driverName) {
			// string.Replace swaps every occurrence of that character at once; the length never
			// changes, so index i stays valid.
			for (int i = 0; i < driverName.Length; i++) {
				if (!char.IsLetterOrDigit(driverName,i) || driverName[i] > 127) {
					if (driverName[i] != '_') {
						driverName = driverName.Replace(driverName[i],'_');
					}
				}
			}
			// For example, "New Driver 1" becomes "ODBC_New_Driver_1".
			driverName = "ODBC_"+driverName;
			// The number is appended after this cut, so a key that needed one can be longer than
			// 70 characters.
			if (driverName.Length > 70) {
				driverName = driverName.Substring(0,70);
			}
			string retval = driverName;
			int junkint = 0;
			bool needs_new = false;
			// The first pass tests the bare key. Each clash increments the counter, and later
			// passes test key plus counter: "ODBC_New_Driver_1", then "ODBC_New_Driver_11", then
			// "ODBC_New_Driver_12". With an empty table the bare key is returned.
			do {
				needs_new = false;
				foreach (DataRow row in project.Tables["ODBCDriver"].Rows) {
					if (junkint >= 1) {
						retval = driverName+junkint.ToString();
					}
					if (row["Driver"].ToString().Equals(retval)) {
						needs_new = true;
						junkint++;
						break;
					}
				}
			} while(needs_new);
			return retval;
		}

		/// <summary>
		/// Returns the first "New Driver n", counting from 1, that no driver row uses as
		/// Description; it scans the whole table again after each clash.
		/// </summary>
		private string CreateDriverName() {
			string driverName = "New Driver 1";
			int junkint = 1;
			bool needs_new = false;
			do {
				needs_new = false;
				foreach (DataRow row in project.Tables["ODBCDriver"].Rows) {
					driverName = "New Driver "+junkint.ToString();
					if (row["Description"].ToString().Equals(driverName)) {
						needs_new = true;
						junkint++;
						break;
					}
				}
			} while(needs_new);
			return driverName;
		}

		/// <summary>
		/// The same key scheme as CreateDriverKey, checked against the DataSource column of
		/// ODBCDataSource.
		/// </summary>
		private string CreateDSNKey(string dsn) {
			for (int i = 0; i < dsn.Length; i++) {
				if (!char.IsLetterOrDigit(dsn,i) || dsn[i] > 127) {
					if (dsn[i] != '_') {
						dsn = dsn.Replace(dsn[i],'_');
					}
				}
			}
			dsn = "ODBC_"+dsn;
			if (dsn.Length > 70) {
				dsn = dsn.Substring(0,70);
			}
			string retval = dsn;
			int junkint = 0;
			bool needs_new = false;
			do {
				needs_new = false;
				foreach (DataRow row in project.Tables["ODBCDataSource"].Rows) {
					if (junkint >= 1) {
						retval = dsn+junkint.ToString();
					}
					if (row["DataSource"].ToString().Equals(retval)) {
						needs_new = true;
						junkint++;
						break;
					}
				}
			} while(needs_new);
			return retval;
		}

		/// <summary>
		/// Returns the first "New DSN n" that no data source row uses as Description.
		/// </summary>
		private string CreateDSN() {
			string dsn = "New DSN 1";
			int junkint = 1;
			bool needs_new = false;
			do {
				needs_new = false;
				foreach (DataRow row in project.Tables["ODBCDataSource"].Rows) {
					dsn = "New DSN "+junkint.ToString();
					if (row["Description"].ToString().Equals(dsn)) {
						needs_new = true;
						junkint++;
						break;
					}
				}
			} while(needs_new);
			return dsn;
		}

		/// <summary>
		/// The same key scheme, checked against the Translator column of ODBCTranslator.
		/// </summary>
		private string CreateXlatorKey(string xlatorName) {
			for (int i = 0; i < xlatorName.Length; i++) {
				if (!char.IsLetterOrDigit(xlatorName,i) || xlatorName[i] > 127) {
					if (xlatorName[i] != '_') {
						xlatorName = xlatorName.Replace(xlatorName[i],'_');
					}
				}
			}
			xlatorName = "ODBC_"+xlatorName;
			if (xlatorName.Length > 70) {
				xlatorName = xlatorName.Substring(0,70);
			}
			string retval = xlatorName;
			int junkint = 0;
			bool needs_new = false;
			do {
				needs_new = false;
				foreach (DataRow row in project.Tables["ODBCTranslator"].Rows) {
					if (junkint >= 1) {
						retval = xlatorName+junkint.ToString();
					}
					if (row["Translator"].ToString().Equals(retval)) {
						needs_new = true;
						junkint++;
						break;
					}
				}
			} while(needs_new);
			return retval;
		}

		/// <summary>
		/// Returns the first "New Translator n" that no translator row uses as Description.
		/// </summary>
		private string CreateXlatorName() {
			string xlatorName = "New Translator 1";
			int junkint = 1;
			bool needs_new = false;
			do {
				needs_new = false;
				foreach (DataRow row in project.Tables["ODBCTranslator"].Rows) {
					xlatorName = "New Translator "+junkint.ToString();
					if (row["Description"].ToString().Equals(xlatorName)) {
						needs_new = true;
						junkint++;
						break;
					}
				}
			} while(needs_new);
			return xlatorName;
		}

		/// <summary>
		/// Adds a new driver with a generated name. The same pattern serves every add command here:
		/// find a free component key, make a GUID, check the feature limit, then add the Component,
		/// FeatureComponents and ODBC rows.
		/// </summary>
		private void cmpCMNewdrv_Click(object sender, System.EventArgs e) {
			string drvName = CreateDriverName();
			string drvKey = CreateDriverKey(drvName);
			string lastKey = drvKey;
			int junkint = 0;
			bool needs_new = false;
			// The component key is checked separately against the Component table, using the same
			// numbering as the key helpers, since the same text may already be a component.
			do {
				needs_new = false;
				foreach (DataRow component_row in project.Tables["Component"].Rows) {
					if (junkint > 0) {
						lastKey = drvKey + junkint.ToString();
					}
					if (component_row["Component"].ToString().Equals(lastKey)) {
						needs_new = true;
						junkint++;
						break;
					}
				}
			} while (needs_new);
			drvKey = lastKey;

			string feature = ctlFilter.Feature;
			// UuidCreate fills a native GUID, which is copied into System.Guid so it can be
			// written in braced upper-case form, for example "{0A1B...}".
			API.GUID guid = new API.GUID();
			API.UuidCreate(ref guid);
			System.Guid guidv = new System.Guid(guid.Data1, guid.Data2,	guid.Data3,	guid.Data4);
			try {
				// Nothing has been added yet, so returning here leaves the project unchanged. Any
				// exception, such as a missing FeatureComponents table, is ignored and the add
				// goes ahead.
				if (project.Tables["FeatureComponents"].Select("Feature_='"+feature+"'").Length >= 800) {
					Msg.Notify(this, Application.ProductName, "Cannot add this component to feature '"+feature+"' because it would contain more than 800 components. A feature cannot contain more than 800 components.");
					return;
				}
			} catch (Exception) {}

			// Drivers and translators get component attribute 16, while data sources get 48; the
			// directory is always SystemFolder.
			project.Tables["Component"].Rows.Add(new Object[]{drvKey,guidv.ToString("B").ToUpper(),"SystemFolder",16});
			if (project.Tables.Contains("Feature")) {
				project.Tables["FeatureComponents"].Rows.Add(new Object[]{feature,drvKey});
			}
			// The ODBCDriver key is computed again from the name, so it can differ from the
			// component key when the component key needed a number.
			project.Tables["ODBCDriver"].Rows.Add(new Object[]{CreateDriverKey(drvName), drvKey, drvName, "FileKey"});
			Utility.AutoCreateDir("SystemFolder", "TARGETDIR");
			SaveData();
			LoadData();
		}

		/// <summary>
		/// Lists the drivers installed on this machine in the AddODBC dialog. For the chosen one,
		/// the files are read from the registry, and a component, File and ASFileSrc rows, the
		/// ODBCDriver row and its attribute rows are added.
		/// </summary>
		private void cmpCMAdddrv_Click(object sender, System.EventArgs e) {
			AddODBC driver = new AddODBC();
			IntPtr henv = IntPtr.Zero;
			// The ODBC environment is allocated and set to ODBC 3 behaviour before SQLDrivers is
			// called, then freed before the dialog opens.
			SQLInterop.SQLAllocHandle(SQLHandleType.ENV,IntPtr.Zero,ref henv);
			SQLInterop.SQLSetEnvAttr(henv, (int)SQLEnvConstants.SQL_ATTR_ODBC_VERSION, new System.IntPtr((int)SQLConstants.SQL_OV_ODBC3), -6);
			StringBuilder desc = new StringBuilder(200);
			// SQLDrivers returns the attributes as "name=value" entries separated by null
			// characters in this buffer; each driver's split list is stored in driversAndAttrs
			// under its description.
			char[] attrs = new char[1024];
			int e1 = 0;
			short e2,len1;
			len1 = (short)e1;
			e2 = (short)e1;
			Hashtable driversAndAttrs = new Hashtable();
			short retval = SQLInterop.SQLDrivers(henv,(int)SQLFetch.SQL_FETCH_FIRST,desc,200,ref e2, attrs, 1024, ref len1);
			// Enumeration continues while SQLDrivers reports success, with or without info, and
			// stops at the first other return code.
			while (retval == (int)SQLConstants.SQL_SUCCESS || retval == (int)SQLConstants.SQL_SUCCESS_WITH_INFO) {
				if (!driver.ctlListBox.Items.Contains(desc.ToString())) {
					driver.ctlListBox.Items.Add(desc.ToString());
					driversAndAttrs.Add(desc.ToString(),new string(attrs).Split(new char[] {'\0'}));
				}
				// The buffer is cleared after each driver so characters left from a longer entry
				// do not appear in the next driver's list.
				Array.Clear(attrs, 0, attrs.Length);
				retval = SQLInterop.SQLDrivers(henv,(int)(int)SQLFetch.SQL_FETCH_NEXT,desc,200,ref e2, attrs, 1024, ref len1);
			}
			SQLInterop.SQLFreeHandle(SQLHandleType.ENV,henv);
			if (driver.ShowDialog(this) == DialogResult.OK) {
				// The dialog's selected item is the driver description, which is also the registry
				// key name and the key into driversAndAttrs.
				string drvName = driver.ctlListBox.SelectedItem.ToString();
				string drvKey = CreateDriverKey(drvName);
				string lastKey = drvKey;
				int junkint = 0;
				bool needs_new = false;
				do {
					needs_new = false;
					foreach (DataRow component_row in project.Tables["Component"].Rows) {
						if (junkint > 0) {
							lastKey = drvKey + junkint.ToString();
						}
						if (component_row["Component"].ToString().Equals(lastKey)) {
							needs_new = true;
							junkint++;
							break;
						}
					}
				} while (needs_new);
				drvKey = lastKey;
				string feature = ctlFilter.Feature;
				API.GUID guid = new API.GUID();
				API.UuidCreate(ref guid);
				System.Guid guidv = new System.Guid(guid.Data1, guid.Data2,	guid.Data3,	guid.Data4);
				try {
					if (project.Tables["FeatureComponents"].Select("Feature_='"+feature+"'").Length >= 800) {
						Msg.Notify(this, Application.ProductName, "Cannot add this component to feature '"+feature+"' because it would contain more than 800 components. A feature cannot contain more than 800 components.");
						return;
					}
				} catch (Exception) {}
				// Projects without an ASFileSrc table cannot take new files; this check runs
				// before any row is added, so returning leaves the project unchanged.
				if (!project.Tables.Contains("ASFileSrc")) {
					Msg.Notify(this, Application.ProductName, "Cannot add files to imported MSI packages.");
					return;
				}

				project.Tables["Component"].Rows.Add(new Object[] {drvKey,guidv.ToString("B").ToUpper(),"SystemFolder",16});
				if (project.Tables.Contains("Feature")) {
					project.Tables["FeatureComponents"].Rows.Add(new Object[]{feature,drvKey});
				}
				string odbcKey = CreateDriverKey(drvName);
				// The driver's files come from its ODBCINST.INI entry in HKEY_LOCAL_MACHINE; a
				// missing Setup value defaults to the driver file, which selects the one-file
				// branch.
				RegistryKey driverKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\ODBC\\ODBCINST.INI\\"+drvName);
				string drvFile = driverKey.GetValue("Driver").ToString();
				string setupFile = driverKey.GetValue("Setup", drvFile).ToString();
				driverKey.Close();
				if (drvFile.Equals(setupFile)) { // Only one file
					// Each file gets sequence GetMaxSequence at the time of adding, and a short
					// name that avoids the other files in SystemFolder.
					int ins = Utility.GetMaxSequence();
					string fileKey = Utility.CreateFileID(drvFile);
					project.Tables["File"].Rows.Add(new Object[]{
																													 fileKey,
																													 drvKey,
																													 Utility.GetShortPathName(Path.GetFileName(drvFile),Utility.GetOtherSimpleFiles(fileKey, "SystemFolder", project)),
																													 0,
																													 null,
																													 null,
																													 512,
																													 ins});
					// ASFileSrc records where the file comes from on the build machine, keyed by
					// the same file key as the File row.
					project.Tables["ASFileSrc"].Rows.Add(new Object[]{fileKey,Utility.AutoCreatePathVar(drvFile),Path.GetFileName(drvFile),});
					project.Tables["ODBCDriver"].Rows.Add(new Object[]{
																															odbcKey,
																															drvKey,
																															drvName,
																															fileKey});
				} else { // separate setup file
					int ins = Utility.GetMaxSequence();
					string driverKey2 = Utility.CreateFileID(drvFile);
					string setupKey = Utility.CreateFileID(setupFile);
					project.Tables["File"].Rows.Add(new Object[]{
																													 driverKey2,
																													 drvKey,
																													 Utility.GetShortPathName(Path.GetFileName(drvFile),Utility.GetOtherSimpleFiles(driverKey2, "SystemFolder", project)),
																													 0,
																													 null,
																													 null,
																													 512,
																													 ins});
					ins = Utility.GetMaxSequence();
					project.Tables["File"].Rows.Add(new Object[]{
																													 setupKey,
																													 drvKey,
																													 Utility.GetShortPathName(Path.GetFileName(setupFile),Utility.GetOtherSimpleFiles(setupKey, "SystemFolder", project)),
																													 0,
																													 null,
																													 null,
																													 512,
																													 ins});
					project.Tables["ASFileSrc"].Rows.Add(new Object[]{driverKey2,Utility.AutoCreatePathVar(drvFile),Path.GetFileName(drvFile),});
					project.Tables["ASFileSrc"].Rows.Add(new Object[]{setupKey,Utility.AutoCreatePathVar(setupFile),Path.GetFileName(setupFile),});
					project.Tables["ODBCDriver"].Rows.Add(new Object[]{
																															odbcKey,
																															drvKey,
																															drvName,
																															driverKey2,
																															setupKey});
				}
				Utility.AutoCreateDir("SystemFolder", "TARGETDIR");
				// now the attrs

				string[] attrarr = (string[])driversAndAttrs[drvName];
				// Only entries with '=' after the first character become attribute rows, and
				// surrounding double quotes are trimmed: "\"Driver\"=\"drvfile\"" gives the name
				// Driver and the value drvfile.
				foreach (string attr in attrarr) {
					if (attr != null && attr.Length > 0 && attr.IndexOf('=') > 0) {
						string attrname = attr.Split(new char[] {'='})[0].TrimStart(new char[] {'\"'}).TrimEnd(new char[] {'\"'});
						string attrval = attr.Split(new char[] {'='})[1].TrimStart(new char[] {'\"'}).TrimEnd(new char[] {'\"'});
						project.Tables["ODBCAttribute"].Rows.Add(new Object[]{odbcKey,attrname,attrval});
					}
				}

				SaveData();
				LoadData();
			}
		}

		/// <summary>
		/// Adds a new data source with a generated name. It follows the new-driver steps, but uses
		/// component attribute 48, sets the driver description to "Some ODBC Driver" and sets
		/// Registration to 1.
		/// </summary>
		private void cmpCMNewdsn_Click(object sender, System.EventArgs e) {
			string dsnName = CreateDSN();
			string dsnKey = CreateDSNKey(dsnName);
			string lastKey = dsnKey;
			int junkint = 0;
			bool needs_new = false;
			do {
				needs_new = false;
				foreach (DataRow component_row in project.Tables["Component"].Rows) {
					if (junkint > 0) {
						lastKey = dsnKey + junkint.ToString();
					}
					if (component_row["Component"].ToString().Equals(lastKey)) {
						needs_new = true;
						junkint++;
						break;
					}
				}
			} while (needs_new);
			dsnKey = lastKey;
			string feature = ctlFilter.Feature;
			API.GUID guid = new API.GUID();
			API.UuidCreate(ref guid);
			System.Guid guidv = new System.Guid(guid.Data1, guid.Data2,	guid.Data3,	guid.Data4);
			try {
				if (project.Tables["FeatureComponents"].Select("Feature_='"+feature+"'").Length >= 800) {
					Msg.Notify(this, Application.ProductName, "Cannot add this component to feature '"+feature+"' because it would contain more than 800 components. A feature cannot contain more than 800 components.");
					return;
				}
			} catch (Exception) {}
			project.Tables["Component"].Rows.Add(new Object[] {dsnKey,guidv.ToString("B").ToUpper(),"SystemFolder",48});
			if (project.Tables.Contains("Feature")) {
				project.Tables["FeatureComponents"].Rows.Add(new Object[]{feature,dsnKey});
			}
			// The ODBCDataSource columns are key, component, description, driver description and
			// registration.
			project.Tables["ODBCDataSource"].Rows.Add(new Object[]{
																															CreateDSNKey(dsnName),
																															dsnKey,
																															dsnName,
																															"Some ODBC Driver",
																															1});
			Utility.AutoCreateDir("SystemFolder", "TARGETDIR");
			SaveData();
			LoadData();
		}

		/// <summary>
		/// Lists the data sources known to ODBC on this machine. For the chosen one, its component,
		/// ODBCDataSource row and attribute rows are added, with values copied from its registry
		/// entry.
		/// </summary>
		private void cmpCMAdddsn_Click(object sender, System.EventArgs e) {
			AddODBC dsn = new AddODBC();
			IntPtr henv = IntPtr.Zero;
			SQLInterop.SQLAllocHandle(SQLHandleType.ENV,IntPtr.Zero,ref henv);
			SQLInterop.SQLSetEnvAttr(henv, (int)SQLEnvConstants.SQL_ATTR_ODBC_VERSION, new System.IntPtr((int)SQLConstants.SQL_OV_ODBC3), -6);
			StringBuilder dsnname = new StringBuilder(200);
			StringBuilder drivername = new StringBuilder(200);
			int e1 = 0;
			short e2, len1;
			len1 = (short)e1;
			e2 = (short)e1;
			short retval = SQLInterop.SQLDataSources(henv,(int)SQLFetch.SQL_FETCH_FIRST,dsnname,200,ref e2, drivername, 200, ref len1);
			while (retval == (int)SQLConstants.SQL_SUCCESS || retval == (int)SQLConstants.SQL_SUCCESS_WITH_INFO) {
				// Each list item holds the DSN name and driver description joined by a null
				// character, which is split apart again after the dialog closes.
				dsn.ctlListBox.Items.Add(dsnname.ToString()+"\0"+drivername.ToString());
				retval = SQLInterop.SQLDataSources(henv,(int)SQLFetch.SQL_FETCH_NEXT,dsnname,200,ref e2, drivername, 200, ref len1);
			}
			SQLInterop.SQLFreeHandle(SQLHandleType.ENV,henv);
			if (dsn.ShowDialog(this) == DialogResult.OK) {
				// Index 0 is the DSN name and index 1 is the driver description, which is stored
				// in the DriverDescription column.
				string dsnName = dsn.ctlListBox.SelectedItem.ToString().Split(new char[] {'\0'})[0];
				string dsnDesc = dsn.ctlListBox.SelectedItem.ToString().Split(new char[] {'\0'})[1];
				string dsnKey = CreateDSNKey(dsnName);
				string lastKey = dsnKey;
				int junkint = 0;
				bool needs_new = false;
				do {
					needs_new = false;
					foreach (DataRow component_row in project.Tables["Component"].Rows) {
						if (junkint > 0) {
							lastKey = dsnKey + junkint.ToString();
						}
						if (component_row["Component"].ToString().Equals(lastKey)) {
							needs_new = true;
							junkint++;
							break;
						}
					}
				} while (needs_new);
				dsnKey = lastKey;
				string feature = ctlFilter.Feature;
				API.GUID guid = new API.GUID();
				API.UuidCreate(ref guid);
				System.Guid guidv = new System.Guid(guid.Data1, guid.Data2,	guid.Data3,	guid.Data4);
				try {
					if (project.Tables["FeatureComponents"].Select("Feature_='"+feature+"'").Length >= 800) {
						Msg.Notify(this, Application.ProductName, "Cannot add this component to feature '"+feature+"' because it would contain more than 800 components. A feature cannot contain more than 800 components.");
						return;
					}
				} catch (Exception) {}
				project.Tables["Component"].Rows.Add(new Object[] {dsnKey,guidv.ToString("B").ToUpper(),"SystemFolder",48});
				if (project.Tables.Contains("Feature")) {
					project.Tables["FeatureComponents"].Rows.Add(new Object[]{feature,dsnKey});
				}
				bool isSystemDSN = false;
				string odbcKey = CreateDSNKey(dsnName);
				// The user hive is searched first. A DSN found there is registered as 1; otherwise
				// the local machine hive is used and the DSN counts as a system DSN, registered as
				// 0.
				RegistryKey dsnKey2 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\ODBC\\ODBC.INI\\"+dsnName);
				if (dsnKey2 == null) {
					isSystemDSN = true;
					dsnKey2 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\ODBC\\ODBC.INI\\"+dsnName);
				}
				project.Tables["ODBCDataSource"].Rows.Add(new Object[]{
																																odbcKey,
																																dsnKey,
																																dsnName,
																																dsnDesc,
																																isSystemDSN?0:1});
				Utility.AutoCreateDir("SystemFolder", "TARGETDIR");
				// These registry values are not copied as attributes; the comparison lowercases
				// each value name, so "Driver" is skipped too.
				string[] attrarr = new string[] {
																					"driver",
																					"driverid",
																					"lastuser",
																					"usagecount",};
				StringCollection sc = new StringCollection();
				sc.AddRange(attrarr);

				// Every other value becomes an ODBCSourceAttribute row under the new DSN key, with
				// the value converted to text.
				foreach (string val in dsnKey2.GetValueNames()) {
					if (!sc.Contains(val.ToLower())) {
						project.Tables["ODBCSourceAttribute"].Rows.Add(new Object[]{
																																				 odbcKey,
																																				 val,
																																				 dsnKey2.GetValue(val).ToString()});
					}
				}
				dsnKey2.Close();

				SaveData();
				LoadData();
			}
		}

		/// <summary>
		/// Removes a component row, its FeatureComponents links, and whatever Utility.DelFKey and
		/// Utility.AutoDeletePathVars clean up for that key, then saves and reloads.
		/// </summary>
		private void DoRemove(string comp) {
			project.Tables["Component"].Rows.Remove(project.Tables["Component"].Select("Component='"+comp+"'")[0]);
			string filter = "Component_='"+comp+"'";
			// The filter is run again after each removal until it finds no rows, so every link of
			// the component is removed.
			DataRow[] deps = project.Tables["FeatureComponents"].Select(filter);
			while (deps != null && deps.Length > 0) {
				project.Tables["FeatureComponents"].Rows.Remove(deps[0]);
				deps = project.Tables["FeatureComponents"].Select(filter);
			}
			Utility.DelFKey(project,"Component",comp);
			Utility.AutoDeletePathVars(project);
			SaveData();
			LoadData();
		}

		/// <summary>
		/// The Enabled check stops the action when no item is selected, because only the
		/// AfterSelect handlers enable Delete, and only for a node with a row.
		/// </summary>
		private void cmpCMDeleteTP1_Click(object sender, System.EventArgs e) {
			// The grid object shows which tree was used last, and that tree's selected node
			// decides the component to remove.
			if (cmpCMDeleteTP1.Enabled) {
				if (ctlPropertyGrid.SelectedObject is ObjODBCDriver) {
					if (Msg.AskIsYes(this,Application.ProductName, "Are you sure you want to remove the selected driver and its associated component and files?")) {
						string comp = ((DataRow)(ctlTP1TreeViewDrivers.SelectedNode.Tag))["Component_"].ToString();
						DoRemove(comp);
					}
				} else if (ctlPropertyGrid.SelectedObject is ObjODBCDSN) {
					if (Msg.AskIsYes(this,Application.ProductName, "Are you sure you want to remove the selected data source and its associated component?")) {
						string comp = ((DataRow)(ctlTP1TreeViewDSN.SelectedNode.Tag))["Component_"].ToString();
						DoRemove(comp);
					}
				}
			}
		}

		private void cmpCMRenameTP1_Click(object sender, System.EventArgs e) {
			if (cmpCMRenameTP1.Enabled) {
				// The grid object shows which tree was selected last; that tree's node is edited.
				if (ctlPropertyGrid.SelectedObject is ObjODBCDriver) {
					ctlTP1TreeViewDrivers.SelectedNode.BeginEdit();
				} else {
					ctlTP1TreeViewDSN.SelectedNode.BeginEdit();
				}
			}
		}
		#endregion

		#region Translator Tab

		/// <summary>
		/// Adds a new translator by the same steps as a new driver, writing the ODBCTranslator row
		/// with the literal file key "FileKey".
		/// </summary>
		private void cmpCMNewxlator_Click(object sender, System.EventArgs e) {
			string xlatorName = CreateXlatorName();
			string xlatorKey = CreateXlatorKey(xlatorName);
			string lastKey = xlatorKey;
			int junkint = 0;
			bool needs_new = false;
			do {
				needs_new = false;
				foreach (DataRow component_row in project.Tables["Component"].Rows) {
					if (junkint > 0) {
						lastKey = xlatorKey + junkint.ToString();
					}
					if (component_row["Component"].ToString().Equals(lastKey)) {
						needs_new = true;
						junkint++;
						break;
					}
				}
			} while (needs_new);
			xlatorKey = lastKey;
			string feature = ctlFilter.Feature;
			API.GUID guid = new API.GUID();
			API.UuidCreate(ref guid);
			System.Guid guidv = new System.Guid(guid.Data1, guid.Data2,	guid.Data3,	guid.Data4);

			try {
				if (project.Tables["FeatureComponents"].Select("Feature_='"+feature+"'").Length >= 800) {
					Msg.Notify(this, Application.ProductName, "Cannot add this component to feature '"+feature+"' because it would contain more than 800 components. A feature cannot contain more than 800 components.");
					return;
				}
			} catch (Exception) {}

			project.Tables["Component"].Rows.Add(new Object[] {xlatorKey,guidv.ToString("B").ToUpper(),"SystemFolder",16});
			if (project.Tables.Contains("Feature")) {
				project.Tables["FeatureComponents"].Rows.Add(new Object[]{feature,xlatorKey});
			}
			project.Tables["ODBCTranslator"].Rows.Add(new Object[]{CreateXlatorKey(xlatorName),xlatorKey,xlatorName,"FileKey"});
			Utility.AutoCreateDir("SystemFolder", "TARGETDIR");
			SaveData();
			LoadData();
		}

		/// <summary>
		/// Asks ODBC's translator selection dialog for a translator, then adds its component, files
		/// and ODBCTranslator row in the same way as an existing driver.
		/// </summary>
		private void cmpCMAddxlator_Click(object sender, System.EventArgs e) {
			StringBuilder desc = new StringBuilder(200);
			StringBuilder path = new StringBuilder(500);
			int e1 = 0;
			short e2,outint;
			outint = (short)e1;
			e2 = (short)e1;
			int vers = 0;
			// The dialog is owned by this control's window. On success it fills desc with the
			// translator name and path with its file.
			int retval = SQLInterop.SQLGetTranslator(this.Handle,desc,200,ref e2,path,500,ref outint,ref vers);
			// Anything but a return value of 1 with a non-empty name, such as a cancelled dialog,
			// adds nothing.
			if (retval == 1 && desc.ToString() != null && desc.ToString().Length > 0) {
				string xlatorName = desc.ToString();
				string xlatorKey = CreateXlatorKey(xlatorName);
				string lastKey = xlatorKey;
				int junkint = 0;
				bool needs_new = false;
				do {
					needs_new = false;
					foreach (DataRow component_row in project.Tables["Component"].Rows) {
						if (junkint > 0) {
							lastKey = xlatorKey + junkint.ToString();
						}
						if (component_row["Component"].ToString().Equals(lastKey)) {
							needs_new = true;
							junkint++;
							break;
						}
					}
				} while (needs_new);
				xlatorKey = lastKey;
				string feature = ctlFilter.Feature;
				API.GUID guid = new API.GUID();
				API.UuidCreate(ref guid);
				System.Guid guidv = new System.Guid(guid.Data1, guid.Data2,	guid.Data3,	guid.Data4);
				try {
					if (project.Tables["FeatureComponents"].Select("Feature_='"+feature+"'").Length >= 800) {
						Msg.Notify(this, Application.ProductName, "Cannot add this component to feature '"+feature+"' because it would contain more than 800 components. A feature cannot contain more than 800 components.");
						return;
					}
				} catch (Exception) {}
				if (!project.Tables.Contains("ASFileSrc")) {
					Msg.Notify(this, Application.ProductName, "Cannot add files to imported MSI packages.");
					return;
				}

				project.Tables["Component"].Rows.Add(new Object[] {xlatorKey,guidv.ToString("B").ToUpper(),"SystemFolder",16});
				if (project.Tables.Contains("Feature")) {
					project.Tables["FeatureComponents"].Rows.Add(new Object[]{feature,xlatorKey});
				}
				string odbcKey = CreateXlatorKey(xlatorName);
				// The translator's files come from its ODBCINST.INI entry, with Setup defaulting
				// to the translator file.
				RegistryKey xlatorKey2 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\ODBC\\ODBCINST.INI\\"+xlatorName);
				string xlatorFile = xlatorKey2.GetValue("Translator").ToString();
				string setupFile = xlatorKey2.GetValue("Setup", xlatorFile).ToString();
				xlatorKey2.Close();
				if (xlatorFile.Equals(setupFile)) { // Only one file
					int ins = Utility.GetMaxSequence();
					string fileKey = Utility.CreateFileID(xlatorFile);
					project.Tables["File"].Rows.Add(new Object[]{
																													 fileKey,
																													 xlatorKey,
																													 Utility.GetShortPathName(Path.GetFileName(xlatorFile),Utility.GetOtherSimpleFiles(fileKey, "SystemFolder", project)),
																													 0,
																													 null,
																													 null,
																													 512,
																													 ins});
					project.Tables["ASFileSrc"].Rows.Add(new Object[]{fileKey,Utility.AutoCreatePathVar(xlatorFile),Path.GetFileName(xlatorFile),});
					project.Tables["ODBCTranslator"].Rows.Add(new Object[]{
																																 odbcKey,
																																 xlatorKey,
																																 xlatorName,
																																 fileKey});
				} else { // separate setup file
					int ins = Utility.GetMaxSequence();
					string xlatorFileKey = Utility.CreateFileID(xlatorFile);
					string setupKey = Utility.CreateFileID(setupFile);
					project.Tables["File"].Rows.Add(new Object[]{
																													 xlatorFileKey,
																													 xlatorKey,
																													 Utility.GetShortPathName(Path.GetFileName(xlatorFile),Utility.GetOtherSimpleFiles(xlatorFileKey, "SystemFolder", project)),
																													 0,
																													 null,
																													 null,
																													 512,
																													 ins});
					ins = Utility.GetMaxSequence();
					project.Tables["File"].Rows.Add(new Object[]{
																													 setupKey,
																													 xlatorKey,
																													 Utility.GetShortPathName(Path.GetFileName(setupFile),Utility.GetOtherSimpleFiles(setupKey, "SystemFolder", project)),
																													 0,
																													 null,
																													 null,
																													 512,
																													 ins});
					project.Tables["ASFileSrc"].Rows.Add(new Object[]{xlatorFileKey,Utility.AutoCreatePathVar(xlatorFile),Path.GetFileName(xlatorFile),});
					project.Tables["ASFileSrc"].Rows.Add(new Object[]{setupKey,Utility.AutoCreatePathVar(setupFile),Path.GetFileName(setupFile),});
					project.Tables["ODBCTranslator"].Rows.Add(new Object[]{
																																 odbcKey,
																																 xlatorKey,
																																 xlatorName,
																																 xlatorFileKey,
																																 setupKey});
				}
				Utility.AutoCreateDir("SystemFolder", "TARGETDIR");
				SaveData();
				LoadData();
			}
		}

		/// <summary>
		/// Removes the selected translator's component through DoRemove after confirmation.
		/// </summary>
		private void cmpCMDeleteTP2_Click(object sender, System.EventArgs e) {
			if (cmpCMDeleteTP2.Enabled) {
				if (Msg.AskIsYes(this,Application.ProductName, "Are you sure you want to remove the selected translator and its associated component and files?")) {
					string comp = ((DataRow)(ctlTP2TreeView.SelectedNode.Tag))["Component_"].ToString();
					DoRemove(comp);
				}
			}
		}

		private void cmpCMRenameTP2_Click(object sender, System.EventArgs e) {
			if (cmpCMRenameTP2.Enabled) {
				ctlTP2TreeView.SelectedNode.BeginEdit();
			}
		}
		#endregion

		/// <summary>
		/// Makes the selected DSN the key path of its component; after the reload its node shows
		/// image 1 and the menu offers Clear Key.
		/// </summary>
		private void cmpCMSetkey_Click(object sender, System.EventArgs e) {
			DataRow drvrow = (DataRow)ctlTP1TreeViewDSN.SelectedNode.Tag;
			string compKey = drvrow["Component_"].ToString();
			// The component row is found by the Component_ value of the DSN row; index 0 throws if
			// no row matches.
			drvrow = project.Tables["Component"].Select("Component='"+compKey+"'")[0];
			drvrow["KeyPath"] = ((DataRow)(ctlTP1TreeViewDSN.SelectedNode.Tag))["DataSource"].ToString();
			SaveData();
			LoadData();
		}

		/// <summary>
		/// Clears the key path of the selected DSN's component; after the reload its node shows
		/// image 0 again.
		/// </summary>
		private void cmpCMClearkey_Click(object sender, System.EventArgs e) {
			DataRow drvrow = (DataRow)ctlTP1TreeViewDSN.SelectedNode.Tag;
			string compKey = drvrow["Component_"].ToString();
			drvrow = project.Tables["Component"].Select("Component='"+compKey+"'")[0];
			drvrow["KeyPath"] = null;
			SaveData();
			LoadData();
		}

		/// <summary>
		/// An edit committed in the attribute collection editor is replayed as a property change on
		/// the current grid item with a null old value. Unless that item is Name, the full
		/// attribute rewrite in ctlPropertyGrid_PropertyValueChanged runs.
		/// </summary>
		private void ODBCAttributeCollectionTypeEditor_ValueChanged(object sender, EventArgs e) {
			ODBCAttributeCollection c = (ODBCAttributeCollection)sender;
			this.ctlPropertyGrid_PropertyValueChanged( ctlPropertyGrid, new PropertyValueChangedEventArgs(ctlPropertyGrid.SelectedGridItem,null));
		}

		/// <summary>
		/// Renames a data source by editing its Description only; no other rows refer to it by
		/// name.
		/// </summary>
		private void ctlTP1TreeViewDSN_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e) {
			if (e.Label == null || e.Label.Length <= 0 || e.CancelEdit) {
				e.CancelEdit = true;
				return;
			}
			if (e.Label.Equals(e.Node.Text)) {
				e.CancelEdit = true;
				return;
			}
			// Reselection then runs as in the driver rename, clearing the driver tree's selection
			// as well.
			DataRow origrow = (DataRow)e.Node.Tag;
			origrow["Description"] = e.Label;
			e.Node.Tag = origrow;
			SaveData();
			ctlPropertyGrid.SelectedObject = null;
			this.ctlTP1TreeViewDrivers.SelectedNode = null;
			this.ctlTP1TreeViewDSN.SelectedNode = null;
			this.ctlTP1TreeViewDSN.SelectedNode = e.Node;
			ctlTP1TreeViewDSN_AfterSelect(sender,new TreeViewEventArgs(e.Node));
		}

		/// <summary>
		/// Switches the shared context menu to DSN mode, showing the DSN and key commands and
		/// hiding the driver commands, then fills the grid for the selected data source.
		/// </summary>
		private void ctlTP1TreeViewDSN_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e) {
			ctlPropertyGrid.SelectedObject = null;
			TP1SelDSN = null;
			cmpCMDeleteTP1.Enabled = false;
			cmpCMRenameTP1.Enabled = false;
			cmpCMNewdsn.Enabled = true;
			cmpCMAdddsn.Enabled = true;
			cmpCMNewdrv.Enabled = false;
			cmpCMAdddrv.Enabled = false;
			cmpCMSetkey.Enabled = false;
			cmpCMClearkey.Enabled = false;
			cmpCMAdddrv.Visible = false;
			cmpCMAdddsn.Visible = true;
			cmpCMClearkey.Visible = true;
			cmpCMSetkey.Visible = true;
			cmpCMNewdrv.Visible = false;
			cmpCMNewdsn.Visible = true;
			cmpCMSep1.Visible = false;
			cmpCMSep2.Visible = true;
			cmpCMSep4.Visible = true;
			if (ctlTP1TreeViewDSN.SelectedNode != null && ctlTP1TreeViewDSN.SelectedNode.Tag != null) {
				cmpCMDeleteTP1.Enabled = true;
				cmpCMRenameTP1.Enabled = true;
				PopulateTP1Grid((DataRow)ctlTP1TreeViewDSN.SelectedNode.Tag, false);
				// The image set in PopulateTP1 decides which key command is active: image 0
				// enables Set Key, and image 1, meaning the DSN is already the key path, enables
				// Clear Key.
				if (ctlTP1TreeViewDSN.SelectedNode.ImageIndex == 0) {
					cmpCMSetkey.Enabled = true;
					cmpCMClearkey.Enabled = false;
				} else {
					cmpCMSetkey.Enabled = false;
					cmpCMClearkey.Enabled = true;
				}
				TP1SelDSN = ctlTP1TreeViewDSN.SelectedNode.Tag;
			}
		}

		private void ctlTP1TreeViewDSN_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
			if ((e.Shift && e.KeyCode.Equals(Keys.F10)) || e.KeyCode.Equals(Keys.Apps)) {
				cmpTP1ContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpTP1ContextMenu.Show((Control)sender,new Point(0,0));
			}
		}

		/// <summary>
		/// The right-click handling of the driver tree, applied to the data source tree.
		/// </summary>
		private void ctlTP1TreeViewDSN_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			if (e.Button == MouseButtons.Right) {
				TreeNode orignode = ctlTP1TreeViewDSN.SelectedNode;
				ctlTP1TreeViewDSN.SelectedNode = ctlTP1TreeViewDSN.GetNodeAt( e.X, e.Y);
				if (orignode != ctlTP1TreeViewDSN.SelectedNode) {
					ctlTP1TreeViewDSN_AfterSelect(
						ctlTP1TreeViewDSN,
						new TreeViewEventArgs(ctlTP1TreeViewDSN.SelectedNode));
				}
				cmpTP1ContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpTP1ContextMenu.Show((Control)sender,new Point(e.X,e.Y));
			}
		}

		/// <summary>
		/// Renames a translator by editing its Description, then reselects the node and rebuilds
		/// the grid as the other rename handlers do.
		/// </summary>
		private void ctlTP2TreeView_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e) {
			if (e.Label == null || e.Label.Length <= 0 || e.CancelEdit) {
				e.CancelEdit = true;
				return;
			}
			if (e.Label.Equals(e.Node.Text)) {
				e.CancelEdit = true;
				return;
			}
			DataRow translatorrow = (DataRow)e.Node.Tag;
			translatorrow["Description"] = e.Label;
			e.Node.Tag = translatorrow;
			SaveData();
			ctlPropertyGrid.SelectedObject = null;
			this.ctlTP2TreeView.SelectedNode = null;
			this.ctlTP2TreeView.SelectedNode = e.Node;
			ctlTP2TreeView_AfterSelect(sender,new TreeViewEventArgs(e.Node));
		}

		/// <summary>
		/// Builds the translator grid object, with the same setup-file fallback as drivers, so an
		/// empty setup shows the translator file.
		/// </summary>
		private void PopulateTP2Grid(DataRow r) {
			ObjODBCXlator translator = new ObjODBCXlator();
			translator.Name = r["Description"].ToString();
			translator.TranslatorFile = r["File_"].ToString();
			try {
				translator.SetupFile = r["File_Setup"].ToString();
			} catch (Exception) {
				translator.SetupFile = translator.TranslatorFile;
			}
			if (translator.SetupFile == null || translator.SetupFile.Length <= 0) {
				translator.SetupFile = translator.TranslatorFile;
			}
			ctlPropertyGrid.SelectedObject = translator;
		}

		/// <summary>
		/// Enables Delete and Rename for translators only when a node with a row is selected, and
		/// remembers that row in TP2SelObj.
		/// </summary>
		private void ctlTP2TreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e) {
			ctlPropertyGrid.SelectedObject = null;
			TP2SelObj = null;
			cmpCMDeleteTP2.Enabled = false;
			cmpCMRenameTP2.Enabled = false;
			if (ctlTP2TreeView.SelectedNode != null && ctlTP2TreeView.SelectedNode.Tag != null) {
				cmpCMDeleteTP2.Enabled = true;
				cmpCMRenameTP2.Enabled = true;
				PopulateTP2Grid((DataRow)ctlTP2TreeView.SelectedNode.Tag);
				TP2SelObj = ctlTP2TreeView.SelectedNode.Tag;
			}
		}

		/// <summary>
		/// Focus entering a tree reruns its selection handler, so the shared menu and the grid
		/// follow whichever tree the user is working in.
		/// </summary>
		private void ctlTP1TreeViewDrivers_Enter(object sender, System.EventArgs e) {
			this.ctlTP1TreeViewDrivers_AfterSelect(sender,new System.Windows.Forms.TreeViewEventArgs(ctlTP1TreeViewDrivers.SelectedNode));
		}

		private void ctlTP1TreeViewDSN_Enter(object sender, System.EventArgs e) {
			this.ctlTP1TreeViewDSN_AfterSelect(sender,new System.Windows.Forms.TreeViewEventArgs(ctlTP1TreeViewDSN.SelectedNode));
		}

		/// <summary>
		/// Switches the main form's edit menu to the context menu of the visible tab: index 0 is
		/// Drivers and DSNs and any other index is Translators.
		/// </summary>
		private void ctlTabControl_SelectionChanged(object sender, System.EventArgs e) {
			if (ctlTabControl.SelectedIndex == 1) {
				ctlTP2TreeView.Width = 8;
				ctlTP2TreeView.Width = 228;
			}
			// The current edit menu is detached before the new one is attached, so only one tab's
			// commands are wired at a time.
			Utility.DetachEditMenus(mainForm);
			if (ctlTabControl.SelectedIndex == 0) {
				Utility.AttachEditMenu(mainForm, cmpTP1ContextMenu);
			} else {
				Utility.AttachEditMenu(mainForm, cmpTP2ContextMenu);
			}
		}
	}
}
