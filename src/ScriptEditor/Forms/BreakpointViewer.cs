/*
 * Shows the script around a halted line above a DebugVariableList, and turns the list's
 * ContinueDebugging event into DebuggingFlag. The event also closes the window, so the caller
 * reads the flag after the window has gone. Window location and size come from the persistent
 * settings in InheritFromMainWindow, which must run before the window is shown for the manual
 * position to apply. The splitter distance is restored in OnShown, and all three values are saved
 * back when the form closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RhinoWindows.Forms;
using ScriptEditor.Controls;
using ScriptEditor.Model;

namespace ScriptEditor.Forms
{
    /// <summary>
    /// The window a breakpoint shows: the script around the halted line above the variable list.
    /// Its location, size and text area height are kept in the persistent settings.
    /// </summary>
    internal class BreakpointViewer : Form
    {
        private SplitContainer m_split;
        private TextBox txtSource;

        public BreakpointViewer()
        {
            InitializeComponent();

            FormUtilities.InitializeForm(this, EditScriptPlugIn.LocalizeWinForms);
        }

        public DebugVariableList BreakPointList { get; private set; }

        /// <summary>How the user chose to go on; set by the variable list's buttons.</summary>
        public DebugVariableList.DebuggingContinuationFlag DebuggingFlag { get; private set; }

        /// <summary>Takes the editor window's icon and opens where it was last closed.</summary>
        public void InheritFromMainWindow()
        {
            if (MainWindow.TheMainWindowExists)
                Icon = MainWindow.TheMainWindow.Icon;

            Point location = Utility.PersistentSettings.BreakPointViewerLocation;
            // An empty point means no location was saved, so the window keeps the CenterParent
            // start set in InitializeComponent.
            if (location != Point.Empty)
            {
                StartPosition = FormStartPosition.Manual;
                Location = location;
            }
            Size = Utility.PersistentSettings.BreakPointViewerSize;
        }

        /// <summary>Shows the halted line (zero-based) with the lines around it.</summary>
        public void SetLineNumber(int line)
        {
            Text = string.Format("Breakpoint at line {0}", line + 1);
            if (Documents.ActiveDocument == null)
                return;

            var lines = Documents.ActiveDocument.m_source.Lines;
            var text = new System.Text.StringBuilder();
            for (int i = Math.Max(0, line - 2); i < Math.Min(lines.Count, line + 3); i++)
                text.AppendLine(string.Format("{0}{1,5}: {2}", i == line ? ">" : " ", i + 1, lines[i]));
            txtSource.Text = text.ToString();
        }

        private void ContinueDebuggingEvent(DebugVariableList.DebuggingContinuationFlag flag)
        {
            // The flag is stored before Close so it can still be read once the window has closed.
            DebuggingFlag = flag;
            Close();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // This runs after showing, once the split has its real height. The stored distance is
            // clamped so a value saved from a taller window still leaves the list its minimum:
            // with height 300, a stored 400 and minimums of 25, the result is 275.
            m_split.SplitterDistance = Math.Max(m_split.Panel1MinSize, Math.Min(Utility.PersistentSettings.BreakPointViewerTextArea, m_split.Height - m_split.Panel2MinSize));
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            Utility.PersistentSettings.BreakPointViewerLocation = Location;
            Utility.PersistentSettings.BreakPointViewerSize = Size;
            Utility.PersistentSettings.BreakPointViewerTextArea = m_split.SplitterDistance;
            base.OnFormClosing(e);
        }

        private void InitializeComponent()
        {
            m_split = new SplitContainer();
            txtSource = new TextBox();
            BreakPointList = new DebugVariableList();
            m_split.Panel1.SuspendLayout();
            m_split.Panel2.SuspendLayout();
            m_split.SuspendLayout();
            SuspendLayout();
            // 
            // m_split
            // 
            m_split.Dock = DockStyle.Fill;
            m_split.Orientation = Orientation.Horizontal;
            m_split.Panel1.Controls.Add(txtSource);
            m_split.Panel2.Controls.Add(BreakPointList);
            // 
            // txtSource
            // 
            txtSource.Dock = DockStyle.Fill;
            txtSource.Multiline = true;
            txtSource.ReadOnly = true;
            txtSource.WordWrap = false;
            txtSource.ScrollBars = ScrollBars.Both;
            txtSource.Font = new Font(FontFamily.GenericMonospace, 9f);
            // 
            // BreakPointList
            // 
            BreakPointList.Dock = DockStyle.Fill;
            BreakPointList.ContinueDebugging += ContinueDebuggingEvent;
            // 
            // BreakpointViewer
            // 
            ClientSize = new Size(520, 380);
            Controls.Add(m_split);
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Breakpoint";
            m_split.Panel1.ResumeLayout(false);
            m_split.Panel2.ResumeLayout(false);
            m_split.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
