/*
 * A ListView with no added behaviour, given its own toolbox bitmap.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Cylerio.ObleNix.UI
{
	[ToolboxBitmap(typeof(Form), "VolumeCostList.png")]
	public class VolumeCostList : System.Windows.Forms.ListView 
	{
		public VolumeCostList():base()
		{
		}
	}
}
