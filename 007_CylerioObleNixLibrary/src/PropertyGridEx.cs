using System;
using System.Windows.Forms;

namespace Cylerio.ObleNix.Library
{
	/// <summary>
	/// The property grid of the IDE and its pages: PropertyValueChanged carries the value from
	/// before the edit in OldValue, as on .NET. Mono's grid reads the value after setting it and
	/// hands on the new one there, so the selected item's value is kept when the item or the
	/// object is selected and after each change.
	/// </summary>
	public class PropertyGridEx : PropertyGrid
	{
		private GridItem item;
		private object value;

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
			base.OnPropertyValueChanged(e);
			Keep(SelectedGridItem);
		}

		private void Keep(GridItem selected)
		{
			item = selected;
			value = selected == null ? null : selected.Value;
		}
	}
}
