/*
 * Opens a modal picker for an icon index, preloaded with the image data of the icon that the
 * edited object's Icon property names in the project's "Icon" table. OK returns the picker's
 * IconIndex as an int; Cancel returns the old value.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.Converters
{
    public class IconIndexTypeEditor : UITypeEditor
    {
        public IconIndexTypeEditor()
        {
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            System.Windows.Forms.Design.IWindowsFormsEditorService edSvc = (System.Windows.Forms.Design.IWindowsFormsEditorService)
                provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));

            if (edSvc != null)
            {
                IconIndexPicker frm = new IconIndexPicker();

                try
                {
                    // A missing Icon property or a null value throws here and lands in the empty
                    // catch, so the picker opens without file data.
                    string strIcon = context.Instance.GetType().GetProperty("Icon").GetValue(context.Instance, null).ToString();

                    // Quotes are doubled for the Select filter, so a name a'b becomes Name='a''b';
                    // no matching row makes the [0] index throw.
                    byte[] icondata = new BinaryData((byte[])Utility.CurrentProject.Tables["Icon"].Select("Name='" + strIcon.Replace("'", "''") + "'")[0]["Data"]).Data;
                    frm.FileData = icondata;
                }
                catch(Exception) {}


                // The old value is read as text and parsed as a whole number to preselect it.
                if (value != null)
                    frm.IconIndex = int.Parse(value.ToString());

                if (edSvc.ShowDialog(frm) == System.Windows.Forms.DialogResult.Cancel)
                    return value;
                else
                    return frm.IconIndex;
            }
            return value;
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
         return false;
        }

    }
}
