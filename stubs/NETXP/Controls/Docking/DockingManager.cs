// Part of the NETXP replacement (stubs/NETXP): stands in for NETXP.Controls.Docking's DockingManager,
// DockObject and their handlers: panes docked at the edges of a form, tabbed together, floating or
// auto-hidden, shown and hidden, moved by dragging their caption, and a layout saved and loaded.
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace NETXP.Controls.Docking
{
	public delegate void DockObjectHandler(DockObject dockObject, EventArgs e);

	public delegate void ContextMenuHandler(DockingManager sender, Control sourceControl, Point pt, EventArgs e);

	#region DockObject
	/// <summary>
	/// A dockable pane: a control of the form under its title.
	/// </summary>
	public class DockObject
	{
		internal Control Content;
		internal string title;
		internal string FullTitle;
		internal Image Icon;
		internal int MinimumSize;
		internal bool TabbedMode = true;
		internal bool Shown = true;
		internal DockZone Zone;
		internal TabPage Page;

		internal DockObject(Control content, string title)
		{
			this.Content = content;
			this.title = title;
		}

		public string Title
		{
			get { return title; }
		}

		/// <summary>
		/// Whether the pane is shown (docked, floating or auto-hidden) rather than closed.
		/// </summary>
		public bool Visible
		{
			get { return Shown; }
		}

		internal string CaptionText
		{
			get { return FullTitle != null && FullTitle.Length > 0 ? FullTitle : title; }
		}
	}

	/// <summary>
	/// The panes of a DockingManager, by position or title.
	/// </summary>
	public class DockObjectCollection : ReadOnlyCollectionBase
	{
		internal void Add(DockObject obj)
		{
			InnerList.Add(obj);
		}

		public DockObject this[int index]
		{
			get { return (DockObject)InnerList[index]; }
		}

		/// <summary>
		/// The pane with this title, or null.
		/// </summary>
		public DockObject this[string title]
		{
			get
			{
				foreach(DockObject obj in InnerList)
					if(obj.Title == title)
						return obj;
				return null;
			}
		}
	}
	#endregion

	#region DockingManager
	/// <summary>
	/// Arranges the panes of a form. Each pane sits in a zone: zones are docked at an edge (the
	/// first zone outermost), float in a tool window, or are auto-hidden behind a button at their
	/// edge. Panes in one zone are tabbed. Dragging a caption moves its pane: to an edge of the form
	/// (near the border: outermost; near the centre control: innermost), onto another pane's caption
	/// (tabbed with it) or elsewhere (floating).
	/// </summary>
	public class DockingManager
	{
		private const int EdgeSnap = 28;
		private DockObjectCollection objects = new DockObjectCollection();
		private ArrayList zones = new ArrayList();
		private Hashtable strips = new Hashtable();
		private Control container;
		private Control inner;
		private DockingRenderer renderer = new Renderers.Office2003();
		private bool locked;
		private Size innerMinimum = new Size(0, 0);
		private DockZone slidOut;
		private bool attached;
		private int updating;
		private string defaultLayout;
		private bool persistDefault;

		public event ContextMenuHandler ContextMenu;
		public event DockObjectHandler DockObjectShown;
		public event DockObjectHandler DockObjectHidden;

		internal DockingManager()
		{
		}

		#region Properties
		public DockObjectCollection DockObjects
		{
			get { return objects; }
		}

		public DockingRenderer Renderer
		{
			get { return renderer; }
			set
			{
				renderer = value;
				foreach(DockZone z in zones)
					z.ApplyRenderer();
				foreach(AutoHideStrip s in strips.Values)
					s.Invalidate();
			}
		}

		/// <summary>
		/// While locked, panes cannot be moved or resized.
		/// </summary>
		public bool Locked
		{
			get { return locked; }
			set
			{
				locked = value;
				foreach(DockZone z in zones)
					z.Splitter.Enabled = !locked;
			}
		}

		/// <summary>
		/// The smallest size the centre control is squeezed to by the splitters.
		/// </summary>
		public Size InnerMinimum
		{
			get { return innerMinimum; }
			set
			{
				innerMinimum = value;
				foreach(DockZone z in zones)
					z.ApplyMinimum();
			}
		}

		internal Control Container
		{
			get { return container; }
		}

		internal ArrayList Zones
		{
			get { return zones; }
		}
		#endregion

		#region Setup
		/// <summary>
		/// Takes the panes out of the form into zones where their designer placed them.
		/// </summary>
		internal void Attach(Control container, Control inner, ArrayList dockObjects)
		{
			this.container = container;
			this.inner = inner;
			ArrayList ordered = new ArrayList(dockObjects);
			// The control docked first (highest child index) becomes the outermost zone.
			ordered.Sort(new ChildIndexOrder(container));
			updating++;
			try
			{
				foreach(DockObject obj in ordered)
				{
					Control c = obj.Content;
					DockStyle edge = c.Dock;
					if(edge != DockStyle.Left && edge != DockStyle.Right && edge != DockStyle.Top && edge != DockStyle.Bottom)
						edge = DockStyle.Left;
					DockZone zone = new DockZone(this);
					zone.Edge = edge;
					zone.Extent = (edge == DockStyle.Left || edge == DockStyle.Right) ? c.Width : c.Height;
					zone.FloatBounds = new Rectangle(container.PointToScreen(c.Location), c.Size);
					zone.Shown = c.Visible || !container.Visible;
					if(c.Parent != null)
						c.Parent.Controls.Remove(c);
					c.Dock = DockStyle.Fill;
					c.Visible = true;
					zone.Add(obj);
					zones.Add(zone);
				}
				foreach(DockObject obj in dockObjects)
					objects.Add(obj);
				foreach(DockStyle edge in new DockStyle[] { DockStyle.Left, DockStyle.Right, DockStyle.Top, DockStyle.Bottom })
				{
					AutoHideStrip strip = new AutoHideStrip(this, edge);
					strips[edge] = strip;
					container.Controls.Add(strip);
				}
				attached = true;
			}
			finally
			{
				updating--;
			}
			UpdateLayout();
			defaultLayout = LayoutXml();
		}

		private class ChildIndexOrder : IComparer
		{
			private Control container;

			public ChildIndexOrder(Control container)
			{
				this.container = container;
			}

			public int Compare(object x, object y)
			{
				int a = container.Controls.GetChildIndex(((DockObject)x).Content, false);
				int b = container.Controls.GetChildIndex(((DockObject)y).Content, false);
				return b.CompareTo(a);
			}
		}

		/// <summary>
		/// From now on the layout saved is the one the form started with.
		/// </summary>
		internal void SetDefaultAutoPersistent(bool value)
		{
			persistDefault = value;
		}
		#endregion

		#region Show / hide
		public void ShowDockObject(DockObject obj)
		{
			if(obj == null || obj.Shown)
				return;
			obj.Shown = true;
			if(obj.Zone != null)
				obj.Zone.Active = obj;
			UpdateLayout();
			if(DockObjectShown != null)
				DockObjectShown(obj, EventArgs.Empty);
		}

		public void HideDockObject(DockObject obj)
		{
			if(obj == null || !obj.Shown)
				return;
			obj.Shown = false;
			if(slidOut != null && obj.Zone == slidOut && slidOut.ShownCount == 0)
				RemoveShowingAutoHideDockHosts();
			UpdateLayout();
			if(DockObjectHidden != null)
				DockObjectHidden(obj, EventArgs.Empty);
		}

		/// <summary>
		/// Brings a shown pane to the front: an auto-hidden one slides out, a tabbed one gets its tab
		/// selected, a floating one its window activated.
		/// </summary>
		public void BringAutoHideIntoView(DockObject obj)
		{
			if(obj == null || !obj.Shown || obj.Zone == null)
				return;
			DockZone zone = obj.Zone;
			zone.Active = obj;
			if(zone.AutoHide && !zone.Floating)
				SlideOut(zone);
			else if(zone.Floating && zone.FloatForm != null)
				zone.FloatForm.Activate();
		}

		/// <summary>
		/// Slides back an auto-hidden pane that is showing.
		/// </summary>
		public void RemoveShowingAutoHideDockHosts()
		{
			if(slidOut == null)
				return;
			DockZone zone = slidOut;
			slidOut = null;
			zone.Visible = false;
			zone.Dock = DockStyle.None;
			foreach(AutoHideStrip s in strips.Values)
				s.Invalidate();
		}

		internal void SlideOut(DockZone zone)
		{
			if(slidOut == zone)
				return;
			RemoveShowingAutoHideDockHosts();
			AutoHideStrip strip = (AutoHideStrip)strips[zone.Edge];
			if(strip == null)
				return;
			Rectangle area = DockArea();
			Rectangle r;
			int extent = Math.Max(zone.Extent, 60);
			switch(zone.Edge)
			{
				case DockStyle.Left:
					r = new Rectangle(strip.Right, area.Top, extent, area.Height);
					break;
				case DockStyle.Right:
					r = new Rectangle(strip.Left - extent, area.Top, extent, area.Height);
					break;
				case DockStyle.Top:
					r = new Rectangle(area.Left, strip.Bottom, area.Width, extent);
					break;
				default:
					r = new Rectangle(area.Left, strip.Top - extent, area.Width, extent);
					break;
			}
			slidOut = zone;
			zone.Dock = DockStyle.None;
			if(zone.Parent != container)
				container.Controls.Add(zone);
			// Shown before it is sized: some controls do not lay out again when resized hidden.
			zone.Visible = true;
			zone.BringToFront();
			zone.Bounds = r;
			zone.FocusContent();
			strip.Invalidate();
		}

		internal DockZone SlidOutZone
		{
			get { return slidOut; }
		}
		#endregion

		#region Zone actions
		internal void CloseActive(DockZone zone)
		{
			if(zone.Active != null)
				HideDockObject(zone.Active);
		}

		internal void TogglePin(DockZone zone)
		{
			if(zone.Floating)
				return;
			if(slidOut == zone)
				RemoveShowingAutoHideDockHosts();
			zone.AutoHide = !zone.AutoHide;
			UpdateLayout();
		}

		internal void ToggleFloat(DockZone zone)
		{
			if(locked)
				return;
			if(slidOut == zone)
				RemoveShowingAutoHideDockHosts();
			zone.Floating = !zone.Floating;
			zone.AutoHide = false;
			UpdateLayout();
		}

		internal void CloseFloating(DockZone zone)
		{
			foreach(DockObject obj in new ArrayList(zone.Objects))
				HideDockObject(obj);
		}

		internal void RaiseContextMenu(Control source, Point pt)
		{
			if(ContextMenu != null)
				ContextMenu(this, source, pt, EventArgs.Empty);
		}

		internal DockingRenderer RendererInUse
		{
			get { return renderer; }
		}
		#endregion

		#region Layout
		/// <summary>
		/// The part of the container left by the controls docked outside the panes.
		/// </summary>
		internal Rectangle DockArea()
		{
			Rectangle r = container.ClientRectangle;
			foreach(Control c in container.Controls)
			{
				if(!c.Visible || IsManaged(c))
					continue;
				switch(c.Dock)
				{
					case DockStyle.Top: r = Rectangle.FromLTRB(r.Left, Math.Max(r.Top, c.Bottom), r.Right, r.Bottom); break;
					case DockStyle.Bottom: r = Rectangle.FromLTRB(r.Left, r.Top, r.Right, Math.Min(r.Bottom, c.Top)); break;
					case DockStyle.Left: r = Rectangle.FromLTRB(Math.Max(r.Left, c.Right), r.Top, r.Right, r.Bottom); break;
					case DockStyle.Right: r = Rectangle.FromLTRB(r.Left, r.Top, Math.Min(r.Right, c.Left), r.Bottom); break;
				}
			}
			return r;
		}

		private bool IsManaged(Control c)
		{
			if(c == inner || c is AutoHideStrip || c is DockZone)
				return true;
			foreach(DockZone z in zones)
				if(z.Splitter == c)
					return true;
			return false;
		}

		/// <summary>
		/// Places every zone as its state says.
		/// </summary>
		internal void UpdateLayout()
		{
			if(!attached || updating > 0)
				return;
			updating++;
			container.SuspendLayout();
			try
			{
				foreach(DockZone z in new ArrayList(zones))
					if(z.Objects.Count == 0)
						RemoveZone(z);
				foreach(AutoHideStrip s in strips.Values)
					s.Zones.Clear();
				foreach(DockZone z in zones)
				{
					z.RefreshContent();
					bool any = z.ShownCount > 0;
					if(z.Floating)
					{
						z.Splitter.Visible = false;
						if(any)
							z.ShowFloating();
						else
							z.HideFloating();
						continue;
					}
					z.HideFloating();
					if(z.Parent != container)
						container.Controls.Add(z);
					if(z.Splitter.Parent != container)
						container.Controls.Add(z.Splitter);
					if(z.AutoHide)
					{
						z.Splitter.Visible = false;
						if(any)
							((AutoHideStrip)strips[z.Edge]).Zones.Add(z);
						if(z != slidOut || !any)
						{
							if(z == slidOut)
								slidOut = null;
							z.Visible = false;
							z.Dock = DockStyle.None;
						}
						continue;
					}
					z.Dock = z.Edge;
					if(z.Edge == DockStyle.Left || z.Edge == DockStyle.Right)
						z.Width = z.Extent;
					else
						z.Height = z.Extent;
					z.Visible = any;
					z.Splitter.Dock = z.Edge;
					z.Splitter.Visible = any;
					z.Splitter.Enabled = !locked;
					z.ApplyMinimum();
				}
				foreach(AutoHideStrip s in strips.Values)
				{
					s.Visible = s.Zones.Count > 0;
					s.Invalidate();
				}
				Reorder();
			}
			finally
			{
				container.ResumeLayout(true);
				updating--;
			}
		}

		/// <summary>
		/// Orders the managed controls so that docking lays them out from the outermost zone in:
		/// the auto-hide strips, then each zone before its splitter, the centre control last.
		/// </summary>
		private void Reorder()
		{
			ArrayList order = new ArrayList();
			if(slidOut != null && slidOut.Parent == container)
				order.Add(slidOut);
			if(inner != null && inner.Parent == container)
				order.Add(inner);
			for(int i = zones.Count - 1; i >= 0; i--)
			{
				DockZone z = (DockZone)zones[i];
				if(z.Floating || z == slidOut || z.Parent != container)
					continue;
				order.Add(z.Splitter);
				order.Add(z);
			}
			foreach(DockStyle edge in new DockStyle[] { DockStyle.Bottom, DockStyle.Top, DockStyle.Right, DockStyle.Left })
				order.Add(strips[edge]);
			for(int i = 0; i < order.Count; i++)
				container.Controls.SetChildIndex((Control)order[i], i);
		}

		private void RemoveZone(DockZone z)
		{
			zones.Remove(z);
			if(slidOut == z)
				slidOut = null;
			z.HideFloating();
			if(z.Splitter.Parent != null)
				z.Splitter.Parent.Controls.Remove(z.Splitter);
			if(z.Parent != null)
				z.Parent.Controls.Remove(z);
			z.DisposeZone();
		}
		#endregion

		#region Dragging
		internal enum DropKind
		{
			None,
			Outer,
			Inner,
			Join,
			Float
		}

		internal struct DropTarget
		{
			public DropKind Kind;
			public DockStyle Edge;
			public DockZone Zone;
			public Rectangle Preview;
		}

		/// <summary>
		/// Where a pane dragged by its caption lands when released at a screen point.
		/// </summary>
		internal DropTarget FindDrop(DockZone dragged, Point screen, Size floatSize)
		{
			DropTarget t = new DropTarget();
			Rectangle area = container.RectangleToScreen(DockArea());
			foreach(DockZone z in zones)
			{
				if(z == dragged && z.Objects.Count < 2 || !z.Visible || z.ShownCount == 0)
					continue;
				Rectangle caption = z.CaptionScreenBounds;
				if(caption.Contains(screen) && z.TabbedMode && dragged.Active != null && dragged.Active.TabbedMode)
				{
					if(z == dragged)
						break;
					t.Kind = DropKind.Join;
					t.Zone = z;
					t.Preview = z.RectangleToScreen(z.ClientRectangle);
					return t;
				}
			}
			if(area.Contains(screen))
			{
				DockStyle edge = NearEdge(area, screen);
				if(edge != DockStyle.None)
				{
					t.Kind = DropKind.Outer;
					t.Edge = edge;
					t.Preview = EdgeRect(area, edge, dragged.Extent);
					return t;
				}
				Rectangle innerRect = InnerScreenRect();
				if(innerRect.Contains(screen))
				{
					edge = NearEdge(innerRect, screen);
					if(edge != DockStyle.None)
					{
						t.Kind = DropKind.Inner;
						t.Edge = edge;
						t.Preview = EdgeRect(innerRect, edge, dragged.Extent);
						return t;
					}
				}
			}
			t.Kind = DropKind.Float;
			t.Preview = new Rectangle(screen.X - 20, screen.Y - 8, floatSize.Width, floatSize.Height);
			return t;
		}

		private Rectangle InnerScreenRect()
		{
			if(inner != null && inner.Visible)
				return inner.RectangleToScreen(inner.ClientRectangle);
			Rectangle r = DockArea();
			foreach(DockZone z in zones)
			{
				if(z.Parent != container || !z.Visible || z.Dock == DockStyle.None)
					continue;
				switch(z.Dock)
				{
					case DockStyle.Left: r = Rectangle.FromLTRB(Math.Max(r.Left, z.Right), r.Top, r.Right, r.Bottom); break;
					case DockStyle.Right: r = Rectangle.FromLTRB(r.Left, r.Top, Math.Min(r.Right, z.Left), r.Bottom); break;
					case DockStyle.Top: r = Rectangle.FromLTRB(r.Left, Math.Max(r.Top, z.Bottom), r.Right, r.Bottom); break;
					case DockStyle.Bottom: r = Rectangle.FromLTRB(r.Left, r.Top, r.Right, Math.Min(r.Bottom, z.Top)); break;
				}
			}
			return container.RectangleToScreen(r);
		}

		private static DockStyle NearEdge(Rectangle r, Point p)
		{
			int left = p.X - r.Left;
			int right = r.Right - p.X;
			int top = p.Y - r.Top;
			int bottom = r.Bottom - p.Y;
			int min = Math.Min(Math.Min(left, right), Math.Min(top, bottom));
			if(min > EdgeSnap)
				return DockStyle.None;
			if(min == left) return DockStyle.Left;
			if(min == right) return DockStyle.Right;
			if(min == top) return DockStyle.Top;
			return DockStyle.Bottom;
		}

		private static Rectangle EdgeRect(Rectangle r, DockStyle edge, int extent)
		{
			extent = Math.Max(40, Math.Min(extent, (edge == DockStyle.Left || edge == DockStyle.Right) ? r.Width / 2 : r.Height / 2));
			switch(edge)
			{
				case DockStyle.Left: return new Rectangle(r.Left, r.Top, extent, r.Height);
				case DockStyle.Right: return new Rectangle(r.Right - extent, r.Top, extent, r.Height);
				case DockStyle.Top: return new Rectangle(r.Left, r.Top, r.Width, extent);
				default: return new Rectangle(r.Left, r.Bottom - extent, r.Width, extent);
			}
		}

		/// <summary>
		/// Moves the active pane of the dragged zone (the whole zone when it has one pane) to the
		/// drop target.
		/// </summary>
		internal void Drop(DockZone dragged, DropTarget t)
		{
			if(t.Kind == DropKind.None || locked)
				return;
			if(slidOut == dragged)
				RemoveShowingAutoHideDockHosts();
			DockZone zone = dragged;
			if(dragged.Objects.Count > 1 && dragged.Active != null)
			{
				DockObject obj = dragged.Active;
				dragged.Remove(obj);
				zone = new DockZone(this);
				zone.Edge = dragged.Edge;
				zone.Extent = dragged.Extent;
				zone.FloatBounds = dragged.FloatBounds;
				zone.Add(obj);
				zones.Insert(zones.IndexOf(dragged) + 1, zone);
			}
			switch(t.Kind)
			{
				case DropKind.Join:
					foreach(DockObject obj in new ArrayList(zone.Objects))
					{
						zone.Remove(obj);
						t.Zone.Add(obj);
						t.Zone.Active = obj;
					}
					break;
				case DropKind.Outer:
				case DropKind.Inner:
					zone.Floating = false;
					zone.AutoHide = false;
					if(zone.Edge != t.Edge)
						zone.Extent = (t.Edge == DockStyle.Left || t.Edge == DockStyle.Right) ? t.Preview.Width : t.Preview.Height;
					zone.Edge = t.Edge;
					zones.Remove(zone);
					if(t.Kind == DropKind.Outer)
						zones.Insert(0, zone);
					else
						zones.Add(zone);
					break;
				case DropKind.Float:
					zone.Floating = true;
					zone.AutoHide = false;
					zone.FloatBounds = t.Preview;
					break;
			}
			UpdateLayout();
		}
		#endregion

		#region Save / load
		private string LayoutXml()
		{
			StringWriter sw = new StringWriter();
			XmlTextWriter w = new XmlTextWriter(sw);
			w.Formatting = Formatting.Indented;
			w.WriteStartElement("DockingLayout");
			foreach(DockZone z in zones)
			{
				w.WriteStartElement("Zone");
				w.WriteAttributeString("Edge", z.Edge.ToString());
				w.WriteAttributeString("Extent", z.Extent.ToString());
				w.WriteAttributeString("AutoHide", z.AutoHide ? "1" : "0");
				w.WriteAttributeString("Floating", z.Floating ? "1" : "0");
				Rectangle f = z.FloatBounds;
				w.WriteAttributeString("Float", f.X + "," + f.Y + "," + f.Width + "," + f.Height);
				foreach(DockObject obj in z.Objects)
				{
					w.WriteStartElement("Pane");
					w.WriteAttributeString("Title", obj.Title);
					w.WriteAttributeString("Visible", obj.Shown ? "1" : "0");
					if(obj == z.Active)
						w.WriteAttributeString("Active", "1");
					w.WriteEndElement();
				}
				w.WriteEndElement();
			}
			w.WriteEndElement();
			w.Flush();
			return sw.ToString();
		}

		/// <summary>
		/// Writes the layout (zones, their edge, size and panes) as XML in the given encoding; the
		/// stream stays open.
		/// </summary>
		public void SaveLayoutToStream(Stream stream, Encoding encoding)
		{
			string xml = persistDefault && defaultLayout != null ? defaultLayout : LayoutXml();
			byte[] bytes = encoding.GetBytes(xml);
			byte[] preamble = encoding.GetPreamble();
			stream.Write(preamble, 0, preamble.Length);
			stream.Write(bytes, 0, bytes.Length);
			stream.Flush();
		}

		/// <summary>
		/// Restores a layout written by SaveLayoutToStream. Panes it does not name stay where they
		/// are; names it has that are not panes are skipped.
		/// </summary>
		public void LoadLayoutFromStream(Stream stream)
		{
			if(stream == null)
				throw new ArgumentNullException("stream");
			XmlDocument doc = new XmlDocument();
			doc.Load(stream);
			if(!attached)
				return;
			RemoveShowingAutoHideDockHosts();
			ArrayList loaded = new ArrayList();
			foreach(XmlElement ze in doc.DocumentElement.SelectNodes("Zone"))
			{
				DockZone zone = new DockZone(this);
				zone.Edge = (DockStyle)Enum.Parse(typeof(DockStyle), ze.GetAttribute("Edge"));
				zone.Extent = Int32.Parse(ze.GetAttribute("Extent"));
				zone.AutoHide = ze.GetAttribute("AutoHide") == "1";
				zone.Floating = ze.GetAttribute("Floating") == "1";
				string[] f = ze.GetAttribute("Float").Split(',');
				if(f.Length == 4)
					zone.FloatBounds = new Rectangle(Int32.Parse(f[0]), Int32.Parse(f[1]), Int32.Parse(f[2]), Int32.Parse(f[3]));
				DockObject active = null;
				foreach(XmlElement pe in ze.SelectNodes("Pane"))
				{
					DockObject obj = objects[pe.GetAttribute("Title")];
					if(obj == null || loaded.Contains(obj))
						continue;
					loaded.Add(obj);
					if(obj.Zone != null)
						obj.Zone.Remove(obj);
					obj.Shown = pe.GetAttribute("Visible") != "0";
					zone.Add(obj);
					if(pe.GetAttribute("Active") == "1")
						active = obj;
				}
				if(zone.Objects.Count == 0)
				{
					zone.DisposeZone();
					continue;
				}
				if(active != null)
					zone.Active = active;
				zones.Insert(Math.Min(zones.Count, IndexAfterLoaded(loaded, zone)), zone);
			}
			UpdateLayout();
		}

		private int IndexAfterLoaded(ArrayList loaded, DockZone zone)
		{
			// Loaded zones come first, in file order; the zones of panes the file does not name
			// stay after them.
			int index = 0;
			foreach(DockZone z in zones)
			{
				bool fromFile = false;
				foreach(DockObject obj in z.Objects)
					if(loaded.Contains(obj))
						fromFile = true;
				if(!fromFile)
					break;
				index++;
			}
			return index;
		}
		#endregion
	}
	#endregion
}
