/*
 * Gives a property-grid drop-down of the names in the current project's "Icon" table, followed by
 * a blank entry and an entry for adding an icon from a file. Picking an item closes the list
 * through the stored edSvc field. A name or the blank becomes the new text value, while the add
 * entry passes the current value to IconEditor and returns what it produces. No selection, a
 * cancelled add or an unchanged name keeps the old value object.
 */
using System;
using System.Drawing;
using System.Data;
using System.ComponentModel;
using System.Drawing.Design;

namespace Cylerio.ObleNix.Converters
{
    public class IconTypeEditor : UITypeEditor
    {
        private System.Windows.Forms.Design.IWindowsFormsEditorService edSvc;

        public IconTypeEditor()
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
                System.Windows.Forms.ListBox lb = new System.Windows.Forms.ListBox();

                lb.SelectedIndexChanged += new EventHandler(lb_SelectedIndexChanged);

                foreach (DataRow dr in Library.Utility.CurrentProject.Tables["Icon"].Rows)
                    lb.Items.Add(dr[0].ToString());

                // These two entries follow the table rows, so they always sit at the end of the
                // list.
                lb.Items.Add("");
                lb.Items.Add("< Add Icon From File... >");
                
                lb.Width = 400;
                lb.SelectedItem = value;

                edSvc.DropDownControl(lb);

                // No selection keeps the property's value.
                if (lb.SelectedItem == null)
                    return value;

                // Add new icon from file
                if (lb.SelectedItem.ToString().Equals("< Add Icon From File... >"))
                {
                    // Reached only through the text match above, so that label and the one added
                    // to the list must stay identical.
                    IconEditor editor = new IconEditor();
                    object obj = editor.EditValue(value);
                    // A null result from IconEditor counts as a cancelled add and keeps the old
                    // value.
                    if (obj != null)
                        return obj;
                    else
                        return value;
                }
                else
                {
                    // An equal string returns the original object; the blank entry returns an
                    // empty string.
                    if (value != null)
                        if (lb.SelectedItem.ToString().Equals(value.ToString())) 
                            return value;
                        else
                            return lb.SelectedItem.ToString();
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

        private void lb_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (edSvc != null)
                edSvc.CloseDropDown();
        }
    }
}
