using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Cylerio.ObleNix.Converters
{
	/// <summary>
	/// Provides a UITypeEditor for the CustomAction type.
	/// </summary>
	public class ActionTypeEditor : UITypeEditor 
	{
		private IWindowsFormsEditorService edSvc = null;

		// Displays the UI for value selection. 
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

			if (edSvc != null) 
			{
				ListBox lb = new ListBox();
				lb.SelectedIndexChanged += new EventHandler(lb_SelectedIndexChanged);
				// The leading empty entry lets the user clear the value; picking it returns an
				// empty string.
				lb.Items.Add("");

				//Standard Actions and Custom Actions
				object[] acts = new object[Library.Utility.StandardActions.Count + Library.Utility.CurrentProject.Tables["CustomAction"].Rows.Count];
				// The list holds the standard actions first, then the first column of each
				// CustomAction row.
				int index = 0;

				foreach(object obj in Library.Utility.StandardActions)
				{
					acts[index] = obj;
					index++;
				}

				foreach(System.Data.DataRow act in Library.Utility.CurrentProject.Tables["CustomAction"].Rows)
				{
					acts[index] = act[0].ToString();
					index++;
				}

				lb.Items.AddRange(acts);
				// Preselects the current value when it matches an item, so an unchanged pick
				// returns the original object.
				lb.SelectedItem = value;
				// Blocks until the drop-down closes, which happens on the first selection change.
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
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		// Indicates whether the type editor paints a representation of the value. 
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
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
