/*
 * Defines the data shapes that XmlSerializer maps to and from XML in the api-data namespace for
 * the web service: workflow metadata, a full workflow with runtime properties and orchestration, a
 * destination reference, and a summary record with usage counts. Scalar fields become XML
 * attributes, while nested objects and arrays become child elements. Optional values follow the
 * serializer's default-value and Specified-flag conventions, so those members decide whether an
 * attribute appears in the XML at all.
 */
namespace Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.WfMgrStub {
    using System.Xml.Serialization;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml;
    using System.ComponentModel;
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public class WorkflowMetadata {
        
        public AccessInfo accessInfo;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Guid workflowID;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string description;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string owner;
        
        /// <summary>
        /// DefaultValue makes XmlSerializer omit this attribute when it equals
        /// OBREFEN_MIVALIX_PROGRAMMATIC, and the matching initializer makes a document without it
        /// read back as that same value, so the two must stay in step.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(WorkflowType.OBREFEN_MIVALIX_PROGRAMMATIC)]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public WorkflowType workflowType = WorkflowType.OBREFEN_MIVALIX_PROGRAMMATIC;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public class Workflow {
        
        public WorkflowMetadata workflowMetadata;
        
        /// <summary>
        /// With no wrapper element, each array item is written as its own runtimeProperty element
        /// directly inside the workflow, and a null array writes none.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("runtimeProperty")]
        public Property[] runtimeProperty;
        
        public Orchestration orchestration;
        
        /// <summary>
        /// The default is given as the string "1.1" with a type because attribute arguments cannot
        /// be decimal literals.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(decimal), "1.1")]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal schemaVersion = 1.1M;
        
        /// <summary>
        /// XmlSerializer writes schemaVersion only when this flag is true and sets it when reading
        /// finds the attribute, so a new Workflow omits the version unless the caller sets the
        /// flag.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool schemaVersionSpecified;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public class DestinationData {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Guid workflowID;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Guid workflowStepID;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string destinationName;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string serviceID;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public class WorkflowData {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Guid workflowID;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string workflowName;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string workflowDescription;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ownerName;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public AccessType accessType;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime timeLastUsed;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime timeLastEdited;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int templatePublicationCount;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int formPublicationCount;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int allPublicationCount;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public WorkflowType workflowType;
        
        /// <summary>
        /// Same convention for workflowType: while false, the attribute is not written, and after
        /// reading, false means the document had none and the field keeps the enum's zero value.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool workflowTypeSpecified;
    }
}
