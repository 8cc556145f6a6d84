/*
 * Shows a picker over a public list box whose items are added and read from outside this class.
 * Each selection change shows the chosen template's Description in the label below, or blanks it
 * when nothing is selected. The Cancel button is hidden and shares OK's location, so OK is the
 * only way to close with a choice.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NETXP.Forms;

namespace Cylerio.ObleNix.UI {
	public class AppSearchFromTemplate : Dialog
	{
		private System.Windows.Forms.Label ctlTopDesc;
		public System.Windows.Forms.ListBox ctlList;
		private System.Windows.Forms.Label ctlLblDesc;
		private System.ComponentModel.IContainer components;

		public AppSearchFromTemplate () : base()
		{
			InitializeComponent();
		}

		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AppSearchFromTemplate));
			this.ctlTopDesc = new System.Windows.Forms.Label();
			this.ctlList = new System.Windows.Forms.ListBox();
			this.ctlLblDesc = new System.Windows.Forms.Label();
			this.SuspendLayout();
			//
			//OKBtn
			//
			this.OKBtn.Image = ((System.Drawing.Image)(resources.GetObject("OKBtn.Image")));
			this.OKBtn.ImageIndex = -1;
			this.OKBtn.Location = new System.Drawing.Point(312, 202);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.TabIndex = 3;
			//
			//CancelBtn
			//
			this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
			this.CancelBtn.Location = new System.Drawing.Point(312, 202);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.Visible = false;
			//
			//ctlTopDesc
			//
			this.ctlTopDesc.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.ctlTopDesc.Location = new System.Drawing.Point(8, 8);
			this.ctlTopDesc.Name = "ctlTopDesc";
			this.ctlTopDesc.Size = new System.Drawing.Size(392, 24);
			this.ctlTopDesc.TabIndex = 0;
			this.ctlTopDesc.Text = "From the list below, choose a predefined search to use.";
			//
			//ctlList
			//
			this.ctlList.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);

			this.ctlList.IntegralHeight = false;
			this.ctlList.Location = new System.Drawing.Point(8, 32);
			this.ctlList.Name = "ctlList";
			this.ctlList.ScrollAlwaysVisible = true;
			this.ctlList.Size = new System.Drawing.Size(392, 128);
			this.ctlList.TabIndex = 1;
			this.ctlList.SelectedIndexChanged += new System.EventHandler(this.ctlList_SelectedIndexChanged);
			//
			//ctlLblDesc
			//
			this.ctlLblDesc.Location = new System.Drawing.Point(8, 168);
			this.ctlLblDesc.Name = "ctlLblDesc";
			this.ctlLblDesc.Size = new System.Drawing.Size(392, 32);
			this.ctlLblDesc.TabIndex = 2;
			//
			//AppSearchFromTemplate
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(410, 232);
			this.Controls.Add(this.ctlLblDesc);
			this.Controls.Add(this.ctlList);
			this.Controls.Add(this.ctlTopDesc);
			this.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
			this.Name = "AppSearchFromTemplate";
			this.Text = "Application Search From Template";
			this.Controls.SetChildIndex(this.ctlTopDesc, 0);
			this.Controls.SetChildIndex(this.ctlList, 0);
			this.Controls.SetChildIndex(this.ctlLblDesc, 0);
			this.Controls.SetChildIndex(this.CancelBtn, 0);
			this.Controls.SetChildIndex(this.OKBtn, 0);
			this.ResumeLayout(false);
		}

		private void ctlList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.ctlList.SelectedIndex >= 0) {
				// Every list item must be an AppSearchTempl; any other item type makes this cast
				// throw InvalidCastException.
				AppSearchTempl app = (AppSearchTempl)this.ctlList.SelectedItem;
				this.ctlLblDesc.Text = app.Description;
			} else {
				this.ctlLblDesc.Text = "";
			}
		}
	}
}
