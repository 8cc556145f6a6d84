// Part of the NETXP replacement (stubs/NETXP): stands in for NETXP.Components.FlagsEditor, the
// property-grid editor of a [Flags] enum value: a drop-down list with a check box per flag.
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace NETXP.Components
{
	/// <summary>
	/// Edits a flags value in a drop-down of check boxes, one per named single-bit value.
	/// </summary>
	public class FlagsEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService service = provider != null ? (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService)) : null;
			if(service == null || value == null)
				return value;
			Type type = value.GetType();
			if(!type.IsEnum)
				return value;
			long current = Convert.ToInt64(value);
			CheckedListBox list = new CheckedListBox();
			list.CheckOnClick = true;
			list.BorderStyle = BorderStyle.None;
			Array values = Enum.GetValues(type);
			foreach(object v in values)
			{
				long bits = Convert.ToInt64(v);
				if(bits == 0 || (bits & (bits - 1)) != 0)
					continue;
				list.Items.Add(new Flag(Enum.GetName(type, v), bits), (current & bits) == bits);
			}
			list.Height = Math.Min(list.ItemHeight * (list.Items.Count + 1), 300);
			service.DropDownControl(list);
			long result = current;
			for(int i = 0; i < list.Items.Count; i++)
			{
				Flag f = (Flag)list.Items[i];
				if(list.GetItemChecked(i))
					result |= f.Bits;
				else
					result &= ~f.Bits;
			}
			list.Dispose();
			return Enum.ToObject(type, result);
		}

		private class Flag
		{
			public string Name;
			public long Bits;

			public Flag(string name, long bits)
			{
				Name = name;
				Bits = bits;
			}

			public override string ToString()
			{
				return Name;
			}
		}
	}
}
