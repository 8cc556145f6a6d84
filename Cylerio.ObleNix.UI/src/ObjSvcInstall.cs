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
	public class ObjSvcInstall : GridObject
	{
		/// <summary>
		/// Name is the one service property that cannot be emptied through the grid; every other
		/// string property here accepts null or an empty string.
		/// </summary>
		string _name;

        /// <summary>
        /// This gives the service name to install. The name has a maximum length of 256 characters.
        /// The service control manager database preserves the case of the characters in the service name,
        /// but comparisons of service names are case insensitive. Forward-slash (/) and back-slash (\)
        /// are invalid service name characters.
        /// </summary>
		[Category("Service Properties"),
		Description("This gives the service name to install. The name has a maximum length of 256 characters. The service control manager database preserves the case of the characters in the service name, but comparisons of service names are case insensitive. Forward-slash (/) and back-slash (\\) are invalid service name characters."),
		Editor(typeof(FormattedTextTypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
		TypeConverter(typeof(FormattedTextTypeConverter))]
		public string Name
		{
			get{return _name;}
			set
			{
				// The change test runs before validation, so assigning the current value never
				// throws and never marks the property. While the name is still unset, assigning
				// null is a no-op because null equals null.
				if (value != _name)
				{
					// Length <= 0 treats the empty string like null, so both raise
					// ArgumentNullException for "Name".
					if(value == null || value.Length <= 0)
						throw new ArgumentNullException("Name", "Value cannot be null.");
					_name = value;
                    // The flag is raised on the first real change and never lowered, so restoring
                    // the earlier value still reports the property as set.
                    this.shouldSerializeName = true;
				}
			}
		}

		// This is the localizable string that user interface programs use to identify the service. 
		// The DisplayName field has a maximum length of 256 characters. The service control manager 
		// preserves the case of the display name, but display name comparisons are case insensitive.
		LocalizableString _displayname;

		[Category("Service Properties"),
		Description("This is the localizable string that user interface programs use to identify the service. The display name has a maximum length of 256 characters. The service control manager preserves the case of the display name, but display name comparisons are case insensitive."),
		Editor(typeof(LocalizedFormattedTextTypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
		TypeConverter(typeof(LocalizedFormattedTextTypeConverter)),
		FriendlyDisplayName("Display name")]
		public LocalizableString DisplayName
		{
			get{return _displayname;}
			set
			{
				if (value != _displayname)
				{
					_displayname = value;
					shouldSerializeDisplayName = true;
				}
			}
		}
	
		// This specifies the type of service.
		EnmSvcType _servicetype;

		[Category("Service Properties"),
		Description("This specifies the type of service."),
		TypeConverter(typeof(EnumDescConverter)),
		FriendlyDisplayName("Service type")]
		public EnmSvcType ServiceType
		{
			get{return _servicetype;}
			set
			{
				// Fields start at their type defaults, so on a fresh object choosing the enum
				// value 0 changes nothing and leaves the property unmarked.
				if (value != _servicetype)
				{
					_servicetype = value;
					shouldSerializeServiceType = true;
				}
			}
		}

		// Set to TRUE if this is a Win32 service that can interact with the desktop. 
		bool _interactswithdesktop;

		[Category("Service Properties"),
		Description("Specifies a Win32 service that interacts with the desktop."),
		FriendlyDisplayName("Interact with desktop")]
		public bool InteractsWithDesktop
		{
			get{return _interactswithdesktop;}
			set
			{
				// The same holds for the bool properties: assigning false to a fresh object is a
				// no-op, and only true marks the property. Once it has been changed, the flag
				// stays set.
				if (value != _interactswithdesktop)
				{
					_interactswithdesktop = value;
					shouldSerializeInteractsWithDesktop = true;
				}
			}
		}

		//	Set to TRUE if Windows Installer should fail and roll back the installation if the service installation fails.
		bool _serviceisvital;

		[Category("Service Properties"),
		Description("Specifies that the installation should not continue if an error occurs while installing this service."),
		FriendlyDisplayName("Service is vital")]
		public bool ServiceIsVital
		{
			get{return _serviceisvital;}
			set
			{
				if (value != _serviceisvital)
				{
					_serviceisvital = value;
					shouldSerializeServiceIsVital = true;
				}
			}
		}

		// Indicates whether this service should be started by the system, or by the installer.
		EnmStartType _starttype;

		[Category("Service Properties"),
		Description("Specifies when to start the service."),
		FriendlyDisplayName("Start type")]
		public EnmStartType StartType
		{
			get{return _starttype;}
			set
			{
				if (value != _starttype)
				{
					_starttype = value;
					shouldSerializeStartType = true;
				}
			}
		}

		// Specifies the action taken by the startup program if the service fails to start during startup. 
		// These values affect the ServiceControl StartService events for installed services.
		EnmErrCtl _errorcontrol;

        [Category("Service Properties"),
		Description("Specifies the action taken by the startup program if the service fails to start during startup. These values affect the ServiceControl StartService events for installed services."),
		FriendlyDisplayName("Error control")]
        public EnmErrCtl ErrorControl
		{
			get{return _errorcontrol;}
			set
			{
				if (value != _errorcontrol)
				{
					_errorcontrol = value;
					shouldSerializeErrorControl = true;
				}
			}
		}

		// This is the name of the load ordering group of which this service is a member. 
		// If the service is not a member of a group, then leave this field blank.
		string _loadordergroup;

		[Category("Service Properties"),
		Description("Names the load ordering group of which this service is a member. Leave this empty if the service does not belong to a group."),
		Editor(typeof(FormattedTextTypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
		TypeConverter(typeof(FormattedTextTypeConverter)),
		FriendlyDisplayName("Load ordering group")]
		public string LoadOrderGroup
		{
			get{return _loadordergroup;}
			set
			{
				// Null and the empty string count as different values here. Clearing a null group
				// to "" therefore marks the property, even though both leave the group blank.
				if (value != _loadordergroup)
				{
					_loadordergroup = value;
					shouldSerializeLoadOrderGroup = true;
				}
			}
		}

		// This is a list of names of services or load ordering groups that the system must start before 
		// this service. Separate names in the list by null characters ([~]). If the service has no 
		// dependencies, then leave this field blank. Use [~] to specify a null character. Dependency 
		// on a group means that this service can run if at least one member of the group is running 
		// after an attempt to start all members of the group.
		// For example, to require that the system start service1 and service2, before starting this service,
		// enter service1[~]service2[~][~] into the Dependencies field. The identifiers service1 and service2 
		// must be the name of the service that is already installed.
		// You must prefix group names with + so that they can be distinguished from a service name.
		// To require that the system start service1 and at least one member of the ordering group
		// MyGroup before starting the service listed in the ServiceInstall column,
		// enter service1[~]+MyGroup[~][~].
		string _dependencies;
		
        [Category("Service Properties"),
		Description("This is a list of names of services or load ordering groups that the system must start before this service. Separate names in the list by null characters ([~]). If the service has no dependencies, then leave this empty. Use [~] to specify a null character. Dependency on a group means that this service can run if at least one member of the group is running after an attempt to start all members of the group. For example, to require that the system start service1 and service2, before starting this service, enter service1[~]service2[~][~] into the Dependencies field. The identifiers service1 and service2 must be the name of the service that is already installed. You must prefix group names with + so that they can be distinguished from a service name. To require that the system start service1 and at least one member of the ordering group MyGroup before starting the service listed in the ServiceInstall column, enter service1[~]+MyGroup[~][~]."),
		Editor(typeof(FormattedTextTypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
		TypeConverter(typeof(FormattedTextTypeConverter))]
		public string Dependencies
		{
			get{return _dependencies;}
			set
			{
				// The text is stored exactly as typed. This setter neither parses nor checks the
				// [~] separators or the + group prefixes.
				if (value != _dependencies)
				{
					_dependencies = value;
					shouldSerializeDependencies = true;
				}
			}
		}

		// The service is logged on as the name given by this field. If the ServiceType value is SERVICE_WIN32_OWN_PROCESS, use an account name in the form DomainName\UserName. The service process will be logged on as this user. If the account belongs to the built-in domain, you may specify .\UserName. The LocalSystem account must be used if ServiceType is SERVICE_WIN32_SHARE_PROCESS. The LocalSystem account is used if this field is blank. Most services will leave this field blank.
		string _username;

		[Category("Service Properties"),
		Description("The service is logged on as the name given by this property. If the service type is OwnProcess use an account name in the form: DomainName\\UserName. If the account belongs to the built-in domain it is permitted to specify .\\UserName. The LocalSystem account must be used if the type of service is ShareProcess. The LocalSystem account is used if this field is empty and most services will therefore leave this field blank."),
		Editor(typeof(FormattedTextTypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
		TypeConverter(typeof(FormattedTextTypeConverter)),
		FriendlyDisplayName("Username")]
		public string UserName
		{
			get{return _username;}
			set
			{
				// The account is not compared with ServiceType here. The rule that ShareProcess
				// uses LocalSystem is not enforced at this point.
				if (value != _username)
				{
					_username = value;
					shouldSerializeUserName = true;
				}
			}
		}
	
		// This is the password to the account name in the UserName field. Note that the user must 
		// have permissions to log on as a service. The service has no password if the UserName is blank.
		// The UserName of LocalSystem is null, and therefore the password for in this instance is also null, 
		// so most services will leave this field blank.
		// Note that after deleting a service that was installed with a user name and password, the 
		// installer cannot rollback the service without first using a custom action to get the 
		// password. The installer can acquire all the necessary information about the service except 
		// the password, which is stored in a protected part of the system. The custom action acquires the 
		// password by prompting the user, reading a property from the database, or reading a file. 
		// The custom action must then call ChangeServiceConfig, to supply the password, before reinstalling
		// the service. With Windows Installer version 2.0 and later versions, the installer never writes 
		// the value entered into the Password field into the log file.
		string _password;

		[Category("Service Properties"),
		Description("This is the password to the account name in the UserName field. Note that the user must have permissions to log on as a service. The service has no password if the UserName is blank. The UserName of LocalSystem is null, and therefore the password for in this instance is also null, so most services will leave this field blank. Note that after deleting a service that was installed with a user name and password, the installer cannot rollback the service without first using a custom action to get the password. The installer can acquire all the necessary information about the service except the password, which is stored in a protected part of the system. The custom action acquires the password by prompting the user, reading a property from the database, or reading a file. The custom action must then call ChangeServiceConfig, to supply the password, before reinstalling the service. With Windows Installer version 2.0 and later versions, the installer never writes the value entered into the Password field into the log file."),
		Editor(typeof(Cylerio.ObleNix.Converters.FormattedTextTypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
		TypeConverter(typeof(Cylerio.ObleNix.Converters.FormattedTextTypeConverter))]
		public string Password
		{
			get{return _password;}
			set
			{
				if (value != _password)
				{
					_password = value;
					shouldSerializePassword = true;
				}
			}
		}

		// This contains any command line arguments or properties required by the service. 
		string _arguments;

		[Category("Service Properties"),
		Description("This contains any command line arguments or properties required to run the service."),
		Editor(typeof(FormattedTextTypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
		TypeConverter(typeof(FormattedTextTypeConverter))]
		public string Arguments
		{
			get{return _arguments;}
			set
			{
				if (value != _arguments)
				{
					_arguments = value;
					shouldSerializeArguments = true;
				}
			}
		}
	
		// This contains a localizable description for the service being configured. To delete a existing 
		// description enter [~] into this field. This results in a blank description for either a new or a 
		// existing service. Otherwise, if this field is left blank, then the installer 
		// uses the existing description of the service.
		LocalizableString _description;

		[Category("Service Properties"),
		Description("This contains a localizable description for the service being configured. If this is left blank the installer uses the existing description of the service if one exists. To erase an existing description enter \"[~]\" in this field. This results in a blank description for either a new or existing service."),
		Editor(typeof(LocalizedFormattedTextTypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
        TypeConverter(typeof(LocalizedFormattedTextTypeConverter))]
		public LocalizableString Description
		{
			get{return _description;}
			set
			{
				if (value != _description)
				{
					_description = value;
					shouldSerializeDescription = true;
				}
			}
		}

		/// <summary>
		/// The component model finds these methods by the name ShouldSerialize plus the property
		/// name. The property grid shows a value in bold when its method returns true. Renaming a
		/// property without renaming its method drops this check, and the grid falls back to its
		/// default rule.
		/// </summary>
		public bool ShouldSerializeName()					{ return this.shouldSerializeName; }
		public bool ShouldSerializeDisplayName()			{ return this.shouldSerializeDisplayName; }
		public bool ShouldSerializeServiceType()			{ return this.shouldSerializeServiceType; }
		public bool ShouldSerializeInteractsWithDesktop()	{ return this.shouldSerializeInteractsWithDesktop; }
		public bool ShouldSerializeServiceIsVital()			{ return this.shouldSerializeServiceIsVital; }
		public bool ShouldSerializeStartType()				{ return this.shouldSerializeStartType; }
		public bool ShouldSerializeErrorControl()			{ return this.shouldSerializeErrorControl; }
		public bool ShouldSerializeLoadOrderGroup()			{ return this.shouldSerializeLoadOrderGroup; }
		public bool ShouldSerializeDependencies()			{ return this.shouldSerializeDependencies; }
		public bool ShouldSerializeUserName()				{ return this.shouldSerializeUserName; }
		public bool ShouldSerializePassword()				{ return this.shouldSerializePassword; }
		public bool ShouldSerializeArguments()				{ return this.shouldSerializeArguments; }
		public bool ShouldSerializeDescription()   			{ return this.shouldSerializeDescription; }
		
		/// <summary>
		/// All flags start false, so a newly built object reports nothing to serialize until a
		/// property receives a value different from its field default.
		/// </summary>
		bool shouldSerializeName;
		bool shouldSerializeDisplayName;
		bool shouldSerializeServiceType;
		bool shouldSerializeInteractsWithDesktop;
		bool shouldSerializeServiceIsVital;
		bool shouldSerializeStartType;
		bool shouldSerializeErrorControl;
		bool shouldSerializeLoadOrderGroup;
		bool shouldSerializeDependencies;
		bool shouldSerializeUserName;
		bool shouldSerializePassword;
		bool shouldSerializeArguments;
		bool shouldSerializeDescription;
	}
}
