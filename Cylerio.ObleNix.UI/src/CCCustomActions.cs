/*
 * Lists the rows of the project's "CustomAction" table in a tree and shows the selected row as a
 * typed action object in the main form's shared property grid, where its fields can be edited. A
 * context menu adds, reconfigures, renames and deletes actions. AssignMainForm and AssignProject
 * must run before Attach, which hooks main-form events and loads the tree, and Detach undoes that
 * wiring. Most edits write to the DataRow, call mainForm.ProjectChanged through SaveData and then
 * rebuild the tree, with SelectedRow carrying the selection across the rebuild. Renames are
 * propagated by Library.Utility.UpdFKey, and deletions cascade through a fixed list of referencing
 * tables.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace Cylerio.ObleNix.UI {
	/// <summary>
	/// View/edit custom actions.
	/// </summary>
	public class CCCustomActions : System.Windows.Forms.UserControl, Library.ICenterControl {

        private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel ctlMainPanel;
		private System.Windows.Forms.Label ctlLabelMain;
		private System.Windows.Forms.ImageList cmpImgListTV;
        private NETXP.Controls.Bars.CommandContextMenu cmpTreeContextMenu;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMDelete;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMRename;
        private System.Windows.Forms.PropertyGrid ctlPropertyGrid;
        private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSepA;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMNewaction;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMConfig;
        private System.Windows.Forms.TreeView ctlTreeView;

        private Plugins.IMainForm mainForm;
        private DataSet project;
        /// <summary>
        /// The DataRow behind the selected node, or null. PopulateTree compares node tags to it by
        /// reference to reselect a row after rebuilding, and cmpCMNewaction_Click sets it to a new
        /// row so that row comes up selected.
        /// </summary>
        private Object SelectedRow;

		/// <summary>Basic Constructor.</summary>
		public CCCustomActions() {
            InitializeComponent();
        }

		/// <summary>Release allocated resources.</summary>
		protected override void Dispose(bool disposing) {
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCCustomActions));
            this.ctlMainPanel = new System.Windows.Forms.Panel();
            this.ctlTreeView = new System.Windows.Forms.TreeView();
            this.cmpImgListTV = new System.Windows.Forms.ImageList(this.components);
            this.ctlLabelMain = new System.Windows.Forms.Label();
            this.cmpTreeContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
            this.cmpCMNewaction = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMConfig = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMSepA = new NETXP.Controls.Bars.CommandBarSeparatorItem();
            this.cmpCMDelete = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMRename = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.ctlMainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctlMainPanel
            // 
            this.ctlMainPanel.Controls.Add(this.ctlTreeView);
            this.ctlMainPanel.Controls.Add(this.ctlLabelMain);
            this.ctlMainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlMainPanel.Location = new System.Drawing.Point(0, 0);
            this.ctlMainPanel.Name = "ctlMainPanel";
            this.ctlMainPanel.Size = new System.Drawing.Size(480, 376);
            this.ctlMainPanel.TabIndex = 1;
            // 
            // ctlTreeView
            // 
            this.ctlTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlTreeView.HideSelection = false;
            this.ctlTreeView.ImageList = this.cmpImgListTV;
            this.ctlTreeView.LabelEdit = true;
            this.ctlTreeView.Location = new System.Drawing.Point(0, 56);
            this.ctlTreeView.Name = "ctlTreeView";
            this.ctlTreeView.Size = new System.Drawing.Size(480, 320);
            this.ctlTreeView.TabIndex = 5;
            this.ctlTreeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlTreeView_MouseUp);
            this.ctlTreeView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlTreeView_KeyUp);
            this.ctlTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ctlTreeView_AfterSelect);
            this.ctlTreeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.ctlTreeView_AfterLabelEdit);
            this.ctlTreeView.Leave += new System.EventHandler(this.ctlTreeView_Leave);
            this.ctlTreeView.Enter += new System.EventHandler(this.ctlTreeView_Enter);
            // 
            // cmpImgListTV
            // 
            this.cmpImgListTV.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.cmpImgListTV.ImageSize = new System.Drawing.Size(16, 16);
            this.cmpImgListTV.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImgListTV.ImageStream")));
            this.cmpImgListTV.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ctlLabelMain
            // 
            this.ctlLabelMain.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlLabelMain.Location = new System.Drawing.Point(0, 0);
            this.ctlLabelMain.Name = "ctlLabelMain";
            this.ctlLabelMain.Size = new System.Drawing.Size(480, 56);
            this.ctlLabelMain.TabIndex = 1;
            this.ctlLabelMain.Text = "Use the list below to manage custom actions. Right-click and choose New Action to" +
                " create a new custom action using the Custom Action Wizard. Select a custom act" +
                "ion from the list to modify its properties. Press F2 to rename a selected action" +
                ".";
            this.ctlLabelMain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ctlLabelMain.Visible = false;
            // 
            // cmpTreeContextMenu
            // 
            this.cmpTreeContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
            this.cmpCMNewaction,
            this.cmpCMConfig,
            this.cmpCMSepA,
            this.cmpCMDelete,
            this.cmpCMRename});
            // 
            // cmpCMNewaction
            // 
            this.cmpCMNewaction.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMNewaction.Image")));
            this.cmpCMNewaction.Shortcut = System.Windows.Forms.Shortcut.Ins;
            this.cmpCMNewaction.Text = "New &Action...";
            this.cmpCMNewaction.Click += new System.EventHandler(this.cmpCMNewaction_Click);
            // 
            // cmpCMConfig
            // 
            this.cmpCMConfig.Enabled = false;
            this.cmpCMConfig.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMConfig.Image")));
            this.cmpCMConfig.Text = "&Configure...";
            this.cmpCMConfig.Click += new System.EventHandler(this.cmpCMConfig_Click);
            // 
            // cmpCMDelete
            // 
            this.cmpCMDelete.Enabled = false;
            this.cmpCMDelete.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDelete.Image")));
            this.cmpCMDelete.Shortcut = System.Windows.Forms.Shortcut.Del;
            this.cmpCMDelete.Text = "&Delete";
            this.cmpCMDelete.Click += new System.EventHandler(this.cmpCMDelete_Click);
            // 
            // cmpCMRename
            // 
            this.cmpCMRename.Enabled = false;
            this.cmpCMRename.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMRename.Image")));
            this.cmpCMRename.Shortcut = System.Windows.Forms.Shortcut.F2;
            this.cmpCMRename.Text = "&Rename";
            this.cmpCMRename.Click += new System.EventHandler(this.cmpCMRename_Click);
            // 
            // CCCustomActions
            // 
            this.Controls.Add(this.ctlMainPanel);
            this.Name = "CCCustomActions";
            this.Size = new System.Drawing.Size(480, 376);
            this.ctlMainPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion 


        #region Control Interface

		/// <summary>
		/// Assign a main form to this control.
		/// </summary>
		public void AssignMainForm( Plugins.IMainForm m ) {
			this.mainForm = m;
		}

		/// <summary>
		/// Set project.
		/// </summary>
		public void AssignProject( DataSet prj ) {
			this.project =  prj;
		}

		/// <summary>
		/// Initialize control
		/// </summary>
		public void Attach() {
			// Detach removes these with fresh delegates, which works because delegate removal
			// matches on target and method rather than on instance.
			mainForm.MainMenu.Enter += new EventHandler(MainMenu_Enter);
			mainForm.MainMenu.Leave += new EventHandler(MainMenu_Leave);

			Library.Utility.AddPropertiesItem(cmpTreeContextMenu, mainForm);
			Library.Utility.AttachEditMenu( mainForm, cmpTreeContextMenu );

			// The grid belongs to the main form, so the handler added here is removed in Detach so
			// that it stops reacting to grid edits once this control is detached.
			ctlPropertyGrid = mainForm.PropertyGrid;
			ctlPropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);

			LoadData();
		}


		/// <summary>
		/// Detach this control from the main form.
		/// </summary>
		public void Detach() {
			mainForm.MainMenu.Enter -= new EventHandler(MainMenu_Enter);
			mainForm.MainMenu.Leave -= new EventHandler(MainMenu_Leave);

			Library.Utility.DelPropertiesItem(cmpTreeContextMenu);
			Library.Utility.DetachEditMenus( mainForm );
			ctlPropertyGrid.PropertyValueChanged -= new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
		}


		/// <summary>
		/// Control contents was changed, and should be refreshed.
		/// </summary>
		public void RefreshContents() {
			// Running Detach and then Attach reloads the data and rewires each handler once,
			// without stacking duplicate subscriptions.
			Detach();
			Attach();
		}


		/// <summary>
		/// Initialize without TreeNode
		/// </summary>
		private void InitializeNoTree() {
			ctlPropertyGrid.SelectedObject = null;
			// Refreshes the grid and menu states for the current node without rebuilding the tree.
			// It is used after an in-place label rename, where the node's text is already updated
			// by the edit itself.
			this.ctlTreeView_AfterSelect( ctlTreeView, new TreeViewEventArgs( ctlTreeView.SelectedNode, TreeViewAction.Unknown ) );
		}


		/// <summary>
		/// Load data into form.
		/// </summary>
		private void LoadData() {
			ctlPropertyGrid.SelectedObject = null;
			cmpCMDelete.Enabled = false;
			cmpCMRename.Enabled = false;
			cmpCMConfig.Enabled = false;
			PopulateTree();
		}


		/// <summary>
		/// Populate the treeview control.
		/// </summary>
		private void PopulateTree() {
			// The selection is kept across Clear, so that a selection handler that resets
			// SelectedRow while the nodes are cleared does not lose it.
			Object so = SelectedRow;
			ctlTreeView.Nodes.Clear();
			SelectedRow = so;
			TreeNode n;

			// Each row becomes a root node with image 0 and the row itself as its Tag, which the
			// selection, delete and rename code cast back to DataRow.
			foreach (DataRow dr in project.Tables["CustomAction"].Rows) {
				n = new TreeNode( dr["Action"].ToString(), 0, 0 );
				n.Tag = dr;
				ctlTreeView.Nodes.Add( n );
				if (n.Tag == SelectedRow) {
					ctlTreeView.SelectedNode = n;
				}
			}

			ctlTreeView.ExpandAll();
			if (ctlTreeView.SelectedNode != null) {
				ctlTreeView.SelectedNode.EnsureVisible();
			}
		}


		/// <summary>
		/// Save data into table.
		/// </summary>
		private void SaveData() {
			mainForm.ProjectChanged();
		}


		/// <summary>
		/// Keyboard handler. Shift+F10, Context key.
		/// </summary>
		private void ctlTreeView_KeyUp( Object sender, KeyEventArgs e ) {
			// Because && binds tighter than ||, this matches either Shift+F10 or the Apps key on
			// its own. The menu opens at the tree's top-left corner.
			if (e.Shift && e.KeyCode.Equals( Keys.F10 ) || e.KeyCode.Equals( Keys.Apps )) {
				cmpTreeContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpTreeContextMenu.Show( sender as Control, new Point( 0, 0 ) );
				}
			}


		/// <summary>
		/// Mouse handler. Right Mouse Button tasks.
		/// </summary>
		private void ctlTreeView_MouseUp( Object sender, MouseEventArgs e ) {
			if (e.Button == MouseButtons.Right) {
				TreeNode old = ctlTreeView.SelectedNode;
				// GetNodeAt returns null over empty space, which clears the selection. AfterSelect
				// is then run so that the menu items are disabled before the menu opens.
				ctlTreeView.SelectedNode = ctlTreeView.GetNodeAt( e.X, e.Y );
				if (old != ctlTreeView.SelectedNode) {
					ctlTreeView_AfterSelect( ctlTreeView, new TreeViewEventArgs( ctlTreeView.SelectedNode ) );
				}
				cmpTreeContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpTreeContextMenu.Show( sender as Control, new Point( e.X, e.Y ) );
			}
		}

		/// <summary>
		/// Strip the extended action type to the base type.
		/// </summary>
		public static int GetBaseActionType(int type) {
			// Subtracts each flag from 16384 down to 64 at most once. For inputs from 0 to 32767
			// this equals type & 63. For example, 3089 loses 2048 and then 1024, leaving 17.
			if (type >= 16384) {
				type -= 16384;
			}

			if (type >= 8192) {
				type -= 8192;
			}

			if (type >= 4096) {
				type -= 4096;
			}

			if (type >= 2048) {
				type -= 2048;
			}

			if (type >= 1024) {
				type -= 1024;
			}

			if (type >= 512) {
				type -= 512;
			}

			if (type >= 256) {
				type -= 256;
			}

			if (type >= 128) {
				type -= 128;
			}

			if (type >= 64) {
				type -= 64;
			}

			return type;
		}

		/// <summary>
		/// Load selected object into grid.
		/// </summary>
		private void PopulateGrid(DataRow r) {
			ObjBaseAction rec;

			// The type is parsed from the row's text. Any base code not listed falls back to a
			// plain ObjBaseAction.
			int type = GetBaseActionType(int.Parse(r["Type"].ToString()));
			switch (type) {
				case 1:
					rec = new ObjCADllBinary();
					break;
				case 17:
					rec = new ObjCADllFile();
					break;
				case 2:
					rec = new ObjCAExeBinary();
					break;
				case 18:
					rec = new ObjCAExeFile();
					break;
				case 34:
					rec = new ObjCAExeDirectory();
					break;
				case 50:
					rec = new ObjCAExeProperty();
					break;
				case 19:
					rec = new ObjCAError();
					break;
				case 5:
					rec = new ObjCAJScriptBinary();
					break;
				case 21:
					rec = new ObjCAJScriptFile();
					break;
				case 37:
					rec = new ObjCAJScriptText();
					break;
				case 53:
					rec = new ObjCAJScriptProperty();
					break;
				case 6:
					rec = new ObjCAVBScriptBinary();
					break;
				case 22:
					rec = new ObjCAVBScriptFile();
					break;
				case 38:
					rec = new ObjCAVBScriptText();
					break;
				case 54:
					rec = new ObjCAVBScriptProperty();
					break;
				case 51:
					rec = new ObjCASetProperty();
					break;
				case 35:
					rec = new ObjCASetDirectory();
					break;
				case 7:
					rec = new ObjCANestedSubstorage();
					break;
				case 23:
					rec = new ObjCANestedSource();
					break;
				case 39:
					rec = new ObjCANestedProduct();
					break;

				default:
					rec = new ObjBaseAction();
					break;
			}
			rec.Name = r["Action"].ToString();

			// A null column yields an empty string through DBNull.ToString. The catch blocks leave
			// the property at its default if reading the column throws.
			try { rec.Source = r["Source"].ToString(); } catch (Exception) { }
			try { rec.Target = r["Target"].ToString(); } catch (Exception) { }

			// The grid edits this separate object. ctlPropertyGrid_PropertyValueChanged copies the
			// changes back into the row.
			ctlPropertyGrid.SelectedObject = rec;
		}


		/// <summary>
		/// Item selected.
		/// </summary>
		private void ctlTreeView_AfterSelect( Object sender, TreeViewEventArgs e ) {
			// Everything is reset first, so with no node selected the menu items stay disabled and
			// the grid stays empty.
			ctlPropertyGrid.SelectedObject = null;
			cmpCMDelete.Enabled = false;
			cmpCMRename.Enabled = false;
			cmpCMConfig.Enabled = false;
			SelectedRow = null;
			
			if (ctlTreeView.SelectedNode != null) {
				cmpCMDelete.Enabled = true;
				cmpCMRename.Enabled = true;
				cmpCMConfig.Enabled = true;

				DataRow r = (DataRow)ctlTreeView.SelectedNode.Tag;
				PopulateGrid(r);
				SelectedRow = r;
			}
		}


		/// <summary>
		/// Remove references to item.
		/// </summary>
		private void DeleteFKeyTables(string action) {
			// These tables refer to actions by name. Billboard rows are kept with their Action
			// cleared, while matching rows in the other tables are deleted. Doubling single quotes
			// escapes the name inside the Select filter expression.
			string[] FKTables = new string[] {
				"ActionText",
				"AdminExecuteSequence",
				"AdminUISequence",
				"AdvtExecuteSequence",
				"AdvtUISequence",
				"Billboard",
				"InstallExecuteSequence",
				"InstallUISequence"
			};

			foreach (string tablename in FKTables) {
				foreach (DataRow check in project.Tables[tablename].Select( "Action='" + action.Replace( "'", "''" ) + "'" )) {
					if (tablename.Equals( "Billboard" )) {
						check["Action"] = null;
					}
					else {
						check.Delete();
					}
				}
				// AcceptChanges commits the deletions, so the rows leave the table at once instead
				// of lingering in the Deleted state.
				project.Tables[tablename].AcceptChanges();
			}
		}


		/// <summary>
		/// Delete current component.
		/// </summary>
		private void cmpCMDelete_Click(Object sender, EventArgs e) {
			if (cmpCMDelete.Enabled) {
				if (NETXP.Library.Msg.AskIsYes( this, Application.ProductName, "Are you sure you wish to delete the selected action and all references to it?" )) {
					DataRow r = (DataRow)ctlTreeView.SelectedNode.Tag;
					// Once deleted and accepted, the row no longer yields its values, which is why
					// the name for the cascade comes from the node's Text.
					r.Delete();
					project.Tables["CustomAction"].AcceptChanges();

					DeleteFKeyTables( ctlTreeView.SelectedNode.Text );

					SaveData();
					LoadData();
				}
			}
		}

		/// <summary>
		/// Rename current component.
		/// </summary>
		private void cmpCMRename_Click( Object sender, EventArgs e ) {
			if (cmpCMRename.Enabled && ctlTreeView.SelectedNode != null) {
				ctlTreeView.SelectedNode.BeginEdit();
			}
		}


		/// <summary>
		/// Validate the entered name to ensure that validity
		/// and uniqueness are met.
		/// </summary>
		private void ctlTreeView_AfterLabelEdit( Object sender, NodeLabelEditEventArgs e ) {
			DataRow r = (DataRow)e.Node.Tag;
			string oldName = e.Node.Text;
			string newName = e.Label;

			// e.Label is null when the user leaves the text unchanged or cancels the edit.
			if (newName == null || newName.Length <= 0 || e.CancelEdit) {
				e.CancelEdit = true;
				return;
			}

			if (oldName.Equals( newName )) { e.CancelEdit = true; return; }

			if (Library.Utility.IsValidIdentifier( newName )) {
				// The uniqueness check runs against every row, including the one being renamed. An
				// unchanged name has already returned above, so it cannot collide with itself.
				if (project.Tables["CustomAction"].Select( "Action='" + newName.Replace( "'", "''" ) + "'" ).Length > 0) {
					NETXP.Library.Msg.Notify( this, Application.ProductName, "The name specified for this custom action is not unique." );
					e.CancelEdit = true;
					return;
				}

				if (Library.Utility.StandardActions.Contains( newName )) {
					NETXP.Library.Msg.Notify( this, Application.ProductName, "The name specified is the name of a standard action." );
					e.CancelEdit = true;
					return;
				}

                // The edit is not cancelled, so the node keeps the typed text. UpdFKey rewrites
                // references to oldName across the project, and InitializeNoTree rebuilds the grid
                // object so it shows the new name.
                r["Action"] = newName;
                Library.Utility.UpdFKey( project, "CustomAction", 1, oldName, newName );
				SaveData();
                InitializeNoTree();
			}
			else {
				NETXP.Library.Msg.Notify( this, Application.ProductName, "The name specified contains unsupported characters." );
				e.CancelEdit = true;
			}
		}


		/// <summary>
		/// Handle chamge to the grid.
		/// </summary>
		private void ctlPropertyGrid_PropertyValueChanged( Object s, PropertyValueChangedEventArgs e ) {
			// This is the grid's copy of the rename path. On rejection, PopulateGrid rebuilds the
			// grid object from the unchanged row, which puts the old name back on screen.
			DataRow r = (DataRow)ctlTreeView.SelectedNode.Tag;

			if (e.ChangedItem.Label.Equals( "Name" )) {
				string oldName = e.OldValue.ToString();
				string newName = e.ChangedItem.Value.ToString();

				if (newName == null || newName.Length <= 0) { return; }

				if (oldName.Equals( newName )) { return; }

				if (project.Tables["CustomAction"].Select( "Action='" + newName.Replace( "'", "''" ) + "'" ).Length > 0) {
					NETXP.Library.Msg.Notify( this, Application.ProductName, "The name specified for this custom action is not unique." );
					PopulateGrid( r );
					return;
				}

				if (Library.Utility.StandardActions.Contains( newName )) {
					NETXP.Library.Msg.Notify( this, Application.ProductName, "The name specified is the name of a standard action." );
					PopulateGrid( r );
					return;
				}

				r["Action"] = newName;

				Library.Utility.UpdFKey( project, "CustomAction", 1, oldName, newName );

				SaveData();
				LoadData();
			}
			else {
				// For any property other than Name, both Source and Target are written back from
				// the grid object, whichever of them changed.
				ObjBaseAction cca = (ObjBaseAction)ctlPropertyGrid.SelectedObject;
				r["Source"] = cca.Source;
				r["Target"] = cca.Target;

				SaveData();
				LoadData();
			}
		}


		#region Utility Functions
		/// <summary>
		/// Create a unique key for new row.
		/// </summary>
		private String CreateActionKey() {
			// A matching name increments num and restarts the scan, and the loop ends after a full
			// pass finds no match. With NewCustomAction1 and NewCustomAction2 present, the result
			// is NewCustomAction3. An empty table keeps the initial NewCustomAction1.
			int num = 1;
			string val = "NewCustomAction" + num;
			bool found = false;

			do {
				found = false;
				foreach (DataRow r in project.Tables["CustomAction"].Rows) {
					val = "NewCustomAction" + num;
					if (r["Action"].ToString().Equals( val )) { found = true; num++; break; }
				}
			}
			while (found);

			return val;
		}
 

		/// <summary>
		/// Add the new custom action.
		/// </summary>
		private void cmpCMNewaction_Click(Object sender, EventArgs e) {
			CustomAction ca = new CustomAction();
		
			if (ca.ShowDialog( this ) != DialogResult.Cancel) {
				// A Type of 0 from the dialog is treated as no choice, and nothing is added.
				if (ca.Type == 0) { return; }
				// The values fill the columns by position, so this array must follow the table's
				// column order. Rows.Add returns the new row, which becomes the selection after
				// LoadData.
				SelectedRow = project.Tables["CustomAction"].Rows.Add(new Object[] {
					CreateActionKey(),
					ca.Type,
					null,
					null
				} );
				SaveData();
				LoadData();
			}
		}


		/// <summary>
		/// Configure current action and save counter data.
		/// </summary>
		private void cmpCMConfig_Click(Object sender, EventArgs e) {
			if (cmpCMConfig.Enabled) {
				DataRow r = (DataRow)ctlTreeView.SelectedNode.Tag;

				CustomAction ca = new CustomAction();
				int prev = int.Parse(r["Type"].ToString());
				ca.Type = int.Parse(r["Type"].ToString());

				if (ca.ShowDialog( this ) != DialogResult.Cancel) {
					if (ca.Type == 0) { return; }
					r["Type"] = ca.Type;

					int oldbase = prev;
					int bv;

					// Remove Extended values bits.
					for (bv = 64; bv <= 16384; bv *= 2) {
						if ((prev & bv) == bv) {
							oldbase ^= bv;
						}
					}

					int newbase = ca.Type;

					// Remove extended value bits.
					for (int bvc = 64; bvc <= 16384; bvc *= 2) {
						// For example, a new type of 3106 gives a base of 34. Set against an old
						// base of 17, that difference clears Source and Target below.
						if ((ca.Type & bvc) == bvc) {
							newbase ^= bvc;
						}
					}

					// If you change the type of the custom action to something that requires different
					// information in the Source and Target columns, the Windows Installer service
					// generally issues an error message and does not run the custom action. To
					// avoid errors, the recommended practice is to clear the Source and Target columns
					// when you change the content in the Type column.

					if (newbase != oldbase) {
						r["Source"] = null;
						r["Target"] = null;
					}

					SaveData();
					LoadData();
				}
			}
		}

		#endregion

		/// <summary>
		/// These handlers are subscribed in InitializeComponent and Attach, so they must exist even
		/// though they have no body.
		/// </summary>
		private void ctlTreeView_Enter( object sender, System.EventArgs e ) { } // Unused events.
		private void ctlTreeView_Leave( object sender, System.EventArgs e ) { }
		private void MainMenu_Enter( object sender, System.EventArgs e ) { }
		private void MainMenu_Leave( object sender, System.EventArgs e ) { }

		#endregion
	}
}
