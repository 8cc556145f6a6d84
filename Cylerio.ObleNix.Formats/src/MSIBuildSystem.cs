using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;
using MSIXML;
using NETXP.Win32;

namespace Cylerio.ObleNix.Formats
{
	/// <summary>
	/// A build system that builds MSI projects (.asproj.xml) into Windows Installer packages. Each
	/// build configuration (ASBuildConfig with its ASBootStrap and ASMedia rows) is built on a copy of
	/// the project and laid out in &lt;OutputPath&gt;DISK1\&lt;OutputFile&gt;, with further DISKn folders
	/// when the media is split. A project without build configurations (a directly imported package)
	/// is written as it is to the ASConfig Location and FileName.
	/// </summary>
	public class MSIBuildSystem : System.ComponentModel.Component, IBuildSystem
	{
		#region Fields
		private int progress;
		private bool running;
		private bool success;
		private bool isBatch;
		private NETXP.Library.StringCollection messages;
		private DateTime startTime;
		private DateTime endTime;
		private DataSet project;
		private string config;
		private string[] configs;
		private StringCollection mergeModuleSearchPaths;
		private MSISettings settings;
		private delegate void BuildAsyncDelegate();
		private BuildAsyncDelegate bd;

		/// <summary>
		/// File attribute bits that say whether a file is stored compressed or not; the build clears
		/// both and lets the summary word count give the storage of every file.
		/// </summary>
		private const int msidbFileAttributesNoncompressed = 0x2000;
		private const int msidbFileAttributesCompressed = 0x4000;
		#endregion

		#region Events
		/// <summary>
		/// Internal event trigger for the Message event.
		/// </summary>
		private EventHandler messageHandler = null;
		/// <summary>
		/// Occurs when a new message is added to the Messages collection.
		/// </summary>
		public event EventHandler Message
		{
			add
			{
				this.messageHandler = (EventHandler)System.Delegate.Combine(this.messageHandler, value);
			}
			remove
			{
				this.messageHandler = (EventHandler)System.Delegate.Remove(this.messageHandler, value);
			}
		}
		/// <summary>
		/// Internal event trigger for the ProgressChanged event.
		/// </summary>
		private EventHandler progressChangedHandler = null;
		/// <summary>
		/// Occurs when the build progress changes.
		/// </summary>
		public event EventHandler ProgressChanged
		{
			add
			{
				progressChangedHandler = (EventHandler)Delegate.Combine(progressChangedHandler, value);
			}
			remove
			{
				progressChangedHandler = (EventHandler)Delegate.Remove(progressChangedHandler, value);
			}
		}
		/// <summary>
		/// Internal event trigger for the BuildDone event.
		/// </summary>
		private EventHandler buildDoneHandler = null;
		/// <summary>
		/// Occurs once when a build (every configuration of a batch) has been completed.
		/// </summary>
		public event EventHandler BuildDone
		{
			add
			{
				buildDoneHandler = (EventHandler)Delegate.Combine(buildDoneHandler, value);
			}
			remove
			{
				buildDoneHandler = (EventHandler)Delegate.Remove(buildDoneHandler, value);
			}
		}

		protected virtual void OnProgressChanged(object sender, System.EventArgs e)
		{
			if (progressChangedHandler != null) BuildEvents.Raise(context, progressChangedHandler, sender, e);
		}

		protected virtual void OnBuildDone(object sender, System.EventArgs e)
		{
			if (buildDoneHandler != null) BuildEvents.Raise(context, buildDoneHandler, sender, e);
		}

		protected virtual void OnMessage(object sender, System.EventArgs e)
		{
			if (messageHandler != null) BuildEvents.Raise(context, messageHandler, sender, e);
		}

		private void MessagesChanged(object sender, EventArgs e)
		{
			OnMessage(this, e);
		}
		#endregion

		#region Construction
		public MSIBuildSystem()
		{
			project = null;
			config = null;
			endTime = startTime = DateTime.Now;
			messages = new NETXP.Library.StringCollection();
			messages.Changed += new EventHandler(MessagesChanged);
			progress = 0;
			running = false;
			success = false;
			bd = new BuildAsyncDelegate(this.BuildAsync);
		}
		#endregion

		#region Interface routines
		/// <summary>
		/// Gets the default build configuration of the project associated with this build system.  If there
		/// is no default configuration, null is returned.
		/// </summary>
		/// <returns>The name of the default build configuration.</returns>
		public string GetDefaultConfig()
		{
			if (project.Tables.Contains("ASBuildConfig"))
			{
				try
				{
					return project.Tables["ASConfig"].Select("Name='DefaultBuildConfig'")[0]["Value"].ToString();
				}
				catch (Exception)
				{
				}
			}
			return null;
		}
		/// <summary>
		/// Gets the path where build output should be placed, given the build configuration; it ends
		/// with a separator. For a project without build configurations it is the ASConfig Location. If
		/// there is no such configuration, null is returned.
		/// </summary>
		/// <param name="config">The name of the build configuration.</param>
		/// <returns>Build output path.</returns>
		public string GetOutputPath(string config)
		{
			try
			{
				if (project.Tables.Contains("ASBuildConfig"))
				{
					return GetBuildConfig(config)["OutputPath"].ToString();
				}
				else
				{
					return project.Tables["ASConfig"].Select("Name='Location'")[0]["Value"].ToString();
				}
			}
			catch (Exception)
			{
			}
			return null;
		}
		/// <summary>
		/// Gets the package a build of the configuration writes: OutputPath + "DISK1\" + OutputFile, as
		/// the debug page reads it, or Location + FileName for a project without build configurations.
		/// </summary>
		/// <param name="config">The name of the build configuration.</param>
		/// <returns>Output file of specified build configuration.</returns>
		public string GetOutputFile(string config)
		{
			try
			{
				if (project.Tables.Contains("ASBuildConfig"))
				{
					return GetOutputPath(config) + "DISK1\\" + GetBuildConfig(config)["OutputFile"].ToString();
				}
				else
				{
					return GetOutputPath(config) + project.Tables["ASConfig"].Select("Name='FileName'")[0]["Value"].ToString();
				}
			}
			catch (Exception)
			{
			}
			return null;
		}

		private System.Threading.SynchronizationContext context;

		/// <summary>
		/// Starts building the package in the background.
		/// </summary>
		public void StartBuild()
		{
			context = System.Threading.SynchronizationContext.Current;
			// start a thread to build async
			running = true;
			IAsyncResult res = bd.BeginInvoke(null, null);
		}
		/// <summary>
		/// Attempts to stop a currently running build. The build stops at its next stage, and the rest
		/// of a batch is not built.
		/// </summary>
		public void StopBuild()
		{
			running = false;
		}
		#endregion

		#region Public properties
		/// <summary>
		/// Gets or sets the project associated with this build system.
		/// </summary>
		public System.Data.DataSet Project
		{
			get
			{
				return project;
			}
			set
			{
				project = value;
			}
		}

		/// <summary>
		/// Gets or sets the configuration a build that is not a batch builds. When it is null, the
		/// project's default configuration is built.
		/// </summary>
		public string Configuration
		{
			get
			{
				return config;
			}
			set
			{
				config = value;
			}
		}

		/// <summary>
		/// Gets the list of available configurations for the current project, or null when the project
		/// has none.
		/// </summary>
		public string[] Configurations
		{
			get
			{
				if (project != null && project.Tables.Contains("ASBuildConfig"))
				{
					string[] names = new string[project.Tables["ASBuildConfig"].Rows.Count];
					for (int i = 0; i < names.Length; i++)
					{
						names[i] = project.Tables["ASBuildConfig"].Rows[i]["Name"].ToString();
					}
					return names;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the current progress (from 0 to 100) of the current build process.
		/// </summary>
		public int Progress
		{
			get
			{
				return progress;
			}
		}

		/// <summary>
		/// Gets a value indicating whether a build is currently in progress.
		/// </summary>
		public bool IsRunning
		{
			get
			{
				return running;
			}
		}

		/// <summary>
		/// Gets and sets a value indicating whether the next build is a batch build.
		/// </summary>
		public bool IsBatch
		{
			get
			{
				return isBatch;
			}
			set
			{
				isBatch = value;
			}
		}

		/// <summary>
		/// Gets and sets the configurations a batch build builds, in order.
		/// </summary>
		public string[] BatchConfigs
		{
			get
			{
				return configs;
			}
			set
			{
				configs = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the last build process succeeded; for a batch, whether every
		/// configuration did.
		/// </summary>
		public bool Succeeded
		{
			get
			{
				return success;
			}
		}

		/// <summary>
		/// Gets all the messages from the current build process.
		/// </summary>
		public NETXP.Library.StringCollection Messages
		{
			get
			{
				return messages;
			}
		}

		/// <summary>
		/// Gets the starting time of the current build process.
		/// </summary>
		public DateTime StartTime
		{
			get
			{
				return startTime;
			}
		}

		/// <summary>
		/// Gets the ending time of the last build process.
		/// </summary>
		public DateTime EndTime
		{
			get
			{
				return endTime;
			}
		}

		/// <summary>
		/// Gets or sets the list of search paths for merge modules that are possibly referenced by the project.
		/// </summary>
		public StringCollection MergeModuleSearchPaths
		{
			get
			{
				return mergeModuleSearchPaths;
			}
			set
			{
				mergeModuleSearchPaths = value;
			}
		}

		/// <summary>
		/// Gets or sets the MSI plugin settings the build applies; null means the default settings.
		/// </summary>
		public MSISettings Settings
		{
			get
			{
				return settings;
			}
			set
			{
				settings = value;
			}
		}
		#endregion

		#region Private helpers
		private void UpdateProgress(int progress)
		{
			this.progress = progress;
			OnProgressChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Checked after each stage: a stop request ends this configuration as cancelled.
		/// </summary>
		private bool Cancelled(string config)
		{
			if (!running)
			{
				messages.Add("Error: (1) Build cancelled by the user.");
				EndConfig(false, config);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes the closing lines of one configuration. Errors and warnings are counted from the
		/// last "Info: Build started" line on.
		/// </summary>
		private void EndConfig(bool success, string config)
		{
			endTime = DateTime.Now;
			progress = 0;

			messages.Add("Info: Build finished at " + endTime.ToLongTimeString() + ".");

			string result = "completed successfully";
			if (!success)
				result = "failed";

			int start = 0, count = 0;
			foreach (string message in messages)
			{
				if (message.StartsWith("Info: Build started"))
					start = count;
				count++;
			}

			int errors = 0, warnings = 0;
			for (int i = start; i < messages.Count; i++)
			{
				string message = messages[i];
				if (message.StartsWith("Error"))
					errors++;
				else if (message.StartsWith("Warning"))
					warnings++;
			}

			if (config != null)
				messages.Add("Info: Build of " + GetProductName(config) + " (" + config + ") " + result + " with " + errors.ToString() + " error(s) and " + warnings.ToString() + " warning(s).");
			else
				messages.Add("Info: Build of " + GetProductName(config) + " " + result + " with " + errors.ToString() + " error(s) and " + warnings.ToString() + " warning(s).");
		}

		private static string EscapeFilterValue(string value)
		{
			// Single quotes are doubled so the value can sit inside a quoted DataTable.Select filter.
			return value == null ? null : value.Replace("'", "''");
		}

		private DataRow GetBuildConfig(string config)
		{
			return project.Tables["ASBuildConfig"].Select("Name='" + EscapeFilterValue(config) + "'")[0];
		}

		/// <summary>
		/// The row of a per-configuration table (ASBootStrap, ASMedia) for the configuration, or null.
		/// </summary>
		private DataRow GetConfigRow(DataSet ds, string table, string config)
		{
			if (!ds.Tables.Contains(table))
				return null;
			DataRow[] rows = ds.Tables[table].Select("Config_='" + EscapeFilterValue(config) + "'");
			return rows.Length > 0 ? rows[0] : null;
		}

		/// <summary>
		/// A field as text; an absent column or a null value gives "".
		/// </summary>
		private static string GetField(DataRow row, string column)
		{
			if (row == null || !row.Table.Columns.Contains(column) || row[column] == DBNull.Value)
				return "";
			return row[column].ToString();
		}

		private static int GetIntField(DataRow row, string column, int defaultValue)
		{
			try
			{
				return int.Parse(GetField(row, column));
			}
			catch (Exception)
			{
			}
			return defaultValue;
		}

		private static bool IsKeyColumn(DataColumn c)
		{
			return c.ExtendedProperties.ContainsKey("IsKey") && c.ExtendedProperties["IsKey"].ToString().ToLower().Equals("true");
		}

		/// <summary>
		/// The primary key columns of a table (IsKey), or its first column when none is marked.
		/// </summary>
		private static DataColumn[] GetKeyColumns(DataTable t)
		{
			ArrayList keys = new ArrayList();
			foreach (DataColumn c in t.Columns)
			{
				if (IsKeyColumn(c))
					keys.Add(c);
			}
			if (keys.Count == 0 && t.Columns.Count > 0)
				keys.Add(t.Columns[0]);
			return (DataColumn[])keys.ToArray(typeof(DataColumn));
		}

		/// <summary>
		/// The key values of a row by column name, joined with tabs, to compare rows across tables.
		/// </summary>
		private static string GetRowKey(DataRow r, DataColumn[] keys)
		{
			StringBuilder sb = new StringBuilder();
			foreach (DataColumn c in keys)
			{
				sb.Append(r.Table.Columns.Contains(c.ColumnName) ? r[c.ColumnName].ToString() : "");
				sb.Append('\t');
			}
			return sb.ToString();
		}

		/// <summary>
		/// The first row of the table whose column holds the value, compared as text, or null.
		/// </summary>
		private static DataRow FindRow(DataTable t, string column, string value)
		{
			foreach (DataRow r in t.Rows)
			{
				if (r.RowState != DataRowState.Deleted && r[column].ToString().Equals(value))
					return r;
			}
			return null;
		}

		/// <summary>
		/// Resolves a "{{@ID}}" string reference for the language from the project's ASString table;
		/// other text comes back as it is.
		/// </summary>
		private string ResolveString(string value, int lcid)
		{
			if (value != null && value.StartsWith("{{@") && value.EndsWith("}}") && project.Tables.Contains("ASString"))
			{
				string id = value.Substring(3, value.Length - 5);
				DataRow[] rows = project.Tables["ASString"].Select("ASString='" + EscapeFilterValue(id) + "' AND Language=" + lcid);
				if (rows.Length > 0)
					return rows[0]["Value"].ToString();
			}
			return value;
		}

		private int GetLCID(string config)
		{
			if (config != null && project.Tables.Contains("ASBuildConfig"))
			{
				try
				{
					return int.Parse(GetBuildConfig(config)["Language"].ToString());
				}
				catch (Exception)
				{
				}
			}
			try
			{
				return int.Parse(project.Tables["ASConfig"].Select("Name='DefaultLanguage'")[0]["Value"].ToString());
			}
			catch (Exception)
			{
			}
			return 1033;
		}

		private string GetProperty(DataSet ds, string property)
		{
			object value = Utility.MapMSIField(ds, "Property", "Value", "Property", EscapeFilterValue(property));
			return value == null || value == DBNull.Value ? null : value.ToString();
		}

		/// <summary>
		/// The product name in the configuration's language, for the build messages.
		/// </summary>
		private string GetProductName(string config)
		{
			try
			{
				string name = ResolveString(GetProperty(project, "ProductName"), GetLCID(config));
				if (name != null && name.Length > 0)
					return name;
			}
			catch (Exception)
			{
			}
			return "project";
		}

		private void SetSummaryProperty(DataSet temp, PropertyIDs id, object value)
		{
			// The summary stream is copied, edited in memory and written back into _Streams.
			byte[] data = (byte[])Utility.MapMSIField(temp, "_Streams", "Data", "Name", "\x05SummaryInformation");
			MemoryStream mem = new MemoryStream();
			mem.Write(data, 0, data.Length);
			mem.Seek(0, SeekOrigin.Begin);

			Utility.SetSummaryProperty(mem, id, value);

			Utility.SetMSIField(temp, "_Streams", "Data", "Name", "\x05SummaryInformation", mem.ToArray());

			mem.Close();
		}

		private string GetSummaryString(byte[] data, PropertyIDs id, string defaultValue)
		{
			if (data != null)
			{
				try
				{
					MemoryStream mem = new MemoryStream(data);
					object value = Utility.GetSummaryProperty(mem, id);
					mem.Close();
					if (value is string && ((string)value).Length > 0)
						return (string)value;
				}
				catch (Exception)
				{
				}
			}
			return defaultValue;
		}

		/// <summary>
		/// Runs one of the cabinet tools from the application folder (MakeCab.exe, CabArc.exe) in the
		/// given folder and returns its exit code.
		/// </summary>
		private int RunTool(string tool, string args, string workDir)
		{
			ProcessStartInfo pi = new ProcessStartInfo(Path.Combine(Application.StartupPath, tool), args);
			pi.WorkingDirectory = workDir;
			pi.WindowStyle = ProcessWindowStyle.Hidden;
			pi.ErrorDialog = false;
			pi.UseShellExecute = false;
			pi.CreateNoWindow = true;

			Process pr = Process.Start(pi);
			pr.WaitForExit();
			int code = pr.ExitCode;
			pr.Close();
			return code;
		}
		#endregion

		#region Build stages
		/// <summary>
		/// Removes the excluded features with their sub-features, and the components no other feature
		/// still holds.
		/// </summary>
		private void ExcludeFeatures(DataSet temp, string list)
		{
			if (list.Length <= 0 || !temp.Tables.Contains("Feature"))
				return;

			foreach (string name in list.Split(';'))
			{
				string feature = name.Trim();
				if (feature.Length > 0 && FindRow(temp.Tables["Feature"], "Feature", feature) != null)
				{
					messages.Add("Info: Excluding feature " + feature + "...");
					RemoveFeature(temp, feature);
				}
			}
			temp.AcceptChanges();
		}

		private void RemoveFeature(DataSet temp, string feature)
		{
			foreach (DataRow child in temp.Tables["Feature"].Select("Feature_Parent='" + EscapeFilterValue(feature) + "'"))
			{
				if (!child["Feature"].ToString().Equals(feature))
					RemoveFeature(temp, child["Feature"].ToString());
			}

			if (temp.Tables.Contains("FeatureComponents"))
			{
				foreach (DataRow fc in temp.Tables["FeatureComponents"].Select("Feature_='" + EscapeFilterValue(feature) + "'"))
				{
					string cmp = fc["Component_"].ToString();
					fc.Delete();
					// A component shared with a feature that stays is kept.
					if (temp.Tables["FeatureComponents"].Select("Component_='" + EscapeFilterValue(cmp) + "'").Length <= 0)
					{
						DataRow row = FindRow(temp.Tables["Component"], "Component", cmp);
						if (row != null)
							row.Delete();
						temp.Tables["Component"].AcceptChanges();
						try
						{
							Utility.RemoveComponent(temp, cmp);
						}
						catch (Exception)
						{
							// RemoveComponent needs every component table; a smaller project
							// keeps the File rows, which the ones left are cleared of here.
							if (temp.Tables.Contains("File"))
							{
								foreach (DataRow f in temp.Tables["File"].Select("Component_='" + EscapeFilterValue(cmp) + "'"))
									f.Delete();
								temp.Tables["File"].AcceptChanges();
							}
						}
					}
				}
				temp.Tables["FeatureComponents"].AcceptChanges();
			}

			DataRow featureRow = FindRow(temp.Tables["Feature"], "Feature", feature);
			if (featureRow != null)
				featureRow.Delete();
			temp.Tables["Feature"].AcceptChanges();
		}

		/// <summary>
		/// Reports every localized field that still holds a "{{@ID}}" reference after the strings of
		/// the configuration's language were resolved.
		/// </summary>
		private void CheckUnresolvedStrings(DataSet temp, int lcid)
		{
			StringCollection missing = new StringCollection();
			foreach (DataTable t in temp.Tables)
			{
				if (t.TableName.StartsWith("AS"))
					continue;
				foreach (DataColumn c in t.Columns)
				{
					if (c.ExtendedProperties.ContainsKey("Localized") && c.ExtendedProperties["Localized"].ToString().ToLower().Equals("true"))
					{
						foreach (DataRow r in t.Rows)
						{
							string value = r[c].ToString();
							if (value.StartsWith("{{@") && !missing.Contains(value))
								missing.Add(value);
						}
					}
				}
			}
			foreach (string s in missing)
			{
				messages.Add("Warning: (2) String " + s.Substring(3, s.Length - 5) + " has no text for language " + lcid + ".");
			}
		}

		/// <summary>
		/// Adds the ObleNix label to each dialog where it does not cover a control, as the merge module
		/// build does.
		/// </summary>
		private void AddBranding(DataSet temp)
		{
			if (!temp.Tables.Contains("Dialog") || !temp.Tables.Contains("Control"))
				return;

			messages.Add("Info: Adding ObleNix branding...");
			foreach (DataRow dialogRow in temp.Tables["Dialog"].Rows)
			{
				string dialog = EscapeFilterValue(dialogRow["Dialog"].ToString());
				if (temp.Tables["Control"].Select("Control='ASBrand' AND Dialog_='" + dialog + "'").Length <= 0)
				{
					bool allPlaces = true;
					int dialogHeight = int.Parse(dialogRow["Height"].ToString());
					foreach (DataRow controlRow in temp.Tables["Control"].Select("Dialog_='" + dialog + "'"))
					{
						int x = int.Parse(controlRow["X"].ToString());
						int y = int.Parse(controlRow["Y"].ToString());
						int height = int.Parse(controlRow["Height"].ToString());

						if (x < 132 && y + height > dialogHeight - 26)
							allPlaces = false;
					}

					if (allPlaces)
					{
						temp.Tables["Control"].Rows.Add(new object[] { dialogRow["Dialog"].ToString(), "ASBrand", "Text", 10, dialogHeight - 24, 120, 15, 1, null, "Cylerio ObleNix 4", null, null });
					}
				}
			}
		}

		/// <summary>
		/// MsiFileHash rows for the unversioned files whose source exists.
		/// </summary>
		private void AddFileHashes(DataSet temp, Hashtable sources)
		{
			if (!temp.Tables.Contains("MsiFileHash") || !temp.Tables.Contains("File"))
				return;

			messages.Add("Info: Generating file hashes...");
			foreach (DataRow row in temp.Tables["File"].Select("", "Sequence ASC"))
			{
				string key = row["File"].ToString();
				string srcFile = sources[key] as string;
				if (srcFile == null || !System.IO.File.Exists(srcFile) || GetField(row, "Version").Length > 0)
					continue;

				API.MSIFILEHASHINFO hash = new API.MSIFILEHASHINFO();
				hash.dwFileHashInfoSize = Marshal.SizeOf(hash);
				if (API.MsiGetFileHash(srcFile, 0, ref hash) == API.ERROR_SUCCESS)
				{
					foreach (DataRow old in temp.Tables["MsiFileHash"].Select("File_='" + EscapeFilterValue(key) + "'"))
						old.Delete();
					temp.Tables["MsiFileHash"].AcceptChanges();
					temp.Tables["MsiFileHash"].Rows.Add(new object[] { key, 0, hash.dwHash1, hash.dwHash2, hash.dwHash3, hash.dwHash4 });
				}
			}
		}
		#endregion

		#region Merge modules
		/// <summary>
		/// Finds the .msm of a module in the merge module cache, filling the cache from the search
		/// paths and the common Merge Modules folder first when it does not hold the module.
		/// </summary>
		private string FindMergeModule(string moduleID, int language, string version)
		{
			for (int pass = 0; pass < 2; pass++)
			{
				foreach (string path in Utility.CachedMSMInfo.Keys)
				{
					ObjMergeModule module = (ObjMergeModule)Utility.CachedMSMInfo[path];
					if (module.ModuleID != null && module.ModuleID.Equals(moduleID) && module.Language == language && (version.Length <= 0 || version.Equals(module.Version)))
						return path;
				}

				if (pass == 0)
				{
					StringCollection paths = new StringCollection();
					if (mergeModuleSearchPaths != null)
					{
						foreach (string s in mergeModuleSearchPaths)
							paths.Add(s);
					}
					paths.Add(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Common Files\\Merge Modules");
					foreach (string s in paths)
					{
						try
						{
							if (System.IO.Directory.Exists(s))
								Utility.PopulateCachedPath(null, s);
						}
						catch (Exception e)
						{
							Cylerio.Support.Trace.AddException(e);
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Merges every module of ASMergeModule into the package: its tables, its components into the
		/// features chosen for it, its actions into the sequences, with its configurable items set, and
		/// its files (from MergeModule.CABinet) added to the sources. Returns false when a module could
		/// not be merged.
		/// </summary>
		private bool MergeModules(DataSet temp, Hashtable sources, string workDir)
		{
			if (!temp.Tables.Contains("ASMergeModule") || temp.Tables["ASMergeModule"].Rows.Count <= 0)
				return true;

			bool ok = true;
			int index = 0;
			foreach (DataRow mod in temp.Tables["ASMergeModule"].Rows)
			{
				index++;
				string moduleID = mod["Module"].ToString();
				int language = GetIntField(mod, "Language", 0);
				string version = GetField(mod, "Version");

				string msm = FindMergeModule(moduleID, language, version);
				if (msm == null)
				{
					messages.Add("Error: (4) Could not find merge module " + moduleID + " (language " + language + ", version " + version + "). Add its folder to the merge module search paths.");
					ok = false;
					continue;
				}

				messages.Add("Info: Merging module " + Path.GetFileName(msm) + "...");

				string tmp = Path.GetTempFileName();
				Converter.MSIToXML(msm, tmp, "MSMData");
				DataSet module = new DataSet();
				module.CaseSensitive = true;
				module.ReadXml(tmp, XmlReadMode.ReadSchema);
				System.IO.File.Delete(tmp);

				ApplyModuleConfiguration(temp, module, moduleID);

				// The module's files come from its cabinet, named by their File keys.
				string moduleDir = workDir + Path.DirectorySeparatorChar + "MODULE" + index;
				System.IO.Directory.CreateDirectory(moduleDir);
				DataRow[] cab = module.Tables.Contains("_Streams") ? module.Tables["_Streams"].Select("Name='MergeModule.CABinet'") : new DataRow[0];
				if (cab.Length > 0 && cab[0]["Data"] != DBNull.Value)
				{
					string cabFile = moduleDir + Path.DirectorySeparatorChar + "MSM.CAB";
					byte[] data = (byte[])cab[0]["Data"];
					FileStream fs = System.IO.File.Create(cabFile);
					fs.Write(data, 0, data.Length);
					fs.Close();
					int code = RunTool("CabArc.exe", "x \"" + cabFile + "\" *.*", moduleDir);
					if (code != 0)
					{
						messages.Add("Error: (9) CabArc failed with error code " + code + " extracting the files of " + Path.GetFileName(msm) + ".");
						ok = false;
					}
					System.IO.File.Delete(cabFile);
				}

				int offset = 0;
				if (temp.Tables.Contains("File"))
				{
					foreach (DataRow f in temp.Tables["File"].Rows)
						offset = Math.Max(offset, GetIntField(f, "Sequence", 0));
				}
				if (module.Tables.Contains("File"))
				{
					foreach (DataRow f in module.Tables["File"].Rows)
					{
						f["Sequence"] = GetIntField(f, "Sequence", 0) + offset;
						sources[f["File"].ToString()] = moduleDir + Path.DirectorySeparatorChar + f["File"].ToString();
					}
				}

				// The module's root folder is the redirect folder chosen for it, else the product's root.
				string redirect = GetField(mod, "Directory_");
				if (module.Tables.Contains("Directory"))
				{
					foreach (DataRow d in module.Tables["Directory"].Select())
					{
						if (d["Directory"].ToString().Equals("TARGETDIR"))
						{
							if (temp.Tables.Contains("Directory") && FindRow(temp.Tables["Directory"], "Directory", "TARGETDIR") != null)
								d.Delete();
						}
						else if (redirect.Length > 0 && d["Directory_Parent"].ToString().Equals("TARGETDIR"))
						{
							d["Directory_Parent"] = redirect;
						}
					}
					module.Tables["Directory"].AcceptChanges();
				}

				StringCollection ignore = new StringCollection();
				if (module.Tables.Contains("ModuleIgnoreTable"))
				{
					foreach (DataRow r in module.Tables["ModuleIgnoreTable"].Rows)
						ignore.Add(r[0].ToString());
				}

				foreach (DataTable t in module.Tables)
				{
					string name = t.TableName;
					if (ignore.Contains(name) || name.Equals("_Streams") || name.Equals("_Storages") || (name.StartsWith("Module") && !name.Equals("ModuleSignature") && !name.Equals("ModuleDependency") && !name.Equals("ModuleExclusion")))
						continue;
					MergeTable(temp, t);
				}

				// Components go into the features the module was added to.
				if (module.Tables.Contains("ModuleComponents") && temp.Tables.Contains("FeatureComponents") && temp.Tables.Contains("ASMergeModuleFeatures"))
				{
					foreach (DataRow feature in temp.Tables["ASMergeModuleFeatures"].Select("Module_='" + EscapeFilterValue(moduleID) + "'"))
					{
						foreach (DataRow cmp in module.Tables["ModuleComponents"].Rows)
						{
							if (temp.Tables["FeatureComponents"].Select("Feature_='" + EscapeFilterValue(feature["Feature_"].ToString()) + "' AND Component_='" + EscapeFilterValue(cmp["Component"].ToString()) + "'").Length <= 0)
								temp.Tables["FeatureComponents"].Rows.Add(new object[] { feature["Feature_"].ToString(), cmp["Component"].ToString() });
						}
					}
				}

				foreach (string table in Utility.SequenceTables)
				{
					MergeSequence(temp, module, "Module" + table, table);
				}
				// The module's advertise UI sequence has no product table to go to.
			}
			return ok;
		}

		/// <summary>
		/// Sets the values of the module's configurable items (ASMergeModuleConfig, else their
		/// defaults) into the fields ModuleSubstitution names.
		/// </summary>
		private void ApplyModuleConfiguration(DataSet temp, DataSet module, string moduleID)
		{
			if (!module.Tables.Contains("ModuleSubstitution") || !module.Tables.Contains("ModuleConfiguration"))
				return;

			Hashtable values = new Hashtable();
			foreach (DataRow item in module.Tables["ModuleConfiguration"].Rows)
				values[item["Name"].ToString()] = GetField(item, "DefaultValue");
			if (temp.Tables.Contains("ASMergeModuleConfig"))
			{
				foreach (DataRow item in temp.Tables["ASMergeModuleConfig"].Select("Module_='" + EscapeFilterValue(moduleID) + "'"))
					values[item["Name"].ToString()] = GetField(item, "Value");
			}

			foreach (DataRow sub in module.Tables["ModuleSubstitution"].Rows)
			{
				string table = sub["Table"].ToString();
				string column = sub["Column"].ToString();
				if (!module.Tables.Contains(table) || !module.Tables[table].Columns.Contains(column))
					continue;

				string value = GetField(sub, "Value");
				foreach (string name in values.Keys)
					value = value.Replace("[=" + name + "]", values[name].ToString());

				DataTable t = module.Tables[table];
				string rowKey = GetRowKey(sub["Row"].ToString().Split(';'));
				DataColumn[] keys = GetKeyColumns(t);
				foreach (DataRow r in t.Rows)
				{
					if (GetRowKey(r, keys).Equals(rowKey))
					{
						if (value.Length <= 0 && t.Columns[column].AllowDBNull)
							r[column] = DBNull.Value;
						else
							r[column] = value;
					}
				}
			}
		}

		private static string GetRowKey(string[] values)
		{
			StringBuilder sb = new StringBuilder();
			foreach (string s in values)
			{
				sb.Append(s);
				sb.Append('\t');
			}
			return sb.ToString();
		}

		/// <summary>
		/// Adds a module table's rows whose keys the package does not have yet; a table the package
		/// lacks is taken over whole.
		/// </summary>
		private void MergeTable(DataSet temp, DataTable source)
		{
			if (!temp.Tables.Contains(source.TableName))
			{
				temp.Tables.Add(source.Copy());
				return;
			}

			DataTable target = temp.Tables[source.TableName];
			DataColumn[] keys = GetKeyColumns(target);
			Hashtable existing = new Hashtable();
			foreach (DataRow r in target.Rows)
				existing[GetRowKey(r, keys)] = r;

			foreach (DataRow r in source.Rows)
			{
				if (r.RowState == DataRowState.Deleted)
					continue;
				string key = GetRowKey(r, keys);
				if (existing.ContainsKey(key))
					continue;

				DataRow n = target.NewRow();
				foreach (DataColumn c in source.Columns)
				{
					if (target.Columns.Contains(c.ColumnName))
						n[c.ColumnName] = r[c];
				}
				target.Rows.Add(n);
				existing[key] = n;
			}
		}

		/// <summary>
		/// Schedules the module's actions that the package's sequence lacks, by their own sequence
		/// number or just before or after their base action.
		/// </summary>
		private void MergeSequence(DataSet temp, DataSet module, string moduleTable, string table)
		{
			if (!module.Tables.Contains(moduleTable) || !temp.Tables.Contains(table))
				return;

			DataTable target = temp.Tables[table];
			ArrayList pending = new ArrayList(module.Tables[moduleTable].Select());
			bool placed = true;
			while (pending.Count > 0 && placed)
			{
				placed = false;
				foreach (DataRow r in (ArrayList)pending.Clone())
				{
					string action = r["Action"].ToString();
					if (FindRow(target, "Action", action) != null)
					{
						// A standard action the package already schedules.
						pending.Remove(r);
						placed = true;
						continue;
					}

					int seq;
					if (r["Sequence"] != DBNull.Value)
					{
						seq = int.Parse(r["Sequence"].ToString());
					}
					else
					{
						DataRow baseRow = FindRow(target, "Action", GetField(r, "BaseAction"));
						if (baseRow == null)
							continue;
						seq = int.Parse(baseRow["Sequence"].ToString()) + (GetField(r, "After").Equals("1") ? 1 : -1);
					}

					DataRow n = target.NewRow();
					n["Action"] = action;
					n["Condition"] = r.Table.Columns.Contains("Condition") ? r["Condition"] : DBNull.Value;
					n["Sequence"] = seq;
					target.Rows.Add(n);
					pending.Remove(r);
					placed = true;
				}
			}

			foreach (DataRow r in pending)
			{
				messages.Add("Warning: (7) Could not schedule action " + r["Action"].ToString() + " of a merge module in " + table + ": its base action " + GetField(r, "BaseAction") + " is not in the sequence.");
			}
		}
		#endregion

		#region Media
		/// <summary>
		/// The folder of a directory in the source image, relative to its root and ending in a
		/// separator: the source part of DefaultDir ("target:source", "short|long") of each parent.
		/// </summary>
		private static string GetSourceDir(DataTable dirs, string dir, int depth)
		{
			DataRow r = dirs == null ? null : FindRow(dirs, "Directory", dir);
			if (r == null || depth > 64)
				return "";

			string parent = GetField(r, "Directory_Parent");
			if (parent.Length <= 0 || parent.Equals(dir))
				return "";

			string name = GetField(r, "DefaultDir");
			int colon = name.IndexOf(':');
			if (colon >= 0)
				name = name.Substring(colon + 1);
			int bar = name.IndexOf('|');
			if (bar >= 0)
				name = name.Substring(bar + 1);

			string parentDir = GetSourceDir(dirs, parent, depth + 1);
			if (name.Length <= 0 || name.Equals("."))
				return parentDir;
			return parentDir + name + Path.DirectorySeparatorChar;
		}

		/// <summary>
		/// The long name of a file from its FileName ("short|long").
		/// </summary>
		private static string GetLongName(string fileName)
		{
			int bar = fileName.IndexOf('|');
			return bar >= 0 ? fileName.Substring(bar + 1) : fileName;
		}

		/// <summary>
		/// Compresses a set of files into one cabinet with MakeCab, named by their File keys in
		/// sequence order. Returns the cabinet file, or null when MakeCab failed.
		/// </summary>
		private string MakeCabinet(ArrayList files, Hashtable sources, string workDir, int compression)
		{
			System.IO.Directory.CreateDirectory(workDir);
			string ddfFile = workDir + Path.DirectorySeparatorChar + "SETUP.DDF";
			StreamWriter sw = System.IO.File.CreateText(ddfFile);
			sw.WriteLine("; Generated by ObleNix");
			sw.WriteLine(".Set Cabinet=ON");
			sw.WriteLine(".Set CabinetNameTemplate=DATA*.CAB");
			sw.WriteLine(".Set ReservePerCabinetSize=8");
			if (compression != (int)CABCompression.None)
				sw.WriteLine(".Set CompressionType=" + (compression == (int)CABCompression.LZX ? "LZX" : "MSZIP"));
			sw.WriteLine(".Set GenerateInf=ON");
			sw.WriteLine(".Set DiskDirectoryTemplate=DISK*");
			sw.WriteLine(".Set Compress=" + (compression == (int)CABCompression.None ? "OFF" : "ON"));
			sw.WriteLine(".Set MaxDiskSize=0");
			foreach (DataRow row in files)
			{
				sw.WriteLine(@"""" + (string)sources[row["File"].ToString()] + @""" " + row["File"].ToString());
			}
			sw.Close();

			int code = RunTool("MakeCab.exe", "/f SETUP.DDF", workDir);
			string cab = workDir + Path.DirectorySeparatorChar + "DISK1" + Path.DirectorySeparatorChar + "DATA1.CAB";
			if (code != 0 || !System.IO.File.Exists(cab))
			{
				messages.Add("Error: (8) MakeCab failed with error code " + code + ".");
				return null;
			}
			return cab;
		}

		/// <summary>
		/// Lays out the files as the configuration's media says: compressed into a cabinet stream in
		/// the package (#DATA1.CAB), into DATAn.CAB files on DISKn, or copied uncompressed into the
		/// source tree of DISKn. Disks are split at the disk size limit (MB, 0 for none). File sequences
		/// are renumbered from 1 and the Media table is rewritten. Returns false when a file is missing
		/// or a cabinet could not be made.
		/// </summary>
		private bool LayoutMedia(DataSet temp, Hashtable sources, string buildTemp, int storage, int compression, int diskSizeLimit)
		{
			bool ok = true;
			ArrayList disks = new ArrayList();
			ArrayList current = new ArrayList();
			long size = 0;
			long limit = storage == (int)FileStorage.CompressedInMSI ? 0 : (long)diskSizeLimit * 1024 * 1024;

			DataRow[] files = temp.Tables.Contains("File") ? temp.Tables["File"].Select("", "Sequence ASC") : new DataRow[0];
			int seq = 1;
			foreach (DataRow row in files)
			{
				row["Sequence"] = seq++;
				int attributes = GetIntField(row, "Attributes", 0) & ~(msidbFileAttributesNoncompressed | msidbFileAttributesCompressed);
				row["Attributes"] = attributes;

				string srcFile = sources[row["File"].ToString()] as string;
				long fileSize = GetIntField(row, "FileSize", 0);
				if (srcFile == null || !System.IO.File.Exists(srcFile))
				{
					messages.Add("Error: (7) Could not " + (storage == (int)FileStorage.UncompressedExternal ? "copy" : "compress") + " file '" + srcFile + "'. Source file not found.");
					ok = false;
				}
				else
				{
					fileSize = new FileInfo(srcFile).Length;
				}

				if (limit > 0 && current.Count > 0 && size + fileSize > limit)
				{
					disks.Add(current);
					current = new ArrayList();
					size = 0;
				}
				current.Add(row);
				size += fileSize;
			}
			if (current.Count > 0 || disks.Count == 0)
				disks.Add(current);

			if (!ok)
				return false;

			DataTable media = temp.Tables["Media"];
			media.Rows.Clear();
			media.AcceptChanges();

			for (int i = 0; i < disks.Count; i++)
			{
				ArrayList disk = (ArrayList)disks[i];
				int diskId = i + 1;
				string diskDir = buildTemp + Path.DirectorySeparatorChar + "DISK" + diskId;
				System.IO.Directory.CreateDirectory(diskDir);

				string cabinet = null;
				if (disk.Count > 0 && storage != (int)FileStorage.UncompressedExternal)
				{
					messages.Add("Info: Creating CAB file DATA" + diskId + ".CAB...");
					string cab = MakeCabinet(disk, sources, buildTemp + Path.DirectorySeparatorChar + "CAB" + diskId, compression);
					if (cab == null)
						return false;

					if (storage == (int)FileStorage.CompressedInMSI)
					{
						temp.Tables["_Streams"].Rows.Add(new object[] { "DATA" + diskId + ".CAB", ReadFile(cab) });
						cabinet = "#DATA" + diskId + ".CAB";
					}
					else
					{
						System.IO.File.Copy(cab, diskDir + Path.DirectorySeparatorChar + "DATA" + diskId + ".CAB", true);
						cabinet = "DATA" + diskId + ".CAB";
					}
				}
				else
				{
					foreach (DataRow row in disk)
					{
						string dir = buildTemp + Path.DirectorySeparatorChar + "DISK" + diskId + Path.DirectorySeparatorChar + GetSourceDir(temp.Tables["Directory"], GetDirectoryOf(temp, row), 0);
						System.IO.Directory.CreateDirectory(dir);
						System.IO.File.Copy((string)sources[row["File"].ToString()], dir + GetLongName(row["FileName"].ToString()), true);
					}
				}

				int lastSequence = disk.Count > 0 ? GetIntField((DataRow)disk[disk.Count - 1], "Sequence", 0) : 0;
				DataRow m = media.NewRow();
				m["DiskId"] = diskId;
				m["LastSequence"] = lastSequence;
				if (disks.Count > 1)
				{
					m["DiskPrompt"] = "Disk " + diskId;
					m["VolumeLabel"] = "DISK" + diskId;
				}
				if (cabinet != null)
					m["Cabinet"] = cabinet;
				media.Rows.Add(m);
			}
			return true;
		}

		private static string GetDirectoryOf(DataSet temp, DataRow file)
		{
			DataRow cmp = temp.Tables.Contains("Component") ? FindRow(temp.Tables["Component"], "Component", file["Component_"].ToString()) : null;
			return cmp == null ? "" : cmp["Directory_"].ToString();
		}

		private static byte[] ReadFile(string file)
		{
			FileStream fs = System.IO.File.OpenRead(file);
			byte[] data = new byte[fs.Length];
			fs.Read(data, 0, (int)fs.Length);
			fs.Close();
			return data;
		}
		#endregion

		#region Extras
		/// <summary>
		/// Copies the support files of the configuration's language (or of every language) into DISK1.
		/// </summary>
		private void CopySupportFiles(DataSet temp, string buildDir, int lcid)
		{
			if (!temp.Tables.Contains("ASSupportFile") || temp.Tables["ASSupportFile"].Rows.Count <= 0)
				return;

			messages.Add("Info: Copying support files...");
			foreach (DataRow r in temp.Tables["ASSupportFile"].Rows)
			{
				string path = GetField(r, "Path");
				string languages = GetField(r, "Languages");
				if (languages.Length > 0 && Array.IndexOf(languages.Split(';'), lcid.ToString()) < 0)
					continue;

				if (System.IO.File.Exists(path))
					System.IO.File.Copy(path, buildDir + Path.DirectorySeparatorChar + Path.GetFileName(path.Replace('\\', Path.DirectorySeparatorChar)), true);
				else
					messages.Add("Warning: (3) Could not copy support file '" + path + "'. File not found.");
			}
		}

		/// <summary>
		/// AutoRun.inf in the root of DISK1, starting the package.
		/// </summary>
		private void WriteAutoRun(string buildDir, string outputFile)
		{
			messages.Add("Info: Generating AutoRun.inf...");
			StreamWriter sw = System.IO.File.CreateText(buildDir + Path.DirectorySeparatorChar + "AutoRun.inf");
			sw.WriteLine("[autorun]");
			sw.WriteLine("open=msiexec.exe /i \"" + outputFile + "\"");
			sw.Close();
		}

		/// <summary>
		/// A package definition file (&lt;name&gt;.pdf) for software distribution, with a typical, an
		/// unattended and an uninstall program.
		/// </summary>
		private void WritePackageDefinition(DataSet temp, string buildDir, string outputFile, int lcid)
		{
			messages.Add("Info: Generating package definition file...");
			string language = lcid.ToString();
			try
			{
				language = new System.Globalization.CultureInfo(lcid).EnglishName;
			}
			catch (Exception)
			{
			}

			StreamWriter sw = System.IO.File.CreateText(buildDir + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(outputFile) + ".pdf");
			sw.WriteLine("[PDF]");
			sw.WriteLine("Version=2.0");
			sw.WriteLine();
			sw.WriteLine("[Package Definition]");
			sw.WriteLine("Name=" + GetProperty(temp, "ProductName"));
			sw.WriteLine("Version=" + GetProperty(temp, "ProductVersion"));
			sw.WriteLine("Publisher=" + GetProperty(temp, "Manufacturer"));
			sw.WriteLine("Language=" + language);
			sw.WriteLine("Programs=Typical, Unattended, Uninstall");
			string[,] programs = new string[,] {
				{ "Typical", "msiexec.exe /i \"" + outputFile + "\"", "True" },
				{ "Unattended", "msiexec.exe /i \"" + outputFile + "\" /qb-", "False" },
				{ "Uninstall", "msiexec.exe /x " + GetProperty(temp, "ProductCode") + " /qb-", "False" } };
			for (int i = 0; i < programs.GetLength(0); i++)
			{
				sw.WriteLine();
				sw.WriteLine("[" + programs[i, 0] + "]");
				sw.WriteLine("Name=" + programs[i, 0]);
				sw.WriteLine("CommandLine=" + programs[i, 1]);
				sw.WriteLine("CanRunWhen=AnyUserStatus");
				sw.WriteLine("UserInputRequired=" + programs[i, 2]);
				sw.WriteLine("AdminRightsRequired=True");
			}
			sw.Close();
		}

		/// <summary>
		/// Copies the DISKn folders of the build into the output folder, replacing the old ones.
		/// </summary>
		private void CopyToOutput(string buildTemp, string outputPath)
		{
			// The output path ends in a separator, e.g. "C:\Out\" becomes "C:\Out".
			string mergeTo = outputPath.Remove(outputPath.Length - 1, 1);
			System.IO.Directory.CreateDirectory(mergeTo);
			foreach (string old in System.IO.Directory.GetDirectories(mergeTo, "DISK*"))
			{
				try
				{
					System.IO.Directory.Delete(old, true);
				}
				catch (Exception)
				{
				}
			}
			foreach (string disk in System.IO.Directory.GetDirectories(buildTemp, "DISK*"))
			{
				Utility.CopyDirectory(disk, mergeTo + Path.DirectorySeparatorChar + Path.GetFileName(disk));
			}
		}
		#endregion

		#region Build
		/// <summary>
		/// Removes the tool's own tables (AS*) and their _Validation rows, so the package holds only
		/// installer tables.
		/// </summary>
		private static void RemoveObleNixTables(DataSet temp)
		{
			foreach (DataTable t in new ArrayList(temp.Tables).ToArray(typeof(DataTable)))
			{
				if (t.TableName.StartsWith("AS"))
					temp.Tables.Remove(t);
			}
			if (temp.Tables.Contains("_Validation") && temp.Tables["_Validation"].Columns.Contains("Table"))
			{
				foreach (DataRow r in temp.Tables["_Validation"].Select())
				{
					if (r["Table"].ToString().StartsWith("AS"))
						r.Delete();
				}
				temp.Tables["_Validation"].AcceptChanges();
			}
		}

		private void BuildAsync()
		{
			// running was set by StartBuild, so a stop asked for right after it still counts.
			bool allSucceeded = true;
			success = false;
			messages.Clear();

			string[] toBuild;
			if (IsBatch && configs != null)
				toBuild = configs;
			else
				toBuild = new string[] { config != null ? config : GetDefaultConfig() };

			for (int counter = 0; counter < toBuild.Length; counter++)
			{
				bool ok = BuildConfig(toBuild[counter]);
				allSucceeded = allSucceeded && ok;
				// A cancel ends the whole batch, not just the current configuration.
				if (!running)
				{
					allSucceeded = false;
					break;
				}
			}

			endTime = DateTime.Now;
			progress = 0;
			success = allSucceeded;
			running = false;
			OnBuildDone(this, EventArgs.Empty);
		}

		/// <summary>
		/// Builds one configuration (or the project without configurations, when config is null and
		/// the project has none); returns whether it succeeded.
		/// </summary>
		private bool BuildConfig(string config)
		{
			bool nonConfig = !project.Tables.Contains("ASBuildConfig");
			if (nonConfig)
				config = null;

			progress = 0;
			startTime = DateTime.Now;
			// One folder per build system, so builds running side by side (BLDCMD, tests) keep apart.
			string buildTemp = Path.GetTempPath() + "AS_MSIBUILD_" + Process.GetCurrentProcess().Id + "_" + GetHashCode();

			try
			{
				if (config != null)
					messages.Add("Info: Building " + GetProductName(config) + " (" + config + ") ...");
				else
					messages.Add("Info: Building " + GetProductName(config) + " ...");

				messages.Add("Info: Build started at " + startTime.ToLongTimeString() + ".");

				if (!nonConfig && (config == null || project.Tables["ASBuildConfig"].Select("Name='" + EscapeFilterValue(config) + "'").Length <= 0))
				{
					if (config == null)
						messages.Add("Error: (3) You must create a build configuration in order to build this project.");
					else
						messages.Add("Error: (3) The build configuration " + config + " does not exist.");
					EndConfig(false, config);
					return false;
				}

				Utility.CurrentProject = project;

				try
				{
					System.IO.Directory.Delete(buildTemp, true);
				}
				catch (Exception)
				{
				}
				System.IO.Directory.CreateDirectory(buildTemp);

				if (nonConfig)
					return BuildRaw(buildTemp);

				bool ok = true;
				DataRow cfg = GetBuildConfig(config);
				DataRow mediaCfg = GetConfigRow(project, "ASMedia", config);
				DataRow bootCfg = GetConfigRow(project, "ASBootStrap", config);
				int lcid = GetLCID(config);
				int storage = GetIntField(mediaCfg, "FileStorageMethod", (int)FileStorage.CompressedInCABFiles);
				int compression = GetIntField(mediaCfg, "CABCompressionType", (int)CABCompression.MSZIP);
				int diskSizeLimit = GetIntField(mediaCfg, "DiskSizeLimit", 0);
				string outputFile = cfg["OutputFile"].ToString();
				MSISettings settings = this.settings != null ? this.settings : new MSISettings();

				messages.Add("Info: Removing unreferenced strings and binary data...");
				DataSet temp = project.Copy();
				Utility.RemoveUnreferencedStrings(temp);
				Utility.RemoveUnreferencedBinaries(temp);

				messages.Add("Info: Refreshing files...");
				Utility.RefreshFiles(temp);

				UpdateProgress(5);
				if (Cancelled(config))
					return false;

				ExcludeFeatures(temp, GetField(cfg, "ExcludeFeatures"));

				messages.Add("Info: Resolving strings and binary data...");
				Utility.ResolveAllStrings(temp, lcid);
				Utility.ResolveAllBinaries(temp);
				CheckUnresolvedStrings(temp, lcid);
				if (temp.Tables.Contains("Property"))
				{
					Utility.SetMSIField(temp, "Property", "Value", "Property", "ProductLanguage", lcid.ToString());
					if (GetField(cfg, "ProductCode").Length > 0)
						Utility.SetMSIField(temp, "Property", "Value", "Property", "ProductCode", GetField(cfg, "ProductCode"));
				}

				UpdateProgress(15);
				if (Cancelled(config))
					return false;

				messages.Add("Info: Applying build settings...");
				if (settings.NoMSIRemoveEmptyFolders)
					Utility.CreateEmptyFolders(temp);
				Utility.DealWithICE64(temp);
				if (settings.ExtractAssemblyAttribs)
					Utility.ExtractAssemblyAttributes(temp);

				// The file sources are taken before the ObleNix tables go; merged modules add theirs.
				Hashtable sources = new Hashtable();
				if (temp.Tables.Contains("File") && temp.Tables.Contains("ASFileSrc"))
				{
					foreach (DataRow f in temp.Tables["File"].Rows)
					{
						try
						{
							sources[f["File"].ToString()] = Utility.GetFilePath(temp, f["File"].ToString());
						}
						catch (Exception)
						{
						}
					}
				}

				UpdateProgress(20);
				if (Cancelled(config))
					return false;

				if (!MergeModules(temp, sources, buildTemp))
					ok = false;

				UpdateProgress(30);
				if (Cancelled(config))
					return false;

				AddFileHashes(temp, sources);
				if (GetField(cfg, "Branding").Equals("1"))
					AddBranding(temp);

				UpdateProgress(35);
				if (Cancelled(config))
					return false;

				messages.Add("Info: Configuring streams...");
				byte[] summary = (byte[])Utility.MapMSIField(temp, "_Streams", "Data", "Name", "\x05SummaryInformation");
				if (summary == null)
				{
					StreamReader reader = new StreamReader(Application.StartupPath + "\\Installer\\SummaryInformation.stream");
					summary = Convert.FromBase64String(reader.ReadToEnd());
					reader.Close();
				}
				string keywords = GetSummaryString(summary, PropertyIDs.PID_KEYWORDS, "Installer,MSI,Database");
				string platform = GetSummaryString(summary, PropertyIDs.PID_TEMPLATE, "Intel").Split(';')[0];
				string productName = GetProperty(temp, "ProductName");
				if (productName == null)
					productName = "";
				string manufacturer = GetProperty(temp, "Manufacturer");
				if (manufacturer == null)
					manufacturer = "";
				string comments = "This installer database contains the logic and data required to install " + productName + ".";

				// Only the summary stream stays; the cabinet stream is added with the media.
				temp.Tables["_Streams"].Rows.Clear();
				temp.Tables["_Streams"].AcceptChanges();
				temp.Tables["_Streams"].Rows.Add(new object[] { "\x05SummaryInformation", summary });

				SetSummaryProperty(temp, PropertyIDs.PID_APPNAME, "Cylerio ObleNix 4");
				SetSummaryProperty(temp, PropertyIDs.PID_CREATE_DTM, DateTime.Now);
				SetSummaryProperty(temp, PropertyIDs.PID_LASTSAVE_DTM, DateTime.Now);
				SetSummaryProperty(temp, PropertyIDs.PID_LASTPRINTED, DateTime.Now);
				// A new package code for every build.
				SetSummaryProperty(temp, PropertyIDs.PID_REVNUMBER, MSI.CreateGuid());
				SetSummaryProperty(temp, PropertyIDs.PID_AUTHOR, manufacturer);
				SetSummaryProperty(temp, PropertyIDs.PID_COMMENTS, comments);
				SetSummaryProperty(temp, PropertyIDs.PID_KEYWORDS, keywords);
				SetSummaryProperty(temp, PropertyIDs.PID_PAGECOUNT, GetIntField(cfg, "SchemaVersion", 200));
				SetSummaryProperty(temp, PropertyIDs.PID_SECURITY, 2);
				SetSummaryProperty(temp, PropertyIDs.PID_SUBJECT, productName);
				SetSummaryProperty(temp, PropertyIDs.PID_TEMPLATE, platform + ";" + lcid.ToString());
				SetSummaryProperty(temp, PropertyIDs.PID_TITLE, "Installation Database");
				// Word count 2: compressed source files; 0: uncompressed files with long names.
				SetSummaryProperty(temp, PropertyIDs.PID_WORDCOUNT, storage == (int)FileStorage.UncompressedExternal ? 0 : 2);

				UpdateProgress(40);
				if (Cancelled(config))
					return false;

				messages.Add("Info: Laying out media...");
				if (!temp.Tables.Contains("Media"))
				{
					messages.Add("Error: (12) The project has no Media table.");
					EndConfig(false, config);
					return false;
				}
				if (!LayoutMedia(temp, sources, buildTemp, storage, compression, diskSizeLimit))
				{
					EndConfig(false, config);
					return false;
				}

				UpdateProgress(65);
				if (Cancelled(config))
					return false;

				messages.Add("Info: Removing ObleNix tables...");
				RemoveObleNixTables(temp);

				messages.Add("Info: Building MSI database...");
				string buildDir = buildTemp + Path.DirectorySeparatorChar + "DISK1";
				string tmp = Path.GetTempFileName();
				temp.WriteXml(tmp, XmlWriteMode.WriteSchema);
				Converter.XMLToMSI(tmp, buildDir + Path.DirectorySeparatorChar + outputFile);
				System.IO.File.Delete(tmp);

				UpdateProgress(80);
				if (Cancelled(config))
					return false;

				CopySupportFiles(project, buildDir, lcid);
				if (GetField(cfg, "GenerateAutoRun").Equals("1"))
					WriteAutoRun(buildDir, outputFile);
				if (GetField(cfg, "GeneratePDF").Equals("1"))
					WritePackageDefinition(temp, buildDir, outputFile, lcid);
				if (GetField(bootCfg, "Enable").Equals("1"))
					messages.Add("Warning: (4) The boot strapper is not available on this system; " + GetField(bootCfg, "FileName") + " was not created. Start the installation with msiexec /i " + outputFile + ".");
				if (GetField(cfg, "CertFile").Length > 0 || GetField(cfg, "PvkFile").Length > 0)
					messages.Add("Warning: (5) Digital signing is not available on this system; " + outputFile + " was not signed.");

				UpdateProgress(90);
				if (Cancelled(config))
					return false;

				messages.Add("Info: Finalizing build...");
				CopyToOutput(buildTemp, cfg["OutputPath"].ToString());

				UpdateProgress(100);
				EndConfig(ok, config);
				return ok;
			}
			catch (Exception e)
			{
				// Any uncaught failure ends this configuration as failed; a batch goes on with the
				// next one.
				messages.Add("Error: (2) " + e.Message + " : " + e.StackTrace);
				EndConfig(false, config);
				return false;
			}
			finally
			{
				// Also after a failed or cancelled build.
				try
				{
					System.IO.Directory.Delete(buildTemp, true);
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// A project without build configurations: its tables as they are, without the ObleNix
		/// tables and with a new package code, to ASConfig Location + FileName.
		/// </summary>
		private bool BuildRaw(string buildTemp)
		{
			messages.Add("Info: Resolving binary data...");
			DataSet temp = project.Copy();
			Utility.RemoveUnreferencedBinaries(temp);
			Utility.ResolveAllBinaries(temp);

			UpdateProgress(20);
			if (Cancelled(null))
				return false;

			messages.Add("Info: Removing ObleNix tables...");
			RemoveObleNixTables(temp);

			if (Utility.MapMSIField(temp, "_Streams", "Data", "Name", "\x05SummaryInformation") is byte[])
			{
				messages.Add("Info: Configuring streams...");
				SetSummaryProperty(temp, PropertyIDs.PID_LASTSAVE_DTM, DateTime.Now);
				SetSummaryProperty(temp, PropertyIDs.PID_REVNUMBER, MSI.CreateGuid());
			}

			UpdateProgress(40);
			if (Cancelled(null))
				return false;

			messages.Add("Info: Building MSI database...");
			string outputFile = GetOutputFile(null);
			string built = buildTemp + Path.DirectorySeparatorChar + Path.GetFileName(outputFile.Replace('\\', Path.DirectorySeparatorChar));
			string tmp = Path.GetTempFileName();
			temp.WriteXml(tmp, XmlWriteMode.WriteSchema);
			Converter.XMLToMSI(tmp, built);
			System.IO.File.Delete(tmp);

			UpdateProgress(90);
			if (Cancelled(null))
				return false;

			messages.Add("Info: Finalizing build...");
			string outputPath = GetOutputPath(null);
			System.IO.Directory.CreateDirectory(outputPath.Remove(outputPath.Length - 1, 1));
			System.IO.File.Copy(built, outputFile, true);

			UpdateProgress(100);
			EndConfig(true, null);
			return true;
		}
		#endregion

		/// <summary>
		/// ASMedia.FileStorageMethod.
		/// </summary>
		enum FileStorage
		{
			CompressedInMSI,
			CompressedInCABFiles,
			UncompressedExternal
		}

		/// <summary>
		/// ASMedia.CABCompressionType.
		/// </summary>
		enum CABCompression
		{
			LZX,
			MSZIP,
			None
		}
	}
}
