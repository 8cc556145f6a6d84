/*
 * Provides two drop-down editors for property-grid string values. SearchTypeEditor offers a blank
 * entry plus the distinct Signature_ values from four locator tables of the current project.
 * AttributeTypeEditor offers a sorted copy of Utility.StandardAttributes. In both, EditValue
 * stores the editor service in a field, builds a ListBox, and preselects the current value. It
 * then shows the list and blocks until the drop-down closes, which the list's SelectedIndexChanged
 * handler triggers through that stored service.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Data;
using Cylerio.ObleNix.Library;
using System.Xml.Serialization;

namespace Cylerio.ObleNix.Converters
{
    public class SearchTypeEditor : UITypeEditor
    {
        /// <summary>
        /// Set on each EditValue call so that lb_SelectedIndexChanged can close the drop-down that
        /// call opened.
        /// </summary>
        private IWindowsFormsEditorService edSvc;

        #region Constructors & destructors
	    public SearchTypeEditor()
	    {
	    }
        #endregion

        #region Overrides
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// When the provider offers no editor service, the value is returned unchanged and no list
        /// is shown.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            //Grab an instance of the IWindowsFormsEditorService service
            edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            if(edSvc != null)
            {
                ListBox lb = new ListBox();
                lb.SelectedIndexChanged += new EventHandler(lb_SelectedIndexChanged);
                // The leading blank entry lets the user clear the property. Choosing it returns ""
                // rather than null.
                lb.Items.Add("");

                // The Contains check keeps each signature once across all four tables, in
                // first-seen order. For example, a signature already listed from CompLocator is
                // skipped when it appears again in RegLocator.
                foreach(DataRow row in Utility.CurrentProject.Tables["CompLocator"].Rows)
                {
                    if(!lb.Items.Contains(row["Signature_"].ToString()))
                        lb.Items.Add(row["Signature_"].ToString());
                }
                foreach(DataRow row in Utility.CurrentProject.Tables["RegLocator"].Rows)
                {
                    if(!lb.Items.Contains(row["Signature_"].ToString()))
                        lb.Items.Add(row["Signature_"].ToString());
                }
                foreach(DataRow row in Utility.CurrentProject.Tables["IniLocator"].Rows)
                {
                    if(!lb.Items.Contains(row["Signature_"].ToString()))
                        lb.Items.Add(row["Signature_"].ToString());
                }
                foreach(DataRow row in Utility.CurrentProject.Tables["DrLocator"].Rows)
                {
                    if(!lb.Items.Contains(row["Signature_"].ToString()))
                        lb.Items.Add(row["Signature_"].ToString());
                }

                //now set the selected item of the list
                lb.SelectedItem = value;

                //Use WindowsFormsEditorService to display a dropdown list
                edSvc.DropDownControl(lb);

                // If nothing is selected when the drop-down closes, this editor returns null,
                // clearing the property.
                if(lb.SelectedItem == null)
                {
                    return null;
                }

                //if value had been a null string("") it will give a false.
                if(value != null)
                {
                    // When the chosen text matches the old value's text, the original object is
                    // returned, so an unchanged pick hands back the same instance.
                    if(lb.SelectedItem.ToString().Equals(value.ToString()))
                        return value;
                    else
                        return lb.SelectedItem.ToString();
                }
                else
                    return lb.SelectedItem.ToString();
            }

            return value;
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return false;
        }
        #endregion

        #region Events
        /// <summary>
        /// Any change of selection ends the DropDownControl call in EditValue, so a single click
        /// both picks and closes.
        /// </summary>
        private void lb_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(edSvc != null)
            {
                edSvc.CloseDropDown();
            }
        }
        #endregion

    }

    public class AttributeTypeEditor : UITypeEditor
    {
        private IWindowsFormsEditorService edSvc;

        #region Constructors & destructors
        public AttributeTypeEditor()
        {
        }
        #endregion

        #region Overrides
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            //Grab an instance of the IWindowsFormsEditorService service
            edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            if(edSvc != null)
            {
                ListBox lb = new ListBox();
                lb.Sorted = true;
                lb.SelectedIndexChanged += new EventHandler(lb_SelectedIndexChanged);

                // The attribute collection is copied into an array through its enumerator and
                // added in one AddRange. Sorted then orders the entries regardless of the
                // collection's order.
                object[] attribs = new object[Utility.StandardAttributes.Count];
                int i = 0;
                foreach(object o in Utility.StandardAttributes)
                {
                    attribs[i] = o;
                    i++;
                }
                lb.Items.AddRange(attribs);
                
                //now set the selected item of the list
                lb.SelectedItem = value;

                //Use WindowsFormsEditorService to display a dropdown list
                edSvc.DropDownControl(lb);

                // Unlike SearchTypeEditor, closing with no selection keeps the old value instead
                // of returning null.
                if(lb.SelectedItem == null)
                {
                    return value;
                }

                //if value had been a null string("") it will give a false.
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

            return value;
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return false;
        }
        #endregion

        #region Events
        private void lb_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(edSvc != null)
            {
                edSvc.CloseDropDown();
            }
        }
        #endregion
    }
}
