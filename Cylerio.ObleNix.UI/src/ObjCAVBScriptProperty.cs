using System;
using Microsoft.Win32;
using System.ComponentModel;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Action that sets the value of a Global Property with a VBScript Snippet
	/// </summary>
	public class ObjCAVBScriptProperty:ObjBaseAction
	{
		/// <summary>
		/// Gets/Sets the name of the property that holds the Snippet
		/// </summary>
		[
		Category("'VBScript text from property value' Action Properties"),
		Description("Name of a property whose value represents the script."),
		FriendlyDisplayName("Property")
		]
		public override string Source
		{
			get	{return base.Source;}
			set
			{
				// An empty string is refused like null, and both throw ArgumentNullException, so
				// the action always names a property to read the script from.
				if(value==null || value.Length<=0) throw new ArgumentNullException("Source","Value must not be null.");
				base.Source = value;
			}
		}

		/// <summary>
		/// Gets/Sets the name of the DllFunction inside the Snippet, if any
		/// </summary>
		[
		Category("'VBScript text from property value' Action Properties"),
		Description("An optional function name."),
		FriendlyDisplayName("Function name")
		]
		public override string Target
		{
			get	{return base.Target;}
			set
			{
				// The function name is optional, so null and empty text are stored as given.
				base.Target = value;
			}
		}
	}
}
