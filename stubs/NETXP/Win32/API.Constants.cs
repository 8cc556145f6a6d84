// Part of the NETXP replacement (stubs/NETXP/Win32): stands in for NETXP.Win32, the library's
// wrapper of the Windows Installer (msi.dll) and a few kernel32/rpcrt4/shell32 calls. The database
// calls hand on to Debian's libmsi (libmsi.so.0); what libmsi lacks is done here in managed code.
// This file: the constants, structs and delegate the callers use.
using System;
using System.Runtime.InteropServices;

namespace NETXP.Win32
{
	/// <summary>
	/// The Windows Installer calls and the helpers around them, as the callers use them: handles
	/// are IntPtr, results are Win32 error codes.
	/// </summary>
	public static partial class API
	{
		#region Error codes
		public const int ERROR_SUCCESS = 0;
		public const int ERROR_FILE_NOT_FOUND = 2;
		public const int ERROR_ACCESS_DENIED = 5;
		public const int ERROR_INVALID_HANDLE = 6;
		public const int ERROR_NOT_ENOUGH_MEMORY = 8;
		public const int ERROR_INVALID_DATA = 13;
		public const int ERROR_OUTOFMEMORY = 14;
		public const int ERROR_INVALID_PARAMETER = 87;
		public const int ERROR_OPEN_FAILED = 110;
		public const int ERROR_CALL_NOT_IMPLEMENTED = 120;
		public const int ERROR_NO_DATA = 232;
		public const int ERROR_MORE_DATA = 234;
		public const int ERROR_NO_MORE_ITEMS = 259;
		public const int ERROR_NOT_FOUND = 1168;
		public const int ERROR_CONTINUE = 1246;
		public const int ERROR_UNKNOWN_PROPERTY = 1608;
		public const int ERROR_BAD_QUERY_SYNTAX = 1615;
		public const int ERROR_INVALID_FIELD = 1616;
		public const int ERROR_INSTALL_TRANSFORM_FAILURE = 1624;
		public const int ERROR_FUNCTION_NOT_CALLED = 1626;
		public const int ERROR_FUNCTION_FAILED = 1627;
		public const int ERROR_INVALID_TABLE = 1628;
		public const int ERROR_DATATYPE_MISMATCH = 1629;
		public const int ERROR_CREATE_FAILED = 1631;
		public const int ERROR_INVALID_DATATYPE = 1804;
		#endregion

		#region MsiOpenDatabase persist modes
		public const int MSIDBOPEN_READONLY = 0;
		public const int MSIDBOPEN_TRANSACT = 1;
		public const int MSIDBOPEN_DIRECT = 2;
		public const int MSIDBOPEN_CREATE = 3;
		public const int MSIDBOPEN_CREATEDIRECT = 4;
		public const int MSIDBOPEN_PATCHFILE = 32;
		#endregion

		#region Transform flags
		public const int MSITRANSFORM_ERROR_ADDEXISTINGROW = 0x0001;
		public const int MSITRANSFORM_ERROR_DELMISSINGROW = 0x0002;
		public const int MSITRANSFORM_ERROR_ADDEXISTINGTABLE = 0x0004;
		public const int MSITRANSFORM_ERROR_DELMISSINGTABLE = 0x0008;
		public const int MSITRANSFORM_ERROR_UPDATEMISSINGROW = 0x0010;
		public const int MSITRANSFORM_ERROR_CHANGECODEPAGE = 0x0020;
		public const int MSITRANSFORM_ERROR_VIEWTRANSFORM = 0x0100;
		#endregion

		#region Installer messages and UI levels
		public const int INSTALLMESSAGE_USER = 0x03000000;
		public const int INSTALLMESSAGE_ACTIONSTART = 0x08000000;

		public const int INSTALLUILEVEL_NOCHANGE = 0;
		public const int INSTALLUILEVEL_DEFAULT = 1;
		public const int INSTALLUILEVEL_NONE = 2;
		public const int INSTALLUILEVEL_BASIC = 3;
		#endregion

		#region Summary information property types
		public const int VT_EMPTY = 0;
		public const int VT_I2 = 2;
		public const int VT_I4 = 3;
		public const int VT_LPSTR = 30;
		public const int VT_FILETIME = 64;
		#endregion

		/// <summary>
		/// The value MsiRecordGetInteger returns for a null field.
		/// </summary>
		public const int MSI_NULL_INTEGER = unchecked((int)0x80000000);

		#region Structs and delegate
		/// <summary>
		/// A GUID as UuidCreate fills it; read back with new Guid(Data1, Data2, Data3, Data4).
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct GUID
		{
			public int Data1;
			public short Data2;
			public short Data3;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=8)]
			public byte[] Data4;
		}

		/// <summary>
		/// The file hash MsiGetFileHash fills: the MD5 of the file as four ints.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct MSIFILEHASHINFO
		{
			public int dwFileHashInfoSize;
			public int dwHash1;
			public int dwHash2;
			public int dwHash3;
			public int dwHash4;
		}

		/// <summary>
		/// An external UI handler: gets each message the (stand-in) installer reports.
		/// </summary>
		public delegate int InstallUIHandler(IntPtr context, int messageType, string message);
		#endregion
	}

	/// <summary>
	/// Windows Installer constants (msiquery.h), as a second holder beside API.
	/// </summary>
	public static class MSI
	{
		public const int ERROR_SUCCESS = 0;
		public const int ERROR_NO_MORE_ITEMS = 259;
		public const int ERROR_NO_DATA = 232;
		public const int ERROR_MORE_DATA = 234;

		public const int MSIDBOPEN_READONLY = 0;
		public const int MSIDBOPEN_TRANSACT = 1;
		public const int MSIDBOPEN_DIRECT = 2;
		public const int MSIDBOPEN_CREATE = 3;
		public const int MSIDBOPEN_CREATEDIRECT = 4;

		public const int MSITRANSFORM_ERROR_ADDEXISTINGROW = 0x0001;
		public const int MSITRANSFORM_ERROR_DELMISSINGROW = 0x0002;
		public const int MSITRANSFORM_ERROR_ADDEXISTINGTABLE = 0x0004;
		public const int MSITRANSFORM_ERROR_DELMISSINGTABLE = 0x0008;
		public const int MSITRANSFORM_ERROR_UPDATEMISSINGROW = 0x0010;
		public const int MSITRANSFORM_ERROR_CHANGECODEPAGE = 0x0020;
		public const int MSITRANSFORM_ERROR_VIEWTRANSFORM = 0x0100;

		public const int MSITRANSFORM_VALIDATE_LANGUAGE = 0x0001;
		public const int MSITRANSFORM_VALIDATE_PRODUCT = 0x0002;
		public const int MSITRANSFORM_VALIDATE_PLATFORM = 0x0004;
		public const int MSITRANSFORM_VALIDATE_MAJORVERSION = 0x0008;
		public const int MSITRANSFORM_VALIDATE_MINORVERSION = 0x0010;
		public const int MSITRANSFORM_VALIDATE_UPDATEVERSION = 0x0020;
		public const int MSITRANSFORM_VALIDATE_NEWLESSBASEVERSION = 0x0040;
		public const int MSITRANSFORM_VALIDATE_NEWLESSEQUALBASEVERSION = 0x0080;
		public const int MSITRANSFORM_VALIDATE_NEWEQUALBASEVERSION = 0x0100;
		public const int MSITRANSFORM_VALIDATE_NEWGREATEREQUALBASEVERSION = 0x0200;
		public const int MSITRANSFORM_VALIDATE_NEWGREATERBASEVERSION = 0x0400;
		public const int MSITRANSFORM_VALIDATE_UPGRADECODE = 0x0800;
	}

	/// <summary>
	/// The MsiOpenDatabase persist modes by their automation names (int constants, so they pass
	/// where the persist argument is an int).
	/// </summary>
	public static class msidbOpenMode
	{
		public const int msidbOpenModeCreate = 3;
	}
}
