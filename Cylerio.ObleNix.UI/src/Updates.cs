/*
 * Registers the updates page as a tree plugin, setting its category, image name, names,
 * description text and help page in the constructor.
 */
using System.Windows.Forms;
using System.ComponentModel;


using NETXP.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// The updater's list of updates.
	/// </summary>
	public class Updates : TreePlugin
	{
		public Updates()
		{
			Category = "General";
			ItemImg = "Updates";
			LongName = "Updates";
			ShortName = "Updates";
			Description =
				"Define the updates that the updater offers: product versions, download locations and descriptions.";
			HelpFile = "updates.htm";
		}
	}
}
