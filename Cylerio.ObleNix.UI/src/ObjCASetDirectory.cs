using System;
using Microsoft.Win32;
using System.ComponentModel;
using System.Drawing.Design;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Converters;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Action that changes the Source directory of the setup at runtime
	/// </summary>
	public class ObjCASetDirectory:ObjBaseAction
	{
		/// <summary>
		/// Gets/Sets the name of a directory or property as "__[name]__"
		/// </summary>
		[TypeConverter(typeof(DirTypeConverter))]
		[FriendlyDisplayName("Directory")]
		[Description("Name of a directory.")]
		[Category("'Set directory path' Action Properties")]
		[Editor(typeof(Cylerio.ObleNix.Converters.DirTypeEditorDropDownNoEdit),typeof(System.Drawing.Design.UITypeEditor))]
		public override string Source
		{
			get	{return base.Source;}
			set
			{
				// Even when picked through DirTypeConverter and the no-edit drop-down, null or
				// empty text still throws ArgumentNullException here.
				if(value==null || value.Length<=0) throw new ArgumentNullException("Source","Value must not be null.");
				base.Source = value;
			}
		}

		/// <summary>
		/// Gets/Sets the new path of the directory
		/// </summary>
		[
		Category("'Set directory path' Action Properties"),
		FriendlyDisplayName("New path"),
		Description("The new path of the directory.")
		]
		public override string Target
		{
			get	{return base.Target;}
			set
			{
				// The new path must be non-empty. Its text is otherwise stored exactly as typed,
				// and the old path is kept when this throws.
				if(value==null || value.Length<=0) throw new ArgumentNullException("Target","Value must not be null.");
				base.Target = value;
			}
		}
	}
}
