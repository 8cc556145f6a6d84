/*
 * Formats a parameter name and value as "name=value", e.g. "count=3".
 */
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace Cylerio.Support
{
	public class Parameter
	{
		public static string Describe(string paramname, object paramvalue) 
		{
			return paramname + "=" + paramvalue.ToString();
		}
	}
}
