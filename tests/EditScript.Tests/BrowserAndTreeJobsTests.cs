/*
 * Drive the script editor's windows through their menus, buttons and private controls to check the
 * snippets menu, the method browser and its search, the constant table, the syntax tree editor and
 * the options dialog. Each test runs inside Gui.Run or Gui.WithScript, reaches private fields by
 * name with Gui.Field, and answers modal forms through the Gui.OnDialog callback, which returns
 * false for any form it leaves alone. Because the "PlugIn" collection shares one plug-in and
 * editor between tests, the callback and any settings a test changes are put back in finally
 * blocks. Results are read from the active document's text, from tree nodes, or from files written
 * under Folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ScriptEditor.Controls;
using ScriptEditor.Forms;
using ScriptEditor.Model;
using Syntax;
using Utility;
using Xunit;

namespace EditScript.Tests
{
    /// <summary>Snippets, the method browser, the constant table, the syntax tree editor and the options.</summary>
    [Collection("PlugIn")]
    public class BrowserAndTreeJobsTests
    {
        /// <summary>
        /// Made once, when the class is first used; the Guid in the name keeps each run's saved
        /// trees, sources and logs apart from earlier runs.
        /// </summary>
        private static readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "EditScriptTrees" + Guid.NewGuid().ToString("N"))).FullName;

        /// <summary>
        /// Reads the active document's source, so asserts see whatever a menu, snippet or browser
        /// command inserted into it.
        /// </summary>
        private static string Text { get { return Documents.ActiveDocument.m_source.Text; } }

        /// <summary>
        /// Walks the tree depth first and yields each parent before its children, so First returns
        /// the topmost match and a search sees nested members as well as roots.
        /// </summary>
        private static IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                yield return node;
                foreach (TreeNode inner in AllNodes(node.Nodes))
                    yield return inner;
            }
        }

        /// <summary>
        /// The main window docks the method browser as its frame content; the cast throws if
        /// another kind of view is docked there.
        /// </summary>
        private static SyntaxTreeView Browser(MainWindow window)
        {
            return (SyntaxTreeView)Gui.Field<DockedContent>(window, "m_docked_content").FrameContent;
        }

        [Fact]
        public void TheSnippetsMenuListsEachSnippetAndInsertsWhatItsFrontEndWasGiven()
        {
            // Fills whichever snippet front end opens: one with an iteration counter gets the
            // counter checked and named "n", and any other gets "arrPoints" as its array variable.
            // Forms that are not a visible SnippetEditor go back to the caller untouched.
            Gui.OnDialog = form =>
            {
                if (!(form is SnippetEditor) || !form.Visible)
                    return false;
                Control[] counter = form.Controls.Find("chkCountIterations", true);
                if (counter.Length > 0)
                {
                    ((CheckBox)counter[0]).Checked = true;
                    ((TextBox)form.Controls.Find("txtIterationVariable", true)[0]).Text = "n";
                }
                else
                    ((TextBox)form.Controls.Find("txtArrayVariable", true)[0]).Text = "arrPoints";
                // Setting OK here both closes the modal front end and accepts it, so the snippet's
                // text is inserted.
                form.DialogResult = DialogResult.OK;
                return true;
            };
            try
            {
                Gui.WithScript("", window =>
                {
                    var menu = Gui.Field<ToolStripMenuItem>(window, "SnippetsToolStripMenuItem");
                    // The menu holds submenus whose items are the snippets, so the items are
                    // collected two levels down; a top-level entry that is not a ToolStripMenuItem
                    // would make Cast throw.
                    var items = menu.DropDownItems.Cast<ToolStripMenuItem>().SelectMany(c => c.DropDownItems.Cast<ToolStripItem>()).ToList();
                    // Sorted before comparing, so the test fixes which four snippets exist but not
                    // the order the menu lists them in.
                    Assert.Equal(new[] { "Do…Loop", "For…Next", "Nested array iteration", "Pick objects" }, items.Select(i => i.Text).OrderBy(t => t));

                    // Each assert shows which branch of the hook ran: Do…Loop has the counter, so
                    // the loop increments n, while the nested iteration takes the array branch and
                    // walks arrPoints.
                    items.Single(i => i.Text == "Do…Loop").PerformClick();
                    Assert.Contains("n = n + 1", Text);
                    items.Single(i => i.Text == "Nested array iteration").PerformClick();
                    Assert.Contains("UBound(arrPoints)", Text);
                });
            }
            finally { Gui.OnDialog = null; }
        }

        [Fact]
        public void TheMethodBrowserListsTheTreeAndCompletionOffersItsMembers()
        {
            Gui.Run(() =>
            {
                MainWindow window = Gui.OpenEditor();
                // tvwLibrary is the browser's private tree of the method library.
                var tree = Gui.Field<TreeView>(Browser(window), "tvwLibrary");
                var names = AllNodes(tree.Nodes).Select(n => n.Text).ToList();
                Assert.Contains("Rhino", names);
                Assert.Contains("GetObject", names);
                // The completion repository of the current parser offers the same Rhino member
                // that the browser tree lists.
                Assert.Contains("GetObject", FileServer.ScriptServer.CurrentParser.CompletionRepository.GetMembers("Rhino"));
            });
        }

        [Fact]
        public void TheBrowserSearchHighlightsAMemberThatInsertPutsInTheScript()
        {
            Gui.WithScript("", window =>
            {
                SyntaxTreeView browser = Browser(window);
                // Typing into the search box runs the search, and HLCache_Node holds the node it
                // highlighted; "getobjects" finding "GetObjects" shows that case does not matter.
                Gui.Field<TextBox>(browser, "txtLibrarySearch").Text = "getobjects";
                TreeNode found = Gui.Field<TreeNode>(browser, "HLCache_Node");
                Assert.Equal("GetObjects", found.Text);

                // Insert works on the tree's selected node, so the found node must be selected
                // before the menu item is clicked.
                found.TreeView.SelectedNode = found;
                Gui.Field<MenuItem>(browser, "mnuInsert").PerformClick();
                Assert.Contains("Rhino.GetObjects(", Text);
            });
        }

        [Fact]
        public void TheConstantTableInsertsADoubleClickedConstant()
        {
            Gui.WithScript("", window =>
            {
                // The constant table opens as a modeless form, so it is found among the open
                // forms; Single fails if none or more than one is open.
                Gui.Click(window, "ConstantTableToolStripMenuItem");
                var constants = Application.OpenForms.OfType<ConstantBrowser>().Single();
                var tree = Gui.Field<TreeView>(constants, "tvwConstants");
                // Matched on Tag rather than Text, because the tag holds the constant's name,
                // which is what gets inserted.
                TreeNode black = AllNodes(tree.Nodes).First(n => "vbBlack".Equals(n.Tag));
                // OnNodeMouseDoubleClick is protected, so it is called by reflection with a
                // two-click left-button event, as a real double click would raise it.
                typeof(TreeView).GetMethod("OnNodeMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(tree, new object[] { new TreeNodeMouseClickEventArgs(black, MouseButtons.Left, 2, 0, 0) });
                // The script started empty, so the whole text must equal the constant's name.
                Assert.Equal("vbBlack", Text);
                Gui.Click(window, "ConstantTableToolStripMenuItem");
            });
        }

        /// <summary>
        /// Adds a member with btnNewMember, which leaves it selected in the property grid. The name
        /// is set through the property descriptor, as the grid would set it, so the work the setter
        /// does, such as renaming the tree node, runs too.
        /// </summary>
        private static SyntaxMember Member(SyntaxTreeEditor editor, string name)
        {
            Gui.Click(editor, "btnNewMember");
            var grid = Gui.Field<PropertyGrid>(editor, "gridProperties");
            var member = (SyntaxMember)grid.SelectedObject;
            TypeDescriptor.GetProperties(member)["Name"].SetValue(member, name);
            return member;
        }

        private static List<string> TreeTexts(SyntaxTreeEditor editor)
        {
            // Node texts are trimmed so that padding around a name does not upset StartsWith.
            return AllNodes(Gui.Field<TreeView>(editor, "tvwTree").Nodes).Select(n => n.Text.Trim()).ToList();
        }

        [Fact]
        public void TheSyntaxTreeEditorMakesSavesAndOpensATree()
        {
            // One tree goes through Save As, Save, New and Open on the same path, and each step is
            // checked in the file or the tree.
            string path = Path.Combine(Folder, "Made.syntaxml");
            Gui.Run(() =>
            {
                using (var editor = new SyntaxTreeEditor())
                {
                    editor.Show();
                    Gui.Click(editor, "btnNewTree");
                    Gui.Click(editor, "btnNewCategory");
                    Member(editor, "Twice");
                    Assert.Contains(TreeTexts(editor), t => t.StartsWith("Twice"));
                    // The extra argument is the file name given to the dialog that the button
                    // opens.
                    Gui.Click(editor, "btnSaveAs", path);
                    Assert.Contains("Twice", File.ReadAllText(path));

                    Member(editor, "Thrice");
                    // Save asks for no name: it writes to the path chosen by Save As, so the file
                    // now holds the second member.
                    Gui.Click(editor, "btnSave");
                    Assert.Contains("Thrice", File.ReadAllText(path));

                    // A new tree drops the saved members, so finding Thrice after Open shows that
                    // it came from the file.
                    Gui.Click(editor, "btnNewTree");
                    Assert.DoesNotContain(TreeTexts(editor), t => t.StartsWith("Twice"));
                    Gui.Click(editor, "btnOpen", path);
                    Assert.Contains(TreeTexts(editor), t => t.StartsWith("Thrice"));
                    editor.Dispose();
                }
            });
        }

        [Fact]
        public void ASignatureTypedIntoTheGridRenamesTheNodeAndAsksToSave()
        {
            string path = Path.Combine(Folder, "Signed.syntaxml");
            Gui.Run(() =>
            {
                using (var editor = new SyntaxTreeEditor())
                {
                    editor.Show();
                    Gui.Click(editor, "btnNewTree");
                    Gui.Click(editor, "btnNewCategory");
                    // The tree is saved once, so the later signature change is the only unsaved
                    // edit left when the form closes.
                    SyntaxMember member = Member(editor, "Unsigned");
                    Gui.Click(editor, "btnSaveAs", path);

                    // The grid sets the typed text through the property's descriptor, and the
                    // property reads back its normalised form.
                    TypeDescriptor.GetProperties(member)["Signature"].SetValue(member, "AddLine(arrStart, arrEnd) As String");
                    Assert.NotEqual("AddLine(arrStart, arrEnd) As String", member.Signature);
                    // The member's tree node is renamed from the signature, so it now starts with
                    // the routine's name instead of "Unsigned".
                    Assert.StartsWith("AddLine", member.TreeNode.Text.Trim());
                    // Cleared so that Single below counts only the prompts raised by this Close.
                    Gui.Answered.Clear();
                    // No lets the form close without saving; the finally puts back Yes, which the
                    // other tests expect as the answer.
                    Gui.MessageBoxAnswer = DialogResult.No;
                    try { editor.Close(); }
                    finally { Gui.MessageBoxAnswer = DialogResult.Yes; }
                    // Exactly one prompt, "Save?", appears, because the signature edit left the
                    // tree modified.
                    Assert.Single(Gui.Answered, "Save?");
                }
            });
        }

        [Fact]
        public void TheSyntaxTreeEditorMovesSortsAndDeletesMembers()
        {
            Gui.Run(() =>
            {
                using (var editor = new SyntaxTreeEditor())
                {
                    editor.Show();
                    Gui.Click(editor, "btnNewTree");
                    Gui.Click(editor, "btnNewCategory");
                    // New members go to the end of the category and stay selected, so after both
                    // are added Alpha is second and is the one selected.
                    SyntaxMember b = Member(editor, "Bravo");
                    SyntaxMember a = Member(editor, "Alpha");
                    SyntaxCategory category = b.Category;
                    Func<string> order = () => string.Join(",", category.Members.Select(m => m.Name));
                    Assert.Equal("Bravo,Alpha", order());

                    // The move buttons act on the selected member: Alpha goes up to first place
                    // and then back down.
                    Gui.Click(editor, "btnMoveUp");
                    Assert.Equal("Alpha,Bravo", order());
                    Gui.Click(editor, "btnMoveDown");
                    Assert.Equal("Bravo,Alpha", order());
                    // Sorting orders the category's members by name.
                    Gui.Click(editor, "SortButton");
                    Assert.Equal("Alpha,Bravo", order());

                    // Alpha is selected again before deleting, and the confirmation is answered
                    // Yes so the delete goes ahead.
                    Gui.Field<TreeView>(editor, "tvwTree").SelectedNode = a.TreeNode;
                    Gui.MessageBoxAnswer = DialogResult.Yes;
                    Gui.Click(editor, "btnDeleteItem");
                    Assert.Equal("Bravo", order());
                    editor.Dispose();
                }
            });
        }

        [Fact]
        public void TheSourceAndTheBuildLogAreShownAndSaved()
        {
            string source = Path.Combine(Folder, "Tree_Source.vb"), log = Path.Combine(Folder, "Tree_BuildLog.txt");
            Gui.Run(() =>
            {
                using (var editor = new SyntaxTreeEditor())
                {
                    editor.Show();
                    var tabs = Gui.Field<TabControl>(editor, "tabFields");
                    tabs.SelectedTab = Gui.Field<TabPage>(editor, "tabSource");
                    Gui.Click(editor, "btnSaveAs");
                    tabs.SelectedTab = Gui.Field<TabPage>(editor, "tabTree");
                    Gui.Click(editor, "btnNewTree");
                    Member(editor, "Twice");
                    // A compile shows its result on the build log tab, and Save As then writes
                    // that log to the given file.
                    Gui.Click(editor, "btnAttemptCompile");
                    Assert.Same(Gui.Field<TabPage>(editor, "tabBuildLog"), tabs.SelectedTab);
                    Gui.Click(editor, "btnSaveAs", log);

                    tabs.SelectedTab = Gui.Field<TabPage>(editor, "tabSource");
                    Gui.Click(editor, "btnSaveAs", source);
                    editor.Dispose();
                }
            });
            // Read after Gui.Run returns and the editor is disposed, so the files are complete.
            // The new tree's default name "untitled" becomes the generated class name.
            Assert.StartsWith("Source successfully compiled", File.ReadAllText(log));
            Assert.Contains("Public Class untitled", File.ReadAllText(source));
            Assert.Contains("Twice", File.ReadAllText(source));
        }

        [Fact]
        public void OpeningATreeWithWarningsOffersItsLog()
        {
            string path = Path.Combine(Folder, "Warned.syntaxml");
            // A tree with one category and no members; opening it raises the warning that the log
            // viewer should list.
            File.WriteAllText(path, "<syntaxtree><properties><name>Warned</name><version>1</version></properties>" +
                "<category><properties><name>Empty</name></properties></category></syntaxtree>");
            var entries = new List<string>();
            Gui.OnDialog = form =>
            {
                if (!(form is SyntaxLogViewer) || !form.Visible)
                    return false;
                // The fourth column of the log list holds each entry's message.
                foreach (ListViewItem item in Gui.Field<ListView>(form, "lstLog").Items)
                    entries.Add(item.SubItems[3].Text);
                form.Close();
                return true;
            };
            try
            {
                Gui.Run(() =>
                {
                    using (var editor = new SyntaxTreeEditor())
                    {
                        editor.Show();
                        // Yes accepts the offer to view the log after opening, which brings up the
                        // SyntaxLogViewer handled above.
                        Gui.MessageBoxAnswer = DialogResult.Yes;
                        Gui.Click(editor, "btnOpen", path);
                        editor.Dispose();
                    }
                });
            }
            finally { Gui.OnDialog = null; }
            Assert.Contains("No member nodes found", entries);
        }

        [Fact]
        public void TheOptionPagesApplyWhatIsSetAndKeepItAfterARestart()
        {
            // The settings live in the loaded plug-in, so it must be present before anything is
            // read or saved.
            Assert.NotNull(HostJoin.PlugIn);
            // The user's values are kept here and written back in the finally, so a run leaves the
            // settings as it found them.
            string header = PersistentSettings.DefaultHeader;
            bool prompt = PersistentSettings.DisplayReturnPrompt;
            string helpPath = PersistentSettings.CustomHelpPath, helpTag = PersistentSettings.CustomHelpTag;
            // The Help page's missing help file message comes once a session: here, not inside the dialog.
            Gui.Run(() => PersistentSettings.FindDefaultRhinoScriptHelpFile());
            Gui.OnDialog = form =>
            {
                var options = form as OptionsServer;
                if (options == null || !options.Visible)
                    return false;
                var container = options.Controls.Find("pnlPageContainer", true)[0];
                // Each page is reached by its title; the Editor page edits its settings through a
                // property grid, where line numbers are switched off.
                options.GotoPage("Editor");
                object editor = container.Controls.OfType<PropertyGrid>().Single().SelectedObject;
                TypeDescriptor.GetProperties(editor)["LineNumbers"].SetValue(editor, false);
                options.GotoPage("Header");
                ((Control)Gui.Field<QWhale.Editor.SyntaxEdit>(container.Controls[0], "HeaderEditor")).Text = "'Made by the options page";
                options.GotoPage("Run & Debug");
                var check = (CheckBox)container.Controls.Find("chkReturnPrompt", true)[0];
                // Inverted rather than set, so the assert below sees a change whatever value the
                // setting started with.
                check.Checked = !check.Checked;
                options.GotoPage("Help");
                container.Controls.Find("txtCustomHelpFile", true)[0].Text = "a.chm";
                container.Controls.Find("txtCustomHelpTag", true)[0].Text = "Mine";
                // The file name changes again after the tag, and the later check that the tag is
                // "Mine" shows the tag is kept through that change.
                container.Controls.Find("txtCustomHelpFile", true)[0].Text = "ab.chm";
                // OK applies every page that was changed.
                Gui.Field<Button>(options, "btnOK").PerformClick();
                return true;
            };
            try
            {
                Gui.Run(() =>
                {
                    MainWindow window = Gui.OpenEditor();
                    Gui.Click(window, "OptionsToolStripMenuItem");
                    // Line numbers are off in the live editor right away.
                    Assert.Equal(QWhale.Editor.GutterOptions.None, FileServer.ScriptServer.TextEditor.Gutter.Options & QWhale.Editor.GutterOptions.PaintLineNumbers);
                    // A fresh SyntaxEdit that loads the saved settings also shows no line numbers,
                    // which stands in for the editor after a restart.
                    var restarted = new QWhale.Editor.SyntaxEdit();
                    PersistentSettings.LoadEditorSettings(restarted);
                    Assert.Equal(QWhale.Editor.GutterOptions.None, restarted.Gutter.Options & QWhale.Editor.GutterOptions.PaintLineNumbers);
                    Assert.NotEqual(prompt, PersistentSettings.DisplayReturnPrompt);
                    Assert.Equal("Mine", PersistentSettings.CustomHelpTag);

                    // A new script starts with the header set on the Header page.
                    Gui.Click(window, "NewToolStripMenuItem");
                    Assert.Equal("'Made by the options page", Text);
                    Documents.CloseDocument(Documents.ActiveDocumentId);
                });
            }
            finally
            {
                Gui.OnDialog = null;
                PersistentSettings.DefaultHeader = header;
                PersistentSettings.DisplayReturnPrompt = prompt;
                PersistentSettings.CustomHelpPath = helpPath;
                PersistentSettings.CustomHelpTag = helpTag;
                // Writes the three gutter flags back as a setting and reloads them into the live
                // editor, so later tests show line numbers again.
                HostJoin.PlugIn.Settings.SetString("Editor.Gutter.Options", "PaintLineNumbers, PaintLineModificators, PaintLinesOnGutter");
                Gui.Run(() => PersistentSettings.LoadEditorSettings(FileServer.ScriptServer.TextEditor));
            }
        }
    }
}
