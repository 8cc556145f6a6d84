/*
 * Declares the Application Search entry as a TreePlugin. Its constructor only sets inherited
 * descriptive values and puts it in the Dependencies category, which Dependencies, MergeModules
 * and MSMModules also use.
 */
using System.Windows.Forms;
using System.ComponentModel;

using NETXP.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Handles app searches.
	/// </summary>
	public class AppSearch : TreePlugin
	{
		public AppSearch()
		{
			Category = "Dependencies";
			ItemImg = "Search";
			LongName = "Application Search";
			ShortName = "AppSearch";
			Description =
				"Create component, file, registry, or INI file searches to be conducted on the user's machine.";
			HelpFile = "appsrc.htm";
		}
	}
}
