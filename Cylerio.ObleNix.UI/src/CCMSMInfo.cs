/*
 * Shows a module's signature and summary details in a property grid and writes any edit straight
 * back into the project data set. Attach builds an ObjMSMInfo from row 0 of the ModuleSignature
 * table and from the summary information stream in the _Streams table, then hands it to the grid.
 * Every grid edit runs SaveData, which writes all fields back and then tells the main form the
 * project changed. AssignProject must be called before Attach, and AssignMainForm before any edit,
 * because both paths use those fields without checking them. Each field is read and written in its
 * own try block, so one failure leaves the others untouched.
 */
using System;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;

namespace Cylerio.ObleNix.UI
{
	public class CCMSMInfo : System.Windows.Forms.UserControl, ICenterControl
	{
		private System.ComponentModel.Container components = null;
		private IMainForm mainForm;
		private System.Windows.Forms.PropertyGrid ctlPropertyGrid;
		private DataSet project = null;
		/// <summary>
		/// Built by LoadData and edited in place by the grid; SaveData reads it back and does
		/// nothing while it is still null.
		/// </summary>
		private ObjMSMInfo obj;
		public CCMSMInfo() {
			InitializeComponent();
		}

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
		private void InitializeComponent() {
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
			this.Controls.Add(this.ctlPropertyGrid);
			this.Name = "CCMSMInfo";
			this.Size = new System.Drawing.Size(300, 300);
			this.Load += new System.EventHandler(this.CCMSMInfo_Load);
			this.ResumeLayout(false);

		}
		#endregion

		public void AssignMainForm(IMainForm m) {
			mainForm = m;
		}

		public void AssignProject(DataSet prj) {
			this.project = prj;
		}

		public void Attach() {
			LoadData();
		}

		public void Detach()
		{
		}

		/// <summary>
		/// Discards the grid's object and builds a new one from the project, which picks up changes
		/// made elsewhere.
		/// </summary>
		public void RefreshContents() {
			Detach();
			Attach();
		}

		private void CCMSMInfo_Load(object sender, System.EventArgs e)
		{
		}
		private void LoadData() {
			// This runs outside any try block, so the ModuleSignature table must already hold a
			// row when Attach is called.
			DataRow msm = project.Tables["ModuleSignature"].Rows[0];
			obj = new ObjMSMInfo();

			// Each property re-reads the stream in its own try block. Any exception, such as a
			// missing stream or ToString on a null value, is swallowed and leaves only that
			// property at its default.
			try {
				byte[] data = ((byte[])Utility.MapMSIField(this.project, "_Streams", "Data", "Name", "\x05SummaryInformation"));
				MemoryStream str = new MemoryStream(data);
				object comments = Utility.GetSummaryProperty(str, PropertyIDs.PID_COMMENTS);
				obj.Comments = comments.ToString();
				str.Close();
			} catch (Exception) {
			}

			try {
				byte[] data = ((byte[])Utility.MapMSIField(this.project, "_Streams", "Data", "Name", "\x05SummaryInformation"));
				MemoryStream str = new MemoryStream(data);
				object keywords = Utility.GetSummaryProperty(str, PropertyIDs.PID_KEYWORDS);
				obj.Keywords = keywords.ToString();
				str.Close();
			} catch (Exception) {
			}
					
			try {
				byte[] data = ((byte[])Utility.MapMSIField(this.project, "_Streams", "Data", "Name", "\x05SummaryInformation"));
				MemoryStream str = new MemoryStream(data);
				object manufacturer = Utility.GetSummaryProperty(str, PropertyIDs.PID_AUTHOR);
				obj.Manufacturer = manufacturer.ToString();
				str.Close();
			} catch (Exception) {
			}
			
			try {
				byte[] data = ((byte[])Utility.MapMSIField(this.project, "_Streams", "Data", "Name", "\x05SummaryInformation"));
				MemoryStream str = new MemoryStream(data);
				object template = Utility.GetSummaryProperty(str, PropertyIDs.PID_TEMPLATE);
				string templateText = template.ToString();
				// Any template text holding "Intel64" maps to the 64-bit platform; all other text,
				// including an empty template, maps to Intel, and saving keeps another platform name.
				if (templateText.IndexOf("Intel64") > -1) {
					obj.Platform = PlatformType.Intel64;
				} else {
					obj.Platform = PlatformType.Intel;
				}
				str.Close();
			} catch (Exception) {
			}

			try {
				// The stored identifier is the module name, a dot, then the GUID with underscores
				// in place of dashes. Only the part after the last dot is read, since the name may
				// itself hold dots.
				string moduleIDText = msm["ModuleID"].ToString();
				// Example: "Core.Mod.1A2B3C4D_0000_1111_2222_333344445555" yields
				// "{1a2b3c4d-0000-1111-2222-333344445555}". With no dot, LastIndexOf gives -1, so
				// the whole text is parsed as the GUID.
				string guidText = "{" + moduleIDText.Substring(moduleIDText.LastIndexOf('.') + 1).Replace("_", "-").ToLower() + "}";
				obj.ModuleID = new System.Guid(guidText);
			} catch (Exception) {}

			try {
				string moduleIDText = msm["ModuleID"].ToString();
				int lastDot = moduleIDText.LastIndexOf('.');
				// With no dot, the whole identifier becomes the name; the example above gives
				// "Core.Mod".
				string nameText = lastDot > -1 ? moduleIDText.Substring(0, lastDot) : moduleIDText;
				obj.ModuleName = nameText;
			} catch (Exception) {}

			try {
				obj.ModuleVersion = msm["Version"].ToString();
			} catch (Exception) {}

			// From here on, every edit in the grid raises PropertyValueChanged and so calls
			// SaveData.
			this.ctlPropertyGrid.SelectedObject = obj;
		}

		private void ctlPropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e) {
			SaveData();
		}

		private void SaveData() {
			DataRow msm = project.Tables["ModuleSignature"].Rows[0];
			if (obj == null) return;

			// Each step re-reads the stream that the step before it stored, so the changes pile up
			// in one stream instead of overwriting each other.
			try {
				byte[] oldSummary = ((byte[])Utility.MapMSIField(this.project, "_Streams", "Data", "Name", "\x05SummaryInformation"));
				MemoryStream newSummary = new MemoryStream();
				// The bytes are copied into an expandable stream so the property can be written
				// even if it needs more room. The stream is then rewound because Write leaves the
				// position at the end.
				newSummary.Write(oldSummary, 0, oldSummary.Length);
				newSummary.Seek(0, SeekOrigin.Begin);
				Utility.SetSummaryProperty(newSummary, PropertyIDs.PID_COMMENTS, obj.Comments);
				// ToArray copies only the bytes written, not the spare buffer capacity.
				Utility.SetMSIField(this.project, "_Streams", "Data", "Name", "\x05SummaryInformation", newSummary.ToArray());
				newSummary.Close();
			} catch (Exception) {
			}

			try {
				byte[] oldSummary = ((byte[])Utility.MapMSIField(this.project, "_Streams", "Data", "Name", "\x05SummaryInformation"));
				MemoryStream newSummary = new MemoryStream();
				newSummary.Write(oldSummary, 0, oldSummary.Length);
				newSummary.Seek(0, SeekOrigin.Begin);
				Utility.SetSummaryProperty(newSummary, PropertyIDs.PID_KEYWORDS, obj.Keywords);
				Utility.SetMSIField(this.project, "_Streams", "Data", "Name", "\x05SummaryInformation", newSummary.ToArray());
				newSummary.Close();
			} catch (Exception) {
			}

			try {
				byte[] oldSummary = ((byte[])Utility.MapMSIField(this.project, "_Streams", "Data", "Name", "\x05SummaryInformation"));
				MemoryStream newSummary = new MemoryStream();
				newSummary.Write(oldSummary, 0, oldSummary.Length);
				newSummary.Seek(0, SeekOrigin.Begin);
				Utility.SetSummaryProperty(newSummary, PropertyIDs.PID_AUTHOR, obj.Manufacturer);
				Utility.SetMSIField(this.project, "_Streams", "Data", "Name", "\x05SummaryInformation", newSummary.ToArray());
				newSummary.Close();
			} catch (Exception) {
			}
			
			try {
				string templateText = "Intel;";
				if (obj.Platform == PlatformType.Intel64) {
					templateText = "Intel64;";
				}
				// Gives "Intel;1033" or "Intel64;1033"; the part after the semicolon is always
				// replaced with 1033.
				templateText += "1033";
				byte[] oldSummary = ((byte[])Utility.MapMSIField(this.project, "_Streams", "Data", "Name", "\x05SummaryInformation"));
				MemoryStream newSummary = new MemoryStream();
				newSummary.Write(oldSummary, 0, oldSummary.Length);
				newSummary.Seek(0, SeekOrigin.Begin);
				// A stored platform other than Intel or Intel64 shows as Intel and is kept.
				string stored = Convert.ToString(Utility.GetSummaryProperty(newSummary, PropertyIDs.PID_TEMPLATE));
				// Example: a stored "Alpha;1031" with Intel selected becomes "Alpha;1033". A
				// stored "Intel64;1033" with Intel selected is not kept, because it contains
				// "Intel".
				if (obj.Platform == PlatformType.Intel && stored.IndexOf("Intel") < 0 && stored.IndexOf(';') > -1) {
					templateText = stored.Substring(0, stored.IndexOf(';') + 1) + "1033";
				}
				// Rewinds again so SetSummaryProperty starts at the beginning, wherever the read
				// above left the position.
				newSummary.Seek(0, SeekOrigin.Begin);
				Utility.SetSummaryProperty(newSummary, PropertyIDs.PID_TEMPLATE, templateText);
				Utility.SetMSIField(this.project, "_Streams", "Data", "Name", "\x05SummaryInformation", newSummary.ToArray());
				newSummary.Close();
			} catch (Exception) {
			}

			try {
				string oldModuleID = msm["ModuleID"].ToString();
				// Example: name "Core" and GUID 1a2b3c4d-0000-1111-2222-333344445555 give
				// "Core.1A2B3C4D_0000_1111_2222_333344445555", the form LoadData splits apart
				// again.
				msm["ModuleID"] = obj.ModuleName + "." + obj.ModuleID.ToString("D").ToUpper().Replace("-", "_");
				string newModuleID = msm["ModuleID"].ToString();
				if (!oldModuleID.Equals(newModuleID)) {
					// Single quotes are doubled so the old identifier stays one string literal
					// inside the Select filter expression.
					string filterModuleID = oldModuleID.Replace("'", "''");
					// Rows in the dependency and exclusion tables that point at the old identifier
					// are moved to the new one, so those links survive a rename. Select returns an
					// array, so changing rows during the loop is allowed.
					foreach(DataRow dependency in project.Tables["ModuleDependency"].Select("ModuleID='" + filterModuleID + "'")) {
						dependency["ModuleID"] = newModuleID;
					}
					foreach(DataRow exclusion in project.Tables["ModuleExclusion"].Select("ModuleID='" + filterModuleID + "'")) {
						exclusion["ModuleID"] = newModuleID;
					}
				}
			} catch (Exception) {}

			try {
				msm["Version"] = obj.ModuleVersion;
			} catch (Exception) {}
			
			// Called after every edit, even when some of the steps above failed quietly.
			mainForm.ProjectChanged();
		}
	}
}
