/*
 * Declares the Localization entry as a TreePlugin whose constructor only sets inherited
 * descriptive values. It is the only entry here that uses the "Language" image key.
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
	/// Allows user to add languages.
	/// </summary>
	public class ProdLoc : TreePlugin
	{
		public ProdLoc()
		{
			Category = "General";
			ItemImg = "Language";
			LongName = "Localization";
			ShortName = "ProdLoc";
			Description =
				"Configure the languages included with this installation. Also, browse and " +
				"edit the strings for a specified language and install language packs.";
			HelpFile = "locl.htm";
		}
	}
}
