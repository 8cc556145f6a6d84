/*
 * Opens the collection dialog for a ReqEnvVarCollection and reports through the static
 * ValueChanged event when an edit changed something and was not cancelled. EditValue clears dirty
 * state before the dialog and reads it afterwards. CreateCollectionForm hooks the dialog's Cancel
 * button so that a cancelled edit is not reported.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.ComponentModel;
using NETXP.Library;

namespace Cylerio.ObleNix.UI
{
    public class ReqEnvVarCollectionEditor : CollectionEditor
    {
        /// <summary>
        /// Static, so every subscriber hears every edit. The sender is the collection that was
        /// passed to EditValue, which is how subscribers tell their own collection from others.
        /// </summary>
        public static event EventHandler ValueChanged;

        public ReqEnvVarCollectionEditor() : base(typeof(ReqEnvVarCollection)) { }

        protected override void ShowHelp()
        {
            return;
        }

        private bool cancelClicked = false;

        /// <summary>
        /// The Cancel button is found by searching three levels of nested controls for a Button
        /// whose text contains "Cancel". A button placed at any other depth is not hooked.
        /// </summary>
        protected override CollectionForm CreateCollectionForm()
        {
            CollectionForm cf = base.CreateCollectionForm();

            foreach (Control c in cf.Controls)
            {
                foreach (Control c2 in c.Controls)
                {
                    foreach (Control c3 in c2.Controls)
                    {
                        if (c3 is Button && c3.Text.IndexOf("Cancel") >= 0)
                        {
                            (c3 as Button).Click += new EventHandler(ReqEnvVarCollectionEditor_Click);
                        }
                    }
                }
            }

            return cf;
        }

        private void ReqEnvVarCollectionEditor_Click(object sender, EventArgs e)
        {
            cancelClicked = true;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            ReqEnvVarCollection bEnms = (ReqEnvVarCollection)value;

            cancelClicked = false;
            bEnms.dirty = false;
            bEnms.Changed += new EventHandler(list_Changed);
            foreach (ReqEnvVar be in bEnms)
            {
                be.ResetDirty();
            }

            bEnms = (ReqEnvVarCollection)base.EditValue(context, provider, value);

            bEnms.Changed -= new EventHandler(list_Changed);
            foreach (ReqEnvVar be in bEnms)
            {
                // The per-item flags come from the property setters since ResetDirty ran. An item
                // edited in the dialog therefore marks the collection dirty even if the collection
                // itself raised no Changed.
                if (
                    be.ShouldSerializeIsRegVar()
                    || be.ShouldSerializeRegPath()
                    || be.ShouldSerializeValueName()
                    || be.ShouldSerializeVarName()
                    )
                {
                    bEnms.dirty = true;
                }
            }

            if (ValueChanged != null && bEnms.dirty && !cancelClicked)
            {
                bEnms.dirty = false;
                ValueChanged(value, EventArgs.Empty);
            }

            return bEnms;
        }

        private void list_Changed(object sender, EventArgs e)
        {
            ((ReqEnvVarCollection)sender).dirty = true;
        }
    }
}
