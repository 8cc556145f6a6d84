/*
 * Builds a window whose only content is a NETXP menu bar with a Build menu holding Build (F7),
 * Stop Build (Ctrl+F7, starts disabled), a separator and Batch Build (Shift+F7).
 * InitializeComponent ties a CommandBarManager to four dock panels on the form's edges, and the
 * menu bar sits in the top one. No click handlers are attached here.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using System.Collections.Generic;

using Microsoft.Win32;

using NETXP.Controls;
using NETXP.Controls.Bars;
using NETXP.Controls.Docking;

using Cylerio.ObleNix.Plugins;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Converters;
using System.Xml.XPath;

using MSIXML;

namespace Cylerio.ObleNix.Formats
{
	/// <summary>
	/// Summary description for MSMForm.
	/// </summary>
	public class MSMForm : System.Windows.Forms.Form
	{
		private NETXP.Controls.Bars.CommandBarDock commandBarDockLeft;
		private NETXP.Controls.Bars.CommandBarDock commandBarDockRight;
		private NETXP.Controls.Bars.CommandBarDock commandBarDockTop;
		private NETXP.Controls.Bars.CommandBarDock commandBarDockBottom;
		/// <summary>
		/// These menu items are public, so code outside the form can reach them.
		/// </summary>
		public NETXP.Controls.Bars.CommandBarButtonItem cmpCMBuildBuild;
		public NETXP.Controls.Bars.CommandBarButtonItem cmpCMBuildStopbuild;
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMBuild_sep1;
		public NETXP.Controls.Bars.CommandBarButtonItem cmpCMBuild;
		public NETXP.Controls.Bars.CommandBarButtonItem cmpCMBuildBatchbuild;
		private NETXP.Controls.Bars.CommandBarManager cmpManager;
		public NETXP.Controls.Bars.CommandBar ctlMenuBar;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent must run before the menu fields are used, since it creates every one
		/// of them.
		/// </summary>
		public MSMForm()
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
			// Disposing false means a finalizer call, so only base cleanup runs.
			if( disposing )
			{
				// InitializeComponent never assigns components, so it stays null here.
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MSMForm));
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
			this.ctlMenuBar.ID = 0x130b;
			this.ctlMenuBar.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
            this.cmpCMBuild});
			this.ctlMenuBar.Location = new System.Drawing.Point(0, 0);
			this.ctlMenuBar.Margins.Bottom = 1;
			this.ctlMenuBar.Margins.Left = 1;
			this.ctlMenuBar.Margins.Right = 1;
			this.ctlMenuBar.Margins.Top = 1;
			this.ctlMenuBar.Name = "ctlMenuBar";
			this.ctlMenuBar.Size = new System.Drawing.Size(292, 24);
			this.ctlMenuBar.Style = NETXP.Controls.Bars.CommandBarStyle.Menus;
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
			this.cmpCMBuild.Tag = 24;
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
			this.cmpCMBuildBuild.Tag = 25;
			this.cmpCMBuildBuild.Text = "&Build";
			this.cmpCMBuildBuild.ToolTipText = "Build merge module";
			// 
			// cmpCMBuildStopbuild
			// 
			this.cmpCMBuildStopbuild.Enabled = false;
			this.cmpCMBuildStopbuild.HotImageList = null;
			this.cmpCMBuildStopbuild.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMBuildStopbuild.Image")));
			this.cmpCMBuildStopbuild.ImageList = null;
			this.cmpCMBuildStopbuild.MDIForm = null;
			this.cmpCMBuildStopbuild.Shortcut = System.Windows.Forms.Shortcut.CtrlF7;
			this.cmpCMBuildStopbuild.Tag = 26;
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
			this.cmpCMBuildBatchbuild.Tag = 27;
			this.cmpCMBuildBatchbuild.Text = "B&atch Build...";
			this.cmpCMBuildBatchbuild.ToolTipText = "B&atch Build...";
			// 
			// MSMForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.Add(this.commandBarDockLeft);
			this.Controls.Add(this.commandBarDockRight);
			this.Controls.Add(this.commandBarDockTop);
			this.Controls.Add(this.commandBarDockBottom);
			this.Name = "MSMForm";
			this.Text = "MSMForm";
			this.commandBarDockTop.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ctlMenuBar)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

	}
}
