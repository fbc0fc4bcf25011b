/*
 * Maps a label and description to XML through XmlSerializer; both public fields become child
 * elements under a root bound to the declared namespace.
 */
using System.Xml.Serialization;
using System.Xml;

namespace Obrefen.MivaLix.PluginApp.Common
{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/xeip")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/xeip", IsNullable=false)]
    public class displayText
    {
        public string label;
        public string description;
    }
}
