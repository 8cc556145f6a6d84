/*
 * Property-grid object for a COM AppId registration: the AppId GUID plus the string and integer
 * values written beneath its registry key. Every property follows one pattern: its setter stores a
 * value only when it differs from the current one, then raises a private flag, and the paired
 * ShouldSerialize method returns that flag. By the component-model ShouldSerializeX convention,
 * the grid and designer serialization treat only changed properties as non-default. Only AppId
 * validates its input.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;
using Cylerio.ObleNix.Converters;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	public class ObjAppId : GridObject
	{
		private Guid _appid;
		private string _remoteservername;
		private string _localservice;
		private string _serviceparameters;
		private string _dllsurrogate;
		private int _activateatstorage;
		private int _runasinteractiveuser;
		/// <summary>
		/// One flag per property. Each is only ever set to true, by its setter, so a property
		/// edited back to its initial value still counts as set.
		/// </summary>
		private bool shouldSerializeAppId;
		private bool shouldSerializeRemoteServerName;
		private bool shouldSerializeLocalService;
		private bool shouldSerializeServiceParameters;
		private bool shouldSerializeDllSurrogate;
		private bool shouldSerializeActivateAtStorage;
		private bool shouldSerializeRunAsInteractiveUser;

		public ObjAppId()
		{
		}

		[Category("AppId Properties")]
		[Description("This contains the AppId value that will be written under the CLSID and creates the AppId GUID key under HKCR\\AppId.")]
		[Editor(typeof(GuidTypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(GuidTypeConverter))]
		public Guid AppId
		{
			get
			{
				return _appid;
			}
			// Guid.Empty is rejected, but only after the inequality check. A fresh object already
			// holds Guid.Empty, so assigning it again returns silently, while assigning it after a
			// real GUID throws ArgumentNullException. Once set, AppId can change to another GUID
			// but never back to empty.
			set
			{
				if ( value != _appid )
				{
					if (value.Equals(Guid.Empty))
					{
						throw new ArgumentNullException("AppId", "Value cannot be null.");
					}
					_appid = value;
					shouldSerializeAppId = true;
				}
			}
		}

		[Category("AppId Properties")]
		[Description("This contains the value of RemoteServerName=<xxxx> that will be written under HKCR\\AppID\\{AppID}\\ .")]
		[FriendlyDisplayName("Remote server name")]
		[Editor(typeof(FormattedTextTypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(FormattedTextTypeConverter))]
		public string RemoteServerName
		{
			get
			{
				return _remoteservername;
			}
			// Same change-then-flag pattern as the other setters. Null is accepted, and assigning
			// null to a fresh object leaves the flag false because the field starts null.
			set
			{
				if ( value != _remoteservername )
				{
					_remoteservername = value;
					shouldSerializeRemoteServerName = true;
				}
			}
		}

		[Category("AppId Properties")]
		[Description("This contains the value of LocalService that will be written under HKCR\\AppID\\{<appid>} LocalService=<xxx>.")]
		[FriendlyDisplayName("Local service")]
		public string LocalService
		{
			get
			{
				return _localservice;
			}
			set
			{
				if ( value != _localservice )
				{
					_localservice = value;
					shouldSerializeLocalService = true;
				}
			}
		}

		[Category("AppId Properties")]
		[Description("This contains the value of ServiceParameters that will be written under HKCR\\AppID\\{appid>} ServiceParameters.")]
		[FriendlyDisplayName("Service parameters")]
		public string ServiceParameters
		{
			get
			{
				return _serviceparameters;
			}
			set
			{
				if ( value != _serviceparameters )
				{
					_serviceparameters = value;
					shouldSerializeServiceParameters = true;
				}
			}
		}

		[Category("AppId Properties")]
		[Description("This contains the value of DllSurrogate that will be written under HKCR\\AppId\\{<appid>} DllSurrogate=<xxx>. If this is present it will typically be an empty string.")]
		[FriendlyDisplayName("DLL surrogate")]
		public string DllSurrogate
		{
			get
			{
				return _dllsurrogate;
			}
			set
			{
				if ( value != _dllsurrogate )
				{
					_dllsurrogate = value;
					shouldSerializeDllSurrogate = true;
				}
			}
		}

		[Category("AppId Properties")]
		[Description("This contains the value of ActivateAtStorage that will be written under HKCR\\AppID\\{<appid>} ActivateAtStorage=Y.")]
		[FriendlyDisplayName("Activate at storage")]
		public int ActivateAtStorage
		{
			get
			{
				return _activateatstorage;
			}
			// Stored as an int with no range check. Assigning 0 to a fresh object does nothing
			// because the field already defaults to 0, so the flag stays false.
			set
			{
				if ( value != _activateatstorage )
				{
					_activateatstorage = value;
					shouldSerializeActivateAtStorage = true;
				}
			}
		}

		[Category("AppId Properties")]
		[Description("This contains the value of RunAsInteractiveUser that will be written under HKCR\\AppID\\{appid>} RunAs=Interactive User.")]
		[FriendlyDisplayName("Run as interactive user")]
		public int RunAsInteractiveUser
		{
			get
			{
				return _runasinteractiveuser;
			}
			set
			{
				if ( value != _runasinteractiveuser )
				{
					_runasinteractiveuser = value;
					shouldSerializeRunAsInteractiveUser = true;
				}
			}
		}

		#region Should Serialize Methods

		/// <summary>
		/// Found by name through the component-model ShouldSerialize convention; returning false
		/// makes the property grid treat AppId as default.
		/// </summary>
		public bool ShouldSerializeAppId()
		{
			return shouldSerializeAppId;
		}

		public bool ShouldSerializeRemoteServerName()
		{
			return shouldSerializeRemoteServerName;
		}

		public bool ShouldSerializeLocalService()
		{
			return shouldSerializeLocalService;
		}

		public bool ShouldSerializeServiceParameters()
		{
			return shouldSerializeServiceParameters;
		}

		public bool ShouldSerializeDllSurrogate()
		{
			return shouldSerializeDllSurrogate;
		}

		public bool ShouldSerializeActivateAtStorage()
		{
			return shouldSerializeActivateAtStorage;
		}

		public bool ShouldSerializeRunAsInteractiveUser()
		{
			return shouldSerializeRunAsInteractiveUser;
		}

		#endregion
	}
}
