// Part of the NETXP replacement (stubs/NETXP). Minimal start; the NETXP issue fills it in.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace NETXP.Controls.Docking
{
	public class DockingManager : Component
	{
	}

	public class DockObject
	{
		public string Title;
		public bool Visible;
	}
}
