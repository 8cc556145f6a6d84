/*
 * Modal dialog that asks for a new component's name; callers read the public ctlNameTxt after OK.
 * Every text change reruns DoValidate, which keeps OK disabled unless the text is non-empty and
 * differs from every Component value in the current project's Component table.
 */
using System;
using System.Drawing;
using NETXP.Forms;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using NETXP.Library;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Dialog that asks the user to type in a name for a new component.
	/// </summary>
	public class NewCmpName : Dialog
	{
		private Label ctlLabelName;
		private System.ComponentModel.Container components = null;

		public TextBox ctlNameTxt;

		/// <summary>
		/// Ctor.
		/// </summary>
		public NewCmpName()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up resources.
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

		/// <summary>
		/// Automatically generated method.  You know the drill.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NewCmpName));
			this.ctlLabelName = new Label();
			this.ctlNameTxt = new TextBox();
			this.SuspendLayout();
			// 
			// OKBtn
			// 
			OKBtn.Enabled = false;
			OKBtn.Image = ((Image)(resources.GetObject("OKBtn.Image")));
			OKBtn.ImageIndex = -1;
			OKBtn.Location = new System.Drawing.Point(130, 42);
			OKBtn.Name = "OKBtn";
			OKBtn.TabIndex = 4;
			// 
			// CancelBtn
			// 
			this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
			this.CancelBtn.Location = new System.Drawing.Point(224, 42);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.TabIndex = 5;
			// 
			// ctlLabelName
			// 
			this.ctlLabelName.Location = new System.Drawing.Point(8, 8);
			this.ctlLabelName.Name = "ctlLabelName";
			this.ctlLabelName.Size = new System.Drawing.Size(64, 23);
			this.ctlLabelName.TabIndex = 0;
			this.ctlLabelName.Text = "Name:";
			// 
			// ctlNameTxt
			// 
			this.ctlNameTxt.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.ctlNameTxt.Location = new System.Drawing.Point(72, 8);
			this.ctlNameTxt.Name = "ctlNameTxt";
			this.ctlNameTxt.Size = new System.Drawing.Size(240, 21);
			this.ctlNameTxt.TabIndex = 1;
			this.ctlNameTxt.Text = "";
			this.ctlNameTxt.TextChanged += new System.EventHandler(this.ctlNameTxt_TextChanged);
			// 
			// NewCmpName
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(322, 72);
			this.Controls.Add(this.ctlNameTxt);
			this.Controls.Add(this.ctlLabelName);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "NewCmpName";
			this.Text = "New Component";
			this.Load += new System.EventHandler(this.NewCmp_Load);
			this.Controls.SetChildIndex(this.ctlLabelName, 0);
			this.Controls.SetChildIndex(this.ctlNameTxt, 0);
			this.Controls.SetChildIndex(this.OKBtn, 0);
			this.Controls.SetChildIndex(this.CancelBtn, 0);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Enables OK only for a non-empty name not used by another component.
		/// </summary>
		private void DoValidate()
		{
			// disable OK until the name is validated
			OKBtn.Enabled = false;

			// validate
			if(ctlNameTxt.Text!=null &&ctlNameTxt.Text.Length>0)
			{
				// OK is enabled first and then disabled on any clash, so one matching row is
				// enough to block it whatever comes after it.
				OKBtn.Enabled = true;
				// Expects Utility.CurrentProject to hold a table named "Component"; string.Equals
				// is ordinal and case-sensitive, so "Core" is accepted when "core" already exists.
				foreach(DataRow drow in Cylerio.ObleNix.Library.Utility.CurrentProject.Tables["Component"].Rows)
				{
					// error ?
					if(drow["Component"].ToString().Equals(ctlNameTxt.Text))
						OKBtn.Enabled = false;
				}
			}

		}
		private void ctlNameTxt_TextChanged(object sender, System.EventArgs e)
		{
			DoValidate ();
		}

		private void NewCmp_Load(object sender, System.EventArgs e)
		{
			NETXP.Library.Utility.FixPropertyGridsAndTreeViews (this);
		}

		private void ctlFeaturesList_AfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			DoValidate ();
		}
	}
}
