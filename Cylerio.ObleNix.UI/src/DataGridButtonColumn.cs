/*
 * A DataGrid column that paints every cell with the fixed text "(Click To Change)" and, during
 * editing, lays one shared Button over the active cell. Edit positions and shows the button and
 * records the row and CurrencyManager. A click passes that row's value to the IDataGridEditor by
 * reference and writes the result back. Commit, Abort and ConcedeFocus hide the button again, and
 * SetDataGridInColumn moves the button into the grid's Controls so it can appear there.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cylerio.ObleNix.UI
{
	public class DataGridButtonColumn : DataGridColumnStyle 
	{
		/// <summary>
		/// One button serves all rows; each Edit call only changes its bounds and visibility.
		/// </summary>
		private Button btn;
		private IDataGridEditor editor;
		private CurrencyManager source;
		/// <summary>
		/// Stays -1 until the first Edit; btn_Click reads and writes this row through source.
		/// </summary>
		private int editRow;
		private int xMargin;
		private int yMargin;
		private bool inEdit;

		public DataGridButtonColumn(IDataGridEditor editor) : base()
		{
			this.xMargin = 2;
			this.yMargin = 1;
			this.editRow = -1;
			this.btn = new Button();
			this.btn.FlatStyle = FlatStyle.System;
			this.btn.Text = "&Change...";
			this.btn.Visible = false;
			this.btn.Click += new System.EventHandler(this.btn_Click);
			this.editor = editor;
			this.source = null;
		}

		protected override void Abort(int rowNum) 
		{
			this.HideButton();
			this.EndEdit();
		}

		private void HideButton() 
		{
			// Focus is read before Visible is cleared, so the check reflects whether the button
			// held focus while shown. If it did, focus goes back to the grid when it can take it.
			bool focused = this.btn.Focused;
			this.btn.Visible = false;
			if (focused && DataGridTableStyle != null && DataGridTableStyle.DataGrid != null && DataGridTableStyle.DataGrid.CanFocus) 
			{
				DataGridTableStyle.DataGrid.Focus();
			}
		}

		private void EndEdit() 
		{
			this.inEdit = false;
			Invalidate();
		}

		protected override void ConcedeFocus() 
		{
			this.btn.Visible = false;
		}

		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible) 
		{
			Rectangle temp = bounds;
			if (cellIsVisible)
			{
				// Example: bounds (10,20,100,22) with xMargin 2 and yMargin 1 become
				// (12,22,98,20), so the right edge stays at 110.
				bounds.Offset(this.xMargin, 2 * this.yMargin);
				bounds.Width -= this.xMargin;
				bounds.Height -= 2 * this.yMargin;
				this.btn.Bounds = bounds;
				this.btn.Visible = true;
			} 
			else 
			{
				this.btn.Bounds = temp;
				this.btn.Visible = false;
			}
			this.btn.RightToLeft = this.DataGridTableStyle.DataGrid.RightToLeft;
			this.btn.Focus();
			this.editRow = rowNum;
			this.source = source;
			if (this.btn.Visible) 
			{
				// Only the original cell rectangle is repainted, and only when the button is
				// shown.
				DataGridTableStyle.DataGrid.Invalidate(temp);
			}
			this.inEdit = true;
		}

		protected override void EnterNullValue() 
		{
			// nothing
		}

		protected override int GetMinimumHeight() 
		{
			return this.btn.Height + this.yMargin;
		}

		protected override int GetPreferredHeight(Graphics g, object value)
		{
			int start = 0;
			int num2 = 0;
			string stringValue = value.ToString();
			// Counts lines by searching for CRLF. For "a\r\nb", the first search finds index 1
			// (count 1) and the next returns -1 (count 2), giving 2*FontHeight+1. An empty string
			// skips the loop and returns yMargin.
			while((start != -1) && (start < stringValue.Length))
			{
				start = stringValue.IndexOf("\r\n", start + 1);
				num2++;
			}
			return (this.FontHeight * num2) + this.yMargin;
		}

		protected override Size GetPreferredSize(Graphics g, object value)
		{
			Size size = Size.Ceiling(g.MeasureString(value.ToString(), this.DataGridTableStyle.DataGrid.Font));
			// Adds a margin on both sides plus one pixel.
			size.Width += (this.xMargin * 2) + 1;
			size.Height += this.yMargin + 1;
			return size;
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
			Rectangle textBounds = bounds;
			StringFormat format = new StringFormat();
			if (alignToRight) 
			{
				format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
			}
			format.FormatFlags |= StringFormatFlags.NoWrap;
			// The whole cell is filled before the text area is moved down by 2*yMargin.
			g.FillRectangle(backBrush, textBounds);
			textBounds.Offset(0, 2 * this.yMargin);
			textBounds.Height -= 2 * this.yMargin;
			// The cell's own value is never drawn; every row shows the same prompt.
			g.DrawString("(Click To Change)", this.DataGridTableStyle.DataGrid.Font, foreBrush, textBounds, format);
			format.Dispose();
		}

		protected override void ReleaseHostedControl() 
		{
			if (this.btn.Parent != null) 
			{
				this.btn.Parent.Controls.Remove(this.btn);
			}
		}

		protected override void SetDataGridInColumn(DataGrid value) 
		{
			base.SetDataGridInColumn(value);
			// Removing the button from its old parent first means it sits in at most one grid's
			// Controls.
			if (this.btn.Parent != null) 
			{
				this.btn.Parent.Controls.Remove(this.btn);
			}
			if (value != null) 
			{
				value.Controls.Add(this.btn);
			}
		}

		protected override bool Commit(CurrencyManager dataSource, int rowNum) 
		{
			this.HideButton();
			// Commit always returns true and stores nothing itself; values are written only in
			// btn_Click.
			if (!this.inEdit) 
			{
				return true;
			}
			this.EndEdit();
			return true;
		}

		private void btn_Click(object sender, EventArgs e) 
		{
			object current = this.GetColumnValueAtRow(this.source, this.editRow);
			if (this.editor.DoEdit(ref current) == true)
			{
				// The value is read again and compared by reference, and it is stored only when
				// the editor returned a different object.
				object newValue = this.GetColumnValueAtRow(this.source, this.editRow);
				if (newValue != current)
					this.SetColumnValueAtRow(this.source, this.editRow, current);
			}
		}
	}
}
