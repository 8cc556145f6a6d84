// Stands in for MsiMsp.Exe, the Windows Installer patch creation tool ("MsiMsp -s <file>.pcp
// -p <file>.msp -l <log>"). Making a patch needs the Windows patch engine, which these machines
// lack: the stand-in writes to the log what it was asked and that no patch was made, and ends
// with exit code 1.
using System;
using System.IO;

namespace ObleNix.Stubs
{
	/// <summary>
	/// The MsiMsp stand-in.
	/// </summary>
	class MsiMsp
	{
		static int Main(string[] args)
		{
			string pcp = null, msp = null, log = null;
			for (int i = 0; i + 1 < args.Length; i++)
			{
				string a = args[i].ToLowerInvariant();
				if (a == "-s" || a == "/s")
					pcp = args[++i];
				else if (a == "-p" || a == "/p")
					msp = args[++i];
				else if (a == "-l" || a == "/l" || a == "-lp" || a == "/lp")
					log = args[++i];
			}
			string text = "MsiMsp stand-in" + Environment.NewLine +
				"Patch creation properties file: " + pcp + Environment.NewLine +
				"Patch package: " + msp + Environment.NewLine +
				"ERROR: The patch could not be made: the Windows Installer patch engine is not available on this system." + Environment.NewLine;
			if (log != null)
			{
				try
				{
					File.WriteAllText(log.Replace('\\', '/'), text);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine(e.Message);
				}
			}
			Console.Error.Write(text);
			return 1;
		}
	}
}
