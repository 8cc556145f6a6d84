/*
 * Lets a property grid pick a ProgId from a drop-down list. The list holds a blank entry followed
 * by the first column of every row in the current project's ProgId table. EditValue stores the
 * editor service in edSvc, shows the ListBox and waits. A selection change fires
 * lb_SelectedIndexChanged, which closes the drop-down through edSvc so that EditValue can return
 * the choice.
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

	public class ProgIdTypeEditor : System.Drawing.Design.UITypeEditor
	{
		IWindowsFormsEditorService edSvc = null;

		public ProgIdTypeEditor()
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
				// The blank entry at index 0 lets the user clear the value. Picking it selects the
				// empty string, which is not null, so "" is returned unless the current value's
				// text is already empty.
				lb.Items.Add("");
				// The array is sized to the row count and filled in row order, so every entry goes
				// in with one AddRange. Duplicate texts are kept.
				object[]	progIds = new object[Utility.CurrentProject.Tables["ProgId"].Rows.Count];
				int			index = 0;

				foreach(System.Data.DataRow row in Utility.CurrentProject.Tables["ProgId"].Rows)
				{
					progIds[index] = row[0].ToString();
					index++;
				}
				lb.Items.AddRange(progIds);
				lb.SelectedItem = value;

				edSvc.DropDownControl(lb);
				
				// Nothing selected, even after a pick of nothing, keeps the property's value.
				if (lb.SelectedItem == null)
				{
					return value;
				}
				else
				{
					if(value != null)
					{
						if(lb.SelectedItem.ToString().Equals(value.ToString()))
						{
							return value;
						}
						else
						{
							return lb.SelectedItem.ToString();
						}
					}
					else
					{
						return lb.SelectedItem.ToString();
					}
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
