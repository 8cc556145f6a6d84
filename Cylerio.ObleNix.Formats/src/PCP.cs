/*
 * Lets the host create, show and build patch projects: CreateNewProject fills a new DataSet from a
 * schema file and opens a wizard, and ProjectAttach and ProjectDetach add and remove a Build menu
 * with Build and Stop buttons on the main toolbar. Clicking Build runs DoBuild, which starts a new
 * PCPBuildSystem and subscribes to its events. As the build runs, its events update the output
 * text box, the status bar and the progress panel. When the build ends, PopulateTasks parses the
 * output lines into the task list.
 */
using System;
using System.Drawing;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using Cylerio.ObleNix.Plugins;
using Cylerio.ObleNix.Library;
using NETXP.Controls;
using NETXP.Controls.Bars;
using NETXP.Library;
using Utility = Cylerio.ObleNix.Library.Utility;
using NETXP.Win32;
using NETXP.Controls.Docking;

namespace Cylerio.ObleNix.Formats
{
	/// <summary>
	/// Summary description for PCP.
	/// </summary>
	public class PCP : System.ComponentModel.Component, IPlugin, IFormatPlugin
	{
		PluginInfo pluginInfo;
		DataSet project;
		IMainForm mainForm;
		/// <summary>
		/// Created in ProjectAttach, so ProjectDetach and DoBuild both need ProjectAttach to have
		/// run first.
		/// </summary>
		GenericForm frm;
		/// <summary>
		/// Replaced by a new build system on every DoBuild, so the Stop handler and the three event
		/// handlers always act on the most recent build.
		/// </summary>
		IBuildSystem bld;

		public PCP()
		{
		}

		#region IPlugin Members
		/// <summary>
		/// Must run before any project method, because all of them reach the host UI through
		/// mainForm.
		/// </summary>
		public void Attach(IMainForm mainForm)
		{
			this.mainForm = mainForm;
		}

		public void Detach()
		{
			return;
		}

		public object Settings
		{
			set 
			{
			}
			get 
			{
				return null;
			}
		}

		public void LoadSettings()
		{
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
		}

		public void ResetSettings()
		{
		}

		#endregion

		#region IFormatPlugin Members
		public IBuildSystem CreateBuildSystem()
		{
			return new PCPBuildSystem();
		}

		public string Description
		{
			get 
			{
				return "A patch project which can be used to build a patch (.msp) file.";
			}
		}

		public string Format
		{
			get 
			{
				return "PCP4";
			}
		}

		public void AssignProject(System.Data.DataSet prj)
		{
			project = prj;
		}

		/// <summary>
		/// Undoes ProjectAttach. The two buttons are removed before RemoveAt(7), so that index 7
		/// again holds the separator that ProjectAttach inserted there.
		/// </summary>
		public void ProjectDetach()
		{
			mainForm.OutputCombo.Items.Remove("Build");
			mainForm.OutputCombo.Items.Remove("Debug");

			mainForm.ToolBar.SuspendLayout();
			mainForm.ToolBar.BeginInit();
			foreach (CommandBarItem item in frm.cmpCMBuild.Items)
			{
				if(mainForm.ToolBar.Items.Contains(item)) 
				{
					mainForm.ToolBar.Items.Remove(item);
				}
			}
			mainForm.MainMenu.Items.Remove(frm.cmpCMBuild);
			// Removes by position and not by reference, so the toolbar items before index 7 must
			// be the same as when ProjectAttach ran.
			mainForm.ToolBar.Items.RemoveAt(7);
			mainForm.ToolBar.EndInit();
			mainForm.ToolBar.ResumeLayout();

			Tree.DetachTree(mainForm, this);
		}

		/// <summary>
		/// A new GenericForm is made on each attach, and its menu items are wired to the local
		/// Build and Stop handlers. The separator and the two buttons go in at toolbar positions 7,
		/// 8 and 9.
		/// </summary>
		public void ProjectAttach()
		{
			frm = new GenericForm();
			frm.cmpCMBuildBuild.Click += new EventHandler(cmpCMBuildBuild_Click);
			frm.cmpCMBuildStopbuild.Click += new EventHandler(cmpCMBuildStopbuild_Click);
			mainForm.MainMenu.Items.Insert(3, frm.cmpCMBuild);
			mainForm.ToolBar.SuspendLayout();
			mainForm.ToolBar.BeginInit();
			mainForm.ToolBar.Items.Insert(7, new CommandBarSeparatorItem());
			mainForm.ToolBar.Items.Insert(8, frm.cmpCMBuildBuild);
			mainForm.ToolBar.Items.Insert(9, frm.cmpCMBuildStopbuild);
			mainForm.ToolBar.EndInit();
			mainForm.ToolBar.ResumeLayout();
			
			Tree.AttachTree(mainForm, this);
		}

		/// <summary>
		/// Formats a system-created UUID in "B" form with upper-case hex, e.g.
		/// "{XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX}".
		/// </summary>
		private string GenerateGUID()
		{
			API.GUID g = new API.GUID();
			API.UuidCreate(ref g);
			Guid guid = new Guid(g.Data1, g.Data2, g.Data3, g.Data4);
			return guid.ToString("B").ToUpper();
		}

		/// <summary>
		/// The schema file in the Installer folder under the startup path decides which tables and
		/// rows the project starts with. A project named "MyPatch" gets the output file name
		/// "MyPatch.msp".
		/// </summary>
		public DataSet CreateNewProject(string projectDir, string projectName)
		{
			DataSet ds = new DataSet();
			ds.CaseSensitive = true;
			ds.ReadXml(Application.StartupPath + "\\Installer\\PCP4Schema.xml", XmlReadMode.ReadSchema);
			Utility.SetupRawBuildSystem(ds, projectDir, projectName + ".msp");


			try 
			{
				// Tables.Remove throws if "_Validation" is not there, and that case is ignored.
				ds.Tables.Remove("_Validation");
			} 
			catch (Exception) 
			{
			}			

			// This line has no guard, so the schema must include a PatchGUID row; otherwise the
			// index [0] throws out of CreateNewProject.
			ds.Tables["Properties"].Select("Name='PatchGUID'")[0]["Value"] = this.GenerateGUID();

			try
			{
				ds.Tables["Properties"].Select("Name='MinimumRequiredMsiVersion'")[0]["Value"] = "200";
			} 
			catch (Exception)
			{
				// Select found no MinimumRequiredMsiVersion row, so [0] threw; the row is added
				// with the same value instead.
				ds.Tables["Properties"].Rows.Add(new object[]{"MinimumRequiredMsiVersion","200"});
			}

			PCPWizard frm = new PCPWizard();
			frm.MainForm = this.mainForm;
			frm.Project = ds;
			frm.ProjectFolder = projectDir;
			frm.ProjectName = projectName;
			// Modal. The DataSet is returned after the wizard closes, whatever way it was closed.
			frm.ShowDialog(this.mainForm.FormObject);

			return ds;
		}

		public System.Drawing.Icon Icon 
		{
			get 
			{
				return new Icon(typeof(PCP), "PCP.ico");
			}
		}

		public string DisplayName
		{
			get 
			{
				return "Patch";
			}
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Sets the UI into the building state before StartBuild: a busy cursor, Build disabled,
		/// Stop enabled, the Build output selected and the progress at 0.
		/// </summary>
		private void DoBuild(string cfg)
		{
			bld = CreateBuildSystem();
			bld.Project = project;

			bld.BuildDone += new EventHandler(bld_BuildDone);
			bld.Message += new EventHandler(bld_Message);
			bld.ProgressChanged += new EventHandler(bld_ProgressChanged);
			
			// start cursor
			mainForm.FormObject.Cursor = Cursors.AppStarting;

			// disable menu items
			frm.cmpCMBuildBuild.Enabled = false;
			// end disable menu items
			frm.cmpCMBuildStopbuild.Enabled = true;

			if(!mainForm.OutputCombo.Items.Contains("Build")) 
			{
				mainForm.OutputCombo.Items.Add("Build");
			}
			mainForm.OutputCombo.SelectedIndex = mainForm.OutputCombo.FindStringExact("Build");

			mainForm.DockingManager.RemoveShowingAutoHideDockHosts();

			if(mainForm.DockingManager.DockObjects["Output Window"].Visible) 
			{
				mainForm.DockingManager.BringAutoHideIntoView(mainForm.DockingManager.DockObjects["Output Window"]);
			}
			mainForm.StatusBar.Panels[0].Text = "Building project...";
			(mainForm.StatusBar.Panels[1] as ProgressPanel).Value = 0;
			
			
			// Returns at once, because the build runs off this thread; the rest is driven by the
			// BuildDone, Message and ProgressChanged handlers below.
			bld.StartBuild();
		}

		private void cmpCMBuildBuild_Click(object sender, EventArgs e)
		{
			DoBuild(null);
		}

		private void cmpCMBuildStopbuild_Click(object sender, EventArgs e)
		{
			// Only asks the build to stop; BuildAsync notices it at its next checkpoint and then
			// raises BuildDone.
			bld.StopBuild();
		}

		/// <summary>
		/// Rebuilds the task list from the output text box, which bld_Message has filled with the
		/// build messages.
		/// </summary>
		private void PopulateTasks()
		{
			ListView lvTaskList = mainForm.TaskList;
			lvTaskList.Items.Clear();
			TextBox txtOutput = mainForm.OutputText;
			if(!mainForm.OutputCombo.Items.Contains("Build")) 
			{
				mainForm.OutputCombo.Items.Add("Build");
			}
			mainForm.OutputCombo.SelectedIndex = mainForm.OutputCombo.FindStringExact("Build");

			string type;
			string number;
			string message;

			foreach(string line in txtOutput.Lines) 
			{
				if((line != null) && (line.Length > 0)) 
				{
                    

					// Parses lines such as "Error: (3) text" into type "Error", number "3" and
					// message "text"; lines without the ": (n) " form are skipped.
					if(line.StartsWith("Warning:") || line.StartsWith("Error:")) 
					{
						type = line.Split(new char[] {':'})[0];
						int i = line.IndexOf(": (") + 3;
						// If ": (" is missing, IndexOf returns -1 and i becomes 2, so the line is
						// skipped; it is also skipped when no ")" follows.
						if(i < 3 || line.IndexOf(")", i) < 0)
							continue;
						number = line.Substring(i, line.IndexOf(")", i) - i);
						// The +2 skips the ")" and the space after it.
						message = line.Substring(line.IndexOf(")", i) + 2);

						// Columns are type, number, message and a help-file link, all with image
						// index 0.
						lvTaskList.Items.Add(new ListViewItem(new string[]{type, number.ToString(), message, 
							"mk:@MSITStore:" + Application.StartupPath + "\\Help.chm::/Files/Reference/Troubleshooting/errcod.htm"}, 0));
					}
				}
			}
		}
		#endregion
		
		#region Build routines
		/// <summary>
		/// Restores the idle UI. The progress panel is reset here, because EndBuild sets the
		/// build's progress to 0 without raising ProgressChanged.
		/// </summary>
		private void bld_BuildDone(object sender, EventArgs e)
		{
			frm.cmpCMBuildBuild.Enabled = true;
			frm.cmpCMBuildStopbuild.Enabled = false;

			mainForm.StatusBar.Panels[0].Text = "Ready";
			(mainForm.StatusBar.Panels[1] as ProgressPanel).Value = 0;
			
			mainForm.FormObject.Cursor = Cursors.Default;
			this.PopulateTasks();
		}

		/// <summary>
		/// Each call replaces the whole text box with every message so far, and then moves the
		/// caret to the end so the newest line is shown.
		/// </summary>
		private void bld_Message(object sender, EventArgs e)
		{
			TextBox txtOutput = mainForm.OutputText;
			if(!mainForm.OutputCombo.Items.Contains("Build")) 
			{
				mainForm.OutputCombo.Items.Add("Build");
			}
			mainForm.OutputCombo.SelectedIndex = mainForm.OutputCombo.FindStringExact("Build");

			if(bld.Messages.Count > 0) 
			{
				string[] lines = new string[bld.Messages.Count];
				int c = 0;

				foreach(string line in bld.Messages) 
				{
					lines[c] = line;
					c++;
				}

				txtOutput.Focus();
				txtOutput.Lines = lines;
				txtOutput.SelectionStart = txtOutput.Text.Length - 1;
				txtOutput.SelectionLength = 0;
				txtOutput.ScrollToCaret();
			} 
			else
			{
				txtOutput.Text = "";
			}
		}

		/// <summary>
		/// Copies the build's current value (7, 12, 30, 50, 65 or 100) into the progress panel.
		/// </summary>
		private void bld_ProgressChanged(object sender, EventArgs e)
		{
			(mainForm.StatusBar.Panels[1] as ProgressPanel).Value = bld.Progress;
			mainForm.StatusBar.Refresh();
		}
		#endregion
	}
}
