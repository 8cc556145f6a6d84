// Part of the NETXP replacement (stubs/NETXP): stands in for NETXP.Controls.Bars.StatusBar (a status
// bar drawn by a renderer) and ProgressPanel (a status bar panel showing a progress bar).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using NETXP.Library;

namespace NETXP.Controls.Bars
{
	/// <summary>
	/// A status bar whose owner-drawn panels are drawn in the colours of its renderer; a
	/// ProgressPanel shows its progress.
	/// </summary>
	public class StatusBar : System.Windows.Forms.StatusBar
	{
		private StatusBarRenderer renderer = new StatusBarRenderers.Office2003();

		public StatusBar()
		{
			this.SizingGrip = true;
		}

		/// <summary>
		/// The look; setting it (even to the same renderer) redraws the bar.
		/// </summary>
		public StatusBarRenderer Renderer
		{
			get { return renderer; }
			set
			{
				renderer = value;
				Invalidate();
			}
		}

		private IColorTable Table
		{
			get { return renderer != null ? renderer.Table : ColorTables.Dynamic; }
		}

		protected override void OnDrawItem(StatusBarDrawItemEventArgs e)
		{
			Graphics g = e.Graphics;
			Rectangle r = e.Bounds;
			ColorCollection c = Table.Colors;
			bool gradient = renderer == null || renderer.Gradient;
			if(gradient && r.Width > 0 && r.Height > 0)
			{
				using(LinearGradientBrush b = new LinearGradientBrush(r, c[TableColor.StatusBar_Gradient_Start], c[TableColor.StatusBar_Gradient_End], 90f))
					g.FillRectangle(b, r);
			}
			else
			{
				g.FillRectangle(SystemBrushes.Control, r);
			}
			ProgressPanel progress = e.Panel as ProgressPanel;
			if(progress != null)
			{
				progress.Draw(g, r, c, gradient);
			}
			else
			{
				TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine;
				if(e.Panel.Alignment == HorizontalAlignment.Center)
					flags |= TextFormatFlags.HorizontalCenter;
				else if(e.Panel.Alignment == HorizontalAlignment.Right)
					flags |= TextFormatFlags.Right;
				int x = r.X + 2;
				if(e.Panel.Icon != null)
				{
					g.DrawIcon(e.Panel.Icon, new Rectangle(x, r.Y + (r.Height - 16) / 2, 16, 16));
					x += 18;
				}
				TextRenderer.DrawText(g, e.Panel.Text, Font, new Rectangle(x, r.Y, r.Right - x, r.Height), gradient ? c[TableColor.Text] : SystemColors.ControlText, flags);
			}
			base.OnDrawItem(e);
		}
	}

	/// <summary>
	/// A status bar panel showing Value between Minimum and Maximum as a bar (owner-drawn). Values
	/// outside the range are drawn at its ends.
	/// </summary>
	public class ProgressPanel : StatusBarPanel
	{
		private int minimum;
		private int maximum = 100;
		private int value;

		public ProgressPanel()
		{
			this.Style = StatusBarPanelStyle.OwnerDraw;
		}

		public int Minimum
		{
			get { return minimum; }
			set { minimum = value; Redraw(); }
		}

		public int Maximum
		{
			get { return maximum; }
			set { maximum = value; Redraw(); }
		}

		public int Value
		{
			get { return value; }
			set
			{
				if(this.value == value)
					return;
				this.value = value;
				Redraw();
			}
		}

		private void Redraw()
		{
			if(Parent != null && Parent.IsHandleCreated)
			{
				Parent.Invalidate();
				Parent.Update();
			}
		}

		internal void Draw(Graphics g, Rectangle r, ColorCollection c, bool gradient)
		{
			int span = maximum - minimum;
			if(span <= 0)
				return;
			int v = Math.Max(minimum, Math.Min(maximum, value));
			Rectangle box = new Rectangle(r.X + 2, r.Y + 3, r.Width - 5, r.Height - 7);
			if(box.Width <= 0 || box.Height <= 0)
				return;
			g.DrawRectangle(SystemPens.ControlDark, box);
			int w = (int)((long)(box.Width - 1) * (v - minimum) / span);
			if(w <= 0)
				return;
			Rectangle fill = new Rectangle(box.X + 1, box.Y + 1, w, box.Height - 1);
			if(gradient)
			{
				using(LinearGradientBrush b = new LinearGradientBrush(fill, c[TableColor.ProgressBar_Gradient_Start], c[TableColor.ProgressBar_Gradient_End], 90f))
					g.FillRectangle(b, fill);
			}
			else
			{
				g.FillRectangle(SystemBrushes.Highlight, fill);
			}
		}
	}
}
