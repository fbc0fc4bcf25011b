// Device stand-in (stubs/Device): the device's scan-template pool
// (https://<device>/webservices/office/template_management/1/), written from the calls the
// TalriraTemplateManagementService proxy and TalriraTemplateManager (MFDConnection) make: Put, Get and
// DeleteTemplate and GetInterfaceVersion. The proxy sends no credentials, so none are checked.
using System;
using System.Xml;

namespace DeviceStandIn
{
	/// <summary>
	/// The template pool of the stand-in device the request was sent to.
	/// </summary>
	public class TemplateManagementHandler : SoapHandler
	{
		public const string Ns = "http://www.obrefen.com/webservices/office/template_management/1/";
		private const string StoreFile = "templates.xml";

		protected override string ServiceNs
		{
			get { return Ns; }
		}

		protected override XmlElement Dispatch(DeviceState device, XmlElement header, XmlElement request, XmlDocument answer)
		{
			XmlDocument store = device.Load(StoreFile, "Templates");
			string name = ChildText(request, "templateName");
			XmlElement stored = Find(store, name);
			XmlElement response;
			switch (request.LocalName)
			{
				case "PutTemplateRequest":
					string content = ChildText(request, "templateContent");
					CheckTemplate(name, content);
					if (stored != null)
					{
						throw new DeviceFault("Template " + name + " exists.", "TemplateExistsException");
					}
					if (store.DocumentElement.SelectNodes("*").Count >= device.MaxTemplates)
					{
						throw new DeviceFault("The template pool is full (" + device.MaxTemplates + " templates).", "RepositoryFullException");
					}
					stored = store.CreateElement("Template");
					stored.SetAttribute("name", name);
					stored.InnerText = content;
					store.DocumentElement.AppendChild(stored);
					device.Save(StoreFile, store);
					response = Element(answer, "ChecksumResponse", null);
					Add(response, "TemplateChecksum", Checksum(stored).ToString());
					return response;

				case "GetTemplateRequest":
					if (stored == null)
					{
						throw new DeviceFault("No template " + name + ".", "NoSuchTemplateException");
					}
					response = Element(answer, "GetTemplateResponse", null);
					Add(response, "TemplateContent", stored.InnerText);
					Add(response, "TemplateChecksum", Checksum(stored).ToString());
					return response;

				case "DeleteTemplateRequest":
					if (stored == null)
					{
						throw new DeviceFault("No template " + name + ".", "NoSuchTemplateException");
					}
					if (ChildText(request, "priorChecksum") != Checksum(stored).ToString())
					{
						throw new DeviceFault("Template " + name + " has changed.", "InvalidChecksumException");
					}
					store.DocumentElement.RemoveChild(stored);
					device.Save(StoreFile, store);
					return Element(answer, "VoidResponse", null);

				case "GetInterfaceVersionRequest":
					// The interface version in the service's address.
					response = Element(answer, "InterfaceVersion", null);
					Add(response, "MajorVersion", "1");
					Add(response, "MinorVersion", "0");
					Add(response, "Revision", "0");
					return response;

				default:
					throw new DeviceFault("Unknown operation " + request.LocalName + ".");
			}
		}

		/// <summary>
		/// Content of the pooled template <paramref name="name"/> of a device, or null.
		/// </summary>
		public static string ReadTemplate(DeviceState device, string name)
		{
			XmlElement stored = Find(device.Load(StoreFile, "Templates"), name);
			return (stored == null) ? null : stored.InnerText;
		}

		/// <summary>
		/// A template is plain ASCII text with a name; anything else is refused as a bad template.
		/// </summary>
		private static void CheckTemplate(string name, string content)
		{
			if (name == null || name.Trim().Length == 0)
			{
				throw new DeviceFault("The template has no name.", "InvalidTemplateException");
			}
			if (content == null || content.Trim().Length == 0)
			{
				throw new DeviceFault("Template " + name + " is empty.", "InvalidTemplateException");
			}
			foreach (char c in content)
			{
				if (c > 127 || (c < 32 && c != '\n' && c != '\r' && c != '\t'))
				{
					throw new DeviceFault("Template " + name + " is not ASCII text.", "InvalidTemplateException");
				}
			}
		}

		private static int Checksum(XmlElement stored)
		{
			return DeviceState.Checksum(stored.GetAttribute("name") + "\n" + stored.InnerText);
		}

		private static XmlElement Find(XmlDocument store, string name)
		{
			foreach (XmlNode node in store.DocumentElement.ChildNodes)
			{
				XmlElement stored = node as XmlElement;
				if (stored != null && stored.GetAttribute("name") == name)
				{
					return stored;
				}
			}
			return null;
		}
	}
}
