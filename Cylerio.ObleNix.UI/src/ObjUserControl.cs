/*
 * Describes a user-defined control built from an existing ObjBaseCtl, whose Type must be a custom
 * name. The setter throws ArgumentException for a null or empty value or for any name found in
 * Utility.ControlTypes; otherwise it stores the value in the base class.
 */
using System;
using System.ComponentModel;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Converters;

namespace Cylerio.ObleNix.UI
{
	#region ObjUserControl Declaration
	public class ObjUserControl : ObjBaseCtl
	{
		#region Constructor(s)
		public ObjUserControl(ObjBaseCtl basis) : base(basis)
		{

		}
		#endregion

		#region Base Property Overrides
		[Category("User Control Properties"), Description("The type of control."), ReadOnly(false)]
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
