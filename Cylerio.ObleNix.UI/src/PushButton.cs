/*
 * Declares two controls that add nothing to Button and TextBox except the toolbox bitmap each is
 * given.
 */
#region Using directives

using System.Drawing;
using System.Windows.Forms;

#endregion

namespace Cylerio.ObleNix.UI
{
	[ToolboxBitmap(typeof(Form), "PushButton.png")]
	public class PushButton : Button
	{
		public PushButton()
		{
		}
	}

	[ToolboxBitmap(typeof(Form), "PathEdit.png")]
	public class PathEdit : TextBox
	{
		public PathEdit()
		{
		}
	}
}
