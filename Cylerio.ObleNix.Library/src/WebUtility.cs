/*
 * Copies the proxy settings into the shared ProxyCfg state, asking the user for credentials when
 * needed.
 */
using System;
using Cylerio.ObleNix.Library;
using NETXP.Library;
using Cylerio.Support;
using static Cylerio.Support.Web;
namespace Cylerio.ObleNix.Library
{
	/// <summary>
	/// Handles proxy server authentication.
	/// </summary>
	public class WebUtility
	{
		private WebUtility()
		{
		}

        public static void InitializeProxySettings(Settings settings)
        {
            if (settings.UseProxyServer)
            {
                // The prompt appears only when the proxy is not yet enabled or the stored server
                // or port differs from the settings, so an unchanged setup asks nothing.
                if (!ProxyCfg.UseProxy || !ProxyCfg.Server.Equals(settings.ProxyHost) || ProxyCfg.Port != settings.ProxyPort)
                {
                    Authenticate auth = new Authenticate();
                    Utility.SetXPPasswordChar(auth.ProxyPassword);
                    // On cancel ProxyCfg stays as it was; on OK the host, port and entered
                    // credentials are copied in.
                    if (auth.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        ProxyCfg.UseProxy = true;
                        ProxyCfg.Server = settings.ProxyHost;
                        ProxyCfg.Port = settings.ProxyPort;
                        ProxyCfg.User = auth.ProxyUser.Text;
                        ProxyCfg.Password = auth.ProxyPassword.Text;
                        ProxyCfg.Domain = auth.ProxyDomain.Text;
                    }
                }
            }
        }
	}
}
