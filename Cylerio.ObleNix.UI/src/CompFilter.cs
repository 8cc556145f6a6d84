/*
 * Shows a sorted drop-down of the names in the project's Component table and passes its selection
 * changes on as FilterChanged. On Load, and after the New dialog is confirmed, LoadData rebuilds
 * the list from Utility.CurrentProject and keeps the previous index. The New button fills the
 * dialog with the Feature rows. It then adds a Component row with a freshly created braced GUID.
 * It also adds a FeatureComponents row for each checked feature that holds fewer than 800
 * components.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Cylerio.ObleNix.Library;
using System.Data;

namespace Cylerio.ObleNix.UI
{
	public class CompFilter : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel ctlTopPanel;
		private System.Windows.Forms.ComboBox ctlCmpCombo;
		private System.Windows.Forms.Button ctlNewCmp;
		private System.Windows.Forms.Label ctlTopLabel;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public event EventHandler FilterChanged;

		public CompFilter()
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
			this.ctlCmpCombo = new System.Windows.Forms.ComboBox();
			this.ctlNewCmp = new System.Windows.Forms.Button();
			this.ctlTopLabel = new System.Windows.Forms.Label();
			this.ctlTopPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlTopPanel
			// 
			this.ctlTopPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.ctlCmpCombo,
																					  this.ctlNewCmp,
																					  this.ctlTopLabel});
			this.ctlTopPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTopPanel.Location = new System.Drawing.Point(0, 0);
			this.ctlTopPanel.Name = "ctlTopPanel";
			this.ctlTopPanel.Size = new System.Drawing.Size(480, 24);
			this.ctlTopPanel.TabIndex = 1;
			// 
			// ctlCmpCombo
			// 
			this.ctlCmpCombo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlCmpCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlCmpCombo.Location = new System.Drawing.Point(80, 0);
			this.ctlCmpCombo.Name = "ctlCmpCombo";
			this.ctlCmpCombo.Size = new System.Drawing.Size(336, 21);
			this.ctlCmpCombo.Sorted = true;
			this.ctlCmpCombo.TabIndex = 1;
			this.ctlCmpCombo.SelectedIndexChanged += new System.EventHandler(this.ctlCmpCombo_SelectedIndexChanged);
			// 
			// ctlNewCmp
			// 
			this.ctlNewCmp.Dock = System.Windows.Forms.DockStyle.Right;
			this.ctlNewCmp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ctlNewCmp.Location = new System.Drawing.Point(416, 0);
			this.ctlNewCmp.Name = "ctlNewCmp";
			this.ctlNewCmp.Size = new System.Drawing.Size(64, 24);
			this.ctlNewCmp.TabIndex = 2;
			this.ctlNewCmp.Text = "&New";
			this.ctlNewCmp.Click += new System.EventHandler(this.ctlNewCmp_Click);
			// 
			// ctlTopLabel
			// 
			this.ctlTopLabel.Dock = System.Windows.Forms.DockStyle.Left;
			this.ctlTopLabel.Location = new System.Drawing.Point(0, 0);
			this.ctlTopLabel.Name = "ctlTopLabel";
			this.ctlTopLabel.Size = new System.Drawing.Size(80, 24);
			this.ctlTopLabel.TabIndex = 0;
			this.ctlTopLabel.Text = "Component:";
			this.ctlTopLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// CompFilter
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlTopPanel});
			this.Name = "CompFilter";
			this.Size = new System.Drawing.Size(480, 24);
			this.Load += new System.EventHandler(this.CompFilter_Load);
			this.ctlTopPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public string Component
		{
			get 
			{
				return ctlCmpCombo.SelectedItem.ToString();
			}
		}

		public System.Windows.Forms.ComboBox CmpCombo
		{
			get 
			{
				return ctlCmpCombo;
			}
		}

		public Button NewCmp
		{
			get 
			{
				return ctlNewCmp;
			}
		}

		/// <summary>
		/// The combo box, not this control, is passed on as the sender.
		/// </summary>
		private void ctlCmpCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (FilterChanged != null)
				FilterChanged(sender,e);
		}

		private void ctlNewCmp_Click(object sender, System.EventArgs e)
		{
			DataSet p = Utility.CurrentProject;
			NewCmp cmp = new NewCmp();
			// With no Feature table, the dialog shows no features to check.
			if (p.Tables.Contains("Feature"))
			{
				foreach (DataRow row in p.Tables["Feature"].Rows)
				{
					cmp.ctlFeaturesList.Nodes.Add(row["Feature"].ToString());
				}
			}

			if (cmp.ShowDialog(this) == DialogResult.OK)
			{
				string name = cmp.ctlNameTxt.Text;
				NETXP.Win32.API.GUID guid=new NETXP.Win32.API.GUID();
				NETXP.Win32.API.UuidCreate(ref guid);
				// Copies the Win32 GUID fields into a System.Guid; format "B" wraps it in braces,
				// and ToUpper puts the hex letters in capitals.
				Guid data=new Guid(guid.Data1,guid.Data2,guid.Data3,guid.Data4);
				p.Tables["Component"].Rows.Add(new object[]{name,data.ToString("B").ToUpper(),"TARGETDIR",0,null,null});
				foreach (TreeNode node in cmp.ctlFeaturesList.Nodes)
				{
					if (node.Checked)
					{
						string FeatureName = node.Text;
						try
						{
							// Quotes in the name are doubled for the filter expression, so O'Hare
							// becomes 'O''Hare'. A feature that already has 800 rows is skipped
							// with a notice.
							if (p.Tables["FeatureComponents"].Select("Feature_='" + FeatureName.Replace("'", "''") + "'").Length >= 800)
							{
								NETXP.Library.Msg.Notify(this,Application.ProductName,"Cannot add this component to feature '" + FeatureName + "' because it would contain more than 800 components. A feature cannot contain more than 800 components.");
								continue;
							}
						}
						catch (System.Exception) {}
						p.Tables["FeatureComponents"].Rows.Add(new object[2] {FeatureName,name});

					}
				}
				Utility.MainForm.ProjectChanged();
				LoadData();
			}
		}

		private void LoadData()
		{
			if (!this.DesignMode)
			{
				DataSet p = Utility.CurrentProject;
				int SelI = ctlCmpCombo.SelectedIndex;
				ctlCmpCombo.Items.Clear();
				foreach (DataRow row in p.Tables["Component"].Rows)
				{
					ctlCmpCombo.Items.Add(row["Component"].ToString());
				}
				try 
				{
					// SelI is -1 when nothing was selected, so both -1 and 0 map to index 0.
					// Because the list is sorted, the restored index is a position, not a name. An
					// index past the end, including 0 on an empty list, throws, and the catch
					// ignores it.
					ctlCmpCombo.SelectedIndex = SelI > 0? SelI : 0;
				}
				catch (System.Exception) {}				
			}
		}

		private void CompFilter_Load(object sender, System.EventArgs e)
		{
			LoadData();
		}

	}

}
