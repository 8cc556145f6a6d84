/*
 * Describes one service control entry as grid-editable properties: the service name, which of
 * start, stop and delete to perform at install and at uninstall, the start arguments, and whether
 * to wait. Every property follows one pattern: a setter that acts only on a changed value stores
 * it and raises a private flag, and the matching ShouldSerialize method reports that flag to the
 * component model. The empty constructor leaves every bool false, both strings null and every flag
 * false. Name and Arguments are edited through the formatted text editor and converter.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Converters;

namespace Cylerio.ObleNix.UI
{
	public class ObjSvcControl : GridObject
	{
		private string _name;
		private bool _startservice;
		private bool _stopservice;
		private bool _deleteservice;
		private bool _startserviceuninstall;
		private bool _stopserviceuninstall;
		private bool _deleteserviceuninstall;
		private string _arguments;
		private bool _waitforcompletion;

		/// <summary>
		/// Each flag stays false until its setter receives a value different from the stored one.
		/// After that it stays true, since nothing resets it.
		/// </summary>
		private bool shouldSerializeName = false;
		private bool shouldSerializeStartService = false;
		private bool shouldSerializeStopService = false;
		private bool shouldSerializeDeleteService = false;
		private bool shouldSerializeStartServiceUninstall = false;
		private bool shouldSerializeStopServiceUninstall = false;
		private bool shouldSerializeDeleteServiceUninstall = false;
		private bool shouldSerializeArguments = false;
		private bool shouldSerializeWaitForCompletion = false;
		
		/// <summary>
		/// Nothing is initialised here, so a new entry performs no operation and has no name until
		/// the grid sets them.
		/// </summary>
		public ObjSvcControl() {}

		[
		TypeConverter(typeof(FormattedTextTypeConverter)),
		Editor(typeof(FormattedTextTypeEditor), typeof(UITypeEditor)),
		Category("Service Properties"),
		Description("The name of the service to control.")
		]
		public string Name
		{
			get { return _name; }
			set
			{
				// Assigning the current value does nothing. Setting null on a fresh object matches
				// the null field and so neither throws nor flags, while an empty string throws.
				if (value != _name)
				{
					if (value == null || value.Length <= 0)
						throw new ArgumentNullException("Name", "Value cannot be null.");
				
					_name = value;
					shouldSerializeName = true;
				}
			}
		}

		[
		FriendlyDisplayName("Start service"),
		Category("Service Properties"),
		Description("Starts the service.")
		]
		public bool StartService
		{
			get { return _startservice; }
			// The six operation properties are independent of one another. Nothing here stops
			// start, stop and delete from all being set together, or at both install and
			// uninstall.
			set 
			{
				if (value != _startservice)
				{
					_startservice = value;
					shouldSerializeStartService = true;
				}
			}
		}

		[
		FriendlyDisplayName("Stop service"),
		Category("Service Properties"),
		Description("Stops the service.")
		]
		public bool StopService
		{
			get { return _stopservice; }
			set 
			{
				if (value != _stopservice)
				{
					_stopservice = value;
					shouldSerializeStopService = true;
				}
			}
		}

		[
		FriendlyDisplayName("Delete service"),
		Category("Service Properties"),
		Description("Deletes the service.")
		]
		public bool DeleteService
		{
			get { return _deleteservice; }
			set 
			{
				if (value != _deleteservice)
				{
					_deleteservice = value;
					shouldSerializeDeleteService = true;
				}
			}
		}

		[
		FriendlyDisplayName("Start service at uninstall"),
		Category("Service Properties"),
		Description("Starts the service at uninstall.")
		]
		public bool StartServiceUninstall
		{
			get { return _startserviceuninstall; }
			set 
			{
				if (value != _startserviceuninstall)
				{
					_startserviceuninstall = value;
					shouldSerializeStartServiceUninstall = true;
				}
			}
		}

		[
		FriendlyDisplayName("Stop service at uninstall"),
		Category("Service Properties"),
		Description("Stops the service at uninstall.")
		]
		public bool StopServiceUninstall
		{
			get { return _stopserviceuninstall; }
			set 
			{
				if (value != _stopserviceuninstall)
				{
					_stopserviceuninstall = value;
					shouldSerializeStopServiceUninstall = true;
				}
			}
		}

		[
		FriendlyDisplayName("Delete service at uninstall"),
		Category("Service Properties"),
		Description("Deletes the service at uninstall.")
		]
		public bool DeleteServiceUninstall
		{
			get { return _deleteserviceuninstall; }
			set 
			{
				if (value != _deleteserviceuninstall)
				{
					_deleteserviceuninstall = value;
					shouldSerializeDeleteServiceUninstall = true;
				}
			}
		}

		[
		Editor(typeof(FormattedTextTypeEditor), typeof(UITypeEditor)),
		TypeConverter(typeof(FormattedTextTypeConverter)),
		Category("Service Properties"),
		Description("A list of arguments for starting services. The arguments are separated by null characters [~]. For example, the list of arguments One, Two, and Three are listed as: One[~]Two[~]Three.")
		]
		public string Arguments
		{
			get { return _arguments; }
			set
			{
				// Unlike Name, this setter accepts null or an empty string, so the arguments can
				// be cleared. The [~] separators described above are stored as typed and are not
				// split here.
				if (value != _arguments)
				{
					_arguments = value;
					shouldSerializeArguments = true;
				}
			}
		}

		[
		FriendlyDisplayName("Wait for completion"),
		Category("Service Properties"),
		Description("Should the installer wait until the service actually completes before proceeding? This implies that the event is critical to the install, and that if the event fails the resulting error cannot be ignored.")
		]
		public bool WaitForCompletion
		{
			get { return _waitforcompletion; }
			set
			{
				if (value != _waitforcompletion)
				{
					_waitforcompletion = value;
					shouldSerializeWaitForCompletion = true;
				}
			}
		}

		/// <summary>
		/// The component model calls these by naming convention to decide what to persist. A flag
		/// that is true stays true even after a value is set back to false or null.
		/// </summary>
		public bool ShouldSerializeName() { return shouldSerializeName; }
		public bool ShouldSerializeStartService() { return shouldSerializeStartService; }
		public bool ShouldSerializeStopService() { return shouldSerializeStopService; }
		public bool ShouldSerializeDeleteService() { return shouldSerializeDeleteService; }
		public bool ShouldSerializeStartServiceUninstall() { return shouldSerializeStartServiceUninstall; }
		public bool ShouldSerializeStopServiceUninstall() { return shouldSerializeStopServiceUninstall; }
		public bool ShouldSerializeDeleteServiceUninstall() { return shouldSerializeDeleteServiceUninstall; }
		public bool ShouldSerializeArguments() { return shouldSerializeArguments; }
		public bool ShouldSerializeWaitForCompletion() { return shouldSerializeWaitForCompletion; }
	}
}
