/*
 * A dialog that collects a support request (name, e-mail, request type, problem text and steps)
 * and mails it. Load preselects the first request type. When the form closes with an OK result,
 * the closing handler checks the four text boxes and cancels the close if any is empty. Otherwise
 * it loads proxy settings from isolated storage, saves the trace, authorizes a mail object and
 * sends a plain-text, high-priority message whose body ends with the trace file's contents. Cancel
 * closes without checks, and Help opens a topic in the compiled help file beside the executable.
 */
namespace Cylerio.ObleNix.Main 
{
	using System;
	using System.Drawing;
	using System.Xml.Serialization;
	using System.IO.IsolatedStorage;
	using System.ComponentModel;
	using System.Windows.Forms;
	using NETXP.Win32;
	using Cylerio.ObleNix.Main.SendMail;
	using Cylerio.ObleNix.Plugins;
	using NETXP.Library;
	using System.IO;

	/// <summary>
	/// Dialog for submitting a support request.
	/// </summary>
	internal class Support : NETXP.Forms.Dialog
	{
		#region Control Definitions
		private System.Windows.Forms.Label ctlLabelName;
		private System.Windows.Forms.Label ctlLabelEmail;
		private System.Windows.Forms.TextBox ctlNameTxt;
		private System.Windows.Forms.TextBox ctlEmailTxt;
		private System.Windows.Forms.Label ctlLabelProblem;
		public System.Windows.Forms.TextBox ctlProblemTxt;
		private System.Windows.Forms.Label ctlLabelSteps;
		public System.Windows.Forms.TextBox ctlStepsTxt;
		private NETXP.Controls.XPButton HelpBtn;
		private System.Windows.Forms.Label ctlLblReqType;
		/// <summary>
		/// A drop-down-only list with four fixed entries; the selected entry's text becomes the
		/// Type line of the mail body.
		/// </summary>
		private System.Windows.Forms.ComboBox ctlCBReqType;
		#endregion

		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Only the controls are built here; the request type is selected later, in Support_Load.
		/// </summary>
		public Support()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not when called with
			// false from finalization.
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
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent() 
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Support));
			this.ctlLabelName = new System.Windows.Forms.Label();
			this.ctlLabelEmail = new System.Windows.Forms.Label();
			this.ctlNameTxt = new System.Windows.Forms.TextBox();
			this.ctlEmailTxt = new System.Windows.Forms.TextBox();
			this.ctlLabelProblem = new System.Windows.Forms.Label();
			this.ctlProblemTxt = new System.Windows.Forms.TextBox();
			this.ctlLabelSteps = new System.Windows.Forms.Label();
			this.ctlStepsTxt = new System.Windows.Forms.TextBox();
			this.HelpBtn = new NETXP.Controls.XPButton();
			this.ctlLblReqType = new System.Windows.Forms.Label();
			this.ctlCBReqType = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// OKBtn
			// 
			this.OKBtn.Image = ((System.Drawing.Image)(resources.GetObject("OKBtn.Image")));
			this.OKBtn.ImageIndex = -1;
			this.OKBtn.Location = new System.Drawing.Point(144, 370);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.TabIndex = 8;
			this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
			// 
			// CancelBtn
			// 
			this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
			this.CancelBtn.Location = new System.Drawing.Point(240, 370);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.TabIndex = 9;
			this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
			// 
			// ctlLabelName
			// 
			this.ctlLabelName.Location = new System.Drawing.Point(8, 8);
			this.ctlLabelName.Name = "ctlLabelName";
			this.ctlLabelName.Size = new System.Drawing.Size(112, 23);
			this.ctlLabelName.TabIndex = 0;
			this.ctlLabelName.Text = "Your &Name:";
			// 
			// ctlLabelEmail
			// 
			this.ctlLabelEmail.Location = new System.Drawing.Point(8, 32);
			this.ctlLabelEmail.Name = "ctlLabelEmail";
			this.ctlLabelEmail.Size = new System.Drawing.Size(112, 23);
			this.ctlLabelEmail.TabIndex = 2;
			this.ctlLabelEmail.Text = "&Email Address:";
			// 
			// ctlNameTxt
			// 
			this.ctlNameTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlNameTxt.Location = new System.Drawing.Point(120, 8);
			this.ctlNameTxt.Name = "ctlNameTxt";
			this.ctlNameTxt.Size = new System.Drawing.Size(304, 21);
			this.ctlNameTxt.TabIndex = 1;
			this.ctlNameTxt.Text = "";
			// 
			// ctlEmailTxt
			// 
			this.ctlEmailTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlEmailTxt.Location = new System.Drawing.Point(120, 32);
			this.ctlEmailTxt.Name = "ctlEmailTxt";
			this.ctlEmailTxt.Size = new System.Drawing.Size(304, 21);
			this.ctlEmailTxt.TabIndex = 3;
			this.ctlEmailTxt.Text = "";
			// 
			// ctlLabelProblem
			// 
			this.ctlLabelProblem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlLabelProblem.Location = new System.Drawing.Point(8, 88);
			this.ctlLabelProblem.Name = "ctlLabelProblem";
			this.ctlLabelProblem.Size = new System.Drawing.Size(416, 24);
			this.ctlLabelProblem.TabIndex = 4;
			this.ctlLabelProblem.Text = "Please describe the &problem you are experiencing:";
			// 
			// ctlProblemTxt
			// 
			this.ctlProblemTxt.AcceptsReturn = true;
			this.ctlProblemTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlProblemTxt.Location = new System.Drawing.Point(8, 112);
			this.ctlProblemTxt.Multiline = true;
			this.ctlProblemTxt.Name = "ctlProblemTxt";
			this.ctlProblemTxt.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.ctlProblemTxt.Size = new System.Drawing.Size(416, 96);
			this.ctlProblemTxt.TabIndex = 5;
			this.ctlProblemTxt.Text = "";
			// 
			// ctlLabelSteps
			// 
			this.ctlLabelSteps.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlLabelSteps.Location = new System.Drawing.Point(8, 216);
			this.ctlLabelSteps.Name = "ctlLabelSteps";
			this.ctlLabelSteps.Size = new System.Drawing.Size(416, 24);
			this.ctlLabelSteps.TabIndex = 6;
			this.ctlLabelSteps.Text = "&Steps taken until problem occurred:";
			// 
			// ctlStepsTxt
			// 
			this.ctlStepsTxt.AcceptsReturn = true;
			this.ctlStepsTxt.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlStepsTxt.Location = new System.Drawing.Point(8, 240);
			this.ctlStepsTxt.Multiline = true;
			this.ctlStepsTxt.Name = "ctlStepsTxt";
			this.ctlStepsTxt.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.ctlStepsTxt.Size = new System.Drawing.Size(416, 120);
			this.ctlStepsTxt.TabIndex = 7;
			this.ctlStepsTxt.Text = "";
			// 
			// HelpBtn
			// 
			this.HelpBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.HelpBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.HelpBtn.Image = ((System.Drawing.Image)(resources.GetObject("HelpBtn.Image")));
			this.HelpBtn.Location = new System.Drawing.Point(336, 370);
			this.HelpBtn.Name = "HelpBtn";
			this.HelpBtn.Size = new System.Drawing.Size(88, 23);
			this.HelpBtn.TabIndex = 11;
			this.HelpBtn.Text = "&Help";
			this.HelpBtn.Click += new System.EventHandler(this.HelpBtn_Click);
			// 
			// ctlLblReqType
			// 
			this.ctlLblReqType.Location = new System.Drawing.Point(8, 56);
			this.ctlLblReqType.Name = "ctlLblReqType";
			this.ctlLblReqType.Size = new System.Drawing.Size(112, 23);
			this.ctlLblReqType.TabIndex = 12;
			this.ctlLblReqType.Text = "&Request Type:";
			// 
			// ctlCBReqType
			// 
			this.ctlCBReqType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlCBReqType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlCBReqType.Items.AddRange(new object[] {
															  "Experiencing a problem",
															  "Requesting more information",
															  "Reporting a bug",
															  "Suggesting improvements"});
			this.ctlCBReqType.Location = new System.Drawing.Point(120, 56);
			this.ctlCBReqType.Name = "ctlCBReqType";
			this.ctlCBReqType.Size = new System.Drawing.Size(304, 21);
			this.ctlCBReqType.TabIndex = 13;
			// 
			// Support
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(436, 400);
			this.Controls.Add(this.ctlCBReqType);
			this.Controls.Add(this.ctlLblReqType);
			this.Controls.Add(this.HelpBtn);
			this.Controls.Add(this.ctlStepsTxt);
			this.Controls.Add(this.ctlLabelSteps);
			this.Controls.Add(this.ctlProblemTxt);
			this.Controls.Add(this.ctlLabelProblem);
			this.Controls.Add(this.ctlEmailTxt);
			this.Controls.Add(this.ctlNameTxt);
			this.Controls.Add(this.ctlLabelEmail);
			this.Controls.Add(this.ctlLabelName);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "Support";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Support";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Support_Closing);
			this.Load += new System.EventHandler(this.Support_Load);
			this.Controls.SetChildIndex(this.ctlLabelName, 0);
			this.Controls.SetChildIndex(this.ctlLabelEmail, 0);
			this.Controls.SetChildIndex(this.ctlNameTxt, 0);
			this.Controls.SetChildIndex(this.ctlEmailTxt, 0);
			this.Controls.SetChildIndex(this.ctlLabelProblem, 0);
			this.Controls.SetChildIndex(this.ctlProblemTxt, 0);
			this.Controls.SetChildIndex(this.OKBtn, 0);
			this.Controls.SetChildIndex(this.CancelBtn, 0);
			this.Controls.SetChildIndex(this.ctlLabelSteps, 0);
			this.Controls.SetChildIndex(this.ctlStepsTxt, 0);
			this.Controls.SetChildIndex(this.HelpBtn, 0);
			this.Controls.SetChildIndex(this.ctlLblReqType, 0);
			this.Controls.SetChildIndex(this.ctlCBReqType, 0);
			this.ResumeLayout(false);

		}
		#endregion

		private void OKBtn_Click(object sender, System.EventArgs e)
		{
			// The OK button's DialogResult closes the dialog, which runs Support_Closing, where the
			// fields are checked and the mail is sent. Setting it here again would run the check twice.
		}

		#region Methods

		/// <summary>
		/// The settings are passed by ref so that the caller's default object survives any failure.
		/// Errors go silently to the owner, which must be a MainForm.
		/// </summary>
		private void LoadSettings(ref Library.Settings settings) 
		{
			try 
			{
				// FileMode.Open throws when Settings.xml does not exist yet, which lands in the
				// catch and leaves the caller's settings untouched.
				IsolatedStorageFileStream stream = new IsolatedStorageFileStream("Settings.xml", System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
				XmlSerializer formatter = new XmlSerializer(typeof(Library.Settings));
				// The ref parameter is replaced only after deserialization succeeds, so a
				// malformed file never leaves the caller with a half-built object.
				settings = (Library.Settings)formatter.Deserialize(stream);
				stream.Close();
			} 
			catch (Exception err) 
			{
				((MainForm)this.Owner).HandleException(err, ErrorLevel.SilentError);
			}
		}

		#endregion

		private void Support_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
				// Closing runs for every close, including the Cancel button and the window's close
				// box, so the DialogResult test keeps those paths free of checks and mail.
				if(this.DialogResult==DialogResult.OK)
				{
					// Checking here rather than in the click handler lets e.Cancel keep the dialog
					// open with the user's input intact. Only an OK close is checked.
					if ((ctlNameTxt.Text==null) || (ctlNameTxt.Text.Length==0) || (ctlEmailTxt.Text==null) || (ctlEmailTxt.Text.Length==0) ||
						(ctlProblemTxt.Text==null) || (ctlProblemTxt.Text.Length==0) || (ctlStepsTxt.Text==null) || ctlStepsTxt.Text.Length==0)
					{
					
						// Only the length is tested, so a field holding a single space counts as
						// filled.
						Msg.Notify(this,Application.ProductName,"Please fill in all the fields.");
						e.Cancel = true;
					}
					else
					{
						// The current directory is captured so it can be put back once the trace
						// and mail calls have finished.
						string originalpath = Environment.CurrentDirectory;

						Library.Settings settings = new Library.Settings();
						// If the settings file is missing or unreadable, the default Settings
						// built above stay in use and the send still goes ahead.
						this.LoadSettings(ref settings);

						// The trace is saved before its file is opened below, so the text sent
						// includes everything traced up to this point.
						Cylerio.Support.Trace.Save();
						// Proxy configuration comes from the loaded or default settings and is
						// applied before the mail object makes any network call.
						Library.WebUtility.InitializeProxySettings(settings);
						
						SendMail.SendMail mail = new SendMail.SendMail();
						StreamReader sr=null;
						try
						{
							// If authorization, opening the trace file or sending throws, the
							// finally block still runs and the exception leaves this handler, so
							// the success notice below is skipped.
							Cylerio.Support.Web.Authorize(mail);

							sr=new StreamReader(Cylerio.Support.Trace.GetPath());
						
				
						// The body is name, e-mail, type, problem and steps, followed by the whole
						// trace file. SelectedItem is never null here because the list is
						// drop-down-only and Support_Load selects the first entry.
						mail.Send(ctlEmailTxt.Text, "contact@vendor.example", "Your Support Request","Name: "+ctlNameTxt.Text+Environment.NewLine+
							"Email: "+ctlEmailTxt.Text+Environment.NewLine+
							"Type: "+ctlCBReqType.SelectedItem.ToString()+Environment.NewLine+Environment.NewLine+
							"Problem:"+Environment.NewLine+
							ctlProblemTxt.Text+Environment.NewLine+Environment.NewLine+
							"Steps:"+Environment.NewLine+
							ctlStepsTxt.Text+Environment.NewLine+Environment.NewLine+sr.ReadToEnd(),
							null,null,null,MailFormat.Text,MailPriority.High,null,null);
						
						}
						finally
						{
							// sr is still null when Authorize or the StreamReader constructor
							// threw, hence the check.
							if (sr!=null) sr.Close();
							mail.Dispose();

							// The working directory is put back even when sending failed.
							Environment.CurrentDirectory = originalpath;
						}
				
						Msg.Notify(this,Application.ProductName,"Your support request was submitted successfully. You should receive a response by e-mail within 3 business days.");
					}
				}
		}

		private void CancelBtn_Click(object sender, System.EventArgs e)
		{
			// With Cancel as the result, Support_Closing skips validation and sending.
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void HelpBtn_Click(object sender, System.EventArgs e)
		{
			// The text after "::" names a topic inside the .chm, which is looked for in the
			// application's startup folder.
			Library.Utility.HtmlHelp(this.Handle,Application.StartupPath + @"\Help.chm::/Files/General/support.htm",Library.Utility.HH_DISPLAY_TOPIC,0);
		}

		private void Support_Load(object sender, System.EventArgs e)
		{
			// Preselecting the first request type keeps SelectedItem set when the mail body is
			// built.
			ctlCBReqType.SelectedIndex = 0;
		}	
	}
}
