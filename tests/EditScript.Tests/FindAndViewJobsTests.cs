/*
 * These tests cover the editor's Find, Replace and Go To dialogs and its View menu settings. Most
 * of them run through Gui.WithScript, which opens a new script of the given text and closes it
 * afterwards. Controls inside dialogs are reached through their private fields with Gui.Field, and
 * modal dialogs are answered by Gui.OnDialog handlers. Every setting a test changes (toolbars,
 * gutter, colours, hooks) is changed back before the test ends, since the PlugIn collection shares
 * one editor across all tests.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QWhale.Editor;
using ScriptEditor.Controls;
using ScriptEditor.Forms;
using ScriptEditor.Model;
using Utility;
using Xunit;

namespace EditScript.Tests
{
    /// <summary>The editor's find dialogs and its View menu.</summary>
    [Collection("PlugIn")]
    public class FindAndViewJobsTests
    {
        /// <summary>
        /// Text, selection and gutter checks go through the one SyntaxEdit that
        /// FileServer.ScriptServer holds.
        /// </summary>
        private static SyntaxEdit Editor { get { return FileServer.ScriptServer.TextEditor; } }

        private static SearchDialog OpenSearch(MainWindow window, string menuItem, string text)
        {
            Gui.Click(window, menuItem);
            // Tests hide the dialog rather than close it, and Single requires exactly one
            // SearchDialog to be open when this runs.
            var search = Application.OpenForms.OfType<SearchDialog>().Single();
            Gui.Field<TextBox>(search, "txtFind").Text = text;
            return search;
        }

        [Fact]
        public void TheFindDialogFindsByCaseAndWholeWordAndSaysWhatItCannotFind()
        {
            Gui.WithScript("apple Apple pineapple app", window =>
            {
                SearchDialog search = OpenSearch(window, "FindToolStripMenuItem", "Apple");
                var matchCase = Gui.Field<CheckBox>(search, "chkMatchCase");
                var wholeWord = Gui.Field<CheckBox>(search, "chkWholeWord");
                Editor.Selection.SelectionStart = 0;
                matchCase.Checked = true;
                Gui.Field<Button>(search, "btnFindNext").PerformClick();
                // In "apple Apple pineapple app", with case matching on, the search skips "apple"
                // at 0 and finds "Apple" at 6.
                Assert.Equal(6, Editor.Selection.SelectionStart);

                matchCase.Checked = false;
                wholeWord.Checked = true;
                Gui.Field<TextBox>(search, "txtFind").Text = "app";
                Gui.Field<Button>(search, "btnFindNext").PerformClick();
                // With whole words only, "app" inside "apple" and "pineapple" is skipped, and the
                // search lands on the standalone "app" at index 22.
                Assert.Equal(22, Editor.Selection.SelectionStart);
                wholeWord.Checked = false;

                Gui.Field<TextBox>(search, "txtFind").Text = "pear";
                Gui.Field<Button>(search, "btnFindNext").PerformClick();
                // The text holds no "pear", so the status label must report that it was not found.
                Assert.Contains("was not found", Gui.Field<Label>(search, "lblStatus").Text);
                search.Hide();
            });
        }

        [Fact]
        public void ReplaceTakesOneMatchAndReplaceAllTheRest()
        {
            Gui.WithScript("apple, apple, apple", window =>
            {
                SearchDialog search = OpenSearch(window, "ReplaceToolStripMenuItem", "apple");
                Gui.Field<TextBox>(search, "txtReplace").Text = "pear";
                Editor.Selection.SelectionStart = 0;
                Gui.Field<Button>(search, "btnReplace").PerformClick();
                // The first Replace click only selects the first match and the second click
                // replaces it, so after two clicks just one "apple" has changed.
                Gui.Field<Button>(search, "btnReplace").PerformClick();
                Assert.Equal("pear, apple, apple", Documents.ActiveDocument.m_source.Text);
                Gui.Field<Button>(search, "btnReplaceAll").PerformClick();
                Assert.Equal("pear, pear, pear", Documents.ActiveDocument.m_source.Text);
                // The count covers only this Replace All click: the two matches left after the
                // single replace.
                Assert.Equal("2 replaced.", Gui.Field<Label>(search, "lblStatus").Text);
                search.Hide();
            });
        }

        [Fact]
        public void GotoLineMovesTheCaretAndStopsAtTheLastLine()
        {
            string typed = null;
            Gui.OnDialog = form =>
            {
                // The Visible check keeps the handler from acting on the dialog before it is
                // shown.
                if (!(form is GotoDialog) || !form.Visible)
                    return false;
                // Typed, as the user types it: the box reads its text when the dialog closes.
                var number = Gui.Field<NumericUpDown>(form, "numGotoLine");
                number.Text = typed;
                // Setting the non-public UserEdit flag makes the control treat Text as typed
                // input, so it is parsed when the dialog reads the value.
                typeof(UpDownBase).GetProperty("UserEdit", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(number, true, null);
                Gui.Field<Button>(form, "btnOK").PerformClick();
                return true;
            };
            try
            {
                Gui.WithScript("a = 1\r\nb = 2\r\nc = 3\r\nd = 4", window =>
                {
                    typed = "3";
                    Gui.Click(window, "GotoLineToolStripMenuItem");
                    Assert.Equal(2, Documents.ActiveDocument.m_source.Position.Y);
                    typed = "99";
                    Gui.Click(window, "GotoLineToolStripMenuItem");
                    Assert.Equal(3, Documents.ActiveDocument.m_source.Position.Y);
                });
            }
            finally { Gui.OnDialog = null; }
        }

        [Fact]
        public void ToolbarsMethodBrowserAndConstantTableShowAndHideAndToolWindowsFollowTheEditor()
        {
            Gui.Run(() =>
            {
                MainWindow window = Gui.OpenEditor();
                var toolbar = Gui.Field<ToolStrip>(window, "m_standard_toolbar");
                var browser = Gui.Field<DockedContent>(window, "m_docked_content");
                // The starting states depend on saved settings, so they are recorded first. Each
                // click toggles its item, and two clicks must restore it.
                bool toolbarShown = toolbar.Visible, browserClosed = browser.Closed;
                Gui.Click(window, "ToolbarsToolStripMenuItem");
                Gui.Click(window, "MethodBrowserToolStripMenuItem");
                Assert.NotEqual(toolbarShown, toolbar.Visible);
                Assert.NotEqual(browserClosed, browser.Closed);
                Gui.Click(window, "ToolbarsToolStripMenuItem");
                Gui.Click(window, "MethodBrowserToolStripMenuItem");
                Assert.Equal(toolbarShown, toolbar.Visible);
                Assert.Equal(browserClosed, browser.Closed);

                Gui.Click(window, "ConstantTableToolStripMenuItem");
                var constants = Application.OpenForms.OfType<ConstantBrowser>().Single();
                Assert.True(constants.Visible);
                // HideShepard must hide the constant table together with the editor, and
                // ShowShepard must bring it back.
                window.WindowServer.HideShepard();
                Assert.False(constants.Visible);
                window.WindowServer.ShowShepard();
                Assert.True(constants.Visible);
                Gui.Click(window, "ConstantTableToolStripMenuItem");
                // The second click closes the ConstantBrowser, so it leaves Application.OpenForms
                // entirely.
                Assert.Empty(Application.OpenForms.OfType<ConstantBrowser>());
            });
        }

        [Fact]
        public void LineNumbersCanBeHiddenAndShown()
        {
            Gui.WithScript("Dim a", window =>
            {
                int width = Editor.Gutter.Width;
                Gui.Click(window, "LineNumbersToolStripMenuItem");
                try
                {
                    Assert.Equal(GutterOptions.None, Editor.Gutter.Options & GutterOptions.PaintLineNumbers);
                    // Hiding line numbers must make the gutter narrower. The finally block clicks
                    // again so the numbers come back even when an assertion fails.
                    Assert.True(Editor.Gutter.Width < width);
                }
                finally { Gui.Click(window, "LineNumbersToolStripMenuItem"); }
                Assert.Equal(width, Editor.Gutter.Width);
            });
        }

        [Fact]
        public void AChosenColourReachesItsStyleAndCancelChangesNothing()
        {
            Color chosen = Color.FromArgb(255, 0, 128, 0);
            DialogResult answer = DialogResult.OK;
            Gui.OnDialog = form =>
            {
                // Gui.Dialog finds the ColorDialog held in one of the form's fields. Other forms,
                // and forms not yet shown, are left to the default answers.
                var dialog = Gui.Dialog<ColorDialog>(form);
                if (dialog == null || !form.Visible)
                    return false;
                dialog.Color = chosen;
                // Setting DialogResult ends the modal colour dialog with that answer.
                form.DialogResult = answer;
                return true;
            };
            Gui.WithScript("Dim a", window =>
            {
                Color before = window.GetHighlighterColor(MainWindow.HighlightType.Keywords);
                try
                {
                    Gui.Click(window, "KeywordColourToolStripMenuItem");
                    Assert.Equal(chosen.ToArgb(), window.GetHighlighterColor(MainWindow.HighlightType.Keywords).ToArgb());
                    chosen = Color.FromArgb(255, 0, 0, 255);
                    // With Cancel, the blue set just before must not be applied, so the keyword
                    // colour stays the earlier green.
                    answer = DialogResult.Cancel;
                    Gui.Click(window, "KeywordColourToolStripMenuItem");
                    Assert.Equal(Color.FromArgb(255, 0, 128, 0).ToArgb(), window.GetHighlighterColor(MainWindow.HighlightType.Keywords).ToArgb());
                }
                finally
                {
                    Gui.OnDialog = null;
                    // The keyword colour from before the test is put back so later tests see it
                    // unchanged.
                    window.SetHighlighterColor(MainWindow.HighlightType.Keywords, before);
                }
            });
        }
    }
}
