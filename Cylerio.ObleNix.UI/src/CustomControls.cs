/*
 * Holds two small UI types: a serializable settings object with one sequence-validation flag, and
 * a radio button that can draw with a transparent background.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.UI;
using Cylerio.ObleNix.Converters;

namespace Cylerio.ObleNix.UI
{
	[Serializable]
	public class SeqSettings : GridObjectNoComponent
	{
		bool _noautoseqvalidation;
		/// <summary>
		/// Becomes true on the first real change and stays true even if the value is set back to
		/// false.
		/// </summary>
		bool shouldSerializeNoAutoSeqValidation;

		public SeqSettings()
		{
			// Assigning the current value false changes nothing, so a new object is not marked for
			// serialization.
			NoAutoSeqValidation = false;
		}

		[FriendlyDisplayName("Suppress automatic sequence validation")]
		[Description("Suppress the automatic validation of MSI action sequences in the Sequences view.")]
		[DefaultValue(false)]
		[Category("MSI Sequence Settings")]
		public bool NoAutoSeqValidation
		{
			get { return _noautoseqvalidation; }
			set
			{
				if (value != _noautoseqvalidation)
				{
					_noautoseqvalidation = value;
					shouldSerializeNoAutoSeqValidation  = true;
				}
			}
		}

		/// <summary>
		/// Follows the ShouldSerialize naming pattern that designers and PropertyGrid use to decide
		/// whether the property is persisted or shown as changed.
		/// </summary>
		public bool ShouldSerializeNoAutoSeqValidation()
		{
			return shouldSerializeNoAutoSeqValidation;
		}
	}

	[ToolboxBitmap(typeof(Form), "RadioButton.png")]
	public class RadioButton : System.Windows.Forms.RadioButton
	{
		public RadioButton()
		{
			// The style must be enabled first, because Control rejects a transparent BackColor
			// without it.
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			base.BackColor = Color.Transparent;
		}
	}
}
