namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// ODBC return codes and the ODBC version value that CCODBC tests and sets.
	/// </summary>
	public enum SQLConstants
	{
		SQL_SUCCESS = 0,
		SQL_SUCCESS_WITH_INFO = 1,
		SQL_OV_ODBC3 = SQLInterop.SQL_OV_ODBC3
	}

	/// <summary>
	/// Handle types passed straight to SQLInterop.SQLAllocHandle/SQLFreeHandle, whose parameter
	/// is a short; constants, not an enum, so no cast is needed at the call.
	/// </summary>
	public sealed class SQLHandleType
	{
		public const short ENV = SQLInterop.SQL_HANDLE_ENV;

		private SQLHandleType()
		{
		}
	}

	/// <summary>
	/// Environment attributes set with SQLInterop.SQLSetEnvAttr.
	/// </summary>
	public enum SQLEnvConstants
	{
		SQL_ATTR_ODBC_VERSION = SQLInterop.SQL_ATTR_ODBC_VERSION
	}

	/// <summary>
	/// Fetch directions of SQLDrivers and SQLDataSources.
	/// </summary>
	public enum SQLFetch
	{
		SQL_FETCH_NEXT = SQLInterop.SQL_FETCH_NEXT,
		SQL_FETCH_FIRST = SQLInterop.SQL_FETCH_FIRST
	}
}
