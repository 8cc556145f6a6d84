/*
 * A form designer page that the main form attaches and detaches. Attach hooks the page into the
 * main form's property grid and the item collection editors, then LoadData docks the toolbox and
 * formatting bars, adds "Items" and "Format" menus, and rebuilds the tree of dialogs from the
 * project's "Dialog" table. Detach undoes the menus, toolbars and event wiring, and
 * RefreshContents runs Detach and then Attach. SaveData either refreshes the whole page or reloads
 * the dialog editor, carrying the selected controls and property grid item across by name.
 * AssignMainForm and AssignProject must run before Attach, since Attach and LoadData read mainForm
 * and project.
 */
#region Namespace Inclusions
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.IO.IsolatedStorage;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Cylerio.ObleNix.Library;
using Utility = Cylerio.ObleNix.Library.Utility;
using StringCollection = System.Collections.Specialized.StringCollection;
using Cylerio.ObleNix.Plugins;
using NETXP.Controls.Bars;
using NETXP.Controls.Compatibility;
using NETXP.Controls;
using NETXP.Controls.Bars.CommandBarRenderers;
using NETXP.Library;
#endregion

namespace Cylerio.ObleNix.UI
{
	public partial class CCUIForms : System.Windows.Forms.UserControl, ICenterControl
	{
		#region ICenterControl Members
		public void AssignMainForm(IMainForm m)
		{
			mainForm = m;
		}

		public void AssignProject(DataSet prj)
		{
			project = prj;
		}

		public void Attach()
		{
			
			Utility.AddPropertiesItem( cmpEventsContextMenu, mainForm );

			// The property grid belongs to the main form and is shared between pages, so this
			// handler has to be removed in Detach, or it would keep firing after the page is gone.
			ctlPropertyGrid = mainForm.PropertyGrid;
			ctlPropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);

			// The list box, list view and combo box collection editors all report to one handler,
			// so an item edit in any of the three takes the same path. Their events are static:
			// a page subscribes while it is attached, and Detach removes it again.
			ListBoxItemCollectionTypeEditor.ValueChanged += new EventHandler(this.SpecialCollectionTypeEditor_ValueChanged);
			ListViewItemCollectionTypeEditor.ValueChanged += new EventHandler(this.SpecialCollectionTypeEditor_ValueChanged);
			ComboBoxItemCollectionTypeEditor.ValueChanged += new EventHandler(this.SpecialCollectionTypeEditor_ValueChanged);

			// LoadData runs last, after every handler is wired, so edits made while the page loads
			// already reach this page.
			LoadData();
		}
		
		public void Detach()
		{

			Utility.DelPropertiesItem( cmpEventsContextMenu );

			// RemoveToolbars and ClosePreview run before the handlers are dropped, while mainForm
			// and the bars are still wired to this page.
			RemoveToolbars();
			ClosePreview();

			// Removing with a new delegate works because delegates compare equal when their target
			// and method match.
			ctlPropertyGrid.PropertyValueChanged -= new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
			ListBoxItemCollectionTypeEditor.ValueChanged -= new EventHandler(this.SpecialCollectionTypeEditor_ValueChanged);
			ListViewItemCollectionTypeEditor.ValueChanged -= new EventHandler(this.SpecialCollectionTypeEditor_ValueChanged);
			ComboBoxItemCollectionTypeEditor.ValueChanged -= new EventHandler(this.SpecialCollectionTypeEditor_ValueChanged);
		}
		
		public void RefreshContents()
		{
			// A full refresh keeps the selected form, because LoadData reselects the tree node by
			// its index under "Forms".
			Detach();
			Attach();
		}
		#endregion
		
		#region Private Functions
		private void PopulateToolbox()
		{
			// The separator and Test entries are removed here and added again below, so they end
			// up after the tool entries.
			ctlToolbox.Items.Remove( cmpCMSep1 );
			ctlToolbox.Items.Remove( cmpCMTest );

			// The Billboard tool is offered only when the project has a "Billboard" table.
			if( project.Tables.Contains( "Billboard" ) )
				toolboxService.AddToolboxItem( new ToolboxItem(typeof(Billboard)) );
			toolboxService.AddToolboxItem( new ToolboxItem(typeof(Bitmap)) );
			toolboxService.AddToolboxItem( new ToolboxItem(typeof(CheckBox)) );
			toolboxService.AddToolboxItem( new ToolboxItem(typeof(ComboBox)) );
			toolboxService.AddToolboxItem( new ToolboxItem(typeof(DirectoryCombo)) );
			toolboxService.AddToolboxItem( new ToolboxItem(typeof(DirectoryList)) );
			toolboxService.AddToolboxItem( new ToolboxItem(typeof(Edit)) );
			toolboxService.AddToolboxItem( new ToolboxItem(typeof(GroupBox)) );
			toolboxService.AddToolboxItem( new ToolboxItem(typeof(Icon)) );
			toolboxService.AddToolboxItem( new ToolboxItem(typeof(Line)) );
			toolboxService.AddToolboxItem( new ToolboxItem(typeof(ListBox)) );
			toolboxService.AddToolboxItem( new ToolboxItem(typeof(ListView)) );
			toolboxService.AddToolboxItem( new ToolboxItem(typeof(MaskedEdit)) );
			toolboxService.AddToolboxItem( new ToolboxItem(typeof(PathEdit)) );
			toolboxService.AddToolboxItem( new ToolboxItem(typeof(ProgressBar)) );
			toolboxService.AddToolboxItem( new ToolboxItem(typeof(PushButton)) );
			toolboxService.AddToolboxItem( new ToolboxItem(typeof(RadioButton)) );
			toolboxService.AddToolboxItem( new ToolboxItem(typeof(RadioButtonGroup)) );
			toolboxService.AddToolboxItem( new ToolboxItem(typeof(ScrollableText)) );
			toolboxService.AddToolboxItem( new ToolboxItem(typeof(SelectionTree)) );
			toolboxService.AddToolboxItem( new ToolboxItem(typeof(Text)) );
			toolboxService.AddToolboxItem( new ToolboxItem(typeof(VolumeCostList)) );
			toolboxService.AddToolboxItem( new ToolboxItem(typeof(VolumeSelectCombo)) );
			toolboxService.AddToolboxItem( new ToolboxItem(typeof(System.Windows.Forms.UserControl)) );

			ctlToolbox.Items.Add( cmpCMSep1 );
			ctlToolbox.Items.Add( cmpCMTest );

			// The Items menu is cleared and refilled from the toolbar's items, so the menu and the
			// toolbar list the same entries.
			mainForm.MainMenu.BeginInit();
			itemToolbox.Items.Clear();
			foreach( CommandBarItem cbi in ctlToolbox.Items )
				itemToolbox.Items.Add( cbi );
			mainForm.MainMenu.EndInit();
		}

		private void RemoveToolbars()
		{
			ctlToolbox.HideBar();
			ctlFormattingTools.HideBar();

			mainForm.MainMenu.BeginInit();
			// The two menu items are cleared and removed, and LoadData creates new ones on the
			// next Attach, so repeated attaches don't stack menus.
			itemToolbox.Items.Clear();
			itemFormatting.Items.Clear();
			mainForm.MainMenu.Items.Remove( itemToolbox );
			mainForm.MainMenu.Items.Remove( itemFormatting );
			mainForm.MainMenu.EndInit();
		}

		private void LoadData()
		{
			ctlTabControl.Renderer = mainForm.DockingManager.Renderer;
			ctlEventsTabControl.Renderer = mainForm.DockingManager.Renderer;

			ctlToolbox.Renderer = mainForm.CommandBarManager.Renderer;
			ctlFormattingTools.Renderer = mainForm.CommandBarManager.Renderer;
			mainForm.CommandBarManager.TopDock.Controls.Add( ctlToolbox );
			mainForm.CommandBarManager.TopDock.Controls.Add( ctlFormattingTools );

			mainForm.MainMenu.BeginInit();
			this.itemToolbox = new NETXP.Controls.Bars.CommandBarButtonItem("&Items");
			this.itemFormatting = new NETXP.Controls.Bars.CommandBarButtonItem("F&ormat");
			foreach(NETXP.Controls.Bars.CommandBarItem cbi in ctlToolbox.Items)
				itemToolbox.Items.Add( cbi );
			foreach(NETXP.Controls.Bars.CommandBarItem cbi in ctlFormattingTools.Items)
				itemFormatting.Items.Add( cbi );
			// Items and Format go at positions 2 and 3 of the main menu, ahead of whatever
			// followed there before.
			mainForm.MainMenu.Items.Insert( 2, itemToolbox );
			mainForm.MainMenu.Items.Insert( 3, itemFormatting );
			mainForm.MainMenu.EndInit();

			ctlToolbox.ShowBar();
			ctlFormattingTools.ShowBar();

			Cylerio.ObleNix.Library.Settings settings = mainForm.SettingsObject as Cylerio.ObleNix.Library.Settings;
			ctlPreviewPanel.SetSettingsObject( settings );
			// With the WindowsSE style the panels use the system control color; otherwise they
			// take the menu strip highlight color from the Office2003 renderer's color table.
			Color backColor = 
				(settings.Style==VisualStyle.WindowsSE) ? SystemColors.Control : 
				((mainForm.CommandBarManager.Renderer as Office2003).ColorTable.Colors[TableColor.MenuStripHighlight]);
			Color mixColor = ColorUtil.BlendColors( SystemColors.AppWorkspace, backColor, 127 );
			ctlSplitter.BackColor = backColor;
			ctlPreviewPanel.BackColor = mixColor;
			ctlBottomPanel.BackColor = backColor;

			// The formatting buttons start disabled, with nothing selected yet.
			foreach(CommandBarItem cbi in ctlFormattingTools.Items)
				cbi.Enabled = false;

			// The selected dialog is remembered by its index under "Forms", or -1 for any other
			// node. If "Forms\Setup" was the third child, selectedDialog is 2, and the node built
			// from the third "Dialog" row is selected again, even if the rows were reordered.
			int selectedDialog = -1;
			if( ctlTreeView.SelectedNode != null )
			{
				if( ctlTreeView.SelectedNode.FullPath.StartsWith("Forms\\" ) )
					selectedDialog = ctlTreeView.SelectedNode.Index;
				else
					selectedDialog = -1;
			}

			ctlTreeView.Nodes.Clear();

			ctlTreeView.Nodes.Add( new TreeNode("Forms", 0, 0) );
			bool found = false;
			TreeNode tn;

			foreach( DataRow row in project.Tables["Dialog"].Rows )
			{
				tn = new TreeNode( row["Dialog"].ToString(), 1, 1 );
				ctlTreeView.Nodes[0].Nodes.Add( tn );
				if( tn.Index.Equals(selectedDialog) )
				{
					ctlTreeView.SelectedNode = tn;
					tn.EnsureVisible();
					found = true;
				}
			}

			// If no dialog matched, the "Forms" root is selected and the tree is expanded instead.
			if( !found )
			{
				ctlTreeView.SelectedNode = ctlTreeView.Nodes[0];
				ctlTreeView.ExpandAll();
			}

		}

		public void SaveData( bool refreshTree )
		{
			// With refreshTree true, the page is rebuilt through Detach and Attach, and the editor
			// selection below is not carried over.
			if( refreshTree )
			{
				RefreshContents();
				mainForm.ProjectChanged();
				return;
			}

			if( ctlPropertyGrid.SelectedObject!=null )
				propertyGridSel = ctlPropertyGrid.SelectedGridItem;

			// The selection is stored as names, "Parent\Name", or just Name for a control without
			// a parent. Reactivating the editor builds new control objects, so the old references
			// would no longer match.
			StringCollection selectedControlNames = new StringCollection();
			ISelectionService selectionService = (ISelectionService)serviceContainer.GetService( typeof( ISelectionService ) );
			object [] components = (object[])selectionService.GetSelectedComponents();
			// Each selected component is cast to Control, so every one must be a Control.
			foreach( Control c in components )
			{
				if( c.Parent != null )
					selectedControlNames.Add(  c.Parent.Name + "\\" + c.Name );
				else
					selectedControlNames.Add( c.Name );
			}

			DeactivateDialogEditor( false );
			ActivateDialogEditor( true );
			string controlName;

			// The selection service is looked up again after ActivateDialogEditor, and the old
			// selection is then matched by name.
			selectionService = (ISelectionService)serviceContainer.GetService( typeof( ISelectionService ) );
			ArrayList selectComponents = new ArrayList();
			if( selectedControlNames.Contains( form.Name ) )
				selectComponents.Add( form );
			foreach( Control c in form.Controls )
			{
				// Only one level of nesting is searched: children of controls tagged "Billboard"
				// or "RadioButtonGroup" are matched by "Container\Child", and deeper controls are
				// not.
				if( c.AccessibleDescription.Equals("Billboard") || c.AccessibleDescription.Equals("RadioButtonGroup") )
				{
					foreach( Control child in c.Controls )
					{
						controlName = c.Name + "\\" + child.Name;
						if( selectedControlNames.Contains( controlName ) )
							selectComponents.Add( child );
					}
				}

				controlName = form.Name + "\\" + c.Name;
				if( selectedControlNames.Contains( controlName ) )
					selectComponents.Add( c );
			}
			selectionService.SetSelectedComponents( selectComponents );

			if( ctlPropertyGrid.SelectedGridItem != null )
			{
				// The grid item saved before the reload may not fit the new object; any exception
				// leaves the grid's current item as it is.
				try
				{
					ctlPropertyGrid.SelectedGridItem = (GridItem)propertyGridSel;
				}
				catch( Exception )
				{
				}
			}

			mainForm.ProjectChanged();
		}

		/// <summary>
		/// Converts units of one twelfth of the font height into pixels. If the font's Height is
		/// 13, pixelsPerUnit is 13/12, and 120 units become 130 pixels. decimal.Round rounds halves
		/// to even.
		/// </summary>
		private int MSIToPixels(int val)
		{
			Font f = new Font("MS Sans Serif",10);
			decimal fontHeight = (decimal)f.Height;
			decimal pixelsPerUnit = fontHeight / (decimal)12.0;
			decimal calVal = (decimal)val;
			return (int)decimal.Round((calVal * pixelsPerUnit),0);
		}

		/// <summary>
		/// The inverse of MSIToPixels with the same font, so with a Height of 13, 130 pixels become
		/// 120 units again. Rounding can lose a pixel on the round trip.
		/// </summary>
		private int PixelsToMSI( int val )
		{
			Font f = new Font("MS Sans Serif",10);
			decimal fontHeight = (decimal)f.Height;
			decimal pixelsPerUnit = fontHeight / (decimal)12.0;
			decimal calVal = (decimal)val;
			return (int)decimal.Round((calVal / pixelsPerUnit),0);
		}
		#endregion
	}
}
