/*
 * Shows the project's features and components as an editable tree and writes every edit straight
 * back into the tables of a DataSet. The host must call AssignMainForm and AssignProject before
 * Attach, because Attach borrows the main form's property grid and then calls LoadData. Each menu,
 * drag or rename handler changes rows in the "Feature", "FeatureComponents" or "Component" tables.
 * It then calls SaveData to tell the main form, and LoadData to rebuild the whole tree from those
 * tables. Feature nodes carry an ObjFeature in Tag, component nodes carry an ObjComp, and the
 * "Product" root has a null Tag. Handlers use these to decide what an action applies to.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Collections.Specialized;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using NETXP.Library;
using StringCollection = System.Collections.Specialized.StringCollection;
using NETXP.Win32;
using NETXP.Controls;
using NETXP.Controls.Bars;
using NETXP.Controls.Docking;
using NETXP.Forms;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;
using Cylerio.Support;
using Utility = Cylerio.ObleNix.Library.Utility;

namespace Cylerio.ObleNix.UI
{
    /// <summary>
    /// User control for the product's feature tree; ICenterControl is the host's contract for
    /// Attach, Detach and data assignment.
    /// </summary>
    public class CCProdFeat : UserControl, ICenterControl
    {
        #region Fields

        private IContainer components;
        /// <summary>
        /// Set by AssignMainForm; Attach, Detach, SaveData and the menu handlers dereference it, so
        /// it must be assigned first.
        /// </summary>
        private IMainForm mainForm;
        /// <summary>
        /// Level one is the single "Product" root with a null Tag, feature nodes use image 1 with
        /// an ObjFeature Tag, and component nodes use image 2 with an ObjComp Tag.
        /// </summary>
        private TreeViewEx ctlTreeView;
        /// <summary>
        /// Not created here: Attach takes the main form's shared grid, so this stays null until the
        /// first Attach.
        /// </summary>
        private PropertyGrid ctlPropertyGrid;
        private ImageList cmpImageListTV;
        /// <summary>
        /// Its items are enabled or disabled by ctlTreeView_AfterSelect according to the kind of
        /// node selected.
        /// </summary>
        private CommandContextMenu cmpContextMenu;
        private CommandBarButtonItem cmpCMCreatenewfeature;
        private CommandBarButtonItem cmpCMCreatenewcomponent;
        private CommandBarSeparatorItem cmpCMSep1;
        private CommandBarButtonItem cmpCMAddexistingcomponents;
        private CommandBarButtonItem cmpCMRemovefromfeature;
        private CommandBarSeparatorItem cmpCMSep2;
        private CommandBarButtonItem cmpCMDelete;
        private CommandBarButtonItem cmpCMRename;
        private CommandBarSeparatorItem cmpCMSep3;
        private CommandBarButtonItem cmpCMMoveup;
        private CommandBarButtonItem cmpCMMovedown;
        private CommandBarSeparatorItem cmpCMSep4;
        private CommandBarButtonItem cmpCMExport;
        private CommandBarButtonItem cmpCMImport;
        private CommandBarSeparatorItem cmpCMSep5;
        private CommandBarButtonItem cmpCMCopy;
        private CommandBarButtonItem cmpCMPaste;
        private OpenFileDialog cmpOpenDlg;
        private SaveFileDialog cmpSaveDlg;
        /// <summary>
        /// SynchronizingObject is this control, so Elapsed runs on the UI thread and may touch menu
        /// items; Interval is not set, so the library default applies.
        /// </summary>
        private System.Timers.Timer cmpClipboardTimer;
        /// <summary>
        /// Every handler reads and mutates these tables in place, so edits are live in the DataSet
        /// before SaveData is called.
        /// </summary>
        private DataSet project;
        #endregion

        #region Constructors

        public CCProdFeat()
        {
            InitializeComponent();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCProdFeat));
            this.ctlTreeView = new NETXP.Controls.TreeViewEx();
            this.cmpImageListTV = new System.Windows.Forms.ImageList(this.components);
            this.cmpContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
            this.cmpCMCreatenewfeature = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMCreatenewcomponent = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMSep1 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
            this.cmpCMAddexistingcomponents = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMRemovefromfeature = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMSep2 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
            this.cmpCMDelete = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMRename = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMSep3 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
            this.cmpCMMoveup = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMMovedown = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMSep4 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
            this.cmpCMExport = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMImport = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMSep5 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
            this.cmpCMCopy = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMPaste = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpOpenDlg = new System.Windows.Forms.OpenFileDialog();
            this.cmpSaveDlg = new System.Windows.Forms.SaveFileDialog();
            this.cmpClipboardTimer = new System.Timers.Timer();
            ((System.ComponentModel.ISupportInitialize)(this.cmpClipboardTimer)).BeginInit();
            this.SuspendLayout();
            // 
            // ctlTreeView
            // 
            this.ctlTreeView.AllowDrop = true;
            this.ctlTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlTreeView.HideSelection = false;
            this.ctlTreeView.ImageList = this.cmpImageListTV;
            this.ctlTreeView.LabelEdit = true;
            this.ctlTreeView.Location = new System.Drawing.Point(0, 0);
            this.ctlTreeView.Name = "ctlTreeView";
            this.ctlTreeView.Size = new System.Drawing.Size(480, 376);
            this.ctlTreeView.TabIndex = 0;
            this.ctlTreeView.DragOver += new System.Windows.Forms.DragEventHandler(this.ctlTreeView_DragOver);
            this.ctlTreeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.ctlTreeView_DragDrop);
            this.ctlTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ctlTreeView_AfterSelect);
            this.ctlTreeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.ctlTreeView_AfterLabelEdit);
            this.ctlTreeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlTreeView_MouseUp);
            this.ctlTreeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.ctlTreeView_ItemDrag);
            this.ctlTreeView.Leave += new System.EventHandler(this.ctlTreeView_Leave);
            this.ctlTreeView.DragEnter += new System.Windows.Forms.DragEventHandler(this.ctlTreeView_DragEnter);
            this.ctlTreeView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlTreeView_KeyUp);
            this.ctlTreeView.DragLeave += new System.EventHandler(this.ctlTreeView_DragLeave);
            this.ctlTreeView.Enter += new System.EventHandler(this.ctlTreeView_Enter);
            // 
            // cmpImageListTV
            // 
            this.cmpImageListTV.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.cmpImageListTV.ImageSize = new System.Drawing.Size(16, 16);
            this.cmpImageListTV.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImageListTV.ImageStream")));
            this.cmpImageListTV.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // cmpContextMenu
            // 
            this.cmpContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																							 this.cmpCMCreatenewfeature,
																							 this.cmpCMCreatenewcomponent,
																							 this.cmpCMSep1,
																							 this.cmpCMAddexistingcomponents,
																							 this.cmpCMRemovefromfeature,
																							 this.cmpCMSep2,
																							 this.cmpCMDelete,
																							 this.cmpCMRename,
																							 this.cmpCMSep3,
																							 this.cmpCMMoveup,
																							 this.cmpCMMovedown,
																							 this.cmpCMSep4,
																							 this.cmpCMExport,
																							 this.cmpCMImport,
																							 this.cmpCMSep5,
																							 this.cmpCMCopy,
																							 this.cmpCMPaste});
            // 
            // cmpCMCreatenewfeature
            // 
            this.cmpCMCreatenewfeature.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMCreatenewfeature.Image")));
            this.cmpCMCreatenewfeature.Text = "Create New &Feature";
            this.cmpCMCreatenewfeature.Click += new System.EventHandler(this.cmpCMCreatenewfeature_Click);
            // 
            // cmpCMCreatenewcomponent
            // 
            this.cmpCMCreatenewcomponent.Enabled = false;
            this.cmpCMCreatenewcomponent.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMCreatenewcomponent.Image")));
            this.cmpCMCreatenewcomponent.Text = "Create New &Component...";
            this.cmpCMCreatenewcomponent.Click += new System.EventHandler(this.cmpCMCreatenewcomponent_Click);
            // 
            // cmpCMAddexistingcomponents
            // 
            this.cmpCMAddexistingcomponents.Enabled = false;
            this.cmpCMAddexistingcomponents.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMAddexistingcomponents.Image")));
            this.cmpCMAddexistingcomponents.Text = "Add &Existing Components...";
            this.cmpCMAddexistingcomponents.Click += new System.EventHandler(this.cmpCMAddexistingcomponents_Click);
            // 
            // cmpCMRemovefromfeature
            // 
            this.cmpCMRemovefromfeature.Enabled = false;
            this.cmpCMRemovefromfeature.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMRemovefromfeature.Image")));
            this.cmpCMRemovefromfeature.Text = "Re&move From Feature";
            this.cmpCMRemovefromfeature.Click += new System.EventHandler(this.cmpCMRemovefromfeature_Click);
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
            // cmpCMMoveup
            // 
            this.cmpCMMoveup.Enabled = false;
            this.cmpCMMoveup.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMMoveup.Image")));
            this.cmpCMMoveup.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftU;
            this.cmpCMMoveup.Text = "Move &Up";
            this.cmpCMMoveup.Click += new System.EventHandler(this.cmpCMMoveup_Click);
            // 
            // cmpCMMovedown
            // 
            this.cmpCMMovedown.Enabled = false;
            this.cmpCMMovedown.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMMovedown.Image")));
            this.cmpCMMovedown.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftD;
            this.cmpCMMovedown.Text = "Move D&own";
            this.cmpCMMovedown.Click += new System.EventHandler(this.cmpCMMovedown_Click);
            // 
            // cmpCMSep4
            // 
            this.cmpCMSep4.Visible = false;
            // 
            // cmpCMExport
            // 
            this.cmpCMExport.Enabled = false;
            this.cmpCMExport.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMExport.Image")));
            this.cmpCMExport.Text = "E&xport...";
            this.cmpCMExport.Visible = false;
            this.cmpCMExport.Click += new System.EventHandler(this.cmpCMExport_Click);
            // 
            // cmpCMImport
            // 
            this.cmpCMImport.Enabled = false;
            this.cmpCMImport.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMImport.Image")));
            this.cmpCMImport.Text = "&Import...";
            this.cmpCMImport.Visible = false;
            this.cmpCMImport.Click += new System.EventHandler(this.cmpCMImport_Click);
            // 
            // cmpCMSep5
            // 
            this.cmpCMSep5.Visible = false;
            // 
            // cmpCMCopy
            // 
            this.cmpCMCopy.Enabled = false;
            this.cmpCMCopy.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMCopy.Image")));
            this.cmpCMCopy.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftC;
            this.cmpCMCopy.Text = "Cop&y";
            this.cmpCMCopy.Visible = false;
            this.cmpCMCopy.Click += new System.EventHandler(this.cmpCMCopy_Click);
            // 
            // cmpCMPaste
            // 
            this.cmpCMPaste.Enabled = false;
            this.cmpCMPaste.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMPaste.Image")));
            this.cmpCMPaste.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftV;
            this.cmpCMPaste.Text = "&Paste";
            this.cmpCMPaste.Visible = false;
            this.cmpCMPaste.Click += new System.EventHandler(this.cmpCMPaste_Click);
            // 
            // cmpOpenDlg
            // 
            this.cmpOpenDlg.DefaultExt = "ascmp";
            this.cmpOpenDlg.Filter = "ObleNix Components|*.ascmp|All Files|*.*";
            this.cmpOpenDlg.RestoreDirectory = true;
            // 
            // cmpSaveDlg
            // 
            this.cmpSaveDlg.DefaultExt = "ascmp";
            this.cmpSaveDlg.Filter = "ObleNix Components|*.ascmp|All Files|*.*";
            this.cmpSaveDlg.RestoreDirectory = true;
            // 
            // cmpClipboardTimer
            // 
            this.cmpClipboardTimer.Enabled = true;
            this.cmpClipboardTimer.SynchronizingObject = this;
            this.cmpClipboardTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.cmpClipboardTimer_Elapsed);
            // 
            // CCProdFeat
            // 
            this.Controls.Add(this.ctlTreeView);
            this.Name = "CCProdFeat";
            this.Size = new System.Drawing.Size(480, 376);
            this.Load += new System.EventHandler(this.CCProdFeat_Load);
            ((System.ComponentModel.ISupportInitialize)(this.cmpClipboardTimer)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #endregion

        #region ICenterControl Members

        /// <summary>
        /// Stores the host; no subscriptions are made until Attach.
        /// </summary>
        public void AssignMainForm( IMainForm m )
        {
            mainForm = m;
        }

        /// <summary>
        /// Only stores the reference; the tree is built later, when Attach calls LoadData.
        /// </summary>
        public void AssignProject( DataSet prj )
        {
            project = prj;
        }

        /// <summary>
        /// Handlers are added with +=, so each Attach must be matched by one Detach, or events fire
        /// more than once.
        /// </summary>
        public void Attach()
        {
            //Events
			mainForm.MainMenu.Enter += new EventHandler(MainMenu_Enter);
			mainForm.MainMenu.Leave += new EventHandler(MainMenu_Leave);

            //Menus
            Utility.AddPropertiesItem( cmpContextMenu, mainForm );
            // The context menu is shared with the main form's edit menu here and unhooked again in
            // Detach.
            Utility.AttachEditMenu( mainForm, cmpContextMenu );

            //Misc
            ctlPropertyGrid = mainForm.PropertyGrid;
            // A grid edit reaches ctlPropertyGrid_PropertyValueChanged, which writes the object
            // back to its row and reloads the tree.
            ctlPropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
            NETXP.Library.Utility.FixPropertyGridsAndTreeViews( this );
            // Rebuilds the tree from project, so AssignProject must already have run.
            LoadData();
        }

        /// <summary>
        /// Removing with a new delegate works because delegate equality compares target and method;
        /// the tree contents are left as they are.
        /// </summary>
        public void Detach()
        {
            //Events
			mainForm.MainMenu.Enter -= new EventHandler(MainMenu_Enter);
			mainForm.MainMenu.Leave -= new EventHandler(MainMenu_Leave);

            //Menus
            Utility.DelPropertiesItem( cmpContextMenu );
            // Undoes AttachEditMenu from Attach.
            Utility.DetachEditMenus( mainForm );

            //Misc
            ctlPropertyGrid.PropertyValueChanged -= new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
        }

        #endregion

        /// <summary>
        /// Detach then Attach leaves exactly one set of subscriptions, and the tree is rebuilt by
        /// the LoadData inside Attach.
        /// </summary>
        public void RefreshContents()
        {
            Detach();
            Attach();
        }

        private void CCProdFeat_Load(object sender, EventArgs e)
        {
        }

		/// <summary>
		/// Each optional column is read inside its own try, so a missing column or an unparsable
		/// value only leaves that property at the ObjComp default. Component and Directory_ are
		/// read without a guard, so a missing column there throws to the caller.
		/// </summary>
		public static ObjComp CreateComponent(DataRow r)
		{
			ObjComp comp = new ObjComp();
			comp.Name = r["Component"].ToString();

			try
			{
				// A DBNull id turns into an empty string, the Guid constructor throws, and
				// UniqueID keeps its default.
				comp.UniqueID = new Guid(r["ComponentId"].ToString());
			}
			catch (Exception)
			{
			}

			comp.Directory = r["Directory_"].ToString();

			try
			{
				comp.Condition = r["Condition"].ToString();
			}
			catch (Exception)
			{
			}

			try
			{
				comp.KeyPath = r["KeyPath"].ToString();
			}
			catch (Exception)
			{
			}

			try
			{
				// The whole bit decode shares one try, so an unparsable Attributes value leaves
				// every flag below at its default.
				int attr = Int32.Parse(r["Attributes"].ToString());
				// Bits 0x1 and 0x2 pick the source mode. For 0, neither bit is set, so OnlyLocal
				// is true. For 1, only OnlyFromSource is true. For 2, both are false. For 3, the
				// 0x2 branch runs after the 0x1 branch and overrides it, so both end up false.
				if ((attr & 0x1) == 0x1)
				{
					comp.OnlyFromSource = true; 
					comp.OnlyLocal = false;
				}
				if ((attr & 0x2) == 0x2)
				{
					comp.OnlyFromSource = false; 
					comp.OnlyLocal = false;
				}
                else if ((attr & 0x1) != 0x1)
                {
                    comp.OnlyFromSource = false;
                    comp.OnlyLocal = true;
                }

                // The remaining bits map one to one onto flags, and SaveComp writes them back with
                // the same masks.
                if ((attr & 0x4) == 0x4)
                {
                    comp.RegistryKeyPath = true;
                }

                if ((attr & 0x8) == 0x8)
                {
                    comp.IsSharedDll = true;
                }

                if ((attr & 0x10) == 0x10)
                {
                    comp.DontUninstall = true;
                }

                if ((attr & 0x20) == 0x20)
                {
                    comp.ODBCDataSource = true;
                }

                if ((attr & 0x40) == 0x40)
                {
                    comp.Transitive = true;
                }

                if ((attr & 0x80) == 0x80)
                {
                    comp.NeverOverwrite = true;
                }

                if ((attr & 0x100) == 0x100)
                {
                    comp.Is64Bit = true;
                }
			}
			catch (Exception)
			{
			}

			return comp;
		}

		/// <summary>
		/// Reads a Feature row into an ObjFeature for the tree and the grid. Level is parsed
		/// without a guard, so a non-numeric Level throws out of PopulateFeatures and LoadData.
		/// </summary>
		ObjFeature CreateFeature(DataRow r)
		{
            ObjFeature feat = new ObjFeature();
			feat.Name = r["Feature"].ToString();

			try
			{
				feat.DisplayName = new LocalizableString(r["Title"].ToString());
			}
			catch (Exception)
			{
			}

			try
			{
				feat.Description = new LocalizableString(r["Description"].ToString());
			}
			catch (Exception)
			{
			}

			try
			{
				feat.Directory = r["Directory_"].ToString();
			}
			catch (Exception)
			{
			}

			feat.InstallLevel = Int32.Parse(r["Level"].ToString());

			// Display encodes visibility and expansion. 0 hides the feature. A positive odd value
			// such as 5 makes it visible and leaves Expanded at the ObjFeature default. A positive
			// even value such as 6 makes it visible and collapsed.
			feat.Visible = false;
			try
			{
				if (Int32.Parse(r["Display"].ToString()) > 0)
				{
					feat.Visible = true;
					
					if (Int32.Parse(r["Display"].ToString()) % 2 == 0)
					{
						feat.Expanded = false;
					}
				}
			}
			catch (Exception)
			{
			}

			try
			{
				// If both 0x4 and 0x8 are set, Disallow wins because it is tested last;
				// SaveFeature writes these masks back in the same order.
				int attr = Int32.Parse(r["Attributes"].ToString());
				if ((attr & 0x1) == 1)
					feat.RunFromSource = true;
				if ((attr & 0x2) == 2)
					feat.FollowParent = true;
				if ((attr & 0x4) == 4)
					feat.Advertise = Advertising.Require;
				if ((attr & 0x8) == 8)
					feat.Advertise = Advertising.Disallow;
				if ((attr & 0x10) == 0x10)
					feat.Required = true;
				if ((attr & 0x20) == 0x20)
					feat.NoUnsupportedAdvertise = true;
			}
			catch (Exception)
			{
			}

			return feat;
		}

		/// <summary>
		/// Recursively adds the features under parent, each followed by its components, into tnc.
		/// key is the FullPath of the node selected before the reload; the node whose path matches
		/// it is selected again.
		/// </summary>
		void PopulateFeatures(string parent, TreeNodeCollection tnc, string key)
		{
			// With a null parent the empty filter returns every feature, and the check below keeps
			// only the rows with a null Feature_Parent; "Display ASC" sets the sibling order.
			foreach (DataRow r in project.Tables["Feature"].Select(parent == null ? "" : ("Feature_Parent='" + parent + "'"), "Display ASC"))
			{
				// For a non-null parent the Select filter has already restricted the rows to
				// children, so every returned row is accepted.
				if ((parent == null && r.IsNull("Feature_Parent")) || parent != null)
				{
					TreeNode tn = new TreeNode(r["Feature"].ToString(), 1, 1);
					tnc.Add(tn);
					tn.Tag = CreateFeature(r);
					// Subfeatures are added before the component loop, so under a feature all
					// feature nodes come before all component nodes; the Move Up and Move Down
					// handlers depend on this.
					PopulateFeatures(r["Feature"].ToString(), tn.Nodes, key);

					foreach (DataRow r2 in project.Tables["FeatureComponents"].Select("Feature_='" + r["Feature"].ToString() + "'"))
					{
						TreeNode tn2 = new TreeNode(r2["Component_"].ToString(), 2, 2);
						tn.Nodes.Add(tn2);

						// Each link row must have a matching Component row, otherwise the [0]
						// index throws.
						DataRow r3 = project.Tables["Component"].Select("Component='" + r2["Component_"].ToString() + "'")[0];
						tn2.Tag = CreateComponent(r3);

						// FullPath joins node texts with the tree's path separator, for example
						// Product\F1\C1. Selecting the node raises AfterSelect, which refreshes
						// the grid and the menu state.
						if (key != null && tn2.FullPath.Equals(key))
							try { ctlTreeView.SelectedNode = tn2; }
							catch (Exception exc) { Trace.AddException(exc); }
					}

					if (key != null && tn.FullPath.Equals(key))
						try { ctlTreeView.SelectedNode = tn; }
						catch (Exception exc) { Trace.AddException(exc); }
				}
			}
		}

        /// <summary>
        /// Captures the selection path, clears the grid, and rebuilds the tree from scratch; no
        /// node or Tag object survives a reload.
        /// </summary>
        void LoadData()
        {
			string key = null;
			TreeNode selnode = ctlTreeView.SelectedNode;
			if (selnode != null && selnode.Tag != null)
			{
				// The path is taken before Nodes.Clear destroys the nodes; the root has a null
				// Tag, so a selected root is not restored.
				key = selnode.FullPath;
			}
			ctlPropertyGrid.SelectedObject = null;

            ctlTreeView.Nodes.Clear();
            // The root has no Tag, which every handler treats as "Product": a top-level parent
            // with no properties.
            ctlTreeView.Nodes.Add(new TreeNode("Product"));

			PopulateFeatures(null, ctlTreeView.Nodes[0].Nodes, key);

            ctlTreeView.Nodes[0].Expand();
            if (ctlTreeView.SelectedNode != null)
                ctlTreeView.SelectedNode.EnsureVisible();
        }

        /// <summary>
        /// The rows were already changed in place, so this only signals the main form that the
        /// project is modified.
        /// </summary>
        void SaveData()
        {
            mainForm.ProjectChanged();
        }

        private void ctlTreeView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Selecting the node under the cursor first lets AfterSelect set the enable state
                // of the menu items before the menu opens; clicking on empty space selects null.
                ctlTreeView.SelectedNode = ctlTreeView.GetNodeAt(e.X, e.Y);
                cmpContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
                cmpContextMenu.Show(sender as Control, new Point(e.X, e.Y));
            }
        }

		private void ctlTreeView_KeyUp(object sender, KeyEventArgs e)
		{
            // Shift+F10 and the Apps key open the same menu, at the tree's top-left corner rather
            // than at the node.
            if ((e.Shift && e.KeyCode.Equals(Keys.F10)) || e.KeyCode.Equals(Keys.Apps))
            {
                cmpContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
                cmpContextMenu.Show(sender as Control, new Point(0, 0));
            }
		}

		/// <summary>
		/// Finds the lowest unused name NewFeatureN and the largest Display value. Each match
		/// restarts the scan with the next N. The last pass scans every row, so display ends as the
		/// maximum over all rows, and at least 1.
		/// </summary>
		private void cmpCMCreatenewfeature_Click(object sender, EventArgs e)
		{
			bool found;
			int newnum = 1;
			int display = 1;
			do
			{
				found = false;
				foreach (DataRow r in project.Tables["Feature"].Rows)
				{
					// Every row's Display must parse as an integer; an empty or non-numeric value
					// throws here.
					if (display < Int32.Parse(r["Display"].ToString()))
					{
						display = Int32.Parse(r["Display"].ToString());
					}
					if (r["Feature"].ToString().Equals("NewFeature" + newnum.ToString()))
					{
						found = true;
						newnum++;
						break;
					}
				}
			}
			while (found);

			string name = "NewFeature" + newnum.ToString();
			// The root or no selection gives a top-level feature. The menu item is disabled while
			// a component is selected, so the cast here meets only features.
			string parent = ctlTreeView.SelectedNode == null ? null : (ctlTreeView.SelectedNode.Tag == null ? null : (ctlTreeView.SelectedNode.Tag as ObjFeature).Name);

			// Makes the new value larger than every existing one and odd, that is, visible and
			// expanded-style. For a maximum of 6, ++ gives 7. For a maximum of 5, ++ gives 6, and
			// the step below gives 7.
			display++;

            if (display % 2 == 0)
            {
                display++;
            }

			bool useINSTALLDIR = false;
			try
			{
				// Used only as a probe: when no Directory row is named INSTALLDIR, [0] throws and
				// the flag stays false; the cloned array is discarded.
				project.Tables["Directory"].Select("Directory='INSTALLDIR'")[0].ItemArray.Clone();
				useINSTALLDIR = true;
			}
			catch (Exception)
			{
			}

			// Columns are, in the order SaveFeature also writes them: Feature, Feature_Parent,
			// Title (set to the name), Description, Display, Level, Directory_, Attributes.
			project.Tables["Feature"].Rows.Add(new object [] {name, parent, name, null, display, 3, useINSTALLDIR ? "INSTALLDIR" : "TARGETDIR", 0});
			SaveData();
			LoadData();
		}

        /// <summary>
        /// Points the grid at the node's Tag and sets the menu for the kind of node. A feature
        /// allows adding components, import and moving. A component allows remove from feature,
        /// copy and export. The root or no node allows only creating a feature.
        /// </summary>
        private void ctlTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node != null && e.Node.Tag != null)
            {
                ctlPropertyGrid.SelectedObject = e.Node.Tag;

                if (e.Node.Tag is ObjFeature)
                {
                    cmpCMAddexistingcomponents.Enabled = true;
                    cmpCMCreatenewcomponent.Enabled = true;
                    cmpCMRemovefromfeature.Enabled = false;
                    cmpCMCopy.Enabled = false;
                    cmpCMImport.Enabled = true;
                    cmpCMExport.Enabled = false;
                    TryEnablePaste();
                }
                else
                {
                    cmpCMAddexistingcomponents.Enabled = false;
                    cmpCMCreatenewcomponent.Enabled = false;
                    cmpCMRemovefromfeature.Enabled = true;
                    cmpCMCopy.Enabled = true;
                    cmpCMImport.Enabled = false;
                    cmpCMExport.Enabled = true;
                    TryEnablePaste();
                }

                if (e.Node.Tag is ObjFeature)
                {
                    cmpCMMovedown.Enabled = true;
                    cmpCMMoveup.Enabled = true;
                }
                else
                {
                    cmpCMMovedown.Enabled = false;
                    cmpCMMoveup.Enabled = false;
                }

                cmpCMDelete.Enabled = true;
                cmpCMRename.Enabled = true;
                if (e.Node.Tag is ObjComp)
                {
                    cmpCMCreatenewfeature.Enabled = false;
                }
                else
                {
                    cmpCMCreatenewfeature.Enabled = true;
                }
            }
            else
            {
                ctlPropertyGrid.SelectedObject = null;

                cmpCMCreatenewfeature.Enabled = true;
                cmpCMAddexistingcomponents.Enabled = false;
                cmpCMCreatenewcomponent.Enabled = false;
                cmpCMDelete.Enabled = false;
                cmpCMMovedown.Enabled = false;
                cmpCMMoveup.Enabled = false;
                cmpCMRemovefromfeature.Enabled = false;
                cmpCMRename.Enabled = false;
                cmpCMCopy.Enabled = false;
                cmpCMExport.Enabled = false;
                cmpCMImport.Enabled = false;
                TryEnablePaste();
            }
        }

        /// <summary>
        /// Walks the tree depth first and adds 2 for each node whose walk completes before the
        /// target, so the result stays odd. The return ends only the collection that holds the
        /// target, and the enclosing levels keep counting. For Product with [F1, F2], F1 yields 3
        /// and F2 yields 7.
        /// </summary>
        void GetFeatureDisplay(ref int display, TreeNodeCollection col, TreeNode node)
        {
            foreach (TreeNode tn in col)
            {
                if (tn == node)
                {
                    return;
                }
                if (tn.Nodes != null)
                {
                    GetFeatureDisplay(ref display, tn.Nodes, node);
                }
                display += 2;
            }
        }

		/// <summary>
		/// Writes the node's ObjFeature back into the row found by node.Text. During a rename that
		/// is still the old name, because the tree label has not changed yet. The checks and
		/// UpdFKey run before the row is overwritten, so a throw from the uniqueness check leaves
		/// the row unchanged.
		/// </summary>
		void SaveFeature(TreeNode node)
		{
			int display = 1;
            GetFeatureDisplay(ref display, this.ctlTreeView.Nodes, node);

			ObjFeature feat = (ObjFeature) node.Tag;
			// A collapsed feature gets the even number next to its odd position, matching how
			// CreateFeature decodes Display.
			if (!feat.Expanded)
			{
				display++;
			}

			int attr = 0;
			if (feat.RunFromSource) attr |= 0x1;
			if (feat.FollowParent) attr |= 0x2;
			if (feat.Advertise == Advertising.Require) attr |= 0x4;
			if (feat.Advertise == Advertising.Disallow) attr |= 0x8;
			if (feat.Required) attr |= 0x10;
			if (feat.NoUnsupportedAdvertise) attr |= 0x20;

			DataRow[] rows = project.Tables["Feature"].Select("Feature='" + node.Text + "'");
			DataRow row = rows[0];

			Utility.ValidateIdentifier( feat.Name );
			// Throws only when the name actually changed and another Feature row already uses the
			// new name; keeping the same name always passes.
			if (!row[0].ToString().Equals(feat.Name) && project.Tables["Feature"].Select("Feature='" + feat.Name + "'") != null && project.Tables["Feature"].Select("Feature='" + feat.Name + "'").Length > 0)
			{
				throw new System.ArgumentException("Must be a unique name.", "Name");
			}
			Utility.UpdFKey( project, "Feature", 1, node.Text, feat.Name );

			// Replaces all eight columns in the order used at row creation. The parent comes from
			// the parent node, so the root gives null. A hidden feature is stored as Display 0.
			row.ItemArray = new object [] {feat.Name, node.Parent.Tag == null ? null : (node.Parent.Tag as ObjFeature).Name, Utility.GetFieldFromString(feat.DisplayName), Utility.GetFieldFromString(feat.Description), feat.Visible ? display : 0, feat.InstallLevel, feat.Directory, attr};
		}

		/// <summary>
		/// Static and reads Utility.CurrentProject rather than the project field. It writes the
		/// node's ObjComp back into its Component row and cascades a rename to the link rows.
		/// </summary>
		public static void SaveComp(TreeNode node)
		{
			DataSet ds = Utility.CurrentProject;
            
			ObjComp comp = (ObjComp) node.Tag;
			int attr = 0;
            
			// Inverse of the decode in CreateComponent. OnlyFromSource gives 1; neither flag gives
			// 2; OnlyLocal alone gives 0. If both flags are true the result is 1.
			if (comp.OnlyFromSource)
				attr = 0x1;
            
			if (!comp.OnlyFromSource && !comp.OnlyLocal)
				attr = 0x2;

            if (comp.RegistryKeyPath)
            {
                attr |= 0x4;
            }

            if (comp.IsSharedDll)
            {
                attr |= 0x8;
            }

            if (comp.DontUninstall)
            {
                attr |= 0x10;
            }

            if (comp.ODBCDataSource)
            {
                attr |= 0x20;
            }

            if (comp.Transitive)
            {
                attr |= 0x40;
            }

            if (comp.NeverOverwrite)
            {
                attr |= 0x80;
            }

            if (comp.Is64Bit)
            {
                attr |= 0x100;
            }

			DataRow[] rows = ds.Tables["Component"].Select("Component='" + node.Text + "'");
			DataRow row = rows[0];

			Utility.ValidateIdentifier( comp.Name );
			if (!row[0].ToString().Equals(comp.Name) && ds.Tables["Component"].Select("Component='" + comp.Name + "'") != null && ds.Tables["Component"].Select("Component='" + comp.Name + "'").Length > 0)
			{
				throw new System.ArgumentException("Must be a unique name.", "Name");
			}

            // On a rename, every FeatureComponents row that names the old component is rewritten
            // to the new name before UpdFKey is called and the row itself is replaced.
            if (!row[0].ToString().Equals(comp.Name))
            {
                DataRow[] rows2 = ds.Tables["FeatureComponents"].Select("Component_='" + row[0].ToString() + "'");
                if (rows2 != null)
                {
                    foreach (DataRow r in rows2)
                    {
                        r.ItemArray = new object [] {r["Feature_"].ToString(), comp.Name};
                    }
                }

    			Utility.UpdFKey( ds, "Component", 1, row[0].ToString(), comp.Name );
            }
			
			// The GUID is stored in braced "B" format in upper case. The column order is
			// Component, ComponentId, Directory_, Attributes, Condition, KeyPath.
			row.ItemArray = new object [] {comp.Name, comp.UniqueID.ToString("B").ToUpper(), comp.Directory, attr, comp.Condition, comp.KeyPath};
		}

		/// <summary>
		/// Writes back only when the grid shows the selected node's own Tag object, so a grid that
		/// shows something else is ignored. Exceptions from the save methods are not caught here.
		/// </summary>
		private void ctlPropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			if (ctlPropertyGrid.SelectedObject is ObjFeature && this.ctlTreeView.SelectedNode != null && ctlTreeView.SelectedNode.Tag != null && ctlTreeView.SelectedNode.Tag == ctlPropertyGrid.SelectedObject)
			{
				SaveFeature(ctlTreeView.SelectedNode);
				SaveData();
				LoadData();
			}
			if (ctlPropertyGrid.SelectedObject is ObjComp && this.ctlTreeView.SelectedNode != null && ctlTreeView.SelectedNode.Tag != null && ctlTreeView.SelectedNode.Tag == ctlPropertyGrid.SelectedObject)
			{
				SaveComp(ctlTreeView.SelectedNode);
				SaveData();
				LoadData();
			}
		}

		private void ctlTreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			// Cancelled up front so the tree keeps its old text unless the save below succeeds;
			// e.Label is null when the user made no change.
			e.CancelEdit = true;
			if (ctlPropertyGrid.SelectedObject is ObjFeature && this.ctlTreeView.SelectedNode != null && ctlTreeView.SelectedNode.Tag != null && ctlTreeView.SelectedNode.Tag == ctlPropertyGrid.SelectedObject && e.Label != null && e.Label.Length > 0)
			{
				TreeNode selnode = ctlTreeView.SelectedNode;
				ObjFeature feat = (ObjFeature) ctlTreeView.SelectedNode.Tag;
				string oldName = feat.Name;

				try
				{
					feat.Name = e.Label;
					// node.Text still holds the old name at this point, which is how SaveFeature
					// finds the row to update.
					SaveFeature( ctlTreeView.SelectedNode );
				}
				catch (Exception exc)
				{
					e.CancelEdit = true;
					feat.Name = oldName;
					mainForm.HandleException( exc, ErrorLevel.Warning );
					// Setting null and then the node again forces AfterSelect to fire, so the grid
					// reloads the object that was just restored.
					ctlTreeView.SelectedNode = null;
					ctlTreeView.SelectedNode = selnode;
					return;
				}
				// Accepting the edit lets the tree show the new label, so no LoadData is needed
				// for a successful rename.
				e.CancelEdit = false;
				SaveData();
				ctlTreeView.SelectedNode = null;
				ctlTreeView.SelectedNode = selnode;
			}
			if (ctlPropertyGrid.SelectedObject is ObjComp && this.ctlTreeView.SelectedNode != null && ctlTreeView.SelectedNode.Tag != null && ctlTreeView.SelectedNode.Tag == ctlPropertyGrid.SelectedObject && e.Label != null && e.Label.Length > 0)
			{
				TreeNode selnode = ctlTreeView.SelectedNode;
				ObjComp comp = (ObjComp) ctlTreeView.SelectedNode.Tag;
				string oldName = comp.Name;

				try
				{
					comp.Name = e.Label;
					SaveComp( ctlTreeView.SelectedNode );
				}
				catch (Exception exc)
				{
					e.CancelEdit = true;
					comp.Name = oldName;
					mainForm.HandleException( exc, ErrorLevel.Warning );
					ctlTreeView.SelectedNode = null;
					ctlTreeView.SelectedNode = selnode;
					return;
				}
				e.CancelEdit = false;
				SaveData();
				ctlTreeView.SelectedNode = null;
				ctlTreeView.SelectedNode = selnode;
			}
		}

		/// <summary>
		/// LabelEdit is on, so BeginEdit starts an in-place edit that ends in
		/// ctlTreeView_AfterLabelEdit; the root has a null Tag and cannot be renamed.
		/// </summary>
		private void cmpCMRename_Click(object sender, EventArgs e)
		{
			if (this.ctlTreeView.SelectedNode != null && ctlTreeView.SelectedNode.Tag != null)
			{
				ctlTreeView.SelectedNode.BeginEdit();
			}
		}

		/// <summary>
		/// Deletes every link from this feature. A component whose only link is this one is also
		/// removed from the Component table. If C1 is linked from F and G and C2 only from F, both
		/// links from F go, C1 stays, and C2 is deleted.
		/// </summary>
		void RemoveComponents(string feature)
		{
			string filter = "Feature_='" + feature + "'";
			DataRow[] rows = project.Tables["FeatureComponents"].Select(filter);
			while (rows != null && rows.Length > 0)
			{
				DataRow[] rows2 = project.Tables["FeatureComponents"].Select("Component_='" + rows[0]["Component_"].ToString() + "'");
				if (rows2 != null && rows2.Length == 1)
				{
					project.Tables["Component"].Rows.Remove(project.Tables["Component"].Select("Component='" + rows[0]["Component_"].ToString() + "'")[0]);
					Utility.RemoveComponent( project, rows[0]["Component_"].ToString() );
				}
				project.Tables["FeatureComponents"].Rows.Remove(rows[0]);
				// Queries again after each removal instead of iterating the first result, so the
				// loop ends when no link to the feature remains.
				rows = project.Tables["FeatureComponents"].Select(filter);
			}
		}

		/// <summary>
		/// Deletes the descendants of parent depth first: the components of each child feature,
		/// then its own children, then its row, querying again after each removal.
		/// </summary>
		void RemoveRowChildren(string parent)
		{
			DataRow[] rows = project.Tables["Feature"].Select("Feature_Parent='" + parent + "'");
			while(rows != null && rows.Length > 0)
			{
				RemoveComponents(rows[0]["Feature"].ToString());
				RemoveRowChildren(rows[0]["Feature"].ToString());
				project.Tables["Feature"].Rows.Remove(rows[0]);
				rows = project.Tables["Feature"].Select("Feature_Parent='" + parent + "'");
			}
		}

		/// <summary>
		/// Only one branch can run. A successful feature delete sets the grid's object to null, so
		/// the component test that follows fails.
		/// </summary>
		private void cmpCMDelete_Click(object sender, EventArgs e)
		{
			if (ctlPropertyGrid.SelectedObject is ObjFeature && this.ctlTreeView.SelectedNode != null && ctlTreeView.SelectedNode.Tag != null && ctlTreeView.SelectedNode.Tag == ctlPropertyGrid.SelectedObject)
			{
				if (!Msg.AskIsYes(this, Application.ProductName, "This will permanently remove the selected feature, and all subfeatures and components, from the project. Continue?"))
				{
					return;
				}

				ObjFeature feat = (ObjFeature)ctlTreeView.SelectedNode.Tag;

				// The feature row is removed first; its children still name it in Feature_Parent,
				// so RemoveRowChildren still finds them.
				project.Tables["Feature"].Rows.Remove(project.Tables["Feature"].Select("Feature='" + feat.Name + "'")[0]);

				RemoveComponents(feat.Name);
				RemoveRowChildren(feat.Name);
				Utility.DelFKey( project, "Feature", feat.Name );

				// Clearing the selection before the reload means LoadData has no path to restore.
				ctlTreeView.SelectedNode = null;
				ctlPropertyGrid.SelectedObject = null;
				SaveData();
				LoadData();
			}
			if (ctlPropertyGrid.SelectedObject is ObjComp && this.ctlTreeView.SelectedNode != null && ctlTreeView.SelectedNode.Tag != null && ctlTreeView.SelectedNode.Tag == ctlPropertyGrid.SelectedObject)
			{
				if (!Msg.AskIsYes(this, Application.ProductName, "This will permanently remove the component from the project and from all features that reference it. Continue?"))
				{
					return;
				}

				// Unlike Remove From Feature, this drops the component and all of its links,
				// whatever the number of features that use it.
				project.Tables["Component"].Rows.Remove(project.Tables["Component"].Select("Component='" + ctlTreeView.SelectedNode.Text + "'")[0]);

				string filter = "Component_='" + ctlTreeView.SelectedNode.Text + "'";
				DataRow[] rows = project.Tables["FeatureComponents"].Select(filter);
				while (rows != null && rows.Length > 0)
				{
					project.Tables["FeatureComponents"].Rows.Remove(rows[0]);
					rows = project.Tables["FeatureComponents"].Select(filter);
				}

				Utility.RemoveComponent( project, ctlTreeView.SelectedNode.Text );

				ctlTreeView.SelectedNode = null;
				ctlPropertyGrid.SelectedObject = null;
				SaveData();
				LoadData();
			}
		}

		/// <summary>
		/// Swaps the display order of two sibling features while each keeps its own parity, and so
		/// its expanded state. If the current Display is 5 and the other is 8, the current gets 7
		/// and the other gets 6. Features with Display 0 are not moved. If newNode is a component,
		/// nothing happens.
		/// </summary>
		void SwitchNodes(TreeNode newNode, TreeNode curNode)
		{
			if (newNode.Tag is ObjFeature)
			{
				ObjFeature newFeat = newNode.Tag as ObjFeature;
				ObjFeature curFeat = curNode.Tag as ObjFeature;
				DataRow newRow = project.Tables["Feature"].Select("Feature='" + newFeat.Name + "'")[0];
				DataRow curRow = project.Tables["Feature"].Select("Feature='" + curFeat.Name + "'")[0];

				int newDisplay = Int32.Parse(newRow["Display"].ToString());
				int oldDisplay = Int32.Parse(curRow["Display"].ToString());

				if (newDisplay != 0 && oldDisplay != 0)
				{
                    // With equal parity a plain swap keeps each parity; the two cases below shift
                    // by one so that an odd value stays odd and an even value stays even.
                    if (((newDisplay % 2 != 0) && (oldDisplay % 2 != 0)) || ((newDisplay % 2 == 0) && (oldDisplay % 2 == 0)))
                    {
                        curRow["Display"] = newDisplay;
                        newRow["Display"] = oldDisplay;
                        SaveData();
                        LoadData();
                    }
                    else if ((newDisplay % 2 == 0) && (oldDisplay % 2 != 0))
                    {
                        curRow["Display"] = newDisplay - 1;
					    newRow["Display"] = oldDisplay + 1;
					    SaveData();
					    LoadData();
                    }
                    else if ((newDisplay % 2 != 0) && (oldDisplay % 2 == 0))
                    {
						curRow["Display"] = newDisplay + 1;
						newRow["Display"] = oldDisplay - 1;
						SaveData();
						LoadData();
                    }
				}
			}
		}

		private void cmpCMMoveup_Click(object sender, EventArgs e)
		{
			if (ctlPropertyGrid.SelectedObject is ObjFeature && this.ctlTreeView.SelectedNode != null && ctlTreeView.SelectedNode.Tag != null && ctlTreeView.SelectedNode.Tag == ctlPropertyGrid.SelectedObject)
			{
                // Features sort before components among siblings, so PrevNode of a feature is a
                // feature or null.
                if (ctlTreeView.SelectedNode.PrevNode != null)
                {
                    SwitchNodes(ctlTreeView.SelectedNode.PrevNode, ctlTreeView.SelectedNode);
                }
			}
		}

		private void cmpCMMovedown_Click(object sender, EventArgs e)
		{
			if (ctlPropertyGrid.SelectedObject is ObjFeature && this.ctlTreeView.SelectedNode != null && ctlTreeView.SelectedNode.Tag != null && ctlTreeView.SelectedNode.Tag == ctlPropertyGrid.SelectedObject)
			{
                // NextNode may be a component node; SwitchNodes then does nothing because it acts
                // only when newNode is a feature.
                if (ctlTreeView.SelectedNode.NextNode != null)
                {
                    SwitchNodes(ctlTreeView.SelectedNode.NextNode, ctlTreeView.SelectedNode);
                }
			}
        }

        /// <summary>
        /// True when ancestor is node itself or any node above it. The drop handler uses it to stop
        /// a feature from being dropped onto itself or its own subtree.
        /// </summary>
        private static bool IsUnder(TreeNode node, TreeNode ancestor)
        {
            for (TreeNode n = node; n != null; n = n.Parent)
            {
                if (n == ancestor)
                {
                    return true;
                }
            }
            return false;
        }

        private void ctlTreeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            TreeNode node = (TreeNode)e.Item;
            // The root has a null Tag, so it cannot be dragged.
            if (node.Tag != null)
            {
                ctlTreeView.DoDragDrop(node, DragDropEffects.Move);
            }
        }

        private void ctlTreeView_DragEnter(object sender, DragEventArgs e)
        {
            // Allows Move everywhere; DragDrop decides whether the drop is valid.
            e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// e.X and e.Y are screen coordinates and are converted before hit testing. A feature
        /// dropped on the root becomes top level; a feature dropped on another feature becomes its
        /// child. A component moves its existing link from the old parent feature to the target.
        /// </summary>
        private void ctlTreeView_DragDrop(object sender, DragEventArgs e)
        {
            TreeNode draggedNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
            Point p = new Point(e.X, e.Y);
            p = ctlTreeView.PointToClient(p);

            TreeNode curNode = ctlTreeView.GetNodeAt(p);
            ctlTreeView.SelectedNode = curNode;
            if (curNode != null && draggedNode != null)
            {
                if (draggedNode.Tag is ObjFeature)
                {
                    // Rejects a drop on a component, on the node itself, or inside the dragged
                    // subtree; the last case would make a feature its own ancestor.
                    if (draggedNode.Tag != curNode.Tag && draggedNode != curNode && !(curNode.Tag is ObjComp) && !IsUnder(curNode, draggedNode))
                    {
                        ObjFeature feat = (ObjFeature)draggedNode.Tag;
                        DataRow r = project.Tables["Feature"].Select("Feature='" + feat.Name + "'")[0];
                        // Only the parent changes; Display stays the same, so the new position
                        // among siblings follows the old value.
                        r["Feature_Parent"] = curNode.Tag == null ? null : (curNode.Tag as ObjFeature).Name;
                        SaveData();
                        LoadData();
                    }
                }
                else if (draggedNode.Tag is ObjComp)
                {
                    if (curNode.Tag != null && curNode.Tag is ObjFeature && draggedNode.Parent != curNode)
                    {
                        if (curNode.Nodes != null)
                        {
                            foreach (TreeNode tn in curNode.Nodes)
                            {
                                if (tn.Text.Equals(draggedNode.Text))
                                {
                                    Msg.Notify(this, Application.ProductName, "A feature cannot contain the same component more than once.");
                                    return;
                                }
                            }
                            // Caps a feature at 800 component nodes, the same limit used by Create
                            // New Component.
                            if (curNode.Nodes.Count >= 800)
                            {
                                Msg.Notify(this, Application.ProductName, "A feature cannot contain more than 800 components.");
                                return;
                            }
                        }

                        ObjComp comp = (ObjComp)draggedNode.Tag;
                        // The existing link row is rewritten rather than a new one added, so the
                        // component leaves its old feature.
                        DataRow r = project.Tables["FeatureComponents"].Select("Component_='" + comp.Name + "' AND Feature_='" + draggedNode.Parent.Text + "'")[0];
                        r["Feature_"] = (curNode.Tag as ObjFeature).Name;
                        SaveData();
                        LoadData();
                    }
                }
            }
        }

        private void ctlTreeView_DragOver(object sender, DragEventArgs e)
        {
            Point p = new Point(e.X, e.Y);
            p = ctlTreeView.PointToClient(p);

            TreeNode curNode = ctlTreeView.GetNodeAt(p);
            // Selecting the node under the cursor serves as drop highlighting; each change fires
            // AfterSelect and so updates the grid.
            ctlTreeView.SelectedNode = curNode;
        }

        private void ctlTreeView_DragLeave(object sender, EventArgs e)
        {
            ctlTreeView.SelectedNode = null;
        }

        /// <summary>
        /// Picks the lowest free NewComponentN the same way as feature creation. It then adds the
        /// component with a new GUID and links it to the selected feature, or notifies the user
        /// with a reason and adds nothing.
        /// </summary>
        private void cmpCMCreatenewcomponent_Click(object sender, EventArgs e)
        {
            bool found;
            int newnum = 1;
            do
            {
                found = false;
                foreach (DataRow r in project.Tables["Component"].Rows)
                {
                    if (r["Component"].ToString().Equals("NewComponent" + newnum.ToString()))
                    {
                        found = true;
                        newnum++;
                        break;
                    }
                }
            }
            while (found);
            string name = "NewComponent" + newnum.ToString();

            string reason = "No apparent reason.";
            string feature;
            if (this.ctlTreeView.SelectedNode == null)
            {
                feature = null;
                reason = "No parent item selected.";
            }
            else if (this.ctlTreeView.SelectedNode.Tag == null)
            {
                feature = null;
                reason = "No parent item selected.";
            }
            else if (this.ctlTreeView.SelectedNode.Tag is ObjFeature)
            {
                // 800 is the same per-feature cap that the drop handler enforces.
                if (this.ctlTreeView.SelectedNode.Nodes == null || this.ctlTreeView.SelectedNode.Nodes.Count < 800)
                {
                    feature = (this.ctlTreeView.SelectedNode.Tag as ObjFeature).Name;
                }
                else
                {
                    feature = null;
                    reason = "Cannot have more than 800 components per feature.";
                }
            }
            else
            {
                feature = null;
                reason = "Selected parent item is not a feature.";
            }
            if (feature == null)
            {
                Msg.Notify(this, Application.ProductName, "Component creation failed. Reason: " + reason);
                return;
            }

            NETXP.Win32.API.GUID guid = new NETXP.Win32.API.GUID();
            NETXP.Win32.API.UuidCreate(ref guid);
            // The Win32 UuidCreate result is copied field by field into a System.Guid so it can be
            // formatted like the ids that SaveComp writes.
            Guid newGuid = new Guid(guid.Data1, guid.Data2, guid.Data3, guid.Data4);
            string guidStr = newGuid.ToString("B").ToUpper();

            // Only the first four columns are given, so Condition and KeyPath take their defaults.
            // Attributes 2 decodes in CreateComponent to both source flags false.
            project.Tables["Component"].Rows.Add(new object [] {name, guidStr, "TARGETDIR", 2});
            project.Tables["FeatureComponents"].Rows.Add(new object [] {feature, name});
            SaveData();
            LoadData();
        }

        /// <summary>
        /// Removes only the link between the selected component and its parent feature. When that
        /// is the component's last link, the user is asked to confirm and the component itself is
        /// also deleted.
        /// </summary>
        private void cmpCMRemovefromfeature_Click(object sender, EventArgs e)
        {
            if (cmpCMRemovefromfeature.Enabled)
            {
                string filter = "Component_='" + ctlTreeView.SelectedNode.Text + "'";
                // Counts the component's links across all features to decide whether it will be
                // left orphaned.
                DataRow[] fcRows = project.Tables["FeatureComponents"].Select(filter);
                if (fcRows != null && fcRows.Length > 0)
                {
                    if (fcRows.Length <= 1)
                    {
                        if (!Msg.AskIsYes(this, Application.ProductName, "This will also permanently remove the component from the project. Continue?"))
                        {
                            return;
                        }
                    }

                    // The component node's parent text is the feature name, because feature node
                    // texts are the Feature keys.
                    filter = "Feature_='" + ctlTreeView.SelectedNode.Parent.Text + "'";
                    filter += " AND Component_='" + ctlTreeView.SelectedNode.Text + "'";
                    DataRow[] rows = project.Tables["FeatureComponents"].Select(filter);
                    if (rows != null && rows.Length > 0)
                    {
                        project.Tables["FeatureComponents"].Rows.Remove(rows[0]);
                    }

                    if (fcRows.Length <= 1)
                    {
                        project.Tables["Component"].Rows.Remove(project.Tables["Component"].Select("Component='" + ctlTreeView.SelectedNode.Text + "'")[0]);
                        Utility.RemoveComponent( project, ctlTreeView.SelectedNode.Text );
                    }

                    // The removed node is unselected so LoadData does not try to restore it.
                    ctlTreeView.SelectedNode = null;
                    ctlPropertyGrid.SelectedObject = null;
                    SaveData();
                    LoadData();
                }
            }
        }

        private void cmpCMAddexistingcomponents_Click(object sender, EventArgs e)
        {
            if (cmpCMAddexistingcomponents.Enabled)
            {
                if (ctlTreeView.SelectedNode.Tag is ObjFeature)
                {
                    // Each string in SelectedItems is used directly as a component name for a new
                    // link row.
                    AddExistComp dlg = new AddExistComp();
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        foreach (string t in dlg.SelectedItems)
                        {
                            string filter = "Feature_='" + ctlTreeView.SelectedNode.Text + "'";
                            filter += " AND Component_='" + t + "'";
                            DataRow[] rows = project.Tables["FeatureComponents"].Select(filter);
                            // A component that is already linked is reported and skipped, and the
                            // remaining selections are still added.
                            if (rows != null && rows.Length > 0)
                            {
                                Msg.Notify(this, Application.ProductName, "This feature already contains the component '" + t + "'.");
                                continue;
                            }

                            project.Tables["FeatureComponents"].Rows.Add(new object [] {ctlTreeView.SelectedNode.Text, t});
                        }

                        SaveData();
                        LoadData();
                    }
                }
            }
        }

		/// <summary>
		/// Uses the rows of the _Validation table as a map of foreign keys. For each column whose
		/// KeyTable list, split on ';', contains keyTable at keyColumn, it copies the rows of
		/// CurrentProject that reference key into ds. FeatureComponents is skipped, so exports
		/// carry no feature links.
		/// </summary>
		static void ExportFKey(DataSet ds, string keyTable, int keyColumn, string key)
		{
			foreach (DataRow r in Utility.CurrentProject.Tables["_Validation"].Rows)
			{
				if (r["KeyTable"] != null && r["KeyColumn"] != null)
				{
					string[] keyTables = r["KeyTable"].ToString().Split(';');
					StringCollection ts = new StringCollection();
					ts.AddRange(keyTables);
					if (ts.Contains(keyTable))
					{
						int keyCol = Int32.Parse(r["KeyColumn"].ToString());
						if (keyColumn == keyCol)
						{
							string table = r["Table"].ToString();
							string column = r["Column"].ToString();

							if (Utility.CurrentProject.Tables.Contains(table) && !table.Equals("FeatureComponents"))
							{
								foreach (DataRow r2 in Utility.CurrentProject.Tables[table].Select(column + "='" + key + "'"))
								{
									// Rows already present in ds are detected by primary key, so
									// each copied table needs a primary key in the cloned schema.
									DataColumn[] pk = ds.Tables[table].PrimaryKey;
									object[] keyVals = new object[pk.Length];
									for (int i = 0; i < pk.Length; i++)
									{
										keyVals[i] = r2[pk[i].ColumnName];
									}
									if (!ds.Tables[table].Rows.Contains(keyVals))
									{
										ds.Tables[table].Rows.Add(r2.ItemArray);
									}
								}
							}
						}
					}
				}
			}
		}

		public static DataSet ExportComponent(string name)
		{
            // Clone copies only the schema, so ds starts with empty tables and receives just the
            // rows added below.
            DataSet ds = Utility.CurrentProject.Clone();
            ds.Tables["Component"].Rows.Add(Utility.CurrentProject.Tables["Component"].Select("Component='" + name + "'")[0].ItemArray);
            if (Utility.CurrentProject.Tables.Contains("ASString"))
            {
                foreach (DataRow r in Utility.CurrentProject.Tables["ASString"].Rows)
                {
                    // Every ASString row is copied, whether or not the component refers to it.
                    ds.Tables["ASString"].Rows.Add(r.ItemArray);
                }
            }
			ExportFKey(ds, "Component", 1, name);
			return ds;
		}

		public static void ImportComponent(DataSet source)
		{
		}

		private void cmpCMExport_Click(object sender, EventArgs e)
		{
			if (cmpCMExport.Enabled)
			{
				if (cmpSaveDlg.ShowDialog(this) == DialogResult.OK)
				{
                    DataSet ds = ExportComponent(ctlTreeView.SelectedNode.Text);
					// WriteSchema puts the schema in the same XML file, so it can be read back
					// with its table structure.
					ds.WriteXml(cmpSaveDlg.FileName, XmlWriteMode.WriteSchema);
				}
			}
		}

		private void cmpCMImport_Click(object sender, EventArgs e)
		{
		}

		private void cmpCMCopy_Click(object sender, EventArgs e)
		{
		}

		private void cmpCMPaste_Click(object sender, EventArgs e)
		{
        }

        /// <summary>
        /// As written it only ever disables Paste. It returns at once while Import is enabled,
        /// which is when a feature is selected, and otherwise clears Paste.
        /// </summary>
        void TryEnablePaste()
        {
            if (cmpCMImport.Enabled)
            {
                return;
            }
            if (cmpCMPaste.Enabled)
            {
                cmpCMPaste.Enabled = false;
            }
        }

		/// <summary>
		/// Runs on the UI thread through SynchronizingObject and reapplies the Paste rule on every
		/// tick.
		/// </summary>
		private void cmpClipboardTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
            TryEnablePaste();
		}

		private void ctlTreeView_Enter(object sender, EventArgs e)
		{
		}

		private void ctlTreeView_Leave(object sender, EventArgs e)
		{
		}

		private void MainMenu_Enter(object sender, EventArgs e)
		{
		}

		private void MainMenu_Leave(object sender, EventArgs e)
		{
		}
    }
}
