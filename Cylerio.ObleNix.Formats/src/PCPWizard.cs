/*
 * Shows a three-page patch wizard (introduction, installation files, finish) that collects a
 * source MSI path and an updated MSI path, each typed in or picked through one shared open-file
 * dialog. Nothing reaches the project while the pages change. When the form closes with
 * DialogResult.OK, the closing handler adds one linked row each to the TargetImages,
 * UpgradedImages and ImageFamilies tables of the Project the caller supplied, but only if both
 * paths name existing files. The caller must therefore set Project before showing the form. A Help
 * button in the lower panel opens a topic in a compiled help file.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;

namespace Cylerio.ObleNix.Formats
{
	/// <summary>
	/// Summary description for PCPWizard.
	/// </summary>
	public class PCPWizard : NETXP.Forms.Wizard
	{
		// form members
		private System.Windows.Forms.TabPage ctlTPIntro;
        private System.Windows.Forms.TabPage ctlTPFinish;
        private System.Windows.Forms.Label ctlLblTitlePg1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label ctlLblWelcome1;
        private System.Windows.Forms.Label ctlLblWelcome2;
        private System.Windows.Forms.Label ctlLblFinished;
        private System.Windows.Forms.TabPage ctlTPInstFiles;
        private NETXP.Controls.XPButton ctlBtnBrowseSrc;
        private System.Windows.Forms.OpenFileDialog cmpOpenMSI;
        private System.Windows.Forms.Label ctlLblSrc;
        private NETXP.Controls.AutoTextBox ctlTxtSrc;
        private System.Windows.Forms.Label ctlLblInstFiles;
        private System.Windows.Forms.Label ctlLblTitlePg2;
        private System.Windows.Forms.Label ctlLblTitlePg3;
        private System.Windows.Forms.Panel ctlPnlSrc;
        private System.Windows.Forms.Label ctlLblUpd;
        private System.Windows.Forms.Label ctlSep;
        private System.Windows.Forms.Panel ctlPnlUpd;
        private NETXP.Controls.AutoTextBox ctlTxtUpd;
        private NETXP.Controls.XPButton HelpBtn;
        private NETXP.Controls.XPButton ctlBtnBrowseUpd;

        /// <summary>
        /// Set by the caller before the form closes with OK. The key helpers and row inserts use it
        /// directly, so if both paths exist while it is null, the closing handler fails.
        /// </summary>
        public DataSet Project;
        public IMainForm MainForm;

        public string ProjectFolder;
        public string ProjectName;

		public PCPWizard()
		{
			InitializeComponent();

            /* the standard InitializeComponent does not keep the pages in the order we want, 
             * so clear the WizardPages control and add the pages back in our own order */
            WizardPages.TabPages.Clear();

            // Re-adding the pages in this order makes Introduction the first tab and Finish the
            // last.
            WizardPages.Controls.Add(ctlTPIntro);
            WizardPages.Controls.Add(ctlTPInstFiles);
            WizardPages.Controls.Add(ctlTPFinish);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on an explicit Dispose; the base class then
			// releases its own.
			if( disposing && components != null )
			{
				components.Dispose();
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PCPWizard));
            this.ctlTPInstFiles = new System.Windows.Forms.TabPage();
            this.ctlPnlUpd = new System.Windows.Forms.Panel();
            this.ctlTxtUpd = new NETXP.Controls.AutoTextBox();
            this.ctlBtnBrowseUpd = new NETXP.Controls.XPButton();
            this.ctlLblUpd = new System.Windows.Forms.Label();
            this.ctlSep = new System.Windows.Forms.Label();
            this.ctlPnlSrc = new System.Windows.Forms.Panel();
            this.ctlTxtSrc = new NETXP.Controls.AutoTextBox();
            this.ctlBtnBrowseSrc = new NETXP.Controls.XPButton();
            this.ctlLblSrc = new System.Windows.Forms.Label();
            this.ctlLblInstFiles = new System.Windows.Forms.Label();
            this.ctlLblTitlePg2 = new System.Windows.Forms.Label();
            this.ctlTPIntro = new System.Windows.Forms.TabPage();
            this.ctlLblWelcome2 = new System.Windows.Forms.Label();
            this.ctlLblWelcome1 = new System.Windows.Forms.Label();
            this.ctlLblTitlePg1 = new System.Windows.Forms.Label();
            this.ctlTPFinish = new System.Windows.Forms.TabPage();
            this.ctlLblFinished = new System.Windows.Forms.Label();
            this.ctlLblTitlePg3 = new System.Windows.Forms.Label();
            this.cmpOpenMSI = new System.Windows.Forms.OpenFileDialog();
            this.HelpBtn = new NETXP.Controls.XPButton();
            this.TitlePanel.SuspendLayout();
            this.LowerPanel.SuspendLayout();
            this.WizardPages.SuspendLayout();
            this.ctlTPInstFiles.SuspendLayout();
            this.ctlPnlUpd.SuspendLayout();
            this.ctlPnlSrc.SuspendLayout();
            this.ctlTPIntro.SuspendLayout();
            this.ctlTPFinish.SuspendLayout();
            this.SuspendLayout();
            // 
            // TitlePanel
            // 
            this.TitlePanel.DockPadding.Bottom = 4;
            this.TitlePanel.DockPadding.Left = 8;
            this.TitlePanel.DockPadding.Right = 8;
            this.TitlePanel.DockPadding.Top = 4;
            this.TitlePanel.Name = "TitlePanel";
            this.TitlePanel.Size = new System.Drawing.Size(554, 40);
            // 
            // ProductLogo
            // 
            this.ProductLogo.Location = new System.Drawing.Point(514, 4);
            this.ProductLogo.Name = "ProductLogo";
            // 
            // PageTitle
            // 
            this.PageTitle.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.PageTitle.Location = new System.Drawing.Point(55, 4);
            this.PageTitle.Name = "PageTitle";
            this.PageTitle.Size = new System.Drawing.Size(491, 32);
            this.PageTitle.Text = "ObleNix Patch Wizard";
            // 
            // Separator
            // 
            this.Separator.Location = new System.Drawing.Point(40, 4);
            this.Separator.Name = "Separator";
            // 
            // WizardLogo
            // 
            this.WizardLogo.Image = ((System.Drawing.Bitmap)(resources.GetObject("WizardLogo.Image")));
            this.WizardLogo.Location = new System.Drawing.Point(8, 4);
            this.WizardLogo.Name = "WizardLogo";
            // 
            // LowerPanel
            // 
            this.LowerPanel.Controls.Add(this.HelpBtn);
            this.LowerPanel.Location = new System.Drawing.Point(0, 328);
            this.LowerPanel.Name = "LowerPanel";
            this.LowerPanel.Size = new System.Drawing.Size(554, 40);
            this.LowerPanel.Controls.SetChildIndex(this.BackButton, 0);
            this.LowerPanel.Controls.SetChildIndex(this.NextButton, 0);
            this.LowerPanel.Controls.SetChildIndex(this.OKBtn, 0);
            this.LowerPanel.Controls.SetChildIndex(this.CancelBtn, 0);
            this.LowerPanel.Controls.SetChildIndex(this.HelpBtn, 0);
            // 
            // CancelBtn
            // 
            this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
            this.CancelBtn.Location = new System.Drawing.Point(360, 8);
            this.CancelBtn.Name = "CancelBtn";
            // 
            // NextButton
            // 
            this.NextButton.Image = ((System.Drawing.Image)(resources.GetObject("NextButton.Image")));
            this.NextButton.Location = new System.Drawing.Point(256, 8);
            this.NextButton.Name = "NextButton";
            // 
            // BackButton
            // 
            this.BackButton.Image = ((System.Drawing.Image)(resources.GetObject("BackButton.Image")));
            this.BackButton.Location = new System.Drawing.Point(160, 8);
            this.BackButton.Name = "BackButton";
            // 
            // WizardPages
            // 
            this.WizardPages.Controls.Add(this.ctlTPIntro);
            this.WizardPages.Controls.Add(this.ctlTPInstFiles);
            this.WizardPages.Controls.Add(this.ctlTPFinish);
            this.WizardPages.Location = new System.Drawing.Point(0, 42);
            this.WizardPages.Name = "WizardPages";
            this.WizardPages.Size = new System.Drawing.Size(554, 278);
            this.WizardPages.SelectedIndexChanged += new System.EventHandler(this.WizardPages_SelectedIndexChanged);
            // 
            // EtchedLine
            // 
            this.EtchedLine.Location = new System.Drawing.Point(0, 320);
            this.EtchedLine.Name = "EtchedLine";
            this.EtchedLine.Size = new System.Drawing.Size(554, 8);
            // 
            // OKBtn
            // 
            this.OKBtn.Location = new System.Drawing.Point(360, 8);
            this.OKBtn.Name = "OKBtn";
            // 
            // ctlTPInstFiles
            // 
            this.ctlTPInstFiles.Controls.Add(this.ctlPnlUpd);
            this.ctlTPInstFiles.Controls.Add(this.ctlLblUpd);
            this.ctlTPInstFiles.Controls.Add(this.ctlSep);
            this.ctlTPInstFiles.Controls.Add(this.ctlPnlSrc);
            this.ctlTPInstFiles.Controls.Add(this.ctlLblSrc);
            this.ctlTPInstFiles.Controls.Add(this.ctlLblInstFiles);
            this.ctlTPInstFiles.Controls.Add(this.ctlLblTitlePg2);
            this.ctlTPInstFiles.DockPadding.All = 8;
            this.ctlTPInstFiles.Location = new System.Drawing.Point(4, 22);
            this.ctlTPInstFiles.Name = "ctlTPInstFiles";
            this.ctlTPInstFiles.Size = new System.Drawing.Size(568, 298);
            this.ctlTPInstFiles.TabIndex = 2;
            this.ctlTPInstFiles.Text = "Installation Files";
            // 
            // ctlPnlUpd
            // 
            this.ctlPnlUpd.Controls.Add(this.ctlTxtUpd);
            this.ctlPnlUpd.Controls.Add(this.ctlBtnBrowseUpd);
            this.ctlPnlUpd.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlPnlUpd.Location = new System.Drawing.Point(8, 175);
            this.ctlPnlUpd.Name = "ctlPnlUpd";
            this.ctlPnlUpd.Size = new System.Drawing.Size(552, 24);
            this.ctlPnlUpd.TabIndex = 16;
            // 
            // ctlTxtUpd
            // 
            this.ctlTxtUpd.AutoCompleteHeader = "UpdPCP";
            this.ctlTxtUpd.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlTxtUpd.Location = new System.Drawing.Point(0, 0);
            this.ctlTxtUpd.Name = "ctlTxtUpd";
            this.ctlTxtUpd.Size = new System.Drawing.Size(448, 21);
            this.ctlTxtUpd.TabIndex = 5;
            this.ctlTxtUpd.Validating += new System.ComponentModel.CancelEventHandler(this.ctlTxtUpd_Validating);
            // 
            // ctlBtnBrowseUpd
            // 
            this.ctlBtnBrowseUpd.Dock = System.Windows.Forms.DockStyle.Right;
            this.ctlBtnBrowseUpd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ctlBtnBrowseUpd.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnBrowseUpd.Image")));
            this.ctlBtnBrowseUpd.Location = new System.Drawing.Point(448, 0);
            this.ctlBtnBrowseUpd.Name = "ctlBtnBrowseUpd";
            this.ctlBtnBrowseUpd.Size = new System.Drawing.Size(104, 24);
            this.ctlBtnBrowseUpd.TabIndex = 12;
            this.ctlBtnBrowseUpd.Text = "&Browse . . .";
            this.ctlBtnBrowseUpd.Click += new System.EventHandler(this.ctlBtnBrowseUpd_Click);
            // 
            // ctlLblUpd
            // 
            this.ctlLblUpd.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlLblUpd.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ctlLblUpd.Location = new System.Drawing.Point(8, 152);
            this.ctlLblUpd.Name = "ctlLblUpd";
            this.ctlLblUpd.Size = new System.Drawing.Size(552, 23);
            this.ctlLblUpd.TabIndex = 14;
            this.ctlLblUpd.Text = "Updated Installation:";
            // 
            // ctlSep
            // 
            this.ctlSep.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlSep.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ctlSep.Location = new System.Drawing.Point(8, 132);
            this.ctlSep.Name = "ctlSep";
            this.ctlSep.Size = new System.Drawing.Size(552, 20);
            this.ctlSep.TabIndex = 15;
            // 
            // ctlPnlSrc
            // 
            this.ctlPnlSrc.Controls.Add(this.ctlTxtSrc);
            this.ctlPnlSrc.Controls.Add(this.ctlBtnBrowseSrc);
            this.ctlPnlSrc.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlPnlSrc.Location = new System.Drawing.Point(8, 108);
            this.ctlPnlSrc.Name = "ctlPnlSrc";
            this.ctlPnlSrc.Size = new System.Drawing.Size(552, 24);
            this.ctlPnlSrc.TabIndex = 13;
            // 
            // ctlTxtSrc
            // 
            this.ctlTxtSrc.AutoCompleteHeader = "SrcPCP";
            this.ctlTxtSrc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlTxtSrc.Location = new System.Drawing.Point(0, 0);
            this.ctlTxtSrc.Name = "ctlTxtSrc";
            this.ctlTxtSrc.Size = new System.Drawing.Size(448, 21);
            this.ctlTxtSrc.TabIndex = 5;
            this.ctlTxtSrc.Validating += new System.ComponentModel.CancelEventHandler(this.ctlTxtSrc_Validating);
            // 
            // ctlBtnBrowseSrc
            // 
            this.ctlBtnBrowseSrc.Dock = System.Windows.Forms.DockStyle.Right;
            this.ctlBtnBrowseSrc.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ctlBtnBrowseSrc.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnBrowseSrc.Image")));
            this.ctlBtnBrowseSrc.Location = new System.Drawing.Point(448, 0);
            this.ctlBtnBrowseSrc.Name = "ctlBtnBrowseSrc";
            this.ctlBtnBrowseSrc.Size = new System.Drawing.Size(104, 24);
            this.ctlBtnBrowseSrc.TabIndex = 12;
            this.ctlBtnBrowseSrc.Text = "&Browse . . .";
            this.ctlBtnBrowseSrc.Click += new System.EventHandler(this.ctlBtnBrowseSrc_Click);
            // 
            // ctlLblSrc
            // 
            this.ctlLblSrc.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlLblSrc.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ctlLblSrc.Location = new System.Drawing.Point(8, 88);
            this.ctlLblSrc.Name = "ctlLblSrc";
            this.ctlLblSrc.Size = new System.Drawing.Size(552, 20);
            this.ctlLblSrc.TabIndex = 6;
            this.ctlLblSrc.Text = "Source Installation:";
            this.ctlLblSrc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ctlLblInstFiles
            // 
            this.ctlLblInstFiles.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlLblInstFiles.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ctlLblInstFiles.Location = new System.Drawing.Point(8, 31);
            this.ctlLblInstFiles.Name = "ctlLblInstFiles";
            this.ctlLblInstFiles.Size = new System.Drawing.Size(552, 57);
            this.ctlLblInstFiles.TabIndex = 3;
            this.ctlLblInstFiles.Text = "Specify the path to the MSI file that will be updated by the patch. This is the s" +
                "ource installation. Then, specify the path to the MSI file that updates the sour" +
                "ce installation. This is the updated installation.";
            // 
            // ctlLblTitlePg2
            // 
            this.ctlLblTitlePg2.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlLblTitlePg2.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.ctlLblTitlePg2.Location = new System.Drawing.Point(8, 8);
            this.ctlLblTitlePg2.Name = "ctlLblTitlePg2";
            this.ctlLblTitlePg2.Size = new System.Drawing.Size(552, 23);
            this.ctlLblTitlePg2.TabIndex = 2;
            this.ctlLblTitlePg2.Text = "Installation Files";
            // 
            // ctlTPIntro
            // 
            this.ctlTPIntro.Controls.Add(this.ctlLblWelcome2);
            this.ctlTPIntro.Controls.Add(this.ctlLblWelcome1);
            this.ctlTPIntro.Controls.Add(this.ctlLblTitlePg1);
            this.ctlTPIntro.DockPadding.All = 8;
            this.ctlTPIntro.Location = new System.Drawing.Point(4, 22);
            this.ctlTPIntro.Name = "ctlTPIntro";
            this.ctlTPIntro.Size = new System.Drawing.Size(546, 252);
            this.ctlTPIntro.TabIndex = 9;
            this.ctlTPIntro.Text = "Introduction";
            // 
            // ctlLblWelcome2
            // 
            this.ctlLblWelcome2.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlLblWelcome2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ctlLblWelcome2.Location = new System.Drawing.Point(8, 96);
            this.ctlLblWelcome2.Name = "ctlLblWelcome2";
            this.ctlLblWelcome2.Size = new System.Drawing.Size(530, 48);
            this.ctlLblWelcome2.TabIndex = 2;
            this.ctlLblWelcome2.Text = "To begin configuring this new patch project using the wizard, click Next. If you " +
                "wish to skip this wizard and create a blank project, click Cancel now. As you na" +
                "vigate through the wizard, you can click Back at anytime to move back to a previ" +
                "ous section.";
            // 
            // ctlLblWelcome1
            // 
            this.ctlLblWelcome1.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlLblWelcome1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ctlLblWelcome1.Location = new System.Drawing.Point(8, 40);
            this.ctlLblWelcome1.Name = "ctlLblWelcome1";
            this.ctlLblWelcome1.Size = new System.Drawing.Size(530, 56);
            this.ctlLblWelcome1.TabIndex = 1;
            this.ctlLblWelcome1.Text = "Welcome to the ObleNix patch wizard.  This wizard will help you quickly get sta" +
                "rted creating your patch project. You can use this wizard to create a very basic" +
                " patch or lay the foundation for a more complex set of patches. You can fully cu" +
                "stomize your patches after you complete this wizard. ";
            // 
            // ctlLblTitlePg1
            // 
            this.ctlLblTitlePg1.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlLblTitlePg1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ctlLblTitlePg1.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.ctlLblTitlePg1.Location = new System.Drawing.Point(8, 8);
            this.ctlLblTitlePg1.Name = "ctlLblTitlePg1";
            this.ctlLblTitlePg1.Size = new System.Drawing.Size(530, 32);
            this.ctlLblTitlePg1.TabIndex = 0;
            this.ctlLblTitlePg1.Text = "Welcome";
            // 
            // ctlTPFinish
            // 
            this.ctlTPFinish.Controls.Add(this.ctlLblFinished);
            this.ctlTPFinish.Controls.Add(this.ctlLblTitlePg3);
            this.ctlTPFinish.DockPadding.All = 8;
            this.ctlTPFinish.Location = new System.Drawing.Point(4, 22);
            this.ctlTPFinish.Name = "ctlTPFinish";
            this.ctlTPFinish.Size = new System.Drawing.Size(568, 298);
            this.ctlTPFinish.TabIndex = 10;
            this.ctlTPFinish.Text = "Finish";
            // 
            // ctlLblFinished
            // 
            this.ctlLblFinished.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlLblFinished.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ctlLblFinished.Location = new System.Drawing.Point(8, 40);
            this.ctlLblFinished.Name = "ctlLblFinished";
            this.ctlLblFinished.Size = new System.Drawing.Size(552, 72);
            this.ctlLblFinished.TabIndex = 5;
            this.ctlLblFinished.Text = @"Congratulations! You have completed the ObleNix patch wizard. Click Finish now to create the project or click Back to go back and review your options. Make sure you save this project immediately after clicking Finish. Also, keep in mind that once you click Finish, you cannot run this wizard again for this project. However, you'll be able to fine-tune and expand this patch project a lot better by using the project explorer.";
            // 
            // ctlLblTitlePg3
            // 
            this.ctlLblTitlePg3.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlLblTitlePg3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ctlLblTitlePg3.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.ctlLblTitlePg3.Location = new System.Drawing.Point(8, 8);
            this.ctlLblTitlePg3.Name = "ctlLblTitlePg3";
            this.ctlLblTitlePg3.Size = new System.Drawing.Size(552, 32);
            this.ctlLblTitlePg3.TabIndex = 1;
            this.ctlLblTitlePg3.Text = "Finished";
            // 
            // cmpOpenMSI
            // 
            this.cmpOpenMSI.DefaultExt = "msi";
            this.cmpOpenMSI.Filter = "MSI Files|*.msi";
            this.cmpOpenMSI.RestoreDirectory = true;
            // 
            // HelpBtn
            // 
            this.HelpBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.HelpBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.HelpBtn.Image = ((System.Drawing.Image)(resources.GetObject("HelpBtn.Image")));
            this.HelpBtn.Location = new System.Drawing.Point(456, 8);
            this.HelpBtn.Name = "HelpBtn";
            this.HelpBtn.Size = new System.Drawing.Size(88, 23);
            this.HelpBtn.TabIndex = 12;
            this.HelpBtn.Text = "&Help";
            this.HelpBtn.Click += new System.EventHandler(this.HelpBtn_Click);
            // 
            // PCPWizard
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(554, 368);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimumSize = new System.Drawing.Size(560, 400);
            this.Name = "PCPWizard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Patch Wizard";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.MSIWizard_Closing);
            this.Load += new System.EventHandler(this.MSIWizard_Load);
            this.TitlePanel.ResumeLayout(false);
            this.LowerPanel.ResumeLayout(false);
            this.WizardPages.ResumeLayout(false);
            this.ctlTPInstFiles.ResumeLayout(false);
            this.ctlPnlUpd.ResumeLayout(false);
            this.ctlPnlSrc.ResumeLayout(false);
            this.ctlTPIntro.ResumeLayout(false);
            this.ctlTPFinish.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        private void MSIWizard_Load(object sender, System.EventArgs e)
        {
        }

        private void WizardPages_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Runs for every page change, with the newly shown tab as its argument.
            NETXP.Library.Utility.FixPropertyGridsAndTreeViews(WizardPages.SelectedTab);
        }

        #region my implementation
        private void DoAllTheNastyBatchJobs()
        {
            // CurrentProject is swapped to this wizard's project because the Create* helpers may
            // read it instead of their argument; it is restored only on the normal path, so an
            // exception in the table inserts leaves Project as the current project.
            DataSet oldCurrent = Library.Utility.CurrentProject;
            Library.Utility.CurrentProject = Project;

            // see if the src and updated files have values and exist
            bool TXTBoxSrcEmpty = (ctlTxtSrc.Text == null) ||
                (ctlTxtSrc.Text.Length <= 0) ||
                (!System.IO.File.Exists(this.ctlTxtSrc.Text));

            // As with the source box, "empty" also covers a path to a file that does not exist,
            // for example one picked through Browse and then deleted before Finish.
            bool TXTBoxUpdEmpty = (ctlTxtUpd.Text == null) ||
                (ctlTxtUpd.Text.Length <= 0) ||
                (!System.IO.File.Exists(this.ctlTxtUpd.Text));

            // If either check fails, no rows are added, no message is shown and the close still
            // goes ahead. For example, a source of C:\a.msi with a blank updated box adds nothing.
            if (!(TXTBoxSrcEmpty || TXTBoxUpdEmpty))
            {
                // The paths are stored exactly as typed. A relative path that passed File.Exists
                // against the current directory is therefore saved as a relative path.
                string SrcFile = ctlTxtSrc.Text;
                string UpdFile = ctlTxtUpd.Text;

                // The upgraded image key is created first because the target image row points at
                // it, and the family key because the upgraded image row points at that; the three
                // rows share these two keys.
                string Upgr = Cylerio.ObleNix.Library.Utility.CreateUpgradedImage(Project);
                string Fam = Cylerio.ObleNix.Library.Utility.CreateFamily(Project);

                // Column order must match the TargetImages table: new key, source MSI path, null,
                // upgraded image key, 1, null, 0. A change in the table's columns breaks this
                // positional array.
                Project.Tables["TargetImages"].Rows.Add(new object[] {       
														 Cylerio.ObleNix.Library.Utility.CreateTargetImage(Project)
														, SrcFile					
														, null							
														, Upgr
														, 1							
														, null							
														, 0							
													});

                // Columns are: upgraded image key, updated MSI path, null, null, family key.
                Project.Tables["UpgradedImages"].Rows.Add(new object[] { 	    
													Upgr
													, UpdFile
													, null
													, null
													, Fam
												});

                // Only the family key is set; the other five columns stay null.
                Project.Tables["ImageFamilies"].Rows.Add(new object[] {	    
												 Fam
												, null
												, null
												, null
												, null
												, null
											});
            }
            // This runs whether or not rows were added, so a skipped insert still puts the earlier
            // current project back.
            Library.Utility.CurrentProject = oldCurrent;
        }
        #endregion

        private void MSIWizard_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The rows are written only when the dialog closes with OK, so Cancel leaves the
            // project untouched; the page text warns this runs once per project.
            if (this.DialogResult == DialogResult.OK)
            {
                this.DoAllTheNastyBatchJobs();
            }
        }

        private void ctlBtnBrowseUpd_Click(object sender, System.EventArgs e)
        {
            // The Browse buttons share this dialog, whose filter limits the list to .msi files.
            // RestoreDirectory resets the working directory after the dialog closes, and Cancel
            // leaves the box as it was.
            if (this.cmpOpenMSI.ShowDialog(this) == DialogResult.OK)
            {
                this.ctlTxtUpd.Text = this.cmpOpenMSI.FileName;
            }
        }

        private void ctlTxtSrc_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        private void ctlBtnBrowseSrc_Click(object sender, System.EventArgs e)
        {
            // This uses the same dialog instance as the updated-file button, so its filter and
            // settings apply to both boxes.
            if (this.cmpOpenMSI.ShowDialog(this) == DialogResult.OK)
            {
                this.ctlTxtSrc.Text = this.cmpOpenMSI.FileName;
            }
        }

        private void ctlTxtUpd_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        private void HelpBtn_Click(object sender, System.EventArgs e)
        {
            // The help file is looked up beside the running executable, so a missing Help.chm
            // there breaks the Help button.
            Library.Utility.HtmlHelp(this.Handle, Application.StartupPath + @"\Help.chm::/Files/Reference/Advanced/patching.htm" , Library.Utility.HH_DISPLAY_TOPIC, 0);
        
        }
	}
}
