using System;
using System.Data;
using System.IO;

using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;

using NETXP.Win32;
using NETXP.Controls.Bars;
using NETXP.Library;
using Utility = Cylerio.ObleNix.Library.Utility;

namespace Cylerio.ObleNix.UI
{
	// this class defines a usercontrol which sets the merge modules that the
	// current merge module excludes, along with the excluded version ranges.
	public class CCMSMExclus : System.Windows.Forms.UserControl, ICenterControl
	{
		private IContainer components = null;
		private Panel ctlMainPanel;
		private Label ctlLabelMain;
		private ImageList cmpImgListTV;
		private CommandContextMenu cmpTreeContextMenu;
		private CommandBarSeparatorItem cmpCMSepA;
		private CommandBarButtonItem cmpCMAddmodule;
		private ModuleProperties ctlSelModuleInfo;
		private OpenFileDialog cmpOpenFileDialog;
		private TreeView ctlTreeView;
		private CommandBarButtonItem cmpCMRefresh;
		private PropertyGrid ctlPropertyGrid;
		private IMainForm mainForm = null;
		private DataSet project = null;
		private String SelectedModule = null;
		private bool machineChecking = false;

		// ================================================================================================
		// constructor 
		// ================================================================================================

		// description :     default constructor
		// arguments :      none

		public CCMSMExclus()
		{
			InitializeComponent();
		}

		// ================================================================================================
		// destructor
		// ================================================================================================

		// description :     destroys the module exclusions control and all of its contents
		// arguments :      disposing         boolean value indicating whether the object is disposing

		protected override void Dispose( bool disposing )
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		// ================================================================================================
		// generated code 
		// ================================================================================================

		// description :     initialises the associated form's components
		// arguments :      none

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		/// 
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCMSMExclus));
			this.ctlMainPanel = new System.Windows.Forms.Panel();
			this.ctlTreeView = new System.Windows.Forms.TreeView();
			this.cmpImgListTV = new System.Windows.Forms.ImageList(this.components);
			this.ctlLabelMain = new System.Windows.Forms.Label();
			this.ctlSelModuleInfo = new ModuleProperties();
			this.cmpTreeContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpCMAddmodule = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSepA = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMRefresh = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.ctlMainPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlMainPanel
			// 
			this.ctlMainPanel.Controls.Add(this.ctlTreeView);
			this.ctlMainPanel.Controls.Add(this.ctlLabelMain);
			this.ctlMainPanel.Controls.Add(this.ctlSelModuleInfo);
			this.ctlMainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlMainPanel.Location = new System.Drawing.Point(0, 0);
			this.ctlMainPanel.Name = "ctlMainPanel";
			this.ctlMainPanel.Size = new System.Drawing.Size(480, 376);
			this.ctlMainPanel.TabIndex = 1;
			// 
			// ctlTreeView
			// 
			this.ctlTreeView.CheckBoxes = true;
			this.ctlTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTreeView.HideSelection = false;
			this.ctlTreeView.ImageList = this.cmpImgListTV;
			this.ctlTreeView.Location = new System.Drawing.Point(0, 64);
			this.ctlTreeView.Name = "ctlTreeView";
			this.ctlTreeView.ShowLines = false;
			this.ctlTreeView.ShowPlusMinus = false;
			this.ctlTreeView.ShowRootLines = false;
			this.ctlTreeView.Size = new System.Drawing.Size(480, 128);
			this.ctlTreeView.Sorted = true;
			this.ctlTreeView.TabIndex = 5;
			this.ctlTreeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.ctlTreeView_AfterCheck);
			this.ctlTreeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlTreeView_MouseUp);
			this.ctlTreeView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlTreeView_KeyUp);
			this.ctlTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ctlTreeView_AfterSelect);
			// 
			// cmpImgListTV
			// 
			this.cmpImgListTV.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.cmpImgListTV.ImageSize = new System.Drawing.Size(16, 16);
			this.cmpImgListTV.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImgListTV.ImageStream")));
			this.cmpImgListTV.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ctlLabelMain
			// 
			this.ctlLabelMain.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLabelMain.Location = new System.Drawing.Point(0, 0);
			this.ctlLabelMain.Name = "ctlLabelMain";
			this.ctlLabelMain.Size = new System.Drawing.Size(480, 64);
			this.ctlLabelMain.TabIndex = 1;
			this.ctlLabelMain.Text = "Welcome to the Module Exclusions section. In this section you can set up merge mod" +
				"ule (MSM) exclusions for your merge module. You can select the merge modules tha" +
				"t your merge module is going to exclude.";
			this.ctlLabelMain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLabelMain.Visible = false;
			// 
			// ctlSelModuleInfo
			// 
			this.ctlSelModuleInfo.AutoScroll = true;
			this.ctlSelModuleInfo.BackColor = System.Drawing.SystemColors.Window;
			this.ctlSelModuleInfo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.ctlSelModuleInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ctlSelModuleInfo.ForeColor = System.Drawing.SystemColors.WindowText;
			this.ctlSelModuleInfo.Location = new System.Drawing.Point(0, 192);
			this.ctlSelModuleInfo.Name = "ctlSelModuleInfo";
			this.ctlSelModuleInfo.Size = new System.Drawing.Size(480, 184);
			this.ctlSelModuleInfo.TabIndex = 7;
			// 
			// cmpTreeContextMenu
			// 
			this.cmpTreeContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																								this.cmpCMAddmodule,
																								this.cmpCMSepA,
																								this.cmpCMRefresh});
			// 
			// cmpCMAddmodule
			// 
			this.cmpCMAddmodule.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMAddmodule.Image")));
			this.cmpCMAddmodule.Text = "Add &Module...";
			this.cmpCMAddmodule.Click += new System.EventHandler(this.cmpCMAddmodule_Click);
			// 
			// cmpCMRefresh
			// 
			this.cmpCMRefresh.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMRefresh.Image")));
			this.cmpCMRefresh.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.cmpCMRefresh.Text = "&Refresh";
			this.cmpCMRefresh.Click += new System.EventHandler(this.cmpCMRefresh_Click);
			// 
			// cmpOpenFileDialog
			// 
			this.cmpOpenFileDialog.DefaultExt = "msm";
			this.cmpOpenFileDialog.Filter = "Merge Modules|*.msm";
			this.cmpOpenFileDialog.RestoreDirectory = true;
			this.cmpOpenFileDialog.Title = "Select Merge Module";
			// 
			// CCMSMExclus
			// 
			this.Controls.Add(this.ctlMainPanel);
			this.Name = "CCMSMExclus";
			this.Size = new System.Drawing.Size(480, 376);
			this.ctlMainPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		// description :     assigns a reference to the main form
		// arguments :      m        reference to the main form object

		public void AssignMainForm( IMainForm m )
		{
			mainForm = m;
		}

		// ------------------------------------------------------------------------------------------------
		// description :     assigns a reference to a project object
		// arguments :      prj      reference to a project object

		public void AssignProject( DataSet prj )
		{
			project = prj;
		}

		// ------------------------------------------------------------------------------------------------
		// description :     attach the control to the main form 
		// arguments :      none

		public void Attach()
		{
			// setup the context menus
			Utility.AddPropertiesItem( cmpTreeContextMenu, mainForm );
			ctlPropertyGrid = mainForm.PropertyGrid; 
			// The handler is removed again in Detach; RefreshContents pairs the two so it is never
			// subscribed twice.
			ctlPropertyGrid.PropertyValueChanged+=new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
			Utility.AttachEditMenu( mainForm, cmpTreeContextMenu );

			// load updated info into the controls
			LoadData( false );
		}

		// ------------------------------------------------------------------------------------------------
		// description :     detach the control from the main form 
		// arguments :      none

		public void Detach()
		{
			// detach the context menus
			Utility.DelPropertiesItem( cmpTreeContextMenu );
			Utility.DetachEditMenus( mainForm );
			// A new delegate on the same method and target compares equal, so this removes the one
			// added in Attach.
			ctlPropertyGrid.PropertyValueChanged-=new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
		}

		// ------------------------------------------------------------------------------------------------
		// description :     forces a refresh by reloading the control
		// arguments :      none

		public void RefreshContents()
		{
			// Detach needs the grid set by a prior Attach, so this must not run before the control
			// is first attached.
			Detach();
			Attach();
		}

		// ================================================================================================
		// protected functions
		// ================================================================================================
		
		// ------------------------------------------------------------------------------------------------
		// description :     loads the module exclusion information into the controls
		// arguments :      ignoreCache		ignore and regenerate the cached values 

		private void LoadData( bool ignoreCache )
		{
			// clear out the selected module info
			ctlSelModuleInfo.ClearInfo();

			// populate the tree view
			PopulateTree( ignoreCache );
		}

		// ------------------------------------------------------------------------------------------------
		// description :     adds the merge modules found in a folder to the tree view
		// arguments :      searchPath		a string containing the name of the folder to search for merge modules

		private void PopulatePath( Cylerio.Support.Progress p, string searchPath, bool ignoreCache )
		{
			// A missing or unreadable folder throws here; PopulateTree catches it per folder so
			// the other folders still load.
			string [] paths = Directory.GetFiles( searchPath, "*.msm" );
			int n = 0;
			IntPtr hSumInfo;
			TreeNode newNode;
			ObjMergeModule mm;

			foreach( string path in paths )
			{
				p.Status.Text = path;
				// Integer percentage of files already done, e.g. 3 of 8 gives 37. An empty folder
				// skips the loop, so there is no division by zero.
				p.ProgressBar.Value = n * 100 / paths.Length;
				p.Refresh();

				hSumInfo = IntPtr.Zero;
				// A zero database handle makes the call open the summary stream straight from the
				// file path.
				API.MsiGetSummaryInformation( IntPtr.Zero, path, 0, ref hSumInfo );
				newNode = ctlTreeView.Nodes.Add( Utility.SummaryInfoGetStrProperty( hSumInfo, PropertyIDs.Subject ) );
				mm = new ObjMergeModule();
				mm.Author = Utility.SummaryInfoGetStrProperty( hSumInfo, PropertyIDs.Author );
				mm.Comments = Utility.SummaryInfoGetStrProperty( hSumInfo, PropertyIDs.Comments );
				mm.FullPath = path;
				mm.Name = newNode.Text;
				// Close the summary handle once its string properties are read; the extended info
				// below works from FullPath.
				API.MsiCloseHandle( hSumInfo );
				Utility.GetExtendedModuleInfo( ref mm, ignoreCache );
				newNode.Tag = mm; 
				// Exact, case-sensitive path match against the file picked through Add Module, so
				// the new module ends up selected.
				if( path.Equals( SelectedModule ) )
				{
					ctlTreeView.SelectedNode = newNode; 
				}

				n++;
			}
		}

		// ------------------------------------------------------------------------------------------------
		// description :     populates the treeview with a check mark
		// arguments :      none

		private void PopulateCheckMark( string moduleID, int language )
		{
			ObjMergeModule mm;
			foreach( TreeNode node in ctlTreeView.Nodes )
			{
				mm = (ObjMergeModule)(node.Tag);
				// Match on module ID and language together; the ID comparison is case-sensitive,
				// and every matching node is checked, not just the first.
				if( moduleID.Equals( mm.ModuleID ) && language.Equals( mm.Language ) )
				{
					// Raise the flag around the programmatic check so AfterCheck does not treat it
					// as a user click and add a second exclusion row.
					machineChecking = true;
					node.Checked = true;
					machineChecking = false;
				}
			}
		}

		// ------------------------------------------------------------------------------------------------
		// description :     populates the tree view with a list of modules
		// arguments :      ignoreCache		ignore and regenerate the cached values

		private void PopulateTree( bool ignoreCache )
		{
			ctlTreeView.SuspendLayout();
			// BeginUpdate holds off repainting while nodes are cleared and re-added; EndUpdate
			// below must always follow.
			ctlTreeView.BeginUpdate();
			ctlTreeView.Nodes.Clear();

			Cursor = Cursors.WaitCursor;

			Cylerio.Support.Progress p = new Cylerio.Support.Progress();
			p.Show();
			p.Text = "Loading Merge Modules";
			p.Status.Text = "Loading list of merge modules. Please wait...";
			p.ProgressBar.Value = 0;
			p.Refresh();

			foreach( String path in ((Settings)mainForm.SettingsObject).MergeModuleSearchPaths )
			{
				try
				{
					PopulatePath( p, path, ignoreCache );
				}
				catch( Exception ex )
				{
					mainForm.HandleException( ex, ErrorLevel.Normal );
				}
			}
			try
			{
				// The shared merge module folder is always searched after the configured folders;
				// if it is also configured, its modules are listed twice.
				PopulatePath( p, Environment.GetFolderPath( Environment.SpecialFolder.ProgramFiles ) + 
					"\\Common Files\\Merge Modules", ignoreCache );
			}
			catch( Exception ex )
			{
				mainForm.HandleException( ex, ErrorLevel.Normal );
			}

			p.Status.Text = "Done."; 
			p.ProgressBar.Value = 100;
			p.Refresh();

			// Checks are set only after all folders load, so exclusions match nodes from every
			// folder.
			DoChecking();

			ctlTreeView.ExpandAll();
			if( ctlTreeView.SelectedNode != null )
				ctlTreeView.SelectedNode.EnsureVisible();

			p.Close();
			Cursor = Cursors.Default;
			ctlTreeView.EndUpdate();
			ctlTreeView.ResumeLayout(false);
		}

		// ------------------------------------------------------------------------------------------------
		// description :     saves the module exclusion control's data
		// arguments :      none

		private void SaveData()
		{
			// notify the main form that the project file has changed
			mainForm.ProjectChanged();
		}

		// ------------------------------------------------------------------------------------------------
		// description :     pop-up the tree view's context menu
		// arguments :      sender		the parent control that fired this event
		//					e			event data for the keyboard event

		private void ctlTreeView_KeyUp( object sender, System.Windows.Forms.KeyEventArgs e )
		{
			if( (e.Shift && e.KeyCode.Equals( Keys.F10 )) || e.KeyCode.Equals( Keys.Apps ) )
			{
				// this event was caused by a shift+F10 or the menu key
				cmpTreeContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				// Keyboard invocation has no pointer position, so the menu opens at the tree's
				// top-left corner.
				cmpTreeContextMenu.Show( sender as Control, new Point( 0, 0 ) );
			}
		}

		// ------------------------------------------------------------------------------------------------
		// description :     pop-up the tree view's context menu
		// arguments :      sender		the parent control that fired this event
		//					e			event data for the mouse click

		private void ctlTreeView_MouseUp( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			// we need to be poke around to imitate the context menus
			if( e.Button == MouseButtons.Right )
			{
				TreeNode oldNode = ctlTreeView.SelectedNode;
				// Right-click moves the selection to the node under the cursor; over empty space
				// this is null and AfterSelect clears the panels.
				ctlTreeView.SelectedNode = ctlTreeView.GetNodeAt( e.X, e.Y );
				if( oldNode != ctlTreeView.SelectedNode )
					ctlTreeView_AfterSelect( ctlTreeView, new TreeViewEventArgs( ctlTreeView.SelectedNode ) );

				cmpTreeContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpTreeContextMenu.Show( sender as Control, new Point( e.X, e.Y ) );
			}
		}

		// ------------------------------------------------------------------------------------------------
		// description :     shows the selected module's info and its exclusion versions
		// arguments :      sender		the parent control that fired this event
		//					e			event data for the selection

		private void ctlTreeView_AfterSelect( object sender, System.Windows.Forms.TreeViewEventArgs e )
		{
			// Clear both views first so an unchecked node or a failed lookup leaves nothing from
			// the previous selection.
			ctlSelModuleInfo.ClearInfo();
			ctlPropertyGrid.SelectedObject = null;
			if( e.Node != null )
			{
				ctlSelModuleInfo.PopulateFromObject( e.Node.Tag );
				// The version range is editable only for modules that are currently excluded.
				if( e.Node.Checked )
				{
					try
					{
						string path, lcid;
						ObjMergeModule mm = (ObjMergeModule)e.Node.Tag;
						path = mm.ModuleID; 
						lcid = mm.Language.ToString();
						if( project.Tables["ModuleExclusion"].Select( "ExcludedID='"+path+"' AND ExcludedLanguage="+lcid ).Length>0 ) 
						{
							DataRow row = project.Tables["ModuleExclusion"].Select( "ExcludedID='"+path+"' AND ExcludedLanguage="+lcid )[0];
							ObjMSMExclus mme = new ObjMSMExclus();
							mme.MinVersion = row["ExcludedMinVersion"].ToString();
							mme.MaxVersion = row["ExcludedMaxVersion"].ToString();
							ctlPropertyGrid.SelectedObject = mme;
						}
					}
					catch( Exception ) {}
				}
			}
		}

		// ------------------------------------------------------------------------------------------------
		// description :     invokes the add module menu item and associated code
		// arguments :      sender		the parent control that fired this event
		//					e			event data for the mouse click

		private void cmpCMAddmodule_Click( object sender, System.EventArgs e )
		{
			if( cmpOpenFileDialog.ShowDialog(this) == DialogResult.OK )
			{
				string file = cmpOpenFileDialog.FileName; 
				string dir = Path.GetDirectoryName( file ); 
				foreach( string s in ((Settings)mainForm.SettingsObject).MergeModuleSearchPaths )
				{
					// Folders are compared case-insensitively; the shared folder is not in this
					// list, so picking from it adds it as a search path.
					if( s.ToLower().Equals( dir.ToLower() ) )
					{
						Msg.Notify( this, Application.ProductName, "The selected merge module already appears in the list." );
						return;
					}
				}

				((Settings)mainForm.SettingsObject).MergeModuleSearchPaths.Add( dir ); 
				SelectedModule = file; 
				LoadData( false );
			}
		}

		// ---------------------------------------------------------------------------------------------
		// description :     sets the check marks in the tree view from the project's exclusions
		// arguments :      none

		private void DoChecking()
		{
			// Clear every check first so that exclusions no longer in the table lose their marks;
			// the flag keeps AfterCheck from deleting rows.
			foreach( TreeNode node in ctlTreeView.Nodes )
			{
				machineChecking = true;
				node.Checked = false;
				machineChecking = false;
			}
			try
			{
				foreach( DataRow row in project.Tables["ModuleExclusion"].Rows )
				{
					// A language value that does not parse as an integer throws and ends the loop,
					// leaving later exclusions unchecked.
					PopulateCheckMark( row["ExcludedID"].ToString(), int.Parse( row["ExcludedLanguage"].ToString() ) );
				}
			}
			catch( Exception ) {}
		}

		// ------------------------------------------------------------------------------------------------
		// description :     add/remove exclusions based on tree view check marks
		// arguments :      sender		the parent control that fired this event
		//					e			event data for the check

		private void ctlTreeView_AfterCheck( object sender, System.Windows.Forms.TreeViewEventArgs e )
		{
			if( !machineChecking )
			{
				if( e.Node.Checked )
				{
					// get the currently selected module
					ObjMergeModule mm = (ObjMergeModule)e.Node.Tag;

					// The first ModuleSignature row identifies the module being authored; an empty
					// table throws here.
					string crMid = project.Tables["ModuleSignature"].Rows[0]["ModuleID"].ToString();
					string crLng = project.Tables["ModuleSignature"].Rows[0]["Language"].ToString();

					// Values follow the table's column order: this module's ID and language, then
					// the excluded module's ID and language, then min and max version. Both
					// versions start as the excluded module's own version, so the first range
					// covers that one version until edited in the grid.
					project.Tables["ModuleExclusion"].Rows.Add( 
						new Object[] { crMid, crLng, mm.ModuleID, mm.Language, mm.Version, mm.Version } );

					// save exclusion changes
					SaveData();

					// Rebuild every check from the table, so other nodes with the same module ID
					// and language, such as copies found in several folders, are checked too.
					DoChecking();
					// get the Properties for that module
					try
					{
						string path;
						int lcid;
						ObjMergeModule mme = (ObjMergeModule)e.Node.Tag;
						path = mme.ModuleID; 
						lcid = mme.Language;
						if( project.Tables["ModuleExclusion"].Select( "ExcludedID='"+path+"' AND ExcludedLanguage="+lcid ).Length>0 ) 
						{
							DataRow row = project.Tables["ModuleExclusion"].Select( "ExcludedID='"+path+"' AND ExcludedLanguage="+lcid )[0];
							ObjMSMExclus exclusion = new ObjMSMExclus();
							exclusion.MinVersion = row["ExcludedMinVersion"].ToString();
							exclusion.MaxVersion = row["ExcludedMaxVersion"].ToString();
							ctlTreeView.SelectedNode = e.Node;
							ctlPropertyGrid.SelectedObject = exclusion;
						}
					}
					catch( Exception ) {}
				}
				else
				{
					// get the currently selected module
					ObjMergeModule mm = (ObjMergeModule)e.Node.Tag;

					// Only the first matching row is removed; if another row matches, DoChecking
					// below checks the node again.
					project.Tables["ModuleExclusion"].Rows.Remove( 
						project.Tables["ModuleExclusion"].Select( 
						"ExcludedID='" + mm.ModuleID + "' AND ExcludedLanguage='" + mm.Language + "'")[0] );

					// save exclusion changes
					SaveData();

					DoChecking();

					ctlPropertyGrid.SelectedObject = null;
				}
			}
		}

		// ------------------------------------------------------------------------------------------------
		// description :     reloads the list of modules, regenerating the cached values
		// arguments :      sender		the parent control that fired this event
		//					e			event data for the mouse click

		private void cmpCMRefresh_Click(object sender, System.EventArgs e)
		{
			// Passing true regenerates each module's cached extended info instead of reusing it.
			LoadData( true );
		}

		// ---------------------------------------------------------------------------------------------
		// description :     updates the exclusion with versions updated by the property grid
		// arguments :      s		the parent control that fired this event
		//					e		event data for the settings value changing

		private void ctlPropertyGrid_PropertyValueChanged( object s, System.Windows.Forms.PropertyValueChangedEventArgs e )
		{
			// The grid belongs to the main form, so only ObjMSMExclus values shown for a selected
			// node are written back.
			if( ctlPropertyGrid.SelectedObject is ObjMSMExclus &&
				ctlTreeView.SelectedNode != null && ctlTreeView.SelectedNode.Tag != null )
			{
				try
				{
					ObjMSMExclus moo = (ObjMSMExclus)ctlPropertyGrid.SelectedObject;
					string path;
					int lcid;
					ObjMergeModule mme = (ObjMergeModule)ctlTreeView.SelectedNode.Tag;
					path = mme.ModuleID; 
					lcid = mme.Language;
					if( project.Tables["ModuleExclusion"].Select( "ExcludedID='"+path+"' AND ExcludedLanguage="+lcid ).Length>0 ) 
					{
						DataRow row = project.Tables["ModuleExclusion"].Select( "ExcludedID='"+path+"' AND ExcludedLanguage="+lcid )[0];
						// Both ends of the range are written back together, whichever one was
						// edited.
						row["ExcludedMinVersion"] = moo.MinVersion.ToString();
						row["ExcludedMaxVersion"] = moo.MaxVersion.ToString();
					}

					// save module changes
					SaveData();
				}
				catch( Exception ) {}

			}
		}	
	}
}
