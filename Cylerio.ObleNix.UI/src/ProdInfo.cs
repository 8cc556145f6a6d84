/*
 * Declares the Product Information entry as a TreePlugin with no code beyond a constructor that
 * fills in the inherited descriptive values. It uses the General category and the "Info" image
 * key.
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
	/// Allows user to set product info.
	/// </summary>
	public class ProdInfo : TreePlugin
	{
		public ProdInfo()
		{
			Category = "General";
			ItemImg = "Info";
			LongName = "Product Information";
			ShortName = "ProdInfo";
			Description =
				"Enter your product name, version, company name, and other information. Also, set up the directory " +
				"where the product will be installed.";
			HelpFile = "prodinfo.htm";
		}
	}
}
