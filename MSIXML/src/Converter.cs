namespace MSIXML
{
	using System;
	using System.Collections;
	using System.Data;
	using System.IO;
	using System.Text;
	using NETXP.Win32;
	using FILETIME = System.Runtime.InteropServices.ComTypes.FILETIME;

	/// <summary>
	/// Converts a Windows Installer database into a DataSet XML file (written with its schema) and
	/// back. Each database table becomes a DataTable with the database's column order; the column
	/// definitions travel as DataColumn types, AllowDBNull and the ExtendedProperties IsKey,
	/// MaxLength and Localized, plus the _Validation values of the column. The _Streams table holds
	/// every stream of the database, the raw "\x05SummaryInformation" stream included. Every
	/// failure throws.
	/// </summary>
	public class Converter
	{
		#region Constants
		private const int ERROR_SUCCESS = 0;
		private const int ERROR_NO_MORE_ITEMS = 259;
		private const int MSIDBOPEN_READONLY = 0;
		private const int MSIDBOPEN_CREATE = 3;
		private const int MSICOLINFO_NAMES = 0;
		private const int MSICOLINFO_TYPES = 1;
		private const int VT_I2 = 2;
		private const int VT_I4 = 3;
		private const int VT_LPSTR = 30;
		private const int VT_FILETIME = 64;
		private const string StreamsTable = "_Streams";
		private const string StoragesTable = "_Storages";
		private const string ValidationTable = "_Validation";
		private const string SummaryStream = "\x0005SummaryInformation";
		#endregion

		private Converter()
		{
		}

		#region MSIToXML
		/// <summary>
		/// Writes every table of the database msi, _Validation and _Streams last, into the XML
		/// file xml as a DataSet named dataSetName.
		/// </summary>
		public static void MSIToXML(string msi, string xml, string dataSetName)
		{
			MSIToXML(msi, xml, dataSetName, null);
		}

		/// <summary>
		/// Writes the listed tables of the database msi (all of them when tables is null; "_Streams"
		/// counts as a table name) into the XML file xml as a DataSet named dataSetName.
		/// </summary>
		public static void MSIToXML(string msi, string xml, string dataSetName, string[] tables)
		{
			if (!File.Exists(msi))
				throw new FileNotFoundException("The database " + msi + " does not exist.", msi);

			IntPtr db = IntPtr.Zero;
			Check(API.MsiOpenDatabase(msi, MSIDBOPEN_READONLY, ref db), "open the database " + msi);
			try
			{
				DataSet ds = new DataSet(dataSetName);
				ds.CaseSensitive = true;

				ArrayList names = GetTableNames(db);
				// _Validation is read first because its rows describe the other tables' columns.
				DataTable validation = null;
				if (names.Contains(ValidationTable))
					validation = ReadTable(db, ValidationTable);

				foreach (string name in names)
				{
					if (name != ValidationTable && IsWanted(name, tables))
						ds.Tables.Add(ReadTable(db, name));
				}
				if (validation != null && IsWanted(ValidationTable, tables))
					ds.Tables.Add(validation);
				if (IsWanted(StreamsTable, tables))
					ds.Tables.Add(ReadTable(db, StreamsTable));

				if (validation != null)
				{
					foreach (DataTable table in ds.Tables)
						AddValidation(table, validation);
				}

				ds.ExtendedProperties.Add("Codepage", GetCodepage(db));

				ds.WriteXml(xml, XmlWriteMode.WriteSchema);
			}
			finally
			{
				API.MsiCloseHandle(db);
			}
		}

		/// <summary>
		/// A table is wanted when no list is given or the list names it.
		/// </summary>
		private static bool IsWanted(string name, string[] tables)
		{
			return tables == null || Array.IndexOf(tables, name) >= 0;
		}

		/// <summary>
		/// The persistent tables of the database, in the order _Tables lists them.
		/// </summary>
		private static ArrayList GetTableNames(IntPtr db)
		{
			ArrayList names = new ArrayList();
			IntPtr view = OpenView(db, "SELECT `Name` FROM `_Tables`", "list the tables");
			try
			{
				Check(API.MsiViewExecute(view, IntPtr.Zero), "list the tables");
				IntPtr rec = IntPtr.Zero;
				int rc;
				while ((rc = API.MsiViewFetch(view, ref rec)) == ERROR_SUCCESS)
				{
					names.Add(GetString(rec, 1));
					API.MsiCloseHandle(rec);
				}
				if (rc != ERROR_NO_MORE_ITEMS)
					Check(rc, "list the tables");
			}
			finally
			{
				CloseView(view);
			}
			return names;
		}

		/// <summary>
		/// Reads one table: the columns from the view's column names and definitions and the
		/// table's primary keys, then every row.
		/// </summary>
		private static DataTable ReadTable(IntPtr db, string name)
		{
			DataTable table = new DataTable(name);
			IntPtr view = OpenView(db, "SELECT * FROM `" + name + "`", "read the table " + name);
			try
			{
				Check(API.MsiViewExecute(view, IntPtr.Zero), "read the table " + name);

				IntPtr names = IntPtr.Zero;
				IntPtr types = IntPtr.Zero;
				Check(API.MsiViewGetColumnInfo(view, MSICOLINFO_NAMES, ref names), "read the column names of " + name);
				Check(API.MsiViewGetColumnInfo(view, MSICOLINFO_TYPES, ref types), "read the column types of " + name);
				ArrayList keys = GetPrimaryKeys(db, name);
				ArrayList key = new ArrayList();
				int count = API.MsiRecordGetFieldCount(names);
				for (int i = 1; i <= count; i++)
				{
					DataColumn col = CreateColumn(GetString(names, i), GetString(types, i));
					if (keys.Contains(col.ColumnName) || (keys.Count == 0 && i == 1))
					{
						col.ExtendedProperties.Add("IsKey", true);
						if (!col.AllowDBNull)
							key.Add(col);
					}
					table.Columns.Add(col);
				}
				API.MsiCloseHandle(names);
				API.MsiCloseHandle(types);

				IntPtr rec = IntPtr.Zero;
				int rc;
				while ((rc = API.MsiViewFetch(view, ref rec)) == ERROR_SUCCESS)
				{
					object[] values = new object[count];
					for (int i = 1; i <= count; i++)
					{
						Type type = table.Columns[i - 1].DataType;
						if (API.MsiRecordIsNull(rec, i))
							values[i - 1] = DBNull.Value;
						else if (type == typeof(string))
							values[i - 1] = GetString(rec, i);
						else if (type == typeof(short))
							values[i - 1] = (short)API.MsiRecordGetInteger(rec, i);
						else if (type == typeof(int))
							values[i - 1] = API.MsiRecordGetInteger(rec, i);
						else
							values[i - 1] = GetStream(rec, i, name);
					}
					table.Rows.Add(values);
					API.MsiCloseHandle(rec);
				}
				if (rc != ERROR_NO_MORE_ITEMS)
					Check(rc, "read the rows of " + name);

				// The key lets DataSet.Merge match rows; a key column that may be null (Upgrade,
				// ControlEvent) can't be part of a DataSet key, and such a table keeps none.
				table.CaseSensitive = true;
				if (key.Count == keys.Count || keys.Count == 0)
					table.PrimaryKey = (DataColumn[])key.ToArray(typeof(DataColumn));
			}
			finally
			{
				CloseView(view);
			}
			return table;
		}

		/// <summary>
		/// The primary key column names of a table. Empty when the database gives none (the
		/// _Streams table), and the first column then counts as key.
		/// </summary>
		private static ArrayList GetPrimaryKeys(IntPtr db, string name)
		{
			ArrayList keys = new ArrayList();
			IntPtr rec = IntPtr.Zero;
			if (API.MsiDatabaseGetPrimaryKeys(db, name, ref rec) == ERROR_SUCCESS && rec != IntPtr.Zero)
			{
				int count = API.MsiRecordGetFieldCount(rec);
				for (int i = 1; i <= count; i++)
					keys.Add(GetString(rec, i));
				API.MsiCloseHandle(rec);
			}
			return keys;
		}

		/// <summary>
		/// Builds a column from a column definition such as s72, L0, i2, I4 or V0: the letter
		/// gives the type (s/l strings, l localizable; i integers of width 2 or 4; v streams) and
		/// an upper-case letter a nullable column. Strings keep their width as MaxLength.
		/// </summary>
		private static DataColumn CreateColumn(string name, string definition)
		{
			char kind = definition.Length > 0 ? definition[0] : 's';
			int width = 0;
			if (definition.Length > 1)
				int.TryParse(definition.Substring(1), out width);

			DataColumn col = new DataColumn(name);
			switch (Char.ToLower(kind))
			{
				case 'i':
				case 'j':
					col.DataType = width == 2 ? typeof(short) : typeof(int);
					break;
				case 'v':
				case 'o':
					col.DataType = typeof(byte[]);
					break;
				default:
					col.DataType = typeof(string);
					col.ExtendedProperties.Add("MaxLength", width);
					if (Char.ToLower(kind) == 'l')
						col.ExtendedProperties.Add("Localized", true);
					break;
			}
			col.AllowDBNull = Char.IsUpper(kind);
			return col;
		}

		/// <summary>
		/// Copies the non-null values of each column's _Validation row (MinValue, MaxValue,
		/// KeyTable, KeyColumn, Category, Set, Description) into the column's ExtendedProperties.
		/// </summary>
		private static void AddValidation(DataTable table, DataTable validation)
		{
			string[] props = new string[] {"MinValue", "MaxValue", "KeyTable", "KeyColumn", "Category", "Set", "Description"};
			foreach (DataRow row in validation.Rows)
			{
				if (!table.TableName.Equals(row["Table"]) || !table.Columns.Contains(row["Column"].ToString()))
					continue;
				DataColumn col = table.Columns[row["Column"].ToString()];
				foreach (string prop in props)
				{
					if (validation.Columns.Contains(prop) && row[prop] != DBNull.Value && !col.ExtendedProperties.ContainsKey(prop))
						col.ExtendedProperties.Add(prop, row[prop]);
				}
			}
		}

		/// <summary>
		/// The database codepage, read from an export of _ForceCodepage; 0 when none is set or
		/// the export fails.
		/// </summary>
		private static int GetCodepage(IntPtr db)
		{
			string dir = CreateWorkFolder();
			try
			{
				API.MsiDatabaseExport(db, "_ForceCodepage", dir, "_ForceCodepage.idt");
				string file = Path.Combine(dir, "_ForceCodepage.idt");
				if (!File.Exists(file))
					return 0;
				foreach (string line in File.ReadAllLines(file))
				{
					string[] fields = line.Trim('\0', '\r').Split('\t');
					int codepage;
					if (fields.Length == 2 && fields[1] == "_ForceCodepage" && int.TryParse(fields[0], out codepage))
						return codepage;
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				DeleteWorkFolder(dir);
			}
			return 0;
		}
		#endregion

		#region XMLToMSI
		/// <summary>
		/// Creates a new database msi (replacing any file there) from the DataSet XML file xml:
		/// the codepage, every table with its column definitions, the _Streams rows, the table
		/// rows with their binary columns, and the summary information from the
		/// "\x05SummaryInformation" stream.
		/// </summary>
		public static void XMLToMSI(string xml, string msi)
		{
			if (!File.Exists(xml))
				throw new FileNotFoundException("The XML file " + xml + " does not exist.", xml);

			DataSet ds = new DataSet();
			ds.CaseSensitive = true;
			ds.ReadXml(xml, XmlReadMode.ReadSchema);

			if (File.Exists(msi))
				File.Delete(msi);

			// The work folder holds the .idt files and the stream files until the database is
			// committed and closed.
			string dir = CreateWorkFolder();
			IntPtr db = IntPtr.Zero;
			try
			{
				Check(API.MsiOpenDatabase(msi, MSIDBOPEN_CREATE, ref db), "create the database " + msi);

				DataTable streams = ds.Tables[StreamsTable];
				byte[] summary = null;
				if (streams != null && streams.Columns.Contains("Name") && streams.Columns.Contains("Data"))
				{
					foreach (DataRow row in streams.Rows)
					{
						if (row.RowState != DataRowState.Deleted && SummaryStream.Equals(row["Name"]) && row["Data"] is byte[])
							summary = (byte[])row["Data"];
					}
				}
				Hashtable props = summary != null ? ParseSummary(summary) : new Hashtable();

				// The codepage goes in first: strings are stored in it.
				int codepage = 0;
				if (ds.ExtendedProperties.ContainsKey("Codepage"))
					int.TryParse(ds.ExtendedProperties["Codepage"].ToString(), out codepage);
				else if (props.ContainsKey(1))
					codepage = Convert.ToInt32(((object[])props[1])[1]);
				if (codepage != 0)
					Import(db, dir, "_ForceCodepage", "\r\n\r\n" + codepage + "\t_ForceCodepage\r\n");

				foreach (DataTable table in ds.Tables)
				{
					if (table.TableName != StreamsTable && table.TableName != StoragesTable && table.Columns.Count > 0)
						Import(db, dir, table.TableName, GetIdtHeader(table));
				}

				// Streams go in before the table rows, so a table's own binary value wins over a
				// _Streams row of the same name.
				if (streams != null)
					WriteStreams(db, streams, dir);
				foreach (DataTable table in ds.Tables)
				{
					if (table.TableName != StreamsTable && table.TableName != StoragesTable && table.Columns.Count > 0)
						WriteRows(db, table, dir);
				}

				if (props.Count > 0)
					WriteSummary(db, props);

				Check(API.MsiDatabaseCommit(db), "commit the database " + msi);
			}
			finally
			{
				if (db != IntPtr.Zero)
					API.MsiCloseHandle(db);
				DeleteWorkFolder(dir);
			}
		}

		/// <summary>
		/// The three header lines of an .idt file that creates the table: column names, column
		/// definitions and the table name with its key columns (IsKey, or the first column).
		/// </summary>
		private static string GetIdtHeader(DataTable table)
		{
			StringBuilder names = new StringBuilder();
			StringBuilder types = new StringBuilder();
			StringBuilder keys = new StringBuilder(table.TableName);
			foreach (DataColumn col in table.Columns)
			{
				if (col.Ordinal > 0)
				{
					names.Append('\t');
					types.Append('\t');
				}
				names.Append(col.ColumnName);
				types.Append(GetDefinition(col));
				if (col.ExtendedProperties.ContainsKey("IsKey"))
					keys.Append('\t').Append(col.ColumnName);
			}
			if (keys.Length == table.TableName.Length)
				keys.Append('\t').Append(table.Columns[0].ColumnName);
			return names + "\r\n" + types + "\r\n" + keys + "\r\n";
		}

		/// <summary>
		/// The column definition of a DataColumn: strings s/l with MaxLength (0 when absent), l for
		/// Localized; Int16, Byte and Boolean i2; Int32 and Int64 i4; byte[] v0; any other type a
		/// string holding its text. Upper case when the column allows nulls.
		/// </summary>
		private static string GetDefinition(DataColumn col)
		{
			Type type = col.DataType;
			string definition;
			if (type == typeof(short) || type == typeof(byte) || type == typeof(bool))
				definition = "i2";
			else if (type == typeof(int) || type == typeof(long))
				definition = "i4";
			else if (type == typeof(byte[]))
				definition = "v0";
			else
			{
				int width = 0;
				if (type == typeof(string) && col.ExtendedProperties.ContainsKey("MaxLength"))
					int.TryParse(col.ExtendedProperties["MaxLength"].ToString(), out width);
				bool localized = col.ExtendedProperties.ContainsKey("Localized") && col.ExtendedProperties["Localized"].ToString().ToLower().Equals("true");
				definition = (localized ? "l" : "s") + width;
			}
			return col.AllowDBNull ? definition.ToUpper() : definition;
		}

		/// <summary>
		/// Writes the _Streams rows that carry data. Rows without data stand for a table's binary
		/// column, and "\x05" streams (the summary information) are not ordinary streams.
		/// </summary>
		private static void WriteStreams(IntPtr db, DataTable streams, string dir)
		{
			if (!streams.Columns.Contains("Name") || !streams.Columns.Contains("Data"))
				return;
			IntPtr view = OpenView(db, "INSERT INTO `_Streams` (`Name`, `Data`) VALUES (?, ?)", "write the streams");
			try
			{
				foreach (DataRow row in streams.Rows)
				{
					if (row.RowState == DataRowState.Deleted || !(row["Data"] is byte[]))
						continue;
					string name = row["Name"].ToString();
					if (name.StartsWith("\x0005"))
						continue;
					IntPtr rec = API.MsiCreateRecord(2);
					try
					{
						Check(API.MsiRecordSetString(rec, 1, name), "write the stream " + name);
						Check(API.MsiRecordSetStream(rec, 2, WriteStreamFile(dir, (byte[])row["Data"])), "write the stream " + name);
						Check(API.MsiViewExecute(view, rec), "write the stream " + name);
					}
					finally
					{
						API.MsiViewClose(view);
						API.MsiCloseHandle(rec);
					}
				}
			}
			finally
			{
				CloseView(view);
			}
		}

		/// <summary>
		/// Inserts the rows of one table through a parameterized INSERT. DBNull and empty strings
		/// stay null fields, as the database stores them.
		/// </summary>
		private static void WriteRows(IntPtr db, DataTable table, string dir)
		{
			StringBuilder cols = new StringBuilder();
			StringBuilder marks = new StringBuilder();
			foreach (DataColumn col in table.Columns)
			{
				if (col.Ordinal > 0)
				{
					cols.Append(", ");
					marks.Append(", ");
				}
				cols.Append('`').Append(col.ColumnName).Append('`');
				marks.Append('?');
			}
			string what = "write the rows of " + table.TableName;
			IntPtr view = OpenView(db, "INSERT INTO `" + table.TableName + "` (" + cols + ") VALUES (" + marks + ")", what);
			try
			{
				foreach (DataRow row in table.Rows)
				{
					if (row.RowState == DataRowState.Deleted)
						continue;
					IntPtr rec = API.MsiCreateRecord(table.Columns.Count);
					try
					{
						foreach (DataColumn col in table.Columns)
						{
							object value = row[col];
							int field = col.Ordinal + 1;
							if (value == DBNull.Value)
								continue;
							if (value is byte[])
								Check(API.MsiRecordSetStream(rec, field, WriteStreamFile(dir, (byte[])value)), what);
							else if (value is short || value is int || value is long || value is byte)
								Check(API.MsiRecordSetInteger(rec, field, Convert.ToInt32(value)), what);
							else if (value is bool)
								Check(API.MsiRecordSetInteger(rec, field, (bool)value ? 1 : 0), what);
							else if (GetDefinition(col).ToLower().StartsWith("i"))
								Check(API.MsiRecordSetInteger(rec, field, Convert.ToInt32(value)), what);
							else if (value.ToString().Length > 0)
								Check(API.MsiRecordSetString(rec, field, value.ToString()), what);
						}
						Check(API.MsiViewExecute(view, rec), what + " (row " + GetRowKey(row) + ")");
					}
					finally
					{
						API.MsiViewClose(view);
						API.MsiCloseHandle(rec);
					}
				}
			}
			finally
			{
				CloseView(view);
			}
		}

		/// <summary>
		/// The key values of a row, for error messages.
		/// </summary>
		private static string GetRowKey(DataRow row)
		{
			StringBuilder key = new StringBuilder();
			foreach (DataColumn col in row.Table.Columns)
			{
				if (col.ExtendedProperties.ContainsKey("IsKey") || col.Ordinal == 0)
				{
					if (key.Length > 0)
						key.Append(", ");
					key.Append(row[col].ToString());
				}
			}
			return key.ToString();
		}

		/// <summary>
		/// Writes the summary properties (codepage, strings, integers, times) and persists them.
		/// </summary>
		private static void WriteSummary(IntPtr db, Hashtable props)
		{
			IntPtr summary = IntPtr.Zero;
			Check(API.MsiGetSummaryInformation(db, null, props.Count + 1, ref summary), "open the summary information");
			try
			{
				ArrayList ids = new ArrayList(props.Keys);
				ids.Sort();
				foreach (int id in ids)
				{
					object[] prop = (object[])props[id];
					int type = (int)prop[0];
					FILETIME ft = new FILETIME();
					int value = 0;
					string text = null;
					if (type == VT_FILETIME)
					{
						long time = (long)prop[1];
						ft.dwLowDateTime = (int)(time & 0xFFFFFFFF);
						ft.dwHighDateTime = (int)(time >> 32);
					}
					else if (type == VT_LPSTR)
						text = (string)prop[1];
					else
						value = Convert.ToInt32(prop[1]);
					Check(API.MsiSummaryInfoSetProperty(summary, id, type, value, ref ft, text), "write the summary property " + id);
				}
				Check(API.MsiSummaryInfoPersist(summary), "write the summary information");
			}
			finally
			{
				API.MsiCloseHandle(summary);
			}
		}

		/// <summary>
		/// Reads the properties of a summary information stream (an OLE property set with one
		/// section) into a table of id -> {type, value}. Only the types the installer uses are
		/// kept: VT_I2, VT_I4, VT_LPSTR and VT_FILETIME. Strings are UTF-8 when they decode as
		/// such, else text in the stream's codepage.
		/// </summary>
		private static Hashtable ParseSummary(byte[] data)
		{
			Hashtable props = new Hashtable();
			if (data.Length < 48)
				return props;
			int section = BitConverter.ToInt32(data, 44);
			if (section < 0 || section + 8 > data.Length)
				return props;
			int count = BitConverter.ToInt32(data, section + 4);

			// The codepage property comes first, so the strings can be decoded with it.
			int codepage = 0;
			Hashtable offsets = new Hashtable();
			for (int i = 0; i < count && section + 16 + i * 8 <= data.Length; i++)
			{
				int id = BitConverter.ToInt32(data, section + 8 + i * 8);
				int offset = section + BitConverter.ToInt32(data, section + 12 + i * 8);
				if (id < 1 || id > 19 || offset < 0 || offset + 8 > data.Length)
					continue;
				offsets[id] = offset;
				if (id == 1 && BitConverter.ToInt32(data, offset) == VT_I2)
					codepage = BitConverter.ToInt16(data, offset + 4) & 0xFFFF;
			}

			foreach (int id in offsets.Keys)
			{
				int offset = (int)offsets[id];
				int type = BitConverter.ToInt32(data, offset) & 0xFFFF;
				if (type == VT_I2)
					props[id] = new object[] {type, (int)BitConverter.ToInt16(data, offset + 4)};
				else if (type == VT_I4)
					props[id] = new object[] {type, BitConverter.ToInt32(data, offset + 4)};
				else if (type == VT_FILETIME && offset + 12 <= data.Length)
					props[id] = new object[] {type, BitConverter.ToInt64(data, offset + 4)};
				else if (type == VT_LPSTR)
				{
					int length = BitConverter.ToInt32(data, offset + 4);
					if (length < 0 || offset + 8 + length > data.Length)
						continue;
					props[id] = new object[] {type, DecodeString(data, offset + 8, length, codepage).TrimEnd('\0')};
				}
			}
			return props;
		}

		/// <summary>
		/// Decodes a summary string: UTF-8 when the bytes are valid UTF-8, otherwise the codepage
		/// (Windows-1252 when the codepage is unknown).
		/// </summary>
		private static string DecodeString(byte[] data, int offset, int length, int codepage)
		{
			try
			{
				return new UTF8Encoding(false, true).GetString(data, offset, length);
			}
			catch (ArgumentException)
			{
			}
			try
			{
				return Encoding.GetEncoding(codepage > 0 ? codepage : 1252).GetString(data, offset, length);
			}
			catch (Exception)
			{
				return Encoding.GetEncoding(28591).GetString(data, offset, length);
			}
		}
		#endregion

		#region Helpers
		/// <summary>
		/// Throws when a call did not succeed.
		/// </summary>
		private static void Check(int result, string what)
		{
			if (result != ERROR_SUCCESS)
				throw new Exception("Could not " + what + " (error " + result + ").");
		}

		private static IntPtr OpenView(IntPtr db, string sql, string what)
		{
			IntPtr view = IntPtr.Zero;
			Check(API.MsiDatabaseOpenView(db, sql, ref view), what);
			return view;
		}

		private static void CloseView(IntPtr view)
		{
			API.MsiViewClose(view);
			API.MsiCloseHandle(view);
		}

		/// <summary>
		/// Reads a string field (two calls: the length, then the text).
		/// </summary>
		private static string GetString(IntPtr rec, int field)
		{
			int size = 0;
			StringBuilder sb = new StringBuilder();
			API.MsiRecordGetString(rec, field, sb, ref size);
			size++;
			sb = new StringBuilder(size);
			API.MsiRecordGetString(rec, field, sb, ref size);
			return sb.ToString();
		}

		/// <summary>
		/// Reads a stream field to its end.
		/// </summary>
		private static byte[] GetStream(IntPtr rec, int field, string table)
		{
			MemoryStream data = new MemoryStream();
			byte[] buffer = new byte[65536];
			int size;
			do
			{
				size = buffer.Length;
				Check(API.MsiRecordReadStream(rec, field, buffer, ref size), "read a stream of " + table);
				data.Write(buffer, 0, size);
			}
			while (size > 0);
			return data.ToArray();
		}

		/// <summary>
		/// Imports an .idt text into the database, from a file in the work folder.
		/// </summary>
		private static void Import(IntPtr db, string dir, string table, string text)
		{
			string file = "t" + Directory.GetFiles(dir).Length + ".idt";
			File.WriteAllText(Path.Combine(dir, file), text, new UTF8Encoding(false));
			Check(API.MsiDatabaseImport(db, dir, file), "create the table " + table);
		}

		/// <summary>
		/// Writes stream data to a new file in the work folder and returns its path.
		/// </summary>
		private static string WriteStreamFile(string dir, byte[] data)
		{
			string file = Path.Combine(dir, "s" + Directory.GetFiles(dir).Length + ".bin");
			File.WriteAllBytes(file, data);
			return file;
		}

		private static string CreateWorkFolder()
		{
			string dir = Path.Combine(Path.GetTempPath(), "MSIXML" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		private static void DeleteWorkFolder(string dir)
		{
			try
			{
				Directory.Delete(dir, true);
			}
			catch (Exception)
			{
			}
		}
		#endregion
	}
}
