/*
 * Holds the designer-side settings of a scrollable text control whose Text is RTF, plus three
 * layout flags. Each setter stores a differing value and raises its change flag, and the
 * ShouldSerializeX methods return those flags for System.ComponentModel. Property and Indirect are
 * hidden from the property grid, and the constructor only passes the basis on.
 */
namespace Cylerio.ObleNix.UI
{
	using System.ComponentModel;
	using Cylerio.ObleNix.Library;
	using Cylerio.ObleNix.Converters;

	public class ObjScrollableText : ObjBaseCtl
	{
		private bool shouldSerializeRightToLeft = false;
		private bool _righttoleft = false;
		private bool shouldSerializeRightAligned = false;
		private bool _rightaligned = false;
		private bool shouldSerializeLeftScroll = false;
		private bool _leftscroll = false;

		public ObjScrollableText(ObjBaseCtl basis)
			: base(basis)
		{
		}

		/// <summary>
		/// Delegates to the base; the override exists to attach the RTF type converter and editor,
		/// which the property grid uses to convert and edit the text.
		/// </summary>
		[Category("Scrollable Text")]
		[TypeConverter(typeof(LocalizedRtfTypeConverter))]
		[Editor(typeof(LocalizedRtfTypeEditor),typeof(System.Drawing.Design.UITypeEditor))]
		[Description("Text displayed by the control. Enter an RTF text string.")]
		[FriendlyDisplayNameAttribute("Text (RTF)")]
		public override LocalizableString Text
		{
			get { return base.Text; }
			set { base.Text = value; }
		}

		[Category("Scrollable Text")]
		[Description("Specifies if the control uses right-to-left reading order.")]
		[FriendlyDisplayNameAttribute("Right-to-left reading")]
		public bool RightToLeft
		{
			get { return _righttoleft; }
			set 
			{
				// Assigning the value already held is ignored, so the flag rises only on a real
				// change and then stays set.
				if (value != _righttoleft)
				{
					_righttoleft = value;
					shouldSerializeRightToLeft = true;
				}
			}
		}

		[Category("Scrollable Text")]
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

		[Category("Scrollable Text")]
		[Description("Should the control have the vertical scrollbar on the left side?")]
		[FriendlyDisplayNameAttribute("Left-hand scroll bar")]
		public bool LeftScroll
		{
			get { return _leftscroll; }
			set 
			{
				if (value != _leftscroll)
				{
					_leftscroll = value;
					shouldSerializeLeftScroll = true;
				}
			}
		}

		/// <summary>
		/// Browsable(false) hides the property from the property grid; both accessors go straight
		/// to the base.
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
		/// Each ShouldSerializeX method returns its setter's flag; false means the value was never
		/// changed through the setter.
		/// </summary>
		public bool ShouldSerializeRightToLeft()
		{
			return shouldSerializeRightToLeft;
		}

		public bool ShouldSerializeRightAligned()
		{
			return shouldSerializeRightAligned;
		}

		public bool ShouldSerializeLeftScroll()
		{
			return shouldSerializeLeftScroll;
		}
	}
}
