using System;
using Microsoft.Win32;
using System.ComponentModel;
using System.Drawing.Design;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Converters;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Action thta supports installing an MSI file that is
	/// a substorage in this package.
	/// </summary>
	public class ObjCANestedSubstorage:ObjBaseAction
	{
		/// <summary>
		/// Gets/Sets the name of an embedded MSI file as a substorage
		/// </summary>
		[
		FriendlyDisplayName("MSI file"),
		Category("'Run MSI installation from this package' Action Properties"),
		Description("Name of a substorage in this package.")
		]
		[TypeConverter(typeof(StorageTypeConverter))]
		[Editor(typeof(StorageTypeEditor),typeof(System.Drawing.Design.UITypeEditor))]
		public override string Source
		{
			get	{return base.Source;}
			set
			{
				// The substorage name is usually chosen through StorageTypeEditor. Null or empty
				// text throws ArgumentNullException and leaves the previous name unchanged.
				if(value==null || value.Length<=0) throw new ArgumentNullException("Source","Value must not be null.");
				base.Source = value;
			}
		}

		/// <summary>
		/// Gets/Sets the property settings for the installation
		/// </summary>
		/// <remarks>Set to a command-line string</remarks>
		[
		FriendlyDisplayName("Properties"),
		Category("'Run MSI installation from this package' Action Properties"),
		Description("Property settings for the installation.")
		]
		public override string Target
		{
			get	{return base.Target;}
			// The command-line property settings are optional, so null and empty values are stored
			// without checks.
			set {base.Target = value;}
		}
	}
}
