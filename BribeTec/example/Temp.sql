-- Example Temp.mdb with the parts list's TargetTable.
CREATE TABLE TargetTable (Code TEXT, Name TEXT, Qty INTEGER);
INSERT INTO TargetTable VALUES ('C-3', '垫片', 4), ('A-1', '底板', 1), ('B-2', '支架', 2);
