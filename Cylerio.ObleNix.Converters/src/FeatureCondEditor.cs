/*
 * Edits the Condition rows of the feature named by Feature, which must be set before the form
 * loads because loading and every save filter rows by it. On load, each matching row becomes an
 * ObjCond in the list. Selecting an item shows it in the property grid. Each add, delete or grid
 * edit calls SaveData, which rewrites all the feature's rows from the list. If the project has no
 * Condition table, New is disabled and the list stays empty.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Cylerio.ObleNix.Library;
using NETXP.Forms;
using Utility = Cylerio.ObleNix.Library.Utility;

namespace Cylerio.ObleNix.Converters
{
	/// <summary>
	/// Lists the Condition table rows of one feature, each a condition and the install level the
	/// feature gets when it is true. Edits go straight into the table.
	/// </summary>
	public class FeatureCondEditor : Dialog
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label ctlIntroLabel;
		private System.Windows.Forms.Panel ctlPanel;
		private System.Windows.Forms.ListBox ctlList;
		private System.Windows.Forms.Splitter ctlSplitter;
		private System.Windows.Forms.PropertyGrid ctlPropertyGrid;
		private NETXP.Controls.XPButton ctlBtnNew;
		private NETXP.Controls.XPButton ctlBtnDelete;
		/// <summary>
		/// Set by every save; the main form is told of the change on closing.
		/// </summary>
		private bool modified = false;

		/// <summary>
		/// The feature whose conditions are edited; set it before showing the editor.
		/// </summary>
		public string Feature;

		public FeatureCondEditor()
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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.ctlIntroLabel = new System.Windows.Forms.Label();
			this.ctlPanel = new System.Windows.Forms.Panel();
			this.ctlList = new System.Windows.Forms.ListBox();
			this.ctlSplitter = new System.Windows.Forms.Splitter();
			this.ctlPropertyGrid = new System.Windows.Forms.PropertyGrid();
			this.ctlBtnNew = new NETXP.Controls.XPButton();
			this.ctlBtnDelete = new NETXP.Controls.XPButton();
			this.ctlPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// OKBtn
			// 
			this.OKBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OKBtn.Location = new System.Drawing.Point(376, 304);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.Text = "&Close";
			// 
			// CancelBtn
			// 
			this.CancelBtn.Location = new System.Drawing.Point(280, 304);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.Visible = false;
			// 
			// ctlIntroLabel
			// 
			this.ctlIntroLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlIntroLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlIntroLabel.Name = "ctlIntroLabel";
			this.ctlIntroLabel.Size = new System.Drawing.Size(458, 40);
			this.ctlIntroLabel.TabIndex = 0;
			this.ctlIntroLabel.Text = "Below are the conditions that set the install level of this feature: when a condition is true, the feature gets its install level. Press Ins to create a new condition. Press Del to delete the selected condition.";
			// 
			// ctlPanel
			// 
			this.ctlPanel.Controls.Add(this.ctlList);
			this.ctlPanel.Controls.Add(this.ctlSplitter);
			this.ctlPanel.Controls.Add(this.ctlPropertyGrid);
			this.ctlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlPanel.Name = "ctlPanel";
			this.ctlPanel.TabIndex = 1;
			// 
			// ctlList
			// 
			this.ctlList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlList.IntegralHeight = false;
			this.ctlList.Name = "ctlList";
			this.ctlList.TabIndex = 0;
			this.ctlList.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlList_KeyUp);
			this.ctlList.SelectedIndexChanged += new System.EventHandler(this.ctlList_SelectedIndexChanged);
			// 
			// ctlSplitter
			// 
			this.ctlSplitter.Dock = System.Windows.Forms.DockStyle.Right;
			this.ctlSplitter.MinExtra = 160;
			this.ctlSplitter.Name = "ctlSplitter";
			this.ctlSplitter.TabStop = false;
			// 
			// ctlPropertyGrid
			// 
			this.ctlPropertyGrid.Dock = System.Windows.Forms.DockStyle.Right;
			this.ctlPropertyGrid.LineColor = System.Drawing.SystemColors.Control;
			this.ctlPropertyGrid.Name = "ctlPropertyGrid";
			this.ctlPropertyGrid.Size = new System.Drawing.Size(232, 200);
			this.ctlPropertyGrid.TabIndex = 2;
			this.ctlPropertyGrid.ToolbarVisible = false;
			this.ctlPropertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.ctlPropertyGrid_PropertyValueChanged);
			// 
			// ctlBtnNew
			// 
			this.ctlBtnNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.ctlBtnNew.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnNew.Location = new System.Drawing.Point(8, 304);
			this.ctlBtnNew.Name = "ctlBtnNew";
			this.ctlBtnNew.Size = new System.Drawing.Size(104, 23);
			this.ctlBtnNew.TabIndex = 2;
			this.ctlBtnNew.Text = "&New Condition";
			this.ctlBtnNew.Click += new System.EventHandler(this.ctlBtnNew_Click);
			// 
			// ctlBtnDelete
			// 
			this.ctlBtnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.ctlBtnDelete.Enabled = false;
			this.ctlBtnDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnDelete.Location = new System.Drawing.Point(120, 304);
			this.ctlBtnDelete.Name = "ctlBtnDelete";
			this.ctlBtnDelete.Size = new System.Drawing.Size(88, 23);
			this.ctlBtnDelete.TabIndex = 3;
			this.ctlBtnDelete.Text = "&Delete";
			this.ctlBtnDelete.Click += new System.EventHandler(this.ctlBtnDelete_Click);
			// 
			// FeatureCondEditor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(474, 336);
			this.Controls.Add(this.ctlPanel);
			this.Controls.Add(this.ctlIntroLabel);
			this.Controls.Add(this.ctlBtnNew);
			this.Controls.Add(this.ctlBtnDelete);
			this.DockPadding.Bottom = 40;
			this.DockPadding.Left = 8;
			this.DockPadding.Right = 8;
			this.DockPadding.Top = 8;
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "FeatureCondEditor";
			this.Text = "Feature Condition Editor";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FeatureCondEditor_Closing);
			this.Load += new System.EventHandler(this.FeatureCondEditor_Load);
			this.Controls.SetChildIndex(this.ctlIntroLabel, 0);
			this.Controls.SetChildIndex(this.ctlPanel, 0);
			this.Controls.SetChildIndex(this.OKBtn, 0);
			this.Controls.SetChildIndex(this.CancelBtn, 0);
			this.ctlPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void FeatureCondEditor_Load(object sender, System.EventArgs e)
		{
			ctlPropertyGrid.SelectedObject = null;
			ctlList.Items.Clear();
			ctlBtnNew.Enabled = Utility.CurrentProject.Tables.Contains("Condition");
			if (!ctlBtnNew.Enabled)
				return;
			// Single quotes are doubled so a name such as O'Neil stays inside the filter literal,
			// and a null Feature becomes empty text through "" + Feature.
			foreach (DataRow dr in Utility.CurrentProject.Tables["Condition"].Select("Feature_='" + ("" + Feature).Replace("'", "''") + "'"))
			{
				ObjCond cond = new ObjCond();
				cond.Condition = dr["Condition"].ToString();
				cond.Level = int.Parse(dr["Level"].ToString());
				ctlList.Items.Add(cond);
			}
		}

		/// <summary>
		/// Rewrites the feature's Condition rows in list order.
		/// </summary>
		private void SaveData()
		{
			DataTable table = Utility.CurrentProject.Tables["Condition"];
			// Removing every row of the feature and then adding one row per list item keeps the
			// table in list order. For example, deleting A from the list [A, B] leaves a single
			// row, for B.
			foreach (DataRow dr in table.Select("Feature_='" + ("" + Feature).Replace("'", "''") + "'"))
				table.Rows.Remove(dr);
			foreach (ObjCond cond in ctlList.Items)
			{
				DataRow dr = table.NewRow();
				dr["Feature_"] = Feature;
				dr["Level"] = cond.Level;
				dr["Condition"] = cond.Condition;
				table.Rows.Add(dr);
			}
			modified = true;
		}

		private void ctlList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ctlPropertyGrid.SelectedObject = ctlList.SelectedIndex >= 0 ? ctlList.SelectedItem : null;
			ctlBtnDelete.Enabled = ctlList.SelectedIndex >= 0;
		}

		private void ctlList_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// The Keys.None check means Shift+Del or Ctrl+Ins do nothing here.
			if (e.Modifiers == Keys.None && e.KeyCode == Keys.Delete)
				ctlBtnDelete_Click(sender, e);
			if (e.Modifiers == Keys.None && e.KeyCode == Keys.Insert)
				ctlBtnNew_Click(sender, e);
		}

		private void ctlBtnNew_Click(object sender, System.EventArgs e)
		{
			// The Insert key calls this method directly, so this check is what stops a new
			// condition when the Condition table is missing.
			if (!ctlBtnNew.Enabled)
				return;
			ObjCond cond = new ObjCond();
			cond.Condition = "NOT Installed";
			cond.Level = 1;
			ctlList.Items.Add(cond);
			// Selecting the new item raises SelectedIndexChanged, which shows the item in the grid
			// and enables Delete.
			ctlList.SelectedItem = cond;
			SaveData();
		}

		private void ctlBtnDelete_Click(object sender, System.EventArgs e)
		{
			if (ctlList.SelectedIndex >= 0)
			{
				ctlList.Items.RemoveAt(ctlList.SelectedIndex);
				SaveData();
			}
		}

		/// <summary>
		/// The grid edits the list item in place; reassigning it redraws its text.
		/// </summary>
		private void ctlPropertyGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			// The grid has already changed the selected ObjCond, so SaveData writes the new value.
			SaveData();
			ctlList.Items[ctlList.SelectedIndex] = ctlPropertyGrid.SelectedObject;
			ctlList.Refresh();
		}

		private void FeatureCondEditor_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The main form is told once, on close, however many saves happened.
			if (modified)
				Utility.MainForm.ProjectChanged();
		}
	}
}
