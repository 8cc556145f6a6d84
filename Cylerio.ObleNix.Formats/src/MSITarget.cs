/*
 * Event handlers for the shortcut-target dialog: OK is enabled only while the selected tree node
 * has image index 4, and loading expands the whole tree.
 */
using System;
using System.Windows.Forms;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.Formats {
	public partial class MSITarget : NETXP.Forms.Dialog {
		private void ctlTreeView_AfterSelect(object sender, TreeViewEventArgs e) {
			if(ctlTreeView.SelectedNode != null && ctlTreeView.SelectedNode.ImageIndex == 4) {
				OKBtn.Enabled = true;
			}
			else {
				OKBtn.Enabled = false;
			}
		}

		private void MSITarget_Load(object sender, EventArgs e) {
			NETXP.Library.Utility.FixPropertyGridsAndTreeViews(this);

			// Expand everything.
			ctlTreeView.ExpandAll();

			// A node selected before loading is scrolled into view once the tree has been
			// expanded.
			if(ctlTreeView.SelectedNode != null) {
				ctlTreeView.SelectedNode.EnsureVisible();
			}
		}
	}
}
