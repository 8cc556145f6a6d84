/*
 * Draws one row: a clickable link with an icon that fills the space, and a date label 128 pixels
 * wide docked to the right. Both are public so their texts can be set from outside.
 */
namespace Cylerio.ObleNix.Main
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;

    public class RecentItem : UserControl
    {
        private Container components = null;
        public Label ctlLblModified;
        public NETXP.Controls.TaskPane.XPLink ctlLnkName;

        public RecentItem()
        {
            this.InitializeComponent();
            // Docking to Top after setup means several items added to one parent stack as 20-pixel
            // rows.
            base.Dock = DockStyle.Top;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ResourceManager manager = new ResourceManager(typeof(RecentItem));
            this.ctlLblModified = new Label();
            this.ctlLnkName = new NETXP.Controls.TaskPane.XPLink();
            base.SuspendLayout();
            this.ctlLblModified.Dock = DockStyle.Right;
            this.ctlLblModified.Location = new Point(0xc0, 0);
            this.ctlLblModified.Name = "ctlLblModified";
            this.ctlLblModified.Size = new Size(0x80, 20);
            this.ctlLblModified.TabIndex = 0;
            this.ctlLblModified.Text = "November 30, 2004";
            this.ctlLblModified.TextAlign = ContentAlignment.MiddleLeft;
            this.ctlLnkName.BackColor = Color.Transparent;
            this.ctlLnkName.Cursor = Cursors.Hand;
            this.ctlLnkName.Dock = DockStyle.Fill;
            this.ctlLnkName.ForeColor = Color.Black;
            this.ctlLnkName.HotForeColor = Color.FromArgb(0, 0, 0x40);
            this.ctlLnkName.Image = (Image) manager.GetObject("ctlLnkName.Image");
            this.ctlLnkName.ImageAlign = ContentAlignment.MiddleLeft;
            this.ctlLnkName.Location = new Point(0, 0);
            this.ctlLnkName.Name = "ctlLnkName";
            this.ctlLnkName.Size = new Size(0xc0, 20);
            this.ctlLnkName.TabIndex = 1;
            this.ctlLnkName.Text = "Project.asproj";
            this.ctlLnkName.TextAlign = ContentAlignment.MiddleLeft;
            this.ctlLnkName.UseColorTable = false;
            base.Controls.Add(this.ctlLnkName);
            base.Controls.Add(this.ctlLblModified);
            base.Name = "RecentItem";
            base.Size = new Size(320, 20);
            base.ResumeLayout(false);
        }
    }
}
