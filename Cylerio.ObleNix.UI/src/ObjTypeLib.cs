/*
 * Holds the settings of a type library entry for a property grid: ID, language, version, feature,
 * localizable description and registration cost. Each setter ignores a value equal to the current
 * one, checks the rest, stores it and raises a private flag. The matching public ShouldSerialize
 * methods return those flags, so a property counts as set only after it has actually changed.
 */
namespace Cylerio.ObleNix.UI {
    using System;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Drawing.Design;

    using Library;
    using Converters;

    public class ObjTypeLib: GridObject {
        private Guid _libid;
        private string _feature;
        private int _language;
        private int _version;
        private LocalizableString _description;
        private int _cost;

        /// <summary>
        /// These flags start false and are raised only by a setter that stores a changed value.
        /// Nothing in this class clears them.
        /// </summary>
        private bool shouldSerializeLibID;
        private bool shouldSerializeLanguage;
        private bool shouldSerializeVersion;
        private bool shouldSerializeDescription;
        private bool shouldSerializeCost;
        private bool shouldSerializeFeature;

        public ObjTypeLib() {}
        [Description("The unique identifier (ID) of the type library.")]
        [Category("Type Library Properties")]
        [TypeConverter(typeof(GuidTypeConverter))]
        [Editor(typeof(GuidTypeEditor), typeof(UITypeEditor))]
        [FriendlyDisplayName("ID")]
        public Guid LibID {
            get {
                return this._libid;
            }
            set {
                // Assigning the current value returns early, so the flag stays as it was and no
                // check runs.
                if (!value.Equals(this._libid)) {
                    // new Guid() is Guid.Empty, so an attempt to clear the ID is refused with a
                    // null-style error instead of being stored.
                    if (value.Equals(new Guid())) {
                        throw new ArgumentNullException("LibID", "Value cannot be null.");
                    }
                    this._libid = value;
                    this.shouldSerializeLibID = true;
                }
            }
        }
		[Category("Type Library Properties")]
		[Description("The language of the type library. This must be a non-negative number.")]
		public int Language {
		    get { 
				return this._language;
		    }
		    set {
				if (value != this._language) {
					// Zero passes this check; only negative values throw, and the stored value and
					// flag are then left unchanged.
					if (value < 0) {
						throw new ArgumentOutOfRangeException("Language", value, "Must be a positive integer.");
					}
					this._language = value;
					this.shouldSerializeLanguage = true;
				}
	    	}
	    }

		[Description("This is the version of the library. The major and minor versions are encoded in the two-byte integer with the minor version in the lower eight bits and the major version in the upper eight bits.")]
		[Category("Type Library Properties")]
		public int Version {
		    get {
				return this._version;
		    }
		    set {
				// No range check is made here. Under the encoding in the description, version 2.1
				// would be (2 << 8) | 1 = 513.
				if (value != this._version) {
					this._version = value;
					this.shouldSerializeVersion = true;
			}
		    }
		}
        [Description("This specifies the feature that must be installed for the type library to be operational.")]
        [Category("Type Library Properties")]
        [TypeConverter(typeof(FeatureTypeConverter))]
        [Editor(typeof(FeatureTypeEditor), typeof(UITypeEditor))]
        public string Feature {
            get {
                return this._feature;
            }
            set {
                if (value != this._feature) {
                    // A null or zero-length feature name is rejected. Both cases are reported as
                    // ArgumentNullException.
                    if (value == null || value.Length <= 0) {
                        throw new ArgumentNullException("Feature", "Value cannot be null.");
                    }
                    this._feature = value;
                    this.shouldSerializeFeature = true;
                }
            }
        }
		[Editor(typeof(LocalizedTextTypeEditor), typeof(UITypeEditor))]
		[Category("Type Library Properties")]
		[TypeConverter(typeof(LocalizedTextTypeConverter))]
		[Description("Enter a description here.")]
		public LocalizableString Description {
		    get { 
				return this._description;
		    }
		    set {
				// There is no null check, so any value that compares unequal under this != is
				// stored and flagged.
				if (value != this._description) {
					this._description = value;
					this.shouldSerializeDescription = true;
				}
	    	}
	    }
		[Category("Type Library Properties")]
		[Description("The cost associated with the registration of the type library in bytes. This must be a non-negative number or null.")]
		public int Cost {
		    get { 
				return this._cost;
		    }
		    set {
				if (value != this._cost) {
					// Same rule as Language: zero is accepted and negatives throw before anything
					// is stored.
					if (value < 0) {
						throw new ArgumentOutOfRangeException("Cost", value, "Must be a positive integer.");
					}
					this._cost = value;
					this.shouldSerializeCost = true;
				}
	    	}
	    }
        /// <summary>
        /// These methods follow the ShouldSerializeX naming pattern that the component model finds
        /// by reflection. They return the change flags, so a property counts as set only after a
        /// setter has stored a changed value.
        /// </summary>
        public bool ShouldSerializeLibID() {
            return this.shouldSerializeLibID;
        }
        public bool ShouldSerializeLanguage() {
            return this.shouldSerializeLanguage;
        }
        public bool ShouldSerializeVersion() {
            return this.shouldSerializeVersion;
        }
        public bool ShouldSerializeDescription() {
            return this.shouldSerializeDescription;
        }
        public bool ShouldSerializeCost() {
            return this.shouldSerializeCost;
        }
        public bool ShouldSerializeFeature() {
            return this.shouldSerializeFeature;
        }
    }
}
