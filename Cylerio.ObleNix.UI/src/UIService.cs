/*
 * Implements the Windows Forms designer UI service by sending every message box and dialog through
 * the main form as owner, with the application's product name as the default caption. Component
 * editors and tool windows are not offered and report false, and SetUIDirty does nothing.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Cylerio.ObleNix.Plugins;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// IUIService of the dialog designer: messages and dialogs are owned by the main form.
	/// </summary>
	public class UIService : IUIService
	{
		private IMainForm mainForm;
		/// <summary>
		/// Styles returns this table itself, so entries a caller adds are seen by later reads.
		/// </summary>
		private Hashtable styles = new Hashtable();

		public UIService(IMainForm mainForm)
		{
			this.mainForm = mainForm;
		}

		public IDictionary Styles
		{
			get { return styles; }
		}

		public bool CanShowComponentEditor(object component) { return false; }
		/// <summary>
		/// A null main form gives a null owner, and messages and dialogs then show without one.
		/// </summary>
		public IWin32Window GetDialogOwnerWindow() { return mainForm == null ? null : mainForm.FormObject; }
		public void SetUIDirty() { }
		public bool ShowComponentEditor(object component, IWin32Window parent) { return false; }
		public DialogResult ShowDialog(Form form) { return form.ShowDialog(GetDialogOwnerWindow()); }
		public void ShowError(string message) { MessageBox.Show(GetDialogOwnerWindow(), message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error); }
		public void ShowError(Exception ex) { ShowError(ex.Message); }
		/// <summary>
		/// Only the given message is shown; the exception's own text is not used.
		/// </summary>
		public void ShowError(Exception ex, string message) { ShowError(message); }
		public void ShowMessage(string message) { MessageBox.Show(GetDialogOwnerWindow(), message, Application.ProductName); }
		public void ShowMessage(string message, string caption) { MessageBox.Show(GetDialogOwnerWindow(), message, caption); }
		public DialogResult ShowMessage(string message, string caption, MessageBoxButtons buttons) { return MessageBox.Show(GetDialogOwnerWindow(), message, caption, buttons); }
		public bool ShowToolWindow(Guid toolWindow) { return false; }
	}
}
