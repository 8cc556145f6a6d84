/*
 * Serves translated strings from an XML language file held in a DataSet and, in design mode,
 * rewrites that file from its StringCollection. Setting CurrentLanguage reloads the file through
 * ReadLngx, and Get then finds an ID in that language's table or in the first table. Each
 * collection change runs WriteLngx. As an extender provider it stores a StringDynamic flag per
 * component, and Init and Auto swap "##n" string property values for Get(n).
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Data;

namespace Cylerio.Support
{
	[ProvideProperty("StringDynamic", typeof(Object))]
	public class Language : System.ComponentModel.Component, System.ComponentModel.IExtenderProvider
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Joined to basePath with a backslash; null or empty makes ReadLngx and WriteLngx return
		/// at once.
		/// </summary>
		private string lngxFile = "Main.lngx";
		private string lng = "English";
		private string basePath = Application.StartupPath;
		/// <summary>
		/// StringDynamic flag per extended component; a component that was never set reads as
		/// false.
		/// </summary>
		private Hashtable hashTable = new Hashtable();
		private System.Data.DataSet dataSet1;
		private System.Data.DataTable dataTable1;
		private System.Data.DataColumn dataColumn1;
		private System.Data.DataColumn dataColumn2;
		private StringCollection strings; 

		public Language(System.ComponentModel.IContainer container)
		{
			try 
			{
				strings = new StringCollection();
				strings.Changed += new EventHandler(strings_Changed);
				// The container then disposes this component along with its others.
				container.Add(this);
				InitializeComponent();
			}
			catch(Exception exc) 
			{ 
				Trace.AddException(exc);
			}	
		}

		public Language()
		{
			try
			{
				strings = new StringCollection();
				strings.Changed += new EventHandler(strings_Changed);
				InitializeComponent();
			}
			catch(Exception exc) { Trace.AddException(exc); }	
		}

		public string Get(int ID)
		{
			try 
			{
				// The current language's table is tried first; if it is missing or lacks the ID,
				// the first table is searched, and null is returned when neither has it.
				if(dataSet1.Tables.Contains(CurrentLanguage)) 
				{
					foreach(DataRow dr in dataSet1.Tables[CurrentLanguage].Rows) 
					{
						if(dr["ID"].ToString().Equals(ID.ToString()))
						{
							return dr["String"].ToString();
						}
					}
				}
				foreach(DataRow dr in dataSet1.Tables[0].Rows) 
				{
					if(dr["ID"].ToString().Equals(ID.ToString())) 
					{
						return dr["String"].ToString();
					}
				}
			}
			catch(Exception exc) { Trace.AddException(exc); }
			return null;
		}

		public StringCollection Strings 
		{
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			get 
			{
				if(strings == null)
				{
					Trace.Strace(new System.Diagnostics.StackTrace(true));
					Trace.AddError("Strings collection is null!", "In get_String()", EventPriority.Severe);
				}
				return strings;
			}
		}

		public string LNGXFile 
		{
			get 
			{
				return lngxFile;
			}
			set 
			{
				lngxFile = value;
			}
		}

		public string BasePath 
		{
			get 
			{
				return basePath;
			}
			set 
			{
				basePath = value;
			}
		}

		[Browsable(false)]
		public DataSet LanguageData 
		{
			get 
			{
				if(dataSet1 == null)
				{
					Trace.Strace(new System.Diagnostics.StackTrace(true));
					Trace.AddError("dataSet1 is null!", "In get_LanguageData()", EventPriority.Severe);
				}
				return dataSet1;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string CurrentLanguage 
		{
			get 
			{
				return lng;
			}
			set 
			{
				// Each language change reloads the whole file.
				lng = value;
				ReadLngx();
			}
		}

		public void WriteLngx() 
		{
			if(!DesignMode) return;
			if(lngxFile == null || lngxFile.Length == 0) return;
			// Reloading first keeps the file's other tables; only the first table is then refilled
			// from the collection and everything is written back.
			ReadLngx();
			try {
				dataSet1.Tables[0].Rows.Clear();
				string content;
				string[] lines;
				foreach(StringItem si in strings) 
				{
					content = "";
					lines = strings.Get(si.ID).Text;
					foreach(string s in lines) 
					{
						content += s + "\r\n";
					}
					// Drops the trailing "\r\n"; an item whose Text is empty leaves content "".
					if(content.Length >= 2) content = content.Remove(content.Length-2, 2);
					// An item 3 with lines "a" and "b" becomes row (3, "a\r\nb").
					dataSet1.Tables[0].Rows.Add(new object[] { (int)si.ID, content });
				}
			}
			catch(Exception exc) { Trace.AddException(exc); }
			try {
				dataSet1.WriteXml(basePath+"\\"+lngxFile, XmlWriteMode.WriteSchema);
			}
			catch(Exception exc) 
			{
				Trace.AddException(exc);
			}
		}

		public void ReadLngx() 
		{
			if(lngxFile == null || lngxFile.Length == 0) return;
			try {
				dataSet1.Clear();
				dataSet1.ReadXml(basePath+"\\"+lngxFile, XmlReadMode.ReadSchema);
			} 
			catch(Exception exc) 
			{ 
				Trace.AddException(exc);
				// Outside the designer, a failed load also shows a message box with the full path.
				if(DesignMode != true) 
				{
					MessageBox.Show("Could not open language data: "+basePath+"\\"+lngxFile, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
		}

		/// <summary>
		/// Default schema: DataSet "Lng" with invariant culture and one table "English" holding an
		/// int auto-increment ID as unique primary key, plus a String column.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.dataSet1 = new System.Data.DataSet();
			this.dataTable1 = new System.Data.DataTable();
			this.dataColumn1 = new System.Data.DataColumn();
			this.dataColumn2 = new System.Data.DataColumn();
			((System.ComponentModel.ISupportInitialize)(this.dataSet1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataTable1)).BeginInit();
			// 
			// dataSet1
			// 
			this.dataSet1.DataSetName = "Lng";
			this.dataSet1.Locale = new System.Globalization.CultureInfo("");
			this.dataSet1.Tables.AddRange(new System.Data.DataTable[] {
																		  this.dataTable1});
			// 
			// dataTable1
			// 
			this.dataTable1.Columns.AddRange(new System.Data.DataColumn[] {
																			  this.dataColumn1,
																			  this.dataColumn2});
			this.dataTable1.Constraints.AddRange(new System.Data.Constraint[] {
																				  new System.Data.UniqueConstraint("Constraint1", new string[] {
																																				   "ID"}, true)});
			this.dataTable1.PrimaryKey = new System.Data.DataColumn[] {
																		  this.dataColumn1};
			this.dataTable1.TableName = "English";
			// 
			// dataColumn1
			// 
			this.dataColumn1.AllowDBNull = false;
			this.dataColumn1.AutoIncrement = true;
			this.dataColumn1.Caption = "ID";
			this.dataColumn1.ColumnName = "ID";
			this.dataColumn1.DataType = typeof(int);
			// 
			// dataColumn2
			// 
			this.dataColumn2.Caption = "String";
			this.dataColumn2.ColumnName = "String";
			((System.ComponentModel.ISupportInitialize)(this.dataSet1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataTable1)).EndInit();

		}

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

		private void strings_Changed(object sender, EventArgs e)
		{
			// WriteLngx returns at once outside design mode, so this only saves in the designer.
			WriteLngx();
		}

		[BrowsableAttribute(true)]
		public void SetStringDynamic(object component, bool value) 
		{
			if(!hashTable.Contains(component)) hashTable.Add(component, value);
			else 
			{
				hashTable[component] = value;
			}
		}

		[BrowsableAttribute(true)]
		public bool GetStringDynamic(object component) 
		{
			if(!hashTable.Contains(component)) return false;
			return (bool)hashTable[component];
		}

		public bool CanExtend(object extendee) 
		{
			// Items and the provider itself are excluded; any other object qualifies with a public
			// readable and writable string property or a public instance string field.
			if(extendee is StringItem || extendee is Language) return false;
			object oextendee = (object)extendee;
			foreach(MemberInfo mi in oextendee.GetType().GetMembers()) 
			{
				if(mi.MemberType == MemberTypes.Property) 
				{
					PropertyInfo pi = (PropertyInfo)oextendee.GetType().GetProperty(mi.Name);
					if(pi.CanRead && pi.CanWrite && pi.PropertyType.ToString().Equals("System.String")) 
					{
						return true;
					}
				}
				if(mi.MemberType == MemberTypes.Field) 
				{
					FieldInfo fi = (FieldInfo)oextendee.GetType().GetField(mi.Name);
					if(!fi.IsStatic && fi.FieldType.ToString().Equals("System.String"))
					{
						return true;
					}
				}
			}
			return false;
		}

		public void Init()
		{
			foreach(object component in hashTable.Keys) 
			{
				// Only components flagged true are translated.
				if(bool.Parse(hashTable[component].ToString())) InitObj(component);
			}
		}

		public void Auto(object o) 
		{
			InitObj(o);
		}

		private void InitObj(Object start) 
		{
			foreach(MemberInfo mi in start.GetType().GetMembers()) 
			{
				if(mi.MemberType == MemberTypes.Property) 
				{
					// Fields are not touched here, though CanExtend also counts string fields.
					PropertyInfo pi = start.GetType().GetProperty(mi.Name);
					if(pi.CanRead && pi.CanWrite && pi.PropertyType.ToString().Equals("System.String")) 
					{
						if(pi.GetValue(start, null) != null) 
						{
							if(pi.GetValue(start, null).ToString().StartsWith("##")) 
							{
								// "##12" has every "##" removed, parses to 12 and becomes Get(12),
								// possibly null; a remainder like "x" makes int.Parse throw out of
								// this method.
								string strid = pi.GetValue(start, null).ToString().Replace("##", "");
								int stringId = int.Parse(strid);
								pi.SetValue(start, Get(stringId), null);
							}
						}
					}
				}
			}
		}
	}
}
