// Part of the NETXP replacement (stubs/NETXP/Win32): stands in for the Windows Installer service
// (msi.dll's engine calls), which these machines lack. A "package" here is the package's database
// opened through libmsi with its properties; sequences are walked and their actions reported to
// the external UI handler and the log, but no action is run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace NETXP.Win32
{
	/// <summary>
	/// The state of one stand-in installer session: its package file and properties.
	/// </summary>
	internal class MsiSession
	{
		public string PackagePath;
		public Dictionary<string, string> Properties = new Dictionary<string, string>();
		public List<string> Order = new List<string>();

		public void Set(string name, string value)
		{
			if (!Properties.ContainsKey(name))
				Order.Add(name);
			Properties[name] = value;
		}
	}

	public static partial class API
	{
		#region UI and log settings
		static int internalUILevel = INSTALLUILEVEL_DEFAULT;
		static InstallUIHandler externalHandler;
		static int externalFilter;
		static IntPtr externalContext;
		static string logFile;
		static int logMode;
		static bool logFlush;
		static readonly object logLock = new object();

		/// <summary>
		/// Stands in for the Windows Installer service: keeps the internal UI level (no UI is
		/// shown anyway) and returns the previous one.
		/// </summary>
		public static int MsiSetInternalUI(int dwUILevel, ref IntPtr phWnd)
		{
			int old = internalUILevel;
			if ((dwUILevel & 0x7) != INSTALLUILEVEL_NOCHANGE)
				internalUILevel = dwUILevel;
			return old;
		}

		/// <summary>
		/// Stands in for the Windows Installer service: keeps the external UI handler that gets the
		/// messages whose type bit (1 &lt;&lt; (type &gt;&gt; 24)) is in dwMessageFilter; returns the previous
		/// handler.
		/// </summary>
		public static InstallUIHandler MsiSetExternalUI(InstallUIHandler puiHandler, int dwMessageFilter, IntPtr pvContext)
		{
			InstallUIHandler old = externalHandler;
			externalHandler = puiHandler;
			externalFilter = dwMessageFilter;
			externalContext = pvContext;
			return old;
		}

		/// <summary>
		/// Stands in for the Windows Installer service: sets the log file the stand-in writes
		/// what it reports to (dwLogMode: INSTALLLOGMODE_* bits, 0 stops logging; dwLogAttributes:
		/// 1 append, 2 flush each line).
		/// </summary>
		public static int MsiEnableLog(int dwLogMode, string szLogFile, int dwLogAttributes)
		{
			lock (logLock)
			{
				if (dwLogMode == 0 || szLogFile == null)
				{
					logFile = null;
					return ERROR_SUCCESS;
				}
				logFile = szLogFile.Replace('\\', '/');
				logMode = dwLogMode;
				logFlush = (dwLogAttributes & 2) != 0;
				try
				{
					if ((dwLogAttributes & 1) == 0)
						File.WriteAllText(logFile, "");
				}
				catch (Exception)
				{
					logFile = null;
					return ERROR_INVALID_PARAMETER;
				}
			}
			Log("=== Logging started: " + DateTime.Now.ToString("d/M/yyyy  HH:mm:ss") + " ===");
			Log("Windows Installer service stand-in: the actions of a sequence are listed, none is run.");
			return ERROR_SUCCESS;
		}

		/// <summary>
		/// Appends a line to the log, if one is enabled.
		/// </summary>
		static void Log(string line)
		{
			lock (logLock)
			{
				if (logFile == null)
					return;
				try
				{
					File.AppendAllText(logFile, line + Environment.NewLine);
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Reports a message to the external handler (when its filter takes the type) and the log.
		/// Returns the handler's answer, 0 when no handler took it.
		/// </summary>
		static int Report(int type, string text)
		{
			int kind = (type >> 24) & 0x1F;
			// action starts are logged by ActionStart in the log's own form
			if (logFile != null && (logMode & (1 << kind)) != 0 && type != INSTALLMESSAGE_ACTIONSTART)
				Log(text);
			InstallUIHandler handler = externalHandler;
			if (handler != null && (externalFilter & (1 << kind)) != 0)
				return handler(externalContext, type, text);
			return 0;
		}
		#endregion

		#region Packages
		/// <summary>
		/// Stands in for the Windows Installer service: opens a package ("#" + database handle, or
		/// a file) as a session: its database and properties.
		/// </summary>
		public static int MsiOpenPackage(string szPackagePath, ref IntPtr hProduct)
		{
			return MsiOpenPackageEx(szPackagePath, 0, ref hProduct);
		}

		/// <summary>
		/// Stands in for the Windows Installer service: as MsiOpenPackage (the options, such as
		/// MSIOPENPACKAGEFLAGS_IGNOREMACHINESTATE, change nothing as no machine state is read).
		/// </summary>
		public static int MsiOpenPackageEx(string szPackagePath, int dwOptions, ref IntPtr hProduct)
		{
			if (szPackagePath == null)
				return ERROR_INVALID_PARAMETER;
			MsiObject db;
			string path;
			if (szPackagePath.StartsWith("#"))
			{
				int h;
				MsiObject open = int.TryParse(szPackagePath.Substring(1), out h) ? GetDatabase(new IntPtr(h)) : null;
				if (open == null)
					return ERROR_INVALID_HANDLE;
				db = new MsiObject();
				db.Kind = MsiHandleKind.Database;
				db.Native = LibMsi.g_object_ref(open.Native);
				db.Path = open.Path;
				path = open.Path;
			}
			else
			{
				db = OpenDatabase(szPackagePath, LibMsi.DB_FLAGS_READONLY, null);
				if (db == null)
					return ERROR_INSTALL_PACKAGE_OPEN_FAILED;
				path = szPackagePath;
			}
			MsiSession session = new MsiSession();
			session.PackagePath = path;
			try
			{
				foreach (object[] row in Select(db, "SELECT `Property`, `Value` FROM `Property`", null, null))
					session.Set((string)row[0], row[1] == null ? "" : (string)row[1]);
			}
			catch (MsiTransformException)
			{
			}
			int cut = Math.Max(path.LastIndexOf('/'), path.LastIndexOf('\\'));
			string sourceDir = cut >= 0 ? path.Substring(0, cut + 1) : "";
			session.Set("OriginalDatabase", path);
			session.Set("DATABASE", path);
			session.Set("SourceDir", sourceDir);
			session.Set("SOURCEDIR", sourceDir);
			session.Set("UILevel", (internalUILevel & 0x7).ToString());
			session.Set("VersionMsi", "5.00");
			db.Session = session;
			MsiObject package = new MsiObject();
			package.Kind = MsiHandleKind.Package;
			package.Database = db;
			package.OwnedDatabase = db;
			package.Session = session;
			hProduct = NewHandle(package);
			Log("MSI (c) (stand-in): Package opened: " + path);
			return ERROR_SUCCESS;
		}

		public const int ERROR_INSTALL_PACKAGE_OPEN_FAILED = 1619;

		/// <summary>
		/// Stands in for the Windows Installer service: a database handle on the session's
		/// package; its _Property table holds the session's properties.
		/// </summary>
		public static IntPtr MsiGetActiveDatabase(IntPtr hInstall)
		{
			MsiObject package = GetHandle(hInstall, MsiHandleKind.Package);
			if (package == null)
				return IntPtr.Zero;
			MsiObject db = new MsiObject();
			db.Kind = MsiHandleKind.Database;
			db.Native = LibMsi.g_object_ref(package.Database.Native);
			db.Path = package.Database.Path;
			db.Session = package.Session;
			return NewHandle(db);
		}

		/// <summary>
		/// The session's properties as rows (Property, Value), in the order they were set.
		/// </summary>
		internal static List<string[]> SessionProperties(MsiObject db)
		{
			List<string[]> rows = new List<string[]>();
			MsiSession session = db.Session as MsiSession;
			if (session == null)
				return rows;
			lock (session)
			{
				foreach (string name in session.Order)
					rows.Add(new string[] { name, session.Properties[name] });
			}
			return rows;
		}

		/// <summary>
		/// A property of a package's session, "" when it is not set.
		/// </summary>
		internal static string GetSessionProperty(MsiObject package, string name)
		{
			MsiSession session = package.Session as MsiSession;
			string value;
			if (session == null || !session.Properties.TryGetValue(name, out value))
				return "";
			return value;
		}

		/// <summary>
		/// Stands in for the Windows Installer service: sets a session property (an empty value
		/// removes it).
		/// </summary>
		public static int MsiSetProperty(IntPtr hInstall, string szName, string szValue)
		{
			MsiObject package = GetHandle(hInstall, MsiHandleKind.Package);
			if (package == null)
				return ERROR_INVALID_HANDLE;
			if (szName == null || szName.Length == 0)
				return ERROR_INVALID_PARAMETER;
			MsiSession session = (MsiSession)package.Session;
			lock (session)
			{
				if (szValue == null || szValue.Length == 0)
				{
					session.Properties.Remove(szName);
					session.Order.Remove(szName);
				}
				else
					session.Set(szName, szValue);
			}
			return ERROR_SUCCESS;
		}

		/// <summary>
		/// Stands in for the Windows Installer service: a session property ("" when not set);
		/// sizes as in MsiRecordGetString.
		/// </summary>
		public static int MsiGetProperty(IntPtr hInstall, string szName, StringBuilder szValueBuf, ref int pcchValueBuf)
		{
			MsiObject package = GetHandle(hInstall, MsiHandleKind.Package);
			if (package == null)
				return ERROR_INVALID_HANDLE;
			if (szName == null)
				return ERROR_INVALID_PARAMETER;
			return CopyOut(GetSessionProperty(package, szName), szValueBuf, ref pcchValueBuf);
		}

		/// <summary>
		/// Stands in for the Windows Installer service: formats the record (field 0 the template)
		/// and reports it as a message of type eMessageType. Returns the handler's answer (IDOK 1
		/// ...) or 0 when no handler took the message.
		/// </summary>
		public static int MsiProcessMessage(IntPtr hInstall, int eMessageType, IntPtr hRecord)
		{
			if (GetHandle(hInstall, MsiHandleKind.Package) == null)
				return -1;
			StringBuilder sb = new StringBuilder();
			int size = int.MaxValue;
			if (MsiFormatRecord(hInstall, hRecord, sb, ref size) != ERROR_SUCCESS)
				return -1;
			return Report(eMessageType, sb.ToString());
		}
		#endregion

		#region Actions
		/// <summary>
		/// The sequence tables the top-level actions walk.
		/// </summary>
		static string[] TopLevelSequences(string action)
		{
			switch (action)
			{
				case "INSTALL":
					return internalUILevel == INSTALLUILEVEL_NONE || internalUILevel == INSTALLUILEVEL_BASIC
						? new string[] { "InstallExecuteSequence" }
						: new string[] { "InstallUISequence", "InstallExecuteSequence" };
				case "ADMIN":
					return new string[] { "AdminUISequence", "AdminExecuteSequence" };
				case "ADVERTISE":
					return new string[] { "AdvtExecuteSequence" };
				default:
					return null;
			}
		}

		/// <summary>
		/// Stands in for the Windows Installer service: "runs" an action. A top-level action
		/// (INSTALL, ADMIN, ADVERTISE) walks its sequence tables; any other is reported as started
		/// and ended. Nothing is run.
		/// </summary>
		public static int MsiDoAction(IntPtr hInstall, string szAction)
		{
			MsiObject package = GetHandle(hInstall, MsiHandleKind.Package);
			if (package == null)
				return ERROR_INVALID_HANDLE;
			if (szAction == null || szAction.Length == 0)
				return ERROR_INVALID_PARAMETER;
			string[] sequences = TopLevelSequences(szAction);
			ActionStart(szAction);
			int ret = ERROR_SUCCESS;
			if (sequences != null)
			{
				foreach (string table in sequences)
				{
					ret = MsiSequence(hInstall, table, 0);
					if (ret != ERROR_SUCCESS && ret != ERROR_INVALID_TABLE)
						break;
					ret = ERROR_SUCCESS;
				}
				if (logFile != null)
				{
					foreach (string[] p in SessionProperties(package.Database))
						Log("Property(S): " + p[0] + " = " + p[1]);
				}
			}
			ActionEnd(szAction, ret == ERROR_SUCCESS ? 1 : 3);
			if (sequences != null)
				Log("=== Logging stopped: " + DateTime.Now.ToString("d/M/yyyy  HH:mm:ss") + " ===");
			return ret;
		}

		/// <summary>
		/// Stands in for the Windows Installer service: walks the named sequence table in
		/// Sequence order and reports each action (with a positive sequence number) to the
		/// external handler and the log; nothing is run. A custom action (such as an ICE) is also
		/// reported as a user message "Action\t3\tNot run ...", the form validation messages take.
		/// </summary>
		public static int MsiSequence(IntPtr hInstall, string szTable, int iSequenceMode)
		{
			MsiObject package = GetHandle(hInstall, MsiHandleKind.Package);
			if (package == null)
				return ERROR_INVALID_HANDLE;
			List<object[]> actions;
			Dictionary<string, bool> custom = new Dictionary<string, bool>();
			try
			{
				MsiColumn[] types = new MsiColumn[] { new MsiColumn(), new MsiColumn(), new MsiColumn() };
				types[0].Type = types[1].Type = 0x1D00;
				types[2].Type = 0x1502;
				actions = Select(package.Database, "SELECT `Action`, `Condition`, `Sequence` FROM `" + szTable + "` ORDER BY `Sequence`", types, null);
				foreach (object[] row in Select(package.Database, "SELECT `Action` FROM `CustomAction`", null, null))
					custom[(string)row[0]] = true;
			}
			catch (MsiTransformException e)
			{
				if (IsMissingTable(e))
					return ERROR_INVALID_TABLE;
				return ERROR_FUNCTION_FAILED;
			}
			foreach (object[] row in actions)
			{
				if (row[2] == null || (int)row[2] <= 0)
					continue;
				string action = (string)row[0];
				ActionStart(action);
				if (row[1] != null)
					Log("Condition (not evaluated): " + row[1]);
				if (custom.ContainsKey(action))
					Report(INSTALLMESSAGE_USER, action + "\t3\tNot run: the Windows Installer service stand-in runs no custom actions.");
				ActionEnd(action, 1);
			}
			return ERROR_SUCCESS;
		}

		static bool IsMissingTable(MsiTransformException e)
		{
			return e.Code == ERROR_BAD_QUERY_SYNTAX || e.Code == ERROR_INVALID_TABLE;
		}

		static void ActionStart(string action)
		{
			string time = DateTime.Now.ToString("HH:mm:ss");
			Report(INSTALLMESSAGE_ACTIONSTART, "Action " + time + ": " + action + ".");
			Log("Action start " + time + ": " + action + ".");
		}

		static void ActionEnd(string action, int result)
		{
			Log("Action ended " + DateTime.Now.ToString("HH:mm:ss") + ": " + action + ". Return value " + result + ".");
		}
		#endregion

		#region Source paths
		/// <summary>
		/// Stands in for the Windows Installer service: the source path of a folder, from the
		/// Directory table: the source part of DefaultDir ("target:source"), long names unless the
		/// package says short ones (summary word count bit 1), "." for the parent's folder, below
		/// SourceDir (the package's folder). Ends with a backslash; sizes as in MsiRecordGetString.
		/// </summary>
		public static int MsiGetSourcePath(IntPtr hInstall, string szFolder, StringBuilder szPathBuf, ref int pcchPathBuf)
		{
			MsiObject package = GetHandle(hInstall, MsiHandleKind.Package);
			if (package == null)
				return ERROR_INVALID_HANDLE;
			if (szFolder == null)
				return ERROR_INVALID_PARAMETER;
			Dictionary<string, string[]> dirs = new Dictionary<string, string[]>();
			try
			{
				foreach (object[] row in Select(package.Database, "SELECT `Directory`, `Directory_Parent`, `DefaultDir` FROM `Directory`", null, null))
					dirs[(string)row[0]] = new string[] { (string)row[1], (string)row[2] };
			}
			catch (MsiTransformException)
			{
				return ERROR_DIRECTORY;
			}
			if (!dirs.ContainsKey(szFolder))
				return ERROR_DIRECTORY;
			bool shortNames = false;
			IntPtr error = IntPtr.Zero;
			IntPtr si = LibMsi.libmsi_summary_info_new(package.Database.Native, 0, ref error);
			LibMsi.DropError(ref error);
			if (si != IntPtr.Zero)
			{
				int words = LibMsi.libmsi_summary_info_get_int(si, 15, ref error);
				if (!LibMsi.DropError(ref error))
					shortNames = (words & 1) != 0;
				LibMsi.g_object_unref(si);
			}
			string path = GetSessionProperty(package, "SourceDir");
			if (path.Length > 0 && !path.EndsWith("\\") && !path.EndsWith("/"))
				path += "\\";
			List<string> parts = new List<string>();
			string key = szFolder;
			for (int guard = 0; guard < 256 && key != null && dirs.ContainsKey(key); guard++)
			{
				string[] d = dirs[key];
				string parent = d[0];
				if (parent == null || parent.Length == 0 || parent == key)
					break;
				string name = d[1] == null ? "." : d[1];
				int colon = name.IndexOf(':');
				if (colon >= 0)
					name = name.Substring(colon + 1);
				int bar = name.IndexOf('|');
				if (bar >= 0)
					name = shortNames ? name.Substring(0, bar) : name.Substring(bar + 1);
				if (name != "." && name.Length > 0)
					parts.Insert(0, name);
				key = parent;
			}
			foreach (string part in parts)
				path += part + "\\";
			return CopyOut(path, szPathBuf, ref pcchPathBuf);
		}

		public const int ERROR_DIRECTORY = 267;
		#endregion
	}
}
