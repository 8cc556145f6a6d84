/*
 * Holds one application search for a property grid: a named search, the public property that gets
 * its result, and five locator sub-objects for the component, registry, .ini file, folder and file
 * searches. Each locator carries its own enable flag, which starts off false, and its ToString
 * shows "(none)" while disabled, so the grid's collapsed line tells at a glance which locators are
 * on. The parent exposes the locators through get-only properties with ExpandableObjectConverter,
 * so the grid expands and edits them in place. Setters for names, counts and version strings check
 * their input and throw on bad values rather than storing them.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Converters;

namespace Cylerio.ObleNix.UI
{
	#region ObjAppSearch

	/// <summary>
	/// One application search (CCAppSearch, AppSearchWiz): the AppSearch row (Property,
	/// Signature_) and the locators filed under the same signature name. Each locator is a
	/// sub-object that is written only while its Enable flag is on: CompLocator (Component),
	/// RegLocator (Registry), IniLocator (INI), DrLocator (FilesOrFolders) and Signature
	/// (FileCriteria).
	/// </summary>
	public class ObjAppSearch : Cylerio.ObleNix.Library.GridObject
	{
		/// <summary>
		/// Null until Name is first set, and ToString returns it, so a new search shows no text.
		/// </summary>
		private string _name;
		private string _property;
		/// <summary>
		/// Each locator is created with the search and never replaced, since the properties below
		/// have no setters.
		/// </summary>
		private ObjAppSearchComponent _component = new ObjAppSearchComponent();
		private ObjAppSearchRegistry _registry = new ObjAppSearchRegistry();
		private ObjAppSearchIni _ini = new ObjAppSearchIni();
		private ObjAppSearchFolder _filesorfolders = new ObjAppSearchFolder();
		private ObjAppSearchFile _filecriteria = new ObjAppSearchFile();

		public ObjAppSearch()
		{
		}

		[Category("Search")]
		[Description("The name of this search (its signature). This must be unique.")]
		public string Name
		{
			get { return _name; }
			set
			{
				// Empty strings count as missing too and raise ArgumentNullException, leaving the
				// old name in place.
				if (value == null || value.Length <= 0)
					throw new ArgumentNullException("Name", "Value cannot be null.");
				_name = value;
			}
		}

		[Category("Search")]
		[Description("The public property that receives the result of the search. Must be all capitals.")]
		public string Property
		{
			// Null until a value has been set; after that it is always upper case.
			get { return _property; }
			set
			{
				if (value == null || value.Length <= 0)
					throw new ArgumentNullException("Property", "Value cannot be null.");
				// Stored upper-cased whatever the input, so "myfolder" becomes "MYFOLDER".
				_property = value.ToUpper();
			}
		}

		[Category("Locators")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Description("Search for an installed component (CompLocator table).")]
		public ObjAppSearchComponent Component
		{
			// Returns the live object, so edits made through it change this search directly.
			get { return _component; }
		}

		[Category("Locators")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Description("Search the registry (RegLocator table).")]
		public ObjAppSearchRegistry Registry
		{
			get { return _registry; }
		}

		[Category("Locators")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Description("Search an .ini file (IniLocator table).")]
		public ObjAppSearchIni INI
		{
			get { return _ini; }
		}

		[Category("Locators")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[FriendlyDisplayName("Files or folders")]
		[Description("Search a folder tree (DrLocator table).")]
		public ObjAppSearchFolder FilesOrFolders
		{
			get { return _filesorfolders; }
		}

		[Category("Locators")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[FriendlyDisplayName("File criteria")]
		[Description("The file to look for and the criteria it must meet (Signature table).")]
		public ObjAppSearchFile FileCriteria
		{
			get { return _filecriteria; }
		}

		public override string ToString()
		{
			return _name;
		}
	}

	#endregion

	#region Locators

	/// <summary>
	/// CompLocator: finds a component by its ComponentId; Type 0 gives the component's folder,
	/// 1 its key path.
	/// </summary>
	public class ObjAppSearchComponent : Cylerio.ObleNix.Library.GridObject
	{
		/// <summary>
		/// False by default, like every locator's flag here, so a new search starts with no locator
		/// on.
		/// </summary>
		private bool _enable;
		private Guid _componentid;
		/// <summary>
		/// On by default, so a new component locator returns the folder rather than the key path.
		/// </summary>
		private bool _findcomponentdirectory = true;

		[Description("Search for an installed component.")]
		public bool Enable
		{
			get { return _enable; }
			set { _enable = value; }
		}

		[FriendlyDisplayName("Component ID")]
		[Description("The component code (GUID) of the component to look for.")]
		[Editor(typeof(GuidTypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(GuidTypeConverter))]
		public Guid ComponentId
		{
			get { return _componentid; }
			set { _componentid = value; }
		}

		[FriendlyDisplayName("Find component directory")]
		[Description("True returns the folder of the component's key path, false the key path itself.")]
		public bool FindComponentDirectory
		{
			get { return _findcomponentdirectory; }
			set { _findcomponentdirectory = value; }
		}

		public override string ToString()
		{
			// The "B" format writes the GUID in braces with hyphens; ToUpper then turns its hex
			// letters into capitals.
			return _enable ? _componentid.ToString("B").ToUpper() : "(none)";
		}
	}

	/// <summary>
	/// RegLocator: a registry value under Root\KeyPath; Type says how the value is read.
	/// </summary>
	public class ObjAppSearchRegistry : Cylerio.ObleNix.Library.GridObject
	{
		private bool _enable;
		private RegRoot _root = RegRoot.LocalMachine;
		private string _keypath;
		private string _valuename;
		/// <summary>
		/// Raw value unless changed, read under the LocalMachine root set above.
		/// </summary>
		private LocType _type = LocType.RawValue;

		[Description("Search the registry.")]
		public bool Enable
		{
			get { return _enable; }
			set { _enable = value; }
		}

		[Description("The registry root of the key.")]
		public RegRoot Root
		{
			get { return _root; }
			set { _root = value; }
		}

		/// <summary>
		/// Neither KeyPath nor ValueName is checked; a null ValueName is kept as null.
		/// </summary>
		[FriendlyDisplayName("Key path")]
		[Description("The key below the root, for example SOFTWARE\\Company\\Product.")]
		public string KeyPath
		{
			get { return _keypath; }
			set { _keypath = value; }
		}

		[FriendlyDisplayName("Value name")]
		[Description("The name of the value. Leave blank for the default value.")]
		public string ValueName
		{
			get { return _valuename; }
			set { _valuename = value; }
		}

		[Description("Whether the value is a directory, a file name or a raw value.")]
		public LocType Type
		{
			get { return _type; }
			set { _type = value; }
		}

		public override string ToString()
		{
			// With Root LocalMachine and KeyPath SOFTWARE\App this gives
			// "LocalMachine\SOFTWARE\App"; ValueName is left out of the display.
			return _enable ? _root.ToString() + "\\" + _keypath : "(none)";
		}
	}

	/// <summary>
	/// IniLocator: a key of a section of an .ini file in the Windows folder; Field picks a
	/// comma-separated field of the value (0 = the whole value).
	/// </summary>
	public class ObjAppSearchIni : Cylerio.ObleNix.Library.GridObject
	{
		private bool _enable;
		private string _inifile;
		private string _section;
		private string _key;
		private int _field;
		private IniLocType _type = IniLocType.RawValue;

		[Description("Search an .ini file.")]
		public bool Enable
		{
			get { return _enable; }
			set { _enable = value; }
		}

		[FriendlyDisplayName("INI file")]
		[Description("The name of the .ini file (in the Windows folder).")]
		public string IniFile
		{
			get { return _inifile; }
			set { _inifile = value; }
		}

		[Description("The section of the .ini file.")]
		public string Section
		{
			get { return _section; }
			set { _section = value; }
		}

		[Description("The key within the section.")]
		public string Key
		{
			get { return _key; }
			set { _key = value; }
		}

		[Description("The comma-separated field of the value to read; 0 reads the whole value.")]
		public int Field
		{
			get { return _field; }
			set
			{
				// Negative fields are refused with ArgumentOutOfRangeException and the old value
				// stays; 0 is allowed and is the default.
				if (value < 0)
					throw new ArgumentOutOfRangeException("Field", "Value cannot be negative.");
				_field = value;
			}
		}

		[Description("Whether the value is a directory, a file name or a raw value.")]
		public IniLocType Type
		{
			get { return _type; }
			set { _type = value; }
		}

		public override string ToString()
		{
			// For file win.ini, section Sec and key Key this gives "win.ini [Sec] Key".
			return _enable ? _inifile + " [" + _section + "] " + _key : "(none)";
		}
	}

	/// <summary>
	/// DrLocator: a folder below Parent (another signature, or none for all fixed drives),
	/// searched Depth levels deep.
	/// </summary>
	public class ObjAppSearchFolder : Cylerio.ObleNix.Library.GridObject
	{
		private bool _enable;
		private string _parent;
		private string _path;
		private int _depth;

		[Description("Search for a folder, or for the file below under a folder.")]
		public bool Enable
		{
			get { return _enable; }
			set { _enable = value; }
		}

		[Description("The signature of the parent folder's search. Leave blank to search all fixed drives.")]
		public string Parent
		{
			get { return _parent; }
			set { _parent = value; }
		}

		[Description("The path of the folder to look for, below the parent.")]
		public string Path
		{
			get { return _path; }
			set { _path = value; }
		}

		[Description("The number of folder levels below the path to search.")]
		public int Depth
		{
			get { return _depth; }
			set
			{
				// Negative depths throw and keep the old depth; 0, the default, is accepted.
				if (value < 0)
					throw new ArgumentOutOfRangeException("Depth", "Value cannot be negative.");
				_depth = value;
			}
		}

		public override string ToString()
		{
			// Only the path shows; Parent is left out of the display.
			return _enable ? _path : "(none)";
		}
	}

	/// <summary>
	/// Signature: the file to look for and the version, size, date and language bounds it must
	/// meet; unset dates (DateTime.MinValue) are stored as null.
	/// </summary>
	public class ObjAppSearchFile : Cylerio.ObleNix.Library.GridObject
	{
		private bool _enablefilesearch;
		private string _filename;
		private string _minversion;
		private string _maxversion;
		private int _minsize;
		private int _maxsize;
		/// <summary>
		/// Both dates start at DateTime.MinValue, the unset mark.
		/// </summary>
		private DateTime _mindate = DateTime.MinValue;
		private DateTime _maxdate = DateTime.MinValue;
		/// <summary>
		/// Free text; the comma-separated ID format in the description is not checked here.
		/// </summary>
		private string _languages;

		[Description("Search for a file that meets these criteria.")]
		public bool EnableFileSearch
		{
			get { return _enablefilesearch; }
			set { _enablefilesearch = value; }
		}

		[FriendlyDisplayName("File name")]
		[Description("The name of the file to look for (short|long form allowed).")]
		public string FileName
		{
			get { return _filename; }
			set { _filename = value; }
		}

		[FriendlyDisplayName("Minimum version")]
		[Description("The lowest acceptable file version, for example 1.0.0.0.")]
		public string MinVersion
		{
			get { return _minversion; }
			set
			{
				// The Version object is built only to validate and is then dropped: it throws on a
				// malformed string, so "1.0" is stored but "1" or "1.x" throws and keeps the old
				// value; null and empty skip the check.
				if (value != null && value.Length > 0)
					new Version(value);
				_minversion = value;
			}
		}

		[FriendlyDisplayName("Maximum version")]
		[Description("The highest acceptable file version.")]
		public string MaxVersion
		{
			get { return _maxversion; }
			set
			{
				// Validated the same way as MinVersion.
				if (value != null && value.Length > 0)
					new Version(value);
				_maxversion = value;
			}
		}

		[FriendlyDisplayName("Minimum size")]
		[Description("The smallest acceptable file size, in bytes.")]
		public int MinSize
		{
			get { return _minsize; }
			// No range check: any int, negative included, is stored.
			set { _minsize = value; }
		}

		[FriendlyDisplayName("Maximum size")]
		[Description("The largest acceptable file size, in bytes.")]
		public int MaxSize
		{
			get { return _maxsize; }
			set { _maxsize = value; }
		}

		[FriendlyDisplayName("Minimum date")]
		[Description("The earliest acceptable modification date.")]
		public DateTime MinDate
		{
			get { return _mindate; }
			// Any DateTime is accepted; setting MinValue makes the date unset again.
			set { _mindate = value; }
		}

		[FriendlyDisplayName("Maximum date")]
		[Description("The latest acceptable modification date.")]
		public DateTime MaxDate
		{
			get { return _maxdate; }
			set { _maxdate = value; }
		}

		[Description("The languages the file must support, as comma-separated language IDs.")]
		public string Languages
		{
			get { return _languages; }
			set { _languages = value; }
		}

		public override string ToString()
		{
			// Shows the file name when the file search is on; the flag here is EnableFileSearch,
			// not Enable as on the other locators.
			return _enablefilesearch ? _filename : "(none)";
		}
	}

	#endregion
}
