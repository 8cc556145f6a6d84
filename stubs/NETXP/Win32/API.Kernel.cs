// Part of the NETXP replacement (stubs/NETXP/Win32): stands in for the kernel32, rpcrt4 and msi.dll
// helpers the callers use (GUIDs, 8.3 names, DOS dates, file hashes, record formatting), written
// in managed code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices.ComTypes;

namespace NETXP.Win32
{
	public static partial class API
	{
		#region GUIDs
		/// <summary>
		/// Fills g with a new random GUID (rpcrt4 UuidCreate). Returns RPC_S_OK (0).
		/// </summary>
		public static int UuidCreate(ref GUID g)
		{
			byte[] b = Guid.NewGuid().ToByteArray();
			g.Data1 = BitConverter.ToInt32(b, 0);
			g.Data2 = BitConverter.ToInt16(b, 4);
			g.Data3 = BitConverter.ToInt16(b, 6);
			g.Data4 = new byte[8];
			Buffer.BlockCopy(b, 8, g.Data4, 0, 8);
			return 0;
		}
		#endregion

		#region Words
		public static int LODWORD(long l)
		{
			return (int)(l & 0xFFFFFFFF);
		}

		public static int HIDWORD(long l)
		{
			return (int)(l >> 32);
		}

		public static long MAKELONGLONG(int lo, int hi)
		{
			return ((long)hi << 32) | (uint)lo;
		}
		#endregion

		#region Windows folder
		/// <summary>
		/// The Windows folder: %WINDIR% when set, else C:\Windows (which does not exist here, so
		/// lookups in it find nothing). Returns the length, or the size needed when cchBuffer is
		/// too small.
		/// </summary>
		public static int GetWindowsDirectory(StringBuilder lpBuffer, int uSize)
		{
			string dir = Environment.GetEnvironmentVariable("WINDIR");
			if (dir == null || dir.Length == 0)
				dir = @"C:\Windows";
			if (uSize <= dir.Length)
				return dir.Length + 1;
			lpBuffer.Length = 0;
			lpBuffer.Append(dir);
			return dir.Length;
		}
		#endregion

		#region 8.3 names
		/// <summary>
		/// The 8.3 form of a file's name, as Windows gives it next to the other files in the same
		/// folder: a valid 8.3 name stays as it is; any other becomes the first six usable
		/// characters, ~n and the first three of the extension, upper case, with n the lowest number
		/// no earlier sibling (by creation order) holds. The folder part is returned as given.
		/// Returns the length, 0 when the file does not exist, or the size needed.
		/// </summary>
		public static int GetShortPathName(string lpszLongPath, StringBuilder lpszShortPath, int cchBuffer)
		{
			if (lpszLongPath == null || lpszLongPath.Length == 0)
				return 0;
			string path = lpszLongPath.Replace('\\', '/');
			if (!File.Exists(path) && !Directory.Exists(path))
				return 0;
			int cut = Math.Max(lpszLongPath.LastIndexOf('\\'), lpszLongPath.LastIndexOf('/'));
			string folderPart = cut >= 0 ? lpszLongPath.Substring(0, cut + 1) : "";
			string name = lpszLongPath.Substring(cut + 1);
			string folder = Path.GetDirectoryName(Path.GetFullPath(path));

			string shortName = ShortName(name, null);
			if (shortName == null)
			{
				// number the siblings first, in the order they were made
				List<FileSystemInfo> siblings = new List<FileSystemInfo>(new DirectoryInfo(folder).GetFileSystemInfos());
				siblings.Sort(delegate(FileSystemInfo x, FileSystemInfo y)
				{
					int c = x.LastWriteTimeUtc.CompareTo(y.LastWriteTimeUtc);
					return c != 0 ? c : string.CompareOrdinal(x.Name, y.Name);
				});
				List<string> taken = new List<string>();
				foreach (FileSystemInfo fi in siblings)
				{
					// only the names made before this one can hold its number
					if (string.Compare(fi.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
						break;
					taken.Add(fi.Name.ToUpperInvariant());
					string s = ShortName(fi.Name, null);
					if (s == null)
						taken.Add(ShortName(fi.Name, taken));
				}
				shortName = ShortName(name, taken);
			}
			string result = folderPart + shortName;
			if (cchBuffer <= result.Length)
				return result.Length + 1;
			lpszShortPath.Length = 0;
			lpszShortPath.Append(result);
			return result.Length;
		}

		/// <summary>
		/// With taken == null: the name itself when it is a valid 8.3 name, else null. Otherwise
		/// the generated NAME~n.EXT not in taken (upper case names).
		/// </summary>
		static string ShortName(string name, List<string> taken)
		{
			const string invalid = " .\"*/:<>?\\|+,;=[]";
			int dot = name.LastIndexOf('.');
			string stem = dot > 0 ? name.Substring(0, dot) : name;
			string ext = dot > 0 ? name.Substring(dot + 1) : "";
			if (taken == null)
			{
				bool valid = stem.Length >= 1 && stem.Length <= 8 && ext.Length <= 3 && name.IndexOf('.') == dot;
				foreach (char c in name)
				{
					if (c == '.' || (c > 32 && c < 127 && invalid.IndexOf(c) < 0))
						continue;
					valid = false;
				}
				return valid ? name : null;
			}
			StringBuilder b = new StringBuilder();
			foreach (char c in stem.TrimStart('.'))
			{
				if (c == ' ' || c == '.')
					continue;
				b.Append(c > 32 && c < 127 && invalid.IndexOf(c) < 0 ? char.ToUpperInvariant(c) : '_');
			}
			StringBuilder e = new StringBuilder();
			foreach (char c in ext)
			{
				if (c == ' ' || e.Length == 3)
					continue;
				e.Append(c > 32 && c < 127 && invalid.IndexOf(c) < 0 ? char.ToUpperInvariant(c) : '_');
			}
			string baseName = b.ToString();
			for (int n = 1; ; n++)
			{
				string tail = "~" + n;
				string candidate = baseName.Substring(0, Math.Min(baseName.Length, 8 - tail.Length)) + tail + (e.Length > 0 ? "." + e : "");
				if (!taken.Contains(candidate))
					return candidate;
			}
		}
		#endregion

		#region DOS dates
		/// <summary>
		/// A DOS date and time (date: day, month, year-1980 in bits 0-4, 5-8, 9-15; time: seconds/2,
		/// minutes, hours in bits 0-4, 5-10, 11-15) as a FILETIME, without time zone change.
		/// </summary>
		public static bool DosDateTimeToFileTime(int wFatDate, int wFatTime, ref FILETIME lpFileTime)
		{
			try
			{
				DateTime dt = new DateTime(1980 + ((wFatDate >> 9) & 0x7F), (wFatDate >> 5) & 0x0F, wFatDate & 0x1F,
					(wFatTime >> 11) & 0x1F, (wFatTime >> 5) & 0x3F, (wFatTime & 0x1F) * 2, DateTimeKind.Utc);
				long ft = dt.ToFileTimeUtc();
				lpFileTime.dwLowDateTime = LODWORD(ft);
				lpFileTime.dwHighDateTime = HIDWORD(ft);
				return true;
			}
			catch (ArgumentException)
			{
				return false;
			}
		}

		/// <summary>
		/// A FILETIME as DOS date and time (see DosDateTimeToFileTime); false outside 1980-2107.
		/// </summary>
		public static bool FileTimeToDosDateTime(ref FILETIME lpFileTime, ref int lpFatDate, ref int lpFatTime)
		{
			DateTime dt = DateTime.FromFileTimeUtc(MAKELONGLONG(lpFileTime.dwLowDateTime, lpFileTime.dwHighDateTime));
			if (dt.Year < 1980 || dt.Year > 2107)
				return false;
			lpFatDate = ((dt.Year - 1980) << 9) | (dt.Month << 5) | dt.Day;
			lpFatTime = (dt.Hour << 11) | (dt.Minute << 5) | (dt.Second / 2);
			return true;
		}
		#endregion

		#region File hash
		/// <summary>
		/// The Windows Installer file hash: the MD5 of the file's contents as four ints.
		/// </summary>
		public static int MsiGetFileHash(string szFilePath, int dwOptions, ref MSIFILEHASHINFO pHash)
		{
			if (szFilePath == null || dwOptions != 0 || pHash.dwFileHashInfoSize != 20)
				return ERROR_INVALID_PARAMETER;
			string path = LibMsi.NativePath(szFilePath);
			if (!File.Exists(path))
				return ERROR_FILE_NOT_FOUND;
			byte[] d;
			try
			{
				using (FileStream fs = File.OpenRead(path))
				using (MD5 md5 = MD5.Create())
					d = md5.ComputeHash(fs);
			}
			catch (IOException)
			{
				return ERROR_ACCESS_DENIED;
			}
			pHash.dwHash1 = BitConverter.ToInt32(d, 0);
			pHash.dwHash2 = BitConverter.ToInt32(d, 4);
			pHash.dwHash3 = BitConverter.ToInt32(d, 8);
			pHash.dwHash4 = BitConverter.ToInt32(d, 12);
			return ERROR_SUCCESS;
		}
		#endregion

		#region Formatted text
		/// <summary>
		/// Formats field 0 of a record as Windows Installer formatted text: [n] is field n,
		/// [Property] a property of the session hInstall (none when zero), [%VAR] an environment
		/// variable, [\c] the character c, [~] a null; innermost brackets first. The result is
		/// written into szResultBuf (the caller's string, as msi.dll writes into the pinned buffer)
		/// up to pcchResultBuf - 1 characters; sizes as in MsiRecordGetString.
		/// </summary>
		public static unsafe int MsiFormatRecord(IntPtr hInstall, IntPtr hRecord, string szResultBuf, ref int pcchResultBuf)
		{
			StringBuilder sb = new StringBuilder();
			int ret = MsiFormatRecord(hInstall, hRecord, sb, ref pcchResultBuf);
			if (ret != ERROR_SUCCESS && ret != ERROR_MORE_DATA)
				return ret;
			if (szResultBuf != null && szResultBuf.Length > 0)
			{
				string s = sb.ToString();
				fixed (char* p = szResultBuf)
				{
					int n = Math.Min(s.Length, szResultBuf.Length - 1);
					for (int i = 0; i < n; i++)
						p[i] = s[i];
					p[n] = '\0';
				}
			}
			return ret;
		}

		/// <summary>
		/// MsiFormatRecord into a StringBuilder.
		/// </summary>
		public static int MsiFormatRecord(IntPtr hInstall, IntPtr hRecord, StringBuilder szResultBuf, ref int pcchResultBuf)
		{
			MsiObject r = GetHandle(hRecord, MsiHandleKind.Record);
			if (r == null)
				return ERROR_INVALID_HANDLE;
			MsiObject package = hInstall == IntPtr.Zero ? null : GetHandle(hInstall, MsiHandleKind.Package);
			string template = LibMsi.TakeU8(LibMsi.libmsi_record_get_string(r.Native, 0));
			if (template == null || template.Length == 0)
			{
				// no template: the fields in turn, as "1: value 2: value"
				StringBuilder all = new StringBuilder();
				int count = (int)LibMsi.libmsi_record_get_field_count(r.Native);
				for (int i = 1; i <= count; i++)
					all.Append(i + ": [" + i + "] ");
				template = all.ToString().TrimEnd();
			}
			string text = FormatText(template, delegate(string key)
			{
				int field;
				if (int.TryParse(key, out field))
					return LibMsi.TakeU8(LibMsi.libmsi_record_get_string(r.Native, (uint)field));
				return package == null ? "" : GetSessionProperty(package, key);
			});
			return CopyOut(text, szResultBuf, ref pcchResultBuf);
		}

		/// <summary>
		/// Resolves formatted text; lookup gives a field or property value by name.
		/// </summary>
		internal static string FormatText(string template, Func<string, string> lookup)
		{
			Regex inner = new Regex(@"\[([^\[\]]*)\]");
			// escapes first: [\c] is the character c
			string text = Regex.Replace(template, @"\[\\(.)\]", delegate(Match m)
			{
				return m.Groups[1].Value.Replace("[", "\uE000").Replace("]", "\uE001");
			});
			for (int guard = 0; guard < 100; guard++)
			{
				bool changed = false;
				text = inner.Replace(text, delegate(Match m)
				{
					changed = true;
					string key = m.Groups[1].Value;
					if (key.Length == 0)
						return "";
					if (key == "~")
						return "\0";
					if (key.StartsWith("%"))
						return Environment.GetEnvironmentVariable(key.Substring(1)) ?? "";
					if (key.StartsWith("#") || key.StartsWith("!") || key.StartsWith("$"))
						return "";
					string v = lookup(key);
					return v == null ? "" : v;
				});
				if (!changed)
					break;
			}
			return text.Replace("\uE000", "[").Replace("\uE001", "]");
		}
		#endregion
	}
}
