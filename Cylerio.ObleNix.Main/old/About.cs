/*
 * Shows an about box with the product version, the license state and one row for each assembly
 * loaded in the current application domain. The constructor builds the controls, then asks the
 * library utility for license details and overwrites the "Shareware" and "N/A" defaults only when
 * the copy is licensed. The Load handler fills the version label and the assembly list at run
 * time. Double-clicking the small bottom-left label opens AtlantisFrm, and clicking the edition
 * label opens SemiramisFrm on the second and later clicks.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using NETXP.Controls;
using System.Reflection;

namespace Cylerio.ObleNix.Main
{
	/// <summary>
	/// Summary description for About.
	/// </summary>
	public class About : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		public NETXP.Controls.XPButton CloseButton;
		public System.Windows.Forms.GroupBox VerInfoGrp;
		public System.Windows.Forms.Label ProdEdition;
		public System.Windows.Forms.Label SerialNo;
		public System.Windows.Forms.Label Company;
		public System.Windows.Forms.Label CompanyLabel;
		public System.Windows.Forms.Label LicTo;
		public System.Windows.Forms.Label LicToLabel;
		public System.Windows.Forms.Label CopyrightLabel;
		public System.Windows.Forms.Label ProdVer;
		public System.Windows.Forms.Label ProdVerLabel;
		public System.Windows.Forms.GroupBox AssembliesGrp;
		public System.Windows.Forms.ListView ListOfAssemblies;
		public System.Windows.Forms.Label AppDesc;
		public System.Windows.Forms.Label AppName;
		public System.Windows.Forms.Panel MainPanel;
		public NETXP.Controls.XPictureBox Logo;
		private System.Windows.Forms.ImageList cmpIL;
		private System.Windows.Forms.Label ctlAtlantis;
		private System.ComponentModel.IContainer components;

		public About()
		{
			InitializeComponent();

			// License
			int nCompanies;
			string strCompany;
			// The out values are read only inside the licensed branch below.
			Cylerio.ObleNix.Library.Utility.MainForm.GetLicenseDetails(out nCompanies, out strCompany);
			// An unlicensed copy keeps the designer text "Shareware" and "N/A".
			if (Cylerio.ObleNix.Library.Utility.IsLicensed() == true)
			{
				LicTo.Text = "Full Version";
				// The label beside "Number of Copies:" gets the count from GetLicenseDetails.
				Company.Text = nCompanies.ToString();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(About));
			this.CloseButton = new NETXP.Controls.XPButton();
			this.MainPanel = new System.Windows.Forms.Panel();
			this.ctlAtlantis = new System.Windows.Forms.Label();
			this.VerInfoGrp = new System.Windows.Forms.GroupBox();
			this.ProdEdition = new System.Windows.Forms.Label();
			this.Company = new System.Windows.Forms.Label();
			this.CompanyLabel = new System.Windows.Forms.Label();
			this.LicTo = new System.Windows.Forms.Label();
			this.LicToLabel = new System.Windows.Forms.Label();
			this.CopyrightLabel = new System.Windows.Forms.Label();
			this.ProdVer = new System.Windows.Forms.Label();
			this.ProdVerLabel = new System.Windows.Forms.Label();
			this.SerialNo = new System.Windows.Forms.Label();
			this.AssembliesGrp = new System.Windows.Forms.GroupBox();
			this.ListOfAssemblies = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.cmpIL = new System.Windows.Forms.ImageList(this.components);
			this.AppDesc = new System.Windows.Forms.Label();
			this.AppName = new System.Windows.Forms.Label();
			this.Logo = new NETXP.Controls.XPictureBox();
			this.MainPanel.SuspendLayout();
			this.VerInfoGrp.SuspendLayout();
			this.AssembliesGrp.SuspendLayout();
			this.SuspendLayout();
			// 
			// CloseButton
			// 
			this.CloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.CloseButton.BackColor = System.Drawing.SystemColors.Control;
			this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CloseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.CloseButton.Image = ((System.Drawing.Image)(resources.GetObject("CloseButton.Image")));
			this.CloseButton.Location = new System.Drawing.Point(428, 327);
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.Size = new System.Drawing.Size(88, 23);
			this.CloseButton.TabIndex = 2;
			this.CloseButton.Text = "&Close";
			this.CloseButton.UseVisualStyleBackColor = false;
			this.CloseButton.Click += new System.EventHandler(this.xpButton1_Click);
			// 
			// MainPanel
			// 
			this.MainPanel.Controls.Add(this.ctlAtlantis);
			this.MainPanel.Controls.Add(this.VerInfoGrp);
			this.MainPanel.Controls.Add(this.AssembliesGrp);
			this.MainPanel.Controls.Add(this.AppDesc);
			this.MainPanel.Controls.Add(this.AppName);
			this.MainPanel.Controls.Add(this.Logo);
			this.MainPanel.Controls.Add(this.CloseButton);
			this.MainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.MainPanel.Location = new System.Drawing.Point(0, 0);
			this.MainPanel.Name = "MainPanel";
			this.MainPanel.Size = new System.Drawing.Size(530, 360);
			this.MainPanel.TabIndex = 4;
			// 
			// ctlAtlantis
			// 
			this.ctlAtlantis.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ctlAtlantis.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.ctlAtlantis.Location = new System.Drawing.Point(8, 328);
			this.ctlAtlantis.Name = "ctlAtlantis";
			this.ctlAtlantis.Size = new System.Drawing.Size(64, 24);
			this.ctlAtlantis.TabIndex = 8;
			this.ctlAtlantis.Text = "CLICK HERE";
			this.ctlAtlantis.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlAtlantis.DoubleClick += new System.EventHandler(this.ctlAtlantis_DoubleClick);
			// 
			// VerInfoGrp
			// 
			this.VerInfoGrp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.VerInfoGrp.Controls.Add(this.ProdEdition);
			this.VerInfoGrp.Controls.Add(this.Company);
			this.VerInfoGrp.Controls.Add(this.CompanyLabel);
			this.VerInfoGrp.Controls.Add(this.LicTo);
			this.VerInfoGrp.Controls.Add(this.LicToLabel);
			this.VerInfoGrp.Controls.Add(this.CopyrightLabel);
			this.VerInfoGrp.Controls.Add(this.ProdVer);
			this.VerInfoGrp.Controls.Add(this.ProdVerLabel);
			this.VerInfoGrp.Controls.Add(this.SerialNo);
			this.VerInfoGrp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.VerInfoGrp.Location = new System.Drawing.Point(80, 56);
			this.VerInfoGrp.Name = "VerInfoGrp";
			this.VerInfoGrp.Size = new System.Drawing.Size(440, 104);
			this.VerInfoGrp.TabIndex = 7;
			this.VerInfoGrp.TabStop = false;
			this.VerInfoGrp.Text = "Version Information";
			// 
			// ProdEdition
			// 
			this.ProdEdition.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ProdEdition.Location = new System.Drawing.Point(280, 24);
			this.ProdEdition.Name = "ProdEdition";
			this.ProdEdition.Size = new System.Drawing.Size(136, 16);
			this.ProdEdition.TabIndex = 11;
			this.ProdEdition.Text = "Built for Windows 7";
			this.ProdEdition.Click += new System.EventHandler(this.ProdEdition_Click);
			// 
			// Company
			// 
			this.Company.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.Company.Location = new System.Drawing.Point(120, 56);
			this.Company.Name = "Company";
			this.Company.Size = new System.Drawing.Size(304, 22);
			this.Company.TabIndex = 9;
			this.Company.Text = "N/A";
			// 
			// CompanyLabel
			// 
			this.CompanyLabel.Location = new System.Drawing.Point(8, 56);
			this.CompanyLabel.Name = "CompanyLabel";
			this.CompanyLabel.Size = new System.Drawing.Size(112, 22);
			this.CompanyLabel.TabIndex = 8;
			this.CompanyLabel.Text = "Number of Copies:";
			// 
			// LicTo
			// 
			this.LicTo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.LicTo.Location = new System.Drawing.Point(120, 40);
			this.LicTo.Name = "LicTo";
			this.LicTo.Size = new System.Drawing.Size(304, 23);
			this.LicTo.TabIndex = 7;
			this.LicTo.Text = "Shareware";
			// 
			// LicToLabel
			// 
			this.LicToLabel.Location = new System.Drawing.Point(8, 40);
			this.LicToLabel.Name = "LicToLabel";
			this.LicToLabel.Size = new System.Drawing.Size(112, 23);
			this.LicToLabel.TabIndex = 6;
			this.LicToLabel.Text = "License:";
			// 
			// CopyrightLabel
			// 
			this.CopyrightLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.CopyrightLabel.Location = new System.Drawing.Point(8, 80);
			this.CopyrightLabel.Name = "CopyrightLabel";
			this.CopyrightLabel.Size = new System.Drawing.Size(416, 16);
			this.CopyrightLabel.TabIndex = 2;
			this.CopyrightLabel.Text = "Copyright © 2009 Cylerio Software Inc. All Rights Reserved.";
			// 
			// ProdVer
			// 
			this.ProdVer.Location = new System.Drawing.Point(120, 24);
			this.ProdVer.Name = "ProdVer";
			this.ProdVer.Size = new System.Drawing.Size(160, 16);
			this.ProdVer.TabIndex = 1;
			this.ProdVer.Text = "#Version#";
			// 
			// ProdVerLabel
			// 
			this.ProdVerLabel.Location = new System.Drawing.Point(8, 24);
			this.ProdVerLabel.Name = "ProdVerLabel";
			this.ProdVerLabel.Size = new System.Drawing.Size(112, 16);
			this.ProdVerLabel.TabIndex = 0;
			this.ProdVerLabel.Text = "Product Version:";
			// 
			// SerialNo
			// 
			this.SerialNo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.SerialNo.Location = new System.Drawing.Point(8, 120);
			this.SerialNo.Name = "SerialNo";
			this.SerialNo.Size = new System.Drawing.Size(416, 27);
			this.SerialNo.TabIndex = 10;
			this.SerialNo.Text = "Serial number not applicable.";
			// 
			// AssembliesGrp
			// 
			this.AssembliesGrp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.AssembliesGrp.Controls.Add(this.ListOfAssemblies);
			this.AssembliesGrp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.AssembliesGrp.Location = new System.Drawing.Point(80, 168);
			this.AssembliesGrp.Name = "AssembliesGrp";
			this.AssembliesGrp.Size = new System.Drawing.Size(440, 152);
			this.AssembliesGrp.TabIndex = 6;
			this.AssembliesGrp.TabStop = false;
			this.AssembliesGrp.Text = "Assemblies";
			// 
			// ListOfAssemblies
			// 
			this.ListOfAssemblies.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ListOfAssemblies.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																								this.columnHeader1,
																								this.columnHeader2,
																								this.columnHeader3});
			this.ListOfAssemblies.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.ListOfAssemblies.LargeImageList = this.cmpIL;
			this.ListOfAssemblies.Location = new System.Drawing.Point(10, 28);
			this.ListOfAssemblies.Name = "ListOfAssemblies";
			this.ListOfAssemblies.Size = new System.Drawing.Size(421, 116);
			this.ListOfAssemblies.SmallImageList = this.cmpIL;
			this.ListOfAssemblies.TabIndex = 0;
			this.ListOfAssemblies.UseCompatibleStateImageBehavior = false;
			this.ListOfAssemblies.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Name";
			this.columnHeader1.Width = 120;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Description";
			this.columnHeader2.Width = 160;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Version";
			this.columnHeader3.Width = 100;
			// 
			// cmpIL
			// 
			this.cmpIL.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpIL.ImageStream")));
			this.cmpIL.TransparentColor = System.Drawing.Color.Transparent;
			this.cmpIL.Images.SetKeyName(0, "");
			// 
			// AppDesc
			// 
			this.AppDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.AppDesc.Location = new System.Drawing.Point(80, 32);
			this.AppDesc.Name = "AppDesc";
			this.AppDesc.Size = new System.Drawing.Size(408, 24);
			this.AppDesc.TabIndex = 5;
			this.AppDesc.Text = "Setup development environment for Windows Installer.";
			// 
			// AppName
			// 
			this.AppName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.AppName.Location = new System.Drawing.Point(80, 8);
			this.AppName.Name = "AppName";
			this.AppName.Size = new System.Drawing.Size(248, 24);
			this.AppName.TabIndex = 4;
			this.AppName.Text = "Cylerio ObleNix 4.5 (Semiramis)";
			this.AppName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// Logo
			// 
			this.Logo.Image = ((System.Drawing.Bitmap)(resources.GetObject("Logo.Image")));
			this.Logo.ImageIndex = 0;
			this.Logo.ImageList = null;
			this.Logo.Location = new System.Drawing.Point(8, 8);
			this.Logo.Name = "Logo";
			this.Logo.Size = new System.Drawing.Size(63, 310);
			this.Logo.TabIndex = 3;
			// 
			// About
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(530, 360);
			this.Controls.Add(this.MainPanel);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ForeColor = System.Drawing.SystemColors.WindowText;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "About";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "About ObleNix";
			this.Load += new System.EventHandler(this.About_Load);
			this.MainPanel.ResumeLayout(false);
			this.VerInfoGrp.ResumeLayout(false);
			this.AssembliesGrp.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void xpButton1_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void About_Load(object sender, System.EventArgs e)
		{
			// In the designer the labels keep placeholders such as "#Version#" and the list stays
			// empty.
			if (this.DesignMode == false)
			{
				ProdVer.Text = this.ProductVersion;

				// Read all the loaded assemblies
				foreach (Assembly CurAssm in AppDomain.CurrentDomain.GetAssemblies())
				{
					// The three entries fill the Name, Description and Version columns in that
					// order, so Description shows the full display name.
					string[] sItemText = new string[3];
					sItemText[0] = CurAssm.GetName().Name;
					sItemText[1] = CurAssm.GetName().FullName;
					sItemText[2] = CurAssm.GetName().Version.ToString();
					// Every row uses image 0 of cmpIL.
					ListViewItem NewItem=new ListViewItem(sItemText, 0);
					ListOfAssemblies.Items.Add(NewItem);
				}
			}
		}

		private void ctlAtlantis_DoubleClick(object sender, System.EventArgs e)
		{
			AtlantisFrm dlgAtlantis = new AtlantisFrm();
			dlgAtlantis.ShowDialog(this);
		}

		private void ProdEdition_Click(object sender, System.EventArgs e)
		{
			// The first click only sets the text below, so the dialog opens from the second click
			// on, and again on each click after that.
			if (ProdEdition.Text.Equals("Keep clicking"))
			{
				SemiramisFrm dlgSemiramis = new SemiramisFrm();
				dlgSemiramis.ShowDialog(this);
			}

			ProdEdition.Text = "Keep clicking";
		}
	}
}
