/*
 * A dialog that builds one condition operator. The user picks a logical or comparison type, the
 * operator list is refilled to match, and Expression returns the chosen operator. Load selects the
 * first type, which raises the type change and fills the list, so an operator is already selected
 * before OK is pressed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cylerio.ObleNix.Converters
{
	public class CndAddOperator : NETXP.Forms.Dialog
	{
		private System.Windows.Forms.Label ctlLabelType;
		private System.Windows.Forms.Label ctlLabelName;
		private System.Windows.Forms.ComboBox ctlType;
		private System.Windows.Forms.ComboBox ctlOperator;
		private System.Windows.Forms.CheckBox ctlCaseInsensitive;
		private System.ComponentModel.IContainer components = null;

		public string Expression
		{
			get
			{
				// The checkbox is enabled only while comparison operators are listed, so a check
				// left over from a comparison choice adds no tilde once a logical type is chosen.
				// For example, '<>' with the box checked gives '~<>'.
				string ret = (ctlCaseInsensitive.Enabled && ctlCaseInsensitive.Checked) ? "~" : "";
				ret += ctlOperator.SelectedItem.ToString();
				return ret;
			}
		}

		public CndAddOperator()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CndAddOperator));
			this.ctlLabelType = new System.Windows.Forms.Label();
			this.ctlLabelName = new System.Windows.Forms.Label();
			this.ctlType = new System.Windows.Forms.ComboBox();
			this.ctlOperator = new System.Windows.Forms.ComboBox();
			this.ctlCaseInsensitive = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// OKBtn
			// 
			this.OKBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OKBtn.Image = ((System.Drawing.Image)(resources.GetObject("OKBtn.Image")));
			this.OKBtn.ImageIndex = -1;
			this.OKBtn.Location = new System.Drawing.Point(258, 66);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.TabIndex = 5;
			// 
			// CancelBtn
			// 
			this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
			this.CancelBtn.Location = new System.Drawing.Point(352, 66);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.TabIndex = 6;
			// 
			// ctlLabelType
			// 
			this.ctlLabelType.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLabelType.Location = new System.Drawing.Point(8, 8);
			this.ctlLabelType.Name = "ctlLabelType";
			this.ctlLabelType.Size = new System.Drawing.Size(56, 23);
			this.ctlLabelType.TabIndex = 0;
			this.ctlLabelType.Text = "Type:";
			// 
			// ctlLabelName
			// 
			this.ctlLabelName.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLabelName.Location = new System.Drawing.Point(8, 32);
			this.ctlLabelName.Name = "ctlLabelName";
			this.ctlLabelName.Size = new System.Drawing.Size(56, 23);
			this.ctlLabelName.TabIndex = 2;
			this.ctlLabelName.Text = "Operator:";
			// 
			// ctlType
			// 
			this.ctlType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlType.Items.AddRange(new object[] {
														 "Logical Operator",
														 "Comparison Operator"});
			this.ctlType.Location = new System.Drawing.Point(72, 8);
			this.ctlType.Name = "ctlType";
			this.ctlType.Size = new System.Drawing.Size(368, 21);
			this.ctlType.TabIndex = 1;
			this.ctlType.SelectedIndexChanged += new System.EventHandler(this.ctlType_SelectedIndexChanged);
			// 
			// ctlOperator
			// 
			this.ctlOperator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlOperator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlOperator.Location = new System.Drawing.Point(72, 32);
			this.ctlOperator.Name = "ctlOperator";
			this.ctlOperator.Size = new System.Drawing.Size(368, 21);
			this.ctlOperator.TabIndex = 3;
			// 
			// ctlCaseInsensitive
			// 
			this.ctlCaseInsensitive.Enabled = false;
			this.ctlCaseInsensitive.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlCaseInsensitive.Location = new System.Drawing.Point(8, 64);
			this.ctlCaseInsensitive.Name = "ctlCaseInsensitive";
			this.ctlCaseInsensitive.Size = new System.Drawing.Size(240, 24);
			this.ctlCaseInsensitive.TabIndex = 4;
			this.ctlCaseInsensitive.Text = "&Case Insensitive Operator (For Strings)";
			// 
			// CndAddOperator
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(450, 96);
			this.Controls.Add(this.ctlCaseInsensitive);
			this.Controls.Add(this.ctlOperator);
			this.Controls.Add(this.ctlType);
			this.Controls.Add(this.ctlLabelName);
			this.Controls.Add(this.ctlLabelType);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "CndAddOperator";
			this.Text = "Add Operator";
			this.Load += new System.EventHandler(this.CndAddOperator_Load);
			this.Controls.SetChildIndex(this.ctlLabelType, 0);
			this.Controls.SetChildIndex(this.OKBtn, 0);
			this.Controls.SetChildIndex(this.CancelBtn, 0);
			this.Controls.SetChildIndex(this.ctlLabelName, 0);
			this.Controls.SetChildIndex(this.ctlType, 0);
			this.Controls.SetChildIndex(this.ctlOperator, 0);
			this.Controls.SetChildIndex(this.ctlCaseInsensitive, 0);
			this.ResumeLayout(false);

		}
		#endregion

		private void ctlType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			PopulateOperatorList();
		}

		private void CndAddOperator_Load(object sender, System.EventArgs e)
		{
			ctlType.SelectedIndex = 0;
		}

		private void PopulateOperatorList()
		{
			// Clearing first keeps the two operator sets from piling up when the type is switched
			// back and forth; selecting index 0 afterwards always leaves an operator chosen.
			ctlOperator.Items.Clear();
			if (ctlType.SelectedIndex == 0)
			{
				ctlOperator.Items.AddRange(new object[] {
															"NOT",
															"AND",
															"OR",
															"XOR",
															"EQV",
															"IMP"});
				ctlCaseInsensitive.Enabled = false;
			}
			else
			{
				ctlOperator.Items.AddRange(new object[] {
															"=",
															"<>",
															"<",
															">",
															"<=",
															">=",
															"><",
															">>",
															"<<"});
				ctlCaseInsensitive.Enabled = true;
			}

			ctlOperator.SelectedIndex = 0;
		}
	}
}
