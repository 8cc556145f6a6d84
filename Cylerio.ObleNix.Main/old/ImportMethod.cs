/*
 * Shows a dialog that asks whether a database is opened raw for direct editing or converted into a
 * project. Direct editing is preselected. The Cancel button is disabled and hidden and the control
 * box is off, so OK is the only button offered.
 */
namespace Cylerio.ObleNix.Main
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using NETXP.Forms;

    public class ImportMethod : Dialog
    {
        private Label ctlLblTitle;
        private GroupBox ctlGBImportMethod;
        /// <summary>
        /// Both radio buttons are public so the code that shows the dialog can read which one is
        /// Checked. They share one group box, so checking one clears the other.
        /// </summary>
        public RadioButton ctlRBDirect;
        public RadioButton ctlRBReverseEng;
        private Label ctlLblDirect;
        private Label ctlLblASProj;
        private IContainer components = null;

        public ImportMethod()
        {
            this.InitializeComponent();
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
            System.Resources.ResourceManager manager = new System.Resources.ResourceManager(typeof(ImportMethod));
            this.ctlLblTitle = new Label();
            this.ctlGBImportMethod = new GroupBox();
            this.ctlRBDirect = new RadioButton();
            this.ctlRBReverseEng = new RadioButton();
            this.ctlLblDirect = new Label();
            this.ctlLblASProj = new Label();
            this.ctlGBImportMethod.SuspendLayout();
            base.SuspendLayout();
            this.OKBtn.Image = (Image) manager.GetObject("OKBtn.Image");
            this.OKBtn.ImageIndex = -1;
            this.OKBtn.Location = new Point(0x150, 0xea);
            this.OKBtn.Name = "OKBtn";
            this.CancelBtn.Enabled = false;
            this.CancelBtn.Image = (Image) manager.GetObject("CancelBtn.Image");
            this.CancelBtn.Location = new Point(0x150, 0xea);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Visible = false;
            this.ctlLblTitle.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            this.ctlLblTitle.Location = new Point(8, 8);
            this.ctlLblTitle.Name = "ctlLblTitle";
            this.ctlLblTitle.Size = new Size(0x1a0, 0x30);
            this.ctlLblTitle.TabIndex = 2;
            this.ctlLblTitle.Text = "MSI and MSM databases can be imported raw for direct editing or transformed (reverse engineered) into full-featured ObleNix projects. Choose the method of import you'd like to use:";
            this.ctlGBImportMethod.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom;
            this.ctlGBImportMethod.Controls.Add(this.ctlLblASProj);
            this.ctlGBImportMethod.Controls.Add(this.ctlLblDirect);
            this.ctlGBImportMethod.Controls.Add(this.ctlRBReverseEng);
            this.ctlGBImportMethod.Controls.Add(this.ctlRBDirect);
            this.ctlGBImportMethod.FlatStyle = FlatStyle.System;
            this.ctlGBImportMethod.Location = new Point(8, 0x38);
            this.ctlGBImportMethod.Name = "ctlGBImportMethod";
            this.ctlGBImportMethod.Size = new Size(0x1a0, 0xa8);
            this.ctlGBImportMethod.TabIndex = 3;
            this.ctlGBImportMethod.TabStop = false;
            this.ctlGBImportMethod.Text = "Import Method";
            this.ctlRBDirect.Checked = true;
            this.ctlRBDirect.FlatStyle = FlatStyle.System;
            this.ctlRBDirect.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.ctlRBDirect.Location = new Point(0x10, 0x18);
            this.ctlRBDirect.Name = "ctlRBDirect";
            this.ctlRBDirect.Size = new Size(0x170, 0x18);
            this.ctlRBDirect.TabIndex = 0;
            this.ctlRBDirect.TabStop = true;
            this.ctlRBDirect.Text = "Open for direct editing";
            this.ctlRBReverseEng.FlatStyle = FlatStyle.System;
            this.ctlRBReverseEng.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.ctlRBReverseEng.Location = new Point(0x10, 0x58);
            this.ctlRBReverseEng.Name = "ctlRBReverseEng";
            this.ctlRBReverseEng.Size = new Size(0x170, 0x18);
            this.ctlRBReverseEng.TabIndex = 1;
            this.ctlRBReverseEng.Text = "Convert to ObleNix project";
            this.ctlLblDirect.Location = new Point(0x20, 0x30);
            this.ctlLblDirect.Name = "ctlLblDirect";
            this.ctlLblDirect.Size = new Size(0x160, 0x20);
            this.ctlLblDirect.TabIndex = 2;
            this.ctlLblDirect.Text = "This method creates a blank project and imports the database directly into the project. You cannot add new files to the project.";
            this.ctlLblASProj.Location = new Point(0x20, 0x70);
            this.ctlLblASProj.Name = "ctlLblASProj";
            this.ctlLblASProj.Size = new Size(0x160, 0x30);
            this.ctlLblASProj.TabIndex = 3;
            this.ctlLblASProj.Text = "This method converts this database into an ObleNix project. This allows you to add files to the project and create separate build configurations.";
            this.AutoScaleBaseSize = new Size(5, 14);
            this.CancelButton = null;
            base.ClientSize = new Size(0x1b2, 0x108);
            base.ControlBox = false;
            base.Controls.Add(this.ctlGBImportMethod);
            base.Controls.Add(this.ctlLblTitle);
            this.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            base.Name = "ImportMethod";
            this.Text = "Import Method";
            base.Controls.SetChildIndex(this.CancelBtn, 0);
            base.Controls.SetChildIndex(this.ctlLblTitle, 0);
            base.Controls.SetChildIndex(this.ctlGBImportMethod, 0);
            base.Controls.SetChildIndex(this.OKBtn, 0);
            this.ctlGBImportMethod.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}
