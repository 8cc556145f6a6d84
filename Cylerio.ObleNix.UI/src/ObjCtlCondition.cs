using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using Cylerio.ObleNix.Converters;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// A view of a objectdialog.Control.dbo.ControlCondition.
	/// </summary>
	public class ObjCtlCondition : GridObject
	{
		#region Variables
		/// <summary>
		/// The fields map one conditional-action row and start null until assigned.
		/// </summary>
		private string _dialog;
		private string _control;
		private string _action;
		private string _condition;
		#endregion
		#region Should serialize variables
		private bool shouldSerializeDialog;
		private bool shouldSerializeControl;
		private bool shouldSerializeAction;
		private bool shouldSerializeCondition;
		#endregion

		#region Constructor
		/// <summary>
		/// Creates a new objCtlCondition.
		/// </summary>
		public ObjCtlCondition()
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
			get { return _dialog; }
			set
			{
				if (value != _dialog)
				{
					// Dialog is not shown in the grid and is set from code without checks.
					_dialog = value;
					shouldSerializeDialog = true;
				}
			}
		}

		/// <summary>
		/// The name or identifier of the control to be conditionally acted on.
		/// Contains a string.
		/// Cannot be blank.
		/// </summary>
		[Category("Conditional Action Properties")]
		[ReadOnly(true)]
		public string Control
		{
			get { return _control; }
			set
			{
				if (value != _control)
				{
					// Control is read-only in the grid; only code assigns it.
					_control = value;
					shouldSerializeControl = true;
				}
			}
		}

		/// <summary>
		/// The action to be taken on the control.
		/// Contains a string.
		/// Cannot be blank.
		/// </summary>
		[Category("Conditional Action Properties")]
		[TypeConverter(typeof(ControlActionTypeConverter))]
		[Description("The action to be taken on the control.")]
		[Editor(typeof(ControlActionTypeEditor),typeof(UITypeEditor))]
		public string Action
		{
			get { return _action; }
			set
			{
				if (value != _action)
				{
					// An action is required; a null or empty value throws before the field
					// changes.
					if (value == null || value.Length <= 0)
						throw new ArgumentNullException("Action", "Value cannot be null.");
					_action = value;
					shouldSerializeAction = true;
				}
			}
		}

		/// <summary>
		/// The condition to be checked to determine if the action should be taken.
		/// Contains a string.
		/// Cannot be blank.
		/// </summary>
		[Category("Conditional Action Properties")]
		[Editor(typeof(ConditionTypeEditor),typeof(UITypeEditor))]
		[Description("A conditional statement that specifies under which conditions the action should be triggered. This field may not be left blank. If this statement does not evaluate to TRUE, the action does not take place. If it is set to 1, the action is always applied.")]
		[TypeConverter(typeof(ConditionTypeConverter))]
		public string Condition
		{
			get { return _condition; }
			set
			{
				if (value != _condition)
				{
					// A condition is required. A value of "1" is the way to make the action always
					// apply, since blank is refused here.
					if (value == null || value.Length <= 0)
						throw new ArgumentNullException("Condition", "Value cannot be null.");
					_condition = value;
					shouldSerializeCondition = true;
				}
			}
		}
		#endregion

		#region ShouldSerialize Methods
#pragma warning disable 1591
		/// <summary>
		/// These methods are used by convention to show changed values in bold and to decide what
		/// is saved.
		/// </summary>
		public bool ShouldSerializeDialog() { return this.shouldSerializeDialog; }
		public bool ShouldSerializeControl() { return this.shouldSerializeControl; }
		public bool ShouldSerializeAction() { return this.shouldSerializeAction; }
		public bool ShouldSerializeCondition() { return this.shouldSerializeCondition; }
#pragma warning restore 1591
		#endregion
	}
}
