// Stand-in for the CAD host's SDK: commands, plug-ins and command-line input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace Rhino.Commands
{
    public enum Result { Success, Cancel, Nothing, Failure }

    public enum RunMode { Interactive, Scripted }

    [Flags]
    public enum Style { None = 0, Hidden = 1, ScriptRunner = 2, Transparent = 4 }

    [AttributeUsage(AttributeTargets.Class)]
    public class CommandStyleAttribute : Attribute
    {
        public CommandStyleAttribute(Style styles) { Styles = styles; }
        public Style Styles { get; private set; }
    }

    public abstract class Command
    {
        private static readonly List<Command> m_stack = new List<Command>();

        public abstract string EnglishName { get; }

        protected internal abstract Result RunCommand(RhinoDoc doc, RunMode mode);

        /// <summary>Runs the command the way the host does: its Guid is on the command stack meanwhile.</summary>
        internal Result Execute(RunMode mode)
        {
            m_stack.Add(this);
            // Each run gets a new, empty RhinoDoc, whereas Rhino hands RunCommand the document the
            // command runs in.
            try { return RunCommand(new RhinoDoc(), mode); }
            finally { m_stack.Remove(this); }
        }

        public static Guid[] GetCommandStack()
        {
            return m_stack.ConvertAll(c => c.GetType().GUID).ToArray();
        }

        public static bool InScriptRunnerCommand()
        {
            return m_stack.Exists(c =>
            {
                var style = (CommandStyleAttribute)Attribute.GetCustomAttribute(c.GetType(), typeof(CommandStyleAttribute));
                return style != null && (style.Styles & Style.ScriptRunner) != 0;
            });
        }
    }
}

namespace Rhino.PlugIns
{
    public abstract class PlugIn
    {
        private readonly PersistentSettings m_settings = new PersistentSettings();

        public PersistentSettings Settings { get { return m_settings; } }

        /// <summary>The class's [Guid] if it has one, else one fixed Guid made from the assembly's name.</summary>
        public Guid Id
        {
            get
            {
                if (Attribute.IsDefined(GetType(), typeof(GuidAttribute)))
                    return GetType().GUID;
                using (var md5 = MD5.Create())
                    return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(GetType().Assembly.GetName().Name)));
            }
        }

        protected internal virtual void OnShutdown()
        {
        }

        public virtual object GetPlugInObject()
        {
            return null;
        }

        internal string SettingsPath
        {
            get
            {
                string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                return Path.Combine(Path.Combine(folder, "EditScriptHost"), GetType().Assembly.GetName().Name + ".settings");
            }
        }
    }
}

namespace Rhino.Input
{
    public enum GetResult { Cancel, Nothing, Option }
}

namespace Rhino.Input.Custom
{
    public class CommandLineOption
    {
        public CommandLineOption(string englishName) { EnglishName = englishName; }
        public string EnglishName { get; private set; }
    }

    /// <summary>Asks at the host's command line for one of the added options.</summary>
    public class GetOption
    {
        private readonly List<CommandLineOption> m_options = new List<CommandLineOption>();
        private string m_prompt = "";
        private CommandLineOption m_option;

        public int AddOption(string englishName)
        {
            m_options.Add(new CommandLineOption(englishName));
            return m_options.Count;
        }

        public void SetCommandPrompt(string prompt) { m_prompt = prompt; }

        /// <summary>
        /// The flag is ignored in this stub, so an empty line gives Nothing whether or not it was
        /// enabled. Rhino returns Nothing for a bare Enter only after AcceptNothing(true).
        /// </summary>
        public void AcceptNothing(bool enable) { }

        public void ClearCommandOptions() { m_options.Clear(); }

        public CommandLineOption Option() { return m_option; }

        /// <summary>An empty line is Nothing, an option's name is Option, Escape (or no host) is Cancel.</summary>
        public GetResult Get()
        {
            m_option = null;
            Runtime.HostSide.Prompt(m_prompt + " (" + string.Join(" ", m_options.ConvertAll(o => o.EnglishName)) + ")");
            try
            {
                while (true)
                {
                    string line = Runtime.HostSide.ReadLine();
                    if (line == null)
                        return GetResult.Cancel;
                    if (line.Trim().Length == 0)
                        return GetResult.Nothing;
                    m_option = m_options.Find(o => string.Equals(o.EnglishName, line.Trim(), StringComparison.OrdinalIgnoreCase));
                    if (m_option != null)
                        return GetResult.Option;
                    RhinoApp.WriteLine("Unknown command option: " + line.Trim());
                }
            }
            finally { Runtime.HostSide.ClearPrompt(); }
        }
    }
}

// The plug-in imports these namespaces without using a type from them.
namespace Rhino.Geometry { internal static class NamespaceMarker { } }
namespace Rhino.DocObjects { internal static class NamespaceMarker { } }
namespace Rhino.DocObjects.Tables { internal static class NamespaceMarker { } }
