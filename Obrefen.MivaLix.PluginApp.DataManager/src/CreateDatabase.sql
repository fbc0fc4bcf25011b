-- MivaLix plugin database {2}: made anew, empty, its data file in {0} and its log file in {1}.
IF DB_ID(N'{2}') IS NOT NULL
	DROP DATABASE [{2}];
GO
CREATE DATABASE [{2}]
	ON (NAME = N'{2}_Data', FILENAME = N'{0}\{2}_Data.MDF')
	LOG ON (NAME = N'{2}_Log', FILENAME = N'{1}\{2}_Log.LDF');
GO
