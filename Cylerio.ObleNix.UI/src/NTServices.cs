/*
 * Declares the NT Services entry as a TreePlugin with no members beyond a constructor that fills
 * in the inherited descriptive values.
 */
using System.Windows.Forms;
using System.ComponentModel;

using NETXP.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Handles NTServices.
	/// </summary>
	public class NTServices : TreePlugin
	{
		public NTServices()
		{
			Category = "Additional Install Actions";
			ItemImg = "Gears";
			LongName = "NT Services";
			ShortName = "NTServices";
			Description =
				"Install new NT services with this application or control existing services on the user's machine.";
			HelpFile = "ntsrv.htm";
		}
	}
}
