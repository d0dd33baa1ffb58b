-- Example quality database (an .mdb here is an SQLite file).
CREATE TABLE Material (CLCode TEXT, CLName TEXT, DMGen TEXT, Spec TEXT);
INSERT INTO Material VALUES ('Q235-10', '钢板', 'GB', '10mm'), ('45-20', '圆钢', 'YB', 'Φ20');
