/*
 * Subclasses the WinForms check box so it accepts a transparent back colour and starts out
 * transparent.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Cylerio.ObleNix.UI
{
	[ToolboxBitmapAttribute(typeof(Form),"CheckBox.png")]
	public class CheckBox : System.Windows.Forms.CheckBox
	{
		public CheckBox()
		{
			this.SetStyle(ControlStyles.SupportsTransparentBackColor,true);
            this.BackColor = Color.Transparent;			
		}
	}
}
