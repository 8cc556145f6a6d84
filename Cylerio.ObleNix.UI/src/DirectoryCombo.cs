/*
 * A ComboBox whose constructor switches it to the Simple style, keeping its list always shown
 * under the editable text box.
 */
using System.Drawing;
using System.Windows.Forms;

using Cylerio.ObleNix.UI;

namespace Cylerio.ObleNix.UI
{
	[ToolboxBitmap( typeof( Form ), "DirectoryCombo.png" )]
	public class DirectoryCombo : ComboBox
	{
		public DirectoryCombo() : base()
		{
			this.DropDownStyle = ComboBoxStyle.Simple;
		}
	}
}
