/*
 * A WinForms panel that shows a project's five action-sequence tables in a fixed tree and lets the
 * user add, remove and reorder actions, and edit an action's Condition and Sequence in the host's
 * property grid. The host must call AssignMainForm and AssignProject before Attach, because Attach
 * takes the host's property grid and loads the tree from the project DataSet. Each edit is first
 * applied to a copy of the project and checked by Utility.ValidateSequences, unless the stored
 * settings turn automatic validation off. Only an edit that passes reaches the real rows, after
 * which the host is told the project changed and the tree is rebuilt with the same row still
 * selected.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using NETXP.Controls.Bars;
using NETXP.Library;
using Cylerio.ObleNix.Plugins;
using Cylerio.ObleNix.Library;
using Utility = Cylerio.ObleNix.Library.Utility;

namespace Cylerio.ObleNix.UI
{
	public class CCSequences : System.Windows.Forms.UserControl, ICenterControl
	{
		#region designer variables

		private System.Windows.Forms.Panel ctlMainPanel;
		private System.Windows.Forms.Label ctlLabelMain;
		private System.Windows.Forms.ImageList cmpImgListTV;
		private System.ComponentModel.IContainer components;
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
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMForms;
		private System.Windows.Forms.TreeView ctlTreeView;
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSep4;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMValidate;

		#endregion
		#region locals

		/// <summary>
		/// Host window, set by AssignMainForm; supplies the property grid, main menu, command-bar
		/// renderer and project explorer.
		/// </summary>
		IMainForm mainForm;
		/// <summary>
		/// Project DataSet shared with the host; every edit writes straight into its rows.
		/// </summary>
		DataSet project;

		/// <summary>
		/// DataRow of the last selected action, compared by reference so a rebuilt tree can select
		/// the same row again.
		/// </summary>
		object SelectedRow = null;

		/// <summary>
		/// Plugin settings reloaded on each LoadData; NoAutoSeqValidation skips the check before
		/// edits.
		/// </summary>
		SeqSettings settings;

		#endregion

		#region constructor/destructor functions

		public CCSequences()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion
		#region Component Designer generated code

		/// <summary>
		/// Builds a fixed tree: Installation and Administration each hold a User Interface node
		/// (image 1) and an Execution node (image 2), and Advertisement holds only Execution.
		/// PopulateTree, ctlTreeView_AfterSelect and cmpCMAddaction_Click depend on these
		/// positions, paths and image indexes.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCSequences));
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
			this.cmpCMForms = new NETXP.Controls.Bars.CommandBarButtonItem();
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
			this.ctlTreeView.Location = new System.Drawing.Point(0, 104);
			this.ctlTreeView.Name = "ctlTreeView";
			this.ctlTreeView.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
																					 new System.Windows.Forms.TreeNode("Installation", new System.Windows.Forms.TreeNode[] {
																																											   new System.Windows.Forms.TreeNode("User Interface", 1, 1),
																																											   new System.Windows.Forms.TreeNode("Execution", 2, 2)}),
																					 new System.Windows.Forms.TreeNode("Administration", new System.Windows.Forms.TreeNode[] {
																																												 new System.Windows.Forms.TreeNode("User Interface", 1, 1),
																																												 new System.Windows.Forms.TreeNode("Execution", 2, 2)}),
																					 new System.Windows.Forms.TreeNode("Advertisement", new System.Windows.Forms.TreeNode[] {
																																												new System.Windows.Forms.TreeNode("Execution", 2, 2)})});
			this.ctlTreeView.Size = new System.Drawing.Size(480, 272);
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
			this.ctlLabelMain.Size = new System.Drawing.Size(480, 104);
			this.ctlLabelMain.TabIndex = 1;
			this.ctlLabelMain.Text = @"Use the tree below to manage action sequences. Right-click a sequence and choose Add Action... to insert an action into a sequence. Select an action from a sequence to modify its properties or to remove it from the sequence. The Installation sequences are run when the program is installed in default installation mode. The Administration sequences are run when the user launches the setup with the /a command-line option. The Advertisement sequence is run when the user launches the setup with the /j command-line option.";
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
																								this.cmpCMForms,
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
			// cmpCMForms
			// 
			this.cmpCMForms.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMForms.Image")));
			this.cmpCMForms.Text = "&Forms Designer...";
			this.cmpCMForms.Click += new System.EventHandler(this.cmpCMForms_Click);
			// 
			// cmpCMValidate
			// 
			this.cmpCMValidate.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMValidate.Image")));
			this.cmpCMValidate.Text = "&Validate Sequences";
			this.cmpCMValidate.Click += new System.EventHandler(this.cmpCMValidate_Click);
			// 
			// CCSequences
			// 
			this.Controls.Add(this.ctlMainPanel);
			this.Name = "CCSequences";
			this.Size = new System.Drawing.Size(480, 376);
			this.ctlMainPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#region protected functions

		/// <summary>
		/// Table-name prefix: a DataSet named "MSM4Data" uses tables such as
		/// "ModuleInstallUISequence"; any other name uses "InstallUISequence".
		/// </summary>
		private string ModulePrefix
		{
			get
			{
				if (project.DataSetName.Equals("MSM4Data"))
					return "Module";
				else
					return "";
			}
		}

		/// <summary>
		/// Builds a DataTable.Select filter on the Action column, doubling single quotes so a name
		/// like O'Brien becomes Action='O''Brien'; null gives Action=''.
		/// </summary>
		private static string ActionFilter(string action)
		{
			return "Action='" + (action ?? "").Replace("'", "''") + "'";
		}

		#endregion
		#region ICenterControl implementation

		public void AssignMainForm(IMainForm m)
		{
			mainForm = m;
		}

		public void AssignProject(DataSet prj)
		{
			project = prj;
		}
	
		/// <summary>
		/// Wires host menus and the shared property grid, then loads settings and fills the tree;
		/// Detach removes the same handlers and items.
		/// </summary>
		public void Attach()
		{
			this.mainForm.MainMenu.Enter += new System.EventHandler(this.MainMenu_Enter);
			this.mainForm.MainMenu.Leave += new System.EventHandler(this.MainMenu_Leave);

			Utility.AddPropertiesItem(cmpTreeContextMenu, this.mainForm);	
			Utility.AttachEditMenu(this.mainForm, cmpTreeContextMenu);

			ctlPropertyGrid = mainForm.PropertyGrid;
			ctlPropertyGrid.PropertyValueChanged +=new PropertyValueChangedEventHandler(this.ctlPropertyGrid_PropertyValueChanged);
			NETXP.Library.Utility.FixPropertyGridsAndTreeViews(this.ctlMainPanel);

			LoadData();

		}

		public void Detach()
		{
			this.mainForm.MainMenu.Enter -= new System.EventHandler(this.MainMenu_Enter);
			this.mainForm.MainMenu.Leave -= new System.EventHandler(this.MainMenu_Leave);

			Utility.DelPropertiesItem(cmpTreeContextMenu);
			Utility.DetachEditMenus(this.mainForm);

			ctlPropertyGrid.PropertyValueChanged -=new PropertyValueChangedEventHandler(this.ctlPropertyGrid_PropertyValueChanged);

		}

		/// <summary>
		/// Detaching first keeps handlers from being added twice, then Attach reloads everything
		/// from the project.
		/// </summary>
		public void RefreshContents()
		{
			Detach();
			Attach();
		}

		#endregion
		#region loading, saving and db functions

		/// <summary>
		/// Any failure reading the stored settings falls back to default SeqSettings. Menu items
		/// and the grid are cleared here; if PopulateTree restores a selection, the selection
		/// handler turns them back on.
		/// </summary>
		private void LoadData()
		{
			try
			{
				settings = (SeqSettings)NETXP.Library.Utility.DeserializeIsolated("Sequences.plugin.settings", typeof(SeqSettings));
			}
			catch (Exception)
			{
				settings = new SeqSettings();
			}

			ctlPropertyGrid.SelectedObject = null;
			cmpCMAddaction.Enabled = false;
			cmpCMMovedown.Enabled = false;
			cmpCMMoveup.Enabled = false;
			cmpCMRemove.Enabled = false;
			PopulateTree();
		}

		private void PopulateTree()
		{
			// Clearing the child nodes may change the tree's selection and run
			// ctlTreeView_AfterSelect, which resets SelectedRow to null, so the value is saved and
			// put back.
			object sr = SelectedRow;

			ctlTreeView.Nodes[0].Nodes[0].Nodes.Clear();
			ctlTreeView.Nodes[0].Nodes[1].Nodes.Clear();
			ctlTreeView.Nodes[1].Nodes[0].Nodes.Clear();
			ctlTreeView.Nodes[1].Nodes[1].Nodes.Clear();
			ctlTreeView.Nodes[2].Nodes[0].Nodes.Clear();		

			SelectedRow = sr;

			TreeNode tn = null;
			TreeNode t;

			// Rows are listed by ascending Sequence, so sibling order matches execution order; the
			// move commands rely on this when they take the previous or next node.
			foreach(DataRow dr in project.Tables[ModulePrefix+"InstallUISequence"].Select("","Sequence ASC"))
			{
				t = new TreeNode(dr["Action"].ToString(), Utility.GetActionImageIndex(project,dr["Action"].ToString()), Utility.GetActionImageIndex(project,dr["Action"].ToString()));
				t.Tag = dr;
				ctlTreeView.Nodes[0].Nodes[0].Nodes.Add(t);

				// Matches by reference: a row that was edited, or one just added and stored in
				// SelectedRow, is found again; a deleted row matches nothing and leaves the tree
				// unselected.
				if (t.Tag == SelectedRow)
				{
					tn = t;
				}

			}

			foreach(DataRow dr in project.Tables[ModulePrefix+"InstallExecuteSequence"].Select("","Sequence ASC"))
			{
				t = new TreeNode(dr["Action"].ToString(), Utility.GetActionImageIndex(project,dr["Action"].ToString()), Utility.GetActionImageIndex(project,dr["Action"].ToString()));
				t.Tag = dr;
				ctlTreeView.Nodes[0].Nodes[1].Nodes.Add(t);
				if (t.Tag == SelectedRow)
				{
					tn = t;
				}
			}
			foreach(DataRow dr in project.Tables[ModulePrefix+"AdminUISequence"].Select("","Sequence ASC"))
			{
				t = new TreeNode(dr["Action"].ToString(), Utility.GetActionImageIndex(project,dr["Action"].ToString()), Utility.GetActionImageIndex(project,dr["Action"].ToString()));
				t.Tag = dr;
				ctlTreeView.Nodes[1].Nodes[0].Nodes.Add(t);

				if (t.Tag == SelectedRow)
				{
					tn = t;
				}
			}

			foreach(DataRow dr in project.Tables[ModulePrefix+"AdminExecuteSequence"].Select("","Sequence ASC"))
			{
				t = new TreeNode(dr["Action"].ToString(), Utility.GetActionImageIndex(project,dr["Action"].ToString()), Utility.GetActionImageIndex(project,dr["Action"].ToString()));
				t.Tag = dr;
				ctlTreeView.Nodes[1].Nodes[1].Nodes.Add(t);
				if (t.Tag == SelectedRow)
				{
					tn = t;
				}
			}

			foreach(DataRow dr in project.Tables[ModulePrefix+"AdvtExecuteSequence"].Select("","Sequence ASC"))
			{
				t = new TreeNode(dr["Action"].ToString(), Utility.GetActionImageIndex(project,dr["Action"].ToString()), Utility.GetActionImageIndex(project,dr["Action"].ToString()));
				t.Tag = dr;
				ctlTreeView.Nodes[2].Nodes[0].Nodes.Add(t);

				if (t.Tag == SelectedRow)
				{
					tn = t;
				}
			}

			ctlTreeView.Nodes[0].Expand();
			ctlTreeView.Nodes[1].Expand();
			ctlTreeView.Nodes[2].Expand();

			ctlTreeView.SelectedNode = tn;

			if (ctlTreeView.SelectedNode != null)
				ctlTreeView.SelectedNode.EnsureVisible();

		}

		/// <summary>
		/// Rows are already changed in the shared DataSet; this only tells the host the project
		/// changed.
		/// </summary>
		private void SaveData()
		{
			mainForm.ProjectChanged();
		}
		#endregion
		#region eventhandlers

		private void ctlTreeView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// && binds tighter than ||, so Shift+F10 or the Apps key alone opens the menu,
			// anchored at the tree's top-left corner.
			if (e.Shift && e.KeyCode.Equals(System.Windows.Forms.Keys.F10) || e.KeyCode.Equals(Keys.Apps) )
			{
				cmpTreeContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpTreeContextMenu.Show(sender as System.Windows.Forms.Control, new Point(0,0));
			}

		}

		private void ctlTreeView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				TreeNode old = ctlTreeView.SelectedNode;
				// Right-click selects the node under the cursor, or none on empty space.
				ctlTreeView.SelectedNode = ctlTreeView.GetNodeAt(e.X, e.Y);

				// The handler is called directly when the selection changed, so menu states and
				// the grid follow the clicked node before the menu opens.
				if (old != ctlTreeView.SelectedNode)
					ctlTreeView_AfterSelect(ctlTreeView, new TreeViewEventArgs(ctlTreeView.SelectedNode));

				cmpTreeContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpTreeContextMenu.Show(sender as System.Windows.Forms.Control, new Point(e.X,e.Y));
			}
		}

		/// <summary>
		/// Copies the row into an ObjAction for the grid; a Condition or Sequence that can't be
		/// read or parsed keeps the ObjAction default.
		/// </summary>
		private void PopulateGrid(DataRow r)
		{
			ObjAction a = new ObjAction();
			try
			{
				a.Condition = r["Condition"].ToString();

			}
			catch(Exception )
			{
			}
			try
			{
				a.Sequence  = int.Parse(r["Sequence"].ToString());
			}
			catch(Exception )
			{
			}

			ctlPropertyGrid.SelectedObject = a;
		}

			
		/// <summary>
		/// Decides from a counter under HKLM whether to show the hint about turning validation off.
		/// A missing or unreadable value is reset to 0 with no hint; values 0, 1 and 2 are
		/// incremented with no hint; at 3 it is set to -1000 and the hint is shown. From -1000 it
		/// climbs by one per call, so about a thousand more calls pass before it can show again.
		/// Without registry access nothing is shown.
		/// </summary>
		private void ValidationHelp()
		{
			try
			{
			using (Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("SOFTWARE\\Cylerio\\ObleNix"))
			{
				try
				{
					int err = 0;
					err = int.Parse(k.GetValue("ErrorCount").ToString());
					if (err < 3)
					{
						k.SetValue("ErrorCount", err + 1);
						k.Close();
						return;
					}
				}
				catch (Exception)
				{
					k.SetValue("ErrorCount", 0);
					k.Close();
					return;
				}
				k.SetValue("ErrorCount", -1000);
			}
			}
			catch (UnauthorizedAccessException)
			{
				return;
			}
			catch (System.Security.SecurityException)
			{
				return;
			}

			if (MessageBox.Show(this, "You can disable automatic sequence validation. Click OK to find out how.", Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
				Utility.HtmlHelp(this.Handle, Application.StartupPath + "\\Help.chm::/Files/General/Settings.htm#w4", Utility.HH_DISPLAY_TOPIC, 0);


		}

		/// <summary>
		/// Everything is disabled first, then enabled by node kind. Group nodes (image 1 or 2)
		/// allow Add Action only; top-level nodes have no image index and allow nothing. Action
		/// nodes carry their DataRow in Tag and also allow Remove, plus Move Up or Move Down unless
		/// they are first or last among their siblings.
		/// </summary>
		private void ctlTreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			ctlPropertyGrid.SelectedObject = null;
			cmpCMAddaction.Enabled = false;
			cmpCMMovedown.Enabled = false;
			cmpCMMoveup.Enabled = false;
			cmpCMRemove.Enabled = false;
			SelectedRow = null;

			if (ctlTreeView.SelectedNode != null)
			{
				if ( (ctlTreeView.SelectedNode.ImageIndex == 1) || (ctlTreeView.SelectedNode.ImageIndex == 2) )
				{
					cmpCMAddaction.Enabled = true;
				}

				if (ctlTreeView.SelectedNode.Tag != null)
				{
					cmpCMAddaction.Enabled = true;

					if (ctlTreeView.SelectedNode.Parent.LastNode != ctlTreeView.SelectedNode)
						cmpCMMovedown.Enabled = true;

					if (ctlTreeView.SelectedNode.Parent.FirstNode != ctlTreeView.SelectedNode)
						cmpCMMoveup.Enabled = true;

					cmpCMRemove.Enabled = true;

					DataRow dr = (DataRow)ctlTreeView.SelectedNode.Tag;
					
					PopulateGrid(dr);

					SelectedRow = dr;
				}
			}
		}

		/// <summary>
		/// The edited values are tried on a copy, where the row is found by the node's action name.
		/// Only if they pass are they written to the real row and the tree reloaded. On failure the
		/// grid is rebuilt from the unchanged row, which drops the edit.
		/// </summary>
		private void ctlPropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{

			ObjAction a = (ObjAction)ctlPropertyGrid.SelectedObject;
			DataRow dr = (DataRow)ctlTreeView.SelectedNode.Tag;

			DataSet tTest = project.Copy();
			DataRow ttr = tTest.Tables[dr.Table.TableName].Select(ActionFilter(ctlTreeView.SelectedNode.Text))[0];
			ttr["Condition"] = a.Condition;
			ttr["Sequence"] = a.Sequence;

			if (settings.NoAutoSeqValidation || Utility.ValidateSequences(this, tTest))
			{
				dr["Condition"] = a.Condition;
				dr["Sequence"] = a.Sequence;
				SaveData();
				LoadData();
			}
			else
			{
				ValidationHelp();
				ctlPropertyGrid.SelectedObject = null;
				ctlTreeView_AfterSelect(ctlTreeView, new TreeViewEventArgs(ctlTreeView.SelectedNode));
			}
		}

		/// <summary>
		/// Target table comes from the group node's path, or from the selected action's own table,
		/// so a new action goes into the same sequence.
		/// </summary>
		private void cmpCMAddaction_Click(object sender, System.EventArgs e)
		{
			if (cmpCMAddaction.Enabled)
			{
				AddAction a = new AddAction();
				if (ctlTreeView.SelectedNode.Tag == null)
				{
					switch (ctlTreeView.SelectedNode.FullPath)
					{
						case "Installation\\User Interface":
							a.DestinationTable = ModulePrefix+"InstallUISequence";
							break;
						case "Installation\\Execution":
							a.DestinationTable = ModulePrefix+"InstallExecuteSequence";
							break;
						case "Administration\\User Interface":
							a.DestinationTable = ModulePrefix+"AdminUISequence";
							break;
						case "Administration\\Execution":
							a.DestinationTable = ModulePrefix+"AdminExecuteSequence";
							break;
						case "Advertisement\\Execution":
							a.DestinationTable = ModulePrefix+"AdvtExecuteSequence";
							break;
					}
				}
				else
				{
					DataRow dr = (DataRow)ctlTreeView.SelectedNode.Tag;
					a.DestinationTable = dr.Table.TableName;
				}


				if (a.ShowDialog(this) == DialogResult.OK)
				{
					string newAction = a.SelectedAction;
					if (newAction != null)
					{
						// New row holds the action name, null and 0 in the table's column order.
						// It is stored in SelectedRow so the reload selects it.
						SelectedRow = project.Tables[a.DestinationTable].Rows.Add(new object[]{newAction, null, 0});
						SaveData();
						LoadData();
					}
				}
			}
		}

		private void cmpCMRemove_Click(object sender, System.EventArgs e)
		{
			if (cmpCMRemove.Enabled)
			{
				DataRow dr = (DataRow)ctlTreeView.SelectedNode.Tag;
				DataSet tTest = project.Copy();
				DataRow ttr = tTest.Tables[dr.Table.TableName].Select(ActionFilter(ctlTreeView.SelectedNode.Text))[0];

				// AcceptChanges removes the row from the copy instead of leaving it in Deleted
				// state, so the check sees the table without it.
				ttr.Delete();
				tTest.Tables[dr.Table.TableName].AcceptChanges();

				if (settings.NoAutoSeqValidation || Utility.ValidateSequences(this, tTest))
				{
					string tableName = dr.Table.TableName;
					dr.Delete();
					project.Tables[tableName].AcceptChanges();
					SaveData();
					LoadData();
				}
				else
				{
					ValidationHelp();
				}
			}

		}

		/// <summary>
		/// Moves an action up by swapping its Sequence with the previous sibling's. For example,
		/// 1500 below 1400 becomes 1400 and 1500, and the re-sorted tree shows it one place higher.
		/// Equal values swap to no visible change.
		/// </summary>
		private void cmpCMMoveup_Click(object sender, System.EventArgs e)
		{
			if (cmpCMMoveup.Enabled)
			{
				DataRow dr = (DataRow)ctlTreeView.SelectedNode.Tag;

				DataSet tTest = project.Copy();
				DataRow ttr0 = tTest.Tables[dr.Table.TableName].Select(ActionFilter(ctlTreeView.SelectedNode.Text))[0];

				DataRow ttr1 = tTest.Tables[dr.Table.TableName].Select(ActionFilter(ctlTreeView.SelectedNode.PrevNode.Text))[0];

				int tSeq = int.Parse(ttr0["Sequence"].ToString());
				int oSeq = int.Parse(ttr1["Sequence"].ToString());

				// Only positive numbers are swapped; otherwise the user is told and nothing
				// changes.
				if ((tSeq > 0) && (oSeq > 0))
				{
					ttr1["Sequence"] = tSeq;
					ttr0["Sequence"] = oSeq;

					if (settings.NoAutoSeqValidation || Utility.ValidateSequences(this, tTest))
					{
						// Real rows are looked up again by action name to get the live rows
						// matching the ones changed in the copy.
						DataRow r0 = project.Tables[dr.Table.TableName].Select(ActionFilter(ctlTreeView.SelectedNode.Text))[0];
						DataRow r1 = project.Tables[dr.Table.TableName].Select(ActionFilter(ctlTreeView.SelectedNode.PrevNode.Text))[0];

						r1["Sequence"] = tSeq;
						r0["Sequence"] = oSeq;

						SaveData();
						LoadData();
					}
					else
					{
						ValidationHelp();
					}
				}
				else
				{
					NETXP.Library.Msg.Notify(this, Application.ProductName, "Please make sure that the action you are trying to move has a positive non-zero sequence number and that the action that will be displaced also has a positive non-zero sequence number.");
				}

			}
		}

		/// <summary>
		/// Mirror of cmpCMMoveup_Click using the next sibling: 1400 above 1500 becomes 1500 and
		/// 1400, so the action moves one place down.
		/// </summary>
		private void cmpCMMovedown_Click(object sender, System.EventArgs e)
		{
			if (cmpCMMovedown.Enabled)
			{
				DataRow dr = (DataRow)ctlTreeView.SelectedNode.Tag;

				DataSet tTest = project.Copy();
				DataRow ttr0 = tTest.Tables[dr.Table.TableName].Select(ActionFilter(ctlTreeView.SelectedNode.Text))[0];

				DataRow ttr1 = tTest.Tables[dr.Table.TableName].Select(ActionFilter(ctlTreeView.SelectedNode.NextNode.Text))[0];

				int tSeq = int.Parse(ttr0["Sequence"].ToString());
				int oSeq = int.Parse(ttr1["Sequence"].ToString());

				if ((tSeq > 0) && (oSeq > 0))
				{
					ttr1["Sequence"] = tSeq;
					ttr0["Sequence"] = oSeq;

					if (settings.NoAutoSeqValidation || Utility.ValidateSequences(this, tTest))
					{
						DataRow r0 = project.Tables[dr.Table.TableName].Select(ActionFilter(ctlTreeView.SelectedNode.Text))[0];
						DataRow r1 = project.Tables[dr.Table.TableName].Select(ActionFilter(ctlTreeView.SelectedNode.NextNode.Text))[0];

						r1["Sequence"] = tSeq;
						r0["Sequence"] = oSeq;

						SaveData();
						LoadData();
					}
					else
					{
						ValidationHelp();
					}
				}
				else
				{
					NETXP.Library.Msg.Notify(this, Application.ProductName, "Please make sure that the action you are trying to move has a positive non-zero sequence number and that the action that will be displaced also has a positive non-zero sequence number.");
				}

			}
		}

		private void cmpCMRefresh_Click(object sender, System.EventArgs e)
		{
			LoadData();
		}

		private void cmpCMCustomactions_Click(object sender, System.EventArgs e)
		{
			// Jumps to a fixed position in the host's project explorer tree, so this depends on
			// that tree's node order.
			mainForm.ProjectExplorer.SelectedNode = mainForm.ProjectExplorer.Nodes[4].Nodes[0];
		}

		private void cmpCMForms_Click(object sender, System.EventArgs e)
		{
			mainForm.ProjectExplorer.SelectedNode = mainForm.ProjectExplorer.Nodes[1].Nodes[0];
		}

		private void cmpCMValidate_Click(object sender, System.EventArgs e)
		{
			// Checks the real project as it is; the success message appears only when validation
			// passes.
			if (Utility.ValidateSequences(this, this.project))
			{
				NETXP.Library.Msg.Notify(this, Application.ProductName, "All action sequences are valid.");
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

		#endregion

		
	}
}
