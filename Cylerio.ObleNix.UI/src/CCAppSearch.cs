/*
 * Lists the project's application searches in a list view and edits them through the host's
 * property grid, a wizard, or predefined templates. One search is stored as rows in several
 * DataSet tables that share its name: AppSearch, CompLocator, RegLocator, IniLocator, DrLocator
 * and Signature. PopulateSearch gathers those rows into an ObjAppSearch. Each edit is written back
 * by calling DelSearch with the old name, then AddSearch with the new object, then SaveData and
 * LoadData. AssignMainForm and AssignProject must run before Attach, which hooks the host's menu
 * and property grid and loads the list. Detach removes those hooks.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Security.Cryptography;

using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;
using NETXP.Controls.Bars;
using NETXP.Controls.Docking;
using NETXP.Library;
using Utility = Cylerio.ObleNix.Library.Utility;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Center control that lists and edits the application searches of the project.
	/// </summary>
	public class CCAppSearch : System.Windows.Forms.UserControl, ICenterControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel ctlMainPanel;
		private System.Windows.Forms.Label ctlLabelMain;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMDelete;
		private System.Windows.Forms.PropertyGrid ctlPropertyGrid;
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSepA;
		private System.Windows.Forms.ListView ctlListView;
		private System.Windows.Forms.ColumnHeader cmpColProperty;
		private System.Windows.Forms.ColumnHeader cmpColSearch;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMNewsearch;
		private NETXP.Controls.Bars.CommandContextMenu cmpContextMenu;
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSepB;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMConfigure;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMAddpredef;

		/// <summary>
		/// Host form, set by AssignMainForm; it supplies the main menu, the shared property grid,
		/// the command bar renderer and the ProjectChanged notification.
		/// </summary>
		private IMainForm mainForm;
		/// <summary>
		/// Dataset holding the search tables; it is read and changed in place and must be assigned
		/// before Attach runs LoadData.
		/// </summary>
		private DataSet project;
		private System.Windows.Forms.ImageList cmpImgListLV;
		/// <summary>
		/// Row to reselect after a reload: either the DataRow of the single selected item or the
		/// AppSearch row just added by AddSearch. PopulateList matches it by reference against each
		/// item's Tag.
		/// </summary>
		private object SelectedRow = null;

		public CCAppSearch()
		{
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCAppSearch));
			this.ctlMainPanel = new System.Windows.Forms.Panel();
			this.ctlListView = new System.Windows.Forms.ListView();
			this.cmpColSearch = new System.Windows.Forms.ColumnHeader();
			this.cmpColProperty = new System.Windows.Forms.ColumnHeader();
			this.cmpImgListLV = new System.Windows.Forms.ImageList(this.components);
			this.ctlLabelMain = new System.Windows.Forms.Label();
			this.cmpContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpCMNewsearch = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMAddpredef = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSepA = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMConfigure = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSepB = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMDelete = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.ctlMainPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlMainPanel
			// 
			this.ctlMainPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.ctlListView,
																					   this.ctlLabelMain});
			this.ctlMainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlMainPanel.Location = new System.Drawing.Point(0, 0);
			this.ctlMainPanel.Name = "ctlMainPanel";
			this.ctlMainPanel.Size = new System.Drawing.Size(480, 376);
			this.ctlMainPanel.TabIndex = 1;
			// 
			// ctlListView
			// 
			this.ctlListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						  this.cmpColSearch,
																						  this.cmpColProperty});
			this.ctlListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.ctlListView.HideSelection = false;
			this.ctlListView.LargeImageList = this.cmpImgListLV;
			this.ctlListView.Location = new System.Drawing.Point(0, 96);
			this.ctlListView.MultiSelect = false;
			this.ctlListView.Name = "ctlListView";
			this.ctlListView.Size = new System.Drawing.Size(480, 280);
			this.ctlListView.SmallImageList = this.cmpImgListLV;
			this.ctlListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.ctlListView.TabIndex = 2;
			this.ctlListView.View = System.Windows.Forms.View.Details;
			this.ctlListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlListView_MouseUp);
			this.ctlListView.SelectedIndexChanged += new System.EventHandler(this.ctlListView_SelectedIndexChanged);
			this.ctlListView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlListView_KeyUp);
			this.ctlListView.Leave += new System.EventHandler(this.ctlListView_Leave);
			this.ctlListView.Enter += new System.EventHandler(this.ctlListView_Enter);
			// 
			// cmpColSearch
			// 
			this.cmpColSearch.Text = "Search Name";
			this.cmpColSearch.Width = 150;
			// 
			// cmpColProperty
			// 
			this.cmpColProperty.Text = "Property";
			this.cmpColProperty.Width = 120;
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
			this.ctlLabelMain.Location = new System.Drawing.Point(0, 0);
			this.ctlLabelMain.Name = "ctlLabelMain";
			this.ctlLabelMain.Size = new System.Drawing.Size(480, 96);
			this.ctlLabelMain.TabIndex = 1;
			this.ctlLabelMain.Text = "Below is a list of the component, file, registry, or INI searches to be conducted" +
				" on the user\'s machine through the AppSearch action. For each search, a public p" +
				"roperty is associated. After the search runs, the property is set to the path, " +
				"registry value, or INI value that was found. Right-click the list to create a ne" +
				"w search using the Application Search Wizard or to delete a search. Select a sea" +
				"rch in the list to view or modify its properties.";
			this.ctlLabelMain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLabelMain.Visible = false;
			// 
			// cmpContextMenu
			// 
			this.cmpContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																							this.cmpCMNewsearch,
																							this.cmpCMAddpredef,
																							this.cmpCMSepA,
																							this.cmpCMConfigure,
																							this.cmpCMSepB,
																							this.cmpCMDelete});
			// 
			// cmpCMNewsearch
			// 
			this.cmpCMNewsearch.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMNewsearch.Image")));
			this.cmpCMNewsearch.Shortcut = System.Windows.Forms.Shortcut.Ins;
			this.cmpCMNewsearch.Text = "New &Search...";
			this.cmpCMNewsearch.Click += new System.EventHandler(this.cmpCMNewsearch_Click);
			// 
			// cmpCMAddpredef
			// 
			this.cmpCMAddpredef.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMAddpredef.Image")));
			this.cmpCMAddpredef.Text = "Add &Predefined Search...";
			this.cmpCMAddpredef.Click += new System.EventHandler(this.cmpCMAddpredef_Click);
			// 
			// cmpCMConfigure
			// 
			this.cmpCMConfigure.Enabled = false;
			this.cmpCMConfigure.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMConfigure.Image")));
			this.cmpCMConfigure.Text = "&Configure...";
			this.cmpCMConfigure.Click += new System.EventHandler(this.cmpCMConfigure_Click);
			// 
			// cmpCMDelete
			// 
			this.cmpCMDelete.Enabled = false;
			this.cmpCMDelete.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDelete.Image")));
			this.cmpCMDelete.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.cmpCMDelete.Text = "&Delete";
			this.cmpCMDelete.Click += new System.EventHandler(this.cmpCMDelete_Click);
			// 
			// CCAppSearch
			// 
			this.Controls.Add(this.ctlMainPanel);
			this.Name = "CCAppSearch";
			this.Size = new System.Drawing.Size(480, 376);
			this.ctlMainPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region ICenterControl Members

		public void AssignMainForm(IMainForm m)
		{
			mainForm = m;
		}

		public void AssignProject(DataSet prj)
		{
			project = prj;
		}

		/// <summary>
		/// Requires mainForm and project to be set. The grid belongs to the main form, so its
		/// handler is added here and removed in Detach to avoid reacting to other controls' edits.
		/// </summary>
		public void Attach()
		{
			mainForm.MainMenu.Enter += new System.EventHandler(this.MainMenu_Enter);
			mainForm.MainMenu.Leave += new System.EventHandler(this.MainMenu_Leave);
			
			Utility.AddPropertiesItem(cmpContextMenu, mainForm);

			Utility.AttachEditMenu(mainForm, cmpContextMenu);

			ctlPropertyGrid = mainForm.PropertyGrid;
			ctlPropertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.ctlPropertyGrid_PropertyValueChanged);				
			LoadData();
		}

		public void Detach()
		{
			mainForm.MainMenu.Enter -= new System.EventHandler(this.MainMenu_Enter);
			mainForm.MainMenu.Leave -= new System.EventHandler(this.MainMenu_Leave);
			
			Utility.DelPropertiesItem(cmpContextMenu);
			
			Utility.DetachEditMenus(mainForm);
			
			// Removing with a fresh delegate works because delegate equality compares the target
			// and method, not the instance.
			ctlPropertyGrid.PropertyValueChanged -= new System.Windows.Forms.PropertyValueChangedEventHandler(this.ctlPropertyGrid_PropertyValueChanged);
		}

		public void RefreshContents()
		{
			// Detaching first keeps handlers and context menu items from being added twice; Attach
			// then reloads the list.
			Detach();
			Attach();
		}
		#endregion

		/// <summary>
		/// Doubles single quotes so a name can sit inside a quoted DataTable.Select literal, e.g.
		/// it's becomes it''s; null is returned unchanged.
		/// </summary>
		private static string EscapeFilterValue(string value)
		{
			return value == null ? value : value.Replace("'", "''");
		}

		/// <summary>
		/// The rebuilt list starts with no selection, so the grid is cleared and the
		/// selection-dependent commands are disabled before repopulating.
		/// </summary>
		private void LoadData()
		{
			ctlPropertyGrid.SelectedObject = null;
			cmpCMDelete.Enabled = false;
			cmpCMConfigure.Enabled = false;
			PopulateList();
		}

		/// <summary>
		/// Column 0 shows Signature_ (the search name) and column 1 shows Property. The row itself
		/// is kept in Tag so the previous selection can be restored.
		/// </summary>
		private void PopulateList()
		{
			ctlListView.Items.Clear();

			ListViewItem li;
			foreach (DataRow dr in project.Tables["AppSearch"].Rows) 
			{
				string[] li_data = {dr["Signature_"].ToString(), dr["Property"].ToString()};
				li = new ListViewItem(li_data, 0);
				li.Tag = dr;
				ctlListView.Items.Add(li);

				if (li.Tag == SelectedRow)
				{
					li.Selected = true;
				}
			}
		}

		/// <summary>
		/// Only notifies the host that the project changed; nothing is written here.
		/// </summary>
		private void SaveData()
		{
			mainForm.ProjectChanged();
		}

		private void ctlListView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{						
			// Shift+F10 or the Apps key opens the context menu at the list's top-left corner,
			// using the same renderer as the host's command bars.
			if ((e.Shift && e.KeyCode.Equals(Keys.F10)) || e.KeyCode.Equals(Keys.Apps))
			{
				cmpContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpContextMenu.Show(sender as Control, new Point(0, 0));
			}
		}

		private void ctlListView_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				cmpContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpContextMenu.Show(sender as Control, new Point(e.X, e.Y));
			}
		}

		private void cmpCMDelete_Click(object sender, System.EventArgs e)
		{
			// The item is enabled only while something is selected, so an invocation with nothing
			// selected does nothing.
			if (!(cmpCMDelete.Enabled))
				return;

			// MultiSelect is off, so this runs at most once; the item text is the search name from
			// the first column.
			foreach (ListViewItem sItem in ctlListView.SelectedItems)
			{
				DelSearch(sItem.Text);
			}

			SaveData();
			LoadData();
		}

		/// <summary>
		/// Removes every row belonging to one search from all six tables. Each table has its own
		/// try block, so a missing table (a null lookup) or a failed filter does not stop the rest.
		/// </summary>
		private void DelSearch(string keySig)
		{
			keySig = EscapeFilterValue(keySig);

			try
			{
				foreach (DataRow row in project.Tables["AppSearch"].Select("Signature_='" + keySig + "'"))
				{
					row.Delete();
				}
			}
			catch(Exception)
			{
			}

			try
			{
				// The Signature table keys on a column named Signature, unlike the other tables'
				// Signature_.
				foreach (DataRow row in project.Tables["Signature"].Select("Signature='" + keySig + "'"))
				{
					row.Delete();				
				}
			}
			catch(Exception)
			{
			}
			
			try
			{
				foreach (DataRow row in project.Tables["CompLocator"].Select("Signature_='" + keySig + "'"))
				{
					row.Delete();
				}
			}
			catch(Exception)
			{
			}
			
			try
			{
				foreach (DataRow row in project.Tables["RegLocator"].Select("Signature_='" + keySig + "'"))
				{
					row.Delete();
				}
			}
			catch(Exception)
			{
			}
			
			try
			{
				foreach (DataRow row in project.Tables["IniLocator"].Select("Signature_='" + keySig + "'"))
				{
					row.Delete();
				}
			}
			catch(Exception)
			{
			}
			
			try
			{
				foreach (DataRow row in project.Tables["DrLocator"].Select("Signature_='" + keySig + "'"))
				{
					row.Delete();
				}
			}
			catch(Exception)
			{
			}
			
			try
			{
				// AcceptChanges makes the deletions final, so PopulateList and later Selects never
				// read a deleted row, which would throw. It also accepts any other pending changes
				// in these tables.
				project.Tables["Signature"].AcceptChanges();
			}
			catch(Exception)
			{
			}
			
			try
			{
				project.Tables["CompLocator"].AcceptChanges();
			}
			catch(Exception)
			{
			}
			
			try
			{
				project.Tables["RegLocator"].AcceptChanges();
			}
			catch(Exception)
			{
			}
			
			try
			{
				project.Tables["IniLocator"].AcceptChanges();
			}
			catch(Exception)
			{
			}
			
			try
			{
				project.Tables["DrLocator"].AcceptChanges();
			}
			catch(Exception)
			{
			}
			
			try
			{
				project.Tables["AppSearch"].AcceptChanges();
			}
			catch(Exception)
			{
			}
			
		}			

		/// <summary>
		/// Rebuilds the whole search from the edited grid object. When Name changed, the rows are
		/// still stored under the old name, taken from e.OldValue. A new name already used in
		/// AppSearch triggers a notice, reverts the name and returns without saving. For example,
		/// renaming A to B while B exists leaves A.
		/// </summary>
		private void ctlPropertyGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			ObjAppSearch search = (ObjAppSearch)ctlPropertyGrid.SelectedObject;
			string delKeySig = search.Name;
			
			if (e.ChangedItem.Label.Equals("Name"))
			{
				delKeySig = e.OldValue.ToString();
				
				foreach (DataRow row in Utility.CurrentProject.Tables["AppSearch"].Rows)
				{
					if (row["Signature_"].ToString().Equals(e.ChangedItem.Value.ToString()))
					{
						Msg.Notify(this, Application.ProductName, "The name of this search must be unique.");
						search.Name = delKeySig;
						ctlPropertyGrid.Refresh();
						return;
					}
				}
			}
			
			DelSearch(delKeySig);
			AddSearch(search);
			SaveData();
			LoadData();
		}

		/// <summary>
		/// Rows.Add fills columns by position, so each array must follow its table's column order.
		/// One AppSearch row is added, plus one row for each enabled part. The AppSearch row
		/// becomes SelectedRow, so LoadData reselects the new search.
		/// </summary>
		private void AddSearch(ObjAppSearch search)
		{
			SelectedRow = project.Tables["AppSearch"].Rows.Add(new object[] {search.Property, search.Name});
			if (search.Component.Enable)
			{
				// The component id is written as an uppercase braced GUID. Type is 0 when the
				// component directory is wanted and 1 otherwise; PopulateSearch maps 0 back to
				// true.
				project.Tables["CompLocator"].Rows.Add(new object[] { search.Name, search.Component.ComponentId.ToString("B").ToUpper(), (search.Component.FindComponentDirectory ? 0 : 1)});
			}

			if (search.Registry.Enable)
			{
				project.Tables["RegLocator"].Rows.Add(new object[] { search.Name, (int)search.Registry.Root, search.Registry.KeyPath, search.Registry.ValueName, (int)search.Registry.Type});
			}

			if (search.INI.Enable)
			{
				project.Tables["IniLocator"].Rows.Add(new object[] { search.Name, search.INI.IniFile, search.INI.Section, search.INI.Key, search.INI.Field, ((int)search.INI.Type)});
			}

			if (search.FilesOrFolders.Enable)
			{
				project.Tables["DrLocator"].Rows.Add(new object[] { search.Name, search.FilesOrFolders.Parent, search.FilesOrFolders.Path, search.FilesOrFolders.Depth});
			}
			
			if (search.FileCriteria.EnableFileSearch)
			{
				// Dates are stored through Utility.GetDOSDateField, and PopulateSearch reads them
				// back with Utility.GetDateTime.
				project.Tables["Signature"].Rows.Add(new object[] { search.Name, search.FileCriteria.FileName, search.FileCriteria.MinVersion, search.FileCriteria.MaxVersion, search.FileCriteria.MinSize, search.FileCriteria.MaxSize, Utility.GetDOSDateField(search.FileCriteria.MinDate), Utility.GetDOSDateField(search.FileCriteria.MaxDate), search.FileCriteria.Languages});				
			}			
		}

		private void cmpCMNewsearch_Click(object sender, System.EventArgs e)
		{
			AppSearchWiz search = new AppSearchWiz();
			if (search.ShowDialog(this) == DialogResult.OK)
			{
				AddSearch(search.Search);
				SaveData();
				LoadData();
			}
		}

		/// <summary>
		/// Builds a search from any dataset, including the template dataset. A part is enabled only
		/// when a row with the name exists; if several rows match, the last one's values remain.
		/// Optional columns are parsed in separate try blocks, so an unparsable value, such as an
		/// empty MinSize, leaves the object's default.
		/// </summary>
		private ObjAppSearch PopulateSearch(DataSet project, string name, string property)
		{
			ObjAppSearch search = new ObjAppSearch();
			search.Name = name;
			search.Property = property;
			DataRow[] dRows;
			
			try
			{
				dRows = project.Tables["CompLocator"].Select("Signature_='" + EscapeFilterValue(search.Name) + "'");
				foreach (DataRow cRow in dRows)
				{
					search.Component.Enable = true;
					// A bad ComponentId escapes to the outer catch, leaving the component part
					// enabled but skipping its Type.
					search.Component.ComponentId = new Guid(cRow["ComponentId"].ToString());
					try
					{
						search.Component.FindComponentDirectory = (int.Parse(cRow["Type"].ToString()) == 0);
					}
					catch(Exception){}
				}
			}
			catch(Exception) {}
			
			try
			{
				dRows = project.Tables["RegLocator"].Select("Signature_='" + EscapeFilterValue(search.Name) + "'");
				foreach (DataRow rRow in dRows)
				{
					search.Registry.Enable = true;
					search.Registry.KeyPath = rRow["Key"].ToString();
					// Root is not wrapped on its own, so a parse failure here skips ValueName and
					// Type for the registry part.
					search.Registry.Root = (RegRoot)int.Parse(rRow["Root"].ToString());
					try
					{
						search.Registry.ValueName = rRow["Name"].ToString();
					}
					catch(Exception) {}

					try
					{
						search.Registry.Type = (LocType)int.Parse(rRow["Type"].ToString());
					}
					catch(Exception) {}
				}
			}
			catch(Exception) {}
			
			try
			{
				dRows = project.Tables["IniLocator"].Select("Signature_='" + EscapeFilterValue(search.Name) + "'");
				foreach (DataRow iRow in dRows)
				{
					search.INI.Enable = true;
					search.INI.IniFile = iRow["FileName"].ToString();
					search.INI.Section = iRow["Section"].ToString();
					search.INI.Key = iRow["Key"].ToString();
					try
					{
						search.INI.Field = int.Parse(iRow["Field"].ToString());
					}
					catch(Exception) {}

					try
					{
						search.INI.Type = (IniLocType)int.Parse(iRow["Type"].ToString());
					}
					catch(Exception) {}
				}
			}
			catch(Exception) {}

			try
			{
				dRows = project.Tables["DrLocator"].Select("Signature_='" + EscapeFilterValue(search.Name) + "'");
				foreach (DataRow drRow in dRows)
				{
					search.FilesOrFolders.Enable = true;
					try
					{
						search.FilesOrFolders.Parent = drRow["Parent"].ToString();
					}
					catch(Exception){}
					
					try
					{
						search.FilesOrFolders.Path = drRow["Path"].ToString();
					}
					catch(Exception){}
					
					try
					{
						search.FilesOrFolders.Depth = int.Parse(drRow["Depth"].ToString());
					}
					catch(Exception){}
				}
			}
			catch(Exception) {}
			
			try
			{
				// Matches the Signature column, in line with how DelSearch removes these rows.
				dRows = project.Tables["Signature"].Select("Signature='" + EscapeFilterValue(search.Name) + "'");
				foreach (DataRow sRow in dRows)
				{
					search.FileCriteria.EnableFileSearch = true;
					search.FileCriteria.FileName = sRow["FileName"].ToString();
					try
					{
						search.FileCriteria.MinVersion = sRow["MinVersion"].ToString();
					}
					catch(Exception){}
					
					try
					{
						search.FileCriteria.MaxVersion = sRow["MaxVersion"].ToString();
					}
					catch(Exception){}
					
					try
					{
						search.FileCriteria.MinSize = int.Parse(sRow["MinSize"].ToString());
					}
					catch(Exception){}
					
					try
					{
						search.FileCriteria.MaxSize = int.Parse(sRow["MaxSize"].ToString());
					}
					catch(Exception){}
					
					try
					{
						search.FileCriteria.MinDate = Utility.GetDateTime(int.Parse(sRow["MinDate"].ToString()));
					}
					catch(Exception){}
					
					try
					{
						search.FileCriteria.MaxDate = Utility.GetDateTime(int.Parse(sRow["MaxDate"].ToString()));
					}
					catch(Exception){}

					try
					{
						search.FileCriteria.Languages = sRow["Languages"].ToString();
					}
					catch(Exception){}
				}
			}
			catch(Exception) {}
			
			return search;
		}

		/// <summary>
		/// Needs at least one selected item; name and property come from the item's texts, not from
		/// its Tag row.
		/// </summary>
		private void PopulateGrid()
		{
			ObjAppSearch search = PopulateSearch(project, ctlListView.SelectedItems[0].Text, ctlListView.SelectedItems[0].SubItems[1].Text);
			
			ctlPropertyGrid.SelectedObject = search;
		}

		/// <summary>
		/// State is reset first, so a selection change always ends either cleared or fully
		/// refilled. SelectedRow is kept only for a single selected item that has a row in Tag.
		/// </summary>
		private void ctlListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ctlPropertyGrid.SelectedObject = null;
			cmpCMDelete.Enabled = false;
			cmpCMConfigure.Enabled = false;
			SelectedRow = null;
			if ((ctlListView.SelectedItems != null) && (ctlListView.SelectedItems.Count > 0))
			{
				if ((ctlListView.SelectedItems .Count == 1) && ((ctlListView.SelectedItems[0].Tag) != null))
				{
					SelectedRow = ctlListView.SelectedItems[0].Tag;
				}
				cmpCMDelete.Enabled = true;
				cmpCMConfigure.Enabled = true;
				PopulateGrid();
			}
		}

		private void cmpCMConfigure_Click(object sender, System.EventArgs e)
		{
			AppSearchWiz search = new AppSearchWiz();
			search.Search = (ObjAppSearch)ctlPropertyGrid.SelectedObject;
			// The name is captured before the dialog so the rows stored under the pre-edit name
			// can be deleted if the wizard renames the search.
			string origName = new string(search.Search.Name.ToCharArray());
			if (search.ShowDialog(this) == DialogResult.OK)
			{
				DelSearch(origName);
				AddSearch(search.Search);
				SaveData();
				LoadData();
			}
		}

		/// <summary>
		/// Templates listed in Support\AppSearches.list are copied as ID, Name and Description for
		/// the picker. A load failure is traced and nothing is added. The chosen template's rows
		/// are read from Support\AppSearches.dataset.
		/// </summary>
		private void cmpCMAddpredef_Click(object sender, System.EventArgs e)
		{
			AppSearchFromTemplate search = new AppSearchFromTemplate();
			
			AppSearchTemplates templ_all = new AppSearchTemplates();

			try
			{
				templ_all = (AppSearchTemplates)NETXP.Library.Utility.Deserialize(Application.StartupPath + @"\Support\AppSearches.list", typeof(AppSearchTemplates));
			}
			catch (Exception ex)
			{
				Cylerio.Support.Trace.AddException(ex);
				return;
			}


			AppSearchTempl[] templ_list = new AppSearchTempl[templ_all.Searches.Length];
			
			int i = 0;
			foreach (AppSearchTempl templ in templ_all.Searches)
			{
				templ_list[i] = new AppSearchTempl();
				templ_list[i].ID = templ.ID;
				templ_list[i].Name = templ.Name;
				templ_list[i].Description = templ.Description;
				i++;
			}
			
			search.ctlList.Items.AddRange(templ_list);
			
			search.ctlList.SelectedIndex = 0;
			
			if (search.ShowDialog(this) == DialogResult.OK)
			{
				if (search.ctlList.SelectedIndex >= 0)
				{
				DataSet tProject = new DataSet();
			
				tProject.ReadXml(Application.StartupPath + @"\Support\AppSearches.dataset", XmlReadMode.ReadSchema);
						
				// The template ID is the search name inside the template dataset, and its Property
				// comes from that dataset's AppSearch row.
				ObjAppSearch search_New = PopulateSearch(tProject, templ_list[search.ctlList.SelectedIndex].ID, tProject.Tables["AppSearch"].Select("Signature_='" + EscapeFilterValue(templ_list[search.ctlList.SelectedIndex].ID) + "'")[0]["Property"].ToString());				

				int number = 1;
				
				string origName = search_New.Name;
				string origProp = search_New.Property;

				// Appends a counter to the original name until no AppSearch row uses it, e.g. X
				// taken and X1 taken gives X2.
				while (project.Tables["AppSearch"].Select("Signature_='" + EscapeFilterValue(search_New.Name) + "'").Length > 0)
				{
					search_New.Name = origName + number.ToString();
					number++;
				}
				
				number = 1;
				// Property is made unique in the same way, restarting the counter at 1 and
				// independent of the name's suffix.
				while (project.Tables["AppSearch"].Select("Property='" + EscapeFilterValue(search_New.Property) + "'").Length > 0)
				{
					search_New.Property = origProp + number.ToString();
					number++;
				}
				
				AddSearch(search_New);
				SaveData();
				LoadData();
				}
			}
		}

		private void ctlListView_Enter(object sender, System.EventArgs e)
		{
		}

		private void ctlListView_Leave(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Attach subscribes and Detach unsubscribes this and the next handler; both have empty
		/// bodies.
		/// </summary>
		private void MainMenu_Enter(object sender, System.EventArgs e)
		{
		}

		private void MainMenu_Leave(object sender, System.EventArgs e)
		{
		}

	}
}
