/*
 * Property-grid object for an installer action, holding a condition expression and a sequence
 * number. Each setter records a change only when the new value differs. It then raises a private
 * flag that the matching ShouldSerialize method reports, so only values that were actually edited
 * count as set.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;
using Cylerio.ObleNix.Converters;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	public class ObjAction : GridObject
	{
		private string _condition;
		private int _sequence;
		/// <summary>
		/// Flags start false and only the setters ever set them, always to true; nothing here
		/// clears them, so reverting a value to its original still reports it as changed.
		/// </summary>
		private bool shouldSerializeCondition;
		private bool shouldSerializeSequence;

		public ObjAction()
		{
		}

		[Category("Action Properties")]
		[Description("Contains an optional conditional expression that must be True for the action to execute. If the expression evaluates to False, then the action is skipped. If the expression syntax is invalid, then the sequence terminates.")]
		[Editor(typeof(ConditionTypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(ConditionTypeConverter))]
		public string Condition
		{
			get
			{
				return _condition;
			}
			set
			{
				if ( value != _condition )
				{
					_condition = value;
					shouldSerializeCondition = true;
				}
			}
		}

		[Category("Action Properties")]
		[Description("A number that determines the sequence position in which this action is to be executed. A positive value represents the sequence position. A value of zero indicates that the action is not executed. A negative value indicates that this action is to be executed only if the installer returns with a specific termination code. Specify -1 in this field to indicate that the action is to be executed when the installer completes successfully. Specify -2 in this field to indicate that the action is to be executed when the user has terminated the installation. Specify -3 in this field to indicate that the action is to be executed when the installer terminates with an error. Specify -4 in this field to indicate that the action is to be executed when the installer is suspended. Zero and all other negative numbers indicate that the action is never run.")]
		public int Sequence
		{
			get
			{
				return _sequence;
			}
			// Assigning the current value does nothing, so on a new object setting 0 leaves the
			// flag false. The negative codes in the description are not checked here; any int is
			// stored.
			set
			{
				if ( value != _sequence )
				{
					_sequence = value;
					shouldSerializeSequence = true;
				}
			}
		}

		#region Should Serialize Methods

		public bool ShouldSerializeCondition()
		{
			return shouldSerializeCondition;
		}

		public bool ShouldSerializeSequence()
		{
			return shouldSerializeSequence;
		}

		#endregion
	}
}
