using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace Cylerio.ObleNix.Main
{
	/// <summary>
	/// Summary description for AtlantisFrm.
	/// </summary>
	public class AtlantisFrm : Form
	{
		/// <summary>
		/// Label showing the text read from the support file
		/// </summary>
		private System.Windows.Forms.Label ctlAtlantis;
		/// <summary>
		/// Timer that scrolls the label upward and closes the form when done
		/// </summary>
		private System.Windows.Forms.Timer cmpTimer;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Counts timer ticks; the label holds still for 100 ticks, scrolls until 950, and then the
		/// form closes.
		/// </summary>
		private int ticks = 0;

		public AtlantisFrm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// A missing file throws here out of the constructor, so the form is never created.
			StreamReader sr = new StreamReader(Application.StartupPath + @"\Support\Semiramis.txt");
			ctlAtlantis.Text = sr.ReadToEnd();
			sr.Close();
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
			this.ctlAtlantis.Location = new System.Drawing.Point(32, 16);
			this.ctlAtlantis.Name = "ctlAtlantis";
			this.ctlAtlantis.Size = new System.Drawing.Size(416, 416);
			this.ctlAtlantis.TabIndex = 0;
			this.ctlAtlantis.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// cmpTimer
			// 
			this.cmpTimer.Enabled = true;
			this.cmpTimer.Tick += new System.EventHandler(this.cmpTimer_Tick);
			// 
			// AtlantisFrm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(474, 448);
			this.ControlBox = false;
			this.Controls.Add(this.ctlAtlantis);
			this.ForeColor = System.Drawing.Color.Cornsilk;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AtlantisFrm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "RON PAUL 2012";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AtlantisFrm_KeyDown);
			this.ResumeLayout(false);

		}
		#endregion

		private void cmpTimer_Tick(object sender, System.EventArgs e)
		{
			if (ticks >= 100) 
			{
				// Moving up while growing by one pixel keeps the bottom edge fixed as the text
				// scrolls upward.
				ctlAtlantis.Top -= 1;
				ctlAtlantis.Height += 1;
				// With a Timer left at its default interval, the form closes after roughly 950
				// ticks.
				if (ticks >= 950) 
				{
					cmpTimer.Stop();
					this.Close();
				}
			}
			ticks++;
		}

		private void AtlantisFrm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Setting 940 instead of closing leaves ten more ticks before the timer closes the
			// form normally.
			if (e.KeyCode == Keys.Escape)
				ticks = 940;
		}
	}
}
