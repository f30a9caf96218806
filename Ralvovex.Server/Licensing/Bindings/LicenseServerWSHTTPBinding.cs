/*
 * Configures a WSHttpBinding subclass for the license server. Each constructor applies fixed
 * one-minute timeouts, a 65536-byte message limit, UTF-8 text encoding and security mode None,
 * then overrides Security and/or ReaderQuotas with the caller's values.
 */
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
            // This is assigned after SetDefaults, so the caller's object replaces the one whose
            // Mode SetDefaults has just set to None.
            this.Security = CustomSecurity;
            this.ReaderQuotas = ReaderQuotas;
        }

        private void SetDefaults()
        {

            this.CloseTimeout = TimeSpan.FromMinutes(1);
            this.Name = "License Server WSHTTP Binding";
            this.Namespace = "";
            this.OpenTimeout = TimeSpan.FromMinutes(1);
            this.ReceiveTimeout = TimeSpan.FromMinutes(1);
            this.SendTimeout = TimeSpan.FromMinutes(1);
            AllowCookies = false;
            BypassProxyOnLocal = false;
            HostNameComparisonMode = System.ServiceModel.HostNameComparisonMode.StrongWildcard;
            MaxBufferPoolSize = 0x80000L;
            MaxReceivedMessageSize = 0x10000L;
            // Reliable sessions are off, so the inactivity timeout and ordering below are carried
            // along but not used.
            ReliableSession.Enabled = false;
            ReliableSession.InactivityTimeout = TimeSpan.FromMinutes(10);
            ReliableSession.Ordered = false;
            TextEncoding = Encoding.UTF8;

            TransactionFlow = true;

            // The existing Security object is edited in place here, whereas the TCP binding swaps
            // in a new object from the Security factory class.
            this.Security.Mode = System.ServiceModel.SecurityMode.None;
        }
    }
}
