/*
 * Wraps repository service nodes from the registration service by copying every field of a base
 * ServiceNode and adding a long name. SSServiceNodeData uses the node name as its long name.
 * UrlNodeData replaces that with the text of a dspdata:url element in the node handle, and fills
 * an empty node name from that URL. IsUrlHandle reports whether a handle contains such an element.
 */
using System;
using System.Xml;

using Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.RegServiceStub;

namespace Obrefen.MivaLix.PluginApp.DSPWebAPIConnection
{
	public class SSServiceNodeData : ServiceNode
	{
		public SSServiceNodeData(ServiceNode baseSvcNode)
		{
			// With a null base node every field stays at its default, so the long name ends up
			// null.
			if (baseSvcNode != null) 
			{
				this.Any = baseSvcNode.Any;
				this.dateCreated = baseSvcNode.dateCreated;
				this.dateCreatedSpecified = baseSvcNode.dateCreatedSpecified;
				this.isCollection = baseSvcNode.isCollection;
				this.nodeHandleXml = baseSvcNode.nodeHandleXml;
				this.nodeName = baseSvcNode.nodeName;
				this.nodeOwner = baseSvcNode.nodeOwner;
				this.parentNodeHandleXml = baseSvcNode.parentNodeHandleXml;

			}
			this._longName = this.nodeName;
		}

		protected string _longName = null;

		public virtual string longNodeName
		{ 
			get{ return this._longName; }
		}

		public static bool IsUrlHandle(XmlElement handleXml)
		{
			if (handleXml == null) 
			{
				return false;
			}
			XmlNamespaceManager nsMgr = new XmlNamespaceManager(new XmlDocument().NameTable);
			nsMgr.AddNamespace("dspdata","http://www.obrefen.com/office/dsp/api-data");
			// A path starting with "//" searches the whole owning document of handleXml, not only
			// this element's subtree.
			XmlElement urlLoc = (XmlElement)handleXml.SelectSingleNode(
				"//dspdata:url", nsMgr);
			return !(urlLoc == null);
		}
	}

	public class UrlNodeData : SSServiceNodeData
	{

		/// <summary>
		/// Constructor initializes from a ServiceNode (as returned by RegServiceGetNodeChildren) 
		/// or subclass.
		/// </summary>
		/// <param name="baseSvcNode"></param>
		public UrlNodeData(ServiceNode baseSvcNode) : base(baseSvcNode)
		{
			// now set up the moreful stuff
			if (this.nodeHandleXml != null)
			{
				XmlNamespaceManager nsMgr = new XmlNamespaceManager(new XmlDocument().NameTable);
				nsMgr.AddNamespace("dspdata","http://www.obrefen.com/office/dsp/api-data");
				XmlElement urlLoc = (XmlElement)this.nodeHandleXml.SelectSingleNode(
					"//dspdata:url", nsMgr);
				if (urlLoc != null)
				{
					this._longName = urlLoc.InnerText;
				}

				if ((this.nodeName == null || this.nodeName.Length == 0) && this._longName != null)
				{
					this.nodeName = _longName.Substring(_longName.LastIndexOf("/") + 1);
				}
			}
		}
	}
}
