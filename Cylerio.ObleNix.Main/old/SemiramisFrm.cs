/*
 * Shows the text of Support\Semiramis.txt from the startup folder on black. After a pause, a timer
 * scrolls the text upward and then closes the form by itself. The timer is enabled in the
 * designer, so counting starts as soon as the form is constructed. Pressing Escape moves the count
 * close to its end.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace Cylerio.ObleNix.Main
{
	/// <summary>
	/// Summary description for SemiramisFrm.
	/// </summary>
	public class SemiramisFrm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label ctlAtlantis;
		private System.Windows.Forms.Timer cmpTimer;
		/// <summary>
		/// Counts timer ticks; it drives both the initial pause and the close.
		/// </summary>
		private int ticks=0;
		private System.ComponentModel.IContainer components;

		public SemiramisFrm()
		{
			InitializeComponent();

			// Dynamically read the text to display from file
			StreamReader atlantis = new StreamReader(Application.StartupPath + "\\Support\\Semiramis.txt");			
			ctlAtlantis.Text = atlantis.ReadToEnd();
			atlantis.Close();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ctlAtlantis = new System.Windows.Forms.Label();
			this.cmpTimer = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// ctlAtlantis
			// 
			this.ctlAtlantis.Font = new System.Drawing.Font("Trebuchet MS", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ctlAtlantis.Location = new System.Drawing.Point(40, 24);
			this.ctlAtlantis.Name = "ctlAtlantis";
			this.ctlAtlantis.Size = new System.Drawing.Size(512, 512);
			this.ctlAtlantis.TabIndex = 0;
			this.ctlAtlantis.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// cmpTimer
			// 
			this.cmpTimer.Enabled = true;
			this.cmpTimer.Tick += new System.EventHandler(this.cmpTimer_Tick);
			// 
			// SemiramisFrm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(594, 568);
			this.ControlBox = false;
			this.Controls.Add(this.ctlAtlantis);
			this.ForeColor = System.Drawing.Color.Cornsilk;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SemiramisFrm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Semiramis = Columbia, High Priestess";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AtlantisFrm_KeyDown);
			this.ResumeLayout(false);

		}
		#endregion

		private void cmpTimer_Tick(object sender, System.EventArgs e)
		{
			// Ticks 0 to 99 do nothing. Ticks 100 to 1150 each raise the top by one pixel and add
			// one to the height, so the bottom edge stays put while the top rises. Over those 1051
			// ticks the top goes from 24 to -1027.
			if (ticks >= 100)
			{
				ctlAtlantis.Top = ctlAtlantis.Top - 1;
				ctlAtlantis.Height = ctlAtlantis.Height + 1;
				if (ticks >= 1150)
				{
					cmpTimer.Stop();
					Close();
				}
			}
			ticks++;
		}

		private void AtlantisFrm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Jumping to 1140 leaves about ten steps before closing, and during the first 100
			// ticks it also skips the pause.
			if (e.KeyCode == Keys.Escape)
				ticks = 1140;
		}
	}
}
