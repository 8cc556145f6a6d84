// Part of the NETXP replacement (stubs/NETXP). Minimal start; the NETXP issue fills it in.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace NETXP.Controls.Bars
{
	public class CommandBarManager : Component
	{
	}

	public class CommandBar : Control
	{
	}

	public class StatusBar : System.Windows.Forms.StatusBar
	{
	}
}
