/*
 * Holds a directory's file collection in a public field, initially null.
 */
namespace Cylerio.ObleNix.Formats.Wizard
{
	public class Directory
	{
		public FileCollection Files;

		public Directory()
		{
		}
	}
}
