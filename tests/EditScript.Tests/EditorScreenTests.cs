/*
 * Test the main window's selection edits and what its text editor shows on screen. Each test opens
 * a script with Gui.WithScript, sets a selection or the caret, clicks menu items by their field
 * names, and then checks the document's text, the clipboard, the screen rows of lines from
 * TextToScreen, or pixel colours in a screenshot through RowShows. Anything a test changes on
 * screen, such as highlight colours, breakpoints or white space, is switched back before it ends.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QWhale.Editor;
using ScriptEditor.Controls;
using ScriptEditor.Forms;
using ScriptEditor.Model;
using Xunit;

namespace EditScript.Tests
{
    /// <summary>The editor's selection edits and what its menus show on screen.</summary>
    [Collection("PlugIn")]
    public class EditorScreenTests
    {
        /// <summary>
        /// The editor control of the shared script server; it shows the active document.
        /// </summary>
        private static SyntaxEdit Editor { get { return FileServer.ScriptServer.TextEditor; } }

        private static string Text { get { return Documents.ActiveDocument.m_source.Text; } }

        /// <summary>
        /// A stream selection from the start of fromLine to the end of toLine, both included,
        /// without the line break after toLine. For example Select(0, 1) on "Dim a\r\nDim b\r\nDim
        /// c" selects "Dim a\r\nDim b".
        /// </summary>
        private static void Select(int fromLine, int toLine)
        {
            Editor.Selection.SetSelection(SelectionType.Stream, new Point(0, fromLine), new Point(Editor.Lines[toLine].Length, toLine));
        }

        /// <summary>True when a pixel of the line's row on screen has the colour, or nearly (text is smoothed).</summary>
        private static bool RowShows(Bitmap shot, int line, Color colour)
        {
            // Scans ten pixel rows starting two below the line's top, and only to the right of the
            // gutter, so gutter marks are not counted. A pixel matches when its R, G and B
            // differences add up to under 90: against maroon (128,0,0), the pixel (150,20,10)
            // gives 22+20+10 = 52 and matches.
            int top = Editor.TextToScreen(new Point(0, line)).Y;
            for (int y = top + 2; y < top + 12; y++)
                for (int x = Editor.Gutter.Width; x < shot.Width; x++)
                {
                    Color pixel = shot.GetPixel(x, y);
                    if (Math.Abs(pixel.R - colour.R) + Math.Abs(pixel.G - colour.G) + Math.Abs(pixel.B - colour.B) < 90)
                        return true;
                }
            return false;
        }

        [Fact]
        public void CopyTakesExactlyTheSelectedLines()
        {
            Gui.WithScript("Dim a\r\nDim b\r\nDim c", window =>
            {
                Select(0, 1);
                Gui.Click(window, "CopyToolStripMenuItem");
                // Line breaks are normalised, so the check covers the copied lines themselves and
                // not how the clipboard ends them.
                Assert.Equal("Dim a\nDim b", Clipboard.GetText().Replace("\r\n", "\n"));
            });
        }

        [Fact]
        public void MultiLineEditsKeepTheirLinesSelected()
        {
            Gui.WithScript("a = 1\r\nb = 2\r\nc = 3\r\nd = 4", window =>
            {
                Select(0, 2);
                Gui.Click(window, "CommentToolStripMenuItem");
                // Each selected line gets a leading apostrophe and the fourth line stays as it
                // was; Uncomment then restores the text exactly.
                Assert.Equal("'a = 1\r\n'b = 2\r\n'c = 3\r\nd = 4", Text);
                Gui.Click(window, "UncommentToolStripMenuItem");
                Assert.Equal("a = 1\r\nb = 2\r\nc = 3\r\nd = 4", Text);

                Gui.Click(window, "IndentBlockToolStripMenuItem");
                Gui.Click(window, "IndentBlockToolStripMenuItem");
                // Two indents give the three selected lines two tabs each, and one unindent
                // removes just one of them; EndsWith shows that the unselected last line is
                // untouched.
                Assert.All(Text.Split('\n').Take(3), line => Assert.StartsWith("\t\t", line));
                Assert.EndsWith("\nd = 4", Text);
                Gui.Click(window, "UnindentBlockToolStripMenuItem");
                Assert.Equal("\ta = 1\r\n\tb = 2\r\n\tc = 3\r\nd = 4", Text);
            });
        }

        [Fact]
        public void UndoAndRedoStepThroughAnEdit()
        {
            Gui.WithScript("Dim a", window =>
            {
                Editor.Selection.SelectAll();
                // The case change is undone and redone as a single step.
                Gui.Click(window, "ToUpperCaseToolStripMenuItem");
                Assert.Equal("DIM A", Text);
                Gui.Click(window, "UndoToolStripMenuItem");
                Assert.Equal("Dim a", Text);
                Gui.Click(window, "RedoToolStripMenuItem");
                Assert.Equal("DIM A", Text);
            });
        }

        [Fact]
        public void CutCopyPasteDeleteAndSelectAllWorkOnTheSelection()
        {
            Gui.WithScript("Dim apple\r\nDim pear", window =>
            {
                Editor.Selection.SetSelection(SelectionType.Stream, new Point(4, 0), new Point(9, 0));
                Gui.Click(window, "CutToolStripMenuItem");
                Assert.Equal("Dim \r\nDim pear", Text);
                Editor.Selection.SetSelection(SelectionType.Stream, new Point(4, 1), new Point(8, 1));
                Gui.Click(window, "PasteToolStripMenuItem");
                Assert.Equal("Dim \r\nDim apple", Text);
                Editor.Selection.SetSelection(SelectionType.Stream, new Point(0, 0), new Point(4, 0));
                Gui.Click(window, "DeleteToolStripMenuItem");
                Assert.Equal("\r\nDim apple", Text);
                // With "Dim " deleted, the first line is empty, so copying everything gives a line
                // break followed by the second line.
                Gui.Click(window, "SelectAllToolStripMenuItem");
                Gui.Click(window, "CopyToolStripMenuItem");
                Assert.Equal("\nDim apple", Clipboard.GetText().Replace("\r\n", "\n"));
            });
        }

        [Fact]
        public void TextDraggedOverTheEditorAndAwayLeavesTheSelection()
        {
            Gui.WithScript("Dim apple", window =>
            {
                Editor.Selection.SetSelection(SelectionType.Stream, new Point(4, 0), new Point(9, 0));
                var drag = new DragEventArgs(new DataObject(DataFormats.Text, "pear"), 0, 0, 0, DragDropEffects.Copy | DragDropEffects.Move, DragDropEffects.None);
                // OnDragEnter and OnDragLeave are protected, so they are called by reflection; a
                // drag that enters and leaves without dropping must leave the selection as it was.
                typeof(Control).GetMethod("OnDragEnter", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Editor, new object[] { drag });
                typeof(Control).GetMethod("OnDragLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Editor, new object[] { EventArgs.Empty });
                Assert.Equal("apple", Editor.Selection.SelectedText);
            });
        }

        [Fact]
        public void CaseChangesActOnTheSelection()
        {
            Gui.WithScript("call rhino.print(\"one two\")\r\nx = 1", window =>
            {
                Select(0, 0);
                Gui.Click(window, "ToUpperCaseToolStripMenuItem");
                Assert.Equal("CALL RHINO.PRINT(\"ONE TWO\")\r\nx = 1", Text);
                Gui.Click(window, "ToLowerCaseToolStripMenuItem");
                Assert.Equal("call rhino.print(\"one two\")\r\nx = 1", Text);
                Gui.Click(window, "ToPascalCaseToolStripMenuItem");
                Assert.Equal("Call Rhino.Print(\"One Two\")\r\nx = 1", Text);
            });
        }

        [Fact]
        public void ReformatIndentsTheBlocksAndLeadingSpacesGo()
        {
            Gui.WithScript("", window =>
            {
                Documents.ActiveDocument.m_source.Text = "Sub A()\r\nx = 1\r\nEnd Sub\r\n  y = 2";
                // Reformat indents the Sub's body by one tab and drops the leading spaces of the
                // global line after it.
                Gui.Click(window, "ReformatDocumentToolStripMenuItem");
                Assert.Equal("Sub A()\r\n\tx = 1\r\nEnd Sub\r\ny = 2", Text);

                Documents.ActiveDocument.m_source.Text = "  a = 1\r\n  b = 2";
                Editor.Selection.SelectAll();
                Gui.Click(window, "RemoveLeadingSpacesToolStripMenuItem");
                Assert.Equal("a = 1\r\nb = 2", Text);
            });
        }

        [Fact]
        public void TabsAndSpacesConvertOnlyTheSelectedLines()
        {
            Gui.WithScript("Sub A()\r\n\ta = 1\r\n\tb = 2\r\nEnd Sub", window =>
            {
                Select(1, 1);
                Gui.Click(window, "ConvertTabsToSpacesToolStripMenuItem");
                Assert.Equal("Sub A()\r\n    a = 1\r\n\tb = 2\r\nEnd Sub", Text);
                Gui.Click(window, "ConvertSpacesToTabsToolStripMenuItem");
                Assert.Equal("Sub A()\r\n\ta = 1\r\n\tb = 2\r\nEnd Sub", Text);
            });
        }

        [Fact]
        public void ABreakpointPaintsItsLine()
        {
            Gui.WithScript("Option Explicit\r\nDim a\r\na = 1", window =>
            {
                // Maroon is checked on the line before and after the breakpoint is set, and on the
                // line above it, so only the breakpoint's own line is painted; the last click
                // removes it again.
                Assert.False(RowShows(Gui.OnScreen(Editor), 2, Color.Maroon));
                Documents.ActiveDocument.m_source.Position = new Point(0, 2);
                Gui.Click(window, "ToggleBreakpointToolStripMenuItem");
                Assert.True(RowShows(Gui.OnScreen(Editor), 2, Color.Maroon));
                Assert.False(RowShows(Gui.OnScreen(Editor), 1, Color.Maroon));
                Gui.Click(window, "ToggleBreakpointToolStripMenuItem");
            });
        }

        [Fact]
        public void WhiteSpaceShowsItsSymbolsWhileVisible()
        {
            Color symbol = Color.FromArgb(255, 255, 0, 0);
            Gui.WithScript("a = 1", window =>
            {
                // The old colour is kept and restored in the finally, so later tests see the usual
                // highlighting.
                Color before = window.GetHighlighterColor(MainWindow.HighlightType.Whitespace);
                window.SetHighlighterColor(MainWindow.HighlightType.Whitespace, symbol);
                try
                {
                    // White space is hidden first, so the test starts from a known state whatever
                    // an earlier test left behind.
                    if (Editor.WhiteSpace.Visible)
                        Gui.Click(window, "WhiteSpaceToolStripMenuItem");
                    Assert.False(RowShows(Gui.OnScreen(Editor), 0, symbol));
                    Gui.Click(window, "WhiteSpaceToolStripMenuItem");
                    Assert.True(RowShows(Gui.OnScreen(Editor), 0, symbol));
                    Gui.Click(window, "WhiteSpaceToolStripMenuItem");
                }
                finally { window.SetHighlighterColor(MainWindow.HighlightType.Whitespace, before); }
            });
        }

        [Fact]
        public void OutliningFoldsAProcedureBehindItsFirstLineOnlyWhileCodeBlocksAreOn()
        {
            Gui.WithScript("Dim a\r\nSub Main()\r\n\ta = 1\r\nEnd Sub\r\nCall Main()", window =>
            {
                // Gives a line's top on screen; lines folded behind another line share its row.
                Func<int, int> row = line => Editor.TextToScreen(new Point(0, line)).Y;
                Documents.ActiveDocument.m_source.Position = new Point(0, 2);
                Gui.Click(window, "ToggleAllOutliningToolStripMenuItem");
                Assert.Equal(row(1), row(2));
                Assert.Equal(row(1), row(3));
                Assert.True(row(4) > row(1));

                // With the caret on Main's first line, the second toggle opens the fold again.
                Documents.ActiveDocument.m_source.Position = new Point(0, 1);
                Gui.Click(window, "ToggleAllOutliningToolStripMenuItem");
                Assert.True(row(2) > row(1));

                // With code blocks off nothing collapses, also once they are on again.
                Gui.Click(window, "CodeBlocksToolStripMenuItem");
                try { Gui.Click(window, "CollapseToDefinitionsToolStripMenuItem"); }
                finally { Gui.Click(window, "CodeBlocksToolStripMenuItem"); }
                Assert.True(row(2) > row(1));
                Gui.Click(window, "CollapseToDefinitionsToolStripMenuItem");
                Assert.Equal(row(1), row(3));
                Gui.Click(window, "StopOutliningToolStripMenuItem");
                Assert.True(row(3) > row(2));

                // The mark beside a folded line opens it, and sets no breakpoint.
                Gui.Click(window, "CollapseToDefinitionsToolStripMenuItem");
                var gutter = Gui.Field<Control>(Editor, "m_gutter");
                typeof(Control).GetMethod("OnMouseDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(gutter, new object[] { new MouseEventArgs(MouseButtons.Left, 1, gutter.Width - 6, row(1) + 4, 0) });
                Assert.True(row(3) > row(2));
                Assert.Equal(-1, Documents.ActiveDocument.m_source.LineStyles.GetLineStyle(1));
            });
        }

        [Fact]
        public void ResetColoursRecoloursTheTextOnScreen()
        {
            Color keyword = Color.FromArgb(255, 255, 0, 0);
            Gui.WithScript("Dim a", window =>
            {
                window.SetHighlighterColor(MainWindow.HighlightType.Keywords, keyword);
                Editor.Refresh();
                Assert.True(RowShows(Gui.OnScreen(Editor), 0, keyword));
                Gui.Click(window, "ResetToDefaultsToolStripMenuItem");
                Assert.False(RowShows(Gui.OnScreen(Editor), 0, keyword));
            });
        }

        [Fact]
        public void TheGutterWidensForTwoDigitLineNumbers()
        {
            Gui.WithScript(string.Join("\r\n", Enumerable.Repeat("Dim a", 9)), window =>
            {
                int width = Editor.Gutter.Width;
                Clipboard.SetText("Dim b\r\nDim c\r\n");
                Documents.ActiveDocument.m_source.Position = new Point(0, 8);
                Gui.Click(window, "PasteToolStripMenuItem");
                Assert.Equal(11, Editor.Lines.Count);
                Assert.True(Editor.Gutter.Width > width);
            });
        }

        [Fact]
        public void MarkAllBookmarksTheLinesWithAMatchUntilTheMarkersAreCleared()
        {
            Gui.WithScript("Dim apple\r\nDim pear\r\napple = 1", window =>
            {
                Gui.Click(window, "FindToolStripMenuItem");
                // The search dialog opens modeless and is found among the open forms; it is hidden
                // after Mark All.
                var search = Application.OpenForms.OfType<SearchDialog>().Single();
                Gui.Field<TextBox>(search, "txtFind").Text = "apple";
                Gui.Field<Button>(search, "btnMarkAll").PerformClick();
                search.Hide();
                Assert.Equal(new[] { 0, 2 }, Documents.ActiveDocument.m_source.BookMarks.OrderBy(l => l));

                Gui.Click(window, "ClearAllMarkersToolStripMenuItem");
                Assert.Empty(Documents.ActiveDocument.m_source.BookMarks);
            });
        }
    }
}
