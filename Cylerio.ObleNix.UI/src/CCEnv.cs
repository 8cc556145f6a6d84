/*
 * A user control that edits environment-variable rows of the project's "Environment" table for the
 * component chosen in a filter combo. The host calls AssignMainForm and AssignProject, then
 * Attach, which hooks the shared property grid and main menu and loads the list. Choosing a single
 * list item builds an ObjEnvVar from the row for the grid. Grid edits are encoded back into the
 * row's Name and Value strings, then SaveData notifies the main form and LoadData rebuilds the
 * list. SelectedRow carries the selection across these rebuilds.
 */
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Cylerio.ObleNix.Plugins;
using Cylerio.ObleNix.Converters;
using Cylerio.ObleNix.Library;
using NETXP.Library;
using Utility = Cylerio.ObleNix.Library.Utility;
using System;

namespace Cylerio.ObleNix.UI
{
	public class CCEnv : System.Windows.Forms.UserControl, ICenterControl
	{
		#region Control and variables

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
		private System.Windows.Forms.ColumnHeader cmpColValue;
		private CompFilter ctlFilter;
		private System.Windows.Forms.ImageList cmpImgListLVNA;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMNew;
		private Cylerio.ObleNix.Plugins.IMainForm mainForm;
		private System.Data.DataSet project;
		/// <summary>
		/// DataRow of the single selected item, kept so PopulateList can reselect the same row
		/// object after the list is rebuilt; null when nothing or several items are selected.
		/// </summary>
		private object SelectedRow;

		#endregion

		#region Constructor and destructor

		public CCEnv()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					// components owns both image lists, so they are released here.
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCEnv));
			this.ctlMainPanel = new System.Windows.Forms.Panel();
			this.ctlListView = new System.Windows.Forms.ListView();
			this.cmpColName = new System.Windows.Forms.ColumnHeader();
			this.cmpColValue = new System.Windows.Forms.ColumnHeader();
			this.cmpImgListLV = new System.Windows.Forms.ImageList(this.components);
			this.ctlLabelMain = new System.Windows.Forms.Label();
			this.ctlFilter = new Cylerio.ObleNix.UI.CompFilter();
			this.cmpContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpCMNew = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSep1 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMDel = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSep2 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMRefresh = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpImgListLVNA = new System.Windows.Forms.ImageList(this.components);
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
            this.cmpColValue});
			this.ctlListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlListView.FullRowSelect = true;
			this.ctlListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.ctlListView.HideSelection = false;
			this.ctlListView.LargeImageList = this.cmpImgListLV;
			this.ctlListView.Location = new System.Drawing.Point(0, 88);
			this.ctlListView.Name = "ctlListView";
			this.ctlListView.Size = new System.Drawing.Size(480, 288);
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
			this.ctlLabelMain.Location = new System.Drawing.Point(0, 24);
			this.ctlLabelMain.Name = "ctlLabelMain";
			this.ctlLabelMain.Size = new System.Drawing.Size(480, 64);
			this.ctlLabelMain.TabIndex = 1;
			this.ctlLabelMain.Text = "This section allows you to change environment variables on the target system. Begi" +
				"n by selecting a component from the drop-down list at the top. Next, right-click" +
				" the list below to create a new environment variable. Select an entry in the lis" +
				"t to delete it or to view and modify its properties.";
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
			// cmpCMRefresh
			// 
			this.cmpCMRefresh.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMRefresh.Image")));
			this.cmpCMRefresh.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.cmpCMRefresh.Text = "&Refresh List";
			this.cmpCMRefresh.Click += new System.EventHandler(this.cmpCMRefresh_Click);
			// 
			// cmpImgListLVNA
			// 
			this.cmpImgListLVNA.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.cmpImgListLVNA.ImageSize = new System.Drawing.Size(16, 16);
			this.cmpImgListLVNA.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImgListLVNA.ImageStream")));
			this.cmpImgListLVNA.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// CCEnv
			// 
			this.Controls.Add(this.ctlMainPanel);
			this.Name = "CCEnv";
			this.Size = new System.Drawing.Size(480, 376);
			this.ctlMainPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Interface methods

		public void AssignMainForm(IMainForm m)
		{
			this.mainForm = m;
		}

		public void AssignProject(DataSet prj)
		{
			this.project = prj;
		}

		/// <summary>
		/// Needs AssignMainForm and AssignProject to have run first, since it uses mainForm at once
		/// and LoadData reads the project.
		/// </summary>
		public void Attach()
		{

			
			mainForm.MainMenu.Enter += new EventHandler(MainMenu_Enter);
			mainForm.MainMenu.Leave += new EventHandler(MainMenu_Leave);
			
			Utility.AddPropertiesItem(cmpContextMenu, mainForm);
			Utility.AttachEditMenu(mainForm, cmpContextMenu);

			ctlPropertyGrid = mainForm.PropertyGrid;
			ctlPropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.ctlPropertyGrid_PropertyValueChanged);

			LoadData();
		}

		public void Detach()
		{
			// Unsubscribing with a new delegate works because delegates for the same target and
			// method compare equal.
			mainForm.MainMenu.Enter -= new EventHandler(MainMenu_Enter);
			mainForm.MainMenu.Leave -= new EventHandler(MainMenu_Leave);
			
			Utility.DelPropertiesItem(cmpContextMenu);
			Utility.DetachEditMenus(mainForm);

			ctlPropertyGrid.PropertyValueChanged -= new PropertyValueChangedEventHandler(this.ctlPropertyGrid_PropertyValueChanged);

		}

		/// <summary>
		/// Detach first so the handlers and menu items are not added a second time.
		/// </summary>
		public void RefreshContents()
		{
			Detach();
			Attach();
		}

		#endregion

		#region My Methods

		#region LoadData()

		private void LoadData()
		{
			// Clear the Properties Grid
			ctlPropertyGrid.SelectedObject = null;
			this.cmpCMDel.Enabled = false;

			// Without visual themes the other image list is used for both view modes.
			if (!UXTheme.IsThemed)
			{
				ctlListView.SmallImageList = this.cmpImgListLVNA;
				ctlListView.LargeImageList = this.cmpImgListLVNA;
			}

			// Make sure there is a selection
			if (ctlFilter.CmpCombo.SelectedIndex >= 0)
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

		#endregion

		#region SaveData()

		private void SaveData()
		{
			mainForm.ProjectChanged();
		}

		#endregion

		#region ctlPropertyGrid

		// /////////////////////////////////////////////////////////////////////
		// The variable in the selected row of the listview has changed
		// /////////////////////////////////////////////////////////////////////
		private void ctlPropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// Assumes one list item is selected, since the grid is filled only for a single
			// selection.
			ObjEnvVar eso = (ObjEnvVar)ctlPropertyGrid.SelectedObject;

			DataRow newRow = (DataRow)ctlListView.SelectedItems[0].Tag;

			// The name prefix encodes the flags: "=" for no install action, "+" for Create, "!"
			// for anything else, then "-" if the uninstall action is Remove and "*" for a system
			// variable. For example, Create with Remove on uninstall for system variable PATH
			// stores "+-*PATH".
			String strName = "";
			if (eso.InstallAction == EnmInstallAction.None)
			{
				strName = "=";
			}
			else if (eso.InstallAction == EnmInstallAction.Create)
			{
				strName = "+";
			}
			else
			{
				strName = "!";
			}

			if (eso.UninstallAction == EnmUninstAction.Remove)
			{
				strName += "-";
			}

			if (eso.Type == EnmType.System)
			{
				strName += "*";
			}
			newRow["Name"] = strName + eso.Name;

			if (eso.InstallAction != EnmInstallAction.Remove)
			{
				String newVal = eso.Value;

				// Placement markers are added only when the install action is None. Append stores
				// "[~];" + value, and Prefix stores value + ";[~]".
				if (eso.InstallAction == EnmInstallAction.None)
				{
					if (eso.Placement == EnmPlacement.Append)
					{
						newVal = "[~];" + newVal;
					}
					else if (eso.Placement == EnmPlacement.Prefix)
					{
						newVal = newVal + ";[~]";
					}
				}
				newRow["Value"] = newVal;
			}
			else
			{
				// A variable being removed keeps no value.
				newRow["Value"] = null;
			}

			SaveData();
			// LoadData clears the grid, but SelectedRow is unchanged, so PopulateList reselects
			// the row and the grid refills through the selection handler.
			LoadData();
		}

		#endregion

		#region ctlListView

		private void ctlListView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Shift+F10 or the Apps key opens the menu at the list's top-left corner. With the
			// grouping used, Apps works with or without Shift.
			if ((e.Shift == true) && (e.KeyCode.Equals(Keys.F10))
				|| (e.KeyCode.Equals(Keys.Apps)))
			{
				cmpContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpContextMenu.Show((Control)sender, new Point(0, 0));
			}
		}

		// /////////////////////////////////////////////////////////////////////
		// Bring up the context menu
		// /////////////////////////////////////////////////////////////////////
		private void ctlListView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				cmpContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpContextMenu.Show((Control)sender, new Point(e.X, e.Y));
			}
		}

		private void cmpCMRefresh_Click(object sender, System.EventArgs e)
		{
			PopulateList();
		}

		// /////////////////////////////////////////////////////////////////////
		// Display properties of selected variable
		// /////////////////////////////////////////////////////////////////////
		private void PopulateGrid()
		{
			// Clear the Properties Grid
			ctlPropertyGrid.SelectedObject = null;

			// The grid shows nothing for no selection or for several.
			if ((ctlListView.SelectedItems == null) || (ctlListView.SelectedItems.Count < 1))
			{
				return;
			}

			if (ctlListView.SelectedItems.Count > 1)
			{
				return;
			}

			ObjEnvVar eso = new ObjEnvVar();
			DataRow selRow = (DataRow)ctlListView.SelectedItems[0].Tag;

			// Name
			eso.Name = Cylerio.ObleNix.Library.Utility.EnvGetNameWithoutPrefix(selRow["Name"].ToString());

			// Value
			try
			{
				eso.Value = Cylerio.ObleNix.Library.Utility.EnvGetValueWithoutPrefixOrSuffix(selRow["Value"].ToString());
			}
			catch (Exception)
			{
			}

			// Flags
			int i = Utility.EnvGetFlagsFromNameWithPrefix(selRow["Name"].ToString());
			// Remove is tested before Create, so a row carrying both flags is shown as Remove.
			// With neither flag the action keeps ObjEnvVar's default.
			if ((i & (int)EnmFlags.Remove) == (int)EnmFlags.Remove)
			{
				eso.InstallAction = EnmInstallAction.Remove;
			}
			else if ((i & (int)EnmFlags.Create) == (int)EnmFlags.Create)
			{
				eso.InstallAction = EnmInstallAction.Create;
			}

			// Placement
			try
			{
				// The try blocks cover rows whose Value cannot be read or parsed; the property
				// then keeps its default.
				if (Cylerio.ObleNix.Library.Utility.EnvIsPrefixFromValueWithPrefix(selRow["Value"].ToString()))
				{
					eso.Placement = EnmPlacement.Prefix;
				}
				else if (Cylerio.ObleNix.Library.Utility.EnvIsAppendFromValueWithPrefix(selRow["Value"].ToString()))
				{
					eso.Placement = EnmPlacement.Append;
				}
			}
			catch (Exception)
			{
			}

			// UnInstall Action
			if ((i & (int)EnmFlags.Leave) != (int)EnmFlags.Leave)
			{
				eso.UninstallAction = EnmUninstAction.Leave;
			}

			// System Var?
			if ((i & (int)EnmFlags.System) == (int)EnmFlags.System)
			{
				eso.Type = EnmType.System;
			}

			// Show the variable in the properties grid
			this.ctlPropertyGrid.SelectedObject = eso;
		}

		// /////////////////////////////////////////////////////////////////////
		// Select an item from the table
		// /////////////////////////////////////////////////////////////////////
		private void ctlListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ctlPropertyGrid.SelectedObject = null;
			this.cmpCMDel.Enabled = false;
			this.SelectedRow = null;

			if ((ctlListView.SelectedItems == null) || (ctlListView.SelectedItems.Count < 1))
			{
				return;
			}

			// Delete stays enabled for several items, but SelectedRow is only set for one.
			if (ctlListView.SelectedItems.Count == 1)
			{
				this.SelectedRow = ctlListView.SelectedItems[0].Tag;
			}
			this.cmpCMDel.Enabled = true;
			PopulateGrid();
		}

		#endregion

		// -----------------------------------------------------------------
		// Add new Environment Variable
		// -----------------------------------------------------------------
		#region cmpCMNew_Click()

		private String CreateEnvID()
		{
			// Determine a new array element
			int nextEnv = 1;
			// With an empty table the loop body never runs and "Env1" is returned.
			String bigOne = "Env" + nextEnv;

			bool bFound = false;
			do
			{
				bFound = false;

				// Each hit increments the counter and restarts the scan from the first row,
				// because rows are not in ID order. For rows Env1 and Env2, the scan hits Env1 and
				// then Env2, and a third pass finds nothing, so the result is "Env3".
				foreach (DataRow row in project.Tables["Environment"].Rows)
				{
					bigOne = "Env" + nextEnv.ToString();
					if (row["Environment"].ToString().Equals(bigOne))
					{
						// We need to search thru the whole thing again
						bFound = true;

						nextEnv++;
						break;
					}
				}
			} while (bFound == true);

			return bigOne;
		}

		private void cmpCMNew_Click(object sender, System.EventArgs e)
		{
			DataRowCollection newRows = project.Tables["Environment"].Rows;
			// The values are positional: ID, name, value, component. The order must match the
			// table's column order. "=-ENV_VAR" decodes as no install action and removal on
			// uninstall.
			newRows.Add(new Object[4] { CreateEnvID(), "=-ENV_VAR", "Some value", ctlFilter.Component });

			// Save Data
			SaveData();
			LoadData();
		}

		#endregion

		// -----------------------------------------------------------------
		// Fill up ListView with the environment variables
		// -----------------------------------------------------------------
		#region PopulateList()

		private void PopulateList()
		{
			ctlListView.Items.Clear();
			ctlPropertyGrid.SelectedObject = null;
			this.cmpCMDel.Enabled = false;

			// Single quotes in the component name are doubled to keep the filter expression valid,
			// so O'Neil becomes Component_='O''Neil'. The "" + step turns a null component into an
			// empty string.
			foreach (DataRow env in project.Tables["Environment"].Select("Component_='" + ("" + this.ctlFilter.Component).Replace("'", "''") + "'"))
			{
				String envVal = null;
				try
				{
					// A row whose Value cannot be read leaves envVal null, which is passed to the
					// value helper as is.
					envVal = env["Value"].ToString();
				}
				catch (Exception)
				{
				}
				String[] strg = { Cylerio.ObleNix.Library.Utility.EnvGetNameWithoutPrefix(env["Name"].ToString()), Cylerio.ObleNix.Library.Utility.EnvGetValueWithoutPrefixOrSuffix(envVal) };

				ListViewItem lvItem = new ListViewItem(strg, 0);
				lvItem.Tag = env;

				ctlListView.Items.Add(lvItem);

				// Select the element?
				if (this.SelectedRow == lvItem.Tag)
				{
					lvItem.Selected = true;
				}
			}
		}

		#endregion

		// -----------------------------------------------------------------
		// Delete an environment var
		// -----------------------------------------------------------------
		#region cmpCMDel_Click()

		private void cmpCMDel_Click(object sender, EventArgs e)
		{
			// Guards the Del shortcut, which can fire while nothing is selected.
			if (this.cmpCMDel.Enabled == false)
			{
				return;
			}

			foreach (ListViewItem item in ctlListView.SelectedItems)
			{
				DataRow toDelete = (DataRow)item.Tag;
				toDelete.Delete();
			}
			// AcceptChanges makes the deletions final, so deleted rows are gone from Rows instead
			// of remaining as Deleted rows that Select and the ID scan would still walk.
			project.Tables["Environment"].AcceptChanges();

			SaveData();
			LoadData();
		}

		#endregion

		#region ctlFilter_FilterChanged()

		private void ctlFilter_FilterChanged(object sender, EventArgs e)
		{
			// Changing the component rebuilds the list, or disables the panel when none is chosen.
			LoadData();
		}

		#endregion

		#region listview events

		private void ctlListView_Enter(object sender, EventArgs e)
		{
		}

		private void ctlListView_Leave(object sender, EventArgs e)
		{
		}

		private void MainMenu_Enter(object sender, EventArgs e)
		{
		}

		private void MainMenu_Leave(object sender, EventArgs e)
		{
		}
		#endregion

		#endregion
	}
}
