// Part of the NETXP replacement (stubs/NETXP): stands in for NETXP.Library's colour tables
// (IColorTable, ColorCollection, TableColor, ColorTables, DynamicColorTable), ColorUtil, COLORREF and
// UXTheme, which the renderers and the project's own painting read.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace NETXP.Library
{
	/// <summary>
	/// The slots of a colour table, in the order a table lists its colours.
	/// </summary>
	public enum TableColor
	{
		ControlBar_Gradient_Start,
		ControlBar_Gradient_End,
		CaptionBlueFillBorder,
		CaptionBlueGradientBegin,
		CommandBarToolbar_Gradient_Start,
		CommandBarToolbar_Gradient_End,
		Menu_Background,
		Menu_ImageMargin_Gradient_Start,
		Menu_ImageMargin_Gradient_End,
		MenuStrip_Gradient_Start,
		MenuStrip_Gradient_End,
		Menu_Border,
		CaptionBlueGradientEnd,
		Separator_Light,
		Separator_Dark,
		Grip_Dark,
		CommandBar_Border,
		OverflowButton_Gradient,
		ContentSplitterGradientBegin,
		ContentSplitterGradientEnd,
		Tab_Background,
		Tab_Border,
		DockCaption_Gradient_Start,
		Button_FillGradientBegin,
		DockCaption_Text,
		Text,
		Button_Hot_Gradient_Start,
		Button_Hot_Gradient_End,
		Button_Pressed_Gradient_Start,
		Button_Pressed_Gradient_End,
		Button_Checked_Gradient_Start,
		Button_Checked_Gradient_End,
		Window_Background,
		Button_Hot_Border,
		MenuItem_Selected,
		MenuStripHighlight,
		StatusBar_Gradient_Start,
		StatusBar_Gradient_End,
		Tab_Selected_Gradient_Start,
		Tab_Selected_Gradient_End,
		Tab_Hot,
		ProgressBar_Gradient_Start,
		ProgressBar_Gradient_End,
		DockCaption_Gradient_End
	}

	/// <summary>
	/// The colours of a table, indexed by TableColor (or position).
	/// </summary>
	public class ColorCollection : CollectionBase
	{
		public Color this[TableColor color]
		{
			get { return this[(int)color]; }
			set { this[(int)color] = value; }
		}

		public Color this[int index]
		{
			get
			{
				if(index < 0 || index >= List.Count)
					return Color.Empty;
				return (Color)List[index];
			}
			set { List[index] = value; }
		}

		public int Add(Color color)
		{
			return List.Add(color);
		}

		public void AddRange(Color[] colors)
		{
			foreach(Color c in colors)
				List.Add(c);
		}
	}

	/// <summary>
	/// A colour table: a colour for every TableColor slot.
	/// </summary>
	public interface IColorTable
	{
		ColorCollection Colors { get; }
	}

	/// <summary>
	/// A table computed from a few base colours.
	/// </summary>
	public class ColorTable : IColorTable
	{
		private ColorCollection col = new ColorCollection();

		/// <summary>
		/// Builds the table from the bar colour (light), the caption colour (mid), the border and
		/// text colour (dark) and the highlight of hot and pressed buttons.
		/// </summary>
		public ColorTable(Color light, Color mid, Color dark, Color hot, Color pressed)
		{
			Fill(light, mid, dark, hot, pressed);
		}

		protected ColorTable()
		{
		}

		protected void Fill(Color light, Color mid, Color dark, Color hot, Color pressed)
		{
			col.Clear();
			Color lighter = ColorUtil.BlendColors(light, Color.White, 128);
			Color midLight = ColorUtil.BlendColors(light, mid, 128);
			col.AddRange(new Color[] {
				light,										// ControlBar_Gradient_Start
				midLight,									// ControlBar_Gradient_End
				dark,										// CaptionBlueFillBorder
				mid,										// CaptionBlueGradientBegin
				lighter,									// CommandBarToolbar_Gradient_Start
				light,										// CommandBarToolbar_Gradient_End
				ColorUtil.BlendColors(Color.White, light, 200),	// Menu_Background
				lighter,									// Menu_ImageMargin_Gradient_Start
				midLight,									// Menu_ImageMargin_Gradient_End
				lighter,									// MenuStrip_Gradient_Start
				light,										// MenuStrip_Gradient_End
				dark,										// Menu_Border
				ColorUtil.BlendColors(mid, dark, 128),		// CaptionBlueGradientEnd
				Color.White,								// Separator_Light
				mid,										// Separator_Dark
				mid,										// Grip_Dark
				midLight,									// CommandBar_Border
				mid,										// OverflowButton_Gradient
				mid,										// ContentSplitterGradientBegin
				light,										// ContentSplitterGradientEnd
				light,										// Tab_Background
				mid,										// Tab_Border
				mid,										// DockCaption_Gradient_Start
				dark,										// Button_FillGradientBegin
				Color.White,								// DockCaption_Text
				ColorUtil.BlendColors(dark, Color.Black, 128),	// Text
				ColorUtil.BlendColors(hot, Color.White, 128),	// Button_Hot_Gradient_Start
				hot,										// Button_Hot_Gradient_End
				pressed,									// Button_Pressed_Gradient_Start
				ColorUtil.BlendColors(pressed, hot, 128),	// Button_Pressed_Gradient_End
				ColorUtil.BlendColors(hot, Color.White, 180),	// Button_Checked_Gradient_Start
				ColorUtil.BlendColors(hot, Color.White, 100),	// Button_Checked_Gradient_End
				ColorUtil.BlendColors(Color.White, light, 230),	// Window_Background
				dark,										// Button_Hot_Border
				ColorUtil.BlendColors(hot, Color.White, 100),	// MenuItem_Selected
				midLight,									// MenuStripHighlight
				light,										// StatusBar_Gradient_Start
				midLight,									// StatusBar_Gradient_End
				Color.White,								// Tab_Selected_Gradient_Start
				lighter,									// Tab_Selected_Gradient_End
				hot,										// Tab_Hot
				ColorUtil.BlendColors(hot, pressed, 128),	// ProgressBar_Gradient_Start
				pressed,									// ProgressBar_Gradient_End
				dark										// DockCaption_Gradient_End
				});
		}

		public ColorCollection Colors
		{
			get { return col; }
		}
	}

	/// <summary>
	/// A table computed from the system colours of the moment.
	/// </summary>
	public class DynamicColorTable : ColorTable
	{
		public DynamicColorTable()
		{
			Fill(
				SystemColors.Control,
				ColorUtil.BlendColors(SystemColors.Control, SystemColors.ControlDark, 128),
				SystemColors.ControlDarkDark,
				ColorUtil.BlendColors(SystemColors.Highlight, SystemColors.Window, 70),
				ColorUtil.BlendColors(SystemColors.Highlight, SystemColors.Window, 130));
		}
	}

	/// <summary>
	/// The built-in colour tables.
	/// </summary>
	public sealed class ColorTables
	{
		private static IColorTable office2003;
		private static IColorTable whidbey;
		private static IColorTable dynamic;

		private ColorTables()
		{
		}

		/// <summary>
		/// Blue bars with orange highlights.
		/// </summary>
		public static IColorTable Office2003
		{
			get
			{
				if(office2003 == null)
					office2003 = new ColorTable(Color.FromArgb(196, 218, 250), Color.FromArgb(106, 140, 203), Color.FromArgb(0, 45, 150), Color.FromArgb(255, 211, 142), Color.FromArgb(254, 145, 78));
				return office2003;
			}
		}

		/// <summary>
		/// Light grey-blue bars.
		/// </summary>
		public static IColorTable Whidbey
		{
			get
			{
				if(whidbey == null)
					whidbey = new ColorTable(Color.FromArgb(229, 229, 215), Color.FromArgb(193, 210, 238), Color.FromArgb(49, 106, 197), Color.FromArgb(225, 230, 232), Color.FromArgb(152, 181, 226));
				return whidbey;
			}
		}

		/// <summary>
		/// The system colours.
		/// </summary>
		public static IColorTable Dynamic
		{
			get
			{
				if(dynamic == null)
					dynamic = new DynamicColorTable();
				return dynamic;
			}
		}
	}

	/// <summary>
	/// Colour arithmetic.
	/// </summary>
	public sealed class ColorUtil
	{
		private ColorUtil()
		{
		}

		/// <summary>
		/// Mixes two colours: alpha 0 gives the first, 255 the second.
		/// </summary>
		public static Color BlendColors(Color first, Color second, int alpha)
		{
			if(alpha < 0) alpha = 0;
			if(alpha > 255) alpha = 255;
			int r = (first.R * (255 - alpha) + second.R * alpha) / 255;
			int g = (first.G * (255 - alpha) + second.G * alpha) / 255;
			int b = (first.B * (255 - alpha) + second.B * alpha) / 255;
			return Color.FromArgb(r, g, b);
		}
	}

	/// <summary>
	/// A Win32 COLORREF (0x00BBGGRR) and its conversion to and from Color.
	/// </summary>
	public struct COLORREF
	{
		private int dword;

		public COLORREF(Color color)
		{
			dword = color.R | (color.G << 8) | (color.B << 16);
		}

		public int ColorDWORD
		{
			get { return dword; }
			set { dword = value; }
		}

		public Color GetColor()
		{
			return Color.FromArgb(dword & 0xFF, (dword >> 8) & 0xFF, (dword >> 16) & 0xFF);
		}
	}

	/// <summary>
	/// Whether windows are drawn with visual styles.
	/// </summary>
	public sealed class UXTheme
	{
		private UXTheme()
		{
		}

		public static bool IsThemed
		{
			get { return Application.RenderWithVisualStyles; }
		}
	}
}
