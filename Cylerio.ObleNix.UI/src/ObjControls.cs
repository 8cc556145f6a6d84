/*
 * Holds the editable settings of dialog controls, billboard controls and radio buttons as objects
 * for a property grid, with Category, Description, Editor and TypeConverter attributes telling the
 * grid how to group, label and edit each value. Each tracked setter stores a value only when it
 * differs from the current one and then raises a matching private flag, which a public
 * ShouldSerialize method reports; by the System.ComponentModel naming convention the grid uses
 * such methods to tell changed values from defaults. Specialised controls are built from an
 * existing base object through copy constructors and hide inherited settings they do not use by
 * overriding them with Browsable(false). Setters that validate names, help text, sizes and orders
 * throw before storing anything they reject.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Converters;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Settings shared by ordinary dialog controls. The members are virtual so derived control
	/// types can hide, relabel or tighten them while still storing through these fields and flags.
	/// </summary>
	public class ObjBaseCtl : GridObject
	{
		/// <summary>
		/// Backing fields for the public properties below; only the copy constructor writes them
		/// directly, bypassing setter validation and change flags.
		/// </summary>
		private string _type;
		private string _name;
		private string _property;
		private LocalizableString _text;
		private string _nextcontrol;
		private LocalizableString _help;
		private Point _location;
		private Size _size;
		private bool _enabled;
		private bool _indirect;
		private bool _sunken;
		private bool _visible;

		public ObjBaseCtl()
		{
		}

		/// <summary>
		/// Copies every backing value from basis, which must not be null. Change flags are not
		/// copied, so the new object starts with all of them false and reports nothing as changed
		/// until a setter sees a different value.
		/// </summary>
		public ObjBaseCtl(ObjBaseCtl basis)
		{
			_enabled = basis._enabled;
			_help = basis._help;
			_indirect = basis._indirect;
			_location = basis._location;
			_name = basis._name;
			_nextcontrol = basis._nextcontrol;
			_property = basis._property;
			_size = basis._size;
			_sunken = basis._sunken;
			_text = basis._text;
			_type = basis._type;
			_visible = basis._visible;
		}

		/// <summary>
		/// One flag per tracked property; each starts false, becomes true the first time its setter
		/// receives a different value, and is never cleared anywhere in this class.
		/// </summary>
		bool shouldSerializeType, shouldSerializeName, shouldSerializeProperty,
			shouldSerializeText, shouldSerializeNextControl, shouldSerializeHelp,
			shouldSerializeLocation, shouldSerializeSize, shouldSerializeEnabled,
			shouldSerializeIndirect, shouldSerializeSunken, shouldSerializeVisible;

        /// <summary>
        /// ReadOnly(true) stops the grid from editing this value, but code can still assign it and
        /// raise the flag.
        /// </summary>
        [Category("Control Properties"), Description("The type of control."), ReadOnly(true)]
		public virtual string Type { 
			get { return _type; }
			set
			{
				if (value != _type)
				{
					_type = value;
					shouldSerializeType = true;
				}
			}
		}

        [Category("Control Properties"), Description("A name given to this control to identify it in the form.")]
		public virtual string Name {
			get { return _name; }
			set
			{
				if (value != _name)
				{
					// An empty string is refused as well as null, both with ArgumentNullException.
					// The check runs only when the value differs, so reassigning the current name
					// does nothing.
					if (value == null || value.Length <= 0)
					{
						throw (new System.ArgumentNullException("Name", "Name cannot be null."));
					}
					
					// Called before the field is written, so if this call throws, the previous
					// name and flag stay as they were.
					Utility.ValidateIdentifier(value);
					
					_name = value;
					shouldSerializeName = true;
				}
			}
		}

        [Category("Control Properties"), Description("The name of a property that corresponds to this control.")]
		public virtual string Property
		{
			get { return _property; }
			set
			{
				if (value != _property)
				{
					_property = value;
					shouldSerializeProperty = true;
				}
			}
		}

        [Category("Control Properties"), Description("The text displayed by this control or the text read by screen readers. To set the font and font style, prefix this value with {\\style} or {&&style}. Where style is the name of a Text Style."), Editor(typeof(LocalizedFormattedTextTypeEditor), typeof(System.Drawing.Design.UITypeEditor))
		, TypeConverter(typeof(LocalizedFormattedTextTypeConverter))]
		public virtual LocalizableString Text
		{
			get { return _text; }
			set
			{
				// Casting to object compares references and bypasses any equality operator
				// LocalizableString may define: a different instance with the same text still
				// counts as a change and raises the flag, while reassigning the same instance does
				// nothing.
				if ((object)value != (object)_text)
				{
					_text = value;
					shouldSerializeText = true;
				}
			}
		}

        [Category("Control Properties"), Description("The control that gets focus when the user tabs away from this control."), FriendlyDisplayName("Next control"), Editor(typeof(ControlTypeEditor), typeof(System.Drawing.Design.UITypeEditor))
		, TypeConverter(typeof(ControlTypeConverter))]
		public virtual string NextControl
		{
			get { return _nextcontrol; }
			set
			{
				if (value != _nextcontrol)
				{
					_nextcontrol = value;
					shouldSerializeNextControl = true;
				}
			}
		}

        [Category("Control Properties"), Description(@"This is used with the Help button. The string is divided into two parts by a separator character (|). The first part of the string is used as ToolTip text. This text is used by screen readers for controls that contain a picture. The second part of the string is reserved for future use. The separator character is required even if only one of the two kinds of text is present."), Editor(typeof(LocalizedTextTypeEditor), typeof(System.Drawing.Design.UITypeEditor))
		, TypeConverter(typeof(LocalizedTextTypeConverter))]
		public virtual LocalizableString Help
		{
			get { return _help; }
			set
			{
				if ((object)value != (object)_help)
				{
					// Non-empty help text must contain a '|'. For example "Click here|" and "|"
					// are accepted, while "Click here" throws and leaves the old value; null or
					// empty text is stored without this check.
					if (value.Text != null && value.Text.Length > 0 && (value.Text.IndexOf("|") < 0))
					{
						throw new ArgumentException("The Help text must contain the '|' separator character."
							, "Help");
					}

					_help = value;
					shouldSerializeHelp = true;
				}
			}
		}

		[Category("Control Properties"), Description("The position of the top-left corner of the control with respect to its container. This is in Installer units.")]
		public virtual Point	Location
		{
			get { return _location; }
			set
			{
				// Point and Size compare by value, so assigning an equal structure is a no-op and
				// leaves the flag untouched.
				if (value != _location)
				{
					_location = value;
					shouldSerializeLocation = true;
				}
			}
		}

		[Category("Control Properties"), Description("The size of the control in Installer units.")]
		public virtual Size	Size
		{
			get { return _size; }
			set
			{
				if (value != _size)
				{
					// Zero is allowed in either dimension: 0x0 and 120x17 are accepted, while
					// 120x-1 throws and keeps the old size.
					if (value.Width < 0 || value.Height < 0)
					{
						throw new ArgumentOutOfRangeException("Size", "The size must be 0x0 or greater.");
					}

					_size = value;
					shouldSerializeSize = true;
				}
			}
		}

		[Category("Control Properties"), Description("Does this control accept user input?")]
		public virtual bool	Enabled
		{
			get { return _enabled; }
			set
			{
				if (value != _enabled)
				{
					_enabled = value;
					shouldSerializeEnabled = true;
				}
			}
		}

		[Category("Control Properties"), Description("Specifies whether the value displayed or changed by this control is referenced indirectly. If this is True, the control displays or changes the value of the property that has the identifier listed in the Property field. If this is False, the control displays or changes the value of the property in the Property field.")]
		public virtual bool Indirect
		{
			get { return _indirect; }
			set
			{
				if (value != _indirect)
				{
					_indirect = value;
					shouldSerializeIndirect = true;
				}
			}
		}

        [Category("Control Properties"), Description("Should the control be displayed with a sunken, three dimensional look?")]
		public virtual bool Sunken
		{
			get { return _sunken; }
			set
			{
				if (value != _sunken)
				{
					_sunken = value;
					shouldSerializeSunken = true;
				}
			}
		}

        [Category("Control Properties"), Description("Determines whether the control is visible or hidden.")]
		public virtual bool Visible
		{
			get { return _visible; }
			set
			{
				if (value != _visible)
				{
					_visible = value;
					shouldSerializeVisible = true;
				}
			}
		}
		
		/// <summary>
		/// The component model finds these methods by name, ShouldSerialize followed by the
		/// property name, so renaming a property without renaming its method breaks the link. Each
		/// one simply returns its flag.
		/// </summary>
		public bool ShouldSerializeType() { return shouldSerializeType; }
		public bool ShouldSerializeName() { return shouldSerializeName; }
		public bool ShouldSerializeProperty() { return shouldSerializeProperty; }
		public bool ShouldSerializeText() { return shouldSerializeText; }
		public bool ShouldSerializeNextControl() { return shouldSerializeNextControl; }
		public bool ShouldSerializeHelp() { return shouldSerializeHelp; }
		public bool ShouldSerializeLocation() { return shouldSerializeLocation; }
		public bool ShouldSerializeSize() { return shouldSerializeSize; }
		public bool ShouldSerializeEnabled() { return shouldSerializeEnabled; }
		public bool ShouldSerializeIndirect() { return shouldSerializeIndirect; }
		public bool ShouldSerializeSunken() { return shouldSerializeSunken; }
		public bool ShouldSerializeVisible() { return shouldSerializeVisible; }
	}

	/// <summary>
	/// Settings for controls placed on a billboard: a smaller set than ObjBaseCtl, with no
	/// Property, NextControl, Help or Indirect, plus a Parent name. Location and Size are not
	/// virtual here, unlike in ObjBaseCtl.
	/// </summary>
	public class ObjBBControl : GridObject
	{
		private string _parent;
		private string _type;
		private string _name;
		private LocalizableString _text;
		private Point _location;
		private Size _size;
		private bool _enabled;
		private bool _sunken;
		private bool _visible;

		public ObjBBControl()
		{
		}

		/// <summary>
		/// Copies each backing value from basis, which must not be null; as in ObjBaseCtl, the
		/// change flags are not copied and start false.
		/// </summary>
		public ObjBBControl(ObjBBControl basis)
		{
			_enabled = basis._enabled;
			_location = basis._location;
			_name = basis._name;
			_parent = basis._parent;
			_size = basis._size;
			_sunken = basis._sunken;
			_text = basis._text;
			_type = basis._type;
			_visible = basis._visible;
		}

		/// <summary>
		/// Hidden from the grid and stored without comparison or change tracking.
		/// </summary>
		[Browsable(false)]
		public string Parent
		{
			get { return _parent; }
			set { _parent = value;}
		}

		bool shouldSerializeType, shouldSerializeName, shouldSerializeParent,
			shouldSerializeText, shouldSerializeLocation,
			shouldSerializeSize, shouldSerializeEnabled,
			shouldSerializeSunken, shouldSerializeVisible;

        [Category("Billboard Control Properties"), Description("The type of control."), ReadOnly(true)]
		public virtual string Type { 
			get { return _type; }
			set
			{
				if (value != _type)
				{
					_type = value;
					shouldSerializeType = true;
				}
			}
		}

        [Category("Billboard Control Properties"), Description("A name given to this control to identify it in the billboard.")]
		public virtual string Name {
			get { return _name; }
			set
			{
				// Same rules as ObjBaseCtl.Name: null and empty both throw, and validation runs
				// before anything is stored.
				if (value != _name)
				{
					if (value == null || value.Length <= 0)
					{
						throw (new System.ArgumentNullException("Name", "Name cannot be null."));
					}
					
					Utility.ValidateIdentifier(value);
					
					_name = value;
					shouldSerializeName = true;
				}
			}
		}

        /// <summary>
        /// Uses the plain localized text editor and converter, unlike ObjBaseCtl.Text, which uses
        /// the formatted variants.
        /// </summary>
        [Category("Billboard Control Properties"), Description("The text displayed by this control or the text read by screen readers. To set the font and font style, prefix this value with {\\style} or {&&style}. Where style is the name of a Text Style."), Editor(typeof(LocalizedTextTypeEditor), typeof(System.Drawing.Design.UITypeEditor))
		, TypeConverter(typeof(LocalizedTextTypeConverter))]
		public virtual LocalizableString Text
		{
			get { return _text; }
			set
			{
				if ((object)value != (object)_text)
				{
					_text = value;
					shouldSerializeText = true;
				}
			}
		}

		[Category("Billboard Control Properties"), Description("The position of the top-left corner of the control with respect to its container. This is in Installer units.")]
		public Point	Location
		{
			get { return _location; }
			set
			{
				if (value != _location)
				{
					_location = value;
					shouldSerializeLocation = true;
				}
			}
		}

		[Category("Billboard Control Properties"), Description("The size of the control in Installer units.")]
		public Size	Size
		{
			get { return _size; }
			set
			{
				if (value != _size)
				{
					// Negative dimensions throw before the field is written; 0x0 is the smallest
					// accepted size.
					if (value.Width < 0 || value.Height < 0)
					{
						throw new ArgumentOutOfRangeException("Size", "The size must be 0x0 or greater.");
					}

					_size = value;
					shouldSerializeSize = true;
				}
			}
		}

		[Category("Billboard Control Properties"), Description("Does this control accept user input?")]
		public virtual bool	Enabled
		{
			get { return _enabled; }
			set
			{
				if (value != _enabled)
				{
					_enabled = value;
					shouldSerializeEnabled = true;
				}
			}
		}

        [Category("Billboard Control Properties"), Description("Should the control be displayed with a sunken, three dimensional look?")]
		public virtual bool Sunken
		{
			get { return _sunken; }
			set
			{
				if (value != _sunken)
				{
					_sunken = value;
					shouldSerializeSunken = true;
				}
			}
		}

        [Category("Billboard Control Properties"), Description("Determines whether the control is visible or hidden.")]
		public virtual bool Visible
		{
			get { return _visible; }
			set
			{
				if (value != _visible)
				{
					_visible = value;
					shouldSerializeVisible = true;
				}
			}
		}

		public bool ShouldSerializeType() { return shouldSerializeType; }
		public bool ShouldSerializeName() { return shouldSerializeName; }
		public bool ShouldSerializeParent() { return shouldSerializeParent; }
		public bool ShouldSerializeText() { return shouldSerializeText; }
		public bool ShouldSerializeLocation() { return shouldSerializeLocation; }
		public bool ShouldSerializeSize() { return shouldSerializeSize; }
		public bool ShouldSerializeEnabled() { return shouldSerializeEnabled; }
		public bool ShouldSerializeSunken() { return shouldSerializeSunken; }
		public bool ShouldSerializeVisible() { return shouldSerializeVisible; }
	}

	/// <summary>
	/// One radio button entry within a group. Unlike the control classes it has no copy constructor
	/// and derives from GridObject directly.
	/// </summary>
	public class ObjRadioButton : GridObject
	{
		private string _value;
		private string _property;
		private LocalizableString _text;
		private LocalizableString _help;
		private Point _location;
		private Size _size;
		private int _order;

		public ObjRadioButton()
		{
		}

		/// <summary>
		/// Six flags; Order has none, so it never reports itself as changed.
		/// </summary>
		bool shouldSerializeValue, shouldSerializeProperty, shouldSerializeText,
			shouldSerializeHelp, shouldSerializeLocation, shouldSerializeSize;

        [Category("Radio Button"), Description("A name or ID given to the radio button to identify it in the radio button group."), Editor(typeof(FormattedTextTypeEditor), typeof(System.Drawing.Design.UITypeEditor))
		, TypeConverter(typeof(FormattedTextTypeConverter))]
		public string Value { 
			get { return _value; }
			set
			{
				if (value != _value)
				{
					// Null and empty both throw, so once a Value has been set it can never return
					// to null or empty.
					if (value == null || value.Length <= 0)
					{
						throw (new System.ArgumentNullException("Value", "Value cannot be null."));
					}
					
					_value = value;
					shouldSerializeValue = true;
				}
			}
		}

		/// <summary>
		/// Hidden from the grid and not change-tracked, so it has no ShouldSerialize method.
		/// </summary>
		[Browsable(false)]
		public int Order
		{
			get { return _order; }
			set { _order = value;}
		}

		/// <summary>
		/// Hidden from the grid but still change-tracked like the visible settings.
		/// </summary>
		[Browsable(false)]
		public string Property
		{
			get { return _property; }
			set
			{
				if (value != _property)
				{
					_property = value;
					shouldSerializeProperty = true;
				}
			}
		}

        [Category("Radio Button"), Description("The text or name of an image resource displayed by this radio button. To set the font and font style, prefix this value with {\\style} or {&&style}. Where style is the name of a Text Style."), Editor(typeof(LocalizedFormattedTextTypeEditor), typeof(System.Drawing.Design.UITypeEditor))
		, TypeConverter(typeof(LocalizedFormattedTextTypeConverter))]
		public LocalizableString Text
		{
			get { return _text; }
			set
			{
				// Reference comparison, as in ObjBaseCtl.Text: a new instance with equal text
				// still raises the flag.
				if ((object)value != (object)_text)
				{
					_text = value;
					shouldSerializeText = true;
				}
			}
		}

        [Category("Radio Button"), Description(@"This is used with the Help button. The string is divided into two parts by a separator character (|). The first part of the string is used as ToolTip text. This text is used by screen readers for controls that contain a picture. The second part of the string is reserved for future use. The separator character is required even if only one of the two kinds of text is present."), Editor(typeof(LocalizedTextTypeEditor), typeof(System.Drawing.Design.UITypeEditor))
		, TypeConverter(typeof(LocalizedTextTypeConverter))]
		public LocalizableString Help
		{
			get { return _help; }
			set
			{
				if ((object)value != (object)_help)
				{
					// Same rule as ObjBaseCtl.Help: non-empty text without a '|' throws, while
					// "Tip|" is accepted.
					if (value.Text != null && value.Text.Length > 0 && (value.Text.IndexOf("|") < 0))
					{
						throw new ArgumentException("The Help text must contain the '|' separator character."
							, "Help");
					}

					_help = value;
					shouldSerializeHelp = true;
				}
			}
		}

        [Category("Radio Button"), Description("The position of the top-left corner of the control with respect to its container. This is in Installer units.")]
		public Point	Location
		{
			get { return _location; }
			set
			{
				if (value != _location)
				{
					_location = value;
					shouldSerializeLocation = true;
				}
			}
		}

        [Category("Radio Button"), Description("The size of the control in Installer units.")]
		public Size	Size
		{
			get { return _size; }
			set
			{
				if (value != _size)
				{
					if (value.Width < 0 || value.Height < 0)
					{
						throw new ArgumentOutOfRangeException("Size", "The size must be 0x0 or greater.");
					}

					_size = value;
					shouldSerializeSize = true;
				}
			}
		}
		
		public bool ShouldSerializeValue() { return shouldSerializeValue; }
		public bool ShouldSerializeProperty() { return shouldSerializeProperty; }
		public bool ShouldSerializeText() { return shouldSerializeText; }
		public bool ShouldSerializeHelp() { return shouldSerializeHelp; }
		public bool ShouldSerializeLocation() { return shouldSerializeLocation; }
		public bool ShouldSerializeSize() { return shouldSerializeSize; }
	}

	/// <summary>
	/// A billboard built from an existing ObjBaseCtl. It adds Feature, Action and Order and hides
	/// the inherited settings it does not use.
	/// </summary>
	public class ObjBillboard : ObjBaseCtl
	{
		private string _feature;
		private string _action;
		private int _order;

		/// <summary>
		/// Passes basis to ObjBaseCtl's copy constructor, so the inherited values are copied, every
		/// flag starts false, and basis must not be null.
		/// </summary>
		public ObjBillboard(ObjBaseCtl basis) : base(basis)
		{
		}

		bool shouldSerializeFeature, shouldSerializeAction, shouldSerializeOrder;

		/// <summary>
		/// Overridden only to attach Browsable(false). The getter and setter delegate to the base,
		/// so storage and change flags still come from ObjBaseCtl.
		/// </summary>
		[Browsable(false)]
		public override bool	Enabled
		{
			get { return base.Enabled; }
			set { base.Enabled = value; }
		}

		
		[Browsable(false)]
		public override bool Indirect
		{
			get { return base.Indirect; }
			set { base.Indirect = value; }
		}

		[Browsable(false)]
		public override string Property
		{
			get { return base.Property; }
			set { base.Property = value; }
		}

        [Category("Billboard"), Description(@"The billboard is displayed only if this feature is being installed."), Editor(typeof(FeatureTypeEditor), typeof(System.Drawing.Design.UITypeEditor))
		, TypeConverter(typeof(FeatureTypeConverter))]
		public string Feature
		{
			get { return _feature; }
			set
			{
				if (value != _feature)
				{
					// Null and empty are refused. Like the other checks this runs only for a value
					// different from the current one, so the field stays null until a valid
					// feature is assigned.
					if (value == null || value.Length <= 0)
					{
						throw(new ArgumentNullException("A valid feature must be referenced."));
					}

					_feature = value;
					shouldSerializeFeature = true;
				}
			}
		}

        [Category("Billboard"), Description("The name of an action. The billboard is displayed during the progress messages received from this action."), Editor(typeof(ActionTypeEditor), typeof(System.Drawing.Design.UITypeEditor))
		, TypeConverter(typeof(ActionTypeConverter))]
		public string Action
		{
			get { return _action; }
			set
			{
				// Unlike Feature, Action accepts null or empty values and only records that the
				// value changed.
				if (value != _action)
				{
					_action = value;
					shouldSerializeAction = true;
				}
			}
		}

        [Category("Billboard"), Description(@"If there is more than one billboard corresponding to an action, then they are displayed in the order defined here. This number must be positive.")]
		public int Order
		{
			get { return _order; }
			set
			{
				if (value != _order)
				{
					// Zero is accepted: 0 and 3 are stored, while -1 throws. Because the field
					// starts at 0, assigning 0 to a new billboard changes nothing and leaves the
					// flag false.
					if(value < 0)
					{
						throw new ArgumentException("This number must be non-negative.");
					}

					_order = value;
					shouldSerializeOrder = true;
				}
			}
		}
		
		public bool ShouldSerializeFeature() { return shouldSerializeFeature; }
		public bool ShouldSerializeAction() { return shouldSerializeAction; }
		public bool ShouldSerializeOrder() { return shouldSerializeOrder; }
	}

	/// <summary>
	/// A bitmap control built from an ObjBaseCtl. Text is reused to hold the bitmap resource name,
	/// and Property, Indirect and Enabled are hidden from the grid.
	/// </summary>
	public class ObjBitmap : ObjBaseCtl
	{
		private bool _fixedsize;

		public ObjBitmap(ObjBaseCtl basis) : base(basis)
		{
		}

		bool shouldSerializeFixedSize;
		
		[Browsable(false)]
		public override string Property
		{
			get { return base.Property; }
			set { base.Property = value; }
		}

		[Browsable(false)]
		public override bool Indirect
		{
			get { return base.Indirect; }
			set { base.Indirect = value; }
		}

		[Browsable(false)]
		public override bool	Enabled
		{
			get { return base.Enabled; }
			set { base.Enabled = value; }
		}

        [Category("Bitmap"), Description("If this is False, the bitmap image is stretched to fit the control. Otherwise it is cropped."), FriendlyDisplayName("Don't stretch image")]
		public bool FixedSize
		{
			get { return _fixedsize; }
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
        /// Relabels Text for the grid as the bitmap resource name; storage, reference comparison
        /// and change tracking stay in ObjBaseCtl.
        /// </summary>
        [Category("Bitmap"), Description("This is the name of a binary resource that contains the bitmap data."), FriendlyDisplayName("Bitmap resource")]
		public override LocalizableString Text
		{
			get { return base.Text; }
			set { base.Text = value; }
		}
		
		public bool ShouldSerializeFixedSize() { return shouldSerializeFixedSize; }
	}

	/// <summary>
	/// Billboard counterpart of ObjBitmap, built from an ObjBBControl. It hides Enabled, and has no
	/// Property or Indirect to hide.
	/// </summary>
	public class ObjBitmapBB : ObjBBControl
	{
		private bool _fixedsize;

		public ObjBitmapBB(ObjBBControl basis) : base(basis)
		{
		}

		bool shouldSerializeFixedSize;
		
        [Category("Bitmap"), Description("If this is False, the bitmap image is stretched to fit the control. Otherwise it is cropped."), FriendlyDisplayName("Don't stretch image")]
		public bool FixedSize
		{
			get { return _fixedsize; }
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
        /// Relabels the inherited Text as the resource name while ObjBBControl keeps the value and
        /// its change flag.
        /// </summary>
        [Category("Bitmap"), Description("This is the name of a binary resource that contains the bitmap data."), FriendlyDisplayName("Bitmap resource")]
		public override LocalizableString Text
		{
			get { return base.Text; }
			set { base.Text = value; }
		}
		
		
		[Browsable(false)]
		public override bool	Enabled
		{
			get { return base.Enabled; }
			set { base.Enabled = value; }
		}
		
		public bool ShouldSerializeFixedSize() { return shouldSerializeFixedSize; }
	}

	/// <summary>
	/// A check box built from an ObjBaseCtl, adding its own value and layout settings and requiring
	/// a property name.
	/// </summary>
	public class ObjCheckBox : ObjBaseCtl
	{
		private string _propertyvalue;
		private bool _integervalue;
		private bool _righttoleft;
		private bool _rightaligned;
		private bool _pushlike;

		/// <summary>
		/// A check box needs a property name, so a null or empty one in basis is replaced with the
		/// control's Name. This goes through the overriding setter below, which throws
		/// ArgumentNullException if Name is also null or empty; when it succeeds, the base setter
		/// raises the Property flag because the new value differs.
		/// </summary>
		public ObjCheckBox(ObjBaseCtl basis) : base(basis)
		{
			if (basis.Property == null || basis.Property.Length <= 0)
			{
				Property = Name;
			}
		}

		public override string Property
		{
			get { return base.Property; }
			set
			{
				// This check runs before the base setter compares values, so even reassigning the
				// current value throws when that value is null or empty.
				if (value == null || value.Length <= 0)
				{
					throw (new System.ArgumentNullException("Property", "Property name cannot be null."));
				}

				base.Property = value;
			}
		}

		/// <summary>
		/// Flags for the check box's own settings; the inherited settings keep their flags in
		/// ObjBaseCtl.
		/// </summary>
		bool shouldSerializePropertyValue, shouldSerializeIntegerValue,
			shouldSerializeRightToLeft, shouldSerializeRightAligned,
			shouldSerializePushLike;

        [Category("Check Box"), Description("The initial value of the property changed by the control."), FriendlyDisplayName("Initial value"), TypeConverter(typeof(FormattedTextTypeConverter)), Editor(typeof(FormattedTextTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string PropertyValue
		{
			get { return _propertyvalue; }
			set
			{
				// Any string is accepted, including null; only a change of value raises the flag.
				if (value != _propertyvalue)
				{
					_propertyvalue = value;
					shouldSerializePropertyValue = true;
				}
			}
		}
		
		[Category("Check Box"), Description("Specifies if the value is an integer."), FriendlyDisplayName("Integer property value")]
		public bool IntegerValue
		{
			get { return _integervalue; }
			set
			{
				if (value != _integervalue)
				{
					_integervalue = value;
					shouldSerializeIntegerValue = true;
				}
			}
		}

        [Category("Check Box"), Description("Specifies if the control uses right-to-left reading order."), FriendlyDisplayName("Right-to-left reading")]
		public bool RightToLeft
		{
			get { return _righttoleft; }
			set
			{
				if (value != _righttoleft)
				{
					_righttoleft = value;
					shouldSerializeRightToLeft = true;
				}
			}
		}

        [Category("Check Box"), Description("Specifies if the control is right-aligned."), FriendlyDisplayName("Right aligned")]
		public bool RightAligned
		{
			get { return _rightaligned; }
			set
			{
				if (value != _rightaligned)
				{
					_rightaligned = value;
					shouldSerializeRightAligned = true;
				}
			}
		}

		[Category("Check Box"), Description("Specifies if the control is drawn to appear as a push button."), FriendlyDisplayName("Push-like")]
		public bool PushLike
		{
			get { return _pushlike; }
			set
			{
				if (value != _pushlike)
				{
					_pushlike = value;
					shouldSerializePushLike = true;
				}
			}
		}
		
		/// <summary>
		/// Only the check box's own flags are reported here; the inherited settings report through
		/// ObjBaseCtl's methods.
		/// </summary>
		public bool ShouldSerializePropertyValue() { return shouldSerializePropertyValue; }
		public bool ShouldSerializeIntegerValue() { return shouldSerializeIntegerValue; }
		public bool ShouldSerializeRightToLeft() { return shouldSerializeRightToLeft; }
		public bool ShouldSerializeRightAligned() { return shouldSerializeRightAligned; }
		public bool ShouldSerializePushLike() { return shouldSerializePushLike; }
	}
}
