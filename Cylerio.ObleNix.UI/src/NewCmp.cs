/*
 * Dialog that takes a new component name and the features to add it to. Typing in the name box and
 * checking a feature both call DoValidate. DoValidate enables OK only when three things hold: the
 * name is non-empty, the name is not already in the current project's Component table, and at
 * least one feature is checked.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Dialog that names a new component and picks the features it is added to.
	/// </summary>
	public class NewCmp : NETXP.Forms.Dialog
	{
		private System.Windows.Forms.Label ctlLabelName;
		public System.Windows.Forms.TextBox ctlNameTxt;
		private System.Windows.Forms.Label ctlLabelFeatures;
		public System.Windows.Forms.TreeView ctlFeaturesList;
		
		private System.ComponentModel.IContainer components;

		public NewCmp()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing)
				if (components != null) 
					components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NewCmp));
			this.ctlLabelName = new System.Windows.Forms.Label();
			this.ctlNameTxt = new System.Windows.Forms.TextBox();
			this.ctlLabelFeatures = new System.Windows.Forms.Label();
			this.ctlFeaturesList = new System.Windows.Forms.TreeView();
			this.SuspendLayout();
			// 
			// OKBtn
			// 
			this.OKBtn.Enabled = false;
			this.OKBtn.Image = ((System.Drawing.Image)(resources.GetObject("OKBtn.Image")));
			this.OKBtn.ImageIndex = -1;
			this.OKBtn.Location = new System.Drawing.Point(130, 250);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.TabIndex = 4;
			// 
			// CancelBtn
			// 
			this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
			this.CancelBtn.Location = new System.Drawing.Point(224, 250);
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
			this.ctlNameTxt.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
			this.ctlNameTxt.Location = new System.Drawing.Point(72, 8);
			this.ctlNameTxt.Name = "ctlNameTxt";
			this.ctlNameTxt.Size = new System.Drawing.Size(240, 21);
			this.ctlNameTxt.TabIndex = 1;
			this.ctlNameTxt.Text = "";
			this.ctlNameTxt.TextChanged += new System.EventHandler(this.ctlNameTxt_TextChanged);
			// 
			// ctlLabelFeatures
			// 
			this.ctlLabelFeatures.Location = new System.Drawing.Point(8, 40);
			this.ctlLabelFeatures.Name = "ctlLabelFeatures";
			this.ctlLabelFeatures.Size = new System.Drawing.Size(152, 16);
			this.ctlLabelFeatures.TabIndex = 2;
			this.ctlLabelFeatures.Text = "Add to Features(s):";
			// 
			// ctlFeaturesList
			// 
			this.ctlFeaturesList.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.ctlFeaturesList.CheckBoxes = true;
			this.ctlFeaturesList.HideSelection = false;
			this.ctlFeaturesList.ImageIndex = -1;
			this.ctlFeaturesList.Location = new System.Drawing.Point(8, 56);
			this.ctlFeaturesList.Name = "ctlFeaturesList";
			this.ctlFeaturesList.SelectedImageIndex = -1;
			this.ctlFeaturesList.Size = new System.Drawing.Size(304, 184);
			this.ctlFeaturesList.Sorted = true;
			this.ctlFeaturesList.TabIndex = 3;
			this.ctlFeaturesList.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.ctlFeaturesList_AfterCheck);
			// 
			// NewCmp
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(322, 280);
			this.Controls.Add(this.ctlFeaturesList);
			this.Controls.Add(this.ctlLabelFeatures);
			this.Controls.Add(this.ctlNameTxt);
			this.Controls.Add(this.ctlLabelName);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "NewCmp";
			this.Text = "New Component";
			this.Load += new System.EventHandler(this.NewCmp_Load);
			this.Controls.SetChildIndex(this.ctlLabelName, 0);
			this.Controls.SetChildIndex(this.ctlNameTxt, 0);
			this.Controls.SetChildIndex(this.ctlLabelFeatures, 0);
			this.Controls.SetChildIndex(this.ctlFeaturesList, 0);
			this.Controls.SetChildIndex(this.OKBtn, 0);
			this.Controls.SetChildIndex(this.CancelBtn, 0);
			this.ResumeLayout(false);
		}

		void	DoValidate()
		{
			// OK starts disabled on every run, so any failed rule below leaves it off.
			OKBtn.Enabled = false;
			if(ctlNameTxt.Text != null && ctlNameTxt.Text.Length > 0)
			{
				OKBtn.Enabled = true;

				// make sure it doesn't exist already
				foreach(System.Data.DataRow row in 
					Utility.CurrentProject.Tables["Component"].Rows)
				{
					// The comparison is exact and case-sensitive, so a name differing only in case
					// is accepted. A match disables OK, but the loop keeps scanning.
					if(row["Component"].ToString().Equals(ctlNameTxt.Text))
						OKBtn.Enabled = false;
				}
			}
			
			if(OKBtn.Enabled)
			{
				OKBtn.Enabled = false;
				// Only top-level nodes are examined, so a checked child feature on its own leaves
				// OK disabled.
				foreach(System.Windows.Forms.TreeNode node in
					ctlFeaturesList.Nodes)
				{
					if(node.Checked)
					{
						OKBtn.Enabled = true;
						break;
					}
				}
			}
		}

		private void ctlNameTxt_TextChanged(object sender, System.EventArgs e)
		{
			DoValidate();
		}

		private void NewCmp_Load(object sender, System.EventArgs e)
		{
			NETXP.Library.Utility.FixPropertyGridsAndTreeViews(this);		
		}

		private void ctlFeaturesList_AfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			DoValidate();
		}
	}
}
