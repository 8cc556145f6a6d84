/*
 * Holds the settings of one shortcut entry for editing in a property grid, using the same change
 * tracking as the other grid objects: a setter that receives a different value stores it and sets
 * a flag, which the matching ShouldSerialize method returns. Most string setters reject null or
 * empty text, and Hotkey and IconIndex reject negative numbers. Target and Advertised depend on
 * each other. Target cannot be set while Advertised is true, and changing Advertised rewrites the
 * target from rows in the current project's Component or FeatureComponents table. Those rows are
 * found by the Component value, so Component must already be set when Advertised is changed.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Shortcut object class.
	/// </summary>
	public class ObjShortcut : Cylerio.ObleNix.Library.GridObject
	{
		private string _id, _directory;
		private Cylerio.ObleNix.Library.LocalizableString _filename;
		private string _component;
		/// <summary>
		/// This field is internal, so code elsewhere in the assembly can write it directly, which
		/// skips the Advertised check and the serialization flag in the Target setter.
		/// </summary>
		internal string _target;
		private string _arguments;
		private Cylerio.ObleNix.Library.LocalizableString _description;
		private string _icon;
		private string _workingdir;
		/// <summary>
		/// Both start at 0, which passes the non-negative checks but is not serialized until a
		/// setter stores a different value.
		/// </summary>
		private int _hotkey, _iconindex;
		/// <summary>
		/// Run starts as Normal, so a new shortcut that never changes Run does not serialize it.
		/// </summary>
		private ShowWindow _run = ShowWindow.Normal;
		/// <summary>
		/// Like _target, this is internal and can be set without the table lookups that the
		/// Advertised setter performs.
		/// </summary>
		internal bool _advertised;

		public ObjShortcut()
		{
		}

		#region Serialization control

		/// <summary>
		/// Each flag turns true the first time its property gets a new value and is never reset.
		/// </summary>
		private bool shouldSerializeID = false;
		private bool shouldSerializeDirectory = false;
		private bool shouldSerializeFileName = false;
		private bool shouldSerializeComponent = false;
		private bool shouldSerializeTarget = false;
		private bool shouldSerializeArguments = false;
		private bool shouldSerializeDescription = false;
		private bool shouldSerializeIcon = false;
		private bool shouldSerializeWorkingDir = false;
		private bool shouldSerializeHotkey = false;
		private bool shouldSerializeIconIndex = false;
		private bool shouldSerializeRun = false;
		private bool shouldSerializeAdvertised = false;
		#endregion

		#region General

		/// <summary>
		/// ReadOnly(true) only blocks editing in the property grid; code can still call the setter.
		/// </summary>
		[Description("A unique name given to this shortcut."),Category("Shortcut Properties"),ReadOnly(true)]
		public string ID
		{
			get
			{
				return this._id;
			}
			set
			{
				// An equal value is ignored, so the flag stays false when the same ID is assigned
				// again.
				if (value != _id)
				{
					_id = value;
					shouldSerializeID = true;
				}
			}
		}

		[Description("This specifies the directory in which the shortcut file is created."),Category("Shortcut Properties"),TypeConverter(typeof(Cylerio.ObleNix.Converters.DirTypeConverter)),Editor(typeof(Cylerio.ObleNix.Converters.DirTypeEditorDropDownNoEdit),typeof (System.Drawing.Design.UITypeEditor))]
		public string Directory
		{
			get
			{
				return this._directory;
			}
			set
			{
				if (value != _directory)
				{
					// Empty text counts as missing, so "" throws ArgumentNullException just as
					// null does.
					if(value == null || value.Length <=0)
					{
						throw new ArgumentNullException("Directory","The value cannot be null.");
					}
					else
					{
						_directory = value;
						shouldSerializeDirectory = true;
					}
				}
			}
		}

		[Description("The file name (without extension) of the shortcut."),Category("Shortcut Properties"),TypeConverter(typeof(Cylerio.ObleNix.Converters.LocalizedTextTypeConverter)),Editor(typeof(Cylerio.ObleNix.Converters.LocalizedTextTypeEditor), typeof(UITypeEditor))]
		[Cylerio.ObleNix.Library.FriendlyDisplayName("Shortcut filename")]
		public Cylerio.ObleNix.Library.LocalizableString FileName
		{
			get
			{
				return this._filename;
			}
			set
			{
				if (value != _filename)
				{
					// The check looks at the Text of the localizable string, so a string whose
					// Text is null or empty is rejected.
					if(value.Text == null || value.Text.Length <=0)
					{
						throw new ArgumentNullException("FileName","The value cannot be null.");
					}
					else
					{
						_filename = value;
						shouldSerializeFileName = true;
					}
				}
			}
		}

		[Description("The installer uses the installation state of the component specified here to determine whether the shortcut is created or deleted. This component must have a valid key path for the shortcut to be installed. If the shortcut is advertised, the file launched by the shortcut is the key file of the component listed in this field."),Category("Shortcut Properties"),TypeConverter(typeof(Cylerio.ObleNix.Converters.ComponentTypeConverter)),Editor(typeof(Cylerio.ObleNix.Converters.ComponentTypeEditor), typeof(UITypeEditor))]
		public string Component
		{
			get
			{
				return this._component;
			}
			set
			{
				if (value != _component)
				{
					if(value == null || value.Length <=0)
					{
						throw new ArgumentNullException("Component","The value cannot be null.");
					}
					else
					{
						_component = value;
						shouldSerializeComponent = true;
					}
				}
			}
		}

		[Description("The shortcut target. For an advertised shortcut, this must be the name of a feature. The file launched by the shortcut in this case is the key file of the component listed in the Component field. When the shortcut is activated, the installer verifies that all the components in the feature are installed before launching this file. For a non-advertised shortcut, the field should contain a property identifier enclosed by square brackets ([ ]), that is expanded into the file or a folder pointed to by the shortcut."),Category("Shortcut Properties"),TypeConverter(typeof(Cylerio.ObleNix.Converters.FormattedTextTypeConverter)),Editor(typeof(Cylerio.ObleNix.Converters.FormattedTextTypeEditor), typeof(UITypeEditor))]
		public string Target
		{
			get
			{
				return this._target;
			}
			set
			{
				if (value != _target)
				{
					if(value == null || value.Length <= 0)
					{
						throw new ArgumentNullException("Target","The value cannot be null.");
					}
					else
					{
						// While the shortcut is advertised, the only way the target changes is
						// through the Advertised setter, which writes _target directly.
						if (this.Advertised)
						{
							throw new ArgumentException("You cannot change the value of the Target field when the shortcut is advertised.", "Target");
						}
						else
						{
							_target = value;
							shouldSerializeTarget = true;
						}
					}
				}
			}
		}

		[Description("The command-line arguments for the shortcut. Note that the resolution of properties in the Arguments field is limited. A property formatted as [Property] in this field can only be resolved if the property already has the intended value when the component owning the shortcut is installed. For example, for the argument \"[#MyDoc.doc]\" to resolve to the correct value, the same process must be installing the file MyDoc.doc and the component that owns the shortcut."),Category("Advanced"),TypeConverter(typeof(Cylerio.ObleNix.Converters.FormattedTextTypeConverter)),Editor(typeof(Cylerio.ObleNix.Converters.FormattedTextTypeEditor), typeof(UITypeEditor))]
		public string Arguments
		{
			get
			{
				return this._arguments;
			}
			set
			{
				// Null and empty arguments are accepted and still mark the property for
				// serialization.
				if (value != _arguments)
				{
					_arguments = value;
					shouldSerializeArguments = true;
				}
			}
		}

		[Description("Enter a description for the shortcut here."),Category("Advanced"),TypeConverter(typeof(Cylerio.ObleNix.Converters.LocalizedTextTypeConverter)),Editor(typeof(Cylerio.ObleNix.Converters.LocalizedTextTypeEditor), typeof(UITypeEditor))]
		public Cylerio.ObleNix.Library.LocalizableString Description
		{
			get
			{
				return this._description;
			}
			set
			{
				if (value != _description)
				{
					_description = value;
					shouldSerializeDescription = true;
				}
			}
		}

		[Description("The icon that the shortcut displays."),Category("Advanced"),TypeConverter(typeof(Cylerio.ObleNix.Converters.IconTypeConverter)),Editor(typeof(Cylerio.ObleNix.Converters.IconTypeEditor), typeof(UITypeEditor))]
		public string Icon
		{
			get
			{
				return this._icon;
			}
			set
			{
				if (value != _icon)
				{
					_icon = value;
					shouldSerializeIcon = true;
				}
			}
		}

		[Description("The name of the property that has the path of the working directory for the shortcut. Example: TARGETDIR"),Category("Advanced")]
		[Cylerio.ObleNix.Library.FriendlyDisplayName("Working directory")]
		public string WorkingDir
		{
			get
			{
				return this._workingdir;
			}
			set
			{
				if (value != _workingdir)
				{
					_workingdir = value;
					shouldSerializeWorkingDir = true;
				}
			}
		}

		[Description("The hotkey for the shortcut. The low-order byte contains the virtual-key code for the key, and the high-order byte contains modifier flags. This must be a non-negative number. Authors of installation packages are generally recommended not to set this option, because this can add duplicate hotkeys to a user's desktop. In addition, the practice of assigning hotkeys to shortcuts can be problematic for users using hotkeys for accessibility."),Category("Advanced")]
		public int Hotkey
		{
			get
			{
				return this._hotkey;
			}
			set
			{
				if (value != _hotkey)
				{
					// Zero is allowed. A value such as -1 throws an ArgumentOutOfRangeException
					// that carries the rejected value.
					if (value < 0)
					{
						throw new ArgumentOutOfRangeException("Hotkey",value,"The value cannot be negative.");
					}
					else
					{
						_hotkey = value;
						shouldSerializeHotkey = true;
					}
				}
			}
		}

		[Description("The icon index for the shortcut. This must be a non-negative number."),Category("Advanced"),TypeConverter(typeof(Cylerio.ObleNix.Converters.IconIndexTypeConverter)),Editor(typeof(Cylerio.ObleNix.Converters.IconIndexTypeEditor), typeof(UITypeEditor))]
		[Cylerio.ObleNix.Library.FriendlyDisplayName("Icon index")]
		public int IconIndex
		{
			get
			{
				return this._iconindex;
			}
			set
			{
				if (value != _iconindex)
				{
					// This uses the same non-negative rule as Hotkey: 0 is accepted and -2 throws.
					if (value < 0)
					{
						throw new ArgumentOutOfRangeException("IconIndex",value,"The value cannot be negative.");
					}
					else
					{
						_iconindex = value;
						shouldSerializeIconIndex = true;
					}
				}
			}
		}

		[Description("Determines how the application window is opened when the user clicks the shortcut."),Category("Advanced")]
		public ShowWindow Run
		{
			get
			{
				return this._run;
			}
			set
			{
				if (value != _run)
				{
					_run = value;
					shouldSerializeRun = true;
				}
			}
		}

		[Description("Is this shortcut advertised? If this is set to True, all files necessary to launch the shortcut will be installed by Windows Installer automatically when the shortcut is clicked for the first time. This requires that the component assigned to this shortcut have a key file. It also sets the Target property to the name of the feature containing the component. You cannot change the Target property if Advertised is True."),Category("Shortcut Properties")]
		public bool Advertised
		{
			get
			{
				return this._advertised;
			}
			set
			{
				if (value!= _advertised)
				{
					// A null Component is looked up as empty text, and single quotes are doubled
					// so that a name like O'Key stays valid in the Select filter. If no row
					// matches, indexing [0] throws before _target or _advertised changes.
					if(value == false)
					{
						// Point the target at the key path of the component
						object compkp = Cylerio.ObleNix.Library.Utility.CurrentProject.Tables["Component"].Select("Component='" + (this.Component ?? "").Replace("'", "''") + "'")[0]["KeyPath"];
						// A DBNull KeyPath converts to empty text, so it also falls back to the
						// fixed placeholder target. Otherwise a key path such as MainExe becomes
						// [#MainExe].
						if(compkp == null || compkp.ToString().Length <= 0)
						{
							this._target = "[#notfound.key]";
						}
						else
						{
							this._target = "[#" + compkp.ToString() + "]";
						}
					}
					// The target becomes the Feature_ of the first FeatureComponents row for this
					// component. If the component belongs to several features, only that first row
					// is used.
					if(value == true)
					{
						this._target = Cylerio.ObleNix.Library.Utility.CurrentProject.Tables["FeatureComponents"].Select("Component_='" + (this.Component ?? "").Replace("'", "''") + "'")[0]["Feature_"].ToString();
					}
					// The new state is stored only after the target has been rewritten. Only the
					// Advertised flag is set here, and shouldSerializeTarget keeps whatever value
					// it already had.
					_advertised = value;
					shouldSerializeAdvertised = true;
				}
			}
		}

		#endregion

		#region Serialization methods

		 /// <summary>
		 /// Each method returns the flag that its property setter raises, so a property that was
		 /// never changed to a new value is left out of serialization.
		 /// </summary>
		 public bool ShouldSerializeID()
		{
			return shouldSerializeID;
		}

		public bool ShouldSerializeDirectory()
		{
			return shouldSerializeDirectory;
		}

		public bool ShouldSerializeFileName()
		{
			return shouldSerializeFileName;
		}

		public bool ShouldSerializeComponent()
		{
			return shouldSerializeComponent;
		}

		public bool ShouldSerializeTarget()
		{
			return shouldSerializeTarget;
		}
		public bool ShouldSerializeArguments()
		{
			return shouldSerializeArguments;
		}

		public bool ShouldSerializeDescription()
		{
			return shouldSerializeDescription;
		}

		public bool ShouldSerializeIcon()
		{
			return shouldSerializeIcon;
		}

		public bool ShouldSerializeWorkingDir()
		{
			return shouldSerializeWorkingDir;
		}

		public bool ShouldSerializeHotkey()
		{
			return shouldSerializeHotkey;
		}

		public bool ShouldSerializeIconIndex()
		{
			return shouldSerializeIconIndex;
		}

		public bool ShouldSerializeRun()
		{
			return shouldSerializeRun;
		}

		public bool ShouldSerializeAdvertised()
		{
			return shouldSerializeAdvertised;
		}

		#endregion
	}
}
