/*
 * Lets the user browse the add-on description files ending in ".plugin.xml" under the Plugins
 * folder beside the program, and view, edit, rename or delete them. Load fills the tree
 * recursively. Selecting a file node deserializes it into plugin with XmlSerializer and records
 * its path in prevNodeTag, which the grid, rename and deselection handlers then treat as the file
 * to write. Edits are written to that file on every property change, and again on OK or on leaving
 * the node when a change flag is set. Errors go to the owning MainForm's HandleException with a
 * severity level.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NETXP.Library;
using NETXP.Controls;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

using Cylerio.ObleNix.Plugins;

namespace Cylerio.ObleNix.Main
{
	/// <summary>
	/// Dialog that lists the add-on description files under the Plugins folder, shows the selected
	/// one in a property grid and writes edits back to its file.
	/// </summary>
	class ConfigPlugins : System.Windows.Forms.Form
	{
		/// <summary>
		/// Owns the image list, so disposing it in Dispose releases the tree icons too.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Object deserialized from the selected file and shown in the grid; null after a folder is
		/// selected. Its eight shouldSerialize flags decide whether OK and deselection write it
		/// back.
		/// </summary>
		private PluginInfo plugin;
		/// <summary>
		/// Path of the file currently loaded into the grid; null when nothing is loaded.
		/// </summary>
		private string prevNodeTag;

		private System.Windows.Forms.PropertyGrid ctlPropertyGrid;
		/// <summary>
		/// Left pane of folder and file nodes; LabelEdit is on, so renames happen in place.
		/// </summary>
		private System.Windows.Forms.TreeView ctlTreeView;
		private System.Windows.Forms.ImageList cmpImgListTV;
		private System.Windows.Forms.Splitter ctlSplitter;
		private System.Windows.Forms.Panel ctlBottomPanel;
		private NETXP.Controls.XPButton ctlBtnRename;
		private NETXP.Controls.XPButton ctlBtnUninst;
		private NETXP.Controls.XPButton ctlBtnCancel;
		private NETXP.Controls.XPButton ctlBtnOK;
		private System.Windows.Forms.Label ctlLabelTop;
		private System.Windows.Forms.Label ctlSepLeft;
		private System.Windows.Forms.Label ctlSepRight;
		private System.Windows.Forms.Label ctlSepTop;

		/// <summary>
		/// Its PluginTable values are compared with file paths to choose each node's icon, so it
		/// must be assigned before the form loads.
		/// </summary>
		internal PluginManager plgm;

		/// <summary>
		/// Two 32-bit ints, x then y, matching the Win32 POINT layout that the marshaller copies
		/// from LParam.
		/// </summary>
		private struct POINTAPI
		{
			public int x;
			public int y;
		}

		/// <summary>
		/// Five points in the order Windows lays out MINMAXINFO; the field order must not change,
		/// because GetLParam copies by position.
		/// </summary>
		private struct MINMAXINFO
		{
			public POINTAPI ptReserved;
			public POINTAPI ptMaxSize;
			public POINTAPI ptMaxPosition;
			public POINTAPI ptMinTrackSize;
			public POINTAPI ptMaxTrackSize;
		}

		/// <summary>
		/// Copies MinimumSize and MaximumSize into the tracking limits Windows asks for, skipping
		/// any that are empty so the system default stays.
		/// </summary>
		private void GetMinMaxInfoHelper(ref Message m)
		{
			// Reads the limits Windows proposes; any field left unchanged below keeps the value
			// Windows supplied.
			MINMAXINFO mmi = (MINMAXINFO) m.GetLParam(typeof(MINMAXINFO));

			if (!MinimumSize.IsEmpty)
			{
				// With MinimumSize set to 616x360 in InitializeComponent, the window can't be
				// dragged smaller than 616 by 360 pixels.
				mmi.ptMinTrackSize.x = MinimumSize.Width;
				mmi.ptMinTrackSize.y = MinimumSize.Height;
			}

			// MaximumSize is not set in this form, so it stays empty and the maximum tracking size
			// is left to Windows unless a caller sets one.
			if (!MaximumSize.IsEmpty)
			{
				mmi.ptMaxTrackSize.x = MaximumSize.Width;
				mmi.ptMaxTrackSize.y = MaximumSize.Height;
			}

			// The changed structure must be written back into the caller's buffer, or Windows
			// never sees the new limits; a zero result means the message was handled.
			Marshal.StructureToPtr(mmi, m.LParam, true);
			m.Result=IntPtr.Zero;
		}

		protected override void WndProc(ref Message m)
		{
			// 0x24 is WM_GETMINMAXINFO; it is answered here and never passed to the base
			// procedure, so only the tracking sizes set below apply.
			if(m.Msg==0x24)
			{
				GetMinMaxInfoHelper(ref m);
			}
			else
				base.WndProc (ref m);
		}

		/// <summary>
		/// Builds the controls only; the tree is filled later in the Load handler, so plgm can be
		/// assigned between construction and showing.
		/// </summary>
		public ConfigPlugins()
		{
			try
			{
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();
			}
			catch (Exception exc)
			{
				((MainForm) Owner).HandleException(exc, ErrorLevel.Minor);
			}
		}

		/// <summary>
		/// The base call releases the child controls; components covers the image list.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					if(components != null)
					{
						components.Dispose();
					}
				}
				base.Dispose(disposing);
			}
			catch (Exception exc)
			{
				((MainForm) Owner).HandleException(exc, ErrorLevel.Minor);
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
            this.ctlLabelTop.Text = "Choose a plugin from the list below to view its properties. If it has a red X, it" +
                " has not been loaded, either due to a problem, because it is disabled, or becaus" +
                "e it isn\'t required directly by the client (UI).";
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
		/// Adds one node per matching file in path, without descending into subfolders. Each node's
		/// Tag holds the file path, and the other handlers treat a non-null Tag as the mark of a
		/// file node.
		/// </summary>
		private void AddFiles(string path, TreeNodeCollection tnc)
		{
			string exbase;
			TreeNode child;

			// Only files ending in ".plugin.xml" are listed; the node text drops both suffixes, so
			// "Foo.plugin.xml" shows as "Foo".
			foreach (string pluginfile in Directory.GetFiles(path, "*.plugin.xml"))
			{
				// Replace removes every ".plugin", so "Foo.plugin.bar.plugin.xml" becomes
				// "Foo.plugin.bar.plugin" and then "Foo.bar".
				exbase = Path.GetFileNameWithoutExtension(pluginfile).Replace(".plugin", "");
				child = new TreeNode(exbase);
				child.ImageIndex = 0;
				// Tag keeps the path exactly as GetFiles returns it, so ContainsValue matches only
				// if the manager's table holds the path in the same form.
				child.Tag = pluginfile;
				// Image 0 marks a loaded add-on; adding one gives image 1, the red X for files
				// absent from the manager's table.
				if (!plgm.PluginTable.ContainsValue(pluginfile))
					child.ImageIndex++;
				// Image 3 is shown while selected, whether or not the add-on was loaded.
				child.SelectedImageIndex = 3;
				tnc.Add(child);
			}
		}

		/// <summary>
		/// Recurses depth-first: each folder gets a node, then its subfolders, then its files.
		/// Folder nodes get no Tag.
		/// </summary>
		private void AddDirs(string path, TreeNodeCollection tnc)
		{
			TreeNode child;

			// Folders are added before files at each level, so subfolders appear above the add-ons
			// beside them.
			foreach (string plugindir in Directory.GetDirectories(path, "*.*"))
			{
				// GetFileNameWithoutExtension drops everything after the last dot, so a folder
				// named "a.b" shows as "a".
				child = tnc.Add(Path.GetFileNameWithoutExtension(plugindir));
				AddDirs(plugindir, child.Nodes);
				AddFiles(plugindir, child.Nodes);
			}
		}

		/// <summary>
		/// If the Plugins folder is missing, GetDirectories throws before anything is added, and
		/// the tree stays empty.
		/// </summary>
		private void ConfigPlugins_Load(object sender, System.EventArgs e)
		{
			try
			{
				// Directories go first so the root-level files follow them, matching the order
				// inside each folder.
				AddDirs(Application.StartupPath + "\\Plugins", ctlTreeView.Nodes);
				AddFiles(Application.StartupPath + "\\Plugins", ctlTreeView.Nodes);
				ctlTreeView.ExpandAll();
			}
			catch (Exception exc)
			{
				((MainForm) Owner).HandleException(exc, ErrorLevel.Medium);
			}
		}

		/// <summary>
		/// Runs when an inline edit ends. e.Label is null when the text was left unchanged, so
		/// nothing is moved. If File.Move throws, for example because the target exists, Tag and
		/// prevNodeTag keep the old path.
		/// </summary>
		private void ctlTreeView_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			try
			{
				// A folder node has no Tag and no file to rename, so its edit is undone.
				if (e.Node.Tag == null)
					e.CancelEdit = true;
				else if (!e.CancelEdit && e.Label != null)
				{
					string orignodename = e.Node.Tag.ToString();
					// The new label becomes the file name, so the node tag and the file on disk
					// are kept in step by moving the file.
					string newnodename = Path.Combine(Path.GetDirectoryName(orignodename), e.Label + ".plugin.xml");
					File.Move(orignodename, newnodename);
					e.Node.Tag = newnodename;
					// prevNodeTag must follow the move, because the grid handler writes to that
					// path; otherwise the next edit would create a new file under the old name.
					if (prevNodeTag == orignodename)
						prevNodeTag = newnodename;
				}
			}
			catch (Exception exc)
			{
				((MainForm) Owner).HandleException(exc, ErrorLevel.Medium);
			}
		}

		/// <summary>
		/// Selecting one file straight after another takes the first branch and asks nothing; only
		/// moving to a node without a Tag offers the save.
		/// </summary>
		private void ctlTreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			XmlSerializer ser;
			TextReader reader;

			try
			{
				if (ctlTreeView.SelectedNode != null && ctlTreeView.SelectedNode.Tag != null)
				{
					ser = new XmlSerializer(typeof(PluginInfo));
					reader = new StreamReader(ctlTreeView.SelectedNode.Tag.ToString());
					// The flags are cleared after loading so a freshly read file counts as
					// unchanged until the grid edits it.
					plugin = (PluginInfo) ser.Deserialize(reader);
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
					// Later grid edits and the deselection save write to this path.
					prevNodeTag = ctlTreeView.SelectedNode.Tag.ToString();
					ctlBtnRename.Enabled = true;
					ctlBtnUninst.Enabled = true;
				}
				else
				{
					// Reached when the selection holds no file, such as a folder node; any pending
					// edits to the last add-on are offered for saving before the grid is cleared.
					if (prevNodeTag != null)
					{
						// Any one of the eight flags being true counts as a change.
						if (plugin.shouldSerializeName || plugin.shouldSerializeHomepage || plugin.shouldSerializePublisher || plugin.shouldSerializeDescription ||
							plugin.shouldSerializeClassName || plugin.shouldSerializeAssembly || plugin.shouldSerializeEnabled || plugin.shouldSerializeVersion)
						{
							if (Msg.AskIsYes(this, Application.ProductName, "Save changes to the previously selected plugin?"))
							{
								ser = new XmlSerializer(typeof(PluginInfo));
								TextWriter writer = new StreamWriter(prevNodeTag, false);
								ser.Serialize (writer, plugin);
								writer.Close();
							}
						}
					}
					// Cleared whatever the answer, so selecting another folder right away doesn't
					// ask again.
					plugin = null;
					ctlPropertyGrid.SelectedObject=null;
					prevNodeTag = null;
					ctlBtnUninst.Enabled = false;
					ctlBtnRename.Enabled = false;
				}
			}
			catch (Exception exc)
			{
				((MainForm) Owner).HandleException(exc, ErrorLevel.Medium);
			}
		}

		/// <summary>
		/// Runs after each property the user commits in the grid, and writes to prevNodeTag, the
		/// path recorded when the object was loaded.
		/// </summary>
		private void ctlPropertyGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			XmlSerializer ser;

			ser = new XmlSerializer(typeof(PluginInfo));
			// Every grid edit is written straight away to the file that was loaded, not to the
			// node now selected.
			TextWriter writer = new StreamWriter(prevNodeTag, false);
			ser.Serialize (writer, plugin);
			writer.Close();
		}

		/// <summary>
		/// Only starts the inline edit; the file is moved in the AfterLabelEdit handler once the
		/// edit ends. The button is enabled only after a file node is selected.
		/// </summary>
		private void ctlBtnRename_Click(object sender, System.EventArgs e)
		{
			try
			{
				ctlTreeView.SelectedNode.BeginEdit();
			}
			catch (Exception exc)
			{
				((MainForm) Owner).HandleException(exc, ErrorLevel.Minor);
			}
		}

		/// <summary>
		/// Folder nodes fail the Tag check, so confirming on one deletes nothing.
		/// </summary>
		private void ctlBtnUninst_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (Msg.AskIsYes(this, Application.ProductName, "Are you sure you wish to delete this plugin?"))
				{
					if (ctlTreeView.SelectedNode != null && ctlTreeView.SelectedNode.Tag != null)
					{
						// The file is deleted before its node is removed, so a failed delete
						// leaves the tree unchanged.
						File.Delete(ctlTreeView.SelectedNode.Tag.ToString());
						ctlTreeView.SelectedNode.Remove();
					}
				}
			}
			catch (Exception exc)
			{
				((MainForm) Owner).HandleException(exc, ErrorLevel.Medium);
			}
		}

		/// <summary>
		/// Saves the grid object to the selected file when a change flag is set, closes with an OK
		/// result, and then shows a notice on the owner.
		/// </summary>
		private void ctlBtnOK_Click(object sender, System.EventArgs e)
		{
			XmlSerializer ser;

			try
			{
				// plugin is null after a folder has been selected, so that case writes nothing.
				if (plugin != null && ctlTreeView.SelectedNode != null && ctlTreeView.SelectedNode.Tag != null)
				{
					if (plugin.shouldSerializeName || plugin.shouldSerializeHomepage || plugin.shouldSerializePublisher || plugin.shouldSerializeDescription ||
						plugin.shouldSerializeClassName || plugin.shouldSerializeAssembly || plugin.shouldSerializeEnabled || plugin.shouldSerializeVersion)
					{
						ser = new XmlSerializer(typeof(PluginInfo));
						// Saves to the selected node's file, and only when a flag shows the object
						// was changed.
						TextWriter writer = new StreamWriter (ctlTreeView.SelectedNode.Tag.ToString(), false);
						ser.Serialize (writer, plugin);
						writer.Close();
					}
				}
				// Set here because the OK button has no DialogResult of its own, unlike Cancel.
				DialogResult = DialogResult.OK;
				Close();
				// Close has already run, so a failure in this notice is handled apart and does not
				// count as a failed save.
				try
				{
					Msg.Notify(Owner, Application.ProductName, "Please note that any changes that were made to the plugin configuration will " +
						"take effect the next time the application is started.");
				}
				catch (Exception exc)
				{
					((MainForm) Owner).HandleException(exc, ErrorLevel.Minor);
				}
			}
			catch (Exception exc)
			{
				((MainForm) Owner).HandleException(exc, ErrorLevel.Medium);
			}
		}
	}
}
