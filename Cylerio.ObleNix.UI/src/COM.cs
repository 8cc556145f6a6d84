/*
 * Declares the COM Registration entry as a TreePlugin. Its constructor assigns the inherited
 * descriptive values and defines no behaviour of its own.
 */
using System.Windows.Forms;
using System.ComponentModel;

using NETXP.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Handles COM.
	/// </summary>
	public class COM : TreePlugin
	{
		public COM()
		{
			Category = "Additional Install Actions";
			ItemImg = "Toolbox";
			LongName = "COM Registration";
			ShortName = "COM";
			Description =
				"Configure COM classes, type libraries, ProgIDs, and AppIDs to be registered on the user's machine.";
			HelpFile = "com.htm";
		}
	}
}
