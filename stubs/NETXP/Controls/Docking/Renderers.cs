// Part of the NETXP replacement (stubs/NETXP): stands in for NETXP.Controls.Docking.Renderers
// (Office2003, OfficeXP), the look of docking panes and docking tab controls, with their common base.
using System;
using NETXP.Library;

namespace NETXP.Controls.Docking
{
	/// <summary>
	/// The look of pane captions, pane tabs and TabControl headers: a colour table.
	/// </summary>
	public abstract class DockingRenderer
	{
		internal abstract IColorTable ColorTableInUse { get; }

		/// <summary>
		/// Captions with a gradient (else flat).
		/// </summary>
		internal virtual bool Gradient
		{
			get { return true; }
		}
	}
}

namespace NETXP.Controls.Docking.Renderers
{
	/// <summary>
	/// Gradient captions in the colours of a colour table (Office 2003 blue unless set).
	/// </summary>
	public class Office2003 : DockingRenderer
	{
		private IColorTable colorTable = ColorTables.Office2003;

		public IColorTable ColorTable
		{
			get { return colorTable; }
			set { colorTable = value != null ? value : ColorTables.Office2003; }
		}

		internal override IColorTable ColorTableInUse
		{
			get { return colorTable; }
		}
	}

	/// <summary>
	/// Flat captions in the system colours.
	/// </summary>
	public class OfficeXP : DockingRenderer
	{
		internal override IColorTable ColorTableInUse
		{
			get { return ColorTables.Dynamic; }
		}

		internal override bool Gradient
		{
			get { return false; }
		}
	}
}
