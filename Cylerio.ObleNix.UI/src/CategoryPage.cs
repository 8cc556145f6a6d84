/*
 * A Windows Forms user control that shows one category node of the project tree as a themed page.
 * The page has a title header, a list of task links built from the node's children, and "see also"
 * links taken from a neighbouring category. The host passes in the main form and project through
 * the center-control methods, puts a TreeNode in Tag, then calls Attach, which rebuilds both
 * lists; RefreshContents repeats this. Clicking a link selects its node in the main form's project
 * explorer. The header, the separator line and the title colour use the command bar renderer's
 * colour table, fall back to the dynamic table, and are worked out again on each paint.
 */
#region Using directives

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Data;
using System.Windows.Forms;

using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;

using NETXP.Library;
using NETXP.Library.Drawing;
using NETXP.Controls.Bars;
using NETXP.Controls.Bars.CommandBarRenderers;
using NETXP.Controls.Bars.ToolStrips;
using NETXP.Controls.TaskPane;
using NETXP.Controls.Docking;

using System.ComponentModel;
#endregion

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Summary description for CategoryPage.
	/// </summary>
	public class CategoryPage : System.Windows.Forms.UserControl, ICenterControl
	{
		/// <summary>
		/// Layout from top to bottom: ctlPnlTop holds the spacers, the icon and the title;
		/// ctlLblLineTop is a 2-pixel line; ctlPnlContainer fills the rest. Inside it the task list
		/// fills the free space and the see-also panel is docked at the bottom.
		/// </summary>
		private System.Windows.Forms.Label ctlLblTitle;
		private System.Windows.Forms.Panel ctlPnlTop;
		private System.Windows.Forms.PictureBox ctlPicIconTop;
		private System.Windows.Forms.Label ctlLblLineTop;
		private System.Windows.Forms.Panel ctlPnlContainer;
		private System.Windows.Forms.Panel ctlPnlTasksHdr;
		private System.Windows.Forms.Label ctlLblTasks;
		private System.Windows.Forms.PictureBox ctlPicArrowTasks;
		private System.Windows.Forms.Label ctlLblTasksSep;
		private System.Windows.Forms.Panel ctlPnlSeeAlso;
		private System.Windows.Forms.Panel ctlPnlSeeAlsoHdr;
		private System.Windows.Forms.Label ctlLblSeeAlso;
		private System.Windows.Forms.PictureBox ctlPicArrowSeeAlso;
		private System.Windows.Forms.Label ctlLblSeeAlsoSep;
		private System.Windows.Forms.Panel ctlPnlTasksContainer;
		private System.Windows.Forms.Panel ctlPnlSeeAlsoContainer;
		private System.Windows.Forms.Label ctlLblSep;
        private Label ctlLblLeftSep;
        private Label ctlLblYetAnotherSep;
        private DataSet project;

		/// <summary>
		/// Set by AssignMainForm. LoadData and every paint and click handler dereference it, so it
		/// must be assigned before the control is first painted or attached.
		/// </summary>
		private IMainForm mainForm;

		public CategoryPage()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CategoryPage));
			this.ctlLblTitle = new System.Windows.Forms.Label();
			this.ctlPnlTop = new System.Windows.Forms.Panel();
			this.ctlPicIconTop = new System.Windows.Forms.PictureBox();
            this.ctlLblLeftSep = new System.Windows.Forms.Label();
            this.ctlLblYetAnotherSep = new System.Windows.Forms.Label();
			this.ctlLblLineTop = new System.Windows.Forms.Label();
			this.ctlPnlContainer = new System.Windows.Forms.Panel();
			this.ctlPnlTasksContainer = new System.Windows.Forms.Panel();
			this.ctlLblTasksSep = new System.Windows.Forms.Label();
			this.ctlPnlTasksHdr = new System.Windows.Forms.Panel();
			this.ctlLblTasks = new System.Windows.Forms.Label();
			this.ctlPicArrowTasks = new System.Windows.Forms.PictureBox();
			this.ctlLblSep = new System.Windows.Forms.Label();
			this.ctlPnlSeeAlso = new System.Windows.Forms.Panel();
			this.ctlPnlSeeAlsoContainer = new System.Windows.Forms.Panel();
			this.ctlLblSeeAlsoSep = new System.Windows.Forms.Label();
			this.ctlPnlSeeAlsoHdr = new System.Windows.Forms.Panel();
			this.ctlLblSeeAlso = new System.Windows.Forms.Label();
			this.ctlPicArrowSeeAlso = new System.Windows.Forms.PictureBox();
			this.ctlPnlTop.SuspendLayout();
			this.ctlPnlContainer.SuspendLayout();
			this.ctlPnlTasksHdr.SuspendLayout();
			this.ctlPnlSeeAlso.SuspendLayout();
			this.ctlPnlSeeAlsoHdr.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlLblTitle
			// 
			this.ctlLblTitle.BackColor = System.Drawing.Color.Transparent;
			this.ctlLblTitle.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlLblTitle.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ctlLblTitle.Location = new System.Drawing.Point(72, 4);
			this.ctlLblTitle.Name = "ctlLblTitle";
			this.ctlLblTitle.Size = new System.Drawing.Size(408, 50);
			this.ctlLblTitle.TabIndex = 0;
			this.ctlLblTitle.Text = "Category Name";
			this.ctlLblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLblTitle.Paint += new System.Windows.Forms.PaintEventHandler(this.ctlLblTitle_Paint);
			// 
			// ctlPnlTop
			// 
			this.ctlPnlTop.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.ctlPnlTop.Controls.Add(this.ctlLblTitle);
			this.ctlPnlTop.Controls.Add(this.ctlPicIconTop);
			this.ctlPnlTop.Controls.Add(this.ctlLblLeftSep);
			this.ctlPnlTop.Controls.Add(this.ctlLblYetAnotherSep);
			this.ctlPnlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlPnlTop.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.ctlPnlTop.Location = new System.Drawing.Point(0, 0);
			this.ctlPnlTop.Name = "ctlPnlTop";
			this.ctlPnlTop.Size = new System.Drawing.Size(480, 54);
			this.ctlPnlTop.TabIndex = 1;
			this.ctlPnlTop.Paint += new System.Windows.Forms.PaintEventHandler(this.ctlPnlTop_Paint);
			// 
			// ctlPicIconTop
			// 
			this.ctlPicIconTop.BackColor = System.Drawing.Color.Transparent;
			this.ctlPicIconTop.Dock = System.Windows.Forms.DockStyle.Left;
			this.ctlPicIconTop.Image = ((System.Drawing.Image)(resources.GetObject("ctlPicIconTop.Image")));
			this.ctlPicIconTop.Location = new System.Drawing.Point(8, 4);
			this.ctlPicIconTop.Name = "ctlPicIconTop";
			this.ctlPicIconTop.Size = new System.Drawing.Size(64, 50);
			this.ctlPicIconTop.TabIndex = 1;
			this.ctlPicIconTop.TabStop = false;
			// 
            // ctlLblLeftSep
			// 
			this.ctlLblLeftSep.BackColor = System.Drawing.Color.Transparent;
			this.ctlLblLeftSep.Dock = System.Windows.Forms.DockStyle.Left;
			this.ctlLblLeftSep.Location = new System.Drawing.Point(0, 4);
			this.ctlLblLeftSep.Name = "ctlLblLeftSep";
			this.ctlLblLeftSep.Size = new System.Drawing.Size(8, 50);
			this.ctlLblLeftSep.TabIndex = 2;
			// 
            // ctlLblYetAnotherSep
			// 
			this.ctlLblYetAnotherSep.BackColor = System.Drawing.Color.Transparent;
			this.ctlLblYetAnotherSep.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblYetAnotherSep.Location = new System.Drawing.Point(0, 0);
			this.ctlLblYetAnotherSep.Name = "ctlLblYetAnotherSep";
			this.ctlLblYetAnotherSep.Size = new System.Drawing.Size(480, 4);
			this.ctlLblYetAnotherSep.TabIndex = 6;
			// 
			// ctlLblLineTop
			// 
			this.ctlLblLineTop.BackColor = System.Drawing.Color.Red;
			this.ctlLblLineTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblLineTop.Location = new System.Drawing.Point(0, 54);
			this.ctlLblLineTop.Name = "ctlLblLineTop";
			this.ctlLblLineTop.Size = new System.Drawing.Size(480, 2);
			this.ctlLblLineTop.TabIndex = 2;
			this.ctlLblLineTop.Paint += new System.Windows.Forms.PaintEventHandler(this.ctlLblLineTop_Paint);
			// 
			// ctlPnlContainer
			// 
			this.ctlPnlContainer.Controls.Add(this.ctlPnlTasksContainer);
			this.ctlPnlContainer.Controls.Add(this.ctlLblTasksSep);
			this.ctlPnlContainer.Controls.Add(this.ctlPnlTasksHdr);
			this.ctlPnlContainer.Controls.Add(this.ctlLblSep);
			this.ctlPnlContainer.Controls.Add(this.ctlPnlSeeAlso);
			this.ctlPnlContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlPnlContainer.DockPadding.All = 8;
			this.ctlPnlContainer.Location = new System.Drawing.Point(0, 56);
			this.ctlPnlContainer.Name = "ctlPnlContainer";
			this.ctlPnlContainer.Size = new System.Drawing.Size(480, 320);
			this.ctlPnlContainer.TabIndex = 5;
			// 
			// ctlPnlTasksContainer
			// 
			this.ctlPnlTasksContainer.AutoScroll = true;
			this.ctlPnlTasksContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlPnlTasksContainer.Location = new System.Drawing.Point(8, 29);
			this.ctlPnlTasksContainer.Name = "ctlPnlTasksContainer";
			this.ctlPnlTasksContainer.Size = new System.Drawing.Size(464, 131);
			this.ctlPnlTasksContainer.TabIndex = 8;
			this.ctlPnlTasksContainer.TabStop = true;
			this.ctlPnlTasksContainer.Click += new System.EventHandler(this.ctlPnlTasksContainer_Click);
			// 
			// ctlLblTasksSep
			// 
			this.ctlLblTasksSep.BackColor = System.Drawing.SystemColors.AppWorkspace;
			this.ctlLblTasksSep.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblTasksSep.Location = new System.Drawing.Point(8, 28);
			this.ctlLblTasksSep.Name = "ctlLblTasksSep";
			this.ctlLblTasksSep.Size = new System.Drawing.Size(464, 1);
			this.ctlLblTasksSep.TabIndex = 6;
			// 
			// ctlPnlTasksHdr
			// 
			this.ctlPnlTasksHdr.Controls.Add(this.ctlLblTasks);
			this.ctlPnlTasksHdr.Controls.Add(this.ctlPicArrowTasks);
			this.ctlPnlTasksHdr.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlPnlTasksHdr.Location = new System.Drawing.Point(8, 8);
			this.ctlPnlTasksHdr.Name = "ctlPnlTasksHdr";
			this.ctlPnlTasksHdr.Size = new System.Drawing.Size(464, 20);
			this.ctlPnlTasksHdr.TabIndex = 5;
			// 
			// ctlLblTasks
			// 
			this.ctlLblTasks.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlLblTasks.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ctlLblTasks.Location = new System.Drawing.Point(24, 0);
			this.ctlLblTasks.Name = "ctlLblTasks";
			this.ctlLblTasks.Size = new System.Drawing.Size(440, 20);
			this.ctlLblTasks.TabIndex = 3;
			this.ctlLblTasks.Text = "Tasks";
			// 
			// ctlPicArrowTasks
			// 
			this.ctlPicArrowTasks.Dock = System.Windows.Forms.DockStyle.Left;
			this.ctlPicArrowTasks.Image = ((System.Drawing.Image)(resources.GetObject("ctlPicArrowTasks.Image")));
			this.ctlPicArrowTasks.Location = new System.Drawing.Point(0, 0);
			this.ctlPicArrowTasks.Name = "ctlPicArrowTasks";
			this.ctlPicArrowTasks.Size = new System.Drawing.Size(24, 20);
			this.ctlPicArrowTasks.TabIndex = 4;
			this.ctlPicArrowTasks.TabStop = false;
			// 
			// ctlLblSep
			// 
			this.ctlLblSep.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ctlLblSep.Location = new System.Drawing.Point(8, 160);
			this.ctlLblSep.Name = "ctlLblSep";
			this.ctlLblSep.Size = new System.Drawing.Size(464, 8);
			this.ctlLblSep.TabIndex = 5;
			// 
			// ctlPnlSeeAlso
			// 
			this.ctlPnlSeeAlso.Controls.Add(this.ctlPnlSeeAlsoContainer);
			this.ctlPnlSeeAlso.Controls.Add(this.ctlLblSeeAlsoSep);
			this.ctlPnlSeeAlso.Controls.Add(this.ctlPnlSeeAlsoHdr);
			this.ctlPnlSeeAlso.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ctlPnlSeeAlso.Location = new System.Drawing.Point(8, 168);
			this.ctlPnlSeeAlso.Name = "ctlPnlSeeAlso";
			this.ctlPnlSeeAlso.Size = new System.Drawing.Size(464, 144);
			this.ctlPnlSeeAlso.TabIndex = 7;
			// 
			// ctlPnlSeeAlsoContainer
			// 
			this.ctlPnlSeeAlsoContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlPnlSeeAlsoContainer.Location = new System.Drawing.Point(0, 21);
			this.ctlPnlSeeAlsoContainer.Name = "ctlPnlSeeAlsoContainer";
			this.ctlPnlSeeAlsoContainer.Size = new System.Drawing.Size(464, 123);
			this.ctlPnlSeeAlsoContainer.TabIndex = 8;
			// 
			// ctlLblSeeAlsoSep
			// 
			this.ctlLblSeeAlsoSep.BackColor = System.Drawing.SystemColors.AppWorkspace;
			this.ctlLblSeeAlsoSep.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblSeeAlsoSep.Location = new System.Drawing.Point(0, 20);
			this.ctlLblSeeAlsoSep.Name = "ctlLblSeeAlsoSep";
			this.ctlLblSeeAlsoSep.Size = new System.Drawing.Size(464, 1);
			this.ctlLblSeeAlsoSep.TabIndex = 7;
			// 
			// ctlPnlSeeAlsoHdr
			// 
			this.ctlPnlSeeAlsoHdr.Controls.Add(this.ctlLblSeeAlso);
			this.ctlPnlSeeAlsoHdr.Controls.Add(this.ctlPicArrowSeeAlso);
			this.ctlPnlSeeAlsoHdr.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlPnlSeeAlsoHdr.Location = new System.Drawing.Point(0, 0);
			this.ctlPnlSeeAlsoHdr.Name = "ctlPnlSeeAlsoHdr";
			this.ctlPnlSeeAlsoHdr.Size = new System.Drawing.Size(464, 20);
			this.ctlPnlSeeAlsoHdr.TabIndex = 6;
			// 
			// ctlLblSeeAlso
			// 
			this.ctlLblSeeAlso.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlLblSeeAlso.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ctlLblSeeAlso.Location = new System.Drawing.Point(24, 0);
			this.ctlLblSeeAlso.Name = "ctlLblSeeAlso";
			this.ctlLblSeeAlso.Size = new System.Drawing.Size(440, 20);
			this.ctlLblSeeAlso.TabIndex = 3;
			this.ctlLblSeeAlso.Text = "See Also";
			// 
			// ctlPicArrowSeeAlso
			// 
			this.ctlPicArrowSeeAlso.Dock = System.Windows.Forms.DockStyle.Left;
			this.ctlPicArrowSeeAlso.Image = ((System.Drawing.Image)(resources.GetObject("ctlPicArrowSeeAlso.Image")));
			this.ctlPicArrowSeeAlso.Location = new System.Drawing.Point(0, 0);
			this.ctlPicArrowSeeAlso.Name = "ctlPicArrowSeeAlso";
			this.ctlPicArrowSeeAlso.Size = new System.Drawing.Size(24, 20);
			this.ctlPicArrowSeeAlso.TabIndex = 4;
			this.ctlPicArrowSeeAlso.TabStop = false;
			// 
			// CategoryPage
			// 
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.ctlPnlContainer);
			this.Controls.Add(this.ctlLblLineTop);
			this.Controls.Add(this.ctlPnlTop);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ForeColor = System.Drawing.SystemColors.WindowText;
			this.Name = "CategoryPage";
			this.Size = new System.Drawing.Size(480, 376);
			this.ctlPnlTop.ResumeLayout(false);
			this.ctlPnlContainer.ResumeLayout(false);
			this.ctlPnlTasksHdr.ResumeLayout(false);
			this.ctlPnlSeeAlso.ResumeLayout(false);
			this.ctlPnlSeeAlsoHdr.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region ICenterControl Members

		/// <summary>
		/// Stores the host whose renderer, colour tables and project explorer the page reads;
		/// nothing is read until Attach or the first paint.
		/// </summary>
		public void AssignMainForm(IMainForm m)
		{
			mainForm = m;
		}		

		public void AssignProject(DataSet prj)
		{
			project = prj;
		}

		/// <summary>
		/// All loading happens here, so calling Attach again rebuilds the whole page.
		/// </summary>
		public void Attach()
		{
			this.LoadData();
		}

		/// <summary>
		/// Detach releases nothing. Links left from an earlier load are removed by the clears at
		/// the start of LoadData instead.
		/// </summary>
		public void Detach()
		{
		}

		/// <summary>
		/// Detach then Attach reads Tag again, so putting a different TreeNode in Tag before this
		/// call switches the page to that category.
		/// </summary>
		public void RefreshContents()
		{
			this.Detach();
			this.Attach();
		}
		#endregion

		/// <summary>
		/// Rebuilds both lists from the TreeNode in Tag, which must be set before Attach; a null or
		/// non-TreeNode Tag throws here. Every child node's Tag must be an ITreePlugin, or the
		/// casts below yield null and reading Image throws.
		/// </summary>
		private void LoadData()
		{
			TreeNode n = (TreeNode)this.Tag;
			
			ctlLblTitle.Text = n.Text; 
			// Clearing first keeps RefreshContents from adding a second copy of every item.
			ctlPnlTasksContainer.Controls.Clear();
			ctlPnlSeeAlsoContainer.Controls.Clear();
			// Only direct children become task items; their own children are not listed.
			foreach (TreeNode nd in n.Nodes)
			{
				CategoryItem ci = new CategoryItem();

				ci.ctlLnk.Image		= (nd.Tag as ITreePlugin).Image;
				ci.ctlLnk.Text		= nd.Text;
				ci.ctlLblDesc.Text	= (nd.Tag as ITreePlugin).Description;
				ci.ctlLnk.Click		+= new EventHandler(ctlLnk_Click);
				// The child node is kept in the link's Tag, and ctlLnk_Click reads it back to
				// select that node.
				ci.ctlLnk.Tag		= nd;

				ctlPnlTasksContainer.Controls.Add(ci);
				// Top-docked controls stack in reverse z-order, so bringing each new item to the
				// front places it below the ones already added. Children A, B, C therefore appear
				// top to bottom as A, B, C.
				ci.BringToFront();
			}

			// "See also" shows the next sibling category, or the previous one when this is the
			// last. An only child has neither, and the section stays empty.
			TreeNode seeAlsoNode = n.NextNode == null ? n.PrevNode : n.NextNode;
			if (seeAlsoNode != null)
			{
				foreach (TreeNode nd in seeAlsoNode.Nodes)
				{
					XPLink lnk			= new XPLink();
					lnk.UseColorTable	= false;
					// With Dock Top the width is stretched to fit the panel and only the 24-pixel
					// height counts, so three links fill the top 72 pixels.
					lnk.Size			= new Size(24, 24);
                    lnk.Image			= (nd.Tag as ITreePlugin).Image;
					lnk.Text			= nd.Text;
					lnk.Tag				= nd;
					lnk.Dock			= DockStyle.Top;
					lnk.Click			+= new EventHandler(lnk_Click);

					// Added and brought to front for the same reason as the task items, so tree
					// order is kept.
					ctlPnlSeeAlsoContainer.Controls.Add(lnk);
					lnk.BringToFront();
				}
			}

			// The dynamic colour table is the default. An Office2003 renderer's own table takes
			// over, so the title matches the toolbar theme.
			ctlLblTitle.ForeColor = ColorTables.Dynamic.Colors[TableColor.Button_FillGradientBegin];
			if (mainForm.CommandBarManager.Renderer is Office2003)
			{
				ctlLblTitle.ForeColor = 
					(mainForm.CommandBarManager.Renderer as Office2003)
					.ColorTable.Colors[TableColor.Button_FillGradientBegin];
			}
		}

		/// <summary>
		/// Fills the header with the toolbar gradient of the active renderer. The brush is created
		/// and disposed on each paint, so theme changes show on the next repaint.
		/// </summary>
		private void ctlPnlTop_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Both branches assign b, so it is always set before the fill.
			LinearGradientBrush b;
			if (mainForm.CommandBarManager.Renderer is Office2003)
			{
				// An angle of 0 runs the gradient horizontally, from the start colour at the left
				// edge to the end colour at the right edge.
				b = new LinearGradientBrush(ctlPnlTop.ClientRectangle,
					(mainForm.CommandBarManager.Renderer as Office2003).ColorTable.Colors[TableColor.CommandBarToolbar_Gradient_Start],
					(mainForm.CommandBarManager.Renderer as Office2003).ColorTable.Colors[TableColor.CommandBarToolbar_Gradient_End],
					0,
					false);
			}
			else
			{
				b = new LinearGradientBrush(ctlPnlTop.ClientRectangle,
					ColorTables.Dynamic.Colors[TableColor.CommandBarToolbar_Gradient_Start],
					ColorTables.Dynamic.Colors[TableColor.CommandBarToolbar_Gradient_End],
					0,
					false);
			}

			e.Graphics.FillRectangle(b, ctlPnlTop.ClientRectangle);
			b.Dispose();
		}

		/// <summary>
		/// The separator line under the header uses the control-bar gradient instead of the toolbar
		/// one.
		/// </summary>
		private void ctlLblLineTop_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			LinearGradientBrush b;
			if (mainForm.CommandBarManager.Renderer is Office2003)
			{
				// The brush is sized to the header, not to the line. Both are top-docked in the
				// page at the same width, so the horizontal gradient covers the line's full width.
				b = new LinearGradientBrush(ctlPnlTop.ClientRectangle,
					(mainForm.CommandBarManager.Renderer as Office2003).ColorTable.Colors[TableColor.ControlBar_Gradient_Start],
					(mainForm.CommandBarManager.Renderer as Office2003).ColorTable.Colors[TableColor.ControlBar_Gradient_End],
					0,
					false);
			}
			else
			{
				b = new LinearGradientBrush(ctlPnlTop.ClientRectangle,
					ColorTables.Dynamic.Colors[TableColor.ControlBar_Gradient_Start],
					ColorTables.Dynamic.Colors[TableColor.ControlBar_Gradient_End],
					0,
					false);
			}

			e.Graphics.FillRectangle(b, ctlLblLineTop.ClientRectangle);
			b.Dispose();
		}

		/// <summary>
		/// Task links carry their TreeNode in Tag. Selecting it in the project explorer opens that
		/// item.
		/// </summary>
		private void ctlLnk_Click(object sender, System.EventArgs e)
		{
			TreeView tv = mainForm.ProjectExplorer;
			tv.SelectedNode = ((sender as XPLink).Tag as TreeNode);
		}

		/// <summary>
		/// Same as ctlLnk_Click, but for the "see also" links.
		/// </summary>
		private void lnk_Click(object sender, System.EventArgs e)
		{
			TreeView tv = mainForm.ProjectExplorer;
			tv.SelectedNode = ((sender as XPLink).Tag as TreeNode);
		}

		/// <summary>
		/// Clicking empty space gives the scrollable task panel focus, so it takes keyboard and
		/// wheel input.
		/// </summary>
		private void ctlPnlTasksContainer_Click(object sender, System.EventArgs e)
		{
			ctlPnlTasksContainer.Focus();
		}

		/// <summary>
		/// Re-applies the theme colour when the renderer changes after LoadData. Assigning only on
		/// a difference matters because setting ForeColor invalidates the label, and an
		/// unconditional set would repaint it endlessly.
		/// </summary>
		private void ctlLblTitle_Paint(object sender, PaintEventArgs e)
		{
			Color c = ColorTables.Dynamic.Colors[TableColor.Button_FillGradientBegin];
			// Picks the colour the same way LoadData does, so the two never disagree about which
			// table applies.
			if (mainForm.CommandBarManager.Renderer is Office2003)
			{
				c = (mainForm.CommandBarManager.Renderer as Office2003)
					.ColorTable.Colors[TableColor.Button_FillGradientBegin];
			}

			if (!ctlLblTitle.ForeColor.Equals(c))
			{
				ctlLblTitle.ForeColor = c;
			}
		}

	}
}
