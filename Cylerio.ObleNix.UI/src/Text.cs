using System.Drawing;
using System.Windows.Forms;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Static text of an installer dialog. The class name is the control's Type in the Control
	/// table, so it must stay "Text".
	/// </summary>
	[ToolboxBitmap(typeof(Form), "Text.png")]
	public class Text : Label
	{
		public Text()
		{
			// The size comes from the Control table, never from the text.
			AutoSize = false;
			// This style must be on before BackColor becomes Transparent.
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			BackColor = Color.Transparent;
		}
	}
}
