// Part of the NETXP replacement (stubs/NETXP): stands in for NETXP.Controls.Bars.CommandBar (a
// menu bar or toolbar, shown through a MenuStrip or ToolStrip) and its Margins.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NETXP.Controls.Bars
{
	/// <summary>
	/// Menu styles draw the bar as a menu bar; Default is a toolbar.
	/// </summary>
	public enum CommandBarStyle
	{
		Menu = 0,
		MenuHorizontal = 1,
		Menus = 2,
		Default = 3
	}

	/// <summary>
	/// The space between a bar's edge and its items.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Margins
	{
		private int left, top, right, bottom;
		internal event EventHandler Changed;

		public int Left { get { return left; } set { left = value; OnChanged(); } }
		public int Top { get { return top; } set { top = value; OnChanged(); } }
		public int Right { get { return right; } set { right = value; OnChanged(); } }
		public int Bottom { get { return bottom; } set { bottom = value; OnChanged(); } }

		private void OnChanged()
		{
			if(Changed != null)
				Changed(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// A menu bar or toolbar in a CommandBarDock. Its Items are commands; the bar shows them
	/// through a ToolStrip that is rebuilt when the items change (not between BeginInit and EndInit).
	/// </summary>
	public class CommandBar : Control, ISupportInitialize
	{
		private CommandBarItemCollection items = new CommandBarItemCollection();
		private Margins margins = new Margins();
		private CommandBarStyle style = CommandBarStyle.Default;
		private ToolStrip strip;
		private CommandBarRenderer renderer;
		private Form mdiContainer;
		private int initCount;
		private bool dirty;
		private int id;
		private string customizeText = String.Empty;
		private bool enableCustomize = true;
		private int rowNumber;
		private int position;
		private bool allowClose = true;
		private bool fullRow;
		private bool showGripper = true;
		private bool menuEnabled = true;
		private bool allowTearOff = true;
		private bool vertical;
		private bool shown = true;

		public CommandBar()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.TabStop = false;
			items.Changed += new EventHandler(Items_Changed);
			margins.Changed += new EventHandler(Margins_Changed);
			CreateStrip();
		}

		protected override Size DefaultSize
		{
			get { return new Size(100, 25); }
		}

		#region Properties
		public CommandBarItemCollection Items
		{
			get { return items; }
		}

		public Margins Margins
		{
			get { return margins; }
		}

		public CommandBarStyle Style
		{
			get { return style; }
			set
			{
				if(style == value)
					return;
				bool wasMenu = IsMenu;
				style = value;
				if(wasMenu != IsMenu)
					CreateStrip();
			}
		}

		internal bool IsMenu
		{
			get { return style != CommandBarStyle.Default; }
		}

		public int ID
		{
			get { return id; }
			set { id = value; }
		}

		public string CustomizeText
		{
			get { return customizeText; }
			set { customizeText = value; }
		}

		public bool EnableCustomize
		{
			get { return enableCustomize; }
			set { enableCustomize = value; }
		}

		/// <summary>
		/// The row of the dock the bar sits in.
		/// </summary>
		public int RowNumber
		{
			get { return rowNumber; }
			set { rowNumber = value; RelayoutDock(); }
		}

		/// <summary>
		/// The order of the bar within its row.
		/// </summary>
		public int Position
		{
			get { return position; }
			set { position = value; RelayoutDock(); }
		}

		public bool AllowClose
		{
			get { return allowClose; }
			set { allowClose = value; }
		}

		/// <summary>
		/// The bar takes its whole row.
		/// </summary>
		public bool FullRow
		{
			get { return fullRow; }
			set { fullRow = value; RelayoutDock(); }
		}

		public bool ShowGripper
		{
			get { return showGripper; }
			set
			{
				showGripper = value;
				strip.GripStyle = value ? ToolStripGripStyle.Visible : ToolStripGripStyle.Hidden;
				UpdateSize();
			}
		}

		/// <summary>
		/// While false, the bar's shortcuts do not run.
		/// </summary>
		public bool MenuEnabled
		{
			get { return menuEnabled; }
			set { menuEnabled = value; }
		}

		public bool AllowTearOff
		{
			get { return allowTearOff; }
			set { allowTearOff = value; }
		}

		public CommandBarRenderer Renderer
		{
			get { return renderer; }
			set
			{
				renderer = value;
				if(renderer != null)
					strip.Renderer = renderer.ToolStripRenderer;
				else
					strip.RenderMode = ToolStripRenderMode.ManagerRenderMode;
				strip.Invalidate();
			}
		}

		/// <summary>
		/// The MDI parent whose children's menus merge into this menu bar.
		/// </summary>
		public Form MdiContainer
		{
			get { return mdiContainer; }
			set
			{
				mdiContainer = value;
				if(mdiContainer != null && strip is MenuStrip)
					mdiContainer.MainMenuStrip = (MenuStrip)strip;
			}
		}

		internal CommandBarManager Manager
		{
			get
			{
				CommandBarDock dock = Parent as CommandBarDock;
				return dock != null ? dock.Manager : null;
			}
		}
		#endregion

		#region Show / hide
		public void HideBar()
		{
			this.Visible = false;
		}

		public void ShowBar()
		{
			this.Visible = true;
		}

		/// <summary>
		/// Whether the bar itself is shown, whatever its form is.
		/// </summary>
		internal bool Shown
		{
			get { return shown; }
		}

		protected override void SetVisibleCore(bool value)
		{
			shown = value;
			base.SetVisibleCore(value);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			RelayoutDock();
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
			if(initCount == 0 && dirty)
				Rebuild();
		}
		#endregion

		#region Strip
		private void CreateStrip()
		{
			ToolStrip old = strip;
			if(old != null)
			{
				ClearStrip(old);
				Controls.Remove(old);
				old.Dispose();
			}
			strip = IsMenu ? new MenuStrip() : new ToolStrip();
			strip.Dock = DockStyle.Fill;
			strip.AutoSize = false;
			strip.CanOverflow = !IsMenu;
			strip.GripStyle = showGripper ? ToolStripGripStyle.Visible : ToolStripGripStyle.Hidden;
			strip.ShowItemToolTips = !IsMenu;
			strip.Stretch = true;
			if(vertical)
				strip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
			if(renderer != null)
				strip.Renderer = renderer.ToolStripRenderer;
			strip.MouseUp += new MouseEventHandler(Strip_MouseUp);
			Controls.Add(strip);
			if(mdiContainer != null && strip is MenuStrip)
				mdiContainer.MainMenuStrip = (MenuStrip)strip;
			Rebuild();
		}

		private static void ClearStrip(ToolStrip s)
		{
			ArrayList old = new ArrayList(s.Items);
			s.Items.Clear();
			foreach(ToolStripItem view in old)
			{
				CommandBarItem item = view.Tag as CommandBarItem;
				if(item != null)
					item.ReleaseView(view);
				else
					view.Dispose();
			}
		}

		private void Items_Changed(object sender, EventArgs e)
		{
			Rebuild();
		}

		/// <summary>
		/// Shows the items anew.
		/// </summary>
		internal void Rebuild()
		{
			if(initCount > 0)
			{
				dirty = true;
				return;
			}
			dirty = false;
			strip.SuspendLayout();
			ClearStrip(strip);
			ItemPlace place = IsMenu ? ItemPlace.MenuBar : ItemPlace.ToolBar;
			foreach(CommandBarItem item in items)
				strip.Items.Add(item.CreateView(place));
			strip.ResumeLayout(true);
			UpdateSize();
		}

		private void Margins_Changed(object sender, EventArgs e)
		{
			this.Padding = new Padding(margins.Left, margins.Top, margins.Right, margins.Bottom);
			UpdateSize();
		}

		/// <summary>
		/// Lays the bar out horizontally or, in a side dock, vertically.
		/// </summary>
		internal bool Vertical
		{
			get { return vertical; }
			set
			{
				if(vertical == value)
					return;
				vertical = value;
				strip.LayoutStyle = value ? ToolStripLayoutStyle.VerticalStackWithOverflow : ToolStripLayoutStyle.HorizontalStackWithOverflow;
				UpdateSize();
			}
		}

		/// <summary>
		/// The size the bar needs to show all its items.
		/// </summary>
		internal Size NeededSize
		{
			get
			{
				int w = Padding.Horizontal;
				int h = Padding.Vertical;
				int across = 0;
				int along = 0;
				foreach(ToolStripItem view in strip.Items)
				{
					if(!view.Available)
						continue;
					Size s = view.GetPreferredSize(Size.Empty);
					s.Width += view.Margin.Horizontal;
					s.Height += view.Margin.Vertical;
					if(vertical)
					{
						along += s.Height;
						across = Math.Max(across, s.Width);
					}
					else
					{
						along += s.Width;
						across = Math.Max(across, s.Height);
					}
				}
				across = Math.Max(across, 22) + strip.Padding.Vertical + 2;
				along += strip.Padding.Horizontal + 6;
				if(strip.GripStyle == ToolStripGripStyle.Visible)
					along += 8;
				if(vertical)
					return new Size(w + across, h + along);
				return new Size(w + along, h + across);
			}
		}

		private void UpdateSize()
		{
			RelayoutDock();
		}

		private void RelayoutDock()
		{
			if(Parent is CommandBarDock)
				((CommandBarDock)Parent).PerformLayout();
		}

		private void Strip_MouseUp(object sender, MouseEventArgs e)
		{
			if(strip.GetItemAt(e.X, e.Y) != null)
				return;
			OnMouseUp(new MouseEventArgs(e.Button, e.Clicks, e.X + strip.Left, e.Y + strip.Top, e.Delta));
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			CommandBarManager m = Manager;
			if(m != null && m.Renderer != null && renderer == null)
				this.Renderer = m.Renderer;
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			Form form = FindForm();
			if(strip is MenuStrip && form != null && form.MainMenuStrip == null)
				form.MainMenuStrip = (MenuStrip)strip;
		}
		#endregion

		internal CommandBarButtonItem FindShortcut(Keys key)
		{
			if(!menuEnabled || !shown)
				return null;
			return items.FindShortcut(key);
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && strip != null)
				ClearStrip(strip);
			base.Dispose(disposing);
		}
	}
}
