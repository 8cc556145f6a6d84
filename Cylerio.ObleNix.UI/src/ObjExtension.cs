/*
 * Property-grid object for one extension row, with four string properties. A setter does nothing
 * when the value is unchanged. Otherwise it validates the value, stores it and sets that
 * property's flag, which the matching ShouldSerialize method returns. Nothing shown clears a flag
 * once it is set.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;

using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Converters;

namespace Cylerio.ObleNix.UI
{
	public class ObjExtension : Cylerio.ObleNix.Library.GridObject
	{
		private string _extension;
		private string _progid;
		private string _mime;
		private string _feature;

		private bool shouldSerializeExtension;
		private bool shouldSerializeProgId;
		private bool shouldSerializeMIME;
		private bool shouldSerializeFeature;

		public ObjExtension()
		{}

		[Category("Extension Properties"),
		Description("The extension associated with the table row. The extension can be up to 255 characters long. Enter the extension in this field without the preceding period.")]
		public string Extension
		{
			get
			{
				return _extension;
			}
			set
			{
				// An unchanged value leaves the flag alone. "txt" is accepted, while null, "" and
				// ".txt" throw.
				if (value!=_extension)
				{
					if (value==null || value.Length<=0)
						throw new ArgumentNullException("Extension","Value cannot be null.");
					if (value.StartsWith("."))
						throw new ArgumentException("The extension must not start with a period.","Extension");
					
					_extension = value;
					shouldSerializeExtension = true;
				}
			}
		}

		[Category("Extension Properties"),
		Description("The Program ID associated with this extension. This specifies the description and the icon used for this file type. Go to the COM Registration section to define a ProgId."),
		Editor(typeof(ProgIdTypeEditor), typeof(UITypeEditor)),
		TypeConverter(typeof(ProgIdTypeConverter))]
		public string ProgId
		{
			get
			{
				return _progid;
			}
			set
			{
				// Unlike Extension and Feature, null or empty is accepted here and still marks the
				// property for serialization.
				if (value!=_progid)
				{
					_progid = value;
					shouldSerializeProgId = true;
				}
			}
		}

		[Category("Extension Properties"),
		Description("The Content Type that is to be written for the extension."),
		Editor(typeof(MIMETypeEditor), typeof(UITypeEditor)),
		TypeConverter(typeof(MIMETypeConverter))]
		public string MIME
		{
			get
			{
				return _mime;
			}
			set
			{
				if (value!=_mime)
				{
					_mime = value;
					shouldSerializeMIME = true;
				}
			}
		}

		[Category("Extension Properties"),
		Description("Specifies the feature that provides the extension server."),
		Editor(typeof(FeatureTypeEditor), typeof(UITypeEditor)),
		TypeConverter(typeof(FeatureTypeConverter))]
		public string Feature
		{
			get
			{
				return _feature;
			}
			set
			{
				if (value!=_feature)
				{
					// A new null or empty value throws before anything is stored, so the field
					// keeps its old value.
					if (value==null || value.Length<=0)
						throw new ArgumentNullException("Feature","Value cannot be null.");

					_feature = value;
					shouldSerializeFeature = true;
				}
			}
		}

		/// <summary>
		/// These follow the component model's ShouldSerialize naming pattern and report whether the
		/// matching property was ever changed.
		/// </summary>
		public bool ShouldSerializeExtension()
		{
			return shouldSerializeExtension;
		}
		public bool ShouldSerializeProgId()
		{
			return shouldSerializeProgId;
		}
		public bool ShouldSerializeMIME()
		{
			return shouldSerializeMIME;
		}
		public bool ShouldSerializeFeature()
		{
			return shouldSerializeFeature;
		}
	}
}
