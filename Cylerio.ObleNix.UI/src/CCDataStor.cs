/*
 * Shows a project DataSet's binary resources in a tree and lets the user add one from a file,
 * remove one, or edit its name and data in the main form's property grid. Rows from the Binary
 * table go under the first root, and rows from the optional Icon table go under the second. The
 * caller runs AssignMainForm and AssignProject first, then Attach, which wires the menu and grid
 * handlers and calls LoadData; Detach removes those handlers again. Each edit changes the DataRow
 * in place, then calls SaveData, then LoadData to rebuild the tree. SelectedRow carries the
 * current selection across each rebuild.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using Cylerio.ObleNix.Plugins;

using NETXP.Library;
using NETXP.Controls;
using NETXP.Controls.Bars;

using Cylerio.ObleNix.Library;

using Utility = Cylerio.ObleNix.Library.Utility;


namespace Cylerio.ObleNix.UI
{
	public class CCDataStor : System.Windows.Forms.UserControl, ICenterControl
	{
        private System.Windows.Forms.Panel ctlMainPanel;
        private System.Windows.Forms.Label ctlLabelMain;
        private System.Windows.Forms.ImageList cmpImgListTV;
        private NETXP.Controls.Bars.CommandContextMenu cmpTreeContextMenu;
        private System.Windows.Forms.PropertyGrid ctlPropertyGrid;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMRemove;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMAddres;
        private System.Windows.Forms.TreeView ctlTreeView;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Gives access to the main menu, the shared property grid, the command bar renderer and
        /// ProjectChanged; it is null until AssignMainForm runs.
        /// </summary>
        IMainForm mainForm;

        /// <summary>
        /// Rows are read from and written to this DataSet directly; the Binary and Icon tables are
        /// expected to have Name and Data columns.
        /// </summary>
        DataSet project;

        /// <summary>
        /// Holds the DataRow of the last selected leaf, or null; PopulateTree matches it by
        /// reference, not by name.
        /// </summary>
        object SelectedRow;

		public CCDataStor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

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
        /// The tree starts with two roots: Files at index 0 with no image set, and Icons at index 1
        /// with image 1. PopulateTree and cmpCMAddres_Click depend on these positions and image
        /// indexes, and both menu items start disabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCDataStor));
            this.ctlMainPanel = new System.Windows.Forms.Panel();
            this.ctlTreeView = new System.Windows.Forms.TreeView();
            this.cmpImgListTV = new System.Windows.Forms.ImageList(this.components);
            this.ctlLabelMain = new System.Windows.Forms.Label();
            this.cmpTreeContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
            this.cmpCMAddres = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMRemove = new NETXP.Controls.Bars.CommandBarButtonItem();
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
            this.ctlTreeView.Location = new System.Drawing.Point(0, 64);
            this.ctlTreeView.Name = "ctlTreeView";
            this.ctlTreeView.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
                                                                                    new System.Windows.Forms.TreeNode("Files"),
                                                                                    new System.Windows.Forms.TreeNode("Icons", 1, 1)});
            this.ctlTreeView.Size = new System.Drawing.Size(480, 312);
            this.ctlTreeView.TabIndex = 5;
            this.ctlTreeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlTreeView_MouseUp);
            this.ctlTreeView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlTreeView_KeyUp);
            this.ctlTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ctlTreeView_AfterSelect);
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
            this.ctlLabelMain.Size = new System.Drawing.Size(480, 64);
            this.ctlLabelMain.TabIndex = 1;
            this.ctlLabelMain.Text = "Use the tree below to manage binary data stored in this project. Right-click a bi" +
                "nary resource in the tree to remove it. Select a binary resource to view its pro" +
                "perties and import/export its data. To add a new binary resource, right-click th" +
                "e tree and choose Add Resource.";
            this.ctlLabelMain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ctlLabelMain.Visible = false;
            // 
            // cmpTreeContextMenu
            // 
            this.cmpTreeContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
                                                                                                this.cmpCMAddres,
                                                                                                this.cmpCMRemove});
            // 
            // cmpCMAddres
            // 
            this.cmpCMAddres.Enabled = false;
            this.cmpCMAddres.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMAddres.Image")));
            this.cmpCMAddres.Shortcut = System.Windows.Forms.Shortcut.Ins;
            this.cmpCMAddres.Text = "&Add Resource";
            this.cmpCMAddres.Click += new System.EventHandler(this.cmpCMAddres_Click);
            // 
            // cmpCMRemove
            // 
            this.cmpCMRemove.Enabled = false;
            this.cmpCMRemove.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMRemove.Image")));
            this.cmpCMRemove.Shortcut = System.Windows.Forms.Shortcut.Del;
            this.cmpCMRemove.Text = "&Remove Resource";
            this.cmpCMRemove.Click += new System.EventHandler(this.cmpCMRemove_Click);
            // 
            // CCDataStor
            // 
            this.Controls.Add(this.ctlMainPanel);
            this.Name = "CCDataStor";
            this.Size = new System.Drawing.Size(480, 376);
            this.ctlMainPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        public void AssignMainForm( IMainForm m ){
            mainForm = m;
        }
        /// <summary>
        /// The DataSet is a reference, so every row change made here is a change to the caller's
        /// project.
        /// </summary>
        public void AssignProject( DataSet prj ){
            project = prj;
        }
        /// <summary>
        /// AssignMainForm and AssignProject must run first. ctlPropertyGrid must be set before
        /// LoadData, which clears its selection.
        /// </summary>
        public void Attach()
        {
            mainForm.MainMenu.Enter  += new System.EventHandler(this.MainMenu_Enter);
            mainForm.MainMenu.Leave  += new System.EventHandler(this.MainMenu_Leave);

            Utility.AddPropertiesItem( cmpTreeContextMenu , mainForm );
            Utility.AttachEditMenu( mainForm , cmpTreeContextMenu );

            // The grid belongs to the main form, not to this control, so Detach must unsubscribe
            // from it or edits made elsewhere would still reach this handler.
            ctlPropertyGrid = mainForm.PropertyGrid;

            ctlPropertyGrid.PropertyValueChanged    += new System.Windows.Forms.PropertyValueChangedEventHandler(this.ctlPropertyGrid_PropertyValueChanged);

            NETXP.Library.Utility.FixPropertyGridsAndTreeViews( ctlMainPanel );
            
            // Runs last so the grid field and menu handlers are in place before the grid is
            // cleared and the tree is filled.
            LoadData();

        }
        public void Detach()
        {
            // detach entry handlers from main menu
            mainForm.MainMenu.Enter -= new System.EventHandler(this.MainMenu_Enter);
            mainForm.MainMenu.Leave -= new System.EventHandler(this.MainMenu_Leave);

            // remove custom menu entries
            Utility.DelPropertiesItem( cmpTreeContextMenu );
            Utility.DetachEditMenus( mainForm );

            // A new delegate on the same method and instance compares equal, so this removes the
            // handler added in Attach.
            ctlPropertyGrid.PropertyValueChanged    -= new System.Windows.Forms.PropertyValueChangedEventHandler(this.ctlPropertyGrid_PropertyValueChanged);
        }
        public void RefreshContents()
        {
            // Detaching before reattaching keeps the handlers from being subscribed twice.
            Detach();
            Attach();
        }
        /// <summary>
        /// Disabling both items here is temporary; when PopulateTree reselects a node, AfterSelect
        /// turns them back on to match that node.
        /// </summary>
        private void LoadData()
        {
            ctlPropertyGrid.SelectedObject = null;

            cmpCMAddres.Enabled = false;
            cmpCMRemove.Enabled = false;

            PopulateTree();
        }

        private void PopulateTree()
        {
            ctlTreeView.SelectedNode = null;
            // Only the children of the roots are cleared, so the Files and Icons roots keep their
            // images.
            ctlTreeView.Nodes[0].Nodes.Clear();
            ctlTreeView.Nodes[1].Nodes.Clear();
            // Sorting is by text and also applies to the roots; "Files" sorts before "Icons", so
            // Nodes[0] and Nodes[1] still point to the same roots.
            ctlTreeView.Sorted = true;
            TreeNode n;
            foreach ( DataRow r in project.Tables["Binary"].Rows ){
                // Every leaf uses image 2, so a leaf's image never tells which table it came from;
                // the root's image does.
                n = new TreeNode( r["Name"].ToString() , 2 , 2 );
                n.Tag = r;
                ctlTreeView.Nodes[0].Nodes.Add( n );
                // Nodes are rebuilt on every load, so the previous selection is found again by
                // comparing row references.
                if ( n.Tag == SelectedRow )
                {
                    ctlTreeView.SelectedNode = n;
                }
            }
            // The Icon table is optional; without it the Icons root stays empty.
            if ( project.Tables.Contains("Icon") )
            {
                foreach ( DataRow r in project.Tables["Icon"].Rows ){
                    n = new TreeNode( r["Name"].ToString() , 2 , 2 );
                    n.Tag = r;
                    ctlTreeView.Nodes[1].Nodes.Add( n );
                    if ( n.Tag == SelectedRow )
                    {
                        ctlTreeView.SelectedNode = n;
                    }
                }
            }
            ctlTreeView.ExpandAll();
            if ( ctlTreeView.SelectedNode != null )
                ctlTreeView.SelectedNode.EnsureVisible();
        }
        /// <summary>
        /// Nothing is written here, because the rows were already changed; this only tells the main
        /// form that the project changed.
        /// </summary>
        private void SaveData()
        {
            mainForm.ProjectChanged();
        }
        #region Context Menu Handling


        private void ctlTreeView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Shift+F10 and the Apps key open the menu at the tree's top-left corner, since there
            // is no mouse position.
            if ( (e.Shift && e.KeyCode.Equals(Keys.F10)) | e.KeyCode.Equals(Keys.Apps))
            {
                cmpTreeContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
                cmpTreeContextMenu.Show( sender as Control , new System.Drawing.Point( 0 , 0 ) );
            }

        }

        private void ctlTreeView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if ( e.Button == MouseButtons.Right ){
                TreeNode nTemp = ctlTreeView.SelectedNode;
                // GetNodeAt returns null when the click misses every node, which leaves nothing
                // selected and disables both menu items.
                ctlTreeView.SelectedNode = ctlTreeView.GetNodeAt( e.X , e.Y );

                // this handles Right-Clicking on a TreeView Without first clicking the Node.
                if ( nTemp != ctlTreeView.SelectedNode )
                    ctlTreeView_AfterSelect( ctlTreeView , new TreeViewEventArgs(ctlTreeView.SelectedNode) );

                cmpTreeContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
                cmpTreeContextMenu.Show( sender as Control , new System.Drawing.Point( e.X , e.Y ) );
            }

        }
        #endregion
        #region Property Grid Handling


        /// <summary>
        /// The grid edits an ObjBinary built from the row, not the row itself. Changes reach the
        /// row only through ctlPropertyGrid_PropertyValueChanged, and calling this again discards
        /// any unsaved grid value.
        /// </summary>
        private void PopulateGrid( DataRow r )
        {
            ObjBinary s = new ObjBinary();
            s.Name = r["Name"].ToString();
            // A null or DBNull Data leaves the object's Data at its default.
            if ( r["Data"] != null && r["Data"] != DBNull.Value )
                s.Data = (byte[])r["Data"];
            ctlPropertyGrid.SelectedObject = s;
        }

        /// <summary>
        /// This is also called directly from MouseUp, possibly with a null node, so it reads
        /// SelectedNode and ignores e.
        /// </summary>
        private void ctlTreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            if ( ctlTreeView.SelectedNode != null ){
                cmpCMAddres.Enabled = true;
                // Root nodes carry no Tag, so they allow Add but not Remove and clear the grid.
                if ( ctlTreeView.SelectedNode.Tag != null ){
                    cmpCMRemove.Enabled = true;
                    SelectedRow = ctlTreeView.SelectedNode.Tag;
                    PopulateGrid( ctlTreeView.SelectedNode.Tag as DataRow );
                }
                else {
                    cmpCMRemove.Enabled = false;
                    ctlPropertyGrid.SelectedObject = null;
                    SelectedRow = null;
                }
            }
            else {
                cmpCMAddres.Enabled = false;
                cmpCMRemove.Enabled = false;
                SelectedRow = null;
                ctlPropertyGrid.SelectedObject = null;
            }
        }
        private void ctlPropertyGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
            ObjBinary objBinary  = (ObjBinary) ctlPropertyGrid.SelectedObject;
            // Only a selected leaf puts an object in the grid, so the Tag here is a DataRow.
            DataRow r = (DataRow)ctlTreeView.SelectedNode.Tag;
            if ( e.ChangedItem.Label.Equals("Name") ){
                // An unchanged name returns early; otherwise the filter below would match this row
                // itself and report a false duplicate.
                if ( e.ChangedItem.Value.ToString().Equals(e.OldValue.ToString() ) ) return;
                // check for unique name
                if ( r.Table.Select( "Name='" + e.ChangedItem.Value.ToString().Replace( "'" , "''" ) + "'" ).Length > 0 ){
                    Msg.Notify( this , Application.ProductName , "The specified name is not unique." );
                    PopulateGrid( r );
                    return;
                }
                // The grid has already written the new name into objBinary, so it is copied from
                // there into the row.
                r["Name"]   = objBinary.Name;
                SaveData();
                // Reloading rebuilds the tree; SelectedRow is kept, so the same row is reselected
                // and shown in the grid again.
                LoadData();
                return;
            }
            // Any change other than Name is taken as a change to Data.
            r["Data"]   = objBinary.Data;
            SaveData();
            LoadData();

        }
        #endregion
        /// <summary>
        /// Acting only while the item is enabled means a leaf is selected, so SelectedNode.Tag is a
        /// DataRow.
        /// </summary>
        private void cmpCMRemove_Click(object sender, System.EventArgs e)
        {
            if ( cmpCMRemove.Enabled ){
                if ( Msg.AskIsYes( this , Application.ProductName , "Are you sure you want to delete the selected resource? All references to it will become invalid." ) ){
                    DataRow      row = ctlTreeView.SelectedNode.Tag as DataRow;
                    // Removing the row comes first so the cleanup calls below no longer see it.
                    row.Table.Rows.Remove( row );
                    Utility.RemoveUnreferencedBinaries( project );
                    Utility.RemoveUnreferencedIcons();
                    SaveData();
                    LoadData();
                }
            }
        }
        /// <summary>
        /// Returns the first "&lt;table&gt;&lt;n&gt;" name, counting from 1, that no row in the
        /// table uses. Each match bumps n and rescans from the start. With Binary1 and Binary2
        /// present this gives Binary3; an empty table skips the loop and keeps the value set just
        /// below.
        /// </summary>
        private string NewResID( string table )
        {
            int i = 1;
            string r = table + i;
            bool Found = false;
            do 
            {
                Found = false;
                // Names are compared with an exact, case-sensitive Equals, so "binary1" does not
                // block "Binary1".
                foreach( DataRow row in project.Tables[table].Rows)
                {
                    r = table + i.ToString();
                    if ( row["Name"].ToString().Equals( r ) )
                    {
                        Found = true;
                        i++;
                        break;
                    }
                }
            }while (Found);
            return r;
        }
        /// <summary>
        /// The target table is chosen by image index. With a leaf selected the parent root's image
        /// decides; with a root selected its own image does. A Files leaf gives 0 and adds to
        /// Binary, and an Icons leaf gives 1 and adds to Icon.
        /// </summary>
        private void cmpCMAddres_Click(object sender, System.EventArgs e)
        {
            if ( cmpCMAddres.Enabled ){
                int imageIndex = 0;
                if ( ctlTreeView.SelectedNode.Tag != null )
                {
                    imageIndex = ctlTreeView.SelectedNode.Parent.ImageIndex;
                }
                else 
                {
                    imageIndex = ctlTreeView.SelectedNode.ImageIndex;
                }

                // Leaf nodes use image 2, so the index comes from the root. The Files root has no
                // index set (at most 0) and the Icons root uses 1, which picks the target table
                // below.
                if (imageIndex <= 1 ) 
                {

                    // Any file can be chosen, and only its path is passed to Utility.NewBinary.
                    OpenFileDialog o = new OpenFileDialog();
                    o.Filter = "All Files|*.*";
                    o.RestoreDirectory = true;
                    if ( o.ShowDialog(this) == DialogResult.OK ){
                        string filePath = o.FileName;
                        if ( imageIndex <= 0 )
                        {
                            // Values go in column order, generated name first, then the file's
                            // data.
                            project.Tables["Binary"].Rows.Add( new object[2] { NewResID("Binary") , Utility.GetFieldFromBinary( Utility.NewBinary( filePath ) ) } );
                            SaveData();
                            LoadData();
                        }
                        else if ( imageIndex == 1 )
                        {
                            // Some databases have no Icon table, so the Icons root can be chosen
                            // even though nothing can be stored there.
                            if ( project.Tables.Contains("Icon") )
                            {
                                // The new row gets an Icon-prefixed name that is unique within the
                                // Icon table only.
                                project.Tables["Icon"].Rows.Add( new object[2] { NewResID("Icon") , Utility.GetFieldFromBinary( Utility.NewBinary( filePath ) ) } );
                                SaveData();
                                LoadData();
                            }
                            else 
                            {
                                Msg.Notify( this , Application.ProductName , "You cannot add an icon to this type of database." );
                            }
                        }
                    }
                }
            }
        }

        private void ctlTreeView_Enter(object sender, System.EventArgs e)
        {
        }

        private void ctlTreeView_Leave(object sender, System.EventArgs e)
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
