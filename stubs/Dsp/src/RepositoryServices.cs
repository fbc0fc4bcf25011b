// Stand-in for the DSP back-end server: RegisteredServiceAPI.asmx (ExpandServiceNode: the
// folders and files under a repository node) and UserProfileManager.asmx (SaveCredentials: each
// user's credentials for repository URLs, in credentials/<user>.xml). Repository accounts are the
// accounts of users.txt. Browsing a node needs a stored credential whose name (a URL) is the
// node's URL or a folder above it.
using System;
using System.Collections;
using System.IO;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Serialization;

using RegServiceStub = Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.RegServiceStub;
using UserProfStub = Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.UserProfStub;

namespace MivaLix.DspStandIn
{
	[WebService(Namespace = RegisteredServiceAPIService.Ns)]
	public class RegisteredServiceAPIService : WebService
	{
		internal const string Ns = "http://www.obrefen.com/webservices/office/dsp/registerdSvcAPI";

		public RegServiceStub.DSPSoapHeader DSPSoapHeaderValue;

		[WebMethod]
		[SoapHeader("DSPSoapHeaderValue", Direction = SoapHeaderDirection.Out)]
		[SoapDocumentMethod("ExpandServiceNode", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
		[return: XmlArrayItem(Namespace = Ns)]
		[return: XmlArray(Namespace = Ns)]
		public RegServiceStub.ServiceNode[] ExpandServiceNode([XmlElement(Namespace = Ns)] string serviceID,
			[XmlElement(Namespace = Ns)] XmlElement serviceNodeHandleXml,
			[XmlElement(Namespace = Repositories.ApiDataNs)] RegServiceStub.ServiceNodeExpansionFilter serviceNodeExpansionFilter)
		{
			DSPSoapHeaderValue = new RegServiceStub.DSPSoapHeader();
			DSPSoapHeaderValue.APIVersion = 1.1M;
			if (!DspState.IsService(serviceID))
				throw Faults.Failed("ExpandServiceNode", "Service '{0}' is not registered.", serviceID);
			string url = Repositories.UrlOf(serviceNodeHandleXml);
			if (url == null || url.Length == 0)
				throw Faults.Failed("ExpandServiceNode", "The node handle holds no url.");
			string user = BasicAuthModule.Account(Context);
			if (!Credentials.Has(user, serviceID, url))
				throw Faults.Client("CredentialsError", "User '{0}' has no credentials stored for '{1}'.", user, url);
			string folder = Repositories.PathOf(serviceID, url);
			if (folder == null || !Directory.Exists(folder))
				throw Faults.Failed("ExpandServiceNode", "Node '{0}' of service '{1}' is not a folder.", url, serviceID);

			RegServiceStub.ListType listType = RegServiceStub.ListType.DocumentsAndCollections;
			int start = 1;
			int count = -1;
			if (serviceNodeExpansionFilter != null)
			{
				if (serviceNodeExpansionFilter.listTypeSpecified)
					listType = serviceNodeExpansionFilter.listType;
				start = Math.Max(1, serviceNodeExpansionFilter.startIx);
				count = serviceNodeExpansionFilter.nodeCount;
			}
			ArrayList entries = new ArrayList();
			if (listType != RegServiceStub.ListType.Documents)
				entries.AddRange(Sorted(Directory.GetDirectories(folder)));
			if (listType != RegServiceStub.ListType.Collections)
				entries.AddRange(Sorted(Directory.GetFiles(folder)));

			ArrayList nodes = new ArrayList();
			for (int i = start - 1; i < entries.Count && (count < 0 || nodes.Count < count); i++)
			{
				string path = (string)entries[i];
				string name = Path.GetFileName(path);
				if (name.StartsWith("."))
					continue;
				RegServiceStub.ServiceNode node = new RegServiceStub.ServiceNode();
				node.nodeName = name;
				node.isCollection = Directory.Exists(path);
				node.nodeHandleXml = Repositories.Handle(Repositories.ChildUrl(url, name));
				node.parentNodeHandleXml = serviceNodeHandleXml;
				node.dateCreated = node.isCollection ? Directory.GetCreationTime(path) : File.GetCreationTime(path);
				node.dateCreatedSpecified = true;
				nodes.Add(node);
			}
			return (RegServiceStub.ServiceNode[])nodes.ToArray(typeof(RegServiceStub.ServiceNode));
		}

		private static string[] Sorted(string[] paths)
		{
			Array.Sort(paths, StringComparer.OrdinalIgnoreCase);
			return paths;
		}
	}

	[WebService(Namespace = UserProfileManagerService.Ns)]
	public class UserProfileManagerService : WebService
	{
		internal const string Ns = "http://www.obrefen.com/webservices/office/dsp/userprofileMgr";

		public UserProfStub.DSPSoapHeader DSPSoapHeaderValue;

		[WebMethod]
		[SoapHeader("DSPSoapHeaderValue", Direction = SoapHeaderDirection.Out)]
		[SoapDocumentMethod("SaveCredentials", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
		public void SaveCredentials([XmlElement(Namespace = Repositories.ApiDataNs)] UserProfStub.CredentialInputData credentialInputData,
			[XmlElement(Namespace = Ns)] bool overwrite)
		{
			DSPSoapHeaderValue = new UserProfStub.DSPSoapHeader();
			DSPSoapHeaderValue.APIVersion = 1.1M;
			if (String.Compare(System.Configuration.ConfigurationManager.AppSettings["DspCredentialsNeedHttps"], "true", true) == 0
				&& !Context.Request.IsSecureConnection)
				throw Faults.Client("SecureConnectionRequiredError", "Credentials are only taken over https.");
			if (credentialInputData == null || credentialInputData.name == null || credentialInputData.name.Length == 0)
				throw Faults.Failed("SaveCredentials", "The credential has no name.");
			if (DspState.CheckUser(credentialInputData.username, credentialInputData.password) == null)
				throw Faults.Client("CredentialsError", "Validation failed. Service '{0}' refused user '{1}'.",
					credentialInputData.serviceID, credentialInputData.username);
			Credentials.Save(BasicAuthModule.Account(Context), credentialInputData, overwrite);
		}
	}

	internal sealed class Credentials
	{
		private Credentials()
		{
		}

		private static string FileOf(string user)
		{
			return Path.Combine(DspState.Dir("credentials"), DspState.FileName(user.ToLower()) + ".xml");
		}

		private static UserProfStub.CredentialInputData[] Of(string user)
		{
			UserProfStub.CredentialInputData[] list = (UserProfStub.CredentialInputData[])DspState.Load(FileOf(user),
				typeof(UserProfStub.CredentialInputData[]), null);
			return (list == null) ? new UserProfStub.CredentialInputData[0] : list;
		}

		internal static void Save(string user, UserProfStub.CredentialInputData credential, bool overwrite)
		{
			lock (DspState.Lock)
			{
				ArrayList list = new ArrayList();
				foreach (UserProfStub.CredentialInputData stored in Of(user))
				{
					if (stored.serviceID == credential.serviceID && String.Compare(stored.name, credential.name, true) == 0)
					{
						if (!overwrite)
							throw Faults.Client("CredentialExists", "Credential '{0}' is stored already, which is not consistent with argument \"overwrite = False\".", credential.name);
						continue;
					}
					list.Add(stored);
				}
				credential.owner = user;
				list.Add(credential);
				DspState.Save(FileOf(user), list.ToArray(typeof(UserProfStub.CredentialInputData)), typeof(UserProfStub.CredentialInputData[]), null);
			}
			DspState.Log("credential '{0}' of {1} saved for {2}", credential.name, credential.serviceID, user);
		}

		/// <summary>
		/// Whether the user stored a credential of the service for the URL or a folder above it.
		/// </summary>
		internal static bool Has(string user, string serviceID, string url)
		{
			lock (DspState.Lock)
			{
				foreach (UserProfStub.CredentialInputData stored in Of(user))
				{
					string name = stored.name.TrimEnd('/', '\\');
					if (stored.serviceID == serviceID && url.StartsWith(name, StringComparison.OrdinalIgnoreCase)
						&& (url.Length == name.Length || url[name.Length] == '/' || url[name.Length] == '\\'))
						return true;
				}
			}
			return false;
		}
	}
}
