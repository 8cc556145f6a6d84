using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Cylerio.ObleNix.Converters
{
	/// <summary>
	/// Provides a UITypeEditor for the Binary type.
	/// </summary>
	public class BinaryTypeEditor : UITypeEditor 
	{
		/// <summary>
		/// The service is kept in a field so the selection handler can close the drop-down.
		/// </summary>
		private IWindowsFormsEditorService edSvc = null;

		// Displays the UI for value selection. 
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

			if (edSvc != null) 
			{
				ListBox lb = new ListBox();
				lb.SelectedIndexChanged += new EventHandler(lb_SelectedIndexChanged);
				// The leading empty entry lets the user clear the value; picking it returns an
				// empty string.
				lb.Items.Add("");
				object[] binaries = new object[Library.Utility.CurrentProject.Tables["Binary"].Rows.Count];
				int index = 0;
				foreach(System.Data.DataRow drbin in Library.Utility.CurrentProject.Tables["Binary"].Rows)
				{
					// Uses the first column of each Binary row as the listed name.
					binaries[index] = drbin[0].ToString();
					index++;
				}
				lb.Items.AddRange(binaries);
				// Preselects the current value when it matches an item.
				lb.SelectedItem = value;
				// Blocks until the drop-down closes on the first selection change.
				edSvc.DropDownControl(lb);

				// With no selection the property keeps its value.
				if (lb.SelectedItem == null) return value;
				else
				{
					if (value != null) 
					{
						// Returning the original object when the text matches leaves the property
						// as it was.
						if (lb.SelectedItem.ToString().Equals(value.ToString()))
						{
							return value;
						}
						else return lb.SelectedItem.ToString();
					}
					else return lb.SelectedItem.ToString();
				}
			}

			return value;
		}

		// Indicates whether the UITypeEditor provides a drop-down or modal style UI. 
		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		// Indicates whether the type editor paints a representation of the value. 
		public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
			return false;
		}

		// Event handler for the SelectedIndexChanged event. 
		private void lb_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Closing on any selection change makes a single click commit the choice.
			if(edSvc != null) edSvc.CloseDropDown();
		}
	}
}
