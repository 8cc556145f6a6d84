using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Web;
using System.Web.Services;
using System.Windows.Forms;
using System.Xml.Serialization;
using NETXP.Controls;
using NETXP.Library;
using Cylerio.ObleNix.Plugins;
using System.Runtime.InteropServices;

namespace Cylerio.ObleNix.Main
{
	/// <summary>
	/// Dialog configuring plugins.  Optionally high level UIs can display this dialog to allow
	/// the user to configure and uninstall plugins.
	/// </summary>
	internal class ConfigPlugins : System.Windows.Forms.Form
	{
		/// <summary>
		/// MINMAXINFO data object exchanged with the OS on WM_GETMINMAXINFO to enforce the minimum and maximum track sizes
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct MINMAXINFO
		{
			/// <summary>
			/// Field order and sequential layout must match the native MINMAXINFO exactly, because
			/// the whole block is marshalled to and from the message's LParam pointer.
			/// </summary>
			public POINTAPI ptReserved;
			public POINTAPI ptMaxSize;
			public POINTAPI ptMaxPosition;
			public POINTAPI ptMinTrackSize;
			public POINTAPI ptMaxTrackSize;
		}

		/// <summary>
		/// POINTAPI structure; holds two variables that define a two-dimensional point
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct POINTAPI
		{
			public int x;
			public int y;
		}

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The plugin info that is selected and displayed in the property view
		/// </summary>
		private Cylerio.ObleNix.Plugins.PluginInfo plugin;
		/// <summary>
		/// The previously selected plugin, to be saved backed for when the user opts to save his changes
		/// </summary>
		private string prevNodeTag;

		/// <summary>
		/// Displays the selected plugin data in a neat grid
		/// </summary>
		private System.Windows.Forms.PropertyGrid ctlPropertyGrid;
		/// <summary>
		/// Lists the plugin names in a tree view 
		/// </summary>
		private System.Windows.Forms.TreeView ctlTreeView;
		/// <summary>
		/// The bottom panel containing all the buttons
		/// </summary>
		private System.Windows.Forms.Panel ctlBottomPanel;
		/// <summary>
		/// An XP styled button that renames the selected plugin
		/// </summary>
		private NETXP.Controls.XPButton ctlBtnRename;
		/// <summary>
		/// An XP styled button that uninstalls a plugin
		/// </summary>
		private NETXP.Controls.XPButton ctlBtnUninst;
		/// <summary>
		/// An XP styled button that closes the dialog without saving
		/// </summary>
		private NETXP.Controls.XPButton ctlBtnCancel;
		/// <summary>
		/// An XP styled button that saves the changes and closes the dialog
		/// </summary>
		private NETXP.Controls.XPButton ctlBtnOK;
		/// <summary>
		/// Label that describes what this dialog is all about
		/// </summary>
		private System.Windows.Forms.Label ctlLabelTop;
		/// <summary>
		/// Empty label used as padding along the left edge of the form
		/// </summary>
		private System.Windows.Forms.Label ctlSepLeft;
		/// <summary>
		/// Empty label used as padding along the right edge of the form
		/// </summary>
		private System.Windows.Forms.Label ctlSepRight;
		/// <summary>
		/// Empty label used as padding along the top edge of the form
		/// </summary>
		private System.Windows.Forms.Label ctlSepTop;
		/// <summary>
		/// Image list of icons for the tree view
		/// </summary>
		private System.Windows.Forms.ImageList cmpImgListTV;
		/// <summary>
		/// Splitter new control to allow the client area to be sized dynamically
		/// </summary>
		private System.Windows.Forms.Splitter ctlSplitter;
		/// <summary>
		/// Plugin manager instance that contains all the plugins loaded for this session
		/// </summary>
		internal Cylerio.ObleNix.Plugins.PluginManager plgm;

		/// <summary>
		/// Retrieves the minimum and maximum available window positions and provides them back to
		/// the OS upon reception of the WM_GETMINMAXINFO message.
		/// </summary>
		/// <param name="m"></param>
		private void GetMinMaxInfoHelper(ref Message m) 
		{
			// LParam points at a structure the OS owns; the copy is edited and then written back
			// into that memory.
			MINMAXINFO minmax = (MINMAXINFO)m.GetLParam(typeof(MINMAXINFO));

			// An empty size means no limit was set, so the OS default track size is left
			// unchanged.
			if (!this.MinimumSize.IsEmpty) 
			{
				minmax.ptMinTrackSize.x = this.MinimumSize.Width;
				minmax.ptMinTrackSize.y = this.MinimumSize.Height;
			}

			if (!this.MaximumSize.IsEmpty)
			{
				minmax.ptMaxTrackSize.x = this.MaximumSize.Width;
				minmax.ptMaxTrackSize.y = this.MaximumSize.Height;
			}
			// Without this write-back the edits only touch the local copy and the OS never sees
			// the limits.
			Marshal.StructureToPtr(minmax, m.LParam, true);
			// A zero result tells the OS the message was processed.
			m.Result = IntPtr.Zero;
		}

		/// <summary>
		/// All MS Windows messages are sent to the WndProc method. Handles WM_GETMINMAXINFO and
		/// passes all other messages on.
		/// </summary>
		/// <param name="m">Message info</param>
		protected override void WndProc(ref Message m) 
		{
			switch(m.Msg)
			
			{
				// 0x24 is WM_GETMINMAXINFO; it is handled here without calling base.WndProc.
				case 0x24:
					GetMinMaxInfoHelper(ref m);
					break;
				
				default:
					base.WndProc(ref m);
					break;
			}
		}
		
		/// <summary>
		/// Void constructor -
		/// Calls InitializeComponent
		/// </summary>
		public ConfigPlugins()
		{
			// Owner is not yet assigned while the constructor runs, so the cast in this handler
			// receives null.
			try
			{
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();
			}
			catch(Exception ex)
			{
				((MainForm)this.Owner).HandleException(ex, ErrorLevel.DbgInfo);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			try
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
			catch(Exception ex)
			{
				((MainForm)this.Owner).HandleException(ex, ErrorLevel.DbgInfo);
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ConfigPlugins));
			this.ctlPropertyGrid = new System.Windows.Forms.PropertyGrid();
			this.ctlTreeView = new System.Windows.Forms.TreeView();
			this.cmpImgListTV = new System.Windows.Forms.ImageList(this.components);
			this.ctlSplitter = new System.Windows.Forms.Splitter();
			this.ctlBottomPanel = new System.Windows.Forms.Panel();
			this.ctlBtnRename = new NETXP.Controls.XPButton();
			this.ctlBtnUninst = new NETXP.Controls.XPButton();
			this.ctlBtnCancel = new NETXP.Controls.XPButton();
			this.ctlBtnOK = new NETXP.Controls.XPButton();
			this.ctlLabelTop = new System.Windows.Forms.Label();
			this.ctlSepLeft = new System.Windows.Forms.Label();
			this.ctlSepRight = new System.Windows.Forms.Label();
			this.ctlSepTop = new System.Windows.Forms.Label();
			this.ctlBottomPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlPropertyGrid
			// 
			this.ctlPropertyGrid.CommandsVisibleIfAvailable = true;
			this.ctlPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlPropertyGrid.LargeButtons = false;
			this.ctlPropertyGrid.LineColor = System.Drawing.SystemColors.Control;
			this.ctlPropertyGrid.Location = new System.Drawing.Point(315, 48);
			this.ctlPropertyGrid.Name = "ctlPropertyGrid";
			this.ctlPropertyGrid.Size = new System.Drawing.Size(309, 326);
			this.ctlPropertyGrid.TabIndex = 0;
			this.ctlPropertyGrid.Text = "propertyGrid1";
			this.ctlPropertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
			this.ctlPropertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.ctlPropertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.ctlPropertyGrid_PropertyValueChanged);
			// 
			// ctlTreeView
			// 
			this.ctlTreeView.Dock = System.Windows.Forms.DockStyle.Left;
			this.ctlTreeView.FullRowSelect = true;
			this.ctlTreeView.HideSelection = false;
			this.ctlTreeView.ImageIndex = 4;
			this.ctlTreeView.ImageList = this.cmpImgListTV;
			this.ctlTreeView.LabelEdit = true;
			this.ctlTreeView.Location = new System.Drawing.Point(8, 48);
			this.ctlTreeView.Name = "ctlTreeView";
			this.ctlTreeView.SelectedImageIndex = 2;
			this.ctlTreeView.Size = new System.Drawing.Size(304, 326);
			this.ctlTreeView.TabIndex = 1;
			this.ctlTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ctlTreeView_AfterSelect);
			this.ctlTreeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.ctlTreeView_AfterLabelEdit);
			// 
			// cmpImgListTV
			// 
			this.cmpImgListTV.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.cmpImgListTV.ImageSize = new System.Drawing.Size(16, 16);
			this.cmpImgListTV.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImgListTV.ImageStream")));
			this.cmpImgListTV.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ctlSplitter
			// 
			this.ctlSplitter.Location = new System.Drawing.Point(312, 48);
			this.ctlSplitter.MinExtra = 304;
			this.ctlSplitter.MinSize = 304;
			this.ctlSplitter.Name = "ctlSplitter";
			this.ctlSplitter.Size = new System.Drawing.Size(3, 326);
			this.ctlSplitter.TabIndex = 2;
			this.ctlSplitter.TabStop = false;
			// 
			// ctlBottomPanel
			// 
			this.ctlBottomPanel.Controls.Add(this.ctlBtnRename);
			this.ctlBottomPanel.Controls.Add(this.ctlBtnUninst);
			this.ctlBottomPanel.Controls.Add(this.ctlBtnCancel);
			this.ctlBottomPanel.Controls.Add(this.ctlBtnOK);
			this.ctlBottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ctlBottomPanel.Location = new System.Drawing.Point(8, 374);
			this.ctlBottomPanel.Name = "ctlBottomPanel";
			this.ctlBottomPanel.Size = new System.Drawing.Size(616, 48);
			this.ctlBottomPanel.TabIndex = 3;
			// 
			// ctlBtnRename
			// 
			this.ctlBtnRename.Enabled = false;
			this.ctlBtnRename.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnRename.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnRename.Image")));
			this.ctlBtnRename.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlBtnRename.Location = new System.Drawing.Point(104, 8);
			this.ctlBtnRename.Name = "ctlBtnRename";
			this.ctlBtnRename.Size = new System.Drawing.Size(96, 23);
			this.ctlBtnRename.TabIndex = 4;
			this.ctlBtnRename.Text = "&Rename";
			this.ctlBtnRename.Click += new System.EventHandler(this.ctlBtnRename_Click);
			// 
			// ctlBtnUninst
			// 
			this.ctlBtnUninst.Enabled = false;
			this.ctlBtnUninst.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnUninst.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnUninst.Image")));
			this.ctlBtnUninst.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlBtnUninst.Location = new System.Drawing.Point(0, 8);
			this.ctlBtnUninst.Name = "ctlBtnUninst";
			this.ctlBtnUninst.Size = new System.Drawing.Size(96, 23);
			this.ctlBtnUninst.TabIndex = 3;
			this.ctlBtnUninst.Text = "&Uninstall";
			this.ctlBtnUninst.Click += new System.EventHandler(this.ctlBtnUninst_Click);
			// 
			// ctlBtnCancel
			// 
			this.ctlBtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ctlBtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ctlBtnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnCancel.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnCancel.Image")));
			this.ctlBtnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlBtnCancel.Location = new System.Drawing.Point(520, 16);
			this.ctlBtnCancel.Name = "ctlBtnCancel";
			this.ctlBtnCancel.Size = new System.Drawing.Size(80, 23);
			this.ctlBtnCancel.TabIndex = 1;
			this.ctlBtnCancel.Text = "&Cancel";
			// 
			// ctlBtnOK
			// 
			this.ctlBtnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ctlBtnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnOK.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnOK.Image")));
			this.ctlBtnOK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlBtnOK.Location = new System.Drawing.Point(424, 16);
			this.ctlBtnOK.Name = "ctlBtnOK";
			this.ctlBtnOK.Size = new System.Drawing.Size(80, 23);
			this.ctlBtnOK.TabIndex = 0;
			this.ctlBtnOK.Text = "&OK";
			this.ctlBtnOK.Click += new System.EventHandler(this.ctlBtnOK_Click);
			// 
			// ctlLabelTop
			// 
			this.ctlLabelTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLabelTop.Location = new System.Drawing.Point(8, 8);
			this.ctlLabelTop.Name = "ctlLabelTop";
			this.ctlLabelTop.Size = new System.Drawing.Size(616, 40);
			this.ctlLabelTop.TabIndex = 4;
			this.ctlLabelTop.Text = "Choose a plugin from the list below to view its properties. If it has a red X, it " +
				"has not been loaded, either due to a problem, because it is disabled, or because" +
				" it isn\'t required directly by the client (UI).";
			// 
			// ctlSepLeft
			// 
			this.ctlSepLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.ctlSepLeft.Location = new System.Drawing.Point(0, 0);
			this.ctlSepLeft.Name = "ctlSepLeft";
			this.ctlSepLeft.Size = new System.Drawing.Size(8, 422);
			this.ctlSepLeft.TabIndex = 7;
			// 
			// ctlSepRight
			// 
			this.ctlSepRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.ctlSepRight.Location = new System.Drawing.Point(624, 0);
			this.ctlSepRight.Name = "ctlSepRight";
			this.ctlSepRight.Size = new System.Drawing.Size(8, 422);
			this.ctlSepRight.TabIndex = 9;
			// 
			// ctlSepTop
			// 
			this.ctlSepTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlSepTop.Location = new System.Drawing.Point(8, 0);
			this.ctlSepTop.Name = "ctlSepTop";
			this.ctlSepTop.Size = new System.Drawing.Size(616, 8);
			this.ctlSepTop.TabIndex = 6;
			// 
			// ConfigPlugins
			// 
			this.AcceptButton = this.ctlBtnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.ctlBtnCancel;
			this.ClientSize = new System.Drawing.Size(632, 422);
			this.Controls.Add(this.ctlPropertyGrid);
			this.Controls.Add(this.ctlSplitter);
			this.Controls.Add(this.ctlTreeView);
			this.Controls.Add(this.ctlBottomPanel);
			this.Controls.Add(this.ctlLabelTop);
			this.Controls.Add(this.ctlSepTop);
			this.Controls.Add(this.ctlSepLeft);
			this.Controls.Add(this.ctlSepRight);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(616, 360);
			this.Name = "ConfigPlugins";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Plugin Configuration";
			this.Load += new System.EventHandler(this.ConfigPlugins_Load);
			this.ctlBottomPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Adds files, specifically *.plugin.xml files, to the tree view below a given node collection
		/// </summary>
		/// <param name="path">Root path to add files from</param>
		/// <param name="tnc">TreeNodeCollection to add them to</param>
		private void AddFiles(string path, TreeNodeCollection tnc)
		{
			TreeNode tn;
			string fileName, friendlyName;
			// Only files ending in .plugin.xml are listed; other files in the folder are ignored.
			string[] files = Directory.GetFiles(path, "*.plugin.xml");
			foreach (string file in files)
			{
				fileName = file;
				// Example: "C:\App\Plugins\Foo.plugin.xml" gives "Foo.plugin" without the
				// extension, and then "Foo".
				friendlyName = Path.GetFileNameWithoutExtension(fileName).Replace(".plugin", "");
				tn = new TreeNode(friendlyName);
				tn.ImageIndex = 0;
				// The full path stays in Tag; later handlers read it to load, save, rename and
				// delete the file.
				tn.Tag = file;
				// Image 0 is a loaded plugin and 1 is one that is not loaded; a file counts as
				// loaded only if its full path is a value in the manager's table.
				if (!plgm.PluginTable.ContainsValue(file))
					tn.ImageIndex += 1;

				tn.SelectedImageIndex = 3;
				tnc.Add(tn);
			}
		}

		/// <summary>
		/// Recursively adds directories and then files to the list of nodes.  Note: The app can support
		/// installed plugins in nested folders.
		/// </summary>
		/// <param name="path">Root path to add directories and files from</param>
		/// <param name="tnc">Node collection to add them to</param>
		private void AddDirs(string path, TreeNodeCollection tnc)
		{
			string dir;
			TreeNode tn;
			// Folder nodes get no Tag, which is how the select and uninstall handlers tell them
			// apart from plugin nodes.
			string[] dirs = Directory.GetDirectories(path, "*.*");
			foreach (string d in dirs)
			{
				dir = d;
				tn = tnc.Add(Path.GetFileNameWithoutExtension(dir));
				// Subfolders are added before the files, so folders appear first at each level.
				AddDirs(dir, tn.Nodes);
				AddFiles(dir, tn.Nodes);
			}
		}

		#region Form and View events

		/// <summary>
		/// Event fired when the dialog is loaded.
		/// </summary>
		/// <param name="sender">An object that contains the event data.</param>
		/// <param name="e">An System.EventArgs that contains the event data.</param>
		private void ConfigPlugins_Load(object sender, System.EventArgs e)
		{
			try
			{
				// Folders go in first and files second, the same order AddDirs uses for each
				// subfolder.
				AddDirs(Application.StartupPath + "\\Plugins", ctlTreeView.Nodes);
				AddFiles(Application.StartupPath + "\\Plugins", ctlTreeView.Nodes);
				ctlTreeView.ExpandAll();
			}
			catch(Exception ex)
			{
				((MainForm)this.Owner).HandleException(ex, ErrorLevel.Fatal);
			}
		}
		
		/// <summary>
		/// Updates the file name of a plugin on the file system when the label is edited.
		/// </summary>
		/// <param name="sender">An object that contains the event data. </param>
		/// <param name="e">An NodeLabelEditEventArgs that contains the event data.</param>
		private void ctlTreeView_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			try
			{
				// A folder node has no Tag and no file to rename, so its edit is undone.
				if (e.Node.Tag == null)
					e.CancelEdit = true;
				else if (!e.CancelEdit && (e.Label != null))
				{
					// Tag is the full path; only its file name is rebuilt from the new label.
					string oldName = e.Node.Tag.ToString();
					string newName = Path.Combine(Path.GetDirectoryName(oldName), e.Label + ".plugin.xml");
					// Tag is updated after the move, so if File.Move throws, the node keeps
					// pointing at its own file.
					File.Move(oldName, newName);
					e.Node.Tag = newName;
					if (prevNodeTag == oldName)
						prevNodeTag = newName;
				}
			}
			catch(Exception ex)
			{
				((MainForm)this.Owner).HandleException(ex, ErrorLevel.Fatal);
			}
		}
		
		/// <summary>
		/// Loads the properties of the selected plugin from its *.plugin.xml file when a plugin node is selected.
		/// Otherwise offers to save changes to the previously selected plugin and clears the property view.
		/// </summary>
		/// <param name="sender">An object that contains the event data.</param>
		/// <param name="e">An TreeViewEventArgs that contains the event data.</param>
		private void ctlTreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			try
			{
				XmlSerializer xs;
				if ((ctlTreeView.SelectedNode != null) && (ctlTreeView.SelectedNode.Tag != null))
				{
					xs = new XmlSerializer(typeof(PluginInfo));
					// Tag may hold a stale path after a failed rename or an outside deletion, and
					// the StreamReader constructor then throws.
					TextReader reader = new StreamReader(ctlTreeView.SelectedNode.Tag.ToString());
					this.plugin = (PluginInfo)xs.Deserialize(reader);
					// All eight flags are cleared after loading, so only edits made afterwards
					// count as unsaved changes.
					plugin.shouldSerializeName = false;
					plugin.shouldSerializeHomepage = false;
					plugin.shouldSerializePublisher = false;
					plugin.shouldSerializeDescription = false;
					plugin.shouldSerializeClassName = false;
					plugin.shouldSerializeAssembly = false;
					plugin.shouldSerializeEnabled = false;
					plugin.shouldSerializeVersion = false;
					reader.Close();
					ctlPropertyGrid.SelectedObject = plugin;
					prevNodeTag = ctlTreeView.SelectedNode.Tag.ToString();
					ctlBtnRename.Enabled = true;
					ctlBtnUninst.Enabled = true;
				}
				else
				{
					// A folder or empty selection reaches this branch; changes to the previous
					// plugin are written only if a flag is set and the user agrees.
					if (prevNodeTag != null && 
						(plugin.shouldSerializeName ||
						plugin.shouldSerializeHomepage ||
						plugin.shouldSerializePublisher ||
						plugin.shouldSerializeDescription ||
						plugin.shouldSerializeClassName ||
						plugin.shouldSerializeAssembly ||
						plugin.shouldSerializeEnabled ||
						plugin.shouldSerializeVersion) &&
						Msg.AskIsYes(this, Application.ProductName, "Save changes to the previously selected plugin?"))
					{
						xs = new XmlSerializer(typeof(PluginInfo));
						TextWriter writer = new StreamWriter(prevNodeTag, false);
						xs.Serialize(writer, plugin);
						writer.Close();
					}
					// The view is cleared in every case, so unsaved edits are discarded when the
					// user answers no.
					plugin = null;
					ctlPropertyGrid.SelectedObject = null;
					prevNodeTag = null;
					ctlBtnUninst.Enabled = false;
					ctlBtnRename.Enabled = false;
				}
			}
			catch(Exception ex)
			{
				((MainForm)this.Owner).HandleException(ex, ErrorLevel.Fatal);
			}
		}
		
		/// <summary>
		/// Saves the plugin xml file after each property value is changed
		/// </summary>
		/// <param name="s">An object that contains the event data. </param>
		/// <param name="e">An PropertyValueChangedEventArgs that contains the event data.</param>
		private void ctlPropertyGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			// Every property change is written to disk straight away, so Cancel does not undo
			// edits already made.
			XmlSerializer xs = new XmlSerializer(typeof(PluginInfo));
			TextWriter writer = new StreamWriter(prevNodeTag, false);
			xs.Serialize(writer, plugin);
			writer.Close();
		}
		#endregion

		#region Button events

		/// <summary>
		/// Starts editing the label of the selected node; the plugin file is renamed once the edit is committed.
		/// </summary>
		/// <param name="sender">An object that contains the event data. </param>
		/// <param name="e">An System.EventArgs that contains the event data.</param>
		private void ctlBtnRename_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Throws when nothing is selected; the button is enabled only after a plugin node
				// has been selected.
				ctlTreeView.SelectedNode.BeginEdit();
			}
			catch(Exception ex)
			{
				((MainForm)this.Owner).HandleException(ex, ErrorLevel.DbgInfo);
			}
		}
		
		/// <summary>
		/// Deletes a selected *.plugin.xml from the file system and removes the node from the tree
		/// </summary>
		/// <param name="sender">An object that contains the event data.</param>
		/// <param name="e">An System.EventArgs that contains the event data.</param>
		private void ctlBtnUninst_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The confirmation is asked before the selection is checked, so a folder selection
				// still asks and then does nothing.
				if (Msg.AskIsYes(this, Application.ProductName, "Are you sure you wish to delete this plugin?"))
					if ((ctlTreeView.SelectedNode != null) && (ctlTreeView.SelectedNode.Tag != null))
					{
						// The file is deleted before the node is removed, so if the delete throws
						// the node stays in the tree.
						File.Delete(ctlTreeView.SelectedNode.Tag.ToString());
						ctlTreeView.SelectedNode.Remove();
					}
			}
			catch(Exception ex)
			{
				((MainForm)this.Owner).HandleException(ex, ErrorLevel.Fatal);
			}
		}
		
		/// <summary>
		/// Saves the plugin data and exits the dialog with an OK result
		/// </summary>
		/// <param name="sender">An object that contains the event data. </param>
		/// <param name="e">An System.EventArgs that contains the event data.</param>
		private void ctlBtnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Only the currently selected plugin is saved; nothing is written when no flag is
				// set.
				if (plugin != null && 
					ctlTreeView.SelectedNode != null &&
					ctlTreeView.SelectedNode.Tag != null &&
					(plugin.shouldSerializeName ||
					plugin.shouldSerializeHomepage ||
					plugin.shouldSerializePublisher ||
					plugin.shouldSerializeDescription ||
					plugin.shouldSerializeClassName ||
					plugin.shouldSerializeAssembly ||
					plugin.shouldSerializeEnabled ||
					plugin.shouldSerializeVersion))
				{
					XmlSerializer xs = new XmlSerializer(typeof(PluginInfo));
					TextWriter writer = new StreamWriter(ctlTreeView.SelectedNode.Tag.ToString(), false);
					xs.Serialize(writer, plugin);
					writer.Close();
				}
				this.DialogResult = DialogResult.OK;
				this.Close();
				try
				{
					// Shown after Close, with the owner as parent, so the notice appears once the
					// dialog is gone.
					Msg.Notify(this.Owner, Application.ProductName, "Please note that any changes that were made to the plugin configuration will take effect the next time the application is started.");
				}
				catch(Exception ex)
				{
					((MainForm)this.Owner).HandleException(ex, ErrorLevel.DbgInfo);
				}
			}
			catch(Exception ex)
			{
				((MainForm)this.Owner).HandleException(ex, ErrorLevel.Fatal);
			}
		}
		#endregion
	}
}
