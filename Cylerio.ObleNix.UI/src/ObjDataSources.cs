/*
 * Property-grid data objects for editing a merge module exclusion's version range and the fields
 * of several kinds of custom action. ObjMSMExclus and ObjBaseAction keep each value in a private
 * field next to a flag that turns true on the first real change. Each flag is exposed through a
 * public ShouldSerialize method, which the component model finds by name to decide whether the
 * property holds a non-default value. Each ObjCA class derives from ObjBaseAction and overrides
 * only Source and Target. The overrides add grid attributes and, where a value is required, a
 * non-empty check. They then call the base setter, which does the change test and sets the flag.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

using Cylerio.ObleNix.Converters;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	//
	// class ObjMSMExclus
	//
	public class ObjMSMExclus : GridObject
	{
		/// <summary>
		/// Both start null, so a fresh object has no versions until a setter succeeds.
		/// </summary>
		string _minversion, _maxversion;
		/// <summary>
		/// Flags start false and are never cleared, so they record that a setter once stored a new
		/// value, not that the current value differs from a default.
		/// </summary>
		bool shouldSerializeMinVersion, shouldSerializeMaxVersion;

		/// <summary>
		/// Sets nothing, leaving both versions null and both flags false.
		/// </summary>
		public ObjMSMExclus()
		{}

		[Category("Exclusion")]
		[FriendlyDisplayName("Minimum version")]
		[Description("The minimum excluded version.")]
		public string MinVersion
		{
			get { return _minversion; }
			set
			{
				// String inequality compares contents, so assigning the same text does nothing: it
				// is neither validated again nor flagged.
				if (value != _minversion)
				{
					// Constructed only to validate: a null or malformed string throws here and the
					// field keeps its old value.
					new Version(value);
					_minversion = value;
					shouldSerializeMinVersion = true;
				}
			}
		}
		
		[FriendlyDisplayName("Maximum version")]
		[Category("Exclusion")]
		[Description("The maximum excluded version")]
		public string MaxVersion
		{
			get { return _maxversion; }
			set
			{
				// Nothing compares the two bounds, so any maximum that parses is stored whatever
				// the minimum is.
				if (value != _maxversion)
				{
					new Version(value);
					_maxversion = value;
					shouldSerializeMaxVersion = true;
				}
			}
		}

		/// <summary>
		/// Found by name through the component model, which uses the result to treat MinVersion as
		/// changed; it stays true even if the value is later set back to earlier text.
		/// </summary>
		public bool ShouldSerializeMinVersion()
		{
			return shouldSerializeMinVersion;
		}

		/// <summary>
		/// Same rule for MaxVersion, read from its own flag.
		/// </summary>
		public bool ShouldSerializeMaxVersion()
		{
			return shouldSerializeMaxVersion;
		}
	}

	//
	// class ObjBaseAction
	//
	public class ObjBaseAction : GridObject
	{
		/// <summary>
		/// Each ShouldSerialize flag is set on the first real change and never reset, so a value
		/// set and then restored still counts as changed.
		/// </summary>
		private string _name, _source, _target;
		private bool shouldSerializeName, shouldSerializeSource, shouldSerializeTarget;

		public ObjBaseAction()
		{}

		/// <summary>
		/// The setter throws before touching the field, so a rejected name leaves the previous name
		/// and flag untouched.
		/// </summary>
		[Category("Action Properties")]
		[Description("The name of the custom action. This may not be the name of a predefined (standard) action.")]
		public string Name
		{
			get { return _name; }
			set
			{
				if (value != _name)
				{
					// Rejects null, empty and standard action names before the identifier syntax
					// check, so ValidateIdentifier only sees non-empty strings.
					if (value == null || value.Length <= 0 || Utility.StandardActions.Contains(value))
						throw new ArgumentException("Invalid name. The name cannot be null and must not be the name of a standard action.", "Name");
					// Expected to throw on an invalid identifier, so nothing is stored unless it
					// passes.
					Utility.ValidateIdentifier(value);
					// Reached only after both checks pass, so _name is null only while no name has
					// ever been accepted.
					_name = value;
					shouldSerializeName = true;
				}
			}
		}

		/// <summary>
		/// The base accepts null and empty values; subclasses that need a value test it before
		/// calling this setter, so the change test and the flag stay in one place.
		/// </summary>
		[Category("Action Properties")]
		public virtual string Source
		{
			get { return _source; }
			set
			{
				if (value != _source)
				{
					_source = value;
					shouldSerializeSource = true;
				}
			}
		}

		/// <summary>
		/// In the base class, Target is converted and edited through FormattedTextTypeConverter and
		/// FormattedTextTypeEditor.
		/// </summary>
		[Category("Action Properties")]
		[TypeConverter(typeof(FormattedTextTypeConverter))]
		[Editor(typeof(FormattedTextTypeEditor), typeof(UITypeEditor))]
		public virtual string Target
		{
			get { return _target; }
			set
			{
				if (value != _target)
				{
					_target = value;
					shouldSerializeTarget = true;
				}
			}
		}

		/// <summary>
		/// These read the flags set in the setters; false means the property has never been given a
		/// new value.
		/// </summary>
		public bool ShouldSerializeName() { return shouldSerializeName; }
		public bool ShouldSerializeSource() { return shouldSerializeSource; }
		public bool ShouldSerializeTarget() { return shouldSerializeTarget; }
	}

	//
	// class ObjCADllBinary
	//
	public class ObjCADllBinary : ObjBaseAction
	{
		[Description("Name of a Binary resource that represents the DLL file.")]
		[TypeConverter(typeof(BinaryTypeConverter))]
		[Editor(typeof(BinaryTypeEditor), typeof(UITypeEditor))]
		[Category("'DLL file stored in Binary table stream' Action Properties")]
		[FriendlyDisplayName("DLL file")]
		public override string Source
		{
			get { return base.Source; }
			set
			{
				// Empty strings are rejected too, although the exception type and message only
				// mention null.
				if (value == null || value.Length <= 0) throw new ArgumentNullException("Source", "Value must not be null.");
				// Delegating keeps the change test and flag in ObjBaseAction; a value equal to the
				// current one passes the check here but is not stored again.
				base.Source = value;
			}
		}

		[Category("'DLL file stored in Binary table stream' Action Properties")]
		[FriendlyDisplayName("DLL entry point")]
		[Description("The DLL entry point.")]
		public override string Target
		{
			get { return base.Target; }
			set
			{
				// The entry point is required, so the same null-or-empty check as Source applies,
				// and the thrown ArgumentNullException leaves the old entry point in place.
				if (value == null || value.Length <= 0) throw new ArgumentNullException("Target", "Value must not be null.");
				base.Target = value;
			}
		}

		/// <summary>
		/// Like the base, sets nothing; Source and Target stay null until assigned.
		/// </summary>
		public ObjCADllBinary()
		{}
	}

	//
	// class ObjCADllFile
	//
	public class ObjCADllFile : ObjBaseAction
	{
		/// <summary>
		/// Same required-value pattern as ObjCADllBinary, but Source is converted and edited as a
		/// file name instead of a Binary resource name.
		/// </summary>
		[FriendlyDisplayName("DLL file")]
		[Category("'DLL file installed with product' Action Properties")]
		[Description("Name of a file that represents the DLL file.")]
		[TypeConverter(typeof(FileTypeConverter))]
		[Editor(typeof(FileTypeEditor), typeof(UITypeEditor))]
		public override string Source
		{
			get { return base.Source; }
			set
			{
				if (value == null || value.Length <= 0) throw new ArgumentNullException("Source", "Value must not be null.");
				base.Source = value;
			}
		}

		[Category("'DLL file installed with product' Action Properties")]
		[FriendlyDisplayName("DLL entry point")]
		[Description("The DLL entry point.")]
		public override string Target
		{
			get { return base.Target; }
			set
			{
				// A non-empty entry point is required, exactly as in ObjCADllBinary.
				if (value == null || value.Length <= 0) throw new ArgumentNullException("Target", "Value must not be null.");
				base.Target = value;
			}
		}

		public ObjCADllFile()
		{}
	}

	//
	// class ObjCAExeBinary
	//
	public class ObjCAExeBinary : ObjBaseAction
	{
		[FriendlyDisplayName("EXE file")]
		[Category("'EXE file stored in Binary table stream' Action Properties")]
		[Description("Name of a Binary resource that represents the EXE file.")]
		[TypeConverter(typeof(BinaryTypeConverter))]
		[Editor(typeof(BinaryTypeEditor), typeof(UITypeEditor))]
		public override string Source
		{
			get { return base.Source; }
			set
			{
				if (value == null || value.Length <= 0) throw new ArgumentNullException("Source", "Value must not be null.");
				base.Source = value;
			}
		}

		[Category("'EXE file stored in Binary table stream' Action Properties")]
		[FriendlyDisplayName("Arguments")]
		[Description("The command line arguments.")]
		public override string Target
		{
			get { return base.Target; }
			set
			{
				// Unlike the optional JScript and VBScript function names, the arguments here must
				// be non-empty.
				if (value == null || value.Length <= 0) throw new ArgumentNullException("Target", "Value must not be null.");
				base.Target = value;
			}
		}

		public ObjCAExeBinary()
		{}
	}

	//
	// class ObjCAExeFile
	//
	public class ObjCAExeFile : ObjBaseAction
	{
		[FriendlyDisplayName("EXE file")]
		[Category("'EXE file installed with product' Action Properties")]
		[Description("Name of a file that represents the EXE file.")]
		[TypeConverter(typeof(FileTypeConverter))]
		[Editor(typeof(FileTypeEditor), typeof(UITypeEditor))]
		public override string Source
		{
			get { return base.Source; }
			set
			{
				// Source names an installed file, through FileTypeConverter, and must be
				// non-empty.
				if (value == null || value.Length <= 0) throw new ArgumentNullException("Source", "Value must not be null.");
				base.Source = value;
			}
		}

		[Category("'EXE file installed with product' Action Properties")]
		[FriendlyDisplayName("Arguments")]
		[Description("The command line arguments.")]
		public override string Target
		{
			get { return base.Target; }
			set
			{
				// Arguments are required here too, with the same check as ObjCAExeBinary.
				if (value == null || value.Length <= 0) throw new ArgumentNullException("Target", "Value must not be null.");
				base.Target = value;
			}
		}

		public ObjCAExeFile()
		{}
	}

	//
	// class ObjCAExeDirectory
	//
	public class ObjCAExeDirectory : ObjBaseAction
	{
		/// <summary>
		/// Source holds a directory name rather than a file or resource, converted by
		/// DirTypeConverter.
		/// </summary>
		[FriendlyDisplayName("Directory")]
		[Description("Name of directory from which the EXE is run.")]
		[TypeConverter(typeof(DirTypeConverter))]
		[Editor(typeof(DirTypeEditorDropDownNoEdit), typeof(UITypeEditor))]
		[Category("'EXE file having directory path' Action Properties")]
		public override string Source
		{
			get { return base.Source; }
			set
			{
				if (value == null || value.Length <= 0) throw new ArgumentNullException("Source", "Value must not be null.");
				base.Source = value;
			}
		}

		[FriendlyDisplayName("Command line")]
		[Description("The full path of the EXE file, plus any command-line arguments. You may reference path variables.")]
		[Category("'EXE file having directory path' Action Properties")]
		public override string Target
		{
			get { return base.Target; }
			set
			{
				// Target carries the whole command line, path and arguments together, and must be
				// non-empty.
				if (value == null || value.Length <= 0) throw new ArgumentNullException("Target", "Value must not be null.");
				base.Target = value;
			}
		}


		public ObjCAExeDirectory()
		{}
	}

	//
	// class ObjCAExeProperty
	//
	public class ObjCAExeProperty : ObjBaseAction
	{
		/// <summary>
		/// Source is a property name typed as plain text; with no converter or editor attached,
		/// only the non-empty check applies.
		/// </summary>
		[FriendlyDisplayName("Property")]
		[Category("'EXE file with path from property value' Action Properties")]
		[Description("Name of a property that holds the path to the EXE file.")]
		public override string Source
		{
			get { return base.Source; }
			set
			{
				if (value == null || value.Length <= 0) throw new ArgumentNullException("Source", "Value must not be null.");
				base.Source = value;
			}
		}

		[FriendlyDisplayName("Arguments")]
		[Description("The command line arguments.")]
		[Category("'EXE file with path from property value' Action Properties")]
		public override string Target
		{
			get { return base.Target; }
			set
			{
				// Arguments are required, so an empty string throws as it does for the other EXE
				// actions.
				if (value == null || value.Length <= 0) throw new ArgumentNullException("Target", "Value must not be null.");
				base.Target = value;
			}
		}
	}

	//
	// class ObjCAError
	//
	public class ObjCAError : ObjBaseAction
	{
		/// <summary>
		/// Source is hidden from the grid, but a value assigned in code is still stored and still
		/// sets the serialize flag.
		/// </summary>
		[Browsable(false)]
		public override string Source
		{
			get { return base.Source; }
			set { /* just make it invisible */ base.Source = value; }
		}

		/// <summary>
		/// The error text is the only browsable field of this action and must be non-empty.
		/// </summary>
		[FriendlyDisplayName("Error message")]
		[Category("'Terminate install with error message' Action Properties")]
		[Description("The error message to be displayed. You may reference an entry in the Error table.")]
		public override string Target
		{
			get { return base.Target; }
			set
			{
				if (value == null || value.Length <= 0) throw new ArgumentNullException("Target", "Value must not be null.");
				base.Target = value;
			}
		}
	}

	//
	// class ObjCAJScriptBinary
	//
	public class ObjCAJScriptBinary : ObjBaseAction
	{
		[FriendlyDisplayName("Script file")]
		[Category("'JScript file stored in Binary table stream' Action Properties")]
		[Description("Name of a Binary resource that represents the script file.")]
		[TypeConverter(typeof(BinaryTypeConverter))]
		[Editor(typeof(BinaryTypeEditor), typeof(UITypeEditor))]
		public override string Source
		{
			get { return base.Source; }
			set
			{
				// Script resource name, required and converted as a Binary resource name.
				if (value == null || value.Length <= 0) throw new ArgumentNullException("Source", "Value must not be null.");
				base.Source = value;
			}
		}

		/// <summary>
		/// Target may be null or empty here because the function name is optional, unlike the
		/// required targets of the DLL and EXE actions.
		/// </summary>
		[FriendlyDisplayName("Function name")]
		[Category("'JScript file stored in Binary table stream' Action Properties")]
		[Description("An optional function name.")]
		public override string Target
		{
			get { return base.Target; }
			set { base.Target = value; }
		}
	}

	//
	// class ObjCAJScriptFile
	//
	public class ObjCAJScriptFile : ObjBaseAction
	{
		[FriendlyDisplayName("Script file")]
		[Category("'JScript file installed with product' Action Properties")]
		[Description("Name of a file that represents the script file.")]
		[TypeConverter(typeof(FileTypeConverter))]
		[Editor(typeof(FileTypeEditor), typeof(UITypeEditor))]
		public override string Source
		{
			get { return base.Source; }
			set
			{
				// Script file name, required and converted as a file name.
				if (value == null || value.Length <= 0) throw new ArgumentNullException("Source", "Value must not be null.");
				base.Source = value;
			}
		}

		[FriendlyDisplayName("Function name")]
		[Category("'JScript file installed with product' Action Properties")]
		[Description("An optional function name.")]
		public override string Target
		{
			// No check: a changed null or empty function name passes straight to the base setter
			// and is stored and flagged like any other change.
			get { return base.Target; }
			set { base.Target = value; }
		}
	}

	//
	// class ObjCAJScriptText
	//
	public class ObjCAJScriptText : ObjBaseAction
	{
		/// <summary>
		/// Hidden and unchecked, so Source stays null unless set in code; the script itself goes in
		/// Target.
		/// </summary>
		[Browsable(false)]
		public override string Source
		{
			get { return base.Source; }
			set { base.Source = value; }
		}

		[FriendlyDisplayName("Script")]
		[Category("'JScript text stored with custom action' Action Properties")]
		[Description("The script.")]
		public override string Target
		{
			get { return base.Target; }
			set
			{
				// The script body is required; an empty script is rejected with the same
				// ArgumentNullException as a null one.
				if (value == null || value.Length <= 0) throw new ArgumentNullException("Target", "Value must not be null.");
				base.Target = value;
			}
		}
	}

	//
	// class ObjCAJScriptProperty
	//
	public class ObjCAJScriptProperty : ObjBaseAction
	{
		[FriendlyDisplayName("Property")]
		[Category("'JScript text from property value' Action Properties")]
		[Description("Name of a property whose value represents the script.")]
		public override string Source
		{
			get { return base.Source; }
			set
			{
				// Property name is required, as in ObjCAExeProperty, and is typed as plain text.
				if (value == null || value.Length <= 0) throw new ArgumentNullException("Source", "Value must not be null.");
				base.Source = value;
			}
		}

		[FriendlyDisplayName("Function name")]
		[Category("'JScript text from property value' Action Properties")]
		[Description("An optional function name.")]
		public override string Target
		{
			get { return base.Target; }
			// Optional function name with no check, as in the other JScript actions.
			set { base.Target = value; }
		}
	}

		//
	// class ObjCAVBScriptBinary
	//
	public class ObjCAVBScriptBinary : ObjBaseAction
	{
		[FriendlyDisplayName("Script file")]
		[Category("'VBScript file stored in Binary table stream' Action Properties")]
		[Description("Name of a Binary resource that represents the script file.")]
		[TypeConverter(typeof(BinaryTypeConverter))]
		[Editor(typeof(BinaryTypeEditor), typeof(UITypeEditor))]
		public override string Source
		{
			get { return base.Source; }
			set
			{
				// Same required Binary resource name as ObjCAJScriptBinary, applied to a VBScript
				// file.
				if (value == null || value.Length <= 0) throw new ArgumentNullException("Source", "Value must not be null.");
				base.Source = value;
			}
		}

		[FriendlyDisplayName("Function name")]
		[Category("'VBScript file stored in Binary table stream' Action Properties")]
		[Description("An optional function name.")]
		public override string Target
		{
			get { return base.Target; }
			// Function name is optional, so null and empty values are stored without a check.
			set { base.Target = value; }
		}
	}

	//
	// class ObjCAVBScriptFile
	//
	public class ObjCAVBScriptFile : ObjBaseAction
	{
		[FriendlyDisplayName("Script file")]
		[Category("'VBScript file installed with product' Action Properties")]
		[Description("Name of a file that represents the script file.")]
		[TypeConverter(typeof(FileTypeConverter))]
		[Editor(typeof(FileTypeEditor), typeof(UITypeEditor))]
		public override string Source
		{
			get { return base.Source; }
			set
			{
				// Required file name, converted and edited as an installed file.
				if (value == null || value.Length <= 0) throw new ArgumentNullException("Source", "Value must not be null.");
				base.Source = value;
			}
		}

		[FriendlyDisplayName("Function name")]
		[Category("'VBScript file installed with product' Action Properties")]
		[Description("An optional function name.")]
		public override string Target
		{
			get { return base.Target; }
			// Optional function name, stored without a check.
			set { base.Target = value; }
		}
	}


	//
	// class ObjCAVBScriptText
	//
	public class ObjCAVBScriptText : ObjBaseAction
	{
		/// <summary>
		/// Hidden from the grid like the JScript text action's Source; any value set in code is
		/// still stored and flagged.
		/// </summary>
		[Browsable(false)]
		public override string Source
		{
			get { return base.Source; }
			set { base.Source = value; }
		}

		[FriendlyDisplayName("Script")]
		[Category("'VBScript text stored with custom action' Action Properties")]
		[Description("The script.")]
		public override string Target
		{
			get { return base.Target; }
			set
			{
				// The VBScript text is required, so null and empty are both rejected before the
				// base setter runs.
				if (value == null || value.Length <= 0) throw new ArgumentNullException("Target", "Value must not be null.");
				base.Target = value;
			}
		}
	}
}
