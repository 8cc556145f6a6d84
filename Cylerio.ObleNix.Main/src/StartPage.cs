/*
 * Fills a start page with up to five recent projects, taken from the main form's settings, and up
 * to three news items read from News.xml in the startup folder. It also routes link clicks to the
 * main form, the help file, a support dialog or the shell. The host calls AssignMainForm and then
 * Attach. Attach runs LoadData, which rebuilds the recent list and then invokes the LoadNews
 * delegate to rebuild the news list. RefreshContents repeats the same rebuild.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;

namespace Cylerio.ObleNix.Main
{
	/// <summary>
	/// Start page shown in the main form's center area. It lists recent projects and news, and
	/// links to help and the vendor's resources.
	/// </summary>
	public class StartPage : System.Windows.Forms.UserControl, ICenterControl
	{
		private System.ComponentModel.Container components = null;
		private System.Data.DataSet project = null;
		/// <summary>
		/// Set by AssignMainForm and read by LoadData, by the news error handler and by each
		/// handler that opens projects, help or the support dialog, so it must be assigned before
		/// any of them run.
		/// </summary>
		private Cylerio.ObleNix.Plugins.IMainForm mainForm = null;

		/// <summary>
		/// Parameterless, so LoadData can pass the delegate straight to Invoke and run the loader
		/// on the control's UI thread.
		/// </summary>
		public delegate void LoadNewsDelegate();
		/// <summary>
		/// Public so the news loader can be replaced; the constructor sets it to LoadNews_Int.
		/// </summary>
		public LoadNewsDelegate LoadNews;
		#region UI Declarations
		private System.Windows.Forms.Panel ctlPnlTop;
		private System.Windows.Forms.Panel ctlPnlRight;
		private System.Windows.Forms.Label ctlLblLogoTop;
		private System.Windows.Forms.Panel ctlPnlLeft;
		private System.Windows.Forms.Label ctlLblLeft;
		private System.Windows.Forms.Panel ctlPnlRight2;
		private System.Windows.Forms.Label ctlLblTopRight;
		private System.Windows.Forms.Panel ctlPnlTop2;
		private System.Windows.Forms.Label ctlLblTopLeft;
		private System.Windows.Forms.Label ctlLblStartHere;
		private System.Windows.Forms.Label ctlLblRoomTop;
		private NETXP.Controls.TaskPane.XPTaskPaneGroup ctlTPGResources;
		private NETXP.Controls.TaskPane.XPTaskPaneGroup ctlTPGContact;
		private NETXP.Controls.TaskPane.XPLink ctlLnkHelp;
		private System.Windows.Forms.Label ctlLblWMark;
		private System.Windows.Forms.Panel ctlPnlRecentHdr;
		private System.Windows.Forms.Label ctlLblName;
		private System.Windows.Forms.Label ctlLblModified;
		private System.Windows.Forms.Label ctlLblRecentSep;
		private System.Windows.Forms.Panel ctlPnlRecentContainer;
		private System.Windows.Forms.Label ctlLblRecentSep2;
		private System.Windows.Forms.Panel ctlPnlRecentLinks;
		private NETXP.Controls.TaskPane.XPLink ctlLnkOpen;
		private NETXP.Controls.TaskPane.XPLink ctlLnkNew;
		private System.Windows.Forms.Label ctlLblNews;
		private System.Windows.Forms.Panel ctlPnlNewsHdr;
		private System.Windows.Forms.Label ctlLblHeadline;
		private System.Windows.Forms.Label ctlLblDate;
		private System.Windows.Forms.Label ctlLblNewsSep;
		private System.Windows.Forms.Panel ctlPnlNewsContainer;
		private System.Windows.Forms.Label ctlLblNewsHdrSep;
		private NETXP.Controls.TaskPane.XPLink ctlLnkForum;
		private NETXP.Controls.TaskPane.XPLink ctlLnkKB;
		private NETXP.Controls.TaskPane.XPLink ctlLnkUpd;
		private NETXP.Controls.TaskPane.XPLink ctlLnkNews;
		private NETXP.Controls.TaskPane.XPLink ctlLnkSite;
		private NETXP.Controls.TaskPane.XPLink ctlLnkSupport;
		private NETXP.Controls.TaskPane.XPLink ctlLnkContact;
		private NETXP.Controls.TaskPane.XPLink ctlLnkFeedback;
		#endregion
		#region Init
		public StartPage()
		{
			InitializeComponent();
			// Set after InitializeComponent. LoadData invokes whatever LoadNews holds when Attach
			// runs, so a replacement loader must be assigned before then.
			this.LoadNews = new LoadNewsDelegate(LoadNews_Int);
		}



		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null ) components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StartPage));
			NETXP.Library.DynamicColorTable dynamicColorTable1 = new NETXP.Library.DynamicColorTable();
			this.ctlPnlTop = new System.Windows.Forms.Panel();
			this.ctlLblWMark = new System.Windows.Forms.Label();
			this.ctlLblLogoTop = new System.Windows.Forms.Label();
			this.ctlPnlRight = new System.Windows.Forms.Panel();
			this.ctlTPGContact = new NETXP.Controls.TaskPane.XPTaskPaneGroup();
			this.ctlLnkFeedback = new NETXP.Controls.TaskPane.XPLink();
			this.ctlLnkContact = new NETXP.Controls.TaskPane.XPLink();
			this.ctlLnkSupport = new NETXP.Controls.TaskPane.XPLink();
			this.ctlTPGResources = new NETXP.Controls.TaskPane.XPTaskPaneGroup();
			this.ctlLnkSite = new NETXP.Controls.TaskPane.XPLink();
			this.ctlLnkNews = new NETXP.Controls.TaskPane.XPLink();
			this.ctlLnkUpd = new NETXP.Controls.TaskPane.XPLink();
			this.ctlLnkKB = new NETXP.Controls.TaskPane.XPLink();
			this.ctlLnkForum = new NETXP.Controls.TaskPane.XPLink();
			this.ctlLnkHelp = new NETXP.Controls.TaskPane.XPLink();
			this.ctlPnlLeft = new System.Windows.Forms.Panel();
			this.ctlLblTopLeft = new System.Windows.Forms.Label();
			this.ctlLblLeft = new System.Windows.Forms.Label();
			this.ctlPnlRight2 = new System.Windows.Forms.Panel();
			this.ctlLblTopRight = new System.Windows.Forms.Label();
			this.ctlPnlTop2 = new System.Windows.Forms.Panel();
			this.ctlLblStartHere = new System.Windows.Forms.Label();
			this.ctlLblRoomTop = new System.Windows.Forms.Label();
			this.ctlPnlRecentHdr = new System.Windows.Forms.Panel();
			this.ctlLblName = new System.Windows.Forms.Label();
			this.ctlLblModified = new System.Windows.Forms.Label();
			this.ctlLblRecentSep = new System.Windows.Forms.Label();
			this.ctlPnlRecentContainer = new System.Windows.Forms.Panel();
			this.ctlLblRecentSep2 = new System.Windows.Forms.Label();
			this.ctlPnlRecentLinks = new System.Windows.Forms.Panel();
			this.ctlLnkNew = new NETXP.Controls.TaskPane.XPLink();
			this.ctlLnkOpen = new NETXP.Controls.TaskPane.XPLink();
			this.ctlLblNews = new System.Windows.Forms.Label();
			this.ctlPnlNewsHdr = new System.Windows.Forms.Panel();
			this.ctlLblHeadline = new System.Windows.Forms.Label();
			this.ctlLblDate = new System.Windows.Forms.Label();
			this.ctlLblNewsSep = new System.Windows.Forms.Label();
			this.ctlPnlNewsContainer = new System.Windows.Forms.Panel();
			this.ctlLblNewsHdrSep = new System.Windows.Forms.Label();
			this.ctlPnlTop.SuspendLayout();
			this.ctlPnlRight.SuspendLayout();
			this.ctlTPGContact.SuspendLayout();
			this.ctlTPGResources.SuspendLayout();
			this.ctlPnlLeft.SuspendLayout();
			this.ctlPnlRight2.SuspendLayout();
			this.ctlPnlRecentHdr.SuspendLayout();
			this.ctlPnlRecentLinks.SuspendLayout();
			this.ctlPnlNewsHdr.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlPnlTop
			// 
			this.ctlPnlTop.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ctlPnlTop.BackgroundImage")));
			this.ctlPnlTop.Controls.Add(this.ctlLblWMark);
			this.ctlPnlTop.Controls.Add(this.ctlLblLogoTop);
			this.ctlPnlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlPnlTop.Location = new System.Drawing.Point(0, 0);
			this.ctlPnlTop.Name = "ctlPnlTop";
			this.ctlPnlTop.Size = new System.Drawing.Size(520, 80);
			this.ctlPnlTop.TabIndex = 0;
			// 
			// ctlLblWMark
			// 
			this.ctlLblWMark.BackColor = System.Drawing.Color.Transparent;
			this.ctlLblWMark.Dock = System.Windows.Forms.DockStyle.Right;
			this.ctlLblWMark.Image = ((System.Drawing.Image)(resources.GetObject("ctlLblWMark.Image")));
			this.ctlLblWMark.Location = new System.Drawing.Point(440, 0);
			this.ctlLblWMark.Name = "ctlLblWMark";
			this.ctlLblWMark.Size = new System.Drawing.Size(80, 80);
			this.ctlLblWMark.TabIndex = 1;
			// 
			// ctlLblLogoTop
			// 
			this.ctlLblLogoTop.BackColor = System.Drawing.Color.Transparent;
			this.ctlLblLogoTop.Dock = System.Windows.Forms.DockStyle.Left;
			this.ctlLblLogoTop.Image = ((System.Drawing.Image)(resources.GetObject("ctlLblLogoTop.Image")));
			this.ctlLblLogoTop.Location = new System.Drawing.Point(0, 0);
			this.ctlLblLogoTop.Name = "ctlLblLogoTop";
			this.ctlLblLogoTop.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
			this.ctlLblLogoTop.Size = new System.Drawing.Size(320, 80);
			this.ctlLblLogoTop.TabIndex = 0;
			// 
			// ctlPnlRight
			// 
			this.ctlPnlRight.AutoScroll = true;
			this.ctlPnlRight.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(227)), ((System.Byte)(226)), ((System.Byte)(225)));
			this.ctlPnlRight.Controls.Add(this.ctlTPGContact);
			this.ctlPnlRight.Controls.Add(this.ctlTPGResources);
			this.ctlPnlRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.ctlPnlRight.Location = new System.Drawing.Point(360, 80);
			this.ctlPnlRight.Name = "ctlPnlRight";
			this.ctlPnlRight.Size = new System.Drawing.Size(160, 320);
			this.ctlPnlRight.TabIndex = 1;
			// 
			// ctlTPGContact
			// 
			this.ctlTPGContact.AllowExpandCollapse = false;
			this.ctlTPGContact.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlTPGContact.ColorTable = dynamicColorTable1;
			this.ctlTPGContact.Controls.Add(this.ctlLnkFeedback);
			this.ctlTPGContact.Controls.Add(this.ctlLnkContact);
			this.ctlTPGContact.Controls.Add(this.ctlLnkSupport);
			this.ctlTPGContact.Image = ((System.Drawing.Image)(resources.GetObject("ctlTPGContact.Image")));
			this.ctlTPGContact.ImageList = null;
			this.ctlTPGContact.Location = new System.Drawing.Point(8, 192);
			this.ctlTPGContact.Name = "ctlTPGContact";
			this.ctlTPGContact.Size = new System.Drawing.Size(144, 104);
			this.ctlTPGContact.SpecialTasks = true;
			this.ctlTPGContact.TabIndex = 1;
			this.ctlTPGContact.Text = "Contact";
			// 
			// ctlLnkFeedback
			// 
			this.ctlLnkFeedback.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlLnkFeedback.BackColor = System.Drawing.Color.Transparent;
			this.ctlLnkFeedback.ColorTable = dynamicColorTable1;
			this.ctlLnkFeedback.Cursor = System.Windows.Forms.Cursors.Hand;
			this.ctlLnkFeedback.HotForeColor = System.Drawing.SystemColors.HotTrack;
			this.ctlLnkFeedback.Image = ((System.Drawing.Image)(resources.GetObject("ctlLnkFeedback.Image")));
			this.ctlLnkFeedback.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLnkFeedback.Location = new System.Drawing.Point(0, 56);
			this.ctlLnkFeedback.Name = "ctlLnkFeedback";
			this.ctlLnkFeedback.Size = new System.Drawing.Size(144, 16);
			this.ctlLnkFeedback.TabIndex = 6;
			this.ctlLnkFeedback.Text = "Feedback";
			this.ctlLnkFeedback.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLnkFeedback.Click += new System.EventHandler(this.ctlLnkFeedback_Click);
			// 
			// ctlLnkContact
			// 
			this.ctlLnkContact.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlLnkContact.BackColor = System.Drawing.Color.Transparent;
			this.ctlLnkContact.ColorTable = dynamicColorTable1;
			this.ctlLnkContact.Cursor = System.Windows.Forms.Cursors.Hand;
			this.ctlLnkContact.HotForeColor = System.Drawing.SystemColors.HotTrack;
			this.ctlLnkContact.Image = ((System.Drawing.Image)(resources.GetObject("ctlLnkContact.Image")));
			this.ctlLnkContact.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLnkContact.Location = new System.Drawing.Point(0, 80);
			this.ctlLnkContact.Name = "ctlLnkContact";
			this.ctlLnkContact.Size = new System.Drawing.Size(144, 16);
			this.ctlLnkContact.TabIndex = 5;
			this.ctlLnkContact.Text = "Contact Us";
			this.ctlLnkContact.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLnkContact.Click += new System.EventHandler(this.ctlLnkContact_Click);
			// 
			// ctlLnkSupport
			// 
			this.ctlLnkSupport.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlLnkSupport.BackColor = System.Drawing.Color.Transparent;
			this.ctlLnkSupport.ColorTable = dynamicColorTable1;
			this.ctlLnkSupport.Cursor = System.Windows.Forms.Cursors.Hand;
			this.ctlLnkSupport.HotForeColor = System.Drawing.SystemColors.HotTrack;
			this.ctlLnkSupport.Image = ((System.Drawing.Image)(resources.GetObject("ctlLnkSupport.Image")));
			this.ctlLnkSupport.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLnkSupport.Location = new System.Drawing.Point(0, 32);
			this.ctlLnkSupport.Name = "ctlLnkSupport";
			this.ctlLnkSupport.Size = new System.Drawing.Size(144, 16);
			this.ctlLnkSupport.TabIndex = 4;
			this.ctlLnkSupport.Text = "Support Request";
			this.ctlLnkSupport.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLnkSupport.Click += new System.EventHandler(this.ctlLnkSupport_Click);
			// 
			// ctlTPGResources
			// 
			this.ctlTPGResources.AllowExpandCollapse = false;
			this.ctlTPGResources.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlTPGResources.ColorTable = dynamicColorTable1;
			this.ctlTPGResources.Controls.Add(this.ctlLnkSite);
			this.ctlTPGResources.Controls.Add(this.ctlLnkNews);
			this.ctlTPGResources.Controls.Add(this.ctlLnkUpd);
			this.ctlTPGResources.Controls.Add(this.ctlLnkKB);
			this.ctlTPGResources.Controls.Add(this.ctlLnkForum);
			this.ctlTPGResources.Controls.Add(this.ctlLnkHelp);
			this.ctlTPGResources.Image = ((System.Drawing.Image)(resources.GetObject("ctlTPGResources.Image")));
			this.ctlTPGResources.ImageList = null;
			this.ctlTPGResources.Location = new System.Drawing.Point(8, 8);
			this.ctlTPGResources.Name = "ctlTPGResources";
			this.ctlTPGResources.Size = new System.Drawing.Size(144, 176);
			this.ctlTPGResources.SpecialTasks = true;
			this.ctlTPGResources.TabIndex = 0;
			this.ctlTPGResources.Text = "Resources";
			// 
			// ctlLnkSite
			// 
			this.ctlLnkSite.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlLnkSite.BackColor = System.Drawing.Color.Transparent;
			this.ctlLnkSite.ColorTable = dynamicColorTable1;
			this.ctlLnkSite.Cursor = System.Windows.Forms.Cursors.Hand;
			this.ctlLnkSite.HotForeColor = System.Drawing.SystemColors.HotTrack;
			this.ctlLnkSite.Image = ((System.Drawing.Image)(resources.GetObject("ctlLnkSite.Image")));
			this.ctlLnkSite.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLnkSite.Location = new System.Drawing.Point(0, 152);
			this.ctlLnkSite.Name = "ctlLnkSite";
			this.ctlLnkSite.Size = new System.Drawing.Size(144, 16);
			this.ctlLnkSite.TabIndex = 5;
			this.ctlLnkSite.Text = "Website";
			this.ctlLnkSite.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLnkSite.Click += new System.EventHandler(this.ctlLnkSite_Click);
			// 
			// ctlLnkNews
			// 
			this.ctlLnkNews.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlLnkNews.BackColor = System.Drawing.Color.Transparent;
			this.ctlLnkNews.ColorTable = dynamicColorTable1;
			this.ctlLnkNews.Cursor = System.Windows.Forms.Cursors.Hand;
			this.ctlLnkNews.HotForeColor = System.Drawing.SystemColors.HotTrack;
			this.ctlLnkNews.Image = ((System.Drawing.Image)(resources.GetObject("ctlLnkNews.Image")));
			this.ctlLnkNews.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLnkNews.Location = new System.Drawing.Point(0, 128);
			this.ctlLnkNews.Name = "ctlLnkNews";
			this.ctlLnkNews.Size = new System.Drawing.Size(144, 16);
			this.ctlLnkNews.TabIndex = 4;
			this.ctlLnkNews.Text = "News";
			this.ctlLnkNews.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLnkNews.Click += new System.EventHandler(this.ctlLnkNews_Click);
			// 
			// ctlLnkUpd
			// 
			this.ctlLnkUpd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlLnkUpd.BackColor = System.Drawing.Color.Transparent;
			this.ctlLnkUpd.ColorTable = dynamicColorTable1;
			this.ctlLnkUpd.Cursor = System.Windows.Forms.Cursors.Hand;
			this.ctlLnkUpd.HotForeColor = System.Drawing.SystemColors.HotTrack;
			this.ctlLnkUpd.Image = ((System.Drawing.Image)(resources.GetObject("ctlLnkUpd.Image")));
			this.ctlLnkUpd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLnkUpd.Location = new System.Drawing.Point(0, 104);
			this.ctlLnkUpd.Name = "ctlLnkUpd";
			this.ctlLnkUpd.Size = new System.Drawing.Size(144, 16);
			this.ctlLnkUpd.TabIndex = 3;
			this.ctlLnkUpd.Text = "Updates";
			this.ctlLnkUpd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLnkUpd.Click += new System.EventHandler(this.ctlLnkUpd_Click);
			// 
			// ctlLnkKB
			// 
			this.ctlLnkKB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlLnkKB.BackColor = System.Drawing.Color.Transparent;
			this.ctlLnkKB.ColorTable = dynamicColorTable1;
			this.ctlLnkKB.Cursor = System.Windows.Forms.Cursors.Hand;
			this.ctlLnkKB.HotForeColor = System.Drawing.SystemColors.HotTrack;
			this.ctlLnkKB.Image = ((System.Drawing.Image)(resources.GetObject("ctlLnkKB.Image")));
			this.ctlLnkKB.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLnkKB.Location = new System.Drawing.Point(0, 80);
			this.ctlLnkKB.Name = "ctlLnkKB";
			this.ctlLnkKB.Size = new System.Drawing.Size(144, 16);
			this.ctlLnkKB.TabIndex = 2;
			this.ctlLnkKB.Text = "Knowledge Base";
			this.ctlLnkKB.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLnkKB.Click += new System.EventHandler(this.ctlLnkKB_Click);
			// 
			// ctlLnkForum
			// 
			this.ctlLnkForum.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlLnkForum.BackColor = System.Drawing.Color.Transparent;
			this.ctlLnkForum.ColorTable = dynamicColorTable1;
			this.ctlLnkForum.Cursor = System.Windows.Forms.Cursors.Hand;
			this.ctlLnkForum.HotForeColor = System.Drawing.SystemColors.HotTrack;
			this.ctlLnkForum.Image = ((System.Drawing.Image)(resources.GetObject("ctlLnkForum.Image")));
			this.ctlLnkForum.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLnkForum.Location = new System.Drawing.Point(0, 56);
			this.ctlLnkForum.Name = "ctlLnkForum";
			this.ctlLnkForum.Size = new System.Drawing.Size(144, 16);
			this.ctlLnkForum.TabIndex = 1;
			this.ctlLnkForum.Text = "Forum";
			this.ctlLnkForum.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLnkForum.Click += new System.EventHandler(this.ctlLnkForum_Click);
			// 
			// ctlLnkHelp
			// 
			this.ctlLnkHelp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlLnkHelp.BackColor = System.Drawing.Color.Transparent;
			this.ctlLnkHelp.ColorTable = dynamicColorTable1;
			this.ctlLnkHelp.Cursor = System.Windows.Forms.Cursors.Hand;
			this.ctlLnkHelp.HotForeColor = System.Drawing.SystemColors.HotTrack;
			this.ctlLnkHelp.Image = ((System.Drawing.Image)(resources.GetObject("ctlLnkHelp.Image")));
			this.ctlLnkHelp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLnkHelp.Location = new System.Drawing.Point(0, 32);
			this.ctlLnkHelp.Name = "ctlLnkHelp";
			this.ctlLnkHelp.Size = new System.Drawing.Size(144, 16);
			this.ctlLnkHelp.TabIndex = 0;
			this.ctlLnkHelp.Text = "Help Center";
			this.ctlLnkHelp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLnkHelp.Click += new System.EventHandler(this.ctlLnkHelp_Click);
			// 
			// ctlPnlLeft
			// 
			this.ctlPnlLeft.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ctlPnlLeft.BackgroundImage")));
			this.ctlPnlLeft.Controls.Add(this.ctlLblTopLeft);
			this.ctlPnlLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.ctlPnlLeft.Location = new System.Drawing.Point(8, 80);
			this.ctlPnlLeft.Name = "ctlPnlLeft";
			this.ctlPnlLeft.Size = new System.Drawing.Size(16, 320);
			this.ctlPnlLeft.TabIndex = 2;
			// 
			// ctlLblTopLeft
			// 
			this.ctlLblTopLeft.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblTopLeft.Image = ((System.Drawing.Image)(resources.GetObject("ctlLblTopLeft.Image")));
			this.ctlLblTopLeft.Location = new System.Drawing.Point(0, 0);
			this.ctlLblTopLeft.Name = "ctlLblTopLeft";
			this.ctlLblTopLeft.Size = new System.Drawing.Size(16, 16);
			this.ctlLblTopLeft.TabIndex = 1;
			// 
			// ctlLblLeft
			// 
			this.ctlLblLeft.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(227)), ((System.Byte)(226)), ((System.Byte)(225)));
			this.ctlLblLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.ctlLblLeft.Location = new System.Drawing.Point(0, 80);
			this.ctlLblLeft.Name = "ctlLblLeft";
			this.ctlLblLeft.Size = new System.Drawing.Size(8, 320);
			this.ctlLblLeft.TabIndex = 3;
			// 
			// ctlPnlRight2
			// 
			this.ctlPnlRight2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ctlPnlRight2.BackgroundImage")));
			this.ctlPnlRight2.Controls.Add(this.ctlLblTopRight);
			this.ctlPnlRight2.Dock = System.Windows.Forms.DockStyle.Right;
			this.ctlPnlRight2.Location = new System.Drawing.Point(344, 80);
			this.ctlPnlRight2.Name = "ctlPnlRight2";
			this.ctlPnlRight2.Size = new System.Drawing.Size(16, 320);
			this.ctlPnlRight2.TabIndex = 4;
			// 
			// ctlLblTopRight
			// 
			this.ctlLblTopRight.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblTopRight.Image = ((System.Drawing.Image)(resources.GetObject("ctlLblTopRight.Image")));
			this.ctlLblTopRight.Location = new System.Drawing.Point(0, 0);
			this.ctlLblTopRight.Name = "ctlLblTopRight";
			this.ctlLblTopRight.Size = new System.Drawing.Size(16, 16);
			this.ctlLblTopRight.TabIndex = 0;
			// 
			// ctlPnlTop2
			// 
			this.ctlPnlTop2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ctlPnlTop2.BackgroundImage")));
			this.ctlPnlTop2.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlPnlTop2.Location = new System.Drawing.Point(24, 80);
			this.ctlPnlTop2.Name = "ctlPnlTop2";
			this.ctlPnlTop2.Size = new System.Drawing.Size(320, 8);
			this.ctlPnlTop2.TabIndex = 5;
			// 
			// ctlLblStartHere
			// 
			this.ctlLblStartHere.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblStartHere.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ctlLblStartHere.Image = ((System.Drawing.Image)(resources.GetObject("ctlLblStartHere.Image")));
			this.ctlLblStartHere.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.ctlLblStartHere.Location = new System.Drawing.Point(24, 88);
			this.ctlLblStartHere.Name = "ctlLblStartHere";
			this.ctlLblStartHere.Size = new System.Drawing.Size(320, 32);
			this.ctlLblStartHere.TabIndex = 6;
			this.ctlLblStartHere.Text = "Recent Projects";
			this.ctlLblStartHere.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// ctlLblRoomTop
			// 
			this.ctlLblRoomTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblRoomTop.Location = new System.Drawing.Point(24, 120);
			this.ctlLblRoomTop.Name = "ctlLblRoomTop";
			this.ctlLblRoomTop.Size = new System.Drawing.Size(320, 8);
			this.ctlLblRoomTop.TabIndex = 7;
			// 
			// ctlPnlRecentHdr
			// 
			this.ctlPnlRecentHdr.Controls.Add(this.ctlLblName);
			this.ctlPnlRecentHdr.Controls.Add(this.ctlLblModified);
			this.ctlPnlRecentHdr.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlPnlRecentHdr.Location = new System.Drawing.Point(24, 128);
			this.ctlPnlRecentHdr.Name = "ctlPnlRecentHdr";
			this.ctlPnlRecentHdr.Size = new System.Drawing.Size(320, 20);
			this.ctlPnlRecentHdr.TabIndex = 8;
			// 
			// ctlLblName
			// 
			this.ctlLblName.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlLblName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ctlLblName.Location = new System.Drawing.Point(0, 0);
			this.ctlLblName.Name = "ctlLblName";
			this.ctlLblName.Size = new System.Drawing.Size(192, 20);
			this.ctlLblName.TabIndex = 0;
			this.ctlLblName.Text = "Name";
			this.ctlLblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlLblModified
			// 
			this.ctlLblModified.Dock = System.Windows.Forms.DockStyle.Right;
			this.ctlLblModified.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ctlLblModified.Location = new System.Drawing.Point(192, 0);
			this.ctlLblModified.Name = "ctlLblModified";
			this.ctlLblModified.Size = new System.Drawing.Size(128, 20);
			this.ctlLblModified.TabIndex = 1;
			this.ctlLblModified.Text = "Modified";
			this.ctlLblModified.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlLblRecentSep
			// 
			this.ctlLblRecentSep.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(224)), ((System.Byte)(236)));
			this.ctlLblRecentSep.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblRecentSep.Location = new System.Drawing.Point(24, 148);
			this.ctlLblRecentSep.Name = "ctlLblRecentSep";
			this.ctlLblRecentSep.Size = new System.Drawing.Size(320, 1);
			this.ctlLblRecentSep.TabIndex = 9;
			// 
			// ctlPnlRecentContainer
			// 
			this.ctlPnlRecentContainer.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlPnlRecentContainer.Location = new System.Drawing.Point(24, 149);
			this.ctlPnlRecentContainer.Name = "ctlPnlRecentContainer";
			this.ctlPnlRecentContainer.Size = new System.Drawing.Size(320, 100);
			this.ctlPnlRecentContainer.TabIndex = 10;
			// 
			// ctlLblRecentSep2
			// 
			this.ctlLblRecentSep2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(224)), ((System.Byte)(236)));
			this.ctlLblRecentSep2.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblRecentSep2.Location = new System.Drawing.Point(24, 249);
			this.ctlLblRecentSep2.Name = "ctlLblRecentSep2";
			this.ctlLblRecentSep2.Size = new System.Drawing.Size(320, 1);
			this.ctlLblRecentSep2.TabIndex = 11;
			// 
			// ctlPnlRecentLinks
			// 
			this.ctlPnlRecentLinks.Controls.Add(this.ctlLnkNew);
			this.ctlPnlRecentLinks.Controls.Add(this.ctlLnkOpen);
			this.ctlPnlRecentLinks.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlPnlRecentLinks.Location = new System.Drawing.Point(24, 250);
			this.ctlPnlRecentLinks.Name = "ctlPnlRecentLinks";
			this.ctlPnlRecentLinks.Size = new System.Drawing.Size(320, 24);
			this.ctlPnlRecentLinks.TabIndex = 12;
			// 
			// ctlLnkNew
			// 
			this.ctlLnkNew.BackColor = System.Drawing.Color.Transparent;
			this.ctlLnkNew.ColorTable = dynamicColorTable1;
			this.ctlLnkNew.Cursor = System.Windows.Forms.Cursors.Hand;
			this.ctlLnkNew.Dock = System.Windows.Forms.DockStyle.Right;
			this.ctlLnkNew.ForeColor = System.Drawing.Color.Black;
			this.ctlLnkNew.HotForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.ctlLnkNew.Image = ((System.Drawing.Image)(resources.GetObject("ctlLnkNew.Image")));
			this.ctlLnkNew.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLnkNew.Location = new System.Drawing.Point(16, 0);
			this.ctlLnkNew.Name = "ctlLnkNew";
			this.ctlLnkNew.Size = new System.Drawing.Size(144, 24);
			this.ctlLnkNew.TabIndex = 1;
			this.ctlLnkNew.Text = "Create a new project";
			this.ctlLnkNew.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLnkNew.UseColorTable = false;
			this.ctlLnkNew.Click += new System.EventHandler(this.ctlLnkNew_Click);
			// 
			// ctlLnkOpen
			// 
			this.ctlLnkOpen.BackColor = System.Drawing.Color.Transparent;
			this.ctlLnkOpen.ColorTable = dynamicColorTable1;
			this.ctlLnkOpen.Cursor = System.Windows.Forms.Cursors.Hand;
			this.ctlLnkOpen.Dock = System.Windows.Forms.DockStyle.Right;
			this.ctlLnkOpen.ForeColor = System.Drawing.Color.Black;
			this.ctlLnkOpen.HotForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.ctlLnkOpen.Image = ((System.Drawing.Image)(resources.GetObject("ctlLnkOpen.Image")));
			this.ctlLnkOpen.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLnkOpen.Location = new System.Drawing.Point(160, 0);
			this.ctlLnkOpen.Name = "ctlLnkOpen";
			this.ctlLnkOpen.Size = new System.Drawing.Size(160, 24);
			this.ctlLnkOpen.TabIndex = 0;
			this.ctlLnkOpen.Text = "Open an existing project";
			this.ctlLnkOpen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLnkOpen.UseColorTable = false;
			this.ctlLnkOpen.Click += new System.EventHandler(this.ctlLnkOpen_Click);
			// 
			// ctlLblNews
			// 
			this.ctlLblNews.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblNews.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ctlLblNews.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.ctlLblNews.Location = new System.Drawing.Point(24, 274);
			this.ctlLblNews.Name = "ctlLblNews";
			this.ctlLblNews.Size = new System.Drawing.Size(320, 32);
			this.ctlLblNews.TabIndex = 13;
			this.ctlLblNews.Text = "Latest News";
			this.ctlLblNews.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// ctlPnlNewsHdr
			// 
			this.ctlPnlNewsHdr.Controls.Add(this.ctlLblHeadline);
			this.ctlPnlNewsHdr.Controls.Add(this.ctlLblDate);
			this.ctlPnlNewsHdr.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlPnlNewsHdr.Location = new System.Drawing.Point(24, 314);
			this.ctlPnlNewsHdr.Name = "ctlPnlNewsHdr";
			this.ctlPnlNewsHdr.Size = new System.Drawing.Size(320, 20);
			this.ctlPnlNewsHdr.TabIndex = 14;
			// 
			// ctlLblHeadline
			// 
			this.ctlLblHeadline.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlLblHeadline.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ctlLblHeadline.Location = new System.Drawing.Point(0, 0);
			this.ctlLblHeadline.Name = "ctlLblHeadline";
			this.ctlLblHeadline.Size = new System.Drawing.Size(192, 20);
			this.ctlLblHeadline.TabIndex = 0;
			this.ctlLblHeadline.Text = "Headline";
			this.ctlLblHeadline.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlLblDate
			// 
			this.ctlLblDate.Dock = System.Windows.Forms.DockStyle.Right;
			this.ctlLblDate.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ctlLblDate.Location = new System.Drawing.Point(192, 0);
			this.ctlLblDate.Name = "ctlLblDate";
			this.ctlLblDate.Size = new System.Drawing.Size(128, 20);
			this.ctlLblDate.TabIndex = 1;
			this.ctlLblDate.Text = "Date";
			this.ctlLblDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlLblNewsSep
			// 
			this.ctlLblNewsSep.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblNewsSep.Location = new System.Drawing.Point(24, 306);
			this.ctlLblNewsSep.Name = "ctlLblNewsSep";
			this.ctlLblNewsSep.Size = new System.Drawing.Size(320, 8);
			this.ctlLblNewsSep.TabIndex = 15;
			// 
			// ctlPnlNewsContainer
			// 
			this.ctlPnlNewsContainer.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlPnlNewsContainer.Location = new System.Drawing.Point(24, 335);
			this.ctlPnlNewsContainer.Name = "ctlPnlNewsContainer";
			this.ctlPnlNewsContainer.Size = new System.Drawing.Size(320, 60);
			this.ctlPnlNewsContainer.TabIndex = 17;
			// 
			// ctlLblNewsHdrSep
			// 
			this.ctlLblNewsHdrSep.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(224)), ((System.Byte)(236)));
			this.ctlLblNewsHdrSep.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblNewsHdrSep.Location = new System.Drawing.Point(24, 334);
			this.ctlLblNewsHdrSep.Name = "ctlLblNewsHdrSep";
			this.ctlLblNewsHdrSep.Size = new System.Drawing.Size(320, 1);
			this.ctlLblNewsHdrSep.TabIndex = 16;
			// 
			// StartPage
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.ctlPnlNewsContainer);
			this.Controls.Add(this.ctlLblNewsHdrSep);
			this.Controls.Add(this.ctlPnlNewsHdr);
			this.Controls.Add(this.ctlLblNewsSep);
			this.Controls.Add(this.ctlLblNews);
			this.Controls.Add(this.ctlPnlRecentLinks);
			this.Controls.Add(this.ctlLblRecentSep2);
			this.Controls.Add(this.ctlPnlRecentContainer);
			this.Controls.Add(this.ctlLblRecentSep);
			this.Controls.Add(this.ctlPnlRecentHdr);
			this.Controls.Add(this.ctlLblRoomTop);
			this.Controls.Add(this.ctlLblStartHere);
			this.Controls.Add(this.ctlPnlTop2);
			this.Controls.Add(this.ctlPnlRight2);
			this.Controls.Add(this.ctlPnlLeft);
			this.Controls.Add(this.ctlPnlRight);
			this.Controls.Add(this.ctlLblLeft);
			this.Controls.Add(this.ctlPnlTop);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "StartPage";
			this.Size = new System.Drawing.Size(520, 400);
			this.ctlPnlTop.ResumeLayout(false);
			this.ctlPnlRight.ResumeLayout(false);
			this.ctlTPGContact.ResumeLayout(false);
			this.ctlTPGResources.ResumeLayout(false);
			this.ctlPnlLeft.ResumeLayout(false);
			this.ctlPnlRight2.ResumeLayout(false);
			this.ctlPnlRecentHdr.ResumeLayout(false);
			this.ctlPnlRecentLinks.ResumeLayout(false);
			this.ctlPnlNewsHdr.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#region Public Overrides
		/// <summary>
		/// Requires AssignMainForm first, because LoadData reads the settings through mainForm.
		/// </summary>
		public void Attach()
		{
			LoadData();
		}

		public void Detach()
		{
		}

		public void AssignProject(DataSet prj)
		{
			project = prj;
		}

		public void AssignMainForm(IMainForm m)
		{
			mainForm = m;
		}

		/// <summary>
		/// Detach does nothing, so this just reruns LoadData, which clears and rebuilds both the
		/// recent and news lists.
		/// </summary>
		public void RefreshContents()
		{
			Detach();
			Attach();
		}
		#endregion
		#region Interruptor Methods
		private void LoadNews_Int()
		{
			// Clearing first makes each reload replace the news items instead of appending to the
			// ones from an earlier call.
			ctlPnlNewsContainer.Controls.Clear();
			
			try
			{
				int intCount = 0;
				DataSet dsNews = new DataSet();
				// ReadSchema applies any inline schema in the file. A missing file throws and is
				// handled in the catch below.
				dsNews.ReadXml(Application.StartupPath + @"\News.xml", XmlReadMode.ReadSchema);
				if ((dsNews != null) && (dsNews.Tables.Count > 0))
				{
					// Only the first table is read. Each row needs Headline, ArticleDate and Link
					// columns; a missing column makes the indexer throw, which also lands in the
					// catch.
					foreach (DataRow drRow in dsNews.Tables[0].Rows)
					{
						// Only the first three rows get items, though the counter still runs over
						// every row.
						if (intCount < 3)
						{
							// A DBNull cell converts to an empty string, so a row with no headline
							// still shows, with a blank link.
							string sHeadline = drRow["Headline"].ToString();
							// A missing or unparsable date throws and ends the loop. Items already
							// added stay, and the error goes to the main form.
							string sDate = DateTime.Parse(drRow["ArticleDate"].ToString()).ToShortDateString();

							NewsItem ni = new NewsItem();
							// The row's Link is stored on the item so ctlLnkHeadline_Click can
							// read it back from the clicked link's parent.
							ni.Tag = drRow["Link"].ToString();
							ni.ctlLnkHeadline.Text = sHeadline;
							ni.ctlLblDate.Text = sDate;
							ni.ctlLnkHeadline.Click += new EventHandler(ctlLnkHeadline_Click);
						
							ctlPnlNewsContainer.Controls.Add(ni);
							ni.BringToFront();
						}
						intCount++;
					}
				}
			}
			catch(Exception exc)
			{
				// mainForm must already be assigned, or this throws inside the catch.
				mainForm.HandleException(exc, ErrorLevel.Normal);
			}
		}

		private void LoadData()
		{
			// Replaces the designer's shared color table on the two task pane groups at every
			// load, while the links inside keep the designer's table.
			ctlTPGResources.ColorTable = new SlateBlue();
			ctlTPGContact.ColorTable = new SlateBlue();

			// Clearing first keeps repeated Attach or RefreshContents calls from stacking
			// duplicate rows.
			ctlPnlRecentContainer.Controls.Clear();

			// SettingsObject must be a Library.Settings, or this cast throws before anything is
			// listed.
			if (((Library.Settings)mainForm.SettingsObject).RecentProjects.Count > 0)
			{
				// Only the last five entries are shown, newest (end of the list) first. With 8
				// entries this walks indexes 7 down to 3; with 2 entries intFrom is -3 and the
				// loop bound clamps it to 0.
				int intFrom = ((Library.Settings)mainForm.SettingsObject).RecentProjects.Count - 5;
				// Index of the newest entry; the loop walks downward from here.
				int intTo = ((Library.Settings)mainForm.SettingsObject).RecentProjects.Count - 1;

				for(int x = intTo; x >= ((intFrom > 0) ? intFrom : 0); x--)
				{
					// Each entry is converted with ToString, so the list can hold any object whose
					// string form is a path.
					string strFile = ((Library.Settings)mainForm.SettingsObject).RecentProjects[x].ToString();
					RecentItem ri = new RecentItem();
					// The full path goes on the item so ctlLnkName_Click can open exactly this
					// file, whatever name the link shows.
					ri.Tag = strFile;
					// The extension is stripped twice, so "Demo.x.y" shows as "Demo".
					ri.ctlLnkName.Text = System.IO.Path.GetFileNameWithoutExtension(System.IO.Path.GetFileNameWithoutExtension(strFile));
					// For a missing file this returns a fixed placeholder time rather than
					// throwing, so stale entries still get listed.
					ri.ctlLblModified.Text = File.GetLastWriteTime(strFile).ToShortDateString();
					ri.ctlLnkName.Click += new EventHandler(ctlLnkName_Click);
					
					ctlPnlRecentContainer.Controls.Add(ri);
					ri.BringToFront();
				}
			}

			// Invoke needs the control's handle to exist; before that it throws.
			this.Invoke(LoadNews);
		}
		#endregion
		#region Events
		private void ctlLnkName_Click(object sender, System.EventArgs e)
		{
			// The link sits inside its RecentItem, whose Tag holds the project path set in
			// LoadData.
			RecentItem r = (RecentItem)(sender as NETXP.Controls.TaskPane.XPLink).Parent;
			// The stored full path is passed to the main form, which must be a MainForm for the
			// call to reach OpenProject.
			string sPath = r.Tag.ToString();
			(mainForm.FormObject as MainForm).OpenProject(sPath);
		}
		private void ctlLnkHelp_Click(object sender, System.EventArgs e)
		{
			// Opens the starting topic inside Help.chm from the startup folder, with the main
			// form's window handle as the owner of the help window.
			Utility.HtmlHelp(mainForm.FormObject.Handle, Application.StartupPath + @"\Help.chm::/Files/General/starting.htm", Utility.HH_DISPLAY_TOPIC, 0);
		}
		private void ctlLnkForum_Click(object sender, System.EventArgs e)
		{
			// The address goes to the shell, which opens it in the default browser.
			Process.Start("http://www.vendor.example/forum");
		}
		private void ctlLnkKB_Click(object sender, System.EventArgs e)
		{
			Process.Start("http://www.vendor.example/forum");
		}
		private void ctlLnkUpd_Click(object sender, System.EventArgs e)
		{
			// Runs the bundled updater from the Installer\Updater folder, passing the update feed
			// address and a fixed identifier together as one argument string.
			ProcessStartInfo pi = new ProcessStartInfo(Application.StartupPath + @"\Installer\Updater\Updater.exe", "http://app.vendor.example/update.xml {DCE13E20-9C8B-43D0-AD36-0B05A68D6DC0}");
			Process.Start(pi);
		}
		private void ctlLnkNews_Click(object sender, System.EventArgs e)
		{
			Process.Start("http://www.vendor.example/oblenix/news.aspx");
		}
		private void ctlLnkSite_Click(object sender, System.EventArgs e)
		{
			Process.Start("http://www.vendor.example/oblenix");
		}
		private void ctlLnkSupport_Click(object sender, System.EventArgs e)
		{
			Support s = new Support();
			// Shown modally with the main form as owner, so the main window stays blocked until
			// the dialog closes.
			s.ShowDialog(mainForm.FormObject);
			// A form shown with ShowDialog is hidden rather than disposed when it closes, so its
			// resources are released explicitly here.
			s.Dispose();
		}
		private void ctlLnkFeedback_Click(object sender, System.EventArgs e)
		{
			Process.Start("http://www.vendor.example/forum");
		}
		private void ctlLnkContact_Click(object sender, System.EventArgs e)
		{
			// A mailto address makes the shell open the default mail client with the recipient
			// filled in.
			Process.Start("mailto:contact@vendor.example");
		}
		/// <summary>
		/// The as cast gives null if FormObject is not a MainForm, and the call then throws a
		/// NullReferenceException.
		/// </summary>
		private void ctlLnkNew_Click(object sender, System.EventArgs e)
		{
			(mainForm.FormObject as MainForm).CreateNewProject();
		}
		/// <summary>
		/// Passes no path. What OpenProject does with a null path is decided inside MainForm.
		/// </summary>
		private void ctlLnkOpen_Click(object sender, System.EventArgs e)
		{
			(mainForm.FormObject as MainForm).OpenProject(null);
		}
		private void ctlLnkHeadline_Click(object sender, System.EventArgs e)
		{
			// The headline link sits inside its NewsItem, whose Tag is the row's Link set in
			// LoadNews_Int.
			NewsItem r = (NewsItem)(sender as NETXP.Controls.TaskPane.XPLink).Parent;
			string sURL = r.Tag.ToString();
			Uri uri;
			// The link comes from a local file, so only absolute http or https addresses are
			// opened. Anything else is ignored.
			if (Uri.TryCreate(sURL, UriKind.Absolute, out uri) &&
				(uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
			{
				// The normalized absolute form of the address is handed to the shell, so it opens
				// in the default browser.
				Process.Start(uri.AbsoluteUri);
			}
		}
		#endregion
	}
}
