using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cylerio.ObleNix.Library
{
	/// <summary>
	/// The IDE's central area that holds the current page; its background follows the visual
	/// style of the settings.
	/// </summary>
	public class CenterPanel : UserControl
	{
		private Settings settings;

		public CenterPanel()
		{
			this.BackColor = SystemColors.AppWorkspace;
		}

		/// <summary>
		/// Takes the settings whose Style decides the background.
		/// </summary>
		public void SetSettingsObject(Settings settings)
		{
			this.settings = settings;
			if (settings != null && (settings.Style == VisualStyle.Office2003 || settings.Style == VisualStyle.Office2003LightBlue))
				this.BackColor = Color.FromArgb(158, 190, 245);
			else
				this.BackColor = SystemColors.AppWorkspace;
			this.Invalidate();
		}
	}
}
