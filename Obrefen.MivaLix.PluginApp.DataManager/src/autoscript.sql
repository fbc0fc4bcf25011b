-- MivaLix plugin database {0}: settings, destination services, named locations, plugins,
-- and the version functions (a new database is version 1 until VersionStamp.sql runs).
USE [{0}]
GO
IF OBJECT_ID(N'dbo.Settings', N'U') IS NULL
	CREATE TABLE dbo.Settings (
		ApplicationID nvarchar(128) NOT NULL,
		OwnerID nvarchar(128) NOT NULL,
		SettingID nvarchar(128) NOT NULL,
		LangCode nvarchar(16) NOT NULL,
		SettingValue ntext NULL,
		Metadata ntext NULL,
		CONSTRAINT PK_Settings PRIMARY KEY (ApplicationID, OwnerID, SettingID, LangCode)
	);
IF OBJECT_ID(N'dbo.Services', N'U') IS NULL
	CREATE TABLE dbo.Services (
		ServiceID nvarchar(128) NOT NULL CONSTRAINT PK_Services PRIMARY KEY,
		DisplayName nvarchar(256) NULL,
		ServiceXML ntext NULL,
		ExampleURI nvarchar(1024) NULL,
		Active bit NOT NULL DEFAULT 1
	);
IF OBJECT_ID(N'dbo.NamedLocations', N'U') IS NULL
	CREATE TABLE dbo.NamedLocations (
		DisplayName nvarchar(256) NOT NULL CONSTRAINT PK_NamedLocations PRIMARY KEY,
		ServiceID nvarchar(128) NOT NULL,
		Handle nvarchar(2048) NULL,
		IsFile bit NOT NULL DEFAULT 0,
		PluginID nvarchar(128) NULL
	);
IF OBJECT_ID(N'dbo.Plugins', N'U') IS NULL
	CREATE TABLE dbo.Plugins (
		PluginID nvarchar(128) NOT NULL CONSTRAINT PK_Plugins PRIMARY KEY,
		ResourceID nvarchar(128) NULL,
		DisplayName nvarchar(256) NULL,
		Active bit NOT NULL DEFAULT 1
	);
GO
IF OBJECT_ID(N'dbo.DbVersion', N'FN') IS NOT NULL
	DROP FUNCTION dbo.DbVersion;
IF OBJECT_ID(N'dbo.DbProcVersion', N'FN') IS NOT NULL
	DROP FUNCTION dbo.DbProcVersion;
GO
CREATE FUNCTION dbo.DbVersion() RETURNS nvarchar(16)
AS
BEGIN
	RETURN N'1'
END
GO
CREATE FUNCTION dbo.DbProcVersion() RETURNS nvarchar(16)
AS
BEGIN
	RETURN N'1'
END
GO
