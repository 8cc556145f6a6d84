/*
 * Drives each format plugin inside the running IDE shared through IdeFixture. A test creates a
 * project of one format with File > New and edits its DataSet on the UI thread. It then starts a
 * build through the format's menu handler and checks the build log, the Task List and the written
 * files, read with msiinfo, gcab or an XmlDocument. Build polls the plugin's build system until
 * the expected number of closing summary lines has been logged, so the count a test passes must
 * equal the configurations it builds. Form answers registered in ide.Ui.Answers outlive a test
 * unless removed, so tests that register wizard answers remove them in finally, and most also
 * close the project there.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Cylerio.ObleNix.Plugins;
using Xunit;

namespace ObleNix.Tests
{
	/// <summary>
	/// The format plugins (Cylerio.ObleNix.Formats) as the IDE runs them: File > New of each format, then Build, Batch
	/// Build and Stop from the format's menu, with the results read back with msitools.
	/// </summary>
	[Collection("UI")]
	public class FormatsTests
	{
		/// <summary>
		/// Fixture shared by every class of the "UI" collection. Its Ui member runs delegates on
		/// the UI thread and answers modal forms through Answers, keyed by names such as
		/// "MessageBoxForm".
		/// </summary>
		private readonly IdeFixture ide;

		public FormatsTests(IdeFixture ide)
		{
			this.ide = ide;
			// Called in every test's constructor because xUnit builds a new instance for each test
			// method, so each test starts from a reset IDE.
			ide.Reset();
			// The builds start the cabinet maker and the patch tool from Application.StartupPath,
			// which is the test host's folder here.
			foreach (string tool in new string[] { "MakeCab.exe", "MsiMsp.exe" })
				Process.Start("ln", "-sf \"" + Path.Combine(AppFolder.App, tool) + "\" \"" + Path.Combine(Application.StartupPath, tool) + "\"").WaitForExit();
		}

		#region Helpers
		/// <summary>
		/// Read on the UI thread each time, so it gives the DataSet the main form holds now; it is
		/// null when no project is open, as the "No" cancel test asserts.
		/// </summary>
		private DataSet Project
		{
			get { return ide.Ui.Run(delegate { return ide.Form.Project; }); }
		}

		/// <summary>File > New with the given format; returns the project folder.</summary>
		private string NewProject(string displayName, string name)
		{
			// ide.NewProject returns a path inside the project folder, and that folder is where
			// these tests write sources and look for build output.
			return Path.GetDirectoryName(ide.NewProject(displayName, "Formats", name));
		}

		/// <summary>
		/// Closes the project without saving. The Output pane is switched to its Validation page
		/// first: under Mono, removing the selected "Build" page raises SelectedIndexChanged with no
		/// selected item, which MainForm's handler does not expect.
		/// </summary>
		private void Close()
		{
			// The save-changes question is answered No, so closing drops the test's edits instead
			// of leaving a modal prompt open.
			ide.Ui.Answers["MessageBoxForm"] = delegate(Form f) { f.DialogResult = DialogResult.No; return true; };
			ide.Ui.Run(delegate
			{
				// FindStringExact gives the index of the "Validation" item, which moves the pane
				// off the Build page before the project is removed.
				ide.Form.OutputCombo.SelectedIndex = ide.Form.OutputCombo.FindStringExact("Validation");
				// The main form's method is reached by name through UiThread.Call, with true as
				// its single argument.
				UiThread.Call(ide.Form, "DeactivateProject", true);
			});
		}

		private object Plugin()
		{
			// Asks the main form which format plugin handles the open project. The result stays
			// untyped because its handlers and fields are reached by name.
			return ide.Ui.Run(delegate { return UiThread.Call(ide.Form, "FindProjectFormat", ide.Form.Project); });
		}

		private void Edit(Action<DataSet> edit)
		{
			// The edit runs on the UI thread against the DataSet the form holds, so the delegate
			// must not block or wait on the UI.
			ide.Ui.Run(delegate { edit(ide.Form.Project); });
		}

		/// <summary>
		/// Clicks a menu item of the attached format and waits until every configuration built
		/// (one closing "Info: Build ... with n error(s)" line each) and the task list is filled.
		/// </summary>
		private IBuildSystem Build(string handler, int builds)
		{
			object plugin = Plugin();
			// The handler gets a null sender and EventArgs.Empty, as a menu click would send.
			// Completion is polled below rather than assumed when this call returns.
			ide.Ui.Run(delegate { UiThread.Call(plugin, handler, null, EventArgs.Empty); });
			// The plugin's "bld" field is read after the click, so it is the build system that
			// handler used.
			IBuildSystem bld = (IBuildSystem)UiThread.Get(plugin, "bld");
			// The deadline is three minutes for all configurations together.
			DateTime end = DateTime.Now.AddSeconds(180);
			// Example: for a batch of two configurations, builds is 2. The loop sleeps in 200 ms
			// steps until two closing lines are logged and IsRunning is false, or until the
			// deadline passes.
			while (DateTime.Now < end && (Closing(bld) < builds || bld.IsRunning))
				Thread.Sleep(200);
			// On a timeout the assertion message carries the whole log, to show which stage the
			// build reached.
			Assert.True(Closing(bld) >= builds, "the build did not finish: " + Text(bld));
			// The extra second lets the Task List be filled from the messages after the last
			// closing line, before tests read it.
			Thread.Sleep(1000);
			return bld;
		}

		private static string[] Lines(IBuildSystem bld)
		{
			// Messages is locked while it is copied, so the callers work on a fixed snapshot
			// instead of a list that may still grow during a build.
			lock (bld.Messages)
			{
				string[] lines = new string[bld.Messages.Count];
				for (int i = 0; i < lines.Length; i++)
					lines[i] = bld.Messages[i];
				return lines;
			}
		}

		private static int Closing(IBuildSystem bld)
		{
			int n = 0;
			foreach (string m in Lines(bld))
				if (m.StartsWith("Info: Build") && m.Contains(" error(s) and "))
					n++;
			return n;
		}

		private static string Text(IBuildSystem bld)
		{
			// The whole log joined by newlines, used as the message of failing assertions and for
			// substring checks.
			return string.Join("\n", Lines(bld));
		}

		/// <summary>The Task List rows as "type number description".</summary>
		private List<string> Tasks()
		{
			return ide.Ui.Run(delegate
			{
				List<string> rows = new List<string>();
				foreach (ListViewItem item in ide.Form.TaskList.Items)
					rows.Add(item.SubItems[0].Text + " " + item.SubItems[1].Text + " " + item.SubItems[2].Text);
				return rows;
			});
		}

		private static string Run(string program, string args)
		{
			ProcessStartInfo pi = new ProcessStartInfo(program, args);
			pi.UseShellExecute = false;
			pi.RedirectStandardOutput = true;
			pi.RedirectStandardError = true;
			Process p = Process.Start(pi);
			// Standard output is read to its end first, then standard error. Callers search the
			// combined text, so they do not care which stream a tool used.
			string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
			p.WaitForExit();
			return output;
		}

		private static string MsiInfo(string args)
		{
			return Run("msiinfo", args);
		}

		/// <summary>A component with one file taken from srcDir, in the folder INSTALLDIR.</summary>
		private static void AddFile(DataSet p, string key, string name, string srcDir, int sequence)
		{
			// The INSTALLDIR row under TARGETDIR is added only once, so several files can share
			// it.
			if (p.Tables["Directory"].Select("Directory='INSTALLDIR'").Length == 0)
				p.Tables["Directory"].Rows.Add(new object[] { "INSTALLDIR", "TARGETDIR", "Test" });
			// The SRC path variable is added once and gets a trailing slash after srcDir. Each
			// file's ASFileSrc row then names SRC plus the bare file name.
			if (p.Tables["ASPathVar"].Select("ASPathVar='SRC'").Length == 0)
				p.Tables["ASPathVar"].Rows.Add(new object[] { "SRC", srcDir + "/" });
			// The component key is "C_" plus the file key, with a fresh upper-case GUID in braces
			// as its component code, INSTALLDIR as its folder and the file key as its key path.
			p.Tables["Component"].Rows.Add(new object[] { "C_" + key, "{" + Guid.NewGuid().ToString().ToUpper() + "}", "INSTALLDIR", 0, null, key });
			// File row: key, component, name, size, two empty columns, attribute 0 and the given
			// sequence. The size is fixed at 11, the length of "hello world".
			p.Tables["File"].Rows.Add(new object[] { key, "C_" + key, name, 11, null, null, 0, sequence });
			p.Tables["ASFileSrc"].Rows.Add(new object[] { key, "SRC", name });
		}

		private static void AddMsmConfig(DataSet p, string name, int lcid, bool neutral, string outDir)
		{
			// The output folder gets a trailing slash and the file is named Test.msm; the tests
			// expect the module at <outDir>/DISK1/Test.msm. The last column is 1 for a
			// language-neutral module and 0 otherwise.
			p.Tables["ASBuildConfig"].Rows.Add(new object[] { name, 0, lcid, 1, outDir + "/", "Test.msm", 200, 0, neutral ? 1 : 0 });
			// Only the first configuration added becomes DefaultBuildConfig; later ones leave it
			// as it is.
			if (p.Tables["ASConfig"].Select("Name='DefaultBuildConfig'").Length == 0)
				p.Tables["ASConfig"].Rows.Add(new object[] { "DefaultBuildConfig", name });
		}

		/// <summary>A small installation package written from the MSI project schema.</summary>
		private static string MakeMsi(string path, string version)
		{
			DataSet p = new DataSet();
			// CaseSensitive makes Select filters compare keys exactly, as MSI table keys are
			// compared.
			p.CaseSensitive = true;
			// ReadSchema loads the MSI project layout together with its rows. The ProductVersion
			// row changed below must already come from this file, since Select(...)[0] fails on an
			// empty result.
			p.ReadXml(Path.Combine(AppFolder.App, "Installer", "MSI4Schema.xml"), XmlReadMode.ReadSchema);
			p.Tables["Property"].Rows.Add(new object[] { "ProductCode", "{6F1D2E7A-0C3B-4B8E-9E0A-2A9D4C1B7E55}" });
			p.Tables["Property"].Rows.Add(new object[] { "UpgradeCode", "{0B9C7A61-5E2D-4F3A-8B1C-9D8E7F6A5B4C}" });
			p.Tables["Property"].Select("Property='ProductVersion'")[0]["Value"] = version;
			string xml = path + ".xml";
			// The XML is written next to the package, with ".xml" appended to its path, and
			// converted from there into the package at path.
			p.WriteXml(xml, XmlWriteMode.WriteSchema);
			MSIXML.Converter.XMLToMSI(xml, path);
			return path;
		}
		#endregion

		[Fact]
		public void Msm_NewProjectAndBuild_WritesTheModuleWithItsFilesInTheCabinetStream()
		{
			string dir = NewProject("Merge Module", "Module");
			try
			{
				// MSM4Data is the DataSet name of a merge module project.
				Assert.Equal("MSM4Data", Project.DataSetName);
				File.WriteAllText(Path.Combine(dir, "hello.txt"), "hello world");
				Edit(delegate(DataSet p)
				{
					AddFile(p, "hello.txt", "hello.txt", dir, 1);
					AddMsmConfig(p, "English", 1033, false, Path.Combine(dir, "out"));
				});
				// One configuration, so Build waits for a single closing line.
				IBuildSystem bld = Build("cmpCMBuildBuild_Click", 1);
				Assert.True(bld.Succeeded, Text(bld));
				Assert.Contains("completed successfully with 0 error(s)", ide.Ui.Run(delegate { return ide.Form.OutputText.Text; }));

				string msm = Path.Combine(dir, "out", "DISK1", "Test.msm");
				Assert.True(File.Exists(msm), Text(bld));
				// The module must hold the merge module tables, and the IDE's own AS* tables must
				// have been left out of the built file.
				string tables = MsiInfo("tables \"" + msm + "\"");
				Assert.Contains("ModuleSignature", tables);
				Assert.Contains("ModuleComponents", tables);
				Assert.DoesNotContain("ASFileSrc", tables);
				Assert.DoesNotContain("ASBuildConfig", tables);
				// The files must have gone into the module's embedded cabinet stream,
				// MergeModule.CABinet.
				Assert.Contains("MergeModule.CABinet", MsiInfo("streams \"" + msm + "\""));

				// Keys get the module's GUID suffix; the module is stamped with the config's language.
				string signature = MsiInfo("export \"" + msm + "\" ModuleSignature");
				// ModuleID reads "<name>.<suffix>". Split('.')[1] takes the text after the first
				// dot, which the build appends to every key: hello.txt becomes hello.txt.<suffix>,
				// and C_hello.txt becomes C_hello.txt.<suffix>.
				string suffix = Project.Tables["ModuleSignature"].Rows[0]["ModuleID"].ToString().Split('.')[1];
				Assert.Contains("\t1033\t1.0.0.0", signature);
				Assert.Contains("hello.txt." + suffix + "\tC_hello.txt." + suffix, MsiInfo("export \"" + msm + "\" File"));
				Assert.Contains("C_hello.txt." + suffix + "\t", MsiInfo("export \"" + msm + "\" ModuleComponents"));
				Assert.Contains("hello.txt." + suffix, MsiInfo("export \"" + msm + "\" MsiFileHash"));

				string cabDir = Path.Combine(dir, "cab");
				Directory.CreateDirectory(cabDir);
				File.WriteAllBytes(Path.Combine(cabDir, "m.cab"), Encoding.Default.GetBytes(""));
				// msiinfo extract writes the stream to standard output, so sh redirects it into
				// m.cab. gcab -l then lists the cabinet's entries, which are named by the suffixed
				// File keys.
				Run("sh", "-c \"msiinfo extract '" + msm + "' MergeModule.CABinet > '" + Path.Combine(cabDir, "m.cab") + "'\"");
				Assert.Contains("hello.txt." + suffix, Run("gcab", "-l \"" + Path.Combine(cabDir, "m.cab") + "\""));
				// The summary title is the module name, the ModuleID before its first dot,
				// followed by " - Installation Database".
				Assert.Contains("Title: " + Project.Tables["ModuleSignature"].Rows[0]["ModuleID"].ToString().Split('.')[0] + " - Installation Database", MsiInfo("suminfo \"" + msm + "\""));
			}
			finally
			{
				Close();
			}
		}

		[Fact]
		public void Msm_BatchBuild_BuildsEveryTickedConfigurationWithItsLanguage()
		{
			string dir = NewProject("Merge Module", "Batch");
			try
			{
				File.WriteAllText(Path.Combine(dir, "a.txt"), "a");
				Edit(delegate(DataSet p)
				{
					AddFile(p, "a.txt", "a.txt", dir, 1);
					// German builds with LCID 1031. Neutral is marked language-neutral even though
					// its LCID is 1033, and the assertions below show which language wins.
					AddMsmConfig(p, "German", 1031, false, Path.Combine(dir, "de"));
					AddMsmConfig(p, "Neutral", 1033, true, Path.Combine(dir, "neutral"));
				});
				// The Batch Build dialog is answered by ticking every configuration node, so both
				// configurations are built.
				ide.Ui.Answers["BatchBuild"] = delegate(Form f)
				{
					foreach (TreeNode node in ((TreeView)UiThread.Get(f, "ctlTreeView")).Nodes)
						node.Checked = true;
					f.DialogResult = DialogResult.OK;
					return true;
				};
				// Two ticked configurations, so Build waits for two closing lines.
				IBuildSystem bld = Build("cmpCMBuildBatchbuild_Click", 2);
				Assert.True(bld.IsBatch);
				Assert.Contains("(German) completed successfully", Text(bld));
				Assert.Contains("(Neutral) completed successfully", Text(bld));

				string de = Path.Combine(dir, "de", "DISK1", "Test.msm");
				string neutral = Path.Combine(dir, "neutral", "DISK1", "Test.msm");
				Assert.Contains("\t1031\t1.0.0.0", MsiInfo("export \"" + de + "\" ModuleSignature"));
				// The German module stamps its components with 1031 as well.
				Assert.Contains("\t1031", MsiInfo("export \"" + de + "\" ModuleComponents"));
				// A language-neutral module keeps the signature's language and lists its components with 0.
				Assert.Contains("\t0\t1.0.0.0", MsiInfo("export \"" + neutral + "\" ModuleSignature"));
				// Split('\n')[3] picks the first data row of the export, after the three header
				// lines msiinfo writes: column names, column types, and table name with keys.
				Assert.Contains("\t0", MsiInfo("export \"" + neutral + "\" ModuleComponents").Split('\n')[3]);
			}
			finally
			{
				Close();
			}
		}

		[Fact]
		public void Msm_Build_MissingSourceFileFailsWithItsErrorsInTheTaskList()
		{
			string dir = NewProject("Merge Module", "Missing");
			try
			{
				Edit(delegate(DataSet p)
				{
					// No gone.txt is written into the folder, so the source is missing when the
					// build reads it.
					AddFile(p, "gone.txt", "gone.txt", dir, 1);
					AddMsmConfig(p, "English", 1033, false, Path.Combine(dir, "out"));
				});
				IBuildSystem bld = Build("cmpCMBuildBuild_Click", 1);
				List<string> tasks = Tasks();
				// The missing file is reported by two stages, as error 10 by hashing and as error
				// 7 by compression, and both reach the Task List.
				Assert.Contains(tasks, t => t.StartsWith("Error 10 Could not hash file") && t.Contains("gone.txt"));
				Assert.Contains(tasks, t => t.StartsWith("Error 7 Could not compress file") && t.Contains("gone.txt"));
				Assert.False(bld.Succeeded, Text(bld));
			}
			finally
			{
				Close();
			}
		}

		[Fact]
		public void Msm_StopBuild_EndsTheBuildAtTheNextStageWithoutOutput()
		{
			string dir = NewProject("Merge Module", "Stopped");
			try
			{
				// Only a configuration and no files, so the build reaches its stages quickly.
				Edit(delegate(DataSet p) { AddMsmConfig(p, "English", 1033, false, Path.Combine(dir, "out")); });
				IFormatPlugin plugin = (IFormatPlugin)Plugin();
				// The build system is made directly instead of through the menu, so the Message
				// handler is attached before the build starts.
				IBuildSystem bld = plugin.CreateBuildSystem();
				bld.Project = Project;
				bld.Configuration = "English";
				bld.BatchConfigs = new string[] { "English" };
				ManualResetEvent done = new ManualResetEvent(false);
				// After each message the handler looks at the last line. Once it is the start
				// line, StopBuild is requested, and the build has to notice it at its next stage.
				bld.Message += delegate
				{
					string[] m = Lines(bld);
					if (m.Length > 0 && m[m.Length - 1].StartsWith("Info: Build started"))
						bld.StopBuild();
				};
				// BuildDone releases the wait below whether the build ended normally or was
				// cancelled.
				bld.BuildDone += delegate { done.Set(); };
				bld.StartBuild();
				// The wait allows 60 seconds; returning false means BuildDone never fired.
				Assert.True(done.WaitOne(60000));
				Assert.False(bld.Succeeded);
				Assert.Contains("Error: (1) Build cancelled by the user.", Text(bld));
				// The cancelled build must not have written its module.
				Assert.False(File.Exists(Path.Combine(dir, "out", "DISK1", "Test.msm")));
			}
			finally
			{
				Close();
			}
		}

		[Fact]
		public void Cub_NewProjectAndBuild_WritesTheIceDatabaseWithoutTheToolsTables()
		{
			string dir = NewProject("ICE Database", "Rules");
			try
			{
				Assert.Equal("CUB4Data", Project.DataSetName);
				Edit(delegate(DataSet p)
				{
					// The _ICESequence row names action ICE_Test with no condition and sequence
					// 10. Its export therefore reads "ICE_Test\t\t10", with an empty column in
					// between.
					p.Tables["_ICESequence"].Rows.Add(new object[] { "ICE_Test", null, 10 });
					p.Tables["CustomAction"].Rows.Add(new object[] { "ICE_Test", 37, null, "Function ICE_Test()\nEnd Function" });
				});
				IBuildSystem bld = Build("cmpCMBuildBuild_Click", 1);
				Assert.True(bld.Succeeded, Text(bld));

				// The database is written into the project folder as <project name>.cub.
				string cub = Path.Combine(dir, "Rules.cub");
				string tables = MsiInfo("tables \"" + cub + "\"");
				Assert.Contains("_ICESequence", tables);
				Assert.DoesNotContain("ASConfig", tables);
				Assert.DoesNotContain("ASPathVar", tables);
				Assert.Contains("ICE_Test\t\t10", MsiInfo("export \"" + cub + "\" _ICESequence"));
				Assert.Contains("ICE_Test\t37", MsiInfo("export \"" + cub + "\" CustomAction"));
				// The summary information carries the Application name that the IDE stamps into
				// every database it writes.
				Assert.Contains("Application: Cylerio ObleNix 4", MsiInfo("suminfo \"" + cub + "\""));
			}
			finally
			{
				Close();
			}
		}

		[Fact]
		public void Upd_NewProjectAndBuild_WritesOneUpdateXmlPerLanguageWithItsStrings()
		{
			string dir = NewProject("Updater Project", "Updates");
			try
			{
				Edit(delegate(DataSet p)
				{
					// IDS_U1 gets an English and a German text. IDS_UPD_TITLE is given only in
					// German, and the English file is expected to keep "Product Updates".
					p.Tables["ASString"].Rows.Add(new object[] { "IDS_U1", 1033, "Service Pack 1" });
					p.Tables["ASString"].Rows.Add(new object[] { "IDS_U1", 1031, "Servicepaket 1" });
					p.Tables["ASString"].Rows.Add(new object[] { "IDS_UPD_TITLE", 1031, "Produktupdates" });
					// Each "{{@IDS_U1}}" refers to the string IDS_U1 and is replaced by its text
					// for each language. The last column, 2, appears as the update's Sequence.
					p.Tables["ASUpdates"].Rows.Add(new object[] { 1, "{{@IDS_U1}}", "1.0.1", "{{@IDS_U1}}", null, "{{@IDS_U1}}", "http://www.yourcompany.com/sp1.msi",
						"{6F1D2E7A-0C3B-4B8E-9E0A-2A9D4C1B7E55}", "{0B9C7A61-5E2D-4F3A-8B1C-9D8E7F6A5B4C}", 0, 2 });
				});
				IBuildSystem bld = Build("cmpCMBuildBuild_Click", 1);
				Assert.True(bld.Succeeded, Text(bld));

				System.Xml.XmlDocument en = new System.Xml.XmlDocument();
				// One Update.xml is written per language, in a folder named by the LCID under the
				// project folder.
				en.Load(Path.Combine(dir, "1033", "Update.xml"));
				Assert.Equal("Product Updates", en.SelectSingleNode("/Updater/Definitions/Strings/Title").InnerText);
				Assert.Equal("Service Pack 1", en.SelectSingleNode("/Updater/Updates/Update/FriendlyName").InnerText);
				Assert.Equal("2", en.SelectSingleNode("/Updater/Updates/Update/Sequence").InnerText);
				Assert.Equal("{6F1D2E7A-0C3B-4B8E-9E0A-2A9D4C1B7E55}", en.SelectSingleNode("/Updater/Updates/Update/ProductCode").InnerText);

				System.Xml.XmlDocument de = new System.Xml.XmlDocument();
				de.Load(Path.Combine(dir, "1031", "Update.xml"));
				Assert.Equal("Produktupdates", de.SelectSingleNode("/Updater/Definitions/Strings/Title").InnerText);
				Assert.Equal("Servicepaket 1", de.SelectSingleNode("/Updater/Updates/Update/FriendlyName").InnerText);
			}
			finally
			{
				Close();
			}
		}

		[Fact]
		public void Pcp_WizardAndBuild_WritesThePatchProjectAndRunsThePatchTool()
		{
			string src = Path.Combine(ide.Work, "pcp-images");
			Directory.CreateDirectory(src);
			// Two packages that differ only in ProductVersion, 1.0.0 and 1.0.1, serve as the
			// target image and the upgraded image.
			string original = MakeMsi(Path.Combine(src, "Original.msi"), "1.0.0");
			string updated = MakeMsi(Path.Combine(src, "Updated.msi"), "1.0.1");
			// The wizard is answered before File > New because it opens while the project is
			// created.
			ide.Ui.Answers["PCPWizard"] = delegate(Form f)
			{
				((TextBox)UiThread.Get(f, "ctlTxtSrc")).Text = original;
				((TextBox)UiThread.Get(f, "ctlTxtUpd")).Text = updated;
				f.DialogResult = DialogResult.OK;
				return true;
			};
			string dir = NewProject("Patch", "Fix");
			try
			{
				DataSet prj = Project;
				Assert.Equal("PCP4Data", prj.DataSetName);
				Assert.Equal(original, prj.Tables["TargetImages"].Rows[0]["MsiPath"].ToString());
				Assert.Equal(updated, prj.Tables["UpgradedImages"].Rows[0]["MsiPath"].ToString());
				// The wizard fills the patch properties, including MinimumRequiredMsiVersion 200.
				Assert.Equal("200", prj.Tables["Properties"].Select("Name='MinimumRequiredMsiVersion'")[0]["Value"].ToString());
				Assert.NotEqual("{00000000-0000-0000-0000-000000000000}", prj.Tables["Properties"].Select("Name='PatchGUID'")[0]["Value"].ToString());

				IBuildSystem bld = Build("cmpCMBuildBuild_Click", 1);
				string text = Text(bld);
				Assert.Contains("Info: Building patch package (MSP)...", text);
				// The patch tool linked in by the constructor exits with code 1. The build logs
				// this as error 3, while the .pcp file it wrote before running the tool is left in
				// the folder.
				Assert.Contains("Error: (3) Patch creation failed with error code 1.", text);
				Assert.Contains("MsiMsp stand-in", text);
				Assert.Contains(Tasks(), t => t.StartsWith("Error 3 Patch creation failed"));

				string pcp = Path.Combine(dir, "Patch.pcp");
				string tables = MsiInfo("tables \"" + pcp + "\"");
				Assert.Contains("TargetImages", tables);
				Assert.Contains("UpgradedImages", tables);
				Assert.DoesNotContain("ASConfig", tables);
				// Backslashes become slashes before matching, so the expected PatchOutputPath,
				// <dir>/Fix.msp named after the project, matches whichever separator was written.
				Assert.Contains("PatchOutputPath\t" + dir + "/Fix.msp", MsiInfo("export \"" + pcp + "\" Properties").Replace('\\', '/'));
			}
			finally
			{
				// Removed so that a later patch project does not fill its wizard from this test's
				// images.
				ide.Ui.Answers.Remove("PCPWizard");
				Close();
			}
		}

		[Fact]
		public void Pcp_WizardCancel_StillCreatesThePatchProjectWithoutImages()
		{
			// The wizard's Cancel button is clicked. A patch project is still created, with no
			// images, no _Validation table and its output named <project>.msp.
			ide.Ui.Answers["PCPWizard"] = delegate(Form f)
			{
				((Button)UiThread.Get(f, "CancelBtn")).PerformClick();
				return true;
			};
			string dir = NewProject("Patch", "Empty");
			try
			{
				DataSet p = Project;
				Assert.Equal("PCP4Data", p.DataSetName);
				Assert.True(File.Exists(Path.Combine(dir, "Empty.asproj.xml")));
				Assert.Empty(p.Tables["TargetImages"].Rows);
				Assert.False(p.Tables.Contains("_Validation"));
				Assert.Equal("Empty.msp", p.Tables["ASConfig"].Select("Name='FileName'")[0]["Value"].ToString());
			}
			finally
			{
				ide.Ui.Answers.Remove("PCPWizard");
				Close();
			}
		}

		[Fact]
		public void Msi_NewProjectWizardRunThrough_FillsTheProjectFromTheWizardsChoices()
		{
			string files = Path.Combine(ide.Work, "wizard-files");
			Directory.CreateDirectory(files);
			File.WriteAllText(Path.Combine(files, "App.exe"), "app");
			// Both values are set inside the wizard answer and asserted after the project exists.
			string requirement = null;
			int pages = 0;
			ide.Ui.Answers["MSIWizard"] = delegate(Form f)
			{
				((TextBox)UiThread.Get(f, "ctlTxtCompany")).Text = "Example Ltd";
				((TextBox)UiThread.Get(f, "ctlTxtProduct")).Text = "Example";
				((TextBox)UiThread.Get(f, "ctlTxtVersion")).Text = "2.0.0";
				// The array is cast to object so it reaches the method as one argument, instead of
				// being taken as the argument list itself.
				UiThread.Call(f, "AddFilesAndFolders", (object)new string[] { Path.Combine(files, "App.exe") });
				// A desktop shortcut to App.exe, picked in the target dialog.
				TreeView shortcuts = (TreeView)UiThread.Get(f, "ctlTVShortcuts");
				// With the first node of the shortcut tree selected, the handler opens the target
				// dialog, which the MSITarget answer below handles.
				shortcuts.SelectedNode = shortcuts.Nodes[0];
				UiThread.Call(f, "cmpCMNewshc_Click", null, EventArgs.Empty);
				ListView req = (ListView)UiThread.Get(f, "ctlLVReq");
				// The first prerequisite is ticked and its text kept, to find its row in
				// ASBootStrapRequirements afterwards.
				req.Items[0].Checked = true;
				requirement = req.Items[0].Text;
				// Next through every page; on the last one it reads Finish and closes the wizard with OK.
				Button next = (Button)UiThread.Get(f, "NextButton");
				// At most 20 clicks. The loop stops as soon as Finish sets DialogResult to OK, and
				// pages counts the clicks; a count of 2 to 19 shows the wizard ended before the
				// cap.
				for (int i = 0; i < 20 && f.DialogResult != DialogResult.OK; i++)
				{
					pages++;
					next.PerformClick();
				}
				return true;
			};
			ide.Ui.Answers["MSITarget"] = delegate(Form f)
			{
				TreeView targets = (TreeView)UiThread.Get(f, "ctlTreeView");
				TreeNode node = targets.Nodes[0];
				// Descends through the last child at each level and picks the deepest node as the
				// shortcut's folder. The test then expects the shortcut in DesktopFolder.
				while (node.Nodes.Count > 0)
					node = node.Nodes[node.Nodes.Count - 1];
				targets.SelectedNode = node;
				((Button)UiThread.Get(f, "OKBtn")).PerformClick();
				return true;
			};
			string dir = NewProject("Installation Package", "Setup");
			try
			{
				DataSet p = Project;
				Assert.Equal("MSI4Data", p.DataSetName);
				Assert.InRange(pages, 2, 19);
				Assert.Equal("Example Ltd", p.Tables["Property"].Select("Property='Manufacturer'")[0]["Value"].ToString());
				Assert.Equal("1", p.Tables["Property"].Select("Property='ShowLicenseAgreementDlg'")[0]["Value"].ToString());
				Assert.Contains("Replace this text with the license agreement", p.Tables["Control"].Select("Dialog_='LicenseAgreementDlg' AND Control='AgreementText'")[0]["Text"].ToString());
				Assert.Single(p.Tables["File"].Select("FileName LIKE '*App.exe'"));
				Assert.Single(p.Tables["ASFileSrc"].Select("Name='App.exe'"));
				string component = p.Tables["File"].Select("FileName LIKE '*App.exe'")[0]["Component_"].ToString();
				// The shortcut must belong to App.exe's component, found through its File row.
				Assert.Single(p.Tables["Shortcut"].Select("Directory_='DesktopFolder' AND Component_='" + component + "'"));
				Assert.Equal(11, p.Tables["Binary"].Rows.Count);
				DataRow cfg = p.Tables["ASBuildConfig"].Rows[0];
				// The build configuration's output is named after the project, Setup.msi.
				Assert.Equal("Setup.msi", cfg["OutputFile"].ToString());
				Assert.Equal(cfg["Name"].ToString(), p.Tables["ASConfig"].Select("Name='DefaultBuildConfig'")[0]["Value"].ToString());
				// The media, bootstrapper, bootstrapper strings and chosen requirement all hang
				// off that one configuration by its name.
				Assert.Single(p.Tables["ASMedia"].Select("Config_='" + cfg["Name"] + "'"));
				Assert.Single(p.Tables["ASBootStrap"].Select("Config_='" + cfg["Name"] + "'"));
				Assert.NotEmpty(p.Tables["ASBootStrapStrings"].Select("Config_='" + cfg["Name"] + "' AND ID='IDS_TITLE'"));
				Assert.Single(p.Tables["ASBootStrapRequirements"].Select("Config_='" + cfg["Name"] + "' AND FriendlyName='" + requirement + "'"));
			}
			finally
			{
				ide.Ui.Answers.Remove("MSIWizard");
				Close();
			}
		}

		[Fact]
		public void Msi_WizardProjectBuildAndRun_WritesThePackageAndTailsTheInstallerLogUntilStopped()
		{
			string files = Path.Combine(ide.Work, "run-files");
			Directory.CreateDirectory(files);
			File.WriteAllText(Path.Combine(files, "App.exe"), "app");
			ide.Ui.Answers["MSIWizard"] = delegate(Form f)
			{
				UiThread.Call(f, "AddFilesAndFolders", (object)new string[] { Path.Combine(files, "App.exe") });
				Button next = (Button)UiThread.Get(f, "NextButton");
				for (int i = 0; i < 20 && f.DialogResult != DialogResult.OK; i++)
					next.PerformClick();
				return true;
			};
			NewProject("Installation Package", "Run");
			// Run starts the installer stand-in from the program folder (the test host's): a script
			// there hands on to the one in app/.
			string msiexec = Path.Combine(Application.StartupPath, "msiexec.exe");
			// The script runs mono on the app folder's msiexec.exe and passes all arguments on
			// unchanged.
			File.WriteAllText(msiexec, "#!/bin/sh\nexec mono \"" + Path.Combine(AppFolder.App, "msiexec.exe") + "\" \"$@\"\n");
			// Made executable so it can be started as a program.
			Process.Start("chmod", "+x \"" + msiexec + "\"").WaitForExit();
			try
			{
				IBuildSystem bld = Build("cmpCMBuildBuild_Click", 1);
				Assert.True(bld.Succeeded, Text(bld));
				// The default configuration's output file, the package that Run hands to the
				// installer.
				string msi = bld.GetOutputFile(bld.GetDefaultConfig());
				string file = msi.Replace('\\', '/');
				Assert.EndsWith("/DISK1/Run.msi", file);
				Assert.Contains("\tApp.exe\t", MsiInfo("export \"" + file + "\" File"));

				object plugin = Plugin();
				ide.Ui.Run(delegate { UiThread.Call(plugin, "cmpCMDebugRun_Click", null, EventArgs.Empty); });
				string shown = "";
				// Polls up to 300 times at 200 ms, about a minute, until "Action start" appears in
				// the shown output.
				for (int i = 0; i < 300 && !shown.Contains("Action start"); i++)
				{
					Thread.Sleep(200);
					// OutputCombo.Text names the selected page, so the text starts with "Debug: "
					// when the installer log is shown there.
					shown = ide.Ui.Run(delegate { return ide.Form.OutputCombo.Text + ": " + ide.Form.OutputText.Text; });
				}
				Assert.StartsWith("Debug: ", shown);
				Assert.Contains("Package opened: " + msi, shown);
				Process installer = (Process)UiThread.Get(plugin, "debugInstance");
				// The installer process must still be running after its log reached "Action
				// start", so it is the Stop handler that ends it.
				Assert.False(installer.HasExited);

				ide.Ui.Run(delegate { UiThread.Call(plugin, "cmpCMDebugStop_Click", null, EventArgs.Empty); });
				// Stop must end the installer within 10 seconds.
				Assert.True(installer.WaitForExit(10000));
			}
			finally
			{
				ide.Ui.Answers.Remove("MSIWizard");
				Close();
			}
		}

		[Fact]
		public void Msi_NewProjectWizardCancel_AsksForABlankProjectAndNoCreatesNone()
		{
			ide.Ui.Answers["MSIWizard"] = delegate(Form f)
			{
				((Button)UiThread.Get(f, "CancelBtn")).PerformClick();
				return true;
			};
			// No declines the blank project, so nothing is opened and no project file is written.
			ide.Ui.Answers["MessageBoxForm"] = delegate(Form f) { f.DialogResult = DialogResult.No; return true; };
			string dir = NewProject("Installation Package", "NoSetup");
			try
			{
				// With no project open, Project is null.
				Assert.Null(Project);
				Assert.False(File.Exists(Path.Combine(dir, "NoSetup.asproj.xml")));
			}
			finally
			{
				ide.Ui.Answers.Remove("MSIWizard");
			}
		}

		[Fact]
		public void Msi_NewProjectWizardCancel_YesCreatesTheBlankProjectFromTheTemplates()
		{
			ide.Ui.Answers["MSIWizard"] = delegate(Form f)
			{
				((Button)UiThread.Get(f, "CancelBtn")).PerformClick();
				return true;
			};
			// Yes keeps a blank project built from the templates.
			ide.Ui.Answers["MessageBoxForm"] = delegate(Form f) { f.DialogResult = DialogResult.Yes; return true; };
			string dir = NewProject("Installation Package", "Blank");
			try
			{
				DataSet p = Project;
				Assert.Equal("MSI4Data", p.DataSetName);
				Assert.True(File.Exists(Path.Combine(dir, "Blank.asproj.xml")));
				// The templates provide a product code in braces, standard dialogs and sequences,
				// but no build configuration.
				Assert.StartsWith("{", p.Tables["Property"].Select("Property='ProductCode'")[0]["Value"].ToString());
				Assert.NotEmpty(p.Tables["Dialog"].Select("Dialog='WelcomeDlg'"));
				Assert.NotEmpty(p.Tables["InstallExecuteSequence"].Select("Action='InstallFiles'"));
				Assert.Empty(p.Tables["ASBuildConfig"].Rows);
			}
			finally
			{
				ide.Ui.Answers.Remove("MSIWizard");
				Close();
			}
		}
	}
}
