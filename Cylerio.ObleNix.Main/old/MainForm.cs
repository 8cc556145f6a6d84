/*
 * Implements the main window of an editor for Windows Installer projects, each held as a DataSet
 * that is read from and written to XML with its schema. Main shows a splash screen and runs the
 * form. The constructor loads settings and builds the controls. The Load handler then wires focus
 * tracking, rebuilds the toolbar from the menus, loads plugins and bar layouts, shows the start
 * page, starts a background download, offers autosave recovery and checks activation. The fields
 * project, dirty, filePath and fileTitle hold the open project: SetCurrentProject and
 * DeactivateProject switch it, ProjectChanged snapshots it into temp files for undo and redo, and
 * the autosave timer copies it to the temp folder. Import, validation and build-folder commands go
 * through msi.dll, format plugins and Utility, and validation messages pass from a native callback
 * into the output window and then into the task list.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.IsolatedStorage;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;

using System.Data;
using System.Text;
using System.Diagnostics;
using System.Resources;

using Microsoft.Win32;

using NETXP.Components.Extenders;
using NETXP.Controls.Bars;
using NETXP.Controls.Docking;

using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;

using Cylerio.Support;
using Cylerio.Support.DB;

using Trace = Cylerio.Support.Trace;
using Msg = NETXP.Library.Msg;
using API = NETXP.Win32.API;

namespace Cylerio.ObleNix.Main
{
	/// <summary>
	/// Main form.
	/// </summary>
	public class MainForm : Form, IMainForm
	{
		/// <summary>
		/// Key name.
		/// </summary>
        internal const string KeyName = "WinNTWow6432";

		/// <summary>
		/// Point POINTAPI structure.
		/// </summary>
		private struct POINTAPI {

			#region Data

			/// <summary>
			/// X coordinate.
			/// </summary>
			public int x;

			/// <summary>
			/// Y coordinate.
			/// </summary>
			public int y;

			#endregion
		}

		/// <summary>
		/// Min Max Info structure.
		/// </summary>
		private struct MINMAXINFO {
			/// <summary>
			/// Field order must stay as in the Win32 MINMAXINFO structure, because the struct is
			/// copied from and back to the message's LParam memory in declaration order; only the
			/// two track sizes are written by GetMinMaxInfoHelper.
			/// </summary>
			public POINTAPI ptReserved;
			public POINTAPI ptMaxSize;
			public POINTAPI ptMaxPosition;
			public POINTAPI ptMinTrackSize;
			public POINTAPI ptMaxTrackSize;
		}

		/// <summary>
		/// Gets the last installer error record.
		/// </summary>
		[DllImport("msi.dll", EntryPoint = "MsiGetLastErrorRecord")]
		private static extern IntPtr MsiGetLastErrorRecord();

		/// <summary>
		/// Constructor.
		/// </summary>
		public MainForm() {
			// A failure to load earlier trace data is ignored so startup goes on; Trace.Init then
			// runs in every case.
			try {
				Trace.Load();
			}
			catch {}
			Trace.Init();
			// This first LoadSettings runs before InitializeComponent, so ctlMenuBar is still null
			// and InitTBItems skips its work; MainForm_Load calls LoadSettings again once the
			// menus exist.
			LoadSettings();
			InitializeComponent();
			// The undo and redo lists hold paths of temp snapshot files, newest at index 0;
			// BackupProject and the Edit handlers maintain them.
			this.undoList = new StringCollection();
			this.redoList = new StringCollection();
			// The plugin manager is only created here; LoadPlugins initializes it and loads the
			// plugins during MainForm_Load.
			this.pluginMan = new PluginManager();
			// InitRenderers needs both the loaded settings, for the style, and the command bar
			// manager, status bar and docking manager created by InitializeComponent, so it must
			// come last.
			InitRenderers();
		}
        
		/// <summary>
		/// Gets the min/max info help.
		/// </summary>
		/// <param name="m">m.</param>
		private void GetMinMaxInfoHelper(ref Message m) {
			// Limit the size of the form using the minimum and maximum sizes
			MINMAXINFO mmi = (MINMAXINFO)m.GetLParam(typeof(MINMAXINFO));
			// An empty size leaves the system-supplied limit alone. InitializeComponent sets
			// MinimumSize to 796 by 568, so the minimum tracking size becomes that; MaximumSize is
			// not set there and stays empty unless other code sets it.
			if (!MinimumSize.IsEmpty) {
				mmi.ptMinTrackSize.x = MinimumSize.Width;
				mmi.ptMinTrackSize.y = MinimumSize.Height;
			}
			if (!MaximumSize.IsEmpty) {
				mmi.ptMaxTrackSize.x = MaximumSize.Width;
				mmi.ptMaxTrackSize.y = MaximumSize.Height;
			}
			// The edited copy is written back into the memory the system passed, which is how the
			// new limits take effect; changing the local struct alone would have no effect.
			Marshal.StructureToPtr(mmi, m.LParam, true);

			// Handled
			m.Result = IntPtr.Zero;
		}

		/// <summary>
		/// Define window procedure.
		/// </summary>
		/// <param name="m">Windows message.</param>
		protected override void WndProc(ref Message m) {
			// 0x24 is WM_GETMINMAXINFO, sent when the window's size or position is about to
			// change; every other message takes the default path.
			if (m.Msg == 0x24) {
				GetMinMaxInfoHelper(ref m);
			}
			else {
				base.WndProc(ref m);
			}
		}

		/// <summary>
		/// Dispose.
		/// </summary>
		/// <param name="disposing">Dispose the designer.</param>
		protected override void Dispose(bool disposing) {
			// Designer components are released only on an explicit dispose; components owns the
			// docking extender, the task image list and the autosave timer, which were all created
			// with it.
			if (disposing) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Initialize the form's components.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.cmpCommandBarManager = new NETXP.Controls.Bars.CommandBarManager();
			this.ctlCommandBarDockBottom = new NETXP.Controls.Bars.CommandBarDock();
			this.ctlCommandBarDockLeft = new NETXP.Controls.Bars.CommandBarDock();
			this.ctlCommandBarDockRight = new NETXP.Controls.Bars.CommandBarDock();
			this.ctlCommandBarDockTop = new NETXP.Controls.Bars.CommandBarDock();
			this.ctlToolbar = new NETXP.Controls.Bars.CommandBar();
			this.ctlMenuBar = new NETXP.Controls.Bars.CommandBar();
			this.cmpCMFile = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMFileNew = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMFileOpen = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMFileClose = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMFile_sep0 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMFileSave = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMFileSaveas = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMFile_sep1 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMFileImport = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMFileImportMSI = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMFile_sep2 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMFileRecent = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMFileRecentAnchor = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMFile_sep3 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMFileExit = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMEdit = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMEditUndo = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMEditRedo = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMView = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMViewToolbar = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMViewStatusbar = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMView_sep1 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMViewLocktoolbars = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMViewLockdocking = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMTools = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMToolsValidate = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMToolsValidateMSI = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMToolsValidateLogo = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMToolsValidateXPLogo = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMToolsValidateMM = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMToolsValidate_sep1 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMToolsValidateCustom = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMTools_sep1 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMToolsTransform = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMTools_sep4 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMToolsbuildfolder = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMToolsbrowseredist = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMTools_sep5 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMToolsMsidiff = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMTools_sep2 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMToolsPluginsettings = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMTools_sep3 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMToolsSettings = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMOnline = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMOnlineActivate = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMOnlineDeactivate = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMOnline_sep1 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMOnlineUpdate = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMOnline_sep2 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMOnlinePurchase = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMHelp = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMHelpContents = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMHelp_sep1 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMHelpSupport = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMHelpWebsite = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMHelp_sep2 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMHelpAbout = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpDockMan = new NETXP.Controls.Docking.DockingManagerExtender(this.components);
			this.ctlCenter = new Cylerio.ObleNix.Library.CenterPanel();
			this.ctlOutputPanel = new NETXP.Controls.RealPanel();
			this.ctlOutputTextBox = new System.Windows.Forms.TextBox();
			this.ctlPnlOutputCombo = new System.Windows.Forms.Panel();
			this.ctlCBOutput = new System.Windows.Forms.ComboBox();
			this.ctlBtnSave = new NETXP.Controls.XPButton();
			this.ctlPropertyGrid = new System.Windows.Forms.PropertyGrid();
			this.ctlTreeview = new NETXP.Controls.TreeViewEx();
			this.ctlPnlTasks = new System.Windows.Forms.Panel();
			this.ctlTaskList = new System.Windows.Forms.ListView();
			this.cmpCol1 = new System.Windows.Forms.ColumnHeader();
			this.cmpCol2 = new System.Windows.Forms.ColumnHeader();
			this.cmpCol3 = new System.Windows.Forms.ColumnHeader();
			this.cmpILTasks = new System.Windows.Forms.ImageList(this.components);
			this.ctlStatusBar = new NETXP.Controls.Bars.StatusBar();
			this.ctlSBLblPanel = new System.Windows.Forms.StatusBarPanel();
			this.ctlSBPrgPanel = new NETXP.Controls.Bars.ProgressPanel();
			this.cmpOpenDlgProj = new System.Windows.Forms.OpenFileDialog();
			this.cmpSaveDlgProj = new System.Windows.Forms.SaveFileDialog();
			this.cmpOpenDlgMSI = new System.Windows.Forms.OpenFileDialog();
			this.cmpOpenDlgCUB = new System.Windows.Forms.OpenFileDialog();
			this.cmpSaveDlgLog = new System.Windows.Forms.SaveFileDialog();
			this.cmpAutoSaveTimer = new System.Windows.Forms.Timer(this.components);
			this.ctlCommandBarDockTop.SuspendLayout();
			this.ctlToolbar.BeginInit();
			this.ctlMenuBar.BeginInit();
			this.ctlOutputPanel.SuspendLayout();
			this.ctlPnlOutputCombo.SuspendLayout();
			this.ctlPnlTasks.SuspendLayout();
			this.ctlSBLblPanel.BeginInit();
			this.ctlSBPrgPanel.BeginInit();
			this.SuspendLayout();
			// 
			// cmpCommandBarManager
			// 
			this.cmpCommandBarManager.BottomDock = this.ctlCommandBarDockBottom;
			this.cmpCommandBarManager.Form = this;
			this.cmpCommandBarManager.LeftDock = this.ctlCommandBarDockLeft;
			this.cmpCommandBarManager.RightDock = this.ctlCommandBarDockRight;
			this.cmpCommandBarManager.TopDock = this.ctlCommandBarDockTop;
			// 
			// ctlCommandBarDockBottom
			// 
			this.ctlCommandBarDockBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.cmpDockMan.SetFullTitle(this.ctlCommandBarDockBottom, "ctlCommandBarDockBottom");
			this.ctlCommandBarDockBottom.Location = new System.Drawing.Point(0, 509);
			this.ctlCommandBarDockBottom.Manager = this.cmpCommandBarManager;
			this.ctlCommandBarDockBottom.Name = "ctlCommandBarDockBottom";
			this.ctlCommandBarDockBottom.Size = new System.Drawing.Size(784, 0);
			this.ctlCommandBarDockBottom.TabIndex = 8;
			this.ctlCommandBarDockBottom.Text = "Bottom CommandBarDock";
			this.cmpDockMan.SetTitle(this.ctlCommandBarDockBottom, "ctlCommandBarDockBottom");
			this.ctlCommandBarDockBottom.MouseUp += new System.Windows.Forms.MouseEventHandler(this.controls_RightClick);
			// 
			// ctlCommandBarDockLeft
			// 
			this.ctlCommandBarDockLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.cmpDockMan.SetFullTitle(this.ctlCommandBarDockLeft, "ctlCommandBarDockLeft");
			this.ctlCommandBarDockLeft.Location = new System.Drawing.Point(0, 44);
			this.ctlCommandBarDockLeft.Manager = this.cmpCommandBarManager;
			this.ctlCommandBarDockLeft.Name = "ctlCommandBarDockLeft";
			this.ctlCommandBarDockLeft.Size = new System.Drawing.Size(0, 465);
			this.ctlCommandBarDockLeft.TabIndex = 6;
			this.ctlCommandBarDockLeft.Text = "Left CommandBarDock";
			this.cmpDockMan.SetTitle(this.ctlCommandBarDockLeft, "ctlCommandBarDockLeft");
			this.ctlCommandBarDockLeft.MouseUp += new System.Windows.Forms.MouseEventHandler(this.controls_RightClick);
			// 
			// ctlCommandBarDockRight
			// 
			this.ctlCommandBarDockRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.cmpDockMan.SetFullTitle(this.ctlCommandBarDockRight, "ctlCommandBarDockRight");
			this.ctlCommandBarDockRight.Location = new System.Drawing.Point(784, 44);
			this.ctlCommandBarDockRight.Manager = this.cmpCommandBarManager;
			this.ctlCommandBarDockRight.Name = "ctlCommandBarDockRight";
			this.ctlCommandBarDockRight.Size = new System.Drawing.Size(0, 465);
			this.ctlCommandBarDockRight.TabIndex = 7;
			this.ctlCommandBarDockRight.Text = "Right CommandBarDock";
			this.cmpDockMan.SetTitle(this.ctlCommandBarDockRight, "ctlCommandBarDockRight");
			this.ctlCommandBarDockRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.controls_RightClick);
			// 
			// ctlCommandBarDockTop
			// 
			this.ctlCommandBarDockTop.Controls.Add(this.ctlToolbar);
			this.ctlCommandBarDockTop.Controls.Add(this.ctlMenuBar);
			this.cmpDockMan.SetFullTitle(this.ctlCommandBarDockTop, "ctlCommandBarDockTop");
			this.ctlCommandBarDockTop.Location = new System.Drawing.Point(0, 0);
			this.ctlCommandBarDockTop.Manager = this.cmpCommandBarManager;
			this.ctlCommandBarDockTop.Name = "ctlCommandBarDockTop";
			this.ctlCommandBarDockTop.Size = new System.Drawing.Size(784, 44);
			this.ctlCommandBarDockTop.TabIndex = 4;
			this.ctlCommandBarDockTop.Text = "Top CommandBarDock";
			this.cmpDockMan.SetTitle(this.ctlCommandBarDockTop, "ctlCommandBarDockTop");
			this.ctlCommandBarDockTop.MouseUp += new System.Windows.Forms.MouseEventHandler(this.controls_RightClick);
			// 
			// ctlToolbar
			// 
			this.ctlToolbar.BackColor = System.Drawing.Color.Transparent;
			this.ctlToolbar.CustomizeText = "&Customize Toolbar...";
			this.ctlToolbar.EnableCustomize = false;
			this.ctlToolbar.ID = 1945;
			this.ctlToolbar.Location = new System.Drawing.Point(0, 24);
			this.ctlToolbar.Margins.Bottom = 1;
			this.ctlToolbar.Margins.Left = 1;
			this.ctlToolbar.Margins.Right = 1;
			this.ctlToolbar.Margins.Top = 1;
			this.ctlToolbar.Name = "ctlToolbar";
			this.ctlToolbar.RowNumber = 1;
			this.ctlToolbar.Size = new System.Drawing.Size(25, 20);
			this.ctlToolbar.TabIndex = 9;
			this.ctlToolbar.TabStop = false;
			this.ctlToolbar.Text = "Tool Bar";
			this.ctlToolbar.VisibleChanged += new System.EventHandler(this.ctlToolbar_VisibleChanged);
			this.ctlToolbar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.controls_RightClick);
			// 
			// ctlMenuBar
			// 
			this.ctlMenuBar.AllowClose = false;
			this.ctlMenuBar.BackColor = System.Drawing.Color.Transparent;
			this.ctlMenuBar.Cursor = System.Windows.Forms.Cursors.Default;
			this.ctlMenuBar.CustomizeText = "&Customize Toolbar...";
			this.ctlMenuBar.FullRow = true;
			this.ctlMenuBar.ID = 2041;
			this.ctlMenuBar.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
				this.cmpCMFile,
				this.cmpCMEdit,
				this.cmpCMView,
				this.cmpCMTools,
				this.cmpCMOnline,
				this.cmpCMHelp});
			this.ctlMenuBar.Location = new System.Drawing.Point(0, 0);
			this.ctlMenuBar.Margins.Bottom = 1;
			this.ctlMenuBar.Margins.Left = 1;
			this.ctlMenuBar.Margins.Right = 1;
			this.ctlMenuBar.Margins.Top = 1;
			this.ctlMenuBar.Name = "ctlMenuBar";
			this.ctlMenuBar.Size = new System.Drawing.Size(784, 24);
			this.ctlMenuBar.Style = NETXP.Controls.Bars.CommandBarStyle.Menu;
			this.ctlMenuBar.TabIndex = 9;
			this.ctlMenuBar.TabStop = false;
			this.ctlMenuBar.Text = "Menu Bar";
			this.ctlMenuBar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.controls_RightClick);
			// 
			// cmpCMFile
			// 
			this.cmpCMFile.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
				this.cmpCMFileNew,
				this.cmpCMFileOpen,
				this.cmpCMFileClose,
				this.cmpCMFile_sep0,
				this.cmpCMFileSave,
				this.cmpCMFileSaveas,
				this.cmpCMFile_sep1,
				this.cmpCMFileImport,
				this.cmpCMFile_sep2,
				this.cmpCMFileRecent,
				this.cmpCMFile_sep3,
				this.cmpCMFileExit});
			this.cmpCMFile.Tag = 0;
			this.cmpCMFile.Text = "&File";
			// 
			// cmpCMFileNew
			// 
			this.cmpCMFileNew.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMFileNew.Image")));
			this.cmpCMFileNew.Tag = 1;
			this.cmpCMFileNew.Text = "&New...";
			this.cmpCMFileNew.ToolTipText = "Create new project";
			this.cmpCMFileNew.Click += new System.EventHandler(this.cmpCMFileNew_Click);
			// 
			// cmpCMFileOpen
			// 
			this.cmpCMFileOpen.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMFileOpen.Image")));
			this.cmpCMFileOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.cmpCMFileOpen.Tag = 4;
			this.cmpCMFileOpen.Text = "&Open...";
			this.cmpCMFileOpen.ToolTipText = "Open existing project";
			this.cmpCMFileOpen.Click += new System.EventHandler(this.cmpCMFileOpen_Click);
			// 
			// cmpCMFileClose
			// 
			this.cmpCMFileClose.Enabled = false;
			this.cmpCMFileClose.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMFileClose.Image")));
			this.cmpCMFileClose.Shortcut = System.Windows.Forms.Shortcut.CtrlF4;
			this.cmpCMFileClose.Tag = 7;
			this.cmpCMFileClose.Text = "&Close";
			this.cmpCMFileClose.ToolTipText = "Close this project";
			this.cmpCMFileClose.Click += new System.EventHandler(this.cmpCMFileClose_Click);
			// 
			// cmpCMFileSave
			// 
			this.cmpCMFileSave.Enabled = false;
			this.cmpCMFileSave.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMFileSave.Image")));
			this.cmpCMFileSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.cmpCMFileSave.Tag = 5;
			this.cmpCMFileSave.Text = "&Save";
			this.cmpCMFileSave.ToolTipText = "Save this project";
			this.cmpCMFileSave.Click += new System.EventHandler(this.cmpCMFileSave_Click);
			// 
			// cmpCMFileSaveas
			// 
			this.cmpCMFileSaveas.Enabled = false;
			this.cmpCMFileSaveas.Tag = 6;
			this.cmpCMFileSaveas.Text = "Save &As...";
			this.cmpCMFileSaveas.Click += new System.EventHandler(this.cmpCMFileSaveas_Click);
			// 
			// cmpCMFileImport
			// 
			this.cmpCMFileImport.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
				this.cmpCMFileImportMSI});
			this.cmpCMFileImport.Style = NETXP.Controls.Bars.ButtonItemStyle.DropDown;
			this.cmpCMFileImport.Tag = 8;
			this.cmpCMFileImport.Text = "&Import";
			// 
			// cmpCMFileImportMSI
			// 
			this.cmpCMFileImportMSI.Tag = 12;
			this.cmpCMFileImportMSI.Text = "&MSI Database...";
			this.cmpCMFileImportMSI.Click += new System.EventHandler(this.cmpCMFileImportMSI_Click);
			// 
			// cmpCMFileRecent
			// 
			this.cmpCMFileRecent.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
				this.cmpCMFileRecentAnchor});
			this.cmpCMFileRecent.Tag = 13;
			this.cmpCMFileRecent.Text = "&Recent Projects";
			// 
			// cmpCMFileRecentAnchor
			// 
			this.cmpCMFileRecentAnchor.Enabled = false;
			this.cmpCMFileRecentAnchor.Tag = 14;
			this.cmpCMFileRecentAnchor.Text = "(Empty)";
			// 
			// cmpCMFileExit
			// 
			this.cmpCMFileExit.Shortcut = System.Windows.Forms.Shortcut.AltF4;
			this.cmpCMFileExit.Tag = 15;
			this.cmpCMFileExit.Text = "E&xit";
			this.cmpCMFileExit.Click += new System.EventHandler(this.cmpCMFileExit_Click);
			// 
			// cmpCMEdit
			// 
			this.cmpCMEdit.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
				this.cmpCMEditUndo,
				this.cmpCMEditRedo});
			this.cmpCMEdit.Tag = 16;
			this.cmpCMEdit.Text = "&Edit";
			// 
			// cmpCMEditUndo
			// 
			this.cmpCMEditUndo.Enabled = false;
			this.cmpCMEditUndo.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMEditUndo.Image")));
			this.cmpCMEditUndo.Shortcut = System.Windows.Forms.Shortcut.CtrlZ;
			this.cmpCMEditUndo.Tag = 17;
			this.cmpCMEditUndo.Text = "&Undo";
			this.cmpCMEditUndo.ToolTipText = "Undo last action";
			this.cmpCMEditUndo.Click += new System.EventHandler(this.cmpCMEditUndo_Click);
			// 
			// cmpCMEditRedo
			// 
			this.cmpCMEditRedo.Enabled = false;
			this.cmpCMEditRedo.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMEditRedo.Image")));
			this.cmpCMEditRedo.Shortcut = System.Windows.Forms.Shortcut.CtrlY;
			this.cmpCMEditRedo.Tag = 18;
			this.cmpCMEditRedo.Text = "&Redo";
			this.cmpCMEditRedo.ToolTipText = "Redo undone action";
			this.cmpCMEditRedo.Click += new System.EventHandler(this.cmpCMEditRedo_Click);
			// 
			// cmpCMView
			// 
			this.cmpCMView.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
				this.cmpCMViewToolbar,
				this.cmpCMViewStatusbar,
				this.cmpCMView_sep1,
				this.cmpCMViewLocktoolbars,
				this.cmpCMViewLockdocking});
			this.cmpCMView.Tag = 19;
			this.cmpCMView.Text = "&View";
			// 
			// cmpCMViewToolbar
			// 
			this.cmpCMViewToolbar.Checked = true;
			this.cmpCMViewToolbar.Tag = 20;
			this.cmpCMViewToolbar.Text = "&Tool Bar";
			this.cmpCMViewToolbar.Click += new System.EventHandler(this.cmpCMViewToolbar_Click);
			// 
			// cmpCMViewStatusbar
			// 
			this.cmpCMViewStatusbar.Checked = true;
			this.cmpCMViewStatusbar.Tag = 21;
			this.cmpCMViewStatusbar.Text = "&Status Bar";
			this.cmpCMViewStatusbar.Click += new System.EventHandler(this.cmpCMViewStatusbar_Click);
			// 
			// cmpCMViewLocktoolbars
			// 
			this.cmpCMViewLocktoolbars.Tag = 22;
			this.cmpCMViewLocktoolbars.Text = "&Lock the Toolbars";
			this.cmpCMViewLocktoolbars.Click += new System.EventHandler(this.cmpCMViewLocktoolbars_Click);
			// 
			// cmpCMViewLockdocking
			// 
			this.cmpCMViewLockdocking.Tag = 23;
			this.cmpCMViewLockdocking.Text = "Lock &Docking Windows";
			this.cmpCMViewLockdocking.Click += new System.EventHandler(this.cmpCMViewLockdocking_Click);
			// 
			// cmpCMTools
			// 
			this.cmpCMTools.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
				this.cmpCMToolsValidate,
				this.cmpCMTools_sep1,
				this.cmpCMToolsTransform,
				this.cmpCMTools_sep4,
				this.cmpCMToolsbuildfolder,
				this.cmpCMToolsbrowseredist,
				this.cmpCMTools_sep5,
				this.cmpCMToolsMsidiff,
				this.cmpCMTools_sep2,
				this.cmpCMToolsPluginsettings,
				this.cmpCMTools_sep3,
				this.cmpCMToolsSettings});
			this.cmpCMTools.Tag = 32;
			this.cmpCMTools.Text = "&Tools";
			// 
			// cmpCMToolsValidate
			// 
			this.cmpCMToolsValidate.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMToolsValidate.Image")));
			this.cmpCMToolsValidate.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
				this.cmpCMToolsValidateMSI,
				this.cmpCMToolsValidateLogo,
				this.cmpCMToolsValidateXPLogo,
				this.cmpCMToolsValidateMM,
				this.cmpCMToolsValidate_sep1,
				this.cmpCMToolsValidateCustom});
			this.cmpCMToolsValidate.Style = NETXP.Controls.Bars.ButtonItemStyle.DropDown;
			this.cmpCMToolsValidate.Tag = 33;
			this.cmpCMToolsValidate.Text = "&Validate";
			this.cmpCMToolsValidate.ToolTipText = "Validate MSI database";
			// 
			// cmpCMToolsValidateMSI
			// 
			this.cmpCMToolsValidateMSI.Tag = 34;
			this.cmpCMToolsValidateMSI.Text = "&Full MSI Validation...";
			this.cmpCMToolsValidateMSI.Click += new System.EventHandler(this.cmpCMToolsValidateMSI_Click);
			// 
			// cmpCMToolsValidateLogo
			// 
			this.cmpCMToolsValidateLogo.Tag = 35;
			this.cmpCMToolsValidateLogo.Text = "&Windows 2000 Logo...";
			this.cmpCMToolsValidateLogo.Click += new System.EventHandler(this.cmpCMToolsValidateLogo_Click);
			// 
			// cmpCMToolsValidateXPLogo
			// 
			this.cmpCMToolsValidateXPLogo.Tag = "53";
			this.cmpCMToolsValidateXPLogo.Text = "Windows &XP Logo...";
			this.cmpCMToolsValidateXPLogo.Click += new System.EventHandler(this.cmpCMToolsValidateXPLogo_Click);
			// 
			// cmpCMToolsValidateMM
			// 
			this.cmpCMToolsValidateMM.Tag = 36;
			this.cmpCMToolsValidateMM.Text = "&Merge Module Validation...";
			this.cmpCMToolsValidateMM.Click += new System.EventHandler(this.cmpCMToolsValidateMM_Click);
			// 
			// cmpCMToolsValidateCustom
			// 
			this.cmpCMToolsValidateCustom.Tag = "52";
			this.cmpCMToolsValidateCustom.Text = "&Custom Validation...";
			this.cmpCMToolsValidateCustom.Click += new System.EventHandler(this.cmpCMToolsValidateCustom_Click);
			// 
			// cmpCMToolsTransform
			// 
			this.cmpCMToolsTransform.Tag = 37;
			this.cmpCMToolsTransform.Text = "&Transform Wizard";
			this.cmpCMToolsTransform.Click += new System.EventHandler(this.cmpCMToolsTransform_Click);
			// 
			// cmpCMToolsbuildfolder
			// 
			this.cmpCMToolsbuildfolder.Enabled = false;
			this.cmpCMToolsbuildfolder.Text = "Open &Build Folder";
			this.cmpCMToolsbuildfolder.Click += new System.EventHandler(this.cmpCMToolsbuildfolder_Click);
			// 
			// cmpCMToolsbrowseredist
			// 
			this.cmpCMToolsbrowseredist.Text = "Browse &Redistributables";
			this.cmpCMToolsbrowseredist.Click += new System.EventHandler(this.cmpCMToolsbrowseredist_Click);
			// 
			// cmpCMToolsMsidiff
			// 
			this.cmpCMToolsMsidiff.Text = "&MSIDiff";
			this.cmpCMToolsMsidiff.Click += new System.EventHandler(this.cmpCMToolsMsidiff_Click);
			// 
			// cmpCMToolsPluginsettings
			// 
			this.cmpCMToolsPluginsettings.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMToolsPluginsettings.Image")));
			this.cmpCMToolsPluginsettings.Tag = 39;
			this.cmpCMToolsPluginsettings.Text = "&Plugin Settings";
			this.cmpCMToolsPluginsettings.Visible = false;
			this.cmpCMToolsPluginsettings.Click += new System.EventHandler(this.cmpCMToolsPluginsettings_Click);
			// 
			// cmpCMTools_sep3
			// 
			this.cmpCMTools_sep3.Visible = false;
			// 
			// cmpCMToolsSettings
			// 
			this.cmpCMToolsSettings.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMToolsSettings.Image")));
			this.cmpCMToolsSettings.Shortcut = System.Windows.Forms.Shortcut.AltF10;
			this.cmpCMToolsSettings.Tag = 41;
			this.cmpCMToolsSettings.Text = "&Settings";
			this.cmpCMToolsSettings.ToolTipText = "Change settings";
			this.cmpCMToolsSettings.Click += new System.EventHandler(this.cmpCMToolsSettings_Click);
			// 
			// cmpCMOnline
			// 
			this.cmpCMOnline.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
				this.cmpCMOnlineActivate,
				this.cmpCMOnlineDeactivate,
				this.cmpCMOnline_sep1,
				this.cmpCMOnlineUpdate,
				this.cmpCMOnline_sep2,
				this.cmpCMOnlinePurchase});
			this.cmpCMOnline.Tag = 42;
			this.cmpCMOnline.Text = "&Online";
			// 
			// cmpCMOnlineActivate
			// 
			this.cmpCMOnlineActivate.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMOnlineActivate.Image")));
			this.cmpCMOnlineActivate.Tag = 43;
			this.cmpCMOnlineActivate.Text = "&Activate...";
			this.cmpCMOnlineActivate.Click += new System.EventHandler(this.cmpCMOnlineActivate_Click);
			// 
			// cmpCMOnlineDeactivate
			// 
			this.cmpCMOnlineDeactivate.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMOnlineDeactivate.Image")));
			this.cmpCMOnlineDeactivate.Tag = 44;
			this.cmpCMOnlineDeactivate.Text = "&Deactivate";
			this.cmpCMOnlineDeactivate.Visible = false;
			// 
			// cmpCMOnlineUpdate
			// 
			this.cmpCMOnlineUpdate.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMOnlineUpdate.Image")));
			this.cmpCMOnlineUpdate.Shortcut = System.Windows.Forms.Shortcut.CtrlU;
			this.cmpCMOnlineUpdate.Tag = 45;
			this.cmpCMOnlineUpdate.Text = "&Check For Updates";
			this.cmpCMOnlineUpdate.ToolTipText = "Check for updates";
			this.cmpCMOnlineUpdate.Click += new System.EventHandler(this.cmpCMOnlineUpdate_Click);
			// 
			// cmpCMOnlinePurchase
			// 
			this.cmpCMOnlinePurchase.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMOnlinePurchase.Image")));
			this.cmpCMOnlinePurchase.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftP;
			this.cmpCMOnlinePurchase.Tag = 46;
			this.cmpCMOnlinePurchase.Text = "&Purchase";
			this.cmpCMOnlinePurchase.Click += new System.EventHandler(this.cmpCMOnlinePurchase_Click);
			// 
			// cmpCMHelp
			// 
			this.cmpCMHelp.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
				this.cmpCMHelpContents,
				this.cmpCMHelp_sep1,
				this.cmpCMHelpSupport,
				this.cmpCMHelpWebsite,
				this.cmpCMHelp_sep2,
				this.cmpCMHelpAbout});
			this.cmpCMHelp.Tag = 47;
			this.cmpCMHelp.Text = "&Help";
			// 
			// cmpCMHelpContents
			// 
			this.cmpCMHelpContents.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMHelpContents.Image")));
			this.cmpCMHelpContents.Shortcut = System.Windows.Forms.Shortcut.F1;
			this.cmpCMHelpContents.Tag = 48;
			this.cmpCMHelpContents.Text = "Help &Center";
			this.cmpCMHelpContents.ToolTipText = "Start help center";
			this.cmpCMHelpContents.Click += new System.EventHandler(this.cmpCMHelpContents_Click);
			// 
			// cmpCMHelpSupport
			// 
			this.cmpCMHelpSupport.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMHelpSupport.Image")));
			this.cmpCMHelpSupport.Tag = 49;
			this.cmpCMHelpSupport.Text = "&Support Request";
			this.cmpCMHelpSupport.ToolTipText = "Request technical support";
			this.cmpCMHelpSupport.Click += new System.EventHandler(this.cmpCMHelpSupport_Click);
			// 
			// cmpCMHelpWebsite
			// 
			this.cmpCMHelpWebsite.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMHelpWebsite.Image")));
			this.cmpCMHelpWebsite.Tag = 50;
			this.cmpCMHelpWebsite.Text = "Product &Website";
			this.cmpCMHelpWebsite.Click += new System.EventHandler(this.cmpCMHelpWebsite_Click);
			// 
			// cmpCMHelpAbout
			// 
			this.cmpCMHelpAbout.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMHelpAbout.Image")));
			this.cmpCMHelpAbout.Shortcut = System.Windows.Forms.Shortcut.CtrlF1;
			this.cmpCMHelpAbout.Tag = 51;
			this.cmpCMHelpAbout.Text = "&About";
			this.cmpCMHelpAbout.ToolTipText = "About ObleNix";
			this.cmpCMHelpAbout.Click += new System.EventHandler(this.cmpCMHelpAbout_Click);
			// 
			// cmpDockMan
			// 
			this.cmpDockMan.ContainerControl = this;
			this.cmpDockMan.InnerControl = this.ctlCenter;
			this.cmpDockMan.OuterControl = this.ctlCommandBarDockBottom;
			this.cmpDockMan.Loaded += new System.EventHandler(this.cmpDockMan_Loaded);
			this.cmpDockMan.Closed += new System.EventHandler(this.cmpDockMan_Closed);
			// 
			// ctlCenter
			// 
			this.ctlCenter.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cmpDockMan.SetFullTitle(this.ctlCenter, "ctlCenter");
			this.ctlCenter.Location = new System.Drawing.Point(184, 44);
			this.ctlCenter.Name = "ctlCenter";
			this.ctlCenter.Size = new System.Drawing.Size(416, 257);
			this.ctlCenter.TabIndex = 13;
			this.cmpDockMan.SetTitle(this.ctlCenter, "ctlCenter");
			// 
			// ctlOutputPanel
			// 
			this.cmpDockMan.SetAllowDocking(this.ctlOutputPanel, true);
			this.ctlOutputPanel.Controls.Add(this.ctlOutputTextBox);
			this.ctlOutputPanel.Controls.Add(this.ctlPnlOutputCombo);
			this.ctlOutputPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.cmpDockMan.SetFullTitle(this.ctlOutputPanel, "Output Window");
			this.cmpDockMan.SetIcon(this.ctlOutputPanel, ((System.Drawing.Image)(resources.GetObject("ctlOutputPanel.Icon"))));
			this.ctlOutputPanel.Location = new System.Drawing.Point(184, 421);
			this.cmpDockMan.SetMinimumSize(this.ctlOutputPanel, 96);
			this.ctlOutputPanel.Name = "ctlOutputPanel";
			this.ctlOutputPanel.Size = new System.Drawing.Size(416, 88);
			this.ctlOutputPanel.TabIndex = 11;
			this.cmpDockMan.SetTitle(this.ctlOutputPanel, "Output Window");
			// 
			// ctlOutputTextBox
			// 
			this.ctlOutputTextBox.BackColor = System.Drawing.SystemColors.Window;
			this.ctlOutputTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlOutputTextBox.Location = new System.Drawing.Point(0, 22);
			this.ctlOutputTextBox.Multiline = true;
			this.ctlOutputTextBox.Name = "ctlOutputTextBox";
			this.ctlOutputTextBox.ReadOnly = true;
			this.ctlOutputTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.ctlOutputTextBox.Size = new System.Drawing.Size(416, 66);
			this.ctlOutputTextBox.TabIndex = 10;
			this.ctlOutputTextBox.Text = "";
			this.ctlOutputTextBox.TextChanged += new System.EventHandler(this.ctlOutputTextBox_TextChanged);
			// 
			// ctlPnlOutputCombo
			// 
			this.ctlPnlOutputCombo.Controls.Add(this.ctlCBOutput);
			this.ctlPnlOutputCombo.Controls.Add(this.ctlBtnSave);
			this.ctlPnlOutputCombo.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlPnlOutputCombo.Location = new System.Drawing.Point(0, 0);
			this.ctlPnlOutputCombo.Name = "ctlPnlOutputCombo";
			this.ctlPnlOutputCombo.Size = new System.Drawing.Size(416, 22);
			this.ctlPnlOutputCombo.TabIndex = 11;
			// 
			// ctlCBOutput
			// 
			this.ctlCBOutput.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlCBOutput.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlCBOutput.Items.AddRange(new object[] {
				"Validation"});
			this.ctlCBOutput.Location = new System.Drawing.Point(0, 0);
			this.ctlCBOutput.Name = "ctlCBOutput";
			this.ctlCBOutput.Size = new System.Drawing.Size(384, 21);
			this.ctlCBOutput.Sorted = true;
			this.ctlCBOutput.TabIndex = 0;
			this.ctlCBOutput.SelectedIndexChanged += new System.EventHandler(this.ctlCBOutput_SelectedIndexChanged);
			// 
			// ctlBtnSave
			// 
			this.ctlBtnSave.Dock = System.Windows.Forms.DockStyle.Right;
			this.ctlBtnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnSave.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnSave.Image")));
			this.ctlBtnSave.Location = new System.Drawing.Point(384, 0);
			this.ctlBtnSave.Name = "ctlBtnSave";
			this.ctlBtnSave.Size = new System.Drawing.Size(32, 22);
			this.ctlBtnSave.TabIndex = 1;
			this.ctlBtnSave.Click += new System.EventHandler(this.ctlBtnSave_Click);
			// 
			// ctlPropertyGrid
			// 
			this.cmpDockMan.SetAllowDocking(this.ctlPropertyGrid, true);
			this.ctlPropertyGrid.CommandsVisibleIfAvailable = true;
			this.ctlPropertyGrid.Cursor = System.Windows.Forms.Cursors.HSplit;
			this.ctlPropertyGrid.Dock = System.Windows.Forms.DockStyle.Right;
			this.cmpDockMan.SetFullTitle(this.ctlPropertyGrid, "Properties");
			this.cmpDockMan.SetIcon(this.ctlPropertyGrid, ((System.Drawing.Image)(resources.GetObject("ctlPropertyGrid.Icon"))));
			this.ctlPropertyGrid.LargeButtons = false;
			this.ctlPropertyGrid.LineColor = System.Drawing.SystemColors.Control;
			this.ctlPropertyGrid.Location = new System.Drawing.Point(600, 44);
			this.cmpDockMan.SetMinimumSize(this.ctlPropertyGrid, 80);
			this.ctlPropertyGrid.Name = "ctlPropertyGrid";
			this.ctlPropertyGrid.Size = new System.Drawing.Size(184, 465);
			this.cmpDockMan.SetTabbedMode(this.ctlPropertyGrid, false);
			this.ctlPropertyGrid.TabIndex = 0;
			this.ctlPropertyGrid.Text = "Properties";
			this.cmpDockMan.SetTitle(this.ctlPropertyGrid, "Properties");
			this.ctlPropertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
			this.ctlPropertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// ctlTreeview
			// 
			this.cmpDockMan.SetAllowDocking(this.ctlTreeview, true);
			this.ctlTreeview.Dock = System.Windows.Forms.DockStyle.Left;
			this.ctlTreeview.Enabled = false;
			this.cmpDockMan.SetFullTitle(this.ctlTreeview, "Project Explorer");
			this.ctlTreeview.HideSelection = false;
			this.cmpDockMan.SetIcon(this.ctlTreeview, ((System.Drawing.Image)(resources.GetObject("ctlTreeview.Icon"))));
			this.ctlTreeview.ImageIndex = -1;
			this.ctlTreeview.Location = new System.Drawing.Point(0, 44);
			this.cmpDockMan.SetMinimumSize(this.ctlTreeview, 128);
			this.ctlTreeview.Name = "ctlTreeview";
			this.ctlTreeview.SelectedImageIndex = -1;
			this.ctlTreeview.Size = new System.Drawing.Size(184, 465);
			this.ctlTreeview.TabIndex = 9;
			this.cmpDockMan.SetTitle(this.ctlTreeview, "Project Explorer");
			// 
			// ctlPnlTasks
			// 
			this.cmpDockMan.SetAllowDocking(this.ctlPnlTasks, true);
			this.ctlPnlTasks.Controls.Add(this.ctlTaskList);
			this.ctlPnlTasks.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.cmpDockMan.SetFullTitle(this.ctlPnlTasks, "Task List");
			this.cmpDockMan.SetIcon(this.ctlPnlTasks, ((System.Drawing.Image)(resources.GetObject("ctlPnlTasks.Icon"))));
			this.ctlPnlTasks.Location = new System.Drawing.Point(184, 201);
			this.cmpDockMan.SetMinimumSize(this.ctlPnlTasks, 80);
			this.ctlPnlTasks.Name = "ctlPnlTasks";
			this.ctlPnlTasks.Size = new System.Drawing.Size(416, 100);
			this.ctlPnlTasks.TabIndex = 15;
			this.cmpDockMan.SetTitle(this.ctlPnlTasks, "Task List");
			// 
			// ctlTaskList
			// 
			this.ctlTaskList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.cmpCol1,
				this.cmpCol2,
				this.cmpCol3});
			this.ctlTaskList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTaskList.FullRowSelect = true;
			this.ctlTaskList.GridLines = true;
			this.ctlTaskList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.ctlTaskList.HideSelection = false;
			this.ctlTaskList.LargeImageList = this.cmpILTasks;
			this.ctlTaskList.Location = new System.Drawing.Point(0, 0);
			this.ctlTaskList.MultiSelect = false;
			this.ctlTaskList.Name = "ctlTaskList";
			this.ctlTaskList.Size = new System.Drawing.Size(416, 100);
			this.ctlTaskList.SmallImageList = this.cmpILTasks;
			this.ctlTaskList.TabIndex = 0;
			this.ctlTaskList.View = System.Windows.Forms.View.Details;
			this.ctlTaskList.ItemActivate += new System.EventHandler(this.ctlTaskList_ItemActivate);
			// 
			// cmpCol1
			// 
			this.cmpCol1.Text = "Type";
			// 
			// cmpCol2
			// 
			this.cmpCol2.Text = "ID";
			this.cmpCol2.Width = 40;
			// 
			// cmpCol3
			// 
			this.cmpCol3.Text = "Message";
			this.cmpCol3.Width = 120;
			// 
			// cmpILTasks
			// 
			this.cmpILTasks.ImageSize = new System.Drawing.Size(16, 16);
			this.cmpILTasks.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpILTasks.ImageStream")));
			this.cmpILTasks.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ctlStatusBar
			// 
			this.ctlStatusBar.Location = new System.Drawing.Point(0, 509);
			this.ctlStatusBar.Name = "ctlStatusBar";
			this.ctlStatusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
				this.ctlSBLblPanel,
				this.ctlSBPrgPanel});
			this.ctlStatusBar.ShowPanels = true;
			this.ctlStatusBar.Size = new System.Drawing.Size(784, 22);
			this.ctlStatusBar.TabIndex = 5;
			// 
			// ctlSBLblPanel
			// 
			this.ctlSBLblPanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.ctlSBLblPanel.Style = System.Windows.Forms.StatusBarPanelStyle.OwnerDraw;
			this.ctlSBLblPanel.Text = "Ready";
			this.ctlSBLblPanel.Width = 668;
			// 
			// ctlSBPrgPanel
			// 
			this.ctlSBPrgPanel.Maximum = 100;
			this.ctlSBPrgPanel.Minimum = 1;
			this.ctlSBPrgPanel.Style = System.Windows.Forms.StatusBarPanelStyle.OwnerDraw;
			this.ctlSBPrgPanel.Value = 0;
			// 
			// cmpOpenDlgProj
			// 
			this.cmpOpenDlgProj.DefaultExt = "asproj.xml";
			this.cmpOpenDlgProj.Filter = "ObleNix Projects (.asproj, .asproj.xml)|*.asproj.xml;*.asproj|All Files|*.*";
			this.cmpOpenDlgProj.RestoreDirectory = true;
			// 
			// cmpSaveDlgProj
			// 
			this.cmpSaveDlgProj.DefaultExt = "asproj.xml";
			this.cmpSaveDlgProj.Filter = "ObleNix Projects (.asproj.xml)|*.asproj.xml|All Files|*.*";
			this.cmpSaveDlgProj.RestoreDirectory = true;
			// 
			// cmpOpenDlgMSI
			// 
			this.cmpOpenDlgMSI.DefaultExt = "msi";
			this.cmpOpenDlgMSI.Filter = "MSI Database|*.msi|Merge Module|*.msm|ICE Database|*.cub|Patch Project|*.pcp|All Files|*.*";
			this.cmpOpenDlgMSI.RestoreDirectory = true;
			this.cmpOpenDlgMSI.Title = "Open Database";
			// 
			// cmpOpenDlgCUB
			// 
			this.cmpOpenDlgCUB.DefaultExt = "cub";
			this.cmpOpenDlgCUB.Filter = "CUB Files|*.cub";
			this.cmpOpenDlgCUB.RestoreDirectory = true;
			this.cmpOpenDlgCUB.Title = "Choose CUB File";
			// 
			// cmpSaveDlgLog
			// 
			this.cmpSaveDlgLog.DefaultExt = "txt";
			this.cmpSaveDlgLog.Filter = "Text Files|*.txt|All Files|*.*";
			this.cmpSaveDlgLog.RestoreDirectory = true;
			this.cmpSaveDlgLog.Title = "Save Output";
			// 
			// cmpAutoSaveTimer
			// 
			this.cmpAutoSaveTimer.Enabled = true;
			this.cmpAutoSaveTimer.Interval = 60000;
			this.cmpAutoSaveTimer.Tick += new System.EventHandler(this.cmpAutoSaveTimer_Tick);
			// 
			// MainForm
			// 
			this.AllowDrop = true;
			this.ClientSize = new System.Drawing.Size(784, 531);
			this.Controls.Add(this.ctlPnlTasks);
			this.Controls.Add(this.ctlCenter);
			this.Controls.Add(this.ctlOutputPanel);
			this.Controls.Add(this.ctlPropertyGrid);
			this.Controls.Add(this.ctlTreeview);
			this.Controls.Add(this.ctlCommandBarDockBottom);
			this.Controls.Add(this.ctlCommandBarDockRight);
			this.Controls.Add(this.ctlCommandBarDockLeft);
			this.Controls.Add(this.ctlStatusBar);
			this.Controls.Add(this.ctlCommandBarDockTop);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(796, 568);
			this.Name = "MainForm";
			this.Text = "ObleNix";
			this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MainForm_DragDrop);
			this.Activated += new System.EventHandler(this.MainForm_Activated);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MainForm_DragEnter);
			this.Deactivate += new System.EventHandler(this.MainForm_Deactivate);
			this.ctlCommandBarDockTop.ResumeLayout(false);
			this.ctlToolbar.EndInit();
			this.ctlMenuBar.EndInit();
			this.ctlOutputPanel.ResumeLayout(false);
			this.ctlPnlOutputCombo.ResumeLayout(false);
			this.ctlPnlTasks.ResumeLayout(false);
			this.ctlSBLblPanel.EndInit();
			this.ctlSBPrgPanel.EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		#region Auto-generated BCL code

		/// <summary>
		/// Command bar manager.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarManager cmpCommandBarManager;

		/// <summary>
		/// Docking manager extender.
		/// </summary>
		private NETXP.Controls.Docking.DockingManagerExtender cmpDockMan;

		/// <summary>
		/// Top Command bar dock.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarDock ctlCommandBarDockTop;

		/// <summary>
		/// Status bar.
		/// </summary>
		private NETXP.Controls.Bars.StatusBar ctlStatusBar;

		/// <summary>
		/// Left Command bar dock.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarDock ctlCommandBarDockLeft;

		/// <summary>
		/// Right Command bar dock.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarDock ctlCommandBarDockRight;

		/// <summary>
		/// Bottom Command bar dock.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarDock ctlCommandBarDockBottom;

		/// <summary>
		/// Menu Command bar.
		/// </summary>
		private NETXP.Controls.Bars.CommandBar ctlMenuBar;

		/// <summary>
		/// Toolbar Command bar.
		/// </summary>
		private NETXP.Controls.Bars.CommandBar ctlToolbar;

		/// <summary>
		/// File Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMFile;

		/// <summary>
		/// Edit Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMEdit;

		/// <summary>
		/// View Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMView;

		/// <summary>
		/// Tools Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMTools;

		/// <summary>
		/// Help Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMHelp;

		/// <summary>
		/// Online Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMOnline;

		/// <summary>
		/// FileNew Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMFileNew;

		/// <summary>
		/// FileOpen Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMFileOpen;

		/// <summary>
		/// FileSave Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMFileSave;

		/// <summary>
		/// FileSaveas Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMFileSaveas;

		/// <summary>
		/// File Command separator item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMFile_sep1;

		/// <summary>
		/// FileImport Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMFileImport;

		/// <summary>
		/// File Command separator item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMFile_sep2;

		/// <summary>
		/// FileRecent Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMFileRecent;

		/// <summary>
		/// File Command separator item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMFile_sep3;

		/// <summary>
		/// FileExit Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMFileExit;

		/// <summary>
		/// EditUndo Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMEditUndo;

		/// <summary>
		/// EditRedo Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMEditRedo;

		/// <summary>
		/// ViewToolbar Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMViewToolbar;

		/// <summary>
		/// ViewStatusbar Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMViewStatusbar;

		/// <summary>
		/// View Command separator item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMView_sep1;

		/// <summary>
		/// ToolsValidate Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMToolsValidate;

		/// <summary>
		/// ToolsValidateMSI Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMToolsValidateMSI;

		/// <summary>
		/// ToolsValidateLogo Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMToolsValidateLogo;

		/// <summary>
		/// ToolsValidateMM Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMToolsValidateMM;

		/// <summary>
		/// Tools Command separator item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMTools_sep1;

		/// <summary>
		/// ToolsTransform Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMToolsTransform;

		/// <summary>
		/// Tools Command separator item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMTools_sep2;

		/// <summary>
		/// ToolsSettings Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMToolsSettings;

		/// <summary>
		/// OnlineActivate Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMOnlineActivate;

		/// <summary>
		/// OnlineDeactivate Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMOnlineDeactivate;

		/// <summary>
		/// Online Command separator item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMOnline_sep1;

		/// <summary>
		/// OnlineUpdate Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMOnlineUpdate;

		/// <summary>
		/// OnlinePurchase Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMOnlinePurchase;

		/// <summary>
		/// Online Command separator item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMOnline_sep2;

		/// <summary>
		/// HelpContents Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMHelpContents;

		/// <summary>
		/// Help Command separator item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMHelp_sep1;

		/// <summary>
		/// HelpSupport Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMHelpSupport;

		/// <summary>
		/// HelpWebsite Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMHelpWebsite;

		/// <summary>
		/// Help Command separator item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMHelp_sep2;

		/// <summary>
		/// HelpAbout Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMHelpAbout;

		/// <summary>
		/// FileRecentAnchor Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMFileRecentAnchor;

		/// <summary>
		/// FileImportMSI Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMFileImportMSI;

		/// <summary>
		/// ViewLocktoolbars Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMViewLocktoolbars;

		/// <summary>
		/// ViewLockdocking Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMViewLockdocking;
		
		/// <summary>
		/// Control items.
		/// </summary>
		private IContainer components;

		/// <summary>
		/// Project explorer treeview.
		/// </summary>
		private NETXP.Controls.TreeViewEx ctlTreeview;

		/// <summary>
		/// Output window textbox.
		/// </summary>
		private System.Windows.Forms.TextBox ctlOutputTextBox;

		/// <summary>
		/// Output window panel.
		/// </summary>
		private NETXP.Controls.RealPanel ctlOutputPanel;

		/// <summary>
		/// Centre panel.
		/// </summary>
		private Cylerio.ObleNix.Library.CenterPanel ctlCenter;

		/// <summary>
		/// Open dialog project.
		/// </summary>
		private System.Windows.Forms.OpenFileDialog cmpOpenDlgProj;

		/// <summary>
		/// Save dialog project.
		/// </summary>
		private System.Windows.Forms.SaveFileDialog cmpSaveDlgProj;

		/// <summary>
		/// Open dialog MSI.
		/// </summary>
		private System.Windows.Forms.OpenFileDialog cmpOpenDlgMSI;

		/// <summary>
		/// FileClose Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMFileClose;

		/// <summary>
		/// Tools Command separator item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMTools_sep3;

		/// <summary>
		/// ToolsPluginsettings Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMToolsPluginsettings;

		/// <summary>
		/// Properties grid.
		/// </summary>
		private System.Windows.Forms.PropertyGrid ctlPropertyGrid;

		/// <summary>
		/// Task list list view.
		/// </summary>
		private System.Windows.Forms.ListView ctlTaskList;

		/// <summary>
		/// Status bar panel.
		/// </summary>
		private System.Windows.Forms.StatusBarPanel ctlSBLblPanel;

		/// <summary>
		/// Status bar progress panel.
		/// </summary>
		private NETXP.Controls.Bars.ProgressPanel ctlSBPrgPanel;

		/// <summary>
		/// Column header.
		/// </summary>
		private System.Windows.Forms.ColumnHeader cmpCol1;

		/// <summary>
		/// Column header.
		/// </summary>
		private System.Windows.Forms.ColumnHeader cmpCol2;

		/// <summary>
		/// Column header.
		/// </summary>
		private System.Windows.Forms.ColumnHeader cmpCol3;

		/// <summary>
		/// Task list image list.
		/// </summary>
		private System.Windows.Forms.ImageList cmpILTasks;

		/// <summary>
		/// Task list panel.
		/// </summary>
		private System.Windows.Forms.Panel ctlPnlTasks;

		/// <summary>
		/// ToolsValidate Command separator item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMToolsValidate_sep1;

		/// <summary>
		/// ToolsValidateCustom Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMToolsValidateCustom;

		/// <summary>
		/// Open dialog CUB.
		/// </summary>
		private System.Windows.Forms.OpenFileDialog cmpOpenDlgCUB;

		/// <summary>
		/// ToolsValidateXPLogo Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMToolsValidateXPLogo;

		/// <summary>
		/// Output window combobox.
		/// </summary>
		private System.Windows.Forms.ComboBox ctlCBOutput;

		/// <summary>
		/// Use customized save button.
		/// </summary>
		private NETXP.Controls.XPButton ctlBtnSave;

		/// <summary>
		/// Output window combobox panel.
		/// </summary>
		private System.Windows.Forms.Panel ctlPnlOutputCombo;

		/// <summary>
		/// Save dialog.
		/// </summary>
		private System.Windows.Forms.SaveFileDialog cmpSaveDlgLog;

		/// <summary>
		/// ToolsOpenbuildfolder Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMToolsbuildfolder;

		/// <summary>
		/// ToolsBrowseredist Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMToolsbrowseredist;

		/// <summary>
		/// Tools Command separator item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMTools_sep4;

		/// <summary>
		/// ToolsMSIDiff Command button item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMToolsMsidiff;

		/// <summary>
		/// Tools Command separator item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMTools_sep5;

		/// <summary>
		/// Timer for autosave.
		/// </summary>
		private System.Windows.Forms.Timer cmpAutoSaveTimer;

		/// <summary>
		/// File Command separator item.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMFile_sep0;

		#endregion
		
		#region Remoting

		/// <summary>
		/// All exceptions.
		/// </summary>
		private static StringCollection AllExceptions;

		/// <summary>
		/// Safe exceptions.
		/// </summary>
		private static StringCollection SafeExceptions;

		/// <summary>
		/// Settings object.
		/// </summary>
		private Cylerio.ObleNix.Library.Settings settings;

		#endregion

		#region Undo/Redo

		/// <summary>
		/// Undo list.
		/// </summary>
		private StringCollection undoList;

		/// <summary>
		/// Redo list.
		/// </summary>
		private StringCollection redoList;

		#endregion

		#region Plugin Management

		/// <summary>
		/// Plugin manager.
		/// </summary>
		private PluginManager pluginMan;

		/// <summary>
		/// Document closed event.
		/// </summary>
		public event EventHandler DocumentClosed;

		/// <summary>
		/// Document opened event.
		/// </summary>
		public event EventHandler DocumentOpened;

		#endregion

		#region Architecture

		/// <summary>
		/// Gets the status bar.
		/// </summary>
		public NETXP.Controls.Bars.StatusBar StatusBar {
			// These getters hand out the form's live controls and managers, not copies, so plugins
			// reached through IMainForm act directly on the visible window.
			get {
				return this.ctlStatusBar;
			}
		}

		/// <summary>
		/// Clears the central control.
		/// </summary>
		public void ClearCentralControl() {
			// Only the first child of the center panel is checked: if it implements ICenterControl
			// it is detached before all children are removed. The property grid is cleared only
			// when there was something to remove.
			if (this.ctlCenter.Controls.Count > 0) {
				if (this.ctlCenter.Controls[0] is ICenterControl) {
					( this.ctlCenter.Controls[0] as ICenterControl ).Detach();
				}
				this.ctlCenter.Controls.Clear();
				this.ctlCenter.Refresh();
				this.ctlPropertyGrid.SelectedObject = null;
			}
		}

		/// <summary>
		/// Notify a change in the project.
		/// </summary>
		public void ProjectChanged() {
			
			// Unreferenced strings are removed first, so the undo snapshot written by
			// BackupProject already excludes them; SetDirty then adds the title marker and enables
			// Save.
			Utility.RemoveUnreferencedStrings(this.project);

			BackupProject();
			SetDirty(true);
			
		}

		/// <summary>
		/// News download thread.
		/// </summary>
		private Thread newsThread = null; // news thread

		/// <summary>
		/// Query licensing details.
		/// </summary>
		/// <param name="copies">Number of copies.</param>
		/// <param name="serial">Serial number.</param>
		public void GetLicenseDetails(out int copies, out string serial) {
			// Both values come from the static fields that CheckActivation fills; when the product
			// is not activated Serial is null and the copy count is 1.
			copies = NumLic;
			serial = Serial;
		}

		/// <summary>
		/// Exposes the settings obj.
		/// </summary>
		public object SettingsObject {
			get {
				return this.settings;
			}
		}


		/// <summary>
		/// Gets the command bar manager.
		/// </summary>
		public NETXP.Controls.Bars.CommandBarManager CommandBarManager {
			get {
				return this.cmpCommandBarManager;
			}
		}

		/// <summary>
		/// Gets the docking manager.
		/// </summary>
		public NETXP.Controls.Docking.DockingManager DockingManager {
			get {
				return this.cmpDockMan.DockingManager;
			}
		}

		/// <summary>
		/// Handles exceptions.
		/// </summary>
		/// <param name="x">Exception.</param>
		/// <param name="level">Error level.</param>
		public void HandleException(Exception x, ErrorLevel level) {
			// Every exception is traced, whatever its level. Minor shows a short notice. Major
			// shows the exception dialog and, if the user picks Contact, opens the support form
			// prefilled with the message and stack trace. Any other level is only traced.
			Trace.AddException(x);
			if (level == ErrorLevel.Minor) {
				Msg.Notify(this, Application.ProductName, x.Message);
			}
			else if (level == ErrorLevel.Major) {
				NETXP.Library.EndChoices e = Msg.Except(null, x, Application.ProductName);
				if (e == NETXP.Library.EndChoices.Contact) {
					Support supp = new Support();
					supp.ctlProblemTxt.Text = x.Message;
					supp.ctlStepsTxt.Text = x.StackTrace;
					supp.ShowDialog();
				}
			}
			return;
		}

		/// <summary>
		/// Gets the toolbar itself.
		/// </summary>
		public NETXP.Controls.Bars.CommandBar ToolBar {
			get {
				return this.ctlToolbar;
			}
		}

		/// <summary>
		/// Throws an exception if called.
		/// </summary>
		/// <param name="oldFont">Old font.</param>
		/// <param name="newFont">New font.</param>
		public void Scale(Font oldFont, Font newFont) {
			// Throws on every call, whatever fonts are passed.
			throw new Exception("Please don't call me.");
		}

		/// <summary>
		/// Gets a dock content.
		/// </summary>
		/// <param name="title">Title of the content.</param>
		/// <returns>Dock content.</returns>
		public NETXP.Controls.Docking.DockObject GetDockContent(string title) {
			// Dock objects are looked up by title, the keys set with SetTitle in
			// InitializeComponent, such as "Output Window".
			return this.cmpDockMan.DockingManager.DockObjects[title];
		}

		/// <summary>
		/// Gets the task list.
		/// </summary>
		public ListView TaskList {
			get {
				return this.ctlTaskList;
			}
		}

		/// <summary>
		/// Gets the output windows' combobox.
		/// </summary>
		public ComboBox OutputCombo {
			get {
				return this.ctlCBOutput;
			}
		}

		/// <summary>
		/// Gets the output windows' textbox.
		/// </summary>
		public TextBox OutputText {
			get {
				return this.ctlOutputTextBox;
			}
		}

		/// <summary>
		/// Gets the project explorer.
		/// </summary>
		public TreeView ProjectExplorer {
			get {
				return this.ctlTreeview;
			}
		}

		#endregion

		#region Property

		/// <summary>
		/// Gets the project's properties grid.
		/// </summary>
		public PropertyGrid PropertyGrid {
			get {
				return this.ctlPropertyGrid;
			}
		}

		/// <summary>
		/// Gets the current project.
		/// </summary>
		public DataSet Project {
			get {
				return this.project;
			}
		}

		/// <summary>
		/// Gets the form itself.
		/// </summary>
		public Form FormObject {
			get {
				return this;
			}
		}

		/// <summary>
		/// Gets the plugin manager.
		/// </summary>
		public PluginManager PluginManager {
			get {
				return this.pluginMan;
			}
		}

		/// <summary>
		/// Gets the main menu.
		/// </summary>
		public NETXP.Controls.Bars.CommandBar MainMenu {
			get {
				return this.ctlMenuBar;
			}
		}

		/// <summary>
		/// Gets the central control area.
		/// </summary>
		public ContainerControl CentralControl {
			get {
				return this.ctlCenter;
			}
		}

		/// <summary>
		/// Start the ball rolling on form load.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">The event arguments.</param>
		private void MainForm_Load(object sender, EventArgs e) {
			
			Utility.MainForm = this;
			// Visual styles were already enabled in Main before the form was created; this call
			// repeats it.
			Application.EnableVisualStyles();

			/* Watchdog */
			this.ctlPropertyGrid.Enter +=new EventHandler(ctlDock_Enter);
			// While the property grid, output box or task list is entered or focused, the Edit
			// menu's item shortcuts are disabled through Utility, and they are enabled again on
			// leave or loss of focus; the tree view is tracked through focus events only.
			this.ctlPropertyGrid.Leave +=new EventHandler(ctlDock_Leave);
			this.ctlPropertyGrid.GotFocus +=new EventHandler(ctlDock_GotFocus);
			this.ctlPropertyGrid.LostFocus +=new EventHandler(ctlDock_LostFocus);
			this.ctlTreeview.GotFocus +=new EventHandler(ctlDock_GotFocus);
			this.ctlTreeview.LostFocus +=new EventHandler(ctlDock_LostFocus);
			this.ctlOutputTextBox.Enter +=new EventHandler(ctlDock_Enter);
			this.ctlOutputTextBox.Leave +=new EventHandler(ctlDock_Leave);
			this.ctlOutputTextBox.GotFocus +=new EventHandler(ctlDock_GotFocus);
			this.ctlOutputTextBox.LostFocus +=new EventHandler(ctlDock_LostFocus);
			this.ctlTaskList.Enter +=new EventHandler(ctlDock_Enter);
			this.ctlTaskList.Leave +=new EventHandler(ctlDock_Leave);
			this.ctlTaskList.GotFocus +=new EventHandler(ctlDock_GotFocus);
			this.ctlTaskList.LostFocus +=new EventHandler(ctlDock_LostFocus);
			/* End watchdog */

			LoadSettings();
			// InitToolbar uses the toolbar list rebuilt by the LoadSettings call just above, the
			// first point at which the menus exist for InitTBItems to read.
			InitToolbar();
			// InitVisibility applies the stored lock states and inserts the Window submenu at View
			// index 2; controls_RightClick and the dock shown/hidden handlers read that submenu by
			// its index.
			InitVisibility();
			// UpdateRecent drops recent paths whose files no longer exist before filling the
			// Recent Projects menu.
			UpdateRecent();
			LoadPlugins();
			// The center panel gets the settings object only after plugins have attached.
			this.ctlCenter.SetSettingsObject(this.settings);
            // Saved toolbar positions are restored after InitToolbar has rebuilt the toolbar
            // items.
            LoadBars();

            // The thread is created before the start page but started after it, because
            // GetNewsAndOnlineData looks for a StartPage as the first center control to refresh
            // its news; started earlier, it could find none.
            newsThread = new Thread(new ThreadStart(GetNewsAndOnlineData));
            LoadStartPage();
			newsThread.Start();

			// Setting the index raises SelectedIndexChanged, which loads the output box from the
			// temp file for that tab.
			this.ctlCBOutput.SelectedIndex = 0; // Validation tab is default.

			// Autosave files left in the temp folder are offered for recovery only when this is
			// the first running instance, as decided in Main.
			String[] autoSaves = Directory.GetFiles(Path.GetTempPath(), "*.autosave");
			bool loadTheAutoSaves = ( autoSaves.Length > 0 && firstInstance );

			this.WindowState = FormWindowState.Maximized; // must be done before closing splash
			
			// The splash screen created in Main stays open until here, after the window has been
			// maximized.
			splash.Close();

			
            // Runs on the UI thread. With no activation it may show the trial dialog, start
            // activation, and end the application if the trial has expired.
            ThrdCheckActivation();

			// A project named on the command line is opened only when no recovery is offered;
			// while recovery is offered the argument is ignored.
			if (!loadTheAutoSaves) {
				if (cmdLine != null && cmdLine.Length > 0) {
					OpenProject(cmdLine[0]);
				}
			}

			if (loadTheAutoSaves) {

				LoadAutoSave las = new LoadAutoSave();
				
				foreach (String file in autoSaves) {

					String path = file;
					// Only the schema is read: the autosave timer stores Name and Path as dataset
					// extended properties and writes with XmlWriteMode.WriteSchema, so they travel
					// in the schema part of the file.
					DataSet temp = new DataSet();
					temp.ReadXmlSchema(path);
					
					string name = temp.ExtendedProperties["Name"].ToString();
					string projectFilePath = temp.ExtendedProperties["Path"].ToString();

					ListViewItem lvi = new ListViewItem(new String[] {name, projectFilePath}, 0);
					// The item's tag keeps the autosave file path and its second column the
					// project path it was saved from; both are used when restoring.
					lvi.Tag = path;

					las.ctlListView.Items.Add(lvi);

					temp.Dispose();

				}


				if (las.ShowDialog(this) == DialogResult.OK) {
					if (las.ctlListView.CheckedItems != null && las.ctlListView.CheckedItems.Count > 0) {
						foreach (object li in las.ctlListView.CheckedItems) {
							ListViewItem list = (ListViewItem)li;
							string source = list.Tag.ToString(), destination = list.SubItems[1].Text;
							// Restoring overwrites the original project file with the autosave
							// copy; the project itself is not opened here.
							File.Copy(source, destination, true);
						}
					}
				}

				// Every autosave file found is deleted afterwards, whether or not it was restored
				// and whether or not the dialog was confirmed; delete failures are ignored.
				foreach (String file in autoSaves) {
					String path = file;
					try {
						File.Delete(path);
					}
					catch {}
				}


			}

		}

		#endregion

		#region Activation

		/// <summary>
		/// Activated serial number.
		/// </summary>
		internal static string Serial = null;

		/// <summary>
		/// Number of licensed copies.
		/// </summary>
		internal static int NumLic = 1;

		/// <summary>
		/// Whether this is the first running instance.
		/// </summary>
		private static bool firstInstance = false;

		/// <summary>
		/// Online activation.
		/// </summary>
		/// <param name="serial">Serial number.</param>
		private void OnlineActivate(string serial) {
			// A progress window stays up during the online check and is closed on every path
			// below.
			Progress prgAct = new Progress();
			prgAct.Show();
			prgAct.Text = "Activation";
			prgAct.Status.Text = "Activating...";
			prgAct.Refresh();
			prgAct.BringToFront();
			try {
				// Proxy settings from the settings object are applied before any network request.
				Cylerio.ObleNix.Library.WebUtility.InitializeProxySettings(this.settings);
                // Activation.Validate decides whether the key is accepted; only then is the
                // encoded key stored and the licensed quantity fetched.
                if (Activation.Validate(serial, 14, "4.5")) {
					this.settings.Encode = EncryptSerial(serial);
					cylerio.com.DBAccess client = new cylerio.com.DBAccess();
					Web.Authorize(client);
					// Single quotes in the serial are doubled before it is placed inside the
					// quoted query text.
					DataSet check = client.Select("SELECT Quantity FROM Orders WHERE SerialNo='" + serial.Replace("'", "''") + "'");
					client.Dispose();
					// The quantity is read from the first column of the first row; a missing row
					// or a value that does not parse as an integer throws into the catch below.
					this.settings.EncodeHelper = Int32.Parse(check.Tables[0].Rows[0][0].ToString());
					// Settings are saved before CheckActivation reloads the static Serial and
					// NumLic from them.
					this.SaveSettings();
					prgAct.Close();
					this.CheckActivation();
					Msg.Notify(this, Application.ProductName, "Activation completed successfully.");
				}
				else {
					prgAct.Close();
					Msg.Notify(this, Application.ProductName, "Could not activate. Your activation key was found to be invalid.");
				}
			}
			catch (Exception x) {
				// Any failure, network or parsing, closes the progress window, is traced, and is
				// shown with the full exception text.
				prgAct.Close();
				Trace.AddException(x);
				Msg.Notify(this, Application.ProductName, "Could not activate. Please contact Cylerio Software if the problem persists. Error details: " + x.ToString());
			}
		}

		/// <summary>
		/// Activate by e-mail.
		/// </summary>
		/// <param name="serial">Serial number.</param>
		private void EmailActivate(string serial) {
			try {
				// The key file is written to the user's Documents folder and then opened with the
				// shell's default handler for text files.
				StreamWriter sw = File.CreateText(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Data.txt");
				sw.WriteLine("For best viewing, maximize this window.");
				// The printed key is a fixed prefix followed by the encoded serial in upper case;
				// EncryptSerial itself returns lower case.
				sw.WriteLine("E-mail Activation Key: 14V4-" + EncryptSerial(serial).ToUpper());
				sw.WriteLine("Copy and paste this key into a new e-mail message addressed to contact@vendor.example. We will contact you with further instructions after we activate.");
				sw.Close();
				Process.Start(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Data.txt");
			}
			catch (Exception x) {
				HandleException(x, ErrorLevel.Minor);
			}
		}

		/// <summary>
		/// Main function for activation.
		/// </summary>
		private void DoActivate() {
			// CheckActivation also refreshes Serial and NumLic, so an activated product stops here
			// without showing the dialog.
			if (CheckActivation()) {
				Msg.Notify(this, Application.ProductName, "This product is already activated on this computer.");
				return;
			}
			Activate act = new Activate();
			if (act.ShowDialog(this) == DialogResult.OK) {
				// The key is upper-cased before use because EncryptSerial only maps upper-case
				// letters.
				act.CtlSerial.Text = act.CtlSerial.Text.ToUpper();
				if (act.CtlOnline.Checked) {
					this.OnlineActivate(act.CtlSerial.Text);
				}
				else {
					this.EmailActivate(act.CtlSerial.Text);
				}
			}
			return;
		}

		/// <summary>
		/// Decode a stored serial number.
		/// </summary>
		/// <param name="serial">Encoded serial.</param>
		/// <returns>Serial number.</returns>
		private string DecryptSerial(string serial) {
			// Inverse of EncryptSerial: the input is upper-cased, then each mapped character moves
			// one step back up its sequence. Digits are replaced from the high end and letters
			// from the low end, so no character is shifted twice. Example: stored "c108" becomes
			// "C108", then "C1-8", "C1-9", "C2-9" and finally "B2-9".
			serial = serial.ToUpper();
			serial = serial.Replace("0", "-");
			serial = serial.Replace("8", "9");
			serial = serial.Replace("7", "8");
			serial = serial.Replace("6", "7");
			serial = serial.Replace("5", "6");
			serial = serial.Replace("3", "4");
			serial = serial.Replace("2", "3");
			serial = serial.Replace("1", "2");
			serial = serial.Replace("C", "B");
			serial = serial.Replace("D", "C");
			serial = serial.Replace("F", "D");
			serial = serial.Replace("G", "F");
			serial = serial.Replace("H", "G");
			serial = serial.Replace("J", "H");
			serial = serial.Replace("K", "J");
			serial = serial.Replace("M", "K");
			serial = serial.Replace("P", "M");
			serial = serial.Replace("Q", "P");
			serial = serial.Replace("R", "Q");
			serial = serial.Replace("T", "R");
			serial = serial.Replace("V", "T");
			serial = serial.Replace("W", "V");
			serial = serial.Replace("X", "W");
			serial = serial.Replace("Y", "X");
			serial = serial.Replace("Z", "Y");
			return serial;
		}

		/// <summary>
		/// Encode a serial number for storage.
		/// </summary>
		/// <param name="serial">Serial number.</param>
		/// <returns>Encoded serial.</returns>
		private string EncryptSerial(string serial) {
			// Each mapped character moves one step down its sequence: the listed letters from Y to
			// B, the digits 2-4 and 6-9, and '-' becomes '0'; the result is lower-cased. Letters
			// are replaced from the high end and digits from the low end, so a shifted character
			// is never matched again. Example: "B2-9" becomes "C2-9", "C1-9", "C1-8", "C108" and
			// finally "c108". Only these characters round-trip through DecryptSerial, and the
			// input must already be upper case.
			serial = serial.Replace("Y", "Z");
			serial = serial.Replace("X", "Y");
			serial = serial.Replace("W", "X");
			serial = serial.Replace("V", "W");
			serial = serial.Replace("T", "V");
			serial = serial.Replace("R", "T");
			serial = serial.Replace("Q", "R");
			serial = serial.Replace("P", "Q");
			serial = serial.Replace("M", "P");
			serial = serial.Replace("K", "M");
			serial = serial.Replace("J", "K");
			serial = serial.Replace("H", "J");
			serial = serial.Replace("G", "H");
			serial = serial.Replace("F", "G");
			serial = serial.Replace("D", "F");
			serial = serial.Replace("C", "D");
			serial = serial.Replace("B", "C");
			serial = serial.Replace("2", "1");
			serial = serial.Replace("3", "2");
			serial = serial.Replace("4", "3");
			serial = serial.Replace("6", "5");
			serial = serial.Replace("7", "6");
			serial = serial.Replace("8", "7");
			serial = serial.Replace("9", "8");
			serial = serial.Replace("-", "0");
			return serial.ToLower();
		}

		/// <summary>
		/// Check the format of a serial number.
		/// </summary>
		/// <param name="serialtxt">Serial number.</param>
		/// <returns>Valid or not.</returns>
		private bool SerialValidate(string serialtxt) {
			// A valid key has exactly 41 characters, of which at most five may fall outside the
			// allowed alphabet below. Example: 41 characters containing five dashes give 36
			// matches against the required 36 and pass; a sixth stray character fails.
			if (serialtxt.Length != 41) {
				return false;
			}
			string allowed = "9B8C7D6F4G3H2JYKXMWPVQRT";
			int matches = 0;
			foreach (char ch in serialtxt) {
				if (allowed.IndexOf(ch) >= 0) {
					matches++;
				}
			}
			return matches >= serialtxt.Length - 5;
		}

		/// <summary>
		/// Check the stored activation.
		/// </summary>
		/// <returns>Activated or not.</returns>
		private bool CheckActivation() {
			try {
				// The statics are reset first, so every early exit leaves the not-activated
				// values.
				Serial = null;
				NumLic = 1;
				string serial = this.settings.Encode;
				int copies = this.settings.EncodeHelper;
				// With no stored key, Encode is null and DecryptSerial throws on ToUpper, which
				// reaches the outer catch and returns false.
				serial = DecryptSerial(serial);
				// Serial is set before the format check and cleared again if the check fails.
				Serial = serial;
				try {
					if (SerialValidate(serial)) {
						NumLic = copies;
						return true;
					}
					// An invalid stored key is removed from the settings, the copy count is reset
					// to 1, and the settings are saved.
					Msg.Notify(this, Application.ProductName, "Your activation was found to be invalid. Please contact Cylerio Software with your activation key.");
					this.settings.Encode = null;
					this.settings.EncodeHelper = 1;
					SaveSettings();
					Serial = null;
					NumLic = 1;
					return false;
				}
				catch (Exception x) {
					// An exception inside this inner block is traced, and the stored activation is
					// accepted with its stored copy count.
					Trace.AddException(x);
					NumLic = copies;
					return true;
				}
			}
			catch {}
			Serial = null;
			NumLic = 1;
			return false;
		}

		/// <summary>
		/// Check activation and show the trial dialog when not activated.
		/// </summary>
		private void ThrdCheckActivation() {
			try {
				CheckActivation();
			}
			catch (Exception x) {
				Trace.AddException(x);
			}
			try {
				// The trial path runs only when CheckActivation left no serial.
				if (Serial == null || Serial.Length <= 0) {
					DateTime start = DateTime.Now;
					try {
						start = this.settings.Balloon;
						// A stored start date whose year, month and day are all at or below the
						// bounds tested here throws, as does a failing read; the catch then resets
						// the stored trial start to the current time and saves it.
						if (start.Year <= 1986 && start.Month <= 12 && start.Day <= 6) {
							throw new Exception();
						}
					}
					catch {
						this.settings.Balloon = DateTime.Now;
						SaveSettings();
					}
					// Whole days since the start, truncated toward zero. Example: a start 10.7
					// days ago gives 10, and 30 - 10 = 20 remaining days are shown.
					int days = (int)( DateTime.Now - start ).TotalDays;
					Trial trial = new Trial();
					if (30 - days > 0) {
						// The dialog text holds a {0} placeholder that is replaced with the
						// remaining days.
						trial.NumDays.Text = trial.NumDays.Text.Replace("{0}", ( 30 - days ).ToString());
						trial.ShowDialog(this);
						// A SelButton value of 2 leads to activation.
						if (trial.SelButton == 2) {
							DoActivate();
						}
					}
					else {
						trial.NumDays.Text = "This trial version has expired. Press Activate to activate now.";
						// Once the trial has expired, the trial button is disabled; after the
						// dialog and any activation attempt, Utility.IsLicensed decides whether
						// the application exits.
						trial.ctlBtnTrial.Enabled = false;
						trial.ShowDialog(this);
						if (trial.SelButton == 2) {
							DoActivate();
						}
						if (!Utility.IsLicensed()) {
							Application.Exit();
						}
					}
				}
			}
			catch (Exception x) {
				Trace.AddException(x);
			}
		}

		/// <summary>
		/// Handles the Purchase menu's click event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void cmpCMOnlinePurchase_Click(object sender, System.EventArgs e) {
			// Opens the purchase page through the shell's default handler.
			Process.Start("https://store.vendor.example/webapp/Product.aspx?ProductID=14");
		}

		/// <summary>
		/// Handles the Activate menu's click event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void cmpCMOnlineActivate_Click(object sender, System.EventArgs e) {
			this.DoActivate();
		}

		#endregion

		#region Loading

		/// <summary>
		/// Command line arguments.
		/// </summary>
		private static String[] cmdLine = null;

		/// <summary>
		/// Splash screen.
		/// </summary>
		private static Splash splash;

		/// <summary>
		/// Display splash.
		/// </summary>
		[STAThread]
		static void Main(string[] args) {
			
			// Visual styles are enabled before any form is created.
			Application.EnableVisualStyles();

			// Both collections are read by Application_ThreadException, so they are created before
			// the handler is registered and the form runs.
			AllExceptions = new StringCollection();
			SafeExceptions = new StringCollection();

			splash = new Splash();
			splash.Show();
			splash.Refresh();
			splash.BringToFront();
			// Sleep(0) gives up the rest of the time slice after the splash has been painted.
			System.Threading.Thread.Sleep(0);

			// Messages listed here never get the full exception dialog in
			// Application_ThreadException, only the short notice.
			SafeExceptions.Add("The directory already exists.");
			SafeExceptions.Add("The directory identifier must be unique!");

			cmdLine = args;
			// The process list includes this process, so a count of one or less means no other
			// process with the same name is running.
			firstInstance = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length <= 1;
			// The handler is registered before Application.Run, so exceptions on the UI thread
			// during startup reach it.
			Application.ThreadException +=new ThreadExceptionEventHandler(Application_ThreadException);
			Application.Run(new MainForm());

		}

		/// <summary>
		/// Load the plugins.
		/// </summary>
		private void LoadPlugins() {
			try {
				// The manager is initialized before any plugin folder is loaded.
				this.pluginMan.Initialize();

				try {
					// The Add-Ins folder is created under the startup path if missing; a failure
					// to create it is ignored and loading goes on.
					Directory.CreateDirectory(Application.StartupPath + "\\Plugins\\Add-Ins");
				}
				catch {}
				
				pluginMan.LoadPlugins("Plugins\\Add-Ins", true); // add-in plugins
				pluginMan.LoadPlugins("Plugins\\Formats", true); // format plugins
				pluginMan.LoadPlugins("Plugins\\Tree", true); // tree plugins

				// Each plugin is attached to this form before its settings are loaded. A failing
				// LoadSettings is ignored for that plugin only, while a failing Attach ends the
				// loop and is reported as a Major error, leaving later plugins unattached.
				foreach (IPlugin plugin in pluginMan.Plugins) {
					plugin.Attach(this);
					try {
						plugin.LoadSettings();
					}
					catch {}
				}
			}
			catch(Exception x) {
				this.HandleException(x, ErrorLevel.Major);
			}
		}

		/// <summary>
		/// Save the settings to the isolated stroage.
		/// </summary>
		private void SaveSettings() {
			// FileMode.Create replaces any earlier Settings.xml; the whole settings object is
			// written with XmlSerializer in the format LoadSettings reads.
			IsolatedStorageFileStream isfs = new IsolatedStorageFileStream("Settings.xml", FileMode.Create, FileAccess.Write, FileShare.Write);
			XmlSerializer xs = new XmlSerializer(typeof(Cylerio.ObleNix.Library.Settings));
			xs.Serialize(isfs, this.settings);
			isfs.Close();
		}

		/// <summary>
		/// Reset the settings.
		/// </summary>
		internal void ResetSettings() {
			// The file is deleted from the user store for the domain before defaults are built and
			// saved again.
			IsolatedStorageFile.GetUserStoreForDomain().DeleteFile("Settings.xml");
			Cylerio.ObleNix.Library.Settings old = this.settings;
			InitSettings();
			// The activation and the trial start are no preferences: they stay as they were.
			this.settings.Encode = old.Encode;
			this.settings.EncodeHelper = old.EncodeHelper;
			this.settings.Balloon = old.Balloon;
			SaveSettings();
		}

		/// <summary>
		/// Reset the plugin settings.
		/// </summary>
		internal void ResetPluginSettings() {
			foreach (IPlugin plugin in pluginMan.Plugins) {
				try {
					plugin.ResetSettings();
				}
				catch {}
			}
		}

		/// <summary>
		/// Reset the docking layout.
		/// </summary>
		internal void ResetDocking() {
			// Only the docking extender's default persistence is switched on here; the layout file
			// written in cmpDockMan_Closed is not touched by this method.
			cmpDockMan.SetDefaultAutoPersistent(true);
        }

		/// <summary>
		/// Reset the toolbar layout.
		/// </summary>
		internal void ResetToolbars() {
			IsolatedStorageFile.GetUserStoreForDomain().DeleteFile("Toolbar.xml");
			// The flag stops SaveBars from writing the current layout on close, so the file stays
			// deleted; the next LoadBars then finds none and keeps the designer layout.
			toolbarWasReset = true;
		}

		/// <summary>
		/// Store to list view items in settings.
		/// </summary>
		private void InitTBItems() {
			// Rebuilds the default toolbar list from scratch each time: every direct child of a
			// top-level menu that is a button with both an image and a tag adds its tag text, in
			// menu order. Items in deeper submenus are not visited.
			if (this.ctlMenuBar != null && this.ctlMenuBar.Items != null) {
				settings.ToolbarItems.Clear();
				foreach (CommandBarItem item in ctlMenuBar.Items) {
					if (item is CommandBarButtonItem) {
						foreach (CommandBarItem inneritem in ((CommandBarButtonItem)item).Items) {
							if (inneritem is CommandBarButtonItem) {
								CommandBarButtonItem button = (CommandBarButtonItem)inneritem;
								if (button.Image != null && button.Tag != null) {
									settings.ToolbarItems.Add(button.Tag.ToString());
								}
							}
						}
					}
				}
				// Removing a tag that is not present leaves the collection unchanged.
				settings.ToolbarItems.Remove(this.cmpCMToolsPluginsettings.Tag.ToString());
				settings.ToolbarItems.Remove(this.cmpCMOnlineActivate.Tag.ToString());
				settings.ToolbarItems.Remove(this.cmpCMOnlineDeactivate.Tag.ToString());
				settings.ToolbarItems.Remove(this.cmpCMOnlinePurchase.Tag.ToString());
				settings.ToolbarItems.Remove(this.cmpCMHelpWebsite.Tag.ToString());
				// Separators are inserted by position into the list just built. With the current
				// menus the list after the removals is 1,4,7,5,17,18,33,41,45,48,49,51, and these
				// inserts give 1,4,7,5,-,17,18,-,33,-,41,-,45,-,48,49,51. Adding or removing an
				// imaged, tagged menu item shifts every later separator.
				settings.ToolbarItems.Insert(4, "-");
				settings.ToolbarItems.Insert(7, "-");
				settings.ToolbarItems.Insert(9, "-");
				settings.ToolbarItems.Insert(11, "-");
				settings.ToolbarItems.Insert(13, "-");
			}
		}

		/// <summary>
		/// Initialize the default settings.
		/// </summary>
		private void InitSettings() {
			// A fresh Settings object carries the defaults defined by that class.
			this.settings = new Cylerio.ObleNix.Library.Settings();
		}

		/// <summary>
		/// Load the settings from isolated storage.
		/// </summary>
		private void LoadSettings() {
					
			try {
				// Any failure, such as no stored file or unreadable XML, falls back to default
				// settings.
				IsolatedStorageFileStream isfs = new IsolatedStorageFileStream("Settings.xml", FileMode.Open, FileAccess.Read, FileShare.Read);
				XmlSerializer xs = new XmlSerializer(typeof(Cylerio.ObleNix.Library.Settings));
				this.settings = (Cylerio.ObleNix.Library.Settings)xs.Deserialize(isfs);
				isfs.Close();
			}
			catch {
				InitSettings();
			}

			// The toolbar list is rebuilt from the menus after every load, replacing whatever list
			// was stored; it does nothing while ctlMenuBar is still null.
			InitTBItems();

		}

		/// <summary>
		/// Loads the bars.
		/// </summary>
		private void LoadBars() {
			IsolatedStorageFileStream isfs = null;
			// A missing or unreadable Toolbar.xml is ignored and the designer layout stays; the
			// stream is closed in every case.
			try {
				isfs = new IsolatedStorageFileStream("Toolbar.xml", FileMode.Open);
				this.cmpCommandBarManager.LoadLayout(isfs, false);
			}
			catch {}
			finally {
				if (isfs != null) {
					isfs.Close();
				}
			}
		}

		/// <summary>
		/// Saves the bars.
		/// </summary>
		private void SaveBars() {
			// preserve the reset!
			if (this.toolbarWasReset) return;

			IsolatedStorageFileStream isfs = null;
			// Errors while saving propagate to the caller after the stream has been closed in
			// finally.
			try {
				isfs = new IsolatedStorageFileStream("Toolbar.xml", FileMode.Create);
				this.cmpCommandBarManager.SaveLayout(isfs, false);
			}
			catch (Exception x) {
				throw x;
			}
			finally {
				if (isfs != null) {
					isfs.Close();
				}
			}
		}

		#endregion

		#region Renderers

		/// <summary>
		/// Assign renderers.
		/// </summary>
		internal void InitRenderers() {
			// Only the three styles tested here change renderers; any other style value keeps the
			// renderers the controls already have.
			if (this.settings.Style == VisualStyle.OfficeXP) {
				this.cmpCommandBarManager.Renderer = new NETXP.Controls.Bars.CommandBarRenderers.OfficeXP();
				this.ctlStatusBar.Renderer = new NETXP.Controls.Bars.StatusBarRenderers.OfficeXP();
				this.cmpDockMan.DockingManager.Renderer = new NETXP.Controls.Docking.Renderers.OfficeXP();
			}
			else if (this.settings.Style == VisualStyle.Office2003) {
				this.cmpCommandBarManager.Renderer = new NETXP.Controls.Bars.CommandBarRenderers.Office2003();
				this.ctlStatusBar.Renderer = new NETXP.Controls.Bars.StatusBarRenderers.Office2003();
				this.cmpDockMan.DockingManager.Renderer = new NETXP.Controls.Docking.Renderers.Office2003();
			}
			else if (this.settings.Style == VisualStyle.OfficeWhidbey) {
				// The Whidbey style reuses the Office 2003 renderers and then swaps their colour
				// tables.
				this.cmpCommandBarManager.Renderer = new NETXP.Controls.Bars.CommandBarRenderers.Office2003();
				this.ctlStatusBar.Renderer = new NETXP.Controls.Bars.StatusBarRenderers.Office2003();
				this.cmpDockMan.DockingManager.Renderer = new NETXP.Controls.Docking.Renderers.Office2003();
				( this.cmpCommandBarManager.Renderer as NETXP.Controls.Bars.CommandBarRenderers.Office2003 ).ColorTable = NETXP.Library.ColorTables.Whidbey;
				// After its colour table changes, the renderer is assigned back to the same
				// property so the setter runs again with the new colours; the status bar renderer
				// is treated the same way below.
				this.cmpCommandBarManager.Renderer = this.cmpCommandBarManager.Renderer;
				( this.cmpDockMan.DockingManager.Renderer as NETXP.Controls.Docking.Renderers.Office2003 ).ColorTable = NETXP.Library.ColorTables.Whidbey;
				( this.ctlStatusBar.Renderer as NETXP.Controls.Bars.StatusBarRenderers.Office2003 ).ColorTable = NETXP.Library.ColorTables.Whidbey;
				this.ctlStatusBar.Renderer = this.ctlStatusBar.Renderer;
			}
		}

		#endregion

		#region Toolbars

		/// <summary>
		/// Initialize default toolbars.
		/// </summary>
		private void InitToolbar() {
			// Layout and toolbar updates are suspended while the items are replaced.
			this.SuspendLayout();
			this.ctlToolbar.BeginInit();
			this.ctlToolbar.Items.Clear();
			// A "-" entry becomes a new separator; any other entry adds every direct child of a
			// top-level menu whose tag text equals it. The added items are the menu's own item
			// objects, so enabling or checking one shows in both places.
			foreach (string item in this.settings.ToolbarItems) {
				if (item.Equals("-")) {
					this.ctlToolbar.Items.Add(new CommandBarSeparatorItem());
				}
				else {
					foreach (CommandBarItem cbi in this.ctlMenuBar.Items) {
						if (cbi is CommandBarButtonItem) {
							foreach (CommandBarItem cbin in ( cbi as CommandBarButtonItem ).Items) {
								if (cbin.Tag != null && cbin.Tag.ToString().Equals(item)) {
									this.ctlToolbar.Items.Add(cbin);
								}
							}
						}
					}
				}
			}
			this.ctlToolbar.EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Save visibility of toolbars, lock status etc.
		/// </summary>
		private void SaveVisibility() {
			// Only the two lock states are copied into the settings; toolbar and status bar
			// visibility are not stored here.
			this.settings.LockDockingWindows = this.cmpCMViewLockdocking.Checked;
			this.settings.LockToolbars = this.cmpCMViewLocktoolbars.Checked;
		}

		/// <summary>
		/// Initialize default window visibility.
		/// </summary>
		private void InitVisibility() {

			// The click handlers toggle state, so each is called only when the menu check differs
			// from the stored setting, flipping it once to match.
			if (this.cmpCMViewLockdocking.Checked != this.settings.LockDockingWindows)
				this	.cmpCMViewLockdocking_Click(this.cmpCMViewLockdocking, EventArgs.Empty);
			if (this.cmpCMViewLocktoolbars.Checked != this.settings.LockToolbars)
				this	.cmpCMViewLocktoolbars_Click(this.cmpCMViewLocktoolbars, EventArgs.Empty);

			// The Window submenu goes at View index 2, after Tool Bar and Status Bar;
			// controls_RightClick and the dock shown/hidden handlers read it by that index.
			CommandBarButtonItem inner = new CommandBarButtonItem("&Window");
			this.cmpCMView.Items.Insert(2, inner);
			foreach (DockObject docobj in this.cmpDockMan.DockingManager.DockObjects) {
				// One item per dock object, titled with the dock object's title and checked by its
				// current visibility; Visibility_Click later looks the dock object up by the item
				// text, so the two must match.
				CommandBarButtonItem item = new CommandBarButtonItem(docobj.Title, new EventHandler(Visibility_Click));
				inner.Items.Add(item);
				(item as CommandBarButtonItem).Checked = docobj.Visible;
			}

		}

		#endregion

		#region News and Online

		/// <summary>
		/// NEws and online data.
		/// </summary>
		private void GetNewsAndOnlineData() {
            // Runs on newsThread. It downloads a requirements file into the Support folder,
            // fetches product news from the last three months and writes it with its schema to
            // News.xml, then asks a start page, if it is the first center control, to reload its
            // news on the UI thread through Invoke. Any exception is passed to HandleException
            // with the default error level.
            try
            {
                /* prepare requests */
                WebClient wc = new WebClient();

                /* download requirements */
                wc.DownloadFile("http://app.vendor.example/as4/Requirements.xml", Application.StartupPath + "\\Support\\Requirements.xml");
                wc.Dispose();

                /* get news */
                DBAccess gn = new DBAccess();
                Web.Authorize(gn);
                (gn.Select("SELECT * FROM ProductNews WHERE Namespace='oblenix' AND ArticleDate > '" + DateTime.Now.AddMonths(-3).ToShortDateString() + "' ORDER BY ArticleDate DESC")).WriteXml(Application.StartupPath + "\\News.xml", XmlWriteMode.WriteSchema);
                gn.Dispose();

                if (CentralControl.Controls.Count > 0)
                {
                    if (CentralControl.Controls[0] is StartPage)
                    {
                        (CentralControl.Controls[0] as StartPage).Invoke((CentralControl.Controls[0] as StartPage).LoadNews);
                    }
                }
            }
            catch (Exception e)
            {
                this.HandleException(e, default(ErrorLevel));
            }

		}

		/// <summary>
		/// Load the start page.
		/// </summary>
		private void LoadStartPage() {

			// The start page fills the center panel and receives this form and the current
			// project, which is null when this runs after a project is closed, before Attach is
			// called.
			ICenterControl ctl = null;
			StartPage sp = new StartPage();
			sp.Dock = DockStyle.Fill;
			this.CentralControl.Controls.Add(sp);
			ctl = sp;

			ctl.AssignMainForm(this);
			ctl.AssignProject(this.project);
			ctl.Attach();

		}

		#endregion

		#region Project

		#region Management

		/// <summary>
		/// Display new project dialog.
		/// </summary>
		internal void CreateNewProject() {

			DataSet newProj = null;
			// PopulateFormats fills the dialog with the format plugins reached through this form.
			NewProject np = new NewProject();
			np.PopulateFormats(this);
			if (np.ShowDialog(this) == DialogResult.OK) {
				// get format path
				if (!Directory.Exists(np.GetProjectFolder())) {
					// The parent folder and a subfolder named after the project are created when
					// missing; the project file goes into the subfolder.
					Directory.CreateDirectory(np.GetProjectFolder());
				}
				if (!Directory.Exists(np.GetProjectFolder() + "\\" + np.GetProjectName())) {
					Directory.CreateDirectory(np.GetProjectFolder() + "\\" + np.GetProjectName());
				}
				IFormatPlugin format = np.GetSelectedFormat();

				// The selected format plugin builds the new DataSet; a null result means no
				// project was created.
				newProj = format.CreateNewProject(np.GetProjectFolder() + "\\" + np.GetProjectName(), np.GetProjectName());

				if (newProj != null) {
					string path;
                    // The overwrite question is asked when either a .asproj.xml or a .asproj file
                    // with that name already exists; answering no returns and keeps the created
                    // folders. The new project is always written as .asproj.xml.
                    bool showDialog = ( !File.Exists(np.GetProjectFolder() + "\\" + np.GetProjectName() + "\\" + np.GetProjectName() + ".asproj.xml") &&
						!File.Exists(np.GetProjectFolder() + "\\" + np.GetProjectName() + "\\" + np.GetProjectName() + ".asproj") );
					if (!showDialog) {
						if (!Msg.AskIsYes(this, Application.ProductName, "There is already a project with this name at the specified location. Overwrite it?")) {
							return;
						}
					}
					path = np.GetProjectFolder() + "\\" + np.GetProjectName() + "\\" + np.GetProjectName() + ".asproj.xml";
					// The project is made current, saved at once to its path, and left clean.
					SetCurrentProject(newProj, np.GetProjectName(), path);
					SaveProject(path);
					SetDirty(false);
				}
				else {
					try {
						// Non-recursive deletes only remove folders that are empty; any failure,
						// such as a folder that already held files, is ignored.
						Directory.Delete(np.GetProjectFolder() + "\\" + np.GetProjectName(), false);
						Directory.Delete(np.GetProjectFolder(), false);
					}
					catch {}
				}
			}
			
			return;
		}

		/// <summary>
		/// Find a format plugin.
		/// </summary>
		/// <param name="prj">Project.</param>
		/// <returns>Format plugin or null.</returns>
		private IFormatPlugin FindProjectFormat(DataSet prj) {
			// The format name is the dataset name with its first "Data" removed, so "MSI4Data"
			// gives "MSI4", matched exactly against each format plugin's Format. Returns null when
			// the name holds no "Data" or no plugin matches.
			int dataIndex = prj.DataSetName.IndexOf("Data");
			if (dataIndex < 0) return null;
			string name = prj.DataSetName.Remove(dataIndex, "Data".Length);
			foreach (IPlugin plugin in pluginMan.Plugins) {
				if (plugin is IFormatPlugin) {
					if (((IFormatPlugin)plugin).Format.Equals(name)) {
						return (IFormatPlugin)plugin;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Set the current project.
		/// </summary>
		/// <param name="prj">Project.</param>
		/// <param name="fileTitle">File title.</param>
		/// <param name="filePath">File path.</param>
		private bool SetCurrentProject(DataSet prj, string fileTitle, string filePath) {
			// When prj is already the current project nothing changes and true is returned.
			// Otherwise the current project is closed first, and a cancelled save prompt aborts
			// with false.
			if (prj != project) {
				if (!DeactivateProject(false)) return false; // close and ignore empty project
				this.fileTitle = fileTitle;
				this.filePath = filePath;
				this.Text = fileTitle + " - ObleNix";
				// Menus are enabled before the project field is set; DeactivateProject has just
				// emptied the undo and redo lists, so both of those stay disabled.
				ResetMenus(true);
				this.project = prj;
				Utility.CurrentProject = prj;

				// The first snapshot after opening becomes the undo baseline; Undo is enabled only
				// once a second snapshot is added.
				BackupProject();
				
				IFormatPlugin format = FindProjectFormat(prj);
				if (format != null) {
					format.AssignProject(prj);
					format.ProjectAttach();
				}
				else {
					// An unsupported format is reported, and the project just assigned is closed
					// again with the start page shown.
					Msg.Notify(this, Application.ProductName, "The specified project format is not supported.");
					DeactivateProject(true);
					return false;
				}
				// DocumentOpened is raised only after the format plugin has attached to the
				// project.
				if (this.DocumentOpened != null) {
					this.DocumentOpened(this, EventArgs.Empty);
				}
			}
			return true;
		}

		/// <summary>
		/// Deactivate the current project.
		/// </summary>
		/// <param name="showStartPage">Show the start page or not.</param>
		private bool DeactivateProject(bool showStartPage) {
			
			// Cancel in the save prompt keeps the project open and returns false, which callers
			// use to stop opening, closing or exiting. Yes saves to filePath; if that is null,
			// SaveProject shows the save dialog, and cancelling that dialog still lets the close
			// go on.
			if (dirty) {
				DialogResult result = MessageBox.Show(this, "The current project has been modified since it was last saved. Do you wish to save changes?", "Save Changes?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (result == DialogResult.Cancel) {
					return false;
				}
				if (result == DialogResult.Yes) {
					SaveProject(this.filePath);
				}
			}
			SetDirty(false);

			// Each output tab's temp text file is deleted; the tab's name is the file name.
			foreach (object item in this.ctlCBOutput.Items) {
				try {
					File.Delete(Path.GetTempPath() + item.ToString() + ".txt");
				}
				catch {}
			}

			// The format plugin is found from Utility.CurrentProject, which still refers to the
			// project being closed.
			if (Utility.CurrentProject != null) {
				IFormatPlugin format = FindProjectFormat(Utility.CurrentProject);
				if (format != null) {
					format.ProjectDetach();
					format.AssignProject(null);
				}
			}
			this.ctlCBOutput.SelectedIndex = 0;
			this.Text = "ObleNix";
			try {
				// Every snapshot file in both lists is deleted, each failure written to debug
				// output, before the lists are replaced with empty ones.
				foreach (string file in this.undoList) {
					try {
						File.Delete(file);
					}
					catch (Exception x) {
						Debug.WriteLine(x.ToString());
					}
				}
				foreach (string file in this.redoList) {
					try {
						File.Delete(file);
					}
					catch (Exception x) {
						Debug.WriteLine(x.ToString());
					}
				}
			}
			catch {}
			this.undoList = new StringCollection();
			this.redoList = new StringCollection();
			// The closed project's path is stored in lower case and moved to the end of the recent
			// list; the end is the newest entry, shown first by UpdateRecent.
			if (filePath != null) {
				if (!settings.RecentProjects.Contains(filePath.ToLower())) {
					settings.RecentProjects.Add(filePath.ToLower());
					UpdateRecent();
				}
				else {
					settings.RecentProjects.Remove(filePath.ToLower());
					settings.RecentProjects.Add(filePath.ToLower());
					UpdateRecent();
				}
			}
			ResetMenus(false);
			// DocumentClosed is raised before the center control is detached and cleared.
			if (this.DocumentClosed != null) {
				this.DocumentClosed(this, EventArgs.Empty);
			}
			this.ClearCentralControl();

			try {
				// The autosave file name is built from the project's hash code, the same way
				// cmpAutoSaveTimer_Tick builds it, so this removes that project's autosave;
				// failures, including a null project, are ignored.
				File.Delete(Path.GetTempPath() + this.project.GetHashCode() + ".autosave");
			}
			catch {}

			this.ctlTreeview.SelectedNode = null;
			Utility.CurrentProject = null;
			this.project = null;

			// Callers pass false when another project is about to become current or the form is
			// closing, so the start page is not shown in between.
			if (showStartPage) {
				LoadStartPage();
			}

			return true;
		}

		#endregion

		#region GUI

		/// <summary>
		/// Validate the recent projects in the settings.
		/// </summary>
		private void ValidateRecent() {
			// Removes recent paths whose file no longer exists; i is stepped back after each
			// removal so the item that moved into that slot is also checked. Example: [gone, b]
			// removes "gone" at 0, then checks "b" at 0.
			for (int i = 0; i < settings.RecentProjects.Count; i++) {
				if (!File.Exists(settings.RecentProjects[i])) {
					settings.RecentProjects.RemoveAt(i);
					i--;
				}
			}
		}

		/// <summary>
		/// Update recent files.
		/// </summary>
		internal void UpdateRecent() {
			ValidateRecent();
			// Menu entries run from the newest path, at the list end, backwards, numbered from 1
			// and capped at MaxRecentItems. Example: paths [x, y, z] with a cap of 2 give "&1 z"
			// and "&2 y"; RecentItem_Click turns the number back into an index.
			if (settings.RecentProjects.Count > 0) {
				cmpCMFileRecent.Items.Clear();
				// populate only max
				int index = 1;
				for (int i = settings.RecentProjects.Count - 1; i >= 0; i--) {
					if (index <= settings.MaxRecentItems) {
						CommandBarButtonItem item = new CommandBarButtonItem("&" + index.ToString() + " " + Path.GetFileName(settings.RecentProjects[i]), new EventHandler(RecentItem_Click));
						cmpCMFileRecent.Items.Add(item);
						index++;
					}
					else {
						break;
					}
				}
			}
			else {
				// With no recent projects the disabled "(Empty)" anchor is put back, but only when
				// it is not already there.
				if (!cmpCMFileRecent.Items.Contains(cmpCMFileRecentAnchor)) {
					cmpCMFileRecent.Items.Clear();
					cmpCMFileRecent.Items.Add(cmpCMFileRecentAnchor);
				}
			}
		}

		/// <summary>
		/// Refresh the undo/redo items.
		/// </summary>
		private void RefreshUndoRedo() {
			ctlMenuBar.BeginInit();
			ctlToolbar.BeginInit();
			// The snapshot at undo index 0 is the current state, so Undo needs at least two
			// entries. Example: after opening, undo holds [s0]; a change makes [s1, s0] and
			// enables Undo; undoing moves s1 to redo and restores s0, leaving [s0] and disabling
			// Undo again.
			this.cmpCMEditUndo.Enabled = this.undoList.Count > 1;
			this.cmpCMEditRedo.Enabled = this.redoList.Count > 0;
			ctlMenuBar.EndInit();
			ctlToolbar.EndInit();
		}

		/// <summary>
		/// Reset the menus.
		/// </summary>
		/// <param name="enable">Enable or disable the menus.</param>
		private void ResetMenus(bool enable) {
			ctlMenuBar.BeginInit();
			ctlToolbar.BeginInit();
			// Enabling also expands the whole project tree.
			this.ctlTreeview.Enabled = enable;
			if (enable) {
				this.ctlTreeview.ExpandAll();
			}
			cmpCMFileClose.Enabled = enable;
			cmpCMFileSaveas.Enabled = enable;
			cmpCMToolsbuildfolder.Enabled = enable;
			// When disabling, every Edit item is turned off; RefreshUndoRedo then sets Undo and
			// Redo again from the list counts.
			if (!enable) {
				foreach (CommandBarItem item in this.cmpCMEdit.Items) {
					item.Enabled = false;
				}
			}
			RefreshUndoRedo();
			ctlMenuBar.EndInit();
			ctlToolbar.EndInit();
        }

		#endregion

		#region File handling

		#region Helpers

		/// <summary>
		/// Write the project to a path.
		/// </summary>
		/// <param name="path">File path.</param>
		private void WriteProject(string path) {
			// The whole DataSet is written with its schema, so ReadProject can restore tables and
			// types with XmlReadMode.ReadSchema.
			this.project.WriteXml(path, XmlWriteMode.WriteSchema);
			SetDirty(false);
			this.filePath = path;
			// The title strips two extensions: "Demo.asproj.xml" becomes "Demo.asproj" and then
			// "Demo".
			this.fileTitle = Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(path));
			this.Text = this.fileTitle + " - ObleNix";
		}

		/// <summary>
		/// Get save file path.
		/// </summary>
		/// <returns>File path or null.</returns>
		private bool GetSaveFilePath(out string path) {
			// Returns true only when the user confirms the dialog; path is null whenever the
			// result is false.
			if (cmpSaveDlgProj.ShowDialog(this) == DialogResult.OK) {
				path = this.cmpSaveDlgProj.FileName;
				return !(path == null);
			}
			else {
				path = null;
				return false;
			}
		}

		/// <summary>
		/// Get open file path.
		/// </summary>
		/// <returns>File path or null.</returns>
		private bool GetOpenFilePath(out string path) {
			if (cmpOpenDlgProj.ShowDialog(this) == DialogResult.OK) {
				path = this.cmpOpenDlgProj.FileName;
				return !(path == null);
			}
			else {
				path = null;
				return false;
			}
		}
		
		#endregion

		#region Direct operations

		/// <summary>
		/// Save the project to a path.
		/// </summary>
		/// <param name="path">File path.</param>
		private void SaveProject(string path) {
			// A null path shows the save dialog and calls this method again with the chosen path;
			// cancelling saves nothing and reports nothing.
			if (path != null) {
				WriteProject(path);
			}
			else {
				if (this.GetSaveFilePath(out path)) {
					SaveProject(path);
				}
			}
		}

		/// <summary>
		/// Read a project.
		/// </summary>
		/// <param name="path">Project path.</param>
		/// <returns>Succeeds or fails.</returns>
		private bool ReadProject(string path) {
			try {
				// The loaded DataSet is stored in the project field directly, even when reading
				// fails, which is why OpenProject keeps and restores the previous value around
				// this call. Case sensitivity is set before reading.
				this.project = new DataSet();
				this.project.CaseSensitive = true;
				this.project.ReadXml(path, XmlReadMode.ReadSchema);
				return true;
			}
			catch (Exception x) {
				HandleException(x, ErrorLevel.Minor);
				return false;
			}
		}

		/// <summary>
		/// Open a project.
		/// </summary>
		/// <param name="path">Project path.</param>
		internal void OpenProject(string path) {
			if (path != null) {

				// The current project is kept so it can be put back when reading or switching
				// fails.
				DataSet oldhold = this.project;

				if (ReadProject(path)) {
					
					DataSet prj = this.project;
					// The field is cleared so that SetCurrentProject sees prj as a different
					// project and switches to it.
					this.project = null;
					
					// The file title strips two extensions, as in WriteProject.
					if (SetCurrentProject(prj, Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(path)), path)) {
						SetDirty(false);
					}
					else {
						this.project = oldhold;
					}

				}
				else {
					this.project = oldhold;
				}

			}
			else {
				// A null path shows the open dialog and calls this method again with the chosen
				// file.
				if (this.GetOpenFilePath(out path)) {
					OpenProject(path);
				}
			}
		}

		#endregion

		#endregion

		#region Dirty/Savable

		/// <summary>
		/// Current project.
		/// </summary>
		private DataSet project = null;

		/// <summary>
		/// Check dirty status. Internal use.
		/// </summary>
		private bool dirty = false;

		/// <summary>
		/// Current project file path.
		/// </summary>
		private string filePath = null;

		/// <summary>
		/// Current project file title.
		/// </summary>
		private string fileTitle = "Untitled";

		/// <summary>
		/// Set the dirty status.
		/// </summary>
		/// <param name="dirty">The dirty status.</param>
		private void SetDirty(bool dirty) {
			// Only a real change is acted on, so the "*" marker is added at most once. Clearing
			// removes every "*" from the title and disables Save; setting appends one and enables
			// it.
			if (this.dirty != dirty) {
				this.dirty = dirty;
				if (dirty) {
					this.Text = this.Text + "*";
					this.cmpCMFileSave.Enabled = true;
				}
				else {
					this.Text = this.Text.Replace("*", "");
					this.cmpCMFileSave.Enabled = false;
				}
			}
			return;
		}

		#endregion

		#region Undo/Redo

		/// <summary>
		/// Check point count.
		/// </summary>
		private int checkPoint = 0;

		/// <summary>
        /// Number of errors.
		/// </summary>
		private int nErr	 = 0;

		/// <summary>
		/// Number of warnings.
		/// </summary>
		private int nWarn	 = 0;

		/// <summary>
		/// Whether or not toolbar positions were reset.
		/// </summary>
		private bool toolbarWasReset = false;

		/// <summary>
		/// Counts autosave timer ticks, one per 60000 ms interval, since the last autosave; it is
		/// reset after each write.
		/// </summary>
		private int minutesSinceLastAutosave = 0;

		/// <summary>
		/// Enable check point.
		/// </summary>
		private void EnableCheckPoint() {
			// checkPoint is a nesting counter that never drops below zero; while it is above zero,
			// BackupProject takes no snapshot.
			if (checkPoint > 0) checkPoint--;
		}

		/// <summary>
		/// Disable check point for an operation.
		/// </summary>
		private void DisableCheckPoint() {
			checkPoint++;
		}

		/// <summary>
		/// Backup redo.
		/// </summary>
		/// <param name="file">File.</param>
		private void BackupRedo(string file) {
			// Redo and undo entries are inserted at index 0, so index 0 always holds the most
			// recent one.
			this.redoList.Insert(0, file);
		}

		/// <summary>
		/// Backup undo.
		/// </summary>
		/// <param name="file">File.</param>
		private void BackupUndo(string file) {
			this.undoList.Insert(0, file);
		}

		/// <summary>
		/// Do a backup operation.
		/// </summary>
		private void BackupProject() {
			// Snapshots are skipped while a checkpoint is disabled.
			if (checkPoint > 0) return;
			try {
				// Each snapshot is a new temp file holding the project with its schema, pushed
				// onto the top of the undo list. A new snapshot starts a new history, so every
				// redo file is deleted and the redo list is cleared. Failures are only traced.
				string newFile = Path.GetTempFileName();
				this.project.WriteXml(newFile, XmlWriteMode.WriteSchema);
				BackupUndo(newFile);
				foreach (string file in this.redoList) {
					File.Delete(file);
				}
				this.redoList.Clear();
				RefreshUndoRedo();
			}
			catch (Exception x) {
				Trace.AddException(x);
			}
		}

		/// <summary>
		/// Restore a project from a file.
		/// </summary>
		/// <param name="file">File path.</param>
		private void RestoreProject(string file) {
			try {
				// Rows are cleared and the snapshot is read into the same DataSet object, so
				// references held by Utility, plugins and the center control still point at the
				// current project.
				this.project.Clear();
				this.project.ReadXml(file, XmlReadMode.ReadSchema);
				// A restored state counts as unsaved; the center control, if it implements
				// ICenterControl, is told to refresh.
				SetDirty(true);
				if (this.ctlCenter.Controls.Count > 0 && this.ctlCenter.Controls[0] is ICenterControl) {
					( this.ctlCenter.Controls[0] as ICenterControl ).RefreshContents();
				}
			}
			catch (Exception x) {
				Trace.AddException(x);
			}
		}

		#endregion

		#region Binary Extraction (Post-processing)

		/// <summary>
		/// Process strings in ODBC tables, Environment tables, etc, so that no prefix/suffix occurs.
		/// </summary>
		/// <param name="prj">Project.</param>
		/// <param name="table">Table.</param>
		private void MSMKey(DataSet prj, string table) {
			// For each row the first column is the key. The suffix is "." plus the part after the
			// first dot of the module's ModuleID. Example: ModuleID "Mod.AB12" gives ".AB12"; key
			// "File1.AB12" becomes "File1" and its foreign keys are updated, while a key without
			// that suffix is recorded in ASNoSuffix as (table, key). Any error for a row, such as
			// a ModuleID with no dot, leaves that row as it was.
			if (prj.Tables.Contains(table)) {
				foreach (DataRow dr in prj.Tables[table].Rows) {
					try {
						string tid = dr[0].ToString(), suffix;
						if (table.Equals("Directory") && tid.Equals("TARGETDIR")) continue; // cannot change these
						suffix = "." + ( prj.Tables["ModuleSignature"].Rows[0]["ModuleID"].ToString() ).Split('.')[1];
						if (!tid.EndsWith(suffix)) {
							if (prj.Tables.Contains("ASNoSuffix")) {
								prj.Tables["ASNoSuffix"].Rows.Add(new object[] {table, tid});
							}
						}
						else {
							dr[0] = tid.Replace(suffix, ""); // remove the suffix
							Utility.UpdFKey(prj, table, 1, tid, dr[0].ToString()); // update all foreign keys
						}
					}
					catch {}
				}
			}
		}

		/// <summary>
		/// Remove identifier differentiation from an MSM.
		/// </summary>
		/// <param name="prj">Project.</param>
		private void RemoveMSMStuff(DataSet prj) {

			// initialize plugin data
			if (!prj.Tables.Contains("ASNoSuffix")) {
				// The helper tables, including ASNoSuffix, come from MSMThingy.xml in the
				// Installer folder and are merged in only when ASNoSuffix is not already present.
				DataSet tempMSM = new DataSet();
				tempMSM.CaseSensitive = true;
				tempMSM.ReadXml(Application.StartupPath + "\\Installer\\MSMThingy.xml", XmlReadMode.ReadSchema);
				prj.Merge(tempMSM, true, MissingSchemaAction.Add);
			}

			
			// All ModuleComponents rows are removed before any keys are processed.
			prj.Tables["ModuleComponents"].Rows.Clear();
			
			// action on keys

			this.MSMKey(prj, "Component");
			this.MSMKey(prj, "CustomAction");
			this.MSMKey(prj, "Directory");
			this.MSMKey(prj, "Signature");

			this.MSMKey(prj, "Binary");
			this.MSMKey(prj, "Icon");
			this.MSMKey(prj, "Environment");
			this.MSMKey(prj, "File");
			this.MSMKey(prj, "IniFile");
			this.MSMKey(prj, "Registry");
			this.MSMKey(prj, "Property");
			this.MSMKey(prj, "RemoveFile");
			this.MSMKey(prj, "MoveFile");
			this.MSMKey(prj, "DuplicateFile");
			this.MSMKey(prj, "RemoveIniFile");
			this.MSMKey(prj, "RemoveRegistry");
			this.MSMKey(prj, "ServiceControl");
			this.MSMKey(prj, "ServiceInstall");
			this.MSMKey(prj, "Shortcut");

			this.MSMKey(prj, "Dialog");

			this.MSMKey(prj, "SFPCatalog");
			this.MSMKey(prj, "ODBCDriver");
			this.MSMKey(prj, "ODBCDataSource");
			this.MSMKey(prj, "ODBCTranslator");

			this.MSMKey(prj, "ReserveCost");

			this.MSMKey(prj, "AppSearch");
			
		}

		/// <summary>
		/// Extracts binaries.
		/// </summary>
		/// <param name="binaryFolder">Folder for extract.</param>
		/// <param name="r">Datarow containing the binary.</param>
		private void ExtractBin(string binaryFolder, DataRow r) {
			try {
				// A Data value that is not a byte array, such as DBNull, throws into the catch and
				// leaves the row as it was.
				byte[] data = (byte[])r["Data"];
				if (data.Length > 0) { // could be generated in design time!
					string dta = r["Name"].ToString() + ".bin";
					// The file name is the row's Name plus ".bin", and the full target path must
					// lie inside the binary folder; otherwise the row is skipped. Example: folder
					// C:\P\Binary and name "..\x" resolve to C:\P\x.bin, which does not start with
					// C:\P\Binary\, so nothing is written.
					string baseDir = Path.GetFullPath(binaryFolder).TrimEnd('\\') + "\\";
					string target = Path.GetFullPath(binaryFolder + "\\" + dta);
					if (!target.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase)) {
						return;
					}
					FileStream fs = File.Create(binaryFolder + "\\" + dta);
					fs.Write(data, 0, data.Length);
					fs.Close();
					// After writing, the Data field is replaced with the value Utility builds from
					// the extracted file; this depends on Utility.CurrentProject, which the caller
					// sets.
					BinaryData data2 = Utility.NewBinary(binaryFolder + "\\" + dta);
					r["Data"] = Utility.GetFieldFromBinary(data2); // type compat!
				}
			}
			catch {}
		}

		#endregion

		#region Import from MSI

		/// <summary>
		/// Import a database.
		/// </summary>
		/// <param name="file">File path.</param>
		/// <param name="projectFolder">Project folder.</param>
		/// <param name="projectName">Project name.</param>
		/// <param name="dataSetName">Data set name.</param>
		private void ImportProject(string file, string projectFolder, string projectName, string dataSetName) {

			// From here on projectFolder is the project's own subfolder, which holds the project
			// file and the Files and Binary folders.
			projectFolder = projectFolder + "\\" + projectName;

			DataSet newProject;
			string path = projectFolder + "\\" + projectName + ".asproj.xml";
			if (!Directory.Exists(projectFolder)) {
				Directory.CreateDirectory(projectFolder);
			}
			// An existing project file is overwritten only after the user confirms.
			if (File.Exists(path) && !Msg.AskIsYes(this, Application.ProductName, "There is already a project with this name at the specified location. Overwrite it?")) {
				return;
			}

			Progress prp = new Progress();
			prp.Text = "Import";
			prp.Status.Text = "Importing project...";
			prp.ProgressBar.Value = 0;
			prp.Show();
			prp.Refresh();
			// The source database is converted straight into the project file path, then read back
			// as a DataSet with its schema.
			MSIXML.Converter.MSIToXML(file, path, dataSetName);

			newProject = new DataSet();
			newProject.CaseSensitive = true;
			newProject.ReadXml(path, XmlReadMode.ReadSchema);

			// Merge modules lose their module-specific key suffixes before the schema files are
			// merged.
			if (dataSetName.Equals("MSM4Data")) {
				RemoveMSMStuff(newProject);
			}
			
			if (dataSetName.Equals("MSI4Data")) {
				
				DataSet t = new DataSet();
				
				// Each extension file adds its tables and columns through Merge with
				// MissingSchemaAction.Add; preserveChanges is true, so rows already in the project
				// keep their current values.
				t = new DataSet();
				t.CaseSensitive = true;
				t.ReadXml(Application.StartupPath + "\\Installer\\MSI4Schema.xml", XmlReadMode.ReadSchema);
				newProject.Merge(t, true, MissingSchemaAction.Add);

				t = new DataSet();
				t.CaseSensitive = true;
				t.ReadXml(Application.StartupPath + "\\Installer\\Ext.xml", XmlReadMode.ReadSchema);
				newProject.Merge(t, true, MissingSchemaAction.Add);

				t = new DataSet();
				t.CaseSensitive = true;
				t.ReadXml(Application.StartupPath + "\\Installer\\LocExt.xml", XmlReadMode.ReadSchema);
				newProject.Merge(t, true, MissingSchemaAction.Add);

				t = new DataSet();
				t.CaseSensitive = true;
				t.ReadXml(Application.StartupPath + "\\Installer\\Build.xml", XmlReadMode.ReadSchema);
				newProject.Merge(t, true, MissingSchemaAction.Add);

				/* get the files from the msi and apply a #&.GUID to each one */
				
				string tempFolder = Path.GetTempPath() + "PATCHTMP";
				// dFolder is the folder whose contents are copied into the project's Files folder
				// below, and whose prefix is replaced in each file's source path.
				string dFolder = tempFolder + "\\" + projectName;

				/* generate admin image */

				string pathAdm = file;

				// Utility generates an administrative image from the source database, and that
				// image is what gets opened as a package.
				pathAdm = Utility.GenerateAdminImage(file, projectName);

				IntPtr h = IntPtr.Zero;
				IntPtr t8 = IntPtr.Zero;
				// UI level 2 is the Windows Installer "none" level, so opening and costing show
				// nothing; level 1, the default, is set back after the loop.
				API.MsiSetInternalUI(2, ref t8); // silent
				// Option 1 tells Windows Installer to ignore the machine state when opening the
				// package.
				API.MsiOpenPackageEx(pathAdm, 1, ref h);

				// CostInitialize is run before MsiGetSourcePath is called for the directories
				// below.
				API.MsiDoAction(h, "CostInitialize");

				// Files are visited in Sequence order, and each is joined to its Component row to
				// get the directory key whose source path is looked up.
				foreach (DataRow r in newProject.Tables["File"].Select("", "Sequence ASC")) {
					foreach (DataRow r2 in newProject.Tables["Component"].Select("Component='" + r["Component_"].ToString() + "'")) {
						string compKey = r2["Directory_"].ToString(), fileKey = r["File"].ToString();
						// The buffer holds 260 characters, the size passed in msz.
						StringBuilder sb = new StringBuilder(260);
						int msz = 260;
						API.MsiGetSourcePath(h, compKey, sb, ref msz);
						string simpleFileName = Utility.GetSimpleFilename(r["FileName"].ToString());
						// Source paths under the temp image are rewritten to point into the
						// project's Files folder, where the files are copied below.
						sb = sb.Replace(dFolder, projectFolder + "\\Files");
						// AutoCreatePathVar works on Utility.CurrentProject, so the new project is
						// set only around that call. Each file gets an ASFileSrc row of file key,
						// path-variable key and simple file name.
						Utility.CurrentProject = newProject;
						string fileSrcKey = Utility.AutoCreatePathVar(sb.ToString());
						Utility.CurrentProject = null;
						newProject.Tables["ASFileSrc"].Rows.Add(new object[] { fileKey, fileSrcKey, simpleFileName });
					}
				}
				// The package handle is closed and the UI level restored before the admin image
				// file is deleted.
				API.MsiCloseHandle(h);
				API.MsiSetInternalUI(1, ref t8);
				File.Delete(pathAdm);

				/* move the files */
				Directory.CreateDirectory(projectFolder + "\\Files");
				// All files from the temp image are copied into the project's Files folder, and
				// the whole PATCHTMP tree is deleted afterwards.
				Utility.CopyDirectory(dFolder, projectFolder + "\\Files");

				/* erase temp path */
				Directory.Delete(tempFolder, true);

			}
			else {
				
				// Every dataset name other than MSI4Data takes this branch; the click handler only
				// calls ImportProject with MSI4Data or MSM4Data.
				DataSet t;

				t = new DataSet();
				t.CaseSensitive = true;
				t.ReadXml(Application.StartupPath + "\\Installer\\MSM4Schema.xml", XmlReadMode.ReadSchema);
				newProject.Merge(t, true, MissingSchemaAction.Add);

				t = new DataSet();
				t.CaseSensitive = true;
				t.ReadXml(Application.StartupPath + "\\Installer\\Ext.xml", XmlReadMode.ReadSchema);
				newProject.Merge(t, true, MissingSchemaAction.Add);

				t = new DataSet();
				t.CaseSensitive = true;
				t.ReadXml(Application.StartupPath + "\\Installer\\LocExt.xml", XmlReadMode.ReadSchema);
				newProject.Merge(t, true, MissingSchemaAction.Add);

				t = new DataSet();
				t.CaseSensitive = true;
				t.ReadXml(Application.StartupPath + "\\Installer\\MSMBuild.xml", XmlReadMode.ReadSchema);
				newProject.Merge(t, true, MissingSchemaAction.Add);

				t = new DataSet();
				t.CaseSensitive = true;
				t.ReadXml(Application.StartupPath + "\\Installer\\MSMThingy.xml", XmlReadMode.ReadSchema);
				newProject.Merge(t, true, MissingSchemaAction.Add);

				/* extract the cab */

				try {
					// The merge module's cabinet stream is written to MSM.CAB in the temp folder;
					// when there is no such stream, nothing is written and the error is ignored.
					byte[] data = (byte[])newProject.Tables["_Streams"].Select("Name='MergeModule.CABinet'")[0]["Data"];
					FileStream fs = File.Create(Path.GetTempPath() + "MSM.CAB");
					fs.Write(data, 0, data.Length);
					fs.Close();
				}
				catch {}

				if (File.Exists(Path.GetTempPath() + "MSM.CAB")) {
					Directory.CreateDirectory(projectFolder + "\\Files");
					string oldCurDir = System.Environment.CurrentDirectory;
					// CabArc extracts into the current directory, so the current directory is
					// switched to the Files folder for the run and set back afterwards; the hidden
					// process is waited for before the cabinet is deleted.
					System.Environment.CurrentDirectory = projectFolder + "\\Files";
					ProcessStartInfo psi = new ProcessStartInfo(Application.StartupPath + "\\CabArc.Exe", "x \"" + Path.GetTempPath() + "MSM.CAB\" *.*");
					psi.WindowStyle = ProcessWindowStyle.Hidden; 
					psi.ErrorDialog = false;
					psi.UseShellExecute = false;
					psi.CreateNoWindow = true;
					Process p = Process.Start(psi);
					p.WaitForExit();
                    System.Environment.CurrentDirectory = oldCurDir;
					File.Delete(Path.GetTempPath() + "MSM.CAB");
				}

				Utility.CurrentProject = newProject;
				// One path variable for the Files folder serves every file of the module.
				string fileSource = Utility.AutoCreatePathVar(projectFolder + "\\Files\\");
				Utility.CurrentProject = null;

				foreach (DataRow r in newProject.Tables["File"].Rows) {
					string fileName, fileSrcKey;
					fileName = r["File"].ToString();
					// Each ASFileSrc row gets the file key, the shared path variable and the key
					// with the module suffix appended, built as in MSMKey. Example: key "File1"
					// and ModuleID "Mod.AB12" give "File1.AB12".
					fileSrcKey = fileName + "." + ( newProject.Tables["ModuleSignature"].Rows[0]["ModuleID"].ToString() ).Split('.')[1];
					newProject.Tables["ASFileSrc"].Rows.Add(new object[] { fileName, fileSource, fileSrcKey });
				}

			}

			if (newProject.Tables.Contains("Media")) {
				newProject.Tables["Media"].Rows.Clear(); // no media columns here
			}

			foreach (DataRow r in newProject.Tables["_Streams"].Rows) {
				if (!r["Name"].ToString().StartsWith("\u0005")){ // preserve summaryinfo
					r["Data"] = DBNull.Value; // reduces memory usage!
				}
			}

			// Binary and Icon rows are extracted into the Binary folder, which is created when
			// missing.
			string bfd = projectFolder + "\\Binary";
			if (!Directory.Exists(bfd)) {
				Directory.CreateDirectory(bfd);
			}

			Utility.CurrentProject = newProject; // needed to get proper binary extracted

			foreach (DataRow r in newProject.Tables["Binary"].Rows) {
				ExtractBin(bfd, r);
			}

			foreach (DataRow r in newProject.Tables["Icon"].Rows) {
				ExtractBin(bfd, r);
			}

			bool gotLang = false;
			try {
				// The ProductLanguage property becomes the default language, and an IDS_EMPTY
				// string is added in that language. A missing property, a non-numeric value or a
				// missing ASString table leaves gotLang false and skips localization below.
				int lang = Int32.Parse(newProject.Tables["Property"].Select("Property='ProductLanguage'")[0]["Value"].ToString());
				Utility.SetDefaultLCID(lang);
				newProject.Tables["ASString"].Rows.Add(new object[] {"IDS_EMPTY", lang, "Not referenced."}); // string that always exists
				gotLang = true;
			}
			catch {}

			if (newProject.Tables.Contains("ASString") && gotLang) {

				// Every non-empty value in a column marked Localized is moved into the string
				// table and replaced by a reference to it, except in the listed tables and in
				// Template columns; an error on a single cell leaves that cell unchanged.
				foreach (DataTable dt5 in newProject.Tables) {
					foreach (DataColumn dc5 in dt5.Columns) {
						if (dc5.ExtendedProperties.ContainsKey("Localized")) {
							foreach (DataRow dr5 in dt5.Rows) {
								try {
									string yar = dr5[dc5].ToString();
									if (yar.Length > 0 && 
										!dt5.TableName.Equals("Directory") &&
										!dt5.TableName.Equals("File") &&
										!dt5.TableName.Equals("Property") &&
										!dt5.TableName.Equals("DuplicateFile") &&
										!dt5.TableName.Equals("Environment") &&
										!dt5.TableName.Equals("IniFile") &&
										!dt5.TableName.Equals("MoveFile") &&
										!dt5.TableName.Equals("ODBCAttribute") &&
										!dt5.TableName.Equals("ODBCSourceAttribute") &&
										!dt5.TableName.Equals("Registry") &&
										!dt5.TableName.Equals("RemoveFile") &&
										!dt5.TableName.Equals("RemoveIniFile") &&
										!dt5.TableName.Equals("RemoveRegistry") &&
										!dt5.TableName.Equals("ServiceControl") &&
										!dt5.TableName.Equals("Verb") && 
										!dc5.ColumnName.Equals("Template")) {
										dr5[dc5] = Utility.GetFieldFromString(Utility.NewStringTbl(dt5.TableName, yar));
									}
								}
								catch {}
							}
						}
					}
				}
			}

			// The progress window is closed before the project becomes current.
			prp.Close();

			Utility.CurrentProject = null; // finished

			IFormatPlugin format = FindProjectFormat(newProject);
			// The imported project is made current, saved at once to its path, and left clean.
			SetCurrentProject(newProject, projectName, path);
			SaveProject(path);
			SetDirty(false);
		}

		/// <summary>
		/// Import MSI button click evt.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event args.</param>
		private void cmpCMFileImportMSI_Click(object sender, System.EventArgs e) {
			if (cmpOpenDlgMSI.ShowDialog(this) == DialogResult.OK) {
				
				DataSet newProject;
				string file = cmpOpenDlgMSI.FileName, dataSetName = "MSI4Data";
				// FilterIndex is 1-based and follows the dialog filter: 1 MSI, 2 merge module, 3
				// ICE database, 4 patch project; 5, All Files, asks for a format.
				switch (cmpOpenDlgMSI.FilterIndex) {
					case 1 :
						dataSetName = "MSI4Data";
						break;
					case 2 :
						dataSetName = "MSM4Data";
						break;
					case 3 :
						dataSetName = "CUB4Data";
						break;
					case 4 :
						dataSetName = "PCP4Data";
						break;
					default :
						// The new-project dialog is reused with its name and location fields
						// disabled; the dataset name is the chosen plugin's Format plus "Data",
						// and cancelling ends the import.
						NewProject np = new NewProject();
						np.PopulateFormats(this);
						np.Text = "Import As";
						np.ctlLblName.Enabled = false;
						np.ctlTxtName.Enabled = false;
						np.ctlLblProjectLocation.Enabled = false;
						np.ctlTxtLocation.Enabled = false;
						np.ctlBtnBrowse.Enabled = false;
						if (np.ShowDialog(this) == DialogResult.OK) {
							IFormatPlugin fp = np.GetSelectedFormat();
							dataSetName = fp.Format + "Data";
						}
						else return;
						break;
				}
            
				// Only MSI and merge module imports ask for an import method. If the user does not
				// choose direct import, the import dialog collects a folder and name for
				// ImportProject, and the method returns either way.
				if (( dataSetName.Equals("MSI4Data") || dataSetName.Equals("MSM4Data") ) && !GetShouldDirect()) {
					ImportProject ns = new ImportProject();
					if (ns.ShowDialog(this) == DialogResult.OK) {
						ImportProject(file, ns.GetProjectFolder(), ns.GetProjectName(), dataSetName);
						return;
					}
					return;
				}
			
				/* Do a direct import. */

                string testFile = Path.GetTempFileName();
				
				// A direct import converts into a temp file, which is deleted once it has been
				// read.
				MSIXML.Converter.MSIToXML(file, testFile, dataSetName);

				newProject = new DataSet();
				newProject.CaseSensitive = true;
				newProject.ReadXml(testFile, XmlReadMode.ReadSchema);

                if (dataSetName.Equals("MSM4Data"))
                {
					RemoveMSMStuff(newProject);
				}

				// Patch projects get a build system with a fixed output name; all others use the
				// source file's name.
				if (dataSetName.Equals("PCP4Data")) {
					/* add modified Admin and Adv UI */
					Utility.SetupRawBuildSystem(newProject, "MyPatch.msp");
				}
				else {
					Utility.SetupRawBuildSystem(newProject, Path.GetFileName(file));
				}

				File.Delete(testFile);

				// The project is opened with no file path, so the next Save shows the save dialog;
				// it starts dirty because it has never been saved.
				SetCurrentProject(newProject, "Untitled", null);
				SetDirty(true);

			}
		}

		/// <summary>
		/// Should open directly?
		/// </summary>
		/// <returns></returns>
		private bool GetShouldDirect() {
			// The dialog result is not checked: the state of the direct radio button when the
			// dialog closes decides.
			ImportMethod IM = new ImportMethod();
			IM.ShowDialog(this);
			if (IM.ctlRBDirect.Checked) return true; else return false;
		}

		#endregion

		#endregion

		#region Event Handlers

		#region File Handling

		/// <summary>
		/// New project.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event args.</param>
		private void cmpCMFileNew_Click(object sender, System.EventArgs e) {
			CreateNewProject();
		}

		/// <summary>
		/// Open a recent file.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event Args.</param>
		private void RecentItem_Click(object sender, System.EventArgs e) {
			// Menu text has the form "&n name". The number between "&" and the first space is
			// turned back into a list index counted from the end. Example: "&2 Demo.asproj.xml"
			// with three recent paths gives index 3 - 2 = 1. Errors are only traced.
			CommandBarItem cbi = sender as CommandBarItem;
			if (cbi != null) {
				int pos = cbi.Text.IndexOf(" ");
				int num = settings.RecentProjects.Count - Int32.Parse(cbi.Text.Substring(1, pos - 1));
				try {
					string path = settings.RecentProjects[num];
					OpenProject(path);
				}
				catch (Exception x) {
					Trace.AddException(x);
				}
			}
			return;
		}

		/// <summary>
		/// Close project.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event Args.</param>
		private void cmpCMFileClose_Click(object sender, System.EventArgs e) {
			// Closing shows the start page; a cancelled save prompt keeps the project open.
			DeactivateProject(true);
			return;
		}

		/// <summary>
		/// Open project.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event Args.</param>
		private void cmpCMFileOpen_Click(object sender, System.EventArgs e) {
			OpenProject(null); // display dialog
		}

		/// <summary>
		/// Save project.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event Args.</param>
		private void cmpCMFileSave_Click(object sender, System.EventArgs e) {
			// With no file path yet, SaveProject shows the save dialog.
			SaveProject(this.filePath);
		}

		/// <summary>
		/// Save project as...
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event Args.</param>
		private void cmpCMFileSaveas_Click(object sender, System.EventArgs e) {
			SaveProject(null); // display dialog
		}
		#endregion

		#region Edit Handling

		/// <summary>
		/// Edit Undo.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event Args.</param>
		private void cmpCMEditUndo_Click(System.Object sender, System.EventArgs e) {
			// The Enabled check also stops the shortcut from acting while Undo is disabled. The
			// current snapshot at index 0 moves to the redo list, and the next one, now at index
			// 0, is restored and stays in the undo list as the new current state.
			if (this.cmpCMEditUndo.Enabled) {
				try {
					string file = this.undoList[0];
					this.undoList.RemoveAt(0);
					BackupRedo(file);
					file = this.undoList[0];
					RestoreProject(file);
					RefreshUndoRedo();
				}
				catch (Exception x) {
					Trace.AddException(x);
				}
			}
			return;
		}

		/// <summary>
		/// Edit Redo.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event Args.</param>
		private void cmpCMEditRedo_Click(object sender, System.EventArgs e) {
			if (this.cmpCMEditRedo.Enabled) {
				try {
					// The newest redo snapshot goes back on top of the undo list and becomes the
					// current state.
					string file = this.redoList[0];
					this.redoList.RemoveAt(0);
					BackupUndo(file);
					RestoreProject(file);
					RefreshUndoRedo();
				}
				catch (Exception x) {
					Trace.AddException(x);
				}
			}
			return;
		}

		#endregion

		#region Control Events

		/// <summary>
		/// Handles control's leave event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void ctlDock_Leave(object sender, System.EventArgs e) {
			// Leave and LostFocus enable the Edit shortcuts again; Enter and GotFocus disable them
			// while a watched pane has focus.
			Utility.EnableItemShortcuts(this.cmpCMEdit.Items);
		}

		/// <summary>
		/// Handles control's enter event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void ctlDock_Enter(object sender, System.EventArgs e) {
			Utility.DisableItemShortcuts(this.cmpCMEdit.Items);
		}

		/// <summary>
		/// Handles control's lost focus event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void ctlDock_LostFocus(object sender, System.EventArgs e) {
			Utility.EnableItemShortcuts(this.cmpCMEdit.Items);
		}

		/// <summary>
		/// Handles control's got focus event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void ctlDock_GotFocus(object sender, System.EventArgs e) {
			Utility.DisableItemShortcuts(this.cmpCMEdit.Items);
		}

		/// <summary>
		/// Handles the closing evt.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event args.</param>
		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			
			// Closing is cancelled when the user cancels the save prompt; otherwise the background
			// download, temp files, settings, layouts and plugins are shut down in turn.
			if (!DeactivateProject(false)) {
				e.Cancel = true;
			}

			else {
                try
                {
				    // The news thread is aborted only while its state is Running; errors from the
				    // check or the abort are ignored.
				    if (newsThread != null && newsThread.ThreadState == System.Threading.ThreadState.Running)
				    {
					    newsThread.Abort();
				    }
				}
				catch {}

				foreach (object item in this.ctlCBOutput.Items) {
					try {
						File.Delete(Path.GetTempPath() + item.ToString() + ".txt");
					}
					catch {}
				}

				// Lock states are copied into the settings before the settings are written.
				SaveVisibility();
				SaveSettings();
                // SaveBars writes nothing when the toolbars were reset during this session.
                SaveBars();

				// A failure while saving a plugin's settings is traced, and the plugin is still
				// detached.
				foreach (IPlugin plugin in pluginMan.Plugins) {
					try {
						plugin.SaveSettings();
					}
					catch (Exception ex) {
						Trace.AddException(ex);
					}
					plugin.Detach();
				}


				// Tracing is ended and saved last, after every other step above.
				Trace.End();
				Trace.Save();

			}

		}

		#endregion

		#endregion

		#region Other Custom Code

		/// <summary>
		/// Deactivate the menu.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event args.</param>
		private void MainForm_Deactivate(object sender, System.EventArgs e) {
			// The menu bar's menus are disabled while the form is inactive and enabled again on
			// activation.
			this.ctlMenuBar.MenuEnabled = false;
		}

		/// <summary>
		/// Activate the menu.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event args.</param>
		private void MainForm_Activated(object sender, System.EventArgs e) {
			this.ctlMenuBar.MenuEnabled = true;
		}

		/// <summary>
		/// Show popup menu.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event args.</param>
		private void controls_RightClick(object sender, System.Windows.Forms.MouseEventArgs e) {
			// A new popup is built on each right-click from the View menu's item objects and the
			// Window submenu at View index 2, and shown at the click point relative to the sender
			// control.
			if (e.Button == MouseButtons.Right) {
				Control c = sender as Control;
				Point pt = new Point(e.X, e.Y);
				CommandContextMenu popup = new CommandContextMenu();
				popup.Renderer = this.cmpCommandBarManager.Renderer;
				popup.Items.Add(this.cmpCMViewToolbar);
				popup.Items.Add(this.cmpCMViewStatusbar);
				popup.Items.Add(new CommandBarSeparatorItem());
				popup.Items.Add(this.cmpCMView.Items[2]); // Window menu item
				popup.Items.Add(new CommandBarSeparatorItem());
				popup.Items.Add(this.cmpCMViewLocktoolbars);
				popup.Items.Add(this.cmpCMViewLockdocking);
				popup.Show(c, pt);
			}
		}

		/// <summary>
		/// Raises the menu when the docking manager has been loaded.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void cmpDockMan_Loaded(object sender, System.EventArgs e) {
			
			bool b = true;

			IsolatedStorageFileStream isfs = null;
			try {
				// The layout file name includes the primary screen's working-area width and
				// height, so each working-area size has its own stored layout; cmpDockMan_Closed
				// writes under the same name.
				isfs = new IsolatedStorageFileStream("OBLENIX45_" + Screen.PrimaryScreen.WorkingArea.Width.ToString() + "_" + Screen.PrimaryScreen.WorkingArea.Height.ToString(), FileMode.Open);
				( this.cmpDockMan.DockingManager as DockingManager ).LoadLayoutFromStream(isfs);
			}
			catch (Exception x) {
				Trace.AddException(x);
				b = false;
			}
			finally {
				if (isfs != null) {
					isfs.Close();
				}
			}
			
			// When no stored layout loads, the layout embedded in the assembly as "0.layout"
			// beside this type is used.
			if (!b) {
				// load up the initial layout
				( this.cmpDockMan.DockingManager as DockingManager ).LoadLayoutFromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(this.GetType(), "0.layout"));
			}

			// Dock events are hooked only after a layout has been loaded.
			this.cmpDockMan.DockingManager.ContextMenu +=new ContextMenuHandler(DockingManager_ContextMenu);
			this.cmpDockMan.DockingManager.DockObjectShown +=new DockObjectHandler(DockingManager_DockObjectShown);
			this.cmpDockMan.DockingManager.DockObjectHidden +=new DockObjectHandler(DockingManager_DockObjectHidden);

			this.cmpDockMan.DockingManager.InnerMinimum = new Size(320, 240);

		}

		/// <summary>
		/// Saves the docking layout when the docking manager closes.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void cmpDockMan_Closed(object sender, System.EventArgs e) {
			IsolatedStorageFileStream isfs = null;
			try {
				isfs = new IsolatedStorageFileStream("OBLENIX45_" + Screen.PrimaryScreen.WorkingArea.Width.ToString() + "_" + Screen.PrimaryScreen.WorkingArea.Height.ToString(), FileMode.Create);
				// The layout is written as UTF-8 under the same screen-size name that
				// cmpDockMan_Loaded reads; errors are reported as Minor.
				this.cmpDockMan.DockingManager.SaveLayoutToStream(isfs, Encoding.UTF8);
			}
			catch (Exception x) {
				HandleException(x, ErrorLevel.Minor);
			}
			finally {
				if (isfs != null) {
					isfs.Close();
				}
			}
		}

		/// <summary>
		/// Shows the context menu of the docking manager.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event args.</param>
		private void DockingManager_ContextMenu(NETXP.Controls.Docking.DockingManager sender, System.Windows.Forms.Control sourceControl, System.Drawing.Point pt, System.EventArgs e) {
			// The point passed in is ignored: the cursor position is converted to form coordinates
			// and the shared right-click popup is shown on the form.
			Point pt2 = this.PointToClient(Cursor.Position);
			controls_RightClick(this, new MouseEventArgs(MouseButtons.Right, 1, pt2.X, pt2.Y, 0));
		}

		/// <summary>
		/// When docking GUI item is shown.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event args.</param>
		private void DockingManager_DockObjectShown(DockObject c, System.EventArgs cea) {
			// The Window submenu item whose text equals the dock object's title gets the check
			// mark; only the first match changes.
			foreach (CommandBarItem cbi in (this.cmpCMView.Items[2] as CommandBarButtonItem).Items) {
				if (cbi.Text.Equals(c.Title)) {
					if (cbi is CommandBarButtonItem) {
						(cbi as CommandBarButtonItem).Checked = true;
						break;
					}
				}
			}
		}

		/// <summary>
		/// When docking GUI item is hidden.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event args.</param>
		private void DockingManager_DockObjectHidden(NETXP.Controls.Docking.DockObject c, System.EventArgs cea) {
			// Uses the same title match as the shown handler, clearing the check mark.
			foreach (CommandBarItem cbi in (this.cmpCMView.Items[2] as CommandBarButtonItem).Items) {
				if (cbi.Text.Equals(c.Title)) {
					if (cbi is CommandBarButtonItem) {
						(cbi as CommandBarButtonItem).Checked = false;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Toggle toolbar visibility.
		/// </summary>
		private void cmpCMViewToolbar_Click(object sender, System.EventArgs e) {
			// The check mark is not changed here; ctlToolbar_VisibleChanged sets it from the bar's
			// actual visibility after it is hidden or shown.
			if ((sender as CommandBarButtonItem).Checked) {
				this.ctlToolbar.HideBar();
			}
			else {
				this.ctlToolbar.ShowBar();
			}
		}

		/// <summary>
		/// Keep the toolbar menu item in sync with the toolbar.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event args.</param>
		private void ctlToolbar_VisibleChanged(object sender, System.EventArgs e) {
			this.cmpCMViewToolbar.Checked = (sender as Control).Visible;
		}
		
		/// <summary>
		/// Toggle statusbar visibility.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event args.</param>
		private void cmpCMViewStatusbar_Click(object sender, System.EventArgs e) {
			( sender as CommandBarButtonItem ).Checked = !( sender as CommandBarButtonItem ).Checked;
			// The check mark and the visibility are each flipped on their own, so they stay in
			// step only because both start true.
			this.ctlStatusBar.Visible = !this.ctlStatusBar.Visible;
		}

		/// <summary>
		/// Toggle visibility for each window.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event args.</param>
		private void Visibility_Click(object sender, System.EventArgs e) {
			// Checked reflects current visibility, so an unchecked item shows its dock object and
			// a checked one hides it; the check mark then follows from the dock shown/hidden
			// events.
			if (!(sender as CommandBarButtonItem).Checked) {
				this.cmpDockMan.DockingManager.ShowDockObject(this.cmpDockMan.DockingManager.DockObjects[(sender as CommandBarItem).Text]);
			}
			else {
				this.cmpDockMan.DockingManager.HideDockObject(this.cmpDockMan.DockingManager.DockObjects[(sender as CommandBarItem).Text]);
			}
		}

		/// <summary>
		/// Toggle locking of toolbars.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event args.</param>
		private void cmpCMViewLocktoolbars_Click(object sender, System.EventArgs e) {
			CommandBar cb;
			// Locking hides the gripper on every command bar from the manager and sets the check;
			// unlocking shows the grippers and clears it. InitVisibility calls this with the menu
			// item to apply the stored setting.
			if (!(sender as CommandBarButtonItem).Checked) {
				foreach (object cb_ in this.cmpCommandBarManager.GetCommandBars()) {
					cb = (CommandBar)cb_;
					cb.ShowGripper = false;
				}
				(sender as CommandBarButtonItem).Checked = true;
			}
			else {
				foreach (object cb_ in this.cmpCommandBarManager.GetCommandBars()) {
					cb = (CommandBar)cb_;
					cb.ShowGripper = true;
				}
				(sender as CommandBarButtonItem).Checked = false;
			}
		}

		/// <summary>
		/// Toggle docking window locking.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event args.</param>
		private void cmpCMViewLockdocking_Click(object sender, System.EventArgs e) {
			// The docking manager's Locked flag and the check mark are toggled separately.
			this.cmpDockMan.DockingManager.Locked = !this.cmpDockMan.DockingManager.Locked;
			(sender as CommandBarButtonItem).Checked = !(sender as CommandBarButtonItem).Checked;
		}

		/// <summary>
		/// Exit the application.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event args.</param>
		private void cmpCMFileExit_Click(object sender, System.EventArgs e) {
			// Closing goes through MainForm_Closing, which may cancel it.
			this.Close();
		}

		/// <summary>
		/// Display about box.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event args.</param>
		private void cmpCMHelpAbout_Click(object sender, System.EventArgs e) {
			About ab = new About();
			ab.ShowDialog(this);
		}

		/// <summary>
		/// Display the support request form.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event args.</param>
		private void cmpCMHelpSupport_Click(object sender, System.EventArgs e) {
			Support supp = new Support();
			supp.ShowDialog();
		}

		/// <summary>
		/// Display the plugin settings.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event args.</param>
		private void cmpCMToolsPluginsettings_Click(object sender, System.EventArgs e) {
			ConfigPlugins cp = new ConfigPlugins();
			// The configuration dialog receives the plugin manager through its plgm field.
			cp.plgm = this.pluginMan;
			cp.ShowDialog(this);
		}

		/// <summary>
		/// Trap unhandled exceptions.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event args.</param>
		static void Application_ThreadException(object sender, ThreadExceptionEventArgs e) {
			// The first time a message text arrives, it is recorded, traced and shown only as a
			// short notice. When the same text comes again and is not in SafeExceptions, the full
			// exception dialog is shown, where Contact opens the support form and Close exits.
			// Example: a first "Access denied" gives the notice, a second one the dialog.
			if (AllExceptions.Contains(e.Exception.Message) && !SafeExceptions.Contains(e.Exception.Message)) {
				Trace.AddException(e.Exception);
				NETXP.Library.EndChoices e2 = Msg.Except(null, e.Exception, Application.ProductName);
				if (e2 == NETXP.Library.EndChoices.Contact) {
					Support supp = new Support();
					supp.ctlProblemTxt.Text = e.Exception.Message;
					supp.ShowDialog();
				}
				else if (e2 == NETXP.Library.EndChoices.Close) {
					Application.Exit();
				}
			}
			else {
				AllExceptions.Add(e.Exception.Message);
				Trace.AddException(e.Exception);
				Msg.Notify(null, Application.ProductName, e.Exception.Message);
			}
		}

		/// <summary>
		/// Fill the task list from the validation output.
		/// </summary>
		private void PopulateTasks() {
			// Rebuilds the task list from the output box, using only lines that start with
			// "Warning:" or "Error:", in the form UIHandler writes. Example: "Error: (ICE03) Bad
			// value" gives kind "Error", ICE "ICE03" and text "Bad value". A fourth subitem holds
			// a help page location built from the lower-case ICE name; it is not shown in the
			// three columns but is opened by ctlTaskList_ItemActivate.
			ctlTaskList.Items.Clear();
			foreach (string line in ctlOutputTextBox.Lines) {
				if (line == null || line.Length == 0) {
					continue;
				}
				if (line.StartsWith("Warning:") || line.StartsWith("Error:")) {
					string kind = line.Split(':')[0];
					// start points just past ": (" and end at the next ")"; the text begins two
					// characters after end, skipping ") ".
					int start = line.IndexOf(": (") + 3;
					int end = line.IndexOf(")", start);
					string ice = line.Substring(start, end - start);
					string text = line.Substring(end + 2);
					string link = "http://msdn.microsoft.com/library/en-us/msi/setup/" + ice.ToLower() + ".asp";
					ctlTaskList.Items.Add(new ListViewItem(new string[] { kind, ice, text, link }, 0));
				}
			}
		}

		/// <summary>
		/// Handles installer UI messages during validation.
		/// </summary>
		private int UIHandler(IntPtr context, int messageType, string message) {
			// Windows Installer calls this for each message during the ICE sequence. The message
			// is split at tabs into ICE name, level code and text; code 1 becomes Error, 2 Warning
			// and 3 Info, and the error and warning counters are increased. Example:
			// "ICE03\t1\tBad value" appends "Error: (ICE03) Bad value". A message with fewer than
			// three fields is skipped.
			ctlCBOutput.SelectedIndex = ctlCBOutput.FindStringExact("Validation");
			ctlOutputTextBox.Focus();
			try {
				string type, icei, msgs;
				type = message.Split('\t')[0];
				icei = message.Split('\t')[1];
				msgs = message.Split('\t')[2];
				if (icei.Equals("3")) {
					icei = "Info";
				}
				if (icei.Equals("2")) {
					icei = "Warning";
					nWarn++;
				}
				if (icei.Equals("1")) {
					icei = "Error";
					nErr++;
				}
				ctlOutputTextBox.Text += icei + ": (" + type + ") " + msgs + Environment.NewLine;
				// The caret is moved to the end so ScrollToCaret keeps the newest line in view.
				ctlOutputTextBox.SelectionStart = ctlOutputTextBox.Text.Length - 1;
				ctlOutputTextBox.SelectionLength = 0;
			}
			catch {}
			ctlOutputTextBox.ScrollToCaret();
			// Returning 1 (IDOK) tells Windows Installer the message was processed.
			return 1;
		}

		/// <summary>
		/// Validate an MSI using a CUB.
		/// </summary>
		/// <param name="msiPath">MSI file path.</param>
		/// <param name="cubPath">CUB file path.</param>
		private void MSIValidate(string msiPath, string cubPath) {
			// Validation works on temp copies of both files, with attributes set to Normal; the
			// source database and the ICE database themselves are not opened.
			Cursor = Cursors.AppStarting;
			ctlCBOutput.SelectedIndex = ctlCBOutput.FindStringExact("Validation");
			ctlOutputTextBox.Text = "";
			this.cmpDockMan.DockingManager.RemoveShowingAutoHideDockHosts();
			if (this.cmpDockMan.DockingManager.DockObjects["Output Window"].Visible) {
				this.cmpDockMan.DockingManager.BringAutoHideIntoView(this.cmpDockMan.DockingManager.DockObjects["Output Window"]);
			}
			ctlSBLblPanel.Text = "Validating database...";
			ctlSBPrgPanel.Value = 0;
			nErr = nWarn = 0;
			IntPtr i1 = IntPtr.Zero;
			IntPtr i2 = IntPtr.Zero;
			string tempFile = Path.GetTempFileName();
			string tempFile2 = Path.GetTempFileName();
			File.Copy(msiPath, tempFile, true);
			File.Copy(cubPath, tempFile2, true);
			File.SetAttributes(tempFile, FileAttributes.Normal);
			File.SetAttributes(tempFile2, FileAttributes.Normal);
			// Both copies are opened in transacted mode and the ICE database is merged into the
			// database copy. A nonzero result is reported with the last error record, the handles
			// are closed and the temp folder is opened before returning.
			API.MsiOpenDatabase(tempFile, (IntPtr)1, ref i1);
			API.MsiOpenDatabase(tempFile2, (IntPtr)1, ref i2);
			int i0 = API.MsiDatabaseMerge(i1, i2, "MergeConflicts");
			if (0 != i0) {
				ctlSBLblPanel.Text = "Ready";
				ctlSBPrgPanel.Value = 0;
				Cursor = Cursors.Default;
				ctlOutputTextBox.Text += "Validation failed.";
				IntPtr i3 = MsiGetLastErrorRecord();
				String s;
				s = new String(' ', 1024);
				int i4 = 1024;
				API.MsiFormatRecord(IntPtr.Zero, i3, s, ref i4);
				API.MsiProcessMessage(i1, 0x01000000, i3);
				Msg.Notify(this, Application.ProductName, "Failed to merge database with validation suite. Error: " + s + ", HResult=" + i0);
				API.MsiCloseHandle(i3);
				API.MsiDatabaseCommit(i1);
				API.MsiCloseHandle(i1);
				API.MsiCloseHandle(i2);
				Process.Start(Path.GetDirectoryName(tempFile));
				return;
			}
			// The merged copy is committed and closed so it can be reopened as a package.
			API.MsiCloseHandle(i2);
			API.MsiDatabaseCommit(i1);
			API.MsiCloseHandle(i1);
			IntPtr c = IntPtr.Zero;
			IntPtr d = IntPtr.Zero;
			// UI level 2 silences the internal UI, and the delegate is registered as the external
			// UI handler for user messages (mask 8); the previous handler is kept so it can be
			// restored.
			API.MsiSetInternalUI(2, ref d);
			API.InstallUIHandler ui = new API.InstallUIHandler(UIHandler);
			API.InstallUIHandler HandlerW = API.MsiSetExternalUI(ui, 8, IntPtr.Zero);
			API.MsiOpenDatabase(tempFile, (IntPtr)1, ref i1);
			int ErrE =
				API.MsiOpenPackageEx(@"#" + (int)i1, 0, ref c);
			if (ErrE != 0) {
				// Error 1638 gets its own message and also suppresses the sequence error report
				// below.
				if (ErrE == 1638) {
					Msg.Notify(this, Application.ProductName, "Product is installed. Please uninstall it in order to run validation.");
				}
				else {
					Msg.Notify(this, Application.ProductName, "Validation failed. Error: " + ErrE);
				}
			}
			// _ICESequence runs the checks merged in from the ICE database; their messages arrive
			// through UIHandler.
			int Err = API.MsiSequence(c, "_ICESequence", 0);
			if (0 != Err && 1638 != ErrE) {
				Msg.Notify(this, Application.ProductName, "Validation failed. Error: " + Err);
			}
			// The delegate was handed to native code; keeping it reachable until after MsiSequence
			// stops the garbage collector from collecting it while Windows Installer can still
			// call it.
			GC.KeepAlive(ui); // need to keepalive this!
			API.MsiCloseHandle(c);
			API.MsiDatabaseCommit(i1);
			API.MsiCloseHandle(i1);
			// The previous external handler and the default UI level are restored before the temp
			// files are deleted.
			API.MsiSetExternalUI(HandlerW, 0, IntPtr.Zero);
			API.MsiSetInternalUI(1, ref d);
			File.Delete(tempFile);
			File.Delete(tempFile2);
			ctlSBLblPanel.Text = "Ready";
			ctlSBPrgPanel.Value = 0;
			Cursor = Cursors.Default;
			// The summary uses the counters that UIHandler increased, and the task list is then
			// rebuilt from the output.
			ctlOutputTextBox.Text += "Validation completed with " + nErr + " error(s) and " + nWarn + " warning(s).";
			PopulateTasks();
		}

		/// <summary>
		/// Validate the current project.
		/// </summary>
		/// <param name="cubFile">CUB file.</param>
		/// <param name="dataSetName">Dataset name.</param>
		private void ValidateThis(string cubFile, string dataSetName) {
			string file = null;
            // With no project open, the user picks a database to validate. With a project, a given
            // dataSetName must equal the project's dataset name, and the file checked is the build
            // output of the default configuration.
            if (project == null)
            {
                if (cmpOpenDlgMSI.ShowDialog(this) == DialogResult.OK)
                {
                    file = cmpOpenDlgMSI.FileName;
                }
			}
			else {
				if (dataSetName != null) {
					if (!( project.DataSetName.Equals(dataSetName) )) {
						Msg.Notify(this, Application.ProductName, "You cannot validate this type of project.");
						return;
					}
				}
				IBuildSystem bs = FindProjectFormat(project).CreateBuildSystem();
				bs.Project = project;
				file = bs.GetOutputFile(bs.GetDefaultConfig());
			}
			// A missing file and a file that was never chosen get the same notice.
			if (file != null) {
				if (File.Exists(file)) {
					MSIValidate(file, cubFile);
				}
				else {
					Msg.Notify(this, Application.ProductName, "Could not find a file to validate.");
				}
			}
			else {
				Msg.Notify(this, Application.ProductName, "Could not find a file to validate.");
			}
		}

		/// <summary>
		/// Handles the MSI validate event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void cmpCMToolsValidateMSI_Click(object sender, System.EventArgs e) {
			// Each validation command pairs an ICE database from the Installer\Validation folder
			// with the project type it accepts.
			this.ValidateThis(Application.StartupPath + "\\Installer\\Validation\\darice.cub", "MSI4Data");
		}

		/// <summary>
		/// Handles the Logo validate event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void cmpCMToolsValidateLogo_Click(object sender, System.EventArgs e) {
			this.ValidateThis(Application.StartupPath + "\\Installer\\Validation\\logo.cub", "MSI4Data");
		}

		/// <summary>
		/// Handles the MM validate event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void cmpCMToolsValidateMM_Click(object sender, System.EventArgs e) {
			this.ValidateThis(Application.StartupPath + "\\Installer\\Validation\\mergemod.cub", "MSM4Data");
		}

		/// <summary>
		/// Handles the Custom validate event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void cmpCMToolsValidateCustom_Click(object sender, System.EventArgs e) {
			if (this.cmpOpenDlgCUB.ShowDialog(this) == DialogResult.OK) {
				// A custom ICE database accepts any project type, since the dataset name passed is
				// null.
				this.ValidateThis(this.cmpOpenDlgCUB.FileName, null);
			}
		}

		/// <summary>
		/// Handles the XP Logo validate event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void cmpCMToolsValidateXPLogo_Click(object sender, System.EventArgs e) {
			this.ValidateThis(Application.StartupPath + "\\Installer\\Validation\\xplogo.cub", "MSI4Data");
		}

		/// <summary>
		/// User changes selected output tab.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event args.</param>
		private void ctlCBOutput_SelectedIndexChanged(System.Object sender, System.EventArgs e) {
			// Each output tab keeps its text in a temp file named after the tab; when that file
			// does not exist the box is emptied.
			string file = Path.GetTempPath() + this.ctlCBOutput.SelectedItem.ToString() + ".txt";
			if (File.Exists(file)) {
				StreamReader sr = new StreamReader(file);
				ctlOutputTextBox.Text = sr.ReadToEnd();
				sr.Close();
			}
			else {
				ctlOutputTextBox.Text = "";
			}
		}

		/// <summary>
		/// Save button click event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event args.</param>
		private void ctlBtnSave_Click(object sender, System.EventArgs e) {
			if (this.cmpSaveDlgLog.ShowDialog(this) == DialogResult.OK) {
				// If the tab's temp file cannot be copied, an empty file is created at the chosen
				// location instead.
				string file = Path.GetTempPath() + this.ctlCBOutput.SelectedItem.ToString() + ".txt";
				try {
					File.Copy(file, this.cmpSaveDlgLog.FileName, true);
				}
				catch {
					File.CreateText(this.cmpSaveDlgLog.FileName).Close(); // create it and then close it
				}
			}
		}

		/// <summary>
		/// Textbox changed, change autorecovery file.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event args.</param>
		private void ctlOutputTextBox_TextChanged(object sender, System.EventArgs e) {
			// The whole text is rewritten to the current tab's temp file on every change; the tab
			// switch and the save button read that file.
			string file = Path.GetTempPath() + this.ctlCBOutput.SelectedItem.ToString() + ".txt";
			try {
				StreamWriter sw = new StreamWriter(file, false);
				sw.Write(this.ctlOutputTextBox.Text);
				sw.Close();
			}
			catch{}
		}

		/// <summary>
		/// Open the transform wizard.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event args.</param>
		private void cmpCMToolsTransform_Click(object sender, System.EventArgs e) {
			TransformWiz trw = new TransformWiz();
			trw.ShowDialog(this);
		}

        /// <summary>
        /// Open build dir.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event args.</param>
        private void cmpCMToolsbuildfolder_Click(object sender, System.EventArgs e) {
            if (project != null)
            {
                // The last character of the build output path is removed before the folder is
                // checked. Example: "C:\P\Build\" becomes "C:\P\Build". A null path means the
                // project type has no build folder, and with no project open nothing happens.
                IBuildSystem bs = FindProjectFormat(project).CreateBuildSystem();
                bs.Project = project;
                string path = bs.GetOutputPath(bs.GetDefaultConfig());
                if (path != null)
                {
                    path = path.Remove(path.Length - 1, 1);
                    if (Directory.Exists(path))
                    {
                        Process.Start(path);
                    }
                    else
                    {
                        Msg.Notify(this, Application.ProductName, "Could not find the build folder. Build the project and then try again.");
                    }
                }
                else
                {
                    Msg.Notify(this, Application.ProductName, "Could not open the build folder. This feature is unsupported for this type of project.");
                }
            }
        }

        /// <summary>
        /// Open redist root.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event args.</param>
        private void cmpCMToolsbrowseredist_Click(object sender, System.EventArgs e) {
            // Opens the Redist folder under the startup path with the shell.
            Process.Start(Application.StartupPath + "\\Redist");
        }

		/// <summary>
		/// Visit website.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event args.</param>
		private void cmpCMHelpWebsite_Click(object sender, System.EventArgs e) {
			Process.Start("http://www.vendor.example/oblenix");
		}

		/// <summary>
		/// Loads MSIDiff.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event args.</param>
		private void cmpCMToolsMsidiff_Click(object sender, System.EventArgs e) {
            Process.Start(Application.StartupPath + "\\MSIDiff.exe");
		}

        /// <summary>
        /// Open Settings dialog.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event args.</param>
        private void cmpCMToolsSettings_Click(object sender, System.EventArgs e) {
            // The settings dialog is given this form through its MainForm property.
            Settings settings = new Settings();
            settings.MainForm = this;
            settings.ShowDialog(this);
        }

        /// <summary>
        /// Trigger autosave projects.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event args.</param>
        private void cmpAutoSaveTimer_Tick(object sender, System.EventArgs e) {
			// Ticks come once a minute. Minutes are counted only while autosave is on and a
			// project is open, and the project is written once the count reaches AutoSaveMinutes.
			// Example: with a setting of 5, the fifth such tick writes.
			if (settings.AutoSave) {
				if (project != null) {
					minutesSinceLastAutosave++;
					if (minutesSinceLastAutosave >= settings.AutoSaveMinutes) {
						Cursor tmppp = this.Cursor;
						this.Cursor = Cursors.WaitCursor;
						// Name and Path are added as extended properties only for this write, for
						// the recovery list in MainForm_Load, and cleared afterwards; any other
						// extended properties the project had are cleared as well.
						project.ExtendedProperties.Clear();
						project.ExtendedProperties.Add("Name", fileTitle);
						project.ExtendedProperties.Add("Path", filePath);
						// The file name uses the project's hash code, which is the name
						// DeactivateProject deletes.
						project.WriteXml(Path.GetTempPath() + project.GetHashCode() + ".autosave", XmlWriteMode.WriteSchema);
						project.ExtendedProperties.Clear();
						this.Cursor = tmppp;
						minutesSinceLastAutosave = 0;
					}
				}
			}
        }

        private void MainForm_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are accepted, shown with the Move effect.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void MainForm_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                object tmp = e.Data.GetData(DataFormats.FileDrop);
                string[] str = (string[])tmp;
                // Only the first dropped file is opened, and only if it exists; OpenProject
                // reports files that cannot be read.
                if (str != null && str.Length > 0)
                {
                    if (File.Exists(str[0]))
                    {
                        OpenProject(str[0]);
                    }
                }
            }
        }

        private void cmpCMHelpContents_Click(object sender, EventArgs e)
        {
	        // Opens the help file in the startup folder with its shell handler.
	        Process.Start(Application.StartupPath + "\\Help.chm");
        }

        private void ctlTaskList_ItemActivate(object sender, EventArgs e)
        {
            // The fourth subitem, set by PopulateTasks, is opened with the shell.
            if (ctlTaskList.SelectedItems != null && ctlTaskList.SelectedItems.Count > 0 && ctlTaskList.SelectedItems[0].SubItems.Count > 3)
            {
                Process.Start(ctlTaskList.SelectedItems[0].SubItems[3].Text);
            }
        }

        private void cmpCMOnlineUpdate_Click(object sender, EventArgs e) {
            // Starts the updater from the Installer\Updater folder with the arguments given here;
            // the process is not waited for.
            ProcessStartInfo p_si = new ProcessStartInfo(Application.StartupPath + "\\Installer\\Updater\\Updater.exe", "http://app.vendor.example/update.xml {DCE13E20-9C8B-43D0-AD36-0B05A68D6DC0}");
            Process p_prcs = Process.Start(p_si);
        }

		#endregion
	}
}
