/*
 * Lists the dependencies of a setup project's source files that the project does not yet cover,
 * and adds the ones the user checks to the project's DataSet. A scan takes each executable-type
 * file in ASFileSrc and runs an external scanner that writes one dependency name per line to a
 * temp text file. Each name is then listed as either a cached merge module (image 0) or a file
 * found on disk (image 1), unless it is filtered out or already served by the scanned file's
 * features. Checking items mirrors the check to items with the same Tag and to related modules;
 * the Add button is enabled while anything is checked. Adding writes Component, File,
 * FeatureComponents and ASFileSrc rows or module entries, then rescans; AssignProject must come
 * before Attach or a scan.
 */
namespace Cylerio.ObleNix.UI
{
	using System;
	using System.IO;
	using System.Data;
	using System.Text;
	using System.Drawing;
	using Cylerio.ObleNix.Library;
	using System.Windows.Forms;
	using System.Collections.Specialized;
	using StringCollection = System.Collections.Specialized.StringCollection;
	using System.ComponentModel;
	using NETXP.Win32;
	using NETXP.Library;
	using Utility = Cylerio.ObleNix.Library.Utility;
	using NETXP.Forms;
	using NETXP.Controls;

	public class CCDependencies : System.Windows.Forms.UserControl, Cylerio.ObleNix.Library.ICenterControl
	{
		#region Declarations
		/// <summary>
		/// Host form; used only by SaveData to report that the project changed.
		/// </summary>
		private Cylerio.ObleNix.Plugins.IMainForm mainForm = null;
		//Current project
		private DataSet project = null;
		//This member variable helps to avoid excessive recursion between array and browse Checked managers
		bool machineCheck = false;
		#endregion Declarations

		#region CCFileProp
		private System.Windows.Forms.Panel ctlMainPanel;
		private System.Windows.Forms.Label ctlLabelMain;
		private System.Windows.Forms.ImageList cmpImgListLV;
		private System.Windows.Forms.Label ctlLabelStatus;
		private System.Windows.Forms.ProgressBar ctlProgress;
		private NETXP.Controls.XPButton ctlBtnScan;
		/// <summary>
		/// Each item holds the dependency name as Text, the scanned file's full path as SubItems[1]
		/// and its File key as SubItems[2], which has no column of its own. Tag holds the resolved
		/// disk path for files, or the CachedMSMInfo key for modules.
		/// </summary>
		private System.Windows.Forms.ListView ctlDependencies;
		private System.Windows.Forms.ColumnHeader cmpColDepName;
		private System.Windows.Forms.Panel ctlPanelButtons;
		private NETXP.Controls.XPButton ctlBtnSelectAll;
		private NETXP.Controls.XPButton ctlBtnDeselectAll;
		private System.Windows.Forms.Panel ctlScanPanel;
		private System.Windows.Forms.Label ctlBlankLabel;
		private System.Windows.Forms.Label ctlBottomBlankLabel;
		/// <summary>
		/// When checked, dependency names found in the Depscan.filter list are not offered as plain
		/// files.
		/// </summary>
		private System.Windows.Forms.CheckBox ctlUseFilter;
		private System.Windows.Forms.ColumnHeader cmpColFile;
		private System.Windows.Forms.Label ctlLblLeft;
		private System.Windows.Forms.Label ctlLblRight;
		private NETXP.Controls.XPButton ctlBtnAddToProject;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public CCDependencies()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCDependencies));
			this.ctlMainPanel = new System.Windows.Forms.Panel();
			this.ctlDependencies = new System.Windows.Forms.ListView();
			this.cmpColDepName = new System.Windows.Forms.ColumnHeader();
			this.cmpColFile = new System.Windows.Forms.ColumnHeader();
			this.cmpImgListLV = new System.Windows.Forms.ImageList(this.components);
			this.ctlBlankLabel = new System.Windows.Forms.Label();
			this.ctlBottomBlankLabel = new System.Windows.Forms.Label();
			this.ctlPanelButtons = new System.Windows.Forms.Panel();
			this.ctlBtnAddToProject = new NETXP.Controls.XPButton();
			this.ctlBtnDeselectAll = new NETXP.Controls.XPButton();
			this.ctlBtnSelectAll = new NETXP.Controls.XPButton();
			this.ctlScanPanel = new System.Windows.Forms.Panel();
			this.ctlProgress = new System.Windows.Forms.ProgressBar();
			this.ctlBtnScan = new NETXP.Controls.XPButton();
			this.ctlUseFilter = new System.Windows.Forms.CheckBox();
			this.ctlLabelStatus = new System.Windows.Forms.Label();
			this.ctlLabelMain = new System.Windows.Forms.Label();
			this.ctlLblLeft = new System.Windows.Forms.Label();
			this.ctlLblRight = new System.Windows.Forms.Label();
			this.ctlMainPanel.SuspendLayout();
			this.ctlPanelButtons.SuspendLayout();
			this.ctlScanPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlMainPanel
			// 
			this.ctlMainPanel.Controls.Add(this.ctlDependencies);
			this.ctlMainPanel.Controls.Add(this.ctlBlankLabel);
			this.ctlMainPanel.Controls.Add(this.ctlBottomBlankLabel);
			this.ctlMainPanel.Controls.Add(this.ctlPanelButtons);
			this.ctlMainPanel.Controls.Add(this.ctlScanPanel);
			this.ctlMainPanel.Controls.Add(this.ctlUseFilter);
			this.ctlMainPanel.Controls.Add(this.ctlLabelStatus);
			this.ctlMainPanel.Controls.Add(this.ctlLabelMain);
			this.ctlMainPanel.Controls.Add(this.ctlLblLeft);
			this.ctlMainPanel.Controls.Add(this.ctlLblRight);
			this.ctlMainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlMainPanel.Location = new System.Drawing.Point(0, 0);
			this.ctlMainPanel.Name = "ctlMainPanel";
			this.ctlMainPanel.Size = new System.Drawing.Size(480, 376);
			this.ctlMainPanel.TabIndex = 1;
			// 
			// ctlDependencies
			// 
			this.ctlDependencies.CheckBoxes = true;
			this.ctlDependencies.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							  this.cmpColDepName,
																							  this.cmpColFile});
			this.ctlDependencies.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlDependencies.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.ctlDependencies.HideSelection = false;
			this.ctlDependencies.LargeImageList = this.cmpImgListLV;
			this.ctlDependencies.Location = new System.Drawing.Point(8, 81);
			this.ctlDependencies.MultiSelect = false;
			this.ctlDependencies.Name = "ctlDependencies";
			this.ctlDependencies.Size = new System.Drawing.Size(464, 263);
			this.ctlDependencies.SmallImageList = this.cmpImgListLV;
			this.ctlDependencies.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.ctlDependencies.TabIndex = 5;
			this.ctlDependencies.View = System.Windows.Forms.View.Details;
			this.ctlDependencies.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.ctlDependencies_ItemCheck);
			// 
			// cmpColDepName
			// 
			this.cmpColDepName.Text = "Dependency Name";
			this.cmpColDepName.Width = 150;
			// 
			// cmpColFile
			// 
			this.cmpColFile.Text = "File Having This Dependency";
			this.cmpColFile.Width = 200;
			// 
			// cmpImgListLV
			// 
			this.cmpImgListLV.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.cmpImgListLV.ImageSize = new System.Drawing.Size(16, 16);
			this.cmpImgListLV.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImgListLV.ImageStream")));
			this.cmpImgListLV.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ctlBlankLabel
			// 
			this.ctlBlankLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlBlankLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlBlankLabel.Location = new System.Drawing.Point(8, 73);
			this.ctlBlankLabel.Name = "ctlBlankLabel";
			this.ctlBlankLabel.Size = new System.Drawing.Size(464, 8);
			this.ctlBlankLabel.TabIndex = 9;
			// 
			// ctlBottomBlankLabel
			// 
			this.ctlBottomBlankLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ctlBottomBlankLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlBottomBlankLabel.Location = new System.Drawing.Point(8, 344);
			this.ctlBottomBlankLabel.Name = "ctlBottomBlankLabel";
			this.ctlBottomBlankLabel.Size = new System.Drawing.Size(464, 8);
			this.ctlBottomBlankLabel.TabIndex = 10;
			// 
			// ctlPanelButtons
			// 
			this.ctlPanelButtons.Controls.Add(this.ctlBtnAddToProject);
			this.ctlPanelButtons.Controls.Add(this.ctlBtnDeselectAll);
			this.ctlPanelButtons.Controls.Add(this.ctlBtnSelectAll);
			this.ctlPanelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ctlPanelButtons.Location = new System.Drawing.Point(8, 352);
			this.ctlPanelButtons.Name = "ctlPanelButtons";
			this.ctlPanelButtons.Size = new System.Drawing.Size(464, 24);
			this.ctlPanelButtons.TabIndex = 7;
			// 
			// ctlBtnAddToProject
			// 
			this.ctlBtnAddToProject.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlBtnAddToProject.Enabled = false;
			this.ctlBtnAddToProject.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnAddToProject.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnAddToProject.Image")));
			this.ctlBtnAddToProject.Location = new System.Drawing.Point(0, 0);
			this.ctlBtnAddToProject.Name = "ctlBtnAddToProject";
			this.ctlBtnAddToProject.Size = new System.Drawing.Size(160, 24);
			this.ctlBtnAddToProject.TabIndex = 2;
			this.ctlBtnAddToProject.Text = "&Add To Project";
			this.ctlBtnAddToProject.Click += new System.EventHandler(this.ctlBtnAddToProject_Click);
			// 
			// ctlBtnDeselectAll
			// 
			this.ctlBtnDeselectAll.Dock = System.Windows.Forms.DockStyle.Right;
			this.ctlBtnDeselectAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnDeselectAll.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnDeselectAll.Image")));
			this.ctlBtnDeselectAll.Location = new System.Drawing.Point(160, 0);
			this.ctlBtnDeselectAll.Name = "ctlBtnDeselectAll";
			this.ctlBtnDeselectAll.Size = new System.Drawing.Size(152, 24);
			this.ctlBtnDeselectAll.TabIndex = 1;
			this.ctlBtnDeselectAll.Text = "&Deselect All";
			this.ctlBtnDeselectAll.Click += new System.EventHandler(this.ctlBtnDeselectAll_Click);
			// 
			// ctlBtnSelectAll
			// 
			this.ctlBtnSelectAll.Dock = System.Windows.Forms.DockStyle.Right;
			this.ctlBtnSelectAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnSelectAll.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnSelectAll.Image")));
			this.ctlBtnSelectAll.Location = new System.Drawing.Point(312, 0);
			this.ctlBtnSelectAll.Name = "ctlBtnSelectAll";
			this.ctlBtnSelectAll.Size = new System.Drawing.Size(152, 24);
			this.ctlBtnSelectAll.TabIndex = 0;
			this.ctlBtnSelectAll.Text = "S&elect All";
			this.ctlBtnSelectAll.Click += new System.EventHandler(this.ctlBtnSelectAll_Click);
			// 
			// ctlScanPanel
			// 
			this.ctlScanPanel.Controls.Add(this.ctlProgress);
			this.ctlScanPanel.Controls.Add(this.ctlBtnScan);
			this.ctlScanPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlScanPanel.Location = new System.Drawing.Point(8, 48);
			this.ctlScanPanel.Name = "ctlScanPanel";
			this.ctlScanPanel.Size = new System.Drawing.Size(464, 25);
			this.ctlScanPanel.TabIndex = 8;
			// 
			// ctlProgress
			// 
			this.ctlProgress.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlProgress.Location = new System.Drawing.Point(0, 0);
			this.ctlProgress.Name = "ctlProgress";
			this.ctlProgress.Size = new System.Drawing.Size(328, 25);
			this.ctlProgress.TabIndex = 3;
			// 
			// ctlBtnScan
			// 
			this.ctlBtnScan.Dock = System.Windows.Forms.DockStyle.Right;
			this.ctlBtnScan.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnScan.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnScan.Image")));
			this.ctlBtnScan.Location = new System.Drawing.Point(328, 0);
			this.ctlBtnScan.Name = "ctlBtnScan";
			this.ctlBtnScan.Size = new System.Drawing.Size(136, 25);
			this.ctlBtnScan.TabIndex = 4;
			this.ctlBtnScan.Text = "&Scan Now";
			this.ctlBtnScan.Click += new System.EventHandler(this.ctlBtnScan_Click);
			// 
			// ctlUseFilter
			// 
			this.ctlUseFilter.Checked = true;
			this.ctlUseFilter.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ctlUseFilter.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlUseFilter.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlUseFilter.Location = new System.Drawing.Point(8, 24);
			this.ctlUseFilter.Name = "ctlUseFilter";
			this.ctlUseFilter.Size = new System.Drawing.Size(464, 24);
			this.ctlUseFilter.TabIndex = 11;
			this.ctlUseFilter.Text = "&Filter System Files";
			// 
			// ctlLabelStatus
			// 
			this.ctlLabelStatus.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLabelStatus.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLabelStatus.Location = new System.Drawing.Point(8, 8);
			this.ctlLabelStatus.Name = "ctlLabelStatus";
			this.ctlLabelStatus.Size = new System.Drawing.Size(464, 16);
			this.ctlLabelStatus.TabIndex = 2;
			this.ctlLabelStatus.Text = "Click Scan Now to begin the dependency scan.";
			// 
			// ctlLabelMain
			// 
			this.ctlLabelMain.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLabelMain.Location = new System.Drawing.Point(8, 0);
			this.ctlLabelMain.Name = "ctlLabelMain";
			this.ctlLabelMain.Size = new System.Drawing.Size(464, 8);
			this.ctlLabelMain.TabIndex = 1;
			this.ctlLabelMain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlLblLeft
			// 
			this.ctlLblLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.ctlLblLeft.Location = new System.Drawing.Point(0, 0);
			this.ctlLblLeft.Name = "ctlLblLeft";
			this.ctlLblLeft.Size = new System.Drawing.Size(8, 376);
			this.ctlLblLeft.TabIndex = 12;
			// 
			// ctlLblRight
			// 
			this.ctlLblRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.ctlLblRight.Location = new System.Drawing.Point(472, 0);
			this.ctlLblRight.Name = "ctlLblRight";
			this.ctlLblRight.Size = new System.Drawing.Size(8, 376);
			this.ctlLblRight.TabIndex = 13;
			// 
			// CCDependencies
			// 
			this.Controls.Add(this.ctlMainPanel);
			this.Name = "CCDependencies";
			this.Size = new System.Drawing.Size(480, 376);
			this.ctlMainPanel.ResumeLayout(false);
			this.ctlPanelButtons.ResumeLayout(false);
			this.ctlScanPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion CCFileProp
				
		#region ICenterControl Members

		public void AssignMainForm(Cylerio.ObleNix.Plugins.IMainForm m)
		{
			this.mainForm = m;
		}

		/// <summary>
		/// Must be called before Attach, because LoadData reads project.Tables straight away.
		/// </summary>
		public void AssignProject(DataSet prj)
		{
			this.project = prj;
		}

		public void Attach()
		{
			LoadData();
		}

		/// <summary>
		/// Nothing is released here, so RefreshContents only reruns LoadData and keeps the current
		/// list.
		/// </summary>
		public void Detach()
		{
			
		}

		public void RefreshContents()
		{
			this.Detach();
			this.Attach();
		}

		#endregion

		#region Private Methods
		private void LoadData()
		{
			ctlMainPanel.Enabled = true;
			// Without an ASFileSrc table the scan has no source paths, so the whole panel is
			// disabled. It is re-enabled first so that a later project that has the table works
			// again.
			if(!project.Tables.Contains("ASFileSrc"))
			{
				Msg.Notify(this, Application.ProductName,
					"You cannot use this section with MSI files imported for direct editing.");
				ctlMainPanel.Enabled = false;
			}
		}

		private void SaveData()
		{
			this.mainForm.ProjectChanged();
		}
		#endregion Private Methods

		#region Controls Events

		private void ctlBtnDeselectAll_Click(object sender, System.EventArgs e)
		{
			foreach(ListViewItem lvi in ctlDependencies.Items)
				lvi.Checked = false;
		}

		private void ctlBtnSelectAll_Click(object sender, System.EventArgs e)
		{
			foreach(ListViewItem lvi in ctlDependencies.Items)
				lvi.Checked = true;
		}

		/// <summary>
		/// Two passes over the list: checked files (image 1) first, then checked merge modules
		/// (image 0). Either pass sets bRefreshed when it changes the project.
		/// </summary>
		private void ctlBtnAddToProject_Click(object sender, System.EventArgs e)
		{
			bool bRefreshed = false; //This variable indicates whether the files section has been visited at all
			foreach(ListViewItem lvi in ctlDependencies.Items)
			{
				if(lvi.Checked && lvi.ImageIndex == 1)
				{
					//Found a match
					string fileName = lvi.SubItems[2].Text; //The file having this dependency
					// SubItems[2] is the File key of the scanned file, not the dependency; [0]
					// expects that key to exist in the File table.
					string component = project.Tables["File"].Select("File='" + fileName + "'")[0]["Component_"].ToString(); //Find the appropriate component value
					string directory = project.Tables["Component"].Select("Component='" + component + "'")[0]["Directory_"].ToString(); //The directory in which the file is in
					//Create a new GUID
					API.GUID g = new API.GUID();
					API.UuidCreate(ref g);
					Guid newGuid = new Guid(g.Data1, g.Data2, g.Data3, g.Data4);
					// Both IDs come from the dependency's resolved path stored in Tag.
					string fileID = Utility.CreateFileID(lvi.Tag.ToString());
					string cmpID = Utility.CreateCmpFileID(lvi.Tag.ToString());

					//See if any components already exist containing this file
					StringCollection featureList = new StringCollection();
					// Collects the features of components in the same directory that already hold
					// a file whose lowercase simple name equals the dependency name.
					foreach(DataRow dr in project.Tables["Component"].Select("Directory_='" + directory + "'"))
					{
						foreach(DataRow file in project.Tables["File"].Select("Component_='" + dr["Component"] + "'"))
						{
							if(Utility.GetSimpleFilename(file["Filename"].ToString()).ToLower().Equals(lvi.Text))
							{
								foreach(DataRow dr2 in project.Tables["FeatureComponents"].Select("Component_='" + dr["Component"] + "'"))
								{
									featureList.Add(dr2["Feature_"].ToString());
								}
							}
						}
					}

					//Some added enhancement: Now check for those features with which the "File"'s Component is assoc,
					//And see if those features are included in the list of features above.
					//If the feature is not included above, then create an assoc for that feature through a Component entry
					//with which this new file is assoc
					StringCollection features2 = new StringCollection();
					// features2 holds the features of the scanned file's own component.
					foreach(DataRow dr in project.Tables["FeatureComponents"].Select("Component_='" + component + "'"))
					{
						features2.Add(dr["Feature_"].ToString());
					}
					bool bFound = false;
					// Each feature of the scanned file that is not yet served gets a
					// FeatureComponents row for the new component. Example: scanned file in A and
					// B, same-named file already in the directory under A, so only B gets a row.
					// If every feature is covered, nothing is added.
					foreach(string feat in features2)
					{
						if(!featureList.Contains(feat))
						{
							//This feature is not found in the feature list
							//So we've to create an entry for this file in this feature
							project.Tables["FeatureComponents"].Rows.Add(new object[] {feat, cmpID});
							bFound = true;
						}
					}

					// The Component, File and ASFileSrc rows are created only if at least one
					// feature link was added above.
					if(bFound)
					{
						//Create a new entry in Component table
						project.Tables["Component"].Rows.Add(new object[] {cmpID, newGuid.ToString("B").ToUpper(), directory, 2, null, fileID});
						//Create a new entry in File table
						int seq = Utility.GetMaxSequence();
						// The file name is formatted against the other files already in the target
						// directory.
						project.Tables["File"].Rows.Add(new object[] {fileID, cmpID, Utility.FormatFilename(lvi.Tag.ToString(), Utility.GetOtherFiles(fileID, directory, project)), 0, null, null, 512, seq});

						//Add the file to the ASFileSrc table
						project.Tables["ASFileSrc"].Rows.Add(new object[] {fileID, Utility.AutoCreatePathVar(lvi.Tag.ToString()), Path.GetFileName(lvi.Tag.ToString())});
						bRefreshed = true;
					}
				}
			}

			// Second pass: a checked module's Tag is its CachedMSMInfo key.
			foreach(ListViewItem lvi in ctlDependencies.Items)
			{
				if(lvi.Checked && lvi.ImageIndex == 0)
				{
					//This dependency is a merge module
					ObjMergeModule omm = (ObjMergeModule)Utility.CachedMSMInfo[lvi.Tag.ToString()];

					//This is a module dependency
					string depModuleFile = lvi.SubItems[2].Text;
					string depModuleComponent = project.Tables["File"].Select("File='" + depModuleFile + "'")[0]["Component_"].ToString();
					StringCollection featuresRefMod = new StringCollection();
					// featuresRefMod starts as the features of the scanned file's component.
					foreach(DataRow dr2 in project.Tables["FeatureComponents"].Select("Component_='" + depModuleComponent + "'"))
					{
						featuresRefMod.Add(dr2["Feature_"].ToString());
					}
					StringCollection featuresRequiredBySetup = new StringCollection(); //Features required by the current Setup component
					try
					{
						// A missing ASMergeModuleFeatures table gives a null table and an
						// exception here; it is swallowed and leaves the list empty.
						foreach(DataRow dr2 in project.Tables["ASMergeModuleFeatures"].Select("Module_='" + omm.ModuleID + "'"))
						{
							featuresRequiredBySetup.Add(dr2["Feature_"].ToString());
						}
					}
					catch(Exception)//Anything can go wrong here, we don't want that to happen anyway
					{
					}

					//Remove such features from first StringCollection from which there is a match in second StringCollection
					foreach(string feat in featuresRequiredBySetup)
					{
						if(featuresRefMod.Contains(feat))
						{
							featuresRefMod.Remove(feat);
						}
					}

					if(featuresRefMod.Count > 0)
					{
						// The first module added brings in the module tables' schema from
						// MSMExt.xml, merged with MissingSchemaAction.Add so new tables are
						// created.
						if(!project.Tables.Contains("ASMergeModule"))
						{
							DataSet tmpDS = new DataSet();
							tmpDS.CaseSensitive = true;
							tmpDS.ReadXml(Application.StartupPath + "\\Installer\\MSMExt.xml", XmlReadMode.ReadSchema);
							project.Merge(tmpDS, true, MissingSchemaAction.Add);
						}
						//Add this module
						Utility.AddModule(omm.ModuleID, omm.Language, omm.Version, featuresRefMod, omm.Dependencies, lvi.Tag.ToString());
						bRefreshed = true;
					}
				}
			}

			// After any change the file view is refreshed, the host is told, and the scan runs
			// again. Items just added are then left out by the ShouldBeAdded checks.
			if(bRefreshed)
			{
				//Update files section, everything gets automagically updated
				Utility.RefreshFiles(project);
				
				Msg.Notify(this, Application.ProductName,
					"The selected files have been added to the project.");
				SaveData();
				ctlDependencies.Items.Clear();
				ctlBtnAddToProject.Enabled = false;
				ctlLabelStatus.Text = "Press Scan Now to begin scanning for dependencies.";
				this.ctlBtnScan_Click(ctlBtnScan, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Returns false only when the module is already linked to at least as many of the scanned
		/// file's features as that file has. Example: file in {A, B}, module rows A and B gives
		/// nMatch 2, so false. If the file has no features or a lookup throws, it returns true.
		/// </summary>
		private bool ModuleDepShouldBeAdded(string moduleID, string depScanFile)
		{
			//Find features assoc with depScanFile's component
			//See if moduleID can be hooked into those features
			StringCollection featList = new StringCollection();
			try
			{
				foreach(DataRow dr in project.Tables["File"].Select("File='" + depScanFile + "'"))
				{
					try
					{
						foreach(DataRow dr2 in project.Tables["FeatureComponents"].Select("Component_='" + dr["Component_"].ToString() + "'"))
						{
							featList.Add(dr2["Feature_"].ToString());
						}
					}
					catch(Exception)
					{
					}
				}
			}
			catch(Exception)
			{
			}
			if(featList.Count > 0)
			{
				try
				{
					int nMatch = 0;
					foreach(DataRow dr2 in project.Tables["ASMergeModuleFeatures"].Select("Module_='" + moduleID + "'"))
					{
						if(featList.Contains(dr2["Feature_"].ToString()))
							nMatch ++;
					}
					if(nMatch >= featList.Count) //All features already exist
						return false;
				}
				catch(Exception)
				{
				}
			}
			return true;
		}

		/// <summary>
		/// Fills the module cache on first use, showing progress on ctlProgress. Each cached module
		/// whose Files list contains dep exactly is offered once per module and scanned file.
		/// </summary>
		private void ListMergeModuleDep(string fullPath, StringCollection strCol, ref StringCollection moduleExclCol, string dep, string depScanFile)
		{
			if(Utility.CachedMSMInfo.Count <= 0)
			{
				Utility.PopulateCachedInfo(ctlProgress);
			}
			foreach(string file in Utility.CachedMSMInfo.Keys)
			{
				foreach(string modDeps in ((ObjMergeModule)Utility.CachedMSMInfo[file]).Files)
				{
					if(modDeps.Equals(dep))
					{
						//Now check to make sure if the item is not already found in the list
						bool bFound = true;
						foreach(ListViewItem lvi in ctlDependencies.Items)
						{
							if(lvi.Tag != null && lvi.Tag.ToString().ToLower().Equals(file.ToLower()) &&
								lvi.SubItems[1].Text.ToLower().Equals(fullPath.ToLower()))
							{
								bFound = false;
								break;
							}
						}
						// dep goes into moduleExclCol only when an item is actually added here;
						// ListFileDep then skips it as a plain file.
						if(bFound && ModuleDepShouldBeAdded(((ObjMergeModule)Utility.CachedMSMInfo[file]).ModuleID, depScanFile))
						{
							ListViewItem lvi = ctlDependencies.Items.Add(((ObjMergeModule)Utility.CachedMSMInfo[file]).Name, 0);
							lvi.Tag = file;
							lvi.SubItems.Add(fullPath);
							lvi.SubItems.Add(depScanFile);
							moduleExclCol.Add(dep);
						}
					}
				}
			}
		}

		/// <summary>
		/// Expects exactly one matching Component row; [0] throws if there is none.
		/// </summary>
		private string GetComponentDirectory(string component)
		{
			return project.Tables["Component"].Select("Component='" + component + "'")[0]["Directory_"].ToString();
		}

		/// <summary>
		/// Returns false when some project file with the dependency's simple name has features that
		/// match at least as many of the scanned file's features, and sits in the same directory as
		/// the scanned file's component. Otherwise true, including when the scanned file has no
		/// features.
		/// </summary>
		private bool FileDepShouldBeAdded(string dep, string depScanFile)
		{
			//Find features assoc with depScanFile's component
			//See if moduleID can be hooked into those features
			StringCollection featList = new StringCollection();
			try
			{
				foreach(DataRow dr in project.Tables["File"].Select("File='" + depScanFile + "'"))
				{
					try
					{
						foreach(DataRow dr2 in project.Tables["FeatureComponents"].Select("Component_='" + dr["Component_"].ToString() + "'"))
						{
							featList.Add(dr2["Feature_"].ToString());
						}
					}
					catch(Exception)
					{
					}
				}
			}
			catch(Exception)
			{
			}
			if(featList.Count > 0)
			{
				foreach(DataRow dr in project.Tables["File"].Rows)
				{
					if(Utility.GetSimpleFilename(dr["Filename"].ToString()).ToLower().Equals(dep))
					{
						//Get features associated with this file
						StringCollection tmpCol = new StringCollection();
						try
						{
							foreach(DataRow dr2 in project.Tables["FeatureComponents"].Select("Component_='" + dr["Component_"].ToString() + "'"))
							{
								tmpCol.Add(dr2["Feature_"].ToString());
							}
						}
						catch(Exception)
						{
						}
						if(tmpCol.Count > 0)
						{
							int nMatch = 0;
							//Now see if this file can fit into the features of the component which already has "featList"
							foreach(string f in tmpCol)
							{
								if(featList.Contains(f))
									nMatch ++;
							}
							// Example: scanned file in {A, B}, existing file in {A, B, C} gives
							// nMatch 2 ≥ 2; it is then rejected only if the directories also
							// match.
							if(nMatch >= featList.Count)//All features already exist
								if(this.GetComponentDirectory(dr["Component_"].ToString()).Equals(this.GetComponentDirectory(project.Tables["File"].Select("File='" + depScanFile + "'")[0]["Component_"].ToString())))
								{
									return false;//Already exist
								}
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Checks in order: handled as a module, filtered out (unless the filter box is off),
		/// already listed for the same scanned path, already covered by features, and finally
		/// whether it can be found on disk.
		/// </summary>
		private void ListFileDep(string fullPath, StringCollection strCol, string dep, StringCollection exclCol, StringCollection moduleExclCol, string depScanFile)
		{
			if(!moduleExclCol.Contains(dep))
			{
				if(!exclCol.Contains(dep) || !this.ctlUseFilter.Checked)
				{
					//Now check to make sure if the item is not already found in the list
					bool bFound = true;
					foreach(ListViewItem lvi in ctlDependencies.Items)
					{
						if(lvi.Text.Equals(dep) && lvi.SubItems[1].Text.ToLower().Equals(fullPath.ToLower()))
						{
							bFound = false;
							break;
						}
					}
					if(bFound && FileDepShouldBeAdded(dep, depScanFile))
					{
						if(FindPath(fullPath, dep) != null)
						{
							ListViewItem lvi = ctlDependencies.Items.Add(dep, 1);
							lvi.Tag = FindPath(fullPath, dep);
							lvi.SubItems.Add(fullPath);
							lvi.SubItems.Add(depScanFile);
						}
					}
				}
			}
		}

		/// <summary>
		/// Modules must be listed first, so that moduleExclCol is complete before the plain-file
		/// pass reads it.
		/// </summary>
		private void ListDepends(string fullPath, StringCollection strCol, StringCollection exclCol, string depScanFile)
		{	
			StringCollection moduleExclCol = new StringCollection();
			foreach(string dep in strCol) //Iterate through each dependency
			{
				this.ListMergeModuleDep(fullPath, strCol, ref moduleExclCol, dep, depScanFile);
			}

			//Now find other dependencies which are normal file types
			foreach(string dep in strCol) //Iterate through each dependency
			{
				this.ListFileDep(fullPath, strCol, dep, exclCol, moduleExclCol, depScanFile);
			}
		}

		/// <summary>
		/// Every scan writes to the same temp Depends.txt path. A NullReferenceException from the
		/// scanner is ignored, and whatever the file then holds is read.
		/// </summary>
		private void FileDepends(string fullPath, string depScanFile)
		{
			string iniFile = Path.GetTempPath() + "Depends.txt"; //Set the output file here
			try
			{
				DepInterop.DependencyScan(fullPath, iniFile);
			}
			catch(NullReferenceException)
			{
			}
			
			//First read the filter file
			StreamReader filter = new StreamReader(Application.StartupPath + "\\Support\\Depscan.filter");
			string buffer;
			StringCollection filterList = new StringCollection();
			// Filter names are lowercased. Reading stops at end of file and also at the first
			// empty line.
			do
			{
				buffer = filter.ReadLine();
				if(buffer != null && buffer.Length > 0)
					filterList.Add(buffer.ToLower());
			}
			while(buffer != null && buffer.Length > 0);
			filter.Close();

			StreamReader input = new StreamReader(iniFile);
			//If a string with "ERROR" is there then ignore that file
			if(input.ReadToEnd().IndexOf("ERROR!") < 0)
			{
				input.BaseStream.Seek(0, SeekOrigin.Begin);
				string strLine;
				StringCollection strCol = new StringCollection();
				//Now read actual data
				do
				{
					strLine = input.ReadLine();
					if(strLine != null && strLine.Length > 0 &&
						!strCol.Contains(strLine.ToLower()))
					{
						strCol.Add(strLine.ToLower());
					}
				}
				while(strLine != null && strLine.Length > 0);
				this.ListDepends(fullPath, strCol, filterList, depScanFile);
			}
			input.Close();
		}

		/// <summary>
		/// Search order is the scanned file's folder, the application folder, the system folder,
		/// the Windows folder, then each PATH entry in order. The first existing file wins; null if
		/// none is found. Example: C:\App\a.exe and b.dll tries C:\App\b.dll first.
		/// </summary>
		private string FindPath(string fullPath, string module)
		{
			//Check in working dir
			//Check in system dir
			//Check in windows dir
			//Check in PATH variables
			//Check in current working dir
			StringBuilder path = new StringBuilder(255);
			API.GetWindowsDirectory(path, 255);

			string[] strList = new string[] {
												System.IO.Path.GetDirectoryName(fullPath),
												Application.StartupPath,
												Environment.GetFolderPath(System.Environment.SpecialFolder.System),
												path.ToString()};
			string[] pf = Environment.GetEnvironmentVariable("PATH").Split(';');

			foreach(string str in strList)
			{
				if(File.Exists(str + "\\" + module))
				{
					return str + "\\" + module;
				}
			}
			foreach(string str in pf)
			{
				if(File.Exists(str + "\\" + module))
				{
					return str + "\\" + module;
				}
			}
			return null;
		}

		/// <summary>
		/// Runs the whole scan synchronously on the click, clearing the previous results first. It
		/// is also called directly after an Add.
		/// </summary>
		private void ctlBtnScan_Click(object sender, System.EventArgs e)
		{
			this.ctlBtnAddToProject.Enabled = false;
			this.ctlDependencies.Items.Clear();
			ctlLabelStatus.Text = "Scanning...";
			ctlProgress.Value = 0;
			int nCnt = project.Tables["ASFileSrc"].Rows.Count;
			int i = 0;

			foreach(DataRow dr in project.Tables["ASFileSrc"].Rows)
			{
				string fullPath = "";
				DataRow[] drPathVar = project.Tables["ASPathVar"].Select("ASPathVar='" + dr["ASPathVar_"].ToString() + "'");
				if(drPathVar != null && drPathVar.Length > 0)
				{
					// The path variable's Value is joined directly with Name, so Value must end in
					// a separator, e.g. "C:\Src\" + "a.dll".
					fullPath = drPathVar[0]["Value"].ToString();
					fullPath += dr["Name"].ToString();
					ctlLabelStatus.Text = "Scanning " + fullPath + " ...";
					// Progress is computed before the current row is scanned. Example: the third
					// of four rows gives i=2, so 200/4 = 50.
					ctlProgress.Value = (i * 100) / nCnt;

					if(File.Exists(fullPath))
					{
						if(fullPath.ToLower().EndsWith(".exe") || fullPath.ToLower().EndsWith(".dll") ||
							fullPath.ToLower().EndsWith(".ocx") || fullPath.ToLower().EndsWith(".sys") ||
							fullPath.ToLower().EndsWith(".scr") || fullPath.ToLower().EndsWith(".cpl"))
						{
							FileDepends(fullPath, dr["File_"].ToString());
						}
					}
				}
				i ++;
			}
			ctlProgress.Value = 0;
			ctlLabelStatus.Text = "Scan complete.";
		}
		#endregion

		/// <summary>
		/// ItemCheck fires before Checked changes, so the current item's new state is taken from
		/// e.NewValue. The button stays enabled while any item, after this change, would be
		/// checked.
		/// </summary>
		private void ctlDependencies_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			bool bDidCheck = false;
			foreach(ListViewItem lvi in ctlDependencies.Items)
			{
				if((lvi.Checked && lvi.Index != e.Index) || 
					(lvi.Checked && lvi.Index == e.Index && e.NewValue != CheckState.Unchecked) || 
					(lvi.Index == e.Index && e.NewValue == CheckState.Checked))
				{
					bDidCheck = true;
					break;
				}
			}
			if(bDidCheck)
			{
				if(!ctlBtnAddToProject.Enabled)
				{
					ctlBtnAddToProject.Enabled = true;
				}
			}
			else
				if(ctlBtnAddToProject.Enabled)
				{
					ctlBtnAddToProject.Enabled = false;
				}

			// machineCheck is set while mirroring the check to items with the same Tag, so the
			// nested ItemCheck calls only update the button.
			if(!machineCheck)
			{
				//Check all those with the same name
				foreach(ListViewItem lvi in ctlDependencies.Items)
				{
					if(lvi.Tag != null && ctlDependencies.Items[e.Index].Tag != null 
						&& lvi.Tag.ToString().ToLower().Equals(ctlDependencies.Items[e.Index].Tag.ToString().ToLower()))
					{
						machineCheck = true;
						lvi.Checked = e.NewValue == CheckState.Checked;
						machineCheck = false;
					}
				}

				//Check for Merge module dependencies
				ListViewItem curLvi = ctlDependencies.Items[e.Index];
				// Checking a module also checks each listed module it depends on: same ModuleID,
				// and same Language or 0, and same Version or empty. Those assignments are not
				// under machineCheck, so the check cascades down dependency chains.
				if(e.NewValue == CheckState.Checked)
				{
					if(curLvi.ImageIndex == 0)
					{
						//Checking the module
						string modPath = curLvi.Tag.ToString();
						ObjMergeModule omm = (ObjMergeModule)Utility.CachedMSMInfo[modPath];
						foreach(ObjRefMergeModule refMod in omm.Dependencies)
						{
							//For each dependency of the merge module check if it is found in the list
							//If found then check that item
							foreach(ListViewItem alvi in ctlDependencies.Items)
							{
								if(alvi.ImageIndex == 0)
								{
									ObjMergeModule tmpOmm = (ObjMergeModule)Utility.CachedMSMInfo[alvi.Tag.ToString()];
									if(refMod.ModuleID.Equals(tmpOmm.ModuleID))
									{
										if(refMod.Language.Equals(tmpOmm.Language) || refMod.Language == 0)
										{
											if(refMod.Version.Equals(tmpOmm.Version) || refMod.Version.Length <= 0)
											{
												//This is the dependency
												alvi.Checked = true;
											}
										}
									}
								}
							}
						}
					}
				}
				else
				{
					//Find all those modules which depend on this module and also uncheck them
					if(curLvi.ImageIndex == 0)
					{	
						//Uncheck the module
						string modPath = curLvi.Tag.ToString();
						ObjMergeModule omm = (ObjMergeModule)Utility.CachedMSMInfo[modPath];
						foreach(ListViewItem alvi in ctlDependencies.Items)
						{
							if(alvi.ImageIndex == 0)
							{
								ObjMergeModule tmpOmm = (ObjMergeModule)Utility.CachedMSMInfo[alvi.Tag.ToString()];
								foreach(ObjRefMergeModule refMod in tmpOmm.Dependencies)
								{
									if(refMod.ModuleID.Equals(omm.ModuleID))
									{
										if(refMod.Language.Equals(omm.Language) || refMod.Language == 0)
										{
											if(refMod.Version.Equals(omm.Version) || refMod.Version.Length <= 0)
											{
												//This is the dependency
												alvi.Checked = false;
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}
}
