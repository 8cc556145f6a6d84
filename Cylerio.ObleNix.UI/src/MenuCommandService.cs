/*
 * Implements the designer's menu command service for a host control. It keeps MenuCommand objects
 * that callers can look up or run by CommandID, and it builds two context menus. The item menu
 * holds bring to front, send to back, cut, copy, paste and delete; the container menu holds paste,
 * preview and select all. ShowContextMenu picks a menu from the CommandID it is given, raises a
 * pre-show event so listeners can adjust that menu, copies the renderer from the main form and
 * shows the menu over ParentCtl. Each menu item's click goes out through a public event, not
 * through the registered commands. Verbs are never stored.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.ComponentModel.Design;
using NETXP.Controls.Bars;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// MenuCommandService Class. Handles all the menuing 
	/// for the under the cover service.
	/// </summary>
	public class MenuCommandService : Component,IMenuCommandService
	{
		#region Event Delegates

		/// <summary>
		/// On events, the method-targeted Synchronized attribute applies to the add and remove
		/// accessors, so subscribing and unsubscribing lock on this instance.
		/// </summary>
		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event EventHandler ItemBringToFront;

		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event System.EventHandler ItemSendToBack;

		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event EventHandler ItemCut;

		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event EventHandler ItemCopy;

		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event EventHandler ItemPaste;

		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event EventHandler ItemDelete;

		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event EventHandler Preview;

		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event EventHandler SelectAll;

		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event EventHandler PreShowItemContextMenu;

		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event EventHandler PreShowContextMenu;

		#endregion

		/// <summary>
		/// Control the menus are positioned against; its form also supplies the renderer and the
		/// Properties item, so it must be set before ShowContextMenu.
		/// </summary>
		private Control parentCtl;
		/// <summary>
		/// Commands kept in insertion order with duplicates allowed; FindCommand and GlobalInvoke
		/// stop at the first match.
		/// </summary>
		private ArrayList menuCommands = null; 
		// for  service
		private CommandContextMenu cmpItemContextMenu;
		private CommandBarButtonItem cmpCMBringtofront;
		private CommandBarButtonItem cmpCMSendtoback;
		private CommandBarSeparatorItem cmpCMSep2;
		private CommandBarButtonItem cmpCMCut;
		private CommandBarButtonItem cmpCMCopy;
		private CommandBarButtonItem cmpCMPaste;
		/// <summary>
		/// Menu for the empty container area, opposed to cmpItemContextMenu for selected items.
		/// </summary>
		private CommandContextMenu cmpContextMenu;
		private CommandBarButtonItem cmpCMPaste2;
		private CommandBarSeparatorItem cmpCMSep1;
		private CommandBarButtonItem cmpCMPreview;
		private CommandBarSeparatorItem cmpCMSep3;
		private CommandBarButtonItem cmpCMSelectAll;
		private CommandBarButtonItem cmpCMDelete;

		/// <summary>
		/// The parent control
		/// </summary>
		public Control ParentCtl
		{
			get {return parentCtl;}
			set
			{
				if(parentCtl!=value)
				{
					parentCtl = value;
					// Runs only when a different control is assigned, so assigning the same one
					// again adds nothing; value must not be null, since FindForm is called on it.
					Utility.AddPropertiesItem(cmpContextMenu,parentCtl.FindForm() as Cylerio.ObleNix.Plugins.IMainForm);
					Utility.AddPropertiesItem(cmpItemContextMenu,parentCtl.FindForm() as Cylerio.ObleNix.Plugins.IMainForm);
				}
			}
		}

		/// <summary>
		/// Ctor
		/// </summary>
		public MenuCommandService()
		{
			menuCommands = new ArrayList();
			InitializeComponent();
		}

		/// <summary>
		/// Add a new command
		/// </summary>
		public void AddCommand(MenuCommand command)
		{
			menuCommands.Add(command);
		}

		/// <summary>
		/// Implements IMenuCommandService
		/// </summary>
		public void AddVerb(DesignerVerb verb)
		{
		}

		/// <summary>
		/// Return the current contextmenu
		/// </summary>
		public CommandContextMenu GetContextMenu()
		{
			return cmpContextMenu;
		}

		/// <summary>
		/// Return the current item contextmenu
		/// </summary>
		public CommandContextMenu GetItemContextMenu()
		{
			return cmpItemContextMenu;
		}

		/// <summary>
		/// Find a command given the guid
		/// </summary>
		public MenuCommand FindCommand(CommandID commandID)
		{
			foreach(MenuCommand command in menuCommands)
			{
				// Equals compares the GUID and numeric ID, so a separately built CommandID with
				// the same values still finds the command; returns null when none matches.
				if(command.CommandID.Equals(commandID))
				{
					return command;
				}
			}
			return null;
		}

		/// <summary>
		/// Invoke a global command
		/// </summary>
		public bool GlobalInvoke(CommandID commandID)
		{
			foreach(MenuCommand command in menuCommands)
			{
				// Only the first matching command runs; false tells the caller that nothing
				// handled the ID.
				if(command.CommandID==commandID)
				{
					command.Invoke();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Remove a command 
		/// </summary>
		public void RemoveCommand(MenuCommand command)
		{
			menuCommands.Remove(command);
		}

		/// <summary>
		/// Remove a verb (currently unsupported)
		/// </summary>
		public void RemoveVerb(DesignerVerb verb)
		{
			// nop
		}

		/// <summary>
		/// Implement ICompnent Dispose
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}

		/// <summary>
		/// Show the context menu
		/// </summary>
		public void ShowContextMenu(CommandID menuID, int x, int y)
		{
			// The tray menus show nothing, and an ID matching no branch also falls through without
			// a menu.
			if (menuID == MenuCommands.ComponentTrayMenu) 
			{
				return;
			}
			else if (menuID == MenuCommands.ContainerMenu) 
			{
				// set the renderer
				if(PreShowContextMenu!=null)
					PreShowContextMenu(cmpContextMenu,EventArgs.Empty);
				// ParentCtl must be a UserControl whose ParentForm implements IMainForm, or a cast
				// yields null and this line throws; the renderer is set after the pre-show event,
				// so listeners cannot override it.
				cmpContextMenu.Renderer = ((ParentCtl as UserControl).ParentForm as Cylerio.ObleNix.Plugins.IMainForm).CommandBarManager.Renderer;
				// x and y are screen coordinates; for example, screen (500,300) over a control
				// whose client origin sits at screen (100,50) becomes (400,250).
				cmpContextMenu.Show(parentCtl,parentCtl.PointToClient(new Point(x,y)));
			}
			else if (menuID == MenuCommands.SelectionMenu)
			{
				// set the renderer
				if(PreShowItemContextMenu!=null)
					PreShowItemContextMenu(cmpItemContextMenu,EventArgs.Empty);
				// Same renderer and position handling as the container menu, applied to the
				// selected-item menu.
				cmpItemContextMenu.Renderer = ((ParentCtl as UserControl).ParentForm as Cylerio.ObleNix.Plugins.IMainForm).CommandBarManager.Renderer;
				cmpItemContextMenu.Show(parentCtl,parentCtl.PointToClient(new Point(x,y)));
			}
			else if (menuID == MenuCommands.TraySelectionMenu)
			{
				// do nothing
			}
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MenuCommandService));
			this.cmpItemContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpCMBringtofront = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSendtoback = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSep2 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMCut = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMCopy = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMPaste = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMDelete = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpCMPaste2 = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSep1 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMPreview = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSep3 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMSelectAll = new NETXP.Controls.Bars.CommandBarButtonItem();
			// 
			// cmpItemContextMenu
			// 
			this.cmpItemContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																								this.cmpCMBringtofront,
																								this.cmpCMSendtoback,
																								this.cmpCMSep2,
																								this.cmpCMCut,
																								this.cmpCMCopy,
																								this.cmpCMPaste,
																								this.cmpCMDelete});
			// 
			// cmpCMBringtofront
			// 
			this.cmpCMBringtofront.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMBringtofront.Image")));
			this.cmpCMBringtofront.Text = "Bring To &Front";
			this.cmpCMBringtofront.Click += new System.EventHandler(this.cmpCMBringtofront_Click);
			// 
			// cmpCMSendtoback
			// 
			this.cmpCMSendtoback.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMSendtoback.Image")));
			this.cmpCMSendtoback.Text = "Send To &Back";
			this.cmpCMSendtoback.Click += new System.EventHandler(this.cmpCMSendtoback_Click);
			// 
			// cmpCMCut
			// 
			this.cmpCMCut.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMCut.Image")));
			this.cmpCMCut.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			this.cmpCMCut.Text = "Cu&t";
			this.cmpCMCut.Click += new System.EventHandler(this.cmpCMCut_Click);
			// 
			// cmpCMCopy
			// 
			this.cmpCMCopy.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMCopy.Image")));
			this.cmpCMCopy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.cmpCMCopy.Text = "&Copy";
			this.cmpCMCopy.Click += new System.EventHandler(this.cmpCMCopy_Click);
			// 
			// cmpCMPaste
			// 
			this.cmpCMPaste.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMPaste.Image")));
			this.cmpCMPaste.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.cmpCMPaste.Text = "&Paste";
			this.cmpCMPaste.Click += new System.EventHandler(this.cmpCMPaste_Click);
			// 
			// cmpCMDelete
			// 
			this.cmpCMDelete.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDelete.Image")));
			this.cmpCMDelete.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.cmpCMDelete.Text = "&Delete";
			this.cmpCMDelete.Click += new System.EventHandler(this.cmpCMDelete_Click);
			// 
			// cmpContextMenu
			// 
			this.cmpContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																							this.cmpCMPaste2,
																							this.cmpCMSep1,
																							this.cmpCMPreview,
																							this.cmpCMSep3,
																							this.cmpCMSelectAll});
			// 
			// cmpCMPaste2
			// 
			this.cmpCMPaste2.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMPaste2.Image")));
			this.cmpCMPaste2.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.cmpCMPaste2.Text = "&Paste";
			this.cmpCMPaste2.Click += new System.EventHandler(this.cmpCMPaste2_Click);
			// 
			// cmpCMPreview
			// 
			this.cmpCMPreview.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMPreview.Image")));
			this.cmpCMPreview.Text = "P&review";
			this.cmpCMPreview.Click += new System.EventHandler(this.cmpCMPreview_Click);
			// 
			// cmpCMSelectAll
			// 
			this.cmpCMSelectAll.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMSelectAll.Image")));
			this.cmpCMSelectAll.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
			this.cmpCMSelectAll.Text = "Select &All";
			this.cmpCMSelectAll.Click += new System.EventHandler(this.cmpCMSelectAll_Click);

		}
		#endregion

		/// <summary>
		/// Implement IMenuCommandService.Verbs
		/// </summary>
		public System.ComponentModel.Design.DesignerVerbCollection Verbs
		{
			get
			{
				// A new empty collection on every call, in line with AddVerb and RemoveVerb
				// keeping nothing.
				return new DesignerVerbCollection();
			}
		}
		/// <summary>
		/// Each click handler passes the clicked menu item as sender, and it skips raising when the
		/// event has no subscribers.
		/// </summary>
		private void cmpCMCut_Click(object sender, System.EventArgs e)
		{
			if(ItemCut!=null)
				ItemCut(sender,e);
		}

		private void cmpCMSendtoback_Click(object sender, System.EventArgs e)
		{
			if(ItemSendToBack!=null)
				ItemSendToBack(sender,e);
		}

		private void cmpCMPaste_Click(object sender, System.EventArgs e)
		{
			if(ItemPaste!=null)
				ItemPaste(sender,e);
		}

		private void cmpCMBringtofront_Click(object sender, System.EventArgs e)
		{
			if(ItemBringToFront!=null)
				ItemBringToFront(sender,e);
		}

		private void cmpCMCopy_Click(object sender, System.EventArgs e)
		{
			if(ItemCopy!=null)
				ItemCopy(sender,e);
		}

		private void cmpCMDelete_Click(object sender, System.EventArgs e)
		{
			if(ItemDelete!=null)
				ItemDelete(sender,e);
		}

		/// <summary>
		/// Paste in the container menu raises the same ItemPaste as Paste in the item menu, so one
		/// subscriber serves both.
		/// </summary>
		private void cmpCMPaste2_Click(object sender, System.EventArgs e)
		{
			if(ItemPaste!=null)
				ItemPaste(sender,e);
		}

		private void cmpCMPreview_Click(object sender, System.EventArgs e)
		{
			if(Preview!=null)
				Preview(sender,e);
		}

		private void cmpCMSelectAll_Click(object sender, System.EventArgs e)
		{
			if(SelectAll!=null)
				SelectAll(sender,e);
		}

	}
}
