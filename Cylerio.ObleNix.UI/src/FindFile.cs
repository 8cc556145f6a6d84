using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// The Find File tool window of the Files page (CCFiles): the page handles ctlBtnFind and
	/// reads the text and scope from the statics, so a search can be repeated. Closing the window
	/// only hides it, as the page keeps one instance.
	/// </summary>
	public class FindFile : System.Windows.Forms.Form
	{
		/// <summary>
		/// Part of a file name to look for, compared without regard to case.
		/// </summary>
		public static string FindText = "";

		/// <summary>
		/// True searches every folder from the selected one on, false only the selected folder.
		/// </summary>
		public static bool SearchAll = false;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label ctlLblFind;
		private System.Windows.Forms.TextBox ctlTxtFind;
		private System.Windows.Forms.CheckBox ctlChkSearchAll;
		public System.Windows.Forms.Button ctlBtnFind;
		private System.Windows.Forms.Button ctlBtnClose;

		public FindFile()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			ctlTxtFind.Text = FindText;
			ctlChkSearchAll.Checked = SearchAll;
			ctlBtnFind.Enabled = ctlTxtFind.Text.Length > 0;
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
			this.ctlChkSearchAll = new System.Windows.Forms.CheckBox();
			this.ctlBtnFind = new System.Windows.Forms.Button();
			this.ctlBtnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlLblFind
			// 
			this.ctlLblFind.Location = new System.Drawing.Point(8, 11);
			this.ctlLblFind.Name = "ctlLblFind";
			this.ctlLblFind.Size = new System.Drawing.Size(64, 16);
			this.ctlLblFind.TabIndex = 0;
			this.ctlLblFind.Text = "File &name:";
			// 
			// ctlTxtFind
			// 
			this.ctlTxtFind.Location = new System.Drawing.Point(76, 8);
			this.ctlTxtFind.Name = "ctlTxtFind";
			this.ctlTxtFind.Size = new System.Drawing.Size(196, 21);
			this.ctlTxtFind.TabIndex = 1;
			this.ctlTxtFind.TextChanged += new System.EventHandler(this.ctlTxtFind_TextChanged);
			// 
			// ctlChkSearchAll
			// 
			this.ctlChkSearchAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlChkSearchAll.Location = new System.Drawing.Point(8, 38);
			this.ctlChkSearchAll.Name = "ctlChkSearchAll";
			this.ctlChkSearchAll.Size = new System.Drawing.Size(264, 20);
			this.ctlChkSearchAll.TabIndex = 2;
			this.ctlChkSearchAll.Text = "Search &all folders";
			this.ctlChkSearchAll.CheckedChanged += new System.EventHandler(this.ctlChkSearchAll_CheckedChanged);
			// 
			// ctlBtnFind
			// 
			this.ctlBtnFind.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlBtnFind.Location = new System.Drawing.Point(104, 66);
			this.ctlBtnFind.Name = "ctlBtnFind";
			this.ctlBtnFind.Size = new System.Drawing.Size(80, 24);
			this.ctlBtnFind.TabIndex = 3;
			this.ctlBtnFind.Text = "&Find Next";
			// 
			// ctlBtnClose
			// 
			this.ctlBtnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ctlBtnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlBtnClose.Location = new System.Drawing.Point(192, 66);
			this.ctlBtnClose.Name = "ctlBtnClose";
			this.ctlBtnClose.Size = new System.Drawing.Size(80, 24);
			this.ctlBtnClose.TabIndex = 4;
			this.ctlBtnClose.Text = "Close";
			this.ctlBtnClose.Click += new System.EventHandler(this.ctlBtnClose_Click);
			// 
			// FindFile
			// 
			this.AcceptButton = this.ctlBtnFind;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.ctlBtnClose;
			this.ClientSize = new System.Drawing.Size(280, 98);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlBtnClose,
																		  this.ctlBtnFind,
																		  this.ctlChkSearchAll,
																		  this.ctlTxtFind,
																		  this.ctlLblFind});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "FindFile";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Find File";
			this.TopMost = true;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FindFile_Closing);
			this.ResumeLayout(false);

		}
		#endregion

		private void ctlTxtFind_TextChanged(object sender, System.EventArgs e)
		{
			FindText = ctlTxtFind.Text;
			ctlBtnFind.Enabled = FindText.Length > 0;
		}

		private void ctlChkSearchAll_CheckedChanged(object sender, System.EventArgs e)
		{
			SearchAll = ctlChkSearchAll.Checked;
		}

		private void ctlBtnClose_Click(object sender, System.EventArgs e)
		{
			Hide();
		}

		/// <summary>
		/// The page keeps this one window for the whole session, so closing hides it.
		/// </summary>
		private void FindFile_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = true;
			Hide();
		}
	}
}
