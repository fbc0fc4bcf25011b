-- MivaLix plugin database {0}: devices and the plugins registered on them.
USE [{0}]
GO
CREATE TABLE IF NOT EXISTS Devices (
	DeviceID uuid NOT NULL CONSTRAINT PK_Devices PRIMARY KEY,
	MivaLixDeviceID uuid NULL,
	DeviceName citext NULL,
	DeviceAddress citext NULL,
	Status integer NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS RegisteredPlugins (
	PluginID citext NOT NULL,
	DeviceID uuid NOT NULL,
	Status integer NOT NULL DEFAULT 0,
	CONSTRAINT PK_RegisteredPlugins PRIMARY KEY (DeviceID, PluginID)
);
GO
