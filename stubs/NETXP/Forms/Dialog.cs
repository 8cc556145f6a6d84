// Part of the NETXP replacement (stubs/NETXP): stands in for NETXP.Forms.Dialog, the base of the
// project's dialogs: a fixed dialog window with an OK and a Cancel button at the lower right.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NETXP.Controls;

namespace NETXP.Forms
{
	/// <summary>
	/// A modal dialog with OK (DialogResult.OK, the accept button) and Cancel (DialogResult.Cancel,
	/// the cancel button). Subclasses place and label the buttons in their designer code.
	/// </summary>
	public class Dialog : Form
	{
		protected XPButton OKBtn;
		protected XPButton CancelBtn;

		public Dialog()
		{
			this.OKBtn = new XPButton();
			this.CancelBtn = new XPButton();
			this.SuspendLayout();
			this.ClientSize = new Size(400, 300);

			this.OKBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.OKBtn.DialogResult = DialogResult.OK;
			this.OKBtn.Location = new Point(208, 268);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.Size = new Size(88, 24);
			this.OKBtn.TabIndex = 100;
			this.OKBtn.Text = "OK";

			this.CancelBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.CancelBtn.DialogResult = DialogResult.Cancel;
			this.CancelBtn.Location = new Point(304, 268);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.Size = new Size(88, 24);
			this.CancelBtn.TabIndex = 101;
			this.CancelBtn.Text = "Cancel";

			this.Controls.Add(this.OKBtn);
			this.Controls.Add(this.CancelBtn);
			this.AcceptButton = this.OKBtn;
			this.CancelButton = this.CancelBtn;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Mono destroys a modal dialog's window when it closes, and a TreeView without a window answers
		/// SelectedNode with the node set before it had one; callers read the trees after the dialog
		/// closes, so each tree's selection is handed back then, as Windows keeps it.
		/// </summary>
		public new DialogResult ShowDialog(IWin32Window owner)
		{
			Dictionary<TreeView, TreeNode> picked = new Dictionary<TreeView, TreeNode>();
			EventHandler keep = delegate { Keep(this, picked); };
			Closed += keep;
			try
			{
				return base.ShowDialog(owner);
			}
			finally
			{
				Closed -= keep;
				foreach (KeyValuePair<TreeView, TreeNode> p in picked)
					p.Key.SelectedNode = p.Value;
			}
		}

		private static void Keep(Control parent, Dictionary<TreeView, TreeNode> picked)
		{
			foreach (Control c in parent.Controls)
			{
				if (c is TreeView)
					picked[(TreeView)c] = ((TreeView)c).SelectedNode;
				Keep(c, picked);
			}
		}
	}
}
