/*
 * Reads single rows from an Access database over ODBC, and rewrites the table TargetTable of an
 * Access file in sorted order. HGGCQuery.InitQuery builds and tests the connection string that
 * QueryTable uses for every query, so it is called first; failures from either are reported
 * through ErrorMessage and a nonzero return. TargetTable.Sort reads the whole table, then deletes
 * and reinserts it inside one transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Reflection;

namespace BribeTec
{
    /// <summary>
    /// Queries on a target database. Target 0, the one InitQuery opens, is the Access database
    /// &lt;root&gt;\Table\Temp.mdb beside the plug-in's folder.
    /// </summary>
    public class HGGCQuery
    {
        string m_Connect = "";

        public string ErrorMessage { get; private set; } = "";

        /// <summary>Connects to the Access target: 0, else -1 with ErrorMessage.</summary>
        public int InitQuery()
        {
            // Two GetDirectoryName calls climb from the assembly file to its folder's parent:
            // C:\App\Plugins\x.dll gives C:\App\Table\Temp.mdb.
            string sMdb = System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)) + "\\Table\\Temp.mdb";
            m_Connect = "Driver={Microsoft Access Driver (*.mdb, *.accdb)};Dbq=" + sMdb + ";Uid=Admin;";
            // The connection string is set before this check, so it is kept even when -1 is
            // returned.
            if (!System.IO.File.Exists(sMdb))
            {
                ErrorMessage = "未找到文件" + sMdb;
                return -1;
            }
            try
            {
                using (OdbcConnection conn = new OdbcConnection(m_Connect))
                    conn.Open();
                return 0;
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                return -1;
            }
        }

        /// <summary>The first row of sSql as field names and values: 0, else 1 with ErrorMessage.</summary>
        public int QueryTable(string sSql, out List<string> ayFieldName, out List<string> ayFieldValue)
        {
            ayFieldName = new List<string>();
            ayFieldValue = new List<string>();
            DataTable data = new DataTable();
            try
            {
                // Fill opens and closes the connection itself; if InitQuery was never called, the
                // empty connection string fails here and 1 is returned.
                new OdbcDataAdapter(sSql, m_Connect).Fill(data);
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                return 1;
            }
            if (data.Rows.Count == 0)
            {
                ErrorMessage = "没有查询到数据";
                return 1;
            }
            // Names and values stay paired by index, in column order, and come from the first row
            // only.
            foreach (DataColumn col in data.Columns)
            {
                ayFieldName.Add(col.ColumnName);
                ayFieldValue.Add(data.Rows[0][col].ToString());
            }
            return 0;
        }
    }

    /// <summary>Table TargetTable of an Access database.</summary>
    public class TargetTable
    {
        readonly string m_Connect;

        public TargetTable(string sMdbFile)
        {
            m_Connect = "Driver={Microsoft Access Driver (*.mdb, *.accdb)};Dbq=" + sMdbFile + ";Uid=Admin;";
        }

        /// <summary>Rewrites TargetTable in ascending order of its first column, in one transaction.</summary>
        public void Sort()
        {
            using (OdbcConnection conn = new OdbcConnection(m_Connect))
            {
                conn.Open();
                DataTable data = new DataTable();
                // FillSchema reads only the column layout, which gives the name of the first
                // column to sort on.
                new OdbcDataAdapter(new OdbcCommand("Select * from TargetTable", conn)).FillSchema(data, SchemaType.Source);
                string sFirst = data.Columns[0].ColumnName;
                data = new DataTable();
                new OdbcDataAdapter(new OdbcCommand(string.Format("Select * from TargetTable Order By [{0}]", sFirst), conn)).Fill(data);
                OdbcTransaction tr = conn.BeginTransaction();
                try
                {
                    // Every command carries tr, because ODBC refuses a command on a connection
                    // with a pending transaction unless the command is given that transaction.
                    new OdbcCommand("Delete from TargetTable", conn, tr).ExecuteNonQuery();
                    string[] marks = new string[data.Columns.Count];
                    for (int i = 0; i < marks.Length; i++) marks[i] = "?";
                    foreach (DataRow row in data.Rows)
                    {
                        // One ? per column, filled by position from ItemArray in the same column
                        // order that Select * returned; ODBC does not use the name @p.
                        OdbcCommand insert = new OdbcCommand(string.Format("Insert into TargetTable values ({0})", string.Join(",", marks)), conn, tr);
                        foreach (object value in row.ItemArray)
                            insert.Parameters.AddWithValue("@p", value);
                        insert.ExecuteNonQuery();
                    }
                    tr.Commit();
                }
                catch (Exception)
                {
                    // Any failure undoes the delete, so the table is left as it was, and the
                    // exception goes on to the caller.
                    tr.Rollback();
                    throw;
                }
            }
        }
    }
}
