/*
 * Lists the merge modules found on disk as checkable tree nodes and keeps the project's
 * ModuleDependency table in step with the check marks. Attach hooks the context menu into the main
 * form's edit menu and then loads data. Loading scans each configured search path and the Common
 * Files Merge Modules folder, and stores an ObjMergeModule built from each file's summary
 * information in its node's Tag. DoChecking then turns the existing dependency rows into check
 * marks. The machineChecking flag makes sure only user clicks add or remove rows. AssignMainForm
 * and AssignProject must run before Attach, because loading reads settings from mainForm and rows
 * from project.
 */
#region Imports

using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using NETXP.Controls.Bars;
using NETXP.Library;
using NETXP.Win32;

using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;

#endregion Imports



namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Hosts the module tree above a details pane that shows the selected node's module.
	/// </summary>
	public class CCMSMModules : System.Windows.Forms.UserControl, Cylerio.ObleNix.Library.ICenterControl 
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel ctlMainPanel;
		private System.Windows.Forms.ImageList cmpImgListTV;
		private NETXP.Controls.Bars.CommandContextMenu cmpTreeContextMenu;
		private System.Windows.Forms.Label ctlLabelMain;
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSepA;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMAddmodule;
		private Cylerio.ObleNix.UI.ModuleProperties ctlSelModuleInfo;
		private System.Windows.Forms.OpenFileDialog cmpOpenFileDialog;
		private System.Windows.Forms.TreeView ctlTreeView;

		#region Defcode
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMRefresh;
		private Cylerio.ObleNix.Plugins.IMainForm mainForm;
		private System.Data.DataSet project;
		/// <summary>
		/// Full path of a module picked through the add dialog; PopulatePath selects the node whose
		/// file path equals it exactly, with case-sensitive comparison.
		/// </summary>
		private string SelectedModule;
		/// <summary>
		/// True while code itself sets a node's Checked state, so ctlTreeView_AfterCheck ignores
		/// those changes instead of editing dependency rows.
		/// </summary>
		private bool machineChecking = false;
		#endregion Defcode

		public CCMSMModules()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if (disposing)
			{
				if (components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCMSMModules));
			this.ctlMainPanel = new System.Windows.Forms.Panel();
			this.ctlTreeView = new System.Windows.Forms.TreeView();
			this.cmpImgListTV = new System.Windows.Forms.ImageList(this.components);
			this.ctlLabelMain = new System.Windows.Forms.Label();
			this.ctlSelModuleInfo = new Cylerio.ObleNix.UI.ModuleProperties();
			this.cmpTreeContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpCMAddmodule = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSepA = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMRefresh = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.ctlMainPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlMainPanel
			// 
			this.ctlMainPanel.Controls.Add(this.ctlTreeView);
			this.ctlMainPanel.Controls.Add(this.ctlLabelMain);
			this.ctlMainPanel.Controls.Add(this.ctlSelModuleInfo);
			this.ctlMainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlMainPanel.Location = new System.Drawing.Point(0, 0);
			this.ctlMainPanel.Name = "ctlMainPanel";
			this.ctlMainPanel.Size = new System.Drawing.Size(480, 376);
			this.ctlMainPanel.TabIndex = 1;
			// 
			// ctlTreeView
			// 
			this.ctlTreeView.CheckBoxes = true;
			this.ctlTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTreeView.HideSelection = false;
			this.ctlTreeView.ImageList = this.cmpImgListTV;
			this.ctlTreeView.Location = new System.Drawing.Point(0, 64);
			this.ctlTreeView.Name = "ctlTreeView";
			this.ctlTreeView.ShowLines = false;
			this.ctlTreeView.ShowPlusMinus = false;
			this.ctlTreeView.ShowRootLines = false;
			this.ctlTreeView.Size = new System.Drawing.Size(480, 128);
			this.ctlTreeView.Sorted = true;
			this.ctlTreeView.TabIndex = 5;
			this.ctlTreeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.ctlTreeView_AfterCheck);
			this.ctlTreeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlTreeView_MouseUp);
			this.ctlTreeView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlTreeView_KeyUp);
			this.ctlTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ctlTreeView_AfterSelect);
			// 
			// cmpImgListTV
			// 
			this.cmpImgListTV.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.cmpImgListTV.ImageSize = new System.Drawing.Size(16, 16);
			this.cmpImgListTV.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImgListTV.ImageStream")));
			this.cmpImgListTV.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ctlLabelMain
			// 
			this.ctlLabelMain.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLabelMain.Location = new System.Drawing.Point(0, 0);
			this.ctlLabelMain.Name = "ctlLabelMain";
			this.ctlLabelMain.Size = new System.Drawing.Size(480, 64);
			this.ctlLabelMain.TabIndex = 1;
			this.ctlLabelMain.Text = "Welcome to the Module Dependencies section. In this section you can set up merge " +
				"module (MSM) dependencies for your merge module. You can select the merge modules" +
				" on which your module depends.";
			this.ctlLabelMain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLabelMain.Visible = false;
			// 
			// ctlSelModuleInfo
			// 
			this.ctlSelModuleInfo.AutoScroll = true;
			this.ctlSelModuleInfo.BackColor = System.Drawing.SystemColors.Window;
			this.ctlSelModuleInfo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.ctlSelModuleInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ctlSelModuleInfo.ForeColor = System.Drawing.SystemColors.WindowText;
			this.ctlSelModuleInfo.Location = new System.Drawing.Point(0, 192);
			this.ctlSelModuleInfo.Name = "ctlSelModuleInfo";
			this.ctlSelModuleInfo.Size = new System.Drawing.Size(480, 184);
			this.ctlSelModuleInfo.TabIndex = 7;
			// 
			// cmpTreeContextMenu
			// 
			this.cmpTreeContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																								this.cmpCMAddmodule,
																								this.cmpCMSepA,
																								this.cmpCMRefresh});
			// 
			// cmpCMAddmodule
			// 
			this.cmpCMAddmodule.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMAddmodule.Image")));
			this.cmpCMAddmodule.Text = "Add &Module...";
			this.cmpCMAddmodule.Click += new System.EventHandler(this.cmpCMAddmodule_Click);
			// 
			// cmpCMRefresh
			// 
			this.cmpCMRefresh.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMRefresh.Image")));
			this.cmpCMRefresh.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.cmpCMRefresh.Text = "&Refresh";
			this.cmpCMRefresh.Click += new System.EventHandler(this.cmpCMRefresh_Click);
			// 
			// cmpOpenFileDialog
			// 
			this.cmpOpenFileDialog.DefaultExt = "msm";
			this.cmpOpenFileDialog.Filter = "Merge Modules|*.msm";
			this.cmpOpenFileDialog.RestoreDirectory = true;
			this.cmpOpenFileDialog.Title = "Select Merge Module";
			// 
			// CCMSMModules
			// 
			this.Controls.Add(this.ctlMainPanel);
			this.Name = "CCMSMModules";
			this.Size = new System.Drawing.Size(480, 376);
			this.ctlMainPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion Component Designer generated code

		#region Internal codes

		public void AssignMainForm(IMainForm m) {
			mainForm = m;
		}

		public void AssignProject(System.Data.DataSet prj) {
			project = prj;
		}

		public void Attach() {
			Cylerio.ObleNix.Library.Utility.AttachEditMenu(mainForm, cmpTreeContextMenu);
			LoadData(false);
		}

		public void Detach() {
			Cylerio.ObleNix.Library.Utility.DetachEditMenus(mainForm);
		}

		/// <summary>
		/// Detaching and reattaching registers the edit menu again and reloads the tree with cached
		/// module info (ignoreCache false).
		/// </summary>
		public void RefreshContents() {
			Detach();
			Attach();
		}

		/// <summary>
		/// The details pane is cleared first because the rebuilt tree may have a different node
		/// selected, or none.
		/// </summary>
		private void LoadData(bool ignoreCache) {
			ctlSelModuleInfo.ClearInfo();
			PopulateTree(ignoreCache);
		}

		private void PopulatePath(Cylerio.Support.Progress p, string searchPath, bool ignoreCache) {
			System.IntPtr tptr;
			TreeNode tn;
			Cylerio.ObleNix.Library.ObjMergeModule tom;

			// Only the top level of the folder is searched; a missing folder makes GetFiles throw,
			// which PopulateTree reports for that path alone.
			string[] lst_files = Directory.GetFiles(searchPath, "*.msm");
			int loopcount = 0;
			foreach (string s in lst_files) {
				p.Status.Text = s;
				// The percentage restarts at zero for each folder: with 4 files it shows 0, 25, 50
				// and 75, and PopulateTree sets 100 once every folder is done.
				p.ProgressBar.Value = loopcount*100/lst_files.Length;
				p.Refresh();

				tptr = new System.IntPtr(0);
				// The summary handle supplies the node text (subject), author and comments, and is
				// closed before the extended lookup, which works from the file path.
				API.MsiGetSummaryInformation(System.IntPtr.Zero, s, 0, ref tptr);
				tn = ctlTreeView.Nodes.Add(Cylerio.ObleNix.Library.Utility.SummaryInfoGetStrProperty(tptr, Cylerio.ObleNix.Library.PropertyIDs.PID_SUBJECT));
				tom = new Cylerio.ObleNix.Library.ObjMergeModule();
				tom.Author = Cylerio.ObleNix.Library.Utility.SummaryInfoGetStrProperty(tptr, Cylerio.ObleNix.Library.PropertyIDs.PID_AUTHOR);
				tom.Comments = Cylerio.ObleNix.Library.Utility.SummaryInfoGetStrProperty(tptr, Cylerio.ObleNix.Library.PropertyIDs.PID_COMMENTS);
				tom.FullPath = s;
				tom.Name = tn.Text;
				API.MsiCloseHandle(tptr);
				Cylerio.ObleNix.Library.Utility.GetExtendedModuleInfo(ref tom, ignoreCache);
				tn.Tag = tom;
				if (s.Equals(SelectedModule)) {
					ctlTreeView.SelectedNode = tn;
				}
				loopcount += 1;
			}
		}

		private void PopulateCheckMark(string moduleID, int language, string version) {
            Cylerio.ObleNix.Library.ObjMergeModule tom;
			foreach (TreeNode tn in ctlTreeView.Nodes) {
				tom = (Cylerio.ObleNix.Library.ObjMergeModule) tn.Tag;
				// A node is checked only when module ID, language and version all match the row,
				// so the same module listed from two folders gets both copies checked.
				if (moduleID.Equals(tom.ModuleID) && language.Equals(tom.Language) && version.Equals(tom.Version)) {
					machineChecking = true;
					tn.Checked = true;
					machineChecking = false;
				}
			}
		}

		/// <summary>
		/// BeginUpdate holds off redrawing until EndUpdate at the end, so nodes appear all at once
		/// after every folder is scanned.
		/// </summary>
		private void PopulateTree(bool ignoreCache) {
			ctlTreeView.SuspendLayout();
			ctlTreeView.BeginUpdate();

			ctlTreeView.Nodes.Clear();

			Cursor = Cursors.WaitCursor;

			Cylerio.Support.Progress p = new Cylerio.Support.Progress();
			p.Show();
			p.Text = "Loading Merge Modules";
			p.Status.Text = "Loading list of merge modules. Please wait...";
			p.ProgressBar.Value = 0;
			p.Refresh();
			
			foreach (string searchPath in (mainForm.SettingsObject as Cylerio.ObleNix.Library.Settings).MergeModuleSearchPaths) {
				try {
					// Each failing folder is reported as non-fatal and the loop moves on, so one
					// bad path does not hide modules in the others.
					PopulatePath(p, searchPath, ignoreCache);
				} catch (Exception e2) {
					mainForm.HandleException(e2, ErrorLevel.Non_Fatal);
				}
			}

			try {
				PopulatePath(p, System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles) + "\\Common Files\\Merge Modules", ignoreCache);
			} catch (Exception e2) {
				mainForm.HandleException(e2, ErrorLevel.Non_Fatal);
			}
			
			p.Status.Text = "Done.";
			p.ProgressBar.Value = 100;
			p.Refresh();

			// Marks are set only after every folder is loaded, since PopulateCheckMark walks the
			// whole node list for each dependency row.
			DoChecking();
			ctlTreeView.ExpandAll();

			if (ctlTreeView.SelectedNode != null) {
				ctlTreeView.SelectedNode.EnsureVisible();
			}

			p.Close();

			Cursor = Cursors.Default;

			ctlTreeView.EndUpdate();
			ctlTreeView.ResumeLayout(false);
		}

		private void SaveData() {
			mainForm.ProjectChanged();
		}

		private void ctlTreeView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
			// Shift+F10 or the Apps key opens the menu at the tree's top-left corner because there
			// is no mouse position.
			if ((e.Shift && e.KeyCode.Equals(Keys.F10)) || e.KeyCode.Equals(Keys.Apps))
			{
				cmpTreeContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpTreeContextMenu.Show(sender as Control, new Point(0, 0));
			}
		}

		private void ctlTreeView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			if (e.Button == MouseButtons.Right) {
				TreeNode tn = ctlTreeView.SelectedNode;
				// A right click first moves the selection to the node under the cursor (null over
				// empty space). AfterSelect is called by hand only when the selection changed, so
				// the details pane matches the node the menu acts on.
				ctlTreeView.SelectedNode = ctlTreeView.GetNodeAt(e.X, e.Y);
				if (tn != ctlTreeView.SelectedNode)
					ctlTreeView_AfterSelect(ctlTreeView, new TreeViewEventArgs(ctlTreeView.SelectedNode));
				cmpTreeContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpTreeContextMenu.Show(sender as Control, new Point(e.X, e.Y));
			}	
		}

		private void ctlTreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e) {
			ctlSelModuleInfo.ClearInfo();
			if (e.Node != null)
				ctlSelModuleInfo.PopulateFromObject(e.Node.Tag);
		}

		private void cmpCMAddmodule_Click(object sender, System.EventArgs e) {			
			// present dialog to browse 
			if (cmpOpenFileDialog.ShowDialog(this) == DialogResult.OK) {

				string tsFilename = cmpOpenFileDialog.FileName;
				string tsPath = System.IO.Path.GetDirectoryName(tsFilename);

				// check if merge module path not already searched
				foreach (string lstSearchPath in (mainForm.SettingsObject as Settings).MergeModuleSearchPaths) {
					if (lstSearchPath.ToLower().Equals(tsPath.ToLower())) {
						NETXP.Library.Msg.Notify(this, Application.ProductName, "The selected merge module already appears in the list.");
						return;
					}
				}

				(mainForm.SettingsObject as Cylerio.ObleNix.Library.Settings).MergeModuleSearchPaths.Add(tsPath);
				// Remembered so the reload below selects the newly added module's node.
				SelectedModule = tsFilename;

				// Reload whole tree
				LoadData(false);
			}
		}

		/// <summary>
		/// All marks are cleared, then set again from the table; RequiredLanguage is parsed as an
		/// int to match the module's Language. Any exception, such as a missing table or a
		/// non-numeric language, is swallowed and leaves the remaining rows unmarked.
		/// </summary>
		private void DoChecking() {
			foreach (TreeNode tn in ctlTreeView.Nodes) {
				machineChecking = true;
				tn.Checked = false;
				machineChecking = false;
			}
			try {
				foreach (DataRow dr in project.Tables["ModuleDependency"].Rows) {
					PopulateCheckMark(dr["RequiredID"].ToString(), int.Parse(dr["RequiredLanguage"].ToString()), dr["RequiredVersion"].ToString());
				}
			} catch (Exception) {
			}
		}

		private static string EscapeFilterValue(object value) {
			// Doubles single quotes so the value fits inside a quoted DataTable.Select literal;
			// for example a'b becomes a''b, and null becomes an empty string.
			return value == null ? "" : value.ToString().Replace("'", "''");
		}

		private void ctlTreeView_AfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e) {
			if (!machineChecking) {
				if (e.Node.Checked) {
					// Add to list
					Cylerio.ObleNix.Library.ObjMergeModule tom = (Cylerio.ObleNix.Library.ObjMergeModule) e.Node.Tag;
					// The new row holds this project's own module ID and language from the first
					// ModuleSignature row, then the required module's ID, language and version, in
					// that column order.
					string moduleID = project.Tables["ModuleSignature"].Rows[0]["ModuleID"].ToString();
					string lang = project.Tables["ModuleSignature"].Rows[0]["Language"].ToString();
					project.Tables["ModuleDependency"].Rows.Add(new object[] { moduleID, lang, tom.ModuleID, tom.Language, tom.Version });
					SaveData();
					// Rebuilding the marks from the table also checks every other node with the
					// same module identity.
					DoChecking();
				} else {
					// Remove from list
					Cylerio.ObleNix.Library.ObjMergeModule tom = (Cylerio.ObleNix.Library.ObjMergeModule) e.Node.Tag;
					// The filter compares all three values as quoted text and removes the first
					// matching row.
					project.Tables["ModuleDependency"].Rows.Remove(project.Tables["ModuleDependency"].Select("RequiredID='" + EscapeFilterValue(tom.ModuleID) + 
						"' AND RequiredLanguage='" + EscapeFilterValue(tom.Language) + 
						"' AND RequiredVersion='" + EscapeFilterValue(tom.Version) + "'")[0]);
					SaveData();
					DoChecking();
				}
			}
		}

		private void cmpCMRefresh_Click(object sender, System.EventArgs e) {
			// Passing true makes every module's extended info be read again rather than taken from
			// the cache.
			LoadData(true);
		}

		#endregion Internal codes
	}
}
