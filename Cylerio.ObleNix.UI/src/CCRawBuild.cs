/*
 * User control that edits the build output folder and file name, stored as the Location and
 * FileName rows of the project's ASConfig table, through a property grid. The host must call
 * AssignMainForm and AssignProject before Attach, because LoadData reads the project and SaveData
 * notifies the main form. Attach builds a fresh ObjRawInfo from the two rows and binds it to the
 * grid. Every grid edit writes both values back to the table and then reports the project as
 * changed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using Cylerio.ObleNix.Plugins;
using Cylerio.ObleNix.Library;
using System.Drawing.Design;

namespace Cylerio.ObleNix.UI
{
	public class CCRawBuild : System.Windows.Forms.UserControl, ICenterControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private Cylerio.ObleNix.Plugins.IMainForm mainForm;
		private System.Windows.Forms.PropertyGrid ctlPropertyGrid;
		private System.Data.DataSet project;
		/// <summary>
		/// Null until the first Attach; SaveData returns early while it is null.
		/// </summary>
		private ObjRawInfo obj;

		public CCRawBuild()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			this.ctlPropertyGrid = new System.Windows.Forms.PropertyGrid();
			this.SuspendLayout();
			// 
			// ctlPropertyGrid
			// 
			this.ctlPropertyGrid.CommandsVisibleIfAvailable = true;
			this.ctlPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlPropertyGrid.LargeButtons = false;
			this.ctlPropertyGrid.LineColor = System.Drawing.SystemColors.Control;
			this.ctlPropertyGrid.Location = new System.Drawing.Point(0, 0);
			this.ctlPropertyGrid.Name = "ctlPropertyGrid";
			this.ctlPropertyGrid.Size = new System.Drawing.Size(300, 300);
			this.ctlPropertyGrid.TabIndex = 0;
			this.ctlPropertyGrid.Text = "PropertyGrid";
			this.ctlPropertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
			this.ctlPropertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.ctlPropertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.ctlPropertyGrid_PropertyValueChanged);
			// 
			// CCRawBuild
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlPropertyGrid});
			this.Name = "CCRawBuild";
			this.Size = new System.Drawing.Size(300, 300);
			this.Load += new System.EventHandler(this.CCCUBInfo_Load);
			this.ResumeLayout(false);

		}
		#endregion

		#region ICenterControl Members

		public void AssignMainForm(Cylerio.ObleNix.Plugins.IMainForm m)
		{mainForm = m;}
		public void AssignProject(System.Data.DataSet prj)
		{project = prj;}
		public void Attach()
		{LoadData(); }
		public void Detach()
		{  }
		/// <summary>
		/// Detach does nothing, so this just rebuilds the grid object from the current project
		/// data.
		/// </summary>
		public void RefreshContents()
		{Detach(); Attach();}

		#endregion

		private void CCCUBInfo_Load(object sender, System.EventArgs e)
		{
		
		}
		private void LoadData()
		{
			obj = new ObjRawInfo();
			// Select returns the rows whose Name matches; if none exist, [0] throws and the empty
			// catch leaves the property at ObjRawInfo's own default. A null project or missing
			// table is swallowed the same way.
			try{obj.OutputPath = project.Tables["ASConfig"].Select("Name='Location'")[0]["Value"].ToString();}catch{}
			try{obj.OutputFile = project.Tables["ASConfig"].Select("Name='FileName'")[0]["Value"].ToString();}catch{}

			ctlPropertyGrid.SelectedObject = obj;
		}
		private void ctlPropertyGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{SaveData();}
		private void SaveData()
		{
			if(obj == null)
				return;

			// A missing row means the edited value is silently not stored, yet ProjectChanged
			// below is still called.
			try{project.Tables["ASConfig"].Select("Name='Location'")[0]["Value"] = obj.OutputPath;}catch{}
			try{project.Tables["ASConfig"].Select("Name='FileName'")[0]["Value"] = obj.OutputFile;}catch{}
			
			// Runs after every grid edit, whether or not either write succeeded; mainForm must
			// already be assigned.
			mainForm.ProjectChanged();
		}
	}
}
