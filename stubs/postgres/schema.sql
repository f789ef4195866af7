-- Stand-in for the SQL Server database: the tables that the data-access layer's SQL reads, the
-- dbo repository functions, and the T-SQL helpers that PostgreSQL can take as objects (iif and +
-- on text), so that the given SQL runs unchanged wherever PostgreSQL can parse it.
-- Running it again lays everything anew, empty.

DROP SCHEMA IF EXISTS dbo CASCADE;
DROP TABLE IF EXISTS SYS_REGISTRY, SYS_USER, SYS_PROG, SYS_USER_PERMS, SYS_GROUP_PERMS, SYS_USER_GROUP,
    SYS_REPOSITORY, SYS_PARAM, META_WEB_SETTINGS, META_TABLE, META_TABLE_LABEL, META_TABLE_RULE,
    META_COLUMN, META_COLUMN_LABEL, META_INDEX, META_INDEX_COLUMN CASCADE;
DROP OPERATOR IF EXISTS + (text, text);
DROP FUNCTION IF EXISTS iif(boolean, integer, integer);

-- T-SQL's + on strings concatenates.
CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = textcat);

-- T-SQL's IIF(condition, a, b).
CREATE FUNCTION iif(condition boolean, when_true integer, when_false integer) RETURNS integer
    LANGUAGE sql IMMUTABLE AS 'SELECT CASE WHEN condition THEN when_true ELSE when_false END';

CREATE TABLE SYS_REGISTRY (REG_CHAPTER varchar(50) NOT NULL, REG_KEY varchar(50) NOT NULL, REG_VALUE varchar(255),
    PRIMARY KEY (REG_CHAPTER, REG_KEY));
CREATE TABLE SYS_USER (USR_ID integer PRIMARY KEY, USR_NAME varchar(50) NOT NULL UNIQUE);
CREATE TABLE SYS_PROG (PRG_ID integer PRIMARY KEY, PRG_TYPE varchar(1) NOT NULL, PRG_NAME varchar(100));
CREATE TABLE SYS_USER_PERMS (USR_ID integer NOT NULL, PRG_ID integer NOT NULL, PRG_PERM_ID integer NOT NULL);
CREATE TABLE SYS_USER_GROUP (USR_ID integer NOT NULL, GRP_ID integer NOT NULL);
CREATE TABLE SYS_GROUP_PERMS (GRP_ID integer NOT NULL, PRG_ID integer NOT NULL, PRG_PERM_ID integer NOT NULL);

CREATE TABLE SYS_REPOSITORY (ENVIRONMENT integer NOT NULL, BASEKEY varchar(100) NOT NULL, SECTION varchar(100) NOT NULL,
    SCHLUESSEL varchar(100) NOT NULL, BENUTZERNAME varchar(50) NOT NULL, WERT text, AKTIV integer NOT NULL DEFAULT 1,
    PRIMARY KEY (ENVIRONMENT, BASEKEY, SECTION, SCHLUESSEL, BENUTZERNAME));

CREATE TABLE SYS_PARAM (PARAM_PART varchar(100), PARAM_NAME varchar(100), PARAM_DESC text, PARAM_DEFAULT text, PARAM_VALUE text);

CREATE TABLE META_WEB_SETTINGS (SETTING_KEY varchar(100) NOT NULL, USER_FILTER varchar(255) NOT NULL, SETTING_VALUE text);

CREATE TABLE META_TABLE (TABLE_NAME varchar(128) PRIMARY KEY);
CREATE TABLE META_TABLE_LABEL (TABLE_NAME varchar(128) NOT NULL, LANGUAGE_ID varchar(2) NOT NULL, TABLE_LABEL text);
CREATE TABLE META_TABLE_RULE (TABLE_NAME varchar(128) NOT NULL, TABLE_RULE_ID varchar(10) NOT NULL, TABLE_RULE_DESC text);
CREATE TABLE META_COLUMN (TABLE_NAME varchar(128) NOT NULL, COLUMN_NAME varchar(128) NOT NULL, COLUMN_TYPE integer,
    COLUMN_SIZE integer, NULLABLE integer, AUTO_INCREMENT integer, PRIMARY KEY (TABLE_NAME, COLUMN_NAME));
CREATE TABLE META_COLUMN_LABEL (COLUMN_NAME varchar(128) NOT NULL, LANGUAGE_ID varchar(2) NOT NULL, COLUMN_LABEL text);
CREATE TABLE META_INDEX (TABLE_NAME varchar(128) NOT NULL, INDEX_NAME varchar(128) NOT NULL, ISPRIMARY integer);
CREATE TABLE META_INDEX_COLUMN (TABLE_NAME varchar(128) NOT NULL, INDEX_NAME varchar(128) NOT NULL, COLUMN_NAME varchar(128) NOT NULL);

CREATE SCHEMA dbo;

-- The active value stored for the user, else the one stored for '__ALL_USERS__'; NULL when
-- neither exists.
CREATE FUNCTION dbo.BGERP_UD_SYS_GetRepository(environment integer, basekey text, section text, key text, username text)
    RETURNS text LANGUAGE sql STABLE AS $$
    SELECT WERT FROM SYS_REPOSITORY
    WHERE SYS_REPOSITORY.ENVIRONMENT = $1 AND SYS_REPOSITORY.BASEKEY = $2 AND SYS_REPOSITORY.SECTION = $3
        AND SYS_REPOSITORY.SCHLUESSEL = $4 AND SYS_REPOSITORY.BENUTZERNAME IN ($5, '__ALL_USERS__') AND AKTIV = 1
    ORDER BY CASE WHEN SYS_REPOSITORY.BENUTZERNAME = $5 THEN 0 ELSE 1 END
    LIMIT 1 $$;

CREATE FUNCTION dbo.BGERP_UD_SYS_GetRepositoryAsInt(environment integer, basekey text, section text, key text, username text)
    RETURNS integer LANGUAGE sql STABLE AS 'SELECT CAST(dbo.BGERP_UD_SYS_GetRepository($1, $2, $3, $4, $5) AS integer)';

CREATE FUNCTION dbo.BGERP_UD_SYS_GetRepositoryAsDouble(environment integer, basekey text, section text, key text, username text)
    RETURNS double precision LANGUAGE sql STABLE AS 'SELECT CAST(dbo.BGERP_UD_SYS_GetRepository($1, $2, $3, $4, $5) AS double precision)';

CREATE FUNCTION dbo.BGERP_UD_SYS_GetRepositoryAsBool(environment integer, basekey text, section text, key text, username text)
    RETURNS integer LANGUAGE sql STABLE AS 'SELECT CAST(dbo.BGERP_UD_SYS_GetRepository($1, $2, $3, $4, $5) AS integer)';
