/*
 * Tests screens reached from the editor window's menus and options. Each test opens the editor
 * inside Gui.Run and makes throwaway documents. It clicks menu items or buttons found by their
 * field names, asserts on the resulting controls or file, then closes what it opened. The PlugIn
 * collection runs these tests one after another with the other classes that share the plug-in.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ScriptEditor.Controls;
using ScriptEditor.Forms;
using ScriptEditor.Model;
using Xunit;

namespace EditScript.Tests
{
    /// <summary>Screens and handlers reached from the editor window's menus and option pages.</summary>
    [Collection("PlugIn")]
    public class JoinTests
    {
        [Fact]
        public void FindInOpenFilesListsTheMatchingLinesOfTheOpenDocuments()
        {
            Gui.Run(() =>
            {
                MainWindow window = Gui.OpenEditor();
                // "apple" is on two lines here and in "Call Eat(apple)" below, while "Dim pear"
                // has none, so the search over both open documents must list three rows.
                Guid first = Documents.NewDocument("Dim apple\r\napple = 1\r\nDim pear", false);
                Guid second = Documents.NewDocument("Call Eat(apple)", true);

                Gui.Click(window, "FindInFilesToolStripMenuItem");
                var results = Application.OpenForms.OfType<FindInFilesResults>().Single();
                Gui.Field<ToolStripTextBox>(results, "txtNewSearch").Text = "apple";
                Gui.Field<ToolStripButton>(results, "btnNewSearch").PerformClick();

                Assert.Equal(3, Gui.Field<ListView>(results, "lstResults").Items.Count);
                // The results window goes through SlaughterSheep and both documents are closed, so
                // a later Single() does not meet a second results form.
                window.WindowServer.SlaughterSheep("Find Results");
                Documents.CloseDocument(first);
                Documents.CloseDocument(second);
            });
        }

        [Fact]
        public void SelectNoneClearsTheSelection()
        {
            Gui.Run(() =>
            {
                MainWindow window = Gui.OpenEditor();
                Guid id = Documents.NewDocument("Dim a\r\nDim b", true);
                var selection = FileServer.ScriptServer.TextEditor.Selection;
                // The selection must be non-empty first, or the check after Select None would pass
                // with nothing done.
                selection.SelectAll();
                Assert.False(selection.IsEmpty);

                Gui.Click(window, "SelectNoneToolStripMenuItem");
                Assert.True(selection.IsEmpty);
                Documents.CloseDocument(id);
            });
        }

        [Fact]
        public void ExportWritesTheScriptInTheChosenFormat()
        {
            string path = Path.Combine(Path.GetTempPath(), "EditScriptExport" + Guid.NewGuid().ToString("N") + ".html");
            Gui.Run(() =>
            {
                MainWindow window = Gui.OpenEditor();
                Guid id = Documents.NewDocument("If a < b Then c", true);
                Gui.Click(window, "ExportToolStripMenuItem", path);
                Documents.CloseDocument(id);
            });
            // The file is read after Gui.Run returns: the code must sit in a pre element, with the
            // "<" of "a < b" written as "&lt;".
            Assert.Contains("<pre>", File.ReadAllText(path));
            Assert.Contains("If a &lt; b Then c", File.ReadAllText(path));
        }

        [Fact]
        public void SyntaxTreeExplorerIsShownAndHiddenAgain()
        {
            Gui.Run(() =>
            {
                MainWindow window = Gui.OpenEditor();
                // The same menu item toggles: the first click shows the explorer under its title
                // with exactly one form, and the second click hides it.
                Gui.Click(window, "SyntaxTreeExplorerToolStripMenuItem");
                Assert.True(window.WindowServer.IsSheep("Syntax Tree Explorer"));
                Assert.Single(Application.OpenForms.OfType<SyntaxTreeExplorer>());

                Gui.Click(window, "SyntaxTreeExplorerToolStripMenuItem");
                Assert.False(window.WindowServer.IsSheep("Syntax Tree Explorer"));
            });
        }

        [Fact]
        public void OptionsListTheHelpPageAndTheRunPageShowsItsInfoBlocks()
        {
            Gui.Run(() =>
            {
                Gui.OpenEditor();
                using (var options = new OptionsServer())
                {
                    options.Show();
                    Application.DoEvents();
                    var tree = (TreeView)options.Controls.Find("PageTree", true)[0];
                    // Help must be a child of the tree's first root node, and GotoPage must put
                    // exactly one HelpOptionsPage into the page container.
                    Assert.Contains("Help", tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                    options.GotoPage("Help");
                    Assert.Single(options.Controls.Find("pnlPageContainer", true)[0].Controls.OfType<HelpOptionsPage>());
                    options.Close();
                }
                // Built on its own, without the options window, the page must already hold three
                // collapsible text blocks.
                var page = new DebuggerOptionsPage();
                Assert.Equal(3, page.Controls.OfType<CollapseTextBlock>().Count());
            });
        }
    }
}
