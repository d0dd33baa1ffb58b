/*
 * Bridges LISP and an external helper program, PCCADResComm.exe, plus a few layer-filter commands
 * for the active BricsCAD drawing. Each LISP function reads up to three string arguments: the
 * helper's folder, a project folder and an optional extra value. It checks them, quotes them into
 * a command line with a subcommand word, runs the helper and waits for it to exit. Most of the
 * functions then read a result file that the helper wrote into the project folder and turn it into
 * a LISP list. Failures before or during the launch return the short integer RTNONE (5000) rather
 * than a list, so LISP callers must check which type came back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using BApp = Bricscad.ApplicationServices.Application;
using Bricscad.Windows;
using Bricscad.EditorInput;
using Bricscad.ApplicationServices;
using cadnet_B;

namespace PCCADMgd_B
{
    /// <summary>
    /// The host loads this class as the extension entry point; the LISP functions and commands
    /// below are found through their attributes, and Initialize and Terminate set nothing up.
    /// </summary>
    public class Commands: IExtensionApplication
    {
        public Commands()
        {
        }

        public void Initialize()
        {
        }

        public void Terminate()
        {
        }


        [LispFunction("LSP_PCCADMgd_LOADED")]
        public object LSP_PCCADMgd_LOADED(ResultBuffer args)
        {
            // Ignores its arguments and always returns RTNORM (5100) as a short integer.
            return new TypedValue((int)LispDataType.ShortInteger, AcadTool.RTNORM);
        }

        [CommandMethod("TestPCCADMgd")]
        public void TestPCCADMgd()
        {
            AcadTool atool = new AcadTool();
            atool.currentEditor.WriteMessage("\nthis is command TestPCCADMgd");
            // Reads the active drawing's summary info; the builder exposes its custom properties
            // as a non-generic IDictionary, so each entry arrives as a DictionaryEntry.
            DatabaseSummaryInfo sinfo = atool.currentDb.SummaryInfo;
            DatabaseSummaryInfoBuilder builder = new DatabaseSummaryInfoBuilder(sinfo);
            System.Collections.IDictionary set=  builder.CustomPropertyTable;

            foreach (System.Collections.DictionaryEntry kvp in set)
            {
                atool.currentEditor.WriteMessage("\n" + kvp.Key + "=" + kvp.Value);
            }

        }

        [LispFunction("LSP_TestPCCADMgd")]
        public object LSP_TestPCCADMgd(ResultBuffer args)
        {
            AcadTool atool = new AcadTool();
            // Unlike the other messages, this one has no leading newline, and the function always
            // returns RTNONE (5000).
            atool.currentEditor.WriteMessage("this is LISP LSP_TestPCCADMgd");
            return new TypedValue((int)LispDataType.ShortInteger, AcadTool.RTNONE);
        }

        /// <summary>
        /// Quotes one argument of the helper's command line so that it arrives unchanged: quotes
        /// are backslash-escaped, and backslashes before a quote or the closing quote are doubled,
        /// so a folder ending in a backslash does not escape its closing quote.
        /// </summary>
        static string QuoteArgument(string arg)
        {
            // Example: C:\a\ matches only at the end, where one backslash is doubled, giving
            // "C:\a\\"; say "hi" gives "say \"hi\""; with no backslash or quote, the end match
            // adds nothing and only the outer quotes are added.
            return "\"" + Regex.Replace(arg, "(\\\\*)(\"|\\z)",
                m => m.Groups[1].Value + m.Groups[1].Value + (m.Groups[2].Length > 0 ? "\\\"" : "")) + "\"";
        }

        [LispFunction("LSP_CommRes")]
        public object LSP_CommRes(ResultBuffer args)
        {
            AcadTool atool = new AcadTool();

            // Arguments are positional: 0 is the helper's folder, 1 is the project folder and 2 is
            // the optional extra; anything from position 3 on is ignored.
            int i;
            string mypath="";
            string myapp = "";
            string myarg = "";
            // If args is null, the foreach throws, and the catch below reports the error and
            // returns RTNONE.
            try{
                i =0;
                foreach(TypedValue tv in args){
                    if (tv.Value is string)
                    {
                        if (i == 0)
                            myapp = tv.Value.ToString();
                        else if (i == 1)
                            mypath = tv.Value.ToString();
                        else if (i == 2)
                            myarg = tv.Value.ToString();
                    }
                    // The position counter also counts values that are not strings, so
                    // (LSP_CommRes 1 "C:\\p") leaves myapp empty while mypath still becomes
                    // "C:\\p", and the call stops at the empty check below.
                    i++;
                }
            }catch(System.Exception e){
                atool.currentEditor.WriteMessage("传入参数错误："+e.Message);
                return new TypedValue((int)LispDataType.ShortInteger, AcadTool.RTNONE);
            }

            // Only the helper folder is checked for emptiness here; an empty project folder is
            // rejected by the Directory.Exists test, because that returns false for "".
            if (myapp.Length == 0)
            {
                atool.currentEditor.WriteMessage("传入参数为空\n");
                return new TypedValue((int)LispDataType.ShortInteger, AcadTool.RTNONE);
            }

            if (!Directory.Exists(mypath))
            {
                atool.currentEditor.WriteMessage("不存在的路径:" + mypath + "\n");
                return new TypedValue((int)LispDataType.ShortInteger, AcadTool.RTNONE);
            }

            // The helper's file name is fixed and appended with a backslash; all four LISP
            // functions run this one executable and differ only in the subcommand word.
            string myapppath = myapp + "\\PCCADResComm.exe";

            string cmdline;
            if (myarg.Length == 0)
            {
                // With project folder C:\proj and no extra value, the arguments become: res
                // "C:\proj".
                cmdline = string.Format("res {0}", QuoteArgument(mypath));
            }
            else
            {
                // Each argument is quoted by QuoteArgument, so it stays a single token.
                cmdline = string.Format("res {0} {1}", QuoteArgument(mypath), QuoteArgument(myarg));
            }

            if (!File.Exists(myapppath))
            {
                atool.currentEditor.WriteMessage("未找到应用程序:" + myapppath);
                return new TypedValue((int)LispDataType.ShortInteger, AcadTool.RTNONE);
            }

            //启动进程
            try
            {
                // WaitForExit has no timeout, so the LISP call blocks until the helper ends; the
                // exit code is not read, and the outcome is judged only from the result file.
                using (Process p = new Process())
                {
                    p.StartInfo.FileName = myapppath;
                    p.StartInfo.Arguments = cmdline;
                    p.Start();
                    p.WaitForExit();
                }
            }catch(System.Exception e){
                atool.currentEditor.WriteMessage("运行错误:"+e.Message);
               return new TypedValue((int)LispDataType.ShortInteger, AcadTool.RTNONE);
            }
            //读出数据文件

            string myresfile = mypath+"\\CommRes_Result.dat";

            // The returned ResultBuffer of Text values reaches LISP as a list of strings.
            ResultBuffer result = new ResultBuffer();


            if (File.Exists(myresfile))
            {
                // The file is read with Encoding.Default, so the helper has to write it in that
                // same encoding for non-ASCII text to survive.
                string[] resline = File.ReadAllLines(myresfile,System.Text.Encoding.Default);
                if (resline.Length >= 2 && ((resline[0]=="2")|(resline[0]=="1")))
                {
                    result.Add(new TypedValue((int)LispDataType.Text, resline[0]));
                    // Status "1" returns the payload whole, as ("1" payload), even if it contains
                    // '|'.
                    if(resline[0]=="1"){
                        result.Add(new TypedValue((int)LispDataType.Text, resline[1]));
                    }
                    else
                    {
                        if(resline[1].IndexOf('|')>=0){

                        // Status "2" splits the payload on '|'. For example, "a|b||c" gives ("2"
                        // "a" "b" "" "c"), because Split keeps empty fields.
                        string[] resarr = resline[1].Split('|');
                        for (i = 0; i < resarr.Length; i++)
                        {
                            result.Add(new TypedValue((int)LispDataType.Text, resarr[i]));
                        }
                        }else{
                            // Split on text without '|' would also yield one element, so this
                            // branch adds the same single item.
                            string[] resarr = new string[1];
                            resarr[0] = resline[1];
                            for (i = 0; i < resarr.Length; i++)
                            {
                                result.Add(new TypedValue((int)LispDataType.Text, resarr[i]));
                            }
                        }
                    }
                }
                else
                {
                    // For an unknown status or fewer than two lines, the raw lines are echoed to
                    // the editor with their count, and the list ("-1") is returned.
                    string myline = "";
                    if(resline!=null){
                        myline = "返回:"+resline.Length+"行：";
                        for (i = 0; i < resline.Length; i++)
                        {
                            myline = myline + "\\n"+resline[i];
                        }
                    }else{
                        myline = "返回空";
                    }
                    atool.currentEditor.WriteMessage(myline);
                    result.Add(new TypedValue((int)LispDataType.Text, "-1"));
                }
            }
            else
                result.Add(new TypedValue((int)LispDataType.Text, "-2"));

            // Possible results: a status list, ("-1") for bad content, ("-2") when no result file
            // exists, or the short integer RTNONE from the early exits.
            return result;
        }

        /// <summary>
        /// Works like LSP_CommRes, but it passes the subcommand efc and reads Efc_Result.dat from
        /// the project folder.
        /// </summary>
        [LispFunction("LSP_THEfc")]
        public object LSP_THEfc(ResultBuffer args)
        {
            AcadTool atool = new AcadTool();

            int i;
            string mypath = "";
            string myapp = "";
            string myarg = "";
            try
            {
                i = 0;
                foreach (TypedValue tv in args)
                {
                    if (tv.Value is string)
                    {
                        if (i == 0)
                            myapp = tv.Value.ToString();
                        else if (i == 1)
                            mypath = tv.Value.ToString();
                        else if (i == 2)
                            myarg = tv.Value.ToString();
                    }

                    i++;
                }
            }
            catch (System.Exception e)
            {
                atool.currentEditor.WriteMessage("传入参数错误：" + e.Message);
                return new TypedValue((int)LispDataType.ShortInteger, AcadTool.RTNONE);
            }

            if (myapp.Length == 0)
            {
                atool.currentEditor.WriteMessage("传入参数为空\n");
                return new TypedValue((int)LispDataType.ShortInteger, AcadTool.RTNONE);
            }

            if (!Directory.Exists(mypath))
            {
                atool.currentEditor.WriteMessage("不存在的路径:" + mypath + "\n");
                return new TypedValue((int)LispDataType.ShortInteger, AcadTool.RTNONE);
            }

            string myapppath = myapp + "\\PCCADResComm.exe";

            string cmdline;
            if (myarg.Length == 0)
            {
                cmdline = string.Format("efc {0}", QuoteArgument(mypath));
            }
            else
            {
                // Example: with the extra value x y, the arguments become efc "C:\proj" "x y", and
                // the quotes keep x y as one token.
                cmdline = string.Format("efc {0} {1}", QuoteArgument(mypath), QuoteArgument(myarg));
            }

            if (!File.Exists(myapppath))
            {
                atool.currentEditor.WriteMessage("未找到应用程序:" + myapppath);
                return new TypedValue((int)LispDataType.ShortInteger, AcadTool.RTNONE);
            }

            //启动进程
            try
            {
                using (Process p = new Process())
                {
                    p.StartInfo.FileName = myapppath;
                    p.StartInfo.Arguments = cmdline;
                    p.Start();
                    p.WaitForExit();
                }
            }
            catch (System.Exception e)
            {
                atool.currentEditor.WriteMessage("运行错误:" + e.Message);
                return new TypedValue((int)LispDataType.ShortInteger, AcadTool.RTNONE);
            }
            //读出数据文件

            string myresfile = mypath + "\\Efc_Result.dat";

            ResultBuffer result = new ResultBuffer();


            if (File.Exists(myresfile))
            {
                string[] resline = File.ReadAllLines(myresfile, System.Text.Encoding.Default);
                if (resline.Length >= 2 && ((resline[0] == "2") | (resline[0] == "1")))
                {
                    result.Add(new TypedValue((int)LispDataType.Text, resline[0]));
                    if (resline[0] == "1")
                    {
                        result.Add(new TypedValue((int)LispDataType.Text, resline[1]));
                    }
                    else
                    {
                        // With status "2", the payload is split on '|', and every field, including
                        // empty ones, becomes its own list item.
                        if (resline[1].IndexOf('|') >= 0)
                        {

                            string[] resarr = resline[1].Split('|');
                            for (i = 0; i < resarr.Length; i++)
                            {
                                result.Add(new TypedValue((int)LispDataType.Text, resarr[i]));
                            }
                        }
                        else
                        {
                            string[] resarr = new string[1];
                            resarr[0] = resline[1];
                            for (i = 0; i < resarr.Length; i++)
                            {
                                result.Add(new TypedValue((int)LispDataType.Text, resarr[i]));
                            }
                        }
                    }
                }
                else
                {
                    string myline = "";
                    if (resline != null)
                    {
                        myline = "返回:" + resline.Length + "行：";
                        for (i = 0; i < resline.Length; i++)
                        {
                            myline = myline + "\\n" + resline[i];
                        }
                    }
                    else
                    {
                        myline = "返回空";
                    }
                    atool.currentEditor.WriteMessage(myline);
                    // Unlike LSP_CommRes, bad content returns two items, ("-1" "-1"), so callers
                    // that read a second element still find one.
                    result.Add(new TypedValue((int)LispDataType.Text, "-1"));
                    result.Add(new TypedValue((int)LispDataType.Text, "-1"));
                }
            }
            else
                result.Add(new TypedValue((int)LispDataType.Text, "-2"));

            return result;
        }

        /// <summary>
        /// Uses the same argument checks and launch as the other helper calls, with the subcommand
        /// dts_export, but it reads no result file.
        /// </summary>
        [LispFunction("LSP_DtsExport")]
        public object LSP_DtsExport(ResultBuffer args)
        {
            AcadTool atool = new AcadTool();

            int i;
            string mypath = "";
            string myapp = "";
            string myarg = "";
            try
            {
                i = 0;
                foreach (TypedValue tv in args)
                {
                    if (tv.Value is string)
                    {
                        if (i == 0)
                            myapp = tv.Value.ToString();
                        else if (i == 1)
                            mypath = tv.Value.ToString();
                        else if (i == 2)
                            myarg = tv.Value.ToString();
                    }
                    i++;
                }
            }
            catch (System.Exception e)
            {
                atool.currentEditor.WriteMessage("传入参数错误：" + e.Message);
                return new TypedValue((int)LispDataType.ShortInteger, AcadTool.RTNONE);
            }

            if (myapp.Length == 0)
            {
                atool.currentEditor.WriteMessage("传入参数为空\n");
                return new TypedValue((int)LispDataType.ShortInteger, AcadTool.RTNONE);
            }

            if (!Directory.Exists(mypath))
            {
                atool.currentEditor.WriteMessage("不存在的路径:" + mypath + "\n");
                return new TypedValue((int)LispDataType.ShortInteger, AcadTool.RTNONE);
            }

            string myapppath = myapp + "\\PCCADResComm.exe";

            string cmdline;
            if (myarg.Length == 0)
            {
                cmdline = string.Format("dts_export {0}", QuoteArgument(mypath));
            }
            else
            {
                cmdline = string.Format("dts_export {0} {1}", QuoteArgument(mypath), QuoteArgument(myarg));
            }

            if (!File.Exists(myapppath))
            {
                atool.currentEditor.WriteMessage("未找到应用程序:" + myapppath);
                return new TypedValue((int)LispDataType.ShortInteger, AcadTool.RTNONE);
            }

            //启动进程
            try
            {
                using (Process p = new Process())
                {
                    p.StartInfo.FileName = myapppath;
                    p.StartInfo.Arguments = cmdline;
                    p.Start();
                    p.WaitForExit();
                }
            }
            catch (System.Exception e)
            {
                atool.currentEditor.WriteMessage("运行错误:" + e.Message);
                return new TypedValue((int)LispDataType.ShortInteger, AcadTool.RTNONE);
            }


            // RTNORM (5100) only means the helper was started and has exited; the helper's own
            // outcome is not checked.
            return new TypedValue((int)LispDataType.ShortInteger, AcadTool.RTNORM);
        }

        /// <summary>
        /// Runs the helper with dts_import, and here the third argument is required.
        /// </summary>
        [LispFunction("LSP_DtsImport")]
        public object LSP_DtsImport(ResultBuffer args)
        {
            AcadTool atool = new AcadTool();

            int i;
            string mypath = "";
            string myapp = "";
            string myarg = "";
            try
            {
                i = 0;
                foreach (TypedValue tv in args)
                {
                    if (tv.Value is string)
                    {
                        if (i == 0)
                            myapp = tv.Value.ToString();
                        else if (i == 1)
                            mypath = tv.Value.ToString();
                        else if (i == 2)
                            myarg = tv.Value.ToString();
                    }
                    i++;
                }
            }
            catch (System.Exception e)
            {
                atool.currentEditor.WriteMessage("传入参数错误：" + e.Message);
                return new TypedValue((int)LispDataType.ShortInteger, AcadTool.RTNONE);
            }

            if (myapp.Length == 0)
            {
                atool.currentEditor.WriteMessage("传入参数为空\n");
                return new TypedValue((int)LispDataType.ShortInteger, AcadTool.RTNONE);
            }

            if (!Directory.Exists(mypath))
            {
                atool.currentEditor.WriteMessage("不存在的路径:" + mypath + "\n");
                return new TypedValue((int)LispDataType.ShortInteger, AcadTool.RTNONE);
            }

            string myapppath = myapp + "\\PCCADResComm.exe";
            // This check runs after the folder check and before the check that the helper exists.
            // An empty or non-string third argument stops the call with RTNONE and the message
            // that no table column name was given.
            if(myarg.Length==0){
                atool.currentEditor.WriteMessage("未指定表列名称\n");
                return new TypedValue((int)LispDataType.ShortInteger, AcadTool.RTNONE);
            }
            string cmdline = string.Format("dts_import {0} {1}", QuoteArgument(mypath), QuoteArgument(myarg));

            if (!File.Exists(myapppath))
            {
                atool.currentEditor.WriteMessage("未找到应用程序:" + myapppath);
                return new TypedValue((int)LispDataType.ShortInteger, AcadTool.RTNONE);
            }

            //启动进程
            try
            {
                using (Process p = new Process())
                {
                    p.StartInfo.FileName = myapppath;
                    p.StartInfo.Arguments = cmdline;
                    p.Start();
                    p.WaitForExit();
                }
            }
            catch (System.Exception e)
            {
                atool.currentEditor.WriteMessage("运行错误:" + e.Message);
                return new TypedValue((int)LispDataType.ShortInteger, AcadTool.RTNONE);
            }


            return new TypedValue((int)LispDataType.ShortInteger, AcadTool.RTNORM);
        }

        /// <summary>
        /// Takes (app-folder project-folder [extra]); runs the helper with "edps" and returns the
        /// value of Edps_Result.dat's key=value.
        /// </summary>
        [LispFunction("LSP_Edps")]
        public object LSP_Edps(ResultBuffer args)
        {
            AcadTool atool = new AcadTool();

            // The counter is initialized here instead of inside the try; it is reused later to
            // hold the position of '='.
            int i=0;
            string mypath = "";
            string myapp = "";
            string myarg = "";
            try
            {
                foreach (TypedValue tv in args)
                {
                    if (tv.Value is string)
                    {
                        if (i == 0)
                            myapp = tv.Value.ToString();
                        else if (i == 1)
                            mypath = tv.Value.ToString();
                        else if (i == 2)
                            myarg = tv.Value.ToString();
                    }
                    i++;
                }
            }
            catch (System.Exception e)
            {
                atool.currentEditor.WriteMessage("传入参数错误：" + e.Message);
                return new TypedValue((int)LispDataType.ShortInteger, AcadTool.RTNONE);
            }

            if (myapp.Length == 0)
            {
                atool.currentEditor.WriteMessage("传入参数为空\n");
                return new TypedValue((int)LispDataType.ShortInteger, AcadTool.RTNONE);
            }

            if (!Directory.Exists(mypath))
            {
                atool.currentEditor.WriteMessage("不存在的路径:" + mypath + "\n");
                return new TypedValue((int)LispDataType.ShortInteger, AcadTool.RTNONE);
            }


            string myapppath = myapp + "\\PCCADResComm.exe";
            string cmdline;
            if (myarg.Length == 0)
            {
                cmdline = string.Format("edps {0}", QuoteArgument(mypath));
            }
            else
            {
                cmdline = string.Format("edps {0} {1}", QuoteArgument(mypath), QuoteArgument(myarg));
            }



            if (!File.Exists(myapppath))
            {
                atool.currentEditor.WriteMessage("未找到应用程序:" + myapppath);
                return new TypedValue((int)LispDataType.ShortInteger, AcadTool.RTNONE);
            }
            //启动进程
            try
            {
                using (Process p = new Process())
                {
                    p.StartInfo.FileName = myapppath;
                    p.StartInfo.Arguments = cmdline;
                    p.Start();
                    p.WaitForExit();
                }
            }
            catch (System.Exception e)
            {
                atool.currentEditor.WriteMessage("运行错误:" + e.Message);
                return new TypedValue((int)LispDataType.ShortInteger, AcadTool.RTNONE);
            }
            //读出数据文件

            string myresfile = mypath + "\\Edps_Result.dat";
            string resstr = "";
            if (File.Exists(myresfile))
            {
               // ReadAllText keeps line breaks, so a file holding VAL=3.5 followed by a newline
               // yields a value of 3.5 plus that newline.
               string  resline = File.ReadAllText(myresfile, System.Text.Encoding.Default);
               // Only the first '=' counts, and everything after it, including further '=' signs
               // and lines, becomes the value. A key is required: in "=5", '=' sits at index 0, so
               // the value stays "".
               i = resline.IndexOf('=');
               if (i > 0)
               {
                   resstr = resline.Substring(i + 1);
               }
            }
            ResultBuffer result = new ResultBuffer();
            // The result is always (5100 value). A missing file, or one without a usable '=',
            // gives (5100 ""), so an empty string is the only sign that no value was found.
            result.Add(new TypedValue((int)LispDataType.ShortInteger, AcadTool.RTNORM));
            result.Add(new TypedValue((int)LispDataType.Text, resstr));
            return result;
        }

    //============BricsCad 做的菜单部分
        [CommandMethod("PC_LLFS")]
        public void ListLayerFilters()
        {
            Document document = BApp.DocumentManager.MdiActiveDocument;
            Database db = document.Database;
            Editor editor = document.Editor;

            // Get layer filters
            Teigha.LayerManager.LayerFilterCollection filters = db.LayerFilters.Root.NestedFilters;
            // Only the direct children of the root filter are listed, numbered from 1; that
            // numbering is what PC_DLF's prompt expects.
            for (int i = 0; i < filters.Count; i++)
            {
                Teigha.LayerManager.LayerFilter filter = filters[i];
                // With "not" the format gives "cannot be deleted", and with "" it gives "can be
                // deleted".
                editor.WriteMessage(
                    "\n{0} - {1} (can{2} be deleted)",
                    (i + 1),
                    filter.Name,
                    filter.AllowDelete ? "" : "not"
                );
            }
        }

        [CommandMethod("PC_QL")]
        public void ClearLayerFilter()
        {
            Document document = BApp.DocumentManager.MdiActiveDocument;
            Database db = document.Database;
            Editor editor = document.Editor;

            // Get layer filters
            Teigha.LayerManager.LayerFilterTree filterstree = db.LayerFilters;
            Teigha.LayerManager.LayerFilterCollection filters = filterstree.Root.NestedFilters;
            int n_filter = 0;
            int i;
            int del_i;
            // Holds the zero-based positions of the deletable top-level filters, collected before
            // anything is removed.
            List<int> per_delete = new List<int>();
//============注意，必须先把要删除的层过滤放在一个序号表中，然后从后向前删除    
            for (i = 0; i < filters.Count; i++)
            {
                Teigha.LayerManager.LayerFilter filter = filters[i];
                if (filter.AllowDelete)
                {
                    per_delete.Add(i);
                }
            }

            n_filter = per_delete.Count;

            // Removing from the highest index down keeps the stored indices valid. Example: for
            // [0, 2, 3], removing 3, then 2, then 0 never shifts a position that is still pending,
            // whereas removing 0 first would shift 2 and 3 down by one.
            for (i = n_filter - 1; i >= 0; i--)
            {
                del_i = per_delete[i];
                var filter = filters[del_i];
                filters.Remove(filter);
            }

            // The modified tree is assigned back to db.LayerFilters so that the removals are
            // applied to the drawing.
            db.LayerFilters = filterstree;
            // The count reported is the number of deletable top-level filters found; filters
            // nested below them are not examined by the loop.
            editor.WriteMessage("\n共清除{0}个层过滤", n_filter);
        }

        [CommandMethod("PC_DLF")]
        public void DeleteLayerFilter()
        {
            Document document = BApp.DocumentManager.MdiActiveDocument;
            Database db = document.Database;
            Editor editor = document.Editor;

            // Prints the numbered list first so that the user can pick an index from the same
            // 1-based numbering.
            ListLayerFilters();

            try
            {
                // Grab our layers' LayerStates
                Teigha.LayerManager.LayerFilterTree filterTree = db.LayerFilters;
                Teigha.LayerManager.LayerFilterCollection filters = filterTree.Root.NestedFilters;

                // Get layer filter
                PromptIntegerOptions pio =
                    new PromptIntegerOptions("\n\nEnter index of filter to delete");
                pio.LowerLimit = 1;
                // The prompt limits input to 1 through the number of top-level filters.
                pio.UpperLimit = filters.Count;
                PromptIntegerResult result = editor.GetInteger(pio);
                // Converts the user's 1-based choice to the collection's zero-based index; for
                // example, entry 3 becomes filters[2].
                Teigha.LayerManager.LayerFilter filter = filters[result.Value - 1];

                // Delete it if allowed
                if (!filter.AllowDelete)
                    editor.WriteMessage("\nLayer filter cannot be deleted.");
                else
                {
                    filters.Remove(filter);
                    // Assigning the tree back applies the removal, and the list is printed again
                    // to show the result.
                    db.LayerFilters = filterTree;

                    ListLayerFilters();
                }
            }
            catch (System.Exception ex)
            {
                // Any exception in the lookup, prompt or removal is reported in the editor instead
                // of being passed to the host.
                editor.WriteMessage("\nException: {0}", ex.Message);
            }
        }


    }
}
