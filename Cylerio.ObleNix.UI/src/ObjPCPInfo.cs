/*
 * Property-grid object holding the settings for building a patch package: summary text, patch ID,
 * mismatch allowances, symbol flags, patches to replace, target product codes and schema version.
 * Each property has a backing field plus a shouldSerialize flag. The flag is set only when the
 * setter accepts a value different from the current one, and the matching public ShouldSerializeX
 * method returns it. Both constructors run SetDefaults. SetDefaults writes most defaults straight
 * to the fields so their flags stay false. PatchID is the exception: it goes through its setter,
 * so it is flagged from construction. Nothing in this class clears a flag once set.
 */
using System;
using System.ComponentModel;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Converters;
using NETXP.Win32;

namespace Cylerio.ObleNix.UI
{
	public class ObjPCPInfo : GridObject
	{
		private System.ComponentModel.Container components = null;
		private string _manufacturer;
		private string _description;
		private Guid _patchid;
		private string _comments;
		private bool _allowproductcodemismatches;
		private bool _allowproductversionmajormismatches;
		private SymbolFlags _apipatchingsymbolflags;
		private bool _dontremovetempfolderwhenfinished;
		private bool _includewholefilesonly;
		private string[] _patchestoreplace;
		private string _targetproductcodes;
		private bool _optimizepatchsizeforlargefiles;
		private MSIVersion _schemaversion;
		/// <summary>
		/// These flags start false and only the matching property setter turns them on.
		/// </summary>
		private bool shouldSerializeManufacturer;
		private bool shouldSerializeDescription;
		private bool shouldSerializePatchID;
		private bool shouldSerializeComments;
		private bool shouldSerializeAllowProductCodeMismatches;
		private bool shouldSerializeAllowProductVersionMajorMismatches;
		private bool shouldSerializeApiPatchingSymbolFlags;
		private bool shouldSerializeDontRemoveTempFolderWhenFinished;
		private bool shouldSerializeIncludeWholeFilesOnly;
		private bool shouldSerializePatchesToReplace;
		private bool shouldSerializeTargetProductCodes;
		private bool shouldSerializeOptimizePatchSizeForLargeFiles;
		private bool shouldSerializeSchemaVersion;

		/// <summary>
		/// Registers with the supplied container before initialising; a null container throws here
		/// before any defaults are set.
		/// </summary>
		public ObjPCPInfo(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			InitializeComponent();
			SetDefaults();
		}
		public ObjPCPInfo()
		{
			InitializeComponent();
			SetDefaults();
		}
		/// <summary>
		/// Called after InitializeComponent by both constructors; gives every new instance a
		/// freshly generated patch ID.
		/// </summary>
		private void SetDefaults()
		{
			Guid g = new Guid();
			API.GUID tmp = new API.GUID();
			// Win32 UuidCreate fills tmp with a new UUID; its return status is not checked.
			API.UuidCreate(ref tmp);
			// The managed Guid is assembled from the struct's four parts; the empty Guid built on
			// the line above is simply overwritten.
			g = new Guid(tmp.Data1, tmp.Data2, tmp.Data3, tmp.Data4);
			// Assigning through the property runs the setter's validation and sets
			// shouldSerializePatchID, unlike the field assignments below.
			PatchID = new Guid(g.ToString());
			// These field values match the DefaultValue attributes on the properties. Because they
			// bypass the setters, the grid treats them as defaults rather than edits.
			_allowproductcodemismatches = true;
			_allowproductversionmajormismatches = true;
			_dontremovetempfolderwhenfinished = true;
			_targetproductcodes = "*";
			// SchemaVersion carries no DefaultValue attribute, so this starting value is known
			// only here.
			_schemaversion = MSIVersion.MSI200;
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

		[Category("Summary Information")]
		[Description("The name manufacturer or author of this patch.")]
		public string Manufacturer
		{
			get
			{
				return _manufacturer;
			}
			set
			{
				// Only a differing value is validated and stored. Because the field starts null,
				// assigning null is skipped with no exception, while assigning "" reaches the
				// check below and throws.
				if(value != _manufacturer)
				{
					if(value == null || value.Length <= 0)
						throw new ArgumentNullException("Manufacturer", "Value cannot be null.");
					_manufacturer = value;
					shouldSerializeManufacturer = true;
				}
			}
		}
		[Category("Summary Information")]
		[Description("A description of this patch, including the name of the product it patches.")]
		public string Description
		{
			get
			{
				return _description;
			}
			set
			{
				if(value != _description)
				{
					if(value == null || value.Length <= 0)
						throw new ArgumentNullException("Description", "Value cannot be null.");
					_description = value;
					shouldSerializeDescription = true;
				}
			}
		}
		[Category("General")]
		[
		Description("A GUID that uniquely identifies this patch."),
		FriendlyDisplayName("Patch ID"),
		Editor(typeof(GuidTypeEditor), typeof(System.Drawing.Design.UITypeEditor))
		]
		public Guid PatchID
		{
			get
			{
				return _patchid;
			}
			set
			{
				if(value != _patchid)
				{
					// Rejects a value equal to new Guid(), compared by string form, so the ID can
					// never be set back to the uninitialised value.
					if(value.ToString().Equals(new Guid().ToString()))
						throw new ArgumentException("Patch ID cannot be null.", "PatchID");
					_patchid = value;
					shouldSerializePatchID = true;
				}
			}
		}
		[Category("Summary Information")]
		[Description("Additional support information.")]
		public string Comments
		{
			get
			{
				return _comments;
			}
			set
			{
				// No validation: null and empty comments are accepted and still set the flag.
				if(value != _comments)
				{
					_comments = value;
					shouldSerializeComments = true;
				}
			}
		}
		[Category("General")]
		[DefaultValue(true)]
		[
		Description("Set to True if the ProductCode property may differ between the upgraded packages and the original packages. The True setting requires Windows Installer version 1.1 on the target computer. Set to False if the product codes must be the same."),
		FriendlyDisplayName("Allow product code mismatches")
		]
		public bool AllowProductCodeMismatches
		{
			get
			{
				return _allowproductcodemismatches;
			}
			set
			{
				if(value != _allowproductcodemismatches)
				{
					_allowproductcodemismatches = value;
					shouldSerializeAllowProductCodeMismatches = true;
				}
			}
		}
		[Category("General")]
		[DefaultValue(true)]
		[
		Description("Set to True if the first field (the major version field) of the ProductVersion property may differ between upgraded packages and original packages. The True setting requires Windows Installer version 1.1 on the target computer. Set to False if the major versions must match."),
		FriendlyDisplayName("Allow major version mismatches")
		]
		public bool AllowProductVersionMajorMismatches
		{
			get
			{
				return _allowproductversionmajormismatches;
			}
			set
			{
				if(value != _allowproductversionmajormismatches)
				{
					_allowproductversionmajormismatches = value;
					shouldSerializeAllowProductVersionMajorMismatches = true;
				}
			}
		}
		[
		Category("Other"),
		DefaultValue(SymbolFlags.None),
		Description("A combination of patch symbol usage flags to use when creating a binary file patch."),
		Editor(typeof(NETXP.Components.FlagsEditor), typeof(System.Drawing.Design.UITypeEditor)),
		FriendlyDisplayName("Patching symbol flags")
		]
		public SymbolFlags ApiPatchingSymbolFlags
		{
			get
			{
				return _apipatchingsymbolflags;
			}
			set
			{
				if(value != _apipatchingsymbolflags)
				{
					_apipatchingsymbolflags = value;
					shouldSerializeApiPatchingSymbolFlags = true;
				}
			}
		}
		[
		Category("Other"),
		DefaultValue(true),
		Description("Set to True if the temporary folder containing the transforms, byte-level patches, and files will not be removed after creating the patch package. This is essentially the contents of the .msp file before being embedded into the patch package. This may be useful for debugging patches. Set to False if the temporary folder is to be removed."),
		FriendlyDisplayName("Don't remove temporary folder when done")
		]
		public bool DontRemoveTempFolderWhenFinished
		{
			get
			{
				return _dontremovetempfolderwhenfinished;
			}
			set
			{
				if(value != _dontremovetempfolderwhenfinished)
				{
					_dontremovetempfolderwhenfinished = value;
					shouldSerializeDontRemoveTempFolderWhenFinished = true;
				}
			}
		}
		[
		Category("Other"),
		DefaultValue(false),
		Description("Set to True if the files being changed are to be included in their entirety when creating the patch package instead of creating a binary file patch. The patch files will be bigger in size but the API runs faster. Set to False if creating a binary file patch."),
		FriendlyDisplayName("Include only whole files")
		]
		public bool IncludeWholeFilesOnly
		{
			get
			{
				return _includewholefilesonly;
			}
			set
			{
				if(value != _includewholefilesonly)
				{
					_includewholefilesonly = value;
					shouldSerializeIncludeWholeFilesOnly = true;
				}
			}
		}
		[
		Category("Other"),
		Description("An optional list of patch GUID identifiers. If any of these patches are found to be installed on the user's computer and registered with Windows Installer, they are unregistered from the appropriate product and their patch transforms are removed from the list of transforms associated with the product. Note that the removal of a patch does not affect any of the files, only the registration of the patch."),
		FriendlyDisplayName("List of patches to replace")
		]
		public string[] PatchesToReplace
		{
			get
			{
				return _patchestoreplace;
			}
			set
			{
				// Arrays are compared by reference, so assigning a new array with identical
				// contents still counts as a change. Editing elements of the returned array in
				// place bypasses the setter and leaves the flag untouched.
				if(value != _patchestoreplace)
				{
					_patchestoreplace = value;
					shouldSerializePatchesToReplace = true;
				}
			}
		}
		[
		Category("General"),
		DefaultValue("*"),
		Description("A list of product codes for products that may receive this patch. This is a semicolon delimited list of ProductCode property values. If the list begins with an asterisk, the list of product codes is generated from the .msi files of the targets specified in this patch package. If any product codes follow a leading asterisk, they are appended to the list that replaces the asterisk."),
		FriendlyDisplayName("Target product codes")
		]
		public string TargetProductCodes
		{
			get
			{
				return _targetproductcodes;
			}
			set
			{
				// Starts as "*" from SetDefaults; once changed, it can be set to any non-empty
				// string but never back to null or "".
				if(value != _targetproductcodes)
				{
					if(value == null || value.Length <= 0)
						throw new ArgumentNullException("TargetProductCodes", "Value cannot be null.");
					_targetproductcodes = value;
					shouldSerializeTargetProductCodes = true;
				}
			}
		}
		[
		Category("Other"),
		DefaultValue(false),
		Description("When this is set to True, patches for files greater than approximately 4 MB in size may be made smaller. This option requires Windows Installer version 1.2 or later."),
		FriendlyDisplayName("Optimize patch for large files")
		]
		public bool OptimizePatchSizeForLargeFiles
		{
			get
			{
				return _optimizepatchsizeforlargefiles;
			}
			set
			{
				if(value != _optimizepatchsizeforlargefiles)
				{
					_optimizepatchsizeforlargefiles = value;
					shouldSerializeOptimizePatchSizeForLargeFiles = true;
				}
			}
		}
		[
		Category("General"),
		Description("The minimum version of Windows Installer required by this patch."),
		FriendlyDisplayName("Schema version"),
		TypeConverter(typeof(EnumDescConverter))
		]
		public MSIVersion SchemaVersion
		{
			get
			{
				return _schemaversion;
			}
			// EnumDescConverter on this property controls how the enum values are shown and parsed
			// in the grid; the setter itself accepts any value.
			set
			{
				if(value != _schemaversion)
				{
					_schemaversion = value;
					shouldSerializeSchemaVersion = true;
				}
			}
		}

		/// <summary>
		/// The ShouldSerialize&lt;Name&gt; naming convention lets the property grid and designers
		/// ask whether a property differs from its default. Here the answer means "the setter has
		/// accepted a change". Setting a property back to its default value therefore still reports
		/// true.
		/// </summary>
		public bool ShouldSerializeManufacturer()
		{ return(shouldSerializeManufacturer); }
		public bool ShouldSerializeDescription()
		{ return(shouldSerializeDescription); }
		public bool ShouldSerializePatchID()
		{ return(shouldSerializePatchID); }
		public bool ShouldSerializeComments()
		{ return(shouldSerializeComments); }
		public bool ShouldSerializeAllowProductCodeMismatches()
		{ return(shouldSerializeAllowProductCodeMismatches); }
		public bool ShouldSerializeAllowProductVersionMajorMismatches()
		{ return(shouldSerializeAllowProductVersionMajorMismatches); }
		public bool ShouldSerializeApiPatchingSymbolFlags()
		{ return(shouldSerializeApiPatchingSymbolFlags); }
		public bool ShouldSerializeDontRemoveTempFolderWhenFinished()
		{ return(shouldSerializeDontRemoveTempFolderWhenFinished); }
		public bool ShouldSerializeIncludeWholeFilesOnly()
		{ return(shouldSerializeIncludeWholeFilesOnly); }
		public bool ShouldSerializePatchesToReplace()
		{ return(shouldSerializePatchesToReplace); }
		public bool ShouldSerializeTargetProductCodes()
		{ return(shouldSerializeTargetProductCodes); }
		public bool ShouldSerializeOptimizePatchSizeForLargeFiles()
		{ return(shouldSerializeOptimizePatchSizeForLargeFiles); }
		public bool ShouldSerializeSchemaVersion()
		{ return(shouldSerializeSchemaVersion); }
	}
}
