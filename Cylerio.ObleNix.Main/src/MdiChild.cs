using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cylerio.ObleNix.Main
{
	/// <summary>
	/// Summary description for MdiChild.
	/// </summary>
	public class MdiChild : Form
	{

		/// <summary>
		/// Plain child window with a fixed starting client size of 344 by 230; it adds nothing
		/// beyond the designer layout.
		/// </summary>
		public MdiChild()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// No components container exists here, so disposal only forwards to the base form.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(344, 230);
            this.Name = "MdiChild";
            this.Text = "MdiChild";

		}
		#endregion
	}
}
