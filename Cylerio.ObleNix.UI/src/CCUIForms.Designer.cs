using System;
using System.Drawing;
using System.Xml;
using Microsoft.Win32;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

using NETXP.Controls;
using NETXP.Controls.Docking;
using NETXP.Controls.Bars;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;

namespace Cylerio.ObleNix.UI
{
public partial class CCUIForms : System.Windows.Forms.UserControl, ICenterControl
{
	/// <summary>
	/// Designer-generated layout; child docking relies on the AddRange order, so reordering
	/// controls changes which panel fills remaining space.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCUIForms));
		this.ctlTreeView = new NETXP.Controls.TreeViewEx();
		this.cmpImgList = new System.Windows.Forms.ImageList(this.components);
		this.ctlTabControl = new NETXP.Controls.Docking.TabControl();
		this.ctlTPDesign = new NETXP.Controls.Docking.TabPage();
		this.ctlFormattingTools = new NETXP.Controls.Bars.CommandBar();
		this.cmpCMAlignLefts = new NETXP.Controls.Bars.CommandBarButtonItem();
		this.cmpCMAlignRights = new NETXP.Controls.Bars.CommandBarButtonItem();
		this.cmpCMSep5 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
		this.cmpCMAlignTops = new NETXP.Controls.Bars.CommandBarButtonItem();
		this.cmpCMAlignBottoms = new NETXP.Controls.Bars.CommandBarButtonItem();
		this.cmpCMSep6 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
		this.cmpCMMakeSameWidth = new NETXP.Controls.Bars.CommandBarButtonItem();
		this.cmpCMMakeSameHeight = new NETXP.Controls.Bars.CommandBarButtonItem();
		this.cmpCMMakeSameSize = new NETXP.Controls.Bars.CommandBarButtonItem();
		this.cmpCMSep7 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
		this.cmpCMMakeHorizSpacingEqual = new NETXP.Controls.Bars.CommandBarButtonItem();
		this.cmpCMMakeVertSpacingEqual = new NETXP.Controls.Bars.CommandBarButtonItem();
		this.cmpCMSep8 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
		this.cmpCMCenterHoriz = new NETXP.Controls.Bars.CommandBarButtonItem();
		this.cmpCMCenterVert = new NETXP.Controls.Bars.CommandBarButtonItem();
		this.ctlToolbox = new NETXP.Controls.Bars.CommandBar();
		this.cmpCMPointer = new NETXP.Controls.Bars.CommandBarButtonItem();
		this.cmpCMSep1 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
		this.cmpCMTest = new NETXP.Controls.Bars.CommandBarButtonItem();
		this.ctlPanel = new NETXP.Controls.RealPanel();
		this.ctlPreviewPanel = new Cylerio.ObleNix.Library.CenterPanel();
		this.ctlBottomPanel = new System.Windows.Forms.Panel();
		this.ctlBalloonPanel = new System.Windows.Forms.Panel();
		this.ctlBalloonAnchor = new System.Windows.Forms.Label();
		this.ctlControlsList = new System.Windows.Forms.ComboBox();
		this.ctlTPEvents = new NETXP.Controls.Docking.TabPage();
		this.ctlEventsBottomPanel = new NETXP.Controls.RealPanel();
		this.ctlEventsTabControl = new NETXP.Controls.Docking.TabControl();
		this.ctlEventsTab = new NETXP.Controls.Docking.TabPage();
		this.ctlEventsTriggeredList = new System.Windows.Forms.ListView();
		this.cmpColEvent = new System.Windows.Forms.ColumnHeader();
		this.cmpColArgument = new System.Windows.Forms.ColumnHeader();
		this.cmpColCondition = new System.Windows.Forms.ColumnHeader();
		this.ctlEventsTriggeredLabel = new System.Windows.Forms.Label();
		this.ctlSubscriptionsTab = new NETXP.Controls.Docking.TabPage();
		this.ctlEventsHandledList = new System.Windows.Forms.ListView();
		this.cmpColEventHandled = new System.Windows.Forms.ColumnHeader();
		this.cmpColAttributeChanged = new System.Windows.Forms.ColumnHeader();
		this.ctlEventsHandledLabel = new System.Windows.Forms.Label();
		this.ctlConditionsTab = new NETXP.Controls.Docking.TabPage();
		this.ctlConditionalActionsList = new System.Windows.Forms.ListView();
		this.cmpColAction = new System.Windows.Forms.ColumnHeader();
		this.cmpColActionCondition = new System.Windows.Forms.ColumnHeader();
		this.ctlCtlConditionsLabel = new System.Windows.Forms.Label();
		this.ctlEventsPanel = new NETXP.Controls.RealPanel();
		this.ctlControlsLabel = new System.Windows.Forms.Label();
		this.ctlEventsControlsList = new System.Windows.Forms.ComboBox();
		this.ctlSplitter = new System.Windows.Forms.Splitter();
		this.cmpDlgContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
		this.cmpCMNewForm = new NETXP.Controls.Bars.CommandBarButtonItem();
		this.cmpCMSep2 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
		this.cmpCMDelForm = new NETXP.Controls.Bars.CommandBarButtonItem();
		this.cmpCMRenForm = new NETXP.Controls.Bars.CommandBarButtonItem();
		this.cmpCMSep3 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
		this.cmpCMImpForm = new NETXP.Controls.Bars.CommandBarButtonItem();
		this.cmpCMExpForm = new NETXP.Controls.Bars.CommandBarButtonItem();
		this.cmpCMSep4 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
		this.cmpCMCut = new NETXP.Controls.Bars.CommandBarButtonItem();
		this.cmpCMCopy = new NETXP.Controls.Bars.CommandBarButtonItem();
		this.cmpCMPaste = new NETXP.Controls.Bars.CommandBarButtonItem();
		this.cmpSaveDlg = new System.Windows.Forms.SaveFileDialog();
		this.cmpOpenDlg = new System.Windows.Forms.OpenFileDialog();
		this.cmpEventsContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
		this.cmpCMNewEvent = new NETXP.Controls.Bars.CommandBarButtonItem();
		this.cmpCMDelEvent = new NETXP.Controls.Bars.CommandBarButtonItem();
		this.cmpCMSep9 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
		this.cmpCMMoveUp = new NETXP.Controls.Bars.CommandBarButtonItem();
		this.cmpCMMoveDown = new NETXP.Controls.Bars.CommandBarButtonItem();
		((System.ComponentModel.ISupportInitialize)(this.ctlTabControl)).BeginInit();
		this.ctlTabControl.SuspendLayout();
		this.ctlTPDesign.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.ctlFormattingTools)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.ctlToolbox)).BeginInit();
		this.ctlPanel.SuspendLayout();
		this.ctlBottomPanel.SuspendLayout();
		this.ctlBalloonPanel.SuspendLayout();
		this.ctlTPEvents.SuspendLayout();
		this.ctlEventsBottomPanel.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.ctlEventsTabControl)).BeginInit();
		this.ctlEventsTabControl.SuspendLayout();
		this.ctlEventsTab.SuspendLayout();
		this.ctlSubscriptionsTab.SuspendLayout();
		this.ctlConditionsTab.SuspendLayout();
		this.ctlEventsPanel.SuspendLayout();
		this.SuspendLayout();
		// 
		// ctlTreeView
		// 
		this.ctlTreeView.Dock = System.Windows.Forms.DockStyle.Left;
		this.ctlTreeView.HideSelection = false;
		this.ctlTreeView.ImageList = this.cmpImgList;
		this.ctlTreeView.LabelEdit = true;
		this.ctlTreeView.Location = new System.Drawing.Point(0, 0);
		this.ctlTreeView.Name = "ctlTreeView";
		this.ctlTreeView.Size = new System.Drawing.Size(192, 400);
		this.ctlTreeView.Sorted = true;
		this.ctlTreeView.TabIndex = 0;
		this.ctlTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ctlTreeView_AfterSelect);
		this.ctlTreeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.ctlTreeView_AfterLabelEdit);
		this.ctlTreeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlTreeView_MouseUp);
		this.ctlTreeView.Leave += new System.EventHandler(this.ctlTreeView_Leave);
		this.ctlTreeView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlTreeView_KeyUp);
		this.ctlTreeView.Enter += new System.EventHandler(this.ctlTreeView_Enter);
		// 
		// cmpImgList
		// 
		this.cmpImgList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
		this.cmpImgList.ImageSize = new System.Drawing.Size(16, 16);
		this.cmpImgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImgList.ImageStream")));
		this.cmpImgList.TransparentColor = System.Drawing.Color.Transparent;
		// 
		// ctlTabControl
		// 
		this.ctlTabControl.Appearance = NETXP.Controls.Docking.TabPosition.Top;
		this.ctlTabControl.BoldSelectedPage = true;
		this.ctlTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
		this.ctlTabControl.Location = new System.Drawing.Point(195, 0);
		this.ctlTabControl.Name = "ctlTabControl";
		this.ctlTabControl.PixelArea = true;
		this.ctlTabControl.PixelBorder = false;
		this.ctlTabControl.PositionTop = true;
		this.ctlTabControl.ShowArrows = false;
		this.ctlTabControl.ShowClose = false;
		this.ctlTabControl.ShrinkPagesToFit = false;
		this.ctlTabControl.Size = new System.Drawing.Size(341, 400);
		this.ctlTabControl.TabIndex = 1;
		this.ctlTabControl.TabPages.AddRange(new NETXP.Controls.Docking.TabPage[] {
																					  this.ctlTPDesign,
																					  this.ctlTPEvents});
		this.ctlTabControl.SelectionChanged += new System.EventHandler(this.ctlTabControl_SelectionChanged);
		// 
		// ctlTPDesign
		// 
		this.ctlTPDesign.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.ctlFormattingTools,
																				  this.ctlToolbox,
																				  this.ctlPanel});
		this.ctlTPDesign.Icon = ((System.Drawing.Image)(resources.GetObject("ctlTPDesign.Icon")));
		this.ctlTPDesign.Location = new System.Drawing.Point(0, 25);
		this.ctlTPDesign.Name = "ctlTPDesign";
		this.ctlTPDesign.Size = new System.Drawing.Size(341, 375);
		this.ctlTPDesign.TabIndex = 3;
		this.ctlTPDesign.Text = "Design";
		this.ctlTPDesign.Title = "Design and Layout";
		this.ctlTPDesign.ToolTipText = "Design and Layout";
		// 
		// ctlFormattingTools
		// 
		this.ctlFormattingTools.AllowClose = false;
		this.ctlFormattingTools.BackColor = System.Drawing.Color.Transparent;
		this.ctlFormattingTools.CustomizeText = "&Customize Toolbar...";
		this.ctlFormattingTools.EnableCustomize = false;
		this.ctlFormattingTools.ID = 4946;
		this.ctlFormattingTools.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																							this.cmpCMAlignLefts,
																							this.cmpCMAlignRights,
																							this.cmpCMSep5,
																							this.cmpCMAlignTops,
																							this.cmpCMAlignBottoms,
																							this.cmpCMSep6,
																							this.cmpCMMakeSameWidth,
																							this.cmpCMMakeSameHeight,
																							this.cmpCMMakeSameSize,
																							this.cmpCMSep7,
																							this.cmpCMMakeHorizSpacingEqual,
																							this.cmpCMMakeVertSpacingEqual,
																							this.cmpCMSep8,
																							this.cmpCMCenterHoriz,
																							this.cmpCMCenterVert});
		this.ctlFormattingTools.Location = new System.Drawing.Point(32, 0);
		this.ctlFormattingTools.Margins.Bottom = 1;
		this.ctlFormattingTools.Margins.Left = 1;
		this.ctlFormattingTools.Margins.Right = 1;
		this.ctlFormattingTools.Margins.Top = 1;
		this.ctlFormattingTools.Name = "ctlFormattingTools";
		this.ctlFormattingTools.Position = 100;
		this.ctlFormattingTools.RowNumber = 1;
		this.ctlFormattingTools.Size = new System.Drawing.Size(20, 25);
		this.ctlFormattingTools.TabIndex = 8;
		this.ctlFormattingTools.TabStop = false;
		this.ctlFormattingTools.Text = "Formatting Tools";
		// 
		// cmpCMAlignLefts
		// 
		this.cmpCMAlignLefts.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMAlignLefts.Image")));
		this.cmpCMAlignLefts.Text = "Align Lefts";
		this.cmpCMAlignLefts.Click += new System.EventHandler(this.cmpCMAlignLefts_Click);
		// 
		// cmpCMAlignRights
		// 
		this.cmpCMAlignRights.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMAlignRights.Image")));
		this.cmpCMAlignRights.Text = "Align Rights";
		this.cmpCMAlignRights.Click += new System.EventHandler(this.cmpCMAlignRights_Click);
		// 
		// cmpCMAlignTops
		// 
		this.cmpCMAlignTops.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMAlignTops.Image")));
		this.cmpCMAlignTops.Text = "Align Tops";
		this.cmpCMAlignTops.Click += new System.EventHandler(this.cmpCMAlignTops_Click);
		// 
		// cmpCMAlignBottoms
		// 
		this.cmpCMAlignBottoms.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMAlignBottoms.Image")));
		this.cmpCMAlignBottoms.Text = "Align Bottoms";
		this.cmpCMAlignBottoms.Click += new System.EventHandler(this.cmpCMAlignBottoms_Click);
		// 
		// cmpCMMakeSameWidth
		// 
		this.cmpCMMakeSameWidth.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMMakeSameWidth.Image")));
		this.cmpCMMakeSameWidth.Text = "Make Same Width";
		this.cmpCMMakeSameWidth.Click += new System.EventHandler(this.cmpCMMakeSameWidth_Click);
		// 
		// cmpCMMakeSameHeight
		// 
		this.cmpCMMakeSameHeight.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMMakeSameHeight.Image")));
		this.cmpCMMakeSameHeight.Text = "Make Same Height";
		this.cmpCMMakeSameHeight.Click += new System.EventHandler(this.cmpCMMakeSameHeight_Click);
		// 
		// cmpCMMakeSameSize
		// 
		this.cmpCMMakeSameSize.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMMakeSameSize.Image")));
		this.cmpCMMakeSameSize.Text = "Make Same Size";
		this.cmpCMMakeSameSize.Click += new System.EventHandler(this.cmpCMMakeSameSize_Click);
		// 
		// cmpCMMakeHorizSpacingEqual
		// 
		this.cmpCMMakeHorizSpacingEqual.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMMakeHorizSpacingEqual.Image")));
		this.cmpCMMakeHorizSpacingEqual.Text = "Make Horizontal Spacing Equal";
		this.cmpCMMakeHorizSpacingEqual.Click += new System.EventHandler(this.cmpCMMakeHorizSpacingEqual_Click);
		// 
		// cmpCMMakeVertSpacingEqual
		// 
		this.cmpCMMakeVertSpacingEqual.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMMakeVertSpacingEqual.Image")));
		this.cmpCMMakeVertSpacingEqual.Text = "Make Vertical Spacing Equal";
		this.cmpCMMakeVertSpacingEqual.Click += new System.EventHandler(this.cmpCMMakeVertSpacingEqual_Click);
		// 
		// cmpCMCenterHoriz
		// 
		this.cmpCMCenterHoriz.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMCenterHoriz.Image")));
		this.cmpCMCenterHoriz.Text = "Center Horizontally";
		this.cmpCMCenterHoriz.Click += new System.EventHandler(this.cmpCMCenterHoriz_Click);
		// 
		// cmpCMCenterVert
		// 
		this.cmpCMCenterVert.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMCenterVert.Image")));
		this.cmpCMCenterVert.Text = "Center Vertically";
		this.cmpCMCenterVert.Click += new System.EventHandler(this.cmpCMCenterVert_Click);
		// 
		// ctlToolbox
		// 
		this.ctlToolbox.AllowClose = false;
		this.ctlToolbox.BackColor = System.Drawing.Color.Transparent;
		this.ctlToolbox.CustomizeText = "&Customize Toolbar...";
		this.ctlToolbox.EnableCustomize = false;
		this.ctlToolbox.ID = 4908;
		this.ctlToolbox.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																					this.cmpCMPointer,
																					this.cmpCMSep1,
																					this.cmpCMTest});
		this.ctlToolbox.Location = new System.Drawing.Point(2, 0);
		this.ctlToolbox.Margins.Bottom = 1;
		this.ctlToolbox.Margins.Left = 1;
		this.ctlToolbox.Margins.Right = 1;
		this.ctlToolbox.Margins.Top = 1;
		this.ctlToolbox.Name = "ctlToolbox";
		this.ctlToolbox.RowNumber = 2;
		this.ctlToolbox.Size = new System.Drawing.Size(20, 25);
		this.ctlToolbox.TabIndex = 2;
		this.ctlToolbox.TabStop = false;
		this.ctlToolbox.Text = "Toolbox";
		// 
		// cmpCMPointer
		// 
		this.cmpCMPointer.Checked = true;
		this.cmpCMPointer.CheckType = NETXP.Controls.Bars.ButtonItemCheckType.CheckRadio;
		this.cmpCMPointer.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMPointer.Image")));
		this.cmpCMPointer.Text = "Pointer";
		this.cmpCMPointer.Click += new System.EventHandler(this.cmpCMPointer_Click);
		// 
		// cmpCMTest
		// 
		this.cmpCMTest.Enabled = false;
		this.cmpCMTest.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMTest.Image")));
		this.cmpCMTest.Text = "Test";
		this.cmpCMTest.Click += new System.EventHandler(this.cmpCMTest_Click);
		// 
		// ctlPanel
		// 
		this.ctlPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																			   this.ctlPreviewPanel,
																			   this.ctlBottomPanel});
		this.ctlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
		this.ctlPanel.Location = new System.Drawing.Point(0, 0);
		this.ctlPanel.Name = "ctlPanel";
		this.ctlPanel.Size = new System.Drawing.Size(341, 375);
		this.ctlPanel.TabIndex = 4;
		this.ctlPanel.Text = "realPanel1";
		// 
		// ctlPreviewPanel
		// 
		this.ctlPreviewPanel.BackColor = System.Drawing.SystemColors.AppWorkspace;
		this.ctlPreviewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
		this.ctlPreviewPanel.Location = new System.Drawing.Point(0, 24);
		this.ctlPreviewPanel.Name = "ctlPreviewPanel";
		this.ctlPreviewPanel.Size = new System.Drawing.Size(341, 351);
		this.ctlPreviewPanel.TabIndex = 0;
		this.ctlPreviewPanel.Text = "realPanel1";
		// 
		// ctlBottomPanel
		// 
		this.ctlBottomPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.ctlBalloonPanel,
																					 this.ctlControlsList});
		this.ctlBottomPanel.Dock = System.Windows.Forms.DockStyle.Top;
		this.ctlBottomPanel.Location = new System.Drawing.Point(0, 0);
		this.ctlBottomPanel.Name = "ctlBottomPanel";
		this.ctlBottomPanel.Size = new System.Drawing.Size(341, 24);
		this.ctlBottomPanel.TabIndex = 6;
		// 
		// ctlBalloonPanel
		// 
		this.ctlBalloonPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.ctlBalloonAnchor});
		this.ctlBalloonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
		this.ctlBalloonPanel.Location = new System.Drawing.Point(0, 24);
		this.ctlBalloonPanel.Name = "ctlBalloonPanel";
		this.ctlBalloonPanel.Size = new System.Drawing.Size(341, 0);
		this.ctlBalloonPanel.TabIndex = 5;
		// 
		// ctlBalloonAnchor
		// 
		this.ctlBalloonAnchor.Dock = System.Windows.Forms.DockStyle.Right;
		this.ctlBalloonAnchor.Location = new System.Drawing.Point(309, 0);
		this.ctlBalloonAnchor.Name = "ctlBalloonAnchor";
		this.ctlBalloonAnchor.Size = new System.Drawing.Size(32, 0);
		this.ctlBalloonAnchor.TabIndex = 0;
		// 
		// ctlControlsList
		// 
		this.ctlControlsList.Dock = System.Windows.Forms.DockStyle.Top;
		this.ctlControlsList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.ctlControlsList.Location = new System.Drawing.Point(0, 0);
		this.ctlControlsList.Name = "ctlControlsList";
		this.ctlControlsList.Size = new System.Drawing.Size(341, 21);
		this.ctlControlsList.TabIndex = 3;
		this.ctlControlsList.SelectedIndexChanged += new System.EventHandler(this.ctlControlsList_SelectedIndexChanged);
		// 
		// ctlTPEvents
		// 
		this.ctlTPEvents.AutoScroll = true;
		this.ctlTPEvents.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.ctlEventsBottomPanel,
																				  this.ctlEventsPanel});
		this.ctlTPEvents.Icon = ((System.Drawing.Image)(resources.GetObject("ctlTPEvents.Icon")));
		this.ctlTPEvents.Location = new System.Drawing.Point(0, 25);
		this.ctlTPEvents.Name = "ctlTPEvents";
		this.ctlTPEvents.Size = new System.Drawing.Size(341, 375);
		this.ctlTPEvents.TabIndex = 4;
		this.ctlTPEvents.Text = "Events";
		this.ctlTPEvents.Title = "Events and Conditions";
		this.ctlTPEvents.ToolTipText = "Events and Conditions";
		// 
		// ctlEventsBottomPanel
		// 
		this.ctlEventsBottomPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																						   this.ctlEventsTabControl});
		this.ctlEventsBottomPanel.Dock = System.Windows.Forms.DockStyle.Fill;
		this.ctlEventsBottomPanel.Location = new System.Drawing.Point(0, 64);
		this.ctlEventsBottomPanel.Name = "ctlEventsBottomPanel";
		this.ctlEventsBottomPanel.Size = new System.Drawing.Size(341, 311);
		this.ctlEventsBottomPanel.TabIndex = 4;
		this.ctlEventsBottomPanel.Text = "realPanel1";
		// 
		// ctlEventsTabControl
		// 
		this.ctlEventsTabControl.BoldSelectedPage = false;
		this.ctlEventsTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
		this.ctlEventsTabControl.Location = new System.Drawing.Point(0, 0);
		this.ctlEventsTabControl.Name = "ctlEventsTabControl";
		this.ctlEventsTabControl.PixelArea = true;
		this.ctlEventsTabControl.PixelBorder = false;
		this.ctlEventsTabControl.PositionTop = false;
		this.ctlEventsTabControl.ShowArrows = false;
		this.ctlEventsTabControl.ShowClose = false;
		this.ctlEventsTabControl.ShrinkPagesToFit = true;
		this.ctlEventsTabControl.Size = new System.Drawing.Size(341, 311);
		this.ctlEventsTabControl.TabIndex = 3;
		this.ctlEventsTabControl.TabPages.AddRange(new NETXP.Controls.Docking.TabPage[] {
																							this.ctlEventsTab,
																							this.ctlSubscriptionsTab,
																							this.ctlConditionsTab});
		this.ctlEventsTabControl.Text = "tabControl1";
		// 
		// ctlEventsTab
		// 
		this.ctlEventsTab.AutoScroll = true;
		this.ctlEventsTab.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.ctlEventsTriggeredList,
																				   this.ctlEventsTriggeredLabel});
		this.ctlEventsTab.DockPadding.Bottom = 8;
		this.ctlEventsTab.DockPadding.Left = 8;
		this.ctlEventsTab.DockPadding.Right = 8;
		this.ctlEventsTab.DockPadding.Top = 4;
		this.ctlEventsTab.Location = new System.Drawing.Point(0, 0);
		this.ctlEventsTab.Name = "ctlEventsTab";
		this.ctlEventsTab.Size = new System.Drawing.Size(341, 288);
		this.ctlEventsTab.TabIndex = 3;
		this.ctlEventsTab.Text = "tabPage1";
		this.ctlEventsTab.Title = "Control Events";
		this.ctlEventsTab.ToolTipText = "Control Events";
		// 
		// ctlEventsTriggeredList
		// 
		this.ctlEventsTriggeredList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																								  this.cmpColEvent,
																								  this.cmpColArgument,
																								  this.cmpColCondition});
		this.ctlEventsTriggeredList.Dock = System.Windows.Forms.DockStyle.Fill;
		this.ctlEventsTriggeredList.Enabled = false;
		this.ctlEventsTriggeredList.FullRowSelect = true;
		this.ctlEventsTriggeredList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
		this.ctlEventsTriggeredList.HideSelection = false;
		this.ctlEventsTriggeredList.Location = new System.Drawing.Point(8, 32);
		this.ctlEventsTriggeredList.MultiSelect = false;
		this.ctlEventsTriggeredList.Name = "ctlEventsTriggeredList";
		this.ctlEventsTriggeredList.Size = new System.Drawing.Size(325, 248);
		this.ctlEventsTriggeredList.TabIndex = 1;
		this.ctlEventsTriggeredList.View = System.Windows.Forms.View.Details;
		this.ctlEventsTriggeredList.Resize += new System.EventHandler(this.ctlEventsTriggeredList_Resize);
		this.ctlEventsTriggeredList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.EventsListMouseUp);
		this.ctlEventsTriggeredList.KeyUp += new System.Windows.Forms.KeyEventHandler(this.EventsListKeyUp);
		this.ctlEventsTriggeredList.SelectedIndexChanged += new System.EventHandler(this.ctlEventsTriggeredList_SelectedIndexChanged);
		// 
		// cmpColEvent
		// 
		this.cmpColEvent.Text = "Event";
		this.cmpColEvent.Width = 80;
		// 
		// cmpColArgument
		// 
		this.cmpColArgument.Text = "Argument";
		this.cmpColArgument.Width = 80;
		// 
		// cmpColCondition
		// 
		this.cmpColCondition.Text = "Condition";
		this.cmpColCondition.Width = 120;
		// 
		// ctlEventsTriggeredLabel
		// 
		this.ctlEventsTriggeredLabel.Dock = System.Windows.Forms.DockStyle.Top;
		this.ctlEventsTriggeredLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.ctlEventsTriggeredLabel.Location = new System.Drawing.Point(8, 4);
		this.ctlEventsTriggeredLabel.Name = "ctlEventsTriggeredLabel";
		this.ctlEventsTriggeredLabel.Size = new System.Drawing.Size(325, 28);
		this.ctlEventsTriggeredLabel.TabIndex = 0;
		this.ctlEventsTriggeredLabel.Text = "Events triggered by selected control:";
		// 
		// ctlSubscriptionsTab
		// 
		this.ctlSubscriptionsTab.AutoScroll = true;
		this.ctlSubscriptionsTab.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.ctlEventsHandledList,
																					  this.ctlEventsHandledLabel});
		this.ctlSubscriptionsTab.DockPadding.Bottom = 8;
		this.ctlSubscriptionsTab.DockPadding.Left = 8;
		this.ctlSubscriptionsTab.DockPadding.Right = 8;
		this.ctlSubscriptionsTab.DockPadding.Top = 4;
		this.ctlSubscriptionsTab.Location = new System.Drawing.Point(0, 0);
		this.ctlSubscriptionsTab.Name = "ctlSubscriptionsTab";
		this.ctlSubscriptionsTab.Size = new System.Drawing.Size(341, 288);
		this.ctlSubscriptionsTab.TabIndex = 4;
		this.ctlSubscriptionsTab.Text = "tabPage1";
		this.ctlSubscriptionsTab.Title = "Event Subscriptions";
		this.ctlSubscriptionsTab.ToolTipText = "Event Subscriptions";
		this.ctlSubscriptionsTab.Visible = false;
		// 
		// ctlEventsHandledList
		// 
		this.ctlEventsHandledList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																								this.cmpColEventHandled,
																								this.cmpColAttributeChanged});
		this.ctlEventsHandledList.Dock = System.Windows.Forms.DockStyle.Fill;
		this.ctlEventsHandledList.Enabled = false;
		this.ctlEventsHandledList.FullRowSelect = true;
		this.ctlEventsHandledList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
		this.ctlEventsHandledList.HideSelection = false;
		this.ctlEventsHandledList.Location = new System.Drawing.Point(8, 32);
		this.ctlEventsHandledList.MultiSelect = false;
		this.ctlEventsHandledList.Name = "ctlEventsHandledList";
		this.ctlEventsHandledList.Size = new System.Drawing.Size(325, 248);
		this.ctlEventsHandledList.TabIndex = 2;
		this.ctlEventsHandledList.View = System.Windows.Forms.View.Details;
		this.ctlEventsHandledList.Resize += new System.EventHandler(this.ctlEventsHandledList_Resize);
		this.ctlEventsHandledList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.EventsListMouseUp);
		this.ctlEventsHandledList.KeyUp += new System.Windows.Forms.KeyEventHandler(this.EventsListKeyUp);
		this.ctlEventsHandledList.SelectedIndexChanged += new System.EventHandler(this.ctlEventsHandledList_SelectedIndexChanged);
		// 
		// cmpColEventHandled
		// 
		this.cmpColEventHandled.Text = "Event Handled";
		this.cmpColEventHandled.Width = 120;
		// 
		// cmpColAttributeChanged
		// 
		this.cmpColAttributeChanged.Text = "Attribute Changed";
		this.cmpColAttributeChanged.Width = 120;
		// 
		// ctlEventsHandledLabel
		// 
		this.ctlEventsHandledLabel.Dock = System.Windows.Forms.DockStyle.Top;
		this.ctlEventsHandledLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.ctlEventsHandledLabel.Location = new System.Drawing.Point(8, 4);
		this.ctlEventsHandledLabel.Name = "ctlEventsHandledLabel";
		this.ctlEventsHandledLabel.Size = new System.Drawing.Size(325, 28);
		this.ctlEventsHandledLabel.TabIndex = 0;
		this.ctlEventsHandledLabel.Text = "Events handled by selected control:";
		// 
		// ctlConditionsTab
		// 
		this.ctlConditionsTab.AutoScroll = true;
		this.ctlConditionsTab.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.ctlConditionalActionsList,
																					   this.ctlCtlConditionsLabel});
		this.ctlConditionsTab.DockPadding.Bottom = 8;
		this.ctlConditionsTab.DockPadding.Left = 8;
		this.ctlConditionsTab.DockPadding.Right = 8;
		this.ctlConditionsTab.DockPadding.Top = 4;
		this.ctlConditionsTab.Location = new System.Drawing.Point(0, 0);
		this.ctlConditionsTab.Name = "ctlConditionsTab";
		this.ctlConditionsTab.Size = new System.Drawing.Size(341, 288);
		this.ctlConditionsTab.TabIndex = 5;
		this.ctlConditionsTab.Text = "tabPage1";
		this.ctlConditionsTab.Title = "Control Conditions";
		this.ctlConditionsTab.ToolTipText = "Control Conditions";
		this.ctlConditionsTab.Visible = false;
		// 
		// ctlConditionalActionsList
		// 
		this.ctlConditionalActionsList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																									this.cmpColAction,
																									this.cmpColActionCondition});
		this.ctlConditionalActionsList.Dock = System.Windows.Forms.DockStyle.Fill;
		this.ctlConditionalActionsList.Enabled = false;
		this.ctlConditionalActionsList.FullRowSelect = true;
		this.ctlConditionalActionsList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
		this.ctlConditionalActionsList.HideSelection = false;
		this.ctlConditionalActionsList.Location = new System.Drawing.Point(8, 32);
		this.ctlConditionalActionsList.MultiSelect = false;
		this.ctlConditionalActionsList.Name = "ctlConditionalActionsList";
		this.ctlConditionalActionsList.Size = new System.Drawing.Size(325, 248);
		this.ctlConditionalActionsList.TabIndex = 3;
		this.ctlConditionalActionsList.View = System.Windows.Forms.View.Details;
		this.ctlConditionalActionsList.Resize += new System.EventHandler(this.ctlConditionalActionsList_Resize);
		this.ctlConditionalActionsList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.EventsListMouseUp);
		this.ctlConditionalActionsList.KeyUp += new System.Windows.Forms.KeyEventHandler(this.EventsListKeyUp);
		this.ctlConditionalActionsList.SelectedIndexChanged += new System.EventHandler(this.ctlConditionalActionsList_SelectedIndexChanged);
		// 
		// cmpColAction
		// 
		this.cmpColAction.Text = "Action Executed";
		this.cmpColAction.Width = 100;
		// 
		// cmpColActionCondition
		// 
		this.cmpColActionCondition.Text = "Condition";
		this.cmpColActionCondition.Width = 160;
		// 
		// ctlCtlConditionsLabel
		// 
		this.ctlCtlConditionsLabel.Dock = System.Windows.Forms.DockStyle.Top;
		this.ctlCtlConditionsLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.ctlCtlConditionsLabel.Location = new System.Drawing.Point(8, 4);
		this.ctlCtlConditionsLabel.Name = "ctlCtlConditionsLabel";
		this.ctlCtlConditionsLabel.Size = new System.Drawing.Size(325, 28);
		this.ctlCtlConditionsLabel.TabIndex = 0;
		this.ctlCtlConditionsLabel.Text = "Conditional actions performed on selected control:";
		// 
		// ctlEventsPanel
		// 
		this.ctlEventsPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.ctlControlsLabel,
																					 this.ctlEventsControlsList});
		this.ctlEventsPanel.Dock = System.Windows.Forms.DockStyle.Top;
		this.ctlEventsPanel.DockPadding.Bottom = 4;
		this.ctlEventsPanel.DockPadding.Left = 8;
		this.ctlEventsPanel.DockPadding.Right = 8;
		this.ctlEventsPanel.DockPadding.Top = 8;
		this.ctlEventsPanel.Location = new System.Drawing.Point(0, 0);
		this.ctlEventsPanel.Name = "ctlEventsPanel";
		this.ctlEventsPanel.Size = new System.Drawing.Size(341, 64);
		this.ctlEventsPanel.TabIndex = 0;
		// 
		// ctlControlsLabel
		// 
		this.ctlControlsLabel.Dock = System.Windows.Forms.DockStyle.Fill;
		this.ctlControlsLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.ctlControlsLabel.Location = new System.Drawing.Point(8, 8);
		this.ctlControlsLabel.Name = "ctlControlsLabel";
		this.ctlControlsLabel.Size = new System.Drawing.Size(325, 31);
		this.ctlControlsLabel.TabIndex = 0;
		this.ctlControlsLabel.Text = "Select a control from the list below to add or change its events.";
		// 
		// ctlEventsControlsList
		// 
		this.ctlEventsControlsList.Dock = System.Windows.Forms.DockStyle.Bottom;
		this.ctlEventsControlsList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.ctlEventsControlsList.Location = new System.Drawing.Point(8, 39);
		this.ctlEventsControlsList.Name = "ctlEventsControlsList";
		this.ctlEventsControlsList.Size = new System.Drawing.Size(325, 21);
		this.ctlEventsControlsList.TabIndex = 1;
		this.ctlEventsControlsList.SelectedIndexChanged += new System.EventHandler(this.ctlEventsControlsList_SelectedIndexChanged);
		// 
		// ctlSplitter
		// 
		this.ctlSplitter.Location = new System.Drawing.Point(192, 0);
		this.ctlSplitter.MinExtra = 160;
		this.ctlSplitter.MinSize = 160;
		this.ctlSplitter.Name = "ctlSplitter";
		this.ctlSplitter.Size = new System.Drawing.Size(3, 400);
		this.ctlSplitter.TabIndex = 2;
		this.ctlSplitter.TabStop = false;
		// 
		// cmpDlgContextMenu
		// 
		this.cmpDlgContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																						   this.cmpCMNewForm,
																						   this.cmpCMSep2,
																						   this.cmpCMDelForm,
																						   this.cmpCMRenForm,
																						   this.cmpCMSep3,
																						   this.cmpCMImpForm,
																						   this.cmpCMExpForm,
																						   this.cmpCMSep4,
																						   this.cmpCMCut,
																						   this.cmpCMCopy,
																						   this.cmpCMPaste});
		// 
		// cmpCMNewForm
		// 
		this.cmpCMNewForm.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMNewForm.Image")));
		this.cmpCMNewForm.Shortcut = System.Windows.Forms.Shortcut.Ins;
		this.cmpCMNewForm.Text = "&New Form";
		this.cmpCMNewForm.Click += new System.EventHandler(this.cmpCMNewForm_Click);
		// 
		// cmpCMDelForm
		// 
		this.cmpCMDelForm.Enabled = false;
		this.cmpCMDelForm.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDelForm.Image")));
		this.cmpCMDelForm.Shortcut = System.Windows.Forms.Shortcut.Del;
		this.cmpCMDelForm.Text = "&Delete";
		this.cmpCMDelForm.Click += new System.EventHandler(this.cmpCMDelForm_Click);
		// 
		// cmpCMRenForm
		// 
		this.cmpCMRenForm.Enabled = false;
		this.cmpCMRenForm.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMRenForm.Image")));
		this.cmpCMRenForm.Shortcut = System.Windows.Forms.Shortcut.F2;
		this.cmpCMRenForm.Text = "&Rename";
		this.cmpCMRenForm.Click += new System.EventHandler(this.cmpCMRenForm_Click);
		// 
		// cmpCMImpForm
		// 
		this.cmpCMImpForm.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMImpForm.Image")));
		this.cmpCMImpForm.Text = "&Import...";
		this.cmpCMImpForm.Click += new System.EventHandler(this.cmpCMImpForm_Click);
		// 
		// cmpCMExpForm
		// 
		this.cmpCMExpForm.Enabled = false;
		this.cmpCMExpForm.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMExpForm.Image")));
		this.cmpCMExpForm.Text = "E&xport...";
		this.cmpCMExpForm.Click += new System.EventHandler(this.cmpCMExpForm_Click);
		// 
		// cmpCMCut
		// 
		this.cmpCMCut.Enabled = false;
		this.cmpCMCut.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMCut.Image")));
		this.cmpCMCut.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
		this.cmpCMCut.Text = "Cu&t";
		this.cmpCMCut.Click += new System.EventHandler(this.cmpCMCut_Click);
		// 
		// cmpCMCopy
		// 
		this.cmpCMCopy.Enabled = false;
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
		// cmpSaveDlg
		// 
		this.cmpSaveDlg.DefaultExt = "xml";
		this.cmpSaveDlg.Filter = "XML Data Sets|*.xml|All Files|*.*";
		this.cmpSaveDlg.RestoreDirectory = true;
		this.cmpSaveDlg.Title = "Export Dialog";
		// 
		// cmpOpenDlg
		// 
		this.cmpOpenDlg.DefaultExt = "xml";
		this.cmpOpenDlg.Filter = "XML Data Sets|*.xml|All Files|*.*";
		this.cmpOpenDlg.RestoreDirectory = true;
		this.cmpOpenDlg.Title = "Import Dialog";
		// 
		// cmpEventsContextMenu
		// 
		this.cmpEventsContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																							  this.cmpCMNewEvent,
																							  this.cmpCMDelEvent,
																							  this.cmpCMSep9,
																							  this.cmpCMMoveUp,
																							  this.cmpCMMoveDown});
		// 
		// cmpCMNewEvent
		// 
		this.cmpCMNewEvent.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMNewEvent.Image")));
		this.cmpCMNewEvent.Shortcut = System.Windows.Forms.Shortcut.Ins;
		this.cmpCMNewEvent.Text = "&New";
		this.cmpCMNewEvent.Click += new System.EventHandler(this.cmpCMNewEvent_Click);
		// 
		// cmpCMDelEvent
		// 
		this.cmpCMDelEvent.Enabled = false;
		this.cmpCMDelEvent.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDelEvent.Image")));
		this.cmpCMDelEvent.Shortcut = System.Windows.Forms.Shortcut.Del;
		this.cmpCMDelEvent.Text = "&Delete";
		this.cmpCMDelEvent.Click += new System.EventHandler(this.cmpCMDelEvent_Click);
		// 
		// cmpCMMoveUp
		// 
		this.cmpCMMoveUp.Enabled = false;
		this.cmpCMMoveUp.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMMoveUp.Image")));
		this.cmpCMMoveUp.Shortcut = System.Windows.Forms.Shortcut.CtrlU;
		this.cmpCMMoveUp.Text = "Move &Up";
		this.cmpCMMoveUp.Click += new System.EventHandler(this.cmpCMMoveUp_Click);
		// 
		// cmpCMMoveDown
		// 
		this.cmpCMMoveDown.Enabled = false;
		this.cmpCMMoveDown.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMMoveDown.Image")));
		this.cmpCMMoveDown.Shortcut = System.Windows.Forms.Shortcut.CtrlD;
		this.cmpCMMoveDown.Text = "Move Do&wn";
		this.cmpCMMoveDown.Click += new System.EventHandler(this.cmpCMMoveDown_Click);
		// 
		// CCUIForms
		// 
		this.Controls.AddRange(new System.Windows.Forms.Control[] {
																	  this.ctlTabControl,
																	  this.ctlSplitter,
																	  this.ctlTreeView});
		this.Name = "CCUIForms";
		this.Size = new System.Drawing.Size(536, 400);
		((System.ComponentModel.ISupportInitialize)(this.ctlTabControl)).EndInit();
		this.ctlTabControl.ResumeLayout(false);
		this.ctlTPDesign.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(this.ctlFormattingTools)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.ctlToolbox)).EndInit();
		this.ctlPanel.ResumeLayout(false);
		this.ctlBottomPanel.ResumeLayout(false);
		this.ctlBalloonPanel.ResumeLayout(false);
		this.ctlTPEvents.ResumeLayout(false);
		this.ctlEventsBottomPanel.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(this.ctlEventsTabControl)).EndInit();
		this.ctlEventsTabControl.ResumeLayout(false);
		this.ctlEventsTab.ResumeLayout(false);
		this.ctlSubscriptionsTab.ResumeLayout(false);
		this.ctlConditionsTab.ResumeLayout(false);
		this.ctlEventsPanel.ResumeLayout(false);
		this.ResumeLayout(false);
	}
}
}
