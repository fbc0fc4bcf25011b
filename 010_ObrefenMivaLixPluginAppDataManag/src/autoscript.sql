-- MivaLix plugin database {0}: settings, destination services, named locations, plugins,
-- and the version functions (a new database is version 1 until VersionStamp.sql runs).
USE [{0}]
GO
-- text keys compare without regard to case
CREATE EXTENSION IF NOT EXISTS citext
GO
CREATE TABLE IF NOT EXISTS Settings (
	ApplicationID citext NOT NULL,
	OwnerID citext NOT NULL,
	SettingID citext NOT NULL,
	LangCode citext NOT NULL,
	SettingValue text NULL,
	Metadata text NULL,
	CONSTRAINT PK_Settings PRIMARY KEY (ApplicationID, OwnerID, SettingID, LangCode)
);
CREATE TABLE IF NOT EXISTS Services (
	ServiceID citext NOT NULL CONSTRAINT PK_Services PRIMARY KEY,
	DisplayName citext NULL,
	ServiceXML text NULL,
	ExampleURI text NULL,
	Active boolean NOT NULL DEFAULT true
);
CREATE TABLE IF NOT EXISTS NamedLocations (
	DisplayName citext NOT NULL CONSTRAINT PK_NamedLocations PRIMARY KEY,
	ServiceID citext NOT NULL,
	Handle text NULL,
	IsFile boolean NOT NULL DEFAULT false,
	PluginID citext NULL
);
CREATE TABLE IF NOT EXISTS Plugins (
	PluginID citext NOT NULL CONSTRAINT PK_Plugins PRIMARY KEY,
	ResourceID text NULL,
	DisplayName citext NULL,
	Active boolean NOT NULL DEFAULT true
);
GO
CREATE OR REPLACE FUNCTION DbVersion() RETURNS text LANGUAGE sql STABLE AS $$ SELECT '1'::text $$;
CREATE OR REPLACE FUNCTION DbProcVersion() RETURNS text LANGUAGE sql STABLE AS $$ SELECT '1'::text $$;
GO
