namespace Ralvovex.Server.Licensing.Bindings
{
    using System;
    using System.ServiceModel;
    using System.Xml;

    public class LicenseServerTCPBinding : NetTcpBinding
    {

        public LicenseServerTCPBinding()
        {
            this.SetDefaults();
        }

        public LicenseServerTCPBinding(NetTcpSecurity CustomSecurity)
        {
            this.SetDefaults();
            this.Security = CustomSecurity;
        }

        public LicenseServerTCPBinding(XmlDictionaryReaderQuotas ReaderQuotas)
        {
            this.SetDefaults();
            this.ReaderQuotas = ReaderQuotas;
        }

        public LicenseServerTCPBinding(NetTcpSecurity CustomSecurity, XmlDictionaryReaderQuotas ReaderQuotas)
        {
            this.SetDefaults();
            this.Security = CustomSecurity;
            this.ReaderQuotas = ReaderQuotas;
        }

        private void SetDefaults()
        {


            this.CloseTimeout = new TimeSpan(600000000L);
            this.Name = "License Server TCP Binding";
            this.Namespace = "";
            this.OpenTimeout = new TimeSpan(600000000L);
            this.ReceiveTimeout = new TimeSpan(6000000000L);
            this.SendTimeout = new TimeSpan(600000000L);
            HostNameComparisonMode = System.ServiceModel.HostNameComparisonMode.StrongWildcard;
            ListenBacklog = 0x80;
            MaxBufferPoolSize = 0x80000L;
            MaxBufferSize = 0x10000;
            MaxConnections = 0x400;
            MaxReceivedMessageSize = 0x10000L;
            PortSharingEnabled = false;
            if (ReliableSession != null)
            {
                ReliableSession.Enabled = false;
                ReliableSession.InactivityTimeout = new TimeSpan(6000000000L);
                ReliableSession.Ordered = false;
            }
            TransactionFlow = true;
            TransactionProtocol = TransactionProtocol.Default;
            TransferMode = System.ServiceModel.TransferMode.Buffered;

            this.Security = Ralvovex.Server.Licensing.Bindings.Security.CreateLicenseServerTCPSecuritySecurity();
        }
 
    }
}
