using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

using Cylerio.ObleNix.Plugins;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Converters;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Represents a COM class.
	/// </summary>
	public class ObjComClass : Cylerio.ObleNix.Library.GridObject
	{
		/// <summary>
		/// Each field is paired with a shouldSerialize flag below; the setters raise that flag only
		/// when the value actually changes, so a property assigned its current value keeps
		/// reporting that it need not be serialized.
		/// </summary>
		private Guid _clsid;
		private COMContext _context;
		private string _feature;
		private string _progid;
		private LocalizableString _description;
		private string _appid;
		private string _filetypemask;
		private string _icon;
		private int _iconindex;
		private string _defaultinprochandler;
		private string _argument;
		private bool _relativepath;

		/// <summary>
		/// Initializes a new instance of ObjComClass.
		/// </summary>
		public ObjComClass() {}

		/// <summary>
		/// Specifies the class identifier for the component's DLL or local server, and if the CLSID is
		/// not global to all programs, ProgIDs for opening the file.
		/// </summary>
		[
		Category("COM Class Properties"),
		Description("The Class identifier (ID) of a COM server."),
		TypeConverter(typeof(GuidTypeConverter)),
		Editor(typeof(GuidTypeEditor), typeof(UITypeEditor))
		]
		public Guid CLSID
		{
			get { return _clsid; }
			set 
			{
				// Assigning the current CLSID is a no-op, so the empty-GUID check below is skipped
				// when the stored value is itself still empty.
				if (value != _clsid)
				{
					// An all-zero GUID is treated as "no value" and rejected, even though Guid is
					// a value type and cannot be null.
					if (value.Equals(new Guid()))
						throw new ArgumentNullException("CLSID", "Value cannot be null.");

					_clsid = value;
					shouldSerializeCLSID = true;
				}
			}
		}

		/// <summary>
		/// Specifies the server context for the COM server (DLL or EXE).
		/// </summary>
		[
		Category("COM Class Properties"),
		Description("The server context for this server.")
		]
		public COMContext Context
		{
			// Context has no validation; any enum value, including an undefined numeric one, is
			// accepted and flags the property for serialization.
			get { return _context; }
			set
			{
				if (value != _context)
				{
					_context = value;
					shouldSerializeContext = true;
				}
			}
		}

		/// <summary>
		/// Specifies the feature that this class is associated with.
		/// </summary>
		[
		Category("COM Class Properties"),
		Description("Specifies the feature that provides the COM server."),
		TypeConverter(typeof(FeatureTypeConverter)),
		Editor(typeof(FeatureTypeEditor), typeof(UITypeEditor))
		]
		public string Feature
		{
			get { return _feature; }
			set
			{
				// A null or empty feature name is rejected only when it differs from the stored
				// value; a fresh instance starts with a null feature, so assigning null then is
				// silently ignored.
				if (value != _feature)
				{
					if (value == null || value.Length <= 0)
						throw new ArgumentNullException("Feature", "Value cannot be null.");

					_feature = value;
					shouldSerializeFeature = true;
				}
			}
		}

		/// <summary>
		/// Specifies the program identifier (ProgID) for the CLSID key.
		/// </summary>
		[
		Category("COM Class Properties"),
		Description("The ProgID for this COM class."),
		TypeConverter(typeof(ProgIdTypeConverter)),
		Editor(typeof(ProgIdTypeEditor), typeof(UITypeEditor))
		]
		public string ProgID
		{
			get { return _progid; }
			set 
			{ 
				// ProgID, AppID, FileTypeMask, Icon, DefaultInprocHandler and Argument accept null
				// and empty strings without complaint, unlike Feature.
				if (value != _progid)
				{
					_progid = value;
					shouldSerializeProgID = true;
				}
			}
		}

		/// <summary>
		/// A description for the CLSID and any ProgIDs used by individual COM applications.
		/// </summary>
		[
		Category("COM Class Properties"),
		Description("Enter a description here."),
		TypeConverter(typeof(LocalizedTextTypeConverter)),
		Editor(typeof(LocalizedTextTypeEditor), typeof(UITypeEditor))
		]
		public LocalizableString Description
		{
			get { return _description; }
			set
			{
				// Reference comparison: assigning a different LocalizableString instance with
				// equal content still marks Description for serialization, and the same instance
				// edited in place does not.
				if ((object)value != (object)_description)
				{
					_description = value;
					shouldSerializeDescription = true;
				}
			}
		}

		/// <summary>
		/// Specifies the AppID for a DCOM server or COM+ application.
		/// </summary>
		[
		Category("COM Class Properties"),
		Description("An AppID for this DCOM or COM+ class."),
		TypeConverter(typeof(AppIdTypeConverter)),
		Editor(typeof(AppIdTypeEditor), typeof(UITypeEditor))
		]
		public string AppID
		{
			get { return _appid; }
			set
			{
				if (value != _appid)
				{
					_appid = value;
					shouldSerializeAppID = true;
				}
			}
		}

		/// <summary>
		/// Optional specification of a file's CLSID based on a file type mask.
		/// </summary>
		[
		Category("COM Class Properties"),
		Description("A file type mask in the format <offset>,<cb>,<mask>,<value>. A file type mask is registered under HKEY_CLASSES_ROOT\\Filetype\\<CLSID>\\<mask>. APIs such as OleCreateFromFile and GetClassFile retrieve the CLSID for a file by comparing the file's data to the information in this key. A sample file mask: 0,4,FFFFFFFF,DEADBEEF means that the first 4 bytes of the file must be DE AD BE EF for the system to use this component's CLSID for a certain file. You can specify more than one file mask, by separating file masks with a semicolon (';'). In that case, numeric subkeys are generated: 0, 1, 2..."),
		FriendlyDisplayName("File type mask")
		]
		public string FileTypeMask
		{
			get { return _filetypemask; }
			set
			{
				if (value != _filetypemask)
				{
					_filetypemask = value;
					shouldSerializeFileTypeMask = true;
				}
			}
		}

		/// <summary>
		/// Specifies a system icon associated with the class.
		/// </summary>
		/// <remarks>
		/// Point to a binary stream in the Binary table to use as the icon used for this class.
		/// </remarks>
		[
		Category("COM Class Properties"),
		Description("The icon associated with this class."),
		TypeConverter(typeof(IconTypeConverter)),
		Editor(typeof(IconTypeEditor), typeof(UITypeEditor))
		]
		public string Icon
		{
			get { return _icon; }
			set
			{
				if (value != _icon)
				{
					_icon = value;
					shouldSerializeIcon = true;
				}
			}
		}

		/// <summary>
		/// An integer value that is the index of the default icon for a document when it appears in Windows Explorer.
		/// </summary>
		[
		Category("COM Class Properties"),
		Description("The index of the icon associated with this class."),
		TypeConverter(typeof(IconIndexTypeConverter)),
		Editor(typeof(IconIndexTypeEditor), typeof(UITypeEditor)),
		FriendlyDisplayName("Icon index")
		]
		public int IconIndex
		{
			get { return _iconindex; }
			set
			{
				if (value != _iconindex)
				{
					// Zero is allowed; only negative indices throw, and since the new value is
					// compared first, the default of 0 can never trip this check.
					if (value < 0)
						throw new ArgumentOutOfRangeException("IconIndex", value, "The value cannot be negative.");

					_iconindex = value;
					shouldSerializeIconIndex = true;
				}
			}
		}

		/// <summary>
		/// Specifies the in-process handler used by the server.
		/// </summary>
		[
		Category("COM Class Properties"),
		Description("This specifies the default in-process handler for the server context specified in the Context field. This field must be empty if an InprocServer or InprocServer32 CLSID key appears in the Context field. If a LocalServer or LocalServer32 CLSID key appears in the Context field, the value in the DefaultInprocHandler field identifies the default in-process handler."),
		FriendlyDisplayName("Default in-process handler")
		]
		public string DefaultInprocHandler
		{
			get { return _defaultinprochandler; }
			set
			{
				if (value != _defaultinprochandler)
				{
					_defaultinprochandler = value;
					shouldSerializeDefaultInprocHandler = true;
				}
			}
		}

		/// <summary>
		/// Specifies an optional argument for the LocalServer32 executable.
		/// </summary>
		[
		Category("COM Class Properties"),
		Description("If a LocalServer or LocalServer32 CLSID key appears in the Context field, the text in this field is registered as the argument against the server and is used by COM to invoke the server. The DefaultInprocHandler and Argument fields can both be Null if LocalServer or LocalServer32 appears in the Context field. Note that the resolution of properties in the Argument field is limited. A property formatted as [Property] in this field can only be resolved if the property already has the intended value when the component owning the class is installed. For example, for the argument \"[#MyDoc.doc]\" to resolve to the correct value, the same process must be installing the file MyDoc.doc and the component that owns the class."),
		TypeConverter(typeof(FormattedTextTypeConverter)),
		Editor(typeof(FormattedTextTypeEditor), typeof(UITypeEditor))
		]
		public string Argument
		{
			get { return _argument; }
			set
			{
				if (value != _argument)
				{
					_argument = value;
					shouldSerializeArgument = true;
				}
			}
		}

		/// <summary>
		/// If true, the server path is relative.
		/// </summary>
		[
		Category("COM Class Properties"),
		Description("If True, the bare file name can be used for COM servers. The installer registers the file name only instead of the complete path. This enables the server in the current directory to take precedence and allows multiple copies of the same component."),
		FriendlyDisplayName("Path is relative")
		]
		public bool RelativePath
		{
			get { return _relativepath; }
			set
			{
				if (value != _relativepath)
				{
					_relativepath = value;
					shouldSerializeRelativePath = true;
				}
			}
		}

		/// <summary>
		/// These flags start false, so a freshly constructed object reports nothing to serialize
		/// until a setter stores a changed value. Once set they are never cleared here.
		/// </summary>
		private bool shouldSerializeCLSID;
		private bool shouldSerializeContext;
		private bool shouldSerializeProgID;
		private bool shouldSerializeDescription;
		private bool shouldSerializeAppID;
		private bool shouldSerializeFileTypeMask;
		private bool shouldSerializeIcon;
		private bool shouldSerializeIconIndex;
		private bool shouldSerializeDefaultInprocHandler;
		private bool shouldSerializeArgument;
		private bool shouldSerializeRelativePath;
		private bool shouldSerializeFeature;

		/// <summary>
		/// Property grids and designers look up these public ShouldSerializeXxx methods by name, so
		/// renaming a property requires renaming its method too.
		/// </summary>
		public bool ShouldSerializeCLSID() { return shouldSerializeCLSID; }
		public bool ShouldSerializeContext() { return shouldSerializeContext; }
		public bool ShouldSerializeProgID() { return shouldSerializeProgID; }
		public bool ShouldSerializeDescription() { return shouldSerializeDescription; }
		public bool ShouldSerializeAppID() { return shouldSerializeAppID; }
		public bool ShouldSerializeFileTypeMask() { return shouldSerializeFileTypeMask; }
		public bool ShouldSerializeIcon() { return shouldSerializeIcon; }
		public bool ShouldSerializeIconIndex() { return shouldSerializeIconIndex; }
		public bool ShouldSerializeDefaultInprocHandler() { return shouldSerializeDefaultInprocHandler; }
		public bool ShouldSerializeArgument() { return shouldSerializeArgument; }
		public bool ShouldSerializeRelativePath() { return shouldSerializeRelativePath; }
		public bool ShouldSerializeFeature() { return shouldSerializeFeature; }
	}
}
