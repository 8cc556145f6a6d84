/*
 * A PictureBox drawn with a transparent background and a single-line border.
 */
using System.Drawing;
using System.Windows.Forms;
using Cylerio.ObleNix.Library;
using Microsoft.Win32;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Summary description for Icon.
	/// </summary>
	[ToolboxBitmap(typeof(Form), "Icon.png")]
	public class Icon : System.Windows.Forms.PictureBox
	{
		public Icon() 
		{
			// Must come before the Transparent BackColor, which Control rejects unless this style
			// is on.
			SetStyle(ControlStyles.SupportsTransparentBackColor, true); 
			BackColor = Color.Transparent;
			BorderStyle = BorderStyle.FixedSingle;
		}
	}
}
