using System.Windows.Forms;
using System.ComponentModel;


using NETXP.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Debugging the built package: log and live properties.
	/// </summary>
	public class MSIDebug : TreePlugin
	{
		public MSIDebug()
		{
			Category = "Advanced";
			ItemImg = "Debug";
			LongName = "MSI Debugger";
			ShortName = "MSIDebug";
			Description =
				"Run the built installation package and watch its log and its properties while it runs.";
			HelpFile = "msidebug.htm";
		}
	}
}
