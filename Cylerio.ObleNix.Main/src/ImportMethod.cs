/*
 * Modal dialog that asks whether to import a database for direct editing or to convert it into a
 * project, using two radio buttons in one group box, with direct editing checked at start. The
 * inherited Cancel button is disabled and hidden, the control box is removed and CancelButton is
 * null, leaving OK as the only button shown.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cylerio.ObleNix.Main
{
	/// <summary>
	/// Summary description for ImportMethod.
	/// </summary>
	public class ImportMethod : NETXP.Forms.Dialog
	{
		private System.Windows.Forms.Label ctlLblTitle;
		private System.Windows.Forms.GroupBox ctlGBImportMethod;
		private System.Windows.Forms.Label ctlLblASProj;
		private System.Windows.Forms.Label ctlLblDirect;
		/// <summary>
		/// Public so the caller can read Checked once the dialog closes; the two buttons share
		/// ctlGBImportMethod, so checking one clears the other.
		/// </summary>
		public System.Windows.Forms.RadioButton ctlRBDirect;
		public System.Windows.Forms.RadioButton ctlRBReverseEng;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public ImportMethod()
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
				if (components != null) 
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ImportMethod));
			this.ctlLblTitle = new System.Windows.Forms.Label();
			this.ctlGBImportMethod = new System.Windows.Forms.GroupBox();
			this.ctlRBDirect = new System.Windows.Forms.RadioButton();
			this.ctlRBReverseEng = new System.Windows.Forms.RadioButton();
			this.ctlLblDirect = new System.Windows.Forms.Label();
			this.ctlLblASProj = new System.Windows.Forms.Label();
			this.ctlGBImportMethod.SuspendLayout();
			this.SuspendLayout();
			// 
			// OKBtn
			// 
			this.OKBtn.Image = ((System.Drawing.Image)(resources.GetObject("OKBtn.Image")));
			this.OKBtn.ImageIndex = -1;
			this.OKBtn.Location = new System.Drawing.Point(336, 234);
			this.OKBtn.Name = "OKBtn";
			// 
			// CancelBtn
			// 
			this.CancelBtn.Enabled = false;
			this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
			this.CancelBtn.Location = new System.Drawing.Point(336, 234);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.Visible = false;
			// 
			// ctlLblTitle
			// 
			this.ctlLblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlLblTitle.Location = new System.Drawing.Point(8, 8);
			this.ctlLblTitle.Name = "ctlLblTitle";
			this.ctlLblTitle.Size = new System.Drawing.Size(416, 48);
			this.ctlLblTitle.TabIndex = 2;
			this.ctlLblTitle.Text = "MSI and MSM databases can be imported raw for direct editing or transformed (reve" +
				"rse engineered) into full-featured ObleNix projects. Choose the method of impo" +
				"rt you\'d like to use:";
			// 
			// ctlGBImportMethod
			// 
			this.ctlGBImportMethod.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlGBImportMethod.Controls.Add(this.ctlLblASProj);
			this.ctlGBImportMethod.Controls.Add(this.ctlLblDirect);
			this.ctlGBImportMethod.Controls.Add(this.ctlRBReverseEng);
			this.ctlGBImportMethod.Controls.Add(this.ctlRBDirect);
			this.ctlGBImportMethod.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlGBImportMethod.Location = new System.Drawing.Point(8, 56);
			this.ctlGBImportMethod.Name = "ctlGBImportMethod";
			this.ctlGBImportMethod.Size = new System.Drawing.Size(416, 168);
			this.ctlGBImportMethod.TabIndex = 3;
			this.ctlGBImportMethod.TabStop = false;
			this.ctlGBImportMethod.Text = "Import Method";
			// 
			// ctlRBDirect
			// 
			this.ctlRBDirect.Checked = true;
			this.ctlRBDirect.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlRBDirect.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ctlRBDirect.Location = new System.Drawing.Point(16, 24);
			this.ctlRBDirect.Name = "ctlRBDirect";
			this.ctlRBDirect.Size = new System.Drawing.Size(368, 24);
			this.ctlRBDirect.TabIndex = 0;
			this.ctlRBDirect.TabStop = true;
			this.ctlRBDirect.Text = "Open for direct editing";
			// 
			// ctlRBReverseEng
			// 
			this.ctlRBReverseEng.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlRBReverseEng.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ctlRBReverseEng.Location = new System.Drawing.Point(16, 88);
			this.ctlRBReverseEng.Name = "ctlRBReverseEng";
			this.ctlRBReverseEng.Size = new System.Drawing.Size(368, 24);
			this.ctlRBReverseEng.TabIndex = 1;
			this.ctlRBReverseEng.Text = "Convert to ObleNix project";
			// 
			// ctlLblDirect
			// 
			this.ctlLblDirect.Location = new System.Drawing.Point(32, 48);
			this.ctlLblDirect.Name = "ctlLblDirect";
			this.ctlLblDirect.Size = new System.Drawing.Size(352, 32);
			this.ctlLblDirect.TabIndex = 2;
			this.ctlLblDirect.Text = "This method creates a blank project and imports the database directly into the p" +
				"roject. You cannot add new files to the project.";
			// 
			// ctlLblASProj
			// 
			this.ctlLblASProj.Location = new System.Drawing.Point(32, 112);
			this.ctlLblASProj.Name = "ctlLblASProj";
			this.ctlLblASProj.Size = new System.Drawing.Size(352, 48);
			this.ctlLblASProj.TabIndex = 3;
			this.ctlLblASProj.Text = "This method converts this database into an ObleNix project. This allows you to" +
				" add files to the project and create separate build configurations.";
			// 
			// ImportMethod
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = null;
			this.ClientSize = new System.Drawing.Size(434, 264);
			this.ControlBox = false;
			this.Controls.Add(this.ctlGBImportMethod);
			this.Controls.Add(this.ctlLblTitle);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "ImportMethod";
			this.Text = "Import Method";
			this.Controls.SetChildIndex(this.CancelBtn, 0);
			this.Controls.SetChildIndex(this.ctlLblTitle, 0);
			this.Controls.SetChildIndex(this.ctlGBImportMethod, 0);
			this.Controls.SetChildIndex(this.OKBtn, 0);
			this.ctlGBImportMethod.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
