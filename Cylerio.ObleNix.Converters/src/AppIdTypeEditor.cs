/*
 * Offers a property-grid drop-down of the first-column values of every row in the current
 * project's "AppId" table, after a blank entry. EditValue shows the list through the editor
 * service and blocks until it closes. Picking an item fires lb_SelectedIndexChanged, which closes
 * the drop-down through the edSvc field that EditValue stored. The chosen text becomes the new
 * value, while no selection or an unchanged text returns the old value object.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.Converters
{
    public class AppIdTypeEditor : UITypeEditor
    {
        /// <summary>
        /// Set on each EditValue call and read by the list's change handler, which has no other way
        /// to reach the service.
        /// </summary>
        private System.Windows.Forms.Design.IWindowsFormsEditorService edSvc;

        public AppIdTypeEditor()
        {
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context,
            IServiceProvider provider, object value)
        {
            edSvc = (System.Windows.Forms.Design.IWindowsFormsEditorService)
                provider.GetService(typeof
                (System.Windows.Forms.Design.IWindowsFormsEditorService));

            if (edSvc != null)
            {
                ListBox lb = new ListBox();
                lb.SelectedIndexChanged += new EventHandler(lb_SelectedIndexChanged);

                // The blank item sits at index 0, ahead of the table values, so a value can be
                // cleared.
                lb.Items.Add("");

                // Sized from the row count so each row fills one slot, in table order.
                object[] o = new object[Utility.CurrentProject.Tables["AppId"].Rows.Count];
                int i = 0;

                foreach (DataRow dr in Utility.CurrentProject.Tables["AppId"].Rows)
                {
                    o[i] = dr[0].ToString();
                    i++;
                }

                lb.Items.AddRange(o);

                lb.SelectedItem = value;

                edSvc.DropDownControl(lb);

                // Nothing selected after the drop-down closes keeps the property's value.
                if (lb.SelectedItem == null)
                    return value;

                // Compared as text, so an equal string returns the original object unchanged.
                object obj = (object)lb.SelectedItem.ToString();
                
                // Explicitly clear the property if empty option is selected
                if (value != null)
                    if (obj.ToString().Equals(value.ToString())) 
                        return value;
                    else
                        return lb.SelectedItem.ToString();
                else
                    return lb.SelectedItem.ToString();
            }
            return value;
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return false;
        }

        private void lb_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (edSvc != null)
                edSvc.CloseDropDown();
        }
    }
}
