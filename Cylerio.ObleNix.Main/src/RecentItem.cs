/*
 * Single row control, 20 pixels high, that pairs a link showing a project name with a right-docked
 * label for its modified date; the link fills the rest of the width.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cylerio.ObleNix.Main
{
	/// <summary>
	/// Summary description for RecentItem.
	/// </summary>
	public class RecentItem : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Both child controls are public so the owner can set the text that replaces the sample
		/// values set in InitializeComponent.
		/// </summary>
		public System.Windows.Forms.Label ctlLblModified;
		public NETXP.Controls.TaskPane.XPLink ctlLnkName;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public RecentItem()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Docking to Top stretches each item to its parent's width, so several items added to
			// one parent stack into a list.
			this.Dock = DockStyle.Top;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RecentItem));
			this.ctlLblModified = new System.Windows.Forms.Label();
			this.ctlLnkName = new NETXP.Controls.TaskPane.XPLink();
			this.SuspendLayout();
			// 
			// ctlLblModified
			// 
			this.ctlLblModified.Dock = System.Windows.Forms.DockStyle.Right;
			this.ctlLblModified.Location = new System.Drawing.Point(192, 0);
			this.ctlLblModified.Name = "ctlLblModified";
			this.ctlLblModified.Size = new System.Drawing.Size(128, 20);
			this.ctlLblModified.TabIndex = 0;
			this.ctlLblModified.Text = "November 30, 2004";
			this.ctlLblModified.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlLnkName
			// 
			this.ctlLnkName.BackColor = System.Drawing.Color.Transparent;
			this.ctlLnkName.Cursor = System.Windows.Forms.Cursors.Hand;
			this.ctlLnkName.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlLnkName.ForeColor = System.Drawing.Color.Black;
			this.ctlLnkName.HotForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.ctlLnkName.Image = ((System.Drawing.Image)(resources.GetObject("ctlLnkName.Image")));
			this.ctlLnkName.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLnkName.Location = new System.Drawing.Point(0, 0);
			this.ctlLnkName.Name = "ctlLnkName";
			this.ctlLnkName.Size = new System.Drawing.Size(192, 20);
			this.ctlLnkName.TabIndex = 1;
			this.ctlLnkName.Text = "Project.asproj";
			this.ctlLnkName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLnkName.UseColorTable = false;
			// 
			// RecentItem
			// 
			this.Controls.Add(this.ctlLnkName);
			this.Controls.Add(this.ctlLblModified);
			this.Name = "RecentItem";
			this.Size = new System.Drawing.Size(320, 20);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
