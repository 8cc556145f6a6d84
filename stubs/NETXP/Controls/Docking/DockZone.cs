// Part of the NETXP replacement (stubs/NETXP): the parts NETXP's docking draws with (a zone holding
// tabbed panes under a caption, the caption, the auto-hide strip, the floating window and the drag
// outline). Internal to the replacement.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using NETXP.Library;

namespace NETXP.Controls.Docking
{
	#region DockZone
	/// <summary>
	/// Panes docked together: a caption over the active pane, tabs below when there are several.
	/// </summary>
	internal class DockZone : Panel
	{
		private DockingManager manager;
		private ArrayList objects = new ArrayList();
		private DockObject active;
		private DockCaption caption;
		private Panel body;
		private TabControl tabs;
		private Splitter splitter;
		private DockFloatForm floatForm;
		private bool inRefresh;

		public DockStyle Edge { get; set; } = DockStyle.Left;
		public int Extent { get; set; } = 150;
		public bool AutoHide { get; set; }
		public bool Floating { get; set; }
		public Rectangle FloatBounds { get; set; } = new Rectangle(100, 100, 200, 300);
		public bool Shown { get; set; } = true;

		public DockZone(DockingManager manager)
		{
			this.manager = manager;
			caption = new DockCaption(this);
			body = new Panel();
			body.Dock = DockStyle.Fill;
			Controls.Add(body);
			Controls.Add(caption);
			splitter = new Splitter();
			splitter.SplitterMoved += new SplitterEventHandler(Splitter_Moved);
			this.SizeChanged += new EventHandler(Zone_SizeChanged);
		}

		public DockingManager Manager
		{
			get { return manager; }
		}

		public ArrayList Objects
		{
			get { return objects; }
		}

		public Splitter Splitter
		{
			get { return splitter; }
		}

		public DockFloatForm FloatForm
		{
			get { return floatForm; }
		}

		public int ShownCount
		{
			get
			{
				int n = 0;
				foreach(DockObject obj in objects)
					if(obj.Shown)
						n++;
				return n;
			}
		}

		public bool TabbedMode
		{
			get
			{
				foreach(DockObject obj in objects)
					if(!obj.TabbedMode)
						return false;
				return true;
			}
		}

		/// <summary>
		/// The pane in front.
		/// </summary>
		public DockObject Active
		{
			get
			{
				if(active != null && active.Shown && objects.Contains(active))
					return active;
				foreach(DockObject obj in objects)
					if(obj.Shown)
						return obj;
				return null;
			}
			set
			{
				active = value;
				if(tabs != null && value != null && value.Page != null && tabs.TabPages.Contains(value.Page))
					tabs.SelectedTab = value.Page;
				caption.Invalidate();
				UpdateFloatText();
			}
		}

		public Rectangle CaptionScreenBounds
		{
			get { return caption.RectangleToScreen(caption.ClientRectangle); }
		}

		public void Add(DockObject obj)
		{
			objects.Add(obj);
			obj.Zone = this;
		}

		public void Remove(DockObject obj)
		{
			objects.Remove(obj);
			if(obj.Zone == this)
				obj.Zone = null;
			if(active == obj)
				active = null;
			if(obj.Content.Parent == body || obj.Page != null && obj.Content.Parent == obj.Page)
				obj.Content.Parent.Controls.Remove(obj.Content);
		}

		/// <summary>
		/// Shows the shown panes: the only one directly, several on tabs.
		/// </summary>
		public void RefreshContent()
		{
			inRefresh = true;
			try
			{
				ArrayList shown = new ArrayList();
				foreach(DockObject obj in objects)
					if(obj.Shown)
						shown.Add(obj);
				DockObject front = Active;
				body.SuspendLayout();
				if(shown.Count <= 1)
				{
					if(tabs != null)
					{
						foreach(DockObject obj in objects)
							if(obj.Page != null && obj.Content.Parent == obj.Page)
								obj.Page.Controls.Remove(obj.Content);
						body.Controls.Remove(tabs);
						tabs.Dispose();
						tabs = null;
					}
					foreach(DockObject obj in objects)
					{
						if(obj.Shown)
						{
							if(obj.Content.Parent != body)
							{
								if(obj.Content.Parent != null)
									obj.Content.Parent.Controls.Remove(obj.Content);
								body.Controls.Add(obj.Content);
							}
							obj.Content.Dock = DockStyle.Fill;
							obj.Content.Visible = true;
						}
						else if(obj.Content.Parent == body)
						{
							body.Controls.Remove(obj.Content);
						}
					}
				}
				else
				{
					foreach(DockObject obj in objects)
						if(obj.Content.Parent == body)
							body.Controls.Remove(obj.Content);
					if(tabs == null)
					{
						tabs = new TabControl();
						tabs.Dock = DockStyle.Fill;
						tabs.PositionTop = false;
						tabs.Appearance = TabPosition.Bottom;
						tabs.ShowArrows = false;
						tabs.ShowClose = false;
						tabs.ShrinkPagesToFit = true;
						tabs.SelectionChanged += new EventHandler(Tabs_SelectionChanged);
						body.Controls.Add(tabs);
					}
					tabs.Renderer = manager.RendererInUse;
					foreach(DockObject obj in objects)
					{
						if(obj.Page == null)
							obj.Page = new TabPage();
						obj.Page.Title = obj.Title;
						obj.Page.Icon = obj.Icon;
						obj.Page.ToolTipText = obj.CaptionText;
						if(obj.Shown)
						{
							if(obj.Content.Parent != obj.Page)
							{
								if(obj.Content.Parent != null)
									obj.Content.Parent.Controls.Remove(obj.Content);
								obj.Page.Controls.Add(obj.Content);
							}
							obj.Content.Dock = DockStyle.Fill;
							obj.Content.Visible = true;
						}
					}
					// The pages follow the panes' order.
					int i = 0;
					foreach(DockObject obj in shown)
					{
						if(tabs.TabPages.IndexOf(obj.Page) != i)
						{
							tabs.TabPages.Remove(obj.Page);
							tabs.TabPages.Insert(i, obj.Page);
						}
						i++;
					}
					while(tabs.TabPages.Count > shown.Count)
						tabs.TabPages.Remove(tabs.TabPages[tabs.TabPages.Count - 1]);
					if(front != null)
						tabs.SelectedTab = front.Page;
				}
				body.ResumeLayout(true);
				ApplyRenderer();
				UpdateFloatText();
			}
			finally
			{
				inRefresh = false;
			}
		}

		private void Tabs_SelectionChanged(object sender, EventArgs e)
		{
			if(inRefresh || tabs == null || tabs.SelectedTab == null)
				return;
			foreach(DockObject obj in objects)
				if(obj.Page == tabs.SelectedTab)
					active = obj;
			caption.Invalidate();
			UpdateFloatText();
		}

		public void ApplyRenderer()
		{
			if(tabs != null)
				tabs.Renderer = manager.RendererInUse;
			caption.Invalidate();
		}

		public void ApplyMinimum()
		{
			int min = 24;
			foreach(DockObject obj in objects)
				min = Math.Max(min, obj.MinimumSize);
			splitter.MinSize = min;
			Size inner = manager.InnerMinimum;
			splitter.MinExtra = (Edge == DockStyle.Left || Edge == DockStyle.Right) ? inner.Width / 4 : inner.Height / 4;
		}

		public void FocusContent()
		{
			DockObject obj = Active;
			if(obj != null && obj.Content.CanFocus)
				obj.Content.Focus();
		}

		private void Splitter_Moved(object sender, SplitterEventArgs e)
		{
			RecordExtent();
		}

		private void Zone_SizeChanged(object sender, EventArgs e)
		{
			if(Dock == Edge && !Floating && !AutoHide)
				RecordExtent();
		}

		private void RecordExtent()
		{
			if(Edge == DockStyle.Left || Edge == DockStyle.Right)
			{
				if(Width > 0)
					Extent = Width;
			}
			else if(Height > 0)
			{
				Extent = Height;
			}
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			if(manager.SlidOutZone == this)
				manager.RemoveShowingAutoHideDockHosts();
		}

		#region Floating
		public void ShowFloating()
		{
			if(floatForm == null)
			{
				floatForm = new DockFloatForm(this);
				Form owner = manager.Container.FindForm();
				if(owner != null)
					floatForm.Owner = owner;
			}
			if(Parent != floatForm)
			{
				if(Parent != null)
					Parent.Controls.Remove(this);
				Dock = DockStyle.Fill;
				floatForm.Controls.Add(this);
			}
			Visible = true;
			if(FloatBounds.Width < 60 || FloatBounds.Height < 60)
			{
				Rectangle c = manager.Container.RectangleToScreen(manager.Container.ClientRectangle);
				FloatBounds = new Rectangle(c.X + c.Width / 3, c.Y + c.Height / 4, Math.Max(Extent, 200), Math.Max(Extent, 240));
			}
			floatForm.Bounds = FloatBounds;
			UpdateFloatText();
			if(!floatForm.Visible)
				floatForm.Show();
		}

		public void HideFloating()
		{
			if(floatForm == null)
				return;
			if(floatForm.Visible)
				FloatBounds = floatForm.Bounds;
			if(Parent == floatForm)
				floatForm.Controls.Remove(this);
			floatForm.Hide();
		}

		private void UpdateFloatText()
		{
			if(floatForm != null && Active != null)
				floatForm.Text = Active.CaptionText;
		}

		public void DisposeZone()
		{
			if(floatForm != null)
			{
				floatForm.Release();
				floatForm.Dispose();
				floatForm = null;
			}
			splitter.Dispose();
			Dispose();
		}
		#endregion
	}
	#endregion

	#region DockCaption
	/// <summary>
	/// A zone's caption: icon, title, pin and close buttons. Dragging it moves the pane, a double
	/// click floats or docks it, a right click asks the manager's ContextMenu handlers.
	/// </summary>
	internal class DockCaption : Control
	{
		private const int CaptionHeight = 20;
		private DockZone zone;
		private Rectangle pinRect, closeRect;
		private bool pressed;
		private bool dragging;
		private Point downPoint;
		private DragOutline outline;
		private DockingManager.DropTarget target;

		public DockCaption(DockZone zone)
		{
			this.zone = zone;
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			this.Dock = DockStyle.Top;
			this.Height = CaptionHeight;
		}

		private ColorCollection Colors
		{
			get
			{
				DockingRenderer r = zone.Manager.RendererInUse;
				return (r != null ? r.ColorTableInUse : ColorTables.Dynamic).Colors;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			ColorCollection c = Colors;
			DockingRenderer r = zone.Manager.RendererInUse;
			bool focused = zone.ContainsFocus;
			Rectangle rect = ClientRectangle;
			Color start = focused ? c[TableColor.CaptionBlueGradientBegin] : c[TableColor.ControlBar_Gradient_Start];
			Color end = focused ? c[TableColor.CaptionBlueGradientEnd] : c[TableColor.ControlBar_Gradient_End];
			Color text = focused ? c[TableColor.DockCaption_Text] : c[TableColor.Text];
			if(r != null && r.Gradient && rect.Width > 0)
			{
				using(LinearGradientBrush b = new LinearGradientBrush(rect, start, end, 90f))
					g.FillRectangle(b, rect);
			}
			else
			{
				using(SolidBrush b = new SolidBrush(focused ? SystemColors.ActiveCaption : SystemColors.Control))
					g.FillRectangle(b, rect);
				text = focused ? SystemColors.ActiveCaptionText : SystemColors.ControlText;
			}
			DockObject obj = zone.Active;
			int x = 3;
			if(obj != null && obj.Icon != null)
			{
				g.DrawImage(obj.Icon, new Rectangle(x, (Height - 16) / 2, 16, 16));
				x += 19;
			}
			closeRect = new Rectangle(Width - 17, 3, 14, 14);
			pinRect = zone.Floating ? Rectangle.Empty : new Rectangle(Width - 33, 3, 14, 14);
			int right = pinRect.IsEmpty ? closeRect.Left : pinRect.Left;
			if(obj != null)
				TextRenderer.DrawText(g, obj.CaptionText, Font, new Rectangle(x, 0, Math.Max(0, right - x), Height), text, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
			using(Pen p = new Pen(text))
			{
				Rectangle cr = closeRect;
				cr.Inflate(-3, -3);
				g.DrawLine(p, cr.Left, cr.Top, cr.Right, cr.Bottom);
				g.DrawLine(p, cr.Left, cr.Bottom, cr.Right, cr.Top);
				if(!pinRect.IsEmpty)
				{
					Rectangle pr = pinRect;
					if(zone.AutoHide)
					{
						// A pin lying down: the pane hides itself.
						g.DrawRectangle(p, pr.X + 5, pr.Y + 4, 6, 5);
						g.DrawLine(p, pr.X + 4, pr.Y + 3, pr.X + 4, pr.Y + 10);
						g.DrawLine(p, pr.X + 1, pr.Y + 7, pr.X + 4, pr.Y + 7);
					}
					else
					{
						// A pin pushed in: the pane stays.
						g.DrawRectangle(p, pr.X + 4, pr.Y + 2, 5, 6);
						g.DrawLine(p, pr.X + 3, pr.Y + 8, pr.X + 10, pr.Y + 8);
						g.DrawLine(p, pr.X + 7, pr.Y + 8, pr.X + 7, pr.Y + 12);
					}
				}
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			zone.FocusContent();
			Invalidate();
			if(e.Button != MouseButtons.Left)
				return;
			Point p = new Point(e.X, e.Y);
			if(closeRect.Contains(p) || pinRect.Contains(p))
				return;
			pressed = true;
			downPoint = p;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if(!pressed || zone.Manager.Locked)
				return;
			if(!dragging && Math.Abs(e.X - downPoint.X) + Math.Abs(e.Y - downPoint.Y) < 5)
				return;
			dragging = true;
			Point screen = PointToScreen(new Point(e.X, e.Y));
			Size floatSize = zone.Floating && zone.FloatForm != null ? zone.FloatForm.Size : new Size(Math.Max(zone.Width, 160), Math.Max(zone.Height, 160));
			target = zone.Manager.FindDrop(zone, screen, floatSize);
			if(outline == null)
				outline = new DragOutline();
			outline.ShowAt(target.Preview);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			Point p = new Point(e.X, e.Y);
			bool wasDragging = dragging;
			pressed = false;
			dragging = false;
			if(outline != null)
			{
				outline.Close();
				outline.Dispose();
				outline = null;
			}
			if(wasDragging)
			{
				zone.Manager.Drop(zone, target);
				return;
			}
			if(e.Button == MouseButtons.Right)
			{
				zone.Manager.RaiseContextMenu(this, p);
				return;
			}
			if(e.Button != MouseButtons.Left)
				return;
			if(closeRect.Contains(p))
				zone.Manager.CloseActive(zone);
			else if(pinRect.Contains(p))
				zone.Manager.TogglePin(zone);
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			zone.Manager.ToggleFloat(zone);
		}
	}
	#endregion

	#region AutoHideStrip
	/// <summary>
	/// The strip at an edge with a button for each auto-hidden pane; a click slides the pane out.
	/// </summary>
	internal class AutoHideStrip : Control
	{
		private const int StripSize = 22;
		private DockingManager manager;
		private DockStyle edge;
		private ArrayList zones = new ArrayList();
		private ArrayList buttons = new ArrayList();
		private ArrayList buttonObjects = new ArrayList();

		public AutoHideStrip(DockingManager manager, DockStyle edge)
		{
			this.manager = manager;
			this.edge = edge;
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			this.Dock = edge;
			if(Vertical)
				this.Width = StripSize;
			else
				this.Height = StripSize;
			this.Visible = false;
		}

		public ArrayList Zones
		{
			get { return zones; }
		}

		private bool Vertical
		{
			get { return edge == DockStyle.Left || edge == DockStyle.Right; }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			DockingRenderer r = manager.RendererInUse;
			ColorCollection c = (r != null ? r.ColorTableInUse : ColorTables.Dynamic).Colors;
			using(SolidBrush b = new SolidBrush(c[TableColor.ControlBar_Gradient_End]))
				g.FillRectangle(b, ClientRectangle);
			buttons.Clear();
			buttonObjects.Clear();
			int pos = 4;
			using(Pen border = new Pen(c[TableColor.Tab_Border]))
			{
				foreach(DockZone z in zones)
				{
					foreach(DockObject obj in z.Objects)
					{
						if(!obj.Shown)
							continue;
						int len = TextRenderer.MeasureText(obj.Title, Font).Width + 26;
						Rectangle br = Vertical ? new Rectangle(2, pos, StripSize - 4, len) : new Rectangle(pos, 2, len, StripSize - 4);
						bool open = manager.SlidOutZone == z && z.Active == obj;
						using(SolidBrush b = new SolidBrush(open ? c[TableColor.Tab_Selected_Gradient_Start] : c[TableColor.Tab_Background]))
							g.FillRectangle(b, br);
						g.DrawRectangle(border, br);
						if(obj.Icon != null)
							g.DrawImage(obj.Icon, new Rectangle(br.X + 2, br.Y + 2, 16, 16));
						if(Vertical)
						{
							GraphicsState state = g.Save();
							g.TranslateTransform(br.Right - 2, br.Y + 20);
							g.RotateTransform(90);
							g.DrawString(obj.Title, Font, SystemBrushes.ControlText, 0, 0);
							g.Restore(state);
						}
						else
						{
							TextRenderer.DrawText(g, obj.Title, Font, new Rectangle(br.X + 20, br.Y, br.Width - 20, br.Height), c[TableColor.Text], TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
						}
						buttons.Add(br);
						buttonObjects.Add(obj);
						pos += len + 4;
					}
					pos += 8;
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			for(int i = 0; i < buttons.Count; i++)
			{
				if(((Rectangle)buttons[i]).Contains(e.X, e.Y))
				{
					DockObject obj = (DockObject)buttonObjects[i];
					if(manager.SlidOutZone == obj.Zone && obj.Zone.Active == obj)
					{
						manager.RemoveShowingAutoHideDockHosts();
					}
					else
					{
						manager.RemoveShowingAutoHideDockHosts();
						manager.BringAutoHideIntoView(obj);
					}
					Invalidate();
					return;
				}
			}
		}
	}
	#endregion

	#region DockFloatForm
	/// <summary>
	/// The tool window of a floating zone; closing it hides the zone's panes.
	/// </summary>
	internal class DockFloatForm : Form
	{
		private DockZone zone;
		private bool released;

		public DockFloatForm(DockZone zone)
		{
			this.zone = zone;
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
		}

		public void Release()
		{
			released = true;
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			base.OnClosing(e);
			if(released)
				return;
			e.Cancel = true;
			zone.Manager.CloseFloating(zone);
		}

		protected override void OnResizeEnd(EventArgs e)
		{
			base.OnResizeEnd(e);
			zone.FloatBounds = Bounds;
		}

		protected override void OnMove(EventArgs e)
		{
			base.OnMove(e);
			if(Visible)
				zone.FloatBounds = Bounds;
		}
	}
	#endregion

	#region DragOutline
	/// <summary>
	/// The shaded rectangle that shows where a dragged pane lands.
	/// </summary>
	internal class DragOutline : Form
	{
		public DragOutline()
		{
			this.FormBorderStyle = FormBorderStyle.None;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			this.BackColor = SystemColors.Highlight;
			this.Opacity = 0.4;
			this.TopMost = true;
		}

		protected override bool ShowWithoutActivation
		{
			get { return true; }
		}

		public void ShowAt(Rectangle r)
		{
			this.Bounds = r;
			if(!Visible)
				Show();
		}
	}
	#endregion
}
