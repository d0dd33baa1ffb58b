// Stand-in for the CAD host's runtime API (Teigha.Runtime, Bricscad.Runtime, Bricscad.Windows,
// Bricscad.PlottingServices): only what the plug-ins use.
using System;

namespace Teigha.Runtime
{
    /// <summary>Marks a method the host runs when its name is typed on the command line.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName) { GlobalName = globalName; }
        public string GlobalName { get; }
    }

    /// <summary>Marks a method the host runs for a LISP call of that name.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class LispFunctionAttribute : Attribute
    {
        public LispFunctionAttribute(string globalName) { GlobalName = globalName; }
        public string GlobalName { get; }
    }

    /// <summary>A plug-in class the host initializes when it loads the assembly.</summary>
    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }
}

namespace Bricscad.Runtime
{
    /// <summary>Namespace holder: the plug-ins import it but use nothing from it.</summary>
    public static class RuntimeNamespace { }
}

namespace Bricscad.Windows
{
    /// <summary>Namespace holder: the plug-ins import it but use nothing from it.</summary>
    public static class WindowsNamespace { }
}

namespace Bricscad.PlottingServices
{
    /// <summary>Namespace holder: the plug-ins import it but use nothing from it.</summary>
    public static class PlottingServicesNamespace { }
}
