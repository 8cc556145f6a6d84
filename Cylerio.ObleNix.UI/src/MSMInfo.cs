/*
 * Declares the Module Information entry as a TreePlugin that only sets inherited descriptive
 * values. It reuses the "Info" image key that PCPInfo and ProdInfo also use.
 */
using System.Windows.Forms;
using System.ComponentModel;

using NETXP.Library;
using NETXP.Controls.Docking;
using NETXP.Controls.Bars;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Allows user to set up module info.
	/// </summary>
	public class MSMInfo : TreePlugin
	{
		public MSMInfo()
		{
			Category = "General";
			ItemImg = "Info";
			LongName = "Module Information";
			ShortName = "MSMInfo";
			Description = "Enter your module's name, version, manufacturer, and other information.";
			HelpFile = "modlinfo.htm";
		}
	}
}
