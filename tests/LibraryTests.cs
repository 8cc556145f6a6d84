/*
 * Tests three areas of the library: the Project Explorer tree that Tree.AttachTree and
 * Tree.DetachTree build for each format plugin, Utility's merge module cache and summary stream
 * helpers run on packages made by msitools' msibuild and msiinfo, and a few project helpers. The
 * constructor gives each test instance its own temporary folder and Dispose deletes it. Package
 * tests write .idt files there and run the tools with that folder as their working directory. Tree
 * tests use stub pages, format plugins and a stub main form. Tests that set the static
 * Utility.CurrentProject reset it in a finally block.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;
using NETXP.Controls.Bars;
using NETXP.Controls.Docking;
using Xunit;

namespace ObleNix.Tests
{
	/// <summary>
	/// The Project Explorer that Tree builds for each format, and Utility's merge module and
	/// summary information helpers on packages made with msitools.
	/// </summary>
	[Collection("Project")]
	public class LibraryTests : IDisposable
	{
		/// <summary>
		/// Per-instance scratch folder; the GUID in "N" form makes its name unique for each test
		/// instance.
		/// </summary>
		private readonly string dir;

		public LibraryTests()
		{
			dir = Path.Combine(Path.GetTempPath(), "librarytests" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
		}

		public void Dispose()
		{
			// The recursive delete also removes the .idt files, the packages and summary.bin that
			// the tests leave behind.
			Directory.Delete(dir, true);
		}

		#region Project Explorer
		/// <summary>
		/// A tree page as Cylerio.ObleNix.UI declares it: ShortName and Category.
		/// </summary>
		private class Page : IPlugin, ITreePlugin
		{
			public string ShortName { get; set; }
			public string Category { get; set; }
			/// <summary>
			/// AttachTree adds one and DetachTree takes one away, so a test can see which pages
			/// Tree attached and that detaching balances it out.
			/// </summary>
			public int Attached;
			public string LongName { get { return ShortName + " page"; } }
			public string Description { get { return ""; } }
			public Image Image { get { return new Bitmap(16, 16); } }
			public void AttachTree() { Attached++; }
			public void DetachTree() { Attached--; }
			public void Selected(object sender, EventArgs e) { }
			public void GetPluginInfo(out PluginInfo info) { info = null; }
			public void SetPluginInfo(PluginInfo info) { }
			public object Settings { get { return null; } set { } }
			public void SaveSettings() { }
			public void LoadSettings() { }
			public void ResetSettings() { }
			public void Attach(IMainForm mainForm) { }
			public void Detach() { }
		}

		private class FormatPlugin : IFormatPlugin
		{
			public string Format { get; set; }
			public string DisplayName { get { return Format; } }
			public string Description { get { return Format; } }
			public Icon Icon { get { return null; } }
			public IBuildSystem CreateBuildSystem() { return null; }
			public DataSet CreateNewProject(string projectDir, string projectName) { return null; }
			public void AssignProject(DataSet prj) { }
			public void ProjectAttach() { }
			public void ProjectDetach() { }
		}

		private class MainForm : IMainForm
		{
			/// <summary>
			/// The TreeView that Tree fills; category nodes go at its top level and page nodes
			/// under them.
			/// </summary>
			private readonly TreeView explorer = new TreeView();
			private readonly PluginManager plugins = new PluginManager();
			public TreeView ProjectExplorer { get { return explorer; } }
			public PluginManager PluginManager { get { return plugins; } }
			public ContainerControl CentralControl { get { return null; } }
			public DataSet Project { get { return null; } }
			public CommandBarManager CommandBarManager { get { return null; } }
			public DockingManager DockingManager { get { return null; } }
			public CommandBar ToolBar { get { return null; } }
			public CommandBar MainMenu { get { return null; } }
			public NETXP.Controls.Bars.StatusBar StatusBar { get { return null; } }
			public ListView TaskList { get { return null; } }
			public ComboBox OutputCombo { get { return null; } }
			public TextBox OutputText { get { return null; } }
			public PropertyGrid PropertyGrid { get { return null; } }
			public Form FormObject { get { return null; } }
			public object SettingsObject { get { return null; } }
			/// <summary>
			/// Rethrows, so an error that Tree reports through the main form fails the test instead
			/// of being swallowed.
			/// </summary>
			public void HandleException(Exception x, ErrorLevel level) { throw x; }
			public void Scale(Font oldFont, Font newFont) { }
			public void GetLicenseDetails(out int copies, out string serial) { copies = 0; serial = null; }
			public DockObject GetDockContent(string title) { return null; }
			public void ProjectChanged() { }
			public void ClearCentralControl() { }
			public event EventHandler DocumentClosed;
			public event EventHandler DocumentOpened;
		}

		/// <summary>
		/// A main form with every tree page Cylerio.ObleNix.UI has loaded, in an order of its own.
		/// </summary>
		private static MainForm WithAllPages()
		{
			MainForm mf = new MainForm();
			// Each entry is "Category:ShortName"; "Advanced:MSIEdit" gives Category "Advanced" and
			// ShortName "MSIEdit". The list is in ordinal order of short name, so the positions
			// the tests assert come from Tree and not from this list.
			string[] pages = {
				"Additional Install Actions:AppPaths", "Dependencies:AppSearch", "Additional Install Actions:Assembly",
				"Additional Install Actions:Associations", "Additional Install Actions:COM", "General:CUBInfo",
				"Custom Functionality:CustomActions", "Dependencies:Dependencies", "Additional Install Actions:Env",
				"Product Installation:Files", "Custom Functionality:ICESeq", "Additional Install Actions:Ini",
				"Advanced:MSIEdit", "General:MSMDist", "General:MSMExclus", "General:MSMInfo", "Dependencies:MSMModules",
				"Dependencies:MergeModules", "Additional Install Actions:NTServices", "Additional Install Actions:ODBC",
				"General:PCPInfo", "Advanced:PathVar", "General:ProdComp", "General:ProdDist", "General:ProdFeat",
				"General:ProdInfo", "General:ProdLoc", "Advanced:Properties", "Additional Install Actions:PublishComp",
				"General:RawBuild", "Product Installation:Registry", "Custom Functionality:Sequences",
				"Product Installation:Shortcuts", "User Interface:UIForms", "User Interface:UIStyle" };
			foreach (string p in pages)
			{
				Page page = new Page();
				page.Category = p.Split(':')[0];
				page.ShortName = p.Split(':')[1];
				mf.PluginManager.Plugins.Add(page);
			}
			return mf;
		}

		/// <summary>
		/// Returns the short name of the page at a category index and page index; a missing index
		/// throws, which fails the test.
		/// </summary>
		private static string PageAt(MainForm mf, int category, int page)
		{
			// Page nodes carry their ITreePlugin in Tag, while category nodes carry none, as the
			// assertion on Nodes[0].Tag checks.
			TreeNode node = mf.ProjectExplorer.Nodes[category].Nodes[page];
			return ((ITreePlugin)node.Tag).ShortName;
		}

		[Fact]
		public void Tree_GivesEachFormatItsPagesWhereThePagesLookForThem()
		{
			MainForm mf = WithAllPages();
			FormatPlugin msi = new FormatPlugin();
			msi.Format = "MSI4";
			Tree.AttachTree(mf, msi);
			Assert.Equal("General", mf.ProjectExplorer.Nodes[0].Text);
			Assert.Null(mf.ProjectExplorer.Nodes[0].Tag);
			// MSI4 puts ProdFeat second under General and shows seven categories, with
			// MergeModules but not MSMInfo.
			Assert.Equal("ProdFeat", PageAt(mf, 0, 1));
			Assert.Equal("UIForms", PageAt(mf, 1, 0));
			Assert.Equal("CustomActions", PageAt(mf, 4, 0));
			Assert.Equal(7, mf.ProjectExplorer.Nodes.Count);
			Assert.Null(DirEditorFind(mf, "MSMInfo"));
			Assert.NotNull(DirEditorFind(mf, "MergeModules"));
			Tree.DetachTree(mf, msi);
			// DetachTree empties the explorer, so each format below starts from a bare tree.
			Assert.Equal(0, mf.ProjectExplorer.Nodes.Count);

			FormatPlugin msm = new FormatPlugin();
			msm.Format = "MSM4";
			Tree.AttachTree(mf, msm);
			// MSM4 puts ProdComp where MSI4 has ProdFeat, and shows MSMModules instead of
			// ProdFeat.
			Assert.Equal("ProdComp", PageAt(mf, 0, 1));
			Assert.Equal("UIForms", PageAt(mf, 1, 0));
			Assert.Equal("CustomActions", PageAt(mf, 4, 0));
			Assert.NotNull(DirEditorFind(mf, "MSMModules"));
			Assert.Null(DirEditorFind(mf, "ProdFeat"));
			Tree.DetachTree(mf, msm);

			FormatPlugin cub = new FormatPlugin();
			cub.Format = "CUB4";
			Tree.AttachTree(mf, cub);
			// CUB4 opens with CUBInfo, and its second category holds CustomActions followed by
			// ICESeq.
			Assert.Equal("CUBInfo", PageAt(mf, 0, 0));
			Assert.Equal("CustomActions", PageAt(mf, 1, 0));
			Assert.Equal("ICESeq", PageAt(mf, 1, 1));
			Tree.DetachTree(mf, cub);

			FormatPlugin pcp = new FormatPlugin();
			pcp.Format = "PCP4";
			Tree.AttachTree(mf, pcp);
			Assert.Equal("PCPInfo", PageAt(mf, 0, 0));
			// PCP4 starts with PCPInfo and has no Files page.
			Assert.Null(DirEditorFind(mf, "Files"));
			Tree.DetachTree(mf, pcp);
		}

		[Fact]
		public void Tree_AttachesThePagesItShowsAndDetachesThemAgain()
		{
			MainForm mf = WithAllPages();
			FormatPlugin cub = new FormatPlugin();
			cub.Format = "CUB4";
			Tree.AttachTree(mf, cub);
			// For CUB4 the first page of the second category is CustomActions, as the previous
			// test asserts.
			Page custom = (Page)mf.ProjectExplorer.Nodes[1].Nodes[0].Tag;
			Page files = null;
			// Every plugin that WithAllPages adds is a Page, so the cast in the loop holds.
			foreach (Page p in mf.PluginManager.Plugins)
				if (p.ShortName == "Files")
					files = p;
			Assert.Equal(1, custom.Attached);
			// Files is not shown for CUB4 and stays unattached: Tree attaches only the pages it
			// places in the tree.
			Assert.Equal(0, files.Attached);

			Tree.DetachTree(mf, cub);
			Assert.Equal(0, custom.Attached);
		}

		/// <summary>
		/// Searches every category and returns the first page node whose plugin has the short name,
		/// or null.
		/// </summary>
		private static TreeNode DirEditorFind(MainForm mf, string shortName)
		{
			foreach (TreeNode category in mf.ProjectExplorer.Nodes)
				foreach (TreeNode page in category.Nodes)
					if (((ITreePlugin)page.Tag).ShortName == shortName)
						return page;
			return null;
		}
		#endregion

		#region Packages
		private void Idt(string table, string text)
		{
			// msibuild reads tab-separated tables: a line of column names, a line of column types,
			// a line with the table name and its key columns, then the rows. Lines are turned into
			// CRLF, and the UTF-8 encoding is written without a byte order mark, so the file
			// starts directly with the column names.
			File.WriteAllText(Path.Combine(dir, table + ".idt"), text.Replace("\n", "\r\n"), new UTF8Encoding(false));
		}

		private void Run(string program, string args)
		{
			// The working directory is the scratch folder, so relative names such as My.msm and
			// the .idt files resolve there; a nonzero exit code fails the test.
			ProcessStartInfo psi = new ProcessStartInfo(program, args);
			psi.WorkingDirectory = dir;
			psi.UseShellExecute = false;
			Process p = Process.Start(psi);
			p.WaitForExit();
			Assert.Equal(0, p.ExitCode);
		}

		[Fact]
		public void PopulateCachedPath_ReadsAModuleSignatureSummaryFilesDependenciesAndExclusions()
		{
			Idt("ModuleSignature", "ModuleID\tLanguage\tVersion\ns72\ti2\ts32\nModuleSignature\tModuleID\tLanguage\nMyModule.11111111_2222_3333_4444_555555555555\t1033\t1.2.3\n");
			Idt("ModuleDependency", "ModuleID\tModuleLanguage\tRequiredID\tRequiredLanguage\tRequiredVersion\ns72\ti2\ts72\ti2\tS32\nModuleDependency\tModuleID\tModuleLanguage\tRequiredID\tRequiredLanguage\nMyModule.11111111_2222_3333_4444_555555555555\t1033\tCRT.AAAAAAAA_BBBB_CCCC_DDDD_EEEEEEEEEEEE\t0\t8.0\n");
			Idt("ModuleExclusion", "ModuleID\tModuleLanguage\tExcludedID\tExcludedLanguage\tExcludedMinVersion\tExcludedMaxVersion\ns72\ti2\ts72\ti2\tS32\tS32\nModuleExclusion\tModuleID\tModuleLanguage\tExcludedID\tExcludedLanguage\nMyModule.11111111_2222_3333_4444_555555555555\t1033\tOld.FFFFFFFF_BBBB_CCCC_DDDD_EEEEEEEEEEEE\t1033\t1.0\t2.0\n");
			// The first file's name is in "short|long" form; the assertion further down expects
			// the long name, lowercased, in row order: "readme.txt", then "lib.dll".
			Idt("File", "File\tComponent_\tFileName\tFileSize\tVersion\tLanguage\tAttributes\tSequence\ns72\ts72\tl255\ti4\tS72\tS20\tI2\ti2\nFile\tFile\nf1\tC1\tREADME~1.TXT|ReadMe.txt\t10\t\t\t0\t1\nf2\tC1\tLIB.DLL\t20\t1.0\t\t0\t2\n");
			string msm = Path.Combine(dir, "My.msm");
			// The assertions below read the module's Name from the first -s value and its Author
			// from the second.
			Run("msibuild", "My.msm -s \"My Module\" Me \"Intel;1033\" {11111111-2222-3333-4444-555555555555}");
			Run("msibuild", "My.msm -i ModuleSignature.idt -i ModuleDependency.idt -i ModuleExclusion.idt -i File.idt");

			// Scans the folder and fills Utility.CachedMSMInfo, keyed by each module's full path,
			// which here is Path.Combine(dir, "My.msm").
			Utility.PopulateCachedPath(null, dir);

			ObjMergeModule m = (ObjMergeModule)Utility.CachedMSMInfo[msm];
			Assert.Equal("MyModule.11111111_2222_3333_4444_555555555555", m.ModuleID);
			Assert.Equal(1033, m.Language);
			Assert.Equal("1.2.3", m.Version);
			Assert.Equal("My Module", m.Name);
			Assert.Equal("Me", m.Author);
			Assert.Equal(new string[] {"readme.txt", "lib.dll"}, new ArrayListOf(m.Files).Items);
			Assert.Single(m.Dependencies);
			Assert.Equal("CRT.AAAAAAAA_BBBB_CCCC_DDDD_EEEEEEEEEEEE", m.Dependencies[0].ModuleID);
			Assert.Equal(0, m.Dependencies[0].Language);
			Assert.Equal("8.0", m.Dependencies[0].Version);
			Assert.Single(m.Exclusions);
			// The excluded minimum and maximum versions are joined with a hyphen: "1.0" and "2.0"
			// give "1.0-2.0".
			Assert.Equal("1.0-2.0", m.Exclusions[0].Version);

			// A second look at the path comes from the cache.
			ObjMergeModule again = new ObjMergeModule();
			again.FullPath = msm;
			// With FullPath already cached, the ref argument is replaced by the cached object, so
			// Assert.Same passes.
			Utility.GetExtendedModuleInfo(ref again, false);
			Assert.Same(m, again);
		}

		private class ArrayListOf
		{
			public string[] Items;
			/// <summary>
			/// Copies the StringCollection into an array so that Assert.Equal compares the names
			/// element by element.
			/// </summary>
			public ArrayListOf(System.Collections.Specialized.StringCollection c)
			{
				Items = new string[c.Count];
				c.CopyTo(Items, 0);
			}
		}

		[Fact]
		public void SummaryProperties_AreReadAndWrittenByEitherNameOfTheirIds()
		{
			Run("msibuild", "t.msi -s \"My Product\" Me \"Intel;1033\" {11111111-2222-3333-4444-555555555555}");
			// Dumps the raw summary information stream to summary.bin. The stream's name begins
			// with the control character 0x05, which printf produces inside the shell command.
			Run("sh", "-c \"msiinfo extract t.msi \\\"$(printf '\\005SummaryInformation')\\\" > summary.bin\"");
			MemoryStream stream = new MemoryStream();
			byte[] data = File.ReadAllBytes(Path.Combine(dir, "summary.bin"));
			stream.Write(data, 0, data.Length);

			// Each Get and Set call works from the stream's current position, so the stream is
			// rewound before every call.
			stream.Seek(0, SeekOrigin.Begin);
			Assert.Equal("Intel;1033", Utility.GetSummaryProperty(stream, PropertyIDs.Platform));
			stream.Seek(0, SeekOrigin.Begin);
			Assert.Equal("{11111111-2222-3333-4444-555555555555}", Utility.GetSummaryProperty(stream, PropertyIDs.PackageCode));
			stream.Seek(0, SeekOrigin.Begin);
			Assert.Equal("My Product", Utility.GetSummaryProperty(stream, PropertyIDs.Subject));

			stream.Seek(0, SeekOrigin.Begin);
			Utility.SetSummaryProperty(stream, PropertyIDs.Title, "ICE Database");
			stream.Seek(0, SeekOrigin.Begin);
			Utility.SetSummaryProperty(stream, PropertyIDs.PID_AUTHOR, "Somebody Else");
			stream.Seek(0, SeekOrigin.Begin);
			// Title was written under one name and is read back under the other, and the same goes
			// for Author, so each id answers to both names.
			Assert.Equal("ICE Database", Utility.GetSummaryProperty(stream, PropertyIDs.PID_TITLE));
			stream.Seek(0, SeekOrigin.Begin);
			Assert.Equal("Somebody Else", Utility.GetSummaryProperty(stream, PropertyIDs.Author));
			stream.Seek(0, SeekOrigin.Begin);
			// The template written by msibuild is still intact after the other two writes.
			Assert.Equal("Intel;1033", Utility.GetSummaryProperty(stream, PropertyIDs.PID_TEMPLATE));
		}
		#endregion

		#region Project helpers
		[Fact]
		public void NewIds_SkipEveryTakenNumberWhateverTheRowOrder()
		{
			DataSet prj = new DataSet();
			prj.Tables.Add("ASDataSrc").Columns.Add("ASDataSrc");
			// Binary2 is added before Binary1, so the next ID cannot simply follow the last row;
			// the expected result is Binary3.
			prj.Tables["ASDataSrc"].Rows.Add("Binary2");
			prj.Tables["ASDataSrc"].Rows.Add("Binary1");
			DataTable strings = prj.Tables.Add("ASString");
			strings.Columns.Add("ASString");
			strings.Columns.Add("Language", typeof(int));
			strings.Columns.Add("Value");
			strings.Rows.Add("IDS_DIALOG2", 1033, "b");
			strings.Rows.Add("IDS_DIALOG1", 1033, "a");
			DataTable config = prj.Tables.Add("ASConfig");
			config.Columns.Add("Name");
			config.Columns.Add("Value");
			// The project's default language row, 1033, the same as the language of the existing
			// strings.
			config.Rows.Add("DefaultLanguage", "1033");
			Utility.CurrentProject = prj;
			try
			{
				Assert.Equal("Binary3", Utility.NewBinaryID());
				Utility.NewStringTbl("Dialog", "c");
				// IDS_DIALOG1 and IDS_DIALOG2 are taken, so the new "Dialog" string is expected to
				// get IDS_DIALOG3 with value "c".
				Assert.Single(strings.Select("ASString='IDS_DIALOG3' AND Value='c'"));
			}
			finally
			{
				// CurrentProject is static, and resetting it keeps this project out of later
				// tests.
				Utility.CurrentProject = null;
			}
		}

		[Fact]
		public void DosDate_RoundTripsADayWhoseFileTimeHasTheLowWordsTopBitSet()
		{
			int dosDate = (int)Utility.GetDOSDateField(new DateTime(2001, 1, 1, 12, 0, 0));
			// Noon on 1 January 2001 goes in and midnight of that day comes back in UTC: only the
			// date is expected to survive the round trip.
			Assert.Equal(new DateTime(2001, 1, 1), Utility.GetDateTime(dosDate).ToUniversalTime());
		}

		[Fact]
		public void ExtractAssemblyAttributes_NeutralAssembly_StoresCultureNeutral()
		{
			// The test uses the library's own culture-neutral assembly as its input file.
			string asm = typeof(Utility).Assembly.Location;
			DataSet prj = new DataSet();
			prj.Tables.Add("MsiAssembly").Columns.Add("Component_");
			prj.Tables["MsiAssembly"].Columns.Add("Attributes");
			prj.Tables["MsiAssembly"].Rows.Add("Lib", "0");
			DataTable names = prj.Tables.Add("MsiAssemblyName");
			names.Columns.Add("Component_");
			names.Columns.Add("Name");
			names.Columns.Add("Value");
			prj.Tables.Add("Component").Columns.Add("Component");
			prj.Tables["Component"].Columns.Add("KeyPath");
			// Together these rows lead from the assembly's component to its file: Component's
			// KeyPath LibFile, ASFileSrc mapping LibFile to path variable Path1 and the file name,
			// and ASPathVar giving Path1 the folder with a trailing separator.
			prj.Tables["Component"].Rows.Add("Lib", "LibFile");
			prj.Tables.Add("ASFileSrc").Columns.Add("File_");
			prj.Tables["ASFileSrc"].Columns.Add("ASPathVar_");
			prj.Tables["ASFileSrc"].Columns.Add("Name");
			prj.Tables["ASFileSrc"].Rows.Add("LibFile", "Path1", Path.GetFileName(asm));
			prj.Tables.Add("ASPathVar").Columns.Add("ASPathVar");
			prj.Tables["ASPathVar"].Columns.Add("Value");
			prj.Tables["ASPathVar"].Rows.Add("Path1", Path.GetDirectoryName(asm) + Path.DirectorySeparatorChar);

			Utility.ExtractAssemblyAttributes(prj);
			// The helper is expected to add Name and Culture rows to MsiAssemblyName, with
			// "neutral" as the culture.
			Assert.Single(names.Select("Name='Name' AND Value='Cylerio.ObleNix.Library'"));
			Assert.Single(names.Select("Name='Culture' AND Value='neutral'"));
		}
		#endregion
	}
}
