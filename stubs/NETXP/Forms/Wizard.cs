// Part of the NETXP replacement (stubs/NETXP): stands in for NETXP.Forms.Wizard, the base of the
// project's wizards: a title strip, pages without tabs, and Back / Next (Finish) / Cancel.
using System;
using System.Drawing;
using System.Windows.Forms;
using NETXP.Controls;

namespace NETXP.Forms
{
	/// <summary>
	/// A wizard window. The pages are the TabPages of WizardPages, shown without their tabs. Back
	/// and Next step through them (Next reads Finish on the last page and then closes the wizard
	/// with DialogResult.OK); Cancel closes it with DialogResult.Cancel. The base handlers run before
	/// those a subclass adds, so a subclass sees the page that was stepped to.
	/// </summary>
	public class Wizard : Form
	{
		protected const string NextText = "&Next >";
		protected const string FinishText = "Finish";

		protected Panel TitlePanel;
		protected PictureBox WizardLogo;
		protected EtchedLineControl Separator;
		protected Label PageTitle;
		protected PictureBox ProductLogo;
		protected WizardTabControl WizardPages;
		protected EtchedLineControl EtchedLine;
		protected Panel LowerPanel;
		protected XPButton BackButton;
		protected XPButton NextButton;
		protected XPButton OKBtn;
		protected XPButton CancelBtn;

		public Wizard()
		{
			this.TitlePanel = new Panel();
			this.WizardLogo = new PictureBox();
			this.Separator = new EtchedLineControl();
			this.PageTitle = new Label();
			this.ProductLogo = new PictureBox();
			this.WizardPages = new WizardTabControl();
			this.EtchedLine = new EtchedLineControl();
			this.LowerPanel = new Panel();
			this.BackButton = new XPButton();
			this.NextButton = new XPButton();
			this.OKBtn = new XPButton();
			this.CancelBtn = new XPButton();
			this.TitlePanel.SuspendLayout();
			this.LowerPanel.SuspendLayout();
			this.SuspendLayout();

			this.ClientSize = new Size(554, 368);

			this.TitlePanel.BackColor = SystemColors.Window;
			this.TitlePanel.Dock = DockStyle.Top;
			this.TitlePanel.Size = new Size(554, 40);
			this.TitlePanel.Name = "TitlePanel";
			this.WizardLogo.Location = new Point(8, 4);
			this.WizardLogo.Size = new Size(32, 32);
			this.WizardLogo.SizeMode = PictureBoxSizeMode.CenterImage;
			this.Separator.Location = new Point(44, 4);
			this.Separator.Size = new Size(2, 32);
			this.Separator.Vertical = true;
			this.PageTitle.Location = new Point(52, 4);
			this.PageTitle.Size = new Size(450, 32);
			this.PageTitle.TextAlign = ContentAlignment.MiddleLeft;
			this.PageTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.ProductLogo.Location = new Point(514, 4);
			this.ProductLogo.Size = new Size(32, 32);
			this.ProductLogo.SizeMode = PictureBoxSizeMode.CenterImage;
			this.ProductLogo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.TitlePanel.Controls.Add(this.WizardLogo);
			this.TitlePanel.Controls.Add(this.Separator);
			this.TitlePanel.Controls.Add(this.PageTitle);
			this.TitlePanel.Controls.Add(this.ProductLogo);

			this.WizardPages.Location = new Point(0, 42);
			this.WizardPages.Size = new Size(554, 278);
			this.WizardPages.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.WizardPages.Name = "WizardPages";
			this.WizardPages.SelectedIndexChanged += new EventHandler(this.WizardPages_SelectedIndexChanged);

			this.EtchedLine.Location = new Point(0, 320);
			this.EtchedLine.Size = new Size(554, 8);
			this.EtchedLine.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			this.LowerPanel.Dock = DockStyle.Bottom;
			this.LowerPanel.Size = new Size(554, 40);
			this.LowerPanel.Name = "LowerPanel";
			InitButton(this.BackButton, "< &Back", 264, 0);
			InitButton(this.NextButton, NextText, 356, 1);
			InitButton(this.OKBtn, "OK", 356, 2);
			InitButton(this.CancelBtn, "Cancel", 456, 3);
			this.BackButton.Enabled = false;
			this.OKBtn.Visible = false;
			this.OKBtn.DialogResult = DialogResult.OK;
			this.CancelBtn.DialogResult = DialogResult.Cancel;
			this.BackButton.Click += new EventHandler(this.BackButton_BaseClick);
			this.NextButton.Click += new EventHandler(this.NextButton_BaseClick);

			this.Controls.Add(this.WizardPages);
			this.Controls.Add(this.EtchedLine);
			this.Controls.Add(this.LowerPanel);
			this.Controls.Add(this.TitlePanel);
			this.AcceptButton = this.NextButton;
			this.CancelButton = this.CancelBtn;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.TitlePanel.ResumeLayout(false);
			this.LowerPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void InitButton(XPButton btn, string text, int x, int tabIndex)
		{
			btn.Text = text;
			btn.Location = new Point(x, 8);
			btn.Size = new Size(88, 24);
			btn.TabIndex = tabIndex;
			btn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.LowerPanel.Controls.Add(btn);
		}

		#region Navigation
		protected override void OnLoad(EventArgs e)
		{
			if(WizardPages.TabCount > 0 && WizardPages.SelectedIndex != 0)
				WizardPages.SelectedIndex = 0;
			UpdateButtons();
			base.OnLoad(e);
		}

		private void UpdateButtons()
		{
			int index = WizardPages.SelectedIndex;
			BackButton.Enabled = index > 0;
			NextButton.Text = (WizardPages.TabCount > 0 && index == WizardPages.TabCount - 1) ? FinishText : NextText;
		}

		private void WizardPages_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateButtons();
		}

		private void BackButton_BaseClick(object sender, EventArgs e)
		{
			if(WizardPages.SelectedIndex > 0)
				WizardPages.SelectedIndex -= 1;
		}

		private void NextButton_BaseClick(object sender, EventArgs e)
		{
			if(WizardPages.SelectedIndex >= WizardPages.TabCount - 1)
			{
				this.DialogResult = DialogResult.OK;
				return;
			}
			WizardPages.SelectedIndex += 1;
		}
		#endregion
	}

	/// <summary>
	/// The pages of a wizard: a tab control whose tabs are not shown and cannot be clicked; the
	/// pages fill it.
	/// </summary>
	public class WizardTabControl : TabControl
	{
		public WizardTabControl()
		{
			this.Appearance = TabAppearance.FlatButtons;
			this.ItemSize = new Size(0, 1);
			this.SizeMode = TabSizeMode.Fixed;
		}

		public override Rectangle DisplayRectangle
		{
			get { return new Rectangle(0, 0, Width, Height); }
		}

		protected override void WndProc(ref Message m)
		{
			// The tab strip is hidden: a click on it must not change the page.
			const int WM_LBUTTONDOWN = 0x0201;
			const int WM_LBUTTONDBLCLK = 0x0203;
			if(m.Msg == WM_LBUTTONDOWN || m.Msg == WM_LBUTTONDBLCLK)
				return;
			base.WndProc(ref m);
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// No Ctrl+Tab / Ctrl+PageDown page switching either.
			Keys key = keyData & Keys.KeyCode;
			if((keyData & Keys.Control) != 0 && (key == Keys.Tab || key == Keys.PageUp || key == Keys.PageDown))
				return true;
			return base.ProcessCmdKey(ref msg, keyData);
		}
	}

	/// <summary>
	/// An etched (sunken) line, horizontal or vertical.
	/// </summary>
	public class EtchedLineControl : Control
	{
		private bool vertical;

		public EtchedLineControl()
		{
			this.SetStyle(ControlStyles.Selectable, false);
			this.TabStop = false;
		}

		public bool Vertical
		{
			get { return vertical; }
			set { vertical = value; Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if(vertical)
			{
				int x = Width / 2 - 1;
				e.Graphics.DrawLine(SystemPens.ControlDark, x, 0, x, Height);
				e.Graphics.DrawLine(SystemPens.ControlLightLight, x + 1, 0, x + 1, Height);
			}
			else
			{
				int y = Height / 2 - 1;
				e.Graphics.DrawLine(SystemPens.ControlDark, 0, y, Width, y);
				e.Graphics.DrawLine(SystemPens.ControlLightLight, 0, y + 1, Width, y + 1);
			}
		}
	}
}
