/*
 * Property-grid object holding the assembly settings of a component: feature, manifest file,
 * application, assembly type and attribute collection. Each grid-visible setter stores a value
 * only when it differs from the current one, then raises that property's private flag. The
 * matching ShouldSerialize method returns the flag to the grid and the designer serializer.
 * Feature is the only property that validates, refusing null or empty text.
 */
using System;
using System.ComponentModel;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Converters;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Use this class to configure an object.
	/// </summary>
	public class ObjAssembly : GridObject
	{
		/// <summary>
		/// Hidden from the grid and has no flag, so no ShouldSerialize method reports it.
		/// </summary>
		string _component;
		[Browsable(false)]
		public string Component
		{
			get{return _component;}
			set{ _component = value;}
		}

		string _feature;

		[Category("Assembly Properties"),
		Description("When the assembly has to be installed by a feature installation, Windows Installer installs the feature in this field."),
		Editor(typeof(FeatureComponentTypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
		TypeConverter(typeof(FeatureComponentTypeConverter))]
		public string Feature
		{
			get{return _feature;}
			set
			{
				if (value != _feature)
				{
					// Runs only for a changed value. The field starts null, so assigning null to a
					// fresh object is skipped silently, while assigning an empty string throws.
					if(value == null || value.Length <= 0)
						throw new ArgumentNullException("Feature", "Value cannot be null.");
					_feature = value;
					this.shouldSerializeFeature = true;
				}
			}
		}

        string _manifest;

		[Category("Assembly Properties"),
		Description("Specifies the file that contains the manifest for a .NET Framework assembly or Win32 assembly. For a Win32 assembly, do not specify this file as the component's key path file."), 
		Editor(typeof(FileTypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
		TypeConverter(typeof(FileTypeConverter))]
		public string Manifest
		{
			get{return _manifest;}
			set
			{
				if (value != _manifest)
				{
					_manifest = value;
					this.shouldSerializeManifest = true;
				}
			}
		}

		string _application;

		[Category("Assembly Properties"),
		Description("Enter a value in this field to install a .NET Framework or Win32 assembly for the private use of a particular application. The installer uses the directory structure to install the assembly into the same directory as the component containing this file. This field must be empty if the assembly is to be installed into the global assembly cache."), 
		Editor(typeof(FileTypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
		TypeConverter(typeof(FileTypeConverter))]
		public string Application
		{
			get{return _application;}
			set
			{
				if (value != _application)
				{
					_application = value;
					this.shouldSerializeApplication = true;
				}
			}
		}

		/// <summary>
		/// Starts at the enum's zero value. Assigning that same value leaves shouldSerializeType
		/// false because the setter sees no change.
		/// </summary>
		AssemblyType _type;

		[Category("Assembly Properties"),
		Description("Choose the type of assembly to install."), TypeConverter(typeof(EnumDescConverter))]
		public AssemblyType Type
		{
			get{return _type;}
			set
			{
				if (value != _type)
				{
					_type = value;
					this.shouldSerializeType = true;
				}
			}
		}

        AssemblyAttributeCollection _attributes;

		[Category("Assembly Properties"),
		Description("Specifies the schema for the elements of a strong assembly cache name for a .NET Framework or Win32 assembly. Valid attributes are: Name, Version, PublicKeyToken, Culture, FileVersion, ProcessorArchitecture, Type, and Language."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public AssemblyAttributeCollection Attributes
		{
			get{return _attributes;}
			set
			{
				// Compares references, so reassigning the same collection is ignored. Changes made
				// inside the held collection never set shouldSerializeAttributes.
				if (value != _attributes)
				{
					_attributes = value;
					this.shouldSerializeAttributes = true;
				}
			}
		}

		/// <summary>
		/// PropertyGrid and designer serialization find these by name. True shows the value in bold
		/// and marks it for saving.
		/// </summary>
		public bool ShouldSerializeFeature()		{ return this.shouldSerializeFeature; }
		public bool ShouldSerializeManifest()		{ return this.shouldSerializeManifest; }
		public bool ShouldSerializeApplication()	{ return this.shouldSerializeApplication; }
		public bool ShouldSerializeType()			{ return this.shouldSerializeType; }
		public bool ShouldSerializeAttributes()		{ return this.shouldSerializeAttributes; }

		/// <summary>
		/// These are only ever set to true here, so a property changed and then set back to its
		/// first value still reports true.
		/// </summary>
		bool shouldSerializeFeature;
		bool shouldSerializeManifest;
		bool shouldSerializeApplication;
		bool shouldSerializeType;
		bool shouldSerializeAttributes;

		public ObjAssembly()
		{
			// Starts non-null, so the getter returns a collection before any assignment. The
			// setter still accepts null.
			_attributes = new AssemblyAttributeCollection();
		}
	}
}
