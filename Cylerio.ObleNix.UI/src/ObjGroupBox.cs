/*
 * Describes a group box control built from an ObjBaseCtl, with right-to-left and right-aligned
 * flags grouped under Group Box. Property and Indirect are overridden only to hide them from the
 * property grid with Browsable(false). They still forward to the base class, so reading and
 * writing them in code works as before. Each flag setter sets a change flag on a real change, and
 * the ShouldSerialize methods report it to the designer.
 */
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using System.Resources;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	public class ObjGroupBox : ObjBaseCtl
    {
        public ObjGroupBox(ObjBaseCtl basis)
            : base(basis)
        {
        }

        /// <summary>
        /// Unlike the combo and edit controls, this override adds no validation, so null or empty
        /// names pass through to the base class.
        /// </summary>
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

        private bool _righttoleft;
        [Category("Group Box")]
        [Description("Specifies if the control uses right-to-left reading order.")]
        [FriendlyDisplayNameAttribute("Right-to-left reading")]
        public bool RightToLeft
        {
            get
            {
                return _righttoleft;
            }
            set
            {
                if (value != _righttoleft)
                {
                    _righttoleft = value;
                    shouldSerializeRightToLeft = true;
                }
            }
        }
        /// <summary>
        /// Set on the first real change and never cleared, so returning to false after a change
        /// still serializes false.
        /// </summary>
        private bool shouldSerializeRightToLeft;
        public bool ShouldSerializeRightToLeft()
        {
            return shouldSerializeRightToLeft;
        }

        private bool _rightaligned;
        [Category("Group Box")]
        [Description("Specifies if the control is right-aligned.")]
        [FriendlyDisplayNameAttribute("Right aligned")]
        public bool RightAligned
        {
            get
            {
                return _rightaligned;
            }
            set
            {
                if (value != _rightaligned)
                {
                    _rightaligned = value;
                    shouldSerializeRightAligned = true;
                }
            }
        }
        private bool shouldSerializeRightAligned;
        /// <summary>
        /// Returns false for a group box whose alignment was never changed, which leaves
        /// RightAligned out of designer output.
        /// </summary>
        public bool ShouldSerializeRightAligned()
        {
            return shouldSerializeRightAligned;
        }
	}
}
