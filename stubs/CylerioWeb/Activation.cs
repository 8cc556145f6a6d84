// Stand-in for the maker's licence activation web service (a SOAP proxy in the original).
// There is no licence server here: every activation, validation and licence check is refused.
using System;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace Cylerio.Support.CylerioWeb
{
	[WebServiceBinding(Name="ActivationSoap", Namespace="http://vendor.example/webservices/")]
	public class Activation : SoapHttpClientProtocol
	{
		private delegate ActivateResult ActivateHandler();
		private delegate bool ValidateHandler();

		public Activation()
		{
			Url = Environment.GetEnvironmentVariable("CYLERIO_WEB_URL") ?? "http://localhost/Activation";
			Timeout = 30000;
		}

		private static ActivateResult Refuse() { return ActivateResult.SerialNotFound; }
		private static bool RefuseValidation() { return false; }

		/// <summary>
		/// Every argument is ignored and nothing is sent to Url, unlike a generated SOAP proxy,
		/// whose Begin call posts its arguments to the service at Url.
		/// </summary>
		public IAsyncResult BeginActivate2(string serial, string sysDriveID, string mac, string videoCard, string cpuID, string ram, string totalHDSizeMB, string motherboard, int productID, string version, AsyncCallback callback, object asyncState)
		{
			return new ActivateHandler(Refuse).BeginInvoke(callback, asyncState);
		}

		public ActivateResult EndActivate2(IAsyncResult asyncResult)
		{
			return ((ActivateHandler)((System.Runtime.Remoting.Messaging.AsyncResult)asyncResult).AsyncDelegate).EndInvoke(asyncResult);
		}

		public bool IsValidLicense2(string serial, string sysDriveID, string mac, string videoCard, string cpuID, string ram, string totalHDSizeMB, string motherboard, int productID, string version)
		{
			return RefuseValidation();
		}

		public IAsyncResult BeginSerialValidate(string serial, int productID, string version, AsyncCallback callback, object asyncState)
		{
			return new ValidateHandler(RefuseValidation).BeginInvoke(callback, asyncState);
		}

		public bool EndSerialValidate(IAsyncResult asyncResult)
		{
			return ((ValidateHandler)((System.Runtime.Remoting.Messaging.AsyncResult)asyncResult).AsyncDelegate).EndInvoke(asyncResult);
		}
	}
}
