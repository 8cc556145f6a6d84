/*
 * Lets the user edit the project's "TextStyle" table through a list view and the main form's
 * shared property grid. AssignMainForm and AssignProject must be called before Attach, which hooks
 * events and calls LoadData to reset the view and rebuild the list, with each item tagged with its
 * DataRow. Selecting exactly one row fills an ObjTextStyle for the grid. Grid edits are packed
 * back into that row, then SaveData reports the change and LoadData reloads, keeping the edited or
 * newly added row selected through SelectedRow.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using Cylerio.ObleNix.Library;
using NETXP.Library;
using Utility = Cylerio.ObleNix.Library.Utility;
using NETXP.Forms;
using static NETXP.Win32.API;
using NETXP.Controls;
using NETXP.Controls.Bars;
using NETXP.Controls.TaskPane;
using Cylerio.ObleNix.Plugins;

namespace Cylerio.ObleNix.UI
{
	public class CCUIStyle : System.Windows.Forms.UserControl, ICenterControl
	{
		private IMainForm mainForm = null;
		private System.Data.DataSet project = null;
		/// <summary>
		/// Holds the DataRow to reselect after the list is rebuilt. PopulateList matches it against
		/// item tags by reference, and it is null when zero or several items are selected.
		/// </summary>
		private object SelectedRow;
		private IContainer components;
		private Panel ctlMainPanel;
		private Label ctlLabelMain;
		private ListView ctlListView;
		private ImageList cmpImgListLV;
		/// <summary>
		/// Belongs to the main form and is assigned in Attach, so it is null until Attach runs.
		/// </summary>
		private PropertyGrid ctlPropertyGrid;
		private CommandContextMenu cmpContextMenu;
		private CommandBarSeparatorItem cmpCMSep1;
		private CommandBarButtonItem cmpCMDel;
		/// <summary>
		/// Fallback icon set, swapped in by LoadData when visual styles are off.
		/// </summary>
		private ImageList cmpImgListLVNA;
		private CommandBarButtonItem cmpCMNew;

		public CCUIStyle()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer Code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCUIStyle));
			this.ctlMainPanel = new System.Windows.Forms.Panel();
			this.ctlListView = new System.Windows.Forms.ListView();
			this.cmpImgListLV = new System.Windows.Forms.ImageList(this.components);
			this.ctlLabelMain = new System.Windows.Forms.Label();
			this.cmpContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpCMNew = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMSep1 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
			this.cmpCMDel = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpImgListLVNA = new System.Windows.Forms.ImageList(this.components);
			this.ctlMainPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlMainPanel
			// 
			this.ctlMainPanel.Controls.Add(this.ctlListView);
			this.ctlMainPanel.Controls.Add(this.ctlLabelMain);
			this.ctlMainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlMainPanel.Enabled = false;
			this.ctlMainPanel.Location = new System.Drawing.Point(0, 0);
			this.ctlMainPanel.Name = "ctlMainPanel";
			this.ctlMainPanel.Size = new System.Drawing.Size(480, 376);
			this.ctlMainPanel.TabIndex = 1;
			// 
			// ctlListView
			// 
			this.ctlListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlListView.FullRowSelect = true;
			this.ctlListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.ctlListView.HideSelection = false;
			this.ctlListView.LargeImageList = this.cmpImgListLV;
			this.ctlListView.Location = new System.Drawing.Point(0, 80);
			this.ctlListView.Name = "ctlListView";
			this.ctlListView.Size = new System.Drawing.Size(480, 296);
			this.ctlListView.SmallImageList = this.cmpImgListLV;
			this.ctlListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.ctlListView.TabIndex = 2;
			this.ctlListView.View = System.Windows.Forms.View.List;
			this.ctlListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlListView_MouseUp);
			this.ctlListView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlListView_KeyUp);
			this.ctlListView.Leave += new System.EventHandler(this.ctlListView_Leave);
			this.ctlListView.Enter += new System.EventHandler(this.ctlListView_Enter);
			this.ctlListView.SelectedIndexChanged += new System.EventHandler(this.ctlListView_SelectedIndexChanged);
			// 
			// cmpImgListLV
			// 
			this.cmpImgListLV.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.cmpImgListLV.ImageSize = new System.Drawing.Size(16, 16);
			this.cmpImgListLV.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImgListLV.ImageStream")));
			this.cmpImgListLV.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ctlLabelMain
			// 
			this.ctlLabelMain.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLabelMain.Location = new System.Drawing.Point(0, 0);
			this.ctlLabelMain.Name = "ctlLabelMain";
			this.ctlLabelMain.Size = new System.Drawing.Size(480, 80);
			this.ctlLabelMain.TabIndex = 1;
			this.ctlLabelMain.Text = "This section allows you to change text styles defined for this installation\'s use" +
				"r interface. Text styles are predefined templates specifying how text is to be di" +
				"splayed. For a given text style, you basically configure a font. Right-click the" +
				" list below to create a new text style. Select an entry in the list to delete it" +
				" or modify its properties.";
			this.ctlLabelMain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLabelMain.Visible = false;
			// 
			// cmpContextMenu
			// 
			this.cmpContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																						this.cmpCMNew,
																						this.cmpCMSep1,
																						this.cmpCMDel});
			// 
			// cmpCMNew
			// 
			this.cmpCMNew.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMNew.Image")));
			this.cmpCMNew.Shortcut = System.Windows.Forms.Shortcut.Ins;
			this.cmpCMNew.Text = "&New Text Style";
			this.cmpCMNew.Click += new System.EventHandler(this.cmpCMNew_Click);
			// 
			// cmpCMDel
			// 
			this.cmpCMDel.Enabled = false;
			this.cmpCMDel.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDel.Image")));
			this.cmpCMDel.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.cmpCMDel.Text = "&Delete";
			this.cmpCMDel.Click += new System.EventHandler(this.cmpCMDel_Click);
			// 
			// cmpImgListLVNA
			// 
			this.cmpImgListLVNA.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.cmpImgListLVNA.ImageSize = new System.Drawing.Size(16, 16);
			this.cmpImgListLVNA.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cmpImgListLVNA.ImageStream")));
			this.cmpImgListLVNA.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// CCUIStyle
			// 
			this.Controls.Add(this.ctlMainPanel);
			this.Name = "CCUIStyle";
			this.Size = new System.Drawing.Size(480, 376);
			this.ctlMainPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


		#region ICenterControl Members

		public void AssignMainForm(IMainForm m)
		{
			mainForm = m;
		}

		public void AssignProject(System.Data.DataSet prj)
		{
			project = prj;
		}

		public void Attach()
		{
			mainForm.MainMenu.Enter +=new EventHandler(MainMenu_Enter);
			mainForm.MainMenu.Leave +=new EventHandler(MainMenu_Leave);
			Utility.AddPropertiesItem(cmpContextMenu,mainForm);
			Utility.AttachEditMenu(mainForm,cmpContextMenu);

			ctlPropertyGrid = mainForm.PropertyGrid;
			ctlPropertyGrid.PropertyValueChanged +=new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
			LoadData();
		}

		public void Detach()
		{
			mainForm.MainMenu.Enter -=new EventHandler(MainMenu_Enter);
			mainForm.MainMenu.Leave -=new EventHandler(MainMenu_Leave);
			Utility.DelPropertiesItem(cmpContextMenu);
			Utility.DetachEditMenus(mainForm);
			// Handlers are removed with new delegate instances, which works because delegates
			// compare equal by target and method.
			ctlPropertyGrid.PropertyValueChanged -=new PropertyValueChangedEventHandler(ctlPropertyGrid_PropertyValueChanged);
		}

		public void RefreshContents()
		{
			// Detaching first keeps Attach from subscribing every handler a second time.
			Detach();
			Attach();
		}

		#endregion


		#region Controller

		private void LoadData()
		{
			ctlPropertyGrid.SelectedObject = null;
			cmpCMDel.Enabled = false;

			if (UXTheme.IsThemed == false) 
			{//if no theme is on, fallback.
				ctlListView.SmallImageList = cmpImgListLVNA;
				ctlListView.LargeImageList = cmpImgListLVNA;
			}
			ctlMainPanel.Enabled = true;

			PopulateList();
		}

		private void SaveData()
		{ 
			mainForm.ProjectChanged();
		}
		#endregion

		private void ctlPropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// The grid only holds an object when exactly one item is selected, so SelectedItems[0]
			// is the row being edited.
			ObjTextStyle st = (ObjTextStyle)ctlPropertyGrid.SelectedObject;
			DataRow rw = (DataRow)ctlListView.SelectedItems[0].Tag;

			if (e.ChangedItem.Label.Equals("Name") == true) 
			{
				// The row still has its old name at this point, so every row is checked against
				// the new value. On a clash or a refusal, PopulateGrid reloads the row's values,
				// which undoes the edit in the grid.
				foreach (DataRow rw1 in project.Tables["TextStyle"].Rows) 
				{
					if (rw1["TextStyle"].ToString().Equals(e.ChangedItem.Value.ToString()) == true) 
					{
						Msg.Notify(this,Application.ProductName,"Another text style already exists with this name.");
						PopulateGrid();
						return;
					}
				}
				if (Msg.AskIsYes(this,Application.ProductName,"Note that by changing the name of this text style, any references to it will not be updated. Continue anyway?") == false)
				{
					PopulateGrid();
					return;
				}
			}

			rw["TextStyle"] = st.Name;
			rw["FaceName"] = st.Face;
			rw["Size"] = st.Size;
			{
				if (st.Color == Color.Transparent) 
				{
					// Transparent means no color, so it is stored as null, and PopulateGrid turns
					// a null back into Transparent.
					rw["Color"] = System.DBNull.Value;
				}
				else 
				{
					int bits;
					// Packs the color as 0x00BBGGRR, red in the low byte. For example, R=255,
					// G=128, B=0 gives 255 + 32768 = 33023.
					bits = 65536 * (int)st.Color.B + 256 * (int)st.Color.G + (int)st.Color.R;
					rw["Color"] = bits;
				}

				// Bold is 1, italic 2, underline 4 and strikeout 8. Bold plus underline stores 5,
				// and no flags stores null.
				int Sbits = 0;
				if (st.Bold == true) 
				{
					Sbits |= 1;
				}
				if (st.Italic == true) 
				{
					Sbits |= 2;
				}
				if (st.Underline == true) 
				{
					Sbits |= 4;
				}
				if (st.Strikeout == true)
				{
					Sbits |= 8;
				}
				if (Sbits != 0) 
				{
					rw["StyleBits"] = Sbits;
				} 
				else 
				{
					rw["StyleBits"] = System.DBNull.Value;
				}
			}
			//write it
			SaveData();
			//reload
			LoadData();
		}

		private void ctlListView_KeyUp(object sender, KeyEventArgs e)
		{
			if ((e.Shift == true && e.KeyCode.Equals(Keys.F10)) || e.KeyCode.Equals(Keys.Apps))
			{
				cmpContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpContextMenu.Show(sender as Control,new Point(0,0));
			}
		}

		private void ctlListView_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right) 
			{
				cmpContextMenu.Renderer = mainForm.CommandBarManager.Renderer;
				cmpContextMenu.Show(sender as Control,new Point(e.X,e.Y));
			}
		}

		private void PopulateGrid()
		{
			ctlPropertyGrid.SelectedObject = null;

			// The grid is filled only for a single selection. With several rows selected it stays
			// empty, though Delete is still enabled.
			if (ctlListView.SelectedItems != null && ctlListView.SelectedItems.Count > 0 && ctlListView.SelectedItems.Count == 1) 
			{
				ObjTextStyle obj = new ObjTextStyle();
				DataRow rw = (DataRow)ctlListView.SelectedItems[0].Tag;

				obj.Name = rw["TextStyle"].ToString();
				obj.Face = rw["FaceName"].ToString();
				obj.Size = int.Parse(rw["Size"].ToString());
				try 
				{
					// A null Color cell fails to parse, so the catch falls back to Transparent.
					// Otherwise COLORREF unpacks the same 0x00BBGGRR value written by the property
					// handler.
					int bits = int.Parse(rw["Color"].ToString());
					COLORREF cRef = new COLORREF(Color.Transparent);
					cRef.ColorDWORD = bits;
					obj.Color = cRef.GetColor();
				}
				catch (System.Exception )
				{
					obj.Color = Color.Transparent;
				}
				try 
				{
					// A null StyleBits cell fails to parse, and the empty catch leaves all four
					// flags false.
					int bits = int.Parse(rw["StyleBits"].ToString());
					if ((bits & 1) == 1) 
					{
						obj.Bold = true;
					}
					if ((bits & 2) == 2) 
					{
						obj.Italic = true;
					}

					if ((bits & 4) == 4) 
					{
						obj.Underline = true;
					}
					if ((bits & 8) == 8) 
					{
						obj.Strikeout = true;
					}
				}
				catch (System.Exception )
				{
				}

				ctlPropertyGrid.SelectedObject = obj;
			}

		}

		private void ctlListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			ctlPropertyGrid.SelectedObject = null;
			cmpCMDel.Enabled = false;

			SelectedRow = null;
			if (ctlListView.SelectedItems != null && ctlListView.SelectedItems.Count > 0) 
			{
				if (ctlListView.SelectedItems.Count == 1) 
				{
					SelectedRow = ctlListView.SelectedItems[0].Tag;
				}
				cmpCMDel.Enabled = true;
				PopulateGrid();
			}
		}

		/// <summary>
		/// Rescans all rows each time a candidate name is taken. With "TextStyle1" and "TextStyle2"
		/// present, it tries 1, then 2, then returns "TextStyle3". An empty table yields
		/// "TextStyle1".
		/// </summary>
		private string CreateTextStyle() 
		{
			int n = 1;
			string sz = "TextStyle" + n.ToString();

			bool bFound = false;
			do {
				bFound = false;
				foreach (DataRow rw in project.Tables["TextStyle"].Rows) 
				{
					sz = "TextStyle" + n.ToString();
					if (rw["TextStyle"].ToString().Equals(sz)) 
					{
						n++;
						bFound = true;
						break;
					}
				}
			} while (bFound);

			return sz;
		}

		private void cmpCMNew_Click(object sender, EventArgs e)
		{
			// Values are positional, following the table's column order. Keeping the new row in
			// SelectedRow makes LoadData select it.
			SelectedRow = project.Tables["TextStyle"].Rows.Add(new object[] {CreateTextStyle(),"Tahoma",8,0,0});
			SaveData();
			LoadData();
		}


		private void PopulateList()
		{
			ctlListView.Items.Clear();
			ctlPropertyGrid.SelectedObject = null;
			cmpCMDel.Enabled = false;

			ListViewItem item;
			foreach (DataRow rw in project.Tables["TextStyle"].Rows) 
			{
				item = new ListViewItem(rw["TextStyle"].ToString(),0);
				item.Tag = rw;
				ctlListView.Items.Add(item);
				// Reselects the remembered row so the selection survives the rebuild.
				if (SelectedRow == item.Tag) 
				{
					item.Selected = true;
				}
			}

			if (ctlListView.SelectedItems != null && ctlListView.SelectedItems.Count > 0) 
			{
				ctlListView.SelectedItems[0].EnsureVisible();
			}
		}

		private void cmpCMDel_Click(object sender, EventArgs e)
		{
			// Checked because the Del shortcut can fire this handler while nothing is selected.
			if (cmpCMDel.Enabled == true) 
			{
				if (Msg.AskIsYes(this,Application.ProductName,"Are you sure you want to delete the selected text style(s)? This will not remove references to the text style(s).") == true)
				{
					foreach (ListViewItem item in ctlListView.SelectedItems)
					{
						DataRow rw = ((DataRow)item.Tag);
						// Delete only marks each row, and AcceptChanges below then removes the
						// marked rows from the table.
						rw.Delete();
					}
					project.Tables["TextStyle"].AcceptChanges();
					SaveData();
					LoadData();
				}
			}
		}

		private void ctlListView_Enter(object sender, System.EventArgs e)
		{
		}

		private void ctlListView_Leave(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Has no body and exists only as the target that Attach and Detach add and remove on the
		/// main menu.
		/// </summary>
		private void MainMenu_Enter(object sender, System.EventArgs e)
		{
		}

		private void MainMenu_Leave(object sender, System.EventArgs e)
		{
		}

	}
}
