/*
 * Three-valued enumeration serialized by member name in the services XML namespace, whose default
 * is Documents.
 */
namespace Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.RegServiceStub {
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/dsp/2002/services")]
    public enum ListType {
        
        Documents,
        
        Collections,
        
        DocumentsAndCollections,
    }
}
