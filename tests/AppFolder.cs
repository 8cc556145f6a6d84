using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Xunit;

// The code under test keeps the open project and its forms in static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObleNix.Tests
{
	/// <summary>
	/// Under `dotnet test` Application.StartupPath is the test host's folder, not app/: the code reads
	/// its data and plugins below StartupPath, so the app folder's subfolders are linked there.
	/// </summary>
	public static class AppFolder
	{
		public static readonly string App = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "app"));

		public static void Link()
		{
			// The plugin files name their assemblies relative to StartupPath: this checkout's builds.
			foreach (string sub in new string[] { "Installer", "Support", "Plugins", "Redist", "Cylerio.ObleNix.Formats.dll", "Cylerio.ObleNix.UI.dll" })
			{
				string target = Path.Combine(Application.StartupPath, sub);
				if (Directory.Exists(Path.Combine(App, sub)) || File.Exists(Path.Combine(App, sub)))
					Process.Start("ln", "-sfn \"" + Path.Combine(App, sub) + "\" \"" + target + "\"").WaitForExit();
			}
		}

		/// <summary>A path relative to Application.StartupPath, for code that joins StartupPath with a short path.</summary>
		public static string Relative(string fullPath)
		{
			string up = "";
			foreach (string part in Application.StartupPath.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
				up += "../";
			return up + Path.GetFullPath(fullPath).TrimStart('/');
		}
	}
}
