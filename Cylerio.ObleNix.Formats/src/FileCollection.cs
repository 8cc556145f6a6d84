using System.Collections;

namespace Cylerio.ObleNix.Formats
{
	/// <summary>
	/// The files the MSI wizard keeps for one folder (Directory.Files).
	/// </summary>
	public class FileCollection : CollectionBase
	{
		public FileCollection()
		{
		}

		public int Add(Wizard.File file)
		{
			return List.Add(file);
		}

		public void Remove(Wizard.File file)
		{
			List.Remove(file);
		}

		public bool Contains(Wizard.File file)
		{
			return List.Contains(file);
		}
	}
}
