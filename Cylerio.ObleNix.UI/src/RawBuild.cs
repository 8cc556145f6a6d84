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
	/// Allows user to set up raw setup building.
	/// </summary>
	public class RawBuild : TreePlugin
	{
		public RawBuild()
		{
			Category = "General";
			ItemImg = "Logo";
			// ProdDist and MSMDist use the same LongName and HelpFile, so only ShortName and
			// Description differ here.
			LongName = "Distribution";
			ShortName = "RawBuild";
			Description = "Specify where you wish to build this MSI database and additional build options.";
			HelpFile = "distr.htm";
		}
	}
}
