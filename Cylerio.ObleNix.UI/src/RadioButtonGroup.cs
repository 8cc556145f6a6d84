/*
 * Transparent Panel that accepts only controls whose exact type is RadioButton, so subclasses are
 * refused too. Each accepted button is marked through AccessibleName and Tag, and a control that
 * already carries a different mark is refused.
 */
using System;
using System.Drawing;

using System.Windows.Forms;

namespace Cylerio.ObleNix.UI
{
	[System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.Form),"RadioButtonGroup.png")]
	public class RadioButtonGroup : System.Windows.Forms.Panel
	{
		public RadioButtonGroup()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			BackColor = Color.Transparent;
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			if (!e.Control.GetType().Equals(typeof(RadioButton)))
			{
				throw new System.ArgumentException("You can only add radio buttons to a radio button group.");
			}
			if (e.Control.AccessibleName != null)
			{
				if (e.Control.AccessibleName.Length>0)
				{
					// A non-empty AccessibleName other than "RadioButton" or "Control", or any
					// non-null Tag, makes the add fail.
					if (!(e.Control.AccessibleName.Equals("RadioButton") || e.Control.AccessibleName.Equals("Control")) || e.Control.Tag!=null)
					{
						throw new System.Exception("You cannot move a control into a radio button group.");
					}
				}
			}
			
			e.Control.AccessibleName="RadioButton";
			// The Tag is set to this panel's AccessibleDefaultActionDescription.
			e.Control.Tag = AccessibleDefaultActionDescription;
			
			base.OnControlAdded(e);
		}
	}
}
