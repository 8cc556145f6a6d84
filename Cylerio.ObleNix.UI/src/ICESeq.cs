/*
 * Declares the ICE Sequence entry as a TreePlugin. It uses the same Category and "Time" image key
 * as Sequences but, unlike Sequences, keeps no settings of its own.
 */
using System.Windows.Forms;
using System.ComponentModel;

using Microsoft.Win32;

using NETXP.Library;
using NETXP.Controls.Docking;
using NETXP.Controls.Bars;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Sequences! Hurray!
	/// </summary>
	public class ICESeq : TreePlugin
	{
		public ICESeq()
		{
			Category = "Custom Functionality";
			ItemImg = "Time";
			LongName = "ICE Sequence";
			ShortName = "ICESeq";
			Description = "Describe the sequence of ICE tests to be run.";
			HelpFile = "iceseq.htm";
		}
	}
}
