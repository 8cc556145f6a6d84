/*
 * Declares the Shortcuts entry as a TreePlugin that only sets inherited descriptive values. It
 * shares the Product Installation category with Files and Registry.
 */
using System.Windows.Forms;
using System.ComponentModel;

using NETXP.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Handles shortcuts.
	/// </summary>
	public class Shortcuts : TreePlugin
	{
		public Shortcuts()
		{
			Category = "Product Installation";
			ItemImg = "Shortcut";
			LongName = "Shortcuts";
			ShortName = "Shortcuts";
			Description =
				"Specify the shortcuts to be created for this installation. Shortcuts can be " +
				"advertised, meaning that they cannot be removed by the user.";
			HelpFile = "shc.htm";
		}
	}
}
