using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Reads an .ini file into the XML form that the INI Files page imports (Import INI File):
	/// a root INIFILE_CONFIG, an element per section and an attribute per key with its value.
	/// Section and key names carry a leading "_" so that names starting with a digit stay valid
	/// XML names; the page drops that first character. A section or key that occurs twice is
	/// merged, the last value winning; comments (; and #) and lines without "=" are skipped.
	/// Characters an XML name cannot hold (such as spaces) are written in XmlConvert's _xHHHH_
	/// form, which the page takes over as it reads it.
	/// </summary>
	public class INI2XML
	{
		private INI2XML()
		{
		}

		public static void Convert(string iniFile, string xmlFile)
		{
			// section name -> (key name -> value), both in file order
			ArrayList sections = new ArrayList();
			Hashtable keysBySection = new Hashtable();
			Hashtable valuesBySection = new Hashtable();
			string section = null;

			StreamReader reader = new StreamReader(iniFile, Encoding.Default, true);
			try
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					line = line.Trim();
					if (line.Length == 0 || line[0] == ';' || line[0] == '#')
						continue;
					if (line[0] == '[')
					{
						int close = line.IndexOf(']');
						section = (close > 1 ? line.Substring(1, close - 1) : line.Substring(1)).Trim();
						if (!keysBySection.ContainsKey(section))
						{
							sections.Add(section);
							keysBySection.Add(section, new ArrayList());
							valuesBySection.Add(section, new Hashtable());
						}
						continue;
					}
					int eq = line.IndexOf('=');
					if (section == null || eq <= 0)
						continue;
					string key = line.Substring(0, eq).Trim();
					string value = line.Substring(eq + 1).Trim();
					ArrayList keys = (ArrayList)keysBySection[section];
					Hashtable values = (Hashtable)valuesBySection[section];
					if (!values.ContainsKey(key))
						keys.Add(key);
					values[key] = value;
				}
			}
			finally
			{
				reader.Close();
			}

			XmlTextWriter writer = new XmlTextWriter(xmlFile, Encoding.UTF8);
			try
			{
				writer.Formatting = Formatting.Indented;
				writer.WriteStartDocument();
				writer.WriteStartElement("INIFILE_CONFIG");
				foreach (string name in sections)
				{
					writer.WriteStartElement(XmlConvert.EncodeLocalName("_" + name));
					Hashtable values = (Hashtable)valuesBySection[name];
					foreach (string key in (ArrayList)keysBySection[name])
					{
						writer.WriteAttributeString(XmlConvert.EncodeLocalName("_" + key), (string)values[key]);
					}
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
				writer.WriteEndDocument();
			}
			finally
			{
				writer.Close();
			}
		}
	}
}
