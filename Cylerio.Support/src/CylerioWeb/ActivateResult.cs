/*
 * Lists the outcomes an activation request can return, serialized under a fixed XML namespace.
 */
using System.Xml.Serialization;

namespace Cylerio.Support.CylerioWeb
{
	[XmlTypeAttribute(Namespace="http://vendor.example/webservices/")]
	public enum ActivateResult
	{
		Success,
		TooMany,
		SerialNotFound,
	}

}
