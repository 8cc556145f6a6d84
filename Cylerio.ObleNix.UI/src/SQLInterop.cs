/*
 * Gathers ODBC constants and P/Invoke declarations for listing drivers and data sources. A caller
 * allocates an environment handle with SQLAllocHandle and SQL_HANDLE_ENV, then sets
 * SQL_ATTR_ODBC_VERSION to SQL_OV_ODBC3. It then calls SQLDrivers or SQLDataSources with
 * SQL_FETCH_FIRST, followed by SQL_FETCH_NEXT until SQL_NO_DATA is returned, and finally frees the
 * handle with SQLFreeHandle.
 */
#region Using directives

using System;
using System.Text;
using System.Runtime.InteropServices;

#endregion

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Provides constants and functions for interop with
	/// unmanaged SQL Server ODBC functions.
	/// </summary>
	public class SQLInterop
	{
		#region Constants

		public const short SQL_HANDLE_ENV = 1;
		public const int SQL_ATTR_ODBC_VERSION = 200;
		public const int SQL_OV_ODBC3 = 3;

		public const int SQL_IS_INTEGER = -6;

		public const short SQL_FETCH_NEXT = 1;
		public const short SQL_FETCH_FIRST = 2;
		public const short SQL_FETCH_LAST = 3;
		public const short SQL_FETCH_PRIOR = 4;

		public const short SQL_NO_DATA = 100;

		#endregion

		#region Function Prototypes

		/// <summary>
		/// Attribute text comes back as null-separated keyword=value pairs, which is why it is
		/// taken as a char array rather than a StringBuilder.
		/// </summary>
		[DllImport("odbc32.dll")]
		public static extern short SQLDrivers(IntPtr henv, short direction, 
			StringBuilder driverDesc, short bufLen, ref short bufLenAvailable,
			[In, Out]char[] attribs, short attrLen, 
			ref short attrLenAvailable);

		[DllImport("odbc32.dll")]
		public static extern short SQLDataSources(IntPtr henv, short direction,
			StringBuilder dsnDesc, short bufLen, ref short bufLenAvailable,
			StringBuilder drvDesc, short drvLen, ref short drvLenAvailable);

		[DllImport("odbc32.dll")]
		public static extern short SQLAllocHandle(
			short HandleType, IntPtr InputHandle, ref IntPtr OutputHandlePtr); 

		[DllImport("odbc32.dll")]
		public static extern short SQLSetEnvAttr(
			IntPtr EnvironmentHandle, int Attribute, IntPtr ValuePtr,
			int StringLength);

		[DllImport("odbc32.dll")]
		public static extern short SQLFreeHandle(short HandleType, IntPtr Handle);

		/// <summary>
		/// Comes from the ODBC installer library and returns a BOOL as an int, rather than a short
		/// return code.
		/// </summary>
		[DllImport("odbccp32.dll")]
		public static extern int SQLGetTranslator(IntPtr hwndParent,
			StringBuilder lpszName, short cbNameMax, ref short pcbNameOut,
			StringBuilder lpszPath, short cbPathMax, ref short pcbPathOut,
			ref int pvOption); 

		#endregion
	}
}
