/*
 * A transparent panel that accepts only children whose exact type is on a fixed list and tags each
 * new child with a marker accessible name and the panel's own name. A child whose accessible name
 * is set to anything other than the two marker values, or that has a tag, is refused.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cylerio.ObleNix.UI
{
	[System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.Form),"Billboard.png")]
	public class Billboard : System.Windows.Forms.Panel
	{
		public Billboard()
		{
			// WinForms throws when BackColor is set to Transparent unless this style is enabled
			// first, so the order of these two lines matters.
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			BackColor = Color.Transparent;
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			// The runtime types are compared exactly, so a subclass of any listed type, including
			// one derived from UserControl, is rejected.
			if( !e.Control.GetType().Equals(typeof(Bitmap)) &&
				!e.Control.GetType().Equals(typeof(Icon)) &&
				!e.Control.GetType().Equals(typeof(Line)) &&
				!e.Control.GetType().Equals(typeof(Text)) &&
				!e.Control.GetType().Equals(typeof(System.Windows.Forms.UserControl)))
			{
				throw new ArgumentException("You cannot add this control type to a billboard.");				
			}

			if(e.Control.AccessibleName != null && e.Control.AccessibleName.Length > 0)
			{
				// The tag is checked only when an accessible name is present; a child with an
				// empty name passes and has its tag overwritten below.
				if( (!e.Control.AccessibleName.Equals("BBControl") && !e.Control.AccessibleName.Equals("Control")) || (e.Control.Tag != null))
				{
					throw new Exception("You cannot move a control into a billboard.");
				}
			}
			e.Control.AccessibleName = "BBControl";
			e.Control.Tag = Name;
			
			base.OnControlAdded (e);
		}
	}
}
