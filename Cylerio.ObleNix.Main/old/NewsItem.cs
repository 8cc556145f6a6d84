using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Web.Services;
using System.Web.Services.Protocols;
using NETXP.Components.Extenders;
using NETXP.Library;

namespace Cylerio.ObleNix.Main
{
	/// <summary>
	/// Serves as the representation of a news item in the news list in the MainForm
	/// </summary>
	public class NewsItem : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Label that will show a date
		/// </summary>
		public System.Windows.Forms.Label ctlLblDate;
		/// <summary>
		/// An XPLink that will serve as the headline
		/// </summary>
		public NETXP.Controls.TaskPane.XPLink ctlLnkHeadline;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// Void constructor - 
		/// Calls InitializeComponent,
		/// After calls; assigns this.Dock to Top
		/// </summary>
		public NewsItem()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Sets everything up; docking, etc
			this.Dock = DockStyle.Top;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are released only when disposing explicitly, not during finalization.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The base class must dispose last to release the control's own handle and child
			// controls.
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NewsItem));
			this.ctlLblDate = new System.Windows.Forms.Label();
			this.ctlLnkHeadline = new NETXP.Controls.TaskPane.XPLink();
			this.SuspendLayout();
			// 
			// ctlLblDate
			// 
			this.ctlLblDate.Dock = System.Windows.Forms.DockStyle.Right;
			this.ctlLblDate.Location = new System.Drawing.Point(192, 0);
			this.ctlLblDate.Name = "ctlLblDate";
			this.ctlLblDate.Size = new System.Drawing.Size(128, 20);
			this.ctlLblDate.TabIndex = 0;
			this.ctlLblDate.Text = "November 30, 2004";
			this.ctlLblDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlLnkHeadline
			// 
			this.ctlLnkHeadline.BackColor = System.Drawing.Color.Transparent;
			this.ctlLnkHeadline.Cursor = System.Windows.Forms.Cursors.Hand;
			this.ctlLnkHeadline.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlLnkHeadline.ForeColor = System.Drawing.Color.Black;
			this.ctlLnkHeadline.HotForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.ctlLnkHeadline.Image = ((System.Drawing.Image)(resources.GetObject("ctlLnkHeadline.Image")));
			this.ctlLnkHeadline.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLnkHeadline.Location = new System.Drawing.Point(0, 0);
			this.ctlLnkHeadline.Name = "ctlLnkHeadline";
			this.ctlLnkHeadline.Size = new System.Drawing.Size(192, 20);
			this.ctlLnkHeadline.TabIndex = 1;
			this.ctlLnkHeadline.Text = "NetXP 3.0 SP3 Released";
			this.ctlLnkHeadline.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLnkHeadline.UseColorTable = false;
			// 
			// NewsItem
			// 
			this.Controls.Add(this.ctlLnkHeadline);
			this.Controls.Add(this.ctlLblDate);
			this.Name = "NewsItem";
			this.Size = new System.Drawing.Size(320, 20);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
