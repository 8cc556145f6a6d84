// Stand-in for the maker's updater program (Installer\Updater\Updater.exe): the IDE starts it
// with the address of an update list and a product code. There is no update server here: it
// records what it was asked to check as one line "Updater<TAB>arguments" in Updater.log beside
// itself, prints the same, and exits.
using System;
using System.IO;

namespace Cylerio.Updater
{
	/// <summary>
	/// Entry point of the updater stand-in
	/// </summary>
	internal class Program
	{
		[STAThread]
		private static int Main(string[] args)
		{
			string line = "Updater\t" + string.Join(" ", args);
			try
			{
				// Started by a path written with backslashes, so the folder is taken from the
				// assembly's own location with the separators mapped.
				string dir = Path.GetDirectoryName(typeof(Program).Assembly.Location.Replace('\\', Path.DirectorySeparatorChar));
				string log = Path.Combine(dir, "Updater.log");
				File.AppendAllText(log, line + Environment.NewLine);
			}
			catch(Exception x)
			{
				Console.Error.WriteLine(x.Message);
				return 1;
			}
			Console.WriteLine(line);
			return 0;
		}
	}
}
