/*
 * Recovery dialog that shows autosaved projects in a checkbox list view with Name and Path
 * columns, sorted ascending, with single selection and OK and Cancel buttons.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cylerio.ObleNix.Main
{
	/// <summary>
	/// Summary description for LoadAutoSave.
	/// </summary>
	public class LoadAutoSave : NETXP.Forms.Dialog
	{
		/// <summary>
		/// Nothing in this class adds items; being public, code outside can fill the list and then
		/// read which items are checked.
		/// </summary>
		public System.Windows.Forms.ListView ctlListView;
		private System.Windows.Forms.ImageList cmpImgList;
		private System.Windows.Forms.ColumnHeader cmpColName;
		private System.Windows.Forms.ColumnHeader cmpColPath;
		private System.Windows.Forms.Label ctlLblTitle;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public LoadAutoSave()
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
				// cmpImgList is created with components as its container, so disposing components
				// also frees the image list.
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LoadAutoSave));
			this.ctlListView = new System.Windows.Forms.ListView();
			this.cmpColName = new System.Windows.Forms.ColumnHeader();
			this.cmpColPath = new System.Windows.Forms.ColumnHeader();
			this.cmpImgList = new System.Windows.Forms.ImageList(this.components);
			this.ctlLblTitle = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// OKBtn
			// 
			this.OKBtn.Image = ((System.Drawing.Image)(resources.GetObject("OKBtn.Image")));
			this.OKBtn.ImageIndex = -1;
			this.OKBtn.Location = new System.Drawing.Point(210, 354);
			this.OKBtn.Name = "OKBtn";
			// 
			// CancelBtn
			// 
			this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
			this.CancelBtn.Location = new System.Drawing.Point(304, 354);
			this.CancelBtn.Name = "CancelBtn";
			// 
			// ctlListView
			// 
			this.ctlListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlListView.CheckBoxes = true;
			this.ctlListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						  this.cmpColName,
																						  this.cmpColPath});
			this.ctlListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.ctlListView.HideSelection = false;
			this.ctlListView.LargeImageList = this.cmpImgList;
			this.ctlListView.Location = new System.Drawing.Point(8, 80);
			this.ctlListView.MultiSelect = false;
			this.ctlListView.Name = "ctlListView";
			this.ctlListView.Size = new System.Drawing.Size(384, 264);
			this.ctlListView.SmallImageList = this.cmpImgList;
			this.ctlListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.ctlListView.TabIndex = 2;
			this.ctlListView.View = System.Windows.Forms.View.Details;
			// 
			// cmpColName
			// 
			this.cmpColName.Text = "Name";
			this.cmpColName.Width = 100;
			// 
			// cmpColPath
			// 
			this.cmpColPath.Text = "Path";
			this.cmpColPath.Width = 250;
			// 
			// cmpImgList
			// 
			this.cmpImgList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.cmpImgList.ImageSize = new System.Drawing.Size(16, 16);
			this.cmpImgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImgList.ImageStream")));
			this.cmpImgList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ctlLblTitle
			// 
			this.ctlLblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlLblTitle.Location = new System.Drawing.Point(8, 8);
			this.ctlLblTitle.Name = "ctlLblTitle";
			this.ctlLblTitle.Size = new System.Drawing.Size(384, 72);
			this.ctlLblTitle.TabIndex = 3;
			this.ctlLblTitle.Text = "The following projects were automatically saved while you were working on them. I" +
				"f you lost data the last time you ran ObleNix due to a crash, you may still re" +
				"cover the projects below. Select the projects you wish to recover by placing a c" +
				"heckmark next to each project, then click OK to recover the selected projects.";
			// 
			// LoadAutoSave
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(402, 384);
			this.Controls.Add(this.ctlLblTitle);
			this.Controls.Add(this.ctlListView);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "LoadAutoSave";
			this.Text = "Recover Project";
			this.Controls.SetChildIndex(this.ctlListView, 0);
			this.Controls.SetChildIndex(this.ctlLblTitle, 0);
			this.Controls.SetChildIndex(this.OKBtn, 0);
			this.Controls.SetChildIndex(this.CancelBtn, 0);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
