using System;
using Microsoft.Win32;
using System.ComponentModel;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Action that runs an installed or advertised application
	/// </summary>
	public class ObjCANestedProduct:ObjBaseAction
	{
		/// <summary>
		/// Gets/Sets the Product code (GUID) of the application
		/// </summary>
		[
		FriendlyDisplayName("Product code"),
		Category("'Run MSI installation of installed or advertised application' Action Properties"),
		Description("The GUID (Product Code) of the MSI installation. You can obtain this from the properties of an MSI file in Explorer.")
		]
		public override string Source
		{
			get	{return base.Source;}
			set
			{
				if(value==null || value.Length<=0) throw new ArgumentNullException("Source","Value must not be null.");
				// new Guid throws FormatException for text that is not a GUID, before the stored
				// value changes.
				Guid guid = new Guid(value);
				// Normalised to braced upper case, so "12345678-9abc-def0-1234-56789abcdef0" is
				// stored as "{12345678-9ABC-DEF0-1234-56789ABCDEF0}".
				base.Source = guid.ToString("B").ToUpper();
			}
		}

		/// <summary>
		/// Gets/Sets the property settings for the installation
		/// </summary>
		[
		FriendlyDisplayName("Properties"),
		Category("'Run MSI installation of installed or advertised application' Action Properties"),
		Description("Property settings for the installation.")
		]
		public override string Target
		{
			get	{return base.Target;}
			set
			{
				base.Target = value;
			}
		}
	}
}
