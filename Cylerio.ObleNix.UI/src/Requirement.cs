/*
 * Defines the editable requirement objects shown in property grids, the environment or registry
 * variables attached to them, and field-only shapes for the requirement templates file. Each
 * editable property setter ignores an unchanged value, validates the rest, and raises a private
 * flag that the matching public ShouldSerialize method returns. ResetDirty clears all the flags;
 * the collection editors call it before opening their dialog and read the flags afterwards to
 * decide whether anything changed. Requirement also listens to the static
 * ReqEnvVarCollectionEditor.ValueChanged event to flag its EnvVars when that collection is edited.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.Schema;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
    [Serializable]
    public class Requirement : GridObject
    {
        /// <summary>
        /// Defaults are assigned to the fields directly rather than through the setters, so a new
        /// requirement starts with every ShouldSerialize flag false. The subscription is to a
        /// static event, so this instance is notified of every environment variable edit and
        /// filters by sender.
        /// </summary>
        public Requirement()
        {
            _friendlyname = "New Requirement";
            _searchfile = "filename.dll";
            _requiredver = "0.0.0.0";
            _sourcefilent = "http://www.yourcompany.com/redist/component_nt.exe";
            _sourcefile95 = "http://www.yourcompany.com/redist/component_95.exe";
            _destfilename = "filename.exe";
            _infourl = "http://www.yourcompany.com";
            // _envvars is created here and never replaced, because EnvVars has no setter.
            _envvars = new ReqEnvVarCollection();
            ReqEnvVarCollectionEditor.ValueChanged += new EventHandler(ReqEnvVarCollectionEditor_ValueChanged);
        }

        /// <summary>
        /// Clears every change flag so the next dialog session starts clean. The set matches the
        /// ten ShouldSerialize methods that RequirementCollectionEditor.EditValue checks
        /// afterwards.
        /// </summary>
        public void ResetDirty()
        {
            shouldSerializeDestFileName = false;
            shouldSerializeEnvVars = false;
            shouldSerializeESTDLSize = false;
            shouldSerializeFriendlyName = false;
            shouldSerializeInfoURL = false;
            shouldSerializeRequiredVer = false;
            shouldSerializeRunParams = false;
            shouldSerializeSearchFile = false;
            shouldSerializeSourceFile95 = false;
            shouldSerializeSourceFileNT = false;
        }

        /// <summary>
        /// The sender is the collection that was passed into the editor. A reference comparison
        /// picks out edits to this requirement's own list and ignores edits to other requirements'
        /// lists.
        /// </summary>
        private void ReqEnvVarCollectionEditor_ValueChanged(object sender, EventArgs e)
        {
            if (sender == _envvars)
            {
                shouldSerializeEnvVars = true;
            }
        }

        #region Properties

        private string _friendlyname;
        [Category("Requirement Properties")]
        [FriendlyDisplayName("Friendly name")]
        [Description("The name of the required component.")]
        public string FriendlyName
        {
            get { return _friendlyname; }
            // Assigning the current value does nothing and leaves the flag alone. Null or empty
            // throws ArgumentNullException and keeps the old name. The other required text
            // properties below follow this same pattern.
            set
            {
                if (value != _friendlyname)
                {
                    if (value == null || value.Length <= 0)
                    {
                        throw new ArgumentNullException("FriendlyName", "The value cannot be null.");
                    }
                    else
                    {
                        _friendlyname = value;
                        shouldSerializeFriendlyName = true;
                    }
                }
            }
        }

        private string _searchfile;
        [Category("Requirement Properties")]
        [FriendlyDisplayName("Search file")]
        [Description("The path of the file to search for indicating that the requirement is found.")]
        public string SearchFile
        {
            get { return _searchfile; }
            set
            {
                if (value != _searchfile)
                {
                    if (value == null || value.Length <= 0)
                    {
                        throw new ArgumentNullException("SearchFile", "The value cannot be null.");
                    }
                    else
                    {
                        _searchfile = value;
                        shouldSerializeSearchFile = true;
                    }
                }
            }
        }

        private string _requiredver;
        [Category("Requirement Properties")]
        [FriendlyDisplayName("Required file version")]
        [Description("Which version of the file to look for.")]
        public string RequiredVer
        {
            get { return _requiredver; }
            set
            {
                if (value != _requiredver)
                {
                    if (value == null || value.Length <= 0)
                    {
                        _requiredver = "0.0.0.0";
                        shouldSerializeRequiredVer = true;
                    }
                    else
                    {
                        Version newVer = new Version(value);
                        _requiredver = newVer.ToString();
                        shouldSerializeRequiredVer = true;
                    }
                }
            }
        }

        private string _sourcefilent;
        [Category("Requirement Properties")]
        [FriendlyDisplayName("Installer path (WinNT)")]
        [Description("The path or URL of the WinNT installer for this component.")]
        public string SourceFileNT
        {
            get { return _sourcefilent; }
            set
            {
                if (value != _sourcefilent)
                {
                    if (value == null || value.Length <= 0)
                    {
                        throw new ArgumentNullException("SourceFileNT", "The value cannot be null.");
                    }
                    else
                    {
                        _sourcefilent = value;
                        shouldSerializeSourceFileNT = true;
                    }
                }
            }
        }

        private string _sourcefile95;
        [Category("Requirement Properties")]
        [FriendlyDisplayName("Installer path (Win9X)")]
        [Description("The path or URL of the Win9X installer for this component.")]
        public string SourceFile95
        {
            get { return _sourcefile95; }
            set
            {
                if (value != _sourcefile95)
                {
                    if (value == null || value.Length <= 0)
                    {
                        throw new ArgumentNullException("SourceFile95", "The value cannot be null.");
                    }
                    else
                    {
                        _sourcefile95 = value;
                        shouldSerializeSourceFile95 = true;
                    }
                }
            }
        }

        private int _estdlsize;
        [Category("Requirement Properties")]
        [FriendlyDisplayName("Estimated download size")]
        [Description("The estimated size of the download, in KB.")]
        [DefaultValue(0)]
        public int ESTDLSize
        {
            get { return _estdlsize; }
            // Negative input is clamped to 0 only after the unchanged check. Assigning -5 while
            // the size is already 0 therefore stores 0 but still sets the change flag.
            set
            {
                if (value != _estdlsize)
                {
                    if (value < 0)
                    {
                        value = 0;
                    }
                    _estdlsize = value;
                    shouldSerializeESTDLSize = true;
                }
            }
        }

        private string _destfilename;
        [Category("Requirement Properties")]
        [FriendlyDisplayName("Installer filename")]
        [Description("The file name of the redistributable after downloading. Should not contain path information.")]
        public string DestFileName
        {
            get { return _destfilename; }
            set
            {
                if (value != _destfilename)
                {
                    if (value == null || value.Length <= 0)
                    {
                        throw new ArgumentNullException("DestFileName", "The value cannot be null.");
                    }
                    else
                    {
                        _destfilename = value;
                        shouldSerializeDestFileName = true;
                    }
                }
            }
        }

        private string _runparams;
        [Category("Requirement Properties")]
        [FriendlyDisplayName("Command line arguments")]
        [Description("The parameters, separated by whitespaces, for the component installer.")]
        public string RunParams
        {
            get { return _runparams; }
            // Unlike the properties above, null and empty are accepted here.
            set
            {
                if (value != _runparams)
                {
                    _runparams = value;
                    shouldSerializeRunParams = true;
                }
            }
        }

        private string _infourl;
        [Category("Requirement Properties")]
        [FriendlyDisplayName("Web page URL")]
        [Description("The web page where users can download the component.")]
        public string InfoURL
        {
            get { return _infourl; }
            set
            {
                if (value != _infourl)
                {
                    if (value == null || value.Length <= 0)
                    {
                        throw new ArgumentNullException("InfoURL", "The value cannot be null.");
                    }
                    _infourl = value;
                    shouldSerializeInfoURL = true;
                }
            }
        }

        private ReqEnvVarCollection _envvars;
        /// <summary>
        /// Read-only: the list itself is edited in place through ReqEnvVarCollectionEditor. Content
        /// visibility tells designer serialization to write its items rather than a reference. Its
        /// change flag is set only by ReqEnvVarCollectionEditor_ValueChanged, not by a setter.
        /// </summary>
        [Category("Requirement Properties")]
        [Editor(typeof(ReqEnvVarCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [FriendlyDisplayName("Environment variables")]
        [Description("Collection of custom environment or registry variables.")]
        public ReqEnvVarCollection EnvVars
        {
            get { return _envvars; }
        }

        #endregion

        #region Serializer Methods

        /// <summary>
        /// Each ShouldSerialize method follows the PropertyGrid naming convention for the property
        /// of the same name. A property reads as changed only after its setter has run with a
        /// different value since the last ResetDirty. The collection editors reuse these same
        /// methods as dirty checks.
        /// </summary>
        private bool shouldSerializeFriendlyName;
        public bool ShouldSerializeFriendlyName()
        {
            return shouldSerializeFriendlyName;
        }

        private bool shouldSerializeSearchFile;
        public bool ShouldSerializeSearchFile()
        {
            return shouldSerializeSearchFile;
        }

        private bool shouldSerializeRequiredVer;
        public bool ShouldSerializeRequiredVer()
        {
            return shouldSerializeRequiredVer;
        }

        private bool shouldSerializeSourceFileNT;
        public bool ShouldSerializeSourceFileNT()
        {
            return shouldSerializeSourceFileNT;
        }

        private bool shouldSerializeSourceFile95;
        public bool ShouldSerializeSourceFile95()
        {
            return shouldSerializeSourceFile95;
        }

        private bool shouldSerializeESTDLSize;
        public bool ShouldSerializeESTDLSize()
        {
            return shouldSerializeESTDLSize;
        }

        private bool shouldSerializeDestFileName;
        public bool ShouldSerializeDestFileName()
        {
            return shouldSerializeDestFileName;
        }

        private bool shouldSerializeRunParams;
        public bool ShouldSerializeRunParams()
        {
            return shouldSerializeRunParams;
        }

        private bool shouldSerializeInfoURL;
        public bool ShouldSerializeInfoURL()
        {
            return shouldSerializeInfoURL;
        }

        private bool shouldSerializeEnvVars;
        public bool ShouldSerializeEnvVars()
        {
            return shouldSerializeEnvVars;
        }

        #endregion

        /// <summary>
        /// Gives the friendly name as display text, so items in the collection dialog and the
        /// template list read by name.
        /// </summary>
        public override string ToString()
        {
            return FriendlyName;
        }
    }

    /// <summary>
    /// Adds no state. The distinct type lets RequirementCollectionEditor.CreateInstance tell a
    /// template-based add from a custom one, and only this type goes through the template picker.
    /// </summary>
    [Serializable]
    public class RequirementFromTemplate : Requirement
    {
        public RequirementFromTemplate()
            : base()
        {
        }

        public override string ToString()
        {
            return FriendlyName;
        }
    }

    /// <summary>
    /// Adds no state. RequirementCollectionEditor creates it through the base editor with the
    /// Requirement defaults, without the template picker.
    /// </summary>
    [Serializable]
    public class CustomRequirement : Requirement
    {
        public CustomRequirement()
            : base()
        {
        }

        public override string ToString()
        {
            return FriendlyName;
        }
    }

    /// <summary>
    /// One named variable read either from the environment or from a registry value, depending on
    /// IsRegVar. It uses the same unchanged-check and flag pattern as Requirement, which
    /// ReqEnvVarCollectionEditor resets and reads.
    /// </summary>
    [Serializable]
    public class ReqEnvVar : GridObject
    {
        /// <summary>
        /// Fields are set directly so the flags stay false. RegPath is left null.
        /// </summary>
        public ReqEnvVar()
        {
            _varname = "MyNewVar";
            _valuename = "TMP";
            _isregvar = false;
        }

        public void ResetDirty()
        {
            shouldSerializeIsRegVar = false;
            shouldSerializeRegPath = false;
            shouldSerializeValueName = false;
            shouldSerializeVarName = false;
        }

        #region Properties

        private string _varname;
        [Category("Environment Variable Properties")]
        [FriendlyDisplayName("Variable name")]
        [Description("The name of the variable to be used in the install script (must be unique).")]
        public string VarName
        {
            get { return _varname; }
            // Null or empty throws ArgumentNullException and keeps the old name, as in
            // Requirement.
            set
            {
                if (value != _varname)
                {
                    if (value == null || value.Length <= 0)
                    {
                        throw new ArgumentNullException("VarName", "The value cannot be null.");
                    }
                    else
                    {
                        _varname = value;
                        shouldSerializeVarName = true;
                    }
                }
            }
        }

        private string _valuename;
        [Category("Environment Variable Properties")]
        [FriendlyDisplayName("Value name")]
        [Description("The name of the registry value or environment variable on the system. Leave blank for default registry value.")]
        public string ValueName
        {
            get { return _valuename; }
            // Null and empty are accepted. The description treats a blank value as the registry
            // key's default value.
            set
            {
                if (value != _valuename)
                {
                    _valuename = value;
                    shouldSerializeValueName = true;
                }
            }
        }

        private bool _isregvar;
        [Category("Registry Properties")]
        [FriendlyDisplayName("Use registry")]
        [Description("True to search registry. False to search environment variables.")]
        public bool IsRegVar
        {
            get { return _isregvar; }
            set
            {
                if (value != _isregvar)
                {
                    _isregvar = value;
                    shouldSerializeIsRegVar = true;
                }
            }
        }

        private string _regpath;
        [Category("Registry Properties")]
        [FriendlyDisplayName("Registry key")]
        [Description(@"The full path of the registry key. E.g. @@HKEY_LOCAL_MACHINE##\SOFTWARE")]
        public string RegPath
        {
            get { return _regpath; }
            // Accepted as given, including null, and not checked against IsRegVar.
            set
            {
                if (value != _regpath)
                {
                    _regpath = value;
                    shouldSerializeRegPath = true;
                }
            }
        }

        #endregion

        #region Serializer Methods

        private bool shouldSerializeVarName;
        public bool ShouldSerializeVarName()
        {
            return shouldSerializeVarName;
        }

        private bool shouldSerializeValueName;
        public bool ShouldSerializeValueName()
        {
            return shouldSerializeValueName;
        }

        private bool shouldSerializeIsRegVar;
        public bool ShouldSerializeIsRegVar()
        {
            return shouldSerializeIsRegVar;
        }

        private bool shouldSerializeRegPath;
        public bool ShouldSerializeRegPath()
        {
            return shouldSerializeRegPath;
        }

        #endregion

        /// <summary>
        /// Shown by variable name in the collection dialog.
        /// </summary>
        public override string ToString()
        {
            return VarName;
        }
    }

    /// <summary>
    /// Field-only mirror of ReqEnvVar with no change tracking. CreateInstance copies each field
    /// through the ReqEnvVar setters, so an empty VarName in a template throws there.
    /// </summary>
    [Serializable]
    public class XMLEnvVar
    {
        public string VarName;
        public string ValueName;
        public bool IsRegVar;
        public string RegPath;
    }

    /// <summary>
    /// Template record for one requirement, holding the same values as Requirement as public
    /// fields. CreateInstance copies them through the Requirement setters, so the same validation
    /// applies. A null EnvVars array means the requirement has no variables.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(XMLEnvVar))]
    public class ReqXML
    {
        public string FriendlyName;
        public string SearchFile;
        public string RequiredVer;
        public int ESTDLSize;
        public string SourceFileNT;
        public string SourceFile95;
        public string DestFileName;
        public string RunParams;
        public string InfoURL;
        public XMLEnvVar[] EnvVars;
    }

    /// <summary>
    /// Root of the templates file read from Support\Requirements.xml. Its Requirements array
    /// becomes the choices in the template picker, in file order.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(ReqXML))]
    public class ReqTemplates
    {
        public ReqXML[] Requirements;
    }
}
