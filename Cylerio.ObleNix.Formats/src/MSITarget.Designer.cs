using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
namespace Cylerio.ObleNix.Formats {
	partial class MSITarget : NETXP.Forms.Dialog {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components;

		public MSITarget() : base() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			var resources = new System.Resources.ResourceManager(typeof(MSITarget));
			this.ctlLblChoose = new System.Windows.Forms.Label();
			this.ctlTreeView = new System.Windows.Forms.TreeView();
			this.cmpImageList = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// OKBtn
			// 
			this.OKBtn.Enabled = false;
			this.OKBtn.Image = ((System.Drawing.Image)(resources.GetObject("OKBtn.Image")));
			this.OKBtn.ImageIndex = -1;
			this.OKBtn.Location = new System.Drawing.Point(234, 370);
			this.OKBtn.Name = "OKBtn";
			// 
			// CancelBtn
			// 
			this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
			this.CancelBtn.Location = new System.Drawing.Point(328, 370);
			this.CancelBtn.Name = "CancelBtn";
			// 
			// ctlLblChoose
			// 
			this.ctlLblChoose.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlLblChoose.Location = new System.Drawing.Point(8, 8);
			this.ctlLblChoose.Name = "ctlLblChoose";
			this.ctlLblChoose.Size = new System.Drawing.Size(408, 23);
			this.ctlLblChoose.TabIndex = 2;
			this.ctlLblChoose.Text = "Please choose the file to which the shortcut will point.";
			// 
			// ctlTreeView
			// 
			this.ctlTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.ctlTreeView.HideSelection = false;
			this.ctlTreeView.ImageList = this.cmpImageList;
			this.ctlTreeView.Location = new System.Drawing.Point(8, 32);
			this.ctlTreeView.Name = "ctlTreeView";
			this.ctlTreeView.Size = new System.Drawing.Size(408, 328);
			this.ctlTreeView.Sorted = true;
			this.ctlTreeView.TabIndex = 3;
			this.ctlTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ctlTreeView_AfterSelect);
			// 
			// cmpImageList
			// 
			this.cmpImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.cmpImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.cmpImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImageList.ImageStream")));
			this.cmpImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// MSITarget
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(426, 400);
			this.Controls.Add(this.ctlTreeView);
			this.Controls.Add(this.ctlLblChoose);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "MSITarget";
			this.Text = "Shortcut Target";
			this.Load += new System.EventHandler(this.MSITarget_Load);
			this.Controls.SetChildIndex(this.ctlLblChoose, 0);
			this.Controls.SetChildIndex(this.ctlTreeView, 0);
			this.Controls.SetChildIndex(this.OKBtn, 0);
			this.Controls.SetChildIndex(this.CancelBtn, 0);
			this.ResumeLayout(false);

		}
		#endregion
		private System.Windows.Forms.Label ctlLblChoose;
		public System.Windows.Forms.TreeView ctlTreeView;
		private System.Windows.Forms.ImageList cmpImageList;
	}
}
