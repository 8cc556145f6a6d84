/*
 * Property-grid object for merge-module summary and general settings. Either constructor builds
 * the components container and then gives the module a freshly generated GUID. Each setter ignores
 * an unchanged value, validates the new one where needed, stores it and sets a flag that the
 * matching ShouldSerialize method returns. InstallDir is fixed and stores nothing.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;

using NETXP.Win32;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Converters;

namespace Cylerio.ObleNix.UI
{
	public class ObjMSMInfo : Cylerio.ObleNix.Library.GridObject
	{
		private System.ComponentModel.Container components;
		
		private string _manufacturer;
		private string _modulename;
		private string _moduleversion;
		private string _keywords;
		private PlatformType _platform;
		private Guid _moduleid;
		private string _comments;

		private bool shouldSerializeManufacturer;
		private bool shouldSerializeModuleName;
		private bool shouldSerializeModuleVersion;
		private bool shouldSerializeKeywords;
		private bool shouldSerializePlatform;
		private bool shouldSerializeModuleID;
		private bool shouldSerializeComments;

		public ObjMSMInfo(System.ComponentModel.IContainer container)
		{
			// The object registers itself with the given container before its own components are
			// created.
			container.Add(this);
			InitializeComponent();

			SetDefaults();
		}

		public ObjMSMInfo()
		{
			InitializeComponent();

			SetDefaults();
		}

		private void SetDefaults()
		{
			API.GUID g = new API.GUID();
			API.UuidCreate(ref g);
			// Assigning through the ModuleID property, not the field, runs its check and sets
			// shouldSerializeModuleID.
			ModuleID = new Guid(g.Data1,g.Data2,g.Data3,g.Data4);
		}
		protected override void Dispose( bool disposing )
		{
			if(disposing && !(components==null))
				components.Dispose();
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		[Category("Summary Information")]
		[Description("The name manufacturer or author of this module.")]
		public string Manufacturer
		{
			get
			{
				return _manufacturer;
			}
			set
			{
				if (value!=_manufacturer)
				{
					if (value==null || value.Length<=0)
						throw new ArgumentNullException("Manufacturer","Value cannot be null.");

					_manufacturer = value;

					shouldSerializeManufacturer = true;
				}
			}
		}

		[Category("General")]
		[FriendlyDisplayName("Module name")]
		[Description("The name of this module.")]
		public string ModuleName
		{
			get
			{
				return _modulename;
			}
			set
			{
				if (value!=_modulename)
				{
					if (value==null || value.Length<=0)
						throw new ArgumentNullException("ModuleName","Value cannot be null.");

					_modulename = value;

					shouldSerializeModuleName = true;
				}
			}
		}

		[Category("General")]
		[FriendlyDisplayName("Module version")]
		[Description( "The version of this module. In the format Major.Minor.Build[.Revision] ." )]
		public string ModuleVersion 
		{
			get
			{
				return _moduleversion;
			}
			set
			{
				if (value!=_moduleversion)
				{
					if (value==null || value.Length<=0)
						throw new ArgumentNullException("ModuleVersion","Value cannot be null.");

					new Version(value);

					_moduleversion = value;

					shouldSerializeModuleVersion = true;
				}
			}
		}

		[Category("Summary Information")]
		[Description("Key words that describe this installation. Separated by semicolons.")]
		public string Keywords 
		{
			get
			{
				return _keywords;
			}
			set
			{
				if (value!=_keywords)
				{
					_keywords = value;

					shouldSerializeKeywords = true;
				}
			}
		}

		[Category("General")]
		[Description("The directory into which, by default, the module will be installed.")]
		[FriendlyDisplayName("Install directory")]
		[Editor(typeof(DirTypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(DirTypeConverter))]
		public string InstallDir 
		{
			get
			{
				// Always reports the constant "INSTALLDIR", and the setter discards any value, so
				// this property never carries a flag.
				return "INSTALLDIR";
			}
			set
			{
			}
		}

		[Category("Summary Information")]
		[Description("The processor platform towards which this installer is geared.")]
		public PlatformType Platform 
		{
			get
			{
				return _platform;
			}
			set
			{
				if (value!=_platform)
				{
					_platform = value;

					shouldSerializePlatform = true;
				}
			}
		}

		[Category("General")]
		[Description("A GUID that identifies this module and this version.")]
		[Editor(typeof(GuidTypeEditor), typeof(UITypeEditor))]
		[FriendlyDisplayName("Module ID")]
		public Guid ModuleID 
		{
			get
			{
				return _moduleid;
			}
			set
			{
				if (value!=_moduleid)
				{
					string s = value.ToString();

					// An empty Guid is rejected by comparing string forms with new Guid(), so only
					// a non-empty ID can be stored.
					Guid g = new System.Guid();

					if (s.Equals(g.ToString()))
						throw new ArgumentException("Module ID cannot be null.","ModuleID");

					_moduleid = value;
					shouldSerializeModuleID = true;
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
				if (value!=_comments)
				{
					// Like Keywords, this accepts null or empty without a check.
					_comments = value;

					shouldSerializeComments = true;
				}
			}
		}


		public bool ShouldSerializeManufacturer()
		{
			return shouldSerializeManufacturer;
		}
		public bool ShouldSerializeModuleName()
		{
			return shouldSerializeModuleName;
		}
		public bool ShouldSerializeModuleVersion()
		{
			return shouldSerializeModuleVersion;
		}
		public bool ShouldSerializeKeywords()
		{
			return shouldSerializeKeywords;
		}
		public bool ShouldSerializePlatform()
		{
			return shouldSerializePlatform;
		}
		public bool ShouldSerializeModuleID()
		{
			return shouldSerializeModuleID;
		}
		public bool ShouldSerializeComments()
		{
			return shouldSerializeComments;
		}
	}
}
