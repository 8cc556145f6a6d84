/*
 * Mirrors the icon settings for a control built from an ObjBBControl instead of an ObjBaseCtl.
 * These are a crop-or-stretch flag, an icon size, and Text relabelled as the icon resource name.
 * Only Enabled is hidden from the property grid here; this class does not override Property or
 * Indirect. FixedSize and IconSize record real changes in private flags that their ShouldSerialize
 * methods expose to the designer.
 */
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using System.Resources;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	public class ObjIconBB : ObjBBControl
    {
        /// <summary>
        /// Takes an ObjBBControl as its source and passes it to the base constructor. Unlike the
        /// ObjBaseCtl input controls, it sets no property name.
        /// </summary>
        public ObjIconBB(ObjBBControl basis)
            : base(basis)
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

        private bool _fixedsize;
        [Category("Icon")]
        [Description("If this is False, the icon image is stretched to fit the control. Otherwise it is cropped.")]
        [FriendlyDisplayNameAttribute("Don't stretch image")]
        public bool FixedSize
        {
            get
            {
                return _fixedsize;
            }
            set
            {
                if (value != _fixedsize)
                {
                    _fixedsize = value;
                    shouldSerializeFixedSize = true;
                }
            }
        }
        /// <summary>
        /// Stays true after the first change, even if FixedSize is later set back to false.
        /// </summary>
        private bool shouldSerializeFixedSize;
        public bool ShouldSerializeFixedSize()
        {
            return shouldSerializeFixedSize;
        }

        private IconSize _iconsize;
        [Category("Icon")]
        [Description("The dimensions of the icon image to use.")]
        [TypeConverter(typeof(EnumDescConverter))]
        [FriendlyDisplayNameAttribute("Icon image size")]
        public IconSize IconSize
        {
            get
            {
                return _iconsize;
            }
            set
            {
                // Choosing the size already held leaves the flag clear; choosing any other size
                // sets it for good.
                if (value != _iconsize)
                {
                    _iconsize = value;
                    shouldSerializeIconSize = true;
                }
            }
        }
        private bool shouldSerializeIconSize;
        public bool ShouldSerializeIconSize()
        {
            return shouldSerializeIconSize;
        }

        [Category("Icon")]
        [Description("This is the name of a resource that contains the icon data.")]
        [FriendlyDisplayNameAttribute("Icon resource")]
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
