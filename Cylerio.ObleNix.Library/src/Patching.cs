/*
 * Exposes UiCreatePatchPackage from PatchWiz.dll through P/Invoke; the private constructor leaves
 * the static call as the only use.
 */
using System;
using System.Runtime.InteropServices;
using Cylerio.ObleNix.Library;
namespace Cylerio.ObleNix.Library
{
	/// <summary>
	/// Handles access of PatchWiz.dll.
	/// </summary>
	public class Patching
	{
		[DllImport("PatchWiz.dll")]
		public static extern int UiCreatePatchPackage
			(string szPcpPath, string szPatchPath, string szLogPath, IntPtr hwndStatus, string szTempFolder, bool fRemoveTempFolderContents);
		private Patching() { }
	}
}
