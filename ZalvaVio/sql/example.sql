-- Example data for the picker's start command (make-example.sh): one Access resource database,
-- Parts.mdb beside FenviNia.mdb, with a table, a field list and an SQL statement resource.
INSERT INTO ResTree VALUES (1, 0, '标准件库', 0, 1), (2, 1, '紧固件', 1, 1), (3, 2, '螺栓', 2, 1),
    (4, 2, '螺母规格', 3, 2), (5, 2, 'M8 以上螺栓', 4, 3);
INSERT INTO ResDBPrptys VALUES (2, '', 1, 'Parts.mdb', '', '', '');
INSERT INTO ResTablePrptys VALUES (3, 2, 2, 0, 'Bolt', '', '*', 'Code', 'Picture', ''),
    (4, 2, 3, 0, 'Nut', '', 'Select Code, Size from Nut', 'Size', '', ''),
    (5, 2, 4, 0, 'Bolt', '', '*', '', '', 'Select Code, Name, Size from Bolt where Size >= 8');
INSERT INTO Filter VALUES (1, 'Size >= 10', '', 1);
INSERT INTO ResTableFilters VALUES (3, 1, '规格'), (5, 0, '规格');
INSERT INTO ResTblFilData VALUES (3, 'Code', '代号'), (3, 'Name', '名称');
