namespace Cylerio.ObleNix.Main.SendMail
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Threading;
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [GeneratedCode("System.Web.Services", "2.0.50727.4918"), DebuggerStepThrough, DesignerCategory("code"), WebServiceBinding(Name="SendMailSoap", Namespace="http://cylerio.com/webservices/sendmail")]
    public class SendMail : SoapHttpClientProtocol
    {
        private SendOrPostCallback SendOperationCompleted;
        private bool useDefaultCredentialsSetExplicitly;

        public event SendCompletedEventHandler SendCompleted;

        public SendMail()
        {
            this.Url = "http://www.cylerio.com/sendmail/sendmail.asmx";
            if (this.IsLocalFileSystemWebService(this.Url))
            {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else
            {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        public IAsyncResult BeginSend(string from, string to, string subject, string body, string cc, string bcc, Encoding encoding, MailFormat format, MailPriority priority, string urlBase, string urlLocation, AsyncCallback callback, object asyncState)
        {
            return base.BeginInvoke("Send", new object[] { from, to, subject, body, cc, bcc, encoding, format, priority, urlBase, urlLocation }, callback, asyncState);
        }

        public new void CancelAsync(object userState)
        {
            base.CancelAsync(userState);
        }

        public void EndSend(IAsyncResult asyncResult)
        {
            base.EndInvoke(asyncResult);
        }

        private bool IsLocalFileSystemWebService(string url)
        {
            if ((url == null) || (url == string.Empty))
            {
                return false;
            }
            Uri uri = new Uri(url);
            if ((uri.Port >= 0x400) && (string.Compare(uri.Host, "localHost", StringComparison.OrdinalIgnoreCase) == 0))
            {
                return true;
            }
            return false;
        }

        [SoapDocumentMethod("http://cylerio.com/webservices/sendmail/Send", RequestNamespace="http://cylerio.com/webservices/sendmail", ResponseNamespace="http://cylerio.com/webservices/sendmail", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void Send(string from, string to, string subject, string body, string cc, string bcc, Encoding encoding, MailFormat format, MailPriority priority, string urlBase, string urlLocation)
        {
            Outbox.Invoke("Send", new object[] { from, to, subject, body, cc, bcc, encoding, format, priority, urlBase, urlLocation });
        }

        public void SendAsync(string from, string to, string subject, string body, string cc, string bcc, Encoding encoding, MailFormat format, MailPriority priority, string urlBase, string urlLocation)
        {
            this.SendAsync(from, to, subject, body, cc, bcc, encoding, format, priority, urlBase, urlLocation, null);
        }

        public void SendAsync(string from, string to, string subject, string body, string cc, string bcc, Encoding encoding, MailFormat format, MailPriority priority, string urlBase, string urlLocation, object userState)
        {
            if (this.SendOperationCompleted == null)
            {
                this.SendOperationCompleted = new SendOrPostCallback(this.OnSendOperationCompleted);
            }
            this.InvokeAsync("Send", new object[] { from, to, subject, body, cc, bcc, encoding, format, priority, urlBase, urlLocation }, this.SendOperationCompleted, userState);
        }

        private void OnSendOperationCompleted(object arg)
        {
            if (this.SendCompleted != null)
            {
                InvokeCompletedEventArgs args = (InvokeCompletedEventArgs) arg;
                this.SendCompleted(this, new AsyncCompletedEventArgs(args.Error, args.Cancelled, args.UserState));
            }
        }

        public new string Url
        {
            get
            {
                return base.Url;
            }
            set
            {
                if (this.IsLocalFileSystemWebService(base.Url) && !this.useDefaultCredentialsSetExplicitly && !this.IsLocalFileSystemWebService(value))
                {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }

        public new bool UseDefaultCredentials
        {
            get
            {
                return base.UseDefaultCredentials;
            }
            set
            {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
    }
}
