/*
 * A label with a sunken 3D border and centered text that repaints fully whenever it is resized.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Cylerio.ObleNix.UI
{
	[ToolboxBitmap(typeof(Form), "ProgressBar.png")]
	public class ProgressBar : Label
	{
		public ProgressBar()
		{
			SetStyle(ControlStyles.ResizeRedraw, true);
			BorderStyle = BorderStyle.Fixed3D;
			TextAlign = ContentAlignment.MiddleCenter;
		}
	}
}
