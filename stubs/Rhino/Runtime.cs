// Stand-in for the CAD host's SDK: host utilities, and the plumbing by which the stand-in host
// program (stubs/Host) plugs its window into this SDK.
using System;
using System.Windows.Forms;
using Rhino.Commands;
using Rhino.PlugIns;

namespace Rhino.Runtime
{
    public static class HostUtils
    {
        public static void ExceptionReport(Exception ex)
        {
            RhinoApp.WriteLine(ex.ToString());
        }
    }

    /// <summary>What the host program hands to the SDK: its window, its output and its command line.</summary>
    public static class HostSide
    {
        private static string m_line;
        private static bool m_waiting;

        public static Form MainWindow { get; set; }

        /// <summary>Receives each output line; stdout gets them too.</summary>
        public static event Action<string> Output;

        /// <summary>Receives each command prompt.</summary>
        public static event Action<string> PromptChanged;

        internal static void Write(string message)
        {
            Console.WriteLine(message);
            if (Output != null)
                Output(message);
        }

        internal static void Prompt(string prompt)
        {
            Write(prompt);
            if (PromptChanged != null)
                PromptChanged(prompt);
        }

        /// <summary>Back to the plain command prompt once a question is answered.</summary>
        internal static void ClearPrompt()
        {
            if (PromptChanged != null)
                PromptChanged("");
        }

        internal static bool ReceiveScript(string call, string script)
        {
            Write(call + ":");
            Write(script);
            return true;
        }

        /// <summary>True while a GetOption waits for a line typed at the command line.</summary>
        public static bool WaitingForLine { get { return m_waiting; } }

        /// <summary>Hands a typed line (null for Escape) to the waiting GetOption.</summary>
        public static void TypeLine(string line)
        {
            m_line = line;
            m_waiting = false;
        }

        /// <summary>Waits, pumping messages, for the next typed line; null without a host window.</summary>
        internal static string ReadLine()
        {
            if (MainWindow == null || MainWindow.IsDisposed)
                return null;
            m_waiting = true;
            while (m_waiting && !MainWindow.IsDisposed)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            m_waiting = false;
            return m_line;
        }

        public static Result RunCommand(Command command, RunMode mode)
        {
            return command.Execute(mode);
        }

        public static void LoadSettings(PlugIn plugIn)
        {
            plugIn.Settings.Load(plugIn.SettingsPath);
        }

        /// <summary>Calls the plug-in's OnShutdown and writes its settings back.</summary>
        public static void Shutdown(PlugIn plugIn)
        {
            plugIn.OnShutdown();
            plugIn.Settings.Save(plugIn.SettingsPath);
        }
    }
}

namespace RhinoWindows.Runtime
{
    public static class HostUtils
    {
        /// <summary>The host has no script engine: the script text is written to the output.</summary>
        public static bool RunRhinoScript(string script)
        {
            return Rhino.Runtime.HostSide.ReceiveScript("HostUtils.RunRhinoScript", script);
        }
    }
}
