using System;
using System.Drawing;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;
using MSIXML;
using NETXP.Win32;

namespace Cylerio.ObleNix.Formats
{
	/// <summary>
	/// A build system that allows you to build actis.xml projects into MSM packages.
	/// </summary>
	public class MSMBuildSystem : System.ComponentModel.Component, IBuildSystem
	{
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
		private delegate void BuildAsyncDelegate();
		private BuildAsyncDelegate bd;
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
		/// Occurs when a build has been completed.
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
		/// Gets the path where build output should be placed, given the build configuration.  If there is no
		/// build configuration, null is returned.
		/// </summary>
		/// <param name="config">The name of the build configuration.</param>
		/// <returns>Build output path.</returns>
		public string GetOutputPath(string config)
		{
			try
			{
				if (project.Tables.Contains("ASBuildConfig"))
				{
					return project.Tables["ASBuildConfig"].Select("Name='" + EscapeFilterValue(config) + "'")[0]["OutputPath"].ToString();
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
		/// Gets the output file, given the build configuration.
		/// </summary>
		/// <param name="config">The name of the build configuration.</param>
		/// <returns>Output file of specified build configuration.</returns>
		public string GetOutputFile(string config)
		{
			try
			{
				string outFile = null;
				if (project.Tables.Contains("ASBuildConfig"))
				{
					outFile = project.Tables["ASBuildConfig"].Select("Name='" + EscapeFilterValue(config) + "'")[0]["OutputFile"].ToString();
				}
				else
				{
					outFile = project.Tables["ASConfig"].Select("Name='FileName'")[0]["Value"].ToString();
				}
				// Path and file are joined directly, so the output path must end with a separator.
				return GetOutputPath(config) + "DISK1\\" + outFile;
			}
			catch (Exception)
			{
			}
			return null;
		}

		public MSMBuildSystem()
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
		/// Gets or sets the default configuration associated with this build system instance.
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
		/// Gets the list of available configurations for the current project.
		/// </summary>
		public string[] Configurations
		{
			get
			{
				if (project != null && project.Tables.Contains("ASBuildConfig"))
				{
					int counter = 0;

					// Names come back in row order; null is returned when the project has no
					// configurations.
					string[] configs = new string[project.Tables["ASBuildConfig"].Rows.Count];
					foreach (DataRow row in project.Tables["ASBuildConfig"].Rows)
					{
						configs[counter] = row["Name"].ToString();
						counter++;
					}

					return configs;
				}
				return null;
			}
		}
		/// <summary>
		/// Gets the current progress (from 0 to 100) of the current build process.  Subscribe to the ProgressChanged event to
		/// get notified when this property changes.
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
		/// Gets and sets a value indicating which configurations will be built in a batch build.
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
		/// Gets a value indicating whether the last build process succeeded.
		/// </summary>
		public bool Succeeded
		{
			get
			{
				return success;
			}
		}
		/// <summary>
		/// Gets all the messages from the current build process.  You can subscribe to the Message event
		/// to be notified when it changes.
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

		private void MessagesChanged(object sender, EventArgs e)
		{
			OnMessage(this, e);
		}

		private string GetProductName()
		{
			string productName = project.Tables["ModuleSignature"].Rows[0]["ModuleID"].ToString();
			// The product name is the ModuleID text before the last dot (the name may hold dots).
			if (productName.LastIndexOf('.') > -1)
				productName = productName.Substring(0, productName.LastIndexOf('.'));

			return productName;
		}

		private void UpdateProgress(int progress)
		{
			this.progress = progress;
			OnProgressChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Progress resets to 0 and the summary counts only lines starting with "Error" or
		/// "Warning" after the last "Info: Build started" message.
		/// </summary>
		private void EndBuild(bool success, string config)
		{
			endTime = DateTime.Now;
			running = false;
			this.success = success;
			progress = 0;

			messages.Add("Info: Build finished at " + endTime.ToLongTimeString() + ".");

			string result = "completed successfully";
			if (!success)
				result = "failed";

			// count the number of warnings, errors in the build.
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
				messages.Add("Info: Build of " + GetProductName() + " (" + config + ") " + result + " with " + errors.ToString() + " error(s) and " + warnings.ToString() + " warning(s).");
			else
				messages.Add("Info: Build of " + GetProductName() + " " + result + " with " + errors.ToString() + " error(s) and " + warnings.ToString() + " warning(s).");

			OnBuildDone(this, EventArgs.Empty);
		}

		private static string EscapeFilterValue(string value)
		{
			// Single quotes are doubled so the name can sit inside a quoted DataTable.Select
			// filter.
			return value == null ? null : value.Replace("'", "''");
		}

		private DataRow GetBuildConfig(string config)
		{
			return project.Tables["ASBuildConfig"].Select("Name='" + EscapeFilterValue(config) + "'")[0];
		}

		private int GetLCID(string config)
		{
			return int.Parse(GetBuildConfig(config)["Language"].ToString());
		}

		private string GenerateGUID()
		{
			API.GUID nativeGuid = new API.GUID();
			API.UuidCreate(ref nativeGuid);
			System.Guid g = new Guid(nativeGuid.Data1, nativeGuid.Data2, nativeGuid.Data3, nativeGuid.Data4);
			// Formatted braced and upper case, e.g. "{0A1B...}".
			return g.ToString("B").ToUpper();
		}

		private string GetFileSrcPath(int sequenceNo, string buildDir)
		{
			foreach (DataRow row in project.Tables["File"].Rows)
			{
				if (int.Parse(row["Sequence"].ToString()) == sequenceNo)
				{
					// The source path is the path variable value followed by the file name; an
					// empty string is returned when the variable is missing, and null when no File
					// row has this sequence.
					DataRow src = project.Tables["ASFileSrc"].Select("File_='" + row["File"].ToString() + "'")[0];
					string srcFile = "";

					DataRow[] dm = project.Tables["ASPathVar"].Select("ASPathVar='" + src["ASPathVar_"].ToString() + "'");
					if (dm != null && dm.Length > 0)
					{
						srcFile = dm[0]["Value"].ToString();
						srcFile += src["Name"].ToString();
					}

					return srcFile;
				}
			}
			
			return null;
		}

		private void SetSummaryProperty(DataSet temp, PropertyIDs id, object value)
		{
			// The summary stream is copied, edited in memory and written back into _Streams.
			byte[] data = (byte[])Utility.MapMSIField(temp, "_Streams", "Data", "Name", "\x05SummaryInformation");
			MemoryStream mem = new MemoryStream();
			mem.Write(data, 0, data.Length);
			mem.Seek(0, SeekOrigin.Begin);

			Utility.SetSummaryProperty(mem, id, value);

			Utility.SetMSIField(temp, "_Streams", "Data", "Name", "\x05SummaryInformation", mem.GetBuffer());

			mem.Close();
		}

		/// <summary>
		/// Updates every primary key and foreign key in the specified table.
		/// </summary>
		/// <param name="prj">The ObleNix project.</param>
		/// <param name="table">The table.</param>
		private void UpdateMSMKey(DataSet prj, string table)
		{
			if (prj.Tables.Contains(table))
			{
				foreach (DataRow row in prj.Tables[table].Rows)
				{
					// A failure on one row is swallowed so the remaining rows are still renamed.
					try
					{
						string key = row[0].ToString();
						// TARGETDIR keeps its name because it is the root directory.
						if ((table.Equals("Directory") && key.Equals("TARGETDIR")))
							continue;
						// The suffix is the ModuleID text from its last dot, e.g.
						// ModuleID "Foo.1A2B" turns key "Comp1" into "Comp1.1A2B". A ModuleID with
						// no dot throws here; the catch below then leaves the row unchanged.
						string moduleID = prj.Tables["ModuleSignature"].Rows[0]["ModuleID"].ToString();
						string newKey = row[0].ToString() + moduleID.Substring(moduleID.LastIndexOf('.'));
						if (!key.Equals(newKey))
						{
							// Rows listed in ASNoSuffix for this table keep their original key.
							if (prj.Tables.Contains("ASNoSuffix"))
							{
								bool excluded = false;
								foreach (DataRow r in prj.Tables["ASNoSuffix"].Rows)
								{
									if ((r["KeyTable"].ToString()).Equals(table) && (r["KeyValue"].ToString()).Equals(key))
										excluded = true;
								}
								if (excluded)
									continue;
							}
							
							row[0] = newKey;
							// The primary key is renamed first; every foreign key still holding
							// the old value is then pointed at the new one.
							Utility.UpdFKey(prj, table, 1, key, newKey);
						}
					}
					catch (Exception)
					{
					}
				}
			}
		}

		private void BuildAsync()
		{
			// Every pass rebuilds the module; in non-batch mode the loop runs once, with
			// this.config, and BatchConfigs is not used.
			for(int counter = 0; counter < (IsBatch ? configs.Length : 1); counter++)
			{
				bool nonConfig = !project.Tables.Contains("ASBuildConfig");

				running = true;
				success = false;
				progress = 0;
				startTime = DateTime.Now;
				string config = this.config;
				if (IsBatch)
				{
					config = configs[counter];
				}

				// Batch builds keep earlier messages so the log spans every configuration;
				// EndBuild counts only messages after the last "Build started" line.
				if (!IsBatch)
					messages.Clear();

				try
				{
					if (config != null)
						messages.Add("Info: Building " + GetProductName() + " (" + config + ") ...");
					else
						messages.Add("Info: Building " + GetProductName() + " ...");

					messages.Add("Info: Build started at " + startTime.ToLongTimeString() + ".");

					Utility.CurrentProject = project;

					messages.Add("Info: Removing unreferenced strings and binary data...");
					DataSet temp = project.Copy();
					bool resolveLang = false;
					MSMCompressionType type = MSMCompressionType.MSZIP;

					if (!nonConfig)
					{
						Utility.RemoveUnreferencedStrings(temp);
						Utility.RemoveUnreferencedBinaries(temp);
						Utility.RefreshFiles(temp);

						type = (MSMCompressionType)int.Parse(GetBuildConfig(config)["CABCompressionType"].ToString());

						UpdateProgress(7);
						if (!running)
						{
							messages.Add("Error: (1) Build cancelled by the user.");
							EndBuild(false, config);
							break;
						}

						messages.Add("Info: Resolving strings and binary data...");
						Utility.ResolveAllStrings(temp, GetLCID(config));
						Utility.ResolveAllBinaries(temp);
						// "0" means language dependent, so the signature, exclusions and
						// dependencies are stamped with the configuration's LCID.
						resolveLang = GetBuildConfig(config)["LanguageIndependent"].ToString().Equals("0");
						if (resolveLang)
						{
							temp.Tables["ModuleSignature"].Rows[0]["Language"] = GetLCID(config);

							foreach (DataRow row in temp.Tables["ModuleExclusion"].Rows)
							{
								row["ModuleLanguage"] = GetLCID(config);
							}

							foreach (DataRow row in temp.Tables["ModuleDependency"].Rows)
							{
								row["ModuleLanguage"] = GetLCID(config);
							}
						}
					}

					if (!nonConfig)
					{
						foreach (DataRow row in temp.Tables["Component"].Rows)
						{
							// Language-independent modules register their components with language
							// 0.
							temp.Tables["ModuleComponents"].Rows.Add(new object[] { row[0].ToString(), temp.Tables["ModuleSignature"].Rows[0]["ModuleID"].ToString(), resolveLang ? GetLCID(config) : 0 });
						}
					}
					else
					{
						foreach (DataRow row in temp.Tables["Component"].Rows)
						{
							temp.Tables["ModuleComponents"].Rows.Add(new object[] { row[0].ToString(), temp.Tables["ModuleSignature"].Rows[0]["ModuleID"].ToString(), temp.Tables["ModuleSignature"].Rows[0]["Language"].ToString() });
						}
					}

					messages.Add("Info: Removing ObleNix tables...");
					if (!nonConfig)
					{
						// The AS tables are dropped so they are not written into the module
						// database.
						temp.Tables.Remove("ASFileSrc");
						temp.Tables.Remove("ASPathVar");
						temp.Tables.Remove("ASDataSrc");
						temp.Tables.Remove("ASString");
						temp.Tables.Remove("ASBuildConfig");
					}

					temp.Tables.Remove("ASConfig");

					UpdateProgress(15);
					if (!running)
					{
						messages.Add("Error: (1) Build cancelled by the user.");
						EndBuild(false, config);
						break;
					}

					if (!nonConfig)
					{
						messages.Add("Info: Generating file hashes...");
						foreach (DataRow row in temp.Tables["File"].Select("", "Sequence ASC"))
						{
							string srcFile = "";

							DataRow src = project.Tables["ASFileSrc"].Select("File_='" + row["File"].ToString() + "'")[0];
							DataRow[] dm = project.Tables["ASPathVar"].Select("ASPathVar='" + src["ASPathVar_"].ToString() + "'");
							if (dm != null && dm.Length > 0)
							{
								srcFile = dm[0]["Value"].ToString();
								srcFile += src["Name"].ToString();

								if (File.Exists(srcFile))
								{
									API.MSIFILEHASHINFO hash = new API.MSIFILEHASHINFO();
									// The size field must be set before the call.
									hash.dwFileHashInfoSize = Marshal.SizeOf(hash);
									// MsiGetFileHash returns 0 on success. Hashes are stored only
									// for files whose Version is empty, so versioned files get no
									// MsiFileHash row.
									if (API.MsiGetFileHash(srcFile, 0, ref hash) == API.ERROR_SUCCESS && (row["Version"] == System.DBNull.Value || row["Version"] == null || row["Version"].ToString() == null || row["Version"].ToString().Length <= 0))
									{
										temp.Tables["MsiFileHash"].Rows.Add(new object[] { row["File"].ToString(), 0, hash.dwHash1, hash.dwHash2, hash.dwHash3, hash.dwHash4 });
									}
								}
								else
								{
									messages.Add("Error: (10) Could not hash file '" + srcFile + "'. Source file not found.");
								}
							}
						}
					}

					UpdateProgress(20);
					if (!running)
					{
						messages.Add("Error: (1) Build cancelled by the user.");
						EndBuild(false, config);
						break;
					}

					// when adding branding, try not to overlap any existing controls

					if (!nonConfig && GetBuildConfig(config)["Branding"].ToString().Equals("1"))
					{
						messages.Add("Info: Adding ObleNix branding...");
						// UI Branding
						foreach (DataRow dialogRow in temp.Tables["Dialog"].Rows)
						{
							// Dialogs that already have an ASBrand control are skipped, so a brand
							// is never added twice.
							if (temp.Tables["Control"].Select("Control='ASBrand' AND Dialog_='" + dialogRow["Dialog"].ToString() + "'").Length <= 0)
							{
								bool allPlaces = true;
								foreach (DataRow controlRow in temp.Tables["Control"].Select("Dialog_='" + dialogRow["Dialog"].ToString() + "'"))
								{
									int x = int.Parse(controlRow["X"].ToString());
									int y = int.Parse(controlRow["Y"].ToString());
									int width = int.Parse(controlRow["Width"].ToString());
									int height = int.Parse(controlRow["Height"].ToString());

									// A dialog gets no brand if any control starts left of x=132
									// and its bottom reaches the last 26 units. With Height 270, a
									// control at x=10, y=250, height 20 ends at 270 > 244 and
									// blocks it.
									if (x < 132 && y + height > int.Parse(dialogRow["Height"].ToString()) - 26)
										allPlaces = false;
								}

								if (allPlaces)
								{
									// add the control.
									temp.Tables["Control"].Rows.Add(new object[] { dialogRow["Dialog"].ToString(), "ASBrand", "Text", 10, int.Parse(dialogRow["Height"].ToString()) - 24, 120, 15, 1, null, "Cylerio ObleNix 4", null, null });
								}
							}
						}
					}

					UpdateProgress(25);
					if (!running)
					{
						messages.Add("Error: (1) Build cancelled by the user.");
						EndBuild(false, config);
						break;
					}

					// change the summary information

					messages.Add("Info: Configuring streams...");

					byte[] data1 = (byte[])Utility.MapMSIField(temp, "_Streams", "Data", "Name", "\x05SummaryInformation");

					string arch = "Installer,MSI,Database";
					string produce = "Intel";
					string author = "Microsoft";
					string comments = "Contact:  Your local administrator";
					string unknown = "";

					if (!nonConfig)
					{
						try
						{
							MemoryStream mem = new MemoryStream(data1);
							// The existing summary values are read from data1 before _Streams is
							// cleared below. Any property that fails to read keeps its default.
							arch = Utility.GetSummaryProperty(mem, PropertyIDs.PID_KEYWORDS).ToString();
							mem.Close();
						}
						catch (Exception)
						{
						}

						try
						{
							MemoryStream mem = new MemoryStream(data1);
							string procs = Utility.GetSummaryProperty(mem, PropertyIDs.PID_TEMPLATE).ToString();
							// The template platform is reduced to "Intel64" if that text appears
							// anywhere, otherwise "Intel".
							produce = procs.IndexOf("Intel64") > -1 ? "Intel64" : "Intel";
							mem.Close();
						}
						catch (Exception)
						{
						}

						try
						{
							MemoryStream mem = new MemoryStream(data1);
							author = Utility.GetSummaryProperty(mem, PropertyIDs.PID_AUTHOR).ToString();
							mem.Close();
						}
						catch (Exception)
						{
						}

						try
						{
							MemoryStream mem = new MemoryStream(data1);
							comments = Utility.GetSummaryProperty(mem, PropertyIDs.PID_COMMENTS).ToString();
							mem.Close();
						}
						catch (Exception)
						{
						}

						// _Streams is rebuilt with one named row per Binary and Icon entry with
						// null data, plus a fresh summary stream loaded from base64 text.
						temp.Tables["_Streams"].Rows.Clear();
						temp.Tables["_Streams"].AcceptChanges();

						if (temp.Tables.Contains("Binary"))
						{
							foreach (DataRow row in temp.Tables["Binary"].Rows)
							{
								temp.Tables["_Streams"].Rows.Add(new object[] { "Binary." + row["Name"].ToString(), DBNull.Value });
							}
						}

						if (temp.Tables.Contains("Icon"))
						{
							foreach (DataRow row in temp.Tables["Icon"].Rows)
							{
								temp.Tables["_Streams"].Rows.Add(new object[] { "Icon." + row["Name"].ToString(), DBNull.Value });
							}
						}

						// add the summary information stream

						StreamReader reader = new StreamReader(Application.StartupPath + "\\Installer\\SummaryInformation.stream");
						unknown = reader.ReadToEnd();
						reader.Close();

						byte[] summaryBytes = Convert.FromBase64String(unknown);

						MemoryStream summaryStream = new MemoryStream();
						summaryStream.Write(summaryBytes, 0, summaryBytes.Length);
						summaryStream.Flush();
						summaryStream.Seek(0, SeekOrigin.Begin);

						temp.Tables["_Streams"].Rows.Add(new object[] { "\x05SummaryInformation", summaryStream.GetBuffer() });

						summaryStream.Close();
					}

					// generate a new Package Code
					string guid = GenerateGUID();

					SetSummaryProperty(temp, PropertyIDs.PID_APPNAME, "Cylerio ObleNix 4");
					SetSummaryProperty(temp, PropertyIDs.PID_CREATE_DTM, DateTime.Now);
					SetSummaryProperty(temp, PropertyIDs.PID_LASTSAVE_DTM, DateTime.Now);
					SetSummaryProperty(temp, PropertyIDs.PID_LASTPRINTED, DateTime.Now);
					// The revision number gets a new GUID on every build, so no two builds share a
					// package code.
					SetSummaryProperty(temp, PropertyIDs.PID_REVNUMBER, guid);

					if (!nonConfig)
					{
						SetSummaryProperty(temp, PropertyIDs.PID_AUTHOR, author);
						SetSummaryProperty(temp, PropertyIDs.PID_COMMENTS, comments);
						SetSummaryProperty(temp, PropertyIDs.PID_KEYWORDS, arch);
						SetSummaryProperty(temp, PropertyIDs.PID_PAGECOUNT, int.Parse(GetBuildConfig(config)["SchemaVersion"].ToString()));
						SetSummaryProperty(temp, PropertyIDs.PID_SECURITY, 2);
						SetSummaryProperty(temp, PropertyIDs.PID_SUBJECT, GetProductName());
						// The template is platform;LCID, e.g. "Intel;1033".
						SetSummaryProperty(temp, PropertyIDs.PID_TEMPLATE, produce + ";" + GetLCID(config).ToString());
						SetSummaryProperty(temp, PropertyIDs.PID_TITLE, GetProductName() + " - Installation Database");
						SetSummaryProperty(temp, PropertyIDs.PID_WORDCOUNT, 2);
					}

					// Keys are suffixed after all other edits to temp and before it is written
					// out, so the module is built with the suffixed keys. ASNoSuffix is removed
					// from temp only after the keys are renamed, so UpdateMSMKey can consult it.
					UpdateMSMKey(temp, "Component");
					UpdateMSMKey(temp, "CustomAction");
					UpdateMSMKey(temp, "Directory");
					UpdateMSMKey(temp, "Signature");
					UpdateMSMKey(temp, "Binary");
					UpdateMSMKey(temp, "Icon");
					UpdateMSMKey(temp, "Environment");
					UpdateMSMKey(temp, "File");
					UpdateMSMKey(temp, "IniFile");
					UpdateMSMKey(temp, "Registry");
					UpdateMSMKey(temp, "Property");
					UpdateMSMKey(temp, "RemoveFile");
					UpdateMSMKey(temp, "MoveFile");
					UpdateMSMKey(temp, "DuplicateFile");
					UpdateMSMKey(temp, "RemoveIniFile");
					UpdateMSMKey(temp, "RemoveRegistry");
					UpdateMSMKey(temp, "ServiceControl");
					UpdateMSMKey(temp, "ServiceInstall");
					UpdateMSMKey(temp, "Shortcut");
					UpdateMSMKey(temp, "Dialog");
					UpdateMSMKey(temp, "SFPCatalog");
					UpdateMSMKey(temp, "ODBCDriver");
					UpdateMSMKey(temp, "ODBCDataSource");
					UpdateMSMKey(temp, "ODBCTranslator");
					UpdateMSMKey(temp, "ReserveCost");
					UpdateMSMKey(temp, "AppSearch");
					temp.Tables.Remove("ASNoSuffix");

					UpdateProgress(30);
					if (!running)
					{
						messages.Add("Error: (1) Build cancelled by the user.");
						EndBuild(false, config);
						break;
					}

					messages.Add("Info: Building raw MSM database...");

					// create a temporary directory to build the package
					string buildTemp = Path.GetTempPath() + "AS_BUILD";
					string buildDir = buildTemp + "\\DISK1";

					string tmp = Path.GetTempFileName();
					string fulloOutputName = buildDir + Path.DirectorySeparatorChar + (nonConfig ? project.Tables["ASConfig"].Select("Name='FileName'")[0]["Value"].ToString() : GetBuildConfig(config)["OutputFile"].ToString());
					try
					{
						// A leftover build folder from a previous run is deleted; errors are
						// ignored so a locked or missing folder does not stop the build.
						Directory.Delete(buildTemp, true);
					}
					catch (Exception)
					{
					}
					Directory.CreateDirectory(buildTemp);
					Directory.CreateDirectory(buildDir);

					temp.WriteXml(tmp, XmlWriteMode.WriteSchema);
					Converter.XMLToMSI(tmp, fulloOutputName);
					File.Delete(tmp);

					UpdateProgress(50);
					if (!running)
					{
						messages.Add("Error: (1) Build cancelled by the user.");
						EndBuild(false, config);
						break;
					}

					// The module is converted back to XML so the CAB stream is added to the
					// database as the converter wrote it. CaseSensitive is set before ReadXml so
					// keys differing only in case stay distinct.
					Converter.MSIToXML(fulloOutputName, tmp, "MSMData");
					temp = new DataSet();
					temp.CaseSensitive = true;
					temp.ReadXml(tmp, XmlReadMode.ReadSchema);
					File.Delete(tmp);

					string extension = "";
					bool failed = false;
					if (!nonConfig)
					{

						messages.Add("Info: Creating CAB files...");
						StreamWriter sw = null;
						string ddfFile = buildTemp + Path.DirectorySeparatorChar + "SETUP.DDF";
						sw = File.CreateText(ddfFile);
						sw.WriteLine("; Generated by ObleNix");
						sw.WriteLine(".Set Cabinet=ON");
						// With MaxDiskSize=0 and the DATA* template, MakeCab names the first
						// cabinet DATA1.CAB in DISK1, the only one read back below.
						sw.WriteLine(".Set CabinetNameTemplate=DATA*.CAB");
						sw.WriteLine(".Set ReservePerCabinetSize=8");
						sw.WriteLine(".Set CompressionType=" + (type == MSMCompressionType.LZX ? "LZX" : "MSZIP"));
						sw.WriteLine(".Set GenerateInf=ON");
						sw.WriteLine(".Set DiskDirectoryTemplate=DISK*");
						sw.WriteLine(".Set Compress=ON");
						sw.WriteLine(".Set MaxDiskSize=0");
						// create a simple DDF and let MakeCab compress the files for us
						foreach (DataRow row in temp.Tables["File"].Select("", "Sequence ASC"))
						{
							string srcFile = GetFileSrcPath(int.Parse(row["Sequence"].ToString()), buildTemp);

							if (srcFile != null && File.Exists(srcFile))
							{
								// Each line is the quoted source path followed by the File key, so
								// the cabinet entry is named after the key.
								sw.WriteLine(@"""" + srcFile + @""" " + row["File"].ToString());
							}
							else
							{
								messages.Add("Error: (7) Could not compress file '" + srcFile + "'. Source file not found.");
								failed = true;
							}
						}

						sw.Close();

						System.Diagnostics.ProcessStartInfo pi = new System.Diagnostics.ProcessStartInfo(Path.Combine(Application.StartupPath, "MakeCab.exe"), @"/f SETUP.DDF");
						// MakeCab gets the relative "/f SETUP.DDF", so the process-wide current
						// directory must be buildTemp while it runs; it is reset to the startup
						// path afterwards.
						Environment.CurrentDirectory = buildTemp;
						pi.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
						pi.ErrorDialog = false;
						pi.UseShellExecute = false;
						pi.CreateNoWindow = true;

						System.Diagnostics.Process pr = System.Diagnostics.Process.Start(pi);
						pr.WaitForExit();
						Environment.CurrentDirectory = Application.StartupPath;
						if (!running)
						{
							messages.Add("Error: (1) Build cancelled by the user.");
							EndBuild(false, config);
							break;
						}
						if (pr.ExitCode != 0)
						{
							messages.Add("Error: (8) MakeCab failed with error code " + pr.ExitCode + ".");
							failed = true;
						}

						UpdateProgress(70);
						if (!running)
						{
							messages.Add("Error: (1) Build cancelled by the user.");
							EndBuild(false, config);
							break;
						}

						// The cabinet is embedded as the MergeModule.CABinet stream and removed
						// from the output folder so only the module is copied.
						if (File.Exists(buildDir + @"\DATA1.CAB"))
						{
							FileStream fs = File.OpenRead(buildDir + @"\DATA1.CAB");
							byte[] stuff = new byte[fs.Length];
							fs.Read(stuff, 0, (int)fs.Length);
							fs.Close();

							temp.Tables["_Streams"].Rows.Add(new object[] { "MergeModule.CABinet", stuff });

							File.Delete(buildDir + @"\DATA1.CAB");
						}
					}

					UpdateProgress(90);
					if (!running)
					{
						messages.Add("Error: (1) Build cancelled by the user.");
						EndBuild(false, config);
						break;
					}

					messages.Add("Info: Finalizing build...");

					// update the MSI/MSM
					temp.WriteXml(tmp, XmlWriteMode.WriteSchema);
					// The earlier raw module is deleted so the converter writes a fresh database.
					File.Delete(fulloOutputName);
					Converter.XMLToMSI(tmp, fulloOutputName);
					File.Delete(tmp);

					UpdateProgress(100);
					if (!running)
					{
						messages.Add("Error: (1) Build cancelled by the user.");
						EndBuild(false, config);
						break;
					}

					extension = nonConfig ? project.Tables["ASConfig"].Select("Name='Location'")[0]["Value"].ToString() : GetBuildConfig(config)["OutputPath"].ToString();

					// The last character of the output path is dropped, assuming it ends in a
					// separator, e.g. "C:\Out\" becomes "C:\Out".
					string mergeTo = extension.Remove(extension.Length - 1, 1);

					try
					{
						Directory.Delete(mergeTo + @"\DISK1", true);
					}
					catch (Exception)
					{
					}

					try
					{
						Directory.CreateDirectory(mergeTo + @"\DISK1");
					}
					catch (Exception)
					{
					}

					string mergeFrom = buildTemp + @"\DISK1";
					string copyTo = mergeTo + @"\DISK1";
					Utility.CopyDirectory(mergeFrom, copyTo);

					try
					{
						Directory.Delete(buildTemp, true);
					}
					catch (Exception)
					{
					}

					if (!running)
					{
						messages.Add("Error: (1) Build cancelled by the user.");
						EndBuild(false, config);
						break;
					}

					try
					{
						if (!nonConfig && GetBuildConfig(config)["CopyToMSMFolder"].ToString().Equals("1"))
						{
							File.Copy(copyTo + @"\" + GetBuildConfig(config)["OutputFile"].ToString(), Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + @"\Common Files\Merge Modules\" + GetBuildConfig(config)["OutputFile"].ToString(), true);
						}
					}
					catch (Exception)
					{
						// Copy failures only produce a warning; the build still succeeds.
						messages.Add("Warning: (1) Could not copy merge module to Merge Modules directory.");
					}

					EndBuild(!failed, config);
				}
				catch (Exception e)
				{
					// Any uncaught failure ends this configuration as failed, and the batch
					// continues with the next one.
					messages.Add("Error: (2) " + e.Message + " : " + e.StackTrace);
					EndBuild(false, config);
				}
			}
		}

		private System.Threading.SynchronizationContext context;

		/// <summary>
		/// Starts building the merge module in the background.
		/// </summary>
		public void StartBuild()
		{
			context = System.Threading.SynchronizationContext.Current;
			// start a thread to build async

			IAsyncResult res = bd.BeginInvoke(null, null);
		}
		/// <summary>
		/// Attempts to stop a currently running build.
		/// </summary>
		public void StopBuild()
		{
			// Cancellation is only noticed at the checkpoints after each UpdateProgress and after
			// MakeCab exits, so a running MakeCab finishes first. A cancel ends the whole batch
			// loop, not just the current configuration.
			running = false;
		}

		enum MSMCompressionType
		{
			LZX,
			MSZIP
		}
	}
}
