/*
 * Lists a fixed "Blank Form" entry followed by each file in the Support\Templates folder under the
 * start directory, and on each selection stores the chosen index and template path in public
 * fields, enabling OK only while something is selected.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Used to browse for a template.
	/// </summary>
	public class NewDlgFromTemplate : NETXP.Forms.Dialog
	{
		private System.Windows.Forms.Label ctlTopDesc;
		private System.Windows.Forms.ListView ctlList;
		private System.Windows.Forms.ImageList cmpImgList;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Null both before any choice and when the blank form is chosen.
		/// </summary>
		public string SelFile = null;
		public int SelIdx = -1;

		public NewDlgFromTemplate()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NewDlgFromTemplate));
			System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("Blank Form", 0);
			this.ctlTopDesc = new System.Windows.Forms.Label();
			this.ctlList = new System.Windows.Forms.ListView();
			this.cmpImgList = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// OKBtn
			// 
			this.OKBtn.Enabled = false;
			this.OKBtn.Image = ((System.Drawing.Image)(resources.GetObject("OKBtn.Image")));
			this.OKBtn.ImageIndex = -1;
			this.OKBtn.Location = new System.Drawing.Point(224, 210);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.TabIndex = 2;
			// 
			// CancelBtn
			// 
			this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
			this.CancelBtn.Location = new System.Drawing.Point(320, 210);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.TabIndex = 3;
			// 
			// ctlTopDesc
			// 
			this.ctlTopDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlTopDesc.Location = new System.Drawing.Point(8, 8);
			this.ctlTopDesc.Name = "ctlTopDesc";
			this.ctlTopDesc.Size = new System.Drawing.Size(400, 24);
			this.ctlTopDesc.TabIndex = 0;
			this.ctlTopDesc.Text = "From the list below, choose a form to use as a template.";
			// 
			// ctlList
			// 
			this.ctlList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlList.HideSelection = false;
			this.ctlList.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																					 listViewItem1});
			this.ctlList.LargeImageList = this.cmpImgList;
			this.ctlList.Location = new System.Drawing.Point(8, 32);
			this.ctlList.MultiSelect = false;
			this.ctlList.Name = "ctlList";
			this.ctlList.Size = new System.Drawing.Size(400, 168);
			this.ctlList.SmallImageList = this.cmpImgList;
			this.ctlList.TabIndex = 1;
			this.ctlList.SelectedIndexChanged += new System.EventHandler(this.ctlList_SelectedIndexChanged);
			// 
			// cmpImgList
			// 
			this.cmpImgList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.cmpImgList.ImageSize = new System.Drawing.Size(32, 32);
			this.cmpImgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImgList.ImageStream")));
			this.cmpImgList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// NewDlgFromTemplate
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(418, 240);
			this.Controls.Add(this.ctlList);
			this.Controls.Add(this.ctlTopDesc);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "NewDlgFromTemplate";
			this.Text = "New Form";
			this.Load += new System.EventHandler(this.NewDlgFromTemplate_Load);
			this.Controls.SetChildIndex(this.ctlTopDesc, 0);
			this.Controls.SetChildIndex(this.ctlList, 0);
			this.Controls.SetChildIndex(this.CancelBtn, 0);
			this.Controls.SetChildIndex(this.OKBtn, 0);
			this.ResumeLayout(false);

		}
		#endregion

		private void NewDlgFromTemplate_Load(object sender, System.EventArgs e)
		{
			string[] files = Directory.GetFiles(Application.StartupPath + @"\Support\Templates");
			foreach (string fileName in files)
			{
				string n = Path.GetFileNameWithoutExtension(fileName);
				// Added after "Blank Form", so template files start at index 1; all share image 0.
				this.ctlList.Items.Add(n, 0);
			}
		}

		private void ctlList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (ctlList.SelectedItems != null && ctlList.SelectedItems.Count > 0)
			{
				SelIdx = ctlList.SelectedIndices[0];
				// Index 0 is the blank form, which has no file; other entries map back to a
				// template path as name plus ".xml".
				if (SelIdx > 0)
					SelFile = Application.StartupPath + @"\Support\Templates\" + ctlList.SelectedItems[0].Text + ".xml";
				else
					SelFile = null;
				OKBtn.Enabled = true;
			}
			else
			{
				// An empty selection clears both fields and disables OK, so no earlier choice
				// remains.
				SelIdx = -1;
				SelFile = null;
				OKBtn.Enabled = false;
			}
		}
	}
}
