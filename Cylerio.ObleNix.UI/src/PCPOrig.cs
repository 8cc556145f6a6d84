/*
 * Describes the patch's Original Images page as a TreePlugin; its constructor sets the page's
 * category, item image, long and short names, description and help file.
 */
using System.Windows.Forms;
using System.ComponentModel;


using NETXP.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// The patch's target images: the original packages.
	/// </summary>
	public class PCPOrig : TreePlugin
	{
		public PCPOrig()
		{
			Category = "General";
			ItemImg = "Original";
			LongName = "Original Images";
			ShortName = "PCPOrig";
			Description =
				"Select the original (target) installation packages that this patch updates.";
			HelpFile = "origimg.htm";
		}
	}
}
