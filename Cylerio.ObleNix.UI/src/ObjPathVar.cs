/*
 * Holds one path variable's name and folder for a property grid. The attributes set the grid
 * category, the description text and a folder-picker editor for Value. Name rejects empty input,
 * while Value accepts anything.
 */
using System;
using System.ComponentModel;

using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Property-grid object for one ASPathVar row (CCPathVar): a source-path variable and the
	/// folder it stands for.
	/// </summary>
	public class ObjPathVar : Cylerio.ObleNix.Library.GridObject
	{
		private string _name;
		private string _value;

		public ObjPathVar()
		{
		}

		[Category("Path Variable")]
		[Description("The name of the path variable. This must be unique.")]
		public string Name
		{
			get { return _name; }
			set
			{
				// Null and an empty string both throw, so Name, once set, is never empty. If it is
				// never set, the field stays null.
				if (value == null || value.Length <= 0)
					throw new ArgumentNullException("Name", "Value cannot be null.");
				_name = value;
			}
		}

		[Category("Path Variable")]
		[Description("The folder the variable stands for. File sources that start with the variable are resolved against it.")]
		[Editor(typeof(System.Windows.Forms.Design.FolderNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string Value
		{
			get { return _value; }
			set { _value = value; }
		}
	}
}
