/*
 * Builds and tears down a design-time editor for one dialog kept in the project DataSet's
 * "Dialog", "Control", "BBControl" and "RadioButton" tables. Selecting a tree node first
 * deactivates any open editor and, for nodes under "Forms\", activates a new one. Activation
 * creates a service container and designer host, rebuilds a Form and its child controls from table
 * rows with sizes passed through MSIToPixels, and shows the root designer's view in the preview
 * panel. Deactivation clears the panel, lists and toolbox, and remembers the selected events-list
 * entry so the next activation can reselect it. Two helpers turn radio-button and
 * billboard-control rows into property objects, mapping attribute bits onto flags.
 */
namespace Cylerio.ObleNix.UI
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.ComponentModel.Design.Serialization;
	
	using NETXP.Controls;
	using NETXP.Controls.Bars;

	using Cylerio.ObleNix.Library;
	using Cylerio.ObleNix.Converters;
	using Cylerio.ObleNix.Plugins;

	/// <summary>
	/// Forms control. Forms designer.
	/// </summary>
	public partial class CCUIForms : UserControl, ICenterControl
	{
		/// <summary>
		/// When alreadySuspended is false the panes are suspended here, but they are resumed
		/// further down in every case, so a caller passing true must already have suspended them,
		/// as DeactivateDialogEditor(false) leaves them.
		/// </summary>
		private void ActivateDialogEditor(bool alreadySuspended)
		{
			if (!alreadySuspended)
			{
				ctlTreeView.SuspendLayout();
				ctlControlsList.SuspendLayout();
				ctlPropertyGrid.SuspendLayout();
				ctlPreviewPanel.SuspendLayout();
				(ctlToolbox as ISupportInitialize).BeginInit();
				(ctlFormattingTools as ISupportInitialize).BeginInit();
			}

			cmpCMCopy.Enabled = true;
			cmpCMCut.Enabled = true;
			cmpCMDelForm.Enabled = true;
			cmpCMExpForm.Enabled = true;
			cmpCMRenForm.Enabled = true;
			cmpCMTest.Enabled = true;
			
			// A new container and host are created on every activation; the name-creation and UI
			// services are registered before the DesignerHost is built from the container.
			serviceContainer = new ServiceContainer();
			serviceContainer.AddService(typeof(INameCreationService), new NameCreationService());
			serviceContainer.AddService(typeof(System.Windows.Forms.Design.IUIService), new UIService(mainForm));
			host = new DesignerHost(serviceContainer);

			// The toolbox service gets the preview panel as its design surface before
			// PopulateToolbox fills it.
			toolboxService = new ToolboxService(ctlToolbox);
			serviceContainer.AddService(typeof(System.Drawing.Design.IToolboxService), toolboxService);
			toolboxService.designPanel = ctlPreviewPanel;
			PopulateToolbox();

			// Layout resumes before the form is built; only the preview panel performs its pending
			// layout at once.
			ctlTreeView.ResumeLayout(false);
			ctlControlsList.ResumeLayout(false);
		    ctlPropertyGrid.ResumeLayout(false);
			ctlPreviewPanel.ResumeLayout(true);
			(ctlToolbox as ISupportInitialize).EndInit();
			(ctlFormattingTools as ISupportInitialize).EndInit();

			// Menu command events from the designer are routed to this control's handlers.
			menuService = new MenuCommandService();
			menuService.ParentCtl = this;
			serviceContainer.AddService(typeof(IMenuCommandService), menuService);

			menuService.ItemBringToFront += new EventHandler(menuService_ItemBringToFront);
			menuService.ItemCopy += new EventHandler(menuService_ItemCopy);
			menuService.ItemCut += new EventHandler(menuService_ItemCut);
			menuService.ItemDelete += new EventHandler(menuService_ItemDelete);
			menuService.ItemPaste += new EventHandler(menuService_ItemPaste);
			menuService.ItemSendToBack += new EventHandler(menuService_ItemSendToBack);
			menuService.Preview += new EventHandler(menuService_Preview);
			menuService.SelectAll += new EventHandler(menuService_SelectAll);
			menuService.PreShowItemContextMenu += new EventHandler(menuService_PreShowItemContextMenu);
			menuService.PreShowContextMenu += new EventHandler(menuService_PreShowContextMenu);
			
			mainForm.MainMenu.BeginInit();

			Control ct;
			CommandContextMenu ccm;

			// Populate context menu with dialog menu items.
			ccm = new CommandContextMenu();
			// The shared context menu takes every item-context entry, then main context entries up
			// to and including "P&review". For example, entries X, &Paste, P&review, Y add X and
			// P&review, and Y is never reached.
			foreach (CommandBarItem cbi in menuService.GetItemContextMenu().Items)
				ccm.Items.Add(cbi);
			foreach (CommandBarItem cbi in menuService.GetContextMenu().Items)
			{
				// Entries tagged with mainForm and the "&Paste" entry are skipped; entries with
				// null or empty text are kept.
				if (cbi.Tag != mainForm && (cbi.Text == null || cbi.Text.Length <= 0 || !cbi.Text.Equals("&Paste")))
				{
					ccm.Items.Add(cbi);
					if (cbi.Text != null && cbi.Text.Length > 0 && cbi.Text.Equals("P&review"))
						break;
				}
			}
			
			// The main form's edit menus are replaced only while the tree view does not have
			// focus.
			if ( ! ctlTreeView.Focused )
			{
				Utility.DetachEditMenus(mainForm);
				Utility.AttachEditMenu(mainForm, ccm);
			}
			mainForm.MainMenu.EndInit();

			string	cname, ctype;
			// Single quotes are doubled for the Select filter, so a dialog named O'Brien becomes
			// 'O''Brien'. Indexing [0] throws if no row matches.
			DataRow	r = project.Tables["Dialog"].Select("Dialog='" + ctlTreeView.SelectedNode.Text.Replace("'", "''") + "'")[0];
			form = host.CreateComponent(typeof(Form)) as Form;
			form.SuspendLayout();
			// TopLevel is turned off so the form can sit inside the designer's view instead of
			// opening as its own window.
			form.TopLevel = false;
			form.ClientSize = new Size(MSIToPixels(int.Parse(r["Width"].ToString())), MSIToPixels(int.Parse(r["Height"].ToString())));
			form.Name = r["Dialog"].ToString();
			form.Text = new LocalizableString(r["Title"].ToString()).Text;
			// The accessible name and description act as kind tags: the form is "Dialog"/"Form",
			// child controls are "Control" plus their Type text.
			form.AccessibleDescription = "Form"; // Default Control type...
			form.AccessibleName = "Dialog";

			// Attribute bit 128 makes the form right-to-left; children set to Inherit follow it.
			int at = int.Parse(r["Attributes"].ToString());
			if ((at & 128) == 128)
				form.RightToLeft = RightToLeft.Yes;


			// The controls list receives the dialog name first, then each control name, with
			// billboard children and radio buttons added as ExtendedObj pairs that carry their
			// parent.
			ctlControlsList.BeginUpdate();
			ctlControlsList.Items.Add(r["Dialog"].ToString());
			ControlTypeEditor.ParentDialog = form.Name;

			int order = 0;
			DataRow[]	r0 = project.Tables["Control"].Select("Dialog_='" + r["Dialog"].ToString().Replace("'", "''") + "'");
			// Rows are walked from last to first while order counts up from 0, so the last row
			// returned by Select gets TabIndex 0.
			for (int i=r0.Length-1;i>=0;i--)
			{
				DataRow		r1 = r0[i];
				ctlControlsList.Items.Add(r1["Control"].ToString());

				Control ct2 = null;
				// The Type column picks the component class; any unlisted type falls back to a
				// plain UserControl.
				switch (r1["Type"].ToString())
				{
				case "Billboard":
					ct2 = host.CreateComponent(typeof(Billboard)) as Control;
					break;
				case "Bitmap": 
					ct2 = host.CreateComponent(typeof(Bitmap)) as Control;
					break;
				case "CheckBox": 
					ct2 = host.CreateComponent(typeof(CheckBox)) as Control;
					break;
				case "ComboBox": 
					ct2 = host.CreateComponent(typeof(ComboBox)) as Control;
					break;
				case "DirectoryCombo": 
					ct2 = host.CreateComponent(typeof(DirectoryCombo)) as Control;
					break;
				case "DirectoryList": 
					ct2 = host.CreateComponent(typeof(DirectoryList)) as Control;
					break;
				case "Edit":
					ct2 = host.CreateComponent(typeof(Edit)) as Control;
					// Edit attribute bit 65536 turns on multiline and bit 131072 masks input with
					// '*'; a value of 196608 sets both.
					int attrib = int.Parse(r1["Attributes"].ToString());
					if ((attrib & 65536) == 65536)
						(ct2 as Edit).Multiline = true;
					if ((attrib & 131072) == 131072)
						(ct2 as Edit).PasswordChar = '*';
					break;
				case "GroupBox": 
					ct2 = host.CreateComponent(typeof(GroupBox)) as Control;
					break;
				case "Icon": 
					ct2 = host.CreateComponent(typeof(Icon)) as Control;
					break;
				case "Line": 
					ct2 = host.CreateComponent(typeof(Line)) as Control;
					break;
				case "ListBox": 
					ct2 = host.CreateComponent(typeof(ListBox)) as Control;
					break;
				case "ListView": 
					ct2 = host.CreateComponent(typeof(ListView)) as Control;
					break;
				case "MaskedEdit": 
					ct2 = host.CreateComponent(typeof(MaskedEdit)) as Control;
					break;
				case "PathEdit": 
					ct2 = host.CreateComponent(typeof(PathEdit)) as Control;
					break;
				case "ProgressBar": 
					ct2 = host.CreateComponent(typeof(ProgressBar)) as Control;
					break;
				case "PushButton": 
					ct2 = host.CreateComponent(typeof(PushButton)) as Control;
					break;
				case "RadioButtonGroup": 
					ct2 = host.CreateComponent(typeof(RadioButtonGroup)) as Control;
					// The group's Property value is stored in AccessibleDefaultActionDescription.
					ct2.AccessibleDefaultActionDescription = r1["Property"].ToString();
					break;
				case "ScrollableText": 
					ct2 = host.CreateComponent(typeof(ScrollableText)) as Control;
					break;
				case "SelectionTree": 
					ct2 = host.CreateComponent(typeof(SelectionTree)) as Control;
					break;
				case "Text": 
					ct2 = host.CreateComponent(typeof(Text)) as Control;
					break;
				case "VolumeCostList": 
					ct2 = host.CreateComponent(typeof(VolumeCostList)) as Control;
					break;
				case "VolumeSelectCombo": 
					ct2 = host.CreateComponent(typeof(VolumeSelectCombo)) as Control;
					break;
				default: 
					ct2 = host.CreateComponent(typeof(UserControl)) as Control;
					break;
				}

				ct2.RightToLeft = RightToLeft.Inherit; // Handle this via form rtl
				ct2.Text = new LocalizableString(r1["Text"].ToString()).Text;
				ct2.Name = r1["Control"].ToString();
				ct2.AccessibleName = "Control";
				ct2.AccessibleDescription = r1["Type"].ToString();
				// Tag holds the owning dialog's name; billboard children hold their billboard's
				// name and radio buttons hold their Property.
				ct2.Tag = form.Name;
				ct2.Location = new Point(MSIToPixels(int.Parse(r1["X"].ToString())), MSIToPixels(int.Parse(r1["Y"].ToString())));
				ct2.Width = MSIToPixels(int.Parse(r1["Width"].ToString()));
				ct2.Height = MSIToPixels(int.Parse(r1["Height"].ToString()));
				ct2.Visible = true;
				ct2.TabStop = true;
				ct2.TabIndex = order;
				form.Controls.Add(ct2);

				order++;

				// Handle nested billboard controls
				if (r1["Type"].ToString().Equals("Billboard"))
				{
					int bborder = 0;
					// Billboard children are matched by Billboard_ against this control's name,
					// walked in reverse with their own tab counter starting at 0.
					DataRow[]	bbr0 = project.Tables["BBControl"].Select("Billboard_='" + r1["Control"].ToString().Replace("'", "''") + "'");
					for (int j=bbr0.Length-1;j>=0;j--)
					{
						DataRow		bbr1 = bbr0[j];
						ctlControlsList.Items.Add(new ExtendedObj(bbr1["BBControl"].ToString(), r1["Control"].ToString()));

						Control ct3 = null;
						// Only Bitmap, Icon, Line and Text have their own class inside a
						// billboard; other types become UserControl.
						switch (bbr1["Type"].ToString())
						{
						case "Bitmap": 
							ct3 = host.CreateComponent(typeof(Bitmap)) as Control;
							break;
						case "Icon": 
							ct3 = host.CreateComponent(typeof(Icon)) as Control;
							break;
						case "Line": 
							ct3 = host.CreateComponent(typeof(Line)) as Control;
							break;
						case "Text": 
							ct3 = host.CreateComponent(typeof(Text)) as Control;
							break;
						default: 
							ct3 = host.CreateComponent(typeof(UserControl)) as Control;
							break;
						}

						ct3.RightToLeft = RightToLeft.Inherit;
						ct3.Text = new LocalizableString(bbr1["Text"].ToString()).Text;
						ct3.Name = bbr1["BBControl"].ToString();
						ct3.Tag = r1["Control"].ToString();
						ct3.AccessibleDescription = bbr1["Type"].ToString();
						ct3.Location = new Point(MSIToPixels(int.Parse(bbr1["X"].ToString())), MSIToPixels(int.Parse(bbr1["Y"].ToString())));
						ct3.Width = MSIToPixels(int.Parse(bbr1["Width"].ToString()));
						ct3.Height = MSIToPixels(int.Parse(bbr1["Height"].ToString()));
						ct3.Visible = true;
						ct3.TabStop = true;
						ct3.TabIndex = bborder;
						ct2.Controls.Add(ct3);

						bborder++;
					}
				}

				// Handle nested radio buttons
				if (r1["Type"].ToString().Equals("RadioButtonGroup"))
				{
					int rborder = 0;
					string rbprop = null;

					// If reading Property throws, rbprop stays null and concatenation yields the
					// filter Property=''.
					try
					{
						rbprop = r1["Property"].ToString();
					}
					catch (Exception) {}

					// Radio buttons are matched by Property alone, not by dialog.
					DataRow[]	rbr0 = project.Tables["RadioButton"].Select("Property='" + (rbprop == null ? null : rbprop.Replace("'", "''")) + "'");
					for (int j=rbr0.Length-1;j>=0;j--)
					{
						DataRow		rbr1 = rbr0[j];
						ctlControlsList.Items.Add(new ExtendedObj(rbr1["Value"].ToString(), rbr1["Property"].ToString()));

						// Every matching row becomes a RadioButton added as a child of the group
						// control.
						RadioButton ct3 = host.CreateComponent(typeof(RadioButton)) as RadioButton;

						ct3.RightToLeft = RightToLeft.Inherit;
						ct3.Text = new LocalizableString(rbr1["Text"].ToString()).Text;
						ct3.Name = rbr1["Value"].ToString();
						ct3.Tag = rbr1["Property"].ToString();
						ct3.AccessibleDescription = "RadioButton";
						ct3.Location = new Point(MSIToPixels(int.Parse(rbr1["X"].ToString())), MSIToPixels(int.Parse(rbr1["Y"].ToString())));
						ct3.Width = MSIToPixels(int.Parse(rbr1["Width"].ToString()));
						ct3.Height = MSIToPixels(int.Parse(rbr1["Height"].ToString()));
						ct3.Visible = true;
						ct3.TabStop = true;
						ct3.TabIndex = rborder;
						ct2.Controls.Add(ct3);

						rborder++;
					}
				}
			}
			// The form's layout resumes only after all children and nested children are added.
			form.ResumeLayout(false);
			ctlControlsList.EndUpdate();

			// The root designer's default view is docked to fill the preview panel.
			rootDesigner = host.GetDesigner(form) as IRootDesigner;
			ct = rootDesigner.GetView(ViewTechnology.Default) as Control;
			ct.Dock = DockStyle.Fill;
			ctlPreviewPanel.Controls.Add(ct);
			
			ISelectionService s = serviceContainer.GetService(typeof(ISelectionService)) as ISelectionService;
			s.SelectionChanged += new EventHandler(selectionService_SelectionChanged);

			host.Activate();

			// Component-change handlers are attached after the form's components are created, so
			// those creations don't reach ccs_ComponentAdded or ccs_ComponentAdding.
			IComponentChangeService ccs = host.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			ccs.ComponentAdded      += new System.ComponentModel.Design.ComponentEventHandler(ccs_ComponentAdded);
			ccs.ComponentChanged    += new System.ComponentModel.Design.ComponentChangedEventHandler(ccs_ComponentChanged);
			ccs.ComponentRemoved    += new System.ComponentModel.Design.ComponentEventHandler(ccs_ComponentRemoved);
			ccs.ComponentAdding     += new System.ComponentModel.Design.ComponentEventHandler(ccs_ComponentAdding);

			// The events list is rebuilt from the same Control rows in table order; the first item
			// is selected only when nothing is selected and no earlier choice was remembered.
			foreach (DataRow cr in project.Tables["Control"].Select("Dialog_='" + ctlTreeView.SelectedNode.Text.Replace("'", "''") + "'"))
			{
				cname = cr["Control"].ToString();
				ctype = cr["Type"].ToString();
				ctlEventsControlsList.Items.Add(new EventsControlsListItem(cname, ctype));
				if (ctlEventsControlsList.SelectedItem == null && oldEvtSel == null)
					ctlEventsControlsList.SelectedItem = ctlEventsControlsList.Items[0];
			}
			// A remembered entry is reselected by exact text; if it is gone, the first item is
			// selected when the list has any.
			if (oldEvtSel != null)
			{
				int idx = ctlEventsControlsList.FindStringExact(oldEvtSel);
				if (idx > -1)
				{
					ctlEventsControlsList.SelectedIndex = idx;
					return;
				}
				if (ctlEventsControlsList.Items.Count > 0)
					ctlEventsControlsList.SelectedItem = ctlEventsControlsList.Items[0];
			}
		}

		/// <summary>
		/// Panes are always suspended here; they are resumed only when resumeThereafter is true,
		/// otherwise the caller must resume them.
		/// </summary>
		private void DeactivateDialogEditor(bool resumeThereafter)
		{
			ctlTreeView.SuspendLayout();
			ctlControlsList.SuspendLayout();
			ctlPropertyGrid.SuspendLayout();
			ctlPreviewPanel.SuspendLayout();
			(ctlToolbox as ISupportInitialize).BeginInit();
			(ctlFormattingTools as ISupportInitialize).BeginInit();

			// The preview is closed before the panel's controls are cleared.
			ClosePreview();

			ctlPreviewPanel.Controls.Clear();
			ctlControlsList.Items.Clear();
			ctlPropertyGrid.SelectedObject = null;

			// The null check lets this run before the first activation; toolbox items are removed,
			// the first toolbox button is checked and the service is dropped.
			if (toolboxService != null)
			{
				foreach (System.Drawing.Design.ToolboxItem ti in toolboxService.GetToolboxItems())
					toolboxService.RemoveToolboxItem(ti);
				((ctlToolbox.Items[0] as CommandBarButtonItem)).Checked = true;
				toolboxService = null;
			}

			cmpCMCopy.Enabled = false;
			cmpCMCut.Enabled = false;
			cmpCMDelForm.Enabled = false;
			cmpCMExpForm.Enabled = false;
			cmpCMRenForm.Enabled = false;
			cmpCMTest.Enabled = false;

			// The current events-list text is saved so the next activation can reselect it by
			// name.
			if (ctlEventsControlsList.SelectedItem != null)
				oldEvtSel = ctlEventsControlsList.SelectedItem.ToString();
			else
				oldEvtSel = null;
			ctlEventsControlsList.SelectedItem = null;
			ctlEventsControlsList.Items.Clear();

			mainForm.MainMenu.BeginInit();
			// The toolbox menu is rebuilt from the toolbox's current items.
			itemToolbox.Items.Clear();
			foreach (CommandBarItem cbi in ctlToolbox.Items)
				itemToolbox.Items.Add(cbi);
			mainForm.MainMenu.EndInit();

			if (resumeThereafter)
			{
				ctlTreeView.ResumeLayout(false);
				ctlControlsList.ResumeLayout(false);
		        ctlPropertyGrid.ResumeLayout(false);
				ctlPreviewPanel.ResumeLayout(true);
				(ctlToolbox as ISupportInitialize).EndInit();
				(ctlFormattingTools as ISupportInitialize).EndInit();
			}
		}

		/// <summary>
		/// Any selection change tears down the open editor first; only nodes whose full path starts
		/// with "Forms\", such as "Forms\Welcome", open a new one, and activation is passed false
		/// so it suspends the panes itself.
		/// </summary>
		private void ctlTreeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			DeactivateDialogEditor(true);
			if (ctlTreeView.SelectedNode  != null && ctlTreeView.SelectedNode.FullPath.StartsWith("Forms\\"))
				ActivateDialogEditor(false);
		}

		/// <summary>
		/// Builds a radio-button property object from a row using raw X, Y, Width and Height with
		/// no MSIToPixels conversion; a Text or Help value that fails to convert leaves that
		/// property unset.
		/// </summary>
		private object CreateRBCtlObj(DataRow r)
		{
			ObjRadioButton o = new ObjRadioButton();
			o.Property		= r["Property"].ToString();
			o.Value			= r["Value"].ToString();
			o.Order			= int.Parse(r["Order"].ToString());
			try {o.Text		= new LocalizableString(r["Text"].ToString());} catch (Exception) {};
			try {o.Help		= new LocalizableString(r["Help"].ToString());} catch (Exception) {};
			o.Location = new Point(int.Parse(r["X"].ToString()), int.Parse(r["Y"].ToString()));
			o.Size = new Size(int.Parse(r["Width"].ToString()), int.Parse(r["Height"].ToString()));
			return o;
		}

		/// <summary>
		/// Builds a billboard-control property object, then wraps it in a type-specific class; a
		/// missing or unparsable Attributes value counts as 0.
		/// </summary>
		private object CreateBBCtlObj(DataRow r)
		{
			ObjBBControl o = new ObjBBControl();
			o.Name	= r["BBControl"].ToString();
			o.Parent= r["Billboard_"].ToString();
			o.Type	= r["Type"].ToString();
			try {o.Text = new LocalizableString(r["Text"].ToString());} catch (Exception) {};
			o.Location = new Point(int.Parse(r["X"].ToString()), int.Parse(r["Y"].ToString()));
			o.Size = new Size(int.Parse(r["Width"].ToString()), int.Parse(r["Height"].ToString()));

			int attrib = 0;
			try {attrib = int.Parse(r["Attributes"].ToString());} catch (Exception) {};

			// Bits 1, 2 and 4 set Visible, Enabled and Sunken; when a bit is clear the property is
			// left unset.
			if ((attrib & 1) == 1)
				o.Visible = true;

			if ((attrib & 2) == 2)
				o.Enabled = true;

			if ((attrib & 4) == 4)
				o.Sunken = true;

			if (o.Type.Equals("Bitmap"))
			{
				ObjBitmapBB p = new ObjBitmapBB(o);

				if ((attrib & 1048576) == 1048576)
					p.FixedSize = true;

				return p;
			}

			if (o.Type.Equals("Icon"))
			{
				ObjIconBB p = new ObjIconBB(o);
				// Size checks run in order and the last match wins: 2097152 alone gives 16x16,
				// 4194304 alone gives 32x32, and 6291456 passes all three tests and ends at 48x48.
				p.IconSize = IconSize.SizeDefault;

				if ((attrib & 1048576) == 1048576)
						p.FixedSize = true;
				if ((attrib & 2097152) == 2097152)
					p.IconSize = IconSize.Size16x16;
				if ((attrib & 4194304) == 4194304)
					p.IconSize = IconSize.Size32x32;
				if ((attrib & 6291456) == 6291456)
					p.IconSize = IconSize.Size48x48;

				return p;
			}

			if (o.Type.Equals("Line"))
			{
				return new ObjLineBB(o);
			}

			if (o.Type.Equals("Text"))
			{
				ObjTextBB p = new ObjTextBB(o);

				// Text flags come from bits 32, 64, 65536, 131072, 262144, 524288 and 1048576,
				// each set independently.
				if ((attrib & 32) == 32)
					p.RightToLeft = true;
				if ((attrib & 64) == 64)
					p.RightAligned = true;
				if ((attrib & 65536) == 65536)
					p.Transparent = true;
				if ((attrib & 131072) == 131072)
					p.NoPrefix = true;
				if ((attrib & 262144) == 262144)
					p.NoWrap = true;
				if ((attrib & 524288) == 524288)
					p.FormatSize = true;
				if ((attrib & 1048576) == 1048576)
					p.UsersLanguage = true;

				return p;
			}

			// Any other type is wrapped as a user-control billboard object.
			return new ObjUserControlBB(o);
		}
	}
}
