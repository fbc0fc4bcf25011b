-- MivaLix plugin database {0}: the stored procedures the application calls, and PluginUser's
-- rights on the tables and procedures. Parameters are named as the application passes them.
USE [{0}]
GO
-- devices
IF OBJECT_ID(N'dbo.Device_Delete', N'P') IS NOT NULL
	DROP PROCEDURE dbo.Device_Delete;
GO
CREATE PROCEDURE dbo.Device_Delete
	@DeviceID uniqueidentifier
AS
	DELETE FROM dbo.RegisteredPlugins WHERE DeviceID = @DeviceID;
	DELETE FROM dbo.Devices WHERE DeviceID = @DeviceID;
GO
IF OBJECT_ID(N'dbo.Device_Get', N'P') IS NOT NULL
	DROP PROCEDURE dbo.Device_Get;
GO
CREATE PROCEDURE dbo.Device_Get
	@DeviceID uniqueidentifier
AS
	SELECT DeviceID, MivaLixDeviceID, DeviceName, DeviceAddress, Status
	FROM dbo.Devices WHERE DeviceID = @DeviceID;
GO
IF OBJECT_ID(N'dbo.Device_Get_By_Name', N'P') IS NOT NULL
	DROP PROCEDURE dbo.Device_Get_By_Name;
GO
CREATE PROCEDURE dbo.Device_Get_By_Name
	@DeviceName nvarchar(256)
AS
	SELECT DeviceID, MivaLixDeviceID, DeviceName, DeviceAddress, Status
	FROM dbo.Devices WHERE DeviceName = @DeviceName;
GO
IF OBJECT_ID(N'dbo.Device_Get_All', N'P') IS NOT NULL
	DROP PROCEDURE dbo.Device_Get_All;
GO
CREATE PROCEDURE dbo.Device_Get_All
AS
	SELECT DeviceID, MivaLixDeviceID, DeviceName, DeviceAddress, Status
	FROM dbo.Devices ORDER BY DeviceName;
GO
IF OBJECT_ID(N'dbo.Device_Set', N'P') IS NOT NULL
	DROP PROCEDURE dbo.Device_Set;
GO
CREATE PROCEDURE dbo.Device_Set
	@DeviceID uniqueidentifier,
	@MivaLixDeviceID uniqueidentifier,
	@DeviceName nvarchar(256),
	@DeviceAddress nvarchar(256),
	@Status int
AS
	IF EXISTS (SELECT * FROM dbo.Devices WHERE DeviceID = @DeviceID)
		UPDATE dbo.Devices SET MivaLixDeviceID = @MivaLixDeviceID, DeviceName = @DeviceName,
			DeviceAddress = @DeviceAddress, Status = @Status
		WHERE DeviceID = @DeviceID;
	ELSE
		INSERT INTO dbo.Devices (DeviceID, MivaLixDeviceID, DeviceName, DeviceAddress, Status)
		VALUES (@DeviceID, @MivaLixDeviceID, @DeviceName, @DeviceAddress, @Status);
GO
-- plugins
IF OBJECT_ID(N'dbo.Plugin_Get_All', N'P') IS NOT NULL
	DROP PROCEDURE dbo.Plugin_Get_All;
GO
CREATE PROCEDURE dbo.Plugin_Get_All
AS
	SELECT PluginID, ResourceID, DisplayName, Active FROM dbo.Plugins ORDER BY DisplayName;
GO
IF OBJECT_ID(N'dbo.Plugin_Set', N'P') IS NOT NULL
	DROP PROCEDURE dbo.Plugin_Set;
GO
CREATE PROCEDURE dbo.Plugin_Set
	@PluginID nvarchar(128),
	@ResourceID nvarchar(128),
	@DisplayName nvarchar(256),
	@Active bit
AS
	IF EXISTS (SELECT * FROM dbo.Plugins WHERE PluginID = @PluginID)
		UPDATE dbo.Plugins SET ResourceID = @ResourceID, DisplayName = @DisplayName, Active = @Active
		WHERE PluginID = @PluginID;
	ELSE
		INSERT INTO dbo.Plugins (PluginID, ResourceID, DisplayName, Active)
		VALUES (@PluginID, @ResourceID, @DisplayName, @Active);
GO
-- plugins registered on devices
IF OBJECT_ID(N'dbo.RegPlugins_CountAll', N'P') IS NOT NULL
	DROP PROCEDURE dbo.RegPlugins_CountAll;
GO
CREATE PROCEDURE dbo.RegPlugins_CountAll
AS
	SELECT COUNT(*) FROM dbo.RegisteredPlugins;
GO
IF OBJECT_ID(N'dbo.RegPlugins_Count_By_Device', N'P') IS NOT NULL
	DROP PROCEDURE dbo.RegPlugins_Count_By_Device;
GO
CREATE PROCEDURE dbo.RegPlugins_Count_By_Device
	@DeviceID uniqueidentifier
AS
	SELECT COUNT(*) FROM dbo.RegisteredPlugins WHERE DeviceID = @DeviceID;
GO
IF OBJECT_ID(N'dbo.RegPlugins_Delete', N'P') IS NOT NULL
	DROP PROCEDURE dbo.RegPlugins_Delete;
GO
CREATE PROCEDURE dbo.RegPlugins_Delete
	@DeviceID uniqueidentifier,
	@PluginID nvarchar(128)
AS
	DELETE FROM dbo.RegisteredPlugins WHERE DeviceID = @DeviceID AND PluginID = @PluginID;
GO
IF OBJECT_ID(N'dbo.RegPlugins_Get', N'P') IS NOT NULL
	DROP PROCEDURE dbo.RegPlugins_Get;
GO
CREATE PROCEDURE dbo.RegPlugins_Get
	@DeviceID uniqueidentifier,
	@PluginID nvarchar(128)
AS
	SELECT RP.PluginID, D.DeviceName, D.DeviceAddress, D.DeviceID, D.Status AS DevStatus, RP.Status
	FROM dbo.RegisteredPlugins RP INNER JOIN dbo.Devices D ON RP.DeviceID = D.DeviceID
	WHERE RP.DeviceID = @DeviceID AND RP.PluginID = @PluginID;
GO
IF OBJECT_ID(N'dbo.RegPlugins_Set', N'P') IS NOT NULL
	DROP PROCEDURE dbo.RegPlugins_Set;
GO
CREATE PROCEDURE dbo.RegPlugins_Set
	@DeviceID uniqueidentifier,
	@PluginID nvarchar(128),
	@Status int
AS
	IF EXISTS (SELECT * FROM dbo.RegisteredPlugins WHERE DeviceID = @DeviceID AND PluginID = @PluginID)
		UPDATE dbo.RegisteredPlugins SET Status = @Status WHERE DeviceID = @DeviceID AND PluginID = @PluginID;
	ELSE
		INSERT INTO dbo.RegisteredPlugins (DeviceID, PluginID, Status) VALUES (@DeviceID, @PluginID, @Status);
GO
-- named locations (destinations), each with the display name of its service
IF OBJECT_ID(N'dbo.NamedLocation_Get', N'P') IS NOT NULL
	DROP PROCEDURE dbo.NamedLocation_Get;
GO
CREATE PROCEDURE dbo.NamedLocation_Get
	@DisplayName nvarchar(256)
AS
	SELECT NL.DisplayName, NL.ServiceID, S.DisplayName AS ServiceName, NL.Handle, NL.IsFile, NL.PluginID
	FROM dbo.NamedLocations NL LEFT JOIN dbo.Services S ON NL.ServiceID = S.ServiceID
	WHERE NL.DisplayName = @DisplayName;
GO
IF OBJECT_ID(N'dbo.NamedLocation_Count', N'P') IS NOT NULL
	DROP PROCEDURE dbo.NamedLocation_Count;
GO
CREATE PROCEDURE dbo.NamedLocation_Count
	@ServiceID nvarchar(128)
AS
	SELECT COUNT(*)
	FROM dbo.NamedLocations NL INNER JOIN dbo.Services S ON NL.ServiceID = S.ServiceID
	WHERE NL.ServiceID = @ServiceID;
GO
IF OBJECT_ID(N'dbo.Get_NamedLocations', N'P') IS NOT NULL
	DROP PROCEDURE dbo.Get_NamedLocations;
GO
CREATE PROCEDURE dbo.Get_NamedLocations
	@ServiceID nvarchar(128)
AS
	SELECT NL.DisplayName, NL.ServiceID, S.DisplayName AS ServiceName, NL.Handle, NL.IsFile, NL.PluginID
	FROM dbo.NamedLocations NL INNER JOIN dbo.Services S ON NL.ServiceID = S.ServiceID
	WHERE NL.ServiceID = @ServiceID
	ORDER BY NL.DisplayName;
GO
IF OBJECT_ID(N'dbo.Get_NamedLocationsByPlugin', N'P') IS NOT NULL
	DROP PROCEDURE dbo.Get_NamedLocationsByPlugin;
GO
CREATE PROCEDURE dbo.Get_NamedLocationsByPlugin
	@PluginID nvarchar(128),
	@AllPluginsID nvarchar(128)
AS
	SELECT NL.DisplayName, NL.ServiceID, S.DisplayName AS ServiceName, NL.Handle, NL.IsFile, NL.PluginID
	FROM dbo.NamedLocations NL INNER JOIN dbo.Services S ON NL.ServiceID = S.ServiceID
	WHERE NL.PluginID = @PluginID OR NL.PluginID = @AllPluginsID
	ORDER BY NL.DisplayName;
GO
IF OBJECT_ID(N'dbo.NamedLocation_CountAll', N'P') IS NOT NULL
	DROP PROCEDURE dbo.NamedLocation_CountAll;
GO
CREATE PROCEDURE dbo.NamedLocation_CountAll
AS
	SELECT COUNT(*) FROM dbo.NamedLocations;
GO
IF OBJECT_ID(N'dbo.NamedLocation_Delete', N'P') IS NOT NULL
	DROP PROCEDURE dbo.NamedLocation_Delete;
GO
CREATE PROCEDURE dbo.NamedLocation_Delete
	@ServiceID nvarchar(128),
	@DisplayName nvarchar(256)
AS
	DELETE FROM dbo.NamedLocations WHERE ServiceID = @ServiceID AND DisplayName = @DisplayName;
GO
IF OBJECT_ID(N'dbo.NamedLocation_Set', N'P') IS NOT NULL
	DROP PROCEDURE dbo.NamedLocation_Set;
GO
CREATE PROCEDURE dbo.NamedLocation_Set
	@ServiceID nvarchar(128),
	@DisplayName nvarchar(256),
	@Handle nvarchar(2048),
	@IsFile bit,
	@PluginID nvarchar(128)
AS
	IF EXISTS (SELECT * FROM dbo.NamedLocations WHERE DisplayName = @DisplayName)
		UPDATE dbo.NamedLocations SET ServiceID = @ServiceID, Handle = @Handle, IsFile = @IsFile, PluginID = @PluginID
		WHERE DisplayName = @DisplayName;
	ELSE
		INSERT INTO dbo.NamedLocations (DisplayName, ServiceID, Handle, IsFile, PluginID)
		VALUES (@DisplayName, @ServiceID, @Handle, @IsFile, @PluginID);
GO
-- destination services
IF OBJECT_ID(N'dbo.Services_Active_Count', N'P') IS NOT NULL
	DROP PROCEDURE dbo.Services_Active_Count;
GO
CREATE PROCEDURE dbo.Services_Active_Count
AS
	SELECT COUNT(*) FROM dbo.Services WHERE Active = 1;
GO
IF OBJECT_ID(N'dbo.Services_All_Count', N'P') IS NOT NULL
	DROP PROCEDURE dbo.Services_All_Count;
GO
CREATE PROCEDURE dbo.Services_All_Count
AS
	SELECT COUNT(*) FROM dbo.Services;
GO
IF OBJECT_ID(N'dbo.Get_Active_Services', N'P') IS NOT NULL
	DROP PROCEDURE dbo.Get_Active_Services;
GO
CREATE PROCEDURE dbo.Get_Active_Services
AS
	SELECT DisplayName, ServiceID, ServiceXML, Active, ExampleURI FROM dbo.Services WHERE Active = 1 ORDER BY DisplayName;
GO
IF OBJECT_ID(N'dbo.Get_All_Services', N'P') IS NOT NULL
	DROP PROCEDURE dbo.Get_All_Services;
GO
CREATE PROCEDURE dbo.Get_All_Services
AS
	SELECT DisplayName, ServiceID, ServiceXML, Active, ExampleURI FROM dbo.Services ORDER BY DisplayName;
GO
IF OBJECT_ID(N'dbo.Service_Set', N'P') IS NOT NULL
	DROP PROCEDURE dbo.Service_Set;
GO
CREATE PROCEDURE dbo.Service_Set
	@ServiceID nvarchar(128),
	@ServiceXML ntext,
	@DisplayName nvarchar(256),
	@ExampleURI nvarchar(1024),
	@Active bit
AS
	IF EXISTS (SELECT * FROM dbo.Services WHERE ServiceID = @ServiceID)
		UPDATE dbo.Services SET ServiceXML = @ServiceXML, DisplayName = @DisplayName, ExampleURI = @ExampleURI, Active = @Active
		WHERE ServiceID = @ServiceID;
	ELSE
		INSERT INTO dbo.Services (ServiceID, ServiceXML, DisplayName, ExampleURI, Active)
		VALUES (@ServiceID, @ServiceXML, @DisplayName, @ExampleURI, @Active);
GO
-- settings
IF OBJECT_ID(N'dbo.Setting_Get', N'P') IS NOT NULL
	DROP PROCEDURE dbo.Setting_Get;
GO
CREATE PROCEDURE dbo.Setting_Get
	@ApplicationID nvarchar(128),
	@OwnerID nvarchar(128),
	@SettingID nvarchar(128),
	@LangCode nvarchar(16)
AS
	SELECT SettingValue, Metadata FROM dbo.Settings
	WHERE ApplicationID = @ApplicationID AND OwnerID = @OwnerID AND SettingID = @SettingID AND LangCode = @LangCode;
GO
IF OBJECT_ID(N'dbo.Setting_Set', N'P') IS NOT NULL
	DROP PROCEDURE dbo.Setting_Set;
GO
CREATE PROCEDURE dbo.Setting_Set
	@ApplicationID nvarchar(128),
	@OwnerID nvarchar(128),
	@SettingID nvarchar(128),
	@LangCode nvarchar(16),
	@SettingValue ntext,
	@Metadata ntext
AS
	IF EXISTS (SELECT * FROM dbo.Settings
			WHERE ApplicationID = @ApplicationID AND OwnerID = @OwnerID AND SettingID = @SettingID AND LangCode = @LangCode)
		UPDATE dbo.Settings SET SettingValue = @SettingValue, Metadata = @Metadata
		WHERE ApplicationID = @ApplicationID AND OwnerID = @OwnerID AND SettingID = @SettingID AND LangCode = @LangCode;
	ELSE
		INSERT INTO dbo.Settings (ApplicationID, OwnerID, SettingID, LangCode, SettingValue, Metadata)
		VALUES (@ApplicationID, @OwnerID, @SettingID, @LangCode, @SettingValue, @Metadata);
GO
-- the application's login: a user of this database, with its rights on the tables and procedures
IF USER_ID(N'PluginUser') IS NULL
	CREATE USER PluginUser FOR LOGIN PluginUser;
GO
GRANT SELECT, INSERT, UPDATE, DELETE, EXECUTE ON SCHEMA::dbo TO PluginUser;
GO
