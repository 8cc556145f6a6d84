/*
 * Groups the three settings objects that make up one build configuration: the main configuration,
 * the bootstrapper and the distribution media. Each is shown in a property grid as an expandable
 * node. The constructor creates all three and each setter rejects null, so the getters never
 * return null. A setter that stores a different instance raises a flag, and the matching
 * ShouldSerialize method returns that flag, which System.ComponentModel finds by name. Editing
 * fields inside a child object through the grid does not replace the object, so those edits leave
 * the flags false.
 */
using System;
using System.ComponentModel;

using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Information about a build configuration.
	/// </summary>
	[Serializable]
	public class ObjBuildCfg : GridObject
	{
		#region Fields

		ObjMainCfg _maincfg;
		ObjBootStrap _bootstrap;
		ObjMedia _media;

		/// <summary>
		/// These flags are kept out of binary serialization, so a deserialized object starts with
		/// all three false.
		/// </summary>
		[NonSerialized] bool
			shouldSerializeMainCfg,
			shouldSerializeBootStrap,
			shouldSerializeMedia;

		#endregion

		#region Construction

		public ObjBuildCfg()
		{
			_bootstrap = new ObjBootStrap();
			_maincfg = new ObjMainCfg();
			_media = new ObjMedia();
		}

		#endregion

		#region Properties

		[Category("Build Configuration")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Description("The properties of the build configuration.")]
		[FriendlyDisplayName("Main configuration")]
		public ObjMainCfg MainCfg
		{
			get { return _maincfg; }
			set
			{
				// Compares references, so assigning the same instance neither sets the flag nor
				// throws.
				if(value == _maincfg) return; // ignore identical values

				// 2004-05-02: Ensure we have a value
				if(value == null)
					throw new ArgumentNullException("MainCfg", 
						"Value cannot be null.");

				_maincfg = value;
				shouldSerializeMainCfg = true;
			}
		}

		[Category("Build Configuration")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Description("The properties of the boot strapper.")]
		[FriendlyDisplayName("Boot strapper")]
		public ObjBootStrap BootStrap
		{
			get { return _bootstrap; }
			set
			{
				if(value == _bootstrap) return; // ignore identical values

				// 2004-05-02: Ensure we have a value
				if(value == null)
					throw new ArgumentNullException("BootStrap", 
						"Value cannot be null.");

				_bootstrap = value;
				shouldSerializeBootStrap = true;
			}
		}

		[Category("Build Configuration")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Description("The properties of the distribution media.")]
		[FriendlyDisplayName("Distribution media")]
		public ObjMedia Media
		{
			get { return _media; }
			set
			{
				if(value == _media) return; // ignore identical values

				// 2004-05-02: Ensure we have a value
				if(value == null)
					throw new ArgumentNullException("Media", 
						"Value cannot be null.");

				_media = value;
				shouldSerializeMedia = true;
			}
		}

		#endregion

		#region Serialization

		public bool ShouldSerializeMainCfg()
		{
			return shouldSerializeMainCfg;
		}

		public bool ShouldSerializeBootStrap()
		{
			return shouldSerializeBootStrap;
		}

		public bool ShouldSerializeMedia()
		{
			return shouldSerializeMedia;
		}

		#endregion
	}
}
