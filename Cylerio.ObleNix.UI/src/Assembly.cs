/*
 * Declares the Assemblies entry as a TreePlugin whose only code is a constructor that assigns the
 * inherited descriptive values, including the help page name.
 */
using Microsoft.Win32;
using System.ComponentModel;
using System.Reflection;

using NETXP.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Handles assemblies.
	/// </summary>
	public class Assembly : TreePlugin
	{
		public Assembly()
		{
			Category = "Additional Install Actions";
			ItemImg = "XML";
			LongName = "Assemblies";
			// Every plugin in these files sets ShortName to exactly its own class name.
			ShortName = "Assembly";
			Description =
				"Install .NET or Win32 assemblies where this functionality is available. Configure " +
				"assemblies installed locally or in the global assembly cache (GAC).";
			HelpFile = "assemb.htm";
		}
	}
}
