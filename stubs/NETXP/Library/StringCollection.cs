// Part of the NETXP replacement (stubs/NETXP): a string list that raises Changed on every change.
using System;
using System.Collections;

namespace NETXP.Library
{
	public class StringCollection : CollectionBase
	{
		public event EventHandler Changed;

		public string this[int index]
		{
			get { return (string)List[index]; }
			set { List[index] = value; }
		}

		public int Add(string value)
		{
			return List.Add(value);
		}

		protected override void OnInsertComplete(int index, object value) { OnChanged(); }
		protected override void OnRemoveComplete(int index, object value) { OnChanged(); }
		protected override void OnSetComplete(int index, object oldValue, object newValue) { OnChanged(); }
		protected override void OnClearComplete() { OnChanged(); }

		protected virtual void OnChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}
	}
}
