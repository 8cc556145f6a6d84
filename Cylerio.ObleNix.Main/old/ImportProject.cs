/*
 * A dialog that collects a project name and a parent folder for an imported project; the caller
 * reads them through GetProjectName and GetProjectFolder after it closes. Load puts the default
 * folder in the location box. Browse replaces the box only with a folder that exists. The
 * Validating handlers put the defaults back into empty boxes and strip one trailing backslash from
 * the location.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NETXP.Controls;

namespace Cylerio.ObleNix.Main
{
	/// <summary>
	/// Summary description for Import Project dialog.
	/// </summary>
	public class ImportProject : NETXP.Forms.Dialog
	{
		private System.Windows.Forms.Label ctlLblName;
		private System.Windows.Forms.TextBox ctlTxtName;
		private System.Windows.Forms.Label ctlLblProjectLocation;
		private NETXP.Controls.AutoTextBox ctlTxtLocation;
		private NETXP.Controls.XPButton ctlBtnBrowse;
		private System.Windows.Forms.FolderBrowserDialog cmpBrowseFldr;
		private System.Windows.Forms.Label ctlLblTitle;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public ImportProject()
		{			
			InitializeComponent();
		}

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ImportProject));
			this.ctlLblName = new System.Windows.Forms.Label();
			this.ctlTxtName = new System.Windows.Forms.TextBox();
			this.ctlLblProjectLocation = new System.Windows.Forms.Label();
			this.ctlTxtLocation = new NETXP.Controls.AutoTextBox();
			this.ctlBtnBrowse = new NETXP.Controls.XPButton();
			this.cmpBrowseFldr = new System.Windows.Forms.FolderBrowserDialog();
			this.ctlLblTitle = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// OKBtn			
			// 
			this.OKBtn.Image = ((System.Drawing.Image)(resources.GetObject("OKBtn.Image")));
			this.OKBtn.ImageIndex = -1;
			this.OKBtn.Location = new System.Drawing.Point(306, 146);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.TabIndex = 8;
			// 
			// CancelBtn
			// 			
			this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
			this.CancelBtn.Location = new System.Drawing.Point(400, 146);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.TabIndex = 9;
			// 
			// ctlLblName
			// 
			this.ctlLblName.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.ctlLblName.Location = new System.Drawing.Point(8, 56);
			this.ctlLblName.Name = "ctlLblName";
			this.ctlLblName.Size = new System.Drawing.Size(480, 16);
			this.ctlLblName.TabIndex = 3;
			this.ctlLblName.Text = "Project Name:";
			// 
			// ctlTxtName
			// 
			this.ctlTxtName.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.ctlTxtName.Location = new System.Drawing.Point(8, 72);
			this.ctlTxtName.Name = "ctlTxtName";
			this.ctlTxtName.Size = new System.Drawing.Size(480, 21);
			this.ctlTxtName.TabIndex = 4;
			this.ctlTxtName.Text = "New Project";
			this.ctlTxtName.Validating += new System.ComponentModel.CancelEventHandler(this.ctlTxtName_Validating);
			// 
			// ctlLblProjectLocation
			// 
			this.ctlLblProjectLocation.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.ctlLblProjectLocation.Location = new System.Drawing.Point(8, 96);
			this.ctlLblProjectLocation.Name = "ctlLblProjectLocation";
			this.ctlLblProjectLocation.Size = new System.Drawing.Size(480, 16);
			this.ctlLblProjectLocation.TabIndex = 5;
			this.ctlLblProjectLocation.Text = "Project Location:";
			// 
			// ctlTxtLocation
			// 
			this.ctlTxtLocation.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.ctlTxtLocation.AutoCompleteHeader = "NewProjectLocation";
			this.ctlTxtLocation.Location = new System.Drawing.Point(8, 112);
			this.ctlTxtLocation.Name = "ctlTxtLocation";
			this.ctlTxtLocation.Size = new System.Drawing.Size(360, 21);
			this.ctlTxtLocation.TabIndex = 6;
			this.ctlTxtLocation.Validating += new System.ComponentModel.CancelEventHandler(this.ctlTxtLocation_Validating);
			// 
			// ctlBtnBrowse
			// 
			this.ctlBtnBrowse.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.ctlBtnBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnBrowse.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnBrowse.Image")));
			this.ctlBtnBrowse.Location = new System.Drawing.Point(376, 112);
			this.ctlBtnBrowse.Name = "ctlBtnBrowse";
			this.ctlBtnBrowse.Size = new System.Drawing.Size(112, 23);
			this.ctlBtnBrowse.TabIndex = 7;
			this.ctlBtnBrowse.Text = "&Browse . . .";
			this.ctlBtnBrowse.Click += new System.EventHandler(this.ctlBtnBrowse_Click);
			// 
			// cmpBrowseFldr
			// 
			this.cmpBrowseFldr.Description = "Please choose a folder where the project directory will be created.";
			// 
			// ctlLblTitle
			// 
			this.ctlLblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlLblTitle.Location = new System.Drawing.Point(8, 8);
			this.ctlLblTitle.Name = "ctlLblTitle";
			this.ctlLblTitle.Size = new System.Drawing.Size(480, 48);
			this.ctlLblTitle.TabIndex = 10;
			this.ctlLblTitle.Text = "The imported project will be created at the specified location. The new project wi" +
				"ll be created in a subfolder having the project\'s name. Inside the subfolder, y" +
				"ou will find the project file and a folder containing all the files extracted f" +
				"rom the original imported file.";
			// 
			// ImportProject
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(498, 176);
			this.Controls.Add(this.ctlLblTitle);
			this.Controls.Add(this.ctlBtnBrowse);
			this.Controls.Add(this.ctlTxtLocation);
			this.Controls.Add(this.ctlLblProjectLocation);
			this.Controls.Add(this.ctlTxtName);
			this.Controls.Add(this.ctlLblName);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "ImportProject";
			this.Text = "Import Project";
			this.Load += new System.EventHandler(this.NewProject_Load);
			this.Controls.SetChildIndex(this.OKBtn, 0);
			this.Controls.SetChildIndex(this.CancelBtn, 0);
			this.Controls.SetChildIndex(this.ctlLblName, 0);
			this.Controls.SetChildIndex(this.ctlTxtName, 0);
			this.Controls.SetChildIndex(this.ctlLblProjectLocation, 0);
			this.Controls.SetChildIndex(this.ctlTxtLocation, 0);
			this.Controls.SetChildIndex(this.ctlBtnBrowse, 0);
			this.Controls.SetChildIndex(this.ctlLblTitle, 0);
			this.ResumeLayout(false);

		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Returns the text as typed; once the name box has validated it is not empty, but it is
		/// not trimmed.
		/// </summary>
		public string GetProjectName()
		{
			return ctlTxtName.Text;
		}

		/// <summary>
		/// Only a folder picked through Browse is checked for existence; typed text is returned
		/// unchecked.
		/// </summary>
		public string GetProjectFolder()
		{
			return ctlTxtLocation.Text;
		}
		#endregion

		/// <summary>
		/// Uses the same path as the empty-box fallback in ctlTxtLocation_Validating, so both must
		/// change together.
		/// </summary>
		private void NewProject_Load(object sender, System.EventArgs e)
		{
			// The default folder is "ObleNix Projects" under the user's Personal (Documents)
			// folder. The empty-box fallback below must use the same path.
			ctlTxtLocation.Text = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + "ObleNix Projects";			
		}

		private void ctlBtnBrowse_Click(object sender, System.EventArgs e)
		{
			if (cmpBrowseFldr.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
			{
				// A selection that is not an existing directory leaves the current text unchanged.
				if (System.IO.Directory.Exists(cmpBrowseFldr.SelectedPath))
				{
					ctlTxtLocation.Text = cmpBrowseFldr.SelectedPath;
				}
			}
		}

		private void ctlTxtName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// An empty name reverts to "New Project", the same text the designer sets.
			if ((ctlTxtName.Text == null) || (ctlTxtName.Text.Length <= 0))
				ctlTxtName.Text = "New Project";			
		}

		private void ctlTxtLocation_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{			
			if ((ctlTxtLocation.Text == null) || (ctlTxtLocation.Text.Length <= 0))
				ctlTxtLocation.Text = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + "ObleNix Projects";
						
			// Only one backslash is removed per validation: "D:\Work\" becomes "D:\Work",
			// "D:\Work\\" becomes "D:\Work\", and "C:\" becomes "C:".
			if (ctlTxtLocation.Text.EndsWith("\\"))
				ctlTxtLocation.Text = ctlTxtLocation.Text.Remove(ctlTxtLocation.Text.Length - 1, 1);
		}
	}
}
