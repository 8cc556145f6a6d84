using System.Drawing;
using System.Windows.Forms;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// List of the folders in the current directory of an installer dialog (Type
	/// "DirectoryList").
	/// </summary>
	[ToolboxBitmap(typeof(Form), "DirectoryList.png")]
	public class DirectoryList : ListBox
	{
		public DirectoryList()
		{
			// The height comes from the Control table, not from a whole number of rows.
			IntegralHeight = false;
		}
	}
}
