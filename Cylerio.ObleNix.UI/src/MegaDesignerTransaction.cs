/*
 * Designer transaction that passes commit and cancel on to its DesignerHost. It calls
 * OnTransactionClosing first and then OnTransactionClosed, with true for commit and false for
 * cancel.
 */
using System.ComponentModel.Design;

namespace Cylerio.ObleNix.UI
{
	public class MegaDesignerTransaction : System.ComponentModel.Design.DesignerTransaction
	{
		private DesignerHost host;

		protected override void OnCommit()
		{
			host.OnTransactionClosing(true);
			host.OnTransactionClosed(true);
		}

		protected override void OnCancel()
		{
			host.OnTransactionClosing(false);
			host.OnTransactionClosed(false);
		}

		public MegaDesignerTransaction(DesignerHost host)
		{
			this.host = host;
		}

		public MegaDesignerTransaction(DesignerHost host, string description) : base(description)
		{
			this.host = host;
		}
	}
}
