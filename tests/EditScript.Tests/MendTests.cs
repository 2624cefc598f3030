/*
 * Checks the rules behind many editor jobs: running and breakpoints, saving, parser options, find,
 * outlining, syntax trees, the save questions and linking to the host window. Most tests work
 * inside Gui.Run against the one shared editor. They then leave it as they found it: they close
 * their documents, clear Modified where a close would otherwise be held, and restore changed
 * settings or handlers in finally blocks. Files the tests write go to one temporary folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Commands;
using Rhino.Commands;
using Rhino.Runtime;
using ScriptEditor.Controls;
using ScriptEditor.Model;
using Syntax;
using Utility;
using Xunit;

namespace EditScript.Tests
{
    /// <summary>The rules the editor's jobs rest on, each where a slip once gave a wrong result.</summary>
    [Collection("PlugIn")]
    public class MendTests
    {
        /// <summary>
        /// Created once, when the class is first used; the GUID in the name keeps each run's files
        /// apart from earlier ones.
        /// </summary>
        private static readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "EditScriptMends" + Guid.NewGuid().ToString("N"))).FullName;

        [Fact]
        public void RunActiveScriptCommandRunsWithoutAskingAboutAnotherScript()
        {
            var output = new List<string>();
            // One delegate is kept so exactly that handler is added and then removed around the
            // run.
            Action<string> capture = output.Add;
            Gui.Run(() =>
            {
                Gui.OpenEditor();
                Documents.NewDocument("Call Rhino.Print(\"hi\")", true);
                // Answered is emptied just before the command, so the empty check afterwards shows
                // the command asked no question.
                Gui.Answered.Clear();
                HostSide.Output += capture;
                try { Assert.Equal(Result.Success, HostJoin.Run(new CmdRunActiveScript(), RunMode.Scripted)); }
                finally { HostSide.Output -= capture; }
                Documents.CloseDocument(Documents.ActiveDocumentId);
            });
            Assert.Empty(Gui.Answered);
            Assert.Contains("Call Rhino.Print(\"hi\")", output);
        }

        [Fact]
        public void InvalidBreakPointIsRemovedWhenPreventedAndMarkedOtherwise()
        {
            Gui.Run(() =>
            {
                Gui.OpenEditor();
                Documents.NewDocument("Option Explicit\r\nSub Main()\r\n  Main = 1\r\nEnd Sub", true);
                var styles = Documents.ActiveDocument.m_source.LineStyles;
                try
                {
                    // With PreventInvalid on, a breakpoint on the Sub line is removed outright,
                    // leaving -1.
                    PersistentSettings.BreakPoint_PreventInvalid = true;
                    styles.SetLineStyle(1, 0);
                    FileServer.ScriptServer.FixBreakPoint(1);
                    Assert.Equal(-1, styles.GetLineStyle(1));

                    // With PreventInvalid off, the same line keeps a mark, but with style 2
                    // instead of 0.
                    PersistentSettings.BreakPoint_PreventInvalid = false;
                    styles.SetLineStyle(1, 0);
                    FileServer.ScriptServer.FixBreakPoint(1);
                    Assert.Equal(2, styles.GetLineStyle(1));

                    // The assignment line is a valid place for a breakpoint, so its style 0 stays
                    // as set.
                    styles.SetLineStyle(2, 0);
                    FileServer.ScriptServer.FixBreakPoint(2);
                    Assert.Equal(0, styles.GetLineStyle(2));
                }
                finally { PersistentSettings.BreakPoint_PreventInvalid = true; }
                // The setting is turned back on even when an assertion fails, because later tests
                // read it.
                Documents.CloseDocument(Documents.ActiveDocumentId);
            });
        }

        [Fact]
        public void SaveKeepsTheBreakPointTagsWhenTheOptionPageStoresThem()
        {
            string path = Path.Combine(Folder, "tags.rvb");
            // Three lines, so index 2 is "a = 1", the last line, where the breakpoint goes.
            File.WriteAllText(path, "Option Explicit\r\nDim a\r\na = 1");
            Gui.Run(() =>
            {
                Gui.OpenEditor();
                Documents.OpenDocument(path);
                ScriptDocument doc = Documents.ActiveDocument;
                // The option is set the way a user sets it: the page is created and shown, its
                // checkbox is ticked, and SaveSettings is called.
                var page = new DebuggerOptionsPage();
                page.CreateControl();
                page.Show();
                ((System.Windows.Forms.CheckBox)page.Controls.Find("chkStoreBreakpoints", true)[0]).Checked = true;
                page.SaveSettings();
                doc.m_source.LineStyles.SetLineStyle(2, 0);
                // The style change is marked as an edit by setting Modified by hand, and Save must
                // report success.
                doc.Modified = true;
                Assert.True(doc.Save());
                Documents.CloseDocument(doc.Id);
            });
            // The saved text must end with the script followed by a comment line listing the
            // breakpoint lines, here "2;" for the one set above.
            Assert.EndsWith("a = 1\n'<ScriptEditor/Breakpoints>2;", File.ReadAllText(path));
        }

        [Fact]
        public void AutoCompletionSettingReachesTheParser()
        {
            // Reading PlugIn creates the one shared plug-in if no earlier test has, before any
            // setting is written.
            Assert.NotNull(HostJoin.PlugIn);
            PersistentSettings.Editor_AutoCompletion = true;
            // A parser is made after each change, and its Options must carry the AutoCompletion
            // bit only while the setting is on.
            Assert.True((EditScriptPlugIn.CreateDefaultVBScriptParser(false).Options & QWhale.Syntax.SyntaxOptions.AutoCompletion) != 0);
            PersistentSettings.Editor_AutoCompletion = false;
            Assert.True((EditScriptPlugIn.CreateDefaultVBScriptParser(false).Options & QWhale.Syntax.SyntaxOptions.AutoCompletion) == 0);
        }

        [Fact]
        public void GlobalsAndLocalsShowTheirOwnIcons()
        {
            Gui.Run(() =>
            {
                var list = new DebugVariableList();
                list.RegisterLocals(new List<string> { "l" }, new List<object> { 1 });
                list.RegisterGlobals(new List<string> { "g" }, new List<object> { 2 });
                // The image list holds the local icon at 1 and the global icon at 2.
                var nodes = list.tvwVariableList.Nodes.Cast<System.Windows.Forms.TreeNode>();
                // The local and the global sit side by side at the top of the tree, each found by
                // its name.
                Assert.Equal(1, nodes.Single(n => n.Text == "l").ImageIndex);
                Assert.Equal(2, nodes.Single(n => n.Text == "g").ImageIndex);
            });
        }

        [Fact]
        public void ViewOptionsAndFindNextWorkFromTheMenusAndSurviveARestart()
        {
            Gui.Run(() =>
            {
                var window = Gui.OpenEditor();
                var editor = FileServer.ScriptServer.TextEditor;
                Guid id = Documents.NewDocument("apple pear apple", true);
                // Menu items are private instance fields of the window, read by reflection.
                Func<string, System.Windows.Forms.ToolStripMenuItem> item = name => (System.Windows.Forms.ToolStripMenuItem)window.GetType()
                    .GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(window);

                // Only the bit under mask 16 is compared, so one click must flip that bit and a
                // second click must flip it back.
                var before = editor.LineSeparator.Options & (QWhale.Editor.SeparatorOptions)16;
                item("ProcedureSeperatorsToolStripMenuItem").PerformClick();
                Assert.NotEqual(before, editor.LineSeparator.Options & (QWhale.Editor.SeparatorOptions)16);
                item("ProcedureSeperatorsToolStripMenuItem").PerformClick();
                Assert.Equal(before, editor.LineSeparator.Options & (QWhale.Editor.SeparatorOptions)16);

                // Columns 0 to 5 of "apple pear apple" select the first "apple". Find Next must
                // land on the second one, at 11: 6 for "apple " plus 5 for "pear ".
                editor.Selection.SetSelection(QWhale.Editor.SelectionType.Stream, new System.Drawing.Point(0, 0), new System.Drawing.Point(5, 0));
                item("FindNextToolStripMenuItem").PerformClick();
                Assert.Equal(11, editor.Selection.SelectionStart);

                // A restart is played by writing WordWrap into the plug-in's settings and loading
                // the editor settings again; word wrap must come back on.
                HostJoin.PlugIn.Settings.SetBool("Editor.WordWrap", true);
                PersistentSettings.LoadEditorSettings(editor);
                Assert.True(editor.WordWrap);
                // Set back off and reloaded, so later tests get an editor without word wrap.
                HostJoin.PlugIn.Settings.SetBool("Editor.WordWrap", false);
                PersistentSettings.LoadEditorSettings(editor);
                Documents.CloseDocument(id);
            });
        }

        [Fact]
        public void CollapsedRegionsStayWithTheirDocumentAcrossTabs()
        {
            Gui.Run(() =>
            {
                Gui.OpenEditor();
                var editor = FileServer.ScriptServer.TextEditor;
                // The first script's Sub is collapsed, a second document becomes active, and then
                // the first is made active again.
                Guid first = Documents.NewDocument("Sub A()\r\n  x = 1\r\nEnd Sub", true);
                editor.Outlining.CollapseToDefinitions();
                Guid second = Documents.NewDocument("Dim b", true);
                Documents.SetActiveDoc(first);

                var ranges = new List<QWhale.Common.IRange>();
                editor.Outlining.GetOutlineRanges(ranges);
                // After the switch back, the first script must report exactly one outline range.
                Assert.Single(ranges);
                Documents.CloseDocument(second);
                Documents.CloseDocument(first);
            });
        }

        [Fact]
        public void AMemberKeepsItsOnlyOneLetterParameter()
        {
            var member = new SyntaxMember(null);
            // Setting Signature parses the parameters: "Foo(x)" yields one parameter named "x"
            // even though the name is one letter long, and "Foo()" empties the list.
            member.Signature = "Foo(x)";
            Assert.Single(member.Parameters);
            Assert.Equal("x", member.Parameters[0].Name);
            member.Signature = "Foo()";
            Assert.Empty(member.Parameters);
        }

        [Fact]
        public void CompilingATreeThatDoesNotCompileFailsWithTheCompilersMessage()
        {
            // The plug-in must exist, because the tree's stored version is read back from its
            // settings at the end.
            Assert.NotNull(HostJoin.PlugIn);
            string path = Path.Combine(Folder, "Broken.syntaxml");
            // The only member is named "Bad Name", with a space in it, and the compile is expected
            // to fail.
            File.WriteAllText(path, "<syntaxtree><properties><name>Broken</name><version>1</version></properties>" +
                "<category><properties><name>Misc</name></properties><member><name>Bad Name</name>" +
                "<returnvalue><type>String</type></returnvalue></member></category></syntaxtree>");
            var tree = SyntaxTree.Read(path, new XMLLog());

            string log = "";
            // A failed compile returns false and writes the compiler's error into log, including a
            // "Message: " line.
            Assert.False(CustomSyntaxCompiler.CompileSyntaxTree(tree, true, ref log));
            Assert.Contains("Compiler error", log);
            Assert.Contains("Message: ", log);

            // Built to its file for the method browser, the failed tree records no version to reuse.
            Gui.Run(() => Assert.False(tree.InstantiateInstance()));
            // -1 is only the default given to GetInteger, so getting it back means no
            // Broken_ShellVersion was stored.
            Assert.Equal(-1, HostJoin.PlugIn.Settings.GetInteger("Broken_ShellVersion", -1));
        }
        [Fact]
        public void RemoveTrailingSpacesTrimsEverySelectedLine()
        {
            Gui.Run(() =>
            {
                var window = Gui.OpenEditor();
                // Two lines end in two spaces and one ends in one. With everything selected, the
                // item must trim every line, the last one included.
                Guid id = Documents.NewDocument("a = 1  \r\nb = 2 \r\nc = 3  ", true);
                FileServer.ScriptServer.TextEditor.Selection.SelectAll();
                Gui.Click(window, "RemoveTrailingSpacesToolStripMenuItem");
                Assert.Equal("a = 1\r\nb = 2\r\nc = 3", Documents.ActiveDocument.m_source.Text);
                // Modified is cleared so the close below is not held by the edit.
                Documents.ActiveDocument.Modified = false;
                Documents.CloseDocument(id);
            });
        }

        [Fact]
        public void AFindInFilesHitInAnotherScriptSelectsTheWordFound()
        {
            Gui.Run(() =>
            {
                var window = Gui.OpenEditor();
                Guid other = Documents.NewDocument("Sub A()\r\n  apple = 1\r\nEnd Sub", false);
                // "Dim pear" becomes active and has no hit, so result 0 is the "apple" line of the
                // other script.
                Guid active = Documents.NewDocument("Dim pear", true);
                Gui.Click(window, "FindInFilesToolStripMenuItem");
                var results = System.Windows.Forms.Application.OpenForms.OfType<ScriptEditor.Forms.FindInFilesResults>().Single();
                Gui.Field<System.Windows.Forms.ToolStripTextBox>(results, "txtNewSearch").Text = "apple";
                Gui.Field<System.Windows.Forms.ToolStripButton>(results, "btnNewSearch").PerformClick();
                var list = Gui.Field<System.Windows.Forms.ListView>(results, "lstResults");
                // Only result 0 is selected before Highlight Current, which must switch to that
                // script and select exactly the word found.
                list.SelectedIndices.Clear();
                list.SelectedIndices.Add(0);
                Gui.Field<System.Windows.Forms.ToolStripButton>(results, "btnHighlightCurrent").PerformClick();

                Assert.Equal(other, Documents.ActiveDocumentId);
                Assert.Equal("apple", FileServer.ScriptServer.TextEditor.Selection.SelectedText);
                window.WindowServer.SlaughterSheep("Find Results");
                Documents.CloseDocument(active);
                Documents.CloseDocument(other);
            });
        }

        [Fact]
        public void AShortcutKeyRunsItsMenuItemOnce()
        {
            Gui.Run(() =>
            {
                Gui.OpenEditor();
                var editor = FileServer.ScriptServer.TextEditor;
                Guid id = Documents.NewDocument("Option Explicit\r\nDim a\r\na = 1", true);
                Documents.ActiveDocument.m_source.Position = new System.Drawing.Point(0, 2);
                // F9 reaches the editor as a key press does: the form previews it first.
                var press = System.Windows.Forms.Message.Create(editor.Handle, 0x0100, (IntPtr)System.Windows.Forms.Keys.F9, IntPtr.Zero);
                // ProcessKeyMessage is reached by reflection so the form's preview runs as for a
                // real key. If both the preview and the editor acted on F9, the breakpoint would
                // toggle twice and vanish, so style 0 shows it ran once.
                typeof(System.Windows.Forms.Control).GetMethod("ProcessKeyMessage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(editor, new object[] { press });
                Assert.Equal(0, Documents.ActiveDocument.m_source.LineStyles.GetLineStyle(2));
                Documents.ActiveDocument.Modified = false;
                Documents.CloseDocument(id);
            });
        }

        [Fact]
        public void YesThenCancelKeepsTheScriptOpenAndModified()
        {
            // Handles only the dialog titled "Save Script", cancelling it and returning true; for
            // any other form it returns false.
            Gui.OnDialog = form =>
            {
                if (form.Text != "Save Script")
                    return false;
                form.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                return true;
            };
            try
            {
                Gui.Run(() =>
                {
                    var window = Gui.OpenEditor();
                    Guid id = Documents.NewDocument("Dim a", true);
                    Documents.ActiveDocument.m_source.Text = "Dim b";
                    // Yes to the save question opens the Save Script dialog, which gets cancelled,
                    // so the close must stop with the same document active and still modified.
                    Gui.MessageBoxAnswer = System.Windows.Forms.DialogResult.Yes;
                    Gui.Click(window, "CloseToolStripMenuItem");
                    Assert.Equal(id, Documents.ActiveDocumentId);
                    Assert.True(Documents.ActiveDocument.Modified);
                    Documents.ActiveDocument.Modified = false;
                    Documents.CloseDocument(id);
                });
            }
            finally { Gui.OnDialog = null; }
        }

        [Fact]
        public void AFileOpenedFromTheRecentListReplacesAnUntouchedNewScript()
        {
            string path = Path.Combine(Folder, "recent.rvb");
            File.WriteAllText(path, "Dim recent");
            Gui.Run(() =>
            {
                Gui.OpenEditor();
                // Every open document is closed with Modified cleared; whatever is then active is
                // the untouched new script the open is meant to replace.
                foreach (var doc in Documents.OpenDocuments.ToList())
                {
                    doc.Modified = false;
                    Documents.CloseDocument(doc.Id);
                }
                Guid untouched = Documents.ActiveDocumentId;
                System.Threading.Thread.Sleep(1100);
                Guid id = Documents.OpenDocument(path);
                // The untouched script must be gone rather than kept beside the file, leaving one
                // document.
                Assert.Null(Documents.DocumentFromId(untouched));
                Assert.Equal(1, Documents.DocumentCount);
                Documents.CloseDocument(id);
            });
        }

        [Fact]
        public void ATreeThatWasNeverSavedShowsItsSourceAndCompiles()
        {
            Gui.Run(() =>
            {
                using (var editor = new ScriptEditor.Forms.SyntaxTreeEditor())
                {
                    editor.Show();
                    // A tree that has never been saved has no file, yet after New Member, Attempt
                    // Compile must succeed.
                    Gui.Click(editor, "btnNewTree");
                    Gui.Click(editor, "btnNewMember");
                    Gui.Click(editor, "btnAttemptCompile");
                    Assert.StartsWith("Source successfully compiled", Gui.Field<System.Windows.Forms.TextBox>(editor, "txtCompileLog").Text);
                    var tabs = Gui.Field<System.Windows.Forms.TabControl>(editor, "tabFields");
                    // The source tab is selected before its text box is read for the generated
                    // class named untitled.
                    tabs.SelectedTab = Gui.Field<System.Windows.Forms.TabPage>(editor, "tabSource");
                    Assert.Contains("Public Class untitled", Gui.Field<System.Windows.Forms.TextBox>(editor, "txtTreeSource").Text);
                    editor.Dispose();
                }
            });
        }

        [Fact]
        public void AnOpenedTreeClosesWithoutASavePrompt()
        {
            string path = Path.Combine(Folder, "Opened.syntaxml");
            File.WriteAllText(path, "<syntaxtree><properties><name>Opened</name><version>1</version></properties>" +
                "<category><properties><name>Misc</name></properties></category></syntaxtree>");
            Gui.Run(() =>
            {
                var editor = new ScriptEditor.Forms.SyntaxTreeEditor();
                editor.Show();
                // New Member changes the new tree, so opening a file must ask "Save?"; the answer
                // No drops the change.
                Gui.Click(editor, "btnNewMember");
                Gui.Answered.Clear();
                Gui.MessageBoxAnswer = System.Windows.Forms.DialogResult.No;
                Gui.Click(editor, "btnOpen", path);
                // The path label shows the opened file's path between angle brackets.
                Assert.Equal("<" + path + ">", Gui.Field<System.Windows.Forms.Label>(editor, "lblPath").Text);
                // Closing straight after the open must dispose the form without another question:
                // Answered holds the single "Save?".
                editor.Close();
                Assert.True(editor.IsDisposed);
                Assert.Single(Gui.Answered, "Save?");
            });
        }

        [Fact]
        public void AnAdvancedSearchWithoutHitsSaysItFoundNone()
        {
            var counts = new List<string>();
            Gui.OnDialog = form =>
            {
                // Acts only once the advanced search form is visible. It types two terms in turn,
                // reads the result label after each, then cancels the form.
                if (!(form is ScriptEditor.Forms.GroupLibraryAdvancedSearch) || !form.Visible)
                    return false;
                foreach (string terms in new[] { "GETOBJECT", "NOSUCHMETHOD" })
                {
                    Gui.Field<System.Windows.Forms.TextBox>(form, "txtSearchTerms").Text = terms;
                    counts.Add(Gui.Field<System.Windows.Forms.Label>(form, "lblResult").Text);
                }
                form.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                return true;
            };
            try
            {
                Gui.Run(() =>
                {
                    var window = Gui.OpenEditor();
                    // The method browser is the FrameContent of the window's docked content field;
                    // its Advanced Search button opens the form the handler answers.
                    var browser = (System.Windows.Forms.Control)Gui.Field<DockedContent>(window, "m_docked_content").FrameContent;
                    ((System.Windows.Forms.Button)browser.Controls.Find("btnAdvancedSearch", true)[0]).PerformClick();
                });
            }
            finally { Gui.OnDialog = null; }
            // The second term matches nothing, so its label must start "Found 0 out of " and
            // differ from the first term's label.
            Assert.StartsWith("Found 0 out of ", counts[1]);
            Assert.NotEqual(counts[0], counts[1]);
        }

        [Fact]
        public void UnlinkingKeepsTheEditorOnScreen()
        {
            Gui.Run(() =>
            {
                var window = Gui.OpenEditor();
                // A plain form, shown and set as the host's main window, gives the link an owner
                // to attach to.
                var host = new System.Windows.Forms.Form();
                host.Show();
                HostSide.MainWindow = host;
                try
                {
                    // With linking on, hiding and then showing the editor must make the host form
                    // its owner.
                    PersistentSettings.LinkToRhinoMainWnd = true;
                    window.WindowServer.HideShepard();
                    window.WindowServer.ShowShepard();
                    Assert.Same(host, window.Owner);
                    var menu = window.Controls.OfType<System.Windows.Forms.MenuStrip>().First();
                    // The menu strip is captured on screen while linked and again after unlinking
                    // from the menu. Every pixel must match, so unlinking neither hides nor moves
                    // the editor.
                    var linked = Gui.OnScreen(menu);
                    Gui.Click(window, "LinkToRhinoToolStripMenuItem");
                    Assert.False(PersistentSettings.LinkToRhinoMainWnd);
                    var unlinked = Gui.OnScreen(menu);
                    for (int x = 0; x < linked.Width; x++)
                        for (int y = 0; y < linked.Height; y++)
                            Assert.Equal(linked.GetPixel(x, y), unlinked.GetPixel(x, y));
                }
                finally
                {
                    // Cleared and disposed even when an assertion fails, because later tests share
                    // HostSide.
                    HostSide.MainWindow = null;
                    host.Dispose();
                }
            });
        }
    }
}
