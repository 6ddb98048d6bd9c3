-- A sample catalogue (.CAT) of three owners (1 Datos, 2, 3): sqlite3 A.CAT < db/Template.sql && sqlite3 A.CAT < examples/catalogs/A.sql
-- IDs lie in each owner's band (ID = OwnerNr * 65536 + Nr).
INSERT INTO WTData (MainVersion, Version, [Language], [Release]) VALUES (6, 2, 'en', '2011-05-01 00:00:00');
INSERT INTO Owner (Nr, OName, Description, ODate, Currency, PriceDate) VALUES
  (1, 'Datos', 'Datos standard parts', '2011-05-01 00:00:00', 'EUR', '2011-05-01 00:00:00'),
  (2, 'Alpha Tools', 'Alpha drills and holders', '2011-05-01 00:00:00', 'EUR', '2011-05-01 00:00:00'),
  (3, 'Beta Cutters', 'Beta milling cutters', '2011-05-01 00:00:00', 'USD', '2011-05-01 00:00:00');
INSERT INTO MatchCodes (ID, Nr, OwnerNr, [Code], [Text]) VALUES
  (65537, 1, 1, 'SK40', 'Steep taper 40'), (131073, 1, 2, 'HSK63', 'Hollow shank 63'),
  (131074, 2, 2, 'ER32', 'Collet ER32'), (196609, 1, 3, 'W20', 'Weldon 20');
INSERT INTO Groups (ID, GroupID, Nr, OwnerNr, Name1, Pos, Active) VALUES
  (65537, NULL, 1, 1, 'Datos', 1, 1), (131073, NULL, 1, 2, 'Alpha', 1, 1), (131074, 131073, 2, 2, 'Drills', 1, 1),
  (131075, 131073, 3, 2, 'Holders', 2, 1), (131076, 131074, 4, 2, 'Twist drills', 1, 1),
  (196609, NULL, 1, 3, 'Beta', 1, 1), (196610, 196609, 2, 3, 'End mills', 1, 1);
INSERT INTO PartPics (ID, Nr, OwnerNr, Name1, MDate, PicDetail) VALUES
  (65537, 1, 1, 'Datos collet', '2011-05-01 00:00:00', x'01'), (131073, 1, 2, 'Alpha drill', '2011-05-01 00:00:00', x'02'),
  (196609, 1, 3, 'Beta end mill', '2011-05-01 00:00:00', x'03');
INSERT INTO Masks (Nr, [Code], [Text], U1Cmt) VALUES (1, 'DRILL', 'Drill', 'Coating');
INSERT INTO MasksSub (Nr, MaskNr, MasksSubCode) VALUES (1, 1, 'TWIST');
INSERT INTO Parts (ID, Nr, OwnerNr, GroupID, PartPicID, Descript, MaskNr, MasksSubNr, OPrice, UMDate, USign) VALUES
  (131073, 1, 2, 131076, 131073, 'Twist drill 8', 1, 1, 12.5, '2011-05-01 00:00:00', 'AT'),
  (131074, 2, 2, 131076, 131073, 'Twist drill 10', 1, 1, 14.0, '2011-05-01 00:00:00', 'AT'),
  (131075, 3, 2, 131075, 65537, 'Collet chuck ER32', 1, NULL, 80.0, '2011-05-01 00:00:00', 'AT'),
  (196609, 1, 3, 196610, 196609, 'End mill 12', 1, NULL, 30.0, '2011-05-01 00:00:00', 'BC'),
  (196610, 2, 3, 196610, 196609, 'End mill 16', 1, NULL, 42.0, '2011-05-01 00:00:00', 'BC');
