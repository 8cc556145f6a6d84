/*
 * A wizard form for building one application search object, held in the public Search field, which
 * stores a name, a result property and five search sections. On load, each section of Search is
 * bound to a property grid on its own page. The property list is filled from the project's
 * Property table, and each page's checkbox is set from that section's enable flag. Each checkbox
 * and its grid stay in step in both directions. Finish runs the checks and copies the name and
 * property into Search, and closing with OK is cancelled unless those checks passed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Summary description for AppSearch.
	/// </summary>
	public class AppSearchWiz : NETXP.Forms.Wizard
	{
		private System.Windows.Forms.TabPage ctlTPWelcome;
		private System.Windows.Forms.Label ctlLabelHDR;
		private System.Windows.Forms.Label ctlLabelContent;
		private System.Windows.Forms.TabPage ctlTP1;
		private System.Windows.Forms.TabPage ctlTP2;
		private System.Windows.Forms.TabPage ctlTPFinish;
		private System.Windows.Forms.Label ctlLabelFinish;
		private System.Windows.Forms.Label ctlLabelHDRFinish;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabPage ctlTP3;
		private System.Windows.Forms.TabPage ctlTP4;
		private System.Windows.Forms.TabPage ctlTP5;
		private System.Windows.Forms.Label ctlTP1Label;
		private System.Windows.Forms.TextBox ctlPropName;
		private System.Windows.Forms.Label ctlSpacingTP1;
		private System.Windows.Forms.Label ctlLabelLowTP1;
		private System.Windows.Forms.ComboBox ctlPropProperty;
		private System.Windows.Forms.CheckBox ctlPropChkTP2;
		private System.Windows.Forms.PropertyGrid ctlPropGridTP2;
		private System.Windows.Forms.PropertyGrid ctlPropGridTP3;
		private System.Windows.Forms.CheckBox ctlPropChkTP3;
		private System.Windows.Forms.PropertyGrid ctlPropGridTP4;
		private System.Windows.Forms.CheckBox ctlPropChkTP4;
		private System.Windows.Forms.PropertyGrid ctlPropGridTP5;
		private System.Windows.Forms.CheckBox ctlPropChkTP5;
		private System.Windows.Forms.TabPage ctlTP6;
		private System.Windows.Forms.PropertyGrid ctlPropGridTP6;
		private System.Windows.Forms.CheckBox ctlPropChkTP6;
		private System.Windows.Forms.Label ctlLabelTP6;
		/// <summary>
		/// Set only by a passing Finish check; AppSearch_Closing reads it to decide whether an OK
		/// close may go ahead.
		/// </summary>
		bool IsValid;
		/// <summary>
		/// Replaced by the loaded search's name when editing an existing one, so keeping that name
		/// is not rejected as a duplicate; otherwise this placeholder stays and the name is always
		/// checked.
		/// </summary>
		string InitialName = "bogusnamethatwillneverbematched";
		/// <summary>
		/// A caller can fill this, including Name, before the form loads, and the wizard then edits
		/// it instead of starting fresh.
		/// </summary>
		public ObjAppSearch Search = new ObjAppSearch();

		public AppSearchWiz()
		{
			InitializeComponent();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AppSearchWiz));
			this.ctlTPWelcome = new System.Windows.Forms.TabPage();
			this.ctlLabelContent = new System.Windows.Forms.Label();
			this.ctlLabelHDR = new System.Windows.Forms.Label();
			this.ctlTP1 = new System.Windows.Forms.TabPage();
			this.ctlPropProperty = new System.Windows.Forms.ComboBox();
			this.ctlLabelLowTP1 = new System.Windows.Forms.Label();
			this.ctlSpacingTP1 = new System.Windows.Forms.Label();
			this.ctlPropName = new System.Windows.Forms.TextBox();
			this.ctlTP1Label = new System.Windows.Forms.Label();
			this.ctlTP2 = new System.Windows.Forms.TabPage();
			this.ctlPropGridTP2 = new System.Windows.Forms.PropertyGrid();
			this.ctlPropChkTP2 = new System.Windows.Forms.CheckBox();
			this.ctlTPFinish = new System.Windows.Forms.TabPage();
			this.ctlLabelFinish = new System.Windows.Forms.Label();
			this.ctlLabelHDRFinish = new System.Windows.Forms.Label();
			this.ctlTP3 = new System.Windows.Forms.TabPage();
			this.ctlPropGridTP3 = new System.Windows.Forms.PropertyGrid();
			this.ctlPropChkTP3 = new System.Windows.Forms.CheckBox();
			this.ctlTP4 = new System.Windows.Forms.TabPage();
			this.ctlPropGridTP4 = new System.Windows.Forms.PropertyGrid();
			this.ctlPropChkTP4 = new System.Windows.Forms.CheckBox();
			this.ctlTP5 = new System.Windows.Forms.TabPage();
			this.ctlPropGridTP5 = new System.Windows.Forms.PropertyGrid();
			this.ctlPropChkTP5 = new System.Windows.Forms.CheckBox();
			this.ctlTP6 = new System.Windows.Forms.TabPage();
			this.ctlPropGridTP6 = new System.Windows.Forms.PropertyGrid();
			this.ctlPropChkTP6 = new System.Windows.Forms.CheckBox();
			this.ctlLabelTP6 = new System.Windows.Forms.Label();
			this.TitlePanel.SuspendLayout();
			this.LowerPanel.SuspendLayout();
			this.WizardPages.SuspendLayout();
			this.ctlTPWelcome.SuspendLayout();
			this.ctlTP1.SuspendLayout();
			this.ctlTP2.SuspendLayout();
			this.ctlTPFinish.SuspendLayout();
			this.ctlTP3.SuspendLayout();
			this.ctlTP4.SuspendLayout();
			this.ctlTP5.SuspendLayout();
			this.ctlTP6.SuspendLayout();
			this.SuspendLayout();
			// 
			// TitlePanel
			// 
			this.TitlePanel.DockPadding.All = 8;
			this.TitlePanel.Name = "TitlePanel";
			this.TitlePanel.Size = new System.Drawing.Size(586, 48);
			// 
			// ProductLogo
			// 
			this.ProductLogo.Image = ((System.Drawing.Bitmap)(resources.GetObject("ProductLogo.Image")));
			this.ProductLogo.Location = new System.Drawing.Point(546, 8);
			this.ProductLogo.Name = "ProductLogo";
			// 
			// PageTitle
			// 
			this.PageTitle.Name = "PageTitle";
			this.PageTitle.Size = new System.Drawing.Size(523, 32);
			this.PageTitle.Text = "Application Search Wizard";
			// 
			// Separator
			// 
			this.Separator.Name = "Separator";
			// 
			// WizardLogo
			// 
			this.WizardLogo.Image = ((System.Drawing.Bitmap)(resources.GetObject("WizardLogo.Image")));
			this.WizardLogo.Name = "WizardLogo";
			// 
			// LowerPanel
			// 
			this.LowerPanel.Location = new System.Drawing.Point(0, 376);
			this.LowerPanel.Name = "LowerPanel";
			this.LowerPanel.Size = new System.Drawing.Size(586, 40);
			// 
			// CancelBtn
			// 
			this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
			this.CancelBtn.Location = new System.Drawing.Point(482, 8);
			this.CancelBtn.Name = "CancelBtn";
			// 
			// NextButton
			// 
			this.NextButton.Image = ((System.Drawing.Image)(resources.GetObject("NextButton.Image")));
			this.NextButton.Location = new System.Drawing.Point(378, 8);
			this.NextButton.Name = "NextButton";
			this.NextButton.Click += new System.EventHandler(this.NextButton_Click);
			// 
			// BackButton
			// 
			this.BackButton.Image = ((System.Drawing.Image)(resources.GetObject("BackButton.Image")));
			this.BackButton.Location = new System.Drawing.Point(282, 8);
			this.BackButton.Name = "BackButton";
			// 
			// WizardPages
			// 
			this.WizardPages.Controls.Add(this.ctlTPWelcome);
			this.WizardPages.Controls.Add(this.ctlTP1);
			this.WizardPages.Controls.Add(this.ctlTP2);
			this.WizardPages.Controls.Add(this.ctlTP3);
			this.WizardPages.Controls.Add(this.ctlTP4);
			this.WizardPages.Controls.Add(this.ctlTP5);
			this.WizardPages.Controls.Add(this.ctlTP6);
			this.WizardPages.Controls.Add(this.ctlTPFinish);
			this.WizardPages.Name = "WizardPages";
			this.WizardPages.Size = new System.Drawing.Size(586, 318);
			this.WizardPages.SelectedIndexChanged += new System.EventHandler(this.WizardPages_SelectedIndexChanged);
			// 
			// EtchedLine
			// 
			this.EtchedLine.Location = new System.Drawing.Point(0, 368);
			this.EtchedLine.Name = "EtchedLine";
			this.EtchedLine.Size = new System.Drawing.Size(586, 8);
			// 
			// OKBtn
			// 
			this.OKBtn.Location = new System.Drawing.Point(490, 8);
			this.OKBtn.Name = "OKBtn";
			// 
			// ctlTPWelcome
			// 
			this.ctlTPWelcome.Controls.Add(this.ctlLabelContent);
			this.ctlTPWelcome.Controls.Add(this.ctlLabelHDR);
			this.ctlTPWelcome.DockPadding.All = 8;
			this.ctlTPWelcome.Location = new System.Drawing.Point(4, 22);
			this.ctlTPWelcome.Name = "ctlTPWelcome";
			this.ctlTPWelcome.Size = new System.Drawing.Size(578, 292);
			this.ctlTPWelcome.TabIndex = 0;
			this.ctlTPWelcome.Text = "Welcome";
			// 
			// ctlLabelContent
			// 
			this.ctlLabelContent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlLabelContent.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLabelContent.Location = new System.Drawing.Point(8, 48);
			this.ctlLabelContent.Name = "ctlLabelContent";
			this.ctlLabelContent.Size = new System.Drawing.Size(562, 236);
			this.ctlLabelContent.TabIndex = 1;
			this.ctlLabelContent.Text = "Welcome to the application search wizard. This wizard will guide you through the " +
				"process of creating a new application search. It is sometimes necessary to searc" +
				"h for files, registry items, or INI entries, in order to detect if a certain pre" +
				"requisite application or component is installed. That is the function of an app" +
				"lication search. You can configure an application search to look for files, dire" +
				"ctories, components, registry entries, or INI file entries that identify a certa" +
				"in application. To start configuring the application search, click Next. You may" +
				" need to refer to the ObleNix documentation on the various types of searches a" +
				"s you proceed through this wizard.";
			// 
			// ctlLabelHDR
			// 
			this.ctlLabelHDR.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLabelHDR.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLabelHDR.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ctlLabelHDR.Location = new System.Drawing.Point(8, 8);
			this.ctlLabelHDR.Name = "ctlLabelHDR";
			this.ctlLabelHDR.Size = new System.Drawing.Size(562, 40);
			this.ctlLabelHDR.TabIndex = 0;
			this.ctlLabelHDR.Text = "Welcome";
			// 
			// ctlTP1
			// 
			this.ctlTP1.Controls.Add(this.ctlPropProperty);
			this.ctlTP1.Controls.Add(this.ctlLabelLowTP1);
			this.ctlTP1.Controls.Add(this.ctlSpacingTP1);
			this.ctlTP1.Controls.Add(this.ctlPropName);
			this.ctlTP1.Controls.Add(this.ctlTP1Label);
			this.ctlTP1.DockPadding.All = 8;
			this.ctlTP1.Location = new System.Drawing.Point(4, 22);
			this.ctlTP1.Name = "ctlTP1";
			this.ctlTP1.Size = new System.Drawing.Size(568, 298);
			this.ctlTP1.TabIndex = 1;
			this.ctlTP1.Text = "Step 1";
			// 
			// ctlPropProperty
			// 
			this.ctlPropProperty.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlPropProperty.Location = new System.Drawing.Point(8, 89);
			this.ctlPropProperty.Name = "ctlPropProperty";
			this.ctlPropProperty.Size = new System.Drawing.Size(552, 21);
			this.ctlPropProperty.TabIndex = 4;
			this.ctlPropProperty.Text = "PROPERTYNAME";
			// 
			// ctlLabelLowTP1
			// 
			this.ctlLabelLowTP1.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLabelLowTP1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLabelLowTP1.Location = new System.Drawing.Point(8, 60);
			this.ctlLabelLowTP1.Name = "ctlLabelLowTP1";
			this.ctlLabelLowTP1.Size = new System.Drawing.Size(552, 29);
			this.ctlLabelLowTP1.TabIndex = 3;
			this.ctlLabelLowTP1.Text = "Choose or name a public property to assign to this search. The search results will" +
				" be set as the property value.";
			// 
			// ctlSpacingTP1
			// 
			this.ctlSpacingTP1.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlSpacingTP1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlSpacingTP1.Location = new System.Drawing.Point(8, 52);
			this.ctlSpacingTP1.Name = "ctlSpacingTP1";
			this.ctlSpacingTP1.Size = new System.Drawing.Size(552, 8);
			this.ctlSpacingTP1.TabIndex = 2;
			// 
			// ctlPropName
			// 
			this.ctlPropName.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlPropName.Location = new System.Drawing.Point(8, 31);
			this.ctlPropName.Name = "ctlPropName";
			this.ctlPropName.Size = new System.Drawing.Size(552, 21);
			this.ctlPropName.TabIndex = 1;
			this.ctlPropName.Text = "";
			this.ctlPropName.TextChanged += new System.EventHandler(this.ctlPropName_TextChanged);
			// 
			// ctlTP1Label
			// 
			this.ctlTP1Label.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlTP1Label.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlTP1Label.Location = new System.Drawing.Point(8, 8);
			this.ctlTP1Label.Name = "ctlTP1Label";
			this.ctlTP1Label.Size = new System.Drawing.Size(552, 23);
			this.ctlTP1Label.TabIndex = 0;
			this.ctlTP1Label.Text = "Enter a unique name for this search:";
			// 
			// ctlTP2
			// 
			this.ctlTP2.Controls.Add(this.ctlPropGridTP2);
			this.ctlTP2.Controls.Add(this.ctlPropChkTP2);
			this.ctlTP2.DockPadding.All = 8;
			this.ctlTP2.Location = new System.Drawing.Point(4, 22);
			this.ctlTP2.Name = "ctlTP2";
			this.ctlTP2.Size = new System.Drawing.Size(568, 298);
			this.ctlTP2.TabIndex = 2;
			this.ctlTP2.Text = "Step 2";
			// 
			// ctlPropGridTP2
			// 
			this.ctlPropGridTP2.CommandsVisibleIfAvailable = true;
			this.ctlPropGridTP2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlPropGridTP2.Enabled = false;
			this.ctlPropGridTP2.HelpVisible = false;
			this.ctlPropGridTP2.LargeButtons = false;
			this.ctlPropGridTP2.LineColor = System.Drawing.SystemColors.Control;
			this.ctlPropGridTP2.Location = new System.Drawing.Point(8, 32);
			this.ctlPropGridTP2.Name = "ctlPropGridTP2";
			this.ctlPropGridTP2.Size = new System.Drawing.Size(552, 258);
			this.ctlPropGridTP2.TabIndex = 1;
			this.ctlPropGridTP2.Text = "propertyGrid1";
			this.ctlPropGridTP2.ToolbarVisible = false;
			this.ctlPropGridTP2.ViewBackColor = System.Drawing.SystemColors.Window;
			this.ctlPropGridTP2.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.ctlPropGridTP2.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.ctlPropGridTP2_PropertyValueChanged);
			// 
			// ctlPropChkTP2
			// 
			this.ctlPropChkTP2.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlPropChkTP2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlPropChkTP2.Location = new System.Drawing.Point(8, 8);
			this.ctlPropChkTP2.Name = "ctlPropChkTP2";
			this.ctlPropChkTP2.Size = new System.Drawing.Size(552, 24);
			this.ctlPropChkTP2.TabIndex = 0;
			this.ctlPropChkTP2.Text = "Search for an installed or advertised MSI &component.";
			this.ctlPropChkTP2.CheckedChanged += new System.EventHandler(this.ctlPropChkTP2_CheckedChanged);
			// 
			// ctlTPFinish
			// 
			this.ctlTPFinish.Controls.Add(this.ctlLabelFinish);
			this.ctlTPFinish.Controls.Add(this.ctlLabelHDRFinish);
			this.ctlTPFinish.DockPadding.All = 8;
			this.ctlTPFinish.Location = new System.Drawing.Point(4, 22);
			this.ctlTPFinish.Name = "ctlTPFinish";
			this.ctlTPFinish.Size = new System.Drawing.Size(568, 298);
			this.ctlTPFinish.TabIndex = 3;
			this.ctlTPFinish.Text = "Finish";
			// 
			// ctlLabelFinish
			// 
			this.ctlLabelFinish.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlLabelFinish.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLabelFinish.Location = new System.Drawing.Point(8, 48);
			this.ctlLabelFinish.Name = "ctlLabelFinish";
			this.ctlLabelFinish.Size = new System.Drawing.Size(552, 242);
			this.ctlLabelFinish.TabIndex = 3;
			this.ctlLabelFinish.Text = "Congratulations! You have completed the application search wizard. You may now p" +
				"roceed to configuring other application searches and using this application sear" +
				"ch\'s property in a condition. Select this search from the list in the Applicatio" +
				"n Search section and press F2 to rename it. Or, select the search and configure " +
				"its parameters in the property grid. You should use the property value returned " +
				"by your application search in a condition in the installation. Click Finish to " +
				"close this wizard.";
			// 
			// ctlLabelHDRFinish
			// 
			this.ctlLabelHDRFinish.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLabelHDRFinish.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLabelHDRFinish.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ctlLabelHDRFinish.Location = new System.Drawing.Point(8, 8);
			this.ctlLabelHDRFinish.Name = "ctlLabelHDRFinish";
			this.ctlLabelHDRFinish.Size = new System.Drawing.Size(552, 40);
			this.ctlLabelHDRFinish.TabIndex = 2;
			this.ctlLabelHDRFinish.Text = "Finished";
			// 
			// ctlTP3
			// 
			this.ctlTP3.Controls.Add(this.ctlPropGridTP3);
			this.ctlTP3.Controls.Add(this.ctlPropChkTP3);
			this.ctlTP3.DockPadding.All = 8;
			this.ctlTP3.Location = new System.Drawing.Point(4, 22);
			this.ctlTP3.Name = "ctlTP3";
			this.ctlTP3.Size = new System.Drawing.Size(568, 298);
			this.ctlTP3.TabIndex = 4;
			this.ctlTP3.Text = "Step 3";
			// 
			// ctlPropGridTP3
			// 
			this.ctlPropGridTP3.CommandsVisibleIfAvailable = true;
			this.ctlPropGridTP3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlPropGridTP3.Enabled = false;
			this.ctlPropGridTP3.HelpVisible = false;
			this.ctlPropGridTP3.LargeButtons = false;
			this.ctlPropGridTP3.LineColor = System.Drawing.SystemColors.Control;
			this.ctlPropGridTP3.Location = new System.Drawing.Point(8, 32);
			this.ctlPropGridTP3.Name = "ctlPropGridTP3";
			this.ctlPropGridTP3.Size = new System.Drawing.Size(552, 258);
			this.ctlPropGridTP3.TabIndex = 3;
			this.ctlPropGridTP3.Text = "propertyGrid1";
			this.ctlPropGridTP3.ToolbarVisible = false;
			this.ctlPropGridTP3.ViewBackColor = System.Drawing.SystemColors.Window;
			this.ctlPropGridTP3.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.ctlPropGridTP3.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.ctlPropGridTP3_PropertyValueChanged);
			// 
			// ctlPropChkTP3
			// 
			this.ctlPropChkTP3.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlPropChkTP3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlPropChkTP3.Location = new System.Drawing.Point(8, 8);
			this.ctlPropChkTP3.Name = "ctlPropChkTP3";
			this.ctlPropChkTP3.Size = new System.Drawing.Size(552, 24);
			this.ctlPropChkTP3.TabIndex = 2;
			this.ctlPropChkTP3.Text = "Search for a &registry entry.";
			this.ctlPropChkTP3.CheckedChanged += new System.EventHandler(this.ctlPropChkTP3_CheckedChanged);
			// 
			// ctlTP4
			// 
			this.ctlTP4.Controls.Add(this.ctlPropGridTP4);
			this.ctlTP4.Controls.Add(this.ctlPropChkTP4);
			this.ctlTP4.DockPadding.All = 8;
			this.ctlTP4.Location = new System.Drawing.Point(4, 22);
			this.ctlTP4.Name = "ctlTP4";
			this.ctlTP4.Size = new System.Drawing.Size(568, 298);
			this.ctlTP4.TabIndex = 5;
			this.ctlTP4.Text = "Step 4";
			// 
			// ctlPropGridTP4
			// 
			this.ctlPropGridTP4.CommandsVisibleIfAvailable = true;
			this.ctlPropGridTP4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlPropGridTP4.Enabled = false;
			this.ctlPropGridTP4.HelpVisible = false;
			this.ctlPropGridTP4.LargeButtons = false;
			this.ctlPropGridTP4.LineColor = System.Drawing.SystemColors.Control;
			this.ctlPropGridTP4.Location = new System.Drawing.Point(8, 32);
			this.ctlPropGridTP4.Name = "ctlPropGridTP4";
			this.ctlPropGridTP4.Size = new System.Drawing.Size(552, 258);
			this.ctlPropGridTP4.TabIndex = 3;
			this.ctlPropGridTP4.Text = "propertyGrid1";
			this.ctlPropGridTP4.ToolbarVisible = false;
			this.ctlPropGridTP4.ViewBackColor = System.Drawing.SystemColors.Window;
			this.ctlPropGridTP4.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.ctlPropGridTP4.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.ctlPropGridTP4_PropertyValueChanged);
			// 
			// ctlPropChkTP4
			// 
			this.ctlPropChkTP4.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlPropChkTP4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlPropChkTP4.Location = new System.Drawing.Point(8, 8);
			this.ctlPropChkTP4.Name = "ctlPropChkTP4";
			this.ctlPropChkTP4.Size = new System.Drawing.Size(552, 24);
			this.ctlPropChkTP4.TabIndex = 2;
			this.ctlPropChkTP4.Text = "Search for an &INI file entry.";
			this.ctlPropChkTP4.CheckedChanged += new System.EventHandler(this.ctlPropChkTP4_CheckedChanged);
			// 
			// ctlTP5
			// 
			this.ctlTP5.Controls.Add(this.ctlPropGridTP5);
			this.ctlTP5.Controls.Add(this.ctlPropChkTP5);
			this.ctlTP5.DockPadding.All = 8;
			this.ctlTP5.Location = new System.Drawing.Point(4, 22);
			this.ctlTP5.Name = "ctlTP5";
			this.ctlTP5.Size = new System.Drawing.Size(568, 298);
			this.ctlTP5.TabIndex = 6;
			this.ctlTP5.Text = "Step 5";
			// 
			// ctlPropGridTP5
			// 
			this.ctlPropGridTP5.CommandsVisibleIfAvailable = true;
			this.ctlPropGridTP5.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlPropGridTP5.Enabled = false;
			this.ctlPropGridTP5.HelpVisible = false;
			this.ctlPropGridTP5.LargeButtons = false;
			this.ctlPropGridTP5.LineColor = System.Drawing.SystemColors.Control;
			this.ctlPropGridTP5.Location = new System.Drawing.Point(8, 32);
			this.ctlPropGridTP5.Name = "ctlPropGridTP5";
			this.ctlPropGridTP5.Size = new System.Drawing.Size(552, 258);
			this.ctlPropGridTP5.TabIndex = 3;
			this.ctlPropGridTP5.Text = "propertyGrid1";
			this.ctlPropGridTP5.ToolbarVisible = false;
			this.ctlPropGridTP5.ViewBackColor = System.Drawing.SystemColors.Window;
			this.ctlPropGridTP5.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.ctlPropGridTP5.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.ctlPropGridTP5_PropertyValueChanged);
			// 
			// ctlPropChkTP5
			// 
			this.ctlPropChkTP5.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlPropChkTP5.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlPropChkTP5.Location = new System.Drawing.Point(8, 8);
			this.ctlPropChkTP5.Name = "ctlPropChkTP5";
			this.ctlPropChkTP5.Size = new System.Drawing.Size(552, 24);
			this.ctlPropChkTP5.TabIndex = 2;
			this.ctlPropChkTP5.Text = "Search a path for an existing &directory or file.";
			this.ctlPropChkTP5.CheckedChanged += new System.EventHandler(this.ctlPropChkTP5_CheckedChanged);
			// 
			// ctlTP6
			// 
			this.ctlTP6.Controls.Add(this.ctlPropGridTP6);
			this.ctlTP6.Controls.Add(this.ctlPropChkTP6);
			this.ctlTP6.Controls.Add(this.ctlLabelTP6);
			this.ctlTP6.DockPadding.All = 8;
			this.ctlTP6.Location = new System.Drawing.Point(4, 22);
			this.ctlTP6.Name = "ctlTP6";
			this.ctlTP6.Size = new System.Drawing.Size(568, 298);
			this.ctlTP6.TabIndex = 7;
			this.ctlTP6.Text = "Step 6";
			// 
			// ctlPropGridTP6
			// 
			this.ctlPropGridTP6.CommandsVisibleIfAvailable = true;
			this.ctlPropGridTP6.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlPropGridTP6.Enabled = false;
			this.ctlPropGridTP6.HelpVisible = false;
			this.ctlPropGridTP6.LargeButtons = false;
			this.ctlPropGridTP6.LineColor = System.Drawing.SystemColors.Control;
			this.ctlPropGridTP6.Location = new System.Drawing.Point(8, 80);
			this.ctlPropGridTP6.Name = "ctlPropGridTP6";
			this.ctlPropGridTP6.Size = new System.Drawing.Size(552, 210);
			this.ctlPropGridTP6.TabIndex = 5;
			this.ctlPropGridTP6.Text = "propertyGrid1";
			this.ctlPropGridTP6.ToolbarVisible = false;
			this.ctlPropGridTP6.ViewBackColor = System.Drawing.SystemColors.Window;
			this.ctlPropGridTP6.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.ctlPropGridTP6.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.ctlPropGridTP6_PropertyValueChanged);
			// 
			// ctlPropChkTP6
			// 
			this.ctlPropChkTP6.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlPropChkTP6.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlPropChkTP6.Location = new System.Drawing.Point(8, 56);
			this.ctlPropChkTP6.Name = "ctlPropChkTP6";
			this.ctlPropChkTP6.Size = new System.Drawing.Size(552, 24);
			this.ctlPropChkTP6.TabIndex = 4;
			this.ctlPropChkTP6.Text = "When the search is complete, look for a specific file, matching the criteria belo" +
				"w.";
			this.ctlPropChkTP6.CheckedChanged += new System.EventHandler(this.ctlPropChkTP6_CheckedChanged);
			// 
			// ctlLabelTP6
			// 
			this.ctlLabelTP6.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLabelTP6.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLabelTP6.Location = new System.Drawing.Point(8, 8);
			this.ctlLabelTP6.Name = "ctlLabelTP6";
			this.ctlLabelTP6.Size = new System.Drawing.Size(552, 48);
			this.ctlLabelTP6.TabIndex = 6;
			this.ctlLabelTP6.Text = "Once the component, registry, INI file, or directory search is complete, if you w" +
				"ish to look for a specific file in the directory found by the search, you need " +
				"to check the box below and specify the criteria for the file search. This is onl" +
				"y if you chose to look for a file as opposed to a directory or a raw value.";
			// 
			// AppSearchWiz
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(586, 416);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimumSize = new System.Drawing.Size(584, 420);
			this.Name = "AppSearchWiz";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Application Search Wizard";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.AppSearch_Closing);
			this.Load += new System.EventHandler(this.AppSearch_Load);
			this.TitlePanel.ResumeLayout(false);
			this.LowerPanel.ResumeLayout(false);
			this.WizardPages.ResumeLayout(false);
			this.ctlTPWelcome.ResumeLayout(false);
			this.ctlTP1.ResumeLayout(false);
			this.ctlTP2.ResumeLayout(false);
			this.ctlTPFinish.ResumeLayout(false);
			this.ctlTP3.ResumeLayout(false);
			this.ctlTP4.ResumeLayout(false);
			this.ctlTP5.ResumeLayout(false);
			this.ctlTP6.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void NextButton_Click(object sender, System.EventArgs e)
		{
			// The checks run only when the button reads Finish; on other pages this handler does
			// nothing.
			if(NextButton.Text == "Finish")
			{
				// The file-criteria checkbox on Step 6 does not count here. Index 2 is the Step 2
				// page (Welcome 0, Step 1 1), and the text is reset so the button is not left
				// reading Finish.
				if(!ctlPropChkTP2.Checked && !ctlPropChkTP3.Checked && !ctlPropChkTP4.Checked && !ctlPropChkTP5.Checked)
				{
					WizardPages.SelectedIndex = 2;
					NextButton.Text = "Next >";
					NETXP.Library.Msg.Notify(this, Application.ProductName, "At least one search type must be enabled.");
					return;
				}
				// Skipped when the name is unchanged from the loaded one, so editing "NewSearch1"
				// and keeping its name passes.
				if(ctlPropName.Text != InitialName)
				{
					// Names are matched against the Signature_ column with an exact,
					// case-sensitive comparison.
					foreach(DataRow CurrentRow in Utility.CurrentProject.Tables["AppSearch"].Rows)
					{
						if(CurrentRow["Signature_"].ToString() == ctlPropName.Text)
						{
							WizardPages.SelectedIndex = 1;
							NextButton.Text = "Next >";
							NETXP.Library.Msg.Notify(this, Application.ProductName, "The name of this search must be unique.");
							return;
						}
					}
				}

				Search.Property = ctlPropProperty.Text.ToUpper();
				Search.Name = ctlPropName.Text;

				IsValid = true;
			}
		}

		private void WizardPages_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			NETXP.Library.Utility.FixPropertyGridsAndTreeViews(WizardPages.SelectedTab);
		}


		/// <summary>
		/// Returns the first "NewSearch&lt;n&gt;" not in the Signature_ column. Each time a row
		/// matches, the counter goes up and the whole table is scanned again. With rows NewSearch1
		/// and NewSearch2, the passes give 2, then 3, then no match, so NewSearch3. An empty table
		/// gives NewSearch1.
		/// </summary>
		private string NewSearch()
		{
			int Counter = 1;
			string NewName = "NewSearch" + Counter;
			bool AlreadyExists = false;
			do
				{
					AlreadyExists = false;
					foreach(DataRow CurrentRow in Utility.CurrentProject.Tables["AppSearch"].Rows)
					{
						NewName = "NewSearch" + Counter.ToString();
						if(CurrentRow["Signature_"].ToString() == NewName)
						{
							AlreadyExists = true;
							Counter++;
							break;
						}
					}
				}while(AlreadyExists == true);
			return NewName;

		}

		/// <summary>
		/// The grids are bound before the checkboxes are set, because setting a checkbox fires its
		/// handler, which writes into the bound section and refreshes its grid. Only true flags are
		/// applied; the rest stay unchecked with their grids disabled.
		/// </summary>
		private void AppSearch_Load(object sender, System.EventArgs e)
		{
			ctlPropGridTP2.SelectedObject = Search.Component;
			ctlPropGridTP3.SelectedObject = Search.Registry;
			ctlPropGridTP4.SelectedObject = Search.INI;
			ctlPropGridTP5.SelectedObject = Search.FilesOrFolders;
			ctlPropGridTP6.SelectedObject = Search.FileCriteria;

			foreach(DataRow CurrentRow in Utility.CurrentProject.Tables["Property"].Rows)
			{
				// Only names equal to their own uppercase form are offered.
				if(CurrentRow["Property"].ToString() == CurrentRow["Property"].ToString().ToUpper())
				{
					ctlPropProperty.Items.Add(CurrentRow["Property"].ToString());
				}
			}

			// The generated default name is overwritten below when Search already has a name.
			ctlPropName.Text = NewSearch();

			if(Search.Name != null && Search.Name.Length > 0)
			{
				ctlPropName.Text = Search.Name;
				ctlPropProperty.Text = Search.Property;
				InitialName = new string(Search.Name.ToCharArray());
			}
			if(Search.Component.Enable == true)
				ctlPropChkTP2.Checked = true;
			if(Search.Registry.Enable == true)
				ctlPropChkTP3.Checked = true;
			if(Search.INI.Enable == true)
				ctlPropChkTP4.Checked = true;
			if(Search.FilesOrFolders.Enable == true)
				ctlPropChkTP5.Checked = true;
			if(Search.FileCriteria.EnableFileSearch == true)
				ctlPropChkTP6.Checked = true;
		}

		/// <summary>
		/// Keeps the grid's enabled state and the section's Enable flag equal to the checkbox.
		/// Refresh makes the grid show the new flag value. Steps 3 to 6 follow the same pattern.
		/// </summary>
		private void ctlPropChkTP2_CheckedChanged(object sender, System.EventArgs e)
		{
			ctlPropGridTP2.Enabled = ctlPropChkTP2.Checked;
			Search.Component.Enable = ctlPropChkTP2.Checked;
			ctlPropGridTP2.Refresh();
		}

		private void ctlPropChkTP3_CheckedChanged(object sender, System.EventArgs e)
		{
			ctlPropGridTP3.Enabled = ctlPropChkTP3.Checked;
			Search.Registry.Enable = ctlPropChkTP3.Checked;
			ctlPropGridTP3.Refresh();
		}

		private void ctlPropChkTP4_CheckedChanged(object sender, System.EventArgs e)
		{
			ctlPropGridTP4.Enabled = ctlPropChkTP4.Checked;
			Search.INI.Enable = ctlPropChkTP4.Checked;
			ctlPropGridTP4.Refresh();
		}

		private void ctlPropChkTP5_CheckedChanged(object sender, System.EventArgs e)
		{
			ctlPropGridTP5.Enabled = ctlPropChkTP5.Checked;
			Search.FilesOrFolders.Enable = ctlPropChkTP5.Checked;
			ctlPropGridTP5.Refresh();
		}

		/// <summary>
		/// An empty name disables Next, so the wizard cannot move on without a name.
		/// </summary>
		private void ctlPropName_TextChanged(object sender, System.EventArgs e)
		{
			if(ctlPropName.Text == null || ctlPropName.Text.Length <= 0)
				NextButton.Enabled = false;
			else
				NextButton.Enabled = true;
		}

		/// <summary>
		/// When Enable is edited in the grid, the checkbox is updated. Its CheckedChanged handler
		/// then writes the same value back and enables or disables the grid, which is harmless
		/// because it matches.
		/// </summary>
		private void ctlPropGridTP2_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			if(e.ChangedItem.Label.Equals("Enable") == true)
				ctlPropChkTP2.Checked = bool.Parse(e.ChangedItem.Value.ToString());
		}

		private void ctlPropGridTP3_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			if(e.ChangedItem.Label.Equals("Enable") == true)
				ctlPropChkTP3.Checked = bool.Parse(e.ChangedItem.Value.ToString());
		}

		private void ctlPropGridTP4_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			if(e.ChangedItem.Label.Equals("Enable") == true)
				ctlPropChkTP4.Checked = bool.Parse(e.ChangedItem.Value.ToString());
		}

		private void ctlPropGridTP5_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			if(e.ChangedItem.Label.Equals("Enable") == true)
				ctlPropChkTP5.Checked = bool.Parse(e.ChangedItem.Value.ToString());
		}

		private void ctlPropChkTP6_CheckedChanged(object sender, System.EventArgs e)
		{
			ctlPropGridTP6.Enabled = ctlPropChkTP6.Checked;
			Search.FileCriteria.EnableFileSearch = ctlPropChkTP6.Checked;
			ctlPropGridTP6.Refresh();
		}

		/// <summary>
		/// This section's flag is labelled EnableFileSearch rather than Enable.
		/// </summary>
		private void ctlPropGridTP6_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			if(e.ChangedItem.Label.Equals("EnableFileSearch") == true)
				ctlPropChkTP6.Checked = bool.Parse(e.ChangedItem.Value.ToString());
		}

		/// <summary>
		/// Only an OK close is blocked when validation has not passed; any other result closes
		/// without checks.
		/// </summary>
		private void AppSearch_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(this.DialogResult == DialogResult.OK)
				e.Cancel = !IsValid;
		}
	}
}
