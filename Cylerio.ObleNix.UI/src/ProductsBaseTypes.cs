/*
 * Describes, for a property grid, the original and the upgraded package entries of a
 * patch-creation setup, plus a file-picker editor for .msi paths. Each property setter acts only
 * when the new value differs from the stored one. Some setters validate or coerce the value first,
 * and each then sets a private flag for that property. The public ShouldSerializeX methods return
 * those flags. The component model finds these methods by name and uses them, in place of any
 * DefaultValue attribute, to decide whether the property is persisted and shown as changed.
 * MSIFileEditor is attached to the .msi path properties of both entry types.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Converters;
using NETXP.Components;
using Microsoft.Win32;

namespace Cylerio.ObleNix.UI {
	/// <summary>
	/// Entry for one original package; its defaults are set in the field initializers.
	/// </summary>
	public class ObjPCPOrig : GridObject {
		/// <summary>
		/// Starts at 1 to agree with the DefaultValue(1) on Order.
		/// </summary>
		private int	_order = 1;
		private string	_name;
		private string	_msipath;
		private string[]	_symbolpaths;
		private string	_updatedpackage;
		/// <summary>
		/// This combination must stay identical to the DefaultValue attribute on
		/// ProductValidateFlags, or the grid's reset and default display will disagree with the
		/// real starting value.
		/// </summary>
		private ValidateFlags	_productvalidateflags = ValidateFlags.Product | ValidateFlags.MajorMinorAndUpdate | ValidateFlags.NewIsEqualToBase | ValidateFlags.UpgradeCode;
		private bool	 _ignoremissingsourcefiles;

		public ObjPCPOrig() {
		}

		#region ShouldSerialize functions

		/// <summary>
		/// Each flag starts false and becomes true on the first accepted change. Nothing in this
		/// class sets a flag back to false, so a property assigned back to its default is still
		/// reported as needing serialization.
		/// </summary>
		private bool	shouldSerializeName;

		private bool	shouldSerializeMsiPath;

		private bool	shouldSerializeSymbolPaths;

		private bool	shouldSerializeUpdatedPackage;

		private bool	shouldSerializeOrder;

		private bool	shouldSerializeProductValidateFlags;

		private bool	shouldSerializeIgnoreMissingSourceFiles;

		/// <summary>
		/// Found by name by the component model as the ShouldSerialize method for the Name
		/// property; the other methods in this region follow the same pattern.
		/// </summary>
		public bool ShouldSerializeName() {
			return shouldSerializeName;
		}

		public bool ShouldSerializeMsiPath() {
			return shouldSerializeMsiPath;
		}

		public bool ShouldSerializeSymbolPaths() {
			return shouldSerializeSymbolPaths;
		}

		public bool ShouldSerializeUpdatedPackage() {
			return shouldSerializeUpdatedPackage;
		}

		public bool ShouldSerializeOrder() {
			return shouldSerializeOrder;
		}

		public bool ShouldSerializeProductValidateFlags() {
			return shouldSerializeProductValidateFlags;
		}

		public bool ShouldSerializeIgnoreMissingSourceFiles() {
			return shouldSerializeIgnoreMissingSourceFiles;
		}
		#endregion

		[Description("Unique identifier for this package. The patch package updates this installation to the upgraded package specified in the UpdatedPackage property.")]
		[Category("Package Properties")]
		public string Name {
			get { return _name; }
			// The checks sit inside the change test. Assigning null while _name is still null
			// therefore neither throws nor sets the flag. An empty string is rejected with
			// ArgumentNullException, the same as null. Example: "ORIG01" (6 characters) is stored,
			// while "ORIGINAL1" (9 characters) throws ArgumentOutOfRangeException.
			set {
				if (value != _name) {
					if (value == null || value.Length <= 0) throw new ArgumentNullException("Name", "Cannot be null.");
					if (value.Length > 8)
						throw new ArgumentOutOfRangeException("Name", value, "Name must not be longer than 8 characters.");
					_name = value;
					this.shouldSerializeName = true;
				}
			}
		}

		[Category("Package Properties")]
		[FriendlyDisplayName("MSI file path")]
		[Description("This field specifies the full path, including the file name, to the location of the .msi file for the original package.")]
		[Editor(typeof(MSIFileEditor), typeof(System.Drawing.Design.UITypeEditor) ) ]
		public string MsiPath {
			get {
				return _msipath;
			}
			// Rejects null and empty strings, but sets no length limit and does not check that the
			// file exists.
			set {
				if (value != _msipath) {
					if (value == null || value.Length <= 0) throw new ArgumentNullException("MsiPath", "Cannot be null.");
					_msipath = value;
					this.shouldSerializeMsiPath = true;
				}
			}
		}

		[Category("Package Properties")]
		[FriendlyDisplayName("Symbol file paths")]
		[Description("An optional list of folders that are to be searched for symbol files that may be used to optimize the generation of the binary patch. Note that the subdirectories of folders specified in this field are not searched. An optimized binary patch may be smaller. Visual C++ must be installed on the computer generating the patch and used to create the symbol files.")]
		public string[] SymbolPaths {
			get {
				return _symbolpaths;
			}
			// Compares array references only. Changing the elements of the current array in place
			// does not set the flag, and assigning null is accepted.
			set {
				if (value != _symbolpaths) {
					_symbolpaths = value;
					this.shouldSerializeSymbolPaths = true;
				}
			}
		}

		[Category("Package Properties")]
		[FriendlyDisplayName("Updated package")]
		[Description("The name of the corresponding updated package.")]
		[TypeConverter(typeof(UpgradedImageConverter))]
		[Editor(typeof(UpgradedImageEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string UpdatedPackage {
			get {
				return _updatedpackage;
			}
			// Usually set through UpgradedImageConverter and UpgradedImageEditor. Empty or null
			// input throws, apart from the case where the stored value is already null, as with
			// Name.
			set {
				if (value != _updatedpackage) {
					if (value == null || value.Length <= 0) throw new ArgumentNullException("UpdatedPackage", "Cannot be null.");
					_updatedpackage = value;
					this.shouldSerializeUpdatedPackage = true;
				}
			}
		}

		[Category("Package Properties")]
		[Description("Relative order of this package. Because multiple original installations can be patched to an upgraded version, the Order field provides a means to sequence the transforms in the patch transforms list. Commonly the order is from oldest to newest package.")]
		[DefaultValue(1)]
		public int Order {
			get {
				return _order;
			}
			// Any int is accepted, including zero and negative values; only a change sets the
			// flag.
			set {
				if (value != _order) {
					_order = value;
					shouldSerializeOrder = true;
				}
			}
		}

		[Category("Package Properties")]
		[FriendlyDisplayName("Validation flags")]
		[Description("This field is used to specify product checking to avoid applying irrelevant transforms.")]
		[DefaultValue(ValidateFlags.Product|ValidateFlags.MajorMinorAndUpdate|ValidateFlags.NewIsEqualToBase|ValidateFlags.UpgradeCode)]
		[Editor(typeof(FlagsEditor), typeof(UITypeEditor))]
		public ValidateFlags ProductValidateFlags {
			get {
				return _productvalidateflags;
			}
			// Whole enum values are compared, so changing any single bit counts as a change.
			set {
				if (value != _productvalidateflags) {
					_productvalidateflags = value;
					shouldSerializeProductValidateFlags = true;
				}
			}
		}

		[Category("Package Properties")]
		[FriendlyDisplayName("Ignore missing source files")]
		[Description("If this field is set to True, files missing from the original package are ignored by the installer and left unchanged during patching. This enables patches to be made without requiring the entire original package; only the changed files of the product and the .msi file are required. This may reduce the time required to generate the patch.")]
		[DefaultValue(false)]
		public bool IgnoreMissingSourceFiles {
			get {
				return _ignoremissingsourcefiles;
			}
			// Setting false on a new instance is not a change, so the flag stays false.
			set {
				if (value != _ignoremissingsourcefiles) {
					_ignoremissingsourcefiles = value;
					shouldSerializeIgnoreMissingSourceFiles = true;
				}
			}
		}
	}

	/// <summary>
	/// Entry for one upgraded package. With no initializers, its ints start at 0 and its strings
	/// and array start at null, which matches the DefaultValue(0) attributes on the two int
	/// properties.
	/// </summary>
	public class ObjPCPUpd : GridObject {
		private string	_name;
		private string	_msipath;
		private string	_patchmsipath;
		private string[]	_symbolpaths;
		private string	_mediasourceproperty;
		private int	_mediadiskid;
		private int	_filesequencestart;
		private string	_diskprompt;
		private string	_volumelabel;
		private bool shouldSerializeName;

		private bool shouldSerializeMsiPath;

		private bool shouldSerializePatchMsiPath;

		private bool shouldSerializeSymbolPaths;

		private bool shouldSerializeMediaSourceProperty;

		private bool shouldSerializeMediaDiskId;

		private bool shouldSerializeFileSequenceStart;

		private bool shouldSerializeDiskPrompt;

		private bool shouldSerializeVolumeLabel;

		public ObjPCPUpd() {
		}

		public bool ShouldSerializeName() {
			return shouldSerializeName;
		}

		public bool ShouldSerializeMsiPath() {
			return shouldSerializeMsiPath;
		}

		public bool ShouldSerializePatchMsiPath() {
			return shouldSerializePatchMsiPath;
		}

		public bool ShouldSerializeSymbolPaths() {
			return shouldSerializeSymbolPaths;
		}

		public bool ShouldSerializeMediaSourceProperty() {
			return shouldSerializeMediaSourceProperty;
		}

		public bool ShouldSerializeMediaDiskId() {
			return shouldSerializeMediaDiskId;
		}

		public bool ShouldSerializeFileSequenceStart() {
			return shouldSerializeFileSequenceStart;
		}

		public bool ShouldSerializeDiskPrompt() {
			return shouldSerializeDiskPrompt;
		}

		public bool ShouldSerializeVolumeLabel() {
			return shouldSerializeVolumeLabel;
		}

		[Category("Package Properties")]
		[Description("Unique identifier for this package. The patch package updates the original installation to this upgraded package.")]
		public string Name {
			get { return _name; }
			// Same rules as ObjPCPOrig.Name: null or empty throws ArgumentNullException, more than
			// 8 characters throws ArgumentOutOfRangeException, and a null assigned over a null
			// value is ignored.
			set {
				if (value != _name) {
					if (value == null || value.Length <= 0) throw new ArgumentNullException("Name", "Cannot be null.");
					if (value.Length > 8)
						throw new ArgumentOutOfRangeException("Name", value, "Name must not be longer than 8 characters.");
					_name = value;
					this.shouldSerializeName = true;
				}
			}
		}

		[Category("Package Properties")]
		[FriendlyDisplayName("MSI file path")]
		[Description("This field specifies the full path, including the file name, to the location of the .msi file for the upgraded image. This is the location of the source files for the upgraded image.")]
		[Editor(typeof(MSIFileEditor), typeof(System.Drawing.Design.UITypeEditor) ) ]
		public string MsiPath {
			get {
				return _msipath;
			}
			set {
				if (value != _msipath) {
					if (value == null || value.Length <= 0) throw new ArgumentNullException("MsiPath", "Cannot be null.");
					_msipath = value;
					this.shouldSerializeMsiPath = true;
				}
			}
		}

		[Category("Package Properties")]
		[FriendlyDisplayName("Symbol file paths")]
		[Description("An optional list of folders that are to be searched for symbol files that may be used to optimize the generation of the binary patch. Note that the subdirectories of folders specified in this field are not searched. An optimized binary patch may be smaller. Visual C++ must be installed on the computer generating the patch and used to create the symbol files.")]
		public string[] SymbolPaths {
			get {
				return _symbolpaths;
			}
			set {
				if (value != _symbolpaths) {
					_symbolpaths = value;
					this.shouldSerializeSymbolPaths = true;
				}
			}
		}

		[Category("Package Properties")]
		[FriendlyDisplayName("Patch-specific MSI file")]
		[Description("This optional path points to a modified copy of the upgraded installation database that contains additional authoring specific to the patch installation process. For example, additional dialogs or custom actions conditioned on the PATCH property.")]
		[Editor(typeof(MSIFileEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string PatchMsiPath {
			get {
				return _patchmsipath;
			}
			// Unlike MsiPath, this path may be set to null or empty without an exception.
			set {
				if (value != _patchmsipath) {
					_patchmsipath = value;
					this.shouldSerializePatchMsiPath = true;
				}
			}
		}

		[Category("Package Properties")]
		[FriendlyDisplayName("Source field of Media table")]
		[Description("The value entered into the Source field of the new Media table entry of the upgraded image. If the patch can be applied using Windows Installer version 1.1, do not enter a value in this field that has been used by other patches to the original package. If the patch requires Windows Installer version 2.0, you may use values used in another patch. This field can be set to zero (empty) only if you are using version 2.0 of Windows Installer and you've specified that the minimum required version of Windows Installer for this patch is version 2.0.")]
		public string MediaSourceProperty {
			get {
				return _mediasourceproperty;
			}
			// Any string, including empty, is stored without checks.
			set {
				if (value != _mediasourceproperty) {
					_mediasourceproperty = value;
					this.shouldSerializeMediaSourceProperty = true;
				}
			}
		}

		[Category("Package Properties")]
		[DefaultValue(0)]
		[FriendlyDisplayName("DiskId field of Media table")]
		[Description("The installer enters this value into the DiskId field of the new Media table record. The DiskID value must be greater than any current DiskID in the original package. The limit for MediaDiskId is 32767. If the patch can be applied using Windows Installer version 1.1, do not use a value for the DiskId that has been used by the original package or other patches. If the patch requires Windows Installer version 2.0, you may use a DiskId used in another patch. This field can be set to zero (empty) only if you are using version 2.0 of Windows Installer and you've specified that the minimum required version of Windows Installer for this patch is version 2.0.")]
		public int MediaDiskId {
			get {
				return _mediadiskid;
			}
			// Out-of-range input is replaced with 0 instead of throwing. The replacement happens
			// after the change test. Example: with the stored value at 0, assigning 40000 passes
			// the test, is coerced to 0, and stores 0 again, but the flag still becomes true.
			// Assigning 32767 stores 32767 unchanged.
			set {
				if (value != _mediadiskid) {
					if (value < 0 || value > 32767) value = 0;
					_mediadiskid = value;
					this.shouldSerializeMediaDiskId = true;
				}
			}
		}

		[Category("Package Properties")]
		[FriendlyDisplayName("First file's sequence number")]
		[Description("This field is the sequence number for the starting file. This same file sequence number must not exist in two patches for the same product. To ensure this, the value in this field must be greater than all sequence numbers used in previous patches or in the original installation package. The greatest sequence number in a patch can be determined by adding the total number of entries in the patch cabinet file to the FileSequenceStart number for that patch. The limit for FileSequenceStart is 32767. If the patch can be applied using Windows Installer version 1.1, do not start a range of sequence numbers that overlap the sequence numbers in the original package or other patches. If the patch requires Windows Installer version 2.0, you may start a range of sequence numbers that overlap the sequence in another patch. This field can be set to zero (empty) only if you are using version 2.0 of Windows Installer and you've specified that the minimum required version of Windows Installer for this patch is version 2.0.")]
		[DefaultValue(0)]
		public int FileSequenceStart {
			get {
				return _filesequencestart;
			}
			// Applies the same 0 to 32767 range and coercion as MediaDiskId. Example: -5 becomes
			// 0, and 100 is stored as given.
			set {
				if (value != _filesequencestart) {
					if (value < 0 || value > 32767) value = 0;
					_filesequencestart = value;
					this.shouldSerializeFileSequenceStart = true;
				}
			}
		}

		[Category("Package Properties")]
		[FriendlyDisplayName("DiskPrompt field of Media table")]
		[Description("The installer enters this value into the DiskPrompt field of the new Media table record.")]
		public string DiskPrompt {
			get {
				return _diskprompt;
			}
			// Stored without validation, and null is allowed.
			set {
				if (value != _diskprompt) {
					_diskprompt = value;
					this.shouldSerializeDiskPrompt = true;
				}
			}
		}

		[Category("Package Properties")]
		[FriendlyDisplayName("VolumeLabel field of Media table")]
		[Description("The installer enters this value into the VolumeLabel field of the new Media record.")]
		public string VolumeLabel {
			get {
				return _volumelabel;
			}
			set {
				// Stored without validation, and null is allowed.
				if (value != _volumelabel) {
					_volumelabel = value;
					this.shouldSerializeVolumeLabel = true;
				}
			}
		}
	}

	/// <summary>
	/// A FileNameEditor shows an OpenFileDialog from the property grid's ellipsis button and writes
	/// the chosen path back to the property. This subclass only changes how that dialog is set up.
	/// </summary>
	public class MSIFileEditor : System.Windows.Forms.Design.FileNameEditor {
		public MSIFileEditor() {
		}

		/// <summary>
		/// The base setup runs first so that the settings below replace its defaults. In the
		/// filter, each pair is a display text followed by a pattern. The first pair, .msi files,
		/// is the one selected when the dialog opens. RestoreDirectory puts the process's current
		/// directory back after the dialog closes.
		/// </summary>
		protected override void InitializeDialog(OpenFileDialog openFileDialog) {
			base.InitializeDialog (openFileDialog);
			openFileDialog.DefaultExt = "MSI";
			openFileDialog.Filter = "MSI Databases|*.msi|All Files|*.*";
			openFileDialog.RestoreDirectory = true;
		}
	}
}
