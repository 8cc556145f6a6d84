/*
 * Shows a picker of actions that the current project's chosen sequence table does not yet contain,
 * so one can be added to it. Choosing a type in the combo box rebuilds the list. The candidates
 * are standard actions from the library's list, custom actions from the CustomAction table, or
 * dialogs from the Dialog table. Names already in DestinationTable's Action column are dropped, as
 * are names barred by rules keyed on substrings of the table name. Selecting an item enables OK
 * and stores its text in SelectedAction. Load selects the first type, so DestinationTable must be
 * set before the form loads for the first fill to use it.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Cylerio.ObleNix.Library;
using NETXP.Forms;

namespace Cylerio.ObleNix.UI {
	public class AddAction : Dialog
	{
		private System.Windows.Forms.Label ctlLabelType;
		private System.Windows.Forms.ComboBox ctlActionType;
		private System.Windows.Forms.Label ctlLabelAction;
		private System.Windows.Forms.ListView ctlAction;
		private System.Windows.Forms.ImageList cmpILLV;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Text of the last selected item; it is not cleared when the type changes or the selection
		/// is lost, so it is meaningful only after OK was enabled.
		/// </summary>
		public string SelectedAction;
		/// <summary>
		/// Name of the project table checked for existing actions; the substrings "Advt", "UI" and
		/// "Admin" in it switch the filters below.
		/// </summary>
		public string DestinationTable = "InstallExecuteSequence";

		public AddAction()
		{
			InitializeComponent();
		}

		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AddAction));
			this.ctlLabelType = new System.Windows.Forms.Label();
			this.ctlActionType = new System.Windows.Forms.ComboBox();
			this.ctlLabelAction = new System.Windows.Forms.Label();
			this.ctlAction = new System.Windows.Forms.ListView();
			this.cmpILLV = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			//
			//OKBtn
			//
			this.OKBtn.Enabled = false;
			this.OKBtn.Image = ((System.Drawing.Image)(resources.GetObject("OKBtn.Image")));
			this.OKBtn.ImageIndex = -1;
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.TabIndex = 4;
			//
			//CancelBtn
			//
			this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.TabIndex = 5;
			//
			//ctlLabelType
			//
			this.ctlLabelType.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.ctlLabelType.Location = new System.Drawing.Point(8, 8);
			this.ctlLabelType.Name = "ctlLabelType";
			this.ctlLabelType.Size = new System.Drawing.Size(408, 24);
			this.ctlLabelType.TabIndex = 0;
			this.ctlLabelType.Text = "Choose an action type:";
			//
			//ctlActionType
			//
			this.ctlActionType.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.ctlActionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlActionType.Items.AddRange(new object[] {
				"Standard Action",
				"Custom Action",
				"Form"
			});
			this.ctlActionType.Location = new System.Drawing.Point(8, 32);
			this.ctlActionType.Name = "ctlActionType";
			this.ctlActionType.Size = new System.Drawing.Size(416, 21);
			this.ctlActionType.TabIndex = 1;
			this.ctlActionType.SelectedIndexChanged += new System.EventHandler(this.ctlActionType_SelectedIndexChanged);
			//
			//ctlLabelAction
			//
			this.ctlLabelAction.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.ctlLabelAction.Location = new System.Drawing.Point(8, 64);
			this.ctlLabelAction.Name = "ctlLabelAction";
			this.ctlLabelAction.Size = new System.Drawing.Size(408, 23);
			this.ctlLabelAction.TabIndex = 2;
			this.ctlLabelAction.Text = "Choose an action from the list below:";
			//
			//ctlAction
			//
			this.ctlAction.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left| System.Windows.Forms.AnchorStyles.Right);
			this.ctlAction.HideSelection = false;
			this.ctlAction.LargeImageList = this.cmpILLV;
			this.ctlAction.Location = new System.Drawing.Point(8, 88);
			this.ctlAction.MultiSelect = false;
			this.ctlAction.Name = "ctlAction";
			this.ctlAction.Size = new System.Drawing.Size(416, 304);
			this.ctlAction.SmallImageList = this.cmpILLV;
			this.ctlAction.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.ctlAction.TabIndex = 3;
			this.ctlAction.View = System.Windows.Forms.View.List;
			this.ctlAction.SelectedIndexChanged += new System.EventHandler(this.ctlAction_SelectedIndexChanged);
			//
			//cmpILLV
			//
			this.cmpILLV.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.cmpILLV.ImageSize = new System.Drawing.Size(16, 16);
			this.cmpILLV.ImageStream = (System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpILLV.ImageStream"));
			this.cmpILLV.TransparentColor = System.Drawing.Color.Magenta;
			//
			//AddAction
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(434, 430);
			this.Controls.Add(this.ctlAction);
			this.Controls.Add(this.ctlLabelAction);
			this.Controls.Add(this.ctlActionType);
			this.Controls.Add(this.ctlLabelType);
			this.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
			this.Name = "AddAction";
			this.Text = "Add Action";
			this.Load += new System.EventHandler(this.AddAction_Load);
			this.Controls.SetChildIndex(this.ctlLabelType, 0);
			this.Controls.SetChildIndex(this.ctlActionType, 0);
			this.Controls.SetChildIndex(this.ctlLabelAction, 0);
			this.Controls.SetChildIndex(this.ctlAction, 0);
			this.Controls.SetChildIndex(this.OKBtn, 0);
			this.Controls.SetChildIndex(this.CancelBtn, 0);
			this.ResumeLayout(false);
		}

		#region "Event Handlers"

		/// <summary>
		/// Clears and refills the list on every type change; OK is disabled because the fresh list
		/// has no selection. The image index passed to Items.Add (0, 1 or 2) matches the type
		/// chosen.
		/// </summary>
		private void ctlActionType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.ctlAction.Items.Clear();
			OKBtn.Enabled = false;
			if (this.ctlActionType.SelectedIndex == 0) {
				foreach (string tmp in Library.Utility.StandardActions) {
					if (Library.Utility.CurrentProject.Tables[DestinationTable].Select("Action='" + tmp + "'").Length > 0)
						continue;
					// The collection is rebuilt for each action so Contains can be used, then
					// refilled with AdminNotAllowedActions for the second check.
					StringCollection adv = new StringCollection();
					adv.AddRange(Library.Utility.AllowedAdvtActions);
					if (DestinationTable.IndexOf("Advt") >= 0 && !adv.Contains(tmp)) {
						continue;
					}
					// ExecuteAction is offered only for UI tables; for "InstallUISequence" it
					// passes here, but the two assembly-publishing actions are dropped below.
					if (DestinationTable.IndexOf("UI") < 0 && tmp.Equals("ExecuteAction")) {
						continue;
					}
					adv.Clear();
					adv.AddRange(Library.Utility.AdminNotAllowedActions);
					if (DestinationTable.IndexOf("Admin") >= 0 && adv.Contains(tmp)) {
						continue;
					}
					if (DestinationTable.IndexOf("UI") >= 0 && (tmp.Equals("MsiPublishAssemblies") | tmp.Equals("MsiUnpublishAssemblies"))) {
						continue;
					}
					this.ctlAction.Items.Add(tmp, 0);
				}
			} else if (this.ctlActionType.SelectedIndex == 1) {
				string name;
				foreach (DataRow dr in Library.Utility.CurrentProject.Tables["CustomAction"].Rows) {
					name = dr["Action"].ToString();
					if (Library.Utility.CurrentProject.Tables[DestinationTable].Select("Action='" + name + "'").Length <= 0) {
						// In Advt tables a custom action is kept only when GetBaseActionType of
						// its parsed Type is 19, 35 or 51; int.Parse throws FormatException if
						// Type is not numeric.
						if (DestinationTable.IndexOf("Advt") >= 0 && CCCustomActions.GetBaseActionType(int.Parse(dr["Type"].ToString())) != 19 && CCCustomActions.GetBaseActionType(
						int.Parse(dr["Type"].ToString())) != 35 && CCCustomActions.GetBaseActionType(int.Parse(dr["Type"].ToString())) != 51) {
							continue;
						}
						this.ctlAction.Items.Add(name, 1);
					}
				}
			} else if (this.ctlActionType.SelectedIndex == 2) {
				// Dialogs are listed only for UI tables; otherwise the list stays empty and OK
				// stays disabled.
				if (DestinationTable.IndexOf("UI") < 0) {
					return;
				}
				string name;
				foreach (DataRow dr in Library.Utility.CurrentProject.Tables["Dialog"].Rows) {
					name = dr["Dialog"].ToString();
					if (Library.Utility.CurrentProject.Tables[DestinationTable].Select("Action='" + name + "'").Length <= 0) {
						this.ctlAction.Items.Add(name, 2);
					}
				}
			}
		}

		private void ctlAction_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// MultiSelect is off, so item 0 is the only selected item.
			if (this.ctlAction.SelectedItems != null && this.ctlAction.SelectedItems.Count > 0) {
				OKBtn.Enabled = true;
				SelectedAction = this.ctlAction.SelectedItems[0].Text;
			} else {
				OKBtn.Enabled = false;
			}
		}

		private void AddAction_Load(object sender, System.EventArgs e)
		{
			// Changing SelectedIndex from -1 to 0 raises SelectedIndexChanged, which fills the
			// list with standard actions.
			this.ctlActionType.SelectedIndex = 0;
		}
		#endregion

	}
}
