/*
 * A 32-pixel-high header made of a top panel (left spacer, icon, bold title, right-docked Help
 * link) above a 2-pixel strip docked at the bottom. Its colors are not fixed: each Paint handler
 * asks the host form for its command bar renderer and uses that renderer's color table if it is
 * Office2003, otherwise the dynamic color table. The panel and strip get gradients, while the
 * title and link get a solid border color. The handlers cast FindForm() to IMainForm, so the
 * header must sit on a form implementing that interface.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Cylerio.ObleNix.Plugins;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Represends the descriptive header at the top of a Wizard or dialog.
	/// </summary>
	public class ControlHeader : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// starts behind left separator
		/// </summary>
		public System.Windows.Forms.Label ctlLblTitle;
		/// <summary>
		/// Fills the whole control, so its gradient shows behind the transparent title, icon,
		/// spacer and link it holds.
		/// </summary>
		private System.Windows.Forms.Panel ctlPnlTop;
		public System.Windows.Forms.PictureBox ctlPicIconTop;
		/// <summary>
		/// The red back color set in the designer is painted over by ctlLblLineTop_Paint.
		/// </summary>
		private System.Windows.Forms.Label ctlLblLineTop;
		/// <summary>
		/// Its designer colors are replaced at paint time by ctlHelp_Paint.
		/// </summary>
		public System.Windows.Forms.LinkLabel ctlHelp;
		/// <summary>
		/// An 8-pixel spacer docked left, which pushes the icon to x = 8 and the title to x = 32.
		/// </summary>
		private System.Windows.Forms.Label ctlLblLeftSep;

		public ControlHeader()
		{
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ControlHeader));
			this.ctlLblTitle = new System.Windows.Forms.Label();
			this.ctlPnlTop = new System.Windows.Forms.Panel();
			this.ctlPicIconTop = new System.Windows.Forms.PictureBox();
			this.ctlLblLeftSep = new System.Windows.Forms.Label();
			this.ctlLblLineTop = new System.Windows.Forms.Label();
			this.ctlHelp = new System.Windows.Forms.LinkLabel();
			this.ctlPnlTop.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlLblTitle
			// 
			this.ctlLblTitle.BackColor = System.Drawing.Color.Transparent;
			this.ctlLblTitle.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlLblTitle.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ctlLblTitle.Location = new System.Drawing.Point(32, 0);
			this.ctlLblTitle.Name = "ctlLblTitle";
			this.ctlLblTitle.Size = new System.Drawing.Size(400, 32);
			this.ctlLblTitle.TabIndex = 0;
			this.ctlLblTitle.Text = "Kontroll Naam";
			this.ctlLblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlLblTitle.Paint += new System.Windows.Forms.PaintEventHandler(this.ctlLblTitle_Paint);
			// 
			// ctlPnlTop
			// 
			this.ctlPnlTop.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.ctlPnlTop.Controls.Add(this.ctlLblTitle);
			this.ctlPnlTop.Controls.Add(this.ctlHelp);
			this.ctlPnlTop.Controls.Add(this.ctlPicIconTop);
			this.ctlPnlTop.Controls.Add(this.ctlLblLeftSep);
			this.ctlPnlTop.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlPnlTop.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.ctlPnlTop.Location = new System.Drawing.Point(0, 0);
			this.ctlPnlTop.Name = "ctlPnlTop";
			this.ctlPnlTop.Size = new System.Drawing.Size(480, 32);
			this.ctlPnlTop.TabIndex = 1;
			this.ctlPnlTop.Paint += new System.Windows.Forms.PaintEventHandler(this.ctlPnlTop_Paint);
			// 
			// ctlPicIconTop
			// 
			this.ctlPicIconTop.BackColor = System.Drawing.Color.Transparent;
			this.ctlPicIconTop.Dock = System.Windows.Forms.DockStyle.Left;
			this.ctlPicIconTop.Image = ((System.Drawing.Image)(resources.GetObject("ctlPicIconTop.Image")));
			this.ctlPicIconTop.Location = new System.Drawing.Point(8, 0);
			this.ctlPicIconTop.Name = "ctlPicIconTop";
			this.ctlPicIconTop.Size = new System.Drawing.Size(24, 32);
			this.ctlPicIconTop.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.ctlPicIconTop.TabIndex = 1;
			this.ctlPicIconTop.TabStop = false;
			// 
			// ctlLblLeftSep
			// 
			this.ctlLblLeftSep.BackColor = System.Drawing.Color.Transparent;
			this.ctlLblLeftSep.Dock = System.Windows.Forms.DockStyle.Left;
			this.ctlLblLeftSep.Location = new System.Drawing.Point(0, 0);
			this.ctlLblLeftSep.Name = "ctlLblLeftSep";
			this.ctlLblLeftSep.Size = new System.Drawing.Size(8, 32);
			this.ctlLblLeftSep.TabIndex = 2;
			// 
			// ctlLblLineTop
			// 
			this.ctlLblLineTop.BackColor = System.Drawing.Color.Red;
			this.ctlLblLineTop.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ctlLblLineTop.Location = new System.Drawing.Point(0, 30);
			this.ctlLblLineTop.Name = "ctlLblLineTop";
			this.ctlLblLineTop.Size = new System.Drawing.Size(480, 2);
			this.ctlLblLineTop.TabIndex = 2;
			this.ctlLblLineTop.Paint += new System.Windows.Forms.PaintEventHandler(this.ctlLblLineTop_Paint);
			// 
			// ctlHelp
			// 
			this.ctlHelp.ActiveLinkColor = System.Drawing.Color.Red;
			this.ctlHelp.BackColor = System.Drawing.Color.Transparent;
			this.ctlHelp.Dock = System.Windows.Forms.DockStyle.Right;
			this.ctlHelp.LinkColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.ctlHelp.Location = new System.Drawing.Point(432, 0);
			this.ctlHelp.Name = "ctlHelp";
			this.ctlHelp.Size = new System.Drawing.Size(48, 32);
			this.ctlHelp.TabIndex = 3;
			this.ctlHelp.TabStop = true;
			this.ctlHelp.Text = "Help";
			this.ctlHelp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ctlHelp.VisitedLinkColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.ctlHelp.Paint += new System.Windows.Forms.PaintEventHandler(this.ctlHelp_Paint);
			// 
			// ControlHeader
			// 
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.ctlLblLineTop);
			this.Controls.Add(this.ctlPnlTop);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ForeColor = System.Drawing.SystemColors.WindowText;
			this.Name = "ControlHeader";
			this.Size = new System.Drawing.Size(480, 32);
			this.ctlPnlTop.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void ctlPnlTop_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// A form that is not an IMainForm throws InvalidCastException here, while a null from
			// FindForm passes the cast and is caught below.
			IMainForm f = (IMainForm)this.FindForm();
			if (f == null) return; // taken off the center area: Mono may still paint it
			System.Drawing.Drawing2D.LinearGradientBrush lgb;
			// Angle 0 gives a horizontal gradient, running from the begin color on the left to the
			// end color on the right.
			if (f.CommandBarManager.Renderer is NETXP.Controls.Bars.CommandBarRenderers.Office2003)
				lgb = new System.Drawing.Drawing2D.LinearGradientBrush(this.ctlPnlTop.ClientRectangle, (f.CommandBarManager.Renderer as NETXP.Controls.Bars.CommandBarRenderers.Office2003).ColorTable.Colors[NETXP.Library.TableColor.CaptionBlueGradientBegin], (f.CommandBarManager.Renderer as NETXP.Controls.Bars.CommandBarRenderers.Office2003).ColorTable.Colors[NETXP.Library.TableColor.CaptionBlueGradientEnd], 0, false);
			else
				lgb = new System.Drawing.Drawing2D.LinearGradientBrush(this.ctlPnlTop.ClientRectangle, NETXP.Library.ColorTables.Dynamic.Colors[NETXP.Library.TableColor.CaptionBlueGradientBegin], NETXP.Library.ColorTables.Dynamic.Colors[NETXP.Library.TableColor.CaptionBlueGradientEnd], 0, false);
			e.Graphics.FillRectangle(lgb, this.ctlPnlTop.ClientRectangle);
			// A new brush is built on every paint, so it is disposed here to release its GDI+
			// handle.
			lgb.Dispose();
		}

		private void ctlLblLineTop_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			IMainForm f = (IMainForm)this.FindForm();
			if (f == null) return; // taken off the center area: Mono may still paint it
			System.Drawing.Drawing2D.LinearGradientBrush lgb;
			if (f.CommandBarManager.Renderer is NETXP.Controls.Bars.CommandBarRenderers.Office2003)
				lgb = new System.Drawing.Drawing2D.LinearGradientBrush(this.ctlPnlTop.ClientRectangle, (f.CommandBarManager.Renderer as NETXP.Controls.Bars.CommandBarRenderers.Office2003).ColorTable.Colors[NETXP.Library.TableColor.ContentSplitterGradientBegin], (f.CommandBarManager.Renderer as NETXP.Controls.Bars.CommandBarRenderers.Office2003).ColorTable.Colors[NETXP.Library.TableColor.ContentSplitterGradientEnd], 0, false);
			else
				lgb = new System.Drawing.Drawing2D.LinearGradientBrush(this.ctlPnlTop.ClientRectangle, NETXP.Library.ColorTables.Dynamic.Colors[NETXP.Library.TableColor.ContentSplitterGradientBegin], NETXP.Library.ColorTables.Dynamic.Colors[NETXP.Library.TableColor.ContentSplitterGradientEnd], 0, false);
			// Only the 2-pixel strip is filled, using the splitter colors instead of the caption
			// colors.
			e.Graphics.FillRectangle(lgb, this.ctlLblLineTop.ClientRectangle);
			lgb.Dispose();
		}

		private void ctlLblTitle_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			IMainForm f = (IMainForm)this.FindForm();
			if (f == null) return; // taken off the center area: Mono may still paint it
			Color c = NETXP.Library.ColorTables.Dynamic.Colors[NETXP.Library.TableColor.CaptionBlueFillBorder];
			if (f.CommandBarManager.Renderer is NETXP.Controls.Bars.CommandBarRenderers.Office2003)
				c = (f.CommandBarManager.Renderer as NETXP.Controls.Bars.CommandBarRenderers.Office2003).ColorTable.Colors[NETXP.Library.TableColor.CaptionBlueFillBorder];
			// Setting ForeColor invalidates the label and raises Paint again, so the guard stops a
			// repaint loop once the color matches.
			if (!ctlLblTitle.ForeColor.Equals(c))
				ctlLblTitle.ForeColor = c;
		}

		private void ctlHelp_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			IMainForm f = (IMainForm)this.FindForm();
			if (f == null) return; // taken off the center area: Mono may still paint it
			Color c = NETXP.Library.ColorTables.Dynamic.Colors[NETXP.Library.TableColor.CaptionBlueFillBorder];
			if (f.CommandBarManager.Renderer is NETXP.Controls.Bars.CommandBarRenderers.Office2003)
				c = (f.CommandBarManager.Renderer as NETXP.Controls.Bars.CommandBarRenderers.Office2003).ColorTable.Colors[NETXP.Library.TableColor.CaptionBlueFillBorder];
			// Only ForeColor is compared, but all three colors are set together, so they stay
			// equal and a visited link keeps the same color.
			if (!ctlHelp.ForeColor.Equals(c))
			{
				ctlHelp.ForeColor = c;
				ctlHelp.LinkColor = c;
				ctlHelp.VisitedLinkColor = c;
			}
		}
	}
}
