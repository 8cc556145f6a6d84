/*
 * Lets the user pick an icon, executable or library file, copies its bytes into the project's Icon
 * table under a generated name, and returns that name; cancelling returns the incoming value.
 */
namespace Cylerio.ObleNix.Converters
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.IO;
    using System.Resources;
    using System.Windows.Forms;
    using Cylerio.ObleNix.Library;

    public class IconEditor : System.ComponentModel.Component
    {
        public IconEditor()
        {
        }

        public object EditValue(object value)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Icon Files|*.ico;*.exe;*.dll|All Files|*.*";
            ofd.RestoreDirectory = true;
            ofd.Title = "Choose Icon";
            if (value != null)
                ofd.FileName = value.ToString();
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                string ext = Path.GetExtension(ofd.FileName);
                // The key comes from Environment.TickCount, so two picks within the same tick
                // would get the same name.
                string newKey = "ICO_" + Environment.TickCount.ToString();
                string newFilename = newKey + ext;
                BinaryData tvBin = Utility.NewBinary(ofd.FileName);
                Utility.CurrentProject.Tables["Icon"].Rows.Add(new object[] { newFilename, Utility.GetFieldFromBinary(tvBin) });
                // Tells the main form the project changed, once the new row is in place.
                Utility.MainForm.ProjectChanged();
                return newFilename;
            }
            return value;
        }
    }
}
