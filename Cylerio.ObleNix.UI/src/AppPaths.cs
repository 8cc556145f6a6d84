/*
 * Declares the App Paths entry as a TreePlugin with no members beyond a constructor that fills in
 * the inherited Category, ItemImg, LongName, ShortName, Description and HelpFile values.
 */
using System.Windows.Forms;
using System.ComponentModel;

using Microsoft.Win32;

using NETXP.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Handles AppPaths.
	/// </summary>
	public class AppPaths : TreePlugin
	{
		public AppPaths()
		{
			Category = "Additional Install Actions";
			ItemImg = "PrintPreview";
			LongName = "App Paths";
			ShortName = "AppPaths";
			Description =
				"The App Paths key specifies where a program's DLLs are located. Use this section " +
				"to create App Paths keys for certain executable files.";
			HelpFile = "appp.htm";
		}
	}
}
