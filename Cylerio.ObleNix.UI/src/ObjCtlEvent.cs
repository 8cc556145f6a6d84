using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using Cylerio.ObleNix.Converters;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// A view of a objectdialog.Control.dbo.ControlEvent.
	/// </summary>
	public class ObjCtlEvent : GridObject
	{
		#region Variables
		/// <summary>
		/// Each field holds one row's column of a control-event entry. The fields start null and
		/// are changed only through the properties below.
		/// </summary>
		private string _dialog;
		private string _control;
		private string _event;
		private string _argument;
		private string _condition;
		private string _ordering;
		#endregion

		#region Should serialize variables
		/// <summary>
		/// The flags become true on the first differing assignment and stay true. The
		/// ShouldSerialize methods below report them.
		/// </summary>
		private bool shouldSerializeDialog;
		private bool shouldSerializeControl;
		private bool shouldSerializeEvent;
		private bool shouldSerializeArgument;
		private bool shouldSerializeCondition;
		private bool shouldSerializeOrdering;
		#endregion
	
		#region Constructor
		/// <summary>
		/// Creates a new objControlEvent.
		/// </summary>
		public ObjCtlEvent()
		{
		}
		#endregion

		#region Properties
		/// <summary>
		/// The dialog that 
		/// Contains a string.
		/// Cannot be blank.
		/// </summary>
		[Browsable(false)]
		public string Dialog
		{
			// Dialog is hidden from the grid and is set in code to tie the row to its dialog. It
			// accepts any value, including null.
			get { return _dialog; }
			set
			{
				if (value != _dialog)
				{
					_dialog = value;
					shouldSerializeDialog = true;
				}
			}
		}

		/// <summary>
		/// This field identifies the control that contains the described event.
		/// Contains a string.
		/// Cannot be blank.
		/// </summary>
		[Category("Event Properties")]
		[ReadOnly(true)]
		public string Control
		{
			// Control is read-only in the grid, so only code changes it. The setter does no blank
			// check.
			get { return _control; }
			set
			{
				if (value != _control)
				{
					_control = value;
					shouldSerializeControl = true;
				}
			}
		}

		/// <summary>
		/// The name or identifier of the event the control is to respond to.
		/// Contains a string.
		/// Cannot be blank.
		/// </summary>
		[Category("Event Properties")]
		[Editor(typeof(EventTypeEditor),typeof(UITypeEditor))]
		[Description("The name of the event to be triggered. To set a property with a control, put [Property_Name] in this field and the new value in the argument field. Put { } into the argument field to enter the null value.")]
		public string Event
		{
			get { return _event; }
			set
			{
				if (value != _event)
				{
					// The event name is required. A null or empty value throws before assignment,
					// so the previous event stays.
					if (value == null || value.Length <= 0)
						throw new ArgumentNullException("Event", "Value cannot be null.");
					_event = value;
					shouldSerializeEvent = true;
				}
			}
		}

		/// <summary>
		/// This field provides additional information for the event. Most events require no additional information and the value in this field is ignored, but a few events require specific values in this field.
		/// Contains a string.
		/// May be blank.
		/// </summary>
		[Category("Event Properties")]
		[Editor(typeof(FormattedTextTypeEditor),typeof(UITypeEditor))]
		[TypeConverter(typeof(FormattedTextTypeConverter))]
		[Description("A value used as a modifier when triggering a particular event. For example, the argument of the NewDialog event or the SpawnDialog event is the name of the dialog box and the argument of the INSTALL action is a number defining the install level.")]
		public string Argument
		{
			get { return _argument; }
			set
			{
				if (value != _argument)
				{
					// The argument is optional; blank or null is stored as given.
					_argument = value;
					shouldSerializeArgument = true;
				}
			}
		}

		/// <summary>
		/// This field is used in conditional events, and the installer triggers the event the first time this field evaluates to True.
		/// Contains a string.
		/// May be blank.
		/// </summary>
		[Category("Event Properties")]
		[Description("A conditional statement that determines whether the installer activates this event. The installer triggers the event if the conditional statement in the Condition field evaluates to True. Therefore put a 1 in this field to ensure that the installer triggers the event. The installer does not trigger the event if the Condition field contains a statement that evaluates to False. The installer does not trigger an event with a blank in the Condition field unless no other events of the control evaluate to True. If none of the Condition fields for this control's events evaluate to True, the installer triggers the one event having a blank Condition field, and if more than one Condition field is blank it triggers the one event of these with the largest value in the Ordering field.")]
		[Editor(typeof(ConditionTypeEditor),typeof(UITypeEditor))]
		[TypeConverter(typeof(ConditionTypeConverter))]
		public string Condition
		{
			get { return _condition; }
			set
			{
				if (value != _condition)
				{
					_condition = value;
					shouldSerializeCondition = true;
				}
			}
		}

		/// <summary>
		/// This field must always be a non-negative integer. It is used to decide which event to trigger if several of this control's events have Condition fields that evaluate to True, or if no Condition field evaluates to True and more than one Condition field is blank.
		/// Contains a string.
		/// May be blank.
		/// </summary>
		[Category("Event Properties")]
		[Description("An integer used to order several events tied to the same control. This must be a non-negative number. This field may be left blank.")]
		public string Ordering
		{
			get { return _ordering; }
			set
			{
				if (value != _ordering)
				{
					// A blank or null value is accepted and stored. Otherwise int.Parse must
					// succeed and the number must be above zero: "3" is stored, "0" and "-5" throw
					// ArgumentException, "abc" throws FormatException, and "99999999999" throws
					// OverflowException. Nothing is stored on any throw.
					if (value == null || value.Length <= 0 || int.Parse(value) > 0)
					{
						_ordering = value;
						shouldSerializeOrdering = true;
					}
					else
						throw new ArgumentException("The value must be an integer greater than 0.", "Ordering");
				}
			}
		}
		#endregion


		#region ShouldSerialize Methods
#pragma warning disable 1591
		/// <summary>
		/// The grid uses these methods by naming convention. Each reports whether its field was
		/// assigned a differing value.
		/// </summary>
		public bool ShouldSerializeDialog() { return this.shouldSerializeDialog; }
		public bool ShouldSerializeControl() { return this.shouldSerializeControl; }
		public bool ShouldSerializeEvent() { return this.shouldSerializeEvent; }
		public bool ShouldSerializeArgument() { return this.shouldSerializeArgument; }
		public bool ShouldSerializeCondition() { return this.shouldSerializeCondition; }
		public bool ShouldSerializeOrdering() { return this.shouldSerializeOrdering; }
#pragma warning restore 1591
		#endregion
	}
}
