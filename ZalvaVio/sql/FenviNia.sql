-- Configuration database of the resource picker (FenviNia.mdb): the tables and columns that
-- CommResControl's SQL names. Here an .mdb is an SQLite file: sqlite3 FenviNia.mdb < FenviNia.sql
CREATE TABLE ResTree (ID INTEGER PRIMARY KEY, FatherID INTEGER NOT NULL DEFAULT 0, Name TEXT NOT NULL,
    TheType INTEGER NOT NULL DEFAULT 0, Position INTEGER NOT NULL DEFAULT 0);
CREATE TABLE ResDBPrptys (ResID INTEGER PRIMARY KEY, DBLink TEXT, TheType INTEGER NOT NULL DEFAULT 1,
    DBName TEXT, DBUser TEXT, DBPWD TEXT, TagStr TEXT);
CREATE TABLE ResTablePrptys (ResID INTEGER PRIMARY KEY, DBID INTEGER NOT NULL, TableType INTEGER NOT NULL DEFAULT 2,
    SourceFilterID INTEGER DEFAULT 0, Name TEXT, LinkTable TEXT, Fields TEXT DEFAULT '*', OrderFields TEXT,
    PicField TEXT, TagStr TEXT);
CREATE TABLE Filter (ID INTEGER PRIMARY KEY, SQLStatement TEXT, SelDBLink TEXT, DBType INTEGER NOT NULL DEFAULT 1);
CREATE TABLE ResTableFilters (ResId INTEGER NOT NULL, FilterId INTEGER NOT NULL, DFName TEXT);
CREATE TABLE ResTblFilData (ResId INTEGER NOT NULL, DataField TEXT, ReturnField TEXT);
CREATE TABLE ResDBConfig (TheType INTEGER NOT NULL, DBName TEXT, HostStr TEXT, DBUser TEXT, DBPWD TEXT);
