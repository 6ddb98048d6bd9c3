-- Prices template PricesTemplate.MDB, a SQLite file (the Jet stand-in opens .mde/.mdb/.cat/.pri files as SQLite): sqlite3 FILE < this file.
-- Tables and columns as the built code reads and writes them ([DBTable]/[DBField*] attributes, SQL text).
-- Catalog.cs: ExportPrices copies it to the new .PRI (owner currency/date, part prices), ImportPrices reads a .PRI.
-- OwnerPrices: Catalog.cs, OwnersPricesDefinition.cs
CREATE TABLE OwnerPrices (Nr INTEGER PRIMARY KEY, Currency TEXT COLLATE NOCASE, Description TEXT COLLATE NOCASE, PriceDate DATETIME);
-- PartsPrices: Catalog.cs, PartPrice.cs
CREATE TABLE PartsPrices (ID INTEGER PRIMARY KEY, GroupID INTEGER, MID TEXT COLLATE NOCASE, Nr INTEGER, OPrice REAL, OStock TEXT COLLATE NOCASE,
    OwnerNr INTEGER, UClass INTEGER, UNr INTEGER);
