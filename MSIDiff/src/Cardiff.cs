/*
 * Shows how two Windows Installer databases differ. The Open handler takes two file paths and
 * DoDiff opens both read-only. It builds a transform that turns the original into the comparison
 * package and applies it to the original as a view, so the differences appear in the
 * _TransformView table. Those rows, plus any differing summary-information properties, go into the
 * one DataTable with columns Table, Column, Row, Data and Current. All three views read from that
 * table: the tables tree, the rows and columns tree for the selected table, and the list view for
 * the selected row or column. The saved log is written from the same table.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Text;
using NETXP.Win32;

namespace Cylerio.ObleNix.MSIDiff
{
	/// <summary>
	/// Main window comparing two installer packages.
	/// </summary>
	public class Cardiff : System.Windows.Forms.Form
	{
		#region [ COLDEF_BITS for usage in 'Current' column of TransformView table ]
		/// <summary>
		/// The four type codes share the two bits 0x0C00, so icdString also works as the mask that
		/// picks out the type in DecodeColDef.
		/// </summary>
		const int icdLong       = 0x00000000;
		const int icdShort      = 0x00000400;
 		const int icdObject     = 0x00000800;
		const int icdString     = 0x00000C00;
		const int icdNullable   = 0x00001000;
		const int icdPrimaryKey = 0x00002000;
		const int icdNoNulls    = 0;
		const int icdPersistent = 0x00000100;
		const int icdTemporary  = 0x00000000;
		#endregion

		#region [ Controls and Components ]
		private NETXP.Controls.Bars.CommandBarManager cmpBarMgr;
		private NETXP.Controls.Bars.CommandBarDock commandBarDockLeft;
		private NETXP.Controls.Bars.CommandBarDock commandBarDockRight;
		private NETXP.Controls.Bars.CommandBarDock commandBarDockTop;
		private NETXP.Controls.Bars.CommandBarDock commandBarDockBottom;
		private NETXP.Controls.Bars.CommandBar ctlMenuBar;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMFile;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMHelp;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMFileopen;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMFilesave;
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMFile_sep;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMFileexit;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMHelpcontents;
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMHelp_sep;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMHelpabout;
		private System.Windows.Forms.Panel ctlPnlPackages;
		private System.Windows.Forms.Label ctlLblOrig;
		private System.Windows.Forms.Label ctlLblUpd;
		private System.Windows.Forms.Label ctlLblOrigPath;
		private System.Windows.Forms.Label ctlLblUpdPath;
		private System.Windows.Forms.TreeView ctlTVTbl;
		private System.Windows.Forms.ImageList cmpILTree;
		private System.Windows.Forms.TreeView ctlTVRowCol;
		private System.Windows.Forms.ListView ctlListView;
		private System.Windows.Forms.Splitter ctlSplit1;
		private System.Windows.Forms.Splitter ctlSplit2;
		private System.Windows.Forms.ColumnHeader cmpColCol;
		private System.Windows.Forms.ColumnHeader cmpColValOrig;
		private System.Windows.Forms.ColumnHeader cmpColValUpd;
		private NETXP.Controls.Bars.StatusBar ctlStatusBar;
		private System.Windows.Forms.StatusBarPanel ctlLblPanel;
		private System.Windows.Forms.OpenFileDialog cmpOpenMSI;
		private System.Data.DataSet DataSet;
		private System.Data.DataTable cmpTblXfrmView;
		private System.Data.DataColumn cmpColTbl;
		private System.Data.DataColumn cmpColCol2;
		private System.Data.DataColumn cmpColRow;
		private System.Data.DataColumn cmpColData;
		private System.Data.DataColumn cmpColCurrent;
		private System.Windows.Forms.SaveFileDialog cmpSaveLog;
		private System.ComponentModel.IContainer components;
		#endregion

		/// <summary>
		/// The renderers can only be assigned after InitializeComponent has created the bar manager
		/// and the status bar.
		/// </summary>
		public Cardiff()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//
			// Set X-Renderers to Pretty Stuff
			//
			cmpBarMgr.Renderer = new NETXP.Controls.Bars.CommandBarRenderers.Office2003();
			((NETXP.Controls.Bars.CommandBarRenderers.Office2003)(cmpBarMgr.Renderer)).ColorTable = NETXP.Library.ColorTables.Whidbey;
			ctlStatusBar.Renderer = new NETXP.Controls.Bars.StatusBarRenderers.WindowsDefault();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only a disposing call releases the designer container. The base Form is disposed in
			// both cases.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Cardiff));
			this.cmpBarMgr = new NETXP.Controls.Bars.CommandBarManager();
			this.commandBarDockBottom = new NETXP.Controls.Bars.CommandBarDock();
			this.commandBarDockLeft = new NETXP.Controls.Bars.CommandBarDock();
			this.commandBarDockRight = new NETXP.Controls.Bars.CommandBarDock();
			this.commandBarDockTop = new NETXP.Controls.Bars.CommandBarDock();
			this.ctlMenuBar = new NETXP.Controls.Bars.CommandBar();
			this.cmpCMFile = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMFileopen = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMFilesave = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMFile_sep = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMFileexit = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMHelp = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMHelpcontents = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMHelp_sep = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMHelpabout = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.ctlPnlPackages = new System.Windows.Forms.Panel();
			this.ctlLblUpdPath = new System.Windows.Forms.Label();
			this.ctlLblOrigPath = new System.Windows.Forms.Label();
			this.ctlLblUpd = new System.Windows.Forms.Label();
			this.ctlLblOrig = new System.Windows.Forms.Label();
			this.ctlTVTbl = new System.Windows.Forms.TreeView();
			this.cmpILTree = new System.Windows.Forms.ImageList(this.components);
			this.ctlTVRowCol = new System.Windows.Forms.TreeView();
			this.ctlListView = new System.Windows.Forms.ListView();
			this.cmpColCol = new System.Windows.Forms.ColumnHeader();
			this.cmpColValOrig = new System.Windows.Forms.ColumnHeader();
			this.cmpColValUpd = new System.Windows.Forms.ColumnHeader();
			this.ctlSplit1 = new System.Windows.Forms.Splitter();
			this.ctlSplit2 = new System.Windows.Forms.Splitter();
			this.ctlStatusBar = new NETXP.Controls.Bars.StatusBar();
			this.ctlLblPanel = new System.Windows.Forms.StatusBarPanel();
			this.cmpOpenMSI = new System.Windows.Forms.OpenFileDialog();
			this.DataSet = new System.Data.DataSet();
			this.cmpTblXfrmView = new System.Data.DataTable();
			this.cmpColTbl = new System.Data.DataColumn();
			this.cmpColCol2 = new System.Data.DataColumn();
			this.cmpColRow = new System.Data.DataColumn();
			this.cmpColData = new System.Data.DataColumn();
			this.cmpColCurrent = new System.Data.DataColumn();
			this.cmpSaveLog = new System.Windows.Forms.SaveFileDialog();
			this.commandBarDockTop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ctlMenuBar)).BeginInit();
			this.ctlPnlPackages.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ctlLblPanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.DataSet)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmpTblXfrmView)).BeginInit();
			this.SuspendLayout();
			// 
			// cmpBarMgr
			// 
			this.cmpBarMgr.BottomDock = this.commandBarDockBottom;
			this.cmpBarMgr.Form = this;
			this.cmpBarMgr.LeftDock = this.commandBarDockLeft;
			this.cmpBarMgr.RightDock = this.commandBarDockRight;
			this.cmpBarMgr.TopDock = this.commandBarDockTop;
			// 
			// commandBarDockBottom
			// 
			this.commandBarDockBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.commandBarDockBottom.Location = new System.Drawing.Point(0, 426);
			this.commandBarDockBottom.Manager = this.cmpBarMgr;
			this.commandBarDockBottom.Name = "commandBarDockBottom";
			this.commandBarDockBottom.Size = new System.Drawing.Size(712, 0);
			this.commandBarDockBottom.TabIndex = 3;
			this.commandBarDockBottom.Text = "CommandBarDock";
			// 
			// commandBarDockLeft
			// 
			this.commandBarDockLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.commandBarDockLeft.Location = new System.Drawing.Point(0, 0);
			this.commandBarDockLeft.Manager = this.cmpBarMgr;
			this.commandBarDockLeft.Name = "commandBarDockLeft";
			this.commandBarDockLeft.Size = new System.Drawing.Size(0, 426);
			this.commandBarDockLeft.TabIndex = 0;
			this.commandBarDockLeft.Text = "CommandBarDock";
			// 
			// commandBarDockRight
			// 
			this.commandBarDockRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.commandBarDockRight.Location = new System.Drawing.Point(712, 0);
			this.commandBarDockRight.Manager = this.cmpBarMgr;
			this.commandBarDockRight.Name = "commandBarDockRight";
			this.commandBarDockRight.Size = new System.Drawing.Size(0, 426);
			this.commandBarDockRight.TabIndex = 1;
			this.commandBarDockRight.Text = "CommandBarDock";
			// 
			// commandBarDockTop
			// 
			this.commandBarDockTop.Controls.AddRange(new System.Windows.Forms.Control[] {
																							this.ctlMenuBar});
			this.commandBarDockTop.Location = new System.Drawing.Point(0, 0);
			this.commandBarDockTop.Manager = this.cmpBarMgr;
			this.commandBarDockTop.Name = "commandBarDockTop";
			this.commandBarDockTop.Size = new System.Drawing.Size(712, 24);
			this.commandBarDockTop.TabIndex = 2;
			this.commandBarDockTop.Text = "CommandBarDock";
			// 
			// ctlMenuBar
			// 
			this.ctlMenuBar.AllowClose = false;
			this.ctlMenuBar.AllowTearOff = false;
			this.ctlMenuBar.BackColor = System.Drawing.Color.Transparent;
			this.ctlMenuBar.CustomizeText = "&Customize Toolbar...";
			this.ctlMenuBar.EnableCustomize = false;
			this.ctlMenuBar.FullRow = true;
			this.ctlMenuBar.ID = 780;
			this.ctlMenuBar.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																						this.cmpCMFile,
																						this.cmpCMHelp});
			this.ctlMenuBar.Location = new System.Drawing.Point(0, 0);
			this.ctlMenuBar.Margins.Bottom = 1;
			this.ctlMenuBar.Margins.Left = 1;
			this.ctlMenuBar.Margins.Right = 1;
			this.ctlMenuBar.Margins.Top = 1;
			this.ctlMenuBar.Name = "ctlMenuBar";
			this.ctlMenuBar.ShowGripper = false;
			this.ctlMenuBar.Size = new System.Drawing.Size(712, 24);
			this.ctlMenuBar.Style = NETXP.Controls.Bars.CommandBarStyle.Default;
			this.ctlMenuBar.TabIndex = 0;
			this.ctlMenuBar.TabStop = false;
			this.ctlMenuBar.Text = "Menu Bar";
			// 
			// cmpCMFile
			// 
			this.cmpCMFile.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																					   this.cmpCMFileopen,
																					   this.cmpCMFilesave,
																					   this.cmpCMFile_sep,
																					   this.cmpCMFileexit});
			this.cmpCMFile.Text = "&File";
			// 
			// cmpCMFileopen
			// 
			this.cmpCMFileopen.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMFileopen.Image")));
			this.cmpCMFileopen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.cmpCMFileopen.Text = "&Open...";
			this.cmpCMFileopen.Click += new System.EventHandler(this.cmpCMFileopen_Click);
			// 
			// cmpCMFilesave
			// 
			this.cmpCMFilesave.Enabled = false;
			this.cmpCMFilesave.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMFilesave.Image")));
			this.cmpCMFilesave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.cmpCMFilesave.Text = "&Save Log...";
			this.cmpCMFilesave.Click += new System.EventHandler(this.cmpCMFilesave_Click);
			// 
			// cmpCMFileexit
			// 
			this.cmpCMFileexit.Text = "E&xit";
			this.cmpCMFileexit.Click += new System.EventHandler(this.cmpCMFileexit_Click);
			// 
			// cmpCMHelp
			// 
			this.cmpCMHelp.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																					   this.cmpCMHelpcontents,
																					   this.cmpCMHelp_sep,
																					   this.cmpCMHelpabout});
			this.cmpCMHelp.Text = "&Help";
			// 
			// cmpCMHelpcontents
			// 
			this.cmpCMHelpcontents.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMHelpcontents.Image")));
			this.cmpCMHelpcontents.Shortcut = System.Windows.Forms.Shortcut.F1;
			this.cmpCMHelpcontents.Text = "&Contents";
			this.cmpCMHelpcontents.Click += new System.EventHandler(this.cmpCMHelpcontents_Click);
			// 
			// cmpCMHelpabout
			// 
			this.cmpCMHelpabout.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMHelpabout.Image")));
			this.cmpCMHelpabout.Text = "&About";
			this.cmpCMHelpabout.Click += new System.EventHandler(this.cmpCMHelpabout_Click);
			// 
			// ctlPnlPackages
			// 
			this.ctlPnlPackages.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.ctlLblUpdPath,
																						 this.ctlLblOrigPath,
																						 this.ctlLblUpd,
																						 this.ctlLblOrig});
			this.ctlPnlPackages.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlPnlPackages.DockPadding.All = 8;
			this.ctlPnlPackages.Location = new System.Drawing.Point(0, 24);
			this.ctlPnlPackages.Name = "ctlPnlPackages";
			this.ctlPnlPackages.Size = new System.Drawing.Size(712, 56);
			this.ctlPnlPackages.TabIndex = 4;
			// 
			// ctlLblUpdPath
			// 
			this.ctlLblUpdPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlLblUpdPath.Location = new System.Drawing.Point(144, 32);
			this.ctlLblUpdPath.Name = "ctlLblUpdPath";
			this.ctlLblUpdPath.Size = new System.Drawing.Size(560, 23);
			this.ctlLblUpdPath.TabIndex = 3;
			this.ctlLblUpdPath.Text = "None";
			// 
			// ctlLblOrigPath
			// 
			this.ctlLblOrigPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlLblOrigPath.Location = new System.Drawing.Point(144, 8);
			this.ctlLblOrigPath.Name = "ctlLblOrigPath";
			this.ctlLblOrigPath.Size = new System.Drawing.Size(560, 23);
			this.ctlLblOrigPath.TabIndex = 2;
			this.ctlLblOrigPath.Text = "None";
			// 
			// ctlLblUpd
			// 
			this.ctlLblUpd.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ctlLblUpd.Location = new System.Drawing.Point(8, 32);
			this.ctlLblUpd.Name = "ctlLblUpd";
			this.ctlLblUpd.Size = new System.Drawing.Size(136, 23);
			this.ctlLblUpd.TabIndex = 1;
			this.ctlLblUpd.Text = "Comparison Package:";
			// 
			// ctlLblOrig
			// 
			this.ctlLblOrig.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ctlLblOrig.Location = new System.Drawing.Point(8, 8);
			this.ctlLblOrig.Name = "ctlLblOrig";
			this.ctlLblOrig.Size = new System.Drawing.Size(136, 23);
			this.ctlLblOrig.TabIndex = 0;
			this.ctlLblOrig.Text = "Original Package:";
			// 
			// ctlTVTbl
			// 
			this.ctlTVTbl.Dock = System.Windows.Forms.DockStyle.Left;
			this.ctlTVTbl.ImageList = this.cmpILTree;
			this.ctlTVTbl.Location = new System.Drawing.Point(0, 80);
			this.ctlTVTbl.Name = "ctlTVTbl";
			this.ctlTVTbl.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
																				 new System.Windows.Forms.TreeNode("Tables", 1, 1, new System.Windows.Forms.TreeNode[] {
																																										   new System.Windows.Forms.TreeNode("Added", 1, 1),
																																										   new System.Windows.Forms.TreeNode("Deleted", 1, 1),
																																										   new System.Windows.Forms.TreeNode("Modified", 1, 1)})});
			this.ctlTVTbl.Size = new System.Drawing.Size(144, 346);
			this.ctlTVTbl.Sorted = true;
			this.ctlTVTbl.TabIndex = 5;
			this.ctlTVTbl.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ctlTVTbl_AfterSelect);
			// 
			// cmpILTree
			// 
			this.cmpILTree.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.cmpILTree.ImageSize = new System.Drawing.Size(16, 16);
			this.cmpILTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpILTree.ImageStream")));
			this.cmpILTree.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ctlTVRowCol
			// 
			this.ctlTVRowCol.Dock = System.Windows.Forms.DockStyle.Left;
			this.ctlTVRowCol.ImageList = this.cmpILTree;
			this.ctlTVRowCol.Location = new System.Drawing.Point(147, 80);
			this.ctlTVRowCol.Name = "ctlTVRowCol";
			this.ctlTVRowCol.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
																					new System.Windows.Forms.TreeNode("Columns", 1, 1, new System.Windows.Forms.TreeNode[] {
																																											   new System.Windows.Forms.TreeNode("Added", 1, 1)}),
																					new System.Windows.Forms.TreeNode("Rows", 1, 1, new System.Windows.Forms.TreeNode[] {
																																											 new System.Windows.Forms.TreeNode("Added", 1, 1),
																																											 new System.Windows.Forms.TreeNode("Deleted", 1, 1),
																																											 new System.Windows.Forms.TreeNode("Modified", 1, 1)})});
			this.ctlTVRowCol.Size = new System.Drawing.Size(152, 346);
			this.ctlTVRowCol.Sorted = true;
			this.ctlTVRowCol.TabIndex = 6;
			this.ctlTVRowCol.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ctlTVRowCol_AfterSelect);
			// 
			// ctlListView
			// 
			this.ctlListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						 this.cmpColCol,
																						 this.cmpColValOrig,
																						 this.cmpColValUpd});
			this.ctlListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlListView.FullRowSelect = true;
			this.ctlListView.GridLines = true;
			this.ctlListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.ctlListView.HideSelection = false;
			this.ctlListView.Location = new System.Drawing.Point(302, 80);
			this.ctlListView.MultiSelect = false;
			this.ctlListView.Name = "ctlListView";
			this.ctlListView.Size = new System.Drawing.Size(410, 346);
			this.ctlListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.ctlListView.TabIndex = 7;
			this.ctlListView.View = System.Windows.Forms.View.Details;
			// 
			// cmpColCol
			// 
			this.cmpColCol.Text = "Column Name";
			this.cmpColCol.Width = 100;
			// 
			// cmpColValOrig
			// 
			this.cmpColValOrig.Text = "Value (Original Package)";
			this.cmpColValOrig.Width = 200;
			// 
			// cmpColValUpd
			// 
			this.cmpColValUpd.Text = "Value (Comparison Package)";
			this.cmpColValUpd.Width = 200;
			// 
			// ctlSplit1
			// 
			this.ctlSplit1.Location = new System.Drawing.Point(144, 80);
			this.ctlSplit1.Name = "ctlSplit1";
			this.ctlSplit1.Size = new System.Drawing.Size(3, 346);
			this.ctlSplit1.TabIndex = 8;
			this.ctlSplit1.TabStop = false;
			// 
			// ctlSplit2
			// 
			this.ctlSplit2.Location = new System.Drawing.Point(299, 80);
			this.ctlSplit2.Name = "ctlSplit2";
			this.ctlSplit2.Size = new System.Drawing.Size(3, 346);
			this.ctlSplit2.TabIndex = 9;
			this.ctlSplit2.TabStop = false;
			// 
			// ctlStatusBar
			// 
			this.ctlStatusBar.Location = new System.Drawing.Point(0, 426);
			this.ctlStatusBar.Name = "ctlStatusBar";
			this.ctlStatusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																							this.ctlLblPanel});
			this.ctlStatusBar.ShowPanels = true;
			this.ctlStatusBar.Size = new System.Drawing.Size(712, 20);
			this.ctlStatusBar.TabIndex = 10;
			this.ctlStatusBar.Text = "Status";
			// 
			// ctlLblPanel
			// 
			this.ctlLblPanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.ctlLblPanel.Style = System.Windows.Forms.StatusBarPanelStyle.OwnerDraw;
			this.ctlLblPanel.Width = 696;
			// 
			// cmpOpenMSI
			// 
			this.cmpOpenMSI.DefaultExt = "msi";
			this.cmpOpenMSI.Filter = "Windows Installer Files (*.msi, *.cub, *.pcp, *.msm)|*.msi;*.cub;*.pcp;*.msm";
			this.cmpOpenMSI.RestoreDirectory = true;
			// 
			// DataSet
			// 
			this.DataSet.DataSetName = "TransformView";
			this.DataSet.Locale = new System.Globalization.CultureInfo("en-US");
			this.DataSet.Tables.AddRange(new System.Data.DataTable[] {
																		 this.cmpTblXfrmView});
			// 
			// cmpTblXfrmView
			// 
			this.cmpTblXfrmView.Columns.AddRange(new System.Data.DataColumn[] {
																				  this.cmpColTbl,
																				  this.cmpColCol2,
																				  this.cmpColRow,
																				  this.cmpColData,
																				  this.cmpColCurrent});
			this.cmpTblXfrmView.TableName = "TransformView";
			// 
			// cmpColTbl
			// 
			this.cmpColTbl.AllowDBNull = false;
			this.cmpColTbl.Caption = "Table";
			this.cmpColTbl.ColumnName = "Table";
			// 
			// cmpColCol2
			// 
			this.cmpColCol2.AllowDBNull = false;
			this.cmpColCol2.Caption = "Column";
			this.cmpColCol2.ColumnName = "Column";
			// 
			// cmpColRow
			// 
			this.cmpColRow.Caption = "Row";
			this.cmpColRow.ColumnName = "Row";
			// 
			// cmpColData
			// 
			this.cmpColData.ColumnName = "Data";
			// 
			// cmpColCurrent
			// 
			this.cmpColCurrent.ColumnName = "Current";
			// 
			// cmpSaveLog
			// 
			this.cmpSaveLog.DefaultExt = "txt";
			this.cmpSaveLog.Filter = "Text Files (*.txt)|*.txt|All Files (*.*)|*.*";
			this.cmpSaveLog.RestoreDirectory = true;
			this.cmpSaveLog.Title = "Save Log File";
			// 
			// Cardiff
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(712, 446);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlListView,
																		  this.ctlSplit2,
																		  this.ctlTVRowCol,
																		  this.ctlSplit1,
																		  this.ctlTVTbl,
																		  this.ctlPnlPackages,
																		  this.commandBarDockTop,
																		  this.commandBarDockLeft,
																		  this.commandBarDockRight,
																		  this.commandBarDockBottom,
																		  this.ctlStatusBar});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Cardiff";
			this.Text = "MSIDiff";
			this.Load += new System.EventHandler(this.Cardiff_Load);
			this.commandBarDockTop.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ctlMenuBar)).EndInit();
			this.ctlPnlPackages.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ctlLblPanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DataSet)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmpTblXfrmView)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Runs the message loop on this form until it closes.
			Application.Run(new Cardiff());
		}
		
		/// <summary>
		/// Both prompts share one OpenFileDialog and only its title changes between them.
		/// Cancelling either prompt leaves the labels and the earlier results as they were.
		/// </summary>
		private void cmpCMFileopen_Click(object sender, System.EventArgs e)
		{
			// STEP 1 - Open the "original MSI"
			cmpOpenMSI.Title = "Open Original Package";

			if( cmpOpenMSI.ShowDialog(this) == DialogResult.OK )
			{
				string szOrig = cmpOpenMSI.FileName;

				// STEP 2 - Open the "updated MSI"
				cmpOpenMSI.Title = "Open Comparison Package";
				if( cmpOpenMSI.ShowDialog(this) == DialogResult.OK )
				{
					string szUpd = cmpOpenMSI.FileName;
			
					//
					// Update the display
					//
					ctlLblOrigPath.Text		= szOrig;
					// DoDiff reads the package paths back from these two labels, so they must be
					// set before it runs.
					ctlLblUpdPath.Text		= szUpd;

					//
					// Do the logic
					//
					DoDiff();
				}
			}
		}


		#region [ Helper Functions ]
		
		/// <summary>
		/// Check for the existence of a node with the given txt
		/// in tnc
		/// </summary>
		/// <param name="tnc">TreeNodeCollection to look under</param>
		/// <param name="node">Node text to look for</param>
		/// <returns>true if found, false otherwise</returns>
		private bool HasNode(TreeNodeCollection tnc, string node)
		{			
			// Checks only the direct children of tnc, with an exact, case-sensitive text match.
			foreach(TreeNode tn in tnc) 
			{
				if( tn.Text.Equals(node) )
					return true;
			}
			return false;
		}

		/// <summary>
		/// Get the given node under a given node collection
		/// </summary>
		/// <param name="tnc">TreeNodeCollection to look under</param>
		/// <param name="node">Node text to look for</param>
		/// <returns>null if no node with text 'node' is found, or found node otherwise</returns>
		private TreeNode GetNode(TreeNodeCollection tnc, string node)
		{
			// Returns the first direct child whose text matches exactly, using the same rule as
			// HasNode.
			foreach(TreeNode tn in tnc) 
			{
				if( tn.Text.Equals(node) )
					return tn;
			}
			return null;
		}


		/// <summary>
		/// Decode column definitions
		/// </summary>
		/// <param name="colDef">Int32 representing columnd efinition</param>
		/// <returns>A string equivalent of the value.</returns>
		private string DecodeColDef(int colDef)
		{
			// Ch, VarChar
			string szRet = "Unknown";

			// For example, 0x3C48 masks to 0x0C00, which gives "String [72]". The nullable bit is
			// set, so no "(No Null)" is added, and the 0x2000 bit appends " (Primary Key)". 0x2400
			// gives "Short (No Null) (Primary Key)".
			switch(colDef & icdString)
			{
				case icdLong:
					szRet = "Long";
					break;
				case icdShort:
					szRet = "Short";
					break;
				case icdObject:
					szRet = "Object";
					break;
				case icdString:
					szRet = "String [" + (colDef & 0x000000FF) + "]";
					break;
			}
			// The nullable flag is inverted here: when the bit is absent, the column rejects
			// nulls.
			if( (colDef & icdNullable) == 0 )
			{
				szRet += " (No Null)";
			}
			if( (colDef & icdPrimaryKey) != 0 )
			{
				szRet += " (Primary Key)";
			}
			return szRet;
		}

		/// <summary>
		/// Do the actual difference logic here.
		/// </summary>
		private void DoDiff()
		{
			//
			// Delete the rows in the table
			//
			DataSet.Tables[0].Rows.Clear();
			// Save stays enabled from here on, even if opening fails below. In that case the log
			// gets only its header, because the rows were just cleared.
			cmpCMFilesave.Enabled = true;
			
			#region [ STEP 0 - Open MSIs -> HANDLE ]
			IntPtr orig, upd;
			orig = upd = IntPtr.Zero;

			// Both databases are opened before either result is checked, so one check covers both
			// opens.
			int iOpenOrig = API.MsiOpenDatabase(ctlLblOrigPath.Text, 
				API.MSIDBOPEN_READONLY, ref orig);
			int iOpenUpd = API.MsiOpenDatabase(ctlLblUpdPath.Text, 
				API.MSIDBOPEN_READONLY, ref upd);
			// Whichever handle did open must still be closed before returning.
			if( iOpenOrig != API.ERROR_SUCCESS || iOpenUpd != API.ERROR_SUCCESS )
			{
				NETXP.Library.Msg.Notify(this, System.Windows.Forms.Application.ProductName, "Could not open package.");
				if( orig != IntPtr.Zero )
					API.MsiCloseHandle(orig);
				if( upd != IntPtr.Zero )
					API.MsiCloseHandle(upd);
				return;
			}
			#endregion

			#region [ STEP 1 - Get the transform ]
			// Creates a temporary file to receive the transform. The file is deleted again on
			// every path through this step.
			string szXfr = System.IO.Path.GetTempFileName();
			// In MsiDatabaseGenerateTransform the first handle is the changed database and the
			// second is the reference, so the transform turns orig into upd. ERROR_NO_DATA means
			// the packages have no table differences.
			int iRet = API.MsiDatabaseGenerateTransform(upd, orig, szXfr, 0, 0);
			// ERROR_INSTALL_TRANSFORM_FAILURE
			if( iRet == 1624 )
			{
				// some shit has gone horribly wrong
				NETXP.Library.Msg.Notify(this, System.Windows.Forms.Application.ProductName, "Could not create transform.");
				API.MsiCloseHandle(orig);
				API.MsiCloseHandle(upd);
				File.Delete(szXfr);
				return;
			}
			else if( iRet != API.ERROR_NO_DATA )
				// view transform, suppress all error conditions
				API.MsiDatabaseApplyTransform(orig, szXfr, 319);
			// The transform file is no longer needed once it has been applied to orig.
			File.Delete(szXfr);
			#endregion

			#region [ STEP 2: Check for differences in the SummaryInformation ]
			IntPtr origsum, updsum;
			origsum = updsum = IntPtr.Zero;

			// Get the two Summary Information streams
			API.MsiGetSummaryInformation(orig, null, 0, ref origsum);
			// Summary information is compared even when the transform reported no data.
			API.MsiGetSummaryInformation(upd, null, 0, ref updsum);

			// From MSI, the most properties possible is 19
			for(int pid = 1; pid <= 19; ++pid)
			{
				// Every value is reset on each pass, so nothing carries over from the previous
				// property id. Both string buffers start with room for 1024 characters.
				int origType, updType;
				int iVal, uVal;
				System.Runtime.InteropServices.ComTypes.FILETIME origft, updft;
				StringBuilder szO, szU;
				int cchO, cchU;

				origType = updType = 0;
				iVal = uVal = 0;
				origft = updft = new System.Runtime.InteropServices.ComTypes.FILETIME();
				szO = new StringBuilder(1024);
				szU = new StringBuilder(1024);
				cchO = cchU = 1024;

				// Get the two properties
				API.MsiSummaryInfoGetProperty(origsum, pid,
					ref origType, ref iVal, ref origft, szO, ref cchO);
				API.MsiSummaryInfoGetProperty(updsum, pid,
					ref updType, ref uVal, ref updft, szU, ref cchU);

				// If it is different then we have to deal with it
				if( iVal != uVal || !origft.Equals(updft) || !szO.Equals(szU) )
				{
					// The reported variant type decides which out-value is kept: an integer, the
					// string buffer, or the FILETIME converted to a local DateTime.
					Cylerio.ObleNix.Library.VariantTypes o, u;
					object origObj, updObj;

					o = (Cylerio.ObleNix.Library.VariantTypes)origType;
					u = (Cylerio.ObleNix.Library.VariantTypes)updType;	
					updObj = origObj = null;

					if( o == Cylerio.ObleNix.Library.VariantTypes.VT_I2 ||
						o == Cylerio.ObleNix.Library.VariantTypes.VT_I4 )
						origObj = iVal;
					if( o == Cylerio.ObleNix.Library.VariantTypes.VT_LPSTR )
						origObj = szO.ToString();
					if( o == Cylerio.ObleNix.Library.VariantTypes.VT_FILETIME )
						origObj = DateTime.FromFileTime( 
							API.MAKELONGLONG(origft.dwLowDateTime, origft.dwHighDateTime) );
					// An empty property becomes DBNull. Any type not handled here leaves the value
					// null.
					if( o == Cylerio.ObleNix.Library.VariantTypes.VT_EMPTY )
						origObj = System.DBNull.Value;
						
					if( u == Cylerio.ObleNix.Library.VariantTypes.VT_I2 ||
						u == Cylerio.ObleNix.Library.VariantTypes.VT_I4 )
						updObj = uVal;
					if( u == Cylerio.ObleNix.Library.VariantTypes.VT_LPSTR )
						updObj = szU.ToString();
					if( u == Cylerio.ObleNix.Library.VariantTypes.VT_FILETIME )
						updObj = DateTime.FromFileTime( 
							API.MAKELONGLONG(updft.dwLowDateTime, updft.dwHighDateTime) );
					// The new row follows the _TransformView layout: Data holds the comparison
					// value and Current holds the original. Row is set to "_SummaryInformation",
					// so the trees list this property as a modified row of a table with that name.
					if( u == Cylerio.ObleNix.Library.VariantTypes.VT_EMPTY )
						updObj = System.DBNull.Value;

					// Figure the property name
					string szPropName = 
						((Cylerio.ObleNix.Library.PropertyIDs)pid).ToString();

					// Add to datatable 
					DataSet.Tables[0].Rows.Add(
						new object[] { "_SummaryInformation", szPropName, 
							"_SummaryInformation", updObj, origObj} );
				}
			}

			// Close the SummaryInformation streams
			API.MsiCloseHandle(origsum);
			API.MsiCloseHandle(updsum);
			#endregion

			#region [ STEP 3: Parse transform view ]
			if( iRet != API.ERROR_NO_DATA )
			{
				IntPtr v1, r;
				v1 = r = IntPtr.Zero;

				// Get the _TransformView table
				API.MsiDatabaseOpenView(orig, "SELECT * FROM _TransformView", ref v1);
				// Executes the view with no parameter record.
				API.MsiViewExecute(v1, IntPtr.Zero);

				int iRetVal = 0, cCols = 0;
				// The loop stops at the end of the view, or at the first fetch that neither
				// succeeds nor reports the end.
				while( (iRetVal = API.MsiViewFetch(v1, ref r)) != API.ERROR_NO_MORE_ITEMS )
				{
					if( iRetVal != API.ERROR_SUCCESS )
						break;

					// GTO everything about this modification...
					cCols = API.MsiRecordGetFieldCount(r);
					// Record fields are 1-based and are copied in order into slots 0 to cCols-1,
					// so their order must match the DataTable's Table, Column, Row, Data, Current
					// columns. Null fields stay unset.
					object[] aItems = new object[cCols];
					
					for(int i = 1; i <= cCols; ++i )
					{
						if( !API.MsiRecordIsNull(r, i) )
						{
							StringBuilder sbData = new StringBuilder();
							int cchData = 0;
							// The first call, with a zero-length buffer, reports the length
							// needed. The count excludes the terminator, hence the increment, and
							// the second call then fills a buffer of that size.
							API.MsiRecordGetString(r, i, sbData, ref cchData);
							++cchData;
							
							sbData = new StringBuilder(cchData);
							API.MsiRecordGetString(r, i, sbData, ref cchData);
							
							aItems[i-1] = sbData.ToString();
						}
					}
					DataSet.Tables[0].Rows.Add(aItems);
					// Each fetched record has its own handle and is released before the next
					// fetch.
					API.MsiCloseHandle(r);
				}
				
				// Close the transform
				API.MsiViewClose(v1);
			}
			#endregion

			#region [ STEP 4: Close all handles ]
			// The database handles are closed only after the view on orig has been closed.
			API.MsiCloseHandle(orig);
			API.MsiCloseHandle(upd);
			#endregion

			// Populate the Tree View
			PopulateMainTree();		
		}

		#region [ Code for creating and filling the treeview ]
		/// <summary>
		/// Fill a tree view with the necessary nodes
		/// 
		/// String format of node:
		/// TableName
		/// </summary>
		private void PopulateMainTree()
		{
			// Clearing the selection before the rebuild leaves no selected node among the removed
			// children.
			ctlTVTbl.SelectedNode = null;

			//
			// Add the tables
			//
			ctlTVTbl.Nodes[0].Nodes[0].Nodes.Clear();
			// Although the tree is sorted, "Added", "Deleted" and "Modified" already sort in that
			// order, so indices 0, 1 and 2 still match these labels.
			ctlTVTbl.Nodes[0].Nodes[1].Nodes.Clear();
			ctlTVTbl.Nodes[0].Nodes[2].Nodes.Clear();

			// Tables Added (CREATE)
			foreach(DataRow dr in DataSet.Tables[0].Select("Column='CREATE'"))
			{
				// Column 0 holds the table name. Image indices 2, 4 and 3 mark added, deleted and
				// modified entries in both trees.
				ctlTVTbl.Nodes[0].Nodes[0].Nodes.Add(
					new TreeNode( dr[0].ToString(), 2, 2 ) );
			}
			// Tables Deleted (DROP)
			foreach(DataRow dr in DataSet.Tables[0].Select("Column='DROP'"))
			{
				// The Modified pass below adds each remaining table name once. It skips tables
				// already listed as added, so a new table's row entries do not list it twice.
				ctlTVTbl.Nodes[0].Nodes[1].Nodes.Add(
					new TreeNode( dr[0].ToString(), 4, 4 ) );
			}
			// Tables Modified 
			foreach(DataRow dr in DataSet.Tables[0].Select("Column<>'CREATE' AND Column<>'DROP'"))
			{
				// Search the node tree for this value
				if( !HasNode(ctlTVTbl.Nodes[0].Nodes[2].Nodes, dr[0].ToString()) &&
					!HasNode(ctlTVTbl.Nodes[0].Nodes[0].Nodes, dr[0].ToString()) )
					ctlTVTbl.Nodes[0].Nodes[2].Nodes.Add(
						new TreeNode( dr[0].ToString(), 3, 3 ) );
			}

			ctlTVTbl.ExpandAll();
		}
		#endregion
		
		#endregion

		#region [ Control Event handlers ]

		/// <summary>
		/// The log lists every stored difference, ordered by table and then by row key.
		/// </summary>
		private void cmpCMFilesave_Click(object sender, System.EventArgs e)
		{
			if( cmpSaveLog.ShowDialog(this) == DialogResult.OK )
			{
				// Open the new log file
				string szFile = cmpSaveLog.FileName;
				// An existing file at the chosen path is overwritten, not appended to.
				StreamWriter sw = new StreamWriter(szFile, false);

				// Add a title to the log file
				sw.WriteLine("Table.Column".PadRight(40, ' ') + "Row {Old}->{New}");

				// Iterate through every log event
				foreach( DataRow dr in DataSet.Tables[0].Select("", "Table ASC, Row ASC") )
				{
					string szTail;
					string szTail2 = null;

					// An empty Row marks a column-level entry. If Data is present, it is decoded
					// as a column definition and Current is shown as the column index, e.g.
					// {Idx=3,Type='Short (No Null)'}.
					if( dr[2] == null || 
						dr[2].ToString() == null || 
						dr[2].ToString().Length <= 0 )
					{
						// if row is null or blank
						szTail = "(Column Change)";

						if( dr[3] != null && 
							dr[3].ToString() != null && 
							dr[3].ToString().Length > 0 )
							szTail2 = "{Idx=" + dr[4].ToString() + ",Type='" + 
								DecodeColDef(int.Parse(dr[3].ToString())) + "'}";
					}
					else
					{
						// Multi-part row keys are stored tab-separated and shown with commas. Only
						// cell changes, not INSERT or DELETE markers, get an {old}->{new} suffix
						// taken from Current and Data.
						szTail = dr[2].ToString().Replace("\t", ",");
						if( !dr[1].ToString().Equals("INSERT") && 
							!dr[1].ToString().Equals("DELETE") )
							szTail2 = "{" + dr[4].ToString() + 
								"}->{" + dr[3].ToString() + "}";
					}

					// Write out to file
					string szLine = dr[0].ToString() + "." + dr[1].ToString();
					// Pads "Table.Column" to 40 characters so the row text lines up under the
					// header.
					szLine = szLine.PadRight(40, ' ');
					sw.WriteLine( szLine + szTail + " " + szTail2);
				}

				// I'm up to here with closing fd's
				sw.Close();
				// Reached only after the writer has closed.
				NETXP.Library.Msg.Notify(this, System.Windows.Forms.Application.ProductName, "Difference log saved.");
			}
		}

		/// <summary>
		/// Closing the main form ends Application.Run in Main.
		/// </summary>
		private void cmpCMFileexit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void cmpCMHelpcontents_Click(object sender, System.EventArgs e)
		{
			// Opens the topic inside Help.chm, which is expected in the program's startup folder.
			Library.Utility.HtmlHelp(Handle, 
				Application.StartupPath + "\\Help.chm::/Files/Reference/msidiff.htm",
				Library.Utility.HH_DISPLAY_TOPIC, 
				0);
		}

		private void cmpCMHelpabout_Click(object sender, System.EventArgs e)
		{
			// Shown modally, owned by this window.
			About dlg = new About();
			dlg.ShowDialog(this);
		}

		#region [ Missing Event handlers ]
		/// <summary>
		/// Expands both trees so their fixed group nodes are visible at start.
		/// </summary>
		private void Cardiff_Load(object sender, System.EventArgs e)
		{
			NETXP.Library.Utility.FixPropertyGridsAndTreeViews((Control)this);
			ctlTVTbl.ExpandAll();
			ctlTVRowCol.ExpandAll();
		}
		#endregion

		private void ctlTVTbl_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// The Columns and Rows groups rely on the same fixed child positions as the tables
			// tree, which sorting leaves unchanged.
			ctlTVRowCol.SelectedNode = null;

			//
			// Add the columns and rows
			//
			ctlTVRowCol.Nodes[0].Nodes[0].Nodes.Clear();
			ctlTVRowCol.Nodes[1].Nodes[0].Nodes.Clear();
			ctlTVRowCol.Nodes[1].Nodes[1].Nodes.Clear();
			ctlTVRowCol.Nodes[1].Nodes[2].Nodes.Clear();

			// the 'null' selected node might trigger this repopulation
			if( ctlTVTbl.SelectedNode != null )
			{
				// Rows Added (INSERT) 
				foreach(DataRow dr in DataSet.Tables[0].Select("Column='INSERT' AND Table='" +
					ctlTVTbl.SelectedNode.Text.Replace("'", "''") + "'"))	
				{
					// Filter values have single quotes doubled so that table names with an
					// apostrophe remain valid DataTable expressions.
					ctlTVRowCol.Nodes[1].Nodes[0].Nodes.Add(
						new TreeNode(dr[2].ToString().Replace("\t", ","), 2, 2));
				}
				// Rows Deleted (DELETE)
				foreach(DataRow dr in DataSet.Tables[0].Select("Column='DELETE' AND Table='" +
					ctlTVTbl.SelectedNode.Text.Replace("'", "''") + "'"))
				{
					ctlTVRowCol.Nodes[1].Nodes[1].Nodes.Add(
						new TreeNode(dr[2].ToString().Replace("\t", ","), 4, 4));
				}
				// Columns/Rows Modified 
				foreach(DataRow dr in DataSet.Tables[0].Select("Column<>'CREATE' AND Column<>'DROP' AND " + 
					"Column<>'INSERT' AND Column<>'DELETE' AND Table='" + 
					ctlTVTbl.SelectedNode.Text.Replace("'", "''") + "'"))
				{
					// A DBNull Row converts to an empty string. Such entries are treated as column
					// additions, and any non-empty key as a changed row.
					bool hasChanged = false;
					try {
						hasChanged = (dr["Row"].ToString().Replace("\t", ",").Length > 0);
					}
					catch(Exception) {
						hasChanged = false;
					}

					if( hasChanged )
					{
						// Search the node tree for this value
						if( !HasNode(ctlTVRowCol.Nodes[1].Nodes[2].Nodes, 
							dr[2].ToString().Replace("\t", ",")) && 
							!HasNode(ctlTVRowCol.Nodes[1].Nodes[0].Nodes,
							dr[2].ToString().Replace("\t", ",")) )
							ctlTVRowCol.Nodes[1].Nodes[2].Nodes.Add(
								new TreeNode( dr[2].ToString().Replace("\t", ","), 3, 3 ) );
					}
					else 
					{
						// Column 1 holds the column name for a column-level entry. Each name is
						// listed once.
						if( !HasNode(ctlTVRowCol.Nodes[0].Nodes[0].Nodes, dr[1].ToString()) )
							ctlTVRowCol.Nodes[0].Nodes[0].Nodes.Add(
								new TreeNode( dr[1].ToString(), 3, 3 ) );
					}
				}
			}
		}

		/// <summary>
		/// Fills the list view for the leaf just selected. Group nodes have no grandparent and
		/// leave the list empty.
		/// </summary>
		private void ctlTVRowCol_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Reset display titles
			ctlListView.Columns[0].Text = "Column Name";
			ctlListView.Columns[1].Text = "Value (Original Package)";
			ctlListView.Columns[2].Text = "Value (Comparison Package)";
			// The headers are reset first because the Columns branch relabels them.
			ctlListView.SelectedItems.Clear();
			ctlListView.Items.Clear();

			// Go to the best selected...
			if( ctlTVRowCol.SelectedNode != null &&
				ctlTVRowCol.SelectedNode.Parent != null &&
				ctlTVRowCol.SelectedNode.Parent.Parent != null )
				if( ctlTVRowCol.SelectedNode.Parent.Parent.Text.Equals("Columns") )
				{
					// Entries for an added column keep its definition in Data and its index in
					// Current, hence these headers.
					ctlListView.Columns[0].Text = "Column Name";
					ctlListView.Columns[1].Text = "Data Type";
					ctlListView.Columns[2].Text = "Column Index";

					// for columns
					foreach(DataRow dr in DataSet.Tables[0].Select("Table='" + 
						ctlTVTbl.SelectedNode.Text.Replace("'", "''") +
						"' AND Column='" + ctlTVRowCol.SelectedNode.Text.Replace("'", "''") + "'"))
					{
						// Only entries with an empty Row are column additions. Cell changes in the
						// same column are left out.
						if( dr["Row"] == null ||
							dr["Row"].ToString() == null ||
							dr["Row"].ToString().Length <= 0 )
						{
							// this is indeed a "column add"
							ListViewItem lvi = new ListViewItem(
								new string[3] { dr["Column"].ToString(),
												  DecodeColDef(int.Parse(dr["Data"].ToString())),
												  dr["Current"].ToString() } );
							ctlListView.Items.Add(lvi);
						}
					}
				}
				else
				{
					// The displayed key is turned back into its stored form: "A,B" becomes
					// "A<tab>B" so it matches the Row field.
					foreach(DataRow dr in DataSet.Tables[0].Select("Table='" + 
						ctlTVTbl.SelectedNode.Text.Replace("'", "''") +
						"' AND Row='" + ctlTVRowCol.SelectedNode.Text.Replace(",", "\t").Replace("'", "''") + 
						"' AND Column<>'INSERT' AND Column<>'DELETE' AND Column<>'CREATE' AND Column<>'DROP'"))
					{
						// Current is the original package's value and Data the comparison
						// package's, in the order of the column headers.
						ListViewItem lvi = new ListViewItem(
							new string[3] { dr["Column"].ToString(),
											  dr["Current"].ToString(),
											  dr["Data"].ToString() } );
						ctlListView.Items.Add(lvi);
					}
				}
		}

		#endregion
	}
}
