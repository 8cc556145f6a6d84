/*
 * Property-grid objects for build output settings and per-file install options, both derived from
 * GridObject. Each editable property stores into a private field, and when the assigned value
 * differs from the current one it also sets a matching flag. The public ShouldSerialize methods
 * return those flags, following the ComponentModel naming pattern that property descriptors use to
 * tell whether a value differs from its default. No flag is ever cleared here, so setting a
 * property back to its starting value still counts as changed.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.ComponentModel;
using System.IO;
using System.Drawing.Design;
using Cylerio.ObleNix;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Converters;

namespace Cylerio.ObleNix.UI {
		#region "ObjRawInfo"
		/// <summary>
		/// Holds where the build output goes. Both values start with defaults, and neither setter
		/// accepts null or an empty string.
		/// </summary>
		public class ObjRawInfo : GridObject {
			#region "Fields"
			private string _outputpath;
			private string _outputfile;
			#endregion
			#region "Constructors"
			public ObjRawInfo() {
				// The default path is the user's Personal folder plus the platform directory
				// separator, so on Windows it already ends in a backslash.
				_outputpath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + Path.DirectorySeparatorChar;
				_outputfile = "Test.msi";
			}
			#endregion

			#region "Properties"
			/// <summary>
			/// The directory where the build output will be saved.
			/// </summary>
			[FriendlyDisplayName("Output directory"), Editor(typeof(PathEditor), typeof(UITypeEditor)), Description("The full path of the directory where the build output will be saved. Must end in '\\'."), Category("Build Configuration")]
			public string OutputPath {
				get {
					return _outputpath;
				}
				set {
					// The equality test runs before the trailing backslash is added. So assigning
					// C:\out while C:\out\ is stored passes the test, stores C:\out\ again and
					// marks the property as changed.
					if (value != _outputpath)
					{
						// Null and an empty string both raise ArgumentNullException, leaving the
						// stored value and flag unchanged.
						if (value == null | value == string.Empty) throw new System.ArgumentNullException("OutputPath", "Value cannot be null.");
						// Forces a trailing backslash: D:\build becomes D:\build\, while D:\build\
						// is kept as is.
						if (!value.EndsWith("\\")) value += "\\";
						_outputpath = value;
						shouldSerializeOutputPath = true;
					}
				}
			}

			/// <summary>
			/// File name of the output file.
			/// </summary>
			[Category("Build Configuration"), Description("The file name of the output file. Must include the extension."), FriendlyDisplayName("Output filename")]
			public string OutputFile {
				get {
					return _outputfile;
				}
				set {
					if (value != _outputfile)
					{
						// Same null and empty check as OutputPath, but the name is stored as
						// typed, with no extension check.
						if (value == null | value == string.Empty) throw new System.ArgumentNullException("OutputFile", "Value cannot be null.");
						_outputfile = value;
						shouldSerializeOutputFile = true;
					}
				}
			}
			#endregion

			#region "Serialization"
			/// <summary>
			/// Each flag starts false and is set only by its property's setter, so untouched
			/// properties report that they need no serializing.
			/// </summary>
			private bool shouldSerializeOutputPath = false;
			private bool shouldSerializeOutputFile = false;

			public bool ShouldSerializeOutputPath() {
				return shouldSerializeOutputPath;
			}

			public bool ShouldSerializeOutputFile() {
				return shouldSerializeOutputFile;
			}
			#endregion
		}
		#endregion

		#region "ObjFile"
		/// <summary>
		/// File details.
		/// </summary>
		public class ObjFile : GridObject {
			#region "Fields"
			private string _id;
			private string _companionfile;
			private string _languages;
			private bool _readonly;
			private bool _hidden;
			private bool _system;
			private bool _vital;
			private bool _selfregister;
			#endregion
			#region "Constructors"
			/// <summary>
			/// The fields keep their defaults: strings are null and flags are false.
			/// </summary>
			public ObjFile() {
			}
			#endregion

			#region "Properties"

			/// <summary>
			/// The unique ID of the file.
			/// </summary>
			[ReadOnly(true), Category("Information"), Description("The unique ID of the file.")]
			public string ID {
				get {
					return _id;
				}
				// ID has no change flag. It is read-only in the grid, and ShouldSerializeID
				// returns false, so it is never written out.
				set {
					_id = value;
				}
			}

			/// <summary>
			/// The name of a file whose versioning rules are followed by this file.
			/// </summary>
			[FriendlyDisplayName("Companion file"), Category("Advanced"), Description("The name of a file whose versioning rules are followed by this file."), TypeConverter(typeof(FileTypeConverter)), Editor(typeof(FileTypeEditor), typeof(UITypeEditor))]
            public string CompanionFile {
				get {
					return _companionfile;
				}
				set {
					// Like every setter below, this one touches the field and the flag only when
					// the value differs, so re-assigning the same value changes nothing.
					if (value != _companionfile)
					{
						_companionfile = value;
						shouldSerializeCompanionFile = true;
					}
				}
			}

			/// <summary>
			/// A list of locale IDs that this file supports, in case this version is locale-specific.
			/// </summary>
			[Category("Advanced"), Description("The IDs of the languages supported by this file, separated by commas. Example: 1033,1036")]
			public string Languages {
				get {
					return _languages;
				}
				set {
					if (value != _languages)
					{
						// Stored as given; the comma-separated format named in the description is
						// not checked here.
						_languages = value;
						shouldSerializeLanguages = true;
					}
				}
			}

			/// <summary>
			/// If True, file is installed read-only.
			/// </summary>
			[Category("Attributes"), FriendlyDisplayName("Read-only"), Description("Install the file as read-only.")]
			public bool ReadOnly {
				get {
					return _readonly;
				}
				set {
					if (value != _readonly)
					{
						_readonly = value;
						shouldSerializeReadOnly = true;
					}
				}
			}

			/// <summary>
			/// If True, file is installed hidden.
			/// </summary>
			[Category("Attributes"), Description("Install the file as hidden.")]
			public bool Hidden {
				get {
					return _hidden;
				}
				set {
					if (value != _hidden)
					{
						_hidden = value;
						shouldSerializeHidden = true;
					}
				}
			}

			/// <summary>
			/// If True, file is installed as a system file.
			/// </summary>
			[Category("Attributes"), Description("Install the file as system.")]
			public bool System {
				get {
					return _system;
				}
				set {
					if (value != _system)
					{
						_system = value;
						shouldSerializeSystem = true;
					}
				}
			}

			/// <summary>
			/// If True, then this file cannot be skipped during installation.
			/// </summary>
			[Category("Attributes"), Description("If True, this file cannot be skipped during installation.")]
			public bool Vital {
				get {
					return _vital;
				}
				set {
					if (value != _vital)
					{
						_vital = value;
						shouldSerializeVital = true;
					}
				}
			}

			/// <summary>
			/// If True, the installer calls the DllRegisterServer function during installation of a regular file or 
			/// DllUnregisterServer during uninstallation of a regular file. 
			/// </summary>
			[Category("Advanced"), FriendlyDisplayName("Self-register"), Description("If True, the installer calls the DllRegisterServer function during installation of the module; it calls DllUnregisterServer during uninstallation of the module. The installer does not self register EXE files.")]
			public bool SelfRegister {
				get {
					return _selfregister;
				}
				set {
					if (value != _selfregister)
					{
						_selfregister = value;
						shouldSerializeSelfRegister = true;
					}
				}
			}
			#endregion

			#region "Serialization"
			/// <summary>
			/// One flag per editable property. Each stays false until its setter receives a
			/// different value, and nothing here resets it.
			/// </summary>
			private bool shouldSerializeCompanionFile = false;
			private bool shouldSerializeLanguages = false;
			private bool shouldSerializeReadOnly = false;
			private bool shouldSerializeHidden = false;
			private bool shouldSerializeSystem = false;
			private bool shouldSerializeVital = false;
			private bool shouldSerializeSelfRegister = false;

			/// <summary>
			/// Always false, so ID is skipped whatever its value.
			/// </summary>
			public bool ShouldSerializeID() {
				return false;
			}

			public bool ShouldSerializeCompanionFile() {
				return shouldSerializeCompanionFile;
			}

			public bool ShouldSerializeLanguages() {
				return shouldSerializeLanguages;
			}

			public bool ShouldSerializeReadOnly() {
				return shouldSerializeReadOnly;
			}

			public bool ShouldSerializeHidden() {
				return shouldSerializeHidden;
			}

			public bool ShouldSerializeSystem() {
				return shouldSerializeSystem;
			}

			public bool ShouldSerializeVital() {
				return shouldSerializeVital;
			}

			public bool ShouldSerializeSelfRegister() {
				return shouldSerializeSelfRegister;
			}
			#endregion
		}
		#endregion
}
