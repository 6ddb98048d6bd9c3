-- Main database LanriNor.mde, a SQLite file (the Jet stand-in opens .mde/.mdb/.cat/.pri files as SQLite): sqlite3 FILE < this file.
-- Tables and columns as the built code reads and writes them ([DBTable]/[DBField*] attributes, SQL text);
-- SMALLINT (Jet Integer, read back as Int16) where the code reads a column as short.
-- Accounts: Account.xpgen.cs, AccountsComboBox.cs, WTGenericQueryProvider.cs
CREATE TABLE Accounts (Nr INTEGER PRIMARY KEY AUTOINCREMENT, AccountTypeNr INTEGER, Caption TEXT);
-- ActionTypes: ActionType.xpgen.cs
CREATE TABLE ActionTypes (Nr INTEGER PRIMARY KEY AUTOINCREMENT, Caption TEXT, Color INTEGER);
-- Actions: ActionBase.cs, RoleActionAccount.xpgen.cs, WTGenericQueryProvider.cs
CREATE TABLE Actions (Nr INTEGER PRIMARY KEY AUTOINCREMENT, AccountNrFrom INTEGER, AccountNrTo INTEGER,
    ActionTypeNr INTEGER, AddressNr INTEGER, CommissionNr INTEGER, DateEnd DATETIME, DateStart DATETIME,
    Debit INTEGER, History INTEGER, MID TEXT, PartID INTEGER, Price REAL, [State] INTEGER, [Text] TEXT, TID INTEGER,
    UserName TEXT, [Value] INTEGER);
-- Addresses: AddressType.cs
CREATE TABLE Addresses (Nr INTEGER PRIMARY KEY, Address TEXT, Caption TEXT, EMail TEXT, Fax TEXT, Rem TEXT, Tel TEXT,
    [Text] TEXT);
-- AppRoleRightLinks: UserRolesList.cs
CREATE TABLE AppRoleRightLinks (AppRightId INTEGER, UserRoleId INTEGER, PRIMARY KEY (UserRoleId, AppRightId));
-- AppSettings: AppSettings.cs, WTSettings.cs
CREATE TABLE AppSettings (Setting TEXT PRIMARY KEY, ValB INTEGER, ValC TEXT, ValL INTEGER);
-- AppUserRights: AppUserRight.cs, UserRoleModel.cs, UserRolesList.cs
CREATE TABLE AppUserRights (AppRightId INTEGER PRIMARY KEY AUTOINCREMENT, Description TEXT, [Name] TEXT);
-- AppUserRoleLinks: AppUserRoles.cs, NCFolderStatus.cs, NCObjectVerb.cs, UserRolesList.cs, WTGenericQueryProvider.cs
CREATE TABLE AppUserRoleLinks (AppUserId INTEGER, UserRoleId INTEGER, PRIMARY KEY (AppUserId, UserRoleId));
-- AppUserRoles: AppUserRole.cs, AppUserRoles.cs, UserRoleModel.cs, UserRolesList.cs
CREATE TABLE AppUserRoles (UserRoleId INTEGER PRIMARY KEY AUTOINCREMENT, Description TEXT, DisplayName TEXT,
    UserRole TEXT);
-- AppUserSelections: AppUserSelections.cs, WTSettings.cs
CREATE TABLE AppUserSelections (AppUserId INTEGER, Setting TEXT, ValB INTEGER, ValC TEXT, ValL INTEGER,
    PRIMARY KEY (AppUserId, Setting));
-- AppUserSettings: AppUserSettings.cs, WTSettings.cs
CREATE TABLE AppUserSettings (AppUserId INTEGER, Setting TEXT, ValB INTEGER, ValC TEXT, ValL INTEGER,
    PRIMARY KEY (AppUserId, Setting));
-- AppUsers: AppUserBase.cs, AppUserRoles.cs, UserRoleModel.cs, UserRolesList.cs
CREATE TABLE AppUsers (AppUserId INTEGER PRIMARY KEY AUTOINCREMENT, [Comment] TEXT, [Name] TEXT, PHash TEXT);
-- CAMTools: CAMTools.cs
CREATE TABLE CAMTools (ID INTEGER PRIMARY KEY, CamID INTEGER, ToolNr INTEGER, Transferred BIT, UserModel BIT);
-- CAMs: CAM.cs
CREATE TABLE CAMs (ID INTEGER PRIMARY KEY, [Name] TEXT, Tag TEXT, Visible BIT);
-- ClassGroups1: Class.cs, ClassGroups.cs, ClassSearchBaseForm.cs
CREATE TABLE ClassGroups1 (Nr INTEGER PRIMARY KEY AUTOINCREMENT, [Name] TEXT);
-- ClassGroups2: Class.cs, ClassGroups.cs, ClassSearchBaseForm.cs
CREATE TABLE ClassGroups2 (Nr INTEGER PRIMARY KEY AUTOINCREMENT, ClassGroup1Nr INTEGER, [Name] TEXT);
-- Classes: Class.cs, ClassGroups.cs, ClassSearchBaseForm.cs, ClassesComboBox.cs
CREATE TABLE Classes (Nr INTEGER PRIMARY KEY AUTOINCREMENT, ClassGroup2Nr INTEGER, [Comment] TEXT, [Name] TEXT);
-- Commissions: Commission.cs
CREATE TABLE Commissions (Nr INTEGER PRIMARY KEY AUTOINCREMENT, AddressNr INTEGER, Caption TEXT, DateEnd DATETIME,
    DateStart DATETIME, [State] INTEGER, Subject TEXT, [Text] TEXT);
-- CoolentTypes: CoolentType.cs, CoolentTypes.cs
CREATE TABLE CoolentTypes (Nr INTEGER PRIMARY KEY AUTOINCREMENT, CoolentType TEXT);
-- CutData: CutData.cs, CutData10.cs, CutDataList.cs, CutDatas.cs, PartCutDataList.cs, ...
CREATE TABLE CutData (Nr INTEGER PRIMARY KEY AUTOINCREMENT, ae REAL, ap REAL, CoolentType INTEGER, DM REAL, F REAL,
    fz REAL, L REAL, MatClassNr INTEGER, MaterialNr INTEGER, Metric BIT, P REAL, PartId INTEGER, Rem TEXT,
    [S] INTEGER, tc REAL, Teeth INTEGER, [Time] REAL, ToolNr INTEGER, TypeOfCut INTEGER, Vc REAL);
-- DataPaths: DataPaths.cs, WTGenericQueryProvider.cs
CREATE TABLE DataPaths (Nr INTEGER PRIMARY KEY, DataPath TEXT, DisplayName TEXT, DPName TEXT, IsDataPath BIT,
    Pos INTEGER, UpNr INTEGER, WorkstationId INTEGER);
-- Groups: AllGroups.cs, AllOwners.cs, Catalog.cs, Group.cs, OwnersForCatalogs.cs, ...
CREATE TABLE Groups (ID INTEGER PRIMARY KEY, Active BIT, GroupID INTEGER, Name1 TEXT, Name2 TEXT, Nr INTEGER,
    OwnerNr INTEGER, Pic BLOB, Pos SMALLINT, Rem1 TEXT, Rem2 TEXT, UpperGroup BIT, URL TEXT);
-- IDList: IDListEntry.cs, IDListOfItems.cs, WTID.cs
CREATE TABLE IDList (ID INTEGER PRIMARY KEY, Param1 TEXT, Pos INTEGER, ToolListNr INTEGER, ToolNr INTEGER);
-- JobDuplos: WTGenericQueryProvider.cs
CREATE TABLE JobDuplos (DuploId INTEGER, JobId INTEGER, ToolListTool INTEGER);
-- JobMaster: JobMaster.cs, WTGenericQueryProvider.cs
CREATE TABLE JobMaster (ID INTEGER PRIMARY KEY AUTOINCREMENT, AutoUnload BIT, DelPresetFile BIT,
    JobType INTEGER, [Name] TEXT, Preset BIT, ToolListPrinter TEXT, ToolListReport TEXT, UnloadReport TEXT,
    UseDefaultPrinter BIT);
-- JobSteps: JobStepType.cs, NCObjectVerb.cs, SimplestJobStepType.cs, SimplestJobSteps.cs
CREATE TABLE JobSteps (ID INTEGER PRIMARY KEY AUTOINCREMENT, AutoNext BIT, JobMasterId INTEGER, JobStep INTEGER,
    PostCmd TEXT, PostErr BIT, PostHidden BIT, PostParam TEXT, PreCmd TEXT, PreHalt BIT,
    PreHidden BIT, PreParam TEXT);
-- Jobs: Job.cs, WTGenericQueryProvider.cs
CREATE TABLE Jobs (ID INTEGER PRIMARY KEY, Effort INTEGER, EndDate DATETIME, GDate DATETIME, GUser TEXT,
    MDate DATETIME, MLocationId INTEGER, MUser TEXT, NCFolderNr INTEGER, OrderNo TEXT, PrepDate DATETIME,
    PSToolListNr INTEGER, Qty INTEGER, Rem TEXT, S00Date DATETIME, S00User TEXT, S10Date DATETIME, S10User TEXT,
    S20Date DATETIME, S20User TEXT, S30Date DATETIME, S30User TEXT, S40Date DATETIME, S40User TEXT, S50Date DATETIME,
    S50User TEXT, S60Date DATETIME, S60User TEXT, S70Date DATETIME, S70User TEXT, S80Date DATETIME, S80User TEXT,
    [Status] INTEGER, ToolListNr INTEGER);
-- LanriNor: Expert.cs, WTData.cs, WTDataProvider.cs, modmain.cs
CREATE TABLE LanriNor (MainVersion INTEGER PRIMARY KEY, [Version] INTEGER);
-- Licenses: Licenses.cs, ModuleLicense.cs
CREATE TABLE Licenses (Nr INTEGER PRIMARY KEY, DisplayName TEXT, ECLic BLOB, HLID TEXT, Lic TEXT, V INTEGER);
-- LocalUserSettings: LocalUserSettings.cs, WTSettings.cs
CREATE TABLE LocalUserSettings (AppUserId INTEGER, Setting TEXT, ValB INTEGER, ValC TEXT, ValL INTEGER,
    PRIMARY KEY (AppUserId, Setting));
-- LocationPlaces: LocationPlace.cs, WTGenericQueryProvider.cs
CREATE TABLE LocationPlaces (ID INTEGER PRIMARY KEY AUTOINCREMENT, DefDuploNr INTEGER, DefTool INTEGER, Dim1 INTEGER,
    Dim2 INTEGER, Dim3 INTEGER, LocationId INTEGER, [Name] TEXT);
-- LocationTypes: LocationTypeEntity.cs
CREATE TABLE LocationTypes (LocationTypeId INTEGER PRIMARY KEY, [Name] TEXT);
-- Locations: Location.cs, LocationBase.cs, Locations.cs, NCMachine.cs, SimplestLocation.cs, ...
CREATE TABLE Locations (LocationId INTEGER PRIMARY KEY AUTOINCREMENT, AccountNr INTEGER, Address TEXT,
    Dimensions INTEGER, IsRevolverNr INTEGER, JobMasterId INTEGER, JustParts BIT, LocationPic BLOB,
    LocationTypeId INTEGER, MachineType INTEGER, MeasuredTools BIT, [Name] TEXT, NCMachineNr INTEGER,
    Overload INTEGER, RealPlaces INTEGER, StorageLocationId INTEGER, ToolCribId INTEGER, UpLocationId INTEGER);
-- Machines: Machine.cs, MachineBase.cs, MachinesComboBox.cs, WTMachinesDataGridView.cs
CREATE TABLE Machines (Nr INTEGER PRIMARY KEY AUTOINCREMENT, C10Cmt TEXT, C11Cmt TEXT, C12Cmt TEXT, C13Cmt TEXT,
    C14Cmt TEXT, C15Cmt TEXT, C1Cmt TEXT, C2Cmt TEXT, C3Cmt TEXT, C4Cmt TEXT, C5Cmt TEXT, C6Cmt TEXT, C7Cmt TEXT,
    C8Cmt TEXT, C9Cmt TEXT, Chip BIT, Clutch INTEGER, DisableToolLists BIT, DisableTools BIT, FMax REAL,
    FSSynchro BIT, Invers BIT, MatchC INTEGER, [Name] TEXT, OriginL BIT, OverHead BIT, Places INTEGER,
    PMax REAL, PresetAdapter TEXT, PresetFileDef TEXT, PresetPP TEXT, Rem TEXT, RotTool BIT, ShowFS BIT,
    SMax REAL, Stability REAL, StartAngle REAL, TDigits INTEGER, ToolNrScopeEnd INTEGER, ToolNrScopeStart INTEGER,
    ToolsNrPrefix INTEGER, TRelation BIT);
-- Masks: Mask.cs, MaskBase.cs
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
-- MasksSub: MasksSub.cs
CREATE TABLE MasksSub (Nr INTEGER PRIMARY KEY, MaskNr INTEGER, MasksSubCode TEXT, MasksSubPic BLOB);
-- MatClasses: MatClass.cs, MatClassesComboBox.cs, MaterialForm.2.cs, modmain.cs
CREATE TABLE MatClasses (Nr INTEGER PRIMARY KEY AUTOINCREMENT, Description TEXT, DMC TEXT, MatGroup2Nr INTEGER,
    Pos INTEGER, Quality TEXT);
-- MatGroups1: MaterialForm.2.cs
CREATE TABLE MatGroups1 (Nr INTEGER PRIMARY KEY AUTOINCREMENT, Description TEXT, Pos INTEGER);
-- MatGroups2: MaterialForm.2.cs
CREATE TABLE MatGroups2 (Nr INTEGER PRIMARY KEY AUTOINCREMENT, Description TEXT, MatGroup1Nr INTEGER, Pos INTEGER);
-- MatchCodes: Catalog.cs, MatchCode.cs, MatchCodes.cs, WTMatchCodesDataGridView.cs, matchcode.cs
CREATE TABLE MatchCodes (ID INTEGER PRIMARY KEY, [Code] TEXT, Nr INTEGER, OwnerNr INTEGER, [Text] TEXT);
-- Materials: Material.cs, MaterialBase.cs, MaterialForm.2.cs, ToolList.cs, modmain.cs
CREATE TABLE Materials (Nr INTEGER PRIMARY KEY AUTOINCREMENT, AFNOR TEXT, BS TEXT, Description TEXT, DIN TEXT,
    GOST TEXT, JIS TEXT, MatClassNr INTEGER, Quality TEXT, SS TEXT, StNr TEXT, UNI TEXT, UNS TEXT, USA TEXT,
    [User] TEXT);
-- NCFolderStati: NCFolderStatesComboBox.cs, NCFolderStatus.cs
CREATE TABLE NCFolderStati (Nr INTEGER PRIMARY KEY AUTOINCREMENT, Descript TEXT, Pos INTEGER);
-- NCFolders: NCFolder.cs, NCFolderStatus.cs, NCMachine.cs, NCOFMultiUse.cs, WTGenericQueryProvider.cs
CREATE TABLE NCFolders (Nr INTEGER PRIMARY KEY AUTOINCREMENT, DateInserted DATETIME, DateModified DATETIME,
    Descript1 TEXT, Descript2 TEXT, Descript3 TEXT, DrawingIdx TEXT, Info1 TEXT, Info2 TEXT, Info3 TEXT, Info4 TEXT,
    [Name] TEXT, NCFolderStatusNr INTEGER, NCMachineNr INTEGER, [No] INTEGER, Picture BLOB, Rem TEXT,
    UserIDInserted TEXT, UserIDModified TEXT, WorkSeq TEXT);
-- NCMachineEditors: NCMachineEditors.cs
CREATE TABLE NCMachineEditors (ID INTEGER PRIMARY KEY AUTOINCREMENT, EditorSettings BLOB, NCMachineNr INTEGER,
    NCObjectTypeNr INTEGER);
-- NCMachinePath: NCMachinePath.cs, NCOFMultiUse.cs, WTGenericQueryProvider.cs
CREATE TABLE NCMachinePath (Nr INTEGER PRIMARY KEY AUTOINCREMENT, FilePath TEXT, FilePathGroup TEXT,
    NCMachineNr INTEGER, NCObjectTypeNr INTEGER, TemplateName TEXT);
-- NCMachines: NCMachine.cs, NCMachinesComboBox.cs
CREATE TABLE NCMachines (Nr INTEGER PRIMARY KEY AUTOINCREMENT, CommandExe TEXT, CommandParams TEXT,
    CommandToolTip TEXT, Descript TEXT, [Name] TEXT);
-- NCObjectTypeVerbs: NCObjectVerb.cs, WTGenericQueryProvider.cs
CREATE TABLE NCObjectTypeVerbs (Nr INTEGER PRIMARY KEY AUTOINCREMENT, NCObjectTypeNr INTEGER, NCObjectVerbNr INTEGER);
-- NCObjectTypes: NCOFMultiUse.cs, NCObjectType.cs, NCObjectTypeBase.cs, NCObjectTypesComboBox.cs, WTGenericQueryProvider.cs
CREATE TABLE NCObjectTypes (Nr INTEGER PRIMARY KEY AUTOINCREMENT, Caption TEXT, Descript TEXT, EnableRCTool BIT,
    FileExtension TEXT, FileFormat INTEGER, FileIcon BLOB, FileNameLengthFixed BIT, FileNameLengthMax INTEGER,
    FileNameType INTEGER, FileNameTypeFixed BIT, InternalServerType SMALLINT, ServerAppName TEXT,
    ServerAppType INTEGER);
-- NCObjectVerbs: NCObjectVerb.cs
CREATE TABLE NCObjectVerbs (Nr INTEGER PRIMARY KEY AUTOINCREMENT, Descript TEXT, [Name] TEXT);
-- NCObjects: NCObject.cs
CREATE TABLE NCObjects (Nr INTEGER PRIMARY KEY AUTOINCREMENT, NCFolderNr INTEGER, NCObjectTypeNr INTEGER);
-- NCObjectsFiles: NCMachine.cs, NCObjectFile.cs, NCObjectFiles.cs, NCObjectType.cs, NCObjectTypeBase.cs, ...
CREATE TABLE NCObjectsFiles (Nr INTEGER PRIMARY KEY AUTOINCREMENT, [Comment] TEXT, DateInserted DATETIME,
    DateModified DATETIME, DateUsed DATETIME, FileName TEXT, NCFolderNr INTEGER, NCObjectTypeNr INTEGER, RelDir TEXT,
    Revision INTEGER, ToolListNr INTEGER, UserIDInserted TEXT, UserIDModified TEXT, UserIDUsed TEXT);
-- NCPorts: NCPort.cs
CREATE TABLE NCPorts (Nr INTEGER PRIMARY KEY AUTOINCREMENT, Caption TEXT, CommandExeIn TEXT, CommandExeOut TEXT,
    CommandParamsIn TEXT, CommandParamsOut TEXT, CommHandling INTEGER, CommSettings BLOB, Descript TEXT,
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
CREATE TABLE NCTextFile (Nr INTEGER PRIMARY KEY, TextLine TEXT);
-- NoteNCFolders: Notes.cs
CREATE TABLE NoteNCFolders (Nr INTEGER PRIMARY KEY AUTOINCREMENT, NoteText TEXT);
-- NoteParts: Notes.cs
CREATE TABLE NoteParts (Nr INTEGER PRIMARY KEY AUTOINCREMENT, NoteText TEXT);
-- NoteToolLists: Notes.cs
CREATE TABLE NoteToolLists (Nr INTEGER PRIMARY KEY AUTOINCREMENT, NoteText TEXT);
-- NoteTools: Notes.cs
CREATE TABLE NoteTools (Nr INTEGER PRIMARY KEY AUTOINCREMENT, NoteText TEXT);
-- Owner: AllGroups.cs, AllOwners.cs, AllPartPics.cs, Catalog.cs, CatalogsComboBox.cs, ...
CREATE TABLE Owner (Nr SMALLINT PRIMARY KEY, AddressNr INTEGER, Currency TEXT, DAddr1 TEXT, DAddr2 TEXT, DAddr3 TEXT,
    DAddr4 TEXT, DCond TEXT, Description TEXT, DFax TEXT, DName TEXT, DTel TEXT, Expert BIT, OAddr1 TEXT,
    OAddr2 TEXT, OAddr3 TEXT, OAddr4 TEXT, ODate DATETIME, OEmail TEXT, OFax TEXT, OName TEXT, OTel TEXT,
    PriceDate DATETIME, URL TEXT, URLLocalPath TEXT, URLPath TEXT);
-- OwnerPrices: OwnersPricesDefinition.cs
CREATE TABLE OwnerPrices (Nr INTEGER PRIMARY KEY, Currency TEXT, Description TEXT, PriceDate DATETIME);
-- PartPics: AllPartPics.cs, Catalog.cs, EntityPartPic.cs, PartPic.cs, WTComp.cs, ...
CREATE TABLE PartPics (ID INTEGER PRIMARY KEY, DXFFullFileName TEXT, MDate DATETIME, Name1 TEXT, Name2 TEXT,
    Nr INTEGER, OwnerNr INTEGER, PicDetail BLOB, PicDraft1 BLOB, PicDraft2 BLOB, Ref1X REAL, Ref1Z REAL, Ref2X REAL,
    Ref2Z REAL, RefLength1 REAL, RefLength2 REAL, Size1X REAL, Size1Z REAL, Size2X REAL, Size2Z REAL);
-- Parts: ActionPart.cs, ActionToolPart.2.cs, Catalog.cs, Class.cs, ClassGroups.cs, ...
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
-- RCNCFolders: NCFolderRevision.cs
CREATE TABLE RCNCFolders (ID INTEGER PRIMARY KEY AUTOINCREMENT, ChangeDate DATETIME, ChangeFromState INTEGER,
    ChangeReason TEXT, ChangeToState INTEGER, LanriNorUser TEXT, Mode INTEGER, NCFoldersNr INTEGER, Revision INTEGER,
    Signed TEXT, WindowsUser TEXT);
-- RCNCObjectsFiles: NCObjectFileRevision.cs, WTGenericQueryProvider.cs
CREATE TABLE RCNCObjectsFiles (ID INTEGER PRIMARY KEY AUTOINCREMENT, ChangeDate DATETIME, ChangeFromState INTEGER,
    ChangeReason TEXT, ChangeToState INTEGER, LanriNorUser TEXT, Mode INTEGER, NCObjectsFilesNr INTEGER,
    Revision INTEGER, Signed TEXT, WindowsUser TEXT);
-- RCParts: PartRevision.cs, Tool.cs, WTGenericQueryProvider.cs
CREATE TABLE RCParts (ID INTEGER PRIMARY KEY AUTOINCREMENT, ChangeDate DATETIME, ChangeFromState INTEGER,
    ChangeReason TEXT, ChangeToState INTEGER, LanriNorUser TEXT, Mode INTEGER, PartID INTEGER, PartsMID TEXT,
    PartsUID TEXT, Revision INTEGER, Signed TEXT, WindowsUser TEXT);
-- RCStates: RevisionedEntity.cs, StatesComboBox.cs, WTGenericQueryProvider.cs
CREATE TABLE RCStates (ID INTEGER PRIMARY KEY, [Name] TEXT);
-- RCToolLists: ToolListRevision.cs
CREATE TABLE RCToolLists (ID INTEGER PRIMARY KEY AUTOINCREMENT, ChangeDate DATETIME, ChangeFromState INTEGER,
    ChangeReason TEXT, ChangeToState INTEGER, LanriNorUser TEXT, Mode INTEGER, Revision INTEGER, Signed TEXT,
    ToolListsNr INTEGER, WindowsUser TEXT);
-- RCTools: ToolListBase.cs, ToolRevision.cs, WTGenericQueryProvider.cs
CREATE TABLE RCTools (ID INTEGER PRIMARY KEY AUTOINCREMENT, ChangeDate DATETIME, ChangeFromState INTEGER,
    ChangeReason TEXT, ChangeToState INTEGER, LanriNorUser TEXT, Mode INTEGER, Revision INTEGER, Signed TEXT,
    ToolsNr INTEGER, WindowsUser TEXT);
-- RoleActionAccounts: RoleActionAccount.xpgen.cs
CREATE TABLE RoleActionAccounts (Nr INTEGER PRIMARY KEY AUTOINCREMENT, AccountNrFrom INTEGER, AccountNrTo INTEGER,
    ActionTypeNr INTEGER, Caption TEXT, UserRoleId INTEGER);
-- TempSettings: TempSettings.cs, WTSettings.cs
CREATE TABLE TempSettings (Setting TEXT PRIMARY KEY, ValB INTEGER, ValC TEXT, ValL INTEGER);
-- ToolDuplos: ToolDuplo.cs, WTGenericQueryProvider.cs
CREATE TABLE ToolDuplos (ID INTEGER PRIMARY KEY AUTOINCREMENT, CurLoc INTEGER, CurPlace INTEGER, D1 INTEGER,
    D1val REAL, D2 INTEGER, D2val REAL, D3 INTEGER, D3val REAL, DefPlace INTEGER, DuploNr INTEGER, GDate DATETIME,
    GUser TEXT, H1 INTEGER, H1val REAL, H2 INTEGER, H2val REAL, H3 INTEGER, H3val REAL, LastUsed DATETIME,
    Locked BIT, MDate DATETIME, Measured DATETIME, MUser TEXT, PrevLoc INTEGER, PrevPlace INTEGER,
    Station INTEGER, [T] INTEGER, ToolLife INTEGER, ToolNr INTEGER);
-- ToolList: ToolListBase.cs, ToolListToolExt.cs, modmain.cs
CREATE TABLE ToolList (Nr INTEGER PRIMARY KEY AUTOINCREMENT, [D] INTEGER, D2 INTEGER, D3 INTEGER, Feed REAL,
    [H] INTEGER, H2 INTEGER, H3 INTEGER, How TEXT, OperatingTime REAL, Orientation INTEGER, Pos INTEGER, Rem TEXT,
    Revolver INTEGER, [S] INTEGER, [Size] REAL, Speed INTEGER, Station INTEGER, [T] INTEGER, [Time] REAL,
    ToolListNr INTEGER, ToolNr INTEGER, ToolQuantity REAL);
-- ToolLists: ToolList.cs, ToolListBase.cs, ToolListSelectionForm.Designer.cs, WTGenericQueryProvider.cs, modmain.cs
CREATE TABLE ToolLists (Nr INTEGER PRIMARY KEY AUTOINCREMENT, Descript TEXT, FileName TEXT, GDate DATETIME,
    GSign TEXT, Ident TEXT, InfoLink TEXT, IsJobToolList BIT, MachineNr INTEGER, MatClassNr INTEGER,
    MaterialNr INTEGER, MDate DATETIME, MSign TEXT, NCP TEXT, [Order] TEXT, Rem TEXT, RevisionTag TEXT, TDate TEXT,
    Who TEXT);
-- ToolParts: ActionToolPart.2.cs, ModCatPart.cs, Tool.cs, ToolCutter.cs, WTComp.cs, ...
CREATE TABLE ToolParts (AdjArcVal REAL, AdjDMVal REAL, AdjXVal REAL, AdjZVal REAL, PartID INTEGER, Pos INTEGER,
    ToolNr INTEGER);
-- Tools: Class.cs, ModCatPart.cs, Tool.cs, ToolCutter.cs, ToolListBase.cs, ...
CREATE TABLE Tools (Nr INTEGER PRIMARY KEY, ClassNr INTEGER, CLength REAL, CMainArc REAL, CoolentType INTEGER,
    CRadius REAL, CWidth REAL, Descript TEXT, Design TEXT, DMC REAL, DModified INTEGER, Drawing BLOB, KeyWord TEXT,
    LColl REAL, MachineNr INTEGER, MaskNr INTEGER, MDate DATETIME, MSign TEXT, NonMetric BIT, OldName TEXT,
    Preferred INTEGER, [Size] REAL, Sort TEXT, [T-Number] INTEGER, Teeth INTEGER, ToolLife REAL, X1 REAL, X1Max REAL,
    X1Min REAL, Z1 REAL, Z1Max REAL, Z1Min REAL, ZMin REAL);
-- Translations: WTLanguage.cs, WTLanguageEntryEntity.cs
CREATE TABLE Translations ([Application] TEXT, [Object] TEXT, [Name] TEXT, Caption TEXT, ToolTip TEXT,
    HelpContextID INTEGER, [Key] TEXT PRIMARY KEY);
-- TypeOfCut: TypeOfCut.cs, TypeOfCuts.cs
CREATE TABLE TypeOfCut (Nr INTEGER PRIMARY KEY AUTOINCREMENT, TypeOfCut TEXT);
-- UserSettings: MaterialForm.cs, WTDataExchange.cs, modmain.cs
CREATE TABLE UserSettings (MaterialField1 TEXT, MaterialField2 TEXT, MaterialField3 TEXT, UserID TEXT);
-- WTDIDList: WTGenericQueryProvider.cs, WTID.cs
CREATE TABLE WTDIDList (AppUserId INTEGER, ID INTEGER, Param1 TEXT, Param2 TEXT, Param3 TEXT, PTS DATETIME,
    WTGUID TEXT);
-- WTDNCTextFile: WTID.cs
CREATE TABLE WTDNCTextFile (Nr INTEGER, PTS DATETIME, TextLine TEXT, WTGUID TEXT);
-- WTData: WTData.cs, WTDataProvider.cs
CREATE TABLE WTData (MainVersion INTEGER PRIMARY KEY, [Language] TEXT, [Release] DATETIME, [Version] INTEGER);
-- Workstations: Workstation.cs
CREATE TABLE Workstations (WorkstationId INTEGER PRIMARY KEY, [Comment] TEXT, FontSize INTEGER, [Name] TEXT);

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
