/*
 * Holds a single public field, the ID of a file.
 */
namespace Cylerio.ObleNix.Formats
{
	public class Shortcut
	{
		public int FileID;

		public Shortcut()
		{
		}
	}
}
