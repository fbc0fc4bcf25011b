-- MivaLix plugin database {0}: stamps the database version {2} and the procedure version {1}.
USE [{0}]
GO
IF OBJECT_ID(N'dbo.DbVersion', N'FN') IS NOT NULL
	DROP FUNCTION dbo.DbVersion;
IF OBJECT_ID(N'dbo.DbProcVersion', N'FN') IS NOT NULL
	DROP FUNCTION dbo.DbProcVersion;
GO
CREATE FUNCTION dbo.DbVersion() RETURNS nvarchar(16)
AS
BEGIN
	RETURN N'{2}'
END
GO
CREATE FUNCTION dbo.DbProcVersion() RETURNS nvarchar(16)
AS
BEGIN
	RETURN N'{1}'
END
GO
