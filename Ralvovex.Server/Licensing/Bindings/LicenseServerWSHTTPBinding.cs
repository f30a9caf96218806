namespace Ralvovex.Server.Licensing.Bindings
{
    using System;
    using System.ServiceModel;
    using System.Xml;
    using System.Text;



    public class LicenseServerWSHTTPBinding : WSHttpBinding
    {


        public LicenseServerWSHTTPBinding()
        {
            this.SetDefaults();
        }

        public LicenseServerWSHTTPBinding(WSHttpSecurity CustomSecurity)
        {
            this.SetDefaults();
            this.Security = CustomSecurity;
        }

        public LicenseServerWSHTTPBinding(XmlDictionaryReaderQuotas ReaderQuotas)
        {
            this.SetDefaults();
            this.ReaderQuotas = ReaderQuotas;
        }

        public LicenseServerWSHTTPBinding(WSHttpSecurity CustomSecurity, XmlDictionaryReaderQuotas ReaderQuotas)
        {
            this.SetDefaults();
            this.Security = CustomSecurity;
            this.ReaderQuotas = ReaderQuotas;
        }

        private void SetDefaults()
        {

            this.CloseTimeout = new TimeSpan(600000000L);
            this.Name = "License Server WSHTTP Binding";
            this.Namespace = "";
            this.OpenTimeout = new TimeSpan(600000000L);
            this.ReceiveTimeout = new TimeSpan(600000000L);
            this.SendTimeout = new TimeSpan(600000000L);
            AllowCookies = false;
            BypassProxyOnLocal = false;
            HostNameComparisonMode = System.ServiceModel.HostNameComparisonMode.StrongWildcard;
            MaxBufferPoolSize = 0x80000L;
            MaxReceivedMessageSize = 0x10000L;
            ReliableSession.Enabled = false;
            ReliableSession.InactivityTimeout = new TimeSpan(6000000000L);
            ReliableSession.Ordered = false;
            TextEncoding = Encoding.UTF8;

            TransactionFlow = true;

            this.Security.Mode = System.ServiceModel.SecurityMode.None;
        }
    }
}
