/*
 * Opens a drawing from text in its own temporary folder, reads objects from the active document,
 * and swaps console input and output around one action. Tests run one at a time because Typed
 * replaces the process-wide console and Get reads whichever document is active.
 */
using System;
using System.IO;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Test helpers: a fresh active drawing, typed input, captured output, a temporary folder.</summary>
    static class Drawing
    {
        public static Document Open(string text = "")
        {
            string file = Path.Combine(TempDir(), "drawing.txt");
            File.WriteAllText(file, text);
            return Application.DocumentManager.Open(file);
        }

        public static T Get<T>(ObjectId id) where T : DBObject
        {
            // The final true also opens erased objects, so ids of deleted entities can still be
            // read.
            return (T)Application.DocumentManager.MdiActiveDocument.Database.TransactionManager.GetObject(id, OpenMode.ForRead, true);
        }

        public static string TempDir()
        {
            // A new GUID per call gives a new, empty folder, and nothing removes it afterwards.
            string dir = Path.Combine(Path.GetTempPath(), "cadparts-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Runs action with input as the typed lines and gives what it printed.</summary>
        public static string Typed(string input, Action action)
        {
            TextReader oldIn = Console.In;
            TextWriter oldOut = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetIn(new StringReader(input));
            Console.SetOut(output);
            // The old streams are restored in finally even when the action throws, so a failing
            // test leaves the console usable.
            try { action(); }
            finally { Console.SetIn(oldIn); Console.SetOut(oldOut); }
            return output.ToString();
        }
    }
}
