/*
 * TreeView subclass with a toolbox bitmap and no behaviour of its own.
 */
using System.Drawing;

using System.Windows.Forms;

namespace Cylerio.ObleNix.UI
{
	[System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.Form),"SelectionTree.png")]
	public class SelectionTree : System.Windows.Forms.TreeView
	{
		public SelectionTree()
		{}
	}
}
