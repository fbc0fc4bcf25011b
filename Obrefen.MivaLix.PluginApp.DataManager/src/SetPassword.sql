-- MivaLix plugin database: the PluginUser login the application connects with, created with the
-- password {0}, or given the new password {1} when it is there already.
IF SUSER_ID(N'PluginUser') IS NULL
	CREATE LOGIN PluginUser WITH PASSWORD = N'{0}', CHECK_POLICY = OFF;
ELSE
	ALTER LOGIN PluginUser WITH PASSWORD = N'{1}';
GO
