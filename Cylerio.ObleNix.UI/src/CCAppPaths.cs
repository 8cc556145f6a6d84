using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;

using NETXP.Controls.Docking;
using NETXP.Controls.Bars;
using NETXP.Library;
using Utility = Cylerio.ObleNix.Library.Utility;

using Cylerio.ObleNix.Plugins;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	public class CCAppPaths : System.Windows.Forms.UserControl, ICenterControl
	{
		#region Member Variables

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel ctlMainPanel;
		private System.Windows.Forms.Label ctlLabelMain;
		private System.Windows.Forms.ListView ctlListView;
		private System.Windows.Forms.ImageList cmpImgListLV;
		private PropertyGrid ctlPropertyGrid;
		private CommandContextMenu cmpContextMenu;
		private CommandBarButtonItem cmpCMRefresh;
		private System.Windows.Forms.ColumnHeader cmpColName;
		private System.Windows.Forms.ColumnHeader cmpColPath;
		private CommandBarSeparatorItem cmpCMSep1;
		private CommandBarButtonItem cmpCMDel;
		private CommandBarSeparatorItem cmpCMSep2;
		private CompFilter ctlFilter;
		private CommandBarButtonItem cmpCMNew;
		/// <summary>
		/// Set by AssignMainForm; it supplies the shared property grid, the main menu, the command
		/// bar renderer and ProjectChanged.
		/// </summary>
		private IMainForm mainForm;
		/// <summary>
		/// The DataSet read and edited here; it must hold the Registry, File and Component tables.
		/// </summary>
		private DataSet project;
		/// <summary>
		/// Name of the entry when exactly one is selected, otherwise null; it outlives
		/// PopulateList's Clear so the same entry can be selected again after a reload.
		/// </summary>
		private string SelectedPath;

		private ListViewSortManager lvs;

		#endregion

		#region Designer-generated Code

		public CCAppPaths()
		{
			InitializeComponent();
			// One case-insensitive sorter per column, in column order.
			lvs = new ListViewSortManager(ctlListView,
				new System.Type[] {typeof(ListViewTextCaseInsensitiveSort), typeof(ListViewTextCaseInsensitiveSort)});
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) components.Dispose();
			base.Dispose (disposing);
		}

		/// <summary>
		/// The main panel starts disabled and Delete starts greyed; LoadData and the selection
		/// handler enable them.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCAppPaths));
			this.ctlMainPanel = new System.Windows.Forms.Panel();
			this.ctlListView = new System.Windows.Forms.ListView();
			this.cmpColName = new System.Windows.Forms.ColumnHeader();
			this.cmpColPath = new System.Windows.Forms.ColumnHeader();
			this.cmpImgListLV = new System.Windows.Forms.ImageList(this.components);
			this.ctlLabelMain = new System.Windows.Forms.Label();
			this.ctlFilter = new Cylerio.ObleNix.UI.CompFilter();
			this.cmpContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpCMNew = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSep1 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMDel = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSep2 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMRefresh = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.ctlMainPanel.SuspendLayout();
			this.SuspendLayout();
			//
			// ctlMainPanel
			//
			this.ctlMainPanel.Controls.Add(this.ctlListView);
			this.ctlMainPanel.Controls.Add(this.ctlLabelMain);
			this.ctlMainPanel.Controls.Add(this.ctlFilter);
			this.ctlMainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlMainPanel.Enabled = false;
			this.ctlMainPanel.Location = new System.Drawing.Point(0, 0);
			this.ctlMainPanel.Name = "ctlMainPanel";
			this.ctlMainPanel.Size = new System.Drawing.Size(480, 376);
			this.ctlMainPanel.TabIndex = 1;
			//
			// ctlListView
			//
			this.ctlListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						   this.cmpColName,
																						   this.cmpColPath});
			this.ctlListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlListView.HideSelection = false;
			this.ctlListView.LargeImageList = this.cmpImgListLV;
			this.ctlListView.Location = new System.Drawing.Point(0, 104);
			this.ctlListView.Name = "ctlListView";
			this.ctlListView.Size = new System.Drawing.Size(480, 272);
			this.ctlListView.SmallImageList = this.cmpImgListLV;
			this.ctlListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.ctlListView.TabIndex = 2;
			this.ctlListView.View = System.Windows.Forms.View.Details;
			this.ctlListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlListView_MouseUp);
      this.ctlListView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlListView_KeyUp);
			this.ctlListView.Leave += new System.EventHandler(this.ctlListView_Leave);
			this.ctlListView.Enter += new System.EventHandler(this.ctlListView_Enter);
			this.ctlListView.SelectedIndexChanged += new System.EventHandler(this.ctlListView_SelectedIndexChanged);
			//
			// cmpColName
			//
			this.cmpColName.Text = "File";
			this.cmpColName.Width = 80;
			//
			// cmpColPath
			//
			this.cmpColPath.Text = "Application Path";
			this.cmpColPath.Width = 160;
			//
			// cmpImgListLV
			//
			this.cmpImgListLV.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.cmpImgListLV.ImageSize = new System.Drawing.Size(16, 16);
			this.cmpImgListLV.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImgListLV.ImageStream")));
			this.cmpImgListLV.TransparentColor = System.Drawing.Color.Transparent;
			//
			// ctlLabelMain
			//
			this.ctlLabelMain.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLabelMain.Location = new System.Drawing.Point(0, 24);
			this.ctlLabelMain.Name = "ctlLabelMain";
			this.ctlLabelMain.Size = new System.Drawing.Size(480, 80);
			this.ctlLabelMain.TabIndex = 1;
			this.ctlLabelMain.Text = "The App Paths key is a registry key that helps an executable find its DLL files w" +
				"ithout changing the PATH environment variable. The App Paths key specifies wher" +
				"e the program\'s DLLs are located. Windows uses this to find the program and its" +
				" DLLs if their locations are not already in the system\'s path. Also, if the user" +
				" moves or renames your application\'s executable in Explorer, Windows automatica" +
				"lly updates the file\'s App Paths key.";
			this.ctlLabelMain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLabelMain.Visible = false;
			//
			// ctlFilter
			//
			this.ctlFilter.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlFilter.Location = new System.Drawing.Point(0, 0);
			this.ctlFilter.Name = "ctlFilter";
			this.ctlFilter.Size = new System.Drawing.Size(480, 24);
			this.ctlFilter.TabIndex = 3;
			this.ctlFilter.FilterChanged += new System.EventHandler(this.ctlFilter_FilterChanged);
			//
			// cmpContextMenu
			//
			this.cmpContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																							this.cmpCMNew,
																							this.cmpCMSep1,
																							this.cmpCMDel,
																							this.cmpCMSep2,
																							this.cmpCMRefresh});
			//
			// cmpCMNew
			//
			this.cmpCMNew.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMNew.Image")));
			this.cmpCMNew.Shortcut = System.Windows.Forms.Shortcut.Ins;
			this.cmpCMNew.Text = "&New Path";
			this.cmpCMNew.Click += new System.EventHandler(this.cmpCMNew_Click);
			//
			// cmpCMDel
			//
			this.cmpCMDel.Enabled = false;
			this.cmpCMDel.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDel.Image")));
			this.cmpCMDel.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.cmpCMDel.Text = "&Delete";
			this.cmpCMDel.Click += new System.EventHandler(this.cmpCMDel_Click);
			//
			// cmpCMRefresh
			//
			this.cmpCMRefresh.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMRefresh.Image")));
			this.cmpCMRefresh.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.cmpCMRefresh.Text = "&Refresh List";
			this.cmpCMRefresh.Click += new System.EventHandler(this.cmpCMRefresh_Click);
			//
			// CCAppPaths
			//
			this.Controls.Add(this.ctlMainPanel);
			this.Name = "CCAppPaths";
			this.Size = new System.Drawing.Size(480, 376);
			this.ctlMainPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		#region ICenterControl Members

		public void AssignMainForm (IMainForm m)
		{
			mainForm = m;
		}

		public void AssignProject (DataSet prj)
		{
			project = prj;
		}

		public void Attach ()
		{
			mainForm.MainMenu.Enter += new EventHandler(MainMenu_Enter);
			mainForm.MainMenu.Leave += new EventHandler(MainMenu_Leave);
			Utility.AddPropertiesItem (cmpContextMenu, mainForm);
			Utility.AttachEditMenu (mainForm, cmpContextMenu);
			// The grid belongs to the main form and is shared, so this handler must be removed in
			// Detach or it would keep firing for this control.
			ctlPropertyGrid = mainForm.PropertyGrid;
			ctlPropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
			// Runs last because LoadData writes to ctlPropertyGrid, which is only assigned just
			// above.
			LoadData ();
		}

		public void Detach ()
		{
			mainForm.MainMenu.Enter -= new EventHandler(MainMenu_Enter);
			mainForm.MainMenu.Leave -= new EventHandler(MainMenu_Leave);
			Utility.DelPropertiesItem (cmpContextMenu);
			Utility.DetachEditMenus (mainForm);
			// A new delegate instance still unsubscribes, since removal matches delegates by
			// target and method.
			ctlPropertyGrid.PropertyValueChanged -= new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
		}

		/// <summary>
		/// Detach comes before Attach so that handlers and menu items are not added twice.
		/// </summary>
		public void RefreshContents ()
		{
			Detach ();
			Attach ();
		}

		#endregion

		private void LoadData ()
		{
			// The rebuilt list has no selection yet, so the grid and Delete are reset to match.
			ctlPropertyGrid.SelectedObject = null;
			cmpCMDel.Enabled = false;
			// With no component chosen, the panel is disabled and the list emptied, since the
			// Registry queries need a component.
			if (ctlFilter.CmpCombo.SelectedIndex >= 0) {
				ctlMainPanel.Enabled = true;
				PopulateList ();
			} else {
				ctlMainPanel.Enabled = false;
				ctlListView.Items.Clear ();
			}
		}

		/// <summary>
		/// Rows are edited in place in the DataSet; this only flags the project as changed.
		/// </summary>
		private void SaveData ()
		{
			mainForm.ProjectChanged();
		}

		private void ctlPropertyGrid_PropertyValueChanged (object s, PropertyValueChangedEventArgs e)
		{
			// When FileName changes, the rows still hold the old name in their keys, so matching
			// uses OldValue instead of the list text.
			string path = ctlListView.SelectedItems[0].Text;
			if (e.ChangedItem.Label.Equals("Filename")) {
				path = e.OldValue.ToString();
			}
			bool changed = false;
			foreach (DataRow r in project.Tables["Registry"].Select("Root=2 AND Component_='" + ctlFilter.Component + "'")) {
				// The match ignores case: the path "app.exe" matches the key
				// "SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\App.exe".
				if (r["Key"].ToString().ToLower().Equals("software\\microsoft\\windows\\currentversion\\app paths\\" + path.ToLower())) {
					// A Path edit changes only the row named "Path"; the default row keeps its
					// "[dir]file" value.
					if (e.ChangedItem.Label.Equals("Path") && r["Name"] != null && r["Name"].ToString().Equals("Path")) {
						r["Value"] = e.ChangedItem.Value;
						changed = true;
					} else if (e.ChangedItem.Label.Equals("Filename")) {
						// The unnamed default row holds the full file path, rebuilt here as
						// "[Directory_]newname".
						if (r["Name"] == null || r["Name"].ToString().Length <= 0) {
							if (e.ChangedItem.Value != e.OldValue) {
								foreach (ListViewItem item in ctlListView.Items) {
									if (item.Text.ToLower().Equals(e.ChangedItem.Value.ToString().ToLower())) {
										Msg.Notify (this, Application.ProductName, "Cannot change name. An entry with that file name already exists.");
										// Rebuilds the grid object from the list text, so the grid
										// shows the old name again.
										PopulateGrid ();
										// Rows edited before the duplicate was found are kept, so
										// they are saved and the list is reloaded before
										// returning.
										if (changed) {
											SaveData ();
											LoadData ();
										}
										return;
									}
								}
								string v = null;
								// Assumes the component has a row in the Component table;
								// otherwise [0] throws.
								v = project.Tables["Component"].Select("Component='" + ctlFilter.Component + "'")[0]["Directory_"].ToString();
								// For example, Directory_ "INSTALLDIR" and the new name "b.exe"
								// give "[INSTALLDIR]b.exe".
								v = "[" + v + "]";
								r["Value"] = v + e.ChangedItem.Value.ToString();
								changed = true;
							}
						}
					}
					if (e.ChangedItem.Label.Equals("Filename")) {
						if ((object)e.ChangedItem != e.OldValue) {
							string k = r["Key"].ToString();
							// Replace changes every case-sensitive occurrence of the old name in
							// the key, so "...App Paths\a.exe" becomes "...App Paths\b.exe" when
							// a.exe is renamed to b.exe.
							k = k.Replace(path, e.ChangedItem.Value.ToString());
							r["Key"] = k;
							changed = true;
						}
					}
				}
			}
			// Without a row change, nothing is saved or reloaded, and the list and its selection
			// stay as they were.
			if (changed) {
				SaveData ();
				LoadData ();
			}
		}

    private void ctlListView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
        // Shift+F10 and the Apps key have no mouse position, so the menu opens at the list's
        // top-left corner.
        if ((e.Shift == true && e.KeyCode.Equals(Keys.F10)) ||(e.KeyCode.Equals(Keys.Apps))) {
            // The renderer is copied on every open so the menu is drawn like the main form's
            // command bars.
            cmpContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
            cmpContextMenu.Show(sender as Control, new Point(0, 0));
        }     
    }


		private void ctlListView_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right) {
				cmpContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpContextMenu.Show (sender as Control, new Point(e.X, e.Y));
			}
		}

    private void cmpCMRefresh_Click (object sender, System.EventArgs e) {
      this.PopulateList();
    }

    /// <summary>
    /// Column 0 gives the file name and column 1 the path; the user's edits come back through
    /// ctlPropertyGrid_PropertyValueChanged.
    /// </summary>
    private void PopulateGrid () {
      ctlPropertyGrid.SelectedObject = null;
      // The grid edits one entry, so it stays empty for multi-selection.
      if ( (ctlListView.SelectedItems != null) && (ctlListView.SelectedItems.Count > 0) && (ctlListView.SelectedItems.Count == 1) ) {
        ObjAppPath e = new ObjAppPath ();
        e.FileName = ctlListView.SelectedItems[0].Text;
        e.Path = ctlListView.SelectedItems[0].SubItems[1].Text;
        ctlPropertyGrid.SelectedObject = e;
      }
    }

		/// <summary>
		/// Delete is enabled for any selection, but the grid is filled and SelectedPath set only
		/// for exactly one item.
		/// </summary>
		private void ctlListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ctlPropertyGrid.SelectedObject = null;
			cmpCMDel.Enabled = false;
			SelectedPath = null;
			if ( (ctlListView.SelectedItems != null) && (ctlListView.SelectedItems.Count > 0) ) {
				if (ctlListView.SelectedItems.Count == 1) {
					SelectedPath = ctlListView.SelectedItems[0].Text;
				}
				cmpCMDel.Enabled = true;
				PopulateGrid ();
			}
		}

		private void cmpCMNew_Click(object sender, System.EventArgs e)
		{
			DataRow[] rs = project.Tables["File"].Select("Component_='" + ctlFilter.Component + "'");
			if (rs != null) {
				// Each file gets one entry at most, so once the list is as long as the file list,
				// no file is left to add.
				if (rs.Length <= ctlListView.Items.Count) {
					Msg.Notify (this, Application.ProductName, "You've added an app path for each of this component's files. You cannot add a new app path.");
					return;
				}
			} else {
				Msg.Notify (this, Application.ProductName, "This component does not contain any files.");
				return;
			}
			bool add = true;
			// Only the first file without an entry is added per click; the break stops after one.
			foreach (DataRow r in rs) {
				// Listed names are compared with the result of Utility.GetSimpleFilename on the
				// File row's FileName, ignoring case.
				string path = Utility.GetSimpleFilename(r["FileName"].ToString());
				add = true;
				foreach (ListViewItem item in ctlListView.Items) {
					if (item.Text.ToLower().Equals(path.ToLower()))
						add = false;
				}
				if (add) {
					string v = null;
					// As in the rename handler, [0] assumes the component has a row in the
					// Component table.
					v = project.Tables["Component"].Select("Component='" + ctlFilter.Component + "'")[0]["Directory_"].ToString();
					v = "[" + v + "]";
					// Writes the pair the list reads back: the default value "[dir]file" and
					// "Path" set to "[dir]".
					Utility.NewRegEntry(2, @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\" + path, null, v + path, ctlFilter.Component);
					// The default row is written first, then the Path row; both use the same key
					// and component, so PopulateList pairs them.
					Utility.NewRegEntry(2, @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\" + path, "Path", (object)v, ctlFilter.Component);
					SaveData ();
					LoadData ();
					break;
				}
			}
		}

		private void PopulateList ()
		{
			// The list is rebuilt from the rows on every call, so any edit to the DataSet shows up
			// only after this runs.
			ctlListView.Items.Clear ();
			ctlPropertyGrid.SelectedObject = null;
			cmpCMDel.Enabled = false;
			foreach (DataRow r in project.Tables["Registry"].Select("Root=2 AND Component_='" + ctlFilter.Component + "'")) {
				if (r["Key"].ToString().ToLower().StartsWith("software\\microsoft\\windows\\currentversion\\app paths\\")) {
					// 52 is the length of "SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\"
					// including its trailing backslash (9+10+8+15+10), so what remains is the file
					// name that heads the entry.
					string name = r["Key"].ToString().Remove(0, 52);
					bool addToList = false;
					// Each file has two rows under the same key, the unnamed default and "Path",
					// so a name is listed once; addToList is set when the name is already listed
					// and then means skip.
					foreach (ListViewItem item in ctlListView.Items) {
						if (item.Text.ToLower().Equals(name.ToLower())) {
							addToList = true;
						}
					}
					if (!addToList) {
						string value = null;
						// If no "Path" row exists, value stays null and the path column is blank;
						// with several rows, the last one wins.
						foreach (DataRow rr in project.Tables["Registry"].Select("Root=2 AND Key='" + r["Key"].ToString().Replace("'", "''") + "' AND Name='Path' AND Component_='" + ctlFilter.Component + "'")) {
							value = rr["Value"].ToString();
						}
						string[] sa = new string[] {
							name, value
						};
						// Every entry uses image 0 of cmpImgListLV.
						ListViewItem lvi = new ListViewItem (sa, 0);
						ctlListView.Items.Add(lvi);
						// Reselects the entry chosen before the reload, matched by its name.
						if ((SelectedPath != null) && (SelectedPath.Length > 0) && SelectedPath.Equals(lvi.Text)) {
							lvi.Selected = true;
						}				
					}
				}
			}
		}

		private void ctlFilter_FilterChanged(object sender, System.EventArgs e)
		{
			// A different component means different Registry rows, so the list is reloaded.
			LoadData ();
		}

		private void cmpCMDel_Click(object sender, System.EventArgs e)
		{
			// SelectedItems[0] is read below, so this only acts while an item is selected.
			if (cmpCMDel.Enabled) {
				foreach (DataRow r in project.Tables["Registry"].Select("Root=2 AND Component_='" + ctlFilter.Component + "'")) {
					// Only the first selected item's rows are removed, even when several are
					// selected.
					if (r["Key"].ToString().ToLower().Equals("software\\microsoft\\windows\\currentversion\\app paths\\" + ctlListView.SelectedItems[0].Text.ToLower())) {
						// Delete only marks the row; Select skips deleted rows by default, so the
						// reload below no longer lists the entry.
						r.Delete ();
					}
				}
				SaveData ();
				// Saving comes before reloading, so the project is flagged as changed even though
				// the list is rebuilt right away.
				LoadData ();
			}
		}

    private void ctlListView_Enter(object sender, System.EventArgs e) {

    }

    private void ctlListView_Leave(object sender, System.EventArgs e) {

    }

    private void MainMenu_Enter(object sender, System.EventArgs e) {

    }

    private void MainMenu_Leave(object sender, System.EventArgs e) {

    }
	}
}
