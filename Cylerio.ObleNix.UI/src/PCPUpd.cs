/*
 * Registers the upgraded-images page as a tree plugin, setting its category, image name, names,
 * description text and help page in the constructor.
 */
using System.Windows.Forms;
using System.ComponentModel;


using NETXP.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// The patch's upgraded images: the updated packages.
	/// </summary>
	public class PCPUpd : TreePlugin
	{
		public PCPUpd()
		{
			Category = "General";
			ItemImg = "Updated";
			LongName = "Upgraded Images";
			ShortName = "PCPUpd";
			Description =
				"Select the updated installation packages that this patch brings the original packages up to.";
			HelpFile = "updimg.htm";
		}
	}
}
