/*
 * Declares a Distribution entry as a TreePlugin that only sets inherited descriptive values.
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
	/// Allows user to set up distribution.
	/// </summary>
	public class MSMDist : TreePlugin
	{
		public MSMDist()
		{
			Category = "General";
			ItemImg = "Logo";
			LongName = "Distribution";
			// LongName and HelpFile are the same as in ProdDist and RawBuild, so only ShortName
			// and Description set this entry apart.
			ShortName = "MSMDist";
			Description = "Specify where you wish to build this merge module and additional build options.";
			HelpFile = "distr.htm";
		}
	}
}
