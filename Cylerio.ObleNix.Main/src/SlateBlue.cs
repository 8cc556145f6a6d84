/*
 * Supplies a fixed palette through the IColorTable interface: the constructor fills one
 * ColorCollection with 44 opaque RGB colors, and the Colors property hands out that collection. No
 * entry carries a name, so an entry is told apart only by its position in the list.
 */
namespace Cylerio.ObleNix.Main
{
using System.Drawing;
using NETXP.Library;

public class SlateBlue : IColorTable
{
	/// <summary>
	/// Created once per instance in the constructor and never replaced.
	/// </summary>
	private ColorCollection	col;

	public SlateBlue()
	{
		col = new ColorCollection();
		// FromArgb with three arguments gives fully opaque colors, for example (216, 224, 236)
		// with alpha 255. Several values repeat at different positions, such as (216, 224, 236) at
		// the first two positions, so removing a duplicate would shift every later entry.
		col.AddRange(new Color[] {
			System.Drawing.Color.FromArgb(216, 224, 236),
			System.Drawing.Color.FromArgb(216, 224, 236),
			System.Drawing.Color.FromArgb(36, 48, 128),
			System.Drawing.Color.FromArgb(84, 112, 192),
			System.Drawing.Color.FromArgb(255, 255, 255),
			System.Drawing.Color.FromArgb(216, 224, 236),
			System.Drawing.Color.FromArgb(240, 240, 240),
			System.Drawing.Color.FromArgb(176, 192, 208),
			System.Drawing.Color.FromArgb(176, 192, 208),
			System.Drawing.Color.FromArgb(255, 255, 255),
			System.Drawing.Color.FromArgb(216, 224, 236),
			System.Drawing.Color.FromArgb(36, 48, 128),
			System.Drawing.Color.FromArgb(84, 112, 192),
			System.Drawing.Color.FromArgb(224, 230, 240),
			System.Drawing.Color.FromArgb(176, 192, 208),
			System.Drawing.Color.FromArgb(176, 192, 208),
			System.Drawing.Color.FromArgb(36, 48, 128),
			System.Drawing.Color.FromArgb(84, 112, 192),
			System.Drawing.Color.FromArgb(176, 192, 224),
			System.Drawing.Color.FromArgb(216, 224, 236),
			System.Drawing.Color.FromArgb(216, 224, 236),
			System.Drawing.Color.FromArgb(136, 160, 208),
			System.Drawing.Color.FromArgb(84, 112, 192),
			System.Drawing.Color.FromArgb(36, 48, 128),
			System.Drawing.Color.FromArgb(255, 255, 255),
			System.Drawing.Color.FromArgb(0, 0, 64),
			System.Drawing.Color.FromArgb(255, 190, 156),
			System.Drawing.Color.FromArgb(255, 158, 104),
			System.Drawing.Color.FromArgb(255, 150, 96),
			System.Drawing.Color.FromArgb(255, 200, 162),
			System.Drawing.Color.FromArgb(255, 220, 180),
			System.Drawing.Color.FromArgb(255, 202, 165),
			System.Drawing.Color.FromArgb(249, 249, 250),
			System.Drawing.Color.FromArgb(35, 46, 78),
			System.Drawing.Color.FromArgb(224, 230, 240),
			System.Drawing.Color.FromArgb(176, 192, 224),
			System.Drawing.Color.FromArgb(216, 224, 236),
			System.Drawing.Color.FromArgb(176, 192, 208),
			System.Drawing.Color.FromArgb(224, 230, 240),
			System.Drawing.Color.FromArgb(176, 192, 224),
			System.Drawing.Color.FromArgb(255, 220, 180),
			System.Drawing.Color.FromArgb(255, 167, 111),
			System.Drawing.Color.FromArgb(255, 150, 96),
			System.Drawing.Color.FromArgb(84, 112, 192)
			});
	}

	/// <summary>
	/// Returns the same collection instance on every call, so any change a caller makes to it shows
	/// up for every other user of this table.
	/// </summary>
	public ColorCollection Colors { get { return col; } }
}

}
