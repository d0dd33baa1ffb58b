// Stand-in for the CAD program's command line: `CadHost <drawing-file> <plug-in.dll>...` opens the
// drawing as the active document, creates the plug-in classes as the CAD does (Initialize on an
// IExtensionApplication), then for each typed line runs a [CommandMethod] by its name, or a LISP
// call `(LSP_Name "text" 12 3.5)` on a [LispFunction], printing what it returns as a LISP list.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Teigha.DatabaseServices;
using Teigha.Runtime;

namespace CadHost
{
    public static class Host
    {
        static readonly Dictionary<string, Tuple<object, MethodInfo>> Commands = new Dictionary<string, Tuple<object, MethodInfo>>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Tuple<object, MethodInfo>> LispFunctions = new Dictionary<string, Tuple<object, MethodInfo>>(StringComparer.OrdinalIgnoreCase);

        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: CadHost <drawing-file> <plug-in.dll>...");
                return 2;
            }
            Bricscad.ApplicationServices.Application.DocumentManager.Open(args[0]);
            foreach (string dll in args.Skip(1))
                Load(Assembly.LoadFrom(dll));
            Console.Write("Command: ");
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length > 0)
                    Console.WriteLine(Run(line));
                Console.Write("Command: ");
            }
            // No Terminate is called when input ends, whereas the CAD calls Terminate on each
            // IExtensionApplication when it shuts down.
            Console.WriteLine();
            return 0;
        }

        /// <summary>Creates one object of each plug-in class and registers its commands and LISP functions.</summary>
        public static void Load(Assembly assembly)
        {
            foreach (Type type in assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract))
            {
                MethodInfo[] methods = type.GetMethods().Where(m => m.GetCustomAttributes(typeof(CommandMethodAttribute), false).Length > 0
                    || m.GetCustomAttributes(typeof(LispFunctionAttribute), false).Length > 0).ToArray();
                bool isApp = typeof(IExtensionApplication).IsAssignableFrom(type);
                if (methods.Length == 0 && !isApp) continue;
                // One object per class is made at load and serves every command of that class, the
                // IExtensionApplication included; the CAD instead creates an object of a command
                // class per document when one of its instance commands first runs.
                object instance = Activator.CreateInstance(type);
                if (isApp) ((IExtensionApplication)instance).Initialize();
                foreach (MethodInfo m in methods)
                {
                    foreach (CommandMethodAttribute a in m.GetCustomAttributes(typeof(CommandMethodAttribute), false))
                        Commands[a.GlobalName] = Tuple.Create(instance, m);
                    foreach (LispFunctionAttribute a in m.GetCustomAttributes(typeof(LispFunctionAttribute), false))
                        LispFunctions[a.GlobalName] = Tuple.Create(instance, m);
                }
            }
        }

        /// <summary>Runs one typed line and gives what the command line shows after it.</summary>
        public static string Run(string line)
        {
            try
            {
                if (line.StartsWith("("))
                {
                    List<object> call = Parse(line);
                    string name = call[0].ToString();
                    Tuple<object, MethodInfo> f;
                    if (!LispFunctions.TryGetValue(name, out f)) return "; error: no function definition: " + name;
                    ResultBuffer rb = new ResultBuffer(call.Skip(1).Select(ToTypedValue).ToArray());
                    return "\n" + Format(f.Item2.Invoke(f.Item1, new object[] { rb }));
                }
                Tuple<object, MethodInfo> c;
                if (!Commands.TryGetValue(line, out c)) return "Unknown command \"" + line + "\".";
                c.Item2.Invoke(c.Item1, null);
                return "";
            }
            catch (TargetInvocationException e)
            {
                return "; error: " + e.InnerException.Message;
            }
            catch (Exception e)
            {
                return "; error: " + e.Message;
            }
        }

        static TypedValue ToTypedValue(object o)
        {
            if (o is string) return new TypedValue((int)LispDataType.Text, o);
            if (o is double) return new TypedValue((int)LispDataType.Double, o);
            if (o is int)
            {
                int i = (int)o;
                return i >= short.MinValue && i <= short.MaxValue ? new TypedValue((int)LispDataType.ShortInteger, (short)i) : new TypedValue((int)LispDataType.Int32, i);
            }
            return new TypedValue((int)LispDataType.Nil, null);
        }

        /// <summary>Splits (NAME "text" 12 3.5 nil) into its name and values.</summary>
        static List<object> Parse(string line)
        {
            List<object> items = new List<object>();
            int i = 1;
            while (i < line.Length && line[i] != ')')
            {
                if (char.IsWhiteSpace(line[i])) { i++; continue; }
                if (line[i] == '"')
                {
                    StringBuilder sb = new StringBuilder();
                    for (i++; line[i] != '"'; i++)
                    {
                        if (line[i] == '\\') { i++; sb.Append(line[i] == 'n' ? '\n' : line[i]); }
                        else sb.Append(line[i]);
                    }
                    i++;
                    items.Add(sb.ToString());
                    continue;
                }
                int start = i;
                while (i < line.Length && !char.IsWhiteSpace(line[i]) && line[i] != ')') i++;
                string atom = line.Substring(start, i - start);
                int n;
                double d;
                if (items.Count > 0 && int.TryParse(atom, NumberStyles.Integer, CultureInfo.InvariantCulture, out n)) items.Add(n);
                else if (items.Count > 0 && double.TryParse(atom, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) items.Add(d);
                else if (items.Count > 0 && string.Compare(atom, "nil", true) == 0) items.Add(null);
                else items.Add(atom);
            }
            return items;
        }

        /// <summary>A returned value as LISP prints it.</summary>
        public static string Format(object result)
        {
            if (result == null) return "nil";
            if (result is ResultBuffer) return "(" + string.Join(" ", ((ResultBuffer)result).AsArray().Select(Format)) + ")";
            if (result is TypedValue) return Format(((TypedValue)result).Value);
            if (result is string) return "\"" + ((string)result).Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n") + "\"";
            if (result is double) return ((double)result).ToString(CultureInfo.InvariantCulture);
            return result.ToString();
        }
    }
}
