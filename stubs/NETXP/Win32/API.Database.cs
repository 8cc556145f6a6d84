// Part of the NETXP replacement (stubs/NETXP/Win32): stands in for msi.dll's database, view,
// record and summary information calls, handed on to libmsi. libmsi has no direct mode: a
// database opened MSIDBOPEN_DIRECT is opened transacted and committed after every change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Runtime.InteropServices.ComTypes;

namespace NETXP.Win32
{
	public static partial class API
	{
		#region Database
		/// <summary>
		/// Opens (or creates) a database. szPersist is one of the MSIDBOPEN_* modes, optionally
		/// with MSIDBOPEN_PATCHFILE.
		/// </summary>
		public static int MsiOpenDatabase(string szDatabasePath, int szPersist, ref IntPtr phDatabase)
		{
			if (szDatabasePath == null)
				return ERROR_INVALID_PARAMETER;
			int mode = szPersist & ~MSIDBOPEN_PATCHFILE;
			uint flags;
			switch (mode)
			{
				case MSIDBOPEN_READONLY: flags = LibMsi.DB_FLAGS_READONLY; break;
				case MSIDBOPEN_TRANSACT: flags = LibMsi.DB_FLAGS_TRANSACT; break;
				case MSIDBOPEN_DIRECT: flags = LibMsi.DB_FLAGS_TRANSACT; break;
				case MSIDBOPEN_CREATE: flags = LibMsi.DB_FLAGS_CREATE | LibMsi.DB_FLAGS_TRANSACT; break;
				case MSIDBOPEN_CREATEDIRECT: flags = LibMsi.DB_FLAGS_CREATE | LibMsi.DB_FLAGS_TRANSACT; break;
				default: return ERROR_INVALID_PARAMETER;
			}
			if ((szPersist & MSIDBOPEN_PATCHFILE) != 0)
				flags |= LibMsi.DB_FLAGS_PATCH;
			MsiObject db = OpenDatabase(szDatabasePath, flags, null);
			if (db == null)
				return (flags & LibMsi.DB_FLAGS_CREATE) != 0 ? ERROR_CREATE_FAILED : ERROR_OPEN_FAILED;
			db.Direct = mode == MSIDBOPEN_DIRECT || mode == MSIDBOPEN_CREATEDIRECT;
			if (db.Direct && (flags & LibMsi.DB_FLAGS_CREATE) != 0)
				CommitDirect(db);
			phDatabase = NewHandle(db);
			return ERROR_SUCCESS;
		}

		/// <summary>
		/// Opens a libmsi database; null when it cannot be opened.
		/// </summary>
		internal static MsiObject OpenDatabase(string path, uint flags, string persist)
		{
			string native = LibMsi.NativePath(path);
			string nativePersist = persist == null ? null : LibMsi.NativePath(persist);
			if ((flags & LibMsi.DB_FLAGS_CREATE) != 0 && File.Exists(native))
			{
				// create mode replaces whatever file is there, as msi.dll does
				try
				{
					File.Delete(native);
				}
				catch (Exception)
				{
				}
			}
			IntPtr error = IntPtr.Zero;
			IntPtr h = LibMsi.libmsi_database_new(LibMsi.U8(native), flags, LibMsi.U8(nativePersist), ref error);
			if (h == IntPtr.Zero)
			{
				string message;
				LibMsi.TakeError(ref error, out message);
				lastError = message;
				return null;
			}
			LibMsi.DropError(ref error);
			MsiObject db = new MsiObject();
			db.Kind = MsiHandleKind.Database;
			db.Native = h;
			db.Path = nativePersist != null ? nativePersist : native;
			return db;
		}

		/// <summary>
		/// Commits a database opened in direct mode, as its writes must reach the file at once.
		/// </summary>
		internal static int CommitDirect(MsiObject db)
		{
			if (db == null || !db.Direct)
				return ERROR_SUCCESS;
			IntPtr error = IntPtr.Zero;
			int ok = LibMsi.libmsi_database_commit(db.Native, ref error);
			return Result(ok, ref error, ERROR_FUNCTION_FAILED);
		}

		/// <summary>
		/// Writes the changes made to the database to its file.
		/// </summary>
		public static int MsiDatabaseCommit(IntPtr hDatabase)
		{
			MsiObject db = GetDatabase(hDatabase);
			if (db == null)
				return ERROR_INVALID_HANDLE;
			if (LibMsi.libmsi_database_is_readonly(db.Native) != 0)
				return ERROR_SUCCESS;
			IntPtr error = IntPtr.Zero;
			int ok = LibMsi.libmsi_database_commit(db.Native, ref error);
			return Result(ok, ref error, ERROR_FUNCTION_FAILED);
		}

		/// <summary>
		/// Imports one .idt file (folder, file name); stream files it names are found beside it.
		/// </summary>
		public static int MsiDatabaseImport(IntPtr hDatabase, string szFolderPath, string szFileName)
		{
			MsiObject db = GetDatabase(hDatabase);
			if (db == null)
				return ERROR_INVALID_HANDLE;
			if (szFolderPath == null || szFileName == null)
				return ERROR_INVALID_PARAMETER;
			string folder = LibMsi.NativePath(szFolderPath);
			string file = LibMsi.NativePath(Path.Combine(folder, szFileName.Replace('\\', '/')));
			if (!File.Exists(file))
				return ERROR_BAD_PATHNAME;
			lock (cwdLock)
			{
				string cwd = Directory.GetCurrentDirectory();
				try
				{
					// libmsi resolves the stream files an .idt names against the process folder
					Directory.SetCurrentDirectory(folder);
					IntPtr error = IntPtr.Zero;
					int ok = LibMsi.libmsi_database_import(db.Native, LibMsi.U8(Path.GetFileName(file)), ref error);
					int ret = Result(ok, ref error, ERROR_FUNCTION_FAILED);
					if (ret == ERROR_SUCCESS)
						ret = CommitDirect(db);
					return ret;
				}
				finally
				{
					Directory.SetCurrentDirectory(cwd);
				}
			}
		}

		/// <summary>
		/// Exports one table as an .idt file (folder, file name); stream columns are written to
		/// the folder &lt;Table&gt; beside it.
		/// </summary>
		public static int MsiDatabaseExport(IntPtr hDatabase, string szTableName, string szFolderPath, string szFileName)
		{
			MsiObject db = GetDatabase(hDatabase);
			if (db == null)
				return ERROR_INVALID_HANDLE;
			if (szTableName == null || szFolderPath == null || szFileName == null)
				return ERROR_INVALID_PARAMETER;
			string folder = LibMsi.NativePath(szFolderPath);
			if (!Directory.Exists(folder))
				return ERROR_BAD_PATHNAME;
			lock (cwdLock)
			{
				string cwd = Directory.GetCurrentDirectory();
				int fd = -1;
				try
				{
					// libmsi writes stream columns below the process folder
					Directory.SetCurrentDirectory(folder);
					fd = LibMsi.open(LibMsi.U8(Path.Combine(folder, szFileName)), LibMsi.O_WRONLY | LibMsi.O_CREAT | LibMsi.O_TRUNC, 420);
					if (fd < 0)
						return ERROR_OPEN_FAILED;
					IntPtr error = IntPtr.Zero;
					int ok = LibMsi.libmsi_database_export(db.Native, LibMsi.U8(szTableName), fd, ref error);
					return Result(ok, ref error, ERROR_FUNCTION_FAILED);
				}
				finally
				{
					if (fd >= 0)
						LibMsi.close(fd);
					Directory.SetCurrentDirectory(cwd);
				}
			}
		}

		static readonly object cwdLock = new object();
		public const int ERROR_BAD_PATHNAME = 161;

		/// <summary>
		/// Merges hDatabaseMerge into hDatabase. Rows that conflict are listed in the table
		/// szTableName and the call returns ERROR_FUNCTION_FAILED.
		/// </summary>
		public static int MsiDatabaseMerge(IntPtr hDatabase, IntPtr hDatabaseMerge, string szTableName)
		{
			MsiObject db = GetDatabase(hDatabase);
			MsiObject merge = GetDatabase(hDatabaseMerge);
			if (db == null || merge == null)
				return ERROR_INVALID_HANDLE;
			IntPtr error = IntPtr.Zero;
			int ok = LibMsi.libmsi_database_merge(db.Native, merge.Native, LibMsi.U8(szTableName), ref error);
			int ret = Result(ok, ref error, ERROR_FUNCTION_FAILED);
			CommitDirect(db);
			return ret;
		}

		/// <summary>
		/// A record holding the names of a table's primary key columns (field 0: the table name).
		/// </summary>
		public static int MsiDatabaseGetPrimaryKeys(IntPtr hDatabase, string szTableName, ref IntPtr phRecord)
		{
			MsiObject db = GetDatabase(hDatabase);
			if (db == null)
				return ERROR_INVALID_HANDLE;
			IntPtr error = IntPtr.Zero;
			IntPtr rec = LibMsi.libmsi_database_get_primary_keys(db.Native, LibMsi.U8(szTableName), ref error);
			if (rec == IntPtr.Zero)
				return Result(0, ref error, ERROR_INVALID_TABLE);
			LibMsi.DropError(ref error);
			phRecord = NewRecordHandle(rec);
			return ERROR_SUCCESS;
		}
		#endregion

		#region View
		/// <summary>
		/// Prepares an SQL query. A missing table gives ERROR_BAD_QUERY_SYNTAX, as msi.dll does.
		/// </summary>
		public static int MsiDatabaseOpenView(IntPtr hDatabase, string szQuery, ref IntPtr phView)
		{
			MsiObject db = GetDatabase(hDatabase);
			if (db == null)
				return ERROR_INVALID_HANDLE;
			if (szQuery == null)
				return ERROR_INVALID_PARAMETER;
			List<string[]> rows = ManagedTableRows(GetHandle(hDatabase), db, szQuery);
			MsiObject view = new MsiObject();
			view.Kind = MsiHandleKind.View;
			view.Database = db;
			view.Query = szQuery;
			if (rows != null)
			{
				view.Rows = rows;
				view.RowIndex = -1;
				phView = NewHandle(view);
				return ERROR_SUCCESS;
			}
			IntPtr error = IntPtr.Zero;
			IntPtr q = LibMsi.libmsi_query_new(db.Native, LibMsi.U8(szQuery), ref error);
			if (q == IntPtr.Zero)
				return Result(0, ref error, ERROR_BAD_QUERY_SYNTAX);
			LibMsi.DropError(ref error);
			view.Native = q;
			phView = NewHandle(view);
			return ERROR_SUCCESS;
		}

		/// <summary>
		/// Runs a prepared query; hRecord (or IntPtr.Zero) supplies the ? parameters.
		/// </summary>
		public static int MsiViewExecute(IntPtr hView, IntPtr hRecord)
		{
			MsiObject view = GetHandle(hView, MsiHandleKind.View);
			if (view == null)
				return ERROR_INVALID_HANDLE;
			if (view.Rows != null)
			{
				view.RowIndex = 0;
				return ERROR_SUCCESS;
			}
			IntPtr rec = IntPtr.Zero;
			if (hRecord != IntPtr.Zero)
			{
				MsiObject r = GetHandle(hRecord, MsiHandleKind.Record);
				if (r == null)
					return ERROR_INVALID_HANDLE;
				rec = r.Native;
			}
			IntPtr error = IntPtr.Zero;
			int ok = LibMsi.libmsi_query_execute(view.Native, rec, ref error);
			int ret = Result(ok, ref error, ERROR_FUNCTION_FAILED);
			if (ret == ERROR_SUCCESS && !view.Query.TrimStart().StartsWith("SELECT", StringComparison.OrdinalIgnoreCase))
				ret = CommitDirect(view.Database);
			return ret;
		}

		/// <summary>
		/// The next row of an executed view; ERROR_NO_MORE_ITEMS after the last one.
		/// </summary>
		public static int MsiViewFetch(IntPtr hView, ref IntPtr phRecord)
		{
			MsiObject view = GetHandle(hView, MsiHandleKind.View);
			if (view == null)
				return ERROR_INVALID_HANDLE;
			if (view.Rows != null)
			{
				if (view.RowIndex < 0)
					return ERROR_FUNCTION_NOT_CALLED;
				if (view.RowIndex >= view.Rows.Count)
					return ERROR_NO_MORE_ITEMS;
				phRecord = NewRecordHandle(MakeRecord(view.Rows[view.RowIndex++]));
				return ERROR_SUCCESS;
			}
			IntPtr error = IntPtr.Zero;
			IntPtr rec = LibMsi.libmsi_query_fetch(view.Native, ref error);
			if (rec == IntPtr.Zero)
			{
				// libmsi ends a result set with NULL and no error
				if (error == IntPtr.Zero)
					return ERROR_NO_MORE_ITEMS;
				int ret = Result(0, ref error, ERROR_FUNCTION_FAILED);
				return ret == ERROR_NOT_FOUND ? ERROR_NO_MORE_ITEMS : ret;
			}
			LibMsi.DropError(ref error);
			phRecord = NewRecordHandle(rec);
			return ERROR_SUCCESS;
		}

		/// <summary>
		/// Ends the run of a view so it can be executed again.
		/// </summary>
		public static int MsiViewClose(IntPtr hView)
		{
			MsiObject view = GetHandle(hView, MsiHandleKind.View);
			if (view == null)
				return ERROR_INVALID_HANDLE;
			if (view.Rows != null)
			{
				view.RowIndex = -1;
				return ERROR_SUCCESS;
			}
			IntPtr error = IntPtr.Zero;
			int ok = LibMsi.libmsi_query_close(view.Native, ref error);
			return Result(ok, ref error, ERROR_FUNCTION_FAILED);
		}

		/// <summary>
		/// A record of the view's column names (MSICOLINFO_NAMES 0) or type strings such as
		/// "s72", "I2" (MSICOLINFO_TYPES 1).
		/// </summary>
		public static int MsiViewGetColumnInfo(IntPtr hView, int eColumnInfo, ref IntPtr phRecord)
		{
			MsiObject view = GetHandle(hView, MsiHandleKind.View);
			if (view == null)
				return ERROR_INVALID_HANDLE;
			if (view.Rows != null)
			{
				string[] info = view.Rows.Count > 0 ? new string[view.Rows[0].Length] : new string[0];
				for (int i = 0; i < info.Length; i++)
					info[i] = eColumnInfo == 0 ? "Column" + (i + 1) : "S0";
				phRecord = NewRecordHandle(MakeRecord(info));
				return ERROR_SUCCESS;
			}
			IntPtr error = IntPtr.Zero;
			IntPtr rec = LibMsi.libmsi_query_get_column_info(view.Native, eColumnInfo, ref error);
			if (rec == IntPtr.Zero)
				return Result(0, ref error, ERROR_INVALID_PARAMETER);
			LibMsi.DropError(ref error);
			phRecord = NewRecordHandle(rec);
			return ERROR_SUCCESS;
		}

		/// <summary>
		/// Rows a query on a table that only exists in msi.dll's memory is served from: the
		/// _TransformView of a transform applied in view mode, and a package's _Property. Null
		/// for any other query.
		/// </summary>
		static List<string[]> ManagedTableRows(MsiObject handleObject, MsiObject db, string query)
		{
			string q = query.Replace("`", "").Trim();
			if (!q.StartsWith("SELECT", StringComparison.OrdinalIgnoreCase))
				return null;
			int from = q.IndexOf(" FROM ", StringComparison.OrdinalIgnoreCase);
			if (from < 0)
				return null;
			string table = q.Substring(from + 6).Trim().Split(' ')[0];
			if (table == "_TransformView" && db.TransformView != null)
				return new List<string[]>(db.TransformView);
			if (table == "_Property" && handleObject != null && (handleObject.Kind == MsiHandleKind.Package || db.Session != null))
				return SessionProperties(db);
			return null;
		}
		#endregion

		#region Record
		/// <summary>
		/// Registers a libmsi record under a new handle.
		/// </summary>
		internal static IntPtr NewRecordHandle(IntPtr rec)
		{
			MsiObject o = new MsiObject();
			o.Kind = MsiHandleKind.Record;
			o.Native = rec;
			return NewHandle(o);
		}

		/// <summary>
		/// A libmsi record of strings (null leaves a field null).
		/// </summary>
		internal static IntPtr MakeRecord(string[] fields)
		{
			IntPtr rec = LibMsi.libmsi_record_new((uint)fields.Length);
			for (int i = 0; i < fields.Length; i++)
			{
				if (fields[i] != null)
					LibMsi.libmsi_record_set_string(rec, (uint)(i + 1), LibMsi.U8(fields[i]));
			}
			return rec;
		}

		/// <summary>
		/// A new record with fields 0..cParams.
		/// </summary>
		public static IntPtr MsiCreateRecord(int cParams)
		{
			if (cParams < 0)
				return IntPtr.Zero;
			return NewRecordHandle(LibMsi.libmsi_record_new((uint)cParams));
		}

		public static int MsiRecordGetFieldCount(IntPtr hRecord)
		{
			MsiObject r = GetHandle(hRecord, MsiHandleKind.Record);
			if (r == null)
				return -1;
			return (int)LibMsi.libmsi_record_get_field_count(r.Native);
		}

		public static bool MsiRecordIsNull(IntPtr hRecord, int iField)
		{
			MsiObject r = GetHandle(hRecord, MsiHandleKind.Record);
			if (r == null)
				return true;
			return LibMsi.libmsi_record_is_null(r.Native, (uint)iField) != 0;
		}

		/// <summary>
		/// An integer field; MSI_NULL_INTEGER for a null or non-numeric one.
		/// </summary>
		public static int MsiRecordGetInteger(IntPtr hRecord, int iField)
		{
			MsiObject r = GetHandle(hRecord, MsiHandleKind.Record);
			if (r == null || LibMsi.libmsi_record_is_null(r.Native, (uint)iField) != 0)
				return MSI_NULL_INTEGER;
			return LibMsi.libmsi_record_get_int(r.Native, (uint)iField);
		}

		/// <summary>
		/// A field as text (integers in decimal, null as ""). pcchValueBuf holds the buffer size
		/// going in and the length of the value (without terminator) coming out; a buffer too
		/// short for value and terminator gives ERROR_MORE_DATA and the start of the value.
		/// </summary>
		public static int MsiRecordGetString(IntPtr hRecord, int iField, StringBuilder szValueBuf, ref int pcchValueBuf)
		{
			MsiObject r = GetHandle(hRecord, MsiHandleKind.Record);
			if (r == null)
				return ERROR_INVALID_HANDLE;
			string s = LibMsi.TakeU8(LibMsi.libmsi_record_get_string(r.Native, (uint)iField));
			if (s == null)
				s = "";
			return CopyOut(s, szValueBuf, ref pcchValueBuf);
		}

		/// <summary>
		/// Copies a value into a caller's buffer the way msi.dll does (see MsiRecordGetString).
		/// </summary>
		internal static int CopyOut(string s, StringBuilder buf, ref int cch)
		{
			int size = cch;
			cch = s.Length;
			if (buf == null)
				return ERROR_SUCCESS;
			buf.Length = 0;
			if (size <= s.Length)
			{
				if (size > 0)
					buf.Append(s, 0, size - 1);
				return ERROR_MORE_DATA;
			}
			buf.Append(s);
			return ERROR_SUCCESS;
		}

		public static int MsiRecordSetString(IntPtr hRecord, int iField, string szValue)
		{
			MsiObject r = GetHandle(hRecord, MsiHandleKind.Record);
			if (r == null)
				return ERROR_INVALID_HANDLE;
			if (LibMsi.libmsi_record_set_string(r.Native, (uint)iField, LibMsi.U8(szValue == null ? "" : szValue)) == 0)
				return ERROR_INVALID_PARAMETER;
			return ERROR_SUCCESS;
		}

		public static int MsiRecordSetInteger(IntPtr hRecord, int iField, int iValue)
		{
			MsiObject r = GetHandle(hRecord, MsiHandleKind.Record);
			if (r == null)
				return ERROR_INVALID_HANDLE;
			if (LibMsi.libmsi_record_set_int(r.Native, (uint)iField, iValue) == 0)
				return ERROR_INVALID_PARAMETER;
			return ERROR_SUCCESS;
		}

		/// <summary>
		/// Sets a stream field from the contents of a file.
		/// </summary>
		public static int MsiRecordSetStream(IntPtr hRecord, int iField, string szFilePath)
		{
			MsiObject r = GetHandle(hRecord, MsiHandleKind.Record);
			if (r == null)
				return ERROR_INVALID_HANDLE;
			if (szFilePath == null)
				return ERROR_INVALID_PARAMETER;
			string path = LibMsi.NativePath(szFilePath);
			if (!File.Exists(path))
				return ERROR_BAD_PATHNAME;
			if (LibMsi.libmsi_record_load_stream(r.Native, (uint)iField, LibMsi.U8(path)) == 0)
				return ERROR_FUNCTION_FAILED;
			return ERROR_SUCCESS;
		}

		/// <summary>
		/// Reads the next bytes of a stream field. With a null buffer pcbDataBuf gets the number
		/// of bytes left; otherwise up to pcbDataBuf bytes are read and pcbDataBuf gets the count.
		/// </summary>
		public static int MsiRecordReadStream(IntPtr hRecord, int iField, byte[] szDataBuf, ref int pcbDataBuf)
		{
			MsiObject r = GetHandle(hRecord, MsiHandleKind.Record);
			if (r == null)
				return ERROR_INVALID_HANDLE;
			byte[] data = StreamField(r, iField);
			if (data == null)
			{
				pcbDataBuf = 0;
				return ERROR_INVALID_DATATYPE;
			}
			int pos = r.StreamPos[iField];
			int left = data.Length - pos;
			if (szDataBuf == null)
			{
				pcbDataBuf = left;
				return ERROR_SUCCESS;
			}
			int n = Math.Min(Math.Min(pcbDataBuf, left), szDataBuf.Length);
			Buffer.BlockCopy(data, pos, szDataBuf, 0, n);
			r.StreamPos[iField] = pos + n;
			pcbDataBuf = n;
			return ERROR_SUCCESS;
		}

		/// <summary>
		/// The whole contents of a stream field, read once from libmsi and kept with the record;
		/// null when the field holds no stream.
		/// </summary>
		internal static byte[] StreamField(MsiObject r, int iField)
		{
			if (r.Streams == null)
			{
				r.Streams = new Dictionary<int, byte[]>();
				r.StreamPos = new Dictionary<int, int>();
			}
			byte[] data;
			if (r.Streams.TryGetValue(iField, out data))
				return data;
			IntPtr stream = LibMsi.libmsi_record_get_stream(r.Native, (uint)iField);
			if (stream == IntPtr.Zero)
				return null;
			MemoryStream ms = new MemoryStream();
			byte[] buf = new byte[65536];
			while (true)
			{
				IntPtr error = IntPtr.Zero;
				long n = LibMsi.g_input_stream_read(stream, buf, new UIntPtr((uint)buf.Length), IntPtr.Zero, ref error).ToInt64();
				if (LibMsi.DropError(ref error) || n <= 0)
					break;
				ms.Write(buf, 0, (int)n);
			}
			LibMsi.g_object_unref(stream);
			data = ms.ToArray();
			r.Streams[iField] = data;
			r.StreamPos[iField] = 0;
			return data;
		}
		#endregion

		#region Summary information
		/// <summary>
		/// Opens the summary information of an open database, or of the file szDatabasePath when
		/// hDatabase is zero (then opened read-only, or transacted when uiUpdateCount &gt; 0).
		/// </summary>
		public static int MsiGetSummaryInformation(IntPtr hDatabase, string szDatabasePath, int uiUpdateCount, ref IntPtr phSummaryInfo)
		{
			MsiObject db = null;
			MsiObject owned = null;
			if (hDatabase != IntPtr.Zero)
			{
				db = GetDatabase(hDatabase);
				if (db == null)
					return ERROR_INVALID_HANDLE;
			}
			else
			{
				if (szDatabasePath == null)
					return ERROR_INVALID_PARAMETER;
				uint flags = uiUpdateCount > 0 ? LibMsi.DB_FLAGS_TRANSACT : LibMsi.DB_FLAGS_READONLY;
				if (szDatabasePath.EndsWith(".msp", StringComparison.OrdinalIgnoreCase))
					flags |= LibMsi.DB_FLAGS_PATCH;
				owned = OpenDatabase(szDatabasePath, flags, null);
				if (owned == null)
					return ERROR_OPEN_FAILED;
				// a database opened here is written as soon as the summary is persisted
				owned.Direct = uiUpdateCount > 0;
				db = owned;
			}
			uint count = LibMsi.libmsi_database_is_readonly(db.Native) != 0 ? 0 : (uint)Math.Max(uiUpdateCount, 0);
			IntPtr error = IntPtr.Zero;
			IntPtr si = LibMsi.libmsi_summary_info_new(db.Native, count, ref error);
			if (si == IntPtr.Zero)
			{
				ReleaseObject(owned);
				return Result(0, ref error, ERROR_FUNCTION_FAILED);
			}
			LibMsi.DropError(ref error);
			MsiObject o = new MsiObject();
			o.Kind = MsiHandleKind.SummaryInfo;
			o.Native = si;
			o.Database = db;
			o.OwnedDatabase = owned;
			phSummaryInfo = NewHandle(o);
			return ERROR_SUCCESS;
		}

		/// <summary>
		/// The VT_ type a summary property has in a Windows Installer package.
		/// </summary>
		internal static int SummaryPropertyType(int pid)
		{
			switch (pid)
			{
				case 1:
					return VT_I2;
				case 14:
				case 15:
				case 16:
				case 19:
					return VT_I4;
				case 10:
				case 11:
				case 12:
				case 13:
					return VT_FILETIME;
				default:
					return VT_LPSTR;
			}
		}

		/// <summary>
		/// Reads one summary property: its VT_ type, and the value in piValue, pftValue or
		/// szValueBuf (string sizes as in MsiRecordGetString). An absent property is VT_EMPTY.
		/// </summary>
		public static int MsiSummaryInfoGetProperty(IntPtr hSummaryInfo, int uiProperty, ref int puiDataType, ref int piValue, ref FILETIME pftValue, StringBuilder szValueBuf, ref int pcchValueBuf)
		{
			MsiObject o = GetHandle(hSummaryInfo, MsiHandleKind.SummaryInfo);
			if (o == null)
				return ERROR_INVALID_HANDLE;
			if (uiProperty < 0 || uiProperty > 19)
				return ERROR_UNKNOWN_PROPERTY;
			IntPtr error = IntPtr.Zero;
			int type = LibMsi.libmsi_summary_info_get_property_type(o.Native, uiProperty, ref error);
			if (LibMsi.DropError(ref error))
				type = LibMsi.PROPERTY_TYPE_EMPTY;
			switch (type)
			{
				case LibMsi.PROPERTY_TYPE_INT:
					piValue = LibMsi.libmsi_summary_info_get_int(o.Native, uiProperty, ref error);
					LibMsi.DropError(ref error);
					puiDataType = SummaryPropertyType(uiProperty) == VT_I2 ? VT_I2 : VT_I4;
					return ERROR_SUCCESS;
				case LibMsi.PROPERTY_TYPE_FILETIME:
					ulong ft = LibMsi.libmsi_summary_info_get_filetime(o.Native, uiProperty, ref error);
					LibMsi.DropError(ref error);
					pftValue.dwLowDateTime = (int)(ft & 0xFFFFFFFF);
					pftValue.dwHighDateTime = (int)(ft >> 32);
					puiDataType = VT_FILETIME;
					return ERROR_SUCCESS;
				case LibMsi.PROPERTY_TYPE_STRING:
					string s = LibMsi.FromU8(LibMsi.libmsi_summary_info_get_string(o.Native, uiProperty, ref error));
					LibMsi.DropError(ref error);
					puiDataType = VT_LPSTR;
					return CopyOut(s == null ? "" : s, szValueBuf, ref pcchValueBuf);
				default:
					puiDataType = VT_EMPTY;
					return ERROR_SUCCESS;
			}
		}

		/// <summary>
		/// Sets one summary property; uiDataType says which of iValue, pftValue, szValue is used.
		/// </summary>
		public static int MsiSummaryInfoSetProperty(IntPtr hSummaryInfo, int uiProperty, int uiDataType, int iValue, ref FILETIME pftValue, string szValue)
		{
			MsiObject o = GetHandle(hSummaryInfo, MsiHandleKind.SummaryInfo);
			if (o == null)
				return ERROR_INVALID_HANDLE;
			if (uiProperty < 0 || uiProperty > 19)
				return ERROR_UNKNOWN_PROPERTY;
			if (uiDataType != VT_EMPTY && uiDataType != SummaryPropertyType(uiProperty))
				return ERROR_DATATYPE_MISMATCH;
			IntPtr error = IntPtr.Zero;
			int ok;
			switch (uiDataType)
			{
				case VT_I2:
				case VT_I4:
					ok = LibMsi.libmsi_summary_info_set_int(o.Native, uiProperty, iValue, ref error);
					break;
				case VT_FILETIME:
					ulong ft = ((ulong)(uint)pftValue.dwHighDateTime << 32) | (uint)pftValue.dwLowDateTime;
					ok = LibMsi.libmsi_summary_info_set_filetime(o.Native, uiProperty, ft, ref error);
					break;
				case VT_LPSTR:
					ok = LibMsi.libmsi_summary_info_set_string(o.Native, uiProperty, LibMsi.U8(szValue == null ? "" : szValue), ref error);
					break;
				default:
					return ERROR_DATATYPE_MISMATCH;
			}
			return Result(ok, ref error, ERROR_FUNCTION_FAILED);
		}

		/// <summary>
		/// Writes the summary information into its database (and, for a database opened by path
		/// or in direct mode, into the file).
		/// </summary>
		public static int MsiSummaryInfoPersist(IntPtr hSummaryInfo)
		{
			MsiObject o = GetHandle(hSummaryInfo, MsiHandleKind.SummaryInfo);
			if (o == null)
				return ERROR_INVALID_HANDLE;
			IntPtr error = IntPtr.Zero;
			int ok = LibMsi.libmsi_summary_info_persist(o.Native, ref error);
			int ret = Result(ok, ref error, ERROR_FUNCTION_FAILED);
			if (ret == ERROR_SUCCESS)
				ret = CommitDirect(o.Database);
			return ret;
		}
		#endregion
	}
}
