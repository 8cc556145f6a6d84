// Part of the NETXP replacement (stubs/NETXP): stands in for NETXP.Controls.Bars.CommandContextMenu,
// a context menu of commands shown through a ContextMenuStrip.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NETXP.Controls.Bars
{
	/// <summary>
	/// A context menu of command items; each Show builds the menu from the current Items.
	/// </summary>
	public class CommandContextMenu : Component
	{
		private CommandBarItemCollection items = new CommandBarItemCollection();
		private CommandBarRenderer renderer;
		private ContextMenuStrip menu;

		public CommandContextMenu()
		{
		}

		public CommandContextMenu(IContainer container)
		{
			container.Add(this);
		}

		public CommandBarItemCollection Items
		{
			get { return items; }
		}

		public CommandBarRenderer Renderer
		{
			get { return renderer; }
			set { renderer = value; }
		}

		/// <summary>
		/// Shows the menu at a point of a control.
		/// </summary>
		public void Show(Control control, Point point)
		{
			// The menu shown last is released only now: its items' Click runs after it closes.
			ReleaseMenu();
			menu = new ContextMenuStrip();
			menu.ShowItemToolTips = false;
			if(renderer != null)
				menu.Renderer = renderer.ToolStripRenderer;
			foreach(CommandBarItem item in items)
				menu.Items.Add(item.CreateView(ItemPlace.Menu));
			menu.Closed += new ToolStripDropDownClosedEventHandler(Menu_Closed);
			menu.Show(control, point);
		}

		private void Menu_Closed(object sender, ToolStripDropDownClosedEventArgs e)
		{
			// Released once the click that closed it has run.
			ContextMenuStrip closed = (ContextMenuStrip)sender;
			if(closed.IsHandleCreated)
				closed.BeginInvoke(new MethodInvoker(delegate { if(closed == menu) ReleaseMenu(); }));
		}

		private void ReleaseMenu()
		{
			if(menu == null)
				return;
			menu.Closed -= new ToolStripDropDownClosedEventHandler(Menu_Closed);
			ArrayList old = new ArrayList(menu.Items);
			menu.Items.Clear();
			foreach(ToolStripItem view in old)
			{
				CommandBarItem item = view.Tag as CommandBarItem;
				if(item != null)
					item.ReleaseView(view);
				else
					view.Dispose();
			}
			menu.Dispose();
			menu = null;
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
				ReleaseMenu();
			base.Dispose(disposing);
		}
	}
}
