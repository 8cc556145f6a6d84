/*
 * A modal dialog that edits one LocalizableString. The caller constructs it, may set IsFormatted,
 * and assigns Data; PopulateData then copies the string into the controls and fills the ID combo
 * from the project's ASString table. The user edits the text, can insert bracketed placeholders at
 * the caret, and can switch localization on to pick or type a string ID. Choosing an ID that
 * already has a string loads that string into the text box. On OK, DoValidate rebuilds Data from
 * the controls and, for a localized string, stores the text in the string table under the default
 * LCID.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Cylerio.ObleNix.Library;
using NETXP.Controls.TaskPane;
using NETXP.Forms;

namespace Cylerio.ObleNix.Converters
{
	/// <summary>
	/// Derives from Dialog, which provides the OKBtn and CancelBtn that InitializeComponent places
	/// and wires here.
	/// </summary>
	public class LocalizedStringEditor : Dialog
	{
		private System.Windows.Forms.Label ctlLabel;
		private System.Windows.Forms.TextBox ctlTextBox;
		private NETXP.Controls.TaskPane.XPTaskPaneGroup ctlInsertItems;
		private NETXP.Controls.TaskPane.XPLink ctlInsertProperty;
		private NETXP.Controls.TaskPane.XPLink ctlInsertEnvVar;
		private NETXP.Controls.TaskPane.XPLink ctlInsertSpChar;
		private NETXP.Controls.TaskPane.XPLink ctlInsertNullChar;
		private NETXP.Controls.TaskPane.XPLink ctlInsertFilePath;
		private NETXP.Controls.TaskPane.XPLink ctlInsertShortPath;
		private NETXP.Controls.TaskPane.XPLink ctlInsertCmpInstDir;
		private NETXP.Controls.TaskPane.XPLink ctlInsertResourceName;
		private NETXP.Controls.TaskPane.XPLink ctlInsertTextStyle;
		/// <summary>
		/// Holds the string being edited; the Data setter and DoValidate replace it instead of
		/// editing it.
		/// </summary>
		private LocalizableString data = null;
		private System.Windows.Forms.CheckBox ctlChkLocalize;
		private System.Windows.Forms.GroupBox ctlGroupBox;
		private System.Windows.Forms.Label ctlStringIDLabel;
		private System.Windows.Forms.ComboBox ctlStringIDCombo;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private NETXP.Controls.XPButton HelpBtn;
		/// <summary>
		/// Read only by the Load handler, so a change after the dialog has loaded has no effect on
		/// the insert links.
		/// </summary>
		public bool IsFormatted = false;

		/// <summary>
		/// The setter fills the controls at once, so it must run after the constructor has built
		/// them; null is accepted and becomes an empty, unlocalized string.
		/// </summary>
		public LocalizableString Data
		{
			get
			{
				return data;
			}
			set
			{
				data = value;
				PopulateData();
			}
		}

		/// <summary>
		/// Builds every control, so Data can be assigned once this returns.
		/// </summary>
		public LocalizedStringEditor()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LocalizedStringEditor));
			this.ctlLabel = new System.Windows.Forms.Label();
			this.ctlTextBox = new System.Windows.Forms.TextBox();
			this.ctlInsertItems = new NETXP.Controls.TaskPane.XPTaskPaneGroup();
			this.ctlInsertTextStyle = new NETXP.Controls.TaskPane.XPLink();
			this.ctlInsertResourceName = new NETXP.Controls.TaskPane.XPLink();
			this.ctlInsertCmpInstDir = new NETXP.Controls.TaskPane.XPLink();
			this.ctlInsertShortPath = new NETXP.Controls.TaskPane.XPLink();
			this.ctlInsertFilePath = new NETXP.Controls.TaskPane.XPLink();
			this.ctlInsertNullChar = new NETXP.Controls.TaskPane.XPLink();
			this.ctlInsertSpChar = new NETXP.Controls.TaskPane.XPLink();
			this.ctlInsertEnvVar = new NETXP.Controls.TaskPane.XPLink();
			this.ctlInsertProperty = new NETXP.Controls.TaskPane.XPLink();
			this.ctlChkLocalize = new System.Windows.Forms.CheckBox();
			this.ctlGroupBox = new System.Windows.Forms.GroupBox();
			this.ctlStringIDCombo = new System.Windows.Forms.ComboBox();
			this.ctlStringIDLabel = new System.Windows.Forms.Label();
			this.HelpBtn = new NETXP.Controls.XPButton();
			this.ctlInsertItems.SuspendLayout();
			this.ctlGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// OKBtn
			// 
			this.OKBtn.Image = ((System.Drawing.Image)(resources.GetObject("OKBtn.Image")));
			this.OKBtn.ImageIndex = -1;
			this.OKBtn.Location = new System.Drawing.Point(168, 330);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.TabIndex = 5;
			this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
			// 
			// CancelBtn
			// 
			this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
			this.CancelBtn.Location = new System.Drawing.Point(264, 330);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.TabIndex = 6;
			// 
			// ctlLabel
			// 
			this.ctlLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLabel.Location = new System.Drawing.Point(8, 104);
			this.ctlLabel.Name = "ctlLabel";
			this.ctlLabel.Size = new System.Drawing.Size(280, 24);
			this.ctlLabel.TabIndex = 2;
			this.ctlLabel.Text = "Enter the text in the box below:";
			// 
			// ctlTextBox
			// 
			this.ctlTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlTextBox.Location = new System.Drawing.Point(8, 128);
			this.ctlTextBox.Multiline = true;
			this.ctlTextBox.Name = "ctlTextBox";
			this.ctlTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.ctlTextBox.Size = new System.Drawing.Size(280, 192);
			this.ctlTextBox.TabIndex = 3;
			this.ctlTextBox.Text = "";
			// 
			// ctlInsertItems
			// 
			this.ctlInsertItems.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.ctlInsertItems.Controls.Add(this.ctlInsertTextStyle);
			this.ctlInsertItems.Controls.Add(this.ctlInsertResourceName);
			this.ctlInsertItems.Controls.Add(this.ctlInsertCmpInstDir);
			this.ctlInsertItems.Controls.Add(this.ctlInsertShortPath);
			this.ctlInsertItems.Controls.Add(this.ctlInsertFilePath);
			this.ctlInsertItems.Controls.Add(this.ctlInsertNullChar);
			this.ctlInsertItems.Controls.Add(this.ctlInsertSpChar);
			this.ctlInsertItems.Controls.Add(this.ctlInsertEnvVar);
			this.ctlInsertItems.Controls.Add(this.ctlInsertProperty);
			this.ctlInsertItems.Image = ((System.Drawing.Image)(resources.GetObject("ctlInsertItems.Image")));
			this.ctlInsertItems.Location = new System.Drawing.Point(296, 104);
			this.ctlInsertItems.Name = "ctlInsertItems";
			this.ctlInsertItems.Size = new System.Drawing.Size(152, 216);
			this.ctlInsertItems.SpecialTasks = true;
			this.ctlInsertItems.TabIndex = 4;
			this.ctlInsertItems.Text = "Insert Items";
			// 
			// ctlInsertTextStyle
			// 
			this.ctlInsertTextStyle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlInsertTextStyle.BackColor = System.Drawing.Color.Transparent;
			this.ctlInsertTextStyle.Cursor = System.Windows.Forms.Cursors.Hand;
			this.ctlInsertTextStyle.HotForeColor = System.Drawing.SystemColors.HotTrack;
			this.ctlInsertTextStyle.Image = ((System.Drawing.Image)(resources.GetObject("ctlInsertTextStyle.Image")));
			this.ctlInsertTextStyle.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlInsertTextStyle.Location = new System.Drawing.Point(0, 192);
			this.ctlInsertTextStyle.Name = "ctlInsertTextStyle";
			this.ctlInsertTextStyle.Size = new System.Drawing.Size(144, 16);
			this.ctlInsertTextStyle.TabIndex = 8;
			this.ctlInsertTextStyle.Text = "UI Text Style";
			this.ctlInsertTextStyle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlInsertTextStyle.Click += new System.EventHandler(this.ctlInsertTextStyle_Click);
			// 
			// ctlInsertResourceName
			// 
			this.ctlInsertResourceName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlInsertResourceName.BackColor = System.Drawing.Color.Transparent;
			this.ctlInsertResourceName.Cursor = System.Windows.Forms.Cursors.Hand;
			this.ctlInsertResourceName.HotForeColor = System.Drawing.SystemColors.HotTrack;
			this.ctlInsertResourceName.Image = ((System.Drawing.Image)(resources.GetObject("ctlInsertResourceName.Image")));
			this.ctlInsertResourceName.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlInsertResourceName.Location = new System.Drawing.Point(0, 172);
			this.ctlInsertResourceName.Name = "ctlInsertResourceName";
			this.ctlInsertResourceName.Size = new System.Drawing.Size(144, 16);
			this.ctlInsertResourceName.TabIndex = 7;
			this.ctlInsertResourceName.Text = "Image Resource";
			this.ctlInsertResourceName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlInsertResourceName.Click += new System.EventHandler(this.ctlInsertResourceName_Click);
			// 
			// ctlInsertCmpInstDir
			// 
			this.ctlInsertCmpInstDir.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlInsertCmpInstDir.BackColor = System.Drawing.Color.Transparent;
			this.ctlInsertCmpInstDir.Cursor = System.Windows.Forms.Cursors.Hand;
			this.ctlInsertCmpInstDir.HotForeColor = System.Drawing.SystemColors.HotTrack;
			this.ctlInsertCmpInstDir.Image = ((System.Drawing.Image)(resources.GetObject("ctlInsertCmpInstDir.Image")));
			this.ctlInsertCmpInstDir.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlInsertCmpInstDir.Location = new System.Drawing.Point(0, 152);
			this.ctlInsertCmpInstDir.Name = "ctlInsertCmpInstDir";
			this.ctlInsertCmpInstDir.Size = new System.Drawing.Size(144, 16);
			this.ctlInsertCmpInstDir.TabIndex = 6;
			this.ctlInsertCmpInstDir.Text = "Component Directory";
			this.ctlInsertCmpInstDir.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlInsertCmpInstDir.Click += new System.EventHandler(this.ctlInsertCmpInstDir_Click);
			// 
			// ctlInsertShortPath
			// 
			this.ctlInsertShortPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlInsertShortPath.BackColor = System.Drawing.Color.Transparent;
			this.ctlInsertShortPath.Cursor = System.Windows.Forms.Cursors.Hand;
			this.ctlInsertShortPath.HotForeColor = System.Drawing.SystemColors.HotTrack;
			this.ctlInsertShortPath.Image = ((System.Drawing.Image)(resources.GetObject("ctlInsertShortPath.Image")));
			this.ctlInsertShortPath.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlInsertShortPath.Location = new System.Drawing.Point(0, 132);
			this.ctlInsertShortPath.Name = "ctlInsertShortPath";
			this.ctlInsertShortPath.Size = new System.Drawing.Size(144, 16);
			this.ctlInsertShortPath.TabIndex = 5;
			this.ctlInsertShortPath.Text = "Short File Path";
			this.ctlInsertShortPath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlInsertShortPath.Click += new System.EventHandler(this.ctlInsertShortPath_Click);
			// 
			// ctlInsertFilePath
			// 
			this.ctlInsertFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlInsertFilePath.BackColor = System.Drawing.Color.Transparent;
			this.ctlInsertFilePath.Cursor = System.Windows.Forms.Cursors.Hand;
			this.ctlInsertFilePath.HotForeColor = System.Drawing.SystemColors.HotTrack;
			this.ctlInsertFilePath.Image = ((System.Drawing.Image)(resources.GetObject("ctlInsertFilePath.Image")));
			this.ctlInsertFilePath.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlInsertFilePath.Location = new System.Drawing.Point(0, 112);
			this.ctlInsertFilePath.Name = "ctlInsertFilePath";
			this.ctlInsertFilePath.Size = new System.Drawing.Size(144, 16);
			this.ctlInsertFilePath.TabIndex = 4;
			this.ctlInsertFilePath.Text = "File Path";
			this.ctlInsertFilePath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlInsertFilePath.Click += new System.EventHandler(this.ctlInsertFilePath_Click);
			// 
			// ctlInsertNullChar
			// 
			this.ctlInsertNullChar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlInsertNullChar.BackColor = System.Drawing.Color.Transparent;
			this.ctlInsertNullChar.Cursor = System.Windows.Forms.Cursors.Hand;
			this.ctlInsertNullChar.HotForeColor = System.Drawing.SystemColors.HotTrack;
			this.ctlInsertNullChar.Image = ((System.Drawing.Image)(resources.GetObject("ctlInsertNullChar.Image")));
			this.ctlInsertNullChar.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlInsertNullChar.Location = new System.Drawing.Point(0, 92);
			this.ctlInsertNullChar.Name = "ctlInsertNullChar";
			this.ctlInsertNullChar.Size = new System.Drawing.Size(144, 16);
			this.ctlInsertNullChar.TabIndex = 3;
			this.ctlInsertNullChar.Text = "Null Character";
			this.ctlInsertNullChar.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlInsertNullChar.Click += new System.EventHandler(this.ctlInsertNullChar_Click);
			// 
			// ctlInsertSpChar
			// 
			this.ctlInsertSpChar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlInsertSpChar.BackColor = System.Drawing.Color.Transparent;
			this.ctlInsertSpChar.Cursor = System.Windows.Forms.Cursors.Hand;
			this.ctlInsertSpChar.HotForeColor = System.Drawing.SystemColors.HotTrack;
			this.ctlInsertSpChar.Image = ((System.Drawing.Image)(resources.GetObject("ctlInsertSpChar.Image")));
			this.ctlInsertSpChar.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlInsertSpChar.Location = new System.Drawing.Point(0, 72);
			this.ctlInsertSpChar.Name = "ctlInsertSpChar";
			this.ctlInsertSpChar.Size = new System.Drawing.Size(144, 16);
			this.ctlInsertSpChar.TabIndex = 2;
			this.ctlInsertSpChar.Text = "Special Character";
			this.ctlInsertSpChar.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlInsertSpChar.Click += new System.EventHandler(this.ctlInsertSpChar_Click);
			// 
			// ctlInsertEnvVar
			// 
			this.ctlInsertEnvVar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlInsertEnvVar.BackColor = System.Drawing.Color.Transparent;
			this.ctlInsertEnvVar.Cursor = System.Windows.Forms.Cursors.Hand;
			this.ctlInsertEnvVar.HotForeColor = System.Drawing.SystemColors.HotTrack;
			this.ctlInsertEnvVar.Image = ((System.Drawing.Image)(resources.GetObject("ctlInsertEnvVar.Image")));
			this.ctlInsertEnvVar.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlInsertEnvVar.Location = new System.Drawing.Point(0, 52);
			this.ctlInsertEnvVar.Name = "ctlInsertEnvVar";
			this.ctlInsertEnvVar.Size = new System.Drawing.Size(144, 16);
			this.ctlInsertEnvVar.TabIndex = 1;
			this.ctlInsertEnvVar.Text = "Environment Variable";
			this.ctlInsertEnvVar.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlInsertEnvVar.Click += new System.EventHandler(this.ctlInsertEnvVar_Click);
			// 
			// ctlInsertProperty
			// 
			this.ctlInsertProperty.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlInsertProperty.BackColor = System.Drawing.Color.Transparent;
			this.ctlInsertProperty.Cursor = System.Windows.Forms.Cursors.Hand;
			this.ctlInsertProperty.HotForeColor = System.Drawing.SystemColors.HotTrack;
			this.ctlInsertProperty.Image = ((System.Drawing.Image)(resources.GetObject("ctlInsertProperty.Image")));
			this.ctlInsertProperty.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlInsertProperty.Location = new System.Drawing.Point(0, 32);
			this.ctlInsertProperty.Name = "ctlInsertProperty";
			this.ctlInsertProperty.Size = new System.Drawing.Size(144, 16);
			this.ctlInsertProperty.TabIndex = 0;
			this.ctlInsertProperty.Text = "Property";
			this.ctlInsertProperty.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlInsertProperty.Click += new System.EventHandler(this.ctlInsertProperty_Click);
			// 
			// ctlChkLocalize
			// 
			this.ctlChkLocalize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlChkLocalize.Checked = true;
			this.ctlChkLocalize.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ctlChkLocalize.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlChkLocalize.Location = new System.Drawing.Point(8, 8);
			this.ctlChkLocalize.Name = "ctlChkLocalize";
			this.ctlChkLocalize.Size = new System.Drawing.Size(440, 24);
			this.ctlChkLocalize.TabIndex = 0;
			this.ctlChkLocalize.Text = "Enable &localization for this string";
			this.ctlChkLocalize.CheckedChanged += new System.EventHandler(this.ctlChkLocalize_CheckedChanged);
			// 
			// ctlGroupBox
			// 
			this.ctlGroupBox.Controls.Add(this.ctlStringIDCombo);
			this.ctlGroupBox.Controls.Add(this.ctlStringIDLabel);
			this.ctlGroupBox.Enabled = false;
			this.ctlGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlGroupBox.Location = new System.Drawing.Point(8, 40);
			this.ctlGroupBox.Name = "ctlGroupBox";
			this.ctlGroupBox.Size = new System.Drawing.Size(440, 56);
			this.ctlGroupBox.TabIndex = 1;
			this.ctlGroupBox.TabStop = false;
			this.ctlGroupBox.Text = "Localized String Properties";
			// 
			// ctlStringIDCombo
			// 
			this.ctlStringIDCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlStringIDCombo.Location = new System.Drawing.Point(80, 26);
			this.ctlStringIDCombo.Name = "ctlStringIDCombo";
			this.ctlStringIDCombo.Size = new System.Drawing.Size(352, 21);
			this.ctlStringIDCombo.TabIndex = 1;
			this.ctlStringIDCombo.Text = "IDS_STRING1";
			this.ctlStringIDCombo.TextChanged += new System.EventHandler(this.ctlStringIDCombo_TextChanged);
			this.ctlStringIDCombo.SelectedIndexChanged += new System.EventHandler(this.ctlStringIDCombo_SelectedIndexChanged);
			// 
			// ctlStringIDLabel
			// 
			this.ctlStringIDLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlStringIDLabel.Location = new System.Drawing.Point(8, 24);
			this.ctlStringIDLabel.Name = "ctlStringIDLabel";
			this.ctlStringIDLabel.Size = new System.Drawing.Size(72, 23);
			this.ctlStringIDLabel.TabIndex = 0;
			this.ctlStringIDLabel.Text = "String ID:";
			// 
			// HelpBtn
			// 
			this.HelpBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.HelpBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.HelpBtn.Image = ((System.Drawing.Image)(resources.GetObject("HelpBtn.Image")));
			this.HelpBtn.Location = new System.Drawing.Point(360, 330);
			this.HelpBtn.Name = "HelpBtn";
			this.HelpBtn.Size = new System.Drawing.Size(88, 23);
			this.HelpBtn.TabIndex = 10;
			this.HelpBtn.Text = "&Help";
			this.HelpBtn.Click += new System.EventHandler(this.HelpBtn_Click);
			// 
			// LocalizedStringEditor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(458, 360);
			this.Controls.Add(this.HelpBtn);
			this.Controls.Add(this.ctlGroupBox);
			this.Controls.Add(this.ctlChkLocalize);
			this.Controls.Add(this.ctlInsertItems);
			this.Controls.Add(this.ctlTextBox);
			this.Controls.Add(this.ctlLabel);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "LocalizedStringEditor";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Localized String Editor";
			this.Load += new System.EventHandler(this.LocalizedStringEditor_Load);
			this.Controls.SetChildIndex(this.ctlLabel, 0);
			this.Controls.SetChildIndex(this.ctlTextBox, 0);
			this.Controls.SetChildIndex(this.ctlInsertItems, 0);
			this.Controls.SetChildIndex(this.ctlChkLocalize, 0);
			this.Controls.SetChildIndex(this.ctlGroupBox, 0);
			this.Controls.SetChildIndex(this.OKBtn, 0);
			this.Controls.SetChildIndex(this.CancelBtn, 0);
			this.Controls.SetChildIndex(this.HelpBtn, 0);
			this.ctlInsertItems.ResumeLayout(false);
			this.ctlGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		private bool DoValidate()
		{
			// Data is rebuilt from the controls rather than edited in place, so the object passed
			// to the Data setter is not changed.
			data = new LocalizableString("");
			// An unchecked box gives a null ID, and PopulateData reads that null next time to
			// leave localization off.
			data.ID = ctlChkLocalize.Checked?ctlStringIDCombo.Text:null;
			data.Text = ctlTextBox.Text;
			if (data.ID != null)
			{
				// Writes the text into the string table under the default LCID, so OK overwrites
				// any existing entry for that ID; a string with no ID is kept only in Data.
				Utility.SetString(data.ID, Utility.GetDefaultLCID(), data.Text);
			}

			return true;
		}
		
		/// <summary>
		/// Maps data onto the controls: a null ID unchecks localization and shows the text only,
		/// while a non-null ID checks it and shows both the ID and the text.
		/// </summary>
		private void PopulateData()
		{
			if (data == null)
			{
				data = new LocalizableString("");
			}
			if (data.ID == null)
			{
				ctlChkLocalize.Checked = false;
				// The handler is called directly because assigning Checked does not raise
				// CheckedChanged when the box already holds that value; without the call the group
				// box could stay in the wrong enabled state.
				this.ctlChkLocalize_CheckedChanged(ctlChkLocalize, EventArgs.Empty);
				ctlTextBox.Text = data.Text;
			}
			else
			{
				ctlChkLocalize.Checked = true;
				this.ctlChkLocalize_CheckedChanged(ctlChkLocalize, EventArgs.Empty);
				// Order matters: the checked-changed handler fills the combo with a fresh ID from
				// Utility.NewStringID, so the stored ID must be written after it, and the text
				// after that, because changing the combo text can overwrite the text box with the
				// table string.
				ctlStringIDCombo.Text = data.ID;
				ctlTextBox.Text = data.Text;
			}
			// The ASString table's ASString column supplies the IDs offered in the combo; items
			// are only ever added here, never removed.
			if (Utility.CurrentProject.Tables.Contains("ASString"))
			{
				foreach (System.Data.DataRow dr in Utility.CurrentProject.Tables["ASString"].Rows)
				{
					// Skips duplicate IDs, since the combo keeps its items across repeated calls.
					if (!(ctlStringIDCombo.Items.Contains(dr["ASString"].ToString())))
					{
						ctlStringIDCombo.Items.Add(dr["ASString"].ToString());
					}
				}
			}
			else
			{
				// With no string table there are no IDs to offer, so localization cannot be
				// switched on.
				ctlChkLocalize.Enabled = false;
			}
		}
		/// <summary>
		/// Cancel is set only when DoValidate reports failure, so a true result leaves the dialog
		/// result unchanged.
		/// </summary>
		private void OKBtn_Click(object sender, System.EventArgs e)
		{
			if (!this.DoValidate())
			{
				this.DialogResult = DialogResult.Cancel;
			}
		}

		#region Insert Buttons
		/// <summary>
		/// Each insert handler inserts at SelectionStart and ignores SelectionLength, so selected
		/// text stays and the placeholder goes in front of it. Assigning Text resets the selection,
		/// which is why the start is saved first. For example, "ab" with the caret at 1 becomes
		/// "a[Enter property name here]b", with the selection at 2 and length 24.
		/// </summary>
		private void ctlInsertProperty_Click(object sender, System.EventArgs e)
		{
			int insertindex = ctlTextBox.SelectionStart;
			ctlTextBox.Text = ctlTextBox.Text.Insert(ctlTextBox.SelectionStart, "[Enter property name here]");
			// Skips the opening bracket and selects the placeholder words so typing replaces them;
			// "[Enter property name here]" gives start + 1 and length 24.
			ctlTextBox.SelectionStart = insertindex + 1;
			ctlTextBox.SelectionLength = "Enter property name here".Length;
		}

		private void ctlInsertEnvVar_Click(object sender, System.EventArgs e)
		{
			int insertindex = ctlTextBox.SelectionStart;
			// Text "xy" with the caret at 2 becomes "xy[%EnvironmentVariable]", with the selection
			// at 4 and length 19.
			ctlTextBox.Text = ctlTextBox.Text.Insert(ctlTextBox.SelectionStart, "[%EnvironmentVariable]");
			// Skips the two-character prefix "[%" and selects the name; the other path and
			// character inserts use the same offset of 2 for their prefix.
			ctlTextBox.SelectionStart = insertindex + 2;
			ctlTextBox.SelectionLength = "EnvironmentVariable".Length;
		}

		private void ctlInsertSpChar_Click(object sender, System.EventArgs e)
		{
			int insertindex = ctlTextBox.SelectionStart;
			ctlTextBox.Text = ctlTextBox.Text.Insert(ctlTextBox.SelectionStart, "[\\SingleCharacter]");
			ctlTextBox.SelectionStart = insertindex + 2;
			ctlTextBox.SelectionLength = "SingleCharacter".Length;
		}

		/// <summary>
		/// Nothing is selected here; the caret goes back to just before the inserted "[~]".
		/// </summary>
		private void ctlInsertNullChar_Click(object sender, System.EventArgs e)
		{
			int insertindex = ctlTextBox.SelectionStart;
			ctlTextBox.Text = ctlTextBox.Text.Insert(ctlTextBox.SelectionStart, "[~]");
			ctlTextBox.SelectionStart = insertindex;
		}

		private void ctlInsertFilePath_Click(object sender, System.EventArgs e)
		{
			int insertindex = ctlTextBox.SelectionStart;
			// The "#" and "!" forms differ only in their prefix character, and both select the
			// 16-character key name.
			ctlTextBox.Text = ctlTextBox.Text.Insert(ctlTextBox.SelectionStart, "[#KeyIntoFileTable]");
			ctlTextBox.SelectionStart = insertindex + 2;
			ctlTextBox.SelectionLength = "KeyIntoFileTable".Length;
		}

		private void ctlInsertShortPath_Click(object sender, System.EventArgs e)
		{
			int insertindex = ctlTextBox.SelectionStart;
			ctlTextBox.Text = ctlTextBox.Text.Insert(ctlTextBox.SelectionStart, "[!KeyIntoFileTable]");
			ctlTextBox.SelectionStart = insertindex + 2;
			ctlTextBox.SelectionLength = "KeyIntoFileTable".Length;
		}

		private void ctlInsertCmpInstDir_Click(object sender, System.EventArgs e)
		{
			int insertindex = ctlTextBox.SelectionStart;
			// "[$ComponentName]" selects the 13 characters after the "[$" prefix.
			ctlTextBox.Text = ctlTextBox.Text.Insert(ctlTextBox.SelectionStart, "[$ComponentName]");
			ctlTextBox.SelectionStart = insertindex + 2;
			ctlTextBox.SelectionLength = "ComponentName".Length;
		}

		/// <summary>
		/// Offers the Name values from the Binary table, followed by those from the Icon table when
		/// it exists, in an AddImage dialog. The chosen name goes in bare, without brackets, and
		/// the caret is left at its start.
		/// </summary>
		private void ctlInsertResourceName_Click(object sender, System.EventArgs e)
		{
			AddImage ai = new AddImage();
			// The Binary table is read without a Contains check, unlike Icon, so it is expected to
			// exist in the project.
			foreach (System.Data.DataRow dr in Utility.CurrentProject.Tables["Binary"].Rows)
			{
				ai.ctlListBox.Items.Add(dr["Name"].ToString());
			}
			if (Utility.CurrentProject.Tables.Contains("Icon"))
			{
				foreach (System.Data.DataRow dr in Utility.CurrentProject.Tables["Icon"].Rows)
				{
					ai.ctlListBox.Items.Add(dr["Name"].ToString());
				}
			}
			try
			{
				// Throws when the list is empty; the catch then ends the action without showing
				// the dialog or inserting anything.
				ai.ctlListBox.SelectedIndex = 0;
				if (ai.ShowDialog(this) == DialogResult.OK)
				{
					int insertindex = ctlTextBox.SelectionStart;
					ctlTextBox.Text = ctlTextBox.Text.Insert(ctlTextBox.SelectionStart, ai.ctlListBox.SelectedItem.ToString());
					ctlTextBox.SelectionStart = insertindex;
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Nothing happens when the project has no TextStyle table. An empty table makes setting
		/// SelectedIndex throw, so no dialog is shown.
		/// </summary>
		private void ctlInsertTextStyle_Click(object sender, System.EventArgs e)
		{
			if (Utility.CurrentProject.Tables.Contains("TextStyle"))
			{
				AddTextStyle ai = new AddTextStyle();
				foreach (System.Data.DataRow dr in Utility.CurrentProject.Tables["TextStyle"].Rows)
				{
					ai.ctlListBox.Items.Add(dr["TextStyle"].ToString());
				}
				try
				{
					ai.ctlListBox.SelectedIndex = 0;
					if (ai.ShowDialog(this) == DialogResult.OK)
					{
						int insertindex = ctlTextBox.SelectionStart;
						// The style name is wrapped as "{\Name}", for example "{\MyStyle}".
						ctlTextBox.Text = ctlTextBox.Text.Insert(ctlTextBox.SelectionStart, "{\\" + ai.ctlListBox.SelectedItem.ToString() + "}");
						// Places the caret after "{\", at the start of the inserted style name.
						ctlTextBox.SelectionStart = insertindex + 2;
					}
				}
				catch (Exception)
				{
				}
			}
		}
		#endregion

		private void LocalizedStringEditor_Load(object sender, System.EventArgs e)
		{
			// Insert items are available only for formatted text; set IsFormatted before the
			// dialog loads.
			if (IsFormatted)
			{
				ctlInsertItems.Enabled = true;
			}
			else
			{
				ctlInsertItems.Enabled = false;
			}
		}

		/// <summary>
		/// Each time the box is checked, a fresh ID from Utility.NewStringID replaces the combo
		/// text. Through TextChanged, that ID can also load an existing string into the text box.
		/// </summary>
		private void ctlChkLocalize_CheckedChanged(object sender, System.EventArgs e)
		{
			if (ctlChkLocalize.Checked)
			{
				ctlGroupBox.Enabled = true;
				ctlStringIDCombo.Text = Utility.NewStringID();
			}
			else
			{
				ctlGroupBox.Enabled = false;
			}
		}

		/// <summary>
		/// Copies the chosen item into Text, so a new ID runs the lookup in
		/// ctlStringIDCombo_TextChanged.
		/// </summary>
		private void ctlStringIDCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ctlStringIDCombo.Text = ctlStringIDCombo.SelectedItem.ToString();
		}

		/// <summary>
		/// Runs on every keystroke in the combo as well as on selection and programmatic changes.
		/// The string is looked up once for the test and again for the assignment.
		/// </summary>
		private void ctlStringIDCombo_TextChanged(object sender, System.EventArgs e)
		{
			if (Utility.GetString(ctlStringIDCombo.Text, Utility.GetDefaultLCID()) != null)
			{
				// Typing or choosing an ID that already has a string for the default LCID replaces
				// whatever is in the text box; an ID with no string leaves the text untouched.
				ctlTextBox.Text = Utility.GetString(ctlStringIDCombo.Text, Utility.GetDefaultLCID());
			}
		}

		private void HelpBtn_Click(object sender, System.EventArgs e)
		{
			// Opens the localization topic of Help.chm, found in the application's startup folder,
			// through Utility.HtmlHelp with the HH_DISPLAY_TOPIC command.
			Utility.HtmlHelp(this.Handle, Application.StartupPath + "\\Help.chm::/Files/Reference/Advanced/localization.htm", Utility.HH_DISPLAY_TOPIC, 0);
		}
	}
}
