// Part of the NETXP replacement (stubs/NETXP): stands in for NETXP.Controls.Bars.CommandBarManager
// (the bars of a form: their docks, renderer, shortcuts and saved layout) and CommandBarDock (an
// edge of the form that stacks bars in rows).
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace NETXP.Controls.Bars
{
	#region CommandBarDock
	/// <summary>
	/// An edge of the form holding command bars in rows (RowNumber), each row's bars in Position
	/// order; it takes the height (or, at a side, the width) its rows need.
	/// </summary>
	public class CommandBarDock : Control
	{
		private CommandBarManager manager;
		private bool inLayout;

		public CommandBarDock()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw, true);
			this.TabStop = false;
			// A dock is at the top unless set otherwise.
			this.Dock = DockStyle.Top;
		}

		[DefaultValue(DockStyle.Top)]
		public override DockStyle Dock
		{
			get { return base.Dock; }
			set { base.Dock = value; }
		}

		public CommandBarManager Manager
		{
			get { return manager; }
			set { manager = value; }
		}

		internal bool IsVertical
		{
			get { return Dock == DockStyle.Left || Dock == DockStyle.Right; }
		}

		/// <summary>
		/// The bars in this dock.
		/// </summary>
		internal ArrayList Bars
		{
			get
			{
				ArrayList list = new ArrayList();
				foreach(Control c in Controls)
					if(c is CommandBar)
						list.Add(c);
				return list;
			}
		}

		private class BarOrder : IComparer
		{
			public int Compare(object x, object y)
			{
				CommandBar a = (CommandBar)x;
				CommandBar b = (CommandBar)y;
				if(a.RowNumber != b.RowNumber)
					return a.RowNumber.CompareTo(b.RowNumber);
				return a.Position.CompareTo(b.Position);
			}
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			CommandBar bar = e.Control as CommandBar;
			if(bar != null)
			{
				bar.Vertical = IsVertical;
				if(manager != null && manager.Renderer != null)
					bar.Renderer = manager.Renderer;
			}
			PerformLayout();
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			base.OnControlRemoved(e);
			PerformLayout();
		}

		protected override void OnDockChanged(EventArgs e)
		{
			base.OnDockChanged(e);
			foreach(CommandBar bar in Bars)
				bar.Vertical = IsVertical;
			PerformLayout();
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			if(inLayout)
				return;
			inLayout = true;
			try
			{
				ArrayList bars = Bars;
				bars.Sort(new BarOrder());
				bool vertical = IsVertical;
				int length = vertical ? Height : Width;
				int offset = 0;		// across the rows
				int along = 0;		// along the current row
				int rowSize = 0;
				int row = int.MinValue;
				foreach(CommandBar bar in bars)
				{
					if(!bar.Shown)
						continue;
					Size need = bar.NeededSize;
					int barAlong = vertical ? need.Height : need.Width;
					int barAcross = vertical ? need.Width : need.Height;
					if(bar.RowNumber != row || bar.FullRow || along + barAlong > length && along > 0)
					{
						offset += rowSize;
						along = 0;
						rowSize = 0;
						row = bar.RowNumber;
					}
					if(bar.FullRow || along + barAlong > length)
						barAlong = Math.Max(length - along, 0);
					if(vertical)
						bar.Bounds = new Rectangle(offset, along, barAcross, barAlong);
					else
						bar.Bounds = new Rectangle(along, offset, barAlong, barAcross);
					along += barAlong;
					rowSize = Math.Max(rowSize, barAcross);
					if(bar.FullRow)
					{
						offset += rowSize;
						along = 0;
						rowSize = 0;
						row = int.MinValue;
					}
				}
				offset += rowSize;
				if(vertical)
				{
					if(Width != offset)
						Width = offset;
				}
				else
				{
					if(Height != offset)
						Height = offset;
				}
			}
			finally
			{
				inLayout = false;
			}
		}

		/// <summary>
		/// The dock shows the bar-area colours of its manager's renderer.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			CommandBarRenderer r = manager != null ? manager.Renderer : null;
			ProfessionalColorTable colors = r != null && r.ToolStripRenderer is ToolStripProfessionalRenderer
				? ((ToolStripProfessionalRenderer)r.ToolStripRenderer).ColorTable : null;
			if(colors == null || Width <= 0 || Height <= 0)
			{
				base.OnPaintBackground(e);
				return;
			}
			using(System.Drawing.Drawing2D.LinearGradientBrush b = new System.Drawing.Drawing2D.LinearGradientBrush(ClientRectangle, colors.ToolStripPanelGradientBegin, colors.ToolStripPanelGradientEnd, IsVertical ? 90f : 0f))
				e.Graphics.FillRectangle(b, ClientRectangle);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			if(!inLayout)
				PerformLayout();
		}
	}
	#endregion

	#region CommandBarManager
	/// <summary>
	/// Ties the bars of a form together: the four docks, the renderer every bar and context menu
	/// uses, the keyboard shortcuts of all commands on the bars, and the saved layout.
	/// </summary>
	public class CommandBarManager : Component
	{
		private Form form;
		private CommandBarDock topDock, bottomDock, leftDock, rightDock;
		private CommandBarRenderer renderer = new CommandBarRenderers.Office2003();

		public CommandBarManager()
		{
		}

		public CommandBarManager(IContainer container)
		{
			container.Add(this);
		}

		#region Properties
		/// <summary>
		/// The form whose keys run the commands' shortcuts.
		/// </summary>
		public Form Form
		{
			get { return form; }
			set
			{
				if(form != null)
					form.KeyDown -= new KeyEventHandler(Form_KeyDown);
				form = value;
				if(form != null)
				{
					form.KeyPreview = true;
					form.KeyDown += new KeyEventHandler(Form_KeyDown);
				}
			}
		}

		public CommandBarDock TopDock
		{
			get { return topDock; }
			set { topDock = SetDock(value); }
		}

		public CommandBarDock BottomDock
		{
			get { return bottomDock; }
			set { bottomDock = SetDock(value); }
		}

		public CommandBarDock LeftDock
		{
			get { return leftDock; }
			set { leftDock = SetDock(value); }
		}

		public CommandBarDock RightDock
		{
			get { return rightDock; }
			set { rightDock = SetDock(value); }
		}

		private CommandBarDock SetDock(CommandBarDock dock)
		{
			if(dock != null)
				dock.Manager = this;
			return dock;
		}

		/// <summary>
		/// The look of the bars; setting it (even to the same renderer) redraws them all.
		/// </summary>
		public CommandBarRenderer Renderer
		{
			get { return renderer; }
			set
			{
				renderer = value;
				foreach(CommandBar bar in GetCommandBars())
					bar.Renderer = renderer;
				foreach(CommandBarDock dock in Docks)
					if(dock != null)
						dock.Invalidate();
			}
		}
		#endregion

		/// <summary>
		/// All the bars in the four docks.
		/// </summary>
		public IEnumerable GetCommandBars()
		{
			ArrayList list = new ArrayList();
			foreach(CommandBarDock dock in Docks)
				if(dock != null)
					list.AddRange(dock.Bars);
			return list;
		}

		private CommandBarDock[] Docks
		{
			get { return new CommandBarDock[] { topDock, bottomDock, leftDock, rightDock }; }
		}

		#region Shortcuts
		private void Form_KeyDown(object sender, KeyEventArgs e)
		{
			if(e.Handled || e.KeyCode == Keys.ControlKey || e.KeyCode == Keys.ShiftKey || e.KeyCode == Keys.Menu)
				return;
			Keys key = e.KeyData;
			if(IsEditKeyForTextBox(key))
				return;
			foreach(CommandBar bar in GetCommandBars())
			{
				CommandBarButtonItem item = bar.FindShortcut(key);
				if(item != null)
				{
					e.Handled = true;
					e.SuppressKeyPress = true;
					item.PerformClick();
					return;
				}
			}
		}

		/// <summary>
		/// The editing keys (cut, copy, paste, undo, select all, delete) belong to a text box that
		/// has the focus.
		/// </summary>
		private bool IsEditKeyForTextBox(Keys key)
		{
			if(key != (Keys.Control | Keys.C) && key != (Keys.Control | Keys.X) && key != (Keys.Control | Keys.V)
				&& key != (Keys.Control | Keys.Z) && key != (Keys.Control | Keys.A) && key != Keys.Delete
				&& key != (Keys.Control | Keys.Insert) && key != (Keys.Shift | Keys.Insert) && key != (Keys.Shift | Keys.Delete))
				return false;
			Control focused = form;
			while(focused is ContainerControl && ((ContainerControl)focused).ActiveControl != null)
				focused = ((ContainerControl)focused).ActiveControl;
			if(form != null && form.ActiveMdiChild != null)
			{
				focused = form.ActiveMdiChild;
				while(focused is ContainerControl && ((ContainerControl)focused).ActiveControl != null)
					focused = ((ContainerControl)focused).ActiveControl;
			}
			TextBoxBase box = focused as TextBoxBase;
			if(box == null && focused is ComboBox)
				return ((ComboBox)focused).DropDownStyle != ComboBoxStyle.DropDownList;
			return box != null && !box.ReadOnly;
		}
		#endregion

		#region Layout
		/// <summary>
		/// Writes where each bar is (dock, row, position) and whether it is shown, as XML.
		/// </summary>
		public void SaveLayout(Stream stream, bool closeStream)
		{
			XmlTextWriter w = new XmlTextWriter(stream, System.Text.Encoding.UTF8);
			w.Formatting = Formatting.Indented;
			w.WriteStartDocument();
			w.WriteStartElement("CommandBars");
			foreach(CommandBar bar in GetCommandBars())
			{
				w.WriteStartElement("Bar");
				w.WriteAttributeString("ID", bar.ID.ToString());
				w.WriteAttributeString("Name", bar.Name);
				w.WriteAttributeString("Dock", DockName(bar.Parent as CommandBarDock));
				w.WriteAttributeString("Row", bar.RowNumber.ToString());
				w.WriteAttributeString("Position", bar.Position.ToString());
				w.WriteAttributeString("Visible", bar.Shown ? "1" : "0");
				w.WriteEndElement();
			}
			w.WriteEndElement();
			w.WriteEndDocument();
			w.Flush();
			if(closeStream)
				stream.Close();
		}

		/// <summary>
		/// Puts the bars back where SaveLayout found them. Bars are matched by ID, else by name.
		/// </summary>
		public void LoadLayout(Stream stream, bool closeStream)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(stream);
			if(closeStream)
				stream.Close();
			ArrayList bars = new ArrayList();
			foreach(CommandBar bar in GetCommandBars())
				bars.Add(bar);
			foreach(XmlElement el in doc.DocumentElement.SelectNodes("Bar"))
			{
				CommandBar bar = FindBar(bars, el.GetAttribute("ID"), el.GetAttribute("Name"));
				if(bar == null)
					continue;
				CommandBarDock dock = DockByName(el.GetAttribute("Dock"));
				bar.RowNumber = Int32.Parse(el.GetAttribute("Row"));
				bar.Position = Int32.Parse(el.GetAttribute("Position"));
				if(dock != null && bar.Parent != dock)
				{
					bar.Parent.Controls.Remove(bar);
					dock.Controls.Add(bar);
				}
				bar.Visible = el.GetAttribute("Visible") != "0";
			}
		}

		private static CommandBar FindBar(ArrayList bars, string id, string name)
		{
			foreach(CommandBar bar in bars)
				if(bar.ID != 0 && bar.ID.ToString() == id)
					return bar;
			foreach(CommandBar bar in bars)
				if(bar.Name != null && bar.Name.Length > 0 && bar.Name == name)
					return bar;
			return null;
		}

		private string DockName(CommandBarDock dock)
		{
			if(dock == bottomDock) return "Bottom";
			if(dock == leftDock) return "Left";
			if(dock == rightDock) return "Right";
			return "Top";
		}

		private CommandBarDock DockByName(string name)
		{
			switch(name)
			{
				case "Bottom": return bottomDock;
				case "Left": return leftDock;
				case "Right": return rightDock;
				default: return topDock;
			}
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if(disposing)
				this.Form = null;
			base.Dispose(disposing);
		}
	}
	#endregion
}
