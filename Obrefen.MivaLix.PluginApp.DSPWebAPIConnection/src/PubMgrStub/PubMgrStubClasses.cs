namespace Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.PubMgrStub {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "1.0.3705.2725")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ContentFileNameProperty))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ImageFormatProperty))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SelectionListProperty))]
    public partial class Property {
        
        /// <remarks/>
        public Presentation presentation;
        
        /// <remarks/>
        public object value;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool valueRequired;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "1.0.3705.2725")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FFSSPropertyPresentation))]
    public partial class Presentation {
        
        /// <remarks/>
        public string label;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "1.0.3705.2725")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public partial class FFSSPropertyPresentation : Presentation {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isEditable;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isValueMasked;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "1.0.3705.2725")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public partial class ContentFileNameProperty : Property {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "1.0.3705.2725")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public partial class ImageFormatProperty : Property {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "1.0.3705.2725")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public partial class SelectionListProperty : Property {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "1.0.3705.2725")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public partial class FileNamePolicy {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string baseName;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public DocumentNameAppendMode appendMode;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool truncateTo8;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool useScanSrc;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "1.0.3705.2725")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RuntimePropAssignment))]
    public abstract partial class Assignment {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "1.0.3705.2725")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public partial class RuntimePropAssignment : Assignment {
        
        /// <remarks/>
        public string toElement;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string propID;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlNamespaceDeclarationsAttribute()]
        public System.Xml.Serialization.XmlSerializerNamespaces Namespaces;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "1.0.3705.2725")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public partial class PropertyChange {
        
        /// <remarks/>
        public Property dataItem;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public PropertyChangeType changeType;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string changeLocation;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlNamespaceDeclarationsAttribute()]
        public System.Xml.Serialization.XmlSerializerNamespaces Namespaces;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "1.0.3705.2725")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FormPublicationOptions))]
    public partial class TemplatePublicationOptions {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("propertyUpdate")]
        public Property[] propertyUpdate;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("metadataItemChange")]
        public PropertyChange[] metadataItemChange;
        
        /// <remarks/>
        public ScanInputOptions scanSettings;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ExpirationPeriod expirationPeriod;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isOneTimeUse;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "1.0.3705.2725")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public partial class FormPublicationOptions : TemplatePublicationOptions {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("device")]
        public DeviceIdentifier[] device;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("precheckedDestinationStep")]
        public System.Guid[] precheckedDestinationStep;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string formDescription;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public DataGlyphSize glyphSize;
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(false)]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool allDestinationsPrechecked = false;
    }
}
