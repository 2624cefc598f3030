using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Commands;
using Rhino.Commands;
using ScriptEditor.Forms;

namespace EditScript.Tests
{
    /// <summary>
    /// Runs the editor's jobs on one window thread, as the host does, and answers the modal
    /// dialogs they open: message boxes with a chosen button, file dialogs with a chosen path.
    /// </summary>
    internal static class Gui
    {
        private static readonly BlockingCollection<Action> m_queue = new BlockingCollection<Action>();
        private static readonly object m_lock = new object();
        private static Thread m_thread;

        /// <summary>Captions of the message boxes answered so far.</summary>
        public static readonly List<string> Answered = new List<string>();
        public static DialogResult MessageBoxAnswer = DialogResult.Yes;
        public static string FileDialogAnswer;

        /// <summary>Answers any other modal form; returns true when it did.</summary>
        public static Func<Form, bool> OnDialog;

        static Gui()
        {
            // Settings, MRU records and saved files of the tests stay in a folder of their own.
            string home = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "EditScriptTests" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
        }

        public static void Run(Action action)
        {
            lock (m_lock)
            {
                if (m_thread == null)
                {
                    m_thread = new Thread(() => { foreach (Action a in m_queue.GetConsumingEnumerable()) a(); }) { IsBackground = true };
                    m_thread.SetApartmentState(ApartmentState.STA);
                    m_thread.Start();
                }
            }
            Exception error = null;
            var done = new ManualResetEventSlim();
            m_queue.Add(() =>
            {
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) => AnswerDialogs();
                timer.Start();
                try { action(); Application.DoEvents(); }
                catch (Exception e) { error = e; }
                finally { timer.Dispose(); done.Set(); }
            });
            if (!done.Wait(TimeSpan.FromMinutes(2)))
                throw new TimeoutException("the editor did not return");
            if (error != null)
                throw new TargetInvocationException(error);
        }

        private static void AnswerDialogs()
        {
            var forms = new List<Form>();
            foreach (Form open in Application.OpenForms)
                forms.Add(open);
            foreach (Form form in forms)
            {
                if (!form.Modal || form.IsDisposed)
                    continue;
                string type = form.GetType().Name;
                if (OnDialog != null && OnDialog(form))
                    continue;
                if (type.Contains("MessageBox"))
                {
                    Answered.Add(form.Text);
                    form.DialogResult = MessageBoxAnswer;
                }
                else if (FileDialogAnswer != null && form.Tag == null && Dialog<FileDialog>(form) != null)
                {
                    // The file dialog takes the typed name and its Save or Open button, once. The
                    // click comes after this answer, so a question it asks (replace the file?) is
                    // answered too.
                    form.Tag = FileDialogAnswer;
                    foreach (Control control in AllControls(form))
                    {
                        var box = control as ComboBox;
                        if (box != null && box.DropDownStyle != ComboBoxStyle.DropDownList)
                            box.Text = FileDialogAnswer;
                    }
                    foreach (Control control in AllControls(form))
                        if (control is Button && (control.Text == "Save" || control.Text == "Open"))
                            form.BeginInvoke(new Action(((Button)control).PerformClick));
                }
            }
        }

        private static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control inner in AllControls(child))
                    yield return inner;
            }
        }

        /// <summary>The common dialog (file, colour) whose window the form is, or null.</summary>
        public static T Dialog<T>(Form form) where T : CommonDialog
        {
            for (Type t = form.GetType(); t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
                    if (f.GetValue(form) is T)
                        return (T)f.GetValue(form);
            return null;
        }

        /// <summary>The lines the host writes to its output while the job runs.</summary>
        public static List<string> HostOutput(Action job)
        {
            var output = new List<string>();
            Action<string> capture = output.Add;
            Rhino.Runtime.HostSide.Output += capture;
            try { job(); }
            finally { Rhino.Runtime.HostSide.Output -= capture; }
            return output;
        }

        /// <summary>A private field of a form or control, such as a menu item or a button.</summary>
        public static T Field<T>(object owner, string name)
        {
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        /// <summary>What a control shows on screen once its paints are done.</summary>
        public static System.Drawing.Bitmap OnScreen(Control control)
        {
            control.Invalidate(true);
            for (int i = 0; i < 10; i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            var shot = new System.Drawing.Bitmap(control.Width, control.Height);
            using (var graphics = System.Drawing.Graphics.FromImage(shot))
                graphics.CopyFromScreen(control.PointToScreen(System.Drawing.Point.Empty), System.Drawing.Point.Empty, shot.Size);
            return shot;
        }

        /// <summary>Clicks a menu or toolbar item of a window, as the user does.</summary>
        public static void Click(object window, string item)
        {
            Field<ToolStripItem>(window, item).PerformClick();
            Application.DoEvents();
        }

        /// <summary>Clicks an item whose job asks for a file, and answers the file dialog with the path.</summary>
        public static void Click(object window, string item, string path)
        {
            FileDialogAnswer = path;
            try { Click(window, item); }
            finally { FileDialogAnswer = null; }
        }

        /// <summary>Runs a job in the editor on a new script of the text, which is closed afterwards.</summary>
        public static void WithScript(string text, Action<MainWindow> job)
        {
            Run(() =>
            {
                MainWindow window = OpenEditor();
                Guid id = ScriptEditor.Model.Documents.NewDocument(text, true);
                try { job(window); }
                finally
                {
                    var script = ScriptEditor.Model.Documents.DocumentFromId(id);
                    if (script != null)
                        script.Modified = false;
                    ScriptEditor.Model.Documents.CloseDocument(id);
                }
            });
        }

        /// <summary>The editor window, opened the way the host opens it: the typed EditScript command.</summary>
        public static MainWindow OpenEditor()
        {
            Xunit.Assert.NotNull(HostJoin.PlugIn);
            if (!MainWindow.TheMainWindowExists)
                HostJoin.Run(new CmdEditScript(), RunMode.Interactive);
            return MainWindow.TheMainWindow;
        }
    }
}
