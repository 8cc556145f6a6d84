/*
 * Runs the main editor window. It loads settings from isolated storage, builds the command bars
 * and dock panels, loads plugins, checks activation and the trial period, and shows a start page
 * until a project DataSet is created, opened or imported. The current project changes hands only
 * through SetCurrentProject and DeactivateProject, which attach or detach the matching format
 * plugin and clean up temp files, undo snapshots and the recent list. Each change reported through
 * ProjectChanged writes an XML snapshot for undo, and a one-minute timer writes autosave files
 * that the next first instance offers to restore. Validation merges a temp copy of an MSI with a
 * CUB suite, runs its ICE sequence and turns the captured messages into task list rows.
 */
namespace Cylerio.ObleNix.Main
{
	#region Using
	using System;
	using System.Drawing;
	using StringCollection = System.Collections.Specialized.StringCollection;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Threading;
	using System.Data;
	using System.IO;
	using System.Xml.Serialization;
	using System.IO.IsolatedStorage;
	using System.Runtime.InteropServices;
	using System.Web.Services.Protocols;
	using System.Text;
	using System.Net;
	using Process = System.Diagnostics.Process;
	using ProcessStartInfo = System.Diagnostics.ProcessStartInfo;
	using ProcessWindowStyle = System.Diagnostics.ProcessWindowStyle;

	using NETXP.Controls;
	using NETXP.Controls.Bars;
	using NETXP.Controls.Docking;
	using NETXP.Win32;
	using NETXP.Library;

	using Cylerio.Support;
	using Cylerio.ObleNix.Library;
	using Cylerio.ObleNix.Plugins;
	using DBAccess = Cylerio.Support.DB.DBAccess;
	using Utility = Cylerio.ObleNix.Library.Utility;
	using Progress = Cylerio.Support.Progress;
	using CommandBarRenderers = NETXP.Controls.Bars.CommandBarRenderers;
	using StatusBarRenderers = NETXP.Controls.Bars.StatusBarRenderers;
	#endregion
	/// <summary>
	/// The main window of the setup editor.
	/// </summary>
	public class MainForm : Form, IMainForm
	{
		#region Local variables

		/// <summary>
		/// The serial number
		/// </summary>
		internal static string Serial = null;
		/// <summary>
		/// The number of licensed copies
		/// </summary>
		internal static int NumLic = 1;
		internal const string KeyName = @"WinNTWow6432";
		/// <summary>
		/// Command bar manager
		/// </summary>
		private CommandBarManager cmpCommandBarManager;
		/// <summary>
		/// Docking manager extender
		/// </summary>
		private DockingManagerExtender cmpDockMan;
		/// <summary>
		/// Top command bar dock
		/// </summary>
		private CommandBarDock ctlCommandBarDockTop;
		/// <summary>
		/// Menu bar
		/// </summary>
		private CommandBar ctlMenuBar;
		/// <summary>
		/// Toolbar
		/// </summary>
		private CommandBar ctlToolbar;
		/// <summary>
		/// Status bar
		/// </summary>
		private NETXP.Controls.Bars.StatusBar ctlStatusBar;
		/// <summary>
		/// Left command bar dock
		/// </summary>
		private CommandBarDock ctlCommandBarDockLeft;
		/// <summary>
		/// Right command bar dock
		/// </summary>
		private CommandBarDock ctlCommandBarDockRight;
		/// <summary>
		/// Bottom command bar dock
		/// </summary>
		private CommandBarDock ctlCommandBarDockBottom;
		/// <summary>
		/// Menus
		/// </summary>
		private CommandBarButtonItem cmpCMFile;
		private CommandBarButtonItem cmpCMEdit;
		private CommandBarButtonItem cmpCMView;
		private CommandBarButtonItem cmpCMTools;
		private CommandBarButtonItem cmpCMHelp;
		private CommandBarButtonItem cmpCMOnline;
		/// <summary>
		/// File menu
		/// </summary>
		private CommandBarButtonItem cmpCMFileNew;
		private CommandBarButtonItem cmpCMFileOpen;
		private CommandBarButtonItem cmpCMFileSave;
		private CommandBarButtonItem cmpCMFileSaveas;
		private CommandBarSeparatorItem cmpCMFile_sep1;
		private CommandBarButtonItem cmpCMFileImport;
		private CommandBarSeparatorItem cmpCMFile_sep2;
		private CommandBarButtonItem cmpCMFileRecent;
		private CommandBarSeparatorItem cmpCMFile_sep3;
		private CommandBarButtonItem cmpCMFileExit;
		/// <summary>
		/// Edit menu
		/// </summary>
		private CommandBarButtonItem cmpCMEditUndo;
		private CommandBarButtonItem cmpCMEditRedo;
		/// <summary>
		/// View menu
		/// </summary>
		private CommandBarButtonItem cmpCMViewToolbar;
		private CommandBarButtonItem cmpCMViewStatusbar;
		private CommandBarSeparatorItem cmpCMView_sep1;
		/// <summary>
		/// Tools menu
		/// </summary>
		private CommandBarButtonItem cmpCMToolsValidate;
		private CommandBarButtonItem cmpCMToolsValidateMSI;
		private CommandBarButtonItem cmpCMToolsValidateLogo;
		private CommandBarButtonItem cmpCMToolsValidateMM;
		private CommandBarSeparatorItem cmpCMTools_sep1;
		private CommandBarButtonItem cmpCMToolsTransform;
		private CommandBarSeparatorItem cmpCMTools_sep2;
		private CommandBarButtonItem cmpCMToolsSettings;
		/// <summary>
		/// Online menu
		/// </summary>
		private CommandBarButtonItem cmpCMOnlineActivate;
		private CommandBarButtonItem cmpCMOnlineDeactivate;
		private CommandBarSeparatorItem cmpCMOnline_sep1;
		private CommandBarButtonItem cmpCMOnlineUpdate;
		private CommandBarButtonItem cmpCMOnlinePurchase;
		private CommandBarSeparatorItem cmpCMOnline_sep2;
		/// <summary>
		/// Help menu
		/// </summary>
		private CommandBarButtonItem cmpCMHelpContents;
		private CommandBarSeparatorItem cmpCMHelp_sep1;
		private CommandBarButtonItem cmpCMHelpSupport;
		private CommandBarButtonItem cmpCMHelpWebsite;
		private CommandBarSeparatorItem cmpCMHelp_sep2;
		private CommandBarButtonItem cmpCMHelpAbout;
		/// <summary>
		/// File recent
		/// </summary>
		private CommandBarButtonItem cmpCMFileRecentAnchor;
		/// <summary>
		/// File import submenu
		/// </summary>
		private CommandBarButtonItem cmpCMFileImportMSI;
		/// <summary>
		/// Lock menu options
		/// </summary>
		private CommandBarButtonItem cmpCMViewLocktoolbars;
		private CommandBarButtonItem cmpCMViewLockdocking;
		/// <summary>
		/// A required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Project explorer
		/// </summary>
		private TreeViewEx ctlTreeview;
		/// <summary>
		/// Output textbox
		/// </summary>
		private System.Windows.Forms.TextBox ctlOutputTextBox;
		/// <summary>
		/// Output window
		/// </summary>
		private RealPanel ctlOutputPanel;
		/// <summary>
		/// Central controls panel
		/// </summary>
		private CenterPanel ctlCenter;
		/// <summary>
		/// File open dialog
		/// </summary>
		private OpenFileDialog cmpOpenDlgProj;
		/// <summary>
		/// File save dialog
		/// </summary>
		private SaveFileDialog cmpSaveDlgProj;
		/// <summary>
		/// MSI file dialog
		/// </summary>
		private OpenFileDialog cmpOpenDlgMSI;
		/// <summary>
		/// File close menu
		/// </summary>
		private CommandBarButtonItem cmpCMFileClose;
		/// <summary>
		/// Tools menu
		/// </summary>
		private CommandBarSeparatorItem cmpCMTools_sep3;
		private CommandBarButtonItem cmpCMToolsPluginsettings;
		/// <summary>
		/// Property grid
		/// </summary>
		private System.Windows.Forms.PropertyGrid ctlPropertyGrid;
		/// <summary>
		/// Task list
		/// </summary>
		private System.Windows.Forms.ListView ctlTaskList;
		/// <summary>
		/// The label panel shows status text such as "Validating database..." and "Ready"; the
		/// progress panel is reset to 0 before and after each validation run.
		/// </summary>
		private System.Windows.Forms.StatusBarPanel ctlSBLblPanel;
		private ProgressPanel ctlSBPrgPanel;
		/// <summary>
		/// Task list columns
		/// </summary>
		private System.Windows.Forms.ColumnHeader cmpCol1;
		private System.Windows.Forms.ColumnHeader cmpCol2;
		private System.Windows.Forms.ColumnHeader cmpCol3;
		/// <summary>
		/// Image list
		/// </summary>
		private System.Windows.Forms.ImageList cmpILTasks;
		/// <summary>
		/// Hosts the task list so the docking manager can dock, hide and title it as one unit
		/// ("Task List").
		/// </summary>
		private System.Windows.Forms.Panel ctlPnlTasks;
		/// <summary>
		/// Tools menu
		/// </summary>
		private CommandBarSeparatorItem cmpCMToolsValidate_sep1;
		private CommandBarButtonItem cmpCMToolsValidateCustom;
		/// <summary>
		/// CUB file dialog
		/// </summary>
		private OpenFileDialog cmpOpenDlgCUB;
		private CommandBarButtonItem cmpCMToolsValidateXPLogo;
		/// <summary>
		/// Output combo
		/// </summary>
		private System.Windows.Forms.ComboBox ctlCBOutput;
		/// <summary>
		/// The save button copies the selected output page's temp file to the path picked in
		/// cmpSaveDlgLog.
		/// </summary>
		private XPButton ctlBtnSave;
		private System.Windows.Forms.Panel ctlPnlOutputCombo;
		private System.Windows.Forms.SaveFileDialog cmpSaveDlgLog;
		/// <summary>
		/// Tools menu
		/// </summary>
		private CommandBarButtonItem cmpCMToolsbuildfolder;
		private CommandBarButtonItem cmpCMToolsbrowseredist;
		private CommandBarSeparatorItem cmpCMTools_sep4;
		private CommandBarButtonItem cmpCMToolsMsidiff;
		private CommandBarSeparatorItem cmpCMTools_sep5;
		/// <summary>
		/// Automatically saves the project intermittently
		/// </summary>
		private System.Windows.Forms.Timer cmpAutoSaveTimer;
		private CommandBarSeparatorItem cmpCMFile_sep0;
		/// <summary>
		/// Settings
		/// </summary>
		private Cylerio.ObleNix.Library.Settings settings;
		/// <summary>
		/// Confirmation collections
		/// </summary>
		private static StringCollection AllExceptions = null;
		/// <summary>
		/// AllExceptions records each exception message already shown once, and SafeExceptions
		/// lists messages that always get the simple notice even when they repeat. Main fills both
		/// before the form exists, and Application_ThreadException reads them.
		/// </summary>
		private static StringCollection SafeExceptions = null;
		/// <summary>
		/// Splash screen
		/// </summary>
		private static Splash splash = null;
		/// <summary>
		/// Whether this is the first instance
		/// </summary>
		private static bool firstInstance = false;
		/// <summary>
		/// The command line arguments
		/// </summary>
		private static string[] cmdLine = null;
		/// <summary>
		/// The thread that gets news
		/// </summary>
		private Thread newsThread;
		/// <summary>
		/// The currently selected project
		/// </summary>
		private DataSet project = null;
		/// <summary>
		/// The title of this project
		/// </summary>
		private string fileTitle = "Untitled";
		/// <summary>
		/// Whether or not the current project has been modified
		/// </summary>
		private bool dirty = false;
		/// <summary>
		/// The path of the current file
		/// </summary>
		private string filePath = null;
		/// <summary>
		/// The list of available undo se
		/// </summary>
		private StringCollection undoList = null;
		/// <summary>
		/// The list of available redo se
		/// </summary>
		private StringCollection redoList = null;
		/// <summary>
		/// Whether undo/redo backups are being made
		/// </summary>
		private int checkPoint = 0;
		/// <summary>
		/// The plugin manager
		/// </summary>
		private PluginManager pluginMan;
		/// <summary>
		/// The number of errors found
		/// </summary>
		private int nErr = 0;
		/// <summary>
		/// The number of warnings found
		/// </summary>
		private int nWarn = 0;
		/// <summary>
		/// Whether the toolbar was reset or not
		/// </summary>
		private bool toolbarWasReset = false;
		/// <summary>
		/// Minutes since the last autosave was done
		/// </summary>
		private int minutesSinceLastAutosave = 0;
		#endregion

		/// <summary>
		/// Main form constructor
		/// </summary>
		public MainForm()
		{
			// Loading the earlier trace may fail, and that failure is swallowed so startup goes
			// on; Trace.Init still runs afterwards.
			try
			{
				Trace.Load();
			}
			catch(Exception)
			{
			}
			Trace.Init();
			// Settings must be loaded before InitRenderers, which reads settings.Style. At this
			// point ctlMenuBar is still null, so InitTBItems skips the toolbar list; the second
			// LoadSettings in MainForm_Load rebuilds it once the menus exist.
			LoadSettings();
			InitializeComponent();
			// The undo and redo lists must exist before any project is set, because
			// SetCurrentProject calls BackupProject, which inserts into undoList.
			undoList = new StringCollection();
			redoList = new StringCollection();
			pluginMan = new PluginManager();
			// Needs both the settings object and the designer components, so it has to come after
			// LoadSettings and InitializeComponent.
			InitRenderers();
		}

		/// <summary>
		/// Makes the form resizable
		/// </summary>
		/// <param name="m">Message</param>
		private void GetMinMaxInfoHelper(ref Message m) 
		{
			// Copies the native MINMAXINFO that Windows passes by pointer into a managed struct so
			// its track sizes can be edited.
			MINMAXINFO mmi 
				= (MINMAXINFO) m.GetLParam(typeof(MINMAXINFO));
			// An empty MinimumSize or MaximumSize leaves the system's own limit for that bound in
			// place.
			if (!this.MinimumSize.IsEmpty) 
			{
				mmi.ptMinTrackSize.x = this.MinimumSize.Width;
				mmi.ptMinTrackSize.y = this.MinimumSize.Height;
			}
			if (!this.MaximumSize.IsEmpty) 
			{
				mmi.ptMaxTrackSize.x = this.MaximumSize.Width;
				mmi.ptMaxTrackSize.y = this.MaximumSize.Height;
			}
			// Writes the edited struct back into the native buffer; without this the changed track
			// sizes would never reach Windows.
			Marshal.StructureToPtr(mmi, m.LParam, true);
			// A zero result reports the message as handled.
			m.Result = IntPtr.Zero;
		}

		/// <summary>
		/// Windows Proc
		/// </summary>
		protected override void WndProc(ref Message m) 
		{
			// 0x24 is WM_GETMINMAXINFO. It is answered here and not passed to base.WndProc, so the
			// form's MinimumSize of 796×568 is the smallest size the user can drag the window to.
			if (m.Msg == 0x24) 
			{
				GetMinMaxInfoHelper(ref m);
			}
			else
			{
				base.WndProc( ref m );
			}
		}

		/// <summary>
		/// Field order and types must match the Win32 MINMAXINFO exactly, because Marshal copies it
		/// by position: five POINT values, of which only the two track sizes are changed.
		/// </summary>
		private struct MINMAXINFO
		{
			public POINTAPI ptReserved;
			public POINTAPI ptMaxSize;
			public POINTAPI ptMaxPosition;
			public POINTAPI ptMinTrackSize;
			public POINTAPI ptMaxTrackSize;
		}

		/// <summary>
		/// Two 32-bit integers, laid out like the Win32 POINT.
		/// </summary>
		private struct POINTAPI
		{
			public int x;
			public int y;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer container owns the docking extender, the task image list and the
			// autosave timer, which were all created with this.components.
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
			this.ctlPropertyGrid = new Cylerio.ObleNix.Library.PropertyGridEx();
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
			((System.ComponentModel.ISupportInitialize)(this.ctlToolbar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ctlMenuBar)).BeginInit();
			this.ctlOutputPanel.SuspendLayout();
			this.ctlPnlOutputCombo.SuspendLayout();
			this.ctlPnlTasks.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ctlSBLblPanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ctlSBPrgPanel)).BeginInit();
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
			this.ctlMenuBar.Style = 0;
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
			this.cmpOpenDlgMSI.Filter = "MSI Database|*.msi|Merge Module|*.msm|ICE Database|*.cub|Patch Project|*.pcp|All " +
				"Files|*.*";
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
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
			((System.ComponentModel.ISupportInitialize)(this.ctlToolbar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ctlMenuBar)).EndInit();
			this.ctlOutputPanel.ResumeLayout(false);
			this.ctlPnlOutputCombo.ResumeLayout(false);
			this.ctlPnlTasks.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ctlSBLblPanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ctlSBPrgPanel)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		#region Online activate

		/// <summary>
		/// Activates the product online
		/// </summary>
		/// <param name="serial">The activation key</param>
		private void OnlineActivate(string serial)
		{
			// The progress window is shown before any network work and is closed on every path:
			// success, rejected key or exception.
			Progress prgUI = new Progress();
			prgUI.Show();
			prgUI.Text = "Activation";
			prgUI.Status.Text = "Activating...";
			prgUI.Refresh();
			prgUI.BringToFront();
			try
			{
				// Proxy settings are applied first so that both the validation call and the
				// database query go through the user's configured proxy.
				Library.WebUtility.InitializeProxySettings(settings);
				// The key is only stored if this check with its fixed product arguments accepts
				// it; a rejected key leaves the settings untouched.
				if(Activation.Validate(serial, 14, "4.5"))
				{
					// Stores the transformed serial; CheckActivation later reverses it with
					// DecryptSerial and checks its format with SerialValidate.
					settings.Encode = EncryptSerial(serial);

					DBAccess cylerio = new DBAccess();
					Web.Authorize(cylerio);
					// Reads the licensed quantity for this serial. Single quotes are doubled so
					// the serial stays inside the SQL literal. If no order row exists, Rows[0]
					// throws, and the catch below reports the failure without saving anything.
					DataSet log = cylerio.Select("SELECT Quantity FROM Orders WHERE SerialNo='" + serial.Replace("'", "''") + "'");
					cylerio.Dispose();
					// EncodeHelper holds the number of licensed copies, which CheckActivation
					// copies into NumLic.
					settings.EncodeHelper = int.Parse(log.Tables[0].Rows[0][0].ToString());

					// Settings are saved before CheckActivation runs, so the stored activation and
					// the static Serial/NumLic values agree even if the app closes right after.
					SaveSettings();
					prgUI.Close();
					// Refreshes the static Serial and NumLic from the newly stored values.
					CheckActivation();
					Msg.Notify(this, Application.ProductName, "Activation completed successfully.");
				}
				else
				{
					prgUI.Close();
					Msg.Notify(this, Application.ProductName, "Could not activate. Your activation key was found to be invalid.");
				}
			}
			catch(Exception x)
			{
				// Any failure (proxy, web call, query, parse or save) ends here. The exception
				// text is both traced and shown to the user.
				prgUI.Close();
				Trace.AddException(x);
				Msg.Notify(this, Application.ProductName, "Could not activate. Please contact Cylerio Software if the problem persists. Error details: " + x.ToString());
			}
		}

		/// <summary>
		/// Writes an e-mail activation key to Data.txt in the user's documents folder and opens it
		/// </summary>
		private void EmailActivate(string serial)
		{
			try
			{
				// Creates or overwrites Data.txt in the user's Personal (My Documents) folder.
				StreamWriter file = File.CreateText(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Data.txt");
				file.WriteLine("For best viewing, maximize this window.");
				// The e-mail key is a fixed prefix followed by the lowercase EncryptSerial output,
				// uppercased. Because EncryptSerial only maps uppercase letters, DoActivate
				// uppercases the serial before it gets here.
				file.WriteLine("E-mail Activation Key: 14V4-" + EncryptSerial(serial).ToUpper());
				file.WriteLine("Copy and paste this key into a new e-mail message addressed to contact@vendor.example. We will contact you with further instructions after we activate.");
				file.Close();
				// Opens the text file with the shell's default handler so the user can copy the
				// key.
				Process.Start(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Data.txt");
			}
			catch(Exception x)
			{
				// Warning level traces the error and shows its message in a dialog.
				HandleException(x, ErrorLevel.Warning);
			}
		}

		/// <summary>
		/// Activates the product
		/// </summary>
		private void DoActivate()
		{
			// CheckActivation also resets and refreshes the static Serial and NumLic, so an
			// already activated copy returns here without showing the dialog.
			if(CheckActivation())
			{
				Msg.Notify(this, Application.ProductName, "This product is already activated on this computer.");
				return;
			}

			Cylerio.Support.Activate act = new Cylerio.Support.Activate();
			if(act.ShowDialog(this) == DialogResult.OK)
			{
				// The serial is uppercased before either path, because EncryptSerial and
				// SerialValidate only recognise uppercase characters.
				act.CtlSerial.Text = act.CtlSerial.Text.ToUpper();
				if(act.CtlOnline.Checked)
					OnlineActivate(act.CtlSerial.Text);
				else
					EmailActivate(act.CtlSerial.Text);
			}
		}
		#endregion

		#region Menu options

		/// <summary>
		/// Purchase
		/// </summary>
		private void cmpCMOnlinePurchase_Click(object sender, System.EventArgs e)
		{
			Process.Start("https://store.vendor.example/webapp/Product.aspx?ProductID=14");
		}

		/// <summary>
		/// Activate
		/// </summary>
		private void cmpCMOnlineActivate_Click(object sender, System.EventArgs e)
		{
			// All activation entry points go through DoActivate, so the already-activated check
			// always runs first.
			DoActivate();
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			// Visual styles must be enabled before any window is created, and the splash screen
			// below is the first.
			Application.EnableVisualStyles();

			// Both collections must exist before Application.Run, because
			// Application_ThreadException reads them for any UI-thread exception.
			AllExceptions = new StringCollection();
			SafeExceptions = new StringCollection();

			// The splash is shown before the form is constructed, so it stays up during settings,
			// component and plugin loading; MainForm_Load closes it.
			splash = new Splash();
			splash.Show();
			splash.Refresh();
			splash.BringToFront();
			// Yields the rest of this time slice so other threads can run before the heavy
			// construction work starts.
			Thread.Sleep(0);


			// These messages always get the simple notice, even on repeats, and never the full
			// exception dialog.
			SafeExceptions.Add("The directory already exists.");
			SafeExceptions.Add("The directory identifier must be unique!");

			// Kept for MainForm_Load, which opens cmdLine[0] as a project unless autosave recovery
			// takes over.
			cmdLine = args;
			// The first running instance holds a lock on ObleNix.lock in the temp folder while it runs;
			// a second one can't take it and leaves the autosave files alone.
			FileStream instance = new FileStream(Path.GetTempPath() + "ObleNix.lock", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
			// Locking the first byte fails with IOException while another process holds the lock,
			// so only the first instance sets firstInstance. That flag decides whether
			// MainForm_Load offers autosave recovery.
			try
			{
				instance.Lock(0, 1);
				firstInstance = true;
			}
			catch(IOException)
			{
			}
			// Registered before Run so that unhandled exceptions on the UI thread go to the
			// handler instead of the default dialog.
			Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
			Application.Run(new MainForm());
			// Closing the stream after the message loop ends releases the lock, so the next
			// instance to start becomes the first instance.
			instance.Close();
		}
		#endregion

		#region Loading
		/// <summary>
		/// Try to load plugins
		/// </summary>
		private void LoadPlugins()
		{
			try
			{			
				// The plugin manager must be initialized before any LoadPlugins call.
				pluginMan.Initialize();

				try
				{
					// Failing to create the add-ins folder is ignored; loading from that folder
					// then just finds nothing.
					Directory.CreateDirectory(Application.StartupPath + "\\Plugins\\Add-Ins");
				}
				catch(Exception)
				{
				}

				// Load add-ins first (so that menus get properly loaded)
				pluginMan.LoadPlugins("Plugins\\Add-Ins", true);

				// Then formats
				pluginMan.LoadPlugins("Plugins\\Formats", true);

				// Then tree editors
				pluginMan.LoadPlugins("Plugins\\Tree", true);

				// Attach to this main form and load settings
				foreach(IPlugin plg in pluginMan.Plugins)
				{
					// Each plugin is attached to this form before its settings load, so
					// LoadSettings can already use the IMainForm members. A failing LoadSettings
					// is ignored for that plugin only.
					plg.Attach(this);
					try
					{
						plg.LoadSettings();
					}
					catch(Exception)
					{
					}
				}
			}
			catch(Exception x)
			{
				// Any failure in initializing or loading uses the AppQuit level: it is traced, and
				// the exception dialog offers a support request.
				HandleException(x, ErrorLevel.AppQuit);
			}
		}

		/// <summary>
		/// Save settings
		/// </summary>
		private void SaveSettings()
		{
			// FileMode.Create truncates any earlier Settings.xml. This method has no catch, so a
			// storage or serialization error goes to its caller.
			IsolatedStorageFileStream stream 
				= new IsolatedStorageFileStream(
					  "Settings.xml"
					, FileMode.Create
					, FileAccess.Write
					, FileShare.Write
					);
			// The whole Settings object is serialized, including activation data, the trial start
			// date, recent projects and toolbar items.
			XmlSerializer x 
				= new XmlSerializer(typeof(Cylerio.ObleNix.Library.Settings));
			x.Serialize(stream, settings);
			stream.Close();
		}

		/// <summary>
		/// Resets the settings
		/// </summary>
		internal void ResetSettings()
		{
			// Deletes the stored file first, then rebuilds defaults in memory and saves them again
			// below.
			IsolatedStorageFile.GetUserStoreForDomain().DeleteFile("Settings.xml");
			// Keeps the old object so the values below can be carried over into the fresh
			// defaults.
			Cylerio.ObleNix.Library.Settings old = settings;
			InitSettings();
			// The activation and the trial start are no preferences: they stay as they were.
			settings.Encode = old.Encode;
			settings.EncodeHelper = old.EncodeHelper;
			// Balloon is the trial start date that ThrdCheckActivation reads, so a reset does not
			// restart the trial.
			settings.Balloon = old.Balloon;
			// Writes the defaults, with the carried-over values, straight back to Settings.xml.
			SaveSettings();
		}

		/// <summary>
		/// Resets the plugin settings
		/// </summary>
		internal void ResetPluginSettings()
		{
			// Each plugin resets on its own; one plugin failing does not stop the others.
			foreach(IPlugin plg in pluginMan.Plugins)
				try
				{
					plg.ResetSettings();
				}
				catch(Exception)
				{
				}
		}

		/// <summary>
		/// Resets the docking persistence
		/// </summary>
		internal void ResetDocking()
		{
			// Switches the docking manager back to its default persisted layout.
			cmpDockMan.SetDefaultAutoPersistent(true);
		}

		/// <summary>
		/// Resets the toolbars
		/// </summary>
		internal void ResetToolbars()
		{
			// Deletes the saved command bar layout.
			IsolatedStorageFile.GetUserStoreForDomain().DeleteFile("Toolbar.xml");
			// Keeps SaveBars from writing the current layout back at close, so the deletion holds
			// and the designer layout is used on the next start.
			toolbarWasReset = true;
		}

		/// <summary>
		/// Initializes toolbar items
		/// </summary>
		private void InitTBItems()
		{
			// Skipped while the menu bar doesn't exist yet, as during the constructor's
			// LoadSettings call.
			if(ctlMenuBar != null && ctlMenuBar.Items != null)
			{
				// The list is rebuilt from the menus on every call, replacing whatever list was
				// deserialized from Settings.xml.
				settings.ToolbarItems.Clear();
				foreach(CommandBarItem item in ctlMenuBar.Items)
				{
					if(item is CommandBarButtonItem)
					{
						// Only second-level items (the entries inside each top menu) are looked
						// at. Sub-submenus such as the Validate entries are not.
						foreach(CommandBarItem subitem in (item as CommandBarButtonItem).Items)
						{
							if(subitem is CommandBarButtonItem)
							{
								CommandBarButtonItem btn = (CommandBarButtonItem) subitem;
								// Only items that have both an image and a tag become toolbar
								// candidates. Separators and text-only items such as Save As are
								// left out.
								if(btn.Image != null && btn.Tag != null)
									settings.ToolbarItems.Add(btn.Tag.ToString());
							}
						}
					}
				}

				// Leaves out the image items that are kept off the toolbar: plugin settings,
				// activate, deactivate, purchase and website.
				settings.ToolbarItems.Remove(cmpCMToolsPluginsettings.Tag.ToString());
				settings.ToolbarItems.Remove(cmpCMOnlineActivate.Tag.ToString());
				settings.ToolbarItems.Remove(cmpCMOnlineDeactivate.Tag.ToString());
				settings.ToolbarItems.Remove(cmpCMOnlinePurchase.Tag.ToString());
				settings.ToolbarItems.Remove(cmpCMHelpWebsite.Tag.ToString());

				// Each index is counted after the earlier inserts. With the designer menus, twelve
				// tags remain, giving the groups New/Open/Close/Save, Undo/Redo, Validate,
				// Settings, Check For Updates, then Help Center/Support Request/About. Insert
				// throws if fewer than nine tags are left.
				settings.ToolbarItems.Insert(4, "-");
				settings.ToolbarItems.Insert(7, "-");
				settings.ToolbarItems.Insert(9, "-");
				settings.ToolbarItems.Insert(11, "-");
				settings.ToolbarItems.Insert(13, "-");
			}
		}

		/// <summary>
		/// Initializes the settings to default values
		/// </summary>
		private void InitSettings()
		{
			// A fresh Settings instance holds whatever defaults its constructor sets.
			settings = new Cylerio.ObleNix.Library.Settings();
		}

		/// <summary>
		/// Try to load the settings
		/// </summary>
		private void LoadSettings()
		{
			// Any failure here (a missing file, unreadable XML or a schema mismatch) falls back to
			// defaults, so the app always starts with a settings object.
			try
			{			
				IsolatedStorageFileStream stream 
					= new IsolatedStorageFileStream(
					 "Settings.xml"
					, FileMode.Open
					, FileAccess.Read
					, FileShare.Read
					);
				XmlSerializer x 
					= new XmlSerializer(typeof(Cylerio.ObleNix.Library.Settings));
				settings = (Cylerio.ObleNix.Library.Settings) x.Deserialize(stream);
				stream.Close();
			}
			catch(Exception)
			{
				// Defaults replace the stored data completely, including the activation fields and
				// the trial start date.
				InitSettings();
			}

			// Runs after either outcome, so the toolbar list is rebuilt from the menus whenever
			// the menu bar exists.
			InitTBItems();
		}

		/// <summary>
		/// Try to load the toolbar settings
		/// </summary>
		private void LoadBars()
		{
			// A missing or unreadable Toolbar.xml is ignored, and the designer layout stays as it
			// is.
			IsolatedStorageFileStream stream = null;
			try
			{
				stream = new IsolatedStorageFileStream(
					"Toolbar.xml"
					, FileMode.Open);
				cmpCommandBarManager.LoadLayout(stream, false);
			}
			catch
			{
			}
			finally
			{
				// The stream is closed in finally whether or not LoadLayout succeeded.
				if(stream != null)
					stream.Close();
			}
		}

		/// <summary>
		/// Try to save the toolbar settings
		/// </summary>
		private void SaveBars()
		{
			// After ResetToolbars the layout is not saved, so the deleted file stays deleted until
			// the next start.
			if(toolbarWasReset)
				return;
			// FileMode.Create replaces the earlier layout file.
			IsolatedStorageFileStream stream = null;
			try
			{
				stream = new IsolatedStorageFileStream(
					"Toolbar.xml"
					, FileMode.Create);
				cmpCommandBarManager.SaveLayout(stream, false);
			}
			catch(Exception x)
			{
				// A write failure goes on to MainForm_Closing, which calls this without a catch.
				throw x;
			}
			finally
			{
				if(stream != null)
					stream.Close();
			}
		}

		/// <summary>
		/// Initialize the built-in renderers
		/// </summary>
		internal void InitRenderers()
		{
			// 0 = Office XP
			// 1 = Office 2003 Blue
			// 2 = Office 2003 Light Blue

			if(settings.Style == VisualStyle.OfficeXP)
			{
				// Bars
				this.cmpCommandBarManager.Renderer 
					= new NETXP.Controls.Bars.CommandBarRenderers.OfficeXP();
				// Status
				this.ctlStatusBar.Renderer 
					= new NETXP.Controls.Bars.StatusBarRenderers.OfficeXP();
				// Dock
				this.cmpDockMan.DockingManager.Renderer
					= new NETXP.Controls.Docking.Renderers.OfficeXP();
			}
			else
			{
				// Bars
				cmpCommandBarManager.Renderer 
					= new NETXP.Controls.Bars.CommandBarRenderers.Office2003();

				// Status
				ctlStatusBar.Renderer 
					= new NETXP.Controls.Bars.StatusBarRenderers.Office2003();

				// Dock
				cmpDockMan.DockingManager.Renderer
					= new NETXP.Controls.Docking.Renderers.Office2003();

				// Light Blue reuses the Office2003 renderers created just above and only swaps
				// their color table.
				if(settings.Style == VisualStyle.Office2003LightBlue)
				{					
					// Bars
					((CommandBarRenderers.Office2003) cmpCommandBarManager.Renderer).ColorTable 
						= NETXP.Library.ColorTables.Whidbey;
					// Assigning the renderer to itself runs the property setter again after its
					// color table changed; the status bar gets the same treatment below.
					cmpCommandBarManager.Renderer = cmpCommandBarManager.Renderer;

					// Dock
					((NETXP.Controls.Docking.Renderers.Office2003) cmpDockMan.DockingManager.Renderer).ColorTable 
						= NETXP.Library.ColorTables.Whidbey;

					// Status
					((StatusBarRenderers.Office2003) this.ctlStatusBar.Renderer).ColorTable 
						= ColorTables.Whidbey;
					// Same self-assignment for the status bar renderer after its color table
					// changes.
					ctlStatusBar.Renderer = ctlStatusBar.Renderer;
				}
			}
		}
		#endregion

		#region Initialization

		/// <summary>
		/// Initialize the toolbar
		/// </summary>
		private void InitToolbar()
		{
			// Layout and toolbar updates are suspended so the toolbar is rebuilt in one step.
			this.SuspendLayout();
			this.ctlToolbar.BeginInit();
			// The toolbar is cleared and refilled from settings.ToolbarItems on every call.
			this.ctlToolbar.Items.Clear();

			// Each entry is either "-" or a menu item tag as a string, in the order InitTBItems
			// produced.
			foreach(string item in settings.ToolbarItems)
			{
				// Check for separator
				if(item.Equals("-"))
				{
					// "-" entries become new separator objects. Menu separators are never reused
					// here.
					ctlToolbar.Items.Add(new CommandBarSeparatorItem());
					continue;
				}

				// Match against menu item
				foreach(CommandBarItem citem in ctlMenuBar.Items)
					if(citem is CommandBarButtonItem)
						foreach(CommandBarItem subitem in (citem as CommandBarButtonItem).Items)
							if(subitem.Tag != null 
								&& subitem.Tag.ToString().Equals(item))
							{
								// The same item object that sits in the menu is added to the
								// toolbar, so both share the click handler and the enabled state.
								// A tag that matches no menu item is dropped without notice.
								ctlToolbar.Items.Add(subitem);
							}

			}
			this.ctlToolbar.EndInit();
			// Passing false resumes layout without forcing an immediate relayout.
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Save the visibility settings
		/// </summary>
		private void SaveVisibility()
		{
			// Copies the check marks of the two lock items into settings; MainForm_Closing calls
			// this just before SaveSettings.
			settings.LockDockingWindows
				= cmpCMViewLockdocking.Checked;
			settings.LockToolbars
				= cmpCMViewLocktoolbars.Checked;
		}

		/// <summary>
		/// Initialize the visibility settings
		/// </summary>
		private void InitVisibility()
		{
			// The click handlers toggle state, so they are only called when the saved value
			// differs from the menu's current check mark.
			if(cmpCMViewLockdocking.Checked != settings.LockDockingWindows)
				cmpCMViewLockdocking_Click(cmpCMViewLockdocking, EventArgs.Empty);
			if(cmpCMViewLocktoolbars.Checked != settings.LockToolbars)
				cmpCMViewLocktoolbars_Click(cmpCMViewLocktoolbars, EventArgs.Empty);

			// Submenu that lists one entry for each docked window.
			CommandBarButtonItem dockObjMenu 
				= new CommandBarButtonItem("&Window");
			// Inserted at index 2 of the View menu. controls_RightClick and the
			// DockObjectShown/Hidden handlers read cmpCMView.Items[2] as this submenu, so that
			// index must not change.
			cmpCMView.Items.Insert(2, dockObjMenu);

			foreach(DockObject dock in cmpDockMan.DockingManager.DockObjects)
			{
				// The entry's text is the dock object's title. Visibility_Click looks the dock
				// object up by that text, so titles and entries must match exactly.
				CommandBarButtonItem item
					= new CommandBarButtonItem(
						  dock.Title
						, new EventHandler(this.Visibility_Click)
					);
				dockObjMenu.Items.Add(item);
				// The initial check mark mirrors the dock object's visibility; the shown and
				// hidden events keep it in sync later.
				item.Checked = dock.Visible;
			}
		}
		#endregion

		/// <summary>
		/// Get online data (requirements and news)
		/// </summary>
		private void GetNewsAndOnlineData()
		{
			// Runs on newsThread, not the UI thread. Any failure (no network, no database) only
			// gets traced.
			try
			{
				// Downloads the requirements file into the Support folder, overwriting the local
				// copy. An environment variable can override the base address.
				WebClient wc = new WebClient();
				wc.DownloadFile((Environment.GetEnvironmentVariable("CYLERIO_WEB_URL") ?? "http://app.vendor.example") + "/as4/Requirements.xml"
					, Application.StartupPath + "\\Support\\Requirements.xml");
				wc.Dispose();

				// Web.Authorize has to run on the DBAccess instance before the query.
				Cylerio.Support.DB.DBAccess dac = new Cylerio.Support.DB.DBAccess();
				Web.Authorize(dac);
				// Selects news from the last three months, newest first; the cutoff date is
				// written in the current culture's short date format.
				DataSet news = dac.Select("SELECT * FROM ProductNews WHERE Namespace='oblenix' AND ArticleDate > '" + DateTime.Now.AddMonths(-3).ToShortDateString() + "' ORDER BY ArticleDate DESC");
				// Written together with its schema so the start page can read it back with its
				// column types.
				news.WriteXml(Application.StartupPath + @"\News.xml", XmlWriteMode.WriteSchema);
				dac.Dispose();

				// The start page is updated through Invoke, because this method runs on a worker
				// thread and the page's controls belong to the UI thread.
				if(CentralControl.Controls.Count > 0 && CentralControl.Controls[0] is StartPage)
				{
					(CentralControl.Controls[0] as StartPage).Invoke(
						(CentralControl.Controls[0] as StartPage).LoadNews);
				}
			}
			catch(Exception x)
			{
				// Information level only traces; it shows no dialog.
				HandleException(x, ErrorLevel.Information);
			}
		}

		/// <summary>
		/// Load the start page into the central control panel
		/// </summary>
		private void LoadStartPage()
		{
			// A new start page fills the central panel each time this runs. Callers clear the
			// panel first (through DeactivateProject) or call it while the panel is still empty,
			// as in MainForm_Load.
			ICenterControl centerControl = null;
			StartPage ctl = new StartPage();
			ctl.Dock = DockStyle.Fill;
			CentralControl.Controls.Add(ctl);
			centerControl = ctl;
			// The main form and project are assigned before Attach, so the page can use them when
			// it attaches. The project is null on every path that reaches here.
			centerControl.AssignMainForm(this);
			centerControl.AssignProject(this.project);
			centerControl.Attach();
		}

		#region Project handling

		/// <summary>
		/// Create a new project from a formatter
		/// </summary>
		internal void CreateNewProject()
		{
			// A null result from the format plugin means creation was cancelled or failed; the
			// empty folders are then removed below.
			DataSet prj = null;
			NewProject frm = new NewProject();
			frm.PopulateFormats(this);
			if(frm.ShowDialog(this) == DialogResult.OK)
			{
				// Makes both the parent location and the per-project subfolder; the project lives
				// at <folder>\<name>\<name>.asproj.xml.
				if(!Directory.Exists(frm.GetProjectFolder()))
					Directory.CreateDirectory(frm.GetProjectFolder());
				if(!Directory.Exists(frm.GetProjectFolder() + @"\" + frm.GetProjectName()))
					Directory.CreateDirectory(frm.GetProjectFolder() + @"\" + frm.GetProjectName());

				IFormatPlugin fmt = frm.GetSelectedFormat();
				// The selected format plugin builds the new project DataSet in the project
				// subfolder.
				prj = fmt.CreateNewProject(frm.GetProjectFolder() + @"\" + frm.GetProjectName(), frm.GetProjectName());
				if(prj != null)
				{
					// Both the .asproj.xml and the .asproj names count as a clash. Declining the
					// overwrite returns and leaves the created folders in place.
					if(File.Exists(frm.GetProjectFolder() + @"\" + frm.GetProjectName() + @"\" + frm.GetProjectName() + ".asproj.xml")
						|| File.Exists(frm.GetProjectFolder() + @"\" + frm.GetProjectName() + @"\" + frm.GetProjectName() + ".asproj"))
						if(!Msg.AskIsYes(this, Application.ProductName, "There is already a project with this name at the specified location. Overwrite it?"))
							return;
					// New projects are always saved with the .asproj.xml extension.
					string file = frm.GetProjectFolder() + @"\" + frm.GetProjectName() + @"\" + frm.GetProjectName() + ".asproj.xml";
					// The new project becomes current before it is saved, because SaveProject
					// writes the current project field.
					SetCurrentProject(prj, frm.GetProjectName(), file);
					SaveProject(file);
					// The first save leaves the project clean, so the title shows no asterisk.
					SetDirty(false);
				}
				else
					try
					{
						// Non-recursive deletes only remove empty folders; a parent that holds
						// other projects makes the second call throw, which is swallowed.
						Directory.Delete(frm.GetProjectFolder() + @"\" + frm.GetProjectName(), false);
						Directory.Delete(frm.GetProjectFolder(), false);
					}
					catch(Exception)
					{
					}
			}
		}

		/// <summary>
		/// Finds a format plugin that can edit the specified ADS
		/// </summary>
		/// <param name="prj">The project</param>
		/// <returns>The format plugin, or null if none matches</returns>
		private IFormatPlugin FindProjectFormat(DataSet prj)
		{
			// Project DataSet names are "<Format>Data". Removing the first "Data" gives the format
			// name: "MSI4Data" becomes "MSI4".
			int dataIndex = prj.DataSetName.IndexOf("Data");
			// A name without "Data" matches no format and returns null.
			if(dataIndex < 0)
				return null;
			string fmt = prj.DataSetName.Remove(dataIndex, "Data".Length);
			// The first format plugin whose Format equals the name wins, in plugin load order.
			foreach(Plugins.IPlugin plg in pluginMan.Plugins)
				if((plg is IFormatPlugin)
					&& (plg as IFormatPlugin).Format.Equals(fmt))
				{
					// Add-in and tree plugins are skipped; only IFormatPlugin instances can match.
					return (IFormatPlugin) plg;
				}
			return null;
		}

		/// <summary>
		/// Sets the current project that is being edited.
		/// </summary>
		/// <param name="prj">The project</param>
		private bool SetCurrentProject(DataSet prj, string fileTitle, string filePath)
		{
			// Setting the same DataSet again does nothing and returns true.
			if(prj != project)
			{
				// The user can cancel the save prompt, which keeps the old project and reports
				// false.
				if(!DeactivateProject(false))
					return false;
				this.fileTitle = fileTitle;
				this.filePath = filePath;
				this.Text = fileTitle + " - ObleNix";
				// Menus are enabled before the project field changes, so ResetMenus sees the undo
				// lists that DeactivateProject just reset.
				ResetMenus(true);
				project = prj;
				// Utility.CurrentProject is a shared static that other code reads, so it has to
				// track the project field.
				Utility.CurrentProject = prj;
				// The first snapshot is the baseline. Undo stays disabled until a later change
				// adds a second entry, because RefreshUndoRedo needs more than one.
				BackupProject();

				// The format plugin is looked up again from DataSetName, and it receives the
				// project before ProjectAttach.
				IFormatPlugin fmt = FindProjectFormat(prj);
				if(fmt != null)
				{
					fmt.AssignProject(prj);
					fmt.ProjectAttach();
				}
				else
				{
					// An unsupported format is closed again right away and the start page is
					// shown; the caller gets false.
					Msg.Notify(this, Application.ProductName, "The specified project format is not supported.");
					DeactivateProject(true);
					return false;
				}

				// Plugins listening to DocumentOpened are told only after the format plugin has
				// attached.
				if(DocumentOpened != null)
					DocumentOpened(this, EventArgs.Empty);
			}
			return true;
		}

		/// <summary>
		/// Deactivate the current project
		/// </summary>
		private bool DeactivateProject(bool showStartPage)
		{
			// An unsaved project asks first; Cancel aborts the whole close and returns false.
			if(dirty)
			{
				DialogResult ret
					= MessageBox.Show(this, "The current project has been modified since it was last saved. Do you wish to save changes?"
					, "Save Changes?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if(ret == DialogResult.Cancel)
					return false;
				// Yes saves to filePath, or asks for a path when the project has none yet (imports
				// start as Untitled).
				if(ret == DialogResult.Yes)
					SaveProject(filePath);
			}
			// Cleared before the title reset below, so no asterisk survives.
			SetDirty(false);
			// Each output page writes a temp file named <page>.txt (see
			// ctlOutputTextBox_TextChanged). Those files belong to this project and are removed
			// here.
			foreach(object obj in ctlCBOutput.Items)
				try
				{
					File.Delete(Path.GetTempPath() + obj.ToString() + ".txt");
				}
				catch(Exception)
				{
				}
			if(project != null)
			{
				// The format plugin detaches and drops its project reference before the project
				// field is cleared.
				IFormatPlugin cur = this.FindProjectFormat(project);
				if(cur != null)
				{
					cur.ProjectDetach();
					cur.AssignProject(null);
				}
			}
			// Selecting the first output page reloads that page's text through
			// SelectedIndexChanged.
			ctlCBOutput.SelectedIndex = 0;
			this.Text = "ObleNix";
			try
			{
				// Each undo and redo snapshot is its own temp file; deletion failures are ignored
				// for each file.
				foreach(string file in undoList)
				{
					try
					{
						File.Delete(file);
					}
					catch(Exception) {}
				}
				foreach(string file in redoList)
				{
					try
					{
						File.Delete(file);
					}
					catch(Exception) {}
				}
			}
			catch(Exception){}
			// New lists are made, so the next project starts with no undo history.
			undoList = new StringCollection();
			redoList = new StringCollection();
			// The closed project's path moves to the end of RecentProjects, which UpdateRecent
			// shows as the newest entry. A path already in the list is removed first, so it
			// appears only once.
			if(filePath != null)
			{
				if(!settings.RecentProjects.Contains(filePath))
				{
					settings.RecentProjects.Add(filePath);
					UpdateRecent();
				}
				else
				{
					settings.RecentProjects.Remove(filePath);
					settings.RecentProjects.Add(filePath);
					UpdateRecent();
				}
			}				
			// Disables project-only menus and the tree, and turns off every Edit item.
			ResetMenus(false);
			if(DocumentClosed != null)
				DocumentClosed(this, EventArgs.Empty);

			// Detaches whatever control was in the central panel, such as the format plugin's
			// editor.
			ClearCentralControl();
			try
			{
				// Same file name as cmpAutoSaveTimer_Tick uses (the project's hash code), so this
				// removes that project's autosave. With no project open the call throws, and the
				// catch swallows it.
				File.Delete(Path.GetTempPath() + project.GetHashCode() + ".autosave");
			}
			catch(Exception)
			{
			}
			ctlTreeview.SelectedNode = null;
			Utility.CurrentProject = null;
			// Both the field and Utility.CurrentProject are null once this returns, which is the
			// state the start page is loaded with.
			project = null;
			if(showStartPage)
			{
				LoadStartPage();
			}
			return true;
		}
		#endregion
		#region Update Recent
		/// <summary>
		/// Checks to make sure recent projects really still exist
		/// </summary>
		private void ValidateRecent()
		{
			// Drops entries whose files no longer exist.
			for(int x = 0; x < settings.RecentProjects.Count; x++)
			{
				if(!File.Exists(settings.RecentProjects[x]))
				{
					settings.RecentProjects.RemoveAt(x);
					// Stepping back keeps the index on the element that moved into the removed
					// slot. With [a, missing, c], index 1 is removed and checked again, now
					// holding c.
					x--;
				}
			}
		}

		/// <summary>
		/// Updates the recent projects menu
		/// </summary>
		internal void UpdateRecent()
		{
			ValidateRecent();

			// With no entries, only the disabled "(Empty)" anchor is shown.
			if(settings.RecentProjects.Count > 0)
			{
				cmpCMFileRecent.Items.Clear();
				int itemNum = 1;
				// Walks from the end, because the newest project is appended last.
				for(int x = settings.RecentProjects.Count - 1; x >= 0; x--)
				{
					// Stops after settings.MaxRecentItems entries; older ones stay in settings but
					// get no menu item.
					if(itemNum > settings.MaxRecentItems)
						break;

					CommandBarButtonItem item
						= new CommandBarButtonItem("&" + itemNum.ToString() + " " + Path.GetFileName(settings.RecentProjects[x]),
						new EventHandler(this.RecentItem_Click));
					cmpCMFileRecent.Items.Add(item);
					itemNum++;
				}
			}
			else if(!cmpCMFileRecent.Items.Contains(this.cmpCMFileRecentAnchor))
			{
				// The anchor is only re-added when it is missing, so repeated calls with an empty
				// list do no work.
				cmpCMFileRecent.Items.Clear();
				cmpCMFileRecent.Items.Add(this.cmpCMFileRecentAnchor);
			}
		}
		#endregion

		#region Menu resetting and refreshing

		/// <summary>
		/// Refreshes the undo and redo menu items
		/// </summary>
		private void RefreshUndoRedo()
		{
			// The menu and toolbar share the same item objects, so both bars are wrapped in
			// BeginInit/EndInit while the enabled states change.
			this.ctlMenuBar.BeginInit();
			this.ctlToolbar.BeginInit();
			// undoList[0] is always the snapshot of the current state, so undo needs a second
			// entry to go back to. With [s2, s1], undo is enabled; with [s1] alone, it is not.
			cmpCMEditUndo.Enabled = undoList.Count > 1;
			cmpCMEditRedo.Enabled = redoList.Count > 0;
			this.ctlMenuBar.EndInit();
			this.ctlToolbar.EndInit();
		}

		/// <summary>
		/// Resets the menus
		/// </summary>
		private void ResetMenus(bool enable)
		{
			this.ctlMenuBar.BeginInit();
			this.ctlToolbar.BeginInit();
			
			// The project tree is only usable while a project is open; opening expands every node.
			ctlTreeview.Enabled = enable;
			if(enable)
				ctlTreeview.ExpandAll();
			
			cmpCMFileClose.Enabled = enable;
			cmpCMFileSaveas.Enabled = enable;			

			cmpCMToolsbuildfolder.Enabled = enable;

			// Closing disables every Edit item, including any that plugins added.
			if(!enable)
				foreach(CommandBarItem item in cmpCMEdit.Items)
					item.Enabled = false;

			// Undo/Redo are then set again from the list counts. DeactivateProject resets the
			// lists before calling this, so both stay disabled on close.
			RefreshUndoRedo();

			this.ctlMenuBar.EndInit();
			this.ctlToolbar.EndInit();
		}
		#endregion

		#region Project I/O

		/// <summary>
		/// Writes the project to the specified file path
		/// </summary>
		/// <param name="path">The path</param>
		private void WriteProject(string path)
		{
			// Written with its schema so ReadProject can restore column types and constraints with
			// ReadSchema.
			project.WriteXml(path, XmlWriteMode.WriteSchema);
			SetDirty(false);
			filePath = path;
			// Both extensions are stripped: "Setup.asproj.xml" becomes "Setup".
			fileTitle = Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(path));
			this.Text = fileTitle + " - ObleNix";
		}

		/// <summary>
		/// Gets a file path to save to
		/// </summary>
		/// <param name="path">The path to store the desired file path</param>
		/// <returns>True if successful, false otherwise</returns>
		private bool GetSaveFilePath(out string path)
		{
			// Cancelling the dialog gives false and a null path.
			if(cmpSaveDlgProj.ShowDialog(this) == DialogResult.OK)
			{
				path = cmpSaveDlgProj.FileName;
				return path != null;
			}
			path = null;
			return false;
		}
		
		/// <summary>
		/// Gets a file path to open
		/// </summary>
		/// <param name="path">The path to store the desired file path</param>
		/// <returns>True if successful, false otherwise</returns>
		private bool GetOpenFilePath(out string path)
		{
			if(cmpOpenDlgProj.ShowDialog(this) == DialogResult.OK)
			{
				path = cmpOpenDlgProj.FileName;
				return path != null;
			}
			path = null;
			return false;
		}

		/// <summary>
		/// Saves the project to the specified file path
		/// </summary>
		/// <param name="path">The path to save it to, or null to prompt</param>
		private void SaveProject(string path)
		{
			// A null path first asks for one, then calls itself once with the chosen path;
			// cancelling saves nothing.
			if(path != null)
				WriteProject(path);
			else if(GetSaveFilePath(out path))
				SaveProject(path);
		}

		/// <summary>
		/// Loads the project from the specified file path
		/// </summary>
		/// <param name="path">The path to load it from</param>
		private bool ReadProject(string path)
		{
			try
			{
				// Replaces the project field directly; OpenProject saves and restores the previous
				// value around this call.
				project = new DataSet();
				// Case-sensitive, so keys that differ only in case stay distinct rows, matching
				// how imports read projects.
				project.CaseSensitive = true;
				project.ReadXml(path, XmlReadMode.ReadSchema);
				return true;
			}
			catch(Exception x)
			{
				// Warning level shows the read error, and the caller gets false.
				HandleException(x, ErrorLevel.Warning);
				return false;
			}
		}
		
		/// <summary>
		/// Opens the project from the specified file path
		/// </summary>
		/// <param name="path">The path to open it from, or null to prompt</param>
		internal void OpenProject(string path)
		{
			if(path != null)
			{
				// ReadProject overwrites the field, so the old project is put back before
				// SetCurrentProject. That method compares against it and deactivates it, prompting
				// to save if it is dirty.
				DataSet prevPrj = project;
				if(ReadProject(path))
				{
					DataSet newPrj = project;
					project = prevPrj;
					// Uses the file name without both extensions as the window title. If the
					// switch is refused, the previous project stays current.
					if(SetCurrentProject(newPrj, Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(path)), path))
						SetDirty(false);
					else
						project = prevPrj;
				}
				else
					project = prevPrj;
			}
			else if(GetOpenFilePath(out path))
				OpenProject(path);
		}
		#endregion

		/// <summary>
		/// Sets the dirty flag and updates UI accordingly
		/// </summary>
		private void SetDirty(bool dirty)
		{
			// Only acts on a real change, so the asterisk is added once however many edits follow.
			if(this.dirty != dirty)
			{
				this.dirty = dirty;
				if(dirty)
				{
					this.Text += "*";
					cmpCMFileSave.Enabled = true;
				}
				else
				{
					// Clearing strips every asterisk from the title text.
					this.Text = this.Text.Replace("*", "");
					cmpCMFileSave.Enabled = false;
				}
			}
		}

		#region Undo and Redo
		/// <summary>
		/// Decrements the checkpoint
		/// </summary>
		private void EnableCheckPoint()
		{
			// checkPoint counts how many callers have suspended snapshots. Enable never goes below
			// zero, and BackupProject only takes a snapshot at zero, so calls must come in
			// balanced pairs.
			if(checkPoint > 0)
				checkPoint--;
		}

		/// <summary>
		/// Increments the checkpoint
		/// </summary>
		private void DisableCheckPoint()
		{
			checkPoint++;
		}

		/// <summary>
		/// Adds a backup file to redo
		/// </summary>
		private void BackupRedo(string file)
		{
			// Index 0 is the most recently undone snapshot.
			redoList.Insert(0, file);
		}

		/// <summary>
		/// Adds a backup file to undo
		/// </summary>
		private void BackupUndo(string file)
		{
			// Index 0 is the snapshot of the current state.
			undoList.Insert(0, file);
		}

		/// <summary>
		/// Begin backing up a project
		/// </summary>
		private void BackupProject()
		{
			// Nothing is recorded while snapshots are suspended by DisableCheckPoint.
			if(checkPoint <= 0)
				try
				{
					// Each snapshot is a new temp file; DeactivateProject or a later new change
					// deletes it.
					string tmp = Path.GetTempFileName();
					project.WriteXml(tmp, XmlWriteMode.WriteSchema);
					BackupUndo(tmp);
					// A new change makes the redo history invalid, so those files are deleted and
					// the list is cleared.
					foreach(string s in redoList)
						File.Delete(s);
					redoList.Clear();
					RefreshUndoRedo();
				}
				catch(Exception x)
				{
					// A failed snapshot is only traced; the undo list keeps its earlier entries.
					Trace.AddException(x);
				}
		}

		/// <summary>
		/// Restores a backup
		/// </summary>
		private void RestoreProject(string file)
		{
			try
			{
				// The same DataSet object is cleared and refilled, not replaced, so plugins and
				// controls that hold this reference see the restored data.
				project.Clear();
				project.ReadXml(file, XmlReadMode.ReadSchema);
				// A restored state always counts as unsaved.
				SetDirty(true);
				// The central editor is asked to redraw from the restored data, if it implements
				// ICenterControl.
				if(CentralControl.Controls.Count > 0 && CentralControl.Controls[0] is ICenterControl)
					(CentralControl.Controls[0] as ICenterControl).RefreshContents();
			}
			catch(Exception x)
			{
				Trace.AddException(x);
			}
		}
		#endregion

		#region IMainForm Members

		/// <summary>
		/// Occurs when a project is closed
		/// </summary>
		public event EventHandler DocumentClosed;
		/// <summary>
		/// Occurs when a project is opened
		/// </summary>
		public event EventHandler DocumentOpened;
		/// <summary>
		/// Gets the status bar
		/// </summary>
		public NETXP.Controls.Bars.StatusBar StatusBar
		{
			get { return ctlStatusBar; }
		}

		/// <summary>
		/// Clears the central control
		/// </summary>
		public void ClearCentralControl()
		{
			// Only the first child is detached, so the panel is expected to hold a single control.
			if(ctlCenter.Controls.Count > 0)
			{
				if(ctlCenter.Controls[0] is Cylerio.ObleNix.Library.ICenterControl)
					(ctlCenter.Controls[0] as Cylerio.ObleNix.Library.ICenterControl).Detach();
				ctlCenter.Controls.Clear();
				ctlCenter.Refresh();
				// Clears the property grid so it keeps no object from the removed editor.
				ctlPropertyGrid.SelectedObject = null;
			}
		}

		/// <summary>
		/// Notifies the UI that the project has been modified
		/// </summary>
		public void ProjectChanged()
		{
			// Unreferenced strings are pruned before the snapshot, so the undo file matches the
			// cleaned project.
			Utility.RemoveUnreferencedStrings(project);
			BackupProject();
			SetDirty(true);
		}

		/// <summary>
		/// Get license details
		/// </summary>
		public void GetLicenseDetails(out int copies, out string serial)
		{
			// Returns the statics that CheckActivation keeps up to date.
			copies = MainForm.NumLic;
			serial = MainForm.Serial;
		}

		/// <summary>
		/// Gets the settings object
		/// </summary>
		public object SettingsObject
		{
			get { return settings; }
		}
		
		/// <summary>
		/// Gets the command bar manager
		/// </summary>
		public CommandBarManager CommandBarManager
		{
			get { return cmpCommandBarManager; }
		}

		/// <summary>
		/// Gets the docking manager
		/// </summary>
		public DockingManager DockingManager
		{
			get { return cmpDockMan.DockingManager; }
		}

		/// <summary>
		/// Handles any exception in an accepted manner
		/// </summary>
		/// <param name="x">The exception</param>
		/// <param name="level">Message level</param>
		public void HandleException(Exception x, Cylerio.ObleNix.Plugins.ErrorLevel level)
		{
			// Every level is traced. Warning also shows the message; AppQuit shows the exception
			// dialog and, if the user picks End, a support form filled with the message and stack
			// trace. Other levels are only traced.
			Trace.AddException(x);
			if(level == ErrorLevel.Warning)
				Msg.Notify(this, Application.ProductName, x.Message);
			else if(level == ErrorLevel.AppQuit)
			{
				EndChoices result = Msg.Except(null, x, Application.ProductName);
				if(result == EndChoices.End)
				{
					Support supp = new Support();
					supp.ctlProblemTxt.Text = x.Message;
					supp.ctlStepsTxt.Text = x.StackTrace;
					supp.ShowDialog(this);
					supp.Dispose();
				}
			}
		}

		/// <summary>
		/// Gets the toolbar
		/// </summary>
		public CommandBar ToolBar
		{
			get { return ctlToolbar; }
		}

		/// <summary>
		/// Scales the form UI to another font
		/// </summary>
		/// <param name="oldFont">The old font</param>
		/// <param name="newFont">The new font</param>
		public void Scale(System.Drawing.Font oldFont, System.Drawing.Font newFont)
		{
			// Always throws, so callers of this interface member always get an exception.
			throw new System.Exception("Please don't call me.");
		}

		/// <summary>
		/// Gets a dock object from its title
		/// </summary>
		public DockObject GetDockContent(string title)
		{
			// Looks the dock object up by its title, such as "Output Window".
			return cmpDockMan.DockingManager.DockObjects[title];
		}

		/// <summary>
		/// The task list
		/// </summary>
		public System.Windows.Forms.ListView TaskList
		{
			get	{ return ctlTaskList; }
		}

		/// <summary>
		/// The task output combo
		/// </summary>
		public System.Windows.Forms.ComboBox OutputCombo
		{
			get { return ctlCBOutput; }
		}

		/// <summary>
		/// The task output text
		/// </summary>
		public System.Windows.Forms.TextBox OutputText
		{
			get { return ctlOutputTextBox; }
		}

		/// <summary>
		/// The project explorer
		/// </summary>
		public System.Windows.Forms.TreeView ProjectExplorer
		{
			get { return ctlTreeview; }
		}

		/// <summary>
		/// The property grid
		/// </summary>
		public System.Windows.Forms.PropertyGrid PropertyGrid
		{
			get { return ctlPropertyGrid; }
		}

		/// <summary>
		/// Gets the currently open project
		/// </summary>
		public System.Data.DataSet Project
		{
			get { return project; }
		}

		/// <summary>
		/// Gets the form object
		/// </summary>
		public System.Windows.Forms.Form FormObject
		{
			get { return this; }
		}

		/// <summary>
		/// Gets the plugin maanger
		/// </summary>
		public Cylerio.ObleNix.Plugins.PluginManager PluginManager
		{
			get { return pluginMan; }
		}

		/// <summary>
		/// Gets the menu bar
		/// </summary>
		public CommandBar MainMenu
		{
			get { return ctlMenuBar; }
		}

		/// <summary>
		/// The central control panel
		/// </summary>
		public ContainerControl CentralControl
		{
			get { return ctlCenter; }
		}
		#endregion

		#region Form event handlers

		/// <summary>
		/// Form initialization
		/// </summary>
		private void MainForm_Load(object sender, EventArgs e)
		{
			// Registers this form with Utility before anything else in startup uses it.
			Utility.MainForm = this;

			Application.EnableVisualStyles();

			// While a docked panel holds focus, the Edit menu shortcuts are turned off, so keys
			// like Ctrl+Z reach that control and not the project's undo. They are turned back on
			// when it loses focus. The tree only hooks the focus events.
			ctlPropertyGrid.Enter += new EventHandler(ctlDock_Enter);
			ctlPropertyGrid.Leave += new EventHandler(ctlDock_Leave);
			ctlPropertyGrid.GotFocus += new EventHandler(ctlDock_GotFocus);
			ctlPropertyGrid.LostFocus += new EventHandler(ctlDock_LostFocus);

			ctlTreeview.GotFocus += new EventHandler(ctlDock_GotFocus);
			ctlTreeview.LostFocus += new EventHandler(ctlDock_LostFocus);

			ctlOutputTextBox.Enter += new EventHandler(ctlDock_Enter);
			ctlOutputTextBox.Leave += new EventHandler(ctlDock_Leave);
			ctlOutputTextBox.GotFocus += new EventHandler(ctlDock_GotFocus);
			ctlOutputTextBox.LostFocus += new EventHandler(ctlDock_LostFocus);

			ctlTaskList.Enter += new EventHandler(ctlDock_Enter);
			ctlTaskList.Leave += new EventHandler(ctlDock_Leave);
			ctlTaskList.GotFocus += new EventHandler(ctlDock_GotFocus);
			ctlTaskList.LostFocus += new EventHandler(ctlDock_LostFocus);

			// Loads settings a second time, now with the menu bar built, so InitTBItems can fill
			// the toolbar list.
			LoadSettings();
			// Needs the list from LoadSettings.
			InitToolbar();
			// Must run before anything reads cmpCMView.Items[2], because it inserts the Window
			// submenu there.
			InitVisibility();
			UpdateRecent();

			// Plugins attach after the built-in toolbar and menus exist, and the central panel
			// gets the settings object once plugins have loaded theirs.
			LoadPlugins();
			ctlCenter.SetSettingsObject(settings);
			LoadBars();
			// The thread is created here but started only after the start page is in the central
			// panel, because GetNewsAndOnlineData looks for that page to refresh it.
			newsThread = new Thread(new ThreadStart(this.GetNewsAndOnlineData));

			LoadStartPage();		

			newsThread.Start();

			ctlCBOutput.SelectedIndex = 0;

			// Check for autosave files
			string[] asavefiles 
				= System.IO.Directory.GetFiles(Path.GetTempPath(), "*.autosave");
			// Only the first running instance offers recovery, so a second copy doesn't pick up
			// the files of a session that is still running.
			bool autosave = asavefiles.Length > 0 && firstInstance;

			// The designer starts the form minimized; it is maximized only after loading, right
			// before the splash closes.
			this.WindowState = FormWindowState.Maximized;
			splash.Close();
			// May show the trial dialog, start activation, or exit the application once the trial
			// has run out.
			ThrdCheckActivation();

			// A project named on the command line is opened only when no autosave recovery is
			// pending.
			if(!autosave && cmdLine != null && cmdLine.Length > 0)
				OpenProject(cmdLine[0]);

			if(autosave)
			{
				LoadAutoSave frm = new LoadAutoSave();
				foreach(string file in asavefiles)
				{
					DataSet prj = new DataSet();
					// Reads only the schema, which carries the Name and Path extended properties
					// written by cmpAutoSaveTimer_Tick.
					prj.ReadXmlSchema(file);
					string name = prj.ExtendedProperties["Name"].ToString();
					string path = prj.ExtendedProperties["Path"].ToString();
					// Shows the title and original path; the tag keeps the autosave file to copy
					// from.
					string[] lvitm = {name, path};
					ListViewItem lvi = new ListViewItem(lvitm, 0);
					lvi.Tag = file;
					frm.ctlListView.Items.Add(lvi);
					prj.Dispose();
				}
				if(frm.ShowDialog(this) == DialogResult.OK)
				{
					if(frm.ctlListView.CheckedItems != null &&
						frm.ctlListView.CheckedItems.Count > 0)
					{
						foreach(ListViewItem lvi in frm.ctlListView.CheckedItems)
						{
							string source = lvi.Tag.ToString();
							string dest = lvi.SubItems[1].Text;
							// Each checked entry overwrites the project file at its original path
							// with the autosaved data.
							System.IO.File.Copy(source, dest, true);
						}
					}
				}

				// Every autosave file is deleted after the dialog, whether or not any were
				// restored or the dialog was cancelled.
				foreach(string file in asavefiles)
					try
					{
						System.IO.File.Delete(file);
					}
					catch(Exception)
					{
					}
			}
		}

		#region Serial decrypting
		/// <summary>
		/// Decrypts the specified serial number
		/// </summary>
		private string DecryptSerial(string serial)
		{
			// Uppercases first, then shifts each mapped character down one place in its sequence.
			// The order matters: "8"→"9" runs before "7"→"8", so a "7" becomes "8" and is not
			// shifted again. This undoes EncryptSerial.
			serial = serial.ToUpper();
			serial = serial.Replace("0", "-");
			serial = serial.Replace("8", "9");
			serial = serial.Replace("7", "8");
			serial = serial.Replace("6", "7");
			serial = serial.Replace("5", "6");
			serial = serial.Replace("3", "4");
			serial = serial.Replace("2", "3");
			serial = serial.Replace("1", "2");

			// Letters run in rising order, so "C"→"B" comes before "D"→"C": a "D" becomes "C" and
			// stays "C".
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
		/// Encrypts the specified serial number
		/// </summary>
		private string EncryptSerial(string serial)
		{
			// The reverse mapping, run in the opposite order so no character is shifted twice:
			// "Y"→"Z" runs before "X"→"Y". Only uppercase input is mapped, and the result is
			// lowercased.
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

			// "-" becomes "0" last, which DecryptSerial turns back into "-".
			serial = serial.Replace("2", "1");
			serial = serial.Replace("3", "2");
			serial = serial.Replace("4", "3");
			serial = serial.Replace("6", "5");
			serial = serial.Replace("7", "6");
			serial = serial.Replace("8", "7");
			serial = serial.Replace("9", "8");
			serial = serial.Replace("-", "0");
			serial = serial.ToLower();
			return serial;
		}
		#endregion

		/// <summary>
		/// Validate the serial number format
		/// </summary>
		private bool SerialValidate(string serialtxt)
		{
			// Only 41-character serials pass.
			if(serialtxt.Length != 41)
				return false;

			// Fixed table of accepted characters; the comparison is case-sensitive.
			char[] chrblk = new char[] {
										   '9','B',
										   '8','C',
										   '7','D',
										   '6','F',
										   '4','G',
										   '3','H',
										   '2','J',
										   'Y','K',
										   'X','M',
										   'W','P',
										   'V','Q',
										   'R','T'};

			// Counts the characters found in the table. Each character counts at most once, thanks
			// to the break.
			int count = 0;
			foreach(char cur in serialtxt)
			{
				foreach(char cur2 in chrblk)
				{
					if(cur.Equals(cur2))
					{
						count++;
						break;
					}
				}
			}

			// At most five characters may fall outside the table: with 41 characters, 36 matches
			// pass and 35 fail.
			if(count >= serialtxt.Length - 5)
				return true;
			return false;
		}

		/// <summary>
		/// Check whether the product is activated
		/// </summary>
		/// <returns>True if the product is activated</returns>
		private bool CheckActivation()
		{
			// Check activation
			try
			{
				// The statics are reset before anything else, so every failure path leaves Serial
				// null and NumLic 1.
				Serial = null;
				NumLic = 1;
				// A null Encode (never activated) makes DecryptSerial throw, and the outer catch
				// turns that into "not activated".
				string encsrl = settings.Encode;
				int encsrlcnt = settings.EncodeHelper;
				encsrl = DecryptSerial(encsrl);

				Serial = encsrl;

				try
				{
					if(SerialValidate(encsrl))
					{
						NumLic = encsrlcnt;
						return true;
					}
					else
					{
						// A stored activation that fails the format check is cleared and saved, so
						// the next start sees no activation.
						Msg.Notify(this, Application.ProductName, "Your activation was found to be invalid. Please contact Cylerio Software with your activation key.");
						settings.Encode = null;
						settings.EncodeHelper = 1;
						SaveSettings();
						Serial = null;
						NumLic = 1;
						return false;
					}
				}
				catch(Exception x)
				{
					Trace.AddException(x);
					NumLic = encsrlcnt;
					return true;
				}
			}
			catch
			{
			}
			Serial = null;
			NumLic = 1;
			return false;
		}

		/// <summary>
		/// Checks the activation and the trial period
		/// </summary>
		private void ThrdCheckActivation()
		{
			try
			{
				// Check activation
				try
				{
					CheckActivation();
				}
				catch(Exception x)
				{
					Trace.AddException(x);
				}

				// Check if trial period has expired
				try
				{
					// The trial check only runs when no serial came out of CheckActivation.
					if(Serial == null || Serial.Length <= 0)
					{
						DateTime instDate = DateTime.Now;
						try
						{
							// Balloon holds the trial start date; ResetSettings carries it over,
							// so a settings reset does not restart the trial.
							instDate = settings.Balloon;
							if(instDate.Year <= 1986
								&& instDate.Month <= 12
								&& instDate.Day <= 6)
								throw new Exception();
						}
						catch(Exception)
						{
							settings.Balloon = DateTime.Now;
							SaveSettings();
						}

						DateTime curTime = DateTime.Now;
						TimeSpan span = curTime - instDate;
						// Whole days, truncated: 10.7 days since the start date gives 10, so the
						// dialog shows 20 days left.
						int days = (int) span.TotalDays;

						Trial trl = new Trial();
						if(30 - days > 0)
						{
							trl.NumDays.Text = trl.NumDays.Text.Replace("{0}"
								, (30 - days).ToString());
							trl.ShowDialog(this);
							// SelButton 2 is the dialog's activate choice, and leads to
							// DoActivate.
							if(trl.SelButton == 2)
								this.DoActivate();
						}
						else
						{
							trl.NumDays.Text
								= "This trial version has expired. Press Activate to activate now.";
							trl.ctlBtnTrial.Enabled = false;
							trl.ShowDialog(this);
							if(trl.SelButton == 2)
								this.DoActivate();
							// Once the trial has expired, the application exits unless the
							// activation attempt made it licensed.
							if(!Utility.IsLicensed())
								Application.Exit();
						}
					}
				}
				catch(Exception x)
				{
					Trace.AddException(x);
				}			
			}
			catch(Exception x)
			{
				Trace.AddException(x);
			}
		}
		#endregion

		#region Quickly enabling and disabling shortcuts

		/// <summary>
		/// Dock leave
		/// </summary>
		private void ctlDock_Leave(object sender, EventArgs e)
		{
			// The four focus handlers below only switch the Edit menu shortcuts off on enter or
			// focus and back on on leave or lost focus.
			Utility.EnableItemShortcuts(cmpCMEdit.Items);
		}

		/// <summary>
		/// Dock enter
		/// </summary>
		private void ctlDock_Enter(object sender, EventArgs e)
		{
			Utility.DisableItemShortcuts(cmpCMEdit.Items);
		}

		/// <summary>
		/// Dock lost focus
		/// </summary>
		private void ctlDock_LostFocus(object sender, EventArgs e)
		{
			Utility.EnableItemShortcuts(cmpCMEdit.Items);
		}

		/// <summary>
		/// Dock got focus
		/// </summary>
		private void ctlDock_GotFocus(object sender, EventArgs e)
		{
			Utility.DisableItemShortcuts(cmpCMEdit.Items);
		}
		#endregion

		#region Explicit event handlers

		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Runs the same close logic as File > Close; cancelling the save prompt keeps the
			// window open.
			if(!DeactivateProject(false))
			{
				e.Cancel = true;
				return;
			}

			try
			{
				// Stops the news download if it is still running, so closing does not wait on it.
				if(this.newsThread != null && this.newsThread.ThreadState == System.Threading.ThreadState.Running)
					this.newsThread.Abort();
			}
			catch(Exception)
			{
			}

			// Remove output files
			foreach(object obj in ctlCBOutput.Items)
				try
				{
					File.Delete(Path.GetTempPath() + obj.ToString() + ".txt");
				}
				catch(Exception)
				{
				}

			// The lock states go into settings before the settings file is written.
			SaveVisibility();
			SaveSettings();
			// A failure writing the toolbar layout is not caught here.
			SaveBars();
			// Each plugin saves its own settings; a failure is traced, and Detach still runs.
			foreach(IPlugin plg in pluginMan.Plugins)
			{
				try
				{
					plg.SaveSettings();
				}
				catch(Exception x)
				{
					Trace.AddException(x);
				}
				plg.Detach();
			}
			// Tracing ends last, after every step that might add entries.
			Trace.End();
			Trace.Save();
		}

		private void MainForm_Deactivate(object sender, System.EventArgs e)
		{
			// Menus are disabled while the window is inactive and turned back on when it is
			// activated.
			this.ctlMenuBar.MenuEnabled = false;
		}

		private void MainForm_Activated(object sender, System.EventArgs e)
		{
			this.ctlMenuBar.MenuEnabled = true;
		}

		private void controls_RightClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right)
			{
				// Builds a context menu from the same item objects as the View menu, so check
				// marks and clicks act the same in both. Index 2 is the Window submenu that
				// InitVisibility inserted.
				Control ctl = sender as Control;
				System.Drawing.Point pt = new System.Drawing.Point(e.X, e.Y);
				CommandContextMenu menu = new CommandContextMenu();
				menu.Renderer = this.cmpCommandBarManager.Renderer;
				menu.Items.Add(this.cmpCMViewToolbar);
				menu.Items.Add(this.cmpCMViewStatusbar);
				menu.Items.Add(new CommandBarSeparatorItem());
				menu.Items.Add(this.cmpCMView.Items[2]);
				menu.Items.Add(new CommandBarSeparatorItem());
				menu.Items.Add(this.cmpCMViewLocktoolbars);
				menu.Items.Add(this.cmpCMViewLockdocking);
				menu.Show(ctl,pt);
			}
		}

		private void cmpDockMan_Loaded(object sender, System.EventArgs e)
		{
			bool success = true;
			IsolatedStorageFileStream stream3 = null;
			try
			{
				// The layout is stored per primary-screen working area: a fixed prefix plus width
				// and height, for example "_1280_994" added to it. cmpDockMan_Closed writes the
				// same name.
				stream3 = new IsolatedStorageFileStream("OBLENIX45_" + Screen.PrimaryScreen.WorkingArea.Width.ToString() + "_" + Screen.PrimaryScreen.WorkingArea.Height.ToString() , FileMode.Open);
				cmpDockMan.DockingManager.LoadLayoutFromStream(stream3);
			}
			catch(Exception x)
			{
				Trace.AddException(x);
				success = false;
			}
			finally
			{
				if(stream3 != null)
					stream3.Close();
			}
			// Without a saved layout for this screen size, the "0.layout" resource embedded in
			// this assembly is loaded.
			if(!success)
				cmpDockMan.DockingManager.LoadLayoutFromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(this.GetType(), "0.layout"));
			// Events are hooked only after the layout is in place.
			this.cmpDockMan.DockingManager.ContextMenu += new NETXP.Controls.Docking.ContextMenuHandler(DockingManager_ContextMenu);
			this.cmpDockMan.DockingManager.DockObjectShown += new DockObjectHandler(this.DockingManager_DockObjectShown);
			this.cmpDockMan.DockingManager.DockObjectHidden += new DockObjectHandler(this.DockingManager_DockObjectHidden);
			// The central area cannot shrink below 320×240.
			this.cmpDockMan.DockingManager.InnerMinimum = new Size(320, 240);
		}

		private void DockingManager_ContextMenu(NETXP.Controls.Docking.DockingManager sender, Control sourceControl, Point pt, EventArgs e)
		{
			// Ignores the point the event passes and uses the cursor position in form coordinates,
			// then shows the same menu as a right-click on the command bars.
			Point npt = this.PointToClient(Cursor.Position);
			this.controls_RightClick(this, new MouseEventArgs(System.Windows.Forms.MouseButtons.Right, 1, npt.X, npt.Y, 0));
		}

		private void DockingManager_DockObjectShown(DockObject c, EventArgs cea)
		{
			// Finds the Window submenu entry whose text equals the dock title and checks it; the
			// hidden handler below unchecks it.
			foreach(CommandBarItem item in (this.cmpCMView.Items[2] as CommandBarButtonItem).Items)
			{
				if(item.Text.Equals(c.Title) && item is CommandBarButtonItem)
				{
					(item as CommandBarButtonItem).Checked = true;
					break;
				}
			}
		}

		private void DockingManager_DockObjectHidden(DockObject c, EventArgs cea)
		{
			foreach(CommandBarItem item in (this.cmpCMView.Items[2] as CommandBarButtonItem).Items)
			{
				if(item.Text.Equals(c.Title) && item is CommandBarButtonItem)
				{
					(item as CommandBarButtonItem).Checked = false;
					break;
				}
			}
		}

		private void cmpCMViewToolbar_Click(object sender, System.EventArgs e)
		{
			// Only hides or shows the bar. The check mark follows through
			// ctlToolbar_VisibleChanged.
			if((sender as CommandBarButtonItem).Checked)
				ctlToolbar.HideBar();
			else
				ctlToolbar.ShowBar();
		}

		private void cmpCMViewStatusbar_Click(object sender, System.EventArgs e)
		{
			(sender as CommandBarButtonItem).Checked = !(sender as CommandBarButtonItem).Checked;
			// The check mark and the visibility are flipped separately, so they have to start in
			// agreement, as the designer sets both to shown.
			ctlStatusBar.Visible = !ctlStatusBar.Visible;
		}

		private void Visibility_Click(object sender, System.EventArgs e)
		{
			// The check mark reflects current visibility, so a checked entry hides its dock object
			// and an unchecked one shows it. The shown and hidden events then update the mark.
			if(!(sender as CommandBarButtonItem).Checked)
				cmpDockMan.DockingManager.ShowDockObject(cmpDockMan.DockingManager.DockObjects[(sender as CommandBarItem).Text]);
			else
				cmpDockMan.DockingManager.HideDockObject(cmpDockMan.DockingManager.DockObjects[(sender as CommandBarItem).Text]);
		}

		private void cmpCMViewLocktoolbars_Click(object sender, System.EventArgs e)
		{
			// Locking hides the grippers on every command bar the manager holds, plugin bars
			// included; unlocking shows them again.
			if(!(sender as CommandBarButtonItem).Checked)
			{
				foreach(CommandBar bar in cmpCommandBarManager.GetCommandBars())
					bar.ShowGripper = false;
				(sender as CommandBarButtonItem).Checked = true;
			}
			else
			{
				foreach(CommandBar bar in cmpCommandBarManager.GetCommandBars())
					bar.ShowGripper = true;
				(sender as CommandBarButtonItem).Checked = false;
			}
		}

		private void cmpCMViewLockdocking_Click(object sender, System.EventArgs e)
		{
			// The lock state and the check mark are flipped independently; InitVisibility relies
			// on each call flipping both.
			cmpDockMan.DockingManager.Locked = !cmpDockMan.DockingManager.Locked;
			(sender as CommandBarButtonItem).Checked = !(sender as CommandBarButtonItem).Checked;
		}

		private void cmpCMFileExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void cmpCMHelpAbout_Click(object sender, System.EventArgs e)
		{
			About about = new About();
			about.ShowDialog(this);
		}

		private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
		{
			// A message seen for the first time, or any SafeExceptions message, gets a simple
			// notice and is recorded. A repeat of any other message gets the full exception
			// dialog, which can open a support request or exit the application.
			if(!MainForm.AllExceptions.Contains(e.Exception.Message)
				|| MainForm.SafeExceptions.Contains(e.Exception.Message))
			{
				MainForm.AllExceptions.Add(e.Exception.Message);
				Cylerio.Support.Trace.AddException(e.Exception);
				Msg.Notify(null, Application.ProductName, e.Exception.Message);
			}
			else
			{
				Cylerio.Support.Trace.AddException(e.Exception);
				EndChoices result = Msg.Except(null, e.Exception, Application.ProductName);
				if(result == EndChoices.End)
				{
					Support supp = new Support();
					supp.ctlProblemTxt.Text = e.Exception.Message;
					supp.ShowDialog();
					supp.Dispose();
				}
				else if(result == EndChoices.Abort)
				{
					Application.Exit();
				}
			}
		}

		private void cmpCMFileNew_Click(object sender, System.EventArgs e)
		{
			CreateNewProject();
		}

		private void RecentItem_Click(object sender, System.EventArgs e)
		{
			CommandBarItem item = sender as CommandBarItem;
			if(item != null)
			{
				// Parses the number from "&<n> <name>": Substring(1, split - 1) skips the "&".
				// With five recent entries, "&3 ..." gives index 5 - 3 = 2, the third newest.
				int split = item.Text.IndexOf(" ");
				int inst = settings.RecentProjects.Count - int.Parse(item.Text.Substring(1, split - 1));
				try
				{
					string file = settings.RecentProjects[inst];
					this.OpenProject(file);
				}
				catch(Exception x)
				{
					// A parse or index failure is only traced.
					Trace.AddException(x);
				}
			}
		}

		private void cmpCMFileOpen_Click(object sender, System.EventArgs e)
		{
			this.OpenProject(null);
		}

		private void cmpCMFileSave_Click(object sender, System.EventArgs e)
		{
			// A project with no path yet (such as a direct import) asks for one.
			this.SaveProject(filePath);
		}

		private void cmpCMFileSaveas_Click(object sender, System.EventArgs e)
		{
			this.SaveProject(null);
		}

		private void cmpCMEditUndo_Click(object sender, System.EventArgs e)
		{
			// The check repeats the menu state, so a shortcut firing while undo is disabled does
			// nothing.
			if(cmpCMEditUndo.Enabled)
			{
				try
				{					
					// The current state moves to redo, and the new head of undoList is restored.
					// With undo [s3, s2, s1], this leaves redo [s3] and undo [s2, s1], and
					// restores s2.
					string bak = undoList[0];
					undoList.RemoveAt(0);
					BackupRedo(bak);
					bak = undoList[0];
					// RestoreProject takes no new snapshot, so undo and redo only move existing
					// files between the lists.
					RestoreProject(bak);
					RefreshUndoRedo();
				}
				catch(Exception x)
				{
					Trace.AddException(x);
				}
			}
		}

		private void cmpCMEditRedo_Click(object sender, System.EventArgs e)
		{
			if(cmpCMEditRedo.Enabled)
			{
				try
				{
					// The newest undone snapshot goes back to the head of undoList and is
					// restored. With redo [s3] and undo [s2, s1], the result is undo [s3, s2, s1]
					// and s3 is loaded.
					string bak = redoList[0];
					redoList.RemoveAt(0);
					BackupUndo(bak);
					RestoreProject(bak);
					RefreshUndoRedo();
				}
				catch(Exception x)
				{
					Trace.AddException(x);
				}
			}
		}
		#endregion

		#region MSI Import

		/// <summary>
		/// Strips the merge module suffix from the keys of a table
		/// </summary>
		/// <param name="prj">The project</param>
		/// <param name="table">The table name</param>
		private void MSMKey(DataSet prj, string table)
		{
			// Tables the module doesn't have are skipped.
			if(prj.Tables.Contains(table))
			{
				foreach(DataRow dr in prj.Tables[table].Rows)
					try
					{
						// The key is the first column of each row.
						string col = dr[0].ToString();
						// TARGETDIR keeps its name in the Directory table.
						if(table.Equals("Directory") && col.Equals("TARGETDIR"))
							continue;
						// The suffix starts at the last dot of the ModuleID. A ModuleID of
						// "Mod.ABC" gives ".ABC", so the key "File1.ABC" becomes "File1".
						string moduleID = prj.Tables["ModuleSignature"].Rows[0]["ModuleID"].ToString();
						string suffix = moduleID.Substring(moduleID.LastIndexOf('.'));
						// Keys without the suffix are left as they are and recorded in ASNoSuffix,
						// when that table exists.
						if(!col.EndsWith(suffix))
						{
							if(prj.Tables.Contains("ASNoSuffix"))
								prj.Tables["ASNoSuffix"].Rows.Add(new object[] { table, col });
							continue;
						}
						// Replace removes every occurrence of the suffix in the key;
						// Utility.UpdFKey is then given the table, the old key and the new key.
						dr[0] = col.Replace(suffix, "");
						Utility.UpdFKey(prj, table, 1, col, dr[0].ToString());
					}
					catch(Exception)
					{
					}
			}
		}

		/// <summary>
		/// Removes merge module data from a project
		/// </summary>
		/// <param name="prj">The project</param>
		private void RemoveMSMStuff(DataSet prj)
		{
			// Only when the project lacks ASNoSuffix are the tables from the installer's
			// MSMThingy.xml merged in, adding any missing schema.
			if(!prj.Tables.Contains("ASNoSuffix"))
			{
				DataSet msmTables = new DataSet();
				msmTables.CaseSensitive = true;
				msmTables.ReadXml(Application.StartupPath + @"\Installer\MSMThingy.xml", XmlReadMode.ReadSchema);
				prj.Merge(msmTables, true, MissingSchemaAction.Add);
			}
			// Module component mappings are dropped entirely.
			prj.Tables["ModuleComponents"].Rows.Clear();
			// Each table below has its primary keys stripped of the module suffix. The order
			// follows the calls: Component and Directory keys change before the tables that come
			// after them.
			MSMKey(prj, "Component");
			MSMKey(prj, "CustomAction");
			MSMKey(prj, "Directory");
			MSMKey(prj, "Signature");
			MSMKey(prj, "Binary");
			MSMKey(prj, "Icon");
			MSMKey(prj, "Environment");	
			MSMKey(prj, "File");	
			MSMKey(prj, "IniFile");	
			MSMKey(prj, "Registry");
			MSMKey(prj, "Property");	
			MSMKey(prj, "RemoveFile");	
			MSMKey(prj, "MoveFile");	
			MSMKey(prj, "DuplicateFile");	
			MSMKey(prj, "RemoveIniFile");
			MSMKey(prj, "RemoveRegistry");
			MSMKey(prj, "ServiceControl");
			MSMKey(prj, "ServiceInstall");
			MSMKey(prj, "Shortcut");
			MSMKey(prj, "Dialog");
			MSMKey(prj, "SFPCatalog");
			MSMKey(prj, "ODBCDriver");
			MSMKey(prj, "ODBCDataSource");
			MSMKey(prj, "ODBCTranslator");
			MSMKey(prj, "ReserveCost");	
			MSMKey(prj, "AppSearch");
		}
		
		/// <summary>
		/// Extract binary
		/// </summary>
		private void ExtractBin(string binaryFolder, DataRow r)
		{
			try
			{
				// A DBNull or non-byte value makes the cast throw, and the catch skips that row.
				byte[] data = (byte[]) r["Data"];
				if(data.Length != 0)
				{
					// Each non-empty payload is written to the Binary folder as <Name>.bin, and
					// the row's Data is replaced by the reference that Utility builds for that
					// file.
					string file = r["Name"].ToString() + ".bin";
					FileStream fs = File.Create( binaryFolder + @"\" + file );
					fs.Write(data, 0, data.Length);
					fs.Close();
					BinaryData bd = Utility.NewBinary(binaryFolder + @"\" + file);
					r["Data"] = Utility.GetFieldFromBinary(bd);
				}
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Imports MSIs and MSMs
		/// </summary>
		/// <param name="file">The file to import</param>
		/// <param name="projectFolder">Folder for the new project</param>
		/// <param name="projectName">The new project's name</param>
		/// <param name="dataSetName">ADS Dataset name (Format + "Data")</param>
		private void ImportProject(string file, string projectFolder, string projectName, string dataSetName)
		{
			// The project goes into its own subfolder: <folder>\<name>\<name>.asproj.xml.
			projectFolder += @"\" + projectName;
			DataSet prj;
			string path = projectFolder + @"\" + projectName + ".asproj.xml";
			if(!Directory.Exists(projectFolder))
				Directory.CreateDirectory(projectFolder);
			// Declining the overwrite returns before any conversion; the folder stays.
			if(File.Exists(path)
					&& !Msg.AskIsYes(this, Application.ProductName, "There is already a project with this name at the specified location. Overwrite it?"))
				return;
			Progress prg = new Progress();
			prg.Text = "Import";
			prg.Status.Text = "Importing project...";
			prg.ProgressBar.Value = 0;
			prg.Show();
			prg.Refresh();

			// Converts the package straight into the final project file, which is then read back
			// as a DataSet.
			MSIXML.Converter.MSIToXML(file, path, dataSetName);
			prj = new DataSet();
			prj.CaseSensitive = true;
			prj.ReadXml(path, XmlReadMode.ReadSchema);
			// Merge modules have their module suffixes stripped first.
			if( dataSetName.Equals("MSM4Data") )
				RemoveMSMStuff(prj);

			// MSI imports merge four schema files from the installer folder, each adding the
			// tables and columns it lacks.
			if( dataSetName.Equals("MSI4Data") )
			{
				// Now extract setup source files
				DataSet msiXtra = new DataSet();
				msiXtra.CaseSensitive = true;
				msiXtra.ReadXml(Application.StartupPath + @"\Installer\MSI4Schema.xml", XmlReadMode.ReadSchema);
				prj.Merge(msiXtra, true, MissingSchemaAction.Add);
				msiXtra = new DataSet();
				msiXtra.CaseSensitive = true;
				msiXtra.ReadXml(Application.StartupPath + @"\Installer\Ext.xml", XmlReadMode.ReadSchema);
				prj.Merge(msiXtra, true, MissingSchemaAction.Add);
				msiXtra = new DataSet();
				msiXtra.CaseSensitive = true;
				msiXtra.ReadXml(Application.StartupPath + @"\Installer\LocExt.xml", XmlReadMode.ReadSchema);
				prj.Merge(msiXtra, true, MissingSchemaAction.Add);
				msiXtra = new DataSet();
				msiXtra.CaseSensitive = true;
				msiXtra.ReadXml(Application.StartupPath + @"\Installer\Build.xml", XmlReadMode.ReadSchema);
				prj.Merge(msiXtra, true, MissingSchemaAction.Add);

				// Source paths under this temp folder are rewritten to the project's Files folder
				// below, and its contents are copied there.
				string tempDir = Path.GetTempPath() + @"PATCHTMP";
				string patchFolder = tempDir + @"\" + projectName;
				string msi = file;
				// The generated package is deleted after use.
				msi = Cylerio.ObleNix.Library.Utility.GenerateAdminImage(file, projectName);
				IntPtr hInstall = new IntPtr();
				IntPtr none = new IntPtr(0);
				// Installer UI is turned off while the package is open and restored afterwards.
				API.MsiSetInternalUI(API.INSTALLUILEVEL_NONE, ref none);
				API.MsiOpenPackageEx(msi, 
					1, // MSIOPENPACKAGEFLAGS_IGNOREMACHINESTATE 
					ref hInstall);
				// CostInitialize lets MsiGetSourcePath resolve each directory's source location.
				API.MsiDoAction(hInstall, "CostInitialize");
				// Files are processed in Sequence order. Each is joined with its component to find
				// its directory key.
				foreach(DataRow fil in prj.Tables["File"].Select("", "Sequence ASC"))
				{
					foreach(DataRow cmp in prj.Tables["Component"].Select("Component='" + fil["Component_"].ToString() + "'"))
					{
						string dirKey = cmp["Directory_"].ToString();
						string fileKey = fil["File"].ToString();
						StringBuilder sourcePath = new StringBuilder(260);
						int pathSize = 260;
						// The buffer holds up to 260 characters, and pathSize tells the API that
						// capacity.
						API.MsiGetSourcePath(hInstall, dirKey, sourcePath, ref pathSize);
						string srcKey = Utility.GetSimpleFilename(fil["FileName"].ToString());
						// The resolved source path is moved from the temp admin image into the
						// project's Files folder.
						sourcePath = sourcePath.Replace( patchFolder, projectFolder + @"\Files" );
						// AutoCreatePathVar works against Utility.CurrentProject, so it is pointed
						// at this project only around the call.
						Utility.CurrentProject = prj;
						string varPath = Utility.AutoCreatePathVar(sourcePath.ToString());
						Utility.CurrentProject = null;
						// The row holds the file key, the path variable and the simple file name.
						prj.Tables["ASFileSrc"].Rows.Add(new object[] { fileKey, varPath, srcKey } );
					}
				}
				// The handle is closed and installer UI restored before the package file is
				// deleted.
				API.MsiCloseHandle(hInstall);
				API.MsiSetInternalUI(API.INSTALLUILEVEL_DEFAULT, ref none);
				File.Delete( msi );
				Directory.CreateDirectory(projectFolder + @"\Files");
				Cylerio.ObleNix.Library.Utility.CopyDirectory(patchFolder, projectFolder + @"\Files");
				// The whole temp folder is removed recursively after the copy.
				Directory.Delete(tempDir, true);
			}
			else
			{
				// Now extract setup source files
				DataSet msmXtra = new DataSet();
				msmXtra.CaseSensitive = true;
				msmXtra.ReadXml(Application.StartupPath + @"\Installer\MSM4Schema.xml", XmlReadMode.ReadSchema);
				prj.Merge(msmXtra, true, MissingSchemaAction.Add);
				msmXtra = new DataSet();
				msmXtra.CaseSensitive = true;
				msmXtra.ReadXml(Application.StartupPath + @"\Installer\Ext.xml", XmlReadMode.ReadSchema);
				prj.Merge(msmXtra, true, MissingSchemaAction.Add);
				msmXtra = new DataSet();
				msmXtra.CaseSensitive = true;
				msmXtra.ReadXml(Application.StartupPath + @"\Installer\LocExt.xml", XmlReadMode.ReadSchema);
				prj.Merge(msmXtra, true, MissingSchemaAction.Add);
				msmXtra = new DataSet();
				msmXtra.CaseSensitive = true;
				msmXtra.ReadXml(Application.StartupPath + @"\Installer\MSMBuild.xml", XmlReadMode.ReadSchema);
				prj.Merge(msmXtra, true, MissingSchemaAction.Add);
				msmXtra = new DataSet();
				msmXtra.CaseSensitive = true;
				msmXtra.ReadXml(Application.StartupPath + @"\Installer\MSMThingy.xml", XmlReadMode.ReadSchema);
				prj.Merge(msmXtra, true, MissingSchemaAction.Add);

				// The module's cabinet stream is written to a temp file. A missing stream throws,
				// which is ignored, so no file is created.
				try
				{
					byte[] data = (byte[])
						prj.Tables["_Streams"].Select("Name='MergeModule.CABinet'")[0]["Data"];
					FileStream fs = File.Create(Path.GetTempPath() + "MSM.CAB");
					fs.Write(data, 0, data.Length);
					fs.Close();
				}
				catch(Exception)
				{
				}
				if(File.Exists(Path.GetTempPath() + "MSM.CAB"))
				{
					Directory.CreateDirectory(projectFolder + @"\Files");
					// The extraction tool unpacks into the current directory, so that is switched
					// to Files for the run and restored afterwards.
					string codir = Environment.CurrentDirectory;
					Environment.CurrentDirectory = projectFolder + @"\Files";
					ProcessStartInfo psi = new ProcessStartInfo( Path.Combine(Application.StartupPath, "CabArc.exe")
						, "x \"" + Path.GetTempPath() + "MSM.CAB\" *.*");
					psi.WindowStyle = ProcessWindowStyle.Hidden;
					psi.ErrorDialog = false;
					psi.UseShellExecute = false;
					psi.CreateNoWindow = true;
					Process p = Process.Start(psi);
					// Waits for extraction to finish before the cabinet is deleted and the paths
					// are built.
					p.WaitForExit();
					Environment.CurrentDirectory = codir;
					File.Delete(Path.GetTempPath() + "MSM.CAB");
				}
				Utility.CurrentProject = prj;
				// Every file in a merge module gets the same path variable, pointing at Files.
				string varPath = Utility.AutoCreatePathVar(projectFolder + @"\Files\");
				Utility.CurrentProject = null;
				foreach(DataRow fil in prj.Tables["File"].Rows)
				{
					string fileKey = fil["File"].ToString();
					string moduleID = prj.Tables["ModuleSignature"].Rows[0]["ModuleID"].ToString();
					// The source name is the file key plus the module suffix, for example "File1"
					// plus ".ABC".
					string srcKey = fileKey + moduleID.Substring(moduleID.LastIndexOf('.'));
					prj.Tables["ASFileSrc"].Rows.Add(new object[] { fileKey, varPath, srcKey } );
				}
			}

			// Media rows are cleared.
			if(prj.Tables.Contains("Media"))
				prj.Tables["Media"].Rows.Clear();

			// Remove streams
			foreach(DataRow strm in prj.Tables["_Streams"].Rows)
				if(!strm["Name"].ToString().StartsWith("\x05"))
					strm["Data"] = DBNull.Value;

			// Extract binaries
			string binaryFolder = projectFolder + @"\Binary";
			// Binary and Icon payloads are extracted into the project's Binary folder.
			if(!Directory.Exists(binaryFolder))
				Directory.CreateDirectory(binaryFolder);
			Utility.CurrentProject = prj;
			foreach(DataRow r in prj.Tables["Binary"].Rows)
				this.ExtractBin(binaryFolder, r);
			foreach(DataRow r in prj.Tables["Icon"].Rows)
				this.ExtractBin(binaryFolder, r);

			// Extract other strings
			bool languageOk = false;
			// Defaults to 1033 when ProductLanguage is missing or not a number. In that case
			// languageOk stays false and no strings are moved.
			int language = 1033;
			try
			{
				language = int.Parse(prj.Tables["Property"].Select("Property='ProductLanguage'")[0]["Value"].ToString());
				Utility.SetDefaultLCID(language);
				// Adds the IDS_EMPTY placeholder string for the product language.
				prj.Tables["ASString"].Rows.Add(new object[] {"IDS_EMPTY", language, "Not referenced."});
				languageOk = true;
			}
			catch(Exception)
			{
			}

			// Move localized strings into the string table
			if(prj.Tables.Contains("ASString") && languageOk)
			{
				// Every column marked Localized has its non-empty values moved into the string
				// table and replaced by a reference. The listed tables and any column named
				// Template are left alone.
				foreach(DataTable tbl in prj.Tables)
				{
					foreach(DataColumn col in tbl.Columns)
					{
						if(col.ExtendedProperties.ContainsKey("Localized"))
						{
							foreach(DataRow r in tbl.Rows)
								try
								{
									string val = r[col].ToString();
									if(val.Length > 0
										&& !tbl.TableName.Equals("Directory")
										&& !tbl.TableName.Equals("File")
										&& !tbl.TableName.Equals("Property")
										&& !tbl.TableName.Equals("DuplicateFile")
										&& !tbl.TableName.Equals("Environment")
										&& !tbl.TableName.Equals("IniFile")
										&& !tbl.TableName.Equals("MoveFile")
										&& !tbl.TableName.Equals("ODBCAttribute")
										&& !tbl.TableName.Equals("ODBCSourceAttribute")
										&& !tbl.TableName.Equals("Registry")
										&& !tbl.TableName.Equals("RemoveFile")
										&& !tbl.TableName.Equals("RemoveIniFile")
										&& !tbl.TableName.Equals("RemoveRegistry")
										&& !tbl.TableName.Equals("ServiceControl")
										&& !tbl.TableName.Equals("Verb")
										&& !col.ColumnName.Equals("Template"))
										r[col] = Utility.GetFieldFromString(
											Utility.NewStringTbl(tbl.TableName, val));
								}
								catch(Exception)
								{
								}
						}
					}
				}
			}
			// The progress window closes before the project becomes current, since that step may
			// prompt about unsaved changes.
			prg.Close();
			Utility.CurrentProject = null;
			this.FindProjectFormat(prj);
			// The imported project becomes current, is saved at its path and marked clean.
			this.SetCurrentProject(prj, projectName, path);
			this.SaveProject(path);
			this.SetDirty(false);
		}
		#endregion

		private void cmpCMFileImportMSI_Click(object sender, System.EventArgs e)
		{
			if(cmpOpenDlgMSI.ShowDialog(this) == DialogResult.OK)
			{
				DataSet prj;
				string file = cmpOpenDlgMSI.FileName;
				string data = "MSI4Data";
				// FilterIndex is 1-based: 1 MSI, 2 merge module, 3 CUB, 4 patch project. Any other
				// index (All Files) asks for a format with the name and location fields disabled.
				switch(cmpOpenDlgMSI.FilterIndex)
				{
					case 1:
						data = "MSI4Data";
						break;
					case 2:
						data = "MSM4Data";
						break;
					case 3:
						data = "CUB4Data";
						break;
					case 4:
						data = "PCP4Data";
						break;
					default:
						NewProject frm = new NewProject();
						frm.PopulateFormats(this);
						frm.Text = "Import As";
						frm.ctlLblName.Enabled = false;
						frm.ctlTxtName.Enabled = false;
						frm.ctlLblProjectLocation.Enabled = false;
						frm.ctlTxtLocation.Enabled = false;
						frm.ctlBtnBrowse.Enabled = false;
						if(frm.ShowDialog(this) == DialogResult.OK)
						{
							IFormatPlugin fmt = frm.GetSelectedFormat();
							data = fmt.Format + "Data";							
						}
						else
							return;
						break;
				}

				// Formats other than MSI and merge module always import directly. MSI and merge
				// module files do so only when the user picks the direct method.
				if((!data.Equals("MSI4Data")
					&& !data.Equals("MSM4Data"))
					|| GetShouldDirect())
				{
					// Direct imports convert to a temp file, which is deleted after reading; the
					// project has no file yet.
					string tmp = System.IO.Path.GetTempFileName();
					MSIXML.Converter.MSIToXML(file, tmp, data);
					prj = new DataSet();
					prj.CaseSensitive = true;
					prj.ReadXml(tmp, XmlReadMode.ReadSchema);
					if(data.Equals("MSM4Data"))
						RemoveMSMStuff(prj);
					// Patch projects build "MyPatch.msp"; other imports keep the source file name
					// as their build output.
					if(data.Equals("PCP4Data"))
						Utility.SetupRawBuildSystem(prj, "MyPatch.msp");
					else
						Utility.SetupRawBuildSystem(prj, Path.GetFileName(file));
					File.Delete(tmp);
				}
				else
				{
					ImportProject frm = new ImportProject();
					if(frm.ShowDialog(this) == DialogResult.OK)
						ImportProject(file, frm.GetProjectFolder(), frm.GetProjectName(), data);
					return;
				}

				// A null path makes the next Save ask for a location, and the project starts
				// dirty.
				SetCurrentProject(prj, "Untitled", null);
				SetDirty(true);
			}
		}

		/// <summary>
		/// Get input from the user on whether or not to import directly
		/// </summary>
		/// <returns>True if the user chose to import directly</returns>
		private bool GetShouldDirect()
		{
			ImportMethod frm = new ImportMethod();
			frm.ShowDialog(this);
			// Only the radio button's state matters, whichever way the dialog was closed.
			if(frm.ctlRBDirect.Checked)
				return true;
			return false;
		}

		private void cmpCMFileClose_Click(object sender, System.EventArgs e)
		{
			// Shows the start page after closing. A cancelled save prompt leaves the project open.
			DeactivateProject(true);
		}

		private void cmpCMToolsPluginsettings_Click(object sender, System.EventArgs e)
		{
			ConfigPlugins frm = new ConfigPlugins();
			frm.plgm = pluginMan;
			frm.ShowDialog(this);
		}

		private void cmpCMHelpSupport_Click(object sender, System.EventArgs e)
		{
			Support supp = new Support();
			supp.ShowDialog(this);
			supp.Dispose();
		}

		private void cmpDockMan_Closed(object sender, System.EventArgs e)
		{
			IsolatedStorageFileStream stream = null;
			try
			{
				// Same screen-size-based name as cmpDockMan_Loaded reads, so each screen size
				// keeps its own layout. A failure is shown as a warning.
				stream = new IsolatedStorageFileStream("OBLENIX45_" + Screen.PrimaryScreen.WorkingArea.Width.ToString() + "_" + Screen.PrimaryScreen.WorkingArea.Height.ToString(), FileMode.Create);
				cmpDockMan.DockingManager.SaveLayoutToStream(stream, Encoding.UTF8);
			}
			catch(Exception x)
			{
				this.HandleException(x, ErrorLevel.Warning);
			}
			finally
			{
				if(stream != null)
					stream.Close();
			}
		}

		private void ctlToolbar_VisibleChanged(object sender, System.EventArgs e)
		{
			// Keeps the View > Tool Bar check mark in step with the bar, however it was hidden.
			cmpCMViewToolbar.Checked = (sender as System.Windows.Forms.Control).Visible;
		}
		#region Output

		/// <summary>
		/// Checks for MSI errors and warnings
		/// </summary>
		private void PopulateTasks()
		{
			// Rebuilds the task list from the current output text on each call.
			ctlTaskList.Items.Clear();
			foreach(string line in ctlOutputTextBox.Lines)
			{
				if(line != null && line.Length > 0)
				{
					if(line.StartsWith("Warning:")
						|| line.StartsWith("Error:"))
					{
						string level = line.Split(':')[0];
						// The ID begins after ": (". When that is missing, IndexOf gives -1 and
						// start is 2, so the line is skipped. "Error: (ICE03) Bad value" gives
						// level "Error", ID "ICE03" and message "Bad value".
						int start = line.IndexOf(": (") + 3;
						if(start < 3 || line.IndexOf(")", start) < 0)
							continue;
						string osKey = line.Substring(start, line.IndexOf(")", start) - start);
						// +2 skips the ") " between the ID and the message.
						string message = line.Substring(line.IndexOf(")", start) + 2);
						// The fourth column holds a help link built from the lowercased ID;
						// ctlTaskList_ItemActivate opens it.
						ctlTaskList.Items.Add(
							new ListViewItem(new string[] 
							{level, osKey, message, "http://msdn.microsoft.com/library/en-us/msi/setup/" + osKey.ToLower() + ".asp"}
							, 0));
					}
				}
			}
		}

		/// <summary>
		/// Handles MSI UI messages to write to the output window
		/// </summary>
		/// <param name="context">Context</param>
		/// <param name="messageType">Message type</param>
		/// <param name="message">Message</param>
		/// <returns>Always 1</returns>
		private int UIHandler(IntPtr context, int messageType, string message)
		{
			// Every message switches to the Validation page and focuses the output box before
			// writing.
			ctlCBOutput.SelectedIndex = ctlCBOutput.FindStringExact("Validation");
			ctlOutputTextBox.Focus();
			try
			{
				// Messages are tab-separated: ICE name, level, description. A message with fewer
				// than three fields throws, and the catch writes nothing for it.
				string ice = message.Split('\t')[0];
				string level = message.Split('\t')[1];
				string desc = message.Split('\t')[2];
				// Level 3 is Info, 2 is Warning and 1 is Error. Warnings and errors are counted
				// for the summary that MSIValidate writes.
				if(level.Equals("3"))
					level = "Info";
				if(level.Equals("2"))
				{
					level = "Warning";
					nWarn++;
				}
				if(level.Equals("1"))
				{
					level = "Error";
					nErr++;
				}
				// The "Level: (ICE) text" format is exactly what PopulateTasks parses.
				ctlOutputTextBox.Text += level + ": (" + ice + ") " + desc + Environment.NewLine;
				ctlOutputTextBox.SelectionStart
					= ctlOutputTextBox.Text.Length - 1;
				ctlOutputTextBox.SelectionLength = 0;
			}
			catch(Exception)
			{
			}
			ctlOutputTextBox.ScrollToCaret();
			// Always returns 1 to the installer, whatever the message.
			return 1;
		}

		/// <summary>
		/// Validates an MSI
		/// </summary>
		/// <param name="msiPath">Where the MSI resides</param>
		/// <param name="cubPath">Where the validation CUB resides</param>
		private void MSIValidate(string msiPath, string cubPath)
		{
			this.Cursor = Cursors.AppStarting;
			ctlCBOutput.SelectedIndex = ctlCBOutput.FindStringExact("Validation");
			ctlOutputTextBox.Text = "";
			cmpDockMan.DockingManager.RemoveShowingAutoHideDockHosts();
			if(cmpDockMan.DockingManager.DockObjects["Output Window"].Visible)
				cmpDockMan.DockingManager.BringAutoHideIntoView(cmpDockMan.DockingManager.DockObjects["Output Window"]);

			ctlSBLblPanel.Text = "Validating database...";
			ctlSBPrgPanel.Value = 0;
			nErr = nWarn = 0;

			IntPtr database = new IntPtr();
			IntPtr cubdatabase = new IntPtr();
			// Validation runs on a temp copy, so the merged ICE tables never touch the user's
			// file. Attributes are set to Normal so a read-only source can still be opened for
			// writing.
			string os = System.IO.Path.GetTempFileName();
			System.IO.File.Copy(msiPath, os, true);
			System.IO.File.SetAttributes(os, System.IO.FileAttributes.Normal);
			API.MsiOpenDatabase(os, API.MSIDBOPEN_TRANSACT,
				ref database);
			API.MsiOpenDatabase(cubPath, API.MSIDBOPEN_TRANSACT,
				ref cubdatabase);
			// A nonzero result means the CUB could not be merged: both handles are closed, the
			// copy is deleted and the user is told.
			if(API.MsiDatabaseMerge(database, cubdatabase, "MergeConflict") != 0)
			{
				ctlSBLblPanel.Text = "Ready";
				ctlSBPrgPanel.Value = 0;
				this.Cursor = Cursors.Default;
				ctlOutputTextBox.Text += "Validation failed.";
				Msg.Notify(this, Application.ProductName, "Failed to merge database with validation suite.");
				API.MsiCloseHandle(database);
				API.MsiCloseHandle(cubdatabase);
				System.IO.File.Delete(os);
				return;
			}
			API.MsiCloseHandle(cubdatabase);
			// The merge is committed and the handle closed so the copy can be reopened as an
			// installer package.
			API.MsiDatabaseCommit(database);
			API.MsiCloseHandle(database);
			IntPtr hInstall = new IntPtr();
			IntPtr none = new IntPtr(0);
			API.MsiSetInternalUI(API.INSTALLUILEVEL_NONE,
				ref none);
			// Routes installer messages to UIHandler. The old handler is kept so it can be
			// restored after the run.
			NETXP.Win32.API.InstallUIHandler handler = new NETXP.Win32.API.InstallUIHandler(UIHandler);
			API.InstallUIHandler old
				= NETXP.Win32.API.MsiSetExternalUI(handler, 8
				, IntPtr.Zero);
			API.MsiOpenDatabase(os, API.MSIDBOPEN_TRANSACT,
				ref database);
			string handleKey = "#";
			// The package is opened from the database handle, written as "#" followed by the
			// handle number.
			API.MsiOpenPackage(handleKey + database.ToInt32(), ref hInstall);
			// Runs the _ICESequence; each ICE result arrives through UIHandler.
			if(API.MsiSequence(hInstall, "_ICESequence", 0) != 0)
				Msg.Notify(this, Application.ProductName, "Validation failed.");
			// Keeps the delegate alive until the sequence ends, because native code holds a
			// pointer to it.
			System.GC.KeepAlive(handler);
			API.MsiCloseHandle(hInstall);
			API.MsiDatabaseCommit(database);
			API.MsiCloseHandle(database);
			// The old handler and the default UI level are restored before the temp copy is
			// deleted.
			API.MsiSetExternalUI(old, 0, IntPtr.Zero);
			API.MsiSetInternalUI(API.INSTALLUILEVEL_DEFAULT,
				ref none);
			System.IO.File.Delete(os);
			ctlSBLblPanel.Text = "Ready";
			ctlSBPrgPanel.Value = 0;
			this.Cursor = Cursors.Default;
			System.Windows.Forms.TextBox txt = ctlOutputTextBox;
			// The summary line doesn't start with Warning: or Error:, so PopulateTasks skips it.
			txt.Text += "Validation completed with " + nErr.ToString() + " error(s) and "
				+ nWarn.ToString() + " warning(s).";
			this.PopulateTasks();
		}

		/// <summary>
		/// Validates the current project
		/// </summary>
		/// <param name="cubFile">The CUB file to load</param>
		/// <param name="dataSetName">The data set name in which the project resides</param>
		private void ValidateThis(string cubFile, string dataSetName)
		{
			string file = null;
			// With no project open, the user picks any database file to validate.
			if(project == null)
			{
				if(cmpOpenDlgMSI.ShowDialog(this) == DialogResult.OK)
					file = cmpOpenDlgMSI.FileName;
			}
			else
			{
				// A null dataSetName (custom CUB) accepts every project type; otherwise the
				// project's DataSetName must match.
				if(dataSetName != null
					&& !project.DataSetName.Equals(dataSetName))
				{
					Msg.Notify(this, Application.ProductName, "You cannot validate this type of project.");
					return;
				}
				// Validates the build output of the default configuration, so the project has to
				// be built first.
				IBuildSystem build = this.FindProjectFormat(project).CreateBuildSystem();
				build.Project = project;
				file = build.GetOutputFile(build.GetDefaultConfig());
			}
			if(file != null)
			{
				if(System.IO.File.Exists(file))
					MSIValidate(file, cubFile);
				else
					Msg.Notify(this, Application.ProductName, "Could not find a file to validate.");
			}
			else
				Msg.Notify(this, Application.ProductName, "Could not find a file to validate.");
		}
		#endregion

		#region Validation checking

		/// <summary>
		/// Validate MSI database
		/// </summary>
		private void cmpCMToolsValidateMSI_Click(object sender, System.EventArgs e)
		{
			// Each validation entry passes its CUB from Installer\Validation and the project type
			// it applies to; merge module validation needs an MSM4Data project.
			ValidateThis(Application.StartupPath + @"\Installer\Validation\darice.cub", "MSI4Data");
		}

		/// <summary>
		/// Validate Windows 2000 logo
		/// </summary>
		private void cmpCMToolsValidateLogo_Click(object sender, System.EventArgs e)
		{
			ValidateThis(Application.StartupPath + @"\Installer\Validation\logo.cub", "MSI4Data");		
		}

		/// <summary>
		/// Validate mergemod
		/// </summary>
		private void cmpCMToolsValidateMM_Click(object sender, System.EventArgs e)
		{
			ValidateThis(Application.StartupPath + @"\Installer\Validation\mergemod.cub", "MSM4Data");		
		}

		/// <summary>
		/// Validate custom CUB
		/// </summary>
		private void cmpCMToolsValidateCustom_Click(object sender, System.EventArgs e)
		{
			if(cmpOpenDlgCUB.ShowDialog(this) == DialogResult.OK)
			{
				ValidateThis(cmpOpenDlgCUB.FileName, null);
			}		
		}

		/// <summary>
		/// Validate Windows XP
		/// </summary>
		private void cmpCMToolsValidateXPLogo_Click(object sender, System.EventArgs e)
		{
			ValidateThis(Application.StartupPath + @"\Installer\Validation\xplogo.cub", "MSI4Data");		
		}

		/// <summary>
		/// Changes output window
		/// </summary>
		private void ctlCBOutput_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Mono raises this with no selection when a format removes the selected page on detach.
			if (ctlCBOutput.SelectedItem == null) return;
			// Each output page keeps its text in <temp>\<page name>.txt, so switching pages
			// reloads that page's text, or empties the box if there is no file.
			string tempfile = System.IO.Path.GetTempPath() + ctlCBOutput.SelectedItem.ToString() + ".txt";
			if(System.IO.File.Exists(tempfile))
			{
				System.IO.StreamReader sr = new System.IO.StreamReader(tempfile);
				ctlOutputTextBox.Text = sr.ReadToEnd();
				sr.Close();
			}
			else
				ctlOutputTextBox.Text = "";
		}

		/// <summary>
		/// Save output to disk
		/// </summary>
		private void ctlBtnSave_Click(object sender, System.EventArgs e)
		{
			if(cmpSaveDlgLog.ShowDialog(this) == DialogResult.OK)
			{
				string tempfile = System.IO.Path.GetTempPath() + ctlCBOutput.SelectedItem.ToString() + ".txt";
				try
				{
					// If the page has no temp file yet, the copy fails, and an empty file is
					// created at the chosen path.
					System.IO.File.Copy(tempfile, cmpSaveDlgLog.FileName, true);
				}
				catch(Exception)
				{
					System.IO.File.CreateText(cmpSaveDlgLog.FileName).Close();
				}
			}
		}

		/// <summary>
		/// Copy output to disk
		/// </summary>
		private void ctlOutputTextBox_TextChanged(object sender, System.EventArgs e)
		{
			// Every text change rewrites the selected page's temp file, which is how switching
			// pages and saving the output get their text.
			string tempfile = System.IO.Path.GetTempPath() + ctlCBOutput.SelectedItem.ToString() + ".txt";
			try
			{
				System.IO.StreamWriter sw = new System.IO.StreamWriter(tempfile, false);
				sw.Write(ctlOutputTextBox.Text);
				sw.Close();
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Start Transform Wizard
		/// </summary>
		private void cmpCMToolsTransform_Click(object sender, EventArgs e)
		{
			TransformWiz frm = new TransformWiz();
			frm.MainForm = this;
			frm.ShowDialog(this);
		}

		/// <summary>
		/// Open the build folder
		/// </summary>
		private void cmpCMToolsbuildfolder_Click(object sender, System.EventArgs e)
		{
			if(project != null)
			{
				IBuildSystem build = this.FindProjectFormat(project).CreateBuildSystem();
				build.Project = project;
				string outputpath = build.GetOutputPath(build.GetDefaultConfig());
				if(outputpath != null)
				{
					// Removes the last character of the output path, the trailing separator,
					// before the folder check: "C:\Out\" becomes "C:\Out".
					outputpath = outputpath.Remove(outputpath.Length-1, 1);
					if(System.IO.Directory.Exists(outputpath))
						System.Diagnostics.Process.Start(outputpath);
					else
						Msg.Notify(this, Application.ProductName, "Could not find the build folder. Build the project and then try again.");					
				}
				else
					Msg.Notify(this, Application.ProductName, "Could not open the build folder. This feature is unsupported for this type of project.");
			}
		}

		/// <summary>
		/// Browse redistibutable folder
		/// </summary>
		private void cmpCMToolsbrowseredist_Click(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process.Start(Application.StartupPath + "\\Redist");
		}

		/// <summary>
		/// Visit product website
		/// </summary>
		private void cmpCMHelpWebsite_Click(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process.Start("http://www.vendor.example/oblenix");
		}

		/// <summary>
		/// Start MSIDiff
		/// </summary>
		private void cmpCMToolsMsidiff_Click(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process.Start(Path.Combine(Application.StartupPath, "MSIDiff.exe"));			
		}

		/// <summary>
		/// Settings
		/// </summary>
		private void cmpCMToolsSettings_Click(object sender, System.EventArgs e)
		{
			Settings frm = new Settings();
			frm.MainForm = this;
			frm.ShowDialog(this);
		}

		/// <summary>
		/// Autosave
		/// </summary>
		private void cmpAutoSaveTimer_Tick(object sender, System.EventArgs e)
		{
			// The timer ticks every 60 000 ms, so the counter counts minutes, but only while
			// autosave is on and a project is open. With AutoSaveMinutes = 5, the fifth such tick
			// writes the file.
			if(settings.AutoSave
				&& project != null)
			{
				minutesSinceLastAutosave++;
				if(minutesSinceLastAutosave >= settings.AutoSaveMinutes)
				{
					Cursor prevcursor = this.Cursor;
					this.Cursor = Cursors.WaitCursor;
					// Name and Path are stored as extended properties so MainForm_Load can list
					// the file; they are removed afterwards so they never end up in the real
					// project file.
					project.ExtendedProperties.Clear();
					project.ExtendedProperties.Add("Name", fileTitle);
					project.ExtendedProperties.Add("Path", filePath);
					// Named after the project's hash code, the same name DeactivateProject
					// deletes. Autosave leaves the dirty flag alone.
					project.WriteXml(System.IO.Path.GetTempPath()
						+ project.GetHashCode() + ".autosave"
						, XmlWriteMode.WriteSchema);
					project.ExtendedProperties.Clear();
					this.Cursor = prevcursor;
					minutesSinceLastAutosave = 0;
				}
			}
		}

		/// <summary>
		/// Handle DragEnter
		/// </summary>
		private void MainForm_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Only file drops are accepted.
			if(e.Data.GetDataPresent(DataFormats.FileDrop))
				e.Effect = DragDropEffects.Move;
			else
				e.Effect = DragDropEffects.None;
		}

		/// <summary>
		/// Handle DragDrop
		/// </summary>
		private void MainForm_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if(e.Data.GetDataPresent(DataFormats.FileDrop)) 
			{
				object data = e.Data.GetData(DataFormats.FileDrop);
				string[] list = (string[]) data;
				// Only the first dropped file is opened, and only if it exists.
				if(list != null && list.Length > 0 && System.IO.File.Exists(list[0]))
				{
					this.OpenProject(list[0]);
				}
			}		
		}

		/// <summary>
		/// Starts the help center
		/// </summary>
		private void cmpCMHelpContents_Click(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process.Start(Application.StartupPath + "\\Help.chm");
		}

		/// <summary>
		/// Opens MSDN help when double clicking a task
		/// </summary>
		private void ctlTaskList_ItemActivate(object sender, System.EventArgs e)
		{
			// Opens the link that PopulateTasks stored in the fourth column; rows without one do
			// nothing.
			if(ctlTaskList.SelectedItems != null && ctlTaskList.SelectedItems.Count > 0
				&& ctlTaskList.SelectedItems[0].SubItems.Count > 3)
				System.Diagnostics.Process.Start(ctlTaskList.SelectedItems[0].SubItems[3].Text);
		}

		/// <summary>
		/// Check for updates
		/// </summary>
		private void cmpCMOnlineUpdate_Click(object sender, System.EventArgs e)
		{
			// Starts the updater with its update address and a fixed identifier as arguments,
			// without waiting for it.
			ProcessStartInfo psi = new ProcessStartInfo(
				Application.StartupPath + "\\Installer\\Updater\\Updater.exe"
				, "http://app.vendor.example/update.xml {DCE13E20-9C8B-43D0-AD36-0B05A68D6DC0}");
			Process.Start(psi);
		}
	}
	#endregion
}
