/*
 * Keeps a dialog design surface and a DataSet-backed installer project in step. Designer events
 * and property grid edits are turned into row lookups by name and parent in tables such as Dialog,
 * Control, BBControl and RadioButton. The matching rows are rewritten through the Create*Obj and
 * Update* helpers, and SaveData then persists them. Each control's role is held in AccessibleName
 * and its concrete type name in AccessibleDescription, and every dispatch here branches on these
 * two strings. Copy and paste move controls as a schema-cloned DataSet on the clipboard, and the
 * test command builds a temporary MSI and keeps its preview handles in fields until ClosePreview
 * releases them.
 */
namespace Cylerio.ObleNix.UI
{
	using System;
	using System.Drawing.Text;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Data;
	using System.Data.Common;
	using System.IO;
	using System.Windows.Forms;
	using Plugins;
	using Library;
	using NETXP.Controls;
	using NETXP.Win32;
	using NETXP.Controls.Bars;
	using NETXP.Controls.Docking;
	using NETXP.Controls.TaskPane;

	public partial class CCUIForms : System.Windows.Forms.UserControl, Cylerio.ObleNix.Library.ICenterControl
	{
		#region Misc Methods
		/// <summary>
		/// Applies the fields shared by all billboard controls first, then branches on the Type
		/// string for the subtype fields. The casts rely on Type matching the runtime class, since
		/// a mismatch throws InvalidCastException. Type is compared case-sensitively, and any Type
		/// other than these four gets only the base update.
		/// </summary>
		private void UpdateBBControl(string key, object s)
		{
			if (s is ObjBBControl)
			{
				ObjBBControl baseObj = (ObjBBControl)s;
				UpdateBBControlBase(key, baseObj);

				// Special cases
				if(baseObj.Type.Equals("Bitmap")) 
				{
					ObjBitmapBB visObj = (ObjBitmapBB)s;
					UpdateBitmapBB(key, visObj);
				}
				if(baseObj.Type.Equals("Icon")) 
				{
					ObjIconBB visObj = (ObjIconBB)s;
					UpdateIconBB(key, visObj);
				}
				if(baseObj.Type.Equals("Line")) 
				{
					ObjLineBB visObj = (ObjLineBB)s;
					UpdateLineBB(key, visObj);
				}
				if(baseObj.Type.Equals("Text")) 
				{
					ObjTextBB visObj = (ObjTextBB)s;
					UpdateTextBB(key, visObj);
				}
			}
		}
		/// <summary>
		/// Finds the row by Property and Order and replaces the whole row at once through
		/// ItemArray, so the nine values must follow the RadioButton table's column order. When no
		/// row matches, nothing is written. Text and Help pass through GetFieldFromString before
		/// they are stored.
		/// </summary>
		private void UpdateRBCtl(ObjRadioButton ctl)
		{
			DataRow[] r = project.Tables["RadioButton"].Select("Property='" + ctl.Property + "' AND Order=" + ctl.Order.ToString());
			if(r != null && r.Length > 0)
			{
				DataRow ctlRow = r[0];
				ctlRow.ItemArray = new object[] {
													ctl.Property,
													ctl.Order,
													ctl.Value,
													ctl.Location.X,
													ctl.Location.Y,
													ctl.Size.Width,
													ctl.Size.Height,
													Cylerio.ObleNix.Library.Utility.GetFieldFromString(ctl.Text),
													Cylerio.ObleNix.Library.Utility.GetFieldFromString(ctl.Help)
												};
			}
		}

		/// <summary>
		/// Dispatches on the runtime type of the grid's selected object. By the time this runs, the
		/// object already carries the new value, so any edited key column is swapped back to
		/// e.OldValue to find the existing row. Example: renaming Button1 to Button2 leaves
		/// ctl.Name as Button2, and key reverts to Button1 so the old row is updated.
		/// </summary>
		private void ctlPropertyGrid_PropertyValueChanged(object sender, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			object o = ctlPropertyGrid.SelectedObject;
			if(o is ObjBaseCtl)
			{
				ObjBaseCtl ctl = (ObjBaseCtl)o;
				string key = ctl.Name;
				string propkey = ctl.Property;

				//Specialized fixup
				if(e.ChangedItem.Label.Equals("Name")) 
				{
					key = e.OldValue.ToString();
				}
				if(e.ChangedItem.Label.Equals("Property")) 
				{
					propkey = e.OldValue.ToString();
				}

				// UpdateControl gets the old name and the old property, so both key columns can
				// change in one edit.
				UpdateControl(o, key, propkey);
				SaveData(false);
			}
			else if(o is ObjRadioButton)
			{
				ObjRadioButton ctl = (ObjRadioButton)o;
				UpdateRBCtl(ctl);
				SaveData(false);
			}
			else if(o is ObjBBControl)
			{
				ObjBBControl ctl = (ObjBBControl)o;
				string key = ctl.Name;

				//Specialized fixup
				if(e.ChangedItem.Label.Equals("Name")) 
				{
					key = e.OldValue.ToString();
				}

				this.UpdateBBControl(key, o);
				SaveData(false);
			}
			else if(o is ObjDlg)
			{
				// Dialog edits are keyed by the tree node text, which names the dialog being
				// designed.
				string key = ctlTreeView.SelectedNode.Text;
				ObjDlg dlg = (ObjDlg)o;
				UpdateDlg(key, dlg);
				SaveData(true);
			}
			else if(o is ObjCtlEvent)
			{
				// For the event lists, the row key is built from the selected list item's columns.
				// Only the column that was edited is replaced by its old value, while the list
				// item is updated to show the new text. Example: changing Argument from 0 to 1
				// selects rows with Argument='0' and then sets r["Argument"] to 1. Every matching
				// row is updated through the grid label, so the labels must equal the DataTable
				// column names.
				ListView lv = ctlEventsTriggeredList;
				string oldEvent = lv.SelectedItems[0].SubItems[0].Text;
				string oldArg = lv.SelectedItems[0].SubItems[1].Text;
				string oldCond = lv.SelectedItems[0].SubItems[2].Text;

				// Specialized fixup
				if(e.ChangedItem.Label.Equals("Event")) 
				{
					oldEvent = e.OldValue.ToString();
					lv.SelectedItems[0].SubItems[0].Text = e.ChangedItem.Value.ToString();
				}
				else if(e.ChangedItem.Label.Equals("Argument")) 
				{
					oldArg = e.OldValue.ToString();
					lv.SelectedItems[0].SubItems[1].Text = e.ChangedItem.Value.ToString();
				}
				else if(e.ChangedItem.Label.Equals("Condition")) 
				{
					oldCond = e.OldValue.ToString();
					lv.SelectedItems[0].SubItems[2].Text = e.ChangedItem.Value.ToString();
				}

				DataTable t = project.Tables["ControlEvent"];
				DataRow[] rows = t.Select("Dialog_='" + ctlTreeView.SelectedNode.Text + "' AND Control_='" + (ctlEventsControlsList.SelectedItem as EventsControlsListItem).Name + "' AND Event='" + oldEvent + "' AND Argument='" + oldArg + "' AND Condition='" + oldCond + "'");
				foreach(DataRow r in rows)
				{
					r[e.ChangedItem.Label] = e.ChangedItem.Value;
				}

				// The lists are rebuilt from the tables and focus is put back on the list. This
				// branch marks the project changed instead of calling SaveData.
				this.PopulateEventsLists();
				lv.Select();lv.Focus();

				mainForm.ProjectChanged();
			}
			else if(o is ObjEventMapping)
			{
				// Same scheme as the triggered-events branch, keyed by Event and Attribute in
				// EventMapping.
				ListView lv = ctlEventsHandledList;
				string oldEvent = lv.SelectedItems[0].SubItems[0].Text;
				string oldAttribute = lv.SelectedItems[0].SubItems[1].Text;

				// Specialized fixup
				if(e.ChangedItem.Label.Equals("Event")) 
				{
					oldEvent = e.OldValue.ToString();
					lv.SelectedItems[0].SubItems[0].Text = e.ChangedItem.Value.ToString();
				}
				else if(e.ChangedItem.Label.Equals("Attribute")) 
				{
					oldAttribute = e.OldValue.ToString();
					lv.SelectedItems[0].SubItems[1].Text = e.ChangedItem.Value.ToString();
				}

				DataTable t = project.Tables["EventMapping"];
				DataRow[] rows = t.Select("Dialog_='" + ctlTreeView.SelectedNode.Text + "' AND Control_='" + (ctlEventsControlsList.SelectedItem as EventsControlsListItem).Name + "' AND Event='" + oldEvent + "' AND Attribute='" + oldAttribute + "'");
				foreach(DataRow r in rows)
				{
					r[e.ChangedItem.Label] = e.ChangedItem.Value;
				}

				this.PopulateEventsLists();
				lv.Select();lv.Focus();

				mainForm.ProjectChanged();
			}
			else if(o is ObjCtlCondition)
			{
				// Same scheme again, keyed by Action and Condition in ControlCondition.
				ListView lv = ctlConditionalActionsList;
				string oldAction = lv.SelectedItems[0].SubItems[0].Text;
				string oldCond = lv.SelectedItems[0].SubItems[1].Text;

				// Specialized fixup
				if(e.ChangedItem.Label.Equals("Action")) 
				{
					oldAction = e.OldValue.ToString();
					lv.SelectedItems[0].SubItems[0].Text = e.ChangedItem.Value.ToString();
				}
				else if(e.ChangedItem.Label.Equals("Condition")) 
				{
					oldCond = e.OldValue.ToString();
					lv.SelectedItems[0].SubItems[1].Text = e.ChangedItem.Value.ToString();
				}

				DataTable t = project.Tables["ControlCondition"];
				DataRow[] rows = t.Select("Dialog_='" + ctlTreeView.SelectedNode.Text + "' AND Control_='" + (ctlEventsControlsList.SelectedItem as EventsControlsListItem).Name + "' AND Action='" + oldAction + "' AND Condition='" + oldCond + "'");
				foreach(DataRow r in rows)
				{
					r[e.ChangedItem.Label] = e.ChangedItem.Value;
				}

				this.PopulateEventsLists();
				lv.Select();lv.Focus();

				mainForm.ProjectChanged();
			}
		}

		/// <summary>
		/// Acts as a toggle: while a preview is open, the button closes it; otherwise it builds a
		/// new preview, but only when the current dialog lists at least one control.
		/// </summary>
		private void cmpCMTest_Click(object sender, System.EventArgs e)
		{
			if(previewing) 
			{
				ClosePreview();
			}
			else
			{
				if(ctlControlsList.Items != null && ctlControlsList.Items.Count > 0) 
				{
					string xmlPath = System.IO.Path.GetTempPath() + "ASPreview.xml";
					string msiPath = System.IO.Path.GetTempPath() + "ASPreview.msi";
					Cylerio.Support.Progress p = new Cylerio.Support.Progress();
					p.Show();
					p.Text = "Please wait...";
					p.Status.Text = "Exporting temporary MSI file...";
					p.ProgressBar.Value = 10;
					p.Refresh();

					// The project is written out and read back into a separate DataSet. String and
					// binary resolution therefore change only the copy, and the live project keeps
					// its references.
					project.WriteXml(xmlPath,System.Data.XmlWriteMode.WriteSchema);
					p.ProgressBar.Value = 30;
					p.Refresh();

					DataSet ds = new DataSet();
					// With CaseSensitive set, keys that differ only by case stay distinct in the
					// copy.
					ds.CaseSensitive = true;
					ds.ReadXml(xmlPath,System.Data.XmlReadMode.ReadSchema);
					Cylerio.ObleNix.Library.Utility.ResolveAllStrings(ds, Cylerio.ObleNix.Library.Utility.GetDefaultLCID());
					Cylerio.ObleNix.Library.Utility.ResolveAllBinaries(ds);
					ds.WriteXml(xmlPath,System.Data.XmlWriteMode.WriteSchema);
					p.ProgressBar.Value = 60;
					p.Refresh();

					// The converter reads the resolved XML, and the XML file is then deleted. The
					// MSI file stays on disk for the preview.
					MSIXML.Converter.XMLToMSI(xmlPath, msiPath);
					p.ProgressBar.Value = 90;
					p.Refresh();

					File.Delete(xmlPath);
					p.ProgressBar.Value = 100;
					p.Refresh();

					IntPtr db = IntPtr.Zero;
					IntPtr preview = IntPtr.Zero;

					// The database is opened, UI preview is enabled on it and the selected dialog
					// is shown. Both handles and the file path go into fields, because
					// ClosePreview needs them to release everything later.
					API.MsiOpenDatabase(msiPath, API.MSIDBOPEN_TRANSACT, ref db);
					p.Close();
					API.MsiEnableUIPreview(db, ref preview);
					API.MsiPreviewDialog(preview, ctlTreeView.SelectedNode.Text);
					previewing = true;
					previewHandle = preview;
					previewDBHandle = db;
					previewFile = msiPath;
					BalloonHelp b = new BalloonHelp();
					b.Caption = "Testing " + ctlTreeView.SelectedNode.Text;
					b.Content = "Click the Test button to close the preview window.";
					b.ShowCloseButton = true;
					b.Icon = SystemIcons.Information;
					b.ShowBalloon(ctlBalloonAnchor);
				}
			}
		}

		/// <summary>
		/// Does nothing unless a preview is open, so Escape and the test button can both call it.
		/// The flag is cleared first. Then the preview handle and the database handle are closed,
		/// and the temporary MSI is deleted only after both handles are closed.
		/// </summary>
		private void ClosePreview()
		{
			if(previewing) 
			{
				previewing = false;
				API.MsiPreviewDialog(previewHandle, "");
				API.MsiCloseHandle(previewHandle);
				API.MsiCloseHandle(previewDBHandle);
				previewHandle = IntPtr.Zero;
				previewDBHandle = IntPtr.Zero;
				File.Delete(previewFile);
				previewFile = null;
			}
		}

		/// <summary>
		/// Escape closes an open preview; the key is still passed on to the base handler.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Escape) 
			{
				ClosePreview();
			}

			base.OnKeyDown(e);
		}

		/// <summary>
		/// userSelected is false while this handler sets the list selection in code, and it is set
		/// back to true at the end. The handler mirrors the designer selection into the controls
		/// list, the property grid and the formatting toolbar.
		/// </summary>
		private void selectionService_SelectionChanged(object sender, System.EventArgs e)
		{
			userSelected = false;
			ctlControlsList.SelectedItem = null;
			ISelectionService s = (ISelectionService)serviceContainer.GetService(typeof(ISelectionService));

			// Match Control
			if (s.PrimarySelection == null) 
			{
				ctlControlsList.SelectedItem = null;
			}
			else
			{
				// The primary selection is cast to Control, so every selectable component must be
				// a Control.
				System.Windows.Forms.Control c = (System.Windows.Forms.Control)s.PrimarySelection;
				foreach(object o in ctlControlsList.Items) 
				{
					// Plain string entries are matched by name alone. ExtendedObj entries, used
					// for children of billboards and radio groups, must match both name and Tag,
					// so that equal names under different parents are kept apart.
					if(o.GetType().Equals(typeof(string))) 
					{
						if(!o.ToString().Equals(c.Name)) continue;
						ctlControlsList.SelectedItem = o;
						break;
					}
					else if(o.GetType().Equals(typeof(ExtendedObj))) 
					{
						ExtendedObj lo = (ExtendedObj)o;
						if(lo.Name.Equals(c.Name) && lo.Tag.ToString().Equals(c.Tag.ToString()))
						{
							ctlControlsList.SelectedItem = o;
							break;
						}
					}
				}
			}

			// Match property grid
			if(s.SelectionCount == 0) 
			{
				ctlPropertyGrid.SelectedObject = null;
			} 
			else 
			{
				UpdatePropertyGrid(s.PrimarySelection);
			}

			//Update Toolbar
			ctlFormattingTools.BeginInit();
			// Formatting tools are enabled only when two or more items are selected and all share
			// the same AccessibleName. Example: two Control items enable them, while a Control
			// together with a Dialog disables them. A single selection or no selection always
			// disables them.
			if(s.SelectionCount > 1) 
			{
				bool canEnable = true;
				object[] list = (object[])s.GetSelectedComponents();
				string group = ((System.Windows.Forms.Control)list[0]).AccessibleName;
				foreach(System.Windows.Forms.Control c in list) 
				{
					if(!c.AccessibleName.Equals(group)) 
					{
						canEnable = false;
						break;
					}
				}

				foreach(CommandBarItem cbi in ctlFormattingTools.Items) 
				{
					cbi.Enabled = canEnable;
				}
			}
			else 
			{
				foreach(CommandBarItem cbi in ctlFormattingTools.Items) 
				{
					cbi.Enabled = false;
				}
			}
			ctlFormattingTools.EndInit();
			userSelected = true;
		}

		/// <summary>
		/// Picks the table by the control's role and looks up its row, by name plus parent name or,
		/// for radio buttons, by name plus the Tag that holds the group's property. If no row is
		/// found, or the role is not one of these four, the grid keeps its previous object.
		/// </summary>
		private void UpdatePropertyGrid(object selection)
		{
			System.Windows.Forms.Control c = (System.Windows.Forms.Control)selection;
			if(c.AccessibleName.Equals("Dialog")) 
			{
				DataRow[] r = project.Tables["Dialog"].Select("Dialog='" + c.Name + "'");
				if(r != null && r.Length > 0) 
				{
					ctlPropertyGrid.SelectedObject = CreateDlgObj(r[0]);
				}
			}
			else if(c.AccessibleName.Equals("Control"))
			{
				DataRow[] r = project.Tables["Control"].Select("Control='" + c.Name + "' AND Dialog_='" + c.Parent.Name + "'");
				if(r != null && r.Length > 0) 
				{
					ctlPropertyGrid.SelectedObject = CreateCtlObj(r[0]);
				}
			}
			else if(c.AccessibleName.Equals("BBControl"))
			{
				DataRow[] r = project.Tables["BBControl"].Select("BBControl='" + c.Name + "' AND Billboard_='" + c.Parent.Name + "'");
				if(r != null && r.Length > 0) 
				{
					ctlPropertyGrid.SelectedObject = CreateBBCtlObj(r[0]);
				}
			}
			else if(c.AccessibleName.Equals("RadioButton"))
			{
				DataRow[] r = project.Tables["RadioButton"].Select("Value='" + c.Name + "' AND Property='" + c.Tag.ToString() + "'");
				if(r != null && r.Length > 0) 
				{
					ctlPropertyGrid.SelectedObject = CreateRBCtlObj(r[0]);
				}
			}
		}

		#endregion

		#region Event Handlers
		/// <summary>
		/// Makes the toolbox buttons act as a radio group: every button is unchecked, and then only
		/// the sender is checked.
		/// </summary>
		private void cmpCMPointer_Click(object sender, System.EventArgs e)
		{
			foreach(CommandBarItem cbi in ctlToolbox.Items) 
			{
				if(cbi is CommandBarButtonItem) 
				{
					(cbi as CommandBarButtonItem).Checked = false;
					if(cbi == sender) 
					{
						(cbi as CommandBarButtonItem).Checked = true;
					}
				}
			}
		}

		#region Dialog Designer
		/// <summary>
		/// Controls whose Tag is null or equals the current dialog name are listed by plain name.
		/// Others, such as billboard children whose Tag holds the billboard name, are listed as
		/// ExtendedObj so the Tag is kept for matching. A control still without a role after
		/// ComponentAdding defaults to Control.
		/// </summary>
		private void ccs_ComponentAdded(object sender, System.ComponentModel.Design.ComponentEventArgs e)
		{
			System.Windows.Forms.Control c = (System.Windows.Forms.Control)e.Component;
			if(c.Tag == null || c.Tag.ToString().Equals(ctlTreeView.SelectedNode.Text)) 
			{
				ctlControlsList.Items.Add(c.Name);
			}
			else 
			{
				ctlControlsList.Items.Add(new ExtendedObj(c.Name, c.Tag));
			}

			if(c.AccessibleName == null || c.AccessibleName.Length <= 0) 
			{
				c.AccessibleName = "Control";
			}
		}

		// Recursive routine to mirror setup project
		private void ChangedCmpDlg(System.Windows.Forms.Control ctl) 
		{
			// Update the actual dialog object
			DataRow[] drArr = project.Tables["Dialog"].Select("Dialog='" + ctl.Name + "'");
			// Assumes a Dialog row exists for this name, because indexing an empty result throws.
			// ClientSize is used, so the stored width and height cover only the interior,
			// converted to MSI units.
			object o = CreateDlgObj(drArr[0]);
			ObjDlg dlg = (ObjDlg)o;
			dlg.Width = PixelsToMSI(ctl.ClientSize.Width);
			dlg.Height = PixelsToMSI(ctl.ClientSize.Height);
			UpdateDlg(ctl.Name, dlg);

			// Recursive descent
			foreach(System.Windows.Forms.Control subCtl in ctl.Controls) 
			{
				ChangedCmpCtl(subCtl);
			}
		}
		/// <summary>
		/// Writes a control's position and size back to its row in MSI units, or adds the control
		/// when no row exists yet. It then walks container children.
		/// </summary>
		private void ChangedCmpCtl(System.Windows.Forms.Control ctl)
		{
			// Find matching object
			DataRow[] drArr = project.Tables["Control"].Select("Control='" + ctl.Name + "' AND Dialog_='" + ctl.Parent.Name + "'");

			if(drArr != null && drArr.Length > 0) 
			{
				object o = CreateCtlObj(drArr[0]);

				ObjBaseCtl mod = (ObjBaseCtl)o;

				// Update the object
				mod.Location = new System.Drawing.Point(PixelsToMSI(ctl.Location.X), PixelsToMSI(ctl.Location.Y));
				mod.Size = new System.Drawing.Size(PixelsToMSI(ctl.Width), PixelsToMSI(ctl.Height));

				UpdateControl(o, ctl.Name, mod.Property);
			}
			else 
			{
				AddControl(ctl);
			}

			// AccessibleDescription holds the type name recorded in ComponentAdding. Each child's
			// Tag is set before its update, because the child lookups key on Tag. Radio buttons
			// get the group's AccessibleDefaultActionDescription, which defaults to the group name
			// plus _Value, as their Property key.
			if(ctl.AccessibleDescription.Equals("Billboard")) 
			{
				foreach(System.Windows.Forms.Control subCtl in ctl.Controls) 
				{
					subCtl.Tag = ctl.Name; 
					ChangedCmpBBCtl(subCtl);
				}
			}
			else if(ctl.AccessibleDescription.Equals("RadioButtonGroup")) 
			{
				foreach(System.Windows.Forms.Control subCtl in ctl.Controls) 
				{
					subCtl.Tag = ctl.AccessibleDefaultActionDescription;
					ChangedCmpRBCtl(subCtl);
				}
			}
		}
		/// <summary>
		/// Same update-or-add scheme for a billboard child, keyed by its name and its parent
		/// billboard's name.
		/// </summary>
		private void ChangedCmpBBCtl(System.Windows.Forms.Control ctl)
		{
			// Find matching object
			DataRow[] drArr = project.Tables["BBControl"].Select("BBControl='" + ctl.Name + "' AND Billboard_='" + ctl.Parent.Name + "'");

			if(drArr != null && drArr.Length > 0) 
			{
				object o = CreateBBCtlObj(drArr[0]);

				ObjBBControl mod = (ObjBBControl)o;

				// Update the object
				mod.Location = new System.Drawing.Point(PixelsToMSI(ctl.Location.X), PixelsToMSI(ctl.Location.Y));
				mod.Size = new System.Drawing.Size(PixelsToMSI(ctl.Width), PixelsToMSI(ctl.Height));

				this.UpdateBBControl(ctl.Name, o);
			}
			else 
			{
				AddControl(ctl);
			}
		}
		/// <summary>
		/// Radio buttons are keyed by Value, which is the control name, and Property, which is the
		/// Tag stamped by the parent group.
		/// </summary>
		private void ChangedCmpRBCtl(System.Windows.Forms.Control ctl)
		{
			// Find matching object
			DataRow[] drArr = project.Tables["RadioButton"].Select("Value='" + ctl.Name + "' AND Property='" + ctl.Tag.ToString() + "'");

			if(drArr != null && drArr.Length > 0) 
			{
				object o = CreateRBCtlObj(drArr[0]);

				ObjRadioButton mod = (ObjRadioButton)o;

				// Update the object
				mod.Location = new System.Drawing.Point(PixelsToMSI(ctl.Location.X), PixelsToMSI(ctl.Location.Y));
				mod.Size = new System.Drawing.Size(PixelsToMSI(ctl.Width), PixelsToMSI(ctl.Height));

				this.UpdateRBCtl(mod);
			}
			else 
			{
				AddControl(ctl);
			}
		}

		/// <summary>
		/// Components without a parent are skipped. Components whose role is not one of the four
		/// known roles return without saving, so SaveData runs only after a row update.
		/// </summary>
		private void ccs_ComponentChanged(object sender, System.ComponentModel.Design.ComponentChangedEventArgs e)
		{
			object changedItem = e.Component;
			System.Windows.Forms.Control c = (System.Windows.Forms.Control)changedItem;
			if(c.Parent == null) 
			{
				return;
			}

			if(c.AccessibleName.Equals("Dialog")) 
			{
				ChangedCmpDlg(c);
			}
			else if(c.AccessibleName.Equals("Control"))
			{
				ChangedCmpCtl(c);
			}
			else if(c.AccessibleName.Equals("BBControl"))
			{
				ChangedCmpBBCtl(c);
			}
			else if(c.AccessibleName.Equals("RadioButton"))
			{
				ChangedCmpRBCtl(c);
			}
			else 
			{
				return;
			}
			SaveData(false);
		}

		private void ccs_ComponentRemoved(object sender, System.ComponentModel.Design.ComponentEventArgs e)
		{
		}

		/// <summary>
		/// Records the concrete type name before the component is sited. Forms get the Dialog role;
		/// everything else is left null so ComponentAdded assigns Control. A radio group's default
		/// property is derived from the control's Name at this point.
		/// </summary>
		private void ccs_ComponentAdding(object sender, System.ComponentModel.Design.ComponentEventArgs e)
		{
			System.Windows.Forms.Control c = (System.Windows.Forms.Control)e.Component;
			c.AccessibleDescription = c.GetType().Name;
			c.AccessibleName = c.AccessibleDescription.Equals("Form") ? "Dialog" : null;

			// Set custom default properties
			if(c.AccessibleDescription.Equals("RadioButtonGroup")) 
			{
				c.AccessibleDefaultActionDescription = c.Name + "_Value";
			}
		}
		#endregion

		#region Design Service Menu Processing
		/// <summary>
		/// Forms are skipped; each other selected control is moved to the front, and the project is
		/// saved once after the loop.
		/// </summary>
		private void menuService_ItemBringToFront(object sender, System.EventArgs e)
		{
			ISelectionService s = (ISelectionService)serviceContainer.GetService(typeof(ISelectionService));
			object[] selection = (object[])s.GetSelectedComponents();
			foreach(System.Windows.Forms.Control ctl in selection) 
			{
				if(!(ctl is Form)) 
				{
					CtlToFront(ctl);
				}
			}
			
			SaveData(false);
		}

		/// <summary>
		/// Clone copies only the schema, so the result starts empty. The string table is copied in
		/// full so pasted rows can still resolve their text. Only controls with the Control role
		/// export their rows; the dependent rows follow by type, with billboards joined by control
		/// name and list or choice tables joined by Property. The control's row must exist, because
		/// indexing an empty result throws.
		/// </summary>
		private DataSet ExportControl(System.Windows.Forms.Control ctl)
		{
			DataSet export = project.Clone();

			// Always copy the string table
			if(project.Tables.Contains("ASString")) 
			{
				foreach(DataRow dr in project.Tables["ASString"].Rows) 
				{
					export.Tables["ASString"].Rows.Add(dr.ItemArray);
				}
			}

			if(ctl.AccessibleName.Equals("Control"))
			{
				DataRow ctlRow = project.Tables["Control"].Select("Control='" + ctl.Name + "' AND Dialog_='" + ctl.Parent.Name + "'")[0];

				export.Tables["Control"].Rows.Add(ctlRow.ItemArray); // Save the control itself

				if(ctlRow["Type"].ToString().Equals("Billboard")) 
				{
					foreach(DataRow r in project.Tables["Billboard"].Select("Billboard='" + ctlRow["Control"].ToString() + "'")) 
					{
						export.Tables["Billboard"].Rows.Add(r.ItemArray); 
					}
					foreach(DataRow r in project.Tables["BBControl"].Select("Billboard_='" + ctlRow["Control"].ToString() + "'")) 
					{
						export.Tables["BBControl"].Rows.Add(r.ItemArray);
					}
				}

				if(ctlRow["Type"].ToString().Equals("CheckBox")) 
				{
					foreach(DataRow r in project.Tables["CheckBox"].Select("Property='" + ctlRow["Property"].ToString() + "'")) 
					{
						export.Tables["CheckBox"].Rows.Add(r.ItemArray); 
					}
				}
				if(ctlRow["Type"].ToString().Equals("ComboBox")) 
				{
					foreach(DataRow r in project.Tables["ComboBox"].Select("Property='" + ctlRow["Property"].ToString() + "'")) 
					{
						export.Tables["ComboBox"].Rows.Add(r.ItemArray); 
					}
				}
				if(ctlRow["Type"].ToString().Equals("ListBox")) 
				{
					foreach(DataRow r in project.Tables["ListBox"].Select("Property='" + ctlRow["Property"].ToString() + "'")) 
					{
						export.Tables["ListBox"].Rows.Add(r.ItemArray); 
					}
				}
				if(ctlRow["Type"].ToString().Equals("ListView")) 
				{
					foreach(DataRow r in project.Tables["ListView"].Select("Property='" + ctlRow["Property"].ToString() + "'")) 
					{
						export.Tables["ListView"].Rows.Add(r.ItemArray); 
					}
				}
				if(ctlRow["Type"].ToString().Equals("RadioButtonGroup")) 
				{
					foreach(DataRow r in project.Tables["RadioButton"].Select("Property='" + ctlRow["Property"].ToString() + "'")) 
					{
						export.Tables["RadioButton"].Rows.Add(r.ItemArray); 
					}
				}
			}

			return(export);
		}

		/// <summary>
		/// The exports of all selected non-form controls are merged into one schema clone. Passing
		/// true to SetDataObject keeps the data on the clipboard after the application exits.
		/// </summary>
		private void menuService_ItemCopy(object sender, System.EventArgs e)
		{
			DataSet export = project.Clone();
			ISelectionService s = (ISelectionService)serviceContainer.GetService(typeof(ISelectionService));
			object[] selection = (object[])s.GetSelectedComponents();
			foreach(System.Windows.Forms.Control ctl in selection) 
			{
				if(!(ctl is Form)) 
				{
					export.Merge(ExportControl(ctl), false, System.Data.MissingSchemaAction.Ignore);
				}
			}
			Clipboard.SetDataObject(new DataObject(export), true);
		}

		/// <summary>
		/// Copy must run before delete, because the export reads rows that the delete removes.
		/// </summary>
		private void menuService_ItemCut(object sender, System.EventArgs e)
		{
			menuService_ItemCopy(sender, e);
			menuService_ItemDelete(sender, e);
		}

		private void menuService_ItemDelete(object sender, System.EventArgs e)
		{
			bool changed = false;
			ISelectionService s = (ISelectionService)serviceContainer.GetService(typeof(ISelectionService));
			object[] selection = (object[])s.GetSelectedComponents();
			foreach(System.Windows.Forms.Control ctl in selection) 
			{
				if(!(ctl is Form)) 
				{
					// The list entry is removed in the same form ComponentAdded used for it: a
					// plain name, or name plus Tag.
					if(ctl.Tag == null || ctl.Tag.ToString().Equals(ctlTreeView.SelectedNode.Text)) 
					{
						ctlControlsList.Items.Remove(ctl.Name);
					}
					else
					{
						ctlControlsList.Items.Remove(new ExtendedObj(ctl.Name, ctl.Tag));
					}
					// SaveData runs only if at least one RemoveControl call reported a change.
					if(RemoveControl(ctl, false)) 
					{
						changed = true;
					}
				}
			}
			if(changed) 
			{
				SaveData(false);
			}
		}

		/// <summary>
		/// The source dialog is taken from the first Control row, and that dialog's rows are moved
		/// to the current dialog with Control_Next cleared. Each name that clashes with a control
		/// in the current dialog gets an increasing suffix. Example: if Next and Next1 both exist,
		/// the pasted control becomes Next2.
		/// </summary>
		private void ImportControls(DataSet ds)
		{
			if(ds.Tables["Control"].Rows.Count > 0) 
			{
				string copiedDialog = ds.Tables["Control"].Rows[0]["Dialog_"].ToString();
				string thisDialog = ctlTreeView.SelectedNode.Text;

				DataRow[] drArr = ds.Tables["Control"].Select("Dialog_='" + copiedDialog + "'");
				if(drArr != null )
				{
					foreach(DataRow dr in drArr) 
					{
						dr["Dialog_"] = thisDialog;
						dr["Control_Next"] = null;
					}
				}

				foreach(DataRow dr in ds.Tables["Control"].Rows) 
				{
					int index = 0;
					string ctlName = dr["Control"].ToString();
					string ctlNameOrig = dr["Control"].ToString();

					DataRow[] rows = project.Tables["Control"].Select("Dialog_='" + ((TreeViewEx)ctlTreeView).SelectedNode.Text + "' AND Control='" + ctlName + "'");
					while(rows != null && rows.Length > 0) 
					{
						index++;
						ctlName = dr["Control"].ToString() + index.ToString();
						rows = project.Tables["Control"].Select("Dialog_='" + ((TreeViewEx)ctlTreeView).SelectedNode.Text + "' AND Control='" + ctlName + "'");
					}

					if(!ctlName.Equals(ctlNameOrig)) 
					{
						if(ds.Tables.Contains("Billboard")) 
						{
							// Column 1 still holds the old name here, because dr["Control"] is
							// reassigned only after the billboard rows are renamed.
							drArr = ds.Tables["Billboard"].Select("Billboard='" + dr[1].ToString() + "'");
							if(drArr != null) 
							{
								foreach(DataRow d in drArr) 
								{
									d["Billboard"] = ctlName;
								}
							}
						}
						if(ds.Tables.Contains("BBControl")) 
						{
							drArr = ds.Tables["BBControl"].Select("Billboard_='" + dr[1].ToString() + "'");
							if(drArr != null) 
							{
								foreach(DataRow d in drArr) 
								{
									d["Billboard_"] = ctlName;
								}
							}
						}
						dr["Control"] = ctlName;
					}
				}


				// Handle any new strings that might appear
				if(ds.Tables.Contains("ASString")) 
				{
					// Incoming strings whose key already exists in the project are deleted, so the
					// project keeps its own text. AcceptChanges then removes the deleted rows from
					// the incoming table.
					if(project.Tables.Contains("ASString")) 
					{
						foreach(DataRow dr in ds.Tables["ASString"].Select("")) 
						{
							if(project.Tables["ASString"].Select("ASString='" + dr["ASString"].ToString() + "'").Length > 0)  
							{
								dr.Delete();
							}
						}
						ds.Tables["ASString"].AcceptChanges();
					}
					else
					{
						// When the project has no string table, the incoming strings are resolved
						// with LCID 1033 into the rows, and the incoming table is dropped before
						// the merge.
						Cylerio.ObleNix.Library.Utility.ResolveAllStrings(ds, 1033);
						ds.Tables.Remove("ASString");
					}	
				}

				// The merge ignores columns and tables that the project schema lacks.
				project.Merge(ds, false, System.Data.MissingSchemaAction.Ignore);
				SaveData(true);
			}
		}

		private void menuService_ItemPaste(object sender, System.EventArgs e)
		{
			if(Clipboard.GetDataObject() != null) 
			{
				IDataObject dataObject = Clipboard.GetDataObject();
				// A DataSet that holds Dialog rows is not pasted here; only sets without dialogs
				// are imported as controls.
				if(dataObject.GetDataPresent(typeof(DataSet)) && (Clipboard.GetDataObject().GetData(typeof(DataSet)) as DataSet).Tables["Dialog"].Rows.Count <= 0) 
				{
					DataSet importing = (DataSet)dataObject.GetData(typeof(DataSet));
					ImportControls(importing);
				}
			}
		}

		/// <summary>
		/// Mirrors bring-to-front: forms are skipped, and the project is saved once after the loop.
		/// </summary>
		private void menuService_ItemSendToBack(object sender, System.EventArgs e)
		{
			ISelectionService s = (ISelectionService)serviceContainer.GetService(typeof(ISelectionService));
			object[] selection = (object[])s.GetSelectedComponents();
			foreach(System.Windows.Forms.Control ctl in selection) 
			{
				if(!(ctl is Form)) 
				{
					CtlToBack(ctl);
				}
			}
			SaveData(false);
		}
		#endregion

		#endregion
	}
}
