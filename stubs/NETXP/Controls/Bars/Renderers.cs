// Part of the NETXP replacement (stubs/NETXP): stands in for the look of NETXP's bars: the
// renderers of NETXP.Controls.Bars.CommandBarRenderers (Office2003, OfficeXP) and
// NETXP.Controls.Bars.StatusBarRenderers (Office2003, OfficeXP, WindowsDefault), with the common
// bases the managers hold them by.
using System;
using System.Drawing;
using System.Windows.Forms;
using NETXP.Library;

namespace NETXP.Controls.Bars
{
	/// <summary>
	/// The look of command bars, menus and context menus.
	/// </summary>
	public abstract class CommandBarRenderer
	{
		private ToolStripRenderer renderer;

		/// <summary>
		/// The ToolStrip renderer that draws this look; made anew when the colours change.
		/// </summary>
		internal ToolStripRenderer ToolStripRenderer
		{
			get
			{
				if(renderer == null)
					renderer = CreateToolStripRenderer();
				return renderer;
			}
		}

		protected void Reset()
		{
			renderer = null;
		}

		protected abstract ToolStripRenderer CreateToolStripRenderer();
	}

	/// <summary>
	/// The look of a status bar: the colours of its background, panels and progress panels.
	/// </summary>
	public abstract class StatusBarRenderer
	{
		internal abstract IColorTable Table { get; }

		/// <summary>
		/// False for the plain system look.
		/// </summary>
		internal virtual bool Gradient
		{
			get { return true; }
		}
	}

	/// <summary>
	/// The ProfessionalColorTable that takes its colours from a colour table.
	/// </summary>
	internal class TableColors : ProfessionalColorTable
	{
		private ColorCollection c;

		public TableColors(IColorTable table)
		{
			c = table.Colors;
			this.UseSystemColors = false;
		}

		public override Color ToolStripGradientBegin { get { return c[TableColor.CommandBarToolbar_Gradient_Start]; } }
		public override Color ToolStripGradientMiddle { get { return c[TableColor.CommandBarToolbar_Gradient_End]; } }
		public override Color ToolStripGradientEnd { get { return c[TableColor.CommandBarToolbar_Gradient_End]; } }
		public override Color ToolStripBorder { get { return c[TableColor.CommandBar_Border]; } }
		public override Color ToolStripDropDownBackground { get { return c[TableColor.Menu_Background]; } }
		public override Color ToolStripPanelGradientBegin { get { return c[TableColor.ControlBar_Gradient_Start]; } }
		public override Color ToolStripPanelGradientEnd { get { return c[TableColor.ControlBar_Gradient_End]; } }
		public override Color MenuStripGradientBegin { get { return c[TableColor.MenuStrip_Gradient_Start]; } }
		public override Color MenuStripGradientEnd { get { return c[TableColor.MenuStrip_Gradient_End]; } }
		public override Color MenuBorder { get { return c[TableColor.Menu_Border]; } }
		public override Color MenuItemBorder { get { return c[TableColor.Button_Hot_Border]; } }
		public override Color MenuItemSelected { get { return c[TableColor.MenuItem_Selected]; } }
		public override Color MenuItemSelectedGradientBegin { get { return c[TableColor.Button_Hot_Gradient_Start]; } }
		public override Color MenuItemSelectedGradientEnd { get { return c[TableColor.Button_Hot_Gradient_End]; } }
		public override Color MenuItemPressedGradientBegin { get { return c[TableColor.MenuStrip_Gradient_Start]; } }
		public override Color MenuItemPressedGradientMiddle { get { return c[TableColor.Menu_ImageMargin_Gradient_Start]; } }
		public override Color MenuItemPressedGradientEnd { get { return c[TableColor.Menu_ImageMargin_Gradient_End]; } }
		public override Color ImageMarginGradientBegin { get { return c[TableColor.Menu_ImageMargin_Gradient_Start]; } }
		public override Color ImageMarginGradientMiddle { get { return c[TableColor.Menu_ImageMargin_Gradient_Start]; } }
		public override Color ImageMarginGradientEnd { get { return c[TableColor.Menu_ImageMargin_Gradient_End]; } }
		public override Color ButtonSelectedBorder { get { return c[TableColor.Button_Hot_Border]; } }
		public override Color ButtonSelectedHighlight { get { return c[TableColor.Button_Hot_Gradient_Start]; } }
		public override Color ButtonSelectedGradientBegin { get { return c[TableColor.Button_Hot_Gradient_Start]; } }
		public override Color ButtonSelectedGradientMiddle { get { return c[TableColor.Button_Hot_Gradient_End]; } }
		public override Color ButtonSelectedGradientEnd { get { return c[TableColor.Button_Hot_Gradient_End]; } }
		public override Color ButtonPressedBorder { get { return c[TableColor.Button_Hot_Border]; } }
		public override Color ButtonPressedHighlight { get { return c[TableColor.Button_Pressed_Gradient_Start]; } }
		public override Color ButtonPressedGradientBegin { get { return c[TableColor.Button_Pressed_Gradient_Start]; } }
		public override Color ButtonPressedGradientMiddle { get { return c[TableColor.Button_Pressed_Gradient_End]; } }
		public override Color ButtonPressedGradientEnd { get { return c[TableColor.Button_Pressed_Gradient_End]; } }
		public override Color ButtonCheckedHighlight { get { return c[TableColor.Button_Checked_Gradient_Start]; } }
		public override Color ButtonCheckedGradientBegin { get { return c[TableColor.Button_Checked_Gradient_Start]; } }
		public override Color ButtonCheckedGradientMiddle { get { return c[TableColor.Button_Checked_Gradient_End]; } }
		public override Color ButtonCheckedGradientEnd { get { return c[TableColor.Button_Checked_Gradient_End]; } }
		public override Color CheckBackground { get { return c[TableColor.Button_Checked_Gradient_Start]; } }
		public override Color CheckSelectedBackground { get { return c[TableColor.Button_Hot_Gradient_End]; } }
		public override Color CheckPressedBackground { get { return c[TableColor.Button_Pressed_Gradient_Start]; } }
		public override Color GripDark { get { return c[TableColor.Grip_Dark]; } }
		public override Color GripLight { get { return c[TableColor.Separator_Light]; } }
		public override Color SeparatorDark { get { return c[TableColor.Separator_Dark]; } }
		public override Color SeparatorLight { get { return c[TableColor.Separator_Light]; } }
		public override Color OverflowButtonGradientBegin { get { return c[TableColor.OverflowButton_Gradient]; } }
		public override Color OverflowButtonGradientMiddle { get { return c[TableColor.OverflowButton_Gradient]; } }
		public override Color OverflowButtonGradientEnd { get { return c[TableColor.CaptionBlueGradientEnd]; } }
		public override Color StatusStripGradientBegin { get { return c[TableColor.StatusBar_Gradient_Start]; } }
		public override Color StatusStripGradientEnd { get { return c[TableColor.StatusBar_Gradient_End]; } }
	}
}

namespace NETXP.Controls.Bars.CommandBarRenderers
{
	/// <summary>
	/// Gradient bars in the colours of a colour table (Office 2003 blue unless set).
	/// </summary>
	public class Office2003 : CommandBarRenderer
	{
		private IColorTable colorTable = ColorTables.Office2003;

		public IColorTable ColorTable
		{
			get { return colorTable; }
			set
			{
				colorTable = value != null ? value : ColorTables.Office2003;
				Reset();
			}
		}

		protected override ToolStripRenderer CreateToolStripRenderer()
		{
			ToolStripProfessionalRenderer r = new ToolStripProfessionalRenderer(new TableColors(colorTable));
			r.RoundedEdges = true;
			return r;
		}
	}

	/// <summary>
	/// Flat bars in the system colours.
	/// </summary>
	public class OfficeXP : CommandBarRenderer
	{
		protected override ToolStripRenderer CreateToolStripRenderer()
		{
			ToolStripProfessionalRenderer r = new ToolStripProfessionalRenderer(new TableColors(ColorTables.Dynamic));
			r.RoundedEdges = false;
			return r;
		}
	}
}

namespace NETXP.Controls.Bars.StatusBarRenderers
{
	/// <summary>
	/// A status bar in the colours of a colour table (Office 2003 blue unless set).
	/// </summary>
	public class Office2003 : StatusBarRenderer
	{
		private IColorTable colorTable = ColorTables.Office2003;

		public IColorTable ColorTable
		{
			get { return colorTable; }
			set { colorTable = value != null ? value : ColorTables.Office2003; }
		}

		internal override IColorTable Table
		{
			get { return colorTable; }
		}
	}

	/// <summary>
	/// A status bar in the system colours, with flat gradients.
	/// </summary>
	public class OfficeXP : StatusBarRenderer
	{
		internal override IColorTable Table
		{
			get { return ColorTables.Dynamic; }
		}
	}

	/// <summary>
	/// The plain system status bar.
	/// </summary>
	public class WindowsDefault : StatusBarRenderer
	{
		internal override IColorTable Table
		{
			get { return ColorTables.Dynamic; }
		}

		internal override bool Gradient
		{
			get { return false; }
		}
	}
}
