#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using NETXP.Controls.Bars;
using NETXP.Library;
using Utility = Cylerio.ObleNix.Library.Utility;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;

#endregion

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// ObleNix Main Center Control. Center Control that deals with 
	/// path variables of a project for home source folders.
	/// </summary>
	public class CCPathVar : System.Windows.Forms.UserControl, ICenterControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel ctlMainPanel;
		private System.Windows.Forms.Label ctlLabelMain;
		private System.Windows.Forms.ListView ctlListView;
		private System.Windows.Forms.ImageList cmpImgListLV;
		private System.Windows.Forms.PropertyGrid ctlPropertyGrid;
		private System.Windows.Forms.ColumnHeader cmpColName;
		private NETXP.Controls.Bars.CommandContextMenu cmpContextMenu;
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSep1;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMDel;
		private System.Windows.Forms.ColumnHeader cmpColValue;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMNew;

		private IMainForm mainForm;
		private DataSet project;
		private object SelectedRow;

		/// <summary>
		/// Constructor
		/// </summary>
		public CCPathVar()
		{
			// Required for designer support.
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCPathVar));
			this.ctlMainPanel = new System.Windows.Forms.Panel();
			this.ctlListView = new System.Windows.Forms.ListView();
			this.cmpColName = new System.Windows.Forms.ColumnHeader();
			this.cmpColValue = new System.Windows.Forms.ColumnHeader();
			this.cmpImgListLV = new System.Windows.Forms.ImageList(this.components);
			this.ctlLabelMain = new System.Windows.Forms.Label();
			this.cmpContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpCMNew = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSep1 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMDel = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.ctlMainPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlMainPanel
			// 
			this.ctlMainPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.ctlListView,
																					   this.ctlLabelMain});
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
																						  this.cmpColValue});
			this.ctlListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlListView.FullRowSelect = true;
			this.ctlListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.ctlListView.HideSelection = false;
			this.ctlListView.LargeImageList = this.cmpImgListLV;
			this.ctlListView.Location = new System.Drawing.Point(0, 112);
			this.ctlListView.Name = "ctlListView";
			this.ctlListView.Size = new System.Drawing.Size(480, 264);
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
			this.cmpColName.Text = "Variable Name";
			this.cmpColName.Width = 120;
			// 
			// cmpColValue
			// 
			this.cmpColValue.Text = "Value";
			this.cmpColValue.Width = 100;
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
			this.ctlLabelMain.Size = new System.Drawing.Size(480, 112);
			this.ctlLabelMain.TabIndex = 1;
			this.ctlLabelMain.Text = "This section allows you to change path variables. Path variables are used to stor" +
				"e directory paths representing the locations of the setup source files. These v" +
				"ariables are resolved at build time but do not appear in the built MSI package." +
				" In general, you should not need to change these variables unless the source lo" +
				"cation of your files has changed and ObleNix can no longer build your project" +
				". Right-click the list below to create a new path variable. Select an entry in " +
				"the list to delete or modify the properties of a path variable.";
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
			this.cmpCMNew.Text = "&New Variable";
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
			// CCPathVar
			// 
			this.Controls.Add(this.ctlMainPanel);
			this.Name = "CCPathVar";
			this.Size = new System.Drawing.Size(480, 376);
			this.ctlMainPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// Assigns the handle to the controlling main form to this user control.
		/// </summary>
		/// <param name="m">Handle to the main form</param>
		public void AssignMainForm(IMainForm m)
		{
			// Attach dereferences the main form, so this must be called before Attach.
			this.mainForm = m;
		}
		/// <summary>
		/// Assigns the loaded project to this user control
		/// </summary>
		/// <param name="prj">Project DataSet</param>
		public void AssignProject(DataSet prj)
		{
			// LoadData reads this DataSet, so it must be assigned before Attach.
			this.project = prj;
		}
		/// <summary>
		/// Attaches this usercontrol with the main form loaded. This is called when the
		/// user control is to populate all sub controls with data or when events are
		/// linked. Useful when a user control is already visible and a new project is loaded.
		/// Simply call Detach() and call Attach() to refresh.
		/// </summary>
		public void Attach()
		{
			// Attach change of focus to the Main Menu (some property grid controls
			// cannot detect change of focus with its siblings
			mainForm.MainMenu.Enter += new EventHandler(this.MainMenu_Enter);
			mainForm.MainMenu.Leave += new EventHandler(this.MainMenu_Leave);
			// Add Context Menu in this control
			Utility.AddPropertiesItem( this.cmpContextMenu, this.mainForm );
			Utility.AttachEditMenu(mainForm, cmpContextMenu);

			// assign Property Grid Control
			this.ctlPropertyGrid = mainForm.PropertyGrid;
			this.ctlPropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.ctlPropertyGrid_PropertyValueChanged);

			// Populate all data
			LoadData();
		}
		/// <summary>
		/// Detaches this user control from the main form closing the project. Useful when
		/// the user control is visible and a new project is to be loaded. Call
		/// Detach() and call Attach() to refresh.
		/// </summary>
		public void Detach()
		{
			// Detach change of focus to the Main Menu
			mainForm.MainMenu.Enter -= new EventHandler(this.MainMenu_Enter);
			// Removing with a new delegate works because delegates compare by target and method.
			mainForm.MainMenu.Leave -= new EventHandler(this.MainMenu_Leave);
			// Delete the Properties Tab item
			Utility.DelPropertiesItem( this.cmpContextMenu );
			Utility.DetachEditMenus(mainForm);
			this.ctlPropertyGrid.PropertyValueChanged -= new PropertyValueChangedEventHandler(this.ctlPropertyGrid_PropertyValueChanged);
		}

		/// <summary>
		/// Refreshes the contents on this control when
		/// only the project file has been modified.
		/// Useful when the user control is visible and
		/// an action has been taken that may alter the
		/// layout of the module.
		/// </summary>
		public void RefreshContents()
		{
			// Detaching first keeps the handlers from being attached twice.
			this.Detach();
			this.Attach();
		}
		/// <summary>
		/// Loads all path variables into the list view.
		/// </summary>
		private void LoadData()
		{
			// Clear Data
			ctlPropertyGrid.SelectedObject = null;
			this.cmpCMDel.Enabled = false;
			// Enable user control
			ctlMainPanel.Enabled = true;
			// Check for validity
			if ( !project.Tables.Contains("ASFileSrc") )
			{
				// The ASFileSrc table is absent for directly edited imported packages. In that
				// case the panel is disabled and the list is not rebuilt.
				Msg.Notify(this, Application.ProductName, "You cannot access this section. The section is not available for MSI files that are imported for direct editing.");
				ctlMainPanel.Enabled = false;
				return;
			}
			// Refresh List
			PopulateList();
		}
		/// <summary>
		/// Notifies the main form that the project has changed.
		/// </summary>
		private void SaveData()
		{
			mainForm.ProjectChanged();
		}
		/// <summary>
		/// Handles the Property Changed event invoked whenever a grid property is edited
		/// </summary>
		/// <param name="s">source</param>
		/// <param name="e">event arguments</param>
		private void ctlPropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// The grid holds an ObjPathVar only while exactly one item is selected (see
			// PopulateGrid), so the first selected item is the row being edited.
			ObjPathVar ObjPV = (ObjPathVar)ctlPropertyGrid.SelectedObject;
			DataRow r = (DataRow)ctlListView.SelectedItems[0].Tag;

			// Check for valid path variable name
			if ( e.ChangedItem.Label.Equals("Name") )
			{
				// The edited row still carries its old name here, so it matches only when the name
				// is unchanged. The comparison is ordinal and case-sensitive, so "path1" and
				// "Path1" can coexist.
				foreach ( DataRow row in project.Tables["ASPathVar"].Rows )
				{
					if ( row["ASPathVar"].ToString().Equals( e.ChangedItem.Value.ToString() ) )
					{
						Msg.Notify(this, Application.ProductName, "Another path variable already exists with this name.");
						// Reload the grid from the row so the rejected name is discarded.
						PopulateGrid();
						// Rejecting the new name returns before the row and the file references
						// are touched.
						return;
					}
				}
				// Update Project
				Utility.UpdFKey( this.project, "ASPathVar", 1, e.OldValue.ToString(), e.ChangedItem.Value.ToString() );
			}

			// Update Path Variable
			r["ASPathVar"] = ObjPV.Name;
			r["Value"] = ObjPV.Value;
			// Refresh Files Project
			Utility.RefreshFiles(this.project);

			// The row stays in SelectedRow, so the reload selects it again.
			SaveData();
			LoadData();
		}

		/// <summary>
		/// Shows the context menu
		/// </summary>
		private void ctlListView_KeyUp(object sender, KeyEventArgs e)
		{
			// && binds tighter than ||, so the menu opens on Shift+F10 or on the Apps key alone.
			if ( e.Shift && e.KeyCode.Equals(Keys.F10) || e.KeyCode.Equals(Keys.Apps) )
			{
				cmpContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				// The keyboard-opened menu appears at the list's top-left corner, since there is
				// no mouse position.
				cmpContextMenu.Show( sender as Control, new Point(0,0) );
			}
		}
		/// <summary>
		/// Shows the context menu
		/// </summary>
		private void ctlListView_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				cmpContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpContextMenu.Show( sender as Control, new Point(e.X,e.Y) );
			}
		}

		/// <summary>
		/// Populates the property grid for the selected path variable
		/// </summary>
		private void PopulateGrid()
		{
			ctlPropertyGrid.SelectedObject = null;
			if ( ctlListView.SelectedItems != null && ctlListView.SelectedItems.Count > 0 && ctlListView.SelectedItems.Count == 1)
			{
				ObjPathVar ObjPV = new ObjPathVar();
				DataRow r = (DataRow)ctlListView.SelectedItems[0].Tag;
				ObjPV.Name = r["ASPathVar"].ToString();
				ObjPV.Value = r["Value"].ToString();
				ctlPropertyGrid.SelectedObject = ObjPV;
			}
		}

		/// <summary>
		/// Handles the event for the selection of an item in the list view control
		/// </summary>
		/// <param name="sender">source</param>
		/// <param name="e">event arguments</param>
		private void ctlListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Clear grid
			ctlPropertyGrid.SelectedObject = null;

			// Disable command
			this.cmpCMDel.Enabled = false;

			// Only a single selection is remembered for reselection. With several items selected,
			// delete stays enabled but the grid stays empty.
			SelectedRow = null;
			if ( ctlListView.SelectedItems != null && ctlListView.SelectedItems.Count > 0)
			{
				if ( ctlListView.SelectedItems.Count == 1)
				{
					SelectedRow = ctlListView.SelectedItems[0].Tag;
				}

				// Enable command(s)
				this.cmpCMDel.Enabled = true;

				// Populate grid
				PopulateGrid();

			}
		}
		
		/// <summary>
		/// Creates a new path variable
		/// </summary>
		/// <returns>New name with index</returns>
		private string CreatePathVar()
		{
			// The scan restarts after every collision, so the result is the lowest free PathN. For
			// example, with Path1 and Path2 taken it returns Path3. With an empty table the loop
			// body never runs and the name set here, "Path1", is returned.
			int counter = 1;
			string name = "Path" + counter;
			bool retry = false;
			do
			{
				retry = false;
				foreach ( DataRow r in project.Tables["ASPathVar"].Rows )
				{
					name = "Path" + counter.ToString();
					if ( r["ASPathVar"].ToString().Equals(name) )
					{
						retry = true;
						counter++;
						break;
					}
				}
			} while ( retry );
			return name;

		}

		/// <summary>
		/// Handles the event for the new command
		/// </summary>
		/// <param name="sender">source</param>
		/// <param name="e">event arguments</param>
		private void cmpCMNew_Click(object sender, EventArgs e)
		{
			// The values go in column order, name first and then value. Keeping the returned row
			// lets LoadData select the new variable.
			SelectedRow = project.Tables["ASPathVar"].Rows.Add(
				new object[] {
								 CreatePathVar(),
								 @"C:\"

							 });
			SaveData();
			LoadData();
		}
		
		/// <summary>
		/// Populates the list
		/// </summary>
		private void PopulateList()
		{
			ctlListView.Items.Clear();
			// Clear Properties Grid
			ctlPropertyGrid.SelectedObject = null;
			// Disable delete command
			cmpCMDel.Enabled = false;

			string temp;
			ListViewItem Item;
			foreach ( DataRow r in project.Tables["ASPathVar"].Rows )
			{
				temp = null;
				// If Value cannot be read, temp stays null and the row is still listed.
				try
				{
					temp = r["Value"].ToString();
				}
				catch ( Exception )
				{
				}
				Item = new ListViewItem(
					new string [2]
					{
						r["ASPathVar"].ToString(),
						temp
					},
					  // Image Index
					  0);
				Item.Tag = r;
				ctlListView.Items.Add( Item );
				// This is a reference comparison. Reselection works only while the reloaded table
				// still holds the same DataRow objects.
				if ( SelectedRow == Item.Tag )
				{
					Item.Selected = true;
				}
			}
			// Ensure that a selected item is visible
			if ( ctlListView.SelectedItems != null && ctlListView.SelectedItems.Count > 0 )
			{
				ctlListView.SelectedItems[0].EnsureVisible();
			}
		}
		
		/// <summary>
		/// Handles the event for the delete command
		/// </summary>
		/// <param name="sender">source</param>
		/// <param name="e">event arguments</param>
		private void cmpCMDel_Click(object sender, EventArgs e)
		{
			// The Del shortcut reaches this handler too. The command is enabled only while at
			// least one item is selected.
			if ( this.cmpCMDel.Enabled )
			{
				if ( Msg.AskIsYes(this, Application.ProductName, "Are you sure you want to delete the selected path variable(s) and all associated file references?") )
				{
					DataRow r;
					foreach ( ListViewItem Item in ctlListView.SelectedItems )
					{
						r = (DataRow)Item.Tag;
						// A deleted row's current values cannot be read, so the name comes from
						// the list item's first column rather than the row.
						r.Delete();
						// Delete associated file references
						Utility.DelFKey( project, "ASPathVar", Item.Text );
					}
					// This drops the deleted rows from the table. Without it, PopulateList would
					// still enumerate them and fail when reading their name.
					project.Tables["ASPathVar"].AcceptChanges();
					// Refresh Files Project
					Utility.RefreshFiles(this.project);
					SaveData();
					LoadData();
				}
			}
		}

		#region "Focus Event Handlers"
		/// <summary>
		/// Handles the event for the gaining of focus of the list view control
		/// </summary>
		/// <param name="sender">source</param>
		/// <param name="e">event arguments</param>
		private void ctlListView_Enter(object sender, EventArgs e)
		{
		}
		/// <summary>
		/// Handles the event for the loss of focus of the list view control
		/// </summary>
		/// <param name="sender">source</param>
		/// <param name="e">event arguments</param>
		private void ctlListView_Leave(object sender, EventArgs e)
		{
		}
		/// <summary>
		/// Handles the event for the main menu gaining the focus
		/// </summary>
		/// <param name="sender">source</param>
		/// <param name="e">event arguments</param>
		private void MainMenu_Enter(object sender, EventArgs e)
		{
			// Menus are automatically managed
		}
		/// <summary>
		/// Handles the event for the main menu losing the focus
		/// </summary>
		/// <param name="sender">source</param>
		/// <param name="e">event arguments</param>
		private void MainMenu_Leave(object sender, EventArgs e)
		{
			// Menus are automatically managed
		}
		#endregion
	}
}
