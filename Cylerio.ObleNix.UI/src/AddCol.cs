/*
 * Edits one column of a DataTable, either adding a new column or rebuilding an existing one, and
 * stores its settings as the column type plus ExtendedProperties entries. On Load, DoLoad fills
 * the controls from the column named by Column. Most control events then re-run DoValidate, which
 * enables controls according to the chosen type and checkboxes and enables OK only when the input
 * passes its checks. Clicking OK runs DoSave, which removes the old column and adds a new one
 * built from the controls. Table must be set before the form loads, and the validation fields stay
 * disabled when the current project has no _Validation table.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;

using NETXP.Controls;
using NETXP.Controls.Bars;
using NETXP.Forms;
using NETXP.Win32;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// The ctlCmbType indexes 0 to 3 (String, Integer, Short, Binary) act as type codes that
	/// DoLoad, DoSave and DoValidate all compare against, so reordering those items changes the
	/// meaning in all three methods.
	/// </summary>
	public class AddCol : Dialog
	{
		private System.Windows.Forms.Label ctlLblName;
		private System.Windows.Forms.Label ctlLblType;
		private System.Windows.Forms.Label ctlLblMaxLen;
		private System.Windows.Forms.Label ctlLblMinVal;
		private System.Windows.Forms.Label ctlLblMaxVal;
		private System.Windows.Forms.Label ctlLblCat;
		private System.Windows.Forms.Label ctlLblDesc;
		private System.Windows.Forms.TextBox ctlTxtName;
		private System.Windows.Forms.TextBox ctlTxtMaxLen;
		private System.Windows.Forms.TextBox ctlTxtMinVal;
		private System.Windows.Forms.TextBox ctlTxtMaxVal;
		private System.Windows.Forms.TextBox ctlTxtDesc;
		private System.Windows.Forms.ComboBox ctlCmbType;
		private System.Windows.Forms.ComboBox ctlCmbCategory;
		private System.Windows.Forms.CheckBox ctlChkKeyCol;
		private System.Windows.Forms.CheckBox ctlChkAllowNull;
		private System.Windows.Forms.CheckBox ctlChkLocalizable;
		private System.Windows.Forms.CheckBox ctlChkFKey;
		private System.Windows.Forms.CheckBox ctlChkEnum;
		private System.Windows.Forms.Label ctlLblKeyCol;
		private System.Windows.Forms.ListBox ctlLstTables;
		private System.Windows.Forms.TextBox ctlTxtKeyCol;
		private NETXP.Controls.XPButton ctlBtnTblAdd;
		private NETXP.Controls.XPButton ctlBtnTblDelete;
		private NETXP.Controls.XPButton ctlBtnDelValue;
		private NETXP.Controls.XPButton ctlBtnAddValue;
		private System.Windows.Forms.ListBox ctlLstEnum;
		private System.Windows.Forms.Label ctlLblKeyTbl;
		private System.Windows.Forms.Label ctlLblTbl;
		private System.Windows.Forms.TextBox ctlTxtTblName;
		private System.Windows.Forms.TextBox ctlTxtValue;
		private System.Windows.Forms.Label ctlLblValue;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Table whose columns are edited. It must be set before Load.
		/// </summary>
		public DataTable Table;
		/// <summary>
		/// Name of the column to edit. Null or empty means a new column is added.
		/// </summary>
		public string Column;

		/// <summary>
		/// Only builds the controls. Table and Column are not read until the Load event.
		/// </summary>
		public AddCol()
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
			// Only the designer container is disposed here, and base.Dispose runs whether or not
			// disposing is true.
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AddCol));
			this.ctlLblName = new System.Windows.Forms.Label();
			this.ctlLblType = new System.Windows.Forms.Label();
			this.ctlLblMaxLen = new System.Windows.Forms.Label();
			this.ctlLblMinVal = new System.Windows.Forms.Label();
			this.ctlLblMaxVal = new System.Windows.Forms.Label();
			this.ctlLblCat = new System.Windows.Forms.Label();
			this.ctlLblDesc = new System.Windows.Forms.Label();
			this.ctlTxtName = new System.Windows.Forms.TextBox();
			this.ctlTxtMaxLen = new System.Windows.Forms.TextBox();
			this.ctlTxtMinVal = new System.Windows.Forms.TextBox();
			this.ctlTxtMaxVal = new System.Windows.Forms.TextBox();
			this.ctlTxtDesc = new System.Windows.Forms.TextBox();
			this.ctlCmbType = new System.Windows.Forms.ComboBox();
			this.ctlCmbCategory = new System.Windows.Forms.ComboBox();
			this.ctlChkKeyCol = new System.Windows.Forms.CheckBox();
			this.ctlChkAllowNull = new System.Windows.Forms.CheckBox();
			this.ctlChkLocalizable = new System.Windows.Forms.CheckBox();
			this.ctlChkFKey = new System.Windows.Forms.CheckBox();
			this.ctlChkEnum = new System.Windows.Forms.CheckBox();
			this.ctlLblKeyCol = new System.Windows.Forms.Label();
			this.ctlLstTables = new System.Windows.Forms.ListBox();
			this.ctlTxtKeyCol = new System.Windows.Forms.TextBox();
			this.ctlBtnTblAdd = new NETXP.Controls.XPButton();
			this.ctlBtnTblDelete = new NETXP.Controls.XPButton();
			this.ctlBtnDelValue = new NETXP.Controls.XPButton();
			this.ctlBtnAddValue = new NETXP.Controls.XPButton();
			this.ctlLstEnum = new System.Windows.Forms.ListBox();
			this.ctlLblKeyTbl = new System.Windows.Forms.Label();
			this.ctlLblTbl = new System.Windows.Forms.Label();
			this.ctlTxtTblName = new System.Windows.Forms.TextBox();
			this.ctlTxtValue = new System.Windows.Forms.TextBox();
			this.ctlLblValue = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// OKBtn
			// 
			this.OKBtn.Enabled = false;
			this.OKBtn.Image = ((System.Drawing.Image)(resources.GetObject("OKBtn.Image")));
			this.OKBtn.ImageIndex = -1;
			this.OKBtn.Location = new System.Drawing.Point(226, 418);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.TabIndex = 32;
			this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
			// 
			// CancelBtn
			// 
			this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
			this.CancelBtn.Location = new System.Drawing.Point(320, 418);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.TabIndex = 33;
			// 
			// ctlLblName
			// 
			this.ctlLblName.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblName.Location = new System.Drawing.Point(8, 16);
			this.ctlLblName.Name = "ctlLblName";
			this.ctlLblName.Size = new System.Drawing.Size(104, 23);
			this.ctlLblName.TabIndex = 0;
			this.ctlLblName.Text = "Name:";
			// 
			// ctlLblType
			// 
			this.ctlLblType.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblType.Location = new System.Drawing.Point(8, 40);
			this.ctlLblType.Name = "ctlLblType";
			this.ctlLblType.Size = new System.Drawing.Size(104, 23);
			this.ctlLblType.TabIndex = 2;
			this.ctlLblType.Text = "Type:";
			// 
			// ctlLblMaxLen
			// 
			this.ctlLblMaxLen.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblMaxLen.Location = new System.Drawing.Point(8, 64);
			this.ctlLblMaxLen.Name = "ctlLblMaxLen";
			this.ctlLblMaxLen.Size = new System.Drawing.Size(104, 23);
			this.ctlLblMaxLen.TabIndex = 4;
			this.ctlLblMaxLen.Text = "Maximum Length:";
			// 
			// ctlLblMinVal
			// 
			this.ctlLblMinVal.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblMinVal.Location = new System.Drawing.Point(8, 88);
			this.ctlLblMinVal.Name = "ctlLblMinVal";
			this.ctlLblMinVal.Size = new System.Drawing.Size(104, 23);
			this.ctlLblMinVal.TabIndex = 6;
			this.ctlLblMinVal.Text = "Minimum Value:";
			// 
			// ctlLblMaxVal
			// 
			this.ctlLblMaxVal.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblMaxVal.Location = new System.Drawing.Point(8, 112);
			this.ctlLblMaxVal.Name = "ctlLblMaxVal";
			this.ctlLblMaxVal.Size = new System.Drawing.Size(104, 23);
			this.ctlLblMaxVal.TabIndex = 8;
			this.ctlLblMaxVal.Text = "Maximum Value:";
			// 
			// ctlLblCat
			// 
			this.ctlLblCat.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblCat.Location = new System.Drawing.Point(8, 136);
			this.ctlLblCat.Name = "ctlLblCat";
			this.ctlLblCat.Size = new System.Drawing.Size(104, 23);
			this.ctlLblCat.TabIndex = 10;
			this.ctlLblCat.Text = "Category:";
			// 
			// ctlLblDesc
			// 
			this.ctlLblDesc.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblDesc.Location = new System.Drawing.Point(8, 160);
			this.ctlLblDesc.Name = "ctlLblDesc";
			this.ctlLblDesc.Size = new System.Drawing.Size(104, 23);
			this.ctlLblDesc.TabIndex = 12;
			this.ctlLblDesc.Text = "Description:";
			// 
			// ctlTxtName
			// 
			this.ctlTxtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlTxtName.Location = new System.Drawing.Point(112, 16);
			this.ctlTxtName.Name = "ctlTxtName";
			this.ctlTxtName.Size = new System.Drawing.Size(296, 21);
			this.ctlTxtName.TabIndex = 1;
			this.ctlTxtName.Text = "";
			this.ctlTxtName.TextChanged += new System.EventHandler(this.ctlTxtName_TextChanged);
			// 
			// ctlTxtMaxLen
			// 
			this.ctlTxtMaxLen.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlTxtMaxLen.Enabled = false;
			this.ctlTxtMaxLen.Location = new System.Drawing.Point(112, 64);
			this.ctlTxtMaxLen.Name = "ctlTxtMaxLen";
			this.ctlTxtMaxLen.Size = new System.Drawing.Size(296, 21);
			this.ctlTxtMaxLen.TabIndex = 5;
			this.ctlTxtMaxLen.Text = "";
			this.ctlTxtMaxLen.TextChanged += new System.EventHandler(this.ctlTxtMaxLen_TextChanged);
			// 
			// ctlTxtMinVal
			// 
			this.ctlTxtMinVal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlTxtMinVal.Enabled = false;
			this.ctlTxtMinVal.Location = new System.Drawing.Point(112, 88);
			this.ctlTxtMinVal.Name = "ctlTxtMinVal";
			this.ctlTxtMinVal.Size = new System.Drawing.Size(296, 21);
			this.ctlTxtMinVal.TabIndex = 7;
			this.ctlTxtMinVal.Text = "";
			this.ctlTxtMinVal.TextChanged += new System.EventHandler(this.ctlTxtMinVal_TextChanged);
			// 
			// ctlTxtMaxVal
			// 
			this.ctlTxtMaxVal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlTxtMaxVal.Enabled = false;
			this.ctlTxtMaxVal.Location = new System.Drawing.Point(112, 112);
			this.ctlTxtMaxVal.Name = "ctlTxtMaxVal";
			this.ctlTxtMaxVal.Size = new System.Drawing.Size(296, 21);
			this.ctlTxtMaxVal.TabIndex = 9;
			this.ctlTxtMaxVal.Text = "";
			this.ctlTxtMaxVal.TextChanged += new System.EventHandler(this.ctlTxtMaxVal_TextChanged);
			// 
			// ctlTxtDesc
			// 
			this.ctlTxtDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlTxtDesc.Location = new System.Drawing.Point(112, 160);
			this.ctlTxtDesc.Name = "ctlTxtDesc";
			this.ctlTxtDesc.Size = new System.Drawing.Size(296, 21);
			this.ctlTxtDesc.TabIndex = 13;
			this.ctlTxtDesc.Text = "";
			this.ctlTxtDesc.TextChanged += new System.EventHandler(this.ctlTxtDesc_TextChanged);
			// 
			// ctlCmbType
			// 
			this.ctlCmbType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlCmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlCmbType.Items.AddRange(new object[] {
															"String",
															"Integer",
															"Short",
															"Binary"});
			this.ctlCmbType.Location = new System.Drawing.Point(112, 40);
			this.ctlCmbType.Name = "ctlCmbType";
			this.ctlCmbType.Size = new System.Drawing.Size(296, 21);
			this.ctlCmbType.TabIndex = 3;
			this.ctlCmbType.SelectedIndexChanged += new System.EventHandler(this.ctlCmbType_SelectedIndexChanged);
			// 
			// ctlCmbCategory
			// 
			this.ctlCmbCategory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlCmbCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlCmbCategory.Enabled = false;
			this.ctlCmbCategory.Items.AddRange(new object[] {
																"Text",
																"UpperCase",
																"LowerCase",
																"Identifier",
																"Property",
																"Filename",
																"WildCardFilename",
																"Path",
																"Paths",
																"AnyPath",
																"DefaultDir",
																"RegPath",
																"Formatted",
																"Template",
																"Condition",
																"GUID",
																"Version",
																"Language",
																"CustomSource",
																"Cabinet",
																"Shortcut"});
			this.ctlCmbCategory.Location = new System.Drawing.Point(112, 136);
			this.ctlCmbCategory.Name = "ctlCmbCategory";
			this.ctlCmbCategory.Size = new System.Drawing.Size(296, 21);
			this.ctlCmbCategory.TabIndex = 11;
			this.ctlCmbCategory.SelectedIndexChanged += new System.EventHandler(this.ctlCmbCategory_SelectedIndexChanged);
			// 
			// ctlChkKeyCol
			// 
			this.ctlChkKeyCol.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlChkKeyCol.Location = new System.Drawing.Point(8, 184);
			this.ctlChkKeyCol.Name = "ctlChkKeyCol";
			this.ctlChkKeyCol.TabIndex = 14;
			this.ctlChkKeyCol.Text = "&Key Column";
			this.ctlChkKeyCol.CheckedChanged += new System.EventHandler(this.ctlChkKeyCol_CheckedChanged);
			// 
			// ctlChkAllowNull
			// 
			this.ctlChkAllowNull.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlChkAllowNull.Location = new System.Drawing.Point(112, 184);
			this.ctlChkAllowNull.Name = "ctlChkAllowNull";
			this.ctlChkAllowNull.Size = new System.Drawing.Size(152, 24);
			this.ctlChkAllowNull.TabIndex = 15;
			this.ctlChkAllowNull.Text = "Allow &Null Value";
			this.ctlChkAllowNull.CheckedChanged += new System.EventHandler(this.ctlChkAllowNull_CheckedChanged);
			// 
			// ctlChkLocalizable
			// 
			this.ctlChkLocalizable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlChkLocalizable.Enabled = false;
			this.ctlChkLocalizable.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlChkLocalizable.Location = new System.Drawing.Point(264, 184);
			this.ctlChkLocalizable.Name = "ctlChkLocalizable";
			this.ctlChkLocalizable.Size = new System.Drawing.Size(144, 24);
			this.ctlChkLocalizable.TabIndex = 16;
			this.ctlChkLocalizable.Text = "&Localizable";
			this.ctlChkLocalizable.CheckedChanged += new System.EventHandler(this.ctlChkLocalizable_CheckedChanged);
			// 
			// ctlChkFKey
			// 
			this.ctlChkFKey.Enabled = false;
			this.ctlChkFKey.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlChkFKey.Location = new System.Drawing.Point(8, 208);
			this.ctlChkFKey.Name = "ctlChkFKey";
			this.ctlChkFKey.Size = new System.Drawing.Size(112, 24);
			this.ctlChkFKey.TabIndex = 17;
			this.ctlChkFKey.Text = "&Foreign Key";
			this.ctlChkFKey.CheckedChanged += new System.EventHandler(this.ctlChkFKey_CheckedChanged);
			// 
			// ctlChkEnum
			// 
			this.ctlChkEnum.Enabled = false;
			this.ctlChkEnum.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlChkEnum.Location = new System.Drawing.Point(200, 208);
			this.ctlChkEnum.Name = "ctlChkEnum";
			this.ctlChkEnum.TabIndex = 18;
			this.ctlChkEnum.Text = "&Enumeration";
			this.ctlChkEnum.CheckedChanged += new System.EventHandler(this.ctlChkEnum_CheckedChanged);
			// 
			// ctlLblKeyCol
			// 
			this.ctlLblKeyCol.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblKeyCol.Location = new System.Drawing.Point(8, 240);
			this.ctlLblKeyCol.Name = "ctlLblKeyCol";
			this.ctlLblKeyCol.Size = new System.Drawing.Size(88, 23);
			this.ctlLblKeyCol.TabIndex = 19;
			this.ctlLblKeyCol.Text = "Key Column #:";
			// 
			// ctlLstTables
			// 
			this.ctlLstTables.Enabled = false;
			this.ctlLstTables.Location = new System.Drawing.Point(8, 280);
			this.ctlLstTables.Name = "ctlLstTables";
			this.ctlLstTables.Size = new System.Drawing.Size(176, 69);
			this.ctlLstTables.TabIndex = 23;
			this.ctlLstTables.SelectedIndexChanged += new System.EventHandler(this.ctlLstTables_SelectedIndexChanged);
			// 
			// ctlTxtKeyCol
			// 
			this.ctlTxtKeyCol.Enabled = false;
			this.ctlTxtKeyCol.Location = new System.Drawing.Point(96, 240);
			this.ctlTxtKeyCol.Name = "ctlTxtKeyCol";
			this.ctlTxtKeyCol.Size = new System.Drawing.Size(88, 21);
			this.ctlTxtKeyCol.TabIndex = 20;
			this.ctlTxtKeyCol.Text = "";
			this.ctlTxtKeyCol.TextChanged += new System.EventHandler(this.ctlTxtKeyCol_TextChanged);
			// 
			// ctlBtnTblAdd
			// 
			this.ctlBtnTblAdd.Enabled = false;
			this.ctlBtnTblAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnTblAdd.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnTblAdd.Image")));
			this.ctlBtnTblAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlBtnTblAdd.Location = new System.Drawing.Point(8, 384);
			this.ctlBtnTblAdd.Name = "ctlBtnTblAdd";
			this.ctlBtnTblAdd.Size = new System.Drawing.Size(80, 23);
			this.ctlBtnTblAdd.TabIndex = 28;
			this.ctlBtnTblAdd.Text = "&Add";
			this.ctlBtnTblAdd.Click += new System.EventHandler(this.ctlBtnTblAdd_Click);
			// 
			// ctlBtnTblDelete
			// 
			this.ctlBtnTblDelete.Enabled = false;
			this.ctlBtnTblDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnTblDelete.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnTblDelete.Image")));
			this.ctlBtnTblDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlBtnTblDelete.Location = new System.Drawing.Point(96, 384);
			this.ctlBtnTblDelete.Name = "ctlBtnTblDelete";
			this.ctlBtnTblDelete.Size = new System.Drawing.Size(88, 23);
			this.ctlBtnTblDelete.TabIndex = 29;
			this.ctlBtnTblDelete.Text = "&Delete";
			this.ctlBtnTblDelete.Click += new System.EventHandler(this.ctlBtnTblDelete_Click);
			// 
			// ctlBtnDelValue
			// 
			this.ctlBtnDelValue.Enabled = false;
			this.ctlBtnDelValue.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnDelValue.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnDelValue.Image")));
			this.ctlBtnDelValue.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlBtnDelValue.Location = new System.Drawing.Point(304, 384);
			this.ctlBtnDelValue.Name = "ctlBtnDelValue";
			this.ctlBtnDelValue.Size = new System.Drawing.Size(104, 23);
			this.ctlBtnDelValue.TabIndex = 31;
			this.ctlBtnDelValue.Text = "Dele&te Value";
			this.ctlBtnDelValue.Click += new System.EventHandler(this.ctlBtnDelValue_Click);
			// 
			// ctlBtnAddValue
			// 
			this.ctlBtnAddValue.Enabled = false;
			this.ctlBtnAddValue.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ctlBtnAddValue.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnAddValue.Image")));
			this.ctlBtnAddValue.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlBtnAddValue.Location = new System.Drawing.Point(200, 384);
			this.ctlBtnAddValue.Name = "ctlBtnAddValue";
			this.ctlBtnAddValue.Size = new System.Drawing.Size(96, 23);
			this.ctlBtnAddValue.TabIndex = 30;
			this.ctlBtnAddValue.Text = "Add &Value";
			this.ctlBtnAddValue.Click += new System.EventHandler(this.ctlBtnAddValue_Click);
			// 
			// ctlLstEnum
			// 
			this.ctlLstEnum.Enabled = false;
			this.ctlLstEnum.Location = new System.Drawing.Point(200, 240);
			this.ctlLstEnum.Name = "ctlLstEnum";
			this.ctlLstEnum.Size = new System.Drawing.Size(208, 108);
			this.ctlLstEnum.TabIndex = 21;
			this.ctlLstEnum.SelectedIndexChanged += new System.EventHandler(this.ctlLstEnum_SelectedIndexChanged);
			// 
			// ctlLblKeyTbl
			// 
			this.ctlLblKeyTbl.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblKeyTbl.Location = new System.Drawing.Point(8, 264);
			this.ctlLblKeyTbl.Name = "ctlLblKeyTbl";
			this.ctlLblKeyTbl.Size = new System.Drawing.Size(100, 16);
			this.ctlLblKeyTbl.TabIndex = 22;
			this.ctlLblKeyTbl.Text = "Key Table(s):";
			// 
			// ctlLblTbl
			// 
			this.ctlLblTbl.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblTbl.Location = new System.Drawing.Point(8, 360);
			this.ctlLblTbl.Name = "ctlLblTbl";
			this.ctlLblTbl.Size = new System.Drawing.Size(72, 23);
			this.ctlLblTbl.TabIndex = 24;
			this.ctlLblTbl.Text = "Table Name:";
			// 
			// ctlTxtTblName
			// 
			this.ctlTxtTblName.Enabled = false;
			this.ctlTxtTblName.Location = new System.Drawing.Point(80, 360);
			this.ctlTxtTblName.Name = "ctlTxtTblName";
			this.ctlTxtTblName.Size = new System.Drawing.Size(104, 21);
			this.ctlTxtTblName.TabIndex = 25;
			this.ctlTxtTblName.Text = "";
			this.ctlTxtTblName.TextChanged += new System.EventHandler(this.ctlTxtTblName_TextChanged);
			// 
			// ctlTxtValue
			// 
			this.ctlTxtValue.Enabled = false;
			this.ctlTxtValue.Location = new System.Drawing.Point(272, 360);
			this.ctlTxtValue.Name = "ctlTxtValue";
			this.ctlTxtValue.Size = new System.Drawing.Size(136, 21);
			this.ctlTxtValue.TabIndex = 27;
			this.ctlTxtValue.Text = "";
			this.ctlTxtValue.TextChanged += new System.EventHandler(this.ctlTxtValue_TextChanged);
			// 
			// ctlLblValue
			// 
			this.ctlLblValue.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlLblValue.Location = new System.Drawing.Point(200, 360);
			this.ctlLblValue.Name = "ctlLblValue";
			this.ctlLblValue.Size = new System.Drawing.Size(72, 23);
			this.ctlLblValue.TabIndex = 26;
			this.ctlLblValue.Text = "Value:";
			// 
			// AddCol
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(418, 448);
			this.Controls.Add(this.ctlTxtValue);
			this.Controls.Add(this.ctlLblValue);
			this.Controls.Add(this.ctlTxtTblName);
			this.Controls.Add(this.ctlLblTbl);
			this.Controls.Add(this.ctlBtnDelValue);
			this.Controls.Add(this.ctlBtnAddValue);
			this.Controls.Add(this.ctlLstEnum);
			this.Controls.Add(this.ctlBtnTblDelete);
			this.Controls.Add(this.ctlBtnTblAdd);
			this.Controls.Add(this.ctlTxtKeyCol);
			this.Controls.Add(this.ctlLstTables);
			this.Controls.Add(this.ctlLblKeyCol);
			this.Controls.Add(this.ctlChkEnum);
			this.Controls.Add(this.ctlChkFKey);
			this.Controls.Add(this.ctlChkLocalizable);
			this.Controls.Add(this.ctlChkAllowNull);
			this.Controls.Add(this.ctlChkKeyCol);
			this.Controls.Add(this.ctlCmbCategory);
			this.Controls.Add(this.ctlCmbType);
			this.Controls.Add(this.ctlTxtDesc);
			this.Controls.Add(this.ctlTxtMaxVal);
			this.Controls.Add(this.ctlTxtMinVal);
			this.Controls.Add(this.ctlTxtMaxLen);
			this.Controls.Add(this.ctlTxtName);
			this.Controls.Add(this.ctlLblDesc);
			this.Controls.Add(this.ctlLblCat);
			this.Controls.Add(this.ctlLblMaxVal);
			this.Controls.Add(this.ctlLblMinVal);
			this.Controls.Add(this.ctlLblMaxLen);
			this.Controls.Add(this.ctlLblType);
			this.Controls.Add(this.ctlLblName);
			this.Controls.Add(this.ctlLblKeyTbl);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "AddCol";
			this.Text = "Add Column";
			this.Load += new System.EventHandler(this.AddCol_Load);
			this.Controls.SetChildIndex(this.ctlLblKeyTbl, 0);
			this.Controls.SetChildIndex(this.ctlLblName, 0);
			this.Controls.SetChildIndex(this.OKBtn, 0);
			this.Controls.SetChildIndex(this.CancelBtn, 0);
			this.Controls.SetChildIndex(this.ctlLblType, 0);
			this.Controls.SetChildIndex(this.ctlLblMaxLen, 0);
			this.Controls.SetChildIndex(this.ctlLblMinVal, 0);
			this.Controls.SetChildIndex(this.ctlLblMaxVal, 0);
			this.Controls.SetChildIndex(this.ctlLblCat, 0);
			this.Controls.SetChildIndex(this.ctlLblDesc, 0);
			this.Controls.SetChildIndex(this.ctlTxtName, 0);
			this.Controls.SetChildIndex(this.ctlTxtMaxLen, 0);
			this.Controls.SetChildIndex(this.ctlTxtMinVal, 0);
			this.Controls.SetChildIndex(this.ctlTxtMaxVal, 0);
			this.Controls.SetChildIndex(this.ctlTxtDesc, 0);
			this.Controls.SetChildIndex(this.ctlCmbType, 0);
			this.Controls.SetChildIndex(this.ctlCmbCategory, 0);
			this.Controls.SetChildIndex(this.ctlChkKeyCol, 0);
			this.Controls.SetChildIndex(this.ctlChkAllowNull, 0);
			this.Controls.SetChildIndex(this.ctlChkLocalizable, 0);
			this.Controls.SetChildIndex(this.ctlChkFKey, 0);
			this.Controls.SetChildIndex(this.ctlChkEnum, 0);
			this.Controls.SetChildIndex(this.ctlLblKeyCol, 0);
			this.Controls.SetChildIndex(this.ctlLstTables, 0);
			this.Controls.SetChildIndex(this.ctlTxtKeyCol, 0);
			this.Controls.SetChildIndex(this.ctlBtnTblAdd, 0);
			this.Controls.SetChildIndex(this.ctlBtnTblDelete, 0);
			this.Controls.SetChildIndex(this.ctlLstEnum, 0);
			this.Controls.SetChildIndex(this.ctlBtnAddValue, 0);
			this.Controls.SetChildIndex(this.ctlBtnDelValue, 0);
			this.Controls.SetChildIndex(this.ctlLblTbl, 0);
			this.Controls.SetChildIndex(this.ctlTxtTblName, 0);
			this.Controls.SetChildIndex(this.ctlLblValue, 0);
			this.Controls.SetChildIndex(this.ctlTxtValue, 0);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Runs from the Load event. For an existing column, each stored property is copied into
		/// its control, and each assignment can raise a change event that re-runs DoValidate.
		/// </summary>
		private void DoLoad()
		{
			// Setting SelectedIndex raises SelectedIndexChanged and so runs DoValidate, which
			// reads Table. Table must therefore be set before the dialog loads.
			this.ctlCmbType.SelectedIndex = 0;
			// Category index 0 is "Text", so a new column starts with that category.
			this.ctlCmbCategory.SelectedIndex = 0;

			// A null or empty Column leaves the new-column defaults set above.
			if (this.Column != null && this.Column.Length > 0)
			{
				// Column must name a column of Table, because an unknown name gives no DataColumn
				// to read from.
				DataColumn col = this.Table.Columns[this.Column];
				this.ctlTxtName.Text = col.ColumnName;

				// Any type other than string, int or short is shown as Binary.
				if (col.DataType.Equals(typeof(string)))
					this.ctlCmbType.SelectedIndex = 0;
				else if (col.DataType.Equals(typeof(int)))
					this.ctlCmbType.SelectedIndex = 1;
				else if (col.DataType.Equals(typeof(short)))
					this.ctlCmbType.SelectedIndex = 2;
				else
					this.ctlCmbType.SelectedIndex = 3;

				// The saved MaxLength is an int, and its text is copied back unchanged. DoValidate
				// then requires it to parse as a ushort.
				this.ctlTxtMaxLen.Text = col.ExtendedProperties.ContainsKey("MaxLength") ? col.ExtendedProperties["MaxLength"].ToString() : null;
				// Only the presence of IsKey and Localized matters. Their stored values are not
				// read.
				this.ctlChkKeyCol.Checked = col.ExtendedProperties.ContainsKey("IsKey");
				// AllowDBNull is a property of DataColumn itself, not an extended property.
				this.ctlChkAllowNull.Checked = col.AllowDBNull;
				this.ctlChkLocalizable.Checked = col.ExtendedProperties.ContainsKey("Localized");
				this.ctlTxtMinVal.Text = col.ExtendedProperties.ContainsKey("MinValue") ? col.ExtendedProperties["MinValue"].ToString() : null;
				this.ctlTxtMaxVal.Text = col.ExtendedProperties.ContainsKey("MaxValue") ? col.ExtendedProperties["MaxValue"].ToString() : null;
				
				// The Foreign Key box follows whether KeyTable exists, not whether the table list
				// it holds is empty.
				this.ctlChkFKey.Checked = col.ExtendedProperties.ContainsKey("KeyTable");
				if (col.ExtendedProperties.ContainsKey("KeyTable"))
				{
					string tables = col.ExtendedProperties["KeyTable"].ToString();
					// Splits on the same ';' that DoSave joins with, so a table name or value
					// containing ';' comes back as two entries.
					foreach (string table in tables.Split(';'))
						this.ctlLstTables.Items.Add(table);

					// KeyColumn is read whenever KeyTable exists, because DoSave only ever writes
					// the two together.
					this.ctlTxtKeyCol.Text = col.ExtendedProperties["KeyColumn"].ToString();
				}

				// Category is only restored for String. Binary columns are saved with "Binary",
				// which is not an item of the category list.
				if (this.ctlCmbType.SelectedIndex == 0)
					this.ctlCmbCategory.SelectedItem = col.ExtendedProperties["Category"];

				// Set holds the enumeration values joined by ';', the same way DoSave writes them.
				this.ctlChkEnum.Checked = col.ExtendedProperties.ContainsKey("Set");
				if (col.ExtendedProperties.ContainsKey("Set"))
				{
					string values = col.ExtendedProperties["Set"].ToString();
					foreach (string value in values.Split(';'))
						this.ctlLstEnum.Items.Add(value);
				}

				this.ctlTxtDesc.Text = col.ExtendedProperties["Description"].ToString();
			}

			// Without a _Validation table, the validation-related fields stay disabled.
			if (!Utility.CurrentProject.Tables.Contains("_Validation"))
			{
				// This is the same rule that ends DoValidate, applied once more after all the
				// loading steps above.
				this.ctlTxtMinVal.Enabled = false;
				this.ctlTxtMaxVal.Enabled = false;
				this.ctlCmbCategory.Enabled = false;
				this.ctlTxtDesc.Enabled = false;
				this.ctlChkFKey.Enabled = false;
				this.ctlChkEnum.Enabled = false;
			}
		}

		/// <summary>
		/// Rebuilds the column instead of editing it. An existing column is removed and added
		/// again, so it moves to the end of the table, loses its values in every row, and keeps
		/// only the properties written below.
		/// </summary>
		private void DoSave()
		{
			// Removing the old column first lets the rebuilt column reuse its name. Adding a
			// second column with the same name would throw a DuplicateNameException.
			if (this.Column != null && this.Column.Length > 0)
				this.Table.Columns.Remove(this.Column);

			// The column is created under the typed name. DoValidate only enables OK when that
			// name is unused or equals Column.
			DataColumn col = this.Table.Columns.Add(this.ctlTxtName.Text);
			// Uses the same index-to-type mapping as DoLoad, with Binary stored as byte[].
			if (this.ctlCmbType.SelectedIndex == 0)
				col.DataType = typeof(string);
			else if (this.ctlCmbType.SelectedIndex == 1)
				col.DataType = typeof(int);
			else if (this.ctlCmbType.SelectedIndex == 2)
				col.DataType = typeof(short);
			else
				col.DataType = typeof(byte[]);

			// MaxLength is stored only for String, even if the box still holds text from another
			// type.
			if (this.ctlCmbType.SelectedIndex == 0 && this.ctlTxtMaxLen.Text != null && this.ctlTxtMaxLen.Text.Length > 0)
				col.ExtendedProperties.Add("MaxLength", int.Parse(this.ctlTxtMaxLen.Text));

			// IsKey is stored as true, but DoLoad checks only that the key exists.
			if (this.ctlChkKeyCol.Checked)
				col.ExtendedProperties.Add("IsKey", true);

			// Nullability is set on every save, for any type.
			col.AllowDBNull = this.ctlChkAllowNull.Checked;
			if (this.ctlCmbType.SelectedIndex == 0 && this.ctlChkLocalizable.Checked)
				col.ExtendedProperties.Add("Localized", true);

			// Min and max values are parsed with int.Parse for both Integer and Short, and are
			// written only when their box is not empty.
			if (this.ctlCmbType.SelectedIndex == 1 || this.ctlCmbType.SelectedIndex == 2)
			{
				if (this.ctlTxtMinVal.Text != null && this.ctlTxtMinVal.Text.Length > 0)
					col.ExtendedProperties.Add("MinValue", int.Parse(this.ctlTxtMinVal.Text));
				if (this.ctlTxtMaxVal.Text != null && this.ctlTxtMaxVal.Text.Length > 0)
					col.ExtendedProperties.Add("MaxValue", int.Parse(this.ctlTxtMaxVal.Text));
			}
			// Binary columns never get KeyTable or Set, even if the checkbox was left checked.
			if (this.ctlChkFKey.Checked && this.ctlCmbType.SelectedIndex != 3)
			{
				// Builds "name;" for each listed table, so a list holding "A" and "B" gives "A;B;"
				// before the trim below.
				string tables = "";
				foreach (string table in this.ctlLstTables.Items)
					tables += table + ";";

				if (tables.Length > 0)
				{
					// Drops the trailing separator, so items "A" and "B" become "A;B;" and then
					// "A;B". An empty list writes neither KeyTable nor KeyColumn.
					tables = tables.Remove(tables.Length - 1, 1);
					col.ExtendedProperties.Add("KeyTable", tables);
					// DoValidate keeps OK off when tables are listed but the key column box is
					// empty, so this int.Parse gets text that already passed the 1 to 32 check.
					col.ExtendedProperties.Add("KeyColumn", int.Parse(this.ctlTxtKeyCol.Text));
				}
			}
			// Integer and Short columns get no Category.
			if (this.ctlCmbType.SelectedIndex == 0)
				col.ExtendedProperties.Add("Category", this.ctlCmbCategory.SelectedItem);
			else if (this.ctlCmbType.SelectedIndex == 3)
				col.ExtendedProperties.Add("Category", "Binary");

			// Works like the KeyTable block: values are joined by ';', and an empty list writes no
			// Set.
			if (this.ctlChkEnum.Checked && this.ctlCmbType.SelectedIndex != 3)
			{
				string values = "";
				foreach (string value in this.ctlLstEnum.Items)
					values += value + ";";

				if (values.Length > 0)
				{
					values = values.Remove(values.Length - 1, 1);
					col.ExtendedProperties.Add("Set", values);
				}
			}

			// Description is always written, empty or not, and DoLoad reads it without checking.
			col.ExtendedProperties.Add("Description", this.ctlTxtDesc.Text);
		}

		/// <summary>
		/// Enables controls for the chosen type and checkboxes, then enables OK only for a
		/// non-empty, unused name and numeric fields that parse.
		/// </summary>
		private void DoValidate()
		{
			// String is the only type that uses MaxLength, Localizable and Category.
			if (this.ctlCmbType.SelectedIndex == 0)
			{
				this.ctlTxtMaxLen.Enabled = true;
				this.ctlChkLocalizable.Enabled = true;
				this.ctlCmbCategory.Enabled = true;
			}
			else
			{
				this.ctlTxtMaxLen.Enabled = false;
				this.ctlChkLocalizable.Enabled = false;
				this.ctlCmbCategory.Enabled = false;
			}
			// Minimum and maximum values apply only to Integer and Short.
			if (this.ctlCmbType.SelectedIndex == 1 || this.ctlCmbType.SelectedIndex == 2)
			{
				this.ctlTxtMinVal.Enabled = true;
				this.ctlTxtMaxVal.Enabled = true;
			}
			else
			{
				this.ctlTxtMinVal.Enabled = false;
				this.ctlTxtMaxVal.Enabled = false;
			}
			// Binary disables the Foreign Key and Enumeration boxes but does not uncheck them,
			// which is why DoSave checks the type again.
			if (this.ctlCmbType.SelectedIndex == 3)
			{
				this.ctlChkFKey.Enabled = false;
				this.ctlChkEnum.Enabled = false;
			}
			else
			{
				this.ctlChkFKey.Enabled = true;
				this.ctlChkEnum.Enabled = true;
			}

			// Each delete button follows its list's selection, and each add button needs non-empty
			// text. The checkbox rules below can override these settings.
			if (this.ctlLstTables.SelectedIndex >= 0)
				this.ctlBtnTblDelete.Enabled = true;
			else
				this.ctlBtnTblDelete.Enabled = false;
			if (this.ctlLstEnum.SelectedIndex >= 0)
				this.ctlBtnDelValue.Enabled = true;
			else
				this.ctlBtnDelValue.Enabled = false;
			if (this.ctlTxtTblName.Text != null && this.ctlTxtTblName.Text.Length > 0)
				this.ctlBtnTblAdd.Enabled = true;
			else
				this.ctlBtnTblAdd.Enabled = false;
			if (this.ctlTxtValue.Text != null && this.ctlTxtValue.Text.Length > 0)
				this.ctlBtnAddValue.Enabled = true;
			else
				this.ctlBtnAddValue.Enabled = false;

			// The key column, table name and table list are usable only while Foreign Key is
			// checked.
			this.ctlTxtKeyCol.Enabled = this.ctlChkFKey.Checked;
			this.ctlTxtTblName.Enabled = this.ctlChkFKey.Checked;
			this.ctlLstTables.Enabled = this.ctlChkFKey.Checked;
			if (!this.ctlChkFKey.Checked)
			{
				this.ctlBtnTblAdd.Enabled = false;
				this.ctlBtnTblDelete.Enabled = false;
			}

			// The value box and value list are usable only while Enumeration is checked.
			this.ctlTxtValue.Enabled = this.ctlChkEnum.Checked;
			this.ctlLstEnum.Enabled = this.ctlChkEnum.Checked;
			if (!this.ctlChkEnum.Checked)
			{
				this.ctlBtnAddValue.Enabled = false;
				this.ctlBtnDelValue.Enabled = false;
			}

			// This must come after the type-based enabling above, or those branches would turn
			// these controls back on when the project has no _Validation table.
			if (!Utility.CurrentProject.Tables.Contains("_Validation"))
			{
				this.ctlTxtMinVal.Enabled = false;
				this.ctlTxtMaxVal.Enabled = false;
				this.ctlCmbCategory.Enabled = false;
				this.ctlTxtDesc.Enabled = false;
				this.ctlChkFKey.Enabled = false;
				this.ctlChkEnum.Enabled = false;
			}

			// OK starts disabled and is enabled only at the end of the try block, after every
			// check has passed.
			this.OKBtn.Enabled = false;
			if (this.ctlTxtName.Text != null && this.ctlTxtName.Text.Length > 0)
			{
				// Equals(Column) lets an edited column keep its current name.
				if (!this.Table.Columns.Contains(this.ctlTxtName.Text) || this.ctlTxtName.Text.Equals(this.Column))
				{
					try
					{
						// All fields are parsed even while disabled, so leftover text in a hidden
						// field can still keep OK off. The maximum length must fit a ushort (0 to
						// 65535).
						if (this.ctlTxtMaxLen.Text != null && this.ctlTxtMaxLen.Text.Length > 0)
							ushort.Parse(this.ctlTxtMaxLen.Text);
						// Minimum and maximum values must fit an int, for example -2147483648 to
						// 2147483647.
						if (this.ctlTxtMinVal.Text != null && this.ctlTxtMinVal.Text.Length > 0)
							int.Parse(this.ctlTxtMinVal.Text);
						if (this.ctlTxtMaxVal.Text != null && this.ctlTxtMaxVal.Text.Length > 0)
							int.Parse(this.ctlTxtMaxVal.Text);
						if (this.ctlTxtKeyCol.Text != null && this.ctlTxtKeyCol.Text.Length > 0)
						{
							// The key column number must be 1 to 32. For example, "0" and "33" are
							// rejected, and a negative number fails in ushort.Parse.
							if (ushort.Parse(this.ctlTxtKeyCol.Text) <= 0 || ushort.Parse(this.ctlTxtKeyCol.Text) > 32)
								throw new Exception();
						}
						else if (this.ctlChkFKey.Checked && this.ctlCmbType.SelectedIndex != 3 && this.ctlLstTables.Items.Count > 0)
							throw new Exception();

						// This line is reached only when no parse failed and neither explicit
						// throw ran.
						this.OKBtn.Enabled = true;
					}
					catch (Exception ex)
					{
						// A parse failure is reported at low level and leaves OK disabled.
						Utility.MainForm.HandleException(ex, ErrorLevel.Low);
					}
				}
			}
		}

		#region Control Events
		/// <summary>
		/// Each handler below only re-runs DoValidate, so enabled states and OK follow the current
		/// input.
		/// </summary>
		private void ctlTxtName_TextChanged(object sender, System.EventArgs e)
		{
			this.DoValidate();
		}

		private void ctlCmbType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.DoValidate();
		}

		private void ctlTxtMaxLen_TextChanged(object sender, System.EventArgs e)
		{
			this.DoValidate();
		}

		private void ctlTxtMinVal_TextChanged(object sender, System.EventArgs e)
		{
			this.DoValidate();
		}

		private void ctlTxtMaxVal_TextChanged(object sender, System.EventArgs e)
		{
			this.DoValidate();
		}

		private void ctlCmbCategory_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.DoValidate();
		}

		private void ctlTxtDesc_TextChanged(object sender, System.EventArgs e)
		{
			this.DoValidate();
		}

		private void ctlChkKeyCol_CheckedChanged(object sender, System.EventArgs e)
		{
			this.DoValidate();
		}

		private void ctlChkAllowNull_CheckedChanged(object sender, System.EventArgs e)
		{
			this.DoValidate();
		}

		private void ctlChkLocalizable_CheckedChanged(object sender, System.EventArgs e)
		{
			this.DoValidate();
		}

		private void ctlChkFKey_CheckedChanged(object sender, System.EventArgs e)
		{
			this.DoValidate();
		}

		private void ctlChkEnum_CheckedChanged(object sender, System.EventArgs e)
		{
			this.DoValidate();
		}

		private void ctlTxtKeyCol_TextChanged(object sender, System.EventArgs e)
		{
			this.DoValidate();
		}

		private void ctlTxtTblName_TextChanged(object sender, System.EventArgs e)
		{
			this.DoValidate();
		}

		private void ctlTxtValue_TextChanged(object sender, System.EventArgs e)
		{
			this.DoValidate();
		}

		private void ctlLstTables_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.DoValidate();
		}

		private void ctlLstEnum_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.DoValidate();
		}

		private void ctlBtnTblAdd_Click(object sender, System.EventArgs e)
		{
			// Names already listed are ignored, so each name appears once.
			if (!this.ctlLstTables.Items.Contains(this.ctlTxtTblName.Text))
				this.ctlLstTables.Items.Add(this.ctlTxtTblName.Text);
			// Re-validates because the list count matters. For example, once one table is listed
			// while the key column box is empty, OK turns off.
			this.DoValidate();
		}

		private void ctlBtnTblDelete_Click(object sender, System.EventArgs e)
		{
			// The delete button is only enabled while an item is selected, so SelectedIndex is not
			// -1 here.
			this.ctlLstTables.Items.RemoveAt(this.ctlLstTables.SelectedIndex);
			this.DoValidate();
		}

		/// <summary>
		/// Unlike the table buttons, this handler and the next do not call DoValidate directly.
		/// </summary>
		private void ctlBtnAddValue_Click(object sender, System.EventArgs e)
		{
			// Duplicate values are ignored.
			if (!this.ctlLstEnum.Items.Contains(this.ctlTxtValue.Text))
				this.ctlLstEnum.Items.Add(this.ctlTxtValue.Text);
		}

		private void ctlBtnDelValue_Click(object sender, System.EventArgs e)
		{
			// Removes the selected value. The button is enabled by DoValidate only while a value
			// is selected.
			this.ctlLstEnum.Items.RemoveAt(this.ctlLstEnum.SelectedIndex);
		}

		/// <summary>
		/// DoLoad runs here, so Table and Column must be assigned before the form is shown.
		/// </summary>
		private void AddCol_Load(object sender, System.EventArgs e)
		{
			this.DoLoad();
		}

		/// <summary>
		/// DoSave runs only through this button, which DoValidate enables only for a valid name and
		/// numbers that parse.
		/// </summary>
		private void OKBtn_Click(object sender, System.EventArgs e)
		{
			this.DoSave();
		}
		#endregion
	}
}
