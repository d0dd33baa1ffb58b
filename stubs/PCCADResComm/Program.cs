// Stand-in for the suite's helper program, started by the 003 plug-in as
// `PCCADResComm.exe <verb> "<project-folder>" ["<arg>"]`; the plug-in then reads
// <project-folder>\<Verb>_Result.dat. Verbs efc and edps write that file from their arguments,
// dts_export and dts_import write nothing the caller reads.
using System;
using System.IO;
using System.Text;

namespace PCCADResComm
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length < 2 || !Directory.Exists(args[1]))
            {
                Console.Error.WriteLine("usage: PCCADResComm <res|efc|dts_export|dts_import|edps> <project-folder> [arg]");
                return 2;
            }
            string folder = args[1];
            string arg = args.Length > 2 ? args[2] : "";
            switch (args[0])
            {
                case "efc":
                    // Status 1: the payload is returned whole.
                    Write(folder, "Efc_Result.dat", "1\n" + (arg.Length > 0 ? arg : Path.GetFileName(folder)) + "\n");
                    return 0;
                case "edps":
                    Write(folder, "Edps_Result.dat", "edps=" + arg);
                    return 0;
                case "dts_export":
                case "dts_import":
                    Console.WriteLine(args[0] + " " + folder + " " + arg);
                    return 0;
            }
            Console.Error.WriteLine("unknown verb " + args[0]);
            return 2;
        }

        /// <summary>Result files are read back in the system code page.</summary>
        static void Write(string folder, string name, string text)
        {
            File.WriteAllText(Path.Combine(folder, name), text, Encoding.Default);
        }
    }
}
