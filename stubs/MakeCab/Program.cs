// Stands in for MakeCab.Exe, the Windows cabinet maker: "MakeCab /f <file>.ddf" reads the DDF
// directives the build systems write (.Set Cabinet, CabinetNameTemplate, DiskDirectoryTemplate,
// Compress, CompressionType, MaxDiskSize; one "source" [name] line per file) and hands the
// cabinet on to Debian's gcab. gcab compresses with MSZIP or not at all: LZX is written as MSZIP.
// All files go into the first cabinet (<DiskDirectoryTemplate 1>\<CabinetNameTemplate 1>).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace ObleNix.Stubs
{
	/// <summary>
	/// The MakeCab stand-in.
	/// </summary>
	class MakeCab
	{
		static int Main(string[] args)
		{
			if (args.Length != 2 || (args[0] != "/f" && args[0] != "/F" && args[0] != "-f"))
			{
				Console.Error.WriteLine("Usage: MakeCab /f directives.ddf");
				return 1;
			}
			try
			{
				return Run(Native(args[1]));
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("ERROR: " + e.Message);
				return 1;
			}
		}

		/// <summary>
		/// A path as written by the callers (backslashes) in the form this system uses.
		/// </summary>
		static string Native(string path)
		{
			return path.Replace('\\', '/');
		}

		static int Run(string ddf)
		{
			Dictionary<string, string> vars = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			vars["Cabinet"] = "ON";
			vars["Compress"] = "ON";
			vars["CompressionType"] = "MSZIP";
			vars["CabinetNameTemplate"] = "*.cab";
			vars["DiskDirectoryTemplate"] = "DISK*";
			List<string[]> files = new List<string[]>();
			foreach (string raw in File.ReadAllLines(ddf))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith(";"))
					continue;
				if (line.StartsWith("."))
				{
					if (line.StartsWith(".Set ", StringComparison.OrdinalIgnoreCase))
					{
						string set = line.Substring(5);
						int eq = set.IndexOf('=');
						if (eq > 0)
							vars[set.Substring(0, eq).Trim()] = set.Substring(eq + 1).Trim().Trim('"');
					}
					continue;
				}
				List<string> parts = SplitLine(line);
				if (parts.Count == 0)
					continue;
				string source = Native(parts[0]);
				files.Add(new string[] { source, parts.Count > 1 ? parts[1] : Path.GetFileName(source) });
			}
			if (!string.Equals(vars["Cabinet"], "ON", StringComparison.OrdinalIgnoreCase))
			{
				Console.Error.WriteLine("ERROR: only Cabinet=ON is supported");
				return 1;
			}
			string diskDir = vars["DiskDirectoryTemplate"].Replace("*", "1");
			string cabName = vars["CabinetNameTemplate"].Replace("*", "1");
			bool compress = string.Equals(vars["Compress"], "ON", StringComparison.OrdinalIgnoreCase);
			if (compress && string.Equals(vars["CompressionType"], "LZX", StringComparison.OrdinalIgnoreCase))
				Console.WriteLine("WARNING: LZX compression is not available, MSZIP is used.");

			// gcab names each entry after the file it is given, so the files are staged under
			// their cabinet names
			string stage = Path.Combine(Path.GetTempPath(), "makecab." + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(stage);
			try
			{
				StringBuilder cmd = new StringBuilder(compress ? "-c -n -z" : "-c -n");
				string outDir = Path.GetFullPath(Native(diskDir));
				Directory.CreateDirectory(outDir);
				string cab = Path.Combine(outDir, Native(cabName));
				cmd.Append(" \"").Append(cab).Append('"');
				foreach (string[] f in files)
				{
					if (!File.Exists(f[0]))
					{
						Console.Error.WriteLine("ERROR: File not found: " + f[0]);
						return 1;
					}
					File.Copy(f[0], Path.Combine(stage, f[1]), true);
					cmd.Append(" \"").Append(f[1]).Append('"');
				}
				ProcessStartInfo pi = new ProcessStartInfo("gcab", cmd.ToString());
				pi.UseShellExecute = false;
				pi.WorkingDirectory = stage;
				Process p = Process.Start(pi);
				p.WaitForExit();
				if (p.ExitCode != 0)
				{
					Console.Error.WriteLine("ERROR: gcab failed with code " + p.ExitCode);
					return 1;
				}
				Console.WriteLine(files.Count + " files in " + cab);
				return 0;
			}
			finally
			{
				Directory.Delete(stage, true);
			}
		}

		/// <summary>
		/// A DDF file line: words, "quoted words" kept whole.
		/// </summary>
		static List<string> SplitLine(string line)
		{
			List<string> parts = new List<string>();
			int i = 0;
			while (i < line.Length)
			{
				if (char.IsWhiteSpace(line[i]))
				{
					i++;
					continue;
				}
				if (line[i] == ';')
					break;
				if (line[i] == '"')
				{
					int end = line.IndexOf('"', i + 1);
					if (end < 0)
						end = line.Length;
					parts.Add(line.Substring(i + 1, end - i - 1));
					i = end + 1;
					continue;
				}
				int start = i;
				while (i < line.Length && !char.IsWhiteSpace(line[i]))
					i++;
				parts.Add(line.Substring(start, i - start));
			}
			return parts;
		}
	}
}
