-- Base schema for MariaDB/MySQL: the configuration table and the concurrent-user table that
-- login needs before anything else exists. Every other table is created by TCUtil.
-- Load it into the database named by the connection string, e.g.
--   mysql -u spc -pspc spc < JalleRio/schema/base-mariadb.sql

CREATE TABLE IF NOT EXISTS HSICFG (
  HSIID int NOT NULL,
  HSITYPE int NOT NULL,
  HSIKEY varchar(64) NOT NULL,
  HSIVALUE text,
  UNIQUE KEY HSICFG_0 (HSITYPE, HSIID, HSIKEY)
);

-- Licence rows (HSIPOS 0) come only with the product's licence; seats are rows 1 and up.
CREATE TABLE IF NOT EXISTS HSIUC (
  HSITYPE int NOT NULL,
  HSIPOS int NOT NULL,
  HSITEXT1 varchar(255),
  HSITEXT2 varchar(255),
  HSIDATE bigint
);

-- User 1, SPC MANAGER: empty password (stored as Encrypt("1 ")), full rights (role -1),
-- the built-in configuration -1.
INSERT IGNORE INTO HSICFG VALUES (1, 1, 'name', 'SPC MANAGER');
INSERT IGNORE INTO HSICFG VALUES (1, 1, 'password', '5EA219');
INSERT IGNORE INTO HSICFG VALUES (1, 1, 'hil', '-1');
INSERT IGNORE INTO HSICFG VALUES (1, 1, 'cfg', '-1');
