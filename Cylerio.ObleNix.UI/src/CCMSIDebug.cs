/*
 * Runs a test install of the project's built Windows Installer package and shows it live, with a
 * diagnostic log pane above a table of installer properties. Attach merges the start, stop and
 * open-log commands into the main menu and a docked toolbar, then LoadData finds the package path
 * from the project's default build configuration and deletes any old log in the temp folder.
 * Starting opens the package on the UI thread and runs the INSTALL action on a worker thread. A
 * one-second timer rereads the log and the session's property table, switches the buttons, and
 * closes the package handle once the worker has ended.
 */
#region Using directives

using System;
using System.IO;
using System.Text;
using System.Data;
using System.Threading;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cylerio.ObleNix.Library; 
using Cylerio.ObleNix.Plugins;
using NETXP.Library;
using NETXP.Controls;
using NETXP.Controls.Bars; 
using NETXP.Win32; 
using Microsoft.Win32; 
#endregion

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Status log and debugging output for any windows-installer based project.
	/// </summary>
	public class CCMSIDebug : UserControl , ICenterControl
	{
		#region Designer Implementation code

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList cmpImgList;
		private System.Windows.Forms.ColumnHeader cmpWatchProp;
		private System.Windows.Forms.ColumnHeader cmpWatchValue;
		private NETXP.Controls.Bars.CommandContextMenu cmpContextMenuTree;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMStartdebugging;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMStopdebugging;
		private NETXP.Controls.Bars.CommandBar ctlToolbar;
		private System.Windows.Forms.Timer cmpDebugTimer;
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSepA;
		private System.Windows.Forms.ListView ctlProperties;
		private System.Windows.Forms.RichTextBox ctlLog;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMOpenlog;
		private System.Windows.Forms.Label ctlLabel;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMTest;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCMSIDebug));
			this.cmpImgList = new System.Windows.Forms.ImageList(this.components);
			this.ctlProperties = new System.Windows.Forms.ListView();
			this.cmpWatchProp = new System.Windows.Forms.ColumnHeader();
			this.cmpWatchValue = new System.Windows.Forms.ColumnHeader();
			this.cmpContextMenuTree = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpCMStartdebugging = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMStopdebugging = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSepA = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMOpenlog = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.ctlToolbar = new NETXP.Controls.Bars.CommandBar();
			this.cmpCMTest = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpDebugTimer = new System.Windows.Forms.Timer(this.components);
			this.ctlLog = new System.Windows.Forms.RichTextBox();
			this.ctlLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.ctlToolbar)).BeginInit();
			this.SuspendLayout();
			// 
			// cmpImgList
			// 
			this.cmpImgList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.cmpImgList.ImageSize = new System.Drawing.Size(16, 16);
			this.cmpImgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImgList.ImageStream")));
			this.cmpImgList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ctlProperties
			// 
			this.ctlProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							this.cmpWatchProp,
																							this.cmpWatchValue});
			this.ctlProperties.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ctlProperties.FullRowSelect = true;
			this.ctlProperties.GridLines = true;
			this.ctlProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.ctlProperties.HideSelection = false;
			this.ctlProperties.LargeImageList = this.cmpImgList;
			this.ctlProperties.Location = new System.Drawing.Point(4, 140);
			this.ctlProperties.MultiSelect = false;
			this.ctlProperties.Name = "ctlProperties";
			this.ctlProperties.Size = new System.Drawing.Size(472, 232);
			this.ctlProperties.SmallImageList = this.cmpImgList;
			this.ctlProperties.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.ctlProperties.TabIndex = 1;
			this.ctlProperties.View = System.Windows.Forms.View.Details;
			// 
			// cmpWatchProp
			// 
			this.cmpWatchProp.Text = "Property";
			this.cmpWatchProp.Width = 145;
			// 
			// cmpWatchValue
			// 
			this.cmpWatchValue.Text = "Value";
			this.cmpWatchValue.Width = 192;
			// 
			// cmpContextMenuTree
			// 
			this.cmpContextMenuTree.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																								 this.cmpCMStartdebugging,
																								 this.cmpCMStopdebugging,
																								 this.cmpCMSepA,
																								 this.cmpCMOpenlog});
			// 
			// cmpCMStartdebugging
			// 
			this.cmpCMStartdebugging.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMStartdebugging.Image")));
			this.cmpCMStartdebugging.Text = "&Start Debugging";
			this.cmpCMStartdebugging.Click += new System.EventHandler(this.cmpCMStartdebugging_Click);
			// 
			// cmpCMStopdebugging
			// 
			this.cmpCMStopdebugging.Enabled = false;
			this.cmpCMStopdebugging.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMStopdebugging.Image")));
			this.cmpCMStopdebugging.Text = "Sto&p Debugging";
			this.cmpCMStopdebugging.Click += new System.EventHandler(this.cmpCMStopdebugging_Click);
			// 
			// cmpCMOpenlog
			// 
			this.cmpCMOpenlog.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMOpenlog.Image")));
			this.cmpCMOpenlog.Text = "Open MSI &Log...";
			this.cmpCMOpenlog.Click += new System.EventHandler(this.cmpCMOpenlog_Click);
			// 
			// ctlToolbar
			// 
			this.ctlToolbar.AllowClose = false;
			this.ctlToolbar.BackColor = System.Drawing.Color.Transparent;
			this.ctlToolbar.CustomizeText = "&Customize Toolbar...";
			this.ctlToolbar.EnableCustomize = false;
			this.ctlToolbar.ID = 4908;
			this.ctlToolbar.Location = new System.Drawing.Point(230, 176);
			this.ctlToolbar.Margins.Bottom = 1;
			this.ctlToolbar.Margins.Left = 1;
			this.ctlToolbar.Margins.Right = 1;
			this.ctlToolbar.Margins.Top = 1;
			this.ctlToolbar.Name = "ctlToolbar";
			this.ctlToolbar.Position = 200;
			this.ctlToolbar.RowNumber = 1;
			this.ctlToolbar.TabIndex = 3;
			this.ctlToolbar.TabStop = false;
			this.ctlToolbar.Text = "Debugging";
			// 
			// cmpCMTest
			// 
			this.cmpCMTest.Text = null;
			// 
			// cmpDebugTimer
			// 
			this.cmpDebugTimer.Enabled = true;
			this.cmpDebugTimer.Interval = 1000;
			this.cmpDebugTimer.Tick += new System.EventHandler(this.cmpDebugTimer_Tick);
			// 
			// ctlLog
			// 
			this.ctlLog.DetectUrls = false;
			this.ctlLog.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlLog.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ctlLog.HideSelection = false;
			this.ctlLog.Location = new System.Drawing.Point(4, 27);
			this.ctlLog.Name = "ctlLog";
			this.ctlLog.ReadOnly = true;
			this.ctlLog.Size = new System.Drawing.Size(472, 113);
			this.ctlLog.TabIndex = 4;
			this.ctlLog.Text = "";
			// 
			// ctlLabel
			// 
			this.ctlLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLabel.Location = new System.Drawing.Point(4, 4);
			this.ctlLabel.Name = "ctlLabel";
			this.ctlLabel.Size = new System.Drawing.Size(472, 23);
			this.ctlLabel.TabIndex = 5;
			this.ctlLabel.Text = "MSI Diagnostic Log:";
			// 
			// CCMSIDebug
			// 
			this.Controls.Add(this.ctlLog);
			this.Controls.Add(this.ctlToolbar);
			this.Controls.Add(this.ctlProperties);
			this.Controls.Add(this.ctlLabel);
			this.DockPadding.All = 4;
			this.Name = "CCMSIDebug";
			this.Size = new System.Drawing.Size(480, 376);
			((System.ComponentModel.ISupportInitialize)(this.ctlToolbar)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#region Constructor/Destructor
		public CCMSIDebug()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		#endregion
		#region ICenterControl implementation
		/// <summary>
		/// Connects the specified main form to this control. The main form object 
		/// may be to perform global interface operations or external interaction 
		/// from this control.
		/// </summary>
		public void AssignMainForm(IMainForm m)
		{
			// Attach, Detach and SaveData use this field, so it must be set before Attach is
			// called.
			mainForm = m;
		}

		/// <summary>
		/// This method passes the "project" dataset to the control, which is 
		/// where much of the functionality of this control derives from.  
		/// </summary>
		public void AssignProject(DataSet prj)
		{
			project = prj;
		}

		/// <summary>
		/// Add any custom constraints or views to the XML schema for the Project to 
		/// facilitate the handling of this functionality.
		/// </summary>
		public void Attach()
		{
			// These menu items appear in two places: under the fifth main-menu entry after a new
			// separator, and on the docked toolbar.
			CommandContextMenu cm = cmpContextMenuTree;

			CommandBarItemCollection menu; 
			CommandBarButtonItem miProject = mainForm.MainMenu.Items[4] as CommandBarButtonItem;
			// If that main-menu entry is not a CommandBarButtonItem, the menu is left alone and
			// only the toolbar gets the commands.
			if (miProject != null) 
			{
				menu = miProject.Items;
				menu.Add (new CommandBarSeparatorItem() );
				foreach (CommandBarItem ci in cm.Items)
				{
					menu.Add(ci); 
				}
			}

			// The toolbar is emptied first so that a second Attach, as RefreshContents does, does
			// not add the commands twice.
			ctlToolbar.Items.Clear();
			foreach (CommandBarItem ci in cmpContextMenuTree.Items)
			{
				ctlToolbar.Items.Add(ci); 
			}
			ctlToolbar.Renderer = mainForm.CommandBarManager.Renderer;
			mainForm.CommandBarManager.TopDock.Controls.Add(ctlToolbar);
			// LoadData reads the project, so AssignProject must also have been called before
			// Attach.
			LoadData();
		}

		/// <summary>
		/// Removes any custom modifications to the environment that were added with 
		/// the <c>Attach</c> method.
		/// </summary>
		public void Detach()
		{
			ctlToolbar.Hide(); 
			CommandBarItemCollection menu;
			CommandBarButtonItem miProject = mainForm.MainMenu.Items[4] as CommandBarButtonItem;
			if (miProject != null) 
			{
				menu = miProject.Items;
				// Every item after the first two is removed, which covers the separator and
				// commands that Attach added. Any other items after index 2 are removed too.
				while (menu.Count > 2) 
				{
					menu.RemoveAt(2); 
				}
			}
		}

		/// <summary>
		/// Refreshes the entire control (or container in which it resides).
		/// </summary>
		public void RefreshContents()
		{ // a simple method for reloading the visual interface.
			// Detach hides the toolbar but leaves its items, and Attach then clears and refills
			// it.
			Detach(); 
			Attach(); 
		}
		#endregion

		#region private data/methods/events
		Cylerio.ObleNix.Plugins.IMainForm mainForm; // a copy of the main form object. Notice the interface that's exposed
		DataSet project;      // a copy of the project (see dataset.cs).
		#endregion

		private void LoadData()
		{ // opportunity to load project settings into the interface
			if (project.Tables.Contains ("ASBuildConfig")) 
			{
				// The default configuration's name is looked up, and then its row in
				// ASBuildConfig, with single quotes doubled so the name stays valid inside the
				// Select filter.
				DataRow[] configs = project.Tables["ASConfig"].Select ("Name='DefaultBuildConfig'");
				if (configs.Length > 0)
				{
					string buildconfig = configs[0]["Value"].ToString(); 
					DataRow[] builds = project.Tables ["ASBuildConfig"].Select ("Name='" + buildconfig.Replace ("'", "''") + "'"); 
					DataRow build = builds.Length > 0 ? builds[0] : null; 
					// For example, OutputPath "C:\Out\" and OutputFile "Setup.msi" give
					// "C:\Out\DISK1\Setup.msi". If no build row matches, fullPath is null,
					// File.Exists returns false, and the user gets the notice to build first.
					fullPath = (build == null) ? null : build["OutputPath"].ToString() + 
						"DISK1\\" + build["OutputFile"].ToString(); // assume a single-disk architecture
					if (!File.Exists (fullPath)) 
					{
						Msg.Notify (this, Application.ProductName,
							"You must first build the current configuration in order to debug it."); 
						fullPath=null;
					}
				}
				else 
				{
					Msg.Notify (this, Application.ProductName, 
						"You must create a build configuration in order to build this project. To create a " + 
						"new build configuration, select the Distribution view in the Project Explorer, " + 
						"right-click the tree and choose New Configuration."); 
				}
			}
			try 
			{
				// This clears the previous run's log so the pane does not show stale text. A
				// failed delete is ignored.
				File.Delete (Path.GetTempPath() + "MSILOG.TXT"); 
			}
			catch (Exception){}
		}
		private void SaveData()
		{ // if project has been modified somehow, you can save work out of the interface
			mainForm.ProjectChanged (); 
		}

		void AutoStart()
		{
			// A nonzero handle means a run is still open, so a second start does nothing until the
			// timer has closed the handle.
			if (prodHandle != IntPtr.Zero)
				return; 
			// The flag is reset before the worker starts, so the timer cannot see the previous
			// run's true value and close the new handle early.
			installDone = false;
			API.MsiOpenPackage (fullPath, ref prodHandle); 
			API.MsiEnableLog ( 1, Path.GetTempPath() + "MSILOG.TXT", 2); // START, Log, Attributes
			installThread = new Thread ( new ThreadStart (DoInstall)); 
			installThread.Start (); 
		}

		void DoInstall()
		{
			// This call runs on the worker thread and blocks until the installer finishes. The
			// flag below then tells the timer that the handle can be closed.
			API.MsiDoAction (prodHandle, "INSTALL");
			installDone = true; 
		}

		private void cmpCMStartdebugging_Click(object sender, System.EventArgs e)
		{
			AutoStart (); 
		}

		private void cmpCMStopdebugging_Click(object sender, System.EventArgs e)
		{
			// With no open package there is no worker thread to abort.
			if (prodHandle != IntPtr.Zero)
			{
				installThread.Abort (); 
				// This lets a tick close the package handle once the worker has ended.
				installDone = true; 
			}
		}

		/// <summary>
		/// prodHandle is nonzero while a package is open. The worker thread and the timer both use
		/// it, and only the timer resets it to zero. installDone is written by the worker or the
		/// stop handler and read by the timer.
		/// </summary>
		private IntPtr prodHandle = IntPtr.Zero;
		string fullPath; 
		bool installDone = false; 
		Thread installThread; 

		private void RefreshPropertiesAndLog()
		{
			if (prodHandle == IntPtr.Zero) return; 
			string path = Path.GetTempPath() + "MSILOG.TXT";
			if (File.Exists (path))
			{
				// FileShare.ReadWrite lets the log be read while the installer still has it open
				// for writing.
				StreamReader strmReader = new StreamReader(new FileStream (path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)); 
				string str = strmReader.ReadToEnd(); 
				// The text is replaced only when it has changed, so an unchanged log is not
				// reloaded on every tick.
				if (!str.Equals (ctlLog.Text))
				{
					ctlLog.Text = str; 
				}
				strmReader.Close(); 
			}
			
			// query the data in the database
			IntPtr hDatabase = IntPtr.Zero;
			IntPtr h = prodHandle;
			hDatabase = API.MsiGetActiveDatabase(h);
			IntPtr hView = IntPtr.Zero; 
			// _Property holds the live property values of the running session, read through its
			// active database.
			API.MsiDatabaseOpenView (hDatabase, "SELECT * FROM _Property", ref hView);
			IntPtr hData = IntPtr.Zero;
			API.MsiViewExecute (hView, IntPtr.Zero); 
			ctlProperties.Items.Clear();
			int result; 
			// The loop ends on ERROR_NO_MORE_ITEMS, or early on any other error code.
			while ((result = API.MsiViewFetch (hView, ref hData))!= API.ERROR_NO_MORE_ITEMS)
			{
				if (result != API.ERROR_SUCCESS) break;
				StringBuilder sb = new StringBuilder();
				// Each string is read in two passes. The first call, with size 0, returns the
				// needed length without the terminator. That length plus one sizes the second
				// buffer, so an 11-character name gets a 12-character buffer.
				int size=0;
				API.MsiRecordGetString(hData, 1, sb, ref size);
				size++;
				sb = new StringBuilder(size); 
				API.MsiRecordGetString(hData, 1, sb, ref size);
				string prop = sb.ToString();
				sb = new StringBuilder(); 
				size = 0; 
				API.MsiRecordGetString(hData, 2, sb, ref size); 
				size++; 
				sb = new StringBuilder(size); 
				API.MsiRecordGetString(hData, 2, sb, ref size);
				ctlProperties.Items.Add (new ListViewItem (new string[] {prop, sb.ToString()}, 0));
				API.MsiCloseHandle (hData);
				hData = IntPtr.Zero;
			}
			API.MsiCloseHandle (hData);
			API.MsiViewClose (hView); 
			API.MsiCloseHandle (hView);
			API.MsiCloseHandle(hDatabase);
		}

		private void cmpDebugTimer_Tick(object sender, System.EventArgs e)
		{
			// The handle is closed here on the UI thread, only after the worker has set
			// installDone and the worker thread has ended. Clearing prodHandle marks the panel idle and lets AutoStart run again.
			if ((prodHandle != IntPtr.Zero) && installDone && !installThread.IsAlive)
			{
				// This final read captures the log and properties at the end of the run, before
				// the handle is closed.
				RefreshPropertiesAndLog(); // the end of the run, which may come before any tick
				API.MsiCloseHandle (prodHandle);
				prodHandle = IntPtr.Zero; 
			}
			if (prodHandle != IntPtr.Zero)
			{
				// The buttons are switched only when their state is wrong, not set again on every
				// tick.
				if (!cmpCMStopdebugging.Enabled)
				{
					cmpCMStartdebugging.Enabled = false; 
					cmpCMStopdebugging.Enabled = true; 
				}
			}
			else 
			{
				if (cmpCMStopdebugging.Enabled)
				{
					cmpCMStartdebugging.Enabled = true; 
					cmpCMStopdebugging.Enabled = false; 
				}
			}
			RefreshPropertiesAndLog();
		}

		private void cmpCMOpenlog_Click(object sender, System.EventArgs e)
		{
			try 
			{
				// This opens the same temp log file with the shell's default program. Any failure,
				// such as a missing file, goes to the main form's exception handler.
				Process.Start (Path.GetTempPath() + "MSILOG.TXT"); 
			}
			catch (System.Exception ex)
			{
				mainForm.HandleException (ex, ErrorLevel.caution); 
			}
		}
	}
}
