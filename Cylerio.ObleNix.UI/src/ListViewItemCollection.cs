using System;
using System.Collections;
using Cylerio.ObleNix.UI.MsiItems;

namespace Cylerio.ObleNix.UI
{
	/// <summary>Represents a collection of ListViewItem objects.</summary>
	[Serializable]
	public class ListViewItemCollection : CollectionBase
	{
		/// <summary>Event handler that is called when the collection is changed.</summary>
		public event EventHandler Changed;

		/// <summary>The object which "owns" the collection.</summary>
		internal ObjBaseCtl myMaster;

		/// <summary>Determines whether the collection has been modified since it was bound.</summary>
		internal bool dirty;

		/// <summary>Constructs a ListViewItemCollection.</summary>
		public ListViewItemCollection()
		{
		}

		/// <summary>Copies the elements of the collection to an array object.</summary>
		/// <param name="array">An array object that is the destination of the copy.</param>
		/// <param name="index">The zero-based array index at which to start copying the collection.</param>
		public void CopyTo(Array array, int index)
		{
			// simply invoke the CopyTo on the base collection class
			List.CopyTo(array, index);
		}

		/// <summary>Called after the collection is cleared.</summary>
		protected override void OnClearComplete()
		{
			// Clear from the base class reaches Changed only through this override.
			base.OnClearComplete();
			RaiseChanged();
		}

		/// <summary>Called after a new object is inserted in the collection.</summary>
		/// <param name="index">The index of the inserted object.</param>
		/// <param name="value">The new object being inserted</param>
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			RaiseChanged();
		}

		/// <summary>Called after an object is removed from the collection.</summary>
		/// <param name="index">The index of the removed object.</param>
		/// <param name="value">The object that was removed from the collection.</param>
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			RaiseChanged();
		}

		/// <summary>Called after setting a new value to an element in the collection.</summary>
		/// <param name="index">The index of the changed element.</param>
		/// <param name="oldValue">The object that is being replaced.</param>
		/// <param name="newValue">The new object that will be placed into this element.</param>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete(index, oldValue, newValue);
			RaiseChanged();
		}

		/// <summary>Adds a new item to the collection.</summary>
		/// <param name="item">The ListViewItem object to add.</param>
		/// <returns>The index of item in the collection.</returns>
		public int Add(ListViewItem item)
		{
			// List.Add already fires OnInsertComplete, which raises Changed. This call raises it
			// again, giving two events.
			int e = List.Add(item);
			RaiseChanged();
			return e;
		}

		/// <summary>Adds a group of items to the collection.</summary>
		/// <param name="items">A collection of items to add.</param>
		public void AddRange(ListViewItem [] items)
		{
			// Changed is raised once per element through OnInsertComplete and once after the loop.
			// A null array throws at once.
			foreach(ListViewItem i in items)
				List.Add(i);
			RaiseChanged();
		}

		/// <summary>Removes the element at a specified position in the collection.</summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		public new void RemoveAt(int index)
		{
			// Reading the element first makes a bad index throw before removal. Changed is raised
			// twice.
			ListViewItem i = (ListViewItem)List[index];
			List.RemoveAt(index);
			RaiseChanged();
		}

		/// <summary>Removes a specific object from the collection.</summary>
		/// <param name="item">The object to remove.</param>
		public void Remove(ListViewItem item)
		{
			// When the item is absent, Changed is not raised.
			if(!List.Contains(item))
				return;
			List.Remove(item);
			RaiseChanged();
		}

		/// <summary>Determines whether a specific object is in the collection.</summary>
		/// <param name="item">The object to locate in the collection.</param>
		/// <returns>True if item is found in the collection; otherwise FALSE.</returns>
		public bool Contains(ListViewItem item)
		{
			return List.Contains(item);
		}

		/// <summary>Searches for an object and returns its index.</summary>
		/// <param name="item">The object to locate in the collection.</param>
		/// <returns>The index of item, or -1 if the object is not found in the collection.</returns>
		public int IndexOf(ListViewItem item)
		{
			return List.IndexOf(item);
		}

		/// <summary>Gets or sets the ListViewItem at the specified index.</summary>
		/// <value>The ListViewItem at the index specified as a zero-based index.</value>
		public new ListViewItem this[int index]
		{
			get
			{
				// Range is checked on get only. A bad index on set is rejected by the underlying
				// list.
				if( (index < 0) || (index >= Count) )
					throw new ArgumentOutOfRangeException("index", index.ToString(), "Index out of range.");
				return (ListViewItem)List[index];
			}
			set
			{
				// OnSetComplete raises Changed too, so a set notifies twice.
				List[index] = value;
				RaiseChanged();
			}
		}

		/// <summary>Raises the Changed event.</summary>
		public void RaiseChanged()
		{
			// Listeners receive null as the event argument.
			if(Changed != null)
				Changed(this, null);
		}
	}
}
