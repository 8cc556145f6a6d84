using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

using NETXP.Controls.Bars;
using NETXP.Controls.Docking;

namespace Cylerio.ObleNix.Plugins
{
	/// <summary>
	/// Tells the host how severely to treat an exception passed to HandleException.
	/// </summary>
	public enum ErrorLevel
	{
		Ignore,
		Notify,
		Critical
	}
	
	/// <summary>
	/// Host-window surface an add-in receives in Attach; it exposes the main controls, project data
	/// and docking and bar managers.
	/// </summary>
	public interface IMainForm
	{
		ContainerControl	CentralControl {get;}

		System.Data.DataSet Project {get;}
		CommandBarManager	CommandBarManager {get;}
		DockingManager		DockingManager {get;}
		CommandBar			ToolBar {get;}
		CommandBar			MainMenu {get;}
		NETXP.Controls.Bars.StatusBar	StatusBar {get;}
		ListView			TaskList {get;}
		ComboBox			OutputCombo {get;}
		TextBox				OutputText {get;}
		TreeView			ProjectExplorer {get;}
		PropertyGrid		PropertyGrid {get;}
		Form				FormObject {get;}

		PluginManager		PluginManager {get;}

		object				SettingsObject {get;}
	
		void HandleException(Exception x, ErrorLevel level);
		void Scale(System.Drawing.Font oldFont, System.Drawing.Font newFont);
		void GetLicenseDetails(out int copies, out string serial);
		DockObject GetDockContent(string title);
		void ProjectChanged();
		void ClearCentralControl();

		event EventHandler				DocumentClosed;
		event EventHandler				DocumentOpened;
	}

	/// <summary>
	/// Contract every add-in class must implement; LoadPlugins calls SetPluginInfo right after
	/// creating the instance and before adding it.
	/// </summary>
	public interface IPlugin
	{
		void GetPluginInfo(out PluginInfo info);
		void SetPluginInfo(PluginInfo info);
		object Settings {get;set;}
		void SaveSettings();
		void LoadSettings();
		void ResetSettings();
		void Attach(IMainForm mainForm);
		void Detach();
	}
}
