// Device stand-in (stubs/Device): SOAP 1.1 document/literal plumbing shared by the device's two
// services. The proxies send an empty SOAPAction and one bare body element, so a request is
// dispatched on that element's name; answers and faults are written as those proxies read them.
using System;
using System.IO;
using System.Text;
using System.Web;
using System.Xml;

namespace DeviceStandIn
{
	/// <summary>
	/// A SOAP fault the device answers with: faultcode, faultstring and (optionally) one detail
	/// element, whose local name is what the callers classify the fault by.
	/// </summary>
	public class DeviceFault : Exception
	{
		public readonly string Code;
		public readonly string CodeNamespace;
		public readonly string DetailName;
		public readonly string DetailNamespace;
		public readonly string[][] DetailChildren;

		/// <summary>
		/// A soap:Client fault without detail.
		/// </summary>
		public DeviceFault(string message)
			: this(message, "Client", SoapHandler.SoapNs, null, null, null)
		{
		}

		/// <summary>
		/// A soap:Client fault whose detail is the element <paramref name="detailName"/> (in no
		/// namespace) holding the given name/value child elements.
		/// </summary>
		public DeviceFault(string message, string detailName, params string[][] detailChildren)
			: this(message, "Client", SoapHandler.SoapNs, detailName, "", detailChildren)
		{
		}

		public DeviceFault(string message, string code, string codeNamespace, string detailName, string detailNamespace, string[][] detailChildren)
			: base(message)
		{
			Code = code;
			CodeNamespace = codeNamespace;
			DetailName = detailName;
			DetailNamespace = detailNamespace;
			DetailChildren = detailChildren;
		}
	}

	/// <summary>
	/// Base of the device's SOAP services: reads the envelope, finds the device the request was
	/// sent to, runs the operation under the state lock and writes the answer or the fault.
	/// </summary>
	public abstract class SoapHandler : IHttpHandler
	{
		public const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";

		public bool IsReusable
		{
			get { return true; }
		}

		/// <summary>
		/// Namespace of the service's body elements.
		/// </summary>
		protected abstract string ServiceNs { get; }

		/// <summary>
		/// Runs the operation named by <paramref name="request"/>'s local name and returns the
		/// answer's body element, built in <paramref name="answer"/>; throws DeviceFault.
		/// </summary>
		protected abstract XmlElement Dispatch(DeviceState device, XmlElement header, XmlElement request, XmlDocument answer);

		public void ProcessRequest(HttpContext context)
		{
			if (context.Request.HttpMethod != "POST")
			{
				context.Response.StatusCode = 405;
				context.Response.Write("SOAP endpoint: POST a SOAP 1.1 envelope.\n");
				return;
			}
			XmlDocument answer = new XmlDocument();
			XmlElement body;
			try
			{
				XmlDocument request = new XmlDocument();
				request.PreserveWhitespace = true;
				request.Load(context.Request.InputStream);
				XmlElement envelope = request.DocumentElement;
				if (envelope.LocalName != "Envelope" || envelope.NamespaceURI != SoapNs)
				{
					throw new DeviceFault("Not a SOAP 1.1 envelope.");
				}
				XmlElement header = FirstChild(envelope, "Header", SoapNs);
				XmlElement requestBody = FirstChild(envelope, "Body", SoapNs);
				XmlElement operation = (requestBody == null) ? null : FirstChild(requestBody, null, null);
				if (operation == null)
				{
					throw new DeviceFault("The SOAP body is empty.");
				}
				if (operation.NamespaceURI != ServiceNs)
				{
					throw new DeviceFault("Unknown operation {" + operation.NamespaceURI + "}" + operation.LocalName + ".");
				}
				lock (DeviceState.Lock)
				{
					DeviceState device = new DeviceState(DeviceAddress(context));
					body = Dispatch(device, header, operation, answer);
				}
			}
			catch (DeviceFault fault)
			{
				WriteFault(context, fault);
				return;
			}
			catch (XmlException ex)
			{
				WriteFault(context, new DeviceFault("Malformed request: " + ex.Message));
				return;
			}
			catch (Exception ex)
			{
				WriteFault(context, new DeviceFault(ex.Message, "Server", SoapNs, null, null, null));
				return;
			}
			XmlElement env = answer.CreateElement("soap", "Envelope", SoapNs);
			answer.AppendChild(env);
			XmlElement bodyElem = answer.CreateElement("soap", "Body", SoapNs);
			env.AppendChild(bodyElem);
			bodyElem.AppendChild(body);
			Write(context, 200, answer);
		}

		/// <summary>
		/// The local address the request arrived on: which stand-in device is meant (nginx passes
		/// $server_addr as SERVER_ADDR).
		/// </summary>
		public static string DeviceAddress(HttpContext context)
		{
			string address = context.Request.ServerVariables["SERVER_ADDR"];
			if (address == null || address.Length == 0)
			{
				address = context.Request.ServerVariables["LOCAL_ADDR"];
			}
			return address;
		}

		/// <summary>
		/// A new element in the service namespace, with text when <paramref name="text"/> is not null.
		/// </summary>
		protected XmlElement Element(XmlDocument doc, string name, string text)
		{
			XmlElement elem = doc.CreateElement(name, ServiceNs);
			if (text != null)
			{
				elem.InnerText = text;
			}
			return elem;
		}

		/// <summary>
		/// Appends a child element in the service namespace.
		/// </summary>
		protected XmlElement Add(XmlElement parent, string name, string text)
		{
			return (XmlElement)parent.AppendChild(Element(parent.OwnerDocument, name, text));
		}

		/// <summary>
		/// Text of the child element <paramref name="name"/> (service namespace) or null.
		/// </summary>
		protected string ChildText(XmlElement parent, string name)
		{
			XmlElement child = FirstChild(parent, name, ServiceNs);
			return (child == null) ? null : child.InnerText;
		}

		/// <summary>
		/// First child element with that name and namespace (any element when name is null).
		/// </summary>
		public static XmlElement FirstChild(XmlElement parent, string localName, string ns)
		{
			if (parent == null)
			{
				return null;
			}
			foreach (XmlNode node in parent.ChildNodes)
			{
				XmlElement elem = node as XmlElement;
				if (elem != null && (localName == null || (elem.LocalName == localName && elem.NamespaceURI == ns)))
				{
					return elem;
				}
			}
			return null;
		}

		private static void WriteFault(HttpContext context, DeviceFault fault)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement env = doc.CreateElement("soap", "Envelope", SoapNs);
			doc.AppendChild(env);
			XmlElement body = doc.CreateElement("soap", "Body", SoapNs);
			env.AppendChild(body);
			XmlElement f = doc.CreateElement("soap", "Fault", SoapNs);
			body.AppendChild(f);
			XmlElement code = doc.CreateElement("faultcode");
			if (fault.CodeNamespace == SoapNs)
			{
				code.InnerText = "soap:" + fault.Code;
			}
			else
			{
				code.SetAttribute("xmlns:f", fault.CodeNamespace);
				code.InnerText = "f:" + fault.Code;
			}
			f.AppendChild(code);
			XmlElement text = doc.CreateElement("faultstring");
			text.InnerText = fault.Message;
			f.AppendChild(text);
			if (fault.DetailName != null)
			{
				XmlElement detail = doc.CreateElement("detail");
				f.AppendChild(detail);
				// The namespace is declared on the detail element itself: the callers load the
				// detail's inner XML as a document of its own.
				XmlElement item = doc.CreateElement(fault.DetailName, fault.DetailNamespace);
				detail.AppendChild(item);
				if (fault.DetailChildren != null)
				{
					foreach (string[] pair in fault.DetailChildren)
					{
						XmlElement child = doc.CreateElement(pair[0], fault.DetailNamespace);
						child.InnerText = pair[1];
						item.AppendChild(child);
					}
				}
			}
			Write(context, 500, doc);
		}

		private static void Write(HttpContext context, int status, XmlDocument doc)
		{
			context.Response.StatusCode = status;
			context.Response.ContentType = "text/xml; charset=utf-8";
			MemoryStream buffer = new MemoryStream();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Encoding = new UTF8Encoding(false);
			using (XmlWriter writer = XmlWriter.Create(buffer, settings))
			{
				doc.Save(writer);
			}
			context.Response.BinaryWrite(buffer.ToArray());
		}
	}
}
