using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Cylerio.ObleNix.UI.MsiItems
{
	/// <summary>Represents a single item in a list view.</summary>
	/// <remarks>
	/// The object is just a wrapper for a string and a LocalizableString. This
	/// is so that we can implement type converters for both strings.
	/// </remarks>
	public class ListViewItem
	{
		private string _value;
		private Cylerio.ObleNix.Library.LocalizableString _text;
		private string _icon;

		private bool shouldSerializeValue;
		private bool shouldSerializeText;
		private bool shouldSerializeIcon;

		/// <summary>Constructs a ListViewItem.</summary>
		public ListViewItem()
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
				// A property is persisted only after it has been assigned a value different from
				// the current one, and it stays persisted from then on.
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
				// The Text flag follows the same rule: it is set on the first real change and
				// never cleared.
				if(value != _text)
				{
					_text = value;
					shouldSerializeText = true;
				}
			}
		}

		/// <summary>The name of the resource that contains the data for the item's icon.</summary>
		[
			Category("List Item Properties"),
			Description("The name of the resource that contains the data for the item's icon."),
			Editor(typeof(Cylerio.ObleNix.Converters.BinaryTypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
			TypeConverter(typeof(Cylerio.ObleNix.Converters.BinaryTypeConverter))
		]
		public string Icon
		{
			get { return _icon; }
			set
			{
				// Icon holds a resource name, not image data. Like the other properties, it
				// becomes persisted on its first real change.
				if(value != _icon)
				{
					_icon = value;
					shouldSerializeIcon = true;
				}
			}
		}

		/// <summary>Determines whether the Value property should be persisted.</summary>
		public bool ShouldSerializeValue()
		{
			// Each ShouldSerialize method is found by the designer through its name. Keep them
			// matched to Value, Text and Icon.
			return shouldSerializeValue;
		}

		/// <summary>Determines whether the Text property should be persisted.</summary>
		public bool ShouldSerializeText()
		{
			return shouldSerializeText;
		}

		/// <summary>Determines whether the Icon property should be persisted.</summary>
		public bool ShouldSerializeIcon()
		{
			return shouldSerializeIcon;
		}
	}
}
