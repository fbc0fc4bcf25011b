/*
 * XML-serializable data types for a registration web service: a Registration entry listing the
 * application types it provides, plus request and response wrappers for getting, putting, updating
 * and deleting entries and for reporting an interface version. Update and delete requests carry an
 * int checksum, the same type ChecksumResponse holds.
 */
using System.Xml.Serialization;

namespace Obrefen.MivaLix.PluginApp.MFDConnection.cuiRegistrationStub {

    [XmlType(Namespace = "http://www.obrefen.com/webservices/office/cuiregistration/1")]
    public class Registration {
        public string Name;
        public string Description;
        public string VendorName;
        public string SmallIconUrl;
        public string LargeIconUrl;
        public string Url;
        public string DescriptionUrl;
        public bool IsDisabled;

        /// <summary>
        /// XmlSerializer treats this as the flag for IsDisabled: when false, IsDisabled is left out
        /// of the output, and reading an IsDisabled element sets it to true.
        /// </summary>
        [XmlIgnore]
        public bool IsDisabledSpecified;

        /// <summary>
        /// Each array item becomes its own repeated Provides element directly inside Registration,
        /// with no wrapping element; a null array writes none.
        /// </summary>
        [XmlElement("Provides")]
        public RegistrationProvides[] Provides;
    }

    [XmlType(Namespace = "http://www.obrefen.com/webservices/office/cuiregistration/1")]
    public class RegistrationProvides {
        public ApplicationType Type;
        public bool MustProvide;
    }

    [XmlType(Namespace = "http://www.obrefen.com/webservices/office/cuiregistration/1")]
    public class GetRegistrationRequest {
        /// <summary>
        /// XmlSerializer uses field names as element names, so this lowercase spelling appears as
        /// written in the XML.
        /// </summary>
        public string name;
    }

    [XmlType(Namespace = "http://www.obrefen.com/webservices/office/cuiregistration/1")]
    public class UpdateRegistrationRequest {
        public Registration entry;
        public int checksum;
    }

    [XmlType(Namespace = "http://www.obrefen.com/webservices/office/cuiregistration/1")]
    public class VoidResponse {
    }

    [XmlType(Namespace = "http://www.obrefen.com/webservices/office/cuiregistration/1")]
    public class DeleteRegistrationRequest {
        public string name;
        public int checksum;
    }

    [XmlType(Namespace = "http://www.obrefen.com/webservices/office/cuiregistration/1")]
    public class ChecksumResponse {
        public int Checksum;
    }

    [XmlType(Namespace = "http://www.obrefen.com/webservices/office/cuiregistration/1")]
    public class PutRegistrationRequest {
        public Registration entry;
    }

    [XmlType(Namespace = "http://www.obrefen.com/webservices/office/cuiregistration/1")]
    public class InterfaceVersion {
        public short MajorVersion;
        public short MinorVersion;
        public short Revision;
    }

    /// <summary>
    /// Values are written to XML by member name, such as xeSERVICE, not by number.
    /// </summary>
    [XmlType(Namespace = "http://www.obrefen.com/webservices/office/cuiregistration/1")]
    public enum ApplicationType {
        xeSERVICE = 0,
        xeACCOUNTING = 1,
        xeAUTHORIZATION = 2,
        xeAUTHENTICATION = 3,
    }
}
