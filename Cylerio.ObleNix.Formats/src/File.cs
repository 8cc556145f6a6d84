/*
 * Data record holding a file's IDs, name and source path.
 */
namespace Cylerio.ObleNix.Formats.Wizard
{
	public class File
	{
		public int ID;
		public int FeatureID;
		public string FileName;
		public string SourcePath;

		public File()
		{
		}
	}
}
