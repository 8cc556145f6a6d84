/*
 * The MSM class plugs a merge-module project format into the host application. When a project is
 * attached it adds a Build menu, build and stop toolbar buttons and a build-configuration combo to
 * the host, and it removes them again on detach. Each build creates a new build system and routes
 * its done, message and progress events into the output window, task list and status bar. The
 * combo reads and writes the default configuration, which is kept as a DefaultBuildConfig row in
 * the project's ASConfig table. New projects are assembled by merging schema and data XML files
 * from the Installer folder.
 */
namespace Cylerio.ObleNix.Formats
{
	using System;
	using System.Drawing;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;
	using NETXP.Controls.Bars;
	using NETXP.Win32;
	using Cylerio.ObleNix.Plugins;
	using Cylerio.ObleNix.Library;

	public class MSM : System.ComponentModel.Component, IPlugin, IFormatPlugin
	{
		private PluginInfo pluginInfo;
		private DataSet project;
		private IMainForm mainForm;
		private CommandBarComboItem item;
		/// <summary>
		/// Static flag that is true only while RepopulateConfigCombo selects an item in code, so
		/// Combo_SelectedIndexChanged ignores that selection instead of writing it back and marking
		/// the project changed.
		/// </summary>
		private static bool machineSelect;
		private MSMForm frm;
		private IBuildSystem bld;

		public MSM()
		{
		}

		/// <summary>
		/// Updates the existing DefaultBuildConfig row when there is one and otherwise adds a new
		/// row. It then reports the project change and refreshes ctl when one is given. The
		/// ASConfig table must already exist in Utility.CurrentProject.
		/// </summary>
		public static void SetDefaultConfig(IMainForm mainForm, ICenterControl ctl, string cfg)
		{
			DataRow[] rows;

			rows = Utility.CurrentProject.Tables["ASConfig"].Select("Name='DefaultBuildConfig'");

			if (rows.Length > 0)
			{
				rows[0]["Value"] = cfg;
			}
			else
			{
				// The array order must match the ASConfig column order, with the name first and
				// the value second.
				Utility.CurrentProject.Tables["ASConfig"].Rows.Add( new object[] { "DefaultBuildConfig", cfg } );
			}

			mainForm.ProjectChanged();

			if (ctl != null)
				ctl.RefreshContents();

		}

		/// <summary>
		/// Finds the toolbar combo tagged "MSM", keeping the last match if there are several. It
		/// clears the combo and disables it, then fills it with one entry per ASBuildConfig row.
		/// The combo is enabled only if at least one row exists, and it selects the row named by
		/// DefaultBuildConfig.
		/// </summary>
		public static void RepopulateConfigCombo(IMainForm mainForm)
		{
			CommandBarComboItem item = null;

			// first locate the combo
			foreach(CommandBarItem i in mainForm.ToolBar.Items)
			{
				if (i is CommandBarComboItem && i.Tag.Equals("MSM"))
				{
					item = (CommandBarComboItem)i;
				}
			}

			// set it up
			if (item != null)
			{
				item.Combo.Items.Clear();
				item.Enabled = false;

				DataSet prj = Utility.CurrentProject;

				if (prj.Tables.Contains("ASBuildConfig") && prj.Tables.Contains("ASConfig"))
				{
					foreach(DataRow row in prj.Tables["ASBuildConfig"].Rows)
					{
						if (!item.Enabled)
							item.Enabled = true;

						item.Combo.Items.Add(row["Name"].ToString());

						// Single quotes are doubled for the filter expression, so a name such as
						// Dev's becomes Value='Dev''s' and does not end the string literal early.
						if (prj.Tables["ASConfig"].Select("Name='DefaultBuildConfig' AND Value='" + row["Name"].ToString().Replace("'", "''") + "'").Length > 0)
						{
							machineSelect = true;
							item.Combo.SelectedItem = row["Name"].ToString();
							machineSelect = false;
						}						
					}
				}
			}
		}

		/// <summary>
		/// Takes the first child of the central control if it implements ICenterControl. Otherwise
		/// ctl stays null and SetDefaultConfig skips the refresh.
		/// </summary>
		private void Combo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (machineSelect) return;

            ICenterControl ctl = null;

            if (mainForm.CentralControl.Controls.Count > 0)
                ctl = mainForm.CentralControl.Controls[0] as ICenterControl;

			SetDefaultConfig(this.mainForm, ctl, (sender as ComboBox).SelectedItem.ToString());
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
				return null;
			}
			set
			{
			}
		}

		public void LoadSettings()
		{
		}

		public void SetPluginInfo(Cylerio.ObleNix.Plugins.PluginInfo info)
		{
			pluginInfo = info;
		}

		public void GetPluginInfo(out Cylerio.ObleNix.Plugins.PluginInfo info)
		{
			info = pluginInfo;
		}

		public void SaveSettings()
		{
		}

		public void ResetSettings()
		{
		}

		#endregion

		#region IFormatPlugin members

		public IBuildSystem CreateBuildSystem()
		{
			return new MSMBuildSystem();
		}

		public string Description
		{
			get{ return "A merge module package which can be merged into an existing installation."; }
		}

		public string Format
		{
			get{ return "MSM4"; }
		}

		public void AssignProject(DataSet prj)
		{
			project = prj;
		}

		/// <summary>
		/// Reverses ProjectAttach. It removes the output entries, the combo, the build buttons, the
		/// Build menu and the separator, then detaches the tree. It relies on frm having been
		/// created by ProjectAttach.
		/// </summary>
		public void ProjectDetach()
		{
			mainForm.OutputCombo.Items.Remove("Build");
			mainForm.OutputCombo.Items.Remove("Debug");

			if (item != null)
			{
				mainForm.ToolBar.Items.Remove(item);
				item.Dispose();
				item = null;
			}

			mainForm.ToolBar.SuspendLayout();
			mainForm.ToolBar.BeginInit();
			foreach(CommandBarItem i in frm.cmpCMBuild.Items)
			{
				if (mainForm.ToolBar.Items.Contains(i))
					mainForm.ToolBar.Items.Remove(i);
			}

			mainForm.MainMenu.Items.Remove(frm.cmpCMBuild);
			// Because the combo and the build buttons are removed first, the separator inserted at
			// index 7 is back at index 7, provided nothing else on the toolbar has moved.
			mainForm.ToolBar.Items.RemoveAt(7);
			mainForm.ToolBar.EndInit();
			mainForm.ToolBar.ResumeLayout();

			Tree.DetachTree(mainForm, this);
		}

		/// <summary>
		/// Tidies the project data and then creates the form that owns the Build menu items and
		/// wires their click handlers. It inserts the menu at position 3 and places the separator
		/// and buttons at toolbar positions 7 to 9. Finally it places the combo before the first
		/// button tagged "25" or "29", fills the combo and attaches the tree.
		/// </summary>
		public void ProjectAttach()
		{
			Utility.RefreshFiles(project);
			Utility.RemoveUnreferencedStrings(project);
			Utility.RemoveUnreferencedBinaries(project);

			frm = new MSMForm();
			frm.cmpCMBuildBatchbuild.Click += new System.EventHandler(this.cmpCMBuildBatchbuild_Click);
			frm.cmpCMBuildBuild.Click += new System.EventHandler(this.cmpCMBuildBuild_Click);
			frm.cmpCMBuildStopbuild.Click += new System.EventHandler(this.cmpCMBuildStopbuild_Click);
			mainForm.MainMenu.Items.Insert(3, frm.cmpCMBuild);

			mainForm.ToolBar.SuspendLayout();
			mainForm.ToolBar.BeginInit();
			mainForm.ToolBar.Items.Insert(7, new CommandBarSeparatorItem());
			mainForm.ToolBar.Items.Insert(8, frm.cmpCMBuildBuild);
			mainForm.ToolBar.Items.Insert(9, frm.cmpCMBuildStopbuild);
			mainForm.ToolBar.EndInit();
			mainForm.ToolBar.ResumeLayout();

			// put in out combo
			int index = -1;

			foreach(CommandBarItem i in mainForm.ToolBar.Items)
			{
				if (i is CommandBarButtonItem)
				{
					if (i.Tag.ToString().Equals("25") || i.Tag.ToString().Equals("29"))
					{
						index = mainForm.ToolBar.Items.IndexOf(i);
						break;
					}
				}
			}

			// If neither button is found, no combo is created and item stays null, so
			// ProjectDetach skips removing it.
			if (index >= 0)
			{
				item = new CommandBarComboItem();
				item.Enabled = false;
				item.Style = ComboBoxStyle.DropDownList;
				item.Tag = "MSM";
				item.Width = 100;
				item.Text = "Build Configuration";
				item.Combo.SelectedIndexChanged += new System.EventHandler(this.Combo_SelectedIndexChanged);

				mainForm.ToolBar.Items.Insert(index, item);
			}

			RepopulateConfigCombo(mainForm);
			Tree.AttachTree(mainForm, this);
		}

		/// <summary>
		/// Fills a native GUID structure through UuidCreate and copies its four parts into a
		/// System.Guid.
		/// </summary>
		private Guid GenerateGUID()
		{
			API.GUID uuid = new API.GUID();

			API.UuidCreate(ref uuid);

			return new System.Guid(uuid.Data1, uuid.Data2, uuid.Data3, uuid.Data4);

		}

		/// <summary>
		/// Schema files are merged with MissingSchemaAction.Add so that they extend the table
		/// definitions. The data files are then read into schema-only clones and merged with
		/// MissingSchemaAction.Error, so any table or column missing from the combined schema fails
		/// the merge. The strings are loaded last.
		/// </summary>
		public DataSet CreateNewProject(string projectDir, string projectName)
		{
			// create new
			DataSet data = new DataSet();
			// Case-sensitive matching applies to Select filters and to row matching during merges.
			data.CaseSensitive = true;
			data.ReadXml(Application.StartupPath + @"\Installer\MSM4Schema.xml", XmlReadMode.ReadSchema);

			// add the extensions
			DataSet ext;

			ext = new DataSet();
			ext.CaseSensitive = true;
			ext.ReadXml(Application.StartupPath + @"\Installer\Ext.xml", XmlReadMode.ReadSchema);
			data.Merge(ext, true, MissingSchemaAction.Add);

			ext = new DataSet();
			ext.CaseSensitive = true;
			ext.ReadXml(Application.StartupPath + @"\Installer\LocExt.xml", XmlReadMode.ReadSchema);
			data.Merge(ext, true, MissingSchemaAction.Add);

			ext = new DataSet();
			ext.CaseSensitive = true;
			ext.ReadXml(Application.StartupPath + @"\Installer\MSMBuild.xml", XmlReadMode.ReadSchema);
			data.Merge(ext, true, MissingSchemaAction.Add);
			
			ext = new DataSet();
			ext.CaseSensitive = true;
			ext.ReadXml(Application.StartupPath + @"\Installer\MSMThingy.xml", XmlReadMode.ReadSchema);
			data.Merge(ext, true, MissingSchemaAction.Add);

			// add the intro and basic dlg's
			ext = data.Clone();
			ext.ReadXml(Application.StartupPath + @"\Installer\MSMUI.xml", XmlReadMode.IgnoreSchema);
			data.Merge(ext, true, MissingSchemaAction.Error);

			// now re-read the strings
			ext = data.Clone();
			ext.ReadXml(Application.StartupPath + @"\Installer\Language\1033\MSM4Strings.xml", XmlReadMode.IgnoreSchema);
			data.Merge(ext, true, MissingSchemaAction.Error);

			data.Tables["ModuleSignature"].Rows.Add(new object[] { "NewModule." + GenerateGUID().ToString("D").ToUpper().Replace("-", "_"), 0, "1.0.0.0" });
			return data;
		}

		public System.Drawing.Icon Icon
		{
			get{ return new Icon(typeof(MSM), "MSM.ico"); }
		}

		public string DisplayName
		{
			get{ return "Merge Module"; }
		}

		/// <summary>
		/// Creates a new build system on every call, replacing bld. For {"Debug","Release"},
		/// IsBatch is true and Configuration is "Debug". The buttons stay in their building state
		/// until bld_BuildDone resets them.
		/// </summary>
		private void DoBuild(string[] cfgs)
		{
			bld = this.CreateBuildSystem();
			bld.IsBatch = cfgs.Length > 1;
			bld.Project = project;
			bld.Configuration = cfgs[0];
			bld.BatchConfigs = cfgs;
			bld.MergeModuleSearchPaths = (mainForm.SettingsObject as Cylerio.ObleNix.Library.Settings).MergeModuleSearchPaths;
			bld.BuildDone += new System.EventHandler(this.bld_BuildDone);
			bld.Message += new System.EventHandler(this.bld_Message);
			bld.ProgressChanged += new System.EventHandler(this.bld_ProgressChanged);

			// change cursor to busy
			mainForm.FormObject.Cursor = Cursors.AppStarting;

			// enable and disable buttons
			frm.cmpCMBuildBatchbuild.Enabled = false;
			frm.cmpCMBuildBuild.Enabled = false;
			frm.cmpCMBuildStopbuild.Enabled = true;

			// make sure Build output is there
			if (!mainForm.OutputCombo.Items.Contains("Build"))
				mainForm.OutputCombo.Items.Add("Build");

			mainForm.OutputCombo.SelectedIndex = mainForm.OutputCombo.FindStringExact("Build");
				
			// show the output window
			mainForm.DockingManager.RemoveShowingAutoHideDockHosts();
			// The auto-hide window is brought into view only when the Output Window dock object is
			// already visible.
			if (mainForm.DockingManager.DockObjects["Output Window"].Visible)
				mainForm.DockingManager.BringAutoHideIntoView(mainForm.DockingManager.DockObjects["Output Window"]);

			// change status
			mainForm.StatusBar.Panels[0].Text = "Building project...";
			(mainForm.StatusBar.Panels[1] as ProgressPanel).Value = 0;

			// start building
			bld.StartBuild();
		}

		/// <summary>
		/// Projects with an ASBuildConfig table build their default configuration, or show a notice
		/// if none is set. Other projects build with a one-element array holding null, so
		/// Configuration is null and IsBatch is false.
		/// </summary>
		private void cmpCMBuildBuild_Click(object sender, System.EventArgs e)
		{
			if (project.Tables.Contains("ASBuildConfig"))
			{
				DataRow[] rows = project.Tables["ASConfig"].Select("Name='DefaultBuildConfig'");

				if (rows.Length > 0)
					DoBuild(new string[] { rows[0]["Value"].ToString() } );
				else
					NETXP.Library.Msg.Notify(mainForm.FormObject, Application.ProductName, "You must create a build configuration in order to build this project. To create a new build configuration, select the Distribution view in the Project Explorer, right-click the tree and choose New Configuration.");

				return;
			}

			DoBuild(new string[1]);
		}

		/// <summary>
		/// bld is assigned in DoBuild, and this button is enabled only while a build is running.
		/// </summary>
		private void cmpCMBuildStopbuild_Click(object sender, System.EventArgs e)
		{
			bld.StopBuild();
		}

		/// <summary>
		/// Lists the first column of each ASBuildConfig row, collects the checked nodes in tree
		/// order, and starts a batch only if at least one node is checked.
		/// </summary>
		private void cmpCMBuildBatchbuild_Click(object sender, System.EventArgs e)
		{
			if (!project.Tables.Contains("ASBuildConfig"))
			{
				NETXP.Library.Msg.Notify(mainForm.FormObject, Application.ProductName, "Batch build is not supported by this type of project.");
				return;
			}

			BatchBuild dlg = new BatchBuild();

			foreach(DataRow row in project.Tables["ASBuildConfig"].Rows)
			{
				dlg.ctlTreeView.Nodes.Add(row[0].ToString());
			}

			if (dlg.ShowDialog(mainForm.FormObject) == DialogResult.OK)
			{
				StringCollection configs = new StringCollection();

				foreach(TreeNode node in dlg.ctlTreeView.Nodes)
				{
					if (node.Checked)
						configs.Add(node.Text);
				}

				if (configs.Count > 0)
				{
					string[] sz = new string[configs.Count];
					int i = 0;

					foreach(string s in configs)
					{
						sz[i] = s;
						i++;
					}

					DoBuild(sz);
				}
			}
		}

		/// <summary>
		/// Rebuilds the task list from the output text. Lines that start with "Warning:" or
		/// "Error:" are read in the form "Error: (1234) File missing", which gives the type
		/// "Error", the number "1234" and the description "File missing".
		/// </summary>
		private void PopulateTasks()
		{
			ListView lst = mainForm.TaskList;
			lst.Items.Clear();

			TextBox txt = mainForm.OutputText;

			if (!mainForm.OutputCombo.Items.Contains("Build"))
				mainForm.OutputCombo.Items.Add("Build");

			mainForm.OutputCombo.SelectedIndex = mainForm.OutputCombo.FindStringExact("Build");

			string type = "", number = "", description;
			int index;

			foreach(string s in txt.Lines)
			{
				if (s != null && s.Length > 0)
				{
					if (s.StartsWith("Warning:") || s.StartsWith("Error:"))
					{
						type = s.Split(':')[0];

						index = s.IndexOf(": (") + 3;
						// IndexOf returns -1 when ": (" is absent, which makes index equal 2. Such
						// lines, and lines with no closing parenthesis, are skipped.
						if (index < 3 || s.IndexOf(")", index) < 0)
							continue;
						number = s.Substring(index, s.IndexOf(")", index) - index);
						// The +2 skips the closing parenthesis and the space after it.
						description = s.Substring(s.IndexOf(")", index) + 2);

						lst.Items.Add(new ListViewItem(new string[] { type, number, description, "mk:@MSITStore:" + Application.StartupPath + @"\Help.chm::/Files/Reference/Troubleshooting/errcod.htm"}, 0));
					}
				}
			}

		}
		/// <summary>
		/// Restores the buttons, status bar and cursor, then parses the finished output into tasks.
		/// </summary>
		private void bld_BuildDone(object sender, System.EventArgs e)
		{
			frm.cmpCMBuildBatchbuild.Enabled = true;
			frm.cmpCMBuildBuild.Enabled = true;
			frm.cmpCMBuildStopbuild.Enabled = false;

			mainForm.StatusBar.Panels[0].Text = "Ready";
			(mainForm.StatusBar.Panels[1] as ProgressPanel).Value = 0;

			mainForm.FormObject.Cursor = Cursors.Default;

			PopulateTasks();
		}

		/// <summary>
		/// Replaces the whole output text with every message gathered so far instead of appending
		/// the newest one. The caret is then moved to the end and scrolled into view so the latest
		/// line shows. When there are no messages the output is cleared.
		/// </summary>
		private void bld_Message(object sender, System.EventArgs e)
		{
			TextBox txt = mainForm.OutputText;

			if (!mainForm.OutputCombo.Items.Contains("Build"))
				mainForm.OutputCombo.Items.Add("Build");

			mainForm.OutputCombo.SelectedIndex = mainForm.OutputCombo.FindStringExact("Build");

			if (bld.Messages.Count > 0)
			{

				string[] sz = new string[bld.Messages.Count];
				int i = 0;

				foreach(string s in bld.Messages)
				{
					sz[i] = s;
					i++;
				}

				txt.Focus();
				txt.Lines = sz;
				txt.SelectionStart = txt.Text.Length - 1;
				txt.SelectionLength = 0;
				txt.ScrollToCaret();
			}
			else
				txt.Text = "";
		
		}

		/// <summary>
		/// Copies bld.Progress into the progress panel, and Refresh repaints the status bar at once
		/// so the change shows while the build is running.
		/// </summary>
		private void bld_ProgressChanged(object sender, System.EventArgs e)
		{
			(mainForm.StatusBar.Panels[1] as ProgressPanel).Value = bld.Progress;
			mainForm.StatusBar.Refresh();
		}

		#endregion

	}
}
