/*
 * Drives the events tab of a dialog editor, where the dialog is the tree view's selected node and
 * the control is the item picked in the controls list. PopulateEventsLists fills three list views
 * from the project's ControlEvent, EventMapping and ControlCondition tables. The rows are filtered
 * by that dialog and control name. Context-menu and keyboard handlers add, delete or reorder rows,
 * then rebuild the lists and call mainForm.ProjectChanged. Selecting a list item copies its table
 * row into an object shown in the property grid. Rows are found again by matching the text shown
 * in each list column, so the lists and tables must stay in step. Focus and tab changes also swap
 * which edit menu is attached to the main menu.
 */
using System;
using System.Xml.Serialization;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Resources;
using NETXP.Controls;
using NETXP.Controls.Bars;
using NETXP.Controls.Docking;
using NETXP.Controls.TaskPane;
using NETXP.Library;
using Cylerio.ObleNix.Library;
using Utility = Cylerio.ObleNix.Library.Utility;
using Cylerio.ObleNix.Plugins;

namespace Cylerio.ObleNix.UI
{
	#region class CCUIForms
	public partial class CCUIForms : System.Windows.Forms.UserControl, ICenterControl
	{
		#region CCUIForms Population Functions
        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted DataTable.Select filter
        /// literal; for example O'Neil becomes O''Neil and the filter reads Control_='O''Neil'. A
        /// null value is returned as null, and string concatenation then turns it into an empty
        /// literal ''.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Rebuilds all three lists from scratch. The previous selection is restored by comparing
        /// column text, because the old ListViewItem objects are thrown away. The lists end up
        /// enabled only for what applies to the current control, so with nothing picked in the
        /// controls list all three stay empty and disabled.
        /// </summary>
        private void PopulateEventsLists()
        {
            ctlEventsTriggeredList.Enabled = true;
            ctlEventsHandledList.Enabled = true;
            ctlConditionalActionsList.Enabled = true;
            ListViewItem triggeredSelectedItem;
            ListViewItem handledSelectedItem;
            ListViewItem conditionalSelectedItem;
            conditionalSelectedItem = null;
            handledSelectedItem = null;
            triggeredSelectedItem = null;
            // The first selected item of each list is kept before clearing; only its subitem text
            // is used later to find the matching new item.
            if (ctlEventsTriggeredList.SelectedItems != null 
                    && ctlEventsTriggeredList.SelectedItems.Count > 0)
            {
                triggeredSelectedItem = ctlEventsTriggeredList.SelectedItems[0];
            }
            if (ctlEventsHandledList.SelectedItems != null 
                    && ctlEventsHandledList.SelectedItems.Count > 0)
            {
                handledSelectedItem = ctlEventsHandledList.SelectedItems[0];
            }
            if (ctlConditionalActionsList.SelectedItems != null
                    && ctlConditionalActionsList.SelectedItems.Count > 0)
            {
                conditionalSelectedItem = ctlConditionalActionsList.SelectedItems[0];
            }
            // Clearing the selection can raise each list's SelectedIndexChanged handler, and with
            // no selection those handlers set the property grid to null.
            ctlEventsTriggeredList.SelectedItems.Clear();
            ctlEventsTriggeredList.Items.Clear();
            ctlEventsHandledList.SelectedItems.Clear();
            ctlEventsHandledList.Items.Clear();
            ctlConditionalActionsList.SelectedItems.Clear();
            ctlConditionalActionsList.Items.Clear();
            // All lists are disabled here and re-enabled below only when a control is selected;
            // the triggered list is re-enabled only for the three control types tested next.
            ctlEventsTriggeredList.Enabled = false;
            ctlEventsHandledList.Enabled = false;
            ctlConditionalActionsList.Enabled = false;
            if (ctlEventsControlsList.SelectedItem != null)
            {
                EventsControlsListItem currentControl = (EventsControlsListItem)ctlEventsControlsList.SelectedItem;
                // Only these type strings get the triggered-events list; the handled and
                // conditional lists below are filled for any control type.
                if (currentControl.Type.Equals("PushButton") ||
                        currentControl.Type.Equals("CheckBox") ||
                        currentControl.Type.Equals("SelectionTree")) //these controls can trigger events
                {
                    string controlEvent, argument, condition;
                    ctlEventsTriggeredList.Enabled = true;
                    DataTable table = project.Tables["ControlEvent"];
                    // Sorting by Ordering ascending makes list position follow the Ordering
                    // column. The move up and move down handlers rely on this when they swap with
                    // the neighbouring list item.
                    foreach (DataRow row in table.Select("Dialog_='" + EscapeFilterValue(ctlTreeView.SelectedNode.Text) + "'"
                            + " AND Control_='" + EscapeFilterValue(currentControl.Name) + "'", "Ordering ASC"))
                    {
                        condition = null;
                        controlEvent = row["Event"].ToString();
                        argument = row["Argument"].ToString();
                        // Reading a column that the table lacks throws, so condition stays null
                        // and the item still gets three columns.
                        try { condition = row["Condition"].ToString(); }	//if there is no condition column present. just leave it blank
                        catch (Exception) { }
                        ListViewItem item = new ListViewItem(new string[3] { controlEvent, argument, condition });
                        ctlEventsTriggeredList.Items.Add(item);
                        // Tag holds the parsed Ordering as an int. An empty or non-numeric value
                        // fails to parse and leaves Tag null, and the move handlers then refuse to
                        // swap with that item.
                        try { item.Tag = Int32.Parse(row["Ordering"].ToString()); }	//sorting order was added later, so ignore it if it's not there
                        catch (Exception) { }
                        // Every new item whose three columns all equal the old selection is marked
                        // selected, so identical rows would all be reselected.
                        if (triggeredSelectedItem != null
                                && item.SubItems[0].Text == triggeredSelectedItem.SubItems[0].Text
                                && item.SubItems[1].Text == triggeredSelectedItem.SubItems[1].Text
                                && item.SubItems[2].Text == triggeredSelectedItem.SubItems[2].Text)
                        {
                            item.Selected = true;
                        }
                    }
                }
                string handledEvent, attribute;
                ctlEventsHandledList.Enabled = true;
                DataTable handledTable = project.Tables["EventMapping"];
                // No sort order is given for subscriptions, and they have no Ordering column, so
                // they cannot be moved.
                foreach (DataRow row in handledTable.Select("Dialog_='" + EscapeFilterValue(ctlTreeView.SelectedNode.Text) +
                    "' AND Control_='" + EscapeFilterValue(currentControl.Name) + "'"))
                {
                    handledEvent = row["Event"].ToString();
                    attribute = row["Attribute"].ToString();
                    ListViewItem item = new ListViewItem(new string[2] { handledEvent, attribute });
                    ctlEventsHandledList.Items.Add(item);
                    if (handledSelectedItem != null
                            && item.SubItems[0].Text == handledSelectedItem.SubItems[0].Text
                            && item.SubItems[1].Text == handledSelectedItem.SubItems[1].Text)
                    {
                        item.Selected = true;
                    }
                }
                string action, actionCondition;
                ctlConditionalActionsList.Enabled = true;
                DataTable conditionalTable = project.Tables["ControlCondition"];
                foreach (DataRow row in conditionalTable.Select("Dialog_='" + EscapeFilterValue(ctlTreeView.SelectedNode.Text) +
                    "' AND Control_='" + EscapeFilterValue(currentControl.Name) + "'"))
                {
                    action = row["Action"].ToString();
                    actionCondition = row["Condition"].ToString();
                    ListViewItem item = new ListViewItem(new string[2] { action, actionCondition });
                    ctlConditionalActionsList.Items.Add(item);
                    if (conditionalSelectedItem != null
                            && item.SubItems[0].Text == conditionalSelectedItem.SubItems[0].Text
                            && item.SubItems[1].Text == conditionalSelectedItem.SubItems[1].Text)
                    {
                        item.Selected = true;
                    }
                }
            }
        }
		#endregion

		#region CCUIForms Events List Event Handlers

		/// <summary>
		/// Picking another control in the controls list rebuilds all three event lists for that
		/// control.
		/// </summary>
		private void ctlEventsControlsList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			PopulateEventsLists();
		}

		//force a minimum size on resize because selecting items is difficult
		private void ctlEventsTriggeredList_Resize(object sender, System.EventArgs e)
		{
			Control self = (Control)sender;
			if (self.Height < 32) { self.Height = 32; }
		}
		/// <summary>
		/// Same 32-pixel minimum height as the triggered list.
		/// </summary>
		private void ctlEventsHandledList_Resize(object sender, System.EventArgs e)
		{
			Control self = (Control)sender;
			if (self.Height < 32) { self.Height = 32; }
		}
		private void ctlConditionalActionsList_Resize(object sender, System.EventArgs e)
		{
			Control self = (Control)sender;
			if (self.Height < 32) { self.Height = 32; }
		}

        /// <summary>
        /// Shared right-click handler for the three lists. Right-clicking an item makes it the only
        /// selection. Right-clicking empty space keeps whatever was already selected. Delete is
        /// enabled whenever something is selected. Move up and move down are enabled only for the
        /// triggered list, because only ControlEvent rows carry an Ordering.
        /// </summary>
        private void EventsListMouseUp(object sender, MouseEventArgs e)
        {
            ListView self = (ListView)sender;

            // Show menu only if the right mouse button is clicked.
            if (e.Button == MouseButtons.Right)
            {
                if (self.GetItemAt(e.X, e.Y) != null)
                {
                    self.SelectedItems.Clear();
                    self.GetItemAt(e.X, e.Y).Selected = true;
                }
                if (self.SelectedItems == null || self.SelectedItems.Count <= 0)
                {
                    cmpCMDelEvent.Enabled = false;
                    cmpCMMoveUp.Enabled = false;
                    cmpCMMoveDown.Enabled = false;
                }
                else
                {
                    cmpCMDelEvent.Enabled = true;
                    if (sender == ctlEventsTriggeredList) { cmpCMMoveUp.Enabled = true; cmpCMMoveDown.Enabled = true; }
                    else { cmpCMMoveUp.Enabled = false; cmpCMMoveDown.Enabled = false; }
                }

                // Set Location of menu for the correct panel
                cmpEventsContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
                // The menu opens at the click point, in the list's own coordinates.
                cmpEventsContextMenu.Show(self, new Point(e.X, e.Y));
            }
        }

        /// <summary>
        /// Keyboard route to the same menu. Because &amp;&amp; binds tighter than ||, the test
        /// means Shift+F10 or the Apps key on its own. Here the menu opens at the list's top-left
        /// corner, since there is no mouse position.
        /// </summary>
        private void EventsListKeyUp(object sender, KeyEventArgs e)
        {
            ListView self = (ListView)sender;

            if (e.Shift == true && e.KeyCode.Equals(Keys.F10) || e.KeyCode.Equals(Keys.Apps))
            {
                if (self.SelectedItems == null || self.SelectedItems.Count <= 0)
                {
                    cmpCMDelEvent.Enabled = false;
                    cmpCMMoveUp.Enabled = false;
                    cmpCMMoveDown.Enabled = false;
                }
                else
                {
                    cmpCMDelEvent.Enabled = true;
                    if (sender == ctlEventsTriggeredList) { cmpCMMoveUp.Enabled = true; cmpCMMoveDown.Enabled = true; }
                    else { cmpCMMoveUp.Enabled = false; cmpCMMoveDown.Enabled = false; }
                }

                // Set Location of menu for the correct panel
                cmpEventsContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
                cmpEventsContextMenu.Show(self, new System.Drawing.Point(0, 0));
            }

            // Insert always calls the new handler, while Delete, Ctrl+U and Ctrl+D need a
            // selection. Each click handler still checks its own menu item's Enabled flag, which
            // was last set when the menu opened. Each handler also picks its table from the
            // selected tab, not from sender.
            if (e.KeyCode.Equals(Keys.Insert)) { cmpCMNewEvent_Click(sender, System.EventArgs.Empty); }
            if (e.KeyCode.Equals(Keys.Delete) && self.SelectedItems.Count > 0) { cmpCMDelEvent_Click(sender, System.EventArgs.Empty); }
            if (e.Control && e.KeyCode.Equals(Keys.U) && self.SelectedItems.Count > 0) { cmpCMMoveUp_Click(sender, System.EventArgs.Empty); }
            if (e.Control && e.KeyCode.Equals(Keys.D) && self.SelectedItems.Count > 0) { cmpCMMoveDown_Click(sender, System.EventArgs.Empty); }
        }

        /// <summary>
        /// Adds a row with default values to the table that belongs to the selected tab. It then
        /// rebuilds the lists, focuses the matching list and reports the change to mainForm.
        /// </summary>
        private void cmpCMNewEvent_Click(object sender, System.EventArgs e)
        {
            if (cmpCMNewEvent.Enabled == true)
            {
                if (ctlEventsTabControl.SelectedTab == ctlEventsTab) //new event
                {
                    // The new event goes after the highest Ordering among this control's rows. For
                    // example, orderings 1, 3 and an empty value give 3, so the new row gets 4;
                    // with no rows the new row gets 1. Values that fail to parse are skipped.
                    int highestOrdering = 0;
                    DataTable table = project.Tables["ControlEvent"];
                    foreach (DataRow row in table.Select("Dialog_='" + EscapeFilterValue(ctlTreeView.SelectedNode.Text) + "'"
                            + " AND Control_='" + EscapeFilterValue((ctlEventsControlsList.SelectedItem as EventsControlsListItem).Name) + "'"))
                    {
                        string ordering = row["Ordering"].ToString();
                        if (ordering != null && ordering.Length > 0)
                        {
                            try
                            {
                                int order = Int32.Parse(ordering);
                                if(order >= highestOrdering) { highestOrdering = order; }
                            }
                            catch (Exception) { }
                        }
                    }
                    highestOrdering++;
                    DataRowCollection rows = project.Tables["ControlEvent"].Rows;
                    // Rows.Add places values by column position, so this array must follow the
                    // ControlEvent column order. The new row holds the dialog, the control, event
                    // Reset, an empty argument, condition 1 and the new ordering.
                    rows.Add( new object[] { ctlTreeView.SelectedNode.Text, (ctlEventsControlsList.SelectedItem as EventsControlsListItem).Name, 
                            "Reset", "", "1", highestOrdering } );
                    // The rebuild shows the new row, and because of the Ordering sort it appears
                    // at the end of the triggered list.
                    PopulateEventsLists();
                    ctlEventsTriggeredList.Select();
                    ctlEventsTriggeredList.Focus();
                    mainForm.ProjectChanged();
                }
                else if (ctlEventsTabControl.SelectedTab == ctlSubscriptionsTab) //new subscription
                {
                    DataRowCollection rows = project.Tables["EventMapping"].Rows;
                    // A new subscription defaults to event ActionText with attribute Text, again
                    // placed by column position.
                    rows.Add( new object[] { ctlTreeView.SelectedNode.Text, (ctlEventsControlsList.SelectedItem as EventsControlsListItem).Name, 
                            "ActionText", "Text" } );
                    PopulateEventsLists();
                    ctlEventsHandledList.Select();
                    ctlEventsHandledList.Focus();
                    mainForm.ProjectChanged();
                }
                else if (ctlEventsTabControl.SelectedTab == ctlConditionsTab) //new condition
                {
                    DataRowCollection rows = project.Tables["ControlCondition"].Rows;
                    // A new conditional action defaults to Show with condition 1.
                    rows.Add( new object[] { ctlTreeView.SelectedNode.Text, (ctlEventsControlsList.SelectedItem as EventsControlsListItem).Name, 
                            "Show", "1" } );
                    PopulateEventsLists();
                    ctlConditionalActionsList.Select();
                    ctlConditionalActionsList.Focus();
                    mainForm.ProjectChanged();
                }
            }
        }

        /// <summary>
        /// Deletes every row whose filter columns equal the selected item's text, so identical rows
        /// are removed together. This needs a selection, since SelectedItems[0] is read directly.
        /// </summary>
        private void cmpCMDelEvent_Click(object sender, System.EventArgs e)
        {
            if (cmpCMDelEvent.Enabled == true)
            {
                if (ctlEventsTabControl.SelectedTab == ctlEventsTab) //delete event
                {
                    ListView list = ctlEventsTriggeredList;
                    DataTable table = project.Tables["ControlEvent"];
                    foreach (DataRow row in table.Select("Dialog_='" + EscapeFilterValue(ctlTreeView.SelectedNode.Text) + 
                        "' AND Control_='" + EscapeFilterValue((ctlEventsControlsList.SelectedItem as EventsControlsListItem).Name) + 
                        "' AND Event='" + EscapeFilterValue(list.SelectedItems[0].SubItems[0].Text) + 
                        "' AND Argument='" + EscapeFilterValue(list.SelectedItems[0].SubItems[1].Text) + 
                        "' AND Condition='" + EscapeFilterValue(list.SelectedItems[0].SubItems[2].Text) + "'"))
                    {
                        row.Delete();
                    }
                    // AcceptChanges removes rows marked Deleted from the table for good. It also
                    // resets the row state of every other row in the table to Unchanged.
                    project.Tables["ControlEvent"].AcceptChanges();
                    PopulateEventsLists();
                    list.Select();
                    list.Focus();
                    mainForm.ProjectChanged();
                }
                else if (ctlEventsTabControl.SelectedTab == ctlSubscriptionsTab) //delete subscription
                {
                    ListView list = ctlEventsHandledList;
                    DataTable table = project.Tables["EventMapping"];
                    foreach (DataRow row in table.Select("Dialog_='" + EscapeFilterValue(ctlTreeView.SelectedNode.Text) + 
                        "' AND Control_='" + EscapeFilterValue((ctlEventsControlsList.SelectedItem as EventsControlsListItem).Name) + 
                        "' AND Event='" + EscapeFilterValue(list.SelectedItems[0].SubItems[0].Text) + 
                        "' AND Attribute='" + EscapeFilterValue(list.SelectedItems[0].SubItems[1].Text) + "'"))
                    {
                        row.Delete();
                    }
                    project.Tables["EventMapping"].AcceptChanges();
                    PopulateEventsLists();
                    list.Select();
                    list.Focus();
                    mainForm.ProjectChanged();
                }
                else if (ctlEventsTabControl.SelectedTab == ctlConditionsTab) //delete condition
                {
                    ListView list = ctlConditionalActionsList;
                    DataTable table = project.Tables["ControlCondition"];
                    foreach (DataRow row in table.Select("Dialog_='" + EscapeFilterValue(ctlTreeView.SelectedNode.Text) + 
                        "' AND Control_='" + EscapeFilterValue((ctlEventsControlsList.SelectedItem as EventsControlsListItem).Name) + 
                        "' AND Action='" + EscapeFilterValue(list.SelectedItems[0].SubItems[0].Text) + 
                        "' AND Condition='" + EscapeFilterValue(list.SelectedItems[0].SubItems[1].Text) + "'"))
                    {
                        row.Delete();
                    }
                    project.Tables["ControlCondition"].AcceptChanges();
                    PopulateEventsLists();
                    list.Select();
                    list.Focus();
                    mainForm.ProjectChanged();
                }
            }
        }

        /// <summary>
        /// Swaps the Ordering of the selected row with the row of the list item just above it,
        /// using that item's Tag as its Ordering. For example, if the selected item at index 2 has
        /// Ordering 5 and index 1 has Tag 3, the selected row gets 3 and the other row gets 5. The
        /// rebuild then sorts it one place up and reselects it by text.
        /// </summary>
        private void cmpCMMoveUp_Click(object sender, System.EventArgs e)
        {
            if (cmpCMMoveUp.Enabled == true)
            {
                DataTable table = project.Tables["ControlEvent"];
                foreach (DataRow row in table.Select("Dialog_='" + EscapeFilterValue(ctlTreeView.SelectedNode.Text) + 
                    "' AND Control_='" + EscapeFilterValue((ctlEventsControlsList.SelectedItem as EventsControlsListItem).Name) + 
                    "' AND Event='" + EscapeFilterValue(ctlEventsTriggeredList.SelectedItems[0].SubItems[0].Text) + 
                    "' AND Argument='" + EscapeFilterValue(ctlEventsTriggeredList.SelectedItems[0].SubItems[1].Text) + 
                    "' AND Condition='" + EscapeFilterValue(ctlEventsTriggeredList.SelectedItems[0].SubItems[2].Text) + "'"))
                {
                    if(row["Ordering"] != null)
                    {	//swap the two items
                        try 
                        {
                            // A value that fails to parse, or a Tag that is not an int, lands in
                            // the empty catch, and no swap happens.
                            int rowOrdering = Int32.Parse(row["Ordering"].ToString());
                            // At index 0 there is nothing above, so no Ordering changes, although
                            // the lists are still rebuilt and ProjectChanged is still called.
                            if(ctlEventsTriggeredList.SelectedItems[0].Index > 0) 
                            {
                                int swapItemIndex = ctlEventsTriggeredList.SelectedItems[0].Index - 1;
                                if(ctlEventsTriggeredList.Items[swapItemIndex].Tag != null)
                                {
                                    int swapOrdering = (int)ctlEventsTriggeredList.Items[swapItemIndex].Tag;
                                    row["Ordering"] = swapOrdering;
                                    DataTable updatetable = project.Tables["ControlEvent"];
                                    // The neighbour's row is found by its displayed text, so every
                                    // row with that same text receives the selected row's old
                                    // Ordering.
                                    foreach (DataRow updrow in updatetable.Select("Dialog_='" + EscapeFilterValue(ctlTreeView.SelectedNode.Text) + 
                                        "' AND Control_='" + EscapeFilterValue((ctlEventsControlsList.SelectedItem as EventsControlsListItem).Name) + 
                                        "' AND Event='" + EscapeFilterValue(ctlEventsTriggeredList.Items[swapItemIndex].SubItems[0].Text) + 
                                        "' AND Argument='" + EscapeFilterValue(ctlEventsTriggeredList.Items[swapItemIndex].SubItems[1].Text) + 
                                        "' AND Condition='" + EscapeFilterValue(ctlEventsTriggeredList.Items[swapItemIndex].SubItems[2].Text) + "'"))
                                    {
                                        updrow["Ordering"] = rowOrdering;
                                    }
                                }
                            }
                        } catch(Exception) { }
                    }
                }
                // Rebuilding re-sorts by Ordering and restores the selection by text, so the moved
                // item stays selected.
                PopulateEventsLists();
                ctlEventsTriggeredList.Select();
                ctlEventsTriggeredList.Focus();
                mainForm.ProjectChanged();
            }
        }

        /// <summary>
        /// Mirror of move up: swaps Ordering with the item just below the selection.
        /// </summary>
        private void cmpCMMoveDown_Click(object sender, System.EventArgs e)
        {
            if (cmpCMMoveDown.Enabled == true)
            {
                DataTable table = project.Tables["ControlEvent"];
                foreach (DataRow row in table.Select("Dialog_='" + EscapeFilterValue(ctlTreeView.SelectedNode.Text) + 
                    "' AND Control_='" + EscapeFilterValue((ctlEventsControlsList.SelectedItem as EventsControlsListItem).Name) + 
                    "' AND Event='" + EscapeFilterValue(ctlEventsTriggeredList.SelectedItems[0].SubItems[0].Text) + 
                    "' AND Argument='" + EscapeFilterValue(ctlEventsTriggeredList.SelectedItems[0].SubItems[1].Text) + 
                    "' AND Condition='" + EscapeFilterValue(ctlEventsTriggeredList.SelectedItems[0].SubItems[2].Text) + "'"))
                {
                    if(row["Ordering"] != null)
                    {	//swap the two items
                        try 
                        {
                            int rowOrdering = Int32.Parse(row["Ordering"].ToString());
                            // With 4 items, index 3 is the last one, so 3 < 3 fails and nothing is
                            // swapped.
                            if(ctlEventsTriggeredList.SelectedItems[0].Index < ctlEventsTriggeredList.Items.Count - 1) 
                            {
                                int swapItemIndex = ctlEventsTriggeredList.SelectedItems[0].Index + 1;
                                if(ctlEventsTriggeredList.Items[swapItemIndex].Tag != null)
                                {
                                    int swapOrdering = (int)ctlEventsTriggeredList.Items[swapItemIndex].Tag;
                                    row["Ordering"] = swapOrdering;
                                    DataTable updatetable = project.Tables["ControlEvent"];
                                    foreach (DataRow updrow in updatetable.Select("Dialog_='" + EscapeFilterValue(ctlTreeView.SelectedNode.Text) + 
                                        "' AND Control_='" + EscapeFilterValue((ctlEventsControlsList.SelectedItem as EventsControlsListItem).Name) + 
                                        "' AND Event='" + EscapeFilterValue(ctlEventsTriggeredList.Items[swapItemIndex].SubItems[0].Text) + 
                                        "' AND Argument='" + EscapeFilterValue(ctlEventsTriggeredList.Items[swapItemIndex].SubItems[1].Text) + 
                                        "' AND Condition='" + EscapeFilterValue(ctlEventsTriggeredList.Items[swapItemIndex].SubItems[2].Text) + "'"))
                                    {
                                        updrow["Ordering"] = rowOrdering;
                                    }
                                }
                            }
                        } catch(Exception) { }
                    }
                }
                PopulateEventsLists();
                ctlEventsTriggeredList.Select();
                ctlEventsTriggeredList.Focus();
                mainForm.ProjectChanged();
            }
        }

        /// <summary>
        /// Copies the selected event's row into an ObjCtlEvent for the property grid. If several
        /// rows match the displayed text, each is assigned in turn, so the last one stays shown.
        /// </summary>
        private void ctlEventsTriggeredList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (ctlEventsTriggeredList.SelectedItems != null && ctlEventsTriggeredList.SelectedItems.Count > 0)
            {
                DataTable table = project.Tables["ControlEvent"];
                foreach (DataRow row in table.Select("Dialog_='" + EscapeFilterValue(ctlTreeView.SelectedNode.Text) + 
                    "' AND Control_='" + EscapeFilterValue((ctlEventsControlsList.SelectedItem as EventsControlsListItem).Name) + 
                    "' AND Event='" + EscapeFilterValue(ctlEventsTriggeredList.SelectedItems[0].SubItems[0].Text) + 
                    "' AND Argument='" + EscapeFilterValue(ctlEventsTriggeredList.SelectedItems[0].SubItems[1].Text) + 
                    "' AND Condition='" + EscapeFilterValue(ctlEventsTriggeredList.SelectedItems[0].SubItems[2].Text) + "'"))
                {
                    ObjCtlEvent currentEvent = new ObjCtlEvent();
                    currentEvent.Dialog = row["Dialog_"].ToString();
                    currentEvent.Control = row["Control_"].ToString();
                    currentEvent.Event = row["Event"].ToString();
                    currentEvent.Argument = row["Argument"].ToString();
                    // Condition and Ordering may be missing from the table; a missing column
                    // throws and the property is simply not set.
                    try { currentEvent.Condition = row["Condition"].ToString(); }	//if there is no condition column present. just leave it blank
                    catch (Exception) { }
                    try { currentEvent.Ordering = row["Ordering"].ToString(); }	//sorting order optional, so ignore it
                    catch (Exception) { }
                    ctlPropertyGrid.SelectedObject = currentEvent;	//show the properties in the property grid
                }
            }
            else
            {
                // The grid is also cleared when a rebuild empties the selection.
                ctlPropertyGrid.SelectedObject = null; //clear property grid
            }
        }

        /// <summary>
        /// The filter matches on Event and Attribute, so when subscriptions share an Event with
        /// different Attributes, the grid shows the row of the selected one.
        /// </summary>
        private void ctlEventsHandledList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (ctlEventsHandledList.SelectedItems != null && ctlEventsHandledList.SelectedItems.Count > 0)
            {
                DataTable table = project.Tables["EventMapping"];
                foreach (DataRow row in table.Select("Dialog_='" + EscapeFilterValue(ctlTreeView.SelectedNode.Text) + 
                    "' AND Control_='" + EscapeFilterValue((ctlEventsControlsList.SelectedItem as EventsControlsListItem).Name) + 
                    "' AND Event='" + EscapeFilterValue(ctlEventsHandledList.SelectedItems[0].SubItems[0].Text) +
                    "' AND Attribute='" + EscapeFilterValue(ctlEventsHandledList.SelectedItems[0].SubItems[1].Text) + "'"))
                {
                    // When several rows match, the last one assigned stays in the grid.
                    ObjEventMapping currentSubscription = new ObjEventMapping();
                    currentSubscription.Dialog = row["Dialog_"].ToString();
                    currentSubscription.Control = row["Control_"].ToString();
                    currentSubscription.Event = row["Event"].ToString();
                    currentSubscription.Attribute = row["Attribute"].ToString();
                    ctlPropertyGrid.SelectedObject = currentSubscription;	//show the properties in the property grid
                }
            }
            else
            {
                ctlPropertyGrid.SelectedObject = null; //clear property grid
            }
        }

        /// <summary>
        /// Same pattern for conditional actions. The row is matched on Action and Condition and
        /// copied into an ObjCtlCondition.
        /// </summary>
        private void ctlConditionalActionsList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (ctlConditionalActionsList.SelectedItems != null && ctlConditionalActionsList.SelectedItems.Count > 0)
            {
                DataTable table = project.Tables["ControlCondition"];
                foreach (DataRow row in table.Select("Dialog_='" + EscapeFilterValue(ctlTreeView.SelectedNode.Text) + 
                    "' AND Control_='" + EscapeFilterValue((ctlEventsControlsList.SelectedItem as EventsControlsListItem).Name) + 
                    "' AND Action='" + EscapeFilterValue(ctlConditionalActionsList.SelectedItems[0].SubItems[0].Text) + 
                    "' AND Condition='" + EscapeFilterValue(ctlConditionalActionsList.SelectedItems[0].SubItems[1].Text) +"'"))
                {
                    // When several rows match, the last one assigned stays in the grid.
                    ObjCtlCondition currentAction = new ObjCtlCondition();
                    currentAction.Dialog = row["Dialog_"].ToString();
                    currentAction.Control = row["Control_"].ToString();
                    currentAction.Action = row["Action"].ToString();
                    currentAction.Condition = row["Condition"].ToString();
                    ctlPropertyGrid.SelectedObject = currentAction;	//show the properties in the property grid
                }
            }
            else
            {
                ctlPropertyGrid.SelectedObject = null; //clear property grid
            }
        }
		#endregion

		#region CCUIForms Private Event Handlers
		/// <summary>
		/// When the tree view gets focus, the main menu's edit menu is swapped for the dialog
		/// context menu, inside a BeginInit/EndInit pair on the main menu.
		/// </summary>
		private void ctlTreeView_Enter(object sender, System.EventArgs e)
		{
			mainForm.MainMenu.BeginInit();
			Utility.DetachEditMenus(mainForm);
			Utility.AttachEditMenu(mainForm, cmpDlgContextMenu);
			mainForm.MainMenu.EndInit();
		}

		/// <summary>
		/// When the tree view loses focus, the edit menu is detached. A replacement is built only
		/// if the preview panel is focused or the design tab is selected, and the selected node
		/// lies under Forms.
		/// </summary>
		private void ctlTreeView_Leave(object sender, System.EventArgs e)
		{
			mainForm.MainMenu.BeginInit();
			Utility.DetachEditMenus(mainForm);
			if(ctlPreviewPanel.Focused || ctlTPDesign.Selected)
			{
				if(ctlTreeView.SelectedNode != null && ctlTreeView.SelectedNode.FullPath.StartsWith("Forms\\"))
				{
					CommandContextMenu cmenu = new CommandContextMenu();
					// The item context menu's entries are copied one by one into a new menu, per
					// the existing comment about not reusing the menu itself.
					foreach(CommandBarItem item in menuService.GetItemContextMenu().Items )	//Do not do menu = same, it will be removed from its parent, etc. etc.
					{	    cmenu.Items.Add(item);  }
					// From the general context menu, entries tagged with mainForm and the &Paste
					// entry are skipped. Copying stops right after the P&review entry, which is
					// itself included.
					foreach(CommandBarItem item in menuService.GetContextMenu().Items )	//Do not do menu = same, it will be removed from its parent, etc. etc.
					{	if(item.Tag != mainForm)
						{	if(item.Text == null || item.Text.Length <= 0 || !item.Text.Equals("&Paste"))
							{	
								cmenu.Items.Add(item);
								if(item.Text != null && item.Text.Length > 0 && item.Text.Equals("P&review"))
								{ break; }	//reached the preview menu, stop adding
							}
						}
					}
					// The built menu is attached only when the tree view does not hold focus;
					// otherwise no edit menu is attached.
					if(!ctlTreeView.Focused) { Utility.AttachEditMenu(mainForm, cmenu); }
				}
			}
			mainForm.MainMenu.EndInit();
		}

		/// <summary>
		/// Sets the edit menu for the tab now shown. The design tab gets the same combined menu
		/// that ctlTreeView_Leave builds. Any other tab gets the events context menu.
		/// </summary>
		private void ctlTabControl_SelectionChanged(object sender, System.EventArgs e)
		{
			mainForm.MainMenu.BeginInit();
			Utility.DetachEditMenus(mainForm);
			if(ctlTPDesign.Selected)
			{   CommandContextMenu cmenu = new CommandContextMenu();
                // A NullReferenceException while building the menu is caught, so EndInit below
                // still runs; in that case no edit menu is attached for the design tab.
                try
                {
                    foreach (CommandBarItem item in menuService.GetItemContextMenu().Items)	//Do not do menu = same, it will be removed from its parent, etc. etc.
                    { cmenu.Items.Add(item); }
                    foreach (CommandBarItem item in menuService.GetContextMenu().Items)	//Do not do menu = same, it will be removed from its parent, etc. etc.
                    {
                        if (item.Tag != mainForm)
                        {
                            if (item.Text == null || item.Text.Length <= 0 || !item.Text.Equals("&Paste"))
                            {
                                cmenu.Items.Add(item);
                                if (item.Text != null && item.Text.Length > 0 && item.Text.Equals("P&review"))
                                { break; }	//reached the preview menu, stop adding
                            }
                        }
                    }
                    if (!ctlTreeView.Focused)
                    {
                        Utility.AttachEditMenu(mainForm, cmenu);
                    }
                }
                catch (System.NullReferenceException nfe)
                {
                    nfe.ToString();
                }
			}
			else { Utility.AttachEditMenu(mainForm, cmpEventsContextMenu); }
			mainForm.MainMenu.EndInit();
		}
		#endregion
	}
	#endregion

	#region Special Inner Classes For Item Type Identification
	/// <summary>
	/// An entry in the controls list. ToString gives the shown text as name followed by type in
	/// brackets, for example Next (PushButton). PopulateEventsLists compares Type with the type
	/// strings that may trigger events, and Name is used in every table filter.
	/// </summary>
	public class EventsControlsListItem
	{	private string name;
		private string type;
		public EventsControlsListItem() {}
		public EventsControlsListItem(string name, string type) { this.name = name; this.type = type; }
		public string Name { get { return name; } set { name = value; } }
		public string Type { get { return type; } set { type = value; } }
		public override string ToString() { return name + " (" + type + ")"; }
	}

	/// <summary>
	/// Pairs a display name with any tag object; ToString shows only the name, so a list displays
	/// the name while the tag is carried along.
	/// </summary>
	public class ExtendedObj
	{	private string name;
		private object tag;
		public ExtendedObj() {}
		public ExtendedObj(string name, object tag) { this.name = name; this.tag = tag; }
		public string Name { get { return name; } set { name = value; } }
		public object Tag { get { return tag; } set { tag = value; } }
		public override string ToString() { return name; }
	}
	#endregion
}
