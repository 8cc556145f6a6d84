using System;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Strongly-typed collection of a requirement's lookup variables (Requirement.EnvVars),
	/// edited in place by ReqEnvVarCollectionEditor. Changed fires on every add, remove, set and
	/// clear; dirty is the editor's own flag.
	/// </summary>
	[Serializable()]
	public class ReqEnvVarCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// Occurs when the collection has changed.
		/// </summary>
		public event EventHandler Changed;

		/// <summary>
		/// Set by ReqEnvVarCollectionEditor while an edit session adds or removes items.
		/// </summary>
		internal bool dirty = false;

		public ReqEnvVarCollection()
		{
		}

		/// <summary>
		/// The typed indexer also tells the collection editor which item type to create.
		/// </summary>
		public ReqEnvVar this[int index]
		{
			get { return (ReqEnvVar)List[index]; }
			set { List[index] = value; }
		}

		public int Add(ReqEnvVar item)
		{
			return List.Add(item);
		}

		public void Remove(ReqEnvVar item)
		{
			if (!List.Contains(item))
				return;
			List.Remove(item);
		}

		public bool Contains(ReqEnvVar item)
		{
			return List.Contains(item);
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

		private void RaiseChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}
	}
}
