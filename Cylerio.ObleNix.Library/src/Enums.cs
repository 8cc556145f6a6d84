using System;

namespace Cylerio.ObleNix.Library
{
	/// <summary>
	/// Summary information property ids. The PID_ names and the plain names are the same ids;
	/// both are in use.
	/// </summary>
	public enum PropertyIDs : int
	{
		PID_TITLE = 2,
		PID_SUBJECT = 3,
		PID_AUTHOR = 4,
		PID_KEYWORDS = 5,
		PID_COMMENTS = 6,
		PID_TEMPLATE = 7,
		PID_REVNUMBER = 9,
		PID_LASTPRINTED = 11,
		PID_CREATE_DTM = 12,
		PID_LASTSAVE_DTM = 13,
		PID_PAGECOUNT = 14,
		PID_WORDCOUNT = 15,
		PID_CHARCOUNT = 16,
		PID_APPNAME = 18,
		PID_SECURITY = 19,

		Title = PID_TITLE,
		Subject = PID_SUBJECT,
		/// <summary>
		/// The subject line a database is stamped with ("Installation Database").
		/// </summary>
		UnknownSubject = PID_SUBJECT,
		Author = PID_AUTHOR,
		Comments = PID_COMMENTS,
		/// <summary>
		/// Template: the platform and languages, e.g. "Intel;1033".
		/// </summary>
		Platform = PID_TEMPLATE,
		/// <summary>
		/// Revision number: the package code.
		/// </summary>
		PackageCode = PID_REVNUMBER,
		LastPrintDate = PID_LASTPRINTED,
		CreateDate = PID_CREATE_DTM,
		LastSaveDate = PID_LASTSAVE_DTM,
		PageCount = PID_PAGECOUNT,
		WordCount = PID_WORDCOUNT,
		/// <summary>
		/// Character count: a transform's validation flags.
		/// </summary>
		ValidationInfo = PID_CHARCOUNT,
		Application = PID_APPNAME,
		Security = PID_SECURITY
	}

	/// <summary>
	/// Property types in a summary information stream.
	/// </summary>
	public enum VariantTypes : int
	{
		VT_EMPTY = 0,
		VT_I2 = 2,
		VT_I4 = 3,
		VT_LPSTR = 30,
		VT_FILETIME = 64
	}

	/// <summary>
	/// The look of menus, toolbars and docking windows.
	/// </summary>
	public enum VisualStyle
	{
		Whidbey,
		Office2003,
		Office2003LightBlue,
		OfficeXP,
		VS2003,
		VS2008,
		WindowsSE
	}

	/// <summary>
	/// HTML Help commands.
	/// </summary>
	public enum HH : uint
	{
		DISPLAY_TOPIC = 0
	}
}
