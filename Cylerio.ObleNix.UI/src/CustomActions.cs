/*
 * Declares the Custom Actions entry as a TreePlugin that only sets inherited descriptive values.
 * It shares the Custom Functionality category with ICESeq and Sequences.
 */
using System.Windows.Forms;
using System.ComponentModel;

using NETXP.Library;
using NETXP.Controls.Docking;
using NETXP.Controls.Bars;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Control custom actions.
	/// </summary>
	public class CustomActions : TreePlugin
	{
		public CustomActions()
		{
			Category = "Custom Functionality";
			ItemImg = "Custom";
			LongName = "Custom Actions";
			ShortName = "CustomActions";
			Description =
				"Create custom actions to extend the functionality of this installation to, for example, " +
				"launch an external executable during installation.";
			HelpFile = "custact.htm";
		}
	}
}
