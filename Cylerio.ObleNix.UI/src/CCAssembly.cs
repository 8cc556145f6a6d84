/*
 * Edits the assembly settings of the component chosen in the filter, reading and writing the
 * MsiAssembly and MsiAssemblyName tables of the project DataSet. The host assigns the main form
 * and the project and then calls Attach, which subscribes to a static editor event and loads the
 * data; Detach removes that subscription. Loading builds an ObjAssembly from the table rows and
 * shows it in the property grid. Each grid or collection edit writes every field back, rebuilds
 * the name rows, notifies the main form and reloads. The checkbox either adds default rows or,
 * after confirmation, deletes them.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;

using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;
using NETXP.Library;
using StringCollection = System.Collections.Specialized.StringCollection;
using NETXP.Controls;

namespace Cylerio.ObleNix.UI
{
	public class CCAssembly : System.Windows.Forms.UserControl, Cylerio.ObleNix.Library.ICenterControl
	{
		private System.Windows.Forms.Panel ctlMainPanel;
		private System.Windows.Forms.Label ctlLabelMain;
		private System.Windows.Forms.PropertyGrid ctlPropertyGrid;
		private System.Windows.Forms.CheckBox ctlChkEnableAssembly;
		private Cylerio.ObleNix.UI.CompFilter ctlFilter;
		private System.Windows.Forms.Label ctlLabel;

		private IMainForm				mainForm		= null;
		private DataSet					project			= null;
		/// <summary>
		/// True only while code sets the checkbox, so the CheckedChanged handler returns early and
		/// neither adds nor deletes rows.
		/// </summary>
		private bool					machineCheck	= false;

		public CCAssembly()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.ctlMainPanel = new System.Windows.Forms.Panel();
            this.ctlPropertyGrid = new System.Windows.Forms.PropertyGrid();
            this.ctlLabel = new System.Windows.Forms.Label();
            this.ctlChkEnableAssembly = new System.Windows.Forms.CheckBox();
            this.ctlLabelMain = new System.Windows.Forms.Label();
            this.ctlFilter = new Cylerio.ObleNix.UI.CompFilter();
            this.ctlMainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctlMainPanel
            // 
            this.ctlMainPanel.Controls.Add(this.ctlPropertyGrid);
            this.ctlMainPanel.Controls.Add(this.ctlLabel);
            this.ctlMainPanel.Controls.Add(this.ctlChkEnableAssembly);
            this.ctlMainPanel.Controls.Add(this.ctlLabelMain);
            this.ctlMainPanel.Controls.Add(this.ctlFilter);
            this.ctlMainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlMainPanel.Enabled = false;
            this.ctlMainPanel.Location = new System.Drawing.Point(0, 0);
            this.ctlMainPanel.Name = "ctlMainPanel";
            this.ctlMainPanel.Size = new System.Drawing.Size(480, 376);
            this.ctlMainPanel.TabIndex = 1;
            // 
            // ctlPropertyGrid
            // 
            this.ctlPropertyGrid.CommandsVisibleIfAvailable = true;
            this.ctlPropertyGrid.Cursor = System.Windows.Forms.Cursors.HSplit;
            this.ctlPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlPropertyGrid.Enabled = false;
            this.ctlPropertyGrid.LargeButtons = false;
            this.ctlPropertyGrid.LineColor = System.Drawing.SystemColors.Control;
            this.ctlPropertyGrid.Location = new System.Drawing.Point(0, 168);
            this.ctlPropertyGrid.Name = "ctlPropertyGrid";
            this.ctlPropertyGrid.Size = new System.Drawing.Size(480, 208);
            this.ctlPropertyGrid.TabIndex = 1;
            this.ctlPropertyGrid.Text = "propertyGrid1";
            this.ctlPropertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
            this.ctlPropertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
            this.ctlPropertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.ctlPropertyGrid_PropertyValueChanged);
            // 
            // ctlLabel
            // 
            this.ctlLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlLabel.Location = new System.Drawing.Point(0, 152);
            this.ctlLabel.Name = "ctlLabel";
            this.ctlLabel.Size = new System.Drawing.Size(480, 16);
            this.ctlLabel.TabIndex = 3;
            this.ctlLabel.Text = "Assembly Properties:";
            this.ctlLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // ctlChkEnableAssembly
            // 
            this.ctlChkEnableAssembly.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlChkEnableAssembly.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ctlChkEnableAssembly.Location = new System.Drawing.Point(0, 128);
            this.ctlChkEnableAssembly.Name = "ctlChkEnableAssembly";
            this.ctlChkEnableAssembly.Size = new System.Drawing.Size(480, 24);
            this.ctlChkEnableAssembly.TabIndex = 2;
            this.ctlChkEnableAssembly.Text = "&Install an assembly for this component.";
            this.ctlChkEnableAssembly.CheckedChanged += new System.EventHandler(this.ctlChkEnableAssembly_CheckedChanged);
            // 
            // ctlLabelMain
            // 
            this.ctlLabelMain.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlLabelMain.Location = new System.Drawing.Point(0, 24);
            this.ctlLabelMain.Name = "ctlLabelMain";
            this.ctlLabelMain.Size = new System.Drawing.Size(480, 104);
            this.ctlLabelMain.TabIndex = 1;
            this.ctlLabelMain.Text = "This section allows you to configure .NET and Win32 assemblies. No assemblies wil" +
                "l be installed on Windows NT/98/2000. Furthermore, Windows Installer 2.0 and a c" +
                "ompatible database is required in order to support assemblies. Some imported" +
                " MSI databases may not include the necessary tables to support assemblies. In su" +
                "ch a case, you will get errors when you try to use this section. By default" +
                ", all installations generated with ObleNix will have the necessary actions and" +
                " tables to install and uninstall assemblies.";
            this.ctlLabelMain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ctlLabelMain.Visible = false;
            // 
            // ctlFilter
            // 
            this.ctlFilter.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlFilter.Location = new System.Drawing.Point(0, 0);
            this.ctlFilter.Name = "ctlFilter";
            this.ctlFilter.Size = new System.Drawing.Size(480, 24);
            this.ctlFilter.TabIndex = 4;
            this.ctlFilter.FilterChanged += new System.EventHandler(this.ctlFilter_FilterChanged);
            // 
            // CCAssembly
            // 
            this.Controls.Add(this.ctlMainPanel);
            this.Name = "CCAssembly";
            this.Size = new System.Drawing.Size(480, 376);
            this.ctlMainPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		#region Public Methods
		public void AssignMainForm(IMainForm m)
		{
			mainForm = m;
		}

		public void AssignProject(DataSet prj)
		{
			project = prj;
		}

		public void Attach()
		{
			// This editor event is static, so collection edits made in the attribute editor are
			// routed through the same write-back path as ordinary grid edits. Detach removes it.
			AssemblyAttributeCollectionTypeEditor.ValueChanged +=new EventHandler(AssemblyAttributeCollectionTypeEditor_ValueChanged);
			LoadData();
		}

		public void Detach()
		{
			AssemblyAttributeCollectionTypeEditor.ValueChanged -=new EventHandler(AssemblyAttributeCollectionTypeEditor_ValueChanged);
		}

		public void RefreshContents()
		{
			// Detaching first keeps the static handler from being subscribed twice.
			Detach();
			Attach();
		}
		#endregion

		#region private methods

		private void LoadData()
		{
			ctlPropertyGrid.SelectedObject = null;
			// A negative index means no component is chosen, so the panel is disabled and the
			// checkbox cleared without running its handler.
			if(ctlFilter.CmpCombo.SelectedIndex >= 0)
			{
				ctlMainPanel.Enabled = true;
				PopulateStuff();
			}
			else
			{
                ctlMainPanel.Enabled = false;
                ctlPropertyGrid.SelectedObject = null;
                machineCheck = true;
                ctlChkEnableAssembly.Checked = false;
                machineCheck = false;
			}
		}

		private void SaveData()
		{
			// The tables are already edited in place; this only tells the main form that the
			// project changed.
			mainForm.ProjectChanged();
		}

		private void ctlPropertyGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			ObjAssembly	ass	= (ObjAssembly)ctlPropertyGrid.SelectedObject;
			// Uses the first MsiAssembly row for the component and throws if there is none; the
			// grid is enabled only when PopulateStuff found such a row.
			DataRow		row	= project.Tables["MsiAssembly"].Select("Component_='" + ctlFilter.Component + "'")[0];
			row["File_Application"] = ass.Application;
			row["Feature_"] = ass.Feature;
			row["File_Manifest"] = ass.Manifest;
			// The enum is stored as its integer value, and PopulateGrid parses it back from this
			// column.
			row["Attributes"] = (int)ass.Type;

			foreach(DataRow r in project.Tables["MsiAssemblyName"].Select("Component_='" + ctlFilter.Component + "'"))
			{
				r.Delete();
			}
			// Committing the deletions removes the old name rows, so after the loop the table
			// holds only the current set.
			project.Tables["MsiAssemblyName"].AcceptChanges();

			// Strip all duplicates first
			System.Collections.Specialized.StringCollection strCol = new StringCollection();
			foreach(AssemblyAttribute r in ass.Attributes)
			{
				// Duplicate names keep only their first entry, compared case-sensitively:
				// attributes Name, Type, Name give two rows. For a Win32 assembly an attribute
				// named type in any casing is written as Type with the value win32, whatever value
				// it had.
				if(!strCol.Contains(r.Name))
				{
					if(ass.Type == AssemblyType.Win32 && r.Name.ToLower().Equals("type"))
						project.Tables["MsiAssemblyName"].Rows.Add(new object[] {ctlFilter.Component, "Type", "win32"});
					else
						project.Tables["MsiAssemblyName"].Rows.Add(new object[] {ctlFilter.Component, r.Name, r.Value});

					strCol.Add(r.Name);
				}
			}

			SaveData();
			// Reloading rebuilds the grid from the tables, so it shows the deduplicated values.
			LoadData();
		}

		private void PopulateGrid()
		{
			ObjAssembly ass = new ObjAssembly();
			DataRow row		= project.Tables["MsiAssembly"].Select("Component_='" + ctlFilter.Component + "'")[0];
			ass.Component	= row["Component_"].ToString();
			ass.Feature		= row["Feature_"].ToString();
			// A null Attributes column leaves the Type property at its default.
			if(row["Attributes"] != DBNull.Value)
				ass.Type	= (AssemblyType)int.Parse(row["Attributes"].ToString());
			
			// Any exception while reading or assigning these values is ignored, and the property
			// keeps its default.
			try{ass.Application = row["File_Application"].ToString();}catch(Exception){}
			try{ass.Manifest = row["File_Manifest"].ToString();}catch(Exception){}

			foreach(DataRow r in project.Tables["MsiAssemblyName"].Select("Component_='" + ctlFilter.Component + "'"))
			{
				AssemblyAttribute attr = new AssemblyAttribute();
				attr.Name = r["Name"].ToString();
				try{attr.Value = r["Value"].ToString();}catch(Exception){}
				ass.Attributes.Add(attr);
			}

			ctlPropertyGrid.SelectedObject = ass;
		}

		private void PopulateStuff()
		{
			// Whether an MsiAssembly row exists for the component decides the checkbox state and
			// whether the grid is enabled.
			if(project.Tables["MsiAssembly"].Select("Component_='" + ctlFilter.Component + "'").Length > 0 )
			{
                machineCheck = true;
                ctlChkEnableAssembly.Checked = true;
                machineCheck = false;
                ctlPropertyGrid.Enabled = true;
					PopulateGrid();
			}
			else
			{
                machineCheck = true;
                ctlChkEnableAssembly.Checked = false;
                machineCheck = false;
                ctlPropertyGrid.Enabled = false;
			}
		}

		private void ctlChkEnableAssembly_CheckedChanged(object sender, System.EventArgs e)
		{
			// Changes made by code are ignored here.
			if(machineCheck) return;

			if(ctlChkEnableAssembly.Checked)
			{
				ctlPropertyGrid.Enabled = true;

				string comp	= ctlFilter.Component;
				string feat = null;

				// Get feature this component belongs to
				try
				{
					// Takes the feature from the first FeatureComponents row; a missing table or
					// an empty result raises an exception that is swallowed and leaves feat null.
					DataRow[] rows = project.Tables["FeatureComponents"].Select("Component_='" + comp + "'");
					feat = rows[0]["Feature_"].ToString();
				}
				catch(Exception){}

				// When a Feature table exists, a component that has no feature cannot get an
				// assembly.
				if(feat == null && project.Tables.Contains("Feature"))
				{
					Msg.Notify(this, Application.ProductName, "You cannot define an assembly because this component does not have an associated feature.");
					return;
				}
						
				if(feat == null)
				{
					// Without a Feature table, the empty GUID in braced upper-case form,
					// {00000000-0000-0000-0000-000000000000}, stands in as the feature.
					feat = Guid.Empty.ToString("B").ToUpper();
				}

				// Adds the assembly row and seven default name rows; LoadData then shows them in
				// the grid.
				project.Tables["MsiAssembly"].Rows.Add(new object[] {comp,feat,null,null,1});
				project.Tables["MsiAssemblyName"].Rows.Add(new object[] {comp, "Name", comp});
				project.Tables["MsiAssemblyName"].Rows.Add(new object[] {comp, "Type", "win32"});
				project.Tables["MsiAssemblyName"].Rows.Add(new object[] {comp, "Version", "1.0.0.0"});
				project.Tables["MsiAssemblyName"].Rows.Add(new object[] {comp, "PublicKeyToken", "1111111111222222"});
				project.Tables["MsiAssemblyName"].Rows.Add(new object[] {comp, "Culture", "neutral"});
				project.Tables["MsiAssemblyName"].Rows.Add(new object[] {comp, "FileVersion", "1.0.0.0"});
				project.Tables["MsiAssemblyName"].Rows.Add(new object[] {comp, "ProcessorArchitecture", "neutral"});

				SaveData();
				LoadData();
			}
			else
			{
                ctlPropertyGrid.Enabled = false;

                // If the user declines, the checkbox is set back under machineCheck and the grid
                // re-enabled, and nothing is deleted.
                if (!NETXP.Library.Msg.AskIsYes(this, Application.ProductName,
                     "Unchecking this box will remove all assembly information for this component. Continue?"))
                {
                    machineCheck = true;
                    ctlChkEnableAssembly.Checked = true;
                    machineCheck = false;
                    ctlPropertyGrid.Enabled = true;
                }
                else
                {
                    foreach (DataRow r in project.Tables["MsiAssembly"].Select(
                             "Component_='" + ctlFilter.Component + "'"))
                    {
                        r.Delete();
                    }
                    // Committing here removes the deleted rows from the table right away, before
                    // the name rows are cleared.
                    project.Tables["MsiAssembly"].AcceptChanges();

                    foreach (DataRow r in project.Tables["MsiAssemblyName"].Select(
                             "Component_='" + ctlFilter.Component + "'"))
                    {
                        r.Delete();
                    }
                    project.Tables["MsiAssemblyName"].AcceptChanges();
                    SaveData();
                    LoadData();
                }
			}
		}

		private void AssemblyAttributeCollectionTypeEditor_ValueChanged(object sender, EventArgs e)
		{
			AssemblyAttributeCollection att = (AssemblyAttributeCollection)sender;
			// A collection edit in the attribute editor runs the same full write-back as an
			// ordinary grid edit.
			ctlPropertyGrid_PropertyValueChanged(ctlPropertyGrid, new PropertyValueChangedEventArgs(ctlPropertyGrid.SelectedGridItem, null));
		}

		#endregion

		private void ctlFilter_FilterChanged(object sender, System.EventArgs e)
		{
			// Each filter change reloads the view for the newly chosen component.
			LoadData();
		}
    }
}
