using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;
using NETXP.Forms;
using Msg = NETXP.Library.Msg;
using Utility = Cylerio.ObleNix.Library.Utility;

namespace Cylerio.ObleNix.Converters
{
	/// <summary>
	/// The Directory Editor: the project's Directory table as a tree under "Target Machine"
	/// (TARGETDIR), each node named by its directory identifier, with the selected directory in a
	/// property grid. Tree images: 0 the target machine, 1 a folder, 2 a special folder (may be
	/// deleted, not renamed), 3 INSTALLDIR (neither; nor may a folder above it be deleted).
	/// The static helpers read and write Directory rows for every page with a folder tree.
	/// </summary>
	public class DirEditor : Dialog
	{
		#region Member controls and data members
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label ctlIntroLabel;
		private System.Windows.Forms.Panel ctlPanel;
		private System.Windows.Forms.TreeView ctlTreeView;
		private System.Windows.Forms.Splitter ctlSplitter;
		private System.Windows.Forms.PropertyGrid ctlPropertyGrid;
		private NETXP.Controls.XPButton ctlBtnNewFolder;
		private NETXP.Controls.XPButton ctlBtnSpecialFolder;
		private NETXP.Controls.XPButton ctlBtnDelete;
		private System.Windows.Forms.ContextMenu cmpSpecialFolders;

		/// <summary>
		/// Set once the editor has changed the Directory table.
		/// </summary>
		public bool modified = false;
		private string selectedDir = null;

		/// <summary>
		/// The text of the root node, which stands for TARGETDIR.
		/// </summary>
		private const string RootText = "Target Machine";
		#endregion

		/// <summary>
		/// Gets or sets the identifier of the selected directory; set it before showing the editor
		/// to open it there.
		/// </summary>
		public string SelectedDir
		{
			get { return selectedDir; }
			set { selectedDir = value; }
		}

		#region Constructor and destructor
		public DirEditor()
		{
			// Required for Windows Form Designer support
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
		#endregion

		#region Windows generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ctlIntroLabel = new System.Windows.Forms.Label();
			this.ctlPanel = new System.Windows.Forms.Panel();
			this.ctlTreeView = new System.Windows.Forms.TreeView();
			this.ctlSplitter = new System.Windows.Forms.Splitter();
			this.ctlPropertyGrid = new System.Windows.Forms.PropertyGrid();
			this.ctlBtnNewFolder = new NETXP.Controls.XPButton();
			this.ctlBtnSpecialFolder = new NETXP.Controls.XPButton();
			this.ctlBtnDelete = new NETXP.Controls.XPButton();
			this.cmpSpecialFolders = new System.Windows.Forms.ContextMenu();
			this.ctlPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// OKBtn
			// 
			this.OKBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OKBtn.Location = new System.Drawing.Point(456, 384);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.TabIndex = 5;
			this.OKBtn.Text = "&Close";
			// 
			// CancelBtn
			// 
			this.CancelBtn.Location = new System.Drawing.Point(360, 384);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.TabIndex = 6;
			this.CancelBtn.Visible = false;
			// 
			// ctlIntroLabel
			// 
			this.ctlIntroLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlIntroLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlIntroLabel.Name = "ctlIntroLabel";
			this.ctlIntroLabel.Size = new System.Drawing.Size(538, 32);
			this.ctlIntroLabel.TabIndex = 0;
			this.ctlIntroLabel.Text = "Below are the directories of this installation. Press F2 to rename the selected directory, Ins to create a new one, Del to delete it.";
			// 
			// ctlPanel
			// 
			this.ctlPanel.Controls.Add(this.ctlTreeView);
			this.ctlPanel.Controls.Add(this.ctlSplitter);
			this.ctlPanel.Controls.Add(this.ctlPropertyGrid);
			this.ctlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlPanel.Name = "ctlPanel";
			this.ctlPanel.TabIndex = 1;
			// 
			// ctlTreeView
			// 
			this.ctlTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTreeView.HideSelection = false;
			this.ctlTreeView.ImageList = CreateImageList();
			this.ctlTreeView.LabelEdit = true;
			this.ctlTreeView.Name = "ctlTreeView";
			this.ctlTreeView.TabIndex = 0;
			this.ctlTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ctlTreeView_AfterSelect);
			this.ctlTreeView.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.ctlTreeView_BeforeLabelEdit);
			this.ctlTreeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.ctlTreeView_AfterLabelEdit);
			this.ctlTreeView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlTreeView_KeyUp);
			// 
			// ctlSplitter
			// 
			this.ctlSplitter.Dock = System.Windows.Forms.DockStyle.Right;
			this.ctlSplitter.MinExtra = 160;
			this.ctlSplitter.Name = "ctlSplitter";
			this.ctlSplitter.TabStop = false;
			// 
			// ctlPropertyGrid
			// 
			this.ctlPropertyGrid.CommandsVisibleIfAvailable = true;
			this.ctlPropertyGrid.Dock = System.Windows.Forms.DockStyle.Right;
			this.ctlPropertyGrid.LineColor = System.Drawing.SystemColors.Control;
			this.ctlPropertyGrid.Name = "ctlPropertyGrid";
			this.ctlPropertyGrid.Size = new System.Drawing.Size(264, 300);
			this.ctlPropertyGrid.TabIndex = 2;
			this.ctlPropertyGrid.ToolbarVisible = false;
			this.ctlPropertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.ctlPropertyGrid_PropertyValueChanged);
			// 
			// ctlBtnNewFolder
			// 
			this.ctlBtnNewFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.ctlBtnNewFolder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnNewFolder.Location = new System.Drawing.Point(8, 384);
			this.ctlBtnNewFolder.Name = "ctlBtnNewFolder";
			this.ctlBtnNewFolder.Size = new System.Drawing.Size(104, 23);
			this.ctlBtnNewFolder.TabIndex = 2;
			this.ctlBtnNewFolder.Text = "&New Folder";
			this.ctlBtnNewFolder.Click += new System.EventHandler(this.ctlBtnNewFolder_Click);
			// 
			// ctlBtnSpecialFolder
			// 
			this.ctlBtnSpecialFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.ctlBtnSpecialFolder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnSpecialFolder.Location = new System.Drawing.Point(120, 384);
			this.ctlBtnSpecialFolder.Name = "ctlBtnSpecialFolder";
			this.ctlBtnSpecialFolder.Size = new System.Drawing.Size(128, 23);
			this.ctlBtnSpecialFolder.TabIndex = 3;
			this.ctlBtnSpecialFolder.Text = "Add &Special Folder";
			this.ctlBtnSpecialFolder.Click += new System.EventHandler(this.ctlBtnSpecialFolder_Click);
			// 
			// ctlBtnDelete
			// 
			this.ctlBtnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.ctlBtnDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnDelete.Location = new System.Drawing.Point(256, 384);
			this.ctlBtnDelete.Name = "ctlBtnDelete";
			this.ctlBtnDelete.Size = new System.Drawing.Size(88, 23);
			this.ctlBtnDelete.TabIndex = 4;
			this.ctlBtnDelete.Text = "&Delete";
			this.ctlBtnDelete.Click += new System.EventHandler(this.ctlBtnDelete_Click);
			// 
			// DirEditor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(554, 416);
			this.Controls.Add(this.ctlPanel);
			this.Controls.Add(this.ctlIntroLabel);
			this.Controls.Add(this.ctlBtnNewFolder);
			this.Controls.Add(this.ctlBtnSpecialFolder);
			this.Controls.Add(this.ctlBtnDelete);
			this.DockPadding.Bottom = 40;
			this.DockPadding.Left = 8;
			this.DockPadding.Right = 8;
			this.DockPadding.Top = 8;
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "DirEditor";
			this.Text = "Directory Editor";
			this.Load += new System.EventHandler(this.DirEditor_Load);
			this.Controls.SetChildIndex(this.ctlIntroLabel, 0);
			this.Controls.SetChildIndex(this.ctlPanel, 0);
			this.Controls.SetChildIndex(this.OKBtn, 0);
			this.Controls.SetChildIndex(this.CancelBtn, 0);
			this.ctlPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Static helpers
		/// <summary>
		/// The tree images: blank placeholders for the target machine, a folder, a special folder
		/// and INSTALLDIR.
		/// </summary>
		public static ImageList CreateImageList()
		{
			ImageList images = new ImageList();
			images.ImageSize = new Size(16, 16);
			for (int i = 0; i < 4; i++)
				images.Images.Add(new Bitmap(16, 16));
			return images;
		}

		/// <summary>
		/// Empties the tree down to its root node, "Target Machine" (TARGETDIR).
		/// </summary>
		public static void PrePopulate(TreeView tv)
		{
			tv.Nodes.Clear();
			tv.Nodes.Add(new TreeNode(RootText, 0, 0));
		}

		/// <summary>
		/// Adds below node, in identifier order, every directory whose parent is parentDir, and
		/// their subdirectories.
		/// </summary>
		public static void Populate(string parentDir, TreeNode node)
		{
			DataRow[] rows = Utility.CurrentProject.Tables["Directory"].Select("Directory_Parent='" + Quote(parentDir) + "'", "Directory");
			foreach (DataRow row in rows)
			{
				string dir = row["Directory"].ToString();
				if (dir.Equals(parentDir))
					continue;
				int image = ImageIndexOf(dir);
				TreeNode child = new TreeNode(dir, image, image);
				node.Nodes.Add(child);
				Populate(dir, child);
			}
		}

		/// <summary>
		/// The node of a directory, searched depth-first; TARGETDIR is the root node. Null when
		/// the tree lacks it.
		/// </summary>
		public static TreeNode FindNode(string dir, TreeNodeCollection nodes)
		{
			foreach (TreeNode node in nodes)
			{
				if (node.Text.Equals(dir) || (dir.Equals("TARGETDIR") && node.Text.Equals(RootText) && node.Parent == null))
					return node;
				TreeNode found = FindNode(dir, node.Nodes);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// Whether a folder below node is INSTALLDIR (image 3), which deleting node would remove.
		/// </summary>
		public static bool HasReadonlyChild(TreeNode node)
		{
			foreach (TreeNode child in node.Nodes)
			{
				if (child.ImageIndex == 3 || HasReadonlyChild(child))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Whether dir is parentDir or lies below it.
		/// </summary>
		public static bool IsChild(string dir, string parentDir)
		{
			string current = dir;
			int depth = 0;
			while (current != null && current.Length > 0 && depth < 256)
			{
				if (current.Equals(parentDir))
					return true;
				DataRow[] rows = Utility.CurrentProject.Tables["Directory"].Select("Directory='" + Quote(current) + "'");
				if (rows.Length <= 0)
					break;
				string parent = rows[0]["Directory_Parent"].ToString();
				if (parent.Equals(current))
					break;
				current = parent;
				depth++;
			}
			return false;
		}

		/// <summary>
		/// The directory's row as an ObjDir: identifier, parent and the names of its DefaultDir.
		/// </summary>
		public static ObjDir CreateDir(string dir)
		{
			DataRow row = Utility.CurrentProject.Tables["Directory"].Select("Directory='" + Quote(dir) + "'")[0];
			ObjDir od = new ObjDir();
			od.Identifier = dir;
			string parent = row["Directory_Parent"].ToString();
			od.Parent = parent.Length > 0 ? parent : null;
			string defaultDir = row["DefaultDir"].ToString();
			if (defaultDir.Length > 0)
				od.DefaultDirFromString(defaultDir);
			return od;
		}

		/// <summary>
		/// Writes od into the Directory row of dir, which must exist. A new identifier renames the
		/// directory and every reference to it; a parent at or below the directory is refused.
		/// The DefaultDir gets the short names of the target and source names ("short|long"),
		/// made distinct from those of the sibling folders.
		/// </summary>
		public static void SaveDir(string dir, ObjDir od)
		{
			DataTable table = Utility.CurrentProject.Tables["Directory"];
			DataRow row = table.Select("Directory='" + Quote(dir) + "'")[0];

			if (od.Parent != null && od.Parent.Length > 0 && IsChild(od.Parent, dir))
				throw new ApplicationException("The directory '" + dir + "' cannot be moved into itself or into one of its subdirectories.");

			if (!od.Identifier.Equals(dir))
			{
				if (table.Select("Directory='" + Quote(od.Identifier) + "'").Length > 0)
					throw new ApplicationException("The directory '" + od.Identifier + "' already exists.");
				Utility.UpdFKey(Utility.CurrentProject, "Directory", 1, dir, od.Identifier);
				row["Directory"] = od.Identifier;
			}

			ArrayList siblings = new ArrayList();
			foreach (DataRow sibling in table.Select("Directory_Parent='" + Quote(od.Parent) + "'"))
			{
				if (sibling != row)
				{
					string name = sibling["DefaultDir"].ToString();
					if (name.IndexOf(":") >= 0)
						name = name.Substring(0, name.IndexOf(":"));
					if (!name.Equals("."))
						siblings.Add(name);
				}
			}
			string[] otherNames = (string[])siblings.ToArray(typeof(string));
			od.ShortTargetName = ShortName(od.TargetName, otherNames);
			od.ShortSourceName = ShortName(od.SourceName, otherNames);

			row["Directory_Parent"] = od.Parent == null ? (object)DBNull.Value : od.Parent;
			row["DefaultDir"] = od.DefaultDirToString();
		}

		/// <summary>
		/// Deletes the directories below dir, and what refers to them, from the project.
		/// </summary>
		public static void RemoveRowChildren(string dir)
		{
			DataTable table = Utility.CurrentProject.Tables["Directory"];
			foreach (DataRow row in table.Select("Directory_Parent='" + Quote(dir) + "'"))
			{
				string child = row["Directory"].ToString();
				if (child.Equals(dir))
					continue;
				RemoveRowChildren(child);
				table.Rows.Remove(row);
				Utility.DelFKey(Utility.CurrentProject, "Directory", child);
			}
		}

		/// <summary>
		/// The 8.3 name to write before a long name, or null when the name is one already.
		/// </summary>
		private static string ShortName(string name, string[] otherNames)
		{
			if (name == null || name.Length <= 0 || name.Equals("."))
				return null;
			string formatted = Utility.FormatFilenameNoPath(name, otherNames);
			int bar = formatted.IndexOf("|");
			return bar > 0 ? formatted.Substring(0, bar) : null;
		}

		private static int ImageIndexOf(string dir)
		{
			if (dir.Equals("INSTALLDIR"))
				return 3;
			if (Utility.SpecialFolders.Contains(dir))
				return 2;
			return 1;
		}

		/// <summary>
		/// A value for a quoted DataTable filter literal.
		/// </summary>
		private static string Quote(string value)
		{
			return ("" + value).Replace("'", "''");
		}
		#endregion

		#region Events
		private void DirEditor_Load(object sender, System.EventArgs e)
		{
			cmpSpecialFolders.MenuItems.Clear();
			foreach (string specdir in Utility.SpecialFolders)
				cmpSpecialFolders.MenuItems.Add(specdir, new EventHandler(addSpecialFolder));
			LoadData();
		}

		/// <summary>
		/// Rebuilds the tree and selects SelectedDir, or the target machine when it is gone.
		/// </summary>
		private void LoadData()
		{
			ctlPropertyGrid.SelectedObject = null;
			ctlTreeView.BeginUpdate();
			PrePopulate(ctlTreeView);
			Populate("TARGETDIR", ctlTreeView.Nodes[0]);
			ctlTreeView.ExpandAll();
			ctlTreeView.EndUpdate();
			TreeNode node = null;
			if (selectedDir != null && selectedDir.Length > 0)
				node = FindNode(selectedDir, ctlTreeView.Nodes);
			if (node == null)
				node = ctlTreeView.Nodes[0];
			ctlTreeView.SelectedNode = node;
			node.EnsureVisible();
			UpdateButtons();
		}

		private void UpdateButtons()
		{
			TreeNode node = ctlTreeView.SelectedNode;
			ctlBtnNewFolder.Enabled = node != null;
			ctlBtnSpecialFolder.Enabled = node != null;
			ctlBtnDelete.Enabled = node != null && node.Parent != null && node.ImageIndex != 3 && !HasReadonlyChild(node);
		}

		private void ctlTreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if (e.Node == null)
				return;
			if (e.Node.Parent == null)
			{
				selectedDir = "TARGETDIR";
				ctlPropertyGrid.SelectedObject = null;
			}
			else
			{
				selectedDir = e.Node.Text;
				ctlPropertyGrid.SelectedObject = CreateDir(selectedDir);
			}
			UpdateButtons();
		}

		private void ctlTreeView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.Modifiers == Keys.None && e.KeyCode == Keys.Delete)
				ctlBtnDelete_Click(sender, e);
			if (e.Modifiers == Keys.None && e.KeyCode == Keys.Insert)
				ctlBtnNewFolder_Click(sender, e);
			if (e.Modifiers == Keys.None && e.KeyCode == Keys.F2 && ctlTreeView.SelectedNode != null)
				ctlTreeView.SelectedNode.BeginEdit();
		}

		/// <summary>
		/// Only plain folders (image 1) are renamed.
		/// </summary>
		private void ctlTreeView_BeforeLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			if (e.Node.ImageIndex != 1)
				e.CancelEdit = true;
		}

		/// <summary>
		/// The new label becomes the directory identifier.
		/// </summary>
		private void ctlTreeView_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			if (e.Label == null || e.Label.Length <= 0 || e.Node.ImageIndex != 1)
			{
				e.CancelEdit = true;
				return;
			}
			try
			{
				ObjDir od = CreateDir(e.Node.Text);
				od.Identifier = e.Label;
				SaveDir(e.Node.Text, od);
				selectedDir = od.Identifier;
				modified = true;
			}
			catch (Exception ex)
			{
				e.CancelEdit = true;
				Msg.Notify(this, Application.ProductName, ex.Message);
				return;
			}
			e.Node.Text = e.Label;
			ctlPropertyGrid.SelectedObject = CreateDir(selectedDir);
		}

		/// <summary>
		/// Saves the edited directory; a new parent moves it in the tree.
		/// </summary>
		private void ctlPropertyGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			ObjDir od = ctlPropertyGrid.SelectedObject as ObjDir;
			if (od == null)
				return;
			try
			{
				SaveDir(selectedDir, od);
				modified = true;
			}
			catch (Exception ex)
			{
				Msg.Notify(this, Application.ProductName, ex.Message);
			}
			if (e.ChangedItem != null && e.ChangedItem.PropertyDescriptor != null && e.ChangedItem.PropertyDescriptor.Name.Equals("Parent"))
				LoadData();
			else
				ctlPropertyGrid.SelectedObject = CreateDir(selectedDir);
		}

		private void ctlBtnNewFolder_Click(object sender, System.EventArgs e)
		{
			if (!ctlBtnNewFolder.Enabled)
				return;
			DataTable table = Utility.CurrentProject.Tables["Directory"];
			int iDirName = 1;
			while (table.Select("Directory='NewDirectory" + iDirName + "'").Length > 0)
				iDirName++;

			ObjDir od = new ObjDir();
			od.Identifier = "NewDirectory" + iDirName;
			od.Parent = selectedDir;
			od.TargetName = "New Folder " + iDirName;
			od.SourceName = od.TargetName;
			try
			{
				table.Rows.Add(new object[] {od.Identifier, od.Parent, "."});
				SaveDir(od.Identifier, od);
				selectedDir = od.Identifier;
				modified = true;
			}
			catch (Exception ex)
			{
				Msg.Notify(this, Application.ProductName, ex.Message);
			}
			LoadData();
		}

		private void ctlBtnSpecialFolder_Click(object sender, System.EventArgs e)
		{
			if (ctlBtnSpecialFolder.Enabled)
				cmpSpecialFolders.Show(ctlBtnSpecialFolder, new Point(0, ctlBtnSpecialFolder.Height));
		}

		/// <summary>
		/// Adds the special folder named by the menu item below the selected directory; each
		/// special folder exists once.
		/// </summary>
		private void addSpecialFolder(object sender, EventArgs e)
		{
			string specdir = ((MenuItem)sender).Text;
			DataTable table = Utility.CurrentProject.Tables["Directory"];
			if (table.Select("Directory='" + Quote(specdir) + "'").Length > 0)
			{
				Msg.Notify(this, Application.ProductName, "The directory already exists.");
				return;
			}
			ObjDir od = new ObjDir();
			od.Identifier = specdir;
			od.Parent = selectedDir;
			od.SourceName = Utility.GetSpecialDirName(specdir);
			od.TargetName = null;
			try
			{
				table.Rows.Add(new object[] {od.Identifier, od.Parent, "."});
				SaveDir(od.Identifier, od);
				selectedDir = od.Identifier;
				modified = true;
			}
			catch (Exception ex)
			{
				Msg.Notify(this, Application.ProductName, ex.Message);
			}
			LoadData();
		}

		/// <summary>
		/// Deletes the selected directory with its subdirectories and the components in them.
		/// </summary>
		private void ctlBtnDelete_Click(object sender, System.EventArgs e)
		{
			if (!ctlBtnDelete.Enabled || selectedDir == null || selectedDir.Equals("TARGETDIR"))
				return;
			if (!Msg.AskIsYes(this, Application.ProductName, "Are you sure you want to delete the selected directory and all its children and components?"))
				return;
			ObjDir od = CreateDir(selectedDir);
			DataTable table = Utility.CurrentProject.Tables["Directory"];
			table.Rows.Remove(table.Select("Directory='" + Quote(od.Identifier) + "'")[0]);
			RemoveRowChildren(od.Identifier);
			Utility.DelFKey(Utility.CurrentProject, "Directory", od.Identifier);
			selectedDir = od.Parent;
			modified = true;
			LoadData();
		}
		#endregion
	}
}
