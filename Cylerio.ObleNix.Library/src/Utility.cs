/*
 * Static helpers over the installer project, a DataSet whose tables mirror Windows Installer
 * tables plus AS-prefixed bookkeeping tables such as ASString, ASDataSrc, ASPathVar and ASFileSrc.
 * Localizable cells hold {{@ID}} references into ASString, and binary cells hold
 * BinarySignature-plus-ID placeholders into ASDataSrc; ResolveAllStrings and ResolveAllBinaries
 * turn these back into real text and bytes. CurrentProject and MainForm are shared by every caller
 * and must be set first, and some helpers read CurrentProject even when they are handed another
 * project. Other groups generate unique keys, carry key renames and deletions through the
 * _Validation table, validate sequences and fields, read and rewrite summary information streams,
 * and cache merge-module details in CachedMSMInfo.
 */
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Diagnostics;
using System.Globalization;
using NETXP.Win32;
using NETXP.Library;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Collections.Specialized;
using StringCollection = System.Collections.Specialized.StringCollection;
using NETXP.Controls.Bars;
using Cylerio.ObleNix.Plugins;
using Cylerio.Support;
using MsmMergeTypeLib;
using MSIXML;

namespace Cylerio.ObleNix.Library
{
	public partial class Utility
	{
		#region HtmlHelp
		/// <summary>
		/// P/Invoke into the HTML Help control with ANSI strings; the caller window, file, command
		/// and data values go straight through, and the native return value comes back unchanged.
		/// </summary>
		[DllImport("hhctrl.ocx", CharSet=CharSet.Ansi)]
		public static extern IntPtr HtmlHelp(IntPtr hwndCaller, string pszFile, int uCommand, int dwData);
		#endregion

		#region Binary Data
		/// <summary>
		/// Prefix of the placeholder bytes that stand in a binary column for a file registered in
		/// ASDataSrc. NewBinary and GetFieldFromBinary write it followed by the ASDataSrc ID, one
		/// byte per character, and ResolveAllBinaries swaps such cells for the file's contents.
		/// </summary>
		public const string BinarySignature = "ASDATA{F8F7ECE7-1E08-4B72-9102-753B6982946E}!";
		#endregion

		#region Constructors
		/// <summary>
		/// Private, so the class is never instantiated; every member is static and shared across
		/// the application.
		/// </summary>
		private Utility()
		{
		}
		#endregion

		#region Constants
		public const string ProductCode = "{DCE13E20-9C8B-43D0-AD36-0B05A68D6DC0}";
		public const string UpdateURL = "http://updates.example/update.xml";
		#endregion

		#region Static Fields
		/// <summary>
		/// Project DataSet that most helpers here read and write implicitly: IDs, strings,
		/// binaries, path variables and merge modules. It must be set before any of them run, and
		/// GetBinaryPath and IsProfileFolder always use it, even when the calling method was given
		/// another project.
		/// </summary>
		public static DataSet CurrentProject;
		/// <summary>
		/// Host window used for licensing, message owners, exception reporting, settings and the
		/// main menu; the label-edit handlers and the summary-stream error paths go through it.
		/// </summary>
		public static IMainForm MainForm;
		/// <summary>
		/// Merge-module details keyed by full .msm path, filled by GetExtendedModuleInfo and walked
		/// by AddModule and RemoveModule to follow dependencies between modules.
		/// </summary>
		public static Hashtable CachedMSMInfo = new Hashtable();

		/// <summary>
		/// Tables whose byte[] columns RemoveUnreferencedBinaries scans for placeholder references
		/// before deleting an ASDataSrc row.
		/// </summary>
		public static readonly string[] BinaryTables = new string[]{
			"_Storages",
			"_Streams",
			"Binary",
			"Icon",
			"SFPCatalog",
			"MsiDigitalCertificate",
			"MsiDigitalSignature"
		};

		/// <summary>
		/// Tables that ValidateSequences and ActionAfterAction check; the Execute, Admin and UI
		/// substrings in these names decide which rules apply to each table.
		/// </summary>
		public static readonly string[] SequenceTables = new string[]{
			"InstallUISequence",
			"InstallExecuteSequence",
			"AdminUISequence",
			"AdminExecuteSequence",
			"AdvtExecuteSequence"
		};

		/// <summary>
		/// Standard actions allowed in AdvtExecuteSequence; any other name from StandardActions
		/// found there fails validation, while custom action names pass.
		/// </summary>
		public static readonly string[] AllowedAdvtActions = new string[]{
			"CostFinalize",
			"CostInitialize",
			"CreateShortcuts",
			"InstallFinalize",
			"InstallInitialize",
			"InstallValidate",
			"MsiPublishAssemblies",
			"PublishComponents",
			"PublishFeatures",
			"PublishProduct",
			"RegisterClassInfo",
			"RegisterExtensionInfo",
			"RegisterMIMEInfo",
			"RegisterProgIdInfo"
		};

		/// <summary>
		/// Actions rejected in any sequence table whose name contains Admin.
		/// </summary>
		public static readonly string[] AdminNotAllowedActions = new string[]{
			"CCPSearch",
			"IsolateComponents",
			"FindRelatedProducts",
			"MigrateFeatureStates",
			"MsiPublishAssemblies",
			"MsiUnpublishAssemblies"
		};

		//Each entry is "Action,ActionThatMustComeFirst".
		public static readonly string[] ActionOrdering = new string[]{
			"AllocateRegistrySpace,InstallInitialize",
			"BindImage,InstallFiles",
			"RMCCPSearch,CCPSearch",
			"CostFinalize,FileCost",
			"CostFinalize,IsolateComponents",
			"CreateFolders,InstallInitialize",
			"CreateShortcuts,InstallFiles",
			"CreateShortcuts,RemoveShortcuts",
			"DeleteServices,StopServices",
			"DuplicateFiles,InstallFiles",
			"DuplicateFiles,PatchFiles",
			"FileCost,CostInitialize",
			"ForceReboot,PublishProduct",
			"InstallExecute,InstallInitialize",
			"InstallFiles,CreateFolders",
			"InstallFiles,MoveFiles",
			"InstallFiles,RemoveFiles",
			"InstallFiles,RemoveDuplicateFiles",
			"InstallFinalize,InstallInitialize",
			"InstallFinalize,InstallExecute",
			"InstallFinalize,ForceReboot",
			"InstallInitialize,LaunchConditions",
			"InstallServices,DeleteServices",
			"InstallSFPCatalogFile,CostFinalize",
			"InstallValidate,SetODBCFolders",
			"MigrateFeatureStates,FindRelatedProducts",
			"MigrateFeatureStates,CostFinalize",
			"MoveFiles,InstallValidate",
			"MsiPublishAssemblies,InstallInitialize",
			"MsiUnpublishAssemblies,InstallInitialize",
			"InstallODBC,DuplicateFiles",
			"InstallServices,DeleteServices",
			"PatchFiles,InstallFiles",
			"PublishProduct,PublishFeatures",
			"RegisterClassInfo,InstallFiles",
			"RegisterClassInfo,UnregisterClassInfo",
			"RegisterExtensionInfo,InstallFiles",
			"RegisterExtensionInfo,UnregisterExtensionInfo",
			"RegisterExtensionInfo,RegisterClassInfo",
			"RegisterFonts,InstallFiles",
			"RegisterMIMEInfo,InstallFiles",
			"RegisterMIMEInfo,UnregisterMIMEInfo",
			"RegisterMIMEInfo,RegisterProgIdInfo",
			"RegisterProgIdInfo,InstallFiles",
			"RegisterProgIdInfo,UnregisterProgIdInfo",
			"RegisterProgIdInfo,RegisterExtensionInfo",
			"RegisterTypeLibraries,InstallFiles",
			"RemoveEnvironmentStrings,InstallValidate",
			"RemoveExistingProducts,InstallValidate",
			"RemoveFiles,InstallValidate",
			"RemoveFiles,SelfUnregModules",
			"RemoveFiles,UnregisterFonts",
			"RemoveFiles,UnregisterTypeLibraries",
			"RemoveDuplicateFiles,InstallValidate",
			"RemoveFolders,RemoveFiles",
			"RemoveIniValues,InstallValidate",
			"RemoveRegistryValues,InstallValidate",
			"ResolveSource,CostInitialize",
			"SelfRegModules,InstallValidate",
			"SelfRegModules,InstallFiles",
			"SelfRegModules,InstallInitialize",
			"SelfRegModules,SelfUnregModules",
			"SelfUnregModules,InstallValidate",
			"SetODBCFolders,CostFinalize",
			"StartServices,InstallServices",
			"StopServices,InstallInitialize",
			"UnregisterClassInfo,InstallInitialize",
			"UnregisterExtensionInfo,UnregisterClassInfo",
			"UnregisterFonts,InstallInitialize",
			"UnregisterMIMEInfo,UnregisterProgIdInfo",
			"UnregisterMIMEInfo,RemoveRegistryValues",
			"UnregisterProgIdInfo,UnregisterExtensionInfo",
			"UnregisterProgIdInfo,RemoveRegistryValues",
			"UnregisterTypeLibraries,InstallInitialize",
			"WriteEnvironmentStrings,InstallValidate",
			"WriteIniValues,RemoveIniValues",
			"WriteRegistryValues,RemoveRegistryValues",
			"RegisterComPlus,InstallFiles",
			"RegisterComPlus,UnregisterComPlus",
			"UnregisterComPlus,InstallInitialize"
		};
		#endregion

		#region GetSpecialDirName
		/// <summary>
		/// Maps a standard folder property name to the folder name shown to the user, folding the
		/// 64-bit and 16-bit variants into one; e.g. ProgramFiles64Folder gives Program Files.
		/// WindowsVolume yields null, and any other name, including ordinary directory keys, comes
		/// back unchanged.
		/// </summary>
		public static string GetSpecialDirName(string name)
		{
			switch(name)
			{
				case "AdminToolsFolder":
					return "Administrative Tools";
				case "AppDataFolder":
				case "CommonAppDataFolder":
				case "LocalAppDataFolder":
					return "Application Data";
				case "CommonFiles64Folder":
				case "CommonFilesFolder":
					return "Common Files";
				case "DesktopFolder":
					return "Desktop";
				case "FavoritesFolder":
					return "Favorites";
				case "FontsFolder":
					return "Fonts";
				case "MyPicturesFolder":
					return "My Pictures";
				case "PersonalFolder":
					return "My Documents";
				case "ProgramFiles64Folder":
				case "ProgramFilesFolder":
					return "Program Files";
				case "ProgramMenuFolder":
					return "Programs";
				case "SendToFolder":
					return "Send To";
				case "StartMenuFolder":
					return "Start Menu";
				case "StartupFolder":
					return "Startup";
				case "System16Folder":
				case "System64Folder":
				case "SystemFolder":
					return "System";
				case "TempFolder":
					return "Temp";
				case "TemplateFolder":
					return "Template";
				case "WindowsFolder":
					return "Windows";
				case "WindowsVolume":
					return null;
				default:
					return name;
			}
		}
		#endregion

		#region FormatFilename
		/// <summary>
		/// Strips the folder from fullPath and builds the short|long file name form.
		/// otherFormattedNames are sibling names, in either plain or short|long form, and they
		/// affect which short name is produced.
		/// </summary>
		public static string FormatFilename(string fullPath, string[] otherFormattedNames)
		{
			return FormatFilenameNoPath(System.IO.Path.GetFileName(fullPath), otherFormattedNames);
		}

		/// <summary>
		/// Lets the OS pick an 8.3 name by rebuilding the situation in a scratch folder:
		/// placeholder files for every sibling and for longName are created under the temp folder's
		/// _astmp, so a collision bumps the ~N suffix as it would in the real folder. The
		/// process-wide current directory is switched while this runs, and other threads see the
		/// changed directory in the meantime.
		/// </summary>
		public static string GetShortPathName(string longName, string[] accompanyingNames)
		{
			string tempPath = Path.GetTempPath() + "_astmp";
			var di = Directory.CreateDirectory(tempPath);
			string currentDir = Environment.CurrentDirectory;
			// The relative file names below resolve into the scratch folder only because of this
			// switch.
			Environment.CurrentDirectory = tempPath;
			
			foreach(string s in accompanyingNames)
			{
				// Null or empty sibling names are skipped, and a failure to create a placeholder,
				// such as a name the file system rejects, is ignored.
				if(s != null && s.Length > 0)
				{
					if(!File.Exists(s))
					{
						try
						{
							var sw = File.CreateText(s);
							sw.WriteLine("test");
							sw.Close();
						}
						catch(Exception){}
					}
				}
			}

			// The long name's file must exist for the short-name lookup to find it, so it is
			// created unless it is already there.
			if(longName != null && longName.Length > 0)
			{
				if(!File.Exists(longName))
				{
					var sw = File.CreateText(longName);
					sw.WriteLine("test");
					sw.Close();
				}
			}

			StringBuilder sb = new StringBuilder(255);
			// The 255-character buffer bounds the returned short name.
			API.GetShortPathName(longName, sb, 255);

			// The current directory is restored before the scratch folder is deleted, because a
			// folder in use as the current directory can't be removed.
			Environment.CurrentDirectory = currentDir;
			try
			{
				// The recursive delete removes the placeholder files as well; a failure is only
				// traced, and the name already computed is still returned.
				di.Delete(true);
			}
			catch(Exception e)
			{
				Cylerio.Support.Trace.AddException(e);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Produces the value stored in the File table's FileName column. It is the name alone when
		/// that already equals its short form, ignoring case, and otherwise short|long, e.g.
		/// something like READ~1.TXT|Read me first.txt.
		/// </summary>
		public static string FormatFilenameNoPath(string fileName, string[] otherFormattedNames)
		{
			string[] otherFileNames = new string[0];

			if(otherFormattedNames != null)
			{
				// Siblings may already be in short|long form, so only their long part is recreated
				// as a placeholder.
				otherFileNames = new string[otherFormattedNames.Length];
				int i = 0;
				foreach(string s in otherFormattedNames)
				{
					otherFileNames[i] = GetSimpleFilename(s);
					i++;
				}
			}

			string formattedName = GetShortPathName(fileName, otherFileNames);
			// The compare ignores case, so a name that differs from its short form only in letter
			// case is stored without a short part.
			if(formattedName.ToLower().Equals(fileName.ToLower()))
			{
				return fileName;
			}
			else
				return formattedName + "|" + fileName;
		}
		#endregion

		#region Simple File Names
		/// <summary>
		/// Returns the long part of a short|long name, i.e. the text after the first '|'. A name
		/// with no '|', and null or empty input, are returned as given.
		/// </summary>
		public static string GetSimpleFilename(string complexFilename)
		{
			if(complexFilename == null || complexFilename.Length <= 0)
				return complexFilename;

			int index = complexFilename.IndexOf("|");
			if(index < 0)
				return complexFilename;

			return complexFilename.Substring(index + 1, complexFilename.Length - index - 1);
		}

		/// <summary>
		/// For each component in directory dir, collects the FileName of its first File row other
		/// than thisFile, so callers know which names already share the folder. The array is sized
		/// by component count; slots after the last filled one stay null, which GetSimpleFilename
		/// passes through.
		/// </summary>
		public static string[] GetOtherFiles(string thisFile, string dir, DataSet project)
		{
			// A project with no files has no siblings to report, so the component scan is skipped.
			if(project.Tables["File"].Rows.Count == 0)
				return new string[0];

			DataRow[] components = project.Tables["Component"].Select("Directory_='" + dir + "'");
			string[] files = new string[components.Length];
			int count = 0;
			foreach(DataRow c in components)
			{
				try
				{
					// Only the first matching row per component is taken, so other files of the
					// same component are not listed; a lookup error, such as a missing column,
					// just skips that component.
					DataRow[] result = project.Tables["File"].Select("Component_='" + c["Component"].ToString() + "' AND File<>'" + thisFile + "'");
					if(result != null && result.Length > 0)
					{
						files[count] = result[0]["FileName"].ToString();
						count++;
					}
				}
				catch(Exception){}
			}
			return files;
		}

		/// <summary>
		/// The same list, with each entry reduced to its long name.
		/// </summary>
		public static string[] GetOtherSimpleFiles(string thisFile, string dir, DataSet project)
		{
			string[] files = GetOtherFiles(thisFile, dir, project);
			for(int i = 0; i < files.Length; i++)
			{
				files[i] = GetSimpleFilename(files[i]);
			}
			return files;
		}
		#endregion

		#region Environment Helpers
		/// <summary>
		/// Detects the [~]; prefix, the form in which the new text goes after the variable's
		/// existing value.
		/// </summary>
		public static bool EnvIsAppendFromValueWithPrefix(string val)
		{
			return val.StartsWith("[~];");
		}

		/// <summary>
		/// Detects the ;[~] suffix, the form in which the new text goes before the existing value.
		/// </summary>
		public static bool EnvIsPrefixFromValueWithPrefix(string val)
		{
			return val.EndsWith(";[~]");
		}

		/// <summary>
		/// Removes both markers wherever they occur; e.g. [~];C:\Tools gives C:\Tools.
		/// </summary>
		public static string EnvGetValueWithoutPrefixOrSuffix(string val)
		{
			return val.Replace("[~];", "").Replace(";[~]", "");
		}

		/// <summary>
		/// Skips the leading run of the flag characters ! - + = * and returns the rest; =-PATH
		/// gives PATH, and a name made only of flags gives an empty string.
		/// </summary>
		public static string EnvGetNameWithoutPrefix(string name)
		{
			int i = 0;
			for(; i < name.Length; i++)
			{
				if(name[i] != '!' && name[i] != '-' && name[i] != '+' && name[i] != '=' && name[i] != '*')
				{
					break;
				}
			}
			return name.Substring(i, name.Length - i);
		}

		/// <summary>
		/// Turns the leading flag characters into a bit mask. = gives 1, + gives 2 and ! gives 4;
		/// these three are assigned, not OR-ed, so when several are present the later check wins.
		/// Then - adds 8 and * adds 16; e.g. =-*PATH gives 1 | 8 | 16 = 25.
		/// </summary>
		public static int EnvGetFlagsFromNameWithPrefix(string name)
		{
			int i = 0;
			for(; i < name.Length; i++)
			{
				if(name[i] != '!' && name[i] != '-' && name[i] != '+' && name[i] != '=' && name[i] != '*')
				{
					break;
				}
			}
			// No prefix means no flags, so the substring work is skipped.
			if(i == 0) return 0;

			int flags = 0;
			string prefix = name.Substring(0, i);
			if(prefix.IndexOf('=') > -1)
			{
				flags = 1;
			}
			if(prefix.IndexOf('+') > -1)
			{
				flags = 2;
			}
			if(prefix.IndexOf('!') > -1)
			{
				flags = 4;
			}
			if(prefix.IndexOf('-') > -1)
			{
				flags |= 8;
			}
			if(prefix.IndexOf('*') > -1)
			{
				flags |= 16;
			}
			return flags;
		}
		#endregion

		#region CreateIdentifier
		/// <summary>
		/// Repairs text into an identifier that TestValidIdentifier accepts, fixing one offending
		/// character per pass until none is left. A bad first character gets an underscore put in
		/// front, and a later bad character is replaced by an underscore everywhere it occurs; e.g.
		/// "9 my file.txt" becomes "_9 my file.txt", then "_9_my_file.txt". Empty input comes back
		/// empty.
		/// </summary>
		public static string CreateIdentifier(string invalidText)
		{
			int i = -1;

			string returnStr = invalidText;

			do
			{
				i = TestValidIdentifier(returnStr);
				if(i > -1)
				{
					if(i == 0)
					{
						returnStr = "_" + returnStr;
					}
					else
					{
						// Replace acts on every occurrence of this character, so each pass clears
						// one whole kind of bad character. The underscore it writes is always
						// valid, so the loop ends.
						returnStr = returnStr.Replace(returnStr[i], '_');
					}
				}
			}while(i > -1);

			return returnStr;
		}
		#endregion

		#region CreateCmpFileID
		/// <summary>
		/// Builds a unique Component key from a file name: FL_ plus the repaired name, cut to 70
		/// characters, then a numeric suffix from 1 until no Component row matches; e.g. if
		/// FL_app.exe is taken, FL_app.exe1 is tried next. The suffix is added after the cut, so
		/// the result can be longer than 70 characters.
		/// </summary>
		public static string CreateCmpFileID(string path)
		{
			string name = Path.GetFileName(path);
			name = "FL_" + CreateIdentifier(name);
			if(name.Length > 70)
			{
				name = name.Substring(0, 70);
			}
			string newName = name;
			int count = 0;
			bool found = false;
			do
			{
				found = false;
				// The candidate name is only refreshed while rows are walked. That is enough,
				// because a retry happens only after a hit, so the table is never empty on a
				// retry.
				foreach(DataRow r in CurrentProject.Tables["Component"].Rows)
				{
					if(count > 0)
						newName = name + count;
					if(r["Component"].ToString().Equals(newName))
					{
						found = true;
						count++;
						break;
					}
				}
			}while(found);

			return newName;
		}
		#endregion

		#region CreateDirID
		/// <summary>
		/// Directory key from the last element of path; see CreateDirIDShort.
		/// </summary>
		public static string CreateDirID(string path)
		{
			return CreateDirIDShort(Path.GetFileName(path));
		}

		/// <summary>
		/// Same unique-key scheme as CreateCmpFileID, but checked against Directory keys and with
		/// no prefix; e.g. bin, then bin1, then bin2.
		/// </summary>
		public static string CreateDirIDShort(string name)
		{
			string dirID = CreateIdentifier(name);
			if(dirID.Length > 70)
			{
				dirID = dirID.Substring(0, 70);
			}
			string newDirID = dirID;
			int count = 0;
			bool found = false;
			do
			{
				found = false;
				foreach(DataRow r in CurrentProject.Tables["Directory"].Rows)
				{
					if(count > 0)
						newDirID = dirID + count;
					if(r["Directory"].ToString().Equals(newDirID))
					{
						found = true;
						count++;
						break;
					}
				}
			}while(found);

			return newDirID;
		}

		/// <summary>
		/// Same FL_-prefixed scheme as CreateCmpFileID, checked against File keys instead of
		/// Component keys, so one file name can give the same text in both tables.
		/// </summary>
		public static string CreateFileID(string path)
		{
			string name = Path.GetFileName(path);
			name = "FL_" + CreateIdentifier(name);
			if(name.Length > 70)
			{
				name = name.Substring(0, 70);
			}
			string newName = name;
			int count = 0;
			bool found = false;
			do
			{
				found = false;
				foreach(DataRow r in CurrentProject.Tables["File"].Rows)
				{
					if(count > 0)
						newName = name + count;
					if(r["File"].ToString().Equals(newName))
					{
						found = true;
						count++;
						break;
					}
				}
			}while(found);

			return newName;
		}
		#endregion

		#region Path/File Related Methods
		/// <summary>
		/// Returns the ASPathVar key whose Value is this file's folder, adding PathN with the
		/// lowest free N when none exists. The folder is normalised to backslashes with a trailing
		/// backslash, so a stored Value can be joined directly with a file name, as GetFilePath and
		/// GetBinaryPath do.
		/// </summary>
		public static string AutoCreatePathVar(string path)
		{
			string dir = Path.GetDirectoryName(path);
			if(!dir.EndsWith(@"\") && !dir.EndsWith("/"))
			{
				dir += @"\";
			}
			dir = dir.Replace("/", @"\");

			// An existing variable is reused, so files from one folder share a single row.
			DataRow[] result = CurrentProject.Tables["ASPathVar"].Select("Value='" + dir + "'");
			if(result != null && result.Length > 0)
			{
				return result[0]["ASPathVar"].ToString();
			}
			else
			{
				// Counting restarts from Path1 and rescans after each hit, so a gap left by a
				// deleted variable is reused; e.g. with Path1 and Path3 present, Path2 is chosen.
				int count = 1;
				bool found = false;
				do
				{
					found = false;
					foreach(DataRow r in CurrentProject.Tables["ASPathVar"].Rows)
					{
						if(r["ASPathVar"].ToString().Equals("Path" + count))
						{
							found = true;
							count++;
							break;
						}
					}
				}while(found);

				string newName = "Path" + count;

				// The new row is laid out as key first, folder second.
				CurrentProject.Tables["ASPathVar"].Rows.Add(new object[]{newName, dir});

				return newName;
			}
		}

		/// <summary>
		/// Drops path variables that no ASFileSrc or ASDataSrc row points to. Select() returns a
		/// separate array, so rows can be removed while it is walked; both source tables must exist
		/// once ASPathVar does.
		/// </summary>
		public static void AutoDeletePathVars(DataSet project)
		{
			if(project.Tables.Contains("ASPathVar"))
			{
				foreach(DataRow r in project.Tables["ASPathVar"].Select())
				{
					DataRow[] result1 = project.Tables["ASFileSrc"].Select("ASPathVar_='" + r["ASPathVar"].ToString() + "'");
					DataRow[] result2 = project.Tables["ASDataSrc"].Select("ASPathVar_='" + r["ASPathVar"].ToString() + "'");
					if((result1 == null || result1.Length <= 0) && (result2 == null || result2.Length <= 0))
					{
						project.Tables["ASPathVar"].Rows.Remove(r);
					}
				}
			}
		}

		/// <summary>
		/// Joins the folder of the file's path variable with its stored name. A file with no
		/// ASFileSrc row, or a variable that no longer exists, raises IndexOutOfRangeException from
		/// the [0] lookups.
		/// </summary>
		public static string GetFilePath(DataSet project, string fileId)
		{
			DataRow src = project.Tables["ASFileSrc"].Select("File_='" + fileId + "'")[0];
			DataRow pathVar = project.Tables["ASPathVar"].Select("ASPathVar='" + src["ASPathVar_"].ToString() + "'")[0];
			return pathVar["Value"].ToString() + src["Name"].ToString();
		}
		#endregion

		#region DateTime Conversion Methods
		/// <summary>
		/// Turns a DOS date word into the start of that day. The time word is passed as 0, and the
		/// two FILETIME halves are rejoined as the high half shifted left by 32 plus the low half
		/// read unsigned. FromFileTime reads the combined value as UTC and converts it to local
		/// time.
		/// </summary>
		public static System.DateTime GetDateTime(int dosDate)
		{
			System.Runtime.InteropServices.ComTypes.FILETIME ft = new System.Runtime.InteropServices.ComTypes.FILETIME();
			API.DosDateTimeToFileTime(dosDate, 0, ref ft);
			long nLow = ft.dwHighDateTime;
			// The unsigned cast stops a low half whose top bit is set from sign-extending into the
			// high half.
			long nHigh = (uint)ft.dwLowDateTime;
			System.Int64 nFileTime = (nLow << 32) + nHigh;
			return System.DateTime.FromFileTime(nFileTime);
		}

		/// <summary>
		/// Goes the other way: DateTime.MinValue stands for no date and gives DBNull. Any other
		/// value is split into FILETIME halves, and only the DOS date word is kept, so the time of
		/// day is lost.
		/// </summary>
		public static object GetDOSDateField(System.DateTime date)
		{
			object retObj = DBNull.Value;
			if(!date.Equals(DateTime.MinValue))
			{
				long nFileTime = date.ToFileTime();
				int dwFatTime, wFatDate;
				dwFatTime = wFatDate = 0;
				System.Runtime.InteropServices.ComTypes.FILETIME ftOut;
				ftOut = new System.Runtime.InteropServices.ComTypes.FILETIME();
				ftOut.dwLowDateTime = (int)(nFileTime & 0xFFFFFFFF);
				ftOut.dwHighDateTime = (int)(nFileTime >> 32);
				API.FileTimeToDosDateTime(ref ftOut, ref wFatDate, ref dwFatTime);
				retObj = wFatDate;
			}
			return retObj;
		}
		#endregion

		#region Other Utility Methods
		/// <summary>
		/// Runs an administrative install of msi into PATCHTMP\dirName under the temp folder, with
		/// basic UI and no cancel button (/qb!), waits for it, and returns the path the extracted
		/// .msi should have there. msiexec.exe is started from the application's own folder.
		/// Folder-creation and process failures are ignored, so the returned path may not exist.
		/// </summary>
		public static string GenerateAdminImage(string msi, string dirName)
		{
			string dir = System.IO.Path.GetTempPath() + "PATCHTMP\\" + dirName;

			try
			{
				Directory.CreateDirectory(System.IO.Path.GetTempPath() + "PATCHTMP");
			}
			catch(Exception){}
			try
			{
				Directory.CreateDirectory(dir);
			}
			catch(Exception){}
			try
			{
				Process.Start(Path.Combine(Application.StartupPath, "msiexec.exe"), "/a \"" + msi + "\" /qb! TARGETDIR=\"" + dir + "\"").WaitForExit();
			}
			catch(Exception){}

			return dir + Path.DirectorySeparatorChar + Path.GetFileName(msi);
		}

		/// <summary>
		/// Recursively copies src into dst, creating folders as needed and overwriting files of the
		/// same name. dst must be non-empty, because its last character is read to decide whether a
		/// separator is added.
		/// </summary>
		public static void CopyDirectory(string src, string dst)
		{
			if(dst[dst.Length-1]!=Path.DirectorySeparatorChar) 
				dst+=Path.DirectorySeparatorChar;
			if(!Directory.Exists(dst)) Directory.CreateDirectory(dst);
			string[] fileList = Directory.GetFileSystemEntries(src);
			foreach(string file in fileList)
				if(Directory.Exists(file))
					CopyDirectory(file, dst+Path.GetFileName(file));
				else
					File.Copy(file, dst+Path.GetFileName(file), true);
		}

		/// <summary>
		/// Licensed only when the host reports a positive license type and a non-empty license
		/// name.
		/// </summary>
		public static bool IsLicensed()
		{
			int licenseType;
			string licenseName;
			MainForm.GetLicenseDetails(out licenseType, out licenseName);
			return licenseType > 0 && licenseName != null && licenseName.Length > 0;
		}

		/// <summary>
		/// Prepares a project for building into folder/filename. A project without ASConfig first
		/// gets the tables of Installer\LocExt.xml merged in, without ASString and with ASConfig
		/// emptied; then a Location row, with a trailing separator, and a FileName row are
		/// appended. Each call appends, so two calls leave two rows of each name.
		/// </summary>
		public static void SetupRawBuildSystem(DataSet prj, string folder, string filename)
		{
			if(!prj.Tables.Contains("ASConfig"))
			{
				DataSet ext = new DataSet();
				ext.ReadXml(Application.StartupPath + "\\Installer\\LocExt.xml", XmlReadMode.ReadSchema);
				prj.Merge(ext, true, MissingSchemaAction.Add);
				prj.Tables.Remove("ASString");
				prj.Tables["ASConfig"].Rows.Clear();
			}
			prj.Tables["ASConfig"].Rows.Add(new object[]{"Location", folder + Path.DirectorySeparatorChar});
			prj.Tables["ASConfig"].Rows.Add(new object[]{"FileName", filename});
		}

		/// <summary>
		/// The same, with the current user's Documents folder as the output location.
		/// </summary>
		public static void SetupRawBuildSystem(DataSet prj, string filename)
		{
			SetupRawBuildSystem(prj, Environment.GetFolderPath(Environment.SpecialFolder.Personal), filename);
		}

		/// <summary>
		/// Loads the whole file into memory and stores it in the Data column of the row whose Name
		/// is name. When no row exists, SetMSIField adds {name, data}, which assumes the key is the
		/// first column and the data the second.
		/// </summary>
		public static void AddBinaryFile(DataSet prj, string table, string name, string file)
		{
			FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read);
			byte[] buf = new byte[fs.Length];
			fs.Read(buf, 0, buf.Length);
			fs.Close();
			SetMSIField(prj, table, "Data", "Name", name, buf);
		}
		#endregion

		#region ICE64 / Empty Folders
		/// <summary>
		/// First DealWithICE64_N key, counting from 1, that no RemoveFile row uses; each hit
		/// rescans the whole table with the next N.
		/// </summary>
		public static string CreateRemoveFileKey(DataSet project)
		{
			string name;
			int count = 1;
			bool found = false;
			do
			{
				found = false;
				name = "DealWithICE64_" + count;
				foreach(DataRow r in project.Tables["RemoveFile"].Rows)
				{
					if(r["FileKey"].ToString().Equals(name))
					{
						found = true;
						count++;
						break;
					}
				}
			}while(found);
			return name;
		}

		/// <summary>
		/// True when the component installs a shortcut into dir. DealWithICE64 then treats that
		/// folder as the component's, even though the component itself installs elsewhere. A
		/// project without a Shortcut table has no shortcuts.
		/// </summary>
		private static bool ComponentHasShortcut(DataSet project, DataRow r, string dir)
		{
			if(project.Tables.Contains("Shortcut"))
			{
				foreach(DataRow s in project.Tables["Shortcut"].Rows)
				{
					try
					{
						if(s["Directory_"].ToString().Equals(dir) && s["Component_"].ToString().Equals(r["Component"].ToString()))
						{
							return true;
						}
					}
					catch(Exception){}
				}
			}
			return false;
		}

		/// <summary>
		/// Makes sure directories that have no component still get created. For each Directory row
		/// other than TARGETDIR and outside the profile folders, if no component installs into it
		/// and no CreateFolder row names it, a new component is added with a fresh GUID, a
		/// CreateFolder row and a link to every feature. Nothing happens unless all five tables
		/// exist.
		/// </summary>
		public static void CreateEmptyFolders(DataSet project)
		{
			if(project.Tables.Contains("Directory") && project.Tables.Contains("CreateFolder") && project.Tables.Contains("Component") && project.Tables.Contains("Feature") && project.Tables.Contains("FeatureComponents"))
			{
				StringCollection dirs = new StringCollection();
				foreach(DataRow r in project.Tables["Directory"].Rows)
				{
					try
					{
						// IsProfileFolder climbs the tree through CurrentProject; a key it can't
						// find throws, and the catch skips that row.
						if(!r["Directory"].ToString().Equals("TARGETDIR") && !IsProfileFolder(r["Directory"].ToString()))
						{
							dirs.Add(r["Directory"].ToString());
						}
					}
					catch(Exception){}
				}

				foreach(string dir in dirs)
				{
					if(project.Tables["Component"].Select("Directory_='" + dir + "'").Length <= 0)
					{
						if(project.Tables["CreateFolder"].Select("Directory_='" + dir + "'").Length <= 0)
						{
							// UuidCreate supplies the GUID bytes, which are written in braces and
							// upper case.
							API.GUID uuid = new API.GUID();
							API.UuidCreate(ref uuid);
							Guid g = new Guid(uuid.Data1, uuid.Data2, uuid.Data3, uuid.Data4);
							// The key joins the DataSet's hash code with the directory key, e.g.
							// Inst_12345_INSTALLDIR, which is distinct for each directory of one
							// project.
							string cmp = "Inst_" + project.GetHashCode() + "_" + dir;

							// Assumed column order is Component, ComponentId, Directory_,
							// Attributes, Condition, KeyPath; an empty KeyPath makes the directory
							// itself the component's key path.
							project.Tables["Component"].Rows.Add(new object[]{cmp, g.ToString("B").ToUpper(), dir, 0, null, null});
							project.Tables["CreateFolder"].Rows.Add(new object[]{dir, cmp});

							// Linking the component to every feature means the folder is created
							// whichever feature is installed.
							foreach(DataRow f in project.Tables["Feature"].Rows)
							{
								project.Tables["FeatureComponents"].Rows.Add(new object[]{f["Feature"], cmp});
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// For component r, adds a RemoveFile row that removes directory dirs[j] on uninstall
		/// (install mode 2, no FileName), unless such a row exists, then does the same for the
		/// parent of dirs[j], climbing until the parent is not in dirs. TARGETDIR is never in dirs,
		/// so the climb stops below it. dirs and dirParents are parallel lists built by
		/// DealWithICE64.
		/// </summary>
		private static void AddRemove(DataSet project, DataRow r, StringCollection dirs, StringCollection dirParents, int j)
		{
			string dir = dirs[j];
			DataRow[] result = project.Tables["RemoveFile"].Select("Component_='" + r["Component"].ToString() + "' AND DirProperty='" + dir + "'");
			if(result == null || result.Length <= 0)
			{
				project.Tables["RemoveFile"].Rows.Add(new object[]{CreateRemoveFileKey(project), r["Component"].ToString(), null, dir, 2});
			}

			int index = 0;
			// Linear search for the parent's index; every directory whose key equals the parent
			// key is followed.
			foreach(string d in dirs)
			{
				if(d.Equals(dirParents[j]))
				{
					AddRemove(project, r, dirs, dirParents, index);
				}
				index++;
			}
		}

		/// <summary>
		/// Gives folders other than TARGETDIR RemoveFile entries, so each folder and its ancestors
		/// are removed on uninstall. For each folder, the first component that installs into it or
		/// places a shortcut there owns the entries, and folders no component uses get none. Needs
		/// the Directory, RemoveFile and Component tables.
		/// </summary>
		public static void DealWithICE64(DataSet project)
		{
			if(project.Tables.Contains("Directory") && project.Tables.Contains("RemoveFile") && project.Tables.Contains("Component"))
			{
				StringCollection dirs = new StringCollection();
				StringCollection dirParents = new StringCollection();
				// dirs and dirParents are filled side by side, so index i in one matches index i
				// in the other.
				foreach(DataRow r in project.Tables["Directory"].Rows)
				{
					try
					{
						if(!r["Directory"].ToString().Equals("TARGETDIR"))
						{
							dirs.Add(r["Directory"].ToString());
							dirParents.Add(r["Directory_Parent"].ToString());
						}
					}
					catch(Exception){}
				}

				int index = 0;
				foreach(string dir in dirs)
				{
					foreach(DataRow r in project.Tables["Component"].Rows)
					{
						try
						{
							if(dir.Equals(r["Directory_"].ToString()) || ComponentHasShortcut(project, r, dir))
							{
								AddRemove(project, r, dirs, dirParents, index);
								// Only the first qualifying component is used for each folder.
								break;
							}
						}
						catch(Exception){}
					}
					index++;
				}
			}
		}
		#endregion

		#region ExtractAssemblyAttributes
		/// <summary>
		/// Refreshes the MsiAssemblyName rows of each .NET assembly component (MsiAssembly
		/// Attributes 0) from its key file. The standard name parts are deleted, then Name,
		/// Version, Culture and, for a non-null public key token, PublicKeyToken are written from
		/// the loaded assembly; other attribute rows are kept. A failure for one component, such as
		/// a missing source row or a file that isn't an assembly, moves on to the next with the
		/// deletions already made.
		/// </summary>
		public static void ExtractAssemblyAttributes(DataSet project)
		{
			if(project.Tables.Contains("MsiAssemblyName") && project.Tables.Contains("ASFileSrc"))
			{
				foreach(DataRow r in project.Tables["MsiAssembly"].Rows)
				{
					try
					{
						if(r["Attributes"].ToString().Equals("0"))
						{
							string cmp = r["Component_"].ToString();
							// The component's KeyPath is the File key of its key file, and
							// GetFilePath turns that key into the source path on disk.
							string keyFile = project.Tables["Component"].Select("Component='" + cmp + "'")[0]["KeyPath"].ToString();
							string path = GetFilePath(project, keyFile);

							DataRow[] names = project.Tables["MsiAssemblyName"].Select("Component_='" + cmp + "'");
							for(int i = 0; i < names.Length; i++)
							{
								string n = names[i]["Name"].ToString().ToLower();
								if(n.Equals("name") || n.Equals("version") || n.Equals("culture") || n.Equals("type") || n.Equals("publickeytoken") || n.Equals("fileversion") || n.Equals("processorarchitecture"))
								{
									names[i].Delete();
								}
							}
							// AcceptChanges removes the deleted rows for good before the new ones
							// are added, so later Selects don't see them.
							project.Tables["MsiAssemblyName"].AcceptChanges();

							// LoadFile loads the assembly into this process to read its name, and
							// it stays loaded for the life of the process.
							Assembly asm = Assembly.LoadFile(path);
							AssemblyName asmName = asm.GetName();
							project.Tables["MsiAssemblyName"].Rows.Add(new object[]{cmp, "Name", asmName.Name});
							project.Tables["MsiAssemblyName"].Rows.Add(new object[]{cmp, "Version", asmName.Version.ToString()});
							try
							{
								// When reading the culture fails, "neutral" is stored instead.
								// The invariant culture of a neutral assembly has an empty name.
								project.Tables["MsiAssemblyName"].Rows.Add(new object[]{cmp, "Culture", (asmName.CultureInfo.Name.Length > 0) ? asmName.CultureInfo.ToString() : "neutral"});
							}
							catch(Exception)
							{
								project.Tables["MsiAssemblyName"].Rows.Add(new object[]{cmp, "Culture", "neutral"});
							}

							string token = "";
							// Each token byte becomes two upper-case hex digits; e.g. 0x0A, 0xFF
							// gives 0AFF. A null token adds no row.
							byte[] tokenBytes = asmName.GetPublicKeyToken();
							if(tokenBytes != null)
							{
								foreach(byte b in tokenBytes)
								{
									token += b.ToString("X2");
								}
								project.Tables["MsiAssemblyName"].Rows.Add(new object[]{cmp, "PublicKeyToken", token});
							}
						}
					}
					catch(Exception){}
				}
			}
		}
		#endregion

		#region GetDotNetInfo
		/// <summary>
		/// Scans every source file that exists on disk and ends in exe or dll, and loads it as an
		/// assembly; native files fail to load and are skipped. dotNet becomes true if any file
		/// loads, and runtimeVersion is the highest runtime version seen, starting from 1.0.
		/// </summary>
		public static void GetDotNetInfo(DataSet project, out bool dotNet, out Version runtimeVersion)
		{
			dotNet = false;
			runtimeVersion = new Version(1, 0);
			if(project.Tables.Contains("ASFileSrc"))
			{
				foreach(DataRow r in project.Tables["ASFileSrc"].Rows)
				{
					string path = "";
					DataRow[] pathVar = project.Tables["ASPathVar"].Select("ASPathVar='" + r["ASPathVar_"].ToString() + "'");
					if(pathVar != null && pathVar.Length > 0)
					{
						path = pathVar[0]["Value"].ToString();
						path += r["Name"].ToString();

						if(File.Exists(path))
						{
							try
							{
								if(path.ToLower().EndsWith("exe") || path.ToLower().EndsWith("dll"))
								{
									Assembly asm = Assembly.LoadFile(path);
									// ImageRuntimeVersion has the form v2.0.50727; dropping the
									// leading v lets Version parse it as 2.0.50727.
									Version ver = new Version(asm.ImageRuntimeVersion.Substring(1, asm.ImageRuntimeVersion.Length - 1));
									if(ver > runtimeVersion)
									{
										runtimeVersion = ver;
									}
									dotNet = true;
								}
							}
							catch(Exception){}
						}
					}
				}
			}
		}
		#endregion

		#region RemoveUnreferencedStrings
		public static void RemoveUnreferencedStrings(DataSet project)
		{
			if(project.Tables.Contains("ASString"))
			{
				StringCollection stringsCollected = new StringCollection();

				foreach(DataTable t in project.Tables)
				{
					foreach(DataColumn c in t.Columns)
					{
						// Any Localized extended property counts here, whatever its value;
						// RenString and ResolveAllStrings also need the value to read true.
						if(c.ExtendedProperties.ContainsKey("Localized"))
						{
							foreach(DataRow r in t.Rows)
							{
								try
								{
									if(r[c].ToString().StartsWith("{{@"))
									{
										stringsCollected.Add(r[c].ToString());
									}
								}
								catch(Exception){}
							}
						}
					}
				}

				for(int i = 0; i < project.Tables["ASString"].Rows.Count; i++)
				{
					DataRow r = project.Tables["ASString"].Rows[i];
					int count = 0;
					string refStr = "{{@" + r["ASString"].ToString() + "}}";
					// The reference check compares whole cell text, so a reference embedded in
					// longer text doesn't count.
					if(stringsCollected.Contains(refStr)) count = 1;
					if(count <= 0)
					{
						// The language count is read again after each removal, so deleting stops
						// before a language loses its last string.
						if(project.Tables["ASString"].Select("Language='" + r["Language"].ToString() + "'").Length > 1)
						{
							if(!r["ASString"].ToString().StartsWith("IDS_BOOTSTRAP_") && !r["ASString"].ToString().Equals("IDS_EMPTY"))
							{
								project.Tables["ASString"].Rows.Remove(r);
								// Step back, because removing a row shifts the next one into index
								// i.
								i--;
							}
						}
					}
				}
			}
		}
		#endregion

		#region RenString
		public static bool RenString(string oldID, string newID, int LCID)
		{
			if(CurrentProject.Tables["ASString"].Select("ASString='" + newID + "' AND Language=" + LCID).Length > 0)
			{
				Msg.Notify((IWin32Window)MainForm.FormObject, Application.ProductName, "A string with this ID already exists for this language. The ID of the string must be unique.");
				return false;
			}

			foreach(DataRow r in CurrentProject.Tables["ASString"].Rows)
			{
				if(r["ASString"].ToString().Equals(oldID))
				{
					r["ASString"] = newID;
				}
			}

			foreach(DataTable t in CurrentProject.Tables)
			{
				foreach(DataRow r in t.Rows)
				{
					foreach(DataColumn c in t.Columns)
					{
						if(c.ExtendedProperties.ContainsKey("Localized") && c.ExtendedProperties["Localized"].ToString().ToLower().Equals("true"))
						{
							if(r[c] != null)
							{
								try
								{
									if(r[c].ToString().Equals("{{@" + oldID + "}}"))
									{
										r[c] = "{{@" + newID + "}}";
									}
								}
								catch(Exception) {}
							}
						}
					}
				}
			}
			return true;
		}
		#endregion
		
		#region GetLCIDs
		/// <summary>
		/// Distinct Language values of ASString as text, in order of first appearance. Each
		/// NewString variant adds one row per entry, so a project with no strings yet gets no rows
		/// from them.
		/// </summary>
		public static StringCollection GetLCIDs()
		{
			StringCollection ret = new StringCollection();
			foreach(DataRow r in CurrentProject.Tables["ASString"].Rows)
			{
				if(!ret.Contains(r["Language"].ToString()))
				{
					ret.Add(r["Language"].ToString());
				}
			}

			return ret;
		}
		#endregion

		#region NewStringID
		/// <summary>
		/// First IDS_STRINGn, counting from 1, that the default language doesn't use. A hit bumps n
		/// but the pass goes on, and the table is scanned again until a whole pass finds nothing;
		/// e.g. rows IDS_STRING2 then IDS_STRING1 give IDS_STRING2 after the first pass,
		/// IDS_STRING3 after the second, and a clean third pass returns IDS_STRING3.
		/// </summary>
		public static string NewStringID()
		{
			int count = 1;
			string newStr = "IDS_STRING" + count;
			bool found = true;
			while(found)
			{
				found = false;
				foreach(DataRow r in CurrentProject.Tables["ASString"].Select("Language=" + GetDefaultLCID()))
				{
					if(r["ASString"].ToString().Equals(newStr))
					{
						count++;
						newStr = "IDS_STRING" + count;
						found = true;
					}
				}
			}
			return newStr;
		}
		#endregion

		#region NewString / NewStringTbl
		/// <summary>
		/// Like NewString, but the ID names the table as IDS_&lt;TABLE&gt;n, e.g. IDS_DIALOG1 for
		/// table Dialog. Without an ASString table the text is returned as a literal, non-localized
		/// string.
		/// </summary>
		public static LocalizableString NewStringTbl(string table, string data)
		{
			if(CurrentProject.Tables.Contains("ASString"))
			{
				int count = 1;
				string newStr = "IDS_" + table.ToUpper() + count;
				bool found = true;
				while(found)
				{
					found = false;
					foreach(DataRow r in CurrentProject.Tables["ASString"].Select("Language=" + GetDefaultLCID()))
					{
						if(r["ASString"].ToString().Equals(newStr))
						{
							count++;
							newStr = "IDS_" + table.ToUpper() + count;
							found = true;
						}
					}
				}

				foreach(string s in GetLCIDs())
				{
					// Every known language gets the same initial text.
					CurrentProject.Tables["ASString"].Rows.Add(new object[]{newStr, s, data});
				}

				return new LocalizableString("{{@" + newStr + "}}");
			}
			else
				return new LocalizableString(data);
		}

		public static LocalizableString NewString(string data)
		{
			if(CurrentProject.Tables.Contains("ASString"))
			{
				string newStr = NewStringID();

				foreach(string s in GetLCIDs())
				{
					CurrentProject.Tables["ASString"].Rows.Add(new object[]{newStr, s, data});
				}

				return new LocalizableString("{{@" + newStr + "}}");
			}
			else
				return new LocalizableString(data);
		}

		/// <summary>
		/// Adds ID with the same text for every known language and does nothing without an ASString
		/// table; an ID that already exists gets further rows.
		/// </summary>
		public static void NewString(string ID, string data)
		{
			if(CurrentProject.Tables.Contains("ASString"))
			{
				foreach(string s in GetLCIDs())
				{
					CurrentProject.Tables["ASString"].Rows.Add(new object[]{ID, s, data});
				}
			}
		}
		#endregion

		#region SetString
		/// <summary>
		/// Updates the text of ID in language LCID; when that pair is missing, ID is added with
		/// data for every known language.
		/// </summary>
		public static void SetString(string ID, int LCID, string data)
		{
			//If the string exists... update it.
			if(CurrentProject.Tables["ASString"].Select("ASString='" + ID + "' AND Language=" + LCID).Length > 0)
			{
				CurrentProject.Tables["ASString"].Select("ASString='" + ID + "' AND Language=" + LCID)[0]["Value"] = data;
			}
			else
			{
				//Otherwise, create a new string.
				NewString(ID, data);
			}
		}
		#endregion

		#region GetString
		/// <summary>
		/// Text of ID in LCID, or null when ASString or the pair is missing.
		/// </summary>
		public static string GetString(string ID, int LCID)
		{
			string retstr = null;
			try
			{
				retstr = CurrentProject.Tables["ASString"].Select("ASString='" + ID + "' AND Language=" + LCID)[0]["Value"].ToString();
			}
			catch(Exception){}
			return retstr;
		}
		#endregion

		#region GetMSIField
		/// <summary>
		/// Reads a record string in two calls: the first, with size 0, reports the needed length
		/// without the terminating null, so one is added before a buffer of that size is filled by
		/// the second.
		/// </summary>
		public static string GetMsiFieldStr(IntPtr rec, int col)
		{
			int szLength = 0;
			StringBuilder sb = new StringBuilder();
			//
			// Get size of field.
			szLength = 0;
			API.MsiRecordGetString(rec, col, sb, ref szLength);
			szLength++;
			//
			// Get string.
			sb = new StringBuilder(szLength);
			API.MsiRecordGetString(rec, col, sb, ref szLength);
			return sb.ToString();
		}
		#endregion

		#region GetMSIField
		/// <summary>
		/// Value of colName in array[row], or null for a null or empty array, an index outside it
		/// or an unknown column; a stored DBNull comes back as is.
		/// </summary>
		public static object GetMSIField(DataRow[] array, int row, string colName)
		{
			if(array == null || array.Length <= 0 || row < 0 || row >= array.Length) return null;
			try
			{
				return array[row][colName];
			}
			catch(Exception){}
			return null;
		}
		#endregion

		#region GetMSIData
		/// <summary>
		/// Rows matching the filter, or null, never an empty array, when the table is missing or
		/// nothing matches.
		/// </summary>
		public static DataRow[] GetMSIData(DataSet ds, string table, string sql)
		{
			if(ds.Tables.Contains(table))
			{
				DataRow[] matches = ds.Tables[table].Select(sql);
				if(matches.Length > 0)
				{
					return matches;
				}
			}
			return null;
		}
		#endregion

		#region SetMSIField
		/// <summary>
		/// Upsert keyed on keyCol = keyValue. The first match gets field replaced through a copied
		/// ItemArray, and only that match is changed; otherwise a row {keyValue, value} is added,
		/// which assumes the key is the first column and the value the second.
		/// </summary>
		public static void SetMSIField(DataSet ds, string table, string field, string keyCol, string keyValue, object value)
		{
			DataRow[] matches = GetMSIData(ds, table, keyCol + "='" + keyValue + "'");
			if(matches != null && matches.Length > 0)
			{
				int col = matches[0].Table.Columns.IndexOf(field);
				object[] items = new object[matches[0].ItemArray.Length];
				matches[0].ItemArray.CopyTo(items, 0);
				items[col] = value;
				matches[0].ItemArray = items;
			}
			else
			{
				ds.Tables[table].Rows.Add(new object[]{keyValue, value});
			}
		}
		#endregion

		#region MapMSIField
		/// <summary>
		/// field of the first row whose keyCol equals keyValue, or null; IsAdminImage uses it to
		/// pull a stream's bytes out of _Streams.
		/// </summary>
		public static object MapMSIField(DataSet ds, string table, string field, string keyCol, string keyValue)
		{
			return GetMSIField(GetMSIData(ds, table, keyCol + "='" + keyValue + "'"), 0, field);
		}
		#endregion

		#region ResolveAllStrings
		public static void ResolveAllStrings(DataSet project, int LCID)
		{
			if(project.Tables.Contains("ASString"))
			{
				foreach(DataRow strRow in project.Tables["ASString"].Select("Language=" + LCID))
				{
					foreach(DataTable t in project.Tables)
					{
						foreach(DataRow r in t.Rows)
						{
							foreach(DataColumn c in t.Columns)
							{
								if(c.ExtendedProperties.ContainsKey("Localized") && c.ExtendedProperties["Localized"].ToString().ToLower().Equals("true"))
								{
									if(r[c] != null)
									{
										try
										{
											if(r[c].ToString().Equals("{{@" + strRow["ASString"].ToString() + "}}"))
											{
												// If the column rejects the text, null, then DBNull,
												// then a fixed message are tried in turn, so a
												// rejected value still replaces the reference where
												// the column allows it.
												try
												{
													r[c] = strRow["Value"].ToString();
												}
												catch(Exception)
												{
													try
													{
														r[c] = null;
													}
													catch(Exception)
													{
														try
														{
															r[c] = DBNull.Value;
														}
														catch(Exception)
														{
															r[c] = @"(Could not set to null)";
														}
													}
												}
											}
										}
										catch(Exception) {}
									}
								}
							}
						}
					}
				}
			}
		}
		#endregion

		#region ResolveAllBinaries
		/// <summary>
		/// Swaps placeholder cells back for file data. Every byte[] cell shorter than 100 bytes is
		/// read one character per byte, and if it equals BinarySignature plus an ASDataSrc ID, it
		/// is replaced by that file's bytes. A missing file leaves the placeholder, and paths come
		/// from GetBinaryPath, which reads CurrentProject.
		/// </summary>
		public static void ResolveAllBinaries(DataSet project)
		{
			if(project.Tables.Contains("ASDataSrc"))
			{
				DataRow[] result = project.Tables["ASDataSrc"].Select();
				foreach(DataRow binRow in result)
				{
					foreach(DataTable t in project.Tables)
					{
						foreach(DataRow r in t.Rows)
						{
							foreach(DataColumn c in t.Columns)
							{
								if(c.DataType.Equals(typeof(Byte[])))
								{
									if(r[c] != null)
									{
										try
										{
											// Placeholders are short, so real binary data of 100
											// bytes or more is never turned into text.
											if(((Byte[])r[c]).Length < 100)
											{
												string refStr = "";
												foreach(byte b in (Byte[])r[c])
												{
													refStr += (char)b;
												}
												if(refStr.Equals(Utility.BinarySignature + binRow["ASDataSrc"].ToString()))
												{
													string tmpFile = GetBinaryPath(binRow["ASDataSrc"].ToString());
													if(File.Exists(tmpFile))
													{
														FileStream fsin = new FileStream(tmpFile, FileMode.Open, FileAccess.Read, FileShare.Read);
														Byte[] fileData = new Byte[(int)fsin.Length];
														fsin.Read(fileData, 0, (int)fsin.Length);
														fsin.Close();
														r[c] = fileData;
													}
												}
											}
										}
										catch(Exception) {}
									}
								}
							}
						}
					}
				}
			}
		}
		#endregion

		#region RemoveUnreferencedBinaries
		/// <summary>
		/// Deletes ASDataSrc rows whose ID no byte[] cell of the BinaryTables carries, as decoded
		/// by BinaryData, then commits the deletions and drops path variables left unused.
		/// </summary>
		public static void RemoveUnreferencedBinaries(DataSet project)
		{
			if(project.Tables.Contains("ASDataSrc"))
			{
				DataRow[] result = project.Tables["ASDataSrc"].Select();
				foreach(DataRow binRow in result)
				{
					int matches = 0;
					foreach(string binTable in BinaryTables)
					{
						if(project.Tables.Contains(binTable))
						{
							foreach(DataColumn c in project.Tables[binTable].Columns)
							{
								foreach(DataRow rw in project.Tables[binTable].Rows)
								{
									try
									{
										if(c.DataType.Equals(typeof(Byte[])))
										{
											if(rw[c] != null && rw[c].GetType().Equals(typeof(Byte[])))
											{
												Byte[] b = (byte[])rw[c];
												BinaryData d = new BinaryData(b);
												if(d.ID != null && d.ID.Equals(binRow["ASDataSrc"].ToString()))
												{
													matches++;
												}
											}
										}
									}
									catch(Exception) {}
								}
							}
						}
					}

					if(matches <= 0)
					{
						// Delete only marks the row; the AcceptChanges after the loop removes it.
						binRow.Delete();
					}
				}

				project.Tables["ASDataSrc"].AcceptChanges();

				AutoDeletePathVars(project);
			}
		}
		#endregion

		#region SetDefaultLCID
		/// <summary>
		/// Needs an existing DefaultLanguage row in ASConfig; otherwise the [0] lookup throws.
		/// </summary>
		public static void SetDefaultLCID(int LCID)
		{
			CurrentProject.Tables["ASConfig"].Select("Name='DefaultLanguage'")[0]["Value"] = LCID;
		}
		#endregion

		#region GetDefaultLCID
		/// <summary>
		/// DefaultLanguage from ASConfig, or 0 when it is missing or not a number. NewStringID and
		/// NewStringTbl filter on this value, so with 0 they only see rows stored under Language 0.
		/// </summary>
		public static int GetDefaultLCID()
		{
			int ret = 0;
			try
			{
				ret = int.Parse(CurrentProject.Tables["ASConfig"].Select("Name='DefaultLanguage'")[0]["Value"].ToString());
			}
			catch(Exception){}
			return ret;
		}
		#endregion

		#region SetBinary
		/// <summary>
		/// Points an existing ASDataSrc ID at filePath, with the folder stored through
		/// AutoCreatePathVar and the name separately, or registers the ID if it is new. The old
		/// path variable stays until RemoveUnreferencedBinaries prunes unused ones through
		/// AutoDeletePathVars.
		/// </summary>
		public static void SetBinary(string ID, string filePath)
		{
			if(CurrentProject.Tables["ASDataSrc"].Select("ASDataSrc='" + ID + "'").Length > 0)
			{
				string PathVar = AutoCreatePathVar(filePath);
				string srcFile = System.IO.Path.GetFileName(filePath);
				CurrentProject.Tables["ASDataSrc"].Select("ASDataSrc='" + ID + "'")[0]["ASPathVar_"] = PathVar;
				CurrentProject.Tables["ASDataSrc"].Select("ASDataSrc='" + ID + "'")[0]["Name"] = srcFile;
			}
			else
			{
				NewBinary(ID, filePath);
			}
		}
		#endregion
		
		#region NewBinary
		/// <summary>
		/// Returns the first free "BinaryN", passing over ASDataSrc until no row matches.
		/// </summary>
		public static string NewBinaryID()
		{
			int count = 1;
			string newStr = "Binary" + count;
			bool found = true;
			while(found)
			{
				found = false;
				foreach(DataRow r in CurrentProject.Tables["ASDataSrc"].Select())
				{
					if(r["ASDataSrc"].ToString().Equals(newStr))
					{
						count++;
						newStr = "Binary" + count;
						found = true;
					}
				}
			}
			return newStr;
		}
		/// <summary>
		/// With an ASDataSrc table the file is only registered under the next BinaryN ID, and the
		/// returned data holds placeholder bytes that ResolveAllBinaries later replaces with the
		/// file. Without that table, the file's bytes are read in at once.
		/// </summary>
		public static BinaryData NewBinary(string filePath)
		{
			if(CurrentProject.Tables.Contains("ASDataSrc"))
			{
				string newStr = NewBinaryID();

				string PathVar = AutoCreatePathVar(filePath);
				string fileName = System.IO.Path.GetFileName(filePath);
				
				CurrentProject.Tables["ASDataSrc"].Rows.Add(new object[]{newStr, PathVar, fileName});

				string sig = BinarySignature + newStr;
				byte[] sigBytes = new byte[sig.Length];
				int i = 0;
				foreach(char c in sig)
				{
					// Each char becomes one byte; the signature and the generated IDs are ASCII,
					// and ResolveAllBinaries reads the bytes back the same way, so the comparison
					// matches.
					sigBytes[i] = (byte)c;
					i++;
				}
				return new BinaryData(sigBytes);
			}
			else
			{
				FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
				byte[] buf = new byte[(int)fs.Length];
				fs.Read(buf, 0, buf.Length);
				fs.Close();
				return new BinaryData(buf);
			}
		}

		/// <summary>
		/// Registers a caller-chosen ID without returning placeholder bytes, and does nothing
		/// without ASDataSrc.
		/// </summary>
		public static void NewBinary(string ID, string filePath)
		{
			if(CurrentProject.Tables.Contains("ASDataSrc"))
			{
				string PathVar = AutoCreatePathVar(filePath);
				string fileName = System.IO.Path.GetFileName(filePath);
				
				CurrentProject.Tables["ASDataSrc"].Rows.Add(new object[]{ID, PathVar, fileName});
			}
		}
		#endregion

		#region GetBinaryPath
		/// <summary>
		/// Full path of a registered binary: its path variable's Value plus the stored name, or an
		/// empty string when the variable no longer exists. An unknown ID throws from the [0]
		/// lookups.
		/// </summary>
		public static string GetBinaryPath(string ID)
		{
			string pathVar = CurrentProject.Tables["ASDataSrc"].Select("ASDataSrc='" + ID + "'")[0]["ASPathVar_"].ToString();
			string srcFile = CurrentProject.Tables["ASDataSrc"].Select("ASDataSrc='" + ID + "'")[0]["Name"].ToString();
			string retStr = "";
			DataRow[] pathResult = CurrentProject.Tables["ASPathVar"].Select("ASPathVar='" + pathVar + "'");
			if(pathResult != null && pathResult.Length > 0)
			{
				retStr = pathResult[0]["Value"].ToString();
				retStr += srcFile;
			}
			return retStr;
		}
		#endregion

		#region GetFieldFromBinary
		/// <summary>
		/// Bytes to store in a binary column: a placeholder for data backed by an ASDataSrc ID, and
		/// the raw data otherwise.
		/// </summary>
		public static byte[] GetFieldFromBinary(BinaryData data)
		{
			if(data.ID != null)
			{
				string refStr = BinarySignature + data.ID;
				byte[] ret = new byte[refStr.Length];
				int i = 0;
				foreach(char c in refStr)
				{
					ret[i] = (byte)c;
					i++;
				}
				return ret;
			}
			else
				return data.Data;
		}
		#endregion

		#region GetFieldFromString
		public static object GetFieldFromString(LocalizableString str)
		{
			if(str.ID != null)
			{
				return "{{@" + str.ID + "}}";
			}
			else
				return str.Text;
		}
		#endregion

		#region Key Tables/Columns
		/// <summary>
		/// These list properties build a new collection on every read, so callers may change what
		/// they get, and every read inside a loop allocates a fresh list.
		/// </summary>
		public static StringCollection UserFolders
		{
			get
			{
				StringCollection coll = new StringCollection();
				coll.AddRange(new string[]{
											   "DesktopFolder",
											  "ProgramMenuFolder",
											  "SendToFolder",
											  "StartMenuFolder",
											  "StartupFolder"
										  });
				return coll;
			}
		}

		/// <summary>
		/// Standard folder property names; GetSpecialDirName gives each one a display name, and
		/// SpecialProperties includes all of them.
		/// </summary>
		public static StringCollection SpecialFolders
		{
			get
			{
				StringCollection coll = new StringCollection();
				coll.AddRange(new string[]{
											   "AdminToolsFolder",
											  "AppDataFolder",
											  "CommonAppDataFolder",
											  "CommonFiles64Folder",
											  "CommonFilesFolder",
											  "DesktopFolder",
											  "FavoritesFolder",
											  "FontsFolder",
											  "LocalAppDataFolder",
											  "MyPicturesFolder",
											  "PersonalFolder",
											  "ProgramFiles64Folder",
											  "ProgramFilesFolder",
											  "ProgramMenuFolder",
											  "SendToFolder",
											  "StartMenuFolder",
											  "StartupFolder",
											  "System16Folder",
											  "System64Folder",
											  "SystemFolder",
											  "TempFolder",
											  "TemplateFolder",
											  "WindowsFolder",
											  "WindowsVolume"
										  });
				return coll;
			}
		}

		/// <summary>
		/// Folders under the user profile; IsProfileFolder treats these and everything below them
		/// as profile folders, which CreateEmptyFolders skips.
		/// </summary>
		public static StringCollection ProfileFolders
		{
			get
			{
				StringCollection coll = new StringCollection();
				coll.AddRange(new string[]{
											   "AdminToolsFolder",
											  "AppDataFolder",
											  "DesktopFolder",
											  "FavoritesFolder",
											  "LocalAppDataFolder",
											  "MyPicturesFolder",
											  "PersonalFolder",
											  "ProgramMenuFolder",
											  "SendToFolder",
											  "StartMenuFolder",
											  "StartupFolder",
											  "TempFolder",
											  "TemplateFolder"
										  });
				return coll;
			}
		}

		public static StringCollection StandardAttributes
		{
			get
			{
				StringCollection coll = new StringCollection();
				coll.AddRange(new string[]{
											   "BiDi",
											  "Enabled",
											  "Indirect",
											  "Integer",
											  "LeftScroll",
											  "RightAligned",
											  "RTLRO",
											  "Sunken",
											  "Visible",
											  "FormatSize",
											  "NoPrefix",
											  "NoWrap",
											  "Password",
											  "Transparent",
											  "UsersLanguage",
											  "Progress95",
											  "CDROMVolume",
											  "FixedVolume",
											  "FloppyVolume",
											  "RAMDiskVolume",
											  "RemoteVolume",
											  "RemovableVolume",
											  "ComboList",
											  "Sorted",
											  "MultiLine",
											  "Bitmap",
											  "FixedSize",
											  "Icon",
											  "IconSize16",
											  "IconSize32",
											  "IconSize48",
											  "PushLike",
											  "HasBorder",
											  "ControlShowRollbackCost",
											  "BillboardName",
											  "IndirectPropertyName",
											  "Position",
											  "Progress",
											  "PropertyName",
											  "PropertyValue",
											  "Text",
											  "TimeRemaining"
										  });
				return coll;
			}
		}

		public static StringCollection StandardEvents
		{
			get
			{
				StringCollection coll = new StringCollection();
				coll.AddRange(new string[]{
											   "ActionData",
											  "ActionText",
											  "AddLocal",
											  "AddSource",
											  "CheckExistingTargetPath",
											  "CheckTargetPath",
											  "DirectoryListNew",
											  "DirectoryListOpen",
											  "DirectoryListUp",
											  "DoAction",
											  "EnableRollback",
											  "EndDialog",
											  "IgnoreChange",
											  "NewDialog",
											  "Reinstall",
											  "ReinstallMode",
											  "Remove",
											  "Reset",
											  "ScriptInProgress",
											  "SelectionAction",
											  "SelectionBrowse",
											  "SelectionDescription",
											  "SelectionNoItems",
											  "SelectionPath",
											  "SelectionPathOn",
											  "SelectionSize",
											  "SetInstallLevel",
											  "SetProgress",
											  "SetProperty",
											  "SetTargetPath",
											  "SpawnDialog",
											  "SpawnWaitDialog",
											  "TimeRemaining",
											  "ValidateProductID"
										  });
				return coll;
			}
		}

		/// <summary>
		/// Names that GetActionImageIndex and ValidateSequences treat as built-in actions;
		/// ValidateSequences reads this list once per AdvtExecuteSequence row, so it is rebuilt
		/// each time.
		/// </summary>
		public static StringCollection StandardActions
		{
			get
			{
				StringCollection coll = new StringCollection();
				coll.AddRange(new string[]{
											   "ADMIN",
											  "ADVERTISE",
											  "AllocateRegistrySpace",
											  "AppSearch",
											  "BindImage",
											  "CCPSearch",
											  "CostFinalize",
											  "CostInitialize",
											  "CreateFolders",
											  "CreateShortcuts",
											  "DeleteServices",
											  "DisableRollback",
											  "DuplicateFiles",
											  "ExecuteAction",
											  "FileCost",
											  "FindRelatedProducts",
											  "ForceReboot",
											  "INSTALL",
											  "InstallAdminPackage",
											  "InstallExecute",
											  "InstallFiles",
											  "InstallFinalize",
											  "InstallInitialize",
											  "InstallSFPCatalogFile",
											  "InstallValidate",
											  "IsolateComponents",
											  "LaunchConditions",
											  "MigrateFeatureStates",
											  "MoveFiles",
											  "MsiPublishAssemblies",
											  "MsiUnpublishAssemblies",
											  "InstallODBC",
											  "InstallServices",
											  "PatchFiles",
											  "ProcessComponents",
											  "PublishComponents",
											  "PublishFeatures",
											  "PublishProduct",
											  "RegisterClassInfo",
											  "RegisterComPlus",
											  "RegisterExtensionInfo",
											  "RegisterFonts",
											  "RegisterMIMEInfo",
											  "RegisterProduct",
											  "RegisterProgIdInfo",
											  "RegisterTypeLibraries",
											  "RegisterUser",
											  "RemoveDuplicateFiles",
											  "RemoveEnvironmentStrings",
											  "RemoveExistingProducts",
											  "RemoveFiles",
											  "RemoveFolders",
											  "RemoveIniValues",
											  "RemoveODBC",
											  "RemoveRegistryValues",
											  "RemoveShortcuts",
											  "ResolveSource",
											  "RMCCPSearch",
											  "ScheduleReboot",
											  "SelfRegModules",
											  "SelfUnregModules",
											  "SEQUENCE",
											  "SetODBCFolders",
											  "StartServices",
											  "StopServices",
											  "UnpublishComponents",
											  "UnpublishFeatures",
											  "UnregisterClassInfo",
											  "UnregisterComPlus",
											  "UnregisterExtensionInfo",
											  "UnregisterFonts",
											  "UnregisterMIMEInfo",
											  "UnregisterProgIdInfo",
											  "UnregisterTypeLibraries",
											  "ValidateProductID",
											  "WriteEnvironmentStrings",
											  "WriteIniValues",
											  "WriteRegistryValues"
										  });
				
				return coll;
			}
		}

		public static StringCollection ControlTypes
		{
			get
			{
				StringCollection coll = new StringCollection();
				coll.AddRange(new string[]{
											   "Billboard",
											  "Bitmap",
											  "CheckBox",
											  "ComboBox",
											  "DirectoryCombo",
											  "DirectoryList",
											  "Edit",
											  "GroupBox",
											  "Icon",
											  "Line",
											  "ListBox",
											  "ListView",
											  "MaskedEdit",
											  "PathEdit",
											  "ProgressBar",
											  "PushButton",
											  "RadioButtonGroup",
											  "ScrollableText",
											  "SelectionTree",
											  "Text",
											  "VolumeCostList",
											  "VolumeSelectCombo"
										  });
				return coll;
			}
		}

		public static StringCollection SpecialProperties
		{
			get
			{
				StringCollection coll = new StringCollection();
				coll.AddRange(new string[]{
											   "OriginalDatabase",
											  "SourceDir",
											  "TARGETDIR",
											  "ACTION",
											  "ALLUSERS",
											  "ARPAUTHORIZEDCDFPREFIX",
											  "ARPCOMMENTS",
											  "ARPCONTACT",
											  "ARPINSTALLLOCATION",
											  "ARPNOMODIFY",
											  "ARPNOREMOVE",
											  "ARPNOREPAIR",
											  "ARPPRODUCTICON",
											  "ARPREADME",
											  "ARPSIZE",
											  "ARPSYSTEMCOMPONENT",
											  "ARPURLINFOABOUT",
											  "ARPURLUPDATEINFO",
											  "AVAILABLEFREEREG",
											  "CCP_DRIVE",
											  "DefaultUIFont",
											  "DISABLEADVTSHORTCUTS",
											  "DISABLEMEDIA",
											  "DISABLEROLLBACK",
											  "EXECUTEACTION",
											  "EXECUTEMODE",
											  "FASTOEM",
											  "INSTALLLEVEL",
											  "LIMITUI",
											  "LOGACTION",
											  "MEDIAPACKAGEPATH",
											  "MSINODISABLEMEDIA",
											  "PRIMARYFOLDER",
											  "Privileged",
											  "PROMPTROLLBACKCOST",
											  "REBOOT",
											  "REBOOTPROMPT",
											  "ROOTDRIVE",
											  "SEQUENCE",
											  "SHORTFILENAMES",
											  "TRANSFORMS",
											  "TRANSFORMSATSOURCE",
											  "TRANSFORMSSECURE",
											  "Date",
											  "Time",
											  "ADDDEFAULT",
											  "ADDLOCAL",
											  "ADDSOURCE",
											  "ADVERTISE",
											  "COMPADDLOCAL",
											  "COMPADDSOURCE",
											  "FILEADDDEFAULT",
											  "FILEADDLOCAL",
											  "FILEADDSOURCE",
											  "PATCH",
											  "REINSTALL",
											  "REINSTALLMODE",
											  "REMOVE",
											  "Alpha",
											  "BorderSide",
											  "BorderTop",
											  "CaptionHeight",
											  "ColorBits",
											  "Intel",
											  "Intel64",
											  "PhysicalMemory",
											  "ScreenX",
											  "ScreenY",
											  "TextHeight",
											  "VirtualMemory",
											  "AFTERREBOOT",
											  "CostingComplete",
											  "Installed",
											  "MSICHECKCRCS",
											  "NOCOMPANYNAME",
											  "NOUSERNAME",
											  "OutOfDiskSpace",
											  "OutOfNoRbDiskSpace",
											  "Preselected",
											  "PrimaryVolumePath",
											  "PrimaryVolumeSpaceAvailable",
											  "PrimaryVolumeSpaceRemaining",
											  "PrimaryVolumeSpaceRequired",
											  "ProductLanguage",
											  "ReplacedInUseFiles",
											  "RESUME",
											  "RollbackDisabled",
											  "UILevel",
											  "UpdateStarted",
											  "UPGRADINGPRODUCTCODE",
											  "VersionMsi",
											  "AdminUser",
											  "ComputerName",
											  "MsiNTProductType",
											  "MsiNTSuiteBackOffice",
											  "MsiNTSuiteDataCenter",
											  "MsiNTSuiteEnterprise",
											  "MsiNTSuiteSmallBusiness",
											  "MsiNTSuiteSmallBusinessRestricted",
											  "MsiNTSuiteWebServer",
											  "MsiNTSuitePersonal",
											  "MsiNetAssemblySupport",
											  "MsiWin32AssemblySupport",
											  "OLEAdvtSupport",
											  "RedirectedDLLSupport",
											  "RemoteAdminTS",
											  "ServicePackLevel",
											  "ServicePackLevelMinor",
											  "SharedWindows",
											  "ShellAdvtSupport",
											  "SystemLanguageID",
											  "TerminalServer",
											  "TTCSupport",
											  "Version9X",
											  "VersionDatabase",
											  "VersionNT",
											  "VersionNT64",
											  "WindowsBuild",
											  "ARPHELPLINK",
											  "ARPHELPTELEPHONE",
											  "DiskPrompt","IsAdminPackage",
											  "LeftUnit",
											  "Manufacturer",
											  "MediaSourceDir",
											  "MSIINSTANCEGUID",
											  "MSINEWINSTANCE",
											  "PIDTemplate",
											  "ProductCode",
											  "ProductName",
											  "ProductState",
											  "ProductVersion",
											  "UpgradeCode",
											  "AdminProperties",
											  "COMPANYNAME",
											  "LogonUser",
											  "MsiHiddenProperties",
											  "PIDKEY",
											  "ProductID",
											  "UserLanguageID",
											  "USERNAME",
											  "UserSID"
										  });
				// SpecialFolders is read twice here, building two lists, one for the size and one
				// to copy from; both hold the same names.
				string[] folders = new string[SpecialFolders.Count];
				SpecialFolders.CopyTo(folders, 0);
				coll.AddRange(folders);
				return coll;
			}
		}
		#endregion

		#region Icon Control Methods
		/// <summary>
		/// Removes icons whose key starts with ICO_ when no table listed in _Validation with
		/// KeyTable Icon points to them; icons with other keys are kept whatever their use.
		/// </summary>
		public static void RemoveUnreferencedIcons()
		{
			if(CurrentProject.Tables.Contains("Icon"))
			{
				for(int i = 0; i < CurrentProject.Tables["Icon"].Rows.Count; i++)
				{
					DataRow r = CurrentProject.Tables["Icon"].Rows[i];
					if(r[0].ToString().StartsWith("ICO_"))
					{
						if(!IsIcoRefd(CurrentProject, "Icon", r[0].ToString()))
						{
							CurrentProject.Tables["Icon"].Rows.Remove(r);
							// Step back, because removing a row shifts the next one into index i.
							i--;
						}
					}
				}
			}
		}

		/// <summary>
		/// True when some table other than keyTable has a row whose referencing column, as listed
		/// in _Validation, equals keyValue. The KeyTable match is exact, and tables absent from the
		/// project are skipped.
		/// </summary>
		public static bool IsIcoRefd(DataSet project, string keyTable, string keyValue)
		{
			DataRow[] result = project.Tables["_Validation"].Select("KeyTable='" + keyTable + "'");
			foreach(DataRow r in result)
			{
				string table = r["Table"].ToString();
				string col = r["Column"].ToString();
				if(project.Tables.Contains(table) && !table.Equals(keyTable))
				{
					DataRow[] check = project.Tables[table].Select(col + "='" + keyValue + "'");
					if(check != null && check.Length > 0)
					{
						return true;
					}
				}
			}
			return false;
		}
		#endregion

		#region Update Related
		/// <summary>
		/// Re-reads size, version and language from each source file on disk into its File rows.
		/// Version and Language change only when the file has a non-zero version resource. The
		/// language is found by matching the resource's language name against every culture's
		/// English name, and is 0 when none matches.
		/// </summary>
		public static void RefreshFiles(DataSet project)
		{
			if(project.Tables.Contains("ASFileSrc"))
			{
				// The full culture list is fetched once, outside the file loop.
				CultureInfo[] infos = CultureInfo.GetCultures(CultureTypes.AllCultures);

				foreach(DataRow r in project.Tables["ASFileSrc"].Rows)
				{
					string path = "";
					DataRow[] pathVar = project.Tables["ASPathVar"].Select("ASPathVar='" + r["ASPathVar_"].ToString() + "'");
					if(pathVar != null && pathVar.Length > 0)
					{
						path = pathVar[0]["Value"].ToString();
						path += r["Name"].ToString();

						if(File.Exists(path))
						{
							DataRow[] matches = project.Tables["File"].Select("File='" + r["File_"].ToString() + "'");
							foreach(DataRow m in matches)
							{
								FileStream f = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
								try
								{
									m["FileSize"] = (int)f.Length;
									f.Close();
								}
								catch(Exception){}

								try
								{
									// A stored Version that doesn't parse as a version, such as a
									// companion file's key, throws here and skips the version and
									// language update for that row.
									if(m["Version"] != null && m["Version"].ToString().Length > 0)
										new Version(m["Version"].ToString());
									bool versionChanged = false;
									FileVersionInfo info = FileVersionInfo.GetVersionInfo(path);
									if(info.FileMajorPart + info.FileMinorPart + info.FileBuildPart + info.FilePrivatePart > 0)
									{
										string newVer = info.FileMajorPart + "." + info.FileMinorPart + "." + info.FileBuildPart + "." + info.FilePrivatePart;
										m["Version"] = newVer;
										versionChanged = true;
									}

									bool foundLCID = false;

									try
									{
										if(versionChanged)
										{
											// There is no break, so the last culture whose English
											// name matches wins.
											foreach(CultureInfo i in infos)
											{
												if(i.EnglishName.Equals(info.Language))
												{
													m["Language"] = i.LCID.ToString();
													foundLCID = true;
												}
											}
										}
									}
									catch(Exception){}

									if(!foundLCID && versionChanged) m["Language"] = "0";
								}
								catch(Exception){}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Evaluates input as formatted text against the current project, so [Property] and similar
		/// references take their package values. The project is written to ASPreview.xml in the
		/// temp folder, converted to ASPreview.msi, opened as a package, and the text is resolved
		/// with MsiFormatRecord; both temporary files are deleted, and concurrent calls would use
		/// the same file names.
		/// </summary>
		public static string FormatMSI(string input)
		{
			IntPtr pDB = IntPtr.Zero;
			IntPtr pkg = IntPtr.Zero;

			string tmpFile = Path.GetTempPath() + "ASPreview.xml";
			string msi = Path.GetTempPath() + "ASPreview.msi";
			CurrentProject.WriteXml(tmpFile, XmlWriteMode.WriteSchema);
			Converter.XMLToMSI(tmpFile, msi);
			File.Delete(tmpFile);
			API.MsiOpenDatabase(msi, API.MSIDBOPEN_TRANSACT, ref pDB);
			// A database handle is opened as a package by passing # followed by the handle number.
			API.MsiOpenPackage("#" + pDB.ToInt32(), ref pkg);

			IntPtr rec = API.MsiCreateRecord(1);
			API.MsiRecordSetString(rec, 0, input);
						
			int sz = 0;
			// The first call, with an empty buffer, returns the needed length; one is added for
			// the terminating null before the buffer for the second call is made.
			API.MsiFormatRecord(pkg, rec, "", ref sz);
			sz++;

			string val = new string(' ', sz);
			API.MsiFormatRecord(pkg, rec, val, ref sz);

			// Record, package and database handles are all closed before the .msi file is deleted.
			API.MsiCloseHandle(rec);
			API.MsiCloseHandle(pkg);
			API.MsiCloseHandle(pDB);

			File.Delete(msi);

			return val;
		}
		#endregion

		#region Summary Information
		/// <summary>
		/// String property from an open summary information handle; values longer than the
		/// 255-character buffer are not read in full.
		/// </summary>
		public static string SummaryInfoGetStrProperty(IntPtr summaryInfo, PropertyIDs pid)
		{
			System.Runtime.InteropServices.ComTypes.FILETIME ft = new System.Runtime.InteropServices.ComTypes.FILETIME();
			int dataType = 0;
			int intValue = 0;
			StringBuilder sb = new StringBuilder(255);
			int size = 255;
			API.MsiSummaryInfoGetProperty(summaryInfo, (int)pid, ref dataType, ref intValue, ref ft, sb, ref size);
			return sb.ToString();
		}

		/// <summary>
		/// Integer-typed summary property; the string buffer is only there to fill the call's
		/// parameters.
		/// </summary>
		public static int SummaryInfoGetIntProperty(IntPtr summaryInfo, PropertyIDs pid)
		{
			System.Runtime.InteropServices.ComTypes.FILETIME ft = new System.Runtime.InteropServices.ComTypes.FILETIME();
			int dataType = 0;
			int intValue = 0;
			StringBuilder sb = new StringBuilder(255);
			int size = 255;
			API.MsiSummaryInfoGetProperty(summaryInfo, (int)pid, ref dataType, ref intValue, ref ft, sb, ref size);
			return intValue;
		}

		/// <summary>
		/// Rounds a string length with its terminating null up to a multiple of 4: 0 gives 4, 5
		/// gives 8, 8 gives 12. The two writing passes rely on this same size.
		/// </summary>
		private static int GetStringLength(object s)
		{
			string str = (string)s;
			int len = str.Length + 1;
			while(len % 4 != 0) len++;
			if(len == 0) len = 4;
			return len;
		}

		/// <summary>
		/// Rewrites a summary information property-set stream with property id set to value,
		/// keeping every other property. All properties are parsed into memory, the one with id
		/// replaced, and the stream laid out again: offsets recomputed, strings padded to four
		/// bytes, and the section length updated. Only types 30 (ANSI string), 2 and 3 (16- and
		/// 32-bit integers) and 64 (FILETIME) carry values. Errors are reported to MainForm and
		/// rethrown.
		/// </summary>
		public static void SetSummaryProperty(Stream stream, PropertyIDs id, object value)
		{
			try
			{
				SummaryInformationStream info = new SummaryInformationStream();
				// ASCII encoding makes ReadChar consume one byte per character, matching the
				// single-byte strings in the stream.
				BinaryReader reader = new BinaryReader(stream, Encoding.ASCII);
				// The header fields up to Offset fill the first 48 bytes; the section starts at
				// byte 48 with its Length and PropertyCount, followed by one (id, offset) pair per
				// property.
				info.Signature = reader.ReadInt32();
				info.OSVersion = reader.ReadInt16();
				info.OSType = reader.ReadInt16();
				info.ReservedLo = reader.ReadInt64();
				info.ReservedHi = reader.ReadInt64();
				info.Reserved2 = reader.ReadInt32();
				info.ClassID = new Guid(reader.ReadBytes(16));
				info.Offset = reader.ReadInt32();
				info.Length = reader.ReadInt32();
				info.PropertyCount = reader.ReadInt32();
				info.Properties = new PropertyRef[info.PropertyCount];
				Property[] props = new Property[info.PropertyCount];
				int offset = 0;

				for(int i = 0; i < info.Properties.Length; i++)
				{
					info.Properties[i] = new PropertyRef();
					PropertyRef pr = info.Properties[i];
					pr.PropertyID = reader.ReadInt32();
					pr.Offset = reader.ReadInt32();
				}

				for(int i = 0; i < info.Properties.Length; i++)
				{
					PropertyRef pr = info.Properties[i];
					offset = pr.Offset;
					// Property offsets count from the section start, so 48 is added to reach the
					// absolute position.
					reader.BaseStream.Seek(offset + 48, SeekOrigin.Begin);
					Property p = new Property();
					p.ID = pr.PropertyID;
					p.Type = reader.ReadInt32();
					if(p.Type == 30)
					{
						int len = reader.ReadInt32();
						string s = "";
						// len includes the terminating null, and zero bytes are dropped, so a
						// stored Hello with len 6 reads back as Hello.
						for(int c = 0; c < len; c++)
						{
							char ch = reader.ReadChar();
							if(ch != 0) s += ch;
						}
						p.Value = s;
					}
					else
					{
						if(p.Type == 2)
						{
							p.Value = reader.ReadInt16();
						}
						if(p.Type == 3)
						{
							p.Value = reader.ReadInt32();
						}
						if(p.Type == 64)
						{
							p.Value = DateTime.FromFileTime(reader.ReadInt64());
						}
					}
					if(p.Value == null)
					{
						System.Diagnostics.Debug.WriteLine(p.Type, "Could not read this type: ");
					}
					// The replacement keeps the property's original type, so value must suit it: a
					// string for type 30, anything whose text parses as an int for 2 or 3, and a
					// DateTime for 64.
					if(p.ID == (int)id)
					{
						p.Value = value;
					}
					props[i] = p;
				}

				//The first pass computes the new length, the second writes the stream.
				for(int pass = 0; pass < 2; pass++)
				{
					// Pass 0 only measures: writing into an empty MemoryStream gives the real
					// section size. Pass 1 writes again with info.Length updated and copies the
					// result over the original stream.
					MemoryStream ms = new MemoryStream();
					if(pass == 1)
					{
						ms = new MemoryStream(info.Length + 48);
					}
					BinaryWriter writer = new BinaryWriter(ms, Encoding.ASCII);
					writer.Write(info.Signature);
					writer.Write(info.OSVersion);
					writer.Write(info.OSType);
					writer.Write(info.ReservedLo);
					writer.Write(info.ReservedHi);
					writer.Write(info.Reserved2);
					writer.Write(info.ClassID.ToByteArray());
					writer.Write(info.Offset);
					writer.Write(info.Length);
					writer.Write(info.PropertyCount);

					// Values start after the section's Length and PropertyCount ints (8 bytes) and
					// the 8-byte pairs; e.g. three properties put the first value at 3 * 8 + 8 =
					// 32 from the section start.
					offset = info.PropertyCount * 8 + 8;
					for(int i = 0; i < info.Properties.Length; i++)
					{
						PropertyRef pr = info.Properties[i];
						writer.Write(pr.PropertyID);
						pr.Offset = offset;
						writer.Write(pr.Offset);
						int size = 0;
						Property p = props[i];
						// Each value takes its 4-byte type tag plus data: a string adds 4 for its
						// length and then the padded characters, FILETIME adds 8, and both integer
						// types add 4, since an I2 is written as a full int. E.g. Hello needs 8 +
						// 8 = 16 bytes.
						if(p.Type == 30) size = 8 + GetStringLength(p.Value);
						else if(p.Type == 64) size = 12;
						else size = 8;
						offset += size;
					}

					for(int i = 0; i < info.Properties.Length; i++)
					{
						Property p = props[i];
						writer.Write(p.Type);
						if(p.Type == 30)
						{
							string s = (string)p.Value;
							// The stored length counts the terminating null, and the bytes after
							// the text are zeros, written until GetStringLength is reached.
							writer.Write(s.Length + 1);
							for(int c = 0; c < GetStringLength(p.Value); c++)
							{
								if(c < s.Length) writer.Write((byte)s[c]);
								else writer.Write((byte)0);
							}
						}
						else
						{
							if(p.Type == 2 || p.Type == 3)
							{
								// An I2 value is written as four bytes with the value in the low
								// two, which keeps the four-byte slot the offsets assume and lets
								// ReadInt16 read it back.
								writer.Write(int.Parse(p.Value.ToString()));
							}
							if(p.Type == 64)
							{
								writer.Write(((DateTime)p.Value).ToFileTime());
							}
						}
					}

					ms.Flush();
					// The section length is everything after the 48-byte header.
					info.Length = (int)ms.Length - 48;
					if(pass == 1)
					{
						// SetLength trims the stream when the new layout is shorter, and the bytes
						// are then copied in from the start.
						stream.SetLength(ms.Length);
						stream.Seek(0, SeekOrigin.Begin);
						ms.WriteTo(stream);
					}
					ms.Close();
				}
			}
			catch(Exception e)
			{
				MainForm.HandleException(e, ErrorLevel.Error);
				throw;
			}
		}

		/// <summary>
		/// Reads one property from a summary information stream by seeking straight to the offset
		/// of id, with the same layout as SetSummaryProperty. Types other than 30, 2, 3 and 64 give
		/// null. Errors are reported to MainForm and rethrown.
		/// </summary>
		public static object GetSummaryProperty(Stream stream, PropertyIDs id)
		{
			try
			{
				SummaryInformationStream info = new SummaryInformationStream();
				BinaryReader reader = new BinaryReader(stream, Encoding.ASCII);
				info.Signature = reader.ReadInt32();
				info.OSVersion = reader.ReadInt16();
				info.OSType = reader.ReadInt16();
				info.ReservedLo = reader.ReadInt64();
				info.ReservedHi = reader.ReadInt64();
				info.Reserved2 = reader.ReadInt32();
				info.ClassID = new Guid(reader.ReadBytes(16));
				info.Offset = reader.ReadInt32();
				info.Length = reader.ReadInt32();
				info.PropertyCount = reader.ReadInt32();
				info.Properties = new PropertyRef[info.PropertyCount];
				int offset = 0;

				for(int i = 0; i < info.Properties.Length; i++)
				{
					info.Properties[i] = new PropertyRef();
					PropertyRef pr = info.Properties[i];
					pr.PropertyID = reader.ReadInt32();
					pr.Offset = reader.ReadInt32();
					// If id appears in more than one pair, the last one wins.
					if(pr.PropertyID == (int)id)
					{
						offset = pr.Offset;
					}
				}

				reader.BaseStream.Seek(offset + 48, SeekOrigin.Begin);
				Property p = new Property();
				p.Type = reader.ReadInt32();
				if(p.Type == 30)
				{
					int len = reader.ReadInt32();
					string s = "";
					for(int c = 0; c < len; c++)
					{
						char ch = reader.ReadChar();
						if(ch != 0) s += ch;
					}
					p.Value = s;
				}
				else
				{
					if(p.Type == 2)
					{
						p.Value = reader.ReadInt16();
					}
					if(p.Type == 3)
					{
						p.Value = reader.ReadInt32();
					}
					if(p.Type == 64)
					{
						p.Value = DateTime.FromFileTime(reader.ReadInt64());
					}
				}
				if(p.Value == null)
				{
					System.Diagnostics.Debug.WriteLine(p.Type, "Could not read this type: ");
				}
				return p.Value;
			}
			catch(Exception e)
			{
				MainForm.HandleException(e, ErrorLevel.Error);
				throw;
			}
		}
		#endregion

		#region Misc. Validation
		/// <summary>
		/// Decides whether msi is an administrative image from the word count in its summary
		/// information, read out of the _Streams table after converting the package to XML.
		/// </summary>
		public static bool IsAdminImage(string msi)
		{
			try
			{
				string tmpFile = Path.GetTempFileName();
				Converter.MSIToXML(msi, tmpFile, "MSIData", new string[]{"_Streams"});
				DataSet imageDS = new DataSet("MSIData");
				imageDS.CaseSensitive = true;
				imageDS.ReadXml(tmpFile, XmlReadMode.ReadSchema);
				File.Delete(tmpFile);
					
				// Summary information sits in a stream whose name is the character 0x05 followed
				// by SummaryInformation.
				byte[] summaryInfoBytes = (byte[])Utility.MapMSIField(imageDS, "_Streams", "Data", "Name", "\x0005SummaryInformation");
				MemoryStream summaryInfo = new MemoryStream(summaryInfoBytes);

				// Only the values 2 and 3 count as not an admin image; any other value, or any
				// failure on the way, returns true.
				int msiSchema = int.Parse(Utility.GetSummaryProperty(summaryInfo, PropertyIDs.PID_WORDCOUNT).ToString());
				summaryInfo.Close();

				if(msiSchema == 2 || msiSchema == 3)
				{
					return false;
				}
			}
			catch(Exception){}
			return true;
		}
		/// <summary>
		/// Accepts ASCII letters and underscores anywhere, and digits and periods anywhere but the
		/// first character; e.g. _a.1 passes, while 1a and .a fail. An empty string passes.
		/// </summary>
		public static bool IsValidIdentifier(string value)
		{
			bool firstChar = true;
			foreach(char c in value)
			{
				if(c < 65 || c > 90)
				{
					if(c < 97 || c > 122)
					{
						if(c < 48 || c > 57 || firstChar)
						{
							if(c != '_')
							{
								if(c != '.' || firstChar)
								{
									return false;
								}
							}
						}
					}
				}
				firstChar = false;
			}

			return true;
		}

		/// <summary>
		/// Same rule as IsValidIdentifier, but returns the index of the first bad character, or -1
		/// when all are valid, which lets CreateIdentifier repair the text.
		/// </summary>
		public static int TestValidIdentifier(string value)
		{
			bool firstChar = true;
			int i = 0;
			foreach(char c in value)
			{
				if(c < 65 || c > 90)
				{
					if(c < 97 || c > 122)
					{
						if(c < 48 || c > 57 || firstChar)
						{
							if(c != '_')
							{
								if(c != '.' || firstChar)
								{
									return i;
								}
							}
						}
					}
				}
				firstChar = false;
				i++;
			}

			return -1;
		}

		public static void ValidateIdentifier(string value)
		{
			if(!IsValidIdentifier(value))
			{
				throw new ArgumentException("Invalid identifier: '" + value + "'. Identifiers may contain the ASCII characters A-Z (a-z), digits, underscores (_), or periods (.). However, every identifier must begin with either a letter or an underscore. All identifiers must be unique.");
			}

		}

		/// <summary>
		/// True when dir, or any ancestor reached through Directory_Parent in CurrentProject, is
		/// one of the ProfileFolders. The climb stops at a row with an empty parent, and a key
		/// missing from the Directory table throws IndexOutOfRangeException.
		/// </summary>
		public static bool IsProfileFolder(string dir)
		{
			if(ProfileFolders.Contains(dir)) return true;
			string parent = CurrentProject.Tables["Directory"].Select("Directory='" + dir + "'")[0]["Directory_Parent"].ToString();
			if(parent != null && parent.Length > 0)
			{
				if(IsProfileFolder(parent)) return true;
			}
			return false;
		}
		#endregion

		#region Sequence Validation
		/// <summary>
		/// Picks an image index for an action: 5 by default, 3 for a standard action, and 4 when a
		/// Dialog row has that name, the dialog check winning. ValidateSequences relies on 4 to
		/// spot dialogs.
		/// </summary>
		public static int GetActionImageIndex(DataSet project, string action)
		{
			int index = 5;
			if(StandardActions.Contains(action))
			{
				index = 3;
			}
			if(project.Tables.Contains("Dialog"))
			{
				if(project.Tables["Dialog"].Select("Dialog='" + action + "'").Length > 0)
				{
					index = 4;
				}
			}
			return index;
		}

		/// <summary>
		/// Checks that action is not sequenced before after in any sequence table; pairs where
		/// either sequence is zero or negative are not compared. On the first violation the user is
		/// told and false is returned; e.g. for the pair CostFinalize,FileCost, CostFinalize at
		/// 1000 and FileCost at 900 passes, and swapped values fail.
		/// </summary>
		public static bool ActionAfterAction(IWin32Window parent, DataSet project, string action, string after)
		{
			foreach(string table in SequenceTables)
			{
				if(project.Tables.Contains(table))
				{
					foreach(DataRow r in project.Tables[table].Select("Action='" + action + "'"))
					{
						foreach(DataRow r2 in project.Tables[table].Select("Action='" + after + "'"))
						{
							// Sequence must parse as an int; an empty value throws FormatException
							// out of the method.
							int seq = int.Parse(r["Sequence"].ToString());
							int seqAfter = int.Parse(r2["Sequence"].ToString());
							if(seq > 0 && seqAfter > 0)
							{
								if(seq < seqAfter)
								{
									Msg.Notify(parent, Application.ProductName, "The action " + action + " cannot come before the action " + after + " in the " + table + " table.");
									return false;
								}
							}
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Runs the sequence checks in a fixed order and stops at the first failure after one
		/// message: duplicate sequence numbers in a table, dialogs or ExecuteAction in Execute
		/// tables, disallowed actions in Admin tables, assembly publishing in UI tables,
		/// non-advertising standard actions in AdvtExecuteSequence, missing register and publish
		/// actions, then the ActionOrdering pairs.
		/// </summary>
		public static bool ValidateSequences(IWin32Window parent, DataSet project)
		{
			StringCollection actions;

			foreach(string table in SequenceTables)
			{
				if(project.Tables.Contains(table))
				{
					foreach(DataRow r in project.Tables[table].Rows)
					{
						// Each row queries its own sequence value again, so the work is quadratic
						// in table size; any other row with the same value fails the check.
						if(project.Tables[table].Select("Sequence=" + r["Sequence"].ToString()).Length > 1)
						{
							Msg.Notify(parent, Application.ProductName, "Cannot have two actions with the same sequence value in the " + table + " table. The action '" + r["Action"].ToString() + "' shares a sequence number with another action.");
							return false;
						}
					}
				}
			}

			foreach(string table in SequenceTables)
			{
				if(project.Tables.Contains(table))
				{
					// Matches InstallExecuteSequence, AdminExecuteSequence and AdvtExecuteSequence
					// by name.
					if(table.IndexOf("Execute") > -1)
					{
						foreach(DataRow r in project.Tables[table].Rows)
						{
							if(GetActionImageIndex(project, r["Action"].ToString()) == 4)
							{
								Msg.Notify(parent, Application.ProductName, "Cannot have a dialog in an Execution sequence.");
								return false;
							}
							if(r["Action"].ToString().Equals("ExecuteAction"))
							{
								Msg.Notify(parent, Application.ProductName, "Cannot have an ExecuteAction action in an Execution sequence.");
								return false;
							}
						}
					}
				}
			}

			actions = new StringCollection();
			actions.AddRange(AdminNotAllowedActions);
			foreach(string table in SequenceTables)
			{
				if(project.Tables.Contains(table))
				{
					// Matches AdminUISequence and AdminExecuteSequence.
					if(table.IndexOf("Admin") > -1)
					{
						foreach(DataRow r in project.Tables[table].Rows)
						{
							if(actions.Contains(r["Action"].ToString()))
							{
								Msg.Notify(parent, Application.ProductName, "Cannot have " + r["Action"].ToString() + " action in an Administration sequence.");
								return false;
							}
						}
					}
				}
			}

			foreach(string table in SequenceTables)
			{
				if(project.Tables.Contains(table))
				{
					// Matches InstallUISequence and AdminUISequence.
					if(table.IndexOf("UI") > -1)
					{
						foreach(DataRow r in project.Tables[table].Rows)
						{
							if(r["Action"].ToString().Equals("MsiPublishAssemblies") || r["Action"].ToString().Equals("MsiUnpublishAssemblies"))
							{
								Msg.Notify(parent, Application.ProductName, "Cannot have " + r["Action"].ToString() + " action in a User Interface sequence.");
								return false;
							}
						}
					}
				}
			}

			actions = new StringCollection();
			actions.AddRange(AllowedAdvtActions);
			if(project.Tables.Contains("AdvtExecuteSequence"))
			{
				foreach(DataRow r in project.Tables["AdvtExecuteSequence"].Rows)
				{
					// Custom actions and dialogs pass, since only names in StandardActions are
					// checked.
					if(StandardActions.Contains(r["Action"].ToString()) && !actions.Contains(r["Action"].ToString()))
					{
						Msg.Notify(parent, Application.ProductName, "Cannot have " + r["Action"].ToString() + " action in an Advertisement sequence.");
						return false;
					}
				}
			}

			if(project.Tables.Contains("InstallExecuteSequence"))
			{
				if(project.Tables["InstallExecuteSequence"].Select("Action='RegisterProduct'").Length <= 0)
				{
					Msg.Notify(parent, Application.ProductName, "Must have the following actions in Installation Execution sequence: RegisterProduct, RegisterUser, PublishProduct, and PublishFeatures.");
					return false;
				}
				if(project.Tables["InstallExecuteSequence"].Select("Action='RegisterUser'").Length <= 0)
				{
					Msg.Notify(parent, Application.ProductName, "Must have the following actions in Installation Execution sequence: RegisterProduct, RegisterUser, PublishProduct, and PublishFeatures.");
					return false;
				}
				if(project.Tables["InstallExecuteSequence"].Select("Action='PublishProduct'").Length <= 0)
				{
					Msg.Notify(parent, Application.ProductName, "Must have the following actions in Installation Execution sequence: RegisterProduct, RegisterUser, PublishProduct, and PublishFeatures.");
					return false;
				}
				if(project.Tables["InstallExecuteSequence"].Select("Action='PublishFeatures'").Length <= 0)
				{
					Msg.Notify(parent, Application.ProductName, "Must have the following actions in Installation Execution sequence: RegisterProduct, RegisterUser, PublishProduct, and PublishFeatures.");
					return false;
				}
			}

			if(project.Tables.Contains("AdvtExecuteSequence"))
			{
				if(project.Tables["AdvtExecuteSequence"].Select("Action='PublishProduct'").Length <= 0)
				{
					Msg.Notify(parent, Application.ProductName, "Must have the following actions in Advertisement Execution sequence: PublishProduct, and PublishFeatures.");
					return false;
				}
				if(project.Tables["AdvtExecuteSequence"].Select("Action='PublishFeatures'").Length <= 0)
				{
					Msg.Notify(parent, Application.ProductName, "Must have the following actions in Advertisement Execution sequence: PublishProduct, and PublishFeatures.");
					return false;
				}
			}

			// Each ActionOrdering entry is split at the comma into the action and the one that
			// must come first, and every sequence table is checked for each pair.
			foreach(string pair in ActionOrdering)
			{
				string action = pair.Split(',')[0];
				string after = pair.Split(',')[1];
				if(!ActionAfterAction(parent, project, action, after))
				{
					return false;
				}
			}
			return true;
		}
		#endregion

		#region Merge Modules
		/// <summary>
		/// Fills o from its .msm file: signature (ID, language, version), dependencies, exclusions
		/// and lower-cased long file names, then stores o in CachedMSMInfo under its full path. A
		/// cached entry replaces o through ref unless ignoreCache is set or the cache is empty. If
		/// the module can't be opened, o is left as passed and nothing is cached.
		/// </summary>
		public static void GetExtendedModuleInfo(ref ObjMergeModule o, bool ignoreCache)
		{
			const int ERROR_NO_MORE_ITEMS = 259;
			IntPtr db = IntPtr.Zero;
			IntPtr view = IntPtr.Zero;
			IntPtr rec = IntPtr.Zero;

			if(CachedMSMInfo.Count > 0 && !ignoreCache)
			{
				try
				{
					if(CachedMSMInfo[o.FullPath] != null)
					{
						o = (ObjMergeModule)CachedMSMInfo[o.FullPath];
						return;
					}
				}
				catch(Exception){}
			}

			int ret = 0;
			API.MsiOpenDatabase(o.FullPath, API.MSIDBOPEN_TRANSACT, ref db);
			if(db != IntPtr.Zero)
			{
				API.MsiDatabaseOpenView(db, "SELECT * FROM ModuleSignature", ref view);
				API.MsiViewExecute(view, IntPtr.Zero);
				// The fetch loop ends at ERROR_NO_MORE_ITEMS (259) or on any other non-zero
				// result; if ModuleSignature has several rows, the last one wins.
				while((ret = API.MsiViewFetch(view, ref rec)) != ERROR_NO_MORE_ITEMS)
				{
					if(ret != 0) break;
					try
					{
						o.ModuleID = GetMsiFieldStr(rec, 1);
						o.Language = API.MsiRecordGetInteger(rec, 2);
						o.Version = GetMsiFieldStr(rec, 3);
					}
					catch(Exception){}
				}
				API.MsiCloseHandle(rec);
				API.MsiViewClose(view);
				API.MsiCloseHandle(view);

				API.MsiDatabaseOpenView(db, "SELECT * FROM ModuleDependency", ref view);
				API.MsiViewExecute(view, IntPtr.Zero);
				ObjRefMergeModule reference;
				while((ret = API.MsiViewFetch(view, ref rec)) != ERROR_NO_MORE_ITEMS)
				{
					if(ret != 0) break;
					try
					{
						reference = new ObjRefMergeModule();
						// Columns 3 to 5 of ModuleDependency hold the required module's ID,
						// language and version.
						reference.ModuleID = GetMsiFieldStr(rec, 3);
						reference.Language = API.MsiRecordGetInteger(rec, 4);
						reference.Version = GetMsiFieldStr(rec, 5);
						o.Dependencies.Add(reference);
					}
					catch(Exception){}
				}
				API.MsiCloseHandle(rec);
				API.MsiViewClose(view);
				API.MsiCloseHandle(view);

				API.MsiDatabaseOpenView(db, "SELECT * FROM ModuleExclusion", ref view);
				API.MsiViewExecute(view, IntPtr.Zero);
				while((ret = API.MsiViewFetch(view, ref rec)) != ERROR_NO_MORE_ITEMS)
				{
					if(ret != 0) break;
					try
					{
						reference = new ObjRefMergeModule();
						reference.ModuleID = GetMsiFieldStr(rec, 3);
						reference.Language = API.MsiRecordGetInteger(rec, 4);
						// An exclusion keeps its version range as min-max in one string, e.g.
						// 1.0-2.0; an end with no value shows as an empty side.
						reference.Version = GetMsiFieldStr(rec, 5) + "-" + GetMsiFieldStr(rec, 6);
						o.Exclusions.Add(reference);
					}
					catch(Exception){}
				}
				API.MsiCloseHandle(rec);
				API.MsiViewClose(view);
				API.MsiCloseHandle(view);

				API.MsiDatabaseOpenView(db, "SELECT * FROM File", ref view);
				API.MsiViewExecute(view, IntPtr.Zero);
				while((ret = API.MsiViewFetch(view, ref rec)) != ERROR_NO_MORE_ITEMS)
				{
					if(ret != 0) break;
					try
					{
						// Short|long file names are reduced to the long part and lower-cased, and
						// duplicates are skipped.
						string fileName = GetSimpleFilename(GetMsiFieldStr(rec, 3)).ToLower();
						if(!o.Files.Contains(fileName))
						{
							o.Files.Add(fileName);
						}
					}
					catch(Exception){}
				}
				API.MsiCloseHandle(rec);
				API.MsiViewClose(view);
				API.MsiCloseHandle(view);
				API.MsiCloseHandle(db);

				// An existing key is overwritten, so a refresh with ignoreCache replaces the older
				// entry.
				if(CachedMSMInfo.ContainsKey(o.FullPath))
				{
					CachedMSMInfo[o.FullPath] = o;
				}
				else
				{
					CachedMSMInfo.Add(o.FullPath, o);
				}
			}
		}

		/// <summary>
		/// Caches every .msm directly in searchPath, without searching subfolders. Author, comments
		/// and subject, kept as Name, come from summary information, then GetExtendedModuleInfo
		/// reads the tables. The bar shows i * 100 / count before each file, e.g. 0, 25, 50, 75 for
		/// four files.
		/// </summary>
		public static void PopulateCachedPath(ProgressBar p, string searchPath)
		{
			string[] files = Directory.GetFiles(searchPath, "*.msm");
			int i = 0;
			foreach(string file in files)
			{
				if(p != null)
				{
					p.Value = i * 100 / files.Length;
				}
				IntPtr summaryInfo = IntPtr.Zero;
				API.MsiGetSummaryInformation(IntPtr.Zero, file, 0, ref summaryInfo);
				ObjMergeModule module = new ObjMergeModule();
				module.Author = SummaryInfoGetStrProperty(summaryInfo, PropertyIDs.PID_AUTHOR);
				module.Comments = SummaryInfoGetStrProperty(summaryInfo, PropertyIDs.PID_COMMENTS);
				module.FullPath = file;
				module.Name = SummaryInfoGetStrProperty(summaryInfo, PropertyIDs.PID_SUBJECT);
				API.MsiCloseHandle(summaryInfo);
				GetExtendedModuleInfo(ref module, false);
				i++;
			}
		}

		/// <summary>
		/// Loads modules from each configured search path, then from Common Files\Merge Modules
		/// under Program Files; a failing path is traced and the rest still load.
		/// </summary>
		public static void PopulateCachedInfo(ProgressBar p)
		{
			foreach(string path in (MainForm.SettingsObject as Settings).MergeModuleSearchPaths)
			{
				try
				{
					PopulateCachedPath(p, path);
				}
				catch(Exception e)
				{
					Cylerio.Support.Trace.AddException(e);
				}
			}
			try
			{
				PopulateCachedPath(p, Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Common Files\\Merge Modules");
			}
			catch(Exception e)
			{
				Cylerio.Support.Trace.AddException(e);
			}
		}

		/// <summary>
		/// Adds a merge module, its configurable items with their default values, and a link to
		/// each feature, skipping rows that already exist. Then every cached module that satisfies
		/// one of references, matching by ID with a language of 0 and an empty version acting as
		/// wildcards, is added the same way with its own dependencies and the same features.
		/// </summary>
		public static void AddModule(string moduleID, int language, string version, StringCollection features, MSMRefCollection references, string msmFile)
		{
			if(CurrentProject.Tables["ASMergeModule"].Select("Module='" + moduleID + "' AND Language=" + language + " AND Version='" + version + "'").Length <= 0)
			{
				CurrentProject.Tables["ASMergeModule"].Rows.Add(new object[]{moduleID, language, version});

				// The module is opened in the given language so its configurable items can be
				// listed, and it is closed again right after.
				MsmMerge2 merge = new MsmMerge2Class();
				((IMsmMerge2)merge).OpenModule(msmFile, (short)language);
				foreach(IMsmConfigurableItem item in ((IMsmMerge2)merge).ConfigurableItems)
				{
					CurrentProject.Tables["ASMergeModuleConfig"].Rows.Add(new object[]{moduleID, item.Name, item.DefaultValue});
				}
				((IMsmMerge2)merge).CloseModule();
			}

			foreach(string feature in features)
			{
				if(CurrentProject.Tables["ASMergeModuleFeatures"].Select("Module_='" + moduleID + "' AND Feature_='" + feature + "'").Length <= 0)
				{
					CurrentProject.Tables["ASMergeModuleFeatures"].Rows.Add(new object[]{moduleID, feature});
				}
			}

			foreach(ObjRefMergeModule reference in references)
			{
				foreach(string path in CachedMSMInfo.Keys)
				{
					ObjMergeModule module = (ObjMergeModule)CachedMSMInfo[path];
					// E.g. a reference with language 0 and an empty version matches every cached
					// copy of that module ID, and each copy found is added.
					if(reference.ModuleID.Equals(module.ModuleID) && (reference.Language.Equals(module.Language) || reference.Language == 0) && (reference.Version.Equals(module.Version) || reference.Version.Length <= 0))
					{
						AddModule(module.ModuleID, module.Language, module.Version, features, module.Dependencies, path);
					}
				}
			}
		}

		/// <summary>
		/// Removes the module entry that matches all three values, then every feature link and,
		/// when removeConfig is set, every configuration row for its ID. Then every cached module
		/// that lists it as a dependency is removed as well, configuration included.
		/// </summary>
		public static void RemoveModule(string moduleID, int language, string version, bool removeConfig)
		{
			foreach(DataRow r in CurrentProject.Tables["ASMergeModule"].Select("Module='" + moduleID + "' AND Language=" + language + " AND Version='" + version + "'"))
			{
				r.Delete();
			}
			foreach(DataRow r in CurrentProject.Tables["ASMergeModuleFeatures"].Select("Module_='" + moduleID + "'"))
			{
				r.Delete();
			}
			if(removeConfig)
			{
				foreach(DataRow r in CurrentProject.Tables["ASMergeModuleConfig"].Select("Module_='" + moduleID + "'"))
				{
					r.Delete();
				}
				// AcceptChanges turns the Delete marks into real removals.
				CurrentProject.Tables["ASMergeModuleConfig"].AcceptChanges();
			}
			CurrentProject.Tables["ASMergeModule"].AcceptChanges();
			CurrentProject.Tables["ASMergeModuleFeatures"].AcceptChanges();

			foreach(string path in CachedMSMInfo.Keys)
			{
				ObjMergeModule module = (ObjMergeModule)CachedMSMInfo[path];
				foreach(ObjRefMergeModule dependency in module.Dependencies)
				{
					if(dependency.ModuleID.Equals(moduleID) && (dependency.Language.Equals(language) || dependency.Language == 0) && (dependency.Version.Equals(version) || dependency.Version.Length <= 0))
					{
						RemoveModule(module.ModuleID, module.Language, module.Version, true);
					}
				}
			}
		}
		#endregion

		#region RemoveComponent
		/// <summary>
		/// Deletes every row that references component cmp in the listed tables, committing each
		/// table right away. Each table must exist in project, or the Select on it throws with the
		/// earlier tables already pruned. The Component row itself and its FeatureComponents links
		/// are not touched here.
		/// </summary>
		public static void RemoveComponent(DataSet project, string cmp)
		{
                DataRow[] rows;

			rows = project.Tables["File"].Select("Component_='" + cmp + "'");
			for(int i = 0; i < rows.Length; i++)
			{
				DataRow r = rows[i];
				r.Delete();
			}
			project.Tables["File"].AcceptChanges();

			rows = project.Tables["Class"].Select("Component_='" + cmp + "'");
			for(int i = 0; i < rows.Length; i++)
			{
				DataRow r = rows[i];
				r.Delete();
			}
			project.Tables["Class"].AcceptChanges();

			rows = project.Tables["Complus"].Select("Component_='" + cmp + "'");
			for(int i = 0; i < rows.Length; i++)
			{
				DataRow r = rows[i];
				r.Delete();
			}
			project.Tables["Complus"].AcceptChanges();

			rows = project.Tables["CreateFolder"].Select("Component_='" + cmp + "'");
			for(int i = 0; i < rows.Length; i++)
			{
				DataRow r = rows[i];
				r.Delete();
			}
			project.Tables["CreateFolder"].AcceptChanges();

			rows = project.Tables["DuplicateFile"].Select("Component_='" + cmp + "'");
			for(int i = 0; i < rows.Length; i++)
			{
				DataRow r = rows[i];
				r.Delete();
			}
			project.Tables["DuplicateFile"].AcceptChanges();

			rows = project.Tables["Environment"].Select("Component_='" + cmp + "'");
			for(int i = 0; i < rows.Length; i++)
			{
				DataRow r = rows[i];
				r.Delete();
			}
			project.Tables["Environment"].AcceptChanges();

			rows = project.Tables["Extension"].Select("Component_='" + cmp + "'");
			for(int i = 0; i < rows.Length; i++)
			{
				DataRow r = rows[i];
				r.Delete();
			}
			project.Tables["Extension"].AcceptChanges();

			rows = project.Tables["IniFile"].Select("Component_='" + cmp + "'");
			for(int i = 0; i < rows.Length; i++)
			{
				DataRow r = rows[i];
				r.Delete();
			}
			project.Tables["IniFile"].AcceptChanges();

			// IsolatedComponent refers to components from two columns, so rows matching either one
			// are removed.
			rows = project.Tables["IsolatedComponent"].Select("Component_Shared='" + cmp + "'");
			for(int i = 0; i < rows.Length; i++)
			{
				DataRow r = rows[i];
				r.Delete();
			}
			project.Tables["IsolatedComponent"].AcceptChanges();

			rows = project.Tables["IsolatedComponent"].Select("Component_Application='" + cmp + "'");
			for(int i = 0; i < rows.Length; i++)
			{
				DataRow r = rows[i];
				r.Delete();
			}
			project.Tables["IsolatedComponent"].AcceptChanges();

			rows = project.Tables["MoveFile"].Select("Component_='" + cmp + "'");
			for(int i = 0; i < rows.Length; i++)
			{
				DataRow r = rows[i];
				r.Delete();
			}
			project.Tables["MoveFile"].AcceptChanges();

			rows = project.Tables["MsiAssembly"].Select("Component_='" + cmp + "'");
			for(int i = 0; i < rows.Length; i++)
			{
				DataRow r = rows[i];
				r.Delete();
			}
			project.Tables["MsiAssembly"].AcceptChanges();

			rows = project.Tables["MsiAssemblyName"].Select("Component_='" + cmp + "'");
			for(int i = 0; i < rows.Length; i++)
			{
				DataRow r = rows[i];
				r.Delete();
			}
			project.Tables["MsiAssemblyName"].AcceptChanges();

			rows = project.Tables["ODBCDriver"].Select("Component_='" + cmp + "'");
			for(int i = 0; i < rows.Length; i++)
			{
				DataRow r = rows[i];
				r.Delete();
			}
			project.Tables["ODBCDriver"].AcceptChanges();

			rows = project.Tables["ODBCDataSource"].Select("Component_='" + cmp + "'");
			for(int i = 0; i < rows.Length; i++)
			{
				DataRow r = rows[i];
				r.Delete();
			}
			project.Tables["ODBCDataSource"].AcceptChanges();

			rows = project.Tables["ODBCTranslator"].Select("Component_='" + cmp + "'");
			for(int i = 0; i < rows.Length; i++)
			{
				DataRow r = rows[i];
				r.Delete();
			}
			project.Tables["ODBCTranslator"].AcceptChanges();

			rows = project.Tables["PublishComponent"].Select("Component_='" + cmp + "'");
			for(int i = 0; i < rows.Length; i++)
			{
				DataRow r = rows[i];
				r.Delete();
			}
			project.Tables["PublishComponent"].AcceptChanges();

			rows = project.Tables["Registry"].Select("Component_='" + cmp + "'");
			for(int i = 0; i < rows.Length; i++)
			{
				DataRow r = rows[i];
				r.Delete();
			}
			project.Tables["Registry"].AcceptChanges();

			rows = project.Tables["RemoveFile"].Select("Component_='" + cmp + "'");
			for(int i = 0; i < rows.Length; i++)
			{
				DataRow r = rows[i];
				r.Delete();
			}
			project.Tables["RemoveFile"].AcceptChanges();

			rows = project.Tables["RemoveIniFile"].Select("Component_='" + cmp + "'");
			for(int i = 0; i < rows.Length; i++)
			{
				DataRow r = rows[i];
				r.Delete();
			}
			project.Tables["RemoveIniFile"].AcceptChanges();

			rows = project.Tables["RemoveRegistry"].Select("Component_='" + cmp + "'");
			for(int i = 0; i < rows.Length; i++)
			{
				DataRow r = rows[i];
				r.Delete();
			}
			project.Tables["RemoveRegistry"].AcceptChanges();

			rows = project.Tables["ReserveCost"].Select("Component_='" + cmp + "'");
			for(int i = 0; i < rows.Length; i++)
			{
				DataRow r = rows[i];
				r.Delete();
			}
			project.Tables["ReserveCost"].AcceptChanges();

			rows = project.Tables["ServiceControl"].Select("Component_='" + cmp + "'");
			for(int i = 0; i < rows.Length; i++)
			{
				DataRow r = rows[i];
				r.Delete();
			}
			project.Tables["ServiceControl"].AcceptChanges();

			rows = project.Tables["ServiceInstall"].Select("Component_='" + cmp + "'");
			for(int i = 0; i < rows.Length; i++)
			{
				DataRow r = rows[i];
				r.Delete();
			}
			project.Tables["ServiceInstall"].AcceptChanges();

			rows = project.Tables["Shortcut"].Select("Component_='" + cmp + "'");
			for(int i = 0; i < rows.Length; i++)
			{
				DataRow r = rows[i];
				r.Delete();
			}
			project.Tables["Shortcut"].AcceptChanges();

			rows = project.Tables["TypeLib"].Select("Component_='" + cmp + "'");
			for(int i = 0; i < rows.Length; i++)
			{
				DataRow r = rows[i];
				r.Delete();
			}
			project.Tables["TypeLib"].AcceptChanges();
		}
		#endregion

		#region CreateFamily
		/// <summary>
		/// First FAMn not used as a Family key. E.g. with FAM1 and FAM2 present, the first pass
		/// stops at FAM1 (n becomes 2), the second at FAM2 (n becomes 3), and the third finds
		/// nothing, giving FAM3; an empty table gives FAM1.
		/// </summary>
		public static string CreateFamily(DataSet project)
		{
			int count = 1;
			string name = "FAM" + count.ToString();
			bool found = false;
			do
			{
				found = false;
				foreach(DataRow r in project.Tables["ImageFamilies"].Rows)
				{
					name = "FAM" + count.ToString();
					if(r["Family"].ToString().Equals(name))
					{
						found = true;
						count++;
						break;
					}
				}
			}while(found);
			return name;
		}
		#endregion

		#region CreateUpgradedImage
		/// <summary>
		/// Same search as CreateFamily, over UpgradedImages for PkgUpdn.
		/// </summary>
		public static string CreateUpgradedImage(DataSet project)
		{
			int count = 1;
			string name = "PkgUpd" + count;
			bool found = false;
			do
			{
				found = false;
				foreach(DataRow r in project.Tables["UpgradedImages"].Rows)
				{
					name = "PkgUpd" + count.ToString();
					if(r["Upgraded"].ToString().Equals(name))
					{
						found = true;
						count++;
						break;
					}
				}
			}while(found);
			return name;
		}
		#endregion

		#region CreateTargetImage
		/// <summary>
		/// Same search as CreateFamily, over TargetImages for Pkgn.
		/// </summary>
		public static string CreateTargetImage(DataSet project)
		{
			int count = 1;
			string name = "Pkg" + count;
			bool found = false;
			do
			{
				found = false;
				foreach(DataRow r in project.Tables["TargetImages"].Rows)
				{
					name = "Pkg" + count.ToString();
					if(r["Target"].ToString().Equals(name))
					{
						found = true;
						count++;
						break;
					}
				}
			}while(found);
			return name;
		}
		#endregion

		#region NewRegEntry
		/// <summary>
		/// Adds a Registry row keyed REG_&lt;component&gt;_n for the lowest free n, e.g.
		/// REG_Main_1, then REG_Main_2. Row order is key, root, key path, name, value, component.
		/// </summary>
		public static void NewRegEntry(int root, string key, string name, object val, string component)
		{
			//generate a new registry ID
			string prefix = "REG_" + component + "_";
			int count = 1;

			DataRow[] result = CurrentProject.Tables["Registry"].Select("Registry='" + prefix + count + "'");

			while(result != null && result.Length > 0)
			{
				count++;
				result = CurrentProject.Tables["Registry"].Select("Registry='" + prefix + count + "'");
			}

			string newKey = prefix + count;

			//add a registry entry.
			CurrentProject.Tables["Registry"].Rows.Add(new object[]{newKey, root, key, name, val, component});
		}
		#endregion

		#region DelFKey
		/// <summary>
		/// Cascading delete of references to keyValue in keyTable, driven by _Validation. Rows
		/// whose non-nullable column refers to it are deleted, after their own dependants are
		/// deleted recursively; nullable references are cleared instead. The keyTable row itself is
		/// not deleted here.
		/// </summary>
		public static void DelFKey(DataSet project, string keyTable, string keyValue)
		{
                     DataRow[] nonNull = project.Tables["_Validation"].Select("KeyTable='" + keyTable + "' AND Nullable='N'");
                     DataRow[] Null    = project.Tables["_Validation"].Select("KeyTable='" + keyTable + "' AND Nullable='Y'");
			foreach(DataRow r in nonNull)
			{
				string table = r["Table"].ToString();
				string col = r["Column"].ToString();
				if(project.Tables.Contains(table))
				{
					DataRow[] matches = project.Tables[table].Select(col + "='" + keyValue + "'");
					foreach(DataRow x in matches)
					{
						string pkCol = null;
						// A row's own key is taken to be the first column whose name doesn't end
						// in _, the naming foreign-key columns use; a table whose columns all end
						// in _ gets no recursion.
						foreach(DataColumn c in project.Tables[table].Columns)
						{
							if(!c.ColumnName.EndsWith("_"))
							{
								pkCol = c.ColumnName;
								break;
							}
						}
						if(pkCol != null)
						{
							DelFKey(project, table, x[pkCol].ToString());
						}

						x.Delete();
					}
					// Committing per table removes the deleted rows, so later Selects on that
					// table skip them.
					project.Tables[table].AcceptChanges();
				}
			}

			foreach(DataRow r in Null)
			{
				string table = r["Table"].ToString();
				string col = r["Column"].ToString();
				if(project.Tables.Contains(table))
				{
					DataRow[] matches = project.Tables[table].Select(col + "='" + keyValue + "'");
					foreach(DataRow x in matches)
					{
						x[col] = null;
					}
				}
			}
		}
		#endregion

		#region UpdFKey
		/// <summary>
		/// Carries a key rename from keyOld to keyNew through the project. Fixed rules cover
		/// references that _Validation can't express: custom action sources, bitmap and icon
		/// control text, the [$comp], [prop], [#file] and [!file] forms in formatted columns,
		/// action names, child directories, shortcut targets and dialog event arguments. Then every
		/// column that _Validation lists as pointing at key column keyColumn of keyTable is
		/// updated.
		/// </summary>
		public static void UpdFKey(DataSet project, string keyTable, int keyColumn, string keyOld, string keyNew)
		{
			if(keyTable.Equals("Binary"))
			{
				if(project.Tables.Contains("CustomAction"))
				{
					foreach(DataRow r in project.Tables["CustomAction"].Rows)
					{
						// Only these exact Type values are touched; a type number with further
						// bits set doesn't match.
						if(r["Type"].ToString().Equals("1") || r["Type"].ToString().Equals("2") || r["Type"].ToString().Equals("5") || r["Type"].ToString().Equals("6"))
						{
							try
							{
								string val = r["Source"].ToString();
								if(val.Equals(keyOld))
								{
									r["Source"] = keyNew;
								}
							}
							catch(Exception){}
						}
					}
				}

				try
				{
					// Control or BBControl may be missing, in which case the outer catch skips
					// that table.
					foreach(DataRow r in project.Tables["Control"].Select("Type='Bitmap' OR Type='Icon'"))
					{
						try
						{
							string val = r["Text"].ToString();
							if(val.Equals(keyOld))
							{
								r["Text"] = keyNew;
							}
						}
						catch(Exception){}
					}
				}
				catch(Exception){}


				try
				{
					foreach(DataRow r in project.Tables["BBControl"].Select("Type='Bitmap' OR Type='Icon'"))
					{
						try
						{
							string val = r["Text"].ToString();
							if(val.Equals(keyOld))
							{
								r["Text"] = keyNew;
							}
						}
						catch(Exception){}
					}
				}
				catch(Exception){}
			}

			if(keyTable.Equals("Component"))
			{
				foreach(DataRow r in project.Tables["_Validation"].Rows)
				{
					if(r["Category"].ToString().Equals("Formatted"))
					{
						string table = r["Table"].ToString();
						string col = r["Column"].ToString();
						if(project.Tables.Contains(table))
						{
							foreach(DataRow r2 in project.Tables[table].Rows)
							{
								try
								{
									string val = r2[col].ToString();
									// Formatted text refers to a component as [$key]; e.g. [$Main]
									// becomes [$Core] when Main is renamed to Core.
									r2[col] = val.Replace("[$" + keyOld + "]", "[$" + keyNew + "]");
								}
								catch(Exception){}
							}
						}
					}
					
					if(r["Category"].ToString().Equals("Condition"))
					{
						string table = r["Table"].ToString();
						string col = r["Column"].ToString();
						if(project.Tables.Contains(table))
						{
							foreach(DataRow r2 in project.Tables[table].Rows)
							{
								try
								{
									string val = r2[col].ToString();
									val = System.Text.RegularExpressions.Regex.Replace(val, "<\\$" + keyOld + ">", "$" + keyNew);
									val = System.Text.RegularExpressions.Regex.Replace(val, "<\\?" + keyOld + ">", "?" + keyNew);
									r2[col] = val;
								}
								catch(Exception){}
							}
						}
					}
				}

			}

			if(keyTable.Equals("CustomAction"))
			{

				foreach(DataRow r in project.Tables["_Validation"].Rows)
				{
					// Every column named Action, such as those of the sequence tables, gets exact
					// matches renamed.
					if(r["Column"].ToString().Equals("Action"))
					{
						string table = r["Table"].ToString();
						string col = r["Column"].ToString();
						if(project.Tables.Contains(table))
						{
							foreach(DataRow r2 in project.Tables[table].Rows)
							{
								try
								{
									string val = r2[col].ToString();
									if(val.Equals(keyOld))
									{
										r2[col] = keyNew;
									}
								}
								catch(Exception){}
							}
						}
					}
				}
			}

			if(keyTable.Equals("Directory"))
			{
				// Child folders point at the renamed folder through Directory_Parent.
				DataRow[] parents = project.Tables["Directory"].Select("Directory_Parent='" + keyOld + "'");
				if(parents != null)
				{
					foreach(DataRow r in parents)
					{
						r["Directory_Parent"] = keyNew;
					}
				}
			}

			if(keyTable.Equals("Property") || keyTable.Equals("Directory"))
			{
				if(project.Tables.Contains("CustomAction"))
				{
					foreach(DataRow r in project.Tables["CustomAction"].Rows)
					{
						if(r["Type"].ToString().Equals("50") || r["Type"].ToString().Equals("34") || r["Type"].ToString().Equals("53") || r["Type"].ToString().Equals("54") || r["Type"].ToString().Equals("51") || r["Type"].ToString().Equals("35"))
						{
							try
							{
								string val = r["Source"].ToString();
								if(val.Equals(keyOld))
								{
									r["Source"] = keyNew;
								}
							}
							catch(Exception){}
						}
					}
				}

				foreach(DataRow r in project.Tables["_Validation"].Rows)
				{
					if(r["Category"].ToString().Equals("Formatted"))
					{
						string table = r["Table"].ToString();
						string col = r["Column"].ToString();
						if(project.Tables.Contains(table))
						{
							foreach(DataRow r2 in project.Tables[table].Rows)
							{
								try
								{
									string val = r2[col].ToString();
									// E.g. renaming INSTALLDIR to APPDIR turns [INSTALLDIR]bin
									// into [APPDIR]bin.
									r2[col] = val.Replace("[" + keyOld + "]", "[" + keyNew + "]");
								}
								catch(Exception){}
							}
						}
					}

					if(r["Category"].ToString().Equals("Condition"))
					{
						string table = r["Table"].ToString();
						string col = r["Column"].ToString();
						if(project.Tables.Contains(table))
						{
							foreach(DataRow r2 in project.Tables[table].Rows)
							{
								try
								{
									string val = r2[col].ToString();
									val = System.Text.RegularExpressions.Regex.Replace(val, "<" + keyOld + ">", keyNew);
									r2[col] = val;
								}
								catch(Exception){}
							}
						}
					}
				}
			}

			if(keyTable.Equals("File"))
			{
				if(project.Tables.Contains("CustomAction"))
				{
					foreach(DataRow r in project.Tables["CustomAction"].Rows)
					{
						if(r["Type"].ToString().Equals("17") || r["Type"].ToString().Equals("18") || r["Type"].ToString().Equals("21") || r["Type"].ToString().Equals("22"))
						{
							try
							{
								string val = r["Source"].ToString();
								if(val.Equals(keyOld))
								{
									r["Source"] = keyNew;
								}
							}
							catch(Exception){}
						}
					}
				}

				foreach(DataRow r in project.Tables["_Validation"].Rows)
				{
					if(r["Category"].ToString().Equals("Formatted"))
					{
						string table = r["Table"].ToString();
						string col = r["Column"].ToString();
						if(project.Tables.Contains(table))
						{
							foreach(DataRow r2 in project.Tables[table].Rows)
							{
								try
								{
									string val = r2[col].ToString();
									// Both the [#key] and [!key] forms of a file reference are
									// rewritten.
									val = val.Replace("[#" + keyOld + "]", "[#" + keyNew + "]");
									r2[col] = val.Replace("[!" + keyOld + "]", "[!" + keyNew + "]");
								}
								catch(Exception){}
							}
						}
					}
				}
			}
			
			if(keyTable.Equals("Feature"))
			{
				try
				{
					foreach(DataRow r in project.Tables["Shortcut"].Select("Target='" + keyOld + "'"))
					{
						r["Target"] = keyNew;
					}
				}
				catch(Exception){}
			}

			if(keyTable.Equals("Dialog"))
			{
				// The same key in and out needs no work.
				if(!keyOld.Equals(keyNew))
				{
					DataRow[] ret = project.Tables["ControlEvent"].Select("Event='NewDialog' AND Argument='" + keyOld + "'");
					if(ret != null)
					{
						foreach(DataRow r in ret)
						{
							r["Argument"] = keyNew;
						}
					}
					ret = project.Tables["ControlEvent"].Select("Event='SpawnDialog' AND Argument='" + keyOld + "'");
					if(ret != null)
					{
						foreach(DataRow r in ret)
						{
							r["Argument"] = keyNew;
						}
					}
					ret = project.Tables["ControlEvent"].Select("Event='SpawnWaitDialog' AND Argument='" + keyOld + "'");
					if(ret != null)
					{
						foreach(DataRow r in ret)
						{
							r["Argument"] = keyNew;
						}
					}
				}
			}
			//Now... update foreign keys.
			foreach(DataRow r in project.Tables["_Validation"].Rows)
			{
				// KeyTable may list several tables separated by semicolons, and KeyColumn is the
				// 1-based position of the key in that table; only rows pointing at keyColumn are
				// rewritten.
				if(r["KeyTable"] != null && r["KeyColumn"] != null)
				{
					string[] keyTables = r["KeyTable"].ToString().Split(';');
					StringCollection c = new StringCollection();
					c.AddRange(keyTables);
					if(c.Contains(keyTable))
					{
						int col = int.Parse(r["KeyColumn"].ToString());
						if(keyColumn == col)
						{
							string table = r["Table"].ToString();
							string col2 = r["Column"].ToString();
							if(project.Tables.Contains(table))
							{
								foreach(DataRow r2 in project.Tables[table].Select(col2 + "='" + keyOld + "'"))
								{
									try
									{
										r2[col2] = keyNew;
									}
									catch(Exception){}
								}
							}
						}
					}
				}
			}
		}
		#endregion

		#region UpdateCtl
		/// <summary>
		/// Renames references to control keyOld in dialog to ctlName, using the stored Control key
		/// (column 1) of the row found. Tab order, the dialog's first, default and cancel controls,
		/// conditions, events and event mappings are limited to this dialog, while Billboard keys
		/// and BBControl billboard references with the old name are rewritten across the whole
		/// project. Nothing happens if the control is missing or the name is unchanged.
		/// </summary>
		public static void UpdateCtl(DataSet project, string dialog, string keyOld, string ctlName)
		{
			DataRow[] d = project.Tables["Control"].Select("Dialog_='" + dialog + "' AND Control='" + keyOld + "'");
			if(d != null && d.Length > 0)
			{
				DataRow r = d[0];
				if(!r[1].ToString().Equals(ctlName))
				{
					DataRow[] sbsl = project.Tables["Control"].Select("Control_Next='" + r[1].ToString() + "' AND Dialog_='" + dialog + "'");
					if(sbsl != null)
					{
						foreach(DataRow sb in sbsl)
						{
							sb["Control_Next"] = ctlName;
						}
					}
					sbsl = project.Tables["Dialog"].Select("Control_First='" + r[1].ToString() + "' AND Dialog='" + dialog + "'");
					if(sbsl != null)
					{
						foreach(DataRow sb in sbsl)
						{
							sb["Control_First"] = ctlName;
						}
					}
					sbsl = project.Tables["Dialog"].Select("Control_Default='" + r[1].ToString() + "' AND Dialog='" + dialog + "'");
					if(sbsl != null)
					{
						foreach(DataRow sb in sbsl)
						{
							sb["Control_Default"] = ctlName;
						}
					}
					sbsl = project.Tables["Dialog"].Select("Control_Cancel='" + r[1].ToString() + "' AND Dialog='" + dialog + "'");
					if(sbsl != null)
					{
						foreach(DataRow sb in sbsl)
						{
							sb["Control_Cancel"] = ctlName;
						}
					}
					sbsl = project.Tables["ControlCondition"].Select("Control_='" + r[1].ToString() + "' AND Dialog_='" + dialog + "'");
					if(sbsl != null)
					{
						foreach(DataRow sb in sbsl)
						{
							sb["Control_"] = ctlName;
						}
					}
					sbsl = project.Tables["ControlEvent"].Select("Control_='" + r[1].ToString() + "' AND Dialog_='" + dialog + "'");
					if(sbsl != null)
					{
						foreach(DataRow sb in sbsl)
						{
							sb["Control_"] = ctlName;
						}
					}
					sbsl = project.Tables["EventMapping"].Select("Control_='" + r[1].ToString() + "' AND Dialog_='" + dialog + "'");
					if(sbsl != null)
					{
						foreach(DataRow sb in sbsl)
						{
							sb["Control_"] = ctlName;
						}
					}
					sbsl = project.Tables["Billboard"].Select("Billboard='" + r[1].ToString() + "'");
					if(sbsl != null)
					{
						foreach(DataRow sb in sbsl)
						{
							sb["Billboard"] = ctlName;
						}
					}
					sbsl = project.Tables["BBControl"].Select("Billboard_='" + r[1].ToString() + "'");
					if(sbsl != null)
					{
						foreach(DataRow sb in sbsl)
						{
							sb["Billboard_"] = ctlName;
						}
					}
				}
			}
		}
		#endregion

		#region Properties Menu Item
		/// <summary>
		/// Appends a separator and a Properties button with the embedded icon; the button keeps
		/// mainForm in Tag for its click handler. DelPropertiesItem expects these two to still be
		/// the last items.
		/// </summary>
		public static void AddPropertiesItem(CommandContextMenu menu, IMainForm mainForm)
		{
			menu.Items.Add(new CommandBarSeparatorItem());
			CommandBarButtonItem item = new CommandBarButtonItem();
			item.Image = Image.FromStream(Assembly.GetAssembly(typeof(Utility)).GetManifestResourceStream("Cylerio.ObleNix.Library.Properties.png"));
			item.Text = "&Properties";
			item.Tag = mainForm;
			item.Click += new EventHandler(Properties_Click);
			menu.Items.Add(item);
		}

		/// <summary>
		/// Removes the last two items, which must be the pair AddPropertiesItem added.
		/// </summary>
		public static void DelPropertiesItem(CommandContextMenu menu)
		{
			menu.Items.RemoveAt(menu.Items.Count - 1);
			menu.Items.RemoveAt(menu.Items.Count - 1);
		}

		/// <summary>
		/// Shows the Properties pane, brings it into view if it is auto-hidden, and puts focus on
		/// the property grid.
		/// </summary>
		private static void Properties_Click(object sender, EventArgs e)
		{
			CommandBarItem item = (CommandBarItem)sender;
			IMainForm mainForm = item.Tag as IMainForm;
			mainForm.DockingManager.ShowDockObject(mainForm.GetDockContent("Properties"));
			mainForm.DockingManager.BringAutoHideIntoView(mainForm.GetDockContent("Properties"));
			mainForm.PropertyGrid.Focus();
		}
		#endregion

		#region AttachEditMenu / DetachEditMenus
		/// <summary>
		/// Clears Ctrl+X, Ctrl+C, Ctrl+V and Del from the menu buttons and parks each one in the
		/// item's Tag, so those keys reach a label being edited instead of firing the menu command.
		/// Items whose Tag holds something else are left alone, so that Tag isn't overwritten.
		/// </summary>
		public static void DisableItemShortcuts(CommandBarItemCollection items)
		{
			foreach(CommandBarItem item in items)
			{
				if(item is CommandBarButtonItem)
				{
					if(item.Tag == null || item.Tag is Shortcut)
					{
						Shortcut s = ((CommandBarButtonItem)item).Shortcut;
						if(s == Shortcut.CtrlX || s == Shortcut.CtrlV || s == Shortcut.CtrlC || s == Shortcut.Del)
						{
							((CommandBarButtonItem)item).Shortcut = Shortcut.None;
							item.Tag = s;
						}
					}
				}
			}
		}

		/// <summary>
		/// Restores the shortcuts parked by DisableItemShortcuts; the Shortcut stays in Tag, so a
		/// later disable finds it again.
		/// </summary>
		public static void EnableItemShortcuts(CommandBarItemCollection items)
		{
			foreach(CommandBarItem item in items)
			{
				if(item is CommandBarButtonItem)
				{
					if(item.Tag is Shortcut)
					{
						((CommandBarButtonItem)item).Shortcut = (Shortcut)item.Tag;
					}
				}
			}
		}

		/// <summary>
		/// Hooks label editing on every TreeView and ListView under rootCtl, recursively, so each
		/// edit turns the edit shortcuts off and the end of the edit turns them back on.
		/// </summary>
		private static void AttachLabelEditHandlers(Control rootCtl)
		{
			if(rootCtl is TreeView)
			{
				((TreeView)rootCtl).BeforeLabelEdit += new NodeLabelEditEventHandler(Utility_BeforeLabelEditTV);
                ((TreeView)rootCtl).AfterLabelEdit += new NodeLabelEditEventHandler(Utility_AfterLabelEditTV);
			}

			if(rootCtl is ListView)
			{
				((ListView)rootCtl).BeforeLabelEdit += new LabelEditEventHandler(Utility_BeforeLabelEditLV);
				((ListView)rootCtl).AfterLabelEdit += new LabelEditEventHandler(Utility_AfterLabelEditLV);
			}

			foreach(Control c in rootCtl.Controls)
			{
				AttachLabelEditHandlers(c);
			}
		}

		private static void Utility_AfterLabelEditLV(object sender, LabelEditEventArgs e)
		{
			// Items[1] of the main menu is the menu whose shortcuts are toggled, the same item
			// AttachEditMenu fills.
			Utility.EnableItemShortcuts(((CommandBarButtonItem)MainForm.MainMenu.Items[1]).Items);
		}

		private static void Utility_BeforeLabelEditLV(object sender, LabelEditEventArgs e)
		{
			Utility.DisableItemShortcuts(((CommandBarButtonItem)MainForm.MainMenu.Items[1]).Items);
		}

		private static void Utility_AfterLabelEditTV(object sender, NodeLabelEditEventArgs e)
		{
			Utility.EnableItemShortcuts(((CommandBarButtonItem)MainForm.MainMenu.Items[1]).Items);
		}

		private static void Utility_BeforeLabelEditTV(object sender, NodeLabelEditEventArgs e)
		{
			Utility.DisableItemShortcuts(((CommandBarButtonItem)MainForm.MainMenu.Items[1]).Items);
		}

		/// <summary>
		/// Unhooks the handlers AttachLabelEditHandlers added; removal works because delegates to
		/// the same static method compare equal.
		/// </summary>
		private static void DetachLabelEditHandlers(Control rootCtl)
		{
			if(rootCtl is TreeView)
			{
				((TreeView)rootCtl).BeforeLabelEdit -= new NodeLabelEditEventHandler(Utility_BeforeLabelEditTV);
				((TreeView)rootCtl).AfterLabelEdit -= new NodeLabelEditEventHandler(Utility_AfterLabelEditTV);
			}

			if(rootCtl is ListView)
			{
				((ListView)rootCtl).BeforeLabelEdit -= new LabelEditEventHandler(Utility_BeforeLabelEditLV);
				((ListView)rootCtl).AfterLabelEdit -= new LabelEditEventHandler(Utility_AfterLabelEditLV);
			}

			foreach(Control c in rootCtl.Controls)
			{
				DetachLabelEditHandlers(c);
			}
		}

		/// <summary>
		/// Appends a separator and the given context menu's items to the main menu's second item,
		/// and hooks label editing in the central control; BeginInit and EndInit bracket the
		/// changes.
		/// </summary>
		public static void AttachEditMenu(IMainForm mainForm, CommandContextMenu menu)
		{
			mainForm.MainMenu.BeginInit();
			CommandBarButtonItem btn = mainForm.MainMenu.Items[1] as CommandBarButtonItem;
			if(btn != null)
			{
				CommandBarItemCollection items = btn.Items;
				items.Add(new CommandBarSeparatorItem());

				foreach(CommandBarItem item in menu.Items)
				{
					items.Add(item);
				}
			}

			AttachLabelEditHandlers(mainForm.CentralControl);
			mainForm.MainMenu.EndInit();
		}

		/// <summary>
		/// Undoes AttachEditMenu: unhooks label editing and removes every item after the first two
		/// of the main menu's second item, so that menu must keep exactly two fixed entries.
		/// </summary>
		public static void DetachEditMenus(IMainForm mainForm)
		{
			mainForm.MainMenu.BeginInit();

			DetachLabelEditHandlers(mainForm.CentralControl);

			CommandBarButtonItem btn = mainForm.MainMenu.Items[1] as CommandBarButtonItem;
			if(btn != null)
			{
				CommandBarItemCollection items = btn.Items;
				while(items.Count > 2)
				{
					items.RemoveAt(2);
				}
			}
			mainForm.MainMenu.EndInit();
		}
		#endregion

		#region GetMaxSequence
		/// <summary>
		/// Next free File sequence, the first gap in 1, 2, 3… among File rows sorted by Sequence;
		/// e.g. 1, 2, 4 gives 3, and 1, 2, 3 gives 4. No files gives 1, and rows whose Sequence
		/// won't parse are skipped.
		/// </summary>
		public static int GetMaxSequence()
		{
			int seq = 1;
			int i;
			DataRow[] result = CurrentProject.Tables["File"].Select("", "Sequence");
			if(result != null && result.Length > 0)
			{
				foreach(DataRow r in result)
				{
					try
					{
						i = int.Parse(r["Sequence"].ToString());
						if(i != seq)
						{
							break;
						}
					}
					catch(Exception){continue;}
					seq++;
				}
			}
			return seq;
		}
		#endregion

		#region ValidateField
		/// <summary>
		/// Checks a value against the _Validation rows for table and col and throws on the first
		/// breach: a missing value in a non-nullable column, an integer outside MinValue to
		/// MaxValue, a category rule, or a value outside Set. Empty values skip every check but the
		/// null one, and a project without _Validation accepts anything.
		/// </summary>
		public static void ValidateField(DataSet project, string table, string col, object data)
		{
			if(project.Tables.Contains("_Validation"))
			{
				foreach(DataRow r in project.Tables["_Validation"].Rows)
				{
					if(r["Table"].ToString().Equals(table) && r["Column"].ToString().Equals(col))
					{
						if(r["Nullable"] != null)
						{
							if(r["Nullable"].ToString().Equals("N") && (data == null || data.ToString().Length <= 0))
							{
								throw new ArgumentNullException(col, @"Value cannot be null.");
							}
						}
						if(data != null && data.ToString().Length > 0)
						{
							if(r["MinValue"] != null)
							{
								if(r["MinValue"].ToString() != null && r["MinValue"].ToString().Length > 0)
								{
									// Min and max are compared as ints, so data must parse as an
									// int whenever either is given; e.g. 5 against a MinValue of
									// 10 throws.
									if(int.Parse(r["MinValue"].ToString()) > int.Parse(data.ToString()))
									{
										throw new ArgumentOutOfRangeException(col, data, @"Value must be greater than or equal to " + r["MinValue"].ToString() + ".");
									}
								}
							}
							if(r["MaxValue"] != null)
							{
								if(r["MaxValue"].ToString() != null && r["MaxValue"].ToString().Length > 0)
								{
									if(int.Parse(r["MaxValue"].ToString()) < int.Parse(data.ToString()))
									{
										throw new ArgumentOutOfRangeException(col, data, @"Value must be less than or equal to " + r["MaxValue"].ToString() + ".");
									}
								}
							}
							if(r["Category"] != null)
							{
								switch(r["Category"].ToString())
								{
									case "UpperCase":
										if(!data.ToString().ToUpper().Equals(data.ToString()))
										{
											throw new ArgumentException(@"Value must be uppercase.", col);
										}
										break;

									case "LowerCase":
										if(!data.ToString().ToLower().Equals(data.ToString()))
										{
											throw new ArgumentException(@"Value must be lowercase.", col);
										}
										break;

									case "Integer":
										// The Integer category allows -32,767 to 32,767.
										int i = int.Parse(data.ToString());
										if(i < -32767)
										{
											throw new ArgumentOutOfRangeException(col, data, @"Value may not be lower than -32,767.");
										}
										else if(i > Int16.MaxValue)
										{
											throw new ArgumentOutOfRangeException(col, data, @"Value may not be greater than 32,767.");
										}
										break;

									case "Identifier":
									{
										String test = data.ToString();
										for(int i2 = 0; i2 < test.Length; i2++)
										{
											char c = test[i2];
											if((c < 'A' || c > 'Z') && (c < 'a' || c > 'z') && (c < '0' || c > '9') && c != '_' && c != '.')
											{
												throw new ArgumentOutOfRangeException(col, data, @"Value contains characters that are not permitted. Character in question: " + c);
											}
										}
										// An identifier may not start with a digit or a period;
										// letters, digits, _ and . are allowed elsewhere, and the
										// Property case further down also allows %.
										if(data.ToString()[0] >= '0' && data.ToString()[0] <= '9' || data.ToString()[0] == '.')
										{
											throw new ArgumentException(@"Identifier names cannot start with a digit or a period.", col);
										}
										break;
									}
									case "Property":
									{
										String test = data.ToString();
										for(int i2 = 0; i2 < test.Length; i2++)
										{
											char c = test[i2];
											if((c < 'A' || c > 'Z') && (c < 'a' || c > 'z') && (c < '0' || c > '9') && c != '_' && c != '.' && c != '%')
											{
												throw new ArgumentOutOfRangeException(col, data, @"Value contains characters that are not permitted. Character in question: " + c);
											}
										}
										if(data.ToString()[0] >= '0' && data.ToString()[0] <= '9' || data.ToString()[0] == '.')
										{
											throw new ArgumentException(@"Identifier names cannot start with a digit or a period.", col);
										}
										break;
									}
									case "GUID":
										// A GUID must already be in upper-case braced form, so a
										// lower-case GUID that Guid can parse still fails the
										// compare.
										Guid g = new Guid(data.ToString());
										if(!g.ToString("B").ToUpper().Equals(data.ToString()))
										{
											throw new ArgumentException(@"Value must be a valid GUID.", col);
										}
										break;

									case "Version":
										// The Version constructor throws on text that isn't a
										// dotted version, and that is the check that matters here.
										Version v = new Version(data.ToString());
										if(v.Major < 0)
										{
											throw new ArgumentException(@"This should never occur.", col);
										}
										break;

									default:
										break;
								}
							}

							if(r["Set"] != null)
							{
								if(r["Set"].ToString().Length > 0)
								{
									// Set holds the allowed values separated by semicolons, and
									// the compare is exact and case-sensitive.
									string[] mySet = r["Set"].ToString().Split(';');
									StringCollection coll = new StringCollection();
									coll.AddRange(mySet);
									if(coll.Count > 0)
									{
										if(!coll.Contains(data.ToString()))
										{
											throw new ArgumentException(@"The specified value is not permitted.", col);
										}
									}
								}
							}
						}
					}
				}
			}
		}
		#endregion

		#region AutoCreateDir
		/// <summary>
		/// Adds a Directory row for id under parent unless one exists; a DefaultDir of . places it
		/// at its parent's location. Errors are swallowed.
		/// </summary>
		public static void AutoCreateDir(string id, string parent)
		{
			try
			{
				string dir = id;
				if(CurrentProject.Tables["Directory"].Select("Directory='" + dir + "'") != null && CurrentProject.Tables["Directory"].Select("Directory='" + dir + "'").Length > 0)
				{
					return;
				}
				CurrentProject.Tables["Directory"].Rows.Add(new object[]{dir, parent, "."});
			}
			catch(Exception) {}
		}
		#endregion

		#region AddToSecure / RemoveFromSecure
		/// <summary>
		/// Appends property to the semicolon list in SecureCustomProperties, creating the property
		/// row when it is absent; a name already listed is added again.
		/// </summary>
		public static void AddToSecure(string property)
		{
			DataSet ds = CurrentProject;
			DataRow[] r = ds.Tables["Property"].Select("Property='SecureCustomProperties'");
			if(r.Length > 0)
			{
				r[0]["Value"] = r[0]["Value"].ToString() + ";" + property;
			}
			else
			{
				ds.Tables["Property"].Rows.Add(new object[]{"SecureCustomProperties", property});
			}
		}

		/// <summary>
		/// Removes property from the SecureCustomProperties list. At the start of the list only the
		/// name is cut, and further in the name with its leading semicolon is cut; e.g. A;B;C minus
		/// B gives A;C. An emptied list deletes the property row.
		/// </summary>
		public static void RemoveFromSecure(string property)
		{
			DataSet ds = CurrentProject;
			DataRow[] r = ds.Tables["Property"].Select("Property='SecureCustomProperties'");
			if(r.Length > 0)
			{
				// The match is by substring, so the first occurrence found decides the position.
				int index = r[0]["Value"].ToString().IndexOf(property);
				int len = property.Length;
				if(index > 0)
				{
					index = r[0]["Value"].ToString().IndexOf(";" + property);
					len = property.Length + 1;
				}
				if(index > -1)
				{
					string newVal = r[0]["Value"].ToString().Remove(index, len);
					if(newVal != null && newVal.Length > 0) r[0]["Value"] = newVal;
					else
					{
						r[0].Delete();
						ds.Tables["Property"].AcceptChanges();
					}
				}
			}
		}
		#endregion
	}
}
