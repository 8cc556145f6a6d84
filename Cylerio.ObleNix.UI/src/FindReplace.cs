/*
 * Keeps the last Find and Replace choices in static fields that outlive each dialog instance. The
 * constructor copies those fields into the controls and then calls UpdateControls so the buttons
 * match the restored values. Typing in the find box or ticking Replace reruns UpdateControls
 * through ctl_Changed. Clicking OK copies every control back into the statics, and closing with
 * Cancel writes none of them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Find and Replace on the MSI Table Editor (CCMSIEdit). The choices are kept in static
	/// fields, so Find Next repeats the last search and the dialog opens with the last values.
	/// OK stores them; CCMSIEdit then runs the search.
	/// </summary>
	public class FindReplace : NETXP.Forms.Dialog
	{
		#region Last search

		public static string FindText = "";
		public static string ReplaceText = "";
		public static bool MatchCase = false;
		public static bool MatchWord = false;
		public static bool SearchAll = false;
		public static bool Confirm = true;

		/// <summary>
		/// Backs the Replace property; the constructor and OKBtn_Click read and write the field
		/// directly.
		/// </summary>
		private static bool replace = false;

		/// <summary>
		/// Whether the search replaces what it finds; Find Next clears it.
		/// </summary>
		public static bool Replace
		{
			get { return replace; }
			set { replace = value; }
		}

		#endregion

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label ctlLblFind;
		private System.Windows.Forms.TextBox ctlTxtFind;
		private System.Windows.Forms.CheckBox ctlChkReplace;
		private System.Windows.Forms.TextBox ctlTxtReplace;
		private System.Windows.Forms.CheckBox ctlChkMatchCase;
		private System.Windows.Forms.CheckBox ctlChkMatchWord;
		private System.Windows.Forms.CheckBox ctlChkSearchAll;
		private System.Windows.Forms.CheckBox ctlChkConfirm;

		public FindReplace()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			ctlTxtFind.Text = FindText;
			ctlTxtReplace.Text = ReplaceText;
			ctlChkReplace.Checked = replace;
			ctlChkMatchCase.Checked = MatchCase;
			ctlChkMatchWord.Checked = MatchWord;
			ctlChkSearchAll.Checked = SearchAll;
			ctlChkConfirm.Checked = Confirm;
			// Needed because a restored value equal to the control's default raises no change
			// event; with FindText "" TextChanged never fires, so without this call OK would stay
			// enabled with nothing to find.
			UpdateControls();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			this.ctlLblFind = new System.Windows.Forms.Label();
			this.ctlTxtFind = new System.Windows.Forms.TextBox();
			this.ctlChkReplace = new System.Windows.Forms.CheckBox();
			this.ctlTxtReplace = new System.Windows.Forms.TextBox();
			this.ctlChkMatchCase = new System.Windows.Forms.CheckBox();
			this.ctlChkMatchWord = new System.Windows.Forms.CheckBox();
			this.ctlChkSearchAll = new System.Windows.Forms.CheckBox();
			this.ctlChkConfirm = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// OKBtn
			// 
			this.OKBtn.Location = new System.Drawing.Point(162, 183);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.TabIndex = 8;
			this.OKBtn.Text = "&Find";
			this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
			// 
			// CancelBtn
			// 
			this.CancelBtn.Location = new System.Drawing.Point(256, 183);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.TabIndex = 9;
			// 
			// ctlLblFind
			// 
			this.ctlLblFind.Location = new System.Drawing.Point(8, 11);
			this.ctlLblFind.Name = "ctlLblFind";
			this.ctlLblFind.Size = new System.Drawing.Size(96, 16);
			this.ctlLblFind.TabIndex = 0;
			this.ctlLblFind.Text = "Fi&nd what:";
			// 
			// ctlTxtFind
			// 
			this.ctlTxtFind.Location = new System.Drawing.Point(108, 8);
			this.ctlTxtFind.Name = "ctlTxtFind";
			this.ctlTxtFind.Size = new System.Drawing.Size(236, 21);
			this.ctlTxtFind.TabIndex = 1;
			this.ctlTxtFind.TextChanged += new System.EventHandler(this.ctl_Changed);
			// 
			// ctlChkReplace
			// 
			this.ctlChkReplace.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlChkReplace.Location = new System.Drawing.Point(8, 38);
			this.ctlChkReplace.Name = "ctlChkReplace";
			this.ctlChkReplace.Size = new System.Drawing.Size(96, 20);
			this.ctlChkReplace.TabIndex = 2;
			this.ctlChkReplace.Text = "&Replace with:";
			this.ctlChkReplace.CheckedChanged += new System.EventHandler(this.ctl_Changed);
			// 
			// ctlTxtReplace
			// 
			this.ctlTxtReplace.Location = new System.Drawing.Point(108, 37);
			this.ctlTxtReplace.Name = "ctlTxtReplace";
			this.ctlTxtReplace.Size = new System.Drawing.Size(236, 21);
			this.ctlTxtReplace.TabIndex = 3;
			// 
			// ctlChkMatchCase
			// 
			this.ctlChkMatchCase.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlChkMatchCase.Location = new System.Drawing.Point(8, 72);
			this.ctlChkMatchCase.Name = "ctlChkMatchCase";
			this.ctlChkMatchCase.Size = new System.Drawing.Size(336, 20);
			this.ctlChkMatchCase.TabIndex = 4;
			this.ctlChkMatchCase.Text = "Match &case";
			// 
			// ctlChkMatchWord
			// 
			this.ctlChkMatchWord.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlChkMatchWord.Location = new System.Drawing.Point(8, 96);
			this.ctlChkMatchWord.Name = "ctlChkMatchWord";
			this.ctlChkMatchWord.Size = new System.Drawing.Size(336, 20);
			this.ctlChkMatchWord.TabIndex = 5;
			this.ctlChkMatchWord.Text = "Match &whole word";
			// 
			// ctlChkSearchAll
			// 
			this.ctlChkSearchAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlChkSearchAll.Location = new System.Drawing.Point(8, 120);
			this.ctlChkSearchAll.Name = "ctlChkSearchAll";
			this.ctlChkSearchAll.Size = new System.Drawing.Size(336, 20);
			this.ctlChkSearchAll.TabIndex = 6;
			this.ctlChkSearchAll.Text = "Search the following &tables too";
			// 
			// ctlChkConfirm
			// 
			this.ctlChkConfirm.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlChkConfirm.Location = new System.Drawing.Point(8, 144);
			this.ctlChkConfirm.Name = "ctlChkConfirm";
			this.ctlChkConfirm.Size = new System.Drawing.Size(336, 20);
			this.ctlChkConfirm.TabIndex = 7;
			this.ctlChkConfirm.Text = "C&onfirm each replacement";
			// 
			// FindReplace
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(354, 213);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlChkConfirm,
																		  this.ctlChkSearchAll,
																		  this.ctlChkMatchWord,
																		  this.ctlChkMatchCase,
																		  this.ctlTxtReplace,
																		  this.ctlChkReplace,
																		  this.ctlTxtFind,
																		  this.ctlLblFind});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "FindReplace";
			this.Text = "Find and Replace";
			this.Controls.SetChildIndex(this.OKBtn, 0);
			this.Controls.SetChildIndex(this.CancelBtn, 0);
			this.ResumeLayout(false);

		}
		#endregion

		private void ctl_Changed(object sender, System.EventArgs e)
		{
			UpdateControls();
		}

		/// <summary>
		/// Nothing to search for disables OK; the replace text and confirmation only count when
		/// Replace is ticked.
		/// </summary>
		private void UpdateControls()
		{
			// Example: "abc" in the find box with Replace ticked enables OK, the replace box and
			// the confirm box, and relabels OK "&Replace".
			OKBtn.Enabled = ctlTxtFind.Text.Length > 0;
			ctlTxtReplace.Enabled = ctlChkReplace.Checked;
			ctlChkConfirm.Enabled = ctlChkReplace.Checked;
			OKBtn.Text = ctlChkReplace.Checked ? "&Replace" : "&Find";
		}

		private void OKBtn_Click(object sender, System.EventArgs e)
		{
			FindText = ctlTxtFind.Text;
			ReplaceText = ctlTxtReplace.Text;
			replace = ctlChkReplace.Checked;
			MatchCase = ctlChkMatchCase.Checked;
			MatchWord = ctlChkMatchWord.Checked;
			SearchAll = ctlChkSearchAll.Checked;
			// Confirm is stored even while its box is disabled, so unticking Replace keeps the
			// last confirmation choice for next time.
			Confirm = ctlChkConfirm.Checked;
		}
	}
}
