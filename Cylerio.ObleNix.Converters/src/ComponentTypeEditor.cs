/*
 * Lets a property grid pick a value from a drop-down list built from the second column of the
 * current project's FeatureComponents table. EditValue stores the editor service in edSvc, fills
 * and shows a ListBox, then waits. Choosing an entry fires lb_SelectedIndexChanged, which uses
 * that stored service to close the drop-down so that EditValue can return the pick.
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

	public class ComponentTypeEditor : System.Drawing.Design.UITypeEditor
	{
		/// <summary>
		/// Shared by EditValue and the selection handler. It is set again on each EditValue call
		/// before the list is shown.
		/// </summary>
		IWindowsFormsEditorService edSvc = null;

		public ComponentTypeEditor()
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

                foreach (System.Data.DataRow row in Utility.CurrentProject.Tables["FeatureComponents"].Rows)
                {
                    // Contains scans the items added so far, so each text appears once: rows
                    // reading "A", "B", "A" give the list A, B.
                    if (!lb.Items.Contains(row[1].ToString()))
                        lb.Items.Add(row[1].ToString());
                }

				lb.SelectedItem = value;

				edSvc.DropDownControl(lb);
				
				if (lb.SelectedItem == null)
				{
					return value;
				}
				else
				{
					if(value != null)
					{
						// When the chosen text equals the current value's text, the original
						// object is returned instead of a new string.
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
