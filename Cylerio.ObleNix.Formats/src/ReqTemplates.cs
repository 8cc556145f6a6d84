/*
 * Serializable data classes nest: ReqTemplates holds ReqXML requirements, and each ReqXML holds
 * XMLEnvVar entries; public fields and parameterless constructors let XmlSerializer read and write
 * them.
 */
using System;
using System.Xml.Serialization;

namespace Cylerio.ObleNix.Formats
{
	[Serializable]
	public class XMLEnvVar
	{
		public string VarName;
		public string ValueName;
		public bool IsRegVar;
		public string RegPath;

		public XMLEnvVar() {}
	}

	/// <summary>
	/// XmlInclude registers the named type with XmlSerializer as an extra known type.
	/// </summary>
	[Serializable, XmlInclude(typeof(XMLEnvVar))]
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

		public ReqXML() {}
	}

	[Serializable, System.Xml.Serialization.XmlInclude(typeof(ReqXML))]
	public class ReqTemplates
	{
		public ReqXML[] Requirements;

		public ReqTemplates() {}
	}
}
