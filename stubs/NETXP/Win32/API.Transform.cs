// Part of the NETXP replacement (stubs/NETXP/Win32): stands in for msi.dll's transform calls.
// libmsi can apply a Windows Installer transform (.mst, an OLE compound file) but cannot write
// one, and has no view mode. So MsiDatabaseGenerateTransform writes the real differences of two
// databases in a file form of its own, which MsiDatabaseApplyTransform applies (through SQL on
// libmsi) or, in view mode, serves as _TransformView rows. A real .mst is still applied by libmsi.
//
// The file form: an XML document
//   <MsiTransform Version="1">
//     <Summary ErrorConditions=".." Validation=".." Title="Transform" Template=".." LastAuthor=".."
//              RevisionNumber="{base code}base version;{new code}new version;{upgrade code}" />
//     <Table Name="T" Op="Create|Modify|Drop">
//       <Column Name="C" Number="n" Type="_Columns.Type" />            (new table or added column)
//       <Insert Row="key&#9;key"> <Cell Column="C">text</Cell> ... </Insert>  (every column)
//       <Delete Row=".."> <Cell ..>key</Cell> ... </Delete>           (the key columns)
//       <Update Row=".."> <Cell ..>key</Cell> ... <Cell ..>new value</Cell> </Update>
//     </Table>
//   </MsiTransform>
// A Cell is text (strings, integers in decimal), Null="1", or Stream="base64 bytes".
// The Summary element is added by MsiCreateTransformSummaryInfo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace NETXP.Win32
{
	public static partial class API
	{
		#region Transform model
		/// <summary>
		/// A column as _Columns holds it.
		/// </summary>
		internal class MsiColumn
		{
			public string Name;
			public int Number;
			public int Type;

			public bool IsKey { get { return (Type & 0x2000) != 0; } }
			public bool IsStream { get { return (Type & 0x0C00) == 0x0800; } }
			public bool IsInteger { get { return (Type & 0x0800) == 0; } }

			/// <summary>
			/// The column's SQL type for CREATE TABLE / ALTER TABLE.
			/// </summary>
			public string SqlType
			{
				get
				{
					string t;
					switch (Type & 0x0C00)
					{
						case 0x0000: t = "LONG"; break;
						case 0x0400: t = "SHORT"; break;
						case 0x0800: t = "OBJECT"; break;
						default: t = (Type & 0xFF) == 0 ? "LONGCHAR" : "CHAR(" + (Type & 0xFF) + ")"; break;
					}
					if ((Type & 0x1000) == 0)
						t += " NOT NULL";
					if ((Type & 0x0200) != 0)
						t += " LOCALIZABLE";
					return t;
				}
			}
		}

		/// <summary>
		/// The persistent tables of a database with their columns in order.
		/// </summary>
		internal static Dictionary<string, List<MsiColumn>> ReadSchema(MsiObject db)
		{
			Dictionary<string, List<MsiColumn>> schema = new Dictionary<string, List<MsiColumn>>();
			foreach (object[] row in Select(db, "SELECT `Name` FROM `_Tables`", null, null))
				schema[(string)row[0]] = new List<MsiColumn>();
			MsiColumn[] types = new MsiColumn[] { new MsiColumn(), new MsiColumn(), new MsiColumn(), new MsiColumn() };
			types[0].Type = types[2].Type = 0x0D00;
			types[1].Type = types[3].Type = 0x0502;
			foreach (object[] row in Select(db, "SELECT `Table`, `Number`, `Name`, `Type` FROM `_Columns`", types, null))
			{
				List<MsiColumn> cols;
				if (!schema.TryGetValue((string)row[0], out cols))
					continue;
				MsiColumn c = new MsiColumn();
				c.Number = (int)row[1];
				c.Name = (string)row[2];
				c.Type = (int)row[3];
				cols.Add(c);
			}
			foreach (List<MsiColumn> cols in schema.Values)
				cols.Sort(delegate(MsiColumn x, MsiColumn y) { return x.Number.CompareTo(y.Number); });
			return schema;
		}

		/// <summary>
		/// Runs a SELECT and reads each row as values: null, int, string or byte[] (per the column
		/// types given; all strings when types is null). param gives the ? values.
		/// </summary>
		internal static List<object[]> Select(MsiObject db, string sql, IList<MsiColumn> types, object[] param)
		{
			List<object[]> rows = new List<object[]>();
			IntPtr error = IntPtr.Zero;
			IntPtr q = LibMsi.libmsi_query_new(db.Native, LibMsi.U8(sql), ref error);
			if (q == IntPtr.Zero)
			{
				int code = Result(0, ref error, ERROR_BAD_QUERY_SYNTAX);
				throw new MsiTransformException(code, sql + ": " + lastError);
			}
			IntPtr prm = param == null ? IntPtr.Zero : ParamRecord(param);
			try
			{
				int ok = LibMsi.libmsi_query_execute(q, prm, ref error);
				if (Result(ok, ref error, ERROR_FUNCTION_FAILED) != ERROR_SUCCESS)
					throw new MsiTransformException(ERROR_FUNCTION_FAILED, sql + ": " + lastError);
				while (true)
				{
					IntPtr rec = LibMsi.libmsi_query_fetch(q, ref error);
					LibMsi.DropError(ref error);
					if (rec == IntPtr.Zero)
						break;
					int n = (int)LibMsi.libmsi_record_get_field_count(rec);
					object[] values = new object[n];
					MsiObject r = new MsiObject();
					r.Native = rec;
					for (int i = 0; i < n; i++)
					{
						uint f = (uint)(i + 1);
						MsiColumn c = types == null ? null : types[i];
						if (c != null && c.IsStream)
							values[i] = StreamField(r, i + 1);
						else if (LibMsi.libmsi_record_is_null(rec, f) != 0)
							values[i] = null;
						else if (c != null && c.IsInteger)
							values[i] = LibMsi.libmsi_record_get_int(rec, f);
						else
							values[i] = LibMsi.TakeU8(LibMsi.libmsi_record_get_string(rec, f));
					}
					LibMsi.g_object_unref(rec);
					rows.Add(values);
				}
			}
			finally
			{
				LibMsi.libmsi_query_close(q, ref error);
				LibMsi.DropError(ref error);
				LibMsi.g_object_unref(q);
				if (prm != IntPtr.Zero)
					LibMsi.g_object_unref(prm);
			}
			return rows;
		}

		/// <summary>
		/// Runs an SQL statement with ? values (null, int, string, byte[]).
		/// </summary>
		internal static void Execute(MsiObject db, string sql, object[] param)
		{
			IntPtr error = IntPtr.Zero;
			IntPtr q = LibMsi.libmsi_query_new(db.Native, LibMsi.U8(sql), ref error);
			if (q == IntPtr.Zero)
			{
				int code = Result(0, ref error, ERROR_BAD_QUERY_SYNTAX);
				throw new MsiTransformException(code, sql + ": " + lastError);
			}
			IntPtr prm = param == null ? IntPtr.Zero : ParamRecord(param);
			try
			{
				int ok = LibMsi.libmsi_query_execute(q, prm, ref error);
				int ret = Result(ok, ref error, ERROR_FUNCTION_FAILED);
				if (ret != ERROR_SUCCESS)
					throw new MsiTransformException(ret, sql + ": " + lastError);
			}
			finally
			{
				LibMsi.libmsi_query_close(q, ref error);
				LibMsi.DropError(ref error);
				LibMsi.g_object_unref(q);
				if (prm != IntPtr.Zero)
					LibMsi.g_object_unref(prm);
			}
		}

		/// <summary>
		/// A libmsi record of ? values; byte[] values go in through a temporary file.
		/// </summary>
		static IntPtr ParamRecord(object[] param)
		{
			IntPtr rec = LibMsi.libmsi_record_new((uint)param.Length);
			for (int i = 0; i < param.Length; i++)
			{
				uint f = (uint)(i + 1);
				if (param[i] is int)
					LibMsi.libmsi_record_set_int(rec, f, (int)param[i]);
				else if (param[i] is string)
					LibMsi.libmsi_record_set_string(rec, f, LibMsi.U8((string)param[i]));
				else if (param[i] is byte[])
				{
					string tmp = Path.GetTempFileName();
					File.WriteAllBytes(tmp, (byte[])param[i]);
					LibMsi.libmsi_record_load_stream(rec, f, LibMsi.U8(tmp));
					File.Delete(tmp);
				}
			}
			return rec;
		}

		/// <summary>
		/// A failed transform step, with the Win32 code to return.
		/// </summary>
		internal class MsiTransformException : Exception
		{
			public int Code;

			public MsiTransformException(int code, string message) : base(message)
			{
				Code = code;
			}
		}

		/// <summary>
		/// All rows of a table keyed by their tab-joined primary key.
		/// </summary>
		static Dictionary<string, object[]> ReadRows(MsiObject db, string table, List<MsiColumn> cols)
		{
			Dictionary<string, object[]> rows = new Dictionary<string, object[]>();
			foreach (object[] row in Select(db, "SELECT " + ColumnList(cols) + " FROM `" + table + "`", cols, null))
				rows[RowKey(cols, row)] = row;
			return rows;
		}

		static string ColumnList(List<MsiColumn> cols)
		{
			StringBuilder b = new StringBuilder();
			foreach (MsiColumn c in cols)
				b.Append(b.Length > 0 ? ", " : "").Append('`').Append(c.Name).Append('`');
			return b.ToString();
		}

		/// <summary>
		/// The primary key values of a row, tab-joined (the _TransformView Row form).
		/// </summary>
		static string RowKey(List<MsiColumn> cols, object[] row)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < cols.Count; i++)
			{
				if (!cols[i].IsKey)
					continue;
				if (b.Length > 0)
					b.Append('\t');
				b.Append(row[i] == null ? "" : row[i].ToString());
			}
			return b.ToString();
		}

		static bool SameValue(object a, object b)
		{
			if (a == null || b == null)
				return a == null && b == null;
			byte[] x = a as byte[];
			byte[] y = b as byte[];
			if (x != null && y != null)
			{
				if (x.Length != y.Length)
					return false;
				for (int i = 0; i < x.Length; i++)
				{
					if (x[i] != y[i])
						return false;
				}
				return true;
			}
			return a.Equals(b);
		}
		#endregion

		#region Generate
		/// <summary>
		/// Writes a transform that turns hDatabaseReference into hDatabase. ERROR_NO_DATA when the
		/// two have no differences (no file is written), ERROR_INSTALL_TRANSFORM_FAILURE when a
		/// difference cannot be expressed (a column removed or changed).
		/// </summary>
		public static int MsiDatabaseGenerateTransform(IntPtr hDatabase, IntPtr hDatabaseReference, string szTransformFile, int iReserved1, int iReserved2)
		{
			MsiObject db = GetDatabase(hDatabase);
			MsiObject refDb = GetDatabase(hDatabaseReference);
			if (db == null || refDb == null)
				return ERROR_INVALID_HANDLE;
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("MsiTransform");
			root.SetAttribute("Version", "1");
			doc.AppendChild(root);
			try
			{
				Dictionary<string, List<MsiColumn>> schema = ReadSchema(db);
				Dictionary<string, List<MsiColumn>> refSchema = ReadSchema(refDb);
				List<string> names = new List<string>(schema.Keys);
				names.Sort(string.CompareOrdinal);
				foreach (string table in names)
				{
					List<MsiColumn> cols = schema[table];
					List<MsiColumn> refCols;
					XmlElement t = doc.CreateElement("Table");
					t.SetAttribute("Name", table);
					Dictionary<string, object[]> refRows;
					if (!refSchema.TryGetValue(table, out refCols))
					{
						t.SetAttribute("Op", "Create");
						foreach (MsiColumn c in cols)
							AddColumn(t, c);
						refRows = new Dictionary<string, object[]>();
					}
					else
					{
						t.SetAttribute("Op", "Modify");
						if (refCols.Count > cols.Count)
							throw new MsiTransformException(ERROR_INSTALL_TRANSFORM_FAILURE, table + ": column removed");
						for (int i = 0; i < cols.Count; i++)
						{
							if (i < refCols.Count)
							{
								if (refCols[i].Name != cols[i].Name || (refCols[i].Type & 0x3FFF) != (cols[i].Type & 0x3FFF))
									throw new MsiTransformException(ERROR_INSTALL_TRANSFORM_FAILURE, table + "." + cols[i].Name + ": column changed");
							}
							else
								AddColumn(t, cols[i]);
						}
						refRows = ReadRows(refDb, table, refCols);
					}
					Dictionary<string, object[]> rows = ReadRows(db, table, cols);
					List<string> keys = new List<string>(rows.Keys);
					keys.Sort(string.CompareOrdinal);
					foreach (string key in keys)
					{
						object[] row = rows[key];
						object[] old;
						if (!refRows.TryGetValue(key, out old))
						{
							XmlElement ins = AddRowElement(t, "Insert", key);
							for (int i = 0; i < cols.Count; i++)
								AddCell(ins, cols[i], row[i]);
							continue;
						}
						XmlElement upd = null;
						for (int i = 0; i < cols.Count; i++)
						{
							if (cols[i].IsKey || SameValue(row[i], i < old.Length ? old[i] : null))
								continue;
							if (upd == null)
							{
								upd = AddRowElement(t, "Update", key);
								for (int k = 0; k < cols.Count; k++)
								{
									if (cols[k].IsKey)
										AddCell(upd, cols[k], row[k]);
								}
							}
							AddCell(upd, cols[i], row[i]);
						}
					}
					List<string> gone = new List<string>();
					foreach (string key in refRows.Keys)
					{
						if (!rows.ContainsKey(key))
							gone.Add(key);
					}
					gone.Sort(string.CompareOrdinal);
					foreach (string key in gone)
					{
						XmlElement del = AddRowElement(t, "Delete", key);
						for (int k = 0; k < refCols.Count; k++)
						{
							if (refCols[k].IsKey)
								AddCell(del, refCols[k], refRows[key][k]);
						}
					}
					if (t.HasChildNodes || t.GetAttribute("Op") == "Create")
						root.AppendChild(t);
				}
				List<string> dropped = new List<string>();
				foreach (string table in refSchema.Keys)
				{
					if (!schema.ContainsKey(table))
						dropped.Add(table);
				}
				dropped.Sort(string.CompareOrdinal);
				foreach (string table in dropped)
				{
					XmlElement t = doc.CreateElement("Table");
					t.SetAttribute("Name", table);
					t.SetAttribute("Op", "Drop");
					root.AppendChild(t);
				}
			}
			catch (MsiTransformException e)
			{
				lastError = e.Message;
				return e.Code == ERROR_INSTALL_TRANSFORM_FAILURE ? e.Code : ERROR_INSTALL_TRANSFORM_FAILURE;
			}
			if (!root.HasChildNodes)
				return ERROR_NO_DATA;
			if (szTransformFile == null)
				return ERROR_SUCCESS;
			return SaveTransform(doc, szTransformFile);
		}

		static void AddColumn(XmlElement t, MsiColumn c)
		{
			XmlElement e = t.OwnerDocument.CreateElement("Column");
			e.SetAttribute("Name", c.Name);
			e.SetAttribute("Number", c.Number.ToString());
			e.SetAttribute("Type", c.Type.ToString());
			t.AppendChild(e);
		}

		static XmlElement AddRowElement(XmlElement t, string op, string key)
		{
			XmlElement e = t.OwnerDocument.CreateElement(op);
			e.SetAttribute("Row", key);
			t.AppendChild(e);
			return e;
		}

		static void AddCell(XmlElement row, MsiColumn c, object value)
		{
			XmlElement e = row.OwnerDocument.CreateElement("Cell");
			e.SetAttribute("Column", c.Name);
			if (value == null)
				e.SetAttribute("Null", "1");
			else if (value is byte[])
				e.SetAttribute("Stream", Convert.ToBase64String((byte[])value));
			else
				e.InnerText = value.ToString();
			row.AppendChild(e);
		}

		static int SaveTransform(XmlDocument doc, string file)
		{
			XmlWriterSettings ws = new XmlWriterSettings();
			ws.Indent = true;
			ws.CheckCharacters = false;
			ws.Encoding = new UTF8Encoding(false);
			try
			{
				using (XmlWriter w = XmlWriter.Create(file.Replace('\\', '/'), ws))
					doc.Save(w);
			}
			catch (Exception e)
			{
				lastError = e.Message;
				return ERROR_CREATE_FAILED;
			}
			return ERROR_SUCCESS;
		}

		static XmlDocument LoadTransform(string file)
		{
			XmlReaderSettings rs = new XmlReaderSettings();
			rs.CheckCharacters = false;
			XmlDocument doc = new XmlDocument();
			using (XmlReader r = XmlReader.Create(file.Replace('\\', '/'), rs))
				doc.Load(r);
			if (doc.DocumentElement == null || doc.DocumentElement.Name != "MsiTransform")
				throw new MsiTransformException(ERROR_INSTALL_TRANSFORM_FAILURE, file + ": not a transform");
			return doc;
		}
		#endregion

		#region Summary
		/// <summary>
		/// Adds the transform's summary information: the error conditions to suppress and the
		/// validation to run when it is applied, and the base (reference) and new product.
		/// </summary>
		public static int MsiCreateTransformSummaryInfo(IntPtr hDatabase, IntPtr hDatabaseReference, string szTransformFile, int iErrorConditions, int iValidation)
		{
			MsiObject db = GetDatabase(hDatabase);
			MsiObject refDb = GetDatabase(hDatabaseReference);
			if (db == null || refDb == null)
				return ERROR_INVALID_HANDLE;
			if (szTransformFile == null)
				return ERROR_INVALID_PARAMETER;
			// a version relationship needs a version part to compare, as msi.dll requires
			int relations = MSI.MSITRANSFORM_VALIDATE_NEWLESSBASEVERSION | MSI.MSITRANSFORM_VALIDATE_NEWLESSEQUALBASEVERSION |
				MSI.MSITRANSFORM_VALIDATE_NEWEQUALBASEVERSION | MSI.MSITRANSFORM_VALIDATE_NEWGREATEREQUALBASEVERSION |
				MSI.MSITRANSFORM_VALIDATE_NEWGREATERBASEVERSION;
			int parts = MSI.MSITRANSFORM_VALIDATE_MAJORVERSION | MSI.MSITRANSFORM_VALIDATE_MINORVERSION | MSI.MSITRANSFORM_VALIDATE_UPDATEVERSION;
			if ((iValidation & relations) != 0 && (iValidation & parts) == 0)
				return ERROR_INVALID_PARAMETER;
			try
			{
				XmlDocument doc = LoadTransform(szTransformFile);
				XmlElement summary = doc.DocumentElement["Summary"];
				if (summary == null)
				{
					summary = doc.CreateElement("Summary");
					doc.DocumentElement.PrependChild(summary);
				}
				summary.SetAttribute("ErrorConditions", iErrorConditions.ToString());
				summary.SetAttribute("Validation", iValidation.ToString());
				summary.SetAttribute("Title", "Transform");
				summary.SetAttribute("Template", SummaryString(refDb, 7));
				summary.SetAttribute("LastAuthor", SummaryString(db, 7));
				summary.SetAttribute("RevisionNumber",
					ProductProperty(refDb, "ProductCode") + ProductProperty(refDb, "ProductVersion") + ";" +
					ProductProperty(db, "ProductCode") + ProductProperty(db, "ProductVersion") + ";" +
					ProductProperty(refDb, "UpgradeCode"));
				return SaveTransform(doc, szTransformFile);
			}
			catch (Exception e)
			{
				lastError = e.Message;
				return ERROR_INSTALL_TRANSFORM_FAILURE;
			}
		}

		static string SummaryString(MsiObject db, int pid)
		{
			IntPtr error = IntPtr.Zero;
			IntPtr si = LibMsi.libmsi_summary_info_new(db.Native, 0, ref error);
			LibMsi.DropError(ref error);
			if (si == IntPtr.Zero)
				return "";
			string s = LibMsi.FromU8(LibMsi.libmsi_summary_info_get_string(si, pid, ref error));
			LibMsi.DropError(ref error);
			LibMsi.g_object_unref(si);
			return s == null ? "" : s;
		}

		static string ProductProperty(MsiObject db, string name)
		{
			try
			{
				List<object[]> rows = Select(db, "SELECT `Value` FROM `Property` WHERE `Property` = ?", null, new object[] { name });
				return rows.Count > 0 && rows[0][0] != null ? (string)rows[0][0] : "";
			}
			catch (MsiTransformException)
			{
				return "";
			}
		}
		#endregion

		#region Apply
		/// <summary>
		/// Applies a transform. A file of this library's form is applied through SQL; a Windows
		/// Installer .mst is handed to libmsi (which honours no error flags and has no view mode).
		/// With MSITRANSFORM_ERROR_VIEWTRANSFORM nothing changes: the differences are served as the
		/// rows of _TransformView (Table, Column, Row, Data, Current) on this database. Other
		/// iErrorConditions bits suppress the matching errors, which otherwise fail the call with
		/// ERROR_INSTALL_TRANSFORM_FAILURE.
		/// </summary>
		public static int MsiDatabaseApplyTransform(IntPtr hDatabase, string szTransformFile, int iErrorConditions)
		{
			MsiObject db = GetDatabase(hDatabase);
			if (db == null)
				return ERROR_INVALID_HANDLE;
			if (szTransformFile == null)
				return ERROR_INVALID_PARAMETER;
			string file = LibMsi.NativePath(szTransformFile);
			if (!File.Exists(file))
				return ERROR_OPEN_FAILED;
			byte[] head = new byte[8];
			using (FileStream fs = File.OpenRead(file))
				fs.Read(head, 0, head.Length);
			if (head[0] == 0xD0 && head[1] == 0xCF && head[2] == 0x11 && head[3] == 0xE0)
			{
				if ((iErrorConditions & MSITRANSFORM_ERROR_VIEWTRANSFORM) != 0)
					return ERROR_CALL_NOT_IMPLEMENTED;
				IntPtr error = IntPtr.Zero;
				int ok = LibMsi.libmsi_database_apply_transform(db.Native, LibMsi.U8(file), ref error);
				int ret = Result(ok, ref error, ERROR_INSTALL_TRANSFORM_FAILURE);
				if (ret == ERROR_SUCCESS)
					ret = CommitDirect(db);
				return ret == ERROR_SUCCESS ? ret : ERROR_INSTALL_TRANSFORM_FAILURE;
			}
			try
			{
				XmlDocument doc = LoadTransform(file);
				if ((iErrorConditions & MSITRANSFORM_ERROR_VIEWTRANSFORM) != 0)
				{
					if (db.TransformView == null)
						db.TransformView = new List<string[]>();
					db.TransformView.AddRange(ViewRows(db, doc));
					return ERROR_SUCCESS;
				}
				// libmsi cannot write streams into a read-only database (and fails badly trying)
				if (LibMsi.libmsi_database_is_readonly(db.Native) != 0)
					throw new MsiTransformException(ERROR_INSTALL_TRANSFORM_FAILURE, "the database is read-only");
				ApplyDocument(db, doc, iErrorConditions);
				return CommitDirect(db);
			}
			catch (Exception e)
			{
				lastError = e.Message;
				return ERROR_INSTALL_TRANSFORM_FAILURE;
			}
		}

		/// <summary>
		/// The columns a transform's Table element declares.
		/// </summary>
		static List<MsiColumn> DeclaredColumns(XmlElement t)
		{
			List<MsiColumn> cols = new List<MsiColumn>();
			foreach (XmlElement e in t.GetElementsByTagName("Column"))
			{
				MsiColumn c = new MsiColumn();
				c.Name = e.GetAttribute("Name");
				c.Number = int.Parse(e.GetAttribute("Number"));
				c.Type = int.Parse(e.GetAttribute("Type"));
				cols.Add(c);
			}
			return cols;
		}

		/// <summary>
		/// A Cell's value for a column: null, int, string or byte[].
		/// </summary>
		static object CellValue(XmlElement cell, MsiColumn c)
		{
			if (cell.GetAttribute("Null") == "1")
				return null;
			if (cell.HasAttribute("Stream"))
				return Convert.FromBase64String(cell.GetAttribute("Stream"));
			if (c != null && c.IsInteger)
				return int.Parse(cell.InnerText);
			return cell.InnerText;
		}

		static MsiColumn FindColumn(List<MsiColumn> cols, string name)
		{
			foreach (MsiColumn c in cols)
			{
				if (c.Name == name)
					return c;
			}
			return null;
		}

		/// <summary>
		/// The WHERE clause and ? values that find a row by the key Cells of a row element.
		/// </summary>
		static string KeyWhere(XmlElement row, List<MsiColumn> cols, List<object> values)
		{
			StringBuilder b = new StringBuilder();
			foreach (MsiColumn c in cols)
			{
				if (!c.IsKey)
					continue;
				foreach (XmlElement cell in row.GetElementsByTagName("Cell"))
				{
					if (cell.GetAttribute("Column") != c.Name)
						continue;
					b.Append(b.Length > 0 ? " AND " : " WHERE ").Append('`').Append(c.Name).Append("` = ?");
					values.Add(CellValue(cell, c));
					break;
				}
			}
			return b.ToString();
		}

		/// <summary>
		/// Makes the changes a transform records, table by table.
		/// </summary>
		static void ApplyDocument(MsiObject db, XmlDocument doc, int suppress)
		{
			Dictionary<string, List<MsiColumn>> schema = ReadSchema(db);
			foreach (XmlElement t in doc.DocumentElement.GetElementsByTagName("Table"))
			{
				string table = t.GetAttribute("Name");
				string op = t.GetAttribute("Op");
				bool exists = schema.ContainsKey(table);
				if (op == "Drop")
				{
					if (exists)
						Execute(db, "DROP TABLE `" + table + "`", null);
					else if ((suppress & MSITRANSFORM_ERROR_DELMISSINGTABLE) == 0)
						throw new MsiTransformException(ERROR_INSTALL_TRANSFORM_FAILURE, table + ": table to drop is missing");
					continue;
				}
				List<MsiColumn> declared = DeclaredColumns(t);
				if (op == "Create")
				{
					if (exists && (suppress & MSITRANSFORM_ERROR_ADDEXISTINGTABLE) == 0)
						throw new MsiTransformException(ERROR_INSTALL_TRANSFORM_FAILURE, table + ": table to add exists");
					if (!exists)
					{
						StringBuilder sql = new StringBuilder("CREATE TABLE `" + table + "` (");
						StringBuilder keys = new StringBuilder();
						foreach (MsiColumn c in declared)
						{
							sql.Append('`').Append(c.Name).Append("` ").Append(c.SqlType).Append(", ");
							if (c.IsKey)
								keys.Append(keys.Length > 0 ? ", " : "").Append('`').Append(c.Name).Append('`');
						}
						sql.Length -= 2;
						sql.Append(" PRIMARY KEY ").Append(keys).Append(')');
						Execute(db, sql.ToString(), null);
					}
				}
				else if (!exists)
					throw new MsiTransformException(ERROR_INSTALL_TRANSFORM_FAILURE, table + ": table to change is missing");
				else
				{
					foreach (MsiColumn c in declared)
					{
						if (FindColumn(schema[table], c.Name) == null)
							Execute(db, "ALTER TABLE `" + table + "` ADD `" + c.Name + "` " + c.SqlType, null);
					}
				}
				List<MsiColumn> cols = ReadSchema(db)[table];
				schema[table] = cols;
				foreach (XmlNode n in t.ChildNodes)
				{
					XmlElement row = n as XmlElement;
					if (row == null || row.Name == "Column")
						continue;
					List<object> keyValues = new List<object>();
					string where = KeyWhere(row, cols, keyValues);
					List<object[]> current = Select(db, "SELECT " + ColumnList(cols) + " FROM `" + table + "`" + where, cols, keyValues.ToArray());
					object[] values;
					if (row.Name == "Insert")
					{
						if (current.Count > 0 && (suppress & MSITRANSFORM_ERROR_ADDEXISTINGROW) == 0)
							throw new MsiTransformException(ERROR_INSTALL_TRANSFORM_FAILURE, table + ": row to add exists: " + row.GetAttribute("Row"));
						values = new object[cols.Count];
					}
					else if (current.Count == 0)
					{
						int flag = row.Name == "Delete" ? MSITRANSFORM_ERROR_DELMISSINGROW : MSITRANSFORM_ERROR_UPDATEMISSINGROW;
						if ((suppress & flag) == 0)
							throw new MsiTransformException(ERROR_INSTALL_TRANSFORM_FAILURE, table + ": row to change is missing: " + row.GetAttribute("Row"));
						continue;
					}
					else
						values = current[0];
					if (current.Count > 0)
						Execute(db, "DELETE FROM `" + table + "`" + where, keyValues.ToArray());
					if (row.Name == "Delete")
						continue;
					foreach (XmlElement cell in row.GetElementsByTagName("Cell"))
					{
						MsiColumn c = FindColumn(cols, cell.GetAttribute("Column"));
						if (c != null)
							values[cols.IndexOf(c)] = CellValue(cell, c);
					}
					StringBuilder marks = new StringBuilder();
					for (int i = 0; i < cols.Count; i++)
						marks.Append(i > 0 ? ", ?" : "?");
					Execute(db, "INSERT INTO `" + table + "` (" + ColumnList(cols) + ") VALUES (" + marks + ")", values);
				}
			}
		}

		/// <summary>
		/// The _TransformView rows of a transform seen against a database: CREATE / DROP of tables,
		/// a column definition (Data: _Columns type, Current: column number) per new column,
		/// INSERT / DELETE per row with its keys in Row, and per changed cell the new value in
		/// Data and the database's value in Current.
		/// </summary>
		static List<string[]> ViewRows(MsiObject db, XmlDocument doc)
		{
			List<string[]> view = new List<string[]>();
			Dictionary<string, List<MsiColumn>> schema = ReadSchema(db);
			foreach (XmlElement t in doc.DocumentElement.GetElementsByTagName("Table"))
			{
				string table = t.GetAttribute("Name");
				string op = t.GetAttribute("Op");
				if (op == "Drop")
				{
					view.Add(new string[] { table, "DROP", null, null, null });
					continue;
				}
				if (op == "Create")
					view.Add(new string[] { table, "CREATE", null, null, null });
				List<MsiColumn> declared = DeclaredColumns(t);
				foreach (MsiColumn c in declared)
					view.Add(new string[] { table, c.Name, null, c.Type.ToString(), c.Number.ToString() });
				List<MsiColumn> cols;
				if (!schema.TryGetValue(table, out cols))
					cols = declared;
				else
				{
					cols = new List<MsiColumn>(cols);
					foreach (MsiColumn c in declared)
					{
						if (FindColumn(cols, c.Name) == null)
							cols.Add(c);
					}
				}
				foreach (XmlNode n in t.ChildNodes)
				{
					XmlElement row = n as XmlElement;
					if (row == null || row.Name == "Column")
						continue;
					string key = row.GetAttribute("Row");
					if (row.Name == "Delete")
					{
						view.Add(new string[] { table, "DELETE", key, null, null });
						continue;
					}
					object[] current = null;
					if (row.Name == "Update" && schema.ContainsKey(table))
					{
						List<MsiColumn> have = schema[table];
						List<object> keyValues = new List<object>();
						string where = KeyWhere(row, have, keyValues);
						List<object[]> found = Select(db, "SELECT " + ColumnList(have) + " FROM `" + table + "`" + where, have, keyValues.ToArray());
						if (found.Count > 0)
							current = found[0];
					}
					else
						view.Add(new string[] { table, "INSERT", key, null, null });
					foreach (XmlElement cell in row.GetElementsByTagName("Cell"))
					{
						MsiColumn c = FindColumn(cols, cell.GetAttribute("Column"));
						if (c == null || c.IsKey)
							continue;
						object value = CellValue(cell, c);
						if (row.Name == "Insert" && value == null)
							continue;
						int index = cols.IndexOf(c);
						object old = current != null && index < current.Length ? current[index] : null;
						view.Add(new string[] { table, c.Name, key, ViewText(value), ViewText(old) });
					}
				}
			}
			return view;
		}

		static string ViewText(object value)
		{
			if (value == null)
				return null;
			if (value is byte[])
				return "[Binary Data]";
			return value.ToString();
		}
		#endregion
	}
}
