using System;
using System.Windows.Forms;

namespace Cylerio.ObleNix.Library
{
	/// <summary>
	/// The property grid of the IDE and its pages: PropertyValueChanged carries the value from
	/// before the edit in OldValue, as on .NET. Mono's grid reads the value after setting it and
	/// hands on the new one there, so the selected item's value is kept when the item or the
	/// object is selected and after each change.
	/// Mono's grid also counts an edit as a change only if the value read back is the one given,
	/// so an edit that the object's setter changes raises no PropertyValueChanged: a change of the
	/// selected item's value that the grid does not announce is announced once after it. An
	/// exception thrown by a handler goes to Application.ThreadException, as on .NET, and does not
	/// end the program when the edit was committed by a key.
	/// </summary>
	public class PropertyGridEx : PropertyGrid
	{
		private GridItem item;
		private object value;
		private object[] owners;
		private bool pending;
		private bool raising;
		private bool refreshing;

		/// <summary>
		/// Mono's grid selects its objects again on Refresh, and Mono refreshes a control whenever
		/// it is enabled or disabled, as a modal editor disables the window: the item being edited
		/// stays the one kept.
		/// </summary>
		public override void Refresh()
		{
			refreshing = true;
			try
			{
				base.Refresh();
			}
			finally
			{
				refreshing = false;
			}
		}

		protected override void OnSelectedGridItemChanged(SelectedGridItemChangedEventArgs e)
		{
			Keep(e.NewSelection);
			base.OnSelectedGridItemChanged(e);
		}

		protected override void OnSelectedObjectsChanged(EventArgs e)
		{
			Keep(SelectedGridItem);
			base.OnSelectedObjectsChanged(e);
		}

		protected override void OnPropertyValueChanged(PropertyValueChangedEventArgs e)
		{
			if (e.ChangedItem == item && Object.Equals(e.OldValue, e.ChangedItem.Value))
				e = new PropertyValueChangedEventArgs(e.ChangedItem, value);
			pending = false;
			raising = true;
			try
			{
				base.OnPropertyValueChanged(e);
			}
			catch (Exception x)
			{
				Application.OnThreadException(x);
			}
			finally
			{
				raising = false;
			}
			Keep(SelectedGridItem);
		}

		private void Keep(GridItem selected)
		{
			if (refreshing)
				return;
			if (owners != null)
				foreach (object owner in owners)
					if (owner != null)
						item.PropertyDescriptor.RemoveValueChanged(owner, new EventHandler(ValueChanged));
			item = selected;
			value = selected == null ? null : selected.Value;
			owners = null;
			if (selected == null || selected.PropertyDescriptor == null)
				return;
			// The object that owns the item: the selected objects, or the value of the property
			// the item is nested in.
			owners = selected.Parent != null && selected.Parent.GridItemType == GridItemType.Property ? new object[] { selected.Parent.Value } : SelectedObjects;
			foreach (object owner in owners)
				if (owner != null)
					selected.PropertyDescriptor.AddValueChanged(owner, new EventHandler(ValueChanged));
		}

		private void ValueChanged(object sender, EventArgs e)
		{
			// Values that the handlers set are not edits in the grid.
			if (pending || raising || !IsHandleCreated)
				return;
			pending = true;
			GridItem changed = item;
			object old = value;
			BeginInvoke((MethodInvoker)delegate
			{
				if (pending)
					OnPropertyValueChanged(new PropertyValueChangedEventArgs(changed, old));
			});
		}
	}
}
