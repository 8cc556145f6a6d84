/*
 * Edits the build and distribution parts of a project DataSet on four tab pages: build
 * configurations, support files, upgrades, and a raw build page used instead of the first two when
 * the project has no ASBuildConfig table. The host hands over the main form and the DataSet, then
 * calls Attach, which hooks the main form's shared property grid and the collection editors'
 * static events and fills the pages through LoadData; Detach unhooks the same handlers. Each list
 * item carries its DataRow in Tag. Selecting an item builds a grid object from that row. An edit
 * writes the object back into the rows, calls SaveData to tell the main form, and repopulates. A
 * configuration is rewritten whole through DeleteCfg and CreateNew, while an upgrade row is
 * updated in place. selectedTP1 and selectedTP3 keep the selected rows across these reloads.
 */
using System;
using System.Data;
using System.Collections.Specialized;
using StringCollection = System.Collections.Specialized.StringCollection;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using NETXP.Library;
using NETXP.Controls.Bars;
using NETXP.Controls.Docking;
using Cylerio.ObleNix.UI;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;
using Cylerio.ObleNix.Formats;

namespace Cylerio.ObleNix.UI
{
    /// <summary>
    /// Attach needs AssignMainForm and AssignProject to have run first, because it dereferences
    /// mainForm and LoadData reads the project tables.
    /// </summary>
    public class CCProdDist : System.Windows.Forms.UserControl, ICenterControl
    {
        /// <summary>
        /// Container that owns the image list created in InitializeComponent. Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private NETXP.Controls.Docking.TabControl ctlTabControl;
        /// <summary>
        /// Not created by InitializeComponent. Attach points it at the main form's shared grid, so
        /// it is null until then, and PopulateTP2 and PopulateTP3 both set its SelectedObject.
        /// </summary>
        private System.Windows.Forms.PropertyGrid ctlPropertyGrid;
        private System.Windows.Forms.ImageList cmpImageList;
        private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSep1;
        private NETXP.Controls.Docking.TabPage ctlTPConfigs;
        private NETXP.Controls.Docking.TabPage ctlTPUpgrades;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMNewcfg;
        private NETXP.Controls.Bars.CommandContextMenu cmpTP1ContextMenu;
        private NETXP.Controls.Bars.CommandContextMenu cmpTP3ContextMenu;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMInsert;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMInsertNewforthis;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMInsertNewforanother;
        private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSep2;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMDelete2;
        private System.Windows.Forms.Panel ctlLeftPanel;
        private System.Windows.Forms.Panel ctlFillPanel;
        private System.Windows.Forms.Label ctlLabelLeftTop;
        private System.Windows.Forms.Label ctlLabelFillTop;
        /// <summary>
        /// Declared as a PropertyGrid but created in InitializeComponent as a PropertyGridEx. It
        /// shows the ObjBuildCfg for the selected configuration.
        /// </summary>
        private System.Windows.Forms.PropertyGrid ctlPropertyGridTP1;
        private System.Windows.Forms.Label ctlLabelTop;
        private System.Windows.Forms.ListView ctlUpgList;
        private System.Windows.Forms.ColumnHeader cmpColCode;
        private System.Windows.Forms.ColumnHeader cmpColMinVer;
        private System.Windows.Forms.ColumnHeader cmpColMaxVer;
        private System.Windows.Forms.ColumnHeader cmpColLangs;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMDeletecfg;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMCreatecopy;
        private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSep3;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMSetdefault;
        /// <summary>
        /// Single-select list with one item per ASBuildConfig row. The bold item is the default
        /// configuration.
        /// </summary>
        private System.Windows.Forms.ListView ctlConfigList;
        private System.Windows.Forms.ColumnHeader cmpColMain;
        private NETXP.Controls.Docking.TabPage ctlTPSupport;
        /// <summary>
        /// Multi-select list with one item per ASSupportFile row. Its column sorting is set up
        /// through lvs.
        /// </summary>
        private System.Windows.Forms.ListView ctlListSupportFiles;
        private System.Windows.Forms.ColumnHeader cmpColFileName;
        private System.Windows.Forms.ColumnHeader cmpColSize;
        private System.Windows.Forms.ColumnHeader cmpColModified;
        private System.Windows.Forms.ColumnHeader cmpColLangIDs;
        private System.Windows.Forms.Label ctlTxtSupportFiles;
        private NETXP.Controls.Bars.CommandContextMenu cmpTP2ContextMenu;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMInsertFiles;
        private NETXP.Controls.Bars.CommandBarSeparatorItem cmpSepZ;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMDeleteFiles;
        /// <summary>
        /// Multi-select file dialog that feeds cmpCMInsertFiles_Click.
        /// </summary>
        private System.Windows.Forms.OpenFileDialog cmpInsertFilesDlg;
        private NETXP.Controls.Docking.TabPage ctlTPRawBuild;
        /// <summary>
        /// Shows the ObjRawInfo held in obj, used only when ASBuildConfig is absent.
        /// </summary>
        private System.Windows.Forms.PropertyGrid ctlRawPropertyGrid;
        /// <summary>
        /// The toolbar item tagged "MSI", looked up in Attach and set back to null in Detach.
        /// </summary>
        private CommandBarComboItem cmpCombo;
        /// <summary>
        /// Host form, supplying the shared grid, the toolbar, the renderers, ProjectChanged and
        /// exception handling.
        /// </summary>
        private IMainForm mainForm;
        /// <summary>
        /// Held by reference, so every edit here goes straight into the host's DataSet. SaveData
        /// only reports it.
        /// </summary>
        private DataSet project;
        /// <summary>
        /// DataRow of the selected configuration, compared by reference when the list is rebuilt.
        /// It is null when nothing is selected or when building the grid object failed.
        /// </summary>
        private object selectedTP1;
        /// <summary>
        /// DataRow of the selected upgrade, compared by reference in PopulateTP3. It is null when
        /// none is selected.
        /// </summary>
        private object selectedTP3;
        /// <summary>
        /// Column sorter for the support-file list. It is replaced on every LoadData.
        /// </summary>
        private ListViewSortManager lvs;
        /// <summary>
        /// Object shown on the raw build page. PopulateRawBuild builds it from ASConfig, and the
        /// raw grid handler writes it back. It is null until the first populate.
        /// </summary>
        private ObjRawInfo obj;
        /// <summary>
        /// The fixed bootstrap string IDs. A new array is built on every call.
        /// UpdatePropertyGridTP1 uses the IDs to flag system strings, and CreateNew adds them to
        /// configurations made through the wizard.
        /// </summary>
        public static BootStrapString[] SystemStrings
        {
            get
            {
                BootStrapStringCollection colCol = new BootStrapStringCollection();
                colCol.Add(new BootStrapString("IDS_TITLE"));
                colCol.Add(new BootStrapString("IDS_INIT"));
                colCol.Add(new BootStrapString("IDS_WELCOME"));
                colCol.Add(new BootStrapString("IDS_TASKS"));
                colCol.Add(new BootStrapString("IDS_TASK1"));
                colCol.Add(new BootStrapString("IDS_TASK1DESC"));
                colCol.Add(new BootStrapString("IDS_TASK2"));
                colCol.Add(new BootStrapString("IDS_TASK2DESC"));
                colCol.Add(new BootStrapString("IDS_TASK3"));
                colCol.Add(new BootStrapString("IDS_TASK3DESC"));
                colCol.Add(new BootStrapString("IDS_HELP"));
                colCol.Add(new BootStrapString("IDS_EXIT"));
                colCol.Add(new BootStrapString("IDS_START"));
                colCol.Add(new BootStrapString("IDS_OSERROR"));
                colCol.Add(new BootStrapString("IDS_PREREQ"));
                colCol.Add(new BootStrapString("IDS_PREREQLABEL"));
                colCol.Add(new BootStrapString("IDS_MOREINFO"));
                colCol.Add(new BootStrapString("IDS_MOREINFODESC"));
                colCol.Add(new BootStrapString("IDS_STATUSOS"));
                colCol.Add(new BootStrapString("IDS_STATUSCONN"));
                colCol.Add(new BootStrapString("IDS_STATUSINST"));
                colCol.Add(new BootStrapString("IDS_STATUSDL"));
                colCol.Add(new BootStrapString("IDS_ERROR"));
                colCol.Add(new BootStrapString("IDS_DL1"));
                colCol.Add(new BootStrapString("IDS_DL2"));
                colCol.Add(new BootStrapString("IDS_DL"));
                colCol.Add(new BootStrapString("IDS_IE3"));
                colCol.Add(new BootStrapString("IDS_ERR"));
                colCol.Add(new BootStrapString("IDS_NOTCONNECTED"));
                colCol.Add(new BootStrapString("IDS_MSGNOCONN"));
                colCol.Add(new BootStrapString("IDS_DONE"));
                colCol.Add(new BootStrapString("IDS_DONEDESC"));
                colCol.Add(new BootStrapString("IDS_ATLEASTONE"));
                colCol.Add(new BootStrapString("IDS_DOWNLOADED"));
                colCol.Add(new BootStrapString("IDS_OF"));
                colCol.Add(new BootStrapString("IDS_CANCEL"));
                colCol.Add(new BootStrapString("IDS_PREREQPROGRESS"));
                colCol.Add(new BootStrapString("IDS_PREREQPROGRESSTITLE"));
                colCol.Add(new BootStrapString("IDS_AUTOREQERROR"));
                colCol.Add(new BootStrapString("IDS_URLNOTFOUND"));
                colCol.Add(new BootStrapString("IDS_DOWNLOADING"));
                colCol.Add(new BootStrapString("IDS_VALIDATING"));
                colCol.Add(new BootStrapString("IDS_NOTRUST"));
                colCol.Add(new BootStrapString("IDS_UNTRUSTED"));
                // The array is sized to the collection's count, 44 entries, and each call creates
                // new BootStrapString objects. A configuration given these strings by CreateNew
                // therefore shares no string objects with another one.
                BootStrapString[] rs = new BootStrapString[colCol.Count];
                colCol.CopyTo(rs, 0);
                return rs;
            }
        }
        /// <summary>
        /// InitializeComponent must run first, because the sort manager is bound to
        /// ctlListSupportFiles, which it creates.
        /// </summary>
        public CCProdDist()
        {
            InitializeComponent();

            // One sorter per support-file column in column order: name as text, size as Int32,
            // modified as date, languages as text. Changing the columns requires changing this
            // list, and the matching one in LoadData, to the same order.
            this.lvs = new ListViewSortManager(ctlListSupportFiles, new Type[]
            {
                typeof(NETXP.Library.ListViewTextCaseInsensitiveSort),
                typeof (NETXP.Library.ListViewInt32Sort),
                typeof (NETXP.Library.ListViewDateSort),
                typeof (NETXP.Library.ListViewTextCaseInsensitiveSort)
            });
        }
        // Dispose method overrided
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose. A finalizer call skips
            // them and goes straight to the base class.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCProdDist));
            this.ctlTabControl = new NETXP.Controls.Docking.TabControl();
            this.ctlTPConfigs = new NETXP.Controls.Docking.TabPage();
            this.ctlFillPanel = new System.Windows.Forms.Panel();
            this.ctlPropertyGridTP1 = new Cylerio.ObleNix.Library.PropertyGridEx();
            this.ctlLabelFillTop = new System.Windows.Forms.Label();
            this.ctlLeftPanel = new System.Windows.Forms.Panel();
            this.ctlConfigList = new System.Windows.Forms.ListView();
            this.cmpColMain = new System.Windows.Forms.ColumnHeader();
            this.cmpImageList = new System.Windows.Forms.ImageList(this.components);
            this.ctlLabelLeftTop = new System.Windows.Forms.Label();
            this.ctlTPSupport = new NETXP.Controls.Docking.TabPage();
            this.ctlListSupportFiles = new System.Windows.Forms.ListView();
            this.cmpColFileName = new System.Windows.Forms.ColumnHeader();
            this.cmpColSize = new System.Windows.Forms.ColumnHeader();
            this.cmpColModified = new System.Windows.Forms.ColumnHeader();
            this.cmpColLangIDs = new System.Windows.Forms.ColumnHeader();
            this.ctlTxtSupportFiles = new System.Windows.Forms.Label();
            this.ctlTPUpgrades = new NETXP.Controls.Docking.TabPage();
            this.ctlUpgList = new System.Windows.Forms.ListView();
            this.cmpColCode = new System.Windows.Forms.ColumnHeader();
            this.cmpColMinVer = new System.Windows.Forms.ColumnHeader();
            this.cmpColMaxVer = new System.Windows.Forms.ColumnHeader();
            this.cmpColLangs = new System.Windows.Forms.ColumnHeader();
            this.ctlLabelTop = new System.Windows.Forms.Label();
            this.ctlTPRawBuild = new NETXP.Controls.Docking.TabPage();
            this.ctlRawPropertyGrid = new System.Windows.Forms.PropertyGrid();
            this.cmpTP1ContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
            this.cmpCMNewcfg = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMCreatecopy = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMSep1 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
            this.cmpCMSetdefault = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMSep3 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
            this.cmpCMDeletecfg = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpTP3ContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
            this.cmpCMInsert = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMInsertNewforthis = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMInsertNewforanother = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMSep2 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
            this.cmpCMDelete2 = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpTP2ContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
            this.cmpCMInsertFiles = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpSepZ = new NETXP.Controls.Bars.CommandBarSeparatorItem();
            this.cmpCMDeleteFiles = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpInsertFilesDlg = new System.Windows.Forms.OpenFileDialog();
            this.ctlTabControl.SuspendLayout();
            this.ctlTPConfigs.SuspendLayout();
            this.ctlFillPanel.SuspendLayout();
            this.ctlLeftPanel.SuspendLayout();
            this.ctlTPSupport.SuspendLayout();
            this.ctlTPUpgrades.SuspendLayout();
            this.ctlTPRawBuild.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctlTabControl
            // 
            this.ctlTabControl.Appearance = NETXP.Controls.Docking.TabPosition.Top;
            this.ctlTabControl.BoldSelectedPage = true;
            this.ctlTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlTabControl.Location = new System.Drawing.Point(0, 0);
            this.ctlTabControl.Name = "ctlTabControl";
            this.ctlTabControl.PixelArea = true;
            this.ctlTabControl.PixelBorder = false;
            this.ctlTabControl.PositionTop = true;
            this.ctlTabControl.ShowArrows = true;
            this.ctlTabControl.ShowClose = true;
            this.ctlTabControl.ShrinkPagesToFit = false;
            this.ctlTabControl.Size = new System.Drawing.Size(480, 376);
            this.ctlTabControl.TabIndex = 1;
            this.ctlTabControl.TabPages.AddRange(new NETXP.Controls.Docking.TabPage[] {
            this.ctlTPConfigs,
            this.ctlTPSupport,
            this.ctlTPUpgrades,
            this.ctlTPRawBuild});
            this.ctlTabControl.Text = "tabControl1";
            this.ctlTabControl.SelectionChanged += new System.EventHandler(this.ctlTabControl_SelectionChanged);
            // 
            // ctlTPConfigs
            // 
            this.ctlTPConfigs.Controls.Add(this.ctlFillPanel);
            this.ctlTPConfigs.Controls.Add(this.ctlLeftPanel);
            this.ctlTPConfigs.DockPadding.All = 4;
            this.ctlTPConfigs.Location = new System.Drawing.Point(0, 23);
            this.ctlTPConfigs.Name = "ctlTPConfigs";
            this.ctlTPConfigs.Size = new System.Drawing.Size(480, 353);
            this.ctlTPConfigs.TabIndex = 3;
            this.ctlTPConfigs.Text = "tabPage1";
            this.ctlTPConfigs.Title = "Configurations";
            this.ctlTPConfigs.ToolTipText = "Configurations";
            // 
            // ctlFillPanel
            // 
            this.ctlFillPanel.Controls.Add(this.ctlPropertyGridTP1);
            this.ctlFillPanel.Controls.Add(this.ctlLabelFillTop);
            this.ctlFillPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlFillPanel.DockPadding.All = 4;
            this.ctlFillPanel.Location = new System.Drawing.Point(200, 4);
            this.ctlFillPanel.Name = "ctlFillPanel";
            this.ctlFillPanel.Size = new System.Drawing.Size(276, 345);
            this.ctlFillPanel.TabIndex = 1;
            // 
            // ctlPropertyGridTP1
            // 
            this.ctlPropertyGridTP1.CommandsVisibleIfAvailable = true;
            this.ctlPropertyGridTP1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlPropertyGridTP1.LargeButtons = false;
            this.ctlPropertyGridTP1.LineColor = System.Drawing.SystemColors.Control;
            this.ctlPropertyGridTP1.Location = new System.Drawing.Point(4, 27);
            this.ctlPropertyGridTP1.Name = "ctlPropertyGridTP1";
            this.ctlPropertyGridTP1.Size = new System.Drawing.Size(268, 314);
            this.ctlPropertyGridTP1.TabIndex = 3;
            this.ctlPropertyGridTP1.Text = "PropertyGrid";
            this.ctlPropertyGridTP1.ViewBackColor = System.Drawing.SystemColors.Window;
            this.ctlPropertyGridTP1.ViewForeColor = System.Drawing.SystemColors.WindowText;
            this.ctlPropertyGridTP1.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.ctlPropertyGridTP1_PropertyValueChanged);
            // 
            // ctlLabelFillTop
            // 
            this.ctlLabelFillTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlLabelFillTop.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ctlLabelFillTop.Location = new System.Drawing.Point(4, 4);
            this.ctlLabelFillTop.Name = "ctlLabelFillTop";
            this.ctlLabelFillTop.Size = new System.Drawing.Size(268, 23);
            this.ctlLabelFillTop.TabIndex = 2;
            this.ctlLabelFillTop.Text = "Selected Configuration Properties:";
            // 
            // ctlLeftPanel
            // 
            this.ctlLeftPanel.Controls.Add(this.ctlConfigList);
            this.ctlLeftPanel.Controls.Add(this.ctlLabelLeftTop);
            this.ctlLeftPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.ctlLeftPanel.DockPadding.All = 4;
            this.ctlLeftPanel.Location = new System.Drawing.Point(4, 4);
            this.ctlLeftPanel.Name = "ctlLeftPanel";
            this.ctlLeftPanel.Size = new System.Drawing.Size(196, 345);
            this.ctlLeftPanel.TabIndex = 0;
            // 
            // ctlConfigList
            // 
            this.ctlConfigList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.cmpColMain});
            this.ctlConfigList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlConfigList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.ctlConfigList.HideSelection = false;
            this.ctlConfigList.LargeImageList = this.cmpImageList;
            this.ctlConfigList.Location = new System.Drawing.Point(4, 27);
            this.ctlConfigList.MultiSelect = false;
            this.ctlConfigList.Name = "ctlConfigList";
            this.ctlConfigList.Size = new System.Drawing.Size(188, 314);
            this.ctlConfigList.SmallImageList = this.cmpImageList;
            this.ctlConfigList.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.ctlConfigList.TabIndex = 2;
            this.ctlConfigList.View = System.Windows.Forms.View.Details;
            this.ctlConfigList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlConfigList_MouseUp);
            this.ctlConfigList.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlConfigList_KeyUp);
            this.ctlConfigList.SelectedIndexChanged += new System.EventHandler(this.ctlConfigList_SelectedIndexChanged);
            // 
            // cmpColMain
            // 
            this.cmpColMain.Text = "Name";
            this.cmpColMain.Width = 150;
            // 
            // cmpImageList
            // 
            this.cmpImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.cmpImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.cmpImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImageList.ImageStream")));
            this.cmpImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ctlLabelLeftTop
            // 
            this.ctlLabelLeftTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlLabelLeftTop.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ctlLabelLeftTop.Location = new System.Drawing.Point(4, 4);
            this.ctlLabelLeftTop.Name = "ctlLabelLeftTop";
            this.ctlLabelLeftTop.Size = new System.Drawing.Size(188, 23);
            this.ctlLabelLeftTop.TabIndex = 1;
            this.ctlLabelLeftTop.Text = "Build Configurations:";
            // 
            // ctlTPSupport
            // 
            this.ctlTPSupport.Controls.Add(this.ctlListSupportFiles);
            this.ctlTPSupport.Controls.Add(this.ctlTxtSupportFiles);
            this.ctlTPSupport.DockPadding.All = 8;
            this.ctlTPSupport.Location = new System.Drawing.Point(0, 23);
            this.ctlTPSupport.Name = "ctlTPSupport";
            this.ctlTPSupport.Size = new System.Drawing.Size(480, 353);
            this.ctlTPSupport.TabIndex = 5;
            this.ctlTPSupport.Title = "Support Files";
            this.ctlTPSupport.ToolTipText = "Support Files";
            // 
            // ctlListSupportFiles
            // 
            this.ctlListSupportFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.cmpColFileName,
            this.cmpColSize,
            this.cmpColModified,
            this.cmpColLangIDs});
            this.ctlListSupportFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlListSupportFiles.HideSelection = false;
            this.ctlListSupportFiles.LargeImageList = this.cmpImageList;
            this.ctlListSupportFiles.Location = new System.Drawing.Point(8, 64);
            this.ctlListSupportFiles.Name = "ctlListSupportFiles";
            this.ctlListSupportFiles.Size = new System.Drawing.Size(464, 281);
            this.ctlListSupportFiles.SmallImageList = this.cmpImageList;
            this.ctlListSupportFiles.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.ctlListSupportFiles.TabIndex = 3;
            this.ctlListSupportFiles.View = System.Windows.Forms.View.Details;
            this.ctlListSupportFiles.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlListSupportFiles_MouseUp);
            this.ctlListSupportFiles.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlListSupportFiles_KeyUp);
            this.ctlListSupportFiles.SelectedIndexChanged += new System.EventHandler(this.ctlListSupportFiles_SelectedIndexChanged);
            // 
            // cmpColFileName
            // 
            this.cmpColFileName.Text = "File Name";
            this.cmpColFileName.Width = 120;
            // 
            // cmpColSize
            // 
            this.cmpColSize.Text = "Size";
            this.cmpColSize.Width = 80;
            // 
            // cmpColModified
            // 
            this.cmpColModified.Text = "Modified";
            this.cmpColModified.Width = 80;
            // 
            // cmpColLangIDs
            // 
            this.cmpColLangIDs.Text = "Languages";
            this.cmpColLangIDs.Width = 100;
            // 
            // ctlTxtSupportFiles
            // 
            this.ctlTxtSupportFiles.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlTxtSupportFiles.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ctlTxtSupportFiles.Location = new System.Drawing.Point(8, 8);
            this.ctlTxtSupportFiles.Name = "ctlTxtSupportFiles";
            this.ctlTxtSupportFiles.Size = new System.Drawing.Size(464, 56);
            this.ctlTxtSupportFiles.TabIndex = 2;
            this.ctlTxtSupportFiles.Text = "Below is a list of the files to be copied to the root directory of the first disk" +
                " of this installation at build time. Right-click the list to insert files or to" +
                " delete files. Deleting a support file from this list does not affect the physic" +
                "al file it refers to.";
            // 
            // ctlTPUpgrades
            // 
            this.ctlTPUpgrades.Controls.Add(this.ctlUpgList);
            this.ctlTPUpgrades.Controls.Add(this.ctlLabelTop);
            this.ctlTPUpgrades.DockPadding.All = 8;
            this.ctlTPUpgrades.Location = new System.Drawing.Point(0, 23);
            this.ctlTPUpgrades.Name = "ctlTPUpgrades";
            this.ctlTPUpgrades.Size = new System.Drawing.Size(480, 353);
            this.ctlTPUpgrades.TabIndex = 4;
            this.ctlTPUpgrades.Text = "tabPage1";
            this.ctlTPUpgrades.Title = "Upgrades";
            this.ctlTPUpgrades.ToolTipText = "Upgrades";
            // 
            // ctlUpgList
            // 
            this.ctlUpgList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.cmpColCode,
            this.cmpColMinVer,
            this.cmpColMaxVer,
            this.cmpColLangs});
            this.ctlUpgList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlUpgList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.ctlUpgList.HideSelection = false;
            this.ctlUpgList.LargeImageList = this.cmpImageList;
            this.ctlUpgList.Location = new System.Drawing.Point(8, 64);
            this.ctlUpgList.MultiSelect = false;
            this.ctlUpgList.Name = "ctlUpgList";
            this.ctlUpgList.Size = new System.Drawing.Size(464, 281);
            this.ctlUpgList.SmallImageList = this.cmpImageList;
            this.ctlUpgList.TabIndex = 1;
            this.ctlUpgList.View = System.Windows.Forms.View.Details;
            this.ctlUpgList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlUpgList_MouseUp);
            this.ctlUpgList.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlUpgList_KeyUp);
            this.ctlUpgList.SelectedIndexChanged += new System.EventHandler(this.ctlUpgList_SelectedIndexChanged);
            // 
            // cmpColCode
            // 
            this.cmpColCode.Text = "Upgrade Code";
            this.cmpColCode.Width = 160;
            // 
            // cmpColMinVer
            // 
            this.cmpColMinVer.Text = "Min. Version";
            this.cmpColMinVer.Width = 80;
            // 
            // cmpColMaxVer
            // 
            this.cmpColMaxVer.Text = "Max. Version";
            this.cmpColMaxVer.Width = 80;
            // 
            // cmpColLangs
            // 
            this.cmpColLangs.Text = "Languages";
            this.cmpColLangs.Width = 80;
            // 
            // ctlLabelTop
            // 
            this.ctlLabelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlLabelTop.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ctlLabelTop.Location = new System.Drawing.Point(8, 8);
            this.ctlLabelTop.Name = "ctlLabelTop";
            this.ctlLabelTop.Size = new System.Drawing.Size(464, 56);
            this.ctlLabelTop.TabIndex = 0;
            this.ctlLabelTop.Text = "Below is a list of the upgrades recognized by this product. Select an upgrade to " +
                "view its properties in the shared property grid. Right-click the list to create " +
                "a new upgrade or to delete an existing upgrade.";
            // 
            // ctlTPRawBuild
            // 
            this.ctlTPRawBuild.Controls.Add(this.ctlRawPropertyGrid);
            this.ctlTPRawBuild.Location = new System.Drawing.Point(0, 23);
            this.ctlTPRawBuild.Name = "ctlTPRawBuild";
            this.ctlTPRawBuild.Size = new System.Drawing.Size(480, 353);
            this.ctlTPRawBuild.TabIndex = 6;
            this.ctlTPRawBuild.Title = "Build Configuration";
            this.ctlTPRawBuild.ToolTipText = "Build Configuration";
            // 
            // ctlRawPropertyGrid
            // 
            this.ctlRawPropertyGrid.CommandsVisibleIfAvailable = true;
            this.ctlRawPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlRawPropertyGrid.HelpVisible = false;
            this.ctlRawPropertyGrid.LargeButtons = false;
            this.ctlRawPropertyGrid.LineColor = System.Drawing.SystemColors.Control;
            this.ctlRawPropertyGrid.Location = new System.Drawing.Point(0, 0);
            this.ctlRawPropertyGrid.Name = "ctlRawPropertyGrid";
            this.ctlRawPropertyGrid.Size = new System.Drawing.Size(480, 353);
            this.ctlRawPropertyGrid.TabIndex = 0;
            this.ctlRawPropertyGrid.Text = "PropertyGrid";
            this.ctlRawPropertyGrid.ToolbarVisible = false;
            this.ctlRawPropertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
            this.ctlRawPropertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
            this.ctlRawPropertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.ctlRawPropertyGrid_PropertyValueChanged);
            // 
            // cmpTP1ContextMenu
            // 
            this.cmpTP1ContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
            this.cmpCMNewcfg,
            this.cmpCMCreatecopy,
            this.cmpCMSep1,
            this.cmpCMSetdefault,
            this.cmpCMSep3,
            this.cmpCMDeletecfg});
            // 
            // cmpCMNewcfg
            // 
            this.cmpCMNewcfg.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMNewcfg.Image")));
            this.cmpCMNewcfg.Shortcut = System.Windows.Forms.Shortcut.Ins;
            this.cmpCMNewcfg.Text = "&New Configuration";
            this.cmpCMNewcfg.Click += new System.EventHandler(this.cmpCMNewcfg_Click);
            // 
            // cmpCMCreatecopy
            // 
            this.cmpCMCreatecopy.Enabled = false;
            this.cmpCMCreatecopy.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMCreatecopy.Image")));
            this.cmpCMCreatecopy.Text = "&Create Copy";
            this.cmpCMCreatecopy.Click += new System.EventHandler(this.cmpCMCreatecopy_Click);
            // 
            // cmpCMSetdefault
            // 
            this.cmpCMSetdefault.Enabled = false;
            this.cmpCMSetdefault.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMSetdefault.Image")));
            this.cmpCMSetdefault.Text = "&Set Default";
            this.cmpCMSetdefault.Click += new System.EventHandler(this.cmpCMSetdefault_Click);
            // 
            // cmpCMDeletecfg
            // 
            this.cmpCMDeletecfg.Enabled = false;
            this.cmpCMDeletecfg.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDeletecfg.Image")));
            this.cmpCMDeletecfg.Shortcut = System.Windows.Forms.Shortcut.Del;
            this.cmpCMDeletecfg.Text = "&Delete";
            this.cmpCMDeletecfg.Click += new System.EventHandler(this.cmpCMDeletecfg_Click);
            // 
            // cmpTP3ContextMenu
            // 
            this.cmpTP3ContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
            this.cmpCMInsert,
            this.cmpCMSep2,
            this.cmpCMDelete2});
            // 
            // cmpCMInsert
            // 
            this.cmpCMInsert.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMInsert.Image")));
            this.cmpCMInsert.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
            this.cmpCMInsertNewforthis,
            this.cmpCMInsertNewforanother});
            this.cmpCMInsert.Text = "&Insert New Upgrade";
            // 
            // cmpCMInsertNewforthis
            // 
            this.cmpCMInsertNewforthis.Text = "For Products With &My Upgrade Code";
            this.cmpCMInsertNewforthis.Click += new System.EventHandler(this.cmpCMInsertNewforthis_Click);
            // 
            // cmpCMInsertNewforanother
            // 
            this.cmpCMInsertNewforanother.Text = "For Products With &Another Upgrade Code";
            this.cmpCMInsertNewforanother.Click += new System.EventHandler(this.cmpCMInsertNewforanother_Click);
            // 
            // cmpCMDelete2
            // 
            this.cmpCMDelete2.Enabled = false;
            this.cmpCMDelete2.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDelete2.Image")));
            this.cmpCMDelete2.Shortcut = System.Windows.Forms.Shortcut.Del;
            this.cmpCMDelete2.Text = "&Delete";
            this.cmpCMDelete2.Click += new System.EventHandler(this.cmpCMDelete2_Click);
            // 
            // cmpTP2ContextMenu
            // 
            this.cmpTP2ContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
            this.cmpCMInsertFiles,
            this.cmpSepZ,
            this.cmpCMDeleteFiles});
            // 
            // cmpCMInsertFiles
            // 
            this.cmpCMInsertFiles.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMInsertFiles.Image")));
            this.cmpCMInsertFiles.Shortcut = System.Windows.Forms.Shortcut.Ins;
            this.cmpCMInsertFiles.Text = "&Insert Files...";
            this.cmpCMInsertFiles.Click += new System.EventHandler(this.cmpCMInsertFiles_Click);
            // 
            // cmpCMDeleteFiles
            // 
            this.cmpCMDeleteFiles.Enabled = false;
            this.cmpCMDeleteFiles.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDeleteFiles.Image")));
            this.cmpCMDeleteFiles.Shortcut = System.Windows.Forms.Shortcut.Del;
            this.cmpCMDeleteFiles.Text = "&Delete Files";
            this.cmpCMDeleteFiles.Click += new System.EventHandler(this.cmpCMDeleteFiles_Click);
            // 
            // cmpInsertFilesDlg
            // 
            this.cmpInsertFilesDlg.Filter = "All Files|*.*";
            this.cmpInsertFilesDlg.Multiselect = true;
            this.cmpInsertFilesDlg.RestoreDirectory = true;
            this.cmpInsertFilesDlg.Title = "Insert Support Files";
            // 
            // CCProdDist
            // 
            this.Controls.Add(this.ctlTabControl);
            this.Name = "CCProdDist";
            this.Size = new System.Drawing.Size(480, 376);
            this.ctlTabControl.ResumeLayout(false);
            this.ctlTPConfigs.ResumeLayout(false);
            this.ctlFillPanel.ResumeLayout(false);
            this.ctlLeftPanel.ResumeLayout(false);
            this.ctlTPSupport.ResumeLayout(false);
            this.ctlTPUpgrades.ResumeLayout(false);
            this.ctlTPRawBuild.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        // ICenterControl implemented
        public void AssignMainForm(IMainForm m)
        {
            // Stored only. Every use of mainForm comes later, from Attach onward.
            this.mainForm = m;
        }
        public void AssignProject(DataSet prj)
        {
            // The DataSet is not copied, so row changes made here are seen by the rest of the
            // program at once.
            this.project = prj;
        }

        // Attach
        public void Attach()
        {
            // Adds the Properties item to the menus, hooks the main form's shared grid, and looks
            // for the toolbar combo tagged "MSI". Detach undoes each step, so RefreshContents can
            // pair them.
            Cylerio.ObleNix.Library.Utility.AddPropertiesItem(cmpTP1ContextMenu, this.mainForm);
            Cylerio.ObleNix.Library.Utility.AddPropertiesItem(cmpTP2ContextMenu, this.mainForm);
            // The Configurations menu is attached first. ctlTabControl_SelectionChanged swaps in
            // the matching menu when the page changes.
            Cylerio.ObleNix.Library.Utility.AttachEditMenu(this.mainForm, cmpTP1ContextMenu);

            // The grid belongs to the main form. This control handles its PropertyValueChanged
            // event only between Attach and Detach, and ctlPropertyGrid_PropertyValueChanged sorts
            // the changes by object type.
            ctlPropertyGrid = mainForm.PropertyGrid;

            ctlPropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);

            // These editors are reached through their types rather than an instance, and their
            // events drive saving of the requirement and string collections while this page is
            // attached.
            RequirementCollectionEditor.ValueChanged += new EventHandler(RequirementCollectionEditor_ValueChanged);
            BootStrapStringCollectionEditor.ValueChanged += new EventHandler(BootStrapStringCollectionEditor_ValueChanged);

            RequirementCollectionEditor.Cancelled += new EventHandler(RequirementCollectionEditor_Cancelled);
            BootStrapStringCollectionEditor.Cancelled += new EventHandler(BootStrapStringCollectionEditor_Cancelled);

            // When several toolbar items carry the "MSI" tag, the last one found is kept.
            foreach(CommandBarItem it in this.mainForm.ToolBar.Items)
            {
                if (it.Tag != null && it.Tag.ToString().Equals("MSI"))
                    cmpCombo = (CommandBarComboItem)it;
            }

            // LoadData runs after the shared grid is assigned, because PopulateTP2 and PopulateTP3
            // clear ctlPropertyGrid.SelectedObject.
            LoadData();
        }
        public void Detach()
        {
            // Needs an earlier Attach: ctlPropertyGrid is dereferenced below, and it stays null
            // until Attach has run.
            Cylerio.ObleNix.Library.Utility.DelPropertiesItem(cmpTP1ContextMenu);
            Cylerio.ObleNix.Library.Utility.DelPropertiesItem(cmpTP2ContextMenu);
            Cylerio.ObleNix.Library.Utility.DetachEditMenus(mainForm);

            // A new delegate with the same target and method matches the one added in Attach, so
            // the handler is removed.
            ctlPropertyGrid.PropertyValueChanged -= new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
            RequirementCollectionEditor.ValueChanged -= new EventHandler(RequirementCollectionEditor_ValueChanged);
            BootStrapStringCollectionEditor.ValueChanged -= new EventHandler(BootStrapStringCollectionEditor_ValueChanged);
            RequirementCollectionEditor.Cancelled -= new EventHandler(RequirementCollectionEditor_Cancelled);
            BootStrapStringCollectionEditor.Cancelled -= new EventHandler(BootStrapStringCollectionEditor_Cancelled);

            cmpCombo = null;
        }
        public void RefreshContents()
        {
            // Detach before Attach keeps the handlers from being added twice, and Attach ends with
            // a full LoadData, so the pages show the current project.
            this.Detach();
            this.Attach();
        }

        private void LoadData()
        {
            ctlConfigList.SmallImageList = null;
            ctlConfigList.LargeImageList = null;
            ctlUpgList.SmallImageList = null;
            ctlUpgList.LargeImageList = null;
            ctlListSupportFiles.SmallImageList = null;
            ctlListSupportFiles.LargeImageList = null;

            ctlConfigList.SmallImageList = cmpImageList;
            ctlConfigList.LargeImageList = cmpImageList;
            ctlUpgList.SmallImageList = cmpImageList;
            ctlUpgList.LargeImageList = cmpImageList;
            ctlListSupportFiles.SmallImageList = cmpImageList;
            ctlListSupportFiles.LargeImageList = cmpImageList;

            // The tab strip is drawn with the main form's docking renderer, taken again on every
            // load.
            ctlTabControl.Renderer = this.mainForm.DockingManager.Renderer;

            // A failure on the Configurations page propagates to the caller. The same call for the
            // raw page has any exception ignored.
            NETXP.Library.Utility.FixPropertyGridsAndTreeViews(ctlTPConfigs);
            try
            {                
                NETXP.Library.Utility.FixPropertyGridsAndTreeViews(ctlTPRawBuild);
            }
            catch (Exception) { }

            // Built from the same sorter list, in the same column order, as in the constructor.
            this.lvs = new ListViewSortManager(ctlListSupportFiles, new Type[]
            {
                typeof(NETXP.Library.ListViewTextCaseInsensitiveSort),
                typeof (NETXP.Library.ListViewInt32Sort),
                typeof (NETXP.Library.ListViewDateSort),
                typeof (NETXP.Library.ListViewTextCaseInsensitiveSort)
            });

            // Without an ASBuildConfig table, only the raw page, which edits ASConfig's Location
            // and FileName, is shown in place of the Configurations and Support Files pages.
            // Otherwise the raw page is removed. LoadData runs after every edit, so the removals
            // are repeated each time and any exception from them is ignored. The Upgrades page is
            // populated in both cases.
            if (!this.project.Tables.Contains("ASBuildConfig"))
            {
                try
                {
                    ctlTabControl.TabPages.Remove(ctlTPConfigs);
                    ctlTabControl.TabPages.Remove(ctlTPSupport);
                    ctlTabControl.SelectedTab = ctlTPRawBuild;
                }
                catch (Exception) { }

                this.PopulateRawBuild();
            }
            else
            {
                try
                {
                    ctlTabControl.TabPages.Remove(ctlTPRawBuild);
                }
                catch (Exception) { }

                this.PopulateTP1();
                this.PopulateTP2();
            }
            // The Upgrade table is read in both modes, so the project needs one whichever pages
            // are shown.
            this.PopulateTP3();
        }
        private void SaveData()
        {
            // The rows are already changed in the DataSet when this runs. It only notifies the
            // main form through ProjectChanged. Edit handlers call it after writing and before any
            // reload.
            this.mainForm.ProjectChanged();
        }

        private void PopulateTP1()
        {
            // These items need a selected configuration. They stay off until
            // ctlConfigList_SelectedIndexChanged turns them on again.
            cmpCMDeletecfg.Enabled = false;
            cmpCMSetdefault.Enabled = false;
            cmpCMCreatecopy.Enabled = false;

            // The grid is emptied before the list is cleared, so it never shows an object for a
            // row that has no item.
            ctlPropertyGridTP1.SelectedObject = null;
            ctlConfigList.Items.Clear();
            ListViewItem li;
            DataRow[] selected;
            // Needs the ASBuildConfig and ASConfig tables. Items get image index 1 and the Name
            // column as text. The list sorts ascending by text, so the display order is not the
            // table order.
            foreach (DataRow row in project.Tables["ASBuildConfig"].Rows)
            {
                li = new ListViewItem(row["Name"].ToString(), 1);
                li.Tag = row;
                // Bold marks the configuration named by ASConfig's DefaultBuildConfig row. Other
                // handlers test Font.Bold to tell whether the selected item is the default.
                selected = project.Tables["ASConfig"].Select("Name='DefaultBuildConfig' AND Value='" + EscapeFilterValue(li.Text) + "'");
                if (selected != null && selected.Length > 0)
                {
                    li.Font = new Font(li.Font, FontStyle.Bold);
                }
                ctlConfigList.Items.Add(li);
                // The selection is restored by reference to the DataRow, so it survives a reload
                // only when selectedTP1 still holds a live row of this table.
                if (li.Tag == this.selectedTP1)
                   li.Selected = true;
            }
            // Scrolls the restored selection into view after the rebuild.
            if (ctlConfigList.SelectedItems != null && ctlConfigList.SelectedItems.Count > 0)
                ctlConfigList.SelectedItems[0].EnsureVisible();

            // The toolbar's configuration combo is rebuilt so it shows the current configuration
            // names.
            Formats.MSI.RepopulateConfigCombo(mainForm);
        }
        /// <summary>
        /// Fills the support-file list from ASSupportFile, which needs Path and Languages columns.
        /// Items get image index 2, and the four cells follow the column order expected by lvs.
        /// </summary>
        private void PopulateTP2()
        {
            cmpCMDeleteFiles.Enabled = false;

            // The shared grid is cleared because the support-file object it may show refers to an
            // item that is about to be removed.
            ctlPropertyGrid.SelectedObject = null;

            ctlListSupportFiles.Items.Clear();
            string[] row;
            string path;
            FileStream fs;
            int size;
            ListViewItem li;
            foreach (DataRow r in project.Tables["ASSupportFile"].Rows)
            {
                row = new string[4];
                path = r["Path"].ToString();
                row[0] = System.IO.Path.GetFileName(path);
                // Size and date are shown only for files that exist. A missing file keeps those
                // cells empty and is drawn in red.
                if (System.IO.File.Exists(path))
                {
                    // The size is read through an opened stream and shown as a plain byte count,
                    // which the Int32 sorter on that column orders numerically.
                    fs = File.OpenRead(path);
                    size = (int)fs.Length;
                    fs.Close();
                    row[1] = size.ToString();
                    // Short date in the current culture, ordered by the date sorter on that
                    // column.
                    row[2] = File.GetLastWriteTime(path).ToShortDateString();
                }
                row[3] = r["Languages"].ToString();
                li = new ListViewItem(row, 2);
                li.Tag = (object)r;
                if (!File.Exists(path))
                    li.ForeColor = Color.Red;
                ctlListSupportFiles.Items.Add(li);
            }
            if (ctlListSupportFiles.SelectedItems != null && ctlListSupportFiles.SelectedItems.Count > 0)
                ctlListSupportFiles.SelectedItems[0].EnsureVisible();
        }
        /// <summary>
        /// Fills the upgrade list from the Upgrade table with code, minimum version, maximum
        /// version and language, using image index 0, and selects the row held in selectedTP3 again
        /// by reference.
        /// </summary>
        private void PopulateTP3()
        {
            cmpCMDelete2.Enabled = false;

            // Cleared because an ObjUpgrade in the shared grid would belong to a row whose item is
            // being rebuilt.
            ctlPropertyGrid.SelectedObject = null;

            ctlUpgList.Items.Clear();
            string[] buffer;
            ListViewItem li;
            // A column that cannot be read leaves its cell empty.
            foreach (DataRow r in project.Tables["Upgrade"].Rows)
            {
                buffer = new string[4];
                // UpgradeCode is read without a guard, so a missing column stops the whole fill.
                buffer[0]= r["UpgradeCode"].ToString();
                try
                {
                    buffer[1] = r["VersionMin"].ToString();
                }
                catch (Exception) { }
                try
                {
                    buffer[2] = r["VersionMax"].ToString();
                }
                catch (Exception) { }
                try
                {
                    buffer[3] = r["Language"].ToString();
                }
                catch (Exception) { }
                li = new ListViewItem(buffer, 0);
                li.Tag = r;
                ctlUpgList.Items.Add(li);
                if (li.Tag == selectedTP3)
                   li.Selected = true;
            }
            if (ctlUpgList.SelectedItems != null && ctlUpgList.SelectedItems.Count > 0)
                ctlUpgList.SelectedItems[0].EnsureVisible();
        }
        /// <summary>
        /// Used only in the mode without ASBuildConfig. It puts ASConfig's Location and FileName
        /// values into a new ObjRawInfo for the raw grid.
        /// </summary>
        private void PopulateRawBuild()
        {
            // A new object on every call, so the raw grid handler always writes from the one now
            // shown.
            obj = new ObjRawInfo();
            try
            {
                // A missing ASConfig row leaves that property at its default.
                obj.OutputPath = project.Tables["ASConfig"].Select("Name='Location'")[0]["Value"].ToString();
            }
            catch (Exception) { }
            try
            {
                obj.OutputFile = project.Tables["ASConfig"].Select("Name='FileName'")[0]["Value"].ToString();
            }
            catch (Exception) { }
            ctlRawPropertyGrid.SelectedObject = obj;
        }

        /// <summary>
        /// The main form's shared property grid serves both the Support Files and Upgrades pages,
        /// so the change is routed by the type of the object it shows.
        /// </summary>
        private void ctlPropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // The object is read from the grid, not from the event, so the type check below sees
            // what the grid is showing now.
            object o = ctlPropertyGrid.SelectedObject;
            ObjUpgrade objsf;
            DataRow r2;
            if (o is ObjSupportFile)
            {
                // Written back only when exactly one file is selected, matching
                // ctlListSupportFiles_SelectedIndexChanged, which fills the grid only in that
                // case.
                if (ctlListSupportFiles.SelectedItems != null && ctlListSupportFiles.SelectedItems.Count == 1)
                {
                    DataRow r = (DataRow)ctlListSupportFiles.SelectedItems[0].Tag;
                    r["Path"] = (o as ObjSupportFile).Path;
                    r["Languages"] = (o as ObjSupportFile).Languages;
                    // SaveData comes before PopulateTP2, so the main form is told of the change
                    // before the list is rebuilt from the rows.
                    this.SaveData();
                    this.PopulateTP2();
                    foreach (ListViewItem li in ctlListSupportFiles.Items)
                    {
                        // Files are selected again by exact path match after the list is rebuilt.
                        if ((li.Tag as DataRow)["Path"].ToString().Equals((o as ObjSupportFile).Path))
                            li.Selected = true;
                    }
                }
            }
            else if (o is ObjUpgrade)
            {
                // With no upgrade selected there is no row to write, so the change stays only in
                // the grid object.
                if (selectedTP3 == null)
                    return;
                // The row comes from selectedTP3, not from the list, because the list may have
                // been rebuilt since the selection.
                r2 = (DataRow)selectedTP3;
                objsf = (ObjUpgrade)o;

                // An ActionProperty must be unique across the Upgrade table. A duplicate throws
                // before the row or the secure property list changes. The old name is taken out of
                // the secure list and the new one is added, so the list always matches the action
                // properties in use. The method returns early and leaves the other columns
                // unwritten in this pass.
                if (e.ChangedItem.Label.Equals("Action property"))
                {
                    // Without this check, an unchanged value would match the row's own
                    // ActionProperty in the loop below and be rejected as a duplicate.
                    if (e.ChangedItem.Value.Equals(e.OldValue))
                        return;
                    foreach (DataRow r in project.Tables["Upgrade"].Rows)
                    {
                        // The comparison is exact and case-sensitive, so "UPGRADE1" and "upgrade1"
                        // count as different names.
                        if (r["ActionProperty"].ToString().Equals(e.ChangedItem.Value.ToString()))
                        {
                            // The grid object is rebuilt from the unchanged row before the
                            // exception, so the grid shows the stored name again.
                            this.UpdatePropertyGridTP3();
                            throw new ArgumentException("The specified property name is not unique.");
                        }
                    }
                    Cylerio.ObleNix.Library.Utility.RemoveFromSecure(e.OldValue.ToString());
                    Cylerio.ObleNix.Library.Utility.AddToSecure(e.ChangedItem.Value.ToString());
                    // The row gets the name from the object, which holds the same value as the
                    // changed grid item.
                    r2["ActionProperty"] = objsf.ActionProperty;
                    this.SaveData();
                    this.LoadData();
                    return;
                }
                // Upgrade codes are stored as upper-case braced GUIDs, for example "{0A1B...}",
                // the same form used for product codes and new upgrade codes.
                r2["UpgradeCode"] = objsf.UpgradeCode.ToString("B").ToUpper();
                // An ignored bound is written as null, and a bound that is not ignored but empty
                // is written as an empty string.
                r2["VersionMin"] = objsf.IgnoreMinVersion ? null : (objsf.MinVersion == null ? "" : objsf.MinVersion);
                r2["VersionMax"] = objsf.IgnoreMaxVersion ? null : (objsf.MaxVersion == null ? "" : objsf.MaxVersion);
                // Languages is written exactly as typed, with no parsing or checking.
                r2["Language"] = objsf.Languages;
                // These bits follow the Attributes column of the Windows Installer Upgrade table:
                // 1 migrate feature states, 2 no remove, 4 ignore remove failure, 256 minimum
                // inclusive, 512 maximum inclusive, 1024 exclude languages. For example, migrate
                // plus minimum inclusive gives 1 | 256 = 257. UpdatePropertyGridTP3 decodes the
                // same values.
                int attr = 0;
                if (objsf.MigrateFeatureStates)
                    attr |= 1;
                if (objsf.NoRemove)
                    attr |= 2;
                if (objsf.IgnoreRemoveFailure)
                    attr |= 4;
                if (objsf.MinVersionInclusive)
                    attr |= 256;
                if (objsf.MaxVersionInclusive)
                    attr |= 512;
                if (objsf.ExcludeLanguages)
                    attr |= 1024;
                // Only the six bits listed above are set. Any other bits the row held before are
                // dropped here.
                r2["Attributes"] = attr;
                // RemoveAllFeatures writes null; otherwise the feature list is written, with an
                // empty string when none is given.
                r2["Remove"] = objsf.RemoveAllFeatures ? null : (objsf.Remove == null ? "" : objsf.Remove);
                // Kept so that PopulateTP3 selects this row again after the reload.
                selectedTP3 = r2;
                // SaveData and LoadData run after every write, and PopulateTP3 selects the row
                // again through selectedTP3.
                this.SaveData();
                this.LoadData();
            }
        }

        private void ctlTabControl_SelectionChanged(object sender, EventArgs e)
        {
            // The edit menu follows the selected page. The raw build page has no context menu, so
            // none is attached for it.
            Cylerio.ObleNix.Library.Utility.DetachEditMenus(mainForm);
            // Runs the same fix-up as LoadData, again ignoring any failure for the raw page.
            NETXP.Library.Utility.FixPropertyGridsAndTreeViews(ctlTPConfigs);
            try
            {
                NETXP.Library.Utility.FixPropertyGridsAndTreeViews(ctlTPRawBuild);
            }
            catch (Exception) { }

            if (ctlTabControl.SelectedTab == ctlTPConfigs)
                Cylerio.ObleNix.Library.Utility.AttachEditMenu(mainForm, cmpTP1ContextMenu);
            else if (ctlTabControl.SelectedTab == ctlTPSupport)
                Cylerio.ObleNix.Library.Utility.AttachEditMenu(mainForm, cmpTP2ContextMenu);
            else if (ctlTabControl.SelectedTab == ctlTPUpgrades)
                Cylerio.ObleNix.Library.Utility.AttachEditMenu(mainForm, cmpTP3ContextMenu);
        }

        /// <summary>
        /// Only the right button opens the menu, drawn with the main form's command bar renderer at
        /// the mouse position in the list's coordinates.
        /// </summary>
        private void ctlConfigList_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                cmpTP1ContextMenu.Renderer = this.mainForm.CommandBarManager.Renderer;
                cmpTP1ContextMenu.Show((Control)sender, new Point(e.X, e.Y));
            }
        }

        private void ctlConfigList_KeyUp(object sender, KeyEventArgs e)
        {
            // Shift+F10 and the Apps key open the menu at the list's top-left corner, since there
            // is no mouse position.
            if ((e.Shift && e.KeyCode.Equals(Keys.F10)) || e.KeyCode.Equals(Keys.Apps))
            {
                cmpTP1ContextMenu.Renderer = this.mainForm.CommandBarManager.Renderer;
                cmpTP1ContextMenu.Show((Control)sender, new Point(0, 0));
            }
        }

        /// <summary>
        /// Keyboard version of the upgrade-list menu, working the same way as ctlConfigList_KeyUp.
        /// </summary>
        private void ctlUpgList_KeyUp(object sender, KeyEventArgs e)
        {
            if ((e.Shift && e.KeyCode.Equals(Keys.F10)) || e.KeyCode.Equals(Keys.Apps))
            {
                cmpTP3ContextMenu.Renderer = this.mainForm.CommandBarManager.Renderer;
                cmpTP3ContextMenu.Show((Control)sender, new Point(0, 0));
            }
        }

        /// <summary>
        /// Right-click opens the upgrade menu at the mouse position, working the same way as
        /// ctlConfigList_MouseUp.
        /// </summary>
        private void ctlUpgList_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                cmpTP3ContextMenu.Renderer = this.mainForm.CommandBarManager.Renderer;
                cmpTP3ContextMenu.Show((Control)sender, new Point(e.X, e.Y));
            }
        }

        /// <summary>
        /// Builds the grid object for the selected configuration from its ASBuildConfig row and the
        /// rows with the same Config_ in the bootstrap, requirement, environment-variable, string
        /// and media tables. Flags are stored as 1 or 0. Any missing row or unparsable value clears
        /// both the grid and the selection.
        /// </summary>
        private void UpdatePropertyGridTP1()
        {
            // Both values are created before the null check. With no selection the method returns
            // and leaves the grid as it was.
            ObjBuildCfg objbuildcfg = new ObjBuildCfg();
            BootStrapString[] ss = SystemStrings;
            if (selectedTP1 == null)
                return;

            DataRow r = (DataRow)this.selectedTP1;
            try
            {
                objbuildcfg.MainCfg.Name = r["Name"].ToString();
                // Flags are parsed as integers: "1" gives true, while "0" or "2" give false. A
                // DBNull turns into an empty string, which int.Parse rejects, so the catch below
                // clears the grid.
                objbuildcfg.MainCfg.ObleNixBranding = int.Parse(r["Branding"].ToString()) == 1;
                if (r["CertFile"] != System.DBNull.Value && r["CertFile"] != null)
                    objbuildcfg.MainCfg.DigitalSignatureCert = r["CertFile"].ToString();
                if (r["PvkFile"] != System.DBNull.Value && r["PvkFile"] != null)
                    objbuildcfg.MainCfg.DigitalSignatureKey = r["PvkFile"].ToString();
                objbuildcfg.MainCfg.GenerateAutoRun = int.Parse(r["GenerateAutoRun"].ToString()) == 1;
                objbuildcfg.MainCfg.GeneratePDF = int.Parse(r["GeneratePDF"].ToString()) == 1;
                objbuildcfg.MainCfg.Language = int.Parse(r["Language"].ToString());
                objbuildcfg.MainCfg.OutputPath = r["OutputPath"].ToString();
                objbuildcfg.MainCfg.OutputFile = r["OutputFile"].ToString();
                // The stored integer is cast straight to MSIVersion. A number that names no member
                // still gets through, and only text that is not a number fails.
                objbuildcfg.MainCfg.SchemaVersion = (MSIVersion)int.Parse(r["SchemaVersion"].ToString());
                if (r["ExcludeFeatures"] != System.DBNull.Value && r["ExcludeFeatures"] != null)
                    objbuildcfg.MainCfg.ExcludeFeatures = r["ExcludeFeatures"].ToString().Split(';');
                if (r["ProductCode"] != System.DBNull.Value && r["ProductCode"] != null)
                {
                    try
                    {
                        objbuildcfg.MainCfg.ProductCode = new Guid(r["ProductCode"].ToString());
                    }
                    catch (Exception)
                    {
                        // A malformed product code becomes Guid.Empty, which CreateNew writes back
                        // as null.
                        objbuildcfg.MainCfg.ProductCode = Guid.Empty;
                    }
                }
                objbuildcfg.MainCfg.EnableUpdater = int.Parse(r["EnableUpdater"].ToString()) == 1;
                try
                {
                    // A missing UpdateURL column leaves the property at its default instead of
                    // failing the whole load.
                    objbuildcfg.MainCfg.UpdateURL = r["UpdateURL"].ToString();
                }
                catch (Exception) { }

                // Sequence is parsed without a guard, so an empty or non-numeric value clears the
                // grid through the catch below.
                objbuildcfg.MainCfg.Sequence = int.Parse(r["Sequence"].ToString());

                // Each configuration is expected to have exactly one ASBootStrap row and one
                // ASMedia row. A missing row throws and clears the grid in the handler below.
                r = project.Tables["ASBootStrap"].Select("Config_='" + EscapeFilterValue(objbuildcfg.MainCfg.Name) + "'")[0];
                objbuildcfg.BootStrap.Enable = int.Parse(r["Enable"].ToString()) == 1;
                if (r["CertFile"] != System.DBNull.Value && r["CertFile"] != null)
                    objbuildcfg.BootStrap.DigitalSignatureCert = r["CertFile"].ToString();
                if (r["PvkFile"] != System.DBNull.Value && r["PvkFile"] != null)
                    objbuildcfg.BootStrap.DigitalSignatureKey = r["PvkFile"].ToString();
                objbuildcfg.BootStrap.FileName = r["FileName"].ToString();
                if (r["MSICommandLineArgs"] != null && r["MSICommandLineArgs"] != System.DBNull.Value)
                    objbuildcfg.BootStrap.MSICommandLineArgs = r["MSICommandLineArgs"].ToString();
                objbuildcfg.BootStrap.ContinueIfOSNotFound = int.Parse(r["ContinueIfOSNotFound"].ToString()) == 1;
                if (r["HelpFile"] != null && r["HelpFile"] != System.DBNull.Value)
                    objbuildcfg.BootStrap.HelpFile = r["HelpFile"].ToString();
                objbuildcfg.BootStrap.NoUI = int.Parse(r["NoUI"].ToString()) == 1;
                try
                {
                    // SingleFile is optional. A null or DBNull leaves the default, and a parse or
                    // column failure is ignored instead of clearing the grid.
                    if (r["SingleFile"] != null && r["SingleFile"] != System.DBNull.Value)
                        objbuildcfg.BootStrap.SingleFile = int.Parse(r["SingleFile"].ToString()) == 1;
                }
                catch (Exception) { }
                objbuildcfg.BootStrap.RequiredOS = r["RequiredOS"].ToString();
                objbuildcfg.BootStrap.WebInstaller = int.Parse(r["WebInstaller"].ToString()) == 1;
                if (r["BaseURL"] != null && r["BaseURL"] != System.DBNull.Value)
                    objbuildcfg.BootStrap.BaseURL = r["BaseURL"].ToString();

                Requirement req;
                ReqEnvVar reqev;
                BootStrapString bss;
                // Requirements are read in ascending ID order, which is the order CreateNew
                // numbered them, so a rewrite keeps their order.
                foreach (DataRow dr in project.Tables["ASBootStrapRequirements"].Select("Config_='" + EscapeFilterValue(objbuildcfg.MainCfg.Name) + "'", "ID ASC"))
                {
                    req = new Requirement();
                    req.FriendlyName = dr["FriendlyName"].ToString();
                    req.SearchFile = dr["SearchFile"].ToString();
                    req.RequiredVer = dr["RequiredVer"].ToString();
                    req.ESTDLSize = int.Parse(dr["ESTDLSize"].ToString());
                    if (dr["SourceFileNT"] != null && dr["SourceFileNT"] != System.DBNull.Value)
                        req.SourceFileNT = dr["SourceFileNT"].ToString();
                    if (dr["SourceFile95"] != null && dr["SourceFile95"] != System.DBNull.Value)
                        req.SourceFile95 = dr["SourceFile95"].ToString();
                    req.DestFileName = dr["DestFileName"].ToString();
                    if (dr["RunParams"] != null && dr["RunParams"] != System.DBNull.Value)
                        req.RunParams = dr["RunParams"].ToString();
                    req.InfoURL = dr["InfoURL"].ToString();
                    // A requirement's variables are the rows with the same configuration and with
                    // Req_ equal to the requirement's ID. The ID is put into the filter unescaped,
                    // as a number.
                    foreach (DataRow dr2 in project.Tables["ASBootStrapEnvVars"].Select("Config_='" + EscapeFilterValue(objbuildcfg.MainCfg.Name) + "' AND Req_='" + dr["ID"].ToString() + "'"))
                    {
                        reqev = new ReqEnvVar();
                        reqev.VarName = dr2["VarName"].ToString();
                        // A null or DBNull ValueName stays null, so CreateNew writes it back as
                        // null.
                        reqev.ValueName = dr2["ValueName"] != null && dr2["ValueName"] != System.DBNull.Value ? dr2["ValueName"].ToString() : null;
                        // The text is compared, not parsed, so a missing or odd value gives false
                        // and does not throw.
                        reqev.IsRegVar = dr2["IsRegVar"].ToString().Equals("1");
                        reqev.RegPath = dr2["RegPath"] != null && dr2["RegPath"] != System.DBNull.Value ? dr2["RegPath"].ToString() : null;
                        req.EnvVars.Add(reqev);
                    }
                    objbuildcfg.BootStrap.RequiredComponents.Add(req);
                }
                // Strings are read in table order with no sort, and CreateNew writes them back in
                // the order they are held.
                foreach (DataRow dr2 in project.Tables["ASBootStrapStrings"].Select("Config_='" + EscapeFilterValue(objbuildcfg.MainCfg.Name) + "'"))
                {
                    bss = new BootStrapString();
                    // The ID goes into the _id field itself, and the test below compares it
                    // through the ID property.
                    bss._id = dr2["ID"].ToString();
                    if (dr2["Value"] != null && dr2["Value"] != System.DBNull.Value)
                        bss.Value = new LocalizableString(dr2["Value"].ToString());
                    // A string whose ID is one of SystemStrings is flagged as a system string.
                    foreach (BootStrapString b in ss)
                    {
                        if (b.ID.Equals(bss.ID))
                        {
                            bss.system = true;
                            break;
                        }
                    }
                    objbuildcfg.BootStrap.Strings.Add(bss);
                }

                r = project.Tables["ASMedia"].Select("Config_='" + EscapeFilterValue(objbuildcfg.MainCfg.Name) + "'")[0];
                // Like SchemaVersion, the storage method and compression type are cast straight
                // from stored integers.
                objbuildcfg.Media.FileStorageMethod = (StorageMethod)int.Parse(r["FileStorageMethod"].ToString());
                objbuildcfg.Media.CABCompressionType = (CompressionType)int.Parse(r["CABCompressionType"].ToString());
                objbuildcfg.Media.DiskSizeLimit = int.Parse(r["DiskSizeLimit"].ToString());
                // The grid is given the object only after every table has been read, so a
                // half-built configuration is never shown.
                this.ctlPropertyGridTP1.SelectedObject = objbuildcfg;
            }
            catch (Exception)
            {
                this.ctlPropertyGridTP1.SelectedObject = null;
                // Clearing the selection too means a later PopulateTP1 will not try to select this
                // row again.
                this.selectedTP1 = null;
            }
        }

        /// <summary>
        /// The bold item is the default configuration, so Set Default stays disabled for it. Delete
        /// refuses it for the same reason.
        /// </summary>
        private void ctlConfigList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ctlConfigList.SelectedItems != null && ctlConfigList.SelectedItems.Count > 0)
            {
                cmpCMDeletecfg.Enabled = true;
                cmpCMSetdefault.Enabled = true;
                cmpCMCreatecopy.Enabled = true;
                // The row is stored before the grid is built, because UpdatePropertyGridTP1 reads
                // selectedTP1 and not the list.
                selectedTP1 = ((DataRow)ctlConfigList.SelectedItems[0].Tag);
                if (ctlConfigList.SelectedItems[0].Font.Bold)
                {
                    cmpCMSetdefault.Enabled = false;
                }
                this.UpdatePropertyGridTP1();
            }
            else
            {
                cmpCMDeletecfg.Enabled = false;
                cmpCMSetdefault.Enabled = false;
                cmpCMCreatecopy.Enabled = false;

                // With nothing selected, both the grid and selectedTP1 are cleared, so edits and
                // reloads have no row to target.
                ctlPropertyGridTP1.SelectedObject = null;
                selectedTP1 = null;
            }
        }

        private void UpdatePropertyGridTP3()
        {
            // This local obj hides the raw-page field of the same name, and the method never
            // touches that field. The result goes to the shared grid.
            ObjUpgrade obj = new ObjUpgrade();
            if (selectedTP3 == null)
                return;

            DataRow r = (DataRow)selectedTP3;
            try
            {
                // A malformed or missing upgrade code throws, and the catch below clears both the
                // shared grid and selectedTP3.
                obj.UpgradeCode = new Guid(r["UpgradeCode"].ToString());
                try
                {
                    // Reverses the writer: DBNull leaves MinVersion null, so IgnoreMinVersion is
                    // set below, while an empty string keeps the bound with an empty value.
                    if (r["VersionMin"] != System.DBNull.Value)
                        obj.MinVersion = r["VersionMin"].ToString();
                }
                catch (Exception) { }
                try
                {
                    if (r["VersionMax"] != System.DBNull.Value)
                        obj.MaxVersion = r["VersionMax"].ToString();
                }
                catch (Exception) { }
                try
                {
                    obj.Languages = r["Language"].ToString();
                }
                catch (Exception) { }
                if (obj.MinVersion == null)
                    obj.IgnoreMinVersion = true;
                if (obj.MaxVersion == null)
                    obj.IgnoreMaxVersion = true;
                // Example: 1536 is 1024 | 512, which sets ExcludeLanguages and MaxVersionInclusive
                // and leaves the other four flags false.
                int attr = int.Parse(r["Attributes"].ToString());
                if ((attr & 1) == 1)
                    obj.MigrateFeatureStates = true;
                if ((attr & 2) == 2)
                    obj.NoRemove = true;
                if ((attr & 4) == 4)
                    obj.IgnoreRemoveFailure = true;
                if ((attr & 256) == 256)
                    obj.MinVersionInclusive = true;
                if ((attr & 512) == 512)
                    obj.MaxVersionInclusive = true;
                if ((attr & 1024) == 1024)
                    obj.ExcludeLanguages = true;
                try
                {
                    if (r["Remove"] != System.DBNull.Value)
                        obj.Remove = r["Remove"].ToString();
                }
                catch (Exception) { }
                // As with the version bounds, DBNull in Remove becomes RemoveAllFeatures, and an
                // empty string keeps an empty feature list.
                if (obj.Remove == null)
                    obj.RemoveAllFeatures = true;
                obj.ActionProperty = r["ActionProperty"].ToString();
                this.ctlPropertyGrid.SelectedObject = obj;
            }
            catch (Exception)
            {
                this.ctlPropertyGrid.SelectedObject = null;
                this.selectedTP3 = null;
            }
        }

        private void ctlUpgList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ctlUpgList.SelectedItems != null && ctlUpgList.SelectedItems.Count > 0)
            {
                cmpCMDelete2.Enabled = true;
                // Held by reference, so PopulateTP3 can select the same row again after a reload.
                selectedTP3 = (DataRow)ctlUpgList.SelectedItems[0].Tag;
                this.UpdatePropertyGridTP3();
            }
            else
            {
                cmpCMDelete2.Enabled = false;
                // The shared grid is cleared only when the upgrade list loses its selection.
                // Selecting another item replaces the object through UpdatePropertyGridTP3.
                ctlPropertyGrid.SelectedObject = null;
                selectedTP3 = null;
            }
        }

        private static string EscapeFilterValue(string s)
        {
            // Doubles each single quote so a name can sit inside a quoted DataTable.Select
            // literal. For example, Bob's becomes Bob''s.
            return s.Replace("'", "''");
        }
        /// <summary>
        /// Clears selectedTP1 when its row is deleted, so a reload does not try to select a row
        /// that is gone.
        /// </summary>
        private void DeleteRows(DataRow[] ra)
        {
            foreach (DataRow r in ra)
            {
                // A row still in the Added state is removed from its table at once by Delete.
                // Other rows are only marked as deleted until AcceptChanges.
                r.Delete();
                if (this.selectedTP1 == r)
                    this.selectedTP1 = null;
            }
        }
        /// <summary>
        /// Deletes every row of one configuration across its tables, matched by name (Config_ or
        /// Name). The environment-variable rows are found through the requirement rows, so they
        /// must go before the requirement rows are deleted. Select skips deleted rows, so it could
        /// not reach them afterwards. AcceptChanges then drops the deleted rows from each table.
        /// </summary>
        private void DeleteCfg(ObjBuildCfg o)
        {
            foreach (DataRow dr in project.Tables["ASBootStrapRequirements"].Select("Config_='" + EscapeFilterValue(o.MainCfg.Name) + "'"))
            {
                DeleteRows(project.Tables["ASBootStrapEnvVars"].Select("Config_='" + EscapeFilterValue(o.MainCfg.Name) + "' AND Req_='" + dr["ID"].ToString() + "'"));
            }
            // The remaining tables are deleted in an order that does not matter, since each is
            // matched on its own name column.
            DeleteRows(project.Tables["ASBuildConfig"].Select("Name='" + EscapeFilterValue(o.MainCfg.Name) + "'"));
            DeleteRows(project.Tables["ASBootStrap"].Select("Config_='" + EscapeFilterValue(o.MainCfg.Name) + "'"));
            DeleteRows(project.Tables["ASBootStrapRequirements"].Select("Config_='" + EscapeFilterValue(o.MainCfg.Name) + "'"));
            DeleteRows(project.Tables["ASBootStrapStrings"].Select("Config_='" + EscapeFilterValue(o.MainCfg.Name) + "'"));
            DeleteRows(project.Tables["ASMedia"].Select("Config_='" + EscapeFilterValue(o.MainCfg.Name) + "'"));
            // AcceptChanges commits every pending change in each of these tables, not just these
            // deletions, so the rows added by an earlier CreateNew also stop counting as Added.
            project.Tables["ASMedia"].AcceptChanges();
            project.Tables["ASBootStrapStrings"].AcceptChanges();
            project.Tables["ASBootStrapRequirements"].AcceptChanges();
            project.Tables["ASBootStrapEnvVars"].AcceptChanges();
            project.Tables["ASBootStrap"].AcceptChanges();
            project.Tables["ASBuildConfig"].AcceptChanges();
        }


        /// <summary>
        /// A cancelled collection edit rebuilds the grid object from the stored rows, discarding
        /// changes made to the object in memory.
        /// </summary>
        private void BootStrapStringCollectionEditor_Cancelled(object sender, EventArgs e) { this.UpdatePropertyGridTP1(); }
        private void RequirementCollectionEditor_Cancelled(object sender, EventArgs e) { this.UpdatePropertyGridTP1(); }
        /// <summary>
        /// Every edit in the configuration grid rewrites the whole configuration. Its rows are
        /// deleted under the name still stored and then recreated from the edited object. A rename
        /// has already been written into the object by the grid, so the old name is put back first
        /// so that DeleteCfg finds the rows. The new name is applied only after the delete.
        /// </summary>
        private void ctlPropertyGridTP1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // The change arrives already applied to this object, so the code only needs to handle
            // the name and then rewrite.
            ObjBuildCfg o = (ObjBuildCfg)ctlPropertyGridTP1.SelectedObject;
            string s2 = "";
            // s2 holds the new name only for a rename. For any other property it stays an empty
            // string and is not used.
            if (e.ChangedItem.Label.Equals("Name"))
                s2 = e.ChangedItem.Value.ToString();

            if (e.ChangedItem.Label.Equals("Name"))
            {
                string oldName = e.OldValue.ToString();
                o.MainCfg.Name = oldName;
                if (!s2.Equals(oldName))
                {
                    // A duplicate name stops here, after the object has been given back its old
                    // name, so the grid keeps showing the old name and no rows are touched.
                    if (project.Tables["ASBuildConfig"].Select("Name='" + EscapeFilterValue(s2) + "'").Length > 0)
                    {
                        Msg.Notify(this, Application.ProductName, "Another configuration already exists with this name. Please specify another name.");
                        return;
                    }
                    // The default build configuration is stored by name in ASConfig, so its
                    // pointer must follow the rename or no configuration stays marked as default.
                    DataRow[] defaults = project.Tables["ASConfig"].Select("Name='DefaultBuildConfig' AND Value='" + EscapeFilterValue(oldName) + "'");
                    // Only the first matching DefaultBuildConfig row is moved to the new name.
                    if (defaults.Length > 0)
                        defaults[0]["Value"] = s2;
                }
            }

            // The items are cleared before the rows are deleted, so no list item keeps a tag to a
            // deleted row until LoadData repopulates the list.
            this.ctlConfigList.Items.Clear();

            // DeleteCfg runs while the object carries the old name, so it finds the stored rows.
            this.DeleteCfg(o);

            if (e.ChangedItem.Label.Equals("Name"))
                o.MainCfg.Name = s2;

            // The object already holds its strings, so the system strings are not added again.
            this.CreateNew(o, false);

            this.SaveData();
            this.LoadData();
        }
        /// <summary>
        /// Writes one configuration object into ASBuildConfig, ASBootStrap,
        /// ASBootStrapRequirements, ASBootStrapEnvVars, ASBootStrapStrings and ASMedia. The values
        /// are positional, so each array must keep the column order of its table. With
        /// populateStrings true, the fixed system strings are appended first, which is done for a
        /// configuration made by the wizard.
        /// </summary>
        private void CreateNew(ObjBuildCfg o, bool populateStrings)
        {
            // Joins the feature names with ';' and trims the trailing one. For example, FeatA and
            // FeatB give "FeatA;FeatB;", then "FeatA;FeatB". A null list gives an empty string.
            string exf = "";
            if (o.MainCfg.ExcludeFeatures != null)
            {
                foreach (string s in o.MainCfg.ExcludeFeatures)
                    exf += s + ";";
                if (exf.EndsWith(";"))
                    exf = exf.Substring(0, exf.Length - 1);
            }
            // AddRange changes the object's own collection, so the added strings stay on it after
            // the call.
            if (populateStrings)
                o.BootStrap.Strings.AddRange(CCProdDist.SystemStrings);

            // The new row becomes the selection, so the repopulated list selects it again after a
            // rename, copy or property edit.
            selectedTP1 = project.Tables["ASBuildConfig"].Rows.Add(new object[]
            {
                o.MainCfg.Name,
                o.MainCfg.ObleNixBranding ? 1 : 0,
                o.MainCfg.DigitalSignatureCert,
                o.MainCfg.DigitalSignatureKey,
                o.MainCfg.GenerateAutoRun ? 1 : 0,
                o.MainCfg.GeneratePDF ? 1 : 0,
                o.MainCfg.Language,
                o.MainCfg.OutputPath,
                o.MainCfg.OutputFile,
                (int)o.MainCfg.SchemaVersion,
                exf,
                !o.MainCfg.ProductCode.Equals(Guid.Empty) ? o.MainCfg.ProductCode.ToString("B").ToUpper() : null,
                o.MainCfg.EnableUpdater ? 1 : 0,
                o.MainCfg.UpdateURL,
                o.MainCfg.Sequence
            });

            // One bootstrap row per configuration, with SingleFile stored last as 1 or 0.
            // UpdatePropertyGridTP1 reads it back by column name.
            project.Tables["ASBootStrap"].Rows.Add(new object[]
            {
                o.MainCfg.Name,
                o.BootStrap.Enable ? 1 : 0,
                o.BootStrap.DigitalSignatureCert,
                o.BootStrap.DigitalSignatureKey,
                o.BootStrap.FileName,
                o.BootStrap.MSICommandLineArgs,
                o.BootStrap.ContinueIfOSNotFound ? 1 : 0,
                o.BootStrap.HelpFile,
                o.BootStrap.NoUI ? 1 : 0,
                o.BootStrap.RequiredOS,
                o.BootStrap.WebInstaller ? 1 : 0,
                o.BootStrap.BaseURL,
                o.BootStrap.SingleFile ? 1 : 0
            });

            // Requirement IDs are renumbered from 1 in list order on every write. The
            // environment-variable rows carry the same number in Req_, which keeps them linked.
            // For example, a second requirement with two variables gives three rows, all with ID
            // or Req_ equal to 2.
            int i = 1;
            foreach (Requirement req in o.BootStrap.RequiredComponents)
            {
                project.Tables["ASBootStrapRequirements"].Rows.Add(new object[]
                {
                    o.MainCfg.Name,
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
                foreach (ReqEnvVar v in req.EnvVars)
                {
                    project.Tables["ASBootStrapEnvVars"].Rows.Add(new object[]
                    {
                        o.MainCfg.Name,
                        i,
                        v.VarName,
                        v.ValueName,
                        v.IsRegVar ? 1 : 0,
                        v.RegPath
                    });
                }
                i++;
            }
            // Each string's value is turned into the stored field by GetFieldFromString before it
            // is written.
            foreach (BootStrapString s in o.BootStrap.Strings)
            {
                project.Tables["ASBootStrapStrings"].Rows.Add(new object[]
                {
                    o.MainCfg.Name,
                    s.ID,
                    Cylerio.ObleNix.Library.Utility.GetFieldFromString(s.Value)
                });
            }

            // One media row per configuration, with the storage method and compression type stored
            // as their integer values.
            project.Tables["ASMedia"].Rows.Add(new object[]
            {
                o.MainCfg.Name,
                (int)o.Media.FileStorageMethod,
                (int)o.Media.CABCompressionType,
                o.Media.DiskSizeLimit
            });

            // The first configuration written while no default exists becomes the default.
            if (project.Tables["ASConfig"].Select("Name='DefaultBuildConfig'").Length <= 0)
                project.Tables["ASConfig"].Rows.Add(new object[] { "DefaultBuildConfig", o.MainCfg.Name });
        }

        private void cmpCMNewcfg_Click(object sender, EventArgs e)
        {
            // The wizard is given the project, and on OK its Config object is written as a new
            // configuration.
            NewCfgWizard w = new NewCfgWizard();
            w.Project = project;
            if (w.ShowDialog(this) == DialogResult.OK)
            {
                // true adds the fixed system strings, which only a configuration made by the
                // wizard gets here.
                this.CreateNew(w.Config, true);
                this.SaveData();
                this.LoadData();
            }
        }
        private void cmpCMDeletecfg_Click(object sender, EventArgs e)
        {
            // Does nothing while no configuration is selected, because SelectedItems[0] is read
            // right after.
            if (cmpCMDeletecfg.Enabled)
            {
                // The default configuration cannot be deleted, only replaced as default first.
                if (ctlConfigList.SelectedItems[0].Font.Bold)
                {
                    Msg.Notify(this, Application.ProductName, "You cannot delete the default build configuration.");
                    return;
                }
                if (Msg.AskIsYes(this, Application.ProductName, "Are you sure you want to delete the selected build configuration?"))
                {
                    // The name is read before Items.Clear, which would empty SelectedItems.
                    string name = ctlConfigList.SelectedItems[0].Text;
                    ctlConfigList.Items.Clear();
                    // When the grid has no object, for example after a failed load, a bare object
                    // with only the name lets DeleteCfg still match the rows.
                    ObjBuildCfg o = this.ctlPropertyGridTP1.SelectedObject as ObjBuildCfg;
                    if (o == null)
                    {
                        o = new ObjBuildCfg();
                        o.MainCfg.Name = name;
                    }
                    this.ctlPropertyGridTP1.SelectedObject = null;
                    // The selection is dropped before the delete, so LoadData does not try to
                    // select a removed row.
                    this.selectedTP1 = null;
                    DeleteCfg(o);
                    this.SaveData();
                    this.LoadData();
                }
            }
        }
        /// <summary>
        /// Returns "UPGRADE" plus the smallest n from 1 up that no Upgrade row uses. The scan
        /// restarts from the first row after every hit. For example, rows using UPGRADE1 and
        /// UPGRADE2 give UPGRADE3. An empty table gives UPGRADE1.
        /// </summary>
        private string CreateNewActionProperty()
        {
            int ni = 1;
            string s = "UPGRADE" + ni;
            bool b = false;
            do
            {
                b = false;
                foreach (DataRow r in project.Tables["Upgrade"].Rows)
                {
                    // s is set inside the loop, so with an empty table the loop never runs and the
                    // "UPGRADE1" set above is returned.
                    s = "UPGRADE" + ni.ToString();
                    if (r["ActionProperty"].ToString().Equals(s))
                    {
                        b = true;
                        ni++;
                        break;
                    }
                }
            } while (b);
            return s;
        }
        private void cmpCMInsertNewforthis_Click(object sender, EventArgs e)
        {
            try
            {
                // The name is chosen before the insert, so it is unique among the rows present
                // then.
                string ap = CreateNewActionProperty();

                // Row for this product's own upgrade code: no minimum version, maximum version set
                // to the current ProductVersion, attributes 0 (both bounds exclusive), empty
                // Remove. Any failure, such as a missing Property row, is passed to the main form
                // as critical.
                project.Tables["Upgrade"].Rows.Add(new object[]
                {
                    project.Tables["Property"].Select("Property='UpgradeCode'")[0]["Value"].ToString(),
                    null,
                    project.Tables["Property"].Select("Property='ProductVersion'")[0]["Value"].ToString(),
                    null,
                    0,
                    "",
                    ap
                });
                // Every new action property is added to the secure list, and upgrade deletion
                // removes it again, keeping the two paired.
                Cylerio.ObleNix.Library.Utility.AddToSecure(ap);
                this.SaveData();
                this.LoadData();
            }
            catch (Exception ex)
            {
                // Errors go to the main form at critical level instead of escaping the menu click.
                this.mainForm.HandleException(ex, ErrorLevel.CRITICAL);
            }
        }
        private void cmpCMInsertNewforanother_Click(object sender, EventArgs e)
        {
            // An unrelated product gets a freshly generated upgrade code and a default maximum
            // version of "1.0".
            NETXP.Win32.API.GUID g = new NETXP.Win32.API.GUID();
            NETXP.Win32.API.UuidCreate(ref g);
            Guid uc = new Guid(g.Data1, g.Data2, g.Data3, g.Data4);
            string ap = CreateNewActionProperty();
            // Same row layout as cmpCMInsertNewforthis_Click, but with no try block here, so a
            // failure goes back to the caller.
            project.Tables["Upgrade"].Rows.Add(new object[]
            {
                uc.ToString("B").ToUpper(),
                null,
                "1.0",
                null,
                0,
                "",
                ap
            });
            Cylerio.ObleNix.Library.Utility.AddToSecure(ap);
            this.SaveData();
            this.LoadData();
        }
        private void cmpCMDelete2_Click(object sender, EventArgs e)
        {
            // Does nothing while no upgrade is selected, because selectedTP3 is dereferenced
            // below.
            if (cmpCMDelete2.Enabled)
            {
                if (Msg.AskIsYes(this, Application.ProductName, "Are you sure you want to delete the selected upgrade configuration?"))
                {
                    // The items are cleared before the delete, so no item keeps a tag to the
                    // deleted row until LoadData repopulates the list.
                    ctlUpgList.Items.Clear();
                    // The action property is read and removed from the secure list before Delete,
                    // because a DataRow's current values cannot be read once it is deleted.
                    Cylerio.ObleNix.Library.Utility.RemoveFromSecure(((DataRow)this.selectedTP3)["ActionProperty"].ToString());
                    ((DataRow)this.selectedTP3).Delete();
                    this.ctlPropertyGrid.SelectedObject = null;
                    this.selectedTP3 = null;
                    // Commits every pending change in the Upgrade table, including this deletion.
                    this.project.Tables["Upgrade"].AcceptChanges();
                    this.SaveData();
                    this.LoadData();
                }
            }
        }

        private void cmpCMCreatecopy_Click(object sender, EventArgs e)
        {
            // The copy is written under "CopyOf" plus the name, for example "Release" becomes
            // "CopyOfRelease"; while that name is taken, another "CopyOf" is prepended. The
            // original name is then restored on the grid object. CreateNew selects the copy.
            ObjBuildCfg old = ctlPropertyGridTP1.SelectedObject as ObjBuildCfg;
            if (old == null)
                return;
            string s = old.MainCfg.Name;
            string copyName = "CopyOf" + s;
            // Each pass adds one more prefix. For example, if "CopyOfRelease" is taken,
            // "CopyOfCopyOfRelease" is tried next.
            while (project.Tables["ASBuildConfig"].Select("Name='" + EscapeFilterValue(copyName) + "'").Length > 0)
                copyName = "CopyOf" + copyName;
            old.MainCfg.Name = copyName;
            // Every value except the name is copied unchanged, ProductCode included, and the
            // system strings are not added again.
            this.CreateNew(old, false);
            old.MainCfg.Name = s;
            this.SaveData();
            this.LoadData();
        }

        private void cmpCMSetdefault_Click(object sender, EventArgs e)
        {
            // The menu item is enabled only with a selection that is not bold, so the selected
            // item's text names a configuration that is not yet the default.
            Formats.MSI.SetDefaultConfig(mainForm, this, this.ctlConfigList.SelectedItems[0].Text);
        }

        /// <summary>
        /// Adds one ASSupportFile row per path, filling only the first column. Unlike
        /// cmpCMInsertFiles_Click, paths already listed are not checked.
        /// </summary>
        private void AddSupportFiles(StringCollection col)
        {
            foreach (string s in col)
            {
                project.Tables["ASSupportFile"].Rows.Add(new object[] { s });
            }
        }
        /// <summary>
        /// After the requirement editor accepts changes, the configuration is rewritten, then any
        /// support files the editor gathered are added. The support list is refreshed only if files
        /// were gathered, and the collection is emptied so the next edit starts from none.
        /// </summary>
        private void RequirementCollectionEditor_ValueChanged(object sender, EventArgs e)
        {
            ObjBuildCfg o = ctlPropertyGridTP1.SelectedObject as ObjBuildCfg;
            if (o != null)
            {
                DeleteCfg(o);

                this.CreateNew(o, false);
                // The list is not rebuilt here, so the selected item's tag is pointed at the new
                // row from CreateNew in place of the deleted one.
                if (ctlConfigList.SelectedItems.Count > 0)
                    ctlConfigList.SelectedItems[0].Tag = selectedTP1;

                this.AddSupportFiles(RequirementCollectionEditor.SupportFiles);
            }
            this.SaveData();
            // The count is checked before Clear, which is why the refresh depends on files having
            // been gathered.
            if (RequirementCollectionEditor.SupportFiles.Count > 0)
                this.PopulateTP2();
            RequirementCollectionEditor.SupportFiles.Clear();
        }
        private void BootStrapStringCollectionEditor_ValueChanged(object sender, EventArgs e)
        {
            ObjBuildCfg o = ctlPropertyGridTP1.SelectedObject as ObjBuildCfg;
            if (o != null)
            {
                DeleteCfg(o);

                this.CreateNew(o, false);
                // Same retagging as the requirement handler, because the configuration rows were
                // just replaced.
                if (ctlConfigList.SelectedItems.Count > 0)
                    ctlConfigList.SelectedItems[0].Tag = selectedTP1;
            }
            this.SaveData();
        }

        /// <summary>
        /// Paths already listed are skipped, compared without regard to case. The data is saved and
        /// the list refreshed only when at least one file was added.
        /// </summary>
        private void cmpCMInsertFiles_Click(object sender, EventArgs e)
        {
            bool flag = false;
            if (cmpInsertFilesDlg.ShowDialog(this) == DialogResult.OK)
            {
                foreach (string fn in cmpInsertFilesDlg.FileNames)
                {
                    bool fl = false;
                    foreach (DataRow dr in project.Tables["ASSupportFile"].Rows)
                    {
                        // Paths are compared after ToLower, so C:\A.txt and c:\a.txt count as the
                        // same file.
                        if (dr["Path"].ToString().ToLower().Equals(fn.ToLower()))
                        {
                            fl = true;
                            break;
                        }
                    }
                    if (fl)
                        continue;
                    // Only the path is given, so the other columns, including Languages, get their
                    // defaults.
                    project.Tables["ASSupportFile"].Rows.Add(new object[] { fn });

                    flag = true;
                }
            }
            if (flag)
            {
                this.SaveData();
                this.PopulateTP2();
            }
        }

        private void cmpCMDeleteFiles_Click(object sender, EventArgs e)
        {
            if (cmpCMDeleteFiles.Enabled)
            {
                // The focus check keeps the Del shortcut from deleting support files unless the
                // list is the active control.
                if (ctlListSupportFiles.Focused && Msg.AskIsYes(this, Application.ProductName, "Are you sure you wish to delete the selected support files?"))
                {
                    DataRow r;
                    // Only the rows are deleted here, and the list items stay, so enumerating
                    // SelectedItems is not disturbed.
                    foreach (ListViewItem li in ctlListSupportFiles.SelectedItems)
                    {
                        r = (DataRow)li.Tag;
                        r.Delete();
                    }
                    // Commits every pending change in ASSupportFile before the list is rebuilt.
                    this.project.Tables["ASSupportFile"].AcceptChanges();
                    this.SaveData();
                    this.PopulateTP2();
                }
            }
        }

        /// <summary>
        /// The shared grid is filled only when exactly one file is selected.
        /// </summary>
        private void ctlListSupportFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ctlListSupportFiles.SelectedItems != null && ctlListSupportFiles.SelectedItems.Count > 0)
            {
                cmpCMDeleteFiles.Enabled = true;
                // With several files selected, Delete stays enabled, but the shared grid keeps
                // whatever object it held before.
                if (ctlListSupportFiles.SelectedItems.Count == 1)
                {
                    DataRow r = ctlListSupportFiles.SelectedItems[0].Tag as DataRow;
                    ObjSupportFile s = new ObjSupportFile();
                    // The grid gets a copy of the row's values. Edits reach the row only through
                    // ctlPropertyGrid_PropertyValueChanged.
                    s.Path = r["Path"].ToString();
                    s.Languages = r["Languages"].ToString();
                    ctlPropertyGrid.SelectedObject = s;
                }
            }
            else
            {
                cmpCMDeleteFiles.Enabled = false;
                ctlPropertyGrid.SelectedObject = null;
            }
        }

        private void ctlListSupportFiles_KeyUp(object sender, KeyEventArgs e)
        {
            // Keyboard version of the support-file menu, working the same way as
            // ctlConfigList_KeyUp.
            if ((e.Shift && e.KeyCode.Equals(Keys.F10)) || e.KeyCode.Equals(Keys.Apps))
            {
                cmpTP2ContextMenu.Renderer = this.mainForm.CommandBarManager.Renderer;
                cmpTP2ContextMenu.Show((Control)sender, new Point(0, 0));
            }
        }

        private void ctlListSupportFiles_MouseUp(object sender, MouseEventArgs e)
        {
            // Right-click opens the support-file menu at the mouse position, working the same way
            // as ctlConfigList_MouseUp.
            if (e.Button == MouseButtons.Right)
            {
                cmpTP2ContextMenu.Renderer = this.mainForm.CommandBarManager.Renderer;
                cmpTP2ContextMenu.Show((Control)sender, new Point(e.X, e.Y));
            }
        }

        /// <summary>
        /// Writes the raw page's values back to ASConfig. A missing row is skipped.
        /// </summary>
        private void ctlRawPropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Nothing to write until PopulateRawBuild has run.
            if (obj == null)
                return;
            try
            {
                project.Tables["ASConfig"].Select("Name='Location'")[0]["Value"] = obj.OutputPath;
            }
            catch (Exception) { }
            try
            {
                project.Tables["ASConfig"].Select("Name='FileName'")[0]["Value"] = obj.OutputFile;
            }
            catch (Exception) { }
            // The main form is notified, but the page is not reloaded, since the grid already
            // shows the values just stored.
            this.SaveData();
        }
    }
}
