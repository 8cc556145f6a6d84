/*
 * Shows the services linked to one chosen component as a two-group tree, one group for the
 * ServiceInstall table and one for ServiceControl, and edits the selected row through the main
 * form's property grid. The host assigns the main form and project DataSet, then calls Attach,
 * which hooks the shared property grid and menus and loads the tree. Selecting a node builds a
 * property object from its DataRow by splitting bit flags into separate properties. Grid edits
 * pack those properties back into the row, notify the main form and rebuild the tree. SelectedRow
 * carries the selection across each rebuild.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;


using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;

using NETXP.Controls.Bars;
using NETXP.Library;
using Utility = Cylerio.ObleNix.Library.Utility;



namespace Cylerio.ObleNix.UI
{
	public class CCNTServices : System.Windows.Forms.UserControl, Cylerio.ObleNix.Library.ICenterControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel ctlMainPanel;
		private System.Windows.Forms.Label ctlLabelMain;
		private System.Windows.Forms.ImageList cmpImgListTV;

		private NETXP.Controls.Bars.CommandContextMenu cmpTreeContextMenu;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMDelete;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMRename;
		private System.Windows.Forms.PropertyGrid ctlPropertyGrid;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMNewservice;
		private NETXP.Controls.Bars.CommandBarSeparatorItem cmpCMSep;
		/// <summary>
		/// Component picker; nothing loads until it has a selected index.
		/// </summary>
		private CompFilter ctlFilter;
		private System.Windows.Forms.ImageList cmpImgListTVNA;
		private System.Windows.Forms.TreeView ctlTreeView;

		/// <summary>
		/// Must be assigned before Attach, which dereferences it straight away.
		/// </summary>
		Cylerio.ObleNix.Plugins.IMainForm mainForm;
		DataSet project=null;
		/// <summary>
		/// DataRow of the last selected item, kept so PopulateTree can reselect it by reference
		/// after the tree is rebuilt.
		/// </summary>
		object SelectedRow;

		public CCNTServices()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCNTServices));
			this.ctlMainPanel = new System.Windows.Forms.Panel();
			this.ctlTreeView = new System.Windows.Forms.TreeView();
			this.cmpImgListTV = new System.Windows.Forms.ImageList(this.components);
			this.ctlLabelMain = new System.Windows.Forms.Label();
			this.ctlFilter = new CompFilter();
			this.cmpTreeContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpCMNewservice = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSep = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMDelete = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMRename = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpImgListTVNA = new System.Windows.Forms.ImageList(this.components);
			this.ctlMainPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlMainPanel
			// 
			this.ctlMainPanel.Controls.Add(this.ctlTreeView);
			this.ctlMainPanel.Controls.Add(this.ctlLabelMain);
			this.ctlMainPanel.Controls.Add(this.ctlFilter);
			this.ctlMainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlMainPanel.Enabled = false;
			this.ctlMainPanel.Location = new System.Drawing.Point(0, 0);
			this.ctlMainPanel.Name = "ctlMainPanel";
			this.ctlMainPanel.Size = new System.Drawing.Size(480, 376);
			this.ctlMainPanel.TabIndex = 1;
			// 
			// ctlTreeView
			// 
			this.ctlTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTreeView.HideSelection = false;
			this.ctlTreeView.ImageList = this.cmpImgListTV;
			this.ctlTreeView.LabelEdit = true;
			this.ctlTreeView.Location = new System.Drawing.Point(0, 80);
			this.ctlTreeView.Name = "ctlTreeView";
			this.ctlTreeView.Size = new System.Drawing.Size(480, 296);
			this.ctlTreeView.TabIndex = 5;
			this.ctlTreeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlTreeView_MouseUp);
			this.ctlTreeView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlTreeView_KeyUp);
			this.ctlTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ctlTreeView_AfterSelect);
			this.ctlTreeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.ctlTreeView_AfterLabelEdit);
			this.ctlTreeView.Leave += new System.EventHandler(this.ctlTreeView_Leave);
			this.ctlTreeView.Enter += new System.EventHandler(this.ctlTreeView_Enter);
			// 
			// cmpImgListTV
			// 
			this.cmpImgListTV.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.cmpImgListTV.ImageSize = new System.Drawing.Size(16, 16);
			this.cmpImgListTV.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImgListTV.ImageStream")));
			this.cmpImgListTV.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ctlLabelMain
			// 
			this.ctlLabelMain.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLabelMain.Location = new System.Drawing.Point(0, 24);
			this.ctlLabelMain.Name = "ctlLabelMain";
			this.ctlLabelMain.Size = new System.Drawing.Size(480, 56);
			this.ctlLabelMain.TabIndex = 1;
			this.ctlLabelMain.Text = "Choose a component from the list above to configure services associated with it. " +
                "Right-click the tree to create a new service to be installed or controlled. You " +
                "can control system services or services installed in this installation.";
			this.ctlLabelMain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLabelMain.Visible = false;
			// 
			// ctlFilter
			// 
			this.ctlFilter.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlFilter.Location = new System.Drawing.Point(0, 0);
			this.ctlFilter.Name = "ctlFilter";
			this.ctlFilter.Size = new System.Drawing.Size(480, 24);
			this.ctlFilter.TabIndex = 6;
			this.ctlFilter.FilterChanged += new System.EventHandler(this.ctlFilter_FilterChanged);
			// 
			// cmpTreeContextMenu
			// 
			this.cmpTreeContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																								this.cmpCMNewservice,
																								this.cmpCMSep,
																								this.cmpCMDelete,
																								this.cmpCMRename});
			// 
			// cmpCMNewservice
			// 
			this.cmpCMNewservice.Enabled = false;
			this.cmpCMNewservice.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMNewservice.Image")));
			this.cmpCMNewservice.Shortcut = System.Windows.Forms.Shortcut.Ins;
			this.cmpCMNewservice.Text = "New &Service";
			this.cmpCMNewservice.Click += new System.EventHandler(this.cmpCMNewservice_Click);
			// 
			// cmpCMDelete
			// 
			this.cmpCMDelete.Enabled = false;
			this.cmpCMDelete.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDelete.Image")));
			this.cmpCMDelete.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.cmpCMDelete.Text = "&Delete";
			this.cmpCMDelete.Click += new System.EventHandler(this.cmpCMDelete_Click);
			// 
			// cmpCMRename
			// 
			this.cmpCMRename.Enabled = false;
			this.cmpCMRename.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMRename.Image")));
			this.cmpCMRename.Shortcut = System.Windows.Forms.Shortcut.F2;
			this.cmpCMRename.Text = "&Rename";
			this.cmpCMRename.Click += new System.EventHandler(this.cmpCMRename_Click);
			// 
			// cmpImgListTVNA
			// 
			this.cmpImgListTVNA.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.cmpImgListTVNA.ImageSize = new System.Drawing.Size(16, 16);
			this.cmpImgListTVNA.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImgListTVNA.ImageStream")));
			this.cmpImgListTVNA.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// CCNTServices
			// 
			this.Controls.Add(this.ctlMainPanel);
			this.Name = "CCNTServices";
			this.Size = new System.Drawing.Size(480, 376);
			this.ctlMainPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


		public void AssignMainForm(Cylerio.ObleNix.Plugins.IMainForm m)
		{
			mainForm=m;
		}
		public void AssignProject(DataSet prj)
		{
			project=prj;
		}

		public void Attach()
		{
			mainForm.MainMenu.Enter+=new EventHandler(  MainMenu_Enter );
			mainForm.MainMenu.Leave+=new EventHandler(  MainMenu_Leave );

			// Adds the shared properties item and edit menus to this control's context menu;
			// Detach undoes both.
			Utility.AddPropertiesItem(cmpTreeContextMenu, mainForm);
			Utility.AttachEditMenu(mainForm, cmpTreeContextMenu);

			// The property grid belongs to the main form, so ctlPropertyGrid stays null until the
			// first Attach.
			ctlPropertyGrid=mainForm.PropertyGrid;
			ctlPropertyGrid.PropertyValueChanged+=new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
			LoadData();
		}

		public void Detach()
		{
			// Removing a new delegate still unhooks, because delegates for the same method on the
			// same instance compare equal.
			mainForm.MainMenu.Enter-=new EventHandler(  MainMenu_Enter );
			mainForm.MainMenu.Leave-=new EventHandler(  MainMenu_Leave );

			Utility.DelPropertiesItem(cmpTreeContextMenu);
			Utility.DetachEditMenus(mainForm);
			ctlPropertyGrid.PropertyValueChanged-=new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
		}

		public void RefreshContents() 
		{
			// Re-hooks the handlers and reloads the tree from the current project.
			Detach(); Attach();
		}

		private void InitializeNoTree()
		{
			ctlPropertyGrid.SelectedObject=null;
			// Re-runs the selection logic on the current node so the grid is rebuilt without
			// rebuilding the tree.
			ctlTreeView_AfterSelect(ctlTreeView, new TreeViewEventArgs(ctlTreeView.SelectedNode, TreeViewAction.Unknown));
		}
		private void LoadData()
		{
			ctlPropertyGrid.SelectedObject=null;
			cmpCMDelete.Enabled=false;
			cmpCMRename.Enabled=false;
			cmpCMNewservice.Enabled=false;			
			// Uses the second icon set when visual styles are off.
			if(!UXTheme.IsThemed) ctlTreeView.ImageList=cmpImgListTVNA;
			// With no component chosen the panel is disabled and the tree emptied, so no menu
			// command can act on a stale row.
			if(ctlFilter.CmpCombo.SelectedIndex>=0) {
				ctlMainPanel.Enabled=true;
				PopulateTree();
			}
			else { ctlMainPanel.Enabled=false; ctlTreeView.Nodes.Clear(); }
		}

		private static string FilterValue(object value)
		{
			// Doubles single quotes so the value stays one literal inside the Select expression,
			// e.g. O'Brien becomes O''Brien.
			return Convert.ToString(value).Replace("'", "''");
		}

		private void PopulateTree()
		{
			ctlTreeView.Nodes.Clear();
			// Group order matters: other methods treat a parent index of 0 as install rows and 1
			// as control rows.
			ctlTreeView.Nodes.Add(new TreeNode("Install Services", 0, 0));
			ctlTreeView.Nodes.Add(new TreeNode("Control Services", 0, 0));
			TreeNode node;

			foreach(DataRow r in project.Tables["ServiceInstall"].Select("Component_='"+FilterValue(ctlFilter.Component)+"'")) {
				node=new TreeNode( r["Name"].ToString(), 0, 0);
				// The DataRow itself is stored in Tag; group nodes keep a null Tag, which is how
				// handlers tell them apart.
				node.Tag=r;
				ctlTreeView.Nodes[0].Nodes.Add(node);
				if(node.Tag==SelectedRow) ctlTreeView.SelectedNode=node;
			}
			foreach(DataRow r in project.Tables["ServiceControl"].Select("Component_='"+FilterValue(ctlFilter.Component)+"'")) {
				node=new TreeNode( r["Name"].ToString(), 0, 0);
				node.Tag=r;
				ctlTreeView.Nodes[1].Nodes.Add(node);
				if(node.Tag==SelectedRow) ctlTreeView.SelectedNode=node;
			}
			ctlTreeView.ExpandAll();
			if(ctlTreeView.SelectedNode!=null) ctlTreeView.SelectedNode.EnsureVisible();
		}

		private void SaveData()
		{
			mainForm.ProjectChanged();
		}


		#region Tree View Context Menu

		private void ctlTreeView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Shift+F10 or the Apps key opens the menu at the tree's top-left corner, as no mouse
			// position exists.
			if (e.Shift && e.KeyCode.Equals(Keys.F10) || e.KeyCode.Equals(Keys.Apps))
			{
				cmpTreeContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpTreeContextMenu.Show(sender as Control, new Point( 0, 0));
			}
		}

		private void ctlTreeView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right) 
			{
				TreeNode save=ctlTreeView.SelectedNode;
				// Right-click moves the selection to the node under the pointer, or clears it when
				// none is there, so the menu acts on that node.
				ctlTreeView.SelectedNode=ctlTreeView.GetNodeAt(e.X, e.Y);
				if(!object.ReferenceEquals(save, ctlTreeView.SelectedNode))
					ctlTreeView_AfterSelect(ctlTreeView, new TreeViewEventArgs(ctlTreeView.SelectedNode));
				cmpTreeContextMenu.Renderer=mainForm.CommandBarManager.Renderer;
				cmpTreeContextMenu.Show( sender as Control, new Point(e.X, e.Y));
			}
		}
		#endregion

		private string CreateSvc(string table)
		{
			// Finds the lowest NewSvcN not already used in the key column named after the table.
			// With keys NewSvc1 and NewSvc2: pass one matches NewSvc1 and moves to 2, pass two
			// matches NewSvc2 and moves to 3, pass three finds nothing and returns NewSvc3. An
			// empty table returns NewSvc1.
			int inc=1;string r="NewSvc"+inc.ToString();bool found=false;
			do {
				found=false;
				foreach(DataRow row in project.Tables[table].Rows) {
					r="NewSvc"+inc.ToString();
					if(row[table].ToString().Equals(r)) { found=true; inc++; break; }
				}
			} while(found);
			return r;
		}


		private void cmpCMNewservice_Click(object sender, System.EventArgs e)
		{
			// Keyboard shortcuts can arrive while the item is disabled, e.g. with no node
			// selected, which would make the next line throw.
			if(!cmpCMNewservice.Enabled) return;
			// A group node supplies its own index and a service node its parent's, so 0 adds to
			// ServiceInstall and anything else to ServiceControl.
			int typ=ctlTreeView.SelectedNode.Tag==null ? ctlTreeView.SelectedNode.Index : ctlTreeView.SelectedNode.Parent.Index;
			if(typ==0) {
				// Values are positional and must match the ServiceInstall column order.
				project.Tables["ServiceInstall"].Rows.Add(new object[] {
																		   CreateSvc("ServiceInstall"),
																		   "NewService",
																		   Utility.GetFieldFromString(Utility.NewString("New Service")),
																		   16, //win32_own_process
																		   2, //auto_start
																		   1, //error_normal
																		   null, //LoadOrderGroup
																		   null, //Dependencies
																		   null, //StartName
																		   null, //Password
																		   null, //Arguments
																		   ctlFilter.Component, //Component
																		   null //description
																	   });
				SaveData();LoadData();
			}
			else {
				// Event 1 sets only the start flag that PopulatePGrid reads; Wait left null reads
				// back as wait-for-completion.
				project.Tables["ServiceControl"].Rows.Add(new object[] {
																			CreateSvc("ServiceControl"), //ServiceControl
																			"NewService",//Name
																			1,//Event
																			null,//Arguments
																			null,//Wait
																			ctlFilter.Component//Component_
																		});
				SaveData();LoadData();
			}
		}

		private void cmpCMDelete_Click(object sender, System.EventArgs e)
		{
			if(!cmpCMDelete.Enabled) return;
			DataRow r=(DataRow)ctlTreeView.SelectedNode.Tag;
			string tablename=r.Table.TableName;
			// AcceptChanges after Delete removes the row from the table at once instead of leaving
			// it marked deleted.
			r.Delete();
			project.Tables[tablename].AcceptChanges();
			// Cleared so the rebuild does not try to reselect the removed row.
			SelectedRow=null;
			ctlPropertyGrid.SelectedObject=null;
			SaveData();LoadData();
		}

		private void cmpCMRename_Click(object sender, System.EventArgs e)
		{
			if(!cmpCMRename.Enabled) return;
			ctlTreeView.SelectedNode.BeginEdit();
		}

		private void ctlTreeView_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			// Only child nodes of the two groups may be renamed; editing a group label is
			// cancelled. A null label means the text was left unchanged, so the row is not
			// touched.
			if(e.Node.Parent!=null && e.Node.Parent.Index==0) {
				if(e.Label!=null && e.Label.Length>0 && !e.CancelEdit) {
					DataRow r=(DataRow)ctlTreeView.SelectedNode.Tag;
					r["Name"]=e.Label;
					SaveData();
					// The tree already shows the new label, so only the grid is rebuilt.
					InitializeNoTree();
				}
			}
			else if(e.Node.Parent!=null && e.Node.Parent.Index==1) {
				if(e.Label!=null && e.Label.Length>0 && !e.CancelEdit) {
					DataRow r=(DataRow)ctlTreeView.SelectedNode.Tag;
					r["Name"]=e.Label;
					SaveData();
					InitializeNoTree();
				}
			}
			else e.CancelEdit=true;
		}

		private void PopulatePGrid(DataRow r, int type)
		{
			if(type==0) {
				ObjSvcInstall obj=new ObjSvcInstall();
				obj.Name=r["Name"].ToString();
				try { obj.Arguments=r["Arguments"].ToString(); } catch(Exception) {}
				try { obj.Dependencies=r["Dependencies"].ToString(); } catch(Exception) {}
				try { obj.Description=new LocalizableString( r["Description"].ToString()) ; } catch(Exception) {}
				try { obj.DisplayName=new LocalizableString( r["DisplayName"].ToString()); } catch(Exception) {}
				// ErrorControl keeps the vital flag in bit 32768 and the value in the low 15 bits,
				// e.g. 32769 gives value 1 with ServiceIsVital true.
				try { obj.ErrorControl=(EnmErrCtl)(Int32.Parse(r["ErrorControl"].ToString()) & 32767); } catch(Exception) {}
				// Bit 256 of ServiceType is the desktop flag and the low byte the type, e.g. 272
				// gives type 16 with InteractsWithDesktop true.
				try { obj.InteractsWithDesktop=(Int32.Parse(r["ServiceType"].ToString())&256)==256; } catch(Exception) {}
				try { obj.LoadOrderGroup=r["LoadOrderGroup"].ToString(); } catch(Exception) {}
				try { obj.Password=r["Password"].ToString(); } catch(Exception) {}
				try { obj.ServiceIsVital=(Int32.Parse(r["ErrorControl"].ToString())&32768)==32768; } catch(Exception) {}
				try { obj.ServiceType=(EnmSvcType)(Int32.Parse(r["ServiceType"].ToString()) & 255); } catch(Exception) {}
				try { obj.StartType=(EnmStartType)(Int32.Parse(r["StartType"].ToString())); } catch(Exception) {}
				try { obj.UserName=r["StartName"].ToString(); } catch(Exception) {}
				ctlPropertyGrid.SelectedObject=obj;
			}
			else {
				ObjSvcControl obj=new ObjSvcControl();
				obj.Name=r["Name"].ToString();
				// Not guarded, so a missing or non-numeric Event throws out of the handler.
				int evt=Int32.Parse(r["Event"].ToString());
				try { obj.Arguments=r["Arguments"].ToString(); } catch(Exception) {}
				// Each action is one bit of Event, e.g. 3 turns on StartService and StopService.
				obj.StartService=(evt & 0x1) ==0x1;
				obj.StopService=(evt & 0x2) ==0x2;
				obj.DeleteService=(evt & 0x8) ==0x8;
				obj.StartServiceUninstall=(evt & 0x10) ==0x10;
				obj.StopServiceUninstall=(evt & 0x20) ==0x20;
				obj.DeleteServiceUninstall=(evt & 0x80) ==0x80;
				// Only 1 means waiting; another number means no wait, and a value that fails to
				// parse, such as DBNull giving an empty string, defaults to waiting.
				try { int nw=Int32.Parse(r["Wait"].ToString()); obj.WaitForCompletion=(nw==1?true:false); } catch(Exception) { obj.WaitForCompletion=true; }
				ctlPropertyGrid.SelectedObject=obj;
			}
		}

		private void ctlTreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			ctlPropertyGrid.SelectedObject=null;
			cmpCMDelete.Enabled=false;
			cmpCMRename.Enabled=false;
			cmpCMNewservice.Enabled=false;
			if(ctlTreeView.SelectedNode!=null) {
				cmpCMNewservice.Enabled=true;
				if(ctlTreeView.SelectedNode.Tag!=null) {
					SelectedRow=ctlTreeView.SelectedNode.Tag;
					cmpCMDelete.Enabled=true;
					cmpCMRename.Enabled=true;
					// The parent's index tells PopulatePGrid which property object to build.
					PopulatePGrid((DataRow)ctlTreeView.SelectedNode.Tag, ctlTreeView.SelectedNode.Parent.Index);
				}
			}
			else SelectedRow=null;
		}

		private void ctlPropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// Writes every property back, not only the changed one, then rebuilds the tree, which
			// reselects the row through SelectedRow.
			if(ctlTreeView.SelectedNode.Parent.Index==0) {
				DataRow r=(DataRow)ctlTreeView.SelectedNode.Tag;
				ObjSvcInstall obj=(ObjSvcInstall)ctlPropertyGrid.SelectedObject;
				r["Arguments"]=obj.Arguments;
				r["Dependencies"]=obj.Dependencies;
				r["Description"]=Utility.GetFieldFromString(obj.Description);
				r["DisplayName"]=Utility.GetFieldFromString(obj.DisplayName);
				// Inverse of the unpacking in PopulatePGrid: the vital flag is OR-ed back into bit
				// 32768.
				r["ErrorControl"]=(int)obj.ErrorControl | (obj.ServiceIsVital ? 32768 : 0);
				r["LoadOrderGroup"]=obj.LoadOrderGroup;
				r["Name"]=obj.Name;
				r["Password"]=obj.Password;
				r["ServiceType"]=(int)obj.ServiceType | (obj.InteractsWithDesktop ? 256 : 0);
				r["StartType"]=(int)obj.StartType;
				r["StartName"]=obj.UserName;
				SaveData();LoadData();
			}
			else {
				int evt=0x0;
				DataRow r=(DataRow)ctlTreeView.SelectedNode.Tag;
				ObjSvcControl obj=(ObjSvcControl)ctlPropertyGrid.SelectedObject;
				if(obj.StartService) evt |= 0x1;
				if(obj.StopService) evt |= 0x2;
				if(obj.DeleteService) evt |= 0x8;
				if(obj.StartServiceUninstall) evt |= 0x10;
				if(obj.StopServiceUninstall) evt |= 0x20;
				if(obj.DeleteServiceUninstall) evt |= 0x80;
				// A row with no action bits is refused; the row keeps its old values while the
				// grid still shows the edit.
				if(evt==0) {
					NETXP.Library.Msg.Notify(this, Application.ProductName,"No actions were specified for this service. Please specify at least one action.");
					return;
				}
				r["Name"]=obj.Name;
				r["Event"]=evt;
				r["Arguments"]=obj.Arguments;
				// Waiting is stored as a null Wait, which PopulatePGrid reads back as true.
				if(obj.WaitForCompletion) r["Wait"]=System.DBNull.Value;
				else r["Wait"]=0;
				SaveData();LoadData();
			}
		}		


		#region FilterStuff
		private void ctlFilter_FilterChanged(object sender, System.EventArgs e)
		{
			// Any component change reloads the tree and clears the grid.
			LoadData();
		}
		#endregion

		private void ctlTreeView_Enter(object sender, System.EventArgs e)
		{
			
		}

		private void ctlTreeView_Leave(object sender, System.EventArgs e)
		{
			
		}

		private void MainMenu_Enter(object sender, System.EventArgs e)
		{
		}

		private void MainMenu_Leave(object sender, System.EventArgs e)
		{
		}

	}
}
