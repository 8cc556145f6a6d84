/*
 * Holds enumerations used for project settings, plus a small editing interface. Description
 * attributes carry display text for members. Browsable(false) marks members that share another
 * member's value, and the Flags enums are meant to be combined bitwise.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;

namespace Cylerio.ObleNix.UI {
	public enum Advertising {
		Allow = 0,
		Require = 4,
		Disallow = 8
	}

	public enum AssemblyType {
		[Description(".NET Assembly")] DotNet = 0,
		[Description("Win32 Assembly")] Win32 = 1
	}

	public enum Behavior {
		[Description("Default behavior")] Default = 0,
		[Description("Create if absent")] CreateIfAbsent = 1,
		[Description("Remove if present")] RemoveIfPresent = 2,
		[Description("Create and remove")] CreateAndRemove = 3
	}

	public enum COMContext {
		InprocServer = 0,
		InprocServer32 = 1,
		LocalServer = 2,
		LocalServer32 = 3
	}

	public enum CompressionType {
		LZX = 0,
		MSZIP = 1,
		None = 2,
		/// <summary>
		/// These aliases equal LZX and MSZIP, so parsing either name yields the same stored value.
		/// </summary>
		[Browsable(false)] ieCmpCAB = LZX,
		[Browsable(false)] ieCmpOptimized = MSZIP
	}

	public enum DSNType {
		System = 0,
		User = 1
	}

	public enum EnmErrCtl : int {
		Ignore = 0x0,
		Normal = 0x1,
		Critical = 0x3,
	}

	public enum EnmInstallAction {
		Set = 0,
		Create = 1,
		Remove = 2,
		/// <summary>
		/// None is another name for Set, value 0.
		/// </summary>
		[Browsable(false)] None = Set
	}

	public enum EnmPlacement : int {
		Replace = 0x0,
		Append = 0x1,
		Prefix = 0x2,
	}

	public enum EnmStartType {
		Boot = 0,
		System = 1,
		Automatic = 2,
		Manual = 3,
		Disabled = 4
	}

	public enum EnmSvcType {
		[Description("New process")] OwnProcess = 16,
		[Description("Share process")] ShareProcess = 32
	}

	public enum EnmType
	{
		User = 0,
		System = 1,
	}

	public enum EnmUninstAction {
		Remove = 0,
		Leave = 1
	}

	public interface IDataGridEditor {
		/// <summary>
		/// The value is passed by reference, so an implementation can replace it in place and
		/// report through its bool result.
		/// </summary>
		bool DoEdit(ref object val);
	}

	public enum INIAction {
		[Description("Create or set if found")] Create_Or_Update = 0,
		[Description("Create only if not found")] Create_OnlyIfNotFound = 1,
		/// <summary>
		/// Value 2 is not defined, so a stored 2 has no named member.
		/// </summary>
		[Description("Create or add comma separated values if found")] Create_Or_AppendCommaSeparatedValue = 3
	}

	public enum IconSize {
		[Description("Default")] SizeDefault = 1,
		[Description("16 by 16")] Size16x16 = 2,
		[Description("32 by 32")] Size32x32 = 3,
		[Description("48 by 48")] Size48x48 = 4
	}

	public enum ImageType {
		[Description("None")] NoImage = 1,
		[Description("Icon")] IconImage = 2,
		[Description("Bitmap")] BitmapImage = 3
	}

	public enum IniLocType
	{
		[Description("Directory")]Directory = 0,
		[Description("Filename")] FileName = 1,
		[Description("Raw value")] RawValue = 2,
	}

	public enum LocType : int {
		[Description("Directory")] Directory = 0x0,
		[Description("Filename")] FileName = 0x1,
		[Description("Raw value")] RawValue = 0x2,
		/// <summary>
		/// Each 64-bit member is its base member with 0x10 set; for example, _64Bit_FileName is
		/// 0x10 | 0x1 = 0x11.
		/// </summary>
		[Description("Directory (64-bit)")] _64Bit_Directory = 0x10,
		[Description("Filename (64-bit)")] _64Bit_FileName = 0x11,
		[Description("Raw value (64-bit)")] _64Bit_RawValue = 0x12,
	}

	public enum MSIVersion
	{
		/// <summary>
		/// The numeric value is major times 100 plus minor times 10; for example, MSI 3.1 is 310.
		/// </summary>
		[Description("MSI 1.1")] MSI110 = 110,
		[Description("MSI 1.2")] MSI120 = 120,
		[Description("MSI 2.0")] MSI200 = 200,
		[Description("MSI 3.0")] MSI300 = 300,
		[Description("MSI 3.1")] MSI310 = 310,
	}

	public enum MSMCompressionType
	{
		LZX = 0,
		MSZIP = 1
	}

	public enum RegRoot : int
	{
		[Description("Classes root")] ClassesRoot = 0x0,
		[Description("Current user")] CurrentUser = 0x1,
		[Description("Local machine")] LocalMachine = 0x2,
		[Description("All users")] Users = 0x3
	}

	public enum ShowWindow : int
	{
		Normal = 0x1,
		Maximized = 0x3,
		Minimized = 0x7
	}

	/// <summary>
	/// Members combine bitwise; NoImagehlp | IncludeUndecorated is 5.
	/// </summary>
	[Flags]
	public enum SymbolFlags
	{
		None = 0,
		[Description("Don't use Imagehlp.dll")] NoImagehlp = 1,
		[Description("Don't fail patch due to Imagehlp.dll failure")] IgnoreImagehlpFailures = 2,
		[Description("Include undecorated files")] IncludeUndecorated = 4
	}

	/// <summary>
	/// Values are distinct powers of two (4 is unused), so Language | Product | MajorVersion is 1 +
	/// 2 + 8 = 11.
	/// </summary>
	[Flags]
	public enum ValidateFlags
	{
		[Description("Default language must match base database.")] Language = 1,
		[Description("Product must match base database.")] Product = 2,
		[Description("Check major version only.")] MajorVersion = 8,
		[Description("Check major and minor versions only.")] MajorAndMinor = 16,
		[Description("Check major, minor, and update versions.")] MajorMinorAndUpdate = 32,
		[Description("Installed version < base version.")] NewLessThanBase = 64,
		[Description("Installed version <= base version.")] NewLessThanOrEqualToBase = 128,
		[Description("Installed version = base version.")] NewIsEqualToBase = 256,
		[Description("Installed version >= base version.")] NewGreaterThanOrEqualToBase = 512,
		[Description("Installed version > base version.")] NewGreaterThanBase = 1024,
		[Description("UpgradeCode must match base database.")] UpgradeCode = 2048
	}

	[Serializable]
	public enum PlatformType
	{
		Intel = 0,
		Intel64 = 1
	}

	public enum StorageMethod
	{
		[Description("Compressed, in MSI file")] CompressedInMSI = 0,
		[Description("Compressed, in external CAB files")] CompressedInCABFiles = 1,
		[Description("Uncompressed, loose files")] UncompressedExternal = 2,
		/// <summary>
		/// CABs and Uncompressed are aliases with the same values as CompressedInCABFiles and
		/// UncompressedExternal.
		/// </summary>
		[Browsable(false)] CABs = CompressedInCABFiles,
		[Browsable(false)] Uncompressed = UncompressedExternal
	}
}
