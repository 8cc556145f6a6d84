/*
 * Holds the editable settings of one installer dialog for a property grid, each property backed by
 * a private field and a matching change flag. Every setter does nothing when the new value equals
 * the stored one; otherwise it runs any validation, stores the value and sets the flag. The public
 * ShouldSerialize methods return those flags, which, by the component-model naming convention,
 * tell the property grid and designer serializers whether a property holds a value worth writing
 * out or showing as changed. Flags only go from false to true in this class, so a property set
 * once stays marked even if later set back to its starting value.
 */
using System;
using System.ComponentModel;

using Cylerio.ObleNix.Converters;
using Cylerio.ObleNix.Library;

using System.Drawing.Design;

namespace Cylerio.ObleNix.UI
{
	public class ObjDlg : GridObject
	{
		/// <summary>
		/// Backing fields start at the language defaults: null strings and title, zero positions
		/// and sizes, false for every flag property; a setter given those same values leaves its
		/// change flag unset.
		/// </summary>
		private string _name;
		private int _hcenter;
		private int _vcenter;
		private int _width;
		private int _height;
		private bool _visible;
		private bool _modal;
		private bool _minimizebox;
		private bool _sysmodal;
		private bool _keepmodeless;
		private bool _trackdiskspace;
		private bool _usecustompalette;
		private bool _righttoleft;
		private bool _rightaligned;
		private bool _leftscroll;
		private bool _iserrordialog;
		private LocalizableString _title;
		private string _firstcontrol;
		private string _defaultcontrol;
		private string _cancelcontrol;
		/// <summary>
		/// One flag per property, read only by the matching ShouldSerialize method; a setter sets
		/// its flag after a successful store and nothing here clears it, so Visible set to true and
		/// then back to false still reports true.
		/// </summary>
		private bool shouldSerializeName;private bool shouldSerializeHCenter;
		private bool shouldSerializeVCenter;private bool shouldSerializeWidth;
		private bool shouldSerializeHeight;private bool shouldSerializeVisible;
		private bool shouldSerializeModal;private bool shouldSerializeMinimizeBox;
		private bool shouldSerializeSysModal;private bool shouldSerializeKeepModeless;
		private bool shouldSerializeTrackDiskSpace;private bool shouldSerializeUseCustomPalette;
		private bool shouldSerializeRightToLeft;private bool shouldSerializeRightAligned;
		private bool shouldSerializeLeftScroll;private bool shouldSerializeIsErrorDialog;
		private bool shouldSerializeTitle;private bool shouldSerializeFirstControl;
		private bool shouldSerializeDefaultControl;private bool shouldSerializeCancelControl;

		/// <summary>
		/// Adds no state of its own; every field keeps its default until a setter changes it.
		/// </summary>
		public ObjDlg() : base() { }

		[Category( "Dialog Properties" )]
		[Description( "A unique name given to the form." )]
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				// The equality test comes first, so assigning null while the name is still null
				// returns quietly instead of throwing, and re-assigning the current name skips
				// validation.
				if ( value != _name )
				{
					// An empty string is rejected with the same ArgumentNullException as null; if
					// this throws, the old name and its flag stay as they were.
					if ( value == null || value.Length <= 0 )
						throw new ArgumentNullException( "Name", "Value cannot be null." );
					// Runs after the empty check and before the store, so a name it rejects never
					// reaches the field or sets the flag.
					Utility.ValidateIdentifier( value );
					_name = value;
					shouldSerializeName = true;
				}
			}
		}

		[Category( "Dialog Properties" )]
		[Description( "The form's initial position on screen, from 0 to 100, e.g. 0 = left side of screen, 100 = right side of screen." )]
		[FriendlyDisplayName( "Horizontal position" )]
		public int HCenter
		{
			get
			{
				return _hcenter;
			}
			set
			{
				// Comparison first: setting 0 on a new dialog is a no-op and leaves the flag
				// false, since the field already holds 0.
				if ( value != _hcenter )
				{
					// The range is inclusive: 0 and 100 are stored, while -1 or 101 throw and
					// leave the field and flag unchanged.
					if ( value < 0 || value > 100 )
						throw new ArgumentOutOfRangeException( "value", value, "Value must be between 0 and 100." );
					_hcenter = value;
					shouldSerializeHCenter = true;
				}
			}
		}

		[Category( "Dialog Properties" )]
		[Description( "The form's initial position on screen, from 0 to 100, e.g. 0 = top edge of screen, 100 = bottom edge of screen." )]
		[FriendlyDisplayName( "Vertical position" )]
		public int VCenter
		{
			get
			{
				return _vcenter;
			}
			set
			{
				if ( value != _vcenter )
				{
					// Same inclusive 0 to 100 check as HCenter, e.g. 50 is accepted and 150 throws
					// before anything is stored.
					if ( value < 0 || value > 100 )
						throw new ArgumentOutOfRangeException( "value", value, "Value must be between 0 and 100." );
					_vcenter = value;
					shouldSerializeVCenter = true;
				}
			}
		}

		[Category( "Dialog Properties" )]
		[Description( "The form's width, in installer units. One installer unit is approximately 1/12th of the height of MS Sans Serif 10pt font." )]
		public int Width
		{
			get
			{
				return _width;
			}
			set
			{
				// No bounds are checked on width, so zero or negative values are stored and
				// flagged like any other.
				if ( value != _width )
				{
					_width = value;
					shouldSerializeWidth = true;
				}
			}
		}

		[Category( "Dialog Properties" )]
		[Description( "The form's height, in installer units. One installer unit is approximately 1/12th of the height of MS Sans Serif 10pt font." )]
		public int Height
		{
			get
			{
				return _height;
			}
			set
			{
				// Like Width, height is stored without any range check.
				if ( value != _height )
				{
					_height = value;
					shouldSerializeHeight = true;
				}
			}
		}

		[Category( "Flags" )]
		[Description( "Is the form visible?" )]
		public bool Visible
		{
			get
			{
				return _visible;
			}
			set
			{
				// Because the field starts false, only assigning true marks this property for
				// serialization on a fresh dialog; the same holds for every bool property here.
				if ( value != _visible )
				{
					_visible = value;
					shouldSerializeVisible = true;
				}
			}
		}

		[Category( "Flags" )]
		[Description( "If this is True, the form is modal, other forms of the same application cannot be put on top of it, and the form keeps the control while it is running. If this is False, the form is modeless, other forms of the same application may be moved on top of it. After a modeless form is created and displayed, the user interface returns control to the installer. The installer then calls the user interface periodically to update the form and to give it a chance to process the messages. As soon as this is done, the control is returned to the installer.\r\n\t\t" +
			"Note: There should be no modeless forms in a wizard sequence, since this would return control to the installer, ending the wizard sequence prematurely." )]
		public bool Modal
		{
			get
			{
				return _modal;
			}
			set
			{
				if ( value != _modal )
				{
					// Storing Modal does not touch MinimizeBox or SysModal; each flag property is
					// stored and marked independently of the others.
					_modal = value;
					shouldSerializeModal = true;
				}
			}
		}

		[Category( "Flags" )]
		[Description( "Can this form be minimized? This is automatically False for modal forms." )]
		[FriendlyDisplayName( "Can minimize" )]
		public bool MinimizeBox
		{
			get
			{
				return _minimizebox;
			}
			set
			{
				if ( value != _minimizebox )
				{
					_minimizebox = value;
					shouldSerializeMinimizeBox = true;
				}
			}
		}

		[Category( "Flags" )]
		[Description( "If True, this form will stop all other applications and no other applications can take the focus. This state remains until the SysModal form is dismissed." )]
		[FriendlyDisplayName( "System modal" )]
		public bool SysModal
		{
			get
			{
				return _sysmodal;
			}
			set
			{
				if ( value != _sysmodal )
				{
					_sysmodal = value;
					shouldSerializeSysModal = true;
				}
			}
		}

		[Category( "Flags" )]
		[Description( "Normally, when this is False and a form is created through DoAction, all other (typically modeless) forms are destroyed. If this bit is set, the other forms stay alive when this form is created." )]
		[FriendlyDisplayName( "Keep modeless" )]
		public bool KeepModeless
		{
			get
			{
				return _keepmodeless;
			}
			set
			{
				if ( value != _keepmodeless )
				{
					_keepmodeless = value;
					shouldSerializeKeepModeless = true;
				}
			}
		}

		[Category( "Flags" )]
		[Description( "Allows the installer to update disk space information on this form." )]
		[FriendlyDisplayName( "Track disk space" )]
		public bool TrackDiskSpace
		{
			get
			{
				return _trackdiskspace;
			}
			set
			{
				if ( value != _trackdiskspace )
				{
					_trackdiskspace = value;
					shouldSerializeTrackDiskSpace = true;
				}
			}
		}

		[Category( "Flags" )]
		[Description( "Set this to True so that the pictures on the form can be created with the custom palette (one per form received from the first control created)." )]
		[FriendlyDisplayName( "Use custom palette" )]
		public bool UseCustomPalette
		{
			get
			{
				return _usecustompalette;
			}
			set
			{
				if ( value != _usecustompalette )
				{
					_usecustompalette = value;
					shouldSerializeUseCustomPalette = true;
				}
			}
		}

		[Category( "Flags" )]
		[Description( "Specifies that the form has a right-to-left reading order." )]
		[FriendlyDisplayName( "Right-to-left reading" )]
		public bool RightToLeft
		{
			get
			{
				return _righttoleft;
			}
			set
			{
				if ( value != _righttoleft )
				{
					_righttoleft = value;
					shouldSerializeRightToLeft = true;
				}
			}
		}

		[Category( "Flags" )]
		[Description( "All text is aligned to the right side of the form if this is True." )]
		[FriendlyDisplayName( "Right aligned" )]
		public bool RightAligned
		{
			get
			{
				return _rightaligned;
			}
			set
			{
				if ( value != _rightaligned )
				{
					_rightaligned = value;
					shouldSerializeRightAligned = true;
				}
			}
		}

		[Category( "Flags" )]
		[Description( "Specifies that the form should have a scrollbar on the left side." )]
		[FriendlyDisplayName( "Left-hand scroll bar" )]
		public bool LeftScroll
		{
			get
			{
				return _leftscroll;
			}
			set
			{
				if ( value != _leftscroll )
				{
					_leftscroll = value;
					shouldSerializeLeftScroll = true;
				}
			}
		}

		[Category( "Flags" )]
		[Description( "True if this is an error dialog. There can be more than one form with this style. The ErrorDialog property determines which form is used as an error dialog. The selected form can be only one of those that have this style bit set. The error dialog must have a static text control named ErrorText. This control receives the text of the error message. The form should also have the seven push buttons corresponding to the possible return values. The error message determines which of these buttons are actually displayed. The displayed buttons are rearranged so they are evenly distributed on the dialog. This rearrangement changes the X coordinate of the buttons, but not the other three coordinates. Therefore it is advisable that no other control should be authored in the same horizontal region of the form as the buttons. If the error message specifies no button, the OK button is displayed. The Default button, First active control and Cancel button values are ignored for an error dialog. The Default button defined in the error message will be assigned to all three values. The effect of pushing these buttons have to be defined in the ControlEvent table just like for all other buttons. The title of the form is authored in a way similar to other forms. It can get overwritten by the error message if it specifies a header text after the button list." )]
		[FriendlyDisplayName( "Is error dialog" )]
		public bool IsErrorDialog
		{
			get
			{
				return _iserrordialog;
			}
			set
			{
				// Only this flag is stored; no check here ties it to the other dialog properties
				// such as DefaultControl or Title.
				if ( value != _iserrordialog )
				{
					_iserrordialog = value;
					shouldSerializeIsErrorDialog = true;
				}
			}
		}

		[Category( "Dialog Properties" )]
		[Description( "The text shown in the title bar." )]
		[Editor( typeof( LocalizedFormattedTextTypeEditor ), typeof( UITypeEditor ) )]
		[TypeConverter( typeof( LocalizedFormattedTextTypeConverter ) )]
		public LocalizableString Title
		{
			get
			{
				return _title;
			}
			set
			{
				// Null is allowed here, unlike Name and FirstControl, so the title can be cleared;
				// doing so on a dialog that has a title sets the flag.
				if ( value != _title )
				{
					_title = value;
					shouldSerializeTitle = true;
				}
			}
		}

		[Category( "Dialog Properties" )]
		[Description( "The name of the control that has keyboard focus when the form is first shown." )]
		[Editor( typeof( ControlTypeEditorNoNull ), typeof( UITypeEditor ) )]
		[TypeConverter( typeof( ControlTypeConverter ) )]
		[FriendlyDisplayName( "First control" )]
		public string FirstControl
		{
			get
			{
				return _firstcontrol;
			}
			set
			{
				if ( value != _firstcontrol )
				{
					// Null or empty is rejected, in line with the ControlTypeEditorNoNull editor
					// above, whereas DefaultControl and CancelControl accept null; a fresh dialog
					// still holds a null first control until this setter succeeds.
					if ( value == null || value.Length <= 0 )
						throw new ArgumentNullException( "FirstControl", "Value cannot be null." );
					_firstcontrol = value;
					shouldSerializeFirstControl = true;
				}
			}
		}

		[Category( "Dialog Properties" )]
		[Description( "This control is activated if the user presses Enter." )]
		[Editor( typeof( ControlTypeEditor ), typeof( UITypeEditor ) )]
		[TypeConverter( typeof( ControlTypeConverter ) )]
		[FriendlyDisplayName( "Default control" )]
		public string DefaultControl
		{
			get
			{
				return _defaultcontrol;
			}
			set
			{
				// No validation: null or any string, including one that names no control, is
				// stored as given.
				if ( value != _defaultcontrol )
				{
					_defaultcontrol = value;
					shouldSerializeDefaultControl = true;
				}
			}
		}

		[Category( "Dialog Properties" )]
		[Description( "This control is activated if the user presses the Escape key." )]
		[Editor( typeof( ControlTypeEditor ), typeof( UITypeEditor ) )]
		[TypeConverter( typeof( ControlTypeConverter ) )]
		[FriendlyDisplayName( "Cancel control" )]
		public string CancelControl
		{
			get
			{
				return _cancelcontrol;
			}
			set
			{
				// Stored without checks, the same as DefaultControl.
				if ( value != _cancelcontrol )
				{
					_cancelcontrol = value;
					shouldSerializeCancelControl = true;
				}
			}
		}

		/// <summary>
		/// Found by name through the component-model ShouldSerialize convention for the Name
		/// property; returns true only after a setter call that stored a different name.
		/// </summary>
		public bool ShouldSerializeName()
		{
			return shouldSerializeName;
		}

		public bool ShouldSerializeHCenter()
		{
			return shouldSerializeHCenter;
		}

		public bool ShouldSerializeVCenter()
		{
			return shouldSerializeVCenter;
		}

		public bool ShouldSerializeWidth()
		{
			return shouldSerializeWidth;
		}

		public bool ShouldSerializeHeight()
		{
			return shouldSerializeHeight;
		}

		public bool ShouldSerializeVisible()
		{
			return shouldSerializeVisible;
		}

		public bool ShouldSerializeModal()
		{
			return shouldSerializeModal;
		}

		public bool ShouldSerializeMinimizeBox()
		{
			return shouldSerializeMinimizeBox;
		}

		public bool ShouldSerializeSysModal()
		{
			return shouldSerializeSysModal;
		}

		public bool ShouldSerializeKeepModeless()
		{
			return shouldSerializeKeepModeless;
		}

		public bool ShouldSerializeTrackDiskSpace()
		{
			return shouldSerializeTrackDiskSpace;
		}

		public bool ShouldSerializeUseCustomPalette()
		{
			return shouldSerializeUseCustomPalette;
		}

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

		public bool ShouldSerializeIsErrorDialog()
		{
			return shouldSerializeIsErrorDialog;
		}

		public bool ShouldSerializeTitle()
		{
			return shouldSerializeTitle;
		}

		public bool ShouldSerializeFirstControl()
		{
			return shouldSerializeFirstControl;
		}

		public bool ShouldSerializeDefaultControl()
		{
			return shouldSerializeDefaultControl;
		}

		/// <summary>
		/// Returns true once CancelControl has been given a value other than the one it held,
		/// including null after a name.
		/// </summary>
		public bool ShouldSerializeCancelControl()
		{
			return shouldSerializeCancelControl;
		}

	}
}
