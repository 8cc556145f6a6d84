/*
 * Shows a project's patch-creation settings in a PropertyGrid and writes each edit back into the
 * project DataSet. The host calls AssignMainForm and AssignProject, then Attach; Attach runs
 * LoadData, which fills an ObjPCPInfo from the summary stream stored in the _Streams table and
 * from rows of the Properties table, then puts it in the grid. Every grid edit runs SaveData,
 * which writes every field back and then calls ProjectChanged on the main form. Each field is read
 * or written inside its own try block, so one failure leaves the other fields unaffected.
 */
using System;
using System.Drawing;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Security.Cryptography;
using System.IO;

using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;
using Cylerio.ObleNix.Formats;

namespace Cylerio.ObleNix.UI
{
	public class CCPCPInfo : System.Windows.Forms.UserControl, Cylerio.ObleNix.Library.ICenterControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Set by AssignMainForm; SaveData calls ProjectChanged on it, so it must be assigned
        /// before the first grid edit.
        /// </summary>
        private Cylerio.ObleNix.Plugins.IMainForm mainForm;

		public CCPCPInfo()
		{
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
            // CCPCPInfo
            // 
            this.Controls.Add(this.ctlPropertyGrid);
            this.Name = "CCPCPInfo";
            this.Size = new System.Drawing.Size(300, 300);
            this.Load += new System.EventHandler(this.CCMSMInfo_Load);
            this.ResumeLayout(false);

        }
		#endregion
		private System.Windows.Forms.PropertyGrid ctlPropertyGrid;

        private object MapProperty(string property)
        {
            // Returns the Value column of the Properties row whose Name equals property.
            return Cylerio.ObleNix.Library.Utility.MapMSIField(project, "Properties", "Value", "Name", property);
        }

        private void SetProperty(string property, object value)
        {
            // A non-null value is written through SetMSIField; a null value deletes the first
            // matching row instead.
            if (value != null) Cylerio.ObleNix.Library.Utility.SetMSIField(project, "Properties", "Value", "Name", property, value);
            else
            {
                // Single quotes are doubled so a name holding an apostrophe cannot break the
                // filter, e.g. a'b becomes 'a''b'.
                DataRow[] rows = project.Tables["Properties"].Select("Name='" + (property == null ? null : property.Replace("'", "''")) + "'");
                if (rows.Length > 0)
                {
                    rows[0].Delete();
                    // After Delete, AcceptChanges removes the row from the table instead of
                    // keeping it as Deleted.
                    project.Tables["Properties"].AcceptChanges();
                }
            }
        }

        /// <summary>
        /// Set by AssignProject; every read and write goes through it, so it must be assigned
        /// before Attach.
        /// </summary>
        private DataSet project;
        /// <summary>
        /// Null until the first LoadData, and SaveData does nothing while it is null.
        /// </summary>
        private ObjPCPInfo obj;
		#region ICenterControl Members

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
			LoadData();
		}

		public void Detach()
		{
		}

		public void RefreshContents()
		{
			// Detach is empty, so a refresh only rebuilds obj from the project.
			Detach();
			Attach();
		}

		#endregion

        private void CCMSMInfo_Load(object sender, System.EventArgs e)
        {

        }

        private void LoadData()
        {
			obj = new ObjPCPInfo();
			// If no row matches and tmpObj is null, the MemoryStream constructor throws, and the
			// three summary fields keep their defaults.
			byte[] tmpObj = (byte[])Cylerio.ObleNix.Library.Utility.MapMSIField(project, "_Streams", "Data", "Name", "\x0005SummaryInformation");

			try {	
				// Each read uses a fresh stream over the same bytes, so one read's position cannot
				// affect the next.
				MemoryStream ms = new MemoryStream(tmpObj);
				obj.Comments = Utility.GetSummaryProperty(ms, Cylerio.ObleNix.Library.PropertyIDs.PID_COMMENTS).ToString ();
				ms.Close();
			}
			catch (System.Exception) {}

			try {	
				MemoryStream ms = new MemoryStream(tmpObj);
				obj.Manufacturer = Utility.GetSummaryProperty(ms, Cylerio.ObleNix.Library.PropertyIDs.PID_AUTHOR).ToString ();
				ms.Close();
			}
			catch (System.Exception) {}

			try {	
				MemoryStream ms = new MemoryStream(tmpObj);
				obj.Description = Utility.GetSummaryProperty(ms, Cylerio.ObleNix.Library.PropertyIDs.PID_SUBJECT).ToString ();
				ms.Close();
			}
			catch (System.Exception) {}

			// A flag is true only when its value parses to exactly 1; a missing row or non-numeric
			// text gives false.
			try { obj.AllowProductCodeMismatches = int.Parse(MapProperty("AllowProductCodeMismatches").ToString()) == 1; }
			catch (System.Exception) { obj.AllowProductCodeMismatches = false; }
			
			try { obj.AllowProductVersionMajorMismatches = int.Parse(MapProperty("AllowProductVersionMajorMismatches").ToString()) == 1; }
			catch (System.Exception) { obj.AllowProductVersionMajorMismatches = false; }
			
			try { obj.DontRemoveTempFolderWhenFinished = int.Parse(MapProperty("DontRemoveTempFolderWhenFinished").ToString()) == 1; }
			catch (System.Exception) { obj.DontRemoveTempFolderWhenFinished = false; }
			
			try { obj.IncludeWholeFilesOnly = int.Parse(MapProperty("IncludeWholeFilesOnly").ToString()) == 1; }
			catch (System.Exception) { obj.IncludeWholeFilesOnly = false; }
			
			try { obj.OptimizePatchSizeForLargeFiles = int.Parse(MapProperty("OptimizePatchSizeForLargeFiles").ToString()) == 1; }
			catch (System.Exception) { obj.OptimizePatchSizeForLargeFiles = false; }

			// The "0x" prefix is removed because HexNumber parsing does not accept it, e.g.
			// "0x0000001F" becomes "0000001F", which is 31.
			try { obj.ApiPatchingSymbolFlags = (SymbolFlags)int.Parse(MapProperty("ApiPatchingSymbolFlags").ToString().Replace("0x", ""), System.Globalization.NumberStyles.HexNumber ); }
			catch (System.Exception) { obj.ApiPatchingSymbolFlags = (SymbolFlags)0; }
			
			try
			{
				// Splitting on '}' strips each closing brace and leaves an empty last piece, e.g.
				// "{A}{B}" gives "{A", "{B", ""; empty pieces are dropped and the brace is put
				// back on the others.
				obj.PatchesToReplace = MapProperty("ListOfPatchGUIDsToReplace").ToString().Split('}');
				StringCollection sc = new StringCollection();
				for (int i=0; i<obj.PatchesToReplace.Length; i++)
				{
					string s = obj.PatchesToReplace[i];
					if (s != null && s.Length > 0)
					{
						s = s + "}";
						sc.Add(s);
					}
				}
				// An empty list is stored as null, not as an empty array.
				obj.PatchesToReplace = sc.Count == 0 ? null : new string[sc.Count];
				int j = 0;
				foreach (string s in sc)
				{
					obj.PatchesToReplace[j] = s;
					j++;
				}
			}
			catch (System.Exception) {}
			
			// On failure, PatchID and the fields below keep the values the new ObjPCPInfo started
			// with.
			try { obj.PatchID = new Guid(MapProperty("PatchGUID").ToString()); }
			catch (System.Exception) {}
			
			try { obj.SchemaVersion = (MSIVersion) int.Parse(MapProperty("MinimumRequiredMsiVersion").ToString()); }
			catch (System.Exception) {}
			
			try { obj.TargetProductCodes = MapProperty("ListOfTargetProductCodes").ToString(); }
			catch (System.Exception) {}
			
			ctlPropertyGrid.SelectedObject = obj;
        }

        private void ctlPropertyGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
            // Any single edit saves all fields, not just the changed one.
            SaveData();
        }

        private void SaveData()
        {
           if (obj == null) return;

			try
			{
				// The stream is read again in each block, so every block starts from the bytes the
				// previous block stored.
				byte[] tmpObj = (byte[])Cylerio.ObleNix.Library.Utility.MapMSIField(project, "_Streams", "Data", "Name", "\x0005SummaryInformation");
				MemoryStream ms = new MemoryStream();
				// The bytes are copied into an expandable stream, which can grow if the new value
				// is longer than the old one.
				ms.Write(tmpObj, 0, tmpObj.Length);
				// Rewinds so SetSummaryProperty starts at the beginning of the copied data.
				ms.Seek(0, SeekOrigin.Begin);
				Utility.SetSummaryProperty(ms, PropertyIDs.PID_COMMENTS, obj.Comments);
				// ToArray copies only the bytes written, so the stored stream holds no spare
				// buffer capacity.
				Cylerio.ObleNix.Library.Utility.SetMSIField(project, "_Streams", "Data", "Name", "\x0005SummaryInformation", ms.ToArray());
				ms.Close();
			}
			catch (System.Exception) {}

			
			try
			{
				byte[] tmpObj = (byte[])Cylerio.ObleNix.Library.Utility.MapMSIField(project, "_Streams", "Data", "Name", "\x0005SummaryInformation");
				MemoryStream ms = new MemoryStream();
				ms.Write(tmpObj, 0, tmpObj.Length);
				ms.Seek(0, SeekOrigin.Begin);
				Utility.SetSummaryProperty(ms, PropertyIDs.PID_SUBJECT, obj.Description);
				Cylerio.ObleNix.Library.Utility.SetMSIField(project, "_Streams", "Data", "Name", "\x0005SummaryInformation", ms.ToArray());
				ms.Close();
			}
			catch (System.Exception) {}
			

			try
			{
				byte[] tmpObj = (byte[])Cylerio.ObleNix.Library.Utility.MapMSIField(project, "_Streams", "Data", "Name", "\x0005SummaryInformation");
				MemoryStream ms = new MemoryStream();
				ms.Write(tmpObj, 0, tmpObj.Length);
				ms.Seek(0, SeekOrigin.Begin);
				Utility.SetSummaryProperty(ms, PropertyIDs.PID_AUTHOR, obj.Manufacturer);
				Cylerio.ObleNix.Library.Utility.SetMSIField(project, "_Streams", "Data", "Name", "\x0005SummaryInformation", ms.ToArray());
				ms.Close();
			}
			catch (System.Exception) {}

			// Flags are stored as 1 or 0, which the "== 1" test in LoadData reads back.
			try { SetProperty ("AllowProductCodeMismatches", obj.AllowProductCodeMismatches? 1: 0); }
			catch (System.Exception) {}
			
			try { SetProperty ("AllowProductVersionMajorMismatches", obj.AllowProductVersionMajorMismatches? 1: 0); }
			catch (System.Exception) {}
			
			try { SetProperty ("DontRemoveTempFolderWhenFinished", obj.DontRemoveTempFolderWhenFinished? 1: 0); }
			catch (System.Exception) {}
			
			try { SetProperty ("IncludeWholeFilesOnly", obj.IncludeWholeFilesOnly? 1: 0); }
			catch (System.Exception) {}
			
			try { SetProperty ("OptimizePatchSizeForLargeFiles", obj.OptimizePatchSizeForLargeFiles? 1: 0); }
			catch (System.Exception) {}

			// Written as "0x" plus eight uppercase hex digits, e.g. 31 becomes "0x0000001F", which
			// LoadData reads back after stripping the prefix.
			try { SetProperty ("ApiPatchingSymbolFlags", "0x" + ((int) obj.ApiPatchingSymbolFlags).ToString("X8")); }
			catch (System.Exception) {}
			
			try
			{
				string st = "";
				// The GUIDs are joined with no separator, the reverse of the split in LoadData; a
				// null list throws here, and the stored value is left as it was.
				foreach (string s in obj.PatchesToReplace) st+= s;
				SetProperty ("ListOfPatchGUIDsToReplace", st);
			}
			catch (System.Exception) {}
			
			// Format "B" puts braces around the GUID, and the result is uppercased.
			try { SetProperty ("PatchGUID", obj.PatchID.ToString("B").ToUpper()); }
			catch (System.Exception) {}
			
			try { SetProperty ("MinimumRequiredMsiVersion", (int) obj.SchemaVersion); }
			catch (System.Exception) {}
			
			// A null list goes through SetProperty's delete branch and removes the row.
			try { SetProperty ("ListOfTargetProductCodes", obj.TargetProductCodes); }
			catch (System.Exception) {}

			// Runs after every save, even when some fields failed to write.
			mainForm.ProjectChanged();

        }

    }
}
