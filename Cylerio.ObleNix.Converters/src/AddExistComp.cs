namespace Cylerio.ObleNix.Converters
{
    using System;
    using System.Collections.Specialized;
    using Cylerio.ObleNix.Library;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;

    /// <summary>
    /// Summary description for AddExistComp.
    /// </summary>
    public class AddExistComp : NETXP.Forms.Dialog
    {
        #region Variables
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Label ctlLabel;
        private System.Windows.Forms.ListView ctlListView;
        private System.Windows.Forms.ImageList cmpImageList;
        public StringCollection SelectedItems;
        #endregion

        #region Constructor
        public AddExistComp()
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
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion

        #region InitializeComponent
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not edit the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ResourceManager resources = new ResourceManager(typeof(AddExistComp));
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
            this.ctlLabel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.ctlLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ctlLabel.Location = new System.Drawing.Point(8, 8);
            this.ctlLabel.Name = "ctlLabel";
            this.ctlLabel.Size = new System.Drawing.Size(440, 24);
            this.ctlLabel.TabIndex = 2;
            this.ctlLabel.Text = "Components available:";
            // 
            // ctlListView
            // 
            this.ctlListView.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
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

        #region ctlListView_SelectedIndexChanged
        private void ctlListView_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.ctlListView.SelectedItems != null && this.ctlListView.SelectedItems.Count > 0)
            {
                this.OKBtn.Enabled = true;
            }
            else
            {
                this.OKBtn.Enabled = false;
            }
        }
        #endregion

        #region OKBtn_Click
        private void OKBtn_Click(object sender, System.EventArgs e)
        {
            this.SelectedItems = new StringCollection();
            foreach(ListViewItem curItem in this.ctlListView.SelectedItems)
            {
                this.SelectedItems.Add(curItem.Text);
            }
        }
        #endregion

        #region AddExistComp_Load
        private void AddExistComp_Load(object sender, System.EventArgs e)
        {
            foreach(DataRow row in Utility.CurrentProject.Tables["Component"].Rows)
            {
                this.ctlListView.Items.Add(row["Component"].ToString(), 0);
            }
        }
        #endregion
    }
}
