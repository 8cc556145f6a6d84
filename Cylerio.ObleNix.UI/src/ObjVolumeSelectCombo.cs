/*
 * Describes a volume selection combo box built from an existing ObjBaseCtl. It has an associated
 * property name and value, reading-order, alignment and scroll-bar switches, and switches for
 * which kinds of drives are listed. The constructor makes sure a property name exists by falling
 * back to Name, and the Property override rejects null or empty names. Each boolean setter sets a
 * change flag only when its value changes, and the matching ShouldSerialize method returns that
 * flag, so unchanged switches are left out when the object is serialized.
 */
using System;
using System.ComponentModel;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Converters;

namespace Cylerio.ObleNix.UI
{
	#region ObjVolumeSelectCombo Declaration
	public class ObjVolumeSelectCombo : ObjBaseCtl
	{
		// property backers
		private string _propertyvalue;
		private bool _righttoleft;
		private bool _rightaligned;
		private bool _leftscroll;
		private bool _showremovablevolumes;
		private bool _showfixedvolumes;
		private bool _showremotevolumes;
		private bool _showcdromvolumes;
		private bool _showramdiskvolumes;
		private bool _showfloppyvolumes;

		// serialization state holders
		private bool shouldSerializePropertyValue;
		private bool shouldSerializeRightToLeft;
		private bool shouldSerializeRightAligned;
		private bool shouldSerializeLeftScroll;
		private bool shouldSerializeShowRemovableVolumes;
		private bool shouldSerializeShowFixedVolumes;
		private bool shouldSerializeShowRemoteVolumes;
		private bool shouldSerializeShowCDROMVolumes;
		private bool shouldSerializeShowRAMDiskVolumes;
		private bool shouldSerializeShowFloppyVolumes;

		#region Constructor(s)
		public ObjVolumeSelectCombo(ObjBaseCtl basis) : base(basis)
		{
			// When the basis has no property name, the control's Name is used. A null or empty
			// Name makes the Property setter throw ArgumentNullException, so the constructor fails
			// instead of leaving the name empty.
			if(basis.Property == null || basis.Property.Length <= 0)
				Property = Name;
		}
		#endregion

		#region Base Property Overrides
		public override string Property
		{
			get { return base.Property; }
			
			set
			{
				// An empty string counts as missing here and also throws ArgumentNullException, so
				// the base never receives a blank name through this override.
				if (value == null || value.Length <= 0)
					throw new System.ArgumentNullException("Property", "Property name cannot be null.");

				base.Property = value;
			}
		}
		#endregion

		#region ObjVolumeSelectCombo Public Properties
		[Category("Combo Box"),
		Description("The value of the associated property."), FriendlyDisplayName("Property value")]
		public string PropertyValue
		{
			get { return _propertyvalue; }
			// Stored as given, with no change check or validation; null and empty are accepted.
			set { _propertyvalue = value; }
		}

		[Category("Combo Box"),
		Description("Specifies if the control uses right-to-left reading order."), FriendlyDisplayName("Right-to-left reading")]
		public bool RightToLeft
		{
			get { return _righttoleft; }
			
			set
			{
				// Reassigning the current value skips the flag. On a new control, RightToLeft =
				// true sets it, and a later RightToLeft = false keeps it set, because no code
				// clears it.
				if (value != _righttoleft)
				{
					_righttoleft = value;
					shouldSerializeRightToLeft = true;
				}
			}
		}

		[Category("Combo Box"),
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

		[Category("Combo Box"),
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
		/// The six drive switches are independent and not checked against one another, so any
		/// combination, including none, is stored as is.
		/// </summary>
		[Category("Combo Box"),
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

		[Category("Combo Box"),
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

		[Category("Combo Box"),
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

		[Category("Combo Box"),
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

		[Category("Combo Box"),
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

		[Category("Combo Box"),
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
		#endregion
		#region Serialization Control Methods
		public bool ShouldSerializePropertyValue()
		{
			return shouldSerializePropertyValue;
		}
		/// <summary>
		/// These return the raw flags. Their names tie them, by the ShouldSerialize convention, to
		/// the properties above, so renaming a property needs the matching method renamed too.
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
		#endregion
	}
	#endregion
}
