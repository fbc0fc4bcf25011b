/*
 * Converts objects to XmlElement and back with XmlSerializer instances from SerializeHelper, built
 * for a root type plus extra types. WorkflowTypes lists the workflow stub types to pass as those
 * extra types. Serialize writes the object to a string and parses it into a new XmlDocument.
 * Deserialize reads an element through an XmlNodeReader.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Xml;

namespace Obrefen.MivaLix.PluginApp.DSPWebAPIConnection
{
	public class WorkflowXmlUtil
	{
		public static XmlElement Serialize(object obj, System.Type type, System.Type[] extraTypes)
		{
			XmlSerializer serzr = Obrefen.MivaLix.PluginApp.Common.SerializeHelper.GetSerializer(type, extraTypes);
			StringWriter writer = new StringWriter();
			// The extra types let the serializer handle derived types such as
			// SelectionListProperty wherever a base type like Property is declared.
			serzr.Serialize(writer, obj);
			writer.Close();

			XmlDocument doc = new XmlDocument();
			doc.LoadXml(writer.ToString());
			// The element belongs to a fresh document, so a caller must import it before placing
			// it in another XmlDocument.
			return doc.DocumentElement;
		}

		public static object Deserialize(XmlElement elem, System.Type type, System.Type[] extraTypes)
		{
			XmlSerializer serzr = Obrefen.MivaLix.PluginApp.Common.SerializeHelper.GetSerializer(type, extraTypes);
			XmlNodeReader xmlR = null;
			try 
			{
				xmlR = new XmlNodeReader(elem);
				return serzr.Deserialize(xmlR);
			}
			finally
			{
				xmlR.Close();
			} 
		}

		public static Type[] WorkflowTypes
		{
			get
			{
				// A new array is built on each read, so a caller that changes the returned array
				// affects no other caller.
				Type[] types = new Type[]
				{
					typeof(WfMgrStub.Workflow),
					typeof(WfMgrStub.WorkflowMetadata),
					typeof(WfMgrStub.Property),
					typeof(WfMgrStub.SelectionListProperty),
					typeof(WfMgrStub.SelectionList),
					typeof(WfMgrStub.ImageFormatProperty),
					typeof(WfMgrStub.Presentation),
					typeof(WfMgrStub.FFSSPropertyPresentation),
					typeof(WfMgrStub.Orchestration),
					typeof(WfMgrStub.ConfirmationInfo),
					typeof(WfMgrStub.ConfirmationMethods),
					typeof(WfMgrStub.ImpersonationMode),
					typeof(WfMgrStub.OrchestrationStep),
					typeof(WfMgrStub.Assignment),
					typeof(WfMgrStub.ServiceInputType),
					typeof(WfMgrStub.ServiceOutputType),
					typeof(WfMgrStub.Document),
					typeof(WfMgrStub.DocumentRelationship),
					typeof(WfMgrStub.DocumentRelationshipType),
					typeof(WfMgrStub.DataHandle),
					typeof(WfMgrStub.URLHandle),
					typeof(WfMgrStub.RuntimePropAssignment),
					typeof(WfMgrStub.DocDependency),
					typeof(WfMgrStub.ContentFileNameProperty),
					typeof(WfMgrStub.FileNamePolicy),
					typeof(WfMgrStub.ImageContentType),
				};
				return types;
			}
		}
	}
}
