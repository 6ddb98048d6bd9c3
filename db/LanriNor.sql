-- Main database LanriNor.mde, a SQLite file (the Jet stand-in opens .mde/.mdb/.cat/.pri files as SQLite): sqlite3 FILE < this file.
-- Tables and columns as the built code reads and writes them ([DBTable]/[DBField*] attributes, SQL text);
-- Text columns compare without case, as Jet does.
-- SMALLINT (Jet Integer, read back as Int16) where the code reads a column as short.
-- Accounts: Account.xpgen.cs, AccountsComboBox.cs, WTGenericQueryProvider.cs
CREATE TABLE Accounts (Nr INTEGER PRIMARY KEY AUTOINCREMENT, AccountTypeNr INTEGER, Caption TEXT COLLATE NOCASE);
-- ActionTypes: ActionType.xpgen.cs
CREATE TABLE ActionTypes (Nr INTEGER PRIMARY KEY AUTOINCREMENT, Caption TEXT COLLATE NOCASE, Color INTEGER);
-- Actions: ActionBase.cs, RoleActionAccount.xpgen.cs, WTGenericQueryProvider.cs
CREATE TABLE Actions (Nr INTEGER PRIMARY KEY AUTOINCREMENT, AccountNrFrom INTEGER, AccountNrTo INTEGER,
    ActionTypeNr INTEGER, AddressNr INTEGER, CommissionNr INTEGER, DateEnd DATETIME, DateStart DATETIME,
    Debit INTEGER, History SMALLINT, MID TEXT COLLATE NOCASE, PartID INTEGER, Price REAL, [State] SMALLINT, [Text] TEXT COLLATE NOCASE, TID INTEGER,
    UserName TEXT COLLATE NOCASE, [Value] INTEGER);
-- Addresses: AddressType.cs
CREATE TABLE Addresses (Nr INTEGER PRIMARY KEY, Address TEXT COLLATE NOCASE, Caption TEXT COLLATE NOCASE, EMail TEXT COLLATE NOCASE, Fax TEXT COLLATE NOCASE, Rem TEXT COLLATE NOCASE, Tel TEXT COLLATE NOCASE,
    [Text] TEXT COLLATE NOCASE);
-- AppRoleRightLinks: UserRolesList.cs
CREATE TABLE AppRoleRightLinks (AppRightId INTEGER, UserRoleId INTEGER, PRIMARY KEY (UserRoleId, AppRightId));
-- AppSettings: AppSettings.cs, WTSettings.cs
CREATE TABLE AppSettings (Setting TEXT COLLATE NOCASE PRIMARY KEY, ValB INTEGER, ValC TEXT COLLATE NOCASE, ValL INTEGER);
-- AppUserRights: AppUserRight.cs, UserRoleModel.cs, UserRolesList.cs
CREATE TABLE AppUserRights (AppRightId INTEGER PRIMARY KEY AUTOINCREMENT, Description TEXT COLLATE NOCASE, [Name] TEXT COLLATE NOCASE);
-- AppUserRoleLinks: AppUserRoles.cs, NCFolderStatus.cs, NCObjectVerb.cs, UserRolesList.cs, WTGenericQueryProvider.cs
CREATE TABLE AppUserRoleLinks (AppUserId INTEGER, UserRoleId INTEGER, PRIMARY KEY (AppUserId, UserRoleId));
-- AppUserRoles: AppUserRole.cs, AppUserRoles.cs, UserRoleModel.cs, UserRolesList.cs
CREATE TABLE AppUserRoles (UserRoleId INTEGER PRIMARY KEY AUTOINCREMENT, Description TEXT COLLATE NOCASE, DisplayName TEXT COLLATE NOCASE,
    UserRole TEXT COLLATE NOCASE);
-- AppUserSelections: AppUserSelections.cs, WTSettings.cs
CREATE TABLE AppUserSelections (AppUserId INTEGER, Setting TEXT COLLATE NOCASE, ValB INTEGER, ValC TEXT COLLATE NOCASE, ValL INTEGER,
    PRIMARY KEY (AppUserId, Setting));
-- AppUserSettings: AppUserSettings.cs, WTSettings.cs
CREATE TABLE AppUserSettings (AppUserId INTEGER, Setting TEXT COLLATE NOCASE, ValB INTEGER, ValC TEXT COLLATE NOCASE, ValL INTEGER,
    PRIMARY KEY (AppUserId, Setting));
-- AppUsers: AppUserBase.cs, AppUserRoles.cs, UserRoleModel.cs, UserRolesList.cs
CREATE TABLE AppUsers (AppUserId INTEGER PRIMARY KEY AUTOINCREMENT, [Comment] TEXT COLLATE NOCASE, [Name] TEXT COLLATE NOCASE, PHash TEXT COLLATE NOCASE);
-- CAMTools: CAMTools.cs
CREATE TABLE CAMTools (ID INTEGER PRIMARY KEY, CamID INTEGER, ToolNr INTEGER, Transferred BIT, UserModel BIT);
-- CAMs: CAM.cs
CREATE TABLE CAMs (ID INTEGER PRIMARY KEY, [Name] TEXT COLLATE NOCASE, Tag TEXT COLLATE NOCASE, Visible BIT);
-- ClassGroups1: Class.cs, ClassGroups.cs, ClassSearchBaseForm.cs
CREATE TABLE ClassGroups1 (Nr INTEGER PRIMARY KEY AUTOINCREMENT, [Name] TEXT COLLATE NOCASE);
-- ClassGroups2: Class.cs, ClassGroups.cs, ClassSearchBaseForm.cs
CREATE TABLE ClassGroups2 (Nr INTEGER PRIMARY KEY AUTOINCREMENT, ClassGroup1Nr INTEGER, [Name] TEXT COLLATE NOCASE);
-- Classes: Class.cs, ClassGroups.cs, ClassSearchBaseForm.cs, ClassesComboBox.cs
CREATE TABLE Classes (Nr INTEGER PRIMARY KEY AUTOINCREMENT, ClassGroup2Nr INTEGER, [Comment] TEXT COLLATE NOCASE, [Name] TEXT COLLATE NOCASE);
-- Commissions: Commission.cs
CREATE TABLE Commissions (Nr INTEGER PRIMARY KEY AUTOINCREMENT, AddressNr INTEGER, Caption TEXT COLLATE NOCASE, DateEnd DATETIME,
    DateStart DATETIME, [State] SMALLINT, Subject TEXT COLLATE NOCASE, [Text] TEXT COLLATE NOCASE);
-- CoolentTypes: CoolentType.cs, CoolentTypes.cs
CREATE TABLE CoolentTypes (Nr INTEGER PRIMARY KEY AUTOINCREMENT, CoolentType TEXT COLLATE NOCASE);
-- CutData: CutData.cs, CutData10.cs, CutDataList.cs, CutDatas.cs, PartCutDataList.cs, ...
CREATE TABLE CutData (Nr INTEGER PRIMARY KEY AUTOINCREMENT, ae REAL, ap REAL, CoolentType INTEGER, DM REAL, F REAL,
    fz REAL, L REAL, MatClassNr INTEGER, MaterialNr INTEGER, Metric BIT, P REAL, PartId INTEGER, Rem TEXT COLLATE NOCASE,
    [S] INTEGER, tc REAL, Teeth INTEGER, [Time] REAL, ToolNr INTEGER, TypeOfCut INTEGER, Vc REAL);
-- DataPaths: DataPaths.cs, WTGenericQueryProvider.cs
CREATE TABLE DataPaths (Nr INTEGER PRIMARY KEY, DataPath TEXT COLLATE NOCASE, DisplayName TEXT COLLATE NOCASE, DPName TEXT COLLATE NOCASE, IsDataPath BIT,
    Pos INTEGER, UpNr INTEGER, WorkstationId INTEGER);
-- Groups: AllGroups.cs, AllOwners.cs, Catalog.cs, Group.cs, OwnersForCatalogs.cs, ...
CREATE TABLE Groups (ID INTEGER PRIMARY KEY, Active BIT, GroupID INTEGER, Name1 TEXT COLLATE NOCASE, Name2 TEXT COLLATE NOCASE, Nr INTEGER,
    OwnerNr SMALLINT, Pic BLOB, Pos SMALLINT, Rem1 TEXT COLLATE NOCASE, Rem2 TEXT COLLATE NOCASE, UpperGroup BIT, URL TEXT COLLATE NOCASE);
-- IDList: IDListEntry.cs, IDListOfItems.cs, WTID.cs
CREATE TABLE IDList (ID INTEGER PRIMARY KEY, Param1 TEXT COLLATE NOCASE, Pos INTEGER, ToolListNr INTEGER, ToolNr INTEGER);
-- JobDuplos: WTGenericQueryProvider.cs
CREATE TABLE JobDuplos (DuploId INTEGER, JobId INTEGER, ToolListTool INTEGER);
-- JobMaster: JobMaster.cs, WTGenericQueryProvider.cs
CREATE TABLE JobMaster (ID INTEGER PRIMARY KEY AUTOINCREMENT, AutoUnload BIT, DelPresetFile BIT,
    JobType INTEGER, [Name] TEXT COLLATE NOCASE, Preset BIT, ToolListPrinter TEXT COLLATE NOCASE, ToolListReport TEXT COLLATE NOCASE, UnloadReport TEXT COLLATE NOCASE,
    UseDefaultPrinter BIT);
-- JobSteps: JobStepType.cs, NCObjectVerb.cs, SimplestJobStepType.cs, SimplestJobSteps.cs
CREATE TABLE JobSteps (ID INTEGER PRIMARY KEY AUTOINCREMENT, AutoNext BIT, JobMasterId INTEGER, JobStep INTEGER,
    PostCmd TEXT COLLATE NOCASE, PostErr BIT, PostHidden BIT, PostParam TEXT COLLATE NOCASE, PreCmd TEXT COLLATE NOCASE, PreHalt BIT,
    PreHidden BIT, PreParam TEXT COLLATE NOCASE);
-- Jobs: Job.cs, WTGenericQueryProvider.cs
CREATE TABLE Jobs (ID INTEGER PRIMARY KEY, Effort INTEGER, EndDate DATETIME, GDate DATETIME, GUser TEXT COLLATE NOCASE,
    MDate DATETIME, MLocationId INTEGER, MUser TEXT COLLATE NOCASE, NCFolderNr INTEGER, OrderNo TEXT COLLATE NOCASE, PrepDate DATETIME,
    PSToolListNr INTEGER, Qty INTEGER, Rem TEXT COLLATE NOCASE, S00Date DATETIME, S00User TEXT COLLATE NOCASE, S10Date DATETIME, S10User TEXT COLLATE NOCASE,
    S20Date DATETIME, S20User TEXT COLLATE NOCASE, S30Date DATETIME, S30User TEXT COLLATE NOCASE, S40Date DATETIME, S40User TEXT COLLATE NOCASE, S50Date DATETIME,
    S50User TEXT COLLATE NOCASE, S60Date DATETIME, S60User TEXT COLLATE NOCASE, S70Date DATETIME, S70User TEXT COLLATE NOCASE, S80Date DATETIME, S80User TEXT COLLATE NOCASE,
    [Status] INTEGER, ToolListNr INTEGER);
-- LanriNor: Expert.cs, WTData.cs, WTDataProvider.cs, modmain.cs
CREATE TABLE LanriNor (MainVersion INTEGER PRIMARY KEY, [Version] INTEGER);
-- Licenses: Licenses.cs, ModuleLicense.cs
CREATE TABLE Licenses (Nr INTEGER PRIMARY KEY, DisplayName TEXT COLLATE NOCASE, ECLic BLOB, HLID TEXT COLLATE NOCASE, Lic TEXT COLLATE NOCASE, V INTEGER);
-- LocalUserSettings: LocalUserSettings.cs, WTSettings.cs
CREATE TABLE LocalUserSettings (AppUserId INTEGER, Setting TEXT COLLATE NOCASE, ValB INTEGER, ValC TEXT COLLATE NOCASE, ValL INTEGER,
    PRIMARY KEY (AppUserId, Setting));
-- LocationPlaces: LocationPlace.cs, WTGenericQueryProvider.cs
CREATE TABLE LocationPlaces (ID INTEGER PRIMARY KEY AUTOINCREMENT, DefDuploNr INTEGER, DefTool INTEGER, Dim1 INTEGER,
    Dim2 INTEGER, Dim3 INTEGER, LocationId INTEGER, [Name] TEXT COLLATE NOCASE);
-- LocationTypes: LocationTypeEntity.cs
CREATE TABLE LocationTypes (LocationTypeId INTEGER PRIMARY KEY, [Name] TEXT COLLATE NOCASE);
-- Locations: Location.cs, LocationBase.cs, Locations.cs, NCMachine.cs, SimplestLocation.cs, ...
CREATE TABLE Locations (LocationId INTEGER PRIMARY KEY AUTOINCREMENT, AccountNr INTEGER, Address TEXT COLLATE NOCASE,
    Dimensions INTEGER, IsRevolverNr INTEGER, JobMasterId INTEGER, JustParts BIT, LocationPic BLOB,
    LocationTypeId INTEGER, MachineType INTEGER, MeasuredTools BIT, [Name] TEXT COLLATE NOCASE, NCMachineNr INTEGER,
    Overload INTEGER, RealPlaces INTEGER, StorageLocationId INTEGER, ToolCribId INTEGER, UpLocationId INTEGER);
-- Machines: Machine.cs, MachineBase.cs, MachinesComboBox.cs, WTMachinesDataGridView.cs
CREATE TABLE Machines (Nr INTEGER PRIMARY KEY AUTOINCREMENT, C10Cmt TEXT COLLATE NOCASE, C11Cmt TEXT COLLATE NOCASE, C12Cmt TEXT COLLATE NOCASE, C13Cmt TEXT COLLATE NOCASE,
    C14Cmt TEXT COLLATE NOCASE, C15Cmt TEXT COLLATE NOCASE, C1Cmt TEXT COLLATE NOCASE, C2Cmt TEXT COLLATE NOCASE, C3Cmt TEXT COLLATE NOCASE, C4Cmt TEXT COLLATE NOCASE, C5Cmt TEXT COLLATE NOCASE, C6Cmt TEXT COLLATE NOCASE, C7Cmt TEXT COLLATE NOCASE,
    C8Cmt TEXT COLLATE NOCASE, C9Cmt TEXT COLLATE NOCASE, Chip BIT, Clutch INTEGER, DisableToolLists BIT, DisableTools BIT, FMax REAL,
    FSSynchro BIT, Invers BIT, MatchC INTEGER, [Name] TEXT COLLATE NOCASE, OriginL BIT, OverHead BIT, Places INTEGER,
    PMax REAL, PresetAdapter TEXT COLLATE NOCASE, PresetFileDef TEXT COLLATE NOCASE, PresetPP TEXT COLLATE NOCASE, Rem TEXT COLLATE NOCASE, RotTool BIT, ShowFS BIT,
    SMax REAL, Stability REAL, StartAngle REAL, TDigits SMALLINT, ToolNrScopeEnd INTEGER, ToolNrScopeStart INTEGER,
    ToolsNrPrefix INTEGER, TRelation BIT);
-- Masks: Mask.cs, MaskBase.cs
CREATE TABLE Masks (Nr INTEGER PRIMARY KEY, AdaptCmt TEXT COLLATE NOCASE, AdapterCmt TEXT COLLATE NOCASE, AddOnCmt TEXT COLLATE NOCASE, AdjArcCmt TEXT COLLATE NOCASE,
    AdjDMCmt TEXT COLLATE NOCASE, AdjZCmt TEXT COLLATE NOCASE, ArcInfluenceCmt TEXT COLLATE NOCASE, AutoZCmt TEXT COLLATE NOCASE, CArcCmt TEXT COLLATE NOCASE, CFreeArcCmt TEXT COLLATE NOCASE, ChipCmt TEXT COLLATE NOCASE,
    CLengthCmt TEXT COLLATE NOCASE, ClutchCmt TEXT COLLATE NOCASE, CMainArcCmt TEXT COLLATE NOCASE, [Code] TEXT COLLATE NOCASE, CoolentCmt TEXT COLLATE NOCASE, CRadiusCmt TEXT COLLATE NOCASE, CutterCmt TEXT COLLATE NOCASE,
    CWidthCmt TEXT COLLATE NOCASE, DescriptCmt TEXT COLLATE NOCASE, DesignCmt TEXT COLLATE NOCASE, DINNormCmt TEXT COLLATE NOCASE, DMCCmt TEXT COLLATE NOCASE, DMChangeCmt TEXT COLLATE NOCASE,
    DMConflictCmt TEXT COLLATE NOCASE, DMMaxCmt TEXT COLLATE NOCASE, DMMinCmt TEXT COLLATE NOCASE, DMNoseCmt TEXT COLLATE NOCASE, ISONormCmt TEXT COLLATE NOCASE, IsUniqueCmt TEXT COLLATE NOCASE,
    KeyWordCmt TEXT COLLATE NOCASE, LengthCmt TEXT COLLATE NOCASE, Link1Cmt TEXT COLLATE NOCASE, Link2Cmt TEXT COLLATE NOCASE, MatchCCmt TEXT COLLATE NOCASE, MatchMCmt TEXT COLLATE NOCASE, MIDCmt TEXT COLLATE NOCASE,
    MultiCCmt TEXT COLLATE NOCASE, NameGivingCmt TEXT COLLATE NOCASE, NeckDiaCmt TEXT COLLATE NOCASE, NMControlCmt TEXT COLLATE NOCASE, NonMetricCmt TEXT COLLATE NOCASE, SenseCmt TEXT COLLATE NOCASE,
    SortCmt TEXT COLLATE NOCASE, SpinArcCmt TEXT COLLATE NOCASE, SpinDirCmt TEXT COLLATE NOCASE, StandardCmt TEXT COLLATE NOCASE, TeethCmt TEXT COLLATE NOCASE, [Text] TEXT COLLATE NOCASE, U1Cmt TEXT COLLATE NOCASE,
    U2Cmt TEXT COLLATE NOCASE, U3Cmt TEXT COLLATE NOCASE, U4Cmt TEXT COLLATE NOCASE, U5Cmt TEXT COLLATE NOCASE, U6Cmt TEXT COLLATE NOCASE, U7Cmt TEXT COLLATE NOCASE, U8Cmt TEXT COLLATE NOCASE, U9Cmt TEXT COLLATE NOCASE, UActivCmt TEXT COLLATE NOCASE,
    UClassCmt TEXT COLLATE NOCASE, UFocusCmt TEXT COLLATE NOCASE, UNormCmt TEXT COLLATE NOCASE, UNrCmt TEXT COLLATE NOCASE, UPlaceCmt TEXT COLLATE NOCASE, UPriceCmt TEXT COLLATE NOCASE, URemCmt TEXT COLLATE NOCASE,
    UseLengthCmt TEXT COLLATE NOCASE, UTextCmt TEXT COLLATE NOCASE, XInfluenceCmt TEXT COLLATE NOCASE, ZAdaptCmt TEXT COLLATE NOCASE, ZConflictCmt TEXT COLLATE NOCASE, ZInfluenceCmt TEXT COLLATE NOCASE,
    ZMaxCmt TEXT COLLATE NOCASE, ZMinCmt TEXT COLLATE NOCASE, ZNoseCmt TEXT COLLATE NOCASE);
-- MasksSub: MasksSub.cs
CREATE TABLE MasksSub (Nr SMALLINT PRIMARY KEY, MaskNr SMALLINT, MasksSubCode TEXT COLLATE NOCASE, MasksSubPic BLOB);
-- MatClasses: MatClass.cs, MatClassesComboBox.cs, MaterialForm.2.cs, modmain.cs
CREATE TABLE MatClasses (Nr INTEGER PRIMARY KEY AUTOINCREMENT, Description TEXT COLLATE NOCASE, DMC TEXT COLLATE NOCASE, MatGroup2Nr INTEGER,
    Pos INTEGER, Quality TEXT COLLATE NOCASE);
-- MatGroups1: MaterialForm.2.cs
CREATE TABLE MatGroups1 (Nr INTEGER PRIMARY KEY AUTOINCREMENT, Description TEXT COLLATE NOCASE, Pos INTEGER);
-- MatGroups2: MaterialForm.2.cs
CREATE TABLE MatGroups2 (Nr INTEGER PRIMARY KEY AUTOINCREMENT, Description TEXT COLLATE NOCASE, MatGroup1Nr INTEGER, Pos INTEGER);
-- MatchCodes: Catalog.cs, MatchCode.cs, MatchCodes.cs, WTMatchCodesDataGridView.cs, matchcode.cs
CREATE TABLE MatchCodes (ID INTEGER PRIMARY KEY, [Code] TEXT COLLATE NOCASE, Nr INTEGER, OwnerNr SMALLINT, [Text] TEXT COLLATE NOCASE);
-- Materials: Material.cs, MaterialBase.cs, MaterialForm.2.cs, ToolList.cs, modmain.cs
CREATE TABLE Materials (Nr INTEGER PRIMARY KEY AUTOINCREMENT, AFNOR TEXT COLLATE NOCASE, BS TEXT COLLATE NOCASE, Description TEXT COLLATE NOCASE, DIN TEXT COLLATE NOCASE,
    GOST TEXT COLLATE NOCASE, JIS TEXT COLLATE NOCASE, MatClassNr INTEGER, Quality TEXT COLLATE NOCASE, SS TEXT COLLATE NOCASE, StNr TEXT COLLATE NOCASE, UNI TEXT COLLATE NOCASE, UNS TEXT COLLATE NOCASE, USA TEXT COLLATE NOCASE,
    [User] TEXT COLLATE NOCASE);
-- NCFolderStati: NCFolderStatesComboBox.cs, NCFolderStatus.cs
CREATE TABLE NCFolderStati (Nr INTEGER PRIMARY KEY AUTOINCREMENT, Descript TEXT COLLATE NOCASE, Pos SMALLINT);
-- NCFolders: NCFolder.cs, NCFolderStatus.cs, NCMachine.cs, NCOFMultiUse.cs, WTGenericQueryProvider.cs
CREATE TABLE NCFolders (Nr INTEGER PRIMARY KEY AUTOINCREMENT, DateInserted DATETIME, DateModified DATETIME,
    Descript1 TEXT COLLATE NOCASE, Descript2 TEXT COLLATE NOCASE, Descript3 TEXT COLLATE NOCASE, DrawingIdx TEXT COLLATE NOCASE, Info1 TEXT COLLATE NOCASE, Info2 TEXT COLLATE NOCASE, Info3 TEXT COLLATE NOCASE, Info4 TEXT COLLATE NOCASE,
    [Name] TEXT COLLATE NOCASE, NCFolderStatusNr INTEGER, NCMachineNr INTEGER, [No] INTEGER, Picture BLOB, Rem TEXT COLLATE NOCASE,
    UserIDInserted TEXT COLLATE NOCASE, UserIDModified TEXT COLLATE NOCASE, WorkSeq TEXT COLLATE NOCASE);
-- NCMachineEditors: NCMachineEditors.cs
CREATE TABLE NCMachineEditors (ID INTEGER PRIMARY KEY AUTOINCREMENT, EditorSettings BLOB, NCMachineNr INTEGER,
    NCObjectTypeNr INTEGER);
-- NCMachinePath: NCMachinePath.cs, NCOFMultiUse.cs, WTGenericQueryProvider.cs
CREATE TABLE NCMachinePath (Nr INTEGER PRIMARY KEY AUTOINCREMENT, FilePath TEXT COLLATE NOCASE, FilePathGroup TEXT COLLATE NOCASE,
    NCMachineNr INTEGER, NCObjectTypeNr INTEGER, TemplateName TEXT COLLATE NOCASE);
-- NCMachines: NCMachine.cs, NCMachinesComboBox.cs
CREATE TABLE NCMachines (Nr INTEGER PRIMARY KEY AUTOINCREMENT, CommandExe TEXT COLLATE NOCASE, CommandParams TEXT COLLATE NOCASE,
    CommandToolTip TEXT COLLATE NOCASE, Descript TEXT COLLATE NOCASE, [Name] TEXT COLLATE NOCASE);
-- NCObjectTypeVerbs: NCObjectVerb.cs, WTGenericQueryProvider.cs
CREATE TABLE NCObjectTypeVerbs (Nr INTEGER PRIMARY KEY AUTOINCREMENT, NCObjectTypeNr INTEGER, NCObjectVerbNr INTEGER);
-- NCObjectTypes: NCOFMultiUse.cs, NCObjectType.cs, NCObjectTypeBase.cs, NCObjectTypesComboBox.cs, WTGenericQueryProvider.cs
CREATE TABLE NCObjectTypes (Nr INTEGER PRIMARY KEY AUTOINCREMENT, Caption TEXT COLLATE NOCASE, Descript TEXT COLLATE NOCASE, EnableRCTool BIT,
    FileExtension TEXT COLLATE NOCASE, FileFormat INTEGER, FileIcon BLOB, FileNameLengthFixed BIT, FileNameLengthMax INTEGER,
    FileNameType INTEGER, FileNameTypeFixed BIT, InternalServerType SMALLINT, ServerAppName TEXT COLLATE NOCASE,
    ServerAppType INTEGER);
-- NCObjectVerbs: NCObjectVerb.cs
CREATE TABLE NCObjectVerbs (Nr INTEGER PRIMARY KEY AUTOINCREMENT, Descript TEXT COLLATE NOCASE, [Name] TEXT COLLATE NOCASE);
-- NCObjects: NCObject.cs
CREATE TABLE NCObjects (Nr INTEGER PRIMARY KEY AUTOINCREMENT, NCFolderNr INTEGER, NCObjectTypeNr INTEGER);
-- NCObjectsFiles: NCMachine.cs, NCObjectFile.cs, NCObjectFiles.cs, NCObjectType.cs, NCObjectTypeBase.cs, ...
CREATE TABLE NCObjectsFiles (Nr INTEGER PRIMARY KEY AUTOINCREMENT, [Comment] TEXT COLLATE NOCASE, DateInserted DATETIME,
    DateModified DATETIME, DateUsed DATETIME, FileName TEXT COLLATE NOCASE, NCFolderNr INTEGER, NCObjectTypeNr INTEGER, RelDir TEXT COLLATE NOCASE,
    Revision INTEGER, ToolListNr INTEGER, UserIDInserted TEXT COLLATE NOCASE, UserIDModified TEXT COLLATE NOCASE, UserIDUsed TEXT COLLATE NOCASE);
-- NCPorts: NCPort.cs
CREATE TABLE NCPorts (Nr INTEGER PRIMARY KEY AUTOINCREMENT, Caption TEXT COLLATE NOCASE, CommandExeIn TEXT COLLATE NOCASE, CommandExeOut TEXT COLLATE NOCASE,
    CommandParamsIn TEXT COLLATE NOCASE, CommandParamsOut TEXT COLLATE NOCASE, CommHandling SMALLINT, CommSettings BLOB, Descript TEXT COLLATE NOCASE,
    NCMachineNr INTEGER, NCObjectTypeNr INTEGER, UseCmdLineIn BIT, UseCmdLineOut BIT, WorkstationId INTEGER);
-- NCRoleFolderStati: NCFolderStatus.cs
CREATE TABLE NCRoleFolderStati (NCFolderStatusNr INTEGER, UserRoleId INTEGER, PRIMARY KEY (UserRoleId,
    NCFolderStatusNr));
-- NCRoleMachines: NCMachinesComboBox.cs
CREATE TABLE NCRoleMachines (NCMachineNr INTEGER, UserRoleId INTEGER, PRIMARY KEY (UserRoleId, NCMachineNr));
-- NCRoleObjectTypeVerbs: NCObjectVerb.cs, WTGenericQueryProvider.cs
CREATE TABLE NCRoleObjectTypeVerbs (NCObjectTypeVerbNr INTEGER, UserRoleId INTEGER, PRIMARY KEY (UserRoleId,
    NCObjectTypeVerbNr));
-- NCRoleObjectTypes: NCObjectTypesComboBox.cs
CREATE TABLE NCRoleObjectTypes (NCObjectTypeNr INTEGER, UserRoleId INTEGER, PRIMARY KEY (UserRoleId, NCObjectTypeNr));
-- NCTextFile: NCTextFile.cs, WTID.cs
CREATE TABLE NCTextFile (Nr INTEGER PRIMARY KEY, TextLine TEXT COLLATE NOCASE);
-- NoteNCFolders: Notes.cs
CREATE TABLE NoteNCFolders (Nr INTEGER PRIMARY KEY AUTOINCREMENT, NoteText TEXT COLLATE NOCASE);
-- NoteParts: Notes.cs
CREATE TABLE NoteParts (Nr INTEGER PRIMARY KEY AUTOINCREMENT, NoteText TEXT COLLATE NOCASE);
-- NoteToolLists: Notes.cs
CREATE TABLE NoteToolLists (Nr INTEGER PRIMARY KEY AUTOINCREMENT, NoteText TEXT COLLATE NOCASE);
-- NoteTools: Notes.cs
CREATE TABLE NoteTools (Nr INTEGER PRIMARY KEY AUTOINCREMENT, NoteText TEXT COLLATE NOCASE);
-- Owner: AllGroups.cs, AllOwners.cs, AllPartPics.cs, Catalog.cs, CatalogsComboBox.cs, ...
CREATE TABLE Owner (Nr SMALLINT PRIMARY KEY, AddressNr INTEGER, Currency TEXT COLLATE NOCASE, DAddr1 TEXT COLLATE NOCASE, DAddr2 TEXT COLLATE NOCASE, DAddr3 TEXT COLLATE NOCASE,
    DAddr4 TEXT COLLATE NOCASE, DCond TEXT COLLATE NOCASE, Description TEXT COLLATE NOCASE, DFax TEXT COLLATE NOCASE, DName TEXT COLLATE NOCASE, DTel TEXT COLLATE NOCASE, Expert BIT, OAddr1 TEXT COLLATE NOCASE,
    OAddr2 TEXT COLLATE NOCASE, OAddr3 TEXT COLLATE NOCASE, OAddr4 TEXT COLLATE NOCASE, ODate DATETIME, OEmail TEXT COLLATE NOCASE, OFax TEXT COLLATE NOCASE, OName TEXT COLLATE NOCASE, OTel TEXT COLLATE NOCASE,
    PriceDate DATETIME, URL TEXT COLLATE NOCASE, URLLocalPath TEXT COLLATE NOCASE, URLPath TEXT COLLATE NOCASE);
-- OwnerPrices: OwnersPricesDefinition.cs
CREATE TABLE OwnerPrices (Nr INTEGER PRIMARY KEY, Currency TEXT COLLATE NOCASE, Description TEXT COLLATE NOCASE, PriceDate DATETIME);
-- PartPics: AllPartPics.cs, Catalog.cs, EntityPartPic.cs, PartPic.cs, WTComp.cs, ...
CREATE TABLE PartPics (ID INTEGER PRIMARY KEY, DXFFullFileName TEXT COLLATE NOCASE, MDate DATETIME, Name1 TEXT COLLATE NOCASE, Name2 TEXT COLLATE NOCASE,
    Nr INTEGER, OwnerNr SMALLINT, PicDetail BLOB, PicDraft1 BLOB, PicDraft2 BLOB, Ref1X REAL, Ref1Z REAL, Ref2X REAL,
    Ref2Z REAL, RefLength1 REAL, RefLength2 REAL, Size1X REAL, Size1Z REAL, Size2X REAL, Size2Z REAL);
-- Parts: ActionPart.cs, ActionToolPart.2.cs, Catalog.cs, Class.cs, ClassGroups.cs, ...
CREATE TABLE Parts (ID INTEGER PRIMARY KEY, Adapt TEXT COLLATE NOCASE, Adapter BIT, AddOn BIT, AdjDM INTEGER,
    ArcInfluence REAL, ArcInfluenceX SMALLINT, ArcInfluenceZ SMALLINT, CArc REAL, CenterCut INTEGER, CFreeArc REAL,
    CLength REAL, Clutch INTEGER, CMainArc REAL, CRadius REAL, Cutter BIT, CWidth REAL, Descript TEXT COLLATE NOCASE,
    Design TEXT COLLATE NOCASE, DMC REAL, DMChange INTEGER, DMConflict REAL, DMMin REAL, DMNose REAL, GroupID INTEGER, Height REAL,
    InfoLink TEXT COLLATE NOCASE, InfoLink1 TEXT COLLATE NOCASE, InfoLink2 TEXT COLLATE NOCASE, ISONORM TEXT COLLATE NOCASE, IsUnique BIT, KeyWord TEXT COLLATE NOCASE, [Length] REAL,
    MaskNr SMALLINT, MasksSubNr SMALLINT, MatchC1 INTEGER, MatchC2 INTEGER, MatchC3 INTEGER, MatchCMax1 REAL,
    MatchCMax2 REAL, MatchCMax3 REAL, MatchCMin1 REAL, MatchCMin2 REAL, MatchCMin3 REAL, MatchCMode1 SMALLINT,
    MatchCMode2 SMALLINT, MatchCMode3 SMALLINT, MatchM1 INTEGER, MatchMMode1 SMALLINT, MatchSize1 REAL,
    MeasurePoint BIT, MID TEXT COLLATE NOCASE, NameGiving INTEGER, Nbr SMALLINT, NeckDia REAL, NonMetric BIT, Nr INTEGER,
    OPrice REAL, OStock TEXT COLLATE NOCASE, OwnerNr SMALLINT, PackageSize SMALLINT, PartPicID INTEGER, Rem1 TEXT COLLATE NOCASE, Rem2 TEXT COLLATE NOCASE,
    Sense INTEGER, Sort TEXT COLLATE NOCASE, SpinArc REAL, SpinDir SMALLINT, [Standard] INTEGER, Teeth SMALLINT, U1 TEXT COLLATE NOCASE, U2 TEXT COLLATE NOCASE,
    U3 TEXT COLLATE NOCASE, U4 TEXT COLLATE NOCASE, UClass INTEGER, UDisp SMALLINT, UID TEXT COLLATE NOCASE, UMDate DATETIME, UMin SMALLINT, UNorm BIT,
    UNr INTEGER, UPlace TEXT COLLATE NOCASE, UPrice REAL, UQuant SMALLINT, UseLength REAL, USign TEXT COLLATE NOCASE, UStock SMALLINT,
    WearPart BIT, [Weight] REAL, XInfluence REAL, YInfluence REAL, ZConflict REAL, ZInfluence REAL, ZMax REAL,
    ZMin REAL, ZNose REAL);
-- RCNCFolders: NCFolderRevision.cs
CREATE TABLE RCNCFolders (ID INTEGER PRIMARY KEY AUTOINCREMENT, ChangeDate DATETIME, ChangeFromState INTEGER,
    ChangeReason TEXT COLLATE NOCASE, ChangeToState INTEGER, LanriNorUser TEXT COLLATE NOCASE, Mode INTEGER, NCFoldersNr INTEGER, Revision INTEGER,
    Signed TEXT COLLATE NOCASE, WindowsUser TEXT COLLATE NOCASE);
-- RCNCObjectsFiles: NCObjectFileRevision.cs, WTGenericQueryProvider.cs
CREATE TABLE RCNCObjectsFiles (ID INTEGER PRIMARY KEY AUTOINCREMENT, ChangeDate DATETIME, ChangeFromState INTEGER,
    ChangeReason TEXT COLLATE NOCASE, ChangeToState INTEGER, LanriNorUser TEXT COLLATE NOCASE, Mode INTEGER, NCObjectsFilesNr INTEGER,
    Revision INTEGER, Signed TEXT COLLATE NOCASE, WindowsUser TEXT COLLATE NOCASE);
-- RCParts: PartRevision.cs, Tool.cs, WTGenericQueryProvider.cs
CREATE TABLE RCParts (ID INTEGER PRIMARY KEY AUTOINCREMENT, ChangeDate DATETIME, ChangeFromState INTEGER,
    ChangeReason TEXT COLLATE NOCASE, ChangeToState INTEGER, LanriNorUser TEXT COLLATE NOCASE, Mode INTEGER, PartID INTEGER, PartsMID TEXT COLLATE NOCASE,
    PartsUID TEXT COLLATE NOCASE, Revision INTEGER, Signed TEXT COLLATE NOCASE, WindowsUser TEXT COLLATE NOCASE);
-- RCStates: RevisionedEntity.cs, StatesComboBox.cs, WTGenericQueryProvider.cs
CREATE TABLE RCStates (ID INTEGER PRIMARY KEY, [Name] TEXT COLLATE NOCASE);
-- RCToolLists: ToolListRevision.cs
CREATE TABLE RCToolLists (ID INTEGER PRIMARY KEY AUTOINCREMENT, ChangeDate DATETIME, ChangeFromState INTEGER,
    ChangeReason TEXT COLLATE NOCASE, ChangeToState INTEGER, LanriNorUser TEXT COLLATE NOCASE, Mode INTEGER, Revision INTEGER, Signed TEXT COLLATE NOCASE,
    ToolListsNr INTEGER, WindowsUser TEXT COLLATE NOCASE);
-- RCTools: ToolListBase.cs, ToolRevision.cs, WTGenericQueryProvider.cs
CREATE TABLE RCTools (ID INTEGER PRIMARY KEY AUTOINCREMENT, ChangeDate DATETIME, ChangeFromState INTEGER,
    ChangeReason TEXT COLLATE NOCASE, ChangeToState INTEGER, LanriNorUser TEXT COLLATE NOCASE, Mode INTEGER, Revision INTEGER, Signed TEXT COLLATE NOCASE,
    ToolsNr INTEGER, WindowsUser TEXT COLLATE NOCASE);
-- RoleActionAccounts: RoleActionAccount.xpgen.cs
CREATE TABLE RoleActionAccounts (Nr INTEGER PRIMARY KEY AUTOINCREMENT, AccountNrFrom INTEGER, AccountNrTo INTEGER,
    ActionTypeNr INTEGER, Caption TEXT COLLATE NOCASE, UserRoleId INTEGER);
-- TempSettings: TempSettings.cs, WTSettings.cs
CREATE TABLE TempSettings (Setting TEXT COLLATE NOCASE PRIMARY KEY, ValB INTEGER, ValC TEXT COLLATE NOCASE, ValL INTEGER);
-- ToolDuplos: ToolDuplo.cs, WTGenericQueryProvider.cs
CREATE TABLE ToolDuplos (ID INTEGER PRIMARY KEY AUTOINCREMENT, CurLoc INTEGER, CurPlace INTEGER, D1 INTEGER,
    D1val REAL, D2 INTEGER, D2val REAL, D3 INTEGER, D3val REAL, DefPlace INTEGER, DuploNr INTEGER, GDate DATETIME,
    GUser TEXT COLLATE NOCASE, H1 INTEGER, H1val REAL, H2 INTEGER, H2val REAL, H3 INTEGER, H3val REAL, LastUsed DATETIME,
    Locked BIT, MDate DATETIME, Measured DATETIME, MUser TEXT COLLATE NOCASE, PrevLoc INTEGER, PrevPlace INTEGER,
    Station INTEGER, [T] INTEGER, ToolLife INTEGER, ToolNr INTEGER);
-- ToolList: ToolListBase.cs, ToolListToolExt.cs, modmain.cs
CREATE TABLE ToolList (Nr INTEGER PRIMARY KEY AUTOINCREMENT, [D] INTEGER, D2 INTEGER, D3 INTEGER, Feed REAL,
    [H] INTEGER, H2 INTEGER, H3 INTEGER, How TEXT COLLATE NOCASE, OperatingTime REAL, Orientation INTEGER, Pos INTEGER, Rem TEXT COLLATE NOCASE,
    Revolver INTEGER, [S] INTEGER, [Size] REAL, Speed INTEGER, Station INTEGER, [T] INTEGER, [Time] REAL,
    ToolListNr INTEGER, ToolNr INTEGER, ToolQuantity REAL);
-- ToolLists: ToolList.cs, ToolListBase.cs, ToolListSelectionForm.Designer.cs, WTGenericQueryProvider.cs, modmain.cs
CREATE TABLE ToolLists (Nr INTEGER PRIMARY KEY AUTOINCREMENT, Descript TEXT COLLATE NOCASE, FileName TEXT COLLATE NOCASE, GDate DATETIME,
    GSign TEXT COLLATE NOCASE, Ident TEXT COLLATE NOCASE, InfoLink TEXT COLLATE NOCASE, IsJobToolList BIT, MachineNr INTEGER, MatClassNr INTEGER,
    MaterialNr INTEGER, MDate DATETIME, MSign TEXT COLLATE NOCASE, NCP TEXT COLLATE NOCASE, [Order] TEXT COLLATE NOCASE, Rem TEXT COLLATE NOCASE, RevisionTag TEXT COLLATE NOCASE, TDate TEXT COLLATE NOCASE,
    Who TEXT COLLATE NOCASE);
-- ToolParts: ActionToolPart.2.cs, ModCatPart.cs, Tool.cs, ToolCutter.cs, WTComp.cs, ...
CREATE TABLE ToolParts (AdjArcVal REAL, AdjDMVal REAL, AdjXVal REAL, AdjZVal REAL, PartID INTEGER, Pos INTEGER,
    ToolNr INTEGER);
-- Tools: Class.cs, ModCatPart.cs, Tool.cs, ToolCutter.cs, ToolListBase.cs, ...
CREATE TABLE Tools (Nr INTEGER PRIMARY KEY, ClassNr INTEGER, CLength REAL, CMainArc REAL, CoolentType INTEGER,
    CRadius REAL, CWidth REAL, Descript TEXT COLLATE NOCASE, Design TEXT COLLATE NOCASE, DMC REAL, DModified BIT, Drawing BLOB, KeyWord TEXT COLLATE NOCASE,
    LColl REAL, MachineNr INTEGER, MaskNr SMALLINT, MDate DATETIME, MSign TEXT COLLATE NOCASE, NonMetric BIT, OldName TEXT COLLATE NOCASE,
    Preferred INTEGER, [Size] REAL, Sort TEXT COLLATE NOCASE, [T-Number] INTEGER, Teeth SMALLINT, ToolLife REAL, X1 REAL, X1Max REAL,
    X1Min REAL, Z1 REAL, Z1Max REAL, Z1Min REAL, ZMin REAL);
-- Translations: WTLanguage.cs, WTLanguageEntryEntity.cs
CREATE TABLE Translations ([Application] TEXT COLLATE NOCASE, [Object] TEXT COLLATE NOCASE, [Name] TEXT COLLATE NOCASE, Caption TEXT COLLATE NOCASE, ToolTip TEXT COLLATE NOCASE,
    HelpContextID INTEGER, [Key] TEXT COLLATE NOCASE PRIMARY KEY);
-- TypeOfCut: TypeOfCut.cs, TypeOfCuts.cs
CREATE TABLE TypeOfCut (Nr INTEGER PRIMARY KEY AUTOINCREMENT, TypeOfCut TEXT COLLATE NOCASE);
-- UserSettings: MaterialForm.cs, WTDataExchange.cs, modmain.cs
CREATE TABLE UserSettings (MaterialField1 TEXT COLLATE NOCASE, MaterialField2 TEXT COLLATE NOCASE, MaterialField3 TEXT COLLATE NOCASE, UserID TEXT COLLATE NOCASE);
-- WTDIDList: WTGenericQueryProvider.cs, WTID.cs
CREATE TABLE WTDIDList (AppUserId INTEGER, ID INTEGER, Param1 TEXT COLLATE NOCASE, Param2 TEXT COLLATE NOCASE, Param3 TEXT COLLATE NOCASE, PTS DATETIME,
    WTGUID TEXT COLLATE NOCASE);
-- WTDNCTextFile: WTID.cs
CREATE TABLE WTDNCTextFile (Nr INTEGER, PTS DATETIME, TextLine TEXT COLLATE NOCASE, WTGUID TEXT COLLATE NOCASE);
-- WTData: WTData.cs, WTDataProvider.cs
CREATE TABLE WTData (MainVersion INTEGER PRIMARY KEY, [Language] TEXT COLLATE NOCASE, [Release] DATETIME, [Version] INTEGER);
-- Workstations: Workstation.cs
CREATE TABLE Workstations (WorkstationId INTEGER PRIMARY KEY, [Comment] TEXT COLLATE NOCASE, FontSize SMALLINT, [Name] TEXT COLLATE NOCASE);

-- Version rows at the version the newest code expects (UserRoleModel.cs: 6.2 and above uses AppUser with PHash).
INSERT INTO WTData (MainVersion, Version, Release) VALUES (6, 2, '2010-01-01 00:00:00');
INSERT INTO LanriNor (MainVersion, Version) VALUES (6, 2);
-- Revision states: 1 = Edit is the state of an entity without revision (WTGenericQueryProvider.cs, RevisionedEntity.cs).
INSERT INTO RCStates (ID, Name) VALUES (1, 'Edit');
INSERT INTO RCStates (ID, Name) VALUES (2, 'Release');
INSERT INTO RCStates (ID, Name) VALUES (3, 'Lock');
INSERT INTO RCStates (ID, Name) VALUES (4, 'Archive');
-- The default user "Admin" (WTApplication.cs) with an empty password: PHash = MD5("#" + Nr + "//PWD://" + "" + "//" + lower(Name)) (UserRoleModel.cs).
INSERT INTO AppUsers (AppUserId, Name, Comment, PHash) VALUES (1, 'Admin', '', '475A8640AE7CAA13254788921D232BA8');
-- The tool list rights the JalroBex import checks (modmain.cs: Lists_W, Lists_ND), given to Admin through one role.
INSERT INTO AppUserRoles (UserRoleId, UserRole, DisplayName, Description) VALUES (1, 'Admin', 'Administrator', '');
INSERT INTO AppUserRights (AppRightId, Name, Description) VALUES (1, 'Lists_W', '');
INSERT INTO AppUserRights (AppRightId, Name, Description) VALUES (2, 'Lists_ND', '');
INSERT INTO AppUserRoleLinks (AppUserId, UserRoleId) VALUES (1, 1);
INSERT INTO AppRoleRightLinks (UserRoleId, AppRightId) VALUES (1, 1);
INSERT INTO AppRoleRightLinks (UserRoleId, AppRightId) VALUES (1, 2);
