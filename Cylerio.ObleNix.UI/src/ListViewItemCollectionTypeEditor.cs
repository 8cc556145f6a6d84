/*
 * Edits a list view's items through the modal collection dialog of CollectionEditor and tells
 * listeners afterwards whether anything changed. The collection's dirty flag is reset before the
 * dialog, set by list_Changed on each Changed event while the dialog is open, and read after the
 * handler is removed; a set flag is cleared again and ValueChanged is raised once.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Collection editor for the items of a ListView control (ObjListView.Items); the twin of
	/// ComboBoxItemCollectionTypeEditor.
	/// </summary>
	public class ListViewItemCollectionTypeEditor : CollectionEditor
	{
		public static event EventHandler ValueChanged;
		public ListViewItemCollectionTypeEditor(Type type) : base(type)
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return (UITypeEditorEditStyle.Modal);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			ListViewItemCollection itemscollection = (ListViewItemCollection)value;
			itemscollection.dirty = false;
			itemscollection.Changed += new EventHandler(this.list_Changed);

			itemscollection = (ListViewItemCollection)base.EditValue(context, provider, value);

			itemscollection.Changed -= new EventHandler(this.list_Changed);
			// Closing the dialog without changes leaves dirty false, so no event is raised; with
			// no subscribers the flag is not cleared here.
			if ((ValueChanged != null) && itemscollection.dirty)
			{
				itemscollection.dirty = false;
				ValueChanged(value, EventArgs.Empty);
			}

			return itemscollection;
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return (false);
		}

		void list_Changed(object sender, EventArgs e)
		{
			((ListViewItemCollection)sender).dirty = true;
		}

		protected override void ShowHelp()
		{
			Utility.HtmlHelp(Utility.MainForm.FormObject.Handle, Application.StartupPath + @"\Help.chm::/Files/Reference/Project Explorer/User Interface/forms.htm", Utility.HH_DISPLAY_TOPIC, 0);
		}
	}
}
