/*
 * Shows five fields of the project's summary information stream in a property grid and writes
 * every edit back into that stream. Attach calls LoadData, which reads each field into a new
 * ObjCUBInfo and binds it to the grid. Each grid edit calls SaveData, which rewrites all five
 * properties one after another in the shared project DataSet and then calls ProjectChanged on the
 * form given to AssignMainForm. AssignProject must come before Attach, since both loading and
 * saving read that DataSet. Each field has its own try block, so a failure on one field leaves the
 * others untouched.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using Cylerio.ObleNix;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Property page for the package summary information.
	/// </summary>
	public class CCCUBInfo : System.Windows.Forms.UserControl, ICenterControl
	{
		private System.ComponentModel.Container components = null;
		private IMainForm mainForm;
		private System.Windows.Forms.PropertyGrid ctlPropertyGrid;
		private System.Data.DataSet project;
		/// <summary>
		/// Null until the first Attach. SaveData returns at once while it is null, so nothing is
		/// written before data has been loaded.
		/// </summary>
		private ObjCUBInfo obj = null;

		public CCCUBInfo()
		{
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
			this.ctlPropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.ctlPropertyGrid_PropertyValueChanged);
			this.Controls.Add(this.ctlPropertyGrid);
			this.Name = "CCCUBInfo";
			this.Size = new System.Drawing.Size(300, 300);
			this.Load += new System.EventHandler(this.CCCUBInfo_Load);
			this.ResumeLayout(false);
		}
		#endregion

		#region ICenterControl Members
		public void AssignMainForm(Cylerio.ObleNix.Plugins.IMainForm m)
		{
			mainForm = m;
		}

		public void AssignProject(System.Data.DataSet prj)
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

		/// <summary>
		/// Detach does nothing, so a refresh reloads from the stream and replaces obj with a fresh
		/// instance, dropping the old one.
		/// </summary>
		public void RefreshContents()
		{
			Detach();
			Attach();
		}
		#endregion

		private void CCCUBInfo_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Each block looks up the stream again and wraps it in a new MemoryStream that starts at
		/// position zero. A missing row, a null property (ToString throws) or a parse error is
		/// swallowed, so only that field keeps its ObjCUBInfo default and the remaining fields
		/// still load.
		/// </summary>
		private void LoadData()
		{
			//
			//	Create object
			//
			obj = new ObjCUBInfo();

			//
			//	Load from SummaryInformation stream
			//
			try
			{
				// The stream name starts with a \x0005 control character, which must be kept
				// exactly or the lookup will not match.
				byte[] bInput = (byte[])Utility.MapMSIField(project, "_Streams", "Data", "Name", "\x0005SummaryInformation");
				System.IO.MemoryStream input = new System.IO.MemoryStream(bInput);
				obj.Comments = Utility.GetSummaryProperty(input, PropertyIDs.PID_COMMENTS).ToString();
				input.Close();
			}
			catch (System.Exception) {}
			try
			{
				byte[] bInput = (byte[])Utility.MapMSIField(project, "_Streams", "Data", "Name", "\x0005SummaryInformation");
				System.IO.MemoryStream input = new System.IO.MemoryStream(bInput);
				obj.Keywords = Utility.GetSummaryProperty(input, PropertyIDs.PID_KEYWORDS).ToString();
				input.Close();
			}
			catch (System.Exception) {}
			
			try
			{
				byte[] bInput = (byte[])Utility.MapMSIField(project, "_Streams", "Data", "Name", "\x0005SummaryInformation");
				System.IO.MemoryStream input = new System.IO.MemoryStream(bInput);
				obj.Manufacturer = Utility.GetSummaryProperty(input, PropertyIDs.PID_AUTHOR).ToString();
				input.Close();
			}
			catch (System.Exception) {}
			
			try
			{
				byte[] bInput = (byte[])Utility.MapMSIField(project, "_Streams", "Data", "Name", "\x0005SummaryInformation");
				System.IO.MemoryStream input = new System.IO.MemoryStream(bInput);
				string sTemplate = Utility.GetSummaryProperty(input, PropertyIDs.PID_TEMPLATE).ToString();
				// Any template not containing "Intel64" is shown as Intel; SaveData keeps another
				// stored platform name unless Intel64 is chosen.
				obj.Platform = (sTemplate.IndexOf("Intel64") > -1) ? PlatformType.Intel64 : PlatformType.Intel;
				input.Close();
			}
			catch (System.Exception) {}
			
			try
			{
				byte[] bInput = (byte[])Utility.MapMSIField(project, "_Streams", "Data", "Name", "\x0005SummaryInformation");
				System.IO.MemoryStream input = new System.IO.MemoryStream(bInput);
				obj.Description = Utility.GetSummaryProperty(input, PropertyIDs.PID_SUBJECT).ToString();
				input.Close();
			}
			catch (System.Exception) {}
			
			// The grid edits obj in place and then raises PropertyValueChanged, so obj already
			// holds the new value when SaveData reads it.
			ctlPropertyGrid.SelectedObject = obj;
		}

		/// <summary>
		/// Any single change saves all five fields, not only the one that was edited.
		/// </summary>
		private void ctlPropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			SaveData();
		}

		private void SaveData()
		{
			if (null == obj)
				return;

			try
			{
				byte[] bSummaryInformation = (byte[])Utility.MapMSIField(project, "_Streams", "Data", "Name", "\x0005SummaryInformation");
				// The bytes are copied into an empty, expandable MemoryStream instead of wrapping
				// the array, because a MemoryStream built over a byte[] cannot grow when a longer
				// value is written. Write leaves the position at the end, so the Seek is needed
				// before SetSummaryProperty reads the stream.
				System.IO.MemoryStream summaryInformation = new System.IO.MemoryStream();
				summaryInformation.Write(bSummaryInformation, 0, bSummaryInformation.Length);
				summaryInformation.Seek(0, System.IO.SeekOrigin.Begin);
				Utility.SetSummaryProperty(summaryInformation, PropertyIDs.PID_COMMENTS, obj.Comments);
				// The updated bytes are stored before the next block reads the stream again, so
				// each later property is written on top of the earlier changes.
				Utility.SetMSIField(project, "_Streams", "Data", "Name", "\x0005SummaryInformation", summaryInformation.ToArray());
				summaryInformation.Close();
			}
			catch (System.Exception)	{}
			try
			{
				byte[] bSummaryInformation = (byte[])Utility.MapMSIField(project, "_Streams", "Data", "Name", "\x0005SummaryInformation");
				System.IO.MemoryStream summaryInformation = new System.IO.MemoryStream();
				summaryInformation.Write(bSummaryInformation, 0, bSummaryInformation.Length);
				summaryInformation.Seek(0, System.IO.SeekOrigin.Begin);
				Utility.SetSummaryProperty(summaryInformation, PropertyIDs.PID_KEYWORDS, obj.Keywords);
				Utility.SetMSIField(project, "_Streams", "Data", "Name", "\x0005SummaryInformation", summaryInformation.ToArray());
				summaryInformation.Close();
			}
			catch (System.Exception)	{}
			try
			{
				byte[] bSummaryInformation = (byte[])Utility.MapMSIField(project, "_Streams", "Data", "Name", "\x0005SummaryInformation");
				System.IO.MemoryStream summaryInformation = new System.IO.MemoryStream();
				summaryInformation.Write(bSummaryInformation, 0, bSummaryInformation.Length);
				summaryInformation.Seek(0, System.IO.SeekOrigin.Begin);
				Utility.SetSummaryProperty(summaryInformation, PropertyIDs.PID_AUTHOR, obj.Manufacturer);
				Utility.SetMSIField(project, "_Streams", "Data", "Name", "\x0005SummaryInformation", summaryInformation.ToArray());
				summaryInformation.Close();
			}
			catch (System.Exception)	{}
			try
			{
				string sPlatform = "Intel;";
				if (obj.Platform == PlatformType.Intel64)
				{
					sPlatform = "Intel64;";
				}
				// The template is written as "<platform>;<languages>", keeping the stored language
				// list (or 1033 if none), and the platform token is the only part that LoadData inspects.
				string sLanguages = "1033";
				try
				{
					byte[] bTemplate = (byte[])Utility.MapMSIField(project, "_Streams", "Data", "Name", "\x0005SummaryInformation");
					System.IO.MemoryStream templateInput = new System.IO.MemoryStream(bTemplate);
					string sTemplate = Utility.GetSummaryProperty(templateInput, PropertyIDs.PID_TEMPLATE).ToString();
					templateInput.Close();
					// Example: a stored "Intel;1033,1031" with Intel64 chosen gives
					// "Intel64;1033,1031". A stored "Other;1033" with Intel shown contains no
					// "Intel", so "Other;" is kept and the result is "Other;1033".
					int iSeparator = sTemplate.IndexOf(';');
					if (iSeparator > -1)
						sLanguages = sTemplate.Substring(iSeparator + 1);
					// A stored platform other than Intel or Intel64 shows as Intel and is kept.
					if (iSeparator > -1 && obj.Platform == PlatformType.Intel && sTemplate.IndexOf("Intel") < 0)
						sPlatform = sTemplate.Substring(0, iSeparator + 1);
				}
				catch (System.Exception) {}
				// If the stored template has no ';' or cannot be read, the languages fall back to
				// 1033, so a stored "Intel64" becomes "Intel64;1033".
				sPlatform += sLanguages;
				byte[] bSummaryInformation = (byte[])Utility.MapMSIField(project, "_Streams", "Data", "Name", "\x0005SummaryInformation");
				System.IO.MemoryStream summaryInformation = new System.IO.MemoryStream();
				summaryInformation.Write(bSummaryInformation, 0, bSummaryInformation.Length);
				summaryInformation.Seek(0, System.IO.SeekOrigin.Begin);
				Utility.SetSummaryProperty(summaryInformation, PropertyIDs.PID_TEMPLATE, sPlatform);
				Utility.SetMSIField(project, "_Streams", "Data", "Name", "\x0005SummaryInformation", summaryInformation.ToArray());
				summaryInformation.Close();
			}
			catch (System.Exception)	{}
			try
			{
				byte[] bSummaryInformation = (byte[])Utility.MapMSIField(project, "_Streams", "Data", "Name", "\x0005SummaryInformation");
				System.IO.MemoryStream summaryInformation = new System.IO.MemoryStream();
				summaryInformation.Write(bSummaryInformation, 0, bSummaryInformation.Length);
				summaryInformation.Seek(0, System.IO.SeekOrigin.Begin);
				Utility.SetSummaryProperty(summaryInformation, PropertyIDs.PID_SUBJECT, obj.Description);
				Utility.SetMSIField(project, "_Streams", "Data", "Name", "\x0005SummaryInformation", summaryInformation.ToArray());
				summaryInformation.Close();
			}
			catch (System.Exception)	{}

			// This runs even if every block above failed, so the main form is notified after each
			// edit whether or not anything was written.
			mainForm.ProjectChanged();
		}
	}
}
