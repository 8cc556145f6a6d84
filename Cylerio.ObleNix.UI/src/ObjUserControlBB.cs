/*
 * Describes a user-defined billboard control built from an existing ObjBBControl, with the same
 * Type rule as the ObjBaseCtl version. Null, empty or any name listed in Utility.ControlTypes
 * throws ArgumentException, and any other value is passed to the base class.
 */
using System;
using System.ComponentModel;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Converters;

namespace Cylerio.ObleNix.UI
{
	#region ObjUserControlBB Declaration
	public class ObjUserControlBB : ObjBBControl
	{
		#region Constructor(s)
		public ObjUserControlBB(ObjBBControl basis) : base(basis)
		{

		}
		#endregion

		#region Base Property Overrides
		[Category("User Billboard Control Properties"), Description("The type of control."), ReadOnly(false)]
		public override string Type
		{
			get { return base.Type; }
			
			set
			{
				if (value == null || value.Length <= 0 || Utility.ControlTypes.Contains(value))
					throw new System.ArgumentException("Value cannot be null, and cannot be a predefined control type.", "Type");

				base.Type = value;
			}
		}
		#endregion
	}
	#endregion
}
