/*
 * A Windows Forms user control that lists the rows of the project DataSet's "ASUpdates" table and
 * edits the selected row through the main form's shared property grid. The host calls
 * AssignMainForm and AssignProject, then Attach, which hooks menus and the grid event and fills
 * the list; Detach removes those hooks. Selecting exactly one item copies its row into an
 * ObjUpdate shown in the grid. Grid edits, New, Create Copy and Delete write to the table, call
 * ProjectChanged on the main form and rebuild the list, reselecting the item whose row matches
 * SelectedRow.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using NETXP.Controls.Bars;
using NETXP.Library;
using Utility = Cylerio.ObleNix.Library.Utility;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;
using System.Data;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Configure updates for the updater.
	/// </summary>
	public class CCUpdates : System.Windows.Forms.UserControl, ICenterControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel ctlMainPanel;
		private System.Windows.Forms.ListView ctlListView;
		private System.Windows.Forms.ColumnHeader cmpColID;
		private System.Windows.Forms.ColumnHeader cmpColName;
		private System.Windows.Forms.ColumnHeader cmpColVersion;
		private System.Windows.Forms.ImageList cmpImgListLV;
		private System.Windows.Forms.PropertyGrid ctlPropertyGrid;
		private NETXP.Controls.Bars.CommandContextMenu cmpContextMenu;
		private System.Windows.Forms.Label ctlLabelMain;
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSep1;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMDel;

		private IMainForm mainForm;
		private DataSet project;
		private System.Windows.Forms.ColumnHeader cmpColSequence;
		private System.Windows.Forms.ColumnHeader cmpColDate;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMCreatecopy;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMNew;
		/// <summary>
		/// The DataRow of the single selected item, or null when none or several are selected;
		/// PopulateList compares rows to it by reference to restore the selection.
		/// </summary>
		private object SelectedRow = null;
		private ListViewSortManager lvsm;

		public CCUpdates()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// One comparer type per column, in column order: ID and Sequence as integers, Name as
			// case-insensitive text, then Version and Date; reordering the columns means
			// reordering this array.
			this.lvsm = new ListViewSortManager(this.ctlListView, new System.Type[] {typeof(ListViewInt32Sort), typeof(ListViewTextCaseInsensitiveSort), typeof(ListViewVersionSort), typeof(ListViewDateSort), typeof(ListViewInt32Sort)});
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCUpdates));
			this.ctlMainPanel = new System.Windows.Forms.Panel();
			this.ctlListView = new System.Windows.Forms.ListView();
			this.cmpColID = new System.Windows.Forms.ColumnHeader();
			this.cmpColName = new System.Windows.Forms.ColumnHeader();
			this.cmpColVersion = new System.Windows.Forms.ColumnHeader();
			this.cmpColDate = new System.Windows.Forms.ColumnHeader();
			this.cmpColSequence = new System.Windows.Forms.ColumnHeader();
			this.cmpImgListLV = new System.Windows.Forms.ImageList(this.components);
			this.ctlLabelMain = new System.Windows.Forms.Label();
			this.cmpContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpCMNew = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMCreatecopy = new NETXP.Controls.Bars.CommandBarButtonItem();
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
																						  this.cmpColID,
																						  this.cmpColName,
																						  this.cmpColVersion,
																						  this.cmpColDate,
																						  this.cmpColSequence});
			this.ctlListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlListView.FullRowSelect = true;
			this.ctlListView.HideSelection = false;
			this.ctlListView.LargeImageList = this.cmpImgListLV;
			this.ctlListView.Location = new System.Drawing.Point(0, 64);
			this.ctlListView.Name = "ctlListView";
			this.ctlListView.Size = new System.Drawing.Size(480, 312);
			this.ctlListView.SmallImageList = this.cmpImgListLV;
			this.ctlListView.TabIndex = 2;
			this.ctlListView.View = System.Windows.Forms.View.Details;
			this.ctlListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlListView_MouseUp);
			this.ctlListView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlListView_KeyUp);
			this.ctlListView.Leave += new System.EventHandler(this.ctlListView_Leave);
			this.ctlListView.Enter += new System.EventHandler(this.ctlListView_Enter);
			this.ctlListView.SelectedIndexChanged += new System.EventHandler(this.ctlListView_SelectedIndexChanged);
			// 
			// cmpColID
			// 
			this.cmpColID.Text = "ID";
			this.cmpColID.Width = 50;
			// 
			// cmpColName
			// 
			this.cmpColName.Text = "Name";
			this.cmpColName.Width = 120;
			// 
			// cmpColVersion
			// 
			this.cmpColVersion.Text = "Version";
			this.cmpColVersion.Width = 90;
			// 
			// cmpColDate
			// 
			this.cmpColDate.Text = "Date";
			this.cmpColDate.Width = 90;
			// 
			// cmpColSequence
			// 
			this.cmpColSequence.Text = "Sequence";
			this.cmpColSequence.Width = 80;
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
			this.ctlLabelMain.Size = new System.Drawing.Size(480, 64);
			this.ctlLabelMain.TabIndex = 1;
			this.ctlLabelMain.Text = "In this section, you can configure the updates that are provided to the Cylerio Up" +
				"dater. To add a new update, right-click the list below and choose New Update. To" +
				" modify an update, select it from the list.";
			this.ctlLabelMain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLabelMain.Visible = false;
			// 
			// cmpContextMenu
			// 
			this.cmpContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																							this.cmpCMNew,
																							this.cmpCMCreatecopy,
																							this.cmpCMSep1,
																							this.cmpCMDel});
			// 
			// cmpCMNew
			// 
			this.cmpCMNew.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMNew.Image")));
			this.cmpCMNew.Shortcut = System.Windows.Forms.Shortcut.Ins;
			this.cmpCMNew.Text = "&New Update";
			this.cmpCMNew.Click += new System.EventHandler(this.cmpCMNew_Click);
			// 
			// cmpCMCreatecopy
			// 
			this.cmpCMCreatecopy.Enabled = false;
			this.cmpCMCreatecopy.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMCreatecopy.Image")));
			this.cmpCMCreatecopy.Text = "&Create Copy";
			this.cmpCMCreatecopy.Click += new System.EventHandler(this.cmpCMCreatecopy_Click);
			// 
			// cmpCMDel
			// 
			this.cmpCMDel.Enabled = false;
			this.cmpCMDel.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDel.Image")));
			this.cmpCMDel.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.cmpCMDel.Text = "&Delete";
			this.cmpCMDel.Click += new System.EventHandler(this.cmpCMDel_Click);
			// 
			// CCUpdates
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlMainPanel});
			this.Name = "CCUpdates";
			this.Size = new System.Drawing.Size(480, 376);
			this.ctlMainPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region ICenterControl implementation
		public void AssignMainForm(IMainForm m)
		{
			this.mainForm = m;
		}

		public void AssignProject(DataSet prj)
		{
			this.project = prj;
		}

		/// <summary>
		/// Needs AssignMainForm and AssignProject first. The grid belongs to the main form, so
		/// ctlPropertyGrid stays null until this runs, and LoadData reads it.
		/// </summary>
		public void Attach()
		{
			this.mainForm.MainMenu.Enter += new EventHandler(MainMenu_Enter);
			this.mainForm.MainMenu.Leave += new EventHandler(MainMenu_Leave);
			
			Utility.AddPropertiesItem(this.cmpContextMenu, this.mainForm);
			Utility.AttachEditMenu(this.mainForm, this.cmpContextMenu);

			this.ctlPropertyGrid = this.mainForm.PropertyGrid;
			this.ctlPropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);

			this.LoadData();
		}


		public void Detach()
		{
			// Removing a new delegate instance still drops the earlier subscription, because
			// delegates compare equal by target and method.
			this.mainForm.MainMenu.Enter -= new EventHandler(MainMenu_Enter);
			this.mainForm.MainMenu.Leave -= new EventHandler(MainMenu_Leave);

			Utility.DelPropertiesItem(this.cmpContextMenu);
			Utility.DetachEditMenus(this.mainForm);

			this.ctlPropertyGrid.PropertyValueChanged -= new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
		}

		/// <summary>
		/// Unhooks and re-hooks everything; Attach ends in LoadData, so the list is rebuilt from
		/// the current project.
		/// </summary>
		public void RefreshContents()
		{
			this.Detach();
			this.Attach();
		}
		#endregion
		
		private void LoadData()
		{
			this.ctlPropertyGrid.SelectedObject = null;
			this.cmpCMDel.Enabled = false;
			this.cmpCMCreatecopy.Enabled = false;

			// The panel starts disabled in the designer and is only enabled once data is loaded.
			this.ctlMainPanel.Enabled = true;

			this.PopulateList();
		}

		private void SaveData()
		{
			// Nothing is written here; the table is already changed, and the main form is only
			// told so.
			mainForm.ProjectChanged();
		}

		private void ctlPropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
		
			// The grid holds an object only when exactly one item was selected (see PopulateGrid),
			// so the first selected item is the row being edited.
			DataRow r = (DataRow) this.ctlListView.SelectedItems[0].Tag;

			ObjUpdate o = (ObjUpdate) this.ctlPropertyGrid.SelectedObject;

			r["FriendlyName"] = Utility.GetFieldFromString(o.FriendlyName);
			r["ProductVersion"] = o.ProductVersion;
			r["ReleaseDate"] = Utility.GetFieldFromString(o.ReleaseDate);
			r["Description"] = Utility.GetFieldFromString(o.Description);
			r["Size"] = Utility.GetFieldFromString(o.Size);
			r["DownloadURL"] = o.DownloadURL;
			// GUIDs are stored as uppercase braced strings, e.g. Guid.Empty becomes
			// {00000000-0000-0000-0000-000000000000}.
			r["ProductCode"] = o.ProductCode.ToString("B").ToUpper();
			r["UpgradeCode"] = o.UpgradeCode.ToString("B").ToUpper();
			r["RequiredSequence"] = o.RequiredSequence;
			r["Sequence"] = o.Sequence;

			this.SaveData();
			this.LoadData();
		}

		private void ctlListView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// && binds tighter than ||, so this matches Shift+F10 or the Apps key alone; the menu
			// then opens at the list's top-left corner.
			if (e.Shift && e.KeyCode.Equals(Keys.F10) || e.KeyCode.Equals(Keys.Apps))
			{
				this.cmpContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				this.cmpContextMenu.Show(sender as Control, new System.Drawing.Point(0,0));
			}
		}

		private void ctlListView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				this.cmpContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				this.cmpContextMenu.Show(sender as Control, new System.Drawing.Point(e.X, e.Y));
			}
		}

		private void PopulateGrid()
		{
			this.ctlPropertyGrid.SelectedObject = null;
			// The three tests together amount to exactly one selected item.
			if (this.ctlListView.SelectedItems != null && this.ctlListView.SelectedItems.Count > 0 &&
				this.ctlListView.SelectedItems.Count == 1)
			{
				DataRow r = (DataRow) this.ctlListView.SelectedItems[0].Tag;

				ObjUpdate o = new ObjUpdate();

				// Only Description is guarded. A new update stores null there, and
				// DBNull.ToString() yields "", so the LocalizableString gets an empty string; if
				// that fails, the ObjUpdate keeps its default description.
				try
				{
					o.Description = new LocalizableString( r["Description"].ToString());
				}
				catch(Exception)
				{
				}

				o.DownloadURL = r["DownloadURL"].ToString();
				o.FriendlyName = new LocalizableString(r["FriendlyName"].ToString());
				o.ProductCode = new System.Guid(r["ProductCode"].ToString());
				o.ProductVersion = r["ProductVersion"].ToString();
				o.ReleaseDate = new LocalizableString(r["ReleaseDate"].ToString());
				o.RequiredSequence = int.Parse(r["RequiredSequence"].ToString());
				o.Sequence = int.Parse(r["Sequence"].ToString());
				o.Size = new LocalizableString(r["Size"].ToString());
				o.UpgradeCode = new System.Guid(r["UpgradeCode"].ToString());

				this.ctlPropertyGrid.SelectedObject = o;
				this.cmpCMCreatecopy.Enabled = true;
			}
		}

		/// <summary>
		/// Delete is enabled for any non-empty selection, while the grid and Create Copy are only
		/// set up by PopulateGrid for a single item.
		/// </summary>
		private void ctlListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.ctlPropertyGrid.SelectedObject = null;
			this.cmpCMDel.Enabled = false;
			this.cmpCMCreatecopy.Enabled = false;

			this.SelectedRow = null;
			if (this.ctlListView.SelectedItems != null && this.ctlListView.SelectedItems.Count > 0)
			{
				if(this.ctlListView.SelectedItems.Count == 1)
				{
					this.SelectedRow = this.ctlListView.SelectedItems[0].Tag;
				}

				this.cmpCMDel.Enabled = true;
				this.PopulateGrid();
			}
		}

		/// <summary>
		/// One past the largest ID in the table: IDs 3, 7 and 5 give 8, and an empty table gives 1.
		/// Gaps left by deletions are not reused.
		/// </summary>
		private int NewID()
		{
			int m = 0;
			int r;
			foreach(DataRow d in this.project.Tables["ASUpdates"].Rows)
			{
				r = int.Parse(d["ID"].ToString());
				if(r>m)
					m = r;
			}

			return m+1;
		}

		private void cmpCMNew_Click(object sender, System.EventArgs e)
		{
			DataRowCollection d = this.project.Tables["ASUpdates"].Rows;
			// DataRowCollection.Add assigns values by column position, so this array must follow
			// the table's column order; the fifth entry leaves Description null.
			object[] il = new object[]{this.NewID(), Utility.GetFieldFromString(Utility.NewString("New Update")),
										  "1.0.0.0",
										  Utility.GetFieldFromString(Utility.NewString(DateTime.Today.ToShortDateString())),
										  null,
										  Utility.GetFieldFromString(Utility.NewString("1 MB")),
										  "http://download.yourcompany.com/update.exe",
										  System.Guid.Empty.ToString("B").ToUpper(),
										  System.Guid.Empty.ToString("B").ToUpper(),
										  0,
										  0};
			d.Add(il);

			this.SaveData();
			this.LoadData();
		}


		private void PopulateList()
		{
			// The list is rebuilt from scratch on every load, and each item keeps its DataRow in
			// Tag for the handlers.
			this.ctlListView.Items.Clear();
			this.ctlPropertyGrid.SelectedObject = null;

			this.cmpCMDel.Enabled = false;
			this.cmpCMCreatecopy.Enabled = false;

			foreach(DataRow d in this.project.Tables["ASUpdates"].Rows)
			{
				string o = d["ID"].ToString();
				// Name and Date show the Text of the LocalizableString parsed from the stored
				// field, not the raw field.
				string n = new LocalizableString(d["FriendlyName"].ToString()).Text;
				string v = d["ProductVersion"].ToString();
				string s = d["Sequence"].ToString();
				string g = new LocalizableString(d["ReleaseDate"].ToString()).Text;

				System.Windows.Forms.ListViewItem l = new System.Windows.Forms.ListViewItem(
					new string[] {o, n, v, g, s}, 0);

				l.Tag = d;
				this.ctlListView.Items.Add(l);
				if(this.SelectedRow == l.Tag)
				{
					l.Selected = true;
				}
			}
			if (this.ctlListView.SelectedItems != null && 
				this.ctlListView.SelectedItems.Count > 0)
			{
				this.ctlListView.SelectedItems[0].EnsureVisible();
			}
		}

		private void cmpCMDel_Click(object sender, System.EventArgs e)
		{
			// Acts only when a selection has enabled Delete, since the Del shortcut can also reach
			// this handler.
			if(this.cmpCMDel.Enabled)
			{
				if(Msg.AskIsYes(this, Application.ProductName, "Are you sure you want to delete the selected update(s)?"))
				{
					// Each selected row is deleted in turn; a row that fails to delete is skipped
					// and the others continue.
					foreach(ListViewItem l in this.ctlListView.SelectedItems)
					{
						try
						{
							DataRow r = (DataRow) l.Tag;
							r.Delete();
						}
						catch(Exception)
						{
						}
					}

					// Deleted rows stay in Rows until accepted, and reading their fields in
					// PopulateList would throw. Note that this also commits every other pending
					// change in the table.
					this.project.Tables["ASUpdates"].AcceptChanges();

					this.SaveData();
					this.LoadData();
				}
			}
		}

		private void cmpCMCreatecopy_Click(object sender, System.EventArgs e)
		{
			// Copies the values shown in the grid, not the stored row, into a new row with a fresh
			// ID.
			if(this.cmpCMCreatecopy.Enabled && this.ctlPropertyGrid.SelectedObject != null)
			{
				DataRow r = this.project.Tables["ASUpdates"].NewRow();
				ObjUpdate o = (ObjUpdate) this.ctlPropertyGrid.SelectedObject;

				r["ID"] = this.NewID();
				r["FriendlyName"] = Utility.GetFieldFromString(Utility.NewString(o.FriendlyName.Text)); 
				r["ProductVersion"] = o.ProductVersion;
				r["ReleaseDate"] = Utility.GetFieldFromString(Utility.NewString(o.ReleaseDate.Text));
				// An empty description is stored as null, matching what New Update inserts.
				r["Description"] = (o.Description.Text != null && o.Description.Text.Length >0)? Utility.GetFieldFromString(Utility.NewString(o.Description.Text)):null;
				r["Size"] = Utility.GetFieldFromString(Utility.NewString(o.Size.Text));
				r["DownloadURL"] = o.DownloadURL;
				r["ProductCode"] = o.ProductCode.ToString("B").ToUpper();
				r["UpgradeCode"] = o.UpgradeCode.ToString("B").ToUpper();
				r["RequiredSequence"] = o.RequiredSequence;
				r["Sequence"] = o.Sequence;

				this.project.Tables["ASUpdates"].Rows.Add(r);

				this.SaveData();
				this.LoadData();
			}
		}

		/// <summary>
		/// Wired in InitializeComponent, but the bodies are empty, so focus entering or leaving the
		/// list has no effect.
		/// </summary>
		private void ctlListView_Enter(object sender, EventArgs e)
		{
		}

		private void ctlListView_Leave(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Subscribed in Attach and removed in Detach; both handlers are empty.
		/// </summary>
		private void MainMenu_Enter(object sender, EventArgs e)
		{
		}

		private void MainMenu_Leave(object sender, EventArgs e)
		{
		}
	}
}
