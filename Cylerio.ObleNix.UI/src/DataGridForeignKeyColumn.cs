/*
 * Hosts a drop-down list in a DataGrid column so a cell can only take a value drawn from other
 * project tables. When editing starts, Edit fills the combo from each named table and shows it
 * over the cell. Commit then writes the choice back, and Abort restores the value captured at the
 * start. The combo, the edit row, the starting value and the inEdit flag are shared across these
 * calls. Paint draws the cell text itself whenever the combo is not shown.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Data;

using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	public class DataGridForeignKeyColumn : DataGridColumnStyle
	{
		private ComboBox combo;
		private int editRow;
		private object oldValue;
		private int xMargin;
		private int yMargin;
		/// <summary>
		/// Semicolon-separated table names in Utility.CurrentProject whose rows supply the choices.
		/// </summary>
		private string dataTables;
		/// <summary>
		/// One-based column index into those tables' rows; Edit reads row[dataColumn-1].
		/// </summary>
		private int dataColumn;
		/// <summary>
		/// Set at the end of Edit and cleared by EndEdit; Commit writes nothing while it is false.
		/// </summary>
		private bool inEdit;

		public DataGridForeignKeyColumn(string tables, int column) : base()
		{
			xMargin = 2;
			yMargin = 1;
			oldValue = null;
			editRow = -1;

			combo = new ComboBox();
			combo.Visible = false;

			dataTables = tables;
			dataColumn = column;

			combo.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		protected override void Abort(int rowNum)
		{
			RollBack();
			HideComboBox();
			EndEdit();
		}

		private void RollBack()
		{
			// Items are matched by object equality, so this only selects an item equal to the
			// saved string.
			combo.SelectedItem = oldValue;
		}

		private void HideComboBox()
		{
			// Focus is read before hiding, because a hidden control loses it; focus returns to the
			// grid only if the combo held it.
			bool IsInEditOrNavigateMode = combo.Focused;
			combo.Visible = false;
			if (IsInEditOrNavigateMode)
			{
				if (DataGridTableStyle != null) 
					if (DataGridTableStyle.DataGrid != null)
						if (DataGridTableStyle.DataGrid.CanFocus)
							DataGridTableStyle.DataGrid.Focus();
			}
		}

		private void EndEdit()
		{
			inEdit = false;
			Invalidate();
		}
		
		/// <summary>
		/// Only hides the combo; inEdit stays set, so a later Commit still writes the selection.
		/// </summary>
		protected override void ConcedeFocus()
		{
			combo.Visible = false;
		}

		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
		{
			Rectangle originalBounds = bounds;
			
			// The list is rebuilt on each edit, so table changes show up the next time a cell is
			// edited; the blank first item stands for no value.
			combo.Items.Clear();
			combo.Items.Add("");

			foreach (string table in dataTables.Split(';'))
			{
				foreach (DataRow row in Utility.CurrentProject.Tables[table].Rows)
				{
					combo.Items.Add(row[dataColumn-1]);
				}
			}

			combo.SelectedItem = GetColumnValueAtRow(source, rowNum);

			// Typed text selects the item whose ToString matches exactly; with several matches the
			// last one wins.
			if (instantText != null)
			{
				ColumnStartedEditing(combo as Control);
				foreach (object o in combo.Items)
				{
					if (o.ToString().Equals(instantText))
						combo.SelectedItem = o;
				}
			}

			if (cellIsVisible)
			{
				// With margins 2 and 1, bounds (10,20,100,18) become (12,22,98,16).
				bounds.Offset(xMargin, 2*yMargin);
				bounds.Width -= xMargin;
				bounds.Height -= 2*yMargin;
				combo.Bounds = bounds;

				combo.Visible = true;
			}
			else
			{
				combo.Bounds = originalBounds;
				combo.Visible = false;
			}

			combo.RightToLeft = DataGridTableStyle.DataGrid.RightToLeft;
			combo.Focus();

			editRow = rowNum;
			// The blank item is selected when the cell value matches nothing, so SelectedItem is
			// non-null when its text is saved below.
			if (combo.SelectedItem == null)
				combo.SelectedItem = "";
			oldValue = combo.SelectedItem.ToString();

			if (combo.Visible)
				DataGridTableStyle.DataGrid.Invalidate(originalBounds);

			inEdit = true;
		}

		protected override void EnterNullValue()
		{
			if (ReadOnly)
				return;

			if (!combo.Visible)
				return;
			
			combo.SelectedItem = "";
			if ((DataGridTableStyle != null) && (DataGridTableStyle.DataGrid != null))
				ColumnStartedEditing(combo as Control);
		}

		protected override int GetMinimumHeight()
		{
			return combo.PreferredHeight + yMargin;
		}

		protected override int GetPreferredHeight(Graphics g, object value)
		{
			int newLineIndex = 0;
			int newLines = 0;
			// Counts lines by stepping through CRLF pairs: "a\r\nb" gives 2 and "ab" gives 1,
			// while an empty string skips the loop and returns only yMargin.
			string s = value.ToString();
			while (newLineIndex!=-1 && newLineIndex<s.Length)
			{
				newLineIndex = s.IndexOf("\r\n", newLineIndex+1);
				newLines++;
			}
			
			return FontHeight * newLines + yMargin;
		}

		protected override Size GetPreferredSize(Graphics g, object value)
		{
			Size stringSize = Size.Ceiling(g.MeasureString(value.ToString(), DataGridTableStyle.DataGrid.Font));
			stringSize.Width += 2 * xMargin + 1;
			stringSize.Height += yMargin + 1;

			return stringSize;
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			DoPaint(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
		{
			DoPaint(g, bounds, source, rowNum, SystemBrushes.Window, SystemBrushes.WindowText, false);
		}
		
		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
		{
			DoPaint(g, bounds, source, rowNum, SystemBrushes.Window, SystemBrushes.WindowText, alignToRight);
		}

		private void DoPaint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			Rectangle rect = bounds;
			StringFormat format = new StringFormat();
			if (alignToRight)
				format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
			format.FormatFlags |= StringFormatFlags.NoWrap;
					
			// The whole cell is filled first, then the text rectangle is moved down and shortened
			// by 2*yMargin to line up with the combo in Edit.
			g.FillRectangle(backBrush, rect);
			rect.Offset(0, 2*yMargin);
			rect.Height -= 2*yMargin;

			string valStr = GetColumnValueAtRow(source, rowNum).ToString();
			g.DrawString(valStr, DataGridTableStyle.DataGrid.Font, foreBrush ,rect, format);
			format.Dispose();

		}

		protected override void ReleaseHostedControl()
		{
			if (combo.Parent != null)
				combo.Parent.Controls.Remove(combo);
		}

		protected override void SetDataGridInColumn(DataGrid value)
		{
			// The combo moves from its old parent into the new grid's controls so it can be placed
			// over the grid's cells.
			base.SetDataGridInColumn (value);

			if (combo.Parent != null)
				combo.Parent.Controls.Remove(combo);

			if (value != null)
				value.Controls.Add(combo);
		}

		protected override void UpdateUI(CurrencyManager source, int rowNum, string instantText)
		{
			combo.SelectedItem = GetColumnValueAtRow(source, rowNum);
			if (instantText != null)
			{
				foreach (object o in combo.Items)
				{
					if (o.ToString().Equals(instantText))
						combo.SelectedItem = o;
				}
			}
		}

		protected override bool Commit(CurrencyManager dataSource, int rowNum)
		{
			object newValue = null;
			bool success = true;
			// The combo is hidden even when no edit is in progress.
			HideComboBox();
			if (!inEdit)
				return true;

			try
			{	
				newValue = combo.SelectedItem;
				// The blank item, or no selection, is stored as DBNull.
				if ((newValue==null) || (newValue.ToString().Length==0))
					newValue = Convert.DBNull;
				else
					newValue = combo.SelectedItem;
				if (newValue != oldValue)
					SetColumnValueAtRow(dataSource, rowNum, newValue);
			}
			catch (Exception)
			{
				// If writing the value throws, the combo's selection is reset and false is
				// returned, and EndEdit still runs.
				RollBack();
				success = false;
			}
			
			EndEdit();
			return success;
		}

	}
}
