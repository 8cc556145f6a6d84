/*
 * Supplies a drop-down property editor listing control names from the project's Control table for
 * the dialog named in the static ParentDialog, which every instance shares and which must be set
 * before editing; choosing an entry closes the list and becomes the new value.
 */
namespace Cylerio.ObleNix.Converters
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing.Design;
    using System.Windows.Forms.Design;
    using System.Resources;
    using System.Windows.Forms;
    using Cylerio.ObleNix.Library;

    public class ControlTypeEditor : UITypeEditor
    {
        public static string ParentDialog = null;
        /// <summary>
        /// Kept from EditValue so lb_SelectedIndexChanged can close the drop-down that EditValue
        /// opened.
        /// </summary>
        private IWindowsFormsEditorService edSvc;

        public ControlTypeEditor()
        {
        }

        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        { 
            edSvc = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));
            if (edSvc != null) 
            {
                ListBox lb = new ListBox();
                lb.SelectedIndexChanged += new EventHandler(lb_SelectedIndexChanged);
                lb.Items.Add(string.Empty);
                // Doubling single quotes keeps the name a valid DataTable.Select literal, so Bob's
                // becomes Dialog_='Bob''s'; a null name adds nothing to the concatenation, giving
                // Dialog_=''.
                string dialogFilter = ControlTypeEditor.ParentDialog == null ? null : ControlTypeEditor.ParentDialog.Replace("'", "''");
                DataRow[] rows = Utility.CurrentProject.Tables["Control"].Select("Dialog_='" + dialogFilter + "'");
                if (rows != null && rows.Length > 0)
                {
                    object[] controls = new object[rows.Length];
                    int j = 0;
                    foreach(DataRow row in rows)
                    {
                        // Column 1 of each matching row supplies the text shown in the list.
                        controls[j] = row[1].ToString();
                        j++;
                    }
                    lb.Items.AddRange(controls);
                    lb.SelectedItem = value;
                    // Blocks until the list closes, either from a selection or from the user
                    // dismissing it.
                    edSvc.DropDownControl(lb);
                    if (lb.SelectedItem != null)
                    {
                        // Returns the original object when the pick matches it as text, otherwise
                        // the picked string.
                        if (value != null)
                        {
                            if (lb.SelectedItem.ToString().Equals(value.ToString()))
                                return value;
                            else
                                return lb.SelectedItem.ToString();
                        }
                        else
                            return lb.SelectedItem.ToString();
                    }
                    else
                        return value;
                }
            }

            // Reached when there is no editor service or no matching rows, leaving the value
            // unchanged.
            return value;
        }

        public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            return false;
        }

        private void lb_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.edSvc != null)
                this.edSvc.CloseDropDown();
        }
    }
}
