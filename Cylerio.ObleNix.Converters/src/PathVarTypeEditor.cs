/*
 * Opens a folder browser to pick a path variable's value and returns the chosen folder with a
 * trailing backslash. Cancelling returns the original value, not the empty string used when
 * starting from null.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using NETXP.Library;

namespace Cylerio.ObleNix.Converters
{
    public class PathVarTypeEditor : UITypeEditor
    {
        public PathVarTypeEditor()
        {
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // A null value starts from an empty path.
            string str = value == null ? string.Empty : value.ToString();

            // BIF_RETURNONLYFSDIRS limits the choice to file-system folders, and BIF_USENEWUI asks
            // for the newer dialog style.
            if (NETXP.Library.Utility.BrowseForFolder(null, ref str,
                "Select a path to assign to this path variable.", BrowseFlags.BIF_USENEWUI | BrowseFlags.BIF_RETURNONLYFSDIRS))
            {
                // Either slash counts as an ending, so "C:\Tools" becomes "C:\Tools\" while
                // "C:\Tools/" stays as it is.
                if (!str.EndsWith("\\") && !str.EndsWith("/"))
                    str += "\\";

                return str;
            }

            return value;
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
         return false;
        }

    }
}
