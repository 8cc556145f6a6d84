/*
 * Shows the tool's name, purpose and version in a fixed dialog whose single Close button answers
 * both Enter and Escape.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cylerio.ObleNix.MSIDiff
{
	/// <summary>
	/// About box of the package compare tool: name, version and purpose.
	/// </summary>
	public class About : Form
	{
		#region Controls
		private Label ctlLblName;
		private Label ctlLblDesc;
		private Label ctlLblVersion;
		private Button ctlBtnClose;
		#endregion

		/// <summary>
		/// Creates the about box
		/// </summary>
		public About()
		{
			InitializeComponent();
			// InitializeComponent leaves this label empty, so the text is set here from the
			// version of the assembly that contains About.
			ctlLblVersion.Text = "Version " + typeof(About).Assembly.GetName().Version.ToString();
		}

		#region Layout
		/// <summary>
		/// Lays out the controls
		/// </summary>
		private void InitializeComponent()
		{
			this.ctlLblName = new Label();
			this.ctlLblDesc = new Label();
			this.ctlLblVersion = new Label();
			this.ctlBtnClose = new Button();
			this.SuspendLayout();
			// 
			// ctlLblName
			// 
			this.ctlLblName.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
			this.ctlLblName.Location = new Point(12, 12);
			this.ctlLblName.Name = "ctlLblName";
			this.ctlLblName.Size = new Size(336, 20);
			this.ctlLblName.Text = "Cylerio ObleNix MSIDiff";
			// 
			// ctlLblDesc
			// 
			this.ctlLblDesc.Location = new Point(12, 36);
			this.ctlLblDesc.Name = "ctlLblDesc";
			this.ctlLblDesc.Size = new Size(336, 32);
			this.ctlLblDesc.Text = "Compares two Windows Installer packages: tables, rows, values and summary information.";
			// 
			// ctlLblVersion
			// 
			this.ctlLblVersion.Location = new Point(12, 72);
			this.ctlLblVersion.Name = "ctlLblVersion";
			this.ctlLblVersion.Size = new Size(336, 20);
			// 
			// ctlBtnClose
			// 
			this.ctlBtnClose.DialogResult = DialogResult.OK;
			this.ctlBtnClose.Location = new Point(273, 100);
			this.ctlBtnClose.Name = "ctlBtnClose";
			this.ctlBtnClose.Size = new Size(75, 24);
			this.ctlBtnClose.TabIndex = 0;
			this.ctlBtnClose.Text = "&Close";
			// 
			// About
			// 
			this.AcceptButton = this.ctlBtnClose;
			this.CancelButton = this.ctlBtnClose;
			this.ClientSize = new Size(360, 136);
			this.Controls.Add(this.ctlLblName);
			this.Controls.Add(this.ctlLblDesc);
			this.Controls.Add(this.ctlLblVersion);
			this.Controls.Add(this.ctlBtnClose);
			this.Font = new Font("Tahoma", 8.25F);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "About";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "About MSIDiff";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
