/*
 * Shows a fixed-size About dialog that fills its labels with license details at construction, then
 * on load with the product version and one row per assembly loaded in the current application
 * domain. The license labels change only when Utility reports a license; otherwise the designer
 * defaults remain. Two labels open further modal dialogs: double-clicking the small italic label
 * opens AtlantisFrm, and a second click on the edition label opens SemiramisFrm.
 */
namespace Cylerio.ObleNix.Main
{
    using Cylerio.ObleNix.Library;
    using NETXP.Controls;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;

    public class About : Form
    {
        private IContainer components;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ImageList cmpIL;
        public XPButton CloseButton;
        private Label ctlAtlantis;
        public GroupBox VerInfoGrp;
        public Label ProdEdition;
        public Label SerialNo;
        public Label Company;
        public Label CompanyLabel;
        public Label LicTo;
        public Label LicToLabel;
        public Label CopyrightLabel;
        public Label ProdVer;
        public Label ProdVerLabel;
        public GroupBox AssembliesGrp;
        public ListView ListOfAssemblies;
        public Label AppDesc;
        public Label AppName;
        public Panel MainPanel;
        public XPictureBox Logo;

        public About()
        {
            this.InitializeComponent();
            int num;
            string str;
            Utility.MainForm.GetLicenseDetails(out num, out str);
            // Without a license the labels keep their designer texts, "Shareware" and "N/A"; with
            // one, num is shown beside the "Number of Copies:" caption.
            if (Utility.IsLicensed())
            {
                this.LicTo.Text = "Full Version";
                this.Company.Text = num.ToString();
            }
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
            ComponentResourceManager manager = new ComponentResourceManager(typeof(About));
            this.CloseButton = new XPButton();
            this.Logo = new XPictureBox();
            this.MainPanel = new Panel();
            this.ctlAtlantis = new Label();
            this.VerInfoGrp = new GroupBox();
            this.ProdEdition = new Label();
            this.Company = new Label();
            this.CompanyLabel = new Label();
            this.LicTo = new Label();
            this.LicToLabel = new Label();
            this.CopyrightLabel = new Label();
            this.ProdVer = new Label();
            this.ProdVerLabel = new Label();
            this.SerialNo = new Label();
            this.AssembliesGrp = new GroupBox();
            this.ListOfAssemblies = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.columnHeader3 = new ColumnHeader();
            this.cmpIL = new ImageList(this.components);
            this.AppDesc = new Label();
            this.AppName = new Label();
            this.MainPanel.SuspendLayout();
            this.VerInfoGrp.SuspendLayout();
            this.AssembliesGrp.SuspendLayout();
            base.SuspendLayout();
            this.CloseButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.CloseButton.BackColor = SystemColors.Control;
            this.CloseButton.DialogResult = DialogResult.Cancel;
            this.CloseButton.FlatStyle = FlatStyle.Flat;
            this.CloseButton.Image = (Image) manager.GetObject("CloseButton.Image");
            this.CloseButton.Location = new Point(0x1ac, 0x147);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new Size(0x58, 0x17);
            this.CloseButton.TabIndex = 2;
            this.CloseButton.Text = "&Close";
            this.CloseButton.UseVisualStyleBackColor = false;
            this.CloseButton.Click += new EventHandler(this.xpButton1_Click);
            this.Logo.Image = (Bitmap) manager.GetObject("Logo.Image");
            this.Logo.ImageIndex = 0;
            this.Logo.ImageList = null;
            this.Logo.Location = new Point(8, 8);
            this.Logo.Name = "Logo";
            this.Logo.Size = new Size(0x3f, 310);
            this.Logo.TabIndex = 3;
            this.MainPanel.Controls.Add(this.ctlAtlantis);
            this.MainPanel.Controls.Add(this.VerInfoGrp);
            this.MainPanel.Controls.Add(this.AssembliesGrp);
            this.MainPanel.Controls.Add(this.AppDesc);
            this.MainPanel.Controls.Add(this.AppName);
            this.MainPanel.Controls.Add(this.Logo);
            this.MainPanel.Controls.Add(this.CloseButton);
            this.MainPanel.Dock = DockStyle.Fill;
            this.MainPanel.Location = new Point(0, 0);
            this.MainPanel.Name = "MainPanel";
            this.MainPanel.Size = new Size(0x212, 0x168);
            this.MainPanel.TabIndex = 4;
            this.ctlAtlantis.Font = new Font("Arial", 8.25f, FontStyle.Italic, GraphicsUnit.Point, 0);
            this.ctlAtlantis.ForeColor = SystemColors.ControlDark;
            this.ctlAtlantis.Location = new Point(8, 0x148);
            this.ctlAtlantis.Name = "ctlAtlantis";
            this.ctlAtlantis.Size = new Size(0x40, 0x18);
            this.ctlAtlantis.TabIndex = 8;
            this.ctlAtlantis.Text = "CLICK HERE";
            this.ctlAtlantis.TextAlign = ContentAlignment.MiddleLeft;
            this.ctlAtlantis.DoubleClick += new EventHandler(this.ctlAtlantis_DoubleClick);
            this.VerInfoGrp.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.VerInfoGrp.Controls.Add(this.ProdEdition);
            this.VerInfoGrp.Controls.Add(this.Company);
            this.VerInfoGrp.Controls.Add(this.CompanyLabel);
            this.VerInfoGrp.Controls.Add(this.LicTo);
            this.VerInfoGrp.Controls.Add(this.LicToLabel);
            this.VerInfoGrp.Controls.Add(this.CopyrightLabel);
            this.VerInfoGrp.Controls.Add(this.ProdVer);
            this.VerInfoGrp.Controls.Add(this.ProdVerLabel);
            this.VerInfoGrp.Controls.Add(this.SerialNo);
            this.VerInfoGrp.FlatStyle = FlatStyle.System;
            this.VerInfoGrp.Location = new Point(80, 0x38);
            this.VerInfoGrp.Name = "VerInfoGrp";
            this.VerInfoGrp.Size = new Size(440, 0x68);
            this.VerInfoGrp.TabIndex = 7;
            this.VerInfoGrp.TabStop = false;
            this.VerInfoGrp.Text = "Version Information";
            this.ProdEdition.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ProdEdition.Location = new Point(0x118, 0x18);
            this.ProdEdition.Name = "ProdEdition";
            this.ProdEdition.Size = new Size(0x88, 0x10);
            this.ProdEdition.TabIndex = 11;
            this.ProdEdition.Text = "Built for Windows 7";
            this.ProdEdition.Click += new EventHandler(this.ProdEdition_Click);
            this.Company.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.Company.Location = new Point(120, 0x38);
            this.Company.Name = "Company";
            this.Company.Size = new Size(0x130, 0x16);
            this.Company.TabIndex = 9;
            this.Company.Text = "N/A";
            this.CompanyLabel.Location = new Point(8, 0x38);
            this.CompanyLabel.Name = "CompanyLabel";
            this.CompanyLabel.Size = new Size(0x70, 0x16);
            this.CompanyLabel.TabIndex = 8;
            this.CompanyLabel.Text = "Number of Copies:";
            this.LicTo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.LicTo.Location = new Point(120, 40);
            this.LicTo.Name = "LicTo";
            this.LicTo.Size = new Size(0x130, 0x17);
            this.LicTo.TabIndex = 7;
            this.LicTo.Text = "Shareware";
            this.LicToLabel.Location = new Point(8, 40);
            this.LicToLabel.Name = "LicToLabel";
            this.LicToLabel.Size = new Size(0x70, 0x17);
            this.LicToLabel.TabIndex = 6;
            this.LicToLabel.Text = "License:";
            this.CopyrightLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.CopyrightLabel.Location = new Point(8, 80);
            this.CopyrightLabel.Name = "CopyrightLabel";
            this.CopyrightLabel.Size = new Size(0x1a0, 0x10);
            this.CopyrightLabel.TabIndex = 2;
            this.CopyrightLabel.Text = "Copyright © 2009 Cylerio Software Inc. All Rights Reserved.";
            this.ProdVer.Location = new Point(120, 0x18);
            this.ProdVer.Name = "ProdVer";
            this.ProdVer.Size = new Size(160, 0x10);
            this.ProdVer.TabIndex = 1;
            this.ProdVer.Text = "#Version#";
            this.ProdVerLabel.Location = new Point(8, 0x18);
            this.ProdVerLabel.Name = "ProdVerLabel";
            this.ProdVerLabel.Size = new Size(0x70, 0x10);
            this.ProdVerLabel.TabIndex = 0;
            this.ProdVerLabel.Text = "Product Version:";
            this.SerialNo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.SerialNo.Location = new Point(8, 120);
            this.SerialNo.Name = "SerialNo";
            this.SerialNo.Size = new Size(0x1a0, 0x1b);
            this.SerialNo.TabIndex = 10;
            this.SerialNo.Text = "Serial number not applicable.";
            this.AssembliesGrp.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.AssembliesGrp.Controls.Add(this.ListOfAssemblies);
            this.AssembliesGrp.FlatStyle = FlatStyle.System;
            this.AssembliesGrp.Location = new Point(80, 0xa8);
            this.AssembliesGrp.Name = "AssembliesGrp";
            this.AssembliesGrp.Size = new Size(440, 0x98);
            this.AssembliesGrp.TabIndex = 6;
            this.AssembliesGrp.TabStop = false;
            this.AssembliesGrp.Text = "Assemblies";
            this.ListOfAssemblies.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.ListOfAssemblies.Columns.AddRange(new ColumnHeader[] { this.columnHeader1, this.columnHeader2, this.columnHeader3 });
            this.ListOfAssemblies.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.ListOfAssemblies.LargeImageList = this.cmpIL;
            this.ListOfAssemblies.Location = new Point(10, 0x1c);
            this.ListOfAssemblies.Name = "ListOfAssemblies";
            this.ListOfAssemblies.Size = new Size(0x1a5, 116);
            this.ListOfAssemblies.SmallImageList = this.cmpIL;
            this.ListOfAssemblies.TabIndex = 0;
            this.ListOfAssemblies.UseCompatibleStateImageBehavior = false;
            this.ListOfAssemblies.View = View.Details;
            this.columnHeader1.Text = "Name";
            this.columnHeader1.Width = 120;
            this.columnHeader2.Text = "Description";
            this.columnHeader2.Width = 160;
            this.columnHeader3.Text = "Version";
            this.columnHeader3.Width = 100;
            this.cmpIL.ImageStream = (ImageListStreamer) manager.GetObject("cmpIL.ImageStream");
            this.cmpIL.TransparentColor = Color.Transparent;
            this.cmpIL.Images.SetKeyName(0, "");
            this.AppDesc.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.AppDesc.Location = new Point(80, 0x20);
            this.AppDesc.Name = "AppDesc";
            this.AppDesc.Size = new Size(0x198, 0x18);
            this.AppDesc.TabIndex = 5;
            this.AppDesc.Text = "Setup development environment for Windows Installer.";
            this.AppName.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.AppName.Location = new Point(80, 8);
            this.AppName.Name = "AppName";
            this.AppName.Size = new Size(0xf8, 0x18);
            this.AppName.TabIndex = 4;
            this.AppName.Text = "Cylerio ObleNix 4.5 (Semiramis)";
            this.AppName.TextAlign = ContentAlignment.MiddleLeft;
            base.AutoScaleBaseSize = new Size(5, 14);
            base.ClientSize = new Size(530, 360);
            base.Controls.Add(this.MainPanel);
            this.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.ForeColor = SystemColors.WindowText;
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "About";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "About ObleNix";
            base.Load += new EventHandler(this.About_Load);
            this.MainPanel.ResumeLayout(false);
            this.VerInfoGrp.ResumeLayout(false);
            this.AssembliesGrp.ResumeLayout(false);
            base.ResumeLayout(false);
        }
        private void xpButton1_Click(object sender, EventArgs e)
        {
            base.Close();
        }
        private void About_Load(object sender, EventArgs e)
        {
            if (!base.DesignMode)
            {
                this.ProdVer.Text = base.ProductVersion;
                Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                // Each row holds the short name, the full display name under the Description
                // column, and the version, all using image 0 of cmpIL.
                foreach (Assembly assembly in assemblies)
                {
                    string[] items = new string[] { assembly.GetName().Name, assembly.GetName().FullName, assembly.GetName().Version.ToString() };
                    ListViewItem item = new ListViewItem(items, 0);
                    this.ListOfAssemblies.Items.Add(item);
                }
            }
        }
        private void ctlAtlantis_DoubleClick(object sender, EventArgs e)
        {
            AtlantisFrm frm = new AtlantisFrm();
            frm.ShowDialog(this);
        }
        private void ProdEdition_Click(object sender, EventArgs e)
        {
            // The first click only sets the marker text; since the text then stays "Keep
            // clicking", the second and each later click opens SemiramisFrm.
            if (this.ProdEdition.Text.Equals("Keep clicking"))
            {
                new SemiramisFrm().ShowDialog(this);
            }
            this.ProdEdition.Text = "Keep clicking";
        }
    }
}
