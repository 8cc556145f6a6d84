/*
 * Edits the upgraded packages of a setup project DataSet, where each list entry is a row of the
 * UpgradedImages table joined through its Family column to a row of ImageFamilies. The host calls
 * AssignMainForm and AssignProject, then Attach, which hooks the shared property grid and menus
 * and loads the list; Detach unhooks them again. Selecting one item builds an ObjPCPUpd from both
 * rows for the grid, and grid edits are written back to those rows before the project is flagged
 * as changed and the list is rebuilt. Adding goes through a file dialog, while renames and
 * deletions are handed to CCPCPOrig.
 */
namespace Cylerio.ObleNix.UI
{
	using System;
	using System.Data;
	using System.IO;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using NETXP.Library;
	using Utility = Cylerio.ObleNix.Library.Utility;
	using NETXP.Controls;
	using NETXP.Controls.Bars;
	using NETXP.Controls.TaskPane;
	using NETXP.Controls.Docking;
	using Cylerio.ObleNix.Plugins;
	using Cylerio.ObleNix.Library;

	public class CCPCPUpd : System.Windows.Forms.UserControl, Cylerio.ObleNix.Library.ICenterControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel ctlMainPanel;
		private System.Windows.Forms.Label ctlLabelMain;
		private System.Windows.Forms.ListView ctlListView;
		private System.Windows.Forms.ImageList cmpImgListLV;
		private System.Windows.Forms.PropertyGrid ctlPropertyGrid;
		private NETXP.Controls.Bars.CommandContextMenu cmpContextMenu;
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSep1;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMDel;
		private System.Windows.Forms.OpenFileDialog cmpOpenMSI;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMNew;
		
		private Cylerio.ObleNix.Plugins.IMainForm mainForm = null;
		private DataSet project = null;
		/// <summary>
		/// Holds the DataRow of the single selected item, or of a newly added row, so that
		/// PopulateList can select the same row again after rebuilding the list.
		/// </summary>
		private object SelectedRow;

		public CCPCPUpd()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{ 
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCPCPUpd));
			this.ctlMainPanel = new System.Windows.Forms.Panel();
			this.ctlListView = new System.Windows.Forms.ListView();
			this.cmpImgListLV = new System.Windows.Forms.ImageList(this.components);
			this.ctlLabelMain = new System.Windows.Forms.Label();
			this.cmpContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpCMNew = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSep1 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMDel = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpOpenMSI = new System.Windows.Forms.OpenFileDialog();
			this.ctlMainPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlMainPanel
			// 
			this.ctlMainPanel.Controls.Add(this.ctlListView);
			this.ctlMainPanel.Controls.Add(this.ctlLabelMain);
			this.ctlMainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlMainPanel.Enabled = false;
			this.ctlMainPanel.Location = new System.Drawing.Point(0, 0);
			this.ctlMainPanel.Name = "ctlMainPanel";
			this.ctlMainPanel.Size = new System.Drawing.Size(480, 376);
			this.ctlMainPanel.TabIndex = 1;
			// 
			// ctlListView
			// 
			this.ctlListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlListView.HideSelection = false;
			this.ctlListView.LargeImageList = this.cmpImgListLV;
			this.ctlListView.Location = new System.Drawing.Point(0, 64);
			this.ctlListView.Name = "ctlListView";
			this.ctlListView.Size = new System.Drawing.Size(480, 312);
			this.ctlListView.SmallImageList = this.cmpImgListLV;
			this.ctlListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.ctlListView.TabIndex = 2;
			this.ctlListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlListView_MouseUp);
			this.ctlListView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlListView_KeyUp);
			this.ctlListView.Leave += new System.EventHandler(this.ctlListView_Leave);
			this.ctlListView.Enter += new System.EventHandler(this.ctlListView_Enter);
			this.ctlListView.SelectedIndexChanged += new System.EventHandler(this.ctlListView_SelectedIndexChanged);
			// 
			// cmpImgListLV
			// 
			this.cmpImgListLV.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.cmpImgListLV.ImageSize = new System.Drawing.Size(32, 32);
			this.cmpImgListLV.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImgListLV.ImageStream")));
			this.cmpImgListLV.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ctlLabelMain
			// 
			this.ctlLabelMain.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLabelMain.Location = new System.Drawing.Point(0, 0);
			this.ctlLabelMain.Name = "ctlLabelMain";
			this.ctlLabelMain.Size = new System.Drawing.Size(480, 64);
			this.ctlLabelMain.TabIndex = 1;
			this.ctlLabelMain.Text = "This section allows you to specify upgraded packages. Right-click the list below " +
				"to add a new package. Select a package from the list to delete it or to modify i" +
				"ts properties.";
			this.ctlLabelMain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLabelMain.Visible = false;
			// 
			// cmpContextMenu
			// 
			this.cmpContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																							this.cmpCMNew,
																							this.cmpCMSep1,
																							this.cmpCMDel});
			// 
			// cmpCMNew
			// 
			this.cmpCMNew.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMNew.Image")));
			this.cmpCMNew.Shortcut = System.Windows.Forms.Shortcut.Ins;
			this.cmpCMNew.Text = "&Add Package...";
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
			// cmpOpenMSI
			// 
			this.cmpOpenMSI.DefaultExt = "MSI";
			this.cmpOpenMSI.Filter = "MSI Databases|*.msi|All Files|*.*";
			this.cmpOpenMSI.RestoreDirectory = true;
			this.cmpOpenMSI.Title = "Choose Original MSI File";
			// 
			// CCPCPUpd
			// 
			this.Controls.Add(this.ctlMainPanel);
			this.Name = "CCPCPUpd";
			this.Size = new System.Drawing.Size(480, 376);
			this.ctlMainPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		//
		// ICenterControl Interface
		//

		/// <summary>
		/// Notifies about the availability of the main for handle.
		/// </summary>
		/// <param name="m">Assigned IMainForm interface object</param>
		public void AssignMainForm(IMainForm m)
		{
			mainForm = m;
		}
	
		/// <summary>
		/// Notifies about the availability of the setup project.
		/// </summary>
		public void AssignProject(System.Data.DataSet prj)
		{
			project = prj;
		}

		/// <summary>
		/// Attaches the current control.
		/// </summary>
		public void Attach()
		{
			// Must follow AssignMainForm and AssignProject, since mainForm and project are used
			// here and in LoadData without null checks.
			mainForm.MainMenu.Enter += new EventHandler(MainMenu_Enter);
			mainForm.MainMenu.Leave += new EventHandler(MainMenu_Leave);

			Utility.AddPropertiesItem(cmpContextMenu, mainForm);
			Utility.AttachEditMenu(mainForm, cmpContextMenu);
			// The grid belongs to the main form and is shared, so each Attach needs a matching
			// Detach; calling Attach twice would subscribe the handler twice and apply each edit
			// twice.
			ctlPropertyGrid = mainForm.PropertyGrid;
			ctlPropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
			LoadData();
		}
	
		/// <summary>
		/// Detaches the currect control.
		/// </summary>
		public void Detach()
		{
			// Removing a freshly created delegate works because delegates compare equal when their
			// target and method match.
			mainForm.MainMenu.Enter -= new EventHandler(MainMenu_Enter);
			mainForm.MainMenu.Leave -= new EventHandler(MainMenu_Leave);

			Utility.DelPropertiesItem(cmpContextMenu);
			Utility.DetachEditMenus(mainForm);
			ctlPropertyGrid.PropertyValueChanged -= new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
		}
	
		public void RefreshContents()
		{
			// Running the full cycle also reloads the list through LoadData.
			Detach();
			Attach();
		}

		//
		// Public Methods and Event Handlers
		//

		/// <summary>
		/// Loads the necessary form data.
		/// </summary>
		private void LoadData()
		{
			// Clears the grid and disables Delete before the list is rebuilt, and enables the
			// panel, which the designer creates disabled.
			ctlPropertyGrid.SelectedObject = null;
			cmpCMDel.Enabled = false;
			ctlMainPanel.Enabled = true;
			PopulateList();
		}

		/// <summary>
		/// Saves the necessary form data.
		/// </summary>
		private void SaveData()
		{
			mainForm.ProjectChanged();
		}

		/// <summary>
		/// Customizes saving a job task after a value in the grid has changed.  Notifies the rest of
		/// the interface that the project has changed.
		/// </summary>
		private void ctlPropertyGrid_PropertyValueChanged(object s,PropertyValueChangedEventArgs e)
		{
			ObjPCPUpd package = (ObjPCPUpd)ctlPropertyGrid.SelectedObject;
			// Assumes exactly one selected item, which holds because PopulateGrid only sets a grid
			// object for a single selection.
			DataRow dr = (DataRow)ctlListView.SelectedItems[0].Tag;

			// A new name is checked against every Upgraded value; on a clash the grid is rebuilt
			// from the unchanged row, which discards the edit.
			if (e.ChangedItem.Label.Equals("Name"))
			{
				foreach (DataRow row in project.Tables["UpgradedImages"].Rows)
				{
					if (row["Upgraded"].ToString().Equals(e.ChangedItem.Value.ToString()))
					{
						Msg.Notify(this, Application.ProductName, "Another package already exists with this name.");
						PopulateGrid();
						return;
					}
				}

				// The rename returns early, so none of the other fields below are written on a
				// name change.
				CCPCPOrig.UpdateUpgraded(project, e.OldValue.ToString(), e.ChangedItem.Value.ToString());
				SaveData();
				LoadData();
				return;
			}

			// Single quotes are doubled for the filter expression, so the family a'b becomes
			// Family='a''b'; indexing [0] throws when no family row matches.
			DataRow cdRow = project.Tables["ImageFamilies"].Select("Family='" + dr["Family"].ToString().Replace("'", "''") + "'")[0];

			dr["MsiPath"] = package.MsiPath;
			// Joins the paths with semicolons, so {"x","y"} becomes "x;y"; a null or empty array
			// stores null instead of an empty string.
			string paths = "";
			if (package.SymbolPaths != null)
			{
				foreach (string path in package.SymbolPaths)
				{
					if (paths.Length > 0)
						paths += ";";
					paths += path;
				}
			}
			dr["SymbolPaths"] = (paths.Length > 0) ? paths : null;
			cdRow["DiskPrompt"] = package.DiskPrompt;
			cdRow["VolumeLabel"] = package.VolumeLabel;
			// Zero means unset and is stored as DBNull; PopulateGrid then parses an empty string,
			// which throws, so the property keeps the value ObjPCPUpd gives it.
			if (package.FileSequenceStart == 0)
				cdRow["FileSequenceStart"] = DBNull.Value;
			else
				cdRow["FileSequenceStart"] = package.FileSequenceStart;
			if (package.MediaDiskId == 0)
				cdRow["MediaDiskId"] = DBNull.Value;
			else
				cdRow["MediaDiskId"] = package.MediaDiskId;
			cdRow["MediaSrcPropName"] = package.MediaSourceProperty;
			dr["PatchMsiPath"] = package.PatchMsiPath;
			SaveData();
			LoadData();
		}

		/// <summary>
		/// Displays the context menu in response to the application key or shift+F10.
		/// </summary>
		private void ctlListView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Shift+F10 or the Apps key opens the menu at the list's top-left corner, because
			// there is no mouse position to use.
			if ((e.Shift == true && e.KeyCode.Equals(Keys.F10)) || e.KeyCode.Equals(Keys.Apps))
			{
				// The renderer is copied on every show so the menu matches the main form's command
				// bars.
				cmpContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpContextMenu.Show(sender as Control, new Point(0, 0));
			}
		}

		/// <summary>
		/// Displays the context menu for the list view.
		/// </summary>
		private void ctlListView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				cmpContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpContextMenu.Show(sender as Control, new Point(e.X, e.Y));
			}
		}

		/// <summary>
		/// Updates the property grid to match the currently selected list item.
		/// </summary>
		private void PopulateGrid()
		{
			ctlPropertyGrid.SelectedObject = null;
			// With several items selected the grid stays empty, though Delete stays enabled from
			// the selection handler.
			if (ctlListView.SelectedItems!=null && ctlListView.SelectedItems.Count>0 && ctlListView.SelectedItems.Count==1)
			{
				ObjPCPUpd p = new ObjPCPUpd();
				DataRow dr = (DataRow)ctlListView.SelectedItems[0].Tag;
				DataRow cdRow = project.Tables["ImageFamilies"].Select("Family='" + dr["Family"].ToString().Replace("'", "''") + "'")[0];

				p.MsiPath = dr["MsiPath"].ToString();
				p.Name = dr["Upgraded"].ToString();
				// Each read is wrapped on its own, so a missing column or an unparsable value
				// leaves only that property unset instead of dropping the whole grid object.
				try
				{
					p.VolumeLabel = cdRow["VolumeLabel"].ToString();
				}
				catch (Exception)
				{
				}
				try
				{
					p.DiskPrompt = cdRow["DiskPrompt"].ToString();
				}
				catch (Exception)
				{
				}
				try
				{
					p.FileSequenceStart = int.Parse(cdRow["FileSequenceStart"].ToString());
				}
				catch (Exception)
				{
				}
				try
				{
					p.MediaDiskId = int.Parse(cdRow["MediaDiskId"].ToString());
				}
				catch (Exception)
				{
				}
				try
				{
					p.MediaSourceProperty = cdRow["MediaSrcPropName"].ToString();
				}
				catch (Exception)
				{
				}
				try
				{
					p.PatchMsiPath = dr["PatchMsiPath"].ToString();
				}
				catch (Exception)
				{
				}
				try
				{
					string sym = dr["SymbolPaths"].ToString();
					string[] symbol = sym.Split(new char[] { ';' });
					// Splitting an empty string yields one empty element, which maps to null, so a
					// blank column shows as no symbol paths.
					p.SymbolPaths = (symbol.Length <= 0 || (symbol.Length == 1 && (symbol[0] == null || symbol[0].Length <= 0))) ? null : symbol;
				}
				catch (Exception)
				{
				}
				ctlPropertyGrid.SelectedObject = p;
			}
		}

		/// <summary>
		/// Handles changes to the list view.  Checks to save any properties used.
		/// </summary>
		private void ctlListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ctlPropertyGrid.SelectedObject = null;
			cmpCMDel.Enabled = false;

			SelectedRow = null;
			// Delete is enabled for any non-empty selection, but SelectedRow is kept only when
			// exactly one item is selected.
			if (ctlListView.SelectedItems != null && ctlListView.SelectedItems.Count > 0)
			{
				if (ctlListView.SelectedItems.Count == 1)
				{
					SelectedRow = ctlListView.SelectedItems[0].Tag;
				}
				cmpCMDel.Enabled = true;
				PopulateGrid();
			} 
		}

		/// <summary>
		/// Handles adding new upgraded image package to the list.
		/// </summary>
		private void cmpCMNew_Click(object sender, System.EventArgs e)
		{
			// Overwrites the designer title on each use of the dialog.
			cmpOpenMSI.Title = "Choose Updated MSI File";
			if (cmpOpenMSI.ShowDialog(this) == DialogResult.OK)
			{
				string origMsi = cmpOpenMSI.FileName;
				// Both generated names come from the project, and the family name links the new
				// UpgradedImages row to its new ImageFamilies row; SaveData and LoadData below
				// also run when the dialog is cancelled.
				String upname = Utility.CreateUpgradedImage(project);
				String fname = Utility.CreateFamily(project);
				SelectedRow = project.Tables["UpgradedImages"].Rows.Add(new object[] {upname, origMsi, null, null, fname});
				project.Tables["ImageFamilies"].Rows.Add(new object[] {fname, null, null, null, null, null});
			}
			SaveData();
			LoadData();
		}

		/// <summary>
		/// Populates entries in the list view from the project data.
		/// </summary>
		private void PopulateList()
		{
			ctlListView.Items.Clear();
			ctlPropertyGrid.SelectedObject = null;
			cmpCMDel.Enabled = false;

			ListViewItem listItem;
			foreach (DataRow row in project.Tables["UpgradedImages"].Rows)
			{
				listItem = new ListViewItem(row["Upgraded"].ToString(), 0);
				listItem.Tag = row;
				ctlListView.Items.Add(listItem);
				// This is a reference comparison, which matches as long as the rows are the same
				// objects and the table has not been reloaded.
				if (SelectedRow == listItem.Tag)
				{
					listItem.Selected = true;
				}
			}
			if (ctlListView.SelectedItems != null && ctlListView.SelectedItems.Count>0)
			{
				// Scrolls to the first selected item so a reselected or newly added package is in
				// view.
				ctlListView.SelectedItems[0].EnsureVisible();
			}
		}

		/// <summary>
		/// Handles removing entries from the project.
		/// </summary>
		private void cmpCMDel_Click(object sender, System.EventArgs e)
		{
			// Returns before asking for confirmation when nothing is selected.
			if (cmpCMDel.Enabled == false || Msg.AskIsYes(this, Application.ProductName, "Are you sure you want to delete the selected package(s)?") != true)
			{
				return;
			}

			// Each row is deleted by its Upgraded name, and a failure on one item is swallowed so
			// the rest are still deleted.
			foreach (ListViewItem item in ctlListView.SelectedItems)
			{
				try
				{
					DataRow dr = (DataRow)item.Tag;
					CCPCPOrig.DeleteUpgraded(project, dr["Upgraded"].ToString());
				}
				catch (Exception)
				{
				}
			}
			SaveData();
			LoadData();
		}

		private void ctlListView_Enter(object sender, System.EventArgs e)
		{
		}

		private void ctlListView_Leave(object sender, System.EventArgs e)
		{
		}

		private void MainMenu_Enter(object sender, System.EventArgs e)
		{
		}

		private void MainMenu_Leave(object sender, System.EventArgs e)
		{
		}
	}
}
