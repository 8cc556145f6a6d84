using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Cylerio.ObleNix.Plugins;
using Cylerio.ObleNix.Library;
using NETXP.Win32;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Superclass for the default List View sorter.
	/// </summary>
	public class ListViewTextSort : IComparer
	{
		/// <summary>
		/// The column to sort with.
		/// </summary>
		private int m_column;
		/// <summary>
		/// True if the sort is ascending.
		/// </summary>
		private bool m_ascending;

		/// <summary>
		/// Creates a new sorter based on the given information.
		/// </summary>
		/// <param name="sortColumn">The column index by which to sort.</param>
		/// <param name="ascending">Whether or not the sort is ascending.</param>
		public ListViewTextSort(int sortColumn, bool ascending)
		{
			m_column = sortColumn;
			m_ascending = ascending;
		}

		/// <summary>
		/// Compares two rows to see if they are equal or one is greater than the other.
		/// </summary>
		/// <param name="lhs">The left hand side object being compared. This object MUST be a ListViewItem.</param>
		/// <param name="rhs">The right hand side object being compared. This object MUST be a ListViewItem.</param>
		/// <returns></returns>
		public int Compare(object lhs, object rhs)
		{
			ListViewItem li = lhs as ListViewItem;
			ListViewItem ri = rhs as ListViewItem;
			// When either argument is not a ListViewItem, the pair is reported as equal rather
			// than throwing.
			if(li == null || ri == null)
				return 0;
			ListViewItem.ListViewSubItemCollection lSI = li.SubItems;
			ListViewItem.ListViewSubItemCollection rSI = ri.SubItems;
			// A row with fewer subitems than the sort column is compared as an empty string.
			string lText = lSI.Count > m_column ? lSI[m_column].Text : String.Empty;
			string rText = rSI.Count > m_column ? rSI[m_column].Text : String.Empty;
			int result = 0;
			// For speed reasons, if either string is empty then we know that
			// the result will be either 0 or non-zero, with the sign being
			// dependent on whether or not the empty string is greater or
			// less than the non-empty string.
			if(lText.Length == 0 || rText.Length == 0)
			{
				result = lText.CompareTo(rText);
			}
			else
				result = OnCompare(lText, rText);
			// Descending order is produced by negating the result, so OnCompare must not return
			// int.MinValue.
			if(!m_ascending)
				result = -result;
			return result;
		}
		/// <summary>
		/// This method is called if the compare method could not determine a ustom way
		/// of comparing an object (and if it is implemented). This method defaults to
		/// doing a string compare.
		/// </summary>
		/// <param name="lhs">The left hand side string being compared. This string will never be empty.</param>
		/// <param name="rhs">The right hand side string being compared. This string will never be empty.</param>
		/// <returns>-1 if the left is less than right, 0 if they are equal, or 1 if the left is greater than right.</returns>
		protected virtual int OnCompare(string lhs, string rhs)
		{
			return string.Compare(lhs, rhs, false);
		}

	}
	/// <summary>
	/// Summary description for CCProdInfo.
	/// </summary>
	public class CCProdInfo : System.Windows.Forms.UserControl, ICenterControl
	{
		private System.Windows.Forms.PropertyGrid ctlPropertyGrid;
		/// <summary>
		/// (design) Items that need to be designed.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Structure representing the MSI project.
		/// </summary>
		private DataSet project;
		private IMainForm mainForm;
		private ObjProdInfo obj = null;

		public CCProdInfo()
			: base()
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
			// CCProdInfo
			// 
			this.Controls.Add(this.ctlPropertyGrid);
			this.Name = "CCProdInfo";
			this.Size = new System.Drawing.Size(300, 300);
			this.Load += new System.EventHandler(this.CCProdInfo_Load);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Maps the given property to the msi project structure and returns it's value.
		/// </summary>
		/// <param name="property">Property name.</param>
		/// <returns>The property's value.</returns>
		private object MapProperty(string property)
		{
			return Cylerio.ObleNix.Library.Utility.MapMSIField(project, "Property", "Value", "Property", property);
		}
		/// <summary>
		/// Sets a property value.
		/// </summary>
		/// <param name="property">The name of the property to set.</param>
		/// <param name="value">The new property value.</param>
		private void SetProperty(string property, object value)
		{
			// A null value removes the Property row instead of storing an empty value. Only the
			// first matching row is deleted, and AcceptChanges then drops the deletion from the
			// DataSet's change tracking.
			if(value != null)
			Cylerio.ObleNix.Library.Utility.SetMSIField(project, "Property", "Value", "Property", property, value);
			else
			{
				// The property name is pasted straight into the filter expression, so a name
				// holding a single quote would break the Select.
				DataRow[] drs = project.Tables["Property"].Select("Property='" + property + "'");
				if(drs.Length > 0)
				{
					drs[0].Delete();
					project.Tables["Property"].AcceptChanges();
				}
			}
		}
		
		#region Interface implementations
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

		/// <summary>
		/// Reloading rebuilds the grid object from the project, which throws away any edits still
		/// held only in the grid.
		/// </summary>
		public void RefreshContents()
		{
			Detach();
			Attach();
		}
		#endregion
		
		#region Event Handling
		private void CCProdInfo_Load(object sender, System.EventArgs e)
		{
		}
		#endregion

		/// <summary>
		/// Builds a fresh ObjProdInfo from the project on every attach. Each field is read in its
		/// own try block, so a missing row or an unparsable value leaves only that field at its
		/// default and the rest still load.
		/// </summary>
		private void LoadData()
		{
			obj = new ObjProdInfo();
			try
			{	
				obj.Comments = new LocalizableString(MapProperty("ARPCOMMENTS").ToString());
			}
			catch(Exception)
			{
			}
			try
			{
				obj.DisableChangeButton = MapProperty("ARPNOMODIFY").ToString().Equals("1");
			}
			catch(Exception)
			{
			}
			try
			{
				obj.DisableRemoveButton = MapProperty("ARPNOREMOVE").ToString().Equals("1");
			}
			catch(Exception)
			{
			}
			try
			{
				obj.DisableRepairButton = MapProperty("ARPNOREPAIR").ToString().Equals("1");
			}
			catch(Exception)
			{
			}
			try
			{
				obj.HideFromList = MapProperty("ARPSYSTEMCOMPONENT").ToString().Equals("1");
			}
			catch(Exception)
			{
			}
			try
			{
				string needle = MapProperty("ARPPRODUCTICON").ToString();
				// The icon row is found by the name held in ARPPRODUCTICON. If that property is
				// missing, the exception leaves Icon unset.
				MemoryStream st = new MemoryStream(new BinaryData((byte[])Cylerio.ObleNix.Library.Utility.MapMSIField(project, "Icon", "Data", "Name", needle)).Data);
				obj.Icon = new System.Drawing.Icon(st);
				st.Close();
			}
			catch(Exception)
			{
			}
			try
			{
				obj.InitialPIDKey = MapProperty("PIDKEY").ToString();
			}
			catch(Exception)
			{
			}
			try
			{
				obj.UsesCDKey = MapProperty("UsesCDKey").ToString().Equals("1");
			}
			catch(Exception)
			{
			}
			try
			{
				// The summary stream's name begins with the \x0005 control character, so the
				// lookup must use that exact name.
				byte[] buff = (byte[])Cylerio.ObleNix.Library.Utility.MapMSIField(project, "_Streams", "Data", "Name", "\x0005SummaryInformation");
				MemoryStream st = new MemoryStream(buff);
				obj.Keywords = Cylerio.ObleNix.Library.Utility.GetSummaryProperty(st, PropertyIDs.PID_KEYWORDS).ToString();
				st.Close();
			}
			catch(Exception)
			{
			}
			try
			{
				obj.Manufacturer =new LocalizableString(MapProperty("Manufacturer").ToString());
			}
			catch(Exception)
			{
			}
			try
			{
				obj.PIDKeyPattern = MapProperty("PIDTemplate").ToString();
			}
			catch(Exception)
			{
			}
			try
			{
				byte[] buff = (byte[])Cylerio.ObleNix.Library.Utility.MapMSIField(project, "_Streams", "Data", "Name", "\x0005SummaryInformation");
				MemoryStream st = new MemoryStream(buff);
				string s = Cylerio.ObleNix.Library.Utility.GetSummaryProperty(st, PropertyIDs.PID_TEMPLATE).ToString();
				// Any template that contains "Intel64" is read back as Intel64, and everything
				// else, including an unrecognised platform, is read as Intel; saving keeps the latter.
				obj.Platform = s.IndexOf("Intel64") > -1 ? PlatformType.Intel64 : PlatformType.Intel;
				st.Close();
			}
			catch(Exception)
			{
			}
			try
			{
				obj.ProductCode = new Guid(MapProperty("ProductCode").ToString());
			}
			catch(Exception)
			{
			}
			try
			{
				obj.ProductName =new LocalizableString(MapProperty("ProductName").ToString());
			}
			catch(Exception)
			{
			}
			try
			{
				obj.ProductUpdateURL = new LocalizableString(MapProperty("ARPURLUPDATEINFO").ToString());
			}
			catch(Exception)
			{
			}
			try
			{
				obj.ProductURL = new LocalizableString(MapProperty("ARPURLINFOABOUT").ToString());
			}
			catch(Exception)
			{
			}
			try
			{
				obj.ProductVersion = MapProperty("ProductVersion").ToString();
			}
			catch(Exception)
			{
			}
			try
			{
				obj.ReadmeFile =new LocalizableString(MapProperty("ARPREADME").ToString());
			}
			catch(Exception)
			{
			}
			try
			{
				obj.SupportContact = new LocalizableString(MapProperty("ARPCONTACT").ToString());
			}
			catch(Exception)
			{
			}
			try
			{
				obj.SupportPhoneNumber =new LocalizableString(MapProperty("ARPHELPTELEPHONE").ToString());
			}
			catch(Exception)
			{
			}
			try
			{
				obj.SupportURL = new LocalizableString(MapProperty("ARPHELPLINK").ToString());
			}
			catch(Exception)
			{
			}
			try
			{
				obj.UpgradeCode = new Guid(MapProperty("UpgradeCode").ToString());
			}
			catch(Exception)
			{
			}
			ctlPropertyGrid.SelectedObject = obj;
		}

		private void ctlLinkNewProductCode_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			NETXP.Win32.API.GUID g = new NETXP.Win32.API.GUID();
			NETXP.Win32.API.UuidCreate(ref g);
			// Copies the native UUID fields into a managed Guid, then saves at once so that the
			// project holds the new code before the grid is refreshed.
			Guid g2 = new Guid(g.Data1, g.Data2, g.Data3, g.Data4);
			obj.ProductCode = g2;
			SaveData();
			ctlPropertyGrid.Refresh();
		}

		private void ctlLinkNewUpgradeCode_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			NETXP.Win32.API.GUID g = new NETXP.Win32.API.GUID();
			NETXP.Win32.API.UuidCreate(ref g);
			Guid g2 = new Guid(g.Data1, g.Data2, g.Data3, g.Data4);
			obj.UpgradeCode = g2;
			SaveData();
			ctlPropertyGrid.Refresh();
		}

		private void ctlPropertyGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			SaveData();
		}

		/// <summary>
		/// Writes every field back on each change, not just the one that was edited. Each write is
		/// isolated so that one failure does not stop the rest. The project is always flagged as
		/// changed at the end, even when some writes failed.
		/// </summary>
		private void SaveData()
		{
			// Nothing is saved before LoadData has run, because obj is created there.
			if(obj == null)
				return;
			try
			{	
				SetProperty("ARPCOMMENTS", Cylerio.ObleNix.Library.Utility.GetFieldFromString(obj.Comments));
			}
			catch(Exception)
			{
			}
			try
			{
				SetProperty("ARPNOMODIFY", obj.DisableChangeButton ? "1" : null);
			}
			catch(Exception)
			{
			}
			try
			{
				SetProperty("ARPNOREMOVE", obj.DisableRemoveButton ? "1" : null);
			}
			catch(Exception)
			{
			}
			try
			{
				SetProperty("ARPNOREPAIR", obj.DisableRepairButton  ? "1" : null);
			}
			catch(Exception)
			{
			}
			try
			{
				SetProperty("ARPSYSTEMCOMPONENT", obj.HideFromList ? "1" : null);
			}
			catch(Exception)
			{
			}
			try
			{
				string needle = MapProperty("ARPPRODUCTICON").ToString();
				MemoryStream st = new MemoryStream();
				obj.Icon.Save(st);
				// GetBuffer returns the whole internal buffer, which may be longer than the saved
				// icon, so trailing unused bytes are stored with it.
				Cylerio.ObleNix.Library.Utility.SetMSIField(project, "Icon", "Data", "Name", needle, st.GetBuffer());
				st.Close();
			}
			catch(Exception)
			{
				// Reached when the project has no ARPPRODUCTICON property yet, or when any other
				// step above failed. A new icon row under the fixed name is created and the
				// property is pointed at it, but only if an icon is set.
				if(obj.Icon != null)
				{
					SetProperty("ARPPRODUCTICON", "ASProductIcon");
					MemoryStream st = new MemoryStream();
					obj.Icon.Save(st);
					Cylerio.ObleNix.Library.Utility.SetMSIField(project, "Icon", "Data", "Name", "ASProductIcon", st.GetBuffer());
					st.Close();
				}
			}
			try
			{
				SetProperty("PIDKEY", obj.InitialPIDKey);
			}
			catch(Exception)
			{
			}
			try
			{
				// Each check box is stored as "1" when set and as an absent row when clear, since
				// SetProperty deletes the row for null. LoadData reads a missing row as false,
				// because the lookup throws or yields something other than "1".
				SetProperty("UsesCDKey", obj.UsesCDKey ? "1" : null);
			}
			catch(Exception)
			{
			}
			try
			{
				// Every summary edit re-reads the stream from the project, edits one property and
				// writes the whole stream back. Each block therefore keeps the edits made by the
				// blocks before it.
				byte[] buff = (byte[])Cylerio.ObleNix.Library.Utility.MapMSIField(project, "_Streams", "Data", "Name", "\x0005SummaryInformation");
				MemoryStream st = new MemoryStream();
				// The bytes are copied into a growable stream, because a MemoryStream built over
				// an array cannot expand if the new value is longer. The position is rewound
				// before SetSummaryProperty reads it.
				st.Write(buff, 0, buff.Length);
				st.Seek(0, SeekOrigin.Begin);
				Cylerio.ObleNix.Library.Utility.SetSummaryProperty(st, PropertyIDs.PID_KEYWORDS, obj.Keywords);
				Cylerio.ObleNix.Library.Utility.SetMSIField(project, "_Streams", "Data", "Name", "\x0005SummaryInformation", st.ToArray());
				st.Close();
			}
			catch(Exception)
			{
			}
			try
			{	
			SetProperty("Manufacturer", Cylerio.ObleNix.Library.Utility.GetFieldFromString(obj.Manufacturer));
			}
			catch(Exception)
			{
			}
			try
			{
				SetProperty("PIDTemplate", obj.PIDKeyPattern);
			}
			catch(Exception)
			{
			}
			try
			{
				// The template is written as "<platform>;1033". With Intel64 selected it becomes
				// "Intel64;1033".
				string platform = "Intel;";
				if(obj.Platform == PlatformType.Intel64)
					platform = "Intel64;";
				platform += 1033;	// Always US English.
				byte[] buff = (byte[])Cylerio.ObleNix.Library.Utility.MapMSIField(project, "_Streams", "Data", "Name", "\x0005SummaryInformation");
				MemoryStream st = new MemoryStream();
				st.Write(buff, 0, buff.Length);
				st.Seek(0, SeekOrigin.Begin);
				// A stored platform other than Intel or Intel64 shows as Intel and is kept.
				string stored = Convert.ToString(Cylerio.ObleNix.Library.Utility.GetSummaryProperty(st, PropertyIDs.PID_TEMPLATE));
				if(obj.Platform == PlatformType.Intel && stored.IndexOf("Intel") < 0 && stored.IndexOf(';') > -1)
					platform = stored.Substring(0, stored.IndexOf(';') + 1) + 1033;
				st.Seek(0, SeekOrigin.Begin);
				Cylerio.ObleNix.Library.Utility.SetSummaryProperty(st, PropertyIDs.PID_TEMPLATE, platform);
				Cylerio.ObleNix.Library.Utility.SetMSIField(project, "_Streams", "Data", "Name", "\x0005SummaryInformation", st.ToArray());
				st.Close();
			}
			catch(Exception)
			{
			}
			try
			{
				// The product code is written in braced upper-case form, for example
				// "{0F1E2D3C-...}", both to the Property table and to the summary revision number,
				// so that the two stay the same.
				SetProperty("ProductCode", obj.ProductCode.ToString("B").ToUpper());
				byte[] buff = (byte[])Cylerio.ObleNix.Library.Utility.MapMSIField(project, "_Streams", "Data", "Name", "\x0005SummaryInformation");
				MemoryStream st = new MemoryStream();
				st.Write(buff, 0, buff.Length);
				st.Seek(0, SeekOrigin.Begin);
				Cylerio.ObleNix.Library.Utility.SetSummaryProperty(st, PropertyIDs.PID_REVNUMBER, obj.ProductCode.ToString("B").ToUpper());
				Cylerio.ObleNix.Library.Utility.SetMSIField(project, "_Streams", "Data", "Name", "\x0005SummaryInformation", st.ToArray());
				st.Close();
			}
			catch(Exception)
			{
			}
			try
			{	
			SetProperty("ProductName", Cylerio.ObleNix.Library.Utility.GetFieldFromString(obj.ProductName));
			}
			catch(Exception)
			{
			}
			try
			{	
			SetProperty("ARPURLUPDATEINFO", Cylerio.ObleNix.Library.Utility.GetFieldFromString(obj.ProductUpdateURL));
			}
			catch(Exception)
			{
			}
			try
			{	
			SetProperty("ARPURLINFOABOUT", Cylerio.ObleNix.Library.Utility.GetFieldFromString(obj.ProductURL));
			}
			catch(Exception)
			{
			}
			try
			{
				SetProperty("ProductVersion", obj.ProductVersion);
			}
			catch(Exception)
			{
			}
			try
			{	
			SetProperty("ARPREADME", Cylerio.ObleNix.Library.Utility.GetFieldFromString(obj.ReadmeFile));
			}
			catch(Exception)
			{
			}
			try
			{	
			SetProperty("ARPCONTACT", Cylerio.ObleNix.Library.Utility.GetFieldFromString(obj.SupportContact));
			}
			catch(Exception)
			{
			}
			try
			{	
			SetProperty("ARPHELPTELEPHONE", Cylerio.ObleNix.Library.Utility.GetFieldFromString(obj.SupportPhoneNumber));
			}
			catch(Exception)
			{
			}
			try
			{	
			SetProperty("ARPHELPLINK", Cylerio.ObleNix.Library.Utility.GetFieldFromString(obj.SupportURL));
			}
			catch(Exception)
			{
			}
			try
			{
				// This is written in the same braced upper-case form as ProductCode.
				SetProperty("UpgradeCode", obj.UpgradeCode.ToString("B").ToUpper());
			}
			catch(Exception)
			{
			}
			mainForm.ProjectChanged();
		}
	}
}
