/*
 * Defines the data contracts exchanged for a license and the computers registered under it.
 * License carries identifiers, renewal and support flags, dates, durations and a list of
 * LicenseComputer entries. Each entry holds hardware identification strings, a version and an
 * authorization code. Both classes are property bags for DataContractSerializer with no validation
 * or behavior of their own. Both implement IExtensibleDataObject, so elements they do not know are
 * kept in ExtensionData and written back when the object is serialized again.
 */
namespace Ralvovex.Server.Licensing
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using Ralvovex.Server.Common;

    /// <summary>
    /// DebuggerStepThrough makes the debugger step over these accessors. DataMember attributes here
    /// have no Order, so the serializer writes members in alphabetical name order; renaming a
    /// property changes both its element name and its position on the wire. The contract namespace
    /// must match the peer's for elements to bind.
    /// </summary>
    [DebuggerStepThrough, GeneratedCode("System.Runtime.Serialization", "4.0.0.0"), DataContract(Name="License", Namespace="http://www.dorronia.com/Server/Licensing")]
    public class License : IExtensibleDataObject
    {
        /// <summary>
        /// This field holds unknown elements kept during deserialization; it is not itself a
        /// DataMember.
        /// </summary>
        private ExtensionDataObject extensionDataField;
        /// <summary>
        /// This field starts null. The serializer fills it from the message, but code that builds a
        /// License by hand must assign a list before adding entries.
        /// </summary>
        private List<LicenseComputer> ComputersField;
        private Guid CustomerIDField;
        private Guid IDField;
        private bool IsAutoRenewableField;
        private bool IsRenewableField;
        private bool IsSupportField;
        private bool IsSupportAutoRenewableField;
        private string KeyField;
        /// <summary>
        /// Until they are set, DateTime fields default to DateTime.MinValue and TimeSpan fields to
        /// TimeSpan.Zero.
        /// </summary>
        private DateTime LastRenewalDateField;
        private DateTime LastSupportRenewalDateField;
        private string LicenseeNameField;
        /// <summary>
        /// This value is stored independently of Computers; nothing in this class compares
        /// Computers.Count with it.
        /// </summary>
        private int MaxComputersField;
        private Guid ProductIDField;
        private TimeSpan RenewalDurationField;
        private bool SupportHotFixesField;
        private TimeSpan SupportRenewalDurationField;
        private bool SupportSecurityFixesField;
        private bool SupportServicePacksField;

        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        /// <summary>
        /// The list is serialized in order, so the order of its entries survives a round trip.
        /// </summary>
        [DataMember]
        public List<LicenseComputer> Computers
        {
            get
            {
                return this.ComputersField;
            }
            set
            {
                this.ComputersField = value;
            }
        }

        [DataMember]
        public Guid CustomerID
        {
            get
            {
                return this.CustomerIDField;
            }
            set
            {
                this.CustomerIDField = value;
            }
        }

        [DataMember]
        public Guid ID
        {
            get
            {
                return this.IDField;
            }
            set
            {
                this.IDField = value;
            }
        }

        [DataMember]
        public bool IsAutoRenewable
        {
            get
            {
                return this.IsAutoRenewableField;
            }
            set
            {
                this.IsAutoRenewableField = value;
            }
        }

        [DataMember]
        public bool IsRenewable
        {
            get
            {
                return this.IsRenewableField;
            }
            set
            {
                this.IsRenewableField = value;
            }
        }

        [DataMember]
        public bool IsSupport
        {
            get
            {
                return this.IsSupportField;
            }
            set
            {
                this.IsSupportField = value;
            }
        }

        [DataMember]
        public bool IsSupportAutoRenewable
        {
            get
            {
                return this.IsSupportAutoRenewableField;
            }
            set
            {
                this.IsSupportAutoRenewableField = value;
            }
        }

        /// <summary>
        /// Key is carried as an opaque string; this class does not check its format.
        /// </summary>
        [DataMember]
        public string Key
        {
            get
            {
                return this.KeyField;
            }
            set
            {
                this.KeyField = value;
            }
        }

        /// <summary>
        /// DataContractSerializer writes a DateTime together with its Kind, so the same instant
        /// held as local time and as UTC produces different XML.
        /// </summary>
        [DataMember]
        public DateTime LastRenewalDate
        {
            get
            {
                return this.LastRenewalDateField;
            }
            set
            {
                this.LastRenewalDateField = value;
            }
        }

        /// <summary>
        /// This has the same serialization behavior as LastRenewalDate; keep the two in the same
        /// Kind if they are compared.
        /// </summary>
        [DataMember]
        public DateTime LastSupportRenewalDate
        {
            get
            {
                return this.LastSupportRenewalDateField;
            }
            set
            {
                this.LastSupportRenewalDateField = value;
            }
        }

        [DataMember]
        public string LicenseeName
        {
            get
            {
                return this.LicenseeNameField;
            }
            set
            {
                this.LicenseeNameField = value;
            }
        }

        [DataMember]
        public int MaxComputers
        {
            get
            {
                return this.MaxComputersField;
            }
            set
            {
                this.MaxComputersField = value;
            }
        }

        [DataMember]
        public Guid ProductID
        {
            get
            {
                return this.ProductIDField;
            }
            set
            {
                this.ProductIDField = value;
            }
        }

        /// <summary>
        /// TimeSpan is written as an xsd:duration string; for example, ten minutes becomes PT10M.
        /// </summary>
        [DataMember]
        public TimeSpan RenewalDuration
        {
            get
            {
                return this.RenewalDurationField;
            }
            set
            {
                this.RenewalDurationField = value;
            }
        }

        [DataMember]
        public bool SupportHotFixes
        {
            get
            {
                return this.SupportHotFixesField;
            }
            set
            {
                this.SupportHotFixesField = value;
            }
        }

        /// <summary>
        /// This is serialized the same way as RenewalDuration and is independent of it.
        /// </summary>
        [DataMember]
        public TimeSpan SupportRenewalDuration
        {
            get
            {
                return this.SupportRenewalDurationField;
            }
            set
            {
                this.SupportRenewalDurationField = value;
            }
        }

        [DataMember]
        public bool SupportSecurityFixes
        {
            get
            {
                return this.SupportSecurityFixesField;
            }
            set
            {
                this.SupportSecurityFixesField = value;
            }
        }

        [DataMember]
        public bool SupportServicePacks
        {
            get
            {
                return this.SupportServicePacksField;
            }
            set
            {
                this.SupportServicePacksField = value;
            }
        }
    }

    /// <summary>
    /// LicenseComputer follows the same contract rules as License; each item in License.Computers
    /// is one of these.
    /// </summary>
    [DebuggerStepThrough, GeneratedCode("System.Runtime.Serialization", "4.0.0.0"), DataContract(Name="LicenseComputer", Namespace="http://www.dorronia.com/Server/Licensing")]
    public class LicenseComputer : IExtensibleDataObject
    {
        /// <summary>
        /// This field keeps unknown elements for round-tripping, as in License.
        /// </summary>
        private ExtensionDataObject extensionDataField;
        private string AuthorizationCodeField;
        private string ComputerNameField;
        /// <summary>
        /// This member's type must itself be serializable by DataContractSerializer, or serializing
        /// any License that contains this computer fails.
        /// </summary>
        private SoftwareVersion CurrentVersionField;
        /// <summary>
        /// HDDSerials and MACAddresses are single strings despite their plural names; how several
        /// values are packed into one is not defined in this class.
        /// </summary>
        private string HDDSerialsField;
        private Guid IDField;
        private string MACAddressesField;
        private string MBSerialField;

        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        /// <summary>
        /// AuthorizationCode is a free string, and nothing here ties it to the hardware fields.
        /// </summary>
        [DataMember]
        public string AuthorizationCode
        {
            get
            {
                return this.AuthorizationCodeField;
            }
            set
            {
                this.AuthorizationCodeField = value;
            }
        }

        [DataMember]
        public string ComputerName
        {
            get
            {
                return this.ComputerNameField;
            }
            set
            {
                this.ComputerNameField = value;
            }
        }

        [DataMember]
        public SoftwareVersion CurrentVersion
        {
            get
            {
                return this.CurrentVersionField;
            }
            set
            {
                this.CurrentVersionField = value;
            }
        }

        [DataMember]
        public string HDDSerials
        {
            get
            {
                return this.HDDSerialsField;
            }
            set
            {
                this.HDDSerialsField = value;
            }
        }

        /// <summary>
        /// This ID is separate from License.ID. An entry is linked to its License only by appearing
        /// in that License's Computers list.
        /// </summary>
        [DataMember]
        public Guid ID
        {
            get
            {
                return this.IDField;
            }
            set
            {
                this.IDField = value;
            }
        }

        [DataMember]
        public string MACAddresses
        {
            get
            {
                return this.MACAddressesField;
            }
            set
            {
                this.MACAddressesField = value;
            }
        }

        [DataMember]
        public string MBSerial
        {
            get
            {
                return this.MBSerialField;
            }
            set
            {
                this.MBSerialField = value;
            }
        }
    }
}
