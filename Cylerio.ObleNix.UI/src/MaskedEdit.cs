using System.Drawing;
using System.Windows.Forms;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Masked edit field of an installer dialog (Type "MaskedEdit"); the mask lives in the
	/// control's Text and is applied by the installer, so the designer shows a plain edit field.
	/// </summary>
	[ToolboxBitmap(typeof(Form), "MaskedEdit.png")]
	public class MaskedEdit : TextBox
	{
		public MaskedEdit()
		{
			AutoSize = false;
		}
	}
}
