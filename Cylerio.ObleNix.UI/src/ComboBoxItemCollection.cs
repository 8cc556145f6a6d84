using System;
using System.Collections;

namespace Cylerio.ObleNix.UI
{
	/// <summary>Represents a collection of ComboBoxItem objects.</summary>
	[Serializable]
	public class ComboBoxItemCollection : CollectionBase
	{
		/// <summary>Event handler that is called when the collection is changed.</summary>
		public event EventHandler Changed;

		/// <summary>The object which "owns" the collection.</summary>
		internal ObjBaseCtl myMaster;

		/// <summary>Determines whether the collection has been modified since it was bound.</summary>
		internal bool dirty;

		/// <summary>Constructs a ComboBoxItemCollection.</summary>
		public ComboBoxItemCollection()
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
			base.OnClearComplete();
			// Clear from the base class reaches the Changed event only through this hook.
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
		/// <param name="item">The ComboBoxItem object to add.</param>
		/// <returns>The index of item in the collection.</returns>
		public int Add(ComboBoxItem item)
		{
			// List.Add already runs OnInsertComplete, which raises Changed. This call raises it a
			// second time, so handlers see two events per Add.
			int e = List.Add(item);
			RaiseChanged();
			return e;
		}

		/// <summary>Adds a group of items to the collection.</summary>
		/// <param name="items">A collection of items to add.</param>
		public void AddRange(ComboBoxItem [] items)
		{
			// Each List.Add raises Changed through OnInsertComplete, and one more event follows
			// the loop. A null array throws before anything is added.
			foreach(ComboBoxItem i in items)
				List.Add(i);
			RaiseChanged();
		}

		/// <summary>Removes the element at a specified position in the collection.</summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		public new void RemoveAt(int index)
		{
			// Reading the element first makes a bad index throw before any removal.
			// OnRemoveComplete and the line after both raise Changed.
			ComboBoxItem i = (ComboBoxItem)List[index];
			List.RemoveAt(index);
			RaiseChanged();
		}

		/// <summary>Removes a specific object from the collection.</summary>
		/// <param name="item">The object to remove.</param>
		public void Remove(ComboBoxItem item)
		{
			// Returning early on an absent item avoids raising Changed when nothing was removed.
			if(!List.Contains(item))
				return;
			List.Remove(item);
			RaiseChanged();
		}

		/// <summary>Determines whether a specific object is in the collection.</summary>
		/// <param name="item">The object to locate in the collection.</param>
		/// <returns>True if item is found in the collection; otherwise FALSE.</returns>
		public bool Contains(ComboBoxItem item)
		{
			return List.Contains(item);
		}

		/// <summary>Searches for an object and returns its index.</summary>
		/// <param name="item">The object to locate in the collection.</param>
		/// <returns>The index of item, or -1 if the object is not found in the collection.</returns>
		public int IndexOf(ComboBoxItem item)
		{
			return List.IndexOf(item);
		}

		/// <summary>Gets or sets the ComboBoxItem at the specified index.</summary>
		/// <value>The ComboBoxItem at the index specified as a zero-based index.</value>
		public new ComboBoxItem this[int index]
		{
			get
			{
				// The getter checks the range itself. The setter relies on the underlying list to
				// reject a bad index.
				if( (index < 0) || (index >= Count) )
					throw new ArgumentOutOfRangeException("index", index.ToString(), "Index out of range.");
				return (ComboBoxItem)List[index];
			}
			set
			{
				// OnSetComplete already raises Changed, so this assignment produces two events.
				List[index] = value;
				RaiseChanged();
			}
		}

		/// <summary>Raises the Changed event.</summary>
		public void RaiseChanged()
		{
			// Handlers receive null rather than EventArgs.Empty as the event argument.
			if(Changed != null)
				Changed(this, null);
		}
	}
}
