// Part of the NETXP replacement (stubs/NETXP): stands in for NETXP.Controls.TaskPane (XPLink, a
// hyperlink-like label with an image, and XPTaskPaneGroup, a captioned group of links).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using NETXP.Library;

namespace NETXP.Controls.TaskPane
{
	/// <summary>
	/// A clickable label: the image on the left, the text after it, underlined in HotForeColor while
	/// the mouse is over it.
	/// </summary>
	public class XPLink : Label
	{
		private Color hotForeColor = SystemColors.HotTrack;
		private IColorTable colorTable;
		private bool useColorTable = true;
		private bool hot;

		public XPLink()
		{
			this.Cursor = Cursors.Hand;
			this.TextAlign = ContentAlignment.MiddleLeft;
			this.ImageAlign = ContentAlignment.MiddleLeft;
		}

		public Color HotForeColor
		{
			get { return hotForeColor; }
			set { hotForeColor = value; Invalidate(); }
		}

		/// <summary>
		/// The table the text colour comes from while UseColorTable is set.
		/// </summary>
		public IColorTable ColorTable
		{
			get { return colorTable; }
			set { colorTable = value; Invalidate(); }
		}

		public bool UseColorTable
		{
			get { return useColorTable; }
			set { useColorTable = value; Invalidate(); }
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			hot = true;
			Invalidate();
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			hot = false;
			Invalidate();
			base.OnMouseLeave(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			int x = 0;
			if(this.Image != null)
			{
				int iy = (Height - Image.Height) / 2;
				if(ImageAlign == ContentAlignment.TopLeft || ImageAlign == ContentAlignment.TopCenter || ImageAlign == ContentAlignment.TopRight)
					iy = 0;
				g.DrawImage(this.Image, new Rectangle(0, Math.Max(0, iy), Image.Width, Image.Height));
				x = Image.Width + 4;
			}
			Color fore = ForeColor;
			if(useColorTable && colorTable != null)
				fore = colorTable.Colors[TableColor.CaptionBlueFillBorder];
			if(hot)
				fore = hotForeColor;
			if(!Enabled)
				fore = SystemColors.GrayText;
			using(Font f = hot ? new Font(Font, Font.Style | FontStyle.Underline) : (Font)Font.Clone())
			{
				TextFormatFlags flags = TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis;
				if(TextAlign == ContentAlignment.MiddleLeft || TextAlign == ContentAlignment.MiddleCenter || TextAlign == ContentAlignment.MiddleRight)
					flags |= TextFormatFlags.VerticalCenter;
				TextRenderer.DrawText(g, Text, f, new Rectangle(x, 0, Width - x, Height), fore, flags);
			}
		}
	}

	/// <summary>
	/// A group of task links under a caption with an image; SpecialTasks gives the caption the
	/// dark (emphasised) colours. The group collapses when its caption is clicked, unless
	/// AllowExpandCollapse is off.
	/// </summary>
	public class XPTaskPaneGroup : Panel
	{
		private const int HeaderHeight = 25;
		private Image image;
		private bool specialTasks;
		private IColorTable colorTable;
		private bool allowExpandCollapse = true;
		private ImageList imageList;
		private bool collapsed;
		private int expandedHeight;

		public XPTaskPaneGroup()
		{
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			this.BackColor = Color.Transparent;
		}

		public Image Image
		{
			get { return image; }
			set { image = value; Invalidate(); }
		}

		public bool SpecialTasks
		{
			get { return specialTasks; }
			set { specialTasks = value; Invalidate(); }
		}

		public IColorTable ColorTable
		{
			get { return colorTable; }
			set { colorTable = value; Invalidate(); }
		}

		public bool AllowExpandCollapse
		{
			get { return allowExpandCollapse; }
			set { allowExpandCollapse = value; Invalidate(); }
		}

		public ImageList ImageList
		{
			get { return imageList; }
			set { imageList = value; }
		}

		private IColorTable Table
		{
			get { return colorTable != null ? colorTable : ColorTables.Dynamic; }
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			ColorCollection c = Table.Colors;
			Rectangle header = new Rectangle(0, 0, Width, HeaderHeight);
			Color start = specialTasks ? c[TableColor.CaptionBlueGradientBegin] : Color.White;
			Color end = specialTasks ? c[TableColor.CaptionBlueGradientEnd] : c[TableColor.ControlBar_Gradient_End];
			Color text = specialTasks ? Color.White : c[TableColor.CaptionBlueFillBorder];
			using(LinearGradientBrush b = new LinearGradientBrush(header, start, end, 0f))
				g.FillRectangle(b, header);
			Rectangle body = new Rectangle(0, HeaderHeight, Width - 1, Height - HeaderHeight - 1);
			if(body.Height > 0)
			{
				using(SolidBrush b = new SolidBrush(c[TableColor.Window_Background]))
					g.FillRectangle(b, body);
				using(Pen p = new Pen(Color.White))
					g.DrawRectangle(p, body);
			}
			int x = 6;
			if(image != null)
			{
				g.DrawImage(image, new Rectangle(4, (HeaderHeight - Math.Min(image.Height, 24)) / 2, Math.Min(image.Width, 24), Math.Min(image.Height, 24)));
				x = Math.Min(image.Width, 24) + 8;
			}
			using(Font bold = new Font(Font, FontStyle.Bold))
				TextRenderer.DrawText(g, Text, bold, new Rectangle(x, 0, Width - x - 20, HeaderHeight), text, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
			if(allowExpandCollapse)
			{
				int cx = Width - 14;
				int cy = HeaderHeight / 2;
				Point[] chevron = collapsed
					? new Point[] { new Point(cx - 4, cy - 2), new Point(cx, cy + 2), new Point(cx + 4, cy - 2) }
					: new Point[] { new Point(cx - 4, cy + 2), new Point(cx, cy - 2), new Point(cx + 4, cy + 2) };
				using(Pen p = new Pen(text, 2))
					g.DrawLines(p, chevron);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if(!allowExpandCollapse || e.Button != MouseButtons.Left || e.Y >= HeaderHeight)
				return;
			collapsed = !collapsed;
			if(collapsed)
			{
				expandedHeight = Height;
				Height = HeaderHeight;
			}
			else
			{
				Height = expandedHeight;
			}
			Invalidate();
		}
	}
}
