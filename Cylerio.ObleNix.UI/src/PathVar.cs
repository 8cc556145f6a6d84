/*
 * Declares the Path Variables entry as a TreePlugin that only sets inherited descriptive values in
 * the Advanced category.
 */
using NETXP.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Handles path variables.
	/// </summary>
	public class PathVar : TreePlugin
	{
		public PathVar()
		{
			Category = "Advanced";
			ItemImg = "PageNum";
			LongName = "Path Variables";
			ShortName = "PathVar";
			Description =
				"Configure path variables created by ObleNix. Change these if the source location of your " +
				"files has changed.";
			HelpFile = "pathvar.htm";
		}
	}
}
