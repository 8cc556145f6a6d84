/*
 * Declares the Files and Folders entry as a TreePlugin that only sets inherited descriptive
 * values. It shares the Product Installation category with Registry and Shortcuts.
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
	/// Dirs, files.
	/// </summary>
	public class Files : TreePlugin
	{
		public Files()
		{
			Category = "Product Installation";
			ItemImg = "FilesFolder";
			LongName = "Files and Folders";
			ShortName = "Files";
			Description =
				"Drag and drop files and folders from Windows Explorer into your installation. Also, " +
				"configure and rearrange files.";
			HelpFile = "files.htm";
		}
	}
}
