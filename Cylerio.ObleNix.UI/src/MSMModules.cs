/*
 * Declares the Module Dependencies entry as a TreePlugin whose constructor only assigns inherited
 * values.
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
	/// Handles module dependencies.
	/// </summary>
	public class MSMModules : TreePlugin
	{
		public MSMModules()
		{
			Category = "Dependencies";
			// MergeModules uses the same Category and "MSM" image key, and differs from this entry
			// in its names, description and help page.
			ItemImg = "MSM";
			LongName = "Module Dependencies";
			ShortName = "MSMModules";
			Description =
				"Set up merge module (MSM) dependencies for this merge module.";
			HelpFile = "moddep.htm";
		}
	}
}
