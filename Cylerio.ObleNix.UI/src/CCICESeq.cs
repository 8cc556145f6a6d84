/*
 * A Windows Forms control that lists the rows of the project's "_ICESequence" table, sorted by
 * Sequence, under an "Execution" node and lets the user add, remove, reorder and edit them. The
 * host calls AssignMainForm and AssignProject, then Attach, which hooks the main menu and the
 * shared property grid and builds the tree. Detach undoes those hooks. Every change is first tried
 * on a copy of the project DataSet and checked with Utility.ValidateSequences; only if that passes
 * is it written to the real rows, followed by SaveData and LoadData. SelectedRow keeps the chosen
 * row across tree rebuilds so the same node is selected again.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using NETXP.Controls.Bars;
using Cylerio.ObleNix.Plugins;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Summary description for CCICESeq.
	/// </summary>
	public class CCICESeq : System.Windows.Forms.UserControl, ICenterControl
	{
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel ctlMainPanel;
        private System.Windows.Forms.Label ctlLabelMain;
        private System.Windows.Forms.ImageList cmpImgListTV;
        private NETXP.Controls.Bars.CommandContextMenu cmpTreeContextMenu;
        private System.Windows.Forms.PropertyGrid ctlPropertyGrid;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMAddaction;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMRemove;
        private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSep1;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMMoveup;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMMovedown;
        private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSep2;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMRefresh;
        private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSep3;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMCustomactions;
        /// <summary>
        /// The root node "ICE Sequence" holds "Execution" (image 2), whose children are the action
        /// nodes; each action node carries its DataRow in Tag.
        /// </summary>
        private TreeView ctlTreeView;
        private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSep4;
        private NETXP.Controls.Bars.CommandBarButtonItem cmpCMValidate;

        /// <summary>
        /// Both fields must be set through AssignMainForm and AssignProject before Attach runs,
        /// because Attach and LoadData use them directly.
        /// </summary>
        IMainForm mainForm;
		DataSet project;

		public CCICESeq()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCICESeq));
            this.ctlMainPanel = new System.Windows.Forms.Panel();
            this.ctlTreeView = new System.Windows.Forms.TreeView();
            this.cmpImgListTV = new System.Windows.Forms.ImageList(this.components);
            this.ctlLabelMain = new System.Windows.Forms.Label();
            this.cmpTreeContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
            this.cmpCMAddaction = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMRemove = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMSep1 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
            this.cmpCMMoveup = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMMovedown = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMSep2 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
            this.cmpCMRefresh = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMSep3 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
            this.cmpCMCustomactions = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.cmpCMSep4 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
            this.cmpCMValidate = new NETXP.Controls.Bars.CommandBarButtonItem();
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
            new System.Windows.Forms.TreeNode("ICE Sequence", new System.Windows.Forms.TreeNode[] {
            new System.Windows.Forms.TreeNode("Execution", 2, 2)})});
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
            this.cmpImgListTV.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // ctlLabelMain
            // 
            this.ctlLabelMain.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlLabelMain.Location = new System.Drawing.Point(0, 0);
            this.ctlLabelMain.Name = "ctlLabelMain";
            this.ctlLabelMain.Size = new System.Drawing.Size(480, 64);
            this.ctlLabelMain.TabIndex = 1;
            this.ctlLabelMain.Text = "Use the tree below to manage the ICE action sequence. Right-click a sequence and c" +
                "hoose Add Action... to insert an action into a sequence. Select an action from " +
                "a sequence to modify its properties or to remove it from the sequence.";
            this.ctlLabelMain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ctlLabelMain.Visible = false;
            // 
            // cmpTreeContextMenu
            // 
            this.cmpTreeContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
            this.cmpCMAddaction,
            this.cmpCMRemove,
            this.cmpCMSep1,
            this.cmpCMMoveup,
            this.cmpCMMovedown,
            this.cmpCMSep2,
            this.cmpCMRefresh,
            this.cmpCMSep3,
            this.cmpCMCustomactions,
            this.cmpCMSep4,
            this.cmpCMValidate});
            // 
            // cmpCMAddaction
            // 
            this.cmpCMAddaction.Enabled = false;
            this.cmpCMAddaction.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMAddaction.Image")));
            this.cmpCMAddaction.Shortcut = System.Windows.Forms.Shortcut.Ins;
            this.cmpCMAddaction.Text = "&Add Action...";
            this.cmpCMAddaction.Click += new System.EventHandler(this.cmpCMAddaction_Click);
            // 
            // cmpCMRemove
            // 
            this.cmpCMRemove.Enabled = false;
            this.cmpCMRemove.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMRemove.Image")));
            this.cmpCMRemove.Shortcut = System.Windows.Forms.Shortcut.Del;
            this.cmpCMRemove.Text = "&Remove From Sequence";
            this.cmpCMRemove.Click += new System.EventHandler(this.cmpCMRemove_Click);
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
            this.cmpCMMovedown.Text = "Move &Down";
            this.cmpCMMovedown.Click += new System.EventHandler(this.cmpCMMovedown_Click);
            // 
            // cmpCMRefresh
            // 
            this.cmpCMRefresh.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMRefresh.Image")));
            this.cmpCMRefresh.Shortcut = System.Windows.Forms.Shortcut.F5;
            this.cmpCMRefresh.Text = "&Refresh";
            this.cmpCMRefresh.Click += new System.EventHandler(this.cmpCMRefresh_Click);
            // 
            // cmpCMCustomactions
            // 
            this.cmpCMCustomactions.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMCustomactions.Image")));
            this.cmpCMCustomactions.Text = "&Custom Actions...";
            this.cmpCMCustomactions.Click += new System.EventHandler(this.cmpCMCustomactions_Click);
            // 
            // cmpCMValidate
            // 
            this.cmpCMValidate.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMValidate.Image")));
            this.cmpCMValidate.Text = "&Validate Sequences";
            this.cmpCMValidate.Click += new System.EventHandler(this.cmpCMValidate_Click);
            // 
            // CCICESeq
            // 
            this.Controls.Add(this.ctlMainPanel);
            this.Name = "CCICESeq";
            this.Size = new System.Drawing.Size(480, 376);
            this.ctlMainPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		#region ICenterControl Members
		public void AssignMainForm(IMainForm m)
		{
			mainForm = m;
		}

		public void AssignProject(DataSet prj)
		{
			project = prj;		
		}

		/// <summary>
		/// The property grid belongs to the main form and is only fetched here, so every handler
		/// that touches ctlPropertyGrid depends on Attach having run first.
		/// </summary>
		public void Attach()
		{
			mainForm.MainMenu.Enter += new EventHandler(MainMenu_Enter);
			mainForm.MainMenu.Leave += new EventHandler(MainMenu_Leave);
			Utility.AddPropertiesItem(cmpTreeContextMenu,mainForm);
			Utility.AttachEditMenu(mainForm,cmpTreeContextMenu);

			ctlPropertyGrid = mainForm.PropertyGrid;
			ctlPropertyGrid.PropertyValueChanged+=new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
			NETXP.Library.Utility.FixPropertyGridsAndTreeViews(ctlMainPanel);
			LoadData();
		}

		/// <summary>
		/// Handlers are removed with new delegate instances; this works because delegates compare
		/// equal by target and method.
		/// </summary>
		public void Detach()
		{
			mainForm.MainMenu.Enter -= new EventHandler(MainMenu_Enter);
			mainForm.MainMenu.Leave -= new EventHandler(MainMenu_Leave);
			Utility.DelPropertiesItem(cmpTreeContextMenu);
			Utility.DetachEditMenus(mainForm);

			ctlPropertyGrid.PropertyValueChanged-=new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
		}

		/// <summary>
		/// Detach runs before Attach so that the menu and property grid handlers are not registered
		/// twice.
		/// </summary>
		public void RefreshContents()
		{
			Detach();
			Attach();
		}
		#endregion

		#region Library UI
		/// <summary>
		/// Resets the grid and the menu items. Setting SelectedNode inside PopulateTree leads to
		/// ctlTreeView_AfterSelect, which enables the items again for the restored selection.
		/// </summary>
		private void LoadData()
		{
			ctlPropertyGrid.SelectedObject = null;
			cmpCMAddaction.Enabled = false;
			cmpCMMovedown.Enabled = false;
			cmpCMMoveup.Enabled = false;
			cmpCMRemove.Enabled = false;
			PopulateTree();
		}
		#endregion

		#region Tree View Management
		/// <summary>
		/// Holds the DataRow of the current action node, or null. PopulateTree matches it by
		/// reference, so it only finds rows that are still the same objects.
		/// </summary>
		object SelectedRow = null;
		private void PopulateTree()
		{
			// Clearing the nodes can change the selection and run ctlTreeView_AfterSelect, which
			// sets SelectedRow to null, so the value is saved first and put back.
			object tmp = SelectedRow;
			ctlTreeView.Nodes[0].Nodes[0].Nodes.Clear();
			SelectedRow = tmp;
			TreeNode selectNode = null;
			// The empty filter takes every current row, sorted ascending by Sequence; for example,
			// rows with 30, 10 and 20 are added in the order 10, 20, 30.
			foreach (DataRow row in project.Tables["_ICESequence"].Select("","Sequence ASC"))
			{
				TreeNode tn = new TreeNode(row["Action"].ToString(),Utility.GetActionImageIndex(project,row["Action"].ToString()),Utility.GetActionImageIndex(project,row["Action"].ToString()));
				tn.Tag = row;
				ctlTreeView.Nodes[0].Nodes[0].Nodes.Add(tn);
				if (tn.Tag==SelectedRow)
				{
					selectNode = tn;
				}
			}
			ctlTreeView.ExpandAll();
			// If no row matched, selectNode is null and the tree ends up with no selection.
			ctlTreeView.SelectedNode = selectNode;
			if (ctlTreeView.SelectedNode!=null)
			{
				ctlTreeView.SelectedNode.EnsureVisible();
			}
		}

		/// <summary>
		/// The edits are already in the DataSet by the time this runs; it only tells the main form
		/// that the project has changed.
		/// </summary>
		private void SaveData()
		{
			mainForm.ProjectChanged();
		}
		#endregion

		#region Handle Events
		private void ctlTreeView_KeyUp(object sender, KeyEventArgs e)
		{
			// Because && binds tighter than ||, this means either Shift+F10 or the Apps key on its
			// own; the menu opens at the tree's top-left corner.
			if (e.Shift && e.KeyCode.Equals(Keys.F10) || e.KeyCode.Equals(Keys.Apps))
			{
				cmpTreeContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpTreeContextMenu.Show(sender as Control,new System.Drawing.Point(0,0));
			}
		}

		private void ctlTreeView_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button==MouseButtons.Right)
			{
				TreeNode oldNode = ctlTreeView.SelectedNode;
				// GetNodeAt returns null over empty space, so a right-click there clears the
				// selection. The handler is then called directly so the grid and menu items match
				// before the menu opens.
				ctlTreeView.SelectedNode = ctlTreeView.GetNodeAt(e.X,e.Y);
				if (oldNode!=ctlTreeView.SelectedNode)
				{
					ctlTreeView_AfterSelect(ctlTreeView,new TreeViewEventArgs(ctlTreeView.SelectedNode));
				}
				cmpTreeContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpTreeContextMenu.Show(sender as Control,new System.Drawing.Point(e.X,e.Y));
			}
		}

		/// <summary>
		/// The empty catch blocks leave ObjAction's defaults in place when Condition cannot be read
		/// or Sequence does not parse, for example when it is empty.
		/// </summary>
		private void PopulateGrid(DataRow r)
		{
			ObjAction oa = new ObjAction();
			try
			{
				oa.Condition = r["Condition"].ToString();
			}
			catch (Exception ex){}
			try
			{
				oa.Sequence = int.Parse(r["Sequence"].ToString());
			}
			catch (Exception ex){}
			ctlPropertyGrid.SelectedObject = oa;
		}

		/// <summary>
		/// Add is enabled on nodes with image index 1 or 2 and on any action node. Remove is
		/// enabled on any action node. Move Up is enabled unless the node is the first child and
		/// Move Down unless it is the last, so with three actions the middle one gets both moves.
		/// </summary>
		private void ctlTreeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			ctlPropertyGrid.SelectedObject = null;
			cmpCMAddaction.Enabled = false;
			cmpCMMovedown.Enabled = false;
			cmpCMMoveup.Enabled = false;
			cmpCMRemove.Enabled = false;
			SelectedRow = null;
			if (ctlTreeView.SelectedNode!=null)
			{
				if ((ctlTreeView.SelectedNode.ImageIndex==1)||(ctlTreeView.SelectedNode.ImageIndex==2)) cmpCMAddaction.Enabled = true;
				if (ctlTreeView.SelectedNode.Tag!=null)
				{
					cmpCMAddaction.Enabled = true;
					if (ctlTreeView.SelectedNode.Parent.LastNode!=ctlTreeView.SelectedNode) cmpCMMovedown.Enabled = true;
					if (ctlTreeView.SelectedNode.Parent.FirstNode!=ctlTreeView.SelectedNode) cmpCMMoveup.Enabled = true;
					cmpCMRemove.Enabled = true;
					DataRow r = (DataRow)ctlTreeView.SelectedNode.Tag;
					PopulateGrid(r);
					SelectedRow = r;
				}
			}
		}

		/// <summary>
		/// The edited values are applied to the matching row, found by Action name, in a copy of
		/// the project. If validation fails, the real row is left unchanged.
		/// </summary>
		private void ctlPropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			ObjAction oa = (ObjAction)ctlPropertyGrid.SelectedObject;
			DataRow r = (DataRow)ctlTreeView.SelectedNode.Tag;
			DataSet ds2 = project.Copy();
			DataRow[] dr2 = ds2.Tables[r.Table.TableName].Select("Action='"+ctlTreeView.SelectedNode.Text+"'");
			DataRow r2 = dr2[0];
			r2["Condition"] = oa.Condition;
			r2["Sequence"] = oa.Sequence;
			if (Utility.ValidateSequences(this,ds2))
			{
				r["Condition"] = oa.Condition;
				r["Sequence"] = oa.Sequence;
				SaveData();
				LoadData();
			}
			else 
			{
				// The edited ObjAction is discarded, and AfterSelect rebuilds the grid from the
				// row that was not changed.
				ctlPropertyGrid.SelectedObject = null;
				ctlTreeView_AfterSelect(ctlTreeView,new TreeViewEventArgs(ctlTreeView.SelectedNode));
			}
		}
		
		/// <summary>
		/// The Enabled check repeats the selection rules from ctlTreeView_AfterSelect for every
		/// path that calls this handler.
		/// </summary>
		private void cmpCMAddaction_Click(object sender, EventArgs e)
		{
			if (cmpCMAddaction.Enabled)
			{
				AddAction a = new AddAction();
				// The Execution node has no Tag, so it adds to "_ICESequence"; for an action node,
				// the row's own table is used.
				if (ctlTreeView.SelectedNode.Tag==null)
				{
					a.DestinationTable = "_ICESequence";
				}
				else
				{
					DataRow r = (DataRow)ctlTreeView.SelectedNode.Tag;
					a.DestinationTable = r.Table.TableName;
				}
				if (a.ShowDialog(this)==DialogResult.OK)
				{   // Add action to the ICE Sequence - Sequence will default to zero
					string action = a.SelectedAction;
					if (action != null)
					{
						// The values go into the columns in order: Action, Condition and Sequence.
						// Sequence is 0, so the move commands refuse to move this row until it is
						// given a positive number. The new row becomes SelectedRow, so LoadData
						// selects it.
						SelectedRow = project.Tables[a.DestinationTable].Rows.Add(new object[]{action, null, 0});
						SaveData();
						LoadData();
					}
				}
			}
		}

		private void cmpCMRemove_Click(object sender, EventArgs e)
		{
			if (cmpCMRemove.Enabled)
			{
				DataRow r = (DataRow)ctlTreeView.SelectedNode.Tag;
				DataSet ds2 = project.Copy();
				DataRow[] dr2 = ds2.Tables[r.Table.TableName].Select("Action='"+ctlTreeView.SelectedNode.Text+"'");
				DataRow r2 = dr2[0];
				r2.Delete();
				// AcceptChanges removes the deleted row from the copy, so the validation sees the
				// sequence without it.
				ds2.Tables[r.Table.TableName].AcceptChanges();
				if (Utility.ValidateSequences(this,ds2))
				{
					string s = r.Table.TableName; // Save the table name before deletion
					r.Delete();
					// AcceptChanges removes the row from the table for good, so it is not listed
					// when the tree is rebuilt.
					project.Tables[s].AcceptChanges();
					SaveData();
					LoadData();
				}
			}
		}

		/// <summary>
		/// The Sequence values of the selected action and the action above it are swapped. For
		/// example, A=10 and B=20 with B selected become A=20 and B=10, and after LoadData, B sorts
		/// above A.
		/// </summary>
		private void cmpCMMoveup_Click(object sender, EventArgs e)
		{
			if (cmpCMMoveup.Enabled)
			{
				DataRow r = (DataRow)ctlTreeView.SelectedNode.Tag;
				DataSet ds2 = project.Copy();
				DataRow[] dr1 = ds2.Tables[r.Table.TableName].Select("Action='"+ctlTreeView.SelectedNode.Text+"'");
				DataRow[] dr2 = ds2.Tables[r.Table.TableName].Select("Action='"+ctlTreeView.SelectedNode.PrevNode.Text+"'");
				DataRow r1 = dr1[0];
				DataRow r2 = dr2[0];
				int seq1 = int.Parse(r1["Sequence"].ToString());
				int seq2 = int.Parse(r2["Sequence"].ToString());
				// Both numbers must be positive, because swapping with a zero or negative value
				// could not be checked this way.
				if (seq1 > 0 && seq2 > 0)
				{
				    r2["Sequence"] = seq1;
				    r1["Sequence"] = seq2;
				    if (Utility.ValidateSequences(this,ds2))
				    {
					    // The real rows are looked up by name again. SelectedRow is still the
					    // moved row, so it stays selected at its new position.
					    DataRow r3 = project.Tables[r.Table.TableName].Select("Action='"+ctlTreeView.SelectedNode.Text+"'")[0];
					    DataRow r4 = project.Tables[r.Table.TableName].Select("Action='"+ctlTreeView.SelectedNode.PrevNode.Text+"'")[0];
					    r4["Sequence"] = seq1;
					    r3["Sequence"] = seq2;
					    SaveData();
					    LoadData();
				    }
                }
                else
                {
                    NETXP.Library.Msg.Notify(this, Application.ProductName, "Please make sure that the action you are trying to move has a positive non-zero sequence number" +
                        " and that the action that will be displaced also has a positive non-zero sequence number.");
                }
			}
		}

		/// <summary>
		/// Same as Move Up, but the swap is with the next sibling, so the selected action sorts one
		/// place lower.
		/// </summary>
		private void cmpCMMovedown_Click(object sender, EventArgs e)
		{
			if (cmpCMMovedown.Enabled)
			{
				DataRow r = (DataRow)ctlTreeView.SelectedNode.Tag;
				DataSet ds2 = project.Copy();
				DataRow[] dr1 = ds2.Tables[r.Table.TableName].Select("Action='"+ctlTreeView.SelectedNode.Text+"'");
				DataRow[] dr2 = ds2.Tables[r.Table.TableName].Select("Action='"+ctlTreeView.SelectedNode.NextNode.Text+"'");
				DataRow r1 = dr1[0];
				DataRow r2 = dr2[0];
				int seq1 = int.Parse(r1["Sequence"].ToString());
				int seq2 = int.Parse(r2["Sequence"].ToString());
				if (seq1 > 0 && seq2 > 0)
				{
				    r2["Sequence"] = seq1;
				    r1["Sequence"] = seq2;
				    if (Utility.ValidateSequences(this,ds2))
				    {
					    DataRow r3 = project.Tables[r.Table.TableName].Select("Action='"+ctlTreeView.SelectedNode.Text+"'")[0];
					    DataRow r4 = project.Tables[r.Table.TableName].Select("Action='"+ctlTreeView.SelectedNode.NextNode.Text+"'")[0];
					    r4["Sequence"] = seq1;
					    r3["Sequence"] = seq2;
					    SaveData();
					    LoadData();
				    }
                }
                else
                {
                    NETXP.Library.Msg.Notify(this, Application.ProductName, "Please make sure that the action you are trying to move has a positive non-zero sequence number" +
                        " and that the action that will be displaced also has a positive non-zero sequence number.");
                }
			}
		}

		/// <summary>
		/// Rebuilds the tree from the current data; SelectedRow is kept, so the same row is
		/// selected again when it still exists.
		/// </summary>
		private void cmpCMRefresh_Click(object sender, EventArgs e)
		{
			LoadData();
		}

		private void cmpCMCustomactions_Click(object sender, EventArgs e)
		{
			// Selects the first child of the second top-level node in the main form's project
			// explorer.
			mainForm.ProjectExplorer.SelectedNode = mainForm.ProjectExplorer.Nodes[1].Nodes[0];
		}

		private void cmpCMValidate_Click(object sender, EventArgs e)
		{
			// Runs the validation on the live project; the success message appears only when it
			// returns true.
			if (Utility.ValidateSequences(this,project))
			{
                NETXP.Library.Msg.Notify(this, Application.ProductName, "All action sequences are valid.");
			}
		}

		private void ctlTreeView_Enter(object sender, EventArgs e)
		{
		}

		private void ctlTreeView_Leave(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// These handlers are registered in Attach and removed in Detach, but they have empty
		/// bodies.
		/// </summary>
		private void MainMenu_Enter(object sender, EventArgs e)
		{
		}

		private void MainMenu_Leave(object sender, EventArgs e)
		{
		}
		#endregion
	}
}
