/*
 * Borderless, topmost window centred on screen and kept off the taskbar, showing the product name
 * and a loading line in white on slate blue.
 */
namespace Cylerio.ObleNix.Main
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Splash screen shown while the main window loads. Main shows it; MainForm_Load closes it.
	/// </summary>
	internal class Splash : Form
	{
		#region Controls
		private Label ctlLblName;
		/// <summary>
		/// Private and set only in InitializeComponent, so it always reads "Loading...".
		/// </summary>
		private Label ctlLblStatus;
		#endregion

		/// <summary>
		/// Creates the splash screen
		/// </summary>
		public Splash()
		{
			InitializeComponent();
		}

		#region Layout
		/// <summary>
		/// Lays out the controls
		/// </summary>
		private void InitializeComponent()
		{
			this.ctlLblName = new Label();
			this.ctlLblStatus = new Label();
			this.SuspendLayout();
			// 
			// ctlLblName
			// 
			this.ctlLblName.Font = new Font("Tahoma", 20F, FontStyle.Bold);
			this.ctlLblName.ForeColor = Color.White;
			this.ctlLblName.Location = new Point(24, 40);
			this.ctlLblName.Name = "ctlLblName";
			this.ctlLblName.Size = new Size(352, 40);
			this.ctlLblName.Text = "ObleNix 4.5";
			// 
			// ctlLblStatus
			// 
			this.ctlLblStatus.Font = new Font("Tahoma", 8.25F);
			this.ctlLblStatus.ForeColor = Color.White;
			this.ctlLblStatus.Location = new Point(24, 140);
			this.ctlLblStatus.Name = "ctlLblStatus";
			this.ctlLblStatus.Size = new Size(352, 20);
			this.ctlLblStatus.Text = "Loading...";
			// 
			// Splash
			// 
			this.BackColor = Color.SlateBlue;
			this.ClientSize = new Size(400, 180);
			this.Controls.Add(this.ctlLblName);
			this.Controls.Add(this.ctlLblStatus);
			this.FormBorderStyle = FormBorderStyle.None;
			this.Name = "Splash";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "ObleNix";
			this.TopMost = true;
			this.ResumeLayout(false);
		}
		#endregion
	}
}
