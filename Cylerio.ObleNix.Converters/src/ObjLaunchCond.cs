/*
 * A property-grid row for one launch condition: a condition string and a localizable error
 * message, each with its own editor and converter. Each setter rejects empty text and, on a real
 * change, sets a flag returned by the matching ShouldSerialize method, which the grid consults by
 * name.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.Converters
{
	public class ObjLaunchCond : GridObject
	{
		private string _condition = null;
		private LocalizableString _description = null;

		/// <summary>
		/// Both flags start false and are only ever set to true, so a property counts as changed
		/// from the first differing value assigned.
		/// </summary>
		private bool shouldSerializeCondition = false;
		private bool shouldSerializeDescription = false;

		public ObjLaunchCond()
		{
		}

		[Editor(typeof(Cylerio.ObleNix.Converters.ConditionTypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(Cylerio.ObleNix.Converters.ConditionTypeConverter))]
		[Category("Launch Condition Properties")]
		[Description("The condition that must be met.")]
		public string Condition
		{
			get { return _condition; }
			set
			{
				if (value != _condition)
				{
					// Assigning the current value skips validation, so null passes while the field
					// is still null. Any different null or empty string throws.
					if (value == null || value.Length == 0) throw new System.ArgumentNullException("value", "Value cannot be null.");
					_condition = value;
					
					shouldSerializeCondition = true;
				}
			}
		}

		[Editor(typeof(Cylerio.ObleNix.Converters.LocalizedTextTypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(Cylerio.ObleNix.Converters.LocalizedTextTypeConverter))]
		[Category("Launch Condition Properties")]
		[Description("The error message shown if the condition is False.")]
		public LocalizableString Description
		{
			get { return _description; }
			set
			{
				if (value != _description)
				{
					if (value.Text == null || value.Text.Length == 0) throw new System.ArgumentNullException("Description", "Value cannot be null.");
					_description = value;
					shouldSerializeDescription = true;
				}
			}
		}

		public bool ShouldSerializeCondition()
		{
			return shouldSerializeCondition;
		}

		public bool ShouldSerializeDescription()
		{
			return shouldSerializeDescription;
		}

		public override string ToString()
		{
			return _condition;
		}
	}
}
