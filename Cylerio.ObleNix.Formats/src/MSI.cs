/*
 * Adds an MSI installer project format to the host main form. It builds new projects from schema
 * and template XML files and inserts build and debug commands into the menu and toolbar when a
 * project is attached. It removes those commands again on detach. Build commands create a build
 * system from the stored settings and pass its message, progress and completion events to the
 * output window, status bar and task list. Debug runs msiexec on the built package, and a
 * one-second timer copies the install log into the output window while that process runs. The
 * selected build configuration is kept in the project's ASConfig table as the DefaultBuildConfig
 * row, which both the toolbar combo and the build handlers read.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Diagnostics;
using System.Collections.Specialized;
using NETXP.Library;
using StringCollection = System.Collections.Specialized.StringCollection;
using NETXP.Controls.Bars;
using NETXP.Controls.Docking;
using Cylerio.ObleNix.Plugins;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.Formats
{
	public class MSI: System.ComponentModel.Component, IPlugin, IFormatPlugin
	{
		PluginInfo pluginInfo = null;
		DataSet project = null;
		IMainForm mainForm = null;
		/// <summary>
		/// Combo box this instance inserts into the toolbar in ProjectAttach; it stays null when no
		/// anchor button is found, and ProjectDetach sets it back to null.
		/// </summary>
		CommandBarComboItem item = null;
		/// <summary>
		/// Static guard set while RepopulateConfigCombo selects an item in code, so
		/// Combo_SelectedIndexChanged ignores that change instead of writing the default config
		/// back and marking the project changed.
		/// </summary>
		static bool machineSelect = false;
		private System.ComponentModel.IContainer components;

		System.Windows.Forms.Timer cmpMsiLogTimer;

		/// <summary>
		/// Holds the build and debug command items; it is created in ProjectAttach, so the click
		/// handlers and ProjectDetach depend on attach having run first.
		/// </summary>
		MSIForm frm = null;
		/// <summary>
		/// msiexec process started by Debug Run; it is non-null while a debug run is active, and
		/// the log timer sets it back to null once the process has exited.
		/// </summary>
		Process debugInstance = null;
		/// <summary>
		/// Build system of the most recent DoBuild; the message, progress and done handlers read
		/// its state, and Stop Build calls into it.
		/// </summary>
		IBuildSystem bld = null;

		MSISettings settings = null;

		public MSI()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Overwrites the Value of the DefaultBuildConfig row in the current project's ASConfig
		/// table, or adds that row when it is missing (choosing "Release" adds
		/// {"DefaultBuildConfig","Release"}). It then reports a project change and refreshes the
		/// given control, if there is one.
		/// </summary>
		public static void SetDefaultConfig(IMainForm mainForm, ICenterControl ctl, string cfg)
		{
			DataRow[] rows;

			rows = Cylerio.ObleNix.Library.Utility.CurrentProject.Tables["ASConfig"].Select("Name='DefaultBuildConfig'");

			if(rows.Length > 0)
				rows[0]["Value"] = cfg;
			else
				Cylerio.ObleNix.Library.Utility.CurrentProject.Tables["ASConfig"].Rows.Add(new object[] {"DefaultBuildConfig", cfg});

			mainForm.ProjectChanged();

			if(ctl != null)
				ctl.RefreshContents();

		}

		/// <summary>
		/// Finds the toolbar combo tagged "MSI" (the last one if there are several), clears and
		/// disables it, then adds each ASBuildConfig name and selects the one that matches
		/// DefaultBuildConfig. The combo is enabled only when at least one configuration row
		/// exists, and it stays empty if either table is missing.
		/// </summary>
		public static void RepopulateConfigCombo(IMainForm mainForm)
		{
			CommandBarComboItem combo = null;

			// setup the build configuration combo box
			foreach(CommandBarItem item in mainForm.ToolBar.Items)
				if(item is CommandBarComboItem && item.Tag.Equals("MSI"))
					combo = (CommandBarComboItem)item;

			if(combo != null)
			{
				combo.Combo.Items.Clear();
				combo.Enabled = false;
				DataSet prj = Cylerio.ObleNix.Library.Utility.CurrentProject;
				if(prj.Tables.Contains("ASBuildConfig") && prj.Tables.Contains("ASConfig"))
				{
					foreach(DataRow dr in prj.Tables["ASBuildConfig"].Rows)
					{
						if(!combo.Enabled)
							combo.Enabled = true;

						combo.Combo.Items.Add(dr["Name"].ToString());

						// Single quotes are doubled for the filter syntax, so a configuration
						// named Dev's Build is matched as 'Dev''s Build'.
						if(prj.Tables["ASConfig"].Select("Name='DefaultBuildConfig' AND Value='"+dr["Name"].ToString().Replace("'", "''")+"'").Length > 0)
						{
							MSI.machineSelect = true;
							combo.Combo.SelectedItem = dr["Name"].ToString();
							MSI.machineSelect = false;
						}
					}
				}

			}

		}

		/// <summary>
		/// Handles a selection made by the user. The first control in the central panel is
		/// refreshed only if it implements ICenterControl; otherwise null is passed and nothing is
		/// refreshed.
		/// </summary>
		private void Combo_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(machineSelect)
				return;
			ICenterControl ctl = null;

			if(mainForm.CentralControl.Controls.Count > 0)
				ctl = mainForm.CentralControl.Controls[0] as ICenterControl;

			SetDefaultConfig(mainForm, ctl, (sender as ComboBox).SelectedItem.ToString());

		}

		#region IPlugin Members

		public void Attach(IMainForm mainForm)
		{
			this.mainForm = mainForm;
		}

		public void Detach()
		{
		}

		public object Settings
		{
			get
			{
				return this.settings;
			}
			set
			{
				this.settings = (MSISettings)value;
			}
		}

		/// <summary>
		/// Reads the settings from isolated storage under "MSI.plugin.settings". A null result or
		/// any exception falls back to defaults, so settings is never null after this call.
		/// </summary>
		public void LoadSettings()
		{
			try
			{
				this.settings = (MSISettings)NETXP.Library.Utility.DeserializeIsolated("MSI.plugin.settings", typeof(MSISettings));
				if(this.settings == null)
				{
					this.settings = new MSISettings();
				}
			}
			catch
			{
				this.settings = new MSISettings();			
			}
		}

		public void SetPluginInfo(PluginInfo info)
		{
			pluginInfo = info;
		}

		public void GetPluginInfo(out PluginInfo info)
		{
			info = pluginInfo;
		}

		public void SaveSettings()
		{
			NETXP.Library.Utility.SerializeIsolated(this.settings, "MSI.plugin.settings", false);
		}

		/// <summary>
		/// Writes the defaults to storage straight away, replacing any saved values.
		/// </summary>
		public void ResetSettings()
		{
			this.settings = new MSISettings();
			this.SaveSettings();
		}

		#endregion



		#region IFormatPlugin Members

		/// <summary>
		/// Each call returns a new build system that shares this plugin's settings object rather
		/// than a copy of it.
		/// </summary>
		public IBuildSystem CreateBuildSystem()
		{
			MSIBuildSystem bld = new MSIBuildSystem();
			bld.Settings = this.settings;
			return bld;
		}

		public string Description
		{
			get
			{
				return "A regular MSI installation package.";
			}
		}

		public string Format
		{
			get
			{
				return "MSI4";
			}
		}

		public void AssignProject(DataSet prj)
		{
			project = prj;
		}

		/// <summary>
		/// Reverses ProjectAttach. It removes the output entries, the config combo and every build
		/// and debug item found on the toolbar, then the two menus. The three RemoveAt(7) calls
		/// target the separators ProjectAttach inserted at positions 7, 10 and 13, which sit at 7,
		/// 8 and 9 once the buttons between them are gone.
		/// </summary>
		public void ProjectDetach()
		{
			// remove the command buttons from the main form
			mainForm.OutputCombo.Items.Remove("Build");
			mainForm.OutputCombo.Items.Remove("Debug");

			// remove our combo box
			if(item != null)
			{
				mainForm.ToolBar.Items.Remove(item);
				item.Dispose();
				item = null;
			}
			mainForm.ToolBar.SuspendLayout();
			mainForm.ToolBar.BeginInit();
			foreach(CommandBarItem cmd in frm.cmpCMBuild.Items)
			{
				if(mainForm.ToolBar.Items.Contains(cmd))
					mainForm.ToolBar.Items.Remove(cmd);
			}
			foreach(CommandBarItem cmd in frm.cmpCMDebug.Items)
			{
				if(mainForm.ToolBar.Items.Contains(cmd))
					mainForm.ToolBar.Items.Remove(cmd);
			}
			mainForm.MainMenu.Items.Remove(frm.cmpCMBuild);
			mainForm.MainMenu.Items.Remove(frm.cmpCMDebug);
			mainForm.ToolBar.Items.RemoveAt(7);
			mainForm.ToolBar.Items.RemoveAt(7);
			mainForm.ToolBar.Items.RemoveAt(7);
			mainForm.ToolBar.EndInit();
			mainForm.ToolBar.ResumeLayout();

			// always do this last
			Tree.DetachTree(mainForm, this);
		}

		/// <summary>
		/// First removes stale files and unreferenced strings and binaries from the project. It
		/// then creates the command form, hooks its six click handlers, inserts the Build and Debug
		/// menus at menu positions 3 and 4, and inserts eight items into the toolbar starting at
		/// position 7.
		/// </summary>
		public void ProjectAttach()
		{
			Cylerio.ObleNix.Library.Utility.RefreshFiles(project);
			Cylerio.ObleNix.Library.Utility.RemoveUnreferencedStrings(project);
			Cylerio.ObleNix.Library.Utility.RemoveUnreferencedBinaries(project);

			this.frm = new MSIForm();

			this.frm.cmpCMBuildBatchbuild.Click += new System.EventHandler(this.cmpCMBuildBatchbuild_Click);
			this.frm.cmpCMBuildBuild.Click += new System.EventHandler(this.cmpCMBuildBuild_Click);
			this.frm.cmpCMBuildStopbuild.Click += new System.EventHandler(this.cmpCMBuildStopbuild_Click);
			this.frm.cmpCMDebugRun.Click += new System.EventHandler(this.cmpCMDebugRun_Click);
			this.frm.cmpCMDebugStop.Click += new System.EventHandler(this.cmpCMDebugStop_Click);
			this.frm.cmpCMDebugViewlog.Click += new System.EventHandler(this.cmpCMDebugViewlog_Click);

			mainForm.MainMenu.Items.Insert(3, frm.cmpCMBuild);
			mainForm.MainMenu.Items.Insert(4, frm.cmpCMDebug);

			mainForm.ToolBar.SuspendLayout();
			mainForm.ToolBar.BeginInit();
			mainForm.ToolBar.Items.Insert(7, new CommandBarSeparatorItem());
			mainForm.ToolBar.Items.Insert(8, frm.cmpCMBuildBuild);
			mainForm.ToolBar.Items.Insert(9, frm.cmpCMBuildStopbuild);
			mainForm.ToolBar.Items.Insert(10, new CommandBarSeparatorItem());
			mainForm.ToolBar.Items.Insert(11, frm.cmpCMDebugRun);
			mainForm.ToolBar.Items.Insert(12, frm.cmpCMDebugStop);
			mainForm.ToolBar.Items.Insert(13, new CommandBarSeparatorItem());
			mainForm.ToolBar.Items.Insert(14, frm.cmpCMDebugViewlog);
			mainForm.ToolBar.EndInit();
			mainForm.ToolBar.ResumeLayout();

			int index = -1;

			// The configuration combo is inserted just before the first toolbar button tagged "25"
			// or "29". If no such button exists, no combo is created and RepopulateConfigCombo has
			// nothing to fill.
			foreach(CommandBarItem cmd in mainForm.ToolBar.Items)
			{
				if(cmd is CommandBarButtonItem)
				{
					if(cmd.Tag.ToString().Equals("25") || cmd.Tag.ToString().Equals("29"))
					{
						index = mainForm.ToolBar.Items.IndexOf(cmd);
						break;
					}
				}
			}

			if(index >= 0)
			{
				item = new CommandBarComboItem();
				// Starts disabled; RepopulateConfigCombo enables it once a configuration row
				// exists.
				item.Enabled = false;
				item.Style = ComboBoxStyle.DropDownList;
				item.Tag = "MSI";
				item.Width = 100;
				item.Text = "Build Configuration";
				item.Combo.SelectedIndexChanged += new EventHandler(Combo_SelectedIndexChanged);
				mainForm.ToolBar.Items.Insert(index, item);
			}

			RepopulateConfigCombo(mainForm);

			Tree.AttachTree(mainForm, this);

		}

		/// <summary>
		/// Gets a new GUID from the Win32 UuidCreate call and formats it with "B" in uppercase,
		/// giving the braced form {XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX}.
		/// </summary>
		public static string CreateGuid()
		{
			NETXP.Win32.API.GUID guid;
			guid = new NETXP.Win32.API.GUID();
			NETXP.Win32.API.UuidCreate(ref guid);
			Guid g = new Guid(guid.Data1, guid.Data2, guid.Data3, guid.Data4);
			return g.ToString("B").ToUpper();
		}

		/// <summary>
		/// Adds eleven icons and bitmaps from the Installer\Binary folder under the application
		/// folder to the Binary table, each under the key name given.
		/// </summary>
		private void AddBinaryFiles(DataSet prj)
		{
			string file;

			file = Application.StartupPath + @"\Installer\Binary\";
			
			Cylerio.ObleNix.Library.Utility.AddBinaryFile(prj, "Binary", "Up", file+"Up.ico");
			Cylerio.ObleNix.Library.Utility.AddBinaryFile(prj, "Binary", "New", file+"New.ico");
			Cylerio.ObleNix.Library.Utility.AddBinaryFile(prj, "Binary", "ASICOInfoIcon", file+"Info.ico");
			Cylerio.ObleNix.Library.Utility.AddBinaryFile(prj, "Binary", "ASBMPDialogBitmap", file+"Watermark.bmp");
			Cylerio.ObleNix.Library.Utility.AddBinaryFile(prj, "Binary", "ASBMPBannerBitmap", file+"Banner.bmp");
			Cylerio.ObleNix.Library.Utility.AddBinaryFile(prj, "Binary", "ASICOCompleteSetupIcon", file+"Complete.ico");
			Cylerio.ObleNix.Library.Utility.AddBinaryFile(prj, "Binary", "ASICOCustomSetupIcon", file+"Custom.ico");
			Cylerio.ObleNix.Library.Utility.AddBinaryFile(prj, "Binary", "ASICOExclamationIcon", file+"Exclamation.ico");
			Cylerio.ObleNix.Library.Utility.AddBinaryFile(prj, "Binary", "ASICOInstallerIcon", file+"Install.ico");
			Cylerio.ObleNix.Library.Utility.AddBinaryFile(prj, "Binary", "ASICORemoveIcon", file+"Remove.ico");
			Cylerio.ObleNix.Library.Utility.AddBinaryFile(prj, "Binary", "ASICORepairIcon", file+"Repair.ico");
		}

		/// <summary>
		/// A non-null value sets or creates the Property row through SetMSIField. A null value
		/// deletes the matching row, and AcceptChanges then drops the deleted row from the table,
		/// also committing any other pending changes in that table.
		/// </summary>
		public static void SetProperty(DataSet project, string property, object value)
		{
			if(value != null)
				Cylerio.ObleNix.Library.Utility.SetMSIField(project, "Property", "Value", "Property", property, value);
			else
			{
				DataRow[] rows = project.Tables["Property"].Select("Property='"+property+"'");
				if(rows.Length > 0)
				{
					rows[0].Delete();
					project.Tables["Property"].AcceptChanges();
				}
			}
		}

		/// <summary>
		/// Builds the project in a fixed order: base schema, then the extension, localizable and
		/// build tables, each added through MissingSchemaAction.Add. UI and string data are then
		/// read into schema clones and merged with MissingSchemaAction.Error, so any table that the
		/// earlier steps did not define causes an error.
		/// </summary>
		public DataSet CreateNewProject(string projectDir, string projectName)
		{
			DataSet project = new DataSet();
			// Case-sensitive so that Select filters and merges compare keys exactly; for example,
			// Binary rows keyed "New" and "new" stay distinct.
			project.CaseSensitive = true;
			project.ReadXml(Application.StartupPath+@"\Installer\MSI4Schema.xml", XmlReadMode.ReadSchema);

			AddBinaryFiles(project);

			// merge our extension tables into this project
			DataSet temp = new DataSet();
			temp.CaseSensitive = true;
			temp.ReadXml(Application.StartupPath+@"\Installer\Ext.xml", XmlReadMode.ReadSchema);
			project.Merge(temp, true, MissingSchemaAction.Add);

			// merge our localizable extension tables into this project
			temp = new DataSet();
			temp.CaseSensitive = true;
			temp.ReadXml(Application.StartupPath+@"\Installer\LocExt.xml", XmlReadMode.ReadSchema);
			project.Merge(temp, true, MissingSchemaAction.Add);

			// merge our build settings tables into this project
			temp = new DataSet();
			temp.CaseSensitive = true;
			temp.ReadXml(Application.StartupPath+@"\Installer\Build.xml", XmlReadMode.ReadSchema);
			project.Merge(temp, true, MissingSchemaAction.Add);

			// merge our UI properties into this project
			temp = project.Clone();
			temp.ReadXml(Application.StartupPath+@"\Installer\UI.xml", XmlReadMode.IgnoreSchema);
		
			project.Merge(temp, true, MissingSchemaAction.Error);

			// merge the English user interface strings into this project
			temp = project.Clone();
			temp.ReadXml(Application.StartupPath+@"\Installer\Language\1033\MSI4Strings.xml", XmlReadMode.IgnoreSchema);

			project.Merge(temp, true, MissingSchemaAction.Error);

			// Copies the summary information stream into memory, sets its revision number property
			// to a new GUID, and writes the buffer back into the _Streams table.
			byte [] streams = (byte[])Cylerio.ObleNix.Library.Utility.MapMSIField(project, "_Streams", "Data", "Name", "\u0005SummaryInformation");
			MemoryStream ws = new MemoryStream();
			ws.Write(streams, 0, streams.Length);
			ws.Seek(0, System.IO.SeekOrigin.Begin);
			Cylerio.ObleNix.Library.Utility.SetSummaryProperty(ws, PropertyIDs.PID_REVNUMBER, MSI.CreateGuid());
			Cylerio.ObleNix.Library.Utility.SetMSIField(project, "_Streams", "Data", "Name", "\u0005SummaryInformation", ws.GetBuffer());
			ws.Close();

			// Every new project gets its own upgrade and product codes.
			SetProperty(project, "UpgradeCode", MSI.CreateGuid());
			SetProperty(project, "ProductCode", MSI.CreateGuid());

			// The wizard runs modally against the new project; if it is cancelled, null is
			// returned and the caller gets no project.
			MSIWizard wiz = new MSIWizard();
			wiz.MainForm = this.mainForm;
			wiz.Project = project;
			wiz.ProjectFolder = projectDir;
			wiz.ProjectName = projectName;
			wiz.ShowDialog(this.mainForm.FormObject);

			if(wiz.CancelAll)
				return null;
			else
				return project;
		}

		/// <summary>
		/// Each get creates a new Icon from the embedded resource "MSI.ico", looked up relative to
		/// the MSI type's namespace.
		/// </summary>
		public System.Drawing.Icon Icon
		{
			get
			{
				return new System.Drawing.Icon(typeof(MSI), "MSI.ico");
			}
		}

		public string DisplayName
		{
			get
			{
				return "Installation Package";
			}
		}

		#endregion

		/// <summary>
		/// cfgs[0] becomes the active configuration, and the build is a batch when more than one
		/// name is passed. The method disables Build, Batch Build, Run and View Log, enables Stop,
		/// switches the output to Build, and resets the progress bar before StartBuild.
		/// bld_BuildDone undoes these command changes.
		/// </summary>
		private void DoBuild(string [] cfgs)
		{
			bld = CreateBuildSystem();
			bld.IsBatch = (cfgs.Length > 1);
			bld.Project = project;
			bld.Configuration = cfgs[0];
			bld.BatchConfigs = cfgs;
			bld.MergeModuleSearchPaths = (mainForm.SettingsObject as Cylerio.ObleNix.Library.Settings).MergeModuleSearchPaths;
			bld.BuildDone += new EventHandler(bld_BuildDone);
			bld.Message += new EventHandler(bld_Message);
			bld.ProgressChanged += new EventHandler(bld_ProgressChanged);
			mainForm.FormObject.Cursor = Cursors.AppStarting;

			frm.cmpCMBuildBatchbuild.Enabled = false;
			frm.cmpCMBuildBuild.Enabled = false;
			frm.cmpCMBuildStopbuild.Enabled = true;

			frm.cmpCMDebugRun.Enabled = false;
			frm.cmpCMDebugViewlog.Enabled = false;

			if(!mainForm.OutputCombo.Items.Contains("Build"))
				mainForm.OutputCombo.Items.Add("Build");
			mainForm.OutputCombo.SelectedIndex = mainForm.OutputCombo.FindStringExact("Build");
			mainForm.DockingManager.RemoveShowingAutoHideDockHosts();
			if( mainForm.DockingManager.DockObjects[ "Output Window" ].Visible )
			{
				mainForm.DockingManager.BringAutoHideIntoView( mainForm.DockingManager.DockObjects[ "Output Window" ] );
			}

			mainForm.StatusBar.Panels[0].Text = "Building project...";
			(mainForm.StatusBar.Panels[1] as ProgressPanel).Value = 0;
			bld.StartBuild();
		}

		private void cmpCMBuildBuild_Click(object sender, System.EventArgs e)
		{
			if(project.Tables.Contains("ASBuildConfig"))
			{
				DataRow[] rows = project.Tables["ASConfig"].Select("Name='DefaultBuildConfig'");
				if(rows.Length > 0)
				{
					string dcfg = rows[0]["Value"].ToString();
					this.DoBuild(new string[] {dcfg});
				}
				else
				{
					Msg.Notify(mainForm.FormObject, Application.ProductName, "You must create a build configuration in order to build this project. To create a new build configuration, select the Distribution view in the Project Explorer, right-click the tree and choose New Configuration.");
				}
			}
			else
				this.DoBuild(new string [1]);
		}

		private void cmpCMBuildStopbuild_Click(object sender, System.EventArgs e)
		{
			bld.StopBuild();
		}

		/// <summary>
		/// Allows only one debug run at a time. The package path comes from the build system's
		/// default configuration and must already exist on disk. The old log is deleted so that the
		/// timer shows only this run's output.
		/// </summary>
		private void cmpCMDebugRun_Click(object sender, System.EventArgs e)
		{
			// if we already have an instance are we debugging
			if(debugInstance != null)
				return;

			string output = null;
			// This local build system hides the field, so a build that is running keeps its own
			// instance.
			IBuildSystem bld = CreateBuildSystem();
			bld.Project = project;
			string odir = bld.GetOutputFile(bld.GetDefaultConfig());
			
			if(project.Tables.Contains("ASBuildConfig"))
			{
				DataRow[] rows = project.Tables["ASConfig"].Select("Name='DefaultBuildConfig'");
				if(rows.Length > 0 && odir != null)
				{
					output = odir;
					if(!File.Exists(output))
					{
						Msg.Notify(mainForm.FormObject, Application.ProductName, "You must first build the current configuration in order to debug it.");
						output = null;
					}
				}
				else
					Msg.Notify(mainForm.FormObject, Application.ProductName, "You must create a build configuration in order to build this project. To create a new build configuration, select the Distribution view in the Project Explorer, right-click the tree and choose New Configuration.");
			}
			else if(odir != null)
			{
				output = odir;
				if(!File.Exists(output))
				{
					Msg.Notify(mainForm.FormObject, Application.ProductName, "You must first build the current configuration in order to debug it.");
					output = null;
				}
			}

			try
			{
				// Any failure, such as the log still being locked, is ignored.
				File.Delete(Path.GetTempPath()+"MSILOG.TXT");
			}
			catch
			{
			}

			if(output != null)
			{
				// Runs msiexec from the application folder with /I to install and /L*! to log
				// everything, flushing each line, so the timer can read the log while the install
				// runs.
				ProcessStartInfo pinfo = new ProcessStartInfo(Path.Combine(Application.StartupPath, "msiexec.exe"), "/I \""+output+"\" /L*! \""+Path.GetTempPath()+"MSILOG.TXT\"");
				Process proc = Process.Start(pinfo);
				debugInstance = proc;

				cmpMsiLogTimer.Start();
			}
		}

		/// <summary>
		/// Only kills the process; the next timer tick sees it has exited and resets the Run and
		/// Stop buttons.
		/// </summary>
		private void cmpCMDebugStop_Click(object sender, System.EventArgs e)
		{
			if(debugInstance != null)
				debugInstance.Kill();
		}

		private void cmpCMBuildBatchbuild_Click(object sender, System.EventArgs e)
		{

			if(!project.Tables.Contains("ASBuildConfig"))
			{
				Msg.Notify(mainForm.FormObject, Application.ProductName, "Batch build is not supported by this type of project.");
				return;
			}

			BatchBuild dlg = new BatchBuild();
			
			// Lists the first column of each configuration row. The checked names, in tree order,
			// become the configurations to build, and if none are checked nothing is built.
			foreach(DataRow dr in project.Tables["ASBuildConfig"].Rows)
				dlg.ctlTreeView.Nodes.Add(dr[0].ToString());

			if(dlg.ShowDialog(mainForm.FormObject) == DialogResult.OK)
			{
				StringCollection cols = new StringCollection();

				foreach(TreeNode nd in dlg.ctlTreeView.Nodes)
				{
					if(nd.Checked)
						cols.Add(nd.Text);
				}

				if(cols.Count > 0)
				{
					string [] cfgs = new string[cols.Count];
					int i=0;
					foreach(string s in cols)
					{
						cfgs[i] = s;
						i++;
					}

					this.DoBuild(cfgs);
				}
			}
		}

		/// <summary>
		/// Rebuilds the task list from the Build output text. Each line starting with "Warning:" or
		/// "Error:" becomes one item with its type, code and message, plus a link to the error code
		/// help page.
		/// </summary>
		private void PopulateTasks()
		{
			ListView ctl = mainForm.TaskList;
			ctl.Items.Clear();
			TextBox text = mainForm.OutputText;

			if(!mainForm.OutputCombo.Items.Contains("Build"))
				mainForm.OutputCombo.Items.Add("Build");
			mainForm.OutputCombo.SelectedIndex = mainForm.OutputCombo.FindStringExact("Build");
			

			foreach(string ln in text.Lines)
			{
				if(ln != null && ln.Length > 0)
				{
					// remove header on Msg output
					if(ln.StartsWith("Warning:") || ln.StartsWith("Error:"))
					{
						string type = ln.Split(':')[0];
						// The line is expected to look like "Error: (123) Text here". Here start
						// points just past "(", code becomes "123", and message is everything
						// after ") ", which is "Text here". A line with the prefix but without the
						// parentheses is skipped.
						int start = ln.IndexOf(": (")+3;
						// When ": (" is absent, IndexOf returns -1 and start becomes 2, which this
						// check rejects.
						if(start < 3 || ln.IndexOf(")", start) < 0)
							continue;
						string code = ln.Substring(start, ln.IndexOf(")", start) - start);
						string message = ln.Substring(ln.IndexOf(")", start)+2);

						ctl.Items.Add(new ListViewItem(new string[] {type, code, message, "mk:@MSITStore:"+Application.StartupPath+"\\Help.chm::/Files/Reference/Troubleshooting/errcod.htm"},0));
					}
				}
			}
		}

		/// <summary>
		/// Restores the commands, status text and cursor. When IncrementUpdaterSequence is set, it
		/// increases the Sequence of the default configuration row (4 becomes 5) and marks the
		/// project changed. A missing row or a non-numeric value is skipped silently. It then fills
		/// the task list from the output.
		/// </summary>
		private void bld_BuildDone(object sender, EventArgs e)
		{
			frm.cmpCMBuildBatchbuild.Enabled = true;
			frm.cmpCMBuildBuild.Enabled = true;
			frm.cmpCMBuildStopbuild.Enabled = false;

			frm.cmpCMDebugRun.Enabled = true;
			frm.cmpCMDebugViewlog.Enabled = true;

			mainForm.StatusBar.Panels[0].Text = "Ready";
			(mainForm.StatusBar.Panels[1] as ProgressPanel).Value = 0;
			mainForm.FormObject.Cursor = Cursors.Default;

			if(this.settings.IncrementUpdaterSequence)
			{
				if(project.Tables.Contains("ASBuildConfig"))
				{
					try
					{
						DataRow cfgrow = project.Tables["ASBuildConfig"].Select("Name='"+bld.GetDefaultConfig().Replace("'", "''")+"'")[0];
						int seq = int.Parse(cfgrow["Sequence"].ToString());
						seq++;
						cfgrow["Sequence"] = seq;
						mainForm.ProjectChanged();
					}
					catch
					{
					}
				}
			}

			PopulateTasks();
		}

		/// <summary>
		/// Replaces the whole output text with every message collected so far instead of appending.
		/// The caret is then moved to the end so the newest line scrolls into view, and an empty
		/// list clears the text.
		/// </summary>
		private void bld_Message(object sender, EventArgs e)
		{
			TextBox text = mainForm.OutputText;

			if(!mainForm.OutputCombo.Items.Contains("Build"))
				mainForm.OutputCombo.Items.Add("Build");
			mainForm.OutputCombo.SelectedIndex = mainForm.OutputCombo.FindStringExact("Build");
			if(bld.Messages.Count > 0)
			{
				string [] lines = new string[bld.Messages.Count];
				int j=0;
				foreach(string s in bld.Messages)
				{
					lines[j] = s;
					j++;
				}

				text.Focus();

				text.Lines = lines;
				text.SelectionStart = text.Text.Length-1;
				text.SelectionLength = 0;
				text.ScrollToCaret();
			}
			else
			{
				text.Text = "";
			}
		}

		/// <summary>
		/// Refresh repaints the status bar at once, so progress shows during a long build.
		/// </summary>
		private void bld_ProgressChanged(object sender, EventArgs e)
		{
			(mainForm.StatusBar.Panels[1] as ProgressPanel).Value = bld.Progress;
			mainForm.StatusBar.Refresh();
		}

		/// <summary>
		/// Opens the log with its shell-associated program. Failures, such as a missing log, go to
		/// the host as warnings.
		/// </summary>
		private void cmpCMDebugViewlog_Click(object sender, System.EventArgs e)
		{
			try
			{
				Process p = Process.Start(Path.GetTempPath()+"MSILOG.TXT");
			}
			catch(Exception ex)
			{
				mainForm.HandleException(ex, ErrorLevel.Warning);
			}
		}

		/// <summary>
		/// The timer ticks every 1000 ms but stays disabled until Debug Run starts it.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.cmpMsiLogTimer = new System.Windows.Forms.Timer(this.components);
			// 
			// cmpMsiLogTimer
			// 
			this.cmpMsiLogTimer.Enabled = false;
			this.cmpMsiLogTimer.Interval = 1000;
			this.cmpMsiLogTimer.Tick += new System.EventHandler(this.cmpMsiLogTimer_Tick);
		}

		/// <summary>
		/// Each tick first releases an exited process, then sets the Run and Stop buttons to match.
		/// When no process remains and Stop is still enabled, it resets the buttons and stops the
		/// timer. While the installer runs, it reads the whole log into the Debug output.
		/// </summary>
		private void cmpMsiLogTimer_Tick(object sender, System.EventArgs e)
		{
			TextBox text = mainForm.OutputText;

			if(debugInstance != null && debugInstance.HasExited)
			{
				debugInstance.Close();
				debugInstance.Dispose();
				debugInstance = null;
			}

			if(debugInstance != null)
			{
				if(!frm.cmpCMDebugStop.Enabled)
				{
					frm.cmpCMDebugRun.Enabled = false;
					frm.cmpCMDebugStop.Enabled = true;
				}

			}
			else if(frm.cmpCMDebugStop.Enabled)
			{
				frm.cmpCMDebugRun.Enabled = true;
				frm.cmpCMDebugStop.Enabled = false;

				if(cmpMsiLogTimer.Enabled)
					cmpMsiLogTimer.Stop();
			}

			if(debugInstance != null)
			{
				try
				{
					string filename = Path.GetTempPath()+"MSILOG.TXT";
					if(File.Exists(filename))
					{
						// open with shared access since the running installer keeps the log file open
						System.IO.FileStream filestr = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
						StreamReader strm = new StreamReader(filestr);

						string txtAll = strm.ReadToEnd();

						if(!mainForm.OutputCombo.Items.Contains("Debug"))
							mainForm.OutputCombo.Items.Add("Debug");
						mainForm.OutputCombo.SelectedIndex = mainForm.OutputCombo.FindStringExact("Debug");
						// The text is replaced only when the log has changed, so an unchanged log
						// does not reset the output box.
						if(!txtAll.Equals(text.Text))
							text.Text = txtAll;

						strm.Close();
					}
				}
				catch(Exception)
				{
				}

			}
		}

	}
}
