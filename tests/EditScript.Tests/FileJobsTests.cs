/*
 * These tests drive the editor's file jobs through host commands and menu items, much as a user
 * would. Each test except the one about reopening files runs its steps in Gui.Run, on the single
 * window thread where the editor's forms and Documents live. Scripts are written to a temporary
 * folder by Script. The tests close the documents they open so that later tests start from the
 * same open-document list. The shared static hooks Gui.MessageBoxAnswer and Gui.OnDialog are reset
 * in finally blocks.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Commands;
using Rhino.Commands;
using ScriptEditor.Controls;
using ScriptEditor.Forms;
using ScriptEditor.Model;
using Utility;
using Xunit;

namespace EditScript.Tests
{
    /// <summary>The host's commands and the editor's file jobs.</summary>
    [Collection("PlugIn")]
    public class FileJobsTests
    {
        /// <summary>
        /// The folder is created once, when the class is first used. The GUID in the "N" format is
        /// 32 hex digits with no dashes, which keeps the folder apart from other runs.
        /// </summary>
        private static readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "EditScriptFiles" + Guid.NewGuid().ToString("N"))).FullName;

        /// <summary>
        /// Any file of the same name in Folder is overwritten, so each test gets the text it asks
        /// for.
        /// </summary>
        private static string Script(string name, string text)
        {
            string path = Path.Combine(Folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void TheSyntaxEditorCommandOpensTheSyntaxTreeEditor()
        {
            Gui.Run(() =>
            {
                // Single fails if there is no SyntaxTreeEditor or more than one, so the editor is
                // disposed here to keep later tests from seeing a second one.
                Assert.Equal(Result.Success, HostJoin.Run(new CmdSyntaxEditor(), RunMode.Interactive));
                var editor = Application.OpenForms.OfType<SyntaxTreeEditor>().Single();
                Assert.True(editor.Visible);
                editor.Dispose();
            });
        }

        [Fact]
        public void TheLastFileReopensWhenTheHostStartsTheEditor()
        {
            // A host of its own, started as a user starts it, with the file in its recent list.
            string home = Directory.CreateDirectory(Path.Combine(Folder, "home")).FullName;
            string path = Script("last.rvb", "Call Rhino.Print(\"last one\")");
            // The config path sits under the private home given to the child process through
            // XDG_CONFIG_HOME, so it reads this recent list and not the one Gui set up for the
            // in-process tests.
            string config = Directory.CreateDirectory(Path.Combine(home, "TelteRa", "Rhinoceros", "5.0", "Monkey", "config")).FullName;
            File.WriteAllText(Path.Combine(config, "mrurecords.txt"), path + Environment.NewLine);
            // Host.exe is found by going five levels up from the test binaries into the stubs
            // build, so the path depends on that folder layout.
            string host = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "stubs", "Host", "bin", "Debug", "net48", "Host.exe"));
            var start = new ProcessStartInfo("mono", "\"" + host + "\" EditScript -RunActiveRhinoScript") { UseShellExecute = false, RedirectStandardOutput = true };
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = home;
            var output = new System.Text.StringBuilder();
            var ran = new System.Threading.ManualResetEventSlim();
            using (Process process = Process.Start(start))
            {
                // This handler runs off the test thread, so the shared builder is locked. The
                // signal is set only when the script's printed text arrives; e.Data is null when
                // the stream ends.
                process.OutputDataReceived += (s, e) =>
                {
                    lock (output)
                        output.AppendLine(e.Data);
                    if (e.Data != null && e.Data.Contains("last one"))
                        ran.Set();
                };
                process.BeginOutputReadLine();
                // A timeout does not fail the test by itself. The process is killed either way,
                // and the assertion on the collected output decides the result.
                ran.Wait(TimeSpan.FromMinutes(1));
                process.Kill();
            }
            lock (output)
                Assert.Contains("Call Rhino.Print(\"last one\")", output.ToString());
        }

        [Fact]
        public void FilesDroppedOnTheTabStripOpenAtTheFront()
        {
            string path = Script("dropped.rvb", "Dim dropped");
            Gui.Run(() =>
            {
                Gui.OpenEditor();
                var strip = Gui.Field<Control>(FileServer.ScriptServer, "FileTab");
                // The enter event allows both Copy and Move, and the strip is expected to choose
                // Copy.
                var enter = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { path }), 0, 0, 0, DragDropEffects.Copy | DragDropEffects.Move, DragDropEffects.None);
                // OnDragEnter and OnDragDrop are protected, so reflection calls them directly
                // without a real drag loop.
                typeof(Control).GetMethod("OnDragEnter", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(strip, new object[] { enter });
                Assert.Equal(DragDropEffects.Copy, enter.Effect);
                // This time the drop offers only Move, and the file must still open.
                var drop = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { path }), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move);
                typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(strip, new object[] { drop });
                // Index 0 means the dropped file went to the front of the tab list, not the end.
                Assert.Equal(path, Documents.OpenDocuments[0].FullPath);
                Assert.Equal(path, Documents.ActiveDocument.FullPath);
                Documents.CloseDocument(Documents.ActiveDocumentId);
            });
        }

        [Fact]
        public void EraseRecentFilesDeletesTheListOnlyOnYes()
        {
            string path = Script("recent.rvb", "Dim recent");
            Gui.Run(() =>
            {
                MainWindow window = Gui.OpenEditor();
                // Opening and then closing the file is what puts a record in the recent list.
                Documents.CloseDocument(Documents.OpenDocument(path));
                Assert.True(MRUFileServer.MruRecordCount() > 0);
                try
                {
                    // The Gui timer gives this answer to the confirmation box, so with No the list
                    // must stay.
                    Gui.MessageBoxAnswer = DialogResult.No;
                    Gui.Click(window, "EraseMRURecordToolStripMenuItem");
                    Assert.True(MRUFileServer.MruRecordCount() > 0);
                    Gui.MessageBoxAnswer = DialogResult.Yes;
                    Gui.Click(window, "EraseMRURecordToolStripMenuItem");
                    Assert.Equal(0, MRUFileServer.MruRecordCount());
                }
                finally { Gui.MessageBoxAnswer = DialogResult.Yes; }
            });
        }

        [Fact]
        public void SaveAllWritesEveryModifiedScript()
        {
            string first = Script("first.rvb", "Dim a"), second = Script("second.rvb", "Dim b");
            Gui.Run(() =>
            {
                MainWindow window = Gui.OpenEditor();
                Guid one = Documents.OpenDocument(first), two = Documents.OpenDocument(second);
                // Changing m_source.Text is what marks each document as modified before Save All.
                Documents.DocumentFromId(one).m_source.Text = "Dim a1";
                Documents.DocumentFromId(two).m_source.Text = "Dim b2";
                Gui.Click(window, "SaveAllToolStripMenuItem");
                Assert.Empty(Documents.ModifiedFiles);
                Documents.CloseDocument(one);
                Documents.CloseDocument(two);
            });
            // StartsWith lets the check pass whatever the save writes after the text.
            Assert.StartsWith("Dim a1", File.ReadAllText(first));
            Assert.StartsWith("Dim b2", File.ReadAllText(second));
        }

        [Fact]
        public void TheTabMenuClosesAllOthersAndThenAll()
        {
            Gui.Run(() =>
            {
                Gui.OpenEditor();
                Guid kept = Documents.NewDocument("Dim kept", true);
                Documents.NewDocument("Dim other", false);
                int index = Documents.OpenDocuments.FindIndex(d => d.Id == kept);
                var strip = Gui.Field<Control>(FileServer.ScriptServer, "FileTab");
                Func<string, ToolStripItem> item = text =>
                {
                    // The right click at x = 5 + index * 100 is meant to land on the kept tab; for
                    // index 2 that is x = 205. The menu is closed at once because only its items
                    // are needed.
                    WindowsAndPagesTests.ClickTabStrip(MouseButtons.Right, 5 + index * 100);
                    var menu = Gui.Field<ContextMenuStrip>(strip, "m_context_menu");
                    menu.Close();
                    return menu.Items.Cast<ToolStripItem>().Single(i => i.Text == text);
                };

                item("Close all others").PerformClick();
                // After "Close all others" only the kept document may remain.
                Assert.Equal(new[] { kept }, Documents.OpenDocuments.Select(d => d.Id));
                item("Close All").PerformClick();
                Assert.Null(Documents.DocumentFromId(kept));
                // After Close All the editor is left with exactly one document, not zero.
                Assert.Equal(1, Documents.DocumentCount);
            });
        }

        [Fact]
        public void CtrlTabSwitchesToTheNextScript()
        {
            Gui.Run(() =>
            {
                MainWindow window = Gui.OpenEditor();
                Guid first = Documents.NewDocument("Dim a", true);
                Guid second = Documents.NewDocument("Dim b", false);
                Documents.SetActiveDoc(first);
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { new KeyEventArgs(Keys.Control | Keys.Tab) });
                // The expected id wraps with the modulo: if first sits at the last index n-1, the
                // next one is at index 0.
                Assert.Equal(Documents.OpenDocuments[(Documents.OpenDocuments.FindIndex(d => d.Id == first) + 1) % Documents.DocumentCount].Id, Documents.ActiveDocumentId);
                Documents.CloseDocument(first);
                Documents.CloseDocument(second);
            });
        }

        [Fact]
        public void ClosingTheEditorPromptsForModifiedScriptsAndEditScriptShowsItAgain()
        {
            var listed = new System.Collections.Generic.List<string>();
            // Returning true tells Gui's dialog answering that this form is handled. The file
            // names are recorded, then Close All is clicked.
            Gui.OnDialog = form =>
            {
                if (!(form is SaveModifiedFilesDialog))
                    return false;
                listed.AddRange(Gui.Field<CheckedListBox>(form, "lstFiles").Items.Cast<string>());
                Gui.Field<Button>(form, "btnCloseAll").PerformClick();
                return true;
            };
            try
            {
                Gui.Run(() =>
                {
                    MainWindow window = Gui.OpenEditor();
                    Guid id = Documents.NewDocument("Dim a", true);
                    Documents.ActiveDocument.m_source.Text = "Dim closing";
                    // The setting is switched on so that Exit must show the
                    // SaveModifiedFilesDialog.
                    PersistentSettings.PromptSaveAllOnClose = true;
                    Gui.Click(window, "ExitToolStripMenuItem");
                    Assert.False(window.Visible);
                    // A new, unsaved script is listed under the name "~untitled.rvb".
                    Assert.Contains("~untitled.rvb", listed);

                    HostJoin.Run(new CmdEditScript(), RunMode.Interactive);
                    // EditScript must show the same window instance again, which shows Exit hid it
                    // and did not dispose of it.
                    Assert.Same(window, MainWindow.TheMainWindow);
                    Assert.True(window.Visible);
                    // The document is marked unmodified before it is closed, as Gui.WithScript
                    // also does for its scripts.
                    Documents.ActiveDocument.Modified = false;
                    Documents.CloseDocument(id);
                });
            }
            finally { Gui.OnDialog = null; }
        }
    }
}
