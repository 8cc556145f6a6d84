/*
 * Declares the Registry entry as a TreePlugin whose constructor only assigns inherited descriptive
 * values in the Product Installation category.
 */
using Microsoft.Win32;
using System.ComponentModel;

using NETXP.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Handles registry keys and values.
	/// </summary>
	public class Registry : TreePlugin
	{
		public Registry()
		{
			Category = "Product Installation";
			ItemImg = "Registry";
			LongName = "Registry";
			ShortName = "Registry";
			Description = "Create and modify registry keys and values to be installed with this product.";
			HelpFile = "reg.htm";
		}
	}
}
