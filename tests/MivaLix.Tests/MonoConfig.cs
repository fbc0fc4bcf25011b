using System;
using System.Configuration;
using System.Reflection;

namespace MivaLix.Tests
{
	/// <summary>
	/// Under Mono, the first use of System.Web in a test AppDomain (a SOAP client does it) swaps the
	/// configuration system for one that reads machine.config only (mono#20196), and the product's
	/// ConfigurationSettings.AppSettings come back empty. Tests that read settings call Ensure():
	/// System.Web is started here once and the test assembly's configuration put back.
	/// </summary>
	public static class MonoConfig
	{
		static MonoConfig()
		{
			System.Web.HttpUtility.UrlEncode("/");
			Type client = typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem");
			MethodInfo change = typeof(ConfigurationManager).GetMethod("ChangeConfigurationSystem", BindingFlags.NonPublic | BindingFlags.Static);
			if (client != null && change != null)
				change.Invoke(null, new object[] { Activator.CreateInstance(client, true) });
		}

		public static void Ensure()
		{
		}
	}
}
