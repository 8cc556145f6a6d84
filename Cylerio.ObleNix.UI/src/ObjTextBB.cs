/*
 * Describes the billboard variant of the static text control, built from an existing ObjBBControl.
 * It offers the same reading-order, alignment, transparency, prefix, wrapping, code-page and
 * size-formatting options. Unlike the ObjBaseCtl-based text control, it leaves the inherited
 * properties untouched. Each setter stores its value and, on a real change, sets a flag that the
 * matching ShouldSerialize method reports, so unchanged options are left out when the object is
 * written.
 */
using System.ComponentModel;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Converters;

namespace Cylerio.ObleNix.UI
{
	#region ObjTextBB Declaration
	public class ObjTextBB : ObjBBControl
	{
		// property backers
		private bool _righttoleft;
		private bool _rightaligned;
		private bool _transparent;
		private bool _noprefix;
		private bool _nowrap;
		private bool _userslanguage;
		private bool _formatsize;

		// serialization state holders
		private bool shouldSerializeRightToLeft;
		private bool shouldSerializeRightAligned;
		private bool shouldSerializeTransparent;
		private bool shouldSerializeNoPrefix;
		private bool shouldSerializeNoWrap;
		private bool shouldSerializeUsersLanguage;
		private bool shouldSerializeFormatSize;

		#region Constructor(s)
		/// <summary>
		/// All inherited state comes from the ObjBBControl basis through the base constructor. The
		/// text options start false with their flags unset.
		/// </summary>
		public ObjTextBB(ObjBBControl basis) : base(basis)
		{

		}
		#endregion

		#region ObjTextBB Public Properties
		[Category("Text"),
		Description("Specifies if the control uses right-to-left reading order."), FriendlyDisplayName("Right-to-left reading")]
		public bool RightToLeft
		{
			get { return _righttoleft; }
			
			set
			{
				// A change check guards the flag. A first assignment of false changes nothing and
				// records nothing, while any switch to the other value sets the flag for good,
				// even if the value is later switched back.
				if (value != _righttoleft)
				{
					_righttoleft = value;
					shouldSerializeRightToLeft = true;
				}
			}
		}

		[Category("Text"),
		Description("Specifies if the control is right-aligned."), FriendlyDisplayName("Right aligned")]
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

		[Category("Text"),
		Description("Specifies whether or not the background shows through the control."), FriendlyDisplayName("Transparent background")]
		public bool Transparent
		{
			get { return _transparent; }
			
			set
			{
				if (value != _transparent)
				{
					_transparent = value;
					shouldSerializeTransparent = true;
				}
			}
		}

		[Category("Text"),
		Description("Should the character && in a string be displayed as itself?"), FriendlyDisplayName("No prefix")]
		public bool NoPrefix
		{
			get { return _noprefix; }
			
			set
			{
				if (value != _noprefix)
				{
					_noprefix = value;
					shouldSerializeNoPrefix = true;
				}
			}
		}

		[Category("Text"),
		Description("Should the text be displayed on a single line? If the text extends beyond the control's margins, it is clipped and '...' is inserted."), FriendlyDisplayName("No word wrap")]
		public bool NoWrap
		{
			get { return _nowrap; }
			
			set
			{
				if (value != _nowrap)
				{
					_nowrap = value;
					shouldSerializeNoWrap = true;
				}
			}
		}

		[Category("Text"),
		Description("Should the control display text in the user's code page instead of the installation's?"), FriendlyDisplayName("User's language")]
		public bool UsersLanguage
		{
			get { return _userslanguage; }
			
			set
			{
				if (value != _userslanguage)
				{
					_userslanguage = value;
					shouldSerializeUsersLanguage = true;
				}
			}
		}

		/// <summary>
		/// The flag follows the same rule as the other options; this class only records the setting
		/// and does no formatting itself.
		/// </summary>
		[Category("Text"),
		Description("If this is True, the control attempts to format the displayed text as a number representing a count of bytes. For proper formatting, the control's text must be set to a string representing a number expressed in units of 512 bytes. The displayed value will then be formatted in terms of kilobytes (KB), megabytes (MB), or gigabytes (GB), and displayed with the appropriate string representing the units."), FriendlyDisplayName("Format numbers as sizes")]
		public bool FormatSize
		{
			get { return _formatsize; }
			
			set
			{
				if (value != _formatsize)
				{
					_formatsize = value;
					shouldSerializeFormatSize = true;
				}
			}
		}
		#endregion

		#region Serialization Control Methods
		/// <summary>
		/// These return the change flags as they stand. No method here resets them, so once true
		/// they stay true for the life of the object.
		/// </summary>
		public bool ShouldSerializeRightToLeft()
		{
			return shouldSerializeRightToLeft;
		}
		public bool ShouldSerializeRightAligned()
		{
			return shouldSerializeRightAligned;
		}
		public bool ShouldSerializeTransparent()
		{
			return shouldSerializeTransparent;
		}
		public bool ShouldSerializeNoPrefix()
		{
			return shouldSerializeNoPrefix;
		}
		public bool ShouldSerializeNoWrap()
		{
			return shouldSerializeNoWrap;
		}
		public bool ShouldSerializeUsersLanguage()
		{
			return shouldSerializeUsersLanguage;
		}
		public bool ShouldSerializeFormatSize()
		{
			return shouldSerializeFormatSize;
		}
		#endregion
	}
	#endregion
}
