/*
 * Declares the Patch Information entry as a TreePlugin whose constructor only assigns inherited
 * descriptive values. It is in the General category and uses the "Info" image key.
 */
using System.Windows.Forms;
using System.ComponentModel;

using NETXP.Library;
using NETXP.Controls.Docking;
using NETXP.Controls.Bars;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Allows user to set patch info.
	/// </summary>
	public class PCPInfo : TreePlugin
	{
		public PCPInfo()
		{
			Category = "General";
			ItemImg = "Info";
			LongName = "Patch Information";
			ShortName = "PCPInfo";
			Description = "Configure your patch's properties. Specify the name of the patch, " +
				"the company name, and other information.";
			HelpFile = "patchinfo.htm";
		}
	}
}
