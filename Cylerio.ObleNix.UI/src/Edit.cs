using System.Drawing;
using System.Windows.Forms;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Edit field of an installer dialog (Type "Edit"). The Multiline and Password attributes
	/// map to Multiline and PasswordChar.
	/// </summary>
	[ToolboxBitmap(typeof(Form), "Edit.png")]
	public class Edit : TextBox
	{
		public Edit()
		{
			// A single-line text box would otherwise take the font's height instead of the
			// height in the Control table.
			AutoSize = false;
		}
	}
}
