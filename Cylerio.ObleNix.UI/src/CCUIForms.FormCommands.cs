/*
 * Runs the form designer's commands: the dialog tree's context menu (new, delete, rename, import,
 * export, cut, copy, paste) and the layout commands on controls selected on the design surface.
 * Each dialog lives as rows in the project DataSet. ExportForm copies one dialog's rows into a
 * clone of that schema, and ImportForm merges such a DataSet back, renaming the dialog if its name
 * is taken. The clipboard and the XML files carry exactly these DataSets. Layout commands move
 * controls through the designer's ISelectionService and then call UpdateControls, which writes
 * each control's geometry back by its AccessibleName and saves.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Security.Cryptography;
using Microsoft.Win32;
using Cylerio.ObleNix.Plugins;
using NETXP.Controls.TreeViewDragNDrop;
using NETXP.Controls.Design;
using Library=Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Library;
using NETXP.Controls;
using NETXP.Controls.Bars;
using NETXP.Library;
using NETXP.Forms.Design;

namespace Cylerio.ObleNix.UI
{
	public partial class CCUIForms : UserControl, ICenterControl
	{

		#region Code connections with custom resource editors

		/// <summary>
		/// Preview from the designer menu runs the same handler as the cmpCMTest command.
		/// </summary>
		private void menuService_Preview(object sender, EventArgs e)
		{
			cmpCMTest_Click(sender, e);
		}

		/// <summary>
		/// An edited item collection reports through its myMaster control, which is rewritten from
		/// its own Name and Property and then saved with SaveData(false); any other sender type is
		/// ignored.
		/// </summary>
		private void SpecialCollectionTypeEditor_ValueChanged(object sender, EventArgs e)
		{
			if (sender is ListBoxItemCollection)
			{
				ListBoxItemCollection lst = (ListBoxItemCollection)sender;
				this.UpdateControl(lst.myMaster, lst.myMaster.Name, lst.myMaster.Property);
				this.SaveData(false);
			}
			if (sender is ComboBoxItemCollection)
			{
				ComboBoxItemCollection lst = (ComboBoxItemCollection)sender;
				this.UpdateControl(lst.myMaster, lst.myMaster.Name, lst.myMaster.Property);
				this.SaveData(false);
			}
			if (sender is ListViewItemCollection)
			{
				ListViewItemCollection lst = (ListViewItemCollection)sender;
				this.UpdateControl(lst.myMaster, lst.myMaster.Name, lst.myMaster.Property);
				this.SaveData(false);
			}
		}

		#endregion

		#region Dialog Tree Handling

		#region Create Form

		/// <summary>
		/// Finds the first free name of the form NewFormN: if NewForm1 and NewForm2 exist, the loop
		/// ends with cnt 3 and the name NewForm3.
		/// </summary>
		private void cmpCMNewForm_Click(object sender, EventArgs e)
		{
			int cnt = 1;
			string name = "NewForm";
			DataRow[] rows = project.Tables["Dialog"].Select("Dialog='" + name + cnt.ToString() + "'");
			while (rows != null && rows.Length > 0)
			{
				++cnt;
				rows = project.Tables["Dialog"].Select("Dialog='" + name + cnt.ToString() + "'");
			}
			name = name + cnt.ToString();

			// The template dialog is offered only when the project has an ASString table. Cancel
			// or a negative SelIdx aborts. SelIdx 0 falls through to the blank form below. Any
			// higher index imports the chosen template file, and ImportForm picks the name, so the
			// generated name is not used.
			if (project.Tables.Contains("ASString"))
			{
				NewDlgFromTemplate dlg = new NewDlgFromTemplate();
				if (dlg.ShowDialog(this) != DialogResult.OK || dlg.SelIdx < 0)
				{
					return;
				}
				if (dlg.SelIdx > 0)
				{
					DataSet ds = new DataSet();
					// Makes Select comparisons in the read DataSet case sensitive, so names that
					// differ only in case count as different.
					ds.CaseSensitive = true;
					ds.ReadXml( dlg.SelFile, XmlReadMode.ReadSchema);
					ImportForm(ds);
					return;
				}
			}

			// Values are placed by position, so their order must follow the Dialog table's
			// columns: position 50,50 and size 300 by 200. The last value matches the name of the
			// Label control row added next.
			project.Tables["Dialog"].Rows.Add( 
				new object[]{
								name, 
								50, 
								50, 
								300, 
								200, 
								3, 
								Library.Utility.GetFieldFromString(Library.Utility.NewString(name)),
								"Label"
							}
				);

			// The Label sits at 12,12 and is 276 wide, which leaves a 12-unit margin on each side
			// of the 300-wide form.
			project.Tables["Control"].Rows.Add(
				new object[]{
								name,
								"Label",
								"Text",
								12,
								12,
								276,
								17,
								3,
								null,
								Library.Utility.GetFieldFromString(Library.Utility.NewString("Add controls to this form using the toolbox.")),
								null,
								null
							}
				);
			// Saves before the tree is searched, so the new node is found only if it is listed
			// under the root by then.
			SaveData(true);

			foreach (TreeNode node in ctlTreeView.Nodes[0].Nodes)
			{
				if (node.Text.Equals(name))
				{
					ctlTreeView.SelectedNode = node;
					break;
				}
			}
		}
		#endregion

		#region Delete Form

		private void cmpCMDelForm_Click(object sender, EventArgs e)
		{
			// The Enabled check matters because Cut calls this handler directly, not through the
			// menu.
			if (cmpCMDelForm.Enabled)
			{
				if (Msg.AskIsYes(mainForm.FormObject, Application.ProductName, "Are you sure you want to delete the selected form and all associated controls and events?"))
				{
					// Each control on the open designer form is removed with its data before the
					// Dialog row itself.
					foreach (System.Windows.Forms.Control ctl in form.Controls)
					{
						RemoveControl(ctl, true);
					}

					// remove the dialog
					string name = ctlTreeView.SelectedNode.Text;
					DataRow[] rows = project.Tables["Dialog"].Select("Dialog='" + name + "'");
					if (rows != null && rows.Length > 0)
					{
						DataRow row = rows[0];
						project.Tables["Dialog"].Rows.Remove(row);
					}

					// remove the control events that reference this dialog
					rows = project.Tables["ControlEvent"].Select("(Event='NewDialog' OR Event='SpawnDialog' OR Event='SpawnWaitDialog') AND Argument='" + name + "'");
					while (rows != null && rows.Length > 0)
					{
						project.Tables["ControlEvent"].Rows.Remove(rows[0]);
						rows = project.Tables["ControlEvent"].Select("(Event='NewDialog' OR Event='SpawnDialog' OR Event='SpawnWaitDialog') AND Argument='" + name + "'");
					}

					SaveData(true);		
					// After deleting, selection moves back to the root node and the whole tree is
					// expanded.
					ctlTreeView.SelectedNode = ctlTreeView.Nodes[0];
					ctlTreeView.ExpandAll();
				}
			}
		}
		#endregion

		#region Rename Form

		private void cmpCMRenForm_Click(object sender, EventArgs e)
		{
			if (cmpCMRenForm.Enabled)
			{
				// Only starts the in-place edit; ctlTreeView_AfterLabelEdit checks and applies the
				// new name.
				ctlTreeView.SelectedNode.BeginEdit();
			}
		}
		#endregion

		#region Import from Dialog|Form
		/// <summary>
		/// Merges an exported dialog into the project. If its name is taken, digits are appended:
		/// when Welcome and Welcome1 exist, cnt reaches 2 and the dialog becomes Welcome2.
		/// </summary>
		private void ImportForm(DataSet ds)
		{
			int cnt = 0;
			string name = ds.Tables["Dialog"].Rows[0]["Dialog"].ToString();
			string origname = name;
			DataRow[] rows = project.Tables["Dialog"].Select("Dialog='" + name + "'");
			while (rows != null && rows.Length > 0)
			{
				++cnt;
				name = ds.Tables["Dialog"].Rows[0]["Dialog"].ToString() + cnt.ToString();
				rows = project.Tables["Dialog"].Select("Dialog='" + name  + "'");
			}
			if (!name.Equals(origname))
			{
				DataRow[] orows = ds.Tables["Dialog"].Select("Dialog='" + origname + "'");
				foreach (DataRow orow in orows)
				{
					orow["Dialog"] = name;
				}
				// The new name is pushed into the rows that refer to the dialog, so the imported
				// controls and events follow the rename. UpdFKey finds those rows through
				// _Validation, which an exported form carries empty: the project's rows are lent
				// and dropped again, as that table has no key and Merge would add them twice.
				ds.Merge(project.Tables["_Validation"]);
				Library.Utility.UpdFKey(ds, "Dialog", 1, origname, name);
				ds.Tables["_Validation"].Clear();
			}

			// When both sides have string tables, incoming strings whose key already exists are
			// dropped, so the project keeps its own text.
			if (ds.Tables.Contains("ASString")) 
			{
				if (project.Tables.Contains("ASString"))
				{
					foreach (DataRow row in ds.Tables["ASString"].Select(""))
					{
						if(project.Tables["ASString"].Select("ASString='" + row["ASString"].ToString() + "'").Length > 0) 
						{
							row.Delete();
						}
					}
					// Commits the deletions so the dropped rows leave the table. Left in the
					// Deleted state, they would be merged as deletions against the project's
					// matching strings.
					ds.Tables["ASString"].AcceptChanges();
				}
				else 
				{
					// With no string table in the project, the strings are resolved in place for
					// 1033, and the table is removed before merging.
					Library.Utility.ResolveAllStrings(ds, 1033);
					ds.Tables.Remove("ASString");
				}
			}

			// preserveChanges false lets incoming values replace existing ones. Tables or columns
			// the project lacks are ignored instead of added.
			project.Merge(ds, false, MissingSchemaAction.Ignore);
			SaveData(true);
		}
		#endregion

		#region Export Dialog|Form
		private DataSet ExportForm(string name)
		{
			// extract relevant rows from the project and put them into a new DataSet
			// with the same schema, as the original DataSet
			// when serialized, the new DataSet will become an independent XML representation
			// of the dialog

			DataSet ds = project.Clone();

			// Index 0 throws if no dialog has this name, so the name must exist. The row's values
			// are copied into a new row in the clone.
			ds.Tables["Dialog"].Rows.Add(project.Tables["Dialog"].Select("Dialog='" + name + "'")[0].ItemArray);

			if (project.Tables.Contains("ASString")) 
			{
				// Copies every string row, not only the strings this dialog uses.
				foreach (DataRow srow in project.Tables["ASString"].Rows)
				{
					ds.Tables["ASString"].Rows.Add(srow.ItemArray);
				}
			}
			
			// Controls are found by their Dialog_ column. Each control type then pulls in its
			// dependent rows: billboards by the control's name, and item tables by the control's
			// Property.
			foreach (DataRow drow in project.Tables["Control"].Select("Dialog_='" + name + "'"))
			{
				ds.Tables["Control"].Rows.Add(drow.ItemArray);
				if(drow["Type"].ToString().Equals("Billboard"))
				{
					foreach(DataRow drow2 in project.Tables["Billboard"].Select("Billboard='" + drow["Control"].ToString() + "'"))
					{
						ds.Tables["Billboard"].Rows.Add(drow2.ItemArray);
					}
					foreach(DataRow drow2 in project.Tables["BBControl"].Select("Billboard_='"+ drow["Control"].ToString() + "'"))
					{
						ds.Tables["BBControl"].Rows.Add(drow2.ItemArray);
					}
				}
				if(drow["Type"].ToString().Equals("CheckBox"))
				{
					foreach(DataRow drow2 in project.Tables["CheckBox"].Select("Property='" + drow["Property"].ToString() + "'"))
					{
						ds.Tables["CheckBox"].Rows.Add(drow2.ItemArray);
					}
				}
				if(drow["Type"].ToString().Equals("ComboBox"))
				{
					foreach(DataRow drow2 in project.Tables["ComboBox"].Select("Property='" + drow["Property"].ToString() + "'"))
					{
						ds.Tables["ComboBox"].Rows.Add(drow2.ItemArray);
					}
				}
				if(drow["Type"].ToString().Equals("ListBox"))
				{
					foreach(DataRow drow2 in project.Tables["ListBox"].Select("Property='" + drow["Property"].ToString() + "'"))
					{
						ds.Tables["ListBox"].Rows.Add(drow2.ItemArray);
					}
				}
				if(drow["Type"].ToString().Equals("ListView"))
				{
					foreach(DataRow drow2 in project.Tables["ListView"].Select("Property='" + drow["Property"].ToString() + "'"))
					{
						ds.Tables["ListView"].Rows.Add(drow2.ItemArray);
					}
				}
				// A RadioButtonGroup control takes its rows from the RadioButton table.
				if(drow["Type"].ToString().Equals("RadioButtonGroup"))
				{
					foreach(DataRow drow2 in project.Tables["RadioButton"].Select("Property='" + drow["Property"].ToString() + "'"))
					{
						ds.Tables["RadioButton"].Rows.Add(drow2.ItemArray);
					}
				}
			}

			// Conditions, events and event mappings are gathered by the dialog's name.
			foreach (DataRow drow in project.Tables["ControlCondition"].Select("Dialog_='" + name + "'"))
			{
				ds.Tables["ControlCondition"].Rows.Add(drow.ItemArray);
			}

			foreach (DataRow drow in project.Tables["ControlEvent"].Select("Dialog_='" + name + "'"))
			{
				ds.Tables["ControlEvent"].Rows.Add(drow.ItemArray);
			}

			foreach (DataRow drow in project.Tables["EventMapping"].Select("Dialog_='" + name + "'"))
			{
				ds.Tables["EventMapping"].Rows.Add(drow.ItemArray);
			}
			return ds;
		}

		private void cmpCMImpForm_Click(object sender, EventArgs e)
		{
			if (cmpOpenDlg.ShowDialog(this) == DialogResult.OK)
			{
				DataSet ds = new DataSet();
				ds.CaseSensitive = true;
				// The file must carry its schema, as ExportForm writes it through
				// cmpCMExpForm_Click.
				ds.ReadXml( cmpOpenDlg.FileName, XmlReadMode.ReadSchema);
				ImportForm(ds);
			}
		}

		private void cmpCMExpForm_Click(object sender, EventArgs e)
		{
			if (cmpSaveDlg.ShowDialog(this) == DialogResult.OK)
			{
				DataSet ds = ExportForm(ctlTreeView.SelectedNode.Text);
				// Writes the schema with the data, so a later ReadSchema import can rebuild the
				// tables.
				ds.WriteXml( cmpSaveDlg.FileName, XmlWriteMode.WriteSchema);
			}
		}

		#endregion

		#region Cut, Copy, Paste Dialog|Form
		private void cmpCMCut_Click(object sender, EventArgs e)
		{
			// Copies first, then deletes. If the delete is declined at its confirmation, the form
			// stays in place and the copy remains on the clipboard.
			cmpCMCopy_Click(sender,e);
			cmpCMDelForm_Click(sender,e);
		}

		private void cmpCMCopy_Click(object sender, EventArgs e)
		{
			DataSet ds = ExportForm(ctlTreeView.SelectedNode.Text);
			// Passing true keeps the DataSet on the clipboard after the application exits.
			System.Windows.Forms.Clipboard. SetDataObject(new DataObject(ds), true );
		}

		private void cmpCMPaste_Click(object sender, EventArgs e)
		{
			if(Clipboard.GetDataObject() != null)
			{
				IDataObject obj = Clipboard.GetDataObject();
				// Only a DataSet with at least one Dialog row counts as a form. A DataSet with no
				// Dialog rows is left to the designer's own paste.
				if(obj.GetDataPresent(typeof(DataSet)) && 
					(Clipboard.GetDataObject().GetData(typeof(DataSet)) as DataSet).Tables["Dialog"].Rows.Count>0)
				{
					DataSet ds = (DataSet)obj.GetData(typeof(DataSet));
					ImportForm(ds);
				}
			}
		}

		private void ctlTreeView_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				// A right-click on a node selects it first, so the menu acts on the clicked form.
				// A click on empty space keeps the current selection.
				if (ctlTreeView.GetNodeAt(e.X, e.Y) != null)
				{
					ctlTreeView.SelectedNode = ctlTreeView.GetNodeAt(e.X, e.Y);
				}
				// The renderer is taken from the main form's command bar each time the menu is
				// shown.
				cmpDlgContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpDlgContextMenu.Show(sender as System.Windows.Forms.Control, new Point(e.X, e.Y));
			}
		}

		private void ctlTreeView_KeyUp(object sender, KeyEventArgs e)
		{
			// The && binds tighter than ||, so this is Shift+F10, or the Apps key alone. The menu
			// then opens at the tree's top-left corner.
			if (e.Shift && e.KeyCode.Equals(Keys.F10) || e.KeyCode.Equals(Keys.Apps))
			{
				cmpDlgContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpDlgContextMenu.Show(sender as System.Windows.Forms.Control, new Point(0, 0));
			}
		}

		private void ctlTreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			string name = e.Node.Text;
			DataRow[] rows = project.Tables["Dialog"].Select("Dialog='" + name  + "'");
			// A null Label means the text was left unchanged. Renaming also requires the old name
			// to exist as a dialog and a non-empty new name; anything else cancels, and the node
			// keeps its old text.
			if (rows != null && rows.Length > 0 && e.Label != null && e.Label.Length > 0 && !e.CancelEdit)
			{
				// Builds the dialog object from its row, renames it, and lets UpdateDlg write it
				// back under the old name's key.
				object obj = CreateDlgObj(rows[0]);
				ObjDlg dlg = (ObjDlg)obj;
				dlg.Name = e.Label;
				UpdateDlg(name, dlg);
				e.Node.Text = e.Label;
				SaveData(true);
			}
			else
			{
				e.CancelEdit = true;
			}
		}

		#endregion

		#region OnPreShow events

		private void menuService_PreShowItemContextMenu(object sender, EventArgs e)
		{
			// Every item is first reset to visible and enabled, so hiding from an earlier showing
			// does not carry over.
			CommandContextMenu menuService = (CommandContextMenu)sender;
			foreach (CommandBarItem mi in menuService.Items)
			{
				mi.Visible = true;
				mi.Enabled = true;
			}

			// Item 5 is enabled only when the clipboard holds a DataSet without Dialog rows, that
			// is, controls rather than a whole form.
			if (!Clipboard.GetDataObject().GetDataPresent(typeof(DataSet)) || 
				(Clipboard.GetDataObject().GetData(typeof(DataSet)) as DataSet).Tables["Dialog"].Rows.Count>0)
			{
				menuService.Items[5].Enabled = false;
			}

			ISelectionService selsvc = (ISelectionService)this.serviceContainer.GetService(typeof(System.ComponentModel.Design.ISelectionService));

			object[] controls = (object[])selsvc.GetSelectedComponents();
			// Items are hidden by the union of all selected kinds: the form hides 0 to 4 and 6, a
			// BBControl hides 3 and 4, and a RadioButton hides 0 to 4. The cast expects every
			// selected component to be a Control.
			foreach (System.Windows.Forms.Control ctl in controls)
			{
				if (ctl is Form)
				{
					menuService.Items[0].Visible = false;
					menuService.Items[1].Visible = false;
					menuService.Items[2].Visible = false;
					menuService.Items[3].Visible = false;
					menuService.Items[4].Visible = false;
					menuService.Items[6].Visible = false;
					continue;
				}
				if (ctl.AccessibleName.Equals("BBControl"))
				{
					menuService.Items[3].Visible = false;
					menuService.Items[4].Visible = false;
					continue;
				}
				if (ctl.AccessibleName.Equals("RadioButton"))
				{
					menuService.Items[0].Visible = false;
					menuService.Items[1].Visible = false;
					menuService.Items[2].Visible = false;
					menuService.Items[3].Visible = false;
					menuService.Items[4].Visible = false;
					continue;
				}
			}

		}

		private void menuService_PreShowContextMenu(object sender, EventArgs e)
		{
			CommandContextMenu menuService = (CommandContextMenu)sender;

			// Item 0 on the surface menu follows the same rule: enabled only for a clipboard
			// DataSet with no Dialog rows.
			menuService.Items[0].Enabled = false;
			if (Clipboard.GetDataObject().GetDataPresent(typeof(DataSet)) &&
				(Clipboard.GetDataObject().GetData(typeof(DataSet)) as DataSet).Tables["Dialog"].Rows.Count<=0)
			{
				menuService.Items[0].Enabled = true;
			}
		}
		/// <summary>
		/// Sends each control to the change handler for its kind, named by AccessibleName, then
		/// saves once. A control without a parent ends the method at once, skipping the remaining
		/// controls and the save.
		/// </summary>
		private void UpdateControls(object[] controls)
		{
			foreach (System.Windows.Forms.Control ctl in  controls)
			{
				if (ctl.Parent == null)
				{
					return;
				}
				if(ctl.AccessibleName.Equals("Control"))
				{
					ChangedCmpCtl(ctl);
					continue;
				}
				if(ctl.AccessibleName.Equals("BBControl"))
				{
					ChangedCmpBBCtl(ctl);
					continue;
				}
				if(ctl.AccessibleName.Equals("RadioButton"))
				{
					ChangedCmpRBCtl(ctl);
					continue;
				}
			}
			SaveData(false);
		}

		#region Align Lefts

		private void cmpCMAlignLefts_Click(object sender, EventArgs e)
		{
			ISelectionService selsvc = (ISelectionService)this.serviceContainer.GetService(typeof(System.ComponentModel.Design.ISelectionService));
			foreach(System.Windows.Forms.Control ctl in selsvc.GetSelectedComponents())
			{
				// Every selected control, the primary one included, takes the primary selection's
				// Left.
				ctl.Left = ((System.Windows.Forms.Control)selsvc.PrimarySelection).Left;
			}
			UpdateControls((object[])selsvc.GetSelectedComponents());
		}
		#endregion

		#region Align Rights

		private void cmpCMAlignRights_Click(object sender, EventArgs e)
		{
			ISelectionService selsvc = (ISelectionService)this.serviceContainer.GetService(typeof(System.ComponentModel.Design.ISelectionService));
			foreach(System.Windows.Forms.Control ctl in selsvc.GetSelectedComponents())
			{
				// Aligns right edges: with the primary's Right at 200, a control 50 wide gets Left
				// 150.
				ctl.Left = ((System.Windows.Forms.Control)selsvc.PrimarySelection).Right - ctl.Width;
			}
			UpdateControls((object[])selsvc.GetSelectedComponents());
		}
		#endregion

		#region Align Tops

		private void cmpCMAlignTops_Click(object sender, EventArgs e)
		{
			ISelectionService selsvc = (ISelectionService)this.serviceContainer.GetService(typeof(System.ComponentModel.Design.ISelectionService));
			foreach(System.Windows.Forms.Control ctl in selsvc.GetSelectedComponents())
			{
				// Every selected control takes the primary selection's Top.
				ctl.Top = ((System.Windows.Forms.Control)selsvc.PrimarySelection).Top;
			}
			UpdateControls((object[])selsvc.GetSelectedComponents());
		}
		#endregion

		#region Align Bottoms

		private void cmpCMAlignBottoms_Click(object sender, EventArgs e)
		{
			ISelectionService selsvc = (ISelectionService)this.serviceContainer.GetService(typeof(System.ComponentModel.Design.ISelectionService));
			foreach(System.Windows.Forms.Control ctl in selsvc.GetSelectedComponents())
			{
				// Aligns bottom edges: with the primary's Bottom at 300, a control 20 high gets
				// Top 280.
				ctl.Top = ((System.Windows.Forms.Control)selsvc.PrimarySelection).Bottom - ctl.Height;
			}
			UpdateControls((object[])selsvc.GetSelectedComponents());
		}
		#endregion

		#region Make Same Width

		private void cmpCMMakeSameWidth_Click(object sender, EventArgs e)
		{
			ISelectionService selsvc = (ISelectionService)this.serviceContainer.GetService(typeof(System.ComponentModel.Design.ISelectionService));
			foreach(System.Windows.Forms.Control ctl in selsvc.GetSelectedComponents())
			{
				// Each selected control takes the primary selection's Width; the other sizing
				// commands below copy Height or Size the same way.
				ctl.Width = ((System.Windows.Forms.Control)selsvc.PrimarySelection).Width;
			}
			UpdateControls((object[])selsvc.GetSelectedComponents());
		}
		#endregion

		#region Make Same Height

		private void cmpCMMakeSameHeight_Click(object sender, EventArgs e)
		{
			ISelectionService selsvc = (ISelectionService)this.serviceContainer.GetService(typeof(System.ComponentModel.Design.ISelectionService));
			foreach(System.Windows.Forms.Control ctl in selsvc.GetSelectedComponents())
			{
				ctl.Height = ((System.Windows.Forms.Control)selsvc.PrimarySelection).Height;
			}
			UpdateControls((object[])selsvc.GetSelectedComponents());
		}
		#endregion

		#region Make Same Size

		private void cmpCMMakeSameSize_Click(object sender, EventArgs e)
		{
			ISelectionService selsvc = (ISelectionService)this.serviceContainer.GetService(typeof(System.ComponentModel.Design.ISelectionService));
			foreach(System.Windows.Forms.Control ctl in selsvc.GetSelectedComponents())
			{
				ctl.Size = ((System.Windows.Forms.Control)selsvc.PrimarySelection).Size;
			}
			UpdateControls((object[])selsvc.GetSelectedComponents());
		}
		#endregion

		#region Make Horizontal Spacing Equal

		private void cmpCMMakeHorizSpacingEqual_Click(object sender, EventArgs e)
		{
			// The ±9999 start values are replaced by the first control's edges. The gap is the
			// free width inside the span divided by the number of controls. Three controls 50 wide
			// spanning 10 to 260 leave 100 free, so spacing is 100/3 = 33.
			int width = 0;
			int lft = 9999;
			int rgt = -9999;
			int cnt = 0;
			ISelectionService selsvc = (ISelectionService)this.serviceContainer.GetService( typeof(System.ComponentModel.Design.ISelectionService));
			foreach(System.Windows.Forms.Control ctl in selsvc.GetSelectedComponents())
			{
				width = width + ctl.Width;
				if (ctl.Left < lft)
				{
					lft = ctl.Left;
				}
				if (ctl.Right > rgt)
				{
					rgt = ctl.Right;
				}
				cnt++;
			}
			int allcontrolspace = System.Math.Abs(rgt - lft);
			allcontrolspace = allcontrolspace - width;
			if (cnt == 0)
				return; // to avoid a possible division by 0 below
			int spacing = allcontrolspace / cnt;

			// Builds a list ordered by Left, inserting each control after the last entry with a
			// smaller Left. Inserting Lefts 30, 10 and 20 gives [30], then [10,30], then
			// [10,20,30].
			ArrayList oppMap = new ArrayList();
			foreach(System.Windows.Forms.Control ctl in selsvc.GetSelectedComponents())
			{
				if (oppMap.Count == 0)
				{
					oppMap.Add(ctl);
				}
				else
				{
					int putInto = 0;
					foreach (System.Windows.Forms.Control ctm in oppMap)
					{
						int oppMapIndex = oppMap.IndexOf(ctm);
						if (ctl.Left > ctm.Left)
						{
							putInto = oppMapIndex + 1;
						}
					}
					oppMap.Insert(putInto, ctl);
				}
			}
			// The leftmost control stays where it is, and each later one starts at the previous
			// Right plus the gap. In the example, Lefts become 10, 93 and 176.
			for (int j = 0; j < oppMap.Count; j++)
			{
				System.Windows.Forms.Control ctl = (System.Windows.Forms.Control)oppMap[j];
				if (j > 0)
				{
					System.Windows.Forms.Control pctl = (System.Windows.Forms.Control)oppMap[j - 1];
					ctl.Left = pctl.Right + spacing;
				}
			}
			UpdateControls((object[])selsvc.GetSelectedComponents());
		}
		#endregion

		#region Make Vertical Spacing Equal

		private void cmpCMMakeVertSpacingEqual_Click(object sender, EventArgs e)
		{
			// Same as the horizontal case, using Top, Bottom and Height: the controls are ordered
			// by Top, and each is placed at the previous Bottom plus the gap.
			int height = 0;
			int top = 9999;
			int bot = -9999;
			int cnt = 0;
			ISelectionService selsvc = (ISelectionService)this.serviceContainer.GetService( typeof(System.ComponentModel.Design.ISelectionService));
			foreach(System.Windows.Forms.Control ctl in selsvc.GetSelectedComponents())
			{
				height = height + ctl.Height;
				if (ctl.Top < top)
				{
					top = ctl.Top;
				}
				if (ctl.Bottom > bot)
				{
					bot = ctl.Bottom;
				}
				cnt++;
			}
			int allcontrolspace = System.Math.Abs(bot - top);
			allcontrolspace = allcontrolspace - height;
			if (cnt == 0)
				return; // to avoid a possible division by 0 below
			int spacing = allcontrolspace / cnt;

			ArrayList oppMap = new ArrayList();
			foreach(System.Windows.Forms.Control ctl in selsvc.GetSelectedComponents())
			{
				if (oppMap.Count == 0)
				{
					oppMap.Add(ctl);
				}
				else
				{
					int putInto = 0;
					foreach (System.Windows.Forms.Control ctm in oppMap)
					{
						int oppMapIndex = oppMap.IndexOf(ctm);
						if (ctl.Top > ctm.Top)
						{
							putInto = oppMapIndex + 1;
						}
					}
					oppMap.Insert(putInto, ctl);
				}
			}
			for (int j = 0; j < oppMap.Count; j++)
			{
				System.Windows.Forms.Control ctl = (System.Windows.Forms.Control)oppMap[j];
				if (j > 0)
				{
					System.Windows.Forms.Control pctl = (System.Windows.Forms.Control)oppMap[j - 1];
					ctl.Top = pctl.Bottom + spacing;
				}
			}
			UpdateControls((object[])selsvc.GetSelectedComponents());
		}
		#endregion

		#region Center Horizontal

		private void cmpCMCenterHoriz_Click(object sender, EventArgs e)
		{
			ISelectionService selsvc = (ISelectionService)this.serviceContainer.GetService( typeof(System.ComponentModel.Design.ISelectionService));
			System.Windows.Forms.Control ctlp = (System.Windows.Forms.Control)selsvc.PrimarySelection;
			foreach(System.Windows.Forms.Control ctl in selsvc.GetSelectedComponents())
			{
				// Centres on the primary control with integer division: a primary at Left 100 and
				// 81 wide, and a control 40 wide, give 100 + 40 - 20 = 120.
				ctl.Left = ctlp.Left + (ctlp.Width / 2) - (ctl.Width / 2);
			}
			UpdateControls((object[])selsvc.GetSelectedComponents());
		}
		#endregion

		#region Center Vertical

		private void cmpCMCenterVert_Click(object sender, EventArgs e)
		{
			ISelectionService selsvc = (ISelectionService)this.serviceContainer.GetService( typeof(System.ComponentModel.Design.ISelectionService));
			System.Windows.Forms.Control ctlp = (System.Windows.Forms.Control)selsvc.PrimarySelection;
			foreach(System.Windows.Forms.Control ctl in selsvc.GetSelectedComponents())
			{
				// Same centring on the vertical axis, using Top and Height.
				ctl.Top = ctlp.Top + (ctlp.Height / 2) - (ctl.Height / 2);
			}
			UpdateControls((object[])selsvc.GetSelectedComponents());
		}
		#endregion

		#region Select All Controls

		private void menuService_SelectAll(object sender, EventArgs e)
		{
			ISelectionService selsvc = (ISelectionService)this.serviceContainer.GetService( typeof(System.ComponentModel.Design.ISelectionService));
			ArrayList selControls = new ArrayList();
			// Selects the form itself, its direct children, and one level of their children.
			// Controls nested any deeper are not added.
			selControls.Add(this.form);
			foreach(System.Windows.Forms.Control ctl in this.form.Controls)
			{
				selControls.Add(ctl);
				foreach(System.Windows.Forms.Control cctl in ctl.Controls)
				{
					selControls.Add(cctl);
				}
			}

			selsvc.SetSelectedComponents(selControls);
		}
		#endregion
		#endregion
		#endregion
	}
}
