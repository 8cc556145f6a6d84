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
			try
			{
				base.OnPropertyValueChanged(e);
			}
			catch (Exception x)
			{
				Application.OnThreadException(x);
			}
			pending = false;
			Keep(SelectedGridItem);
		}

		private void Keep(GridItem selected)
		{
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
			if (pending || !IsHandleCreated)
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
