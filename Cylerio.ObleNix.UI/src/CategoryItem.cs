/*
 * A reusable list entry that stacks a bold hand-cursor link above a description label, with a
 * 24-pixel left indent and a 2-pixel top gap. Clicking the entry's background gives it keyboard
 * focus.
 */
#region Using directives

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;

using NETXP.Library;
using NETXP.Library.Drawing;
using NETXP.Controls.Bars;
using NETXP.Controls.Bars.CommandBarRenderers;
using NETXP.Controls.Bars.ToolStrips;
using NETXP.Controls.TaskPane;
using NETXP.Controls.Docking;

using System.ComponentModel;											  
#endregion

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Summary description for CategoryItem.
	/// </summary>
	public class CategoryItem : System.Windows.Forms.UserControl
	{
		public NETXP.Controls.TaskPane.XPLink ctlLnk;
		public System.Windows.Forms.Label ctlLblDesc;
		private System.Windows.Forms.Label ctlLblSep;
		private System.Windows.Forms.Label ctlLblTopSep;
		private System.ComponentModel.Container components = null;

		public CategoryItem()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Top docking keeps the designer height of 52 pixels and stretches the width, so
			// several items added to one parent stack vertically.
			this.Dock			= DockStyle.Top;

			// Only clicks on the control's own background raise this event; clicks on the link or
			// labels go to those children instead.
			this.Click			+= new EventHandler(CategoryItem_Click);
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
			this.ctlLnk = new NETXP.Controls.TaskPane.XPLink();
			this.ctlLblDesc = new System.Windows.Forms.Label();
			this.ctlLblSep = new System.Windows.Forms.Label();
			this.ctlLblTopSep = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// ctlLnk
			// 
			this.ctlLnk.BackColor = System.Drawing.Color.Transparent;
			this.ctlLnk.Cursor = System.Windows.Forms.Cursors.Hand;
			this.ctlLnk.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLnk.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ctlLnk.HotForeColor = System.Drawing.SystemColors.HotTrack;
			this.ctlLnk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLnk.Location = new System.Drawing.Point(0, 2);
			this.ctlLnk.Name = "ctlLnk";
			this.ctlLnk.Size = new System.Drawing.Size(400, 20);
			this.ctlLnk.TabIndex = 1;
			this.ctlLnk.Text = "Tree Item Name";
			this.ctlLnk.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLnk.UseColorTable = false;
			// 
			// ctlLblDesc
			// 
			this.ctlLblDesc.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlLblDesc.Location = new System.Drawing.Point(24, 22);
			this.ctlLblDesc.Name = "ctlLblDesc";
			this.ctlLblDesc.Size = new System.Drawing.Size(376, 30);
			this.ctlLblDesc.TabIndex = 3;
			this.ctlLblDesc.Text = "Tree item description goes here. The quick brown fox jumps over the lazy dog. Lor" +
				"em ipsum quia dolor sit amet.";
			this.ctlLblDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlLblSep
			// 
			this.ctlLblSep.Dock = System.Windows.Forms.DockStyle.Left;
			this.ctlLblSep.Location = new System.Drawing.Point(0, 22);
			this.ctlLblSep.Name = "ctlLblSep";
			this.ctlLblSep.Size = new System.Drawing.Size(24, 30);
			this.ctlLblSep.TabIndex = 2;
			// 
			// ctlLblTopSep
			// 
			this.ctlLblTopSep.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblTopSep.Location = new System.Drawing.Point(0, 0);
			this.ctlLblTopSep.Name = "ctlLblTopSep";
			this.ctlLblTopSep.Size = new System.Drawing.Size(400, 2);
			this.ctlLblTopSep.TabIndex = 4;
			// 
			// CategoryItem
			// 
			this.Controls.Add(this.ctlLblDesc);
			this.Controls.Add(this.ctlLblSep);
			this.Controls.Add(this.ctlLnk);
			this.Controls.Add(this.ctlLblTopSep);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "CategoryItem";
			this.Size = new System.Drawing.Size(400, 52);
			this.ResumeLayout(false);

		}
		#endregion

		private void CategoryItem_Click(object sender, System.EventArgs e)
		{
			this.Focus();
		}
	}
}
