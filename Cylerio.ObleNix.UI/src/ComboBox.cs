using System.Drawing;
using System.Windows.Forms;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Represents a combobox that uses the simple style.
	/// </summary>
	[ToolboxBitmap(typeof(Form), "ComboBox.png")]
	public class ComboBox : System.Windows.Forms.ComboBox
	{
		/// <summary>
		/// Initializes a new instance of the ComboBox class
		/// </summary>
		public ComboBox()
		{
			// Set in the constructor so that every instance, including those made by the designer,
			// starts in the simple style with the list always shown.
			DropDownStyle = ComboBoxStyle.Simple;
		}
	}
}
