/*
 * Declares the Property Manager entry as a TreePlugin that only assigns inherited descriptive
 * values in the Advanced category. It reuses the "Symbol" image key that Env also uses.
 */
using System.Windows.Forms;
using System.ComponentModel;

using Microsoft.Win32;

using NETXP.Library;
using NETXP.Controls.Docking;
using NETXP.Controls.Bars;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Properties admin.
	/// </summary>
	public class Properties : TreePlugin
	{
		public Properties()
		{
			Category = "Advanced";
			ItemImg = "Symbol";
			LongName = "Property Manager";
			ShortName = "Properties";
			Description =
				"Change Windows Installer properties for this installation. Properties are global variables that Windows Installer uses during an installation.";
			HelpFile = "propman.htm";
		}
	}
}
