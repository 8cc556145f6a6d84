/*
 * Finds "*.plugin.xml" descriptor files in a folder under the application startup directory and
 * deserializes each one into a PluginInfo. For each enabled descriptor it loads the named
 * assembly, checks that the assembly's version is at least the required one, and creates the named
 * class if it implements IPlugin. Each created plugin is added to Plugins, and PluginTable records
 * a numeric key for its descriptor file. Initialize throws on a second call unless FreePlugins has
 * run in between, because FreePlugins empties all three collections and resets the flag.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace Cylerio.ObleNix.Plugins
{
	[Serializable]
	public class PluginManager : MarshalByRefObject
	{
		public PluginCollection Plugins
		{
			get {return plugins;}
		}
		public Hashtable PluginTable
		{
			get {return pluginTable;}
		}

		private PluginCollection	plugins = new PluginCollection();
		/// <summary>
		/// Maps an assembly's full path to the loaded Assembly, so descriptors that name the same
		/// file load it only once.
		/// </summary>
		private Hashtable			assembliesLoaded = new Hashtable();
		/// <summary>
		/// Maps a key to a descriptor file path; skipped files still use up keys, so the keys do
		/// not line up with indexes in Plugins.
		/// </summary>
		private Hashtable			pluginTable = new Hashtable();

		public Hashtable AssembliesLoaded
		{
			get { return assembliesLoaded; }
		}
		private bool initialized = false;

		public PluginManager()
		{
		}
		public void Initialize()
		{
			if (initialized)
				throw new Exception("The plugin manager has already been initialized. This can be caused by an attempt to connect to a system more than once.");
			initialized = true;

			// Initialize makes new collections instead of clearing the old ones, so a collection
			// obtained earlier through a property keeps its contents.
			plugins = new PluginCollection();
			assembliesLoaded = new Hashtable();
			pluginTable = new Hashtable();
		}
		/// <summary>
		/// Returning null gives a remoted instance an unlimited lease, so the lease never runs out
		/// while clients hold a proxy.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}
		public void LoadPlugins(string shortpath, bool throwException)
		{
			// This call is outside every try block, so a missing folder throws whatever
			// throwException says.
			string path = Application.StartupPath + @"\" + shortpath;
			string[] plugin_files = Directory.GetFiles(path, "*.plugin.xml");
			int	count = plugin_files.Length;
			// Keys start after the highest key already in pluginTable, so a second call does not reuse
			// keys. Every file, loaded or skipped, advances the counter; with earlier keys 0 and 1,
			// a disabled first file and a good second one, the good one gets key 3.
			int pluginErrorCount = 0;
			foreach (int key in pluginTable.Keys)
				if (key >= pluginErrorCount)
					pluginErrorCount = key + 1;

			foreach (string plugin_file in plugin_files)
			{
				// Deserialize plugin-info
				XmlSerializer xs = new XmlSerializer(typeof(PluginInfo));

				PluginInfo info;
				try
				{
					// If the file cannot be read or parsed, the error is counted and the file is
					// skipped; with throwException set, the bare throw passes on the original
					// exception with its stack.
					using (TextReader tr = new StreamReader(plugin_file))
						info = (PluginInfo)xs.Deserialize(tr);
				}
				catch
				{
					pluginErrorCount++;
					if (throwException)
						throw;
					continue;
				}

				// A disabled descriptor is skipped silently, even when throwException is set.
				if (!info.Enabled)
				{
					pluginErrorCount++;
					continue;
				}
				// The assembly path is taken relative to the startup directory, not to the folder
				// that holds the descriptor.
				string fullPath = Application.StartupPath + @"\" + info.Assembly;

				Assembly a = null;
				if (!assembliesLoaded.Contains(fullPath))
				{
					try
					{
						a = Assembly.LoadFrom(fullPath);
						assembliesLoaded.Add(fullPath, a);
					}
					catch
					{
						// A path that fails to load is not cached, so every later descriptor that
						// names it tries the load again.
						if (throwException)
							throw;
						a = null;
					}
				}
				else a = (Assembly) assembliesLoaded[fullPath];

				if (a == null)
				{
					pluginErrorCount++;
					if (throwException)
						throw new Exception("Could not load plugin assembly: " + fullPath + ".");
					continue;
				}

				// Check version information
				Version aversion = a.GetName().Version;
				// The revision is dropped on both sides, so only major, minor and build are
				// compared.
				aversion = new Version(aversion.Major, aversion.Minor, aversion.Build);

				Version reqversion = new Version(info.Version);
				reqversion = new Version(reqversion.Major, reqversion.Minor, Math.Max(reqversion.Build, 0));

				// CompareTo is positive only when the required version is newer, so an assembly of
				// the same or a later version is accepted.
				if (reqversion.CompareTo(aversion)>0)
				{
					pluginErrorCount++;
					if (throwException)
						throw new Exception("The plugin assembly of " + info.Name + " version " + aversion.ToString() + " does not match the required version " + info.Version);
					continue;
				}
				
				Type t = a.GetType(info.ClassName);
				if (t == null)
				{
					pluginErrorCount++;
					if (throwException)
						throw new Exception("Could not find the plugin class name: " + info.ClassName + ".");
					continue;
				}
				// InterfaceFilter compares full type names as strings, so an interface matches by
				// its name and not by Type identity.
				TypeFilter tf = new TypeFilter(this.InterfaceFilter);
				Type[]	ix = t.FindInterfaces(tf, "Cylerio.ObleNix.Plugins.IPlugin");

				if (ix.Length == 0)
				{
					pluginErrorCount++;
					if (throwException)
						throw new Exception("The plugin " + info.Name + " does not implement IPlugin!");
					continue;
				}

				// Creates the object through its public parameterless constructor, looking up the
				// class name without regard to case.
				IPlugin i = (IPlugin) a.CreateInstance(info.ClassName, true);
				if (i == null)
				{
					pluginErrorCount++;
					if (throwException)
						throw new Exception("Failed to instantiate plugin " + info.Name);
					continue;
				}

				i.SetPluginInfo(info);
				plugins.Add(i);
				// The plugin gets the counter's current value as its key, and the line below
				// advances the counter for the next file.
				pluginTable.Add(pluginErrorCount, plugin_file);

				pluginErrorCount++;
			
			} // for each plugin file

		}

		/// <summary>
		/// Only the references are dropped; assemblies already loaded stay in the AppDomain,
		/// because an AppDomain cannot unload them.
		/// </summary>
		public void FreePlugins()
		{
			plugins.Clear();
			pluginTable.Clear();
			assembliesLoaded.Clear();
			initialized = false;
		}

		private bool InterfaceFilter(Type typeObj, Object criteriaObj)
		{
			if(typeObj.ToString() == criteriaObj.ToString())
				return true;
			else
				return false;
		}
	}

	/// <summary>
	/// A setter marks its property only when the new value differs from the stored one, so a new
	/// instance has every flag false. Deserializing &lt;Enabled&gt;false&lt;/Enabled&gt; therefore
	/// leaves shouldSerializeEnabled false, because false equals the field's default.
	/// </summary>
	[Serializable]
	public class PluginInfo
	{
		private string	p_name;
		private string  p_homepage;
		private string	p_publisher;
		private string	p_description;
		private string	p_classname;
		private string	p_assembly;
		private bool	p_enabled;
		private Version	p_version;

		/// <summary>
		/// Each flag pairs with the ShouldSerialize method of the same name; they are kept out of
		/// both serializers.
		/// </summary>
		[NonSerialized]
		[XmlIgnoreAttribute]
		public bool shouldSerializeName = false;
		[NonSerialized]
		[XmlIgnoreAttribute]
		public bool shouldSerializeHomepage = false;
		[NonSerialized]
		[XmlIgnoreAttribute]
		public bool shouldSerializePublisher = false;
		[NonSerialized]
		[XmlIgnoreAttribute]
		public bool shouldSerializeDescription = false;
		[NonSerialized]
		[XmlIgnoreAttribute]
		public bool shouldSerializeClassName = false;
		[NonSerialized]
		[XmlIgnoreAttribute]
		public bool shouldSerializeAssembly = false;
		[NonSerialized]
		[XmlIgnoreAttribute]
		public bool shouldSerializeEnabled = false;
		[NonSerialized]
		[XmlIgnoreAttribute]
		public bool shouldSerializeVersion = false;
		
		
		
		[System.ComponentModel.Category("Description"), 
		System.ComponentModel.Description("The name of the plugin.")]
		
		public string Name
		{
			get { return p_name; }
			set 
			{
				if (value!=p_name)
				{
					p_name = value;
					shouldSerializeName = true;
				}
			}
		}
		[System.ComponentModel.Category("Description"), 
		System.ComponentModel.Description("The home page URL of the publisher.")]
		public string Homepage
		{
			get { return p_homepage; }
			set 
			{
				if (value!=p_homepage)
				{
					p_homepage = value;
					shouldSerializeHomepage = true;
				}
			}
		}
		[System.ComponentModel.Category("Description"), 
		System.ComponentModel.Description("The name of the plugin's publisher.")]
		public string Publisher
		{
			get { return p_publisher; }
			set 
			{
				if (value!=p_publisher)
				{
					p_publisher = value;
					shouldSerializePublisher = true;
				}
			}
		}
		[System.ComponentModel.Category("Description"), 
		System.ComponentModel.Description("A brief description of the plugin and what it does.")]
		public string Description
		{
			get { return p_description; }
			set 
			{
				if (value!=p_description)
				{
					p_description = value;
					shouldSerializeDescription = true;
				}
			}
		}
		[System.ComponentModel.Category("Load Parameters"), 
		System.ComponentModel.Description("The fully qualified type name of the class implementing IPlugin.")]
		public string ClassName
		{
			get { return p_classname; }
			set 
			{
				if (value!=p_classname)
				{
					p_classname = value;
					shouldSerializeClassName = true;
				}
			}
		}
		[System.ComponentModel.Category("Load Parameters"), 
		System.ComponentModel.Description("The filename of the assembly containing the plugin.")]
		public string Assembly
		{
			get { return p_assembly; }
			set 
			{
				if (value!=p_assembly)
				{
					p_assembly = value;
					shouldSerializeAssembly = true;
				}
			}
		}
		[System.ComponentModel.Category("Load Parameters"), 
		System.ComponentModel.Description("Will the plugin be loaded?")]
		public bool Enabled
		{
			get { return p_enabled; }
			set 
			{
				if (value!=p_enabled)
				{
					p_enabled = value;
					shouldSerializeEnabled = true;
				}
			}
		}
		[System.ComponentModel.Category("Load Parameters"), 
		System.ComponentModel.Description("The required minimum version number of the assembly.")]
		public string Version
		{
			get { return p_version.ToString(); }
			set 
			{
				// Parses strings of the form major.minor[.build[.revision]] and throws if the
				// format is wrong. The value is stored as a Version, so the getter returns it
				// normalized, for example "01.2" comes back as "1.2". On the first set the field
				// is still null, so the values always count as different and the flag is set.
				if (new Version(value)!=p_version)
				{
					p_version = new Version(value);
					shouldSerializeVersion = true;
				}
			}
		}

		protected bool ShouldSerializeName()
		{return shouldSerializeName;}
		protected bool ShouldSerializeHomepage()
		{return shouldSerializeHomepage;}
		protected bool ShouldSerializePublisher()
		{return shouldSerializePublisher;}
		protected bool ShouldSerializeDescription()
		{return shouldSerializeDescription;}
		protected bool ShouldSerializeClassName()
		{return shouldSerializeClassName;}
		protected bool ShouldSerializeAssembly()
		{return shouldSerializeAssembly;}
		protected bool ShouldSerializeEnabled()
		{return shouldSerializeEnabled;}
		protected bool ShouldSerializeVersion()
		{return shouldSerializeVersion;}
	}

}
