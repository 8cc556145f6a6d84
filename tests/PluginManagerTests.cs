using System;
using System.IO;
using Cylerio.ObleNix.Plugins;
using Xunit;

namespace ObleNix.Tests
{
	public class SamplePlugin : IPlugin
	{
		public PluginInfo Info;
		public void GetPluginInfo(out PluginInfo info) { info = Info; }
		public void SetPluginInfo(PluginInfo info) { Info = info; }
		public object Settings { get { return null; } set { } }
		public void SaveSettings() { }
		public void LoadSettings() { }
		public void ResetSettings() { }
		public void Attach(IMainForm mainForm) { }
		public void Detach() { }
	}

	public class PluginManagerTests
	{
		private static string WritePlugin(string dir, string file, string className, bool enabled, string version)
		{
			string asm = AppFolder.Relative(typeof(SamplePlugin).Assembly.Location);
			File.WriteAllText(Path.Combine(dir, file),
				"<?xml version=\"1.0\"?>\n<PluginInfo><Name>" + file + "</Name><ClassName>" + className + "</ClassName><Assembly>" + asm
				+ "</Assembly><Enabled>" + (enabled ? "true" : "false") + "</Enabled><Version>" + version + "</Version></PluginInfo>");
			return Path.Combine(dir, file);
		}

		private static string NewDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), "plg" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		[Fact]
		public void LoadPlugins_LoadsEnabledSkipsDisabledAndRefusesOlderAssembly()
		{
			string dir = NewDir();
			WritePlugin(dir, "a.plugin.xml", "ObleNix.Tests.SamplePlugin", false, "0.0.0");
			string good = WritePlugin(dir, "b.plugin.xml", "ObleNix.Tests.SamplePlugin", true, "0.0.0");
			WritePlugin(dir, "c.plugin.xml", "ObleNix.Tests.SamplePlugin", true, "99.0.0");
			PluginManager pm = new PluginManager();
			pm.Initialize();
			pm.LoadPlugins(AppFolder.Relative(dir), false);

			Assert.Equal(1, pm.Plugins.Count);
			Assert.Equal("b.plugin.xml", ((SamplePlugin)pm.Plugins[0]).Info.Name);
			// keys count every file in order, loaded or skipped
			Assert.Equal(good, System.IO.Path.GetFullPath(((string)pm.PluginTable[1]).Replace('\\', '/')));
		}

		[Fact]
		public void LoadPlugins_ThrowsForOlderAssemblyOrUnknownClassWhenAsked()
		{
			string dir = NewDir();
			WritePlugin(dir, "c.plugin.xml", "ObleNix.Tests.SamplePlugin", true, "99.0.0");
			PluginManager pm = new PluginManager();
			Exception x = Assert.ThrowsAny<Exception>(() => pm.LoadPlugins(AppFolder.Relative(dir), true));
			Assert.Contains("does not match the required version", x.Message);

			dir = NewDir();
			WritePlugin(dir, "d.plugin.xml", "ObleNix.Tests.NoSuchPlugin", true, "0.0.0");
			x = Assert.ThrowsAny<Exception>(() => new PluginManager().LoadPlugins(AppFolder.Relative(dir), true));
			Assert.Contains("Could not find the plugin class name", x.Message);
		}

		[Fact]
		public void LoadPlugins_AFolderAfterOneWithADisabledPluginAddsItsPlugins()
		{
			string formats = NewDir();
			WritePlugin(formats, "a.plugin.xml", "ObleNix.Tests.SamplePlugin", false, "0.0.0");
			WritePlugin(formats, "b.plugin.xml", "ObleNix.Tests.SamplePlugin", true, "0.0.0");
			string tree = NewDir();
			WritePlugin(tree, "c.plugin.xml", "ObleNix.Tests.SamplePlugin", true, "0.0.0");
			PluginManager pm = new PluginManager();
			pm.Initialize();
			pm.LoadPlugins(AppFolder.Relative(formats), true);
			pm.LoadPlugins(AppFolder.Relative(tree), true);

			Assert.Equal(2, pm.Plugins.Count);
			Assert.Equal(2, pm.PluginTable.Count);
		}

		[Fact]
		public void Initialize_SecondCallThrowsUntilFreePlugins()
		{
			PluginManager pm = new PluginManager();
			pm.Initialize();
			Assert.ThrowsAny<Exception>(() => pm.Initialize());
			pm.FreePlugins();
			pm.Initialize();
		}
	}
}
