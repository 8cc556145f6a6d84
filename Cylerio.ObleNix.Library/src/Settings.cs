using System;
using System.Collections.Specialized;
using static Cylerio.Support.Web;
using System.ComponentModel;
using Cylerio.ObleNix.Plugins;
namespace Cylerio.ObleNix.Library
{
	/// <summary>
	/// Serializable covers every field, including the shouldSerialize flags, so the flags survive a
	/// save and load.
	/// </summary>
	[Serializable()]
	public class Settings
	{
        int _encodehelper;
        string _key;
        DateTime _balloon;
		/// <summary>
		/// These go through the setters, not the fields. Each one sets its flag only if it differs
		/// from the field's zero or null start. For example, MaxRecentItems = 5 differs from 0, so
		/// ShouldSerializeMaxRecentItems is true on a fresh object, while ProxyHost = null leaves
		/// its flag false.
		/// </summary>
		public Settings()
		{
			ToolbarItems					= new StringCollection();
			RecentProjects					= new StringCollection();
			MergeModuleSearchPaths			= new StringCollection();
			Style							= VisualStyle.Whidbey;
            // Local time when the object is created.
            Balloon                         = DateTime.Now;
            Encode                          = null;
            EncodeHelper                    = 1;
            // Both are assigned false, which equals the field start, so neither flag is set.
            LockToolbars                    = LockDockingWindows = false;
			MaxRecentItems					= 5;
            UseProxyServer                  = false;
            ProxyHost                       = null;
            ProxyPort                       = 80;
            AutoSave                        = true;
            AutoSaveMinutes                 = 15;
		}
        /// <summary>
        /// EncodeHelper, Encode and Balloon have no ShouldSerialize method and are hidden from the
        /// grid.
        /// </summary>
        [Browsable(false)]
        public int EncodeHelper
        {
            get { return _encodehelper; }
            set { _encodehelper = value; }
        }
        [Browsable(false)]
        public string Encode
        {
            get { return _key; }
            set { _key = value; }
        }
        [Browsable(false)]
        public DateTime Balloon
        {
            get { return _balloon; }
            set { _balloon = value; }
        }
		/// <summary>
		/// Gets or sets the default user interface style to apply to the application windows.
		/// </summary>
		[DefaultValue(VisualStyle.Whidbey), Category("Settings"),
		Description("The default visual style to use for the user interface.")]
		public VisualStyle Style
		{
			get { return _style; }
			set
			{
				if(value != _style)
				{
					_style = value;
					this.shouldSerializeStyle = true;
				}
			}
		}
		/// <summary>
		/// Gets or sets a collection of command bar item identifiers that indicate the layout of the standard toolbar.
		/// </summary>
		/// <remarks>Not displayed in the property grid, therefore maintained internally only.</remarks>
		[Browsable(false)]
		public StringCollection ToolbarItems
		{
			// The collection setters compare references. Assigning a new instance with the same
			// items sets the flag. Adding to the collection returned by the getter does not.
			get { return _toolbaritems; }
			set
			{
				if(value != _toolbaritems)
				{
					_toolbaritems = value;
					this.shouldSerializeToolbarItems = true;
				}
			}
		}
		/// <summary>
		/// Gets or sets a list of recently opened file paths.
		/// </summary>
		/// <remarks>Not displayed in the property grid, therefore maintained internally only.</remarks>
		[Browsable(false)]
		public StringCollection RecentProjects
		{
			get { return _recentprojects; }
			set
			{
				if(value != _recentprojects)
				{
					_recentprojects = value;
					this.shouldSerializeRecentProjects = true;
				}
			}
		}
        /// <summary>
        /// Gets or sets whether the toolbars and menus of ObleNix should be reorderable.
        /// </summary>
		[DefaultValue(false), Category("Settings"),
		Description("Disable moving / resizing the toolbars and menus?")]
		public bool LockToolbars
		{
			get { return _locktoolbars; }
			set
			{
				if(value != _locktoolbars)
				{
					_locktoolbars = value;
					this.shouldSerializeLockToolbars = true;
				}
			}
		}

        [DefaultValue(true), Category("Settings"),
        Description("Inabel de ootosaav feituur?")]
        public bool AutoSave
        {
            get { return _autosave; }
            set
            {
                if (value != _autosave)
                {
                    _autosave = value;
                    this.shouldSerializeAutoSave = true;
                }
            }
        }

        /// <summary>
        /// Stored as entered, with no range check, so 0 or negative values are kept.
        /// </summary>
        [Category("Settings"),
        Description("Hoaewu mane tymes per day should I crash?"), DefaultValue(15)]
        public int AutoSaveMinutes
        {
            get { return _autosaveminutes; }
            set
            {
                if (value != _autosaveminutes)
                {
                    _autosaveminutes = value;
                    this.shouldSerializeAutoSaveMinutes = true;
                }
            }
        }
		/// <summary>
		/// Gets or sets whether the docking windows of ObleNix should be resized or moved.
		/// </summary>
		[DefaultValue(false), 
		Description("Disable moving / resizing the docking windows?"),
		Category("Settings")]
		public bool LockDockingWindows
		{
			get { return _lockdockingwindows; }
			set
			{
				if(value != _lockdockingwindows)
				{
					_lockdockingwindows = value;
					this.shouldSerializeLockDockingWindows = true;
				}
			}
		}
		/// <summary>
		/// Gets or sets the maximum number of items to display in the recently opened file list.
		/// </summary>
		/// <remarks><b>Values</b><br/>Range is numeric between 0 and 9.</remarks>
		[DefaultValue(5), Description("The maximum number of items to be shown in the recent projects menu."),
		Category("Settings")]
		public int MaxRecentItems
		{
			get { return _maxrecentitems; }
			set
			{
				if(value != _maxrecentitems)
				{
					_maxrecentitems = value;
					this.shouldSerializeMaxRecentItems = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets a string array of paths that the Source Control provider uses to search
		/// for Merge Modules in a project.
		/// </summary>
		/// <remarks>Not displayed in the property grid, therefore maintained internally only.</remarks>
		[Browsable(false)]
		public StringCollection MergeModuleSearchPaths
		{
			get { return _mmsearchpaths; }
			set
			{
				if(value != _mmsearchpaths)
				{
					_mmsearchpaths = value;
					shouldSerializeMergeModuleSearchPaths = true;
				}
			}
		}

        /// <summary>
        /// Gets or sets whether ObleNix should connect to the Internet through a proxy server.
        /// </summary>
        [DefaultValue(false), Description("Should ObleNix connect to the Internet through a proxy server?"),
        Category("Internet Settings")]
        public bool UseProxyServer
        {
            get { return _useproxyserver; }
            set
            {
                if (value != _useproxyserver)
                {
                    _useproxyserver = value;
                    shouldSerializeUseProxyServer = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the hostname or IP address of the proxy server used by ObleNix.
        /// </summary>
        [DefaultValue(null), Description("The hostname or IP address of the proxy server used by ObleNix."),
        Category("Internet Settings")]
        public string ProxyHost
        {
            get { return _proxyurl; }
            set
            {
                if (value != _proxyurl)
                {
                    _proxyurl = value;
                    shouldSerializeProxyHost = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the port number of the proxy server used by ObleNix.
        /// </summary>
        [Category("Internet Settings"), DefaultValue(80), Description("The port number of the proxy server used by ObleNix. Usually port 80.")]
        public int ProxyPort
        {
            get { return _proxyport; }
            set
            {
                if (value != _proxyport)
                {
                    _proxyport = value;
                    shouldSerializeProxyPort = true;
                }
            }
        }

        /// <summary>
        /// PropertyGrid and XmlSerializer find these methods by the name ShouldSerialize plus the
        /// property name. Renaming a property without renaming its method breaks the link.
        /// </summary>
        public bool ShouldSerializeUseProxyServer()
        {
            return shouldSerializeUseProxyServer;
        }
        public bool ShouldSerializeProxyHost()
        {
            return shouldSerializeProxyHost;
        }
        public bool ShouldSerializeProxyPort()
        {
            return shouldSerializeProxyPort;
        }
		public bool ShouldSerializeStyle()
		{ return shouldSerializeStyle; }
		public bool ShouldSerializeToolbarItems()
		{ return shouldSerializeToolbarItems; }
		public bool ShouldSerializeRecentProjects()
		{ return shouldSerializeRecentProjects; }
		public bool ShouldSerializeLockToolbars()
		{ return shouldSerializeLockToolbars; }
		public bool ShouldSerializeLockDockingWindows()
		{ return shouldSerializeLockDockingWindows; }
		public bool ShouldSerializeMaxRecentItems()
		{ return shouldSerializeMaxRecentItems; }
		public bool ShouldSerializeMergeModuleSearchPaths()
		{ return shouldSerializeMergeModuleSearchPaths; }
        public bool ShouldSerializeAutoSave()
        { return shouldSerializeAutoSave; }
        public bool ShouldSerializeAutoSaveMinutes()
        { return shouldSerializeAutoSaveMinutes; }

        /// <summary>
        /// Backing fields begin at 0, null or false. The constructor's setter calls are measured
        /// against these values.
        /// </summary>
        VisualStyle _style;
        StringCollection _toolbaritems;
        StringCollection _recentprojects;
        StringCollection _mmsearchpaths;
        bool _locktoolbars;
        bool _lockdockingwindows;
        int _maxrecentitems;
        bool _useproxyserver;
        string _proxyurl;
        int _proxyport;
        bool _autosave;
        int _autosaveminutes;
        /// <summary>
        /// Only setters turn a flag on, and nothing here turns it off. Setting a value back to its
        /// DefaultValue still leaves it marked for saving.
        /// </summary>
        bool shouldSerializeStyle = false;
        bool shouldSerializeToolbarItems = false;
        bool shouldSerializeRecentProjects = false;
        bool shouldSerializeLockToolbars = false;
        bool shouldSerializeLockDockingWindows = false;
        bool shouldSerializeMaxRecentItems = false;
        bool shouldSerializeMergeModuleSearchPaths = false;
        bool shouldSerializeUseProxyServer = false;
        bool shouldSerializeProxyHost = false;
        bool shouldSerializeProxyPort = false;
        bool shouldSerializeAutoSave = false;
        bool shouldSerializeAutoSaveMinutes = false;
    }
}
