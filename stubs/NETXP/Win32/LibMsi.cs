// Part of the NETXP replacement (stubs/NETXP/Win32): stands in for msi.dll's database calls by
// P/Invoke into Debian's libmsi (libmsi.so.0, GObject based) and the GLib/GIO calls around it.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace NETXP.Win32
{
	/// <summary>
	/// The libmsi, GLib, GObject, GIO and libc entry points the API class uses. Strings go in as
	/// zero-terminated UTF-8 byte arrays (see U8) and come back as IntPtr (see FromU8).
	/// </summary>
	internal static class LibMsi
	{
		const string Msi = "libmsi.so.0";
		const string GLib = "libglib-2.0.so.0";
		const string GObject = "libgobject-2.0.so.0";
		const string Gio = "libgio-2.0.so.0";
		const string LibC = "libc.so.6";

		#region libmsi flags and enums
		public const uint DB_FLAGS_READONLY = 1;
		public const uint DB_FLAGS_CREATE = 2;
		public const uint DB_FLAGS_TRANSACT = 4;
		public const uint DB_FLAGS_PATCH = 8;

		public const int PROPERTY_TYPE_EMPTY = 0;
		public const int PROPERTY_TYPE_INT = 1;
		public const int PROPERTY_TYPE_STRING = 2;
		public const int PROPERTY_TYPE_FILETIME = 3;
		#endregion

		#region Database
		[DllImport(Msi)] public static extern IntPtr libmsi_database_new(byte[] path, uint flags, byte[] persist, ref IntPtr error);
		[DllImport(Msi)] public static extern int libmsi_database_is_readonly(IntPtr db);
		[DllImport(Msi)] public static extern IntPtr libmsi_database_get_primary_keys(IntPtr db, byte[] table, ref IntPtr error);
		[DllImport(Msi)] public static extern int libmsi_database_apply_transform(IntPtr db, byte[] file, ref IntPtr error);
		[DllImport(Msi)] public static extern int libmsi_database_export(IntPtr db, byte[] table, int fd, ref IntPtr error);
		[DllImport(Msi)] public static extern int libmsi_database_import(IntPtr db, byte[] path, ref IntPtr error);
		[DllImport(Msi)] public static extern int libmsi_database_merge(IntPtr db, IntPtr merge, byte[] table, ref IntPtr error);
		[DllImport(Msi)] public static extern int libmsi_database_commit(IntPtr db, ref IntPtr error);
		#endregion

		#region Query
		[DllImport(Msi)] public static extern IntPtr libmsi_query_new(IntPtr db, byte[] query, ref IntPtr error);
		[DllImport(Msi)] public static extern IntPtr libmsi_query_fetch(IntPtr query, ref IntPtr error);
		[DllImport(Msi)] public static extern int libmsi_query_execute(IntPtr query, IntPtr rec, ref IntPtr error);
		[DllImport(Msi)] public static extern int libmsi_query_close(IntPtr query, ref IntPtr error);
		[DllImport(Msi)] public static extern IntPtr libmsi_query_get_column_info(IntPtr query, int info, ref IntPtr error);
		#endregion

		#region Record
		[DllImport(Msi)] public static extern IntPtr libmsi_record_new(uint count);
		[DllImport(Msi)] public static extern uint libmsi_record_get_field_count(IntPtr rec);
		[DllImport(Msi)] public static extern int libmsi_record_is_null(IntPtr rec, uint field);
		[DllImport(Msi)] public static extern int libmsi_record_set_int(IntPtr rec, uint field, int val);
		[DllImport(Msi)] public static extern int libmsi_record_get_int(IntPtr rec, uint field);
		[DllImport(Msi)] public static extern int libmsi_record_set_string(IntPtr rec, uint field, byte[] val);
		[DllImport(Msi)] public static extern IntPtr libmsi_record_get_string(IntPtr rec, uint field);
		[DllImport(Msi)] public static extern int libmsi_record_load_stream(IntPtr rec, uint field, byte[] filename);
		[DllImport(Msi)] public static extern IntPtr libmsi_record_get_stream(IntPtr rec, uint field);
		#endregion

		#region Summary information
		[DllImport(Msi)] public static extern IntPtr libmsi_summary_info_new(IntPtr db, uint updateCount, ref IntPtr error);
		[DllImport(Msi)] public static extern int libmsi_summary_info_get_property_type(IntPtr si, int prop, ref IntPtr error);
		[DllImport(Msi)] public static extern IntPtr libmsi_summary_info_get_string(IntPtr si, int prop, ref IntPtr error);
		[DllImport(Msi)] public static extern int libmsi_summary_info_get_int(IntPtr si, int prop, ref IntPtr error);
		[DllImport(Msi)] public static extern ulong libmsi_summary_info_get_filetime(IntPtr si, int prop, ref IntPtr error);
		[DllImport(Msi)] public static extern int libmsi_summary_info_set_string(IntPtr si, int prop, byte[] value, ref IntPtr error);
		[DllImport(Msi)] public static extern int libmsi_summary_info_set_int(IntPtr si, int prop, int value, ref IntPtr error);
		[DllImport(Msi)] public static extern int libmsi_summary_info_set_filetime(IntPtr si, int prop, ulong value, ref IntPtr error);
		[DllImport(Msi)] public static extern int libmsi_summary_info_persist(IntPtr si, ref IntPtr error);
		#endregion

		#region GLib, GObject, GIO, libc
		[DllImport(GObject)] public static extern IntPtr g_object_ref(IntPtr obj);
		[DllImport(GObject)] public static extern void g_object_unref(IntPtr obj);
		[DllImport(GLib)] public static extern void g_free(IntPtr mem);
		[DllImport(GLib)] public static extern void g_error_free(IntPtr error);
		[DllImport(Gio)] public static extern IntPtr g_input_stream_read(IntPtr stream, byte[] buffer, UIntPtr count, IntPtr cancellable, ref IntPtr error);
		[DllImport(LibC, SetLastError=true)] public static extern int open(byte[] path, int flags, int mode);
		[DllImport(LibC)] public static extern int close(int fd);
		public const int O_WRONLY = 1;
		public const int O_CREAT = 0x40;
		public const int O_TRUNC = 0x200;
		#endregion

		#region GError
		/// <summary>
		/// The layout of a GError: domain quark, code, message.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		struct GError
		{
			public uint domain;
			public int code;
			public IntPtr message;
		}

		[DllImport(Msi)] static extern uint libmsi_result_error_quark();

		/// <summary>
		/// Reads and frees a GError (and clears the variable); returns its code (-1 when there was no error, 0 when it is
		/// not a libmsi result error, e.g. a GIO one) and message.
		/// </summary>
		public static int TakeError(ref IntPtr error, out string message)
		{
			message = null;
			if (error == IntPtr.Zero)
				return -1;
			GError e = (GError)Marshal.PtrToStructure(error, typeof(GError));
			message = FromU8(e.message);
			g_error_free(error);
			// the variable is passed again to the next call, which needs it NULL
			error = IntPtr.Zero;
			return e.domain == libmsi_result_error_quark() ? e.code : 0;
		}

		/// <summary>
		/// Frees a GError the caller has no use for; returns true when there was one.
		/// </summary>
		public static bool DropError(ref IntPtr error)
		{
			string message;
			return TakeError(ref error, out message) >= 0;
		}
		#endregion

		#region Strings and paths
		/// <summary>
		/// A string as zero-terminated UTF-8, or null.
		/// </summary>
		public static byte[] U8(string s)
		{
			if (s == null)
				return null;
			byte[] b = Encoding.UTF8.GetBytes(s);
			byte[] z = new byte[b.Length + 1];
			Buffer.BlockCopy(b, 0, z, 0, b.Length);
			return z;
		}

		/// <summary>
		/// A zero-terminated UTF-8 string at p (not freed), or null.
		/// </summary>
		public static string FromU8(IntPtr p)
		{
			if (p == IntPtr.Zero)
				return null;
			int len = 0;
			while (Marshal.ReadByte(p, len) != 0)
				len++;
			byte[] b = new byte[len];
			Marshal.Copy(p, b, 0, len);
			return Encoding.UTF8.GetString(b);
		}

		/// <summary>
		/// A zero-terminated UTF-8 string at p, freed with g_free afterwards.
		/// </summary>
		public static string TakeU8(IntPtr p)
		{
			string s = FromU8(p);
			if (p != IntPtr.Zero)
				g_free(p);
			return s;
		}

		/// <summary>
		/// A path as the native side needs it: the callers write Windows paths (backslashes, any
		/// case), which MONO_IOMAP resolves for managed code only. Each part that does not exist
		/// as written is looked up without regard to case.
		/// </summary>
		public static string NativePath(string path)
		{
			if (path == null || path.Length == 0)
				return path;
			string p = path.Replace('\\', '/');
			if (File.Exists(p) || Directory.Exists(p) || Path.DirectorySeparatorChar == '\\')
				return p;
			string[] parts = p.Split('/');
			string cur = p.StartsWith("/") ? "/" : ".";
			for (int i = 0; i < parts.Length; i++)
			{
				if (parts[i].Length == 0)
					continue;
				string next = Path.Combine(cur, parts[i]);
				if (!File.Exists(next) && !Directory.Exists(next) && Directory.Exists(cur))
				{
					foreach (string entry in Directory.GetFileSystemEntries(cur))
					{
						if (string.Compare(Path.GetFileName(entry), parts[i], StringComparison.OrdinalIgnoreCase) == 0)
						{
							next = entry;
							break;
						}
					}
				}
				cur = next;
			}
			return p.StartsWith("/") || cur.StartsWith("/") ? cur : cur.Substring(2);
		}
		#endregion
	}
}
