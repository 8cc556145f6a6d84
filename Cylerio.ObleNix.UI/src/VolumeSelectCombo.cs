/*
 * A ComboBox whose constructor picks the Simple style, so the list stays visible beneath an
 * editable text box.
 */
using System.Drawing;
using System.Windows.Forms;

using Cylerio.ObleNix.UI;

namespace Cylerio.ObleNix.UI
{
	[ToolboxBitmap( typeof( Form ), "VolumeSelectCombo.png" )]
	public class VolumeSelectCombo : ComboBox
	{
		public VolumeSelectCombo() : base()
		{
			this.DropDownStyle = ComboBoxStyle.Simple;
		}
	}
}
