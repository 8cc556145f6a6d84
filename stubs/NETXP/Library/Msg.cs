// Part of the NETXP replacement (stubs/NETXP): stands in for NETXP.Library.Msg and EndChoices, the
// message boxes the project shows (notify, yes/no question, unexpected error).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NETXP.Library
{
	/// <summary>
	/// What the user chose in the unexpected-error box: End = report the problem, Abort = quit the
	/// program, Close = carry on. Contact is the older name of the report choice.
	/// </summary>
	public enum EndChoices
	{
		Close,
		End,
		Abort,
		Contact
	}

	/// <summary>
	/// Message boxes owned by the window of the given control.
	/// </summary>
	public sealed class Msg
	{
		private Msg()
		{
		}

		#region Owner
		/// <summary>
		/// The form that owns a box shown for the given window, or null.
		/// </summary>
		private static IWin32Window OwnerOf(IWin32Window owner)
		{
			Control ctl = owner as Control;
			if(ctl != null)
			{
				if(ctl.IsDisposed)
					return null;
				Form form = ctl.FindForm();
				if(form == null || !form.Visible)
					return null;
				return form;
			}
			return owner;
		}
		#endregion

		#region Notify / AskIsYes
		/// <summary>
		/// Shows an information box with an OK button.
		/// </summary>
		public static void Notify(IWin32Window owner, string caption, string text)
		{
			IWin32Window o = OwnerOf(owner);
			if(o != null)
				MessageBox.Show(o, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
			else
				MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// Asks a question with Yes and No buttons; true when the user answers Yes.
		/// </summary>
		public static bool AskIsYes(IWin32Window owner, string caption, string text)
		{
			IWin32Window o = OwnerOf(owner);
			DialogResult res;
			if(o != null)
				res = MessageBox.Show(o, text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			else
				res = MessageBox.Show(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			return res == DialogResult.Yes;
		}
		#endregion

		#region Except
		/// <summary>
		/// Shows an unexpected error with its details and lets the user report it, quit or carry on.
		/// </summary>
		public static EndChoices Except(IWin32Window owner, Exception x, string caption)
		{
			using(ExceptForm form = new ExceptForm(x, caption))
			{
				IWin32Window o = OwnerOf(owner);
				if(o != null)
					form.ShowDialog(o);
				else
					form.ShowDialog();
				return form.Choice;
			}
		}

		/// <summary>
		/// The unexpected-error box.
		/// </summary>
		private class ExceptForm : Form
		{
			public EndChoices Choice = EndChoices.Close;

			public ExceptForm(Exception x, string caption)
			{
				this.Text = caption;
				this.FormBorderStyle = FormBorderStyle.FixedDialog;
				this.MaximizeBox = false;
				this.MinimizeBox = false;
				this.ShowInTaskbar = false;
				this.StartPosition = FormStartPosition.CenterScreen;
				this.ClientSize = new Size(480, 300);

				Label ctlLabel = new Label();
				ctlLabel.Location = new Point(56, 12);
				ctlLabel.Size = new Size(412, 44);
				ctlLabel.Text = "An unexpected error occurred: " + (x != null ? x.Message : "");

				PictureBox ctlIcon = new PictureBox();
				ctlIcon.Location = new Point(12, 12);
				ctlIcon.Size = new Size(32, 32);
				ctlIcon.Image = SystemIcons.Error.ToBitmap();

				TextBox ctlDetails = new TextBox();
				ctlDetails.Location = new Point(12, 64);
				ctlDetails.Size = new Size(456, 190);
				ctlDetails.Multiline = true;
				ctlDetails.ReadOnly = true;
				ctlDetails.ScrollBars = ScrollBars.Both;
				ctlDetails.WordWrap = false;
				ctlDetails.Text = x != null ? x.ToString().Replace("\r\n", "\n").Replace("\n", "\r\n") : "";

				Button ctlBtnReport = MakeButton("&Report...", EndChoices.End, 196);
				Button ctlBtnQuit = MakeButton("&Quit", EndChoices.Abort, 288);
				Button ctlBtnContinue = MakeButton("&Continue", EndChoices.Close, 380);

				this.Controls.AddRange(new Control[] { ctlIcon, ctlLabel, ctlDetails, ctlBtnReport, ctlBtnQuit, ctlBtnContinue });
				this.AcceptButton = ctlBtnContinue;
				this.CancelButton = ctlBtnContinue;
			}

			private Button MakeButton(string text, EndChoices choice, int x)
			{
				Button btn = new Button();
				btn.Text = text;
				btn.Location = new Point(x, 264);
				btn.Size = new Size(88, 24);
				btn.Tag = choice;
				btn.Click += new EventHandler(Choice_Click);
				return btn;
			}

			private void Choice_Click(object sender, EventArgs e)
			{
				Choice = (EndChoices)((Button)sender).Tag;
				this.DialogResult = DialogResult.OK;
			}
		}
		#endregion
	}
}
