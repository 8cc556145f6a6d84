/*
 * A user control that edits file associations for the component picked in the filter bar. It lists
 * that component's rows from the project's Extension table as tree nodes, each with its Verb and
 * MIME rows as children. The host calls AssignMainForm and AssignProject, then Attach, which
 * borrows the main form's property grid, hooks its change event and loads the tree; Detach unhooks
 * them again. Selecting a node copies its DataRow into an ObjExtension, ObjVerb or ObjMIME shown
 * in the grid. Grid edits, label edits and context menu commands write straight into the DataSet,
 * call ProjectChanged on the main form, and then reload the tree or refresh the grid. Each node's
 * Tag holds its DataRow, and its ImageIndex (0 extension, 1 verb, 2 MIME) is how every handler
 * tells the kind of row.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using NETXP.Controls.Bars;
using NETXP.Library;
using Utility = Cylerio.ObleNix.Library.Utility;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Summary description for CCAssociations.
	/// </summary>
	public class CCAssociations : System.Windows.Forms.UserControl, ICenterControl
	{
		#region Variables

		/// <summary>Private variables.</summary>
		private System.Windows.Forms.Panel ctlMainPanel;
		private System.Windows.Forms.Label ctlLabelMain;
		private System.Windows.Forms.ImageList cmpImgListTV;
		private NETXP.Controls.Bars.CommandContextMenu cmpTreeContextMenu;
		private System.ComponentModel.IContainer components;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMDelete;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMRename;
		private System.Windows.Forms.PropertyGrid ctlPropertyGrid;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMNewextension;
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSepA;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMNewverb;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMNewmime;
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSepB;
		private CompFilter ctlFilter;
		private System.Windows.Forms.TreeView ctlTreeView;

		#endregion //Variables

		#region Properties

		/// <summary>
		/// Set by AssignMainForm and needed before Attach, because Attach, Detach, the context menu
		/// handlers and SaveData all dereference it.
		/// </summary>
		private IMainForm mainForm;

		/// <summary>For passing the currently open dataset.</summary>
		private DataSet project;

		/// <summary>
		/// The DataRow behind the selected node. PopulateTree compares each new node's Tag with it
		/// by reference, so the selection comes back after a rebuild only while that same row
		/// object still exists.
		/// </summary>
		private Object SelectedRow = null;

		#endregion //Properties

		#region Methods

		/// <summary>Constructors, destructors.</summary>
		public CCAssociations()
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

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCAssociations));
			this.ctlMainPanel = new System.Windows.Forms.Panel();
			this.ctlTreeView = new System.Windows.Forms.TreeView();
			this.cmpImgListTV = new System.Windows.Forms.ImageList(this.components);
			this.ctlLabelMain = new System.Windows.Forms.Label();
			this.ctlFilter = new Cylerio.ObleNix.UI.CompFilter();
			this.cmpTreeContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpCMNewextension = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSepA = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMNewverb = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMNewmime = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSepB = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMDelete = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMRename = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.ctlMainPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlMainPanel
			// 
			this.ctlMainPanel.Controls.Add(this.ctlTreeView);
			this.ctlMainPanel.Controls.Add(this.ctlLabelMain);
			this.ctlMainPanel.Controls.Add(this.ctlFilter);
			this.ctlMainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlMainPanel.Enabled = false;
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
			this.ctlTreeView.Location = new System.Drawing.Point(0, 104);
			this.ctlTreeView.Name = "ctlTreeView";
			this.ctlTreeView.Size = new System.Drawing.Size(480, 272);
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
			this.ctlLabelMain.Location = new System.Drawing.Point(0, 24);
			this.ctlLabelMain.Name = "ctlLabelMain";
			this.ctlLabelMain.Size = new System.Drawing.Size(480, 80);
			this.ctlLabelMain.TabIndex = 1;
			this.ctlLabelMain.Text = "Choose a component from the list above with which to associate file extensions." +
				" Right-click the tree to create a new extension (file association). Right-click" +
				" an extension to create a new verb (action) or MIME type for the selected extens" +
				"ion, or to modify the selected extension, or to modify the extension. Select an " +
				"extension, verb, or MIME type to view its properties on the right.";
			this.ctlLabelMain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLabelMain.Visible = false;
			// 
			// ctlFilter
			// 
			this.ctlFilter.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlFilter.Location = new System.Drawing.Point(0, 0);
			this.ctlFilter.Name = "ctlFilter";
			this.ctlFilter.Size = new System.Drawing.Size(480, 24);
			this.ctlFilter.TabIndex = 6;
			this.ctlFilter.FilterChanged += new System.EventHandler(this.ctlFilter_FilterChanged);
			// 
			// cmpTreeContextMenu
			// 
			this.cmpTreeContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																								 this.cmpCMNewextension,
																								 this.cmpCMSepA,
																								 this.cmpCMNewverb,
																								 this.cmpCMNewmime,
																								 this.cmpCMSepB,
																								 this.cmpCMDelete,
																								 this.cmpCMRename});
			// 
			// cmpCMNewextension
			// 
			this.cmpCMNewextension.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMNewextension.Image")));
			this.cmpCMNewextension.Shortcut = System.Windows.Forms.Shortcut.Ins;
			this.cmpCMNewextension.Text = "New &Extension";
			this.cmpCMNewextension.Click += new System.EventHandler(this.cmpCMNewextension_Click);
			// 
			// cmpCMNewverb
			// 
			this.cmpCMNewverb.Enabled = false;
			this.cmpCMNewverb.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMNewverb.Image")));
			this.cmpCMNewverb.Text = "New &Verb...";
			this.cmpCMNewverb.Click += new System.EventHandler(this.cmpCMNewverb_Click);
			// 
			// cmpCMNewmime
			// 
			this.cmpCMNewmime.Enabled = false;
			this.cmpCMNewmime.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMNewmime.Image")));
			this.cmpCMNewmime.Text = "New &MIME...";
			this.cmpCMNewmime.Click += new System.EventHandler(this.cmpCMNewmime_Click);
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
			// CCAssociations
			// 
			this.Controls.Add(this.ctlMainPanel);
			this.Name = "CCAssociations";
			this.Size = new System.Drawing.Size(480, 376);
			this.ctlMainPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>Passes the mainform to the control.</summary>
		public void AssignMainForm(IMainForm m)
		{
			mainForm = m;
		}

		/// <summary>Passes the open project to the control.</summary>
		public void AssignProject(DataSet prj)
		{
			project = prj;
		}

		/// <summary>Attach to the main interface.</summary>
		public void Attach()
		{
			// Detach removes these with new delegate instances, which works because delegates
			// compare equal when they have the same target and method.
			mainForm.MainMenu.Enter +=new EventHandler(MainMenu_Enter);
			mainForm.MainMenu.Leave +=new EventHandler(MainMenu_Leave);

			//Prepends a property menu item item to the item's context menu.
			Utility.AddPropertiesItem(cmpTreeContextMenu,mainForm);

			//Handles clipboard on control.
			Utility.AttachEditMenu(mainForm, cmpTreeContextMenu);

			// The grid belongs to the main form and is shared, so its PropertyValueChanged handler
			// must be removed in Detach, or edits made through other controls would reach this
			// one.
			ctlPropertyGrid = mainForm.PropertyGrid;// attach the properties tab to the property grid

			ctlPropertyGrid.PropertyValueChanged +=new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);

			// Runs last because LoadData uses ctlPropertyGrid, which is only assigned a few lines
			// above.
			LoadData();
		}

		/// <summary>Detach from the main interface.</summary>
		public void Detach()
		{
			mainForm.MainMenu.Enter -=new EventHandler(MainMenu_Enter);
			mainForm.MainMenu.Leave -=new EventHandler(MainMenu_Leave);

			// Delete properties item from context menus.
			Utility.DelPropertiesItem(cmpTreeContextMenu);

			// Remove clibboard on control.
			Utility.DetachEditMenus(mainForm);

			//Deattach grid data.			
			ctlPropertyGrid.PropertyValueChanged -= new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
		}

		/// <summary>Interface method, forces refreshing of datagrid contents.</summary>
		public void RefreshContents()
		{
			// Detach must come first: calling Attach alone would subscribe PropertyValueChanged a
			// second time, and every grid edit would then be written and reloaded twice.
			Detach();
			Attach();
		}

		/// <summary>Clears the tree and grid contents.</summary>
		private void InitializeNoTree()
		{
			// Despite the summary, this keeps the tree as it is. Calling the AfterSelect handler
			// directly with the current node resets the menu items and rebuilds the grid object
			// from the node's row, which already holds the edited value.
			ctlPropertyGrid.SelectedObject = null;
			ctlTreeView_AfterSelect(ctlTreeView, new TreeViewEventArgs(ctlTreeView.SelectedNode));
		}

		/// <summary>Load sort order from dataset.</summary>
		private void LoadData()
		{
			ctlPropertyGrid.SelectedObject = null;
			// Every command except New Extension stays disabled until a node is selected and
			// AfterSelect turns them back on.
			this.cmpCMDelete.Enabled = false;
			this.cmpCMNewmime.Enabled = false;
			this.cmpCMNewverb.Enabled = false;
			this.cmpCMRename.Enabled = false;

			// A SelectedIndex of -1 means no component is chosen, so the panel is disabled and the
			// tree is emptied instead of being filled.
			if (ctlFilter.CmpCombo.SelectedIndex >= 0)
			{
				ctlMainPanel.Enabled = true;
				PopulateTree();
			}
			else
			{
				ctlMainPanel.Enabled = false;
				ctlTreeView.Nodes.Clear();
			}
		}
		
		/// <summary>Populates the treeview</summary>
		private void PopulateTree()
		{
			ctlTreeView.Nodes.Clear();

			TreeNode nodeExt;
			// Only extensions whose Component_ matches the component chosen in the filter are
			// shown.
			foreach (DataRow dr1 in project.Tables["Extension"].Select("Component_='" + ctlFilter.Component + "'"))
			{
				nodeExt = new TreeNode(dr1["Extension"].ToString(), 0, 0);
				nodeExt.Tag = dr1;
				ctlTreeView.Nodes.Add(nodeExt);
				// Setting SelectedNode here raises AfterSelect, which fills the grid for the
				// restored row again.
				if ( nodeExt.Tag == SelectedRow ) { ctlTreeView.SelectedNode = nodeExt; }

				TreeNode nodeVerb;
				// Children are found through the Extension_ column matching the node's text.
				// Single quotes are doubled for DataTable.Select syntax, so the extension a'b
				// becomes the literal 'a''b'.
				foreach (DataRow dr2 in project.Tables["Verb"].Select("Extension_='" + nodeExt.Text.Replace("'", "''") + "'"))
				{
					nodeVerb = new TreeNode(dr2["Verb"].ToString(), 1, 1);
					nodeVerb.Tag = dr2;
					nodeExt.Nodes.Add(nodeVerb);
					if ( nodeVerb.Tag == SelectedRow ) { ctlTreeView.SelectedNode = nodeVerb; }
				}

				TreeNode nodeMIME;
				foreach (DataRow dr3 in project.Tables["MIME"].Select("Extension_='" + nodeExt.Text.Replace("'", "''") + "'"))
				{
					nodeMIME = new TreeNode(dr3["ContentType"].ToString(), 2, 2);
					nodeMIME.Tag = dr3;
					nodeExt.Nodes.Add(nodeMIME);
					if ( nodeMIME.Tag == SelectedRow ) { ctlTreeView.SelectedNode = nodeMIME; }
				}
			}
			
			ctlTreeView.ExpandAll();

			if (ctlTreeView.SelectedNode != null) { ctlTreeView.SelectedNode.EnsureVisible(); }
		}

		private void SaveData()
		{
			// Only notifies the main form. The rows have already been changed in the DataSet by
			// the caller.
			mainForm.ProjectChanged();
		}
		#endregion

		#region Event Handlers for grid

		private void ctlTreeView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Shift+F10 and the Apps key carry no pointer position, so the menu opens at the
			// tree's top-left corner.
			if ( (e.Shift && e.KeyCode.Equals(Keys.F10)) || e.KeyCode.Equals(Keys.Apps) )
			{
				cmpTreeContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpTreeContextMenu.Show(sender as Control, new Point(0, 0));
			}
		}

		private void ctlTreeView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if ( e.Button == MouseButtons.Right )
			{
				TreeNode selNode = ctlTreeView.SelectedNode;
				// A right-click first selects the node under the pointer, so the menu commands act
				// on it. GetNodeAt returns null over empty space, which leaves no selection and
				// only New Extension enabled.
				ctlTreeView.SelectedNode = ctlTreeView.GetNodeAt(e.X,e.Y);
				if ( selNode != ctlTreeView.SelectedNode )
				{
					ctlTreeView_AfterSelect(ctlTreeView,new TreeViewEventArgs(ctlTreeView.SelectedNode));
				}

				cmpTreeContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpTreeContextMenu.Show(sender as Control, new Point(e.X, e.Y));
			}
		}

		/// <summary>
		/// img is the node's ImageIndex. Any other value leaves the grid as the caller left it.
		/// Optional fields are read inside try/catch, so a failure leaves that property unset. For
		/// example, a DBNull Sequence turns into "" through ToString, Int32.Parse("") throws, and
		/// Sequence keeps its default.
		/// </summary>
		private void PopulateGrid(DataRow r, int img)
		{
			// Determine the item type. 
			if (img==0) 
			{
				ObjExtension ex = new ObjExtension();
				ex.Extension = r["Extension"].ToString(); 
				ex.Feature = r["Feature_"].ToString();
				try {ex.MIME = r["MIME_"].ToString();} catch (Exception) {};
				try {ex.ProgId = r["ProgId_"].ToString();} catch (Exception) {};
				ctlPropertyGrid.SelectedObject = ex;
			} 
			else if (img==1)
			{
				ObjVerb ov = new ObjVerb();
				ov.Verb = r["Verb"].ToString();
				try {ov.Argument = new LocalizableString(r["Argument"].ToString());} catch (Exception) {}
				try {ov.Command = new LocalizableString(r["Command"].ToString());} catch (Exception) {}
				try {ov.Sequence = Int32.Parse(r["Sequence"].ToString());} catch (Exception) {}
				ctlPropertyGrid.SelectedObject = ov;
			} 
			else if (img==2)
			{
				ObjMIME om = new ObjMIME();
				om.ContentType = r["ContentType"].ToString();
				try {om.CLSID = r["CLSID"].ToString();} catch (Exception) {}
				ctlPropertyGrid.SelectedObject = om;
			}
		}

		/// <summary>
		/// Reads ctlTreeView.SelectedNode rather than e, which is why InitializeNoTree and MouseUp
		/// can call it directly with arguments they build themselves.
		/// </summary>
		private void ctlTreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			ctlPropertyGrid.SelectedObject = null;

			this.cmpCMDelete.Enabled = false;
			this.cmpCMNewmime.Enabled = false;
			this.cmpCMNewverb.Enabled = false;
			this.cmpCMRename.Enabled = false;
			SelectedRow = null;

			if (ctlTreeView.SelectedNode != null) 
			{
				this.cmpCMDelete.Enabled = true;
				this.cmpCMNewmime.Enabled = true;
				this.cmpCMNewverb.Enabled = true;
				this.cmpCMRename.Enabled = true;
				// Every Tag is a DataRow set in PopulateTree, so this cast holds for any node.
				DataRow r = (DataRow)ctlTreeView.SelectedNode.Tag;
				PopulateGrid(r, ctlTreeView.SelectedNode.ImageIndex);
				SelectedRow = r;
			}
		}

		private void cmpCMDelete_Click(object sender, System.EventArgs e)
		{
			// The branches below dereference SelectedNode, and Enabled is only true while
			// AfterSelect has seen a selected node.
			if ( cmpCMDelete.Enabled )
			{
				if ( ctlTreeView.SelectedNode.ImageIndex == 0 ) // Extension
				{
					// An extension is removed by name rather than through its Tag, so every
					// Extension row with that value goes. Utility.DelFKey receives the name first.
					Utility.DelFKey(project, "Extension", ctlTreeView.SelectedNode.Text);

					foreach (DataRow dr1 in project.Tables["Extension"].Select("Extension='" + ctlTreeView.SelectedNode.Text.Replace("'", "''") + "'"))
					{
						dr1.Delete();
					}

					// AcceptChanges takes the deleted rows out of the table. Otherwise they would
					// stay in Rows, and later loops such as CreateExtension, which read
					// dr1["Extension"] on every row, would throw on a deleted row.
					project.Tables["Extension"].AcceptChanges();

					ctlTreeView.SelectedNode = null;
					// Cleared so the rebuild in LoadData does not try to reselect a row that is
					// gone.
					SelectedRow = null;
                
					SaveData();
					LoadData();
				}
				else if ( ctlTreeView.SelectedNode.ImageIndex == 1) // Verb
				{
					// Verbs and MIME types delete only the node's own row, taken from its Tag.
					DataRow dr1 = (DataRow)ctlTreeView.SelectedNode.Tag;
					dr1.Delete();

					project.Tables["Verb"].AcceptChanges();
					
					ctlTreeView.SelectedNode = null;
					SelectedRow = null;

					SaveData();
					LoadData();
				}
				else if ( ctlTreeView.SelectedNode.ImageIndex == 2) // MIME
				{
					DataRow dr1 = (DataRow)ctlTreeView.SelectedNode.Tag;
					dr1.Delete();

					project.Tables["MIME"].AcceptChanges();
					
					ctlTreeView.SelectedNode = null;
					SelectedRow = null;

					SaveData();
					LoadData();
				}
			}
		}

		private void cmpCMRename_Click(object sender, System.EventArgs e)
		{
			if ( cmpCMRename.Enabled )
			{
				if ( ctlTreeView.SelectedNode != null )
				{
					// LabelEdit is enabled on the tree. The result is checked and stored in
					// ctlTreeView_AfterLabelEdit.
					ctlTreeView.SelectedNode.BeginEdit();
				}
			}
		}

		private void ctlTreeView_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			if ( e.Node.ImageIndex == 0 ) // Extension
			{
				// e.Label is null when the user leaves the text unchanged or cancels. Setting
				// CancelEdit puts the old text back on the node.
				if ( e.Label==null || e.Label.Length<1 || e.CancelEdit)
				{
					e.CancelEdit = true;
					return;
				}
				else if (e.Label.Equals(e.Node.Text))
				{
					e.CancelEdit = true;
					return;
				}
				else
				{				
					// Extension names are checked against the whole table, across every component.
					// The check uses case-sensitive string equality, so "TXT" and "txt" can both
					// exist.
					foreach (DataRow dr1 in project.Tables["Extension"].Rows)
					{
						if ( dr1["Extension"].Equals(e.Label) )
						{
							Msg.Notify(this, Application.ProductName, "The extension specified is not unique.");
							e.CancelEdit = true;
							return;
						}
					}

					string newName = e.Label;
					string oldName = e.Node.Text;
				
					foreach (DataRow dr1 in project.Tables["Extension"].Select("Extension='" + oldName.Replace("'", "''") + "'"))
					{
						dr1["Extension"] = newName;
					}

					// Utility.UpdFKey receives both the old and the new name after the Extension
					// rows are renamed.
					Utility.UpdFKey(project, "Extension", 1, oldName, newName);

					SaveData();
					// The tree is not rebuilt here. The TreeView applies the new label to the node
					// after this handler returns, because CancelEdit stays false.
					InitializeNoTree();
				}
			}
			else if ( e.Node.ImageIndex == 1 ) // Verb
			{
				if ( e.Label==null || e.Label.Length<1 || e.CancelEdit)
				{
					e.CancelEdit = true;
					return;
				}
				else if (e.Label.Equals(e.Node.Text))
				{
					e.CancelEdit = true;
					return;
				}
				else
				{				
					// Verb names only need to be unique under the parent extension, so the check
					// is limited to that extension's rows.
					foreach (DataRow dr1 in project.Tables["Verb"].Select("Extension_='" + e.Node.Parent.Text.Replace("'", "''") + "'"))
					{
						if ( dr1["Verb"].Equals(e.Label) )
						{
							Msg.Notify(this, Application.ProductName, "The verb specified is not unique.");
							e.CancelEdit = true;
							return;
						}
					}

					string newName = e.Label;
					string oldName = e.Node.Text;
				
					// Matching on both Verb and Extension_ leaves a verb with the same name under
					// another extension unchanged.
					foreach (DataRow dr1 in project.Tables["Verb"].Select("Verb='" + oldName.Replace("'", "''") + "' AND Extension_='" + e.Node.Parent.Text.Replace("'", "''") + "'"))
					{
						dr1["Verb"] = newName;
					}

					SaveData();
					InitializeNoTree();
				}
			}
			// This is a plain if, but a node has a single ImageIndex, so at most one of the three
			// branches runs.
			if ( e.Node.ImageIndex == 2 ) // MIME
			{
				if ( e.Label==null || e.Label.Length<1 || e.CancelEdit)
				{
					e.CancelEdit = true;
					return;
				}
				else if (e.Label.Equals(e.Node.Text))
				{
					e.CancelEdit = true;
					return;
				}
				else
				{				
					foreach (DataRow dr1 in project.Tables["MIME"].Select("Extension_='" + e.Node.Parent.Text.Replace("'", "''") + "'"))
					{
						if ( dr1["ContentType"].Equals(e.Label) )
						{
							Msg.Notify(this, Application.ProductName, "The MIME type specified is not unique.");
							e.CancelEdit = true;
							return;
						}
					}

					string newName = e.Label;
					string oldName = e.Node.Text;
				
					foreach (DataRow dr1 in project.Tables["MIME"].Select("ContentType='" + oldName.Replace("'", "''") + "' AND Extension_='" + e.Node.Parent.Text.Replace("'", "''") + "'"))
					{
						dr1["ContentType"] = newName;
					}

					SaveData();
					InitializeNoTree();
				}
			}
		}


		/// <summary>
		/// The handler branches on the node kind and then on the changed property's display label.
		/// The key property ("Extension", "Verb" or "MIME content type") goes through a uniqueness
		/// check and a rename. Any other property copies all editable fields of the grid object
		/// back into the row. It relies on a selected node, since the grid only shows an object
		/// while one is selected.
		/// </summary>
		private void ctlPropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			if ( ctlTreeView.SelectedNode.ImageIndex==0 ) // Extension
			{
				if ( e.ChangedItem.Label.Equals("Extension") )
				{
					if (e.ChangedItem.Value.Equals(e.OldValue))
					{
						return;
					}
					else
					{
						foreach (DataRow dr1 in project.Tables["Extension"].Rows)
						{
							if ( dr1["Extension"].Equals(e.ChangedItem.Value.ToString()) )
							{
								Msg.Notify(this, Application.ProductName, "The extension specified is not unique.");
								// Rebuilding the grid object from the unchanged row throws away
								// the duplicate value the user typed.
								PopulateGrid((DataRow)ctlTreeView.SelectedNode.Tag, 0);
								return;
							}
						}

						// Rows are found by the old value, because the DataRow still holds it when
						// this handler runs.
						foreach (DataRow dr1 in project.Tables["Extension"].Select("Extension='" + e.OldValue.ToString().Replace("'", "''") + "'"))
						{
							dr1["Extension"] = e.ChangedItem.Value.ToString();
						}

						Utility.UpdFKey(project, "Extension", 1, e.OldValue.ToString(), e.ChangedItem.Value.ToString());

						SaveData();
						LoadData();
					}
				}
				else
				{
					DataRow dr1 = (DataRow)ctlTreeView.SelectedNode.Tag;
					ObjExtension o = (ObjExtension)ctlPropertyGrid.SelectedObject;

					dr1["MIME_"] = o.MIME;
					dr1["ProgId_"] = o.ProgId;
					dr1["Feature_"] = o.Feature;

					SaveData();
					LoadData();
				}
			}
			else if ( ctlTreeView.SelectedNode.ImageIndex==1 ) // Verb
			{
				if ( e.ChangedItem.Label.Equals("Verb") )
				{
					if (e.ChangedItem.Value.Equals(e.OldValue))
					{
						return;
					}
					else
					{
						// The verb's parent extension is read from the row's Extension_ column,
						// which limits the uniqueness check.
						string ext = ((DataRow)ctlTreeView.SelectedNode.Tag)["Extension_"].ToString();

						foreach (DataRow dr1 in project.Tables["Verb"].Select("Extension_='" + ext.Replace("'", "''") + "'"))
						{
							if ( dr1["Verb"].Equals(e.ChangedItem.Value.ToString()) )
							{
								Msg.Notify(this, Application.ProductName, "The verb specified is not unique.");
								PopulateGrid((DataRow)ctlTreeView.SelectedNode.Tag, 1);
								return;
							}
						}

						foreach (DataRow dr1 in project.Tables["Verb"].Select("Verb='" + e.OldValue.ToString().Replace("'", "''") + "' AND Extension_='" + ext.Replace("'", "''") + "'"))
						{
							dr1["Verb"] = e.ChangedItem.Value.ToString();
						}

						SaveData();
						LoadData();
					}
				}
				else
				{
					DataRow dr1 = (DataRow)ctlTreeView.SelectedNode.Tag;
					ObjVerb o = (ObjVerb)ctlPropertyGrid.SelectedObject;

					// Utility.GetFieldFromString converts each LocalizableString back into the
					// text stored in the column.
					dr1["Argument"] = Utility.GetFieldFromString(o.Argument);
					dr1["Command"] = Utility.GetFieldFromString(o.Command);
					// A Sequence of 0 is stored as DBNull. When the row is read back,
					// PopulateGrid's Int32.Parse("") fails and the property is left at its default
					// again.
					if (o.Sequence!=0) {dr1["Sequence"] = o.Sequence;}
					else {dr1["Sequence"] = System.DBNull.Value;}

					SaveData();
					LoadData();
				}
			}
			else if ( ctlTreeView.SelectedNode.ImageIndex==2 ) // MIME
			{
				if (e.ChangedItem.Label.Equals("MIME content type"))
				{
					if (e.ChangedItem.Value.Equals(e.OldValue))
					{
						return;
					}
					else
					{
						string ext = ((DataRow)ctlTreeView.SelectedNode.Tag)["Extension_"].ToString();

						foreach (DataRow dr1 in project.Tables["MIME"].Select("Extension_='" + ext.Replace("'", "''") + "'"))
						{
							if ( dr1["ContentType"].Equals(e.ChangedItem.Value.ToString()) )
							{
								Msg.Notify(this, Application.ProductName, "The MIME type specified is not unique.");
								PopulateGrid((DataRow)ctlTreeView.SelectedNode.Tag, 2);
								return;
							}
						}

						foreach (DataRow dr1 in project.Tables["MIME"].Select("ContentType='" + e.OldValue.ToString().Replace("'", "''") + "' AND Extension_='" + ext.Replace("'", "''") + "'"))
						{
							dr1["ContentType"] = e.ChangedItem.Value.ToString();
						}

						SaveData();
						LoadData();
					}
				}
				else
				{
					DataRow dr1 = (DataRow)ctlTreeView.SelectedNode.Tag;
					ObjMIME o = (ObjMIME)ctlPropertyGrid.SelectedObject;

					dr1["CLSID"] = o.CLSID;

					SaveData();
					LoadData();
				}
			}
		}

		/// <summary>
		/// Every time a match is found, n goes up and the whole table is scanned again. With ext1
		/// and ext2 present, the first pass finds ext1 (n=2), the second finds ext2 (n=3), and the
		/// third finds nothing, so the result is ext3. An empty table never enters the foreach and
		/// returns the initial "ext1".
		/// </summary>
		private string CreateExtension() // returns an "extN", where N is the first number not yet in use
		{
			int n = 1;
			string strRC = "ext" + n;

			bool found = false;

			do
			{
				found = false;

				foreach (DataRow dr1 in project.Tables["Extension"].Rows)
				{
					strRC = "ext" + n;
					if ( dr1["Extension"].ToString().Equals(strRC) )
					{
						found = true;
						n++;
						break;
					}
				}
			}
			while (found);

			return strRC;
		}

		/// <summary>
		/// Works like CreateExtension, but only scans the verbs of the given extension, so verb1
		/// can exist under several extensions.
		/// </summary>
		private string CreateVerb(string ext) // returns an "verbN", where N is the first number not yet in use
		{
			int n = 1;
			string strRC = "verb" + n;

			bool found = false;

			do
			{
				found = false;

				foreach (DataRow dr1 in project.Tables["Verb"].Select("Extension_='" + ext.Replace("'", "''") + "'"))
				{
					strRC = "verb" + n;
					if ( dr1["Verb"].ToString().Equals(strRC) )
					{
						found = true;
						n++;
						break;
					}
				}
			}
			while (found);

			return strRC;
		}

		/// <summary>
		/// Works the same way, limited to the MIME rows of the given extension.
		/// </summary>
		private string CreateMIME(string ext) // returns an "mime/newtypeN", where N is the first number not yet in use
		{
			int n = 1;
			string strRC = "mime/newtype" + n;

			bool found = false;

			do
			{
				found = false;

				foreach (DataRow dr1 in project.Tables["MIME"].Select("Extension_='" + ext.Replace("'", "''") + "'"))
				{
					strRC = "mime/newtype" + n;
					if ( dr1["ContentType"].ToString().Equals(strRC) )
					{
						found = true;
						n++;
						break;
					}
				}
			}
			while (found);

			return strRC;
		}

		private void cmpCMNewextension_Click(object sender, System.EventArgs e)
		{
			// convert the component key to a feature
			string feat = null;
			// If several FeatureComponents rows match the component, the last one wins.
			foreach (DataRow dr1 in project.Tables["FeatureComponents"].Rows)
			{
				if ( dr1["Component_"].ToString().Equals(ctlFilter.Component) )
				{
					feat = dr1["Feature_"].ToString();
				}
			}
			// A missing feature is an error only when the project has a Feature table. Without
			// one, Guid.Empty in "B" format, upper-cased, is used as the feature value.
			if (feat==null || feat.Length < 1) 
			{
				if ( project.Tables.Contains("Feature") )
				{
					Msg.Notify(this, Application.ProductName, "The selected component has no associated features. Add the component to a feature and try again.");
					return;
				}
			}
			if (feat==null || feat.Length < 1) {feat = Guid.Empty.ToString("B").ToUpper();}

			// make a new extension
			project.Tables["Extension"].Rows.Add(new object[] {CreateExtension(), ctlFilter.Component, null, null, feat});
			SaveData();
			LoadData();
		}

		private void cmpCMNewverb_Click(object sender, System.EventArgs e)
		{
			string ext = null;

			// Works from an extension node or from one of its children by taking the parent's
			// text. It needs a selected node, which is the only time this command is enabled.
			ext = ctlTreeView.SelectedNode.ImageIndex==0 ? ctlTreeView.SelectedNode.Text : ctlTreeView.SelectedNode.Parent.Text;

			// make a new verb
			project.Tables["Verb"].Rows.Add(new object[] {ext, CreateVerb(ext), null, null, null});

			SaveData();
			LoadData();
		}

		private void cmpCMNewmime_Click(object sender, System.EventArgs e)
		{
			string ext = null;

			ext = ctlTreeView.SelectedNode.ImageIndex==0 ? ctlTreeView.SelectedNode.Text : ctlTreeView.SelectedNode.Parent.Text;

			// make a new MIME type
			project.Tables["MIME"].Rows.Add(new object[] {CreateMIME(ext), ext, null});

			SaveData();
			LoadData();
		}

		#endregion

		#region Event Handlers for UI

		/// <summary>
		/// Picking another component reloads the tree for it, or empties and disables it if nothing
		/// is chosen.
		/// </summary>
		private void ctlFilter_FilterChanged(object sender, System.EventArgs e)
		{
			LoadData();
		}

		#endregion

		#region Event Handlers for context panel

		private void ctlTreeView_Enter(object sender, System.EventArgs e)
		{
		}

		private void ctlTreeView_Leave(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// These bodies are empty. Attach and Detach only subscribe and unsubscribe them on the
		/// main menu's Enter and Leave events.
		/// </summary>
		private void MainMenu_Enter(object sender, System.EventArgs e)
		{
		}

		private void MainMenu_Leave(object sender, System.EventArgs e)
		{
		}

		#endregion

	} // end class CCAssociations
} // end namespace UI
