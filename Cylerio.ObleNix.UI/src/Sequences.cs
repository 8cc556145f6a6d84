/*
 * Declares the Sequences entry as a TreePlugin that, unlike the other plugins, keeps a SeqSettings
 * object and overrides its settings members to persist that object under the name
 * "Sequences.plugin.settings".
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using NETXP.Library;
using NETXP.Controls.Docking;
using NETXP.Controls.Bars;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Sequences! Hurray!
	/// </summary>
	public class Sequences : TreePlugin
	{
		/// <summary>
		/// Null until LoadSettings, ResetSettings or the Settings setter assigns it, so calling
		/// SaveSettings first would serialize null.
		/// </summary>
		SeqSettings settings;

		public Sequences()
		{
			Category = "Custom Functionality";
			ItemImg = "Time";
			LongName = "Sequences";
			ShortName = "Sequences";
			Description =
				"Manage action installation, adminstration, and advertising action sequences. Insert actions into " +
				"your installation or reorder existing actions.";
			HelpFile = "seq.htm";
		}

		public override void SaveSettings()
		{
			Utility.SerializeIsolated(settings, "Sequences.plugin.settings", false);
		}

		/// <summary>
		/// Replaces the settings with a fresh SeqSettings and writes it out at once, so the stored
		/// copy is overwritten too.
		/// </summary>
		public override void ResetSettings()
		{
			settings = new SeqSettings();
			SaveSettings();
		}

		public override object Settings
		{
			get { return settings; }

			// The explicit cast throws InvalidCastException for any non-null value that is not a
			// SeqSettings.
			set { settings = (SeqSettings) value; }
		}

		/// <summary>
		/// Catching every exception means a missing or unreadable stored file always leaves a
		/// default SeqSettings rather than null.
		/// </summary>
		public override void LoadSettings()
		{
			try
			{
				settings = (SeqSettings) Utility.DeserializeIsolated("Sequences.plugin.settings", typeof(SeqSettings));
			}
			catch(Exception)
			{
				settings = new SeqSettings();
			}
		}
	}
}
