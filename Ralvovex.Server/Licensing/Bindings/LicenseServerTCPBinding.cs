/*
 * Configures a NetTcpBinding subclass for the license server. Each of its four constructors first
 * calls SetDefaults, which sets timeouts, size and connection limits, disables reliable sessions
 * and installs a security object whose mode is None. The constructor then overwrites Security
 * and/or ReaderQuotas with the values the caller passed.
 */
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
            // This must stay after SetDefaults, which replaces Security with a new None-mode
            // instance. Swapping the two lines would discard the caller's settings.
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


            this.CloseTimeout = TimeSpan.FromMinutes(1);
            this.Name = "License Server TCP Binding";
            this.Namespace = "";
            this.OpenTimeout = TimeSpan.FromMinutes(1);
            // ReceiveTimeout is 10 minutes here, against 1 minute on the WSHTTP binding.
            this.ReceiveTimeout = TimeSpan.FromMinutes(10);
            this.SendTimeout = TimeSpan.FromMinutes(1);
            HostNameComparisonMode = System.ServiceModel.HostNameComparisonMode.StrongWildcard;
            // 0x80 is 128 queued connection requests and 0x400 is 1024 connections. 0x80000 is a
            // 524288-byte buffer pool, and 0x10000 is 65536 bytes, used both for the buffer and
            // for the largest accepted message.
            ListenBacklog = 0x80;
            MaxBufferPoolSize = 0x80000L;
            // With TransferMode.Buffered, WCF requires MaxBufferSize to equal
            // MaxReceivedMessageSize, so change these two together.
            MaxBufferSize = 0x10000;
            MaxConnections = 0x400;
            MaxReceivedMessageSize = 0x10000L;
            PortSharingEnabled = false;
            // While Enabled is false, the inactivity timeout and ordering set below have no
            // effect.
            if (ReliableSession != null)
            {
                ReliableSession.Enabled = false;
                ReliableSession.InactivityTimeout = TimeSpan.FromMinutes(10);
                ReliableSession.Ordered = false;
            }
            TransactionFlow = true;
            TransactionProtocol = TransactionProtocol.Default;
            TransferMode = System.ServiceModel.TransferMode.Buffered;

            this.Security = Ralvovex.Server.Licensing.Bindings.Security.CreateLicenseServerTCPSecuritySecurity();
        }
 
    }
}
