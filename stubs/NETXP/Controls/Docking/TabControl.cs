// Part of the NETXP replacement (stubs/NETXP): stands in for NETXP.Controls.Docking.TabControl,
// TabPage and TabPosition: a tab control whose page headers are drawn by a docking renderer.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using NETXP.Library;

namespace NETXP.Controls.Docking
{
	/// <summary>
	/// The look of the page headers: Top = raised document tabs, Bottom = flat tabs.
	/// </summary>
	public enum TabPosition
	{
		Top,
		Bottom
	}

	/// <summary>
	/// A page of a TabControl: a panel with a title, an icon and a tooltip for its header.
	/// </summary>
	[ToolboxItem(false)]
	public class TabPage : Panel
	{
		private string title = String.Empty;
		private string toolTipText = String.Empty;
		private Image icon;

		public TabPage()
		{
		}

		public TabPage(string title)
		{
			this.title = title;
		}

		public string Title
		{
			get { return title; }
			set { title = value != null ? value : String.Empty; Redraw(); }
		}

		public string ToolTipText
		{
			get { return toolTipText; }
			set { toolTipText = value; }
		}

		public Image Icon
		{
			get { return icon; }
			set { icon = value; Redraw(); }
		}

		/// <summary>
		/// Whether this is the page its TabControl shows.
		/// </summary>
		public bool Selected
		{
			get
			{
				TabControl owner = Parent as TabControl;
				return owner != null && owner.SelectedTab == this;
			}
		}

		private void Redraw()
		{
			TabControl owner = Parent as TabControl;
			if(owner != null)
				owner.PerformLayout();
		}
	}

	/// <summary>
	/// A set of pages with a row of headers above (PositionTop) or below them. A click on a header
	/// shows its page; the arrows scroll headers that do not fit, the close button removes the page.
	/// </summary>
	public class TabControl : Control, ISupportInitialize
	{
		private const int HeaderHeight = 23;
		private TabPageCollection pages;
		private TabPage selected;
		private TabPosition appearance = TabPosition.Top;
		private bool boldSelectedPage;
		private bool pixelArea;
		private bool pixelBorder;
		private bool positionTop = true;
		private bool showArrows = true;
		private bool showClose = true;
		private bool shrinkPagesToFit;
		private DockingRenderer renderer;
		private int firstVisible;
		private ArrayList headerRects = new ArrayList();
		private Rectangle leftArrow, rightArrow, closeButton;
		private ToolTip toolTip = new ToolTip();
		private int initCount;

		public event EventHandler SelectionChanged;

		public TabControl()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
			pages = new TabPageCollection(this);
		}

		#region Properties
		public TabPageCollection TabPages
		{
			get { return pages; }
		}

		public TabPage SelectedTab
		{
			get { return selected; }
			set { Select(value); }
		}

		public int SelectedIndex
		{
			get { return selected != null ? pages.IndexOf(selected) : -1; }
			set
			{
				if(value >= 0 && value < pages.Count)
					Select(pages[value]);
			}
		}

		public TabPosition Appearance
		{
			get { return appearance; }
			set { appearance = value; Invalidate(); }
		}

		public bool BoldSelectedPage
		{
			get { return boldSelectedPage; }
			set { boldSelectedPage = value; Invalidate(); }
		}

		/// <summary>
		/// Leaves a one-pixel margin around the pages.
		/// </summary>
		public bool PixelArea
		{
			get { return pixelArea; }
			set { pixelArea = value; PerformLayout(); }
		}

		/// <summary>
		/// Draws a border around the pages.
		/// </summary>
		public bool PixelBorder
		{
			get { return pixelBorder; }
			set { pixelBorder = value; PerformLayout(); }
		}

		public bool PositionTop
		{
			get { return positionTop; }
			set { positionTop = value; PerformLayout(); }
		}

		public bool ShowArrows
		{
			get { return showArrows; }
			set { showArrows = value; Invalidate(); }
		}

		public bool ShowClose
		{
			get { return showClose; }
			set { showClose = value; Invalidate(); }
		}

		/// <summary>
		/// Narrows the headers so that all of them fit.
		/// </summary>
		public bool ShrinkPagesToFit
		{
			get { return shrinkPagesToFit; }
			set { shrinkPagesToFit = value; Invalidate(); }
		}

		public DockingRenderer Renderer
		{
			get { return renderer; }
			set { renderer = value; Invalidate(); }
		}

		private ColorCollection Colors
		{
			get { return (renderer != null ? renderer.ColorTableInUse : ColorTables.Dynamic).Colors; }
		}
		#endregion

		#region ISupportInitialize
		public void BeginInit()
		{
			initCount++;
		}

		public void EndInit()
		{
			if(initCount > 0)
				initCount--;
			if(initCount == 0)
				PerformLayout();
		}
		#endregion

		#region Pages
		internal void PageAdded(TabPage page)
		{
			page.Visible = false;
			page.Dock = DockStyle.Fill;
			if(!Controls.Contains(page))
				Controls.Add(page);
			if(selected == null)
				Select(page);
			PerformLayout();
			Invalidate();
		}

		internal void PageRemoved(TabPage page)
		{
			if(page != null && Controls.Contains(page))
				Controls.Remove(page);
			if(selected != null && !pages.Contains(selected))
			{
				selected = null;
				if(pages.Count > 0)
					Select(pages[0]);
				else
					OnSelectionChanged(EventArgs.Empty);
			}
			PerformLayout();
			Invalidate();
		}

		private void Select(TabPage page)
		{
			if(page == selected || page != null && !pages.Contains(page))
				return;
			TabPage old = selected;
			selected = page;
			if(selected != null)
			{
				selected.Visible = true;
				selected.BringToFront();
				// Controls that were hidden with the page do not all repaint by themselves.
				selected.Invalidate(true);
			}
			if(old != null && old != selected)
				old.Visible = false;
			EnsureHeaderVisible();
			Invalidate();
			OnSelectionChanged(EventArgs.Empty);
		}

		protected virtual void OnSelectionChanged(EventArgs e)
		{
			if(SelectionChanged != null)
				SelectionChanged(this, e);
		}
		#endregion

		#region Layout and painting
		private Rectangle PageArea
		{
			get
			{
				Rectangle r = ClientRectangle;
				if(positionTop)
					r = new Rectangle(r.X, r.Y + HeaderHeight, r.Width, r.Height - HeaderHeight);
				else
					r = new Rectangle(r.X, r.Y, r.Width, r.Height - HeaderHeight);
				if(pixelArea || pixelBorder)
					r.Inflate(-1, -1);
				if(r.Width < 0) r.Width = 0;
				if(r.Height < 0) r.Height = 0;
				return r;
			}
		}

		private Rectangle HeaderArea
		{
			get
			{
				if(positionTop)
					return new Rectangle(0, 0, Width, HeaderHeight);
				return new Rectangle(0, Height - HeaderHeight, Width, HeaderHeight);
			}
		}

		/// <summary>
		/// The pages fill what the headers leave.
		/// </summary>
		public override Rectangle DisplayRectangle
		{
			get { return PageArea; }
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			Invalidate();
		}

		private Font HeaderFont(TabPage page)
		{
			if(boldSelectedPage && page == selected)
				return new Font(Font, FontStyle.Bold);
			return (Font)Font.Clone();
		}

		private void ComputeHeaders(Graphics g)
		{
			headerRects.Clear();
			Rectangle header = HeaderArea;
			int buttons = (showArrows ? 30 : 0) + (showClose ? 16 : 0);
			int available = Math.Max(0, header.Width - buttons - 4);
			int[] widths = new int[pages.Count];
			int total = 0;
			for(int i = 0; i < pages.Count; i++)
			{
				using(Font f = HeaderFont(pages[i]))
					widths[i] = TextRenderer.MeasureText(g, pages[i].Title, f).Width + 12 + (pages[i].Icon != null ? 18 : 0);
				total += widths[i];
			}
			if(shrinkPagesToFit && total > available && total > 0)
			{
				for(int i = 0; i < widths.Length; i++)
					widths[i] = Math.Max(24, widths[i] * available / total);
				firstVisible = 0;
			}
			int x = header.X + 2;
			for(int i = 0; i < pages.Count; i++)
			{
				if(i < firstVisible)
				{
					headerRects.Add(Rectangle.Empty);
					continue;
				}
				headerRects.Add(new Rectangle(x, header.Y + (positionTop ? 2 : 0), widths[i], HeaderHeight - 2));
				x += widths[i];
			}
			int bx = header.Right - 2;
			if(showClose)
			{
				bx -= 14;
				closeButton = new Rectangle(bx, header.Y + 5, 12, 12);
			}
			else
			{
				closeButton = Rectangle.Empty;
			}
			if(showArrows)
			{
				bx -= 14;
				rightArrow = new Rectangle(bx, header.Y + 5, 12, 12);
				bx -= 14;
				leftArrow = new Rectangle(bx, header.Y + 5, 12, 12);
			}
			else
			{
				leftArrow = rightArrow = Rectangle.Empty;
			}
		}

		private void EnsureHeaderVisible()
		{
			int index = SelectedIndex;
			if(index >= 0 && index < firstVisible)
				firstVisible = index;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			ColorCollection c = Colors;
			ComputeHeaders(g);
			Rectangle header = HeaderArea;
			using(LinearGradientBrush b = new LinearGradientBrush(new Rectangle(header.X, header.Y, Math.Max(1, header.Width), header.Height), c[TableColor.Tab_Background], c[TableColor.ControlBar_Gradient_End], 90f))
				g.FillRectangle(b, header);
			using(Pen border = new Pen(c[TableColor.Tab_Border]))
			{
				int line = positionTop ? header.Bottom - 1 : header.Top;
				g.DrawLine(border, 0, line, Width, line);
				for(int i = 0; i < pages.Count; i++)
				{
					Rectangle r = (Rectangle)headerRects[i];
					if(r.IsEmpty || r.Left > header.Right - 30)
						continue;
					TabPage page = pages[i];
					bool sel = page == selected;
					if(sel)
					{
						Color top = appearance == TabPosition.Top ? c[TableColor.Tab_Selected_Gradient_Start] : c[TableColor.Window_Background];
						using(LinearGradientBrush b = new LinearGradientBrush(r, top, c[TableColor.Tab_Selected_Gradient_End], 90f))
							g.FillRectangle(b, r);
						g.DrawRectangle(border, r.X, r.Y, r.Width - 1, r.Height - (positionTop ? 0 : 1));
					}
					else if(appearance == TabPosition.Bottom && i + 1 < pages.Count)
					{
						g.DrawLine(border, r.Right - 1, r.Top + 4, r.Right - 1, r.Bottom - 4);
					}
					int x = r.X + 6;
					if(page.Icon != null)
					{
						g.DrawImage(page.Icon, new Rectangle(x, r.Y + (r.Height - 16) / 2, 16, 16));
						x += 18;
					}
					using(Font f = HeaderFont(page))
						TextRenderer.DrawText(g, page.Title, f, new Rectangle(x, r.Y, r.Right - x - 2, r.Height), sel ? c[TableColor.Text] : SystemColors.GrayText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
				}
				if(pixelBorder)
				{
					Rectangle a = PageArea;
					a.Inflate(1, 1);
					g.DrawRectangle(border, a.X, a.Y, a.Width - 1, a.Height - 1);
				}
			}
			using(Pen p = new Pen(c[TableColor.Text]))
			{
				if(!leftArrow.IsEmpty)
				{
					DrawArrow(g, leftArrow, true, firstVisible > 0);
					DrawArrow(g, rightArrow, false, firstVisible < pages.Count - 1);
				}
				if(!closeButton.IsEmpty && selected != null)
				{
					Rectangle r = closeButton;
					r.Inflate(-2, -2);
					g.DrawLine(p, r.Left, r.Top, r.Right, r.Bottom);
					g.DrawLine(p, r.Left, r.Bottom, r.Right, r.Top);
				}
			}
		}

		private void DrawArrow(Graphics g, Rectangle r, bool left, bool enabled)
		{
			int cx = r.X + r.Width / 2;
			int cy = r.Y + r.Height / 2;
			Point[] pts = left
				? new Point[] { new Point(cx + 2, cy - 4), new Point(cx - 2, cy), new Point(cx + 2, cy + 4) }
				: new Point[] { new Point(cx - 2, cy - 4), new Point(cx + 2, cy), new Point(cx - 2, cy + 4) };
			g.FillPolygon(enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText, pts);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if(e.Button != MouseButtons.Left)
				return;
			Point p = new Point(e.X, e.Y);
			if(leftArrow.Contains(p))
			{
				if(firstVisible > 0)
					firstVisible--;
				Invalidate();
				return;
			}
			if(rightArrow.Contains(p))
			{
				if(firstVisible < pages.Count - 1)
					firstVisible++;
				Invalidate();
				return;
			}
			if(closeButton.Contains(p))
			{
				if(selected != null)
					pages.Remove(selected);
				return;
			}
			for(int i = 0; i < headerRects.Count && i < pages.Count; i++)
			{
				if(((Rectangle)headerRects[i]).Contains(p))
				{
					Select(pages[i]);
					return;
				}
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			for(int i = 0; i < headerRects.Count && i < pages.Count; i++)
			{
				if(((Rectangle)headerRects[i]).Contains(e.X, e.Y))
				{
					string tip = pages[i].ToolTipText;
					if(toolTip.GetToolTip(this) != tip)
						toolTip.SetToolTip(this, tip);
					return;
				}
			}
			toolTip.SetToolTip(this, null);
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
				toolTip.Dispose();
			base.Dispose(disposing);
		}
		#endregion
	}

	/// <summary>
	/// The pages of a TabControl, in header order.
	/// </summary>
	public class TabPageCollection : CollectionBase
	{
		private TabControl owner;

		internal TabPageCollection(TabControl owner)
		{
			this.owner = owner;
		}

		public TabPage this[int index]
		{
			get { return (TabPage)List[index]; }
		}

		public int Add(TabPage page)
		{
			return List.Add(page);
		}

		public void AddRange(TabPage[] pages)
		{
			foreach(TabPage page in pages)
				List.Add(page);
		}

		public void Insert(int index, TabPage page)
		{
			List.Insert(index, page);
		}

		public void Remove(TabPage page)
		{
			if(List.Contains(page))
				List.Remove(page);
		}

		public bool Contains(TabPage page)
		{
			return List.Contains(page);
		}

		public int IndexOf(TabPage page)
		{
			return List.IndexOf(page);
		}

		protected override void OnValidate(object value)
		{
			if(!(value is TabPage))
				throw new ArgumentException("Not a TabPage.");
		}

		protected override void OnInsertComplete(int index, object value)
		{
			owner.PageAdded((TabPage)value);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			owner.PageRemoved((TabPage)value);
		}

		protected override void OnClear()
		{
			foreach(TabPage page in new ArrayList(InnerList))
				owner.Controls.Remove(page);
		}

		protected override void OnClearComplete()
		{
			owner.PageRemoved(null);
		}
	}
}
