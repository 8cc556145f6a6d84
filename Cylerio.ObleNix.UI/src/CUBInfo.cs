using System.Windows.Forms;
using System.ComponentModel;

using NETXP.Library;
using NETXP.Controls.Docking;
using NETXP.Controls.Bars;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Allows user to set ICE validation package info.
	/// </summary>
	public class CUBInfo : TreePlugin
	{
		/// <summary>
		/// Its long name is "Summary Information" rather than a CUB-specific title, while the short
		/// name stays "CUBInfo".
		/// </summary>
		public CUBInfo()
		{
			Category = "General";
			ItemImg = "Info";
			LongName = "Summary Information";
			ShortName = "CUBInfo";
			Description = "Enter basic information about your ICE validation package.";
			HelpFile = "summinfo.htm";
		}
	}
}
