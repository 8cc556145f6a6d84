/*
 * A user control for editing the project's installer tables. It lists every project table except
 * _Streams and _Validation in a sorted tree and binds the selected table to a data grid. Each
 * column gets an editor chosen from _Validation data or the column's type. The host must call
 * AssignMainForm and AssignProject before Attach. Only the table on screen has change handlers, so
 * edits to it are checked by Utility.ValidateField and reported to the host. Context menus add,
 * import, export and drop tables, cut, copy, paste and delete rows, and find or replace text in
 * string columns.
 */
namespace Cylerio.ObleNix.UI
{
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.IO;
	using System.Resources;
	using System.Windows.Forms;
	using Cylerio.ObleNix.Library;
	using Cylerio.ObleNix.Plugins;
	using MSIXML;
	using NETXP.Controls.Bars;
	using NETXP.Library;
	using Utility = Cylerio.ObleNix.Library.Utility;
	using NETXP.Win32;

	/// <summary>
	/// The host hands in the main form and the project DataSet, then calls Attach and Detach; the
	/// other public members build on these.
	/// </summary>
	public class CCMSIEdit : System.Windows.Forms.UserControl, Cylerio.ObleNix.Library.ICenterControl
	{
		private System.Windows.Forms.Panel ctlMainPanel;
		private System.Windows.Forms.TreeView ctlTreeView;
		private System.Windows.Forms.Label ctlLabelMain;
		private System.Windows.Forms.Splitter ctlSplitter;
		private System.Windows.Forms.ImageList cmpImgListTV;
		private NETXP.Controls.Bars.CommandContextMenu cmpTreeContextMenu;
		private System.Windows.Forms.DataGrid ctlDataGrid;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMAddtable;
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSep1;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMExporttable;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMImporttable;
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSep2;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMDroptable;
		private NETXP.Controls.Bars.CommandContextMenu cmpGridContextMenu;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMCutrow;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMCopyrow;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMPasterow;
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSepA;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMDeleterow;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMFindrepl;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMFindnext;
		private System.Windows.Forms.SaveFileDialog cmpSaveDlg;
		private System.Windows.Forms.OpenFileDialog cmpOpenDlg;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMTablefromschema;
		private System.Windows.Forms.Panel ctlTreePanel;

		/// <summary>
		/// The host form, used for menu registration, the menu renderer, change notices and error
		/// reporting.
		/// </summary>
		private IMainForm mainForm;
		/// <summary>
		/// The DataSet every edit here reads and writes; this is the host's reference, not a copy.
		/// </summary>
		private DataSet project;
		/// <summary>
		/// Name of the last selected table, kept so LoadData can select it again after rebuilding
		/// the tree; null when nothing is selected.
		/// </summary>
		private object selTable;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Tables read from the installer extension XML files, rebuilt by every LoadData; a table
		/// named here cannot be dropped.
		/// </summary>
		private DataSet baseSchema;

		public CCMSIEdit()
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
					components.Dispose();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCMSIEdit));
			this.ctlMainPanel = new System.Windows.Forms.Panel();
			this.ctlDataGrid = new System.Windows.Forms.DataGrid();
			this.ctlSplitter = new System.Windows.Forms.Splitter();
			this.ctlTreePanel = new System.Windows.Forms.Panel();
			this.ctlTreeView = new System.Windows.Forms.TreeView();
			this.cmpImgListTV = new System.Windows.Forms.ImageList(this.components);
			this.ctlLabelMain = new System.Windows.Forms.Label();
			this.cmpTreeContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpCMAddtable = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMTablefromschema = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSep1 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMExporttable = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMImporttable = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSep2 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMDroptable = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpGridContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpCMCutrow = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMCopyrow = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMPasterow = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMDeleterow = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSepA = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMFindrepl = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMFindnext = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpSaveDlg = new System.Windows.Forms.SaveFileDialog();
			this.cmpOpenDlg = new System.Windows.Forms.OpenFileDialog();
			this.ctlMainPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ctlDataGrid)).BeginInit();
			this.ctlTreePanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlMainPanel
			// 
			this.ctlMainPanel.Controls.Add(this.ctlDataGrid);
			this.ctlMainPanel.Controls.Add(this.ctlSplitter);
			this.ctlMainPanel.Controls.Add(this.ctlTreePanel);
			this.ctlMainPanel.Controls.Add(this.ctlLabelMain);
			this.ctlMainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlMainPanel.Location = new System.Drawing.Point(0, 0);
			this.ctlMainPanel.Name = "ctlMainPanel";
			this.ctlMainPanel.Size = new System.Drawing.Size(480, 376);
			this.ctlMainPanel.TabIndex = 1;
			// 
			// ctlDataGrid
			// 
			this.ctlDataGrid.AllowNavigation = false;
			this.ctlDataGrid.BackgroundColor = System.Drawing.SystemColors.Window;
			this.ctlDataGrid.CaptionVisible = false;
			this.ctlDataGrid.DataMember = "";
			this.ctlDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.ctlDataGrid.Location = new System.Drawing.Point(171, 96);
			this.ctlDataGrid.Name = "ctlDataGrid";
			this.ctlDataGrid.PreferredColumnWidth = 90;
			this.ctlDataGrid.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			this.ctlDataGrid.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			this.ctlDataGrid.Size = new System.Drawing.Size(309, 280);
			this.ctlDataGrid.TabIndex = 6;
			this.ctlDataGrid.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlDataGrid_KeyUp);
			this.ctlDataGrid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlDataGrid_MouseUp);
			// 
			// ctlSplitter
			// 
			this.ctlSplitter.Location = new System.Drawing.Point(168, 96);
			this.ctlSplitter.MinExtra = 128;
			this.ctlSplitter.MinSize = 128;
			this.ctlSplitter.Name = "ctlSplitter";
			this.ctlSplitter.Size = new System.Drawing.Size(3, 280);
			this.ctlSplitter.TabIndex = 3;
			this.ctlSplitter.TabStop = false;
			// 
			// ctlTreePanel
			// 
			this.ctlTreePanel.Controls.Add(this.ctlTreeView);
			this.ctlTreePanel.Dock = System.Windows.Forms.DockStyle.Left;
			this.ctlTreePanel.Location = new System.Drawing.Point(0, 96);
			this.ctlTreePanel.Name = "ctlTreePanel";
			this.ctlTreePanel.Size = new System.Drawing.Size(168, 280);
			this.ctlTreePanel.TabIndex = 5;
			// 
			// ctlTreeView
			// 
			this.ctlTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTreeView.HideSelection = false;
			this.ctlTreeView.ImageList = this.cmpImgListTV;
			this.ctlTreeView.Location = new System.Drawing.Point(0, 0);
			this.ctlTreeView.Name = "ctlTreeView";
			this.ctlTreeView.Size = new System.Drawing.Size(168, 280);
			this.ctlTreeView.Sorted = true;
			this.ctlTreeView.TabIndex = 0;
			this.ctlTreeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlTreeView_MouseUp);
			this.ctlTreeView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlTreeView_KeyUp);
			this.ctlTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ctlTreeView_AfterSelect);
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
			this.ctlLabelMain.Size = new System.Drawing.Size(480, 96);
			this.ctlLabelMain.TabIndex = 1;
			this.ctlLabelMain.Text = "Below is a list of all the MSI tables in your installation. Select a table to vie" +
				"w and edit the rows in that table. To add a new table, right-click the tree and" +
				" choose Add Table.... Use the data grid on the right to modify the contents of t" +
				"he selected table. Note that references to a row will not be updated automatical" +
				"ly when using this editor. Instead, you should do a search and replace. ";
			this.ctlLabelMain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLabelMain.Visible = false;
			// 
			// cmpTreeContextMenu
			// 
			this.cmpTreeContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																								this.cmpCMAddtable,
																								this.cmpCMTablefromschema,
																								this.cmpCMSep1,
																								this.cmpCMExporttable,
																								this.cmpCMImporttable,
																								this.cmpCMSep2,
																								this.cmpCMDroptable});
			// 
			// cmpCMAddtable
			// 
			this.cmpCMAddtable.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMAddtable.Image")));
			this.cmpCMAddtable.Text = "&Add Table...";
			this.cmpCMAddtable.Click += new System.EventHandler(this.cmpCMAddtable_Click);
			// 
			// cmpCMTablefromschema
			// 
			this.cmpCMTablefromschema.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMTablefromschema.Image")));
			this.cmpCMTablefromschema.Text = "&Add Predefined Table...";
			this.cmpCMTablefromschema.Click += new System.EventHandler(this.cmpCMTablefromschema_Click);
			// 
			// cmpCMExporttable
			// 
			this.cmpCMExporttable.Enabled = false;
			this.cmpCMExporttable.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMExporttable.Image")));
			this.cmpCMExporttable.Text = "E&xport Table...";
			this.cmpCMExporttable.Click += new System.EventHandler(this.cmpCMExporttable_Click);
			// 
			// cmpCMImporttable
			// 
			this.cmpCMImporttable.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMImporttable.Image")));
			this.cmpCMImporttable.Text = "&Import Table...";
			this.cmpCMImporttable.Click += new System.EventHandler(this.cmpCMImporttable_Click);
			// 
			// cmpCMDroptable
			// 
			this.cmpCMDroptable.Enabled = false;
			this.cmpCMDroptable.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDroptable.Image")));
			this.cmpCMDroptable.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.cmpCMDroptable.Text = "&Drop Table";
			this.cmpCMDroptable.Click += new System.EventHandler(this.cmpCMDroptable_Click);
			// 
			// cmpGridContextMenu
			// 
			this.cmpGridContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																								this.cmpCMCutrow,
																								this.cmpCMCopyrow,
																								this.cmpCMPasterow,
																								this.cmpCMDeleterow,
																								this.cmpCMSepA,
																								this.cmpCMFindrepl,
																								this.cmpCMFindnext});
			// 
			// cmpCMCutrow
			// 
			this.cmpCMCutrow.Enabled = false;
			this.cmpCMCutrow.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMCutrow.Image")));
			this.cmpCMCutrow.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			this.cmpCMCutrow.Text = "Cu&t Row(s)";
			this.cmpCMCutrow.Click += new System.EventHandler(this.cmpCMCutrow_Click);
			// 
			// cmpCMCopyrow
			// 
			this.cmpCMCopyrow.Enabled = false;
			this.cmpCMCopyrow.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMCopyrow.Image")));
			this.cmpCMCopyrow.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.cmpCMCopyrow.Text = "&Copy Row(s)";
			this.cmpCMCopyrow.Click += new System.EventHandler(this.cmpCMCopyrow_Click);
			// 
			// cmpCMPasterow
			// 
			this.cmpCMPasterow.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMPasterow.Image")));
			this.cmpCMPasterow.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.cmpCMPasterow.Text = "&Paste Row(s)";
			this.cmpCMPasterow.Click += new System.EventHandler(this.cmpCMPasterow_Click);
			// 
			// cmpCMDeleterow
			// 
			this.cmpCMDeleterow.Enabled = false;
			this.cmpCMDeleterow.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDeleterow.Image")));
			this.cmpCMDeleterow.Shortcut = System.Windows.Forms.Shortcut.CtrlDel;
			this.cmpCMDeleterow.Text = "De&lete Row(s)";
			this.cmpCMDeleterow.Click += new System.EventHandler(this.cmpCMDeleterow_Click);
			// 
			// cmpCMFindrepl
			// 
			this.cmpCMFindrepl.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMFindrepl.Image")));
			this.cmpCMFindrepl.Shortcut = System.Windows.Forms.Shortcut.CtrlF;
			this.cmpCMFindrepl.Text = "&Find and Replace...";
			this.cmpCMFindrepl.Click += new System.EventHandler(this.cmpCMFindrepl_Click);
			// 
			// cmpCMFindnext
			// 
			this.cmpCMFindnext.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMFindnext.Image")));
			this.cmpCMFindnext.Shortcut = System.Windows.Forms.Shortcut.F3;
			this.cmpCMFindnext.Text = "Find &Next";
			this.cmpCMFindnext.Click += new System.EventHandler(this.cmpCMFindnext_Click);
			// 
			// cmpSaveDlg
			// 
			this.cmpSaveDlg.DefaultExt = "xml";
			this.cmpSaveDlg.Filter = "XML Files|*.xml|IDT Files|*.idt";
			this.cmpSaveDlg.RestoreDirectory = true;
			// 
			// cmpOpenDlg
			// 
			this.cmpOpenDlg.DefaultExt = "xml";
			this.cmpOpenDlg.Filter = "XML Files|*.xml|IDT Files|*.idt|All Files|*.*";
			this.cmpOpenDlg.Multiselect = true;
			this.cmpOpenDlg.RestoreDirectory = true;
			// 
			// CCMSIEdit
			// 
			this.Controls.Add(this.ctlMainPanel);
			this.Name = "CCMSIEdit";
			this.Size = new System.Drawing.Size(480, 376);
			this.ctlMainPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ctlDataGrid)).EndInit();
			this.ctlTreePanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public void AssignMainForm(IMainForm m)
		{
			mainForm = m;
		}

		public void AssignProject(DataSet prj)
		{
			project = prj;
		}

		/// <summary>
		/// Registers both context menus with the host's edit menu, then rebuilds the tree and grid;
		/// mainForm and project must already be set.
		/// </summary>
		public void Attach()
		{
			Cylerio.ObleNix.Library.Utility.AttachEditMenu(mainForm, cmpTreeContextMenu);
			Cylerio.ObleNix.Library.Utility.AttachEditMenu(mainForm, cmpGridContextMenu);
			LoadData();
		}

		/// <summary>
		/// Unhooking every table means later edits made elsewhere no longer run validation or
		/// ProjectChanged from this control.
		/// </summary>
		public void Detach()
		{
			Cylerio.ObleNix.Library.Utility.DetachEditMenus(mainForm);
			UnhookAll();
		}

		public void RefreshContents()
		{
			// Rebuilds the tree from the current project and selects selTable again if that table
			// still exists.
			Detach();
			Attach();
		}

		private void HookAll()
		{
			foreach (DataTable tbl in project.Tables)
				if (!tbl.TableName.Equals("_Streams") && !tbl.TableName.Equals("_Validation"))
					Hook(tbl);
		}

		/// <summary>
		/// Skips the same two tables the tree hides; removing a handler that was never added does
		/// nothing in .NET, so this runs on any table.
		/// </summary>
		private void UnhookAll()
		{
			foreach (DataTable tbl in project.Tables)
				if (!tbl.TableName.Equals("_Streams") && !tbl.TableName.Equals("_Validation"))
					Unhook(tbl);
		}

		private void LoadData()
		{
			//disable everything
			cmpCMDroptable.Enabled = false;
			cmpCMExporttable.Enabled = false;
			cmpCMPasterow.Enabled = false;
			cmpCMFindrepl.Enabled = false;
			cmpCMFindnext.Enabled = false;
			cmpCMCopyrow.Enabled = false;
			cmpCMCutrow.Enabled = false;
			cmpCMDeleterow.Enabled = false;

			TreeNode nd;
			// The selection starts as null, so it stays null unless the loop below finds selTable;
			// the try block depends on this.
			ctlTreeView.SelectedNode = null;
			ctlTreeView.Nodes.Clear();
			// Only the table names in this DataSet are used, to decide which tables may be
			// dropped.
			baseSchema = new DataSet();
			baseSchema.CaseSensitive = true;
			// Only the table names count: Build.xml and MSMBuild.xml both key ASBuildConfig and
			// its _Validation rows.
			baseSchema.EnforceConstraints = false;
			// Each ReadXml with ReadSchema adds that file's tables to the same DataSet; a missing
			// file throws before the tree is filled.
			baseSchema.ReadXml(Application.StartupPath + "\\Installer\\Ext.xml", XmlReadMode.ReadSchema);
            baseSchema.ReadXml(Application.StartupPath + "\\Installer\\LocExt.xml", XmlReadMode.ReadSchema);
            baseSchema.ReadXml(Application.StartupPath + "\\Installer\\MSMExt.xml", XmlReadMode.ReadSchema);
            baseSchema.ReadXml(Application.StartupPath + "\\Installer\\Build.xml", XmlReadMode.ReadSchema);
            baseSchema.ReadXml(Application.StartupPath + "\\Installer\\MSMBuild.xml", XmlReadMode.ReadSchema);
            baseSchema.ReadXml(Application.StartupPath + "\\Installer\\MSMThingy.xml", XmlReadMode.ReadSchema);
			foreach (DataTable tbl in project.Tables)
			{
				if (!tbl.TableName.Equals("_Streams") && !tbl.TableName.Equals("_Validation"))
				{
					// Image 0 is used in both states; the tree is Sorted, so nodes appear in
					// alphabetical order, not DataSet order.
					nd = new TreeNode(tbl.TableName,0,0);
					ctlTreeView.Nodes.Add(nd);
					if (selTable != null && nd.Text.Equals(selTable.ToString()))
						ctlTreeView.SelectedNode = nd;
				}
			}
			// With no match for selTable, SelectedNode is null and EnsureVisible throws; the empty
			// catch leaves nothing selected and the row commands disabled.
			try 
			{
				ctlTreeView.SelectedNode.EnsureVisible();
				ctlTreeView_AfterSelect(ctlTreeView, new TreeViewEventArgs(ctlTreeView.SelectedNode));
			} 
			catch(Exception) { }
		}

		/// <summary>
		/// Writes nothing itself; it only tells the host that the project changed.
		/// </summary>
		private void SaveData()
		{
			mainForm.ProjectChanged();
		}


		private void ctlTreeView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// && binds tighter than ||, so Shift+F10 or the Apps key alone opens the menu, at the
			// control's corner since no pointer position applies.
			if (e.Shift == true && e.KeyCode.Equals(Keys.F10) || e.KeyCode.Equals(Keys.Apps))
			{
				cmpTreeContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpTreeContextMenu.Show(sender as Control, new Point(0,0));
			}
		}

		private void ctlTreeView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				// A right-click first moves the selection to the node under the pointer, or to
				// null over empty space; AfterSelect is called directly when the node changed, so
				// the grid and menu match the clicked table.
				TreeNode savedNode = ctlTreeView.SelectedNode;
				ctlTreeView.SelectedNode = ctlTreeView.GetNodeAt(e.X, e.Y);
				if (savedNode != ctlTreeView.SelectedNode)
					ctlTreeView_AfterSelect(ctlTreeView, new TreeViewEventArgs(ctlTreeView.SelectedNode));
				cmpTreeContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpTreeContextMenu.Show(sender as Control, new Point(e.X,e.Y));
			}
		}
		private void InsertColumnAt(DataGridTableStyle gridStyle, DataGridColumnStyle newColumn,int index)
		{
			int nColumns = gridStyle.GridColumnStyles.Count;
			object[] curColumns = new object[nColumns];
			gridStyle.GridColumnStyles.CopyTo(curColumns,0);
			gridStyle.GridColumnStyles.Clear();
			int i = 0;
			foreach (object o in curColumns)
			{
				if (i == index)
					gridStyle.GridColumnStyles.Add(newColumn);
				gridStyle.GridColumnStyles.Add((DataGridColumnStyle)o);
				i++;
			}	
		}

		/// <summary>
		/// Binds the grid to the table named by the selected node and builds its column styles;
		/// SelectedNode must not be null.
		/// </summary>
		private void PopulateGrid()
		{
			//enable correct buttons
			cmpCMPasterow.Enabled = true;
			cmpCMFindrepl.Enabled = true;
			cmpCMFindnext.Enabled = true;
			cmpCMCopyrow.Enabled = true;
			cmpCMCutrow.Enabled = true;
			cmpCMDeleterow.Enabled = true;
			
			ctlDataGrid.SetDataBinding(project, ctlTreeView.SelectedNode.Text);
			// UnhookAll then Hook leaves exactly one set of handlers on the shown table, so
			// selecting the same table again does not add duplicates.
			UnhookAll();
			Hook(project.Tables[ctlTreeView.SelectedNode.Text]);
			// The grid uses the style whose MappingName equals the bound table, so the old table's
			// style is cleared and a new one is built.
			ctlDataGrid.TableStyles.Clear();
			DataGridTableStyle myGridStyle = new DataGridTableStyle();
			myGridStyle.MappingName = ctlTreeView.SelectedNode.Text;
			DataRow myValid;
			// Each DataColumn gets exactly one column style, in the table's column order.
			foreach(DataColumn col in project.Tables[ctlTreeView.SelectedNode.Text].Columns) 
			{
				// The first _Validation row whose Table and Column match; stays null when no
				// _Validation table or no such row exists.
				myValid=null;
				if (project.Tables.Contains("_Validation"))
					if (project.Tables["_Validation"].Select("Table='" + ctlTreeView.SelectedNode.Text + "' AND Column='" + col.ColumnName + "'").Length > 0)
						myValid = project.Tables["_Validation"].Select("Table='" + ctlTreeView.SelectedNode.Text + "' AND Column='" + col.ColumnName + "'")[0];
				// Editor choice order: the Localized extended property set to "true" in any case
				// wins, then an Identifier column with a KeyTable, then byte[] columns, then a
				// plain text box.
				if(col.ExtendedProperties.ContainsKey("Localized") && col.ExtendedProperties["Localized"].ToString().ToLower().Equals("true"))
				{ 
					DataGridLocalizedColumn tsLocalized = new DataGridLocalizedColumn();
					tsLocalized.MappingName = col.ColumnName;
					tsLocalized.HeaderText = col.ColumnName;
					myGridStyle.GridColumnStyles.Add(tsLocalized);
				}
				else if (myValid != null && (myValid["KeyTable"] != null && myValid["KeyTable"].ToString().Length > 0 && myValid["Category"].ToString().Equals("Identifier")))
				{
					int keyc;
					// KeyColumn is parsed from text, so "1" gives keyc 1 and a non-numeric value
					// throws from int.Parse.
					keyc = int.Parse(myValid["KeyColumn"].ToString());
					DataGridForeignKeyColumn tsForeign = new DataGridForeignKeyColumn(myValid["KeyTable"].ToString(),keyc);
					tsForeign.MappingName = col.ColumnName;
					tsForeign.HeaderText = col.ColumnName;
					myGridStyle.GridColumnStyles.Add(tsForeign);
				}
				else if(col.DataType.Equals(typeof(byte[])))
				{
					DataGridButtonColumn binCol = new DataGridButtonColumn(new DataGridBinaryEditor());
					binCol.MappingName = col.ColumnName;
					binCol.HeaderText = col.ColumnName;
					myGridStyle.GridColumnStyles.Add(binCol);
				} 
				else 
				{
					DataGridTextBoxColumn tbCol = new DataGridTextBoxColumn();
					tbCol.MappingName = col.ColumnName;
					tbCol.HeaderText = col.ColumnName;
					myGridStyle.GridColumnStyles.Add(tbCol);
				}
			}
			ctlDataGrid.TableStyles.Add(myGridStyle);
		}

		/// <summary>
		/// Removes the four handlers Hook adds; any exception is swallowed so UnhookAll goes on
		/// through every table.
		/// </summary>
		private void Unhook(DataTable tbl)
		{
			try
			{
				tbl.ColumnChanging -= new DataColumnChangeEventHandler(this.CCMSIEdit_ColumnChanging);
				tbl.ColumnChanged -= new DataColumnChangeEventHandler(this.CCMSIEdit_ColumnChanged);
				tbl.RowChanged -= new DataRowChangeEventHandler(this.CCMSIEdit_RowChanged);
				tbl.RowDeleted -= new DataRowChangeEventHandler(this.CCMSIEdit_RowDeleted);
			} 
			catch (Exception) {
			}
		}

		/// <summary>
		/// Each call adds another subscription, so callers run UnhookAll first to avoid doubled
		/// validation and change notices.
		/// </summary>
		private void Hook(DataTable tbl)
		{
			tbl.ColumnChanging += new DataColumnChangeEventHandler(this.CCMSIEdit_ColumnChanging);
			tbl.ColumnChanged += new DataColumnChangeEventHandler(this.CCMSIEdit_ColumnChanged);
			tbl.RowChanged += new DataRowChangeEventHandler(this.CCMSIEdit_RowChanged);
			tbl.RowDeleted += new DataRowChangeEventHandler(this.CCMSIEdit_RowDeleted);
		}

		/// <summary>
		/// Drop is offered only for tables not defined in baseSchema; export is offered for any
		/// selected table.
		/// </summary>
		private void ctlTreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			cmpCMDroptable.Enabled = false;
			cmpCMExporttable.Enabled = false;
			if (ctlTreeView.SelectedNode != null)
			{
				if (!baseSchema.Tables.Contains(ctlTreeView.SelectedNode.Text))
					cmpCMDroptable.Enabled = true;
				cmpCMExporttable.Enabled = true;
				// The table name is kept, not the node, because LoadData replaces every node.
				selTable = ctlTreeView.SelectedNode.Text;
				PopulateGrid();
			}
			else
			{
				selTable = null;
				cmpCMPasterow.Enabled = false;
				cmpCMFindrepl.Enabled = false;
				cmpCMFindnext.Enabled = false;
				cmpCMCopyrow.Enabled = false;
				cmpCMCutrow.Enabled = false;
				cmpCMDeleterow.Enabled = false;
			}
		}

		private void ctlDataGrid_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// The same keyboard trigger as the tree menu.
			if (e.Shift == true && e.KeyCode.Equals(Keys.F10) || e.KeyCode.Equals(Keys.Apps))
			{
				cmpGridContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpGridContextMenu.Show(sender as Control, new Point(0,0));
			}
		}

		private void ctlDataGrid_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				cmpGridContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpGridContextMenu.Show(sender as Control, new Point(e.X,e.Y));
			}
		}

		/// <summary>
		/// Runs before a value is stored; if ValidateField throws, the user sees the message and
		/// the rethrow stops the value from being stored.
		/// </summary>
		private void CCMSIEdit_ColumnChanging(object sender, System.Data.DataColumnChangeEventArgs e)
		{
			try
			{
				Utility.ValidateField(project, e.Row.Table.TableName, e.Column.ColumnName, e.ProposedValue);
			}
			catch (Exception ex)
			{
				Msg.Notify(this, Application.ProductName, ex.Message);
				throw ex;
			}
		}

		/// <summary>
		/// Each stored cell, changed row or deleted row on the hooked table notifies the host, so
		/// one edit can be reported more than once.
		/// </summary>
		private void CCMSIEdit_ColumnChanged(object sender, System.Data.DataColumnChangeEventArgs e)
		{
			SaveData();
		}

		private void CCMSIEdit_RowChanged(object sender, DataRowChangeEventArgs e)
		{
			SaveData();
		}

		private void CCMSIEdit_RowDeleted(object sender, System.Data.DataRowChangeEventArgs e)
		{
			SaveData();
		}

		/// <summary>
		/// On OK the host is notified and the tree is rebuilt from the project.
		/// </summary>
		private void cmpCMAddtable_Click(object sender, System.EventArgs e)
		{
			AddTable dlg = new AddTable();
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				SaveData();
				LoadData();
			}
		}

		private void cmpCMExporttable_Click(object sender, System.EventArgs e)
		{
			if (cmpSaveDlg.ShowDialog(this) == DialogResult.OK)
			{
				string strFile = cmpSaveDlg.FileName;
				// IDT export writes the whole project as schema XML, converts it into a temporary
				// MSI database and exports only the selected table into the chosen folder and file
				// name. If the open fails the handle stays zero and nothing is written, but both
				// temp files are still deleted.
				if (Path.GetExtension(strFile).ToLower().Equals(".idt"))
				{
					string strTempSchema = Path.GetTempFileName();
					string strTempMSI = Path.GetTempFileName();
					project.WriteXml(strTempSchema, XmlWriteMode.WriteSchema);
					Converter.XMLToMSI(strTempSchema, strTempMSI);
					File.Delete(strTempSchema);
					IntPtr handle = IntPtr.Zero;
					API.MsiOpenDatabase(strTempMSI, API.MSIDBOPEN_TRANSACT, ref handle);
					if (handle != IntPtr.Zero)
					{
						API.MsiDatabaseExport(handle, ctlTreeView.SelectedNode.Text, Path.GetDirectoryName(strFile), Path.GetFileName(strFile));
						API.MsiCloseHandle(handle);
					}
					File.Delete(strTempMSI);
				}
				else
				{
					// A DataTable can belong to only one DataSet, so a copy of the selected table
					// is placed in a new DataSet and saved with its schema.
					DataSet export = new DataSet("MSIData");
					export.CaseSensitive = true;
					export.Tables.Add(project.Tables[ctlTreeView.SelectedNode.Text].Copy());
					export.WriteXml(strFile, XmlWriteMode.WriteSchema);
				}
			}		
		}

		/// <summary>
		/// Each chosen file is imported separately; a failure goes to the host and the loop moves
		/// on to the next file.
		/// </summary>
		private void cmpCMImporttable_Click(object sender, System.EventArgs e)
		{
			if (cmpOpenDlg.ShowDialog(this) == DialogResult.OK)
			{
				string[] filenames = cmpOpenDlg.FileNames;
				foreach (string filename in filenames)
				{
					try 
					{
						DataSet import = new DataSet("MSIData");
						import.CaseSensitive = true;
						//if file is IDT then treat specially
						if (Path.GetExtension(filename).ToLower().Equals(".idt"))
						{
							string strTempSchema = Path.GetTempFileName();
							string strTempMSI = Path.GetTempFileName();
							// GetTempFileName creates an empty file; it is deleted so the
							// create-mode open starts with no file at that path.
							File.Delete(strTempMSI);
							IntPtr handle = IntPtr.Zero;
							API.MsiOpenDatabase(strTempMSI, msidbOpenMode.msidbOpenModeCreate, ref handle);
							if (handle != IntPtr.Zero)
							{
								// The IDT file is imported into the new database and committed
								// before the database is converted to XML under the project's
								// DataSetName.
								API.MsiDatabaseImport(handle, Path.GetDirectoryName(filename), Path.GetFileName(filename));
								API.MsiDatabaseCommit(handle);
								API.MsiCloseHandle(handle);
							}
							Converter.MSIToXML(strTempMSI, strTempSchema, project.DataSetName);
							File.Delete(strTempMSI);

							import.ReadXml(strTempSchema, XmlReadMode.ReadSchema);
							File.Delete(strTempSchema);
						}
						else
						{
							import.ReadXml(filename, XmlReadMode.ReadSchema);
						}
						// Handlers are removed first, so the merged rows skip validation and
						// per-row change notices; LoadData then hooks the shown table again.
						UnhookAll();
						// Only the file's first table is merged; a new table name adds a table,
						// and rows with a matching primary key replace the existing ones.
						project.Merge(import.Tables[0]);
						SaveData();
						LoadData();
					}
					catch(Exception ex)
					{
						mainForm.HandleException(ex, ErrorLevel.Error);
					}
				}
			}		
		}

		/// <summary>
		/// After the table is removed, LoadData finds no node for its name and ends with nothing
		/// selected.
		/// </summary>
		private void cmpCMDroptable_Click(object sender, System.EventArgs e)
		{
			if (Msg.AskIsYes(this, Application.ProductName, "Are you sure you want to delete the selected table and all its data?"))
			{
				project.Tables.Remove(ctlTreeView.SelectedNode.Text);
				ctlTreeView.SelectedNode = null;
				SaveData();
				LoadData();
			}
		}

		/// <summary>
		/// CurrentRowIndex counts rows in the grid's sorted view, so the row is taken from
		/// GetGridRows rather than Table.Rows; false means the clipboard copy is not kept after
		/// exit.
		/// </summary>
		private void cmpCMCutrow_Click(object sender, System.EventArgs e)
		{
			if (ctlDataGrid.CurrentRowIndex >= 0)
			{
				DataRow dr = GetGridRows()[ctlDataGrid.CurrentRowIndex];
				Clipboard.SetDataObject(dr.ItemArray, false);
				dr.Delete();
			}
		}

		private void cmpCMCopyrow_Click(object sender, System.EventArgs e)
		{
			if (ctlDataGrid.CurrentRowIndex >= 0)
			{
				DataRow dr = GetGridRows()[ctlDataGrid.CurrentRowIndex];
				Clipboard.SetDataObject(dr.ItemArray, false);
			}
		}

		/// <summary>
		/// Paste is enabled only while a table is shown; GetData gives null when the clipboard
		/// holds no object array, and a rejected Rows.Add is ignored.
		/// </summary>
		private void cmpCMPasterow_Click(object sender, System.EventArgs e)
		{
			if (cmpCMPasterow.Enabled)
			{
				Object myObj = Clipboard.GetDataObject().GetData(typeof(object[]));
				if (myObj != null)
				{
					object[] objRow = (object[]) myObj;
					try 
					{
						project.Tables[ctlTreeView.SelectedNode.Text].Rows.Add(objRow );
					}
					catch (Exception) { }
				}
			}
		}

		private void cmpCMDeleterow_Click(object sender, System.EventArgs e)
		{
			if (ctlDataGrid.CurrentRowIndex >= 0)
			{
				DataRow dr = GetGridRows()[ctlDataGrid.CurrentRowIndex];
				dr.Delete();
			}
		}

		/// <summary>
		/// Reads the grid's CurrencyManager list as a DataView, so index i matches grid row i in
		/// the current sort order.
		/// </summary>
		private DataRow[] GetGridRows()
		{
			CurrencyManager myCurrencyManager = (CurrencyManager)ctlDataGrid.BindingContext[ctlDataGrid.DataSource, ctlDataGrid.DataMember] ;
			DataView myDataView = myCurrencyManager.List as DataView;
			DataRow[] dr = new DataRow[myDataView.Count];
			for (int i = 0; i < myDataView.Count; i++)
			{
				dr[i] = myDataView[i].Row;
			}
			return dr;
		}

		/// <summary>
		/// Like GetGridRows, but for any table under the same data source without rebinding the
		/// grid; used to search tables other than the shown one.
		/// </summary>
		private DataRow[] GetGridRowsForTable(string table)
		{
			CurrencyManager myCurrencyManager = (CurrencyManager)ctlDataGrid.BindingContext[ctlDataGrid.DataSource, table] ;
			DataView myDataView = myCurrencyManager.List as DataView;
			DataRow[] dr = new DataRow[myDataView.Count];
			for (int i = 0; i < myDataView.Count; i++)
			{
				dr[i] = myDataView[i].Row;
			}
			return dr;
		}

		private bool Match(string text, string criteria)
		{
			int textIndex = -1;
			if (FindReplace.MatchCase)
				textIndex = text.IndexOf(criteria);
			else
				textIndex = text.ToLower().IndexOf(criteria.ToLower());
			if (textIndex > -1)
			{
				// With MatchWord, "File" matches in "File_Key" because '_' is neither a letter nor
				// a digit, but not in "FileName".
				if (FindReplace.MatchWord)
				{
					if (textIndex > 0 && Char.IsLetterOrDigit(text[textIndex-1]))
						return false;
					if (textIndex + criteria.Length < text.Length && Char.IsLetterOrDigit(text[textIndex+criteria.Length]))
						return false;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Replaces every occurrence and writes the row after each one. For "a.b.a" with "a" to
		/// "xy": a match at 0 gives "xy.b.a" and textIndex 2; the next search starts at 3 and finds
		/// 5, giving "xy.b.xy"; the search from 7 returns -1 and the loop ends.
		/// </summary>
		private void Replace(DataRow r, DataColumn col, string criteria, string replace)
		{
			int textIndex = -1;
			do 
			{
				string colText = r[col].ToString();
				if (FindReplace.MatchCase)
					textIndex = colText.IndexOf(criteria, Math.Min(textIndex + 1, colText.Length)); // a match at the end leaves no start past it
				else
					textIndex = colText.ToLower().IndexOf(criteria.ToLower(), Math.Min(textIndex+1, colText.Length));
				// With MatchWord, an occurrence next to a letter or digit is left alone and the
				// next search starts one past it.
				if (FindReplace.MatchWord != true || (textIndex <= 0 || !Char.IsLetterOrDigit(colText[textIndex-1])) && (textIndex + criteria.Length >= colText.Length || !Char.IsLetterOrDigit(colText[textIndex+criteria.Length])))
				{
					if (textIndex > -1)
					{
						colText = colText.Remove(textIndex,criteria.Length);
						colText = colText.Insert(textIndex, replace);
						textIndex += replace.Length;
						try 
						{
							r[col] = colText;
						}
						catch (Exception) { }
					}
				}
			} while (textIndex != -1);
		}

		/// <summary>
		/// Returns false to stop the search, which always happens in find-only mode and when the
		/// user cancels. Returns true after a replace or a No answer so the search goes on.
		/// </summary>
		private bool DoFindRepl(DataRow r, DataColumn col)
		{
			string strFind = FindReplace.FindText;
			string strReplace = FindReplace.ReplaceText;
			bool bReplace = FindReplace.Replace;
			bool bConfirm = FindReplace.Confirm;
			if (bReplace)
			{
				if (bConfirm)
				{
					DialogResult result = MessageBox.Show(this, "Replace '" + strFind + "' with '" + strReplace + "' in '" + r[col].ToString() + "'?", Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
					if (result != DialogResult.Cancel)
					{
						if (result == DialogResult.Yes)
						{
							Replace(r, col, strFind, strReplace);
						}
					}
					else
						//quit completely
						return false;
				}
				else
				{
					Replace(r, col, strFind, strReplace);
				}
			}
			if (!bReplace)
				return false;
			return true;
		}

		/// <summary>
		/// Searches string columns in rows after the current grid row, then, with SearchAll, every
		/// row of each later table in tree order. Each hit is selected and passed to DoFindRepl;
		/// earlier rows and tables are not searched again.
		/// </summary>
		private void DoFind()
		{
			string strFind = FindReplace.FindText;
			string strReplace = FindReplace.ReplaceText;
			bool bSearchAll = FindReplace.SearchAll;
			bool bReplace = FindReplace.Replace;
			bool bConfirm = FindReplace.Confirm;
			//Find from current row to end
			for (int i = 0; i < GetGridRows().Length; i++)
			{
				// Starting after CurrentRowIndex lets Find Next move past the current hit;
				// GetGridRows is read again on each pass, so rows deleted during a replace drop
				// out.
				if (i > ctlDataGrid.CurrentRowIndex)
				{
					DataRow r = GetGridRows()[i];
					foreach (DataColumn col in r.Table.Columns)
					{
						if (col.DataType.Equals(typeof(string)) && Match(r[col].ToString(), strFind))
						{
							ctlDataGrid.CurrentRowIndex = i;
							if (!DoFindRepl(r, col))
								return;
						}
					}
				}
			}
			//Find from beginning to end of each table
			if (bSearchAll)
			{
				for (int j = 0; j < ctlTreeView.Nodes.Count; j++)
				{
					TreeNode tn = ctlTreeView.Nodes[j];
					if (j > ctlTreeView.SelectedNode.Index)
					{
						DataTable thisTable = project.Tables[tn.Text];
						for (int i = 0; i < GetGridRowsForTable(thisTable.TableName).Length; i++)
						{
							DataRow r = GetGridRowsForTable(thisTable.TableName)[i];
							foreach (DataColumn col in thisTable.Columns)
							{
								if (col.DataType.Equals(typeof(string)) && Match(r[col].ToString(), strFind))
								{
									// Selecting the table rebinds the grid, so the hit row is then
									// found by reference in the new view to set CurrentRowIndex.
									ctlTreeView.SelectedNode = tn;
									ctlTreeView_AfterSelect(ctlTreeView,new TreeViewEventArgs(tn));
									int k = 0;
									foreach (DataRow dataGridRow in GetGridRows())
									{
										if (dataGridRow == r)
										{
											ctlDataGrid.CurrentRowIndex = k;
											break;
										}
										k++;
									}
									if (!DoFindRepl(r, col))
										return;
								}
							}
						}
					}
				}
			}
			// Reached whenever no hit stops the search, including after every hit has been
			// replaced.
			Msg.Notify(this, Application.ProductName, "Could not find \"" + strFind + "\".");
		}

		private void cmpCMFindrepl_Click(object sender, System.EventArgs e)
		{
			FindReplace dlg = new FindReplace();
			if (dlg.ShowDialog(this) == DialogResult.OK)
				DoFind();
		}

		private void cmpCMFindnext_Click(object sender, System.EventArgs e)
		{
			// The FindReplace settings are shared across dialogs, so Find Next reuses the last
			// search but forces find-only and stops at the next hit.
			if (FindReplace.FindText != null && FindReplace.FindText.Length > 0)
			{
				FindReplace.Replace = false;
				DoFind();
			}
		}

		private void cmpCMTablefromschema_Click(object sender, System.EventArgs e)
		{
			bool bModified = false;
			AddExistTable dlg = new AddExistTable();
			
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				// The schema path replaces every "Data" in the current project's DataSetName, so
				// "MSIData" gives Installer\MSISchema.xml; if the file is missing nothing is
				// added.
				string strPath = Application.StartupPath + "\\Installer\\" + Utility.CurrentProject.DataSetName.Replace("Data", "Schema.xml");
				if (File.Exists(strPath))
				{
					DataSet schema = new DataSet(Utility.CurrentProject.DataSetName);
					schema.ReadXml(strPath, XmlReadMode.ReadSchema);
					foreach (string strTable in dlg.SelectedItems)
					{
						DataTable tbl = schema.Tables[strTable];
						// Each table is removed from the temporary schema before it is added,
						// since a DataTable can belong to only one DataSet.
						schema.Tables.Remove(strTable);
						project.Tables.Add(tbl);
						bModified = true;
					}
				}
			}
			if (bModified)
			{
				SaveData();
				LoadData();
			}

		}

	}
}
