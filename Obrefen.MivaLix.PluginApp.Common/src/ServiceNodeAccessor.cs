using System;
using System.Runtime.Serialization;
using System.Xml;
using Obrefen.MivaLix.PluginApp.Common;

namespace Obrefen.MivaLix.PluginApp.Common
{
	///
	/// Abstract base class, holds nothing concrete.  
	///

	public abstract class ServiceNodeAccessor
	{
		/// <summary>
		/// Serialize this into xml format.
		/// </summary>
		/// <returns>The accessor as an Xml string.</returns>
		abstract public String ToXmlString ();

		/// <summary>
		/// Creates the appropriate service node accessor derived subclass object, based on the contents of the Xml string.
		/// </summary>
		/// <param name="xmlString">The string containing the contents.</param>
		/// <returns>The ServiceNodeAccessor object.</returns>
		public static ServiceNodeAccessor ParseXmlString (String xmlString)
		{
            XmlDocument doc = new XmlDocument();
            // With no resolver, LoadXml never fetches external DTDs or entities.
            doc.XmlResolver = null;
            try 
		    {
                doc.LoadXml (xmlString);
            }
            catch (SerializationException se)
            {
                // SerializationException passes through unchanged and every other load error is
                // wrapped, so callers catch one type for bad input.
                throw se;
            }
            catch (Exception e)
            {
                throw new SerializationException (e.Message, e);
            }
            
            // Matched on local name only, so a root element in any namespace is accepted.
            switch (doc.DocumentElement.LocalName)
            {
                case SSServiceAccessor.ROOTELE_NAME: 
                    return new SSServiceAccessor(doc, SSServiceAccessor.ROOTELE_NAME);
				
                case SSServiceNodeAccessor.ROOTELE_NAME:
                    return new SSServiceNodeAccessor(doc, SSServiceNodeAccessor.ROOTELE_NAME);

                case NetworkLocationAccessor.ROOTELE_NAME:
                    return new NetworkLocationAccessor(doc);

				// An unrecognized root gives null, not an exception, so callers must check for
				// null.
				default:
					return null;
			}
		}

		// Protected constructor for abstract base class.
		protected ServiceNodeAccessor(){}
	}


	///
	/// Accessor holding service ID.  
	///

	public class SSServiceAccessor : ServiceNodeAccessor
	{
		// Accessors
		/// <summary>
		/// Gets the ID of the service referred to by this accessor.
		/// </summary>
		public String ServiceID 
		{ 
			get 
			{
				return this._svcId;
			} 
		}

		// Constructor (local only)
		public SSServiceAccessor(String serviceID) : base()
		{
			this._svcId = serviceID;
		}
		
		// Named constructor used as base class from subclasses.
		/// <summary>
		/// Derived ctor (local only)
		/// </summary>
		/// <param name="accessorXml">Serialized accessor.</param>
		/// <param name="rootEleName">Root element name.</param>
		public SSServiceAccessor(XmlDocument accessorXml, String rootEleName) : base()
		{
            if (accessorXml == null)
            {
                throw new ArgumentNullException ("accessorXml");
            }
			// The expected root name is a parameter so SSServiceNodeAccessor can reuse this check
			// with its own name. A mismatch throws SerializationException with no message.
			if (accessorXml.DocumentElement.LocalName != rootEleName){
				throw new SerializationException();
			}
            try {
			    // A missing attribute yields an empty string, not null.
			    this._svcId = accessorXml.DocumentElement.GetAttribute(SSServiceAccessor.SVCID_ATTR_NAME);
            }
            catch (SerializationException se)
            {
                throw se;
            }
            catch (Exception e)
            {
                throw new SerializationException (e.Message, e);
            }
        }
        
        /// <summary>
		/// Serialize accessor into XmlDocument format as a string.
		/// </summary>
		/// <returns>Accessor as an XmlDocument.</returns>
		public override String ToXmlString ()
		{
			XmlDocument doc = ToXml();
			// Only the root element's markup is returned, with no XML declaration.
			return doc.DocumentElement.OuterXml;
		}

		// virtual all the way
		/// <summary>
		/// Serialize accessor into XmlDocument format.
		/// </summary>
		/// <returns>Accessor as an XmlDocument.</returns>
		virtual protected XmlDocument ToXml ()
		{
			XmlDocument doc = new XmlDocument();
			// The element has no namespace. ParseXmlString matches on local name, so this
			// round-trips.
			XmlElement ssServiceAccessorElem = (XmlElement)doc.AppendChild(doc.CreateElement(SSServiceAccessor.ROOTELE_NAME));
			ssServiceAccessorElem.SetAttribute(SSServiceAccessor.SVCID_ATTR_NAME, this._svcId);

			return doc;
		}


		// Static attributes.
		public const String ROOTELE_NAME = "ssServiceAccessor";

		// Private members.
		protected String _svcId = null;
		protected const String SVCID_ATTR_NAME = "serviceID";
	}

	///
	///  Accessor that includes node handle in the 
	///  we send to the MivaLix Web service back to the plug-in application.
	///

	public class SSServiceNodeAccessor : SSServiceAccessor
	{
		
		// Accessors
		/// <summary>
		/// End point for target node as a handle property.
		/// </summary>
		public System.Xml.XmlElement NodeHandleXml
		{ 
			get 
			{
				return this._nodeHandleXml;
			} 
		}

		// Constructor (local only)
		/// <summary>
		/// Public ctor - local only.
		/// </summary>
		/// <param name="serviceID">MivaLix service undertaking the forwarding operation.</param>
		/// <param name="handleXml">Handle to target object.</param>
		public SSServiceNodeAccessor (String serviceID, XmlElement handleXml) : base(serviceID)
		{
			this._nodeHandleXml = handleXml;
		}

		// Named constructor used as base class from subclasses.
		/// <summary>
		/// Derived ctor (local only)
		/// </summary>
		/// <param name="accessorDoc">Deserialized accessor</param>
		/// <param name="rootEleName">Root element name.</param>
		public SSServiceNodeAccessor (XmlDocument accessorDoc, String rootEleName) : base(accessorDoc, rootEleName)
		{
			     
            try 
            {
                // The handle must be the document element's first child node. A comment or text
                // node placed before it fails the cast and is rethrown as SerializationException.
                this._nodeHandleXml = ((XmlElement)accessorDoc.DocumentElement.ChildNodes[0]);
            }
            catch (SerializationException se)
            {
                throw se;
            }
            catch (Exception e)
            {
                throw new SerializationException (e.Message, e);
            }
        }

        /// <summary>
		/// Serialize accessor into XmlDocument format as a string.
		/// </summary>
		/// <returns>Accessor as an XmlDocument.</returns>
		public override String ToXmlString ()
		{
			XmlDocument doc = ToXml();
			return doc.DocumentElement.OuterXml;
		}

		// virtual all the way
		/// <summary>
		/// Serialize accessor into XmlDocument format.
		/// </summary>
		/// <returns>Accessor as an XmlDocument.</returns>
		override protected XmlDocument ToXml ()
		{
			XmlDocument doc = new XmlDocument();
			// The service ID attribute uses the base name so the base constructor can read it
			// back.
			XmlElement ssServiceNodeAccessorElem = (XmlElement)doc.AppendChild(doc.CreateElement(SSServiceNodeAccessor.ROOTELE_NAME));
			ssServiceNodeAccessorElem.SetAttribute(SSServiceAccessor.SVCID_ATTR_NAME, this._svcId);
			// ImportNode deep-copies the handle, because a node from another document cannot be
			// appended directly; the original is left untouched. Written as the first child, which
			// is where the parser reads it.
			doc.DocumentElement.AppendChild(doc.ImportNode(this._nodeHandleXml, true));
			return doc;
		}

		// Private members.
		public const String ROOTELE_NAME = "ssServiceNodeAccessor";
		protected XmlElement _nodeHandleXml = null;
	}

	///
	///  Accessor that includes Network location in the 
	///  we send to the MivaLix Web service back to the plug-in application.
	///

	public class NetworkLocationAccessor : ServiceNodeAccessor
	{
		
		// Accessors
		/// <summary>
		/// Gets the network location of a fax service.
		/// </summary>
		public String NetworkPath
		{ 
			get 
			{
				return this._nwPath;
			} 
		}

		// Constructor (local only)
		public NetworkLocationAccessor (String nwPath) : base()
		{
			this._nwPath = nwPath;
		}

		// Named constructor used as base class from subclasses.
		public NetworkLocationAccessor (XmlDocument accessorXml) : base()
		{
            if (accessorXml == null)
            {
                throw new ArgumentNullException ("accessorXml");
            }
			if (accessorXml.DocumentElement.LocalName != NetworkLocationAccessor.ROOTELE_NAME){
				throw new SerializationException();
			}
			// InnerText joins all descendant text, so any child markup is flattened into the path.
			this._nwPath = accessorXml.DocumentElement.InnerText;
		}

        /// <summary>
		/// Serialize accessor into XmlDocument format as a string.
		/// </summary>
		/// <returns>Accessor as an XmlDocument.</returns>
		public override String ToXmlString ()
		{
			XmlDocument doc = new XmlDocument();
			doc.AppendChild(doc.CreateElement(ROOTELE_NAME));
			// The InnerText setter escapes markup characters, so a path such as "a&b" round-trips.
			doc.DocumentElement.InnerText = this._nwPath;
			// No declaration was added, so this equals the root element's markup, just as the
			// other accessors return.
			return doc.OuterXml;
		}

		private String _nwPath = null;
		public const String ROOTELE_NAME = "networkPathAccessor";
	}
}
