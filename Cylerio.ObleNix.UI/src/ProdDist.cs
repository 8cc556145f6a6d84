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
	public class ProdDist : TreePlugin
	{
		public ProdDist()
		{
			Category = "General";
			ItemImg = "Logo";
			LongName = "Distribution";
			// LongName "Distribution" and HelpFile "distr.htm" are also used by MSMDist and
			// RawBuild, so this ShortName and Description are what set the entry apart.
			ShortName = "ProdDist";
			Description =
				"Create build configurations, specifying where you wish to build the installation, " +
				"what format to use, what languages to include, and other information.";
			HelpFile = "distr.htm";
		}
	}
}
