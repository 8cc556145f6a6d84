/*
 * Describes an icon control built from an ObjBaseCtl. It stores whether the image is cropped or
 * stretched and which icon size to use. Property, Indirect and Enabled are overridden only to hide
 * them from the property grid. Text is shown under Icon as the name of the resource that holds the
 * icon data. FixedSize and IconSize set private change flags on real changes, and the
 * ShouldSerialize methods report these to the designer so untouched settings are left out.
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
	public class ObjIcon : ObjBaseCtl
    {
        public ObjIcon(ObjBaseCtl basis)
            : base(basis)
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

        /// <summary>
        /// Hidden like Property and Indirect; the value still reaches the base class on get and
        /// set.
        /// </summary>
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
        private bool shouldSerializeFixedSize;
        public bool ShouldSerializeFixedSize()
        {
            return shouldSerializeFixedSize;
        }

        /// <summary>
        /// Starts at the enum's zero value. The grid converts this value through EnumDescConverter,
        /// named on the property below.
        /// </summary>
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
            // Enum values compare directly, so picking the current size again leaves the
            // serialization flag clear.
            set
            {
                if (value != _iconsize)
                {
                    _iconsize = value;
                    shouldSerializeIconSize = true;
                }
            }
        }
        /// <summary>
        /// Stays false for an icon whose size was never changed, so the designer omits IconSize and
        /// the zero default applies.
        /// </summary>
        private bool shouldSerializeIconSize;
        public bool ShouldSerializeIconSize()
        {
            return shouldSerializeIconSize;
        }

        /// <summary>
        /// Overridden to relabel Text for icons. The stored value is whatever the base class keeps.
        /// </summary>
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
