namespace Cylerio.ObleNix.Converters
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Resources;
    using System.Windows.Forms;
    using NETXP.Win32;
    using NETXP.Library;

    /// <summary>
    /// Summary description for IconIndexPicker.
    /// </summary>
    public class IconIndexPicker : NETXP.Forms.Dialog
    {
        #region Variables
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Label ctlLabel;
        private System.Windows.Forms.ListView ctlListView;
        public int IconIndex;
        public byte[] FileData;
        #endregion

        #region Constructor
        public IconIndexPicker()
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
            ResourceManager resources = new ResourceManager(typeof(IconIndexPicker));
            this.ctlLabel = new System.Windows.Forms.Label();
            this.ctlListView = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // OKBtn
            // 
            this.OKBtn.Image = ((System.Drawing.Image)(resources.GetObject("OKBtn.Image")));
            this.OKBtn.ImageIndex = -1;
            this.OKBtn.Location = new System.Drawing.Point(154, 210);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
            // 
            // CancelBtn
            // 
            this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
            this.CancelBtn.Location = new System.Drawing.Point(248, 210);
            this.CancelBtn.Name = "CancelBtn";
            // 
            // ctlLabel
            // 
            this.ctlLabel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.ctlLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ctlLabel.Location = new System.Drawing.Point(8, 8);
            this.ctlLabel.Name = "ctlLabel";
            this.ctlLabel.Size = new System.Drawing.Size(328, 24);
            this.ctlLabel.TabIndex = 2;
            this.ctlLabel.Text = "Choose an icon from this list:";
            // 
            // ctlListView
            // 
            this.ctlListView.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.ctlListView.HideSelection = false;
            this.ctlListView.Location = new System.Drawing.Point(8, 32);
            this.ctlListView.MultiSelect = false;
            this.ctlListView.Name = "ctlListView";
            this.ctlListView.Size = new System.Drawing.Size(328, 170);
            this.ctlListView.TabIndex = 3;
            // 
            // IconIndexPicker
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(346, 240);
            this.Controls.Add(this.ctlListView);
            this.Controls.Add(this.ctlLabel);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "IconIndexPicker";
            this.Text = "Choose Icon Index";
            this.Load += new System.EventHandler(this.IconIndexPicker_Load);
            this.Controls.SetChildIndex(this.ctlLabel, 0);
            this.Controls.SetChildIndex(this.ctlListView, 0);
            this.Controls.SetChildIndex(this.OKBtn, 0);
            this.Controls.SetChildIndex(this.CancelBtn, 0);
            this.ResumeLayout(false);

        }
        #endregion

        #region IconIndexPicker_Load
        private void IconIndexPicker_Load(object sender, System.EventArgs e)
        {
            IntPtr instance = Process.GetCurrentProcess().Handle;
            string tempfile = Path.GetTempFileName();
            FileStream fs = new FileStream(tempfile, FileMode.Open, FileAccess.Write, FileShare.Write);
            try
            {
                fs.Write(this.FileData, 0, this.FileData.Length);
            }
            catch (NullReferenceException) {}
            fs.Close();
            int count = API.ExtractIcon(instance, tempfile, -1);
            if (count == 0)
            {
                Msg.Notify(this, Application.ProductName, "The file specified does not contain any icons.");
                this.Close();
            }
            else
            {
                ImageList iconList = new ImageList();
                iconList.ImageSize = new Size(32, 32);
                iconList.ColorDepth = ColorDepth.Depth32Bit;
                for (int i=0;i<count;i++)
                {
                    int iconhandle = API.ExtractIcon(instance, tempfile, i);
                    if (iconhandle > 1) // 0=Failed, 1=No icons
                    {
                        IntPtr icohandle = new IntPtr(iconhandle);
                        iconList.Images.Add(Icon.FromHandle(icohandle).ToBitmap());	
                        API.DestroyIcon(icohandle);
                    }
                }
                this.ctlListView.LargeImageList = iconList;
                this.ctlListView.SmallImageList = iconList;
                for (int i=0;i<count;i++)
                {
                    this.ctlListView.Items.Add(i.ToString(), i);
                }
                try
                {
                    this.ctlListView.Items[this.IconIndex].Selected = true;
                }
                catch(Exception)
                {
                    this.ctlListView.Items[0].Selected = true;
                }
            }
        }
        #endregion

        #region OKBtn_Click
        private void OKBtn_Click(object sender, System.EventArgs e)
        {
            if (this.ctlListView.SelectedItems != null && this.ctlListView.SelectedItems.Count > 0)
            {
                this.IconIndex = this.ctlListView.SelectedItems[0].Index;
            }
            else
            {
                this.IconIndex = 0;
            }
        }
        #endregion
    }
}
