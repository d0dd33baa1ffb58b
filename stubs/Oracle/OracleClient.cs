// Stand-in for the Oracle client (Oracle.ManagedDataAccess and Oracle.DataAccess, which no
// package registry here serves): the members the parts call, handing on to System.Data.Odbc with
// the MariaDB ODBC driver. HOST, PORT and SERVICE_NAME or SID of an Oracle connection string
// become Server, Port and Database; after opening, the session runs in MariaDB's Oracle mode
// (ROWNUM and Oracle syntax). Compiled twice: the symbol ODAC picks Oracle.DataAccess.Client.
using System;
using System.Data;
using System.Data.Odbc;
using System.Text.RegularExpressions;

#if ODAC
namespace Oracle.DataAccess.Client
#else
namespace Oracle.ManagedDataAccess.Client
#endif
{
    public class OracleConnection : IDisposable
    {
        internal readonly OdbcConnection Odbc = new OdbcConnection();
        string m_ConnectionString = "";

        public OracleConnection() { }
        public OracleConnection(string connectionString) { ConnectionString = connectionString; }

        public string ConnectionString
        {
            get { return m_ConnectionString; }
            set { m_ConnectionString = value; Odbc.ConnectionString = ToOdbc(value); }
        }

        public ConnectionState State { get { return Odbc.State; } }

        static string Part(string s, string pattern)
        {
            Match m = Regex.Match(s, pattern, RegexOptions.IgnoreCase);
            return m.Success ? m.Groups[1].Value.Trim() : "";
        }

        /// <summary>The ODBC connection string for an Oracle one; any other string is kept.</summary>
        internal static string ToOdbc(string s)
        {
            string host = Part(s, @"\(\s*HOST\s*=\s*([^)]*)\)");
            if (host.Length == 0) return s;
            string db = Part(s, @"\(\s*SERVICE_NAME\s*=\s*([^)]*)\)");
            if (db.Length == 0) db = Part(s, @"\(\s*SID\s*=\s*([^)]*)\)");
            return string.Format("Driver={{MariaDB Unicode}};Server={0};Port={1};Database={2};Uid={3};Pwd={4};",
                host, Part(s, @"\(\s*PORT\s*=\s*([^)]*)\)"), db, Part(s, @"User Id\s*=\s*([^;]*)"), Part(s, @"Password\s*=\s*([^;]*)"));
        }

        public void Open()
        {
            Odbc.Open();
            using (OdbcCommand mode = new OdbcCommand("SET sql_mode='ORACLE,STRICT_TRANS_TABLES'", Odbc))
                mode.ExecuteNonQuery();
        }

        public OracleCommand CreateCommand() { return new OracleCommand("", this); }
        public OracleTransaction BeginTransaction() { return new OracleTransaction(Odbc.BeginTransaction()); }
        public void Close() { Odbc.Close(); }
        public void Dispose() { Odbc.Dispose(); }
    }

    public class OracleTransaction
    {
        internal readonly OdbcTransaction Odbc;
        internal OracleTransaction(OdbcTransaction odbc) { Odbc = odbc; }
        public void Commit() { Odbc.Commit(); }
        public void Rollback() { Odbc.Rollback(); }
    }

    public class OracleCommand : IDisposable
    {
        internal readonly OdbcCommand Odbc;
        OracleTransaction m_Transaction;

        public OracleCommand(string commandText, OracleConnection connection)
        {
            Odbc = new OdbcCommand("", connection.Odbc);
            CommandText = commandText;
            Parameters = new OracleParameterCollection(Odbc);
        }

        public OracleParameterCollection Parameters { get; }

        /// <summary>Oracle's :name markers become ODBC's ? markers, bound in the order added.</summary>
        public string CommandText { get { return Odbc.CommandText; } set { Odbc.CommandText = Regex.Replace(value, @"(?<![\w':]):\w+", "?"); } }
        public OracleTransaction Transaction { get { return m_Transaction; } set { m_Transaction = value; Odbc.Transaction = value.Odbc; } }
        public int ExecuteNonQuery() { return Odbc.ExecuteNonQuery(); }
        public OracleDataReader ExecuteReader() { return new OracleDataReader(Odbc.ExecuteReader()); }
        public void Dispose() { Odbc.Dispose(); }
    }

    public class OracleParameterCollection
    {
        readonly OdbcCommand m_Command;
        internal OracleParameterCollection(OdbcCommand command) { m_Command = command; }
        public void Add(string name, object value) { m_Command.Parameters.AddWithValue(name, value); }
    }

    public class OracleDataAdapter
    {
        readonly string m_Sql;
        readonly string m_ConnectionString;
        public OracleDataAdapter(string selectCommandText, string connectionString) { m_Sql = selectCommandText; m_ConnectionString = connectionString; }

        public int Fill(DataTable table)
        {
            using (OracleConnection conn = new OracleConnection(m_ConnectionString))
            {
                conn.Open();
                return new OdbcDataAdapter(new OdbcCommand(m_Sql, conn.Odbc)).Fill(table);
            }
        }
    }

    public class OracleDataReader : IDataReader
    {
        readonly OdbcDataReader r;
        internal OracleDataReader(OdbcDataReader reader) { r = reader; }
        public object this[int i] { get { return r[i]; } }
        public object this[string name] { get { return r[name]; } }
        public int Depth { get { return r.Depth; } }
        public bool IsClosed { get { return r.IsClosed; } }
        public int RecordsAffected { get { return r.RecordsAffected; } }
        public int FieldCount { get { return r.FieldCount; } }
        public void Close() { r.Close(); }
        public void Dispose() { r.Dispose(); }
        public DataTable GetSchemaTable() { return r.GetSchemaTable(); }
        public bool NextResult() { return r.NextResult(); }
        public bool Read() { return r.Read(); }
        public bool GetBoolean(int i) { return r.GetBoolean(i); }
        public byte GetByte(int i) { return r.GetByte(i); }
        public long GetBytes(int i, long o, byte[] b, int bo, int l) { return r.GetBytes(i, o, b, bo, l); }
        public char GetChar(int i) { return r.GetChar(i); }
        public long GetChars(int i, long o, char[] b, int bo, int l) { return r.GetChars(i, o, b, bo, l); }
        public IDataReader GetData(int i) { return r.GetData(i); }
        public string GetDataTypeName(int i) { return r.GetDataTypeName(i); }
        public DateTime GetDateTime(int i) { return r.GetDateTime(i); }
        public decimal GetDecimal(int i) { return r.GetDecimal(i); }
        public double GetDouble(int i) { return r.GetDouble(i); }
        public Type GetFieldType(int i) { return r.GetFieldType(i); }
        public float GetFloat(int i) { return r.GetFloat(i); }
        public Guid GetGuid(int i) { return r.GetGuid(i); }
        public short GetInt16(int i) { return r.GetInt16(i); }
        public int GetInt32(int i) { return r.GetInt32(i); }
        public long GetInt64(int i) { return r.GetInt64(i); }
        public string GetName(int i) { return r.GetName(i); }
        public int GetOrdinal(string name) { return r.GetOrdinal(name); }
        public string GetString(int i) { return r.GetString(i); }
        public object GetValue(int i) { return r.GetValue(i); }
        public int GetValues(object[] values) { return r.GetValues(values); }
        public bool IsDBNull(int i) { return r.IsDBNull(i); }
    }
}
