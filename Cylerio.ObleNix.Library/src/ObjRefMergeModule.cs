using System;
using NETXP.Controls.Bars;
namespace Cylerio.ObleNix.Library
{
	/// <summary>
	/// Use this class in lists that will be bound to GridControls.
	/// </summary>
	public class ObjRefMergeModule : GridObject
	{
		/// <summary>
		/// These start as null, null and 0. The setters check nothing, so the Product Code and
		/// version forms documented below are up to the caller.
		/// </summary>
		private string _moduleid;
		private string _version;
		private int _language;
		/// <summary>
		/// Use this method when creating a new ObjRefMergeModule.
		/// </summary>
		public ObjRefMergeModule()
		{
		}
		/// <summary>
		/// Gets or sets the ModuleID of the current ObjRefMergeModule.
		/// </summary>
		/// <precondition>Must be a valid MSI Product Code.</precondition>
		public string ModuleID
		{
			get { return _moduleid; }
			set
			{
				// Strings compare by value here. An equal value is skipped, and no change event is
				// raised either way.
				if(value != _moduleid)
				{
					_moduleid = value;
				}
			}
		}
		/// <summary>
		/// Gets or sets the Version of the current ObjRefMergeModule.
		/// </summary>
		/// <precondition>Should be in MM.mm.ui form, eg: 2.0.1</precondition>
		public string Version
		{
			get { return _version; }
			set
			{
				if(value != _version)
				{
					_version = value;
				}
			}
		}
		/// <summary>
		/// Gets or sets the language of the module.
		/// </summary>
		public int Language
		{
			get { return _language; }
			set
			{
				if(value != _language)
				{
					_language = value;
				}
			}
		}
	}
}
