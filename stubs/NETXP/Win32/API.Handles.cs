// Part of the NETXP replacement (stubs/NETXP/Win32): stands in for msi.dll's handle manager. A
// handle (IntPtr) is a number that maps to the libmsi object (or managed state) behind it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace NETXP.Win32
{
	/// <summary>
	/// What a handle stands for.
	/// </summary>
	internal enum MsiHandleKind
	{
		Database,
		View,
		Record,
		SummaryInfo,
		Package,
		Preview
	}

	/// <summary>
	/// The object behind one handle: a libmsi GObject (Native) and the state the Windows calls
	/// need around it.
	/// </summary>
	internal class MsiObject
	{
		public MsiHandleKind Kind;
		/// <summary>The libmsi object (LibmsiDatabase, LibmsiQuery, LibmsiRecord, LibmsiSummaryInfo).</summary>
		public IntPtr Native;
		/// <summary>Database: the file it was opened from.</summary>
		public string Path;
		/// <summary>Database: writes go to the file at once (MSIDBOPEN_DIRECT / CREATEDIRECT).</summary>
		public bool Direct;
		/// <summary>Database: rows of _TransformView after a transform was applied in view mode.</summary>
		public List<string[]> TransformView;
		/// <summary>View, summary information, package: the database it belongs to.</summary>
		public MsiObject Database;
		/// <summary>Summary information or package: a database opened by path, released with it.</summary>
		public MsiObject OwnedDatabase;
		/// <summary>View: the SQL text.</summary>
		public string Query;
		/// <summary>View served from managed rows (_TransformView, _Property) instead of libmsi.</summary>
		public List<string[]> Rows;
		public int RowIndex;
		/// <summary>Record: stream fields read so far (field -> bytes, position).</summary>
		public Dictionary<int, byte[]> Streams;
		public Dictionary<int, int> StreamPos;
		/// <summary>Package: the stand-in session state.</summary>
		public object Session;
	}

	public static partial class API
	{
		#region Handle table
		static readonly object handleLock = new object();
		static readonly Dictionary<int, MsiObject> handles = new Dictionary<int, MsiObject>();
		static int nextHandle = 0;

		/// <summary>
		/// Registers an object and returns its new handle. Handles are never reused.
		/// </summary>
		internal static IntPtr NewHandle(MsiObject o)
		{
			lock (handleLock)
			{
				nextHandle++;
				handles[nextHandle] = o;
				return new IntPtr(nextHandle);
			}
		}

		/// <summary>
		/// The object behind a handle, or null when the handle is not open or of another kind.
		/// </summary>
		internal static MsiObject GetHandle(IntPtr h, MsiHandleKind kind)
		{
			MsiObject o = GetHandle(h);
			if (o == null || o.Kind != kind)
				return null;
			return o;
		}

		internal static MsiObject GetHandle(IntPtr h)
		{
			long key = h.ToInt64();
			if (key <= 0 || key > int.MaxValue)
				return null;
			lock (handleLock)
			{
				MsiObject o;
				handles.TryGetValue((int)key, out o);
				return o;
			}
		}

		/// <summary>
		/// A database handle's object; a package handle stands for its database too.
		/// </summary>
		internal static MsiObject GetDatabase(IntPtr h)
		{
			MsiObject o = GetHandle(h);
			if (o == null)
				return null;
			if (o.Kind == MsiHandleKind.Package)
				return o.Database;
			return o.Kind == MsiHandleKind.Database ? o : null;
		}

		/// <summary>
		/// Releases a database object opened by this library for its own use (not a handle).
		/// </summary>
		internal static void ReleaseObject(MsiObject o)
		{
			if (o == null)
				return;
			if (o.Native != IntPtr.Zero)
				LibMsi.g_object_unref(o.Native);
			o.Native = IntPtr.Zero;
			if (o.OwnedDatabase != null)
				ReleaseObject(o.OwnedDatabase);
			o.OwnedDatabase = null;
		}

		/// <summary>
		/// Closes any handle: releases the libmsi object behind it.
		/// </summary>
		public static int MsiCloseHandle(IntPtr hAny)
		{
			MsiObject o;
			long key = hAny.ToInt64();
			if (key == 0)
				return ERROR_SUCCESS;
			lock (handleLock)
			{
				if (key < 0 || key > int.MaxValue || !handles.TryGetValue((int)key, out o))
					return ERROR_INVALID_HANDLE;
				handles.Remove((int)key);
			}
			if (o.Kind == MsiHandleKind.Preview)
				ClosePreview(o);
			ReleaseObject(o);
			return ERROR_SUCCESS;
		}

		#endregion

		#region libmsi results
		/// <summary>
		/// The Win32 code for a libmsi error code (LibmsiResultError order).
		/// </summary>
		static readonly int[] resultCodes = new int[]
		{
			ERROR_SUCCESS, ERROR_ACCESS_DENIED, ERROR_INVALID_HANDLE, ERROR_NOT_ENOUGH_MEMORY,
			ERROR_INVALID_DATA, ERROR_OUTOFMEMORY, ERROR_INVALID_PARAMETER, ERROR_OPEN_FAILED,
			ERROR_CALL_NOT_IMPLEMENTED, ERROR_MORE_DATA, ERROR_NOT_FOUND, ERROR_CONTINUE,
			ERROR_UNKNOWN_PROPERTY, ERROR_BAD_QUERY_SYNTAX, ERROR_INVALID_FIELD, ERROR_FUNCTION_FAILED,
			ERROR_INVALID_TABLE, ERROR_DATATYPE_MISMATCH, ERROR_INVALID_DATATYPE
		};

		/// <summary>
		/// Turns a libmsi result (gboolean and GError) into a Win32 code; fallback is used when the
		/// call failed without a known code.
		/// </summary>
		internal static int Result(int ok, ref IntPtr error, int fallback)
		{
			string message;
			int code = LibMsi.TakeError(ref error, out message);
			if (code < 0)
				return ok != 0 ? ERROR_SUCCESS : fallback;
			lastError = message;
			if (code > 0 && code < resultCodes.Length)
				return resultCodes[code];
			return fallback;
		}

		/// <summary>The message of the last libmsi error, for the stand-in's log.</summary>
		static string lastError;
		#endregion
	}
}
