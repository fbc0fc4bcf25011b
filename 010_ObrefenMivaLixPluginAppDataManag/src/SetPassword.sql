-- MivaLix plugin database: the PluginUser login the application connects with,
-- created, or given the new password {0} when it is there already.
DO $$
BEGIN
	IF EXISTS (SELECT 1 FROM pg_roles WHERE rolname = 'pluginuser') THEN
		ALTER ROLE PluginUser WITH LOGIN PASSWORD '{0}';
	ELSE
		CREATE ROLE PluginUser WITH LOGIN PASSWORD '{1}';
	END IF;
END
$$
GO
