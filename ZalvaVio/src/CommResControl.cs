/*
 * Browses data resources described in an Access configuration database and hands a picked row back
 * to a host window. Path points at the folder holding that database, and InitControl reads it into
 * a tree of resources, a list of property names and a list of filtered resources for the current
 * property. Selecting a tree node looks up that resource's table and data source and fills
 * ctrlData through SqlClient, Oracle or ODBC; the picture column of the current row goes to
 * ctrlImage. Picking data builds name=value strings, writes them under the registry key RegistPath
 * and raises DataSelected. When MainWindowHandle is set, a timer polls the same key for a new
 * property name, which moves the tree to its filtered resources.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.Drawing;
using System.Data.SqlClient;
using Oracle.ManagedDataAccess.Client;
using UtilModel;

namespace ZalvaVio
{
    public partial class CommResControl : UserControl
    {
        /// <summary>
        /// Only builds the child controls. Nothing is read from the database until Path is set and
        /// InitControl is called.
        /// </summary>
        public CommResControl()
        {
            InitializeComponent();
        }
        //查询结果
        int m_ActiveNodeResId = 0;
        /// <summary>
        /// Filled by DispTree with every node whose TheType is above 1. It stays null until
        /// DispTree has run, so GotoDFFilter, QueryNode, QueryRes and the result double-click all
        /// depend on InitControl having been called.
        /// </summary>
        List<TreeNode> m_ayDataNode = null;
        //资源调用值
        string m_ResCellResult = "";
        /// <summary>
        /// Every column of the picked row, as name=value pairs joined with '|'. It is rebuilt by
        /// ctrlData_DataSelected.
        /// </summary>
        string m_ResFullResult = "";
        //带过滤选项的属性ResId列表
        List<string> m_ayDFResId = new List<string>();
        /// <summary>
        /// Position in m_ayDFResId, whose entries have the form ResId.FilterId, of the resource
        /// being shown; -1 means none has been chosen yet. UpdateDFName resets it and
        /// btnPropPos_Click advances it.
        /// </summary>
        int m_ActiveDFIndex = -1;
        //窗体大小
        Size m_LastSize = new Size(800, 600);
        Point m_LastLocation = new Point(0, 0);
        public int m_WindowState = 0;  //0标准化 1，最大化
        //选择了资源行
        bool m_ResFullRowSelected = false;
        //数据库连接
        string m_Connect;
        /// <summary>
        /// Set to the connection each ODBC query opens. Each assignment is made inside a using
        /// block, so it can only be relied on during that call.
        /// </summary>
        OdbcConnection m_conn;
        string m_Path = "";
        /// <summary>
        /// The connection string is rebuilt on every set. For example, a folder value of C:\Cfg
        /// gives Dbq=C:\Cfg\FenviNia.mdb.
        /// </summary>
        public string Path
        {
            get { return m_Path; }
            set
            {
                m_Path = value;
                // Every query against the configuration database goes through m_Connect, so Path
                // must be set before InitControl. The value is a folder without a trailing
                // backslash, because one is added before FenviNia.mdb.
                m_Connect = string.Format("Driver={{Microsoft Access Driver (*.mdb, *.accdb)}};Dbq={0}\\FenviNia.mdb;Uid=Admin;", m_Path);
            }
        }
        string m_ActiveDFName = "";
        /// <summary>
        /// Name of the property (DFName in ResTableFilters) whose resources the locate button walks
        /// through. Setting it changes nothing visible until UpdateDFName runs; timRes_Tick does
        /// both.
        /// </summary>
        public string ActiveDFName
        {
            get { return m_ActiveDFName; }
            set { m_ActiveDFName = value; }
        }

        int m_MainWindowHandle = 0;
        /// <summary>
        /// A nonzero value makes InitControl start the polling timer and makes
        /// ctrlData_DataSelected write its results to the registry. CheckHandle compares it with
        /// Res_MainWindowHandle, so only the matching window acts on a request. It must be set
        /// before InitControl.
        /// </summary>
        public int MainWindowHandle
        {
            get { return m_MainWindowHandle; }
            set { m_MainWindowHandle = value; }
        }
        string m_RegistPath = @"Software\SysaLix\PCCAD\QuadeRel";
        /// <summary>
        /// Subkey of HKEY_CURRENT_USER shared with the host. Selection results are written there
        /// and property requests are read from it.
        /// </summary>
        public string RegistPath
        {
            get { return m_RegistPath; }
            set { m_RegistPath = value; }
        }
        public string ResCellResult
        {
            get { return m_ResCellResult; }
        }
        public string ResFullRowResult
        {
            get { return m_ResFullResult; }
        }
        //带属性的资源ID
        public bool ResFullRowSelected
        {
            get { return m_ResFullRowSelected; }
        }

        /// <summary>
        /// Raised at the end of ctrlData_DataSelected, after the result strings and registry values
        /// are updated. The call is wrapped in try, so having no subscriber does not stop the
        /// handler.
        /// </summary>
        public event EventHandler DataSelected;

        private void CommResControl_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Needs m_ActiveDFIndex to be at least 0 and m_ayDataNode to be filled. Both callers set
        /// the index first.
        /// </summary>
        private void GotoDFFilter()
        {
            if (m_ayDFResId.Count == 0) return;
            // The index wraps around. With 3 entries an index of 3 becomes 0, so repeated clicks
            // cycle through the list.
            if (m_ActiveDFIndex >= m_ayDFResId.Count)
                m_ActiveDFIndex = 0;
            // An entry such as 12.5 gives ResId 12 and FilterId 5.
            string[] ayValue = m_ayDFResId[m_ActiveDFIndex].Split(new char[] { '.' });
            int iResId = Convert.ToInt32(ayValue[0]);
            int iFilterId = Convert.ToInt32(ayValue[1]);
            TreeNode node = null;
            // Only data nodes are searched, and the first node whose Tag equals the ResId wins.
            for (int i = 0; i < m_ayDataNode.Count; i++)
            {
                if (Convert.ToInt32(m_ayDataNode[i].Tag) == iResId)
                {
                    node = m_ayDataNode[i];
                    break;
                }
            }
            if (node != null)
            {
                node.EnsureVisible();
                // When the selection actually changes, this raises trvTree_AfterSelect, which
                // loads the unfiltered data. The filter call below then replaces it.
                trvTree.SelectedNode = node;
                // A FilterId of 0 leaves the plain, unfiltered resource on screen.
                if (iFilterId != 0)
                    GetComResDataFilter(node.Text, iFilterId);
            }
        }

        /// <summary>
        /// Reloads the ResId.FilterId list for ActiveDFName and shows the locate button only when
        /// it has at least one entry. With bActive set, the tree also jumps to the first entry at
        /// once.
        /// </summary>
        private void UpdateDFName(bool bActive)
        {
            // Resets before loading, so an empty name or a failed read leaves no stale entries
            // behind.
            m_ActiveDFIndex = -1;
            m_ayDFResId = new List<string>();
            if (ActiveDFName.Length == 0)
            {
                btnPropPos.Visible = false;
                toolTip1.SetToolTip(btnPropPos, "");
                return;
            }
            // ODBC parameters bind by position to '?'. The @DFName name is only a label.
            OdbcDataAdapter DBadapter = new OdbcDataAdapter("Select ResId,FilterId from ResTableFilters where DFName = ?", m_Connect);
            DBadapter.SelectCommand.Parameters.AddWithValue("@DFName", ActiveDFName);
            DataTable DBdata = new DataTable();
            try
            {
                // A failed read leaves the list empty, and the button is then hidden below.
                DBadapter.Fill(DBdata);
                for (int i = 0; i < DBdata.Rows.Count; i++)
                {
                    int iResId = Convert.ToInt32(DBdata.Rows[i]["ResId"]);
                    int iFilterId = Convert.ToInt32(DBdata.Rows[i]["FilterId"]);
                    // For example, ResId 12 with FilterId 0 is stored as 12.0. GotoDFFilter then
                    // selects node 12 without applying a filter.
                    m_ayDFResId.Add(string.Format("{0}.{1}", iResId, iFilterId));
                }
            }
            catch (Exception ex)
            {
                string sMsg = ex.Message;
            }

            if (m_ayDFResId.Count > 0)
            {
                if (bActive)
                {
                    // Needs DispTree to have run, because GotoDFFilter searches m_ayDataNode.
                    m_ActiveDFIndex = 0;
                    GotoDFFilter();
                }
                toolTip1.SetToolTip(btnPropPos, string.Format("当前属性：{0}", ActiveDFName));
                btnPropPos.Visible = true;
            }
            else
            {
                btnPropPos.Visible = false;
                toolTip1.SetToolTip(btnPropPos, "");
            }
        }

        #region   界面事件处理

        private void chkTree_CheckedChanged(object sender, EventArgs e)
        {
            // InitControl repeats this assignment so the panel matches the box's initial checked
            // state.
            sptCont1.Panel1Collapsed = !chkTree.Checked;
        }

        private void chkPicture_CheckedChanged(object sender, EventArgs e)
        {
            // The box starts unchecked, so the picture panel is hidden until the user checks it.
            sptCont2.Panel2Collapsed = !chkPicture.Checked;
        }
        #endregion

        /// 显示列表
        #region     //显示数据
        private void DispTree()
        {
            //绑定Tree
            OdbcDataAdapter Treeadapter = new OdbcDataAdapter("Select ID,FatherID,Name,TheType from ResTree Order By FatherID,Position", m_Connect);
            // Rows come sorted by FatherID and then Position. Roots (FatherID 0) come first and
            // siblings stay in Position order. Each node's Tag holds its ID, and TheType picks the
            // icon from imageList1.
            DataTable TreeData = new DataTable();
            // Caches the last parent found, so a run of siblings with the same FatherID skips the
            // backward search.
            TreeNode nodeFather = null;
            // Ends up as the last root added, which is expanded at the end.
            TreeNode nodeNextSel = null;
            List<TreeNode> TreeNodeList = new List<TreeNode>();
            // Pairs of (FatherID, node) for children whose parent had not been created yet.
            List<KeyValuePair<int, TreeNode>> ayLateNode = new List<KeyValuePair<int, TreeNode>>();
            // Rebuilt on each call, and filled alongside the tree.
            m_ayDataNode = new List<TreeNode>();
            try
            {
                Treeadapter.Fill(TreeData);
                for (int i = 0; i < TreeData.Rows.Count; i++)
                {
                    DataRow row = TreeData.Rows[i];
                    int ID = Convert.ToInt32(row["ID"]);
                    int FatherID = Convert.ToInt32(row["FatherID"]);
                    int iType = Convert.ToInt32(row["TheType"]);
                    TreeNode node = new TreeNode(row["Name"].ToString());
                    node.Tag = ID;
                    node.ImageIndex = iType;
                    node.SelectedImageIndex = iType;
                    // FatherID 0 marks a root.
                    if (FatherID == 0)
                    {
                        trvTree.Nodes.Add(node);
                        nodeNextSel = node;
                    }
                    else
                    {
                        // The search runs only when the FatherID differs from the cached parent's
                        // ID.
                        if (nodeFather == null || Convert.ToInt32(nodeFather.Tag) != FatherID)
                        {
                            nodeFather = null;
                            // The search runs backwards over nodes already created. A parent whose
                            // own row sorts later is not found yet: its child waits at the top level
                            // and is moved under it once all rows are read.
                            for (int j = TreeNodeList.Count - 1; j >= 0; j--)
                            {
                                if (Convert.ToInt32(TreeNodeList[j].Tag) == FatherID)
                                {
                                    nodeFather = TreeNodeList[j];
                                    break;
                                }
                            }
                        }
                        if (nodeFather != null)
                            nodeFather.Nodes.Add(node);
                        else
                        {
                            trvTree.Nodes.Add(node);
                            ayLateNode.Add(new KeyValuePair<int, TreeNode>(FatherID, node));
                        }
                    }
                    TreeNodeList.Add(node);
                    // Types 0 and 1 are left out, so the node-name query, property locating and
                    // the result double-click never reach them.
                    if (iType > 1)
                        m_ayDataNode.Add(node);
                }
                // Second pass. For example, a row with ID 7 and FatherID 9 that comes before the
                // row for ID 9 is first placed at the top level and is moved under node 9 here.
                foreach (KeyValuePair<int, TreeNode> late in ayLateNode)
                {
                    // The parent is looked up among all created nodes. If no node has that ID, the
                    // child stays at the top level.
                    nodeFather = TreeNodeList.Find(n => Convert.ToInt32(n.Tag) == late.Key);
                    if (nodeFather != null)
                    {
                        trvTree.Nodes.Remove(late.Value);
                        nodeFather.Nodes.Add(late.Value);
                    }
                }
                if (nodeNextSel != null)
                    nodeNextSel.Expand();
            }
            catch (Exception ex)
            {
                string sMsg = ex.Message;
            }
        }
        /// <summary>
        /// 树选择后
        /// </summary>
        private void trvTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Any node can be selected, including types 0 and 1. Those usually have no
            // ResTablePrptys row, so GetComResData loads null data.
            TreeNode node = trvTree.SelectedNode;
            try
            {
                m_ActiveNodeResId = Convert.ToInt32(node.Tag);
                GetComResData(node.Text);
            }
            catch (Exception ex)
            {
                // A missing or non-numeric Tag, or a failure while loading, clears the active id
                // and disables the grid.
                m_ActiveNodeResId = 0;
                ctrlData.Enabled = false;
            }
        }
        /// <summary>
        /// Connection pieces for the selected resource's data source. GetComResData and
        /// GetComResDataFilter refresh them, and GetData reads them. m_sOracleHostName and
        /// m_sOracleDBName are set once by InitControl from ResDBConfig.
        /// </summary>
        string m_sDBHostName = "";
        string m_sOracleHostName = "";
        string m_sDBName = "";
        string m_sOracleDBName = "";
        string m_sDBUser = "";
        string m_sDBPWD = "";
        /// <summary>
        /// GetDBHostName resets this port to 1521 on every call, unless a Port entry gives another
        /// value.
        /// </summary>
        int m_iDBPort = 1521;
        /// <summary>
        /// 2 selects SqlClient, 3 selects Oracle, and any other value uses ODBC (1 retries with a
        /// built Access connection string). It is -1 after a lookup that found no row.
        /// </summary>
        int m_iTheType = 0;
        /// <summary>
        /// Starts as the resource's DBLink value. The Access retry, the Oracle branch and
        /// ConvertAccessSqlString overwrite it with the strings they build.
        /// </summary>
        string m_sDataConnect = "";
        /// <summary>
        /// The last query given to GetData, before any Oracle rewrite. It is passed on to
        /// ctrlData.Open.
        /// </summary>
        string m_sOpen = "";
        /// <summary>
        /// Name of the column holding picture bytes.
        /// </summary>
        string m_sPicField = "";
        public string PicField
        {
            get
            {
                // A stored value of 0 counts as having no picture column, so DispImage clears the
                // picture.
                if (m_sPicField != "0")
                    return m_sPicField;
                else
                    return "";
            }
        }
        public int TheType
        {
            get
            {
                return m_iTheType;
            }
        }
        /// <summary>
        /// Splits sOpen at its first lowercase from into a column list and a table part, and
        /// returns a nested top-20 query ordered by the first column. The keywords select and from
        /// are matched in lowercase only.
        /// </summary>
        string ConvertAccessSqlString(string sOpen)
        {
            string str = sOpen;
            //若为全字段则查询列名
            string fName = "";
            // With a '*' in the text, the column list gives no column name. The query is then run
            // once, and its first column name becomes the sort key.
            if (str.IndexOf("*") != -1)
            {
                DataTable dataTable = new DataTable();
                string str2 = str;
                int i = str2.IndexOf("select");
                str2.Insert(i + 7, " top 1 ");
                // Builds the Access ODBC string from DBName and, when they are set, user and
                // password; without a user it falls back to Admin. m_sDataConnect is overwritten
                // as a side effect.
                m_sDataConnect = "Driver={Microsoft Access Driver (*.mdb, *.accdb)};Dbq=" + m_sDBName;
                if (m_sDBUser.Length > 0)
                {
                    m_sDataConnect = m_sDataConnect + ";Uid=" + m_sDBUser + ";";
                }
                else
                {
                    m_sDataConnect = m_sDataConnect + ";Uid=Admin;";
                }
                if (m_sDBPWD.Length > 0)
                {
                    m_sDataConnect = m_sDataConnect + "Pwd=" + m_sDBPWD;
                }
                using (OdbcConnection conn = new OdbcConnection(m_sDataConnect))
                {
                    m_conn = conn;
                    m_conn.Open();
                    OdbcDataAdapter adapter = new OdbcDataAdapter(sOpen, m_conn);
                    adapter.Fill(dataTable);
                    m_conn.Close();
                    m_conn.Dispose();
                }

                // Only the first column name is taken. With no columns, fName stays empty and is
                // taken from the column list below.
                foreach (object obj in dataTable.Columns)
                {
                    fName = dataTable.Columns[0].ColumnName;
                    break;
                }
            }
            // Worked example: select a,b from T gives a table part of T, a column list of a,b and
            // a sort key of a. The result is select * from (select top 20 * from (select top 20
            // a,b from T order by a)order by a desc)order by a.
            int index = str.IndexOf("from");
            index += 4;
            string tName = str.Substring(index);
            tName = tName.Trim();
            str = str.Remove(index);
            str = str.Trim();
            // str now ends with the keyword itself, so finding from again and cutting there
            // removes it.
            index = str.IndexOf("from");
            str = str.Remove(index);
            index = str.IndexOf("select");
            // The offset of 7 skips select and the character after it.
            str = str.Substring(index+7);
            str = str.Trim();
            // Without a looked-up name, the text before the first comma of the column list is
            // used; a list with no comma is used whole.
            if (fName == "")
            {
                int x = str.IndexOf(",");
                if (x != -1)
                {
                    fName = str.Remove(x);
                }
                else
                {
                    fName = str;
                }
            }
            return string.Format("select * from (select top 20 * from (select top 20 {0} from {1} order by {2})order by {2} desc)order by {2}", str, tName, fName);
        }
        string ConvertOracleSqlString(string sOpen)
        {
            // Keeps the column list and caps the result at 20 rows using ROWNUM. Keywords are
            // found in any case, and the table part is everything after the first "from".
            string str = sOpen;
            int index = str.IndexOf("from", StringComparison.OrdinalIgnoreCase);
            index += 4;
            string tName = str.Substring(index);
            tName = tName.Trim();
            str = str.Remove(index);
            str = str.Trim();
            index = str.IndexOf("from", StringComparison.OrdinalIgnoreCase);
            str = str.Remove(index);
            // Skips the six-letter keyword and the character after it.
            index = str.IndexOf("select", StringComparison.OrdinalIgnoreCase);
            str = str.Substring(index + 7);
            str = str.Trim();
            // An Order by stays last, and the query's own where condition joins the row cap.
            string sCond = "", sOrder = "";
            index = tName.IndexOf("order by", StringComparison.OrdinalIgnoreCase);
            if (index >= 0)
            {
                sOrder = " " + tName.Substring(index);
                tName = tName.Remove(index).Trim();
            }
            index = tName.IndexOf(" where ", StringComparison.OrdinalIgnoreCase);
            if (index >= 0)
            {
                sCond = " and (" + tName.Substring(index + 7).Trim() + ")";
                tName = tName.Remove(index).Trim();
            }
            // Oracle does not accept a bare * next to another select item such as ROWNUM, so it is
            // qualified with the table name. For example, select * from EMP gives ROWNUM as
            // 序号,EMP.* from EMP.
            if (str == "*")  //全部记录
                str = tName + "." + str;
            // For example, "select a,b from T where c=1 Order by a" becomes "select * from (select
            // ROWNUM as 序号,a,b from T where ROWNUM<=20 and (c=1) Order by a) table_alias WHERE
            // table_alias.序号>=0".
            return string.Format("select * from (select ROWNUM as 序号,{0} from {1} where ROWNUM<=20{2}{3}) table_alias WHERE table_alias.序号>=0", str, tName, sCond, sOrder);
        }
        /// <summary>
        /// Runs sOpen on the current resource's data source, chosen by m_iTheType, and returns a
        /// table that is never null. On failure the table may be empty or partly filled, and sError
        /// carries the message. Types 1 and 3 get a second attempt.
        /// </summary>
        DataTable GetData(string sOpen, out string sError)
        {
            DataTable data = new DataTable();
            bool bError = false;
            // Keeps the caller's text, so ctrlData receives the query before any Oracle rewrite.
            m_sOpen = sOpen;
            sError = "";
            try
            {
                if (m_iTheType == 2)
                {
                    // For SQL Server, DBLink is used directly as the connection string.
                    SqlDataAdapter sqlAdapter = new SqlDataAdapter(sOpen, m_sDataConnect);
                    sqlAdapter.Fill(data);
                }
                else if (m_iTheType == 3)
                {
                    m_sOpen = sOpen;
                    sOpen = ConvertOracleSqlString(sOpen);
                    // The host and service name come from InitControl's ResDBConfig row. The user
                    // and password come from the resource row read just before this call. Storing
                    // the string in m_sDataConnect lets the retry and ctrlData use it.
                    string conStr = string.Format("Data Source=(DESCRIPTION = (ADDRESS_LIST = (ADDRESS = (PROTOCOL = TCP)(HOST = {0})(PORT = {1})))(CONNECT_DATA = (SERVICE_NAME = {2})));User Id = {3}; Password = {4}", m_sOracleHostName, m_iDBPort, m_sOracleDBName, m_sDBUser, m_sDBPWD);
                    m_sDataConnect = conStr;

                    using (OracleConnection conn = new OracleConnection(conStr))
                    {
                        conn.Open();
                        OracleCommand cmd = conn.CreateCommand();
                        cmd.CommandText = sOpen;
                        using (OracleDataReader reader = cmd.ExecuteReader())
                        {
                            data.Load(reader);
                        }
                    }
                }
                else
                {
                    m_sOpen = sOpen;
                    // For other types, DBLink is used as an ODBC connection string.
                    using (OdbcConnection conn = new OdbcConnection(m_sDataConnect))
                    {
                        m_conn = conn;
                        m_conn.Open();
                        OdbcDataAdapter adapter = new OdbcDataAdapter(sOpen, m_conn);
                        adapter.Fill(data);
                        m_conn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                bError = true;
            }
            // If the DBLink attempt fails for type 1, the query is retried with an Access driver
            // string built from DBName. For example, DBName C:\d.mdb with no user and password x
            // gives Driver={...};Dbq=C:\d.mdb;Uid=Admin;Pwd=x.
            if (bError && m_iTheType == 1)
            {
                // Cleared before the retry, so a successful retry returns no error text.
                sError = "";
                m_sDataConnect = "Driver={Microsoft Access Driver (*.mdb, *.accdb)};Dbq=" + m_sDBName;
                if (m_sDBUser.Length > 0)
                {
                    m_sDataConnect = m_sDataConnect + ";Uid=" + m_sDBUser + ";";
                }
                else
                {
                    m_sDataConnect = m_sDataConnect + ";Uid=Admin;";
                }
                if (m_sDBPWD.Length > 0)
                {
                    m_sDataConnect = m_sDataConnect + "Pwd=" + m_sDBPWD;
                }
                try
                {
                    using (OdbcConnection conn = new OdbcConnection(m_sDataConnect))
                    {
                        m_conn = conn;
                        m_conn.Open();
                        OdbcDataAdapter adapter = new OdbcDataAdapter(sOpen, m_conn);
                        adapter.Fill(data);
                        m_conn.Close();
                    }
                }
                catch (Exception ex)
                {
                    sError = ex.Message;
                    bError = true;
                }
            }
            else if (bError && m_iTheType == 3)
            {
                // The Oracle retry uses an adapter with the already rewritten query and the
                // connection string built above.
                try
                {
                    OracleDataAdapter adapter = new OracleDataAdapter(sOpen, m_sDataConnect);
                    adapter.Fill(data);
                    bError = false;
                }
                catch (Exception ex)
                {
                    sError = ex.Message;
                    bError = true;
                }
            }
            return data;
        }
        /// <summary>
        /// Reads a host description of the form IP=dbhost;Port=1522 into a host of dbhost and a
        /// port of 1522. Without a ';' past position 0, the whole value is the host. Names are
        /// compared without regard to case, and unknown pairs are ignored.
        /// </summary>
        void GetDBHostName(string sValue)
        {
            m_sDBHostName = sValue;
            m_iDBPort = 1521;
            int iPos = sValue.IndexOf(';');
            // A value such as dbhost;x has no pair with an '=', so the host stays the whole
            // string.
            if (iPos > 0)
            {
                string[] ayDBName = sValue.Split(new char[] { ';' });
                string sName, sValue1;
                for (int i = 0; i < ayDBName.Length; i++)
                {
                    iPos = ayDBName[i].IndexOf('=');
                    if (iPos > 0)
                    {
                        sName = ayDBName[i].Substring(0, iPos);
                        sValue1 = ayDBName[i].Substring(iPos + 1);
                        if (string.Compare(sName, "IP", true) == 0)
                        {
                            m_sDBHostName = sValue1;
                        }
                        else if (string.Compare(sName, "Port", true) == 0)
                        {
                            // iPos is reused as the out value. A port that myUtil.isInteger
                            // rejects keeps 1521.
                            if (myUtil.isInteger(sValue1, out iPos))
                            {
                                m_iDBPort = iPos;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reads the resource's table row joined with its database row from the configuration
        /// database. It stores the connection pieces in the shared fields, builds the data query
        /// and runs it through GetData. It returns null when the lookup fails or finds no row.
        /// </summary>
        public DataTable GetComResData(int nResId, out string sError)
        {
            sError = "";
            string str;
            DataTable data = null;
            str = string.Format("SELECT ResTablePrptys.ResID, ResTablePrptys.DBID, ResTablePrptys.TableType, ResTablePrptys.SourceFilterID, ResTablePrptys.Name, ResTablePrptys.LinkTable, ResTablePrptys.Fields, ResTablePrptys.OrderFields, ResTablePrptys.PicField,ResTablePrptys.TagStr,ResTablePrptys.TableType, ResDBPrptys.DBLink, ResDBPrptys.TheType, ResDBPrptys.DBName, ResDBPrptys.DBUser, ResDBPrptys.DBPWD,ResDBPrptys.TagStr As DBHostName FROM ResTablePrptys INNER JOIN ResDBPrptys ON ResTablePrptys.DBID = ResDBPrptys.ResID where ResTablePrptys.ResID={0}", nResId);
            OdbcDataAdapter dbadapter = new OdbcDataAdapter(str, m_Connect);
            DataTable dbdata = new DataTable();
            // Reset first, so a lookup that finds nothing leaves type -1 and an empty connection,
            // not values from the previous resource.
            m_sPicField = "";
            m_sDataConnect = "";
            m_iTheType = -1;
            try
            {
                // An empty query text after the lookup means GetData is skipped and null is
                // returned.
                str = "";
                dbadapter.Fill(dbdata);
                if (dbdata.Rows.Count > 0)
                {
                    DataRow row = dbdata.Rows[0];
                    string tName = row["Name"].ToString();
                    string fds = row["Fields"].ToString();
                    int iTableType = Convert.ToInt32(row["TableType"]);
                    string options,
                        sTagStr = row["TagStr"].ToString();
                    options = row["OrderFields"].ToString();
                    m_sPicField = row["PicField"].ToString();
                    m_sDataConnect = row["DBLink"].ToString();
                    m_iTheType = Convert.ToInt32(row["TheType"]);
                    m_sDBName = row["DBName"].ToString();
                    GetDBHostName(row["DBHostName"].ToString());
                    m_sDBUser = row["DBUser"].ToString();
                    m_sDBPWD = row["DBPWD"].ToString();
                    // A SQL-statement table keeps its whole query in TagStr. Otherwise a Fields
                    // value of * becomes a select from Name, and any other Fields value is taken
                    // as the complete query text.
                    if (iTableType == (int)en_ResTableType.SQLStmt)  //其他SQL查询
                    {
                        str = sTagStr;
                    }
                    else if (fds == "*")
                    {
                        str = string.Format("Select * from {0}", tName);
                    }
                    else
                    {
                        str = fds;
                    }
                    // For example, Fields * with Name Pipes and OrderFields Id gives Select * from
                    // Pipes Order by Id. An OrderFields value of * adds no ordering.
                    if (options.Length > 0 && options != "*")  //排序条件
                        str = str + " Order by " + options;
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message;
            }

            if (str.Length > 0)
            {
                data = GetData(str, out sError);
            }
            return data;
        }
        /// <summary>
        /// Builds the resource's query the same way as GetComResData, then applies a Filter row. A
        /// statement starting with select replaces the query, and any other statement is added as a
        /// condition. The result runs on the filter's own connection (SelDBLink, DBType); if that
        /// throws, it runs through GetData on the resource's connection.
        /// </summary>
        public DataTable GetComResDataFilter(int nResId, int nFilterId, out string sError)
        {
            sError = "";
            string str;
            DataTable data = null;
            str = string.Format("Select * from Filter where ID={0}", nFilterId);
            OdbcDataAdapter dbadapter = new OdbcDataAdapter(str, m_Connect);
            DataTable dbdata = new DataTable();
            DataRow row;
            int iDBType = 0;
            string sTName,
                sTField,
                sTOrder,
                sFilter;
            string sDataDBLink = "";
            try
            {
                dbadapter.Fill(dbdata);
                if (dbdata.Rows.Count == 0)
                    return GetComResData(nResId, out sError);
                row = dbdata.Rows[0];
                sFilter = row["SQLStatement"].ToString();
                sDataDBLink = row["SelDBLink"].ToString();
                iDBType = Convert.ToInt32(row["DBType"]);
                str = string.Format("SELECT ResTablePrptys.ResID, ResTablePrptys.DBID, ResTablePrptys.TableType, ResTablePrptys.SourceFilterID, ResTablePrptys.Name, ResTablePrptys.LinkTable, ResTablePrptys.Fields, ResTablePrptys.OrderFields, ResTablePrptys.PicField,ResTablePrptys.TagStr,ResTablePrptys.TableType, ResDBPrptys.DBLink, ResDBPrptys.TheType, ResDBPrptys.DBName, ResDBPrptys.DBUser, ResDBPrptys.DBPWD, ResDBPrptys.TagStr as DBHostName FROM ResTablePrptys INNER JOIN ResDBPrptys ON ResTablePrptys.DBID = ResDBPrptys.ResID where ResTablePrptys.ResID={0}", nResId);
                dbadapter = new OdbcDataAdapter(str, m_Connect);
                dbdata = new DataTable();
                dbadapter.Fill(dbdata);
                string sTagStr;
                if (dbdata.Rows.Count > 0)
                {
                    row = dbdata.Rows[0];
                    sTName = row["Name"].ToString();
                    sTField = row["Fields"].ToString();
                    sTagStr = row["TagStr"].ToString();
                    int iTableType = Convert.ToInt32(row["TableType"]);
                    sTOrder = row["OrderFields"].ToString();
                    m_sPicField = row["PicField"].ToString();
                    m_sDataConnect = row["DBLink"].ToString();
                    m_iTheType = Convert.ToInt32(row["TheType"]);
                    GetDBHostName( row["DBHostName"].ToString());
                    m_sDBName = row["DBName"].ToString();
                    m_sDBUser = row["DBUser"].ToString();
                    m_sDBPWD = row["DBPWD"].ToString();
                    if (iTableType == (int)en_ResTableType.SQLStmt)  //其他SQL查询
                    {
                        str = sTagStr;
                    }
                    else if (sTField == "*")
                    {
                        str = string.Format("Select * from {0}", sTName);
                    }
                    else
                    {
                        str = sTField;
                    }
                    if (sTOrder.Length > 0 && sTOrder != "*")  //排序条件
                        str = str + " Order by " + sTOrder;



                    // Matches only when the statement begins with select, in any case, with no
                    // leading spaces.
                    if (sFilter.IndexOf("Select", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        str = sFilter;
                    }
                    else
                    {
                        // Example: Select * from T where a=1 Order by b with the filter c=2 gives
                        // Select * from T where a=1  And c=2 Order by b. A query with no where,
                        // Select * from T, gives Select * from T where c=2.
                        int pos = str.IndexOf("Order By", StringComparison.InvariantCultureIgnoreCase);
                        string tmpQuery;
                        string tmpOption = "";
                        // pos must be above 0, so an Order By at the very start is not split off.
                        if (pos > 0)
                        {
                            tmpQuery = str.Substring(0, pos);
                            tmpOption = str.Substring(pos);
                        }
                        else
                        {
                            tmpQuery = str;
                        }
                        // The where test is a plain substring search without regard to case.
                        if (tmpQuery.IndexOf("where", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            str = tmpQuery + " And " + sFilter;
                        }
                        else
                        {
                            str = tmpQuery + " where " + sFilter;
                        }
                        if (tmpOption.Length > 0)
                        {
                            str = str + " " + tmpOption;
                        }
                    }
                }
                else
                {
                    // A missing resource row means nothing runs and null is returned.
                    str = "";
                }
            }
            catch (Exception ex)
            {
                // The lookup query must not be run against the data connection below.
                str = "";
                sError = ex.Message;
            }
            //////////查询
            if (str.Length > 0)
            {
                try
                {
                    // Once a query runs, the method returns a table rather than null, even if it
                    // is empty.
                    data = new DataTable();
                    // DBType 2 uses SqlClient, 3 uses Oracle, and anything else uses ODBC, each
                    // with SelDBLink used as given.
                    if (iDBType == 2)
                    {
                        SqlDataAdapter sqlAdapter = new SqlDataAdapter(str, sDataDBLink);
                        sqlAdapter.Fill(data);

                    }
                    else if(iDBType == 3)
                    {
                        OracleDataAdapter oraAdapter = new OracleDataAdapter(str, sDataDBLink);
                        oraAdapter.Fill(data);
                    }
                    else
                    {
                        dbadapter = new OdbcDataAdapter(str, sDataDBLink);
                        dbadapter.Fill(data);
                    }
                }
                catch (Exception ex)
                {
                    // The fallback uses the resource row's type and connection. For type 3,
                    // GetData also caps the result at 20 rows.
                    data = GetData(str, out sError);
                }
            }
            return data;
        }
        #endregion

        /// <summary>
        /// Loads the active node's data and passes the connection state set by GetComResData(int)
        /// to ctrlData. That call must come before the property copies. Errors are ignored and the
        /// grid is enabled even when the data is null.
        /// </summary>
        private void GetComResData(string sTitle)
        {
            string sError;
            DataTable data = GetComResData(m_ActiveNodeResId, out sError);
            ctrlData.TableTitle = sTitle;
            ctrlData.Enabled = true;
            ctrlData.TheType = m_iTheType;
            ctrlData.Open = m_sOpen;
            ctrlData.DataConnection = m_sDataConnect;
            ctrlData.IsQuery = false;
            ctrlData.Data = data;
            ctrlData.GotoPage(0,0,0);
        }

        private void GetComResDataFilter(string sTitle, int iFilterId)
        {
            string sError;
            // Unlike the unfiltered load, TheType, Open and DataConnection on ctrlData are not
            // updated here. They keep the values from the last unfiltered load.
            DataTable data = GetComResDataFilter(m_ActiveNodeResId, iFilterId, out sError);
            // An empty or missing result disables the grid and leaves the previous data in it.
            if (data != null && data.Rows.Count > 0)
            {
                ctrlData.TableTitle = sTitle;
                ctrlData.Enabled = true;
                ctrlData.Data = data;
                ctrlData.GotoPage(0,0,0);
            }
            else
                ctrlData.Enabled = false;

        }

        #region 图片显示



        //显示图标
        private void DispImage()
        {
            // Shows the picture stored in PicField of the current row. A missing field, a null
            // value or anything that cannot be decoded as an image clears the picture box. The
            // picture shown so far is released, as every branch below replaces it.
            if (ctrlImage.Image != null)
                ctrlImage.Image.Dispose();
            // An empty PicField covers both an empty column name and the stored value 0.
            if (PicField.Length > 0)
            {
                try
                {
                    DataRow dataRow = ctrlData.CurrentDataRow;
                    // A null current row, for example with no rows loaded, clears the picture.
                    if (dataRow != null)
                    {
                        if (!Convert.IsDBNull(dataRow[PicField]))
                        {
                            // The cast expects raw bytes. A value of another type throws and ends
                            // up in the catch, which clears the picture.
                            byte[] bytes = (byte[])dataRow[PicField];
                            MemoryStream stream = new MemoryStream(bytes);
                            // The image is copied, so it no longer needs the stream.
                            using (Image image = Image.FromStream(stream))
                                ctrlImage.Image = new Bitmap(image);
                            // The stream is closed after the image has been copied into a new
                            // Bitmap.
                            stream.Close();
                            ctrlImage.Enabled = true;
                        }
                        else
                        {
                            ctrlImage.Image = null;
                            ctrlImage.Enabled = false;
                        }
                    }
                    else
                    {
                        ctrlImage.Image = null;
                        ctrlImage.Enabled = false;
                    }
                }
                catch (Exception ex)
                {
                    ctrlImage.Image = null;
                    ctrlImage.Enabled = false;
                    string sMsg = ex.Message;
                }
            }
            else
            {
                ctrlImage.Image = null;
                ctrlImage.Enabled = false;
            }
        }
        #endregion

        private void ctrlData_DataRowIndexChanged(object sender, EventArgs e)
        {
            DispImage();
        }


        /// <summary>
        /// Builds the result strings for the picked cell and row, adding return-field names mapped
        /// in ResTblFilData. It writes them to the registry when a window handle is set and then
        /// raises DataSelected. It expects ctrlData to have a current row and column.
        /// </summary>
        private void ctrlData_DataSelected(object sender, EventArgs e)
        {
            DataRow currentRow = ctrlData.CurrentDataRow;
            bool fullRowSelect = ctrlData.FullRowSelect;
            string currentColumnName = ctrlData.CurrentColumnName;


            // Cleared first, so a failure part-way leaves no stale result from an earlier pick.
            m_ResCellResult = "";
            m_ResFullResult = "";
            m_ResFullRowSelected = false;
            //查询字段
            OdbcDataAdapter adapter = new OdbcDataAdapter("Select DataField,ReturnField from ResTblFilData where ResId=" + m_ActiveNodeResId.ToString(), m_Connect);
            DataTable dataTable = new DataTable();
            try
            {
                adapter.Fill(dataTable);
            }
            catch (Exception ex)
            {
                dataTable = null;
            }
            string fieldValue = Convert.IsDBNull(currentRow[currentColumnName]) ? "" : currentRow[currentColumnName].ToString();
            if (dataTable != null)
            {
                string returnField = "";
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    DataRow row = dataTable.Rows[i];
                    string iColName = row["DataField"].ToString();
                    string iTagColName = row["ReturnField"].ToString();
                    // Names are matched without regard to case, and an entry mapping a column to
                    // itself is skipped. For example, rows Code→Spec, Code→Size and Code→Code with
                    // the value A12 give Code#Spec#Size=A12.
                    if (string.Compare(iColName, currentColumnName, true) == 0 && string.Compare(iColName, iTagColName, true) != 0)
                    {
                        if (returnField == "")
                            returnField = iTagColName;
                        else
                            returnField = returnField + "#" + iTagColName;
                    }
                }
                if (returnField.Length > 0)
                {
                    currentColumnName = currentColumnName + "#" + returnField;
                }
            }
            m_ResCellResult = string.Format("{0}={1}", currentColumnName, fieldValue);

            string sFullSel;
            // The row counts as fully picked when the grid is in full-row mode or exactly one row
            // is selected. The flag is also written to the registry as 1 or 0.
            if (fullRowSelect || ctrlData.SelectedRows.Count == 1)
            {
                sFullSel = "1";
                m_ResFullRowSelected = true;
            }
            else
            {
                sFullSel = "0";
                m_ResFullRowSelected = false;
            }
            // Columns follow table order, and each name gets the same '#' mapping as the cell. For
            // example, Code=A12 and Name=Pipe give Code=A12|Name=Pipe.
            for (int i = 0; i < currentRow.Table.Columns.Count; i++)
            {
                string curentName = currentRow.Table.Columns[i].ColumnName;

                fieldValue = Convert.IsDBNull(currentRow[curentName]) ? "" : currentRow[curentName].ToString();
                if (dataTable != null)
                {
                    string returnField = "";
                    for (int j = 0; j < dataTable.Rows.Count; j++)
                    {
                        DataRow row = dataTable.Rows[j];
                        string iColName = row["DataField"].ToString();
                        string iTagColName = row["ReturnField"].ToString();
                        if (string.Compare(iColName, curentName, true) == 0 && string.Compare(iColName, iTagColName, true) != 0)
                        {
                            if (returnField == "")
                                returnField = iTagColName;
                            else
                                returnField = returnField + "#" + iTagColName;
                        }
                    }
                    if (returnField.Length > 0)
                    {
                        curentName = curentName + "#" + returnField;
                    }
                }
                // Only the first value is trimmed. Later values are joined as they are.
                if (m_ResFullResult.Length == 0)
                {
                    m_ResFullResult = string.Format("{0}={1}", curentName, fieldValue.Trim());
                }
                else
                {
                    m_ResFullResult = m_ResFullResult + "|" + string.Format("{0}={1}", curentName, fieldValue);
                }
            }
            // With no window handle set, the registry is left alone, but the event below is still
            // raised.
            if (m_MainWindowHandle != 0)
            {
                try
                {
                    // Opens the key for writing and creates it when it does not exist yet.
                    RegistryKey regLogin = Registry.CurrentUser.OpenSubKey(RegistPath, true) ?? Registry.CurrentUser.CreateSubKey(RegistPath);
                    if (regLogin != null)
                    {
                        regLogin.SetValue("Res_CellResult", m_ResCellResult);
                        regLogin.SetValue("Res_FullRowSelected", sFullSel);
                        regLogin.SetValue("Res_FullRow", m_ResFullResult);
                        // Res_AcceptState 1 and the handle are written together with the results.
                        // CheckHandle reads the same handle value back.
                        regLogin.SetValue("Res_AcceptState", "1");
                        regLogin.SetValue("Res_MainWindowHandle", m_MainWindowHandle.ToString());
                        regLogin.Close();
                    }
                }
                catch (Exception ex)
                {
                    // A registry failure is swallowed, and DataSelected is still raised.
                    string sMsg = ex.Message;
                }
            }
            try
            {
                DataSelected(this, new EventArgs());
            }
            catch (Exception ex)
            {
            }
        }

        private void ctrlData_OnFullWindow(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Reloads the selected node the same way trvTree_AfterSelect does. With no node selected,
        /// the null access is caught and the grid is disabled.
        /// </summary>
        private void ctrlData_RefreshData(object sender, EventArgs e)
        {
            TreeNode node = trvTree.SelectedNode;
            try
            {
                m_ActiveNodeResId = Convert.ToInt32(node.Tag);
                GetComResData(node.Text);
            }
            catch (Exception ex)
            {
                m_ActiveNodeResId = 0;
                ctrlData.Enabled = false;
            }
        }
        private void ctrlData_OnResDataFilter(object sender, EventArgs e)
        {
            // Passes the active resource id and the configuration connection string to
            // dlgDataResFilter. On OK, its m_FilterId is applied under the current grid title.
            dlgDataResFilter dlg = new dlgDataResFilter();
            dlg.m_ResId = m_ActiveNodeResId;
            dlg.m_Connect = m_Connect;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                int iFilterId = dlg.m_FilterId;
                GetComResDataFilter(ctrlData.TableTitle, iFilterId);
            }
        }

        #region 查询设置
        //资源查询设置
        List<string> m_ayPromptResData = new List<string>();

        private void btnRemoveField_Click(object sender, EventArgs e)
        {
            // Only the focused item is removed.
            ListViewItem item = lstQueryField.FocusedItem;
            if (item != null)
            {
                lstQueryField.Items.Remove(item);
                if (lstQueryField.Items.Count > 0)
                {
                    // The last remaining item gets focus and selection. This raises
                    // lstQueryField_SelectedIndexChanged, which loads its text into txtFieldName.
                    item = lstQueryField.Items[lstQueryField.Items.Count - 1];
                    item.Focused = true;
                    item.Selected = true;
                    lstQueryField.FocusedItem = item;
                }
            }
        }

        private void btnAddField_Click(object sender, EventArgs e)
        {
            // Adds a placeholder name. Focus comes before selection, so the selection change loads
            // the placeholder into the text box ready for editing.
            ListViewItem item = new ListViewItem("字段名称");
            lstQueryField.Items.Add(item);
            item.Focused = true;
            item.Selected = true;
            item.EnsureVisible();
        }

        private void lstQueryField_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListViewItem item = lstQueryField.FocusedItem;
            if (item != null)
            {
                txtFieldName.Text = item.Text;
                // Selects the whole text, so typing replaces it. The edits flow back through
                // txtFieldName_TextChanged.
                txtFieldName.Select(0, txtFieldName.Text.Length);
                txtFieldName.Focus();
            }
        }

        private void txtFieldName_TextChanged(object sender, EventArgs e)
        {
            ListViewItem item = lstQueryField.FocusedItem;
            // Keeps the focused list item in step with each keystroke. Without a focused item,
            // typing changes nothing.
            if (item != null)
                item.Text = txtFieldName.Text;
        }

        private void btnResQuery_Click(object sender, EventArgs e)
        {
            lstQueryResult.Items.Clear();
            // Tab 0 searches node names, tab 1 searches column names across all tables, and tab 2
            // lists tables filtered under a property. The results are cleared first.
            switch (tabQuery.SelectedIndex)
            {
                case 0:
                    QueryNode();
                    break;
                case 1:
                    QueryRes();
                    break;
                case 2:
                    QueryProp();
                    break;
            }
            if (lstQueryResult.Items.Count > 0)
            {
                lstQueryResult.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
            }
        }


        /// <summary>
        /// Checks every data node against the entered text. Contains and exact match ignore case,
        /// while starts-with and ends-with compare with case. For example, Main Pipe matches pipe
        /// as contains but not as ends-with.
        /// </summary>
        void QueryNode()
        {
            ListViewItem item;
            int i;
            bool bFind = false;
            string sFind = txtNodeName.Text.Trim();
            // Blank text, after trimming, runs no search and leaves the list empty.
            if (sFind.Length == 0) return;
            string sName;
            TreeNode tnode;
            int sLen = sFind.Length;
            for (i = 0; i < m_ayDataNode.Count; i++)
            {
                tnode = m_ayDataNode[i];
                sName = tnode.Text;
                bFind = false;
                if (rdLike.Checked)
                {
                    if (sName.IndexOf(sFind, StringComparison.InvariantCultureIgnoreCase) >= 0)
                        bFind = true;
                }
                else if (rdFix.Checked)
                {
                    if (string.Compare(sName, sFind, true) == 0)
                        bFind = true;
                }
                else if (rdHead.Checked)
                {
                    // The length check keeps Substring from throwing on names shorter than the
                    // search text.
                    if (sName.Length >= sLen)
                    {
                        if (string.Compare(sName.Substring(0, sLen), sFind) == 0)
                            bFind = true;
                    }
                }
                else if (rdLast.Checked)
                {
                    if (sName.Length >= sLen)
                    {
                        if (string.Compare(sName.Substring(sName.Length - sLen), sFind) == 0)
                            bFind = true;
                    }
                }
                if (bFind)
                {
                    item = new ListViewItem(sName);
                    // The Tag carries the ResId that lstQueryResult_DoubleClick uses to find the
                    // node.
                    item.Tag = tnode.Tag;
                    lstQueryResult.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Returns the column names of sOpen's result, read from the reader once it has a first
        /// row, so a query with no rows, or an error, gives an empty list. SQL Server uses
        /// sDataConnect as given. Oracle builds its string from the shared fields rather than the
        /// parameters, and other types build an Access string from the parameters.
        /// </summary>
        List<string> GetResDataTableFields(string sOpen, string sDataConnect, string sDBName, string sDBUser, string sDBPWD, int iTheType)
        {
            List<string> ayFields = new List<string>();
            int i;
            string sFieldName;
            if (iTheType == 2)  //SQL SERVER数据库类型
            {
                using (SqlConnection conn = new SqlConnection(sDataConnect))
                {
                    SqlCommand cmd = new SqlCommand(sOpen, conn);
                    try
                    {
                        conn.Open();
                        SqlDataReader reader = cmd.ExecuteReader();
                        if (reader.Read())
                        {
                            for (i = 0; i < reader.FieldCount; i++)
                            {
                                sFieldName = reader.GetName(i);
                                ayFields.Add(sFieldName);
                            }
                            reader.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        // The message only overwrites the local parameter, so the caller just sees
                        // an empty list.
                        sOpen = ex.Message;
                    }
                    finally
                    {
                        conn.Close();
                        conn.Dispose();
                    }
                }
                return ayFields;
            }
            else if (iTheType == 3)  //ORALCE数据库类型
            {
                OracleConnection conn = new OracleConnection(string.Format("Data Source=(DESCRIPTION = (ADDRESS_LIST = (ADDRESS = (PROTOCOL = TCP)(HOST = {0})(PORT = {1})))(CONNECT_DATA = (SERVICE_NAME = {2})));User Id = {3}; Password = {4};PROMOTABLE TRANSACTION=LOCAL", m_sDBHostName, m_iDBPort, m_sDBName, m_sDBUser, m_sDBPWD));
                OracleCommand cmd = new OracleCommand(sOpen, conn);
                try
                {
                    conn.Open();
                    OracleDataReader reader = cmd.ExecuteReader();
                    if (reader.Read())
                    {
                        for (i = 0; i < reader.FieldCount; i++)
                        {
                            sFieldName = reader.GetName(i);
                            ayFields.Add(sFieldName);
                        }
                        reader.Close();
                    }
                }
                catch (Exception ex)
                {
                    sOpen = ex.Message;
                }
                finally
                {
                    conn.Close();
                    conn.Dispose();
                }
                return ayFields;
            }
            // The passed connection string is replaced by one built from the database name, user
            // (Admin by default) and password.
            sDataConnect = "Driver={Microsoft Access Driver (*.mdb, *.accdb)};Dbq=" + sDBName;
            if (sDBUser.Length > 0)
            {
                sDataConnect = sDataConnect + ";Uid=" + sDBUser + ";";
            }
            else
            {
                sDataConnect = sDataConnect + ";Uid=Admin;";
            }
            if (sDBPWD.Length > 0)
            {
                sDataConnect = sDataConnect + "Pwd=" + sDBPWD;
            }
            OdbcConnection Odbcconn = new OdbcConnection(sDataConnect);
            OdbcCommand Odbccmd = new OdbcCommand(sOpen, Odbcconn);
            try
            {
                Odbcconn.Open();
                OdbcDataReader reader = Odbccmd.ExecuteReader();
                if (reader.Read())
                {
                    for (i = 0; i < reader.FieldCount; i++)
                    {
                        sFieldName = reader.GetName(i);
                        ayFields.Add(sFieldName);
                    }
                    reader.Close();
                }
            }
            catch (Exception ex)
            {

            }
            finally
            {
                Odbcconn.Close();
                Odbcconn.Dispose();
            }
            return ayFields;
        }

        /// <summary>
        /// For each data source in ResDBPrptys, opens one connection of the matching kind. It then
        /// runs each of that source's tables and keeps a table when any column name contains any
        /// search term, ignoring case. Any exception ends the whole scan and keeps the results
        /// found so far.
        /// </summary>
        void QueryRes()
        {
            ListViewItem item;
            int i, j, k, ik, iResId;
            bool bFind = false;
            List<string> ayFind = new List<string>();
            for (i = 0; i < lstQueryField.Items.Count; i++)
            {
                item = lstQueryField.Items[i];
                ayFind.Add(item.Text);
            }
            // With no terms, it returns before the button or progress bar are touched.
            if (ayFind.Count == 0) return;
            string str;
            OdbcDataAdapter dbadapter;
            DataTable dbdata, dData = new DataTable();
            string sDBLink, sTName, sField, sDBName, sDBUser, sDBPWD;
            int iTheType, iCount;
            SqlConnection sqlConn = new SqlConnection();
            SqlCommand sqlCmd = null;
            SqlDataReader sqlReader;
            OracleConnection oraConn = new OracleConnection();
            OracleCommand oraCmd = null;
            OracleDataReader oraReader;
            OdbcConnection OdbcConn = new OdbcConnection();
            OdbcCommand odbcCmd = null;
            iCount = 0;
            btnResQuery.Enabled = false;
            prgBar.Visible = true;
            // The bar's maximum is the number of data nodes. The table count can differ, so the
            // value is only set while it stays below the maximum.
            prgBar.Maximum = m_ayDataNode.Count;
            prgBar.Value = 0;
            try
            {
                dbadapter = new OdbcDataAdapter("Select * from ResDBPrptys Order By ResID", m_Connect);
                dData = new DataTable();
                dbadapter.Fill(dData);
                for (ik = 0; ik < dData.Rows.Count; ik++)
                {
                    DataRow row = dData.Rows[ik];
                    iResId = Convert.ToInt32(row["ResID"]);
                    sDBLink = row["DBLink"].ToString();
                    iTheType = Convert.ToInt32(row["TheType"]);
                    sDBName = row["DBName"].ToString();
                    sDBUser = row["DBUser"].ToString();
                    sDBPWD = row["DBPWD"].ToString();
                    str = string.Format("Select * from ResTablePrptys where DBID={0}", iResId);
                    // The same adapter is reused for each source's table list by changing its
                    // command text.
                    dbadapter.SelectCommand.CommandText = str;
                    dbdata = new DataTable();
                    dbadapter.Fill(dbdata);
                    if (dbdata.Rows.Count > 0)
                    {
                        // Each connection object is reused across sources. A connection string can
                        // only be changed while the connection is closed, so it is closed first
                        // when open.
                        if (iTheType == 2)
                        {
                            if (sqlConn.State == ConnectionState.Open) sqlConn.Close();
                            sqlConn.ConnectionString = sDBLink;
                            sqlCmd = new SqlCommand("", sqlConn);
                            sqlConn.Open();
                        }
                        else if (iTheType == 3)
                        {
                            if (oraConn.State == ConnectionState.Open) oraConn.Close();
                            oraConn.ConnectionString = sDBLink;
                            oraCmd = new OracleCommand("", oraConn);
                            oraConn.Open();
                        }
                        else
                        {
                            // For ODBC sources, DBLink is replaced by an Access string built from
                            // the database name and credentials.
                            sDBLink = "Driver={Microsoft Access Driver (*.mdb, *.accdb)};Dbq=" + sDBName;
                            if (sDBUser.Length > 0)
                            {
                                sDBLink = sDBLink + ";Uid=" + sDBUser + ";";
                            }
                            else
                            {
                                sDBLink = sDBLink + ";Uid=Admin;";
                            }
                            if (sDBPWD.Length > 0)
                            {
                                sDBLink = sDBLink + "Pwd=" + sDBPWD;
                            }
                            if (OdbcConn.State == ConnectionState.Open) OdbcConn.Close();
                            OdbcConn.ConnectionString = sDBLink;
                            odbcCmd = new OdbcCommand("", OdbcConn);
                            OdbcConn.Open();
                        }
                        for (i = 0; i < dbdata.Rows.Count; i++)
                        {
                            // Lets the window repaint the progress bar and handle input during the
                            // scan. The query button is disabled above so it cannot be clicked
                            // again meanwhile.
                            System.Windows.Forms.Application.DoEvents();
                            if (iCount < prgBar.Maximum)
                                prgBar.Value = iCount;
                            row = dbdata.Rows[i];
                            sTName = row["Name"].ToString();
                            iResId = Convert.ToInt32(row["ResID"]);
                            sField = row["Fields"].ToString();
                            // A Fields value of * becomes a select from the table name. Any other
                            // value is run as the complete query text.
                            if (sField == "*")  //查询所有字段，获取字段
                            {
                                str = string.Format("Select * from {0}", sTName);
                            }
                            else
                            {
                                str = sField;
                            }
                            bFind = false;
                            if (iTheType == 2)  //SQL SERVER数据库类型
                            {
                                sqlCmd.CommandText = str;
                                sqlReader = sqlCmd.ExecuteReader();
                                // Column names are checked only when the query returns at least
                                // one row. For example, the term dia with columns ID and PipeDia
                                // matches through PipeDia.
                                if (sqlReader.Read())
                                {
                                    for (j = 0; j < sqlReader.FieldCount; j++)
                                    {
                                        str = sqlReader.GetName(j);
                                        for (k = 0; k < ayFind.Count; k++)
                                        {
                                            if (str.IndexOf(ayFind[k], StringComparison.InvariantCultureIgnoreCase) >= 0)
                                            {
                                                bFind = true;
                                                break;
                                            }
                                        }
                                        if (bFind)
                                            break;
                                    }
                                }
                                sqlReader.Close();
                            }
                            else if (iTheType == 3)  //ORALCE数据库类型
                            {
                                oraCmd.CommandText = str;
                                oraReader = oraCmd.ExecuteReader();

                                if (oraReader.Read())
                                {
                                    for (j = 0; j < oraReader.FieldCount; j++)
                                    {
                                        str = oraReader.GetName(j);
                                        for (k = 0; k < ayFind.Count; k++)
                                        {
                                            if (str.IndexOf(ayFind[k], StringComparison.InvariantCultureIgnoreCase) >= 0)
                                            {
                                                bFind = true;
                                                break;
                                            }
                                        }
                                        if (bFind)
                                            break;
                                    }
                                }
                                oraReader.Close();
                            }
                            else
                            {
                                odbcCmd.CommandText = str;
                                OdbcDataReader reader = odbcCmd.ExecuteReader();
                                if (reader.Read())
                                {
                                    for (j = 0; j < reader.FieldCount; j++)
                                    {
                                        str = reader.GetName(j);
                                        for (k = 0; k < ayFind.Count; k++)
                                        {
                                            if (str.IndexOf(ayFind[k], StringComparison.InvariantCultureIgnoreCase) >= 0)
                                            {
                                                bFind = true;
                                                break;
                                            }
                                        }
                                        if (bFind)
                                            break;
                                    }
                                }
                                reader.Close();
                            }
                            if (bFind)
                            {
                                item = new ListViewItem(sTName);
                                item.Tag = iResId;
                                lstQueryResult.Items.Add(item);
                            }
                            // Counts scanned tables for the progress bar.
                            iCount++;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                string sMsg = ex.Message;
            }
            finally
            {
                // All three connections are closed, including ones that were never opened.
                OdbcConn.Close();
                OdbcConn.Dispose();
                sqlConn.Close();
                sqlConn.Dispose();
                oraConn.Close();
                oraConn.Dispose();
            }
            btnResQuery.Enabled = true;
            prgBar.Visible = false;
        }

        void QueryProp()
        {
            // Lists every table with a ResTableFilters row for the chosen name. A table with
            // several such rows appears once per row.
            string sDFName = cmbProp.Text;
            OdbcDataAdapter DBadapter = new OdbcDataAdapter("SELECT ResTablePrptys.ResID, ResTablePrptys.Name, ResTableFilters.DFName FROM ResTablePrptys INNER JOIN ResTableFilters ON ResTablePrptys.ResID = ResTableFilters.ResID where DFName = ?", m_Connect);
            DBadapter.SelectCommand.Parameters.AddWithValue("@DFName", sDFName);
            DataTable DBdata = new DataTable();
            try
            {
                DBadapter.Fill(DBdata);
                for (int i = 0; i < DBdata.Rows.Count; i++)
                {
                    ListViewItem item = new ListViewItem(DBdata.Rows[i]["Name"].ToString());
                    // The ResID in the Tag lets a double-click select the table in the tree.
                    item.Tag = Convert.ToInt32(DBdata.Rows[i]["ResID"]);
                    lstQueryResult.Items.Add(item);
                }
            }
            catch (Exception ex)
            {
            }


        }

        private void lstQueryResult_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // Finds the data node with the item's ResId, scrolls it into view and selects it.
                // Selecting raises trvTree_AfterSelect, which loads the data. A node that is
                // already selected is not reloaded, and failures are ignored.
                ListViewItem item = lstQueryResult.FocusedItem;
                if (item == null) return;
                int iId = Convert.ToInt32(item.Tag);
                for (int i = 0; i < m_ayDataNode.Count; i++)
                {
                    TreeNode tnode = m_ayDataNode[i];
                    if (Convert.ToInt32(tnode.Tag) == iId)
                    {
                        tnode.EnsureVisible();
                        if (trvTree.SelectedNode != tnode)
                            trvTree.SelectedNode = tnode;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 定位下一个属性
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPropPos_Click(object sender, EventArgs e)
        {
            // After UpdateDFName(false) the index is -1, so the first click starts at entry 0.
            // Otherwise each click moves on by one. For example, with 3 entries the index goes 0,
            // 1, 2 and then 3, which GotoDFFilter wraps back to 0.
            if (m_ayDFResId.Count > 0)
            {
                if (m_ActiveDFIndex < 0 || m_ActiveDFIndex >= m_ayDFResId.Count)
                {
                    m_ActiveDFIndex = 0;
                }
                else
                {
                    m_ActiveDFIndex++;
                }
                GotoDFFilter();
            }
        }
        #endregion

        #region 查询
        /// <summary>
        /// True only when the key exists and Res_MainWindowHandle is a string holding an integer
        /// equal to MainWindowHandle. A missing key, another value type or a registry error all
        /// give false.
        /// </summary>
        bool CheckHandle()
        {
            bool bRs = false;
            try
            {
                int iHandle;
                RegistryKey regLogin = Registry.CurrentUser.OpenSubKey(RegistPath, false);
                if (regLogin != null)
                {
                    object value = regLogin.GetValue("Res_MainWindowHandle");
                    if (value != null && value.GetType() == typeof(string) && myUtil.isInteger(value.ToString(), out iHandle) && iHandle == m_MainWindowHandle)
                    {
                        bRs = true;
                    }
                    regLogin.Close();
                }
            }
            catch (Exception ex)
            {
            }
            return bRs;
        }

        private void timRes_Tick(object sender, EventArgs e)
        {
            // The timer is stopped while the key is handled, so a slow registry access cannot
            // overlap the next tick. It is started again at the end. No Interval is set in the
            // designer, so the default of 100 ms applies.
            timRes.Enabled = false;
            if (CheckHandle())
            {
                RegistryKey regLogin = null;
                try
                {
                    regLogin = Registry.CurrentUser.OpenSubKey(RegistPath, true);
                    if (regLogin != null)
                    {
                        string sValue;
                        int iValue;
                        object value = regLogin.GetValue("Res_DFNameState");
                        if (value != null && value.GetType() == typeof(string))
                        {
                            sValue = value.ToString();
                            if (myUtil.isInteger(sValue, out iValue))
                            {
                                // State 1 or 2 means a new property name is waiting in
                                // Res_DFNameValue. 1 also jumps to its first filtered resource,
                                // while 2 only reloads the list and shows the locate button.
                                if (iValue == 1 || iValue == 2)
                                {
                                    // Reset to 0 before the name is read, so each request is
                                    // handled once, even when the name turns out empty or
                                    // unchanged.
                                    regLogin.SetValue("Res_DFNameState", "0");
                                    value = regLogin.GetValue("Res_DFNameValue");
                                    if (value != null && value.GetType() == typeof(string))
                                    {
                                        sValue = value.ToString().Trim();
                                        // An empty name, or the name already active, is ignored.
                                        if (sValue.Length > 0 && sValue != ActiveDFName)
                                        {
                                            ActiveDFName = sValue;
                                            if (iValue == 1)
                                            {
                                                UpdateDFName(true);
                                            }
                                            else
                                            {
                                                UpdateDFName(false);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    string sMsg = ex.Message;
                }
                finally
                {
                    if (regLogin != null)
                        regLogin.Close();
                }
            }
            timRes.Enabled = true;
        }
        /// <summary>
        /// Path must be set first. The first read runs outside any try, so a missing or unreadable
        /// configuration database throws to the caller. The first ResDBConfig row of type 3
        /// supplies the Oracle service name, host, port, user and password.
        /// </summary>
        public void InitControl()
        {
            OdbcDataAdapter DBadapter = new OdbcDataAdapter("Select * from ResDBConfig where TheType=3", m_Connect);
            DataTable DBdata = new DataTable();
            DBadapter.Fill(DBdata);
            if (DBdata.Rows.Count > 0)
            {
                DataRow row = DBdata.Rows[0];
                m_sOracleDBName = row["DBName"].ToString();
                GetDBHostName(row["HostStr"].ToString());
                // Copied because each later resource load calls GetDBHostName and overwrites
                // m_sDBHostName.
                m_sOracleHostName = m_sDBHostName;
                m_sDBUser = row["DBUser"].ToString();
                m_sDBPWD = row["DBPWD"].ToString();
            }
            sptCont1.Panel1Collapsed = !chkTree.Checked;
            sptCont2.Panel2Collapsed = !chkPicture.Checked;
            // The tree is built before UpdateDFName below, because GotoDFFilter searches the data
            // nodes that DispTree collects.
            DispTree();
            // The distinct property names fill the combo used by the property search tab. Items
            // are appended without clearing.
            DBadapter = new OdbcDataAdapter("Select Distinct(DFName) as TName from ResTableFilters", m_Connect);
            DBdata = new DataTable();
            try
            {
                DBadapter.Fill(DBdata);
                for (int i = 0; i < DBdata.Rows.Count; i++)
                {
                    cmbProp.Items.Add(DBdata.Rows[i][0].ToString());
                }
            }
            catch (Exception ex)
            {
            }
            UpdateDFName(true);
            // The polling timer only runs when a window handle was assigned before this call.
            if (m_MainWindowHandle != 0)
            {
                timRes.Enabled = true;
            }
        }


        #endregion

        private void ctrlData_DataRowIndexChanged_1(object sender, EventArgs e)
        {
            // Wired in InitializeComponent to ctrlData.DataRowIndexChanged, so moving to another
            // row refreshes the picture.
            DispImage();
        }

        private void btnPre_Click(object sender, EventArgs e)
        {
        }

    }
}
