using System;
using Microsoft.Win32;
using System.ComponentModel;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Action that runs an MSI file from the source folder
	/// </summary>
	public class ObjCANestedSource:ObjBaseAction
	{
		/// <summary>
		/// Gets/Sets the name of the MSI file
		/// </summary>
		[
		FriendlyDisplayName("MSI file"),
		Category("'Run MSI installation from source media' Action Properties"),
		Description("Name of an MSI file relative to the location of this MSI file. After building the installer, you must manually copy the MSI file to the appropriate location.")
		]
		public override string Source
		{
			get	{return base.Source;}
			set
			{
				// The file name is stored as typed, relative to this package's location. Only null
				// or empty text is refused.
				if(value==null || value.Length<=0) throw new ArgumentNullException("Source","Value must not be null.");
				base.Source = value;
			}
		}

		/// <summary>
		/// Gets/Sets the property settings for the installation
		/// </summary>
		[
		FriendlyDisplayName("Properties"),
		Category("'Run MSI installation from source media' Action Properties"),
		Description("Property settings for the installation.")
		]
		public override string Target
		{
			get	{return base.Target;}
			set
			{
				// Property settings may be null or empty and pass through unchanged.
				base.Target = value;
			}
		}
	}
}
