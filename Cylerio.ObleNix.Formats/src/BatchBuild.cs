/*
 * Shows a checkbox tree whose nodes are filled in from outside, with buttons that check or clear
 * every root node and a button that opens a help topic. Build starts disabled. Every check change
 * passes through the AfterCheck handler, including changes made by the two buttons, and that
 * handler enables Build only while some root node is checked. OKBtn and CancelBtn are configured
 * here but declared in Dialog.
 */
namespace Cylerio.ObleNix.Formats
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using NETXP.Forms;
	using NETXP.Library;
	using NETXP.Controls;
	using NETXP.Win32;
	using Cylerio.ObleNix.Library;

	/// <summary>
	/// Dialog that lists build configurations as checkable root nodes and returns OK only when at
	/// least one is checked.
	/// </summary>
	public class BatchBuild : Dialog
	{
		private System.Windows.Forms.Label ctlLblTop;
		/// <summary>
		/// Public so the caller can fill the nodes before showing the dialog and read the checked
		/// ones afterwards.
		/// </summary>
		public System.Windows.Forms.TreeView ctlTreeView;
		private XPButton ctlBtnSelectAll;
		private XPButton ctlBtnDeselectAll;
		private NETXP.Controls.XPButton HelpBtn;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public BatchBuild()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null) 
					components.Dispose();
			}
			base.Dispose(disposing);
		}


		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BatchBuild));
			this.ctlLblTop = new System.Windows.Forms.Label();
			this.ctlTreeView = new System.Windows.Forms.TreeView();
			this.ctlBtnSelectAll = new NETXP.Controls.XPButton();
			this.ctlBtnDeselectAll = new NETXP.Controls.XPButton();
			this.HelpBtn = new NETXP.Controls.XPButton();
			this.SuspendLayout();
			// 
			// OKBtn
			// 
			this.OKBtn.Enabled = false;
			this.OKBtn.Image = ((System.Drawing.Image)(resources.GetObject("OKBtn.Image")));
			this.OKBtn.ImageIndex = -1;
			this.OKBtn.Location = new System.Drawing.Point(56, 242);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.TabIndex = 4;
			this.OKBtn.Text = "&Build";
			// 
			// CancelBtn
			// 
			this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
			this.CancelBtn.Location = new System.Drawing.Point(152, 242);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.TabIndex = 5;
			// 
			// ctlLblTop
			// 
			this.ctlLblTop.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlLblTop.Location = new System.Drawing.Point(8, 8);
			this.ctlLblTop.Name = "ctlLblTop";
			this.ctlLblTop.Size = new System.Drawing.Size(328, 24);
			this.ctlLblTop.TabIndex = 0;
			this.ctlLblTop.Text = "Select the configurations to build from the list below.";
			// 
			// ctlTreeView
			// 
			this.ctlTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlTreeView.CheckBoxes = true;
			this.ctlTreeView.HideSelection = false;
			this.ctlTreeView.ImageIndex = -1;
			this.ctlTreeView.Location = new System.Drawing.Point(8, 32);
			this.ctlTreeView.Name = "ctlTreeView";
			this.ctlTreeView.SelectedImageIndex = -1;
			this.ctlTreeView.Size = new System.Drawing.Size(328, 162);
			this.ctlTreeView.TabIndex = 1;
			this.ctlTreeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.ctlTreeView_AfterCheck);
			// 
			// ctlBtnSelectAll
			// 
			this.ctlBtnSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.ctlBtnSelectAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnSelectAll.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnSelectAll.Image")));
			this.ctlBtnSelectAll.Location = new System.Drawing.Point(8, 202);
			this.ctlBtnSelectAll.Name = "ctlBtnSelectAll";
			this.ctlBtnSelectAll.Size = new System.Drawing.Size(104, 23);
			this.ctlBtnSelectAll.TabIndex = 2;
			this.ctlBtnSelectAll.Text = "&Select All";
			this.ctlBtnSelectAll.Click += new System.EventHandler(this.ctlBtnSelectAll_Click);
			// 
			// ctlBtnDeselectAll
			// 
			this.ctlBtnDeselectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.ctlBtnDeselectAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnDeselectAll.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnDeselectAll.Image")));
			this.ctlBtnDeselectAll.Location = new System.Drawing.Point(120, 202);
			this.ctlBtnDeselectAll.Name = "ctlBtnDeselectAll";
			this.ctlBtnDeselectAll.Size = new System.Drawing.Size(120, 23);
			this.ctlBtnDeselectAll.TabIndex = 3;
			this.ctlBtnDeselectAll.Text = "&Deselect All";
			this.ctlBtnDeselectAll.Click += new System.EventHandler(this.ctlBtnDeselectAll_Click);
			// 
			// HelpBtn
			// 
			this.HelpBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.HelpBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.HelpBtn.Image = ((System.Drawing.Image)(resources.GetObject("HelpBtn.Image")));
			this.HelpBtn.Location = new System.Drawing.Point(248, 242);
			this.HelpBtn.Name = "HelpBtn";
			this.HelpBtn.Size = new System.Drawing.Size(88, 23);
			this.HelpBtn.TabIndex = 11;
			this.HelpBtn.Text = "&Help";
			this.HelpBtn.Click += new System.EventHandler(this.HelpBtn_Click);
			// 
			// BatchBuild
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(346, 272);
			this.Controls.Add(this.HelpBtn);
			this.Controls.Add(this.ctlBtnDeselectAll);
			this.Controls.Add(this.ctlBtnSelectAll);
			this.Controls.Add(this.ctlTreeView);
			this.Controls.Add(this.ctlLblTop);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "BatchBuild";
			this.Text = "Batch Build";
			this.Load += new System.EventHandler(this.BatchBuild_Load);
			this.Controls.SetChildIndex(this.ctlLblTop, 0);
			this.Controls.SetChildIndex(this.ctlTreeView, 0);
			this.Controls.SetChildIndex(this.ctlBtnSelectAll, 0);
			this.Controls.SetChildIndex(this.OKBtn, 0);
			this.Controls.SetChildIndex(this.CancelBtn, 0);
			this.Controls.SetChildIndex(this.ctlBtnDeselectAll, 0);
			this.Controls.SetChildIndex(this.HelpBtn, 0);
			this.ResumeLayout(false);

		}


		/// <summary>
		/// Only root nodes are touched, since the caller adds configurations at the top level only.
		/// </summary>
		private void ctlBtnSelectAll_Click(object sender, System.EventArgs e)
		{
			foreach(TreeNode node in ctlTreeView.Nodes)
			{
				node.Checked = true;
			}
		}

		/// <summary>
		/// Clearing each node raises AfterCheck, so Build is disabled once the last checked node is
		/// cleared.
		/// </summary>
		private void ctlBtnDeselectAll_Click(object sender, System.EventArgs e)
		{
			foreach(TreeNode node in ctlTreeView.Nodes)
			{
				node.Checked = false;
			}
		}

		/// <summary>
		/// Build stays enabled only while at least one configuration is checked, so OK never
		/// returns an empty selection.
		/// </summary>
		private void ctlTreeView_AfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			bool bFound = false;

			foreach(TreeNode node in ctlTreeView.Nodes)
			{
				if (node.Checked)
				{
					bFound = true;
					// The first checked node settles the result, so the loop stops there.
					break;
				}
			}

			this.OKBtn.Enabled = bFound;

		}

		private void BatchBuild_Load(object sender, System.EventArgs e)
		{
			NETXP.Library.Utility.FixPropertyGridsAndTreeViews(this);
		}

		private void HelpBtn_Click(object sender, System.EventArgs e)
		{
			// Opens the blddbg topic inside Help.chm, found in the application's startup folder,
			// with this dialog's handle as the caller.
			Cylerio.ObleNix.Library.Utility.HtmlHelp(this.Handle, Application.StartupPath + @"\Help.chm::/Files/Reference/Advanced/blddbg.htm", Cylerio.ObleNix.Library.Utility.HH_DISPLAY_TOPIC, 0);
		}

	}
}
