/*
 * Edits the shortcut rows of an installer project DataSet, grouped by target directory. The left
 * tree shows directories, the right list shows the shortcuts of the selected directory, and the
 * host form's property grid edits either the selected directory (ObjDir) or a single selected
 * shortcut (ObjShortcut). AssignMainForm and AssignProject must run before Attach, because Attach
 * borrows the host's property grid and LoadData reads the project tables. Every edit changes
 * DataSet rows, calls SaveData to notify the host, and then rebuilds the views with LoadData or
 * InitializeNoTree. SelectedDir and SelShortcut carry the selection across each rebuild.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using NETXP.Library;
using Utility = Cylerio.ObleNix.Library.Utility;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;
using Cylerio.ObleNix.UI;
using Cylerio.ObleNix.Converters;

namespace Cylerio.ObleNix.UI {
    /// <summary>
    /// Hosted as a center control of the main form; the host drives it through the ICenterControl
    /// Attach, Detach and RefreshContents calls.
    /// </summary>
    public class CCShortcuts : UserControl, ICenterControl {
        /// <summary>
        /// Host form; it supplies the property grid, the command bar renderer, the project explorer
        /// and the owner of the directory dialog.
        /// </summary>
        IMainForm mainForm;
        /// <summary>
        /// Shortcut, Component, FeatureComponents and Feature rows are read and written through
        /// this reference, while directory rows are edited through Utility.CurrentProject.
        /// </summary>
        private DataSet project;

        /// <summary>
        /// Directory identifier of the selected tree node, or "TARGETDIR" for the root node;
        /// LoadData uses it to reselect the same node after rebuilding the tree.
        /// </summary>
        string SelectedDir = null;
        /// <summary>
        /// Shortcut key to preselect when ListShortcuts refills the list; cleared on each list
        /// selection change and set again when exactly one item is selected.
        /// </summary>
        string SelShortcut = null;
        ListViewSortManager lvs = null;

        public CCShortcuts() {
            InitializeComponent();
            // Built after InitializeComponent because it needs the list view to exist already.
            lvs = new ListViewSortManager(this.ctlListView, typeof(ListViewTextCaseInsensitiveSort));
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel ctlMainPanel;
        private System.Windows.Forms.TreeView ctlTreeView;
        private System.Windows.Forms.Label ctlLabelMain;
        private System.Windows.Forms.ListView ctlListView;
        private System.Windows.Forms.Splitter ctlSplitter;
        private System.Windows.Forms.ImageList cmpImgListTV;
        private System.Windows.Forms.ImageList cmpImgListLV;
        private NETXP.Controls.Bars.CommandContextMenu cmpTreeContextMenu;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMAddspecialfolder;
        private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSep1;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMAddfolder;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMDelete;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMRename;
        private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSep2;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMDiredit;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMCmpbrowser;
        private System.Windows.Forms.Panel ctlDirPanel;
        /// <summary>
        /// Not created by this control: Attach takes it from the host, so it is null until Attach
        /// has run.
        /// </summary>
        PropertyGrid ctlPropertyGrid;
        private NETXP.Controls.Bars.CommandContextMenu cmpFileContextMenu;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMRefresh;
        private System.Windows.Forms.ColumnHeader cmpColShortcut;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMAddshortcut;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMDelshortcut;
        private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSep3;
        /// <summary>
        /// Grid item remembered by SaveData and reapplied in ctlListView_SelectedIndexChanged, so
        /// the same property row stays focused after the list is rebuilt.
        /// </summary>
        object propertyGridSel;

        protected override void Dispose( bool disposing ) {
            if( disposing ) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCShortcuts));
			this.ctlMainPanel = new System.Windows.Forms.Panel();
			this.ctlListView = new System.Windows.Forms.ListView();
			this.cmpColShortcut = new System.Windows.Forms.ColumnHeader();
			this.cmpImgListLV = new System.Windows.Forms.ImageList(this.components);
			this.ctlSplitter = new System.Windows.Forms.Splitter();
			this.ctlDirPanel = new System.Windows.Forms.Panel();
			this.ctlTreeView = new System.Windows.Forms.TreeView();
			this.cmpImgListTV = new System.Windows.Forms.ImageList(this.components);
			this.ctlLabelMain = new System.Windows.Forms.Label();
			this.cmpTreeContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpCMAddspecialfolder = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSep1 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMAddfolder = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMAddshortcut = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMDelete = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMRename = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSep2 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMDiredit = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMCmpbrowser = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpFileContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpCMDelshortcut = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSep3 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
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
			this.ctlMainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlMainPanel.Location = new System.Drawing.Point(0, 0);
			this.ctlMainPanel.Name = "ctlMainPanel";
			this.ctlMainPanel.Size = new System.Drawing.Size(480, 376);
			this.ctlMainPanel.TabIndex = 1;
			// 
			// ctlListView
			// 
			this.ctlListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						  this.cmpColShortcut});
			this.ctlListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlListView.HideSelection = false;
			this.ctlListView.LargeImageList = this.cmpImgListLV;
			this.ctlListView.Location = new System.Drawing.Point(203, 72);
			this.ctlListView.Name = "ctlListView";
			this.ctlListView.Size = new System.Drawing.Size(277, 304);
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
			// cmpColShortcut
			// 
			this.cmpColShortcut.Text = "Shortcut Name";
			this.cmpColShortcut.Width = 180;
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
			this.ctlSplitter.Location = new System.Drawing.Point(200, 72);
			this.ctlSplitter.MinExtra = 128;
			this.ctlSplitter.MinSize = 128;
			this.ctlSplitter.Name = "ctlSplitter";
			this.ctlSplitter.Size = new System.Drawing.Size(3, 304);
			this.ctlSplitter.TabIndex = 3;
			this.ctlSplitter.TabStop = false;
			// 
			// ctlDirPanel
			// 
			this.ctlDirPanel.Controls.Add(this.ctlTreeView);
			this.ctlDirPanel.Dock = System.Windows.Forms.DockStyle.Left;
			this.ctlDirPanel.Location = new System.Drawing.Point(0, 72);
			this.ctlDirPanel.Name = "ctlDirPanel";
			this.ctlDirPanel.Size = new System.Drawing.Size(200, 304);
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
			this.ctlTreeView.Size = new System.Drawing.Size(200, 304);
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
			this.ctlLabelMain.Location = new System.Drawing.Point(0, 0);
			this.ctlLabelMain.Name = "ctlLabelMain";
			this.ctlLabelMain.Size = new System.Drawing.Size(480, 72);
			this.ctlLabelMain.TabIndex = 1;
			this.ctlLabelMain.Text = "Select a folder from the tree and right-click a folder and choose Add Shortcut, t" +
				"o add a shortcut. The tree view on the left lists directories on the destination" +
				" machine. The shortcut list on the right lists shortcuts to be installed in the" +
				" selected directory. Right-click the tree to create a new directory.";
			this.ctlLabelMain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLabelMain.Visible = false;
			// 
			// cmpTreeContextMenu
			// 
			this.cmpTreeContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																								 this.cmpCMAddspecialfolder,
																								 this.cmpCMSep1,
																								 this.cmpCMAddfolder,
																								 this.cmpCMAddshortcut,
																								 this.cmpCMDelete,
																								 this.cmpCMRename,
																								 this.cmpCMSep2,
																								 this.cmpCMDiredit,
																								 this.cmpCMCmpbrowser});
			// 
			// cmpCMAddspecialfolder
			// 
			this.cmpCMAddspecialfolder.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMAddspecialfolder.Image")));
			this.cmpCMAddspecialfolder.Text = "Add &Special Folder";
			// 
			// cmpCMAddfolder
			// 
			this.cmpCMAddfolder.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMAddfolder.Image")));
			this.cmpCMAddfolder.Shortcut = System.Windows.Forms.Shortcut.Ins;
			this.cmpCMAddfolder.Text = "Add &Folder";
			this.cmpCMAddfolder.Click += new System.EventHandler(this.cmpCMAddfolder_Click);
			// 
			// cmpCMAddshortcut
			// 
			this.cmpCMAddshortcut.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMAddshortcut.Image")));
			this.cmpCMAddshortcut.Text = "Add &Shortcut";
			this.cmpCMAddshortcut.Click += new System.EventHandler(this.cmpCMAddshortcut_Click);
			// 
			// cmpCMDelete
			// 
			this.cmpCMDelete.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDelete.Image")));
			this.cmpCMDelete.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.cmpCMDelete.Text = "&Delete";
			this.cmpCMDelete.Click += new System.EventHandler(this.cmpCMDelete_Click);
			// 
			// cmpCMRename
			// 
			this.cmpCMRename.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMRename.Image")));
			this.cmpCMRename.Shortcut = System.Windows.Forms.Shortcut.F2;
			this.cmpCMRename.Text = "&Rename";
			this.cmpCMRename.Click += new System.EventHandler(this.cmpCMRename_Click);
			// 
			// cmpCMDiredit
			// 
			this.cmpCMDiredit.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDiredit.Image")));
			this.cmpCMDiredit.Text = "&Directory Editor...";
			this.cmpCMDiredit.Click += new System.EventHandler(this.cmpCMDiredit_Click);
			// 
			// cmpCMCmpbrowser
			// 
			this.cmpCMCmpbrowser.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMCmpbrowser.Image")));
			this.cmpCMCmpbrowser.Text = "Component &Browser...";
			this.cmpCMCmpbrowser.Click += new System.EventHandler(this.cmpCMCmpbrowser_Click);
			// 
			// cmpFileContextMenu
			// 
			this.cmpFileContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																								 this.cmpCMDelshortcut,
																								 this.cmpCMSep3,
																								 this.cmpCMRefresh});
			// 
			// cmpCMDelshortcut
			// 
			this.cmpCMDelshortcut.Enabled = false;
			this.cmpCMDelshortcut.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDelshortcut.Image")));
			this.cmpCMDelshortcut.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.cmpCMDelshortcut.Text = "&Delete";
			this.cmpCMDelshortcut.Click += new System.EventHandler(this.cmpCMDelshortcut_Click);
			// 
			// cmpCMRefresh
			// 
			this.cmpCMRefresh.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMRefresh.Image")));
			this.cmpCMRefresh.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.cmpCMRefresh.Text = "&Refresh List";
			this.cmpCMRefresh.Click += new System.EventHandler(this.cmpCMRefresh_Click);
			// 
			// CCShortcuts
			// 
			this.Controls.Add(this.ctlMainPanel);
			this.Name = "CCShortcuts";
			this.Size = new System.Drawing.Size(480, 376);
			this.Load += new System.EventHandler(this.CCProdFeat_Load);
			this.ctlMainPanel.ResumeLayout(false);
			this.ctlDirPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#region Members
        /// <summary>
        /// Must be called before Attach, which dereferences the host.
        /// </summary>
        public void AssignMainForm(IMainForm m) {
			mainForm = m;
		}

		/// <summary>
		/// LoadData reads this DataSet, so it must be assigned before Attach.
		/// </summary>
		public void AssignProject(DataSet prj) {
			project = prj;
		}



		#endregion
        #region ICenterControl Members
        /// <summary>
        /// Adds the Properties item to both context menus, hooks the host grid and loads the data;
        /// Detach undoes each step, so the two calls must stay paired or the grid handler would run
        /// twice per change.
        /// </summary>
        public void Attach() {
            Utility.AddPropertiesItem(cmpTreeContextMenu, mainForm);
            Utility.AddPropertiesItem(cmpFileContextMenu, mainForm);
            ctlPropertyGrid = mainForm.PropertyGrid;
            ctlPropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
            LoadData();
        }
        /// <summary>
        /// Unsubscribing with a new delegate works because delegates compare equal when they have
        /// the same target and method.
        /// </summary>
        public void Detach() {
            Utility.DelPropertiesItem(cmpTreeContextMenu);
            Utility.DelPropertiesItem(cmpFileContextMenu);
            Utility.DetachEditMenus(mainForm);
            ctlPropertyGrid.PropertyValueChanged -= new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
        }

        /// <summary>
        /// Detach runs first so that the Properties items and the grid handler are not added a
        /// second time.
        /// </summary>
        public void RefreshContents() {
            Detach();
            Attach();
        }
        #endregion
        #region Events
        /// <summary>
        /// Both inserts use index 0, so Add Shortcut ends up above the separator; the same item
        /// objects also stay in the tree menu, so enabling Add Shortcut in AfterSelect affects both
        /// menus.
        /// </summary>
        private void CCProdFeat_Load(object sender, System.EventArgs e) {
            cmpFileContextMenu.Items.Insert(0, cmpCMSep1);
            cmpFileContextMenu.Items.Insert(0, cmpCMAddshortcut);
        }
        #endregion

        #region Functions
        /// <summary>
        /// Clears the grid and reruns AfterSelect for the current node, which refills the list and
        /// the menu states without rebuilding the tree.
        /// </summary>
        private void InitializeNoTree() {
            ctlPropertyGrid.SelectedObject = null;
            ctlTreeView_AfterSelect(ctlTreeView, new TreeViewEventArgs(ctlTreeView.SelectedNode, TreeViewAction.Unknown));
        }

        private void LoadData() {
            // The feature check only applies when the DataSet is named "MSI4Data"; other projects
            // go straight to the component check. Either failure disables the whole control, so no
            // tree or list handler runs against the empty tables.
            if (project.Tables["FeatureComponents"].Rows.Count <= 0 && project.DataSetName.Equals("MSI4Data")) {
                Msg.Notify(this, Application.ProductName, "You cannot access the Shortcuts browser because you have not yet defined any features and components for the setup project.");
                this.Enabled = false;
                return;
            }
            if (project.Tables["Component"].Rows.Count <= 0) {
                Msg.Notify(this, Application.ProductName, "You cannot access the Shortcuts browser because you have not yet defined any components for the setup project.");
                this.Enabled = false;
                return;
            }
            // Re-enables the control in case an earlier load disabled it.
            this.Enabled = true;
            // Initialize stuff
            ctlPropertyGrid.SelectedObject = null;
            ctlTreeView.SelectedNode = null;

            // The tree is rebuilt from scratch: DirEditor prepares the root, then the directory
            // hierarchy is filled in below the first node, starting at TARGETDIR.
            DirEditor.PrePopulate(ctlTreeView);
            DirEditor.Populate("TARGETDIR", ctlTreeView.Nodes[0]);
            ctlTreeView.ExpandAll();
            // if user selected a folder, select it again
            if (SelectedDir != null && SelectedDir.Length > 0) {
                TreeNode currentNode = DirEditor.FindNode(SelectedDir, ctlTreeView.Nodes);
                if (currentNode != null) {
                    currentNode.EnsureVisible();
                    ctlTreeView.SelectedNode = currentNode;
                    ctlTreeView.Refresh();
                }
            }
            // The special folder submenu is rebuilt on every load; each entry shares
            // addSpecialFolder, which reads the folder identifier from the item text.
            cmpCMAddspecialfolder.Items.Clear();
            foreach (string specdir in Utility.SpecialFolders) {
                NETXP.Controls.Bars.CommandBarButtonItem cbbi = new NETXP.Controls.Bars.CommandBarButtonItem(specdir, new EventHandler(addSpecialFolder));
                cbbi.Image = cmpCMAddspecialfolder.Image;
                cmpCMAddspecialfolder.Items.Add(cbbi);
            }
            // This fallback applies when no directory was remembered or the remembered one no
            // longer exists, for example after its parent was deleted.
            if (ctlTreeView.SelectedNode == null) {
                SelectedDir = "TARGETDIR";
                TreeNode node = DirEditor.FindNode("TARGETDIR", ctlTreeView.Nodes);
                node.EnsureVisible();
                ctlTreeView.SelectedNode = node;
                ctlTreeView.Refresh();
            }
        }

        /// <summary>
        /// Does not refresh the views itself; each caller follows it with LoadData or
        /// InitializeNoTree.
        /// </summary>
        private void SaveData() {
            if (ctlPropertyGrid.SelectedObject != null) {
                propertyGridSel = ctlPropertyGrid.SelectedGridItem;
            }
            Utility.RemoveUnreferencedIcons();
            mainForm.ProjectChanged();
        }
        #endregion
        #region Events

        private void ctlTreeView_KeyUp(object sender, KeyEventArgs e) {
            // && binds tighter than ||, so the Apps key alone opens the menu, while F10 needs
            // Shift; the menu opens at the control's top-left corner.
            if (e.Shift && e.KeyCode.Equals(Keys.F10) || e.KeyCode.Equals(Keys.Apps)) {
                cmpTreeContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
                cmpTreeContextMenu.Show(sender as System.Windows.Forms.Control, new System.Drawing.Point(0, 0));
            }
        }

        /// <summary>
        /// A right-click first moves the selection to the node under the cursor, so the menu
        /// commands act on the clicked directory.
        /// </summary>
        private void ctlTreeView_MouseUp(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Right) {
                TreeNode tn = ctlTreeView.SelectedNode;
                ctlTreeView.SelectedNode = ctlTreeView.GetNodeAt(e.X, e.Y);
                // When the node changed, AfterSelect runs directly so that the list and the menu
                // states match the clicked spot, including a click on empty space.
                if (tn != ctlTreeView.SelectedNode)
                    ctlTreeView_AfterSelect(ctlTreeView, new TreeViewEventArgs(ctlTreeView.SelectedNode));
                cmpTreeContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
                cmpTreeContextMenu.Show(sender as System.Windows.Forms.Control, new System.Drawing.Point(e.X, e.Y));
            }
        }

        /// <summary>
        /// Appends, without clearing, the rows whose Directory_ equals SelectedDir, so callers
        /// clear the list first. Quotes are doubled for the DataTable filter: a directory O'Brien
        /// gives Directory_='O''Brien'. Each item keeps its DataRow in Tag for later edits and
        /// deletes.
        /// </summary>
        private void ListShortcuts() {
            foreach (DataRow dr in project.Tables["Shortcut"].Select("Directory_='" + (SelectedDir == null ? null : SelectedDir.Replace("'", "''")) + "'")) {
                // The Name field goes through LocalizableString and GetSimpleFilename;
                // ctlListView_SelectedIndexChanged shows the same simplified text in the grid.
                string att = Utility.GetSimpleFilename((new LocalizableString(dr["Name"].ToString()).Text));
                ListViewItem lvi = new ListViewItem(new string[] { att });
                lvi.Tag = dr;
                lvi.ImageIndex = 0;
                if (SelShortcut != null && dr["Shortcut"].ToString().Equals(SelShortcut))
                    lvi.Selected = true;
                ctlListView.Items.Add(lvi);
            }
        }

        /// <summary>
        /// Central state switch for the tree selection: it decides which directory the list shows,
        /// what the grid edits and which folder commands are enabled.
        /// </summary>
        private void ctlTreeView_AfterSelect(object sender, TreeViewEventArgs e) {
            if (ctlTreeView.SelectedNode != null) {
                cmpCMAddshortcut.Enabled = true;
                cmpCMAddfolder.Enabled = true;
                cmpCMAddspecialfolder.Enabled = true;
                ctlListView.Items.Clear();

                // The root node is recognised by its display text "Target Machine" and maps to
                // TARGETDIR; it gets no grid object and cannot be deleted or renamed.
                if (ctlTreeView.SelectedNode.Text.Equals("Target Machine")) {
                    SelectedDir = "TARGETDIR";
                    ctlPropertyGrid.SelectedObject = null;
                    cmpCMDelete.Enabled = false;
                    cmpCMRename.Enabled = false;
                } else {
                    // Node text is used as the Directory identifier here, as well as in rename and
                    // drag and drop.
                    SelectedDir = ctlTreeView.SelectedNode.Text;
                    ctlPropertyGrid.SelectedObject = DirEditor.CreateDir(SelectedDir);
                    // Nodes with image 3 can be neither deleted nor renamed; other nodes can be
                    // deleted unless DirEditor reports a read-only child, and only nodes without
                    // image 2 can be renamed as well.
                    if (ctlTreeView.SelectedNode.ImageIndex != 3) {
                        if (!DirEditor.HasReadonlyChild(ctlTreeView.SelectedNode)) {
                            cmpCMDelete.Enabled = true;
                            if (ctlTreeView.SelectedNode.ImageIndex != 2) {
                                cmpCMRename.Enabled = true;
                            } else {
                                cmpCMRename.Enabled = false;
                            }
                        } else {
                            cmpCMDelete.Enabled = false;
                            cmpCMRename.Enabled = false;
                        }
                    } else {
                        cmpCMDelete.Enabled = false;
                        cmpCMRename.Enabled = false;
                    }
                }
                ListShortcuts();
            } else {
                SelectedDir = null;
                ctlPropertyGrid.SelectedObject = null;
                cmpCMDelete.Enabled = false;
                cmpCMRename.Enabled = false;
                cmpCMAddshortcut.Enabled = false;
                cmpCMAddfolder.Enabled = false;
                cmpCMAddspecialfolder.Enabled = false;
                ctlListView.Items.Clear();
            }
        }

        /// <summary>
        /// The menu item text becomes the new directory identifier, and SelectedDir becomes its
        /// parent. An identifier that already has a Directory row is rejected through the exception
        /// path.
        /// </summary>
        private void addSpecialFolder(object sender, EventArgs e) {
            NETXP.Controls.Bars.CommandBarItem cbi = (NETXP.Controls.Bars.CommandBarItem)sender;
            try {
                ObjDir o = new ObjDir();
                o.Identifier = cbi.Text;
                if (Utility.CurrentProject.Tables["Directory"].Select("Directory='" + o.Identifier + "'") != null
                    && Utility.CurrentProject.Tables["Directory"].Select("Directory='" + o.Identifier + "'").Length > 0) throw new ApplicationException("The directory already exists.");
                o.Parent = SelectedDir;
                o.SourceName = Utility.GetSpecialDirName(o.Identifier);
                o.TargetName = null;
                // The Directory row is added before DirEditor.SaveDir is called with its
                // identifier; cmpCMAddfolder_Click uses the same order.
                Utility.CurrentProject.Tables["Directory"].Rows.Add(new object[] { o.Identifier, o.Parent, "." });
                DirEditor.SaveDir(o.Identifier, o);
                SaveData();
            } catch (Exception ex) {
                Utility.MainForm.HandleException(ex);
            }
            // Runs even after a failure, so the tree always matches the DataSet.
            LoadData();
        }

        /// <summary>
        /// The Enabled check also covers the Ins shortcut, which can fire while the item is
        /// disabled.
        /// </summary>
        private void cmpCMAddfolder_Click(object sender, EventArgs e) {
            if (cmpCMAddfolder.Enabled == false) return;
            try {
                ObjDir o = new ObjDir();
                int i = 1;
                bool d = false;
                // Finds the lowest free NewDirectoryN by restarting the scan after each hit,
                // because the rows are not ordered. With NewDirectory1 and NewDirectory2 present,
                // i ends at 3 and the target name is "New Folder 3".
                do {
                    d = false;
                    foreach (DataRow id in Utility.CurrentProject.Tables["Directory"].Rows) {
                        if (id["Directory"].ToString().Equals("NewDirectory" + i.ToString())) {
                            d = true;
                            i++;
                            break;
                        }
                    }
                } while (d == true);
                o.Identifier = "NewDirectory" + i.ToString();
                o.Parent = SelectedDir;
                o.TargetName = "New Folder " + i.ToString();
                o.SourceName = o.TargetName;

                Utility.CurrentProject.Tables["Directory"].Rows.Add(new object[] { o.Identifier, o.Parent, "." });
                DirEditor.SaveDir(o.Identifier, o);
                SaveData();
                // Set after SaveData so that the LoadData below selects the new folder.
                SelectedDir = o.Identifier;
            } catch (Exception ex) {
                Utility.MainForm.HandleException(ex);
            }
            LoadData();
        }

        /// <summary>
        /// Returns null for TARGETDIR in any letter case (e.g. "TargetDir"), so that delete and
        /// rename stop at the root.
        /// </summary>
        private ObjDir AutoCreateDir(string dir) {
            if (dir.ToLower().Equals("targetdir")) return null;
            return DirEditor.CreateDir(dir);
        }

        /// <summary>
        /// Removes the directory row and its child rows, then clears references to the identifier
        /// in other tables through Utility.DelFKey; the parent becomes the selection for the
        /// reload.
        /// </summary>
        private void cmpCMDelete_Click(object sender, EventArgs e) {
            if (cmpCMDelete.Enabled == false) return;
            if (!Msg.AskIsYes(this, Application.ProductName, "Are you sure you want to delete the selected directory and all its children and components?")) return;
            ObjDir o = AutoCreateDir(SelectedDir);
            if (o == null) return;
            DataRow dr = Utility.CurrentProject.Tables["Directory"].Select("Directory='" + o.Identifier + "'")[0];
            Utility.CurrentProject.Tables["Directory"].Rows.Remove(dr);
            DirEditor.RemoveRowChildren(o.Identifier);
            Utility.DelFKey(Utility.CurrentProject, "Directory", o.Identifier);
            SelectedDir = o.Parent;
            SaveData();
            LoadData();
        }

        /// <summary>
        /// Only starts the inline edit; the rename itself happens in ctlTreeView_AfterLabelEdit.
        /// The Enabled check also covers the F2 shortcut.
        /// </summary>
        private void cmpCMRename_Click(object sender, EventArgs e) {
            if (cmpCMRename.Enabled == false) return;
            if (ctlTreeView.SelectedNode == null) return;
            ctlTreeView.SelectedNode.BeginEdit();
        }

        private void ctlTreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e) {
            // Only nodes with image 1 accept a new label; every other node has the edit cancelled.
            if (e.Node.ImageIndex != 1) {
                e.CancelEdit = true;
                return;
            }
            // WinForms passes a null Label when the user cancels the edit or leaves the text
            // unchanged, so nothing is saved then.
            if (e.Label != null && e.Label.Length > 0 && !e.CancelEdit) {
                ObjDir o = AutoCreateDir(SelectedDir);
                if (o == null) return;
                o.Identifier = e.Label;
                try {
                    // Saved under the old identifier held in SelectedDir while the object carries
                    // the new one; SelectedDir then follows the new name.
                    DirEditor.SaveDir(SelectedDir, o);
                    SelectedDir = o.Identifier;
                    SaveData();
                } catch (Exception ex) {
                    // otherwise, an error occurs.
                    e.CancelEdit = true;
                    Utility.MainForm.HandleException(ex);
                    InitializeNoTree();
                    return;
                }
                // A label found in Utility.SpecialFolders gets image 2, which AfterSelect treats
                // as deletable but not renamable.
                if (Utility.SpecialFolders.Contains(e.Label)) {
                    e.Node.ImageIndex = 2;
                    e.Node.SelectedImageIndex = 2;
                } else {
                    e.Node.ImageIndex = 1;
                    e.Node.SelectedImageIndex = 1;
                }
                // The node text is set explicitly because it serves as the identifier for later
                // selections.
                e.Node.Text = e.Label;
                InitializeNoTree();
            }
        }

        private void cmpCMCmpbrowser_Click(object sender, EventArgs e) {
            // Selects a fixed position in the host's project explorer: the second child of the
            // first root node.
            mainForm.ProjectExplorer.SelectedNode = mainForm.ProjectExplorer.Nodes[0].Nodes[1];
        }

        /// <summary>
        /// The modal directory editor opens on the current directory, and the data are saved and
        /// reloaded only when it reports a change.
        /// </summary>
        private void cmpCMDiredit_Click(object sender, EventArgs e) {
            DirEditor f = new DirEditor();
            if (SelectedDir != null)
                f.SelectedDir = SelectedDir;
            f.ShowDialog(mainForm.FormObject);
            if (f.modified) {
                SaveData();
                LoadData();
            }
        }

        /// <summary>
        /// Same restart scan as the folder names. With Shortcut1 and Shortcut3 present: Shortcut1
        /// matches, i becomes 2, the rescan finds no Shortcut2, and the result is Shortcut2. With
        /// no rows the loop body never runs, so the initial "Shortcut1" is returned.
        /// </summary>
        private string CreateShortcutID() {
            int i = 1;
            string id = "Shortcut" + i;
            bool d = false;
            do {
                d = false;
                foreach (DataRow dr in project.Tables["Shortcut"].Rows) {
                    id = "Shortcut" + i.ToString();
                    if (dr["Shortcut"].ToString().Equals(id)) {
                        d = true;
                        i++;
                        break;
                    }
                }
            } while (d == true);
            return id;
        }

        private void cmpCMAddshortcut_Click(object sender, EventArgs e) {
            string id = CreateShortcutID();

            // determine new shortcut title
            string title_root = "New Shortcut ";
            int title_order = 1;
            string title = title_root + title_order;
            bool found = true;
            while (found) {
                found = false;
                foreach(ListViewItem lvi in ctlListView.Items) {
                    if(lvi.Text.ToLower().Equals(title.ToLower())) {
                        title_order++;
                        title = title_root + title_order;
                        found = true;
                        break;
                    }
                }
            }

            // With a Feature table, component and target come from the first FeatureComponents
            // row, and the target is a feature key that ctlListView_SelectedIndexChanged marks as
            // advertised. Without one, the first Component row is used and the target is the empty
            // Guid in braced upper-case form.
            if (project.Tables.Contains("Feature")) {
                project.Tables["Shortcut"].Rows.Add(new object[] {
                                                                      id,                                   // Shortcut
                                                                      SelectedDir,                          // Directory_
                                                                      Utility.GetFieldFromString(Utility.NewString(Utility.FormatFilenameNoPath(title))),            // Name
                                                                      project.Tables["FeatureComponents"].Rows[0]["Component_"].ToString(),   // Component_
                                                                      project.Tables["FeatureComponents"].Rows[0]["Feature_"].ToString(),     // Target
                                                                      null,
                                                                      null,
                                                                      null,
                                                                      null,
                                                                      null,
                                                                      1,
                                                                      null
                                                                  });
            } else {
                project.Tables["Shortcut"].Rows.Add(new object[] {
                                                                      id,                                   // Shortcut
                                                                      SelectedDir,                          // Directory_
                                                                      Utility.GetFieldFromString(Utility.NewString(Utility.FormatFilenameNoPath(title))),            // Name
                                                                      project.Tables["Component"].Rows[0]["Component"].ToString(),   // Component_
                                                                      Guid.Empty.ToString("B").ToUpper(),     // Target - advertised
                                                                      null,
                                                                      null,
                                                                      null,
                                                                      null,
                                                                      null,
                                                                      1,
                                                                      null
                                                                  });
            }
            // InitializeNoTree refills the list from the DataSet, which shows the new row without
            // rebuilding the tree.
            SaveData();
            InitializeNoTree();
        }
      
        /// <summary>
        /// Writes grid edits back to the DataSet. A directory edit may change its identifier, so
        /// SelectedDir follows it before the final LoadData. On failure the views are reloaded to
        /// drop the grid's unsaved state, and the exception is rethrown to the caller.
        /// </summary>
        private void ctlPropertyGrid_PropertyValueChanged(Object s, PropertyValueChangedEventArgs e) {
            try {
                if (ctlPropertyGrid.SelectedObject is ObjDir) {
                    DirEditor.SaveDir(SelectedDir, (ObjDir)ctlPropertyGrid.SelectedObject);
                    SelectedDir = ((ObjDir)ctlPropertyGrid.SelectedObject).Identifier;
                    SaveData();
                } else {
                    // The edited shortcut belongs to the first selected list item; the grid shows
                    // an ObjShortcut only when exactly one item is selected.
                    DataRow dr = (DataRow)ctlListView.SelectedItems[0].Tag;
                    ObjShortcut o = (ObjShortcut)ctlPropertyGrid.SelectedObject;
                    SelShortcut = o.ID;
                    LocalizableString lstr = new LocalizableString("");
                    lstr.ID = o.FileName.ID;
                    lstr.Text = Utility.FormatFilenameNoPath(o.FileName.Text);
                    // With a string ID, the default-language text is updated and Name stores the
                    // field reference; without one, Name stores the plain text.
                    if (lstr.ID != null) Utility.SetString(lstr.ID, Utility.GetDefaultLCID(), lstr.Text);
                    dr["Name"] = (lstr.ID == null) ? lstr.Text : Utility.GetFieldFromString(lstr);
                    dr["Arguments"] = o.Arguments;
                    dr["Component_"] = o.Component;
                    dr["Description"] = Utility.GetFieldFromString(o.Description);
                    dr["Directory_"] = o.Directory;
                    // Cleared first, then stored only when positive: a Hotkey of 0 becomes DBNull,
                    // while 65 is stored as 65.
                    dr["Hotkey"] = System.DBNull.Value;
                    if (o.Hotkey > 0)
                        dr["Hotkey"] = o.Hotkey;
                    dr["Icon_"] = (o.Icon);
                    dr["IconIndex"] = o.IconIndex;
                    dr["ShowCmd"] = (int) o.Run;
                    dr["Target"] = o.Target;
                    dr["WkDir"] = o.WorkingDir;

                    SaveData();
                    InitializeNoTree();
                    // Returns early so the tree is not rebuilt after a shortcut edit;
                    // InitializeNoTree only refreshes the list and the grid.
                    return;
                }
            } catch (Exception ex) {
                LoadData();
                throw ex;
            }
            LoadData();
        }

        private void ctlListView_KeyUp(object sender, KeyEventArgs e) {
            // Same key rule as the tree: Shift+F10 or the Apps key opens the file menu at the
            // top-left corner.
            if (e.Shift && e.KeyCode.Equals(Keys.F10) || e.KeyCode.Equals(Keys.Apps)) {
                cmpFileContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
                cmpFileContextMenu.Show(sender as System.Windows.Forms.Control, new System.Drawing.Point(0, 0));
            }
        }

        private void ctlListView_MouseUp(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Right) {
                cmpFileContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
                cmpFileContextMenu.Show(sender as System.Windows.Forms.Control, new System.Drawing.Point(e.X, e.Y));
            }
        }

        private void cmpCMRefresh_Click(object sender, EventArgs e) {
            // Rerunning AfterSelect clears and refills the list from the DataSet for the current
            // node.
            ctlTreeView_AfterSelect(ctlTreeView, new TreeViewEventArgs(ctlTreeView.SelectedNode));
        }

        /// <summary>
        /// The Enabled check also covers the Del shortcut. Delete only marks each row;
        /// AcceptChanges on the Shortcut table then removes the marked rows from it.
        /// </summary>
        private void cmpCMDelshortcut_Click(object sender, EventArgs e) {
            if (cmpCMDelshortcut.Enabled == false) return;
            if (false == Msg.AskIsYes(this, Application.ProductName, "Are you sure you want to delete all selected shortcuts?"))
                return;
            foreach (ListViewItem lvi in ctlListView.SelectedItems) {
                DataRow dr = (DataRow)lvi.Tag;
                dr.Delete();
            }
            project.Tables["Shortcut"].AcceptChanges();
            SaveData();
            InitializeNoTree();
        }

        /// <summary>
        /// The grid first falls back to the directory (or to nothing for the root), then shows a
        /// shortcut only when exactly one item is selected; several selected items just enable
        /// Delete.
        /// </summary>
        private void ctlListView_SelectedIndexChanged(object sender, EventArgs e) {
            SelShortcut = null;
            if (ctlTreeView.SelectedNode != null) {
                if (ctlTreeView.SelectedNode.Text.Equals("Target Machine")) {
                    ctlPropertyGrid.SelectedObject = null;
                } else {
                    ctlPropertyGrid.SelectedObject = DirEditor.CreateDir(SelectedDir);
                }
            } else {
                ctlPropertyGrid.SelectedObject = null;
            }
            if (ctlListView.SelectedItems != null && ctlListView.SelectedItems.Count > 0) {
                cmpCMDelshortcut.Enabled = true;
                if (ctlListView.SelectedItems.Count == 1) {
                    DataRow dr = (DataRow)ctlListView.SelectedItems[0].Tag;
                    ObjShortcut o = new ObjShortcut();
                    DataRow[] x;
                    if (project.Tables.Contains("Feature")) {
                        // A target naming an existing feature marks the shortcut as advertised;
                        // quotes are doubled for the filter expression.
                        x = project.Tables["Feature"].Select("Feature='" + dr["Target"].ToString().Replace("'", "''") + "'");
                        if (x != null && x.Length > 0) {
                            o._advertised = true;
                        }
                    } else {
                        try{
                            // Without a Feature table, an empty-Guid target means advertised; a
                            // non-Guid target such as a file path makes the constructor throw, and
                            // the shortcut stays unadvertised.
                            if(new Guid(dr["Target"].ToString()).Equals(Guid.Empty)) {
                                o._advertised = true;
                            }
                        }catch (Exception){}
                    }
                    
                    // Optional columns are read inside try blocks, so a failed read or parse
                    // leaves the ObjShortcut default: a DBNull Hotkey gives "", int.Parse throws,
                    // and Hotkey keeps its default.
                    try {
                        o.Arguments = dr["Arguments"].ToString();
                    } catch (Exception) { }
                    o.Component = (dr["Component_"].ToString());
                    try {
                        o.Description = new LocalizableString(dr["Description"].ToString());
                    } catch (Exception) { }
                    o.Directory = (dr["Directory_"].ToString());
                    LocalizableString ls = new LocalizableString(dr["Name"].ToString());
                    ls.Text = Utility.GetSimpleFilename(ls.Text);
                    o.FileName = ls;
                    try {
                        o.Hotkey = int.Parse(dr["Hotkey"].ToString());
                    } catch (Exception) { }
                    try {
                        o.Icon = (dr["Icon_"].ToString());
                    } catch (Exception) { }
                    try {
                        o.IconIndex = int.Parse(dr["IconIndex"].ToString());
                    } catch (Exception) { }
                    o.ID = (dr["Shortcut"].ToString());
                    try {
                        o.Run = (ShowWindow)int.Parse(dr["ShowCmd"].ToString());
                    } catch (Exception) { }
                    o._target = (dr["Target"].ToString());
                    try {
                        o.WorkingDir = (dr["WkDir"].ToString());
                    } catch (Exception) { }

                    ctlPropertyGrid.SelectedObject = o;
                    SelShortcut = o.ID;
                }
            } else {
                cmpCMDelshortcut.Enabled = false;
            }
            // Restores the grid row remembered by SaveData; any exception, such as an item
            // belonging to an earlier object, is ignored.
            if (ctlPropertyGrid.SelectedGridItem != null) {
                try {
                    ctlPropertyGrid.SelectedGridItem = (GridItem)propertyGridSel;
                } catch (Exception) { }
            }
        }

        /// <summary>
        /// The focused pane supplies the host's edit menu; detaching first keeps only one context
        /// menu attached at a time.
        /// </summary>
        private void ctlTreeView_Enter(object sender, EventArgs e) {
            Utility.DetachEditMenus(mainForm);
            Utility.AttachEditMenu(mainForm, cmpTreeContextMenu);
        }

        private void ctlTreeView_Leave(object sender, EventArgs e) {
            Utility.DetachEditMenus(mainForm);
        }

        private void ctlListView_Enter(object sender, EventArgs e) {
            Utility.DetachEditMenus(mainForm);
            Utility.AttachEditMenu(mainForm, cmpFileContextMenu);
        }

        private void ctlListView_Leave(object sender, EventArgs e) {
            Utility.DetachEditMenus(mainForm);
        }

        /// <summary>
        /// Handles two drag payloads: a tree node moves a directory, and a ListViewItem array moves
        /// shortcuts. Drop coordinates arrive in screen space, so they are converted before the hit
        /// test.
        /// </summary>
        private void ctlTreeView_DragDrop(object sender, DragEventArgs e) {
            if (e.Data.GetDataPresent(typeof(TreeNode))) {
                TreeNode node = (TreeNode)e.Data.GetData(typeof(TreeNode));
                Point pt = new Point(e.X, e.Y);
                pt = ctlTreeView.PointToClient(pt);
                TreeNode targetNode = ctlTreeView.GetNodeAt(pt);
                ctlTreeView.SelectedNode = targetNode;
                if (targetNode != null && node != targetNode) {
                    ObjDir o = DirEditor.CreateDir(node.Text);
                    // The move is skipped when DirEditor.IsChild returns true for the target and
                    // the dragged identifier; a drop on the root goes to the branch below with
                    // parent TARGETDIR.
                    if (!targetNode.Text.Equals("Target Machine") && !DirEditor.IsChild(targetNode.Text, o.Identifier)) {
                        o.Parent = targetNode.Text;
                        try {
                            DirEditor.SaveDir(o.Identifier, o);
                            SelectedDir = o.Identifier;
                            SaveData();
                        } catch (Exception ex) {
                            Utility.MainForm.HandleException(ex);
                        }
                        LoadData();
                    } else if (targetNode.Text.Equals("Target Machine")) {
                        o.Parent = "TARGETDIR";
                        try {
                            DirEditor.SaveDir(o.Identifier, o);
                            SelectedDir = o.Identifier;
                            SaveData();
                        } catch (Exception ex) {
                            Utility.MainForm.HandleException(ex);
                        }
                        LoadData();
                    }
                }
            } else if (e.Data.GetDataPresent(typeof(ListViewItem[]))) {
                ListViewItem[] lvir = (ListViewItem[])e.Data.GetData(typeof(ListViewItem[]));
                Point pt = new Point(e.X, e.Y);
                pt = ctlTreeView.PointToClient(pt);
                TreeNode targetNode = ctlTreeView.GetNodeAt(pt);
                ctlTreeView.SelectedNode = targetNode;
                foreach (ListViewItem lvi in lvir) {
                    DataRow dr = (DataRow)lvi.Tag;
                    // Only rows whose directory actually changes are written; a drop on the root
                    // maps to TARGETDIR, and a drop on empty space leaves every row unchanged.
                    if (targetNode != null && !targetNode.Text.Equals(dr["Directory_"].ToString()) && !targetNode.Text.Equals("Target Machine"))
                        dr["Directory_"] = targetNode.Text;
                    else if (targetNode != null && targetNode.Text.Equals("Target Machine") && !dr["Directory_"].ToString().Equals("TARGETDIR"))
                        dr["Directory_"] = "TARGETDIR";
                }
                SaveData();
                LoadData();
            }
        }

        private void ctlTreeView_DragEnter(object sender, DragEventArgs e) {
            // Always offers Move, whatever the payload, so every drop reaches
            // ctlTreeView_DragDrop.
            e.Effect = DragDropEffects.Move;
        }

        private void ctlTreeView_DragLeave(object sender, EventArgs e) {
            // Clears the highlight left by DragOver when the drag exits the tree.
            ctlTreeView.SelectedNode = null;
        }

        /// <summary>
        /// Selects the node under the cursor as a drop highlight; each such change raises
        /// AfterSelect, so the list follows the hovered directory during the drag.
        /// </summary>
        private void ctlTreeView_DragOver(object sender, DragEventArgs e) {
            Point pt = new Point(e.X, e.Y);
            pt = ctlTreeView.PointToClient(pt);
            TreeNode node = ctlTreeView.GetNodeAt(pt);
            ctlTreeView.SelectedNode = node;
        }

        private void ctlTreeView_ItemDrag(object sender, ItemDragEventArgs e) {
            TreeNode node = ((TreeNode)(e.Item));
            // The root node cannot be dragged.
            if(!node.Text.Equals("Target Machine"))
                ctlTreeView.DoDragDrop(node, DragDropEffects.Move);
        }

        private void ctlListView_ItemDrag(object sender, ItemDragEventArgs e) {
            if ((sender as ListView).SelectedItems != null) {
                // Copies the selection into an array because ctlTreeView_DragDrop looks for a
                // ListViewItem[] payload.
                ListViewItem[] lst = new ListViewItem[(sender as ListView).SelectedItems.Count];
                int i = 0;
                foreach (ListViewItem lvi in (sender as ListView).SelectedItems) {
                    lst[i] = lvi;
                    i++;
                }
                (sender as ListView).DoDragDrop(lst, DragDropEffects.Move);
            }
        }
        #endregion
    }
}
