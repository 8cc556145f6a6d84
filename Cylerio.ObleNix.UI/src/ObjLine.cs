/*
 * Describes a line control built from an ObjBaseCtl that has no settings of its own. It overrides
 * Property, Indirect, Enabled and Text only to mark them Browsable(false). This hides them from
 * the property grid, while each accessor still forwards to the base class.
 */
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using System.Resources;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	public class ObjLine : ObjBaseCtl
	{
        /// <summary>
        /// Performs no property-name fallback, so an empty property name is allowed here.
        /// </summary>
        public ObjLine(ObjBaseCtl basis) : base(basis)
        {
        }

        [Browsable(false)]
        public override string Property
        {
            get
            {
                return base.Property;
            }
            set
            {
                base.Property = value;
            }
        }

        [Browsable(false)]
        public override bool Indirect
        {
            get
            {
                return base.Indirect;
            }
            set
            {
                base.Indirect = value;
            }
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
