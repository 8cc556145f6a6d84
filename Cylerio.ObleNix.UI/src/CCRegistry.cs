/*
 * Edits the registry part of a project held in a shared DataSet. The Registry rows of the
 * component picked in the filter combo appear as a key tree under a fixed "Target Machine" node
 * with five hive nodes, and the selected key's rows appear as a value list. Each row holds Root (0
 * to 3, or -1 for HKEY_USER_SELECTED), Key, Name and Value, and GetKeyComponents maps a tree path
 * back to Root and Key. Context menus, label edits, drag and drop and the main form's property
 * grid change rows in place, call SaveData, then rebuild through LoadData and PopulateTree. The
 * rebuild reselects the key and value remembered in SelectedKey and SelectedValue. The host must
 * call AssignMainForm and AssignProject before Attach, because Attach takes the main form's
 * property grid and loads the data.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Diagnostics;
using Cylerio.ObleNix.Library;
using NETXP.Library;
using Utility = Cylerio.ObleNix.Library.Utility;
using NETXP.Controls.Bars;
using Cylerio.ObleNix.Plugins;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Hosted as a center control through ICenterControl. It holds only references to the main form
	/// and the project DataSet, and every edit goes straight into that DataSet's tables.
	/// </summary>
	public class CCRegistry : System.Windows.Forms.UserControl, ICenterControl
	{
		#region Component Designer generated code
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel ctlMainPanel;
		private System.Windows.Forms.TreeView ctlTreeView;
		private System.Windows.Forms.Label ctlLabelMain;
		private System.Windows.Forms.ListView ctlListView;
		private System.Windows.Forms.Splitter ctlSplitter;
		private System.Windows.Forms.ImageList cmpImgListTV;
		private System.Windows.Forms.ImageList cmpImgListLV;
        /// <summary>
        /// The tree menu and the value menu are each shown on right-click or Shift+F10/Apps, and
        /// each is also attached as the main form's edit menu while its view has focus.
        /// </summary>
        private NETXP.Controls.Bars.CommandContextMenu cmpTreeContextMenu;
        private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSep1;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMDelete;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMRename;
        private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSep2;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMCmpbrowser;
		private System.Windows.Forms.Panel ctlDirPanel;
		/// <summary>
		/// Not created by the designer; Attach takes it from the main form, so it stays null until
		/// Attach has run.
		/// </summary>
		private System.Windows.Forms.PropertyGrid ctlPropertyGrid;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMSetkey;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMClearkey;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMRefresh;
		private System.Windows.Forms.ColumnHeader cmpColName;
		private System.Windows.Forms.ColumnHeader cmpColData;
		private System.Windows.Forms.ColumnHeader cmpColType;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMNewkey;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMNewvalue;
        private NETXP.Controls.Bars.CommandContextMenu cmpValueContextMenu;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMDelvalue;
        private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSep4;
        private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSep5;
        private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSep3;
		/// <summary>
		/// Supplies the component whose rows are shown; every Select in this class filters on its
		/// Component value.
		/// </summary>
		private CompFilter ctlFilter;
        private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSep6;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMImport;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMExport;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMNew;




		#endregion

		#region Major Components
		/// <summary>
		/// Set by AssignMainForm; used for the property grid, the command bar renderer, the project
		/// explorer and change notification.
		/// </summary>
		IMainForm mainForm;
		/// <summary>
		/// Set by AssignProject; the "Registry" and "Component" tables are read and edited in
		/// place.
		/// </summary>
		DataSet project;
		/// <summary>
		/// Full tree path of the selected node, including the "Target Machine\" prefix, e.g.
		/// "Target Machine\HKEY_LOCAL_MACHINE\Software\Foo"; null when nothing is selected.
		/// </summary>
		string SelectedKey;
		/// <summary>
		/// Text of the Name column of the single selected value, used to reselect that item after
		/// the list is rebuilt.
		/// </summary>
		string SelectedValue;
        /// <summary>
        /// Sorts the three list columns (Name, Type, Data) by case-insensitive text.
        /// </summary>
        ListViewSortManager lvs;
		#endregion

		#region Constructor(s)/Finalizer
		public CCRegistry()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // One sorter type per list column, in column order.
            this.lvs = new ListViewSortManager(ctlListView, new Type[] { typeof(ListViewTextCaseInsensitiveSort), 
                                                                         typeof(ListViewTextCaseInsensitiveSort), 
                                                                         typeof(ListViewTextCaseInsensitiveSort)});
		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed components are disposed; the property grid belongs to the main form and
			// is not disposed here.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        #endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCRegistry));
			this.ctlMainPanel = new System.Windows.Forms.Panel();
			this.ctlListView = new System.Windows.Forms.ListView();
			this.cmpColName = new System.Windows.Forms.ColumnHeader();
			this.cmpColType = new System.Windows.Forms.ColumnHeader();
			this.cmpColData = new System.Windows.Forms.ColumnHeader();
			this.cmpImgListLV = new System.Windows.Forms.ImageList(this.components);
			this.ctlSplitter = new System.Windows.Forms.Splitter();
			this.ctlDirPanel = new System.Windows.Forms.Panel();
			this.ctlTreeView = new System.Windows.Forms.TreeView();
			this.cmpImgListTV = new System.Windows.Forms.ImageList(this.components);
			this.ctlLabelMain = new System.Windows.Forms.Label();
			this.ctlFilter = new Cylerio.ObleNix.UI.CompFilter();
            this.cmpTreeContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
            this.cmpCMNewkey = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMSep1 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
            this.cmpCMNewvalue = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMDelete = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMRename = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMSep2 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
            this.cmpCMImport = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMExport = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMSep6 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
            this.cmpCMCmpbrowser = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpValueContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
            this.cmpCMNew = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMSep3 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
            this.cmpCMDelvalue = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMSep4 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
            this.cmpCMSetkey = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMClearkey = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMSep5 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
            this.cmpCMRefresh = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.ctlMainPanel.SuspendLayout();
			this.ctlDirPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlMainPanel
			// 
			this.ctlMainPanel.Controls.Add(this.ctlListView);
			this.ctlMainPanel.Controls.Add(this.ctlSplitter);
			this.ctlMainPanel.Controls.Add(this.ctlDirPanel);
			this.ctlMainPanel.Controls.Add(this.ctlLabelMain);
			this.ctlMainPanel.Controls.Add(this.ctlFilter);
			this.ctlMainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlMainPanel.Enabled = false;
			this.ctlMainPanel.Location = new System.Drawing.Point(0, 0);
			this.ctlMainPanel.Name = "ctlMainPanel";
			this.ctlMainPanel.Size = new System.Drawing.Size(480, 376);
			this.ctlMainPanel.TabIndex = 1;
			// 
			// ctlListView
			// 
			this.ctlListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.cmpColName,
            this.cmpColType,
            this.cmpColData});
			this.ctlListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlListView.Enabled = false;
			this.ctlListView.HideSelection = false;
			this.ctlListView.LargeImageList = this.cmpImgListLV;
			this.ctlListView.Location = new System.Drawing.Point(179, 96);
			this.ctlListView.Name = "ctlListView";
			this.ctlListView.Size = new System.Drawing.Size(301, 280);
			this.ctlListView.SmallImageList = this.cmpImgListLV;
			this.ctlListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.ctlListView.TabIndex = 2;
			this.ctlListView.View = System.Windows.Forms.View.Details;
			this.ctlListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlListView_MouseUp);
			this.ctlListView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlListView_KeyUp);
			this.ctlListView.Leave += new System.EventHandler(this.ctlListView_Leave);
			this.ctlListView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.ctlListView_ItemDrag);
			this.ctlListView.Enter += new System.EventHandler(this.ctlListView_Enter);
			this.ctlListView.SelectedIndexChanged += new System.EventHandler(this.ctlListView_SelectedIndexChanged);
			// 
			// cmpColName
			// 
			this.cmpColName.Text = "Name";
			this.cmpColName.Width = 80;
			// 
			// cmpColType
			// 
			this.cmpColType.Text = "Type";
			this.cmpColType.Width = 80;
			// 
			// cmpColData
			// 
			this.cmpColData.Text = "Data";
			this.cmpColData.Width = 80;
			// 
			// cmpImgListLV
			// 
			this.cmpImgListLV.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.cmpImgListLV.ImageSize = new System.Drawing.Size(16, 16);
			this.cmpImgListLV.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImgListLV.ImageStream")));
			this.cmpImgListLV.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ctlSplitter
			// 
			this.ctlSplitter.Location = new System.Drawing.Point(176, 96);
			this.ctlSplitter.MinExtra = 128;
			this.ctlSplitter.MinSize = 128;
			this.ctlSplitter.Name = "ctlSplitter";
			this.ctlSplitter.Size = new System.Drawing.Size(3, 280);
			this.ctlSplitter.TabIndex = 3;
			this.ctlSplitter.TabStop = false;
			// 
			// ctlDirPanel
			// 
			this.ctlDirPanel.Controls.Add(this.ctlTreeView);
			this.ctlDirPanel.Dock = System.Windows.Forms.DockStyle.Left;
			this.ctlDirPanel.Location = new System.Drawing.Point(0, 96);
			this.ctlDirPanel.Name = "ctlDirPanel";
			this.ctlDirPanel.Size = new System.Drawing.Size(176, 280);
			this.ctlDirPanel.TabIndex = 5;
			// 
			// ctlTreeView
			// 
			this.ctlTreeView.AllowDrop = true;
			this.ctlTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTreeView.HideSelection = false;
			this.ctlTreeView.ImageList = this.cmpImgListTV;
			this.ctlTreeView.LabelEdit = true;
			this.ctlTreeView.Location = new System.Drawing.Point(0, 0);
			this.ctlTreeView.Name = "ctlTreeView";
			this.ctlTreeView.Size = new System.Drawing.Size(176, 280);
			this.ctlTreeView.TabIndex = 0;
			this.ctlTreeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlTreeView_MouseUp);
			this.ctlTreeView.DragOver += new System.Windows.Forms.DragEventHandler(this.ctlTreeView_DragOver);
			this.ctlTreeView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlTreeView_KeyUp);
			this.ctlTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ctlTreeView_AfterSelect);
			this.ctlTreeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.ctlTreeView_AfterLabelEdit);
			this.ctlTreeView.Leave += new System.EventHandler(this.ctlTreeView_Leave);
			this.ctlTreeView.DragEnter += new System.Windows.Forms.DragEventHandler(this.ctlTreeView_DragEnter);
			this.ctlTreeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.ctlTreeView_ItemDrag);
			this.ctlTreeView.DragLeave += new System.EventHandler(this.ctlTreeView_DragLeave);
			this.ctlTreeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.ctlTreeView_DragDrop);
			this.ctlTreeView.Enter += new System.EventHandler(this.ctlTreeView_Enter);
			// 
			// cmpImgListTV
			// 
			this.cmpImgListTV.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.cmpImgListTV.ImageSize = new System.Drawing.Size(16, 16);
			this.cmpImgListTV.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImgListTV.ImageStream")));
			this.cmpImgListTV.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ctlLabelMain
			// 
			this.ctlLabelMain.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLabelMain.Location = new System.Drawing.Point(0, 24);
			this.ctlLabelMain.Name = "ctlLabelMain";
			this.ctlLabelMain.Size = new System.Drawing.Size(480, 72);
			this.ctlLabelMain.TabIndex = 1;
			this.ctlLabelMain.Text = "Select a registry key from the tree and right-click it to create a new subkey " +
				"or value. The tree view on the left shows the registry keys to be installed on " +
				"the destination machine. The list on the right shows the registry values for the" +
				" selected key. New registry items are added to the component selected in the co" +
				"mbo box above.";
			this.ctlLabelMain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLabelMain.Visible = false;
			// 
			// ctlFilter
			// 
			this.ctlFilter.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlFilter.Location = new System.Drawing.Point(0, 0);
			this.ctlFilter.Name = "ctlFilter";
			this.ctlFilter.Size = new System.Drawing.Size(480, 24);
			this.ctlFilter.TabIndex = 6;
			this.ctlFilter.FilterChanged += new System.EventHandler(this.ctlFilter_FilterChanged);
			// 
			// cmpTreeContextMenu
			// 
            this.cmpTreeContextMenu.Items.AddRange(new CommandBarItem[] {
            this.cmpCMNewkey,
            this.cmpCMSep1,
            this.cmpCMNewvalue,
            this.cmpCMDelete,
            this.cmpCMRename,
            this.cmpCMSep2,
            this.cmpCMImport,
            this.cmpCMExport,
            this.cmpCMSep6,
            this.cmpCMCmpbrowser});
			this.cmpCMNewkey.Enabled = false;
			this.cmpCMNewkey.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMNewkey.Image")));
			this.cmpCMNewkey.Shortcut = System.Windows.Forms.Shortcut.Ins;
			this.cmpCMNewkey.Text = "New &Key";
			this.cmpCMNewkey.Click += new System.EventHandler(this.cmpCMNewkey_Click);
			this.cmpCMNewvalue.Enabled = false;
			this.cmpCMNewvalue.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMNewvalue.Image")));
			this.cmpCMNewvalue.Text = "New &Value...";
			this.cmpCMNewvalue.Click += new System.EventHandler(this.cmpCMNewvalue_Click);
			this.cmpCMDelete.Enabled = false;
			this.cmpCMDelete.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDelete.Image")));
			this.cmpCMDelete.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.cmpCMDelete.Text = "&Delete";
			this.cmpCMDelete.Click += new System.EventHandler(this.cmpCMDelete_Click);
			this.cmpCMRename.Enabled = false;
			this.cmpCMRename.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMRename.Image")));
			this.cmpCMRename.Shortcut = System.Windows.Forms.Shortcut.F2;
			this.cmpCMRename.Text = "&Rename";
			this.cmpCMRename.Click += new System.EventHandler(this.cmpCMRename_Click);
			this.cmpCMSep2.Visible = false;
			this.cmpCMImport.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMImport.Image")));
			this.cmpCMImport.Text = "&Import...";
			this.cmpCMImport.Visible = false;
			this.cmpCMImport.Click += new System.EventHandler(this.cmpCMImport_Click);
			this.cmpCMExport.Enabled = false;
			this.cmpCMExport.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMExport.Image")));
			this.cmpCMExport.Text = "&Export...";
			this.cmpCMExport.Visible = false;
			this.cmpCMExport.Click += new System.EventHandler(this.cmpCMExport_Click);
			this.cmpCMCmpbrowser.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMCmpbrowser.Image")));
			this.cmpCMCmpbrowser.Text = "Component &Browser...";
			this.cmpCMCmpbrowser.Click += new System.EventHandler(this.cmpCMCmpbrowser_Click);
			// 
			// cmpValueContextMenu
			// 
            this.cmpValueContextMenu.Items.AddRange(new CommandBarItem[] {
            this.cmpCMNew,
            this.cmpCMSep3,
            this.cmpCMDelvalue,
            this.cmpCMSep4,
            this.cmpCMSetkey,
            this.cmpCMClearkey,
            this.cmpCMSep5,
            this.cmpCMRefresh});
			this.cmpCMNew.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMNew.Image")));
			this.cmpCMNew.Shortcut = System.Windows.Forms.Shortcut.Ins;
			this.cmpCMNew.Text = "&New Value...";
			this.cmpCMNew.Click += new System.EventHandler(this.cmpCMNew_Click);
			this.cmpCMDelvalue.Enabled = false;
			this.cmpCMDelvalue.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDelvalue.Image")));
			this.cmpCMDelvalue.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.cmpCMDelvalue.Text = "&Delete";
			this.cmpCMDelvalue.Click += new System.EventHandler(this.cmpCMDelvalue_Click);
			this.cmpCMSetkey.Enabled = false;
			this.cmpCMSetkey.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMSetkey.Image")));
			this.cmpCMSetkey.Text = "&Set Key Value";
			this.cmpCMSetkey.Click += new System.EventHandler(this.cmpCMSetkey_Click);
			this.cmpCMClearkey.Enabled = false;
			this.cmpCMClearkey.Text = "&Clear Key Value";
			this.cmpCMClearkey.Click += new System.EventHandler(this.cmpCMClearkey_Click);
			this.cmpCMRefresh.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMRefresh.Image")));
			this.cmpCMRefresh.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.cmpCMRefresh.Text = "&Refresh List";
			this.cmpCMRefresh.Click += new System.EventHandler(this.cmpCMRefresh_Click);
			// 
			// CCRegistry
			// 
			this.Controls.Add(this.ctlMainPanel);
			this.Name = "CCRegistry";
			this.Size = new System.Drawing.Size(480, 376);
			this.ctlMainPanel.ResumeLayout(false);
			this.ctlDirPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Implementation of ICenterControl
		public void AssignMainForm(IMainForm m)
		{
			// Must be set before Attach, which dereferences it at once.
			mainForm = m;
		}

		public void AssignProject(DataSet prj)
		{
			// Must be set before Attach, because LoadData queries its tables.
			project = prj;
		}

		public void Attach()
		{
            // Adds the main form's Properties item to both context menus; Detach removes it again.
            Utility.AddPropertiesItem(cmpTreeContextMenu, mainForm);
            Utility.AddPropertiesItem(cmpValueContextMenu, mainForm);
			ctlPropertyGrid = mainForm.PropertyGrid;
			// Subscribes to grid edits; Detach removes this same handler, so Attach and Detach
			// must stay paired or edits would be handled twice.
			ctlPropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
			// Runs after the grid is assigned, since LoadData clears
			// ctlPropertyGrid.SelectedObject.
			LoadData();
		}
		public void Detach()
		{
            // Undoes everything Attach did, in the same order, and also drops any edit menu
            // attached on focus.
            Utility.DelPropertiesItem(cmpTreeContextMenu);
            Utility.DelPropertiesItem(cmpValueContextMenu);
            Utility.DetachEditMenus(mainForm);
            // Removal works with a new delegate instance because delegates compare equal by target
            // and method.
            ctlPropertyGrid.PropertyValueChanged -= new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
		}
		public void RefreshContents()
		{
			// Detaching first keeps the grid handler and the Properties items from being added
			// twice.
			Detach();
			Attach();
		}
		#endregion

		/// <summary>
		/// Clears the grid and re-runs the selection handler for the current node, which rebuilds
		/// the value list and menu states without rebuilding the tree.
		/// </summary>
		void InitializeNoTree()
		{
			ctlPropertyGrid.SelectedObject = null;
			ctlTreeView_AfterSelect(ctlTreeView, new TreeViewEventArgs(ctlTreeView.SelectedNode, TreeViewAction.Unknown));
		}

		void LoadData()
		{
			// Every item that depends on a selection is disabled here; ctlTreeView_AfterSelect and
			// ctlListView_SelectedIndexChanged enable them again for the new selection.
			ctlPropertyGrid.SelectedObject = null;
			cmpCMClearkey.Enabled = false;
			cmpCMDelvalue.Enabled = false;
			cmpCMSetkey.Enabled = false;

			cmpCMDelete.Enabled = false;
			cmpCMNewvalue.Enabled = false;
			cmpCMNewkey.Enabled = false;
			cmpCMNew.Enabled = false;
			cmpCMRename.Enabled = false;

			cmpCMExport.Enabled = false;

			// With no component picked, the whole panel is disabled and the tree emptied, because
			// every query needs a component to filter on.
			if(ctlFilter.CmpCombo.SelectedIndex >= 0)
			{
				ctlMainPanel.Enabled = true;
				PopulateTree();
			}
			else
			{
				ctlMainPanel.Enabled = false;
				ctlTreeView.Nodes.Clear();
			}
		}

		/// <summary>
		/// Builds the nodes for one key path below parent, one segment per recursion. For
		/// "Software\Foo\Bar" it adds or finds "Software", then recurses with "Foo\Bar", then
		/// "Bar". Names are matched case-insensitively, so many rows under one key add no duplicate
		/// nodes, and the first spelling met is the one shown.
		/// </summary>
		void CreateNodePath(TreeNode parent, string bastard)
		{
			string keyname = bastard;
			// Splits off the first segment; with no backslash the whole string is the last segment
			// and nothing is left to recurse on.
			int slashpos = bastard.IndexOf('\\');
			if(slashpos > - 1)
			{
				keyname = bastard.Substring(0, slashpos);
				bastard = bastard.Remove(0, slashpos + 1);
			}
			else
				bastard = null;

			bool foundmatch = false;
			// Image indexes 1 and 2 are the normal and selected key icons, the same pair the hive
			// nodes use.
			TreeNode test = new TreeNode(keyname, 1, 2);
			foreach(TreeNode remote in parent.Nodes)
				if(remote.Text.ToLower().Equals(test.Text.ToLower()))
					foundmatch = true;

			if(!foundmatch)
			{
				parent.Nodes.Add(test);
				if(bastard != null)
					CreateNodePath(test, bastard);
			}
			else
				foreach(TreeNode remote in parent.Nodes)
				{
					if(remote.Text.ToLower().Equals(test.Text.ToLower()))
					{
						if(bastard == null)
							break;
						CreateNodePath(remote, bastard);
						break;
					}
				}
		}
		/// <summary>
		/// Depth-first search by FullPath with a case-sensitive exact match; returns the first hit
		/// or null. The TreeView separator is the default backslash, so the text must have the same
		/// form as SelectedKey.
		/// </summary>
		public TreeNode FindNode(string text, TreeNodeCollection tnc)
		{
			foreach(TreeNode t in tnc)
			{
				if(t.FullPath.Equals(text))
					return t;
				if(t.Nodes != null)
				{
					TreeNode child = FindNode(text, t.Nodes);
					if(child != null)
						return child;
				}
			}
			return null;
		}

		void PopulateTree()
		{
			// The tree is rebuilt entirely from Registry rows, so a key with no rows of its own
			// and no rows below it does not reappear.
			ctlTreeView.Nodes.Clear();
			ctlTreeView.Nodes.Add("Target Machine");
			// The hive order here must match the Root values used below and in GetKeyComponents:
			// Nodes[0..3] hold Root 0 to 3, and Nodes[4] holds Root -1.
			ctlTreeView.Nodes[0].Nodes.Add(new TreeNode("HKEY_CLASSES_ROOT", 1, 2));
			ctlTreeView.Nodes[0].Nodes.Add(new TreeNode("HKEY_CURRENT_USER", 1, 2));
			ctlTreeView.Nodes[0].Nodes.Add(new TreeNode("HKEY_LOCAL_MACHINE", 1, 2));
			ctlTreeView.Nodes[0].Nodes.Add(new TreeNode("HKEY_USERS", 1, 2));
			ctlTreeView.Nodes[0].Nodes.Add(new TreeNode("HKEY_USER_SELECTED", 1, 2));

			// Each query takes the rows of one Root for the filtered component and adds their Key
			// paths under the matching hive node.
			foreach(DataRow dr in project.Tables["Registry"].Select("Component_='" + EscapeFilter(ctlFilter.Component) + "' AND Root=0"))
				CreateNodePath(ctlTreeView.Nodes[0].Nodes[0], dr["Key"].ToString());
			foreach(DataRow dr in project.Tables["Registry"].Select("Component_='" + EscapeFilter(ctlFilter.Component) + "' AND Root=1"))
				CreateNodePath(ctlTreeView.Nodes[0].Nodes[1], dr["Key"].ToString());
			foreach(DataRow dr in project.Tables["Registry"].Select("Component_='" + EscapeFilter(ctlFilter.Component) + "' AND Root=2"))
				CreateNodePath(ctlTreeView.Nodes[0].Nodes[2], dr["Key"].ToString());
			foreach(DataRow dr in project.Tables["Registry"].Select("Component_='" + EscapeFilter(ctlFilter.Component) + "' AND Root=3"))
				CreateNodePath(ctlTreeView.Nodes[0].Nodes[3], dr["Key"].ToString());
			foreach(DataRow dr in project.Tables["Registry"].Select("Component_='" + EscapeFilter(ctlFilter.Component) + "' AND Root=-1"))
				CreateNodePath(ctlTreeView.Nodes[0].Nodes[4], dr["Key"].ToString());

			// Only the "Target Machine" level is expanded; deeper nodes open through EnsureVisible
			// on reselection.
			ctlTreeView.Nodes[0].Expand();

			// Make sure last selected key is still selected
			if(SelectedKey != null && SelectedKey.Length > 0)
			{
				TreeNode match = FindNode(SelectedKey, ctlTreeView.Nodes);
				if(match != null)
				{
					match.EnsureVisible();
					ctlTreeView.SelectedNode = match;
					ctlTreeView.Refresh();
				}
				// Mono keeps a cleared node selected, where Windows drops it with the nodes.
				else
					ctlTreeView.SelectedNode = null;
			}
			else
				ctlTreeView.SelectedNode = null;
			// Called directly so that the list and menu states are rebuilt even when the selection
			// is unchanged or null.
			ctlTreeView_AfterSelect(ctlTreeView, new TreeViewEventArgs(ctlTreeView.SelectedNode));
		}

		void SaveData()
		{
			// Rows were already changed in place, so saving here only tells the main form that the
			// project changed.
			mainForm.ProjectChanged();
		}

		private void ctlTreeView_KeyUp(object sender, KeyEventArgs e)
		{
			// Shift+F10 and the Apps key open the menu at the tree's top-left corner, because no
			// mouse position is known.
			if((e.Shift && e.KeyCode.Equals(Keys.F10)) || e.KeyCode.Equals(Keys.Apps))
			{
				// The renderer is taken from the main form on every open, so the menu follows the
				// main form's current look.
				cmpTreeContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpTreeContextMenu.Show(sender as Control, new Point(0, 0));
			}
		}

		private void ctlTreeView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right)
			{
				TreeNode t = ctlTreeView.SelectedNode;
				// A right-click moves the selection to the node under the cursor, or clears it if
				// there is none, so the menu acts on that node.
				ctlTreeView.SelectedNode = ctlTreeView.GetNodeAt(e.X, e.Y);
				// Selection set this way is followed by an explicit call only when it changed, so
				// the list is not rebuilt needlessly.
				if(t != ctlTreeView.SelectedNode)
					ctlTreeView_AfterSelect(ctlTreeView, new TreeViewEventArgs(ctlTreeView.SelectedNode));
				cmpTreeContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpTreeContextMenu.Show(sender as Control, new Point(e.X, e.Y));
			}
		}

		/// <summary>
		/// Rebuilds the value list for the selected node and sets the menu states from its depth.
		/// The root node enables nothing. A hive node enables New Key only. A key node (two or more
		/// backslashes in its path) enables the list and the value and key commands, and lists
		/// every row at that exact Root and Key for the filtered component.
		/// </summary>
		private void ctlTreeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			ctlListView.Items.Clear();
			ctlPropertyGrid.SelectedObject = null;
			ctlListView.Enabled = false;

			cmpCMDelete.Enabled = false;
			cmpCMNewvalue.Enabled = false;
			cmpCMNewkey.Enabled = false;
			cmpCMNew.Enabled = false;
			cmpCMRename.Enabled = false;

			cmpCMExport.Enabled = false;

			if(ctlTreeView.SelectedNode != null)
				SelectedKey = ctlTreeView.SelectedNode.FullPath;
			else
				SelectedKey = null;
			if(SelectedKey != null)
			{
				// Each IndexOf/Remove pair strips one path level. "Target
				// Machine\HKEY_CURRENT_USER" has one backslash (hive), and "Target
				// Machine\HKEY_CURRENT_USER\Foo" has two (key).
				string theBasTard = SelectedKey;
				int idx = theBasTard.IndexOf('\\');
				if(idx > - 1)
				{
					cmpCMNewkey.Enabled = true;
					theBasTard = theBasTard.Remove(0, idx + 1);
					idx = theBasTard.IndexOf('\\');
					if(idx > - 1)
					{
						ctlListView.Enabled = true;
						cmpCMNewvalue.Enabled = true;
						cmpCMNew.Enabled = true;
						cmpCMDelete.Enabled = true;
						cmpCMRename.Enabled = true;
						cmpCMExport.Enabled = true;

						int root = -1;
						string key = null;
						GetKeyComponents(SelectedKey, out root, out key);

						foreach(DataRow dr in project.Tables["Registry"].Select("Root=" + root + " AND Key='" + EscapeFilter(key) + "' AND Component_='" + EscapeFilter(ctlFilter.Component) + "'"))
						{
							string name = "(Default)";
							try
							{
								// The name defaults to "(Default)" if reading the column throws.
								name = dr["Name"].ToString();
							}
							catch(Exception) {}

							string type = "REG_SZ";
							string data = null;
							try
							{
								data = dr["Value"].ToString();
							}
							catch(Exception) {}
							// A row with no data either marks key behaviour or stands for an unset
							// default. Only the names "+", "-" and "*" get descriptive text, but
							// any named row without data is listed as the key behaviour row.
							if(data == null || data.Length <= 0)
							{
								if(name.Equals("+"))
									data = "Create Key";
								if(name.Equals("-"))
									data = "Remove Key at Uninstall";
								if(name.Equals("*"))
									data = "Create and Remove Key";
								if(name != null && name.Length > 0)
								{
									name = "(Key Behavior)";
									type = "Behavior";
								}
								else
									name = "(Default)";
							}
							else
							{
								// The data prefix picks the type: "#x" gives REG_BINARY, "#%"
								// gives REG_EXPAND_SZ, and any other "#" gives REG_DWORD, each
								// shown without the prefix. "#x0A" is shown as REG_BINARY "0A",
								// "#5" as REG_DWORD "5", and unprefixed data stays REG_SZ. "#x"
								// and "#%" must be tested before the bare "#".
								if(data.StartsWith("#x"))
								{
									type = "REG_BINARY";
									data = data.Remove(0, 2);
								}
								else if(data.StartsWith("#%"))
								{
									type = "REG_EXPAND_SZ";
									data = data.Remove(0, 2);
								}
								else if(data.StartsWith("#"))
								{
									type = "REG_DWORD";
									data = data.Remove(0, 1);
								}
								if(name == null || name.Length <= 0)
									name = "(Default)";
							}

							bool keypath = false;
							try
							{
								// A row is the component's key path when the component's KeyPath
								// equals the row's Registry column; a failed lookup leaves it
								// false.
								DataRow[] rows = project.Tables["Component"].Select("Component='" + EscapeFilter(dr["Component_"].ToString()) + "'");
								foreach(DataRow row in rows) 
								{
									if(row["KeyPath"].ToString().Equals(dr["Registry"].ToString())) 
									{
										keypath = true;
									}
								}
							} 
							catch(Exception) {}

							// Image 1 marks the key-path row. ctlListView_SelectedIndexChanged
							// reads this index to choose between Set and Clear Key Value.
							ListViewItem item = new ListViewItem(new string[] { name, type, data }, keypath ? 1 : 0);
							// The Tag links the item to its DataRow; the placeholder items added
							// below have a null Tag.
							item.Tag = dr;
							ctlListView.Items.Add(item);
						}

						// Every key always shows a "(Default)" and a "(Key Behavior)" item. When
						// no row supplies one, a placeholder with a null Tag is added, and editing
						// it in the grid creates the row.
						bool needsdefault = true;
						bool needsbehavior = true;
						foreach(ListViewItem lvi in ctlListView.Items) 
						{
							if(lvi.SubItems[0].Text.Equals("(Default)"))
								needsdefault = false;
							if(lvi.SubItems[1].Text.Equals("Behavior"))
								needsbehavior = false;
						}
						// make sure that there is a default entry
						if(needsdefault)
						{
							ctlListView.Items.Add(new ListViewItem(new string[] { "(Default)", "REG_SZ", "(No Value)" }, 0));
						}
						// make sure that there is a behavior entry
						if(needsbehavior)
						{
							ctlListView.Items.Add(new ListViewItem(new string[] { "(Key Behavior)", "Behavior", "(Default)" }, 0));
						}
						// Make sure last selected value is still selected
						if(SelectedValue != null && SelectedValue.Length > 0)
						{
							// Matched by the Name column text, case-sensitively, and only the
							// first match is selected.
							foreach(ListViewItem lvi in ctlListView.Items) 
							{
								if(lvi.Text.Equals(SelectedValue))
								{
									lvi.Selected = true;
									break;
								}
							}
						}
					}
				}
			}
		}

		private void cmpCMDelete_Click(object sender, System.EventArgs e)
		{
			if(cmpCMDelete.Enabled)
			{
				// Deletes the selected key and everything below it for the filtered component
				// only. Rows of other components under the same path stay.
				if(Msg.AskIsYes(this, Application.ProductName, "Are you sure you want to delete the selected key and all its subkeys and values?"))
				{
					int root;
					string key;
					GetKeyComponents(SelectedKey, out root, out key);

					foreach(DataRow dr in project.Tables["Registry"].Select("Root=" + root + " AND Component_='" + EscapeFilter(ctlFilter.Component) + "'"))
					{
						// Matching on key + "\" keeps a sibling such as "Software\FooBar" from
						// being taken along with "Software\Foo".
						if(dr["Key"].ToString().Equals(key) || dr["Key"].ToString().StartsWith(key + "\\"))
						{
							dr.Delete();
						}
					}
					// Committing removes the deleted rows at once, so the key-path check below no
					// longer finds them.
					project.Tables["Registry"].AcceptChanges();

					// If the component's key path pointed at a row that was just deleted, the key
					// path is cleared.
					DataRow dr2 = project.Tables["Component"].Select("Component='" + EscapeFilter(ctlFilter.Component) + "'")[0];
					if(dr2["KeyPath"] != null && dr2["KeyPath"].ToString().Length > 0)
					{
						DataRow[] drs = project.Tables["Registry"].Select("Registry='" + EscapeFilter(dr2["KeyPath"].ToString()) + "'");
						if(drs == null || drs.Length <= 0)
							dr2["KeyPath"] = null;
					}

					// Both selections are dropped, so the rebuild starts with nothing selected.
					SelectedKey = null;
					SelectedValue = null;
					SaveData();
					LoadData();
				}
			}
		}

		private void cmpCMRename_Click(object sender, System.EventArgs e)
		{
			if(cmpCMRename.Enabled)
			{
				// Starts label editing; the row keys are updated in ctlTreeView_AfterLabelEdit
				// when the edit ends.
				if(ctlTreeView.SelectedNode != null)
					ctlTreeView.SelectedNode.BeginEdit();
			}
		}

		/// <summary>
		/// Renames a key by rewriting the Key column of its rows and its subkeys' rows, then
		/// reselects it by its new path. An empty label, a cancelled edit or the same text changes
		/// nothing.
		/// </summary>
		private void ctlTreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			// Root and hive nodes cannot be renamed
			if(e.Node.Text.StartsWith("HKEY_") || e.Node.ImageIndex <= 0)
			{
				e.CancelEdit = true;
				return;
			}

			if(e.Label != null && e.Label.Length > 0 && !e.CancelEdit && !e.Label.Equals(e.Node.Text))
			{
				try
				{
					// The sibling check is case-insensitive and includes the node itself, so a
					// change of case alone is rejected as a duplicate.
					foreach(TreeNode tn in e.Node.Parent.Nodes)
					if(tn.Text.ToLower().Equals(e.Label.ToLower()))
					{	
						e.CancelEdit = true;
						Msg.Notify(this, Application.ProductName, "Cannot have two keys with the same name.");
						e.Node.EndEdit(true);
						InitializeNoTree();
						return;
					}

					string Key;
					// Update the registry rows' keys
					{
						string oldpath = e.Node.FullPath;
						string m = oldpath;
						int root = -1;
						GetKeyComponents(oldpath, out root, out m);

						// Rows at this node's key and at its subkeys are taken. The branches act
						// on the part that is this node's key, so the suffix branch applies, and
						// the rest of a subkey is kept. For example, with key "Software\Foo",
						// renaming Foo to Bar gives "Software\Bar".
						foreach(DataRow dr in project.Tables["Registry"].Select("Root=" + root + " AND Component_='" + EscapeFilter(ctlFilter.Component) + "'"))
						{
							Key = dr["Key"].ToString();
							if(!Key.ToLower().Equals(m.ToLower()) && !Key.ToLower().StartsWith(m.ToLower() + "\\"))
								continue;
							string rest = Key.Substring(m.Length);
							Key = Key.Substring(0, m.Length);

							if(Key.EndsWith(e.Node.Text))
							{
								Key = Key.Remove(Key.Length - e.Node.Text.Length, e.Node.Text.Length);
								Key = Key + e.Label;
							}
							else if(Key.StartsWith(e.Node.Text))
							{
								Key = Key.Remove(0, e.Node.Text.Length);
								Key = Key.Insert(0, e.Label);
							}
							else
							{
								Key = Key.Replace('\\' + e.Node.Text + '\\', '\\' + e.Label + '\\');
							}

							dr["Key"] = Key + rest;
						}

						// The same tail replacement on the full tree path gives the path the node
						// will have once it is renamed, so the next rebuild can reselect it.
						if(oldpath.EndsWith(e.Node.Text))
						{
							oldpath = oldpath.Remove(oldpath.Length - e.Node.Text.Length, e.Node.Text.Length);
							oldpath = oldpath + e.Label;
						}
						else
						{
							oldpath = oldpath.Replace('\\' + e.Node.Text + '\\', '\\' + e.Label + '\\');
						}
						SelectedKey = oldpath;
					}

					SaveData();
					// Accepting the edit before rebuilding keeps the new label on the node.
					e.Node.EndEdit(false);
					InitializeNoTree();
				}
				catch(Exception ex)
				{
					// On any failure the edit is cancelled and the view reset before the exception
					// is rethrown.
					e.Node.EndEdit(true);
					InitializeNoTree();
					throw ex;
				}
			}
		}

		private void cmpCMCmpbrowser_Click(object sender, System.EventArgs e)
		{
			// Selects the second child of the project explorer's first node, which switches the
			// main form to that view.
			mainForm.ProjectExplorer.SelectedNode = mainForm.ProjectExplorer.Nodes[0].Nodes[1];
		}

		/// <summary>
		/// Turns a tree path into the Root and Key of a Registry row. "Target
		/// Machine\HKEY_LOCAL_MACHINE\Software\Foo" gives root 2 and key "Software\Foo". A path
		/// with no key part, such as a hive node, leaves root at -1 and key as the hive name.
		/// </summary>
		void GetKeyComponents(string fullPath, out int root, out string key)
		{
			key = fullPath;
			int slashpos = key.IndexOf('\\');
			root = -1;

			if(slashpos > -1)
			{
				key = key.Remove(0, slashpos + 1);
				slashpos = key.IndexOf('\\');
				if(slashpos > -1)
				{
					// "HKEY_USER_SELECTED" does not start with "HKEY_USERS", so it falls through
					// and keeps root -1, matching the fifth hive node in PopulateTree.
					if(key.StartsWith("HKEY_CLASSES_ROOT"))
						root = 0;
					else if(key.StartsWith("HKEY_CURRENT_USER"))
						root = 1;
					else if(key.StartsWith("HKEY_LOCAL_MACHINE"))
						root = 2;
					else if(key.StartsWith("HKEY_USERS"))
						root = 3;
					key = key.Remove(0, slashpos + 1);
				}
			}
		}

		/// <summary>
		/// Doubles single quotes so a value can sit inside a quoted DataTable.Select literal, e.g.
		/// "O'Brien" becomes "O''Brien". Null comes back as null, which concatenates as an empty
		/// string.
		/// </summary>
		static string EscapeFilter(string value)
		{
			if(value == null)
				return null;
			return value.Replace("'", "''");
		}

		/// <summary>
		/// Applies a grid edit to the rows of the selected list item. Which branch runs depends on
		/// the item's columns: a behaviour item, a "(Default)" item, or an ordinary named value.
		/// Each branch ends in LoadData, so the list and grid are rebuilt from the table.
		/// </summary>
		private void ctlPropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// Only the first selected item is used; PopulateGrid sets a grid object only when
			// exactly one item is selected.
			if(ctlListView.SelectedItems[0].SubItems[1].Text.Equals("Behavior"))
			{
				ObjRegBehavior orb = (ObjRegBehavior) ctlPropertyGrid.SelectedObject;
				if(!orb.KeyBehavior.Equals(e.OldValue))
				{
					// Resetting to Default removes the marker rows ("+", "-" or "*" with no value)
					// at this key.
					if(orb.KeyBehavior == Behavior.Default)
					{
						int root = -1;
						string key = null;
						GetKeyComponents(SelectedKey, out root, out key);
						DataRow[] allPossibles = project.Tables["Registry"].Select("Root=" + root + " AND Key='" + EscapeFilter(key) + "' AND Component_='" + EscapeFilter(ctlFilter.Component) + "'");
						// When this is the only row at the key and the node has no children,
						// removing it makes the key vanish on the next rebuild, so the user is
						// asked first.
						if(allPossibles.Length <= 1)
						{
							// Hey! That key's about to die!
							if(ctlTreeView.SelectedNode.Nodes == null || ctlTreeView.SelectedNode.Nodes.Count <= 0)
								if(!Msg.AskIsYes(this, Application.ProductName, "This key will be removed by setting behavior to Default. Continue?"))
									return;
						}

						foreach(DataRow dr in allPossibles) 
						{
							// No value
							if(dr["Value"] == null || dr["Value"].ToString().Length <= 0)
								// Has a name
								if(dr["Name"] != null && dr["Name"].ToString().Length > 0) 
									// Our special names!!
									if(dr["Name"].ToString().Equals("+") || dr["Name"].ToString().Equals("-") || dr["Name"].ToString().Equals("*"))
										dr.Delete();
						}
						project.Tables["Registry"].AcceptChanges();
						SaveData();
						LoadData();
					}
					else
					{
						// Moving off Default adds a marker row. Moving between two non-default
						// behaviours renames the existing marker row instead, so each key keeps at
						// most one marker made here.
						if((Behavior)e.OldValue == Behavior.Default)
						{
							int root = -1;
							string key = null;
							GetKeyComponents(SelectedKey, out root, out key);
 
							string name = "+";
							// The marker names match the text shown in ctlTreeView_AfterSelect:
							// "+" is Create Key, "-" is Remove Key at Uninstall, and "*" is Create
							// and Remove Key.
							switch(orb.KeyBehavior)
							{
								case Behavior.CreateAndRemove : name = "*"; break;
								case Behavior.CreateIfAbsent : name = "+"; break;
								case Behavior.RemoveIfPresent : name = "-"; break;
							}
							// AddNewRegEntry already saves, so only the rebuild follows.
							AddNewRegEntry(root, key, name, null, ctlFilter.Component);
							LoadData();
						}
						else
						{
							DataRow drb = (DataRow) ctlListView.SelectedItems[0].Tag;
							string name = "+";
							switch(orb.KeyBehavior)
							{
								case Behavior.CreateAndRemove : name = "*"; break;
								case Behavior.CreateIfAbsent : name = "+"; break;
								case Behavior.RemoveIfPresent : name = "-"; break;
							}
							drb["Name"] = name;
							SaveData();
							LoadData();
						}
					}
				}
			}
			else if(ctlListView.SelectedItems[0].SubItems[0].Text.Equals("(Default)")) 
			{
				ObjRegDefaultValue orv = (ObjRegDefaultValue)ctlPropertyGrid.SelectedObject;
				// Adding a new default value entry
				if(ctlListView.SelectedItems[0].Tag == null) 
				{
					if(orv.Value != null && orv.Value.Length > 0)
					{
						int root = -1;
						string key = null;
						GetKeyComponents(SelectedKey, out root, out key);
						AddNewRegEntry(root, key, null, orv.Value, ctlFilter.Component);
						LoadData();
					}
				}
				else
				{
					// Editing an existing default value entry
					if(orv.Value == null || orv.Value.Length <= 0)
					{
						int root = -1;
						string key = null;
						GetKeyComponents(SelectedKey, out root, out key);
						DataRow[] allPossibles = project.Tables["Registry"].Select("Root=" + root + " AND Key='" + EscapeFilter(key) + "' AND Component_='" + EscapeFilter(ctlFilter.Component) + "'");
						if(allPossibles.Length <= 1)
						{
							// Hey! That key's about to die!
							if(ctlTreeView.SelectedNode.Nodes == null || ctlTreeView.SelectedNode.Nodes.Count <= 0)
								if(!Msg.AskIsYes(this, Application.ProductName, "This key will be removed by unsetting the default value. Continue?"))
									return;
						}

						foreach(DataRow dr in allPossibles) 
						{
							if(dr["Value"] != null && dr["Value"].ToString().Length > 0)
								if(dr["Name"] == null || dr["Name"].ToString().Length <= 0)
									dr.Delete();
						}
						project.Tables["Registry"].AcceptChanges();
						SaveData();
						LoadData();
					}
					else 
					{
						DataRow dr = (DataRow) ctlListView.SelectedItems[0].Tag;
						dr["Value"] = orv.Value;
						SaveData();
						LoadData();
					}
				}
			}
			else
			{
				string lvName = ctlListView.SelectedItems[0].Text;
				// just in case...
				if(e.ChangedItem.Label.Equals("Name")) 
					lvName = e.OldValue.ToString();

				ObjRegValue orv = (ObjRegValue)ctlPropertyGrid.SelectedObject;
				// A renamed value must not clash, case-sensitively, with any listed item. On a
				// clash LoadData rebuilds the list and grid and nothing is saved.
				if(!lvName.Equals(orv.Name))
				{
					foreach(ListViewItem lvi in ctlListView.Items)
					{
						if(lvi.Text.Equals(orv.Name))
						{
							Msg.Notify(this, Application.ProductName, "Another value already has this name.");
							LoadData();
							return;
						}
					}
					// The new name is remembered so the rebuilt list selects the renamed item.
					SelectedValue = orv.Name;
				}
				DataRow dr = (DataRow)ctlListView.SelectedItems[0].Tag;
				dr["Name"] = orv.Name;
				dr["Value"] = orv.Value;
				SaveData();
				LoadData();
			}
		}

		private void ctlListView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Keyboard access to the value menu, opened at the list's top-left corner as for the
			// tree.
			if((e.Shift && e.KeyCode.Equals(Keys.F10)) || e.KeyCode.Equals(Keys.Apps))
			{
				cmpValueContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpValueContextMenu.Show(sender as Control, new Point(0, 0));
			}
		}

		private void ctlListView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right)
			{
				cmpValueContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpValueContextMenu.Show(sender as Control, new Point(e.X, e.Y));
			}
		}

		private void cmpCMRefresh_Click(object sender, System.EventArgs e)
		{
			// Rebuilds the value list for the current node without rebuilding the tree.
			ctlTreeView_AfterSelect(ctlTreeView, new TreeViewEventArgs(ctlTreeView.SelectedNode));
		}

		private void cmpCMClearkey_Click(object sender, System.EventArgs e)
		{
			// Reached only with one real, non-special item selected, because
			// ctlListView_SelectedIndexChanged enables the item only then.
			DataRow dr = (DataRow) ctlListView.SelectedItems[0].Tag;
			string theComponent = dr["Component_"].ToString();
			dr = project.Tables["Component"].Select("Component='" + EscapeFilter(theComponent) + "'")[0];
			// Clearing the key path affects the component that owns the row, not necessarily the
			// filtered one.
			dr["KeyPath"] = null;
			SaveData();
			LoadData();
		}

		private void cmpCMSetkey_Click(object sender, System.EventArgs e)
		{
			DataRow dr = (DataRow) ctlListView.SelectedItems[0].Tag;
			string theRegistry = dr["Registry"].ToString();
			string theComponent = dr["Component_"].ToString();
			dr = project.Tables["Component"].Select("Component='" + EscapeFilter(theComponent) + "'")[0];
			// The component's KeyPath stores the row's Registry column; ctlTreeView_AfterSelect
			// compares against it to set the key-path icon.
			dr["KeyPath"] = theRegistry;
			SaveData();
			LoadData();
		}

		private void cmpCMDelvalue_Click(object sender, System.EventArgs e)
		{
			if(cmpCMDelvalue.Enabled)
			{
				// All selected items have real rows, because this command is disabled whenever a
				// placeholder or behaviour item is selected.
				if(!Msg.AskIsYes(this, Application.ProductName, "Are you sure you want to delete all selected values and all associated references to those values?")) 
					return;

				// The extra warning applies only to a leaf key. If the selection covers as many
				// rows as the key has, the key loses its last row and vanishes on rebuild, so
				// SelectedKey is dropped.
				if(ctlTreeView.SelectedNode.Nodes == null || ctlTreeView.SelectedNode.Nodes.Count <= 0)
				{
					int root;
					string key;
					GetKeyComponents(SelectedKey, out root, out key);
					DataRow[] allPossibles = project.Tables["Registry"].Select("Root=" + root + " AND Key='" + EscapeFilter(key) + "' AND Component_='" + EscapeFilter(ctlFilter.Component) + "'");
					if(allPossibles.Length <= ctlListView.SelectedItems.Count)
					{
						// Hey! That key's about to die!
						if(!Msg.AskIsYes(this, Application.ProductName, "This key will be removed by deleting these values. Continue?"))
							return;
						SelectedKey = null;
					}
				}

				foreach(ListViewItem lvi in ctlListView.SelectedItems)
				{
					DataRow dr = (DataRow)lvi.Tag;
					dr.Delete();
				}
				project.Tables["Registry"].AcceptChanges();

				// As in cmpCMDelete_Click, a key path that now points at a deleted row is cleared.
				DataRow dr2 = project.Tables["Component"].Select("Component='" + EscapeFilter(ctlFilter.Component) + "'")[0];
				if(dr2["KeyPath"] != null && dr2["KeyPath"].ToString().Length > 0)
				{
					DataRow[] drs = project.Tables["Registry"].Select("Registry='" + EscapeFilter(dr2["KeyPath"].ToString()) + "'");
					if(drs == null || drs.Length <= 0)
						dr2["KeyPath"] = null;
				}

				SelectedValue = null;
				SaveData();
				LoadData();
			}
		}

		/// <summary>
		/// True if any selected item is the behaviour item or a "(Default)" item. Those items
		/// cannot be deleted, dragged or used as the key path.
		/// </summary>
		bool HasSpecialItem()
		{
			bool found = false;
			foreach(ListViewItem lvi in ctlListView.SelectedItems)
			{
				if(lvi.SubItems[1].Text.Equals("Behavior") || lvi.SubItems[0].Text.Equals("(Default)"))
				{
					found = true;
				}
			}
			return found;
		}

		/// <summary>
		/// Puts an editable object for the single selected item into the main form's property grid.
		/// The behaviour text is mapped back to a Behavior value, a default becomes a value-only
		/// object, and any other row becomes a name and value object.
		/// ctlPropertyGrid_PropertyValueChanged writes the edits back.
		/// </summary>
		void PopulateGrid()
		{
			ctlPropertyGrid.SelectedObject = null;

			if(ctlListView.SelectedItems != null && ctlListView.SelectedItems.Count > 0 && ctlListView.SelectedItems.Count == 1)
			{
				ListViewItem it = ctlListView.SelectedItems[0];
				if(it.SubItems[1].Text.Equals("Behavior"))
				{
					ObjRegBehavior orb = new ObjRegBehavior();
					// These strings must match the ones ctlTreeView_AfterSelect shows, or the
					// behaviour cannot be recognised.
					if(it.SubItems[2].Text.Equals("Create Key"))
						orb.KeyBehavior = Behavior.CreateIfAbsent;
					if(it.SubItems[2].Text.Equals("Remove Key at Uninstall"))
						orb.KeyBehavior = Behavior.RemoveIfPresent;
					if(it.SubItems[2].Text.Equals("Create and Remove Key"))
						orb.KeyBehavior = Behavior.CreateAndRemove;
					if(it.SubItems[2].Text.Equals("(Default)"))
						orb.KeyBehavior = Behavior.Default;
					ctlPropertyGrid.SelectedObject = orb;
				}
				else if(it.SubItems[0].Text.Equals("(Default)"))
				{
					DataRow dr = (DataRow)it.Tag;
					ObjRegDefaultValue orv = new ObjRegDefaultValue();
					// A placeholder default has no row, so the object's value is left unset.
					if(dr != null) orv.Value = dr["Value"].ToString();
					ctlPropertyGrid.SelectedObject = orv;
				}
				else
				{
					DataRow dr = (DataRow)it.Tag;
					ObjRegValue orv = new ObjRegValue();
					orv.Name = dr["Name"].ToString();
					orv.Value = dr["Value"].ToString();
					ctlPropertyGrid.SelectedObject = orv;
				}
			}
		}

		private void ctlListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ctlPropertyGrid.SelectedObject = null;
			cmpCMClearkey.Enabled = false;
			cmpCMDelvalue.Enabled = false;
			cmpCMSetkey.Enabled = false;
			SelectedValue = null;
			// Delete needs every selected item to be a real value. Set and Clear Key Value need
			// exactly one such item, chosen by its key-path icon (0 means not the key path).
			if(ctlListView.SelectedItems != null && ctlListView.SelectedItems.Count > 0)
			{
				bool hadOne = HasSpecialItem();
				if(!hadOne)
				{
					cmpCMDelvalue.Enabled = true;
				}
				if(ctlListView.SelectedItems.Count == 1)
				{
					if(!hadOne)
					{
						if(ctlListView.SelectedItems[0].ImageIndex == 0)
						{
							cmpCMSetkey.Enabled = true;
							cmpCMClearkey.Enabled = false;
						}
						else
						{
							cmpCMSetkey.Enabled = false;
							cmpCMClearkey.Enabled = true;
						}
					}
					// A multiple selection leaves SelectedValue null, so no item is reselected
					// after a rebuild.
					SelectedValue = ctlListView.SelectedItems[0].Text;
				}
				PopulateGrid();
			}
		}

		private void ctlLaunchRegedit_Click(object sender, System.EventArgs e)
		{
			Process.Start("regedit");
		}

		/// <summary>
		/// All new rows are created through Utility.NewRegEntry; the project is then marked
		/// changed, but the view is not rebuilt here.
		/// </summary>
		void AddNewRegEntry(int root, string key, string name, object val, string component)
		{
			Utility.NewRegEntry(root, key, name, val, component);
			SaveData();
		}

		private void cmpCMNewkey_Click(object sender, System.EventArgs e)
		{
			// Picks the first free "NewKeyN" name among the selected node's children, compared
			// case-sensitively. With NewKey1 and NewKey2 present, i ends at 3.
			string thename = "NewKey";
			int i = 1;
			bool taken = true;
			while(taken)
			{
				taken = false;
				foreach(TreeNode tn in ctlTreeView.SelectedNode.Nodes)
				{
					if(tn.Text.Equals(thename + i))
					{
						i++;
						taken = true;
						break;
					}
				}
			}
			string name = (thename + i);

			TreeNode newnode = new TreeNode(name, 1, 2);
			// The node is added by hand, because the rebuild is not run here: it would replace the
			// node before the user could name it.
			ctlTreeView.SelectedNode.Nodes.Add(newnode);
			string path = newnode.FullPath;
			int idx = path.IndexOf('\\');
			if(idx > -1)
			{
				path = path.Remove(0, idx + 1);
				idx = path.IndexOf('\\');
				if(idx > -1)
				{
					int root = -1;
					if(path.StartsWith("HKEY_CLASSES_ROOT"))
						root = 0;
					else if(path.StartsWith("HKEY_CURRENT_USER"))
						root = 1;
					else if(path.StartsWith("HKEY_LOCAL_MACHINE"))
						root = 2;
					else if(path.StartsWith("HKEY_USERS"))
						root = 3;
					path = path.Remove(0, idx+1);

					// A "+" marker row is written so the new key exists as a row and survives
					// later rebuilds; the label edit that follows renames its Key. Under the root
					// node no key part exists and no row is written.
					AddNewRegEntry(root, path, "+", null, ctlFilter.Component);
				}
			}
			ctlTreeView.SelectedNode = newnode;
			newnode.BeginEdit();
		}

		private void cmpCMNewvalue_Click(object sender, System.EventArgs e)
		{
			// Picks the first free "NewValueN" among the listed items, e.g. NewValue2 when
			// NewValue1 is taken.
			string thename = "NewValue";
			int i = 1;
			bool taken = true;
			while(taken)
			{
				taken = false;
				foreach(ListViewItem lvi in ctlListView.Items)
				{
					if(lvi.Text.Equals(thename + i))
					{
						i++;
						taken = true;
						break;
					}
				}
			}
			string name = (thename + i);

			string path = ctlTreeView.SelectedNode.FullPath;
			int idx = path.IndexOf('\\');
			if(idx > -1)
			{
				path = path.Remove(0, idx + 1);
				idx = path.IndexOf('\\');
				if(idx > -1)
				{
					int root = -1;
					if(path.StartsWith("HKEY_CLASSES_ROOT"))
						root = 0;
					else if(path.StartsWith("HKEY_CURRENT_USER"))
						root = 1;
					else if(path.StartsWith("HKEY_LOCAL_MACHINE"))
						root = 2;
					else if(path.StartsWith("HKEY_USERS"))
						root = 3;
					path = path.Remove(0, idx+1);

					// The new value gets placeholder data, so it is listed as REG_SZ rather than
					// as a behaviour row.
					AddNewRegEntry(root, path, name, "Enter a value", ctlFilter.Component);
					LoadData();
				}
			}
		}

		private void cmpCMNew_Click(object sender, System.EventArgs e)
		{
			cmpCMNewvalue_Click(sender, e);
		}

		private void ctlTreeView_Enter(object sender, System.EventArgs e)
		{
			// Detaching first ensures only the menu of the focused view is attached as the main
			// form's edit menu.
			Utility.DetachEditMenus(mainForm);
			Utility.AttachEditMenu(mainForm, cmpTreeContextMenu);
		}

		private void ctlTreeView_Leave(object sender, System.EventArgs e)
		{
			Utility.DetachEditMenus(mainForm);
		}

		private void ctlListView_Enter(object sender, System.EventArgs e)
		{
			Utility.DetachEditMenus(mainForm);
			Utility.AttachEditMenu(mainForm, cmpValueContextMenu);
		}

		private void ctlListView_Leave(object sender, System.EventArgs e)
		{
			Utility.DetachEditMenus(mainForm);
		}

		private void ctlFilter_FilterChanged(object sender, System.EventArgs e)
		{
			// A different component means a different set of rows, so the whole view is reloaded.
			LoadData();
		}

		private void cmpCMImport_Click(object sender, System.EventArgs e)
		{
		
		}

		private void cmpCMExport_Click(object sender, System.EventArgs e)
		{
			if(cmpCMExport.Enabled)
			{
			}
		}

		#region Drag n' Drop
		private void ctlTreeView_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			// Only key nodes (depth two or more) start a drag; the root and hive nodes stay put.
			TreeNode node = (TreeNode)e.Item;
			// Root and hive nodes cannot be dragged
			if(node.Parent != null && node.Parent.Parent != null)
			{
				ctlTreeView.DoDragDrop(node, DragDropEffects.Move);
			}
		}

		/// <summary>
		/// Searches tnc and all its descendants for tn by reference.
		/// </summary>
		private bool IsChild(TreeNode tn, TreeNodeCollection tnc)
		{
			foreach(TreeNode t in tnc)
			{
				if(tn == t)
					return true;
				if(t.Nodes != null)
				{
					if(IsChild(tn, t.Nodes))
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Moves every row at this node's key, then its subtree, under newkey in newroot. For
		/// example, newkey "Software" turns Foo into "Software\Foo" and its child Bar into
		/// "Software\Foo\Bar". The tree itself is unchanged until LoadData, so FullPath still gives
		/// the old location for each lookup. The Select is limited to the filtered component, so
		/// only its rows at that key move.
		/// </summary>
		private void UpdateKeyRecursive(TreeNode tn, string newkey, int newroot)
		{
			string newKeyPath = (newkey.Length <= 0 ? tn.Text : newkey + '\\' + tn.Text);
			int root;
			string key;
			
			GetKeyComponents(tn.FullPath, out root, out key);
			foreach(DataRow dr in project.Tables["Registry"].Select("Root=" + root + " AND Key='" + EscapeFilter(key) + "' AND Component_='" + EscapeFilter(ctlFilter.Component) + "'"))
			{
				dr["Root"] = newroot;
				dr["Key"] = newKeyPath;
			}

			// Recursing with the new path as prefix keeps each subkey's relative position.
			if(tn.Nodes != null)
			{
				foreach(TreeNode sn in tn.Nodes)
				{
					UpdateKeyRecursive(sn, newKeyPath, newroot);
				}
			}
		}

		/// <summary>
		/// Handles two kinds of drop: a key node, which moves the key with its whole subtree, and
		/// list items, which move values to another key. Both kinds end in SaveData and LoadData.
		/// </summary>
		private void ctlTreeView_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// A key node is being dragged
			if(e.Data.GetDataPresent(typeof(TreeNode)))
			{
				TreeNode ListNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
				Point point = new Point(e.X, e.Y);
				point = ctlTreeView.PointToClient(point);
				TreeNode targetNode = ctlTreeView.GetNodeAt(point);
				ctlTreeView.SelectedNode = targetNode;

				// Dropping a key onto itself, onto the root, or into its own subtree is refused;
				// the last would place a key beneath itself.
				if(targetNode != null && ListNode != targetNode && !targetNode.Text.Equals("Target Machine") && !IsChild(targetNode, ListNode.Nodes))
				{
					// Update target node root selection
					int root = -1;
					string test = targetNode.FullPath;
					int slashpos = test.IndexOf('\\');
					if(slashpos > -1)
					{
						test = test.Remove(0, slashpos + 1);
						slashpos = test.IndexOf('\\');
						// A target hive gives the new root directly. HKEY_USER_SELECTED falls
						// through to -1, matching PopulateTree.
						if(test.StartsWith("HKEY_CLASSES_ROOT"))
							root = 0;
						else if(test.StartsWith("HKEY_CURRENT_USER"))
							root = 1;
						else if(test.StartsWith("HKEY_LOCAL_MACHINE"))
							root = 2;
						else if(test.StartsWith("HKEY_USERS"))
							root = 3;
						// A hive target leaves an empty prefix, so the dragged key moves to the
						// top of that hive. For example, Foo dropped on
						// HKEY_LOCAL_MACHINE\Software becomes "Software\Foo" with root 2.
						if(slashpos > -1)
							test = test.Remove(0, slashpos + 1);
						else
							test = "";
						UpdateKeyRecursive(ListNode, test, root);
					}
					SaveData();
					LoadData();
				}
			}
			else if(e.Data.GetDataPresent(typeof(ListViewItem[])))
			{
				ListViewItem[] yea = (ListViewItem[])e.Data.GetData(typeof(ListViewItem[]));
				Point point = new Point(e.X, e.Y);
				point = ctlTreeView.PointToClient(point);
				TreeNode targetNode = ctlTreeView.GetNodeAt(point);
				ctlTreeView.SelectedNode = targetNode;

				// Values can be dropped only on key nodes, not on the root or a hive, because a
				// row needs a key.
				if(targetNode != null && !targetNode.Text.Equals("Target Machine") && !targetNode.Parent.Text.Equals("Target Machine"))
				{
					foreach(ListViewItem lvi in yea)
					{
						DataRow dr = (DataRow)lvi.Tag;
						int root = -1;
						string key = null;
						// Each dragged row takes the Root and Key of the target node, e.g. root 1
						// and key "Foo" for HKEY_CURRENT_USER\Foo.
						GetKeyComponents(targetNode.FullPath, out root, out key);
						dr["Root"] = root;
						dr["Key"] = key;
					}
					SaveData();
					LoadData();
				}
			}
		}

		private void ctlTreeView_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Every drag is accepted as a move; what can be dropped where is checked in
			// ctlTreeView_DragDrop.
			e.Effect = DragDropEffects.Move;
		}

		private void ctlTreeView_DragLeave(object sender, System.EventArgs e)
		{
			ctlTreeView.SelectedNode = null;
		}

		private void ctlTreeView_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			Point point = new Point(e.X, e.Y);
			point = ctlTreeView.PointToClient(point);
			TreeNode targetNode = ctlTreeView.GetNodeAt(point);
			// The node under the cursor is selected as hover feedback, so the user can see where
			// the drop will land.
			ctlTreeView.SelectedNode = targetNode;
		}

		private void ctlListView_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			// Collects the selected items for the drag, but gives up if any is a default or
			// behaviour item, so every dropped item carries a DataRow in its Tag.
			if(((ListView)sender).SelectedItems != null)
			{
				ListViewItem[] yea = new ListViewItem[((ListView)sender).SelectedItems.Count];
				int i = 0;
				foreach(ListViewItem lvi in ((ListView)sender).SelectedItems)
				{
					if(lvi.Text.Equals("(Default)") || lvi.Text.Equals("(Key Behavior)"))
						return;

					yea[i] = lvi;
					i++;
				}
				((ListView)sender).DoDragDrop(yea, DragDropEffects.Move);
			}
		}
		#endregion
	}
}
