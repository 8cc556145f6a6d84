// Stands in for mergemod.dll (the Windows Installer merge module COM server, type library
// MsmMergeTypeLib): the members the project calls. A module is opened through NETXP.Win32 (libmsi)
// and its configurable items are read from its ModuleConfiguration table. Merging itself is not
// part of this stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using NETXP.Win32;

namespace MsmMergeTypeLib
{
	/// <summary>
	/// The format of a configurable item's value (ModuleConfiguration.Format).
	/// </summary>
	public enum msmConfigurableItemFormat
	{
		msmConfigurableItemText = 0,
		msmConfigurableItemKey = 1,
		msmConfigurableItemInteger = 2,
		msmConfigurableItemBitfield = 3
	}

	/// <summary>
	/// One row of a module's ModuleConfiguration table.
	/// </summary>
	public interface IMsmConfigurableItem
	{
		string Name { get; }
		msmConfigurableItemFormat Format { get; }
		string Type { get; }
		string Context { get; }
		string DefaultValue { get; }
		int Attributes { get; }
		string DisplayName { get; }
		string Description { get; }
		string HelpLocation { get; }
		string HelpKeyword { get; }
	}

	/// <summary>
	/// The configurable items of the open module (1-based, as the COM collection).
	/// </summary>
	public interface IMsmConfigurableItems : IEnumerable
	{
		IMsmConfigurableItem this[int Item] { get; }
		int Count { get; }
	}

	/// <summary>
	/// The merge object's module calls.
	/// </summary>
	public interface IMsmMerge2
	{
		void OpenModule(string Path, short Language);
		void CloseModule();
		IMsmConfigurableItems ConfigurableItems { get; }
	}

	/// <summary>
	/// The coclass interface, as the interop assembly names it.
	/// </summary>
	public interface MsmMerge2 : IMsmMerge2
	{
	}

	/// <summary>
	/// The merge object: opens one module at a time.
	/// </summary>
	public class MsmMerge2Class : MsmMerge2
	{
		IntPtr module = IntPtr.Zero;

		/// <summary>
		/// Opens a merge module read-only. Language picks a language transform in mergemod.dll;
		/// modules here are read as they are.
		/// </summary>
		public void OpenModule(string Path, short Language)
		{
			CloseModule();
			int ret = API.MsiOpenDatabase(Path, API.MSIDBOPEN_READONLY, ref module);
			if (ret != API.ERROR_SUCCESS)
			{
				module = IntPtr.Zero;
				throw new System.Runtime.InteropServices.COMException("Could not open the merge module '" + Path + "'.", unchecked((int)0x80070000) | ret);
			}
		}

		public void CloseModule()
		{
			if (module != IntPtr.Zero)
				API.MsiCloseHandle(module);
			module = IntPtr.Zero;
		}

		/// <summary>
		/// The rows of the open module's ModuleConfiguration table (none when it has no such table).
		/// </summary>
		public IMsmConfigurableItems ConfigurableItems
		{
			get
			{
				if (module == IntPtr.Zero)
					throw new System.Runtime.InteropServices.COMException("No merge module is open.", unchecked((int)0x80004005));
				ConfigurableItemList list = new ConfigurableItemList();
				IntPtr view = IntPtr.Zero;
				IntPtr rec = IntPtr.Zero;
				if (API.MsiDatabaseOpenView(module, "SELECT `Name`, `Format`, `Type`, `ContextData`, `DefaultValue`, `Attributes`, `DisplayName`, `Description`, `HelpLocation`, `HelpKeyword` FROM `ModuleConfiguration`", ref view) != API.ERROR_SUCCESS)
					return list;
				API.MsiViewExecute(view, IntPtr.Zero);
				while (API.MsiViewFetch(view, ref rec) == API.ERROR_SUCCESS)
				{
					ConfigurableItem item = new ConfigurableItem();
					item.name = Field(rec, 1);
					item.format = (msmConfigurableItemFormat)API.MsiRecordGetInteger(rec, 2);
					item.type = Field(rec, 3);
					item.context = Field(rec, 4);
					item.defaultValue = Field(rec, 5);
					item.attributes = API.MsiRecordIsNull(rec, 6) ? 0 : API.MsiRecordGetInteger(rec, 6);
					item.displayName = Field(rec, 7);
					item.description = Field(rec, 8);
					item.helpLocation = Field(rec, 9);
					item.helpKeyword = Field(rec, 10);
					list.items.Add(item);
					API.MsiCloseHandle(rec);
				}
				API.MsiViewClose(view);
				API.MsiCloseHandle(view);
				return list;
			}
		}

		/// <summary>
		/// A text field, null when the field is null.
		/// </summary>
		static string Field(IntPtr rec, int field)
		{
			if (API.MsiRecordIsNull(rec, field))
				return null;
			int size = 0;
			StringBuilder sb = new StringBuilder();
			API.MsiRecordGetString(rec, field, sb, ref size);
			size++;
			sb = new StringBuilder(size);
			API.MsiRecordGetString(rec, field, sb, ref size);
			return sb.ToString();
		}

		~MsmMerge2Class()
		{
			CloseModule();
		}
	}

	class ConfigurableItem : IMsmConfigurableItem
	{
		internal string name, type, context, defaultValue, displayName, description, helpLocation, helpKeyword;
		internal msmConfigurableItemFormat format;
		internal int attributes;

		public string Name { get { return name; } }
		public msmConfigurableItemFormat Format { get { return format; } }
		public string Type { get { return type; } }
		public string Context { get { return context; } }
		public string DefaultValue { get { return defaultValue; } }
		public int Attributes { get { return attributes; } }
		public string DisplayName { get { return displayName; } }
		public string Description { get { return description; } }
		public string HelpLocation { get { return helpLocation; } }
		public string HelpKeyword { get { return helpKeyword; } }
	}

	class ConfigurableItemList : IMsmConfigurableItems
	{
		internal List<IMsmConfigurableItem> items = new List<IMsmConfigurableItem>();

		public IMsmConfigurableItem this[int Item] { get { return items[Item - 1]; } }
		public int Count { get { return items.Count; } }

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}
	}
}
