namespace Cylerio.ObleNix.Main.SendMail
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;

    [GeneratedCode("System.Xml", "2.0.50727.4918"), XmlType(Namespace="http://cylerio.com/webservices/sendmail"), Serializable, DesignerCategory("code"), DebuggerStepThrough]
    public abstract class Encoding
    {
        protected Encoding()
        {
        }
    }
}
