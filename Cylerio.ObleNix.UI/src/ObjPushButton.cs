/*
 * Holds the designer-side settings of a push button: image type, icon size, stretching and
 * right-to-left reading, with Text doubling as an image resource name. Each setter stores a
 * differing value and raises its change flag, and the ShouldSerializeX methods report those flags
 * to System.ComponentModel. Property and Indirect are hidden from the property grid without
 * changing behaviour.
 */
namespace Cylerio.ObleNix.UI
{
	using System.ComponentModel;
	using Cylerio.ObleNix.Library;

	public class ObjPushButton : ObjBaseCtl
	{
		private bool shouldSerializeFixedSize = false;
		private bool _fixedsize = false;
		private bool shouldSerializeIconSize = false;
		/// <summary>
		/// Starts at the default value of IconSize; its flag stays false until a different value is
		/// set.
		/// </summary>
		private IconSize _iconsize;
		private bool shouldSerializeRightToLeft = false;
		private bool _righttoleft = false;
		private bool shouldSerializeImageType = false;
		/// <summary>
		/// Likewise starts at the default value of ImageType, and assigning that default again
		/// raises no flag.
		/// </summary>
		private ImageType _imagetype;

		public ObjPushButton(ObjBaseCtl basis)
			: base(basis)
		{
		}

		[Category("Push Button")]
		[Description("The type of image used by the button control.")]
		[FriendlyDisplayNameAttribute("Image type")]
		public ImageType ImageType
		{
			get { return _imagetype;  }
			set 
			{
				if (value != _imagetype)
				{
					_imagetype = value;
					shouldSerializeImageType = true;
				}
			}
		}

		/// <summary>
		/// Delegates to the base; the override only attaches push button metadata.
		/// </summary>
		[Category("Push Button")]
		[Description("Specifies the text displayed by the control or an image resource name. To set the font and font style, prefix this value with {\\style} or {&&style}. Where style is the name of a Text Style.")]
		[FriendlyDisplayNameAttribute("Text or image")]
		public override LocalizableString Text
		{
			get { return base.Text; }
			set { base.Text = value; }
		}

		[Category("Push Button")]
		[Description("If this is False, the image is stretched to fit the control. Otherwise it is cropped.")]
		[FriendlyDisplayNameAttribute("Don't stretch image")]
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

		[Category("Push Button")]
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

		[Category("Push Button")]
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
		/// Hidden from the property grid by Browsable(false); get and set go directly to the base,
		/// so serialization and rules are unchanged.
		/// </summary>
		[Browsable(false)]
		public override string Property
		{
			get { return base.Property; }
			set { base.Property = value; }
		}

		[Browsable(false)]
		public override bool Indirect
		{
			get { return base.Indirect; }
			set { base.Indirect = value; }
		}

		/// <summary>
		/// Each ShouldSerializeX method returns its setter's flag, which stays true once raised.
		/// </summary>
		public bool ShouldSerializeRightToLeft()
		{
			return shouldSerializeRightToLeft;
		}

		public bool ShouldSerializeFixedSize()
		{
			return shouldSerializeFixedSize;
		}

		public bool ShouldSerializeIconSize()
		{
			return shouldSerializeIconSize;
		}

		public bool ShouldSerializeImageType()
		{
			return shouldSerializeImageType;
		}
	}
}
