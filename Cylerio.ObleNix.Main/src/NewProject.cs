/*
 * Lets the user pick a format plugin, a project name and a parent folder for a new project.
 * PopulateFormats fills the list with one item per IFormatPlugin from the main form's plugin
 * manager, storing each plugin in its item's Tag. Until it runs the list is empty, so OK stays
 * disabled. List selection and edits to both text boxes all go through ctlTxtName_TextChanged,
 * which enables OK only when a name, a location and a selection all exist, and shows the selected
 * plugin's description. Validating handlers restore defaults for empty fields and trim a trailing
 * backslash from the location; callers then read the results through the three getters.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using NETXP.Library;
using Cylerio.ObleNix.Plugins;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.Main
{
	/// <summary>
	/// Shows a new project dialog
	/// </summary>
	public class NewProject : NETXP.Forms.Dialog
	{
        #region Designer-Generated Controls
        private System.Windows.Forms.Label ctlLblProjectType;
		private System.Windows.Forms.ListView ctlListView;
		private System.Windows.Forms.Label ctlLblDescription;
		public System.Windows.Forms.Label ctlLblName;
		public System.Windows.Forms.TextBox ctlTxtName;
		public System.Windows.Forms.Label ctlLblProjectLocation;
		public NETXP.Controls.AutoTextBox ctlTxtLocation;
		public NETXP.Controls.XPButton ctlBtnBrowse;
		private System.Windows.Forms.FolderBrowserDialog cmpBrowseFldr;
		private NETXP.Controls.XPButton HelpBtn;
        #endregion
		private System.ComponentModel.IContainer components = null;

		public NewProject()
		{
			// Required for Windows Form Designer support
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


		#region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NewProject));
            this.ctlLblProjectType = new System.Windows.Forms.Label();
            this.ctlListView = new System.Windows.Forms.ListView();
            this.ctlLblDescription = new System.Windows.Forms.Label();
            this.ctlLblName = new System.Windows.Forms.Label();
            this.ctlTxtName = new System.Windows.Forms.TextBox();
            this.ctlLblProjectLocation = new System.Windows.Forms.Label();
            this.ctlTxtLocation = new NETXP.Controls.AutoTextBox();
            this.ctlBtnBrowse = new NETXP.Controls.XPButton();
            this.cmpBrowseFldr = new System.Windows.Forms.FolderBrowserDialog();
            this.HelpBtn = new NETXP.Controls.XPButton();
            this.SuspendLayout();
            // 
            // OKBtn
            // 
            this.OKBtn.Enabled = false;
            this.OKBtn.Image = ((System.Drawing.Image)(resources.GetObject("OKBtn.Image")));
            this.OKBtn.ImageIndex = -1;
            this.OKBtn.Location = new System.Drawing.Point(208, 338);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.TabIndex = 8;
            // 
            // CancelBtn
            // 
            this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
            this.CancelBtn.Location = new System.Drawing.Point(304, 338);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.TabIndex = 9;
            // 
            // ctlLblProjectType
            // 
            this.ctlLblProjectType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right));
            this.ctlLblProjectType.Location = new System.Drawing.Point(8, 12);
            this.ctlLblProjectType.Name = "ctlLblProjectType";
            this.ctlLblProjectType.Size = new System.Drawing.Size(480, 16);
            this.ctlLblProjectType.TabIndex = 0;
            this.ctlLblProjectType.Text = "Project Type:";
            // 
            // ctlListView
            // 
            this.ctlListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlListView.HideSelection = false;
            this.ctlListView.Location = new System.Drawing.Point(8, 32);
            this.ctlListView.MultiSelect = false;
            this.ctlListView.Name = "ctlListView";
            this.ctlListView.Size = new System.Drawing.Size(480, 184);
            this.ctlListView.TabIndex = 1;
            this.ctlListView.SelectedIndexChanged += new System.EventHandler(this.ctlListView_SelectedIndexChanged);
            // 
            // ctlLblDescription
            // 
            this.ctlLblDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlLblDescription.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ctlLblDescription.Location = new System.Drawing.Point(8, 216);
            this.ctlLblDescription.Name = "ctlLblDescription";
            this.ctlLblDescription.Size = new System.Drawing.Size(480, 20);
            this.ctlLblDescription.TabIndex = 2;
            this.ctlLblDescription.Text = "Please choose a project type from the list above.";
            // 
            // ctlLblName
            // 
            this.ctlLblName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlLblName.Location = new System.Drawing.Point(8, 248);
            this.ctlLblName.Name = "ctlLblName";
            this.ctlLblName.Size = new System.Drawing.Size(480, 16);
            this.ctlLblName.TabIndex = 3;
            this.ctlLblName.Text = "Project Name:";
            // 
            // ctlTxtName
            // 
            this.ctlTxtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlTxtName.Location = new System.Drawing.Point(8, 264);
            this.ctlTxtName.Name = "ctlTxtName";
            this.ctlTxtName.Size = new System.Drawing.Size(480, 21);
            this.ctlTxtName.TabIndex = 4;
            this.ctlTxtName.Text = "New Project";
            this.ctlTxtName.Validating += new System.ComponentModel.CancelEventHandler(this.ctlTxtName_Validating);
            this.ctlTxtName.TextChanged += new System.EventHandler(this.ctlTxtName_TextChanged);
            // 
            // ctlLblProjectLocation
            // 
            this.ctlLblProjectLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlLblProjectLocation.Location = new System.Drawing.Point(8, 288);
            this.ctlLblProjectLocation.Name = "ctlLblProjectLocation";
            this.ctlLblProjectLocation.Size = new System.Drawing.Size(480, 16);
            this.ctlLblProjectLocation.TabIndex = 5;
            this.ctlLblProjectLocation.Text = "Project Location:";
            // 
            // ctlTxtLocation
            // 
            this.ctlTxtLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlTxtLocation.AutoCompleteHeader = "NewProjectLocation";
            this.ctlTxtLocation.Location = new System.Drawing.Point(8, 304);
            this.ctlTxtLocation.Name = "ctlTxtLocation";
            this.ctlTxtLocation.Size = new System.Drawing.Size(360, 21);
            this.ctlTxtLocation.TabIndex = 6;
            this.ctlTxtLocation.Validating += new System.ComponentModel.CancelEventHandler(this.ctlTxtLocation_Validating);
            this.ctlTxtLocation.TextChanged += new System.EventHandler(this.ctlTxtName_TextChanged);
            // 
            // ctlBtnBrowse
            // 
            this.ctlBtnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlBtnBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ctlBtnBrowse.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnBrowse.Image")));
            this.ctlBtnBrowse.Location = new System.Drawing.Point(376, 304);
            this.ctlBtnBrowse.Name = "ctlBtnBrowse";
            this.ctlBtnBrowse.Size = new System.Drawing.Size(112, 23);
            this.ctlBtnBrowse.TabIndex = 7;
            this.ctlBtnBrowse.Text = "&Browse . . .";
            this.ctlBtnBrowse.Click += new System.EventHandler(this.ctlBtnBrowse_Click);
            // 
            // cmpBrowseFldr
            // 
            this.cmpBrowseFldr.Description = "Please choose a folder where the project directory will be created.";
            // 
            // HelpBtn
            // 
            this.HelpBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.HelpBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.HelpBtn.Image = ((System.Drawing.Image)(resources.GetObject("HelpBtn.Image")));
            this.HelpBtn.Location = new System.Drawing.Point(400, 338);
            this.HelpBtn.Name = "HelpBtn";
            this.HelpBtn.Size = new System.Drawing.Size(88, 23);
            this.HelpBtn.TabIndex = 11;
            this.HelpBtn.Text = "&Help";
            this.HelpBtn.Click += new System.EventHandler(this.HelpBtn_Click);
            // 
            // NewProject
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(498, 368);
            this.Controls.Add(this.HelpBtn);
            this.Controls.Add(this.ctlBtnBrowse);
            this.Controls.Add(this.ctlTxtLocation);
            this.Controls.Add(this.ctlLblProjectLocation);
            this.Controls.Add(this.ctlTxtName);
            this.Controls.Add(this.ctlLblName);
            this.Controls.Add(this.ctlLblDescription);
            this.Controls.Add(this.ctlListView);
            this.Controls.Add(this.ctlLblProjectType);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "NewProject";
            this.Text = "New Project";
            this.Load += new System.EventHandler(this.NewProject_Load);
            this.Controls.SetChildIndex(this.ctlLblProjectType, 0);
            this.Controls.SetChildIndex(this.ctlListView, 0);
            this.Controls.SetChildIndex(this.ctlLblDescription, 0);
            this.Controls.SetChildIndex(this.OKBtn, 0);
            this.Controls.SetChildIndex(this.CancelBtn, 0);
            this.Controls.SetChildIndex(this.ctlLblName, 0);
            this.Controls.SetChildIndex(this.ctlTxtName, 0);
            this.Controls.SetChildIndex(this.ctlLblProjectLocation, 0);
            this.Controls.SetChildIndex(this.ctlTxtLocation, 0);
            this.Controls.SetChildIndex(this.ctlBtnBrowse, 0);
            this.Controls.SetChildIndex(this.HelpBtn, 0);
            this.ResumeLayout(false);

        }
		#endregion

        #region Events
		/// <summary>
		/// Event handler for the controlled selected
        /// Enables the ok button
		/// </summary>
		private void ctlListView_SelectedIndexChanged(object sender, System.EventArgs e) 
		{
			// Reuses the text-change handler, so a selection change re-checks the OK button and
			// refreshes the description label.
			ctlTxtName_TextChanged(sender,e);
		}
		#endregion

        #region Public Methods

        #region PopulateFormats
        /// <summary>
        /// Lists all loaded formats in the listview and displays their icon
        /// </summary>
		public void PopulateFormats(IMainForm frm)
		{
			// Counts only format plugins that were added, so each item's image index matches its
			// icon's position in imgList; for plugins A (format), B (not a format), C (format), A
			// gets index 0 and C gets index 1.
			int index = 0;
			ImageList imgList = new ImageList();			
			imgList.ColorDepth	= System.Windows.Forms.ColorDepth.Depth32Bit;
			imgList.ImageSize	= new System.Drawing.Size(32,32);
			// Clearing first keeps a repeated call from duplicating items; each call also attaches
			// a fresh ImageList.
			ctlListView.Items.Clear();
			ctlListView.LargeImageList	= imgList;
			ctlListView.SmallImageList	= imgList;			
						
			foreach (IPlugin ip in frm.PluginManager.Plugins) 
			{ 
				if (ip is IFormatPlugin)
				{
					IFormatPlugin iform = ip as IFormatPlugin;
					imgList.Images.Add(iform.Icon);
					ListViewItem newItem = new ListViewItem(iform.DisplayName,index);
					// GetSelectedFormat and the description display read the plugin back from this
					// Tag.
					newItem.Tag = iform;
					ctlListView.Items.Add(newItem);
					index++;
				}
			}
		}
		#endregion

        #region GetSelctedFormat
        /// <summary>
        /// Returns the selected format as an object
        /// </summary>
		/// <returns>Format Object</returns>
		public IFormatPlugin GetSelectedFormat()
        {
			// Needs a selected item, because SelectedItems[0] throws when the selection is empty;
			// the OK button is enabled only while an item is selected.
			return ctlListView.SelectedItems[0].Tag as IFormatPlugin;
		}
		#endregion

        #region GetProjectName
        /// <summary>
        /// Returns the user specified project name
        /// </summary>
		public string GetProjectName()
        {
            return ctlTxtName.Text;
		}
		#endregion

        #region GetProjectFolder
        /// <summary>
        /// Gets the user specified project location
        /// </summary>
		public string GetProjectFolder()
        {
			// Returns the text as typed; the validating handler removes one trailing backslash
			// when focus leaves the box.
			return ctlTxtLocation.Text;
		}
        #endregion
        #endregion

        #region Events
		/// <summary>
		/// The default location is an "ObleNix Projects" folder under the user's Personal folder;
		/// the empty-location validation reapplies the same path.
		/// </summary>
		private void NewProject_Load(object sender, System.EventArgs e)
		{
			// Default Project path
			ctlTxtLocation.Text = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "\\ObleNix Projects";
		}
		private void ctlBtnBrowse_Click(object sender, System.EventArgs e)
		{
			if (cmpBrowseFldr.ShowDialog(this) == DialogResult.OK)
			{
				// If the chosen path does not exist, the current location is left unchanged.
				if (System.IO.Directory.Exists(cmpBrowseFldr.SelectedPath))
				{
					ctlTxtLocation.Text = cmpBrowseFldr.SelectedPath;
				}
			}			
		}

		private void ctlTxtName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// An emptied name reverts to "New Project" when focus leaves, so the field never stays
			// blank after validation.
			if (ctlTxtName.Text == null || ctlTxtName.Text.Length <= 0) {ctlTxtName.Text = "New Project";}
		}

		private void ctlTxtLocation_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (ctlTxtLocation.Text == null || ctlTxtLocation.Text.Length <= 0) { ctlTxtLocation.Text = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "\\ObleNix Projects"; }
			// Removes a single trailing backslash, so "C:\Projects\" becomes "C:\Projects" and
			// "C:\" becomes "C:".
			if (ctlTxtLocation.Text.EndsWith("\\")) {ctlTxtLocation.Text = ctlTxtLocation.Text.Remove(ctlTxtLocation.Text.Length - 1,1);}
		}

		private void HelpBtn_Click(object sender, System.EventArgs e)
		{
			// Shows the project help topic from Help.chm in the application's startup folder.
			Library.Utility.HtmlHelp(this.Handle,Application.StartupPath + @"\Help.chm::/Files/Reference/workwproj.htm",Library.Utility.HH_DISPLAY_TOPIC,0); 
		}

		/// <summary>
		/// Starts with OK enabled, and each check that fails turns it off again, so OK is enabled
		/// only if all three conditions hold.
		/// </summary>
		private void ctlTxtName_TextChanged(object sender, System.EventArgs e)
		{			
            // Required
			this.OKBtn.Enabled = true;
			if (ctlTxtLocation.Text == null || ctlTxtLocation.Text.Length <= 0) {this.OKBtn.Enabled = false;}
			if (ctlTxtName.Text == null || ctlTxtName.Text.Length <= 0) {this.OKBtn.Enabled = false;}

			// Display the list selected indexes description 
            // Here as we need to provide our own verification that the user has indeed chosen
            //  a project type from the list as win forms will not allow us to check this.
			if (ctlListView.SelectedItems.Count > 0)
			{
				// The Tag was set to the plugin in PopulateFormats.
				IFormatPlugin iplugin = ctlListView.SelectedItems[0].Tag as IFormatPlugin;
				ctlLblDescription.Text = iplugin.Description;
			}
			else
			{
				this.OKBtn.Enabled = false;
				ctlLblDescription.Text = "Please choose a project type from the list above.";
			}
		}
        #endregion
	}
}
