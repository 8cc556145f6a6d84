/*
 * Provides a plugin that adds an "ICE Database" (CUB4) project type to the main form.
 * AssignProject stores the project, and ProjectAttach then adds a Build menu and three toolbar
 * items, which ProjectDetach removes again. The Build button goes to DoBuild, which creates a new
 * CUBBuildSystem, subscribes to its events and starts it. The event handlers copy messages into
 * the output box and progress into the status bar. When the build finishes, the Warning and Error
 * lines are turned into task list rows. Attach must come first, because every UI method goes
 * through mainForm.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using NETXP.Controls.Bars;
using Cylerio.ObleNix.Plugins;
using Cylerio.ObleNix.Library;
using NETXP.Library;
using Utility = Cylerio.ObleNix.Library.Utility;

namespace Cylerio.ObleNix.Formats
{
    public class CUB : Component, IPlugin, IFormatPlugin
    {
        private PluginInfo pluginInfo;
        /// <summary>
        /// Set by AssignProject; ProjectAttach cleans it, and each build reads it.
        /// </summary>
        private DataSet project;
        private IMainForm mainForm;
        /// <summary>
        /// Created by ProjectAttach; holds the menu and toolbar items that ProjectDetach and the
        /// build handlers later use, so those need ProjectAttach to have run.
        /// </summary>
        private GenericForm frm;
        /// <summary>
        /// Assigned only by DoBuild and replaced on every build; the Stop and event handlers read
        /// whichever instance was created last.
        /// </summary>
        private IBuildSystem bld;

        public CUB()
        {
        }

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

        /// <summary>
        /// Returns a new instance on each call, so every build starts with its own message list and
        /// state.
        /// </summary>
        public IBuildSystem CreateBuildSystem()
        {
            return new CUBBuildSystem();
        }

        public string Description
        {
            get
            {
                return "A database that contains only ICEs for validation and their required tables.";
            }
        }

        public string Format
        {
            get
            {
                return "CUB4";
            }
        }

        public void AssignProject(DataSet prj)
        {
            project = prj;
        }

        /// <summary>
        /// Undoes ProjectAttach: it removes the output combo entries, the toolbar and menu items
        /// and the project tree.
        /// </summary>
        public void ProjectDetach()
        {
            // Remove the build entries from the output window's combo
            mainForm.OutputCombo.Items.Remove("Build");
            mainForm.OutputCombo.Items.Remove("Debug");

            mainForm.ToolBar.SuspendLayout();
            mainForm.ToolBar.BeginInit();
            foreach (CommandBarItem item in frm.cmpCMBuild.Items)
            {
                if (mainForm.ToolBar.Items.Contains(item))
                    mainForm.ToolBar.Items.Remove(item);
            }
            mainForm.MainMenu.Items.Remove(frm.cmpCMBuild);
            // The loop above takes out the toolbar items shared with the Build menu, so the
            // separator that ProjectAttach inserted at index 7 is expected to be back at index 7.
            mainForm.ToolBar.Items.RemoveAt(7);
            mainForm.ToolBar.EndInit();
            mainForm.ToolBar.ResumeLayout();

            Tree.DetachTree(mainForm, this);
        }

        /// <summary>
        /// Must run after Attach and AssignProject, since it uses mainForm and project.
        /// </summary>
        public void ProjectAttach()
        {
            Utility.RemoveUnreferencedBinaries(project);

            frm = new GenericForm();
            frm.cmpCMBuildBuild.Click += new EventHandler(cmpCMBuildBuild_Click);
            frm.cmpCMBuildStopbuild.Click += new EventHandler(cmpCMBuildStopbuild_Click);
            mainForm.MainMenu.Items.Insert(3, frm.cmpCMBuild);
            mainForm.ToolBar.SuspendLayout();
            mainForm.ToolBar.BeginInit();
            // The toolbar gets a separator, Build and Stop at positions 7–9, right after the
            // existing items; ProjectDetach relies on these positions.
            mainForm.ToolBar.Items.Insert(7, new CommandBarSeparatorItem());
            mainForm.ToolBar.Items.Insert(8, frm.cmpCMBuildBuild);
            mainForm.ToolBar.Items.Insert(9, frm.cmpCMBuildStopbuild);
            mainForm.ToolBar.EndInit();
            mainForm.ToolBar.ResumeLayout();

            Tree.AttachTree(mainForm, this);
        }

        /// <summary>
        /// Loads the CUB4 schema and merges in Ext.xml, with MissingSchemaAction.Add so extension
        /// tables missing from the CUB schema are added. CaseSensitive keeps key values that differ
        /// only by case apart. For example, projectName "Checks" gives the output file name
        /// "Checks.cub".
        /// </summary>
        public DataSet CreateNewProject(string projectDir, string projectName)
        {
            DataSet msi = new DataSet();
            msi.CaseSensitive = true;
            msi.ReadXml(Application.StartupPath + @"\Installer\CUB4Schema.xml", XmlReadMode.ReadSchema);
            DataSet ext = new DataSet();
            ext.CaseSensitive = true;
            ext.ReadXml(Application.StartupPath + @"\Installer\Ext.xml", XmlReadMode.ReadSchema);
            msi.Merge(ext, true, MissingSchemaAction.Add);
            Utility.SetupRawBuildSystem(msi, projectDir, projectName + ".cub");
            return msi;
        }

        public Icon Icon
        {
            get
            {
                // Loaded from the embedded resource "CUB.ico", scoped by CUB's namespace; each get
                // creates a new Icon.
                return new Icon(typeof(CUB), "CUB.ico");
            }
        }

        public string DisplayName
        {
            get
            {
                return "ICE Database";
            }
        }

        /// <summary>
        /// Resets the UI before starting: the output combo switches to "Build", Build is disabled
        /// and Stop enabled, and the progress panel goes to 0. StartBuild returns at once, and the
        /// results arrive later through the three subscribed handlers.
        /// </summary>
        private void DoBuild(string cfg)
        {
            bld = CreateBuildSystem();
            bld.Project = project;
            bld.BuildDone += new EventHandler(bld_BuildDone);
            bld.Message += new EventHandler(bld_Message);
            bld.ProgressChanged += new EventHandler(bld_ProgressChanged);

            mainForm.FormObject.Cursor = Cursors.AppStarting;
            if (!mainForm.OutputCombo.Items.Contains("Build"))
                mainForm.OutputCombo.Items.Add("Build");
            mainForm.OutputCombo.SelectedIndex = mainForm.OutputCombo.FindStringExact("Build");
            frm.cmpCMBuildBuild.Enabled = false;
            frm.cmpCMBuildStopbuild.Enabled = true;
            mainForm.DockingManager.RemoveShowingAutoHideDockHosts();
            // The output window is brought into view only if it is already visible.
            if (mainForm.DockingManager.DockObjects["Output Window"].Visible == true)
                mainForm.DockingManager.BringAutoHideIntoView(mainForm.DockingManager.DockObjects["Output Window"]);
            mainForm.StatusBar.Panels[0].Text = "Building project...";
            ((ProgressPanel)mainForm.StatusBar.Panels[1]).Value = 0;
           
            bld.StartBuild();
        }

        private void cmpCMBuildBuild_Click(object sender, EventArgs e)
        {
            DoBuild(null);
        }

        private void cmpCMBuildStopbuild_Click(object sender, EventArgs e)
        {
            bld.StopBuild();
        }

        /// <summary>
        /// Rebuilds the task list from the output text that bld_Message filled. For "Error: (1)
        /// Build cancelled by the user.", ": (" is at 5, so iPos is 8 and ")" is at 9. That gives
        /// the code "1", and the description starts at 9+2=11: "Build cancelled by the user."
        /// </summary>
        private void PopulateTasks()
        {
            ListView view = mainForm.TaskList;
            view.Items.Clear();

            TextBox OutputText = mainForm.OutputText;
            if (!mainForm.OutputCombo.Items.Contains("Build"))
                mainForm.OutputCombo.Items.Add("Build");
            mainForm.OutputCombo.SelectedIndex = mainForm.OutputCombo.FindStringExact("Build");
            foreach (string line in OutputText.Lines)
            {
                if ((line != null) && (line.Length > 0) &&
                    (line.StartsWith("Warning:") || line.StartsWith("Error:")))
                {
                    // The text before the first colon, so it is "Warning" or "Error".
                    string type = line.Split(':')[0];
                    // A line with no ": (" makes IndexOf return -1, so iPos is 2; such lines, and
                    // lines with no closing ")", carry no code and are skipped.
                    int iPos = line.IndexOf(": (") + 3;
                    if (iPos < 3 || line.IndexOf(")", iPos) < 0)
                        continue;
                    string code = line.Substring(iPos, line.IndexOf(")", iPos) - iPos);
                    string description = line.Substring(line.IndexOf(")", iPos) + 2);
                    // Every row gets the same help page link and image index 0.
                    view.Items.Add(new ListViewItem(new string[] { type, code, description,
					"mk:@MSITStore:" + Application.StartupPath + @"\Help.chm::/Files/Reference/Troubleshooting/errcod.htm" }, 0));
                }
            }
        }

        /// <summary>
        /// Restores the idle UI and then parses the finished output into tasks.
        /// </summary>
        private void bld_BuildDone(object sender, EventArgs e)
        {
            frm.cmpCMBuildBuild.Enabled = true; frm.cmpCMBuildStopbuild.Enabled = false;
            mainForm.StatusBar.Panels[0].Text = "Ready";
            ((ProgressPanel)mainForm.StatusBar.Panels[1]).Value = 0;
            mainForm.FormObject.Cursor = Cursors.Default;
            PopulateTasks();
        }

        /// <summary>
        /// Raised for every change to the build's Messages. Each time, the whole text box is
        /// rewritten from the full collection rather than appended to.
        /// </summary>
        private void bld_Message(object sender, EventArgs e)
        {
            TextBox OutputText = mainForm.OutputText;
            if (!mainForm.OutputCombo.Items.Contains("Build"))
                mainForm.OutputCombo.Items.Add("Build");
            mainForm.OutputCombo.SelectedIndex = mainForm.OutputCombo.FindStringExact("Build");
            if (bld.Messages.Count > 0)
            {
                string[] lines = new string[bld.Messages.Count];
                int i = 0;
                foreach (string m in bld.Messages)
                {
                    lines[i] = m;
                    i++;
                }
                OutputText.Focus();
                OutputText.Lines = lines;
                // Moves the caret to the end so that ScrollToCaret shows the newest message.
                OutputText.SelectionStart = OutputText.Text.Length - 1;
                OutputText.SelectionLength = 0;
                OutputText.ScrollToCaret();
            }
            else
                OutputText.Text = "";
        }

        /// <summary>
        /// bld.Progress moves through 7, 12, 30, 45, 75 and 100, and EndBuild sets it back to 0.
        /// </summary>
        private void bld_ProgressChanged(object sender, EventArgs e)
        {
            ((ProgressPanel)mainForm.StatusBar.Panels[1]).Value = bld.Progress;
            mainForm.StatusBar.Refresh();
        }
    }
}
