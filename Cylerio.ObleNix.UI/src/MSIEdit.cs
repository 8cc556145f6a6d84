/*
 * Declares the MSI Table Editor entry as a TreePlugin whose constructor only sets inherited
 * values. It is one of three entries in the Advanced category, with PathVar and Properties.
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
	/// MSI edit.
	/// </summary>
	public class MSIEdit : TreePlugin
	{
		public MSIEdit()
		{
			Category = "Advanced";
			ItemImg = "Database";
			LongName = "MSI Table Editor";
			ShortName = "MSIEdit";
			Description =
				"Edit the tables in this installation database directly. You can also add tables or import " +
				"tables and do search and replace operations.";
			HelpFile = "msitbledit.htm";
		}
	}
}
