/*
 * Dialog that asks how to add files: into an existing component picked from a list, into one new
 * component, or into one new component per file. On load it fills the list from the current
 * project's Component table and disables the list and the first option when that table is empty.
 * The remaining handlers keep OK disabled whenever the first option is checked but no list entry
 * is selected.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	public class AddFiles : NETXP.Forms.Dialog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox ctlGroupBox;
		public System.Windows.Forms.RadioButton ctlRB1;
		public System.Windows.Forms.RadioButton ctlRB2;
		public System.Windows.Forms.RadioButton ctlRB3;
		public System.Windows.Forms.ListBox ctlCmpList;

		public AddFiles()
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AddFiles));
			this.ctlGroupBox = new System.Windows.Forms.GroupBox();
			this.ctlCmpList = new System.Windows.Forms.ListBox();
			this.ctlRB3 = new System.Windows.Forms.RadioButton();
			this.ctlRB2 = new System.Windows.Forms.RadioButton();
			this.ctlRB1 = new System.Windows.Forms.RadioButton();
			this.ctlGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// OKBtn
			// 
			this.OKBtn.Image = ((System.Drawing.Image)(resources.GetObject("OKBtn.Image")));
			this.OKBtn.ImageIndex = -1;
			this.OKBtn.Location = new System.Drawing.Point(162, 223);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.TabIndex = 1;
			// 
			// CancelBtn
			// 
			this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
			this.CancelBtn.Location = new System.Drawing.Point(256, 223);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.TabIndex = 2;
			// 
			// ctlGroupBox
			// 
			this.ctlGroupBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.ctlGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.ctlCmpList,
																					   this.ctlRB3,
																					   this.ctlRB2,
																					   this.ctlRB1});
			this.ctlGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlGroupBox.Location = new System.Drawing.Point(8, 8);
			this.ctlGroupBox.Name = "ctlGroupBox";
			this.ctlGroupBox.Size = new System.Drawing.Size(336, 207);
			this.ctlGroupBox.TabIndex = 0;
			this.ctlGroupBox.TabStop = false;
			this.ctlGroupBox.Text = "How do you wish to add files?";
			// 
			// ctlCmpList
			// 
			this.ctlCmpList.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.ctlCmpList.IntegralHeight = false;
			this.ctlCmpList.Location = new System.Drawing.Point(8, 57);
			this.ctlCmpList.Name = "ctlCmpList";
			this.ctlCmpList.ScrollAlwaysVisible = true;
			this.ctlCmpList.Size = new System.Drawing.Size(320, 87);
			this.ctlCmpList.TabIndex = 1;
			this.ctlCmpList.SelectedIndexChanged += new System.EventHandler(this.ctlCmpList_SelectedIndexChanged);
			// 
			// ctlRB3
			// 
			this.ctlRB3.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.ctlRB3.Enabled = false;
			this.ctlRB3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlRB3.Location = new System.Drawing.Point(8, 176);
			this.ctlRB3.Name = "ctlRB3";
			this.ctlRB3.Size = new System.Drawing.Size(320, 24);
			this.ctlRB3.TabIndex = 3;
			this.ctlRB3.Text = "Create a separate component for each file (recommended).";
			this.ctlRB3.CheckedChanged += new System.EventHandler(this.ctlRB3_CheckedChanged);
			// 
			// ctlRB2
			// 
			this.ctlRB2.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.ctlRB2.Checked = true;
			this.ctlRB2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlRB2.Location = new System.Drawing.Point(8, 152);
			this.ctlRB2.Name = "ctlRB2";
			this.ctlRB2.Size = new System.Drawing.Size(320, 24);
			this.ctlRB2.TabIndex = 2;
			this.ctlRB2.TabStop = true;
			this.ctlRB2.Text = "Create a new component and add all files to it.";
			this.ctlRB2.CheckedChanged += new System.EventHandler(this.ctlRB3_CheckedChanged);
			// 
			// ctlRB1
			// 
			this.ctlRB1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.ctlRB1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlRB1.Location = new System.Drawing.Point(8, 25);
			this.ctlRB1.Name = "ctlRB1";
			this.ctlRB1.Size = new System.Drawing.Size(320, 24);
			this.ctlRB1.TabIndex = 0;
			this.ctlRB1.Text = "Insert all files into existing component:";
			this.ctlRB1.CheckedChanged += new System.EventHandler(this.ctlRB3_CheckedChanged);
			// 
			// AddFiles
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(354, 253);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlGroupBox});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "AddFiles";
			this.Text = "Adding Files Method";
			this.Load += new System.EventHandler(this.AddFiles_Load);
			this.Controls.SetChildIndex(this.ctlGroupBox, 0);
			this.Controls.SetChildIndex(this.OKBtn, 0);
			this.Controls.SetChildIndex(this.CancelBtn, 0);
			this.ctlGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void AddFiles_Load(object sender, System.EventArgs e)
		{
			// Each row's Component column is added as text, so the list order follows the table's
			// row order.
			DataRowCollection rows = Utility.CurrentProject.Tables["Component"].Rows;
			foreach(DataRow r in rows)
				ctlCmpList.Items.Add((string)r["Component"].ToString());
			// With no components, "insert into existing" cannot be satisfied, so it and the list
			// are disabled; ctlRB2 stays checked from design time.
			if(ctlCmpList.Items.Count <= 0)
			{
				ctlCmpList.Enabled = false;
				ctlRB1.Enabled = false;
			}
		}

		private void ctlCmpList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Choosing a list entry switches to the first option automatically; setting Checked
			// also raises CheckedChanged. After this, OK is disabled only when the selection has
			// been cleared (index -1).
			ctlRB1.Checked = true;
			if(ctlCmpList.SelectedIndex == -1 && ctlRB1.Checked == true)
				OKBtn.Enabled = false;
			else
				OKBtn.Enabled = true;
		}

		/// <summary>
		/// Shared by all three radio buttons' CheckedChanged events. OK is enabled unless ctlRB1 is
		/// checked with nothing selected in the list.
		/// </summary>
		private void ctlRB3_CheckedChanged(object sender, System.EventArgs e)
		{
			if(ctlCmpList.SelectedIndex == -1 && ctlRB1.Checked == true)
				OKBtn.Enabled = false;
			else
				OKBtn.Enabled = true;
		}
	}
}
