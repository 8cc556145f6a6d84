// Stands in for CabArc.Exe, the Windows cabinet tool, for the one command the project uses:
// "CabArc x <cabinet> [*.*]" extracts every file of the cabinet into the current folder (or the
// folder given last, ending in a slash), handed on to Debian's gcab.
using System;
using System.Diagnostics;
using System.IO;

namespace ObleNix.Stubs
{
	/// <summary>
	/// The CabArc stand-in.
	/// </summary>
	class CabArc
	{
		static int Main(string[] args)
		{
			if (args.Length < 2 || !string.Equals(args[0], "x", StringComparison.OrdinalIgnoreCase))
			{
				Console.Error.WriteLine("Usage: CabArc x cabinet.cab [*.*] [destination\\]");
				return 1;
			}
			string cab = args[1].Replace('\\', '/');
			if (!File.Exists(cab))
			{
				Console.Error.WriteLine("ERROR: Cabinet not found: " + cab);
				return 1;
			}
			string dest = Directory.GetCurrentDirectory();
			string last = args[args.Length - 1];
			if (args.Length > 2 && (last.EndsWith("\\") || last.EndsWith("/")))
				dest = last.Replace('\\', '/');
			Directory.CreateDirectory(dest);
			ProcessStartInfo pi = new ProcessStartInfo("gcab", "-x -C \"" + Path.GetFullPath(dest) + "\" \"" + Path.GetFullPath(cab) + "\"");
			pi.UseShellExecute = false;
			Process p = Process.Start(pi);
			p.WaitForExit();
			if (p.ExitCode != 0)
			{
				Console.Error.WriteLine("ERROR: gcab failed with code " + p.ExitCode);
				return 1;
			}
			return 0;
		}
	}
}
