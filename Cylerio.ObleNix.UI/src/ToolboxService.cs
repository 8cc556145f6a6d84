/*
 * Implements the designer toolbox on a command bar: each added ToolboxItem becomes a radio-style
 * button, and a hashtable maps that button back to its item. The selected tool is whichever mapped
 * button is checked, so clicks, SetSelectedToolboxItem and SelectedToolboxItemUsed all work by
 * changing check marks. Bar order decides item order, and category, host, creator and
 * serialization calls are ignored or answer null or false.
 */
#region System Namespaces

using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel.Design;

using NETXP.Controls;
using NETXP.Controls.Bars;

#endregion

namespace Cylerio.ObleNix.UI
{
	public class ToolboxService : IToolboxService
	{
		/// <summary>
		/// Not set in this class; it must be assigned before SetCursor runs.
		/// </summary>
		internal Control designPanel;

		/// <summary>
		/// Keys are bar buttons and values their ToolboxItems; lookups here skip bar items without
		/// an entry.
		/// </summary>
		internal Hashtable toolbox;

		internal CommandBar bar;

		public ToolboxService(CommandBar control)
		{
			bar = control;
			toolbox = new Hashtable();
		}

		#region IToolboxService Members

		public void AddCreator(ToolboxItemCreatorCallback creator, string format, IDesignerHost host)
		{

		}

		public void AddCreator(ToolboxItemCreatorCallback creator, string format)
		{

		}

		public void AddLinkedToolboxItem(ToolboxItem toolboxItem, string category,
			IDesignerHost host)
		{
		}

		public void AddLinkedToolboxItem(ToolboxItem toolboxItem, IDesignerHost host)
		{
		}

		public void AddToolboxItem(ToolboxItem toolboxItem, string category)
		{
			AddToolboxItem(toolboxItem);
		}

		public void AddToolboxItem(ToolboxItem toolboxItem)
		{
			CommandBarButtonItem cbbi = new CommandBarButtonItem(toolboxItem.DisplayName);
			cbbi.Image = toolboxItem.Bitmap;
			cbbi.CheckType = ButtonItemCheckType.Radio;
			cbbi.Click +=new EventHandler(item_Click);
			bar.Items.Add(cbbi);
			// The key is the new button, so adding the same ToolboxItem twice gives two buttons
			// mapped to it.
			toolbox.Add(cbbi, toolboxItem);
		}

		public ToolboxItem DeserializeToolboxItem(object serializedObject, IDesignerHost host)
		{
			return null;
		}

		public ToolboxItem DeserializeToolboxItem(object serializedObject)
		{
			return null;
		}

		public ToolboxItem GetSelectedToolboxItem(IDesignerHost host)
		{
			return GetSelectedToolboxItem();
		}
		private CommandBarItem GetSelectedItem()
		{
			// Returns the first checked button with a toolbox entry; a checked button outside the
			// hashtable is not a selection.
			foreach(CommandBarItem btn in bar.Items)
			{
				if(btn is CommandBarButtonItem)
				{
					CommandBarButtonItem cbbi = (CommandBarButtonItem)btn;
					if(cbbi.Checked == true)
					{
						if(toolbox.ContainsKey(btn) == true)
						{
							return btn;
						}
					}
				}
			}
			return null;
		}

		public ToolboxItem GetSelectedToolboxItem()
		{
			if ( GetSelectedItem() == null)
				return null;
			return (ToolboxItem)toolbox[GetSelectedItem()];
		}

		public ToolboxItemCollection GetToolboxItems(string category, IDesignerHost host)
		{
			return GetToolboxItems();
		}

		public ToolboxItemCollection GetToolboxItems(string category)
		{
			return GetToolboxItems();
		}

		public ToolboxItemCollection GetToolboxItems(IDesignerHost host)
		{
			return GetToolboxItems();
		}

		public ToolboxItemCollection GetToolboxItems()
		{
			// The array is sized by the hashtable and filled in bar order; with three mapped
			// buttons among five bar items, the result holds those three in their bar order.
			ToolboxItem[] tbitems = new ToolboxItem[toolbox.Count];
			int i = 0;
			foreach(CommandBarItem btn in bar.Items)
			{
				if(toolbox.ContainsKey(btn) == true)
				{
					tbitems[i] = (ToolboxItem)toolbox[btn];
					i++;
				}
			}
			return new ToolboxItemCollection(tbitems);
		}

		public bool IsSupported(object serializedObject, ICollection filterAttributes)
		{
			return false;
		}

		public bool IsSupported(object serializedObject, IDesignerHost host)
		{
			return false;
		}

		public bool IsToolboxItem(object serializedObject, IDesignerHost host)
		{
			return false;
		}

		public bool IsToolboxItem(object serializedObject)
		{
			return false;
		}

		public void RemoveCreator(string format, IDesignerHost host)
		{
		}

		public void RemoveCreator(string format)
		{
		}

		public void RemoveToolboxItem(ToolboxItem toolboxItem, string category)
		{
			RemoveToolboxItem(toolboxItem);
		}

		public void RemoveToolboxItem(ToolboxItem toolboxItem)
		{
			foreach(CommandBarItem btn in bar.Items)
			{
				if(toolbox.ContainsKey(btn) == true)
				{
					// Compares by reference and stops at the first match, so the loop never
					// continues over the collection it just changed.
					if(toolbox[btn] == toolboxItem)
					{
						bar.Items.Remove(btn);
						toolbox.Remove(btn);
						break;
					}
				}
			}
		}

		public void SelectedToolboxItemUsed()
		{
			foreach(CommandBarItem btn  in bar.Items)
			{
				if(btn is CommandBarButtonItem)
				{
					((CommandBarButtonItem)btn).Checked = false;
					// After a tool is used, selection falls back to the button whose text is
					// exactly "Pointer"; without one, no button stays checked.
					if(btn.Text.Equals("Pointer"))
					{
						((CommandBarButtonItem)btn).Checked = true;
					}
				}
			}
		}

		public object SerializeToolboxItem(ToolboxItem toolboxItem)
		{
			return null;
		}

		public bool SetCursor()
		{
			
			if(GetSelectedItem() == null)
			{
				designPanel.Cursor = Cursors.Default;
			}
			else
			{
				designPanel.Cursor = Cursors.Cross;
			}

			return true;
		}

		public void SetSelectedToolboxItem(ToolboxItem toolboxItem)
		{
			foreach(CommandBarItem btn in bar.Items)
			{
				if(btn is CommandBarButtonItem)
				{
					if(toolbox.ContainsKey(btn) == true)
					{
						// No break follows a match, so if two buttons map to this item, the later
						// one on the bar ends up checked.
						if(toolbox[btn] == toolboxItem)
						{
							foreach(CommandBarItem buttn in bar.Items)
							{
								if(buttn is CommandBarButtonItem)
								{
									((CommandBarButtonItem)buttn).Checked = false;
								}
							}
							((CommandBarButtonItem)btn).Checked = true;
						}
					}
				}
			}
		}

		public CategoryNameCollection CategoryNames
		{
			get { return null; }
		}
		
		public string SelectedCategory
		{
			get { return null; }
			
			set{}
		}

		#endregion

		public void Refresh()
		{
			if(bar != null)
			{
				bar.Refresh();
			}
		}

		private bool ShouldSerializeItems()
		{
			return false;
		}

		private void item_Click(object sender, System.EventArgs e)
		{
			// Unchecking every button first leaves exactly the clicked button checked.
			foreach(CommandBarItem btn in bar.Items)
			{
				if(btn is CommandBarButtonItem)
				{
					((CommandBarButtonItem)btn).Checked = false;
				}
			}
			((CommandBarButtonItem)sender).Checked = true;
		}
	}
}
