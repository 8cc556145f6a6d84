/*
 * Declares the File Associations entry as a TreePlugin whose constructor only sets the inherited
 * category, image key, names, description text and help page.
 */
using System.Windows.Forms;
using System.ComponentModel;

using NETXP.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Handles assoc.
	/// </summary>
	public class Associations : TreePlugin
	{
		public Associations()
		{
			Category = "Additional Install Actions";
			ItemImg = "Association";
			LongName = "File Associations";
			ShortName = "Associations";
			Description = "Associate file extensions with specified programs and create MIME types.";
			HelpFile = "assoc.htm";
		}
	}
}
