/*
 * A dialog that shows text styles in a public list box and keeps its OK button disabled until an
 * entry is selected. The class adds no items itself, so the list contents and the chosen item are
 * reached through ctlListBox from outside.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.Converters
{
	public class AddTextStyle : NETXP.Forms.Dialog
	{
		#region Control Declaration

		private System.Windows.Forms.Label ctlLabel;
		public System.Windows.Forms.ListBox ctlListBox;
		private System.ComponentModel.IContainer components;
		#endregion

		public AddTextStyle()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if(disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AddTextStyle));
			this.ctlLabel = new System.Windows.Forms.Label();
			this.ctlListBox = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// OKBtn
			// 
			this.OKBtn.Enabled = false;
			this.OKBtn.Image = ((System.Drawing.Image)(resources.GetObject("OKBtn.Image")));
			this.OKBtn.ImageIndex = -1;
			this.OKBtn.Location = new System.Drawing.Point(146, 226);
			this.OKBtn.Name = "OKBtn";
			// 
			// CancelBtn
			// 
			this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
			this.CancelBtn.Location = new System.Drawing.Point(240, 226);
			this.CancelBtn.Name = "CancelBtn";
			// 
			// ctlLabel
			// 
			this.ctlLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLabel.Location = new System.Drawing.Point(8, 8);
			this.ctlLabel.Name = "ctlLabel";
			this.ctlLabel.Size = new System.Drawing.Size(312, 23);
			this.ctlLabel.TabIndex = 2;
			this.ctlLabel.Text = "Choose a text style to insert from the list below.";
			// 
			// ctlListBox
			// 
			this.ctlListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlListBox.Location = new System.Drawing.Point(8, 32);
			this.ctlListBox.Name = "ctlListBox";
			this.ctlListBox.Size = new System.Drawing.Size(320, 186);
			this.ctlListBox.TabIndex = 2;
			this.ctlListBox.SelectedIndexChanged += new System.EventHandler(this.ctlListBox_SelectedIndexChanged);
			// 
			// AddTextStyle
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(338, 256);
			this.Controls.Add(this.ctlListBox);
			this.Controls.Add(this.ctlLabel);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "AddTextStyle";
			this.Text = "Insert Text Style";
			this.Controls.SetChildIndex(this.ctlLabel, 0);
			this.Controls.SetChildIndex(this.ctlListBox, 0);
			this.Controls.SetChildIndex(this.OKBtn, 0);
			this.Controls.SetChildIndex(this.CancelBtn, 0);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// OK starts disabled in InitializeComponent. Each selection change first disables it, then
		/// enables it only for an index of 0 or more, so clearing the selection (index -1) disables
		/// it again.
		/// </summary>
		private void ctlListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			OKBtn.Enabled = false;
			if (ctlListBox.SelectedIndex >= 0)
			{
				OKBtn.Enabled = true;			
			}
		}
	}
}
