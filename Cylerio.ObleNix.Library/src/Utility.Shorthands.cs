using System;
using System.Windows.Forms;

namespace Cylerio.ObleNix.Library
{
	public partial class Utility
	{
		#region HtmlHelp
		/// <summary>
		/// HtmlHelp command that shows a topic.
		/// </summary>
		public const int HH_DISPLAY_TOPIC = 0;
		#endregion

		#region SetXPPasswordChar
		/// <summary>
		/// Masks a password box with the bullet Windows XP shows in password fields.
		/// </summary>
		public static void SetXPPasswordChar(TextBox textBox)
		{
			textBox.PasswordChar = '\u25CF';
		}
		#endregion

		#region FormatFilename
		/// <summary>
		/// FormatFilenameNoPath with no sibling names to keep the short name apart from.
		/// </summary>
		public static string FormatFilenameNoPath(string fileName)
		{
			return FormatFilenameNoPath(fileName, null);
		}
		#endregion
	}
}
