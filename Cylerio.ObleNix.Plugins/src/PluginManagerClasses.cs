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
		Critical,
		Warning,
		Error,
		Information,
		AppQuit,
		Medium,
		Minor,
		Normal,
		Low,
		Non_Fatal,
		Warn,
		caution,
		SilentError,
		CRITICAL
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

	/// <summary>
	/// A project format (MSI, MSM, PCP, CUB, UPD): makes new projects, attaches its menus and
	/// tree while a project of its format is open, and creates the build system for it.
	/// </summary>
	public interface IFormatPlugin
	{
		string Format {get;}
		string DisplayName {get;}
		string Description {get;}
		System.Drawing.Icon Icon {get;}
		IBuildSystem CreateBuildSystem();
		DataSet CreateNewProject(string projectDir, string projectName);
		void AssignProject(DataSet prj);
		void ProjectAttach();
		void ProjectDetach();
	}

	/// <summary>
	/// A page of the Project Explorer: its node, its image and the page it shows when selected.
	/// </summary>
	public interface ITreePlugin
	{
		string ShortName {get;}
		string LongName {get;}
		string Category {get;}
		string Description {get;}
		System.Drawing.Image Image {get;}
		void AttachTree();
		void DetachTree();
		void Selected(object sender, EventArgs e);
	}

	/// <summary>
	/// Builds a project of one format, per configuration or as a batch, reporting messages,
	/// progress and the end of the build through its events.
	/// </summary>
	public interface IBuildSystem
	{
		event EventHandler Message;
		event EventHandler ProgressChanged;
		event EventHandler BuildDone;

		DataSet Project {get;set;}
		string Configuration {get;set;}
		string[] Configurations {get;}
		int Progress {get;}
		bool IsRunning {get;}
		bool IsBatch {get;set;}
		string[] BatchConfigs {get;set;}
		bool Succeeded {get;}
		NETXP.Library.StringCollection Messages {get;}
		DateTime StartTime {get;}
		DateTime EndTime {get;}
		System.Collections.Specialized.StringCollection MergeModuleSearchPaths {get;set;}

		string GetDefaultConfig();
		string GetOutputPath(string config);
		string GetOutputFile(string config);
		void StartBuild();
		void StopBuild();
	}
}
