-- Texts database WTLang.mdb, a SQLite file (the Jet stand-in opens .mde/.mdb/.cat/.pri files as SQLite): sqlite3 FILE < this file.
-- Tables and columns as the built code reads and writes them ([DBTable]/[DBField*] attributes, SQL text).
-- Translations: WTLanguage.cs, WTLanguageEntryEntity.cs
CREATE TABLE Translations ([Application] TEXT COLLATE NOCASE, [Object] TEXT COLLATE NOCASE, [Name] TEXT COLLATE NOCASE, Caption TEXT COLLATE NOCASE, ToolTip TEXT COLLATE NOCASE,
    HelpContextID INTEGER, [Key] TEXT COLLATE NOCASE PRIMARY KEY);
