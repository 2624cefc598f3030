// Stand-in for the CAD host program: a main window with an output box and a command line. It loads
// the plug-in, creates its one PlugIn object, finds its commands and runs them when typed. It has
// no script engine: scripts handed to it are written to its output.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Rhino.Commands;
using Rhino.PlugIns;
using Rhino.Runtime;

namespace Host
{
    internal class HostWindow : Form
    {
        private readonly TextBox m_output = new TextBox();
        private readonly TextBox m_commandLine = new TextBox();
        private readonly Label m_prompt = new Label();
        private readonly PlugIn m_plugIn;
        private readonly Dictionary<string, Command> m_commands = new Dictionary<string, Command>(StringComparer.OrdinalIgnoreCase);
        private readonly string[] m_startCommands;

        public HostWindow(string pluginPath, string[] startCommands)
        {
            m_startCommands = startCommands;
            Text = "Host";
            ClientSize = new Size(640, 360);
            m_output.Multiline = true;
            m_output.ReadOnly = true;
            m_output.ScrollBars = ScrollBars.Vertical;
            m_output.Dock = DockStyle.Fill;
            m_prompt.Dock = DockStyle.Bottom;
            m_prompt.Text = "Command:";
            m_commandLine.Dock = DockStyle.Bottom;
            m_commandLine.KeyDown += CommandLineKeyDown;
            Controls.Add(m_output);
            Controls.Add(m_prompt);
            Controls.Add(m_commandLine);

            HostSide.MainWindow = this;
            HostSide.Output += line => m_output.AppendText(line.Replace("\r\n", "\n").Replace("\n", Environment.NewLine) + Environment.NewLine);
            HostSide.PromptChanged += prompt => m_prompt.Text = prompt.Length == 0 ? "Command:" : prompt;

            Assembly assembly = Assembly.LoadFrom(pluginPath);
            foreach (Type type in assembly.GetTypes())
            {
                if (type.IsAbstract)
                    continue;
                if (typeof(PlugIn).IsAssignableFrom(type))
                    m_plugIn = (PlugIn)Activator.CreateInstance(type);
            }
            HostSide.LoadSettings(m_plugIn);
            foreach (Type type in assembly.GetTypes())
                if (!type.IsAbstract && typeof(Command).IsAssignableFrom(type))
                {
                    var command = (Command)Activator.CreateInstance(type);
                    m_commands[command.EnglishName] = command;
                }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            m_commandLine.Select();
            foreach (string name in m_startCommands)
                RunTyped(name);
        }

        /// <summary>NAME runs interactively, -NAME scripted.</summary>
        private void RunTyped(string line)
        {
            string name = line.Trim();
            if (name.Length == 0)
                return;
            // Rhino also accepts the underscore before the dash, as in _-Name. Here that form
            // stays interactive and, with its dash kept, is reported as unknown; only -Name or
            // -_Name runs scripted. Commands are matched only by their English name,
            // case-insensitively, where Rhino also accepts localized names.
            RunMode mode = name.StartsWith("-") ? RunMode.Scripted : RunMode.Interactive;
            name = name.TrimStart('-').TrimStart('_');
            Command command;
            if (!m_commands.TryGetValue(name, out command))
            {
                Rhino.RhinoApp.WriteLine("Unknown command: " + name);
                return;
            }
            HostSide.RunCommand(command, mode);
        }

        private void CommandLineKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter && e.KeyCode != Keys.Escape)
                return;
            e.SuppressKeyPress = true;
            string line = e.KeyCode == Keys.Escape ? null : m_commandLine.Text;
            m_commandLine.Clear();
            if (HostSide.WaitingForLine)
                HostSide.TypeLine(line);
            else if (line != null)
                RunTyped(line);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (HostSide.WaitingForLine)
                HostSide.TypeLine(null);
            HostSide.Shutdown(m_plugIn);
            base.OnFormClosed(e);
        }
    }

    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            string pluginPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EditScript.dll");
            var commands = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--plugin" && i + 1 < args.Length)
                    pluginPath = Path.GetFullPath(args[++i]);
                else
                    commands.Add(args[i]);
            }
            // The VB compiler the plug-in's syntax trees need is the vbnc beside this program.
            Environment.SetEnvironmentVariable("PATH", AppDomain.CurrentDomain.BaseDirectory + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            Application.EnableVisualStyles();
            Application.Run(new HostWindow(pluginPath, commands.ToArray()));
            return 0;
        }
    }
}
