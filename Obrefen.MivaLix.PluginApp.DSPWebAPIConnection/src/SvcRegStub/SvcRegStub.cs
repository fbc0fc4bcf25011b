/*
 * Two enumerations serialized by member name. AuthType defaults to CurrentUser, and this
 * ServiceActions has a fifth member, ListDocuments, which the WfMgrStub enum of the same XML name
 * lacks.
 */
namespace Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.SvcRegStub {
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/dsp/2002/services")]
    public enum AuthType {
        
        CurrentUser,
        
        WindowsCredential,
        
        BasicCredential,
        
        KerberosForwardableTGT,
        
        Custom,
        
        None,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public enum ServiceActions {
        
        SendDocument,
        
        TransformDocument,
        
        ProduceDocument,
        
        StoreDocument,
        
        ListDocuments,
    }
}
