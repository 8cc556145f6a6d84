/*
 * Lists the current project's components in a dialog and lets the user pick one or more. Loading
 * fills the list from the project's Component table, each selection change turns the OK button on
 * or off, and clicking OK copies the selected names into SelectedItems for the caller.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Lets the user select existing components of the current project.
	/// </summary>
	public class AddExistComp : NETXP.Forms.Dialog
	{
		private System.Windows.Forms.Label ctlLabel;
        private System.Windows.Forms.ListView ctlListView;
		private System.ComponentModel.IContainer components;
        /// <summary>
        /// Stays null until OK is clicked; each click replaces it with a new collection holding the
        /// text of every selected item, so callers should read it only after OK.
        /// </summary>
        public  System.Collections.Specialized.StringCollection SelectedItems;
        private System.Windows.Forms.ImageList cmpImageList;

		public AddExistComp()
		{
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
			this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AddExistComp));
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
            this.ctlLabel.Text = "Components available:";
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
            // AddExistComp
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(458, 360);
            this.Controls.Add(this.ctlListView);
            this.Controls.Add(this.ctlLabel);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "AddExistComp";
            this.Text = "Add Existing Components";
            this.Load += new System.EventHandler(this.AddExistComp_Load);
            this.Controls.SetChildIndex(this.ctlLabel, 0);
            this.Controls.SetChildIndex(this.ctlListView, 0);
            this.Controls.SetChildIndex(this.OKBtn, 0);
            this.Controls.SetChildIndex(this.CancelBtn, 0);
            this.ResumeLayout(false);

		}
		#endregion

        private void ctlListView_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // OK is enabled only while at least one item is selected, so clearing the selection
            // disables it again and matches the disabled state set at design time.
            if (
            (ctlListView.SelectedItems != null) && 
            (ctlListView.SelectedItems.Count > 0)
            )
            {
                OKBtn.Enabled = true;
            }
            else
            {
                OKBtn.Enabled = false;
            }
        }

        private void OKBtn_Click(object sender, System.EventArgs e)
        {
            SelectedItems = new StringCollection();

            foreach (ListViewItem item in ctlListView.SelectedItems)
            {
                SelectedItems.Add(item.Text);
            }
        }

        private void AddExistComp_Load(object sender, System.EventArgs e)
        {
            // Each row of the project's "Component" table becomes one list entry using image index
            // 0, and the list shows them in ascending order; duplicate names are added as separate
            // entries.
            foreach (DataRow row in Library.Utility.CurrentProject.Tables["Component"].Rows)
            {
                ctlListView.Items.Add(row["Component"].ToString(), 0);
            }
        }
	}
}
