using System;
using System.Drawing;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;
using NETXP.Controls.Bars;


namespace Cylerio.ObleNix.Formats {
	/// <summary>
	/// Generates Cylerio Updater files (UPD4).
	/// </summary>
	public class UPD : Component, IPlugin, IFormatPlugin {
		private PluginInfo pluginInfo = null;

		// The project.
		private DataSet project = null;

		// The main form.
		private IMainForm mainForm = null;

		// The frame.
		private GenericForm frm = null;

		// The build system.
		private IBuildSystem bld = null;


		public UPD() {
		}

		#region IPlugin Members
		public void Attach(IMainForm mainForm) {
			this.mainForm = mainForm;
		}

		public void Detach() {
		}

		public object Settings {
			get {
				return null;
			}
			set {
			}
		}

		public void LoadSettings() {
		}

		public void SetPluginInfo(PluginInfo info) {
			pluginInfo = info;
		}

		public void GetPluginInfo(out PluginInfo info) {
			info = pluginInfo;
		}

		public void SaveSettings() {
		}

		public void ResetSettings() {
		}
		#endregion

		#region IFormatPlugin Members
		public IBuildSystem CreateBuildSystem() {
			return new UPDBuildSystem();
		}

		public string Description {
			get { return "An XML file that contains a list of updates for Cylerio Updater."; }
		}

		public string Format {
			get { return "UPD4"; }
		}
		#endregion

		#region Project management
		/// <summary>
		/// Assigns a project to the plugin.
		/// </summary>
		public void AssignProject(DataSet prj) {
			// Assign the project.
			this.project = prj;
		}

		/// <summary>
		/// Detaches the project from the interface.
		/// </summary>
		public void ProjectDetach() {
			// Remove the "Build" and "Debug" options from the output combo box.
			mainForm.OutputCombo.Items.Remove("Build");
			mainForm.OutputCombo.Items.Remove("Debug");

			// Suspend the toolbar's layout semantics.
			mainForm.ToolBar.SuspendLayout();
			mainForm.ToolBar.BeginInit();

			// Remove the Build menu...
			foreach(CommandBarItem item in frm.cmpCMBuild.Items) {
				// Build buttons come off the toolbar before the separator, so that RemoveAt(7)
				// below hits the separator ProjectAttach inserted at index 7.
				if(mainForm.ToolBar.Items.Contains(item)) {
					mainForm.ToolBar.Items.Remove(item);
				}
			}

			// frm exists only after ProjectAttach, so ProjectDetach must follow it.
			mainForm.MainMenu.Items.Remove(frm.cmpCMBuild);

			// Remove the separator.
			mainForm.ToolBar.Items.RemoveAt(7);

			// Restore the toolbar's layout semantics.
			mainForm.ToolBar.EndInit();
			mainForm.ToolBar.ResumeLayout();

			// Detach the treeview.
			Cylerio.ObleNix.Library.Tree.DetachTree(mainForm, this);
		}

		/// <summary>
		/// Attaches a project to the interface.
		/// </summary>
		public void ProjectAttach() {
			// Remove any strings that are not referenced by the project from the language.
			Cylerio.ObleNix.Library.Utility.RemoveUnreferencedStrings(project);


			// Create the new frame.
			frm = new GenericForm();
				
			// Add the menu item handlers.
			frm.cmpCMBuildBuild.Click			+= new EventHandler(cmpCMBuildBuild_Click);
			// Each ProjectAttach makes a new frame, so its handlers are hooked again here.
			frm.cmpCMBuildStopbuild.Click		+= new EventHandler(cmpCMBuildStopbuild_Click);

			// Add the Build menu.
			mainForm.MainMenu.Items.Insert(3, frm.cmpCMBuild);

			// Add toolbar buttons.
			mainForm.ToolBar.SuspendLayout();
			// Batch the three inserts; EndInit and ResumeLayout below close this.
			mainForm.ToolBar.BeginInit();

			// Indices 7 to 9 must match ProjectDetach, which removes the separator by position 7.
			mainForm.ToolBar.Items.Insert(7, new CommandBarSeparatorItem());
			mainForm.ToolBar.Items.Insert(8, frm.cmpCMBuildBuild);
			mainForm.ToolBar.Items.Insert(9, frm.cmpCMBuildStopbuild);

			mainForm.ToolBar.EndInit();
			mainForm.ToolBar.ResumeLayout();

			// Add the tree view.
			Cylerio.ObleNix.Library.Tree.AttachTree(mainForm, this);
		}
		#endregion

		/// <summary>
		/// Creates a new project.
		/// </summary>
		/// <returns>The newly created project.</returns>
		public DataSet CreateNewProject(string projectDir, string projectName) {
			// Create the new project.
			DataSet ret = new DataSet();
			// Set before any read so the schema and merged data compare strings case-sensitively.
			ret.CaseSensitive = true;

			// Read in the base schema.
			ret.ReadXml(Application.StartupPath + @"\Installer\UPD4Schema.xml", XmlReadMode.ReadSchema);

			// Read in inital data for the installer.
			DataSet tmp;
			tmp = new DataSet();
			tmp.CaseSensitive = true;
			tmp.ReadXml(Application.StartupPath + @"\Installer\LocExt.xml", XmlReadMode.ReadSchema);
			// Add lets LocExt.xml bring tables or columns the base schema lacks.
			ret.Merge(tmp, true, MissingSchemaAction.Add);

			// Clone copies only the schema. The strings file is read against it, ignoring its own
			// schema, and Error makes the merge throw rather than extend the schema.
			tmp = ret.Clone();
			tmp.ReadXml(Application.StartupPath + @"\Installer\Language\1033\UPD4Strings.xml", XmlReadMode.IgnoreSchema);
			ret.Merge(tmp, true, MissingSchemaAction.Error);

			// Location keeps a trailing separator, e.g. "C:\Proj" becomes "C:\Proj\".
			ret.Tables["ASConfig"].Rows.Add(new object[] { "Location", projectDir + Path.DirectorySeparatorChar });
			ret.Tables["ASConfig"].Rows.Add(new object[] { "FileName", "Update.xml" });

			// Return the project.
			return ret;
		}

		public Icon Icon {
			get {
				// Every get builds a separate Icon from the embedded UPD.ico resource.
				return new Icon(typeof(UPD), "UPD.ico");
			}
		}

		public string DisplayName {
			get {
				return "Updater Project";
			}
		}

		#region Main Build Code
		/// <summary> 
		/// Builds the project.
		/// </summary>
		private void DoBuild(string cfg) {
			// Create the build system.
			bld = this.CreateBuildSystem();

			// Assign the project.
			bld.Project = project;

			// Add event handlers for the build process.
			bld.BuildDone += new EventHandler(bld_BuildDone);
			bld.Message += new EventHandler(bld_Message);
			bld.ProgressChanged += new EventHandler(bld_ProgressChanged);

			// Set the mouse cursor.
			mainForm.FormObject.Cursor = Cursors.AppStarting;

			// Disable the build button.
			frm.cmpCMBuildBuild.Enabled = false;
			// Stop stays enabled until bld_BuildDone swaps the two buttons back.
			frm.cmpCMBuildStopbuild.Enabled = true;

			// Bring the output window to the front of the pile if necessary.
			if(!mainForm.OutputCombo.Items.Contains("Build")) {
				mainForm.OutputCombo.Items.Add("Build");
			}
			// "Build" was added just above if missing, so the lookup finds it.
			mainForm.OutputCombo.SelectedIndex = mainForm.OutputCombo.FindStringExact("Build");

			// Remove any AutoHide sliders that may be showing.
			mainForm.DockingManager.RemoveShowingAutoHideDockHosts();

			if(mainForm.DockingManager.DockObjects["Output Window"].Visible) {
				mainForm.DockingManager.BringAutoHideIntoView(mainForm.DockingManager.DockObjects["Output Window"]);
			}


			// Start the progress bar.
			mainForm.StatusBar.Panels[0].Text = "Building project...";
			(mainForm.StatusBar.Panels[1] as ProgressPanel).Value = 0;

			// Start the build.
			bld.StartBuild();
		}
		#endregion

		#region Event Handlers
		private void cmpCMBuildBuild_Click(object sender, System.EventArgs e) {
			DoBuild(null);
		}

		private void cmpCMBuildStopbuild_Click(object sender, System.EventArgs e) {
			bld.StopBuild();
		}
		#endregion

		#region Build Finished
		/// <summary>
		/// Rebuilds the task list from the output box after each build.
		/// </summary>
		private void PopulateTasks() {
			ListView taskList = mainForm.TaskList;
			taskList.Items.Clear();

			TextBox output = mainForm.OutputText;
			if(!mainForm.OutputCombo.Items.Contains("Build")) {
				mainForm.OutputCombo.Items.Add("Build");
			}
			mainForm.OutputCombo.SelectedIndex = mainForm.OutputCombo.FindStringExact("Build");

			// Now, for each of the outputed lines, check if it's an error, and if so, emit a task.
			ListViewItem lvi;
			string type;
			int i;
			string line, detail;
			foreach(string doIt in output.Lines) {
				line = doIt;

				if(line != null && line.Length > 0) {
					if(line.StartsWith("Warning:") || line.StartsWith("Error:")) {
						// It is.
						type = line.Split(':')[0];

						// A line "Error: (E12) Bad file" gives type "Error", detail "E12", text
						// "Bad file". The +3 skips ": (" and the +2 below skips ") ".
						i = line.IndexOf(": (") + 3;
						if(i < 3 || line.IndexOf(")", i) < 0)
							continue;
						detail = line.Substring(i, line.IndexOf(")", i) - i);

						line = line.Substring(line.IndexOf(")", i) + 2);

						// The fourth column links into Help.chm in the application folder. Every
						// task uses image 0.
						lvi = new ListViewItem(new string[] { type, detail, line, "mk:@MSITStore:" + Application.StartupPath + "\\Help.chm::/Files/Reference/Troubleshooting/errcod.htm" }, 0);
						taskList.Items.Add(lvi);
					}
				}
			}
		}

		private void bld_BuildDone(object sender, System.EventArgs e) {
			// Enable the Build button.
			frm.cmpCMBuildBuild.Enabled = true;
			frm.cmpCMBuildStopbuild.Enabled = false;

			// Reset the status bar.
			mainForm.StatusBar.Panels[0].Text = "Ready";
			(mainForm.StatusBar.Panels[1] as ProgressPanel).Value = 0;

			// Reset the mouse cursor.
			mainForm.FormObject.Cursor = Cursors.Default;


			// Populate the task central with warnings and errors.
			PopulateTasks();
		}

		private void bld_Message(object sender, System.EventArgs e) {
			TextBox ctlOutput = mainForm.OutputText;

			// Bring the output window to the front of the pile if necessary.
			if(!mainForm.OutputCombo.Items.Contains("Build")) {
				mainForm.OutputCombo.Items.Add("Build");
			}
			mainForm.OutputCombo.SelectedIndex = mainForm.OutputCombo.FindStringExact("Build");


			// Lines takes a string array, so the messages are copied out in order.
			if(bld.Messages.Count > 0) {
				string[] buffer = new string[bld.Messages.Count];
				int i = 0;
				foreach(string txt in bld.Messages) {
					buffer[i] = txt;
					i++;
				}

				// Set the text in the box.
				ctlOutput.Focus();
				ctlOutput.Lines = buffer;
				// Put the caret at the end so ScrollToCaret shows the newest message.
				ctlOutput.SelectionStart = ctlOutput.Text.Length - 1;
				ctlOutput.SelectionLength = 0;
				ctlOutput.ScrollToCaret();
			}
			else {
				// An empty message list clears the box.
				ctlOutput.Text = "";
			}
		}

		/// <summary>
		/// Refresh repaints at once so progress shows while the build runs.
		/// </summary>
		private void bld_ProgressChanged(object sender, System.EventArgs e) {
			// Set the progress value.
			(mainForm.StatusBar.Panels[1] as ProgressPanel).Value = bld.Progress;

			// Repaint the statusbar.
			mainForm.StatusBar.Refresh();
		}
		#endregion
	}
}
