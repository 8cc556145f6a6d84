/*
 * Holds the state of a user control that implements ICenterControl: its child controls, command
 * bar items, column headers and dialogs, plus a project DataSet, preview state and design-time
 * services. The constructor sets two control styles and then calls InitializeComponent. Dispose
 * releases the components container, when there is one, before the base class disposes the control
 * and its children. The fields at the end of the class hold a property grid selection, two command
 * bar items and a string.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Data;
using System.Windows.Forms;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;
using NETXP.Controls;
using NETXP.Controls.Bars;
using NETXP.Controls.Docking;
using NETXP.Controls.TaskPane;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Centre Controller UI forms
	/// </summary>
	public partial class CCUIForms: System.Windows.Forms.UserControl, ICenterControl
	{
		/// <summary>
		/// Container for non-visual components. Dispose disposes it only when disposing is true and
		/// it is not null.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private NETXP.Controls.TreeViewEx ctlTreeView;
		private NETXP.Controls.Docking.TabControl ctlTabControl;
		private NETXP.Controls.Docking.TabPage ctlTPDesign;
		private NETXP.Controls.Docking.TabPage ctlTPEvents;
		private Cylerio.ObleNix.Library.CenterPanel ctlPreviewPanel; 
		private NETXP.Controls.Bars.CommandBar ctlToolbox;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMPointer;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMTest;
		private System.Windows.Forms.Splitter ctlSplitter;
		private System.Windows.Forms.ImageList cmpImgList;
		private Cylerio.ObleNix.Plugins.IMainForm mainForm;
		private System.Windows.Forms.ComboBox ctlControlsList;
		private NETXP.Controls.RealPanel ctlPanel;
		private CommandBarSeparatorItem cmpCMSep1;
		private Panel ctlBottomPanel;
		private PropertyGrid ctlPropertyGrid;
		private Panel ctlBalloonPanel;
		private Label ctlBalloonAnchor;
		private CommandContextMenu cmpDlgContextMenu;
		private CommandBarButtonItem cmpCMNewForm;
		private CommandBarSeparatorItem cmpCMSep2;
		private CommandBarButtonItem cmpCMDelForm;
		private CommandBarButtonItem cmpCMRenForm;
		private CommandBarSeparatorItem cmpCMSep3;
		private CommandBarButtonItem cmpCMImpForm;
		private CommandBarButtonItem cmpCMExpForm;
		private CommandBarSeparatorItem cmpCMSep4;

		private CommandBarButtonItem cmpCMCut;
		private CommandBarButtonItem cmpCMCopy;
		private CommandBarButtonItem cmpCMPaste;
		private System.Windows.Forms.SaveFileDialog cmpSaveDlg;
		private System.Windows.Forms.OpenFileDialog cmpOpenDlg;
		private CommandBar ctlFormattingTools;
		private CommandBarButtonItem cmpCMAlignLefts;
		private CommandBarButtonItem cmpCMAlignRights;
		private CommandBarSeparatorItem cmpCMSep5;
		private CommandBarButtonItem cmpCMAlignTops;
		private CommandBarButtonItem cmpCMAlignBottoms;
		private CommandBarSeparatorItem cmpCMSep6;
		private CommandBarButtonItem cmpCMMakeSameWidth;
		private CommandBarButtonItem cmpCMMakeSameHeight;
		private CommandBarButtonItem cmpCMMakeSameSize;
		private CommandBarSeparatorItem cmpCMSep7;
		private CommandBarButtonItem cmpCMMakeHorizSpacingEqual;
		private CommandBarButtonItem cmpCMMakeVertSpacingEqual;
		private CommandBarSeparatorItem cmpCMSep8;
		private CommandBarButtonItem cmpCMCenterHoriz;
		private CommandBarButtonItem cmpCMCenterVert;
		private RealPanel ctlEventsPanel;
		private Label ctlControlsLabel;
		private System.Windows.Forms.ComboBox ctlEventsControlsList;
		private RealPanel ctlEventsBottomPanel;
		private NETXP.Controls.Docking.TabControl ctlEventsTabControl;
		private NETXP.Controls.Docking.TabPage ctlEventsTab;
		private ListView ctlEventsTriggeredList;
		private Label ctlEventsTriggeredLabel;
		private NETXP.Controls.Docking.TabPage ctlSubscriptionsTab;
		private ListView ctlEventsHandledList;
		private Label ctlEventsHandledLabel;
		private NETXP.Controls.Docking.TabPage ctlConditionsTab;
		private ListView ctlConditionalActionsList;
		private Label ctlCtlConditionsLabel;
		
		private ColumnHeader cmpColEvent;
		private ColumnHeader cmpColArgument;
		private ColumnHeader cmpColCondition;

		private ColumnHeader cmpColEventHandled;
		private ColumnHeader cmpColAttributeChanged;
	
		private ColumnHeader cmpColAction;
		private ColumnHeader cmpColActionCondition;
		private CommandContextMenu cmpEventsContextMenu;
		private CommandBarButtonItem cmpCMNewEvent;
		private CommandBarButtonItem cmpCMDelEvent;
		private CommandBarSeparatorItem cmpCMSep9;
		private CommandBarButtonItem cmpCMMoveUp;
		private CommandBarButtonItem cmpCMMoveDown;

		/// <summary>
		/// Unassigned fields take the C# defaults: previewing starts false and previewFile starts
		/// null.
		/// </summary>
		DataSet project;
		bool previewing;
		string previewFile;
		/// <summary>
		/// Both native handles start as IntPtr.Zero, the value Win32 uses for no handle. Comparing
		/// against IntPtr.Zero therefore tells whether a real handle has been stored.
		/// </summary>
		IntPtr previewHandle = IntPtr.Zero;
		IntPtr previewDBHandle = IntPtr.Zero;
		/// <summary>
		/// A ServiceContainer maps a service type to an instance. The menu command and toolbox
		/// services can be registered with it and then looked up by type.
		/// </summary>
		ServiceContainer serviceContainer;
		MenuCommandService menuService;
		ToolboxService toolboxService;
		/// <summary>
		/// In the design-time framework, IDesignerHost manages the components of a design surface,
		/// and IRootDesigner supplies the view for that surface's root component.
		/// </summary>
		IDesignerHost host;
		IRootDesigner rootDesigner;
		/// <summary>
		/// Unlike the other bool field, this one starts true rather than false.
		/// </summary>
		bool userSelected = true;
		Form form;

		/// <summary>
		/// Both styles are set before InitializeComponent runs.
		/// </summary>
		public CCUIForms()
		{
			// Selectable lets this user control take keyboard focus itself, rather than passing
			// focus on to one of its child controls.
			this.SetStyle(ControlStyles.Selectable, true);
			// EnableNotifyMessage makes Windows Forms call OnNotifyMessage for each window message
			// this control receives. That override can only observe a message; it cannot change or
			// swallow it.
			this.SetStyle(ControlStyles.EnableNotifyMessage, true);

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components is null when the designer generated no components that need disposal,
			// hence the check. base.Dispose runs in either case, so the window handle and child
			// controls are still released.
			if( disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		object propertyGridSel;

		CommandBarButtonItem itemToolbox;
		CommandBarButtonItem itemFormatting;
		string oldEvtSel;
	}
}
