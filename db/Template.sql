-- Catalogue template Template.MDB, a SQLite file (the Jet stand-in opens .mde/.mdb/.cat/.pri files as SQLite): sqlite3 FILE < this file.
-- Tables and columns as the built code reads and writes them ([DBTable]/[DBField*] attributes, SQL text);
-- SMALLINT (Jet Integer, read back as Int16) where the code reads a column as short.
-- Catalog.cs: ExportCat copies it to the new .CAT, ImportCat reads a .CAT of these tables; same columns as in
-- LanriNor.sql, since the transfer copies the columns both tables have.
-- WTData: Catalog.cs
CREATE TABLE WTData (MainVersion INTEGER PRIMARY KEY, [Language] TEXT, [Release] DATETIME, [Version] INTEGER);
-- Owner: Catalog.cs
CREATE TABLE Owner (Nr SMALLINT PRIMARY KEY, AddressNr INTEGER, Currency TEXT, DAddr1 TEXT, DAddr2 TEXT, DAddr3 TEXT,
    DAddr4 TEXT, DCond TEXT, Description TEXT, DFax TEXT, DName TEXT, DTel TEXT, Expert BIT, OAddr1 TEXT,
    OAddr2 TEXT, OAddr3 TEXT, OAddr4 TEXT, ODate DATETIME, OEmail TEXT, OFax TEXT, OName TEXT, OTel TEXT,
    PriceDate DATETIME, URL TEXT, URLLocalPath TEXT, URLPath TEXT);
-- MatchCodes: Catalog.cs
CREATE TABLE MatchCodes (ID INTEGER PRIMARY KEY, [Code] TEXT, Nr INTEGER, OwnerNr INTEGER, [Text] TEXT);
-- Groups: Catalog.cs
CREATE TABLE Groups (ID INTEGER PRIMARY KEY, Active BIT, GroupID INTEGER, Name1 TEXT, Name2 TEXT, Nr INTEGER,
    OwnerNr INTEGER, Pic BLOB, Pos SMALLINT, Rem1 TEXT, Rem2 TEXT, UpperGroup BIT, URL TEXT);
-- PartPics: Catalog.cs
CREATE TABLE PartPics (ID INTEGER PRIMARY KEY, DXFFullFileName TEXT, MDate DATETIME, Name1 TEXT, Name2 TEXT,
    Nr INTEGER, OwnerNr INTEGER, PicDetail BLOB, PicDraft1 BLOB, PicDraft2 BLOB, Ref1X REAL, Ref1Z REAL, Ref2X REAL,
    Ref2Z REAL, RefLength1 REAL, RefLength2 REAL, Size1X REAL, Size1Z REAL, Size2X REAL, Size2Z REAL);
-- Masks: Catalog.cs
CREATE TABLE Masks (Nr INTEGER PRIMARY KEY, AdaptCmt TEXT, AdapterCmt TEXT, AddOnCmt TEXT, AdjArcCmt TEXT,
    AdjDMCmt TEXT, AdjZCmt TEXT, ArcInfluenceCmt TEXT, AutoZCmt TEXT, CArcCmt TEXT, CFreeArcCmt TEXT, ChipCmt TEXT,
    CLengthCmt TEXT, ClutchCmt TEXT, CMainArcCmt TEXT, [Code] TEXT, CoolentCmt TEXT, CRadiusCmt TEXT, CutterCmt TEXT,
    CWidthCmt TEXT, DescriptCmt TEXT, DesignCmt TEXT, DINNormCmt TEXT, DMCCmt TEXT, DMChangeCmt TEXT,
    DMConflictCmt TEXT, DMMaxCmt TEXT, DMMinCmt TEXT, DMNoseCmt TEXT, ISONormCmt TEXT, IsUniqueCmt TEXT,
    KeyWordCmt TEXT, LengthCmt TEXT, Link1Cmt TEXT, Link2Cmt TEXT, MatchCCmt TEXT, MatchMCmt TEXT, MIDCmt TEXT,
    MultiCCmt TEXT, NameGivingCmt TEXT, NeckDiaCmt TEXT, NMControlCmt TEXT, NonMetricCmt TEXT, SenseCmt TEXT,
    SortCmt TEXT, SpinArcCmt TEXT, SpinDirCmt TEXT, StandardCmt TEXT, TeethCmt TEXT, [Text] TEXT, U1Cmt TEXT,
    U2Cmt TEXT, U3Cmt TEXT, U4Cmt TEXT, U5Cmt TEXT, U6Cmt TEXT, U7Cmt TEXT, U8Cmt TEXT, U9Cmt TEXT, UActivCmt TEXT,
    UClassCmt TEXT, UFocusCmt TEXT, UNormCmt TEXT, UNrCmt TEXT, UPlaceCmt TEXT, UPriceCmt TEXT, URemCmt TEXT,
    UseLengthCmt TEXT, UTextCmt TEXT, XInfluenceCmt TEXT, ZAdaptCmt TEXT, ZConflictCmt TEXT, ZInfluenceCmt TEXT,
    ZMaxCmt TEXT, ZMinCmt TEXT, ZNoseCmt TEXT);
-- MasksSub: Catalog.cs
CREATE TABLE MasksSub (Nr INTEGER PRIMARY KEY, MaskNr INTEGER, MasksSubCode TEXT, MasksSubPic BLOB);
-- Parts: Catalog.cs
CREATE TABLE Parts (ID INTEGER PRIMARY KEY, Adapt TEXT, Adapter INTEGER, AddOn INTEGER, AdjDM INTEGER,
    ArcInfluence REAL, ArcInfluenceX INTEGER, ArcInfluenceZ INTEGER, CArc REAL, CenterCut INTEGER, CFreeArc REAL,
    CLength REAL, Clutch INTEGER, CMainArc REAL, CRadius REAL, Cutter BIT, CWidth REAL, Descript TEXT,
    Design TEXT, DMC REAL, DMChange INTEGER, DMConflict REAL, DMMin REAL, DMNose REAL, GroupID INTEGER, Height REAL,
    InfoLink TEXT, InfoLink1 TEXT, InfoLink2 TEXT, ISONORM TEXT, IsUnique BIT, KeyWord TEXT, [Length] REAL,
    MaskNr SMALLINT, MasksSubNr SMALLINT, MatchC1 INTEGER, MatchC2 INTEGER, MatchC3 INTEGER, MatchCMax1 REAL,
    MatchCMax2 REAL, MatchCMax3 REAL, MatchCMin1 REAL, MatchCMin2 REAL, MatchCMin3 REAL, MatchCMode1 INTEGER,
    MatchCMode2 INTEGER, MatchCMode3 INTEGER, MatchM1 INTEGER, MatchMMode1 INTEGER, MatchSize1 REAL,
    MeasurePoint BIT, MID TEXT, NameGiving INTEGER, Nbr INTEGER, NeckDia REAL, NonMetric BIT, Nr INTEGER,
    OPrice REAL, OStock TEXT, OwnerNr INTEGER, PackageSize INTEGER, PartPicID INTEGER, Rem1 TEXT, Rem2 TEXT,
    Sense INTEGER, Sort TEXT, SpinArc REAL, SpinDir SMALLINT, [Standard] INTEGER, Teeth SMALLINT, U1 TEXT, U2 TEXT,
    U3 TEXT, U4 TEXT, UClass INTEGER, UDisp INTEGER, UID TEXT, UMDate DATETIME, UMin INTEGER, UNorm INTEGER,
    UNr INTEGER, UPlace TEXT, UPrice REAL, UQuant INTEGER, UseLength REAL, USign TEXT, UStock INTEGER,
    WearPart BIT, [Weight] REAL, XInfluence REAL, YInfluence REAL, ZConflict REAL, ZInfluence REAL, ZMax REAL,
    ZMin REAL, ZNose REAL);
