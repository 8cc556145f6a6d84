using System;
using System.IO;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using Cylerio.ObleNix;
using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Converters;

namespace Cylerio.ObleNix.UI
{
	#region Upgrade object
	/// <summary>
	/// This class can be used to manage <see cref="Cylerio.ObleNix.Upgrade"/> objects in a <see cref="PropertyGrid" />.
	/// </summary>
	public class ObjUpgrade : GridObject
	{
		/// <summary>
		/// Creates a new ObjUpgrade instance.
		/// </summary>
		public ObjUpgrade()
		{
		}

		#region Backing variables
		/// <summary>
		/// Each backing field has a matching shouldSerialize flag. A flag becomes true only when
		/// its setter stores a changed value, so a property reports a value to persist only after
		/// it has been edited at least once.
		/// </summary>
		private Guid _upgradecode;
		private string _minversion;
		private string _maxversion;
		private string _languages;
		private bool _migratefeaturestates;
		private bool _noremove;
		private bool _ignoreremovefailure;
		private bool _minversioninclusive;
		private bool _maxversioninclusive;
		private bool _excludelanguages;
		private bool _removeallfeatures;
		private bool _ignoreminversion;
		private bool _ignoremaxversion;
		private string _remove;
		private string _actionproperty;
		/// <summary>
		/// None of these flags is ever reset in this class; once a property has been changed, its
		/// ShouldSerialize method keeps returning true even if the old value is set back.
		/// </summary>
		private bool shouldSerializeUpgradeCode = false;
		private bool shouldSerializeMinVersion = false;
		private bool shouldSerializeMaxVersion = false;
		private bool shouldSerializeLanguages = false;
		private bool shouldSerializeMigrateFeatureStates = false;
		private bool shouldSerializeNoRemove = false;
		private bool shouldSerializeIgnoreRemoveFailure = false;
		private bool shouldSerializeMinVersionInclusive = false;
		private bool shouldSerializeMaxVersionInclusive = false;
		private bool shouldSerializeExcludeLanguages = false;
		private bool shouldSerializeRemove = false;
		private bool shouldSerializeActionProperty = false;
		private bool shouldSerializeRemoveAllFeatures = false;
		private bool shouldSerializeIgnoreMinVersion = false;
		private bool shouldSerializeIgnoreMaxVersion = false;
		#endregion

		#region Properties
		/// <summary>
		/// The upgrade code of the product to search for.
		/// </summary>
		[FriendlyDisplayName("Upgrade code")]
		[Editor(typeof(GuidTypeEditor), typeof(UITypeEditor))]
		[Category("Upgrade Properties")]
		[Description("The upgrade code of the product to search for.")]
		public Guid UpgradeCode
		{
			get
			{
				return this._upgradecode;
			}
			set
			{
				// Setting the same Guid again is ignored, so it does not mark the property for
				// serialization.
				if (value != this._upgradecode)
				{
					string theValue = value.ToString();
					// Comparing against the text of a default Guid rejects the all-zero value, the
					// same value Guid.Empty holds. For example,
					// "00000000-0000-0000-0000-000000000000" throws and leaves the stored code
					// unchanged.
					Guid badPlaceholder = new Guid();
					if(theValue.Equals(badPlaceholder.ToString())) throw new ArgumentException("Upgrade code cannot be null.", "UpgradeCode");
					this._upgradecode = value;
					this.shouldSerializeUpgradeCode = true;
				}
			}
		}

		/// <summary>
		/// Lower boundary of the range of product versions detected by FindRelatedProducts. If MinVersion is an empty string, it is interpreted as <c>0</c>. Enable <see cref="IgnoreMinVersion" /> to ignore this and detect all versions lower than <see cref="MaxVersion" />.
		/// </summary>
		[FriendlyDisplayName("Minimum version")]
		[Category("Upgrade Properties")]
		[Description("Lower boundary of the range of product versions detected by FindRelatedProducts. If MinVersion is an empty string, it is interpreted as 0. Enable IgnoreMinVersion to ignore this and detect all versions lower than MaxVersion.")]
		public string MinVersion
		{
			get
			{
				return this._minversion;
			}
			set
			{
				// While IgnoreMinVersion is on, any assignment is silently dropped without an
				// exception, so the value stays whatever it was when the flag was enabled.
				if ((value != this._minversion) && (!this._ignoreminversion))
				{
					// Null and empty are treated alike. The minimum may be cleared only while the
					// maximum holds text, so at least one bound always stays non-empty. For
					// example, clearing MinVersion while MaxVersion is "" throws.
					if((value == null && (this._maxversion == null || this._maxversion.Length <= 0)) ||
						(value != null && value.Length <= 0 && (this._maxversion == null || this._maxversion.Length <= 0)))
						throw new ArgumentNullException("MinVersion", "Both versions can't be null at the same time.");
					// Constructing a Version here only validates the text; the object is
					// discarded. A malformed string such as "1.x" makes the constructor throw
					// before the field is assigned, so the old value survives.
					if(value != null && value.Length > 0) new Version(value);
					this._minversion = value;
					this.shouldSerializeMinVersion = true;
				}
			}
		}

		/// <summary>
		/// Upper boundary of the range of product versions detected by FindRelatedProducts. If MaxVersion is an empty string, it is interpreted as <c>0</c>. Enable <see cref="IgnoreMaxVersion" /> to ignore this and detect all versions greater than <see cref="MinVersion" />.
		/// </summary>
		[FriendlyDisplayName("Maximum version")]
		[Category("Upgrade Properties")]
		[Description("Upper boundary of the range of product versions detected by FindRelatedProducts. If MaxVersion is an empty string, it is interpreted as 0. Enable IgnoreMaxVersion to ignore this and detect all versions greater than MinVersion.")]
		public string MaxVersion
		{
			get
			{
				return this._maxversion;
			}
			set
			{
				// This mirrors MinVersion: the assignment is dropped while IgnoreMaxVersion is on.
				if ((value != this._maxversion) && (!this._ignoremaxversion))
				{
					// The maximum may be cleared only while the minimum holds text, so the two
					// setters together keep at least one bound non-empty.
					if((value == null && (this._minversion == null || this._minversion.Length <= 0)) ||
						(value != null && value.Length <= 0 && (this._minversion == null || this._minversion.Length <= 0)))
						throw new ArgumentNullException("MaxVersion", "Both versions can't be null at the same time.");
					// This only validates the format, for example "2.0.1"; an empty string skips
					// the check and is stored as it is.
					if(value != null && value.Length > 0) new Version(value);
					this._maxversion = value;
					this.shouldSerializeMaxVersion = true;
				}
			}
		}

		/// <summary>
		/// Should ALL features be removed when the upgrade is made?
		/// </summary>
		[FriendlyDisplayName("Remove all features")]
		[Category("Upgrade Properties")]
		[Description("Should ALL features be removed when the upgrade is made?")]
		public bool RemoveAllFeatures
		{
			get
			{
				return this._removeallfeatures;
			}
			set
			{
				if(value != this._removeallfeatures)
				{
					// The flag can be turned on only while Remove is null or empty. Turning it off
					// is always allowed. Once it is on, the Remove setter ignores every
					// assignment, so the two can never both hold a value.
					if(value && this._remove != null && this._remove.Length > 0) throw new ArgumentException("You cannot enable this if you have not set Remove to an empty string.");
					this._removeallfeatures = value;
					this.shouldSerializeRemoveAllFeatures = true;
				}
			}
		}

		/// <summary>
		/// Should the minimum version limit be ignored?
		/// </summary>
		[FriendlyDisplayName("Ignore minimum version limit")]
		[Category("Upgrade Properties")]
		[Description("Should the minimum version limit be ignored?")]
		public bool IgnoreMinVersion
		{
			get
			{
				return this._ignoreminversion;
			}
			set
			{
				if(value != this._ignoreminversion)
				{
					// Enabling is refused while MinVersion holds text. Once enabled, the
					// MinVersion setter drops assignments, so the minimum stays empty for as long
					// as the flag is set.
					if(value && this._minversion != null && this._minversion.Length > 0) throw new ArgumentException("You cannot enable this if you have not set MinVersion to an empty string.");
					this._ignoreminversion = value;
					this.shouldSerializeIgnoreMinVersion = true;
				}
			}
		}

		/// <summary>
		/// Should the maximum version limit be ignored?
		/// </summary>
		[FriendlyDisplayName("Ignore maximum version limit")]
		[Category("Upgrade Properties")]
		[Description("Should the maximum version limit be ignored?")]
		public bool IgnoreMaxVersion
		{
			get
			{
				return this._ignoremaxversion;
			}
			set
			{
				if(value != this._ignoremaxversion)
				{
					// Enabling is refused while MaxVersion holds text. While the flag is set, the
					// MaxVersion setter ignores changes.
					if(value && this._maxversion != null && this._maxversion.Length > 0) throw new ArgumentException("You cannot enable this if you have not set MaxVersion to an empty string.");
					this._ignoremaxversion = value;
					this.shouldSerializeIgnoreMaxVersion = true;
				}
			}
		}

		/// <summary>
		/// The locale IDs of the set of languages detected by FindRelatedProducts. Leave this empty to detect all languages.
		/// </summary>
		[Category("Upgrade Properties")]
		[Description("The set of languages detected by FindRelatedProducts. Leave this empty to detect all languages.")]
		public string Languages
		{
			get
			{
				return this._languages;
			}
			set
			{
				// No validation is done here; the locale list is stored as it is, and an empty or
				// null value is accepted.
				if (value != this._languages)
				{
					this._languages = value;
					this.shouldSerializeLanguages = true;
				}
			}
		}

		/// <summary>
		/// Migrates feature states by enabling the MigrateFeatureStates action.
		/// </summary>
		[FriendlyDisplayName("Migrate feature states")]
		[Category("Upgrade Properties")]
		[Description("Migrates feature states by enabling the MigrateFeatureStates action.")]
		public bool MigrateFeatureStates
		{
			get
			{
				return this._migratefeaturestates;
			}
			set
			{
				if (value != this._migratefeaturestates)
				{
					this._migratefeaturestates = value;
					this.shouldSerializeMigrateFeatureStates = true;
				}
			}
		}

		/// <summary>
		/// Detects products and applications but does not remove.
		/// </summary>
		[FriendlyDisplayName("Don't remove products")]
		[Category("Upgrade Properties")]
		[Description("Detects products and applications but does not remove.")]
		public bool NoRemove
		{
			get
			{
				return this._noremove;
			}
			set
			{
				if (value != this._noremove)
				{
					this._noremove = value;
					this.shouldSerializeNoRemove = true;
				}
			}
		}

		/// <summary>
		/// Continues installation upon failure to remove a product or application.
		/// </summary>
		[FriendlyDisplayName("Ignore remove failures")]
		[Category("Upgrade Properties")]
		[Description("Continues installation upon failure to remove a product or application.")]
		public bool IgnoreRemoveFailure
		{
			get
			{
				return this._ignoreremovefailure;
			}
			set
			{
				if (value != this._ignoreremovefailure)
				{
					this._ignoreremovefailure = value;
					this.shouldSerializeIgnoreRemoveFailure = true;
				}
			}
		}

		/// <summary>
		/// Detects the range of versions, including the value in MinVersion.
		/// </summary>
		[FriendlyDisplayName("Is minimum version inclusive")]
		[Category("Upgrade Properties")]
		[Description("Detects the range of versions, including the value in MinVersion.")]
		public bool MinVersionInclusive
		{
			get
			{
				return this._minversioninclusive;
			}
			set
			{
				if (value != this._minversioninclusive)
				{
					this._minversioninclusive = value;
					this.shouldSerializeMinVersionInclusive = true;
				}
			}
		}

		/// <summary>
		/// Dectects the range of versions, including the value in MaxVersion.
		/// </summary>
		[FriendlyDisplayName("Is maximum version inclusive")]
		[Category("Upgrade Properties")]
		[Description("Dectects the range of versions, including the value in MaxVersion.")]
		public bool MaxVersionInclusive
		{
			get
			{
				return this._maxversioninclusive;
			}
			set
			{
				if (value != this._maxversioninclusive)
				{
					this._maxversioninclusive = value;
					this.shouldSerializeMaxVersionInclusive = true;
				}
			}
		}

		/// <summary>
		/// Detects all languages, excluding the languages specified.
		/// </summary>
		[FriendlyDisplayName("Languages to exclude")]
		[Category("Upgrade Properties")]
		[Description("Detects all languages, excluding the languages specified.")]
		public bool ExcludeLanguages
		{
			get
			{
				return this._excludelanguages;
			}
			set
			{
				if (value != this._excludelanguages)
				{
					this._excludelanguages = value;
					this.shouldSerializeExcludeLanguages = true;
				}
			}
		}

		/// <summary>
		/// The installer sets the <c>REMOVE</c> property to features specified here. The features to be removed can be determined at run time. This should be a comma-separated list of features. For example: <c>[Feature1],[Feature2],[Feature3]</c>. No features are removed if the field is left blank. The installer sets <c>REMOVE=ALL</c> only if the <see cref="RemoveAllFeatures" /> property is <see langword="true" /> and this field is empty.
		/// </summary>
		[FriendlyDisplayName("Features to remove")]
		[Editor(typeof(FormattedTextTypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(FormattedTextTypeConverter))]
		[Category("Upgrade Properties")]
		[Description("The installer sets the REMOVE property to features specified here. The features to be removed can be determined at run time. This should be a comma-separated list of features. For example: [Feature1],[Feature2],[Feature3]. No features are removed if the field is left blank. The installer sets REMOVE=ALL only if the RemoveAllFeatures property is True and this field is empty.")]
		public string Remove
		{
			get
			{
				return this._remove;
			}
			set
			{
				// Changes are ignored without an exception while RemoveAllFeatures is on. This
				// keeps Remove empty, which is the only state in which RemoveAllFeatures could
				// have been enabled.
				if (value != this._remove && !this._removeallfeatures)
				{
					this._remove = value;
					this.shouldSerializeRemove = true;
				}
			}
		}

		/// <summary>
		/// When FindRelatedProducts detects a related product installed on the system, it appends the product code to the property specified in this field. The property specified here must be a public property. Each upgrade must have a unique ActionProperty value. After FindRelatedProducts, the value of this property is a list product codes, separated by semicolons (;), detected on the system.
		/// </summary>
		[FriendlyDisplayName("Action property")]
		[Category("Upgrade Properties")]
		[Description("When the FindRelatedProducts action detects a related product installed on the system, it appends the product code to the property specified in this field. The property specified here must be a public property. Each upgrade must have a unique ActionProperty value. After FindRelatedProducts, the value of this property is a list product codes, separated by semicolons (;), detected on the system.")]
		public string ActionProperty
		{
			get
			{
				return this._actionproperty;
			}
			set
			{
				if (value != this._actionproperty)
				{
					// A property name is required; null and empty are both rejected with the same
					// exception type.
					if(value == null || value.Length <= 0) throw new ArgumentNullException("ActionProperty", "You must specify a property name.");
					// A public property is taken to mean an all-uppercase name. A value that
					// changes under ToUpper, such as "MyProp", is refused, while "MYPROP" or
					// "MY_PROP1" passes. The check uses the current culture's casing rules.
					if(!value.ToUpper().Equals(value)) throw new ArgumentException("The property specified here must be a public property.");
					this._actionproperty = value;
					this.shouldSerializeActionProperty = true;
				}
			}
		}
		#endregion

		#region Serialize methods
		#pragma warning disable 1591

		/// <summary>
		/// Designer serialization calls these by naming convention: returning false leaves the
		/// property out of serialization and the grid shows it as not modified.
		/// </summary>
		public bool ShouldSerializeUpgradeCode()
		{
			return this.shouldSerializeUpgradeCode;
		}

		public bool ShouldSerializeMinVersion()
		{
			return this.shouldSerializeMinVersion;
		}

		public bool ShouldSerializeMaxVersion()
		{
			return this.shouldSerializeMaxVersion;
		}

		public bool ShouldSerializeLanguages()
		{
			return this.shouldSerializeLanguages;
		}

		public bool ShouldSerializeMigrateFeatureStates()
		{
			return this.shouldSerializeMigrateFeatureStates;
		}

		public bool ShouldSerializeNoRemove()
		{
			return this.shouldSerializeNoRemove;
		}

		public bool ShouldSerializeIgnoreRemoveFailure()
		{
			return this.shouldSerializeIgnoreRemoveFailure;
		}

		public bool ShouldSerializeMinVersionInclusive()
		{
			return this.shouldSerializeMinVersionInclusive;
		}

		public bool ShouldSerializeMaxVersionInclusive()
		{
			return this.shouldSerializeMaxVersionInclusive;
		}

		public bool ShouldSerializeExcludeLanguages()
		{
			return this.shouldSerializeExcludeLanguages;
		}

		public bool ShouldSerializeRemove()
		{
			return this.shouldSerializeRemove;
		}

		public bool ShouldSerializeActionProperty()
		{
			return this.shouldSerializeActionProperty;
		}

		public bool ShouldSerializeRemoveAllFeatures()
		{
			return this.shouldSerializeRemoveAllFeatures;
		}

		public bool ShouldSerializeIgnoreMinVersion()
		{
			return this.shouldSerializeIgnoreMinVersion;
		}

		public bool ShouldSerializeIgnoreMaxVersion()
		{
			return this.shouldSerializeIgnoreMaxVersion;
		}
		#endregion
	}
	#endregion

	#region Registry Value object
	/// <summary>
	/// This class is used to manage <see cref="Cylerio.ObleNix.RegValue" /> objects in a <see cref="PropertyGrid" />.
	/// </summary>
	public class ObjRegValue : GridObject
	{
		/// <summary>
		/// Creates a new <see cref="Cylerio.ObleNix.UI.ObjRegValue" /> instance.
		/// </summary>
		public ObjRegValue()
		{
		}

		#region Backing variables
		private string _name;
		private string _value;
		private bool shouldSerializeName = false;
		private bool shouldSerializeValue = false;
		#endregion

		#region Properties
		/// <summary>
		/// The name of this registry value.
		/// </summary>
		[Editor(typeof(FormattedTextTypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(FormattedTextTypeConverter))]
		[Category("Registry Value Properties")]
		[Description("The name of this registry value.")]
		public string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				// The name must be non-empty. The literal "(Default)" is reserved and rejected, so
				// a value with that name cannot be created through this object.
				if (value != this._name)
				{
					if(value == null || value.Length <= 0) throw new ArgumentNullException("Name", "Value cannot be null.");
					// The comparison is ordinal and case-sensitive, so "(default)" is accepted.
					if(value.Equals("(Default)")) throw new ArgumentException("Cannot use this reserved name.", "Name");
					this._name = value;
					this.shouldSerializeName = true;
				}
			}
		}

		/// <summary>
		/// The value given to this registry value. If the value is attached to <see cref="RegValue.Parse" /> then the value is interpreted as described. See <see cref="RegValue" /> for more information.
		/// </summary>
		[Editor(typeof(FormattedTextTypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(FormattedTextTypeConverter))]
		[Category("Registry Value Properties")]
		[Description("The value given to this registry value. If the value is attached to one of the following prefixes (i.e. #%value) then the value is interpreted as described. Note that each prefix begins with a number sign (#). If the value begins with two or more consecutive number signs (#), the first # is ignored and value is interpreted and stored as a string. For #x, the value is interpreted and stored as a hexadecimal value (REG_BINARY). For #%, the value is interpreted and stored as an expandable string (REG_EXPAND_SZ). For #, the value is interpreted and stored as an integer (REG_DWORD). If the value contains the sequence tilde [~], then the value is interpreted as a Null-delimited list of strings (REG_MULTI_SZ). For example, to specify a list containing the three strings a, b and c, use \"a[~]b[~]c.\" The sequence [~] within the value separates the individual strings and is interpreted and stored as a Null character. If a [~] precedes the string list, the strings are to be appended to any existing registry value strings. If an appending string already occurs in the registry value, the original occurrence of the string is removed. If a [~] follows the end of the string list, the strings are to be prepended to any existing registry value strings. If a prepending string already occurs in the registry value, the original occurrence of the string is removed. If a [~] is at both the beginning and the end or at neither the beginning nor the end of the string list, the strings are to replace any existing registry value strings. Otherwise, the value is interpreted and stored as a string (REG_SZ).")]
		public string Value
		{
			get
			{
				return this._value;
			}
			set
			{
				if (value != this._value)
				{
					// Null and empty are both rejected, so a value can never be cleared through
					// this object. This differs from ObjRegDefaultValue, which accepts any value.
					if(value == null || value.Length <= 0) throw new ArgumentNullException("Value", "Value cannot be null.");
					this._value = value;
					this.shouldSerializeValue = true;
				}
			}
		}
		#endregion

		#region Serialize methods
		#pragma warning disable 1591

		public bool ShouldSerializeName()
		{
			return shouldSerializeName;
		}

		public bool ShouldSerializeValue()
		{
			return shouldSerializeValue;
		}
		#endregion
	}
	#endregion

	#region Registry Behavior object
	/// <summary>
	/// This class is used to manage <see cref="RegValue" /> and <see cref="RegKey" /> objects in a <see cref="PropertyGrid" />.
	/// </summary>
	public class ObjRegBehavior : GridObject
	{
		/// <summary>
		/// Creates a new <see cref="Cylerio.ObleNix.UI.ObjRegBehavior" /> instance.
		/// </summary>
		public ObjRegBehavior()
		{
		}

		#region Backing variables
		private Behavior _keybehavior;
		private bool shouldSerializeKeyBehavior = false;
		#endregion

		#region Properties
		/// <summary>
		/// Specifies if the key is to be created, if absent, when the component is installed, deleted, if present, with all of its values and subkeys, when the component is uninstalled, or both.
		/// </summary>
		[FriendlyDisplayName("Behavior")]
		[Category("Key Behavior")]
		[Description("Specifies if the key is to be created, if absent, when the component is installed, deleted, if present, with all of its values and subkeys, when the component is uninstalled, or both.")]
		[TypeConverter(typeof(EnumDescConverter))]
		public Behavior KeyBehavior
		{
			get
			{
				return this._keybehavior;
			}
			set
			{
				// Any Behavior value, including ones outside the declared members, is stored; the
				// only check is for a change.
				if (value != this._keybehavior)
				{
					this._keybehavior = value;
					this.shouldSerializeKeyBehavior = true;
				}
			}
		}
		#endregion

		#region Serialize methods
		#pragma warning disable 1591

		public bool ShouldSerializeKeyBehavior()
		{
			return this.shouldSerializeKeyBehavior;
		}
		#endregion
	}
	#endregion

	#region Registry Default Value object
	/// <summary>
	/// This class is used to manage <see cref="RegValue" /> objects in a <see cref="PropertyGrid" />.
	/// </summary>
	public class ObjRegDefaultValue : GridObject
	{
		/// <summary>
		/// Creates a new <see cref="Cylerio.ObleNix.UI.ObjRegDefaultValue" /> instance.
		/// </summary>
		public ObjRegDefaultValue()
		{
		}

		#region Backing variables
		private string _value;
		private bool shouldSerializeValue = false;
		#endregion

		#region Properties
		/// <summary>
		/// The value given to this registry value. If the value is attached to <see cref="RegValue.Parse" /> then the value is interpreted as described. See <see cref="RegValue" /> for more information.
		/// </summary>
		[TypeConverter(typeof(FormattedTextTypeConverter))]
		[Editor(typeof(FormattedTextTypeEditor), typeof(UITypeEditor))]
		[Category("Registry Value Properties")]
		[Description("The value given to this registry value. If the value is attached to one of the following prefixes (i.e. #%value) then the value is interpreted as described. Note that each prefix begins with a number sign (#). If the value begins with two or more consecutive number signs (#), the first # is ignored and value is interpreted and stored as a string. For #x, the value is interpreted and stored as a hexadecimal value (REG_BINARY). For #%, the value is interpreted and stored as an expandable string (REG_EXPAND_SZ). For #, the value is interpreted and stored as an integer (REG_DWORD). If the value contains the sequence tilde [~], then the value is interpreted as a Null-delimited list of strings (REG_MULTI_SZ). For example, to specify a list containing the three strings a, b and c, use \"a[~]b[~]c.\" The sequence [~] within the value separates the individual strings and is interpreted and stored as a Null character. If a [~] precedes the string list, the strings are to be appended to any existing registry value strings. If an appending string already occurs in the registry value, the original occurrence of the string is removed. If a [~] follows the end of the string list, the strings are to be prepended to any existing registry value strings. If a prepending string already occurs in the registry value, the original occurrence of the string is removed. If a [~] is at both the beginning and the end or at neither the beginning nor the end of the string list, the strings are to replace any existing registry value strings. Otherwise, the value is interpreted and stored as a string (REG_SZ).")]
		public string Value
		{
			get
			{
				return this._value;
			}
			set
			{
				if (value != this._value)
				{
					// Unlike ObjRegValue.Value, null and empty are accepted here, so the default
					// value can be blanked.
					this._value = value;
					this.shouldSerializeValue = true;
				}
			}
		}
		#endregion

		#region Serialize methods
		#pragma warning disable 1591

		public bool ShouldSerializeValue()
		{
			return shouldSerializeValue;
		}
		#endregion
	}
	#endregion

	#region ODBC Driver object
	/// <summary>
	/// This class is used to manage <see cref="Cylerio.ObleNix.ODBCDriver" /> objects in a <see cref="PropertyGrid" />.
	/// </summary>
	public class ObjODBCDriver : GridObject
	{
		/// <summary>
		/// Creates a new <see cref="Cylerio.ObleNix.UI.ObjODBCDriver" /> instance.
		/// </summary>
		public ObjODBCDriver() : base()
		{
			// The collection is created in the constructor so Attributes never starts out null.
			// The grid, with Content serialization, edits the items inside it rather than
			// replacing it, and that kind of editing does not set shouldSerializeAttributes.
			this._attributes = new ODBCAttributeCollection();
		}

		#region Backing variables
		private string _name;
		private string _driverfile;
		private string _setupfile;
		private ODBCAttributeCollection _attributes;
		private bool shouldSerializeName = false;
		private bool shouldSerializeDriverFile = false;
		private bool shouldSerializeSetupFile = false;
		private bool shouldSerializeAttributes = false;
		#endregion

		#region Properties
		/// <summary>
		/// The name or description registered for this ODBC driver. This value should be unique.
		/// </summary>
		[Category("ODBC Driver Properties")]
		[Description("The name or description registered for this ODBC driver. This value should be unique.")]
		public string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				if (value != this._name)
				{
					// A driver name is required. Uniqueness across drivers is not checked here.
					if(value == null || value.Length <= 0) throw new ArgumentNullException("Name", "Value cannot be null.");
					this._name = value;
					this.shouldSerializeName = true;
				}
			}
		}

		/// <summary>
		/// The DLL file for this driver. Use the Files section to add a new file. The filename of the driver MUST be a short file name (8.3 format).
		/// </summary>
		[FriendlyDisplayName("Driver file")]
		[EditorAttribute(typeof(FileTypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(FileTypeConverter))]
		[Category("ODBC Driver Properties")]
		[Description("The DLL file for this driver. Use the Files section to add a new file. The filename of the driver MUST be a short file name (8.3 format).")]
		public string DriverFile
		{
			get
			{
				return this._driverfile;
			}
			set
			{
				if (value != this._driverfile)
				{
					// Only emptiness is checked; the 8.3 short-name rule in the description is not
					// enforced by this setter.
					if(value == null || value.Length <= 0) throw new ArgumentNullException("DriverFile", "Value cannot be null.");
					this._driverfile = value;
					this.shouldSerializeDriverFile = true;
				}
			}
		}

		/// <summary>
		/// The name of the setup DLL file. For most drivers this is the same file as the <see cref="DriverFile" />. The same rules apply as for the <see cref="DriverFile" />.
		/// </summary>
		[FriendlyDisplayName("Setup file")]
		[EditorAttribute(typeof(FileTypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(FileTypeConverter))]
		[Category("ODBC Driver Properties")]
		[Description("The name of the setup DLL file. For most drivers this is the same file as the DriverFile. The same rules apply as for the DriverFile.")]
		public string SetupFile
		{
			get
			{
				return this._setupfile;
			}
			set
			{
				if (value != this._setupfile)
				{
					// Unlike DriverFile, this may be null or empty.
					this._setupfile = value;
					this.shouldSerializeSetupFile = true;
				}
			}
		}

		/// <summary>
		/// Additional attributes (settings) configured for this ODBC driver.
		/// </summary>
		[Category("Advanced")]
		[Description("Additional attributes (settings) configured for this ODBC driver.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ODBCAttributeCollection Attributes
		{
			get
			{
				return this._attributes;
			}
			set
			{
				// The comparison is by reference, so assigning a different collection with the
				// same contents still counts as a change. Assigning null is allowed and leaves
				// Attributes null.
				if (value != this._attributes)
				{
					this._attributes = value;
					this.shouldSerializeAttributes = true;
				}
			}
		}
		#endregion

		#region Serialize methods
		#pragma warning disable 1591

		public bool ShouldSerializeName()
		{
			return this.shouldSerializeName;
		}

		public bool ShouldSerializeDriverFile()
		{
			return this.shouldSerializeDriverFile;
		}

		public bool ShouldSerializeSetupFile()
		{
			return this.shouldSerializeSetupFile;
		}

		public bool ShouldSerializeAttributes()
		{
			return this.shouldSerializeAttributes;
		}
		#endregion
	}
	#endregion

	#region App Path object
	/// <summary>
	/// This class is used to manage <see cref="AppPath" /> objects in a <see cref="PropertyGrid" />.
	/// </summary>
	public class ObjAppPath : GridObject
	{
		/// <summary>
		/// Creates a new <see cref="Cylerio.ObleNix.UI.ObjAppPath" /> instance.
		/// </summary>
		public ObjAppPath()
		{
		}

		#region Backing variables
		private string _filename;
		private string _path;
		private bool shouldSerializeFileName = false;
		private bool shouldSerializePath = false;
		#endregion

		#region Properties
		/// <summary>
		/// The name of a file installed by this component.
		/// </summary>
		[FriendlyDisplayName("Filename")]
		[Editor(typeof(FormattedTextTypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(FormattedTextTypeConverter))]
		[Category("App Path Properties")]
		[Description("The name of a file installed by this component.")]
		public string FileName
		{
			get
			{
				return this._filename;
			}
			set
			{
				if (value != this._filename)
				{
					// A file name is required.
					if(value == null || value.Length <= 0) throw new ArgumentNullException("FileName", "Value cannot be null.");
					this._filename = value;
					this.shouldSerializeFileName = true;
				}
			}
		}

		/// <summary>
		/// A path or a semicolon-separated set of paths to search. You should reference a directory variable or else make sure the path ends with a backslash ('\').
		/// </summary>
		[Editor(typeof(FormattedTextTypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(FormattedTextTypeConverter))]
		[Category("App Path Properties")]
		[Description(@"A path or a semicolon-separated set of paths to search. You should reference a directory variable or else make sure the path ends with a backslash ('\').")]
		public string Path
		{
			get
			{
				return this._path;
			}
			set
			{
				if (value != this._path)
				{
					// Any string, including null or empty, is accepted; the trailing-backslash
					// advice in the description is not checked.
					this._path = value;
					this.shouldSerializePath = true;
				}
			}
		}
		#endregion

		#region Serialize methods
		#pragma warning disable 1591

		public bool ShouldSerializeFileName()
		{
			return this.shouldSerializeFileName;
		}

		public bool ShouldSerializePath()
		{
			return this.shouldSerializePath;
		}
		#endregion
	}
	#endregion
}
