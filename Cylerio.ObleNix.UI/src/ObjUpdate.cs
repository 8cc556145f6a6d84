/*
 * Holds the metadata of one downloadable update so it can be edited in a property grid: display
 * texts, target version, download location, product and upgrade codes, and two sequence numbers.
 * Each property pairs a backing field with a private flag. A setter acts only when the new value
 * differs from the stored one; it validates where needed, stores the value and raises the flag.
 * The matching ShouldSerialize methods return those flags for the designer to read by name.
 * Nothing in the class clears a flag, so a property once changed stays marked even if it is later
 * set back to its default.
 */
namespace Cylerio.ObleNix.UI
{
	#region System Namespaces

	using System;

	using System.ComponentModel;
	using System.Drawing.Design;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;

	using Cylerio.ObleNix.Library;
	using Cylerio.ObleNix.Converters;

	#endregion System Namespaces

	/// <summary>
	/// Grid object for one downloadable update. Each property serializes only after it has been set
	/// to a new value, so untouched defaults are left out of saved output.
	/// </summary>
	public class ObjUpdate : Library.GridObject
	{
		#region Member Variables

		/// <summary>
		/// The localized fields start as null, so their getters return null until a setter has run.
		/// </summary>
		Library.LocalizableString _friendlyname;
		string _productversion;
		Library.LocalizableString _releasedate;
		Library.LocalizableString _description;
		Library.LocalizableString _size;
		string _downloadurl;
		/// <summary>
		/// The Guid fields start as Guid.Empty and the int fields as 0, so assigning these defaults
		/// to a fresh object changes nothing and leaves the matching flags false.
		/// </summary>
		Guid _productcode;
		Guid _upgradecode;
		int _requiredsequence;
		int _sequence;

		/// <summary>
		/// Each flag is set only by its own property's setter and read only by its ShouldSerialize
		/// method.
		/// </summary>
		private bool shouldSerializeFriendlyName;
		private bool shouldSerializeProductVersion;
		private bool shouldSerializeReleaseDate;
		private bool shouldSerializeDescription;
		private bool shouldSerializeSize;
		private bool shouldSerializeDownloadURL;
		private bool shouldSerializeProductCode;
		private bool shouldSerializeUpgradeCode;
		private bool shouldSerializeRequiredSequence;
		private bool shouldSerializeSequence;

		#endregion Member Variables

		#region Constructors

		/// <summary>
		/// The constructor sets nothing, so every ShouldSerialize method returns false on a new
		/// object.
		/// </summary>
		public ObjUpdate()
		{
		}
		#endregion Constructors

		#region Public Properties

		[
			FriendlyDisplayNameAttribute("Display name"),
			Editor(typeof(LocalizedTextTypeEditor), typeof(UITypeEditor)),
			TypeConverter(typeof(LocalizedTextTypeConverter)),
			Category("Update Properties"),
			Description("The name of this update, shown to the user.")
		]
		public Library.LocalizableString FriendlyName
		{
			get { return _friendlyname; }
			set
			{
				// The comparison guards both the validation and the flag, so assigning the current
				// value again neither throws nor marks the property.
				if(_friendlyname != value)
				{
					// value.Text is read before any null check, so assigning a null
					// LocalizableString throws NullReferenceException rather than
					// ArgumentNullException. The same holds for the other localized properties
					// except Description.
					if(null == value.Text || 0 == value.Text.Length)
					{
						throw new ArgumentNullException("FriendlyName", "This value cannot be null.");
					}
					// The value is stored only after validation passes, so a rejected value leaves
					// both the previous value and the flag untouched.
					_friendlyname = value;
					shouldSerializeFriendlyName = true;
				}
			}
		}
		
		[
			FriendlyDisplayNameAttribute("Product version"),
			Category("Update Properties"),
			Description("The version to which this update will upgrade the product.")
		]
		public string ProductVersion
		{
			get { return _productversion; }
			set
			{
				// On a new object the field is null, so assigning null does nothing, while
				// assigning an empty string passes this test and then fails parsing.
				if(_productversion != value)
				{
					// Parsed only to validate the format; an invalid string such as "1.x" throws
					// here, leaving the stored version unchanged. The parsed value is not kept.
					Version v = new Version(value);
					// Version needs at least a major and a minor part, so "2.1" is stored but "2"
					// throws before reaching this line.
					_productversion = value;
					shouldSerializeProductVersion = true;
				}
			}
		}

		[
			FriendlyDisplayNameAttribute("Release date"),
			Editor(typeof(LocalizedTextTypeEditor), typeof(UITypeEditor)),
			TypeConverter(typeof(LocalizedTextTypeConverter)),
			Category("Update Properties"),
			Description("The date when this update was officially released.")
		]
		public Library.LocalizableString ReleaseDate
		{
			get { return _releasedate; }
			set
			{
				if(_releasedate != value)
				{
					if(null == value.Text || 0 == value.Text.Length)
					{
						throw new ArgumentNullException("ReleaseDate", "This value cannot be null.");
					}
					_releasedate = value;
					shouldSerializeReleaseDate = true;
				}
			}
		}

		[
			Editor(typeof(LocalizedTextTypeEditor), typeof(UITypeEditor)),
			TypeConverter(typeof(LocalizedTextTypeConverter)),
			Category("Update Properties"),
			Description("A brief description of what's new in this update.")
		]
		public Library.LocalizableString Description
		{
			get { return _description; }
			set
			{
				// Description alone accepts empty text.
				if (_description != value)
				{
					// Because Text is never read here, a null value is stored like any other
					// differing value.
					_description = value;
					shouldSerializeDescription = true;
				}
			}
		}

		[
			FriendlyDisplayNameAttribute("Download size"),
			Editor(typeof(LocalizedTextTypeEditor), typeof(UITypeEditor)),
			TypeConverter(typeof(LocalizedTextTypeConverter)),
			Category("Update Properties"),
			Description("The download size of this update, including unit of measurement. Example: 3.8 MB")
		]
		public Library.LocalizableString Size
		{
			get { return _size; }
			set
			{
				if(_size != value)
				{
					if(null == value.Text || 0 == value.Text.Length)
					{
						throw new ArgumentNullException("Size", "This value cannot be null.");
					}
					_size = value;
					shouldSerializeSize = true;
				}
			}
		}

		[
			FriendlyDisplayNameAttribute("Download URL"),
			Category("Update Properties"),
			Description("The location on the web where this update's installer will be downloaded from. This should be an HTTP location. The http:// prefix is required. The file specified at this location must be a self-extracting executable file.")
		]
		public string DownloadURL
		{
			get { return _downloadurl; }
			set
			{
				if(_downloadurl != value)
				{
					// Only null and empty are rejected; the text is stored as given, and its form
					// is not checked.
					if(null == value || 0 == value.Length)
					{
						throw new ArgumentNullException("DownloadURL", "This value cannot be null.");
					}
					_downloadurl = value;
					shouldSerializeDownloadURL = true;
				}
			}
		}

		[
			FriendlyDisplayNameAttribute("Product code"),
			Category("Update Properties"),
			Description("The product code of this update's MSI file. If this update is an MSP file, this is the product code of the updated installation. If this is a minor update, this code should be the same as the product code of the product for which it is intended.")
		]
		public Guid ProductCode
		{
			get { return _productcode; }
			set
			{
				if(_productcode != value)
				{
					// Guid.Empty is a legal value; setting it marks the field for serialization,
					// though only when it differs from the current value.
					_productcode = value;
					shouldSerializeProductCode = true;
				}
			}
		}

		[
			FriendlyDisplayNameAttribute("Upgrade code"),
			Category("Update Properties"),
			Description("The upgrade code of this update's MSI file. If this update is an MSP file, this is the upgrade code of the updated installation. This upgrade code matches the upgrade code of the product for which this update is intended. If this is a major upgrade, only the upgrade code must match. If this is a minor update, the upgrade codes and the product codes of the original and updated installations must match.")
		]
		public Guid UpgradeCode
		{
			get { return _upgradecode; }
			set
			{
				// This follows the same rule as ProductCode: only a Guid that differs from the
				// stored one is kept and flagged.
				if(_upgradecode != value)
				{
					_upgradecode = value;
					shouldSerializeUpgradeCode = true;
				}
			}
		}

		/// <summary>
		/// There is no range check, so negative sequence numbers are accepted.
		/// </summary>
		[
			FriendlyDisplayNameAttribute("Required sequence"),
			Category("Update Properties"),
			Description("The Cylerio Updater sequence number of the installation for which this update is intended. For an MSP update, this is the sequence number of the original installation. If this update is intended for more than one installation, this sequence number must be taken from the oldest applicable installation. This value is ignored when this is a major upgrade (product codes differ).")
		]
		public int RequiredSequence
		{
			get { return _requiredsequence; }
			set
			{
				// On a new object this holds 0, so RequiredSequence = 0 does nothing, while
				// RequiredSequence = 3 stores 3 and sets the flag; a later RequiredSequence = 0
				// stores 0, but the flag stays true.
				if(_requiredsequence != value)
				{
					_requiredsequence = value;
					shouldSerializeRequiredSequence = true;
				}
			}
		}

		[
			FriendlyDisplayNameAttribute("Update sequence"),
			Category("Update Properties"),
			Description("The Cylerio Updater sequence number of the installation contained in this update. If this is an MSP file, this sequence number should be taken from the updated installation. This value is ignored when this is a major upgrade (product codes differ).")
		]
		public int Sequence
		{
			get { return _sequence; }
			set
			{
				// Sequence and RequiredSequence are stored independently; nothing here compares
				// one with the other.
				if(_sequence != value)
				{
					_sequence = value;
					shouldSerializeSequence = true;
				}
			}
		}
		#endregion Public Properties

		#region Methods
		/// <summary>
		/// Property-grid naming convention: ShouldSerializeX tells the designer whether X is stored
		/// and shown in bold as changed.
		/// </summary>
		public bool ShouldSerializeFriendlyName()
		{
			// This becomes true on the first differing assignment and then stays true for the life
			// of the object.
			return shouldSerializeFriendlyName;
		}

		public bool ShouldSerializeProductVersion()
		{
			// When true, the stored string has parsed as a Version at least once, because the flag
			// is set only after parsing succeeds.
			return shouldSerializeProductVersion;
		}

		public bool ShouldSerializeReleaseDate()
		{
			return shouldSerializeReleaseDate;
		}

		public bool ShouldSerializeDescription()
		{
			// This can be true while the stored description is null or empty, since that setter
			// does no validation.
			return shouldSerializeDescription;
		}

		public bool ShouldSerializeSize()
		{
			return shouldSerializeSize;
		}

		public bool ShouldSerializeDownloadURL()
		{
			// When true, a non-empty URL is stored, because null and empty strings throw before
			// the flag is set.
			return shouldSerializeDownloadURL;
		}

		public bool ShouldSerializeProductCode()
		{
			return shouldSerializeProductCode;
		}

		public bool ShouldSerializeUpgradeCode()
		{
			return shouldSerializeUpgradeCode;
		}

		public bool ShouldSerializeRequiredSequence()
		{
			// This and ShouldSerializeSequence report changes from 0 only, not whether the number
			// is meaningful for a major upgrade.
			return shouldSerializeRequiredSequence;
		}

		public bool ShouldSerializeSequence()
		{
			return shouldSerializeSequence;
		}
		#endregion Methods
	}
}
