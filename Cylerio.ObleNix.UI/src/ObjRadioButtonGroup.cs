/*
 * Holds the designer-side settings of a radio button group: the default button, integer IDs,
 * layout and drawing flags, image type and icon size, with Text used as the header. Each setter
 * compares with the stored value and, only on a difference, stores it and raises a private change
 * flag. The public ShouldSerializeX methods return these flags, which System.ComponentModel finds
 * by name to decide which properties are persisted. No code here clears a flag, so a property
 * changed and then restored is still persisted.
 */
namespace Cylerio.ObleNix.UI
{
	using System.ComponentModel;
	using Cylerio.ObleNix.Library;

	public class ObjRadioButtonGroup : ObjBaseCtl
	{
		private bool shouldSerializeDefaultRadioButton = false;
		/// <summary>
		/// Starts null, so on a new control the first non-null assignment, even "", raises its
		/// flag.
		/// </summary>
		private string _defaultradiobutton = null;
		/// <summary>
		/// Each change flag pairs with the value field after it and becomes true on the first real
		/// change.
		/// </summary>
		private bool shouldSerializeIntegerProperty = false;
		private bool _integerproperty = false;
		private bool shouldSerializeRightToLeft = false;
		private bool _righttoleft = false;
		private bool shouldSerializeRightAligned = false;
		private bool _rightaligned = false;
		private bool shouldSerializePushLike = false;
		private bool _pushlike = false;
		private bool shouldSerializeFixedSize = false;
		private bool _fixedsize = false;
		private bool shouldSerializeDrawGroupBox = false;
		private bool _drawgroupbox = false;
		private bool shouldSerializeImageType = false;
		private ImageType _imagetype;
		/// <summary>
		/// IconSize, like ImageType above, is not initialised and starts at its type's default
		/// value.
		/// </summary>
		private bool shouldSerializeIconSize = false;
		private IconSize _iconsize;

		/// <summary>
		/// Passes the basis to the base constructor and does nothing else; no property name is
		/// filled in here.
		/// </summary>
		public ObjRadioButtonGroup(ObjBaseCtl basis)
			: base(basis)
		{
		}

		/// <summary>
		/// Delegates to the base so the header text can carry this group's category, description
		/// and display name.
		/// </summary>
		[Category("Radio Button Group")]
		[Description("Specifies the text displayed as the heading of the group or an image resource name to be used as the image displayed in the heading. To set the font and font style, prefix this value with {\\style} or {&&style}. Where style is the name of a Text Style.")]
		[FriendlyDisplayNameAttribute("Header text")]
		public override Cylerio.ObleNix.Library.LocalizableString Text
		{
			get { return base.Text; }
			set { base.Text = value; }
		}

		[Category("Radio Button Group")]
		[Description("The name or ID of the radio button that is selected by default.")]
		[FriendlyDisplayNameAttribute("Selected radio button")]
		public string DefaultRadioButton
		{
			get { return _defaultradiobutton; }
			set 
			{
				// String != compares contents, so assigning the name already stored leaves the
				// flag unchanged.
				if (value != _defaultradiobutton)
				{
					_defaultradiobutton = value;
					shouldSerializeDefaultRadioButton = true;
				}
			}
		}

		[Category("Radio Button Group")]
		[Description("Specifies if the IDs of the radio buttons are integers.")]
		[FriendlyDisplayNameAttribute("Integer button IDs")]
		public bool IntegerProperty
		{
			get { return _integerproperty; }
			set 
			{
				// Example: on a new control IntegerProperty is false; assigning true raises the
				// flag, and assigning false afterwards keeps it raised.
				if (value != _integerproperty)
				{
					_integerproperty = value;
					shouldSerializeIntegerProperty = true;
				}
			}
		}

		[Category("Radio Button Group")]
		[Description("Specifies if the control uses right-to-left reading order.")]
		[FriendlyDisplayNameAttribute("Right-to-left reading")]
		public bool RightToLeft
		{
			get { return _righttoleft; }
			set 
			{
				if (value != _righttoleft)
				{
					_righttoleft = value;
					shouldSerializeRightToLeft = true;
				}
			}
		}

		[Category("Radio Button Group")]
		[Description("Specifies if the control is right-aligned.")]
		[FriendlyDisplayNameAttribute("Right aligned")]
		public bool RightAligned
		{
			get { return _rightaligned; }
			set 
			{
				if (value != _rightaligned)
				{
					_rightaligned = value;
					shouldSerializeRightAligned = true;
				}
			}
		}

		[Category("Radio Button Group")]
		[Description("Specifies if the radio buttons are drawn to appear as push buttons.")]
		[FriendlyDisplayNameAttribute("Push-like")]
		public bool PushLike
		{
			get { return _pushlike; }
			set 
			{
				if (value != _pushlike)
				{
					_pushlike = value;
					shouldSerializePushLike = true;
				}
			}
		}

		[Category("Radio Button Group")]
		[Description("If this is False, the image of the radio buttons is stretched to fit. Otherwise it is cropped.")]
		[FriendlyDisplayNameAttribute("Don't stretch images")]
		public bool FixedSize
		{
			get { return _fixedsize; }
			set 
			{
				if (value != _fixedsize)
				{
					_fixedsize = value;
					shouldSerializeFixedSize = true;
				}
			}
		}

		[Category("Radio Button Group")]
		[Description("Specifies if the radio button group should be drawn as a group box. If False, no border is drawn around the group.")]
		[FriendlyDisplayNameAttribute("Draw as group box")]
		public bool DrawGroupBox
		{
			get { return _drawgroupbox; }
			set 
			{
				if (value != _drawgroupbox)
				{
					_drawgroupbox = value;
					shouldSerializeDrawGroupBox = true;
				}
			}
		}

		[Category("Radio Button Group")]
		[Description("The type of image used by the radio buttons.")]
		[FriendlyDisplayNameAttribute("Image type")]
		public ImageType ImageType
		{
			get { return _imagetype;  }
			set 
			{
				// Uses ImageType's != operator, so re-assigning the starting default raises no
				// flag.
				if (value != _imagetype)
				{
					_imagetype = value;
					shouldSerializeImageType = true;
				}
			}
		}

		[Category("Radio Button Group")]
		[Description("The dimensions of the icon image to use.")]
		[FriendlyDisplayNameAttribute("Icon image size")]
		public IconSize IconSize
		{
			get { return _iconsize; }
			set 
			{
				if (value != _iconsize)
				{
					_iconsize = value;
					shouldSerializeIconSize = true;
				}
			}
		}

		/// <summary>
		/// Returns the flag raised by the DefaultRadioButton setter; the ShouldSerializeX methods
		/// that follow do the same for their own properties.
		/// </summary>
		public bool ShouldSerializeDefaultRadioButton()
		{
			return shouldSerializeDefaultRadioButton;
		}

		public bool ShouldSerializeIntegerProperty()
		{
			return shouldSerializeIntegerProperty;
		}

		public bool ShouldSerializeRightToLeft()
		{
			return shouldSerializeRightToLeft;
		}

		public bool ShouldSerializeRightAligned()
		{
			return shouldSerializeRightAligned;
		}

		public bool ShouldSerializePushLike()
		{
			return shouldSerializePushLike;
		}

		public bool ShouldSerializeFixedSize()
		{
			return shouldSerializeFixedSize;
		}

		public bool ShouldSerializeDrawGroupBox()
		{
			return shouldSerializeDrawGroupBox;
		}

		public bool ShouldSerializeImageType()
		{
			return shouldSerializeImageType;
		}

		public bool ShouldSerializeIconSize()
		{
			return shouldSerializeIconSize;
		}
	}
}
