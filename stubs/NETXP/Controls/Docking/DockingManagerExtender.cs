// Part of the NETXP replacement (stubs/NETXP): stands in for
// NETXP.Controls.Docking.DockingManagerExtender, the designer component that marks a form's controls
// as dockable panes (title, icon, minimum size...) and hands them to a DockingManager when the form
// loads.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NETXP.Controls.Docking
{
	/// <summary>
	/// Turns the controls with AllowDocking into panes of its DockingManager when ContainerControl
	/// loads (then raises Loaded); raises Closed when that form has closed.
	/// </summary>
	public class DockingManagerExtender : Component
	{
		private DockingManager manager = new DockingManager();
		private Form containerControl;
		private Control innerControl;
		private Control outerControl;
		private Hashtable settings = new Hashtable();
		private ArrayList order = new ArrayList();

		public event EventHandler Loaded;
		public event EventHandler Closed;

		public DockingManagerExtender()
		{
		}

		public DockingManagerExtender(IContainer container)
		{
			if(container != null)
				container.Add(this);
		}

		/// <summary>
		/// What the designer set for one control.
		/// </summary>
		private class Settings
		{
			public string Title;
			public string FullTitle;
			public bool AllowDocking;
			public Image Icon;
			public int MinimumSize;
			public bool TabbedMode = true;
		}

		private Settings For(Control c)
		{
			Settings s = (Settings)settings[c];
			if(s == null)
			{
				s = new Settings();
				settings[c] = s;
				order.Add(c);
			}
			return s;
		}

		#region Properties
		public DockingManager DockingManager
		{
			get { return manager; }
		}

		/// <summary>
		/// The form the panes dock in.
		/// </summary>
		public Form ContainerControl
		{
			get { return containerControl; }
			set
			{
				if(containerControl != null)
				{
					containerControl.Load -= new EventHandler(Container_Load);
					containerControl.Closed -= new EventHandler(Container_Closed);
				}
				containerControl = value;
				if(containerControl != null)
				{
					containerControl.Load += new EventHandler(Container_Load);
					containerControl.Closed += new EventHandler(Container_Closed);
				}
			}
		}

		/// <summary>
		/// The control that fills what the panes leave.
		/// </summary>
		public Control InnerControl
		{
			get { return innerControl; }
			set { innerControl = value; }
		}

		/// <summary>
		/// The last of the controls docked outside the panes (bars, status bar).
		/// </summary>
		public Control OuterControl
		{
			get { return outerControl; }
			set { outerControl = value; }
		}
		#endregion

		#region Per-control settings
		public void SetTitle(Control c, string title)
		{
			For(c).Title = title;
		}

		public void SetFullTitle(Control c, string title)
		{
			For(c).FullTitle = title;
		}

		public void SetAllowDocking(Control c, bool allow)
		{
			For(c).AllowDocking = allow;
		}

		public void SetIcon(Control c, Image icon)
		{
			For(c).Icon = icon;
		}

		public void SetMinimumSize(Control c, int size)
		{
			For(c).MinimumSize = size;
		}

		public void SetTabbedMode(Control c, bool tabbed)
		{
			For(c).TabbedMode = tabbed;
		}

		/// <summary>
		/// With true, the layout saved from now on is the one the form started with, so the next
		/// start shows the default layout again.
		/// </summary>
		public void SetDefaultAutoPersistent(bool value)
		{
			manager.SetDefaultAutoPersistent(value);
		}
		#endregion

		private void Container_Load(object sender, EventArgs e)
		{
			ArrayList objects = new ArrayList();
			foreach(Control c in order)
			{
				Settings s = (Settings)settings[c];
				if(!s.AllowDocking || c.Parent != containerControl)
					continue;
				string title = s.Title != null ? s.Title : (c.Text != null && c.Text.Length > 0 ? c.Text : c.Name);
				DockObject obj = new DockObject(c, title);
				obj.FullTitle = s.FullTitle;
				obj.Icon = s.Icon;
				obj.MinimumSize = s.MinimumSize;
				obj.TabbedMode = s.TabbedMode;
				objects.Add(obj);
			}
			manager.Attach(containerControl, innerControl, objects);
			if(Loaded != null)
				Loaded(this, EventArgs.Empty);
		}

		private void Container_Closed(object sender, EventArgs e)
		{
			if(Closed != null)
				Closed(this, EventArgs.Empty);
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
				this.ContainerControl = null;
			base.Dispose(disposing);
		}
	}
}
