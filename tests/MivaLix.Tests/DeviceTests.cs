/*
 * Drives MFDConnection against a device at a configurable address: it registers applications and
 * pushes templates, reads them back, and deletes them. Each test builds its connection with the
 * admin credential and names what it creates with an eight-character id taken from a new Guid.
 * Because of that id, repeated runs on the same device don't meet each other's leftovers. The
 * device's refusals surface as the exception types the tests provoke one by one, and the
 * full-registry test deletes what it created in a finally.
 */
using System;
using System.Collections;
using System.Net;
using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.MFDConnection;
using Xunit;

namespace MivaLix.Tests
{
	/// <summary>
	/// App registration and template pool jobs through MFDConnection against a running device
	/// stand-in (stubs/Device) at MIVALIX_TEST_DEVICE (default 127.0.0.9), whose administrator is
	/// MIVALIX_TEST_DEVICE_USER / MIVALIX_TEST_DEVICE_PASSWORD (default admin / 1111).
	/// </summary>
	public class DeviceTests
	{
		private readonly string address = Env("MIVALIX_TEST_DEVICE", "127.0.0.9");
		private readonly string user = Env("MIVALIX_TEST_DEVICE_USER", "admin");
		private readonly string password = Env("MIVALIX_TEST_DEVICE_PASSWORD", "1111");
		/// <summary>
		/// xUnit makes a new instance for each test, so each test gets an id of its own.
		/// </summary>
		private readonly string id = Guid.NewGuid().ToString("N").Substring(0, 8);

		private static string Env(string name, string fallback)
		{
			string value = Environment.GetEnvironmentVariable(name);
			return (value == null || value.Length == 0) ? fallback : value;
		}

		private MFDConnection Device(string adminPassword)
		{
			// A fresh connection per call; only the admin password varies, so a wrong one can be
			// tried.
			return new MFDConnection(new MFDData("", address, true), null, null, new NetworkCredential(user, adminPassword));
		}

		private void Register(MFDConnection device, string appID)
		{
			device.RegisterApplication(appID, "http://mivalix.test/MivaLixEXT/", "http://mivalix.test/MivaLixEXT/Start.aspx",
				"DisplayText.ashx", "http://mivalix.test/lg.png", "http://mivalix.test/sm.png", "Obrefen", "test app", false);
		}

		[Fact]
		public void RegisterListGetAndDeleteAnApplication()
		{
			MFDConnection device = Device(password);
			string appID = "test-" + id;
			Register(device, appID);
			Assert.Contains(appID, device.ListRegistrations());
			Obrefen.MivaLix.PluginApp.MFDConnection.cuiRegistrationStub.GetRegistrationResponse reg = device.GetRegistration(appID);
			Assert.Equal("http://mivalix.test/MivaLixEXT/Start.aspx", reg.entry.Url);
			Assert.Equal("http://mivalix.test/MivaLixEXT/DisplayText.ashx", reg.entry.DescriptionUrl);
			Assert.NotEqual(0, reg.checksum);
			// Registering an existing ID throws instead of replacing the registration.
			Assert.Throws<RegistrationExistsException>(() => Register(device, appID));

			device.DeleteRegistration(appID);
			Assert.DoesNotContain(appID, device.ListRegistrations());
			Assert.Throws<RegistrationNotFoundException>(() => device.DeleteRegistration(appID));
		}

		[Fact]
		public void PushAndDeleteATemplate()
		{
			MFDConnection device = Device(password);
			device.TemplateSvcNoOp();
			string content = "enum_docformat DocumentFormat = PDF;\n";
			string name = device.PushTemplate("pub-" + id, content);
			// PushTemplate returns the stored name, which is the given one with ".xst" appended.
			Assert.Equal("pub-" + id + ".xst", name);
			Assert.Throws<TemplateExistsException>(() => device.PushTemplate("pub-" + id, content));
			// Content of only whitespace is rejected as a bad template.
			Assert.Throws<BadTemplateException>(() => device.PushTemplate("bad-" + id, "  "));

			device.DeleteTemplate(name);
			Assert.Throws<TemplateNotFoundException>(() => device.DeleteTemplate(name));
		}

		[Fact]
		public void WrongAdminPasswordFailsAuthentication()
		{
			Assert.Throws<AuthenticationFailedException>(() => Device(password + "x").ListRegistrations());
		}

		[Fact]
		public void FullRegistryAndFullTemplatePoolAreReported()
		{
			MFDConnection device = Device(password);
			ArrayList apps = new ArrayList();
			ArrayList templates = new ArrayList();
			try
			{
				Assert.Throws<RegistryFullException>(() =>
				{
					// The bounds only cap the loop: Assert.Throws fails if all 100 registrations
					// succeed without the device reporting a full registry.
					for (int i = 0; i < 100; i++)
					{
						Register(device, "full-" + id + "-" + i);
						// Added only after Register returns, so the finally deletes just the
						// registrations that exist.
						apps.Add("full-" + id + "-" + i);
					}
				});
				Assert.Throws<MFDTemplatePoolFullException>(() =>
				{
					for (int i = 0; i < 200; i++)
					{
						templates.Add(device.PushTemplate("full-" + id + "-" + i, "enum_docformat DocumentFormat = PDF;\n"));
					}
				});
			}
			finally
			{
				// Runs even when an assertion fails, removing what was created; if the registry
				// assertion fails, no templates were pushed.
				foreach (string app in apps)
				{
					device.DeleteRegistration(app);
				}
				foreach (string template in templates)
				{
					device.DeleteTemplate(template);
				}
			}
		}
	}
}
