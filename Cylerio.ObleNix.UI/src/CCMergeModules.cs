/*
 * Shows the merge modules (.msm) found in the configured search paths and in the common Merge
 * Modules folder as a checkable list. The user includes a module in the project DataSet by
 * checking it, and picks its features in a second tree. Attach builds the feature tree from the
 * Feature table, then scans each folder and stores an ObjMergeModule in each node's Tag. It then
 * checks the modules already recorded in the ModuleSignature or ASMergeModule tables. User checks
 * become Utility.AddModule or Utility.RemoveModule calls, after which the project is marked
 * changed and all checks are rebuilt. AssignMainForm and AssignProject must be called before
 * Attach, since loading reads both.
 */
using System;
using System.Drawing;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;
using NETXP.Controls.Bars;
using NETXP.Win32;
using MsmMergeTypeLib;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// The host hands in the main form and the project through the ICenterControl methods before
	/// calling Attach.
	/// </summary>
	public class CCMergeModules : System.Windows.Forms.UserControl, ICenterControl
	{
		#region Object Declarations
		/// <summary>
		/// Supplies the search-path settings, exception reporting, the command bar renderer and the
		/// project-changed notice.
		/// </summary>
		private IMainForm mainForm;
		/// <summary>
		/// Tables read or edited here are Feature, ModuleSignature, ASMergeModule,
		/// ASMergeModuleFeatures and ASMergeModuleConfig; ASFileSrc is only tested for presence.
		/// </summary>
		private DataSet project;
		private System.ComponentModel.IContainer components;
		#endregion

		#region Form Controls
		private System.Windows.Forms.Panel ctlMainPanel;
		private System.Windows.Forms.Label ctlLabelMain;
		private System.Windows.Forms.ImageList cmpImgListTV;
		private NETXP.Controls.Bars.CommandContextMenu cmpTreeContextMenu;
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSepA;
		private System.Windows.Forms.TreeView ctlFeatTreeView;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMAddmodule;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMProperties;
		private ModuleProperties ctlSelModuleInfo;
		private System.Windows.Forms.OpenFileDialog cmpOpenFileDialog;
		private System.Windows.Forms.TreeView ctlTreeView;
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSepB;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMRefresh;
		#endregion

		#region Variable Declarations
		/// <summary>
		/// Full path chosen in Add Module. The next load selects the node whose file equals it, and
		/// it stays null until a module is added.
		/// </summary>
		private string SelectedModule;
		/// <summary>
		/// True only while code itself changes a Checked state. Both AfterCheck handlers skip their
		/// work while it is set, so programmatic checks never add or remove modules.
		/// </summary>
		private bool machineChecking;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the CCMergeModules class.
		/// </summary>
		public CCMergeModules()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCMergeModules));
			this.ctlMainPanel = new System.Windows.Forms.Panel();
			this.ctlTreeView = new System.Windows.Forms.TreeView();
			this.cmpImgListTV = new System.Windows.Forms.ImageList(this.components);
			this.ctlFeatTreeView = new System.Windows.Forms.TreeView();
			this.ctlLabelMain = new System.Windows.Forms.Label();
			this.ctlSelModuleInfo = new Cylerio.ObleNix.UI.ModuleProperties();
			this.cmpTreeContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpCMAddmodule = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSepA = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMProperties = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSepB = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMRefresh = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.ctlMainPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlMainPanel
			// 
			this.ctlMainPanel.Controls.Add(this.ctlTreeView);
			this.ctlMainPanel.Controls.Add(this.ctlFeatTreeView);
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
			this.ctlTreeView.Location = new System.Drawing.Point(0, 128);
			this.ctlTreeView.Name = "ctlTreeView";
			this.ctlTreeView.ShowLines = false;
			this.ctlTreeView.ShowPlusMinus = false;
			this.ctlTreeView.ShowRootLines = false;
			this.ctlTreeView.Size = new System.Drawing.Size(328, 64);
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
			// ctlFeatTreeView
			// 
			this.ctlFeatTreeView.CheckBoxes = true;
			this.ctlFeatTreeView.Dock = System.Windows.Forms.DockStyle.Right;
			this.ctlFeatTreeView.HideSelection = false;
			this.ctlFeatTreeView.ImageIndex = 1;
			this.ctlFeatTreeView.ImageList = this.cmpImgListTV;
			this.ctlFeatTreeView.Location = new System.Drawing.Point(328, 128);
			this.ctlFeatTreeView.Name = "ctlFeatTreeView";
			this.ctlFeatTreeView.SelectedImageIndex = 1;
			this.ctlFeatTreeView.Size = new System.Drawing.Size(152, 64);
			this.ctlFeatTreeView.TabIndex = 6;
			this.ctlFeatTreeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.ctlFeatTreeView_AfterCheck);
			// 
			// ctlLabelMain
			// 
			this.ctlLabelMain.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLabelMain.Location = new System.Drawing.Point(0, 0);
			this.ctlLabelMain.Name = "ctlLabelMain";
			this.ctlLabelMain.Size = new System.Drawing.Size(480, 128);
			this.ctlLabelMain.TabIndex = 1;
			this.ctlLabelMain.Text = "Welcome to the Merge Modules section. In this section you can set up merge module" +
				" (MSM) dependencies for your installation. A merge module is a subset of an inst" +
				"allation that must be merged with an MSI installation to work. The list below sh" +
				"ows you all the merge modules found in the merge module search paths (Help link)" +
				". Click a checkbox next to a module to include it in your installation. All of it" +
				"s dependencies are also included. In the tree view on the right you can choose w" +
				"hich features you wish to include the merge module. Right-click the merge module" +
				" list to add a merge module from an external file, or to change the properties o" +
				"f a merge module that you included in this installation.";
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
																								 this.cmpCMProperties,
																								 this.cmpCMSepB,
																								 this.cmpCMRefresh});
			// 
			// cmpCMAddmodule
			// 
			this.cmpCMAddmodule.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMAddmodule.Image")));
			this.cmpCMAddmodule.Text = "Add &Module...";
			this.cmpCMAddmodule.Click += new System.EventHandler(this.cmpCMAddmodule_Click);
			// 
			// cmpCMProperties
			// 
			this.cmpCMProperties.Enabled = false;
			this.cmpCMProperties.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMProperties.Image")));
			this.cmpCMProperties.Text = "&Properties...";
			this.cmpCMProperties.Click += new System.EventHandler(this.cmpCMProperties_Click);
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
			// CCMergeModules
			// 
			this.Controls.Add(this.ctlMainPanel);
			this.Name = "CCMergeModules";
			this.Size = new System.Drawing.Size(480, 376);
			this.ctlMainPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Public Event Handlers
		public void AssignMainForm(IMainForm m)
		{
			this.mainForm = m;
		}

		public void AssignProject(DataSet prj)
		{
			this.project = prj;
		}

		/// <summary>
		/// Puts the context menu on the host's edit menu and reloads, allowing cached module
		/// information.
		/// </summary>
		public void Attach()
		{
			Utility.AttachEditMenu(mainForm, cmpTreeContextMenu);
			LoadData(false);
		}

		public void Detach()
		{
			Utility.DetachEditMenus(mainForm);
		}

		/// <summary>
		/// Runs a full Detach and Attach cycle, so the menu is re-attached and all data reloaded.
		/// </summary>
		public void RefreshContents()
		{
			Detach();
			Attach();
		}
		#endregion

		#region Private Implementation
		/// <summary>
		/// Clears the details and disables Properties and the feature tree until a checked module
		/// is selected again. Features are built before modules because selecting a module during
		/// the load can fire AfterSelect, which checks feature nodes.
		/// </summary>
		private void LoadData(bool ignoreCache)
		{
			ctlSelModuleInfo.ClearInfo();
			cmpCMProperties.Enabled = false;
			ctlFeatTreeView.Nodes.Clear();
			ctlFeatTreeView.Enabled = false;
			PopulateFeatures(null, ctlFeatTreeView.Nodes);
			ctlFeatTreeView.ExpandAll();
			PopulateTree(ignoreCache);
		}

		/// <summary>
		/// Recurses with each row's own Feature name, so the node tree mirrors the Feature_Parent
		/// hierarchy, sorted by Display at each level. For example, rows A (no parent) and B
		/// (parent A) give root A with child B.
		/// </summary>
		private void PopulateFeatures(string parent, TreeNodeCollection tnc)
		{
			foreach (DataRow dr in this.project.Tables["Feature"].Select(parent == null ? "" : "Feature_Parent='" + parent + "'", "Display ASC"))
			{
				// With parent null the filter is empty and every row comes back, so this keeps
				// only rows without a Feature_Parent.
				if ((parent == null && dr.IsNull("Feature_Parent")) || (parent != null))
				{
					TreeNode tn = new TreeNode(dr["Feature"].ToString(), 1, 1);
					tnc.Add(tn);
					PopulateFeatures(dr["Feature"].ToString(), tn.Nodes);
				}
			}
		}

		private void PopulatePath(Cylerio.Support.Progress p, string searchPath, bool ignoreCache)
		{
			// Only the top level of the folder is scanned. A missing folder throws, and
			// PopulateTree reports that at low level and goes on.
			string[] files = Directory.GetFiles(searchPath, "*.msm");
			int i = 0;

			foreach (string file in files)
			{
				p.Status.Text = file;
				// Percent of this folder's files already handled, so the bar restarts for each
				// folder; with 4 files it shows 0, 25, 50 and 75.
				p.ProgressBar.Value = (i * 100) / files.Length;
				p.Refresh();

				IntPtr sumInfo = IntPtr.Zero;
				// The summary subject becomes the node text and module name, and author and
				// comments go to the object; the handle is closed before extended info is read.
				API.MsiGetSummaryInformation(IntPtr.Zero, file, 0, ref sumInfo);
				TreeNode tnItem = ctlTreeView.Nodes.Add(Utility.SummaryInfoGetStrProperty(sumInfo, PropertyIDs.PID_SUBJECT));
				ObjMergeModule pkg = new ObjMergeModule();
				pkg.Author = Utility.SummaryInfoGetStrProperty(sumInfo, PropertyIDs.PID_AUTHOR);
				pkg.Comments = Utility.SummaryInfoGetStrProperty(sumInfo, PropertyIDs.PID_COMMENTS);
				pkg.FullPath = file;
				pkg.Name = tnItem.Text;
				API.MsiCloseHandle(sumInfo);

				// ModuleID, Language, Version and Dependencies, read later from the tag, are not
				// set above; ignoreCache is passed through unchanged.
				Utility.GetExtendedModuleInfo(ref pkg, ignoreCache);
				tnItem.Tag = pkg;

				// Exact, case-sensitive match against the Add Module path, so the newly added
				// module ends up selected.
				if (file.Equals(SelectedModule))
					ctlTreeView.SelectedNode = tnItem;

				i++;
			}
		}

		/// <summary>
		/// Checks every listed node whose module ID, language and version all match, so a module
		/// found in several folders is checked in each. No match changes nothing.
		/// </summary>
		private void PopulateCheckMark(string moduleID, int language, string version)
		{
			foreach (TreeNode tn in ctlTreeView.Nodes)
			{
				ObjMergeModule pkg = (ObjMergeModule) tn.Tag;
				if (moduleID.Equals(pkg.ModuleID) && language.Equals(pkg.Language) && version.Equals(pkg.Version))
				{
					machineChecking = true;
					tn.Checked = true;
					machineChecking = false;
				}
			}
		}

		/// <summary>
		/// Settings paths are scanned first, then the common Merge Modules folder under Program
		/// Files. A failing folder is reported and skipped rather than ending the load. Drawing
		/// stays suspended and the progress window open until DoChecking has applied the saved
		/// checks.
		/// </summary>
		private void PopulateTree(bool ignoreCache)
		{
			ctlTreeView.SuspendLayout();
			ctlTreeView.BeginUpdate();
			ctlTreeView.Nodes.Clear();
			this.Cursor = Cursors.WaitCursor;
			Cylerio.Support.Progress p = new Cylerio.Support.Progress();
			p.Show();
			p.Text = "Loading Merge Modules";
			p.Status.Text = "Loading list of merge modules. Please wait...";
			p.ProgressBar.Value = 0;
			p.Refresh();

			// Show existing merge modules
			foreach (string searchPath in ((Settings) mainForm.SettingsObject).MergeModuleSearchPaths)
			{
				try
				{
					PopulatePath(p, searchPath, ignoreCache);
				}
				catch (Exception ex)
				{
					mainForm.HandleException(ex, ErrorLevel.Low);
				}
			}

			try
			{
				PopulatePath(p, System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles) + "\\Common Files\\Merge Modules", ignoreCache);
			}
			catch (Exception ex)
			{
				mainForm.HandleException(ex, ErrorLevel.Low);
			}

			// Update UI
			p.Status.Text = "Done.";
			p.ProgressBar.Value = 100;
			p.Refresh();

			// Do Checking
			DoChecking();
			ctlTreeView.ExpandAll();
			
			// Scrolls the module selected during the load into view.
			if (ctlTreeView.SelectedNode != null)
				ctlTreeView.SelectedNode.EnsureVisible();

			p.Close();
			this.Cursor = Cursors.Default;
			ctlTreeView.EndUpdate();
			ctlTreeView.ResumeLayout(false);
		}

		/// <summary>
		/// Edits go straight into the project tables, so saving only flags the project as changed.
		/// </summary>
		private void SaveData()
		{
			// Mark as dirty
			mainForm.ProjectChanged();
		}
		#endregion
		
		#region TreeView Handlers
		/// <summary>
		/// Shift+F10 or the Apps key opens the same menu at the tree's top-left corner.
		/// </summary>
		private void ctlTreeView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if ((e.Shift && e.KeyCode.Equals(Keys.F10)) || e.KeyCode.Equals(Keys.Apps))
			{
				cmpTreeContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpTreeContextMenu.Show(sender as Control, new Point(0, 0));
			}
		}

		private void ctlTreeView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{				
				TreeNode tn = ctlTreeView.SelectedNode;
				// Moves the selection to the node under the pointer, or null over empty space, so
				// Properties acts on that node. AfterSelect is also called directly when the
				// selection changed, to refresh the details and feature checks.
				ctlTreeView.SelectedNode = ctlTreeView.GetNodeAt(e.X, e.Y);
				if (tn != ctlTreeView.SelectedNode)
					ctlTreeView_AfterSelect(ctlTreeView, new TreeViewEventArgs(ctlTreeView.SelectedNode));
				cmpTreeContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpTreeContextMenu.Show(sender as Control, new Point(e.X, e.Y));
			}
		}

		/// <summary>
		/// Checks each feature node, at any depth, that has an ASMergeModuleFeatures row pairing it
		/// with moduleID. An exception, such as the table not existing yet, ends the walk of the
		/// current level.
		/// </summary>
		private void PopulateFeatureCheck(string moduleID, TreeNodeCollection tnc)
		{
			foreach (TreeNode tn in tnc)
			{
				try
				{
					if (project.Tables["ASMergeModuleFeatures"].Select("Module_='" + moduleID + "' AND Feature_='" + tn.Text + "'").Length > 0)
					{
						machineChecking = true;
						tn.Checked = true;
						machineChecking = false;
					}
					if (tn.Nodes != null)
						PopulateFeatureCheck(moduleID, tn.Nodes);
				}
				catch (Exception) { break; }
			}
		}

		/// <summary>
		/// Sets every feature node at any depth; the flag keeps the feature handler from saving
		/// each change.
		/// </summary>
		private void CheckAllFeatures(TreeNodeCollection tnc)
		{
			foreach (TreeNode tn in tnc)
			{
				machineChecking = true;
				tn.Checked = true;
				machineChecking = false;
				if (tn.Nodes != null)
					CheckAllFeatures(tn.Nodes);
			}
		}

		private void UncheckAllFeatures(TreeNodeCollection tnc)
		{
			foreach (TreeNode tn in tnc)
			{
				machineChecking = true;
				tn.Checked = false;
				machineChecking = false;
				if (tn.Nodes != null)
					UncheckAllFeatures(tn.Nodes);
			}
		}

		/// <summary>
		/// Starts blank each time. The feature tree and Properties are enabled, and saved feature
		/// checks shown, only for a checked module with an ASMergeModule row matching its module,
		/// language and version. Unchecked modules still show their details. A missing table or a
		/// bad tag leaves both disabled, because the exception is swallowed.
		/// </summary>
		private void ctlTreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			ctlSelModuleInfo.ClearInfo();
			cmpCMProperties.Enabled = false;
			ctlFeatTreeView.Enabled = false;
			UncheckAllFeatures(ctlFeatTreeView.Nodes);
			if (e.Node != null)
			{
				ctlSelModuleInfo.PopulateFromObject(e.Node.Tag);
				if (e.Node.Checked)
				{
					try
					{
						ObjMergeModule pkg = (ObjMergeModule) e.Node.Tag;
						string moduleID = pkg.ModuleID;
						int language = pkg.Language;
						string version = pkg.Version;
						if (project.Tables["ASMergeModule"].Select("Module='" + moduleID + "' AND Language=" + language + " AND Version='" + version + "'").Length > 0)
						{
							ctlFeatTreeView.Enabled = true;
							cmpCMProperties.Enabled = true;
							PopulateFeatureCheck(moduleID, ctlFeatTreeView.Nodes);
						}
					}
					catch (Exception) {}
				}
			}
		}
		#endregion

		#region Control Handlers
		/// <summary>
		/// Adds the file's folder as a search path instead of copying the file. If that folder
		/// already is a search path (compared case-insensitively), the user is told and nothing
		/// changes.
		/// </summary>
		private void cmpCMAddmodule_Click(object sender, System.EventArgs e)
		{
			if (cmpOpenFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				string msm = cmpOpenFileDialog.FileName;
				string merge = Path.GetDirectoryName(msm);
				foreach (string searchPath in ((Settings) mainForm.SettingsObject).MergeModuleSearchPaths)
				{
					if (searchPath.ToLower().Equals(merge.ToLower()))
					{
						NETXP.Library.Msg.Notify(this, Application.ProductName, "The selected merge module already appears in the list.");
						return;
					}
				}
				((Settings) mainForm.SettingsObject).MergeModuleSearchPaths.Add(merge);
				SelectedModule = msm;
				LoadData(false);	// Re-evaluate referential integrity (probably could've done a straight refresh)
			}
		}
		
		/// <summary>
		/// Opens the module with the merge COM object in the module's language and fills the dialog
		/// with its configurable items, the stored redirect directory and the stored name/value
		/// pairs. On OK it writes them back to the project.
		/// </summary>
		private void cmpCMProperties_Click(object sender, System.EventArgs e)
		{
			if (cmpCMProperties.Enabled)
			{
				string p = ((ObjMergeModule) ctlTreeView.SelectedNode.Tag).FullPath;
				MsmMerge2 obj = new MsmMerge2Class();
				obj.OpenModule(p, (short) ((ObjMergeModule) ctlTreeView.SelectedNode.Tag).Language);

				ConfigureModule cm = new ConfigureModule();
				cm.SrcItems = obj.ConfigurableItems;
				try
				{
					// A missing row or an empty Directory_ is shown in the dialog as no
					// redirection.
					cm.RedirectDir = project.Tables["ASMergeModule"].Select("Module='" + ((ObjMergeModule) ctlTreeView.SelectedNode.Tag).ModuleID + "'")[0]["Directory_"].ToString();
					if (cm.RedirectDir.Length <= 0)
						cm.RedirectDir = null;
				}
				catch (Exception)
				{
					cm.RedirectDir = null;
				}
				// Stored config rows become the dialog's starting values; a value that throws on
				// read stays null.
				foreach (DataRow drToDelete in project.Tables["ASMergeModuleConfig"].Select("Module_='" + ((ObjMergeModule) ctlTreeView.SelectedNode.Tag).ModuleID + "'"))
				{
					string val = null;
					try
					{
						val = drToDelete["Value"].ToString();
					}
					catch (Exception) {}
					cm.Values.Add(drToDelete["Name"].ToString(), val);
				}
				if (cm.ShowDialog(this) == DialogResult.OK)
				{
					// The old rows are deleted and accepted before one row (module ID, name,
					// value) is added per dialog value. AcceptChanges settles every pending change
					// in ASMergeModuleConfig, not only these deletions.
					project.Tables["ASMergeModule"].Select("Module='" + ((ObjMergeModule) ctlTreeView.SelectedNode.Tag).ModuleID + "'")[0]["Directory_"] = cm.RedirectDir;
					foreach (DataRow drToDelete in project.Tables["ASMergeModuleConfig"].Select("Module_='" + ((ObjMergeModule) ctlTreeView.SelectedNode.Tag).ModuleID + "'"))
						drToDelete.Delete();
					project.Tables["ASMergeModuleConfig"].AcceptChanges();
					foreach (string key in cm.Values.Keys)
					{
						string val = null;
						try
						{
							val = cm.Values[key].ToString();
						}
						catch (Exception) {}
						project.Tables["ASMergeModuleConfig"].Rows.Add(new object[] {((ObjMergeModule) ctlTreeView.SelectedNode.Tag).ModuleID, key, val});
					}
					SaveData();
				}
				// Reached after either dialog result.
				obj.CloseModule();
			}
		}

		/// <summary>
		/// Returns a new collection with a copy of input followed by the text of each checked
		/// feature, walked depth-first with parents before children. For example, checked A with
		/// checked child B gives A, B. Callers pass null to start empty.
		/// </summary>
		private StringCollection GetSelFeatures(StringCollection input, TreeNodeCollection tnc)
		{
			StringCollection sc = new StringCollection();
			if (input != null)
				foreach (string st in input)
					sc.Add(st);
			foreach (TreeNode t in tnc)
			{
				if (t.Checked)
					sc.Add(t.Text);
				if (t.Nodes != null)
					sc = GetSelFeatures(sc, t.Nodes);
			}
			return sc;
		}

		// This function take the clearing and repopulates the tree
		// Ugly because it's really slow, but simple and reliable to execute
		private void DoChecking()
		{
			// Unchecks every module, then rechecks from ModuleSignature and then from
			// ASMergeModule, so a module listed in either table ends up checked. A missing table
			// or an unparsable Language stops only that table's pass.
			foreach (TreeNode tn in ctlTreeView.Nodes)
			{
				machineChecking = true;
				tn.Checked = false;
				machineChecking = false;
			}

			try
			{
				foreach (DataRow dr in project.Tables["ModuleSignature"].Rows)
					PopulateCheckMark(dr["ModuleID"].ToString(), int.Parse(dr["Language"].ToString()), dr["Version"].ToString());
			}
			catch (Exception) {}
			
			try
			{
				foreach (DataRow dr in project.Tables["ASMergeModule"].Rows)
					PopulateCheckMark(dr["Module"].ToString(), int.Parse(dr["Language"].ToString()), dr["Version"].ToString());
			}
			catch (Exception) {}
		}

		private void ctlTreeView_AfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Don't do anything if we are rebuilding
			if (!machineChecking) 
			{
				// Without an ASFileSrc table the user's change is reversed and refused.
				if (!project.Tables.Contains("ASFileSrc"))
				{
					NETXP.Library.Msg.Notify(this, Application.ProductName, "Error! Cannot modify merge modules in direct MSI editing mode. Use the import MSI wizard.");
					machineChecking = true;
					e.Node.Checked = !e.Node.Checked;
					machineChecking = false;
					return;
				}

				// Checking a module first requires at least one Feature row.
				if (e.Node.Checked)
				{
					// Check if we have any features (couldn't do this in the load sequence as we use this event to create the sub-ordinate tree)
					if (project.Tables["Feature"].Rows.Count <= 0)
					{
						NETXP.Library.Msg.Notify(this, Application.ProductName, "Cannot continue. You must define at least one feature in order to include a merge module.");
						machineChecking = true;
						e.Node.Checked = false;
						machineChecking = false;
						return;
					}

					ctlFeatTreeView.Enabled = true;	
					cmpCMProperties.Enabled = true;

					// A newly checked module starts in the first root feature only. That feature
					// set, its dependencies and its path are what AddModule receives.
					UncheckAllFeatures(ctlFeatTreeView.Nodes);
					machineChecking = true;
					ctlFeatTreeView.Nodes[0].Checked = true;
					machineChecking = false;

					// The ASMergeModule tables are created on first use from the schema file in
					// the Installer folder under the application's startup path.
					// MissingSchemaAction.Add adds the tables the project lacks.
					if (!project.Tables.Contains("ASMergeModule"))
					{
						// Merge in the schema
						DataSet dsASMergeModule = new DataSet();
						dsASMergeModule.CaseSensitive = true;
						dsASMergeModule.ReadXml(Application.StartupPath + "\\Installer\\MSMExt.xml", XmlReadMode.ReadSchema);
						project.Merge(dsASMergeModule, true, MissingSchemaAction.Add);
					}
					ObjMergeModule pkg = (ObjMergeModule) e.Node.Tag;
					string fullPath = ((ObjMergeModule) e.Node.Tag).FullPath;
					Utility.AddModule(pkg.ModuleID, pkg.Language, pkg.Version, GetSelFeatures(null, ctlFeatTreeView.Nodes), pkg.Dependencies, fullPath);
					SaveData();	// Do this before checking otherwise some lusey computers get recursion
					// Rebuilds all checks so the list shows whatever AddModule recorded.
					// Reselecting the node then reloads its feature checks.
					DoChecking();
					ctlTreeView.SelectedNode = e.Node;
				}
				else
				{
					// Unchecking clears the feature tree and calls RemoveModule with true as its
					// last argument, where the feature path below passes false.
					UncheckAllFeatures(ctlFeatTreeView.Nodes);
					ctlFeatTreeView.Enabled = false;
					cmpCMProperties.Enabled = false;
					ObjMergeModule pkg = (ObjMergeModule) e.Node.Tag;
					Utility.RemoveModule(pkg.ModuleID, pkg.Language, pkg.Version, true);
					SaveData();	// Do this before checking otherwise some lusey computers get recursion
					DoChecking();
				}
			}
		}

		private void ctlFeatTreeView_AfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Don't do anything if we are rebuilding
			if (!machineChecking) 
			{
				// Only reacts while a checked module is selected, since otherwise the tree is
				// disabled.
				if (!ctlFeatTreeView.Enabled)
					return;

				// Check to make sure we have at least one feature selected
				if (GetSelFeatures(null, ctlFeatTreeView.Nodes).Count <= 0)
				{
					// Clearing the last checked feature is undone, and nothing else changes.
					NETXP.Library.Msg.Notify(this, Application.ProductName, "The selected merge module must be added to at least one feature.");
					machineChecking = true;
					e.Node.Checked = true;	// Recheck the node that was previously checked
					machineChecking = false;
					return;
				}

				// Applies a new feature set by removing the selected module's records and adding
				// them again with the features now checked.
				ObjMergeModule pkg = (ObjMergeModule) ctlTreeView.SelectedNode.Tag;
				Utility.RemoveModule(pkg.ModuleID, pkg.Language, pkg.Version, false);
				Utility.AddModule(pkg.ModuleID, pkg.Language, pkg.Version, GetSelFeatures(null, ctlFeatTreeView.Nodes), pkg.Dependencies, pkg.FullPath);
				SaveData();
			}
		}
		#endregion

		/// <summary>
		/// Also reached through the menu's F5 shortcut.
		/// </summary>
		private void cmpCMRefresh_Click(object sender, System.EventArgs e)
		{
			LoadData(true);	// Force not to use cached property information
		}
	}
}
