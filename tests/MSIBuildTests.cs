/*
 * Tests that build a small MSI project through the plugin's build system and then inspect what it
 * wrote. The constructor links the cabinet tools next to the test host and writes the source files
 * into a fresh temporary folder. MakeProject fills a DataSet with MSI tables and AS* project
 * tables, adding one set of build rows per configuration, and round-trips it through XML. Build
 * wires up the plugin and blocks until BuildDone fires. ReadPackage converts the built package
 * back to a DataSet, and the tests check its tables, properties, disk layout and log, calling
 * msiinfo and msiextract for what the DataSet cannot show.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Cylerio.ObleNix.Formats;
using Cylerio.ObleNix.Plugins;
using Xunit;

namespace ObleNix.Tests
{
	/// <summary>
	/// The MSI build (Build, Batch Build, BLDCMD) through the MSI plugin as the IDE calls it, on a
	/// small .asproj.xml project: two features, three components in two folders, two files, a
	/// registry value, strings in English and German, and build configurations.
	/// </summary>
	[Collection("MSIBuild")]
	public class MSIBuildTests : IDisposable
	{
		/// <summary>
		/// Root of this test's files: the source tree, the saved project, and one output folder per
		/// configuration name (dir/&lt;config&gt;/DISK1...). xUnit makes a new instance for each
		/// test, so every test gets its own folder, and Dispose removes it.
		/// </summary>
		readonly string dir;
		/// <summary>
		/// Folder that the ASPathVar rows point at, so the build reads App.exe and Readme.txt from
		/// here.
		/// </summary>
		readonly string srcDir;

		public MSIBuildTests()
		{
			// The build starts the cabinet tools from Application.StartupPath, which is the test
			// host's folder here.
			foreach (string tool in new string[] { "MakeCab.exe", "CabArc.exe" })
			{
				// Uses ln, so the constructor needs a Unix-like host. -f replaces a link left by
				// an earlier test, and WaitForExit makes sure the link exists before any build
				// starts.
				Process.Start("ln", "-sf \"" + Path.Combine(AppFolder.App, tool) + "\" \"" + Path.Combine(System.Windows.Forms.Application.StartupPath, tool) + "\"").WaitForExit();
			}
			dir = Path.Combine(Path.GetTempPath(), "MSIBuildTests_" + Guid.NewGuid().ToString("N"));
			srcDir = Path.Combine(dir, "src");
			Directory.CreateDirectory(Path.Combine(srcDir, "bin"));
			Directory.CreateDirectory(Path.Combine(srcDir, "doc"));
			// Each file is 700 KB, so the two together pass the 1 MB disk limit in the split test
			// while each fits alone. Different seeds give the two files different contents.
			File.WriteAllBytes(Path.Combine(srcDir, "bin", "App.exe"), Filler(700 * 1024, 1));
			File.WriteAllBytes(Path.Combine(srcDir, "doc", "Readme.txt"), Filler(700 * 1024, 2));
			// Not part of any component; the ASSupportFile row names it, and the first test
			// expects it copied to the root of DISK1.
			File.WriteAllText(Path.Combine(srcDir, "Notes.txt"), "support file");
		}

		public void Dispose()
		{
			// Cleanup failures are ignored so that a locked or missing folder cannot fail a test
			// after its asserts have passed.
			try { Directory.Delete(dir, true); } catch (Exception) { }
		}

		#region Project
		/// <summary>
		/// Same size and seed give the same bytes each time, so file sizes and extracted contents
		/// can be compared.
		/// </summary>
		static byte[] Filler(int size, int seed)
		{
			byte[] b = new byte[size];
			new Random(seed).NextBytes(b);
			return b;
		}

		/// <summary>
		/// Adds a table from "name:type" columns in MSI notation (s72, S255, l0, L64, i2, I4, v0); a
		/// trailing * marks a key column.
		/// </summary>
		static DataTable AddTable(DataSet ds, string name, params string[] cols)
		{
			DataTable t = ds.Tables.Add(name);
			foreach (string spec in cols)
			{
				// Trace for "Sequence:i4*": the star is trimmed and the split gives ["Sequence",
				// "i4"], so the column is int, not nullable and a key. "Value:l0" gives a string
				// with MaxLength 0 that is marked Localized, and "Name:L255" is the same but
				// nullable.
				string[] p = spec.TrimEnd('*').Split(':');
				char kind = p[1][0];
				// i2 maps to short, every other i to int, v to byte[], and s, S, l and L to
				// string.
				Type type = char.ToLower(kind) == 'i' ? (p[1].EndsWith("2") ? typeof(short) : typeof(int)) : char.ToLower(kind) == 'v' ? typeof(byte[]) : typeof(string);
				DataColumn c = t.Columns.Add(p[0], type);
				// The case of the type letter decides nullability: an upper-case letter allows
				// DBNull.
				c.AllowDBNull = char.IsUpper(kind);
				if (spec.EndsWith("*"))
					c.ExtendedProperties["IsKey"] = true;
				if (type == typeof(string))
					c.ExtendedProperties["MaxLength"] = int.Parse(p[1].Substring(1));
				if (char.ToLower(kind) == 'l')
					c.ExtendedProperties["Localized"] = true;
			}
			return t;
		}

		/// <summary>
		/// A summary information property set (one section) as the project's template holds it.
		/// </summary>
		static byte[] SummaryStream()
		{
			// A fixed date keeps the stream's bytes the same on every run.
			DateTime now = new DateTime(2004, 1, 1);
			// Each entry is property id, variant type (2 VT_I2, 3 VT_I4, 30 VT_LPSTR, 64
			// VT_FILETIME) and value. Property 7, the template string, carries platform and
			// language, which the build is expected to rewrite per configuration.
			object[][] props = new object[][] {
				new object[] { 1, 2, 1252 },
				new object[] { 2, 30, "Installation Database" },
				new object[] { 3, 30, "Template" },
				new object[] { 4, 30, "Template" },
				new object[] { 5, 30, "Installer,MSI,Database" },
				new object[] { 6, 30, "Template" },
				new object[] { 7, 30, "Intel;1033" },
				new object[] { 9, 30, "{00000000-0000-0000-0000-000000000000}" },
				new object[] { 11, 64, now },
				new object[] { 12, 64, now },
				new object[] { 13, 64, now },
				new object[] { 14, 3, 200 },
				new object[] { 15, 3, 2 },
				new object[] { 18, 30, "Template" },
				new object[] { 19, 3, 2 } };
			MemoryStream values = new MemoryStream();
			BinaryWriter vw = new BinaryWriter(values);
			int[] offsets = new int[props.Length];
			// Offsets count from the start of the section, whose header is size and count (8
			// bytes) plus an id/offset pair per property (8 bytes each). With 15 properties the
			// first value begins at 128.
			int start = 8 + props.Length * 8;
			for (int i = 0; i < props.Length; i++)
			{
				// The offset of each value is the header size plus the bytes of values written so
				// far.
				offsets[i] = start + (int)values.Length;
				int type = (int)props[i][1];
				vw.Write(type);
				if (type == 30)
				{
					// The length counts the trailing NUL and the entry is padded to four bytes.
					// "Template" plus NUL is 9 bytes, so the entry takes 4+4+9=17 bytes, and three
					// zero bytes bring it to 20. Each entry begins aligned because every earlier
					// entry ends aligned.
					byte[] s = Encoding.ASCII.GetBytes((string)props[i][2] + "\0");
					vw.Write(s.Length);
					vw.Write(s);
					while (values.Length % 4 != 0) vw.Write((byte)0);
				}
				else if (type == 64)
					vw.Write(((DateTime)props[i][2]).ToFileTime());
				else
					vw.Write((int)props[i][2]);
			}
			vw.Flush();

			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ms);
			// Written little-endian, this int gives the byte-order mark FE FF followed by a zero
			// format word. Then come two OS version words, a 16-byte zero class id and a section
			// count of 1.
			w.Write(0x0000FFFE);
			w.Write((short)0x0A05);
			w.Write((short)2);
			w.Write(new byte[16]);
			w.Write(1);
			// Format id of the summary information property set; its section offset of 48 equals
			// the 28-byte header plus this 16-byte id and the 4-byte offset itself.
			w.Write(new Guid("F29F85E0-4FF9-1068-AB91-08002B27B3D9").ToByteArray());
			w.Write(48);
			// Section size, header and values together.
			w.Write(start + (int)values.Length);
			w.Write(props.Length);
			for (int i = 0; i < props.Length; i++)
			{
				w.Write((int)props[i][0]);
				w.Write(offsets[i]);
			}
			// The values must follow the id/offset table directly, or the offsets computed from
			// start would point at the wrong bytes.
			w.Write(values.ToArray());
			w.Flush();
			return ms.ToArray();
		}

		/// <summary>
		/// Writes the project as the IDE saves it and reads it back as the IDE opens it.
		/// </summary>
		DataSet MakeProject(params object[][] configs)
		{
			// CaseSensitive keeps the Select filters on key values exact.
			DataSet ds = new DataSet("MSI4Data");
			ds.CaseSensitive = true;

			DataTable t = AddTable(ds, "Property", "Property:s72*", "Value:l0");
			// A string reference, resolved per configuration language from ASString: the tests
			// expect "Test App" for 1033 and "Testanwendung" for 1031, while the project keeps the
			// reference.
			t.Rows.Add("ProductName", "{{@IDS_PRODUCTNAME}}");
			t.Rows.Add("ProductCode", "{8D3B5E7A-0C2B-4C34-9E35-3C1F0E7A1111}");
			t.Rows.Add("UpgradeCode", "{8D3B5E7A-0C2B-4C34-9E35-3C1F0E7A2222}");
			t.Rows.Add("ProductVersion", "1.0.0");
			t.Rows.Add("Manufacturer", "Test Company");
			t.Rows.Add("ProductLanguage", "1033");

			t = AddTable(ds, "Directory", "Directory:s72*", "Directory_Parent:S72", "DefaultDir:l255");
			t.Rows.Add("TARGETDIR", null, "SourceDir");
			// ".:PFiles" and "TESTAPP|Test App" are MSI DefaultDir forms; the uncompressed test
			// expects files under PFiles/Test App, so the build lays them out by the source part
			// and the long name.
			t.Rows.Add("ProgramFilesFolder", "TARGETDIR", ".:PFiles");
			t.Rows.Add("INSTALLDIR", "ProgramFilesFolder", "TESTAPP|Test App");
			t.Rows.Add("DOCDIR", "INSTALLDIR", "Docs");

			t = AddTable(ds, "Component", "Component:s72*", "ComponentId:S38", "Directory_:s72", "Attributes:i2", "Condition:S255", "KeyPath:S72");
			t.Rows.Add("C_App", "{8D3B5E7A-0C2B-4C34-9E35-3C1F0E7A0001}", "INSTALLDIR", 0, null, "App.exe");
			t.Rows.Add("C_Doc", "{8D3B5E7A-0C2B-4C34-9E35-3C1F0E7A0002}", "DOCDIR", 0, null, "Readme.txt");
			// Attributes 4 makes the registry value Reg1 the component's key path, as the MSI
			// Component table defines it.
			t.Rows.Add("C_Reg", "{8D3B5E7A-0C2B-4C34-9E35-3C1F0E7A0003}", "INSTALLDIR", 4, null, "Reg1");

			t = AddTable(ds, "Feature", "Feature:s38*", "Feature_Parent:S38", "Title:L64", "Description:L255", "Display:I2", "Level:i2", "Directory_:S72", "Attributes:i2");
			t.Rows.Add("ProgFiles", null, "{{@IDS_PRODUCTNAME}}", null, 1, 3, "INSTALLDIR", 0);
			t.Rows.Add("Docs", "ProgFiles", "Docs", null, 3, 3, null, 0);

			t = AddTable(ds, "FeatureComponents", "Feature_:s38*", "Component_:s72*");
			t.Rows.Add("ProgFiles", "C_App");
			t.Rows.Add("ProgFiles", "C_Reg");
			t.Rows.Add("Docs", "C_Doc");

			t = AddTable(ds, "File", "File:s72*", "Component_:s72", "FileName:l255", "FileSize:i4", "Version:S72", "Language:S20", "Attributes:I2", "Sequence:i4");
			t.Rows.Add("App.exe", "C_App", "App.exe", 0, null, null, 0x200, 1);
			// 0x4000 marks Readme.txt as compressed. After an uncompressed build the first test
			// expects 0x200 alone on both files, so the build clears that bit.
			t.Rows.Add("Readme.txt", "C_Doc", "Readme.txt", 0, null, null, 0x200 | 0x4000, 2);

			t = AddTable(ds, "Registry", "Registry:s72*", "Root:i2", "Key:l255", "Name:L255", "Value:L0", "Component_:s72");
			t.Rows.Add("Reg1", 2, "Software\\Test Company\\Test App", "Installed", "1", "C_Reg");

			t = AddTable(ds, "Media", "DiskId:i2*", "LastSequence:i4", "DiskPrompt:L64", "Cabinet:S255", "VolumeLabel:S32", "Source:S72");
			// LastSequence starts at 1 though the files reach sequence 2; the tests expect the
			// build to rewrite it, to 2 on one disk or to 1 and 2 across two disks.
			t.Rows.Add(1, 1, null, null, null, null);

			t = AddTable(ds, "InstallExecuteSequence", "Action:s72*", "Condition:S255", "Sequence:I2");
			t.Rows.Add("CostInitialize", null, 800);
			t.Rows.Add("FileCost", null, 900);
			t.Rows.Add("CostFinalize", null, 1000);
			t.Rows.Add("InstallValidate", null, 1400);
			t.Rows.Add("InstallInitialize", null, 1500);
			t.Rows.Add("InstallFiles", null, 4000);
			t.Rows.Add("WriteRegistryValues", null, 5000);
			t.Rows.Add("InstallFinalize", null, 6600);

			t = AddTable(ds, "_Validation", "Table:s32*", "Column:s32*", "Nullable:s4");
			t.Rows.Add("File", "File", "N");
			// A project-only row; the first test expects no AS* validation rows in the package.
			t.Rows.Add("ASConfig", "Name", "N");

			t = AddTable(ds, "_Streams", "Name:s62*", "Data:V0");
			// The name begins with character 5, as MSI names the summary information stream.
			t.Rows.Add("\x05SummaryInformation", SummaryStream());

			t = AddTable(ds, "ASConfig", "Name:s72*", "Value:S0");
			t.Rows.Add("DefaultLanguage", "1033");
			// The first configuration becomes the default that GetDefaultConfig returns in the
			// first test.
			t.Rows.Add("DefaultBuildConfig", configs[0][0]);

			t = AddTable(ds, "ASString", "ASString:s72*", "Language:i4*", "Value:S0");
			t.Rows.Add("IDS_PRODUCTNAME", 1033, "Test App");
			t.Rows.Add("IDS_PRODUCTNAME", 1031, "Testanwendung");

			t = AddTable(ds, "ASPathVar", "ASPathVar:s72*", "Value:s0");
			// Paths are stored with backslashes, as a Windows-saved project holds them.
			t.Rows.Add("Path1", (srcDir + "/bin/").Replace('/', '\\'));
			t.Rows.Add("Path2", (srcDir + "/doc/").Replace('/', '\\'));

			t = AddTable(ds, "ASFileSrc", "File_:s72*", "ASPathVar_:s72", "Name:s0");
			t.Rows.Add("App.exe", "Path1", "App.exe");
			t.Rows.Add("Readme.txt", "Path2", "Readme.txt");

			// Left empty, but the table exists as the project format includes it.
			AddTable(ds, "ASDataSrc", "ASDataSrc:s72*", "ASPathVar_:s72", "Name:s0");

			t = AddTable(ds, "ASSupportFile", "Path:s0*");
			t.Rows.Add(Path.Combine(srcDir, "Notes.txt"));

			DataTable build = AddTable(ds, "ASBuildConfig", "Name:s72*", "Branding:i2", "CertFile:S0", "PvkFile:S0", "GenerateAutoRun:i2", "GeneratePDF:i2", "Language:i4", "OutputPath:s0", "OutputFile:s0", "SchemaVersion:i2", "ExcludeFeatures:S0", "ProductCode:S38", "EnableUpdater:i2", "UpdateURL:S0", "Sequence:i4");
			DataTable boot = AddTable(ds, "ASBootStrap", "Config_:s72*", "Enable:i2", "CertFile:S0", "PvkFile:S0", "FileName:s0", "MSICommandLineArgs:S0", "ContinueIfOSNotFound:i2", "HelpFile:S0", "NoUI:i2", "RequiredOS:S0", "WebInstaller:i2", "BaseURL:S0", "SingleFile:I2");
			DataTable media = AddTable(ds, "ASMedia", "Config_:s72*", "FileStorageMethod:i2", "CABCompressionType:i2", "DiskSizeLimit:i4");
			foreach (object[] c in configs)
			{
				// name, language, storage method, disk size limit, excluded features
				string name = (string)c[0];
				// OutputPath ends in a separator, so packages land in dir/<name>/DISK1.
				// GenerateAutoRun 1 is why the first test expects AutoRun.inf. A fifth element
				// names the excluded features.
				build.Rows.Add(name, 0, null, null, 1, 0, c[1], Path.Combine(dir, name) + Path.DirectorySeparatorChar, "Test.msi", 200, c.Length > 4 ? c[4] : null, null, 0, null, 0);
				// The boot strapper is enabled, and the first test expects a warning (4) for it
				// rather than an error.
				boot.Rows.Add(name, 1, null, null, "Setup.exe", "/i \"@@MSIFile##\"", 0, null, 0, "4.0.950.0", 0, null, 0);
				// Storage method 2 leaves files uncompressed on disk and 0 puts a cabinet in the
				// package, per the tests; a size limit of 1 means 1 MB and 0 means no split.
				media.Rows.Add(name, c[2], 1, c[3]);
			}

			string file = Path.Combine(dir, "Test.asproj.xml");
			// The schema is saved with the data, so column types, nullability and the IsKey,
			// MaxLength and Localized extended properties come back on reading.
			ds.WriteXml(file, XmlWriteMode.WriteSchema);
			DataSet prj = new DataSet();
			prj.CaseSensitive = true;
			prj.ReadXml(file, XmlReadMode.ReadSchema);
			return prj;
		}
		#endregion

		#region Build and read back
		/// <summary>
		/// Builds as MSI.DoBuild does (the first configuration is Configuration, all of them are the
		/// batch) and waits for BuildDone.
		/// </summary>
		static IBuildSystem Build(DataSet prj, int[] doneCount, params string[] cfgs)
		{
			MSI plugin = new MSI();
			plugin.Settings = new MSISettings();
			plugin.AssignProject(prj);
			IBuildSystem bld = plugin.CreateBuildSystem();
			// Batch mode only when more than one configuration is passed; Configuration is always
			// the first one.
			bld.IsBatch = cfgs.Length > 1;
			bld.Project = prj;
			bld.Configuration = cfgs[0];
			bld.BatchConfigs = cfgs;
			// Empty search paths, since the project uses no merge modules.
			bld.MergeModuleSearchPaths = new StringCollection();
			ManualResetEvent done = new ManualResetEvent(false);
			// Counting calls lets the tests check that BuildDone fires once, even for a whole
			// batch.
			bld.BuildDone += delegate { doneCount[0]++; done.Set(); };
			bld.StartBuild();
			// Waits up to 180 seconds, then fails the test instead of hanging.
			Assert.True(done.WaitOne(180000), "the build did not end");
			// Gives the build a moment after BuildDone before its state and files are read.
			Thread.Sleep(200);
			return bld;
		}

		static string Log(IBuildSystem bld)
		{
			StringBuilder sb = new StringBuilder();
			foreach (string s in bld.Messages)
				sb.AppendLine(s);
			return sb.ToString();
		}

		static DataSet ReadPackage(string msi)
		{
			string xml = Path.GetTempFileName();
			// Round-trips the built package to XML with schema, so tests can query it like the
			// project.
			MSIXML.Converter.MSIToXML(msi, xml, "MSIData");
			DataSet ds = new DataSet();
			ds.CaseSensitive = true;
			ds.ReadXml(xml, XmlReadMode.ReadSchema);
			File.Delete(xml);
			return ds;
		}

		static string Property(DataSet pkg, string name)
		{
			// Throws IndexOutOfRangeException if no row has that name, which fails the test.
			return pkg.Tables["Property"].Select("Property='" + name + "'")[0]["Value"].ToString();
		}

		static string Run(string exe, string args)
		{
			ProcessStartInfo pi = new ProcessStartInfo(exe, args);
			pi.UseShellExecute = false;
			pi.RedirectStandardOutput = true;
			Process p = Process.Start(pi);
			// Reading all output before WaitForExit stops the child from blocking on a full pipe.
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output;
		}
		#endregion

		[Fact]
		public void Build_DefaultConfiguration_WritesPackageWithTablesRowsAndFiles()
		{
			DataSet prj = MakeProject(new object[] { "CD1033", 1033, 2, 0 });
			int[] done = { 0 };
			IBuildSystem bld = Build(prj, done, "CD1033");
			string log = Log(bld);

			Assert.True(bld.Succeeded, log);
			Assert.Equal(1, done[0]);
			string msi = Path.Combine(dir, "CD1033", "DISK1", "Test.msi");
			// GetOutputFile returns a backslash path; converting the separators lets it be
			// compared with the local path.
			Assert.Equal(msi, bld.GetOutputFile(bld.GetDefaultConfig()).Replace('\\', Path.DirectorySeparatorChar));
			Assert.True(File.Exists(msi), log);

			DataSet pkg = ReadPackage(msi);
			foreach (DataTable t in pkg.Tables)
				Assert.False(t.TableName.StartsWith("AS"), t.TableName);
			// In DataTable expressions * is a wildcard, so this finds any table whose name starts
			// with AS.
			Assert.Empty(pkg.Tables["_Validation"].Select("Table LIKE 'AS*'"));
			Assert.Single(pkg.Tables["_Validation"].Select("Table='File'"));
			Assert.Equal(2, pkg.Tables["File"].Rows.Count);
			Assert.Equal(3, pkg.Tables["Component"].Rows.Count);
			Assert.Equal(2, pkg.Tables["Feature"].Rows.Count);
			Assert.Equal("Software\\Test Company\\Test App", pkg.Tables["Registry"].Rows[0]["Key"].ToString());
			Assert.Equal("Test App", Property(pkg, "ProductName"));
			Assert.Equal("1033", Property(pkg, "ProductLanguage"));

			// Uncompressed: the files lie in DISK1 under the source names of their folders.
			Assert.Equal(700 * 1024, new FileInfo(Path.Combine(dir, "CD1033", "DISK1", "PFiles", "Test App", "App.exe")).Length);
			Assert.True(File.Exists(Path.Combine(dir, "CD1033", "DISK1", "PFiles", "Test App", "Docs", "Readme.txt")));
			Assert.True(File.Exists(Path.Combine(dir, "CD1033", "DISK1", "Notes.txt")));
			Assert.True(File.Exists(Path.Combine(dir, "CD1033", "DISK1", "AutoRun.inf")));
			foreach (DataRow f in pkg.Tables["File"].Rows)
				Assert.Equal(0x200, Convert.ToInt32(f["Attributes"]));

			// A new package code and the configuration's storage and language in the summary.
			string suminfo = Run("msiinfo", "suminfo \"" + msi + "\"");
			Assert.Contains("Intel;1033", suminfo);
			Assert.DoesNotContain("{00000000-0000-0000-0000-000000000000}", suminfo);
			Assert.Matches(@"\{[0-9A-F]{8}-[0-9A-F]{4}-[0-9A-F]{4}-[0-9A-F]{4}-[0-9A-F]{12}\}", suminfo);

			// The boot strapper the configuration enables cannot be made here: a warning, not an error.
			Assert.Contains("Warning: (4) ", log);
			Assert.DoesNotContain("Error:", log);
		}

		[Fact]
		public void BatchBuild_BuildsEachConfigurationInItsLanguage()
		{
			DataSet prj = MakeProject(new object[] { "CD1033", 1033, 2, 0 }, new object[] { "CD1031", 1031, 2, 0 });
			int[] done = { 0 };
			IBuildSystem bld = Build(prj, done, "CD1033", "CD1031");
			string log = Log(bld);

			Assert.True(bld.Succeeded, log);
			Assert.Equal(1, done[0]);
			DataSet en = ReadPackage(Path.Combine(dir, "CD1033", "DISK1", "Test.msi"));
			DataSet de = ReadPackage(Path.Combine(dir, "CD1031", "DISK1", "Test.msi"));
			Assert.Equal("Test App", Property(en, "ProductName"));
			Assert.Equal("Testanwendung", Property(de, "ProductName"));
			Assert.Equal("Testanwendung", de.Tables["Feature"].Select("Feature='ProgFiles'")[0]["Title"].ToString());
			Assert.Equal("1031", Property(de, "ProductLanguage"));
			Assert.Contains("Intel;1031", Run("msiinfo", "suminfo \"" + Path.Combine(dir, "CD1031", "DISK1", "Test.msi") + "\""));
			// The project itself keeps its string references.
			Assert.Equal("{{@IDS_PRODUCTNAME}}", prj.Tables["Property"].Select("Property='ProductName'")[0]["Value"].ToString());
		}

		[Fact]
		public void Build_ConfigurationNotInProject_FailsWithoutOutput()
		{
			DataSet prj = MakeProject(new object[] { "CD1033", 1033, 2, 0 });
			int[] done = { 0 };
			// Web1033 is not in this project, so the build fails with error (3) and creates no
			// folder.
			IBuildSystem bld = Build(prj, done, "Web1033");

			Assert.False(bld.Succeeded);
			Assert.Contains("Error: (3) ", Log(bld));
			Assert.False(Directory.Exists(Path.Combine(dir, "Web1033")));
		}

		[Fact]
		public void StopBuild_CancelsAtTheNextStageAndTheRestOfTheBatch()
		{
			DataSet prj = MakeProject(new object[] { "CD1033", 1033, 2, 0 }, new object[] { "CD1031", 1031, 2, 0 });
			MSI plugin = new MSI();
			plugin.Settings = new MSISettings();
			IBuildSystem bld = plugin.CreateBuildSystem();
			bld.IsBatch = true;
			bld.Project = prj;
			bld.Configuration = "CD1033";
			bld.BatchConfigs = new string[] { "CD1033", "CD1031" };
			ManualResetEvent done = new ManualResetEvent(false);
			bld.BuildDone += delegate { done.Set(); };
			// StopBuild right after StartBuild; unlike Build, AssignProject is not called here.
			// The test expects the cancel error, nothing logged for CD1031 and no package for
			// CD1033.
			bld.StartBuild();
			bld.StopBuild();
			Assert.True(done.WaitOne(180000), "the build did not end");

			string log = Log(bld);
			Assert.False(bld.Succeeded);
			Assert.False(bld.IsRunning);
			Assert.Contains("Error: (1) Build cancelled by the user.", log);
			Assert.DoesNotContain("(CD1031)", log);
			Assert.False(File.Exists(Path.Combine(dir, "CD1033", "DISK1", "Test.msi")));
		}

		[Fact]
		public void Build_DiskSizeLimit_SplitsFilesOverDisksWithMediaRows()
		{
			// Two files of 700 KB and a limit of 1 MB: one file on each disk.
			DataSet prj = MakeProject(new object[] { "CD1033", 1033, 2, 1 });
			int[] done = { 0 };
			IBuildSystem bld = Build(prj, done, "CD1033");
			Assert.True(bld.Succeeded, Log(bld));

			DataSet pkg = ReadPackage(Path.Combine(dir, "CD1033", "DISK1", "Test.msi"));
			// An empty filter with a sort returns every row in DiskId order.
			DataRow[] media = pkg.Tables["Media"].Select("", "DiskId ASC");
			Assert.Equal(2, media.Length);
			Assert.Equal(1, Convert.ToInt32(media[0]["LastSequence"]));
			Assert.Equal(2, Convert.ToInt32(media[1]["LastSequence"]));
			// No cabinet, because files stay uncompressed on each disk.
			Assert.Equal(DBNull.Value, media[0]["Cabinet"]);
			Assert.True(File.Exists(Path.Combine(dir, "CD1033", "DISK1", "PFiles", "Test App", "App.exe")));
			Assert.True(File.Exists(Path.Combine(dir, "CD1033", "DISK2", "PFiles", "Test App", "Docs", "Readme.txt")));
		}

		[Fact]
		public void Build_ExcludedFeature_LeavesItsComponentsAndFilesOut()
		{
			// "Docs" in the fifth position excludes that feature. Its component C_Doc and file
			// Readme.txt should go with it, leaving LastSequence at 1.
			DataSet prj = MakeProject(new object[] { "CD1033", 1033, 2, 0, "Docs" });
			int[] done = { 0 };
			IBuildSystem bld = Build(prj, done, "CD1033");
			Assert.True(bld.Succeeded, Log(bld));

			DataSet pkg = ReadPackage(Path.Combine(dir, "CD1033", "DISK1", "Test.msi"));
			Assert.Single(pkg.Tables["Feature"].Rows);
			Assert.Empty(pkg.Tables["Component"].Select("Component='C_Doc'"));
			Assert.Single(pkg.Tables["File"].Rows);
			Assert.Equal(1, Convert.ToInt32(pkg.Tables["Media"].Rows[0]["LastSequence"]));
		}

		[Fact]
		public void Build_CompressedInPackage_EmbedsCabinetOfTheFiles()
		{
			// Storage method 0: the files go into a cabinet inside the package.
			DataSet prj = MakeProject(new object[] { "Web1033", 1033, 0, 0 });
			int[] done = { 0 };
			IBuildSystem bld = Build(prj, done, "Web1033");
			Assert.True(bld.Succeeded, Log(bld));

			string msi = Path.Combine(dir, "Web1033", "DISK1", "Test.msi");
			DataSet pkg = ReadPackage(msi);
			// The leading # makes the cabinet a stream inside the package, so no DATA1.CAB or
			// PFiles folder should appear beside it.
			Assert.Equal("#DATA1.CAB", pkg.Tables["Media"].Rows[0]["Cabinet"].ToString());
			Assert.Equal(2, Convert.ToInt32(pkg.Tables["Media"].Rows[0]["LastSequence"]));
			Assert.False(Directory.Exists(Path.Combine(dir, "Web1033", "DISK1", "PFiles")));
			Assert.False(File.Exists(Path.Combine(dir, "Web1033", "DISK1", "DATA1.CAB")));

			// msitools extracts both files from the package's own cabinet.
			string x = Path.Combine(dir, "x");
			Directory.CreateDirectory(x);
			// msiextract's output is ignored; the checks below look at the extracted files.
			Run("msiextract", "-C \"" + x + "\" \"" + msi + "\"");
			Assert.Equal(700 * 1024, new FileInfo(Directory.GetFiles(x, "App.exe", SearchOption.AllDirectories)[0]).Length);
			Assert.Single(Directory.GetFiles(x, "Readme.txt", SearchOption.AllDirectories));
		}
	}
}
