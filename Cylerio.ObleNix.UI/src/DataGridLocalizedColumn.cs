using System;
using System.Drawing;
using System.Windows.Forms;

using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Converters;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// A column of the MSI Table Editor for a Localized column: a cell holds either plain text or
	/// a "{{@ID}}" reference into ASString. The cell shows the text (with its string ID), and its
	/// button opens the localized string editor, whose result is written back in the same raw
	/// form.
	/// </summary>
	public class DataGridLocalizedColumn : DataGridButtonColumn
	{
		public DataGridLocalizedColumn() : base(new LocalizedCellEditor())
		{
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight) 
		{
			PaintText(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum) 
		{
			PaintText(g, bounds, source, rowNum, SystemBrushes.Window, SystemBrushes.WindowText, false);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
		{
			PaintText(g, bounds, source, rowNum, SystemBrushes.Window, SystemBrushes.WindowText, alignToRight);
		}

		private void PaintText(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			StringFormat format = new StringFormat();
			if (alignToRight) 
			{
				format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
			}
			format.FormatFlags |= StringFormatFlags.NoWrap;
			g.FillRectangle(backBrush, bounds);
			g.DrawString(GetDisplayText(GetColumnValueAtRow(source, rowNum)), this.DataGridTableStyle.DataGrid.Font, foreBrush, bounds, format);
			format.Dispose();
		}

		/// <summary>
		/// The text a cell shows: "{ID} text" for a reference into ASString, the text itself
		/// otherwise, "(null)" for an empty cell.
		/// </summary>
		internal static string GetDisplayText(object value)
		{
			if (value == null || value is DBNull)
				return "(null)";
			try
			{
				return new LocalizableString(value.ToString()).ToString();
			}
			catch (Exception)
			{
				return value.ToString();
			}
		}

		/// <summary>
		/// Opens the localized string editor on the cell's raw value and hands back the raw form
		/// of the result ("{{@ID}}" or the text).
		/// </summary>
		private class LocalizedCellEditor : IDataGridEditor
		{
			public bool DoEdit(ref object val)
			{
				string raw = (val == null || val is DBNull) ? "" : val.ToString();
				LocalizedStringEditor frm = new LocalizedStringEditor();
				frm.Data = new LocalizableString(raw);
				if (frm.ShowDialog() == DialogResult.OK && frm.Data != null)
				{
					val = Utility.GetFieldFromString(frm.Data);
					return true;
				}
				return false;
			}
		}
	}
}
