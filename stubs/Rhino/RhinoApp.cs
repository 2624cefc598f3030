// Stand-in for the CAD host's SDK: the application, settings and math types in namespace Rhino.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Rhino
{
    /// <summary>The host's application object: output, prompt and script running.</summary>
    public static class RhinoApp
    {
        public static void WriteLine(string message)
        {
            Runtime.HostSide.Write(message);
        }

        public static void SetCommandPrompt(string prompt)
        {
            Runtime.HostSide.Prompt(prompt);
        }

        public static void Wait()
        {
            Application.DoEvents();
        }

        public static void SetFocusToMainWindow()
        {
            if (Runtime.HostSide.MainWindow != null)
                Runtime.HostSide.MainWindow.Activate();
        }

        /// <summary>The host has no script engine: the script text is written to the output.</summary>
        public static bool RunScript(string script, bool echo)
        {
            // The echo argument is ignored, and the call reports success for any script. In Rhino,
            // echo decides whether the script's commands are shown at the command line.
            return Runtime.HostSide.ReceiveScript("RhinoApp.RunScript", script);
        }

        public static void ReleaseMouseCapture()
        {
            if (Runtime.HostSide.MainWindow != null)
                Runtime.HostSide.MainWindow.Capture = false;
        }

        public static int ExeVersion
        {
            get
            {
                Assembly host = Assembly.GetEntryAssembly();
                // This gives the major version of the program that started the process, or 0 when
                // there is no entry assembly. Rhino gives its own major version.
                return host == null ? 0 : host.GetName().Version.Major;
            }
        }
    }

    public static class RhinoMath
    {
        /// <summary>Clamps to the range of the two bounds, whichever order they come in.</summary>
        public static int Clamp(int value, int bound1, int bound2)
        {
            return Math.Max(Math.Min(bound1, bound2), Math.Min(Math.Max(bound1, bound2), value));
        }
    }

    /// <summary>
    /// Empty in this stub, whereas Rhino's RhinoDoc carries the document's objects, tables and
    /// views.
    /// </summary>
    public class RhinoDoc
    {
    }

    /// <summary>A plug-in's typed settings, kept as invariant text under their keys.</summary>
    public class PersistentSettings
    {
        private readonly Dictionary<string, string> m_values = new Dictionary<string, string>();

        private T Get<T>(string key, T defaultValue, Func<string, T> parse)
        {
            string text;
            if (!m_values.TryGetValue(key, out text))
                return defaultValue;
            try { return parse(text); }
            catch (FormatException) { return defaultValue; }
        }

        private static int[] Ints(string text)
        {
            return Array.ConvertAll(text.Split(','), s => int.Parse(s, CultureInfo.InvariantCulture));
        }

        public bool GetBool(string key, bool defaultValue) { return Get(key, defaultValue, bool.Parse); }
        public void SetBool(string key, bool value) { m_values[key] = value.ToString(); }
        public int GetInteger(string key, int defaultValue) { return Get(key, defaultValue, s => int.Parse(s, CultureInfo.InvariantCulture)); }
        public void SetInteger(string key, int value) { m_values[key] = value.ToString(CultureInfo.InvariantCulture); }
        public double GetDouble(string key, double defaultValue) { return Get(key, defaultValue, s => double.Parse(s, CultureInfo.InvariantCulture)); }
        public void SetDouble(string key, double value) { m_values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
        public string GetString(string key, string defaultValue) { return Get(key, defaultValue, s => s); }
        public void SetString(string key, string value) { m_values[key] = value ?? ""; }
        public Color GetColor(string key, Color defaultValue) { return Get(key, defaultValue, s => Color.FromArgb(Ints(s)[0])); }
        public void SetColor(string key, Color value) { SetInteger(key, value.ToArgb()); }
        public Point GetPoint(string key, Point defaultValue) { return Get(key, defaultValue, s => new Point(Ints(s)[0], Ints(s)[1])); }
        public void SetPoint(string key, Point value) { m_values[key] = value.X + "," + value.Y; }
        public Size GetSize(string key, Size defaultValue) { return Get(key, defaultValue, s => new Size(Ints(s)[0], Ints(s)[1])); }
        public void SetSize(string key, Size value) { m_values[key] = value.Width + "," + value.Height; }
        public char GetChar(string key, char defaultValue) { return Get(key, defaultValue, s => (char)int.Parse(s, CultureInfo.InvariantCulture)); }
        public void SetChar(string key, char value) { SetInteger(key, value); }

        /// <summary>One "key=value" line a setting; backslash, CR and LF are escaped.</summary>
        internal void Load(string path)
        {
            if (!File.Exists(path))
                return;
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (eq > 0)
                    m_values[line.Substring(0, eq)] = Unescape(line.Substring(eq + 1));
            }
        }

        private static string Unescape(string text)
        {
            var result = new System.Text.StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\\' && i + 1 < text.Length)
                {
                    c = text[++i];
                    c = c == 'n' ? '\n' : c == 'r' ? '\r' : c;
                }
                result.Append(c);
            }
            return result.ToString();
        }

        internal void Save(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var lines = new List<string>();
            foreach (var pair in m_values)
                lines.Add(pair.Key + "=" + pair.Value.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n"));
            File.WriteAllLines(path, lines);
        }
    }
}

namespace Rhino.ApplicationSettings
{
    public static class FileSettings
    {
        /// <summary>The host program's folder.</summary>
        public static DirectoryInfo InstallFolder
        {
            get { return new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); }
        }
    }
}
