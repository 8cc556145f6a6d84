/*
 * Drives the Forms page of an installation package project in the shared IDE. Open creates a blank
 * project by answering the New Project dialog, cancelling the wizard and keeping the blank
 * project, then selects the Forms node so the page appears. Tests call the page's own handlers by
 * name on the UI thread, select dialogs in its tree and controls through the designer's
 * ISelectionService, and then read the Dialog, Control, ControlEvent and related tables of the
 * project DataSet. Open must run before any row helper because it sets the project field; Close
 * logs the errors the UI helper collected and then discards the project.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Cylerio.ObleNix.UI;
using Xunit;
using Xunit.Abstractions;

namespace ObleNix.Tests
{
	/// <summary>
	/// The Forms page (forms designer) of an installation package, driven through its own handlers
	/// in the running IDE; each test checks the project tables the page writes.
	/// </summary>
	[Collection("UI")]
	public class FormsDesignerTests
	{
		private readonly IdeFixture ide;
		private readonly ITestOutputHelper output;
		/// <summary>
		/// The open project's DataSet, set by Open and read by Rows. A test that reopens a project
		/// must reassign it.
		/// </summary>
		private DataSet project;

		public FormsDesignerTests(IdeFixture ide, ITestOutputHelper output)
		{
			this.ide = ide;
			this.output = output;
			// Runs in every constructor, since xUnit builds a new instance for each test.
			ide.Reset();
		}

		#region Helpers
		/// <summary>File > New > Installation Package (wizard cancelled, blank project kept), then the Forms page.</summary>
		private void Open(string name)
		{
			// Every test creates its project in the same Forms folder, under a name of its own.
			string loc = Path.Combine(ide.Work, "Forms");
			// Only the "Installation Package" item stays selected; every other item is deselected.
			ide.Ui.Answers["NewProject"] = delegate(Form f)
			{
				ListView list = (ListView)UiThread.Get(f, "ctlListView");
				foreach (ListViewItem item in list.Items)
					item.Selected = item.Text == "Installation Package";
				((TextBox)UiThread.Get(f, "ctlTxtName")).Text = name;
				((TextBox)UiThread.Get(f, "ctlTxtLocation")).Text = loc;
				f.DialogResult = DialogResult.OK;
				return true;
			};
			// Cancel asks whether to keep a blank project: clicked after the watcher's tick, so
			// that the watcher can answer that question.
			ide.Ui.Answers["MSIWizard"] = delegate(Form f)
			{
				// BeginInvoke posts the Cancel click to the wizard's message queue, so this answer
				// returns before the click happens.
				f.BeginInvoke((MethodInvoker)delegate { ((Button)UiThread.Get(f, "CancelBtn")).PerformClick(); });
				return true;
			};
			// Yes keeps the blank project after the cancelled wizard.
			ide.Ui.Answers["MessageBoxForm"] = delegate(Form f) { f.DialogResult = DialogResult.Yes; return true; };
			try
			{
				// The answers above respond to the dialogs this call opens, one after the other.
				ide.Ui.Run(delegate { ide.Form.CreateNewProject(); });
			}
			finally
			{
				// Removed even if creation throws, so a later project's wizard is not cancelled by
				// this answer.
				ide.Ui.Answers.Remove("MSIWizard");
			}
			Ui(delegate
			{
				project = ide.Form.Project;
				// Every category of the project explorer is searched for a node named "Forms";
				// selecting it shows the page in the central area.
				foreach (TreeNode cat in ide.Form.ProjectExplorer.Nodes)
					foreach (TreeNode node in cat.Nodes)
						if (node.Text == "Forms")
							ide.Form.ProjectExplorer.SelectedNode = node;
				Assert.IsType<CCUIForms>(Page);
			});
		}

		private void Close()
		{
			// The errors the UI helper collected are written to the test output and cleared, so
			// they appear in the log of the test that caused them.
			lock (ide.Ui.Errors) foreach (Exception x in ide.Ui.Errors) output.WriteLine("ERR " + x);
			ide.Ui.Errors.Clear();
			// The save-changes question is answered No, so the test's edits are dropped.
			ide.Ui.Answers["MessageBoxForm"] = delegate(Form f) { f.DialogResult = DialogResult.No; return true; };
			ide.Ui.Run(delegate { UiThread.Call(ide.Form, "DeactivateProject", true); });
		}

		private void Ui(Action action)
		{
			ide.Ui.Run(action);
		}

		private CCUIForms Page
		{
			// The Forms page is taken to be the first control of the central area.
			get { return (CCUIForms)ide.Form.CentralControl.Controls[0]; }
		}

		private void Click(string handler)
		{
			// Handlers get a null sender and EventArgs.Empty, as a menu click would send; callers
			// must already be on the UI thread.
			UiThread.Call(Page, handler, null, EventArgs.Empty);
		}

		private TreeView Tree
		{
			get { return (TreeView)UiThread.Get(Page, "ctlTreeView"); }
		}

		/// <summary>Selects a form in the form tree, which opens it on the design surface.</summary>
		private void Select(string dialog)
		{
			TreeNode found = null;
			// Only the form nodes under the root are searched. The last node with the name wins,
			// and a missing name fails the test.
			foreach (TreeNode node in Tree.Nodes[0].Nodes)
				if (node.Text == dialog)
					found = node;
			Assert.NotNull(found);
			Tree.SelectedNode = found;
		}

		private Form Surface
		{
			// The page's "form" field is the root of the design surface, named after the dialog
			// shown.
			get { return (Form)UiThread.Get(Page, "form"); }
		}

		private Control Ctl(string name)
		{
			// Only direct children of the surface are searched. An unknown name throws, naming the
			// control.
			foreach (Control c in Surface.Controls)
				if (c.Name == name)
					return c;
			throw new Exception("no control " + name + " on the surface");
		}

		/// <summary>Selects controls on the design surface; the first is the primary selection.</summary>
		private void SelectControls(params string[] names)
		{
			object[] controls = new object[names.Length];
			for (int i = 0; i < names.Length; i++)
				controls[i] = Ctl(names[i]);
			// The page's service container holds the designer's selection service.
			ISelectionService selection = (ISelectionService)((ServiceContainer)UiThread.Get(Page, "serviceContainer")).GetService(typeof(ISelectionService));
			// Replaces the whole selection with these controls.
			selection.SetSelectedComponents(controls);
			// If the first control did not become primary, it is added again with Primary|Add.
			// This makes it primary without dropping the rest, and the layout commands measure
			// against that primary control.
			if (selection.PrimarySelection != controls[0])
				selection.SetSelectedComponents(new object[] { controls[0] }, SelectionTypes.Primary | SelectionTypes.Add);
		}

		private DataRow[] Rows(string table, string filter)
		{
			// The filter uses DataTable.Select syntax; an empty filter returns every row.
			return project.Tables[table].Select(filter);
		}

		private DataRow ControlRow(string dialog, string control)
		{
			DataRow[] rows = Rows("Control", "Dialog_='" + dialog + "' AND Control='" + control + "'");
			// Assert.Single makes the lookup fail unless exactly one row matches the dialog and
			// control pair.
			Assert.Single(rows);
			return rows[0];
		}

		private int ToUnits(int pixels)
		{
			// Converts a pixel value with the page's own PixelsToMSI, the same conversion the
			// tables are written with, so tests compare in the tables' units.
			return (int)UiThread.Call(Page, "PixelsToMSI", pixels);
		}

		/// <summary>New Form with the Message template of Support\Templates.</summary>
		private void NewFromTemplate()
		{
			// The Message template gives a form MessageDlg with three controls. A second use while
			// MessageDlg exists gives MessageDlg1.
			ide.Ui.Answers["NewDlgFromTemplate"] = delegate(Form f)
			{
				foreach (ListViewItem item in ((ListView)UiThread.Get(f, "ctlList")).Items)
					item.Selected = item.Text == "Message";
				f.DialogResult = DialogResult.OK;
				return true;
			};
			Ui(delegate { Click("cmpCMNewForm_Click"); });
		}

		/// <summary>Answers the next file dialog (Mono's DialogForm) with its preset file name.</summary>
		private void AnswerFileDialog(string button)
		{
			ide.Ui.Answers["DialogForm"] = delegate(Form f)
			{
				Button b = FindButton(f, button);
				// The click is posted, so the file dialog answers itself after this answer
				// returns, keeping the file name preset on the dialog component.
				f.BeginInvoke((MethodInvoker)delegate { b.PerformClick(); });
				return true;
			};
		}

		private static Button FindButton(Control c, string text)
		{
			// Depth-first search: returns the first button with that text at any depth, or null if
			// there is none.
			foreach (Control x in c.Controls)
			{
				if (x is Button && x.Text == text)
					return (Button)x;
				Button b = FindButton(x, text);
				if (b != null)
					return b;
			}
			return null;
		}

		/// <summary>Shows a tab of the page's NETXP tab controls, as a click on it does.</summary>
		private void ShowTab(string tabControl, string tab)
		{
			object tabs = UiThread.Get(Page, tabControl);
			// The tab control is reached by reflection because its type is not referenced here.
			// DoEvents then processes the messages the tab change posts.
			tabs.GetType().GetProperty("SelectedTab").SetValue(tabs, UiThread.Get(Page, tab), null);
			Application.DoEvents();
		}

		/// <summary>Selects an item of an events list and right-clicks it, which enables the menu's commands.</summary>
		private void RightClick(string list, int index)
		{
			ListView lv = (ListView)UiThread.Get(Page, list);
			// The old selection is cleared first, so the right-click acts on this item alone.
			lv.SelectedItems.Clear();
			lv.Items[index].Selected = true;
			Rectangle b = lv.Items[index].Bounds;
			// The right-click lands 2 pixels inside the item's bounds, so the handler's position
			// check finds the item.
			UiThread.Call(Page, "EventsListMouseUp", lv, new MouseEventArgs(MouseButtons.Right, 1, b.X + 2, b.Y + 2, 0));
		}

		/// <summary>The Events tab with the events a control triggers.</summary>
		private void ShowEventsOf(string control)
		{
			ShowTab("ctlTabControl", "ctlTPEvents");
			System.Windows.Forms.ComboBox controls = (System.Windows.Forms.ComboBox)UiThread.Get(Page, "ctlEventsControlsList");
			// The item whose Name matches the control is selected, so the events list shows that
			// control's events.
			foreach (object o in controls.Items)
				if (((EventsControlsListItem)o).Name == control)
					controls.SelectedItem = o;
			ShowTab("ctlEventsTabControl", "ctlEventsTab");
		}
		#endregion

		[Fact]
		public void FormTree_ListsTheDialogRows()
		{
			Open("FormTree");
			try
			{
				Ui(delegate
				{
					Assert.Equal("Forms", Tree.Nodes[0].Text);
					Assert.NotEmpty(Rows("Dialog", ""));
					// The tree has one node per Dialog row, and Select below must find each of
					// them.
					Assert.Equal(Rows("Dialog", "").Length, Tree.Nodes[0].Nodes.Count);
					foreach (DataRow r in Rows("Dialog", ""))
						Select(r["Dialog"].ToString());
				});
			}
			finally { Close(); }
		}

		[Fact]
		public void NewForm_Blank_AddsADialogWithALabel()
		{
			Open("NewBlank");
			try
			{
				ide.Ui.Answers["NewDlgFromTemplate"] = delegate(Form f)
				{
					((ListView)UiThread.Get(f, "ctlList")).Items[0].Selected = true;
					f.DialogResult = DialogResult.OK;
					return true;
				};
				Ui(delegate
				{
					Click("cmpCMNewForm_Click");
					DataRow dlg = Rows("Dialog", "Dialog='NewForm1'")[0];
					// The blank form is named NewForm1, 300 wide, with a Text control named Label
					// as its first control.
					Assert.Equal("300", dlg["Width"].ToString());
					Assert.Equal("Label", dlg["Control_First"].ToString());
					Assert.Equal("Text", ControlRow("NewForm1", "Label")["Type"].ToString());
					Assert.Equal("NewForm1", Tree.SelectedNode.Text);
					Assert.IsType<Cylerio.ObleNix.UI.Text>(Ctl("Label"));
				});
			}
			finally { Close(); }
		}

		[Fact]
		public void NewForm_FromTemplate_TwiceAddsTwoDialogsWithTheirControlsAndEvents()
		{
			Open("NewTemplate");
			try
			{
				// The _Validation row count is kept, to compare after both forms are added.
				int validation = project.Tables["_Validation"].Rows.Count;
				NewFromTemplate();
				NewFromTemplate();
				Ui(delegate
				{
					foreach (string dialog in new string[] { "MessageDlg", "MessageDlg1" })
					{
						Assert.Single(Rows("Dialog", "Dialog='" + dialog + "'"));
						// The Message template gives three controls, among them an OK push button
						// that ends the dialog.
						Assert.Equal(3, Rows("Control", "Dialog_='" + dialog + "'").Length);
						Assert.Equal("PushButton", ControlRow(dialog, "OK")["Type"].ToString());
						Assert.Single(Rows("ControlEvent", "Dialog_='" + dialog + "' AND Control_='OK' AND Event='EndDialog'"));
					}
					// the _Validation rows lent for the rename do not end up in the project twice
					Assert.Equal(validation, project.Tables["_Validation"].Rows.Count);
				});
			}
			finally { Close(); }
		}

		[Fact]
		public void DeleteForm_RemovesItsRowsAndTheEventsThatOpenIt()
		{
			Open("DeleteForm");
			try
			{
				NewFromTemplate();
				Ui(delegate
				{
					// A button of another dialog, CancelDlg, spawns MessageDlg. Deleting
					// MessageDlg must also remove this event, which points at it only through
					// Argument.
					project.Tables["ControlEvent"].Rows.Add(new object[] { "CancelDlg", "No", "SpawnDialog", "MessageDlg", "1", 2 });
					Select("MessageDlg");
				});
				// Yes confirms the deletion question.
				ide.Ui.Answers["MessageBoxForm"] = delegate(Form f) { f.DialogResult = DialogResult.Yes; return true; };
				Ui(delegate
				{
					Click("cmpCMDelForm_Click");
					Assert.Empty(Rows("Dialog", "Dialog='MessageDlg'"));
					Assert.Empty(Rows("Control", "Dialog_='MessageDlg'"));
					Assert.Empty(Rows("ControlEvent", "Dialog_='MessageDlg' OR Argument='MessageDlg'"));
					foreach (TreeNode node in Tree.Nodes[0].Nodes)
						Assert.NotEqual("MessageDlg", node.Text);
				});
			}
			finally { Close(); }
		}

		[Fact]
		public void RenameForm_RenamesTheRowsThatReferToIt()
		{
			Open("RenameForm");
			try
			{
				NewFromTemplate();
				Ui(delegate
				{
					// A NewDialog event in CancelDlg points at MessageDlg by Argument, and the
					// rename must update it.
					project.Tables["ControlEvent"].Rows.Add(new object[] { "CancelDlg", "No", "NewDialog", "MessageDlg", "1", 2 });
					TreeNode node = null;
					foreach (TreeNode n in Tree.Nodes[0].Nodes)
						if (n.Text == "MessageDlg")
							node = n;
					// The label-edit handler is called as if the node's label had been edited to
					// "Goodbye".
					UiThread.Call(Page, "ctlTreeView_AfterLabelEdit", Tree, new NodeLabelEditEventArgs(node, "Goodbye"));
					Assert.Empty(Rows("Dialog", "Dialog='MessageDlg'"));
					// The Dialog row, its three Control rows, its own events and the argument in
					// CancelDlg all follow the new name.
					Assert.Equal("OK", Rows("Dialog", "Dialog='Goodbye'")[0]["Control_First"].ToString());
					Assert.Equal(3, Rows("Control", "Dialog_='Goodbye'").Length);
					Assert.Single(Rows("ControlEvent", "Dialog_='Goodbye' AND Event='EndDialog'"));
					Assert.Single(Rows("ControlEvent", "Dialog_='CancelDlg' AND Event='NewDialog' AND Argument='Goodbye'"));
					Select("Goodbye");
				});
			}
			finally { Close(); }
		}

		[Fact]
		public void ExportAndImport_WriteAFormAsXmlAndReadItBackUnderAFreeName()
		{
			Open("ExportImport");
			try
			{
				string file = Path.Combine(ide.Work, "Forms", "Message-export.xml");
				NewFromTemplate();
				// The Save button of the file dialog is clicked, keeping the FileName preset
				// below.
				AnswerFileDialog("Save");
				Ui(delegate
				{
					Select("MessageDlg");
					((SaveFileDialog)UiThread.Get(Page, "cmpSaveDlg")).FileName = file;
					Click("cmpCMExpForm_Click");
				});
				DataSet written = new DataSet();
				// The export is a DataSet with schema holding the form's Dialog row and its three
				// Control rows.
				written.ReadXml(file, XmlReadMode.ReadSchema);
				Assert.Equal("MessageDlg", written.Tables["Dialog"].Rows[0]["Dialog"]);
				Assert.Equal(3, written.Tables["Control"].Rows.Count);

				AnswerFileDialog("Open");
				Ui(delegate
				{
					((OpenFileDialog)UiThread.Get(Page, "cmpOpenDlg")).FileName = file;
					Click("cmpCMImpForm_Click");
					// MessageDlg still exists, so the import takes the next free name,
					// MessageDlg1, and leaves the original's three controls untouched.
					Assert.Single(Rows("Dialog", "Dialog='MessageDlg1'"));
					Assert.Equal(3, Rows("Control", "Dialog_='MessageDlg1'").Length);
					Assert.Single(Rows("ControlEvent", "Dialog_='MessageDlg1' AND Event='EndDialog'"));
					Assert.Equal(3, Rows("Control", "Dialog_='MessageDlg'").Length);
				});
			}
			finally { ide.Ui.Answers.Remove("DialogForm"); Close(); }
		}

		[Fact]
		public void CutCopyPaste_MoveAndCopyAFormThroughTheClipboard()
		{
			Open("CutCopyPaste");
			try
			{
				NewFromTemplate();
				// Any message box shown during the cut is answered Yes.
				ide.Ui.Answers["MessageBoxForm"] = delegate(Form f) { f.DialogResult = DialogResult.Yes; return true; };
				Ui(delegate
				{
					Select("MessageDlg");
					Click("cmpCMCut_Click");
					Assert.Empty(Rows("Dialog", "Dialog='MessageDlg'"));
					// The cut form is gone, so pasting gives it back its own name with all its
					// controls.
					Click("cmpCMPaste_Click");
					Assert.Single(Rows("Dialog", "Dialog='MessageDlg'"));
					Assert.Equal(3, Rows("Control", "Dialog_='MessageDlg'").Length);

					Select("MessageDlg");
					Click("cmpCMCopy_Click");
					// Copying while MessageDlg exists gives the pasted form the free name
					// MessageDlg1.
					Click("cmpCMPaste_Click");
					Assert.Single(Rows("Dialog", "Dialog='MessageDlg'"));
					Assert.Equal(3, Rows("Control", "Dialog_='MessageDlg1'").Length);
				});
			}
			finally { Close(); }
		}

		[Fact]
		public void CopyPasteBillboard_InTheSameForm_KeepsTheOriginalsContents()
		{
			Open("PasteBB");
			try
			{
				NewFromTemplate();
				Ui(delegate
				{
					// A Billboard control BB at 10,10, 100 by 50, whose Billboard row holds one
					// text line "Hello".
					project.Tables["Control"].Rows.Add(new object[] { "MessageDlg", "BB", "Billboard", 10, 10, 100, 50, 3, null, null, null, null });
					project.Tables["Billboard"].Rows.Add(new object[] { "BB", "Complete", "InstallFiles", 1 });
					project.Tables["BBControl"].Rows.Add(new object[] { "BB", "Line1", "Text", 0, 0, 50, 10, 3, "Hello" });
					Select("MessageDlg");
					SelectControls("BB");
					// Copy and paste go through the page's menu service handlers, as the
					// designer's Edit menu does.
					UiThread.Call(Page, "menuService_ItemCopy", null, EventArgs.Empty);
					// Edited after the copy: the original keeps the edit, the pasted copy has the copied text.
					Rows("BBControl", "Billboard_='BB' AND BBControl='Line1'")[0]["Text"] = "Edited";
					UiThread.Call(Page, "menuService_ItemPaste", null, EventArgs.Empty);
					// The pasted billboard control is named BB1, and ControlRow asserts there is
					// exactly one.
					ControlRow("MessageDlg", "BB1");
					Assert.Equal("Edited", Rows("BBControl", "Billboard_='BB' AND BBControl='Line1'")[0]["Text"].ToString());
					Assert.Equal("Hello", Rows("BBControl", "Billboard_='BB1' AND BBControl='Line1'")[0]["Text"].ToString());
				});
			}
			finally
			{
				Close();
			}
		}

		[Fact]
		public void OpenForm_ShowsItsControlsOnTheSurface()
		{
			Open("OpenForm");
			try
			{
				Ui(delegate
				{
					Select("CancelDlg");
					Assert.Equal("CancelDlg", Surface.Name);
					DataRow[] rows = Rows("Control", "Dialog_='CancelDlg'");
					// Each Control row is shown as one control on the surface, with its table X
					// equal to its pixel Left converted by ToUnits.
					Assert.Equal(rows.Length, Surface.Controls.Count);
					foreach (DataRow r in rows)
					{
						Control c = Ctl(r["Control"].ToString());
						// the designer class is named after the control type
						Assert.Equal(r["Type"].ToString(), c.GetType().Name);
						Assert.Equal(r["X"].ToString(), ToUnits(c.Left).ToString());
					}
				});
			}
			finally { Close(); }
		}

		[Fact]
		public void Toolbox_AddsAControlRowThatIsKeptAfterSaveAndReopen()
		{
			Open("Toolbox");
			string saved = Path.Combine(ide.Work, "Forms", "Toolbox-saved.asproj.xml");
			try
			{
				NewFromTemplate();
				Ui(delegate
				{
					Select("MessageDlg");
					ToolboxService toolbox = (ToolboxService)UiThread.Get(Page, "toolboxService");
					// The Edit item is found in the toolbox, and ToolPicked drops it on the form
					// as the designer would, named Edit1.
					foreach (ToolboxItem item in toolbox.GetToolboxItems())
						if (item.TypeName == typeof(Edit).FullName)
							((IToolboxUser)UiThread.Get(Page, "rootDesigner")).ToolPicked(item);
					DataRow row = ControlRow("MessageDlg", "Edit1");
					Assert.Equal("Edit", row["Type"].ToString());
					Assert.IsType<Edit>(Ctl("Edit1"));
					// Saved to its own file, so the reopen below reads what was written.
					UiThread.Call(ide.Form, "SaveProject", saved);
				});
				Close();
				// Reopening yields a new DataSet, so project is reassigned before the check.
				Ui(delegate { ide.Form.OpenProject(saved); project = ide.Form.Project; });
				Assert.Equal("Edit", ControlRow("MessageDlg", "Edit1")["Type"].ToString());
			}
			finally { Close(); }
		}

		[Fact]
		public void MoveAndResize_WriteTheControlRow()
		{
			Open("MoveResize");
			try
			{
				NewFromTemplate();
				Ui(delegate
				{
					Select("MessageDlg");
					// as the designer does when a control is dragged or its edge pulled
					Control ok = Ctl("OK");
					// The PropertyDescriptor sets Location as a drag on the surface would.
					TypeDescriptor.GetProperties(ok)["Location"].SetValue(ok, new Point(200, 100));
					// The control is looked up again by name before resizing, so the size goes to
					// whichever control carries the name now.
					ok = Ctl("OK");
					TypeDescriptor.GetProperties(ok)["Size"].SetValue(ok, new Size(100, 40));
					DataRow row = ControlRow("MessageDlg", "OK");
					// Each pixel value is written in table units: 200 px of X is stored as
					// ToUnits(200), and so on for Y, width and height.
					Assert.Equal(ToUnits(200).ToString(), row["X"].ToString());
					Assert.Equal(ToUnits(100).ToString(), row["Y"].ToString());
					Assert.Equal(ToUnits(100).ToString(), row["Width"].ToString());
					Assert.Equal(ToUnits(40).ToString(), row["Height"].ToString());
				});
			}
			finally { Close(); }
		}

		[Fact]
		public void PropertyGrid_WritesTheEditedPropertyToTheControlRow()
		{
			Open("PropertyGrid");
			try
			{
				NewFromTemplate();
				Ui(delegate
				{
					Select("MessageDlg");
					SelectControls("OK");
					PropertyGrid grid = (PropertyGrid)UiThread.Get(Page, "ctlPropertyGrid");
					// The grid shows the button's ObjPushButton object, not the surface control
					// itself.
					Assert.IsType<ObjPushButton>(grid.SelectedObject);
					UiThread.GridSet(grid, "Text", "Close");
					Assert.Equal("Close", ControlRow("MessageDlg", "OK")["Text"].ToString());
					Assert.Equal("Close", Ctl("OK").Text);

					// A rename keeps the control's rows, found by the name before the edit.
					int events = Rows("ControlEvent", "Dialog_='MessageDlg' AND Control_='OK'").Length;
					Assert.True(events > 0);
					UiThread.GridSet(grid, "Name", "CloseBtn");
					Assert.Equal("Close", ControlRow("MessageDlg", "CloseBtn")["Text"].ToString());
					Assert.Equal(events, Rows("ControlEvent", "Dialog_='MessageDlg' AND Control_='CloseBtn'").Length);
				});
			}
			finally { Close(); }
		}

		[Fact]
		public void PropertyGrid_RenameToAnotherControlsName_IsShownByTheIdesExceptionHandlerAndLeavesTheRows()
		{
			// The handler that Main registers, with the lists of errors seen that Main makes, shows
			// the error in a message box.
			UiThread.Set(typeof(Cylerio.ObleNix.Main.MainForm), "AllExceptions", new System.Collections.Specialized.StringCollection());
			UiThread.Set(typeof(Cylerio.ObleNix.Main.MainForm), "SafeExceptions", new System.Collections.Specialized.StringCollection());
			// A delegate to the non-public static handler, so exceptions raised on the UI thread
			// reach it here as they do in the IDE.
			System.Threading.ThreadExceptionEventHandler handler = (System.Threading.ThreadExceptionEventHandler)Delegate.CreateDelegate(typeof(System.Threading.ThreadExceptionEventHandler), typeof(Cylerio.ObleNix.Main.MainForm).GetMethod("Application_ThreadException", BindingFlags.NonPublic | BindingFlags.Static));
			string shown = null;
			Open("GridError");
			// Subscribed after Open, so only this test's errors reach it, and removed again in
			// finally.
			Application.ThreadException += handler;
			try
			{
				NewFromTemplate();
				// Keeps the text of the message box the handler shows.
				ide.Ui.Answers["MessageBoxForm"] = delegate(Form f) { shown = (string)UiThread.Get(f, "msgbox_text"); f.DialogResult = DialogResult.OK; return true; };
				Ui(delegate
				{
					Select("MessageDlg");
					SelectControls("OK");
					// Description is another control of the same form, so the rename is refused.
					UiThread.GridSet((PropertyGrid)UiThread.Get(Page, "ctlPropertyGrid"), "Name", "Description");
					Application.DoEvents();
				});
				Assert.Contains("The control must have a unique name in this form.", shown);
				lock (ide.Ui.Errors)
				{
					// Exactly one error was recorded, and it is cleared so Close does not log it
					// again.
					Assert.Single(ide.Ui.Errors);
					ide.Ui.Errors.Clear();
				}
				Ui(delegate
				{
					ControlRow("MessageDlg", "OK");
					// Description's X is kept, to show a later edit does not land on its row.
					object description = ControlRow("MessageDlg", "Description")["X"];
					// The grid shows the control's own name again, and the next edit is its own.
					PropertyGrid grid = (PropertyGrid)UiThread.Get(Page, "ctlPropertyGrid");
					Assert.Equal("OK", ((ObjBaseCtl)grid.SelectedObject).Name);
					// Size goes into the table as given: width 57 is stored as 57 on OK's row.
					UiThread.GridSet(grid, "Size", new Size(57, 17));
					Assert.Equal("57", ControlRow("MessageDlg", "OK")["Width"].ToString());
					Assert.Equal(description, ControlRow("MessageDlg", "Description")["X"]);

					// The same for a form renamed to another form's name.
					((ISelectionService)((ServiceContainer)UiThread.Get(Page, "serviceContainer")).GetService(typeof(ISelectionService))).SetSelectedComponents(new object[] { Surface });
					// CancelDlg is another form's name, so this rename is refused too.
					UiThread.GridSet(grid, "Name", "CancelDlg");
					Application.DoEvents();
					Assert.Equal("MessageDlg", ((ObjDlg)grid.SelectedObject).Name);
					UiThread.GridSet(grid, "Width", 371);
					Application.DoEvents();
					// After the refused rename, the next edit still applies to MessageDlg, and
					// CancelDlg keeps its single row.
					Assert.Equal("371", Rows("Dialog", "Dialog='MessageDlg'")[0]["Width"].ToString());
					Assert.Single(Rows("Dialog", "Dialog='CancelDlg'"));
				});
				Assert.Contains("The form must have a unique name.", shown);
				lock (ide.Ui.Errors)
				{
					Assert.Single(ide.Ui.Errors);
					ide.Ui.Errors.Clear();
				}
			}
			finally
			{
				Application.ThreadException -= handler;
				Close();
			}
		}

		[Fact]
		public void LayoutCommands_AlignSizeSpaceAndCenterWriteTheControlRows()
		{
			Open("Layout");
			try
			{
				NewFromTemplate();
				Ui(delegate
				{
					Select("MessageDlg");
					SelectControls("Description", "OK");
					// With Description primary, OK takes Description's X.
					Click("cmpCMAlignLefts_Click");
					Assert.Equal(ControlRow("MessageDlg", "Description")["X"], ControlRow("MessageDlg", "OK")["X"]);

					SelectControls("Description", "OK");
					Click("cmpCMMakeSameWidth_Click");
					Assert.Equal(ControlRow("MessageDlg", "Description")["Width"], ControlRow("MessageDlg", "OK")["Width"]);

					Control ok = Ctl("OK");
					// OK is moved down to y=200 so the three controls have unequal gaps before
					// spacing.
					TypeDescriptor.GetProperties(ok)["Location"].SetValue(ok, new Point(16, 200));
					SelectControls("Description", "BottomLine", "OK");
					Click("cmpCMMakeVertSpacingEqual_Click");
					// equal gaps in pixels, each edge rounded to dialog units on the way to the table
					DataRow d1 = ControlRow("MessageDlg", "Description"), d2 = ControlRow("MessageDlg", "BottomLine"), d3 = ControlRow("MessageDlg", "OK");
					int gap1 = Convert.ToInt32(d2["Y"]) - Convert.ToInt32(d1["Y"]) - Convert.ToInt32(d1["Height"]);
					int gap2 = Convert.ToInt32(d3["Y"]) - Convert.ToInt32(d2["Y"]) - Convert.ToInt32(d2["Height"]);
					// Each edge is rounded separately, so the gaps may differ by up to 2 units.
					Assert.True(Math.Abs(gap1 - gap2) <= 2, gap1 + " / " + gap2);

					SelectControls("Description", "BottomLine");
					Click("cmpCMCenterHoriz_Click");
					Control d = Ctl("Description"), line = Ctl("BottomLine");
					// The centre uses integer halves. For example, Left 20, Width 330 and line
					// width 340 give 20 + 165 - 170 = 15.
					Assert.Equal(d.Left + d.Width / 2 - line.Width / 2, line.Left);
					Assert.Equal(ToUnits(line.Left).ToString(), ControlRow("MessageDlg", "BottomLine")["X"].ToString());
				});
			}
			finally { Close(); }
		}

		[Fact]
		public void EventsTab_AddsMovesAndDeletesEventsMappingsAndConditions()
		{
			Open("Events");
			try
			{
				NewFromTemplate();
				Ui(delegate
				{
					Select("MessageDlg");
					ShowEventsOf("OK");
					Click("cmpCMNewEvent_Click");
					// The new event is a Reset on OK with Ordering 2, after the template's
					// EndDialog at 1.
					Assert.Equal("2", Rows("ControlEvent", "Dialog_='MessageDlg' AND Event='Reset'")[0]["Ordering"].ToString());
					RightClick("ctlEventsTriggeredList", 1);
					// The new row, at index 1, is moved up, which swaps the orderings to Reset 1
					// and EndDialog 2.
					Click("cmpCMMoveUp_Click");
					Assert.Equal("1", Rows("ControlEvent", "Dialog_='MessageDlg' AND Event='Reset'")[0]["Ordering"].ToString());
					Assert.Equal("2", Rows("ControlEvent", "Dialog_='MessageDlg' AND Event='EndDialog'")[0]["Ordering"].ToString());
					RightClick("ctlEventsTriggeredList", 0);
					// Reset is now at index 0 and is deleted, leaving only EndDialog.
					Click("cmpCMDelEvent_Click");
					Assert.Empty(Rows("ControlEvent", "Dialog_='MessageDlg' AND Event='Reset'"));
					Assert.Single(Rows("ControlEvent", "Dialog_='MessageDlg'"));

					ShowTab("ctlEventsTabControl", "ctlSubscriptionsTab");
					// On the Subscriptions tab, New adds an EventMapping of ActionText to Text.
					Click("cmpCMNewEvent_Click");
					Assert.Single(Rows("EventMapping", "Dialog_='MessageDlg' AND Control_='OK' AND Event='ActionText' AND Attribute='Text'"));
					RightClick("ctlEventsHandledList", 0);
					Click("cmpCMDelEvent_Click");
					Assert.Empty(Rows("EventMapping", "Dialog_='MessageDlg'"));

					ShowTab("ctlEventsTabControl", "ctlConditionsTab");
					// On the Conditions tab, New adds a Show action with condition 1.
					Click("cmpCMNewEvent_Click");
					Assert.Single(Rows("ControlCondition", "Dialog_='MessageDlg' AND Control_='OK' AND Action='Show' AND Condition='1'"));
					RightClick("ctlConditionalActionsList", 0);
					Click("cmpCMDelEvent_Click");
					Assert.Empty(Rows("ControlCondition", "Dialog_='MessageDlg'"));
				});
			}
			finally { Close(); }
		}

		[Fact]
		public void EventsTab_EditInTheGrid_StoresTheEventItsArgumentAndCondition()
		{
			Open("EventEdit");
			try
			{
				NewFromTemplate();
				Ui(delegate
				{
					Select("MessageDlg");
					ShowEventsOf("OK");
					Click("cmpCMNewEvent_Click");
					PropertyGrid grid = (PropertyGrid)UiThread.Get(Page, "ctlPropertyGrid");
					// Selecting the new row shows its event in the grid, so the three edits below
					// go to it.
					RightClick("ctlEventsTriggeredList", 1);
					UiThread.GridSet(grid, "Event", "NewDialog");
					UiThread.GridSet(grid, "Argument", "MessageDlg");
					UiThread.GridSet(grid, "Condition", "NOT Installed");
					Assert.Single(Rows("ControlEvent", "Dialog_='MessageDlg' AND Control_='OK' AND Event='NewDialog' AND Argument='MessageDlg' AND Condition='NOT Installed'"));
				});
			}
			finally { Close(); }
		}

		[Fact]
		public void Test_PreviewsTheDialogWithItsStringsAndBitmapResolved()
		{
			Open("Preview");
			try
			{
				Ui(delegate
				{
					Select("WelcomeDlg");
					Click("cmpCMTest_Click");
					// Test starts a preview, written to a file that previewFile names.
					Assert.True((bool)UiThread.Get(Page, "previewing"));
					string file = (string)UiThread.Get(Page, "previewFile");
					Assert.True(File.Exists(file));

					Form preview = null;
					// The preview is a visible top-level window of the plain Form type; designer
					// forms are excluded because their type differs.
					foreach (Form f in Application.OpenForms)
						if (f.Visible && f.TopLevel && f.GetType() == typeof(Form))
							preview = f;
					Assert.NotNull(preview);
					// the title is a string of the project, whose text names a property
					string id = Rows("Dialog", "Dialog='WelcomeDlg'")[0]["Title"].ToString();
					Assert.StartsWith("{{@", id);
					// The title reads "{{@ID}}". Substring(3, Length - 5) strips the three leading
					// and two trailing characters: "{{@IDS_X}}", 10 characters long, gives
					// Substring(3, 5) = "IDS_X".
					string title = Rows("ASString", "ASString='" + id.Substring(3, id.Length - 5) + "' AND Language=1033")[0]["Value"].ToString();
					// [ProductName] in the string is resolved from the Property table, as the
					// preview shows it.
					title = title.Replace("[ProductName]", Rows("Property", "Property='ProductName'")[0]["Value"].ToString());
					Assert.Equal(title, preview.Text);
					Assert.Equal(Rows("Control", "Dialog_='WelcomeDlg'").Length, preview.Controls.Count);
					// The Bitmap control is shown as a PictureBox whose image was loaded from the
					// project.
					PictureBox bitmap = (PictureBox)preview.Controls["Bitmap"];
					Assert.NotNull(bitmap.Image);

					// A second click ends the preview: it hides the window and deletes the preview
					// file.
					Click("cmpCMTest_Click");
					Assert.False((bool)UiThread.Get(Page, "previewing"));
					Assert.False(preview.Visible);
					Assert.False(File.Exists(file));
				});
			}
			finally { Close(); }
		}
	}
}
