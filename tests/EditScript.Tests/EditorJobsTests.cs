/*
 * Test the editor's document and debugging jobs through the Documents, FileServer and HostJoin
 * statics: opening, saving, Save As, new and close together with the recent-files list; debug runs
 * that send a rewritten script to the host; the status bar's procedure name; the debug engine's
 * variable viewer; and the For…Next snippet front end. Each test opens the editor inside Gui.Run.
 * Modal prompts are answered through Gui.MessageBoxAnswer, Gui.FileDialogAnswer or Gui.OnDialog,
 * and any answer a test sets is reset in a finally block so later tests in the shared collection
 * start clean.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Rhino.Runtime;
using ScriptEditor.Controls;
using ScriptEditor.Forms;
using ScriptEditor.Model;
using Utility;
using Xunit;

namespace EditScript.Tests
{
    /// <summary>The editor's jobs, in the editor window opened by the host's EditScript command.</summary>
    [Collection("PlugIn")]
    public class EditorJobsTests
    {
        /// <summary>
        /// A fresh folder for each run, so the saved scripts never meet files from an earlier run.
        /// </summary>
        private static readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "EditScriptJobs" + Guid.NewGuid().ToString("N"))).FullName;

        internal const string DebugScript = "Option Explicit\r\nDim g\r\ng = 1\r\nCall Main()\r\nSub Main()\r\n  Dim l\r\n  l = g\r\nEnd Sub";

        [Fact]
        public void NewOpenSaveSaveAsAndCloseAScriptAndTheMruList()
        {
            Gui.Run(() =>
            {
                Gui.OpenEditor();
                string path = Path.Combine(Folder, "a.rvb");
                File.WriteAllText(path, "Option Explicit\r\nDim a\r\na = 1\r\n'<ScriptEditor/Breakpoints>2;");

                Guid id = Documents.OpenDocument(path);
                ScriptDocument doc = Documents.ActiveDocument;
                Assert.Equal(id, doc.Id);
                Assert.Equal("Option Explicit\r\nDim a\r\na = 1", doc.m_source.Text);
                Assert.Equal(0, doc.m_source.LineStyles.GetLineStyle(2));
                // The most recently opened file comes first in the recent-files list.
                Assert.Equal(path, MRUFileServer.GetMRURecords()[0].FullName);

                doc.m_source.Text = "Option Explicit\r\nDim b";
                // Editing the text marks the document modified, and a successful Save clears the
                // mark.
                Assert.True(doc.Modified);
                Assert.True(doc.Save());
                Assert.False(doc.Modified);
                // StartsWith, so anything saved after the text, such as a breakpoint line, does
                // not fail the check.
                Assert.StartsWith("Option Explicit\r\nDim b", File.ReadAllText(path));

                string other = Path.Combine(Folder, "b.rvb");
                // This path answers the Save As dialog; the finally clears it so no later dialog
                // gets it.
                Gui.FileDialogAnswer = other;
                try { Assert.True(doc.SaveAs()); }
                finally { Gui.FileDialogAnswer = null; }
                Assert.Equal(other, doc.FullPath);
                Assert.StartsWith("Option Explicit\r\nDim b", File.ReadAllText(other));
                Assert.Equal(other, MRUFileServer.GetMRURecords()[0].FullName);

                // A write that fails, here to a file another program holds, keeps the script modified under its name.
                doc.m_source.Text += "\r\nDim c";
                string held = Path.Combine(Folder, "held.rvb");
                Gui.FileDialogAnswer = held;
                try
                {
                    // FileShare.None keeps the file locked until the using block ends, so both the
                    // Save As and the SaveDocument call inside it fail to write.
                    using (File.Open(held, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                    {
                        Assert.False(doc.SaveAs());
                        Documents.SaveDocument(id, true);
                    }
                }
                finally { Gui.FileDialogAnswer = null; }
                // After the failures the document keeps its last good path and stays modified, and
                // once the lock is gone a plain Save to that path succeeds.
                Assert.Equal(other, doc.FullPath);
                Assert.True(doc.Modified);
                Assert.True(doc.Save());

                // The new script starts with the default header and becomes active; closing it
                // makes the first document active again.
                Guid fresh = Documents.NewDefaultRhinoScript(true);
                Assert.StartsWith("Option Explicit\r\n'Script written by", Documents.ActiveDocument.m_source.Text);
                Documents.CloseDocument(fresh);
                Assert.Null(Documents.DocumentFromId(fresh));
                Assert.Equal(id, Documents.ActiveDocumentId);
            });
        }

        [Fact]
        public void DebugRunHandsTheHostTheScriptWithBreakPointCallsAndRoutines()
        {
            Gui.Run(() =>
            {
                Gui.OpenEditor();
                Documents.NewDocument(DebugScript, true);
                // Style 0 marks a user breakpoint, here on "g = 1".
                Documents.ActiveDocument.m_source.LineStyles.SetLineStyle(2, 0);

                bool ran = false;
                // HostOutput collects what is sent to the host while the run starts and returns it
                // as a list.
                List<string> output = Gui.HostOutput(() => ran = FileServer.ScriptServer.RunDebugScript());

                Assert.True(ran);
                // Joined and split again because one output entry can hold several script lines.
                string[] script = string.Join("\n", output).Split('\n');
                Assert.StartsWith("! -_NoEcho -_RunScript (", script.First(l => l.StartsWith("!")));
                // The user breakpoint call is put in front of the line's own code. At global scope
                // only globals are passed, so the local name and value slots and the others are
                // Null.
                Assert.Contains("Call RhinoScriptUserBreakPoint(2, Array(\"g\"), Array(g), Null, Null, Null, Null, Null, Null) : g = 1", script);
                Assert.Contains(script, l => l.StartsWith("Call RhinoScriptAutoBreakPoint(6, Array(\"g\"), Array(g), Array(\"l\"), Array(l), ") && l.EndsWith("l = g"));
                Assert.Contains(script, l => l.StartsWith("Sub RhinoScriptUserBreakPoint("));
                // The plug-in's id replaces the placeholder in the added routines.
                Assert.Contains(script, l => l.Contains(EditScriptPlugIn.ThePlugIn.Id.ToString()));
                Assert.DoesNotContain("{{PLUGINUUID}}", string.Join("\n", script));
                // The routines fetch the debug engine once a run, so the viewer's choice holds.
                Assert.Single(script, l => l.Contains("Rhino.GetPlugInObject"));
                Documents.CloseDocument(Documents.ActiveDocumentId);
            });
        }

        [Fact]
        public void StatusBarNamesTheProcedureAroundTheCaret()
        {
            Gui.Run(() =>
            {
                Gui.OpenEditor();
                Documents.NewDocument(DebugScript, true);
                FileServer server = FileServer.ScriptServer;
                var label = server.Controls.Find("lblProcBlock", true)[0];

                Documents.ActiveDocument.m_source.Position = new System.Drawing.Point(0, 6);
                server.UpdateStatusBar();
                Assert.Equal("Proc: Main", label.Text);
                Documents.ActiveDocument.m_source.Position = new System.Drawing.Point(0, 2);
                server.UpdateStatusBar();
                Assert.Equal("Global Scope", label.Text);

                var nodes = server.IterateSyntaxNodes(6).Cast<QWhale.Syntax.ISyntaxNode>();
                Assert.Contains(nodes, n => n.Name == "Main" && n.NodeType == (int)QWhale.Syntax.NetNodeType.Sub);
                Documents.CloseDocument(Documents.ActiveDocumentId);
            });
        }

        [Fact]
        public void DebugRunRefusesAScriptWithoutOptionExplicit()
        {
            Gui.Run(() =>
            {
                Gui.OpenEditor();
                Documents.NewDocument("Dim g\r\ng = 1", true);
                // Cleared so that Contains below sees only this run's message, which OK dismisses.
                Gui.Answered.Clear();
                Gui.MessageBoxAnswer = DialogResult.OK;

                bool ran = false;
                List<string> output = Gui.HostOutput(() => ran = FileServer.ScriptServer.RunDebugScript());

                // Without Option Explicit the run is refused before anything reaches the host, and
                // a message titled "RhinoScript Debugger" is shown instead.
                Assert.False(ran);
                Assert.Empty(output);
                Assert.Contains("RhinoScript Debugger", Gui.Answered);
                Documents.CloseDocument(Documents.ActiveDocumentId);
            });
        }

        [Fact]
        public void DebugFrontEndShowsTheCachedVariablesAndTakesTheUsersChoice()
        {
            // The engine belongs to the shared plug-in, so it is enabled again at the end for the
            // tests that follow.
            var engine = HostJoin.PlugIn.DebugEngine;
            var shown = new List<string>();
            Gui.OnDialog = form =>
            {
                var viewer = form as BreakpointViewer;
                if (viewer == null)
                    return false;
                // Collects each variable row and the viewer's title before running to the end.
                foreach (TreeNode node in viewer.BreakPointList.tvwVariableList.Nodes)
                    shown.Add(node.Text);
                shown.Add(viewer.Text);
                // btnRunToEnd is private to DebugVariableList, so it is read by reflection;
                // clicking it turns the engine off, as the Enabled check after the run shows.
                var button = (ToolStripButton)typeof(DebugVariableList).GetField("btnRunToEnd", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(viewer.BreakPointList);
                button.PerformClick();
                return true;
            };
            try
            {
                Gui.Run(() =>
                {
                    engine.EngineEnabled = true;
                    engine.ClearDebugCache();
                    engine.SetCurrentLine(3);
                    engine.CacheGlobals(new object[] { "g" }, new object[] { 42 });
                    engine.CacheLocals(new object[] { "l" }, new object[] { "text" });
                    Assert.True(engine.DisplayDebugFrontEnd());
                });
            }
            finally { Gui.OnDialog = null; }

            Assert.Contains(shown, t => t.StartsWith("g"));
            Assert.Contains(shown, t => t.StartsWith("l"));
            Assert.Contains("Breakpoint at line 4", shown);
            Assert.False(engine.Enabled());
            engine.EngineEnabled = true;
        }

        [Fact]
        public void ForNextFrontEndChangesReachTheInsertedSnippet()
        {
            // The integer loop takes the variable typed in and the default start and end, 0 and
            // 100.
            Assert.Contains("For k = 0 To 100", InsertForNext(form =>
            {
                ((TextBox)form.Controls.Find("txtIterationVariable", true)[0]).Text = "k";
                ((CheckBox)form.Controls.Find("chkIntegerLoop", true)[0]).Checked = true;
            }));
            // A second front end opens fresh, so the variable keeps its default i; without the
            // integer option the start, step and end are written as decimals.
            Assert.Contains("For i = 0.25 To 100.0 Step 0.01", InsertForNext(form =>
            {
                ((CheckBox)form.Controls.Find("chkIntegerLoop", true)[0]).Checked = false;
                ((NumericUpDown)form.Controls.Find("numStart", true)[0]).Value = 0.25m;
                ((NumericUpDown)form.Controls.Find("numStep", true)[0]).Value = 0.01m;
            }));
        }

        /// <summary>Runs the For…Next snippet, sets its front end and inserts what it makes.</summary>
        private static string InsertForNext(Action<Form> frontEnd)
        {
            // Only a visible SnippetEditor is filled in by the caller's action and then accepted
            // with OK; any other form is passed on.
            Gui.OnDialog = form =>
            {
                if (!(form is SnippetEditor) || !form.Visible)
                    return false;
                frontEnd(form);
                form.DialogResult = DialogResult.OK;
                return true;
            };
            string inserted = null;
            try
            {
                // RunSnippet returns the text it inserted, which is what the caller checks.
                Gui.Run(() => inserted = HostJoin.PlugIn.SnippetServer.RunSnippet("For…Next"));
            }
            finally { Gui.OnDialog = null; }
            return inserted;
        }
    }
}
