using System.Windows.Forms;
using System.ComponentModel;

namespace Cylerio.ObleNix.UI
{
	/// <summary>Represents a single item in a list box.</summary>
	/// <remarks>
	/// The object is just a wrapper for a string and a LocalizableString. This
	/// is so that we can implement type converters for both strings.
	/// </remarks>
	public class ListBoxItem
	{
		private string _value;
		private Cylerio.ObleNix.Library.LocalizableString _text;

		private bool shouldSerializeValue;
		private bool shouldSerializeText;

		/// <summary>Constructs a ListBoxItem.</summary>
		public ListBoxItem()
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
				// Only a real change marks the property for persistence, and the mark is never
				// reset afterwards.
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
				// Same rule as Value: the flag is set on the first differing assignment and stays
				// set for good.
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
			// The designer locates these ShouldSerialize methods by name. They must stay in step
			// with the property names.
			return shouldSerializeValue;
		}

		/// <summary>Determines whether the Text property should be persisted.</summary>
		public bool ShouldSerializeText()
		{
			return shouldSerializeText;
		}
	}
}
