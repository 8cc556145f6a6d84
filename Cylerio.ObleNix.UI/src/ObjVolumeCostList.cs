/*
 * Describes a volume cost list control built from an existing ObjBaseCtl. It has switches for
 * reading order, alignment, scroll-bar side, which kinds of drives are listed and whether rollback
 * cost is shown. Text is overridden only to attach a description of its style and column-width
 * syntax, and Property and Indirect only to hide them from the property browser; all three pass
 * values straight through to the base class. Each switch setter sets a change flag on a real
 * change, and the ShouldSerialize methods report those flags, so only switches changed since
 * construction are serialized.
 */
using System.ComponentModel;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Converters;

namespace Cylerio.ObleNix.UI
{
	#region ObjVolumeCostList Declaration
	public class ObjVolumeCostList : ObjBaseCtl
	{
		// property backers
		private bool _righttoleft;
		private bool _rightaligned;
		private bool _leftscroll;
		private bool _showremovablevolumes;
		private bool _showfixedvolumes;
		private bool _showremotevolumes;
		private bool _showcdromvolumes;
		private bool _showramdiskvolumes;
		private bool _showfloppyvolumes;
		private bool _showrollbackcost;

		// serialization state holders
		private bool shouldSerializeRightToLeft;
		private bool shouldSerializeRightAligned;
		private bool shouldSerializeLeftScroll;
		private bool shouldSerializeShowRemovableVolumes;
		private bool shouldSerializeShowFixedVolumes;
		private bool shouldSerializeShowRemoteVolumes;
		private bool shouldSerializeShowCDROMVolumes;
		private bool shouldSerializeShowRAMDiskVolumes;
		private bool shouldSerializeShowFloppyVolumes;
		private bool shouldSerializeShowRollbackCost;

		#region Constructor(s)
		/// <summary>
		/// Nothing is added to the basis here; all ten switches start false with their flags unset.
		/// </summary>
		public ObjVolumeCostList(ObjBaseCtl basis) : base(basis)
		{
		}
		#endregion

		#region Base Property Overrides
		/// <summary>
		/// The column-width rules in the description are shown only in the property grid. This
		/// override passes any text to base.Text without parsing or checking the braces.
		/// </summary>
		[Category("Volume Cost List"), Description(@"The text displayed by this control or the text read by screen readers. To set the font and font style, prefix this value with {\style} or {&&style}. Where style is the name of a Text Style. To set the column widths, append the column widths to any font specifications. Column widths are entered as a series of positive integers enclosed in curly braces. Empty curly braces or {0} hide the column. A negative number or a string that cannot be converted into a positive integer is an invalid column width. When an invalid column width is encountered in the series, the remaining columns are hidden. A maximum of five column widths can be specified.")]
		public override LocalizableString Text
		{
			get { return base.Text;	}

			set { base.Text = value;	}
		}
		
		/// <summary>
		/// Hidden from the property grid but still readable and writable in code. Unlike the
		/// selection controls, this override does not check for empty names.
		/// </summary>
		[Browsable(false)]
		public override string Property
		{
			get { return base.Property; }
			
			set
			{
				base.Property = value;
			}
		}

		/// <summary>
		/// Indirect is hidden in the same way, with no added logic.
		/// </summary>
		[Browsable(false)]
		public override bool Indirect
		{
			get { return base.Indirect; }
			
			set { base.Indirect = value; }
		}
		#endregion

		#region ObjVolumeCostList Public Properties
		[Category("Volume Cost List"),
		Description("Specifies if the control uses right-to-left reading order."), FriendlyDisplayName("Right-to-left reading")]
		public bool RightToLeft
		{
			get { return _righttoleft; }
			
			set
			{
				// Assigning the current value is ignored, so the flag shows whether the value was
				// ever changed, not whether it now differs from false. For example, true then
				// false leaves it set.
				if (value != _righttoleft)
				{
					_righttoleft = value;
					shouldSerializeRightToLeft = true;
				}
			}
		}

		[Category("Volume Cost List"),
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

		[Category("Volume Cost List"),
		Description("Should the control have the vertical scrollbar on the left side?"), FriendlyDisplayName("Left-hand scroll bar")]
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
		/// The drive-type switches are independent of one another. Nothing requires at least one to
		/// be true, and all false is stored as is.
		/// </summary>
		[Category("Volume Cost List"),
		Description("Does the control list removable drives?"), FriendlyDisplayName("List removable drives")]
		public bool ShowRemovableVolumes
		{
			get { return _showremovablevolumes; }
			
			set
			{
				if (value != _showremovablevolumes)
				{
					_showremovablevolumes = value;
					shouldSerializeShowRemovableVolumes = true;
				}
			}
		}

		[Category("Volume Cost List"),
		Description("Does the control list fixed (hard) drives?"), FriendlyDisplayName("List fixed drives")]
		public bool ShowFixedVolumes
		{
			get { return _showfixedvolumes; }
			
			set
			{
				if (value != _showfixedvolumes)
				{
					_showfixedvolumes = value;
					shouldSerializeShowFixedVolumes = true;
				}
			}
		}

		[Category("Volume Cost List"),
		Description("Does the control list network drives?"), FriendlyDisplayName("List network drives")]
		public bool ShowRemoteVolumes
		{
			get { return _showremotevolumes; }
			
			set
			{
				if (value != _showremotevolumes)
				{
					_showremotevolumes = value;
					shouldSerializeShowRemoteVolumes = true;
				}
			}
		}

		[Category("Volume Cost List"),
		Description("Does the control list CD-ROM drives?"), FriendlyDisplayName("List CD-ROM drives")]
		public bool ShowCDROMVolumes
		{
			get { return _showcdromvolumes; }
			
			set
			{
				if (value != _showcdromvolumes)
				{
					_showcdromvolumes = value;
					shouldSerializeShowCDROMVolumes = true;
				}
			}
		}

		[Category("Volume Cost List"),
		Description("Does the control list RAM drives?"), FriendlyDisplayName("List RAM drives")]
		public bool ShowRAMDiskVolumes
		{
			get { return _showramdiskvolumes; }
			
			set
			{
				if (value != _showramdiskvolumes)
				{
					_showramdiskvolumes = value;
					shouldSerializeShowRAMDiskVolumes = true;
				}
			}
		}

		[Category("Volume Cost List"),
		Description("Does the control list floppy drives?"), FriendlyDisplayName("List floppy drives")]
		public bool ShowFloppyVolumes
		{
			get { return _showfloppyvolumes; }
			
			set
			{
				if (value != _showfloppyvolumes)
				{
					_showfloppyvolumes = value;
					shouldSerializeShowFloppyVolumes = true;
				}
			}
		}

		/// <summary>
		/// Same change-flag rule as the drive switches; this class only stores the choice.
		/// </summary>
		[Category("Volume Cost List"),
		Description("Does the control show rollback cost?"), FriendlyDisplayName("Show cost of rollback")]
		public bool ShowRollbackCost
		{
			get { return _showrollbackcost; }
			
			set
			{
				if (value != _showrollbackcost)
				{
					_showrollbackcost = value;
					shouldSerializeShowRollbackCost = true;
				}
			}
		}
		#endregion
		#region Serialization Control Methods
		/// <summary>
		/// Each method's name pairs it, by the ShouldSerialize convention, with one property. The
		/// flags are never reset here, so a property stays marked once it has been changed.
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
		public bool ShouldSerializeShowRemovableVolumes()
		{
			return shouldSerializeShowRemovableVolumes;
		}
		public bool ShouldSerializeShowFixedVolumes()
		{
			return shouldSerializeShowFixedVolumes;
		}
		public bool ShouldSerializeShowRemoteVolumes()
		{
			return shouldSerializeShowRemoteVolumes;
		}
		public bool ShouldSerializeShowCDROMVolumes()
		{
			return shouldSerializeShowCDROMVolumes;
		}
		public bool ShouldSerializeShowRAMDiskVolumes()
		{
			return shouldSerializeShowRAMDiskVolumes;
		}
		public bool ShouldSerializeShowFloppyVolumes()
		{
			return shouldSerializeShowFloppyVolumes;
		}
		public bool ShouldSerializeShowRollbackCost()
		{
			return shouldSerializeShowRollbackCost;
		}
		#endregion
	}
	#endregion
}
