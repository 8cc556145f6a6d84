/*
 * Holds one combo box list entry: a string value and a localizable display text, each edited in
 * the property grid through its own converter and editor. Each setter sets a flag when the stored
 * value changes. The ShouldSerialize methods return those flags, so only properties that were
 * changed are written out. Nothing ever clears the flags.
 */
using System.Windows.Forms;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Converters;
using System.ComponentModel;
using System.Drawing.Design;

namespace Cylerio.ObleNix.UI
{
	#region ComboBoxItem Declaration
	public class ComboBoxItem
	{
		// property backers
		private string _value;
		private LocalizableString _text;

		// serialization state holders
		private bool shouldSerializeValue;
		private bool shouldSerializeText;

                #region Constructor(s)
		public ComboBoxItem()
		{

		}
		#endregion

		[Category("List Item Properties"), TypeConverter(typeof(FormattedTextTypeConverter)),
		Editor(typeof(FormattedTextTypeEditor), typeof(UITypeEditor)),
		Description("The value of the list item.")]
		public string Value
		{
			get { return _value; }
			
			set
			{
				// String inequality compares contents, so assigning the same text again, or null
				// over null, leaves the flag unset.
				if (value != _value)
				{
					_value = value;
					shouldSerializeValue = true;
				}
			}
		}

		[Category("List Item Properties"), TypeConverter(typeof(LocalizedTextTypeConverter)),
		Editor(typeof(LocalizedTextTypeEditor), typeof(UITypeEditor)),
		Description("The text displayed for this item.")]
		public LocalizableString Text
		{
			get { return _text; }
			
			set
			{
				// The casts make this a reference comparison, so a different LocalizableString
				// instance with identical text still marks Text for serialization.
				if ((object)value != (object)_text)
				{
					_text = value;
					shouldSerializeText = true;
				}
			}
		}

		#region Serialization control methods
		public bool ShouldSerializeValue()
		{
			return shouldSerializeValue;
		}
		public bool ShouldSerializeText()
		{
			return shouldSerializeText;
		}
		#endregion
	}
	#endregion
}
