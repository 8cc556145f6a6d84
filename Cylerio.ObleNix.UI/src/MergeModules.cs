/*
 * Declares the Merge Modules entry as a TreePlugin that only sets inherited descriptive values. It
 * shares the Dependencies category and the "MSM" image key with MSMModules, and has a different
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
	/// Handles merge module dependencies.
	/// </summary>
	public class MergeModules : TreePlugin
	{
		public MergeModules()
		{
			Category = "Dependencies";
			ItemImg = "MSM";
			LongName = "Merge Modules";
			ShortName = "MergeModules";
			Description =
				"Set up merge module (MSM) dependencies for your installation. Include merge modules for components " +
				"that your application depends on.";
			HelpFile = "mergemod.htm";
		}
	}
}
