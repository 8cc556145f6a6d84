// Part of the NETXP replacement (stubs/NETXP): stands in for NETXP.Controls.BalloonHelp, a balloon
// with a caption, an icon and a text, pointing at a control.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NETXP.Controls
{
	/// <summary>
	/// A balloon shown below a control until it is clicked or closed.
	/// </summary>
	public class BalloonHelp
	{
		private string caption = String.Empty;
		private string content = String.Empty;
		private bool showCloseButton;
		private Icon icon;
		private BalloonForm form;

		public string Caption
		{
			get { return caption; }
			set { caption = value != null ? value : String.Empty; }
		}

		public string Content
		{
			get { return content; }
			set { content = value != null ? value : String.Empty; }
		}

		public bool ShowCloseButton
		{
			get { return showCloseButton; }
			set { showCloseButton = value; }
		}

		public Icon Icon
		{
			get { return icon; }
			set { icon = value; }
		}

		/// <summary>
		/// Shows the balloon with its tip at the bottom centre of the control.
		/// </summary>
		public void ShowBalloon(Control anchor)
		{
			if(form != null && !form.IsDisposed)
				form.Close();
			form = new BalloonForm(this);
			Point tip = anchor.PointToScreen(new Point(anchor.Width / 2, anchor.Height));
			form.Location = new Point(Math.Max(0, tip.X - 20), tip.Y);
			Form owner = anchor.FindForm();
			if(owner != null)
				form.Show(owner);
			else
				form.Show();
		}

		private class BalloonForm : Form
		{
			private BalloonHelp help;
			private Rectangle closeRect;

			public BalloonForm(BalloonHelp help)
			{
				this.help = help;
				this.FormBorderStyle = FormBorderStyle.None;
				this.ShowInTaskbar = false;
				this.StartPosition = FormStartPosition.Manual;
				this.BackColor = SystemColors.Info;
				this.ForeColor = SystemColors.InfoText;
				this.TopMost = true;
				using(Graphics g = CreateGraphics())
				{
					Font bold = new Font(Font, FontStyle.Bold);
					SizeF cs = g.MeasureString(help.caption, bold);
					SizeF ts = g.MeasureString(help.content, Font, 260);
					int w = Math.Max((int)cs.Width + 48, (int)ts.Width + 16);
					this.ClientSize = new Size(Math.Max(w, 120) + 12, (int)(cs.Height + ts.Height) + 36);
					bold.Dispose();
				}
				closeRect = new Rectangle(ClientSize.Width - 18, 12, 12, 12);
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				Graphics g = e.Graphics;
				Rectangle r = new Rectangle(0, 8, ClientSize.Width - 1, ClientSize.Height - 9);
				g.FillRectangle(SystemBrushes.Info, r);
				g.DrawRectangle(SystemPens.InfoText, r);
				Point[] tip = { new Point(12, 9), new Point(20, 0), new Point(28, 9) };
				g.FillPolygon(SystemBrushes.Info, tip);
				g.DrawLine(SystemPens.InfoText, tip[0], tip[1]);
				g.DrawLine(SystemPens.InfoText, tip[1], tip[2]);
				int x = 6;
				if(help.icon != null)
				{
					g.DrawIcon(help.icon, new Rectangle(6, 12, 16, 16));
					x = 26;
				}
				using(Font bold = new Font(Font, FontStyle.Bold))
				{
					g.DrawString(help.caption, bold, SystemBrushes.InfoText, x, 13);
					SizeF cs = g.MeasureString(help.caption, bold);
					g.DrawString(help.content, Font, SystemBrushes.InfoText, new RectangleF(6, 18 + cs.Height, ClientSize.Width - 12, ClientSize.Height));
				}
				if(help.showCloseButton)
				{
					g.DrawLine(SystemPens.InfoText, closeRect.Left, closeRect.Top, closeRect.Right, closeRect.Bottom);
					g.DrawLine(SystemPens.InfoText, closeRect.Left, closeRect.Bottom, closeRect.Right, closeRect.Top);
				}
			}

			protected override void OnMouseUp(MouseEventArgs e)
			{
				base.OnMouseUp(e);
				Close();
			}
		}
	}
}
