/*
 * Carries a four-part version number plus an optional text suffix as a WCF data contract, so a
 * client can send it, for example as LicenseComputer.CurrentVersion in the licence calls. Each
 * DataMember property only stores and returns its backing field; nothing checks the range or order
 * of the parts. ExtensionData keeps any members a sender includes that this contract does not
 * know, so they survive a read-and-resend round trip.
 */
namespace Ralvovex.Server.Common
{
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Runtime.Serialization;

    [DebuggerStepThrough, GeneratedCode("System.Runtime.Serialization", "4.0.0.0"), DataContract(Name="SoftwareVersion", Namespace="http://www.dorronia.com/Server/Common")]
    public class SoftwareVersion : IExtensibleDataObject
    {
        /// <summary>
        /// Filled by the data contract serializer on read and written back on write; nothing here
        /// inspects it.
        /// </summary>
        private ExtensionDataObject extensionDataField;
        private int BuildField;
        private int MajorField;
        private int MinorField;
        private int RevisionField;
        /// <summary>
        /// May stay null; the example client never sets it.
        /// </summary>
        private string SuffixField;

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
        /// A part the sender omits is left at its default, 0 for the int members.
        /// </summary>
        [DataMember]
        public int Build
        {
            get
            {
                return this.BuildField;
            }
            set
            {
                this.BuildField = value;
            }
        }

        [DataMember]
        public int Major
        {
            get
            {
                return this.MajorField;
            }
            set
            {
                this.MajorField = value;
            }
        }

        [DataMember]
        public int Minor
        {
            get
            {
                return this.MinorField;
            }
            set
            {
                this.MinorField = value;
            }
        }

        [DataMember]
        public int Revision
        {
            get
            {
                return this.RevisionField;
            }
            set
            {
                this.RevisionField = value;
            }
        }

        [DataMember]
        public string Suffix
        {
            get
            {
                return this.SuffixField;
            }
            set
            {
                this.SuffixField = value;
            }
        }
    }
}
