/*
 * Names and checks designer components. CreateName adds the smallest free counter to the type
 * name, and IsValidName accepts only non-empty names of letters and digits that begin with a
 * letter. ValidateName turns a rejection into an ArgumentException.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using NETXP.Library;
using NETXP.Forms;
using Cylerio.ObleNix.Library;
using NETXP.Controls.Bars;
using System.Runtime.InteropServices;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Name Creation service
	/// </summary>
	public class NameCreationService : INameCreationService
	{
		/// <summary>
		/// Implements on INameCreationService.
		/// </summary>
		public string CreateName(IContainer container, Type dataType)
		{
			int index = 0;
			string cname = dataType.Name;
			do
			{
				// The counter is incremented before the first lookup, so numbering starts at 1;
				// for example, with Button1 and Button2 taken, the result is Button3, and a gap
				// such as a missing Button1 is reused.
				index++;
			}
			while(container.Components[cname+index.ToString()]!=null);
			return cname+index.ToString();
		}

		public void ValidateName(string name)
		{
			if(!IsValidName(name))
				throw new ArgumentException("Invalid name: " + name);
		}

		public bool IsValidName(string name)
		{
			if(name == null || name.Length == 0)
				return false;
			if(!char.IsLetter(name, 0))
				return false;
			if(name.StartsWith("_"))
				return false;
			// Rejects underscores, spaces and punctuation anywhere in the name, for example
			// "my_btn".
			for(int i = 0; i < name.Length; i++)
			{
				if(!char.IsLetterOrDigit(name, i))
					return false;
			}
			return true;
		}

	}
}
