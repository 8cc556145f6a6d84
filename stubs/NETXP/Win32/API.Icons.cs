// Part of the NETXP replacement (stubs/NETXP/Win32): stands in for shell32 ExtractIcon and user32
// DestroyIcon. Icons are read from .ico files and from the icon resources of PE files (.exe/.dll)
// in managed code. The callers keep an icon handle in an int, so the handle must lie below 2 GB:
// Mono's HICON is libgdiplus' bitmap object, and a copy of that object is placed in a page mapped
// low in memory, whose address is the handle.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace NETXP.Win32
{
	public static partial class API
	{
		#region Icons
		/// <summary>
		/// With nIconIndex -1: the number of icons in the file (1 for an .ico file, the number of
		/// icon groups for a PE file, 0 when there are none). Otherwise a handle (as int) to the
		/// 32x32 form of that icon, to be released with DestroyIcon; 1 when the file holds no such
		/// icon or no handle could be made, 0 on failure.
		/// </summary>
		public static int ExtractIcon(IntPtr hInst, string lpszExeFileName, int nIconIndex)
		{
			byte[] data;
			try
			{
				data = File.ReadAllBytes(lpszExeFileName.Replace('\\', '/'));
			}
			catch (Exception)
			{
				return 0;
			}
			List<byte[]> icons = IconsInFile(data);
			if (nIconIndex == -1)
				return icons.Count;
			if (nIconIndex < 0 || nIconIndex >= icons.Count)
				return 1;
			try
			{
				Bitmap bmp;
				using (MemoryStream ms = new MemoryStream(icons[nIconIndex]))
				using (Icon icon = new Icon(ms, 32, 32))
					bmp = icon.ToBitmap();
				return LowIconHandle(bmp);
			}
			catch (Exception)
			{
				return 1;
			}
		}

		/// <summary>
		/// Releases an icon handle from ExtractIcon.
		/// </summary>
		public static bool DestroyIcon(IntPtr hIcon)
		{
			long key = hIcon.ToInt64();
			IntPtr original;
			lock (iconHandles)
			{
				if (!iconHandles.TryGetValue(key, out original))
					return false;
				iconHandles.Remove(key);
			}
			munmap(hIcon, new UIntPtr(IconPage));
			GdipDisposeImage(original);
			return true;
		}

		const int IconPage = 4096;
		static readonly Dictionary<long, IntPtr> iconHandles = new Dictionary<long, IntPtr>();
		static long iconHint = 0x10000000;

		[DllImport("libc.so.6")] static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);
		[DllImport("libc.so.6")] static extern int munmap(IntPtr addr, UIntPtr length);
		[DllImport("libgdiplus.so.0")] static extern int GdipDisposeImage(IntPtr image);

		/// <summary>
		/// A handle below 2 GB for a bitmap: a copy of its libgdiplus object in a low page (the
		/// clone libgdiplus makes from a handle reads only that object). 1 when none can be made.
		/// </summary>
		static int LowIconHandle(Bitmap bmp)
		{
			IntPtr hicon = bmp.GetHicon();
			if (hicon.ToInt64() > 1 && hicon.ToInt64() < int.MaxValue)
			{
				lock (iconHandles)
					iconHandles[hicon.ToInt64()] = hicon;
				return hicon.ToInt32();
			}
			lock (iconHandles)
			{
				for (int tries = 0; tries < 64; tries++)
				{
					IntPtr want = new IntPtr(iconHint);
					iconHint += IconPage;
					// PROT_READ|PROT_WRITE, MAP_PRIVATE|MAP_ANONYMOUS
					IntPtr page = mmap(want, new UIntPtr(IconPage), 3, 0x22, -1, IntPtr.Zero);
					if (page.ToInt64() == -1)
						continue;
					if (page.ToInt64() <= 1 || page.ToInt64() >= int.MaxValue - IconPage)
					{
						munmap(page, new UIntPtr(IconPage));
						continue;
					}
					byte[] copy = new byte[1024];
					Marshal.Copy(hicon, copy, 0, copy.Length);
					Marshal.Copy(copy, 0, page, copy.Length);
					iconHandles[page.ToInt64()] = hicon;
					return page.ToInt32();
				}
			}
			GdipDisposeImage(hicon);
			return 1;
		}

		/// <summary>
		/// The icons in an .ico file (one) or in a PE file's RT_GROUP_ICON resources, each as the
		/// bytes of an .ico file.
		/// </summary>
		static List<byte[]> IconsInFile(byte[] data)
		{
			List<byte[]> icons = new List<byte[]>();
			if (data.Length > 6 && data[0] == 0 && data[1] == 0 && data[2] == 1 && data[3] == 0)
			{
				icons.Add(data);
				return icons;
			}
			if (data.Length < 0x40 || data[0] != 'M' || data[1] != 'Z')
				return icons;
			try
			{
				PeResources pe = new PeResources(data);
				Dictionary<int, byte[]> images = pe.Entries(3);
				foreach (byte[] group in pe.Entries(14).Values)
				{
					int count = BitConverter.ToUInt16(group, 4);
					List<byte[]> parts = new List<byte[]>();
					MemoryStream ms = new MemoryStream();
					BinaryWriter w = new BinaryWriter(ms);
					w.Write((short)0);
					w.Write((short)1);
					w.Write((short)count);
					int offset = 6 + 16 * count;
					for (int i = 0; i < count; i++)
					{
						int e = 6 + 14 * i;
						int id = BitConverter.ToUInt16(group, e + 12);
						byte[] image;
						if (!images.TryGetValue(id, out image))
							image = new byte[0];
						w.Write(group, e, 8);
						w.Write(image.Length);
						w.Write(offset);
						offset += image.Length;
						parts.Add(image);
					}
					foreach (byte[] part in parts)
						w.Write(part);
					icons.Add(ms.ToArray());
				}
			}
			catch (Exception)
			{
			}
			return icons;
		}

		/// <summary>
		/// Reads the resource directory of a PE file: per resource type, the data of each entry
		/// (by numeric id, first language).
		/// </summary>
		class PeResources
		{
			readonly byte[] data;
			readonly int rootOffset;
			readonly int rootRva;

			public PeResources(byte[] data)
			{
				this.data = data;
				int pe = BitConverter.ToInt32(data, 0x3C);
				int sections = BitConverter.ToUInt16(data, pe + 6);
				int optSize = BitConverter.ToUInt16(data, pe + 20);
				int opt = pe + 24;
				bool pe32plus = BitConverter.ToUInt16(data, opt) == 0x20B;
				int dirs = opt + (pe32plus ? 112 : 96);
				rootRva = BitConverter.ToInt32(data, dirs + 2 * 8);
				rootOffset = -1;
				int sec = opt + optSize;
				for (int i = 0; i < sections; i++)
				{
					int s = sec + 40 * i;
					int va = BitConverter.ToInt32(data, s + 12);
					int size = Math.Max(BitConverter.ToInt32(data, s + 8), BitConverter.ToInt32(data, s + 16));
					if (rootRva >= va && rootRva < va + size)
					{
						delta = BitConverter.ToInt32(data, s + 20) - va;
						rootOffset = rootRva + delta;
					}
				}
				if (rootOffset < 0)
					throw new InvalidDataException();
			}

			int delta;

			/// <summary>
			/// The entries of one resource type: id -> data.
			/// </summary>
			public Dictionary<int, byte[]> Entries(int type)
			{
				Dictionary<int, byte[]> result = new Dictionary<int, byte[]>();
				int typeDir = SubDirectory(rootOffset, type);
				if (typeDir < 0)
					return result;
				foreach (KeyValuePair<int, int> entry in DirectoryEntries(typeDir))
				{
					int target = entry.Value;
					// name level -> language level -> data entry
					while ((target & 0x80000000) != 0)
					{
						int dir = rootOffset + (target & 0x7FFFFFFF);
						List<KeyValuePair<int, int>> langs = DirectoryEntries(dir);
						if (langs.Count == 0)
							break;
						target = langs[0].Value;
					}
					if ((target & 0x80000000) != 0)
						continue;
					int dataEntry = rootOffset + target;
					int rva = BitConverter.ToInt32(data, dataEntry);
					int size = BitConverter.ToInt32(data, dataEntry + 4);
					byte[] bytes = new byte[size];
					Buffer.BlockCopy(data, rva + delta, bytes, 0, size);
					result[entry.Key] = bytes;
				}
				return result;
			}

			int SubDirectory(int dir, int id)
			{
				foreach (KeyValuePair<int, int> entry in DirectoryEntries(dir))
				{
					if (entry.Key == id && (entry.Value & 0x80000000) != 0)
						return rootOffset + (entry.Value & 0x7FFFFFFF);
				}
				return -1;
			}

			List<KeyValuePair<int, int>> DirectoryEntries(int dir)
			{
				List<KeyValuePair<int, int>> list = new List<KeyValuePair<int, int>>();
				int count = BitConverter.ToUInt16(data, dir + 12) + BitConverter.ToUInt16(data, dir + 14);
				for (int i = 0; i < count; i++)
				{
					int e = dir + 16 + 8 * i;
					list.Add(new KeyValuePair<int, int>(BitConverter.ToInt32(data, e), BitConverter.ToInt32(data, e + 4)));
				}
				return list;
			}
		}
		#endregion
	}
}
