/*
 * Runs a two-mode wizard dialog. One mode builds a Windows Installer transform from a source and
 * an updated MSI package; the other applies an existing transform to a source package and writes
 * the result as a new MSI file. The radio buttons on the first page set the Method string, and the
 * Next and Back handlers compare each page's Tag against it to skip the other mode's pages. Browse
 * buttons and text boxes only collect paths and options, and nothing touches disk until the form
 * closes with an OK result. The Closing handler then dispatches on Method to DoCreate or DoApply,
 * which call Windows Installer functions through NETXP wrappers, stage their work in a temp file
 * and keep the wizard open when they fail.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using NETXP;

namespace Cylerio.ObleNix.Main
{
	/// <summary>
	/// Summary description for MST Wizard.
	/// </summary>
	public class TransformWiz : NETXP.Forms.Wizard
	{
		private System.Windows.Forms.TabPage ctlTPIntro;
		private System.Windows.Forms.TabPage ctlTPFinish;
		private System.Windows.Forms.Label ctlLblTitlePg1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public System.Data.DataSet Project;
		/// <summary>
		/// Receives exceptions from the file copies in DoCreate and DoApply, and those catch blocks
		/// call it without a null check. The caller therefore has to set it before the wizard can
		/// close with OK.
		/// </summary>
		public Cylerio.ObleNix.Plugins.IMainForm MainForm;
		public string ProjectFolder;
		public string ProjectName;
		private System.Windows.Forms.Label ctlLblWelcome1;
		private System.Windows.Forms.Label ctlLblWelcome2;
		private System.Windows.Forms.Label ctlLblFinished;
		private System.Windows.Forms.TabPage ctlTPInstFiles;
		private NETXP.Controls.XPButton ctlBtnBrowseSrc;
		/// <summary>
		/// One dialog serves the source, updated and apply-source browse buttons, so the file name
		/// last picked for one of them is still in the dialog when another button opens it.
		/// </summary>
		private System.Windows.Forms.OpenFileDialog cmpOpenMSI;
		private System.Windows.Forms.Label ctlLblSrc;
		private NETXP.Controls.AutoTextBox ctlTxtSrc;
		private System.Windows.Forms.Label ctlLblInstFiles;
		private System.Windows.Forms.Label ctlLblTitlePg2;
		private System.Windows.Forms.Label ctlLblTitlePg3;
		private System.Windows.Forms.Panel ctlPnlSrc;
		private System.Windows.Forms.Label ctlLblUpd;
		private System.Windows.Forms.Label ctlSep;
		private System.Windows.Forms.Panel ctlPnlUpd;
		private NETXP.Controls.AutoTextBox ctlTxtUpd;
		private NETXP.Controls.XPButton ctlBtnBrowseUpd;
		private System.Windows.Forms.TabPage ctlTPTransformValidation;
		private System.Windows.Forms.TabPage ctlTPTransformErrors;
		private System.Windows.Forms.TabPage ctlTPSave;
		private System.Windows.Forms.TabPage ctlTPAInstFiles;
		/// <summary>
		/// Picks the transform to apply. Its path goes straight to MsiDatabaseApplyTransform in
		/// DoApply without a separate existence check.
		/// </summary>
		private System.Windows.Forms.OpenFileDialog cmpOpenMST;
		/// <summary>
		/// Chooses the path that DoCreate's final copy writes the finished transform to.
		/// </summary>
		private System.Windows.Forms.SaveFileDialog cmpSaveMST;
		private System.Windows.Forms.Label ctlLblValidationHdr;
		private System.Windows.Forms.Label ctlLblMorelabels;
		/// <summary>
		/// Master switch for the validation options. Only DoCreate reads it, so it has no effect in
		/// Apply mode.
		/// </summary>
		private System.Windows.Forms.CheckBox ctlChkValidate;
		private System.Windows.Forms.GroupBox ctlGBOptions;
		private System.Windows.Forms.CheckBox ctlChkValidateLanguage;
		private System.Windows.Forms.CheckBox ctlChkValidateProduct;
		private System.Windows.Forms.CheckBox ctlChkValidatePlatform;
		private System.Windows.Forms.CheckBox ctlChkValidateUpg;
		private System.Windows.Forms.Label ctlLblVermatch;
		/// <summary>
		/// DoCreate turns the selected index, not the text, into a flag: 1, 2 and 3 each pick one
		/// version-matching flag, and 0 picks none.
		/// </summary>
		private System.Windows.Forms.ComboBox ctlCmbVerMatch;
		/// <summary>
		/// Uses the same index-driven mapping as the version-matching list, with indices 1 to 5
		/// each picking one relationship flag and 0 picking none.
		/// </summary>
		private System.Windows.Forms.ComboBox ctlCmbVerRelat;
		private System.Windows.Forms.Label ctlLblVerrel;
		private System.Windows.Forms.GroupBox ctlGBOptions2;
		private System.Windows.Forms.CheckBox ctlChkSuppressDeltbl;
		private System.Windows.Forms.CheckBox ctlChkSuppressAddtbl;
		private System.Windows.Forms.CheckBox ctlChkSuppressDelrow;
		private System.Windows.Forms.CheckBox ctlChkSuppressAddrow;
		/// <summary>
		/// Master switch for the suppression options. DoCreate and DoApply both read it and its
		/// child boxes.
		/// </summary>
		private System.Windows.Forms.CheckBox ctlChkSuppress;
		private System.Windows.Forms.Label ctlLblNotthisagain;
		private System.Windows.Forms.Label ctlLblComingup_panels;
		private System.Windows.Forms.CheckBox ctlChkSuppressModify;
		private System.Windows.Forms.CheckBox ctlChkSuppressCodepage;
		private System.Windows.Forms.Label ctlLblOutputFileYadda;
		private System.Windows.Forms.Label ctlLblOutputLocYadda;
		private System.Windows.Forms.Panel ctlPnlWhocares;
		private NETXP.Controls.AutoTextBox ctlTxtXfrmLocationSave;
		private NETXP.Controls.XPButton ctlBtnBrowseXfrmSave;
		private System.Windows.Forms.Label ctlLblFullpathagain;
		private System.Windows.Forms.Label ctlLblAction;
		/// <summary>
		/// Its CheckedChanged handler, shared with ctlRBApply, keeps Method in step with the
		/// selection.
		/// </summary>
		private System.Windows.Forms.RadioButton ctlRBCreate;
		private System.Windows.Forms.RadioButton ctlRBApply;
		private System.Windows.Forms.Panel ctlPnlWedontcare;
		private NETXP.Controls.AutoTextBox ctlTxtXfrmLocationLoad;
		private NETXP.Controls.XPButton ctlBtnBrowseXfrmLoad;
		private System.Windows.Forms.Label ctlLblXfrm;
		private System.Windows.Forms.Label ctlLblSepInstFiles;
		private System.Windows.Forms.Panel ctlPnlQAisgonnakillme;
		/// <summary>
		/// Source package for Apply mode. DoApply checks that it exists, copies it to a temp file
		/// and also opens it read-only.
		/// </summary>
		private NETXP.Controls.AutoTextBox ctlTxtSrcInstApply;
		private NETXP.Controls.XPButton ctlBtnBrowseSrcApply;
		private System.Windows.Forms.Label ctlLblSrcInstFile;
		private System.Windows.Forms.Label ctlLblInstFilesHdr;
		private System.Windows.Forms.Label ctlLblInstFilesTitle;
		private System.Windows.Forms.Panel ctlPnlOhthatsrightWedonthaveQA;
		/// <summary>
		/// Output path for Apply mode, used by DoApply both as the copy target and in one of its
		/// failure messages.
		/// </summary>
		private NETXP.Controls.AutoTextBox ctlTxtMSIFileSave;
		private NETXP.Controls.XPButton ctlBtnShitshitshit;
		private System.Windows.Forms.Label ctlLblOutputFile;
		private System.Windows.Forms.Label ctlLblWhereOutputFile;
		private System.Windows.Forms.Label ctlLblGettingbored;
		private System.Windows.Forms.SaveFileDialog cmpSaveMSI;
		/// <summary>
		/// Starts as "Create" to match ctlRBCreate, which the designer sets as checked.
		/// </summary>
		private string Method = "Create";
		private NETXP.Controls.XPButton HelpBtn;
		private System.Windows.Forms.TabPage ctlTPASave;

		/// <summary>
		/// Navigation in NextButton_Click and BackButton_Click walks pages by index and filters
		/// them by Tag. This means the order of the Controls.Add calls below is the wizard's page
		/// order.
		/// </summary>
		public TransformWiz()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// silly VS misses this, duh
			WizardPages.TabPages.Clear();

			// The first page must be tagged "Both" so the backward skip loop always stops at index
			// 0. The last page must also be "Both" so the forward loop stops before running past
			// the end. Every page needs a non-null Tag.
			WizardPages.Controls.Add(ctlTPIntro);
			// After these calls the indices are Intro 0, InstFiles 1, AInstFiles 2,
			// TransformValidation 3, TransformErrors 4, Save 5, ASave 6 and Finish 7. Create mode
			// visits 0, 1, 3, 4, 5, 7; Apply mode visits 0, 2, 4, 6, 7.
			WizardPages.Controls.Add(ctlTPInstFiles);
			WizardPages.Controls.Add(ctlTPAInstFiles);
			// Tagged "Create" because only DoCreate reads the validation options.
			WizardPages.Controls.Add(ctlTPTransformValidation);
			// Tagged "Both" because DoCreate and DoApply both build the suppression mask from this
			// page.
			WizardPages.Controls.Add(ctlTPTransformErrors);
			WizardPages.Controls.Add(ctlTPSave);
			WizardPages.Controls.Add(ctlTPASave);
			// Added last so its index, 7, equals TabCount - 1, which is the index NextButton_Click
			// checks to show the Finish caption.
			WizardPages.Controls.Add(ctlTPFinish);

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// When disposing is true the designer's component container is released. The base
			// class call runs on both paths.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TransformWiz));
			this.ctlTPInstFiles = new System.Windows.Forms.TabPage();
			this.ctlPnlUpd = new System.Windows.Forms.Panel();
			this.ctlTxtUpd = new NETXP.Controls.AutoTextBox();
			this.ctlBtnBrowseUpd = new NETXP.Controls.XPButton();
			this.ctlLblUpd = new System.Windows.Forms.Label();
			this.ctlSep = new System.Windows.Forms.Label();
			this.ctlPnlSrc = new System.Windows.Forms.Panel();
			this.ctlTxtSrc = new NETXP.Controls.AutoTextBox();
			this.ctlBtnBrowseSrc = new NETXP.Controls.XPButton();
			this.ctlLblSrc = new System.Windows.Forms.Label();
			this.ctlLblInstFiles = new System.Windows.Forms.Label();
			this.ctlLblTitlePg2 = new System.Windows.Forms.Label();
			this.ctlTPIntro = new System.Windows.Forms.TabPage();
			this.ctlRBApply = new System.Windows.Forms.RadioButton();
			this.ctlRBCreate = new System.Windows.Forms.RadioButton();
			this.ctlLblAction = new System.Windows.Forms.Label();
			this.ctlLblWelcome2 = new System.Windows.Forms.Label();
			this.ctlLblWelcome1 = new System.Windows.Forms.Label();
			this.ctlLblTitlePg1 = new System.Windows.Forms.Label();
			this.ctlTPFinish = new System.Windows.Forms.TabPage();
			this.ctlLblFinished = new System.Windows.Forms.Label();
			this.ctlLblTitlePg3 = new System.Windows.Forms.Label();
			this.cmpOpenMSI = new System.Windows.Forms.OpenFileDialog();
			this.ctlTPTransformValidation = new System.Windows.Forms.TabPage();
			this.ctlGBOptions = new System.Windows.Forms.GroupBox();
			this.ctlCmbVerRelat = new System.Windows.Forms.ComboBox();
			this.ctlLblVerrel = new System.Windows.Forms.Label();
			this.ctlCmbVerMatch = new System.Windows.Forms.ComboBox();
			this.ctlLblVermatch = new System.Windows.Forms.Label();
			this.ctlChkValidateUpg = new System.Windows.Forms.CheckBox();
			this.ctlChkValidatePlatform = new System.Windows.Forms.CheckBox();
			this.ctlChkValidateProduct = new System.Windows.Forms.CheckBox();
			this.ctlChkValidateLanguage = new System.Windows.Forms.CheckBox();
			this.ctlChkValidate = new System.Windows.Forms.CheckBox();
			this.ctlLblValidationHdr = new System.Windows.Forms.Label();
			this.ctlLblMorelabels = new System.Windows.Forms.Label();
			this.ctlTPTransformErrors = new System.Windows.Forms.TabPage();
			this.ctlGBOptions2 = new System.Windows.Forms.GroupBox();
			this.ctlChkSuppressCodepage = new System.Windows.Forms.CheckBox();
			this.ctlChkSuppressModify = new System.Windows.Forms.CheckBox();
			this.ctlChkSuppressDeltbl = new System.Windows.Forms.CheckBox();
			this.ctlChkSuppressAddtbl = new System.Windows.Forms.CheckBox();
			this.ctlChkSuppressDelrow = new System.Windows.Forms.CheckBox();
			this.ctlChkSuppressAddrow = new System.Windows.Forms.CheckBox();
			this.ctlChkSuppress = new System.Windows.Forms.CheckBox();
			this.ctlLblNotthisagain = new System.Windows.Forms.Label();
			this.ctlLblComingup_panels = new System.Windows.Forms.Label();
			this.ctlTPSave = new System.Windows.Forms.TabPage();
			this.ctlPnlWhocares = new System.Windows.Forms.Panel();
			this.ctlTxtXfrmLocationSave = new NETXP.Controls.AutoTextBox();
			this.ctlBtnBrowseXfrmSave = new NETXP.Controls.XPButton();
			this.ctlLblFullpathagain = new System.Windows.Forms.Label();
			this.ctlLblOutputFileYadda = new System.Windows.Forms.Label();
			this.ctlLblOutputLocYadda = new System.Windows.Forms.Label();
			this.ctlTPAInstFiles = new System.Windows.Forms.TabPage();
			this.ctlPnlWedontcare = new System.Windows.Forms.Panel();
			this.ctlTxtXfrmLocationLoad = new NETXP.Controls.AutoTextBox();
			this.ctlBtnBrowseXfrmLoad = new NETXP.Controls.XPButton();
			this.ctlLblXfrm = new System.Windows.Forms.Label();
			this.ctlLblSepInstFiles = new System.Windows.Forms.Label();
			this.ctlPnlQAisgonnakillme = new System.Windows.Forms.Panel();
			this.ctlTxtSrcInstApply = new NETXP.Controls.AutoTextBox();
			this.ctlBtnBrowseSrcApply = new NETXP.Controls.XPButton();
			this.ctlLblSrcInstFile = new System.Windows.Forms.Label();
			this.ctlLblInstFilesHdr = new System.Windows.Forms.Label();
			this.ctlLblInstFilesTitle = new System.Windows.Forms.Label();
			this.cmpOpenMST = new System.Windows.Forms.OpenFileDialog();
			this.cmpSaveMST = new System.Windows.Forms.SaveFileDialog();
			this.ctlTPASave = new System.Windows.Forms.TabPage();
			this.ctlPnlOhthatsrightWedonthaveQA = new System.Windows.Forms.Panel();
			this.ctlTxtMSIFileSave = new NETXP.Controls.AutoTextBox();
			this.ctlBtnShitshitshit = new NETXP.Controls.XPButton();
			this.ctlLblOutputFile = new System.Windows.Forms.Label();
			this.ctlLblWhereOutputFile = new System.Windows.Forms.Label();
			this.ctlLblGettingbored = new System.Windows.Forms.Label();
			this.cmpSaveMSI = new System.Windows.Forms.SaveFileDialog();
			this.HelpBtn = new NETXP.Controls.XPButton();
			this.TitlePanel.SuspendLayout();
			this.LowerPanel.SuspendLayout();
			this.WizardPages.SuspendLayout();
			this.ctlTPInstFiles.SuspendLayout();
			this.ctlPnlUpd.SuspendLayout();
			this.ctlPnlSrc.SuspendLayout();
			this.ctlTPIntro.SuspendLayout();
			this.ctlTPFinish.SuspendLayout();
			this.ctlTPTransformValidation.SuspendLayout();
			this.ctlGBOptions.SuspendLayout();
			this.ctlTPTransformErrors.SuspendLayout();
			this.ctlGBOptions2.SuspendLayout();
			this.ctlTPSave.SuspendLayout();
			this.ctlPnlWhocares.SuspendLayout();
			this.ctlTPAInstFiles.SuspendLayout();
			this.ctlPnlWedontcare.SuspendLayout();
			this.ctlPnlQAisgonnakillme.SuspendLayout();
			this.ctlTPASave.SuspendLayout();
			this.ctlPnlOhthatsrightWedonthaveQA.SuspendLayout();
			this.SuspendLayout();
			// 
			// TitlePanel
			// 
			this.TitlePanel.DockPadding.Bottom = 4;
			this.TitlePanel.DockPadding.Left = 8;
			this.TitlePanel.DockPadding.Right = 8;
			this.TitlePanel.DockPadding.Top = 4;
			this.TitlePanel.Name = "TitlePanel";
			this.TitlePanel.Size = new System.Drawing.Size(554, 40);
			// 
			// ProductLogo
			// 
			this.ProductLogo.Location = new System.Drawing.Point(514, 4);
			this.ProductLogo.Name = "ProductLogo";
			// 
			// PageTitle
			// 
			this.PageTitle.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.PageTitle.Location = new System.Drawing.Point(55, 4);
			this.PageTitle.Name = "PageTitle";
			this.PageTitle.Size = new System.Drawing.Size(491, 32);
			this.PageTitle.Text = "ObleNix Transform Wizard";
			// 
			// Separator
			// 
			this.Separator.Location = new System.Drawing.Point(40, 4);
			this.Separator.Name = "Separator";
			// 
			// WizardLogo
			// 
			this.WizardLogo.Image = ((System.Drawing.Bitmap)(resources.GetObject("WizardLogo.Image")));
			this.WizardLogo.Location = new System.Drawing.Point(8, 4);
			this.WizardLogo.Name = "WizardLogo";
			// 
			// LowerPanel
			// 
			this.LowerPanel.Controls.Add(this.HelpBtn);
			this.LowerPanel.Location = new System.Drawing.Point(0, 328);
			this.LowerPanel.Name = "LowerPanel";
			this.LowerPanel.Size = new System.Drawing.Size(554, 40);
			this.LowerPanel.Controls.SetChildIndex(this.BackButton, 0);
			this.LowerPanel.Controls.SetChildIndex(this.NextButton, 0);
			this.LowerPanel.Controls.SetChildIndex(this.OKBtn, 0);
			this.LowerPanel.Controls.SetChildIndex(this.CancelBtn, 0);
			this.LowerPanel.Controls.SetChildIndex(this.HelpBtn, 0);
			// 
			// CancelBtn
			// 
			this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
			this.CancelBtn.Location = new System.Drawing.Point(360, 8);
			this.CancelBtn.Name = "CancelBtn";
			// 
			// NextButton
			// 
			this.NextButton.Image = ((System.Drawing.Image)(resources.GetObject("NextButton.Image")));
			this.NextButton.Location = new System.Drawing.Point(256, 8);
			this.NextButton.Name = "NextButton";
			this.NextButton.Click += new System.EventHandler(this.NextButton_Click);
			// 
			// BackButton
			// 
			this.BackButton.Image = ((System.Drawing.Image)(resources.GetObject("BackButton.Image")));
			this.BackButton.Location = new System.Drawing.Point(160, 8);
			this.BackButton.Name = "BackButton";
			this.BackButton.Click += new System.EventHandler(this.BackButton_Click);
			// 
			// WizardPages
			// 
			this.WizardPages.Controls.Add(this.ctlTPIntro);
			this.WizardPages.Controls.Add(this.ctlTPInstFiles);
			this.WizardPages.Controls.Add(this.ctlTPTransformValidation);
			this.WizardPages.Controls.Add(this.ctlTPTransformErrors);
			this.WizardPages.Controls.Add(this.ctlTPSave);
			this.WizardPages.Controls.Add(this.ctlTPFinish);
			this.WizardPages.Controls.Add(this.ctlTPAInstFiles);
			this.WizardPages.Controls.Add(this.ctlTPASave);
			this.WizardPages.Location = new System.Drawing.Point(0, 42);
			this.WizardPages.Name = "WizardPages";
			this.WizardPages.Size = new System.Drawing.Size(554, 278);
			this.WizardPages.SelectedIndexChanged += new System.EventHandler(this.WizardPages_SelectedIndexChanged);
			// 
			// EtchedLine
			// 
			this.EtchedLine.Location = new System.Drawing.Point(0, 320);
			this.EtchedLine.Name = "EtchedLine";
			this.EtchedLine.Size = new System.Drawing.Size(554, 8);
			// 
			// OKBtn
			// 
			this.OKBtn.Location = new System.Drawing.Point(368, 8);
			this.OKBtn.Name = "OKBtn";
			// 
			// ctlTPInstFiles
			// 
			this.ctlTPInstFiles.Controls.Add(this.ctlPnlUpd);
			this.ctlTPInstFiles.Controls.Add(this.ctlLblUpd);
			this.ctlTPInstFiles.Controls.Add(this.ctlSep);
			this.ctlTPInstFiles.Controls.Add(this.ctlPnlSrc);
			this.ctlTPInstFiles.Controls.Add(this.ctlLblSrc);
			this.ctlTPInstFiles.Controls.Add(this.ctlLblInstFiles);
			this.ctlTPInstFiles.Controls.Add(this.ctlLblTitlePg2);
			this.ctlTPInstFiles.DockPadding.All = 8;
			this.ctlTPInstFiles.Location = new System.Drawing.Point(4, 22);
			this.ctlTPInstFiles.Name = "ctlTPInstFiles";
			this.ctlTPInstFiles.Size = new System.Drawing.Size(568, 298);
			this.ctlTPInstFiles.TabIndex = 2;
			this.ctlTPInstFiles.Text = "Installation Files";
			this.ctlTPInstFiles.Tag = "Create";
			// 
			// ctlPnlUpd
			// 
			this.ctlPnlUpd.Controls.Add(this.ctlTxtUpd);
			this.ctlPnlUpd.Controls.Add(this.ctlBtnBrowseUpd);
			this.ctlPnlUpd.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlPnlUpd.Location = new System.Drawing.Point(8, 183);
			this.ctlPnlUpd.Name = "ctlPnlUpd";
			this.ctlPnlUpd.Size = new System.Drawing.Size(552, 24);
			this.ctlPnlUpd.TabIndex = 16;
			// 
			// ctlTxtUpd
			// 
			this.ctlTxtUpd.AutoCompleteHeader = "UpdMSIXfrm";
			this.ctlTxtUpd.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTxtUpd.Location = new System.Drawing.Point(0, 0);
			this.ctlTxtUpd.Name = "ctlTxtUpd";
			this.ctlTxtUpd.Size = new System.Drawing.Size(448, 21);
			this.ctlTxtUpd.TabIndex = 5;
			this.ctlTxtUpd.Validating += new System.ComponentModel.CancelEventHandler(this.ctlTxtUpd_Validating);
			// 
			// ctlBtnBrowseUpd
			// 
			this.ctlBtnBrowseUpd.Dock = System.Windows.Forms.DockStyle.Right;
			this.ctlBtnBrowseUpd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnBrowseUpd.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnBrowseUpd.Image")));
			this.ctlBtnBrowseUpd.Location = new System.Drawing.Point(448, 0);
			this.ctlBtnBrowseUpd.Name = "ctlBtnBrowseUpd";
			this.ctlBtnBrowseUpd.Size = new System.Drawing.Size(104, 24);
			this.ctlBtnBrowseUpd.TabIndex = 12;
			this.ctlBtnBrowseUpd.Text = "&Browse . . .";
			this.ctlBtnBrowseUpd.Click += new System.EventHandler(this.ctlBtnBrowseUpd_Click);
			// 
			// ctlLblUpd
			// 
			this.ctlLblUpd.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblUpd.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblUpd.Location = new System.Drawing.Point(8, 160);
			this.ctlLblUpd.Name = "ctlLblUpd";
			this.ctlLblUpd.Size = new System.Drawing.Size(552, 23);
			this.ctlLblUpd.TabIndex = 14;
			this.ctlLblUpd.Text = "Updated Installation:";
			// 
			// ctlSep
			// 
			this.ctlSep.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlSep.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlSep.Location = new System.Drawing.Point(8, 140);
			this.ctlSep.Name = "ctlSep";
			this.ctlSep.Size = new System.Drawing.Size(552, 20);
			this.ctlSep.TabIndex = 15;
			// 
			// ctlPnlSrc
			// 
			this.ctlPnlSrc.Controls.Add(this.ctlTxtSrc);
			this.ctlPnlSrc.Controls.Add(this.ctlBtnBrowseSrc);
			this.ctlPnlSrc.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlPnlSrc.Location = new System.Drawing.Point(8, 116);
			this.ctlPnlSrc.Name = "ctlPnlSrc";
			this.ctlPnlSrc.Size = new System.Drawing.Size(552, 24);
			this.ctlPnlSrc.TabIndex = 13;
			// 
			// ctlTxtSrc
			// 
			this.ctlTxtSrc.AutoCompleteHeader = "SrcMSIXfrm";
			this.ctlTxtSrc.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTxtSrc.Location = new System.Drawing.Point(0, 0);
			this.ctlTxtSrc.Name = "ctlTxtSrc";
			this.ctlTxtSrc.Size = new System.Drawing.Size(448, 21);
			this.ctlTxtSrc.TabIndex = 5;
			this.ctlTxtSrc.Validating += new System.ComponentModel.CancelEventHandler(this.ctlTxtSrc_Validating);
			// 
			// ctlBtnBrowseSrc
			// 
			this.ctlBtnBrowseSrc.Dock = System.Windows.Forms.DockStyle.Right;
			this.ctlBtnBrowseSrc.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnBrowseSrc.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnBrowseSrc.Image")));
			this.ctlBtnBrowseSrc.Location = new System.Drawing.Point(448, 0);
			this.ctlBtnBrowseSrc.Name = "ctlBtnBrowseSrc";
			this.ctlBtnBrowseSrc.Size = new System.Drawing.Size(104, 24);
			this.ctlBtnBrowseSrc.TabIndex = 12;
			this.ctlBtnBrowseSrc.Text = "&Browse . . .";
			this.ctlBtnBrowseSrc.Click += new System.EventHandler(this.ctlBtnBrowseSrc_Click);
			// 
			// ctlLblSrc
			// 
			this.ctlLblSrc.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblSrc.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblSrc.Location = new System.Drawing.Point(8, 96);
			this.ctlLblSrc.Name = "ctlLblSrc";
			this.ctlLblSrc.Size = new System.Drawing.Size(552, 20);
			this.ctlLblSrc.TabIndex = 6;
			this.ctlLblSrc.Text = "Source Installation:";
			this.ctlLblSrc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlLblInstFiles
			// 
			this.ctlLblInstFiles.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblInstFiles.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblInstFiles.Location = new System.Drawing.Point(8, 31);
			this.ctlLblInstFiles.Name = "ctlLblInstFiles";
			this.ctlLblInstFiles.Size = new System.Drawing.Size(552, 65);
			this.ctlLblInstFiles.TabIndex = 3;
			this.ctlLblInstFiles.Text = "Specify the paths to the MSI files that will be used to generate the transform. T" +
				"he source installation will be used as a reference for the transform while the u" +
				"pdated installation will be used to determine the differences between it and the" +
				" source installation.";
			// 
			// ctlLblTitlePg2
			// 
			this.ctlLblTitlePg2.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblTitlePg2.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ctlLblTitlePg2.Location = new System.Drawing.Point(8, 8);
			this.ctlLblTitlePg2.Name = "ctlLblTitlePg2";
			this.ctlLblTitlePg2.Size = new System.Drawing.Size(552, 23);
			this.ctlLblTitlePg2.TabIndex = 2;
			this.ctlLblTitlePg2.Text = "Installation Files";
			// 
			// ctlTPIntro
			// 
			this.ctlTPIntro.Controls.Add(this.ctlRBApply);
			this.ctlTPIntro.Controls.Add(this.ctlRBCreate);
			this.ctlTPIntro.Controls.Add(this.ctlLblAction);
			this.ctlTPIntro.Controls.Add(this.ctlLblWelcome2);
			this.ctlTPIntro.Controls.Add(this.ctlLblWelcome1);
			this.ctlTPIntro.Controls.Add(this.ctlLblTitlePg1);
			this.ctlTPIntro.DockPadding.All = 8;
			this.ctlTPIntro.Location = new System.Drawing.Point(4, 22);
			this.ctlTPIntro.Name = "ctlTPIntro";
			this.ctlTPIntro.Size = new System.Drawing.Size(546, 252);
			this.ctlTPIntro.TabIndex = 9;
			this.ctlTPIntro.Text = "Introduction";
			this.ctlTPIntro.Tag = "Both";
			// 
			// ctlRBApply
			// 
			this.ctlRBApply.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlRBApply.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlRBApply.Location = new System.Drawing.Point(8, 176);
			this.ctlRBApply.Name = "ctlRBApply";
			this.ctlRBApply.Size = new System.Drawing.Size(530, 24);
			this.ctlRBApply.TabIndex = 5;
			this.ctlRBApply.Text = "&Apply an existing transform";
			this.ctlRBApply.CheckedChanged += new System.EventHandler(this.radioButton2_CheckedChanged);
			// 
			// ctlRBCreate
			// 
			this.ctlRBCreate.Checked = true;
			this.ctlRBCreate.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlRBCreate.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlRBCreate.Location = new System.Drawing.Point(8, 152);
			this.ctlRBCreate.Name = "ctlRBCreate";
			this.ctlRBCreate.Size = new System.Drawing.Size(530, 24);
			this.ctlRBCreate.TabIndex = 4;
			this.ctlRBCreate.TabStop = true;
			this.ctlRBCreate.Text = "&Create a new transform";
			this.ctlRBCreate.CheckedChanged += new System.EventHandler(this.radioButton2_CheckedChanged);
			// 
			// ctlLblAction
			// 
			this.ctlLblAction.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblAction.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblAction.Location = new System.Drawing.Point(8, 136);
			this.ctlLblAction.Name = "ctlLblAction";
			this.ctlLblAction.Size = new System.Drawing.Size(530, 16);
			this.ctlLblAction.TabIndex = 3;
			this.ctlLblAction.Text = "Specify what action to perform:";
			// 
			// ctlLblWelcome2
			// 
			this.ctlLblWelcome2.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblWelcome2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblWelcome2.Location = new System.Drawing.Point(8, 96);
			this.ctlLblWelcome2.Name = "ctlLblWelcome2";
			this.ctlLblWelcome2.Size = new System.Drawing.Size(530, 40);
			this.ctlLblWelcome2.TabIndex = 2;
			this.ctlLblWelcome2.Text = "To begin configuring this new transform using the wizard, click Next. As you navi" +
				"gate through the wizard, you can click Back at anytime to move back to a previou" +
				"s section.";
			// 
			// ctlLblWelcome1
			// 
			this.ctlLblWelcome1.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblWelcome1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblWelcome1.Location = new System.Drawing.Point(8, 40);
			this.ctlLblWelcome1.Name = "ctlLblWelcome1";
			this.ctlLblWelcome1.Size = new System.Drawing.Size(530, 56);
			this.ctlLblWelcome1.TabIndex = 1;
			this.ctlLblWelcome1.Text = "Welcome to the ObleNix transform wizard.  This wizard will help you quickly cre" +
				"ate a transform between two MSI files. A transform is an MSI database that conta" +
				"ins only the differences between two MSI packages.";
			// 
			// ctlLblTitlePg1
			// 
			this.ctlLblTitlePg1.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblTitlePg1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblTitlePg1.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ctlLblTitlePg1.Location = new System.Drawing.Point(8, 8);
			this.ctlLblTitlePg1.Name = "ctlLblTitlePg1";
			this.ctlLblTitlePg1.Size = new System.Drawing.Size(530, 32);
			this.ctlLblTitlePg1.TabIndex = 0;
			this.ctlLblTitlePg1.Text = "Welcome";
			// 
			// ctlTPFinish
			// 
			this.ctlTPFinish.Controls.Add(this.ctlLblFinished);
			this.ctlTPFinish.Controls.Add(this.ctlLblTitlePg3);
			this.ctlTPFinish.DockPadding.All = 8;
			this.ctlTPFinish.Location = new System.Drawing.Point(4, 22);
			this.ctlTPFinish.Name = "ctlTPFinish";
			this.ctlTPFinish.Size = new System.Drawing.Size(568, 298);
			this.ctlTPFinish.TabIndex = 10;
			this.ctlTPFinish.Text = "Finish";
			this.ctlTPFinish.Tag = "Both";
			// 
			// ctlLblFinished
			// 
			this.ctlLblFinished.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblFinished.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblFinished.Location = new System.Drawing.Point(8, 40);
			this.ctlLblFinished.Name = "ctlLblFinished";
			this.ctlLblFinished.Size = new System.Drawing.Size(552, 56);
			this.ctlLblFinished.TabIndex = 5;
			this.ctlLblFinished.Text = "Congratulations! You have completed the ObleNix transform wizard. Click Finish" +
				" now to create the transform or click Back to go back and review your options. " +
				"Once created, a transform can no longer be modified. To create an updated transf" +
				"orm, you have to run this wizard again.";
			// 
			// ctlLblTitlePg3
			// 
			this.ctlLblTitlePg3.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblTitlePg3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblTitlePg3.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ctlLblTitlePg3.Location = new System.Drawing.Point(8, 8);
			this.ctlLblTitlePg3.Name = "ctlLblTitlePg3";
			this.ctlLblTitlePg3.Size = new System.Drawing.Size(552, 32);
			this.ctlLblTitlePg3.TabIndex = 1;
			this.ctlLblTitlePg3.Text = "Finished";
			// 
			// cmpOpenMSI
			// 
			this.cmpOpenMSI.DefaultExt = "msi";
			this.cmpOpenMSI.Filter = "MSI Files|*.msi";
			this.cmpOpenMSI.RestoreDirectory = true;
			// 
			// ctlTPTransformValidation
			// 
			this.ctlTPTransformValidation.Controls.Add(this.ctlGBOptions);
			this.ctlTPTransformValidation.Controls.Add(this.ctlChkValidate);
			this.ctlTPTransformValidation.Controls.Add(this.ctlLblValidationHdr);
			this.ctlTPTransformValidation.Controls.Add(this.ctlLblMorelabels);
			this.ctlTPTransformValidation.DockPadding.All = 8;
			this.ctlTPTransformValidation.Location = new System.Drawing.Point(4, 22);
			this.ctlTPTransformValidation.Name = "ctlTPTransformValidation";
			this.ctlTPTransformValidation.Size = new System.Drawing.Size(568, 298);
			this.ctlTPTransformValidation.TabIndex = 11;
			this.ctlTPTransformValidation.Text = "Validation Options";
			this.ctlTPTransformValidation.Tag = "Create";
			// 
			// ctlGBOptions
			// 
			this.ctlGBOptions.Controls.Add(this.ctlCmbVerRelat);
			this.ctlGBOptions.Controls.Add(this.ctlLblVerrel);
			this.ctlGBOptions.Controls.Add(this.ctlCmbVerMatch);
			this.ctlGBOptions.Controls.Add(this.ctlLblVermatch);
			this.ctlGBOptions.Controls.Add(this.ctlChkValidateUpg);
			this.ctlGBOptions.Controls.Add(this.ctlChkValidatePlatform);
			this.ctlGBOptions.Controls.Add(this.ctlChkValidateProduct);
			this.ctlGBOptions.Controls.Add(this.ctlChkValidateLanguage);
			this.ctlGBOptions.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlGBOptions.Enabled = false;
			this.ctlGBOptions.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlGBOptions.Location = new System.Drawing.Point(8, 80);
			this.ctlGBOptions.Name = "ctlGBOptions";
			this.ctlGBOptions.Size = new System.Drawing.Size(552, 120);
			this.ctlGBOptions.TabIndex = 7;
			this.ctlGBOptions.TabStop = false;
			this.ctlGBOptions.Text = "Options";
			// 
			// ctlCmbVerRelat
			// 
			this.ctlCmbVerRelat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.ctlCmbVerRelat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlCmbVerRelat.Items.AddRange(new object[] {
																												"None",
																												"Transform version < Source version",
																												"Transform version <= Source version",
																												"Transform version = Source version",
																												"Transform version >= Source version",
																												"Transform version > Source version"});
			this.ctlCmbVerRelat.Location = new System.Drawing.Point(342, 88);
			this.ctlCmbVerRelat.Name = "ctlCmbVerRelat";
			this.ctlCmbVerRelat.Size = new System.Drawing.Size(200, 21);
			this.ctlCmbVerRelat.TabIndex = 7;
			// 
			// ctlLblVerrel
			// 
			this.ctlLblVerrel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.ctlLblVerrel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblVerrel.Location = new System.Drawing.Point(342, 72);
			this.ctlLblVerrel.Name = "ctlLblVerrel";
			this.ctlLblVerrel.Size = new System.Drawing.Size(200, 23);
			this.ctlLblVerrel.TabIndex = 6;
			this.ctlLblVerrel.Text = "Version relationship:";
			// 
			// ctlCmbVerMatch
			// 
			this.ctlCmbVerMatch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ctlCmbVerMatch.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlCmbVerMatch.Items.AddRange(new object[] {
																												"Don't check",
																												"Major version only",
																												"Major and minor version only",
																												"Major, minor, and build number"});
			this.ctlCmbVerMatch.Location = new System.Drawing.Point(342, 35);
			this.ctlCmbVerMatch.Name = "ctlCmbVerMatch";
			this.ctlCmbVerMatch.Size = new System.Drawing.Size(200, 21);
			this.ctlCmbVerMatch.TabIndex = 5;
			// 
			// ctlLblVermatch
			// 
			this.ctlLblVermatch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ctlLblVermatch.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblVermatch.Location = new System.Drawing.Point(342, 19);
			this.ctlLblVermatch.Name = "ctlLblVermatch";
			this.ctlLblVermatch.Size = new System.Drawing.Size(200, 23);
			this.ctlLblVermatch.TabIndex = 4;
			this.ctlLblVermatch.Text = "Version matching:";
			// 
			// ctlChkValidateUpg
			// 
			this.ctlChkValidateUpg.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlChkValidateUpg.Location = new System.Drawing.Point(16, 88);
			this.ctlChkValidateUpg.Name = "ctlChkValidateUpg";
			this.ctlChkValidateUpg.Size = new System.Drawing.Size(304, 24);
			this.ctlChkValidateUpg.TabIndex = 3;
			this.ctlChkValidateUpg.Text = "Upgrade code must match source package";
			// 
			// ctlChkValidatePlatform
			// 
			this.ctlChkValidatePlatform.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlChkValidatePlatform.Location = new System.Drawing.Point(16, 64);
			this.ctlChkValidatePlatform.Name = "ctlChkValidatePlatform";
			this.ctlChkValidatePlatform.Size = new System.Drawing.Size(304, 24);
			this.ctlChkValidatePlatform.TabIndex = 2;
			this.ctlChkValidatePlatform.Text = "Platform must match source package";
			// 
			// ctlChkValidateProduct
			// 
			this.ctlChkValidateProduct.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlChkValidateProduct.Location = new System.Drawing.Point(16, 40);
			this.ctlChkValidateProduct.Name = "ctlChkValidateProduct";
			this.ctlChkValidateProduct.Size = new System.Drawing.Size(304, 24);
			this.ctlChkValidateProduct.TabIndex = 1;
			this.ctlChkValidateProduct.Text = "Product code must match source package";
			// 
			// ctlChkValidateLanguage
			// 
			this.ctlChkValidateLanguage.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlChkValidateLanguage.Location = new System.Drawing.Point(16, 16);
			this.ctlChkValidateLanguage.Name = "ctlChkValidateLanguage";
			this.ctlChkValidateLanguage.Size = new System.Drawing.Size(304, 24);
			this.ctlChkValidateLanguage.TabIndex = 0;
			this.ctlChkValidateLanguage.Text = "Default language must match source package";
			// 
			// ctlChkValidate
			// 
			this.ctlChkValidate.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlChkValidate.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlChkValidate.Location = new System.Drawing.Point(8, 56);
			this.ctlChkValidate.Name = "ctlChkValidate";
			this.ctlChkValidate.Size = new System.Drawing.Size(552, 24);
			this.ctlChkValidate.TabIndex = 6;
			this.ctlChkValidate.Text = "&Validate the following conditions before applying the transform:";
			this.ctlChkValidate.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.ctlChkValidate.CheckedChanged += new System.EventHandler(this.ctlChkValidate_CheckedChanged);
			// 
			// ctlLblValidationHdr
			// 
			this.ctlLblValidationHdr.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblValidationHdr.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblValidationHdr.Location = new System.Drawing.Point(8, 31);
			this.ctlLblValidationHdr.Name = "ctlLblValidationHdr";
			this.ctlLblValidationHdr.Size = new System.Drawing.Size(552, 25);
			this.ctlLblValidationHdr.TabIndex = 5;
			this.ctlLblValidationHdr.Text = "Specify additional conditions to be verified when the transform is applied.";
			// 
			// ctlLblMorelabels
			// 
			this.ctlLblMorelabels.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblMorelabels.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ctlLblMorelabels.Location = new System.Drawing.Point(8, 8);
			this.ctlLblMorelabels.Name = "ctlLblMorelabels";
			this.ctlLblMorelabels.Size = new System.Drawing.Size(552, 23);
			this.ctlLblMorelabels.TabIndex = 4;
			this.ctlLblMorelabels.Text = "Validation Options";
			// 
			// ctlTPTransformErrors
			// 
			this.ctlTPTransformErrors.Controls.Add(this.ctlGBOptions2);
			this.ctlTPTransformErrors.Controls.Add(this.ctlChkSuppress);
			this.ctlTPTransformErrors.Controls.Add(this.ctlLblNotthisagain);
			this.ctlTPTransformErrors.Controls.Add(this.ctlLblComingup_panels);
			this.ctlTPTransformErrors.DockPadding.All = 8;
			this.ctlTPTransformErrors.Location = new System.Drawing.Point(4, 22);
			this.ctlTPTransformErrors.Name = "ctlTPTransformErrors";
			this.ctlTPTransformErrors.Size = new System.Drawing.Size(568, 298);
			this.ctlTPTransformErrors.TabIndex = 12;
			this.ctlTPTransformErrors.Text = "Error Conditions";
			this.ctlTPTransformErrors.Tag = "Both";
			// 
			// ctlGBOptions2
			// 
			this.ctlGBOptions2.Controls.Add(this.ctlChkSuppressCodepage);
			this.ctlGBOptions2.Controls.Add(this.ctlChkSuppressModify);
			this.ctlGBOptions2.Controls.Add(this.ctlChkSuppressDeltbl);
			this.ctlGBOptions2.Controls.Add(this.ctlChkSuppressAddtbl);
			this.ctlGBOptions2.Controls.Add(this.ctlChkSuppressDelrow);
			this.ctlGBOptions2.Controls.Add(this.ctlChkSuppressAddrow);
			this.ctlGBOptions2.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlGBOptions2.Enabled = false;
			this.ctlGBOptions2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlGBOptions2.Location = new System.Drawing.Point(8, 80);
			this.ctlGBOptions2.Name = "ctlGBOptions2";
			this.ctlGBOptions2.Size = new System.Drawing.Size(552, 144);
			this.ctlGBOptions2.TabIndex = 11;
			this.ctlGBOptions2.TabStop = false;
			this.ctlGBOptions2.Text = "Options";
			// 
			// ctlChkSuppressCodepage
			// 
			this.ctlChkSuppressCodepage.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlChkSuppressCodepage.Location = new System.Drawing.Point(16, 116);
			this.ctlChkSuppressCodepage.Name = "ctlChkSuppressCodepage";
			this.ctlChkSuppressCodepage.Size = new System.Drawing.Size(280, 24);
			this.ctlChkSuppressCodepage.TabIndex = 5;
			this.ctlChkSuppressCodepage.Text = "Code page of transform does not match source";
			// 
			// ctlChkSuppressModify
			// 
			this.ctlChkSuppressModify.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlChkSuppressModify.Location = new System.Drawing.Point(16, 96);
			this.ctlChkSuppressModify.Name = "ctlChkSuppressModify";
			this.ctlChkSuppressModify.Size = new System.Drawing.Size(264, 24);
			this.ctlChkSuppressModify.TabIndex = 4;
			this.ctlChkSuppressModify.Text = "Modifying a row that does not exist";
			// 
			// ctlChkSuppressDeltbl
			// 
			this.ctlChkSuppressDeltbl.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlChkSuppressDeltbl.Location = new System.Drawing.Point(16, 76);
			this.ctlChkSuppressDeltbl.Name = "ctlChkSuppressDeltbl";
			this.ctlChkSuppressDeltbl.Size = new System.Drawing.Size(264, 24);
			this.ctlChkSuppressDeltbl.TabIndex = 3;
			this.ctlChkSuppressDeltbl.Text = "Deleting a table that does not exist";
			// 
			// ctlChkSuppressAddtbl
			// 
			this.ctlChkSuppressAddtbl.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlChkSuppressAddtbl.Location = new System.Drawing.Point(16, 56);
			this.ctlChkSuppressAddtbl.Name = "ctlChkSuppressAddtbl";
			this.ctlChkSuppressAddtbl.Size = new System.Drawing.Size(264, 24);
			this.ctlChkSuppressAddtbl.TabIndex = 2;
			this.ctlChkSuppressAddtbl.Text = "Adding an existing table";
			// 
			// ctlChkSuppressDelrow
			// 
			this.ctlChkSuppressDelrow.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlChkSuppressDelrow.Location = new System.Drawing.Point(16, 36);
			this.ctlChkSuppressDelrow.Name = "ctlChkSuppressDelrow";
			this.ctlChkSuppressDelrow.Size = new System.Drawing.Size(264, 24);
			this.ctlChkSuppressDelrow.TabIndex = 1;
			this.ctlChkSuppressDelrow.Text = "Deleting a row that does not exist";
			// 
			// ctlChkSuppressAddrow
			// 
			this.ctlChkSuppressAddrow.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlChkSuppressAddrow.Location = new System.Drawing.Point(16, 16);
			this.ctlChkSuppressAddrow.Name = "ctlChkSuppressAddrow";
			this.ctlChkSuppressAddrow.Size = new System.Drawing.Size(264, 24);
			this.ctlChkSuppressAddrow.TabIndex = 0;
			this.ctlChkSuppressAddrow.Text = "Adding an existing row";
			// 
			// ctlChkSuppress
			// 
			this.ctlChkSuppress.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlChkSuppress.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlChkSuppress.Location = new System.Drawing.Point(8, 56);
			this.ctlChkSuppress.Name = "ctlChkSuppress";
			this.ctlChkSuppress.Size = new System.Drawing.Size(552, 24);
			this.ctlChkSuppress.TabIndex = 10;
			this.ctlChkSuppress.Text = "&Suppress the following error conditions before applying the transform:";
			this.ctlChkSuppress.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.ctlChkSuppress.CheckedChanged += new System.EventHandler(this.ctlChkSuppress_CheckedChanged);
			// 
			// ctlLblNotthisagain
			// 
			this.ctlLblNotthisagain.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblNotthisagain.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblNotthisagain.Location = new System.Drawing.Point(8, 31);
			this.ctlLblNotthisagain.Name = "ctlLblNotthisagain";
			this.ctlLblNotthisagain.Size = new System.Drawing.Size(552, 25);
			this.ctlLblNotthisagain.TabIndex = 9;
			this.ctlLblNotthisagain.Text = "Specify which error conditions should be suppressed when the transform is applied" +
				".";
			// 
			// ctlLblComingup_panels
			// 
			this.ctlLblComingup_panels.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblComingup_panels.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ctlLblComingup_panels.Location = new System.Drawing.Point(8, 8);
			this.ctlLblComingup_panels.Name = "ctlLblComingup_panels";
			this.ctlLblComingup_panels.Size = new System.Drawing.Size(552, 23);
			this.ctlLblComingup_panels.TabIndex = 8;
			this.ctlLblComingup_panels.Text = "Suppress Error Conditions";
			// 
			// ctlTPSave
			// 
			this.ctlTPSave.Controls.Add(this.ctlPnlWhocares);
			this.ctlTPSave.Controls.Add(this.ctlLblFullpathagain);
			this.ctlTPSave.Controls.Add(this.ctlLblOutputFileYadda);
			this.ctlTPSave.Controls.Add(this.ctlLblOutputLocYadda);
			this.ctlTPSave.DockPadding.All = 8;
			this.ctlTPSave.Location = new System.Drawing.Point(4, 22);
			this.ctlTPSave.Name = "ctlTPSave";
			this.ctlTPSave.Size = new System.Drawing.Size(568, 298);
			this.ctlTPSave.TabIndex = 13;
			this.ctlTPSave.Text = "Output File";
			this.ctlTPSave.Tag = "Create";
			// 
			// ctlPnlWhocares
			// 
			this.ctlPnlWhocares.Controls.Add(this.ctlTxtXfrmLocationSave);
			this.ctlPnlWhocares.Controls.Add(this.ctlBtnBrowseXfrmSave);
			this.ctlPnlWhocares.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlPnlWhocares.Location = new System.Drawing.Point(8, 76);
			this.ctlPnlWhocares.Name = "ctlPnlWhocares";
			this.ctlPnlWhocares.Size = new System.Drawing.Size(552, 24);
			this.ctlPnlWhocares.TabIndex = 15;
			// 
			// ctlTxtXfrmLocationSave
			// 
			this.ctlTxtXfrmLocationSave.AutoCompleteHeader = "SaveXfrm";
			this.ctlTxtXfrmLocationSave.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTxtXfrmLocationSave.Location = new System.Drawing.Point(0, 0);
			this.ctlTxtXfrmLocationSave.Name = "ctlTxtXfrmLocationSave";
			this.ctlTxtXfrmLocationSave.Size = new System.Drawing.Size(448, 21);
			this.ctlTxtXfrmLocationSave.TabIndex = 5;
			this.ctlTxtXfrmLocationSave.Validating += new System.ComponentModel.CancelEventHandler(this.ctlTxtXfrmLocationSave_Validating);
			// 
			// ctlBtnBrowseXfrmSave
			// 
			this.ctlBtnBrowseXfrmSave.Dock = System.Windows.Forms.DockStyle.Right;
			this.ctlBtnBrowseXfrmSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnBrowseXfrmSave.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnBrowseXfrmSave.Image")));
			this.ctlBtnBrowseXfrmSave.Location = new System.Drawing.Point(448, 0);
			this.ctlBtnBrowseXfrmSave.Name = "ctlBtnBrowseXfrmSave";
			this.ctlBtnBrowseXfrmSave.Size = new System.Drawing.Size(104, 24);
			this.ctlBtnBrowseXfrmSave.TabIndex = 12;
			this.ctlBtnBrowseXfrmSave.Text = "&Browse . . .";
			this.ctlBtnBrowseXfrmSave.Click += new System.EventHandler(this.ctlBtnBrowseXfrmSave_Click);
			// 
			// ctlLblFullpathagain
			// 
			this.ctlLblFullpathagain.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblFullpathagain.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblFullpathagain.Location = new System.Drawing.Point(8, 56);
			this.ctlLblFullpathagain.Name = "ctlLblFullpathagain";
			this.ctlLblFullpathagain.Size = new System.Drawing.Size(552, 20);
			this.ctlLblFullpathagain.TabIndex = 14;
			this.ctlLblFullpathagain.Text = "Full path of the transform:";
			this.ctlLblFullpathagain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlLblOutputFileYadda
			// 
			this.ctlLblOutputFileYadda.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblOutputFileYadda.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblOutputFileYadda.Location = new System.Drawing.Point(8, 31);
			this.ctlLblOutputFileYadda.Name = "ctlLblOutputFileYadda";
			this.ctlLblOutputFileYadda.Size = new System.Drawing.Size(552, 25);
			this.ctlLblOutputFileYadda.TabIndex = 7;
			this.ctlLblOutputFileYadda.Text = "Specify where the transform should be saved after it is created.";
			// 
			// ctlLblOutputLocYadda
			// 
			this.ctlLblOutputLocYadda.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblOutputLocYadda.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ctlLblOutputLocYadda.Location = new System.Drawing.Point(8, 8);
			this.ctlLblOutputLocYadda.Name = "ctlLblOutputLocYadda";
			this.ctlLblOutputLocYadda.Size = new System.Drawing.Size(552, 23);
			this.ctlLblOutputLocYadda.TabIndex = 6;
			this.ctlLblOutputLocYadda.Text = "Output Location";
			// 
			// ctlTPAInstFiles
			// 
			this.ctlTPAInstFiles.Controls.Add(this.ctlPnlWedontcare);
			this.ctlTPAInstFiles.Controls.Add(this.ctlLblXfrm);
			this.ctlTPAInstFiles.Controls.Add(this.ctlLblSepInstFiles);
			this.ctlTPAInstFiles.Controls.Add(this.ctlPnlQAisgonnakillme);
			this.ctlTPAInstFiles.Controls.Add(this.ctlLblSrcInstFile);
			this.ctlTPAInstFiles.Controls.Add(this.ctlLblInstFilesHdr);
			this.ctlTPAInstFiles.Controls.Add(this.ctlLblInstFilesTitle);
			this.ctlTPAInstFiles.DockPadding.All = 8;
			this.ctlTPAInstFiles.Location = new System.Drawing.Point(4, 22);
			this.ctlTPAInstFiles.Name = "ctlTPAInstFiles";
			this.ctlTPAInstFiles.Size = new System.Drawing.Size(568, 298);
			this.ctlTPAInstFiles.TabIndex = 14;
			this.ctlTPAInstFiles.Text = "Installation Files";
			this.ctlTPAInstFiles.Tag = "Apply";
			// 
			// ctlPnlWedontcare
			// 
			this.ctlPnlWedontcare.Controls.Add(this.ctlTxtXfrmLocationLoad);
			this.ctlPnlWedontcare.Controls.Add(this.ctlBtnBrowseXfrmLoad);
			this.ctlPnlWedontcare.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlPnlWedontcare.Location = new System.Drawing.Point(8, 167);
			this.ctlPnlWedontcare.Name = "ctlPnlWedontcare";
			this.ctlPnlWedontcare.Size = new System.Drawing.Size(552, 24);
			this.ctlPnlWedontcare.TabIndex = 16;
			// 
			// ctlTxtXfrmLocationLoad
			// 
			this.ctlTxtXfrmLocationLoad.AutoCompleteHeader = "LoadXfrm";
			this.ctlTxtXfrmLocationLoad.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTxtXfrmLocationLoad.Location = new System.Drawing.Point(0, 0);
			this.ctlTxtXfrmLocationLoad.Name = "ctlTxtXfrmLocationLoad";
			this.ctlTxtXfrmLocationLoad.Size = new System.Drawing.Size(448, 21);
			this.ctlTxtXfrmLocationLoad.TabIndex = 5;
			this.ctlTxtXfrmLocationLoad.Validating += new System.ComponentModel.CancelEventHandler(this.ctlTxtXfrmLocationLoad_Validating);
			// 
			// ctlBtnBrowseXfrmLoad
			// 
			this.ctlBtnBrowseXfrmLoad.Dock = System.Windows.Forms.DockStyle.Right;
			this.ctlBtnBrowseXfrmLoad.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnBrowseXfrmLoad.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnBrowseXfrmLoad.Image")));
			this.ctlBtnBrowseXfrmLoad.Location = new System.Drawing.Point(448, 0);
			this.ctlBtnBrowseXfrmLoad.Name = "ctlBtnBrowseXfrmLoad";
			this.ctlBtnBrowseXfrmLoad.Size = new System.Drawing.Size(104, 24);
			this.ctlBtnBrowseXfrmLoad.TabIndex = 12;
			this.ctlBtnBrowseXfrmLoad.Text = "&Browse . . .";
			this.ctlBtnBrowseXfrmLoad.Click += new System.EventHandler(this.ctlBtnBrowseXfrmLoad_Click);
			// 
			// ctlLblXfrm
			// 
			this.ctlLblXfrm.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblXfrm.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblXfrm.Location = new System.Drawing.Point(8, 144);
			this.ctlLblXfrm.Name = "ctlLblXfrm";
			this.ctlLblXfrm.Size = new System.Drawing.Size(552, 23);
			this.ctlLblXfrm.TabIndex = 14;
			this.ctlLblXfrm.Text = "Transform File:";
			// 
			// ctlLblSepInstFiles
			// 
			this.ctlLblSepInstFiles.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblSepInstFiles.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblSepInstFiles.Location = new System.Drawing.Point(8, 124);
			this.ctlLblSepInstFiles.Name = "ctlLblSepInstFiles";
			this.ctlLblSepInstFiles.Size = new System.Drawing.Size(552, 20);
			this.ctlLblSepInstFiles.TabIndex = 15;
			// 
			// ctlPnlQAisgonnakillme
			// 
			this.ctlPnlQAisgonnakillme.Controls.Add(this.ctlTxtSrcInstApply);
			this.ctlPnlQAisgonnakillme.Controls.Add(this.ctlBtnBrowseSrcApply);
			this.ctlPnlQAisgonnakillme.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlPnlQAisgonnakillme.Location = new System.Drawing.Point(8, 100);
			this.ctlPnlQAisgonnakillme.Name = "ctlPnlQAisgonnakillme";
			this.ctlPnlQAisgonnakillme.Size = new System.Drawing.Size(552, 24);
			this.ctlPnlQAisgonnakillme.TabIndex = 13;
			// 
			// ctlTxtSrcInstApply
			// 
			this.ctlTxtSrcInstApply.AutoCompleteHeader = "SrcMSIXfrm";
			this.ctlTxtSrcInstApply.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTxtSrcInstApply.Location = new System.Drawing.Point(0, 0);
			this.ctlTxtSrcInstApply.Name = "ctlTxtSrcInstApply";
			this.ctlTxtSrcInstApply.Size = new System.Drawing.Size(448, 21);
			this.ctlTxtSrcInstApply.TabIndex = 5;
			this.ctlTxtSrcInstApply.Validating += new System.ComponentModel.CancelEventHandler(this.ctlTxtSrcInstApply_Validating);
			// 
			// ctlBtnBrowseSrcApply
			// 
			this.ctlBtnBrowseSrcApply.Dock = System.Windows.Forms.DockStyle.Right;
			this.ctlBtnBrowseSrcApply.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnBrowseSrcApply.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnBrowseSrcApply.Image")));
			this.ctlBtnBrowseSrcApply.Location = new System.Drawing.Point(448, 0);
			this.ctlBtnBrowseSrcApply.Name = "ctlBtnBrowseSrcApply";
			this.ctlBtnBrowseSrcApply.Size = new System.Drawing.Size(104, 24);
			this.ctlBtnBrowseSrcApply.TabIndex = 12;
			this.ctlBtnBrowseSrcApply.Text = "&Browse . . .";
			this.ctlBtnBrowseSrcApply.Click += new System.EventHandler(this.ctlBtnBrowseSrcApply_Click);
			// 
			// ctlLblSrcInstFile
			// 
			this.ctlLblSrcInstFile.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblSrcInstFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblSrcInstFile.Location = new System.Drawing.Point(8, 80);
			this.ctlLblSrcInstFile.Name = "ctlLblSrcInstFile";
			this.ctlLblSrcInstFile.Size = new System.Drawing.Size(552, 20);
			this.ctlLblSrcInstFile.TabIndex = 6;
			this.ctlLblSrcInstFile.Text = "Source Installation:";
			this.ctlLblSrcInstFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlLblInstFilesHdr
			// 
			this.ctlLblInstFilesHdr.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblInstFilesHdr.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblInstFilesHdr.Location = new System.Drawing.Point(8, 31);
			this.ctlLblInstFilesHdr.Name = "ctlLblInstFilesHdr";
			this.ctlLblInstFilesHdr.Size = new System.Drawing.Size(552, 49);
			this.ctlLblInstFilesHdr.TabIndex = 3;
			this.ctlLblInstFilesHdr.Text = "Specify the path to the transform (MST file) to apply and the path to the install" +
				"ation (MSI file) to which to apply the transform. The resulting database will be" +
				" saved as a new MSI file.";
			// 
			// ctlLblInstFilesTitle
			// 
			this.ctlLblInstFilesTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblInstFilesTitle.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ctlLblInstFilesTitle.Location = new System.Drawing.Point(8, 8);
			this.ctlLblInstFilesTitle.Name = "ctlLblInstFilesTitle";
			this.ctlLblInstFilesTitle.Size = new System.Drawing.Size(552, 23);
			this.ctlLblInstFilesTitle.TabIndex = 2;
			this.ctlLblInstFilesTitle.Text = "Installation Files";
			// 
			// cmpOpenMST
			// 
			this.cmpOpenMST.DefaultExt = "mst";
			this.cmpOpenMST.Filter = "Transform (MST) Files|*.mst";
			this.cmpOpenMST.RestoreDirectory = true;
			// 
			// cmpSaveMST
			// 
			this.cmpSaveMST.DefaultExt = "mst";
			this.cmpSaveMST.Filter = "Transform Files|*.mst";
			this.cmpSaveMST.RestoreDirectory = true;
			// 
			// ctlTPASave
			// 
			this.ctlTPASave.Controls.Add(this.ctlPnlOhthatsrightWedonthaveQA);
			this.ctlTPASave.Controls.Add(this.ctlLblOutputFile);
			this.ctlTPASave.Controls.Add(this.ctlLblWhereOutputFile);
			this.ctlTPASave.Controls.Add(this.ctlLblGettingbored);
			this.ctlTPASave.DockPadding.All = 8;
			this.ctlTPASave.Location = new System.Drawing.Point(4, 22);
			this.ctlTPASave.Name = "ctlTPASave";
			this.ctlTPASave.Size = new System.Drawing.Size(568, 298);
			this.ctlTPASave.TabIndex = 15;
			this.ctlTPASave.Text = "Output File";
			this.ctlTPASave.Tag = "Apply";
			// 
			// ctlPnlOhthatsrightWedonthaveQA
			// 
			this.ctlPnlOhthatsrightWedonthaveQA.Controls.Add(this.ctlTxtMSIFileSave);
			this.ctlPnlOhthatsrightWedonthaveQA.Controls.Add(this.ctlBtnShitshitshit);
			this.ctlPnlOhthatsrightWedonthaveQA.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlPnlOhthatsrightWedonthaveQA.Location = new System.Drawing.Point(8, 76);
			this.ctlPnlOhthatsrightWedonthaveQA.Name = "ctlPnlOhthatsrightWedonthaveQA";
			this.ctlPnlOhthatsrightWedonthaveQA.Size = new System.Drawing.Size(552, 24);
			this.ctlPnlOhthatsrightWedonthaveQA.TabIndex = 15;
			// 
			// ctlTxtMSIFileSave
			// 
			this.ctlTxtMSIFileSave.AutoCompleteHeader = "SaveMSIXfrm";
			this.ctlTxtMSIFileSave.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTxtMSIFileSave.Location = new System.Drawing.Point(0, 0);
			this.ctlTxtMSIFileSave.Name = "ctlTxtMSIFileSave";
			this.ctlTxtMSIFileSave.Size = new System.Drawing.Size(448, 21);
			this.ctlTxtMSIFileSave.TabIndex = 5;
			this.ctlTxtMSIFileSave.Validating += new System.ComponentModel.CancelEventHandler(this.ctlTxtMSIFileSave_Validating);
			// 
			// ctlBtnShitshitshit
			// 
			this.ctlBtnShitshitshit.Dock = System.Windows.Forms.DockStyle.Right;
			this.ctlBtnShitshitshit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnShitshitshit.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnShitshitshit.Image")));
			this.ctlBtnShitshitshit.Location = new System.Drawing.Point(448, 0);
			this.ctlBtnShitshitshit.Name = "ctlBtnShitshitshit";
			this.ctlBtnShitshitshit.Size = new System.Drawing.Size(104, 24);
			this.ctlBtnShitshitshit.TabIndex = 12;
			this.ctlBtnShitshitshit.Text = "&Browse . . .";
			this.ctlBtnShitshitshit.Click += new System.EventHandler(this.ctlBtnShitshitshit_Click);
			// 
			// ctlLblOutputFile
			// 
			this.ctlLblOutputFile.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblOutputFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblOutputFile.Location = new System.Drawing.Point(8, 56);
			this.ctlLblOutputFile.Name = "ctlLblOutputFile";
			this.ctlLblOutputFile.Size = new System.Drawing.Size(552, 20);
			this.ctlLblOutputFile.TabIndex = 14;
			this.ctlLblOutputFile.Text = "Full path of the MSI file:";
			this.ctlLblOutputFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlLblWhereOutputFile
			// 
			this.ctlLblWhereOutputFile.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblWhereOutputFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblWhereOutputFile.Location = new System.Drawing.Point(8, 31);
			this.ctlLblWhereOutputFile.Name = "ctlLblWhereOutputFile";
			this.ctlLblWhereOutputFile.Size = new System.Drawing.Size(552, 25);
			this.ctlLblWhereOutputFile.TabIndex = 7;
			this.ctlLblWhereOutputFile.Text = "Specify where the new installation file should be saved after the transform is a" +
				"pplied.";
			// 
			// ctlLblGettingbored
			// 
			this.ctlLblGettingbored.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblGettingbored.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ctlLblGettingbored.Location = new System.Drawing.Point(8, 8);
			this.ctlLblGettingbored.Name = "ctlLblGettingbored";
			this.ctlLblGettingbored.Size = new System.Drawing.Size(552, 23);
			this.ctlLblGettingbored.TabIndex = 6;
			this.ctlLblGettingbored.Text = "Output Location";
			// 
			// cmpSaveMSI
			// 
			this.cmpSaveMSI.DefaultExt = "msi";
			this.cmpSaveMSI.Filter = "MSI Files|*.msi";
			this.cmpSaveMSI.RestoreDirectory = true;
			// 
			// HelpBtn
			// 
			this.HelpBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.HelpBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.HelpBtn.Image = ((System.Drawing.Image)(resources.GetObject("HelpBtn.Image")));
			this.HelpBtn.Location = new System.Drawing.Point(456, 8);
			this.HelpBtn.Name = "HelpBtn";
			this.HelpBtn.Size = new System.Drawing.Size(88, 23);
			this.HelpBtn.TabIndex = 11;
			this.HelpBtn.Text = "&Help";
			this.HelpBtn.Click += new System.EventHandler(this.HelpBtn_Click);
			// 
			// TransformWiz
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(554, 368);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimumSize = new System.Drawing.Size(560, 400);
			this.Name = "TransformWiz";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Transform Wizard";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MSIWizard_Closing);
			this.Load += new System.EventHandler(this.MSIWizard_Load);
			this.TitlePanel.ResumeLayout(false);
			this.LowerPanel.ResumeLayout(false);
			this.WizardPages.ResumeLayout(false);
			this.ctlTPInstFiles.ResumeLayout(false);
			this.ctlPnlUpd.ResumeLayout(false);
			this.ctlPnlSrc.ResumeLayout(false);
			this.ctlTPIntro.ResumeLayout(false);
			this.ctlTPFinish.ResumeLayout(false);
			this.ctlTPTransformValidation.ResumeLayout(false);
			this.ctlGBOptions.ResumeLayout(false);
			this.ctlTPTransformErrors.ResumeLayout(false);
			this.ctlGBOptions2.ResumeLayout(false);
			this.ctlTPSave.ResumeLayout(false);
			this.ctlPnlWhocares.ResumeLayout(false);
			this.ctlTPAInstFiles.ResumeLayout(false);
			this.ctlPnlWedontcare.ResumeLayout(false);
			this.ctlPnlQAisgonnakillme.ResumeLayout(false);
			this.ctlTPASave.ResumeLayout(false);
			this.ctlPnlOhthatsrightWedonthaveQA.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Index 0 is "Don't check" and "None", so a fresh wizard adds no version flags unless the
		/// user picks another entry.
		/// </summary>
		private void MSIWizard_Load(object sender, System.EventArgs e)
		{
			// The designer leaves both lists unselected, so without these lines they would show
			// blank. An index of -1 would also match none of DoCreate's branches.
			ctlCmbVerMatch.SelectedIndex = 0;
			ctlCmbVerRelat.SelectedIndex = 0;
		}

		private void WizardPages_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}
		/// <summary>
		/// Builds a transform that turns the source package into the updated one and writes it to
		/// the chosen .mst path. Returns false after notifying the user, and every failure path
		/// closes whatever handles are open and deletes the temp file.
		/// </summary>
		private bool DoCreate()
		{
			// MsiOpenDatabase fills in each handle through ref. A handle stays IntPtr.Zero until
			// its open succeeds.
			IntPtr SrcHandle, UpdHandle;
			SrcHandle = UpdHandle = IntPtr.Zero;

			// open both databases

			int result = 0;
			// Both packages are opened read-only, so neither input is changed.
			result = NETXP.Win32.API.MsiOpenDatabase(this.ctlTxtSrc.Text,
				NETXP.Win32.MSI.MSIDBOPEN_READONLY, ref SrcHandle);

			// Nothing is open yet on this branch, so there is no handle to close and no temp file
			// to delete.
			if (result!=NETXP.Win32.MSI.ERROR_SUCCESS)
			{
				NETXP.Library.Msg.Notify(this,
					Application.ProductName,
					"Failed to open source installation: '" +
					this.ctlTxtSrc.Text +
					"'. Make sure the file exists.");
				return false;
			}

			// This database is opened only after the source open succeeded, so every later failure
			// path closes SrcHandle.
			result = NETXP.Win32.API.MsiOpenDatabase(this.ctlTxtUpd.Text,
				NETXP.Win32.MSI.MSIDBOPEN_READONLY, ref UpdHandle);

			if (result!=NETXP.Win32.MSI.ERROR_SUCCESS)
			{
				// Only the source handle exists at this point, so only it is closed.
				NETXP.Win32.API.MsiCloseHandle(SrcHandle);
				NETXP.Library.Msg.Notify(this,
					Application.ProductName,
					"Failed to open updated installation: '" +
					this.ctlTxtUpd.Text +
					"'. Make sure the file exists.");
				return false;
			}

			// write out a temporary transform
			// create transform

			string temp = System.IO.Path.GetTempFileName();

			// The updated database goes first and the source second, as the reference. Swapping
			// them would produce the reverse transform.
			result = NETXP.Win32.API.MsiDatabaseGenerateTransform(UpdHandle,
				SrcHandle,
				temp,
				0, // reserved
				0); // reserved

			// A failure here also covers the case where the two packages do not differ.
			if (result!=NETXP.Win32.MSI.ERROR_SUCCESS)
			{
				// By this point both handles are open and the temp file exists, so all three are
				// released before returning.
				NETXP.Win32.API.MsiCloseHandle(SrcHandle);
				NETXP.Win32.API.MsiCloseHandle(UpdHandle);
				System.IO.File.Delete(temp);
				NETXP.Library.Msg.Notify(this,
					Application.ProductName,
					"Failed to generate transform. Possibly due to an invalid source or updated database, an unsupported operation, or no difference between the two databases.");
				return false;
			}

			// ok, add summary info on top of transform

			int iSuppress=0;
			// Both masks stay 0 when their master checkbox is off, even if child boxes were left
			// checked earlier.
			int iValidate=0;

			// get suppression flags
			if (ctlChkSuppress.Checked)
			{
				// The same suppression bits are built in DoApply. Keep the two lists in step.
				if (this.ctlChkSuppressAddrow.Checked) iSuppress|=NETXP.Win32.MSI.MSITRANSFORM_ERROR_ADDEXISTINGROW;
				if (this.ctlChkSuppressDelrow.Checked) iSuppress|=NETXP.Win32.MSI.MSITRANSFORM_ERROR_DELMISSINGROW;
				// Each checked box ORs in one bit. For example, with Add row and Code page
				// checked, iSuppress ends as ADDEXISTINGROW | CHANGECODEPAGE and every other bit
				// stays clear.
				if (this.ctlChkSuppressAddtbl.Checked) iSuppress|=NETXP.Win32.MSI.MSITRANSFORM_ERROR_ADDEXISTINGTABLE;
				if (this.ctlChkSuppressDeltbl.Checked) iSuppress|=NETXP.Win32.MSI.MSITRANSFORM_ERROR_DELMISSINGTABLE;
				if (this.ctlChkSuppressCodepage.Checked) iSuppress|=NETXP.Win32.MSI.MSITRANSFORM_ERROR_CHANGECODEPAGE;
				if (this.ctlChkSuppressModify.Checked) iSuppress|=16; // updating a missing row
			}

			// get validation flags
			if (ctlChkValidate.Checked)
			{
				// The checkbox options add independent bits. With language and product checked,
				// version matching at index 2 and relationship at index 4, iValidate becomes
				// LANGUAGE | PRODUCT | MINORVERSION | NEWGREATEREQUALBASEVERSION.
				if (this.ctlChkValidateLanguage.Checked) iValidate|=NETXP.Win32.MSI.MSITRANSFORM_VALIDATE_LANGUAGE;
				if (this.ctlChkValidatePlatform.Checked) iValidate|=NETXP.Win32.MSI.MSITRANSFORM_VALIDATE_PLATFORM;
				if (this.ctlChkValidateProduct.Checked) iValidate|=NETXP.Win32.MSI.MSITRANSFORM_VALIDATE_PRODUCT;
				if (this.ctlChkValidateUpg.Checked) iValidate|=NETXP.Win32.MSI.MSITRANSFORM_VALIDATE_UPGRADECODE;

				// Version matching choices are exclusive, so only one of these flags is ever set.
				// The combo indices follow the item order given in InitializeComponent.
				if (this.ctlCmbVerMatch.SelectedIndex==1) iValidate|=NETXP.Win32.MSI.MSITRANSFORM_VALIDATE_MAJORVERSION;
				else if (this.ctlCmbVerMatch.SelectedIndex==2) iValidate|=NETXP.Win32.MSI.MSITRANSFORM_VALIDATE_MINORVERSION;
				else if (this.ctlCmbVerMatch.SelectedIndex==3) iValidate|=NETXP.Win32.MSI.MSITRANSFORM_VALIDATE_UPDATEVERSION;
				
				// Indices 1 to 5 follow the relationship list order, from "<" through ">".
				// Reordering the items would silently change the meaning of the flags.
				if (this.ctlCmbVerRelat.SelectedIndex==1) iValidate|=NETXP.Win32.MSI.MSITRANSFORM_VALIDATE_NEWLESSBASEVERSION;
				else if (this.ctlCmbVerRelat.SelectedIndex==2) iValidate|=NETXP.Win32.MSI.MSITRANSFORM_VALIDATE_NEWLESSEQUALBASEVERSION;
				else if (this.ctlCmbVerRelat.SelectedIndex==3) iValidate|=NETXP.Win32.MSI.MSITRANSFORM_VALIDATE_NEWEQUALBASEVERSION;
				else if (this.ctlCmbVerRelat.SelectedIndex==4) iValidate|=NETXP.Win32.MSI.MSITRANSFORM_VALIDATE_NEWGREATEREQUALBASEVERSION;
				else if (this.ctlCmbVerRelat.SelectedIndex==5) iValidate|=NETXP.Win32.MSI.MSITRANSFORM_VALIDATE_NEWGREATERBASEVERSION;
			}

			// create our MST summary info table
			result = NETXP.Win32.API.MsiCreateTransformSummaryInfo(UpdHandle,
				SrcHandle,
				temp,
				iSuppress,
				iValidate);

			// Summary info is written into the temp transform using the same two handles, so they
			// must still be open here.
			if (result!=NETXP.Win32.MSI.ERROR_SUCCESS)
			{
				// Uses the same cleanup as a failed generate. The temp file holds a transform
				// without its summary info and is discarded.
				NETXP.Win32.API.MsiCloseHandle(SrcHandle);
				NETXP.Win32.API.MsiCloseHandle(UpdHandle);
				System.IO.File.Delete(temp);
				NETXP.Library.Msg.Notify(this,
					Application.ProductName,
					"Failed to generate transform. Possibly due to improper error suppression or validation options.");
				return false;
			}

			// ok, release sucker and save it
			NETXP.Win32.API.MsiCloseHandle(SrcHandle);
			// Handles are released before the copy so the database files are no longer held open.
			NETXP.Win32.API.MsiCloseHandle(UpdHandle);

			// Only the copy sits in the try. The handles were closed just above, so the catch only
			// has the temp file left to remove.
			try
			{
				// The copy overwrites an existing .mst without asking. An empty or invalid path
				// fails here as well.
				System.IO.File.Copy(temp,this.ctlTxtXfrmLocationSave.Text,true);
			}
			catch(Exception ex)
			{
				// The exception goes to the main form first, then the temp file is removed, then
				// the user is told. The handles were already released and are not touched again.
				MainForm.HandleException(ex, Cylerio.ObleNix.Plugins.ErrorLevel.Error);
				System.IO.File.Delete(temp);
				NETXP.Library.Msg.Notify(this,
					Application.ProductName,
					"Could not write to transform. Make sure the output path exists.");
				return false;
			}

			// The temp transform is removed once it has been copied.
			System.IO.File.Delete(temp);
			// Returning true lets the dialog finish closing, with the transform now at the chosen
			// path.
			return true;
		}
		/// <summary>
		/// Applies an existing transform with the selected error suppression flags and leaves the
		/// result at the output MSI path. Validation options are not used on this path.
		/// </summary>
		private bool DoApply()
		{
			// Here UpdHandle refers to the temp copy of the source, which is the database the
			// transform is applied to.
			IntPtr SrcHandle,UpdHandle;
			SrcHandle = UpdHandle = IntPtr.Zero;

			int result = 0;
			// GetTempFileName creates an empty file immediately, so every exit below deletes it.
			string temp = System.IO.Path.GetTempFileName();

			// File.Exists returns false for an empty or inaccessible path, so those cases reach
			// the "Could not find" message rather than an exception. Only IOException and its
			// subclasses reach the catch below; other exception types from the copy leave the
			// method.
			try
			{
				// A missing source is reported before any database is opened.
				if (System.IO.File.Exists(this.ctlTxtSrcInstApply.Text))
					System.IO.File.Copy(this.ctlTxtSrcInstApply.Text,temp,true);
				else
				{
					System.IO.File.Delete(temp);
					NETXP.Library.Msg.Notify(this,
						Application.ProductName,
						"Could not find source installation: '" +
						this.ctlTxtSrcInstApply.Text +
						"'. Make sure the file exists.");
					return false;
				}
			}
			catch (System.IO.IOException ex)
			{
				// No database is open yet, so the temp file is the only thing to remove.
				MainForm.HandleException(ex, Cylerio.ObleNix.Plugins.ErrorLevel.Error);
				System.IO.File.Delete(temp);
				NETXP.Library.Msg.Notify(this,
					Application.ProductName,
					"Catastrophic failure. Could not create a copy of the source installation " + 
					"in order to apply the transform. Something is seriously wrong here.");
				return false;
			}

			// open the source installation

			result = NETXP.Win32.API.MsiOpenDatabase(this.ctlTxtSrcInstApply.Text,
				NETXP.Win32.MSI.MSIDBOPEN_READONLY, ref SrcHandle);

			// The source handle is opened read-only and is only closed afterward, never modified.
			if (result!=NETXP.Win32.MSI.ERROR_SUCCESS)
			{
				// No handle has been opened at this point, so only the temp copy is removed.
				System.IO.File.Delete(temp);
				NETXP.Library.Msg.Notify(this,
					Application.ProductName,
					"Failed to open source installation: '" +
					this.ctlTxtSrcInstApply.Text +
					"'. Make sure the file exists.");
				return false;
			}

			// open the updated installation

			result = NETXP.Win32.API.MsiOpenDatabase(
				temp,
				NETXP.Win32.MSI.MSIDBOPEN_DIRECT,
				ref UpdHandle);

			// The output path is opened with MSIDBOPEN_DIRECT, so the transform below changes that
			// file in place.
			if (result!=NETXP.Win32.MSI.ERROR_SUCCESS)
			{
				// The source handle is open but the temp copy's open failed, so SrcHandle is the
				// only handle closed.
				System.IO.File.Delete(temp);
				NETXP.Win32.API.MsiCloseHandle(SrcHandle);
				NETXP.Library.Msg.Notify(this,
					Application.ProductName,
					"Failed to write to output installation: '" +
					this.ctlTxtMSIFileSave.Text +
					"'. Make sure the path specified is valid.");
				return false;
			}

			// Same flag mapping as in DoCreate.
			int iSuppress=0;
			// get suppression flags
			if (ctlChkSuppress.Checked)
			{
				if (this.ctlChkSuppressAddrow.Checked) iSuppress|=NETXP.Win32.MSI.MSITRANSFORM_ERROR_ADDEXISTINGROW;
				if (this.ctlChkSuppressDelrow.Checked) iSuppress|=NETXP.Win32.MSI.MSITRANSFORM_ERROR_DELMISSINGROW;
				if (this.ctlChkSuppressAddtbl.Checked) iSuppress|=NETXP.Win32.MSI.MSITRANSFORM_ERROR_ADDEXISTINGTABLE;
				if (this.ctlChkSuppressDeltbl.Checked) iSuppress|=NETXP.Win32.MSI.MSITRANSFORM_ERROR_DELMISSINGTABLE;
				if (this.ctlChkSuppressCodepage.Checked) iSuppress|=NETXP.Win32.MSI.MSITRANSFORM_ERROR_CHANGECODEPAGE;
				if (this.ctlChkSuppressModify.Checked) iSuppress|=16; // updating a missing row
			}

			// apply the transform!!!

			result = NETXP.Win32.API.MsiDatabaseApplyTransform(UpdHandle,
				this.ctlTxtXfrmLocationLoad.Text,
				iSuppress);

			// Both handles are open here and are closed on this failure path.
			if (result!=NETXP.Win32.MSI.ERROR_SUCCESS)
			{
				// Cleanup runs in full here: the temp file first, then both handles.
				System.IO.File.Delete(temp);
				NETXP.Win32.API.MsiCloseHandle(SrcHandle);
				NETXP.Win32.API.MsiCloseHandle(UpdHandle);
				NETXP.Library.Msg.Notify(this,
					Application.ProductName,
					"Failed to apply transform: '" +
					this.ctlTxtXfrmLocationLoad.Text +
					"'. Make sure the transform file exists.");
				return false;
			}

			
			// save the temp installation to it's new location
			try
			{
				// This copies the temp copy of the source over the output path while the output
				// database handle is still open.
				System.IO.File.Copy(temp,this.ctlTxtMSIFileSave.Text,true);
			}
			catch (Exception ex)
			{
				// The cleanup order matches the apply-failure branch: the temp file first, then
				// both handles.
				MainForm.HandleException(ex, Cylerio.ObleNix.Plugins.ErrorLevel.Error);
				System.IO.File.Delete(temp);
				NETXP.Win32.API.MsiCloseHandle(SrcHandle);
				NETXP.Win32.API.MsiCloseHandle(UpdHandle);
				NETXP.Library.Msg.Notify(this,
					Application.ProductName,
					"Could not write updated installation file. Make sure the output path exists.");
				return false;
			}

			// Handles are closed only after the copy.
			NETXP.Win32.API.MsiCloseHandle(SrcHandle);
			NETXP.Win32.API.MsiCloseHandle(UpdHandle);
			System.IO.File.Delete(temp);
			// The temp file is deleted last, after both handles are closed, and returning true
			// lets the dialog close.
			return true;
		}
		/// <summary>
		/// Dispatches on Method, and any value other than "Create" applies a transform.
		/// </summary>
		private bool DoAllTheNastyBatchJobs()
		{
			// Method starts as "Create", and the radio handler assigns only "Create" or "Apply",
			// so it is never null here. Checking Apply on the first page stores "Apply", which
			// routes to DoApply.
			if (this.Method.Equals("Create"))
				return DoCreate();
			else
				return DoApply();
		}
		/// <summary>
		/// Only an OK result runs the job. Cancelling the close when the job fails keeps the wizard
		/// open, so the user can correct a path and try again.
		/// </summary>
		private void MSIWizard_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// finally, do the actual installation stuff
			if (this.DialogResult==DialogResult.OK)
			{
				if (!DoAllTheNastyBatchJobs())
					e.Cancel=true;
			}
		}

		private void ctlBtnBrowseUpd_Click(object sender, System.EventArgs e)
		{
			// Cancelling the dialog leaves the current text unchanged. Only an OK result replaces
			// it with the picked file name.
			if (this.cmpOpenMSI.ShowDialog(this)==DialogResult.OK) this.ctlTxtUpd.Text = this.cmpOpenMSI.FileName;
		}

		private void ctlTxtSrc_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		private void ctlBtnBrowseSrc_Click(object sender, System.EventArgs e)
		{
			// Fills the source box that DoCreate opens first. This button shares its dialog with
			// the updated-file button.
			if (this.cmpOpenMSI.ShowDialog(this)==DialogResult.OK) this.ctlTxtSrc.Text = this.cmpOpenMSI.FileName;
		}

		private void ctlTxtUpd_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		/// <summary>
		/// Both radio buttons share this handler. Method must hold exactly "Create" or "Apply",
		/// because page Tags and DoAllTheNastyBatchJobs compare against those strings.
		/// </summary>
		private void radioButton2_CheckedChanged(object sender, System.EventArgs e)
		{
			// Switching the selection fires CheckedChanged on both buttons, one unchecking and one
			// checking. Reading ctlRBCreate.Checked instead of the sender makes both calls store
			// the same value.
			Method = ctlRBCreate.Checked?"Create":"Apply";
		}

		/// <summary>
		/// The option group is enabled only while validation is on. The designer starts it disabled
		/// to match the unchecked box.
		/// </summary>
		private void ctlChkValidate_CheckedChanged(object sender, System.EventArgs e)
		{
			// Disabling the group does not clear the child boxes, so re-enabling it brings back
			// the earlier choices.
			this.ctlGBOptions.Enabled = this.ctlChkValidate.Checked;
		}

		/// <summary>
		/// Same enabling rule as for the validation options.
		/// </summary>
		private void ctlChkSuppress_CheckedChanged(object sender, System.EventArgs e)
		{
			this.ctlGBOptions2.Enabled = this.ctlChkSuppress.Checked;
		}

		private void ctlTxtXfrmLocationSave_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		private void ctlBtnBrowseXfrmSave_Click(object sender, System.EventArgs e)
		{
			// Fills the path that DoCreate's final File.Copy writes to.
			if (this.cmpSaveMST.ShowDialog(this)==DialogResult.OK) this.ctlTxtXfrmLocationSave.Text = this.cmpSaveMST.FileName;
		}

		private void ctlTxtSrcInstApply_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		private void ctlTxtXfrmLocationLoad_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		private void ctlBtnBrowseSrcApply_Click(object sender, System.EventArgs e)
		{
			// Reuses cmpOpenMSI, so the dialog opens with whichever MSI file name was last picked
			// through it.
			if (this.cmpOpenMSI.ShowDialog(this)==DialogResult.OK) this.ctlTxtSrcInstApply.Text = this.cmpOpenMSI.FileName;
		}

		private void ctlBtnBrowseXfrmLoad_Click(object sender, System.EventArgs e)
		{
			// Only the text box is updated here. DoApply reads the transform later through
			// MsiDatabaseApplyTransform.
			if (this.cmpOpenMST.ShowDialog(this)==DialogResult.OK) this.ctlTxtXfrmLocationLoad.Text = this.cmpOpenMST.FileName;
		}

		private void ctlTxtMSIFileSave_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		private void ctlBtnShitshitshit_Click(object sender, System.EventArgs e)
		{
			// Sets the output MSI path that DoApply copies its result to.
			if (this.cmpSaveMSI.ShowDialog(this)==DialogResult.OK) this.ctlTxtMSIFileSave.Text = this.cmpSaveMSI.FileName;
		}

		/// <summary>
		/// Mirrors NextButton_Click, skipping backward over pages that belong to the other mode.
		/// </summary>
		private void BackButton_Click(object sender, System.EventArgs e)
		{
			// For example, in Apply mode with the validation page (index 3) selected, its Tag is
			// "Create". The loop steps to index 2, the Apply file page, and stops there.
			while (!this.WizardPages.SelectedTab.Tag.ToString().Equals("Both") &&
				!this.WizardPages.SelectedTab.Tag.ToString().Equals(this.Method))
			{
				this.WizardPages.SelectedIndex -= 1;
			}
			// Back is disabled only on the intro page, and NextButton_Click turns it back on.
			if (this.WizardPages.SelectedIndex == 0)
			{
				this.BackButton.Enabled=false;
				// Refresh repaints the button right away, so the disabled look shows immediately.
				this.BackButton.Refresh();
			}
			// Leaving the last page puts the Next caption back in place of Finish.
			if (this.WizardPages.SelectedIndex == this.WizardPages.TabCount - 2)
			{
				this.NextButton.Text ="&Next >";
			}
		}

		/// <summary>
		/// Skips forward over pages whose Tag is neither "Both" nor the current Method. For
		/// example, in Apply mode the Create pages for files and validation are passed over.
		/// </summary>
		private void NextButton_Click(object sender, EventArgs e)
		{
			// For example, in Create mode with the Apply file page (index 2) selected, the loop
			// moves to index 3, the validation page tagged "Create". In Apply mode from index 3 it
			// moves to index 4, the error page tagged "Both". When the selected tab already
			// matches, the loop body never runs.
			while (!this.WizardPages.SelectedTab.Tag.ToString().Equals("Both") &&
					!this.WizardPages.SelectedTab.Tag.ToString().Equals(Method))
			{
				this.WizardPages.SelectedIndex += 1;
			}

			// Back is re-enabled on any page after the first, and nothing in this handler disables
			// it again.
			if (this.WizardPages.SelectedIndex >= 1)
			{
				this.BackButton.Enabled = true;
			}

			// The Finish caption is tied to the final index, so the finish page has to stay last.
			if (this.WizardPages.SelectedIndex == this.WizardPages.TabCount - 1)
			{
				// Only the caption changes here. Focus then moves to this button, making it the
				// active control on the last page.
				this.NextButton.Text = "Finish";
				this.NextButton.Focus();
			}
		}

		private void HelpBtn_Click(object sender, System.EventArgs e)
		{
			// The topic is resolved inside Help.chm in the application folder.
			Library.Utility.HtmlHelp(this.Handle,Application.StartupPath + @"\Help.chm::/Files/Reference/Advanced/transforms.htm",Library.Utility.HH_DISPLAY_TOPIC,0);
		}

	}
}
