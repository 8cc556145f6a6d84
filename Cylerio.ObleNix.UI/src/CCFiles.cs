/*
 * Shows the setup project's destination directories as a tree and lists the files installed into
 * the selected directory, editing the project DataSet's Directory, Component, File,
 * FeatureComponents, ASFileSrc and related tables in place. The host calls AssignMainForm and
 * AssignProject, then Attach, which hooks the shared property grid and calls LoadData; Detach
 * removes the menu and grid hooks again. SelectedDir, the Directory key of the current tree
 * selection, is the state most handlers share: tree selection sets it, ListFiles filters on it,
 * and add, rename and move handlers set it before LoadData so the rebuilt tree reselects it.
 * Editing handlers change rows, call SaveData to flag the project as changed, then call LoadData
 * to rebuild tree and list. New files arrive from the open dialog or by drag and drop, go through
 * GetUserOptions for the component choice, and are written by the Hashtable overload of AddFiles.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Data;
using System.IO;
using Cylerio.ObleNix.Converters;
using Cylerio.ObleNix.Plugins;
using Cylerio.ObleNix.Library;
using NETXP.Library;
using Utility = Cylerio.ObleNix.Library.Utility;
using StringCollection = System.Collections.Specialized.StringCollection;
using NETXP.Controls.Bars;
using NETXP.Win32;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Center control for browsing and editing the files of a setup project.
	/// </summary>
	public class CCFiles : System.Windows.Forms.UserControl, ICenterControl
	{
		private System.Windows.Forms.Panel ctlMainPanel;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.TreeView ctlTreeView;
		private System.Windows.Forms.Label ctlLabelMain;
		private System.Windows.Forms.ListView ctlListView;
		private System.Windows.Forms.Splitter ctlSplitter;
        private System.Windows.Forms.ColumnHeader cmpColFile;
        private System.Windows.Forms.ColumnHeader cmpColCmp;
        private System.Windows.Forms.ColumnHeader cmpColSize;
        private System.Windows.Forms.ColumnHeader cmpColMod;
        private System.Windows.Forms.ColumnHeader cmpColVer;
        private System.Windows.Forms.ImageList cmpImgListTV;
        private ImageList cmpImgListLV;
		private CommandContextMenu cmpTreeContextMenu;
		private CommandBarSeparatorItem cmpCMSep1;
		private CommandBarButtonItem cmpCMAddfolder;
		private CommandBarButtonItem cmpCMDelete;
		private CommandBarButtonItem cmpCMRename;
		private CommandBarSeparatorItem cmpCMSep2;
        private Cylerio.ObleNix.UI.FeatureFilter ctlFilter;
        /// <summary>
        /// Host form; supplies the property grid, command bar renderer, project explorer and the
        /// ProjectChanged notification, so AssignMainForm must run before Attach.
        /// </summary>
        private IMainForm mainForm;
		private CommandBarButtonItem cmpCMAddspecialfolder;
		private CommandBarButtonItem cmpCMAddfiles;
		/// <summary>
		/// Project data edited in place; every handler reads and writes its tables directly.
		/// </summary>
		private System.Data.DataSet project;
		private System.Windows.Forms.Panel ctlDirPanel;
		/// <summary>
		/// Directory key of the selected tree node, "TARGETDIR" for the Target Machine root, or
		/// null when nothing is selected; handlers set it before LoadData so the rebuilt tree
		/// reselects that directory.
		/// </summary>
		private string SelectedDir;
		/// <summary>
		/// Sorts the file list by clicked column using the comparer types given in the constructor.
		/// </summary>
		private ListViewSortManager lvs;
		private CommandBarButtonItem cmpCMDiredit;
		/// <summary>
		/// Property grid borrowed from the main form in Attach; it shows the ObjDir of the selected
		/// directory.
		/// </summary>
		private PropertyGrid ctlPropertyGrid;
		private CommandBarButtonItem cmpCMCmpbrowser;
		private System.Windows.Forms.OpenFileDialog cmpAddFilesDlg;
		private CommandContextMenu cmpFileContextMenu;
		private CommandBarButtonItem cmpCMDelfile;
		private CommandBarSeparatorItem cmpCMSep3;
		private CommandBarButtonItem cmpCMSetkey;
		private CommandBarButtonItem cmpCMClearkey;
		private CommandBarSeparatorItem cmpCMSep4;
		private CommandBarButtonItem cmpCMRefresh;
		private CommandBarSeparatorItem cmpCMSep5;
		private CommandBarButtonItem cmpCMProperties;
		private CommandBarButtonItem cmpCMGroupfiles;
		private CommandBarButtonItem cmpCMUngroupfile;
		private CommandBarSeparatorItem cmpCMSep6;
        /// <summary>
        /// Non-modal find dialog created once in the Load handler and reused; its Find button runs
        /// ctlBtnFind_Click.
        /// </summary>
        private FindFile ff;
        private CommandBarButtonItem cmpCMFindfile;
        private CommandBarSeparatorItem cmpCMSep7;
		private string baseDir;

		public CCFiles()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // The comparer types map to the list columns by position: File and Component compare
            // as case-insensitive text, Size as Int32, Modified as a date and Version as a
            // version.
            lvs = new ListViewSortManager(ctlListView, new Type[] { typeof(ListViewTextCaseInsensitiveSort), typeof(ListViewTextCaseInsensitiveSort), typeof(ListViewInt32Sort), typeof(ListViewDateSort), typeof(ListViewVersionSort) });
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Cylerio.ObleNix.UI.CCFiles));
            this.ctlMainPanel = new System.Windows.Forms.Panel();
            this.ctlListView = new System.Windows.Forms.ListView();
            this.cmpColFile = new System.Windows.Forms.ColumnHeader();
            this.cmpColCmp = new System.Windows.Forms.ColumnHeader();
            this.cmpColSize = new System.Windows.Forms.ColumnHeader();
            this.cmpColMod = new System.Windows.Forms.ColumnHeader();
            this.cmpColVer = new System.Windows.Forms.ColumnHeader();
            this.cmpImgListLV = new System.Windows.Forms.ImageList(this.components);
            this.ctlSplitter = new System.Windows.Forms.Splitter();
            this.ctlDirPanel = new System.Windows.Forms.Panel();
            this.ctlTreeView = new System.Windows.Forms.TreeView();
            this.cmpImgListTV = new System.Windows.Forms.ImageList(this.components);
            this.ctlLabelMain = new System.Windows.Forms.Label();
            this.ctlFilter = new Cylerio.ObleNix.UI.FeatureFilter();
            this.cmpTreeContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
            this.cmpCMAddspecialfolder = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMSep1 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
            this.cmpCMAddfolder = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMAddfiles = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMDelete = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMRename = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMSep2 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
            this.cmpCMDiredit = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMCmpbrowser = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpAddFilesDlg = new System.Windows.Forms.OpenFileDialog();
            this.cmpFileContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
            this.cmpCMDelfile = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMSep6 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
            this.cmpCMGroupfiles = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMUngroupfile = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMSep3 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
            this.cmpCMSetkey = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMClearkey = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMSep4 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
            this.cmpCMRefresh = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMSep5 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
            this.cmpCMProperties = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMFindfile = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMSep7 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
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
            this.ctlMainPanel.Location = new System.Drawing.Point(0, 0);
            this.ctlMainPanel.Name = "ctlMainPanel";
            this.ctlMainPanel.Size = new System.Drawing.Size(480, 376);
            this.ctlMainPanel.TabIndex = 1;
            // 
            // ctlListView
            // 
            this.ctlListView.AllowDrop = true;
            this.ctlListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.cmpColFile,
            this.cmpColCmp,
            this.cmpColSize,
            this.cmpColMod,
            this.cmpColVer});
            this.ctlListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlListView.HideSelection = false;
            this.ctlListView.LargeImageList = this.cmpImgListLV;
            this.ctlListView.Location = new System.Drawing.Point(203, 96);
            this.ctlListView.Name = "ctlListView";
            this.ctlListView.Size = new System.Drawing.Size(277, 280);
            this.ctlListView.SmallImageList = this.cmpImgListLV;
            this.ctlListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.ctlListView.TabIndex = 2;
            this.ctlListView.View = System.Windows.Forms.View.Details;
            this.ctlListView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.ctlListView_ItemDrag);
            this.ctlListView.SelectedIndexChanged += new System.EventHandler(this.ctlListView_SelectedIndexChanged);
            this.ctlListView.DragDrop += new System.Windows.Forms.DragEventHandler(this.ctlListView_DragDrop);
            this.ctlListView.DragEnter += new System.Windows.Forms.DragEventHandler(this.ctlListView_DragEnter);
            this.ctlListView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlListView_KeyUp);
            this.ctlListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlListView_MouseUp);
            this.ctlListView.Enter += new System.EventHandler(this.ctlListView_Enter);
            this.ctlListView.Leave += new System.EventHandler(this.ctlListView_Leave);
            this.ctlListView.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.ctlListView_GiveFeedback);
            // 
            // cmpColFile
            // 
            this.cmpColFile.Text = "File";
            // 
            // cmpColCmp
            // 
            this.cmpColCmp.Text = "Component";
            this.cmpColCmp.Width = 80;
            // 
            // cmpColSize
            // 
            this.cmpColSize.Text = "Size";
            this.cmpColSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.cmpColSize.Width = 80;
            // 
            // cmpColMod
            // 
            this.cmpColMod.Text = "Modified";
            this.cmpColMod.Width = 80;
            // 
            // cmpColVer
            // 
            this.cmpColVer.Text = "Version";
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
            this.ctlSplitter.Location = new System.Drawing.Point(200, 96);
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
            this.ctlDirPanel.Size = new System.Drawing.Size(200, 280);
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
            this.ctlTreeView.Size = new System.Drawing.Size(200, 280);
            this.ctlTreeView.TabIndex = 0;
            this.ctlTreeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.ctlTreeView_ItemDrag);
            this.ctlTreeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.ctlTreeView_AfterLabelEdit);
            this.ctlTreeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.ctlTreeView_DragDrop);
            this.ctlTreeView.DragEnter += new System.Windows.Forms.DragEventHandler(this.ctlTreeView_DragEnter);
            this.ctlTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ctlTreeView_AfterSelect);
            this.ctlTreeView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlTreeView_KeyUp);
            this.ctlTreeView.DragOver += new System.Windows.Forms.DragEventHandler(this.ctlTreeView_DragOver);
            this.ctlTreeView.DragLeave += new System.EventHandler(this.ctlTreeView_DragLeave);
            this.ctlTreeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlTreeView_MouseUp);
            this.ctlTreeView.Enter += new System.EventHandler(this.ctlTreeView_Enter);
            this.ctlTreeView.Leave += new System.EventHandler(this.ctlTreeView_Leave);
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
            this.ctlLabelMain.Text = "Select a folder from the tree and drag && drop files from Windows Explorer into t" +
                "he file list on the right, or right-click a folder and choose Add Files..., to a" +
                "dd files to the feature selected above. The tree view on the left lists director" +
                "ies on the destination machine. The file list on the right lists files to be ins" +
                "talled in the selected directory. Right-click the tree to create a new directory" +
                ".";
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
            // 
            // cmpTreeContextMenu
            // 
            this.cmpTreeContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
            this.cmpCMAddspecialfolder,
            this.cmpCMSep1,
            this.cmpCMFindfile,
            this.cmpCMSep7,
            this.cmpCMAddfolder,
            this.cmpCMAddfiles,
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
            this.cmpCMAddfolder.Text = "Add F&older";
            this.cmpCMAddfolder.Click += new System.EventHandler(this.cmpCMAddfolder_Click);
            // 
            // cmpCMAddfiles
            // 
            this.cmpCMAddfiles.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMAddfiles.Image")));
            this.cmpCMAddfiles.Shortcut = System.Windows.Forms.Shortcut.CtrlF;
            this.cmpCMAddfiles.Text = "Add F&iles...";
            this.cmpCMAddfiles.Click += new System.EventHandler(this.cmpCMAddfiles_Click);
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
            this.cmpCMDiredit.Text = "Directory &Editor...";
            this.cmpCMDiredit.Click += new System.EventHandler(this.cmpCMDiredit_Click);
            // 
            // cmpCMCmpbrowser
            // 
            this.cmpCMCmpbrowser.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMCmpbrowser.Image")));
            this.cmpCMCmpbrowser.Text = "Component &Browser...";
            this.cmpCMCmpbrowser.Click += new System.EventHandler(this.cmpCMCmpbrowser_Click);
            // 
            // cmpAddFilesDlg
            // 
            this.cmpAddFilesDlg.Filter = "All Files|*.*";
            this.cmpAddFilesDlg.Multiselect = true;
            this.cmpAddFilesDlg.RestoreDirectory = true;
            this.cmpAddFilesDlg.Title = "Browse For Files";
            // 
            // cmpFileContextMenu
            // 
            this.cmpFileContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
            this.cmpCMDelfile,
            this.cmpCMSep6,
            this.cmpCMGroupfiles,
            this.cmpCMUngroupfile,
            this.cmpCMSep3,
            this.cmpCMSetkey,
            this.cmpCMClearkey,
            this.cmpCMSep4,
            this.cmpCMRefresh,
            this.cmpCMSep5,
            this.cmpCMProperties});
            // 
            // cmpCMDelfile
            // 
            this.cmpCMDelfile.Enabled = false;
            this.cmpCMDelfile.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDelfile.Image")));
            this.cmpCMDelfile.Shortcut = System.Windows.Forms.Shortcut.Del;
            this.cmpCMDelfile.Text = "&Delete";
            this.cmpCMDelfile.Click += new System.EventHandler(this.cmpCMDelfile_Click);
            // 
            // cmpCMGroupfiles
            // 
            this.cmpCMGroupfiles.Enabled = false;
            this.cmpCMGroupfiles.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMGroupfiles.Image")));
            this.cmpCMGroupfiles.Text = "&Group Files";
            this.cmpCMGroupfiles.Click += new System.EventHandler(this.cmpCMGroupfiles_Click);
            // 
            // cmpCMUngroupfile
            // 
            this.cmpCMUngroupfile.Enabled = false;
            this.cmpCMUngroupfile.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMUngroupfile.Image")));
            this.cmpCMUngroupfile.Text = "&Ungroup File";
            this.cmpCMUngroupfile.Click += new System.EventHandler(this.cmpCMUngroupfile_Click);
            // 
            // cmpCMSetkey
            // 
            this.cmpCMSetkey.Enabled = false;
            this.cmpCMSetkey.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMSetkey.Image")));
            this.cmpCMSetkey.Text = "&Set Key File";
            this.cmpCMSetkey.Click += new System.EventHandler(this.cmpCMSetkey_Click);
            // 
            // cmpCMClearkey
            // 
            this.cmpCMClearkey.Enabled = false;
            this.cmpCMClearkey.Text = "&Clear Key File";
            this.cmpCMClearkey.Click += new System.EventHandler(this.cmpCMClearkey_Click);
            // 
            // cmpCMRefresh
            // 
            this.cmpCMRefresh.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMRefresh.Image")));
            this.cmpCMRefresh.Shortcut = System.Windows.Forms.Shortcut.F5;
            this.cmpCMRefresh.Text = "&Refresh List";
            this.cmpCMRefresh.Click += new System.EventHandler(this.cmpCMRefresh_Click);
            // 
            // cmpCMProperties
            // 
            this.cmpCMProperties.Enabled = false;
            this.cmpCMProperties.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMProperties.Image")));
            this.cmpCMProperties.Text = "&Properties";
            this.cmpCMProperties.Click += new System.EventHandler(this.cmpCMProperties_Click);
            // 
            // cmpCMFindfile
            // 
            this.cmpCMFindfile.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMFindfile.Image")));
            this.cmpCMFindfile.Text = "&Find File...";
            this.cmpCMFindfile.Click += new System.EventHandler(this.cmpCMFindfile_Click);
            // 
            // CCFiles
            // 
            this.Controls.Add(this.ctlMainPanel);
            this.Name = "CCFiles";
            this.Size = new System.Drawing.Size(480, 376);
            this.Load += new System.EventHandler(this.CCProdFeat_Load);
            this.ctlMainPanel.ResumeLayout(false);
            this.ctlDirPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		#region ICenterControl Members

		/// <summary>
		/// Must be called before Attach, which reads the property grid and renderer from this form.
		/// </summary>
		public void AssignMainForm(IMainForm m)
		{
			mainForm = m;
		}

		/// <summary>
		/// Stores the DataSet reference only; nothing is loaded until Attach calls LoadData.
		/// </summary>
		public void AssignProject(DataSet prj)
		{
			project = prj;
		}

		/// <summary>
		/// Adds the main form's Properties item to the tree menu, hooks the shared property grid
		/// and fills tree and list.
		/// </summary>
		public void Attach()
		{
			// Append menu items
			Utility.AddPropertiesItem(cmpTreeContextMenu, mainForm);
			// The grid has to be taken before LoadData, which clears its SelectedObject.
			ctlPropertyGrid = mainForm.PropertyGrid;
			ctlPropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
			// LoadData reads the feature filter and project, so mainForm and project must already
			// be assigned.
			LoadData();
		}

		/// <summary>
		/// Reverses Attach; the property grid stays owned by the main form, only the change handler
		/// is removed.
		/// </summary>
		public void Detach()
		{
			Utility.DelPropertiesItem(cmpTreeContextMenu);
			Utility.DetachEditMenus(mainForm);
			// Removing a newly built delegate works because delegates compare equal by target and
			// method, so this unhooks the one added in Attach.
			ctlPropertyGrid.PropertyValueChanged -= new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
		}
		#endregion

		#region Attach/Detach menu item

		/// <summary>
		/// Detach then Attach rebuilds the whole view and leaves exactly one grid subscription.
		/// </summary>
		public void RefreshContents()
		{
			Detach();
			Attach();
		}
		#endregion

		/// <summary>
		/// Runs once when the control loads, not on every Attach.
		/// </summary>
		private void CCProdFeat_Load(object sender, System.EventArgs e)
		{
			// Inserting at index 0 twice leaves Add Files first and the separator second; these
			// are the same item objects as in the tree menu, so both menus share Add Files and its
			// Enabled state.
			cmpFileContextMenu.Items.Insert(0, cmpCMSep1);
			cmpFileContextMenu.Items.Insert(0, cmpCMAddfiles);
            // The find dialog is shown later with Show, so it stays open while the user moves
            // through matches.
            ff = new FindFile();
            ff.ctlBtnFind.Click += new EventHandler(ctlBtnFind_Click);
		}

        /// <summary>
        /// Refreshes menus and the file list for the current tree node without rebuilding the tree.
        /// </summary>
        private void InitializeNoTree()
        {
            ctlPropertyGrid.SelectedObject = null;
            // Calling the AfterSelect handler directly recomputes SelectedDir, the enabled menu
            // items and the list for the current node.
            ctlTreeView_AfterSelect(ctlTreeView, new TreeViewEventArgs(ctlTreeView.SelectedNode, TreeViewAction.Unknown));
        }

		/// <summary>
		/// Rebuilds the directory tree from the project, restores the previous selection or falls
		/// back to TARGETDIR, and rebuilds the special folder submenu.
		/// </summary>
		private void LoadData()
		{
            // With no feature chosen, a DataSet named MSI4Data disables the whole control and
            // stops here; any other DataSet only disables the feature filter and goes on loading.
            if (ctlFilter.FeatureCombo.SelectedIndex < 0 && project.DataSetName.Equals("MSI4Data"))
            {
                Msg.Notify(this, Application.ProductName, "You cannot access the Files browser because you have not yet defined any features for the setup project.");
                this.Enabled = false;
                return;
            }
            else if (ctlFilter.FeatureCombo.SelectedIndex < 0)
            {
                // Only the filter is disabled; the rest of the control stays usable.
                ctlFilter.Enabled = false;
            }
            // Re-enables the control in case an earlier load disabled it.
            this.Enabled = true;

			//Initialize controls
			ctlPropertyGrid.SelectedObject = null;
			ctlTreeView.SelectedNode = null;
            // The tree is rebuilt from scratch, so every earlier TreeNode reference is stale after
            // this point.
            DirEditor.PrePopulate(ctlTreeView);
			// Directories are filled in below the first root node, starting from TARGETDIR.
			DirEditor.Populate("TARGETDIR", ctlTreeView.Nodes[0]);
			ctlTreeView.ExpandAll();
			// Select last selected folder, if one has been previously selected
			if (SelectedDir != null && SelectedDir.Length > 0)
			{
				// A directory no longer in the tree (deleted in the Directory Editor) selects
				// nothing here, and TARGETDIR is selected below.
				TreeNode foundnode = DirEditor.FindNode(SelectedDir, ctlTreeView.Nodes);
				if (foundnode != null)
				{
					foundnode.EnsureVisible();
					// Setting SelectedNode raises AfterSelect, which sets SelectedDir and refills
					// the file list; LoadData itself never calls ListFiles.
					ctlTreeView.SelectedNode = foundnode;
					ctlTreeView.Refresh();
				}
			}

			// Build special dirs add menu
			cmpCMAddspecialfolder.Items.Clear();
			// The submenu is cleared and rebuilt on every load; each item's text is the directory
			// identifier that addSpecialFolder reads back.
			foreach(string specdir in Utility.SpecialFolders)
			{
                // All items share one handler, which reads the identifier from the sender's Text.
                CommandBarButtonItem csi = new CommandBarButtonItem(specdir, new EventHandler(addSpecialFolder));
                csi.Image = cmpCMAddspecialfolder.Image;
				cmpCMAddspecialfolder.Items.Add(csi);
			}

			// Fall back to the target directory when nothing is selected
			if (ctlTreeView.SelectedNode == null)
			{
				// When no node is selected, TARGETDIR is chosen, and selecting its node lists its
				// files through AfterSelect.
				SelectedDir = "TARGETDIR";
				TreeNode targetnode = DirEditor.FindNode("TARGETDIR", ctlTreeView.Nodes);
				targetnode.EnsureVisible();
				ctlTreeView.SelectedNode = targetnode;
				ctlTreeView.Refresh();
			}
		}

		/// <summary>
		/// Rows are already changed in the DataSet; this only tells the main form the project has
		/// changed.
		/// </summary>
		private void SaveData()
		{
			mainForm.ProjectChanged();
		}

		private void ctlTreeView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Shift+F10 or the Applications key opens the menu at the control's top-left corner,
			// since no mouse position is available.
			if ((e.Shift && e.KeyCode.Equals(Keys.F10)) || e.KeyCode.Equals(Keys.Apps))
			{
				// The renderer is copied from the main form each time the menu is shown.
				cmpTreeContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpTreeContextMenu.Show(sender as Control, new Point(0, 0));
			}
		}

		/// <summary>
		/// A right click first moves the selection to the node under the pointer, so the menu's
		/// commands act on that node.
		/// </summary>
		private void ctlTreeView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				TreeNode oldNode = ctlTreeView.SelectedNode;
				// GetNodeAt returns null over empty space, which leaves nothing selected and
				// disables the folder commands.
				ctlTreeView.SelectedNode = ctlTreeView.GetNodeAt( e.X, e.Y );
				if (oldNode != ctlTreeView.SelectedNode)
				{
					ctlTreeView_AfterSelect(ctlTreeView, new TreeViewEventArgs(ctlTreeView.SelectedNode));
				}
				cmpTreeContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpTreeContextMenu.Show(sender as Control, new Point(e.X, e.Y));
			}
		}

		/// <summary>
		/// Adds one list row for each File row of each Component whose Directory_ is SelectedDir;
		/// callers clear the list first.
		/// </summary>
		private void ListFiles()
		{
			// Utility.RefreshFiles is called on the project before any file rows are read.
			Utility.RefreshFiles(project);
			ctlListView.BeginUpdate();
			// Files are reached through their components; a directory whose components have no
			// files lists nothing.
			DataRow[] cmpRows = project.Tables["Component"].Select("Directory_='" + SelectedDir + "'");
			foreach (DataRow row in cmpRows)
			{
				DataRow[] filerows = project.Tables["File"].Select("Component_='" + row["Component"].ToString() + "'");
				foreach (DataRow fr in filerows)
				{
					string version = null;
					// Source path and Modified date come from ASFileSrc; projects without that
					// table leave the Modified column empty.
					if (project.Tables.Contains("ASFileSrc"))
					{
						DataRow[] r = project.Tables["ASFileSrc"].Select("File_='" + fr["File"].ToString() + "'");
						if (r != null && r.Length > 0)
						{
							DataRow rf = r[0];
							string path = "";
							// The source path is the ASPathVar Value followed directly by the
							// ASFileSrc Name, with no separator added; a Value ending in a
							// backslash and a Name "a.dll" give the full file path.
							DataRow[] rvl = project.Tables["ASPathVar"].Select("ASPathVar='" + rf["ASPathVar_"].ToString() + "'");
							if (rvl != null && rvl.Length > 0)
							{
								path = rvl[0]["Value"].ToString();
								path += rf["Name"].ToString();

								try
								{
									// Any failure reading the source file's time leaves the
									// Modified column empty instead of stopping the listing.
									DateTime dt = File.GetLastWriteTime(path);
									version = dt.ToShortDateString();
								}
								catch(Exception){}
							}
						}
					}

					string fileVer = null;
					try
					{
						// The Version column holds either a file version or a companion file
						// reference; the Properties and Set Key handlers tell them apart by
						// parsing it.
						fileVer = fr["Version"].ToString();
					}
					catch(Exception){}

					bool key = false;
					try
					{
						// The file is the key when its File key equals its component's KeyPath; a
						// missing column or null leaves key false.
						if (row["KeyPath"].ToString().Equals(fr["File"].ToString()))
						{
							key = true;
						}
					}
					catch(Exception){}

					// Column order must match the headers and the sort types given in the
					// constructor: name, component, size, modified date, version.
					string[] subitems = {Utility.GetSimpleFilename(fr["FileName"].ToString()), fr["Component_"].ToString(), fr["FileSize"].ToString(), version, fileVer};
					ListViewItem li = new ListViewItem(subitems);
					// The Tag holds the File table key; delete, properties, key and drag handlers
					// look rows up with it.
					li.Tag = fr["File"].ToString();
					// Image 1 marks the component's key file and 0 any other file;
					// SelectedIndexChanged reads this to choose between Set Key and Clear Key.
					li.ImageIndex = key ? 1 : 0;
					ctlListView.Items.Add(li);
				}
			}
			ctlListView.EndUpdate();
		}

		/// <summary>
		/// Turns the new tree selection into SelectedDir, enables the folder commands that fit the
		/// node, and relists its files.
		/// </summary>
		private void ctlTreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if (ctlTreeView.SelectedNode != null)
			{
				cmpCMAddfiles.Enabled = true;
				cmpCMAddfolder.Enabled = true;
				cmpCMAddspecialfolder.Enabled = true;
				ctlListView.Items.Clear();

				// The root node's text is not a Directory key, so it maps to TARGETDIR, shows
				// nothing in the grid and can't be deleted or renamed.
				if (ctlTreeView.SelectedNode.Text.Equals("Target Machine"))
				{
					SelectedDir = "TARGETDIR";
					ctlPropertyGrid.SelectedObject = null;
					cmpCMDelete.Enabled = false;
					cmpCMRename.Enabled = false;
				}
				else
				{
					// Node text is used as the Directory key, so the tree must show identifiers
					// rather than target names.
					SelectedDir = ctlTreeView.SelectedNode.Text;
					ctlPropertyGrid.SelectedObject = DirEditor.CreateDir(SelectedDir);
					// Image 3 nodes allow neither delete nor rename; image 2 nodes can be deleted
					// but not renamed; image 1 nodes allow both.
					if (ctlTreeView.SelectedNode.ImageIndex != 3)
					{
						// A directory with a read-only descendant can be neither deleted nor
						// renamed, whatever its own icon.
						if (!DirEditor.HasReadonlyChild(ctlTreeView.SelectedNode))
						{
							cmpCMDelete.Enabled = true;
							if (ctlTreeView.SelectedNode.ImageIndex != 2)
							{
								cmpCMRename.Enabled = true;
							}
							else
							{
								cmpCMRename.Enabled = false;
							}
						}
						else
						{
							cmpCMDelete.Enabled = false;
							cmpCMRename.Enabled = false;
						}
					}
					else
					{
						cmpCMDelete.Enabled = false;
						cmpCMRename.Enabled = false;
					}
				}

				// Each selection reads the file rows again.
				ListFiles();
			}
			else
			{
				// With nothing selected every folder command is disabled and the list is emptied.
				SelectedDir = null;
				ctlPropertyGrid.SelectedObject = null;
				cmpCMDelete.Enabled = false;
				cmpCMRename.Enabled = false;
				cmpCMAddfiles.Enabled = false;
				cmpCMAddfolder.Enabled = false;
				cmpCMAddspecialfolder.Enabled = false;
				ctlListView.Items.Clear();
			}
			
		}

		/// <summary>
		/// Adds the special folder named by the clicked item under SelectedDir, then reloads.
		/// </summary>
		private void addSpecialFolder(object sender, EventArgs e)
		{
			CommandBarButtonItem sdi = (CommandBarButtonItem)sender;
			try
			{
				ObjDir od = new ObjDir();
				od.Identifier = sdi.Text;
                // A duplicate identifier throws, the catch below shows it as a warning, and
                // nothing is added.
                if (Utility.CurrentProject.Tables["Directory"].Select("Directory='" + od.Identifier + "'") != null && Utility.CurrentProject.Tables["Directory"].Select("Directory='" + od.Identifier + "'").Length > 0)
                {
					throw new ApplicationException("The directory already exists.");
				}

				// Its source name comes from Utility.GetSpecialDirName and its target name is left
				// null.
				od.Parent = SelectedDir;
				od.SourceName = Utility.GetSpecialDirName(od.Identifier);
				od.TargetName = null;

                // The row is added with placeholder columns first; DirEditor.SaveDir then writes
                // the ObjDir values into it by identifier.
                Utility.CurrentProject.Tables["Directory"].Rows.Add(new object[] { od.Identifier, od.Parent, "." });
                DirEditor.SaveDir(od.Identifier, od);
				SaveData();
			}
			catch(Exception ex)
			{
				Utility.MainForm.HandleException(ex, ErrorLevel.Warning);
			}
			// LoadData runs whether or not the add succeeded.
			LoadData();
		}

		/// <summary>
		/// Creates a child of SelectedDir named NewDirectoryN with target "New Folder N" and
		/// selects it.
		/// </summary>
		private void cmpCMAddfolder_Click(object sender, System.EventArgs e)
		{
			// Does nothing while the item is disabled, so the Ins shortcut can't add a folder when
			// no directory is selected.
			if(cmpCMAddfolder.Enabled)
			{
				try
				{
					ObjDir od = new ObjDir();

					// Determine appropriate new dir name
					int iDirName = 1;
					// Finds the first free number: with NewDirectory1 and NewDirectory2 taken, the
					// scan hits 1 and moves to 2, rescans and hits 2, moves to 3, finds no match
					// and uses NewDirectory3.
					bool found;
					do
					{
						found = false;
                        foreach (DataRow row in Utility.CurrentProject.Tables["Directory"].Rows)
						{
							if (row["Directory"].ToString().Equals("NewDirectory" + iDirName.ToString()))
							{
								// If the dir name exists, retry
								found = true;
								iDirName++;
								break;
							}
						}
					}
					while (found);
					string dirID = "NewDirectory" + iDirName.ToString();
					od.Identifier = dirID;
					od.Parent = SelectedDir;
					od.TargetName = "New Folder " + iDirName.ToString();
					od.SourceName = od.TargetName;

                    Utility.CurrentProject.Tables["Directory"].Rows.Add(new object[] { od.Identifier, od.Parent, "." });
					DirEditor.SaveDir(od.Identifier, od);
					SaveData();
					// Setting SelectedDir before LoadData makes the reload select the new folder;
					// after a failure it stays on the old one.
					SelectedDir = od.Identifier;
				}
				catch(Exception ex)
				{
					Utility.MainForm.HandleException(ex, ErrorLevel.Warning);
				}
				LoadData();
			}
		}

		/// <summary>
		/// Returns null for TARGETDIR in any letter case, so callers leave the root untouched; any
		/// other key gets its ObjDir from DirEditor.
		/// </summary>
		private ObjDir AutoCreateDir(string dir)
		{
			if (dir.ToLower().Equals("targetdir"))
			{
				return null;
			}
			else
			{
				return DirEditor.CreateDir(dir);
			}
		}

		/// <summary>
		/// Deletes the selected directory, its child directories and the rows that point to it,
		/// after confirmation.
		/// </summary>
		private void cmpCMDelete_Click(object sender, System.EventArgs e)
		{
			if(cmpCMDelete.Enabled)
			{
				// Delete this dir
				if(Msg.AskIsYes(this, Application.ProductName, "Are you sure you want to delete the selected directory and all its children and components?"))
				{
					// A null result means the root, and nothing is deleted.
					ObjDir od = AutoCreateDir(SelectedDir);
					if (od != null)
					{
						// Indexing [0] expects the Directory row to exist; a missing row throws
						// here.
						DataRow r = Utility.CurrentProject.Tables["Directory"].Select("Directory='" + od.Identifier + "'")[0];
						Utility.CurrentProject.Tables["Directory"].Rows.Remove(r);
                        // Child directories go through DirEditor.RemoveRowChildren and rows
                        // referring to the directory through Utility.DelFKey.
                        DirEditor.RemoveRowChildren(od.Identifier);
                        Utility.DelFKey(Utility.CurrentProject, "Directory", od.Identifier);
						
						//Refresh
						SelectedDir = od.Parent;
						// SelectedDir was set to the parent first, so the reload selects the
						// parent of the deleted folder.
						LoadData();
						SaveData();
					}
				}
			}
		}

		/// <summary>
		/// Starts in-place editing of the node label; the result is handled in
		/// ctlTreeView_AfterLabelEdit.
		/// </summary>
		private void cmpCMRename_Click(object sender, System.EventArgs e)
		{
			if(cmpCMRename.Enabled)
			{
				if (ctlTreeView.SelectedNode != null)
				{
					ctlTreeView.SelectedNode.BeginEdit();
				}
			}
		}

		/// <summary>
		/// Applies a new directory identifier typed into the tree; only the identifier changes, not
		/// the source or target names.
		/// </summary>
		private void ctlTreeView_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			// Update tree node as well
			if (e.Node.ImageIndex != 1)
			{
				// Only image 1 nodes, ordinary directories, may be renamed; any other edit is
				// cancelled.
				e.CancelEdit = true;
				return;
			}
			// Label is null when the user ends editing without a change, so nothing is saved.
			if (e.Label != null && e.Label.Length > 0 && !e.CancelEdit)
			{
				ObjDir od = AutoCreateDir(SelectedDir);
				if (od == null)
				{
					// Target
					return;
				}
				else
				{
					// The ObjDir keeps its other values; SaveDir gets the old key as SelectedDir
					// and finds the new one in Identifier.
					od.Identifier = e.Label;
					// Only save the directory ID
					try
					{
						// SaveDir can throw, for example on an identifier it refuses; the edit is
						// then cancelled and the tree keeps the old label.
						DirEditor.SaveDir(SelectedDir, od);
						SelectedDir = od.Identifier;
						SaveData();
					}
					catch (Exception ex)
					{
						// CancelEdit restores the old label before the warning is shown.
						e.CancelEdit = true;
						Utility.MainForm.HandleException(ex, ErrorLevel.Warning);
						InitializeNoTree();
						return;
					}

					// Update icon for special folders
					if (Utility.SpecialFolders.Contains(e.Label))
					{
						// A name that matches a special folder gets the image 2 icon, which also
						// blocks renaming it again.
						e.Node.ImageIndex = 2;
						e.Node.SelectedImageIndex = 2;
					}
					else
					{
						e.Node.ImageIndex = 1;
						e.Node.SelectedImageIndex = 1;
					}
					e.Node.Text = e.Label;
					// The new label is set by hand before the refresh, so the node's Text matches
					// SelectedDir.
					InitializeNoTree();
				}
			}
		}

		/// <summary>
		/// Jumps the main form's project explorer to the second child of its first root node.
		/// </summary>
		private void cmpCMCmpbrowser_Click(object sender, System.EventArgs e)
		{
			// Relies on that explorer node order; a different tree layout selects another page.
			mainForm.ProjectExplorer.SelectedNode = mainForm.ProjectExplorer.Nodes[0].Nodes[1];
		}

		/// <summary>
		/// Opens the Directory Editor modally, starting at the current directory when one is
		/// selected.
		/// </summary>
		private void cmpCMDiredit_Click(object sender, System.EventArgs e)
		{
			DirEditor f = new DirEditor();
			if (SelectedDir != null)
			{
				f.SelectedDir = SelectedDir;
			}
			f.ShowDialog(mainForm.FormObject);
			// Tree and list are reloaded only when the editor reports a change.
			if (f.modified)
			{
				SaveData();
				LoadData();
			}
		}

		/// <summary>
		/// Asks how the files in fileHT should be placed into components; returns false when the
		/// user cancels or the feature would exceed 800 components.
		/// </summary>
		private bool GetUserOptions(Hashtable fileHT, out string cmp, out bool newCmp, out bool sepCmp)
		{
			bool multidir;
			bool flat;
			// Check if files are from different folders
			DetermineProperties(fileHT, out multidir, out flat);
			// Outputs: cmp is an existing component name, newCmp asks for a new component, and
			// sepCmp asks for one component per file.
			cmp = null;
			newCmp = false;
			sepCmp = false;
			// With several files the third choice, one component per file, is enabled and
			// preselected.
			if (fileHT.Count > 1)
			{
				// Multiple files
				AddFiles af = new AddFiles();
				af.ctlRB3.Enabled = true;
				af.ctlRB3.Checked = true;
				// Files bound for several directories can use neither an existing component nor
				// one shared new component, so only the per-file choice is left.
				if (multidir)
				{
					af.ctlRB1.Enabled = false;
					af.ctlCmpList.Enabled = false;
					af.ctlRB2.Enabled = false;
				}
				// An existing component is offered only when all files go to SelectedDir itself.
				if (!flat)
				{
					af.ctlRB1.Enabled = false;
					af.ctlCmpList.Enabled = false;
				}
				if (af.ShowDialog(this) == DialogResult.OK)
				{
					if (af.ctlRB1.Checked)
					{
						cmp = af.ctlCmpList.SelectedItem.ToString();
					}
					else if (af.ctlRB2.Checked)
					{
						newCmp = true;
						sepCmp = false;
					}
					else
					{
						newCmp = true;
						sepCmp = true;
					}
				}
				else
				{
					return false;
				}
			}
			else
			{
				// One file
				AddFiles af = new AddFiles();
				// A single file never gets the per-file choice, since one new component for it
				// means the same.
				if (multidir)
				{
					af.ctlRB1.Enabled = false;
					af.ctlCmpList.Enabled = false;
				}
				if (!flat)
				{
					af.ctlRB1.Enabled = false;
					af.ctlCmpList.Enabled = false;
				}
				// For one file any choice other than an existing component means one new
				// component.
				if (af.ShowDialog(this) == DialogResult.OK)
				{
					if (af.ctlRB1.Checked)
					{
						cmp = af.ctlCmpList.SelectedItem.ToString();
					}
					else
					{
						newCmp = true;
						sepCmp = false;
					}
				}
				else
				{
					return false;
				}
			}


			// Check number of components in feature, limited to 800
			if (project.Tables.Contains("Feature"))
			{
				// The count is the FeatureComponents rows of the filter's feature, before the new
				// components are added.
				int total = 0;

				// An existing component adds nothing to the count, so only the new-component paths
				// are checked.
				DataRow[] cmpRows = project.Tables["FeatureComponents"].Select("Feature_='" + this.ctlFilter.Feature + "'");
				if (cmpRows != null)
				{
					total = cmpRows.Length;
				}

				// One new shared component adds one: with 799 components the total becomes 800 and
				// passes, with 800 it becomes 801 and fails.
				if (newCmp && !sepCmp)
				{
					total++;
					
					if (total > 800)
					{
                        Msg.Notify(this, Application.ProductName, "Cannot create new components. You can only have up to 800 components per feature.");
						return false;
					}
				}
				else if (newCmp)
				{
					// Separate components for separate files
					if (sepCmp)
					{
						// Separate components add one per file: 795 existing plus 6 files gives
						// 801, and the add is refused.
						total += fileHT.Count;
					
						if (total > 800)
						{
                            Msg.Notify(this, Application.ProductName, "Cannot create new components. You can only have up to 800 components per feature.");
							return false;
						}
					}
				}
			}
			return true;
		}
		
		// Given a hashtable of filenames and the folder they are destined for,
		// determine whether they span several folders and whether the only folder is the selected one
		private void DetermineProperties(Hashtable filesHT, out bool multidir, out bool flat)
		{
			// Check if files are from different folders
			StringCollection folders = new StringCollection();
			if (filesHT != null)
			{
				foreach (object key in filesHT.Keys)
				{
					string folder = filesHT[key].ToString();
					if (!folders.Contains(folder))
					{
						folders.Add(folder);
					}
				}
			}
			// Files from one dropped folder tree map to several directory keys, so multidir is
			// true; two files both bound for SelectedDir give multidir false and flat true; a null
			// or empty table gives both false.
			multidir = (folders.Count > 1);
			flat = (folders.Count == 1 && folders[0].Equals(SelectedDir));
		}

		/// <summary>
		/// Sends every given file to SelectedDir, then asks for component options and adds them.
		/// </summary>
		private void AddFiles(string[] files)
		{
			// Method 1: Use file_select folder's components
			// Method 2: Create a new single component
			// Method 3: Create separate components for each file

			Hashtable ht = new Hashtable();
			// Hashtable.Add throws on a repeated path.
			foreach (string file in files)
			{
				// The key is the source file path and the value is the destination Directory key,
				// the same layout AddPaths builds.
				ht.Add(file, SelectedDir);
			}
			string cmp;
			bool newCmp;
			bool sepCmp;
			// Nothing is added when the dialog is cancelled or the component limit is hit.
			if (GetUserOptions(ht, out cmp, out newCmp, out sepCmp))
			{
				AddFiles(ht, cmp, newCmp, sepCmp);
			}
		}

		/// <summary>
		/// Writes Component, FeatureComponents, File, ASFileSrc and, for .ttf files, Font rows for
		/// each file, following the choice made in GetUserOptions.
		/// </summary>
		private void AddFiles(Hashtable filesHT, string cmp, bool newCmp, bool sepCmp)
		{
			// An empty table returns at once without saving or reloading.
			if (filesHT.Count <= 0)
			{
				return;
			}

			// Only projects with an ASFileSrc table can take new files, since each file needs its
			// source row.
			if (!project.Tables.Contains("ASFileSrc"))
			{
                Msg.Notify(this, Application.ProductName, "Cannot add files to imported MSI packages.");
				return;
			}

			// The paths are copied into an array in Hashtable order, which is not the order the
			// user gave.
			string [] keys = new string[filesHT.Count];
			string [] files = new string[filesHT.Count];
			StringCollection folders = new StringCollection();
			if (filesHT != null)
			{
				foreach (object key in filesHT.Keys)
				{
					string folder = filesHT[key].ToString();
					if (!folders.Contains(folder))
					{
						folders.Add(folder);
					}
				}
			}

			// Files must be added to the same component (new or existing)
			int cnt = 0;
			// keys[i] is the destination directory of files[i].
			foreach (object file in filesHT.Keys)
			{
				string fol = filesHT[file].ToString();
				files[cnt] = file.ToString();
				keys[cnt] = fol;
				cnt++;
			}
			// Holds the new shared Component row, if one is made, so a single file can be set as
			// its key.
			DataRow r = null;

			if (newCmp && !sepCmp)
			{
				// Same first-free-number scan as for folders: with NewComponent1 taken the default
				// name is NewComponent2.
				int cID = 1;
				bool found = false;
				do
				{
					found = false;
					foreach (DataRow row in project.Tables["Component"].Rows)
					{
						if (row["Component"].ToString().Equals("NewComponent" + cID.ToString()))
						{
							// If the component exists, create another new one with different ID
							found = true;
							cID++;
							break;
						}
					}
				}
				while (found);

				string comp = "NewComponent" + cID.ToString();
				string fid = ctlFilter.Feature;

				// Multiple files, ask user what new component's name should be
				if (files.Length == 1)
				{
					// Create a new component based on the filename, set it as keypath
					comp = Utility.CreateCmpFileID(files[0]);
				}
				else
				{
					// For several files the user may rename the default; cancelling the dialog
					// keeps NewComponentN.
					NewCmpName newdlg = new NewCmpName();
					newdlg.ctlNameTxt.Text = comp;
					if (newdlg.ShowDialog(this) == DialogResult.OK)
					{
						comp = newdlg.ctlNameTxt.Text;
					}
				}
				// You need one guid per component
				API.GUID guid = new API.GUID();
				// UuidCreate fills a native GUID struct that is converted to System.Guid and
				// stored as uppercase text in braces, the "B" format.
				API.UuidCreate(ref guid);
				Guid nguid = new Guid(guid.Data1, guid.Data2, guid.Data3, guid.Data4);

				// The new component sits in the files' only destination, or in SelectedDir when
				// they span several.
				r = project.Tables["Component"].Rows.Add(new object[] {comp, nguid.ToString("B").ToUpper(), (folders.Count == 1 ? folders[0] : SelectedDir), 2}) ;

				// Add links for files
				if (project.Tables.Contains("Feature"))
				{
					// The new component joins the feature chosen in the filter, only when the
					// project has a Feature table.
					project.Tables["FeatureComponents"].Rows.Add(new object[] {fid, comp});
				}

				// Change param cmp to the id of this new component
				cmp = comp;
			}
			
			// Each file gets a File row, and its component comes from cmp, which this loop
			// reassigns when sepCmp is set.
			foreach (string file in files)
			{
				// Generate a unique id for the file
				string fileID = Utility.CreateFileID(file);

				// Separate mode makes one component per file, in that file's own destination
				// directory, with the file as its key.
				if (sepCmp)
				{
					// Treat as separate components, keypath each single file
					string cmpID = Utility.CreateCmpFileID(file);
					string fid = ctlFilter.Feature;

					// You need one guid per component
					API.GUID guid = new API.GUID();
					API.UuidCreate(ref guid);
					Guid nguid = new Guid(guid.Data1, guid.Data2, guid.Data3, guid.Data4);

                    // Positional values follow the Component column order that UngroupFile also
                    // fills: name, GUID, Directory_, Attributes, Condition, KeyPath.
                    project.Tables["Component"].Rows.Add(new object[] { cmpID, nguid.ToString("B").ToUpper(), filesHT[file].ToString(), 2, null, fileID });
					if (project.Tables.Contains("Feature"))
					{
						project.Tables["FeatureComponents"].Rows.Add(new object[] {fid, cmpID});
					}

					// The File row added below links to this per-file component.
					cmp = cmpID;
				}
				else if (files.Length == 1 && r != null)
				{
					// Set keypath
					r["KeyPath"] = fileID;
				}

				// Each file gets the sequence from Utility.GetMaxSequence, read again for every
				// file.
				int seq = Utility.GetMaxSequence();

				// Add file
                project.Tables["File"].Rows.Add(new object[] { fileID, cmp, Utility.FormatFilename(file, Utility.GetOtherFiles(fileID, filesHT[file].ToString(), project)), 0, null, null, 512, seq });

                // The source row keeps a path variable from Utility.AutoCreatePathVar and the bare
                // file name; ListFiles joins them back into the source path.
                project.Tables["ASFileSrc"].Rows.Add(new object[] { fileID, Utility.AutoCreatePathVar(file), Path.GetFileName(file) });

				// The check ignores case, so ".TTF" also adds a Font row.
				if (file.ToLower().EndsWith(".ttf"))
				{
					// Add a font reference
                    project.Tables["Font"].Rows.Add(new object[] { fileID });
				}
			}

			// Saved and reloaded once after all files, not once per file.
			SaveData();
			LoadData();
		}

		/// <summary>
		/// Files picked in the multi-select dialog all go to SelectedDir.
		/// </summary>
		private void cmpCMAddfiles_Click(object sender, System.EventArgs e)
		{
			if(cmpAddFilesDlg.ShowDialog(this) == DialogResult.OK)
			{
				AddFiles(cmpAddFilesDlg.FileNames);
			}
		}

		/// <summary>
		/// Writes the edited ObjDir back and follows an identifier change, so the reload keeps the
		/// same directory selected.
		/// </summary>
		private void ctlPropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			try
			{
				// SaveDir gets the old key, SelectedDir, while the object may already carry a new
				// Identifier.
				DirEditor.SaveDir(SelectedDir, (ObjDir)ctlPropertyGrid.SelectedObject);
				// Taking the identifier from the object keeps SelectedDir right after a rename in
				// the grid.
				SelectedDir = ((ObjDir)ctlPropertyGrid.SelectedObject).Identifier;
				SaveData();
			}
			catch (Exception ex)
			{
				Utility.MainForm.HandleException(ex, ErrorLevel.Warning);
			}
			// Reloads even when saving failed.
			LoadData();
		}

		private void ctlLaunchExplorer_Click(object sender, System.EventArgs e)
		{
			Process.Start(System.Environment.CurrentDirectory);
		}

		/// <summary>
		/// Keeps the system drag cursors during list drags.
		/// </summary>
		private void ctlListView_GiveFeedback(object sender, System.Windows.Forms.GiveFeedbackEventArgs e)
		{
			e.UseDefaultCursors = true;
		}

		/// <summary>
		/// The list accepts only Explorer file drops; internal item drags show the no-drop cursor
		/// here.
		/// </summary>
		private void ctlListView_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
				e.Effect = DragDropEffects.Copy;
	    	else
				e.Effect = DragDropEffects.None;
		}

		/// <summary>
		/// Walks dropped folders recursively, adding a Directory row per folder and mapping each
		/// file path to its folder's new Directory key.
		/// </summary>
		private void AddPaths(Hashtable paths, string[] files, string[] folders, string parent)
		{
			// File path is key, its destination is value
			foreach (string file in files)
			{
				// Files directly in this level go to parent, the Directory key of the folder that
				// holds them.
				paths.Add(file, parent);
			}

			foreach (string folder in folders)
			{
				// Folder path is value
				ObjDir od = new ObjDir();
				// Each subfolder gets a new ID from Utility.CreateDirID and becomes a child of
				// parent.
				string dirID = Utility.CreateDirID(folder);
				od.Identifier = dirID;
				od.Parent = parent;
				od.SourceName = Path.GetFileName(folder);
				od.TargetName = Path.GetFileName(folder);

                // Directory rows are written while scanning, before the user picks component
                // options.
                Utility.CurrentProject.Tables["Directory"].Rows.Add(new object[] { od.Identifier, od.Parent, "." });
				DirEditor.SaveDir(od.Identifier, od);

				// Directory.GetFiles and GetDirectories list only the immediate level; the
				// recursive call handles deeper ones.
				string[] dfiles = System.IO.Directory.GetFiles(folder);
				string[] dfolders = System.IO.Directory.GetDirectories(folder);

				// A dropped folder "a" holding x.txt and subfolder "b" with y.txt gives rows for a
				// and for b under a, with x.txt mapped to a's key and y.txt to b's.
				AddPaths(paths, dfiles, dfolders, dirID);
			}
		}

		/// <summary>
		/// Sorts dropped paths into files bound for SelectedDir and folders expanded through
		/// AddPaths, then adds the files with the chosen options.
		/// </summary>
		private void AddFilesAndFolders(string[] filesAndFolders)
		{
			Hashtable ht = new Hashtable();
			foreach (string fileOrFolder in filesAndFolders)
			{
				// The Directory attribute bit tells folders from files.
				if ((File.GetAttributes(fileOrFolder) & FileAttributes.Directory) ==
						FileAttributes.Directory)
				{
					// It is a directory, recursively add file and folder paths
					ObjDir od = new ObjDir();
					string dirID = Utility.CreateDirID(fileOrFolder);
					od.Identifier = dirID;
					od.Parent = SelectedDir;
					od.SourceName = Path.GetFileName(fileOrFolder);
					od.TargetName = Path.GetFileName(fileOrFolder);

                    Utility.CurrentProject.Tables["Directory"].Rows.Add(new object[] { od.Identifier, od.Parent, "." });
					DirEditor.SaveDir(od.Identifier, od);

					string[] files = System.IO.Directory.GetFiles(fileOrFolder);
					string[] folders = System.IO.Directory.GetDirectories(fileOrFolder);

					AddPaths(ht, files, folders, dirID);
				}
				else
				{
					// It is a file
					ht.Add(fileOrFolder, SelectedDir);
				}
			}
			string cmp;
			bool newCmp;
			bool sepCmp;
			// Dropping only empty folders adds directories but skips the component dialog, since
			// there are no files.
			if (ht.Count > 0 && GetUserOptions(ht, out cmp, out newCmp, out sepCmp))
			{
				AddFiles(ht, cmp, newCmp, sepCmp);
			}
		}

		/// <summary>
		/// Explorer files dropped on the list go into the selected directory.
		/// </summary>
		private void ctlListView_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				object data = (object)e.Data.GetData(DataFormats.FileDrop);
				string[] filenames = (string[])data;
				// The drop payload is an array of full paths.
				AddFilesAndFolders(filenames);
			}
		}

		/// <summary>
		/// Keyboard opening of the file menu, as for the tree.
		/// </summary>
		private void ctlListView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if ((e.Shift && e.KeyCode.Equals(Keys.F10)) || e.KeyCode.Equals(Keys.Apps))
			{
				cmpFileContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpFileContextMenu.Show(sender as Control, new Point(0, 0));
			}
		}

		/// <summary>
		/// Unlike the tree, a right click here keeps the current selection and opens the menu for
		/// it.
		/// </summary>
		private void ctlListView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				cmpFileContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpFileContextMenu.Show(sender as Control, new Point(e.X, e.Y));
			}
		}

		/// <summary>
		/// Shows the selected files' attributes, language, self-registration and companion file in
		/// one dialog and writes any accepted changes back to the File and SelfReg rows.
		/// </summary>
		private void cmpCMProperties_Click(object sender, System.EventArgs e)
		{
			// One ObjFile per selected item; the dialog edits them all at once.
			ObjFile[] selObj = new ObjFile[ctlListView.SelectedItems.Count];
			int cntr = 0;
			foreach (ListViewItem li in ctlListView.SelectedItems)
			{
				selObj[cntr] = new ObjFile();
				try
				{
					// See if version is a file version
					if (li.SubItems[4].Text != null && li.SubItems[4].Text.Length > 0)
					{
						Version fileVersion = new Version(li.SubItems[4].Text);
					}
				}
				catch(Exception)
				{
					// It's a companion file instead stored in the version col
					selObj[cntr].CompanionFile = li.SubItems[4].Text;
				}
				// The Tag is the File key, so this lookup finds the row even when the displayed
				// name is shortened.
				selObj[cntr].ID = li.Tag.ToString();
				
				// Fill data for this file
				DataRow rf = project.Tables["File"].Select("File='" + selObj[cntr].ID + "'")[0];
				// A SelfReg row for the file means it self-registers.
				DataRow[] rs = project.Tables["SelfReg"].Select("File_='" + selObj[cntr].ID + "'");
				if (rs.Length > 0)
				{
					selObj[cntr].SelfRegister = true;
				}
				selObj[cntr].Languages = rf["Language"].ToString();
				// Attributes that are missing or fail to parse count as 0, clearing all four
				// flags.
				int attr = 0;
				try
				{
					attr = int.Parse(rf["Attributes"].ToString());
				}
				catch (Exception){}
				// Bits 1, 2, 4 and 512 map to ReadOnly, Hidden, System and Vital; other bits
				// aren't shown.
				if ((attr & 1) == 1)
				{
					selObj[cntr].ReadOnly = true;
				}
				if ((attr & 2) == 2)
				{
					selObj[cntr].Hidden = true;
				}
				if ((attr & 4) == 4)
				{
					selObj[cntr].System = true;
				}
				if ((attr & 512) == 512)
				{
					selObj[cntr].Vital = true;
				}

				cntr++;
			}

			// Nothing is written unless the dialog returns OK.
			PropertiesFrm pf = new PropertiesFrm();
			// The array is cast to object[] so the grid edits every file together.
			pf.ctlPropertyGrid.SelectedObjects = (object[])selObj;
			if (pf.ShowDialog(this) == DialogResult.OK)
			{
				// Write back to DataSet
                foreach (ObjFile obj in selObj)
				{
					// Rows are found again by File key.
					DataRow rf = project.Tables["File"].Select("File='" + obj.ID + "'")[0];

					// Marks that the stored Version already parses as a file version, which the
					// dialog does not overwrite.
					bool oldIsVersion = false;
					// Check if this is supposed to be a keypath
					// Then remove the keypath
					try
					{
						// When the stored value doesn't parse, the exception skips the key check
						// below and goes straight to the catch.
						if (rf["Version"] != null && rf["Version"].ToString().Length > 0)
						{
							Version fileVersion = new Version(rf["Version"].ToString());
							oldIsVersion = true;
						}

						// Old version is not a companion file
						// Check if new version is a companion file, then remove keypath
						if (obj.CompanionFile != null && obj.CompanionFile.Length > 0)
						{
							// Remove keypath, since it is a version string
							DataRow cmp = project.Tables["Component"].Select("Component='" + rf["Component_"].ToString() + "'")[0];
							try
							{
								// A file holding a companion reference must not stay its
								// component's key, so a matching KeyPath is cleared.
								if (cmp["KeyPath"].ToString().Equals(obj.ID))
								{
									cmp["KeyPath"] = null;
								}
							}
							catch(Exception){}
						}
					}
					catch(Exception)
					{
						// The version exists but is not a FileVersion
					}
					// A stored file version is kept unless a companion file was entered; otherwise
					// Version takes the dialog's companion value, which may be empty.
					if (!oldIsVersion || (obj.CompanionFile != null && obj.CompanionFile.Length > 0))
					{
						rf["Version"] = obj.CompanionFile;
					}
					rf["Language"] = obj.Languages;

					// Only the four shown bits are cleared and set again; every other bit of
					// Attributes stays.
					int attr = 0;
					try
					{
						attr = int.Parse(rf["Attributes"].ToString());
					}
					catch (Exception){}
					// Each XOR runs only when the bit is set, so it clears it: 514 (512 plus 2)
					// becomes 0, and with only Vital checked ends as 512.
					if ((attr & 1) == 1)
					{
						attr ^= 1;
					}
					if ((attr & 2) == 2)
					{
						attr ^= 2;
					}
					if ((attr & 4) == 4)
					{
						attr ^= 4;
					}
					if ((attr & 512) == 512)
					{
						attr ^= 512;
					}

					if (obj.ReadOnly)
					{
						attr |= 1;
					}
					if (obj.Hidden)
					{
						attr |= 2;
					}
					if (obj.System)
					{
						attr |= 4;
					}
					if (obj.Vital)
					{
						attr |= 512;
					}
	
					// The value is stored as an int, whatever type the column held before.
					rf["Attributes"] = attr;
					
					// SelfReg needs exactly one row per self-registering file; the two branches
					// add or remove it only when the state changed.
					DataRow[] rs = project.Tables["SelfReg"].Select("File_='" + obj.ID + "'");
					if (rs.Length > 0 && !obj.SelfRegister)
					{
						// Delete only marks the row; AcceptChanges on the table then removes it.
						rs[0].Delete();
						project.Tables["SelfReg"].AcceptChanges();
					}
					else if (rs.Length <= 0 && obj.SelfRegister)
					{
                        // New SelfReg rows are given 1 as their second column.
                        project.Tables["SelfReg"].Rows.Add(new object[] { obj.ID, 1 });
					}
				}

				// Saved once after all selected files.
				SaveData();

				// Refresh
				LoadData();
			}
		}

		/// <summary>
		/// Lists the selected directory's files again without rebuilding the tree.
		/// </summary>
		private void cmpCMRefresh_Click(object sender, System.EventArgs e)
		{
			// AfterSelect clears the list and calls ListFiles, which runs Utility.RefreshFiles
			// first.
			ctlTreeView_AfterSelect(ctlTreeView, new TreeViewEventArgs(ctlTreeView.SelectedNode));
		}

		/// <summary>
		/// Clears the KeyPath of the selected file's component; the item is enabled only when one
		/// key file is selected.
		/// </summary>
		private void cmpCMClearkey_Click(object sender, System.EventArgs e)
		{
			// There should only be 1 item
			string fileID = ctlListView.SelectedItems[0].Tag.ToString();
			
			// Parent component of the selected file
			DataRow r = project.Tables["File"].Select("File='" + fileID + "'")[0];
			// The file row gives its component key, and that Component row holds the KeyPath.
			string cmpID = r["Component_"].ToString();
			r = project.Tables["Component"].Select("Component='" + cmpID + "'")[0];
			// After the reload the file shows the image 0 icon and Set Key becomes available.
			r["KeyPath"] = null;
			SaveData();
			LoadData();
		}

		/// <summary>
		/// Makes the single selected file its component's key, unless its Version column holds a
		/// companion reference.
		/// </summary>
		private void cmpCMSetkey_Click(object sender, System.EventArgs e)
		{
			// Check if versionstring is a file version, not a companion file
			try
			{
				// See if version is a file version
				if (ctlListView.SelectedItems[0].SubItems[4].Text != null && ctlListView.SelectedItems[0].SubItems[4].Text.Length > 0)
				{
					// Empty version text passes, so files without a version can still be key
					// files.
					Version fileVersion = new Version(ctlListView.SelectedItems[0].SubItems[4].Text);
				}
			}
			catch(Exception)
			{
                Msg.Notify(this, Application.ProductName, "Cannot set a companion file as key.");
				return;
			}

			// There should only be 1 item
			string fileID = ctlListView.SelectedItems[0].Tag.ToString();
			
			// Parent component of the selected file
			DataRow r = project.Tables["File"].Select("File='" + fileID + "'")[0];
			string cmpID = r["Component_"].ToString();
			r = project.Tables["Component"].Select("Component='" + cmpID + "'")[0];
			// Only one key per component exists, so any earlier key file of this component loses
			// its key icon after the reload.
			r["KeyPath"] = fileID;
			SaveData();
			LoadData();
		}

		// Check if component is referenced by any component-family table
		private bool IsCmpRefd(DataSet project, string keyTable, string keyValue)
		{
			// Get all the references to this table
			DataRow[] rv = project.Tables["_Validation"].Select("KeyTable='" + keyTable + "'");

			// _Validation rows whose KeyTable is keyTable name each table and column that refer to
			// it; a File.Component_ entry makes any remaining file keep its component.
			foreach (DataRow r in rv)
			{
				// Only tables in the project are searched.
				string sTable = r["Table"].ToString();
				string sColumn = r["Column"].ToString();

				// Check if this ref is to a valid table
				if (project.Tables.Contains(sTable) && !sTable.Equals("FeatureComponents"))
				{
					// Check if there are any entries to be deleted
					DataRow[] rd = project.Tables[sTable].Select(sColumn + "='" + keyValue + "'");
					// One referencing row is enough to return true.
					if (rd != null && rd.Length > 0)
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Deletes the selected files, their source rows, path variables used by no other file,
		/// other rows that point to them, and components left with nothing pointing to them.
		/// </summary>
		private void cmpCMDelfile_Click(object sender, System.EventArgs e)
		{
			if (cmpCMDelfile.Enabled)
			{
				if (Msg.AskIsYes(this, Application.ProductName, "Are you sure you want to delete all selected files and all associated references to those files?"))
				{
					// Delete selected files
					foreach (ListViewItem lvi in ctlListView.SelectedItems)
					{
						// Delete file
						project.Tables["File"].Rows.Remove(project.Tables["File"].Select("File='" + lvi.Tag.ToString() + "'")[0]);
						if (project.Tables.Contains("ASPathVar"))
						{
							// The file's ASFileSrc rows are still present here, so they count in
							// the usage check below.
							DataRow[] sfrs = project.Tables["ASFileSrc"].Select("File_='" + lvi.Tag.ToString() + "'");;
							foreach (DataRow rsf in sfrs)
							{
								// A count of one or less means only this file uses the path
								// variable, so its ASPathVar row is removed.
								DataRow[] dr2 = project.Tables["ASFileSrc"].Select("ASPathVar_='" + rsf["ASPathVar_"].ToString() + "'");
								if (dr2 == null || dr2.Length <= 1)
								{
									project.Tables["ASPathVar"].Rows.Remove(project.Tables["ASPathVar"].Select("ASPathVar='" + rsf["ASPathVar_"].ToString() + "'")[0]);
								}
							}
						}
						// Utility.DelFKey runs for the File key, with the File row itself already
						// removed.
						Utility.DelFKey(project, "File", lvi.Tag.ToString());

						// Only delete component if it is not referenced by any other component-family table
						if(!IsCmpRefd(project, "Component", lvi.SubItems[1].Text))
						{
							// Delete component
							project.Tables["Component"].Rows.Remove(project.Tables["Component"].Select("Component='" + lvi.SubItems[1].Text + "'")[0]);

							// Delete from Feature Comonents too
							string filter = "Component_='" + lvi.SubItems[1].Text + "'";
							// FeatureComponents is skipped by IsCmpRefd, so its links are removed
							// here by hand.
							DataRow[] rfc = project.Tables["FeatureComponents"].Select(filter);
							// Select runs again after each removal until no link to the component
							// is left.
							while (rfc != null && rfc.Length > 0)
							{
								project.Tables["FeatureComponents"].Rows.Remove(rfc[0]);
								rfc = project.Tables["FeatureComponents"].Select(filter);
							}
							// Rows that still refer to the deleted component are then handled by
							// Utility.DelFKey.
							Utility.DelFKey(project, "Component", lvi.SubItems[1].Text);
						}
					}

					// Save
					SaveData();

					// Refresh
					LoadData();
				}
			}
		}

		/// <summary>
		/// Enables file menu items to match the selection: delete and properties for any selection,
		/// ungroup and key commands for one file, group for several.
		/// </summary>
		private void ctlListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Get component of selected file
			if (ctlListView.SelectedItems != null && ctlListView.SelectedItems.Count > 0)
			{
				cmpCMDelfile.Enabled = true;
				// A single file can be ungrouped and can take or lose the key; grouping needs at
				// least two.
				if (ctlListView.SelectedItems.Count == 1)
				{
					cmpCMUngroupfile.Enabled = true;
					cmpCMGroupfiles.Enabled = false;

					// Image 0 is a non-key file, so Set Key is offered; image 1 is the key, so
					// Clear Key is offered.
					if (ctlListView.SelectedItems[0].ImageIndex == 0)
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
				else
				{
					cmpCMUngroupfile.Enabled = false;
					cmpCMGroupfiles.Enabled = true;
					cmpCMSetkey.Enabled = false;
					cmpCMClearkey.Enabled = false;
				}
				cmpCMProperties.Enabled = true;
			}
			else
			{
				cmpCMGroupfiles.Enabled = false;
				cmpCMUngroupfile.Enabled = false;
				cmpCMDelfile.Enabled = false;
				cmpCMSetkey.Enabled = false;
				cmpCMClearkey.Enabled = false;
				cmpCMProperties.Enabled = false;
			}
		}

		/// <summary>
		/// The main form's Edit menu follows focus: the tree's menu while the tree has focus, the
		/// file menu while the list does.
		/// </summary>
		private void ctlTreeView_Enter(object sender, System.EventArgs e)
		{
			// Edit menu
			Utility.DetachEditMenus(mainForm);
			// Detaching first keeps only one menu attached.
			Utility.AttachEditMenu(mainForm, cmpTreeContextMenu);
		}

		/// <summary>
		/// Leaving the control removes the attached menu.
		/// </summary>
		private void ctlTreeView_Leave(object sender, System.EventArgs e)
		{
			Utility.DetachEditMenus(mainForm);
		}

		/// <summary>
		/// Same handoff for the file list.
		/// </summary>
		private void ctlListView_Enter(object sender, System.EventArgs e)
		{
			Utility.DetachEditMenus(mainForm);
			Utility.AttachEditMenu(mainForm, cmpFileContextMenu);
		}

		private void ctlListView_Leave(object sender, System.EventArgs e)
		{
			Utility.DetachEditMenus(mainForm);
		}

		/// <summary>
		/// Handles three drop payloads: a tree node moves a directory, list items move files, and
		/// Explorer paths add files.
		/// </summary>
		private void ctlTreeView_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Dragging a directory onto another node makes that node its parent.
			if(e.Data.GetDataPresent(typeof(TreeNode)))
			{
				TreeNode node;
				node = (TreeNode) e.Data.GetData(typeof(TreeNode));
				Point pt = new Point(e.X, e.Y);
				pt = ctlTreeView.PointToClient(pt);
				TreeNode destinationNode = this.ctlTreeView.GetNodeAt(pt);
				// Selection follows the drop point, as it did during DragOver.
				ctlTreeView.SelectedNode = destinationNode;

				// Dropping a node on itself or on empty space does nothing.
				if(destinationNode != null && node != destinationNode)
				{
					// Node text is the dragged directory's key.
					ObjDir od = DirEditor.CreateDir(node.Text);
					// A directory is not moved under one of its own descendants; such a drop does
					// nothing.
					if (!destinationNode.Text.Equals("Target Machine") && !DirEditor.IsChild(destinationNode.Text, od.Identifier))
					{
						od.Parent = destinationNode.Text;
						try
						{
							DirEditor.SaveDir(od.Identifier, od);
							SelectedDir = od.Identifier;
							SaveData();
						}
						catch (Exception ex)
						{
							Utility.MainForm.HandleException(ex, ErrorLevel.Warning);
						}
						LoadData();
					}
					else if (destinationNode.Text.Equals("Target Machine"))
					{
						// The Target Machine root stands for TARGETDIR, which becomes the parent.
						od.Parent = "TARGETDIR";
						try
						{
							DirEditor.SaveDir(od.Identifier, od);
							SelectedDir = od.Identifier;
							SaveData();
						}
						catch (Exception ex)
						{
							Utility.MainForm.HandleException(ex, ErrorLevel.Warning);
						}
						LoadData();
					}

				}
			}
			else if (e.Data.GetDataPresent(typeof(ListViewItem[])))
			{
				ListViewItem[] selItems;
				selItems = (ListViewItem[]) e.Data.GetData(typeof(ListViewItem[]));
				Point pt = new Point(e.X, e.Y);
				pt = ctlTreeView.PointToClient(pt);
				TreeNode destinationNode = this.ctlTreeView.GetNodeAt(pt);
				// Selection moves to the drop node, but the files are moved by changing their
				// components' Directory_, not by SelectedDir.
				ctlTreeView.SelectedNode = destinationNode;

				// Change directory property for each file
				foreach (ListViewItem li in selItems)
				{
					// File row, then its component; both are expected to exist.
					DataRow r = project.Tables["File"].Select("File='" + li.Tag.ToString() + "'")[0];
					DataRow rc = project.Tables["Component"].Select("Component='" + r["Component_"].ToString() + "'")[0];
					// The sharing check is made before the component is changed or split.
					bool sharedCmp = (project.Tables["File"].Select("Component_='" + rc["Component"].ToString() + "'").Length > 1);

					// A drop on empty space changes no rows but still saves and reloads below.
					if (destinationNode != null)
					{
						// Dropping on the root moves files to TARGETDIR.
						string newDir = (destinationNode.Text.Equals("Target Machine") ? "TARGETDIR" : destinationNode.Text);
						if(!newDir.Equals(rc["Directory_"].ToString()))
						{
							// A component used only by this file moves as a whole; a shared one is
							// split first so the other files stay.
							if (!sharedCmp)
							{
								rc["Directory_"] = newDir;
							}
							else
							{
								// Dragging all three files of one component splits the first two
								// off with a name prompt each, and the third, then alone, moves
								// its original component.
								DataRow newrc = UngroupFile(r, rc);
								newrc["Directory_"] = newDir;
							}
						}
					}
				}

				// Save data
                SaveData();

				// Refresh
				LoadData();
			}
			else if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				// For Explorer drops the node under the pointer becomes the destination.
				Point pt = new Point(e.X, e.Y);
				pt = ctlTreeView.PointToClient(pt);
				TreeNode destinationNode = this.ctlTreeView.GetNodeAt(pt);
				// Selecting the node raises AfterSelect, which sets the SelectedDir that
				// AddFilesAndFolders uses.
				ctlTreeView.SelectedNode = destinationNode;
				object data = (object)e.Data.GetData(DataFormats.FileDrop);
				string[] filenames = (string[])data;
				
				// Same path as a drop on the file list.
				AddFilesAndFolders(filenames);
			}
		}

		/// <summary>
		/// Moves one file out of its shared component into a new one that copies the old directory,
		/// attributes and condition, and returns the new Component row.
		/// </summary>
		private DataRow UngroupFile(DataRow rf, DataRow rc)
		{
			// Requires 1 File and 1 Component row (the one to be divided)
			string cmp = CreateComp();

			// You need one guid per component
			API.GUID guid = new API.GUID();
			// Each new component gets its own GUID.
			API.UuidCreate(ref guid);
			Guid nguid = new Guid(guid.Data1, guid.Data2, guid.Data3, guid.Data4);

			// Default name NewComponentN can be changed; cancelling keeps the default.
			NewCmpName newdlg = new NewCmpName();
			newdlg.ctlNameTxt.Text = cmp;
			if (newdlg.ShowDialog(this) == DialogResult.OK)
			{
				cmp = newdlg.ctlNameTxt.Text;
			}

			// Create new component, file goes into it
            project.Tables["Component"].Rows.Add(new object[] { cmp, nguid.ToString("B").ToUpper(), rc["Directory_"].ToString(), rc["Attributes"].ToString(), rc["Condition"].ToString(), rf["File"].ToString() });

			// Link to corresponding feature
			if (project.Tables.Contains("Feature") && project.Tables["FeatureComponents"].Select("Component_='" + rc["Component"].ToString() + "'").Length > 0)
			{
				// The new component joins only the first feature found for the old one.
				string ff = project.Tables["FeatureComponents"].Select("Component_='" + rc["Component"].ToString() + "'")[0]["Feature_"].ToString();
                project.Tables["FeatureComponents"].Rows.Add(new object[] { ff, cmp });
			}

			// The file is no longer the old component's key
			if (rc["KeyPath"].ToString().Equals(rf["File"].ToString()))
			{
				// The old component loses its key when it was this file.
				rc["KeyPath"] = null;
			}

			// Relink file
			rf["Component_"] = cmp;
			// Returns the new row so callers such as the tree drop can change its directory.
			return project.Tables["Component"].Select("Component='" + rf["Component_"].ToString() + "'")[0];
		}

		/// <summary>
		/// Move is offered for any payload; DragDrop then ignores data it doesn't handle.
		/// </summary>
		private void ctlTreeView_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// The list uses Copy for Explorer files, the tree uses Move.
			e.Effect = DragDropEffects.Move;
		}

		/// <summary>
		/// Leaving the tree mid-drag clears the selection that DragOver moved around.
		/// </summary>
		private void ctlTreeView_DragLeave(object sender, System.EventArgs e)
		{
			ctlTreeView.SelectedNode = null;
		}

		/// <summary>
		/// Selects the node under the pointer while dragging, so the drop target is highlighted
		/// and, for Explorer drops, becomes SelectedDir.
		/// </summary>
		private void ctlTreeView_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			Point pt = new Point(e.X, e.Y);
			pt = ctlTreeView.PointToClient(pt);
			TreeNode destinationNode = this.ctlTreeView.GetNodeAt(pt);
			ctlTreeView.SelectedNode = destinationNode;
		}

		/// <summary>
		/// Starts dragging a directory node.
		/// </summary>
		private void ctlTreeView_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			//Set the drag node and initiate the DragDrop
			TreeNode n = (TreeNode)e.Item;
			// The Target Machine root can't be dragged.
			if(!n.Text.Equals("Target Machine"))
			{
				ctlTreeView.DoDragDrop(n, DragDropEffects.Move);
			}
		}

		/// <summary>
		/// Starts dragging the selected files as a ListViewItem[], the type the tree's drop handler
		/// checks for.
		/// </summary>
		private void ctlListView_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			if ((sender as ListView).SelectedItems != null)
			{
				// The selection is copied into a plain array for the drag data.
				ListViewItem[] li = new ListViewItem[(sender as ListView).SelectedItems.Count];
				int idx = 0;
				foreach (ListViewItem lvi in (sender as ListView).SelectedItems)
				{
					li[idx] = lvi;
					idx++;
				}
				(sender as ListView).DoDragDrop(li, DragDropEffects.Move);
			}
		}

		/// <summary>
		/// Returns the lowest free NewComponentN name: with NewComponent1 and NewComponent3 present
		/// it returns NewComponent2.
		/// </summary>
		private string CreateComp()
		{
			// Each retry rescans every Component row from the start.
			int cID = 1;
			do
			{
				bool found = false;
                foreach (DataRow row in project.Tables["Component"].Rows)
				{
					if (row["Component"].ToString().Equals("NewComponent" + cID.ToString()))
					{
						// If the component exists, create another new one with different ID
						found = true;
						cID++;
						break;
					}
				}
				// A full pass with no match means cID is free.
				if (!found)
				{
					break;
				}
			}
			while (true);

			return "NewComponent" + cID.ToString();
		}

		/// <summary>
		/// Group all selected file(s) to the specified component
		/// </summary>
		/// <param name="cmp">Component to move files into</param>
		private void GroupFiles(string cmp)
		{
            // Each selected file is relinked to cmp, and its old component is dropped if nothing
            // refers to it anymore.
            foreach (ListViewItem lvi in ctlListView.SelectedItems)
			{
				DataRow rf = project.Tables["File"].Select("File='" + lvi.Tag.ToString() + "'")[0];
				string oldgroup = rf["Component_"].ToString();
				// The file is relinked before the reference check, so the old component counts
				// only its remaining files.
				rf["Component_"] = cmp;

				// The file is no longer the old component's key
				DataRow rc = project.Tables["Component"].Select("Component='" + oldgroup + "'")[0];
				// Moving a key file out clears the old component's KeyPath; a file already in cmp
				// keeps it.
				if (!oldgroup.Equals(cmp) && rc["KeyPath"].ToString().Equals(rf["File"].ToString()))
				{
					rc["KeyPath"] = null;
				}

				// When no file is left, the old component and its feature links go, as in file
				// deletion.
				if (!IsCmpRefd(project, "Component", oldgroup))
				{
					// Delete component
					project.Tables["Component"].Rows.Remove(project.Tables["Component"].Select("Component='" + oldgroup + "'")[0]);

					// Delete from Feature Comonents too
					string filter = "Component_='" + oldgroup + "'";
					DataRow[] rfc = project.Tables["FeatureComponents"].Select(filter);
					while (rfc != null && rfc.Length > 0)
					{
						project.Tables["FeatureComponents"].Rows.Remove(rfc[0]);
						rfc = project.Tables["FeatureComponents"].Select(filter);
					}
					Utility.DelFKey(project, "Component", oldgroup);
				}
			}
		}

		/// <summary>
		/// Merges files from different components into one existing component picked by the user,
		/// or into a new one in SelectedDir.
		/// </summary>
		private void cmpCMGroupfiles_Click(object sender, System.EventArgs e)
		{
			if (cmpCMGroupfiles.Enabled)
			{
				// Get unique components of selected files
				StringCollection comps = new StringCollection();
				// Collects the distinct components of the selection.
				foreach (ListViewItem lvi in ctlListView.SelectedItems)
				{
					DataRow rf = project.Tables["File"].Select("File='" + lvi.Tag.ToString() + "'")[0];
					if (!comps.Contains(rf["Component_"].ToString()))
					{
						comps.Add((string)rf["Component_"].ToString());
					}
				}

				// Files that already share a single component cannot be grouped.
				if (comps.Count > 1)
				{
					// Ask the user to select a component
					GroupFiles gdlg = new GroupFiles();
					foreach (string scmp in comps)
					{
						gdlg.ctlCmpList.Items.Add(scmp);
					}
					if (gdlg.ShowDialog(this) == DialogResult.OK)
					{
						// An existing component is used only when the first option is chosen and
						// an item is selected; otherwise a new component is made.
						if (gdlg.ctlCmpList.SelectedItem != null && gdlg.ctlRB1.Checked)
						{
							GroupFiles(gdlg.ctlCmpList.SelectedItem.ToString());
						}
						else
						{
							// Create a new component
							string cmp = CreateComp();

							// You need one guid per component
							API.GUID guid = new API.GUID();
							API.UuidCreate(ref guid);
							Guid nguid = new Guid(guid.Data1, guid.Data2, guid.Data3, guid.Data4);

							NewCmpName newdlg = new NewCmpName();
							newdlg.ctlNameTxt.Text = cmp;
							if (newdlg.ShowDialog(this) == DialogResult.OK)
							{
								cmp = newdlg.ctlNameTxt.Text;
							}

                            // The new component sits in SelectedDir, since all listed files come
                            // from there.
                            project.Tables["Component"].Rows.Add(new object[] { cmp, nguid.ToString("B").ToUpper(), SelectedDir, 2 });

							// Add links for files
							if (project.Tables.Contains("Feature"))
							{
								string fid = ctlFilter.Feature;
								project.Tables["FeatureComponents"].Rows.Add(new object[] {fid, cmp});
							}

							// The component row must exist before GroupFiles links files to it.
							GroupFiles(cmp);
						}

						// Save
						SaveData();

						// Refresh
						LoadData();
					}
				}
				else
				{
                    Msg.Notify(this, Application.ProductName, "All of the files you selected are part of the same component. You cannot group them further.");
				}
			}
		}

		/// <summary>
		/// Splits the single selected file into its own component.
		/// </summary>
		private void cmpCMUngroupfile_Click(object sender, System.EventArgs e)
		{
			if (cmpCMUngroupfile.Enabled)
			{
				ListViewItem lvi = ctlListView.SelectedItems[0];
				DataRow rf = project.Tables["File"].Select("File='" + lvi.Tag.ToString() + "'")[0];
				DataRow rc = project.Tables["Component"].Select("Component='" + rf["Component_"].ToString() + "'")[0];
				// A file alone in its component can't be ungrouped.
				bool sharedCmp = (project.Tables["File"].Select("Component_='" + rc["Component"].ToString() + "'").Length > 1);
				if (sharedCmp)
				{
					// The returned row is not needed here; the file stays in the same directory.
					UngroupFile(rf, rc);

					// Save
					SaveData();

					// Refresh
					LoadData();
				}
				else
				{
                    Msg.Notify(this, Application.ProductName, "The selected file is the only file in its component. It cannot be ungrouped.");
				}
			}
		}

		/// <summary>
		/// Opens the find dialog for searches that start in the current directory.
		/// </summary>
		private void cmpCMFindfile_Click(object sender, System.EventArgs e)
		{
			if (SelectedDir != null)
			{
				baseDir = SelectedDir;
				// Clearing the selection makes the first search start at the top of the current
				// list.
				ctlListView.SelectedItems.Clear();
				// The dialog stays open between searches.
				if (!ff.Visible)
					ff.Show();
			}
		}

		// returns true if the file is found
		private bool SelectStuff(string dir)
		{
			// Selects the next file in directory dir whose name contains FindFile.FindText,
			// ignoring case, and returns false when none follows.
			int lastIdx = -1;
			// Searching the directory already shown continues after its first selected item; any
			// other directory is searched from the top.
			if (dir.Equals(SelectedDir) && ctlListView.SelectedItems != null && ctlListView.SelectedItems.Count > 0)
			{
				// Look for next matching one
				lastIdx = ctlListView.SelectedItems[0].Index;
			}

			// Selecting the node raises AfterSelect, so the list shows dir's files before the
			// scan.
			ctlTreeView.SelectedNode = DirEditor.FindNode(dir, ctlTreeView.Nodes);
			foreach (ListViewItem lvi in ctlListView.Items)
			{
				// Only the file name column is compared.
				if (lvi.SubItems[0].Text.ToUpper().IndexOf(FindFile.FindText.ToUpper()) > -1)
				{
					// With FindText "dll", items a.dll and b.dll, and a.dll selected, lastIdx is 0
					// and b.dll is chosen.
					if (lastIdx < 0 || lvi.Index > lastIdx)
					{
						ctlListView.SelectedItems.Clear();
						lvi.Selected = true;
						return true;
					}
				}
			}
			return false;
		}

		// returns true if the file is found
		private bool SearchTree(TreeNodeCollection nodes, ref bool start)
		{
			// Walks the tree depth first, parent before children.
			foreach (TreeNode tn in nodes)
			{
				// start turns true at the current directory's node, so the search covers it and
				// every later node, without wrapping to earlier ones.
				if (SelectedDir.Equals((tn.Text.Equals("Target Machine") ? "TARGETDIR" : tn.Text)))
				{
					start = true;
				}

				// Each directory from the start point is loaded and scanned in turn.
				if (start)
				{
					// Find and select next file in listview
					bool found = SelectStuff(tn.Text.Equals("Target Machine") ? "TARGETDIR" : tn.Text);
					if (found)
					{
						return true;
					}
				}

				// Search child nodes recursively
				if (tn.Nodes != null)
				{
					// start is passed by ref, so a flag set in a subtree stays set for the
					// following siblings.
					if (SearchTree(tn.Nodes, ref start))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Runs one search step each time the find dialog's button is pressed.
		/// </summary>
		private void ctlBtnFind_Click(object sender, EventArgs e)
		{
			//FindFile.SearchAll means search it in all folders, or only in the current folders file list
			bool found = false;
			// SearchAll searches every directory from the current one onward; otherwise only the
			// current list is searched.
			if (FindFile.SearchAll)
			{
				bool start = false;
				found = SearchTree(ctlTreeView.Nodes, ref start);
			}
			else
			{
				found = SelectStuff(SelectedDir);
			}

			// When nothing more matches, the dialog hides before the message is shown.
			if (!found)
			{
				ff.Hide();
                Msg.Notify(this, Application.ProductName, "No files were found.");
			}
		}
	}
}
