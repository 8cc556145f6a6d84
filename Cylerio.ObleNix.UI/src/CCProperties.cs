/*
 * Shows the rows of the project DataSet's "Property" table in a sorted list and edits one row at a
 * time through the main form's shared property grid. Callers must run AssignMainForm and
 * AssignProject before Attach, which hooks the menu and grid events and then loads the list;
 * Detach unhooks them. Picking one row builds an ObjProperty for the grid, and grid edits are
 * written back to that DataRow. Renames are first checked for clashes and passed to
 * Utility.UpdFKey. The context menu adds rows under the lowest free "PropertyN" name or deletes
 * the selected rows, and each change reports to the main form and rebuilds the list, with
 * SelectedRow carrying the selection across rebuilds.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;

using NETXP.Library;
using Utility = Cylerio.ObleNix.Library.Utility;
using NETXP.Controls.Bars;

namespace Cylerio.ObleNix.UI {
    public class CCProperties : UserControl, ICenterControl {
        private IContainer components;
        private Panel ctlMainPanel;
        private Label ctlLabelMain;
        private ListView ctlListView;
        private ImageList cmpImgListLV;
        /// <summary>
        /// Not created in InitializeComponent; Attach takes it from the main form, so any method
        /// that touches it only works after Attach.
        /// </summary>
        private PropertyGrid ctlPropertyGrid;
        private ColumnHeader cmpColName;
        private CommandContextMenu cmpContextMenu;
        private CommandBarSeparatorItem cmpCMSep1;
        private CommandBarButtonItem cmpCMDel;
        private ColumnHeader cmpColValue;
        /// <summary>
        /// Holds the icons used in place of cmpImgListLV when visual styles are off.
        /// </summary>
        private ImageList cmpImgListLVNA;
        private CommandBarButtonItem cmpCMNew;
        private IMainForm mainForm;
        /// <summary>
        /// Only its "Property" table is used, with the columns "Property" (the name) and "Value".
        /// </summary>
        private DataSet project;
        /// <summary>
        /// Holds the DataRow of the single selected item or of a row just added. PopulateList uses
        /// it to select that row again after the list is rebuilt.
        /// </summary>
        private object SelectedRow = null;

        public CCProperties() {
            InitializeComponent();
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCProperties));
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
            this.cmpImgListLVNA = new System.Windows.Forms.ImageList(this.components);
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
            this.ctlListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.cmpColName,
            this.cmpColValue});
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
            this.ctlListView.Enter += new System.EventHandler(this.ctlListView_Enter);
            this.ctlListView.Leave += new System.EventHandler(this.ctlListView_Leave);
            this.ctlListView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlListView_KeyUp);
            this.ctlListView.SelectedIndexChanged += new System.EventHandler(this.ctlListView_SelectedIndexChanged);
            // 
            // cmpColName
            // 
            this.cmpColName.Text = "Property";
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
            this.ctlLabelMain.Size = new System.Drawing.Size(480, 96);
            this.ctlLabelMain.TabIndex = 1;
            this.ctlLabelMain.Text = "This section allows you to change MSI properties. Properties are global variables " +
                "that MSI uses during an installation. Right-click the list below to create a new" +
                " path variable. Select an entry in the list to delete or modify the properties o" +
                "f a path variable. Do not use properties for passwords or other information that" +
                " must remain secure. The installer may write the value of a property into a log " +
                "or the system registry.";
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
            this.cmpCMNew.Text = "&New Property";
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
            // cmpImgListLVNA
            // 
            this.cmpImgListLVNA.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.cmpImgListLVNA.ImageSize = new System.Drawing.Size(16, 16);
            this.cmpImgListLVNA.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImgListLVNA.ImageStream")));
            this.cmpImgListLVNA.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // CCProperties
            // 
            this.Controls.Add(this.ctlMainPanel);
            this.Name = "CCProperties";
            this.Size = new System.Drawing.Size(480, 376);
            this.ctlMainPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        public void AssignMainForm(IMainForm m) {
            this.mainForm = m;
        }

        public void AssignProject(DataSet prj) {
            this.project = prj;
        }

        /// <summary>
        /// Needs AssignMainForm and AssignProject first. The property grid is shared with the main
        /// form, so its handler is added here and removed in Detach.
        /// </summary>
        public void Attach() {
            this.mainForm.MainMenu.Enter += new System.EventHandler(this.MainMenu_Enter);
            this.mainForm.MainMenu.Leave += new System.EventHandler(this.MainMenu_Leave);

            Utility.AddPropertiesItem(this.cmpContextMenu, this.mainForm);
            Utility.AttachEditMenu(this.mainForm, this.cmpContextMenu);

            this.ctlPropertyGrid = mainForm.PropertyGrid;
            this.ctlPropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.ctlPropertyGrid_PropertyValueChanged);
            // Loading here is what first enables the main panel, which the designer leaves
            // disabled.
            this.LoadData();
        }

        public void Detach() {
            this.mainForm.MainMenu.Enter -= new System.EventHandler(this.MainMenu_Enter);
            this.mainForm.MainMenu.Leave -= new System.EventHandler(this.MainMenu_Leave);

            // Each call undoes its counterpart in Attach: AddPropertiesItem with
            // DelPropertiesItem, and AttachEditMenu with DetachEditMenus.
            Utility.DelPropertiesItem(this.cmpContextMenu);
            Utility.DetachEditMenus(this.mainForm);

            // A new delegate for the same method and target removes the one added in Attach.
            this.ctlPropertyGrid.PropertyValueChanged -= new PropertyValueChangedEventHandler(this.ctlPropertyGrid_PropertyValueChanged);
        }

        /// <summary>
        /// Detaching first keeps the handlers from being added twice.
        /// </summary>
        public void RefreshContents() {
            this.Detach();
            this.Attach();
        }

        private void LoadData() {
            // The grid is shared, so this also clears whatever the main form last showed in it.
            this.ctlPropertyGrid.SelectedObject = null;
            this.cmpCMDel.Enabled = false;
            // Without visual styles the list uses the second image list.
            if (!UXTheme.IsThemed) {
                this.ctlListView.SmallImageList = this.cmpImgListLVNA;
                this.ctlListView.LargeImageList = this.cmpImgListLVNA;
            }
            this.ctlMainPanel.Enabled = true;
            // PopulateList clears the grid and the Delete item again, so after a reload neither
            // reflects the restored selection until the user selects again.
            this.PopulateList();
        }

        /// <summary>
        /// Callers have already changed the rows of the shared DataSet in place; this only tells
        /// the main form that the project changed.
        /// </summary>
        private void SaveData() {
            this.mainForm.ProjectChanged();
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                // The container holds the two image lists created with it. Child controls are
                // disposed through base.Dispose.
                if (components != null) {
                components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Fires only while the grid shows the ObjProperty from PopulateGrid, so the cast below and
        /// the single selected item hold.
        /// </summary>
        private void ctlPropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e) {
            ObjProperty obj = (ObjProperty)this.ctlPropertyGrid.SelectedObject;
            // Assumes one selected row; the grid only holds an object when exactly one item is
            // selected (see PopulateGrid).
            DataRow dr = (DataRow)this.ctlListView.SelectedItems[0].Tag;

            // Renames are checked against every row, case-sensitively. On a clash the method
            // returns before anything is written, so the table keeps the old name.
            if (e.ChangedItem.Label.Equals("Name")) {
                foreach (DataRow dr2 in this.project.Tables["Property"].Rows) {
                    if (dr2["Property"].ToString().Equals(e.ChangedItem.Value.ToString())) {
                        Msg.Notify(this, Application.ProductName, "Another property already exists with this name.");
                        // Puts the old name back on the grid object only; the DataRow has not been
                        // touched at this point.
                        obj.Name = e.OldValue.ToString();
                        this.ctlPropertyGrid.Refresh();
                        return;
                    }
                }
                // Runs with the old and new names before the row itself is renamed.
                Utility.UpdFKey(this.project, "Property", 1, e.OldValue.ToString(), e.ChangedItem.Value.ToString());
            }

            dr["Property"] = obj.Name;
            // Writes the edited value in the field form that PopulateGrid and PopulateList read
            // back by handing the stored text to LocalizableString.
            dr["Value"] = Utility.GetFieldFromString(obj.Value);
            this.SaveData();
            // Reloading rebuilds the list from the table, so the list text matches the stored row.
            LoadData();
        }

        private void ctlListView_KeyUp(object sender, KeyEventArgs e) {
            // Shift+F10 and the Apps key open the menu at the list's top-left corner.
            if ((e.Shift && e.KeyCode.Equals(Keys.F10)) || e.KeyCode.Equals(Keys.Apps)) {
                // The renderer is copied on every open, so the menu always matches the main form's
                // current command bar look.
                this.cmpContextMenu.Renderer = this.mainForm.CommandBarManager.Renderer;
                this.cmpContextMenu.Show(sender as Control, new Point(0, 0));
            }
        }

        private void ctlListView_MouseUp(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Right) {
                this.cmpContextMenu.Renderer = this.mainForm.CommandBarManager.Renderer;
                this.cmpContextMenu.Show(sender as Control, new Point(e.X, e.Y));
            }
        }

        private void PopulateGrid() {
            this.ctlPropertyGrid.SelectedObject = null;
            if (ctlListView.SelectedItems != null) {
                // Together these tests mean exactly one item. With two or more items selected, the
                // grid stays empty.
                if ((ctlListView.SelectedItems.Count > 0) && (ctlListView.SelectedItems.Count == 1)) {
                    ObjProperty prop = new ObjProperty();
                    DataRow dr = (DataRow)ctlListView.SelectedItems[0].Tag;
                    prop.Name = dr["Property"].ToString();
                    prop.Value = new LocalizableString(dr["Value"].ToString());
                    ctlPropertyGrid.SelectedObject = prop;
                }
            }
        }

        private void ctlListView_SelectedIndexChanged(object sender, EventArgs e) {
            ctlPropertyGrid.SelectedObject = null;
            cmpCMDel.Enabled = false;
            // Delete works on a multi-selection, but SelectedRow and the grid follow a single
            // selection only.
            SelectedRow = null;
            if (ctlListView.SelectedItems != null) {
                if (ctlListView.SelectedItems.Count > 0) {
                    if (ctlListView.SelectedItems.Count == 1) {
                        SelectedRow = ctlListView.SelectedItems[0].Tag;
                    }
                    // Delete is enabled for any non-empty selection, including several rows.
                    cmpCMDel.Enabled = true;
                    PopulateGrid();
                }
            }
        }

        /// <summary>
        /// Names are compared case-sensitively, so a row named "property1" does not block
        /// "Property1".
        /// </summary>
        private string CreateProperty() {
            // Each match restarts the scan with the next number, so the result is the lowest free
            // "PropertyN". Rows Property1 and Property2 give Property3; an empty table gives
            // Property1.
            int i = 1;
            // When the table has rows, the assignment inside the loop decides the result; this one
            // only matters for an empty table.
            string prop = "Property" + i;
            bool bcont;
            do {
                bcont = false;
                foreach (DataRow dr in project.Tables["Property"].Rows) {
                    prop = "Property" + i;
                    if (dr["Property"].ToString().Equals(prop)) {
                        bcont = true;
                        i++;
                        break;
                    }
                }
            } while (bcont);
            return prop;
        }

        /// <summary>
        /// The new row gets the value text "1". Saving and then reloading shows it in the list
        /// already selected.
        /// </summary>
        private void cmpCMNew_Click(object sender, EventArgs e) {
            // Storing the new row lets PopulateList select it again after the reload.
            SelectedRow = project.Tables["Property"].Rows.Add(new object[] { CreateProperty(), "1" });
            this.SaveData();
            this.LoadData();
        }

        private void PopulateList() {
            ctlListView.Items.Clear();
            ctlPropertyGrid.SelectedObject = null;
            cmpCMDel.Enabled = false;

            string val;
            ListViewItem lvi;
            // Every row is read here, so no rows in the Deleted state may remain in the table;
            // reading one would throw.
            foreach (DataRow dr in this.project.Tables["Property"].Rows) {
                val = null;
                // A value that cannot be decoded leaves the Value column blank instead of stopping
                // the load.
                try {
                    val = new LocalizableString(dr["Value"].ToString()).Text;
                }
                catch (Exception) { }
                // Every item uses image 0 from whichever image list LoadData picked.
                lvi = new ListViewItem(new string[] { dr["Property"].ToString(), val }, 0);
                lvi.Tag = dr;
                ctlListView.Items.Add(lvi);
                // Compares object references, so only the same DataRow instance is selected again.
                if (SelectedRow == lvi.Tag) {
                    lvi.Selected = true;
                }
            }
            // The list is sorted by name, so the reselected item can sit anywhere; this scrolls it
            // into view.
            if (ctlListView.SelectedItems != null) {
                if (ctlListView.SelectedItems.Count > 0) {
                    ctlListView.SelectedItems[0].EnsureVisible();
                }
            }
        }

        private void cmpCMDel_Click(object sender, EventArgs e) {
            // The Del shortcut can reach this handler even when the item is disabled. The check
            // makes it do nothing unless SelectedIndexChanged has seen at least one selected item.
            if (cmpCMDel.Enabled) {
                // Answering no leaves the table, the project and the list unchanged.
                if (Msg.AskIsYes(this, Application.ProductName, "Are you sure you want to delete the selected property or properties? This will not remove any references to each property.")) {
                    DataRow dr;
                    foreach (ListViewItem lvi in this.ctlListView.SelectedItems) {
                        dr = (DataRow)lvi.Tag;
                        // Marks rows only; the list items stay valid while the selection is
                        // walked.
                        dr.Delete();
                    }
                    // Commits the deletions so the rows leave the table before the list is
                    // rebuilt.
                    this.project.Tables["Property"].AcceptChanges();
                    this.SaveData();
                    this.LoadData();
                }
            }
        }

        private void ctlListView_Enter(object sender, EventArgs e) { }

        private void ctlListView_Leave(object sender, EventArgs e) { }

        /// <summary>
        /// Has no body; Attach subscribes it and Detach unsubscribes it together with
        /// MainMenu_Leave.
        /// </summary>
        private void MainMenu_Enter(object sender, EventArgs e) { }

        private void MainMenu_Leave(object sender, EventArgs e) { }
    }
}
