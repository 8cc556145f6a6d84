/*
 * Declares the Text Styles entry as a TreePlugin with no members beyond a constructor that fills
 * in the inherited category, image key, names, description and help page. It shares the User
 * Interface category with UIForms.
 */
using System.Windows.Forms;
using System.ComponentModel;

using NETXP.Win32;

using NETXP.Library;
using NETXP.Controls.Docking;
using NETXP.Controls.Bars;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Text styles.
	/// </summary>
	public class UIStyle : TreePlugin
	{
		public UIStyle()
		{
			Category = "User Interface";
			ItemImg = "Style";
			LongName = "Text Styles";
			ShortName = "UIStyle";
			Description =
				"Create or modify text styles defined for this installation's user interface. " +
				"Text styles are basically fonts, specifying how text is to be displayed.";
			HelpFile = "styles.htm";
		}
	}
}
