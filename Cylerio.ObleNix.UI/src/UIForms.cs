/*
 * Declares the Forms entry as a TreePlugin whose constructor only assigns inherited values. It is
 * in the User Interface category, which UIStyle also uses.
 */
using System.Windows.Forms;
using System.ComponentModel;

using NETXP.Library;
using NETXP.Controls.Docking;
using NETXP.Controls.Bars;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Forms.
	/// </summary>
	public class UIForms : TreePlugin
	{
		public UIForms()
		{
			Category = "User Interface";
			ItemImg = "Form";
			LongName = "Forms";
			ShortName = "UIForms";
			Description =
				"Customize the user interface of this installation. Create new forms (dialogs) " +
				"or modify existing ones.";
			HelpFile = "forms.htm";
		}
	}
}
