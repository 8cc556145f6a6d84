/*
 * Edits a project's build configurations in a list plus property grid, working directly on the
 * rows of the project DataSet. The host calls AssignMainForm and AssignProject, then Attach, which
 * hooks the context menu into the edit menu, finds the toolbar combo tagged "MSM" and calls
 * LoadData. Without an ASBuildConfig table, the grid edits an ObjRawInfo that mirrors the Location
 * and FileName rows of ASConfig. Otherwise Populate lists one item per ASBuildConfig row with the
 * default in bold, and selecting one loads an ObjMSMBuild into the grid. Every edit deletes the
 * row and adds a new one from the object, then SaveData and LoadData notify the main form and
 * rebuild the list.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using NETXP.Library;
using NETXP.Controls.Bars;

using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Formats;
using Cylerio.ObleNix.Plugins;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Summary description for CCMSMDist.
	/// </summary>
	public class CCMSMDist : System.Windows.Forms.UserControl, ICenterControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList cmpImageList;
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSep1;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMNewcfg;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMDeletecfg;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMCreatecopy;
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSep3;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMSetdefault;
		private System.Windows.Forms.Panel ctlFillPanel;
		private System.Windows.Forms.Label ctlLabelFillTop;
		private System.Windows.Forms.Panel ctlLeftPanel;
		private System.Windows.Forms.ListView ctlConfigList;
		private System.Windows.Forms.Label ctlLabelLeftTop;
		private System.Windows.Forms.ColumnHeader cmpColMain;

		private NETXP.Controls.Bars.CommandContextMenu	cmpContextMenu;

		private IMainForm		mainForm;
		private DataSet			project;
		private PropertyGrid ctlPropertyGrid;
		/// <summary>
		/// DataRow of the chosen configuration. Populate compares it by reference to reselect the
		/// item after a rebuild; it is cleared when that row is deleted or cannot be read.
		/// </summary>
		private object selected;
		/// <summary>
		/// Found in Attach by its "MSM" tag and cleared in Detach.
		/// </summary>
		private CommandBarComboItem cmpCombo;
		/// <summary>
		/// Set only in LoadData's branch for a project without ASBuildConfig; the grid edit handler
		/// copies its values back to ASConfig.
		/// </summary>
		private ObjRawInfo obj;

		public CCMSMDist()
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCMSMDist));
			this.cmpImageList = new System.Windows.Forms.ImageList(this.components);
			this.cmpContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpCMNewcfg = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMCreatecopy = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSep1 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMSetdefault = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSep3 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMDeletecfg = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.ctlFillPanel = new System.Windows.Forms.Panel();
			this.ctlPropertyGrid = new Cylerio.ObleNix.Library.PropertyGridEx();
			this.ctlLabelFillTop = new System.Windows.Forms.Label();
			this.ctlLeftPanel = new System.Windows.Forms.Panel();
			this.ctlConfigList = new System.Windows.Forms.ListView();
			this.cmpColMain = new System.Windows.Forms.ColumnHeader();
			this.ctlLabelLeftTop = new System.Windows.Forms.Label();
			this.ctlFillPanel.SuspendLayout();
			this.ctlLeftPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmpImageList
			// 
			this.cmpImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.cmpImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.cmpImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImageList.ImageStream")));
			this.cmpImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// cmpContextMenu
			// 
			this.cmpContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																							 this.cmpCMNewcfg,
																							 this.cmpCMCreatecopy,
																							 this.cmpCMSep1,
																							 this.cmpCMSetdefault,
																							 this.cmpCMSep3,
																							 this.cmpCMDeletecfg});
			// 
			// cmpCMNewcfg
			// 
			this.cmpCMNewcfg.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMNewcfg.Image")));
			this.cmpCMNewcfg.Shortcut = System.Windows.Forms.Shortcut.Ins;
			this.cmpCMNewcfg.Text = "&New Configuration";
			this.cmpCMNewcfg.Click += new System.EventHandler(this.cmpCMNewcfg_Click);
			// 
			// cmpCMCreatecopy
			// 
			this.cmpCMCreatecopy.Enabled = false;
			this.cmpCMCreatecopy.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMCreatecopy.Image")));
			this.cmpCMCreatecopy.Text = "&Create Copy";
			this.cmpCMCreatecopy.Click += new System.EventHandler(this.cmpCMCreatecopy_Click);
			// 
			// cmpCMSetdefault
			// 
			this.cmpCMSetdefault.Enabled = false;
			this.cmpCMSetdefault.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMSetdefault.Image")));
			this.cmpCMSetdefault.Text = "&Set Default";
			this.cmpCMSetdefault.Click += new System.EventHandler(this.cmpCMSetdefault_Click);
			// 
			// cmpCMDeletecfg
			// 
			this.cmpCMDeletecfg.Enabled = false;
			this.cmpCMDeletecfg.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDeletecfg.Image")));
			this.cmpCMDeletecfg.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.cmpCMDeletecfg.Text = "&Delete";
			this.cmpCMDeletecfg.Click += new System.EventHandler(this.cmpCMDeletecfg_Click);
			// 
			// ctlFillPanel
			// 
			this.ctlFillPanel.Controls.Add(this.ctlPropertyGrid);
			this.ctlFillPanel.Controls.Add(this.ctlLabelFillTop);
			this.ctlFillPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlFillPanel.DockPadding.All = 4;
			this.ctlFillPanel.Location = new System.Drawing.Point(196, 0);
			this.ctlFillPanel.Name = "ctlFillPanel";
			this.ctlFillPanel.Size = new System.Drawing.Size(284, 376);
			this.ctlFillPanel.TabIndex = 3;
			// 
			// ctlPropertyGrid
			// 
			this.ctlPropertyGrid.CommandsVisibleIfAvailable = true;
			this.ctlPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlPropertyGrid.LargeButtons = false;
			this.ctlPropertyGrid.LineColor = System.Drawing.SystemColors.Control;
			this.ctlPropertyGrid.Location = new System.Drawing.Point(4, 27);
			this.ctlPropertyGrid.Name = "ctlPropertyGrid";
			this.ctlPropertyGrid.Size = new System.Drawing.Size(276, 345);
			this.ctlPropertyGrid.TabIndex = 3;
			this.ctlPropertyGrid.Text = "PropertyGrid";
			this.ctlPropertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
			this.ctlPropertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.ctlPropertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.ctlPropertyGrid_PropertyValueChanged);
			// 
			// ctlLabelFillTop
			// 
			this.ctlLabelFillTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLabelFillTop.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLabelFillTop.Location = new System.Drawing.Point(4, 4);
			this.ctlLabelFillTop.Name = "ctlLabelFillTop";
			this.ctlLabelFillTop.Size = new System.Drawing.Size(276, 23);
			this.ctlLabelFillTop.TabIndex = 2;
			this.ctlLabelFillTop.Text = "Selected Configuration Properties:";
			// 
			// ctlLeftPanel
			// 
			this.ctlLeftPanel.Controls.Add(this.ctlConfigList);
			this.ctlLeftPanel.Controls.Add(this.ctlLabelLeftTop);
			this.ctlLeftPanel.Dock = System.Windows.Forms.DockStyle.Left;
			this.ctlLeftPanel.DockPadding.All = 4;
			this.ctlLeftPanel.Location = new System.Drawing.Point(0, 0);
			this.ctlLeftPanel.Name = "ctlLeftPanel";
			this.ctlLeftPanel.Size = new System.Drawing.Size(196, 376);
			this.ctlLeftPanel.TabIndex = 2;
			// 
			// ctlConfigList
			// 
			this.ctlConfigList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							this.cmpColMain});
			this.ctlConfigList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlConfigList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.ctlConfigList.HideSelection = false;
			this.ctlConfigList.LargeImageList = this.cmpImageList;
			this.ctlConfigList.Location = new System.Drawing.Point(4, 27);
			this.ctlConfigList.MultiSelect = false;
			this.ctlConfigList.Name = "ctlConfigList";
			this.ctlConfigList.Size = new System.Drawing.Size(188, 345);
			this.ctlConfigList.SmallImageList = this.cmpImageList;
			this.ctlConfigList.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.ctlConfigList.TabIndex = 2;
			this.ctlConfigList.View = System.Windows.Forms.View.Details;
			this.ctlConfigList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlConfigList_MouseUp);
			this.ctlConfigList.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlConfigList_KeyUp);
			this.ctlConfigList.SelectedIndexChanged += new System.EventHandler(this.ctlConfigList_SelectedIndexChanged);
			// 
			// cmpColMain
			// 
			this.cmpColMain.Text = "Name";
			this.cmpColMain.Width = 150;
			// 
			// ctlLabelLeftTop
			// 
			this.ctlLabelLeftTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLabelLeftTop.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLabelLeftTop.Location = new System.Drawing.Point(4, 4);
			this.ctlLabelLeftTop.Name = "ctlLabelLeftTop";
			this.ctlLabelLeftTop.Size = new System.Drawing.Size(188, 23);
			this.ctlLabelLeftTop.TabIndex = 1;
			this.ctlLabelLeftTop.Text = "Build Configurations:";
			// 
			// CCMSMDist
			// 
			this.Controls.Add(this.ctlFillPanel);
			this.Controls.Add(this.ctlLeftPanel);
			this.Name = "CCMSMDist";
			this.Size = new System.Drawing.Size(480, 376);
			this.ctlFillPanel.ResumeLayout(false);
			this.ctlLeftPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region ICenterControl Members

		/// <summary>
		/// Assigns the main form to this control.
		/// </summary>
		/// <param name="m">The main form to assign.</param>
		public void AssignMainForm(IMainForm m)
		{
			mainForm = m;
		}

		/// <summary>
		/// Assigns and attaches a project representation to this control.
		/// </summary>
		/// <param name="prj"></param>
		public void AssignProject(DataSet prj)
		{
			project = prj;
		}

		/// <summary>
		/// Attaches our project representation to the main form and updates the user interface.
		/// </summary>
		public void Attach()
		{
			// attach edit menu
			Library.Utility.AttachEditMenu(mainForm, cmpContextMenu);

			// get combo box if present
			foreach (CommandBarItem i in mainForm.ToolBar.Items) 
			{
				// Matches on the tag's text; if several items carry "MSM", the last one is kept.
				if (i.Tag != null && i.Tag.ToString().Equals("MSM")) 
				{
					cmpCombo = (CommandBarComboItem)i;
				}
			}

			// Needs AssignMainForm and AssignProject to have run, since LoadData reads the
			// project.
			LoadData();
		}

		/// <summary>
		/// Detaches the project from our form.
		/// </summary>
		public void Detach()
		{
			Library.Utility.DetachEditMenus(mainForm);
			cmpCombo = null;
		}

		public void RefreshContents()
		{
			// Detaching first keeps the edit menu from being hooked twice before Attach reloads
			// everything.
			Detach();
			Attach();
		}
		#endregion

		private static string EscapeFilterValue(string value)
		{
			// Doubles single quotes so a name can sit inside a quoted DataTable.Select filter,
			// e.g. Jo's becomes Jo''s; null is returned unchanged.
			return value == null ? value : value.Replace("'", "''");
		}

		private void LoadData()
		{
			// assign image lists
			ctlConfigList.SmallImageList = null;
			ctlConfigList.LargeImageList = null;

			ctlConfigList.SmallImageList = cmpImageList;
			ctlConfigList.LargeImageList = cmpImageList;

			// fix TreeViews and PropertyGrids
			NETXP.Library.Utility.FixPropertyGridsAndTreeViews(ctlFillPanel);

			// Without build configurations the list is disabled and the grid edits only the output
			// location and file name.
			if (!project.Tables.Contains("ASBuildConfig")) 
			{
				ctlConfigList.Enabled = false;
				
				obj = new ObjRawInfo();

				// If ASConfig has no such row, Select returns an empty array and [0] throws; the
				// property then keeps its default.
				try 
				{
					obj.OutputPath = project.Tables["ASConfig"].Select("Name='Location'")[0]["Value"].ToString();
				}
				catch (Exception) 
				{ 
				}
				
				try 
				{ 
					obj.OutputFile = project.Tables["ASConfig"].Select("Name='FileName'")[0]["Value"].ToString();
				} 
				catch (Exception) 
				{ 
				}

				ctlPropertyGrid.SelectedObject = obj;
			} 
			else 
			{
				Populate();
			}

		}

		private void SaveData() 
		{
			mainForm.ProjectChanged();			
		}

		private void Populate() 
		{
			cmpCMDeletecfg.Enabled		= false;
			cmpCMSetdefault.Enabled		= false;
			cmpCMCreatecopy.Enabled		= false;

			ctlPropertyGrid.SelectedObject			= null;
			ctlConfigList.Items.Clear();

			foreach (DataRow dr in project.Tables["ASBuildConfig"].Rows) 
			{
				ListViewItem lvi = new ListViewItem(dr["Name"].ToString(), 1);
				lvi.Tag = dr;
				
				// The default configuration is the one named by the Value of ASConfig's
				// DefaultBuildConfig row. The bold font set here is later read by the selection
				// and delete handlers to recognise it.
				DataRow[] ra = project.Tables["ASConfig"].Select("Name='DefaultBuildConfig' AND Value='" + EscapeFilterValue(lvi.Text) + "'");
				if (ra != null && ra.Length > 0) 
				{
					lvi.Font = new Font(lvi.Font, FontStyle.Bold);
				}

				ctlConfigList.Items.Add(lvi);
				
				// Works across rebuilds because CreateNew stores the newly added row in selected.
				if (lvi.Tag == this.selected) 
				{
					lvi.Selected = true;
				}
			}

			if (ctlConfigList.SelectedItems != null && ctlConfigList.SelectedItems.Count > 0) 
			{
				ctlConfigList.SelectedItems[0].EnsureVisible();
			}

			MSM.RepopulateConfigCombo(mainForm);
			
		}

		private void ctlConfigList_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right) 
			{
				cmpContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpContextMenu.Show(sender as Control, new Point(e.X, e.Y));
			}

		}

		private void ctlConfigList_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// && binds tighter than ||, so Shift+F10 or the Apps key alone opens the menu at the
			// list's top-left corner.
			if (e.Shift && e.KeyCode.Equals(Keys.F10) || e.KeyCode.Equals(Keys.Apps)) 
			{
				cmpContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpContextMenu.Show(sender as Control, new Point(0, 0));
			}
		}

		private void UpdatePropertyGrid() 
		{
			ObjMSMBuild o = new ObjMSMBuild();

			if (selected == null) 
			{
				return;
			}

			DataRow dr = (DataRow)selected;

			// Each column is parsed from its string form, and flag columns hold 1 for true. A
			// missing or non-numeric value throws, and the catch clears both the grid and the
			// selection.
			try 
			{
				o.Name						= dr["Name"].ToString();
				o.ObleNixBranding			= int.Parse(dr["Branding"].ToString()) == 1;
				o.CopyToMSMFolder			= int.Parse(dr["CopyToMSMFolder"].ToString()) == 1;
				o.Language					= int.Parse(dr["Language"].ToString());
				o.OutputPath				= dr["OutputPath"].ToString();
				o.OutputFile				= dr["OutputFile"].ToString();
				o.SchemaVersion				= (MSIVersion)(int.Parse(dr["SchemaVersion"].ToString()));
				o.Compression				= (MSMCompressionType)(int.Parse(dr["CABCompressionType"].ToString()));
				o.LanguageIndependent		= int.Parse(dr["LanguageIndependent"].ToString()) == 1;

				ctlPropertyGrid.SelectedObject	= o;
			} 
			catch (Exception) 
			{
				ctlPropertyGrid.SelectedObject	= null;
				selected = null;
			}
		}

		private void ctlConfigList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (ctlConfigList.SelectedItems != null && ctlConfigList.SelectedItems.Count > 0) 
			{
				cmpCMDeletecfg.Enabled		= true;
				cmpCMSetdefault.Enabled		= true;
				cmpCMCreatecopy.Enabled		= true;

				selected = (DataRow)ctlConfigList.SelectedItems[0].Tag;

				// A bold item is already the default, so Set Default stays disabled.
				if (ctlConfigList.SelectedItems[0].Font.Bold) 
				{
					cmpCMSetdefault.Enabled	= false;
				}

				UpdatePropertyGrid();
			} 
			else 
			{
				cmpCMDeletecfg.Enabled		= false;
				cmpCMSetdefault.Enabled		= false;
				cmpCMCreatecopy.Enabled		= false;

				ctlPropertyGrid.SelectedObject	= null;
				selected = null;
			}
		}

		private void DeleteRows(DataRow[] ra) 
		{
			foreach (DataRow dr in ra) 
			{
				dr.Delete();
				// Clearing selected keeps Populate from matching a deleted row.
				if (selected == dr) selected = null;
			}
		}

		private void DeleteCfg(ObjMSMBuild o) 
		{
			DeleteRows(project.Tables["ASBuildConfig"].Select("Name='" + EscapeFilterValue(o.Name) + "'"));
			// AcceptChanges removes the deleted rows from the table for good, and also accepts any
			// other pending changes in it.
			project.Tables["ASBuildConfig"].AcceptChanges();
		}

		private void ctlPropertyGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{

			// An edited configuration is saved by deleting its row and adding a fresh one built
			// from the grid object, with a rename handled first.
			if (ctlPropertyGrid.SelectedObject is ObjMSMBuild)
			{
				ObjMSMBuild o = (ObjMSMBuild)ctlPropertyGrid.SelectedObject;
				
				string newName = "";

				if (e.ChangedItem.Label.Equals("Name")) 
				{
					newName				= e.ChangedItem.Value.ToString();
				}

				if (e.ChangedItem.Label.Equals("Name")) 
				{
					string oldName	= e.OldValue.ToString();
				
					// DeleteCfg looks the row up by o.Name, so the old name is put back here and
					// the new one restored after the delete. On a duplicate name the early return
					// leaves o with the old name.
					o.Name			= oldName;
					if (!newName.Equals(oldName)) 
					{
						if (project.Tables["ASBuildConfig"].Select("Name='" + EscapeFilterValue(newName) + "'").Length > 0) 
						{
							Msg.Notify(this, Application.ProductName, "Another configuration already exists with this name. Please specify another name.");
							return;
						}

						// Moves the default pointer to the new name so the renamed configuration
						// stays the default.
						DataRow[]	d	= project.Tables["ASConfig"].Select("Name='DefaultBuildConfig' AND Value='" + EscapeFilterValue(oldName) + "'");
						if (d.Length > 0) 
						{
							d[0]["Value"] = newName;							
						}
					}
				}

				// Items hold rows in their Tag, so the list is emptied before those rows are
				// deleted; LoadData rebuilds it.
				ctlConfigList.Items.Clear();
				DeleteCfg(o);

				if (e.ChangedItem.Label.Equals("Name")) 
				{
					o.Name			= newName;
				} 

				CreateNew(o);
				SaveData();

				LoadData();
				return;
			}

			// Reached only in the mode without ASBuildConfig, where obj mirrors two ASConfig rows;
			// a missing row is skipped by the empty catch.
			if (obj == null)
				return;

			try 
			{
				project.Tables["ASConfig"].Select("Name='Location'")[0]["Value"] = obj.OutputPath;
			} 
			catch (Exception) 
			{ 
			}

			try 
			{ 
				project.Tables["ASConfig"].Select("Name='FileName'")[0]["Value"] = obj.OutputFile;
			} 
			catch (Exception) 
			{ 
			}

			// Do not rebuild Project File Area nor files

			SaveData();
		}

		private void CreateNew(ObjMSMBuild o) 
		{
			// Values are given by position, so their order must follow the table's columns: Name,
			// Branding, Language, CABCompressionType, OutputPath, OutputFile, SchemaVersion,
			// CopyToMSMFolder, LanguageIndependent.
			selected = project.Tables["ASBuildConfig"].Rows.Add(new object[] {o.Name, o.ObleNixBranding?1:0, o.Language, (int)o.Compression, o.OutputPath, 
																			 o.OutputFile, (int)o.SchemaVersion, o.CopyToMSMFolder?1:0, o.LanguageIndependent?1:0}); 

			// if there is no default build configuration yet, this one becomes the default
			if (project.Tables["ASConfig"].Select("Name='DefaultBuildConfig'").Length == 0) 
			{
				// ASConfig rows are name/value pairs, added here by position.
				project.Tables["ASConfig"].Rows.Add(new object[] {"DefaultBuildConfig", o.Name});
			}
		}

		/// <summary>
		/// Returns the first free NewConfigN. With rows NewConfig1 and NewConfig2, the first pass
		/// matches at i=1 and the second at i=2, and the third pass finds no match, returning
		/// NewConfig3. An empty table gives NewConfig1. It reads Library.Utility.CurrentProject
		/// rather than the project field.
		/// </summary>
		private string CreateNewName() 
		{
			int i = 1;
			string s = "NewConfig" + i;

			bool ok;
			do 
			{
				ok = false;
				foreach (DataRow dr in Library.Utility.CurrentProject.Tables["ASBuildConfig"].Rows) 
				{	
					s = "NewConfig" + i.ToString();
					if (dr["Name"].ToString().Equals(s)) 
					{
						ok = true;
						i++;
						break;
					}
				}
			} while (ok);
			return s;
		}

		private void cmpCMNewcfg_Click(object sender, System.EventArgs e)
		{
			ObjMSMBuild o	 = new ObjMSMBuild();
			// Language starts as the LCID from Library.Utility.GetDefaultLCID; the other
			// properties keep the object's own defaults.
			o.Language = Library.Utility.GetDefaultLCID();
			o.Name = CreateNewName();
			CreateNew(o);
			SaveData();
			LoadData();
		}

		private void cmpCMDeletecfg_Click(object sender, System.EventArgs e)
		{
			// The item is enabled only while a configuration is selected, so SelectedItems[0]
			// below has an item.
			if (cmpCMDeletecfg.Enabled) 
			{
				// The default configuration cannot be deleted, and bold marks it.
				if (ctlConfigList.SelectedItems[0].Font.Bold) 
				{
					Msg.Notify(this, Application.ProductName, "You cannot delete the default build configuration.");
					return;
				}

				if (Msg.AskIsYes(this, Application.ProductName, "Are you sure you want to delete the selected build configuration?")) 
				{
					ctlConfigList.Items.Clear();
					// delete from tables
					ObjMSMBuild o	= ctlPropertyGrid.SelectedObject as ObjMSMBuild;
					ctlPropertyGrid.SelectedObject	= null;
					selected = null;

					DeleteCfg(o);

					SaveData();
					LoadData();
				}
			}
		}

		private void cmpCMCreatecopy_Click(object sender, System.EventArgs e)
		{
			ObjMSMBuild o = ctlPropertyGrid.SelectedObject as ObjMSMBuild;
			if (o == null)
				return;
			// The grid object is reused. "CopyOf" is prefixed until the name is unused: copying
			// Debug when CopyOfDebug exists gives CopyOfCopyOfDebug. The original name is then
			// restored.
			string oldName = o.Name;
			o.Name = "CopyOf" + o.Name;
			while (project.Tables["ASBuildConfig"].Select("Name='" + EscapeFilterValue(o.Name) + "'").Length > 0)
				o.Name = "CopyOf" + o.Name;
			
			CreateNew(o);
			o.Name = oldName;

			SaveData();
			LoadData();
		}

		private void cmpCMSetdefault_Click(object sender, System.EventArgs e)
		{
			// Passes the selected item's text as the configuration name; this item is enabled only
			// while an item is selected.
			MSM.SetDefaultConfig(mainForm, this, ctlConfigList.SelectedItems[0].Text);
		}
	}
}
