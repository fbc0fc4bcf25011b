// Stand-in for the DSP back-end server: its state on disk, in the folder the appSetting
// DspStateDir (or the environment variable MIVALIX_DSP_STATE) names.
//   users.txt          one account a line: "name password" (name may be DOMAIN\name)
//   devices.txt        one device a line: "address<TAB>DNS name<TAB>description<TAB>location"
//   services.xml       the service registry (written with the four repository services when missing)
//   repositories/<service id>/<host>/<path>   the folders and files the repository URLs name
//   credentials/<user>.xml   the credentials each user stored for repository URLs
//   workflows/<id>.xml, publications/<id>.xml, jobs/<task id>.xml and .status
//   spool/<device address>/  printed documents;  inbox/  scans with their templates
//   dsp.log            what the server did
using System;
using System.Collections;
using System.Configuration;
using System.IO;
using System.Text;
using System.Xml.Serialization;

using SvcRegStub = Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.SvcRegStub;
using DevReaderStub = Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.DevReaderStub;

namespace MivaLix.DspStandIn
{
	internal sealed class DspState
	{
		/// <summary>
		/// Every read-modify-write of the state takes this lock.
		/// </summary>
		internal static readonly object Lock = new object();

		private DspState()
		{
		}

		internal static string Root
		{
			get
			{
				string root = Environment.GetEnvironmentVariable("MIVALIX_DSP_STATE");
				if (root == null || root.Length == 0)
					root = ConfigurationManager.AppSettings["DspStateDir"];
				if (root == null || root.Length == 0)
					throw new ConfigurationErrorsException("DspStateDir is not set");
				Directory.CreateDirectory(root);
				return root;
			}
		}

		/// <summary>
		/// A folder of the state, created when missing.
		/// </summary>
		internal static string Dir(params string[] names)
		{
			string dir = Root;
			foreach (string name in names)
				dir = Path.Combine(dir, name);
			Directory.CreateDirectory(dir);
			return dir;
		}

		internal static void Log(string format, params object[] args)
		{
			string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + String.Format(format, args) + Environment.NewLine;
			lock (Lock)
			{
				try { File.AppendAllText(Path.Combine(Root, "dsp.log"), line); }
				catch (IOException) { }
			}
		}

		/// <summary>
		/// Checks a login against users.txt. A login DOMAIN\name matches the line DOMAIN\name or
		/// name. Gives the account name as users.txt spells it, or null.
		/// </summary>
		internal static string CheckUser(string login, string password)
		{
			string file = Path.Combine(Root, "users.txt");
			if (!File.Exists(file) || login == null)
				return null;
			string shortLogin = login.Substring(login.LastIndexOf('\\') + 1);
			foreach (string line in File.ReadAllLines(file))
			{
				string entry = line.Trim();
				int space = entry.IndexOfAny(new char[] { ' ', '\t' });
				if (entry.Length == 0 || entry[0] == '#' || space < 0)
					continue;
				string name = entry.Substring(0, space);
				bool nameMatches = String.Compare(name, login, true) == 0
					|| (name.IndexOf('\\') < 0 && String.Compare(name, shortLogin, true) == 0);
				if (nameMatches && entry.Substring(space).Trim() == password)
					return name;
			}
			return null;
		}

		/// <summary>
		/// The devices of devices.txt.
		/// </summary>
		internal static DevReaderStub.DeviceUserData[] Devices()
		{
			ArrayList list = new ArrayList();
			string file = Path.Combine(Root, "devices.txt");
			if (File.Exists(file))
			{
				foreach (string line in File.ReadAllLines(file))
				{
					if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
						continue;
					string[] fields = line.Split('\t');
					DevReaderStub.DeviceUserData device = new DevReaderStub.DeviceUserData();
					device.deviceID = new DevReaderStub.DeviceIdentifier();
					device.deviceID.IPaddress = Field(fields, 0);
					device.deviceID.DNSname = Field(fields, 1);
					device.deviceDescription = Field(fields, 2);
					device.location = Field(fields, 3);
					list.Add(device);
				}
			}
			return (DevReaderStub.DeviceUserData[])list.ToArray(typeof(DevReaderStub.DeviceUserData));
		}

		private static string Field(string[] fields, int i)
		{
			return (i < fields.Length && fields[i].Trim().Length > 0) ? fields[i].Trim() : null;
		}

		/// <summary>
		/// The service registry. A missing services.xml is written with the repository services
		/// the application knows and the Preview transform service.
		/// </summary>
		internal static SvcRegStub.ServiceUserData[] Services()
		{
			string file = Path.Combine(Root, "services.xml");
			lock (Lock)
			{
				if (!File.Exists(file))
				{
					ArrayList list = new ArrayList();
					foreach (string id in new string[] { "DocuShare", "NetworkFolder", "SharePoint", "SharePoint2003" })
						list.Add(Service(id, SvcRegStub.AuthType.BasicCredential,
							SvcRegStub.ServiceActions.StoreDocument, SvcRegStub.ServiceActions.ListDocuments));
					list.Add(Service("Preview", SvcRegStub.AuthType.None, SvcRegStub.ServiceActions.TransformDocument));
					Save(file, list.ToArray(typeof(SvcRegStub.ServiceUserData)), typeof(SvcRegStub.ServiceUserData[]), null);
				}
				return (SvcRegStub.ServiceUserData[])Load(file, typeof(SvcRegStub.ServiceUserData[]), null);
			}
		}

		private static SvcRegStub.ServiceUserData Service(string id, SvcRegStub.AuthType auth, params SvcRegStub.ServiceActions[] actions)
		{
			SvcRegStub.ServiceUserData service = new SvcRegStub.ServiceUserData();
			service.serviceID = id;
			service.authenticationType = auth;
			service.serviceType = actions;
			return service;
		}

		internal static bool IsService(string serviceID)
		{
			foreach (SvcRegStub.ServiceUserData service in Services())
				if (service.serviceID == serviceID)
					return true;
			return false;
		}

		private static readonly Hashtable serializers = new Hashtable();

		/// <summary>
		/// One serializer a type (each type is stored with the same extra types), made once.
		/// </summary>
		private static XmlSerializer Serializer(Type type, Type[] extraTypes)
		{
			lock (serializers)
			{
				XmlSerializer serializer = (XmlSerializer)serializers[type];
				if (serializer == null)
				{
					serializer = (extraTypes == null) ? new XmlSerializer(type) : new XmlSerializer(type, extraTypes);
					serializers[type] = serializer;
				}
				return serializer;
			}
		}

		internal static object Load(string file, Type type, Type[] extraTypes)
		{
			if (!File.Exists(file))
				return null;
			using (StreamReader reader = new StreamReader(file))
				return Serializer(type, extraTypes).Deserialize(reader);
		}

		internal static void Save(string file, object value, Type type, Type[] extraTypes)
		{
			string temp = file + ".tmp";
			using (StreamWriter writer = new StreamWriter(temp, false, Encoding.UTF8))
				Serializer(type, extraTypes).Serialize(writer, value);
			if (File.Exists(file))
				File.Delete(file);
			File.Move(temp, file);
		}

		/// <summary>
		/// A name that is safe as one file name.
		/// </summary>
		internal static string FileName(string name)
		{
			StringBuilder safe = new StringBuilder();
			foreach (char c in name)
				safe.Append(Array.IndexOf(Path.GetInvalidFileNameChars(), c) >= 0 || c == '\\' ? '_' : c);
			return safe.ToString();
		}
	}
}
