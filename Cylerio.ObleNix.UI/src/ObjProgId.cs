/*
 * Property-grid object holding one ProgId entry: the ID, its parent ProgId, an optional class, a
 * localizable description, and an icon file with its index. Every setter ignores an unchanged
 * value; a changed value is checked, stored, and marks that property's private flag. The matching
 * ShouldSerialize method hands the flag to the grid and the designer serializer. ProgId refuses
 * null or empty text and IconIndex refuses negatives; the other properties accept anything.
 */
using System;
using System.ComponentModel;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Converters;

namespace Cylerio.ObleNix.UI
{
    /// <summary>
    /// This object will be shown in the property grid on the right. 
    /// If you don't want to allow the user to set a property to null,
    /// make sure you throw an exception here if they try
    /// </summary>
	public class ObjProgId : GridObject
	{
		string _progid;
		[Description("The program ID or version independent program ID. Example: ObleNix.COMReg.1"), 
		Category("ProgId Properties")]
		public string ProgId
		{
			get { return _progid; }
			set
			{
				if (value != _progid)
				{
					// Checked only after a change is seen. A fresh object's null field equals
					// null, so assigning null is ignored, while an empty string throws
					// ArgumentNullException.
					if(value == null || value.Length <= 0)
						throw new ArgumentNullException("ProgId", "Value cannot be null.");
					_progid = value;
					this.shouldSerializeProgId = true;
				}
			}
		}

		string _parentprogid;
		[Description("Defined only for version independent program IDs. To define a version independent program ID, enter the corresponding ProgId into this field."),
		Category("ProgId Properties"),
		TypeConverter(typeof(ProgIdTypeConverter)),
		Editor(typeof(ProgIdTypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
		FriendlyDisplayName("Parent ProgId")]
		public string ParentProgId
		{
			get{return _parentprogid;}
			set
			{
				if (value != _parentprogid)
				{
					_parentprogid = value;
					this.shouldSerializeParentProgId = true;
				}
			}
		}

		string _clsid;

		[Category("ProgId Properties"),
		Description("An optional class associated with this ProgId. This must be Null for a version independent ProgId."),
		Editor(typeof(ComClassTypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
		TypeConverter(typeof(ComClassTypeConverter))]
		public string CLSID
		{
			get{return _clsid;}
			set
			{
				if (value != _clsid)
				{
					_clsid = value;
					this.shouldSerializeCLSID = true;
				}
			}
		}

		LocalizableString _description;

		[Category("ProgId Properties"),
        Description("Enter a description here."), 
		Editor(typeof(LocalizedTextTypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
		TypeConverter(typeof( LocalizedTextTypeConverter))]
        public LocalizableString Description
		{
			get{return _description;}
			set
			{
				// Whether this counts as a change is decided by LocalizableString's != operator.
				if (value != _description)
				{
					_description = value;
					this.shouldSerializeDescription = true;
				}
			}
		}

		string _icon;

		[Category("ProgId Properties"),
		Description("The icon associated with this version-dependent ProgId."),
		Editor(typeof(IconTypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
		TypeConverter(typeof(IconTypeConverter))]
		public string Icon
		{
			get{return _icon;}
			set
			{
				if (value != _icon)
				{
					_icon = value;
					this.shouldSerializeIcon = true;
				}
			}
		}

		int _iconindex;

		[Category("ProgId Properties"),
		Description("The index of the icon associated with this version-dependent ProgId."),
		Editor(typeof(IconIndexTypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
		TypeConverter(typeof(IconIndexTypeConverter)),
		FriendlyDisplayName("Icon index")]
		public int IconIndex
		{
			get{return _iconindex;}
			set
			{
				if (value != _iconindex)
				{
					// _iconindex starts at 0, so assigning 0 to a new object does nothing.
					// Assigning -1 throws ArgumentOutOfRangeException carrying the rejected value,
					// and 3 is stored and flagged.
					if(value < 0)
						throw new ArgumentOutOfRangeException("IconIndex", value, "The value cannot be negative.");
					_iconindex = value;
					this.shouldSerializeIconIndex = true;
				}
			}
		}

		/// <summary>
		/// PropertyGrid and designer serialization look these up by name. True shows the value in
		/// bold and marks it to be saved.
		/// </summary>
		public bool ShouldSerializeProgId()				{ return this.shouldSerializeProgId; }
		public bool ShouldSerializeParentProgId()   	{ return this.shouldSerializeParentProgId; }
		public bool ShouldSerializeCLSID()  			{ return this.shouldSerializeCLSID; }
		public bool ShouldSerializeDescription()  		{ return this.shouldSerializeDescription; }
		public bool ShouldSerializeIcon()  				{ return this.shouldSerializeIcon; }
		public bool ShouldSerializeIconIndex()  		{ return this.shouldSerializeIconIndex; }

		/// <summary>
		/// These are set only by the setters and never cleared in this class, so a value restored
		/// to its default still reports true.
		/// </summary>
		bool shouldSerializeProgId;
		bool shouldSerializeParentProgId;
		bool shouldSerializeCLSID;
		bool shouldSerializeDescription;
		bool shouldSerializeIcon;
		bool shouldSerializeIconIndex;
	}
}
