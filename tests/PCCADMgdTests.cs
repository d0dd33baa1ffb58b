/*
 * Runs the PCCADMgd_B commands, both as LISP functions and as console commands, against drawings
 * opened from text, and checks their return values and printed output. Helper programs are shell
 * scripts named PCCADResComm.exe in temporary folders. Each script's recorded argument and copied
 * result file show what a command passed and read back.
 */
using System;
using System.Diagnostics;
using System.IO;
using PCCADMgd_B;
using Teigha.DatabaseServices;
using Xunit;

namespace Tests
{
    public class PCCADMgdTests
    {
        /// <summary>
        /// Drawing text with two properties and three layer filters, with Locked marked as not
        /// deletable.
        /// </summary>
        const string Filters = "property Author=Wang\nproperty 图号=A-100\nfilter Electrical yes\nfilter Locked no\nfilter Plumbing yes\n";
        readonly Commands m_Commands = new Commands();
        readonly string m_Proj = Drawing.TempDir();
        /// <summary>
        /// The test output folder with its trailing slash removed.
        /// </summary>
        static readonly string StandIn = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');

        static ResultBuffer Args(params string[] values)
        {
            ResultBuffer rb = new ResultBuffer();
            // Each argument becomes a Text item of the ResultBuffer, as a LISP call passes it.
            foreach (string v in values) rb.Add(new TypedValue((int)LispDataType.Text, v));
            return rb;
        }

        /// <summary>An app folder whose PCCADResComm.exe is a script: it records its third argument
        /// and copies result.dat, when given, into the project folder as the result file.</summary>
        static string ScriptApp(string result)
        {
            string app = Drawing.TempDir();
            string exe = Path.Combine(app, "PCCADResComm.exe");
            File.WriteAllText(exe, "#!/bin/sh\nprintf '%s' \"$3\" > \"$(dirname \"$0\")/arg.txt\"\n" +
                "[ -f \"$(dirname \"$0\")/result.dat\" ] && cp \"$(dirname \"$0\")/result.dat\" \"$2/CommRes_Result.dat\"\nexit 0\n");
            // WaitForExit ensures the script is executable before any command starts it.
            Process.Start("chmod", "+x " + exe).WaitForExit();
            // With a null result no result.dat exists, so the script copies nothing and the
            // project folder gets no result file.
            if (result != null) File.WriteAllText(Path.Combine(app, "result.dat"), result);
            return app;
        }

        string Lisp(Func<ResultBuffer, object> function, params string[] args)
        {
            object result = null;
            // Supplies empty console input, so any prompt reads an empty line. Format then turns
            // the returned object into the text compared in the tests.
            Drawing.Typed("", () => result = function(Args(args)));
            return CadHost.Host.Format(result);
        }

        [Fact]
        public void LoadedAndTestCommandsAnswer()
        {
            Drawing.Open(Filters);
            Assert.Equal("5100", Lisp(m_Commands.LSP_PCCADMgd_LOADED));
            Assert.Equal("\nthis is command TestPCCADMgd\nAuthor=Wang\n图号=A-100", Drawing.Typed("", m_Commands.TestPCCADMgd));
            Assert.Equal("5000", Lisp(m_Commands.LSP_TestPCCADMgd));
        }

        [Fact]
        public void CommResReturnsTheHelpersResultLines()
        {
            Drawing.Open();
            // The result file's first line is a code. A "2" result splits the second line on "|",
            // keeping the trailing empty item, and a "3" result yields just "-1".
            Assert.Equal("(\"1\" \"Code=A1\")", Lisp(m_Commands.LSP_CommRes, ScriptApp("1\nCode=A1\n"), m_Proj));
            Assert.Equal("(\"2\" \"a\" \"b\" \"\")", Lisp(m_Commands.LSP_CommRes, ScriptApp("2\na|b|\n"), m_Proj));
            Assert.Equal("(\"-1\")", Lisp(m_Commands.LSP_CommRes, ScriptApp("3\nx\n"), m_Proj));
            // The project folder is shared across these calls, so the old result file is deleted;
            // otherwise the next call would read it instead of returning "-2".
            File.Delete(Path.Combine(m_Proj, "CommRes_Result.dat"));
            string app = ScriptApp(null);
            Assert.Equal("(\"-2\")", Lisp(m_Commands.LSP_CommRes, app, m_Proj + "\\", "say \"hi\""));
            // The third argument reaches the helper with its quotes intact.
            Assert.Equal("say \"hi\"", File.ReadAllText(Path.Combine(app, "arg.txt")));
        }

        [Fact]
        public void HelperCallsRefuseBadArguments()
        {
            Drawing.Open();
            // An empty app folder, a missing project folder, an app folder without the helper, and
            // an empty column list each give 5000.
            Assert.Equal("5000", Lisp(m_Commands.LSP_CommRes, "", m_Proj));
            Assert.Equal("5000", Lisp(m_Commands.LSP_CommRes, StandIn, m_Proj + "/missing"));
            Assert.Equal("5000", Lisp(m_Commands.LSP_CommRes, m_Proj, m_Proj));
            Assert.Equal("5000", Lisp(m_Commands.LSP_DtsImport, m_Proj, m_Proj, ""));
            // Leaving out the column list prints a message instead.
            Assert.Contains("未指定表列名称", Drawing.Typed("", () => m_Commands.LSP_DtsImport(Args(m_Proj, m_Proj))));
        }

        [Fact]
        public void OtherVerbsReadTheHelpersResults()
        {
            Drawing.Open();
            Assert.Equal("(\"1\" \"Bolt M8\")", Lisp(m_Commands.LSP_THEfc, StandIn, m_Proj + "\\", "Bolt M8"));
            Assert.Equal("5100", Lisp(m_Commands.LSP_DtsExport, StandIn, m_Proj + "\\"));
            Assert.Equal("5100", Lisp(m_Commands.LSP_DtsImport, StandIn, m_Proj + "\\", "Code,Name"));
            Assert.Equal("(5100 \"value\")", Lisp(m_Commands.LSP_Edps, StandIn, m_Proj + "\\", "value"));
            // With no result file, Edps returns an empty string beside 5100.
            Assert.Equal("(5100 \"\")", Lisp(m_Commands.LSP_Edps, ScriptApp(null), Drawing.TempDir()));
        }

        [Fact]
        public void LayerFilterCommandsListClearAndDelete()
        {
            var doc = Drawing.Open(Filters);
            // Filters are numbered from 1 and flagged by whether they can be deleted.
            Assert.Equal("\n1 - Electrical (can be deleted)\n2 - Locked (cannot be deleted)\n3 - Plumbing (can be deleted)",
                Drawing.Typed("", m_Commands.ListLayerFilters));
            Assert.Contains("Layer filter cannot be deleted.", Drawing.Typed("2\n", m_Commands.DeleteLayerFilter));
            // An empty line makes DeleteLayerFilter print an exception message instead of
            // deleting.
            Assert.Contains("\nException: ", Drawing.Typed("\n", m_Commands.DeleteLayerFilter));
            // Deleting number 1 removes Electrical and lists the rest renumbered.
            Assert.EndsWith("1 - Locked (cannot be deleted)\n2 - Plumbing (can be deleted)", Drawing.Typed("1\n", m_Commands.DeleteLayerFilter));
            // Clearing removes the one deletable filter left, Plumbing, and keeps Locked.
            Assert.Equal("\n共清除1个层过滤", Drawing.Typed("", m_Commands.ClearLayerFilter));
            Assert.Equal(new[] { "Locked" }, System.Linq.Enumerable.Select(doc.Database.LayerFilters.Root.NestedFilters, f => f.Name));
        }
    }
}
