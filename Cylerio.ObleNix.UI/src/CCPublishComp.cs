/*
 * Edits the "PublishComponent" table of a project DataSet as a two-level tree. Top nodes are the
 * distinct ComponentId values (category IDs), and their children are qualifiers, each tagged with
 * its DataRow. The host calls AssignMainForm and AssignProject before Attach, which hooks the main
 * form's menu and shared property grid and then builds the tree; Detach removes those handlers.
 * Selecting a qualifier node shows an ObjPublishComp in the grid, and edits made there are checked
 * for duplicates and written back to the row. Each successful edit calls ProjectChanged on the
 * main form and rebuilds the tree, restoring the selection through SelectedRow.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Resources;
using Cylerio.ObleNix.UI;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;
using NETXP.Controls.Bars;
using NETXP.Controls;
using NETXP.Library;
using NETXP.Win32;

namespace Cylerio.ObleNix.UI
{
	public class CCPublishComp : System.Windows.Forms.UserControl, ICenterControl
	{
		private System.ComponentModel.IContainer components;
		private NETXP.Controls.TreeViewEx ctlTreeView;
		private System.Windows.Forms.PropertyGrid ctlPropertyGrid;
		private System.Windows.Forms.ImageList cmpImageListTV;
		private CommandContextMenu cmpContextMenu;
		private CommandBarSeparatorItem cmpCMSep1;
		private CommandBarButtonItem cmpCMDelete;
		private CommandBarButtonItem cmpCMNewcategory;
		private Label ctlLabel;
		private CommandBarButtonItem cmpCMNewqualifier;

		private IMainForm mainForm=null;
		private DataSet project;
		/// <summary>
		/// Holds the DataRow of the last selected node so LoadData can reselect it after rebuilding
		/// the tree. For a category node it holds the first child's row, so a rebuild selects that
		/// child.
		/// </summary>
		object SelectedRow=null;
		public CCPublishComp()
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCPublishComp));
			this.ctlTreeView = new NETXP.Controls.TreeViewEx();
			this.cmpImageListTV = new System.Windows.Forms.ImageList(this.components);
			this.cmpContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpCMNewcategory = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMNewqualifier = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSep1 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMDelete = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.ctlLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// ctlTreeView
			// 
			this.ctlTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTreeView.HideSelection = false;
			this.ctlTreeView.ImageList = this.cmpImageListTV;
			this.ctlTreeView.Location = new System.Drawing.Point(0, 120);
			this.ctlTreeView.Name = "ctlTreeView";
			this.ctlTreeView.Size = new System.Drawing.Size(480, 256);
			this.ctlTreeView.Sorted = true;
			this.ctlTreeView.TabIndex = 0;
			this.ctlTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ctlTreeView_AfterSelect);
			this.ctlTreeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlTreeView_MouseUp);
			this.ctlTreeView.Leave += new System.EventHandler(this.ctlTreeView_Leave);
			this.ctlTreeView.Enter += new System.EventHandler(this.ctlTreeView_Enter);
			this.ctlTreeView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlTreeView_KeyUp);
			this.cmpImageListTV.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.cmpImageListTV.ImageSize = new System.Drawing.Size(16, 16);
			this.cmpImageListTV.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImageListTV.ImageStream")));
			this.cmpImageListTV.TransparentColor = System.Drawing.Color.Transparent;
			this.cmpContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
				this.cmpCMNewcategory,
				this.cmpCMNewqualifier,
				this.cmpCMSep1,
				this.cmpCMDelete});
			this.cmpCMNewcategory.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMNewcategory.Image")));
			this.cmpCMNewcategory.Text = "New &Category";
			this.cmpCMNewcategory.Click += new System.EventHandler(this.cmpCMNewcategory_Click);
			this.cmpCMNewqualifier.Enabled = false;
			this.cmpCMNewqualifier.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMNewqualifier.Image")));
			this.cmpCMNewqualifier.Text = "New &Qualifier";
			this.cmpCMNewqualifier.Click += new System.EventHandler(this.cmpCMNewqualifier_Click);
			this.cmpCMDelete.Enabled = false;
			this.cmpCMDelete.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDelete.Image")));
			this.cmpCMDelete.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.cmpCMDelete.Text = "&Delete";
			this.cmpCMDelete.Click += new System.EventHandler(this.cmpCMDelete_Click);
			this.ctlLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLabel.Location = new System.Drawing.Point(0, 0);
			this.ctlLabel.Name = "ctlLabel";
			this.ctlLabel.Size = new System.Drawing.Size(480, 120);
			this.ctlLabel.TabIndex = 3;
			this.ctlLabel.Text = "This section associates components with a qualifier text-string and a category ID GUID. Components with parallel functionality that have been grouped together in this way are referred to as qualified components. Th" +
				"is provides the installer with a method for single-level indirection when referr" +
				"ing to components. For example, if you have 30 components that are the same DLL " +
				"localized into 30 languages, you can group these together into a category of qua" +
				"lified components by using this section. You can specify the LCID of each DLL fi" +
				"le as the qualifier for the 30 components.";
			this.ctlLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLabel.Visible = false;
			// 
			// CCPublishComp
			// 
			this.Controls.Add(this.ctlTreeView);
			this.Controls.Add(this.ctlLabel);
			this.Name = "CCPublishComp";
			this.Size = new System.Drawing.Size(480, 376);
			this.ResumeLayout(false);

		}
		#endregion

		public void AssignMainForm(IMainForm m)
		{
			mainForm=m;
		}

		/// <summary>
		/// Stores the DataSet itself; every change in this control edits its rows in place.
		/// </summary>
		public void AssignProject(DataSet prj)
		{
			project=prj;
		}

		/// <summary>
		/// Needs mainForm and project to be assigned first. LoadData runs last because selecting a
		/// node while the tree is filled raises AfterSelect, which uses ctlPropertyGrid.
		/// </summary>
		public void Attach()
		{
			mainForm.MainMenu.Enter+=new EventHandler(MainMenu_Enter);
			mainForm.MainMenu.Leave+=new EventHandler(MainMenu_Leave);
			Library.Utility.AddPropertiesItem(cmpContextMenu, mainForm);
			Library.Utility.AttachEditMenu(mainForm, cmpContextMenu);
			ctlPropertyGrid=mainForm.PropertyGrid;
			ctlPropertyGrid.PropertyValueChanged +=new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
			NETXP.Library.Utility.FixPropertyGridsAndTreeViews(this);
			LoadData();
		}
		/// <summary>
		/// Removes exactly the handlers that Attach added. RefreshContents depends on this pairing
		/// so that handlers are never subscribed twice.
		/// </summary>
		public void Detach()
		{
			mainForm.MainMenu.Enter-=new EventHandler(MainMenu_Enter);
			mainForm.MainMenu.Leave-=new EventHandler(MainMenu_Leave);
			Library.Utility.DelPropertiesItem(cmpContextMenu);
			Library.Utility.DetachEditMenus(mainForm);
			ctlPropertyGrid.PropertyValueChanged -=new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
		}

		public void RefreshContents()
		{
			Detach();
			Attach();
		}

		/// <summary>
		/// Doubles single quotes so a value placed inside quotes in a DataTable.Select filter stays
		/// literal, e.g. O'Brien becomes O''Brien. A null value stays null.
		/// </summary>
		private static string EscapeFilterValue(string value)
		{
			return value==null?null:value.Replace("'", "''");
		}

		/// <summary>
		/// Finds the top node for each row by a linear scan of the top-level nodes, creating it if
		/// it is missing, then adds the qualifier child. Sorted=true orders the nodes
		/// alphabetically whatever the row order is.
		/// </summary>
		private void PopulateTree()
		{
			foreach(DataRow r in project.Tables["PublishComponent"].Rows)
			{
				bool createNew=true;
				foreach(TreeNode t in ctlTreeView.Nodes)
				{
					if (t.Text.Equals(r["ComponentId"].ToString()))
					{
						createNew=false;
					}
				}
				if (createNew)
				{
					ctlTreeView.Nodes.Add(new TreeNode(r["ComponentId"].ToString(), 0, 0));
				}
				
				TreeNode parent=null;
				foreach(TreeNode t in ctlTreeView.Nodes)
				{
					if (t.Text.Equals(r["ComponentId"].ToString()))
					{
						parent=t;
					}
				}
				TreeNode n=new TreeNode(r["Qualifier"].ToString(), 1, 1);
				n.Tag=r;
				parent.Nodes.Add(n);
				// Compares by reference, so the selection returns to the same DataRow object.
				if (n.Tag==SelectedRow)
				{
					ctlTreeView.SelectedNode=n;
				}
			}
		}

		private void LoadData()
		{
			ctlTreeView.Nodes.Clear();
			PopulateTree();
			ctlTreeView.ExpandAll();
			if (ctlTreeView.SelectedNode!=null)
			{
				ctlTreeView.SelectedNode.EnsureVisible();
			}
		}

		/// <summary>
		/// The rows have already been changed by the time this runs, so saving only means telling
		/// the main form.
		/// </summary>
		private void SaveData()
		{
			mainForm.ProjectChanged();
		}

		/// <summary>
		/// A right click first selects the node under the pointer. GetNodeAt returns null over
		/// empty space, which clears the selection and leaves Delete and New Qualifier disabled.
		/// </summary>
		private void ctlTreeView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button==MouseButtons.Right)
			{
				TreeNode n=ctlTreeView.SelectedNode;
				ctlTreeView.SelectedNode=ctlTreeView.GetNodeAt(e.X, e.Y);
				if (n!=ctlTreeView.SelectedNode)
				{
					ctlTreeView_AfterSelect(ctlTreeView, new TreeViewEventArgs(ctlTreeView.SelectedNode));
				}
				cmpContextMenu.Renderer=mainForm.CommandBarManager.Renderer;
				cmpContextMenu.Show(sender as System.Windows.Forms.Control, new Point(e.X, e.Y));
			}
		}

		/// <summary>
		/// Shift+F10 and the Apps key have no pointer position, so the menu opens at the control's
		/// top-left corner.
		/// </summary>
		private void ctlTreeView_KeyUp(object sender, KeyEventArgs e)
		{
			if ((e.Shift && e.KeyCode.Equals(Keys.F10)) || e.KeyCode.Equals(Keys.Apps))
			{
				cmpContextMenu.Renderer=mainForm.CommandBarManager.Renderer;
				cmpContextMenu.Show(sender as System.Windows.Forms.Control, new Point(0, 0));
			}
		}


		/// <summary>
		/// If AppData cannot be turned into a LocalizableString, the exception is swallowed and
		/// Description keeps its default.
		/// </summary>
		private void PopulateGrid(DataRow r)
		{
			ObjPublishComp po=new ObjPublishComp();

			po.Component=r["Component_"].ToString();
			try
			{
				po.Description=new LocalizableString(r["AppData"].ToString());
			}
			catch(Exception)
			{

			}
			po.Feature=r["Feature_"].ToString();
			po.Qualifier=r["Qualifier"].ToString();

			ctlPropertyGrid.SelectedObject=po;
		}

		/// <summary>
		/// Both items start disabled and the grid starts empty. Any selected node then enables
		/// them, but only a qualifier node, which has a Tag, fills the grid.
		/// </summary>
		private void ctlTreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
			{
			cmpCMDelete.Enabled=false;
			cmpCMNewqualifier.Enabled=false;
			ctlPropertyGrid.SelectedObject=null;
			if (ctlTreeView.SelectedNode!=null)
			{
				cmpCMNewqualifier.Enabled=true;
				cmpCMDelete.Enabled=true;
				SelectedRow=ctlTreeView.SelectedNode.Tag;
				if(SelectedRow==null)
				{
					// Category nodes always have at least one child, because PopulateTree creates
					// them only when it adds a row beneath them.
					SelectedRow=ctlTreeView.SelectedNode.Nodes[0].Tag;
				}
				if (ctlTreeView.SelectedNode.Tag!=null)
				{
					PopulateGrid((DataRow)ctlTreeView.SelectedNode.Tag);
				}
			}
			else
			{
				SelectedRow=null;
			}
		}

		private void ctlPropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// The grid shows an object only for qualifier nodes, so the selected node is a
			// qualifier and its Tag is a row.
			DataRow r=(DataRow)ctlTreeView.SelectedNode.Tag;
			// A changed Qualifier or Component must not repeat an existing (ComponentId,
			// Qualifier, Component_) triple. On a duplicate, the row is left untouched.
			if (e.ChangedItem.Label.Equals("Qualifier") || e.ChangedItem.Label.Equals("Component"))
			{
				string old=e.OldValue.ToString();
				string nw=e.ChangedItem.Value.ToString();
				// After the Qualifier check passes, control falls through to the general copy-back
				// at the end.
				if (e.ChangedItem.Label.Equals("Qualifier"))
				{
					if(project.Tables["PublishComponent"].Select("ComponentId='"+EscapeFilterValue(ctlTreeView.SelectedNode.Parent.Text)+"' AND Qualifier='"+EscapeFilterValue(nw)+"' AND Component_='"+EscapeFilterValue(((DataRow)ctlTreeView.SelectedNode.Tag)["Component_"].ToString())+"'").Length>0)
					{
						Msg.Notify(this, Application.ProductName, "The specified qualifier is already defined for this component under this category ID.");
						return;
					}
				}
				else
				{
					if(project.Tables["PublishComponent"].Select("ComponentId='"+EscapeFilterValue(ctlTreeView.SelectedNode.Parent.Text)+"' AND Qualifier='"+EscapeFilterValue(ctlTreeView.SelectedNode.Text)+"' AND Component_='"+EscapeFilterValue(nw)+"'").Length>0)
					{
						Msg.Notify(this, Application.ProductName, "The specified component already has the same qualifier defined for this category ID.");
						return;
					}
					string Feature=null;
					try
					{
						// Uses the first FeatureComponents row for the new component. If there is
						// no match, indexing the empty result throws, and Feature stays null.
						Feature=project.Tables["FeatureComponents"].Select("Component_='"+EscapeFilterValue(nw)+"'")[0]["Feature_"].ToString();
					}
					catch(Exception)
					{
					}
					if(Feature==null && project.Tables.Contains("Feature"))
					{
						Msg.Notify(this, Application.ProductName, "The specified component is not associated with any feature.");
						return;
					}
					// Without a Feature table, the empty GUID in braces and upper case is stored
					// as Feature_.
					if(Feature==null)
					{
						Guid noFeature=Guid.Empty;
						Feature=noFeature.ToString("B").ToUpper();
					}
					r["Component_"]=nw;
					r["Feature_"]=Feature;

					SaveData();
					LoadData();
					return;
				}		
			}
			// Copies all four grid properties back to the row. Description is stored in AppData
			// through GetFieldFromString.
			ObjPublishComp po=(ObjPublishComp)ctlPropertyGrid.SelectedObject;
			r["Component_"]=po.Component;
			r["AppData"]=Library.Utility.GetFieldFromString(po.Description);
			r["Feature_"]=po.Feature;
			r["Qualifier"]=po.Qualifier;
			SaveData();
			LoadData();
		}



		/// <summary>
		/// A qualifier node deletes its own row. A category node deletes every row that has its
		/// ComponentId.
		/// </summary>
		private void cmpCMDelete_Click(object sender, System.EventArgs e)
		{
			if (cmpCMDelete.Enabled)
			{
				if (ctlTreeView.SelectedNode.Tag!=null)
				{
					DataRow r=(DataRow)ctlTreeView.SelectedNode.Tag;
					r.Delete();
					// AcceptChanges removes the deleted rows from the table. Rows left in the
					// Deleted state would throw when PopulateTree reads their fields.
					project.Tables["PublishComponent"].AcceptChanges();
					SelectedRow=null;
					ctlPropertyGrid.SelectedObject=null;
					SaveData();
					LoadData();
				}
				else
				{
					foreach(DataRow r in project.Tables["PublishComponent"].Select("ComponentId='"+EscapeFilterValue(ctlTreeView.SelectedNode.Text)+"'"))
					{
						r.Delete();
					}
					project.Tables["PublishComponent"].AcceptChanges();
					SelectedRow=null;
					ctlPropertyGrid.SelectedObject=null;
					SaveData();
					LoadData();
				}
			}		
		}

		private void cmpCMNewcategory_Click(object sender, System.EventArgs e)
		{
			// A component is needed, and when a Feature table exists, a FeatureComponents row is
			// needed too.
			if ((project.Tables["FeatureComponents"].Rows.Count<=0 && project.Tables.Contains("Feature")) || project.Tables["Component"].Rows.Count<=0)
			{
				Msg.Notify(this, Application.ProductName, "You cannot create a new category because there are no components and features defined for this setup project.");
				return;
			}
			
			API.GUID g=new API.GUID();
			API.UuidCreate(ref g);
			System.Guid guid=new System.Guid(g.Data1, g.Data2, g.Data3, g.Data4);
			if(project.Tables.Contains("Feature"))
			{
				// The values fill the columns in the order ComponentId, Qualifier, Component_,
				// AppData (null) and Feature_. The new GUID from UuidCreate, braced and
				// upper-cased, becomes the category ID.
				project.Tables["PublishComponent"].Rows.Add(new object[] {guid.ToString("B").ToUpper(), "NewQualifier1", project.Tables["FeatureComponents"].Rows[0]["Component_"].ToString(), null, project.Tables["FeatureComponents"].Rows[0]["Feature_"].ToString()});
			}
			else
			{
				project.Tables["PublishComponent"].Rows.Add(
					new object[] {guid.ToString("B").ToUpper(), 
									 "NewQualifier1", 
									 project.Tables["Component"].Rows[0]["Component"].ToString(), 
									 null, 
									 Guid.Empty.ToString("B").ToUpper()});
			}
			SaveData();
			LoadData();	
		}

		private void cmpCMNewqualifier_Click(object sender, System.EventArgs e)
		{
			if ((project.Tables["FeatureComponents"].Rows.Count<=0 && project.Tables.Contains("Feature")) || project.Tables["Component"].Rows.Count<=0)
			{
				Msg.Notify(this, Application.ProductName, "You cannot create a new qualifier because there are no components and features defined for this setup project.");
				return;
			}
			// hasFeatures is true when the project has no Feature table. In that case the first
			// Component row and the empty GUID are used; otherwise the first FeatureComponents
			// pairing is used.
			bool hasFeatures=project.Tables.Contains("Feature")?false:true;
			string cKey=hasFeatures?project.Tables["Component"].Rows[0]["Component"].ToString():project.Tables["FeatureComponents"].Rows[0]["Component_"].ToString();					
			string fKey=hasFeatures?Guid.Empty.ToString("B").ToUpper():project.Tables["FeatureComponents"].Rows[0]["Feature_"].ToString();
			int i=1;
			// A qualifier node takes its category from its parent's text, and a category node uses
			// its own text.
			string catId=ctlTreeView.SelectedNode.Tag!=null?ctlTreeView.SelectedNode.Parent.Text:ctlTreeView.SelectedNode.Text;
			// Finds the smallest free number. For example, if NewQualifier1 and NewQualifier2
			// already exist for this category and component, i ends at 3.
			while(project.Tables["PublishComponent"].Select("ComponentId='"+EscapeFilterValue(catId)+"' AND Qualifier='"+"NewQualifier"+i.ToString()+"' AND Component_='"+EscapeFilterValue(cKey)+"'").Length>0)
			{
				i++;
			}
			project.Tables["PublishComponent"].Rows.Add(new object[] {catId, "NewQualifier"+i.ToString(), cKey,null,fKey});
			SaveData();
			LoadData();	
		}

		private void ctlTreeView_Enter(object sender, System.EventArgs e)
		{
		
		}

		private void ctlTreeView_Leave(object sender, System.EventArgs e)
		{
		
		}
		/// <summary>
		/// Attach subscribes this handler and MainMenu_Leave to the main menu, but neither one does
		/// anything.
		/// </summary>
		private void MainMenu_Enter(object sender, System.EventArgs e)
		{
		}

		private void MainMenu_Leave(object sender, System.EventArgs e)
		{
		}

	}
}
