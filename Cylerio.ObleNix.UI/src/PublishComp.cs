/*
 * Declares the Publish Components entry as a TreePlugin. Its constructor sets the inherited
 * category, image key, names, description and help page, and it has no other members.
 */
using System.Windows.Forms;
using System.ComponentModel;

using NETXP.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Handles PublishComp.
	/// </summary>
	public class PublishComp : TreePlugin
	{
		public PublishComp()
		{
			Category = "Additional Install Actions";
			ItemImg = "Publish";
			LongName = "Publish Components";
			ShortName = "PublishComp";
			Description =
				"Associate components with a qualifier string and a category GUID. Components grouped together " +
				"in this way are called qualified components.";
			HelpFile = "pub.htm";
		}
	}
}
