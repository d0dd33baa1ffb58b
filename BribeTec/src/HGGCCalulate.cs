using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using Oracle.DataAccess.Client;

namespace BribeTec
{
    /// <summary>
    /// Target-table work on the quality database named in &lt;appPath&gt;\THCADOraQualityConfig.ini:
    /// [OracleSetting1] gives the connection (ODBCConnect, else HostName, Port, LogSID, LogUser,
    /// LogPass for the Oracle client) and [TargetTable1] the table (TableName, Keyfield, DMField).
    /// </summary>
    public class HGGCCalulate
    {
        public int m_ActiveCellRow = -1;
        public int m_ActiveCellColumn = -1;
        public List<string> m_ayGridCellName = new List<string>();
        public List<string> m_ayGridCellValue = new List<string>();
        public List<string> m_ayCellResultName = new List<string>();
        public List<string> m_ayCellResultValue = new List<string>();

        protected UtilModel.IniFile m_Ini;
        protected string m_ODBCConnect = "";
        protected string m_OracleConnect = "";
        protected string m_TableName = "";
        string m_CLCode = "";

        public HGGCCalulate(string appPath)
        {
            m_Ini = new UtilModel.IniFile(appPath + "\\THCADOraQualityConfig.ini");
            LoadConnection("OracleSetting1");
        }

        /// <summary>Takes the connection of a setting section; false when the section names none.</summary>
        protected bool LoadConnection(string section)
        {
            string sUser = m_Ini.ReadString(section, "LogUser", "");
            string sPass = m_Ini.ReadString(section, "LogPass", "");
            m_ODBCConnect = m_Ini.ReadString(section, "ODBCConnect", "").Replace("#username#", sUser).Replace("#pwd#", sPass);
            string sHost = m_Ini.ReadString(section, "HostName", "");
            m_OracleConnect = string.Format("Data Source=(DESCRIPTION = (ADDRESS_LIST = (ADDRESS = (PROTOCOL = TCP)(HOST = {0})(PORT = {1})))(CONNECT_DATA = (SID = {2})));User Id = {3}; Password = {4}",
                sHost, m_Ini.ReadString(section, "Port", "1521"), m_Ini.ReadString(section, "LogSID", ""), sUser, sPass);
            return m_ODBCConnect.Length > 0 || sHost.Length > 0;
        }

        /// <summary>Opens and closes the configured connection; the error text when it fails.</summary>
        public bool IsConnect(out string sErrorMsg)
        {
            sErrorMsg = "";
            try
            {
                if (m_ODBCConnect.Length > 0)
                {
                    using (OdbcConnection conn = new OdbcConnection(m_ODBCConnect))
                        conn.Open();
                }
                else
                {
                    using (OracleConnection conn = new OracleConnection(m_OracleConnect))
                        conn.Open();
                }
                return true;
            }
            catch (Exception ex)
            {
                sErrorMsg = ex.Message;
                return false;
            }
        }

        /// <summary>Runs a query with one :v value on the configured connection.</summary>
        protected DataTable Select(string sSql, string value)
        {
            DataTable data = new DataTable();
            if (m_ODBCConnect.Length > 0)
            {
                OdbcDataAdapter adapter = new OdbcDataAdapter(sSql.Replace(":v", "?"), m_ODBCConnect);
                adapter.SelectCommand.Parameters.AddWithValue("@v", value);
                adapter.Fill(data);
                return data;
            }
            using (OracleConnection conn = new OracleConnection(m_OracleConnect))
            {
                conn.Open();
                OracleCommand cmd = new OracleCommand(sSql, conn);
                cmd.Parameters.Add("v", value);
                using (OracleDataReader reader = cmd.ExecuteReader())
                    data.Load(reader);
            }
            return data;
        }

        /// <summary>
        /// The first row of sTable whose sKey equals sValue, with the fields sFields; null with the
        /// message when there is none or the query fails.
        /// </summary>
        protected DataRow FindRow(string sFields, string sTable, string sKey, string sValue, ref string sErrorMessage)
        {
            try
            {
                DataTable data = Select(string.Format("select {0} from {1} where {2} = :v", sFields, sTable, sKey), sValue);
                if (data.Rows.Count > 0) return data.Rows[0];
                sErrorMessage = string.Format("{0}中未找到{1}={2}", sTable, sKey, sValue);
            }
            catch (Exception ex)
            {
                sErrorMessage = ex.Message;
            }
            return null;
        }

        /// <summary>The material code whose DM code prefix GetDMGen looks up.</summary>
        public void SetCLCode(string sCLCode)
        {
            m_CLCode = sCLCode;
        }

        /// <summary>
        /// The DM code prefix of the material code: the DMField column of the [TargetTable1] row whose
        /// Keyfield equals it. 0 when found, else 1 and an empty prefix.
        /// </summary>
        public int GetDMGen(out string sDMGen)
        {
            sDMGen = "";
            string sTable = m_Ini.ReadString("TargetTable1", "TableName", "");
            string sKey = m_Ini.ReadString("TargetTable1", "Keyfield", "");
            string sField = m_Ini.ReadString("TargetTable1", "DMField", "");
            if (sTable.Length == 0 || sKey.Length == 0 || sField.Length == 0) return 1;
            string sError = "";
            DataRow row = FindRow(sField, sTable, sKey, m_CLCode, ref sError);
            if (row == null) return 1;
            sDMGen = row[0].ToString();
            return 0;
        }
    }

    /// <summary>
    /// Calculation and query by numbered sections: [TargetTable n] (TableName, AllFields, TreatFields
    /// as the grid titles of AllFields, Keyfield) and [QueryTableHead n] (field=title), each with
    /// the connection of its setting section n.
    /// </summary>
    public class HGGCCalulateEx : HGGCCalulate
    {
        string m_TableSection = "";

        public HGGCCalulateEx(string appPath) : base(appPath)
        {
        }

        /// <summary>
        /// Loads [settingSection n] and [tableSection n]: 0 when both are there and usable, -1 when
        /// section n is absent, 1 when it is to be skipped.
        /// </summary>
        public int InitConfig(string settingSection, string tableSection, int n)
        {
            System.Collections.Specialized.StringCollection keys = new System.Collections.Specialized.StringCollection();
            m_Ini.ReadSection(settingSection + n, keys);
            if (keys.Count == 0) return -1;
            m_TableSection = tableSection + n;
            m_Ini.ReadSection(m_TableSection, keys);
            if (!LoadConnection(settingSection + n) || keys.Count == 0) return 1;
            m_TableName = m_Ini.ReadString(settingSection + n, "TableName", m_Ini.ReadString(m_TableSection, "TableName", ""));
            return m_TableName.Length > 0 ? 0 : 1;
        }

        string GridValue(string sTitle)
        {
            int i = m_ayGridCellName.IndexOf(sTitle);
            return i >= 0 && i < m_ayGridCellValue.Count ? m_ayGridCellValue[i] : null;
        }

        /// <summary>
        /// Finds the row whose Keyfield equals the grid value under the key's title, and gives
        /// TreatFields with that row's AllFields. 0 on success, else 1 with the message.
        /// </summary>
        public int Calculate(ref string sErrorMessage, out double rdFileSize)
        {
            rdFileSize = 0;
            string[] ayField = m_Ini.ReadString(m_TableSection, "AllFields", "").Split(',');
            string[] ayTitle = m_Ini.ReadString(m_TableSection, "TreatFields", "").Split(',');
            string sKey = m_Ini.ReadString(m_TableSection, "Keyfield", "");
            int iKey = Array.FindIndex(ayField, f => string.Compare(f.Trim(), sKey, true) == 0);
            string sValue = iKey >= 0 && iKey < ayTitle.Length ? GridValue(ayTitle[iKey].Trim()) : null;
            if (sValue == null)
            {
                sErrorMessage = string.Format("表格中没有关键字段{0}的列", sKey);
                return 1;
            }
            DataRow row = FindRow(string.Join(",", ayField), m_TableName, sKey, sValue, ref sErrorMessage);
            if (row == null) return 1;
            m_ayCellResultName = new List<string>();
            m_ayCellResultValue = new List<string>();
            for (int i = 0; i < ayField.Length && i < ayTitle.Length; i++)
            {
                m_ayCellResultName.Add(ayTitle[i].Trim());
                m_ayCellResultValue.Add(row[i].ToString());
            }
            return 0;
        }

        /// <summary>
        /// Finds the row whose field under the active cell's title equals the active cell's value,
        /// and gives its fields under their titles. 0 on success, else 1 with the message.
        /// </summary>
        public int Query(ref string sErrorMessage)
        {
            System.Collections.Specialized.StringCollection ayField = new System.Collections.Specialized.StringCollection();
            m_Ini.ReadSection(m_TableSection, ayField);
            List<string> ayTitle = new List<string>();
            foreach (string sField in ayField)
                ayTitle.Add(m_Ini.ReadString(m_TableSection, sField, ""));
            string sActive = m_ActiveCellColumn >= 0 && m_ActiveCellColumn < m_ayGridCellName.Count ? m_ayGridCellName[m_ActiveCellColumn] : "";
            int iField = ayTitle.IndexOf(sActive);
            if (iField < 0)
            {
                sErrorMessage = string.Format("查询表头中没有列{0}", sActive);
                return 1;
            }
            string[] fields = new string[ayField.Count];
            ayField.CopyTo(fields, 0);
            DataRow row = FindRow(string.Join(",", fields), m_TableName, fields[iField], GridValue(sActive), ref sErrorMessage);
            if (row == null) return 1;
            m_ayCellResultName = ayTitle;
            m_ayCellResultValue = new List<string>();
            for (int i = 0; i < fields.Length; i++)
                m_ayCellResultValue.Add(row[i].ToString());
            return 0;
        }
    }
}
