/*
 * XML-serializable container for an array of search templates, each carrying an ID, a name and a
 * description.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Cylerio.ObleNix.UI {
	[Serializable, XmlInclude(typeof(AppSearchTempl))]
	public class AppSearchTemplates
	{
		public AppSearchTempl[] Searches;
	}

	[Serializable]
	public class AppSearchTempl
	{
		public string ID;
		public string Name;
		public string Description;

		public override string ToString()
		{
			// List controls display Name, because they use ToString.
			return Name;
		}
	}
}
