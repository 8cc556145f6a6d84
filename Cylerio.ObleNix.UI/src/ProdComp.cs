/*
 * Declares the Components entry as a TreePlugin whose constructor only assigns inherited values.
 * It shares the "Tree" image key with ProdFeat, and its description refers to a merge module.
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
	/// Lets the user configure components.
	/// </summary>
	public class ProdComp : TreePlugin
	{
		public ProdComp()
		{
			Category = "General";
			ItemImg = "Tree";
			LongName = "Components";
			ShortName = "ProdComp";
			Description =
				"Browse and configure the components installed by this " +
				"merge module.";
			HelpFile = "comp.htm";
		}
	}
}
