// Device stand-in (stubs/Device): the device's CUI registration service
// (https://<device>/webservices/office/cuiregistration/1/), written from the calls the
// CUIRegistrationService proxy and CuiRegistrationManager (MFDConnection) make: Put, Get, Delete and
// ListRegistrations. Every call must carry a wsse:Security UsernameToken of the device's
// administrator (AdminUser / AdminPassword in the device's settings file).
using System;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace DeviceStandIn
{
	/// <summary>
	/// The app registry of the stand-in device the request was sent to.
	/// </summary>
	public class CuiRegistrationHandler : SoapHandler
	{
		public const string Ns = "http://www.obrefen.com/webservices/office/cuiregistration/1";
		private const string WsseNs = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
		private const string WsuNs = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
		private const string PasswordDigest = "#PasswordDigest";
		private const string StoreFile = "registrations.xml";
		private const string SupportedType = "xeSERVICE";

		// Fields of a registration entry, in the order the proxy's Registration type declares them.
		private static readonly string[] EntryFields = { "Name", "Description", "VendorName", "SmallIconUrl", "LargeIconUrl", "Url", "DescriptionUrl", "IsDisabled", "Provides" };

		protected override string ServiceNs
		{
			get { return Ns; }
		}

		protected override XmlElement Dispatch(DeviceState device, XmlElement header, XmlElement request, XmlDocument answer)
		{
			Authenticate(device, header);
			XmlDocument store = device.Load(StoreFile, "Registrations");
			switch (request.LocalName)
			{
				case "PutRegistrationRequest":
					return Put(device, store, request, answer);
				case "GetRegistrationRequest":
					return Get(store, request, answer);
				case "DeleteRegistrationRequest":
					return Delete(device, store, request, answer);
				case "ListRegistrationsRequest":
					return List(store, answer);
				default:
					throw new DeviceFault("Unknown operation " + request.LocalName + ".");
			}
		}

		private XmlElement Put(DeviceState device, XmlDocument store, XmlElement request, XmlDocument answer)
		{
			XmlElement entry = FirstChild(request, "entry", Ns);
			string name = (entry == null) ? null : ChildText(entry, "Name");
			string url = (entry == null) ? null : ChildText(entry, "Url");
			if (name == null || name.Length == 0 || url == null || url.Length == 0)
			{
				throw new DeviceFault("A registration needs a Name and a Url.", "InvalidArgumentException");
			}
			foreach (XmlNode node in entry.ChildNodes)
			{
				XmlElement provides = node as XmlElement;
				if (provides != null && provides.LocalName == "Provides" && ChildText(provides, "Type") != SupportedType)
				{
					throw new DeviceFault("Unsupported application type " + ChildText(provides, "Type") + ".",
						"UnsupportedArgumentException", new string[] { "ApplicationType", SupportedType });
				}
			}
			if (Find(store, name) != null)
			{
				throw new DeviceFault("Registration " + name + " exists.", "RegistrationExistsException");
			}
			if (store.DocumentElement.SelectNodes("*").Count >= device.MaxRegistrations)
			{
				throw new DeviceFault("The registry is full (" + device.MaxRegistrations + " registrations).", "RegistryFullException");
			}
			XmlElement stored = store.CreateElement("Registration", Ns);
			foreach (string field in EntryFields)
			{
				foreach (XmlNode node in entry.ChildNodes)
				{
					if (node is XmlElement && node.LocalName == field && node.NamespaceURI == Ns)
					{
						stored.AppendChild(store.ImportNode(node, true));
					}
				}
			}
			store.DocumentElement.AppendChild(stored);
			device.Save(StoreFile, store);

			XmlElement response = Element(answer, "ChecksumResponse", null);
			Add(response, "Checksum", DeviceState.Checksum(stored.OuterXml).ToString());
			return response;
		}

		private XmlElement Get(XmlDocument store, XmlElement request, XmlDocument answer)
		{
			string name = ChildText(request, "name");
			XmlElement stored = Find(store, name);
			if (stored == null)
			{
				throw new DeviceFault("Registration " + name + " not found.", "RegistrationNotFoundException");
			}
			XmlElement response = Element(answer, "GetRegistrationResponse", null);
			XmlElement entry = Add(response, "entry", null);
			foreach (XmlNode node in stored.ChildNodes)
			{
				entry.AppendChild(answer.ImportNode(node, true));
			}
			Add(response, "checksum", DeviceState.Checksum(stored.OuterXml).ToString());
			return response;
		}

		private XmlElement Delete(DeviceState device, XmlDocument store, XmlElement request, XmlDocument answer)
		{
			string name = ChildText(request, "name");
			XmlElement stored = Find(store, name);
			if (stored == null)
			{
				throw new DeviceFault("Registration " + name + " not found.", "RegistrationNotFoundException");
			}
			int current = DeviceState.Checksum(stored.OuterXml);
			if (ChildText(request, "checksum") != current.ToString())
			{
				throw new DeviceFault("Registration " + name + " has changed.", "InvalidChecksumException",
					new string[] { "Checksum", current.ToString() });
			}
			store.DocumentElement.RemoveChild(stored);
			device.Save(StoreFile, store);
			return Element(answer, "VoidResponse", null);
		}

		private XmlElement List(XmlDocument store, XmlDocument answer)
		{
			XmlElement response = Element(answer, "ListRegistrationsResponse", null);
			foreach (XmlNode node in store.DocumentElement.ChildNodes)
			{
				XmlElement stored = node as XmlElement;
				if (stored == null)
				{
					continue;
				}
				XmlElement item = Add(response, "element", null);
				Add(item, "name", ChildText(stored, "Name"));
				Add(item, "checksum", DeviceState.Checksum(stored.OuterXml).ToString());
			}
			return response;
		}

		private XmlElement Find(XmlDocument store, string name)
		{
			foreach (XmlNode node in store.DocumentElement.ChildNodes)
			{
				XmlElement stored = node as XmlElement;
				if (stored != null && ChildText(stored, "Name") == name)
				{
					return stored;
				}
			}
			return null;
		}

		/// <summary>
		/// Checks the UsernameToken of the wsse:Security header against the device's administrator:
		/// the user name, and the password sent as a digest (Base64(SHA1(nonce + created +
		/// password))) or as text.
		/// </summary>
		private static void Authenticate(DeviceState device, XmlElement header)
		{
			XmlElement token = FirstChild(FirstChild(header, "Security", WsseNs), "UsernameToken", WsseNs);
			XmlElement user = FirstChild(token, "Username", WsseNs);
			XmlElement password = FirstChild(token, "Password", WsseNs);
			bool ok = false;
			if (user != null && password != null && user.InnerText == device.AdminUser)
			{
				string type = password.GetAttribute("Type");
				if (type.EndsWith(PasswordDigest))
				{
					XmlElement nonce = FirstChild(token, "Nonce", WsseNs);
					XmlElement created = FirstChild(token, "Created", WsuNs);
					if (nonce != null && created != null)
					{
						ok = (Digest(nonce.InnerText, created.InnerText, device.AdminPassword) == password.InnerText);
					}
				}
				else
				{
					ok = (password.InnerText == device.AdminPassword);
				}
			}
			if (!ok)
			{
				throw new DeviceFault("The security token could not be authenticated or authorized.",
					"FailedAuthentication", WsseNs, "FailedAuthentication", WsseNs, null);
			}
		}

		private static string Digest(string nonceBase64, string created, string password)
		{
			byte[] nonce;
			try
			{
				nonce = Convert.FromBase64String(nonceBase64);
			}
			catch (FormatException)
			{
				return null;
			}
			byte[] createdBytes = Encoding.UTF8.GetBytes(created);
			byte[] passwordBytes = Encoding.UTF8.GetBytes(password);
			byte[] input = new byte[nonce.Length + createdBytes.Length + passwordBytes.Length];
			Buffer.BlockCopy(nonce, 0, input, 0, nonce.Length);
			Buffer.BlockCopy(createdBytes, 0, input, nonce.Length, createdBytes.Length);
			Buffer.BlockCopy(passwordBytes, 0, input, nonce.Length + createdBytes.Length, passwordBytes.Length);
			using (SHA1 sha1 = SHA1.Create())
			{
				return Convert.ToBase64String(sha1.ComputeHash(input));
			}
		}
	}
}
