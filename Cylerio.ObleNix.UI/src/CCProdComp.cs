/*
 * A user control that lists the project's Component table rows as child nodes under a single
 * "Product" tree node, and lets the user create, rename and delete components or edit them in the
 * host's property grid. The host must call AssignMainForm and AssignProject before Attach, because
 * Attach reads mainForm and LoadData reads project and the borrowed property grid. Attach hooks
 * the menu and property-grid events and builds the tree, Detach removes those hooks, and
 * RefreshContents runs both. Each edit writes back to the DataSet and then calls
 * mainForm.ProjectChanged through SaveData; every edit except a rename also rebuilds the tree.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Cylerio.Support;
using System.Data;
using Cylerio.ObleNix.Plugins;
using NETXP.Controls.TaskPane;
using Cylerio.ObleNix.Library;
using NETXP.Controls.Bars;
using NETXP;
using NETXP.Controls;
using NETXP.Win32;

namespace Cylerio.ObleNix.UI
{
	public class CCProdComp : System.Windows.Forms.UserControl, Cylerio.ObleNix.Library.ICenterControl
	{
		#region Components

		/// <summary>
		/// Host window; null until AssignMainForm, and used by Attach and by the handlers below.
		/// </summary>
		private IMainForm mainForm;
		private TreeViewEx ctlTreeView;
		/// <summary>
		/// Not created here: Attach takes the host's shared grid, so this is null until Attach has
		/// run.
		/// </summary>
		private PropertyGrid ctlPropertyGrid;
		private System.ComponentModel.IContainer components;
		private ImageList cmpImageListTV;
		private NETXP.Controls.Bars.CommandContextMenu cmpContextMenu;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMCreatenewcomponent;
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSep1;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMDelete;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMRename;
		/// <summary>
		/// Project data; the code reads and writes its Component and FeatureComponents tables.
		/// </summary>
		private System.Data.DataSet project;

		#endregion

		#region Contructors

		public CCProdComp()
		{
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

		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCProdComp));
			this.ctlTreeView = new NETXP.Controls.TreeViewEx();
			this.cmpImageListTV = new System.Windows.Forms.ImageList(this.components);
			this.cmpContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpCMCreatenewcomponent = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSep1 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMDelete = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMRename = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.SuspendLayout();
			// 
			// ctlTreeView
			// 
			this.ctlTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTreeView.HideSelection = false;
			this.ctlTreeView.ImageList = this.cmpImageListTV;
			this.ctlTreeView.LabelEdit = true;
			this.ctlTreeView.Location = new System.Drawing.Point(0, 0);
			this.ctlTreeView.Name = "ctlTreeView";
			this.ctlTreeView.Size = new System.Drawing.Size(480, 376);
			this.ctlTreeView.TabIndex = 0;
			this.ctlTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ctlTreeView_AfterSelect);
			this.ctlTreeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.ctlTreeView_AfterLabelEdit);
			this.ctlTreeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlTreeView_MouseUp);
			this.ctlTreeView.Leave += new System.EventHandler(this.ctlTreeView_Leave);
			this.ctlTreeView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlTreeView_KeyUp);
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
																							this.cmpCMCreatenewcomponent,
																							this.cmpCMSep1,
																							this.cmpCMDelete,
																							this.cmpCMRename});
			// 
			// cmpCMCreatenewcomponent
			// 
			this.cmpCMCreatenewcomponent.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMCreatenewcomponent.Image")));
			this.cmpCMCreatenewcomponent.Text = "Create New &Component...";
			this.cmpCMCreatenewcomponent.Click += new System.EventHandler(this.cmpCMCreatenewcomponent_Click);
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
			// CCProdComp
			// 
			this.Controls.Add(this.ctlTreeView);
			this.Name = "CCProdComp";
			this.Size = new System.Drawing.Size(480, 376);
			this.Load += new System.EventHandler(this.CCProdComp_Load);
			this.ResumeLayout(false);

		}
		#endregion

		#region Interface Functions

		public void AssignMainForm(IMainForm m)
		{
			mainForm = m;
		}

		public void AssignProject(DataSet prj)
		{
			project = prj;
		}

		/// <summary>
		/// ctlPropertyGrid must be assigned before LoadData runs, because LoadData clears the
		/// grid's SelectedObject.
		/// </summary>
		public void Attach()
		{
			mainForm.MainMenu.Enter += new EventHandler(MainMenu_Enter);
			mainForm.MainMenu.Leave +=new EventHandler(MainMenu_Leave);
			Utility.AddPropertiesItem(cmpContextMenu, mainForm);
			Utility.AttachEditMenu(mainForm, cmpContextMenu);
			ctlPropertyGrid = mainForm.PropertyGrid;
			ctlPropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
			NETXP.Library.Utility.FixPropertyGridsAndTreeViews(this);

			LoadData();
		}

		public void Detach()
		{
			mainForm.MainMenu.Enter -= new EventHandler(MainMenu_Enter);
			mainForm.MainMenu.Leave -=new EventHandler(MainMenu_Leave);
			Utility.DelPropertiesItem(cmpContextMenu);
			Utility.DetachEditMenus(mainForm);
			// A new delegate instance still removes the handler, because delegates compare equal
			// by target and method.
			ctlPropertyGrid.PropertyValueChanged -= new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
		}

		/// <summary>
		///    refresh the display with new data
		/// </summary>
		public void RefreshContents()
		{
			// Detaching first keeps the handlers from being added twice before Attach reloads the
			// tree.
			Detach();
			Attach();
		}

		#endregion

		#region Auto-Load Methods

		private void CCProdComp_Load(object sender, System.EventArgs e)
		{
		
		}

		#endregion

		#region Tree Functions

		/// <summary>
		/// Adds one node per Component row, using image 2 and tagging it with the object from
		/// CCProdFeat.CreateComponent. If a node's FullPath equals key (for example
		/// "Product\NewComponent1"), that node is selected again. A failure while selecting is
		/// traced, not thrown.
		/// </summary>
		private void PopulateComponents(string parent, TreeNodeCollection tnc, string key)
		{
			TreeNode tn;
			foreach (DataRow dr in project.Tables["Component"].Rows)
			{
				tn = new TreeNode(dr["Component"].ToString(), 2, 2);
				tnc.Add(tn);
				tn.Tag = CCProdFeat.CreateComponent(dr);
				if (key != null && tn.FullPath.Equals(key))
				{
					try
					{
						ctlTreeView.SelectedNode = tn;
					}
					catch(Exception e)
					{
						Trace.AddException(e);
					}
				}
			}
		}

		/// <summary>
		/// A path is saved only for component nodes, because the root node has no Tag. The tree is
		/// then rebuilt and the saved node is reselected and scrolled into view.
		/// </summary>
		private void LoadData()
		{
			string selPath = null;
			TreeNode tn = ctlTreeView.SelectedNode;
			if (tn != null && tn.Tag != null)
				selPath = tn.FullPath;
			ctlPropertyGrid.SelectedObject = null;
			ctlTreeView.Nodes.Clear();
			ctlTreeView.Nodes.Add(new TreeNode("Product"));
			PopulateComponents(null, ctlTreeView.Nodes[0].Nodes, selPath);
			ctlTreeView.Nodes[0].Expand();
			if (ctlTreeView.SelectedNode != null)
				ctlTreeView.SelectedNode.EnsureVisible();
		}

		private void SaveData()
		{
			// save the project
			mainForm.ProjectChanged();
		}

		#endregion

		#region Control Consumers

		private void ctlTreeView_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				// The node under the pointer is selected first, so the menu's Delete and Rename
				// act on it.
				ctlTreeView.SelectedNode = ctlTreeView.GetNodeAt(e.X, e.Y);
				cmpContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpContextMenu.Show(sender as Control, new Point(e.X, e.Y));
			}
		}

		private void ctlTreeView_KeyUp(object sender, KeyEventArgs e)
		{
			// Shift+F10 or the Apps key opens the same menu at the tree's top-left corner.
			if ((e.Shift && e.KeyCode.Equals(Keys.F10)) || e.KeyCode.Equals(Keys.Apps))
			{
				cmpContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpContextMenu.Show(sender as Control, new Point(0,0));
			}
		}

		private void ctlTreeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (e.Node != null && e.Node.Tag != null)
			{
				ctlPropertyGrid.SelectedObject = e.Node.Tag;
				cmpCMDelete.Enabled = true;
				cmpCMRename.Enabled = true;
			}
			else
			{
				ctlPropertyGrid.SelectedObject = null;
				cmpCMDelete.Enabled = false;
				cmpCMRename.Enabled = false;
			}
		}

		private void ctlPropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// The grid is shared with the host. Saving happens only when the grid shows this
			// node's own component object.
			if ((ctlPropertyGrid.SelectedObject is ObjComp) &&
				(ctlTreeView.SelectedNode != null) &&
				(ctlTreeView.SelectedNode.Tag != null) &&
				(ctlTreeView.SelectedNode.Tag == ctlPropertyGrid.SelectedObject))
			{
				CCProdFeat.SaveComp(ctlTreeView.SelectedNode);
				SaveData();
				LoadData();
			}
		}

		private void ctlTreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			// The edit is cancelled by default, so the old label comes back unless the guard
			// passes and SaveComp accepts the new name.
			e.CancelEdit = true;
			if ((ctlPropertyGrid.SelectedObject is ObjComp) &&
				(ctlTreeView.SelectedNode != null) &&
				(ctlTreeView.SelectedNode.Tag != null) &&
				(ctlTreeView.SelectedNode.Tag == ctlPropertyGrid.SelectedObject)
				&& e.Label != null && e.Label.Length > 0)
			{
				TreeNode t = ctlTreeView.SelectedNode;
				ObjComp f = (ObjComp)ctlTreeView.SelectedNode.Tag;
				// Kept so the object's name can be restored if saving fails.
				string oldName = f.Name;
				f.Name = e.Label;
				try
				{
					CCProdFeat.SaveComp(ctlTreeView.SelectedNode);
				}
				catch(Exception x)
				{
					e.CancelEdit = true;
					f.Name = oldName;
					mainForm.HandleException(x, ErrorLevel.Warning);
					// Clearing and then restoring the selection raises AfterSelect again, so the
					// grid shows the current name.
					ctlTreeView.SelectedNode = null;
					ctlTreeView.SelectedNode = t;
					return;
				}
				e.CancelEdit = false;
				SaveData();
				ctlTreeView.SelectedNode = null;
				ctlTreeView.SelectedNode = t;
			}
		}

		private void cmpCMRename_Click(object sender, System.EventArgs e)
		{
			if (ctlTreeView.SelectedNode != null && ctlTreeView.SelectedNode.Tag != null)
			{
				ctlTreeView.SelectedNode.BeginEdit();
			}
		}

		private void cmpCMDelete_Click(object sender, System.EventArgs e)
		{
			if ((ctlPropertyGrid.SelectedObject is ObjComp) &&
				(ctlTreeView.SelectedNode != null) &&
				(ctlTreeView.SelectedNode.Tag != null) &&
				(ctlTreeView.SelectedNode.Tag == ctlPropertyGrid.SelectedObject))
			{
				if (!NETXP.Library.Msg.AskIsYes(this, Application.ProductName, "This will permanently remove the component from the project. Continue?"))
					return;
				// remove from all features as well
				string escName = ctlTreeView.SelectedNode.Text.Replace("'", "''");
				project.Tables["Component"].Rows.Remove(project.Tables["Component"].Select("Component='" + escName + "'")[0]);
				string myFilter = "Component_='" + escName + "'";
				DataRow[] drs = project.Tables["FeatureComponents"].Select(myFilter);
				// Removes one matching FeatureComponents row at a time and queries again, until no
				// row refers to the component through its Component_ column.
				while(drs != null && drs.Length > 0)
				{
					project.Tables["FeatureComponents"].Rows.Remove(drs[0]);
					drs = project.Tables["FeatureComponents"].Select(myFilter);
				}
				Utility.RemoveComponent(project, ctlTreeView.SelectedNode.Text);
				ctlTreeView.SelectedNode = null;
				ctlPropertyGrid.SelectedObject = null;
				SaveData();
				LoadData();
			}
		}

		private void cmpCMCreatenewcomponent_Click(object sender, System.EventArgs e)
		{
			// The scan starts over after each hit, so the result does not depend on row order. For
			// example, if NewComponent1 and NewComponent2 both exist, idx ends at 3.
			int idx = 1;
			bool bUsed;
		
			// find the next default name that doesn't exist
			do
			{
				bUsed = false;
				foreach (DataRow dr in project.Tables["Component"].Rows)
				{
					if (dr["Component"].ToString().Equals("NewComponent" + idx.ToString()))
					{
						bUsed = true;
						idx++;
						break;
					}
				}
			} while (bUsed);
			string myName = "NewComponent" + idx.ToString();
			API.GUID pGuid = new API.GUID();
			// UuidCreate fills the API struct, which is then turned into a System.Guid. The "B"
			// format gives the braced form, and ToUpper makes it upper case.
			API.UuidCreate(ref pGuid);
			Guid myGuid = new Guid(pGuid.Data1, pGuid.Data2, pGuid.Data3, pGuid.Data4);
			// Values are listed in the Component table's column order: the name, the GUID,
			// "TARGETDIR", 2 and two nulls.
			project.Tables["Component"].Rows.Add(new object[] {myName, myGuid.ToString("B").ToUpper(), "TARGETDIR", 2, null, null});
			SaveData();
			LoadData();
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

		#endregion
	}
}
