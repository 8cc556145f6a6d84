/*
 * Shows a dialog where the user picks one entry from a list box under a fixed prompt, with OK
 * disabled until an entry is selected. The list box is public and is not filled by this class. Its
 * selection handler is the only logic, and it keeps OK's enabled state matching whether a row is
 * selected.
 */
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Windows.Forms;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;
using NETXP.Controls.Bars;
using NETXP.Forms;

namespace Cylerio.ObleNix.Converters
{
	public class AddImage : Dialog
	{
		private System.Windows.Forms.Label ctlLabel;
		public System.Windows.Forms.ListBox ctlListBox;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public AddImage()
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AddImage));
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
			this.ctlLabel.Text = "Choose a resource to insert from the list below.";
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
			// AddImage
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(338, 256);
			this.Controls.Add(this.ctlListBox);
			this.Controls.Add(this.ctlLabel);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "AddImage";
			this.Text = "Insert Image Resource";
			this.Controls.SetChildIndex(this.ctlLabel, 0);
			this.Controls.SetChildIndex(this.ctlListBox, 0);
			this.Controls.SetChildIndex(this.OKBtn, 0);
			this.Controls.SetChildIndex(this.CancelBtn, 0);
			this.ResumeLayout(false);

		}
		#endregion

		private void ctlListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// OK is switched off first, so clearing the selection (index -1) leaves it disabled.
			this.OKBtn.Enabled = false;
			if (ctlListBox.SelectedIndex >= 0)
			{
				this.OKBtn.Enabled = true;
			}
		}
	}
}
