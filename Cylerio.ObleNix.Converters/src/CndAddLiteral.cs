/*
 * Collects a constant for a condition expression: the user picks String or Integer and types a
 * value. OK is enabled only while the text box is non-empty, and the value is checked when OK is
 * clicked. The caller reads the result through Expression, which wraps strings in double quotes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using NETXP.Forms;
using NETXP.Library;
using System.Resources;

namespace Cylerio.ObleNix.Converters
{
	public class CndAddLiteral : Dialog
    {
        /// <summary>
        /// Index 0 is "String (Text)". The text abc becomes "abc" including the quote characters,
        /// while an integer such as 42 is returned as typed.
        /// </summary>
        public string Expression
        {
            get
            {
                //used for literals
                string expr = ctlValue.Text;
                //add a quote before and after the literal string
                if(ctlType.SelectedIndex == 0)
                {
                    expr = expr.Insert(0, "\"");
                    expr += "\"";
                }
                return expr;
            }
        }

		#region Member controls and data members
		private System.Windows.Forms.Label ctlLabelType;
		private System.Windows.Forms.Label ctlLabelName;
		private System.Windows.Forms.ComboBox ctlType;
		private System.Windows.Forms.TextBox ctlValue;
		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Constructor and destructor
		public CndAddLiteral()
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
		/// the contents of this method with the code editor 
		/// </summary>
		private void InitializeComponent()
		{
			ResourceManager resources = new ResourceManager(typeof(CndAddLiteral));
			this.ctlLabelType = new System.Windows.Forms.Label();
			this.ctlLabelName = new System.Windows.Forms.Label();
			this.ctlType = new System.Windows.Forms.ComboBox();
			this.ctlValue = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			base.OKBtn.Enabled = false;
			base.OKBtn.Image = (System.Drawing.Image)resources.GetObject("OKBtn.Image");
			base.OKBtn.ImageIndex = -1;
			base.OKBtn.Location = new System.Drawing.Point(258, 66);
			base.OKBtn.Name = "OKBtn";
			base.OKBtn.TabIndex = 4;
			base.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
			base.CancelBtn.Image = (System.Drawing.Image)resources.GetObject("CancelBtn.Image");
			base.CancelBtn.Location = new System.Drawing.Point(352, 66);
			base.CancelBtn.Name = "CancelBtn";
			base.CancelBtn.TabIndex = 5;
            this.ctlLabelType.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLabelType.Location = new System.Drawing.Point(8, 8);
			this.ctlLabelType.Name = "ctlLabelType";
			this.ctlLabelType.Size = new System.Drawing.Size(40, 23);
			this.ctlLabelType.TabIndex = 0;
			this.ctlLabelType.Text = "Type:";
            this.ctlLabelName.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLabelName.Location = new System.Drawing.Point(8, 32);
			this.ctlLabelName.Name = "ctlLabelName";
			this.ctlLabelName.Size = new System.Drawing.Size(40, 23);
			this.ctlLabelName.TabIndex = 2;
			this.ctlLabelName.Text = "Value:";
			this.ctlType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlType.Items.AddRange(new object[] {
														 "String (Text)",
														 "Integer (Number)"});
			this.ctlType.Location = new System.Drawing.Point(48, 8);
			this.ctlType.Name = "ctlType";
			this.ctlType.Size = new System.Drawing.Size(392, 21);
			this.ctlType.TabIndex = 1;
			this.ctlType.SelectedIndexChanged += new System.EventHandler(this.ctlType_SelectedIndexChanged);
			this.ctlValue.Location = new System.Drawing.Point(48, 32);
            this.ctlValue.Name = "ctlValue";
			this.ctlValue.Size = new System.Drawing.Size(392, 21);
			this.ctlValue.TabIndex = 3;
			this.ctlValue.Text = "";
			this.ctlValue.TextChanged += new System.EventHandler(this.ctlValue_TextChanged);
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(450, 96);
			this.Controls.Add(this.ctlValue);
			this.Controls.Add(this.ctlType);
			this.Controls.Add(this.ctlLabelName);
			this.Controls.Add(this.ctlLabelType);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "CndAddLiteral";
			this.Text = "Add Constant (Literal)";
			this.Load += new System.EventHandler(this.CndAddLiteral_Load);
			this.Controls.SetChildIndex(this.ctlLabelType, 0);
            this.Controls.SetChildIndex(base.OKBtn, 0);
            this.Controls.SetChildIndex(base.CancelBtn, 0);
            this.Controls.SetChildIndex(this.ctlLabelName, 0);
			this.Controls.SetChildIndex(this.ctlType, 0);
			this.Controls.SetChildIndex(this.ctlValue, 0);
			this.ResumeLayout(false);

		}
		#endregion

		#region Events
		/// <summary>
		/// Clearing the text raises TextChanged, which disables OK until a new value is typed.
		/// </summary>
		private void ctlType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			//Reset
		    ctlValue.Text = null;
		}

		private void ctlValue_TextChanged(object sender, System.EventArgs e)
		{
			if(ctlValue.Text != null && ctlValue.Text.Length > 0)
				base.OKBtn.Enabled = true;
			else
				base.OKBtn.Enabled = false;
		}

		/// <summary>
		/// Integers must pass int.Parse, so "12a" or a value beyond the Int32 range fails. Strings
		/// are rejected if they contain ' or ", since Expression adds its own quotes around them.
		/// </summary>
		private bool DoValidate()
		{
			if(ctlType.SelectedIndex == 1)
			{
				try
				{
					int.Parse(ctlValue.Text);
				}
				catch(Exception)
				{
					Msg.Notify(this, Application.ProductName, "The value is not an integer.");
					return false;
				}
			}
			else
			{
				if(ctlValue.Text.IndexOfAny(new char[] {'\'', '"'}) >= 0)
				{
					Msg.Notify(this, Application.ProductName, "The value cannot contain quotes or apostrophes.");
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// A failed check shows the message and then sets the form's result to Cancel, which closes
		/// the modal dialog as cancelled instead of returning OK.
		/// </summary>
		private void OKBtn_Click(object sender, System.EventArgs e)
		{
            if(!DoValidate())
			    this.DialogResult = DialogResult.Cancel;
		}

		private void CndAddLiteral_Load(object sender, System.EventArgs e)
		{
			// Selecting String here also raises ctlType_SelectedIndexChanged, so the dialog opens
			// with an empty value and OK disabled.
			ctlType.SelectedIndex = 0;
		}
		#endregion
	}
}
