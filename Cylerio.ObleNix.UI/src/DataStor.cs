/*
 * Describes the Data Storage page, which Tree puts in the Project Explorer of MSI4 and MSM4
 * projects, under the Advanced category.
 */
using System.Windows.Forms;
using System.ComponentModel;


using NETXP.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Binary resources: the Binary and Icon tables.
	/// </summary>
	public class DataStor : TreePlugin
	{
		public DataStor()
		{
			Category = "Advanced";
			ItemImg = "DataStor";
			LongName = "Data Storage";
			// Tree.GetPages finds the plugin by this exact ShortName; any other value leaves the
			// page out of the explorer.
			ShortName = "DataStor";
			Description =
				"Store binary resources, such as bitmaps, icons and custom action DLLs, in the Binary and Icon tables.";
			HelpFile = "datastor.htm";
		}
	}
}
