using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Lists the ODBC drivers, data sources or translators installed on this machine (CCODBC's
	/// Add Existing commands fill ctlListBox through SQLInterop) and returns the one picked.
	/// </summary>
	public class AddODBC : NETXP.Forms.Dialog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label ctlLabel;
		public System.Windows.Forms.ListBox ctlListBox;

		public AddODBC()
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
			this.ctlLabel = new System.Windows.Forms.Label();
			this.ctlListBox = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// OKBtn
			// 
			this.OKBtn.Enabled = false;
			this.OKBtn.Location = new System.Drawing.Point(162, 223);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.TabIndex = 2;
			// 
			// CancelBtn
			// 
			this.CancelBtn.Location = new System.Drawing.Point(256, 223);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.TabIndex = 3;
			// 
			// ctlLabel
			// 
			this.ctlLabel.Location = new System.Drawing.Point(8, 8);
			this.ctlLabel.Name = "ctlLabel";
			this.ctlLabel.Size = new System.Drawing.Size(336, 16);
			this.ctlLabel.TabIndex = 0;
			this.ctlLabel.Text = "Installed on this computer:";
			// 
			// ctlListBox
			// 
			this.ctlListBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.ctlListBox.IntegralHeight = false;
			this.ctlListBox.Location = new System.Drawing.Point(8, 28);
			this.ctlListBox.Name = "ctlListBox";
			this.ctlListBox.ScrollAlwaysVisible = true;
			this.ctlListBox.Size = new System.Drawing.Size(336, 187);
			this.ctlListBox.TabIndex = 1;
			this.ctlListBox.SelectedIndexChanged += new System.EventHandler(this.ctlListBox_SelectedIndexChanged);
			this.ctlListBox.DoubleClick += new System.EventHandler(this.ctlListBox_DoubleClick);
			// 
			// AddODBC
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(354, 253);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlListBox,
																		  this.ctlLabel});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "AddODBC";
			this.Text = "Add Existing";
			this.Controls.SetChildIndex(this.ctlLabel, 0);
			this.Controls.SetChildIndex(this.ctlListBox, 0);
			this.Controls.SetChildIndex(this.OKBtn, 0);
			this.Controls.SetChildIndex(this.CancelBtn, 0);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The callers read SelectedItem after OK, so OK needs a selection.
		/// </summary>
		private void ctlListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			OKBtn.Enabled = (ctlListBox.SelectedIndex > -1);
		}

		private void ctlListBox_DoubleClick(object sender, System.EventArgs e)
		{
			if (ctlListBox.SelectedIndex > -1)
			{
				DialogResult = DialogResult.OK;
				Close();
			}
		}
	}
}
