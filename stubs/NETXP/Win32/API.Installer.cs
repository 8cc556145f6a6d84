// Part of the NETXP replacement (stubs/NETXP/Win32): stands in for the Windows Installer service
// (msi.dll's engine calls), which these machines lack.
using System;
using System.Collections.Generic;

namespace NETXP.Win32
{
	public static partial class API
	{
		internal static List<string[]> SessionProperties(MsiObject db)
		{
			return new List<string[]>();
		}

		internal static void ClosePreview(MsiObject o)
		{
		}
	}
}
