/*
 * Shows a black dialog without a control box whose label holds the text of Support\Semiramis.txt,
 * and scrolls that text with a timer until the form closes itself.
 */
namespace Cylerio.ObleNix.Main
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    public class SemiramisFrm : Form
    {
        private Label ctlAtlantis;
        private Timer cmpTimer;
        private int ticks;
        private IContainer components;

        public SemiramisFrm()
        {
            this.InitializeComponent();
            // The file is read whole when the form is built, so if it can't be opened the
            // constructor throws.
            StreamReader reader = new StreamReader(Application.StartupPath + @"\Support\Semiramis.txt");
            this.ctlAtlantis.Text = reader.ReadToEnd();
            reader.Close();
        }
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
            this.ctlAtlantis = new Label();
            this.cmpTimer = new Timer(this.components);
            base.SuspendLayout();
            this.ctlAtlantis.Font = new Font("Trebuchet MS", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.ctlAtlantis.Location = new Point(40, 0x18);
            this.ctlAtlantis.Name = "ctlAtlantis";
            this.ctlAtlantis.Size = new Size(0x200, 0x200);
            this.ctlAtlantis.TabIndex = 0;
            this.ctlAtlantis.TextAlign = ContentAlignment.TopCenter;
            this.cmpTimer.Enabled = true;
            this.cmpTimer.Tick += new EventHandler(this.cmpTimer_Tick);
            base.AutoScaleBaseSize = new Size(5, 13);
            this.BackColor = Color.Black;
            base.ClientSize = new Size(0x252, 0x238);
            base.ControlBox = false;
            base.Controls.Add(this.ctlAtlantis);
            this.ForeColor = Color.Cornsilk;
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "SemiramisFrm";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Semiramis = Columbia, High Priestess";
            base.KeyDown += new KeyEventHandler(this.AtlantisFrm_KeyDown);
            base.ResumeLayout(false);
        }

        private void cmpTimer_Tick(object sender, EventArgs e)
        {
            // The first 100 ticks are a pause; after that each tick moves the label up one pixel
            // and grows it by one, and at tick 1150 the form closes.
            if (this.ticks >= 100)
            {
                this.ctlAtlantis.Top--;
                this.ctlAtlantis.Height++;
                if (this.ticks >= 0x47e)
                {
                    this.cmpTimer.Stop();
                    base.Close();
                }
            }
            this.ticks++;
        }
        private void AtlantisFrm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Jumping to 1140 skips any remaining pause and leaves ten more scrolling ticks
                // before the close at 1150.
                this.ticks = 0x474;
            }
        }
    }
}
