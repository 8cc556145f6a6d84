/*
 * Lets the user override the configurable items of a merge module and pick a redirect directory.
 * The caller sets SrcItems, Values (item name to override text) and RedirectDir before the dialog
 * loads. Load fills the list with each item's name and value, checking those whose stored value
 * differs from the default. Selecting a row shows its description and value in the value combo,
 * which is editable only while the row is checked, and edits are copied back into the row. On OK,
 * Closing validates numeric items and then rebuilds Values and RedirectDir from the checked rows
 * and the redirect combo.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using MsmMergeTypeLib;
using NETXP.Forms;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Dialog for overriding the configurable properties of a merge module.
	/// </summary>
	public class ConfigureModule : Dialog
	{
		private System.Windows.Forms.Label ctlTopLbl;
		private System.Windows.Forms.ListView ctlPropertiesLV;
		private System.Windows.Forms.Label ctlLabelBottom;
		private System.Windows.Forms.GroupBox ctlGroupBox;
		private System.Windows.Forms.Label ctlLblDescription;
		private System.Windows.Forms.Label ctlDescription;
		private System.Windows.Forms.Label ctlLblValue;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ComboBox ctlValueCB;

		/// <summary>
		/// Read by Load to pre-check rows and replaced on OK with one entry per checked row, keyed
		/// by item name.
		/// </summary>
		public Hashtable Values = new Hashtable();
		/// <summary>
		/// Must be set before Load runs, since Load enumerates it to build every row.
		/// </summary>
		public IMsmConfigurableItems SrcItems;
		private System.Windows.Forms.ColumnHeader cmpColName;
		private System.Windows.Forms.ColumnHeader cmpColValue;

		/// <summary>
		/// Null stands for the default directory, which is entry 0 of the redirect combo.
		/// </summary>
		public string RedirectDir;
		private System.Windows.Forms.GroupBox ctlGPAddSet;
		private System.Windows.Forms.Label ctlLblRedirect;
		private System.Windows.Forms.ComboBox ctlCmbRedirectDir;

		public ConfigureModule()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ConfigureModule));
			this.ctlTopLbl = new System.Windows.Forms.Label();
			this.ctlPropertiesLV = new System.Windows.Forms.ListView();
			this.cmpColName = new System.Windows.Forms.ColumnHeader();
			this.cmpColValue = new System.Windows.Forms.ColumnHeader();
			this.ctlLabelBottom = new System.Windows.Forms.Label();
			this.ctlGroupBox = new System.Windows.Forms.GroupBox();
			this.ctlValueCB = new System.Windows.Forms.ComboBox();
			this.ctlLblValue = new System.Windows.Forms.Label();
			this.ctlDescription = new System.Windows.Forms.Label();
			this.ctlLblDescription = new System.Windows.Forms.Label();
			this.ctlGPAddSet = new System.Windows.Forms.GroupBox();
			this.ctlCmbRedirectDir = new System.Windows.Forms.ComboBox();
			this.ctlLblRedirect = new System.Windows.Forms.Label();
			this.ctlGroupBox.SuspendLayout();
			this.ctlGPAddSet.SuspendLayout();
			this.SuspendLayout();
			// 
			// OKBtn
			// 
			this.OKBtn.Image = ((System.Drawing.Image)(resources.GetObject("OKBtn.Image")));
			this.OKBtn.ImageIndex = -1;
			this.OKBtn.Location = new System.Drawing.Point(194, 418);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.TabIndex = 5;
			// 
			// CancelBtn
			// 
			this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
			this.CancelBtn.Location = new System.Drawing.Point(288, 418);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.TabIndex = 6;
			// 
			// ctlTopLbl
			// 
			this.ctlTopLbl.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlTopLbl.Location = new System.Drawing.Point(8, 8);
			this.ctlTopLbl.Name = "ctlTopLbl";
			this.ctlTopLbl.Size = new System.Drawing.Size(248, 23);
			this.ctlTopLbl.TabIndex = 0;
			this.ctlTopLbl.Text = "Configurable Properties:";
			// 
			// ctlPropertiesLV
			// 
			this.ctlPropertiesLV.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlPropertiesLV.CheckBoxes = true;
			this.ctlPropertiesLV.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							  this.cmpColName,
																							  this.cmpColValue});
			this.ctlPropertiesLV.FullRowSelect = true;
			this.ctlPropertiesLV.GridLines = true;
			this.ctlPropertiesLV.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.ctlPropertiesLV.HideSelection = false;
			this.ctlPropertiesLV.Location = new System.Drawing.Point(8, 24);
			this.ctlPropertiesLV.MultiSelect = false;
			this.ctlPropertiesLV.Name = "ctlPropertiesLV";
			this.ctlPropertiesLV.Size = new System.Drawing.Size(368, 97);
			this.ctlPropertiesLV.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.ctlPropertiesLV.TabIndex = 1;
			this.ctlPropertiesLV.View = System.Windows.Forms.View.Details;
			this.ctlPropertiesLV.SelectedIndexChanged += new System.EventHandler(this.ctlPropertiesLV_SelectedIndexChanged);
			this.ctlPropertiesLV.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.ctlPropertiesLV_ItemCheck);
			// 
			// cmpColName
			// 
			this.cmpColName.Text = "Name";
			this.cmpColName.Width = 150;
			// 
			// cmpColValue
			// 
			this.cmpColValue.Text = "Value";
			this.cmpColValue.Width = 180;
			// 
			// ctlLabelBottom
			// 
			this.ctlLabelBottom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlLabelBottom.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLabelBottom.Location = new System.Drawing.Point(8, 128);
			this.ctlLabelBottom.Name = "ctlLabelBottom";
			this.ctlLabelBottom.Size = new System.Drawing.Size(368, 32);
			this.ctlLabelBottom.TabIndex = 2;
			this.ctlLabelBottom.Text = "Click the checkmark next to an item to override its default value. Select an item" +
				" to configure its properties below.";
			// 
			// ctlGroupBox
			// 
			this.ctlGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.ctlValueCB,
																					   this.ctlLblValue,
																					   this.ctlDescription,
																					   this.ctlLblDescription});
			this.ctlGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlGroupBox.Location = new System.Drawing.Point(8, 168);
			this.ctlGroupBox.Name = "ctlGroupBox";
			this.ctlGroupBox.Size = new System.Drawing.Size(368, 160);
			this.ctlGroupBox.TabIndex = 3;
			this.ctlGroupBox.TabStop = false;
			this.ctlGroupBox.Text = "Selected Item Properties";
			// 
			// ctlValueCB
			// 
			this.ctlValueCB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlValueCB.Enabled = false;
			this.ctlValueCB.Location = new System.Drawing.Point(8, 120);
			this.ctlValueCB.Name = "ctlValueCB";
			this.ctlValueCB.Size = new System.Drawing.Size(352, 21);
			this.ctlValueCB.TabIndex = 3;
			this.ctlValueCB.TextChanged += new System.EventHandler(this.ctlValueCB_TextChanged);
			this.ctlValueCB.SelectedIndexChanged += new System.EventHandler(this.ctlValueCB_SelectedIndexChanged);
			// 
			// ctlLblValue
			// 
			this.ctlLblValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.ctlLblValue.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblValue.Location = new System.Drawing.Point(8, 96);
			this.ctlLblValue.Name = "ctlLblValue";
			this.ctlLblValue.TabIndex = 2;
			this.ctlLblValue.Text = "Value:";
			// 
			// ctlDescription
			// 
			this.ctlDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlDescription.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlDescription.Location = new System.Drawing.Point(8, 41);
			this.ctlDescription.Name = "ctlDescription";
			this.ctlDescription.Size = new System.Drawing.Size(352, 55);
			this.ctlDescription.TabIndex = 1;
			// 
			// ctlLblDescription
			// 
			this.ctlLblDescription.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblDescription.Location = new System.Drawing.Point(8, 24);
			this.ctlLblDescription.Name = "ctlLblDescription";
			this.ctlLblDescription.Size = new System.Drawing.Size(80, 16);
			this.ctlLblDescription.TabIndex = 0;
			this.ctlLblDescription.Text = "Description:";
			// 
			// ctlGPAddSet
			// 
			this.ctlGPAddSet.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlGPAddSet.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.ctlCmbRedirectDir,
																					  this.ctlLblRedirect});
			this.ctlGPAddSet.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlGPAddSet.Location = new System.Drawing.Point(8, 336);
			this.ctlGPAddSet.Name = "ctlGPAddSet";
			this.ctlGPAddSet.Size = new System.Drawing.Size(368, 72);
			this.ctlGPAddSet.TabIndex = 4;
			this.ctlGPAddSet.TabStop = false;
			this.ctlGPAddSet.Text = "Additional Settings";
			// 
			// ctlCmbRedirectDir
			// 
			this.ctlCmbRedirectDir.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlCmbRedirectDir.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlCmbRedirectDir.Location = new System.Drawing.Point(8, 41);
			this.ctlCmbRedirectDir.Name = "ctlCmbRedirectDir";
			this.ctlCmbRedirectDir.Size = new System.Drawing.Size(352, 21);
			this.ctlCmbRedirectDir.TabIndex = 1;
			// 
			// ctlLblRedirect
			// 
			this.ctlLblRedirect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlLblRedirect.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblRedirect.Location = new System.Drawing.Point(8, 25);
			this.ctlLblRedirect.Name = "ctlLblRedirect";
			this.ctlLblRedirect.Size = new System.Drawing.Size(336, 23);
			this.ctlLblRedirect.TabIndex = 0;
			this.ctlLblRedirect.Text = "Redirect Target Directory:";
			// 
			// ConfigureModule
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(386, 448);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlGPAddSet,
																		  this.ctlGroupBox,
																		  this.ctlLabelBottom,
																		  this.ctlPropertiesLV,
																		  this.ctlTopLbl});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "ConfigureModule";
			this.Text = "Configure Merge Module";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ConfigureModule_Closing);
			this.Load += new System.EventHandler(this.ConfigureModule_Load);
			this.Controls.SetChildIndex(this.ctlTopLbl, 0);
			this.Controls.SetChildIndex(this.ctlPropertiesLV, 0);
			this.Controls.SetChildIndex(this.ctlLabelBottom, 0);
			this.Controls.SetChildIndex(this.ctlGroupBox, 0);
			this.Controls.SetChildIndex(this.ctlGPAddSet, 0);
			this.Controls.SetChildIndex(this.OKBtn, 0);
			this.Controls.SetChildIndex(this.CancelBtn, 0);
			this.ctlGroupBox.ResumeLayout(false);
			this.ctlGPAddSet.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void ctlPropertiesLV_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ctlDescription.Text = null;
			ctlValueCB.Items.Clear();
			// Reset on every selection because key-format items switch the combo to DropDownList.
			ctlValueCB.DropDownStyle=ComboBoxStyle.DropDown;
			ctlValueCB.Enabled = false;

			if (ctlPropertiesLV.SelectedItems != null && ctlPropertiesLV.SelectedItems.Count > 0) {
				IMsmConfigurableItem CurrItem = (IMsmConfigurableItem)ctlPropertiesLV.SelectedItems[0].Tag;

				ctlDescription.Text = CurrItem.Description;
				ctlValueCB.Text = ctlPropertiesLV.SelectedItems[0].SubItems[1].Text;

				// Key-format items may only take a value from the project table named by the
				// item's Type, so the combo is filled from column 0 of that table's rows.
				if (CurrItem.Format == msmConfigurableItemFormat.msmConfigurableItemKey) {
					ctlValueCB.DropDownStyle=ComboBoxStyle.DropDownList;
					foreach (DataRow r in Cylerio.ObleNix.Library.Utility.CurrentProject.Tables[CurrItem.Type].Rows) {
						ctlValueCB.Items.Add(r[0].ToString());
					}
					try {
						// FindStringExact returns -1 when the current text is not in the table,
						// which leaves nothing selected.
						ctlValueCB.SelectedIndex = ctlValueCB.FindStringExact(ctlPropertiesLV.SelectedItems[0].SubItems[1].Text);
					}
					catch (Exception) {}
				}

				if (ctlPropertiesLV.SelectedItems[0].Checked)
					ctlValueCB.Enabled = true;
			}
		}

		private void ctlPropertiesLV_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			// ItemCheck fires before the checkbox changes, so e.NewValue gives the state being
			// set, and only a toggle on the selected row affects the value combo.
			if (ctlPropertiesLV.SelectedIndices != null
				&& ctlPropertiesLV.SelectedIndices.Count > 0
				&& e.Index == ctlPropertiesLV.SelectedIndices[0])
			{
				if (e.NewValue == CheckState.Checked)
					ctlValueCB.Enabled = true;
				else
					ctlValueCB.Enabled = false;
			}
		}

		private void ConfigureModule_Load(object sender, System.EventArgs e)
		{
			foreach (IMsmConfigurableItem ci in SrcItems) {
				System.Windows.Forms.ListViewItem LVI = new System.Windows.Forms.ListViewItem(new string[]{ci.Name, ci.DefaultValue});
				LVI.Tag = ci;

				// A stored value equal to the default is not treated as an override: with default
				// "1" and stored "1" the row stays unchecked.
				if (Values.ContainsKey(ci.Name) && !Values[ci.Name].ToString().Equals(ci.DefaultValue)) {
					LVI.SubItems[1].Text = Values[ci.Name].ToString();
					LVI.Checked = true;
				}

				ctlPropertiesLV.Items.Add(LVI);
			}

			ctlCmbRedirectDir.Items.Add("(Use Default Directory)");
			foreach (DataRow r in Cylerio.ObleNix.Library.Utility.CurrentProject.Tables["Directory"].Rows) {
				ctlCmbRedirectDir.Items.Add(r["Directory"].ToString());
			}
			// A RedirectDir missing from the Directory table makes FindStringExact return -1, so
			// nothing is selected.
			ctlCmbRedirectDir.SelectedIndex = ((RedirectDir == null)? 0 : (ctlCmbRedirectDir.FindStringExact(RedirectDir)));

		}

		private void ctlValueCB_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try {
				// Throws and is ignored when no row is selected or SelectedItem is null.
				ctlPropertiesLV.SelectedItems[0].SubItems[1].Text = ctlValueCB.SelectedItem.ToString();
			}
			catch (Exception) {}
		}

		private void ctlValueCB_TextChanged(object sender, System.EventArgs e)
		{
			try {
				ctlPropertiesLV.SelectedItems[0].SubItems[1].Text = ctlValueCB.Text;
			}
			catch (Exception) {}
		}

		private void ConfigureModule_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (this.DialogResult == DialogResult.OK) {
				// Index -1, meaning no selection, keeps the saved RedirectDir.
				if (ctlCmbRedirectDir.SelectedIndex >= 0)
					RedirectDir = ((ctlCmbRedirectDir.SelectedIndex == 0)? null : ctlCmbRedirectDir.SelectedItem.ToString());

				foreach (System.Windows.Forms.ListViewItem li in ctlPropertiesLV.CheckedItems) {
					IMsmConfigurableItem CurrItem = (IMsmConfigurableItem)li.Tag;
					// Only bitfield and integer items are parsed, and the parsed number is
					// discarded, as the check exists only to reject text such as "abc".
					if (CurrItem.Format == msmConfigurableItemFormat.msmConfigurableItemBitfield
						|| CurrItem.Format == msmConfigurableItemFormat.msmConfigurableItemInteger) {
						try {
							int i = int.Parse((li.SubItems[1].Text));
						}
						catch (Exception) {
							NETXP.Library.Msg.Notify(this, Application.ProductName, "The property " + li.Text + " has been set to an invalid value. The value should be an integer.");
							// Setting Cancel keeps the dialog open so the value can be corrected.
							e.Cancel = true;
							this.DialogResult = DialogResult.Cancel;
							return;
						}
					}
				}
				// Built fresh, so unchecked rows drop out, and Add throws if two checked rows
				// share a name.
				Values = new Hashtable ();
				foreach (System.Windows.Forms.ListViewItem li in ctlPropertiesLV.CheckedItems) {
					Values.Add(li.Text, li.SubItems[1].Text);
				}
			}
		}
	}
}
