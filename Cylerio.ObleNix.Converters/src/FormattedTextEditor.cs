/*
 * A modal dialog that edits one formatted-text string in a multiline text box, which callers set
 * and read through FormattedText. A task-pane group of links inserts placeholder patterns at the
 * caret and then selects the part meant to be typed over. Two of the links first fill a picker
 * dialog from the current project's tables and insert the chosen name. The constructor turns the
 * group off unless the project's data set name matches one of three names. An OK click runs a
 * validation step that can turn the result into Cancel, and the help button opens an external
 * reference page.
 */
namespace Cylerio.ObleNix.Converters
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using NETXP.Controls.TaskPane;
	using Cylerio.ObleNix.Library;
	using NETXP.Controls;
	using NETXP.Forms;


	/// <summary>
	/// Dialog for editing installer formatted text, with shortcuts that insert placeholders at the
	/// caret.
	/// </summary>
	public class FormattedTextEditor : Dialog
	{
		private Label ctlLabel;
		private TextBox ctlTextBox;
		/// <summary>
		/// Holds all nine insert links, so disabling this group in the constructor disables every
		/// shortcut at once.
		/// </summary>
		private XPTaskPaneGroup ctlInsertItems;
		private XPLink ctlInsertProperty;
		private XPLink ctlInsertEnvVar;
		private XPLink ctlInsertSpChar;
		private XPLink ctlInsertNullChar;
		private XPLink ctlInsertFilePath;
		private XPLink ctlInsertShortPath;
		private XPLink ctlInsertCmpInstDir;
		private XPLink ctlInsertResourceName;
		private XPLink ctlInsertTextStyle;
		private NETXP.Controls.XPButton HelpBtn;
		/// <summary>
		/// InitializeComponent never assigns this container, so it stays null and Dispose skips it.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Reads and writes the text box directly, so a value set before ShowDialog is the starting
		/// text, and reading it after close returns what the user left.
		/// </summary>
		public string FormattedText
		{
			get { return ctlTextBox.Text; }
			set { ctlTextBox.Text = value; }
		}

		/// <summary>
		/// Utility.CurrentProject must already be set, because it is read here. The name comparison
		/// is an exact, case-sensitive string match.
		/// </summary>
		public FormattedTextEditor()
		{
			// Required for Windows Form Designer support
			InitializeComponent();

			// The insert shortcuts stay enabled only when the project's data set name is one of
			// these three; any other project disables the whole group.
			if (Utility.CurrentProject.DataSetName.Equals("MSI4Data") || Utility.CurrentProject.DataSetName.Equals("MSM4Data") || Utility.CurrentProject.DataSetName.Equals("CUB4Data")) 
			{}
			else 
			{
				ctlInsertItems.Enabled = false;
			}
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormattedTextEditor));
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
			this.HelpBtn = new NETXP.Controls.XPButton();
			this.ctlInsertItems.SuspendLayout();
			this.SuspendLayout();
			// 
			// OKBtn
			// 
			this.OKBtn.Image = ((System.Drawing.Image)(resources.GetObject("OKBtn.Image")));
			this.OKBtn.ImageIndex = -1;
			this.OKBtn.Location = new System.Drawing.Point(168, 234);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
			// 
			// CancelBtn
			// 
			this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
			this.CancelBtn.Location = new System.Drawing.Point(264, 234);
			this.CancelBtn.Name = "CancelBtn";
			// 
			// ctlLabel
			// 
			this.ctlLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLabel.Location = new System.Drawing.Point(8, 8);
			this.ctlLabel.Name = "ctlLabel";
			this.ctlLabel.Size = new System.Drawing.Size(280, 24);
			this.ctlLabel.TabIndex = 2;
			this.ctlLabel.Text = "Enter formatted text in the box below:";
			// 
			// ctlTextBox
			// 
			this.ctlTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlTextBox.Location = new System.Drawing.Point(8, 32);
			this.ctlTextBox.Multiline = true;
			this.ctlTextBox.Name = "ctlTextBox";
			this.ctlTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.ctlTextBox.Size = new System.Drawing.Size(280, 192);
			this.ctlTextBox.TabIndex = 5;
			this.ctlTextBox.Text = "";
			// 
			// ctlInsertItems
			// 
			this.ctlInsertItems.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ctlInsertItems.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.ctlInsertTextStyle,
																						 this.ctlInsertResourceName,
																						 this.ctlInsertCmpInstDir,
																						 this.ctlInsertShortPath,
																						 this.ctlInsertFilePath,
																						 this.ctlInsertNullChar,
																						 this.ctlInsertSpChar,
																						 this.ctlInsertEnvVar,
																						 this.ctlInsertProperty});
			this.ctlInsertItems.Image = ((System.Drawing.Image)(resources.GetObject("ctlInsertItems.Image")));
			this.ctlInsertItems.Location = new System.Drawing.Point(296, 8);
			this.ctlInsertItems.Name = "ctlInsertItems";
			this.ctlInsertItems.Size = new System.Drawing.Size(152, 216);
			this.ctlInsertItems.SpecialTasks = true;
			this.ctlInsertItems.TabIndex = 7;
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
			// HelpBtn
			// 
			this.HelpBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.HelpBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.HelpBtn.Image = ((System.Drawing.Image)(resources.GetObject("HelpBtn.Image")));
			this.HelpBtn.Location = new System.Drawing.Point(360, 234);
			this.HelpBtn.Name = "HelpBtn";
			this.HelpBtn.Size = new System.Drawing.Size(88, 23);
			this.HelpBtn.TabIndex = 9;
			this.HelpBtn.Text = "&Help";
			this.HelpBtn.Click += new System.EventHandler(this.HelpBtn_Click);
			// 
			// FormattedTextEditor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(458, 264);
			this.Controls.Add(this.HelpBtn);
			this.Controls.Add(this.ctlInsertItems);
			this.Controls.Add(this.ctlTextBox);
			this.Controls.Add(this.ctlLabel);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "FormattedTextEditor";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Formatted Text Editor";
			this.Controls.SetChildIndex(this.ctlLabel, 0);
			this.Controls.SetChildIndex(this.ctlTextBox, 0);
			this.Controls.SetChildIndex(this.ctlInsertItems, 0);
			this.Controls.SetChildIndex(this.OKBtn, 0);
			this.Controls.SetChildIndex(this.CancelBtn, 0);
			this.Controls.SetChildIndex(this.HelpBtn, 0);
			this.ctlInsertItems.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Accepts every input, so as written an OK click keeps the result that the OK button
		/// itself sets.
		/// </summary>
		private bool DoValidate()
		{
			return true;
		}

		private void OKBtn_Click(object sender, System.EventArgs e)
		{
			// A failed validation turns the OK click into a Cancel result.
			if( !DoValidate() )
				this.DialogResult = DialogResult.Cancel;
		}

		private void ctlInsertProperty_Click(object sender, System.EventArgs e) {
			int SelStart = ctlTextBox.SelectionStart;
			// SelectionStart is saved first because assigning Text resets the caret. Insert adds
			// text without replacing any selection, so selected text stays after the placeholder.
			ctlTextBox.Text = ctlTextBox.Text.Insert(ctlTextBox.SelectionStart, "[Enter property name here]");
			// Selects the name inside the brackets so typing overwrites it. For example, with the
			// caret at 5, the selection becomes 6..29, which is the 24 characters between "[" and
			// "]".
			ctlTextBox.SelectionStart = SelStart + 1;
			ctlTextBox.SelectionLength = "Enter property name here".Length;
		}

		/// <summary>
		/// With the caret at 0, "[%EnvironmentVariable]" is inserted and characters 2..20, the
		/// 19-character name, become selected.
		/// </summary>
		private void ctlInsertEnvVar_Click(object sender, System.EventArgs e) {
			int SelStart = ctlTextBox.SelectionStart;
			ctlTextBox.Text = ctlTextBox.Text.Insert(ctlTextBox.SelectionStart, "[%EnvironmentVariable]");
			// The +2 skips the two-character prefix "[%". The same offset is used for "[\", "[#",
			// "[!" and "[$".
			ctlTextBox.SelectionStart = SelStart + 2;
			ctlTextBox.SelectionLength = "EnvironmentVariable".Length;
		}

		/// <summary>
		/// The C# literal holds a single backslash, so the prefix "[\" is two characters and the
		/// selection covers the 15 characters of "SingleCharacter".
		/// </summary>
		private void ctlInsertSpChar_Click(object sender, System.EventArgs e) {
			int SelStart = ctlTextBox.SelectionStart;
			ctlTextBox.Text = ctlTextBox.Text.Insert(ctlTextBox.SelectionStart, "[\\SingleCharacter]");
			ctlTextBox.SelectionStart = SelStart + 2;
			ctlTextBox.SelectionLength = "SingleCharacter".Length;
		}

		private void ctlInsertNullChar_Click(object sender, System.EventArgs e) {
			int SelStart = ctlTextBox.SelectionStart;
			ctlTextBox.Text = ctlTextBox.Text.Insert(ctlTextBox.SelectionStart, "[~]");
			// The caret goes before "[~]" and nothing is selected, since this placeholder has no
			// name to fill in.
			ctlTextBox.SelectionStart = SelStart;
		}

		/// <summary>
		/// This and the next handler differ only in the prefix character, "#" or "!". Both select
		/// the same 16-character key name.
		/// </summary>
		private void ctlInsertFilePath_Click(object sender, System.EventArgs e) {
			int SelStart = ctlTextBox.SelectionStart;
			ctlTextBox.Text = ctlTextBox.Text.Insert(ctlTextBox.SelectionStart,"[#KeyIntoFileTable]");
			ctlTextBox.SelectionStart = SelStart + 2;
			ctlTextBox.SelectionLength = "KeyIntoFileTable".Length;
		}

		private void ctlInsertShortPath_Click(object sender, System.EventArgs e) {
			int SelStart = ctlTextBox.SelectionStart;
			ctlTextBox.Text = ctlTextBox.Text.Insert(ctlTextBox.SelectionStart, "[!KeyIntoFileTable]");
			ctlTextBox.SelectionStart = SelStart + 2;
			ctlTextBox.SelectionLength = "KeyIntoFileTable".Length;
		}

		/// <summary>
		/// With the caret at 10, "[$ComponentName]" goes in at 10 and characters 12..24 are
		/// selected.
		/// </summary>
		private void ctlInsertCmpInstDir_Click(object sender, System.EventArgs e) {
			int SelStart = ctlTextBox.SelectionStart;
			ctlTextBox.Text = ctlTextBox.Text.Insert(ctlTextBox.SelectionStart, "[$ComponentName]");
			ctlTextBox.SelectionStart = SelStart + 2;
			ctlTextBox.SelectionLength = "ComponentName".Length;
		}

		private void ctlInsertResourceName_Click(object sender, System.EventArgs e) {
			// If the project has no Binary table, the link does nothing, even when an Icon table
			// exists.
			if(Utility.CurrentProject.Tables.Contains("Binary")) {

				AddImage dlg = new AddImage();

				// Each row contributes its Name column as text. A DBNull value becomes an empty
				// string entry.
				foreach(DataRow dr in Utility.CurrentProject.Tables["Binary"].Rows)
					dlg.ctlListBox.Items.Add(dr["Name"].ToString());

				// Icon names are listed after Binary names, and only when a Binary table exists.
				if(Utility.CurrentProject.Tables.Contains("Icon")) {
					foreach(DataRow dr in Utility.CurrentProject.Tables["Icon"].Rows)
						dlg.ctlListBox.Items.Add(dr["Name"].ToString());
				}

				// Every exception raised in this block is caught and discarded without a message,
				// including any from ShowDialog or the insertion, not only the empty-list case.
				try {
					// An empty list makes this assignment throw, so the catch below skips the
					// picker entirely.
					dlg.ctlListBox.SelectedIndex = 0;
					if(dlg.ShowDialog(this) == DialogResult.OK) {
						int SelStart = ctlTextBox.SelectionStart;
						ctlTextBox.Text = ctlTextBox.Text.Insert(ctlTextBox.SelectionStart, dlg.ctlListBox.SelectedItem.ToString());
						// The resource name is inserted bare, and the caret returns to the start
						// of it.
						ctlTextBox.SelectionStart = SelStart;
					}
				}
				catch(Exception e1) {e1.GetHashCode();}
			}
		}

		private void ctlInsertTextStyle_Click(object sender, System.EventArgs e) {
			// The link does nothing when the project has no TextStyle table.
			if(Utility.CurrentProject.Tables.Contains("TextStyle")) {

				AddTextStyle dlg = new AddTextStyle();

				// Items come from the TextStyle column, and the chosen one is wrapped as
				// "{\Name}". For example, "Bold" at caret 3 inserts "{\Bold}" and moves the caret
				// to 5.
				foreach(DataRow dr in Utility.CurrentProject.Tables["TextStyle"].Rows)
					dlg.ctlListBox.Items.Add(dr["TextStyle"].ToString());

				try {
					// An empty TextStyle table throws here, so no picker is shown.
					dlg.ctlListBox.SelectedIndex = 0;
					if(dlg.ShowDialog(this) == DialogResult.OK) {
						int SelStart = ctlTextBox.SelectionStart;
						ctlTextBox.Text = ctlTextBox.Text.Insert(ctlTextBox.SelectionStart, "{\\" + dlg.ctlListBox.SelectedItem.ToString() + "}");
						// The +2 puts the caret after the two characters "{\", at the start of the
						// style name.
						ctlTextBox.SelectionStart = SelStart + 2;
					}
				}
				catch(Exception e2) {e2.GetHashCode();}
			}
		}

		/// <summary>
		/// Process.Start hands the address to the system's default handler, so the dialog itself
		/// stays open and unchanged.
		/// </summary>
		private void HelpBtn_Click(object sender, System.EventArgs e) 
		{
			System.Diagnostics.Process.Start("http://msdn.microsoft.com/library/default.asp?url=/library/en-us/msi/setup/formatted.asp");
		}
	}
}
