/*
 * Declares the ODBC Resources entry as a TreePlugin. Its constructor only sets the inherited
 * category, image key, names, description and help page name.
 */
using System.Windows.Forms;
using System.ComponentModel;

using NETXP.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Handles ODBC.
	/// </summary>
	public class ODBC : TreePlugin
	{
		public ODBC()
		{
			Category = "Additional Install Actions";
			ItemImg = "Data";
			LongName = "ODBC Resources";
			ShortName = "ODBC";
			Description =
				"Configure ODBC drivers and data sources (DSNs) to be installed on the target machine. Also configure " +
				"translators if necessary.";
			HelpFile = "odbc.htm";
		}
	}
}
