/*
 * Supplies property-grid helpers for project data kept in the tables of Utility.CurrentProject.
 * The two drop-down editors fill a ListBox from the "Control" or "Class" table and show it through
 * the editor service. They close the drop-down on the first selection change and return either the
 * picked text or the untouched original value. ObjCond is a grid row whose setters mark a property
 * for persistence once it changes. LocalizedRtfEditor edits a LocalizableString: assigning Data
 * fills the controls, and OK rebuilds Data from them, storing the RTF under the string ID when
 * localization is on.
 */
using Microsoft.Win32;
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Data;
using NETXP.Library;
using NETXP.Controls;
using NETXP.Forms;
using NETXP.Win32;
using Cylerio.ObleNix.Library;
using Utility = Cylerio.ObleNix.Library.Utility;
using Cylerio.ObleNix.Plugins;

namespace Cylerio.ObleNix.Converters
{
	#region Custom Editors/Converters
	/// <summary>
	/// Provides an editor for selecting controls that exist on the parent dialog.
	/// </summary>
	public class ControlTypeEditorNoNull : UITypeEditor
	{
		/// <summary>
		/// Kept in a field so lb_SelectedIndexChanged can close the drop-down; it is replaced on
		/// each EditValue call.
		/// </summary>
		private IWindowsFormsEditorService edSvc = null;

		public ControlTypeEditorNoNull() : base()
		{
			
		}


		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}


		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if(edSvc != null) 
			{
				ListBox lb = new ListBox();
				lb.SelectedIndexChanged += new EventHandler(lb_SelectedIndexChanged);

				// Picks the control rows whose Dialog_ column matches
				// ControlTypeEditor.ParentDialog. Prefixing "" turns a null dialog into an empty
				// string, and doubling single quotes escapes them for the DataTable filter, so
				// Setup's becomes 'Setup''s'.
				DataRow[] rows = Utility.CurrentProject.Tables["Control"].Select("Dialog_='" + ("" + ControlTypeEditor.ParentDialog).Replace("'", "''") + "'");
				object[] items;

				// With no matching rows the drop-down is never shown and the value comes back
				// unchanged.
				if(rows!=null && rows.Length > 0)
				{
					items = new object[rows.Length];
					int i=0;
					foreach(DataRow row in rows)
					{
						// Takes the display text from column 1 by position, not by column name.
						items[i] = row[1].ToString();
						i++;
					}
				}
				else return value;

				lb.Items.AddRange(items);
				
				// If value is not in the list this leaves nothing selected, so closing the
				// drop-down without a pick keeps the value.
				lb.SelectedItem = value;
				
				// Blocks until the drop-down closes, which lb_SelectedIndexChanged forces on the
				// first pick.
				edSvc.DropDownControl(lb);
				
				// No selection, whether from an unknown starting value or no click, keeps the
				// property's value.
				if(lb.SelectedItem==null) return value;
				
				// Picking the text the value already has returns the original object, so the grid
				// sees no change; any other pick returns the new string.
				if(value!=null)
				{
					if(lb.SelectedItem.ToString().Equals(value.ToString()))
						return value;
					else
						return lb.SelectedItem.ToString();
				}
				else
				{
					return lb.SelectedItem.ToString();
				}
			}
			return value;
		}


		public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context) 
		{
			return false;
		}


		private void lb_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(edSvc != null)
			{
				edSvc.CloseDropDown();
			}
		}
	}

    
    /// <summary>
    /// Grid row pairing a condition expression with an install level. Each setter sets its
    /// serialize flag only when the new value differs, and nothing clears a flag once set. ToString
    /// returns the condition so the grid shows it as the row's text, and that text is null until
    /// Condition is first assigned.
    /// </summary>
    public class ObjCond : GridObject
    {
        private string _condition;
        private int _level;

        public ObjCond()
        {
        }

        /// <summary>
        /// Indicates whether the Condition property should be persisted.
        /// </summary>
        private bool shouldSerializeCondition = false;
        /// <summary>
        /// Indicates whether the Level property should be persisted.
        /// </summary>
        private bool shouldSerializeLevel = false;

        #region Properties

        #region Misc

        [TypeConverter(typeof(ConditionTypeConverter)), Editor(typeof(ConditionTypeEditor), typeof(UITypeEditor))]
        [Category("Condition Properties"),
        Description("The condition that must be met. The condition should not contain references to the installed state of any feature or component.")]
        public string Condition
        {
            get
            {
                return _condition;
            }

            set
            {
                // Assigning the current value again leaves the flag as it was, so a property stays
                // unpersisted until it really changes.
                if (value != _condition)
                {
                    _condition = value;
                    shouldSerializeCondition = true;
                }
            }
        } // End property Condition

        [Category("Condition Properties"), DefaultValue(0), FriendlyDisplayName("Install level"),
        Description("The install level to assign to the feature if the condition is True.")]
        public int Level
        {
            get
            {
                return _level;
            }

            set
            {
                if (value != _level)
                {
                    _level = value;
                    shouldSerializeLevel = true;
                }
            }
        } // End property Level

        #endregion

        #endregion

        #region ShouldSerializeXXXXX methods

        /// <summary>
        /// Found by name through the ShouldSerialize pattern; returning false keeps Condition out
        /// of persistence and shows it as unchanged in the grid.
        /// </summary>
        public bool ShouldSerializeCondition()
        {
            return shouldSerializeCondition;
        }

        public bool ShouldSerializeLevel()
        {
            return shouldSerializeLevel;
        }

        #endregion

        public override string ToString()
        {
            return _condition;
        }
    } // End class ObjCond

	/// <summary>
	/// Provides an editor for selecting a COM class defined in the project.
	/// </summary>
	public class ComClassTypeEditor : UITypeEditor
	{
		private IWindowsFormsEditorService edSvc = null;


		public ComClassTypeEditor() : base()
		{
			
		}


		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}


		/// <summary>
		/// Unlike the control editor, this always shows the drop-down, even when the Class table is
		/// empty.
		/// </summary>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if(edSvc != null) 
			{
				ListBox lb = new ListBox();
				// The blank first entry lets the user clear the property; picking it returns an
				// empty string.
				lb.Items.Add("");
				lb.SelectedIndexChanged += new EventHandler(lb_SelectedIndexChanged);
                       
				// Sized to the table's row count, filled in row order with the text of column 0.
				object[] items = new object[Utility.CurrentProject.Tables["Class"].Rows.Count];

				int i=0;
				foreach(DataRow row in Utility.CurrentProject.Tables["Class"].Rows)
				{
					items[i] = row[0].ToString();
					i++;
				}

				lb.Items.AddRange(items);
				
				lb.SelectedItem = value;
				
				edSvc.DropDownControl(lb);
				
				if(lb.SelectedItem==null) return value;
				
				if(value!=null)
				{
					if(lb.SelectedItem.ToString().Equals(value.ToString()))
						return value;
					else
						return lb.SelectedItem.ToString();
				}
				else
				{
					return lb.SelectedItem.ToString();
				}
			}
			return value;
		}


		public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context) 
		{
			return false;
		}

		private void lb_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(edSvc != null)
			{
				edSvc.CloseDropDown();
			}
		}
	}
	#endregion

    /// <summary>
    /// Summary description for LocalizedRtfEditor.
    /// </summary>
    public class LocalizedRtfEditor : NETXP.Forms.Dialog
    {
        private System.Windows.Forms.Label ctlLabel;
        private System.Windows.Forms.CheckBox ctlChkLocalize;
        private System.Windows.Forms.GroupBox ctlGroupBox;
        private System.Windows.Forms.Label ctlStringIDLabel;
        private System.Windows.Forms.ComboBox ctlStringIDCombo;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private RichTextBox ctlRtfBox;
        private NETXP.Controls.XPButton ctlBtnLoad;
        private System.Windows.Forms.OpenFileDialog cmpOpenRTF;

        private LocalizableString data;
        /// <summary>
        /// Setting Data refills every control, so assign it only after construction has run
        /// InitializeComponent. After OK the getter returns a new object built by DoValidate, not
        /// the one passed in.
        /// </summary>
        public LocalizableString Data
        {
            get
            {
                return data;
            }
            set
            {
                data = value;
                PopulateData();
            }
        }

        public LocalizedRtfEditor()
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
            if ( disposing )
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LocalizedRtfEditor));
            this.ctlLabel = new System.Windows.Forms.Label();
            this.ctlChkLocalize = new System.Windows.Forms.CheckBox();
            this.ctlGroupBox = new System.Windows.Forms.GroupBox();
            this.ctlStringIDCombo = new System.Windows.Forms.ComboBox();
            this.ctlStringIDLabel = new System.Windows.Forms.Label();
            this.ctlRtfBox = new System.Windows.Forms.RichTextBox();
            this.ctlBtnLoad = new NETXP.Controls.XPButton();
            this.cmpOpenRTF = new System.Windows.Forms.OpenFileDialog();
            this.ctlGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // OKBtn
            // 
            this.OKBtn.Image = ((System.Drawing.Image)(resources.GetObject("OKBtn.Image")));
            this.OKBtn.ImageIndex = -1;
            this.OKBtn.Location = new System.Drawing.Point(266, 330);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.TabIndex = 4;
            this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
            // 
            // CancelBtn
            // 
            this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
            this.CancelBtn.Location = new System.Drawing.Point(360, 330);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.TabIndex = 5;
            // 
            // ctlLabel
            // 
            this.ctlLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ctlLabel.Location = new System.Drawing.Point(8, 104);
            this.ctlLabel.Name = "ctlLabel";
            this.ctlLabel.Size = new System.Drawing.Size(440, 24);
            this.ctlLabel.TabIndex = 2;
            this.ctlLabel.Text = "Enter the text in the box below:";
            // 
            // ctlChkLocalize
            // 
            this.ctlChkLocalize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlChkLocalize.Checked = true;
            this.ctlChkLocalize.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ctlChkLocalize.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ctlChkLocalize.Location = new System.Drawing.Point(8, 8);
            this.ctlChkLocalize.Name = "ctlChkLocalize";
            this.ctlChkLocalize.Size = new System.Drawing.Size(440, 24);
            this.ctlChkLocalize.TabIndex = 0;
            this.ctlChkLocalize.Text = "Enable &localization for this string";
            this.ctlChkLocalize.CheckedChanged += new System.EventHandler(this.ctlChkLocalize_CheckedChanged);
            // 
            // ctlGroupBox
            // 
            this.ctlGroupBox.Controls.Add(this.ctlStringIDCombo);
            this.ctlGroupBox.Controls.Add(this.ctlStringIDLabel);
            this.ctlGroupBox.Enabled = false;
            this.ctlGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ctlGroupBox.Location = new System.Drawing.Point(8, 40);
            this.ctlGroupBox.Name = "ctlGroupBox";
            this.ctlGroupBox.Size = new System.Drawing.Size(440, 56);
            this.ctlGroupBox.TabIndex = 1;
            this.ctlGroupBox.TabStop = false;
            this.ctlGroupBox.Text = "Localized String Properties";
            // 
            // ctlStringIDCombo
            // 
            this.ctlStringIDCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlStringIDCombo.Location = new System.Drawing.Point(80, 28);
            this.ctlStringIDCombo.Name = "ctlStringIDCombo";
            this.ctlStringIDCombo.Size = new System.Drawing.Size(352, 21);
            this.ctlStringIDCombo.TabIndex = 1;
            this.ctlStringIDCombo.Text = "IDS_STRING1";
            this.ctlStringIDCombo.TextChanged += new System.EventHandler(this.ctlStringIDCombo_TextChanged);
            this.ctlStringIDCombo.SelectedIndexChanged += new System.EventHandler(this.ctlStringIDCombo_SelectedIndexChanged);
            // 
            // ctlStringIDLabel
            // 
            this.ctlStringIDLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ctlStringIDLabel.Location = new System.Drawing.Point(8, 24);
            this.ctlStringIDLabel.Name = "ctlStringIDLabel";
            this.ctlStringIDLabel.Size = new System.Drawing.Size(72, 23);
            this.ctlStringIDLabel.TabIndex = 0;
            this.ctlStringIDLabel.Text = "String ID:";
            // 
            // ctlRtfBox
            // 
            this.ctlRtfBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlRtfBox.AutoWordSelection = true;
            this.ctlRtfBox.BulletIndent = 10;
            this.ctlRtfBox.HideSelection = false;
            this.ctlRtfBox.Location = new System.Drawing.Point(8, 128);
            this.ctlRtfBox.Name = "ctlRtfBox";
            this.ctlRtfBox.ShowSelectionMargin = true;
            this.ctlRtfBox.Size = new System.Drawing.Size(440, 192);
            this.ctlRtfBox.TabIndex = 3;
            this.ctlRtfBox.Text = "";
            this.ctlRtfBox.WordWrap = false;
            // 
            // ctlBtnLoad
            // 
            this.ctlBtnLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ctlBtnLoad.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ctlBtnLoad.Image = ((System.Drawing.Image)(resources.GetObject("ctlBtnLoad.Image")));
            this.ctlBtnLoad.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ctlBtnLoad.Location = new System.Drawing.Point(8, 328);
            this.ctlBtnLoad.Name = "ctlBtnLoad";
            this.ctlBtnLoad.Size = new System.Drawing.Size(152, 23);
            this.ctlBtnLoad.TabIndex = 6;
            this.ctlBtnLoad.Text = "Load &RTF File . . .";
            this.ctlBtnLoad.Click += new System.EventHandler(this.ctlBtnLoad_Click);
            // 
            // cmpOpenRTF
            // 
            this.cmpOpenRTF.DefaultExt = "rtf";
            this.cmpOpenRTF.Filter = "Rich Text Files (*.rtf)|*.rtf";
            this.cmpOpenRTF.RestoreDirectory = true;
            // 
            // LocalizedRtfEditor
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(458, 360);
            this.Controls.Add(this.ctlBtnLoad);
            this.Controls.Add(this.ctlRtfBox);
            this.Controls.Add(this.ctlGroupBox);
            this.Controls.Add(this.ctlChkLocalize);
            this.Controls.Add(this.ctlLabel);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "LocalizedRtfEditor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Localized Rich Text Editor";
            this.Load += new System.EventHandler(this.LocalizedStringEditor_Load);
            this.Controls.SetChildIndex(this.ctlLabel, 0);
            this.Controls.SetChildIndex(this.ctlChkLocalize, 0);
            this.Controls.SetChildIndex(this.ctlGroupBox, 0);
            this.Controls.SetChildIndex(this.ctlRtfBox, 0);
            this.Controls.SetChildIndex(this.ctlBtnLoad, 0);
            this.Controls.SetChildIndex(this.OKBtn, 0);
            this.Controls.SetChildIndex(this.CancelBtn, 0);
            this.ctlGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Builds a fresh LocalizableString from the controls. ID stays null unless localization is
        /// checked, and Text holds RTF markup rather than plain text. With an ID, the text is also
        /// written to the string table for the default LCID. It returns true in every case.
        /// </summary>
        private bool DoValidate()
        {
            data = new LocalizableString("");
            data.ID = (ctlChkLocalize.Checked) ? ctlStringIDCombo.Text : null;
            data.Text = ctlRtfBox.Rtf;

            if(data.ID != null)
            {
                Utility.SetString(data.ID, Utility.GetDefaultLCID(), data.Text);
            }

            return true;
        }
        /// <summary>
        /// A null Data is treated as a new empty unlocalized string.
        /// </summary>
        private void PopulateData()
        {
            if(data == null)
            {
                data = new LocalizableString("");
            }

            if(data.ID == null)
            {
                ctlChkLocalize.Checked = false;
                // Setting Checked raises CheckedChanged only when the state changes, so calling
                // the handler directly keeps the group box in step even when the box already had
                // that state.
                ctlChkLocalize_CheckedChanged(ctlChkLocalize,EventArgs.Empty);
                ctlRtfBox.Rtf = data.Text;
            }
            else
            {
                ctlChkLocalize.Checked = true;
                ctlChkLocalize_CheckedChanged(ctlChkLocalize,EventArgs.Empty);
                // The order matters. The handler above put a fresh ID from NewStringID into the
                // combo, and this line replaces it with the stored ID. That text change loads any
                // stored string into the RTF box, and the next line then puts data.Text back over
                // it.
                ctlStringIDCombo.Text = data.ID;
                ctlRtfBox.Rtf = data.Text;
            }

            // Populate the combo box...
            if (Utility.CurrentProject.Tables.Contains("ASString")) 
            {
                // Runs on every Data assignment. The Contains check keeps repeated fills from
                // adding an ID twice. Without an ASString table, localization cannot be turned on.
                foreach (DataRow row in Utility.CurrentProject.Tables["ASString"].Rows)
                {
                    if (!ctlStringIDCombo.Items.Contains(row["ASString"].ToString()))
                        ctlStringIDCombo.Items.Add(row["ASString"].ToString());
                }
            }
            else ctlChkLocalize.Enabled = false;
        }

        private void OKBtn_Click(object sender, System.EventArgs e)
        {
            // DialogResult is only set to Cancel when validation fails; otherwise it is left as
            // the button set it.
            if(!DoValidate())
                this.DialogResult = DialogResult.Cancel;
        }

        private void LocalizedStringEditor_Load(object sender, System.EventArgs e)
        {
        
        }

        private void ctlChkLocalize_CheckedChanged(object sender, System.EventArgs e)
        {
            if(ctlChkLocalize.Checked) 
            {
                ctlGroupBox.Enabled = true;
                // Checking the box always replaces the combo text with a newly generated ID.
                // Unchecking keeps the text, but DoValidate ignores it.
                ctlStringIDCombo.Text = Utility.NewStringID();
            } 
            else ctlGroupBox.Enabled = false;
        }

        private void ctlStringIDCombo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Copying the item into Text raises TextChanged, which loads that ID's stored text.
            ctlStringIDCombo.Text = ctlStringIDCombo.SelectedItem.ToString();
        }

        private void ctlStringIDCombo_TextChanged(object sender, System.EventArgs e)
        {
            // Text is replaced only when the ID already has a string for the default LCID, so
            // typing a new ID keeps what is in the box.
            if(Utility.GetString(ctlStringIDCombo.Text, Utility.GetDefaultLCID()) != null)
            {
                ctlRtfBox.Rtf = Utility.GetString(ctlStringIDCombo.Text, Utility.GetDefaultLCID());
            }
        }

        private void ctlBtnLoad_Click(object sender, System.EventArgs e)
        {
            if(cmpOpenRTF.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    // Reads the file as rich text. Argument, IO and access errors are shown in a
                    // message box, and any other exception propagates.
                    ctlRtfBox.LoadFile(cmpOpenRTF.FileName, RichTextBoxStreamType.RichText);
                }
                catch(ArgumentException ex)
                {
                    MessageBox.Show(this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch(System.IO.IOException ex)
                {
                    MessageBox.Show(this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch(UnauthorizedAccessException ex)
                {
                    MessageBox.Show(this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
    }
}
