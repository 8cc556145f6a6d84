/*
 * A WinForms user control that lists the INI-file entries in the project DataSet's "IniFile" table
 * for the component chosen in the filter, and lets the user add, import, delete and edit them. The
 * host assigns the main form and the project, then calls Attach, which hooks the main menu and the
 * shared property grid and loads the list; Detach undoes the hooks. Selecting list items puts one
 * ObjIniFile per item into the property grid. Grid edits are written back to the DataRow stored in
 * each item's Tag, the main form is told through ProjectChanged, and the list is rebuilt. New and
 * imported rows get the next free "Ini" ID and the current filter component.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Xml;
using System.IO;
using NETXP.Controls.Bars;

using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Summary description for CCIni.
	/// </summary>
	public class CCIni : System.Windows.Forms.UserControl, ICenterControl
	{
		#region Designer generated Code

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel ctlMainPanel;
		private System.Windows.Forms.Label ctlLabelMain;
		private System.Windows.Forms.ListView ctlListView;
		private System.Windows.Forms.ImageList cmpImgListLV;
		private System.Windows.Forms.PropertyGrid ctlPropertyGrid;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMRefresh;
		private System.Windows.Forms.ColumnHeader cmpColName;
		private NETXP.Controls.Bars.CommandContextMenu cmpContextMenu;
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSep1;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMDel;
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSep2;
		private System.Windows.Forms.ColumnHeader cmpColSection;
		private System.Windows.Forms.ColumnHeader cmpColKey;
		private Cylerio.ObleNix.UI.CompFilter ctlFilter;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMImport;
		private System.Windows.Forms.OpenFileDialog cmpOpenDlg;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMNew;
		public CCIni()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCIni));
			this.ctlMainPanel = new System.Windows.Forms.Panel();
			this.ctlListView = new System.Windows.Forms.ListView();
			this.cmpColName = new System.Windows.Forms.ColumnHeader();
			this.cmpColSection = new System.Windows.Forms.ColumnHeader();
			this.cmpColKey = new System.Windows.Forms.ColumnHeader();
			this.cmpImgListLV = new System.Windows.Forms.ImageList(this.components);
			this.ctlLabelMain = new System.Windows.Forms.Label();
			this.ctlFilter = new Cylerio.ObleNix.UI.CompFilter();
			this.cmpContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpCMNew = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMImport = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSep1 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMDel = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSep2 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMRefresh = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpOpenDlg = new System.Windows.Forms.OpenFileDialog();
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
																						   this.cmpColSection,
																						   this.cmpColKey});
			this.ctlListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlListView.FullRowSelect = true;
			this.ctlListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.ctlListView.HideSelection = false;
			this.ctlListView.LargeImageList = this.cmpImgListLV;
			this.ctlListView.Location = new System.Drawing.Point(0, 96);
			this.ctlListView.Name = "ctlListView";
			this.ctlListView.Size = new System.Drawing.Size(480, 280);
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
			// cmpColSection
			// 
			this.cmpColSection.Text = "Section";
			this.cmpColSection.Width = 80;
			// 
			// cmpColKey
			// 
			this.cmpColKey.Text = "Key";
			this.cmpColKey.Width = 80;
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
			this.ctlLabelMain.Size = new System.Drawing.Size(480, 72);
			this.ctlLabelMain.TabIndex = 1;
			this.ctlLabelMain.Text = "This section allows you to configure the information that your application needs" +
				" to set in INI files. Begin by selecting a component from the drop-down list at" +
				" the top. Next, right-click the list below to create a new INI file entry. Selec" +
				"t an INI file entry in the list to delete it or to view and modify its propertie" +
				"s.";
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
																							this.cmpCMImport,
																							this.cmpCMSep1,
																							this.cmpCMDel,
																							this.cmpCMSep2,
																							this.cmpCMRefresh});
			// 
			// cmpCMNew
			// 
			this.cmpCMNew.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMNew.Image")));
			this.cmpCMNew.Shortcut = System.Windows.Forms.Shortcut.Ins;
			this.cmpCMNew.Text = "&New INI Entry";
			this.cmpCMNew.Click += new System.EventHandler(this.cmpCMNew_Click);
			// 
			// cmpCMImport
			// 
			this.cmpCMImport.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMImport.Image")));
			this.cmpCMImport.Text = "&Import INI File...";
			this.cmpCMImport.Click += new System.EventHandler(this.cmpCMImport_Click);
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
			// cmpOpenDlg
			// 
			this.cmpOpenDlg.DefaultExt = "ini";
			this.cmpOpenDlg.Filter = "INI Files|*.ini|All Files|*.*";
			this.cmpOpenDlg.RestoreDirectory = true;
			// 
			// CCIni
			// 
			this.Controls.Add(this.ctlMainPanel);
			this.Name = "CCIni";
			this.Size = new System.Drawing.Size(480, 376);
			this.ctlMainPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

		/// <summary>
		/// Set by AssignMainForm; it must be assigned before Attach, which dereferences it straight
		/// away.
		/// </summary>
		private IMainForm mainForm;
		/// <summary>
		/// The DataSet whose "IniFile" table backs the list; PopulateList, CreateIniID and the add,
		/// import and delete handlers all read or change it.
		/// </summary>
		private DataSet project;

		public void AssignMainForm(Cylerio.ObleNix.Plugins.IMainForm m)
		{
			mainForm = m;
		}

		public void AssignProject(DataSet prj)
		{
			project = prj;
		}

		public void Attach()
		{
			mainForm.MainMenu.Enter += new System.EventHandler(this.MainMenu_Enter);
			mainForm.MainMenu.Leave += new System.EventHandler(this.MainMenu_Leave);
	
			// This will automatically wire up the properties bag to
			// be displayed whenever this control is active
			Utility.AddPropertiesItem(cmpContextMenu, mainForm);
			Utility.AttachEditMenu(mainForm, cmpContextMenu); 
	
			// The grid is not created in InitializeComponent but taken from the main form, so this
			// assignment must come before LoadData, which clears its selection.
			ctlPropertyGrid = mainForm.PropertyGrid;
			ctlPropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
			LoadData();
		}
		public void Detach()
		{
			// Removing a newly built delegate works because delegates compare equal by target and
			// method, so this undoes the subscriptions made in Attach.
			mainForm.MainMenu.Enter -= new System.EventHandler(this.MainMenu_Enter);
			mainForm.MainMenu.Leave -= new System.EventHandler(this.MainMenu_Leave);
			Utility.DelPropertiesItem(cmpContextMenu);
			Utility.DetachEditMenus(mainForm);
			ctlPropertyGrid.PropertyValueChanged -= new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
		}

		public void RefreshContents()
		{
			// Detach runs first so Attach does not subscribe the handlers a second time; Attach
			// then reloads the data.
			Detach();
			Attach();
		}

		// Reads the data from the project and updates the contents of the control.
		private void LoadData()
		{
			ctlPropertyGrid.SelectedObject = null;
			cmpCMDel.Enabled = false;
			// The panel is enabled and the list filled only while a component is selected in the
			// filter; otherwise the list is emptied and the panel disabled.
			if ( ctlFilter.CmpCombo.SelectedIndex >= 0 )
			{
				ctlMainPanel.Enabled = true;
				PopulateList();
			}
			else
			{
				ctlMainPanel.Enabled = false;
				ctlListView.Items.Clear();
			}
		}

		// Notifies the main form that the project has changed.
		private void SaveData()
		{
			mainForm.ProjectChanged();
		}

		// occurs every time a user changes the value in the
		// property grid for the object selected.
		private void ctlPropertyGrid_PropertyValueChanged (object s, PropertyValueChangedEventArgs e)
		{
			// We need to save the changes back to the ListView
			int i = 0;
			// Index i pairs each selected item with the grid's SelectedObjects entry, which
			// depends on PopulateGrid having built that array in the same SelectedItems order.
			foreach ( ListViewItem item in ctlListView.SelectedItems)
			{
				DataRow row = (DataRow)item.Tag;
				ObjIniFile ini = (ObjIniFile)ctlPropertyGrid.SelectedObjects[i];

				LocalizableString str = new LocalizableString("");
				str.ID = ini.FileName.ID;
				str.Text = Utility.FormatFilenameNoPath(ini.FileName.Text);

				// With an ID, the text is stored under the default LCID and the row keeps the
				// field form of the string; without one, the plain file name goes into the row.
				if ( str.ID != null )
				{
					Utility.SetString(str.ID, Utility.GetDefaultLCID(), str.Text);
				}

				row["FileName"] = (str.ID == null ? str.Text : Utility.GetFieldFromString(str) );

				row["DirProperty"] = ini.Directory;

				row["Section"] = Utility.GetFieldFromString(ini.Section);
				row["Key"] = Utility.GetFieldFromString(ini.Key);
				row["Value"] = Utility.GetFieldFromString(ini.Value);
				row["Action"] = (int)ini.Action;

				i++;
			}
			// Save project back to main form
			SaveData();

			// Rebuilding the list keeps SelectedRow, so PopulateList can select the same row
			// again.
			LoadData();
		}

		private void ctlListView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Shift+F10 or the Apps key opens the context menu at the list's top-left corner, as
			// the keyboard counterpart of a right-click.
			if ((e.Shift && e.KeyCode.Equals(Keys.F10)) || e.KeyCode.Equals(Keys.Apps))
			{
				cmpContextMenu.Renderer = this.mainForm.CommandBarManager.Renderer;
				cmpContextMenu.Show(sender as Control, new Point(0, 0));
			}
		}

		private void ctlListView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if ( e.Button == MouseButtons.Right )
			{
				cmpContextMenu.Renderer = this.mainForm.CommandBarManager.Renderer;
				cmpContextMenu.Show(sender as Control, new Point(e.X, e.Y));
			}
		}

		private void cmpCMRefresh_Click(object sender, System.EventArgs e)
		{
			PopulateList();
		}

		// popluates the property grid with the selected items
		private void PopulateGrid()
		{
			// Set the Selected A[B]Object to NULL to avoid exceptions thrown by PropertyGrid
			ctlPropertyGrid.SelectedObject = null;

			if (ctlListView.SelectedItems != null && ctlListView.SelectedItems.Count > 0)
			{
				// one object per selected item
				ObjIniFile[] objs = new ObjIniFile[ctlListView.SelectedItems.Count];
				for ( int j=0; j<objs.Length; j++ )
				{
					ObjIniFile ini = new ObjIniFile();
					DataRow dr = (DataRow)ctlListView.SelectedItems[j].Tag;
					// Action is stored as an integer; a DBNull value becomes "" through ToString
					// and int.Parse throws on it.
					ini.Action = (INIAction)int.Parse(dr["Action"].ToString());
					
					try
					{
						// Any failure while reading DirProperty is swallowed, leaving Directory at
						// the ObjIniFile default.
						ini.Directory = dr["DirProperty"].ToString();
					}
					catch (Exception ) {}

					LocalizableString fileItem = new LocalizableString(dr["FileName"].ToString());
					// Only the displayed text is reduced to a simple file name; the ID read from
					// the stored field is kept.
					fileItem.Text = Utility.GetSimpleFilename(fileItem.Text);
					ini.FileName = fileItem;

					ini.Key = new LocalizableString(dr["Key"].ToString());
					ini.Section = new LocalizableString(dr["Section"].ToString());
					ini.Value = new LocalizableString(dr["Value"].ToString());

					objs[j] = ini;
				}
				ctlPropertyGrid.SelectedObjects = objs;
			}
		}

		// Populate the PropertyGrid with the selected items
		private void ctlListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Set the Selected A[B]Object to NULL to avoid exceptions thrown by PropertyGrid
			ctlPropertyGrid.SelectedObject = null;
			cmpCMDel.Enabled = false;

			// SelectedRow remembers only the first selected item's row, and is null when nothing
			// is selected.
			SelectedRow = null;
			if (ctlListView.SelectedItems != null && ctlListView.SelectedItems.Count > 0)
			{
				SelectedRow = ctlListView.SelectedItems[0].Tag;
				cmpCMDel.Enabled = true;
				PopulateGrid();
			}
		}

		object SelectedRow;

		// This method creates a new INI entry ID
		private string CreateIniID()
		{
			// Create new INI ID
			int i=1;
			string strID = "Ini" + i;
			bool bFin = false; // just to stop it from looping continually!
			do
			{
				bFin = false;
				foreach ( DataRow row in this.project.Tables["IniFile"].Rows )
				{
					// Each pass rescans the table from its first row, and any match bumps i and
					// starts a new pass. With rows Ini1 and Ini2, the first pass matches Ini1
					// (i=2), the second matches Ini2 (i=3), and the third finds nothing, so "Ini3"
					// is returned. On an empty table the loop body never runs and "Ini1" from the
					// first assignment is returned.
					strID = "Ini" + i;
					if ( row["IniFile"].ToString().Equals(strID))
					{
						bFin = true;
						i++;
						break;
					}
				}
			} while (bFin);

			return strID;
		}

		private void cmpCMNew_Click(object sender, System.EventArgs e)
		{
			DataRowCollection rows = project.Tables["IniFile"].Rows;
			// The values are positional and must follow the IniFile table's column order. Action
			// starts at 0 and the row is tied to the filter's current component.
			rows.Add(new object[] 
				{CreateIniID(), 
				 Utility.GetFieldFromString(Utility.NewString("Settings.ini")),
				 "INSTALLDIR",
				 Utility.GetFieldFromString(Utility.NewString("SomeSection")),
				 Utility.GetFieldFromString(Utility.NewString("SomeKey")),
				 Utility.GetFieldFromString(Utility.NewString("SomeValue")),
				 0,
				 ctlFilter.Component});
			SaveData();
			LoadData();
		}

		private void PopulateList()
		{
			ctlListView.Items.Clear();
			// Set the Selected A[B]Object to NULL to avoid exceptions thrown by PropertyGrid
			ctlPropertyGrid.SelectedObject = null;
			cmpCMDel.Enabled = false;

			// Single quotes are doubled so the name can sit inside the Select filter's quoted
			// literal; for example a'b becomes a''b. A null component filters on the empty string.
			string component = ctlFilter.Component == null ? "" : ctlFilter.Component.ToString().Replace("'", "''");
			DataRow[] rows = project.Tables["IniFile"].Select("Component_='" + component + "'");
			foreach (DataRow row in rows)
			{
				LocalizableString fileItem = new LocalizableString(row["FileName"].ToString());

				string[] item = new string[] 
					{Utility.GetSimpleFilename(fileItem.Text),
					 new LocalizableString(row["Section"].ToString()).Text,
					 new LocalizableString(row["Key"].ToString()).Text};
				ListViewItem lvi = new ListViewItem(item, 0);
				lvi.Tag = row;
				ctlListView.Items.Add(lvi);
				// This is a reference comparison against the remembered DataRow, which restores
				// the selection after the list is rebuilt.
				if ( SelectedRow == lvi.Tag )
				{
					lvi.Selected = true;
				}
			}
		}

		private void cmpCMDel_Click(object sender, System.EventArgs e)
		{
			if ( cmpCMDel.Enabled == true )
			{
				foreach ( ListViewItem item in this.ctlListView.SelectedItems )
				{
					DataRow row = (DataRow)item.Tag;
					// Delete only marks each row as Deleted.
					row.Delete();
				}

				// force commit the changes against the DataTable
				project.Tables["IniFile"].AcceptChanges();
			
				SaveData();
				LoadData();
			}
		}

		private void ctlFilter_FilterChanged(object sender, System.EventArgs e)
		{
			LoadData();
		}

		private void cmpCMImport_Click(object sender, System.EventArgs e)
		{
			if ( cmpOpenDlg.ShowDialog(this) == DialogResult.OK )
			{
				bool changed = false;
				// Import INI file
				object filename = Utility.GetFieldFromString(Utility.NewString(Path.GetFileName(cmpOpenDlg.FileName)));

				// convert INI into temp file
				string file = Path.GetTempFileName();
				// The INI file is converted to XML in a temp file. Below, each non-root element is
				// read as a section and each of its attributes as a key and value, with the first
				// character of each element and attribute name dropped.
				INI2XML.Convert(cmpOpenDlg.FileName, file);

				XmlTextReader reader = new XmlTextReader(file);
				// With no resolver, external resources referenced by the XML are not fetched while
				// it is read.
				reader.XmlResolver = null;
			
				while (reader.Read())
				{
					switch (reader.NodeType)
					{
						case XmlNodeType.Element: // The node is an element.
							if ( !reader.Name.Equals("INIFILE_CONFIG") ) // ignore root element
							{
								string section = reader.Name.Substring(1);
								object secName = Utility.GetFieldFromString(Utility.NewString(section));

								for (int i = 0; i < reader.AttributeCount; i++)
								{
									// Moving to an attribute makes reader.Name and reader.Value
									// refer to that attribute; the next Read still continues on
									// from the element.
									reader.MoveToAttribute(i);
									DataRowCollection rows = project.Tables["IniFile"].Rows;
									rows.Add(new object[] 
										{CreateIniID(), 
										 filename,
										 "INSTALLDIR",
										 secName,
										 Utility.GetFieldFromString(Utility.NewString(reader.Name.Substring(1))),
										 (reader.Value != null && reader.Value.Length > 0) ? Utility.GetFieldFromString(Utility.NewString(reader.Value)) : " ",
									 0,
										 ctlFilter.Component});
									changed = true;
								}
							}
							break;
					}
				}
				reader.Close();
				File.Delete(file);

				// The project is saved and reloaded only if at least one key was added.
				if ( changed )
				{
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

		private void MainMenu_Enter(object sender, System.EventArgs e)
		{
		}

		private void MainMenu_Leave(object sender, System.EventArgs e)
		{
		}
	}
}
