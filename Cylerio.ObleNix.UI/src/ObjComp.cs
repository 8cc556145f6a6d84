/*
 * Holds the settings of one installer component as properties shown in a property grid, and
 * supplies the drop-down list for its KeyPath. Each setter stores a value only when it differs
 * from the current one, then raises a matching flag. The public ShouldSerialize methods return
 * those flags, so only values the user has changed count as set. Name and Directory reject null or
 * empty input. KeyPathStandardValuesConverter reads the component's Name, ODBCDataSource and
 * RegistryKeyPath to pick rows from a table of Utility.CurrentProject and offer their first column
 * as key path candidates.
 */
using System;
using Cylerio.ObleNix.Library;
using System.ComponentModel;
using System.Drawing.Design;
using Cylerio.ObleNix.Converters;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Component definition.
	/// </summary>
	public class ObjComp : Cylerio.ObleNix.Library.GridObject
	{
		/// <summary>
		/// Directory starts as "TARGETDIR" with its flag false, so the default shows as unmodified
		/// until the user picks another directory.
		/// </summary>
		private string _name,_directory = "TARGETDIR", _condition, _keypath;
		/// <summary>
		/// Starts as Guid.Empty, the default value of the struct.
		/// </summary>
		private Guid _uniqueid;
		/// <summary>
		/// These start false, which matches the DefaultValue(false) on each of their properties.
		/// </summary>
		private bool _onlyfromsource, _onlylocal, _registrykeypath, _isshareddll, _dontuninstall, _odbcdatasource, _transitive, _neveroverwrite,_is64bit;

		public ObjComp()
		{
		}

		#region Serialization control

		/// <summary>
		/// There is one flag per property. Each one is raised by its setter on the first real
		/// change and is read by the ShouldSerialize method of the same name. No shown code lowers
		/// a flag, so setting a value back to its default still leaves it marked as set.
		/// </summary>
		private bool shouldSerializeName = false;
		private bool shouldSerializeUniqueID = false;
		private bool shouldSerializeDirectory = false;
		private bool shouldSerializeOnlyFromSource = false;
		private bool shouldSerializeOnlyLocal = false;
		private bool shouldSerializeRegistryKeyPath = false;
		private bool shouldSerializeIsSharedDll = false;
		private bool shouldSerializeDontUninstall = false;
		private bool shouldSerializeODBCDataSource = false;
		private bool shouldSerializeTransitive = false;
		private bool shouldSerializeNeverOverwrite =false;
		private bool shouldSerializeIs64Bit = false;
		private bool shouldSerializeCondition = false;
		private bool shouldSerializeKeyPath = false;

		#endregion

		#region General

		/// <summary>
		/// Description, Category and FriendlyDisplayName decide how the grid labels and groups the
		/// property.
		/// </summary>
		[Description("Identifies this component."),Category("Component Properties")]
		public string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				// The comparison runs before validation. Assigning the current value does nothing,
				// so setting null while _name is still null throws nothing and leaves the flag
				// false.
				if (value != _name)
				{
					// An empty string is rejected the same way as null, both as
					// ArgumentNullException.
					if(value == null || value.Length <=0)
					{
						// The reported parameter name is "value", not the property name as in the
						// other classes.
						throw new ArgumentNullException("value","Value cannot be null.");
					}
					else
					{
						_name = value;
						shouldSerializeName = true;
					}
				}
			}
		}

		/// <summary>
		/// The grid uses the named converter to turn the Guid to and from text, and the named
		/// editor to edit it.
		/// </summary>
		[Description("A unique ID for this component. If you wish this to be a temporary component, leave this blank."),Category("Component Properties"),TypeConverter(typeof(Cylerio.ObleNix.Converters.GuidTypeConverter)),Editor(typeof(Cylerio.ObleNix.Converters.GuidTypeEditor), typeof(UITypeEditor))]
		[Cylerio.ObleNix.Library.FriendlyDisplayName("Unique identifier")]
		public Guid UniqueID
		{
			get
			{
				return this._uniqueid;
			}
			set
			{
				// Guid.Empty is the field default, so a blank ID needs no special handling here.
				if (value != _uniqueid)
				{
					_uniqueid = value;
					shouldSerializeUniqueID = true;
				}
			}
		}

		[Description("The directory where the component's files are installed."),Category("Component Properties"),TypeConverter(typeof(Cylerio.ObleNix.Converters.DirTypeConverter)),Editor(typeof(Cylerio.ObleNix.Converters.DirTypeEditorDropDown),typeof (System.Drawing.Design.UITypeEditor))]
		public string Directory
		{
			get
			{
				return this._directory;
			}
			set
			{
				// On a new instance, assigning "TARGETDIR" matches the initial value and leaves
				// the flag false.
				if (value != _directory)
				{
					if(value == null || value.Length <=0)
					{
						throw new ArgumentNullException("value","Cannot be null.");
					}
					else
					{
						_directory = value;
						shouldSerializeDirectory = true;
					}
				}
			}
		}

		/// <summary>
		/// Because ShouldSerializeOnlyFromSource exists, the grid asks it rather than comparing
		/// with DefaultValue. So true, then false again, still counts as set.
		/// </summary>
		[Description("Should this component only run from the original source?"),Category("Attributes"),FriendlyDisplayName("Run only from source"),DefaultValue(false)]
		public bool OnlyFromSource
		{
			get
			{
				return this._onlyfromsource;
			}
			set
			{
				if (value !=_onlyfromsource)
				{
					_onlyfromsource = value;
					shouldSerializeOnlyFromSource = true;
				}
			}
		}

		[Description("Should this component only run locally?"),Category("Attributes"),FriendlyDisplayName("Run only locally"),DefaultValue(false)]
		public bool OnlyLocal
		{
			get
			{
				return this._onlylocal;
			}
			set
			{
				if (value != _onlylocal)
				{
					_onlylocal = value;
					shouldSerializeOnlyLocal = true;
				}
			}
		}

		/// <summary>
		/// When true, and ODBCDataSource is false, the KeyPath drop-down lists rows from the
		/// Registry table.
		/// </summary>
		[Description("Is the value of the KeyPath a registry item? Set this to True for components containing entries into the HKEY_CURRENT_USER hive."),Category("Attributes"),DefaultValue(false),FriendlyDisplayName("Key path is registry item")]
		public bool RegistryKeyPath
		{
			get
			{
				return this._registrykeypath;
			}
			set
			{
				if (value!= _registrykeypath)
				{
					_registrykeypath = value;
					shouldSerializeRegistryKeyPath = true;
				}
			}
		}

		[Description("Is this component a shared DLL? If True, Installer will increase the reference count on the DLL when it is installed and decrease it when it is uninstalled."),Category("Attributes"),DefaultValue(false),FriendlyDisplayName("Is shared DLL")]
		public bool IsSharedDll
		{
			get
			{
				return this._isshareddll;
			}
			set
			{
				if (value != _isshareddll)
				{
					_isshareddll = value;
					shouldSerializeIsSharedDll = true;
				}
			}
		}

		[Description("If True, the component is installed but not uninstalled."),Category("Attributes"),DefaultValue(false),FriendlyDisplayName("Install but don't uninstall")]
		public bool DontUninstall
		{
			get
			{
				return this._dontuninstall;
			}
			set
			{
				if (value != _dontuninstall)
				{
					_dontuninstall = value;
					shouldSerializeDontUninstall = true;
				}
			}
		}

		/// <summary>
		/// When true, the KeyPath drop-down lists rows from the ODBCDataSource table, whatever
		/// RegistryKeyPath holds.
		/// </summary>
		[Description("Is the value of the KeyPath a data source?"),Category("Attributes"),DefaultValue(false),FriendlyDisplayName("Key path is data source")]
		public bool ODBCDataSource
		{
			get
			{
				return this._odbcdatasource;
			}
			set
			{
				if (value != _odbcdatasource)
				{
					_odbcdatasource = value;
					shouldSerializeODBCDataSource = true;
				}
			}
		}

		[Description("Should the installer reevaluate this component's condition upon a reinstall?"),Category("Attributes"),DefaultValue(false)]
		public bool Transitive
		{
			get
			{
				return this._transitive;
			}
			set
			{
				if (value != _transitive)
				{
					_transitive = value;
					shouldSerializeTransitive = true;
				}
			}
		}

		[Description("If True, Installer does not install or reinstall the component if a key path item for the component already exists. Use this flag only for components that consist of registry entries."),Category("Attributes"),DefaultValue(false),FriendlyDisplayName("Never overwrite")]
		public bool NeverOverwrite
		{
			get
			{
				return this._neveroverwrite;
			}
			set
			{
				if (value != _neveroverwrite)
				{
					_neveroverwrite = value;
					shouldSerializeNeverOverwrite = true;
				}
			}
		}

		[Description("Does this component contain 64-bit binaries?"),Category("Attributes"),DefaultValue(false),FriendlyDisplayName("Is 64-bit")]
		public bool Is64Bit
		{
			get
			{
				return this._is64bit;
			}
			set
			{
				if (value != _is64bit)
				{
					_is64bit = value;
					shouldSerializeIs64Bit = true;
				}
			}
		}

		#endregion

		#region Advanced

		/// <summary>
		/// Unlike Name and Directory, null and empty are accepted here.
		/// </summary>
		[Description("The condition that must be True in order to install the component."),Category("Advanced"),TypeConverter(typeof(Cylerio.ObleNix.Converters.ConditionTypeConverter)),Editor(typeof(Cylerio.ObleNix.Converters.ConditionTypeEditor), typeof(UITypeEditor))]
		public string Condition
		{
			get
			{
				return this._condition;
			}
			set
			{
				if (value != _condition)
				{
					_condition = value;
					shouldSerializeCondition = true;
				}
			}
		}

		/// <summary>
		/// Candidates come from KeyPathStandardValuesConverter. The setter does not check the value
		/// against them.
		/// </summary>
		[Description("The name of the file, registry value, or ODBC data source whose presence indicates whether or not this component is installed. If this component contains a WFP file, that file must be set as the key file."),Category("Advanced"),TypeConverter(typeof(KeyPathStandardValuesConverter)),FriendlyDisplayName("Key path")]
		public string KeyPath
		{
			get
			{
				return this._keypath;
			}
			set
			{
				if (value != _keypath)
				{
					_keypath = value;
					shouldSerializeKeyPath = true;
				}
			}
		}

		#endregion

		#region Serialization methods

		/// <summary>
		/// The grid finds these methods by name through reflection, so renaming a property without
		/// renaming its method breaks the link silently.
		/// </summary>
		public bool ShouldSerializeName()
		{
			return this.shouldSerializeName;
		}

		public bool ShouldSerializeUniqueID()
		{
			return this.shouldSerializeUniqueID;
		}

		public bool ShouldSerializeDirectory()
		{
			return this.shouldSerializeDirectory;
		}

		public bool ShouldSerializeOnlyFromSource()
		{
			return this.shouldSerializeOnlyFromSource;
		}

		public bool ShouldSerializeOnlyLocal()
		{
			return this.shouldSerializeOnlyLocal;
		}

		public bool ShouldSerializeRegistryKeyPath()
		{
			return this.shouldSerializeRegistryKeyPath;
		}

		public bool ShouldSerializeIsSharedDll()
		{
			return this.shouldSerializeIsSharedDll;
		}

		public bool ShouldSerializeDontUninstall()
		{
			return this.shouldSerializeDontUninstall;
		}

		public bool ShouldSerializeODBCDataSource()
		{
			return this.shouldSerializeODBCDataSource;
		}

		public bool ShouldSerializeTransitive()
		{
			return this.shouldSerializeTransitive;
		}

		public bool ShouldSerializeNeverOverwrite()
		{
			return this.shouldSerializeNeverOverwrite;
		}

		public bool ShouldSerializeIs64Bit()
		{
			return this.shouldSerializeIs64Bit;
		}

		public bool ShouldSerializeCondition()
		{
			return this.shouldSerializeCondition;
		}

		public bool ShouldSerializeKeyPath()
		{
			return this.shouldSerializeKeyPath;
		}
		#endregion

	
	}
	/// <summary>
	/// Lists the key path candidates of a component.
	/// </summary>
	[Serializable]
	public class KeyPathStandardValuesConverter: TypeConverter
	{
		/// <summary>
		/// Static so the candidate list can be built without a converter instance. context.Instance
		/// must be an ObjComp or the cast throws.
		/// </summary>
		public static TypeConverter.StandardValuesCollection SGetStandardValues(
			ITypeDescriptorContext context)
		{
			// Holds the candidates in display order, starting with the empty entry.
			System.Collections.Specialized.StringCollection errtypes = new System.Collections.Specialized.StringCollection();
			ObjComp c = (ObjComp)context.Instance;
			// ODBCDataSource takes precedence over RegistryKeyPath. With both false, candidates
			// come from the File table.
			string filter = c.ODBCDataSource?"ODBCDataSource":(c.RegistryKeyPath?"Registry":"File");
			// The empty first entry lets the user clear the key path.
			errtypes.Add("");
			// Any failure is swallowed, such as a missing table or no current project. The list
			// then holds only the empty entry.
			try
			{
				// The component's Name is matched in the chosen table, with quotes doubled to keep
				// the filter valid. Column 0 of each matching row is taken as the candidate key.
				foreach(System.Data.DataRow the in Cylerio.ObleNix.Library.Utility.CurrentProject.Tables[filter].Select("Component_='" + (c.Name ?? "").Replace("'", "''") + "'"))
				{
					// Example: RegistryKeyPath is true and two Registry rows have Component_ equal
					// to the Name. The list is then "", then the first column of each row, in the
					// order Select returns them.
					errtypes.Add(the[0].ToString());
				}
			}
			catch(Exception)
			{
			}
			// StandardValuesCollection takes an ICollection, so the StringCollection is copied
			// into an array.
			string[] typearray = new string[errtypes.Count];
			// The copy keeps the order, so the empty entry stays first.
			for(int i=0;i<errtypes.Count;i++)
			{
				typearray[i] = errtypes[i];
			}
			return new TypeConverter.StandardValuesCollection(typearray);

		}
		/// <summary>
		/// The list is not exclusive, so the user can still type a key path that is not among the
		/// candidates.
		/// </summary>
		public override bool GetStandardValuesSupported(
			ITypeDescriptorContext context)
		{
			return true;
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(
			ITypeDescriptorContext context)
		{
			// The override delegates to the static method, so the grid and any caller of
			// SGetStandardValues see the same list.
			return SGetStandardValues(context);
		}
		public override object ConvertTo (ITypeDescriptorContext context,  System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			// A null target type is rejected before any conversion is tried.
			if (destinationType == null) 
			{
				throw new ArgumentNullException("destinationType");
			}
			// A null value skips this branch. For a string target, the base class turns null into
			// an empty string.
			if (destinationType == typeof(System.String) && value != null) 
			{
				return value.ToString();
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
		public override PropertyDescriptorCollection GetProperties(
			ITypeDescriptorContext context, 
			object value, Attribute[] attributes)
		{
			// No sub-properties: GetPropertiesSupported is false, so the grid never expands a key
			// path.
			return null;
		}
		/// <summary>
		/// Returning false keeps the grid from showing an expand button on the key path.
		/// </summary>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return false;
		}
	}
}
