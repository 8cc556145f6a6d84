// Stands in for msiexec.exe, the Windows Installer program, for the two command lines the project
// uses. Nothing is installed: these machines have no Windows Installer service.
//   msiexec /I <package> [/L*! <log>] [PROPERTY=value ...]
//       writes to the log the package and the actions of its InstallExecuteSequence, read from
//       the package (through NETXP.Win32's installer service stand-in), and the properties; without
//       /q it then stays open, as the installer's dialogs would, until it is ended.
//   msiexec /a <package> [/qb!] TARGETDIR=<folder>
//       an administrative image: the files are extracted with msitools' msiextract and laid out
//       in TARGETDIR by their source folders (Directory table), and the package is copied there
//       marked as an uncompressed administrative image.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using NETXP.Win32;

namespace ObleNix.Stubs
{
	/// <summary>
	/// The msiexec stand-in.
	/// </summary>
	class MsiExec
	{
		static int Main(string[] args)
		{
			string install = null, admin = null, log = null;
			bool quiet = false;
			Dictionary<string, string> properties = new Dictionary<string, string>();
			for (int i = 0; i < args.Length; i++)
			{
				string a = args[i];
				string lower = a.ToLowerInvariant();
				if ((lower == "/i" || lower == "-i") && i + 1 < args.Length)
					install = args[++i];
				else if ((lower == "/a" || lower == "-a") && i + 1 < args.Length)
					admin = args[++i];
				else if ((lower.StartsWith("/l") || lower.StartsWith("-l")) && i + 1 < args.Length)
					log = args[++i];
				else if (lower.StartsWith("/q") || lower.StartsWith("-q"))
					quiet = true;
				else if (a.IndexOf('=') > 0)
					properties[a.Substring(0, a.IndexOf('='))] = a.Substring(a.IndexOf('=') + 1).Trim('"');
				else
				{
					Console.Error.WriteLine("msiexec stand-in: option not supported: " + a);
					return 1639;
				}
			}
			try
			{
				if (install != null)
				{
					int ret = Install(install, log, properties);
					if (!quiet)
						System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
					return ret;
				}
				if (admin != null)
					return Admin(admin, properties);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("msiexec stand-in: " + e.Message);
				return 1603;
			}
			Console.Error.WriteLine("Usage: msiexec /I package [/L*! log] | /a package TARGETDIR=folder");
			return 1639;
		}

		static string Native(string path)
		{
			return path.Replace('\\', '/');
		}

		/// <summary>
		/// "Installs": reports the package's InstallExecuteSequence to the log.
		/// </summary>
		static int Install(string package, string log, Dictionary<string, string> properties)
		{
			IntPtr none = IntPtr.Zero;
			API.MsiSetInternalUI(API.INSTALLUILEVEL_NONE, ref none);
			if (log != null)
				API.MsiEnableLog(0xFFFF, log, 2);
			IntPtr h = IntPtr.Zero;
			int ret = API.MsiOpenPackage(package, ref h);
			if (ret != API.ERROR_SUCCESS)
			{
				Console.Error.WriteLine("msiexec stand-in: cannot open the package " + package);
				return ret;
			}
			foreach (KeyValuePair<string, string> p in properties)
				API.MsiSetProperty(h, p.Key, p.Value);
			ret = API.MsiDoAction(h, "INSTALL");
			API.MsiCloseHandle(h);
			return ret;
		}

		/// <summary>
		/// Makes an administrative image of the package in TARGETDIR.
		/// </summary>
		static int Admin(string package, Dictionary<string, string> properties)
		{
			string target;
			if (!properties.TryGetValue("TARGETDIR", out target))
			{
				Console.Error.WriteLine("msiexec stand-in: /a needs TARGETDIR=folder");
				return 1639;
			}
			string msi = Native(package);
			target = Native(target);
			if (!File.Exists(msi))
				return 1619;
			Directory.CreateDirectory(target);
			string work = Path.Combine(Path.GetTempPath(), "msiexec." + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(work);
			try
			{
				ProcessStartInfo pi = new ProcessStartInfo("msiextract", "-C \"" + work + "\" \"" + Path.GetFullPath(msi) + "\"");
				pi.UseShellExecute = false;
				pi.RedirectStandardOutput = true;
				Process p = Process.Start(pi);
				p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				if (p.ExitCode != 0)
				{
					Console.Error.WriteLine("msiexec stand-in: msiextract failed with code " + p.ExitCode);
					return 1603;
				}
				string image = Path.Combine(target, Path.GetFileName(msi));
				if (Path.GetFullPath(image) != Path.GetFullPath(msi))
					File.Copy(msi, image, true);
				LayOut(image, work, target);
				MarkAdminImage(image);
				return 0;
			}
			finally
			{
				Directory.Delete(work, true);
			}
		}

		/// <summary>
		/// Moves each file msiextract wrote to its source folder below the image: the package's
		/// source path of the file's folder (MsiGetSourcePath, with SourceDir the image folder),
		/// under its long name. Among files of the same name the one whose extracted folder ends
		/// with the most of the file's target folder names is taken.
		/// </summary>
		static void LayOut(string image, string work, string target)
		{
			List<string> extracted = new List<string>(Directory.GetFiles(work, "*", SearchOption.AllDirectories));
			IntPtr h = IntPtr.Zero;
			if (API.MsiOpenPackage(image, ref h) != API.ERROR_SUCCESS)
				throw new IOException("cannot open " + image);
			try
			{
				string sourceDir = GetProperty(h, "SourceDir");
				foreach (string[] f in Query(h, "SELECT `File`.`FileName`, `Component`.`Directory_` FROM `File`, `Component` WHERE `File`.`Component_` = `Component`.`Component`"))
				{
					string name = f[0];
					int bar = name.IndexOf('|');
					if (bar >= 0)
						name = name.Substring(bar + 1);
					StringBuilder sb = new StringBuilder(1024);
					int size = 1024;
					if (API.MsiGetSourcePath(h, f[1], sb, ref size) != API.ERROR_SUCCESS)
						continue;
					string relative = sb.ToString().Substring(sourceDir.Length).Replace('\\', '/');
					string found = Pick(extracted, name, TargetNames(h, f[1]));
					if (found == null)
					{
						Console.Error.WriteLine("msiexec stand-in: not extracted: " + name);
						continue;
					}
					extracted.Remove(found);
					string dest = Path.Combine(Path.Combine(target, relative), name);
					Directory.CreateDirectory(Path.GetDirectoryName(dest));
					File.Copy(found, dest, true);
				}
			}
			finally
			{
				API.MsiCloseHandle(h);
			}
		}

		static string GetProperty(IntPtr h, string name)
		{
			StringBuilder sb = new StringBuilder(1024);
			int size = 1024;
			API.MsiGetProperty(h, name, sb, ref size);
			return sb.ToString();
		}

		/// <summary>
		/// The long target folder names of a directory and its parents, innermost first.
		/// </summary>
		static List<string> TargetNames(IntPtr h, string directory)
		{
			Dictionary<string, string[]> dirs = new Dictionary<string, string[]>();
			foreach (string[] d in Query(h, "SELECT `Directory`, `Directory_Parent`, `DefaultDir` FROM `Directory`"))
				dirs[d[0]] = d;
			List<string> names = new List<string>();
			string key = directory;
			for (int guard = 0; guard < 256 && key != null && dirs.ContainsKey(key); guard++)
			{
				string name = dirs[key][2] == null ? "." : dirs[key][2];
				int colon = name.IndexOf(':');
				if (colon >= 0)
					name = name.Substring(0, colon);
				int bar = name.IndexOf('|');
				if (bar >= 0)
					name = name.Substring(bar + 1);
				if (name != ".")
					names.Add(name);
				key = dirs[key][1] == key ? null : dirs[key][1];
			}
			return names;
		}

		static string Pick(List<string> extracted, string name, List<string> targetNames)
		{
			string best = null;
			int bestScore = -1;
			foreach (string file in extracted)
			{
				if (string.Compare(Path.GetFileName(file), name, StringComparison.OrdinalIgnoreCase) != 0)
					continue;
				int score = 0;
				string dir = Path.GetDirectoryName(file);
				foreach (string t in targetNames)
				{
					if (string.Compare(Path.GetFileName(dir), t, StringComparison.OrdinalIgnoreCase) != 0)
						break;
					score++;
					dir = Path.GetDirectoryName(dir);
				}
				if (score > bestScore)
				{
					best = file;
					bestScore = score;
				}
			}
			return best;
		}

		/// <summary>
		/// The rows of a query on the package, as strings.
		/// </summary>
		static List<string[]> Query(IntPtr h, string sql)
		{
			List<string[]> rows = new List<string[]>();
			IntPtr db = API.MsiGetActiveDatabase(h);
			IntPtr view = IntPtr.Zero;
			IntPtr rec = IntPtr.Zero;
			if (API.MsiDatabaseOpenView(db, sql, ref view) == API.ERROR_SUCCESS)
			{
				API.MsiViewExecute(view, IntPtr.Zero);
				while (API.MsiViewFetch(view, ref rec) == API.ERROR_SUCCESS)
				{
					int n = API.MsiRecordGetFieldCount(rec);
					string[] row = new string[n];
					for (int i = 1; i <= n; i++)
					{
						if (API.MsiRecordIsNull(rec, i))
							continue;
						StringBuilder sb = new StringBuilder();
						int size = 0;
						API.MsiRecordGetString(rec, i, sb, ref size);
						size++;
						sb = new StringBuilder(size);
						API.MsiRecordGetString(rec, i, sb, ref size);
						row[i - 1] = sb.ToString();
					}
					rows.Add(row);
					API.MsiCloseHandle(rec);
				}
				API.MsiViewClose(view);
				API.MsiCloseHandle(view);
			}
			API.MsiCloseHandle(db);
			return rows;
		}

		/// <summary>
		/// Summary word count 4: long names, uncompressed, administrative image.
		/// </summary>
		static void MarkAdminImage(string image)
		{
			IntPtr si = IntPtr.Zero;
			if (API.MsiGetSummaryInformation(IntPtr.Zero, image, 1, ref si) != API.ERROR_SUCCESS)
				return;
			System.Runtime.InteropServices.ComTypes.FILETIME ft = new System.Runtime.InteropServices.ComTypes.FILETIME();
			API.MsiSummaryInfoSetProperty(si, 15, API.VT_I4, 4, ref ft, null);
			API.MsiSummaryInfoPersist(si);
			API.MsiCloseHandle(si);
		}
	}
}
