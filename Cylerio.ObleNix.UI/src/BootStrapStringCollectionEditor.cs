/*
 * Customises the designer's collection editor for BootStrapString lists. New items get an
 * IDS_NEWSTR identifier that is not yet used in the edited object's Strings, and items whose ID
 * matches a system string cannot be removed. The dialog's buttons and property grid are restyled.
 * EditValue tracks changes through the collection's Changed event and a Cancel-button click flag,
 * then reports the outcome through two static events after the dialog closes.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	public class BootStrapStringCollectionEditor : CollectionEditor
	{
		public static event EventHandler ValueChanged;
		public static event EventHandler Cancelled;

		/// <summary>
		/// Set by the Cancel button's click handler wired in CreateCollectionForm, and reset at the
		/// start of each EditValue call.
		/// </summary>
		bool cancelClicked;

		public BootStrapStringCollectionEditor() : 
			base(typeof(BootStrapStringCollection))
		{
		}

		protected override void ShowHelp()
		{
			Utility.HtmlHelp(Utility.MainForm.FormObject.Handle  ,Application.StartupPath + "\\Help.chm::/Files/Reference/Project Explorer/General/distr.htm#lbs" ,Utility.HH_DISPLAY_TOPIC ,0);		
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			BootStrapStringCollection col = (BootStrapStringCollection)value;
			
			cancelClicked = false;

			col.dirty = false;
			// The handler marks the collection dirty on any change made while the modal dialog is
			// open; it is detached once base.EditValue returns.
			col.Changed += new EventHandler(list_Changed);

			col = (BootStrapStringCollection)base.EditValue(context, provider, value);

			col.Changed -= new EventHandler(list_Changed);
	
			// ValueChanged fires only when something changed and Cancel was not clicked; its
			// sender is the value passed in, not the returned collection.
			if ((ValueChanged != null) && col.dirty && !cancelClicked)
			{
				col.dirty = false;
				ValueChanged((object)value, System.EventArgs.Empty);
			}
			if ((Cancelled != null) && cancelClicked)
			{
				Cancelled((object)this, System.EventArgs.Empty);
			}
			return col;
		}

		void list_Changed(object sender, EventArgs e)
		{
			((BootStrapStringCollection)sender).dirty = true;
		}


		protected override bool CanRemoveInstance(object value)
		{
			BootStrapString str = (BootStrapString)value;
				
			// An entry whose ID matches any system string is kept, so the dialog will not remove
			// it.
			foreach (BootStrapString str2 in CCProdDist.SystemStrings)
			{
				if (str2.ID.Equals(str.ID))
				{
					return false;
				}
			}
			return base.CanRemoveInstance (value);
		}

		private string CreateStrID()
		{			
			int i = 1;

			string id = "IDS_NEWSTR" + i.ToString();
			bool bFound;
			// Rescans the whole list each time a clash bumps the counter: with IDS_NEWSTR1 and
			// IDS_NEWSTR2 present, i ends at 3 and IDS_NEWSTR3 is returned; an empty list yields
			// IDS_NEWSTR1.
			do
			{
				bFound = false;
				foreach (BootStrapString str in ((ObjBootStrap)this.Context.Instance).Strings)
				{
					id = "IDS_NEWSTR" + i.ToString();
					if (str.ID.Equals(id))
					{
						bFound = true;
						i++;
						break;
					}
				}
			} while (bFound);
			return id;
		}

		
		protected override object CreateInstance(Type itemType)
		{
			if (itemType == typeof(BootStrapString))
			{
				BootStrapString str = new BootStrapString();
				str.ID = CreateStrID();
				return str;
			}

			return base.CreateInstance (itemType);
		}

		protected override CollectionForm CreateCollectionForm()
		{
 			CollectionForm form = base.CreateCollectionForm();
			// Walks exactly three levels of nested controls, so buttons and grids at other depths
			// are left unchanged.
			foreach (Control ctrl in form.Controls)
			{
				foreach (Control ctrl2 in ctrl.Controls)
				{
					foreach (Control ctrl3 in ctrl2.Controls)
					{
						if (ctrl3 is Button)
						{
							if (((Button)ctrl3).Image == null)
							{
								((Button)ctrl3).FlatStyle = FlatStyle.System;
							}
							if (ctrl3.Text.IndexOf("Cancel")>=0)
							{
								((Button)ctrl3).Click +=new EventHandler(BootStrapStringCollectionEditor_Click);
							}
						}
						
						if (ctrl3 is PropertyGrid)
						{
							((PropertyGrid)ctrl3).HelpVisible = true;
							((PropertyGrid)ctrl3).LineColor = System.Drawing.SystemColors.Control;
							((PropertyGrid)ctrl3).BackColor = System.Drawing.SystemColors.Control;
							((PropertyGrid)ctrl3).ToolbarVisible = true;
						}

					}
				}
			}

			return form;
		}

		private void BootStrapStringCollectionEditor_Click(object sender, EventArgs e)
		{
			cancelClicked = true; 
		}

		

	}

}
