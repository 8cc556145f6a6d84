using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using Cylerio.ObleNix.Plugins;

namespace Cylerio.ObleNix.Library
{
	/// <summary>
	/// Builds the Project Explorer for the open project's format: a category node (Tag null) per
	/// Category and under it a page node (Tag = the ITreePlugin) per loaded tree plugin the format
	/// has. Pages rely on the positions: Nodes[0].Nodes[1] is the component browser (Features and
	/// Components, or Components in a module), Nodes[1].Nodes[0] is Forms (Custom Actions in an
	/// ICE database) and Nodes[4].Nodes[0] is Custom Actions.
	/// </summary>
	public class Tree
	{
		#region Pages per format
		/// <summary>
		/// Category order in the explorer. A plugin whose category is not listed gets a node after
		/// these.
		/// </summary>
		private static readonly string[] Categories = new string[]{
			"General",
			"User Interface",
			"Product Installation",
			"Dependencies",
			"Custom Functionality",
			"Additional Install Actions",
			"Advanced"
		};

		private static readonly string[] AdditionalActions = new string[]{
			"AppPaths", "Assembly", "Associations", "COM", "Env", "Ini", "NTServices", "ODBC", "PublishComp"
		};

		/// <summary>
		/// The ShortNames of the pages a format gets, in explorer order, following the tables each
		/// page edits: an installer database has them all; a merge module has no features,
		/// distribution or merge modules of its own, but its components, exclusions and module
		/// dependencies; a patch has its images; an ICE database its custom actions and ICE
		/// sequence; an update list its updates.
		/// </summary>
		private static string[] GetPages(string format)
		{
			ArrayList pages = new ArrayList();
			switch(format)
			{
				case "MSI4":
					pages.AddRange(new string[]{"ProdInfo", "ProdFeat", "ProdDist", "ProdLoc", "UIForms", "UIStyle",
						"Files", "Registry", "Shortcuts", "AppSearch", "MergeModules", "Dependencies", "CustomActions", "Sequences"});
					pages.AddRange(AdditionalActions);
					pages.AddRange(new string[]{"MSIEdit", "PathVar", "Properties", "DataStor", "MSIDebug"});
					break;
				case "MSM4":
					pages.AddRange(new string[]{"MSMInfo", "ProdComp", "MSMExclus", "ProdLoc", "MSMDist", "UIForms", "UIStyle",
						"Files", "Registry", "Shortcuts", "AppSearch", "MSMModules", "CustomActions", "Sequences"});
					pages.AddRange(AdditionalActions);
					pages.AddRange(new string[]{"MSIEdit", "PathVar", "Properties", "DataStor"});
					break;
				case "PCP4":
					pages.AddRange(new string[]{"PCPInfo", "PCPOrig", "PCPUpd", "RawBuild", "MSIEdit"});
					break;
				case "CUB4":
					pages.AddRange(new string[]{"CUBInfo", "RawBuild", "CustomActions", "ICESeq", "MSIEdit"});
					break;
				case "UPD4":
					pages.AddRange(new string[]{"Updates", "ProdLoc", "RawBuild", "MSIEdit"});
					break;
			}
			return (string[])pages.ToArray(typeof(string));
		}
		#endregion

		private Tree()
		{
		}

		#region AttachTree
		/// <summary>
		/// Fills the Project Explorer for the format and lets each page plugin attach to it.
		/// </summary>
		public static void AttachTree(IMainForm mainForm, IFormatPlugin format)
		{
			TreeView tv = mainForm.ProjectExplorer;
			tv.BeginUpdate();
			tv.Nodes.Clear();

			ImageList images = new ImageList();
			images.ColorDepth = ColorDepth.Depth32Bit;
			images.ImageSize = new Size(16, 16);
			// Index 0: category nodes.
			images.Images.Add(new Bitmap(16, 16));

			Hashtable categoryNodes = new Hashtable();
			ArrayList otherCategories = new ArrayList();
			ArrayList attached = new ArrayList();
			foreach(string shortName in GetPages(format.Format))
			{
				ITreePlugin plugin = FindTreePlugin(mainForm.PluginManager, shortName);
				if(plugin == null)
					continue;

				TreeNode category = (TreeNode)categoryNodes[plugin.Category];
				if(category == null)
				{
					category = new TreeNode(plugin.Category, 0, 0);
					categoryNodes.Add(plugin.Category, category);
					if(Array.IndexOf(Categories, plugin.Category) < 0)
						otherCategories.Add(plugin.Category);
				}

				images.Images.Add(plugin.Image);
				TreeNode page = new TreeNode(plugin.LongName, images.Images.Count - 1, images.Images.Count - 1);
				page.Tag = plugin;
				category.Nodes.Add(page);
				attached.Add(plugin);
			}

			tv.ImageList = images;
			foreach(string name in Categories)
			{
				if(categoryNodes[name] != null)
					tv.Nodes.Add((TreeNode)categoryNodes[name]);
			}
			foreach(string name in otherCategories)
			{
				tv.Nodes.Add((TreeNode)categoryNodes[name]);
			}
			tv.ExpandAll();
			tv.EndUpdate();

			foreach(ITreePlugin plugin in attached)
			{
				plugin.AttachTree();
			}
		}
		#endregion

		#region DetachTree
		/// <summary>
		/// Detaches every page plugin in the Project Explorer and empties it.
		/// </summary>
		public static void DetachTree(IMainForm mainForm, IFormatPlugin format)
		{
			TreeView tv = mainForm.ProjectExplorer;
			foreach(TreeNode category in tv.Nodes)
			{
				foreach(TreeNode page in category.Nodes)
				{
					if(page.Tag is ITreePlugin)
						(page.Tag as ITreePlugin).DetachTree();
				}
			}
			tv.Nodes.Clear();
		}
		#endregion

		/// <summary>
		/// The loaded tree plugin with this ShortName, or null.
		/// </summary>
		private static ITreePlugin FindTreePlugin(PluginManager pluginManager, string shortName)
		{
			foreach(IPlugin plugin in pluginManager.Plugins)
			{
				if(plugin is ITreePlugin && shortName.Equals((plugin as ITreePlugin).ShortName))
					return plugin as ITreePlugin;
			}
			return null;
		}
	}
}
