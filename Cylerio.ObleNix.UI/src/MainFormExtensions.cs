using System;

using Cylerio.ObleNix.Plugins;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// The one-argument HandleException that the Shortcuts page calls: reports the exception at
	/// the Warning level, which the main form shows as a notice.
	/// </summary>
	public static class MainFormExtensions
	{
		public static void HandleException(this IMainForm mainForm, Exception ex)
		{
			mainForm.HandleException(ex, ErrorLevel.Warning);
		}
	}
}
