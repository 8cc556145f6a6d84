using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Specialized;

namespace Cylerio.ObleNix.Library
{
	/// <summary>
	/// A merge module as read from its .msm: the ModuleSignature triple (inherited), the summary
	/// information, the file names and the modules it depends on or excludes. Utility.CachedMSMInfo
	/// keeps one per path.
	/// </summary>
	public class ObjMergeModule : ObjRefMergeModule
	{
		private string _name;
		private string _author;
		private string _comments;
		private string _fullpath;
		private StringCollection _files = new StringCollection();
		private MSMRefCollection _dependencies = new MSMRefCollection();
		private MSMRefCollection _exclusions = new MSMRefCollection();

		public ObjMergeModule()
		{
		}

		/// <summary>
		/// Gets or sets the module's name (the Subject of its summary information).
		/// </summary>
		[Category("Module"), Description("The name of the merge module.")]
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// Gets or sets the Author of the summary information.
		/// </summary>
		[Category("Module"), Description("The author of the merge module.")]
		public string Author
		{
			get { return _author; }
			set { _author = value; }
		}

		/// <summary>
		/// Gets or sets the Comments of the summary information.
		/// </summary>
		[Category("Module"), Description("A description of the merge module.")]
		public string Comments
		{
			get { return _comments; }
			set { _comments = value; }
		}

		/// <summary>
		/// Gets or sets the path of the .msm file.
		/// </summary>
		[Category("Module"), Description("The location of the merge module file."), FriendlyDisplayName("File")]
		public string FullPath
		{
			get { return _fullpath; }
			set { _fullpath = value; }
		}

		/// <summary>
		/// The long file names of the module's File table, in lower case.
		/// </summary>
		[Browsable(false)]
		public StringCollection Files
		{
			get { return _files; }
		}

		/// <summary>
		/// The modules listed in the module's ModuleDependency table.
		/// </summary>
		[Browsable(false)]
		public MSMRefCollection Dependencies
		{
			get { return _dependencies; }
		}

		/// <summary>
		/// The modules listed in the module's ModuleExclusion table; Version holds "min-max".
		/// </summary>
		[Browsable(false)]
		public MSMRefCollection Exclusions
		{
			get { return _exclusions; }
		}
	}

	/// <summary>
	/// A list of merge module references.
	/// </summary>
	public class MSMRefCollection : CollectionBase
	{
		public ObjRefMergeModule this[int index]
		{
			get { return (ObjRefMergeModule)List[index]; }
		}

		public int Add(ObjRefMergeModule module)
		{
			return List.Add(module);
		}
	}
}
