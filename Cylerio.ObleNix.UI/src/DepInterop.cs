using System;
using System.IO;
using System.Text;
using System.Collections.Specialized;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// The dependency scan of the Other Dependencies page: reads the import tables (the normal
	/// and the delay-load one) of a Windows binary (PE file) and writes the names of the DLLs it
	/// imports to a text file, one per line, in the order the file lists them. A file that cannot
	/// be read as a PE image gives a file holding "ERROR!" and the reason, which the page skips.
	/// </summary>
	public class DepInterop
	{
		private DepInterop()
		{
		}

		/// <summary>
		/// Scans <paramref name="file"/> and writes its imported DLL names to
		/// <paramref name="iniFile"/> (overwritten).
		/// </summary>
		public static void DependencyScan(string file, string iniFile)
		{
			StringCollection dlls = new StringCollection();
			string error = null;
			try
			{
				ReadImports(file, dlls);
			}
			catch (Exception ex)
			{
				error = ex.Message;
			}

			StreamWriter output = new StreamWriter(iniFile, false, new UTF8Encoding(false));
			try
			{
				if (error != null)
				{
					output.WriteLine("ERROR! " + error);
				}
				else
				{
					foreach (string dll in dlls)
						output.WriteLine(dll);
				}
			}
			finally
			{
				output.Close();
			}
		}

		#region PE reading

		/// <summary>
		/// Adds the DLL names of the import directory (data directory 1) and of the delay-load
		/// import directory (13), each name once.
		/// </summary>
		private static void ReadImports(string file, StringCollection dlls)
		{
			byte[] image;
			using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				image = new byte[fs.Length];
				int read = 0;
				while (read < image.Length)
				{
					int n = fs.Read(image, read, image.Length - read);
					if (n <= 0)
						break;
					read += n;
				}
			}

			if (image.Length < 0x40 || image[0] != 'M' || image[1] != 'Z')
				throw new BadImageFormatException("The file is not a Windows executable.");
			int pe = ReadInt32(image, 0x3C);
			if (pe < 0 || pe + 24 > image.Length || ReadInt32(image, pe) != 0x00004550)
				throw new BadImageFormatException("The file has no PE header.");

			int sections = ReadUInt16(image, pe + 6);
			int optSize = ReadUInt16(image, pe + 20);
			int opt = pe + 24;
			int magic = ReadUInt16(image, opt);
			int dataDirs;
			long imageBase;
			if (magic == 0x10B)
			{
				dataDirs = opt + 96;
				imageBase = (uint)ReadInt32(image, opt + 28);
			}
			else if (magic == 0x20B)
			{
				dataDirs = opt + 112;
				imageBase = BitConverter.ToInt64(image, opt + 24);
			}
			else
				throw new BadImageFormatException("Unknown optional header.");
			int dirCount = ReadInt32(image, dataDirs - 4);
			int sectionTable = opt + optSize;

			// Import directory: 20-byte descriptors, the DLL name RVA at +12, ended by a zero entry.
			if (dirCount > 1)
			{
				int rva = ReadInt32(image, dataDirs + 8);
				if (rva != 0)
				{
					int pos = RvaToOffset(image, sectionTable, sections, rva);
					while (pos >= 0 && pos + 20 <= image.Length)
					{
						int nameRva = ReadInt32(image, pos + 12);
						if (nameRva == 0 && ReadInt32(image, pos) == 0 && ReadInt32(image, pos + 16) == 0)
							break;
						AddName(image, sectionTable, sections, nameRva, dlls);
						pos += 20;
					}
				}
			}

			// Delay-load directory: 32-byte descriptors, the name at +4; without the RVA flag
			// (attribute bit 0) the name is a virtual address.
			if (dirCount > 13)
			{
				int rva = ReadInt32(image, dataDirs + 13 * 8);
				if (rva != 0)
				{
					int pos = RvaToOffset(image, sectionTable, sections, rva);
					while (pos >= 0 && pos + 32 <= image.Length)
					{
						int attributes = ReadInt32(image, pos);
						long name = (uint)ReadInt32(image, pos + 4);
						if (name == 0)
							break;
						if ((attributes & 1) == 0)
							name -= imageBase;
						AddName(image, sectionTable, sections, (int)name, dlls);
						pos += 32;
					}
				}
			}
		}

		private static void AddName(byte[] image, int sectionTable, int sections, int rva, StringCollection dlls)
		{
			int pos = RvaToOffset(image, sectionTable, sections, rva);
			if (pos < 0)
				return;
			int end = pos;
			while (end < image.Length && image[end] != 0)
				end++;
			string name = Encoding.ASCII.GetString(image, pos, end - pos);
			if (name.Length > 0 && !dlls.Contains(name))
				dlls.Add(name);
		}

		/// <summary>
		/// The file offset of an RVA, found through the section that holds it; -1 if none does.
		/// </summary>
		private static int RvaToOffset(byte[] image, int sectionTable, int sections, int rva)
		{
			for (int i = 0; i < sections; i++)
			{
				int s = sectionTable + i * 40;
				if (s + 40 > image.Length)
					break;
				int virtualSize = ReadInt32(image, s + 8);
				int virtualAddress = ReadInt32(image, s + 12);
				int rawSize = ReadInt32(image, s + 16);
				int rawPointer = ReadInt32(image, s + 20);
				int size = Math.Max(virtualSize, rawSize);
				if (rva >= virtualAddress && rva < virtualAddress + size)
				{
					int offset = rva - virtualAddress + rawPointer;
					return (offset >= 0 && offset < image.Length) ? offset : -1;
				}
			}
			return -1;
		}

		private static int ReadInt32(byte[] b, int pos)
		{
			return BitConverter.ToInt32(b, pos);
		}

		private static int ReadUInt16(byte[] b, int pos)
		{
			return BitConverter.ToUInt16(b, pos);
		}

		#endregion
	}
}
