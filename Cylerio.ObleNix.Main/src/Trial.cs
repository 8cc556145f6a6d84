/*
 * Shows a fixed-size trial reminder dialog with three buttons. Each button handler writes a code
 * into SelButton and then closes the form, so the caller reads SelButton after the dialog returns
 * to learn which choice was made.
 */
namespace Cylerio.ObleNix.Main
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Diagnostics;

	/// <summary>
	/// Summary description for Trial.
	/// </summary>
	internal class Trial : System.Windows.Forms.Form
	{
		/// <summary>
		/// Public, and its text holds a {0} placeholder, so the day count can be formatted in from
		/// outside.
		/// </summary>
		public System.Windows.Forms.Label NumDays;
		/// <summary>
		/// Stays 0 if the form closes without a button press, such as from the title bar. Otherwise
		/// 1 is continue trial, 2 is activate and 3 is purchase.
		/// </summary>
		public int SelButton = 0;
		private System.Windows.Forms.Label ctlActiv;
		private System.Windows.Forms.Label ctlLim1;
		private System.Windows.Forms.Label ctlLim2;
		private NETXP.Controls.XPButton ctlBtnOrder;
		internal NETXP.Controls.XPButton ctlBtnTrial;
		private NETXP.Controls.XPButton ctlBtnActivate;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Trial()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on the explicit dispose path, not during
			// finalization.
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Trial));
			this.NumDays = new System.Windows.Forms.Label();
			this.ctlActiv = new System.Windows.Forms.Label();
			this.ctlLim1 = new System.Windows.Forms.Label();
			this.ctlLim2 = new System.Windows.Forms.Label();
			this.ctlBtnTrial = new NETXP.Controls.XPButton();
			this.ctlBtnActivate = new NETXP.Controls.XPButton();
			this.ctlBtnOrder = new NETXP.Controls.XPButton();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// NumDays
			// 
			this.NumDays.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.NumDays.Location = new System.Drawing.Point(8, 45);
			this.NumDays.Name = "NumDays";
			this.NumDays.Size = new System.Drawing.Size(528, 48);
			this.NumDays.TabIndex = 0;
			this.NumDays.Text = "This product is a trial version. You may use it for 30 days after which you must" +
				" purchase the full version in order to continue using the product. You have {0} " +
				"days remaining in this trial.";
			// 
			// ctlActiv
			// 
			this.ctlActiv.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlActiv.Location = new System.Drawing.Point(8, 89);
			this.ctlActiv.Name = "ctlActiv";
			this.ctlActiv.Size = new System.Drawing.Size(520, 24);
			this.ctlActiv.TabIndex = 1;
			this.ctlActiv.Text = "Additionally, in the trial version, the following limitations apply:";
			// 
			// ctlLim1
			// 
			this.ctlLim1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLim1.Location = new System.Drawing.Point(8, 105);
			this.ctlLim1.Name = "ctlLim1";
			this.ctlLim1.Size = new System.Drawing.Size(528, 16);
			this.ctlLim1.TabIndex = 2;
			this.ctlLim1.Text = "       - You cannot disable ObleNix branding in your installations.";
			// 
			// ctlLim2
			// 
			this.ctlLim2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLim2.Location = new System.Drawing.Point(8, 121);
			this.ctlLim2.Name = "ctlLim2";
			this.ctlLim2.Size = new System.Drawing.Size(528, 16);
			this.ctlLim2.TabIndex = 3;
			this.ctlLim2.Text = "       - Every installation displays a trial notice when the installation is star" +
				"ted.";
			// 
			// ctlBtnTrial
			// 
			this.ctlBtnTrial.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnTrial.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnTrial.Image")));
			this.ctlBtnTrial.Location = new System.Drawing.Point(392, 160);
			this.ctlBtnTrial.Name = "ctlBtnTrial";
			this.ctlBtnTrial.Size = new System.Drawing.Size(136, 36);
			this.ctlBtnTrial.TabIndex = 9;
			this.ctlBtnTrial.Text = "&Continue Trial";
			this.ctlBtnTrial.Click += new System.EventHandler(this.xpButton1_Click);
			// 
			// ctlBtnActivate
			// 
			this.ctlBtnActivate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnActivate.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnActivate.Image")));
			this.ctlBtnActivate.Location = new System.Drawing.Point(12, 160);
			this.ctlBtnActivate.Name = "ctlBtnActivate";
			this.ctlBtnActivate.Size = new System.Drawing.Size(136, 36);
			this.ctlBtnActivate.TabIndex = 8;
			this.ctlBtnActivate.Text = "&Activate";
			this.ctlBtnActivate.Click += new System.EventHandler(this.xpButton2_Click);
			// 
			// ctlBtnOrder
			// 
			this.ctlBtnOrder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnOrder.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ctlBtnOrder.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnOrder.Image")));
			this.ctlBtnOrder.Location = new System.Drawing.Point(250, 160);
			this.ctlBtnOrder.Name = "ctlBtnOrder";
			this.ctlBtnOrder.Size = new System.Drawing.Size(136, 36);
			this.ctlBtnOrder.TabIndex = 7;
			this.ctlBtnOrder.Text = "&Purchase";
			this.ctlBtnOrder.Click += new System.EventHandler(this.xpButton3_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Trebuchet MS", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.OliveDrab;
			this.label1.Location = new System.Drawing.Point(4, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(272, 29);
			this.label1.TabIndex = 10;
			this.label1.Text = "Welcome to ObleNix 4";
			// 
			// Trial
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 16);
			this.ClientSize = new System.Drawing.Size(545, 210);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.ctlBtnOrder);
			this.Controls.Add(this.ctlBtnActivate);
			this.Controls.Add(this.ctlBtnTrial);
			this.Controls.Add(this.ctlLim2);
			this.Controls.Add(this.ctlLim1);
			this.Controls.Add(this.ctlActiv);
			this.Controls.Add(this.NumDays);
			this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Trial";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Trial Reminder";
			this.Load += new System.EventHandler(this.Trial_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void Trial_Load(object sender, System.EventArgs e)
		{
		}

		private void label6_Click(object sender, System.EventArgs e)
		{
		
		}

		private void xpButton1_Click(object sender, System.EventArgs e)
		{
			SelButton = 1;
			this.Close();
		}

		private void xpButton2_Click(object sender, System.EventArgs e)
		{
			SelButton = 2;
			this.Close();
		}

		private void xpButton3_Click(object sender, System.EventArgs e)
		{
			SelButton = 3;
			// Launches the store page through the shell before the dialog closes.
			Process.Start ("https://store.example/webapp/Product.aspx?ProductID=14");
			this.Close();
		}
	}
}
