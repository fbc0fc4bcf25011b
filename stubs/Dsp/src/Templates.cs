// Stand-in for the DSP back-end server: the ASCII scan template of a publication (GetNsaTemplate).
// It names the publication and workflow the scan belongs to, lists the publication's property
// values and the scan settings, and asks for a PDF document; the application may change the format
// line and add a DocumentObjectName line before the device scans with it.
using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;

using WfMgrStub = Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.WfMgrStub;
using PubMgrStub = Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.PubMgrStub;

namespace MivaLix.DspStandIn
{
	internal sealed class Templates
	{
		private const string Indent = "     ";
		private static readonly Regex StringLine = new Regex("^\\s*string\\s+(\\w+)\\s*=\\s*\"((?:[^\"\\\\]|\\\\.)*)\"\\s*;", RegexOptions.Multiline);

		private Templates()
		{
		}

		internal static string Build(Publication pub, WfMgrStub.Workflow wf, PubMgrStub.DeviceIdentifier device)
		{
			StringBuilder t = new StringBuilder();
			t.Append("[service dsp_job]\n{\n");
			AddString(t, "PublicationID", pub.id);
			AddString(t, "PublicationName", pub.name);
			AddString(t, "WorkflowID", pub.workflowID.ToString());
			AddString(t, "WorkflowName", pub.workflowName);
			AddString(t, "WorkflowDescription", wf.workflowMetadata.description);
			AddString(t, "DeviceAddress", device.IPaddress);
			AddString(t, "DeviceName", device.DNSname);
			AddString(t, "Owner", pub.owner);
			AddString(t, "Expires", pub.expires.ToString("s"));
			t.Append("}\n[service dsp_properties]\n{\n");
			foreach (PublicationProperty prop in pub.properties)
				AddString(t, prop.id, prop.value);
			PubMgrStub.ScanInputOptions scan = pub.scanSettings;
			t.Append("}\n[service scan_input]\n{\n");
			AddEnum(t, "enum_color", "OutputColor", scan == null ? "BLACKWHITE" : scan.outputcolor.ToString());
			AddEnum(t, "enum_originaltype", "OriginalType", scan == null ? "MIXED" : scan.originaltype.ToString());
			AddEnum(t, "enum_resolution", "Resolution", scan == null ? "RES_200X200" : scan.resolution.ToString());
			AddEnum(t, "enum_sides", "Sides", scan == null ? "ONE_SIDED" : scan.sides.ToString());
			t.Append("}\n[doc_object scan_document]\n{\n");
			AddEnum(t, "enum_docformat", "DocumentFormat", "PDF");
			t.Append("}\nend\n");
			return t.ToString();
		}

		private static void AddString(StringBuilder t, string name, string value)
		{
			value = (value == null) ? "" : value.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", " ").Replace("\r", "");
			t.Append(Indent + "string " + name + " = \"" + value + "\";\n");
		}

		private static void AddEnum(StringBuilder t, string type, string name, string value)
		{
			t.Append(Indent + type + " " + name + " = " + value + ";\n");
		}

		/// <summary>
		/// The string values of a template, by name.
		/// </summary>
		internal static Hashtable Strings(string template)
		{
			Hashtable values = new Hashtable();
			foreach (Match m in StringLine.Matches(template))
				values[m.Groups[1].Value] = Regex.Replace(m.Groups[2].Value, "\\\\(.)", "$1");
			return values;
		}
	}
}
