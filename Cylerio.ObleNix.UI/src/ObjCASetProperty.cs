using System;
using Microsoft.Win32;
using System.ComponentModel;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Action that sets the value of a Global Property
	/// </summary>
	public class ObjCASetProperty:ObjBaseAction
	{
		/// <summary>
		/// Gets/Sets the name of the property
		/// </summary>
		[
		Category("'Set property value' Action Properties"),
		Description("Name of a property."),
		FriendlyDisplayName("Property")
		]
		public override string Source
		{
			get	{return base.Source;}
			set
			{
				// Null or empty names throw ArgumentNullException before the base setter runs, so
				// the previous name stays in place.
				if(value==null || value.Length<=0) throw new ArgumentNullException("Source","Value must not be null.");
				base.Source = value;
			}
		}

		/// <summary>
		/// Gets/Sets the new value of the property
		/// </summary>
		[
		Category("'Set property value' Action Properties"),
		Description("The new value of the property."),
		FriendlyDisplayName("Value")
		]
		public override string Target
		{
			get	{return base.Target;}
			set
			{
				// Unlike the optional function name of the VBScript action, the new value must be
				// non-empty too.
				if(value==null || value.Length<=0) throw new ArgumentNullException("Target","Value must not be null.");
				base.Target = value;
			}
		}
	}
}
