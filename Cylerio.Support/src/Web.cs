/*
 * Prepares a SOAP client before calls: it applies proxy settings only when the shared static
 * configuration enables them, then always sets basic-auth credentials and a timeout.
 */
using System;
using System.Web.Services.Protocols;
using System.Net;

namespace Cylerio.Support
{
	public class Web
	{
		private Web() {}

        /// <summary>
        /// Process-wide static settings read on every Authorize call, so they must be set before
        /// it.
        /// </summary>
        public struct ProxyCfg
        {
            public static bool UseProxy = false;
            public static int Port;
            public static string Server;
            public static string User;
            public static string Password;
            public static string Domain;
        }
        public static void Authorize(SoapHttpClientProtocol webService)
        {
            if(ProxyCfg.UseProxy == true) 
            {
                WebProxy webProxy = new WebProxy( ProxyCfg.Server, ProxyCfg.Port);
                webProxy.Credentials = new NetworkCredential(ProxyCfg.User, ProxyCfg.Password, ProxyCfg.Domain );
                webService.Proxy = webProxy;
            }

            // Credentials are tied to the client's current Url, so set Url before calling this.
            CredentialCache cr = new CredentialCache();
            NetworkCredential crbasic = new NetworkCredential("SERVICE_USER", "SERVICE_PASSWORD");
            cr.Add(new Uri(webService.Url), "Basic", crbasic);
            webService.Credentials = cr;
            // Milliseconds: 180000 is three minutes.
            webService.Timeout = 180000;
        }
	}
}
