using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cylerio.Support
{
	/// <summary>
	/// Asks for the activation key and whether to activate online or by e-mail.
	/// The caller reads CtlSerial and CtlOnline after an OK close.
	/// </summary>
	public class Activate : Form
	{
		#region Controls
		private Label ctlLblIntro;
		private Label ctlLblSerial;
		/// <summary>
		/// The activation key the user typed
		/// </summary>
		public TextBox CtlSerial;
		/// <summary>
		/// Checked: activate online; unchecked: make an e-mail activation key
		/// </summary>
		public CheckBox CtlOnline;
		private Button ctlBtnOK;
		private Button ctlBtnCancel;
		#endregion

		/// <summary>
		/// Creates the dialog
		/// </summary>
		public Activate()
		{
			InitializeComponent();
		}

		#region Layout
		/// <summary>
		/// Lays out the controls
		/// </summary>
		private void InitializeComponent()
		{
			this.ctlLblIntro = new Label();
			this.ctlLblSerial = new Label();
			this.CtlSerial = new TextBox();
			this.CtlOnline = new CheckBox();
			this.ctlBtnOK = new Button();
			this.ctlBtnCancel = new Button();
			this.SuspendLayout();
			// 
			// ctlLblIntro
			// 
			this.ctlLblIntro.Location = new Point(12, 12);
			this.ctlLblIntro.Name = "ctlLblIntro";
			this.ctlLblIntro.Size = new Size(376, 32);
			this.ctlLblIntro.Text = "Enter the activation key you received with your purchase.";
			// 
			// ctlLblSerial
			// 
			this.ctlLblSerial.Location = new Point(12, 52);
			this.ctlLblSerial.Name = "ctlLblSerial";
			this.ctlLblSerial.Size = new Size(100, 20);
			this.ctlLblSerial.Text = "&Activation key:";
			// 
			// CtlSerial
			// 
			this.CtlSerial.Location = new Point(116, 50);
			this.CtlSerial.Name = "CtlSerial";
			this.CtlSerial.Size = new Size(272, 21);
			this.CtlSerial.TabIndex = 0;
			this.CtlSerial.TextChanged += new EventHandler(this.CtlSerial_TextChanged);
			// 
			// CtlOnline
			// 
			this.CtlOnline.Checked = true;
			this.CtlOnline.Location = new Point(116, 80);
			this.CtlOnline.Name = "CtlOnline";
			this.CtlOnline.Size = new Size(272, 20);
			this.CtlOnline.TabIndex = 1;
			this.CtlOnline.Text = "Activate &online now (otherwise by e-mail)";
			// 
			// ctlBtnOK
			// 
			this.ctlBtnOK.DialogResult = DialogResult.OK;
			this.ctlBtnOK.Enabled = false;
			this.ctlBtnOK.Location = new Point(232, 112);
			this.ctlBtnOK.Name = "ctlBtnOK";
			this.ctlBtnOK.Size = new Size(75, 24);
			this.ctlBtnOK.TabIndex = 2;
			this.ctlBtnOK.Text = "OK";
			// 
			// ctlBtnCancel
			// 
			this.ctlBtnCancel.DialogResult = DialogResult.Cancel;
			this.ctlBtnCancel.Location = new Point(313, 112);
			this.ctlBtnCancel.Name = "ctlBtnCancel";
			this.ctlBtnCancel.Size = new Size(75, 24);
			this.ctlBtnCancel.TabIndex = 3;
			this.ctlBtnCancel.Text = "Cancel";
			// 
			// Activate
			// 
			this.AcceptButton = this.ctlBtnOK;
			this.CancelButton = this.ctlBtnCancel;
			this.ClientSize = new Size(400, 148);
			this.Controls.Add(this.ctlLblIntro);
			this.Controls.Add(this.ctlLblSerial);
			this.Controls.Add(this.CtlSerial);
			this.Controls.Add(this.CtlOnline);
			this.Controls.Add(this.ctlBtnOK);
			this.Controls.Add(this.ctlBtnCancel);
			this.Font = new Font("Tahoma", 8.25F);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Activate";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Activate";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// OK is offered only once a key has been typed
		/// </summary>
		private void CtlSerial_TextChanged(object sender, EventArgs e)
		{
			ctlBtnOK.Enabled = CtlSerial.Text.Trim().Length > 0;
		}
	}
}
