using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// The detail panel below the module lists of the Merge Modules, Exclusions and Module
	/// Dependencies pages: the selected merge module's name, identity, author, description,
	/// location and the modules it depends on or excludes.
	/// </summary>
	public class ModuleProperties : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label ctlLblName;
		private System.Windows.Forms.Label ctlLblDetails;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ModuleProperties()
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
			this.ctlLblName = new System.Windows.Forms.Label();
			this.ctlLblDetails = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// ctlLblName
			// 
			this.ctlLblName.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLblName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ctlLblName.Location = new System.Drawing.Point(0, 0);
			this.ctlLblName.Name = "ctlLblName";
			this.ctlLblName.Padding = new System.Windows.Forms.Padding(4, 4, 4, 0);
			this.ctlLblName.Size = new System.Drawing.Size(480, 22);
			this.ctlLblName.TabIndex = 0;
			// 
			// ctlLblDetails
			// 
			this.ctlLblDetails.AutoSize = true;
			this.ctlLblDetails.Location = new System.Drawing.Point(0, 24);
			this.ctlLblDetails.Name = "ctlLblDetails";
			this.ctlLblDetails.Padding = new System.Windows.Forms.Padding(4);
			this.ctlLblDetails.TabIndex = 1;
			// 
			// ModuleProperties
			// 
			this.Controls.Add(this.ctlLblDetails);
			this.Controls.Add(this.ctlLblName);
			this.Name = "ModuleProperties";
			this.Size = new System.Drawing.Size(480, 184);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Empties the panel, as when no module is selected.
		/// </summary>
		public void ClearInfo()
		{
			ctlLblName.Text = "";
			ctlLblDetails.Text = "";
		}

		/// <summary>
		/// Shows a module read from its .msm (an ObjMergeModule, the tag of a module node); any
		/// other object, or null, leaves the panel empty.
		/// </summary>
		public void PopulateFromObject(object module)
		{
			ClearInfo();
			ObjMergeModule mm = module as ObjMergeModule;
			if (mm == null)
				return;

			ctlLblName.Text = (mm.Name != null && mm.Name.Length > 0) ? mm.Name : mm.ModuleID;

			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("Module ID:\t" + mm.ModuleID + "\n");
			sb.Append("Version:\t" + mm.Version + "\n");
			sb.Append("Language:\t" + mm.Language.ToString() + "\n");
			if (mm.Author != null && mm.Author.Length > 0)
				sb.Append("Author:\t\t" + mm.Author + "\n");
			if (mm.Comments != null && mm.Comments.Length > 0)
				sb.Append("Description:\t" + mm.Comments + "\n");
			if (mm.FullPath != null && mm.FullPath.Length > 0)
				sb.Append("Location:\t" + mm.FullPath + "\n");
			if (mm.Dependencies.Count > 0)
			{
				sb.Append("\nRequires:\n");
				foreach (ObjRefMergeModule r in mm.Dependencies)
					sb.Append("\t" + r.ModuleID + " (" + r.Version + ", " + r.Language.ToString() + ")\n");
			}
			if (mm.Exclusions.Count > 0)
			{
				sb.Append("\nExcludes:\n");
				foreach (ObjRefMergeModule r in mm.Exclusions)
					sb.Append("\t" + r.ModuleID + " (" + r.Version + ", " + r.Language.ToString() + ")\n");
			}
			ctlLblDetails.Text = sb.ToString();
		}
	}
}
