-- MivaLix plugin database {0}: stamps the database version {2} and the procedure version {1}.
USE [{0}]
GO
CREATE OR REPLACE FUNCTION DbVersion() RETURNS text LANGUAGE sql STABLE AS $$ SELECT '{2}'::text $$;
CREATE OR REPLACE FUNCTION DbProcVersion() RETURNS text LANGUAGE sql STABLE AS $$ SELECT '{1}'::text $$;
GO
