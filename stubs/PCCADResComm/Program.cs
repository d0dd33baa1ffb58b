// Stand-in for the suite's helper program, started by the PCCADMgd_B plug-in as
// `PCCADResComm.exe <verb> "<project-folder>" ["<arg>"]`; the plug-in then reads
// <project-folder>\<Verb>_Result.dat. Verb res shows the resource picker (the ZalvaVio control
// CommResControl) on the project folder, the optional argument naming the active property; on the
// user's choice it writes CommRes_Result.dat: 2 and the full-row result when a whole row was
// chosen, else 1 and the cell result. Verbs efc and edps write that file from their arguments,
// dts_export and dts_import write nothing the caller reads.
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using ZalvaVio;

namespace PCCADResComm
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            // Started as <app-folder>\PCCADResComm.exe, Mono takes the folder above as the
            // application base: the libraries beside the program are looked up here.
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
            {
                string dir = Path.GetDirectoryName(typeof(Program).Assembly.Location.Replace('\\', '/'));
                string file = Path.Combine(dir, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
            if (args.Length < 2 || !Directory.Exists(args[1]))
            {
                Console.Error.WriteLine("usage: PCCADResComm <res|efc|dts_export|dts_import|edps> <project-folder> [arg]");
                return 2;
            }
            string folder = args[1];
            string arg = args.Length > 2 ? args[2] : "";
            switch (args[0])
            {
                case "res":
                    return ShowPicker(folder, arg);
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

        static int ShowPicker(string folder, string property)
        {
            Application.EnableVisualStyles();
            Form form = new Form { Text = "资源调用", Width = 1200, Height = 700 };
            CommResControl picker = new CommResControl { Dock = DockStyle.Fill };
            form.Controls.Add(picker);
            picker.Path = folder;
            picker.ActiveDFName = property;
            picker.DataSelected += (s, e) =>
            {
                if (picker.ResFullRowSelected)
                    Write(folder, "CommRes_Result.dat", "2\n" + picker.ResFullRowResult + "\n");
                else
                    Write(folder, "CommRes_Result.dat", "1\n" + picker.ResCellResult + "\n");
                form.Close();
            };
            form.Load += (s, e) => picker.InitControl();
            Application.Run(form);
            return 0;
        }

        /// <summary>Result files are read back in the system code page.</summary>
        static void Write(string folder, string name, string text)
        {
            File.WriteAllText(Path.Combine(folder, name), text, Encoding.Default);
        }
    }
}
