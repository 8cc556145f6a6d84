/*
 * Presents a project's COM registration data as four list views and edits it through the host's
 * shared property grid. The host first calls AssignMainForm and AssignProject, then Attach or
 * RefreshContents. Attach adds Properties items to the four context menus, takes over the main
 * form's grid and runs LoadData. LoadData calls PopulateTP1 to PopulateTP4, which turn DataRows
 * into list items tagged with the row itself. A single selection builds an ObjComClass,
 * ObjTypeLib, ObjProgId or ObjAppId wrapper for the grid. The row, the wrapper and the
 * TPnSelectedValue fields hold the shared state, so every write path ends with SaveData and then
 * LoadData.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;
using NETXP.Library;
using Utility = Cylerio.ObleNix.Library.Utility;
using NETXP.Win32;
using NETXP.Controls.Bars;
using NETXP.Controls.Docking;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Editor for the COM registration tables of the component chosen in ctlFilter. The four tabs
	/// list the Class, TypeLib, ProgId and AppId tables. Every edit writes straight into the
	/// project DataSet, then calls SaveData and rebuilds all lists through LoadData.
	/// </summary>
	public class CCCOM: UserControl, Library.ICenterControl
	{
		/// <summary>
		/// Designer container that owns the four image lists, which are created with it; Dispose
		/// releases them through it.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Supplies the property grid, the docking and command bar renderers and the edit-menu
		/// slot, and receives ProjectChanged from SaveData. It is dereferenced in Attach, LoadData
		/// and the menu handlers, so it must be assigned before any of them run.
		/// </summary>
		private Cylerio.ObleNix.Plugins.IMainForm mainForm;
		/// <summary>
		/// Every list reads its rows from here and every edit writes into them. Tables are looked
		/// up by name (Class, TypeLib, ProgId, AppId, FeatureComponents, Component, and Feature for
		/// an existence test), so a table absent from the set makes the lookup return null and the
		/// following call throw.
		/// </summary>
		private System.Data.DataSet project;
		private NETXP.Controls.Docking.TabControl ctlTabControl;
		private NETXP.Controls.Docking.TabPage ctlTPCOMClasses;
		private NETXP.Controls.Docking.TabPage ctlTPTypeLibs;
		private NETXP.Controls.Docking.TabPage ctlTPProgID;
		private NETXP.Controls.Docking.TabPage ctlTPAppID;
		private System.Windows.Forms.Label ctlTP1Label;
		private System.Windows.Forms.ListView ctlTP1ListView;
		/// <summary>
		/// Not created by InitializeComponent: Attach points it at the main form's grid.
		/// SelectedObject changes made here therefore show in the host's grid, and every selection
		/// handler dereferences it, so they must not run before Attach.
		/// </summary>
		private System.Windows.Forms.PropertyGrid ctlPropertyGrid;
		private System.Windows.Forms.ColumnHeader cmpColCLSID;
		private System.Windows.Forms.ColumnHeader cmpColDesc;
		private System.Windows.Forms.ColumnHeader cmpColContext;
		private System.Windows.Forms.ImageList cmpImageListTP1LV;
		private NETXP.Controls.Bars.CommandContextMenu cmpTP1ContextMenu;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpTP1CMNew;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpTP1CMDelete;
		/// <summary>
		/// Last selected row of each tab. It holds the DataRow itself so PopulateTPn can reselect
		/// it by reference after a rebuild. A row that was deleted or replaced never matches, so
		/// nothing is reselected.
		/// </summary>
		private object TP1SelectedValue = null;
		private object TP2SelectedValue = null;
		private object TP3SelectedValue = null;
		private object TP4SelectedValue = null;
        /// <summary>
        /// A new sort manager replaces this one on every PopulateTP1 call, so the field only holds
        /// the manager for the current list contents.
        /// </summary>
        private ListViewSortManager lvsmTP1;
        private ListViewSortManager lvsmTP2;
        private ListViewSortManager lvsmTP3;
        private ListViewSortManager lvsmTP4;
        private System.Windows.Forms.ListView ctlTP2ListView;
		private System.Windows.Forms.ColumnHeader cmpColCLSID2;
		private System.Windows.Forms.ColumnHeader cmpColDesc2;
		private System.Windows.Forms.ColumnHeader cmpColLang;
		private System.Windows.Forms.Label ctlTP2Label;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpTP2CMDelete;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpTP2CMRename;
		private NETXP.Controls.Bars.CommandContextMenu cmpTP2ContextMenu;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpTP2CMNew;
		private System.Windows.Forms.ImageList cmpImageListTP2LV;
		private System.Windows.Forms.ListView ctlTP3ListView;
		private System.Windows.Forms.ColumnHeader cmpColProgID;
		private System.Windows.Forms.ColumnHeader cmpColDesc3;
		private System.Windows.Forms.Label ctlTP3Label;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpTP3CMRename;
		private System.Windows.Forms.ImageList cmpImageListTP3LV;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpTP3CMDelete;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpTP3CMNew;
		private NETXP.Controls.Bars.CommandContextMenu cmpTP3ContextMenu;
		private System.Windows.Forms.ListView ctlTP4ListView;
		private System.Windows.Forms.ColumnHeader cmpColAppID;
		private System.Windows.Forms.Label ctlTP4Label;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpTP4CMRename;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpTP4CMDelete;
		private NETXP.Controls.Bars.CommandContextMenu cmpTP4ContextMenu;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpTP4CMNew;
		private System.Windows.Forms.ImageList cmpImageListTP4LV;
		/// <summary>
		/// Drives most of the control. CmpCombo.SelectedIndex decides whether LoadData rebuilds
		/// anything, Component is put into the Class and TypeLib Select filters and the delete and
		/// rename lookups, and FilterChanged triggers a reload.
		/// </summary>
		private Cylerio.ObleNix.UI.CompFilter ctlFilter;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpTP1CMRename;

		/// <summary>
		/// Only the designer controls are built here. Lists stay disabled and empty until the host
		/// has assigned the main form and project and called Attach.
		/// </summary>
		public CCCOM()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed resources are released only on an explicit Dispose, not from a finalizer.
			// The shared property grid belongs to the main form and is left alone.
			if( disposing )
			{
				// components is created in InitializeComponent, so this test only matters if
				// construction failed before that point.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The base UserControl then disposes the child controls, including the lists and the
			// filter.
			base.Dispose( disposing );
		}



		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCCOM));
			this.ctlTabControl = new NETXP.Controls.Docking.TabControl();
			this.ctlTPCOMClasses = new NETXP.Controls.Docking.TabPage();
			this.ctlTP1ListView = new System.Windows.Forms.ListView();
			this.cmpColCLSID = new System.Windows.Forms.ColumnHeader();
			this.cmpColDesc = new System.Windows.Forms.ColumnHeader();
			this.cmpColContext = new System.Windows.Forms.ColumnHeader();
			this.cmpImageListTP1LV = new System.Windows.Forms.ImageList(this.components);
			this.ctlTP1Label = new System.Windows.Forms.Label();
			this.ctlTPTypeLibs = new NETXP.Controls.Docking.TabPage();
			this.ctlTP2ListView = new System.Windows.Forms.ListView();
			this.cmpColCLSID2 = new System.Windows.Forms.ColumnHeader();
			this.cmpColDesc2 = new System.Windows.Forms.ColumnHeader();
			this.cmpColLang = new System.Windows.Forms.ColumnHeader();
			this.cmpImageListTP2LV = new System.Windows.Forms.ImageList(this.components);
			this.ctlTP2Label = new System.Windows.Forms.Label();
			this.ctlTPProgID = new NETXP.Controls.Docking.TabPage();
			this.ctlTP3ListView = new System.Windows.Forms.ListView();
			this.cmpColProgID = new System.Windows.Forms.ColumnHeader();
			this.cmpColDesc3 = new System.Windows.Forms.ColumnHeader();
			this.cmpImageListTP3LV = new System.Windows.Forms.ImageList(this.components);
			this.ctlTP3Label = new System.Windows.Forms.Label();
			this.ctlTPAppID = new NETXP.Controls.Docking.TabPage();
			this.ctlTP4ListView = new System.Windows.Forms.ListView();
			this.cmpColAppID = new System.Windows.Forms.ColumnHeader();
			this.cmpImageListTP4LV = new System.Windows.Forms.ImageList(this.components);
			this.ctlTP4Label = new System.Windows.Forms.Label();
			this.cmpTP1ContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpTP1CMNew = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpTP1CMDelete = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpTP1CMRename = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpTP2CMDelete = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpTP2CMRename = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpTP2ContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpTP2CMNew = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpTP3CMRename = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpTP3CMDelete = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpTP3CMNew = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpTP3ContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpTP4CMRename = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpTP4CMDelete = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpTP4ContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpTP4CMNew = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.ctlFilter = new Cylerio.ObleNix.UI.CompFilter();
			this.ctlTabControl.SuspendLayout();
			this.ctlTPCOMClasses.SuspendLayout();
			this.ctlTPTypeLibs.SuspendLayout();
			this.ctlTPProgID.SuspendLayout();
			this.ctlTPAppID.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlTabControl
			// 
			this.ctlTabControl.Appearance = NETXP.Controls.Docking.TabPosition.Bottom;
			this.ctlTabControl.BoldSelectedPage = true;
			this.ctlTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTabControl.Enabled = false;
			this.ctlTabControl.Location = new System.Drawing.Point(0, 24);
			this.ctlTabControl.Name = "ctlTabControl";
			this.ctlTabControl.PixelArea = true;
			this.ctlTabControl.PixelBorder = false;
			this.ctlTabControl.PositionTop = true;
			this.ctlTabControl.ShowArrows = true;
			this.ctlTabControl.ShowClose = false;
			this.ctlTabControl.ShrinkPagesToFit = false;
			this.ctlTabControl.Size = new System.Drawing.Size(480, 352);
			this.ctlTabControl.TabIndex = 0;
			this.ctlTabControl.TabPages.AddRange(new NETXP.Controls.Docking.TabPage[] {
                                                                                           this.ctlTPCOMClasses,
                                                                                           this.ctlTPTypeLibs,
                                                                                           this.ctlTPProgID,
                                                                                           this.ctlTPAppID});
			this.ctlTabControl.SelectionChanged += new System.EventHandler(this.ctlTabControl_SelectionChanged);
			// 
			// ctlTPCOMClasses
			// 
			this.ctlTPCOMClasses.Controls.Add(this.ctlTP1ListView);
			this.ctlTPCOMClasses.Controls.Add(this.ctlTP1Label);
			this.ctlTPCOMClasses.DockPadding.All = 4;
			this.ctlTPCOMClasses.Location = new System.Drawing.Point(0, 23);
			this.ctlTPCOMClasses.Name = "ctlTPCOMClasses";
			this.ctlTPCOMClasses.Size = new System.Drawing.Size(480, 329);
			this.ctlTPCOMClasses.TabIndex = 3;
			this.ctlTPCOMClasses.Text = "tabPage1";
			this.ctlTPCOMClasses.Title = "COM Classes";
			this.ctlTPCOMClasses.ToolTipText = "COM Classes";
			// 
			// ctlTP1ListView
			// 
			this.ctlTP1ListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                             this.cmpColCLSID,
                                                                                             this.cmpColDesc,
                                                                                             this.cmpColContext});
			this.ctlTP1ListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTP1ListView.HideSelection = false;
			this.ctlTP1ListView.LabelEdit = true;
			this.ctlTP1ListView.LargeImageList = this.cmpImageListTP1LV;
			this.ctlTP1ListView.Location = new System.Drawing.Point(4, 24);
			this.ctlTP1ListView.Name = "ctlTP1ListView";
			this.ctlTP1ListView.Size = new System.Drawing.Size(472, 301);
			this.ctlTP1ListView.SmallImageList = this.cmpImageListTP1LV;
			this.ctlTP1ListView.TabIndex = 1;
			this.ctlTP1ListView.View = System.Windows.Forms.View.Details;
			this.ctlTP1ListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlTP1ListView_MouseUp);
			this.ctlTP1ListView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlTP1ListView_KeyUp);
			this.ctlTP1ListView.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.ctlTP1ListView_AfterLabelEdit);
			this.ctlTP1ListView.SelectedIndexChanged += new System.EventHandler(this.ctlTP1ListView_SelectedIndexChanged);
			// 
			// cmpColCLSID
			// 
			this.cmpColCLSID.Text = "CLSID";
			this.cmpColCLSID.Width = 120;
			// 
			// cmpColDesc
			// 
			this.cmpColDesc.Text = "Description";
			this.cmpColDesc.Width = 160;
			// 
			// cmpColContext
			// 
			this.cmpColContext.Text = "Context";
			this.cmpColContext.Width = 100;
			// 
			// cmpImageListTP1LV
			// 
			this.cmpImageListTP1LV.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.cmpImageListTP1LV.ImageSize = new System.Drawing.Size(16, 16);
			this.cmpImageListTP1LV.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImageListTP1LV.ImageStream")));
			this.cmpImageListTP1LV.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ctlTP1Label
			// 
			this.ctlTP1Label.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlTP1Label.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlTP1Label.Location = new System.Drawing.Point(4, 4);
			this.ctlTP1Label.Name = "ctlTP1Label";
			this.ctlTP1Label.Size = new System.Drawing.Size(472, 20);
			this.ctlTP1Label.TabIndex = 0;
			this.ctlTP1Label.Text = "COM classes to be registered on target machine:";
			// 
			// ctlTPTypeLibs
			// 
			this.ctlTPTypeLibs.Controls.Add(this.ctlTP2ListView);
			this.ctlTPTypeLibs.Controls.Add(this.ctlTP2Label);
			this.ctlTPTypeLibs.DockPadding.All = 4;
			this.ctlTPTypeLibs.Location = new System.Drawing.Point(0, 23);
			this.ctlTPTypeLibs.Name = "ctlTPTypeLibs";
			this.ctlTPTypeLibs.Size = new System.Drawing.Size(480, 329);
			this.ctlTPTypeLibs.TabIndex = 4;
			this.ctlTPTypeLibs.Text = "tabPage2";
			this.ctlTPTypeLibs.Title = "Type Libraries";
			this.ctlTPTypeLibs.ToolTipText = "Type Libraries";
			// 
			// ctlTP2ListView
			// 
			this.ctlTP2ListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                             this.cmpColCLSID2,
                                                                                             this.cmpColDesc2,
                                                                                             this.cmpColLang});
			this.ctlTP2ListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTP2ListView.HideSelection = false;
			this.ctlTP2ListView.LabelEdit = true;
			this.ctlTP2ListView.LargeImageList = this.cmpImageListTP2LV;
			this.ctlTP2ListView.Location = new System.Drawing.Point(4, 24);
			this.ctlTP2ListView.Name = "ctlTP2ListView";
			this.ctlTP2ListView.Size = new System.Drawing.Size(472, 301);
			this.ctlTP2ListView.SmallImageList = this.cmpImageListTP2LV;
			this.ctlTP2ListView.TabIndex = 4;
			this.ctlTP2ListView.View = System.Windows.Forms.View.Details;
			this.ctlTP2ListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlTP2ListView_MouseUp);
			this.ctlTP2ListView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlTP2ListView_KeyUp);
			this.ctlTP2ListView.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.ctlTP2ListView_AfterLabelEdit);
			this.ctlTP2ListView.SelectedIndexChanged += new System.EventHandler(this.ctlTP2ListView_SelectedIndexChanged);
			// 
			// cmpColCLSID2
			// 
			this.cmpColCLSID2.Text = "CLSID";
			this.cmpColCLSID2.Width = 120;
			// 
			// cmpColDesc2
			// 
			this.cmpColDesc2.Text = "Description";
			this.cmpColDesc2.Width = 160;
			// 
			// cmpColLang
			// 
			this.cmpColLang.Text = "Language";
			this.cmpColLang.Width = 100;
			// 
			// cmpImageListTP2LV
			// 
			this.cmpImageListTP2LV.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.cmpImageListTP2LV.ImageSize = new System.Drawing.Size(16, 16);
			this.cmpImageListTP2LV.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImageListTP2LV.ImageStream")));
			this.cmpImageListTP2LV.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ctlTP2Label
			// 
			this.ctlTP2Label.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlTP2Label.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlTP2Label.Location = new System.Drawing.Point(4, 4);
			this.ctlTP2Label.Name = "ctlTP2Label";
			this.ctlTP2Label.Size = new System.Drawing.Size(472, 20);
			this.ctlTP2Label.TabIndex = 3;
			this.ctlTP2Label.Text = "Type libraries to be registered on target machine:";
			// 
			// ctlTPProgID
			// 
			this.ctlTPProgID.Controls.Add(this.ctlTP3ListView);
			this.ctlTPProgID.Controls.Add(this.ctlTP3Label);
			this.ctlTPProgID.DockPadding.All = 4;
			this.ctlTPProgID.Location = new System.Drawing.Point(0, 23);
			this.ctlTPProgID.Name = "ctlTPProgID";
			this.ctlTPProgID.Size = new System.Drawing.Size(480, 329);
			this.ctlTPProgID.TabIndex = 6;
			this.ctlTPProgID.Text = "tabPage4";
			this.ctlTPProgID.Title = "ProgIDs";
			this.ctlTPProgID.ToolTipText = "ProgIDs";
			// 
			// ctlTP3ListView
			// 
			this.ctlTP3ListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                             this.cmpColProgID,
                                                                                             this.cmpColDesc3});
			this.ctlTP3ListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTP3ListView.HideSelection = false;
			this.ctlTP3ListView.LabelEdit = true;
			this.ctlTP3ListView.LargeImageList = this.cmpImageListTP3LV;
			this.ctlTP3ListView.Location = new System.Drawing.Point(4, 40);
			this.ctlTP3ListView.Name = "ctlTP3ListView";
			this.ctlTP3ListView.Size = new System.Drawing.Size(472, 285);
			this.ctlTP3ListView.SmallImageList = this.cmpImageListTP3LV;
			this.ctlTP3ListView.TabIndex = 4;
			this.ctlTP3ListView.View = System.Windows.Forms.View.Details;
			this.ctlTP3ListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlTP3ListView_MouseUp);
			this.ctlTP3ListView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlTP3ListView_KeyUp);
			this.ctlTP3ListView.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.ctlTP3ListView_AfterLabelEdit);
			this.ctlTP3ListView.SelectedIndexChanged += new System.EventHandler(this.ctlTP3ListView_SelectedIndexChanged);
			// 
			// cmpColProgID
			// 
			this.cmpColProgID.Text = "ProgID";
			this.cmpColProgID.Width = 120;
			// 
			// cmpColDesc3
			// 
			this.cmpColDesc3.Text = "Description";
			this.cmpColDesc3.Width = 160;
			// 
			// cmpImageListTP3LV
			// 
			this.cmpImageListTP3LV.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.cmpImageListTP3LV.ImageSize = new System.Drawing.Size(16, 16);
			this.cmpImageListTP3LV.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImageListTP3LV.ImageStream")));
			this.cmpImageListTP3LV.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ctlTP3Label
			// 
			this.ctlTP3Label.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlTP3Label.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlTP3Label.Location = new System.Drawing.Point(4, 4);
			this.ctlTP3Label.Name = "ctlTP3Label";
			this.ctlTP3Label.Size = new System.Drawing.Size(472, 36);
			this.ctlTP3Label.TabIndex = 3;
			this.ctlTP3Label.Text = "Program IDs and version independent program IDs that must be generated as a part of the product advertisement:";
			// 
			// ctlTPAppID
			// 
			this.ctlTPAppID.Controls.Add(this.ctlTP4ListView);
			this.ctlTPAppID.Controls.Add(this.ctlTP4Label);
			this.ctlTPAppID.DockPadding.All = 4;
			this.ctlTPAppID.Location = new System.Drawing.Point(0, 23);
			this.ctlTPAppID.Name = "ctlTPAppID";
			this.ctlTPAppID.Size = new System.Drawing.Size(480, 329);
			this.ctlTPAppID.TabIndex = 7;
			this.ctlTPAppID.Text = "tabPage5";
			this.ctlTPAppID.Title = "AppIDs";
			this.ctlTPAppID.ToolTipText = "AppIDs";
			// 
			// ctlTP4ListView
			// 
			this.ctlTP4ListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                             this.cmpColAppID});
			this.ctlTP4ListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTP4ListView.HideSelection = false;
			this.ctlTP4ListView.LabelEdit = true;
			this.ctlTP4ListView.LargeImageList = this.cmpImageListTP4LV;
			this.ctlTP4ListView.Location = new System.Drawing.Point(4, 136);
			this.ctlTP4ListView.Name = "ctlTP4ListView";
			this.ctlTP4ListView.Size = new System.Drawing.Size(472, 189);
			this.ctlTP4ListView.SmallImageList = this.cmpImageListTP4LV;
			this.ctlTP4ListView.TabIndex = 7;
			this.ctlTP4ListView.View = System.Windows.Forms.View.Details;
			this.ctlTP4ListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlTP4ListView_MouseUp);
			this.ctlTP4ListView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlTP4ListView_KeyUp);
			this.ctlTP4ListView.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.ctlTP4ListView_AfterLabelEdit);
			this.ctlTP4ListView.SelectedIndexChanged += new System.EventHandler(this.ctlTP4ListView_SelectedIndexChanged);
			// 
			// cmpColAppID
			// 
			this.cmpColAppID.Text = "AppID";
			this.cmpColAppID.Width = 150;
			// 
			// cmpImageListTP4LV
			// 
			this.cmpImageListTP4LV.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.cmpImageListTP4LV.ImageSize = new System.Drawing.Size(16, 16);
			this.cmpImageListTP4LV.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImageListTP4LV.ImageStream")));
			this.cmpImageListTP4LV.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ctlTP4Label
			// 
			this.ctlTP4Label.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlTP4Label.Location = new System.Drawing.Point(4, 4);
			this.ctlTP4Label.Name = "ctlTP4Label";
			this.ctlTP4Label.Size = new System.Drawing.Size(472, 132);
			this.ctlTP4Label.TabIndex = 6;
			this.ctlTP4Label.Text = "This section specifies that the installer configure and register DCOM servers to " +
				"do one of the following during an installation: Run the DCOM server under a diff" +
				"erent identity than the user activating the server. For example, to configure a" +
				" DCOM server to always run as an interactive user or as a predefined user. Run t" +
				"he DCOM server as a service. Configure the default security access for the DCOM " +
				"server. Register the DCOM server such that it is activated on a different comput" +
				"er. This is processed at the installation of the component associated with the D" +
				"COM server in the COM Classes section.";
			this.ctlTP4Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmpTP1ContextMenu
			// 
			this.cmpTP1ContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
                                                                                                this.cmpTP1CMNew,
                                                                                                this.cmpTP1CMDelete,
                                                                                                this.cmpTP1CMRename});
			// 
			// cmpTP1CMNew
			// 
			this.cmpTP1CMNew.Image = ((System.Drawing.Image)(resources.GetObject("cmpTP1CMNew.Image")));
			this.cmpTP1CMNew.Shortcut = System.Windows.Forms.Shortcut.Ins;
			this.cmpTP1CMNew.Text = "&New";
			this.cmpTP1CMNew.Click += new System.EventHandler(this.cmpTP1CMNew_Click);
			// 
			// cmpTP1CMDelete
			// 
			this.cmpTP1CMDelete.Enabled = false;
			this.cmpTP1CMDelete.Image = ((System.Drawing.Image)(resources.GetObject("cmpTP1CMDelete.Image")));
			this.cmpTP1CMDelete.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.cmpTP1CMDelete.Text = "&Delete";
			this.cmpTP1CMDelete.Click += new System.EventHandler(this.cmpTP1CMDelete_Click);
			// 
			// cmpTP1CMRename
			// 
			this.cmpTP1CMRename.Enabled = false;
			this.cmpTP1CMRename.Image = ((System.Drawing.Image)(resources.GetObject("cmpTP1CMRename.Image")));
			this.cmpTP1CMRename.Shortcut = System.Windows.Forms.Shortcut.F2;
			this.cmpTP1CMRename.Text = "&Rename";
			this.cmpTP1CMRename.Click += new System.EventHandler(this.cmpTP1CMRename_Click);
			// 
			// cmpTP2CMDelete
			// 
			this.cmpTP2CMDelete.Enabled = false;
			this.cmpTP2CMDelete.Image = ((System.Drawing.Image)(resources.GetObject("cmpTP2CMDelete.Image")));
			this.cmpTP2CMDelete.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.cmpTP2CMDelete.Text = "&Delete";
			this.cmpTP2CMDelete.Click += new System.EventHandler(this.cmpTP2CMDelete_Click);
			// 
			// cmpTP2CMRename
			// 
			this.cmpTP2CMRename.Enabled = false;
			this.cmpTP2CMRename.Image = ((System.Drawing.Image)(resources.GetObject("cmpTP2CMRename.Image")));
			this.cmpTP2CMRename.Shortcut = System.Windows.Forms.Shortcut.F2;
			this.cmpTP2CMRename.Text = "&Rename";
			this.cmpTP2CMRename.Click += new System.EventHandler(this.cmpTP2CMRename_Click);
			// 
			// cmpTP2ContextMenu
			// 
			this.cmpTP2ContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
                                                                                                this.cmpTP2CMNew,
                                                                                                this.cmpTP2CMDelete,
                                                                                                this.cmpTP2CMRename});
			// 
			// cmpTP2CMNew
			// 
			this.cmpTP2CMNew.Image = ((System.Drawing.Image)(resources.GetObject("cmpTP2CMNew.Image")));
			this.cmpTP2CMNew.Shortcut = System.Windows.Forms.Shortcut.Ins;
			this.cmpTP2CMNew.Text = "&New";
			this.cmpTP2CMNew.Click += new System.EventHandler(this.cmpTP2CMNew_Click);
			// 
			// cmpTP3CMRename
			// 
			this.cmpTP3CMRename.Enabled = false;
			this.cmpTP3CMRename.Image = ((System.Drawing.Image)(resources.GetObject("cmpTP3CMRename.Image")));
			this.cmpTP3CMRename.Shortcut = System.Windows.Forms.Shortcut.F2;
			this.cmpTP3CMRename.Text = "&Rename";
			this.cmpTP3CMRename.Click += new System.EventHandler(this.cmpTP3CMRename_Click);
			// 
			// cmpTP3CMDelete
			// 
			this.cmpTP3CMDelete.Enabled = false;
			this.cmpTP3CMDelete.Image = ((System.Drawing.Image)(resources.GetObject("cmpTP3CMDelete.Image")));
			this.cmpTP3CMDelete.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.cmpTP3CMDelete.Text = "&Delete";
			this.cmpTP3CMDelete.Click += new System.EventHandler(this.cmpTP3CMDelete_Click);
			// 
			// cmpTP3CMNew
			// 
			this.cmpTP3CMNew.Image = ((System.Drawing.Image)(resources.GetObject("cmpTP3CMNew.Image")));
			this.cmpTP3CMNew.Shortcut = System.Windows.Forms.Shortcut.Ins;
			this.cmpTP3CMNew.Text = "&New";
			this.cmpTP3CMNew.Click += new System.EventHandler(this.cmpTP3CMNew_Click);
			// 
			// cmpTP3ContextMenu
			// 
			this.cmpTP3ContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
                                                                                                this.cmpTP3CMNew,
                                                                                                this.cmpTP3CMDelete,
                                                                                                this.cmpTP3CMRename});
			// 
			// cmpTP4CMRename
			// 
			this.cmpTP4CMRename.Enabled = false;
			this.cmpTP4CMRename.Image = ((System.Drawing.Image)(resources.GetObject("cmpTP4CMRename.Image")));
			this.cmpTP4CMRename.Shortcut = System.Windows.Forms.Shortcut.F2;
			this.cmpTP4CMRename.Text = "&Rename";
			this.cmpTP4CMRename.Click += new System.EventHandler(this.cmpTP4CMRename_Click);
			// 
			// cmpTP4CMDelete
			// 
			this.cmpTP4CMDelete.Enabled = false;
			this.cmpTP4CMDelete.Image = ((System.Drawing.Image)(resources.GetObject("cmpTP4CMDelete.Image")));
			this.cmpTP4CMDelete.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.cmpTP4CMDelete.Text = "&Delete";
			this.cmpTP4CMDelete.Click += new System.EventHandler(this.cmpTP4CMDelete_Click);
			// 
			// cmpTP4ContextMenu
			// 
			this.cmpTP4ContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
                                                                                                this.cmpTP4CMNew,
                                                                                                this.cmpTP4CMDelete,
                                                                                                this.cmpTP4CMRename});
			// 
			// cmpTP4CMNew
			// 
			this.cmpTP4CMNew.Image = ((System.Drawing.Image)(resources.GetObject("cmpTP4CMNew.Image")));
			this.cmpTP4CMNew.Shortcut = System.Windows.Forms.Shortcut.Ins;
			this.cmpTP4CMNew.Text = "&New";
			this.cmpTP4CMNew.Click += new System.EventHandler(this.cmpTP4CMNew_Click);
			// 
			// ctlFilter
			// 
			this.ctlFilter.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlFilter.Location = new System.Drawing.Point(0, 0);
			this.ctlFilter.Name = "ctlFilter";
			this.ctlFilter.Size = new System.Drawing.Size(480, 24);
			this.ctlFilter.TabIndex = 1;
			this.ctlFilter.FilterChanged += new System.EventHandler(this.ctlFilter_FilterChanged);
			// 
			// CCCOM
			// 
			this.Controls.Add(this.ctlTabControl);
			this.Controls.Add(this.ctlFilter);
			this.Name = "CCCOM";
			this.Size = new System.Drawing.Size(480, 376);
			this.ctlTabControl.ResumeLayout(false);
			this.ctlTPCOMClasses.ResumeLayout(false);
			this.ctlTPTypeLibs.ResumeLayout(false);
			this.ctlTPProgID.ResumeLayout(false);
			this.ctlTPAppID.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region ICenterControl Members
		
		/// <summary>
		/// This method is called to assign a reference to the main forms managed by IMainForm plugins.
		/// </summary>
		public void AssignMainForm(IMainForm m)
		{
			// Only stored. Attach and the menu handlers read it later, so it must be set before
			// Attach.
			this.mainForm = m;
		}

		/// <summary>
		/// This method is called to assign a reference to the project.
		/// </summary>
		public void AssignProject(DataSet prj)
		{
			// Stored by reference, so rows edited here are the host's own rows and the host sees
			// changes without any copy.
			this.project = prj;
		}
		
		/// <summary>
		/// This method is called by the host to refresh the contents of the control.
		/// </summary>
		public void RefreshContents()
		{
			// Detach runs before Attach so the Properties items and the PropertyValueChanged
			// handler are never added twice.
			this.Detach();
			this.Attach();
		}

		/// <summary>
		/// This method is called by the host to ask the control to create whatever that are
		/// needed for during its functional lifetime.
		/// </summary>
		public void Attach()
		{
			// Attach must run once before any Detach, because ctlPropertyGrid is only assigned
			// here and Detach unsubscribes from it.
			Utility.AddPropertiesItem(this.cmpTP1ContextMenu, this.mainForm);
			// One Properties item per tab menu, so whichever tab is active offers it in its
			// context menu.
			Utility.AddPropertiesItem(this.cmpTP2ContextMenu, this.mainForm);
			Utility.AddPropertiesItem(this.cmpTP3ContextMenu, this.mainForm);
			Utility.AddPropertiesItem(this.cmpTP4ContextMenu, this.mainForm);
			// Only the first tab's menu is attached here; ctlTabControl_SelectionChanged swaps it
			// when the tab changes.
			Utility.AttachEditMenu(this.mainForm, this.cmpTP1ContextMenu);
			// Assigned before LoadData on purpose. Rebuilding a list reselects the remembered row,
			// which raises that list's SelectedIndexChanged, and that handler writes
			// ctlPropertyGrid.SelectedObject.
			this.ctlPropertyGrid = this.mainForm.PropertyGrid;
			// The single grid handler serves all four tabs and tells them apart by the type of
			// SelectedObject.
			this.ctlPropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.ctlPropertyGrid_PropertyValueChanged);
			// LoadData runs last, once menus, grid and handler are in place.
			this.LoadData();
		}

		/// <summary>
		/// This method is called by the host to ask the control to dispose of whatever it created
		/// during the course of its functional lifetime. The control must not remove any references
		/// to the main forms and the projects.
		/// </summary>
		public void Detach()
		{
			// Removes the items that Attach added, so a following Attach does not duplicate them.
			Utility.DelPropertiesItem(this.cmpTP1ContextMenu);
			Utility.DelPropertiesItem(this.cmpTP2ContextMenu);
			Utility.DelPropertiesItem(this.cmpTP3ContextMenu);
			Utility.DelPropertiesItem(this.cmpTP4ContextMenu);
			// Clears whichever tab menu Attach or a tab change attached to the main form's edit
			// menu.
			Utility.DetachEditMenus(this.mainForm);
			// A fresh delegate instance still unsubscribes, because delegate equality compares
			// target and method rather than instance.
			this.ctlPropertyGrid.PropertyValueChanged -= new PropertyValueChangedEventHandler(this.ctlPropertyGrid_PropertyValueChanged);
		}

		#endregion

		/// <summary>
		/// Reapplies the docking renderer on every call, so a theme change in the main form reaches
		/// the tab strip on the next reload as well as on Attach.
		/// </summary>
		private void LoadData()
		{
			// Load Theme
			this.ctlTabControl.Renderer = this.mainForm.DockingManager.Renderer;
			
			// The lists are rebuilt only while a component is chosen in the filter. With no
			// component the tabs are disabled and keep their old items.
			if (this.ctlFilter.CmpCombo.SelectedIndex >= 0)
			{
				// The tab control starts disabled in the designer, so the first component choice
				// is what makes any tab usable.
				this.ctlTabControl.Enabled = true;
				// All four lists are rebuilt, including ProgId and AppId, which do not depend on
				// the chosen component.
				this.PopulateStuff();
			}
			else
			{
				// The ProgId and AppId tabs are disabled along with the others, so with no
				// component chosen none of the tables can be edited.
				this.ctlTabControl.Enabled = false;
			}
		}
		
		/// <summary>
		/// Rebuilds the COM class list from Class rows whose Component_ equals the filtered
		/// component.
		/// </summary>
		private void PopulateTP1()
		{
			// The image lists are detached while the items are cleared and reattached before new
			// items are added.
			this.ctlTP1ListView.SmallImageList = null;
			this.ctlTP1ListView.LargeImageList = null;
			// Items are cleared while no image list is set.
			this.ctlTP1ListView.Items.Clear();
			this.ctlTP1ListView.SmallImageList = this.cmpImageListTP1LV;
			this.ctlTP1ListView.LargeImageList = this.cmpImageListTP1LV;
			// A new sort manager is made on each rebuild, with one sorter type per column; the
			// array length must match the three columns.
			this.lvsmTP1 = new ListViewSortManager(this.ctlTP1ListView, new Type[]{typeof(ListViewTextCaseInsensitiveSort), typeof(ListViewTextCaseInsensitiveSort), typeof(ListViewTextCaseInsensitiveSort)});
			// Select returns only Class rows whose Component_ matches the filter's Component text.
			// With no matches the list is left empty.
			foreach (DataRow pmRow in this.project.Tables["Class"].Select("Component_='" + this.ctlFilter.Component + "'"))
			{
				// If LocalizableString throws, d stays null and the Description column is left
				// empty instead of aborting the list.
				string d = null;
				try
				{
					// LocalizableString is built from the stored Description text, and only its
					// Text is shown in the column.
					d = new Library.LocalizableString(pmRow["Description"].ToString()).Text;
				}
				catch (Exception)
				{
				}
				// The CLSID and Context texts shown here are read back later as lookup keys by
				// delete, rename and the grid handler, so they must stay the raw stored values.
				ListViewItem lvi = new ListViewItem(new string[]{pmRow["CLSID"].ToString(), d, pmRow["Context"].ToString()}, 0);
				// The Tag keeps the DataRow, so the selection handler and the grid write-back
				// reach the row without a second lookup.
				lvi.Tag = pmRow;
				this.ctlTP1ListView.Items.Add(lvi);
				lvi.ImageIndex = 0;
				// This is a reference comparison. It only matches because the items are rebuilt
				// from the same DataRow objects the table still holds.
				if (lvi.Tag == this.TP1SelectedValue)
				{
					lvi.Selected = true;
				}
			}
		}
		
		/// <summary>
		/// Same rebuild as PopulateTP1, for TypeLib rows of the filtered component, showing LibID,
		/// description and Language.
		/// </summary>
		private void PopulateTP2()
		{
			this.ctlTP2ListView.SmallImageList = null;
			this.ctlTP2ListView.LargeImageList = null;
			this.ctlTP2ListView.Items.Clear();
			this.ctlTP2ListView.SmallImageList = this.cmpImageListTP2LV;
			this.ctlTP2ListView.LargeImageList = this.cmpImageListTP2LV;
			// The Language column sorts as Int32 because TypeLib.Language holds numbers; text
			// sorting would put 1033 before 9.
			this.lvsmTP2 = new ListViewSortManager(this.ctlTP2ListView, new Type[]{typeof(ListViewTextCaseInsensitiveSort), typeof(ListViewTextCaseInsensitiveSort), typeof(ListViewInt32Sort)});
			foreach (DataRow pmRow in this.project.Tables["TypeLib"].Select("Component_='" + this.ctlFilter.Component + "'"))
			{
				string d = null;
				try
				{
					d = new Library.LocalizableString(pmRow["Description"].ToString()).Text;
				}
				catch (Exception)
				{
				}
				// The Language text is later put unquoted into Select filters by delete, rename
				// and the grid handler. A stored value that is not a plain number therefore breaks
				// those filters.
				ListViewItem lvi = new ListViewItem(new string[]{pmRow["LibID"].ToString(), d, pmRow["Language"].ToString()}, 0);
				lvi.Tag = pmRow;
				this.ctlTP2ListView.Items.Add(lvi);
				lvi.ImageIndex = 0;
				if (lvi.Tag == this.TP2SelectedValue)
				{
					lvi.Selected = true;
				}
			}
		}
		
		/// <summary>
		/// Same rebuild pattern, for the ProgId table, with two text-sorted columns.
		/// </summary>
		private void PopulateTP3()
		{
			this.ctlTP3ListView.SmallImageList = null;
			this.ctlTP3ListView.LargeImageList = null;
			this.ctlTP3ListView.Items.Clear();
			this.ctlTP3ListView.SmallImageList = this.cmpImageListTP3LV;
			this.ctlTP3ListView.LargeImageList = this.cmpImageListTP3LV;
			this.lvsmTP3 = new ListViewSortManager(this.ctlTP3ListView, new Type[]{typeof(ListViewTextCaseInsensitiveSort), typeof(ListViewTextCaseInsensitiveSort)});
			// ProgIds are listed for the whole project, not per component. That is why the filter
			// is disabled on this tab and the next.
			foreach (DataRow pmRow in this.project.Tables["ProgId"].Rows)
			{
				string d = null;
				try
				{
					d = new Library.LocalizableString(pmRow["Description"].ToString()).Text;
				}
				catch (Exception)
				{
				}
				// Only the ProgId and description are shown. The ProgId text alone serves as the
				// key for rename and delete.
				ListViewItem lvi = new ListViewItem(new string[]{pmRow["ProgId"].ToString(), d}, 0);
				lvi.Tag = pmRow;
				this.ctlTP3ListView.Items.Add(lvi);
				lvi.ImageIndex = 0;
				if (lvi.Tag == this.TP3SelectedValue)
				{
					lvi.Selected = true;
				}
			}
		}

		/// <summary>
		/// Same rebuild pattern, for the AppId table. There is only one column, so no description
		/// is decoded.
		/// </summary>
		private void PopulateTP4()
		{
			this.ctlTP4ListView.SmallImageList = null;
			this.ctlTP4ListView.LargeImageList = null;
			this.ctlTP4ListView.Items.Clear();
			this.ctlTP4ListView.SmallImageList = this.cmpImageListTP4LV;
			this.ctlTP4ListView.LargeImageList = this.cmpImageListTP4LV;
			this.lvsmTP4 = new ListViewSortManager(this.ctlTP4ListView, new Type[]{typeof(ListViewTextCaseInsensitiveSort)});
			// Every AppId row is listed whatever component is chosen in the filter.
			foreach (DataRow pmRow in this.project.Tables["AppId"].Rows)
			{
				ListViewItem lvi = new ListViewItem(new string[]{pmRow["AppId"].ToString()}, 0);
				lvi.Tag = pmRow;
				this.ctlTP4ListView.Items.Add(lvi);
				lvi.ImageIndex = 0;
				if (lvi.Tag == this.TP4SelectedValue)
				{
					lvi.Selected = true;
				}
			}
		}		

		/// <summary>
		/// Each PopulateTPn can raise its list's SelectedIndexChanged when it reselects a
		/// remembered row, and that replaces the grid object. So among tabs with a restored
		/// selection, the last in this order sets what the grid shows.
		/// </summary>
		private void PopulateStuff()
		{
			this.PopulateTP1();
			this.PopulateTP2();
			this.PopulateTP3();
			this.PopulateTP4();
		}
		
		/// <summary>
		/// Every edit path calls this before LoadData, so the main form learns of each change
		/// before the lists are rebuilt.
		/// </summary>
		private void SaveData()
		{
			// Library.Utility.RemoveUnreferencedIcons runs before the host is notified on every
			// save, so whatever it changes in the project is part of the change that
			// ProjectChanged reports.
			Library.Utility.RemoveUnreferencedIcons();
			// Only notifies the host. Nothing is written to disk here.
			this.mainForm.ProjectChanged();
		}
		
		#region UI Code
		
		/// <summary>
		/// Clears menus, grid and remembered row first, then rebuilds them from the new selection.
		/// Each optional column is read in its own try block, so a bad value leaves only that
		/// property at ObjComClass's initial value while the rest are filled.
		/// </summary>
		private void ctlTP1ListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.cmpTP1CMDelete.Enabled = false;
			this.cmpTP1CMRename.Enabled = false;
			ctlPropertyGrid.SelectedObject = null;
			TP1SelectedValue = null;
			// Delete and Rename are enabled for any selection. The property grid is filled only
			// for exactly one item; with several selected it stays empty and TP1SelectedValue
			// stays null.
			if (this.ctlTP1ListView.SelectedItems != null && this.ctlTP1ListView.SelectedItems.Count > 0)
			{
				this.cmpTP1CMDelete.Enabled = true;
				this.cmpTP1CMRename.Enabled = true;
				if (this.ctlTP1ListView.SelectedItems.Count == 1)
				{
					DataRow pmRow = (DataRow) this.ctlTP1ListView.SelectedItems[0].Tag;
					ObjComClass objComClass = new ObjComClass();
					// Feature_ is read outside any try. A DBNull value turns into an empty string,
					// so only a missing column makes this throw.
					objComClass.Feature = pmRow["Feature_"].ToString();
					try
					{
						objComClass.AppID = pmRow["AppId_"].ToString();
					}
					catch (Exception)
					{
					}
					try
					{
						objComClass.Argument = pmRow["Argument"].ToString();
					}
					catch (Exception)
					{
					}
					try
					{
						// The stored text is parsed as a Guid. An empty or malformed CLSID leaves
						// the property as ObjComClass sets it.
						objComClass.CLSID = new Guid(pmRow["CLSID"].ToString());
					}
					catch (Exception)
					{
					}
					try
					{
						// Context is matched case-insensitively against the four known values. Any
						// other text leaves objComClass.Context at its default.
						if (pmRow["Context"].ToString().ToLower().Equals("inprocserver"))
						{
							objComClass.Context = COMContext.InprocServer;
						}
						else if (pmRow["Context"].ToString().ToLower().Equals("inprocserver32"))
						{
							objComClass.Context = COMContext.InprocServer32;
						}
						else if (pmRow["Context"].ToString().ToLower().Equals("localserver"))
						{
							objComClass.Context = COMContext.LocalServer;
						}
						else if (pmRow["Context"].ToString().ToLower().Equals("localserver32"))
						{
							objComClass.Context = COMContext.LocalServer32;
						}
					}
					catch (Exception)
					{
					}
					try
					{
						objComClass.DefaultInprocHandler = pmRow["DefInprocHandler"].ToString();
					}
					catch (Exception)
					{
					}
					try
					{
						objComClass.Description = new Library.LocalizableString(pmRow["Description"].ToString());
					}
					catch (Exception)
					{
					}
					try
					{
						objComClass.FileTypeMask = pmRow["FileTypeMask"].ToString();
					}
					catch (Exception)
					{
					}
					try
					{
						objComClass.Icon = pmRow["Icon_"].ToString();
					}
					catch (Exception)
					{
					}
					try
					{
						// A DBNull IconIndex becomes an empty string, so int.Parse throws and
						// IconIndex keeps its initial value.
						objComClass.IconIndex = int.Parse(pmRow["IconIndex"].ToString());
					}
					catch (Exception)
					{
					}
					try
					{
						objComClass.ProgID = pmRow["ProgId_Default"].ToString();
					}
					catch (Exception)
					{
					}
					try
					{
						// Attributes equal to 1 is shown as RelativePath. The write-back stores 1
						// or DBNull, so no other value is produced from the grid.
						if (int.Parse(pmRow["Attributes"].ToString()) == 1)
						{
							objComClass.RelativePath = true;
						}
					}
					catch (Exception)
					{
					}
					// The wrapper is a detached copy. Edits made in the grid reach the DataRow
					// only through ctlPropertyGrid_PropertyValueChanged.
					ctlPropertyGrid.SelectedObject = objComClass;
					// This is stored last, so a failure above leaves no remembered selection.
					this.TP1SelectedValue = this.ctlTP1ListView.SelectedItems[0].Tag;
				}
			}
		}

		/// <summary>
		/// Keyboard route to the same context menu that MouseUp shows for a right click.
		/// </summary>
		private void ctlTP1ListView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// && binds tighter than ||, so this is (Shift+F10) or the Apps key alone. Keyboard
			// menus open at the list's top-left corner.
			if (e.Shift && e.KeyCode.Equals(Keys.F10) || e.KeyCode.Equals(Keys.Apps))
			{
				this.cmpTP1ContextMenu.Renderer = this.mainForm.CommandBarManager.Renderer;
				// sender is the list view itself, so the point is in the list's client
				// coordinates.
				this.cmpTP1ContextMenu.Show(sender as Control, new Point(0, 0));
			}
		}

		/// <summary>
		/// A right click anywhere in the list opens the menu, whether or not an item is under the
		/// cursor. Delete and Rename stay disabled when nothing is selected.
		/// </summary>
		private void ctlTP1ListView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				this.cmpTP1ContextMenu.Renderer = this.mainForm.CommandBarManager.Renderer;
				this.cmpTP1ContextMenu.Show(sender as Control, new Point(e.X, e.Y));
			}
		}

		/// <summary>
		/// Adds a Class row for the filtered component with a fresh CLSID. The row needs a feature,
		/// which is looked up through FeatureComponents.
		/// </summary>
		private void cmpTP1CMNew_Click(object sender, System.EventArgs e)
		{
			string feature = null;
			// If the component belongs to several features, the last matching FeatureComponents
			// row wins.
			foreach (DataRow fc in this.project.Tables["FeatureComponents"].Rows)
			{
				// The match is an exact, case-sensitive string comparison with the filter's
				// Component text.
				if (fc["Component_"].ToString().Equals(this.ctlFilter.Component))
				{
					feature = fc["Feature_"].ToString();
				}
			}
			// A missing feature only blocks the add when the project has a Feature table.
			if (feature == null || feature.Length <= 0)
			{
				if (this.project.Tables.Contains("Feature"))
				{
					NETXP.Library.Msg.Notify(this, Application.ProductName, "The selected component has no associated features. Add the component to a feature and try again.");
					return;
				}
			}

			NETXP.Win32.API.GUID g;
			Guid noKey;
			// With no Feature table at all, Feature_ is filled with Guid.Empty in braced
			// upper-case form instead of a feature name.
			noKey = Guid.Empty;
			if (!this.project.Tables.Contains("Feature"))
				feature = noKey.ToString("B").ToUpper();
			g = new NETXP.Win32.API.GUID();
			// UuidCreate fills the native GUID struct, and its four parts are copied into a
			// managed Guid so ToString("B") can format it.
			NETXP.Win32.API.UuidCreate(ref g);
			Guid tempguid = new Guid(g.Data1, g.Data2, g.Data3, g.Data4);
			// Values are positional and must follow the Class table's column order: CLSID, Context
			// (default InprocServer32), Component_, and Feature_ at index 11 of 13.
			this.project.Tables["Class"].Rows.Add(new object[]{tempguid.ToString("B").ToUpper(), "InprocServer32", this.ctlFilter.Component, null, null, null, null, null, null, null, null, feature, null});
			// The new row matches no remembered selection, so after the reload nothing is selected
			// and the grid stays empty.
			this.SaveData();
			this.LoadData();
		}

		/// <summary>
		/// The Enabled test also guards the Del shortcut, which can fire with nothing selected.
		/// </summary>
		private void cmpTP1CMDelete_Click(object sender, System.EventArgs e)
		{
			if (this.cmpTP1CMDelete.Enabled)
			{
				foreach (ListViewItem lvi in this.ctlTP1ListView.SelectedItems)
				{
					DataRow[] foundRows;
					// A class row is found by CLSID, Component_ and Context, read from the item
					// text and its third column. The list must therefore show the stored values
					// exactly.
					foundRows = this.project.Tables["Class"].Select("CLSID='" + lvi.Text + "' AND Component_='" + this.ctlFilter.Component + "' AND Context='" + lvi.SubItems[2].Text + "'");
					foreach (DataRow dr in foundRows)
					{
						dr.Delete();
					}
					// ProgIds that pointed at the deleted CLSID are kept, with their Class_
					// cleared.
					foreach (DataRow dr in this.project.Tables["ProgId"].Select("Class_='" + lvi.Text + "'"))
					{
						// Only ProgId rows whose Class_ text equals the item's CLSID are touched.
						dr["Class_"] = null;
					}
					// AcceptChanges drops the deleted rows from Rows. Otherwise they stay in the
					// Deleted state, and reading their fields during the reload throws.
					this.project.Tables["Class"].AcceptChanges();
				}
				// Selection, grid and remembered row are reset before the reload, so none of them
				// refers to a deleted row.
				this.ctlTP1ListView.SelectedItems.Clear();
				ctlPropertyGrid.SelectedObject = null;
				TP1SelectedValue = null;
				this.SaveData();
				this.LoadData();
			}
		}

		/// <summary>
		/// Only the first selected item is edited in place. The new text arrives in
		/// ctlTP1ListView_AfterLabelEdit.
		/// </summary>
		private void cmpTP1CMRename_Click(object sender, System.EventArgs e)
		{
			if (this.cmpTP1CMRename.Enabled)
			{
				this.ctlTP1ListView.SelectedItems[0].BeginEdit();
			}
		}

		/// <summary>
		/// Checks the label in order: braces, a hyphen, no lower-case hex letters, then Guid
		/// parsing. For example "{1234}" fails the hyphen test, and "{12-34}" passes the first
		/// three but fails parsing.
		/// </summary>
		private void ctlTP1ListView_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
		{
			// A null Label means the edit was cancelled or left unchanged; empty text is refused
			// the same way.
			if (e.Label == null || e.Label.Length <= 0 || e.CancelEdit)
			{
				e.CancelEdit = true;
				return;
			}
			if ( !(e.Label.StartsWith("{") && e.Label.EndsWith("}")) )
			{
				NETXP.Library.Msg.Notify(this, Application.ProductName, "Invalid CLSID. Make sure it starts and ends with curly brackets -- '{' and '}'");
				e.CancelEdit = true;
				return;
			}
			if (e.Label.IndexOf('-') < 0)
			{
				NETXP.Library.Msg.Notify(this, Application.ProductName, "Invalid CLSID. Make sure it contains hyphens ('-')");
				e.CancelEdit = true;
				return;
			}
			// Lower-case hex is refused because keys are stored in upper case, and Select compares
			// them exactly.
			if (e.Label.IndexOfAny(new char[]{'a', 'b', 'c', 'd', 'e', 'f'}) >= 0)
			{
				NETXP.Library.Msg.Notify(this, Application.ProductName, "Invalid CLSID. Make sure it contains only capital letters and numbers.");
				e.CancelEdit = true;
				return;
			}
			Guid g;
			g = new Guid();
			try
			{
				// Any FormatException from Guid parsing is shown to the user and the edit is
				// cancelled, so no row changes.
				g = new Guid(e.Label);
			}
			catch (FormatException ex)
			{
				NETXP.Library.Msg.Notify(this, Application.ProductName, "Invalid CLSID. " + ex.Message);
				e.CancelEdit = true;
				return;
			}
			// The key is stored in braced upper-case form, the same form new rows get, e.g.
			// "{0A1B...}".
			string s = g.ToString("B").ToUpper();
			// The old key is read from the item before LoadData rebuilds the list and e.Item stops
			// pointing at it.
			string s2 = this.ctlTP1ListView.Items[e.Item].Text;
			// Only rows of the filtered component with the same Context are renamed. The ProgId
			// loop below updates Class_ references across the whole project.
			foreach (DataRow dr in this.project.Tables["Class"].Select("CLSID='" + s2 + "' AND Component_='" + this.ctlFilter.Component + "' AND Context='" + this.ctlTP1ListView.Items[e.Item].SubItems[2].Text + "'"))
			{
				dr["CLSID"] = s;
			}
			foreach (DataRow dr in this.project.Tables["ProgId"].Select("Class_='" + s2 + "'"))
			{
				dr["Class_"] = s;
			}
			// The label edit is not cancelled, but LoadData has already rebuilt the items from the
			// renamed rows.
			this.SaveData();
			this.LoadData();
		}
		
		/// <summary>
		/// Key columns (CLSID, Context, LibID, Language, ProgId, AppId) are renamed by selecting
		/// rows on the old value. Any other property copies the whole grid object back onto the
		/// selected row. All branches assume exactly one item is selected, which is the only case
		/// in which the grid holds an object.
		/// </summary>
		private void ctlPropertyGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			if (this.ctlPropertyGrid.SelectedObject is Cylerio.ObleNix.UI.ObjComClass)
			{
				// The branch is chosen by the label text shown in the grid, so these strings must
				// match what the grid displays for the wrapper's properties.
				if (e.ChangedItem.Label.Equals("CLSID"))
				{
					// The old and new CLSID go through Guid to get the braced upper-case stored form.
					foreach (DataRow dr in this.project.Tables["Class"].Select("CLSID='" + new System.Guid(e.OldValue.ToString()).ToString("B").ToUpper() + "' AND Component_='" + this.ctlFilter.Component + "' AND Context='" + this.ctlTP1ListView.SelectedItems[0].SubItems[2].Text + "'"))
					{
						// Both the lookup and the new value are normalised through Guid, so input
						// typed in any accepted form is stored in braced upper case.
						dr["CLSID"] = new System.Guid(e.ChangedItem.Value.ToString()).ToString("B").ToUpper();
					}
					foreach (DataRow dr in this.project.Tables["ProgId"].Select("Class_='" + new System.Guid(e.OldValue.ToString()).ToString("B").ToUpper() + "'"))
					{
						dr["Class_"] = new System.Guid(e.ChangedItem.Value.ToString()).ToString("B").ToUpper();
					}
					this.SaveData();
					this.LoadData();
				}
				else if (e.ChangedItem.Label.Equals("Context"))
				{
					// The CLSID comes from the list item and the old Context from e.OldValue, so
					// the row is found by its key before the edit.
					foreach (DataRow dr in this.project.Tables["Class"].Select("CLSID='" + this.ctlTP1ListView.SelectedItems[0].Text + "' AND Component_='" + this.ctlFilter.Component + "' AND Context='" + e.OldValue.ToString() + "'"))
					{
						dr["Context"] = e.ChangedItem.Value.ToString();
					}
					this.SaveData();
					this.LoadData();
				}
				else
				{
					// Every non-key property is copied back, not only the one that changed, so the
					// row ends up matching the wrapper exactly.
					Cylerio.ObleNix.UI.ObjComClass objComClass = (Cylerio.ObleNix.UI.ObjComClass) ctlPropertyGrid.SelectedObject;
					DataRow pmRow = (DataRow) this.ctlTP1ListView.SelectedItems[0].Tag;
					pmRow["Feature_"] = objComClass.Feature;
					pmRow["ProgId_Default"] = objComClass.ProgID;
					// GetFieldFromString turns the LocalizableString back into the text form that
					// PopulateTP1 and the selection handler decode.
					pmRow["Description"] = Library.Utility.GetFieldFromString(objComClass.Description);
					pmRow["AppId_"] = objComClass.AppID;
					pmRow["FileTypeMask"] = objComClass.FileTypeMask;
					pmRow["Icon_"] = objComClass.Icon;
					// IconIndex is written even when Icon_ is empty, unlike the ProgId branch
					// below.
					pmRow["IconIndex"] = objComClass.IconIndex;
					pmRow["DefInprocHandler"] = objComClass.DefaultInprocHandler;
					pmRow["Argument"] = objComClass.Argument;
					if (objComClass.RelativePath)
						pmRow["Attributes"] = 1;
					else
						pmRow["Attributes"] = System.DBNull.Value;
					this.SaveData();
					this.LoadData();
				}
			}
			else if (ctlPropertyGrid.SelectedObject is Cylerio.ObleNix.UI.ObjTypeLib)
			{
				// In the TypeLib wrapper, LibID is shown under the label "ID".
				if (e.ChangedItem.Label.Equals("ID"))
				{
					// The old and new LibID go through Guid to get the braced upper-case stored
					// form. Language is left unquoted because the column is numeric.
					foreach (DataRow dr in this.project.Tables["TypeLib"].Select("LibID='" + new System.Guid(e.OldValue.ToString()).ToString("B").ToUpper() + "' AND Component_='" + this.ctlFilter.Component + "' AND Language=" + this.ctlTP2ListView.SelectedItems[0].SubItems[2].Text))
					{
						dr["LibID"] =  new System.Guid(e.ChangedItem.Value.ToString()).ToString("B").ToUpper();
					}
					this.SaveData();
					this.LoadData();
				}
				else if (e.ChangedItem.Label.Equals("Language"))
				{
					foreach (DataRow dr in this.project.Tables["TypeLib"].Select("LibID='" + this.ctlTP2ListView.SelectedItems[0].Text + "' AND Component_='" + this.ctlFilter.Component + "' AND Language=" + e.OldValue.ToString()))
					{
						// int.Parse runs on the grid's new value, so the column receives a number.
						// That keeps the unquoted Language filters valid.
						dr["Language"] = int.Parse(e.ChangedItem.Value.ToString());
					}
					this.SaveData();
					this.LoadData();
				}
				else
				{
					Cylerio.ObleNix.UI.ObjTypeLib objTypeLib = (Cylerio.ObleNix.UI.ObjTypeLib) ctlPropertyGrid.SelectedObject;
					DataRow pmRow = (DataRow) this.ctlTP2ListView.SelectedItems[0].Tag;
					// Feature_, Version, Description and Cost are copied back. LibID and Language
					// are changed only through the two branches above.
					pmRow["Feature_"] = objTypeLib.Feature;
					// Version and Cost at zero or below are stored as DBNull, not 0.
					if (objTypeLib.Version > 0)
						pmRow["Version"] = objTypeLib.Version;
					else
						pmRow["Version"] = System.DBNull.Value;
					pmRow["Description"] = Library.Utility.GetFieldFromString(objTypeLib.Description);
					if (objTypeLib.Cost > 0)
						pmRow["Cost"] = objTypeLib.Cost;
					else
						pmRow["Cost"] = System.DBNull.Value;
					this.SaveData();
					this.LoadData();
				}
			}
			else if (ctlPropertyGrid.SelectedObject is Cylerio.ObleNix.UI.ObjProgId)
			{
				// A ProgId rename through the grid follows the same rules as
				// ctlTP3ListView_AfterLabelEdit, but reverts the wrapper instead of cancelling a
				// label edit.
				if (e.ChangedItem.Label.Equals("ProgId"))
				{
					// An unchanged value returns early; otherwise the uniqueness scan below would
					// find the row itself.
					if (e.ChangedItem.Value.Equals(e.OldValue))
						return;

					// check if it is unique
					foreach (DataRow pmRow in this.project.Tables["ProgId"].Rows)
					{
						// object.Equals on the stored string is case-sensitive, so "App.X" and
						// "app.x" count as different ProgIds.
						if (pmRow["ProgId"].Equals(e.ChangedItem.Value.ToString()))
						{
							NETXP.Library.Msg.Notify(this, Application.ProductName, "The program ID specified is not unique.");
							((Cylerio.ObleNix.UI.ObjProgId)ctlPropertyGrid.SelectedObject).ProgId = e.OldValue.ToString();
							// Refresh redisplays the reverted ProgId. No row has been changed at
							// this point.
							ctlPropertyGrid.Refresh();
							return;
						}
					}

					// Rows are selected by the old ProgId, which is still what the DataRow holds.
					foreach (DataRow dr in this.project.Tables["ProgId"].Select("ProgId='" + e.OldValue.ToString() + "'"))
					{
						dr["ProgId"] = e.ChangedItem.Value.ToString();
					}

					// The ProgId row is renamed first, then UpdFKey gets the old and new key.
					Library.Utility.UpdFKey(this.project, "ProgId", 1, e.OldValue.ToString(), e.ChangedItem.Value.ToString());

					this.SaveData();
					this.LoadData();
				}
				else
				{
					// ProgId is written back too. In this branch it equals the stored value,
					// because key changes are handled above.
					Cylerio.ObleNix.UI.ObjProgId objProgId = (Cylerio.ObleNix.UI.ObjProgId) ctlPropertyGrid.SelectedObject;
					DataRow pmRow = (DataRow) this.ctlTP3ListView.SelectedItems[0].Tag;
					pmRow["ProgId"] = objProgId.ProgId;
					pmRow["ProgId_Parent"] = objProgId.ParentProgId;
					pmRow["Description"] = Library.Utility.GetFieldFromString(objProgId.Description);
					// Class_ receives the wrapper's CLSID text as it stands, without Guid
					// normalisation.
					pmRow["Class_"] = objProgId.CLSID;
					pmRow["Icon_"] = objProgId.Icon;
					// IconIndex is kept only when an Icon is set; otherwise it is stored as
					// DBNull.
					if (objProgId.Icon != null && objProgId.Icon.Length > 0)
						pmRow["IconIndex"] = objProgId.IconIndex;
					else
						pmRow["IconIndex"] = System.DBNull.Value;
					this.SaveData();
					this.LoadData();
				}
			}
			else if (ctlPropertyGrid.SelectedObject is Cylerio.ObleNix.UI.ObjAppId)
			{
				// The AppId wrapper holds a Guid, so OldValue and Value are Guid values and parse
				// back through their text.
				if (e.ChangedItem.Label.Equals("AppId"))
				{
					// The old value is rebuilt as braced upper case so it matches the stored
					// AppId.
					foreach (DataRow dr in this.project.Tables["AppId"].Select("AppId='" + new System.Guid(e.OldValue.ToString()).ToString("B").ToUpper() + "'"))
					{
						dr["AppId"] = new System.Guid(e.ChangedItem.Value.ToString()).ToString("B").ToUpper();
					}
					// The same braced upper-case old and new forms are passed on, so the
					// references are changed with the same text as the AppId rows.
					Library.Utility.UpdFKey(this.project, "AppId", 1, new System.Guid(e.OldValue.ToString()).ToString("B").ToUpper(), new System.Guid(e.ChangedItem.Value.ToString()).ToString("B").ToUpper());
					this.SaveData();
					this.LoadData();
				}
				else
				{
					// All non-key AppId columns are copied from the wrapper, whichever one
					// changed.
					Cylerio.ObleNix.UI.ObjAppId objAppId = (Cylerio.ObleNix.UI.ObjAppId) ctlPropertyGrid.SelectedObject;
					DataRow pmRow = (DataRow) this.ctlTP4ListView.SelectedItems[0].Tag;
					pmRow["RemoteServerName"] = objAppId.RemoteServerName;
					pmRow["LocalService"] = objAppId.LocalService;
					pmRow["ServiceParameters"] = objAppId.ServiceParameters;
					pmRow["DllSurrogate"] = objAppId.DllSurrogate;
					// ActivateAtStorage and RunAsInteractiveUser at zero or below are stored as
					// DBNull.
					if (objAppId.ActivateAtStorage > 0)
						pmRow["ActivateAtStorage"] = objAppId.ActivateAtStorage;
					else
						pmRow["ActivateAtStorage"] = System.DBNull.Value;
					if (objAppId.RunAsInteractiveUser > 0)
						pmRow["RunAsInteractiveUser"] = objAppId.RunAsInteractiveUser;
					else
						pmRow["RunAsInteractiveUser"] = System.DBNull.Value;
					this.SaveData();
					this.LoadData();
				}
			}
		}

		/// <summary>
		/// Same flow as the COM class handler, building an ObjTypeLib for a single selection.
		/// </summary>
		private void ctlTP2ListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.cmpTP2CMDelete.Enabled = false;
			this.cmpTP2CMRename.Enabled = false;
			ctlPropertyGrid.SelectedObject = null;
			TP2SelectedValue = null;
			if (this.ctlTP2ListView.SelectedItems != null && this.ctlTP2ListView.SelectedItems.Count > 0)
			{
				this.cmpTP2CMDelete.Enabled = true;
				this.cmpTP2CMRename.Enabled = true;
				if (this.ctlTP2ListView.SelectedItems.Count == 1)
				{
					DataRow pmRow = (DataRow) this.ctlTP2ListView.SelectedItems[0].Tag;
					Cylerio.ObleNix.UI.ObjTypeLib objTypeLib = new ObjTypeLib();
					// LibID and Language are read without a try block. A row whose LibID is not a
					// GUID or whose Language is not an integer makes this handler throw.
					objTypeLib.LibID = new System.Guid(pmRow["LibID"].ToString());
					objTypeLib.Language = int.Parse(pmRow["Language"].ToString());
					// DBNull gives an empty string, so an unset Feature_ shows as empty rather
					// than throwing.
					objTypeLib.Feature = pmRow["Feature_"].ToString();
					try
					{
						// An empty Version or Cost makes int.Parse throw, so that property keeps
						// ObjTypeLib's initial value.
						objTypeLib.Version = int.Parse(pmRow["Version"].ToString());
					}
					catch (Exception)
					{
					}
					try
					{
						objTypeLib.Description = new Library.LocalizableString(pmRow["Description"].ToString());
					}
					catch (Exception)
					{
					}
					try
					{
						objTypeLib.Cost = int.Parse(pmRow["Cost"].ToString());
					}
					catch (Exception)
					{
					}
					ctlPropertyGrid.SelectedObject = objTypeLib;
					this.TP2SelectedValue = this.ctlTP2ListView.SelectedItems[0].Tag;
				}
			}
		}

		/// <summary>
		/// Same label checks as the CLSID rename. Only TypeLib rows are changed, matched by old
		/// LibID, component and Language.
		/// </summary>
		private void ctlTP2ListView_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
		{
			if (e.Label == null || e.Label.Length <= 0 || e.CancelEdit)
			{
				e.CancelEdit = true;
				return;
			}
			if ( !(e.Label.StartsWith("{") && e.Label.EndsWith("}")) )
			{
				NETXP.Library.Msg.Notify(this, Application.ProductName, "Invalid ID. Make sure it starts and ends with curly brackets -- '{' and '}'");
				e.CancelEdit = true;
				return;
			}
			if (e.Label.IndexOf('-') < 0)
			{
				NETXP.Library.Msg.Notify(this, Application.ProductName, "Invalid ID. Make sure it contains hyphens ('-')");
				e.CancelEdit = true;
				return;
			}
			if (e.Label.IndexOfAny(new char[]{'a', 'b', 'c', 'd', 'e', 'f'}) >= 0)
			{
				NETXP.Library.Msg.Notify(this, Application.ProductName, "Invalid ID. Make sure it contains only capital letters and numbers.");
				e.CancelEdit = true;
				return;
			}
			Guid g;
			g = new Guid();
			try
			{
				g = new Guid(e.Label);
			}
			catch (FormatException ex)
			{
				NETXP.Library.Msg.Notify(this, Application.ProductName, "Error: " + ex.Message);
				e.CancelEdit = true;
				return;
			}
			string s = g.ToString("B").ToUpper();
			string s2 = this.ctlTP2ListView.Items[e.Item].Text;
			// The key is LibID, component and the unquoted Language from the third column.
			foreach (DataRow dr in this.project.Tables["TypeLib"].Select("LibID='" + s2 + "' AND Component_='" + this.ctlFilter.Component + "' AND Language=" + this.ctlTP2ListView.Items[e.Item].SubItems[2].Text))
			{
				dr["LibID"] = s;
			}
			this.SaveData();
			this.LoadData();
		}

		/// <summary>
		/// Same Shift+F10 or Apps key handling as the first tab, using this tab's menu.
		/// </summary>
		private void ctlTP2ListView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.Shift && e.KeyCode.Equals(Keys.F10) || e.KeyCode.Equals(Keys.Apps))
			{
				this.cmpTP2ContextMenu.Renderer = this.mainForm.CommandBarManager.Renderer;
				this.cmpTP2ContextMenu.Show(sender as Control, new Point(0, 0));
			}
		}

		/// <summary>
		/// Right click opens this tab's menu at the cursor.
		/// </summary>
		private void ctlTP2ListView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				this.cmpTP2ContextMenu.Renderer = this.mainForm.CommandBarManager.Renderer;
				this.cmpTP2ContextMenu.Show(sender as Control, new Point(e.X, e.Y));
			}
		}

		/// <summary>
		/// Each selected item deletes the TypeLib rows matching its LibID, component and Language.
		/// </summary>
		private void cmpTP2CMDelete_Click(object sender, System.EventArgs e)
		{
			if (this.cmpTP2CMDelete.Enabled)
			{
				foreach (ListViewItem lvi in this.ctlTP2ListView.SelectedItems)
				{
					DataRow[] foundRows;
					// Language is unquoted in the filter, so the third column must hold an
					// integer.
					foundRows = this.project.Tables["TypeLib"].Select("LibID='" + lvi.Text + "' AND Component_='" + this.ctlFilter.Component + "' AND Language=" + lvi.SubItems[2].Text);
					foreach (DataRow dr in foundRows)
					{
						dr.Delete();
					}
					// AcceptChanges drops the deleted rows so the reload does not read rows in the
					// Deleted state.
					this.project.Tables["TypeLib"].AcceptChanges();
				}
				this.ctlTP2ListView.SelectedItems.Clear();
				ctlPropertyGrid.SelectedObject = null;
				TP2SelectedValue = null;
				this.SaveData();
				this.LoadData();
			}
		}

		/// <summary>
		/// Adds a TypeLib row with a fresh LibID. Feature lookup and the missing-feature rule are
		/// the same as for a new COM class.
		/// </summary>
		private void cmpTP2CMNew_Click(object sender, System.EventArgs e)
		{
			string feature = null;
			string tmpDir = null;
			foreach (DataRow fc in this.project.Tables["FeatureComponents"].Rows)
			{
				if (fc["Component_"].ToString().Equals(this.ctlFilter.Component))
				{
					feature = fc["Feature_"].ToString();
				}
			}
			if (feature == null || feature.Length <= 0)
			{
				if (this.project.Tables.Contains("Feature"))
				{
					NETXP.Library.Msg.Notify(this, Application.ProductName, "The selected component has no associated features. Add the component to a feature and try again.");
					return;
				}
			}
			Guid noKey = Guid.Empty;
			if (!this.project.Tables.Contains("Feature"))
				feature = noKey.ToString("B").ToUpper();
			// The component's Directory_ is copied into the new TypeLib row; it stays null if no
			// Component row matches.
			foreach (DataRow drTmp in this.project.Tables["Component"].Rows)
			{
				// When several Component rows match, the last one's Directory_ is used.
				if (drTmp["Component"].ToString().Equals(this.ctlFilter.Component))
				{
					tmpDir = drTmp["Directory_"].ToString();
				}
			}
			// A fresh GUID is made the same way as for a new class.
			NETXP.Win32.API.GUID g = new NETXP.Win32.API.GUID();
			NETXP.Win32.API.UuidCreate(ref g);
			Guid tempguid = new Guid(g.Data1, g.Data2, g.Data3, g.Data4);
			// The new type library gets a generated LibID and Language 0; the other values follow
			// the TypeLib column order.
			this.project.Tables["TypeLib"].Rows.Add(new object[]{tempguid.ToString("B").ToUpper(), 0, this.ctlFilter.Component, null, null, tmpDir, feature, null});
			this.SaveData();
			this.LoadData();
		}

		/// <summary>
		/// Starts in-place editing of the first selected item. ctlTP2ListView_AfterLabelEdit
		/// receives the result.
		/// </summary>
		private void cmpTP2CMRename_Click(object sender, System.EventArgs e)
		{
			if (this.cmpTP2CMRename.Enabled)
			{
				this.ctlTP2ListView.SelectedItems[0].BeginEdit();
			}
		}

		/// <summary>
		/// ProgIds are free text, so there is no GUID check. The label only has to be non-empty,
		/// changed and unused.
		/// </summary>
		private void ctlTP3ListView_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
		{
			if (e.Label == null || e.Label.Length <= 0 || e.CancelEdit)
			{
				e.CancelEdit = true;
				return;
			}
			// An unchanged label is cancelled before the uniqueness scan, which would otherwise
			// match the row itself.
			if (e.Label.Equals(this.ctlTP3ListView.Items[e.Item].Text))
			{
				e.CancelEdit = true;
				return;
			}
			
			// check if it is unique
			foreach (DataRow pmRow in this.project.Tables["ProgId"].Rows)
			{
				// pmRow["ProgId"] is an object. Equals with the label compares string contents,
				// and a DBNull value never matches.
				if (pmRow["ProgId"].Equals(e.Label))
				{
					NETXP.Library.Msg.Notify(this, Application.ProductName, "The program ID specified is not unique.");
					e.CancelEdit = true;
					return;
				}
			}
			
			string newval = e.Label;
			// The old key is read before LoadData replaces the items that e.Item indexes.
			string s2 = this.ctlTP3ListView.Items[e.Item].Text;
			foreach (DataRow dr in this.project.Tables["ProgId"].Select("ProgId='" + s2 + "'"))
			{
				dr["ProgId"] = newval;
			}

			// The ProgId row is renamed first, then UpdFKey receives the old and new key.
			Library.Utility.UpdFKey(this.project, "ProgId", 1, s2, newval);

			this.SaveData();
			this.LoadData();
		}
		
		/// <summary>
		/// Builds an ObjProgId for a single selection. Only the ProgId key is read outside a try
		/// block.
		/// </summary>
		private void ctlTP3ListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.cmpTP3CMDelete.Enabled = false;
			this.cmpTP3CMRename.Enabled = false;
			ctlPropertyGrid.SelectedObject = null;
			TP3SelectedValue = null;
			if (this.ctlTP3ListView.SelectedItems != null && this.ctlTP3ListView.SelectedItems.Count > 0)
			{
				this.cmpTP3CMDelete.Enabled = true;
				this.cmpTP3CMRename.Enabled = true;
				if (this.ctlTP3ListView.SelectedItems.Count == 1)
				{
					DataRow pmRow = (DataRow) this.ctlTP3ListView.SelectedItems[0].Tag;
					ObjProgId objProgId = new ObjProgId();
					// DBNull turns into an empty string, so this line does not throw for an unset
					// value.
					objProgId.ProgId = pmRow["ProgId"].ToString();
					try
					{
						objProgId.CLSID = pmRow["Class_"].ToString();
					}
					catch (Exception)
					{
					}
					try
					{
						objProgId.Description = new Library.LocalizableString(pmRow["Description"].ToString());
					}
					catch (Exception)
					{
					}
					try
					{
						objProgId.Icon = pmRow["Icon_"].ToString();
					}
					catch (Exception)
					{
					}
					try
					{
						objProgId.IconIndex = int.Parse(pmRow["IconIndex"].ToString());
					}
					catch (Exception)
					{
					}
					try
					{
						objProgId.ParentProgId = pmRow["ProgId_Parent"].ToString();
					}
					catch (Exception)
					{
					}
					ctlPropertyGrid.SelectedObject = objProgId;
					this.TP3SelectedValue = this.ctlTP3ListView.SelectedItems[0].Tag;
				}
			}
		}

		/// <summary>
		/// Keyboard menu for the ProgId tab, placed at the list's top-left corner.
		/// </summary>
		private void ctlTP3ListView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.Shift && e.KeyCode.Equals(Keys.F10) || e.KeyCode.Equals(Keys.Apps))
			{
				this.cmpTP3ContextMenu.Renderer = this.mainForm.CommandBarManager.Renderer;
				this.cmpTP3ContextMenu.Show(sender as Control, new Point(0, 0));
			}
		}

		/// <summary>
		/// Right click opens the ProgId menu at the cursor.
		/// </summary>
		private void ctlTP3ListView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				this.cmpTP3ContextMenu.Renderer = this.mainForm.CommandBarManager.Renderer;
				this.cmpTP3ContextMenu.Show(sender as Control, new Point(e.X, e.Y));
			}
		}

		/// <summary>
		/// The filter only applies to the first two tabs, since the ProgId and AppId lists ignore
		/// it.
		/// </summary>
		private void ctlTabControl_SelectionChanged(object sender, System.EventArgs e)
		{
			// Disable filter if not in first two tabs.
			if (this.ctlTabControl.SelectedIndex < 2)
			{
				// Tab indexes 0 and 1 are the COM class and type library tabs, whose lists Select
				// on the filtered component.
				this.ctlFilter.Enabled = true;
			}
			else
			{
				this.ctlFilter.Enabled = false;
			}
			// Reset Edit Menus
			Utility.DetachEditMenus(this.mainForm);
			// Exactly one tab menu is attached for each of the four indexes. Any other index
			// leaves the edit menu detached.
			if (this.ctlTabControl.SelectedIndex == 0)
			{
				Utility.AttachEditMenu(this.mainForm, this.cmpTP1ContextMenu);
			}
			else if (this.ctlTabControl.SelectedIndex == 1)
			{
				Utility.AttachEditMenu(this.mainForm, this.cmpTP2ContextMenu);
			}
			else if (this.ctlTabControl.SelectedIndex == 2)
			{
				Utility.AttachEditMenu(this.mainForm, this.cmpTP3ContextMenu);
			}
			else if (this.ctlTabControl.SelectedIndex == 3)
			{
				Utility.AttachEditMenu(this.mainForm, this.cmpTP4ContextMenu);
			}
		}

		/// <summary>
		/// The result arrives in ctlTP3ListView_AfterLabelEdit.
		/// </summary>
		private void cmpTP3CMRename_Click(object sender, System.EventArgs e)
		{
			if (this.cmpTP3CMRename.Enabled)
			{
				this.ctlTP3ListView.SelectedItems[0].BeginEdit();
			}
		}
		
		private void cmpTP3CMDelete_Click(object sender, System.EventArgs e)
		{
			if (this.cmpTP3CMDelete.Enabled)
			{
				foreach (ListViewItem lvi in this.ctlTP3ListView.SelectedItems)
				{
					// References are handled for every selected item before any ProgId row is
					// deleted, while the keys still exist.
					Library.Utility.DelFKey(this.project, "ProgId", lvi.Text);
				}
				// Each selected ProgId removes every row with that key, then AcceptChanges drops
				// them from Rows before the reload.
				foreach (ListViewItem lvi in this.ctlTP3ListView.SelectedItems)
				{
					DataRow[] foundRows;
					foundRows = this.project.Tables["ProgId"].Select("ProgId='" + lvi.Text + "'");
					foreach (DataRow dr in foundRows)
					{
						dr.Delete();
					}
					this.project.Tables["ProgId"].AcceptChanges();
				}
				// All items are cleared, not just the selection; LoadData rebuilds the list next.
				this.ctlTP3ListView.Items.Clear();
				ctlPropertyGrid.SelectedObject = null;
				TP3SelectedValue = null;
				this.SaveData();
				this.LoadData();
			}
		}
		
		/// <summary>
		/// Returns the first free name of the form ProgIdN. Each pass rescans from the current N
		/// and stops when a full scan finds no match. With ProgId1 and ProgId2 present the result
		/// is "ProgId3"; with an empty table it is "ProgId1". The match is case-sensitive.
		/// </summary>
		private string CreateProgID()
		{
			int num = 1;
			string pid = "ProgId" + num;
			bool exists = false;
			do
			{
				exists = false;
				foreach (DataRow pmRow in this.project.Tables["ProgId"].Rows)
				{
					// pid is rebuilt from num on each row, so after num++ the next pass tests the
					// new candidate against every row again.
					pid = "ProgId" + num.ToString();
					if (pmRow["ProgId"].ToString().Equals(pid))
					{
						exists = true;
						num++;
						break;
					}
				}
			} while(exists);
			return pid;
		}
		
		/// <summary>
		/// Adds a row under the first free generated ProgId name. It is not tied to the filtered
		/// component.
		/// </summary>
		private void cmpTP3CMNew_Click(object sender, System.EventArgs e)
		{
			// Six positional values with the ProgId key first and the rest null, so the new ProgId
			// has no class.
			this.project.Tables["ProgId"].Rows.Add(new object[]{CreateProgID(), null, null, null, null, null});
			this.SaveData();
			this.LoadData();
		}
		#endregion

		/// <summary>
		/// The result arrives in ctlTP4ListView_AfterLabelEdit.
		/// </summary>
		private void cmpTP4CMRename_Click(object sender, System.EventArgs e)
		{
			if (this.cmpTP4CMRename.Enabled)
			{
				this.ctlTP4ListView.SelectedItems[0].BeginEdit();
			}
		}

		/// <summary>
		/// Same two-pass delete as for ProgIds: DelFKey for every selected AppId first, then the
		/// AppId rows themselves.
		/// </summary>
		private void cmpTP4CMDelete_Click(object sender, System.EventArgs e)
		{
			if (this.cmpTP4CMDelete.Enabled)
			{
				foreach (ListViewItem lvi in this.ctlTP4ListView.SelectedItems)
				{
					// As with ProgIds, references are handled for all selected AppIds before any
					// AppId row is deleted.
					Library.Utility.DelFKey(this.project, "AppId", lvi.Text);
				}
				foreach (ListViewItem lvi in this.ctlTP4ListView.SelectedItems)
				{
					DataRow[] foundRows;
					foundRows = this.project.Tables["AppId"].Select("AppId='" + lvi.Text + "'");
					foreach (DataRow dr in foundRows)
					{
						dr.Delete();
					}
					this.project.Tables["AppId"].AcceptChanges();
				}
				// The whole list is cleared before LoadData rebuilds it from the remaining rows.
				this.ctlTP4ListView.Items.Clear();
				ctlPropertyGrid.SelectedObject = null;
				TP4SelectedValue = null;
				this.SaveData();
				this.LoadData();
			}
		}

		/// <summary>
		/// Adds an AppId row keyed by a fresh GUID from UuidCreate, in the same braced upper-case
		/// form as the rename paths.
		/// </summary>
		private void cmpTP4CMNew_Click(object sender, System.EventArgs e)
		{
			NETXP.Win32.API.GUID g = new NETXP.Win32.API.GUID();
			NETXP.Win32.API.UuidCreate(ref g);
			Guid tempguid = new Guid(g.Data1, g.Data2, g.Data3, g.Data4);
			// Seven positional values with the braced upper-case AppId first.
			this.project.Tables["AppId"].Rows.Add(new object[]{tempguid.ToString("B").ToUpper(), null, null, null, null, null, null});
			this.SaveData();
			this.LoadData();
		}
		#region UI Code

		/// <summary>
		/// Builds an ObjAppId for a single selection. Optional columns are read in separate try
		/// blocks.
		/// </summary>
		private void ctlTP4ListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.cmpTP4CMDelete.Enabled = false;
			this.cmpTP4CMRename.Enabled = false;
			ctlPropertyGrid.SelectedObject = null;
			TP4SelectedValue = null;
			if (this.ctlTP4ListView.SelectedItems != null && this.ctlTP4ListView.SelectedItems.Count > 0)
			{
				this.cmpTP4CMDelete.Enabled = true;
				this.cmpTP4CMRename.Enabled = true;
				if (this.ctlTP4ListView.SelectedItems.Count == 1)
				{
					DataRow pmRow = (DataRow) this.ctlTP4ListView.SelectedItems[0].Tag;
					ObjAppId objAppId = new ObjAppId();
					// AppId is parsed outside a try. A stored AppId that is not a GUID makes this
					// handler throw before the grid is filled.
					objAppId.AppId = new Guid(pmRow["AppId"].ToString());
					try
					{
						// An empty ActivateAtStorage or RunAsInteractiveUser makes int.Parse
						// throw, so the property keeps ObjAppId's initial value.
						objAppId.ActivateAtStorage = int.Parse(pmRow["ActivateAtStorage"].ToString());
					}
					catch (Exception)
					{
					}
					try
					{
						objAppId.DllSurrogate = pmRow["DllSurrogate"].ToString();
					}
					catch (Exception)
					{
					}
					try
					{
						objAppId.LocalService = pmRow["LocalService"].ToString();
					}
					catch (Exception)
					{
					}
					try
					{
						objAppId.RemoteServerName = pmRow["RemoteServerName"].ToString();
					}
					catch (Exception)
					{
					}
					try
					{
						objAppId.RunAsInteractiveUser = int.Parse(pmRow["RunAsInteractiveUser"].ToString());
					}
					catch (Exception)
					{
					}
					try
					{
						objAppId.ServiceParameters = pmRow["ServiceParameters"].ToString();
					}
					catch (Exception)
					{
					}
					ctlPropertyGrid.SelectedObject = objAppId;
					this.TP4SelectedValue = this.ctlTP4ListView.SelectedItems[0].Tag;
				}
			}
		}

		/// <summary>
		/// Validates like the other ID renames, then also refuses an unchanged or already used
		/// AppId before renaming the rows and their references.
		/// </summary>
		private void ctlTP4ListView_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
		{
			if (e.Label == null || e.Label.Length <= 0 || e.CancelEdit)
			{
				e.CancelEdit = true;
				return;
			}
			if ( !(e.Label.StartsWith("{") && e.Label.EndsWith("}")) )
			{
				NETXP.Library.Msg.Notify(this, Application.ProductName, "Invalid ID. Make sure it starts and ends with curly brackets -- '{' and '}'");
				e.CancelEdit = true;
				return;
			}
			if (e.Label.IndexOf('-') < 0)
			{
				NETXP.Library.Msg.Notify(this, Application.ProductName, "Invalid ID. Make sure it contains hyphens ('-')");
				e.CancelEdit = true;
				return;
			}
			if (e.Label.IndexOfAny(new char[]{'a', 'b', 'c', 'd', 'e', 'f'}) >= 0)
			{
				NETXP.Library.Msg.Notify(this, Application.ProductName, "Invalid ID. Make sure it contains only capital letters and numbers.");
				e.CancelEdit = true;
				return;
			}
			Guid g;
			g = new Guid();
			try
			{
				g = new Guid(e.Label);
			}
			catch (FormatException ex)
			{
				NETXP.Library.Msg.Notify(this, Application.ProductName, "Error: " + ex.Message);
				e.CancelEdit = true;
				return;
			}
			// Re-entering the current AppId, even in another letter case, is cancelled before the
			// uniqueness scan.
			if (g.ToString("B").ToUpper().Equals(this.ctlTP4ListView.Items[e.Item].Text))
			{
				e.CancelEdit = true;
				return;
			}
			// check if it is unique
			foreach (DataRow pmRow in this.project.Tables["AppId"].Rows)
			{
				// Both sides are in braced upper-case form, so the comparison is exact.
				if (pmRow["AppId"].ToString().Equals(g.ToString("B").ToUpper()))
				{
					NETXP.Library.Msg.Notify(this, Application.ProductName, "ID is not unique.");
					e.CancelEdit = true;
					return;
				}
			}
			// s is the normalised new key. It is compared with, and written over, the stored key
			// s2.
			string s = g.ToString("B").ToUpper();
			string s2 = this.ctlTP4ListView.Items[e.Item].Text;
			foreach (DataRow dr in this.project.Tables["AppId"].Select("AppId='" + s2 + "'"))
			{
				dr["AppId"] = s;
			}
			// The AppId rows are renamed before the references are updated through UpdFKey, in the
			// same order as the ProgId rename.
			Library.Utility.UpdFKey(this.project, "AppId", 1, s2, s);
			this.SaveData();
			this.LoadData();
		}

		/// <summary>
		/// Keyboard menu for the AppId tab.
		/// </summary>
		private void ctlTP4ListView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.Shift && e.KeyCode.Equals(Keys.F10) || e.KeyCode.Equals(Keys.Apps))
			{
				this.cmpTP4ContextMenu.Renderer = this.mainForm.CommandBarManager.Renderer;
				this.cmpTP4ContextMenu.Show(sender as Control, new Point(0, 0));
			}
		}

		/// <summary>
		/// Right click opens the AppId menu at the cursor.
		/// </summary>
		private void ctlTP4ListView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				this.cmpTP4ContextMenu.Renderer = this.mainForm.CommandBarManager.Renderer;
				this.cmpTP4ContextMenu.Show(sender as Control, new Point(e.X, e.Y));
			}
		}
		#endregion

		/// <summary>
		/// A new component reloads every tab; remembered selections for rows of the old component
		/// no longer match.
		/// </summary>
		private void ctlFilter_FilterChanged(object sender, System.EventArgs e)
		{
			// Choosing no component disables the tabs through LoadData without clearing them.
			this.LoadData();
		}
	}
}
