/*
 * Base setup window that gives inheriting forms a menu bar with Build and Debug menus, built
 * entirely in InitializeComponent from the constructor. A command bar manager ties four edge docks
 * to the form, and only the top dock holds the menu bar. Menu items and the bar are public so
 * derived forms can wire their own handlers, while Dispose releases the designer container when
 * disposing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cylerio.ObleNix.Formats
{
	/// <summary>
	/// Base class for MSI setup forms to inherit from.
	/// </summary>
	public class MSIForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// All four docks share cmpManager, but the left, right and bottom ones start with zero
		/// width or height.
		/// </summary>
		private NETXP.Controls.Bars.CommandBarDock commandBarDockLeft;
		private NETXP.Controls.Bars.CommandBarDock commandBarDockRight;
		private NETXP.Controls.Bars.CommandBarDock commandBarDockTop;
		private NETXP.Controls.Bars.CommandBarDock commandBarDockBottom;
		/// <summary>
		/// Stop Build and Stop Debugging start disabled, so derived forms must enable them while
		/// work runs.
		/// </summary>
		public NETXP.Controls.Bars.CommandBarButtonItem cmpCMBuildBuild;
		public NETXP.Controls.Bars.CommandBarButtonItem cmpCMBuildStopbuild;
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMBuild_sep1;
		public NETXP.Controls.Bars.CommandBarButtonItem cmpCMDebugRun;
		public NETXP.Controls.Bars.CommandBarButtonItem cmpCMDebugStop;
		public NETXP.Controls.Bars.CommandBarButtonItem cmpCMBuild;
		public NETXP.Controls.Bars.CommandBarButtonItem cmpCMDebug;
		public NETXP.Controls.Bars.CommandBarButtonItem cmpCMBuildBatchbuild;
		private NETXP.Controls.Bars.CommandBarManager cmpManager;
		public NETXP.Controls.Bars.CommandBar ctlMenuBar;
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMDebug_sep;
		public NETXP.Controls.Bars.CommandBarButtonItem cmpCMDebugViewlog;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Public menu items stay null until this call, so derived constructors run after they
		/// exist.
		/// </summary>
		public MSIForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MSIForm));
			this.cmpManager = new NETXP.Controls.Bars.CommandBarManager();
			this.commandBarDockBottom = new NETXP.Controls.Bars.CommandBarDock();
			this.commandBarDockLeft = new NETXP.Controls.Bars.CommandBarDock();
			this.commandBarDockRight = new NETXP.Controls.Bars.CommandBarDock();
			this.commandBarDockTop = new NETXP.Controls.Bars.CommandBarDock();
			this.ctlMenuBar = new NETXP.Controls.Bars.CommandBar();
			this.cmpCMBuild = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMBuildBuild = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMBuildStopbuild = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMBuild_sep1 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMBuildBatchbuild = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMDebug = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMDebugRun = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMDebugStop = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMDebug_sep = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMDebugViewlog = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.commandBarDockTop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ctlMenuBar)).BeginInit();
			this.SuspendLayout();
			// 
			// cmpManager
			// 
			this.cmpManager.BottomDock = this.commandBarDockBottom;
			this.cmpManager.Form = this;
			this.cmpManager.LeftDock = this.commandBarDockLeft;
			this.cmpManager.RightDock = this.commandBarDockRight;
			this.cmpManager.TopDock = this.commandBarDockTop;
			// 
			// commandBarDockBottom
			// 
			this.commandBarDockBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.commandBarDockBottom.Location = new System.Drawing.Point(0, 266);
			this.commandBarDockBottom.Manager = this.cmpManager;
			this.commandBarDockBottom.Name = "commandBarDockBottom";
			this.commandBarDockBottom.Size = new System.Drawing.Size(292, 0);
			this.commandBarDockBottom.TabIndex = 3;
			this.commandBarDockBottom.Text = "CommandBarDock";
			// 
			// commandBarDockLeft
			// 
			this.commandBarDockLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.commandBarDockLeft.Location = new System.Drawing.Point(0, 24);
			this.commandBarDockLeft.Manager = this.cmpManager;
			this.commandBarDockLeft.Name = "commandBarDockLeft";
			this.commandBarDockLeft.Size = new System.Drawing.Size(0, 242);
			this.commandBarDockLeft.TabIndex = 0;
			this.commandBarDockLeft.Text = "CommandBarDock";
			// 
			// commandBarDockRight
			// 
			this.commandBarDockRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.commandBarDockRight.Location = new System.Drawing.Point(292, 24);
			this.commandBarDockRight.Manager = this.cmpManager;
			this.commandBarDockRight.Name = "commandBarDockRight";
			this.commandBarDockRight.Size = new System.Drawing.Size(0, 242);
			this.commandBarDockRight.TabIndex = 1;
			this.commandBarDockRight.Text = "CommandBarDock";
			// 
			// commandBarDockTop
			// 
			this.commandBarDockTop.Controls.Add(this.ctlMenuBar);
			this.commandBarDockTop.Location = new System.Drawing.Point(0, 0);
			this.commandBarDockTop.Manager = this.cmpManager;
			this.commandBarDockTop.Name = "commandBarDockTop";
			this.commandBarDockTop.Size = new System.Drawing.Size(292, 24);
			this.commandBarDockTop.TabIndex = 2;
			this.commandBarDockTop.Text = "CommandBarDock";
			// 
			// ctlMenuBar
			// 
			this.ctlMenuBar.BackColor = System.Drawing.Color.Transparent;
			this.ctlMenuBar.CustomizeText = "&Customize Toolbar...";
			this.ctlMenuBar.FullRow = true;
			this.ctlMenuBar.ID = 4875;
			this.ctlMenuBar.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																						this.cmpCMBuild,
																						this.cmpCMDebug});
			this.ctlMenuBar.Location = new System.Drawing.Point(0, 0);
			this.ctlMenuBar.Margins.Bottom = 1;
			this.ctlMenuBar.Margins.Left = 1;
			this.ctlMenuBar.Margins.Right = 1;
			this.ctlMenuBar.Margins.Top = 1;
			this.ctlMenuBar.Name = "ctlMenuBar";
			this.ctlMenuBar.Size = new System.Drawing.Size(292, 24);
			this.ctlMenuBar.Style = NETXP.Controls.Bars.CommandBarStyle.Menu;
			this.ctlMenuBar.TabIndex = 0;
			this.ctlMenuBar.TabStop = false;
			this.ctlMenuBar.Text = "Command Bar";
			// 
			// cmpCMBuild
			// 
			this.cmpCMBuild.HotImageList = null;
			this.cmpCMBuild.ImageList = null;
			this.cmpCMBuild.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																						this.cmpCMBuildBuild,
																						this.cmpCMBuildStopbuild,
																						this.cmpCMBuild_sep1,
																						this.cmpCMBuildBatchbuild});
			this.cmpCMBuild.MDIForm = null;
			this.cmpCMBuild.Tag = ((System.Int32)(24));
			this.cmpCMBuild.Text = "&Build";
			this.cmpCMBuild.ToolTipText = "&Build";
			// 
			// cmpCMBuildBuild
			// 
			this.cmpCMBuildBuild.HotImageList = null;
			this.cmpCMBuildBuild.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMBuildBuild.Image")));
			this.cmpCMBuildBuild.ImageList = null;
			this.cmpCMBuildBuild.MDIForm = null;
			this.cmpCMBuildBuild.Shortcut = System.Windows.Forms.Shortcut.F7;
			this.cmpCMBuildBuild.Tag = ((System.Int32)(25));
			this.cmpCMBuildBuild.Text = "&Build";
			this.cmpCMBuildBuild.ToolTipText = "Build installer";
			// 
			// cmpCMBuildStopbuild
			// 
			this.cmpCMBuildStopbuild.Enabled = false;
			this.cmpCMBuildStopbuild.HotImageList = null;
			this.cmpCMBuildStopbuild.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMBuildStopbuild.Image")));
			this.cmpCMBuildStopbuild.ImageList = null;
			this.cmpCMBuildStopbuild.MDIForm = null;
			this.cmpCMBuildStopbuild.Shortcut = System.Windows.Forms.Shortcut.CtrlF7;
			this.cmpCMBuildStopbuild.Tag = ((System.Int32)(26));
			this.cmpCMBuildStopbuild.Text = "&Stop Build";
			this.cmpCMBuildStopbuild.ToolTipText = "Stop current build";
			// 
			// cmpCMBuild_sep1
			// 
			this.cmpCMBuild_sep1.ToolTipText = null;
			// 
			// cmpCMBuildBatchbuild
			// 
			this.cmpCMBuildBatchbuild.HotImageList = null;
			this.cmpCMBuildBatchbuild.ImageList = null;
			this.cmpCMBuildBatchbuild.MDIForm = null;
			this.cmpCMBuildBatchbuild.Shortcut = System.Windows.Forms.Shortcut.ShiftF7;
			this.cmpCMBuildBatchbuild.Tag = ((System.Int32)(27));
			this.cmpCMBuildBatchbuild.Text = "B&atch Build...";
			this.cmpCMBuildBatchbuild.ToolTipText = "B&atch Build...";
			// 
			// cmpCMDebug
			// 
			this.cmpCMDebug.HotImageList = null;
			this.cmpCMDebug.ImageList = null;
			this.cmpCMDebug.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																						this.cmpCMDebugRun,
																						this.cmpCMDebugStop,
																						this.cmpCMDebug_sep,
																						this.cmpCMDebugViewlog});
			this.cmpCMDebug.MDIForm = null;
			this.cmpCMDebug.Tag = ((System.Int32)(28));
			this.cmpCMDebug.Text = "&Debug";
			this.cmpCMDebug.ToolTipText = "&Debug";
			// 
			// cmpCMDebugRun
			// 
			this.cmpCMDebugRun.HotImageList = null;
			this.cmpCMDebugRun.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDebugRun.Image")));
			this.cmpCMDebugRun.ImageList = null;
			this.cmpCMDebugRun.MDIForm = null;
			this.cmpCMDebugRun.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.cmpCMDebugRun.Tag = ((System.Int32)(29));
			this.cmpCMDebugRun.Text = "&Run";
			this.cmpCMDebugRun.ToolTipText = "Run installer";
			// 
			// cmpCMDebugStop
			// 
			this.cmpCMDebugStop.Enabled = false;
			this.cmpCMDebugStop.HotImageList = null;
			this.cmpCMDebugStop.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDebugStop.Image")));
			this.cmpCMDebugStop.ImageList = null;
			this.cmpCMDebugStop.MDIForm = null;
			this.cmpCMDebugStop.Shortcut = System.Windows.Forms.Shortcut.CtrlF5;
			this.cmpCMDebugStop.Tag = ((System.Int32)(31));
			this.cmpCMDebugStop.Text = "Sto&p Debugging";
			this.cmpCMDebugStop.ToolTipText = "Stop debugging";
			// 
			// cmpCMDebug_sep
			// 
			this.cmpCMDebug_sep.ToolTipText = null;
			// 
			// cmpCMDebugViewlog
			// 
			this.cmpCMDebugViewlog.HotImageList = null;
			this.cmpCMDebugViewlog.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDebugViewlog.Image")));
			this.cmpCMDebugViewlog.ImageList = null;
			this.cmpCMDebugViewlog.MDIForm = null;
			this.cmpCMDebugViewlog.Tag = "30";
			this.cmpCMDebugViewlog.Text = "&View MSI Log";
			this.cmpCMDebugViewlog.ToolTipText = "View MSI log";
			// 
			// MSIForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.Add(this.commandBarDockLeft);
			this.Controls.Add(this.commandBarDockRight);
			this.Controls.Add(this.commandBarDockTop);
			this.Controls.Add(this.commandBarDockBottom);
			this.Name = "MSIForm";
			this.Text = "MSIForm";
			this.commandBarDockTop.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ctlMenuBar)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
