-- MivaLix plugin database {0}: devices and the plugins registered on them.
USE [{0}]
GO
IF OBJECT_ID(N'dbo.Devices', N'U') IS NULL
	CREATE TABLE dbo.Devices (
		DeviceID uniqueidentifier NOT NULL CONSTRAINT PK_Devices PRIMARY KEY,
		MivaLixDeviceID uniqueidentifier NULL,
		DeviceName nvarchar(256) NULL,
		DeviceAddress nvarchar(256) NULL,
		Status int NOT NULL DEFAULT 0
	);
IF OBJECT_ID(N'dbo.RegisteredPlugins', N'U') IS NULL
	CREATE TABLE dbo.RegisteredPlugins (
		PluginID nvarchar(128) NOT NULL,
		DeviceID uniqueidentifier NOT NULL,
		Status int NOT NULL DEFAULT 0,
		CONSTRAINT PK_RegisteredPlugins PRIMARY KEY (DeviceID, PluginID)
	);
GO
