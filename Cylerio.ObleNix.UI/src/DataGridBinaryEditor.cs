/*
 * Lets a grid cell's binary value be replaced from a file or written out to one through a modal
 * dialog. DoEdit loads the cell value into Value and shows the dialog. OKBtn_Click then either
 * reads the chosen file into Value and sets changed, or writes Value to the file and clears
 * changed. DoEdit hands Value back to the caller only when the dialog result is OK and changed is
 * set.
 */
namespace Cylerio.ObleNix.UI
{
	using System;
	using System.IO;
	using System.ComponentModel;
	using System.Windows.Forms;
	using NETXP.Forms;
	using NETXP.Controls;
	using Cylerio.ObleNix.Library;

	public class DataGridBinaryEditor : Dialog, IDataGridEditor
	{
		private System.Windows.Forms.Label ctlLabel;
		private System.ComponentModel.IContainer components;

		public DataGridBinaryEditor()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
		System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DataGridBinaryEditor));
		this.ctlLabel = new System.Windows.Forms.Label();
		this.ctlRadioImport = new System.Windows.Forms.RadioButton();
		this.ctlRadioExport = new System.Windows.Forms.RadioButton();
		this.ctlLblFile = new System.Windows.Forms.Label();
		this.ctlTxtFilePath = new NETXP.Controls.AutoTextBox();
		this.ctlBtnBrowse = new NETXP.Controls.XPButton();
		this.cmpOpenDlg = new System.Windows.Forms.OpenFileDialog();
		this.cmpSaveDlg = new System.Windows.Forms.SaveFileDialog();
		this.SuspendLayout();
		// 
		// OKBtn
		// 
		this.OKBtn.Image = ((System.Drawing.Image)(resources.GetObject("OKBtn.Image")));
		this.OKBtn.ImageIndex = -1;
		this.OKBtn.Location = new System.Drawing.Point(178, 114);
		this.OKBtn.Name = "OKBtn";
		this.OKBtn.TabIndex = 6;
		this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
		// 
		// CancelBtn
		// 
		this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
		this.CancelBtn.Location = new System.Drawing.Point(272, 114);
		this.CancelBtn.Name = "CancelBtn";
		this.CancelBtn.TabIndex = 7;
		// 
		// ctlLabel
		// 
		this.ctlLabel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
		this.ctlLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.ctlLabel.Location = new System.Drawing.Point(8, 8);
		this.ctlLabel.Name = "ctlLabel";
		this.ctlLabel.Size = new System.Drawing.Size(352, 24);
		this.ctlLabel.TabIndex = 0;
		this.ctlLabel.Text = "Choose an operation to perform:";
		// 
		// ctlRadioImport
		// 
		this.ctlRadioImport.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
		this.ctlRadioImport.Checked = true;
		this.ctlRadioImport.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.ctlRadioImport.Location = new System.Drawing.Point(8, 24);
		this.ctlRadioImport.Name = "ctlRadioImport";
		this.ctlRadioImport.Size = new System.Drawing.Size(352, 24);
		this.ctlRadioImport.TabIndex = 1;
		this.ctlRadioImport.TabStop = true;
		this.ctlRadioImport.Text = "&Import new binary data from a file";
		this.ctlRadioImport.CheckedChanged += new System.EventHandler(this.ctlRadioImport_CheckedChanged);
		// 
		// ctlRadioExport
		// 
		this.ctlRadioExport.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
		this.ctlRadioExport.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.ctlRadioExport.Location = new System.Drawing.Point(8, 48);
		this.ctlRadioExport.Name = "ctlRadioExport";
		this.ctlRadioExport.Size = new System.Drawing.Size(352, 24);
		this.ctlRadioExport.TabIndex = 2;
		this.ctlRadioExport.Text = "&Export existing binary data to a file";
		this.ctlRadioExport.CheckedChanged += new System.EventHandler(this.ctlRadioImport_CheckedChanged);
		// 
		// ctlLblFile
		// 
		this.ctlLblFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.ctlLblFile.Location = new System.Drawing.Point(8, 80);
		this.ctlLblFile.Name = "ctlLblFile";
		this.ctlLblFile.Size = new System.Drawing.Size(40, 23);
		this.ctlLblFile.TabIndex = 3;
		this.ctlLblFile.Text = "File:";
		// 
		// ctlTxtFilePath
		// 
		this.ctlTxtFilePath.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
		this.ctlTxtFilePath.AutoCompleteHeader = "BinaryDataLoc";
		this.ctlTxtFilePath.Location = new System.Drawing.Point(48, 80);
		this.ctlTxtFilePath.Name = "ctlTxtFilePath";
		this.ctlTxtFilePath.Size = new System.Drawing.Size(200, 21);
		this.ctlTxtFilePath.TabIndex = 4;
		// 
		// ctlBtnBrowse
		// 
		this.ctlBtnBrowse.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
		this.ctlBtnBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		this.ctlBtnBrowse.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnBrowse.Image")));
		this.ctlBtnBrowse.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.ctlBtnBrowse.Location = new System.Drawing.Point(256, 80);
		this.ctlBtnBrowse.Name = "ctlBtnBrowse";
		this.ctlBtnBrowse.Size = new System.Drawing.Size(104, 23);
		this.ctlBtnBrowse.TabIndex = 5;
		this.ctlBtnBrowse.Text = "&Browse . . .";
		this.ctlBtnBrowse.Click += new System.EventHandler(this.ctlBtnBrowse_Click);
		// 
		// cmpOpenDlg
		// 
		this.cmpOpenDlg.Filter = "All Files|*.*";
		this.cmpOpenDlg.RestoreDirectory = true;
		// 
		// cmpSaveDlg
		// 
		this.cmpSaveDlg.DefaultExt = "bin";
		this.cmpSaveDlg.Filter = "All Files|*.*";
		this.cmpSaveDlg.RestoreDirectory = true;
		// 
		// DataGridBinaryEditor
		// 
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
		this.ClientSize = new System.Drawing.Size(370, 144);
		this.Controls.Add(this.ctlBtnBrowse);
		this.Controls.Add(this.ctlTxtFilePath);
		this.Controls.Add(this.ctlLblFile);
		this.Controls.Add(this.ctlRadioExport);
		this.Controls.Add(this.ctlRadioImport);
		this.Controls.Add(this.ctlLabel);
		this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.Name = "DataGridBinaryEditor";
		this.Text = "Binary Data Editor";
		this.Controls.SetChildIndex(this.ctlLabel, 0);
		this.Controls.SetChildIndex(this.ctlRadioImport, 0);
		this.Controls.SetChildIndex(this.OKBtn, 0);
		this.Controls.SetChildIndex(this.CancelBtn, 0);
		this.Controls.SetChildIndex(this.ctlRadioExport, 0);
		this.Controls.SetChildIndex(this.ctlLblFile, 0);
		this.Controls.SetChildIndex(this.ctlTxtFilePath, 0);
		this.Controls.SetChildIndex(this.ctlBtnBrowse, 0);
		this.ResumeLayout(false);
		}

		/// <summary>
		/// Import sets changed even when the path does not exist, in which case Value keeps the
		/// cell's prior bytes.
		/// </summary>
		private void OKBtn_Click(object sender, System.EventArgs e)
		{
			if(ctlRadioImport.Checked)
			{
				if(File.Exists(ctlTxtFilePath.Text))
				{
					Value = Utility.GetFieldFromBinary
						(Utility.NewBinary(ctlTxtFilePath.Text));
				}
				this.changed = true;
			}
			else if(ctlRadioExport.Checked)
			{
				BinaryData data = new BinaryData(Value);
				FileStream fs = new FileStream(ctlTxtFilePath.Text,
					FileMode.Create, FileAccess.Write, FileShare.Write);
				fs.Write(data.Data, 0, data.Data.Length);
				fs.Close();
				// Export leaves the cell as it was, so changed is cleared and DoEdit returns
				// false.
				this.changed = false;
			}
		}

		#region IDataGridEditor Members

		private byte[] Value;

		private bool changed;

		public bool DoEdit(ref object val)
		{
			Value = null;
			ctlTxtFilePath.Text = null;
			ctlRadioImport.Checked = true;
			// Null and DBNull cells leave Value null; any other value must be a byte array or the
			// cast throws.
			if(val != null && !(val is DBNull))
				Value = (byte[])val;
			
			if(this.ShowDialog(Utility.MainForm.FormObject) == DialogResult.OK && this.changed)
			{
				val = this.Value;
				return true;
			}
			return false;
		}

		#endregion

		private void ctlBtnBrowse_Click(object sender, System.EventArgs e)
		{
			if(ctlRadioImport.Checked)
			{
				if(cmpOpenDlg.ShowDialog(this) == DialogResult.OK)
				{
					ctlTxtFilePath.Text = cmpOpenDlg.FileName;
				}
			}
			else if(ctlRadioExport.Checked)
			{
				if(cmpSaveDlg.ShowDialog(this) == DialogResult.OK)
				{
					ctlTxtFilePath.Text = cmpSaveDlg.FileName;
				}
			}
		}

		/// <summary>
		/// Both radio buttons use this handler, so switching mode clears a path picked for the
		/// other mode.
		/// </summary>
		private void ctlRadioImport_CheckedChanged(object sender, System.EventArgs e)
		{
			ctlTxtFilePath.Text = null;
		}

		private System.Windows.Forms.RadioButton ctlRadioImport;
		private System.Windows.Forms.RadioButton ctlRadioExport;
		private System.Windows.Forms.Label ctlLblFile;
		private NETXP.Controls.AutoTextBox ctlTxtFilePath;
		private NETXP.Controls.XPButton ctlBtnBrowse;
		private System.Windows.Forms.OpenFileDialog cmpOpenDlg;
		private System.Windows.Forms.SaveFileDialog cmpSaveDlg;
	}
}
