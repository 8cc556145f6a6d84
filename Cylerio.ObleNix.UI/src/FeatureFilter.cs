using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Cylerio.ObleNix.Library;
using System.Data;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// The feature picker at the top of the Files and ODBC pages, twin of CompFilter: new
	/// components made on those pages join the feature chosen here. The list holds the Feature
	/// rows of the current project; with no Feature table it stays empty.
	/// </summary>
	public class FeatureFilter : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel ctlTopPanel;
		private System.Windows.Forms.ComboBox ctlFeatureCombo;
		private System.Windows.Forms.Label ctlTopLabel;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private bool loaded = false;

		public FeatureFilter()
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
				if (components != null) 
				{
					components.Dispose();
				}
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
			this.ctlTopPanel = new System.Windows.Forms.Panel();
			this.ctlFeatureCombo = new System.Windows.Forms.ComboBox();
			this.ctlTopLabel = new System.Windows.Forms.Label();
			this.ctlTopPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlTopPanel
			// 
			this.ctlTopPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.ctlFeatureCombo,
																					  this.ctlTopLabel});
			this.ctlTopPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTopPanel.Location = new System.Drawing.Point(0, 0);
			this.ctlTopPanel.Name = "ctlTopPanel";
			this.ctlTopPanel.Size = new System.Drawing.Size(480, 24);
			this.ctlTopPanel.TabIndex = 1;
			// 
			// ctlFeatureCombo
			// 
			this.ctlFeatureCombo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlFeatureCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlFeatureCombo.Location = new System.Drawing.Point(80, 0);
			this.ctlFeatureCombo.Name = "ctlFeatureCombo";
			this.ctlFeatureCombo.Size = new System.Drawing.Size(400, 21);
			this.ctlFeatureCombo.Sorted = true;
			this.ctlFeatureCombo.TabIndex = 1;
			// 
			// ctlTopLabel
			// 
			this.ctlTopLabel.Dock = System.Windows.Forms.DockStyle.Left;
			this.ctlTopLabel.Location = new System.Drawing.Point(0, 0);
			this.ctlTopLabel.Name = "ctlTopLabel";
			this.ctlTopLabel.Size = new System.Drawing.Size(80, 24);
			this.ctlTopLabel.TabIndex = 0;
			this.ctlTopLabel.Text = "Feature:";
			this.ctlTopLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// FeatureFilter
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlTopPanel});
			this.Name = "FeatureFilter";
			this.Size = new System.Drawing.Size(480, 24);
			this.Load += new System.EventHandler(this.FeatureFilter_Load);
			this.ctlTopPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The chosen feature; null when nothing is selected (a project without a Feature table).
		/// </summary>
		public string Feature
		{
			get 
			{
				return FeatureCombo.SelectedItem == null ? null : FeatureCombo.SelectedItem.ToString();
			}
		}

		/// <summary>
		/// The pages test SelectedIndex in their LoadData, which can run before this control's
		/// Load event; the list is filled on first use so the test sees the project's features.
		/// </summary>
		public System.Windows.Forms.ComboBox FeatureCombo
		{
			get 
			{
				if (!loaded)
					LoadData();
				return ctlFeatureCombo;
			}
		}

		private void LoadData()
		{
			if (!this.DesignMode)
			{
				DataSet p = Utility.CurrentProject;
				if (p == null)
					return;
				loaded = true;
				// The index is read before clearing, because clearing resets it.
				int SelI = ctlFeatureCombo.SelectedIndex;
				ctlFeatureCombo.Items.Clear();
				if (p.Tables.Contains("Feature"))
				{
					foreach (DataRow row in p.Tables["Feature"].Rows)
					{
						ctlFeatureCombo.Items.Add(row["Feature"].ToString());
					}
				}
				try 
				{
					// Keeps the prior selection when it is above zero, otherwise falls back to the
					// first item; an empty list throws and is ignored.
					ctlFeatureCombo.SelectedIndex = SelI > 0? SelI : 0;
				}
				catch (System.Exception) {}				
			}
		}

		private void FeatureFilter_Load(object sender, System.EventArgs e)
		{
			LoadData();
		}
	}
}
