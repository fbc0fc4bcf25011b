/*
 * Checks the data managers against a SQL Server database that a class fixture builds once from the
 * install scripts. Each test drives one manager through its Set, Get, list and Delete calls and
 * then reads back what was stored. The fixture must finish before any test runs, since the
 * managers take their connection from what CreateDatabase stores. The admin connection the fixture
 * keeps is reused by the update test and to derive a wrong login and a missing database. Where a
 * count could include rows other tests wrote into the shared database, it is taken relative to an
 * earlier count or as a lower bound.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.DataManager;
using Xunit;

namespace MivaLix.Tests
{
	/// <summary>
	/// Creates the test database once through InitDB.CreateDatabase (the install scripts) on the SQL
	/// Server stand-in named by DB.Server in App.config, with the admin SQL login
	/// MIVALIX_SQL_USER (default sa) / MIVALIX_SQL_PASSWORD. CreateDatabase stores the PluginUser
	/// connection the managers then use under the test RegistryRoot.
	/// </summary>
	public class StandInDatabase
	{
		public readonly string Server;
		public readonly string Name;
		/// <summary>
		/// Connects to the Master database with the admin login; tests reuse it to update the
		/// database and to build connections that must fail.
		/// </summary>
		public readonly string AdminConnection;

		public StandInDatabase()
		{
			MonoConfig.Ensure();
			Settings settings = new Settings();
			Server = settings.ConnectServer;
			Name = settings.ConnectDB;
			string user = Environment.GetEnvironmentVariable("MIVALIX_SQL_USER");
			string password = Environment.GetEnvironmentVariable("MIVALIX_SQL_PASSWORD");
			// Only the password is required. An unset one stops the fixture before anything is
			// created, while an empty password passes, and an unset or empty user falls back to
			// sa.
			if (password == null)
				throw new InvalidOperationException("MIVALIX_SQL_PASSWORD (the SQL Server stand-in's admin password) is not set");
			// the admin connection as ConfigureDB.GetInitDB builds it for a SQL login
			AdminConnection = string.Format("database=Master;server={0};User ID={1};Password={2}",
				Server, (user == null || user.Length == 0) ? "sa" : user, password);
			// a database in use can't be made anew: the connections a fixture before left pooled go
			SqlConnection.ClearAllPools();
			// A path unique to this fixture: the Guid in "N" form is 32 hex digits with no
			// hyphens.
			string path = Path.Combine(Path.GetTempPath(), "mivalix-db-" + Guid.NewGuid().ToString("N"));
			// Must complete before any test runs, because every manager the tests create uses the
			// connection this call stores.
			new InitDB(AdminConnection).CreateDatabase(Server, Name, path, Server);
		}
	}

	/// <summary>
	/// xUnit builds one StandInDatabase for the whole class and hands the same instance to each
	/// test's constructor, so the database is created once and shared by all tests here.
	/// </summary>
	public class DataManagerTests : IClassFixture<StandInDatabase>
	{
		private const string ScanApp = "Obrefen.EIP.MivaLix.ScanBrowseStore";
		private const string PrintApp = "Obrefen.EIP.MivaLix.BrowsePrint";
		private readonly StandInDatabase db;

		public DataManagerTests(StandInDatabase db)
		{
			this.db = db;
		}

		[Fact]
		public void CreateDatabaseStampsTheVersionsAndUpdateRerunsTheScriptsKeepingTheData()
		{
			// The parameterless InitDB reads the versions from the database the fixture made; both
			// must equal the static version fields, which shows CreateDatabase stamped them.
			InitDB app = new InitDB();
			Assert.Equal(InitDB.dbVersion, app.GetDbVersion());
			Assert.Equal(InitDB.dbProcVersion, app.GetDbProcVersion());

			// Written before the update, so reading it back afterwards shows UpdateDatabase kept
			// the table data.
			Settings settings = new Settings("Update.Test");
			settings.Set("Kept", "yes");
			// the procedures of version 1.2 are brought to 1.3, tables and data stay
			new InitDB(db.AdminConnection).UpdateDatabase("1", "1.2", db.Name);
			Assert.Equal("yes", settings.Get("Kept"));
			Assert.Equal(InitDB.dbProcVersion, app.GetDbProcVersion());
		}

		[Fact]
		public void DevicesSetGetAndDelete()
		{
			DeviceDataManager devices = new DeviceDataManager();
			Guid id = Guid.NewGuid();
			Guid mivalixID = Guid.NewGuid();
			Assert.True(devices.Set(id, Guid.NewGuid(), "Dev-A", "dev-a.example", 1));
			// A second Set with the same device ID replaces every field instead of adding a row:
			// Get below returns only the second values, and the name finds a single device.
			Assert.True(devices.Set(id, mivalixID, "Dev-A2", "dev-a2.example", 2));

			DeviceData device = devices.Get(id);
			Assert.Equal(mivalixID, device.MivaLixDeviceID);
			Assert.Equal("Dev-A2", device.DeviceName);
			Assert.Equal("dev-a2.example", device.DeviceAddress);
			Assert.Equal(2, device.Status);
			Assert.Single(devices.GetDeviceByName("Dev-A2"));
			Assert.Contains(devices.GetList(false), d => d.DeviceID == id);

			Assert.True(devices.Delete(id));
			// Get of a deleted ID returns null rather than throwing.
			Assert.Null(devices.Get(id));
		}

		[Fact]
		public void RegisteredPluginsSetFindCountAndDelete()
		{
			DeviceDataManager devices = new DeviceDataManager();
			RegisteredPluginsManager registrations = new RegisteredPluginsManager();
			Guid b = Guid.NewGuid();
			Guid a = Guid.NewGuid();
			// The devices are stored first, because the DeviceIPAddress a registration reports
			// below is the address given to its device here, not to the registration.
			devices.Set(b, Guid.Empty, "Reg-B " + b, "reg-b.example", 0);
			devices.Set(a, Guid.Empty, "reg-a " + a, "reg-a.example", 0);
			Assert.True(registrations.Set(b, ScanApp, 3));
			Assert.True(registrations.Set(a, ScanApp, 1));
			Assert.True(registrations.Set(a, PrintApp, 1));
			// Counts are per device: a holds ScanApp and PrintApp, giving 2, while b's
			// registration is not counted.
			Assert.Equal(2, registrations.CountRegistrations(a));

			DeviceRegistrationData one = registrations.Get(b, ScanApp);
			Assert.Equal("reg-b.example", one.DeviceIPAddress);
			Assert.Equal(3, one.AppStatus);

			// the filter matches name or address, ordered by name; names compare without case
			DeviceRegistrationData[] found = registrations.Find(ScanApp, "REG-", RegistrationsOrderBy.DeviceName, false);
			Assert.Equal(2, found.Length);
			Assert.Equal(b, found[0].DeviceID);
			Assert.Equal(a, found[1].DeviceID);

			Assert.True(registrations.Delete(a, PrintApp));
			Assert.Equal(1, registrations.CountRegistrations(a));
			// A lower bound rather than an exact figure, since the total spans every device in the
			// database; at least the ScanApp rows of a and b remain.
			Assert.True(registrations.CountAllRegistrations() >= 2);
		}

		[Fact]
		public void NamedLocationsSetListAndDelete()
		{
			// The service NL.Folder is stored before the locations that name it as their service.
			new ServiceManager().Set("RES_DISPLAY_NAME_NetworkFolder", "NL.Folder", "", "", true);
			NamedLocationManager locations = new NamedLocationManager();
			// Taken first, so the count checks hold whatever locations were already stored.
			int before = locations.GetAllCount();
			Assert.True(locations.Set("NL Beta", "NL.Folder", "file:///srv/beta", true));
			Assert.True(locations.Set("nl alpha", "NL.Folder", "ftp://files.example/alpha", false, ScanApp));
			Assert.Equal(before + 2, locations.GetAllCount());

			NamedLocationData beta = locations.Get("NL Beta");
			Assert.Equal("file:///srv/beta", beta.Handle);
			// Handle and IsFile come back as given to Set; with no application argument, the
			// location is stored for "*".
			Assert.True(beta.IsFile);
			Assert.Equal("*", beta.ApplicationID);

			NamedLocationData[] ofService = locations.GetNamedLocations("NL.Folder");
			Assert.Equal(2, ofService.Length);
			Assert.Equal("nl alpha", ofService[0].DisplayName);
			// a location for all applications is listed for any, the other for its own only
			Assert.Single(locations.GetNamedLocationsByApplication(PrintApp));
			Assert.Equal(2, locations.GetNamedLocationsByApplication(ScanApp).Length);
			NamedLocationData[] all = locations.GetNamedLocations(NamedLocationOrderBy.DisplayName, false);
			Assert.Equal(before + 2, all.Length);

			// Deleting needs both the display name and the service ID.
			Assert.True(locations.Delete("NL Beta", "NL.Folder"));
			Assert.Null(locations.Get("NL Beta"));
		}

		[Fact]
		public void ServicesSetAndList()
		{
			ServiceManager services = new ServiceManager();
			Assert.True(services.Set("RES_DISPLAY_NAME_DocuShare", "Svc.On", "<service/>", "https://docs.example/", true));
			Assert.True(services.Set("RES_DISPLAY_NAME_SharePoint", "Svc.Off", "", "", false));

			// true lists active services only; false, on the last line, lists inactive ones as
			// well.
			ServiceData[] active = services.GetServices(true);
			Assert.Contains(active, s => s.ServiceID == "Svc.On" && s.ServiceXML == "<service/>" && s.ExampleURI == "https://docs.example/");
			Assert.DoesNotContain(active, s => s.ServiceID == "Svc.Off");
			Assert.Contains(services.GetServices(false), s => s.ServiceID == "Svc.Off" && !s.Active);
		}

		[Fact]
		public void SettingsSetAndGet()
		{
			Settings settings = new Settings("Settings.Test", "owner");
			// A key that was never set reads as null.
			Assert.Null(settings.Get("Color"));
			settings.Set("Color", "blue");
			settings.Set("Color", "green");
			settings.MivaLixURL = "http://dsp.example/MivaLix";
			Assert.Equal("green", settings.Get("Color"));
			// A new instance with the same section and owner reads the URL the first one set, so
			// the property is stored and not only kept in the object; a different section on the
			// next line sees none of this section's keys.
			Assert.Equal("http://dsp.example/MivaLix", new Settings("Settings.Test", "owner").MivaLixURL);
			Assert.Null(new Settings("Settings.Other", "owner").Get("Color"));
		}

		[Fact]
		public void PluginsSetAndList()
		{
			PluginManager plugins = new PluginManager();
			Assert.True(plugins.Set("Plugin.Scan", "SCAN", "", true));
			Assert.True(plugins.Set("Plugin.Print", "PRINT", "", false));

			Assert.Contains(plugins.GetList(false), p => p.PluginID == "Plugin.Print" && p.ResourceID == "PRINT" && !p.Active);
			// GetList(true) leaves out inactive plugins, while GetList(false) includes them.
			Assert.DoesNotContain(plugins.GetList(true), p => p.PluginID == "Plugin.Print");
			Assert.Contains(plugins.GetList(true), p => p.PluginID == "Plugin.Scan");
		}

		[Fact]
		public void AWrongAdminLoginFailsAndKeepsTheStoredConnection()
		{
			// Read before the failing call so the stored connection can be compared after it.
			string stored = new RegistryManager("dbConnection").ConnectStringDB;
			// Password is the last key of the admin connection, so the suffix changes only the
			// password: Password=pw becomes Password=pw-wrong.
			InitDB wrong = new InitDB(db.AdminConnection + "-wrong");
			// The rejected login surfaces as InvalidOperationException.
			Assert.Throws<InvalidOperationException>(() => wrong.CreateUsersAndPasswords(db.Server, db.Name));
			Assert.Equal(stored, new RegistryManager("dbConnection").ConnectStringDB);
			// a database that is not there has no version: it reads as not installed (the client
			// would retry that login once after 10 s, as it does with SQL Server: not here)
			string missing = db.AdminConnection.Replace("database=Master", "database=NoSuchMivaLixDb") + ";ConnectRetryCount=0";
			// GetDbVersion answers with an empty string rather than throwing.
			Assert.Equal(string.Empty, new InitDB(missing).GetDbVersion());
		}
	}
}
