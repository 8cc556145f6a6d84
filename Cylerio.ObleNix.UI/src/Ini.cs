/*
 * Declares the INI Files entry as a TreePlugin with no members beyond a constructor that assigns
 * the inherited descriptive values.
 */
using System.Windows.Forms;
using System.ComponentModel;

using NETXP.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Handles INIs.
	/// </summary>
	public class Ini : TreePlugin
	{
		public Ini()
		{
			Category = "Additional Install Actions";
			ItemImg = "Script";
			LongName = "INI Files";
			ShortName = "Ini";
			Description =
				"Specify information that your application needs to set using INI files. Import " +
				"existing INI files into this installation.";
			HelpFile = "ini.htm";
		}
	}
}
