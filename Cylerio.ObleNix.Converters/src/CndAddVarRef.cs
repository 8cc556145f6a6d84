using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Cylerio.ObleNix.Library;
using NETXP.Forms;
using Msg = NETXP.Library.Msg;
using Utility = Cylerio.ObleNix.Library.Utility;

namespace Cylerio.ObleNix.Converters
{
	/// <summary>
	/// Dialog for inserting a variable into a condition: a property, an environment variable, or
	/// the action or installed state of a component or feature, written with the prefix the
	/// condition syntax gives each (%, $, ?, &amp;, !).
	/// </summary>
	public class CndAddVarRef : Dialog
	{
		#region Member controls and data members
		private System.Windows.Forms.Label ctlLabelType;
		private System.Windows.Forms.Label ctlLabelName;
		private System.Windows.Forms.ComboBox ctlType;
		private System.Windows.Forms.ComboBox ctlName;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The prefix of each entry of ctlType, in order.
		/// </summary>
		private static readonly string[] Prefixes = new string[] {"", "%", "$", "?", "&", "!"};
		#endregion

		/// <summary>
		/// The variable as it goes into the condition, e.g. "&amp;Feature1" for a feature's action
		/// state.
		/// </summary>
		public string Expression
		{
			get { return Prefixes[ctlType.SelectedIndex < 0 ? 0 : ctlType.SelectedIndex] + ctlName.Text.Trim(); }
		}

		#region Constructor and destructor
		public CndAddVarRef()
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
		private void InitializeComponent()
		{
			this.ctlLabelType = new System.Windows.Forms.Label();
			this.ctlLabelName = new System.Windows.Forms.Label();
			this.ctlType = new System.Windows.Forms.ComboBox();
			this.ctlName = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// OKBtn
			// 
			this.OKBtn.Enabled = false;
			this.OKBtn.Location = new System.Drawing.Point(258, 66);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.TabIndex = 4;
			// 
			// CancelBtn
			// 
			this.CancelBtn.Location = new System.Drawing.Point(352, 66);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.TabIndex = 5;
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
			this.ctlLabelName.Text = "Name:";
			// 
			// ctlType
			// 
			this.ctlType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlType.Items.AddRange(new object[] {
														 "Property",
														 "Environment Variable",
														 "Component Action State",
														 "Component Installed State",
														 "Feature Action State",
														 "Feature Installed State"});
			this.ctlType.Location = new System.Drawing.Point(72, 8);
			this.ctlType.Name = "ctlType";
			this.ctlType.Size = new System.Drawing.Size(368, 21);
			this.ctlType.TabIndex = 1;
			this.ctlType.SelectedIndexChanged += new System.EventHandler(this.ctlType_SelectedIndexChanged);
			// 
			// ctlName
			// 
			this.ctlName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlName.Location = new System.Drawing.Point(72, 32);
			this.ctlName.Name = "ctlName";
			this.ctlName.Size = new System.Drawing.Size(368, 21);
			this.ctlName.Sorted = true;
			this.ctlName.TabIndex = 3;
			this.ctlName.TextChanged += new System.EventHandler(this.ctlName_TextChanged);
			// 
			// CndAddVarRef
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(450, 96);
			this.Controls.Add(this.ctlName);
			this.Controls.Add(this.ctlType);
			this.Controls.Add(this.ctlLabelName);
			this.Controls.Add(this.ctlLabelType);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "CndAddVarRef";
			this.Text = "Add Variable";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.CndAddVarRef_Closing);
			this.Load += new System.EventHandler(this.CndAddVarRef_Load);
			this.Controls.SetChildIndex(this.ctlLabelType, 0);
			this.Controls.SetChildIndex(this.OKBtn, 0);
			this.Controls.SetChildIndex(this.CancelBtn, 0);
			this.Controls.SetChildIndex(this.ctlLabelName, 0);
			this.Controls.SetChildIndex(this.ctlType, 0);
			this.Controls.SetChildIndex(this.ctlName, 0);
			this.ResumeLayout(false);
		}
		#endregion

		#region Events
		private void CndAddVarRef_Load(object sender, System.EventArgs e)
		{
			// Selecting the first type fills the name list.
			ctlType.SelectedIndex = 0;
		}

		/// <summary>
		/// Offers the names of the chosen kind: the project's and the installer's properties, its
		/// components or its features; environment variables are typed.
		/// </summary>
		private void ctlType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ctlName.Items.Clear();
			ctlName.Text = "";
			switch (ctlType.SelectedIndex)
			{
				case 0:
					AddNames("Property");
					foreach (string name in Utility.SpecialProperties)
					{
						if (!ctlName.Items.Contains(name))
							ctlName.Items.Add(name);
					}
					break;
				case 2:
				case 3:
					AddNames("Component");
					break;
				case 4:
				case 5:
					AddNames("Feature");
					break;
			}
		}

		private void AddNames(string table)
		{
			if (Utility.CurrentProject != null && Utility.CurrentProject.Tables.Contains(table))
			{
				foreach (DataRow row in Utility.CurrentProject.Tables[table].Rows)
				{
					if (!ctlName.Items.Contains(row[0].ToString()))
						ctlName.Items.Add(row[0].ToString());
				}
			}
		}

		private void ctlName_TextChanged(object sender, System.EventArgs e)
		{
			OKBtn.Enabled = ctlName.Text.Trim().Length > 0;
		}

		/// <summary>
		/// A name must be an identifier, or the condition would not parse; the dialog stays open
		/// until it is.
		/// </summary>
		private void CndAddVarRef_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (this.DialogResult == DialogResult.OK && !Utility.IsValidIdentifier(ctlName.Text.Trim()))
			{
				Msg.Notify(this, Application.ProductName, "'" + ctlName.Text.Trim() + "' is not a valid name. Names begin with a letter or an underscore, followed by letters, digits, underscores or periods.");
				this.DialogResult = DialogResult.Cancel;
				e.Cancel = true;
			}
		}
		#endregion
	}
}
