/*
 * Declares the Environment Variables entry as a TreePlugin whose constructor only assigns
 * inherited descriptive values.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using Microsoft.Win32;

using NETXP.Library;
using NETXP.Controls.Docking;
using NETXP.Controls.Bars;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Manages environment variables.
	/// </summary>
	public class Env : TreePlugin
	{
		public Env()
		{
			Category = "Additional Install Actions";
			// The Properties plugin uses this same "Symbol" image key.
			ItemImg = "Symbol";
			LongName = "Environment Variables";
			ShortName = "Env";
			Description =
				"Change environment variables on the user's machine. These can be anything from the PATH variable to an " +
				"environment variable specific to this application.";
			HelpFile = "env.htm";
		}
	}
}
