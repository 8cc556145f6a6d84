// Part of the NETXP replacement (stubs/NETXP): stands in for NETXP.Library's ListViewSortManager and
// its column comparers (ListViewTextCaseInsensitiveSort, ListViewInt32Sort, ListViewDateSort,
// ListViewVersionSort): a click on a list view's column header sorts the list by that column.
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

namespace NETXP.Library
{
	/// <summary>
	/// Sorts a list view by the column whose header is clicked; a second click on the same column
	/// reverses the order. Each column is compared with the comparer type given for it (one type
	/// serves every column); a comparer type needs a constructor (int column, bool ascending).
	/// </summary>
	public class ListViewSortManager
	{
		private ListView list;
		private Type[] comparers;
		private int column = -1;
		private bool ascending = true;

		public ListViewSortManager(ListView list, Type[] comparers)
		{
			this.list = list;
			this.comparers = comparers;
			list.ColumnClick += new ColumnClickEventHandler(List_ColumnClick);
		}

		public ListViewSortManager(ListView list, Type comparer)
			: this(list, new Type[] { comparer })
		{
		}

		/// <summary>
		/// The column sorted by, -1 before the first click.
		/// </summary>
		public int Column
		{
			get { return column; }
		}

		public SortOrder SortOrder
		{
			get { return column < 0 ? SortOrder.None : (ascending ? SortOrder.Ascending : SortOrder.Descending); }
		}

		private Type ComparerFor(int col)
		{
			if(comparers == null || comparers.Length == 0)
				return typeof(ListViewTextCaseInsensitiveSort);
			if(comparers.Length == 1)
				return comparers[0];
			return col < comparers.Length ? comparers[col] : typeof(ListViewTextCaseInsensitiveSort);
		}

		/// <summary>
		/// Sorts by a column in the given order.
		/// </summary>
		public void Sort(int col, SortOrder order)
		{
			column = col;
			ascending = order != SortOrder.Descending;
			IComparer comparer = (IComparer)Activator.CreateInstance(ComparerFor(col), new object[] { col, ascending });
			list.BeginUpdate();
			try
			{
				list.Sorting = ascending ? SortOrder.Ascending : SortOrder.Descending;
				list.ListViewItemSorter = comparer;
				list.Sort();
			}
			finally
			{
				list.EndUpdate();
			}
		}

		private void List_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			bool asc = e.Column == column ? !ascending : true;
			Sort(e.Column, asc ? SortOrder.Ascending : SortOrder.Descending);
		}
	}

	/// <summary>
	/// Compares two list view rows by the text of one column; a row without that column compares as
	/// empty, and an empty text sorts before any other.
	/// </summary>
	public abstract class ListViewColumnSort : IComparer
	{
		private int column;
		private bool ascending;

		protected ListViewColumnSort(int column, bool ascending)
		{
			this.column = column;
			this.ascending = ascending;
		}

		public int Compare(object x, object y)
		{
			ListViewItem a = x as ListViewItem;
			ListViewItem b = y as ListViewItem;
			if(a == null || b == null)
				return 0;
			string ta = a.SubItems.Count > column ? a.SubItems[column].Text : String.Empty;
			string tb = b.SubItems.Count > column ? b.SubItems[column].Text : String.Empty;
			int result;
			if(ta.Length == 0 || tb.Length == 0)
				result = ta.Length.CompareTo(tb.Length);
			else
				result = OnCompare(ta, tb);
			return ascending ? result : -result;
		}

		/// <summary>
		/// Compares two non-empty texts.
		/// </summary>
		protected abstract int OnCompare(string a, string b);
	}

	/// <summary>
	/// Text, ignoring case.
	/// </summary>
	public class ListViewTextCaseInsensitiveSort : ListViewColumnSort
	{
		public ListViewTextCaseInsensitiveSort(int column, bool ascending)
			: base(column, ascending)
		{
		}

		protected override int OnCompare(string a, string b)
		{
			return String.Compare(a, b, true, CultureInfo.CurrentCulture);
		}
	}

	/// <summary>
	/// Whole numbers; texts that are not numbers sort after them, as text.
	/// </summary>
	public class ListViewInt32Sort : ListViewColumnSort
	{
		public ListViewInt32Sort(int column, bool ascending)
			: base(column, ascending)
		{
		}

		protected override int OnCompare(string a, string b)
		{
			long na, nb;
			bool oka = Int64.TryParse(a.Trim(), NumberStyles.Integer | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out na);
			bool okb = Int64.TryParse(b.Trim(), NumberStyles.Integer | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out nb);
			if(oka && okb)
				return na.CompareTo(nb);
			if(oka != okb)
				return oka ? -1 : 1;
			return String.Compare(a, b, true, CultureInfo.CurrentCulture);
		}
	}

	/// <summary>
	/// Dates and times; texts that are not dates sort after them, as text.
	/// </summary>
	public class ListViewDateSort : ListViewColumnSort
	{
		public ListViewDateSort(int column, bool ascending)
			: base(column, ascending)
		{
		}

		protected override int OnCompare(string a, string b)
		{
			DateTime da, db;
			bool oka = DateTime.TryParse(a, CultureInfo.CurrentCulture, DateTimeStyles.None, out da);
			bool okb = DateTime.TryParse(b, CultureInfo.CurrentCulture, DateTimeStyles.None, out db);
			if(oka && okb)
				return da.CompareTo(db);
			if(oka != okb)
				return oka ? -1 : 1;
			return String.Compare(a, b, true, CultureInfo.CurrentCulture);
		}
	}

	/// <summary>
	/// Version numbers (1.2.10 after 1.2.9); texts that are not versions sort after them, as text.
	/// </summary>
	public class ListViewVersionSort : ListViewColumnSort
	{
		public ListViewVersionSort(int column, bool ascending)
			: base(column, ascending)
		{
		}

		private static Version Parse(string s)
		{
			try
			{
				string t = s.Trim();
				if(t.IndexOf('.') < 0)
					t += ".0";
				return new Version(t);
			}
			catch(Exception)
			{
				return null;
			}
		}

		protected override int OnCompare(string a, string b)
		{
			Version va = Parse(a);
			Version vb = Parse(b);
			if(va != null && vb != null)
				return va.CompareTo(vb);
			if((va != null) != (vb != null))
				return va != null ? -1 : 1;
			return String.Compare(a, b, true, CultureInfo.CurrentCulture);
		}
	}
}
