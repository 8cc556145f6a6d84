using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace ObleNix.Tests
{
	/// <summary>
	/// The two small programs through their entry code: BLDCMD as a process, MSIDiff's compare on
	/// two packages made with msitools.
	/// </summary>
	[Collection("UI")]
	public class ProgramsTests
	{
		private readonly IdeFixture ide;

		public ProgramsTests(IdeFixture ide)
		{
			this.ide = ide;
			ide.Reset();
		}

		private static string Run(string exe, string args, out int exit)
		{
			ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(AppFolder.App, exe) + "\" " + args);
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			psi.RedirectStandardError = true;
			psi.WorkingDirectory = AppFolder.App;
			psi.EnvironmentVariables["MONO_IOMAP"] = "all";
			psi.EnvironmentVariables.Remove("DISPLAY");
			Process p = Process.Start(psi);
			string output = p.StandardOutput.ReadToEndAsync().Result + p.StandardError.ReadToEnd();
			Assert.True(p.WaitForExit(120000), exe + " did not finish: " + output);
			exit = p.ExitCode;
			return output;
		}

		private static void Shell(string command)
		{
			ProcessStartInfo psi = new ProcessStartInfo("sh", "-c \"" + command.Replace("\"", "\\\"") + "\"");
			psi.UseShellExecute = false;
			Process p = Process.Start(psi);
			p.WaitForExit();
			Assert.Equal(0, p.ExitCode);
		}

		[Fact]
		public void Bldcmd_WithoutArgumentsPrintsTheUsage()
		{
			int exit;
			string output = Run("BLDCMD.exe", "", out exit);
			Assert.Contains("Usage: BLDCMD <project> [/c:<configuration>] [<merge module search paths>]", output);
		}

		[Fact]
		public void Bldcmd_OnAMissingProjectPrintsTheErrorAndEnds()
		{
			int exit;
			string output = Run("BLDCMD.exe", "\"" + Path.Combine(ide.Work, "nothere.asproj.xml") + "\"", out exit);
			Assert.Contains("nothere.asproj.xml", output);
			Assert.Contains("FileNotFoundException", output);
		}

		[Fact]
		public void Bldcmd_BuildsTheDefaultConfigurationOfAnUpdaterProject()
		{
			string dir = Path.Combine(ide.Work, "BldUpd");
			Directory.CreateDirectory(dir);
			DataSet project = new Cylerio.ObleNix.Formats.UPD().CreateNewProject(dir, "BldUpd");
			string file = Path.Combine(dir, "BldUpd.asproj.xml");
			project.WriteXml(file, XmlWriteMode.WriteSchema);
			int exit;
			string output = Run("BLDCMD.exe", "\"" + file + "\"", out exit);
			Assert.True(File.Exists(Path.Combine(dir, "1033", "Update.xml")), output);
			Assert.Contains("Info:", output);
		}

		[Fact]
		public void MsiDiff_ListsTheAddedTableTheDeletedRowAndTheChangedValue()
		{
			string dir = Path.Combine(ide.Work, "Diff");
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, "Property.idt"), "Property\tValue\ns72\tl0\nProperty\tProperty\nProductName\tDiffDemo\nManufacturer\tCylerio Test\nColor\tRed\n");
			Shell("cd '" + dir + "' && msibuild orig.msi -s Orig Cylerio ';1033' '{11111111-1111-1111-1111-111111111111}' && msibuild orig.msi -i Property.idt");
			File.WriteAllText(Path.Combine(dir, "Property.idt"), "Property\tValue\ns72\tl0\nProperty\tProperty\nProductName\tDiffDemo\nColor\tBlue\n");
			File.WriteAllText(Path.Combine(dir, "Extra.idt"), "Key\tText\ns72\tL255\nExtra\tKey\nOne\tFirst\n");
			Shell("cd '" + dir + "' && msibuild comp.msi -s Comp Cylerio ';1033' '{11111111-1111-1111-1111-111111111111}' && msibuild comp.msi -i Property.idt && msibuild comp.msi -i Extra.idt");

			DataTable diff = ide.Ui.Run(delegate
			{
				Form f = (Form)Activator.CreateInstance(Type.GetType("Cylerio.ObleNix.MSIDiff.Cardiff, MSIDiff"));
				f.Show();
				((Label)UiThread.Get(f, "ctlLblOrigPath")).Text = Path.Combine(dir, "orig.msi");
				((Label)UiThread.Get(f, "ctlLblUpdPath")).Text = Path.Combine(dir, "comp.msi");
				UiThread.Call(f, "DoDiff");
				TreeView tables = (TreeView)UiThread.Get(f, "ctlTVTbl");
				Assert.Equal("Extra", tables.Nodes[0].Nodes[0].Nodes[0].Text);
				DataTable rows = ((DataSet)UiThread.Get(f, "DataSet")).Tables[0].Copy();
				f.Close();
				return rows;
			});
			Assert.Single(diff.Select("Table='Extra' AND Column='CREATE'"));
			Assert.Single(diff.Select("Table='Property' AND Column='DELETE' AND Row='Manufacturer'"));
			DataRow[] changed = diff.Select("Table='Property' AND Column='Value' AND Row='Color'");
			Assert.Single(changed);
			Assert.Equal("Blue", changed[0]["Data"]);
			Assert.Equal("Red", changed[0]["Current"]);
			Assert.Single(diff.Select("Table='_SummaryInformation' AND Column='" + ((Cylerio.ObleNix.Library.PropertyIDs)3).ToString() + "'"));
		}
	}
}
