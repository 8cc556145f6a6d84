/*
 * A small panel with two links that set the public Value field and then raise Dismissed. One sets
 * a freshly generated GUID string, the other sets null. A Dismissed listener reads Value after the
 * event.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cylerio.ObleNix.Converters
{
    public class GuidEditor : System.Windows.Forms.UserControl
    {
        private NETXP.Controls.TaskPane.XPLink ctlLinkGenerateGUID;
        private NETXP.Controls.TaskPane.XPLink ctlLinkBlankGUID;

        /// <summary>
        /// Holds the last choice and stays unchanged until a link is clicked.
        /// </summary>
        public string Value;
        public event EventHandler Dismissed;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public GuidEditor()
        {
            // This call is required by the Windows.Forms Designer.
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

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GuidEditor));
            this.ctlLinkGenerateGUID = new NETXP.Controls.TaskPane.XPLink();
            this.ctlLinkBlankGUID = new NETXP.Controls.TaskPane.XPLink();
            this.SuspendLayout();
            // 
            // ctlLinkGenerateGUID
            // 
            this.ctlLinkGenerateGUID.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlLinkGenerateGUID.BackColor = System.Drawing.Color.Transparent;
            this.ctlLinkGenerateGUID.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ctlLinkGenerateGUID.HotForeColor = System.Drawing.SystemColors.HotTrack;
            this.ctlLinkGenerateGUID.Image = ((System.Drawing.Image)(resources.GetObject("ctlLinkGenerateGUID.Image")));
            this.ctlLinkGenerateGUID.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ctlLinkGenerateGUID.Location = new System.Drawing.Point(8, 8);
            this.ctlLinkGenerateGUID.Name = "ctlLinkGenerateGUID";
            this.ctlLinkGenerateGUID.Size = new System.Drawing.Size(136, 16);
            this.ctlLinkGenerateGUID.TabIndex = 0;
            this.ctlLinkGenerateGUID.Text = "Generate GUID";
            this.ctlLinkGenerateGUID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ctlLinkGenerateGUID.Click += new System.EventHandler(this.ctlLinkGenerateGUID_Click);
            // 
            // ctlLinkBlankGUID
            // 
            this.ctlLinkBlankGUID.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlLinkBlankGUID.BackColor = System.Drawing.Color.Transparent;
            this.ctlLinkBlankGUID.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ctlLinkBlankGUID.HotForeColor = System.Drawing.SystemColors.HotTrack;
            this.ctlLinkBlankGUID.Image = ((System.Drawing.Image)(resources.GetObject("ctlLinkBlankGUID.Image")));
            this.ctlLinkBlankGUID.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ctlLinkBlankGUID.Location = new System.Drawing.Point(8, 28);
            this.ctlLinkBlankGUID.Name = "ctlLinkBlankGUID";
            this.ctlLinkBlankGUID.Size = new System.Drawing.Size(136, 16);
            this.ctlLinkBlankGUID.TabIndex = 1;
            this.ctlLinkBlankGUID.Text = "Blank GUID";
            this.ctlLinkBlankGUID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ctlLinkBlankGUID.Click += new System.EventHandler(this.ctlLinkBlankGUID_Click);
            // 
            // GuidEditor
            // 
            this.Controls.Add(this.ctlLinkBlankGUID);
            this.Controls.Add(this.ctlLinkGenerateGUID);
            this.Name = "GuidEditor";
            this.Size = new System.Drawing.Size(150, 56);
            this.ResumeLayout(false);

        }
        #endregion

        private void ctlLinkGenerateGUID_Click(object sender, System.EventArgs e)
        {
            NETXP.Win32.API.GUID g = new NETXP.Win32.API.GUID();
            // UuidCreate fills the Win32 GUID structure, whose parts are copied into a .NET Guid
            // to get its standard hyphenated string form.
            NETXP.Win32.API.UuidCreate(ref g);

            Guid gg = new Guid(g.Data1, g.Data2, g.Data3, g.Data4);

            Value = gg.ToString();

            if (Dismissed != null)
                Dismissed(this, EventArgs.Empty);
        }

        private void ctlLinkBlankGUID_Click(object sender, System.EventArgs e)
        {
            // Blank is represented by null rather than by any GUID string.
            Value = null;

            if (Dismissed != null)
                Dismissed(this, EventArgs.Empty);
        }
    }
}
