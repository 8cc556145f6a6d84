/*
 * Property-grid object for one MIME row. Its content type must be non-empty, and its CLSID is
 * normalised to a braced, upper-case GUID string. Each setter sets a flag that the matching
 * ShouldSerialize method returns.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;

using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Converters;

namespace Cylerio.ObleNix.UI
{
	public class ObjMIME : Cylerio.ObleNix.Library.GridObject
	{
		private string _contenttype;
		private string _clsid;

		private bool shouldSerializeContentType;
		private bool shouldSerializeCLSID;

		public ObjMIME()
		{}

		[Category("MIME Properties")]
		[Description("This is an identifier for the MIME content. It is commonly written in the form of type/format.")]
		[FriendlyDisplayName("MIME content type")]
		public string ContentType
		{
			get
			{
				return _contenttype;
			}
			set
			{
				if (value!=_contenttype)
				{
					if (value==null || value.Length<=0)
						throw new ArgumentNullException("ContentType","Value cannot be null.");
					
					_contenttype = value;
					shouldSerializeContentType = true;
				}
			}
		}

		[Category("MIME Properties")]
		[Description("This contains the COM server CLSID that is to be associated with the MIME content. The CLSID can be a COM class defined in this installation or it can be a CLSID that already exists on the user's machine.")]
		public string CLSID
		{
			get
			{
				return _clsid;
			}
			set
			{
				if (value!=_clsid)
				{
					// A non-empty value is parsed by the Guid constructor, which throws on a bad
					// format, and stored in "B" form, for example {1A2B...} in upper case. Null or
					// empty is stored as given.
					if (value!=null && value.Length>0)
					{					
						Guid g = new Guid(value);
						_clsid = g.ToString("B").ToUpper();
						shouldSerializeCLSID = true;
					}
					else
					{
						_clsid = value;
						shouldSerializeCLSID = true;
					}
				}
			}
		}

		public bool ShouldSerializeContentType()
		{
			return shouldSerializeContentType;
		}
		public bool ShouldSerializeCLSID()
		{
			return shouldSerializeCLSID;
		}
	}
}
