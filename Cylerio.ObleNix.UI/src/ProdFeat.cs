/*
 * Declares the Features and Components entry as a TreePlugin. Its constructor only assigns the
 * inherited category, the "Tree" image key it shares with ProdComp, its names, description and
 * help page.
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
	/// Lets the user add/remove program features.
	/// </summary>
	public class ProdFeat : TreePlugin
	{
		public ProdFeat()
		{
			Category = "General";
			ItemImg = "Tree";
			LongName = "Features and Components";
			ShortName = "ProdFeat";
			Description =
				"Create a tree of features to be installed. Also, specify which " +
				"components each feature contains.";
			HelpFile = "featcomp.htm";
		}
	}
}
