/*
 * Builds a project file from the command line: it loads format plugins, reads the project XML into
 * a DataSet and hands it to the build system of the plugin whose format matches the DataSet name.
 * Main then blocks on buildDone until the BuildDone handler sets it, while the Message handler
 * echoes messages to the console.
 */
using System;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.Data;
using System.Xml.Serialization;
using NETXP.Controls.Bars;
using NETXP.Controls.Docking;
using System.Xml.Schema;
using Microsoft.Win32;

namespace Cylerio.ObleNix
{
	/// <summary>
	/// Summary description for CmdLineBuild.
	/// </summary>
	class CmdLineBuild
	{
		private static PluginManager pluginMan;
		private static IBuildSystem bldSys;
		private static System.Threading.ManualResetEvent buildDone = new System.Threading.ManualResetEvent(false);

		
		[MTAThread]
		static void Main(string[] args)
		{
			Console.WriteLine("Cylerio ObleNix Command-Line Build Utility");
			if(args.Length < 1)
			{
				Console.WriteLine("Usage: BLDCMD <project> [/c:<configuration>] [<merge module search paths>]");
				return;
			}
            
			try 
			{
				Utility.MainForm = new MainFormDummy();

				pluginMan = new PluginManager();
				pluginMan.Initialize();
				pluginMan.LoadPlugins("Plugins\\Formats", true);

				foreach(Plugins.IPlugin p in pluginMan.Plugins)
				{
					// A plugin whose settings fail to load is skipped, so the remaining plugins
					// still load theirs.
					try
					{
						p.LoadSettings();
					}
					catch(Exception) {}
				}


				DataSet project = new DataSet();
				project.CaseSensitive = true;
				project.ReadXml(args[0], XmlReadMode.ReadSchema);

				IFormatPlugin fm = FindProjectFormat(project);
				bldSys = fm.CreateBuildSystem();
				bldSys.Project = project;
				bldSys.IsBatch = false;
				bldSys.Configuration = bldSys.GetDefaultConfig();
				bldSys.BatchConfigs = new string[]{bldSys.GetDefaultConfig()};

				bldSys.BuildDone += new EventHandler(bldSys_BuildDone);
				bldSys.Message += new EventHandler(bldSys_Message);
				
				bldSys.MergeModuleSearchPaths = new StringCollection();
		
				// i indexes the optional /c: switch, and every later argument is a merge module
				// search path. For example, "p.xml /c:Release a b" gives configuration "Release"
				// and the paths a and b.
				int i = 1;
				if(args.Length > 1 && args[i].ToLower().StartsWith("/c:"))
				{
					bldSys.Configuration = args[i].Replace("/c:", "").Replace("/C:", "");
					i++;
				}
				for(int j=i;j<args.Length;j++)
					bldSys.MergeModuleSearchPaths.Add(args[j]);
				bldSys.StartBuild();
				// Blocks until bldSys_BuildDone sets the event; if BuildDone never fires, the
				// process never exits.
				buildDone.WaitOne();
			} 
            catch(Exception x)
			{
				Console.WriteLine(x);
			}
		}

        private static IFormatPlugin FindProjectFormat(DataSet prj)
        {
            // Removes the first "Data" from the DataSet name, so "FooData" gives "Foo". A name
            // without "Data" makes Remove throw, and a null result from this method makes
            // CreateBuildSystem throw; Main's catch prints either one.
            string projType = prj.DataSetName.Remove(prj.DataSetName.IndexOf("Data"), "Data".Length);
            foreach (IPlugin p in pluginMan.Plugins)
                if (p is IFormatPlugin && ((IFormatPlugin)p).Format.Equals(projType))
                    return (IFormatPlugin)p;
            return null;
        }

        private static void bldSys_BuildDone(object sender, EventArgs e)
		{
			buildDone.Set();
		}

		private static void bldSys_Message(object sender, EventArgs e)
		{
			// Prints only the newest entry, once per event.
			if(bldSys.Messages.Count > 0)
				Console.WriteLine(bldSys.Messages[bldSys.Messages.Count-1]);
		}

	}
}
