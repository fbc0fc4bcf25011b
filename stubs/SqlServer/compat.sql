-- Stand-in for SQL Server over PostgreSQL: what the T-SQL of the product's scripts needs of the
-- server, in the schema sqlserver of every database (start.sh runs this in template1, from which
-- new databases are made, and in the databases there already). The stand-in's connections put it
-- on their search path after public.
SET client_min_messages = warning;
CREATE SCHEMA IF NOT EXISTS sqlserver;
GRANT USAGE ON SCHEMA sqlserver TO PUBLIC;

-- nvarchar and ntext: compared without regard to case, as under SQL
-- Server's default collation
CREATE EXTENSION IF NOT EXISTS citext SCHEMA sqlserver;

-- a stored procedure is a function of this return type, which returns the procedure's T-SQL
DO $$
BEGIN
	IF to_regtype('sqlserver.tsql_procedure') IS NULL THEN
		CREATE DOMAIN sqlserver.tsql_procedure AS text;
	END IF;
END
$$;

-- a name as T-SQL writes it ([dbo].[Name], dbo.Name, Name) as PostgreSQL keeps it
CREATE OR REPLACE FUNCTION sqlserver.object_name_part(name text) RETURNS text
	LANGUAGE sql IMMUTABLE AS $$
	SELECT lower(translate(regexp_replace(name, '^.*[.]', ''), '[]"', ''))
$$;

-- OBJECT_ID(name [, type]): U a table, P a procedure, FN a scalar function
CREATE OR REPLACE FUNCTION sqlserver.object_id(name text, type text DEFAULT NULL) RETURNS integer
	LANGUAGE sql STABLE AS $$
	SELECT o.id FROM (
		SELECT c.oid::integer AS id, 'U' AS kind FROM pg_class c
		WHERE c.relkind IN ('r', 'p') AND c.relnamespace = 'public'::regnamespace
			AND c.relname = sqlserver.object_name_part(name)
		UNION ALL
		SELECT p.oid::integer, CASE WHEN p.prorettype = 'sqlserver.tsql_procedure'::regtype THEN 'P' ELSE 'FN' END
		FROM pg_proc p
		WHERE p.pronamespace = 'public'::regnamespace AND p.proname = sqlserver.object_name_part(name)
	) o
	WHERE type IS NULL OR o.kind = upper(trim(type))
	LIMIT 1
$$;

-- DB_ID(name)
CREATE OR REPLACE FUNCTION sqlserver.db_id(name text) RETURNS integer
	LANGUAGE sql STABLE AS $$
	SELECT d.oid::integer FROM pg_database d WHERE d.datname = lower(name)
$$;

-- SUSER_ID(name): a login is a role that can log in
CREATE OR REPLACE FUNCTION sqlserver.suser_id(name text) RETURNS integer
	LANGUAGE sql STABLE AS $$
	SELECT r.oid::integer FROM pg_roles r WHERE r.rolname = lower(name) AND r.rolcanlogin
$$;

-- USER_ID(name): a database user is a login granted CONNECT on the database (CREATE USER)
CREATE OR REPLACE FUNCTION sqlserver.user_id(name text) RETURNS integer
	LANGUAGE sql STABLE AS $$
	SELECT r.oid::integer FROM pg_roles r, pg_database d
	WHERE r.rolname = lower(name) AND d.datname = current_database()
		AND EXISTS (SELECT 1 FROM aclexplode(d.datacl) a WHERE a.grantee = r.oid)
$$;

-- bit = 1: a bit column compared with a number
CREATE OR REPLACE FUNCTION sqlserver.bit_eq(a boolean, b integer) RETURNS boolean
	LANGUAGE sql IMMUTABLE AS $$ SELECT a = (b <> 0) $$;
DO $$
BEGIN
	IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = '=' AND oprleft = 'boolean'::regtype
			AND oprright = 'integer'::regtype) THEN
		CREATE OPERATOR sqlserver.= (LEFTARG = boolean, RIGHTARG = integer, FUNCTION = sqlserver.bit_eq);
	END IF;
END
$$;
