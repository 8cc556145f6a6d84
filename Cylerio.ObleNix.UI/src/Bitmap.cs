using System.Drawing;
using System.Windows.Forms;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Picture of an installer dialog (Type "Bitmap"); its Text names the Binary row. Like Icon,
	/// the designer shows it as a framed transparent box.
	/// </summary>
	[ToolboxBitmap(typeof(Form), "Bitmap.png")]
	public class Bitmap : PictureBox
	{
		public Bitmap()
		{
			// This style must be on before BackColor becomes Transparent.
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			BackColor = Color.Transparent;
			BorderStyle = BorderStyle.FixedSingle;
		}
	}
}
