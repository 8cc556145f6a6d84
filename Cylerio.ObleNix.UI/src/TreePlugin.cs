/*
 * Serves as a base for project-explorer plugins that open a page in the main form's central area
 * when their tree node is chosen. Attach stores the main form, and AttachTree then hooks tree
 * selection and document opening. A node tagged with this plugin builds its page through Selected,
 * while an untagged node gets a category page. Subclasses fill the protected strings, which pick
 * the page type, title, image resource, help topic and interface values.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;

namespace Cylerio.ObleNix.UI
{
	public class TreePlugin : System.ComponentModel.Component, IPlugin, ITreePlugin
	{
		private IMainForm mainForm;

		private PluginInfo pluginInfo;

		/// <summary>
		/// Category and HelpFile together form the help topic path, ItemImg names the embedded
		/// image, and ShortName picks the page type.
		/// </summary>
		protected string Category;
		protected string ShortName;
		protected string LongName;
		protected string ItemImg;
		protected string Description;
		protected string HelpFile;

		internal IMainForm MainForm
		{
			get { return mainForm; }
		}

		public TreePlugin(System.ComponentModel.IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			InitializeComponent();
		}

		public TreePlugin()
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			InitializeComponent();
		}

		// Component overrides dispose to clean up the component list.
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
		}

		#region IPlugin Members

		public virtual void Attach(IMainForm mainForm)
		{
			//get a reference to main form
			this.mainForm = mainForm;
		}

		public virtual void Detach()
		{
		}

		public virtual void SetPluginInfo(PluginInfo info)
		{
			this.pluginInfo = info;
		}

		/// <summary>
		/// Returns whatever SetPluginInfo last stored.
		/// </summary>
		public virtual void GetPluginInfo(out PluginInfo info)
		{
			info = pluginInfo;
		}

		public virtual object Settings
		{
			get
			{
				return null;
			}

			set
			{
			}
		}

		public virtual void LoadSettings()
		{
		}

		public virtual void SaveSettings()
		{
		}

		public virtual void ResetSettings()
		{
		}

		#endregion IPlugin Members

		#region ITreePlugin Members

		/// <summary>
		/// Attach must run first, since this reads the main form it stored.
		/// </summary>
		public void AttachTree()
		{
			TreeView tv = mainForm.ProjectExplorer;
			tv.AfterSelect += new TreeViewEventHandler(TreeSelect);
			mainForm.DocumentOpened +=new EventHandler(mainForm_DocumentOpened);
		}

		public void Selected(object sender, System.EventArgs e)
		{
			ICenterControl centerControl = null;

			if (mainForm.ProjectExplorer.Enabled == true)
			{
				//
				// reset state of designers and center page
				//
				mainForm.ClearCentralControl();

				//
				// center page container
				//
				UserControl ctl;
				// The page type is found by naming convention: ShortName "Files" loads
				// Cylerio.ObleNix.UI.CCFiles, which must exist in this assembly and have a
				// public parameterless constructor, or obtype is null and this throws.
				Type obtype = Type.GetType(String.Concat("Cylerio.ObleNix.UI.CC", ShortName));
				ctl = (UserControl)obtype.GetConstructor(Type.EmptyTypes).Invoke(null);
				ctl.Dock = DockStyle.Fill;

				ControlHeader ch = new ControlHeader();
				ch.Dock = DockStyle.Top;
				ch.ctlLblTitle.Text = LongName;
				// Image loads a fresh copy from resources on each read.
				ch.ctlPicIconTop.Image = Image;
				ch.ctlHelp.LinkClicked +=new LinkLabelLinkClickedEventHandler(ctlHelp_LinkClicked);
				ctl.Controls.Add(ch);
				// Docking runs in reverse z-order, so sending the header to the back lets it claim
				// the top edge before any fill-docked child of the page.
				ch.SendToBack();

				//
				// add to center control
				//
				mainForm.CentralControl.Controls.Add(ctl);

				//
				// assign main form and project
				//
				centerControl = ctl as ICenterControl;
				// If the page does not implement ICenterControl, the as-cast yields null and this
				// call throws.
				centerControl.AssignMainForm(MainForm);
				centerControl.AssignProject(MainForm.Project);
				centerControl.Attach();
			}
		}

		public void DetachTree()
		{
			TreeView tv = mainForm.ProjectExplorer;
			tv.AfterSelect -= new TreeViewEventHandler(TreeSelect);

			//
			// signal detach to any listeners watching
			//
			mainForm.ClearCentralControl();
		}

		/// <summary>
		/// Explicit implementations expose the protected fields to ITreePlugin callers only.
		/// </summary>
		string ITreePlugin.ShortName
		{
			get { return ShortName; }
		}

		string ITreePlugin.LongName
		{
			get { return LongName; }
		}

		string ITreePlugin.Category
		{
			get { return Category; }
		}

		string ITreePlugin.Description
		{
			get
			{
				return Description;
			}
		}

		public Image Image
		{
			get { return GetImage(); }
		}

		#endregion ITreePlugin Members

		/// <summary>
		/// Every attached plugin receives each AfterSelect, so only the plugin that is the node's
		/// tag builds its page, while an untagged node makes every plugin call AttachCategoryPage.
		/// </summary>
		private void TreeSelect(object sender, TreeViewEventArgs e)
		{
			//
			// get tag of node
			//
			if (e.Node.IsSelected && e.Node != null && e.Node.Tag != null && e.Node.Tag == this)
			{
				//
				// cast to ITreePlugin
				//
				if (e.Node.Tag is ITreePlugin)
				{
					ITreePlugin ip = e.Node.Tag as ITreePlugin;
					ip.Selected(sender, EventArgs.Empty);
				}
			}
			else if (e.Node.IsSelected && e.Node != null && e.Node.Tag == null)
			{
				AttachCategoryPage(mainForm.ProjectExplorer.SelectedNode);
			}
		}

		private void AttachCategoryPage(TreeNode tn)
		{
			if (mainForm.ProjectExplorer.Enabled == true)
			{
				// Since all plugins react to the same untagged node, the first builds the page
				// with the node as Tag and the rest find that Tag and do nothing; a different
				// category node replaces the page.
				if (mainForm.CentralControl.Controls.Count <= 0 || tn != mainForm.CentralControl.Controls[0].Tag)
				{
					mainForm.ClearCentralControl();
					CategoryPage ctl = new CategoryPage();
					ctl.Dock = DockStyle.Fill;
					ctl.Tag = tn;
					mainForm.CentralControl.Controls.Add((System.Windows.Forms.Control)ctl);
					ICenterControl icCtl = (ctl) as ICenterControl;
					icCtl.AssignMainForm(mainForm);
					icCtl.AssignProject(mainForm.Project);
					icCtl.Attach();
				}
			}
		}

		private System.Drawing.Image GetImage()
		{
			Image bmp;
			System.Reflection.Assembly assembly = System.Reflection.Assembly.GetAssembly(typeof(TreePlugin));
			// The type overload prefixes TreePlugin's namespace, so ItemImg "Files" reads
			// Cylerio.ObleNix.UI.Images.Files.png from this assembly even for subclasses
			// elsewhere; a missing resource gives a null stream and Image.FromStream fails.
			Stream mstream = assembly.GetManifestResourceStream(typeof(TreePlugin), "Images." + ItemImg
				+ ".png");
			bmp = (System.Drawing.Bitmap)Image.FromStream(mstream);
			return bmp;
		}

		private void mainForm_DocumentOpened(object sender, EventArgs e)
		{
			TreeView tv = mainForm.ProjectExplorer;
			// Selecting the first root node raises AfterSelect, so opening a document shows that
			// node's page; the tree needs at least one root node.
			tv.SelectedNode = tv.Nodes[0];
		}

		private void ctlHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			IntPtr hWnd = mainForm.FormObject.Handle;
			// With Category "Setup" and HelpFile "files.htm" the topic becomes
			// StartupPath\Help.chm::/Files/Reference/Project Explorer/Setup/files.htm.
			Utility.HtmlHelp(hWnd, 
				Application.StartupPath + @"\Help.chm::/Files/Reference/Project Explorer/" + Category +
				@"/" + HelpFile, Utility.HH_DISPLAY_TOPIC, 0);
		}
	}
}
