/*
 * Edits the project's TargetImages table through a list and the main form's property grid.
 * AssignMainForm and AssignProject must run before Attach, since Attach reads mainForm and ends in
 * LoadData, which uses project. PopulateGrid turns the selected DataRow into an ObjPCPOrig for the
 * grid, and a grid edit writes the values back into that row. Adding or deleting a package creates
 * or cascades through the linked UpgradedImages, ImageFamilies and child-file tables. Each change
 * ends with SaveData to flag the project, then LoadData to rebuild the list and reselect
 * SelectedRow.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Globalization;
using NETXP.Library;
using Utility = Cylerio.ObleNix.Library.Utility;
using NETXP.Controls;
using NETXP.Controls.Bars;
using Cylerio.ObleNix.Plugins;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	public class CCPCPOrig : UserControl, ICenterControl
	{
		private System.ComponentModel.IContainer components;

		IMainForm mainForm;
		DataSet project;
		PropertyGrid ctlPropertyGrid;

		private System.Windows.Forms.Panel ctlMainPanel;
		private System.Windows.Forms.Label ctlLabelMain;
		private System.Windows.Forms.ListView ctlListView;
		private System.Windows.Forms.ImageList cmpImgListLV;
		private NETXP.Controls.Bars.CommandContextMenu cmpContextMenu;
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSep1;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMDel;
		private System.Windows.Forms.OpenFileDialog cmpOpenMSI;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMNew;
		/// <summary>
		/// Holds the DataRow of a single selected item, or a newly added row. PopulateList compares
		/// it by reference to reselect that row after each reload.
		/// </summary>
		object SelectedRow = null;

		public CCPCPOrig()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCPCPOrig));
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
			this.ctlLabelMain.Text = "This section allows you to specify the packages targeted by this patch. Right-cli" +
				"ck the list below to add a new package. Select a package from the list to delete" +
				" it or to modify its properties.";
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
			this.cmpCMNew.Click += new EventHandler(cmpCMNew_Click);
			// 
			// cmpCMDel
			// 
			this.cmpCMDel.Enabled = false;
			this.cmpCMDel.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDel.Image")));
			this.cmpCMDel.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.cmpCMDel.Text = "&Delete";
			this.cmpCMDel.Click += new EventHandler(cmpCMDel_Click);
			// 
			// cmpOpenMSI
			// 
			this.cmpOpenMSI.DefaultExt = "MSI";
			this.cmpOpenMSI.Filter = "MSI Databases|*.msi|All Files|*.*";
			this.cmpOpenMSI.RestoreDirectory = true;
			this.cmpOpenMSI.Title = "Choose Original MSI File";
			// 
			// CCPCPOrig
			// 
			this.Controls.Add(this.ctlMainPanel);
			this.Name = "CCPCPOrig";
			this.Size = new System.Drawing.Size(480, 376);
			this.ctlMainPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public void AssignMainForm(IMainForm m)
		{
			mainForm = m;
		}

		public void AssignProject(DataSet prj)
		{
			project = prj;
		}

		public void Attach()
		{
			mainForm.MainMenu.Enter += new EventHandler(MainMenu_Enter);
			mainForm.MainMenu.Leave += new EventHandler(MainMenu_Leave);

			/* Attach options */
			Utility.AddPropertiesItem(cmpContextMenu, mainForm);
			Utility.AttachEditMenu(mainForm, cmpContextMenu);

			/* Attach Property Grid */
			ctlPropertyGrid = mainForm.PropertyGrid;
			// Detach unsubscribes from this same grid, so Detach is only valid after Attach has
			// set ctlPropertyGrid.
			ctlPropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);

			/* Load data */
			LoadData();
		}

		public void Detach()
		{
			// Removing a newly built delegate works because delegates compare equal when their
			// target and method match.
			mainForm.MainMenu.Enter -= new EventHandler(MainMenu_Enter);
			mainForm.MainMenu.Leave -= new EventHandler(MainMenu_Leave);
			
			/* Detach options */
			Utility.DelPropertiesItem(cmpContextMenu);
			Utility.DetachEditMenus(mainForm);			

			/* Detach Property Grid */
			ctlPropertyGrid.PropertyValueChanged -= new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
		}

		/// <summary>
		/// Re-subscribes and reloads; it depends on a prior Attach because Detach uses
		/// ctlPropertyGrid.
		/// </summary>
		public void RefreshContents()
		{
			Detach();
			Attach();
		}

		/// <summary>
		/// Enabling the panel here matters because the designer leaves it disabled until the first
		/// load.
		/// </summary>
		private void LoadData()
		{
			/* Clears the Property Grid */
			ctlPropertyGrid.SelectedObject = null;
			cmpCMDel.Enabled = false;

			/* Enables the Main Panel */
			ctlMainPanel.Enabled = true;

			/* Populates the list */
			PopulateList();
		}

		private void SaveData()
		{
			/* Flag for project save */
			mainForm.ProjectChanged();
		}						
		
		/// <summary>
		/// The grid only holds an ObjPCPOrig when exactly one item is selected, so SelectedItems[0]
		/// is the row being edited.
		/// </summary>
		private void ctlPropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			/* Get Target */
			ObjPCPOrig t = (ObjPCPOrig)ctlPropertyGrid.SelectedObject;
			DataRow r = (DataRow) ctlListView.SelectedItems[0].Tag;
			// A rename is rejected if any TargetImages row already has the new name. PopulateGrid
			// then reloads the unchanged row and restores the old value in the grid.
			if (e.ChangedItem.Label.Equals("Name"))
			{
				foreach (DataRow R in project.Tables["TargetImages"].Rows)
				{
					if (R["Target"].ToString().Equals(e.ChangedItem.Value.ToString()))
					{
						Msg.Notify(this, Application.ProductName, "Another package already exists with this name.");
						PopulateGrid();
						return;
					}
				}

				/* Update all references */
				UpdateTarget(r, e.OldValue.ToString(), e.ChangedItem.Value.ToString());
				/* Store Data */
				SaveData();
				/* Reload Data */
				LoadData();
			}
			else
			{
				/* Update the data row */
				r["MsiPath"] = t.MsiPath;
				
				// Joins the paths with ';', e.g. {"a","b"} gives "a;b". An empty or null list is
				// stored as null.
				string symbolPaths = "";
				if (t.SymbolPaths != null)
					foreach (string S in t.SymbolPaths)
					{
						if (symbolPaths.Length > 0)
							symbolPaths += ";";
						symbolPaths += S;
					}
				r["SymbolPaths"] = (symbolPaths.Length > 0 ? symbolPaths : null);

				r["Upgraded"] = t.UpdatedPackage;
				r["Order"] = t.Order;
				// Stored as "0x" plus eight hex digits, e.g. 5 gives "0x00000005". PopulateGrid
				// strips "0x" and parses the hex back.
				r["ProductValidateFlags"] = "0x" + ((int)t.ProductValidateFlags).ToString("X8");
				// The flag is stored as 1 or 0; PopulateGrid treats any nonzero value as true.
				r["IgnoreMissingSrcFiles"] = (t.IgnoreMissingSourceFiles ? 1 : 0);
				/* Store Data */
				SaveData();
				/* Reload Data */
				LoadData();
			}			
		}
		
		private void ctlListView_KeyUp(object sender, KeyEventArgs e)
		{
			// Shift+F10 or the Apps key opens the menu at the list's top-left corner, since there
			// is no mouse position to use.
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

		/// <summary>
		/// Only Order is parsed without a guard; for the later three conversions an unparsable
		/// value just leaves that property at the object's default.
		/// </summary>
		private void PopulateGrid()
		{
			/* Clear Grid */
			ctlPropertyGrid.SelectedObject = null;

			/* Load only one item. */
			if (ctlListView.SelectedItems != null && 
				ctlListView.SelectedItems.Count > 0 && 
				ctlListView.SelectedItems.Count == 1)
			{
				ObjPCPOrig t = new ObjPCPOrig();
				DataRow r = (DataRow) ctlListView.SelectedItems[0].Tag;

				t.Name = r["Target"].ToString();
				t.MsiPath = r["MsiPath"].ToString();
				t.UpdatedPackage = r["Upgraded"].ToString();
				t.Order = int.Parse(r["Order"].ToString());

				try
				{
					t.ProductValidateFlags = (ValidateFlags) int.Parse(r["ProductValidateFlags"].ToString().Replace("0x", ""), NumberStyles.HexNumber);
				}
				catch (Exception) {}

				try
				{
					string[] symbolPaths = r["SymbolPaths"].ToString().Split(new char[] {';'});
					// Splitting an empty value yields one empty element, e.g. "" gives [""], which
					// is stored as null rather than an array holding one blank path.
					t.SymbolPaths = ((symbolPaths.Length <= 0 || (symbolPaths.Length == 1 && (symbolPaths[0] == null || symbolPaths[0].Length <= 0)) ? null : symbolPaths));
				}
				catch (Exception) {}
				
				try
				{
					t.IgnoreMissingSourceFiles = (int.Parse(r["IgnoreMissingSrcFiles"].ToString()) == 0) ? false : true;
				}
				catch (Exception) {}
				
				ctlPropertyGrid.SelectedObject = t;
			}
		}

		/// <summary>
		/// Delete is enabled for any selection, but SelectedRow and the grid are filled only when
		/// exactly one item is selected.
		/// </summary>
		private void ctlListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			/* Make sure grid is empty */
			ctlPropertyGrid.SelectedObject = null;
			cmpCMDel.Enabled = false;
			SelectedRow = null;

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
		/// Two dialogs share one OpenFileDialog, so the title is reset before each. Rows are added
		/// only if both dialogs return OK, but save and reload run either way.
		/// </summary>
		private void cmpCMNew_Click(object sender, EventArgs e)
		{
			// Original MSI
			cmpOpenMSI.Title = "Choose Original MSI File";
			if (cmpOpenMSI.ShowDialog(this) == DialogResult.OK)
			{
				string origMsi = cmpOpenMSI.FileName;
				// Updated MSI
				cmpOpenMSI.Title = "Choose Updated MSI File";
				if (cmpOpenMSI.ShowDialog(this) == DialogResult.OK)
				{
					string updateMsi = cmpOpenMSI.FileName;
					// Create new UpgradedImage.
					string upgraded = Utility.CreateUpgradedImage(project);
					// Create new Family.
					string family = Utility.CreateFamily(project);
					// Add new TargetImage.
					SelectedRow = 
						project.Tables["TargetImages"].Rows.Add(new object[] 
						{
							Utility.CreateTargetImage(project),
							origMsi,
							null,
							upgraded,
							1,
							null,
							0
						});
					// Add to UpgradedImages.
					project.Tables["UpgradedImages"].Rows.Add(new object[] {upgraded, updateMsi, null, null, family});
					// Add to ImageFamilies.
					project.Tables["ImageFamilies"].Rows.Add(new object[] {family, null, null, null, null, null});
				}
			}

			// Save & reload
			SaveData();
			LoadData();
		}
		
		private void PopulateList()
		{
			/* Prepare List view */
			ctlListView.Items.Clear();

			/* Clear Grid */
			ctlPropertyGrid.SelectedObject = null;
			cmpCMDel.Enabled = false;

			/* Load rows */
			foreach (DataRow r in project.Tables["TargetImages"].Rows)
			{
				// Every item uses image 0, and the Tag keeps the DataRow for selection, editing
				// and deletion.
				ListViewItem item = new ListViewItem(r["Target"].ToString(),0);
				item.Tag = r;
				ctlListView.Items.Add(item);
				/* Select item if it was selected before */
				if (SelectedRow == item.Tag)
					item.Selected = true;
			}

			if (ctlListView.SelectedItems != null && ctlListView.SelectedItems.Count > 0)
			{
				ctlListView.SelectedItems[0].EnsureVisible();
			}
		}

		/// <summary>
		/// Doubles single quotes so a name can sit inside a quoted Select filter, e.g. a'b becomes
		/// a''b. Null passes through unchanged.
		/// </summary>
		private static string EscapeFilter(string value)
		{
			return (value == null ? value : value.Replace("'", "''"));
		}
		
		public static void DeleteFamily(DataSet project, string name)
		{
			DataRow family = null;
			// Select returns an empty array when nothing matches, so [0] throws, and the catch
			// leaves family null.
			try { family = project.Tables["ImageFamilies"].Select("Family='" + EscapeFilter(name) + "'")[0]; }
			catch (Exception) {}
			if (family != null)
			{
				try
				{
					foreach (DataRow r in project.Tables["ExternalFiles"].Select("Family='" + EscapeFilter(family["Family"].ToString()) + "'"))
						r.Delete();
					// AcceptChanges after Delete removes the rows from the table outright.
					project.Tables["ExternalFiles"].AcceptChanges();
				}
				catch (Exception) {}
				
				try
				{
					foreach (DataRow r in project.Tables["FamilyFileRanges"].Select("Family='" + EscapeFilter(family["Family"].ToString()) + "'"))
						r.Delete();
					project.Tables["FamilyFileRanges"].AcceptChanges();
				}
				catch (Exception) {}
				
				family.Delete();
				project.Tables["ImageFamilies"].AcceptChanges();
			}
		}

		/// <summary>
		/// Cascades down from one upgraded image: its family, its ignore list, its optional data,
		/// and every TargetImages row pointing at it, then the image row itself.
		/// </summary>
		public static void DeleteUpgraded(DataSet project, string name)
		{
			DataRow upgraded = null;
			try { upgraded = project.Tables["UpgradedImages"].Select("Upgraded='" + EscapeFilter(name) + "'")[0]; }
			catch (Exception) {}
			if (upgraded != null)
			{
				DeleteFamily(project, upgraded["Family"].ToString());
				
				try
				{
					foreach (DataRow r in project.Tables["UpgradedFilesToIgnore"].Select("Upgraded='" + EscapeFilter(upgraded["Upgraded"].ToString()) + "'"))
						r.Delete();
					project.Tables["UpgradedFilesToIgnore"].AcceptChanges();
				}
				catch (Exception) {}

				try
				{
					foreach (DataRow r in project.Tables["UpgradedFiles_OptionalData"].Select("Upgraded='" + EscapeFilter(upgraded["Upgraded"].ToString()) + "'"))
						r.Delete();
					project.Tables["UpgradedFiles_OptionalData"].AcceptChanges();
				}
				catch (Exception) {}

				try
				{
					foreach (DataRow r in project.Tables["TargetImages"].Select("Upgraded='" + EscapeFilter(upgraded["Upgraded"].ToString()) + "'"))
					{
						try
						{
							r.Delete();
						}
						catch (Exception) {}
					}
					project.Tables["TargetImages"].AcceptChanges();
				}
				catch (Exception) {}

				upgraded.Delete();
				project.Tables["UpgradedImages"].AcceptChanges();
			}
		}
		
		private void DeleteTarget(DataRow r)
		{
			// Read before DeleteUpgraded, which can remove r itself because r points at that
			// upgraded image.
			string target = r["Target"].ToString();
			DeleteUpgraded(project, r["Upgraded"].ToString());

			try
			{
				foreach (DataRow R in project.Tables["TargetFiles_OptionalData"].Select("Target='" + EscapeFilter(target) + "'"))
					R.Delete();
				project.Tables["TargetFiles_OptionalData"].AcceptChanges();
			}
			catch (Exception) {}
			// Skips the delete when the cascade above has already removed r from its table.
			if (r.RowState != DataRowState.Detached)
			{
				r.Delete();
				project.Tables["TargetImages"].AcceptChanges();
			}
		}

		/// <summary>
		/// Renames the upgraded key in every table that refers to it, and only when a row with the
		/// old name exists. It calls no AcceptChanges, so the changes stay pending.
		/// </summary>
		public static void UpdateUpgraded(DataSet project, string oldName, string newName)
		{
			DataRow upgraded = null;
			try { upgraded = project.Tables["UpgradedImages"].Select("Upgraded='" + EscapeFilter(oldName) + "'")[0]; }
			catch (Exception) {}
			if (upgraded != null)
			{
				try
				{
					foreach (DataRow r in project.Tables["UpgradedFilesToIgnore"].Select("Upgraded='" + EscapeFilter(oldName) + "'"))
						r["Upgraded"] = newName;
				}
				catch (Exception) {}

				try
				{
					foreach (DataRow r in project.Tables["UpgradedFiles_OptionalData"].Select("Upgraded='" + EscapeFilter(oldName) + "'"))
						r["Upgraded"] = newName;
				}
				catch (Exception) {}

				try
				{
					foreach (DataRow r in project.Tables["TargetImages"].Select("Upgraded='" + EscapeFilter(oldName) + "'"))
						r["Upgraded"] = newName;
				}
				catch (Exception) {}

				upgraded["Upgraded"] = newName;
			}
		}

		/// <summary>
		/// Renames first in TargetFiles_OptionalData, using oldName, and then on the row itself.
		/// </summary>
		private void UpdateTarget(DataRow r, string oldName, string newName)
		{
			try
			{
				foreach (DataRow R in project.Tables["TargetFiles_OptionalData"].Select("Target='" + EscapeFilter(oldName) + "'"))
					R["Target"] = newName;
			}
			catch (Exception) {}
			r["Target"] = newName;
		}

		private void cmpCMDel_Click(object sender, EventArgs e)
		{
			// The enabled check is repeated here so a click with no selection does nothing.
			if (cmpCMDel.Enabled)
			{
				if (Msg.AskIsYes(this, Application.ProductName, "Are you sure you want to delete the selected package(s)?"))
				{
					foreach (ListViewItem item in ctlListView.SelectedItems)
					{
						// Each row is deleted in its own try, so one failure does not stop the
						// rest. The list is rebuilt only after the loop.
						try
						{
							DataRow r = (DataRow) item.Tag;
							DeleteTarget(r);
						}
						catch (Exception) {}
					}
					
					/* Store Data */
					SaveData();
					/* Reload Data */
					LoadData();
				}
			}
		}

		private void ctlListView_Enter(object sender, EventArgs e)
		{

		}

		private void ctlListView_Leave(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Subscribed in Attach and removed in Detach; it does nothing.
		/// </summary>
		private void MainMenu_Enter(object sender, EventArgs e)
		{
			
		}

		private void MainMenu_Leave(object sender, EventArgs e)
		{
			
		}
	}
}
