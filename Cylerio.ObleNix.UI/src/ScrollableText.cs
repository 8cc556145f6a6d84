using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using Cylerio.ObleNix;
using Cylerio.ObleNix.UI;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// This class is like a textbox but scrolls when more lines than it can hold are added.
	/// </summary>
	[ToolboxBitmap(typeof(System.Windows.Forms.Form), "ScrollableText.png")]
	public class ScrollableText : RichTextBox
	{
		/// <summary>
		/// Text is defined as RTF code.
		/// </summary>
		public override string Text
		{
			// Reading returns the raw RTF markup rather than the plain text a RichTextBox normally
			// gives, so callers get the formatting codes along with the visible text.
			get
			{
				return this.Rtf;
			}
			set
			{
				// Assigning text that is not valid RTF makes the Rtf setter throw; the catch below
				// turns that into an empty box instead of letting the exception reach the caller.
				try
				{
					this.Rtf = value;
				}
				catch (Exception)
				{
					// Any parse failure clears the content, so the previous text is lost rather
					// than kept.
					this.Rtf = "";
				}
			}
		}
	}
}
