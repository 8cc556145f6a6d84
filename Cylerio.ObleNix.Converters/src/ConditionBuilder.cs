/*
 * A dialog for writing a conditional statement as text, with helper dialogs that insert variables,
 * constants, operators or a nested condition at the caret. Closing with OK runs DoValidate, which
 * writes the text to a temporary file and parses it with a grammar table embedded in this
 * assembly. A rejected parse shows a message and keeps the dialog open. Expression reads and
 * writes the text box directly, so callers set it before ShowDialog and read it afterward.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using NETXP.Win32;
using NETXP.Forms;

namespace Cylerio.ObleNix.Converters
{
	/// <summary>
	/// OKBtn and CancelBtn are not declared here, so they come from the Dialog base class.
	/// </summary>
	public class ConditionBuilder : Dialog
	{
        private Label ctlLabel;
        private NETXP.Controls.XPButton ctlCMVarRef;
        private TextBox ctlTextBox;
        private NETXP.Controls.XPButton ctlCMLiteral;
        private NETXP.Controls.XPButton ctlCMOperator;
        private NETXP.Controls.XPButton ctlCMExpression;
        private NETXP.Controls.XPButton HelpBtn;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// MaxLength on the text box limits typing to 255 characters but does not limit this
        /// setter.
        /// </summary>
        public string Expression
        {
            get { return ctlTextBox.Text; }
            set { ctlTextBox.Text = value; }
        }

		public ConditionBuilder()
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ConditionBuilder));
            this.ctlLabel = new System.Windows.Forms.Label();
            this.ctlCMVarRef = new NETXP.Controls.XPButton();
            this.ctlTextBox = new System.Windows.Forms.TextBox();
            this.ctlCMLiteral = new NETXP.Controls.XPButton();
            this.ctlCMOperator = new NETXP.Controls.XPButton();
            this.ctlCMExpression = new NETXP.Controls.XPButton();
            this.HelpBtn = new NETXP.Controls.XPButton();
            this.SuspendLayout();
            // 
            // OKBtn
            // 
            this.OKBtn.Image = ((System.Drawing.Image)(resources.GetObject("OKBtn.Image")));
            this.OKBtn.ImageIndex = -1;
            this.OKBtn.Location = new System.Drawing.Point(168, 234);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.TabIndex = 6;
            this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
            // 
            // CancelBtn
            // 
            this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
            this.CancelBtn.Location = new System.Drawing.Point(264, 234);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.TabIndex = 7;
            // 
            // ctlLabel
            // 
            this.ctlLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ctlLabel.Location = new System.Drawing.Point(8, 8);
            this.ctlLabel.Name = "ctlLabel";
            this.ctlLabel.Size = new System.Drawing.Size(440, 24);
            this.ctlLabel.TabIndex = 0;
            this.ctlLabel.Text = "Enter a conditional statement below:";
            // 
            // ctlCMVarRef
            // 
            this.ctlCMVarRef.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ctlCMVarRef.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ctlCMVarRef.Location = new System.Drawing.Point(8, 200);
            this.ctlCMVarRef.Name = "ctlCMVarRef";
            this.ctlCMVarRef.Size = new System.Drawing.Size(104, 23);
            this.ctlCMVarRef.TabIndex = 2;
            this.ctlCMVarRef.Text = "Add &Variable";
            this.ctlCMVarRef.Click += new System.EventHandler(this.ctlCMVarRef_Click);
            // 
            // ctlTextBox
            // 
            this.ctlTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlTextBox.Location = new System.Drawing.Point(8, 32);
            this.ctlTextBox.MaxLength = 255;
            this.ctlTextBox.Multiline = true;
            this.ctlTextBox.Name = "ctlTextBox";
            this.ctlTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.ctlTextBox.Size = new System.Drawing.Size(440, 160);
            this.ctlTextBox.TabIndex = 1;
            this.ctlTextBox.Text = "";
            // 
            // ctlCMLiteral
            // 
            this.ctlCMLiteral.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ctlCMLiteral.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ctlCMLiteral.Location = new System.Drawing.Point(120, 200);
            this.ctlCMLiteral.Name = "ctlCMLiteral";
            this.ctlCMLiteral.Size = new System.Drawing.Size(104, 23);
            this.ctlCMLiteral.TabIndex = 3;
            this.ctlCMLiteral.Text = "Add &Constant";
            this.ctlCMLiteral.Click += new System.EventHandler(this.ctlCMLiteral_Click);
            // 
            // ctlCMOperator
            // 
            this.ctlCMOperator.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ctlCMOperator.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ctlCMOperator.Location = new System.Drawing.Point(232, 200);
            this.ctlCMOperator.Name = "ctlCMOperator";
            this.ctlCMOperator.Size = new System.Drawing.Size(104, 23);
            this.ctlCMOperator.TabIndex = 4;
            this.ctlCMOperator.Text = "Add &Operator";
            this.ctlCMOperator.Click += new System.EventHandler(this.ctlCMOperator_Click);
            // 
            // ctlCMExpression
            // 
            this.ctlCMExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ctlCMExpression.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ctlCMExpression.Location = new System.Drawing.Point(344, 200);
            this.ctlCMExpression.Name = "ctlCMExpression";
            this.ctlCMExpression.Size = new System.Drawing.Size(104, 23);
            this.ctlCMExpression.TabIndex = 5;
            this.ctlCMExpression.Text = "Add E&xpression";
            this.ctlCMExpression.Click += new System.EventHandler(this.ctlCMExpression_Click);
            // 
            // HelpBtn
            // 
            this.HelpBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.HelpBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.HelpBtn.Image = ((System.Drawing.Image)(resources.GetObject("HelpBtn.Image")));
            this.HelpBtn.Location = new System.Drawing.Point(360, 234);
            this.HelpBtn.Name = "HelpBtn";
            this.HelpBtn.Size = new System.Drawing.Size(88, 23);
            this.HelpBtn.TabIndex = 8;
            this.HelpBtn.Text = "&Help";
            this.HelpBtn.Click += new System.EventHandler(this.HelpBtn_Click);
            // 
            // ConditionBuilder
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(458, 264);
            this.Controls.Add(this.HelpBtn);
            this.Controls.Add(this.ctlCMExpression);
            this.Controls.Add(this.ctlCMOperator);
            this.Controls.Add(this.ctlCMLiteral);
            this.Controls.Add(this.ctlTextBox);
            this.Controls.Add(this.ctlCMVarRef);
            this.Controls.Add(this.ctlLabel);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "ConditionBuilder";
            this.StartPosition = System.Windows.Forms.FormStartPosition.WindowsDefaultLocation;
            this.Text = "Condition Builder";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ConditionBuilder_Closing);
            this.Controls.SetChildIndex(this.ctlLabel, 0);
            this.Controls.SetChildIndex(this.ctlCMVarRef, 0);
            this.Controls.SetChildIndex(this.ctlTextBox, 0);
            this.Controls.SetChildIndex(this.OKBtn, 0);
            this.Controls.SetChildIndex(this.CancelBtn, 0);
            this.Controls.SetChildIndex(this.ctlCMLiteral, 0);
            this.Controls.SetChildIndex(this.ctlCMOperator, 0);
            this.Controls.SetChildIndex(this.ctlCMExpression, 0);
            this.Controls.SetChildIndex(this.HelpBtn, 0);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Returns true when the text is empty or the parser accepts it; otherwise it notifies the
        /// user and returns false.
        /// </summary>
        private bool DoValidate()
        {
            // empty is ok (unconditional)
            if (this.Expression != null && this.Expression.Length > 0)
            {
                // The parser reads from a file path, so the text goes through a temporary file
                // that is deleted after parsing.
                string strTempFile = System.IO.Path.GetTempFileName();

                System.IO.StreamWriter write = new System.IO.StreamWriter(strTempFile, false);

                write.Write(this.Expression);
                write.Close();

                // create an instance of the Parser object
                Cylerio.Parser.Parser parser = new Cylerio.Parser.Parser(
                    System.Reflection.Assembly.GetAssembly(this.GetType()).GetManifestResourceStream(
                        "Cylerio.ObleNix.Converters.Condition.cgt"));

                // open the source file

                parser.OpenFile(strTempFile);

                // parse the source file

                Cylerio.Parser.ParseMessage parseResult = parser.Parse();

                // Reduction and TokenRead are intermediate steps; the loop stops on the first
                // other message, either Accept or a failure reported below.
                while (parseResult == Cylerio.Parser.ParseMessage.Reduction ||
                    parseResult == Cylerio.Parser.ParseMessage.TokenRead)

                parseResult = parser.Parse();

                parser.CloseFile();

                System.IO.File.Delete(strTempFile);

                if (parseResult == Cylerio.Parser.ParseMessage.Accept)
                    return true;

                NETXP.Library.Msg.Notify(this, Application.ProductName, parseResult.ToString() + ": The conditional statement is invalid.");
                return false;
            }

            return true;
        }

        private void OKBtn_Click(object sender, System.EventArgs e)
        {
        }

        private void ctlCMVarRef_Click(object sender, System.EventArgs e)
        {
            // Each helper inserts its Expression at the caret without replacing a selection: text
            // "A" with the caret at 1 plus " AND " gives "A AND ".
            CndAddVarRef frm = new CndAddVarRef();
            if (frm.ShowDialog(this) == DialogResult.OK)
                ctlTextBox.Text = ctlTextBox.Text.Insert(ctlTextBox.SelectionStart, frm.Expression);
        }

        private void ctlCMLiteral_Click(object sender, System.EventArgs e)
        {
            CndAddLiteral frm = new CndAddLiteral();
            if (frm.ShowDialog(this) == DialogResult.OK)
                ctlTextBox.Text = ctlTextBox.Text.Insert(ctlTextBox.SelectionStart, frm.Expression);
        }

        private void ctlCMOperator_Click(object sender, System.EventArgs e)
        {
            CndAddOperator frm = new CndAddOperator();
            if (frm.ShowDialog(this) == DialogResult.OK)
                ctlTextBox.Text = ctlTextBox.Text.Insert(ctlTextBox.SelectionStart, frm.Expression);
        }

        private void ctlCMExpression_Click(object sender, System.EventArgs e)
        {
            // A nested builder's result is wrapped in parentheses, so "B OR C" goes in as "(B OR
            // C)".
            ConditionBuilder frm = new ConditionBuilder();
            if (frm.ShowDialog(this) == DialogResult.OK)
                ctlTextBox.Text = ctlTextBox.Text.Insert(ctlTextBox.SelectionStart, "(" + frm.Expression + ")");
        }

        /// <summary>
        /// Only an OK close is checked; a failed check sets the result back to Cancel and cancels
        /// the close so the text can be corrected.
        /// </summary>
        private void ConditionBuilder_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK)
                if (!DoValidate())
                {
                    this.DialogResult = DialogResult.Cancel;
                    e.Cancel = true;
                }
        }

        private void HelpBtn_Click(object sender, System.EventArgs e)
        {
            // Hands the help address to the shell, which opens it with its default handler.
            System.Diagnostics.Process.Start("http://msdn.microsoft.com/library/default.asp?url=/library/en-us/msi/setup/conditional_statement_syntax.asp");
        }
	}
}
