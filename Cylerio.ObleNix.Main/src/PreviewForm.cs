/*
 * Builds a multi-document main window with a menu bar and three toolbars in the top command bar
 * dock, a tree view and a panel that can be docked, and a status bar. InitializeComponent creates
 * every item, nests menu items into submenus and wires three click handlers. Exit closes the form,
 * File > New > Window opens an MdiChild inside this window, and File > New > Message adds a menu
 * item at run time. SetRenderer restyles the bars, the docking panes and the status bar together.
 * Its Office2003 branch edits the renderers already in place, so it depends on their current type.
 */
namespace Cylerio.ObleNix.Main
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using NETXP.Controls.Bars;
   using NETXP.Controls.Bars.CommandBarRenderers;
   using NETXP.Controls.Docking;
   using NETXP.Controls.Docking.Renderers;
   using NETXP.Components.Extenders;
   using NETXP.Components;
   using NETXP.Library;
   using System.IO;

	/// <summary>
	/// Main window with menus and toolbars held in the top command bar dock, dockable tree and
	/// panel panes, and a status bar. The status bar shows item status messages and a progress
	/// panel.
	/// </summary>
	public class PreviewForm : System.Windows.Forms.Form
	{
      /// <summary>
      /// Horizontal menu bar holding File, Edit and Help, at row 0 of the top dock with Location
      /// (0, 0).
      /// </summary>
      private CommandBar commandBar1;
      private CommandBarButtonItem commandBarItem1;
      private CommandBarButtonItem commandBarItem2;
      private CommandBarButtonItem commandBarItem3;
      private CommandBarButtonItem commandBarItem9;
      private CommandBarButtonItem commandBarItem10;
      /// <summary>
      /// Standard toolbar on row 1 at y 24. Its Views drop-down holds five radio items, of which
      /// Icons starts checked.
      /// </summary>
      private CommandBar commandBar2;
      private CommandBarButtonItem commandBarItem11;
      private CommandBarButtonItem commandBarItem12;
      private CommandBarButtonItem commandBarItem13;
      private CommandBarButtonItem commandBarItem14;
      private CommandBarSeparatorItem commandBarItem15;
      private CommandBarButtonItem commandBarItem16;
      private CommandBarButtonItem commandBarItem17;
      private CommandBarSeparatorItem commandBarItem18;
      private CommandBarButtonItem commandBarItem19;
      private CommandBarButtonItem commandBarItem20;
      private CommandBarButtonItem commandBarItem23;
      private CommandBarButtonItem commandBarItem22;
      private CommandBarButtonItem commandBarItem24;
      private CommandBarButtonItem commandBarItem25;
      /// <summary>
      /// File menu; commandBarItem38_Click appends items to its Items list while the program runs.
      /// </summary>
      private CommandBarButtonItem commandBarItem26;
      private CommandBarButtonItem commandBarItem27;
      private CommandBarButtonItem commandBarItem28;
      private CommandBarButtonItem commandBarItem29;
      private CommandBarButtonItem commandBarItem30;
      private CommandContextMenu contextMenu2;
      private CommandBarButtonItem commandBarItem31;
      private CommandBarButtonItem commandBarItem32;
      private CommandBarButtonItem commandBarItem33;
      private CommandBarSeparatorItem commandBarItem37;
      private CommandBarButtonItem commandBarItem38;
      private CommandBarButtonItem commandBarItem39;
      private CommandBarButtonItem commandBarItem40;
      private CommandBarButtonItem commandBarItem41;
      private CommandBarButtonItem commandBarItem21;
      private CommandBarButtonItem commandBarItem42;
      private CommandBarButtonItem commandBarItem43;
      private CommandBarButtonItem commandBarItem44;
      private CommandBarSeparatorItem commandBarItem45;
      private CommandBarButtonItem commandBarItem46;
      private CommandBarButtonItem commandBarItem47;
      private CommandBarButtonItem commandBarItem48;
      private CommandBarSeparatorItem commandBarItem49;
      private CommandBarButtonItem commandBarItem50;
      private CommandBarButtonItem commandBarItem51;
      private CommandBarButtonItem commandBarItem52;
      private CommandBarButtonItem commandBarItem53;
      private CommandBarButtonItem commandBarItem54;
      private CommandBarSeparatorItem commandBarItem55;
      private CommandBarButtonItem commandBarItem56;
      private CommandBarButtonItem commandBarItem57;
      private CommandBarButtonItem commandBarItem4;
      private CommandBarButtonItem commandBarItem5;
      private CommandBarButtonItem commandBarItem6;
      private CommandBarSeparatorItem commandBarItem7;
      private CommandBarButtonItem commandBarItem8;
      private CommandBarSeparatorItem commandBarItem58;
      private CommandBarButtonItem commandBarItem59;
      private CommandBarSeparatorItem commandBarItem80;
      private CommandBarButtonItem commandBarItem81;
      /// <summary>
      /// Ties the form to the four CommandBarDock edges; SetRenderer replaces or reuses its
      /// Renderer.
      /// </summary>
      private CommandBarManager commandBarManager1;
      private CommandBarDock commandBarDockLeft;
      private CommandBarDock commandBarDockRight;
      /// <summary>
      /// Holds all four command bars in three rows, 74 px tall. Row 0 is the menu bar, row 1 the
      /// standard toolbar, and row 2 the formatting bar and the address bar.
      /// </summary>
      private CommandBarDock commandBarDockTop;
      private CommandBarLabelItem commandBarLabelItem1;
      private CommandBarSeparatorItem commandBarSeparatorItem1;
      private CommandBarComboItem commandBarComboItem1;
      /// <summary>
      /// Formatting toolbar on row 2 at x 0, 357 px wide. Its Encoding drop-down starts with UTF-8
      /// checked.
      /// </summary>
      private CommandBar commandBar3;
      private CommandBarButtonItem commandBarButtonItem1;
      private CommandBarButtonItem commandBarButtonItem2;
      private CommandBarButtonItem commandBarButtonItem3;
      private CommandBarButtonItem commandBarButtonItem4;
      private CommandBarButtonItem commandBarButtonItem6;
      private CommandBarSeparatorItem commandBarSeparatorItem3;
      private CommandBarSeparatorItem commandBarSeparatorItem4;
      private CommandBarSeparatorItem commandBarSeparatorItem5;
      private CommandBarComboItem commandBarComboItem2;
      private CommandBarButtonItem commandBarButtonItem7;
      private CommandBarButtonItem commandBarButtonItem8;
      private CommandBarButtonItem commandBarButtonItem9;
      private CommandBarButtonItem commandBarButtonItem10;
      private CommandBarButtonItem commandBarButtonItem11;
      /// <summary>
      /// Address bar sharing row 2 with commandBar3; it starts at x 357, exactly where the 357-px
      /// formatting bar ends.
      /// </summary>
      private CommandBar commandBar4;
      private CommandBarComboItem commandBarComboItem3;
      private CommandBarLabelItem commandBarLabelItem2;
      private CommandBarButtonItem commandBarButtonItem12;
      /// <summary>
      /// Has three panels in order: a Spring-sized text panel, a zone panel sized to its contents,
      /// and the progress panel. It is also statusMessages1's target and the docking extender's
      /// OuterControl.
      /// </summary>
      private NETXP.Controls.Bars.StatusBar statusBar1;
      private StatusBarPanel statusBarPanel1;
      private StatusBarPanel statusBarPanel2;
      /// <summary>
      /// Range 1 to 100 with Value 50, so it starts filled (50 − 1) / (100 − 1), about 49.5 percent
      /// of the way.
      /// </summary>
      private ProgressPanel progressPanel1;
      /// <summary>
      /// Extender that keeps a status message per command item; most items are given null here.
      /// </summary>
      private StatusMessages statusMessages1;
      /// <summary>
      /// Container passed to the statusMessages1 and dockingManagerExtender1 constructors.
      /// </summary>
      private System.ComponentModel.IContainer components;
      /// <summary>
      /// Left pane 176 px wide, starting at y 74 under the top dock. Its height of 352 fills the
      /// space down to the status bar at y 426.
      /// </summary>
      private TreeView treeView1;
      /// <summary>
      /// Registers treeView1 and panel1 as dockable panes with titles, using this form as the
      /// container.
      /// </summary>
      private DockingManagerExtender dockingManagerExtender1;
      /// <summary>
      /// Right pane at x 464, which is the 632-px client width minus its own 168-px width.
      /// </summary>
      private Panel panel1;
      private CommandBarDock commandBarDockBottom;

		public PreviewForm()
		{
			// Every field is null until this runs, so SetRenderer or any handler would fail if
			// called before the constructor finishes.
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

      #region Windows Form Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PreviewForm));
         this.commandBar1 = new NETXP.Controls.Bars.CommandBar();
         this.commandBarItem1 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem3 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem20 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem37 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
         this.commandBarItem38 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem39 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem40 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem41 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem21 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem42 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem43 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem44 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem45 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
         this.commandBarItem46 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem47 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem48 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem49 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
         this.commandBarItem50 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem51 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem52 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem53 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem54 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem55 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
         this.commandBarItem56 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem57 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem9 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem33 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem4 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem5 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem6 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem7 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
         this.commandBarItem8 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem58 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
         this.commandBarItem59 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem2 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem81 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem80 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
         this.commandBarItem10 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBar2 = new NETXP.Controls.Bars.CommandBar();
         this.commandBarItem12 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem22 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem13 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem29 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem14 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem15 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
         this.commandBarItem16 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem17 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem18 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
         this.commandBarLabelItem1 = new NETXP.Controls.Bars.CommandBarLabelItem();
         this.commandBarItem19 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem24 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem25 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem26 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem27 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem28 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarSeparatorItem1 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
         this.commandBarComboItem1 = new NETXP.Controls.Bars.CommandBarComboItem();
         this.commandBarItem23 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem11 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem30 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem31 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarItem32 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.contextMenu2 = new NETXP.Controls.Bars.CommandContextMenu();
         this.commandBarManager1 = new NETXP.Controls.Bars.CommandBarManager();
         this.commandBarDockBottom = new NETXP.Controls.Bars.CommandBarDock();
         this.commandBarDockLeft = new NETXP.Controls.Bars.CommandBarDock();
         this.commandBarDockRight = new NETXP.Controls.Bars.CommandBarDock();
         this.commandBarDockTop = new NETXP.Controls.Bars.CommandBarDock();
         this.commandBar4 = new NETXP.Controls.Bars.CommandBar();
         this.commandBarLabelItem2 = new NETXP.Controls.Bars.CommandBarLabelItem();
         this.commandBarComboItem3 = new NETXP.Controls.Bars.CommandBarComboItem();
         this.commandBarButtonItem12 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBar3 = new NETXP.Controls.Bars.CommandBar();
         this.commandBarButtonItem1 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarButtonItem2 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarButtonItem3 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarSeparatorItem4 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
         this.commandBarButtonItem4 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarButtonItem7 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarButtonItem8 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarButtonItem9 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarSeparatorItem3 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
         this.commandBarButtonItem6 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarButtonItem10 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.commandBarSeparatorItem5 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
         this.commandBarComboItem2 = new NETXP.Controls.Bars.CommandBarComboItem();
         this.commandBarButtonItem11 = new NETXP.Controls.Bars.CommandBarButtonItem();
         this.statusBar1 = new NETXP.Controls.Bars.StatusBar();
         this.statusBarPanel1 = new System.Windows.Forms.StatusBarPanel();
         this.statusBarPanel2 = new System.Windows.Forms.StatusBarPanel();
         this.progressPanel1 = new NETXP.Controls.Bars.ProgressPanel();
         this.statusMessages1 = new NETXP.Components.Extenders.StatusMessages(this.components);
         this.treeView1 = new System.Windows.Forms.TreeView();
         this.dockingManagerExtender1 = new NETXP.Controls.Docking.DockingManagerExtender(this.components);
         this.panel1 = new System.Windows.Forms.Panel();
         ((System.ComponentModel.ISupportInitialize)(this.commandBar1)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.commandBar2)).BeginInit();
         ((System.Windows.Forms.Control)(this.commandBarDockTop)).SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.commandBar4)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.commandBar3)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.progressPanel1)).BeginInit();
         this.SuspendLayout();
         // 
         // commandBar1
         // 
         this.commandBar1.AllowClose = false;
         this.commandBar1.BackColor = System.Drawing.Color.Transparent;
         this.commandBar1.Cursor = System.Windows.Forms.Cursors.Default;
         this.commandBar1.CustomizeText = "&Customize Toolbar...";
         this.commandBar1.FullRow = true;
         this.commandBar1.ID = 2976;
         this.commandBar1.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
                                                                                      this.commandBarItem1,
                                                                                      this.commandBarItem33,
                                                                                      this.commandBarItem2});
         this.commandBar1.Location = new System.Drawing.Point(0, 0);
         this.commandBar1.Margins.Bottom = 1;
         this.commandBar1.Margins.Left = 1;
         this.commandBar1.Margins.Right = 1;
         this.commandBar1.Margins.Top = 1;
         this.commandBar1.MdiContainer = this;
         this.commandBar1.Name = "commandBar1";
         this.commandBar1.Size = new System.Drawing.Size(632, 24);
         this.commandBar1.Style = NETXP.Controls.Bars.CommandBarStyle.MenuHorizontal;
         this.commandBar1.TabIndex = 3;
         this.commandBar1.TabStop = false;
         this.commandBar1.Text = "Menu Bar";
         // 
         // commandBarItem1
         // 
         this.commandBarItem1.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
                                                                                          this.commandBarItem3,
                                                                                          this.commandBarItem21,
                                                                                          this.commandBarItem42,
                                                                                          this.commandBarItem43,
                                                                                          this.commandBarItem44,
                                                                                          this.commandBarItem45,
                                                                                          this.commandBarItem46,
                                                                                          this.commandBarItem47,
                                                                                          this.commandBarItem48,
                                                                                          this.commandBarItem49,
                                                                                          this.commandBarItem50,
                                                                                          this.commandBarItem54,
                                                                                          this.commandBarItem55,
                                                                                          this.commandBarItem56,
                                                                                          this.commandBarItem57,
                                                                                          this.commandBarItem9});
         this.statusMessages1.SetStatusMessage(this.commandBarItem1, "Contains commands for working with the selected items.");
         this.commandBarItem1.Text = "&File";
         // 
         // commandBarItem3
         // 
         this.commandBarItem3.Image = ((System.Drawing.Image)(resources.GetObject("commandBarItem3.Image")));
         this.commandBarItem3.Infrequent = true;
         this.commandBarItem3.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
                                                                                         this.commandBarItem20,
                                                                                         this.commandBarItem37,
                                                                                         this.commandBarItem38,
                                                                                         this.commandBarItem39,
                                                                                         this.commandBarItem40,
                                                                                         this.commandBarItem41});
         this.statusMessages1.SetStatusMessage(this.commandBarItem3, "Opens a new document.");
         this.commandBarItem3.Text = "&New";
         // 
         // commandBarItem20
         // 
         this.commandBarItem20.Image = ((System.Drawing.Image)(resources.GetObject("commandBarItem20.Image")));
         this.commandBarItem20.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
         this.statusMessages1.SetStatusMessage(this.commandBarItem20, "Opens a new window.");
         this.commandBarItem20.Text = "&Window";
         this.commandBarItem20.Click += new System.EventHandler(this.commandBarItem20_Click);
         // 
         // commandBarItem38
         // 
         this.commandBarItem38.Image = ((System.Drawing.Image)(resources.GetObject("commandBarItem38.Image")));
         this.statusMessages1.SetStatusMessage(this.commandBarItem38, "Creates a new mail message.");
         this.commandBarItem38.Text = "&Message";
         this.commandBarItem38.Click += new System.EventHandler(this.commandBarItem38_Click);
         // 
         // commandBarItem39
         // 
         this.commandBarItem39.Image = ((System.Drawing.Image)(resources.GetObject("commandBarItem39.Image")));
         this.statusMessages1.SetStatusMessage(this.commandBarItem39, "Post a new article.");
         this.commandBarItem39.Text = "&Post";
         // 
         // commandBarItem40
         // 
         this.commandBarItem40.Image = ((System.Drawing.Image)(resources.GetObject("commandBarItem40.Image")));
         this.statusMessages1.SetStatusMessage(this.commandBarItem40, "Create a new contact.");
         this.commandBarItem40.Text = "&Contact";
         // 
         // commandBarItem41
         // 
         this.commandBarItem41.Image = ((System.Drawing.Image)(resources.GetObject("commandBarItem41.Image")));
         this.statusMessages1.SetStatusMessage(this.commandBarItem41, "Make a new call.");
         this.commandBarItem41.Text = "&Internet Call";
         // 
         // commandBarItem21
         // 
         this.commandBarItem21.Image = ((System.Drawing.Image)(resources.GetObject("commandBarItem21.Image")));
         this.commandBarItem21.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
         this.statusMessages1.SetStatusMessage(this.commandBarItem21, null);
         this.commandBarItem21.Text = "&Open...";
         // 
         // commandBarItem42
         // 
         this.commandBarItem42.Enabled = false;
         this.commandBarItem42.Infrequent = true;
         this.statusMessages1.SetStatusMessage(this.commandBarItem42, null);
         this.commandBarItem42.Text = "&Edit";
         // 
         // commandBarItem43
         // 
         this.commandBarItem43.Enabled = false;
         this.commandBarItem43.Image = ((System.Drawing.Image)(resources.GetObject("commandBarItem43.Image")));
         this.commandBarItem43.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
         this.statusMessages1.SetStatusMessage(this.commandBarItem43, null);
         this.commandBarItem43.Text = "&Save";
         // 
         // commandBarItem44
         // 
         this.commandBarItem44.Infrequent = true;
         this.statusMessages1.SetStatusMessage(this.commandBarItem44, null);
         this.commandBarItem44.Text = "Save &As...";
         // 
         // commandBarItem45
         // 
         this.commandBarItem45.Infrequent = true;
         // 
         // commandBarItem46
         // 
         this.commandBarItem46.Infrequent = true;
         this.statusMessages1.SetStatusMessage(this.commandBarItem46, null);
         this.commandBarItem46.Text = "Page Set&up...";
         // 
         // commandBarItem47
         // 
         this.commandBarItem47.Image = ((System.Drawing.Image)(resources.GetObject("commandBarItem47.Image")));
         this.commandBarItem47.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
         this.statusMessages1.SetStatusMessage(this.commandBarItem47, null);
         this.commandBarItem47.Text = "&Print...";
         // 
         // commandBarItem48
         // 
         this.commandBarItem48.Image = ((System.Drawing.Image)(resources.GetObject("commandBarItem48.Image")));
         this.statusMessages1.SetStatusMessage(this.commandBarItem48, null);
         this.commandBarItem48.Text = "Print Pre&view...";
         // 
         // commandBarItem50
         // 
         this.commandBarItem50.Image = ((System.Drawing.Image)(resources.GetObject("commandBarItem50.Image")));
         this.commandBarItem50.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
                                                                                           this.commandBarItem51,
                                                                                           this.commandBarItem52,
                                                                                           this.commandBarItem53});
         this.statusMessages1.SetStatusMessage(this.commandBarItem50, null);
         this.commandBarItem50.Text = "S&end";
         // 
         // commandBarItem51
         // 
         this.commandBarItem51.Image = ((System.Drawing.Image)(resources.GetObject("commandBarItem51.Image")));
         this.statusMessages1.SetStatusMessage(this.commandBarItem51, null);
         this.commandBarItem51.Text = "&Page by E-mail...";
         // 
         // commandBarItem52
         // 
         this.statusMessages1.SetStatusMessage(this.commandBarItem52, null);
         this.commandBarItem52.Text = "&Link by E-mail...";
         // 
         // commandBarItem53
         // 
         this.statusMessages1.SetStatusMessage(this.commandBarItem53, null);
         this.commandBarItem53.Text = "&Shortcut to Desktop";
         // 
         // commandBarItem54
         // 
         this.commandBarItem54.Image = ((System.Drawing.Image)(resources.GetObject("commandBarItem54.Image")));
         this.commandBarItem54.Infrequent = true;
         this.statusMessages1.SetStatusMessage(this.commandBarItem54, null);
         this.commandBarItem54.Text = "&Import and Export...";
         // 
         // commandBarItem56
         // 
         this.commandBarItem56.Image = ((System.Drawing.Image)(resources.GetObject("commandBarItem56.Image")));
         this.statusMessages1.SetStatusMessage(this.commandBarItem56, null);
         this.commandBarItem56.Text = "P&roperties";
         // 
         // commandBarItem57
         // 
         this.commandBarItem57.Image = ((System.Drawing.Image)(resources.GetObject("commandBarItem57.Image")));
         this.statusMessages1.SetStatusMessage(this.commandBarItem57, null);
         this.commandBarItem57.Text = "&Work Offline";
         // 
         // commandBarItem9
         // 
         this.commandBarItem9.Image = ((System.Drawing.Image)(resources.GetObject("commandBarItem9.Image")));
         this.statusMessages1.SetStatusMessage(this.commandBarItem9, null);
         this.commandBarItem9.Text = "E&xit";
         this.commandBarItem9.Click += new System.EventHandler(this.commandBarItem9_Click);
         // 
         // commandBarItem33
         // 
         this.commandBarItem33.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
                                                                                          this.commandBarItem4,
                                                                                          this.commandBarItem5,
                                                                                          this.commandBarItem6,
                                                                                          this.commandBarItem7,
                                                                                          this.commandBarItem8,
                                                                                          this.commandBarItem58,
                                                                                          this.commandBarItem59});
         this.statusMessages1.SetStatusMessage(this.commandBarItem33, null);
         this.commandBarItem33.Text = "&Edit";
         // 
         // commandBarItem4
         // 
         this.commandBarItem4.Enabled = false;
         this.commandBarItem4.Image = ((System.Drawing.Image)(resources.GetObject("commandBarItem4.Image")));
         this.commandBarItem4.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
         this.statusMessages1.SetStatusMessage(this.commandBarItem4, null);
         this.commandBarItem4.Text = "Cu&t";
         // 
         // commandBarItem5
         // 
         this.commandBarItem5.Enabled = false;
         this.commandBarItem5.Image = ((System.Drawing.Image)(resources.GetObject("commandBarItem5.Image")));
         this.commandBarItem5.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
         this.statusMessages1.SetStatusMessage(this.commandBarItem5, null);
         this.commandBarItem5.Text = "&Copy";
         // 
         // commandBarItem6
         // 
         this.commandBarItem6.Enabled = false;
         this.commandBarItem6.Image = ((System.Drawing.Image)(resources.GetObject("commandBarItem6.Image")));
         this.commandBarItem6.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
         this.statusMessages1.SetStatusMessage(this.commandBarItem6, null);
         this.commandBarItem6.Text = "&Paste";
         // 
         // commandBarItem8
         // 
         this.commandBarItem8.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
         this.statusMessages1.SetStatusMessage(this.commandBarItem8, null);
         this.commandBarItem8.Text = "Select &All";
         // 
         // commandBarItem59
         // 
         this.commandBarItem59.Image = ((System.Drawing.Image)(resources.GetObject("commandBarItem59.Image")));
         this.commandBarItem59.Shortcut = System.Windows.Forms.Shortcut.CtrlF;
         this.statusMessages1.SetStatusMessage(this.commandBarItem59, null);
         this.commandBarItem59.Text = "&Find (on This Page)...";
         // 
         // commandBarItem2
         // 
         this.commandBarItem2.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
                                                                                          this.commandBarItem81,
                                                                                          this.commandBarItem80,
                                                                                          this.commandBarItem10});
         this.statusMessages1.SetStatusMessage(this.commandBarItem2, null);
         this.commandBarItem2.Text = "&Help";
         // 
         // commandBarItem81
         // 
         this.commandBarItem81.Image = ((System.Drawing.Image)(resources.GetObject("commandBarItem81.Image")));
         this.commandBarItem81.Shortcut = System.Windows.Forms.Shortcut.F1;
         this.statusMessages1.SetStatusMessage(this.commandBarItem81, null);
         this.commandBarItem81.Text = "&Contents";
         // 
         // commandBarItem10
         // 
         this.commandBarItem10.Image = ((System.Drawing.Image)(resources.GetObject("commandBarItem10.Image")));
         this.commandBarItem10.Shortcut = System.Windows.Forms.Shortcut.CtrlF1;
         this.statusMessages1.SetStatusMessage(this.commandBarItem10, null);
         this.commandBarItem10.Text = "&About";
         // 
         // commandBar2
         // 
         this.commandBar2.BackColor = System.Drawing.Color.Transparent;
         this.commandBar2.Cursor = System.Windows.Forms.Cursors.Default;
         this.commandBar2.CustomizeText = "&Customize Toolbar...";
         this.commandBar2.ID = 2784;
         this.commandBar2.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
                                                                                      this.commandBarItem12,
                                                                                      this.commandBarItem13,
                                                                                      this.commandBarItem14,
                                                                                      this.commandBarItem15,
                                                                                      this.commandBarItem16,
                                                                                      this.commandBarItem17,
                                                                                      this.commandBarItem18,
                                                                                      this.commandBarLabelItem1,
                                                                                      this.commandBarItem19,
                                                                                      this.commandBarSeparatorItem1,
                                                                                      this.commandBarComboItem1});
         this.commandBar2.Location = new System.Drawing.Point(0, 24);
         this.commandBar2.Margins.Bottom = 1;
         this.commandBar2.Margins.Left = 1;
         this.commandBar2.Margins.Right = 1;
         this.commandBar2.Margins.Top = 1;
         this.commandBar2.Name = "commandBar2";
         this.commandBar2.RowNumber = 1;
         this.commandBar2.Size = new System.Drawing.Size(432, 25);
         this.commandBar2.TabIndex = 3;
         this.commandBar2.TabStop = false;
         this.commandBar2.Text = "Standard Toolbar";
         // 
         // commandBarItem12
         // 
         this.commandBarItem12.HotImage = ((System.Drawing.Image)(resources.GetObject("commandBarItem12.HotImage")));
         this.commandBarItem12.Image = ((System.Drawing.Image)(resources.GetObject("commandBarItem12.Image")));
         this.commandBarItem12.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
                                                                                          this.commandBarItem22});
         this.commandBarItem12.ShowText = true;
         this.statusMessages1.SetStatusMessage(this.commandBarItem12, null);
         this.commandBarItem12.Text = "Back";
         // 
         // commandBarItem22
         // 
         this.commandBarItem22.Image = ((System.Drawing.Image)(resources.GetObject("commandBarItem22.Image")));
         this.statusMessages1.SetStatusMessage(this.commandBarItem22, null);
         this.commandBarItem22.Text = "Desktop";
         // 
         // commandBarItem13
         // 
         this.commandBarItem13.Enabled = false;
         this.commandBarItem13.HotImage = ((System.Drawing.Image)(resources.GetObject("commandBarItem13.HotImage")));
         this.commandBarItem13.Image = ((System.Drawing.Image)(resources.GetObject("commandBarItem13.Image")));
         this.commandBarItem13.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
                                                                                          this.commandBarItem29});
         this.statusMessages1.SetStatusMessage(this.commandBarItem13, null);
         this.commandBarItem13.Text = "Forward";
         // 
         // commandBarItem29
         // 
         this.commandBarItem29.HotImage = ((System.Drawing.Image)(resources.GetObject("commandBarItem29.HotImage")));
         this.commandBarItem29.Image = ((System.Drawing.Image)(resources.GetObject("commandBarItem29.Image")));
         this.statusMessages1.SetStatusMessage(this.commandBarItem29, null);
         this.commandBarItem29.Text = "Windows &Update";
         // 
         // commandBarItem14
         // 
         this.commandBarItem14.HotImage = ((System.Drawing.Image)(resources.GetObject("commandBarItem14.HotImage")));
         this.commandBarItem14.Image = ((System.Drawing.Image)(resources.GetObject("commandBarItem14.Image")));
         this.statusMessages1.SetStatusMessage(this.commandBarItem14, null);
         this.commandBarItem14.Text = "Up One Level";
         // 
         // commandBarItem16
         // 
         this.commandBarItem16.HotImage = ((System.Drawing.Image)(resources.GetObject("commandBarItem16.HotImage")));
         this.commandBarItem16.Image = ((System.Drawing.Image)(resources.GetObject("commandBarItem16.Image")));
         this.commandBarItem16.ShowText = true;
         this.statusMessages1.SetStatusMessage(this.commandBarItem16, null);
         this.commandBarItem16.Text = "Search";
         // 
         // commandBarItem17
         // 
         this.commandBarItem17.HotImage = ((System.Drawing.Image)(resources.GetObject("commandBarItem17.HotImage")));
         this.commandBarItem17.Image = ((System.Drawing.Image)(resources.GetObject("commandBarItem17.Image")));
         this.commandBarItem17.ShowText = true;
         this.statusMessages1.SetStatusMessage(this.commandBarItem17, null);
         this.commandBarItem17.Text = "Folders";
         // 
         // commandBarLabelItem1
         // 
         this.commandBarLabelItem1.Text = "Test";
         // 
         // commandBarItem19
         // 
         this.commandBarItem19.HotImage = ((System.Drawing.Image)(resources.GetObject("commandBarItem19.HotImage")));
         this.commandBarItem19.Image = ((System.Drawing.Image)(resources.GetObject("commandBarItem19.Image")));
         this.commandBarItem19.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
                                                                                          this.commandBarItem24,
                                                                                          this.commandBarItem25,
                                                                                          this.commandBarItem26,
                                                                                          this.commandBarItem27,
                                                                                          this.commandBarItem28});
         this.statusMessages1.SetStatusMessage(this.commandBarItem19, null);
         this.commandBarItem19.Style = NETXP.Controls.Bars.ButtonItemStyle.DropDown;
         this.commandBarItem19.Text = "Views";
         // 
         // commandBarItem24
         // 
         this.commandBarItem24.CheckType = NETXP.Controls.Bars.ButtonItemCheckType.RadioButton;
         this.statusMessages1.SetStatusMessage(this.commandBarItem24, null);
         this.commandBarItem24.Text = "Thumbnails";
         // 
         // commandBarItem25
         // 
         this.commandBarItem25.CheckType = NETXP.Controls.Bars.ButtonItemCheckType.RadioButton;
         this.statusMessages1.SetStatusMessage(this.commandBarItem25, null);
         this.commandBarItem25.Text = "Tiles";
         // 
         // commandBarItem26
         // 
         this.commandBarItem26.Checked = true;
         this.commandBarItem26.CheckType = NETXP.Controls.Bars.ButtonItemCheckType.RadioButton;
         this.statusMessages1.SetStatusMessage(this.commandBarItem26, null);
         this.commandBarItem26.Text = "Icons";
         // 
         // commandBarItem27
         // 
         this.commandBarItem27.CheckType = NETXP.Controls.Bars.ButtonItemCheckType.RadioButton;
         this.statusMessages1.SetStatusMessage(this.commandBarItem27, null);
         this.commandBarItem27.Text = "List";
         // 
         // commandBarItem28
         // 
         this.commandBarItem28.CheckType = NETXP.Controls.Bars.ButtonItemCheckType.RadioButton;
         this.statusMessages1.SetStatusMessage(this.commandBarItem28, null);
         this.commandBarItem28.Text = "Details";
         // 
         // commandBarComboItem1
         // 
         this.commandBarComboItem1.ComboText = "test";
         this.commandBarComboItem1.Items.AddRange(new object[] {
                                                                  "def",
                                                                  "ghi",
                                                                  "aaaaa"});
         this.commandBarComboItem1.Text = "Combo Box";
         this.commandBarComboItem1.Width = 80;
         // 
         // commandBarItem23
         // 
         this.commandBarItem23.Image = ((System.Drawing.Image)(resources.GetObject("commandBarItem23.Image")));
         this.commandBarItem23.ShowText = true;
         this.statusMessages1.SetStatusMessage(this.commandBarItem23, null);
         this.commandBarItem23.Text = "Go";
         // 
         // commandBarItem11
         // 
         this.statusMessages1.SetStatusMessage(this.commandBarItem11, null);
         this.commandBarItem11.Text = null;
         // 
         // commandBarItem30
         // 
         this.statusMessages1.SetStatusMessage(this.commandBarItem30, null);
         this.commandBarItem30.Text = null;
         // 
         // commandBarItem31
         // 
         this.commandBarItem31.Image = ((System.Drawing.Image)(resources.GetObject("commandBarItem31.Image")));
         this.statusMessages1.SetStatusMessage(this.commandBarItem31, null);
         this.commandBarItem31.Text = "Dock Form &1";
         // 
         // commandBarItem32
         // 
         this.commandBarItem32.Image = ((System.Drawing.Image)(resources.GetObject("commandBarItem32.Image")));
         this.statusMessages1.SetStatusMessage(this.commandBarItem32, null);
         this.commandBarItem32.Text = "Dock Form &2";
         // 
         // contextMenu2
         // 
         this.contextMenu2.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
                                                                                       this.commandBarItem31,
                                                                                       this.commandBarItem32});
         // 
         // commandBarManager1
         // 
         this.commandBarManager1.BottomDock = this.commandBarDockBottom;
         this.commandBarManager1.Form = this;
         this.commandBarManager1.LeftDock = this.commandBarDockLeft;
         this.commandBarManager1.RightDock = this.commandBarDockRight;
         this.commandBarManager1.TopDock = this.commandBarDockTop;
         // 
         // commandBarDockBottom
         // 
         this.commandBarDockBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
         this.dockingManagerExtender1.SetFullTitle(this.commandBarDockBottom, "commandBarDockBottom");
         this.commandBarDockBottom.Location = new System.Drawing.Point(0, 426);
         this.commandBarDockBottom.Manager = this.commandBarManager1;
         this.commandBarDockBottom.Name = "commandBarDockBottom";
         this.commandBarDockBottom.Size = new System.Drawing.Size(632, 0);
         this.commandBarDockBottom.TabIndex = 3;
         this.commandBarDockBottom.Text = "CommandBarDock";
         this.dockingManagerExtender1.SetTitle(this.commandBarDockBottom, "commandBarDockBottom");
         // 
         // commandBarDockLeft
         // 
         this.commandBarDockLeft.Dock = System.Windows.Forms.DockStyle.Left;
         this.dockingManagerExtender1.SetFullTitle(this.commandBarDockLeft, "commandBarDockLeft");
         this.commandBarDockLeft.Location = new System.Drawing.Point(0, 74);
         this.commandBarDockLeft.Manager = this.commandBarManager1;
         this.commandBarDockLeft.Name = "commandBarDockLeft";
         this.commandBarDockLeft.Size = new System.Drawing.Size(0, 352);
         this.commandBarDockLeft.TabIndex = 0;
         this.commandBarDockLeft.Text = "CommandBarDock";
         this.dockingManagerExtender1.SetTitle(this.commandBarDockLeft, "commandBarDockLeft");
         // 
         // commandBarDockRight
         // 
         this.commandBarDockRight.Dock = System.Windows.Forms.DockStyle.Right;
         this.dockingManagerExtender1.SetFullTitle(this.commandBarDockRight, "commandBarDockRight");
         this.commandBarDockRight.Location = new System.Drawing.Point(632, 74);
         this.commandBarDockRight.Manager = this.commandBarManager1;
         this.commandBarDockRight.Name = "commandBarDockRight";
         this.commandBarDockRight.Size = new System.Drawing.Size(0, 352);
         this.commandBarDockRight.TabIndex = 1;
         this.commandBarDockRight.Text = "CommandBarDock";
         this.dockingManagerExtender1.SetTitle(this.commandBarDockRight, "commandBarDockRight");
         // 
         // commandBarDockTop
         // 
         this.commandBarDockTop.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                         this.commandBar4,
                                                                                         this.commandBar2,
                                                                                         this.commandBar3,
                                                                                         this.commandBar1});
         this.dockingManagerExtender1.SetFullTitle(this.commandBarDockTop, "commandBarDockTop");
         this.commandBarDockTop.Location = new System.Drawing.Point(0, 0);
         this.commandBarDockTop.Manager = this.commandBarManager1;
         this.commandBarDockTop.Name = "commandBarDockTop";
         this.commandBarDockTop.Size = new System.Drawing.Size(632, 74);
         this.commandBarDockTop.TabIndex = 2;
         this.commandBarDockTop.Text = "CommandBarDock";
         this.dockingManagerExtender1.SetTitle(this.commandBarDockTop, "commandBarDockTop");
         // 
         // commandBar4
         // 
         this.commandBar4.BackColor = System.Drawing.Color.Transparent;
         this.commandBar4.Cursor = System.Windows.Forms.Cursors.Default;
         this.commandBar4.CustomizeText = "&Customize Toolbar...";
         this.commandBar4.ID = 11625;
         this.commandBar4.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
                                                                                      this.commandBarLabelItem2,
                                                                                      this.commandBarComboItem3,
                                                                                      this.commandBarButtonItem12});
         this.commandBar4.Location = new System.Drawing.Point(357, 49);
         this.commandBar4.Margins.Bottom = 1;
         this.commandBar4.Margins.Left = 1;
         this.commandBar4.Margins.Right = 1;
         this.commandBar4.Margins.Top = 1;
         this.commandBar4.Name = "commandBar4";
         this.commandBar4.Position = 100;
         this.commandBar4.RowNumber = 2;
         this.commandBar4.Size = new System.Drawing.Size(275, 25);
         this.commandBar4.TabIndex = 5;
         this.commandBar4.TabStop = false;
         this.commandBar4.Text = "Address Bar";
         // 
         // commandBarLabelItem2
         // 
         this.commandBarLabelItem2.Text = "Address:";
         // 
         // commandBarComboItem3
         // 
         this.commandBarComboItem3.ComboText = "http://www.sample.example";
         this.commandBarComboItem3.Text = "Enter URL";
         this.commandBarComboItem3.Width = 160;
         // 
         // commandBarButtonItem12
         // 
         this.commandBarButtonItem12.Image = ((System.Drawing.Image)(resources.GetObject("commandBarButtonItem12.Image")));
         this.commandBarButtonItem12.ShowText = true;
         this.statusMessages1.SetStatusMessage(this.commandBarButtonItem12, null);
         this.commandBarButtonItem12.Text = "Go";
         // 
         // commandBar3
         // 
         this.commandBar3.BackColor = System.Drawing.Color.Transparent;
         this.commandBar3.Cursor = System.Windows.Forms.Cursors.Default;
         this.commandBar3.CustomizeText = "&Customize Toolbar...";
         this.commandBar3.ID = 10279;
         this.commandBar3.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
                                                                                      this.commandBarButtonItem1,
                                                                                      this.commandBarButtonItem2,
                                                                                      this.commandBarButtonItem3,
                                                                                      this.commandBarSeparatorItem4,
                                                                                      this.commandBarButtonItem4,
                                                                                      this.commandBarSeparatorItem3,
                                                                                      this.commandBarButtonItem6,
                                                                                      this.commandBarSeparatorItem5,
                                                                                      this.commandBarComboItem2,
                                                                                      this.commandBarButtonItem11});
         this.commandBar3.Location = new System.Drawing.Point(0, 49);
         this.commandBar3.Margins.Bottom = 1;
         this.commandBar3.Margins.Left = 1;
         this.commandBar3.Margins.Right = 1;
         this.commandBar3.Margins.Top = 1;
         this.commandBar3.Name = "commandBar3";
         this.commandBar3.RowNumber = 2;
         this.commandBar3.Size = new System.Drawing.Size(357, 25);
         this.commandBar3.TabIndex = 4;
         this.commandBar3.TabStop = false;
         this.commandBar3.Text = "Formatting Toolbar";
         // 
         // commandBarButtonItem1
         // 
         this.commandBarButtonItem1.HotImage = ((System.Drawing.Image)(resources.GetObject("commandBarButtonItem1.HotImage")));
         this.commandBarButtonItem1.Image = ((System.Drawing.Image)(resources.GetObject("commandBarButtonItem1.Image")));
         this.commandBarButtonItem1.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
         this.statusMessages1.SetStatusMessage(this.commandBarButtonItem1, null);
         this.commandBarButtonItem1.Text = "Cut";
         // 
         // commandBarButtonItem2
         // 
         this.commandBarButtonItem2.HotImage = ((System.Drawing.Image)(resources.GetObject("commandBarButtonItem2.HotImage")));
         this.commandBarButtonItem2.Image = ((System.Drawing.Image)(resources.GetObject("commandBarButtonItem2.Image")));
         this.commandBarButtonItem2.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
         this.statusMessages1.SetStatusMessage(this.commandBarButtonItem2, null);
         this.commandBarButtonItem2.Text = "Copy";
         // 
         // commandBarButtonItem3
         // 
         this.commandBarButtonItem3.Enabled = false;
         this.commandBarButtonItem3.HotImage = ((System.Drawing.Image)(resources.GetObject("commandBarButtonItem3.HotImage")));
         this.commandBarButtonItem3.Image = ((System.Drawing.Image)(resources.GetObject("commandBarButtonItem3.Image")));
         this.commandBarButtonItem3.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
         this.statusMessages1.SetStatusMessage(this.commandBarButtonItem3, null);
         this.commandBarButtonItem3.Text = "Paste";
         // 
         // commandBarButtonItem4
         // 
         this.commandBarButtonItem4.HotImage = ((System.Drawing.Image)(resources.GetObject("commandBarButtonItem4.HotImage")));
         this.commandBarButtonItem4.Image = ((System.Drawing.Image)(resources.GetObject("commandBarButtonItem4.Image")));
         this.commandBarButtonItem4.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
                                                                                                this.commandBarButtonItem7,
                                                                                                this.commandBarButtonItem8,
                                                                                                this.commandBarButtonItem9});
         this.commandBarButtonItem4.ShowText = true;
         this.statusMessages1.SetStatusMessage(this.commandBarButtonItem4, null);
         this.commandBarButtonItem4.Style = NETXP.Controls.Bars.ButtonItemStyle.DropDown;
         this.commandBarButtonItem4.Text = "Encoding";
         // 
         // commandBarButtonItem7
         // 
         this.commandBarButtonItem7.Checked = true;
         this.commandBarButtonItem7.CheckType = NETXP.Controls.Bars.ButtonItemCheckType.RadioButton;
         this.statusMessages1.SetStatusMessage(this.commandBarButtonItem7, null);
         this.commandBarButtonItem7.Text = "UTF-8";
         // 
         // commandBarButtonItem8
         // 
         this.commandBarButtonItem8.CheckType = NETXP.Controls.Bars.ButtonItemCheckType.RadioButton;
         this.statusMessages1.SetStatusMessage(this.commandBarButtonItem8, null);
         this.commandBarButtonItem8.Text = "Unicode";
         // 
         // commandBarButtonItem9
         // 
         this.commandBarButtonItem9.CheckType = NETXP.Controls.Bars.ButtonItemCheckType.RadioButton;
         this.statusMessages1.SetStatusMessage(this.commandBarButtonItem9, null);
         this.commandBarButtonItem9.Text = "ANSI";
         // 
         // commandBarButtonItem6
         // 
         this.commandBarButtonItem6.HotImage = ((System.Drawing.Image)(resources.GetObject("commandBarButtonItem6.HotImage")));
         this.commandBarButtonItem6.Image = ((System.Drawing.Image)(resources.GetObject("commandBarButtonItem6.Image")));
         this.commandBarButtonItem6.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
                                                                                                this.commandBarButtonItem10});
         this.statusMessages1.SetStatusMessage(this.commandBarButtonItem6, null);
         this.commandBarButtonItem6.Style = NETXP.Controls.Bars.ButtonItemStyle.DropDown;
         this.commandBarButtonItem6.Text = "Related";
         // 
         // commandBarButtonItem10
         // 
         this.commandBarButtonItem10.Enabled = false;
         this.statusMessages1.SetStatusMessage(this.commandBarButtonItem10, null);
         this.commandBarButtonItem10.Text = "(Empty)";
         // 
         // commandBarComboItem2
         // 
         this.commandBarComboItem2.ComboText = "";
         this.commandBarComboItem2.Items.AddRange(new object[] {
                                                                   "topic1",
                                                                   "topic2",
                                                                   "topic3"});
         this.commandBarComboItem2.Style = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.commandBarComboItem2.Text = "Help Topics";
         this.commandBarComboItem2.Width = 128;
         // 
         // commandBarButtonItem11
         // 
         this.commandBarButtonItem11.Image = ((System.Drawing.Image)(resources.GetObject("commandBarButtonItem11.Image")));
         this.statusMessages1.SetStatusMessage(this.commandBarButtonItem11, null);
         this.commandBarButtonItem11.Text = "Test";
         // 
         // statusBar1
         // 
         this.statusBar1.Location = new System.Drawing.Point(0, 426);
         this.statusBar1.Name = "statusBar1";
         this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
                                                                                       this.statusBarPanel1,
                                                                                       this.statusBarPanel2,
                                                                                       this.progressPanel1});
         this.statusBar1.ShowPanels = true;
         this.statusBar1.Size = new System.Drawing.Size(632, 20);
         this.statusBar1.TabIndex = 5;
         // 
         // statusBarPanel1
         // 
         this.statusBarPanel1.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
         this.statusBarPanel1.Style = System.Windows.Forms.StatusBarPanelStyle.OwnerDraw;
         this.statusBarPanel1.Text = "Ready.";
         this.statusBarPanel1.Width = 414;
         // 
         // statusBarPanel2
         // 
         this.statusBarPanel2.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
         this.statusBarPanel2.Icon = ((System.Drawing.Icon)(resources.GetObject("statusBarPanel2.Icon")));
         this.statusBarPanel2.Style = System.Windows.Forms.StatusBarPanelStyle.OwnerDraw;
         this.statusBarPanel2.Text = "Internet Zone";
         this.statusBarPanel2.Width = 102;
         // 
         // progressPanel1
         // 
         this.progressPanel1.Maximum = 100;
         this.progressPanel1.Minimum = 1;
         this.progressPanel1.Style = System.Windows.Forms.StatusBarPanelStyle.OwnerDraw;
         this.progressPanel1.Value = 50;
         // 
         // statusMessages1
         // 
         this.statusMessages1.StatusBar = this.statusBar1;
         // 
         // treeView1
         // 
         this.dockingManagerExtender1.SetAllowDocking(this.treeView1, true);
         this.treeView1.Dock = System.Windows.Forms.DockStyle.Left;
         this.dockingManagerExtender1.SetFullTitle(this.treeView1, "Tree View");
         this.treeView1.ImageIndex = -1;
         this.treeView1.Location = new System.Drawing.Point(0, 74);
         this.treeView1.Name = "treeView1";
         this.treeView1.SelectedImageIndex = -1;
         this.treeView1.Size = new System.Drawing.Size(176, 352);
         this.treeView1.TabIndex = 9;
         this.dockingManagerExtender1.SetTitle(this.treeView1, "Tree View");
         // 
         // dockingManagerExtender1
         // 
         this.dockingManagerExtender1.ContainerControl = this;
         this.dockingManagerExtender1.InnerControl = null;
         this.dockingManagerExtender1.OuterControl = this.statusBar1;
         // 
         // panel1
         // 
         this.dockingManagerExtender1.SetAllowDocking(this.panel1, true);
         this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
         this.dockingManagerExtender1.SetFullTitle(this.panel1, "Panel");
         this.panel1.Location = new System.Drawing.Point(464, 74);
         this.panel1.Name = "panel1";
         this.panel1.Size = new System.Drawing.Size(168, 352);
         this.panel1.TabIndex = 14;
         this.dockingManagerExtender1.SetTitle(this.panel1, "Panel");
         // 
         // PreviewForm
         // 
         this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
         this.ClientSize = new System.Drawing.Size(632, 446);
         this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                      this.panel1,
                                                                      this.treeView1,
                                                                      this.commandBarDockLeft,
                                                                      this.commandBarDockRight,
                                                                      this.commandBarDockTop,
                                                                      this.commandBarDockBottom,
                                                                      this.statusBar1});
         this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
         this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
         this.IsMdiContainer = true;
         this.Name = "PreviewForm";
         this.Text = "Preview User Interface Style";
         this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
         this.Load += new System.EventHandler(this.Form1_Load);
         ((System.ComponentModel.ISupportInitialize)(this.commandBar1)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.commandBar2)).EndInit();
         ((System.Windows.Forms.Control)(this.commandBarDockTop)).ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.commandBar4)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.commandBar3)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.progressPanel1)).EndInit();
         this.ResumeLayout(false);

      }
		#endregion

      /// <summary>
      /// Applies one visual style to the command bars, the docking manager and the status bar
      /// together, so all three match. Any style value other than the two handled here leaves the
      /// renderers unchanged.
      /// </summary>
      public void SetRenderer(Cylerio.ObleNix.Library.VisualStyle style)
      {
         switch (style)
         {
            case Cylerio.ObleNix.Library.VisualStyle.OfficeXP:

               // Each call builds fresh OfficeXP renderers rather than changing the existing ones,
               // so earlier color table settings are not carried over.
               this.commandBarManager1.Renderer = new NETXP.Controls.Bars.CommandBarRenderers.OfficeXP();
               // The docking renderer is reached through the extender's DockingManager, not
               // through the extender itself.
               this.dockingManagerExtender1.DockingManager.Renderer = new NETXP.Controls.Docking.Renderers.OfficeXP();
               this.statusBar1.Renderer = new NETXP.Controls.Bars.StatusBarRenderers.OfficeXP();
               break;

            case Cylerio.ObleNix.Library.VisualStyle.Office2003:

               // The casts assume the current bar, docking and status renderers are Office2003
               // instances. Any other renderer type in place, such as the ones set by the OfficeXP
               // case, makes the cast throw InvalidCastException.
               NETXP.Controls.Bars.CommandBarRenderers.Office2003 barRenderer=(NETXP.Controls.Bars.CommandBarRenderers.Office2003)(commandBarManager1.Renderer);
               // The same Whidbey color table goes to all three renderers, so bars, panes and
               // status bar share one palette.
               barRenderer.ColorTable = NETXP.Library.ColorTables.Whidbey;
               // Assigns the renderer to itself so the property setter runs again after the color
               // table has been changed on the same instance.
               commandBarManager1.Renderer = commandBarManager1.Renderer;
               NETXP.Controls.Docking.Renderers.Office2003 dockRenderer=(NETXP.Controls.Docking.Renderers.Office2003)(dockingManagerExtender1.DockingManager.Renderer);
               dockRenderer.ColorTable = NETXP.Library.ColorTables.Whidbey;
               NETXP.Controls.Bars.StatusBarRenderers.Office2003 statusRenderer=(NETXP.Controls.Bars.StatusBarRenderers.Office2003)(statusBar1.Renderer);
               statusRenderer.ColorTable = NETXP.Library.ColorTables.Whidbey;
               // Same self-assignment as for the command bar manager, so the status bar picks up
               // the changed color table.
               statusBar1.Renderer = statusBar1.Renderer;
               break;
         }
      }

      private void Form1_Load(object sender, System.EventArgs e)
      {}

      /// <summary>
      /// Wired in InitializeComponent to File &gt; Exit.
      /// </summary>
      private void commandBarItem9_Click(object sender, System.EventArgs e)
      {
         // Closing raises the Closing event, and Form1_Closing never cancels it.
         Close();
      }

      private void commandBarItem20_Click(object sender, System.EventArgs e)
      {
         // A new MdiChild is created on every click and no reference is kept, so any number of
         // child windows can be open at once.
         MdiChild child=new MdiChild();
         // Setting MdiParent only works because InitializeComponent sets IsMdiContainer to true.
         // It must be set before Show so the child opens inside this window.
         child.MdiParent=this;
         // Show is not modal, so the handler returns while the child stays open.
         child.Show();
      }

      /// <summary>
      /// Wired only to File &gt; New &gt; Message. The added items get no Click handler, so
      /// choosing one does nothing.
      /// </summary>
      private void commandBarItem38_Click(object sender, System.EventArgs e)
      {
         // Every click appends another "Test Item" to the File menu. Nothing checks for
         // duplicates, so the menu keeps growing.
         commandBarItem1.Items.Add(new CommandBarButtonItem("Test Item"));
      }

      /// <summary>
      /// Handler for the form's Closing event, reached both from Exit and from the window's close
      /// button. Setting e.Cancel here is the one place that could keep the form open.
      /// </summary>
      private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
      {
      }
	}
}
