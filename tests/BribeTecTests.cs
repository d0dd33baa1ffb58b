/*
 * Drives the plug-in's LISP functions as the CAD would call them, against a MariaDB database
 * reached by ODBC or through the stub Oracle client, and against Access files. xUnit builds the
 * class anew for each test, so the constructor reseeds the Material and Bill tables, rewrites the
 * template XML, clears the bill log and opens a drawing before every test. Each test then writes
 * the ini it needs with Config and compares results as the command line prints them.
 */
using System;
using System.Diagnostics;
using System.IO;
using BribeTec;
using Teigha.DatabaseServices;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The plug-in runs from the test output folder, so that folder is its 2010 folder: the ini
    /// goes there, the XML into ..\MCADSetting and the Access files into ..\Table.
    /// </summary>
    public class BribeTecTests
    {
        /// <summary>
        /// TrimEnd drops the trailing slash, so that GetDirectoryName below gives the parent folder
        /// and not the base folder itself.
        /// </summary>
        static readonly string App = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
        static readonly string Root = Path.GetDirectoryName(App);
        static readonly string Table = Path.Combine(Root, "Table");
        /// <summary>
        /// The #username# and #pwd# markers are filled from the user and pwd arguments: with
        /// user=tester and pwd=tester, Lsp_HG_ConnectOracle returns this string with
        /// Uid=tester;Pwd=tester.
        /// </summary>
        const string Odbc = "ODBCConnect=Driver={MariaDB Unicode};Server=127.0.0.1;Port=3306;Database=pccad;Uid=#username#;Pwd=#pwd#;\n";
        const string Ora = "HostName=127.0.0.1\nPort=3306\nLogSID=pccad\n";
        const string OraCnn = "Data Source=(DESCRIPTION = (ADDRESS_LIST = (ADDRESS = (PROTOCOL = TCP)(HOST = 127.0.0.1)(PORT = 3306)))(CONNECT_DATA = (SERVICE_NAME = pccad)));User Id = tester; Password = tester";
        readonly CommandsMain m_Commands = new CommandsMain();

        public BribeTecTests()
        {
            Directory.CreateDirectory(Table);
            Directory.CreateDirectory(Path.Combine(Root, "MCADSetting"));
            File.Delete(Path.Combine(Table, "THCADOraBill.log"));
            File.WriteAllText(Path.Combine(Root, "MCADSetting", "PCCAD_UpdateCell_HG.xml"),
                "<PCCAD_UpdateCell><MingXiBiao><Item Name=\"图号检查\" Value=\"[图号]-[标志段]\"/><Item Name=\"名称\" Value=\"[材料名称]|[规格]\"/>" +
                "<Item Name=\"QuerySql\" Value=\"select CLCode from Material where CLCode = '[材料编码]'\"/></MingXiBiao></PCCAD_UpdateCell>");
            // Q235-10 and 45-20 are the only codes the lookups below can find, and Bill starts
            // empty, so the report test sees exactly what was committed.
            PickerData.Run(PickerData.MariaDb, "CREATE TABLE IF NOT EXISTS Material (CLCode VARCHAR(20), CLName VARCHAR(40), DMGen VARCHAR(10), Spec VARCHAR(20));\n" +
                "DELETE FROM Material;\nINSERT INTO Material VALUES ('Q235-10', '钢板', 'GB', '10mm'), ('45-20', '圆钢', 'YB', 'Φ20');\n" +
                "CREATE TABLE IF NOT EXISTS Bill (Code VARCHAR(20));\nDELETE FROM Bill");
            // The drawing carries the property 图号=PC-1, which fills the [图号] slot of the
            // templates.
            Drawing.Open("property 图号=PC-1\n");
        }

        /// <summary>
        /// TreatFields gives the tag for each AllFields column in the same order, so CLName comes
        /// back as 材料名称 and DMGen as 代码前缀.
        /// </summary>
        static void Config(string setting, string query)
        {
            File.WriteAllText(Path.Combine(App, "THCADOraQualityConfig.ini"),
                "[OracleSetting1]\n" + setting + "LogUser=tester\nLogPass=tester\n" +
                "[TargetTable1]\nTableName=Material\nAllFields=CLCode,CLName,DMGen,Spec\nTreatFields=材料编码,材料名称,代码前缀,规格\nKeyfield=CLCode\nDMField=DMGen\n" +
                "[OracleQuerySetting1]\n" + query + "LogUser=tester\nLogPass=tester\nTableName=Material\n" +
                "[QueryTableHead1]\nCLCode=材料编码\nCLName=材料名称\n");
        }

        static ResultBuffer Args(params object[] values)
        {
            ResultBuffer rb = new ResultBuffer();
            // Strings become text values and everything else a short integer, so numeric arguments
            // must fit in a short.
            foreach (object v in values) rb.Add(new TypedValue(v is string ? (int)LispDataType.Text : (int)LispDataType.ShortInteger, v));
            return rb;
        }

        static string Lisp(Func<ResultBuffer, object> function, params object[] args)
        {
            object result = null;
            // Host.Format prints the result as the command line would: a ResultBuffer as a list in
            // parentheses, a bare number without them.
            Drawing.Typed("", () => result = function(Args(args)));
            return CadHost.Host.Format(result);
        }

        static string Mdb(string sql)
        {
            string mdb = Path.Combine(Table, "Temp.mdb");
            // The file is emptied first, so each call starts Temp.mdb from zero bytes and only the
            // given SQL shapes it.
            File.WriteAllBytes(mdb, new byte[0]);
            PickerData.Run(PickerData.Access(mdb), sql);
            return mdb;
        }

        [Fact]
        public void CalculatesQueriesAndChecksCellsThroughTheIni()
        {
            Assert.Equal("5100", Lisp(m_Commands.LSP_TALRIREXSupport_LOADED));
            Config(Odbc, Ora);
            // Q235-10 is found and each TreatFields tag comes back with its value; 数量 is not among
            // the returned tags.
            Assert.Equal("(5100 \"#MSG#=\" 1 \"材料编码=Q235-10\" \"材料名称=钢板\" \"代码前缀=GB\" \"规格=10mm\" 0)",
                Lisp(m_Commands.LSP_MXB_TargetCell, "材料编码=Q235-10", "数量=2", "ActiveRow=0", "ActiveColumn=0"));
            // A missing code gives -5001 and a message naming the table, the key field and the
            // value sought.
            Assert.Equal("(-5001 \"#MSG#=Material中未找到CLCode=NONE\")", Lisp(m_Commands.LSP_MXB_TargetCell, "材料编码=NONE", "ActiveColumn=0"));
            // QueryCell returns only the QueryTableHead1 columns, CLCode and CLName, under their
            // tags.
            Assert.Equal("(5100 \"#MSG#=\" 1 \"材料编码=45-20\" \"材料名称=圆钢\" 0)", Lisp(m_Commands.LSP_MXB_QueryCell, "材料编码=45-20", "ActiveColumn=0"));
            Assert.Equal("(5100 \"#MSG#=\" 1 \"材料编码=45-20\" \"材料名称=圆钢\" 0)", Lisp(m_Commands.LSP_MXB_UpdateCell, "材料编码=45-20", "ActiveColumn=0"));
            // The [标志段] slot holds GB, the DMGen of Q235-10, where LSP_UpdateCell without a
            // material code leaves it empty.
            Assert.Equal("(5100 \"图号检查=PC-1-GB\")", Lisp(m_Commands.LSP_MXB_CheckCell, "材料编码=Q235-10", "ActiveColumn=0"));
        }

        [Fact]
        public void ConnectsThroughOdbcOrTheOracleClient()
        {
            Config(Odbc, Odbc);
            Assert.Equal("(5100)", Lisp(m_Commands.LSP_HG_Connect));
            Config(Ora, Ora);
            Assert.Equal("(5100)", Lisp(m_Commands.LSP_HG_Connect));
            // A database that does not exist gives (5000) rather than an error.
            Config(Ora.Replace("pccad", "nothing"), Ora);
            Assert.Equal("(5000)", Lisp(m_Commands.LSP_HG_Connect));

            File.WriteAllText(Path.Combine(Table, "odbc.ini"), "[OracleSetting]\n" + Odbc);
            File.WriteAllText(Path.Combine(Table, "ora.ini"), "[OracleSetting]\n" + Ora);
            Assert.Equal("(5100 \"Driver={MariaDB Unicode};Server=127.0.0.1;Port=3306;Database=pccad;Uid=tester;Pwd=tester;\" \"ODBC\")",
                Lisp(m_Commands.Lsp_HG_ConnectOracle, "user=tester", "pwd=tester", "ini=odbc.ini"));
            Assert.StartsWith("(5100 \"Data Source=", Lisp(m_Commands.Lsp_HG_ConnectOracle, "sid=pccad", "user=tester", "pwd=tester", "ini=ora.ini"));
            Assert.StartsWith("(-5001 ", Lisp(m_Commands.Lsp_HG_ConnectOracle, "sid=pccad", "user=tester", "pwd=wrong", "ini=ora.ini"));
            // A missing ini still returns a list: -5001 and two empty strings.
            Assert.Equal("(-5001 \"\" \"\")", Lisp(m_Commands.Lsp_HG_ConnectOracle, "ini=missing.ini"));
        }

        [Fact]
        public void ReportsInOneTransactionAndLogsAFailure()
        {
            string odbc = "#cnn=" + PickerData.MariaDb;
            // Each argument after #cnn and #type is name$$sql; both inserts here commit.
            Assert.Equal("(5100)", Lisp(m_Commands.LSP_HG_ReportToOracle, odbc, "#type=ODBC", "a$$insert into Bill values ('A')", "b$$insert into Bill values ('B')"));
            // One failing statement fails the whole call, and its good insert of C is not kept;
            // the same holds for D over ODBC on the next line.
            Assert.Equal("(-5001)", Lisp(m_Commands.LSP_HG_ReportToOracle, "#cnn=" + OraCnn, "#type=ODAC", "c$$insert into Bill values ('C')", "bad$$insert into Nowhere values (1)"));
            Assert.Equal("(-5001)", Lisp(m_Commands.LSP_HG_ReportToOracle, odbc, "#type=ODBC", "d$$insert into Bill values ('D')", "bad$$insert into Nowhere values (1)"));
            Assert.Equal("(5100)", Lisp(m_Commands.LSP_HG_ReportToOracle, "#cnn=" + OraCnn, "#type=ODAC", "e$$insert into Bill values ('E')"));
            // Only A, B and E are in Bill, so the failed calls rolled back their good inserts.
            Assert.Equal("A,B,E", Column("select Code from Bill order by Code"));
            Assert.Contains("insert into Nowhere values (1)", File.ReadAllText(Path.Combine(Table, "THCADOraBill.log")));
            // Without #cnn the result is a bare -5001, not a list.
            Assert.Equal("-5001", Lisp(m_Commands.LSP_HG_ReportToOracle, "#type=ODBC", "a$$select 1"));
        }

        static string Column(string sql)
        {
            System.Data.DataTable t = new System.Data.DataTable();
            new System.Data.Odbc.OdbcDataAdapter(sql, PickerData.MariaDb).Fill(t);
            return string.Join(",", System.Linq.Enumerable.Select(System.Linq.Enumerable.Cast<System.Data.DataRow>(t.Rows), r => r[0].ToString()));
        }

        [Fact]
        public void ReadsWritesAndSortsAccessTables()
        {
            string mdb = Mdb("CREATE TABLE TargetTable (Code TEXT, Name TEXT, Qty INTEGER);\nINSERT INTO TargetTable VALUES ('C-3', '垫片', 4), ('A-1', '底板', 1), ('B-2', '支架', 2)");
            Assert.Equal("(5100 \"Code\" \"Name\" \"Qty\")", Lisp(m_Commands.LSP_GetTableField, mdb, "select * from TargetTable"));
            Assert.StartsWith("(-5001 \"ERROR", Lisp(m_Commands.LSP_GetTableField, mdb, "select * from Nowhere"));
            Assert.Equal("(5100)", Lisp(m_Commands.LSP_ExecuteSQL, mdb, "update TargetTable set Qty = 5 where Code = 'A-1'"));
            Assert.StartsWith("(-5001 \"ERROR", Lisp(m_Commands.LSP_ExecuteSQL, mdb, "update Nowhere set Qty = 5"));
            // With no arguments the sort reorders TargetTable by Code to A-1, B-2, C-3; A-1 keeps
            // the Qty of 5 set above.
            Assert.Equal("5100", Lisp(m_Commands.Lsp_SortTargetTable));
            System.Data.DataTable t = new System.Data.DataTable();
            new System.Data.Odbc.OdbcDataAdapter("select * from TargetTable", PickerData.Access(mdb)).Fill(t);
            Assert.Equal("A-1 底板 5,B-2 支架 2,C-3 垫片 4", string.Join(",", System.Linq.Enumerable.Select(System.Linq.Enumerable.Cast<System.Data.DataRow>(t.Rows), r => string.Join(" ", r.ItemArray))));
        }

        [Fact]
        public void UpdateCellFillsTemplatesFromTagsAndDrawingProperties()
        {
            string xml = Path.Combine(Root, "MCADSetting", "PCCAD_UpdateCell_HG.xml");
            // Tags and values alternate after the path, root and section; tags not passed, such as
            // 标志段 and 材料编码, fill as empty text.
            Assert.Equal("(5100 \"图号检查=PC-1-\" \"名称=钢板|10mm\" \"QuerySql=select CLCode from Material where CLCode = ''\")",
                Lisp(m_Commands.LSP_UpdateCell, xml, "PCCAD_UpdateCell", "MingXiBiao", "材料名称", "钢板", "规格", "10mm"));
            Assert.Equal("(5000)", Lisp(m_Commands.LSP_UpdateCell, xml, "PCCAD_UpdateCell", "Nothing"));
            // With no arguments at all the result is a bare 5000.
            Assert.Equal("5000", Lisp(m_Commands.LSP_UpdateCell));
        }

        [Fact]
        public void AutoFillRowRunsUpToItsOleDbStepInTheHost()
        {
            string xml = Path.Combine(Root, "MCADSetting", "PCCAD_UpdateCell_HG.xml");
            Config(Odbc, Ora);
            Assert.Equal("(-5001)", Lisp(m_Commands.Lsp_AutoFillRow, xml, "PCCAD_UpdateCell", "Nothing"));
            // CadHost runs under mono in a child process, loads BribeTec.dll and gets the LISP
            // line with a known section typed on its input.
            ProcessStartInfo start = new ProcessStartInfo("mono", string.Format("\"{0}/CadHost.exe\" missing.txt \"{0}/BribeTec.dll\"", App))
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true
            };
            Process host = Process.Start(start);
            host.StandardInput.WriteLine("(Lsp_AutoFillRow \"" + xml + "\" \"PCCAD_UpdateCell\" \"MingXiBiao\" \"材料编码\" \"Q235-10\")");
            // Closing input ends the host's read loop, so ReadToEnd returns and the process exits.
            host.StandardInput.Close();
            string output = host.StandardOutput.ReadToEnd();
            host.WaitForExit();
            // The host prints the exception thrown by the plug-in method as "; error: " followed
            // by its message.
            Assert.Contains("; error: OleDb is not implemented.", output);
        }
    }
}
