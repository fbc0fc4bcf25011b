// Stand-in for the DSP back-end server: publications (publications/<id>.xml). A publication of a
// workflow for some devices fixes the values of the workflow's properties and the scan settings;
// its scan template carries its ID, and a scan that arrives with that template runs the workflow
// with those values. Expired publications are dropped; one-time ones after their first scan.
using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;

using WfMgrStub = Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.WfMgrStub;
using PubMgrStub = Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.PubMgrStub;

namespace MivaLix.DspStandIn
{
	[XmlRoot("publication")]
	public class Publication
	{
		[XmlAttribute] public string id;
		[XmlAttribute] public string name;
		[XmlAttribute] public Guid workflowID;
		[XmlAttribute] public string workflowName;
		[XmlAttribute] public string owner;
		[XmlAttribute] public DateTime created;
		[XmlAttribute] public DateTime expires;
		[XmlAttribute] public bool oneTimeUse;
		[XmlElement("device")] public PubMgrStub.DeviceIdentifier[] devices;
		[XmlElement("property")] public PublicationProperty[] properties;
		public PubMgrStub.ScanInputOptions scanSettings;

		public string this[string propID]
		{
			get
			{
				foreach (PublicationProperty prop in properties)
					if (prop.id == propID)
						return (prop.value == null) ? "" : prop.value;
				return null;
			}
		}

		private static string FileOf(string id)
		{
			return Path.Combine(DspState.Dir("publications"), DspState.FileName(id) + ".xml");
		}

		internal static Publication Create(WfMgrStub.Workflow wf, string name, PubMgrStub.DeviceIdentifier[] devices,
			PubMgrStub.TemplatePublicationOptions options, string owner)
		{
			Publication pub = new Publication();
			pub.id = Guid.NewGuid().ToString();
			pub.name = name;
			pub.workflowID = wf.workflowMetadata.workflowID;
			pub.workflowName = wf.workflowMetadata.name;
			pub.owner = owner;
			pub.created = DateTime.Now;
			pub.devices = (devices == null) ? new PubMgrStub.DeviceIdentifier[0] : devices;
			if (pub.devices.Length == 0)
				throw Faults.Failed("PublishNsaTemplateByWFName", "Publication '{0}' names no device.", name);
			pub.expires = Expiry(pub.created, options == null ? PubMgrStub.ExpirationPeriod.OneDay : options.expirationPeriod);
			pub.oneTimeUse = options != null && options.isOneTimeUse;
			pub.scanSettings = (options == null) ? null : options.scanSettings;

			// the workflow's values, updated by the publication's
			Hashtable values = new Hashtable();
			ArrayList ids = new ArrayList();
			if (wf.runtimeProperty != null)
				foreach (WfMgrStub.Property prop in wf.runtimeProperty)
				{
					ids.Add(prop.id);
					values[prop.id] = Workflows.Text(prop.value);
				}
			if (options != null && options.propertyUpdate != null)
				foreach (PubMgrStub.Property update in options.propertyUpdate)
				{
					if (update == null)
						continue;
					if (!values.ContainsKey(update.id))
						throw Faults.Failed("PublishNsaTemplateByWFName", "Workflow '{0}' has no property '{1}'.", pub.workflowName, update.id);
					values[update.id] = Workflows.Text(update.value);
				}
			ArrayList props = new ArrayList();
			foreach (string id in ids)
			{
				WfMgrStub.Property defined = Workflows.Property(wf, id);
				if (defined.valueRequired && ((string)values[id]).Length == 0)
					throw Faults.Failed("PublishNsaTemplateByWFName", "Property '{0}' of workflow '{1}' needs a value.", id, pub.workflowName);
				PublicationProperty prop = new PublicationProperty();
				prop.id = id;
				prop.value = (string)values[id];
				props.Add(prop);
			}
			pub.properties = (PublicationProperty[])props.ToArray(typeof(PublicationProperty));
			lock (DspState.Lock)
				DspState.Save(FileOf(pub.id), pub, typeof(Publication), null);
			DspState.Log("publication '{0}' ({1}) of '{2}' for {3}", pub.name, pub.id, pub.workflowName, pub.owner);
			return pub;
		}

		private static DateTime Expiry(DateTime created, PubMgrStub.ExpirationPeriod period)
		{
			switch (period)
			{
				case PubMgrStub.ExpirationPeriod.OneDay: return created.AddDays(1);
				case PubMgrStub.ExpirationPeriod.OneWeek: return created.AddDays(7);
				case PubMgrStub.ExpirationPeriod.OneMonth: return created.AddMonths(1);
				case PubMgrStub.ExpirationPeriod.SixMonths: return created.AddMonths(6);
				case PubMgrStub.ExpirationPeriod.ThirteenMonths: return created.AddMonths(13);
				default: return DateTime.MaxValue;
			}
		}

		/// <summary>
		/// The publication, or null when there is none or it has expired.
		/// </summary>
		internal static Publication Find(string id)
		{
			if (id == null)
				return null;
			lock (DspState.Lock)
			{
				Publication pub = (Publication)DspState.Load(FileOf(id), typeof(Publication), null);
				if (pub != null && pub.expires < DateTime.Now)
				{
					Delete(id);
					return null;
				}
				return pub;
			}
		}

		internal static Publication[] OfWorkflow(Guid workflowID)
		{
			ArrayList list = new ArrayList();
			lock (DspState.Lock)
				foreach (string file in Directory.GetFiles(DspState.Dir("publications"), "*.xml"))
				{
					Publication pub = (Publication)DspState.Load(file, typeof(Publication), null);
					if (pub.workflowID == workflowID)
						list.Add(pub);
				}
			return (Publication[])list.ToArray(typeof(Publication));
		}

		internal static void Delete(string id)
		{
			lock (DspState.Lock)
				File.Delete(FileOf(id));
		}

		internal bool IsFor(PubMgrStub.DeviceIdentifier device)
		{
			if (device == null)
				return false;
			foreach (PubMgrStub.DeviceIdentifier d in devices)
				if ((Filled(d.IPaddress) && d.IPaddress == device.IPaddress) ||
					(Filled(d.DNSname) && String.Compare(d.DNSname, device.DNSname, true) == 0))
					return true;
			return false;
		}

		private static bool Filled(string s)
		{
			return s != null && s.Length > 0;
		}
	}

	public class PublicationProperty
	{
		[XmlAttribute] public string id;
		[XmlText] public string value;
	}
}
