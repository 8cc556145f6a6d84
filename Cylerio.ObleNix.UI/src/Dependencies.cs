/*
 * Declares the Other Dependencies entry as a TreePlugin. It has no members beyond a constructor
 * that fills in the inherited category, image key, names, description and help page.
 */
using System.Windows.Forms;
using System.ComponentModel;

using NETXP.Library;
using NETXP.Controls.Docking;
using NETXP.Controls.Bars;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Dependencies.
	/// </summary>
	public class Dependencies : TreePlugin
	{
		public Dependencies()
		{
			Category = "Dependencies";
			ItemImg = "Dependencies";
			LongName = "Other Dependencies";
			ShortName = "Dependencies";
			Description =
				"Identify the dependencies for this installation and selectively include them in this project.";
			HelpFile = "dep.htm";
		}
	}
}
