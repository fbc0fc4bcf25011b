-- MivaLix plugin database {2}: made anew, empty. The server keeps its files in its own
-- data folder; {0} is the data folder the installer made for it.
DROP DATABASE IF EXISTS {2} WITH (FORCE)
GO
CREATE DATABASE {2}
GO
