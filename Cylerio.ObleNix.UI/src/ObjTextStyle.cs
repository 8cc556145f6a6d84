/*
 * Holds one named text style, with font face, point size, color and bold, italic, underline and
 * strikeout flags, for a property grid, using guarded setters and per-property change flags read
 * by public ShouldSerialize methods. Setters skip equal values, validate, store, then set the
 * flag, and the flags never go back to false.
 */
using System;
using System.ComponentModel;

using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	public class ObjTextStyle : GridObject
	{
		private string _name;
		private string _face;
		private int _size;
		private System.Drawing.Color _color;
		private bool _bold;
		private bool _italic;
		private bool _underline;
		private bool _strikeout;

		private bool shouldSerializeName;private bool shouldSerializeFace;
		private bool shouldSerializeSize;private bool shouldSerializeColor;
		private bool shouldSerializeBold;private bool shouldSerializeItalic;
		private bool shouldSerializeUnderline;private bool shouldSerializeStrikeout;

		public ObjTextStyle() : base()
		{
		}

		[Category( "Text Style Properties" ), Description( "The name of the font style. This name can be embedded in the text string to indicate a style change." )]
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				// A fresh style has a null name, so assigning null is silently ignored, while an
				// empty string throws the same ArgumentNullException that null would once a name
				// is set.
				if ( value != _name )
				{
					if ( value == null || value.Length <= 0 )
						throw new ArgumentNullException( "Name", "The value cannot be null." );
					Utility.ValidateIdentifier( value );
					_name = value;
					shouldSerializeName = true;
				}
			}
		}

		[Category( "Text Style Properties" ), Description( "A string indicating the name of the font. The string must be no more than 31 characters long." )]
		[FriendlyDisplayName("Font face")]
		public string Face
		{
			get
			{
				return _face;
			}
			set
			{
				if ( value != _face )
				{
					// Null and empty faces are rejected with ArgumentNullException before anything
					// is stored.
					if ( value == null || value.Length <= 0 )
						throw new ArgumentNullException( "Face", "The value cannot be null." );
					_face = value;
					shouldSerializeFace = true;
				}
			}
		}

		[Category( "Text Style Properties" ), Description( "The font size measured in points. This must be a positive number." )]
		public int Size
		{
			get
			{
				return _size;
			}
			set
			{
				if ( value != _size )
				{
					// Zero and negatives throw, 1 and up are stored; since the field starts at 0,
					// a fresh style reports no size until a positive value is set.
					if ( value <= 0 )
						throw new ArgumentOutOfRangeException( "Size", value, "Value must be greater than zero." );
					_size = value;
					shouldSerializeSize = true;
				}
			}
		}

		[Category( "Text Style Properties" ), Description("This specifies the text color displayed by a Text control. All other types of controls always use the default text color. " +
			"Do not place transparent Text controls on top of colored bitmaps. The text may not be visible if the user changes the display color scheme. For example, text may become invisible if the user sets the High Contrast Parameter for accessibility. Set this to Transparent to use the default color for text. All system colors will be converted to static colors.")]
		public System.Drawing.Color Color
		{
			get
			{
				return _color;
			}
			set
			{
				// The field starts as Color.Empty. Color's != also compares how a color was
				// created, so Color.Red and Color.FromArgb(255, 0, 0) count as different despite
				// equal ARGB values, and switching between them sets the flag.
				if ( value != _color )
				{
					_color = value;
					shouldSerializeColor = true;
				}
			}
		}

		[Category( "Text Style Properties" ), Description("Specifies bold text.")]
		public bool Bold
		{
			get
			{
				return _bold;
			}
			set
			{
				if ( value != _bold )
				{
					_bold = value;
					shouldSerializeBold = true;
				}
			}
		}

		[Category( "Text Style Properties" ), Description("Specifies italic text.")]
		public bool Italic
		{
			get
			{
				return _italic;
			}
			set
			{
				if ( value != _italic )
				{
					_italic = value;
					shouldSerializeItalic = true;
				}
			}
		}

		[Category( "Text Style Properties" ), Description("Specifies underlined text.")]
		public bool Underline
		{
			get
			{
				return _underline;
			}
			set
			{
				if ( value != _underline )
				{
					_underline = value;
					shouldSerializeUnderline = true;
				}
			}
		}

		[Category( "Text Style Properties" ), Description("Specifies text that is crossed out.")]
		public bool Strikeout
		{
			get
			{
				return _strikeout;
			}
			set
			{
				if ( value != _strikeout )
				{
					_strikeout = value;
					shouldSerializeStrikeout = true;
				}
			}
		}

		/// <summary>
		/// Returns true only after Name has been given a new value through its setter.
		/// </summary>
		public bool ShouldSerializeName()
		{
			return shouldSerializeName;
		}

		public bool ShouldSerializeFace()
		{
			return shouldSerializeFace;
		}

		public bool ShouldSerializeSize()
		{
			return shouldSerializeSize;
		}

		public bool ShouldSerializeColor()
		{
			return shouldSerializeColor;
		}

		public bool ShouldSerializeBold()
		{
			return shouldSerializeBold;
		}

		public bool ShouldSerializeItalic()
		{
			return shouldSerializeItalic;
		}

		public bool ShouldSerializeUnderline()
		{
			return shouldSerializeUnderline;
		}

		/// <summary>
		/// As with the other flags, this stays true once Strikeout has been toggled, even if it is
		/// later set back to false.
		/// </summary>
		public bool ShouldSerializeStrikeout()
		{
			return shouldSerializeStrikeout;
		}
	}
}
