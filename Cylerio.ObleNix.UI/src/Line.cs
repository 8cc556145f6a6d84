using System.Drawing;
using System.Windows.Forms;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Etched horizontal line of an installer dialog (Type "Line"). Dialogs usually give it a
	/// height of 0, so it keeps the two pixels the etched line needs to be seen and picked.
	/// </summary>
	[ToolboxBitmap(typeof(Form), "Line.png")]
	public class Line : Control
	{
		public Line()
		{
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			BackColor = Color.Transparent;
			MinimumSize = new Size(0, 2);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			ControlPaint.DrawBorder3D(e.Graphics, 0, 0, Width, 2, Border3DStyle.Etched, Border3DSide.Top);
		}
	}
}
