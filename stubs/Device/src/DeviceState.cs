// Device stand-in (stubs/Device): a multifunction device's app registry (CUI registration) and
// scan-template pool, as the MFDConnection proxies use them. One stand-in device per local
// address the request arrived on (127.0.0.2, 127.0.0.3 ...); its state lives on disk in
// <DeviceStateFolder>/<address>/:
//   settings           AdminUser, AdminPassword (the device's administrator, checked against the
//                      WS-Security UsernameToken), MaxRegistrations, MaxTemplates. Created on the
//                      first request to that address from <DeviceStateFolder>/settings.default when
//                      that file exists, else from the factory defaults below (admin / 1111, 10
//                      registrations, 20 templates). Edit it to change a device; it is read anew
//                      on every request.
//   registrations.xml  the registered applications
//   templates.xml      the template pool
using System;
using System.Collections;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace DeviceStandIn
{
	/// <summary>
	/// On-disk state of the stand-in device at one address.
	/// </summary>
	public class DeviceState
	{
		/// <summary>
		/// Serializes every read-modify-write of device state in this process.
		/// </summary>
		public static readonly object Lock = new object();

		private const string SettingsFile = "settings";
		private const string DefaultSettingsFile = "settings.default";
		private const string FactorySettings =
			"# Device stand-in settings (factory defaults); read on every request.\n" +
			"AdminUser=admin\n" +
			"AdminPassword=1111\n" +
			"MaxRegistrations=10\n" +
			"MaxTemplates=20\n";

		private string folder;
		private Hashtable settings = new Hashtable();

		/// <summary>
		/// Opens the state of the device at <paramref name="address"/>, creating it on first use.
		/// </summary>
		public DeviceState(string address)
		{
			if (address == null || address.Length == 0 || address.IndexOfAny(new char[] { '/', '\\' }) >= 0 || address.StartsWith("."))
			{
				throw new ArgumentException("bad device address '" + address + "'");
			}
			folder = Path.Combine(StateRoot, address);
			Directory.CreateDirectory(folder);
			string file = Path.Combine(folder, SettingsFile);
			if (!File.Exists(file))
			{
				string defaults = Path.Combine(StateRoot, DefaultSettingsFile);
				if (File.Exists(defaults))
				{
					File.Copy(defaults, file);
				}
				else
				{
					File.WriteAllText(file, FactorySettings);
				}
			}
			ReadSettings(FactorySettings.Split('\n'));
			ReadSettings(File.ReadAllLines(file));
		}

		/// <summary>
		/// Folder holding one sub-folder per device address (appSetting DeviceStateFolder, or the
		/// environment variable MIVALIX_DEVICE_STATE when set).
		/// </summary>
		public static string StateRoot
		{
			get
			{
				string root = Environment.GetEnvironmentVariable("MIVALIX_DEVICE_STATE");
				if (root == null || root.Length == 0)
					root = ConfigurationManager.AppSettings["DeviceStateFolder"];
				if (root == null || root.Length == 0)
				{
					throw new ConfigurationErrorsException("appSetting DeviceStateFolder is not set");
				}
				return root;
			}
		}

		public string AdminUser
		{
			get { return (string)settings["AdminUser"]; }
		}

		public string AdminPassword
		{
			get { return (string)settings["AdminPassword"]; }
		}

		public int MaxRegistrations
		{
			get { return Int32.Parse((string)settings["MaxRegistrations"]); }
		}

		public int MaxTemplates
		{
			get { return Int32.Parse((string)settings["MaxTemplates"]); }
		}

		/// <summary>
		/// Loads one collection file (registrations.xml, templates.xml); a missing file is an empty
		/// collection whose root element is <paramref name="rootName"/>.
		/// </summary>
		public XmlDocument Load(string fileName, string rootName)
		{
			XmlDocument doc = new XmlDocument();
			doc.PreserveWhitespace = true;
			string path = Path.Combine(folder, fileName);
			if (File.Exists(path))
			{
				doc.Load(path);
			}
			else
			{
				doc.AppendChild(doc.CreateElement(rootName));
			}
			return doc;
		}

		/// <summary>
		/// Writes a collection file whole (to a temporary file first, then moved over the old one).
		/// </summary>
		public void Save(string fileName, XmlDocument doc)
		{
			string path = Path.Combine(folder, fileName);
			string temp = path + ".new";
			doc.Save(temp);
			if (File.Exists(path))
			{
				File.Delete(path);
			}
			File.Move(temp, path);
		}

		/// <summary>
		/// The checksum of an entry: changes whenever the entry's content changes, never 0 (the
		/// callers read 0 as "state unknown").
		/// </summary>
		public static int Checksum(string content)
		{
			byte[] hash;
			using (SHA1 sha1 = SHA1.Create())
			{
				hash = sha1.ComputeHash(Encoding.UTF8.GetBytes(content));
			}
			int value = BitConverter.ToInt32(hash, 0) & 0x7FFFFFFF;
			return (value == 0) ? 1 : value;
		}

		private void ReadSettings(string[] lines)
		{
			foreach (string raw in lines)
			{
				string line = raw.Trim();
				int eq = line.IndexOf('=');
				if (line.Length == 0 || line.StartsWith("#") || eq <= 0)
				{
					continue;
				}
				settings[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
			}
		}
	}
}
