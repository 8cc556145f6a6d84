// Part of the NETXP replacement (stubs/NETXP): stands in for NETXP.Library.Utility and BrowseFlags,
// helpers for settings files, the folder browser and repainting grids and trees.
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace NETXP.Library
{
	/// <summary>
	/// Options of the folder browser (the shell's BIF_ values).
	/// </summary>
	[Flags]
	public enum BrowseFlags
	{
		BIF_RETURNONLYFSDIRS = 0x0001,
		BIF_DONTGOBELOWDOMAIN = 0x0002,
		BIF_EDITBOX = 0x0010,
		BIF_NEWDIALOGSTYLE = 0x0040,
		BIF_USENEWUI = 0x0050
	}

	/// <summary>
	/// Static helpers.
	/// </summary>
	public sealed class Utility
	{
		private Utility()
		{
		}

		#region FixPropertyGridsAndTreeViews
		/// <summary>
		/// Repaints every property grid and tree view below the given control; they do not redraw
		/// themselves when the page that holds them is shown again.
		/// </summary>
		public static void FixPropertyGridsAndTreeViews(Control root)
		{
			if(root == null)
				return;
			foreach(Control c in root.Controls)
			{
				if(c is PropertyGrid)
				{
					((PropertyGrid)c).Refresh();
				}
				else if(c is TreeView)
				{
					c.Invalidate();
					c.Update();
				}
				else
				{
					FixPropertyGridsAndTreeViews(c);
				}
			}
		}
		#endregion

		#region Deserialize
		/// <summary>
		/// Reads an object of the given type from an XML file.
		/// </summary>
		public static object Deserialize(string path, Type type)
		{
			using(FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				XmlSerializer x = new XmlSerializer(type);
				return x.Deserialize(stream);
			}
		}
		#endregion

		#region SerializeIsolated / DeserializeIsolated
		private static IsolatedStorageFile Store()
		{
			return IsolatedStorageFile.GetUserStoreForAssembly();
		}

		/// <summary>
		/// Writes an object to a file of the user's isolated storage, as XML or, with binary, with
		/// the binary formatter.
		/// </summary>
		public static void SerializeIsolated(object obj, string name, bool binary)
		{
			using(IsolatedStorageFileStream stream = new IsolatedStorageFileStream(name, FileMode.Create, FileAccess.Write, Store()))
			{
				if(binary)
					new BinaryFormatter().Serialize(stream, obj);
				else
					new XmlSerializer(obj.GetType()).Serialize(stream, obj);
			}
		}

		/// <summary>
		/// Reads an object written by SerializeIsolated; throws when the file is missing.
		/// </summary>
		public static object DeserializeIsolated(string name, Type type)
		{
			using(IsolatedStorageFileStream stream = new IsolatedStorageFileStream(name, FileMode.Open, FileAccess.Read, Store()))
			{
				int first = stream.ReadByte();
				stream.Seek(0, SeekOrigin.Begin);
				// XML starts with '<' or a byte-order mark; anything else was written in binary.
				if(first == '<' || first == 0xEF || first == 0xFE || first == 0xFF)
					return new XmlSerializer(type).Deserialize(stream);
				return new BinaryFormatter().Deserialize(stream);
			}
		}
		#endregion

		#region BrowseForFolder
		/// <summary>
		/// Lets the user pick a folder, starting at path; true and the new path when the user
		/// confirms.
		/// </summary>
		public static bool BrowseForFolder(IWin32Window owner, ref string path, string description, BrowseFlags flags)
		{
			using(FolderBrowserDialog dlg = new FolderBrowserDialog())
			{
				dlg.Description = description;
				dlg.ShowNewFolderButton = (flags & BrowseFlags.BIF_NEWDIALOGSTYLE) != 0;
				if(path != null && path.Length > 0 && Directory.Exists(path))
					dlg.SelectedPath = path;
				DialogResult res = owner != null ? dlg.ShowDialog(owner) : dlg.ShowDialog();
				if(res != DialogResult.OK)
					return false;
				path = dlg.SelectedPath;
				return true;
			}
		}
		#endregion
	}
}
