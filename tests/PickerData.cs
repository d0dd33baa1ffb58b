/*
 * Builds a new folder holding a parts database and a configuration database through the Access
 * ODBC driver, and refills table OraPart on a MariaDB server. The configuration rows tie tree
 * nodes to resources, resources to tables or SQL, properties to resources with optional filters,
 * and fields to captions. The picker tests read these rows back through the control.
 */
using System;
using System.Data.Odbc;
using System.IO;

namespace Tests
{
    /// <summary>
    /// Test data of the resource picker: FenviNia.mdb (the shipped schema) and Parts.mdb in a
    /// temporary folder, and table OraPart on the MariaDB server that stands in for Oracle.
    /// </summary>
    static class PickerData
    {
        /// <summary>
        /// The host entry the configuration stores for its server database. It names the same
        /// server and port as MariaDb, so resource 6 reaches OraPart.
        /// </summary>
        public const string OracleHost = "IP=127.0.0.1;Port=3306";
        public const string MariaDb = "Driver={MariaDB Unicode};Server=127.0.0.1;Port=3306;Database=pccad;Uid=tester;Pwd=tester;";
        /// <summary>
        /// Image bytes stored in M10's Picture column, giving the picker exactly one row with a
        /// picture.
        /// </summary>
        public static readonly byte[] Png = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAIAAAACCAIAAAD91JpzAAAAEElEQVR4nGP4z8AARAwQCgAf7gP9i18U1AAAAABJRU5ErkJggg==");

        public static string Access(string mdb) { return "Driver={Microsoft Access Driver (*.mdb, *.accdb)};Dbq=" + mdb + ";Uid=Admin;"; }

        public static void Run(string connect, string sql, params object[] values)
        {
            using (OdbcConnection conn = new OdbcConnection(connect))
            {
                conn.Open();
                // Statements are split on a semicolon followed by a newline, so each must end its
                // line that way. Blank pieces are skipped.
                foreach (string statement in sql.Split(new[] { ";\n" }, StringSplitOptions.None))
                {
                    if (statement.Trim().Length == 0) continue;
                    OdbcCommand cmd = new OdbcCommand(statement, conn);
                    // Every value is added to every statement and bound by position to ? markers,
                    // so the values must match the markers of each statement in the call.
                    foreach (object v in values) cmd.Parameters.AddWithValue("@p", v);
                    cmd.ExecuteNonQuery();
                }
            }
        }

        public static string Make()
        {
            string dir = Drawing.TempDir();
            string parts = Path.Combine(dir, "Parts.mdb"), configFile = Path.Combine(dir, "FenviNia.mdb");
            File.WriteAllBytes(parts, new byte[0]);
            File.WriteAllBytes(configFile, new byte[0]);
            Run(Access(parts), "CREATE TABLE Bolt (Code TEXT, Name TEXT, Size INTEGER, Picture BLOB);\n" +
                "INSERT INTO Bolt VALUES ('M6', '螺栓', 6, NULL), ('M8', '螺栓', 8, NULL), ('M10', '螺栓', 10, NULL), ('M12', '螺栓', 12, NULL);\n" +
                "CREATE TABLE Nut (Code TEXT, Size INTEGER);\nINSERT INTO Nut VALUES ('N8', 8), ('N6', 6)");
            Run(Access(parts), "UPDATE Bolt SET Picture = ? WHERE Code = 'M10'", Png);
            string config = Access(configFile);
            string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FenviNia.sql"));
            // Everything before the first CREATE in the schema script is dropped. A script without
            // CREATE makes IndexOf return -1 and Substring throw.
            Run(config, schema.Substring(schema.IndexOf("CREATE")));
            // ResTree lists 垫圈 before its parent 垫片, and 垫片 before its parent 其他, so the tree must
            // link children to parents that appear later. Database 2 is the parts file and
            // database 3 the server. Resources 3 to 5 read the parts file and resource 6 reads the
            // server.
            Run(config, "INSERT INTO ResTree VALUES (1, 0, '标准件库', 0, 1), (2, 1, '紧固件', 1, 1), (3, 2, '螺栓', 2, 1)," +
                " (4, 2, '螺母规格', 3, 2), (5, 2, 'M8 以上螺栓', 4, 3), (6, 1, 'Oracle零件', 2, 2), (7, 8, '垫圈', 2, 1), (8, 9, '垫片', 1, 1), (9, 1, '其他', 1, 3);\n" +
                "INSERT INTO ResDBPrptys VALUES (2, '', 1, '" + parts + "', '', '', ''), (3, '', 3, 'pccad', 'tester', 'tester', '" + OracleHost + "');\n" +
                "INSERT INTO ResTablePrptys VALUES (3, 2, 2, 0, 'Bolt', '', '*', 'Code', 'Picture', '')," +
                " (4, 2, 3, 0, 'Nut', '', 'Select Code, Size from Nut', 'Size', '', '')," +
                " (5, 2, 4, 0, 'Bolt', '', '*', '', '', 'Select Code, Name, Size from Bolt where Size >= 8')," +
                " (6, 3, 2, 0, 'OraPart', '', '*', '', '', '');\n" +
                "INSERT INTO Filter VALUES (1, 'Size >= 10', '', 1);\n" +
                "INSERT INTO ResTableFilters VALUES (3, 1, '规格'), (5, 0, '规格'), (4, 0, '材料');\n" +
                "INSERT INTO ResTblFilData VALUES (3, 'Code', '代号'), (3, 'Name', '名称'), (3, 'Size', 'Size');\n" +
                "INSERT INTO ResDBConfig VALUES (3, 'pccad', '" + OracleHost + "', 'tester', 'tester')");
            // CREATE IF NOT EXISTS followed by DELETE leaves exactly P1 and P2 however often Make
            // runs, since the server table outlives the temporary folders.
            Run(MariaDb, "CREATE TABLE IF NOT EXISTS OraPart (Code VARCHAR(20), Name VARCHAR(40));\n" +
                "DELETE FROM OraPart;\nINSERT INTO OraPart VALUES ('P1', '轴'), ('P2', '套')");
            return dir;
        }
    }
}
