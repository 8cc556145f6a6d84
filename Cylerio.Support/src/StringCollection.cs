/*
 * Keeps StringItems in order, assigns IDs from a running counter, and raises Changed after a
 * clear, insert, remove or set, and when an item added through Add changes.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;

namespace Cylerio.Support
{
	public class StringCollection : CollectionBase
	{
		/// <summary>
		/// Raised with EventArgs.Empty after each change; Language uses it to run WriteLngx.
		/// </summary>
		public event EventHandler Changed;
		/// <summary>
		/// Next ID to hand out; an item with an explicit ID raises it to ID+1 if that is higher, so adding 7 then a
		/// new item gives 8 even if 8 was free or lower IDs are unused.
		/// </summary>
		private int lastID;

		public StringCollection() : base()
		{
			lastID = 0;
		}

		protected override void OnClearComplete() 
		{
			base.OnClearComplete();
			RaiseChanged();
		}
			
		protected override void OnInsertComplete(int index, object value) 
		{
			base.OnInsertComplete(index, value);
			RaiseChanged();
		}
		
		protected override void OnRemoveComplete(int index, object value) 
		{
			base.OnRemoveComplete(index, value);
			RaiseChanged();
		}
		
		protected override void OnSetComplete(int index, object oldValue, object newValue) 
		{
			base.OnSetComplete(index, oldValue, newValue);
			RaiseChanged();
		}

		protected override void OnInsert(int index, object value) 
		{
			try 
			{
				StringItem castedValue = (StringItem)value;
				// Inserts that bypass Add get their ID here; -1 means unassigned and takes the
				// counter.
				if(castedValue.ID == -1) 
				{
					castedValue.ID = lastID;
					lastID++;
				}
				else 
				{
					// An explicit ID only moves the counter up, never down.
					lastID = Math.Max(lastID, castedValue.ID+1);
				}
				value = castedValue;
				base.OnInsert(index, value);
			}
			catch(Exception exc) { Trace.AddException(exc); }
		}

		public int Add(StringItem item) 
		{
			int index = -1;
			try 
			{
				// After the ID is set, List.Add runs OnInsert, whose else branch leaves lastID as
				// is because it is already at least ID+1.
				if(item.ID == -1) 
				{
					item.ID = lastID;
					lastID++;
				}
				else 
				{
					lastID = Math.Max(lastID, item.ID+1);
				}
				// Only items added through this method forward their own Changed events.
				item.Changed += new EventHandler(item_Changed);
				index = List.Add(item);
				RaiseChanged();
			}
			catch(Exception exc) { Trace.AddException(exc); }
			return index;
		}

		public StringItem Get(int ID) 
		{
			try 
			{
				// Linear search by ID; null when none matches.
				foreach(StringItem si in this.List) 
				{
					if(si.ID == ID) return si;
				}
			}
			catch(Exception exc) { Trace.AddException(exc); }
			return null;
		}

		public StringItem this[int index]
		{
			get { return (StringItem)List[index]; }
			set 
			{
				List[index] = value;
				RaiseChanged();
			}
		}

		private void RaiseChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}

		private void item_Changed(object sender, EventArgs e)
		{
			RaiseChanged();
		}
	}
}
