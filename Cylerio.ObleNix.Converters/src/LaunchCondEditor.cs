/*
 * Lets the user edit the project's launch conditions in a modal dialog opened from a property
 * grid. LaunchCondTypeEditor opens LaunchCondEditor and hands back the value it was given, because
 * edits are written straight into the LaunchCondition table of Utility.CurrentProject. On load,
 * each table row becomes an ObjLaunchCond in the list, and the property grid edits the selected
 * one. Every add, delete or property change rewrites the whole table from the list and sets a
 * flag, and Utility.MainForm.ProjectChanged runs on closing if it is set.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;
using NETXP.Controls.Bars;
using NETXP.Forms;

namespace Cylerio.ObleNix.Converters
{
	public class LaunchCondTypeEditor : UITypeEditor
	{
		public LaunchCondTypeEditor(){}


		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}


		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService svc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (svc != null)
			{
				LaunchCondEditor form = new LaunchCondEditor();
				svc.ShowDialog(form);
			}
			// The value comes back as given, since the dialog saves into the project table
			// instead.
			return value;
		}


		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return false;
		}
	}


	public class LaunchCondEditor : Dialog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label ctlIntroLabel;
		private NETXP.Controls.Bars.CommandContextMenu cmpContextMenu;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMDelete;
		private NETXP.Controls.Bars.CommandBarButtonItem cmpCMNewcond;
		private System.Windows.Forms.Panel ctlPanel;
		private System.Windows.Forms.ListBox ctlList;
		private System.Windows.Forms.PropertyGrid ctlPropertyGrid;
		private System.Windows.Forms.Splitter ctlSplitter;
		/// <summary>
		/// Set by SaveData and read on closing, so the project is flagged as changed once.
		/// </summary>
		private bool modified = false;


		public LaunchCondEditor()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LaunchCondEditor));
			this.ctlIntroLabel = new System.Windows.Forms.Label();
			this.cmpContextMenu = new NETXP.Controls.Bars.CommandContextMenu();
			this.cmpCMNewcond = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.cmpCMDelete = new NETXP.Controls.Bars.CommandBarButtonItem();
			this.ctlPanel = new System.Windows.Forms.Panel();
			this.ctlList = new System.Windows.Forms.ListBox();
			this.ctlSplitter = new System.Windows.Forms.Splitter();
			this.ctlPropertyGrid = new System.Windows.Forms.PropertyGrid();
			this.ctlPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// OKBtn
			// 
			this.OKBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.OKBtn.Image = ((System.Drawing.Image)(resources.GetObject("OKBtn.Image")));
			this.OKBtn.ImageIndex = -1;
			this.OKBtn.Location = new System.Drawing.Point(376, 304);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.Text = "&Close";
			// 
			// CancelBtn
			// 
			this.CancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
			this.CancelBtn.Location = new System.Drawing.Point(8, 304);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.Visible = false;
			// 
			// ctlIntroLabel
			// 
			this.ctlIntroLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlIntroLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlIntroLabel.Location = new System.Drawing.Point(8, 8);
			this.ctlIntroLabel.Name = "ctlIntroLabel";
			this.ctlIntroLabel.Size = new System.Drawing.Size(458, 40);
			this.ctlIntroLabel.TabIndex = 2;
			this.ctlIntroLabel.Text = "Below is a list of conditions defined for this installation that must be met in o" +
				"rder for installation to begin. Press Ins to create a new condition. Press Del t" +
				"o delete the selected condition.";
			// 
			// cmpContextMenu
			// 
			this.cmpContextMenu.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
																							this.cmpCMNewcond,
																							this.cmpCMDelete});
			// 
			// cmpCMNewcond
			// 
			this.cmpCMNewcond.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMNewcond.Image")));
			this.cmpCMNewcond.Shortcut = System.Windows.Forms.Shortcut.Ins;
			this.cmpCMNewcond.Text = "&New Condition";
			this.cmpCMNewcond.Click += new System.EventHandler(this.cmpCMNewcond_Click);
			// 
			// cmpCMDelete
			// 
			this.cmpCMDelete.Enabled = false;
			this.cmpCMDelete.Image = ((System.Drawing.Image)(resources.GetObject("cmpCMDelete.Image")));
			this.cmpCMDelete.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.cmpCMDelete.Text = "&Delete";
			this.cmpCMDelete.Click += new System.EventHandler(this.cmpCMDelete_Click);
			// 
			// ctlPanel
			// 
			this.ctlPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlPanel.Controls.Add(this.ctlList);
			this.ctlPanel.Controls.Add(this.ctlSplitter);
			this.ctlPanel.Controls.Add(this.ctlPropertyGrid);
			this.ctlPanel.Location = new System.Drawing.Point(8, 48);
			this.ctlPanel.Name = "ctlPanel";
			this.ctlPanel.Size = new System.Drawing.Size(456, 248);
			this.ctlPanel.TabIndex = 3;
			// 
			// ctlList
			// 
			this.ctlList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlList.IntegralHeight = false;
			this.ctlList.Location = new System.Drawing.Point(0, 0);
			this.ctlList.Name = "ctlList";
			this.ctlList.ScrollAlwaysVisible = true;
			this.ctlList.Size = new System.Drawing.Size(261, 248);
			this.ctlList.TabIndex = 4;
			this.ctlList.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctlList_KeyUp);
			this.ctlList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctlList_MouseUp);
			this.ctlList.SelectedIndexChanged += new System.EventHandler(this.ctlList_SelectedIndexChanged);
			// 
			// ctlSplitter
			// 
			this.ctlSplitter.Dock = System.Windows.Forms.DockStyle.Right;
			this.ctlSplitter.Location = new System.Drawing.Point(261, 0);
			this.ctlSplitter.MinExtra = 192;
			this.ctlSplitter.MinSize = 192;
			this.ctlSplitter.Name = "ctlSplitter";
			this.ctlSplitter.Size = new System.Drawing.Size(3, 248);
			this.ctlSplitter.TabIndex = 6;
			this.ctlSplitter.TabStop = false;
			// 
			// ctlPropertyGrid
			// 
			this.ctlPropertyGrid.CommandsVisibleIfAvailable = true;
			this.ctlPropertyGrid.Dock = System.Windows.Forms.DockStyle.Right;
			this.ctlPropertyGrid.LargeButtons = false;
			this.ctlPropertyGrid.LineColor = System.Drawing.SystemColors.Control;
			this.ctlPropertyGrid.Location = new System.Drawing.Point(264, 0);
			this.ctlPropertyGrid.Name = "ctlPropertyGrid";
			this.ctlPropertyGrid.Size = new System.Drawing.Size(192, 248);
			this.ctlPropertyGrid.TabIndex = 5;
			this.ctlPropertyGrid.Text = "PropertyGrid";
			this.ctlPropertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
			this.ctlPropertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.ctlPropertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.ctlPropertyGrid_PropertyValueChanged);
			// 
			// LaunchCondEditor
			// 
			this.AcceptButton = null;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(474, 336);
			this.Controls.Add(this.ctlPanel);
			this.Controls.Add(this.ctlIntroLabel);
			this.DockPadding.Bottom = 40;
			this.DockPadding.Left = 8;
			this.DockPadding.Right = 8;
			this.DockPadding.Top = 8;
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "LaunchCondEditor";
			this.Text = "Launch Condition Editor";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.LaunchCondEditor_Closing);
			this.Load += new System.EventHandler(this.DirEditor_Load);
			this.Controls.SetChildIndex(this.ctlIntroLabel, 0);
			this.Controls.SetChildIndex(this.ctlPanel, 0);
			this.Controls.SetChildIndex(this.OKBtn, 0);
			this.Controls.SetChildIndex(this.CancelBtn, 0);
			this.ctlPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}


		void Initialize()
		{
			// The grid is cleared first so it does not keep showing an object that is about to
			// leave the list.
			this.ctlPropertyGrid.SelectedObject = null;
			ctlList.Items.Clear();
			ObjLaunchCond newobj;
			foreach (DataRow dr in Utility.CurrentProject.Tables["LaunchCondition"].Rows)
			{
				newobj = new ObjLaunchCond();
				newobj.Condition = dr["Condition"].ToString();
				newobj.Description = new LocalizableString(dr["Description"].ToString());
				ctlList.Items.Add(newobj);
			}
		}


		private void DirEditor_Load(object sender, System.EventArgs e)
		{
			Initialize();
		}


		void SaveData()
		{
			// The table is emptied and rebuilt in list order. Row order therefore follows list
			// order, and each row fills Condition then Description.
			Utility.CurrentProject.Tables["LaunchCondition"].Rows.Clear();
			foreach (ObjLaunchCond newobj in ctlList.Items)
			{
				Utility.CurrentProject.Tables["LaunchCondition"].Rows.Add(new object[] {newobj.Condition, Utility.GetFieldFromString(newobj.Description)});
			}
			this.modified = true;
		}


		private void ctlList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (ctlList.SelectedIndex >= 0)
			{
				ctlPropertyGrid.SelectedObject = ctlList.SelectedItem;
				cmpCMDelete.Enabled = true;
			}
			else
			{
				ctlPropertyGrid.SelectedObject = null;
				cmpCMDelete.Enabled = false;
			}
		}

		private void ctlList_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// C# groups this as (Shift and F10) or Apps, so the Apps key opens the menu with any
			// modifiers held. The menu opens at the list's top-left corner.
			if (e.Shift && e.KeyCode.Equals(Keys.F10) || e.KeyCode.Equals(Keys.Apps))
			{
				this.cmpContextMenu.Renderer = (Owner as IMainForm).CommandBarManager.Renderer;
				cmpContextMenu.Show(sender as Control, new Point(0, 0));
			}
			// Delete and Insert act only with no modifiers; the single & evaluates both sides.
			if (e.Modifiers == Keys.None & e.KeyCode == Keys.Delete)
			{
				cmpCMDelete_Click(sender, e);
			}
			if (e.Modifiers == Keys.None & e.KeyCode == Keys.Insert)
			{
				cmpCMNewcond_Click(sender, e);
			}
		}

		private void ctlList_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				this.cmpContextMenu.Renderer = (Owner as IMainForm).CommandBarManager.Renderer;
				cmpContextMenu.Show(sender as Control, new Point(e.X, e.Y));
			}
		}


		private void cmpCMNewcond_Click(object sender, System.EventArgs e)
		{
			ObjLaunchCond newobj = new ObjLaunchCond();
			// New conditions start with these default texts and are saved at once, so even an
			// unedited entry reaches the table.
			newobj.Condition = "NOT Installed";
			newobj.Description = Utility.NewString("Enter a message here.");
			ctlList.Items.Add(newobj);
			// Selecting the new entry loads it into the property grid through
			// SelectedIndexChanged.
			ctlList.SelectedItem = newobj;
			SaveData();
		}

		private void cmpCMDelete_Click(object sender, System.EventArgs e)
		{
			if (ctlList.SelectedIndex >= 0)
			{
				ctlList.Items.RemoveAt(ctlList.SelectedIndex);
				SaveData();
			}
		}

		private void ctlPropertyGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			SaveData();
			// The grid only holds an object while a row is selected, so the index is valid here.
			// Writing the object back into its slot makes the list redraw its text after the edit.
			ctlList.Items[ctlList.SelectedIndex] = ctlPropertyGrid.SelectedObject;
			ctlList.Refresh();
		}


		private void LaunchCondEditor_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The main form is told about changes only if SaveData ran during this session.
			if (modified)
			{
				Utility.MainForm.ProjectChanged();
			}
		}
	}
}
