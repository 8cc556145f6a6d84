/*
 * Shows a fixed-size dialog, centred on screen, with boxes for user name, masked password and
 * domain. The three boxes are public so the caller can read them after ShowDialog returns OK.
 * Enter and Escape map to OK and Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cylerio.Support
{
	/// <summary>
	/// Asks for the proxy server's user name, password and domain.
	/// The caller reads ProxyUser, ProxyPassword and ProxyDomain after an OK close.
	/// </summary>
	public class Authenticate : Form
	{
		#region Controls
		private Label ctlLblIntro;
		private Label ctlLblUser;
		private Label ctlLblPassword;
		private Label ctlLblDomain;
		/// <summary>
		/// Proxy user name
		/// </summary>
		public TextBox ProxyUser;
		/// <summary>
		/// Proxy password
		/// </summary>
		public TextBox ProxyPassword;
		/// <summary>
		/// Proxy domain
		/// </summary>
		public TextBox ProxyDomain;
		private Button ctlBtnOK;
		private Button ctlBtnCancel;
		#endregion

		/// <summary>
		/// Creates the dialog
		/// </summary>
		public Authenticate()
		{
			// No input is checked, so OK closes the dialog even when every field is empty.
			InitializeComponent();
		}

		#region Layout
		/// <summary>
		/// Lays out the controls
		/// </summary>
		private void InitializeComponent()
		{
			this.ctlLblIntro = new Label();
			this.ctlLblUser = new Label();
			this.ctlLblPassword = new Label();
			this.ctlLblDomain = new Label();
			this.ProxyUser = new TextBox();
			this.ProxyPassword = new TextBox();
			this.ProxyDomain = new TextBox();
			this.ctlBtnOK = new Button();
			this.ctlBtnCancel = new Button();
			this.SuspendLayout();
			// 
			// ctlLblIntro
			// 
			this.ctlLblIntro.Location = new Point(12, 12);
			this.ctlLblIntro.Name = "ctlLblIntro";
			this.ctlLblIntro.Size = new Size(296, 28);
			this.ctlLblIntro.Text = "The proxy server needs your credentials.";
			// 
			// ctlLblUser
			// 
			this.ctlLblUser.Location = new Point(12, 48);
			this.ctlLblUser.Name = "ctlLblUser";
			this.ctlLblUser.Size = new Size(80, 20);
			this.ctlLblUser.Text = "&User name:";
			// 
			// ProxyUser
			// 
			this.ProxyUser.Location = new Point(96, 46);
			this.ProxyUser.Name = "ProxyUser";
			this.ProxyUser.Size = new Size(212, 21);
			this.ProxyUser.TabIndex = 0;
			// 
			// ctlLblPassword
			// 
			this.ctlLblPassword.Location = new Point(12, 76);
			this.ctlLblPassword.Name = "ctlLblPassword";
			this.ctlLblPassword.Size = new Size(80, 20);
			this.ctlLblPassword.Text = "&Password:";
			// 
			// ProxyPassword
			// 
			this.ProxyPassword.Location = new Point(96, 74);
			this.ProxyPassword.Name = "ProxyPassword";
			this.ProxyPassword.PasswordChar = '*';
			this.ProxyPassword.Size = new Size(212, 21);
			this.ProxyPassword.TabIndex = 1;
			// 
			// ctlLblDomain
			// 
			this.ctlLblDomain.Location = new Point(12, 104);
			this.ctlLblDomain.Name = "ctlLblDomain";
			this.ctlLblDomain.Size = new Size(80, 20);
			this.ctlLblDomain.Text = "&Domain:";
			// 
			// ProxyDomain
			// 
			this.ProxyDomain.Location = new Point(96, 102);
			this.ProxyDomain.Name = "ProxyDomain";
			this.ProxyDomain.Size = new Size(212, 21);
			this.ProxyDomain.TabIndex = 2;
			// 
			// ctlBtnOK
			// 
			this.ctlBtnOK.DialogResult = DialogResult.OK;
			this.ctlBtnOK.Location = new Point(152, 136);
			this.ctlBtnOK.Name = "ctlBtnOK";
			this.ctlBtnOK.Size = new Size(75, 24);
			this.ctlBtnOK.TabIndex = 3;
			this.ctlBtnOK.Text = "OK";
			// 
			// ctlBtnCancel
			// 
			this.ctlBtnCancel.DialogResult = DialogResult.Cancel;
			this.ctlBtnCancel.Location = new Point(233, 136);
			this.ctlBtnCancel.Name = "ctlBtnCancel";
			this.ctlBtnCancel.Size = new Size(75, 24);
			this.ctlBtnCancel.TabIndex = 4;
			this.ctlBtnCancel.Text = "Cancel";
			// 
			// Authenticate
			// 
			this.AcceptButton = this.ctlBtnOK;
			this.CancelButton = this.ctlBtnCancel;
			this.ClientSize = new Size(320, 172);
			this.Controls.Add(this.ctlLblIntro);
			this.Controls.Add(this.ctlLblUser);
			this.Controls.Add(this.ProxyUser);
			this.Controls.Add(this.ctlLblPassword);
			this.Controls.Add(this.ProxyPassword);
			this.Controls.Add(this.ctlLblDomain);
			this.Controls.Add(this.ProxyDomain);
			this.Controls.Add(this.ctlBtnOK);
			this.Controls.Add(this.ctlBtnCancel);
			this.Font = new Font("Tahoma", 8.25F);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Authenticate";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Proxy Authentication";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
