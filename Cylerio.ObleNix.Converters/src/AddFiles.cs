/*
 * Presents a dialog with three choices for adding files: insert them into an existing component
 * picked from a list, put them all in one new component, or give each file its own component. On
 * load, the list is filled from the current project's Component table. One shared handler keeps OK
 * enabled unless the existing-component option is chosen with nothing selected. The radio buttons
 * and list are public, so the caller can read the choice after the dialog closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Windows.Forms;
using NETXP.Forms;
using NETXP.Library;
using System.Resources;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.Converters
{
	public class AddFiles : Dialog
	{
		#region Inherited child controls and data members
		private System.Windows.Forms.GroupBox ctlGroupBox;
        public System.Windows.Forms.RadioButton ctlRB1;
        public System.Windows.Forms.RadioButton ctlRB2;
        public System.Windows.Forms.RadioButton ctlRB3;
        public System.Windows.Forms.ListBox ctlCmpList;
		private System.ComponentModel.IContainer components;
		#endregion

		#region Constructor and destructor
		public AddFiles()
		{
			// Required for Windows Form Designer support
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
		#endregion

		#region Windows generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ResourceManager resources = new ResourceManager(typeof(AddFiles));
			this.ctlGroupBox = new System.Windows.Forms.GroupBox();
			this.ctlCmpList = new System.Windows.Forms.ListBox();
			this.ctlRB3 = new System.Windows.Forms.RadioButton();
			this.ctlRB2 = new System.Windows.Forms.RadioButton();
			this.ctlRB1 = new System.Windows.Forms.RadioButton();
			this.ctlGroupBox.SuspendLayout();
			this.SuspendLayout();
			this.OKBtn.Image = (System.Drawing.Image)resources.GetObject("OKBtn.Image");
			this.OKBtn.ImageIndex = -1;
			this.OKBtn.Location = new System.Drawing.Point(162, 223);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.TabIndex = 1;
			this.CancelBtn.Image = (System.Drawing.Image)resources.GetObject("CancelBtn.Image");
			this.CancelBtn.Location = new System.Drawing.Point(256, 223);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.TabIndex = 2;
			this.ctlGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlGroupBox.Controls.Add(this.ctlCmpList);
			this.ctlGroupBox.Controls.Add(this.ctlRB3);
			this.ctlGroupBox.Controls.Add(this.ctlRB2);
			this.ctlGroupBox.Controls.Add(this.ctlRB1);
            this.ctlGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlGroupBox.Location = new System.Drawing.Point(8, 8);
			this.ctlGroupBox.Name = "ctlGroupBox";
			this.ctlGroupBox.Size = new System.Drawing.Size(336, 207);
			this.ctlGroupBox.TabIndex = 0;
			this.ctlGroupBox.TabStop = false;
			this.ctlGroupBox.Text = "How do you wish to add files?";
			this.ctlCmpList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlCmpList.IntegralHeight = false;
			this.ctlCmpList.Location = new System.Drawing.Point(8, 57);
			this.ctlCmpList.Name = "ctlCmpList";
			this.ctlCmpList.ScrollAlwaysVisible = true;
			this.ctlCmpList.Size = new System.Drawing.Size(320, 87);
			this.ctlCmpList.TabIndex = 1;
            this.ctlCmpList.SelectedIndexChanged += new System.EventHandler(this.ctlCmpList_SelectedIndexChanged);
			this.ctlRB3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
            this.ctlRB3.Enabled = false;
            this.ctlRB3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlRB3.Location = new System.Drawing.Point(8, 176);
			this.ctlRB3.Name = "ctlRB3";
			this.ctlRB3.Size = new System.Drawing.Size(320, 24);
			this.ctlRB3.TabIndex = 3;
			this.ctlRB3.Text = "Create a separate component for each file (recommended).";
			this.ctlRB3.CheckedChanged += new System.EventHandler(this.ctlRB3_CheckedChanged);
			this.ctlRB2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlRB2.Checked = true;
            this.ctlRB2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlRB2.Location = new System.Drawing.Point(8, 152);
			this.ctlRB2.Name = "ctlRB2";
			this.ctlRB2.Size = new System.Drawing.Size(320, 24);
			this.ctlRB2.TabIndex = 2;
			this.ctlRB2.TabStop = true;
			this.ctlRB2.Text = "Create a new component and add all files to it.";
			this.ctlRB2.CheckedChanged += new System.EventHandler(this.ctlRB3_CheckedChanged);
			this.ctlRB1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
            this.ctlRB1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlRB1.Location = new System.Drawing.Point(8, 25);
			this.ctlRB1.Name = "ctlRB1";
			this.ctlRB1.Size = new System.Drawing.Size(320, 24);
			this.ctlRB1.TabIndex = 0;
			this.ctlRB1.Text = "Insert all files into existing component:";
			this.ctlRB1.CheckedChanged += new System.EventHandler(this.ctlRB3_CheckedChanged);
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(354, 253);
			this.Controls.Add(this.ctlGroupBox);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "AddFiles";
			this.Text = "Adding Files Method";
			this.Load += new System.EventHandler(this.AddFiles_Load);
            this.Controls.SetChildIndex(this.ctlGroupBox, 0);
            this.Controls.SetChildIndex(base.OKBtn, 0);
            this.Controls.SetChildIndex(base.CancelBtn, 0);
			this.ctlGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

        }
		#endregion

		#region Events
		private void AddFiles_Load(object sender, System.EventArgs e)
		{
			// Each row adds its Component column text, in table order.
			foreach (DataRow row in Utility.CurrentProject.Tables["Component"].Rows)
			{
				ctlCmpList.Items.Add(row["Component"].ToString());
			}
			// With no components to pick from, the list and the existing-component option are
			// disabled, leaving only the new-component choices.
			if(ctlCmpList.Items.Count <= 0)
			{
				ctlCmpList.Enabled = false;
				ctlRB1.Enabled = false;
			}
		}

		private void ctlCmpList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(ctlCmpList.SelectedIndex == -1 && ctlRB1.Checked)
				base.OKBtn.Enabled = false;
			else
				base.OKBtn.Enabled = true;
		}

		/// <summary>
		/// All three radio buttons use this handler. For example, choosing the first option while
		/// SelectedIndex is -1 disables OK, and picking a list entry re-enables it.
		/// </summary>
		private void ctlRB3_CheckedChanged(object sender, System.EventArgs e)
		{
			if(ctlCmpList.SelectedIndex == -1 && ctlRB1.Checked)
				base.OKBtn.Enabled = false;
			else
				base.OKBtn.Enabled = true;
		}
		#endregion
	}
}
