-- Example resource database Parts.mdb for the picker's start command.
CREATE TABLE Bolt (Code TEXT, Name TEXT, Size INTEGER, Picture BLOB);
INSERT INTO Bolt VALUES ('GB5782-M6', '六角头螺栓', 6, NULL), ('GB5782-M8', '六角头螺栓', 8, NULL),
    ('GB5782-M10', '六角头螺栓', 10, NULL), ('GB5782-M12', '六角头螺栓', 12, NULL);
CREATE TABLE Nut (Code TEXT, Size INTEGER);
INSERT INTO Nut VALUES ('GB6170-M8', 8), ('GB6170-M6', 6);
