/*
 * Lets a property grid pick an entry from a drop-down list filled with the first column of every
 * row in the current project's UpgradedImages table. EditValue stores the editor service in edSvc,
 * shows the ListBox and waits until the drop-down closes. Any selection change fires
 * lb_SelectedIndexChanged, which closes it through the stored service, and EditValue then returns
 * the chosen text or the unchanged value.
 */
namespace Cylerio.ObleNix.Converters 
{
	using System;
	using System.Drawing.Design;
	using System.Windows.Forms.Design;
	using System.Windows.Forms;
	using Cylerio.ObleNix.Library;
	using System.ComponentModel;
	using Cylerio.ObleNix;

	public class UpgradedImageEditor : System.Drawing.Design.UITypeEditor
	{
		IWindowsFormsEditorService edSvc = null;

		public UpgradedImageEditor()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			edSvc = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));
			
			if (edSvc != null)
			{
				//Create listbox
				ListBox lb = new ListBox();
				lb.SelectedIndexChanged += new System.EventHandler(this.lb_SelectedIndexChanged);
				// The array is filled in row order for one AddRange, and duplicates are kept. With
				// no blank entry, the value cannot be cleared from this list.
				object[]	upgradedImages = new object[Utility.CurrentProject.Tables["UpgradedImages"].Rows.Count];
				int			index = 0;

				foreach(System.Data.DataRow row in Utility.CurrentProject.Tables["UpgradedImages"].Rows)
				{
					upgradedImages[index] = row[0].ToString();
					index++;
				}
				lb.Items.AddRange(upgradedImages);
				lb.SelectedItem = value;

				edSvc.DropDownControl(lb);
				
				// If the user closes the list without choosing, the value passed in is returned.
				if (lb.SelectedItem == null)
				{
					return value;
				}
				else
				{
					if(value != null)
					{
						if(lb.SelectedItem.ToString().Equals(value.ToString()))
							return value;
						else
							return lb.SelectedItem.ToString();
					}
					else
						return lb.SelectedItem.ToString();
				}
			}
			
			return value;
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return false;
		}
		

		private void lb_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(edSvc != null)
				edSvc.CloseDropDown();
		}
	}
}
