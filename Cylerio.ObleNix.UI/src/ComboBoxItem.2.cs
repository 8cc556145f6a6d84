using System.Windows.Forms;
using System.ComponentModel;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Represents a single item in a combo box.
	/// </summary>
	/// <remarks>
	/// The object is just a wrapper for a string and a LocalizableString. This
	/// is so that we can implement type converters for both strings.
	/// </remarks>
	[DesignTimeVisible(false)]
	public class ComboBoxItem
	{
		private string _value;
		private Cylerio.ObleNix.Library.LocalizableString _text;

		private bool shouldSerializeValue;
		private bool shouldSerializeText;

		/// <summary>Constructs a ComboBoxItem.</summary>
		public ComboBoxItem()
		{
		}

		/// <summary>The value of the list item.</summary>
		[
			Category("List Item Properties"),
			Description("The value of the list item."),
			Editor(typeof(Cylerio.ObleNix.Converters.FormattedTextTypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
			TypeConverter(typeof(Cylerio.ObleNix.Converters.FormattedTextTypeConverter))
		]
		public string Value
		{
			get { return _value; }
			set
			{
				// The flag is set only when the new value differs, so assigning the current value
				// leaves the property unpersisted. The flag is never cleared, so a value changed
				// back to its original still persists.
				if(value != _value)
				{
					_value = value;
					shouldSerializeValue = true;
				}
			}
		}

		/// <summary>The text displayed for this item.</summary>
		[
			Category("List Item Properties"),
			Description("The text displayed for this item."),
			Editor(typeof(Cylerio.ObleNix.Converters.LocalizedFormattedTextTypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
			TypeConverter(typeof(Cylerio.ObleNix.Converters.LocalizedFormattedTextTypeConverter))
		]
		public Cylerio.ObleNix.Library.LocalizableString Text
		{
			get { return _text; }
			set
			{
				// The inequality test here uses LocalizableString's own operator or reference
				// equality. Once set, the flag stays set.
				if(value != _text)
				{
					_text = value;
					shouldSerializeText = true;
				}
			}
		}

		/// <summary>Determines whether the Value property should be persisted.</summary>
		public bool ShouldSerializeValue()
		{
			// The designer serializer finds ShouldSerializeValue/ShouldSerializeText by name.
			// Renaming these or the properties breaks persistence.
			return shouldSerializeValue;
		}

		/// <summary>Determines whether the Text property should be persisted.</summary>
		public bool ShouldSerializeText()
		{
			return shouldSerializeText;
		}
	}
}
