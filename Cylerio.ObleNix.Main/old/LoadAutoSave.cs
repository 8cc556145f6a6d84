/*
 * Shows auto-saved projects in a checkbox list with Name and Path columns. The list view is public
 * and is left empty here, so adding items and reading which are checked is up to the code that
 * shows the dialog.
 */
namespace Cylerio.ObleNix.Main
{
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Resources;
    using System.Windows.Forms;
    using ASDev.Library;
    using NETXP.Forms;
    using NETXP.Library.XML;

    public class LoadAutoSave : Dialog
    {
        /// <summary>
        /// The user picks projects with checkmarks, not by selecting rows, because MultiSelect is
        /// off. Items sort ascending by their first-column text.
        /// </summary>
        public ListView ctlListView;
        private ImageList cmpImgList;
        private IContainer components = null;
        private ColumnHeader cmpColName;
        private ColumnHeader cmpColPath;
        private Label ctlLblTitle;

        public LoadAutoSave()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The components container owns cmpImgList, so disposing it here also releases the image
        /// list.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            System.Resources.ResourceManager manager = new System.Resources.ResourceManager(typeof(LoadAutoSave));
            this.ctlListView = new ListView();
            this.cmpColName = new ColumnHeader();
            this.cmpColPath = new ColumnHeader();
            this.cmpImgList = new ImageList(this.components);
            this.ctlLblTitle = new Label();
            base.SuspendLayout();
            this.OKBtn.Image = (Image) manager.GetObject("OKBtn.Image");
            this.OKBtn.ImageIndex = -1;
            this.OKBtn.Location = new Point(210, 0x162);
            this.OKBtn.Name = "OKBtn";
            this.CancelBtn.Image = (Image) manager.GetObject("CancelBtn.Image");
            this.CancelBtn.Location = new Point(0x130, 0x162);
            this.CancelBtn.Name = "CancelBtn";
            this.ctlListView.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom;
            this.ctlListView.CheckBoxes = true;
            this.ctlListView.Columns.AddRange(new ColumnHeader[] { this.cmpColName, this.cmpColPath });
            this.ctlListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.ctlListView.HideSelection = false;
            this.ctlListView.LargeImageList = this.cmpImgList;
            this.ctlListView.Location = new Point(8, 80);
            this.ctlListView.MultiSelect = false;
            this.ctlListView.Name = "ctlListView";
            this.ctlListView.Size = new Size(0x180, 0x108);
            this.ctlListView.SmallImageList = this.cmpImgList;
            this.ctlListView.Sorting = SortOrder.Ascending;
            this.ctlListView.TabIndex = 2;
            this.ctlListView.View = View.Details;
            this.cmpColName.Text = "Name";
            this.cmpColName.Width = 100;
            this.cmpColPath.Text = "Path";
            this.cmpColPath.Width = 250;
            this.cmpImgList.ColorDepth = ColorDepth.Depth32Bit;
            this.cmpImgList.ImageSize = new Size(16, 16);
            this.cmpImgList.ImageStream = (ImageListStreamer) manager.GetObject("cmpImgList.ImageStream");
            this.cmpImgList.TransparentColor = Color.Transparent;
            this.ctlLblTitle.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            this.ctlLblTitle.Location = new Point(8, 8);
            this.ctlLblTitle.Name = "ctlLblTitle";
            this.ctlLblTitle.Size = new Size(0x180, 0x48);
            this.ctlLblTitle.TabIndex = 3;
            this.ctlLblTitle.Text = "The following projects were automatically saved while you were working on them. If you lost data the last time you ran ObleNix due to a crash, you may still recover the projects below. Select the projects you wish to recover by placing a checkmark next to each project, then click OK to recover the selected projects.";
            this.AutoScaleBaseSize = new Size(5, 14);
            base.ClientSize = new Size(0x192, 0x180);
            base.Controls.Add(this.ctlLblTitle);
            base.Controls.Add(this.ctlListView);
            this.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            base.Name = "LoadAutoSave";
            this.Text = "Recover Project";
            base.Controls.SetChildIndex(this.ctlListView, 0);
            base.Controls.SetChildIndex(this.ctlLblTitle, 0);
            base.Controls.SetChildIndex(this.OKBtn, 0);
            base.Controls.SetChildIndex(this.CancelBtn, 0);
            base.ResumeLayout(false);
        }
    }
}
