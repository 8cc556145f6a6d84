/*
 * Describes a line control built from an ObjBBControl with no settings of its own. It hides only
 * Enabled and Text from the property grid, and both still forward to the base class.
 */
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using System.Resources;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	public class ObjLineBB : ObjBBControl
	{
        public ObjLineBB(ObjBBControl basis) : base(basis)
        {
        }

        [Browsable(false)]
        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
            }
        }

        [Browsable(false)]
        public override LocalizableString Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }
	}
}
