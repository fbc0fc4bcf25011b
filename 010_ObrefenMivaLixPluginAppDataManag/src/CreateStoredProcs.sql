-- MivaLix plugin database {0}: the stored procedures the application calls, and PluginUser's
-- rights on the tables and procedures. Parameters are named as the application passes them; a
-- parameter is written procedure.parameter wherever a column of the same name is near.
USE [{0}]
GO
-- devices
CREATE OR REPLACE FUNCTION Device_Delete(DeviceID uuid) RETURNS void LANGUAGE sql AS $$
	DELETE FROM RegisteredPlugins WHERE RegisteredPlugins.DeviceID = Device_Delete.DeviceID;
	DELETE FROM Devices WHERE Devices.DeviceID = Device_Delete.DeviceID;
$$;
CREATE OR REPLACE FUNCTION Device_Get(DeviceID uuid)
	RETURNS TABLE ("DeviceID" uuid, "MivaLixDeviceID" uuid, "DeviceName" citext, "DeviceAddress" citext, "Status" integer)
	LANGUAGE sql STABLE AS $$
	SELECT d.DeviceID, d.MivaLixDeviceID, d.DeviceName, d.DeviceAddress, d.Status
	FROM Devices d WHERE d.DeviceID = Device_Get.DeviceID;
$$;
CREATE OR REPLACE FUNCTION Device_Get_By_Name(DeviceName citext)
	RETURNS TABLE ("DeviceID" uuid, "MivaLixDeviceID" uuid, "DeviceName" citext, "DeviceAddress" citext, "Status" integer)
	LANGUAGE sql STABLE AS $$
	SELECT d.DeviceID, d.MivaLixDeviceID, d.DeviceName, d.DeviceAddress, d.Status
	FROM Devices d WHERE d.DeviceName = Device_Get_By_Name.DeviceName;
$$;
CREATE OR REPLACE FUNCTION Device_Get_All()
	RETURNS TABLE ("DeviceID" uuid, "MivaLixDeviceID" uuid, "DeviceName" citext, "DeviceAddress" citext, "Status" integer)
	LANGUAGE sql STABLE AS $$
	SELECT d.DeviceID, d.MivaLixDeviceID, d.DeviceName, d.DeviceAddress, d.Status
	FROM Devices d ORDER BY d.DeviceName;
$$;
CREATE OR REPLACE FUNCTION Device_Set(DeviceID uuid, MivaLixDeviceID uuid, DeviceName citext, DeviceAddress citext, Status integer)
	RETURNS void LANGUAGE sql AS $$
	INSERT INTO Devices (DeviceID, MivaLixDeviceID, DeviceName, DeviceAddress, Status)
	VALUES (Device_Set.DeviceID, Device_Set.MivaLixDeviceID, Device_Set.DeviceName, Device_Set.DeviceAddress, Device_Set.Status)
	ON CONFLICT (DeviceID) DO UPDATE SET MivaLixDeviceID = EXCLUDED.MivaLixDeviceID,
		DeviceName = EXCLUDED.DeviceName, DeviceAddress = EXCLUDED.DeviceAddress, Status = EXCLUDED.Status;
$$;
GO
-- plugins
CREATE OR REPLACE FUNCTION Plugin_Get_All()
	RETURNS TABLE ("PluginID" citext, "ResourceID" text, "DisplayName" citext, "Active" boolean)
	LANGUAGE sql STABLE AS $$
	SELECT p.PluginID, p.ResourceID, p.DisplayName, p.Active FROM Plugins p ORDER BY p.DisplayName;
$$;
CREATE OR REPLACE FUNCTION Plugin_Set(PluginID citext, ResourceID text, DisplayName citext, Active boolean)
	RETURNS void LANGUAGE sql AS $$
	INSERT INTO Plugins (PluginID, ResourceID, DisplayName, Active)
	VALUES (Plugin_Set.PluginID, Plugin_Set.ResourceID, Plugin_Set.DisplayName, Plugin_Set.Active)
	ON CONFLICT (PluginID) DO UPDATE SET ResourceID = EXCLUDED.ResourceID,
		DisplayName = EXCLUDED.DisplayName, Active = EXCLUDED.Active;
$$;
GO
-- plugins registered on devices
CREATE OR REPLACE FUNCTION RegPlugins_CountAll() RETURNS integer LANGUAGE sql STABLE AS $$
	SELECT count(*)::integer FROM RegisteredPlugins;
$$;
CREATE OR REPLACE FUNCTION RegPlugins_Count_By_Device(DeviceID uuid) RETURNS integer LANGUAGE sql STABLE AS $$
	SELECT count(*)::integer FROM RegisteredPlugins rp WHERE rp.DeviceID = RegPlugins_Count_By_Device.DeviceID;
$$;
CREATE OR REPLACE FUNCTION RegPlugins_Delete(DeviceID uuid, PluginID citext) RETURNS void LANGUAGE sql AS $$
	DELETE FROM RegisteredPlugins
	WHERE RegisteredPlugins.DeviceID = RegPlugins_Delete.DeviceID AND RegisteredPlugins.PluginID = RegPlugins_Delete.PluginID;
$$;
CREATE OR REPLACE FUNCTION RegPlugins_Get(DeviceID uuid, PluginID citext)
	RETURNS TABLE ("PluginID" citext, "DeviceName" citext, "DeviceAddress" citext, "DeviceID" uuid, "DevStatus" integer, "Status" integer)
	LANGUAGE sql STABLE AS $$
	SELECT rp.PluginID, d.DeviceName, d.DeviceAddress, d.DeviceID, d.Status, rp.Status
	FROM RegisteredPlugins rp INNER JOIN Devices d ON rp.DeviceID = d.DeviceID
	WHERE rp.DeviceID = RegPlugins_Get.DeviceID AND rp.PluginID = RegPlugins_Get.PluginID;
$$;
CREATE OR REPLACE FUNCTION RegPlugins_Set(DeviceID uuid, PluginID citext, Status integer) RETURNS void LANGUAGE sql AS $$
	INSERT INTO RegisteredPlugins (DeviceID, PluginID, Status)
	VALUES (RegPlugins_Set.DeviceID, RegPlugins_Set.PluginID, RegPlugins_Set.Status)
	ON CONFLICT (DeviceID, PluginID) DO UPDATE SET Status = EXCLUDED.Status;
$$;
GO
-- named locations (destinations), each with the display name of its service
CREATE OR REPLACE FUNCTION NamedLocation_Get(DisplayName citext)
	RETURNS TABLE ("DisplayName" citext, "ServiceID" citext, "ServiceName" citext, "Handle" text, "IsFile" boolean, "PluginID" citext)
	LANGUAGE sql STABLE AS $$
	SELECT nl.DisplayName, nl.ServiceID, s.DisplayName, nl.Handle, nl.IsFile, nl.PluginID
	FROM NamedLocations nl LEFT JOIN Services s ON nl.ServiceID = s.ServiceID
	WHERE nl.DisplayName = NamedLocation_Get.DisplayName;
$$;
CREATE OR REPLACE FUNCTION NamedLocation_Count(ServiceID citext) RETURNS integer LANGUAGE sql STABLE AS $$
	SELECT count(*)::integer
	FROM NamedLocations nl INNER JOIN Services s ON nl.ServiceID = s.ServiceID
	WHERE nl.ServiceID = NamedLocation_Count.ServiceID;
$$;
CREATE OR REPLACE FUNCTION Get_NamedLocations(ServiceID citext)
	RETURNS TABLE ("DisplayName" citext, "ServiceID" citext, "ServiceName" citext, "Handle" text, "IsFile" boolean, "PluginID" citext)
	LANGUAGE sql STABLE AS $$
	SELECT nl.DisplayName, nl.ServiceID, s.DisplayName, nl.Handle, nl.IsFile, nl.PluginID
	FROM NamedLocations nl INNER JOIN Services s ON nl.ServiceID = s.ServiceID
	WHERE nl.ServiceID = Get_NamedLocations.ServiceID
	ORDER BY nl.DisplayName;
$$;
CREATE OR REPLACE FUNCTION Get_NamedLocationsByPlugin(PluginID citext, AllPluginsID citext)
	RETURNS TABLE ("DisplayName" citext, "ServiceID" citext, "ServiceName" citext, "Handle" text, "IsFile" boolean, "PluginID" citext)
	LANGUAGE sql STABLE AS $$
	SELECT nl.DisplayName, nl.ServiceID, s.DisplayName, nl.Handle, nl.IsFile, nl.PluginID
	FROM NamedLocations nl INNER JOIN Services s ON nl.ServiceID = s.ServiceID
	WHERE nl.PluginID = Get_NamedLocationsByPlugin.PluginID OR nl.PluginID = Get_NamedLocationsByPlugin.AllPluginsID
	ORDER BY nl.DisplayName;
$$;
CREATE OR REPLACE FUNCTION NamedLocation_CountAll() RETURNS integer LANGUAGE sql STABLE AS $$
	SELECT count(*)::integer FROM NamedLocations;
$$;
CREATE OR REPLACE FUNCTION NamedLocation_Delete(ServiceID citext, DisplayName citext) RETURNS void LANGUAGE sql AS $$
	DELETE FROM NamedLocations
	WHERE NamedLocations.ServiceID = NamedLocation_Delete.ServiceID AND NamedLocations.DisplayName = NamedLocation_Delete.DisplayName;
$$;
CREATE OR REPLACE FUNCTION NamedLocation_Set(ServiceID citext, DisplayName citext, Handle text, IsFile boolean, PluginID citext)
	RETURNS void LANGUAGE sql AS $$
	INSERT INTO NamedLocations (DisplayName, ServiceID, Handle, IsFile, PluginID)
	VALUES (NamedLocation_Set.DisplayName, NamedLocation_Set.ServiceID, NamedLocation_Set.Handle, NamedLocation_Set.IsFile, NamedLocation_Set.PluginID)
	ON CONFLICT (DisplayName) DO UPDATE SET ServiceID = EXCLUDED.ServiceID, Handle = EXCLUDED.Handle,
		IsFile = EXCLUDED.IsFile, PluginID = EXCLUDED.PluginID;
$$;
GO
-- destination services
CREATE OR REPLACE FUNCTION Services_Active_Count() RETURNS integer LANGUAGE sql STABLE AS $$
	SELECT count(*)::integer FROM Services s WHERE s.Active;
$$;
CREATE OR REPLACE FUNCTION Services_All_Count() RETURNS integer LANGUAGE sql STABLE AS $$
	SELECT count(*)::integer FROM Services;
$$;
CREATE OR REPLACE FUNCTION Get_Active_Services()
	RETURNS TABLE ("DisplayName" citext, "ServiceID" citext, "ServiceXML" text, "Active" boolean, "ExampleURI" text)
	LANGUAGE sql STABLE AS $$
	SELECT s.DisplayName, s.ServiceID, s.ServiceXML, s.Active, s.ExampleURI FROM Services s WHERE s.Active ORDER BY s.DisplayName;
$$;
CREATE OR REPLACE FUNCTION Get_All_Services()
	RETURNS TABLE ("DisplayName" citext, "ServiceID" citext, "ServiceXML" text, "Active" boolean, "ExampleURI" text)
	LANGUAGE sql STABLE AS $$
	SELECT s.DisplayName, s.ServiceID, s.ServiceXML, s.Active, s.ExampleURI FROM Services s ORDER BY s.DisplayName;
$$;
CREATE OR REPLACE FUNCTION Service_Set(ServiceID citext, ServiceXML text, DisplayName citext, ExampleURI text, Active boolean)
	RETURNS void LANGUAGE sql AS $$
	INSERT INTO Services (ServiceID, ServiceXML, DisplayName, ExampleURI, Active)
	VALUES (Service_Set.ServiceID, Service_Set.ServiceXML, Service_Set.DisplayName, Service_Set.ExampleURI, Service_Set.Active)
	ON CONFLICT (ServiceID) DO UPDATE SET ServiceXML = EXCLUDED.ServiceXML, DisplayName = EXCLUDED.DisplayName,
		ExampleURI = EXCLUDED.ExampleURI, Active = EXCLUDED.Active;
$$;
GO
-- settings
CREATE OR REPLACE FUNCTION Setting_Get(ApplicationID citext, OwnerID citext, SettingID citext, LangCode citext)
	RETURNS TABLE ("SettingValue" text, "Metadata" text)
	LANGUAGE sql STABLE AS $$
	SELECT s.SettingValue, s.Metadata FROM Settings s
	WHERE s.ApplicationID = Setting_Get.ApplicationID AND s.OwnerID = Setting_Get.OwnerID
		AND s.SettingID = Setting_Get.SettingID AND s.LangCode = Setting_Get.LangCode;
$$;
CREATE OR REPLACE FUNCTION Setting_Set(ApplicationID citext, OwnerID citext, SettingID citext, LangCode citext, SettingValue text, Metadata text)
	RETURNS void LANGUAGE sql AS $$
	INSERT INTO Settings (ApplicationID, OwnerID, SettingID, LangCode, SettingValue, Metadata)
	VALUES (Setting_Set.ApplicationID, Setting_Set.OwnerID, Setting_Set.SettingID, Setting_Set.LangCode, Setting_Set.SettingValue, Setting_Set.Metadata)
	ON CONFLICT (ApplicationID, OwnerID, SettingID, LangCode) DO UPDATE SET SettingValue = EXCLUDED.SettingValue,
		Metadata = EXCLUDED.Metadata;
$$;
GO
-- the application's login
GRANT SELECT, INSERT, UPDATE, DELETE ON ALL TABLES IN SCHEMA public TO PluginUser;
GRANT EXECUTE ON ALL FUNCTIONS IN SCHEMA public TO PluginUser;
GO
