/*
 * Tests the Script menu and toolbar: running the script or its selected lines, toggling
 * breakpoints, changing breakpoints by kind, and resetting the engine. Most tests use
 * Gui.WithScript, which passes them the editor window. They read back either the text sent to the
 * host through Gui.HostOutput or the line styles that mark breakpoints. Styles() returns one style
 * per line of the active document, with -1 where a line has no breakpoint, so a whole script
 * compares as one array.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Rhino.Runtime;
using ScriptEditor.Controls;
using ScriptEditor.Forms;
using ScriptEditor.Model;
using Utility;
using Xunit;

namespace EditScript.Tests
{
    /// <summary>Running scripts and their breakpoints, from the editor's Script menu and toolbar.</summary>
    [Collection("PlugIn")]
    public class RunJobsTests
    {
        private static int[] Styles()
        {
            var source = Documents.ActiveDocument.m_source;
            return Enumerable.Range(0, source.Lines.Count).Select(source.LineStyles.GetLineStyle).ToArray();
        }

        [Fact]
        public void RunHidesTheEditorHandsTheHostTheScriptAndAsksAtTheHostBeforeReturning()
        {
            const string script = "Call Rhino.Print(\"run\")";
            var host = new Form();
            var prompts = new List<string>();
            Action<string> prompt = prompts.Add;
            string typed = null;
            // Every 50 ms the timer answers a waiting host line prompt with whatever typed holds
            // at that moment, so each run below gets its own answer.
            var answer = new Timer { Interval = 50 };
            answer.Tick += (s, e) => { if (HostSide.WaitingForLine) HostSide.TypeLine(typed); };
            // Both settings are saved here and put back in finally, because the test changes them.
            bool hide = PersistentSettings.HideDuringExecution, ask = PersistentSettings.DisplayReturnPrompt;
            Gui.WithScript(script, window =>
            {
                host.Show();
                HostSide.MainWindow = host;
                HostSide.PromptChanged += prompt;
                answer.Start();
                try
                {
                    // Forced off first, so a single click on the menu item must turn the setting
                    // on.
                    PersistentSettings.HideDuringExecution = false;
                    Gui.Click(window, "HideDuringExecutionToolStripMenuItem");
                    Assert.True(PersistentSettings.HideDuringExecution);
                    PersistentSettings.DisplayReturnPrompt = true;
                    bool shownDuringRun = true;
                    // Runs for each output line and stays true only if the window was visible for
                    // every one of them.
                    Action<string> watch = line => shownDuringRun &= window.Visible;

                    // Answering "HideEditor" at the return prompt: the script text must reach the
                    // host, the window must stay hidden throughout, and the completed prompt must
                    // have appeared.
                    typed = "HideEditor";
                    HostSide.Output += watch;
                    List<string> output;
                    try { output = Gui.HostOutput(() => Gui.Click(window, "RunToolStripMenuItem")); }
                    finally { HostSide.Output -= watch; }
                    Assert.Contains(script, output);
                    Assert.False(shownDuringRun);
                    Assert.Contains(prompts, p => p.StartsWith("RhinoScript completed"));
                    Assert.False(window.Visible);

                    // An empty answer, this time after a run from the toolbar button, must bring
                    // the editor back.
                    typed = "";
                    output = Gui.HostOutput(() => Gui.Field<ToolStripSplitButton>(window, "btnRunScriptNew").PerformButtonClick());
                    Assert.Contains(script, output);
                    Assert.True(window.Visible);
                }
                finally
                {
                    // Runs even when an assertion fails; ShowShepard comes last so the editor is
                    // back on screen for later tests.
                    answer.Dispose();
                    HostSide.PromptChanged -= prompt;
                    HostSide.MainWindow = null;
                    host.Dispose();
                    PersistentSettings.HideDuringExecution = hide;
                    PersistentSettings.DisplayReturnPrompt = ask;
                    window.WindowServer.ShowShepard();
                }
            });
        }

        [Fact]
        public void RunSelectedRunsOnlyTheSelectedWholeLines()
        {
            Gui.WithScript("a = 1\r\nb = 2\r\nc = 3", window =>
            {
                FileServer.ScriptServer.TextEditor.Selection.SetSelection(QWhale.Editor.SelectionType.Stream, new Point(2, 1), new Point(4, 1));
                List<string> output = Gui.HostOutput(() => Gui.Click(window, "RunSelectedToolStripMenuItem"));
                Assert.Contains(output, line => line.TrimEnd() == "b = 2");
                Assert.DoesNotContain(output, line => line.Contains("a = 1") || line.Contains("c = 3"));
                window.WindowServer.ShowShepard();
            });
        }

        [Fact]
        public void TheToolbarAndAGutterClickToggleABreakpoint()
        {
            Gui.WithScript("Option Explicit\r\nDim a\r\na = 1\r\na = 2", window =>
            {
                Documents.ActiveDocument.m_source.Position = new Point(0, 2);
                Gui.Field<ToolStripSplitButton>(window, "btnToggleBreakPoint").PerformButtonClick();
                Assert.Equal(0, Styles()[2]);

                var editor = FileServer.ScriptServer.TextEditor;
                var gutter = Gui.Field<Control>(editor, "m_gutter");
                int y = editor.TextToScreen(new Point(0, 3)).Y + 4;
                Cursor.Position = gutter.PointToScreen(new Point(4, y));
                typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(gutter, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 4, y, 0) });
                Assert.Equal(new[] { -1, -1, 0, 0 }, Styles());
            });
        }

        [Fact]
        public void BreakpointsAreDeactivatedReactivatedAndClearedByKind()
        {
            Gui.WithScript("Option Explicit\r\na = 1\r\na = 2\r\na = 3", window =>
            {
                var styles = Documents.ActiveDocument.m_source.LineStyles;
                styles.SetLineStyle(1, 0);
                styles.SetLineStyle(2, 1);
                styles.SetLineStyle(3, 2);
                // Deactivate turns 0 into 1 and leaves 2 alone; Reactivate then turns both 1s into
                // 0.
                Gui.Click(window, "DeactivateBreakpointsToolStripMenuItem");
                Assert.Equal(new[] { -1, 1, 1, 2 }, Styles());
                Gui.Click(window, "ReactivateBreakpointsToolStripMenuItem");
                Assert.Equal(new[] { -1, 0, 0, 2 }, Styles());
                styles.SetLineStyle(2, 1);
                Gui.Click(window, "ClearInactiveBreakpointsToolStripMenuItem");
                Assert.Equal(new[] { -1, 0, -1, 2 }, Styles());
                Gui.Click(window, "ClearInvalidBreakpointsToolStripMenuItem");
                Assert.Equal(new[] { -1, 0, -1, -1 }, Styles());
                Gui.Click(window, "ClearAllBreakpointsToolStripMenuItem");
                Assert.Equal(new[] { -1, -1, -1, -1 }, Styles());
            });
        }

        [Fact]
        public void ResetScriptEngineAsksTheHostToResetIt()
        {
            Gui.Run(() =>
            {
                MainWindow window = Gui.OpenEditor();
                // The menu item must send the host the _-ResetRhinoScript command, seen in the
                // captured host output.
                Assert.Contains("_-ResetRhinoScript", Gui.HostOutput(() => Gui.Click(window, "ResetScriptEngineToolStripMenuItem")));
            });
        }
    }
}
