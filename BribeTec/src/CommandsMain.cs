/*
 * Exposes LISP-callable functions that a drawing-side panel uses to fill and check table cells and
 * to run statements against Oracle, ODBC and Access databases. The cell functions first call
 * GetArgs, which splits the incoming "name=value" strings into parallel name/value lists and
 * active row/column indices held in instance fields. UpdateCell, AutoFillRow and the calculator
 * objects then read those fields, so GetArgs must run first in each call. Most replies are a
 * ResultBuffer that starts with a short status code and is followed by messages or "name=value"
 * strings. The database-writing call runs all its statements in one transaction and logs failures
 * to a file in the Table folder.
 */
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Collections;
using System.Collections.Specialized;
using System.Reflection;
using System.Windows.Forms;
using Teigha.Runtime;
using cadnet;
using Teigha.DatabaseServices;
namespace BribeTec
{
    /// <summary>
    /// Per-call table state lives in instance fields, and GetArgs rebuilds nearly all of it.
    /// m_iActiveRowIndex and m_iActiveColumnIndex are not reset there, so they keep the last parsed
    /// value whenever a later argument list has no usable ActiveRow or ActiveColumn tag.
    /// </summary>
    public class CommandsMain
    {
        /// <summary>
        /// GetArgs clears this. LSP_MXB_CheckCell fills it through GetDMGen before it calls
        /// UpdateCell, which sends it as the first tag value, so the GetDMGen call has to come
        /// before UpdateCell.
        /// </summary>
        string m_DMGen = "";   //DM码前缀
        /// <summary>
        /// Stays -1 unless an ActiveRow tag carries a value that UtilModel.myUtil.isInteger
        /// accepts; it is passed unchanged to the calculator objects.
        /// </summary>
        int m_iActiveRowIndex = -1;  //单元格行索引
        /// <summary>
        /// Indexes m_ayCellName and m_ayCellValue directly, so it counts columns in the order the
        /// arguments arrived.
        /// </summary>
        int m_iActiveColumnIndex = -1;  //单元格列索引
        /// <summary>
        /// Left empty when the active column index is out of range; LSP_MXB_CheckCell tests its
        /// length to choose between the active cell and a scan of all columns.
        /// </summary>
        string m_sActiveName = "";  //单元格字段
        string m_sActiveCell = "";  //单元格内容


        //列索引从0开始
        private string m_AppPath;

        //表格列列表
        private System.Collections.Generic.List<string> m_ayCellName;
        //表格列内容列表
        private System.Collections.Generic.List<string> m_ayCellValue;
        //结果列表列表
        private System.Collections.Generic.List<string> m_ayCellResultName;
        //结果列内容列表
        private System.Collections.Generic.List<string> m_ayCellResultValue;
        //只读列列表
        private System.Collections.Generic.List<string> m_ayCellReadonlyName;
        //只读列表内容列表
        private System.Collections.Generic.List<string> m_ayCellReadonlyValue;

        //连接状态变量(测试重用)
        public static bool IsAccessTest = false;
        //*********************************************
        public static void WriteLog(string sLog)
        {
            // The log file sits next to the executing assembly, and entries are written only if
            // TALRIREXSupport.log already exists; creating that empty file is what turns logging
            // on.
            string AppPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // Each entry is prefixed with year/month/day hour:minute:second in local time.
            string sOut = string.Format("{0:yyyy/MM/dd HH:mm:ss} {1}", DateTime.Now, sLog);

            string sLogFile = AppPath + @"\" + "TALRIREXSupport.log";
            if (File.Exists(sLogFile))
            {
                // The writer is opened and closed on every call, so no handle to the log stays
                // open between entries; each entry starts with a newline instead of ending with
                // one.
                StreamWriter f1 = File.AppendText(sLogFile);
                f1.Write("\n" + sOut);
                f1.Flush();
                f1.Close();
                f1.Dispose();
            }
        }
        /// <summary>
        /// Writes to Table\THCADOraBill.log in the parent of the assembly folder, echoes the same
        /// text to the command line, and creates the file with a header line the first time.
        /// </summary>
        public  void WriteLogforCreateBOMtoOracle(string sLog) //写入生成BOM到Oracle日志
        {
            string AppPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // Cutting at the last directory separator gives the parent folder; for an assembly
            // folder X\bin the log goes to X\Table.
            int indexpoint = AppPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            string MainPath =  AppPath.Substring(0, indexpoint);
            string sOut = string.Format("{0:yyyy/MM/dd HH:mm:ss} {1}", DateTime.Now, sLog);
            string sLogFile = MainPath + @"\" + "Table\\" + "THCADOraBill.log";
            cadnet.AcadTool.WriteMessage(string.Format("\n向文件{0}输出日志内容{1}\n", sLogFile, sLog));
            if (!File.Exists(sLogFile))
            {
                string title = "示例清单报表 CAD->Oracle 日志：" + System.Environment.NewLine;

                // WriteAllText both creates the file and writes the header, so the header appears
                // once, at the top of a new log.
                File.WriteAllText(sLogFile, title);
            }
            if (File.Exists(sLogFile))
            {
                // The message is appended exactly as given, in UTF-8; callers such as
                // LSP_HG_ReportToOracle put newline characters around their text themselves.
                File.AppendAllText(sLogFile, sLog, Encoding.UTF8);
            }
        }

        /// <summary>
        /// Returns RTNORM and ignores its arguments, so the LISP side can call it to check that
        /// this assembly is loaded.
        /// </summary>
        [LispFunction("LSP_TALRIREXSupport_LOADED")]
        public object LSP_TALRIREXSupport_LOADED(ResultBuffer args)
        {
            return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNORM);
        }

        //由Lisp面板传来的参数中获取表格内容
        private void GetArgs(ResultBuffer args)
        {
            //获取当前执行的dll所在目录
            m_AppPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // All lists are rebuilt on every call, so names, values and results from an earlier
            // panel call cannot carry into this one.
            m_DMGen = "";
            m_ayCellName = new System.Collections.Generic.List<string>();
            m_ayCellValue = new System.Collections.Generic.List<string>();
            m_ayCellResultName = new System.Collections.Generic.List<string>();
            m_ayCellResultValue = new System.Collections.Generic.List<string>();
            m_ayCellReadonlyName = new System.Collections.Generic.List<string>();
            m_ayCellReadonlyValue = new System.Collections.Generic.List<string>();
            m_sActiveName = "";
            m_sActiveCell = "";


            string sTag;
            string sName;
            string sValue;
            int iPos;
            int iValue;

            // Each argument is turned into text, and only items with an '=' after the first
            // character count; "=x" or text without '=' is dropped.
            foreach (TypedValue tv in args)
            {
                sTag = tv.Value.ToString();
                iPos = sTag.IndexOf('=');
                if (iPos > 0)
                {
                    sName = sTag.Substring(0, iPos);
                    sValue = sTag.Substring(iPos + 1);
                    // The tag names are matched case-insensitively. A non-integer value such as
                    // "ActiveRow=abc" fails both tests and falls through to become an ordinary
                    // column named ActiveRow.
                    if (string.Compare(sName, "ActiveRow", true) == 0 && UtilModel.myUtil.isInteger(sValue, out iValue))
                    {
                        m_iActiveRowIndex = iValue;
                    }
                    else if (string.Compare(sName, "ActiveColumn", true) == 0 && UtilModel.myUtil.isInteger(sValue, out iValue))
                    {
                        m_iActiveColumnIndex = iValue;
                    }
                    else
                    {
                        // Column order follows argument order. For "A=1","ActiveColumn=1","B=2"
                        // the names become [A,B], and column 1 selects B with value 2.
                        m_ayCellName.Add(sName);
                        m_ayCellValue.Add(sValue);
                    }
                }
            }
            // The index must fit both lists; otherwise the active name and cell stay empty.
            if (m_iActiveColumnIndex >= 0 && m_iActiveColumnIndex < m_ayCellValue.Count
                && m_iActiveColumnIndex < m_ayCellName.Count)
            {
                m_sActiveName = m_ayCellName[m_iActiveColumnIndex];
                m_sActiveCell = m_ayCellValue[m_iActiveColumnIndex];
            }

        }
        /// <summary>
        /// Runs the update-cell strategy from MCADSetting\PCCAD_UpdateCell_HG.xml in the parent of
        /// m_AppPath, feeding it the prefix, the grid cells and the drawing's custom properties. It
        /// then sorts the "name=value" results into query SQL, drawing-number check text, read-only
        /// columns and result columns. It needs GetArgs in the same call, because it adds to result
        /// lists that GetArgs creates. If the file is missing, both outputs stay empty and no list
        /// changes.
        /// </summary>
        private void UpdateCell(out System.Collections.Generic.List<string> ayQuerySql, out string sDrawNoCheck)
        {
            int i;
            string sName;
            string sValue;
            //取配置文件
            string sConfigFile = System.IO.Path.GetDirectoryName(m_AppPath) + "\\MCADSetting\\PCCAD_UpdateCell_HG.xml";
            ayQuerySql = new System.Collections.Generic.List<string>();
            sDrawNoCheck = "";
            if (System.IO.File.Exists(sConfigFile))
            {
                PCCADSpace.UpdateCellModel crt = new PCCADSpace.UpdateCellModel();
                crt.m_Debug = false;
                crt.m_SetFile = sConfigFile;
                crt.m_SetRoot = "PCCAD_UpdateCell";
                crt.m_UpdateClassRoot = "MingXiBiao";

                // The prefix tag is added before the grid cells, so it is always the first tag
                // pair the strategy sees.
                crt.m_ayTagName.Add("标志段");
                crt.m_ayTagValue.Add(this.m_DMGen);
                // Pairs stop at the shorter of the two lists, which GetArgs always fills together.
                for (i = 0; i < m_ayCellName.Count && i < m_ayCellValue.Count; i++)
                {
                    sName = m_ayCellName[i];
                    sValue = m_ayCellValue[i];
                    crt.m_ayTagName.Add(sName);
                    crt.m_ayTagValue.Add(sValue);
                }
                //获取PCCAD.Dll所需的图纸信息,应由AcadTool.dll提供
                AcadTool at = new AcadTool();
                // The drawing's custom summary properties are passed as info name/value pairs
                // alongside the cell tags.
                foreach (DictionaryEntry item in new DatabaseSummaryInfoBuilder(at.currentDb.SummaryInfo).CustomPropertyTable)
                {
                    crt.m_ayInfoName.Add(item.Key.ToString());
                    crt.m_ayInfoValue.Add(item.Value.ToString());
                }

                // Everything used afterwards is read from crt.m_ayResult, one "name=value" string
                // per entry.
                crt.UpdateCell(out sValue, at.currentEditor);
                string sResult;
                string sTmpName;
                string sTmpValue;
                int iPos;
                for (i = 0; i < crt.m_ayResult.Count; i++)
                {
                    sTmpName = crt.m_ayResult[i];
                    iPos = sTmpName.IndexOf('=');
                    if (iPos > 0)
                    {
                        sTmpValue = sTmpName.Substring(0, iPos);
                        sResult = sTmpName.Substring(iPos + 1);
                        // Keys are compared case-insensitively. Each non-empty QuerySql value is
                        // kept in order for a later query step.
                        if (string.Compare(sTmpValue, "QuerySql", true) == 0)
                        {
                            if (sResult.Length > 0)
                            {
                                ayQuerySql.Add(sResult);
                            }
                        }
                        else if (string.Compare(sTmpValue, "图号检查", true) == 0)
                        {
                            if (sResult.Length > 0)
                            {
                                // Several drawing-number check entries are joined with no
                                // separator, so values "A" and "B" give "AB".
                                sDrawNoCheck += sResult;
                            }
                        }
                        else if (this.m_ayCellName.IndexOf(sTmpValue) >= 0)
                        {
                            // Only values containing '|' are used. "X=abc|def" sends "def" to the
                            // read-only list and "abc" to the result list, "X=|def" fills only the
                            // read-only list, and "X=abc" with no '|' is ignored.
                            iPos = sResult.IndexOf('|');
                            if (iPos >= 0 && this.m_ayCellName.IndexOf(sTmpValue) >= 0)
                            {
                                //策略定义的列如果从策略中得到内容中有 | 字符则需要填充到只读列
                                sName = sResult.Substring(iPos + 1);
                                m_ayCellReadonlyName.Add(sTmpValue);
                                m_ayCellReadonlyValue.Add(sName);
                                //如果|前有文本则需要填充准备填充到单元格
                                if (iPos > 0)
                                {
                                    sResult = sResult.Substring(0, iPos);
                                    // An existing result entry with the same name is overwritten
                                    // instead of duplicated, so the last matching strategy line
                                    // wins.
                                    iPos = m_ayCellResultName.IndexOf(sTmpValue);
                                    if (iPos >= 0)
                                    {
                                        m_ayCellResultValue[iPos] = sResult;
                                    }
                                    else
                                    {
                                        m_ayCellResultName.Add(sTmpValue);
                                        m_ayCellResultValue.Add(sResult);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Tries the SQL statements in order through HGGCQuery and merges the fields of the first
        /// statement that returns 0 into the result lists, then stops even if that query returned
        /// no fields. A failing statement is logged and the next one is tried; if InitQuery fails,
        /// nothing runs and only the code is logged.
        /// </summary>
        private void AutoFillRow(System.Collections.Generic.List<string> aySql)
        {
            int i;
            int j;
            int iPos;
            string sName;
            string sValue;
            System.Collections.Generic.List<string> rayFieldName;
            System.Collections.Generic.List<string> rayFieldValue;
            HGGCQuery hgQuery = new HGGCQuery();
            //目标连接,targetNumber=0时连接Access
            int iRet = hgQuery.InitQuery();
            if (iRet == 0)
            {
                WriteLog("AutoFillRow Count=" + aySql.Count.ToString());
                for (i = 0; i < aySql.Count; i++)
                {
                    WriteLog("AutoFillRow sql=" + aySql[i]);
                    iRet = hgQuery.QueryTable(aySql[i], out rayFieldName, out rayFieldValue);
                    if (iRet == 0)
                    {
                        // Field names and values are paired up to the shorter list; a name already
                        // in the results has its value replaced, and a new name is appended.
                        for (j = 0; j < rayFieldName.Count && j < rayFieldValue.Count; j++)
                        {
                            sName = rayFieldName[j];
                            sValue = rayFieldValue[j];
                            iPos = this.m_ayCellResultName.IndexOf(sName);
                            if (iPos >= 0 && iPos < m_ayCellResultValue.Count)
                            {
                                m_ayCellResultValue[iPos] = sValue;
                            }
                            else
                            {
                                this.m_ayCellResultName.Add(sName);
                                this.m_ayCellResultValue.Add(sValue);
                            }
                        }
                        // Later statements are skipped once one has succeeded, so statement order
                        // sets priority.
                        break;
                    }
                    else
                    {
                        WriteLog("AutoFileRow Error:" + hgQuery.ErrorMessage);
                    }
                }
            }
            else
            {
                WriteLog("AutoFillRow Error=" + iRet.ToString());
            }
        }
        /// <summary>
        /// Reads THCADOraQualityConfig.ini in the assembly folder and, for sections TargetTable1 to
        /// TargetTable3, finds where Keyfield sits in AllFields and takes the TreatFields entry at
        /// the same position. With AllFields "A,B,C", TreatFields "x,y,z" and Keyfield "b", the
        /// case-insensitive match at index 1 yields "y". Matches from the three sections are joined
        /// with commas.
        /// </summary>
        private string GetTreadKeyTitle()
        {
            string sTmp = m_AppPath + "\\THCADOraQualityConfig.ini";
            UtilModel.IniFile inf = new UtilModel.IniFile(sTmp);
            int i;
            int j;
            string sTag;
            string sTag1;
            string[] ayField;
            string[] aySave;
            string sValue;
            string sResult = "";
            WriteLog(string.Format("GetTreeKeyTitle {0}", sTmp));
            for (j = 1; j <= 3; j++)
            {
                sTag = string.Format("TargetTable{0}", j);
                sTag1 = inf.ReadString(sTag, "AllFields", "");
                WriteLog(string.Format("{0}->AllFields={1}", sTag, sTag1));
                // A section with no AllFields value is skipped entirely, including its log lines.
                if (sTag1.Length > 0)
                {
                    // A list without a comma, or whose only comma is in first position, is treated
                    // as a single field.
                    if (sTag1.IndexOf(',') > 0)
                    {
                        ayField = sTag1.Split(',');
                    }
                    else
                    {
                        ayField = new string[1];
                        ayField[0] = sTag1;
                    }
                    sTag1 = inf.ReadString(sTag, "TreatFields", "");
                    WriteLog(string.Format("{0}->TreatFields={1}", sTag, sTag1));
                    aySave = sTag1.Split(',');
                    sValue = inf.ReadString(sTag, "Keyfield", "");
                    WriteLog(string.Format("{0}->Keyfield={1}", sTag, sValue));
                    // Positions past the end of the shorter list are never compared, so a Keyfield
                    // whose counterpart is missing from TreatFields contributes nothing.
                    for (i = 0; i < ayField.Length && i < aySave.Length; i++)
                    {
                        if (string.Compare(sValue, ayField[i], true) == 0)
                        {
                            sTag1 = aySave[i];
                            if (sResult.Length == 0)
                            {
                                sResult = sTag1;
                            }
                            else if (sResult.IndexOf(sTag1) < 0)
                            {
                                sResult += "," + sTag1;
                            }
                            break;
                        }
                    }
                    WriteLog(string.Format("TreadKeyTitle={0}", sResult));
                }
            }
            return sResult;
        }
        //提供给Lisp标准件面板更新单元格功能使用
        [LispFunction("LSP_MXB_UpdateCell")]
        public object LSP_MXB_UpdateCell(ResultBuffer args)
        {
            // Runs the calculation pass over TargetTable configs 1 to 5, then the query pass over
            // QueryTableHead configs 1 to 5. InitConfig returning 0 means that config is run, a
            // negative value stops the loop, and a positive value moves on to the next number. The
            // query pass runs even after a successful calculation and, if it runs, its status and
            // results replace the calculation's.
            int i;
            int iReturn = 0;

            int j;
            int iCount;
            string sTag;
            string sErrorMessage = "";
            WriteLog("######开始处理单元内容 LSP_MXB_UpdateCell######");
            //获取面板传入的表格数据
            this.GetArgs(args);
            //将列表设置为空,使其重新填充
            m_ayCellResultName = null;
            m_ayCellResultValue = null;
            double rdFileSize;
            // The grid lists are handed over by reference, so the calculator reads the same lists
            // GetArgs just built.
            HGGCCalulateEx gyHG = new HGGCCalulateEx(m_AppPath);
            gyHG.m_ActiveCellRow = m_iActiveRowIndex;
            gyHG.m_ActiveCellColumn = m_iActiveColumnIndex;
            gyHG.m_ayGridCellName = m_ayCellName;
            gyHG.m_ayGridCellValue = m_ayCellValue;
            // Starting at -1 makes the reply an error when no config number reaches Calculate or
            // Query.
            iReturn = -1;
            for (iCount = 1; iCount <= 5; iCount++)
            {
                j = gyHG.InitConfig("OracleSetting", "TargetTable", iCount);
                if (j == 0)
                {
                    // A successful Calculate takes the calculator's result lists as this call's
                    // results.
                    iReturn = gyHG.Calculate(ref sErrorMessage, out rdFileSize);
                    if (iReturn == 0)
                    {
                        m_ayCellResultName = gyHG.m_ayCellResultName;
                        ///必须为返回参数定义变量m_ayCellResultName和m_ayCellResultValue
                        m_ayCellResultValue = gyHG.m_ayCellResultValue;
                        break;
                    }
                }
                else if (j < 0)
                {
                    break;
                }
            }

            for (iCount = 1; iCount <= 5; iCount++)
            {
                j = gyHG.InitConfig("OracleQuerySetting", "QueryTableHead", iCount);
                if (j == 0)
                {
                    // A Query that runs overwrites iReturn, so a failed query after a successful
                    // calculation makes the reply an error, and the calculation results are then
                    // not sent.
                    iReturn = gyHG.Query(ref sErrorMessage);
                    if (iReturn == 0)
                    {
                        m_ayCellResultName = gyHG.m_ayCellResultName;
                        ///必须为返回参数定义变量m_ayCellResultName和m_ayCellResultValue
                        m_ayCellResultValue = gyHG.m_ayCellResultValue;
                        break;
                    }
                }
                else if (j < 0)
                {
                    break;
                }
            }
            //将str中的参数作为数据返回给C#面板
            ResultBuffer rb = new ResultBuffer();
            if (iReturn == 0)
            {
                rb.Add(new TypedValue(AcadTool.RTSHORT, AcadTool.RTNORM));
            }
            else
            {
                rb.Add(new TypedValue(AcadTool.RTSHORT, AcadTool.RTERROR));
            }

            //增加返回消息参数
            sTag = string.Format("#MSG#={0}", sErrorMessage);
            rb.Add(new TypedValue(AcadTool.RTSTR, sTag));
            if (iReturn == 0)
            {
                if (m_ayCellResultName != null && m_ayCellResultValue != null)
                {
                    //增加返回参数替换单元格
                    rb.Add(new TypedValue(AcadTool.RTSHORT, 1));
                    WriteLog("更新值 Result");
                    for (i = 0; i < m_ayCellResultName.Count && i < m_ayCellResultValue.Count; i++)
                    {
                        // Only the value is trimmed. A result named Code with value " A1 " is sent
                        // as "Code=A1", and each sent pair is also logged.
                        sTag = string.Format("{0}={1}", m_ayCellResultName[i], m_ayCellResultValue[i].Trim());
                        rb.Add(new TypedValue(AcadTool.RTSTR, sTag));
                        WriteLog(sTag);
                    }
                    rb.Add(new TypedValue(AcadTool.RTSHORT, 0));
                }

            }
            return rb;
        }

        [LispFunction("LSP_MXB_TargetCell")]
        public object LSP_MXB_TargetCell(ResultBuffer args)
        {
            // Runs only the calculation pass over TargetTable configs 1 to 5 and answers in the
            // same layout as LSP_MXB_UpdateCell, so the panel can parse both replies the same way.
            int i;
            int iReturn = 0;

            int j;
            int iCount;
            string sTag;
            string sErrorMessage = "";
            WriteLog("######开始处理单元内容 LSP_MXB_TargetCell######");
            //获取面板传入的表格数据
            this.GetArgs(args);
            //将列表设置为空,使其重新填充
            m_ayCellResultName = null;
            m_ayCellResultValue = null;
            double rdFileSize;
            HGGCCalulateEx gyHG = new HGGCCalulateEx(m_AppPath);
            gyHG.m_ActiveCellRow = m_iActiveRowIndex;
            gyHG.m_ActiveCellColumn = m_iActiveColumnIndex;
            gyHG.m_ayGridCellName = m_ayCellName;
            gyHG.m_ayGridCellValue = m_ayCellValue;
            // With no usable TargetTable config the status stays -1, and the reply carries RTERROR
            // with an empty message.
            iReturn = -1;
            for (iCount = 1; iCount <= 5; iCount++)
            {
                j = gyHG.InitConfig("OracleSetting", "TargetTable", iCount);
                if (j == 0)
                {
                    // The first config whose Calculate returns 0 supplies the results; a failing
                    // Calculate leaves its error text in sErrorMessage and the loop moves on.
                    iReturn = gyHG.Calculate(ref sErrorMessage, out rdFileSize);
                    if (iReturn == 0)
                    {
                        m_ayCellResultName = gyHG.m_ayCellResultName;
                        ///必须为返回参数定义变量m_ayCellResultName和m_ayCellResultValue
                        m_ayCellResultValue = gyHG.m_ayCellResultValue;
                        break;
                    }
                }
                else if (j < 0)
                {
                    break;
                }
            }


            //将str中的参数作为数据返回给C#面板
            ResultBuffer rb = new ResultBuffer();
            if (iReturn == 0)
            {
                rb.Add(new TypedValue(AcadTool.RTSHORT, AcadTool.RTNORM));
            }
            else
            {
                rb.Add(new TypedValue(AcadTool.RTSHORT, AcadTool.RTERROR));
            }

            //增加返回消息参数
            sTag = string.Format("#MSG#={0}", sErrorMessage);
            rb.Add(new TypedValue(AcadTool.RTSTR, sTag));
            if (iReturn == 0)
            {
                if (m_ayCellResultName != null && m_ayCellResultValue != null)
                {
                    //增加返回参数替换单元格
                    rb.Add(new TypedValue(AcadTool.RTSHORT, 1));
                    WriteLog("更新值 Result");
                    for (i = 0; i < m_ayCellResultName.Count && i < m_ayCellResultValue.Count; i++)
                    {
                        sTag = string.Format("{0}={1}", m_ayCellResultName[i], m_ayCellResultValue[i].Trim());
                        rb.Add(new TypedValue(AcadTool.RTSTR, sTag));
                        WriteLog(sTag);
                    }
                    rb.Add(new TypedValue(AcadTool.RTSHORT, 0));
                }


            }
            return rb;
        }

        //提供给Lisp标准件面板查询和更新单元格功能使用
        [LispFunction("LSP_MXB_QueryCell")]
        public object LSP_MXB_QueryCell(ResultBuffer args)
        {
            // Runs only the query pass over QueryTableHead configs 1 to 5, with the same reply
            // layout as the other two cell functions.
            int i;
            int iReturn = 0;

            int j;
            int iCount;
            string sTag;
            string sErrorMessage = "";
            WriteLog("######开始处理单元内容 LSP_MXB_QueryCell######");
            //获取面板传入的表格数据
            this.GetArgs(args);
            //将列表设置为空,使其重新填充
            m_ayCellResultName = null;
            m_ayCellResultValue = null;
            HGGCCalulateEx gyHG = new HGGCCalulateEx(m_AppPath);
            gyHG.m_ActiveCellRow = m_iActiveRowIndex;
            gyHG.m_ActiveCellColumn = m_iActiveColumnIndex;
            gyHG.m_ayGridCellName = m_ayCellName;
            gyHG.m_ayGridCellValue = m_ayCellValue;
            iReturn = -1;
            for (iCount = 1; iCount <= 5; iCount++)
            {
                j = gyHG.InitConfig("OracleQuerySetting", "QueryTableHead", iCount);
                if (j == 0)
                {
                    // Each Query that runs overwrites iReturn, so the reply reflects the last
                    // query tried; the loop ends at the first success.
                    iReturn = gyHG.Query(ref sErrorMessage);
                    if (iReturn == 0)
                    {
                        m_ayCellResultName = gyHG.m_ayCellResultName;
                        ///必须为返回参数定义变量m_ayCellResultName和m_ayCellResultValue
                        m_ayCellResultValue = gyHG.m_ayCellResultValue;
                        break;
                    }
                }
                else if (j < 0)
                {
                    break;
                }
            }
            //将str中的参数作为数据返回给C#面板
            ResultBuffer rb = new ResultBuffer();
            if (iReturn == 0)
            {
                rb.Add(new TypedValue(AcadTool.RTSHORT, AcadTool.RTNORM));
            }
            else
            {
                rb.Add(new TypedValue(AcadTool.RTSHORT, AcadTool.RTERROR));
            }

            //增加返回消息参数
            sTag = string.Format("#MSG#={0}", sErrorMessage);
            rb.Add(new TypedValue(AcadTool.RTSTR, sTag));
            if (iReturn == 0)
            {
                if (m_ayCellResultName != null && m_ayCellResultValue != null)
                {
                    //增加返回参数替换单元格
                    rb.Add(new TypedValue(AcadTool.RTSHORT, 1));
                    WriteLog("更新值 Result");
                    for (i = 0; i < m_ayCellResultName.Count && i < m_ayCellResultValue.Count; i++)
                    {
                        sTag = string.Format("{0}={1}", m_ayCellResultName[i], m_ayCellResultValue[i].Trim());
                        rb.Add(new TypedValue(AcadTool.RTSTR, sTag));
                        WriteLog(sTag);
                    }
                    rb.Add(new TypedValue(AcadTool.RTSHORT, 0));
                }
            }
            return rb;
        }

        /// <summary>
        /// 连接数据库 策略左侧面板操作
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        [LispFunction("LSP_HG_Connect")]
        public object LSP_HG_Connect(ResultBuffer args)
        {
            // This function does not call GetArgs, so it sets m_AppPath itself before building the
            // calculator.
            m_AppPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string sErrorMsg;
            int iResult = AcadTool.RTNORM;
            HGGCCalulate hg = new HGGCCalulate(m_AppPath);
            // Only the status goes back: RTNORM when IsConnect succeeds, RTNONE otherwise; the
            // error text is not included.
            if (!hg.IsConnect(out sErrorMsg))
            {
                iResult = AcadTool.RTNONE;
            }
            ResultBuffer rb = new ResultBuffer();
            rb.Add(new TypedValue(AcadTool.RTSHORT, iResult));
            return rb;
        }
        /// <summary>
        /// LSP_MXB_CheckCell 选择标准件名称后的检查操作
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        [LispFunction("LSP_MXB_CheckCell")]
        public object LSP_MXB_CheckCell(ResultBuffer args)
        {
            // Finds the key value first: the active cell if its column name appears in the key
            // title list, otherwise the first grid column whose name appears there. The match is a
            // substring search on the comma-joined titles, so a column "A" matches a title "AB". A
            // failed connection returns null before UpdateCell runs. Only the drawing-number check
            // text is returned, while the read-only and result lists stay in the instance fields.
            int rl;
            string sErrorMessage;
            string sValue = "";
            //获取面板传入的表格数据
            this.GetArgs(args);
            string sKeyTitle = GetTreadKeyTitle();
            // Column names are never empty because GetArgs requires text before '='; an empty key
            // title therefore matches nothing and sValue stays empty.
            if (this.m_sActiveName.Length > 0 && sKeyTitle.IndexOf(this.m_sActiveName) >= 0)
            {
                sValue = this.m_sActiveCell;
            }
            else
            {
                for (rl = 0; rl < this.m_ayCellName.Count && rl < this.m_ayCellValue.Count; rl++)
                {
                    if (sKeyTitle.IndexOf(this.m_ayCellName[rl]) >= 0)
                    {
                        sValue = this.m_ayCellValue[rl];
                        break;
                    }
                }

            }
            //连接Oracle数据库
            HGGCCalulate hg = new HGGCCalulate(m_AppPath);
            if (!hg.IsConnect(out sErrorMessage))
            {
                return null ;
            }
            // With no key value, SetCLCode and GetDMGen are skipped and m_DMGen keeps the empty
            // value set by GetArgs.
            if (sValue.Length > 0)
            {
                hg.SetCLCode(sValue);
                //材料编码
                hg.m_ActiveCellRow = this.m_iActiveRowIndex;
                hg.m_ActiveCellColumn = this.m_iActiveColumnIndex;
                hg.m_ayGridCellName = this.m_ayCellName;
                hg.m_ayGridCellValue = this.m_ayCellValue;
                // The grid state is set before GetDMGen, and m_DMGen must be filled before
                // UpdateCell below sends it as the first tag.
                hg.GetDMGen(out m_DMGen);
            }
            //将str中的参数作为数据返回给C#面板
            ResultBuffer rb = new ResultBuffer();
            rb.Add(new TypedValue(AcadTool.RTSHORT, AcadTool.RTNORM));
            System.Collections.Generic.List<string> ayQuerySql;
            string sDrawNoCheck;
            // The query SQL list produced here is not sent back; the reply holds only RTNORM and
            // the drawing-number check text.
            this.UpdateCell(out ayQuerySql, out sDrawNoCheck);
            //更新单元格定义
            rb.Add(new TypedValue(AcadTool.RTSTR, string.Format("图号检查={0}", sDrawNoCheck)));
            return rb;
        }
        private void SplitKeyValue(string sInput, out string sKey, out string sValue)
        {
            // Splits at the first '=', so "a=b=c" gives key "a" and value "b=c"; text without '='
            // or starting with it leaves both empty.
            sKey = "";
            sValue = "";
            int iPos = sInput.IndexOf('=');
            if (iPos > 0)
            {
                sKey = sInput.Substring(0, iPos);
                sValue = sInput.Substring(iPos + 1);
            }
        }
        //连接Oracle
        [LispFunction("Lsp_HG_ConnectOracle")]
        public object Lsp_HG_ConnectOracle(ResultBuffer args)
        {
            // Reads sid, user, pwd and ini arguments case-insensitively and ignores other keys.
            // ini is a file name looked up in the Table folder of the assembly folder's parent. It
            // opens a connection only as a test and returns the status, the connection string and
            // the type text.
            string sTmp;
            string sKey;
            string sValue;
            string sSID = "";
            string sUser = "";
            string sPass = "";
            string sIniFile = "";
            int ret = AcadTool.RTNORM;
            foreach (TypedValue tv in args)
            {
                sTmp = tv.Value.ToString();
                SplitKeyValue(sTmp, out sKey, out sValue);
                if (string.Compare(sKey, "sid", true) == 0)
                {
                    sSID = sValue;
                }
                else if (string.Compare(sKey, "user", true) == 0)
                {
                    sUser = sValue;
                }
                else if (string.Compare(sKey, "pwd", true) == 0)
                {
                    sPass = sValue;
                }
                else if (string.Compare(sKey, "ini", true) == 0)
                {
                    sIniFile = sValue;
                }
            }

            sTmp = System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)) + "\\Table\\" + sIniFile;
            // When the ini file is missing, the status becomes RTERROR and both returned strings
            // stay empty; the not-found text is kept only in sTmp.
            if (!System.IO.File.Exists(sTmp))
            {
                sTmp = "未找到文件" + sTmp;
                ret = AcadTool.RTERROR;
            }
            string sConnnect = "";
            string sConType = "";
            if (ret == AcadTool.RTNORM)
            {
                UtilModel.IniFile inf = new UtilModel.IniFile(sTmp);
                string sHost = inf.ReadString("OracleSetting", "HostName", "");
                // The port defaults to 1521 when the section has no Port entry.
                string sPort = inf.ReadString("OracleSetting", "Port", "1521");
                sConnnect = inf.ReadString("OracleSetting", "ODBCConnect", "");
                sTmp = "";
                // A non-empty ODBCConnect entry selects ODBC, with #username# and #pwd# replaced
                // by the supplied values. Otherwise an ODAC descriptor is built from HostName,
                // Port, sid, user and pwd.
                if (sConnnect.Length > 0)
                {
                    sConnnect = sConnnect.Replace("#username#", sUser);
                    sConnnect = sConnnect.Replace("#pwd#", sPass);
                    sConType = "ODBC";
                    OdbcConnection odbcCon = null;
                    try
                    {
                        odbcCon = new OdbcConnection();
                        odbcCon.ConnectionString = sConnnect;
                        // The connection is closed again in finally. The returned string and the
                        // "ODBC" or "ODAC" type are the values LSP_HG_ReportToOracle expects as
                        // its #cnn and #type arguments.
                        odbcCon.Open();
                        ret = AcadTool.RTNORM;
                    }
                    catch (System.Exception e)
                    {
                        sTmp = string.Format("Error:{0}\n", e.Message);
                        ret = AcadTool.RTERROR;
                    }
                    finally
                    {
                        odbcCon.Close();
                        odbcCon.Dispose();
                    }
                }
                else
                {
                    sConType = "ODAC";
                    sConnnect = string.Format("Data Source=(DESCRIPTION = (ADDRESS_LIST = (ADDRESS = (PROTOCOL = TCP)(HOST = {0})(PORT = {1})))(CONNECT_DATA = (sid = {2})));User Id = {3}; Password = {4}", sHost, sPort, sSID, sUser, sPass);
                    Oracle.DataAccess.Client.OracleConnection oraCon = null;
                    try
                    {
                        oraCon = new Oracle.DataAccess.Client.OracleConnection();
                        oraCon.ConnectionString = sConnnect;
                        oraCon.Open();
                        ret = AcadTool.RTNORM;
                    }
                    catch (System.Exception e)
                    {
                        sTmp = string.Format("Error:{0}\n", e.Message);
                        ret = AcadTool.RTERROR;
                    }
                    finally
                    {
                        oraCon.Close();
                        oraCon.Dispose();
                    }
                }

            }
            ResultBuffer rb = new ResultBuffer();
            rb.Add(new TypedValue(AcadTool.RTSHORT, ret));
            rb.Add(new TypedValue(AcadTool.RTSTR, sConnnect));
            rb.Add(new TypedValue(AcadTool.RTSTR, sConType));
            return rb;
        }

        //执行数据库操作
        [LispFunction("LSP_HG_ReportToOracle")]
        public object LSP_HG_ReportToOracle(ResultBuffer args)
        {
            // Arguments starting with '#' are settings (#cnn= connection string, #type= ODBC or
            // ODAC, case-insensitive key, trimmed value); other non-empty arguments are commands.
            // Each command is "label$$sql": the label is shown when that statement fails and the
            // SQL runs. All commands share one transaction, so the first failure rolls back every
            // earlier statement of the call.
            System.Collections.Generic.List<string> ayCmd = new System.Collections.Generic.List<string>();
            string sTmp;
            int i = 0;
            string sKey;
            string sValue;
            string dbCnn = "";//链接字符串
            string dbType = "";//链接类型
            string dbError = "";//当前执行的数据库操作
            string sErrCmd = "";
            foreach (TypedValue tv in args)
            {
                sTmp = tv.Value.ToString();
                if (sTmp.Length > 0)
                {
                    if (sTmp[0] == '#')
                    {
                        SplitKeyValue(sTmp.Substring(1), out sKey, out sValue);
                        //获取DAO连接字符串
                        if (string.Compare(sKey, "cnn", true) == 0)
                        {
                            dbCnn = sValue.Trim();
                        }
                        //获取DAO数据库类型
                        else if (string.Compare(sKey, "type", true) == 0)
                        {
                            dbType = sValue.Trim();
                        }
                    }
                    else
                    {
                        ayCmd.Add(sTmp);
                    }
                }
            }
            // With no connection string the reply is a bare TypedValue, not a ResultBuffer, so
            // callers must handle both shapes.
            if (dbCnn.Length == 0)
            {
                AcadTool.WriteMessage("\n未指定连接字符串");
                return new TypedValue(AcadTool.RTSHORT, AcadTool.RTERROR);
            }
            else
            {
                bool blCompleted = true;
                // The type must match "ODBC" or "ODAC" exactly, case included; anything else
                // reports an unknown type and returns RTERROR.
                if (dbType == "ODBC")
                {
                    OdbcConnection odbcCon = new OdbcConnection();
                    OdbcCommand odbcCommand;
                    OdbcTransaction odbcTransaction = null;
                    try
                    {
                        odbcCon.ConnectionString = dbCnn;
                        odbcCon.Open();
                        odbcTransaction = odbcCon.BeginTransaction();
                        odbcCommand = new OdbcCommand("", odbcCon);
                        odbcCommand.Transaction = odbcTransaction;
                        for (i = 0; i < ayCmd.Count; i++)
                        {
                            sTmp = ayCmd[i];
                            // Only the first "$$" splits. "Row 3$$INSERT ..." gives the label "Row
                            // 3"; a command without "$$" makes Substring throw, which is handled
                            // like a failed statement and rolls back everything.
                            int itmp = sTmp.IndexOf("$$");
                            sErrCmd = sTmp.Substring(0, itmp);
                            sKey = sTmp.Substring(itmp + 2);
                            odbcCommand.CommandText = sKey;//获取CommondText 时 CommonText没有赋值，产生"未将对象引用设置到对象的实例"
                            AcadTool.WriteMessage(string.Format("\n执行数据库操作:{0}\n", odbcCommand.CommandText));
                            // dbError and sErrCmd keep the statement and label being run, so the
                            // catch can name the one that failed.
                            dbError = odbcCommand.CommandText;
                            odbcCommand.ExecuteNonQuery();
                        }
                        // An empty command list still opens and commits an empty transaction and
                        // reports RTNORM.
                        odbcTransaction.Commit();
                    }
                    catch (System.Exception ex)
                    {
                        if (odbcTransaction != null)
                            odbcTransaction.Rollback();
                        blCompleted = false;
                        AcadTool.WriteMessage(string.Format("\n发生如下错误:{0}\n", ex.Message));
                        AcadTool.WriteMessage(string.Format("\n{0}发生错误:\n", sErrCmd));

                        // The failing SQL, the exception message and the label are written to
                        // THCADOraBill.log as well as to the command line.
                        WriteLogforCreateBOMtoOracle(string.Format("\n执行以下数据库操作{0}\n", dbError));
                        WriteLogforCreateBOMtoOracle(string.Format("\n发生如下错误:{0}\n", ex.Message));
                        WriteLogforCreateBOMtoOracle(string.Format("\n{0}发生错误:\n", sErrCmd));
                    }
                    finally
                    {
                        odbcCon.Close();
                        odbcCon.Dispose();
                    }

                }
                else if (dbType == "ODAC")//Oracle 链接类型
                {
                    Oracle.DataAccess.Client.OracleConnection oraCon = new Oracle.DataAccess.Client.OracleConnection();
                    Oracle.DataAccess.Client.OracleCommand oraCommand;
                    Oracle.DataAccess.Client.OracleTransaction oraTransaction = null;
                    try
                    {
                        oraCon.ConnectionString = dbCnn;
                        oraCon.Open();
                        // The ODAC branch repeats the ODBC flow step for step: one transaction,
                        // "label$$sql" commands, and rollback plus logging on the first error.
                        oraTransaction = oraCon.BeginTransaction();
                        oraCommand = new Oracle.DataAccess.Client.OracleCommand("", oraCon);
                        oraCommand.Transaction = oraTransaction;
                        for (i = 0; i < ayCmd.Count; i++)
                        {
                            sTmp = ayCmd[i];
                            int itmp = sTmp.IndexOf("$$"); //$$分割
                            sErrCmd = sTmp.Substring(0, itmp);//itmp之前log
                            sKey = sTmp.Substring(itmp + 2);
                            oraCommand.CommandText = sKey;
                            AcadTool.WriteMessage(string.Format("\n执行数据库操作:{0}\n", oraCommand.CommandText));
                            dbError = oraCommand.CommandText;
                            oraCommand.ExecuteNonQuery();
                        }
                        oraTransaction.Commit();
                    }
                    catch (System.Exception ex)
                    {
                        if (oraTransaction != null)
                            oraTransaction.Rollback();
                        blCompleted = false;
                        AcadTool.WriteMessage(string.Format("\n发生以下错误:{0}\n", ex.Message));
                        AcadTool.WriteMessage(string.Format("\n{0}发生错误:\n", sErrCmd));
                        WriteLogforCreateBOMtoOracle(string.Format("\n执行以下数据库操作:{0}\n", dbError));
                        WriteLogforCreateBOMtoOracle(string.Format("\n发生以下错误:{0}\n", ex.Message));
                        WriteLogforCreateBOMtoOracle(string.Format("\n{0}发生错误:\n", sErrCmd));
                    }
                    finally
                    {
                        oraCon.Close();
                        oraCon.Dispose();
                    }
                }
                else
                {
                    AcadTool.WriteMessage("\n未知的连接类型");
                    blCompleted = false;
                }
                ResultBuffer rb = new ResultBuffer();
                if (blCompleted)
                {
                    rb.Add(new TypedValue(AcadTool.RTSHORT, AcadTool.RTNORM));
                }
                else
                {
                    rb.Add(new TypedValue(AcadTool.RTSHORT, AcadTool.RTERROR));
                }
                return rb;
            }
        }



        //获取数据库表的主题
        [LispFunction("LSP_GetTableField")]
        public object LSP_GetTableField(ResultBuffer args)
        {
            // Takes positional arguments: the first is the Access database path given to the
            // Access ODBC driver as Dbq, and the second is the query; further arguments are
            // ignored. The query fills a DataTable, and only its column names are returned.
            string sTmp;
            int i = 0;
            string sDwgFile = "";
            string sQuery = "";

            foreach (TypedValue tv in args)
            {
                sTmp = tv.Value.ToString();
                if (i == 0)
                {
                    sDwgFile = sTmp;
                }
                else if (i == 1)
                {

                    sQuery = sTmp;
                }
                i++;
            }
            //获取driver
            string sCon = "Driver={Microsoft Access Driver (*.mdb, *.accdb)};Dbq=" + sDwgFile;
            sCon += ";Uid=Admin;";
            OdbcDataAdapter da = new OdbcDataAdapter(sQuery, sCon);
            System.Data.DataTable dt = new System.Data.DataTable();
            string sTag = "";
            int ret = AcadTool.RTNORM;
            System.Collections.Generic.List<string> recs = new System.Collections.Generic.List<string>();
            try
            {
                da.Fill(dt);
                for (i = 0; i < dt.Columns.Count; i++)
                {
                    sQuery = dt.Columns[i].ColumnName;
                    recs.Add(sQuery);
                }
            }
            catch (System.Exception ex)
            {

                sTag = ex.Message;
                ret = AcadTool.RTERROR;
            }

            ResultBuffer rb = new ResultBuffer();
            rb.Add(new TypedValue(AcadTool.RTSHORT, ret));
            // On success the reply is RTNORM followed by each column name in result order; on
            // failure it is RTERROR followed by the exception message.
            if (ret == AcadTool.RTNORM)
            {
                for (i = 0; i < recs.Count; i++)
                {
                    sQuery = recs[i];
                    rb.Add(new TypedValue(AcadTool.RTSTR, sQuery));
                }
            }
            else
            {

                rb.Add(new TypedValue(AcadTool.RTSTR, sTag));
            }
            return rb;


        }

        //在Access数据库中执行SQL语句
        [LispFunction("LSP_ExecuteSQL")]
        public object LSP_ExecuteSQL(ResultBuffer args)
        {
            // Uses the same positional layout as LSP_GetTableField, a database path then one SQL
            // statement, and runs it as a non-query with no transaction.
            string sTmp;
            int i = 0;
            string sDbFile = "";
            string sSql = "";

            foreach (TypedValue tv in args)
            {
                sTmp = tv.Value.ToString();
                if (i == 0)
                {
                    sDbFile = sTmp;
                }
                else if (i == 1)
                {
                    sSql = sTmp;
                }
                i++;
            }
            string sCon = "Driver={Microsoft Access Driver (*.mdb, *.accdb)};Dbq=" + sDbFile;
            sCon += ";Uid=Admin;";
            OdbcConnection odbcCon = new OdbcConnection(sCon);
            OdbcCommand odbcCommand = new OdbcCommand(sSql, odbcCon);
            string sTag = "";
            int ret = AcadTool.RTNORM;
            try
            {
                odbcCon.Open();
                odbcCommand.ExecuteNonQuery();
            }
            catch (System.Exception ex)
            {
                sTag = ex.Message;
                ret = AcadTool.RTERROR;
            }
            finally
            {
                odbcCon.Close();
                odbcCon.Dispose();
            }

            ResultBuffer rb = new ResultBuffer();
            rb.Add(new TypedValue(AcadTool.RTSHORT, ret));
            // A successful run returns the status alone; a failure adds the exception message
            // after RTERROR.
            if (ret != AcadTool.RTNORM)
            {
                rb.Add(new TypedValue(AcadTool.RTSTR, sTag));
            }
            return rb;
        }

        //排序
        [LispFunction("Lsp_SortTargetTable")]
        public object Lsp_SortTargetTable(ResultBuffer args)
        {
            //构造目标表
            TargetTable dbsql = new TargetTable(System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)) + "\\Table\\Temp.mdb");
            // Sorts the Temp.mdb database in the Table folder of the assembly folder's parent and
            // answers RTNORM once Sort returns.
            AcadTool.WriteMessage("\nTargetTable排序处理");
            dbsql.Sort();

            return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNORM);
        }

        //策略录入面板调用 更新单元格 和更新自绘更新属性
        [LispFunction("LSP_UpdateCell")]
        public object LSP_UpdateCell(ResultBuffer args)
        {
            // The first three string arguments are the config file, the selection root and the
            // class root; the remaining strings alternate key, value. k counts every argument,
            // strings or not, so a non-string in the first three positions leaves that setting
            // empty. The config file path is required, and without it the reply is RTNONE.
            int i = 0;
            int k, j;

            string sConfigfile = "";
            //标识段根节点 selectroot
            string sSelectRoot = "";
            string sClassRoot = "";
            string sNameTmp = "";
            string sValue = "";
            //键/值对值
            System.Collections.Generic.List<string> ayKey = new System.Collections.Generic.List<string>();
            System.Collections.Generic.List<string> ayValue = new System.Collections.Generic.List<string>();
            AcadTool at = new AcadTool();
            try
            {
                k = 0;
                j = 0;
                //k控制前面参数数量
                foreach (TypedValue tv in args)
                {
                    if (tv.Value is string)
                    {
                        if (k == 0)
                        {
                            sConfigfile = tv.Value.ToString();
                        }
                        else if (k == 1)
                        {
                            sSelectRoot = tv.Value.ToString();
                        }
                        else if (k == 2)
                        {
                            sClassRoot = tv.Value.ToString();
                        }
                        else
                        {
                            sNameTmp = tv.Value.ToString();
                            // j flips on each string after the third. For
                            // ("cfg","Root","Class","A","1","B") the tags are A=1, and the
                            // unpaired "B" is dropped by the loop that stops at the shorter list.
                            if (j == 0)
                            {
                                ayKey.Add(sNameTmp);
                                j = 1;
                            }
                            else
                            {
                                ayValue.Add(sNameTmp);
                                j = 0;
                            }
                        }
                    }
                    k++;
                }

            }
            catch (System.Exception ex)
            {
                // A parsing failure is only reported; processing continues with whatever was read
                // before the error.
                at.currentEditor.WriteMessage("传入参数错误：" + ex.Message);
            }
            if (sConfigfile == "")
            {
                at.currentEditor.WriteMessage("无传入参数");
                return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNONE);
            }
            PCCADSpace.UpdateCellModel crt = new PCCADSpace.UpdateCellModel();
            crt.m_Debug = false;
            crt.m_SetFile = sConfigfile;
            crt.m_SetRoot = sSelectRoot;
            crt.m_UpdateClassRoot = sClassRoot;

            for (i = 0; i < ayKey.Count && i < ayValue.Count; i++)
            {
                sNameTmp = ayKey[i];
                sValue = ayValue[i];
                crt.m_ayTagName.Add(sNameTmp);
                crt.m_ayTagValue.Add(sValue);
            }
            // As in UpdateCell, the drawing's custom properties go to the strategy as info pairs.
            foreach (DictionaryEntry item in new DatabaseSummaryInfoBuilder(at.currentDb.SummaryInfo).CustomPropertyTable)
            {
                crt.m_ayInfoName.Add(item.Key.ToString());
                crt.m_ayInfoValue.Add(item.Value.ToString());
            }
            // Reply layout: the UpdateCellModel return code as a short, then every result string
            // as is.
            int ret = crt.UpdateCell(out sNameTmp, at.currentEditor);
            ResultBuffer rb = new ResultBuffer();
            rb.Add(new TypedValue(AcadTool.RTSHORT, ret));
            for (i = 0; i < crt.m_ayResult.Count; i++)
            {
                rb.Add(new TypedValue(AcadTool.RTSTR, crt.m_ayResult[i]));
            }
            return rb;
        }
        //调用查询面板中查询按钮 在策略左侧面板执行自动填充
        [LispFunction("Lsp_AutoFillRow")]
        public object Lsp_AutoFillRow(ResultBuffer args)
        {
            // Parses its arguments and runs the strategy exactly like LSP_UpdateCell, then uses
            // the first QuerySql result. The SQL is split on '#' into alternative statements, and
            // each login from the quality ini is tried with each statement over OLE DB until one
            // returns rows. One row is taken directly; several rows are shown in a dialog for the
            // user to pick one. The reply is a status short followed by "title=value" for each
            // column of the chosen row, or a single RTERROR when there is no QuerySql.
            int i = 0;
            int k, j;
            //配置文件
            string sConfigfile = "";
            string sSelectRoot = "";
            string sClassRoot = "";
            string sNameTmp = "";
            string sValue = "";
            //键/值对值
            System.Collections.Generic.List<string> ayKey = new System.Collections.Generic.List<string>();
            System.Collections.Generic.List<string> ayValue = new System.Collections.Generic.List<string>();
            AcadTool at = new AcadTool();
            try
            {
                k = 0;
                j = 0;

                //k控制前面参数数量
                foreach (TypedValue tv in args)
                {
                    if (tv.Value is string)
                    {
                        if (k == 0)
                        {
                            sConfigfile = tv.Value.ToString();
                        }
                        else if (k == 1)
                        {
                            sSelectRoot = tv.Value.ToString();
                        }
                        else if (k == 2)
                        {
                            sClassRoot = tv.Value.ToString();
                        }
                        else
                        {
                            sNameTmp = tv.Value.ToString();
                            if (j == 0)
                            {
                                ayKey.Add(sNameTmp);
                                j = 1;
                            }
                            else
                            {
                                ayValue.Add(sNameTmp);
                                j = 0;
                            }
                        }

                    }
                    k++;
                }

            }
            catch (System.Exception ex)
            {
                at.currentEditor.WriteMessage("传入参数错误：" + ex.Message);
            }
            if (sConfigfile == "")
            {
                at.currentEditor.WriteMessage("无传入参数");
                return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNONE);
            }
            PCCADSpace.UpdateCellModel crt = new PCCADSpace.UpdateCellModel();
            crt.m_Debug = false;
            crt.m_SetFile = sConfigfile;
            crt.m_SetRoot = sSelectRoot;
            crt.m_UpdateClassRoot = sClassRoot;

            for (i = 0; i < ayKey.Count && i < ayValue.Count; i++)
            {
                sNameTmp = ayKey[i];
                sValue = ayValue[i];
                crt.m_ayTagName.Add(sNameTmp);
                crt.m_ayTagValue.Add(sValue);
            }
            foreach (DictionaryEntry item in new DatabaseSummaryInfoBuilder(at.currentDb.SummaryInfo).CustomPropertyTable)
            {
                crt.m_ayInfoName.Add(item.Key.ToString());
                crt.m_ayInfoValue.Add(item.Value.ToString());
            }
            int ret = crt.UpdateCell(out sNameTmp, at.currentEditor);
            string sSql = "";
            for (i = 0; i < crt.m_ayResult.Count; i++)
            {
                sNameTmp = crt.m_ayResult[i];
                j = sNameTmp.IndexOf('=');
                if (j > 0)
                {
                    sValue = sNameTmp.Substring(0, j);
                    if (string.Compare(sValue, "QuerySql", true) == 0)
                    {
                        sSql = sNameTmp.Substring(j + 1);
                        // Only the first QuerySql entry is used; later ones are ignored.
                        break;
                    }
                }
            }
            ResultBuffer rb = new ResultBuffer();
            //若查询到的只有一条则自动回填 若查询到的行数大于1则显示showTable供选择
            System.Data.DataTable db = new System.Data.DataTable();
            int targetRow = -1;
            if (sSql.Length > 0)
            {
                string[] ayCmd;
                // A '#' in first position does not split, so the whole text is then run as one
                // statement.
                if (sSql.IndexOf('#') > 0)
                {
                    ayCmd = sSql.Split('#');
                }
                else
                {
                    ayCmd = new string[1];
                    ayCmd[0] = sSql;
                }
                UtilModel.IniFile ini = new UtilModel.IniFile();
                string loginInitsInifileString = System.IO.Path.GetDirectoryName(sConfigfile);
                // The ini is found relative to the config file: for a config in X\MCADSetting the
                // path becomes X\2010\THCADOraQualityConfig.ini.
                string sLogIniFilePath = loginInitsInifileString.Substring(0, loginInitsInifileString.LastIndexOf(System.IO.Path.DirectorySeparatorChar)) + "\\2010\\THCADOraQualityConfig.ini";
                ini.FileName = sLogIniFilePath;
                // LogUser, LogPass and LogSID are parallel comma lists; entry k of each forms the
                // k-th login to try.
                string tmpLogUserString = ini.ReadString("OracleQuerySetting1", "LogUser", "");
                string tmpLogPassString = ini.ReadString("OracleQuerySetting1", "LogPass", "");
                string tmpLogSIDString = ini.ReadString("OracleQuerySetting1", "LogSID", "");
                string[] tmpLogUserStringSplit;
                string[] tmpLogPassStringSplit;
                string[] tmpLogSIDStringSplit;
                if (tmpLogUserString.IndexOf(',') > 0)
                {
                    tmpLogUserStringSplit = tmpLogUserString.Split(',');
                }
                else
                {
                    tmpLogUserStringSplit = new string[1];
                    tmpLogUserStringSplit[0] = tmpLogUserString;
                }
                if (tmpLogPassString.IndexOf(',') > 0)
                {
                    tmpLogPassStringSplit = tmpLogPassString.Split(',');
                }
                else
                {
                    tmpLogPassStringSplit = new string[1];
                    tmpLogPassStringSplit[0] = tmpLogPassString;
                }
                if (tmpLogSIDString.IndexOf(',') > 0)
                {
                    tmpLogSIDStringSplit = tmpLogSIDString.Split(',');
                }
                else
                {
                    tmpLogSIDStringSplit = new string[1];
                    tmpLogSIDStringSplit[0] = tmpLogSIDString;
                }
                string OleConnectionString;
                StringCollection key = new System.Collections.Specialized.StringCollection();
                // The keys of QueryTableHead1 are result column names and their values are the
                // display titles; they are used for the dialog headings and for renaming returned
                // fields.
                ini.ReadSection("QueryTableHead1", key);
                System.Collections.Generic.List<string> ayNameTitle = new System.Collections.Generic.List<string>();
                System.Collections.Generic.List<string> ayNameValue = new System.Collections.Generic.List<string>();
                for (i = 0; i < key.Count; i++)
                {
                    sNameTmp = key[i];
                    ayNameTitle.Add(sNameTmp);
                    ayNameValue.Add(ini.ReadString("QueryTableHead1", sNameTmp, ""));
                }
                string sField;
                string sTitle;
                bool bFlag = false;
                // RTNONE stays the status when no login and statement yields rows, or when the
                // user cancels the dialog.
                j = AcadTool.RTNONE;
                for (k = 0; k < tmpLogUserStringSplit.Length; k++)
                {
                    tmpLogUserString = tmpLogUserStringSplit[k];
                    // When the password or SID list is shorter than the user list, the last value
                    // read is reused for the remaining users.
                    if (k < tmpLogPassStringSplit.Length)
                    {
                        tmpLogPassString = tmpLogPassStringSplit[k];
                    }
                    if (k < tmpLogSIDStringSplit.Length)
                    {
                        tmpLogSIDString = tmpLogSIDStringSplit[k];
                    }
                    OleConnectionString = string.Format("Provider=OraOLEDB.Oracle.1;User ID={0};Password={1};Persist Security Info=True;Data Source={2}", tmpLogUserString, tmpLogPassString, tmpLogSIDString);
                    bFlag = false;
                    for (i = 0; i < ayCmd.Length; i++)
                    {
                        sSql = ayCmd[i] + ";";
                        OleDbConnection OleConn = new OleDbConnection(OleConnectionString);
                        try
                        {
                            // Connection and SQL failures are silently caught, so the next
                            // statement, and then the next login, is tried; each attempt opens and
                            // disposes its own connection.
                            OleConn.Open();
                            OleDbCommand OleCommand = OleConn.CreateCommand();
                            OleCommand.CommandText = ayCmd[i];
                            OleDbDataAdapter OleDA = new OleDbDataAdapter(OleCommand);
                            db = new System.Data.DataTable();
                            OleDA.Fill(db);
                            // Only a result with rows ends the search; an empty result moves on to
                            // the next statement.
                            if (db.Rows.Count == 1)
                            {
                                targetRow = 0;
                                j = 0;
                                bFlag = true;
                            }
                            else if (db.Rows.Count > 0)
                            {
                                dlgShowTable d = new dlgShowTable();
                                d.m_Title = "快速回填";
                                d.m_ayColumn = ayNameTitle;
                                d.m_ayTitle = ayNameValue;
                                d.m_tblSource = db;
                                // Cancelling still sets bFlag, so the search stops with status
                                // RTNONE and no fields are returned.
                                if (d.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                                {
                                    targetRow = d.m_SelectedRow;
                                    j = 0;
                                }
                                bFlag = true;
                            }
                        }
                        catch (System.Exception)
                        {
                        }
                        finally
                        {
                            OleConn.Close();
                            OleConn.Dispose();
                        }

                        if (bFlag)
                        {
                            break;
                        }
                    }
                    if (bFlag)
                    {
                        break;
                    }
                }
                //回传字段值
                rb.Add(new TypedValue(AcadTool.RTSHORT, j));
                // db holds the last table filled, and targetRow stays -1 unless a row was chosen,
                // which skips the field list.
                if (targetRow >= 0 && targetRow < db.Rows.Count)
                {

                    System.Data.DataRow dr = db.Rows[targetRow];
                    for (i = 0; i < db.Columns.Count; i++)
                    {
                        sField = db.Columns[i].ColumnName;
                        // A column listed in QueryTableHead1 is sent under its title, any other
                        // under its own name. A database null becomes an empty value, because
                        // DBNull converts to an empty string.
                        j = ayNameTitle.IndexOf(sField);
                        if (j >= 0 && j < ayNameValue.Count)
                        {
                            sTitle = ayNameValue[j];
                        }
                        else
                        {
                            sTitle = sField;
                        }
                        sNameTmp = string.Format("{0}={1}", sTitle, dr[i].ToString());
                        rb.Add(new TypedValue(AcadTool.RTSTR, sNameTmp));
                    }
                }

            }
            else
            {
                rb.Add(new TypedValue(AcadTool.RTSHORT, AcadTool.RTERROR));
            }
            return rb;
        }


    }
}
