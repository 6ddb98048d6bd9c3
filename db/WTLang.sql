-- Texts database WTLang.mdb, a SQLite file (the Jet stand-in opens .mde/.mdb/.cat/.pri files as SQLite): sqlite3 FILE < this file.
-- Tables and columns as the built code reads and writes them ([DBTable]/[DBField*] attributes, SQL text).
-- Translations: WTLanguage.cs, WTLanguageEntryEntity.cs
CREATE TABLE Translations ([Application] TEXT COLLATE NOCASE, [Object] TEXT COLLATE NOCASE, [Name] TEXT COLLATE NOCASE, Caption TEXT COLLATE NOCASE, ToolTip TEXT COLLATE NOCASE,
    HelpContextID INTEGER, [Key] TEXT COLLATE NOCASE PRIMARY KEY);
-- The texts the built jobs read without a default. [Key]: Application, Object and Name joined.
-- Captions the forms ask for by name (MaterialForm.cs, EditMaterialForm.cs) and the text of a new material.
-- Numbered messages (Object Msg/Box, Name three digits): SetSentinelServer.cs 36; the base name of a new address type
-- (AddressType.cs 187); of a new NC machine, object type and folder status (NC 32, 33, 106: the number follows).
-- Controls whose designer text is only their name (the form's Translate fills them by Object = form, Name = control).
INSERT INTO Translations ([Application], [Object], [Name], Caption, [Key]) VALUES
    ('WTT', 'MaterialForm', 'MaterialForm', 'Materials', 'WTTMaterialFormMaterialForm'),
    ('WTT', 'EditMaterialForm', 'EditMaterialForm', 'Edit material', 'WTTEditMaterialFormEditMaterialForm'),
    ('ZENDAVIA', 'Msg', '002', 'New material', 'ZENDAVIAMsg002'),
    ('WTT', 'Box', '036', 'Error executing the function! Reason unknown.', 'WTTBox036'),
    ('WTT', 'Msg', '187', 'New', 'WTTMsg187'),
    ('NC', 'Msg', '032', 'NC machine ', 'NCMsg032'),
    ('NC', 'Msg', '033', 'Object type ', 'NCMsg033'),
    ('NC', 'Msg', '106', 'Folder status ', 'NCMsg106'),
    ('WTT', 'frmAddUser', 'lblName', 'User name', 'WTTfrmAddUserlblName'),
    ('WTT', 'frmAddUser', 'lblDescription', 'Comment', 'WTTfrmAddUserlblDescription'),
    ('WTT', 'frmAddUser', 'cmtNewPwd', 'Password', 'WTTfrmAddUsercmtNewPwd'),
    ('WTT', 'frmAddUser', 'cmtRepeatPwd', 'Repeat password', 'WTTfrmAddUsercmtRepeatPwd'),
    ('WTT', 'frmAddUser', 'chkNoLogin', 'No login', 'WTTfrmAddUserchkNoLogin'),
    ('WTT', 'frmAddUser', 'lblPWDNoMatch', 'The passwords do not match.', 'WTTfrmAddUserlblPWDNoMatch'),
    ('WTT', 'ChangePassword', 'ChangePassword', 'Change password', 'WTTChangePasswordChangePassword'),
    ('WTT', 'ChangePassword', 'btnOk', 'OK', 'WTTChangePasswordbtnOk'),
    ('WTT', 'ChangePassword', 'btnCancel', 'Cancel', 'WTTChangePasswordbtnCancel'),
    ('WTT', 'ChangePassword', 'cmtOldPwd', 'Old password', 'WTTChangePasswordcmtOldPwd'),
    ('WTT', 'ChangePassword', 'cmtNewPwd', 'New password', 'WTTChangePasswordcmtNewPwd'),
    ('WTT', 'ChangePassword', 'cmtRepeatPwd', 'Repeat password', 'WTTChangePasswordcmtRepeatPwd'),
    ('WTT', 'ChangePassword', 'lblPWDNoMatch', 'Wrong or not matching password.', 'WTTChangePasswordlblPWDNoMatch'),
    ('WTT', 'ChangeUser', 'ChangeUser', 'Change user', 'WTTChangeUserChangeUser'),
    ('WTT', 'ChangeUser', 'btnOk', 'OK', 'WTTChangeUserbtnOk'),
    ('WTT', 'ChangeUser', 'btnCancel', 'Cancel', 'WTTChangeUserbtnCancel'),
    ('WTT', 'ChangeUser', 'cmtUserName', 'User name', 'WTTChangeUsercmtUserName'),
    ('WTT', 'ChangeUser', 'cmtComment', 'Comment', 'WTTChangeUsercmtComment'),
    ('WTT', 'ChangeUser', 'chkChangePwd', 'Change password', 'WTTChangeUserchkChangePwd'),
    ('WTT', 'ChangeUser', 'chkNoLogin', 'No login', 'WTTChangeUserchkNoLogin'),
    ('WTT', 'ChangeUser', 'cmtOldPwd', 'Old password', 'WTTChangeUsercmtOldPwd'),
    ('WTT', 'ChangeUser', 'cmtNewPwd', 'New password', 'WTTChangeUsercmtNewPwd'),
    ('WTT', 'ChangeUser', 'cmtRepeatPwd', 'Repeat password', 'WTTChangeUsercmtRepeatPwd'),
    ('WTT', 'ChangeUser', 'lblPWDNoMatch', 'Wrong or not matching password.', 'WTTChangeUserlblPWDNoMatch'),
    ('WTT', 'SetSentinelServer', 'SetSentinelServer', 'Licence server', 'WTTSetSentinelServerSetSentinelServer'),
    ('WTT', 'SetSentinelServer', 'rbtLocal', 'Local licence', 'WTTSetSentinelServerrbtLocal'),
    ('WTT', 'SetSentinelServer', 'rbtBackup', 'Backup server', 'WTTSetSentinelServerrbtBackup'),
    ('WTT', 'SetSentinelServer', 'rbtServer', 'Licence server:', 'WTTSetSentinelServerrbtServer'),
    ('WTT', 'SetSentinelServer', 'btnOK', 'OK', 'WTTSetSentinelServerbtnOK'),
    ('WTT', 'SetSentinelServer', 'btnCancel', 'Cancel', 'WTTSetSentinelServerbtnCancel'),
    ('WTT', 'ClassSearchBaseForm', 'lbl_Lbos', 'Class group, subgroup and class', 'WTTClassSearchBaseFormlbl_Lbos'),
    ('WTT', 'SelectOwnerForm', 'btnOK', 'OK', 'WTTSelectOwnerFormbtnOK'),
    ('WTT', 'SelectOwnerForm', 'btnEsc', 'Cancel', 'WTTSelectOwnerFormbtnEsc');
