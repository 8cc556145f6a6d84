/*
 * Dialog that lists tables from the installer schema file that the current project does not yet
 * contain. The user picks some, and OK copies their names into SelectedItems for the caller to
 * read after the dialog closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.IO;
using System.Data;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	public class AddExistTable : NETXP.Forms.Dialog
	{
		private System.Windows.Forms.Label ctlLabel;
		private System.Windows.Forms.ListView ctlListView;
		private System.Windows.Forms.ImageList cmpImageList;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Null until OK is clicked; each click replaces it with a fresh collection.
		/// </summary>
		public StringCollection SelectedItems;

		public AddExistTable()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null ) components.Dispose();
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AddExistTable));
			this.ctlLabel = new System.Windows.Forms.Label();
			this.ctlListView = new System.Windows.Forms.ListView();
			this.cmpImageList = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// OKBtn
			// 
			this.OKBtn.Enabled = false;
			this.OKBtn.Image = ((System.Drawing.Image)(resources.GetObject("OKBtn.Image")));
			this.OKBtn.ImageIndex = -1;
			this.OKBtn.Location = new System.Drawing.Point(266, 330);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
			// 
			// CancelBtn
			// 
			this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
			this.CancelBtn.Location = new System.Drawing.Point(360, 330);
			this.CancelBtn.Name = "CancelBtn";
			// 
			// ctlLabel
			// 
			this.ctlLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlLabel.Location = new System.Drawing.Point(8, 8);
			this.ctlLabel.Name = "ctlLabel";
			this.ctlLabel.Size = new System.Drawing.Size(440, 24);
			this.ctlLabel.TabIndex = 2;
			this.ctlLabel.Text = "Tables available:";
			// 
			// ctlListView
			// 
			this.ctlListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlListView.HideSelection = false;
			this.ctlListView.LargeImageList = this.cmpImageList;
			this.ctlListView.Location = new System.Drawing.Point(8, 32);
			this.ctlListView.Name = "ctlListView";
			this.ctlListView.Size = new System.Drawing.Size(440, 290);
			this.ctlListView.SmallImageList = this.cmpImageList;
			this.ctlListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.ctlListView.TabIndex = 3;
			this.ctlListView.View = System.Windows.Forms.View.List;
			this.ctlListView.SelectedIndexChanged += new System.EventHandler(this.ctlListView_SelectedIndexChanged);
			// 
			// cmpImageList
			// 
			this.cmpImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.cmpImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.cmpImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImageList.ImageStream")));
			this.cmpImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// AddExistTable
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(458, 360);
			this.Controls.Add(this.ctlListView);
			this.Controls.Add(this.ctlLabel);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "AddExistTable";
			this.Text = "Add Predefined Tables";
			this.Load += new System.EventHandler(this.AddExistComp_Load);
			this.Controls.SetChildIndex(this.ctlLabel, 0);
			this.Controls.SetChildIndex(this.ctlListView, 0);
			this.Controls.SetChildIndex(this.OKBtn, 0);
			this.Controls.SetChildIndex(this.CancelBtn, 0);
			this.ResumeLayout(false);
		}

		#region Event Handlers

		/// <summary>
		/// Keeps OK disabled unless at least one item is selected, matching the disabled state set
		/// in InitializeComponent.
		/// </summary>
		private void ctlListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			if ( ctlListView.SelectedItems != null && ctlListView.SelectedItems.Count > 0 )
			{
				OKBtn.Enabled = true;
			}
			else
			{
				OKBtn.Enabled = false;
			}
		}

		private void OKBtn_Click(object sender, EventArgs e)
		{
			SelectedItems = new StringCollection();
			foreach( ListViewItem item in ctlListView.SelectedItems )
			{
				SelectedItems.Add(item.Text);
			}
		}

		private void AddExistComp_Load(object sender, EventArgs e)
		{
			// Example: DataSetName "ProjData" gives Installer\ProjSchema.xml under the startup
			// folder. Replace swaps every "Data", not just a trailing one. If the file is missing,
			// the list stays empty.
			string path = Application.StartupPath + @"\Installer\" + (Utility.CurrentProject.DataSetName).Replace("Data", "Schema.xml");
			if ( File.Exists(path) )
			{
				DataSet dataSetname = new DataSet(Utility.CurrentProject.DataSetName);
				dataSetname.ReadXml(path, XmlReadMode.ReadSchema);
				foreach(DataTable table in dataSetname.Tables)
				{
					if (!Utility.CurrentProject.Tables.Contains(table.TableName))
					{
						this.ctlListView.Items.Add(table.TableName, 0);
					}
				}
			}
		}

		#endregion
	}
}
