/*
 * Dialog that defines a new table for the current project. The user names the table and builds its
 * columns in the scratch Table through the AddCol dialog. Each Add or Edit hands AddCol a clone
 * and takes a clone back only on OK, so a cancelled edit leaves Table as it was. Pressing OK
 * copies the columns into a new table of Utility.CurrentProject.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.Win32;
	
using NETXP.Controls;
using NETXP.Forms;

using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI {
	/// <summary>
	/// Allows the user to add a new table to an ASL project.
	/// </summary>
	public class AddTable : Dialog {
		private System.Windows.Forms.Label ctlLblTableName;
		private System.Windows.Forms.TextBox ctlTxtName;
		private System.Windows.Forms.Label ctlLblColumns;
		private System.Windows.Forms.ListBox ctlLstColumns;
		private NETXP.Controls.XPButton ctlBtnAddCol;
		private NETXP.Controls.XPButton ctlBtnEditCol;
		private NETXP.Controls.XPButton ctlBtnDelCol;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// A temporary copy of the project table.
		/// </summary>
		public DataTable Table = new DataTable();
		
		public AddTable() {
			//This call is required by the Windows Form Designer.
			InitializeComponent();
		}
		
		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AddTable));
			this.ctlLblTableName = new System.Windows.Forms.Label();
			this.ctlTxtName = new System.Windows.Forms.TextBox();
			this.ctlLblColumns = new System.Windows.Forms.Label();
			this.ctlLstColumns = new System.Windows.Forms.ListBox();
			this.ctlBtnAddCol = new NETXP.Controls.XPButton();
			this.ctlBtnEditCol = new NETXP.Controls.XPButton();
			this.ctlBtnDelCol = new NETXP.Controls.XPButton();
			this.SuspendLayout();
			//
			//OKBtn
			//
			this.OKBtn.Enabled = false;
			this.OKBtn.Image = (System.Drawing.Image) (resources.GetObject("OKBtn.Image"));
			this.OKBtn.ImageIndex = - 1;
			this.OKBtn.Location = new System.Drawing.Point(130, 258);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.TabIndex = 7;
			this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
			//
			//CancelBtn
			//
			this.CancelBtn.Image = (System.Drawing.Image) (resources.GetObject("CancelBtn.Image"));
			this.CancelBtn.Location = new System.Drawing.Point(224, 258);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.TabIndex = 8;
			//
			//ctlLblTableName
			//
			this.ctlLblTableName.Location = new System.Drawing.Point(8, 16);
			this.ctlLblTableName.Name = "ctlLblTableName";
			this.ctlLblTableName.Size = new System.Drawing.Size(80, 23);
			this.ctlLblTableName.TabIndex = 0;
			this.ctlLblTableName.Text = "Table Name:";
			//
			//ctlTxtName
			//
			this.ctlTxtName.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
			this.ctlTxtName.Location = new System.Drawing.Point(88, 16);
			this.ctlTxtName.Name = "ctlTxtName";
			this.ctlTxtName.Size = new System.Drawing.Size(224, 21);
			this.ctlTxtName.TabIndex = 1;
			this.ctlTxtName.Text = "";
			this.ctlTxtName.TextChanged += new System.EventHandler(this.ctlTxtName_TextChanged);
			//
			//ctlLblColumns
			//
			this.ctlLblColumns.Location = new System.Drawing.Point(8, 48);
			this.ctlLblColumns.Name = "ctlLblColumns";
			this.ctlLblColumns.Size = new System.Drawing.Size(72, 23);
			this.ctlLblColumns.TabIndex = 2;
			this.ctlLblColumns.Text = "Columns:";
			//
			//ctlLstColumns
			//
			this.ctlLstColumns.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			this.ctlLstColumns.Location = new System.Drawing.Point(8, 72);
			this.ctlLstColumns.Name = "ctlLstColumns";
			this.ctlLstColumns.Size = new System.Drawing.Size(304, 134);
			this.ctlLstColumns.TabIndex = 3;
			this.ctlLstColumns.SelectedIndexChanged += new System.EventHandler(this.ctlLstColumns_SelectedIndexChanged);
			//
			//ctlBtnAddCol
			//
			this.ctlBtnAddCol.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.ctlBtnAddCol.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnAddCol.Image = (System.Drawing.Image) (resources.GetObject("ctlBtnAddCol.Image"));
			this.ctlBtnAddCol.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlBtnAddCol.Location = new System.Drawing.Point(8, 216);
			this.ctlBtnAddCol.Name = "ctlBtnAddCol";
			this.ctlBtnAddCol.Size = new System.Drawing.Size(96, 23);
			this.ctlBtnAddCol.TabIndex = 4;
			this.ctlBtnAddCol.Text = "&Add";
			this.ctlBtnAddCol.Click += new System.EventHandler(this.ctlBtnAddCol_Click);
			//
			//ctlBtnEditCol
			//
			this.ctlBtnEditCol.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.ctlBtnEditCol.Enabled = false;
			this.ctlBtnEditCol.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnEditCol.Image = (System.Drawing.Image) (resources.GetObject("ctlBtnEditCol.Image"));
			this.ctlBtnEditCol.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlBtnEditCol.Location = new System.Drawing.Point(112, 216);
			this.ctlBtnEditCol.Name = "ctlBtnEditCol";
			this.ctlBtnEditCol.Size = new System.Drawing.Size(96, 23);
			this.ctlBtnEditCol.TabIndex = 5;
			this.ctlBtnEditCol.Text = "&Edit";
			this.ctlBtnEditCol.Click += new System.EventHandler(this.ctlBtnEditCol_Click);
			//
			//ctlBtnDelCol
			//
			this.ctlBtnDelCol.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.ctlBtnDelCol.Enabled = false;
			this.ctlBtnDelCol.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnDelCol.Image = (System.Drawing.Image) (resources.GetObject("ctlBtnDelCol.Image"));
			this.ctlBtnDelCol.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlBtnDelCol.Location = new System.Drawing.Point(216, 216);
			this.ctlBtnDelCol.Name = "ctlBtnDelCol";
			this.ctlBtnDelCol.Size = new System.Drawing.Size(96, 23);
			this.ctlBtnDelCol.TabIndex = 6;
			this.ctlBtnDelCol.Text = "&Delete";
			this.ctlBtnDelCol.Click += new System.EventHandler(this.ctlBtnDelCol_Click);
			//
			//AddTable
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(322, 288);
			this.Controls.Add(this.ctlBtnDelCol);
			this.Controls.Add(this.ctlBtnEditCol);
			this.Controls.Add(this.ctlBtnAddCol);
			this.Controls.Add(this.ctlLstColumns);
			this.Controls.Add(this.ctlLblColumns);
			this.Controls.Add(this.ctlTxtName);
			this.Controls.Add(this.ctlLblTableName);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
			this.Name = "AddTable";
			this.Text = "Add New Table";
			this.Controls.SetChildIndex(this.ctlLblTableName, 0);
			this.Controls.SetChildIndex(this.ctlTxtName, 0);
			this.Controls.SetChildIndex(this.ctlLblColumns, 0);
			this.Controls.SetChildIndex(this.ctlLstColumns, 0);
			this.Controls.SetChildIndex(this.ctlBtnAddCol, 0);
			this.Controls.SetChildIndex(this.OKBtn, 0);
			this.Controls.SetChildIndex(this.CancelBtn, 0);
			this.Controls.SetChildIndex(this.ctlBtnEditCol, 0);
			this.Controls.SetChildIndex(this.ctlBtnDelCol, 0);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Enables OK only when all three tests pass: the name is non-empty, no project table
		/// already has that name, and at least one column is listed. Any failed test disables it,
		/// so typing the name of an existing table keeps OK off.
		/// </summary>
		private void DoValidateOK() {
			if ((ctlTxtName.Text != null) && (ctlTxtName.Text.Length > 0)) {
				if (!Utility.CurrentProject.Tables.Contains(ctlTxtName.Text)) {
					if (ctlLstColumns.Items.Count > 0) {
						OKBtn.Enabled = true;
					}
					else OKBtn.Enabled = false;
				}
				else OKBtn.Enabled = false;
			}
			else OKBtn.Enabled = false;
		}

		private void ctlTxtName_TextChanged(object sender, System.EventArgs e) {
			DoValidateOK();
		}

		private void ctlLstColumns_SelectedIndexChanged(object sender, System.EventArgs e) {
			// Edit and Delete act on SelectedItem, so they are enabled only while a row is
			// selected.
			if (ctlLstColumns.SelectedIndex >= 0) {
				ctlBtnDelCol.Enabled = true;
				ctlBtnEditCol.Enabled = true;
			}
			else {
				ctlBtnDelCol.Enabled = false;
				ctlBtnEditCol.Enabled = false;
			}
		}

		private void ctlBtnAddCol_Click(object sender, System.EventArgs e) {
			AddCol form = new AddCol();
			// DataTable.Clone copies the schema without rows, which is all this dialog keeps.
			form.Table = Table.Clone();
			if (form.ShowDialog(this) == DialogResult.OK) Table = form.Table.Clone();
			BindList();
			DoValidateOK();
		}

		private void ctlBtnEditCol_Click(object sender, System.EventArgs e) {
			AddCol form = new AddCol();
			form.Table = Table.Clone();
			form.Column = ctlLstColumns.SelectedItem.ToString();
			if (form.ShowDialog(this) == DialogResult.OK) Table = form.Table.Clone();
			BindList();
		}

		private void ctlBtnDelCol_Click(object sender, System.EventArgs e) {
			// Removal is by name, which works because BindList fills the list with each
			// ColumnName.
			Table.Columns.Remove(ctlLstColumns.SelectedItem.ToString());
			BindList();
			DoValidateOK();
		}

		private void BindList() {
			// The selection is cleared before the items are replaced so no stale index survives,
			// and the list then mirrors Table.Columns in order.
			ctlLstColumns.SelectedIndex = -1;
			ctlLstColumns.Items.Clear();
			foreach (DataColumn column in Table.Columns) ctlLstColumns.Items.Add(column.ColumnName);
		}
		
		#region "Add Code"
		private void OKBtn_Click(object sender, System.EventArgs e) {
			DataSet ds = Utility.CurrentProject;
			DataTable table = ds.Tables.Add(ctlTxtName.Text);
			foreach (DataColumn col in Table.Columns) {
				//create column
				bool IsKey = false;
				// Each column is rebuilt from its name, type and nullability, and only MaxLength,
				// IsKey and Localized are carried over as extended properties.
				DataColumn newcol = new DataColumn(col.ColumnName, col.DataType);
				newcol.AllowDBNull = col.AllowDBNull;
				if (col.ExtendedProperties.ContainsKey("MaxLength")) newcol.ExtendedProperties.Add("MaxLength", col.ExtendedProperties["MaxLength"]);
				if (col.ExtendedProperties.ContainsKey("IsKey")) {
					newcol.ExtendedProperties.Add("IsKey", col.ExtendedProperties["IsKey"]);
					// A column counts as a key whenever the property is present, whatever its
					// value.
					IsKey = true;
				}
				if (col.ExtendedProperties.ContainsKey("Localized")) newcol.ExtendedProperties.Add("Localized", col.ExtendedProperties["Localized"]);
				//create validation record
				if (ds.Tables.Contains("_Validation")) {
					// One row per column is written, and only if the project has a _Validation
					// table. The nullable code is N when nulls are rejected, @ for a nullable
					// IsKey column and Y otherwise. Absent MinValue through Description entries
					// become DBNull.
					ds.Tables["_Validation"].Rows.Add(new object[] {ctlTxtName.Text,
																		col.ColumnName,
																		col.AllowDBNull ? (IsKey ? "@" : "Y") : "N",
																		col.ExtendedProperties.ContainsKey("MinValue") ? col.ExtendedProperties["MinValue"] : DBNull.Value,
																		col.ExtendedProperties.ContainsKey("MaxValue") ? col.ExtendedProperties["MaxValue"] : DBNull.Value,
																		col.ExtendedProperties.ContainsKey("KeyTable") ? col.ExtendedProperties["KeyTable"] : DBNull.Value,
																		col.ExtendedProperties.ContainsKey("KeyColumn") ? col.ExtendedProperties["KeyColumn"] : DBNull.Value,
																		col.ExtendedProperties.ContainsKey("Category") ? col.ExtendedProperties["Category"] : DBNull.Value,
																		col.ExtendedProperties.ContainsKey("Set") ? col.ExtendedProperties["Set"] : DBNull.Value,
																		col.ExtendedProperties.ContainsKey("Description") ? col.ExtendedProperties["Description"] : DBNull.Value});
				}	
				table.Columns.Add(newcol);
			}
		}
		#endregion

	}
}
