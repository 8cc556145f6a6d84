/*
 * Shows a dialog with two ways to choose a language. The load handler fills a list with numeric
 * subfolders of the language folder and a combo box with specific cultures the project does not
 * already use. The radio buttons switch which of the two pickers is enabled. The OK button is
 * enabled only while the active picker has a selection. When OK is clicked, SelectedLCID and
 * IsLangPack are set for the caller to read.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Globalization;
using System.ComponentModel;
using System.Resources;

using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;
using NETXP.Library;
using Utility = Cylerio.ObleNix.Library.Utility;
using NETXP.Controls;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Dialog that returns either a language-pack LCID or a custom culture LCID through
	/// SelectedLCID and IsLangPack.
	/// </summary>
	public class AddLang : NETXP.Forms.Dialog
	{
		private System.Windows.Forms.ListView ctlListView;
		private System.Windows.Forms.ImageList cmpImageList;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.RadioButton ctlRBLangPack;
		private System.Windows.Forms.RadioButton ctlRBCustom;
		private System.Windows.Forms.Label ctlLblLng;
		private System.Windows.Forms.ComboBox ctlCBLanguage;
		private System.Windows.Forms.Label ctlLblWarn;
		/// <summary>
		/// Set only when OK is clicked, so it is zero if OK was never clicked.
		/// </summary>
		public int				SelectedLCID;
		private NETXP.Controls.XPButton HelpBtn;
		/// <summary>
		/// Defaults to true, matching the language-pack radio button that starts checked.
		/// </summary>
		public bool				IsLangPack = true;

		public AddLang()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components owns the image list, so disposing it releases the list's images.
			if (disposing && components != null)
			{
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
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AddLang));
            this.ctlListView = new System.Windows.Forms.ListView();
            this.cmpImageList = new System.Windows.Forms.ImageList(this.components);
            this.ctlRBLangPack = new System.Windows.Forms.RadioButton();
            this.ctlRBCustom = new System.Windows.Forms.RadioButton();
            this.ctlLblLng = new System.Windows.Forms.Label();
            this.ctlCBLanguage = new System.Windows.Forms.ComboBox();
            this.ctlLblWarn = new System.Windows.Forms.Label();
            this.HelpBtn = new NETXP.Controls.XPButton();
            this.SuspendLayout();
            // 
            // OKBtn
            // 
            this.OKBtn.Enabled = false;
            this.OKBtn.Image = ((System.Drawing.Image)(resources.GetObject("OKBtn.Image")));
            this.OKBtn.ImageIndex = -1;
            this.OKBtn.Location = new System.Drawing.Point(120, 426);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.TabIndex = 6;
            this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
            // 
            // CancelBtn
            // 
            this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
            this.CancelBtn.Location = new System.Drawing.Point(216, 426);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.TabIndex = 7;
            // 
            // ctlListView
            // 
            this.ctlListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlListView.HideSelection = false;
            this.ctlListView.LargeImageList = this.cmpImageList;
            this.ctlListView.Location = new System.Drawing.Point(8, 40);
            this.ctlListView.MultiSelect = false;
            this.ctlListView.Name = "ctlListView";
            this.ctlListView.Size = new System.Drawing.Size(392, 256);
            this.ctlListView.SmallImageList = this.cmpImageList;
            this.ctlListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.ctlListView.TabIndex = 1;
            this.ctlListView.View = System.Windows.Forms.View.List;
            this.ctlListView.SelectedIndexChanged += new System.EventHandler(this.ctlListView_SelectedIndexChanged);
            // 
            // cmpImageList
            // 
            this.cmpImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.cmpImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.cmpImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImageList.ImageStream")));
            this.cmpImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ctlRBLangPack
            // 
            this.ctlRBLangPack.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlRBLangPack.Checked = true;
            this.ctlRBLangPack.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ctlRBLangPack.Location = new System.Drawing.Point(8, 8);
            this.ctlRBLangPack.Name = "ctlRBLangPack";
            this.ctlRBLangPack.Size = new System.Drawing.Size(392, 24);
            this.ctlRBLangPack.TabIndex = 0;
            this.ctlRBLangPack.TabStop = true;
            this.ctlRBLangPack.Text = "Use a language pack:";
            this.ctlRBLangPack.CheckedChanged += new System.EventHandler(this.ctlRBCustom_CheckedChanged);
            // 
            // ctlRBCustom
            // 
            this.ctlRBCustom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlRBCustom.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ctlRBCustom.Location = new System.Drawing.Point(8, 304);
            this.ctlRBCustom.Name = "ctlRBCustom";
            this.ctlRBCustom.Size = new System.Drawing.Size(392, 24);
            this.ctlRBCustom.TabIndex = 2;
            this.ctlRBCustom.Text = "Create a custom translation:";
            this.ctlRBCustom.CheckedChanged += new System.EventHandler(this.ctlRBCustom_CheckedChanged);
            // 
            // ctlLblLng
            // 
            this.ctlLblLng.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ctlLblLng.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ctlLblLng.Location = new System.Drawing.Point(24, 336);
            this.ctlLblLng.Name = "ctlLblLng";
            this.ctlLblLng.Size = new System.Drawing.Size(72, 23);
            this.ctlLblLng.TabIndex = 3;
            this.ctlLblLng.Text = "Language:";
            // 
            // ctlCBLanguage
            // 
            this.ctlCBLanguage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlCBLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlCBLanguage.Enabled = false;
            this.ctlCBLanguage.Location = new System.Drawing.Point(96, 336);
            this.ctlCBLanguage.MaxDropDownItems = 15;
            this.ctlCBLanguage.Name = "ctlCBLanguage";
            this.ctlCBLanguage.Size = new System.Drawing.Size(304, 21);
            this.ctlCBLanguage.Sorted = true;
            this.ctlCBLanguage.TabIndex = 4;
            this.ctlCBLanguage.SelectedIndexChanged += new System.EventHandler(this.ctlCBLanguage_SelectedIndexChanged);
            // 
            // ctlLblWarn
            // 
            this.ctlLblWarn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlLblWarn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ctlLblWarn.Location = new System.Drawing.Point(16, 368);
            this.ctlLblWarn.Name = "ctlLblWarn";
            this.ctlLblWarn.Size = new System.Drawing.Size(376, 48);
            this.ctlLblWarn.TabIndex = 5;
            this.ctlLblWarn.Text = "Any strings not found in the language pack will be copied from the default languag" +
                "e\'s string table. If you don\'t specify a language pack, all strings will be copi" +
                "ed from the default language\'s string table.";
            // 
            // HelpBtn
            // 
            this.HelpBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.HelpBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.HelpBtn.Image = ((System.Drawing.Image)(resources.GetObject("HelpBtn.Image")));
            this.HelpBtn.Location = new System.Drawing.Point(312, 426);
            this.HelpBtn.Name = "HelpBtn";
            this.HelpBtn.Size = new System.Drawing.Size(88, 23);
            this.HelpBtn.TabIndex = 12;
            this.HelpBtn.Text = "&Help";
            this.HelpBtn.Click += new System.EventHandler(this.HelpBtn_Click);
            // 
            // AddLang
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(410, 456);
            this.Controls.Add(this.HelpBtn);
            this.Controls.Add(this.ctlLblWarn);
            this.Controls.Add(this.ctlCBLanguage);
            this.Controls.Add(this.ctlLblLng);
            this.Controls.Add(this.ctlRBCustom);
            this.Controls.Add(this.ctlRBLangPack);
            this.Controls.Add(this.ctlListView);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "AddLang";
            this.Text = "Add Language";
            this.Load += new System.EventHandler(this.AddExistComp_Load);
            this.Controls.SetChildIndex(this.ctlListView, 0);
            this.Controls.SetChildIndex(this.ctlRBLangPack, 0);
            this.Controls.SetChildIndex(this.ctlRBCustom, 0);
            this.Controls.SetChildIndex(this.ctlLblLng, 0);
            this.Controls.SetChildIndex(this.ctlCBLanguage, 0);
            this.Controls.SetChildIndex(this.ctlLblWarn, 0);
            this.Controls.SetChildIndex(this.OKBtn, 0);
            this.Controls.SetChildIndex(this.CancelBtn, 0);
            this.Controls.SetChildIndex(this.HelpBtn, 0);
            this.ResumeLayout(false);

        }
		#endregion

		private void ctlListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(ctlRBLangPack.Checked)
			{
				// Guards against an empty selection, for example after the user clicks blank space
				// in the list.
				if(ctlListView.SelectedItems != null && ctlListView.SelectedItems.Count > 0)
				{
					OKBtn.Enabled = true;
				}
				else
				{
					OKBtn.Enabled = false;
				}
			}
		}

		private void OKBtn_Click(object sender, System.EventArgs e)
		{
			if(ctlRBLangPack.Checked)
			{
				IsLangPack = true;
				try
				{
					// MultiSelect is off, so at most one item is selected. A Tag that fails to
					// parse leaves SelectedLCID unchanged.
					foreach(ListViewItem item in ctlListView.SelectedItems)
					{
						SelectedLCID = int.Parse(item.Tag.ToString());
					}
				}
				catch(Exception){}
			}
			else
			{
				IsLangPack = false;
				// The combo box holds only CultureInfoItem objects. OK is enabled in custom mode
				// only when SelectedIndex is 0 or higher, so this cast has an item to work on.
				SelectedLCID = ((CultureInfoItem)ctlCBLanguage.SelectedItem).LCID;
			}
		}

		private void AddExistComp_Load(object sender, System.EventArgs e)
		{
			// Each subdirectory name is read as an LCID. Directories already in Utility.GetLCIDs,
			// names that are not numbers, and unknown cultures are skipped.
			string path = Application.StartupPath + @"\Installer\Language";
			foreach(string dir in Directory.GetDirectories(path))
			{
				try
				{
					string langID		= Path.GetFileNameWithoutExtension(dir);
					// The folder name is compared as text with the project's LCID strings, so a
					// name like "1033" matches but a padded form would not.
					if(Utility.GetLCIDs().Contains(langID)) continue;

					// A name that is not a number throws here, and the catch below skips that
					// folder.
					int LCID			= int.Parse(langID);
					string displayName	= new CultureInfo(LCID).DisplayName;

					ListViewItem t = ctlListView.Items.Add(displayName, 0);
					t.Tag = LCID;
				}
				catch(Exception){}
			}

			// Only specific cultures not already used by the project are offered for custom
			// translation.
			foreach(CultureInfo inf in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
			{
				if(Utility.GetLCIDs().Contains(inf.LCID.ToString())) continue;
				CultureInfoItem i = new CultureInfoItem();
				i.LCID = inf.LCID;
				i.DisplayName = inf.DisplayName;
				ctlCBLanguage.Items.Add(i);
			}
			// On an empty list, setting the index fails and is swallowed, leaving nothing selected
			// and OK disabled.
			try{ctlCBLanguage.SelectedIndex = 0;}catch(Exception){}
		}

		/// <summary>
		/// Both radio buttons share this handler, so each toggle enables exactly one of the two
		/// pickers.
		/// </summary>
		private void ctlRBCustom_CheckedChanged(object sender, System.EventArgs e)
		{
			if(ctlRBLangPack.Checked)
			{
				// Language pack
				ctlListView.Enabled		= true;
				ctlCBLanguage.Enabled	= false;
				// Clearing a pack choice before switching back leaves OK disabled.
				OKBtn.Enabled = ctlListView.SelectedItems.Count > 0;
			}
			else
			{
				// Custom language
				ctlListView.Enabled		= false;
				ctlCBLanguage.Enabled = true;
				// The combo box was preselected at index 0 on load, so OK is usually enabled
				// straight away.
				OKBtn.Enabled = ctlCBLanguage.SelectedIndex >= 0;
			} 
		}

		private void ctlCBLanguage_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The combo box enables OK only while custom mode is active.
			if(ctlRBCustom.Checked)
			{
				if(ctlCBLanguage.SelectedIndex >= 0)
				{
					OKBtn.Enabled = true;
				}
				else
				{
					OKBtn.Enabled = false;
				}
			}
		}

		private void HelpBtn_Click(object sender, System.EventArgs e)
		{
			// Adds the topic path after the "::" separator so the help viewer opens that page
			// inside the .chm file.
			Utility.HtmlHelp(this.Handle, Application.StartupPath + @"\Help.chm" +
				@"::/Files/Reference/Advanced/localization.htm", Utility.HH_DISPLAY_TOPIC, 0);
		}
	}

	/// <summary>
	/// ToString supplies the text shown in the sorted combo box.
	/// </summary>
	public class CultureInfoItem
	{
		public int LCID;
		public string DisplayName;
		public override string ToString ()
		{
			return DisplayName;
		}
	}
}
