/*
 * Holds the designer-side settings of a progress bar: a right-to-left flag and a segmented drawing
 * style. Each setter raises its change flag only on a real change, and the ShouldSerializeX
 * methods return those flags. Property, Enabled and Indirect are overridden only to hide them from
 * the property grid.
 */
namespace Cylerio.ObleNix.UI
{
	using System;
	using System.ComponentModel;
	using Cylerio.ObleNix.Library;

	public class ObjProgressBar : ObjBaseCtl
	{
		private bool shouldSerializeRightToLeft = false;
		private bool _righttoleft = false;
		private bool shouldSerializeProgress95 = false;
		private bool _progress95 = false;

		/// <summary>
		/// Unlike the edit controls, this constructor fills in no property name.
		/// </summary>
		public ObjProgressBar(ObjBaseCtl basis)
			: base(basis)
		{
		}

		[Category("Progress Bar")]
		[Description("Specifies if the control uses right-to-left reading order.")]
		[FriendlyDisplayNameAttribute("Right-to-left reading")]
		public bool RightToLeft
		{
			get { return _righttoleft; }
			set 
			{
				if (value != _righttoleft)
				{
					_righttoleft = value;
					shouldSerializeRightToLeft = true;
				}
			}
		}

		[Category("Progress Bar")]
		[Description("Specifies if the progress bar is drawn as a series of rectangles instead of as a continuous bar.")]
		[FriendlyDisplayNameAttribute("Progress 95 style")]
		public bool Progress95
		{
			get { return _progress95; }
			set 
			{
				if (value != _progress95)
				{
					_progress95 = value;
					shouldSerializeProgress95 = true;
				}
			}
		}

		/// <summary>
		/// Browsable(false) hides the property from the property grid; the getter and setter pass
		/// straight to the base, so behaviour is unchanged and the base rules apply.
		/// </summary>
		[Browsable(false)]
		public override string Property
		{
			get { return base.Property; }
			set { base.Property = value; }
		}

		[Browsable(false)]
		public override bool Enabled
		{
			get { return base.Enabled; }
			set { base.Enabled = value; }
		}

		[Browsable(false)]
		public override bool Indirect
		{
			get { return base.Indirect; }
			set { base.Indirect = value; }
		}

		public bool ShouldSerializeRightToLeft()
		{
			return shouldSerializeRightToLeft;
		}

		/// <summary>
		/// Returns true once the Progress95 setter has changed the value, even if it was later set
		/// back.
		/// </summary>
		public bool ShouldSerializeProgress95()
		{
			return shouldSerializeProgress95;
		}
	}
}
