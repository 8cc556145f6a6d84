/*
 * A user control that edits the per-language strings held in the project's "ASString" table. The
 * tree shows one node per distinct Language code, the list shows that language's string rows, and
 * the main form's property grid edits the selected row. The host must call AssignMainForm and
 * AssignProject before Attach, because Attach uses mainForm and LoadData reads project. Changes go
 * through SaveData, which only notifies the main form, and most of them then rebuild the view with
 * LoadData. The selected language and row are kept in fields so that a rebuild can reselect them.
 */
using System;
using System.IO;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Globalization;
using System.Security;
using System.Xml;
using NETXP.Library;
using Utility = Cylerio.ObleNix.Library.Utility;
using StringCollection = System.Collections.Specialized.StringCollection;
using NETXP.Forms;
using NETXP.Controls.Bars;
using NETXP.Controls.Docking;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;

namespace Cylerio.ObleNix.UI
{
	public class CCProdLoc : System.Windows.Forms.UserControl, ICenterControl
	{
		private System.Windows.Forms.Panel ctlMainPanel;
		private System.Windows.Forms.TreeView ctlTreeView;
		private System.Windows.Forms.Label ctlLabelMain;
		private System.Windows.Forms.Splitter ctlSplitter;
		private System.Windows.Forms.ImageList cmpImgListTV;
		private System.Windows.Forms.SaveFileDialog cmpDlgExport;
		private System.Windows.Forms.OpenFileDialog cmpDlgImport;
		private System.Windows.Forms.Panel ctlTreePanel;

		public CCProdLoc()
		{
			// This call is required by the Windows.Forms Designer.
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCProdLoc));
			this.ctlMainPanel = new System.Windows.Forms.Panel();
			this.ctlListView = new System.Windows.Forms.ListView();
			this.cmpColStrID = new System.Windows.Forms.ColumnHeader();
			this.cmpColData = new System.Windows.Forms.ColumnHeader();
			this.cmpImgListLV = new System.Windows.Forms.ImageList(this.components);
			this.ctlSplitter = new System.Windows.Forms.Splitter();
			this.ctlTreePanel = new System.Windows.Forms.Panel();
			this.ctlTreeView = new System.Windows.Forms.TreeView();
			this.cmpImgListTV = new System.Windows.Forms.ImageList(this.components);
			this.ctlLabelMain = new System.Windows.Forms.Label();
			this.cmpTreeContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpCMAddlanguage = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSepA = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMImport = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMExport = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSepB = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMSetdefault = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMDelete = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpImgListLVNA = new System.Windows.Forms.ImageList(this.components);
			this.cmpImgListTVNA = new System.Windows.Forms.ImageList(this.components);
			this.cmpDlgExport = new System.Windows.Forms.SaveFileDialog();
			this.cmpDlgImport = new System.Windows.Forms.OpenFileDialog();
			this.ctlMainPanel.SuspendLayout();
			this.ctlTreePanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlMainPanel
			// 
			this.ctlMainPanel.Controls.Add(this.ctlListView);
			this.ctlMainPanel.Controls.Add(this.ctlSplitter);
			this.ctlMainPanel.Controls.Add(this.ctlTreePanel);
			this.ctlMainPanel.Controls.Add(this.ctlLabelMain);
			this.ctlMainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlMainPanel.Location = new System.Drawing.Point(0, 0);
			this.ctlMainPanel.Name = "ctlMainPanel";
			this.ctlMainPanel.Size = new System.Drawing.Size(480, 376);
			this.ctlMainPanel.TabIndex = 1;
			// 
			// ctlListView
			// 
			this.ctlListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						   this.cmpColStrID,
																						   this.cmpColData});
			this.ctlListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlListView.FullRowSelect = true;
			this.ctlListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.ctlListView.HideSelection = false;
			this.ctlListView.LargeImageList = this.cmpImgListLV;
			this.ctlListView.Location = new System.Drawing.Point(171, 64);
			this.ctlListView.MultiSelect = false;
			this.ctlListView.Name = "ctlListView";
			this.ctlListView.Size = new System.Drawing.Size(309, 312);
			this.ctlListView.SmallImageList = this.cmpImgListLV;
			this.ctlListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.ctlListView.TabIndex = 6;
			this.ctlListView.View = System.Windows.Forms.View.Details;
			this.ctlListView.SelectedIndexChanged += new System.EventHandler(this.ctlListView_SelectedIndexChanged);
			// 
			// cmpColStrID
			// 
			this.cmpColStrID.Text = "String ID";
			this.cmpColStrID.Width = 120;
			// 
			// cmpColData
			// 
			this.cmpColData.Text = "Data";
			this.cmpColData.Width = 160;
			// 
			// cmpImgListLV
			// 
			this.cmpImgListLV.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.cmpImgListLV.ImageSize = new System.Drawing.Size(16, 16);
			this.cmpImgListLV.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImgListLV.ImageStream")));
			this.cmpImgListLV.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ctlSplitter
			// 
			this.ctlSplitter.Location = new System.Drawing.Point(168, 64);
			this.ctlSplitter.MinExtra = 128;
			this.ctlSplitter.MinSize = 128;
			this.ctlSplitter.Name = "ctlSplitter";
			this.ctlSplitter.Size = new System.Drawing.Size(3, 312);
			this.ctlSplitter.TabIndex = 3;
			this.ctlSplitter.TabStop = false;
			// 
			// ctlTreePanel
			// 
			this.ctlTreePanel.Controls.Add(this.ctlTreeView);
			this.ctlTreePanel.Dock = System.Windows.Forms.DockStyle.Left;
			this.ctlTreePanel.Location = new System.Drawing.Point(0, 64);
			this.ctlTreePanel.Name = "ctlTreePanel";
			this.ctlTreePanel.Size = new System.Drawing.Size(168, 312);
			this.ctlTreePanel.TabIndex = 5;
			// 
			// ctlTreeView
			// 
			this.ctlTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTreeView.HideSelection = false;
			this.ctlTreeView.ImageList = this.cmpImgListTV;
			this.ctlTreeView.Location = new System.Drawing.Point(0, 0);
			this.ctlTreeView.Name = "ctlTreeView";
			this.ctlTreeView.Size = new System.Drawing.Size(168, 312);
			this.ctlTreeView.TabIndex = 0;
			this.ctlTreeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlTreeView_MouseUp);
			this.ctlTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ctlTreeView_AfterSelect);
			this.ctlTreeView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlTreeView_KeyUp);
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
			this.ctlLabelMain.Text = "Below is a list of all the languages that your installation will support. Select" +
				" a language from the tree to view and edit the strings defined for that language" +
				". To add a new language, right-click the tree and choose Add Language.";
			this.ctlLabelMain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLabelMain.Visible = false;
			// 
			// cmpTreeContextMenu
			// 
			this.cmpTreeContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																								this.cmpCMAddlanguage,
																								this.cmpCMSepA,
																								this.cmpCMImport,
																								this.cmpCMExport,
																								this.cmpCMSepB,
																								this.cmpCMSetdefault,
																								this.cmpCMDelete});
			// 
			// cmpCMAddlanguage
			// 
			this.cmpCMAddlanguage.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMAddlanguage.Image")));
			this.cmpCMAddlanguage.Text = "Add &Language";
			this.cmpCMAddlanguage.Click += new System.EventHandler(this.cmpCMAddlanguage_Click);
			// 
			// cmpCMImport
			// 
			this.cmpCMImport.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMImport.Image")));
			this.cmpCMImport.Text = "&Import Language...";
			this.cmpCMImport.Click += new System.EventHandler(this.cmpCMImport_Click);
			// 
			// cmpCMExport
			// 
			this.cmpCMExport.Enabled = false;
			this.cmpCMExport.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMExport.Image")));
			this.cmpCMExport.Text = "&Export Language...";
			this.cmpCMExport.Click += new System.EventHandler(this.cmpCMExport_Click);
			// 
			// cmpCMSetdefault
			// 
			this.cmpCMSetdefault.Enabled = false;
			this.cmpCMSetdefault.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMSetdefault.Image")));
			this.cmpCMSetdefault.Text = "Set &Default";
			this.cmpCMSetdefault.Click += new System.EventHandler(this.cmpCMSetdefault_Click);
			// 
			// cmpCMDelete
			// 
			this.cmpCMDelete.Enabled = false;
			this.cmpCMDelete.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDelete.Image")));
			this.cmpCMDelete.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.cmpCMDelete.Text = "&Delete";
			this.cmpCMDelete.Click += new System.EventHandler(this.cmpCMDelete_Click);
			// 
			// cmpImgListLVNA
			// 
			this.cmpImgListLVNA.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.cmpImgListLVNA.ImageSize = new System.Drawing.Size(16, 16);
			this.cmpImgListLVNA.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImgListLVNA.ImageStream")));
			this.cmpImgListLVNA.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// cmpImgListTVNA
			// 
			this.cmpImgListTVNA.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.cmpImgListTVNA.ImageSize = new System.Drawing.Size(16, 16);
			this.cmpImgListTVNA.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImgListTVNA.ImageStream")));
			this.cmpImgListTVNA.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// cmpDlgExport
			// 
			this.cmpDlgExport.DefaultExt = "xml";
			this.cmpDlgExport.Filter = "XML Data Sets|*.xml";
			this.cmpDlgExport.RestoreDirectory = true;
			this.cmpDlgExport.Title = "Export Language";
			// 
			// cmpDlgImport
			// 
			this.cmpDlgImport.DefaultExt = "xml";
			this.cmpDlgImport.Filter = "XML Data Sets|*.xml";
			this.cmpDlgImport.RestoreDirectory = true;
			this.cmpDlgImport.Title = "Import Language";
			// 
			// CCProdLoc
			// 
			this.Controls.Add(this.ctlMainPanel);
			this.Name = "CCProdLoc";
			this.Size = new System.Drawing.Size(480, 376);
			this.ctlMainPanel.ResumeLayout(false);
			this.ctlTreePanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private IMainForm						mainForm;
		private System.ComponentModel.IContainer components;
		private NETXP.Controls.Bars.CommandContextMenu cmpTreeContextMenu;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMDelete;
		private System.Windows.Forms.PropertyGrid ctlPropertyGrid;
		private DataSet							project;
		/// <summary>
		/// Holds the Tag of the selected tree node, a language code as a string. LoadData matches
		/// it to reselect the same language after a rebuild, and the delete, export, default and
		/// rename paths parse it.
		/// </summary>
		private object							linguaSelecta;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMAddlanguage;
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSepA;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMSetdefault;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMExport;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMImport;
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSepB;
		private System.Windows.Forms.ListView ctlListView;
		private System.Windows.Forms.ColumnHeader cmpColStrID;
		private System.Windows.Forms.ColumnHeader cmpColData;
		private System.Windows.Forms.ImageList cmpImgListLV;
		private System.Windows.Forms.ImageList cmpImgListLVNA;
		private System.Windows.Forms.ImageList cmpImgListTVNA;
		/// <summary>
		/// Holds the DataRow behind the selected list item. PopulateListView reselects by reference
		/// against it, and value edits are written into it.
		/// </summary>
		private object							selRow;

		public void AssignMainForm(IMainForm m)
		{
			mainForm = m;
		}
		
		public void AssignProject(DataSet prj)
		{
			project = prj;
		}

		public void Attach()
		{
			Utility.AddPropertiesItem(cmpTreeContextMenu, mainForm);
			Utility.AttachEditMenu(mainForm, cmpTreeContextMenu);
			// The grid belongs to the main form and the handler is added here and removed in
			// Detach, so Attach and Detach must stay paired or each edit would be handled more
			// than once.
			ctlPropertyGrid = mainForm.PropertyGrid;
			ctlPropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
			LoadData();
		}

		public void Detach()
		{
			Utility.DelPropertiesItem(cmpTreeContextMenu);
			Utility.DetachEditMenus(mainForm);
			// Removing a newly built delegate works because delegates compare equal when their
			// target and method match.
			ctlPropertyGrid.PropertyValueChanged -= new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
		}

		/// <summary>
		/// Rebinds the menus and the grid handler, then reloads everything from the project.
		/// </summary>
		public void RefreshContents()
		{
			Detach();
			Attach();
		}

		/// <summary>
		/// Loads string data.
		/// </summary>
		private void LoadData()
		{
			// Without the "ASString" table the whole control is disabled and no tree is built.
			if (!project.Tables.Contains("ASString"))
			{
				Msg.Notify(this, Application.ProductName, 
					"You cannot localize this installation because it is not an ObleNix project. " +
					"To convert an MSI database to an ObleNix project, use the MSI Import Wizard.");
				Enabled = false;
				return;
			}

			// Swaps in the NA image lists when visual themes are off.
			if (!UXTheme.IsThemed)
			{
				ctlListView.SmallImageList = cmpImgListLVNA;
				ctlListView.LargeImageList = cmpImgListLVNA;
				ctlTreeView.ImageList = cmpImgListTVNA;
			}

			// Clears the view and disables the language-specific menu items, which stay disabled
			// until a node is selected.
			ctlTreeView.SelectedNode = null;
			ctlTreeView.Nodes.Clear();
			ctlListView.Items.Clear();
			cmpCMDelete.Enabled = false;
			cmpCMExport.Enabled = false;
			cmpCMSetdefault.Enabled = false;

			// Every string row carries its own Language, so codes are deduplicated. For example,
			// rows for 1033, 1033 and 1031 yield two nodes.
			StringCollection lcidsShown = new StringCollection();
			
			foreach(DataRow item in project.Tables["ASString"].Rows)
			{
				if (!lcidsShown.Contains(item["Language"].ToString()))
				{
					lcidsShown.Add(item["Language"].ToString());
					int lcid = int.Parse(item["Language"].ToString());
					string culturename = new CultureInfo(lcid).DisplayName + " [" + lcid.ToString() + "]";
					// Image index 1 marks the default language; AfterSelect reads it to decide
					// whether Set Default is offered.
					TreeNode t = new TreeNode(culturename, Utility.GetDefaultLCID() == lcid ? 1 : 0,
						Utility.GetDefaultLCID() == lcid ? 1 : 0);
					t.Tag = lcid.ToString();
					ctlTreeView.Nodes.Add(t);
					if (linguaSelecta != null && lcid.ToString().Equals(linguaSelecta.ToString()))
					{
						ctlTreeView.SelectedNode = t;
					}
				}
			}

			// If no node matched linguaSelecta, SelectedNode is null and EnsureVisible throws; the
			// empty catch then skips the list refresh. The explicit AfterSelect call fills the
			// list for the reselected language.
			try
			{
				ctlTreeView.SelectedNode.EnsureVisible();
				ctlTreeView_AfterSelect(ctlTreeView, new TreeViewEventArgs(ctlTreeView.SelectedNode));
			}
			catch (System.Exception) {}
		}

		/// <summary>
		/// Does not write anything itself; it only tells the main form that the project changed.
		/// </summary>
		private void SaveData()
		{
			mainForm.ProjectChanged();
		}

		private void ctlTreeView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// && binds tighter than ||, so either Shift+F10 or the Apps key opens the menu at the
			// tree's top-left corner.
			if (e.Shift && e.KeyCode.Equals(Keys.F10) || e.KeyCode.Equals(Keys.Apps))
			{
				cmpTreeContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpTreeContextMenu.Show(sender as Control, new Point(0, 0));
			}
		}

		private void ctlTreeView_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				// A right-click first selects the node under the cursor, which may be null over
				// empty space. AfterSelect runs only when the selection actually changed.
				TreeNode p = ctlTreeView.SelectedNode;
				ctlTreeView.SelectedNode = ctlTreeView.GetNodeAt(e.X, e.Y);
				if (p != ctlTreeView.SelectedNode )
				{
					ctlTreeView_AfterSelect(ctlTreeView, new TreeViewEventArgs(ctlTreeView.SelectedNode));
				}
				cmpTreeContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpTreeContextMenu.Show(sender as Control, new Point(e.X, e.Y));
			}
		}

		private void PopulateListView()
		{
			ctlListView.SuspendLayout();
			ctlListView.BeginUpdate();
			ctlListView.Items.Clear();
			// The filter compares Language to the tag's integer value. The tag comes from a node
			// built in LoadData.
			int lcid = int.Parse(ctlTreeView.SelectedNode.Tag.ToString());
			foreach(DataRow item in project.Tables["ASString"].Select("Language=" + lcid))
			{
				string data = null;
				// If reading Value fails, data stays null.
				try { data = item["Value"].ToString(); }
				catch (System.Exception) { }
				ListViewItem i = new ListViewItem(new string[] { item["ASString"].ToString(), data }, 0);
				i.Tag = item;
				ctlListView.Items.Add(i);
				if (i.Tag == selRow)
				{
					i.Selected = true;
				}
			}
			// Throws when no item matched selRow; the catch leaves the list unscrolled.
			try {ctlListView.SelectedItems[0].EnsureVisible();}
			catch (System.Exception) {}
			ctlListView.EndUpdate();
			ctlListView.ResumeLayout(false);
		}

		private void ctlTreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// All three items are disabled first, then re-enabled only for a real selection. Set
			// Default is skipped when the node is already the default (image 1).
			cmpCMDelete.Enabled = false;
			cmpCMExport.Enabled = false;
			cmpCMSetdefault.Enabled = false;

			if (ctlTreeView.SelectedNode != null)
			{
				cmpCMDelete.Enabled = true;
				cmpCMExport.Enabled = true;
				if (ctlTreeView.SelectedNode.ImageIndex != 1)
				{
					cmpCMSetdefault.Enabled = true;
				}
				linguaSelecta = ctlTreeView.SelectedNode.Tag;
				PopulateListView();
			}
			else
			{
				linguaSelecta = null;
			}
		}

		private void cmpCMDelete_Click(object sender, System.EventArgs e)
		{
			// Acts only while the item is enabled, which means a language is selected.
			if (cmpCMDelete.Enabled)
			{
				int l = int.Parse(linguaSelecta.ToString());
				// The default language cannot be deleted; another one must be made default first.
				if (l == Utility.GetDefaultLCID())
				{
					Msg.Notify(this, Application.ProductName, "You cannot delete the default language. Set another language" +
						" as default and then try again.");
					return;
				}
				if (Msg.AskIsYes(this, Application.ProductName, "Are you sure you wish to delete the selected language" +
					" and all its strings?"))
				{
					// Delete only marks the rows; AcceptChanges then removes them from the table
					// entirely.
					foreach (DataRow item in project.Tables["ASString"].Select("Language='" + l.ToString() + "'"))
					{
						item.Delete();
					}
					project.Tables["ASString"].AcceptChanges();
					SaveData();
					LoadData();
				}
			}
		}

		private void ctlPropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// Edits to ID rename the string for the selected language through Utility.RenString,
			// and the list row is updated only when that returns true. Sort is called because the
			// list is ordered by ID.
			if (e.ChangedItem.Label.Equals("ID"))
			{
				if (e.OldValue == e.ChangedItem.Value) return;
				if (Utility.RenString(e.OldValue.ToString(), e.ChangedItem.Value.ToString(), 
					int.Parse(linguaSelecta.ToString())))
				{
					SaveData();
					ctlListView.SelectedItems[0].Text = e.ChangedItem.Value.ToString();
					ctlListView.Sort();
					ctlListView.SelectedItems[0].EnsureVisible();
				}
				return;
			}

			// Any other property edit copies the grid object's Value into the selected row's Value
			// column.
			ObjString o = (ObjString)ctlPropertyGrid.SelectedObject;
			DataRow row = (DataRow)selRow;
			row["Value"] = o.Value;
			SaveData();
			ctlListView.SelectedItems[0].SubItems[1].Text = o.Value;
		}

		private void PopulateGrid(DataRow r)
		{
			// The grid edits a detached ObjString copy; changes reach the row only through the
			// PropertyValueChanged handler.
			ObjString o = new ObjString();
			o.ID = r["ASString"].ToString();
			try { o.Value = r["Value"].ToString(); }
			catch (System.Exception) { }
			ctlPropertyGrid.SelectedObject = o;
		}

		private void ctlListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// With no selection, both selRow and the grid are cleared.
			if (ctlListView.SelectedItems != null && ctlListView.SelectedItems.Count > 0)
			{
				selRow = ctlListView.SelectedItems[0].Tag;
				PopulateGrid(selRow as DataRow);
			}
			else
			{
				selRow = null;
				ctlPropertyGrid.SelectedObject = null;
			}
		}

		private void cmpCMAddlanguage_Click(object sender, System.EventArgs e)
		{
			AddLang dlg = new AddLang();
			// The dialog result counts only when it is OK and carries a positive language code.
			if (dlg.ShowDialog(this) == DialogResult.OK && dlg.SelectedLCID > 0)
			{
				int lcid = dlg.SelectedLCID;
				if (dlg.IsLangPack)
				{
					DataSet langpack = project.Clone();
					// The pack path uses the language code and the data set name with "Data"
					// replaced. For example, DataSetName "ProjData" reads
					// Installer\Language\<lcid>\ProjStrings.xml. With MissingSchemaAction.Error,
					// the merge throws if the pack has tables or columns the project lacks.
					langpack.ReadXml(Application.StartupPath + "\\Installer\\Language\\" + 
						lcid.ToString() + "\\" + project.DataSetName.Replace("Data", "Strings.xml"), 
						XmlReadMode.IgnoreSchema);
					project.Merge(langpack, true, MissingSchemaAction.Error);
				}
				// Copies each default-language string that the new language lacks, with its value,
				// so every language ends up with the same IDs. Single quotes are doubled to escape
				// the filter literal, so it's becomes it''s. The new row's values are positional:
				// ID, language, value.
				foreach(DataRow r in project.Tables["ASString"].Select("Language='" + Utility.GetDefaultLCID() + "'"))
				{
					if (project.Tables["ASString"].Select("Language='" + lcid.ToString() + "' AND ASString='" + 
						r["ASString"].ToString().Replace("'", "''") + "'").Length <= 0)
					{
						project.Tables["ASString"].Rows.Add(new object[]{r["ASString"].ToString(), lcid, 
																			r["Value"].ToString()});
					}
				}
				SaveData();
				LoadData();
			}
		}

		private void cmpCMImport_Click(object sender, System.EventArgs e)
		{
			if (cmpDlgImport.ShowDialog(this) == DialogResult.OK)
			{
				// The clone has the project's schema and no rows. DTD processing is prohibited and
				// no resolver is set, so the file cannot pull in external content. The merge
				// throws on any schema the project lacks.
				DataSet l = project.Clone();
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.DtdProcessing = DtdProcessing.Prohibit;
				settings.XmlResolver = null;
				using (XmlReader reader = XmlReader.Create(cmpDlgImport.FileName, settings))
				{
					l.ReadXml(reader, XmlReadMode.IgnoreSchema);
				}
				project.Merge(l, true, MissingSchemaAction.Error);
				SaveData();
				LoadData();
			}
		}

		private void cmpCMExport_Click(object sender, System.EventArgs e)
		{
			if (cmpDlgExport.ShowDialog(this) == DialogResult.OK)
			{
				// Clone copies only the table's columns; rows are copied through ItemArray.
				// IgnoreSchema writes data only, which matches the IgnoreSchema read on import.
				DataTable t = project.Tables["ASString"].Clone();
				foreach(DataRow item in project.Tables["ASString"].Select("Language='" + 
					linguaSelecta.ToString() + "'"))
				{
					t.Rows.Add(item.ItemArray);
				}
				DataSet ds = new DataSet();
				ds.Tables.Add(t);
				ds.WriteXml(cmpDlgExport.FileName, XmlWriteMode.IgnoreSchema);
				ds.Dispose();
			}
		}

		private void cmpCMSetdefault_Click(object sender, System.EventArgs e)
		{
			// The view reloads afterward so that the tree icons and the Set Default state reflect
			// the new default.
			Utility.SetDefaultLCID(int.Parse(linguaSelecta.ToString()));
			SaveData();
			LoadData();
		}
	}
}
