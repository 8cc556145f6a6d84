/*
 * Holds one directory entry for the property grid: an identifier, a parent reference, and short
 * and long names for the source and target directories. Every setter records in a flag that its
 * property was given a different value, and the ShouldSerializeXxx methods report those flags, so
 * only changed properties are treated as set. DefaultDirToString and DefaultDirFromString convert
 * the four names to and from a "target:source" string. In that string each side is either
 * "short|long" or a single name, and "." marks a blank name.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using Cylerio.ObleNix.Library;
using Utility = Cylerio.ObleNix.Library.Utility;
using NETXP.Forms;
using NETXP.Library;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Cylerio.ObleNix.Converters
{
    public class ObjDir : GridObject
    {
        #region Data members
        private string _identifier;
        private string _parent = null;
        private string _shortsourcename;
        private string _longsourcename;
        private string _shorttargetname;
        private string _longtargetname;
        /// <summary>
        /// Each flag starts false and turns true on the first assignment that changes its property.
        /// Nothing here clears a flag, so setting a property back to its old value leaves it
        /// marked.
        /// </summary>
        private bool shouldSerializeIdentifier;
        private bool shouldSerializeParent;
        private bool shouldSerializeShortSourceName;
        private bool shouldSerializeLongSourceName;
        private bool shouldSerializeShortTargetName;
        private bool shouldSerializeLongTargetName;
        #endregion

        #region Serializable properties
        [Category("Directory Properties"), Description("A unique name that identifies this directory. Not the name of the directory itself. Press F2 to change this."), ReadOnly(true)]
		public string Identifier
		{
			get { return _identifier; }
			// Assigning the current value is a no-op and skips validation. On a new object,
			// assigning null is therefore ignored, while assigning null or "" over an existing
			// identifier throws before ValidateIdentifier is called.
			set 
            {
                if(value != _identifier)
                {
                    if(value == null || value.Length <= 0)
                        throw new ArgumentNullException("value", "Value cannot be null.");
                    Utility.ValidateIdentifier(value);
                    _identifier = value;
                    this.shouldSerializeIdentifier = true;
                }
            }
		}

		[Category("Directory Properties"), Description("Reference to the directory identifier whose value is to be used as the parent of this directory."), TypeConverter(typeof(DirTypeConverter)), Editor(typeof(DirTypeEditorDropDownNoEdit), typeof(System.Drawing.Design.UITypeEditor))]
		public string Parent
		{
			get { return _parent; }
			set 
            {
                if(value != _parent)
                {
                    _parent = value;
                    this.shouldSerializeParent = true;
                }
            }
		}

		/// <summary>
		/// Hidden from the grid but filled in by DefaultDirFromString. DefaultDirToString emits it
		/// only when it is non-empty and differs from SourceName.
		/// </summary>
		[Browsable(false)]
		public string ShortSourceName
		{
			get { return _shortsourcename; }
			set 
            {
                if(value != _shortsourcename)
                {
                    _shortsourcename = value;
                    this.shouldSerializeShortSourceName = true;
                }
            }
		}

		[Category("Directory Properties"), Description("The name of the source directory (in the source media), using long filename conventions. Specify a blank name to store source files in the parent directory."), FriendlyDisplayName("Source directory name")]
		public string SourceName
		{
			get { return _longsourcename; }
			set
            {
                if(value != _longsourcename)
                {
                    _longsourcename = value;
                    this.shouldSerializeLongSourceName = true;
                }
            }
		}

		[Browsable(false)]
		public string ShortTargetName
		{
			get { return _shorttargetname; }
			set 
            {
                if(value != _shorttargetname)
                {
                    _shorttargetname = value;
                    this.shouldSerializeShortTargetName = true;
                }
            }
		}
		
		[Category("Directory Properties"), Description("The name of the target directory (on the user's computer), using long filename conventions. Specify a blank name to install into the parent directory."), FriendlyDisplayName("Target directory name")]
		public string TargetName
		{
			get { return _longtargetname; }
			set 
            {
                if(value != _longtargetname)
                {
                    _longtargetname = value;
                    this.shouldSerializeLongTargetName = true;
                }
            }
		}
		#endregion
        
        #region String conversion methods
        /// <summary>
        /// Writes the target first, then the source. Example: TargetName "Program Files",
        /// ShortTargetName "PROGRA~1" and SourceName null give "PROGRA~1|Program Files:.".
        /// TargetName "bin" with SourceName "bin" gives just "bin", because an equal source is
        /// omitted. A blank target is written as ".".
        /// </summary>
        public string DefaultDirToString()
        {
            //TargetName:SourceName
            string basic = "";

            //do target stuff first, e.g. TargetName
            if(TargetName == null || TargetName.Length <= 0)
                basic += ".";
            else if(ShortTargetName != null && ShortTargetName.Length > 0 && !(TargetName.Equals(ShortTargetName)))
                basic += ShortTargetName + "|" + TargetName;
            else
                basic += TargetName;

            //then SourceName...
            if(!(this.SourceName == null && this.TargetName == null))
            {
                // The ":source" part is added only when the source differs from the target. A null
                // source beside a non-null target counts as different and is written as ":.".
                if(this.SourceName != this.TargetName || !(this.SourceName.Equals(this.TargetName)))
                {
                    basic += ":";
                    if(SourceName == null || SourceName.Length <= 0)
                        basic += ".";
                    else if(ShortSourceName != null && ShortSourceName.Length > 0 && !(SourceName.Equals(ShortSourceName)))
                        basic += ShortSourceName + "|" + SourceName;
                    else
                        basic += SourceName;
                }
            }


            return basic;
        }

        /// <summary>
        /// Parses the format written by DefaultDirToString. A string starting with '.' has a blank
        /// target, so only source names can be set, and the target properties are left untouched.
        /// An empty string throws on s[0].
        /// </summary>
        public void DefaultDirFromString(string s)
        {
            if(s[0] == '.')
            {
                //special case.
                //.: would mean use same dir name form short:long expr.
                if(s.Length > 1 && s[1] == ':')
                {
                    // ".:" alone or ".:." sets nothing. ".:SRC|Sources" finds the pipe at index 5,
                    // giving ShortSourceName "SRC" and SourceName "Sources". Without a pipe, both
                    // names get the text after ".:".
                    if(s.Length > 2)
                    {
                        //special case, we can get .::TargetDir
                        if(s[2] == '.')
                            return;

                        if(s.IndexOf("|",1) >= 0)
                        {
                            int pipeindex = s.IndexOf("|",1);
                            ShortSourceName = s.Substring(2,pipeindex - 2);
                            SourceName = s.Substring(pipeindex + 1, s.Length - (pipeindex + 1));
                        }
                        else
                        {
                            ShortSourceName = s.Substring(2, s.Length - 2);
                            SourceName = ShortSourceName;
                        }
                    }
                }

            }
            else
            {
                //@Target|Small:Source:Small...short|long:.ext:<numbers>
                int colonix = s.Length;
                // colonix marks the end of the target part: the first colon, or the whole string
                // when there is none.
                if(s.IndexOf(":") >= 0)
                {
                    colonix = s.IndexOf(":");
                }
                
                //Target
                if(s.IndexOf("|",0, colonix) >= 0)
                {
                    // Only pipes before the colon are searched, so a pipe in the source part is
                    // not mistaken for the target's. "PROGRA~1|Program Files:SRC" has its pipe at
                    // 8 and colon at 22, giving ShortTargetName "PROGRA~1" and TargetName "Program
                    // Files".
                    int pipeix = s.IndexOf("|", 0, colonix);
                    ShortTargetName = s.Substring(0, pipeix);
                    TargetName = s.Substring(pipeix + 1, colonix - (pipeix + 1));
                }
                else
                {
                    ShortTargetName = s.Substring(0, colonix);
                    TargetName = ShortTargetName;
                }

                //Source
                if(colonix != s.Length)
                {
                    // Moves past the colon. At least one character must follow it, because
                    // s[colonix] is read next, and a source starting with '.' leaves both source
                    // names unset. In the example above, index 23 starts "SRC", so both source
                    // names become "SRC".
                    colonix++;
                    if(s[colonix] == '.')
                        return;
                    if(s.IndexOf("|", colonix) >= 0)
                    {
                        int pipeix = s.IndexOf("|", colonix);
                        ShortSourceName = s.Substring(colonix, pipeix - colonix);
                        SourceName = s.Substring(pipeix + 1, s.Length - (pipeix + 1));
                    }
                    else
                    {
                        ShortSourceName = s.Substring(colonix, (s.Length - colonix));
                        SourceName = ShortSourceName;
                    }
                }
                else
                {
                    //no source directory, so Source = Target
                    SourceName = TargetName;
                    ShortSourceName = ShortTargetName;
                }
            }
            
        }
        #endregion

        #region Default constructor
        public ObjDir()
        {
        }
        #endregion

        #region Serializable properties
        /// <summary>
        /// These methods follow the component-model ShouldSerialize{Property} naming pattern, each
        /// returning the change flag of its property. SourceName and TargetName map to the flags
        /// for the long names.
        /// </summary>
        public bool ShouldSerializeIdentifier()
        {
            return this.shouldSerializeIdentifier;
        }

        public bool ShouldSerializeParent()
        {
            return this.shouldSerializeParent;
        }

        public bool ShouldSerializeShortSourceName()
        {
            return this.shouldSerializeShortSourceName;
        }

        public bool ShouldSerializeSourceName()
        {
            return this.shouldSerializeLongSourceName;
        }

        public bool ShouldSerializeShortTargetName()
        {
            return shouldSerializeShortTargetName;
        }

        public bool ShouldSerializeTargetName()
        {
            return this.shouldSerializeLongTargetName;
        }
        #endregion
    }
}
