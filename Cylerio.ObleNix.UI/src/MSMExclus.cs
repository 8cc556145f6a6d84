/*
 * Declares the Exclusions entry as a TreePlugin. Its constructor assigns the inherited category,
 * image key, names, description and help page, and it has no other code.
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
	/// Allows user to change module exclusions.
	/// </summary>
	public class MSMExclus : TreePlugin
	{
		public MSMExclus()
		{
			Category = "General";
			ItemImg = "X";
			LongName = "Exclusions";
			ShortName = "MSMExclus";
			Description = "Choose the merge modules that will be excluded by this module.";
			HelpFile = "excl.htm";
		}
	}
}
