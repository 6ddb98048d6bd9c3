-- The newer issue of catalogue A: sqlite3 A2.CAT < db/Template.sql && sqlite3 A2.CAT < examples/catalogs/A.sql && sqlite3 A2.CAT < examples/catalogs/A2.sql
UPDATE Owner SET ODate = '2012-06-01 00:00:00' WHERE Nr IN (1, 2);
UPDATE Owner SET OName = 'Alpha Tools GmbH' WHERE Nr = 2;
UPDATE MatchCodes SET [Text] = 'Hollow shank HSK-A63' WHERE ID = 131073;
UPDATE MatchCodes SET [Text] = 'Steep taper SK40' WHERE ID = 65537;
UPDATE Groups SET Name1 = 'Alpha drills' WHERE ID = 131074;
UPDATE Parts SET Descript = 'Twist drill 8 mm', UMDate = '2012-06-01 00:00:00', USign = 'AT2' WHERE ID = 131073;
UPDATE Parts SET Descript = 'Twist drill 10 mm', UMDate = '2010-01-01 00:00:00', USign = 'OLD' WHERE ID = 131074;
INSERT INTO Parts (ID, Nr, OwnerNr, GroupID, PartPicID, Descript, MaskNr, MasksSubNr, OPrice, UMDate, USign) VALUES
  (131076, 4, 2, 131076, 131073, 'Twist drill 12 mm', 1, 1, 16.0, '2012-06-01 00:00:00', 'AT2');
