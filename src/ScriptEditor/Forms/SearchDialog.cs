/*
 * Finds and replaces in the SyntaxEdit handed to Execute. Execute binds the dialog to that editor,
 * shows or hides the replace controls, and shows the dialog modelessly over the editor's form.
 * Find next and previous use the editor's own Find. Replace changes only a selection that already
 * equals the search text, then searches on. Mark all and Replace all run one Regex, built from the
 * escaped find text, over the whole source text. A close by the user only hides the form, so the
 * same instance serves the next Execute. The status label reports a missing match or a count.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using QWhale.Editor;
using QWhale.Editor.Dialogs;
using RhinoWindows.Forms;

namespace ScriptEditor.Forms
{
    /// <summary>
    /// Find and replace in the editor that opened it: next and previous, match case, whole word,
    /// mark all, replace and replace all. A search text that isn't found is reported in the dialog.
    /// </summary>
    internal class SearchDialog : Form, ISearchDialog
    {
        private SyntaxEdit m_editor;
        private TextBox txtFind;
        private TextBox txtReplace;
        private Label lblReplace;
        private CheckBox chkMatchCase;
        private CheckBox chkWholeWord;
        private Button btnFindNext;
        private Button btnFindPrevious;
        private Button btnReplace;
        private Button btnReplaceAll;
        private Button btnMarkAll;
        private Label lblStatus;

        public SearchDialog()
        {
            InitializeComponent();

            FormUtilities.InitializeForm(this, EditScriptPlugIn.LocalizeWinForms);
        }

        /// <summary>Shows the dialog for the editor, with the selected text to look for.</summary>
        public void Execute(SyntaxEdit editor, bool replace)
        {
            m_editor = editor;
            Text = replace ? "Replace" : "Find";
            lblReplace.Visible = txtReplace.Visible = btnReplace.Visible = btnReplaceAll.Visible = replace;
            // A multi-line selection is not copied, since the find box has one line; otherwise the
            // previous search text stays.
            if (!editor.Selection.IsEmpty && !editor.Selection.SelectedText.Contains("\n"))
                txtFind.Text = editor.Selection.SelectedText;
            lblStatus.Text = "";
            // The editor's form becomes the owner. A dialog that is already showing is only
            // activated.
            if (!Visible)
                Show(editor.FindForm());
            Activate();
            txtFind.Select();
        }

        /// <summary>Selects the next (or previous) match; says so when there is none.</summary>
        public bool FindText(bool backward)
        {
            bool found = m_editor.Find(txtFind.Text, chkMatchCase.Checked, chkWholeWord.Checked, backward);
            lblStatus.Text = found ? "" : string.Format("\"{0}\" was not found.", txtFind.Text);
            return found;
        }

        /// <summary>Replaces the selected match, then finds the next one.</summary>
        public void ReplaceText()
        {
            // Replaces only when the selection is exactly the search text, compared
            // case-insensitively unless Match case is on: with "abc" typed, "ABC" selected and
            // Match case off, it replaces. Otherwise the click only selects the next match, so a
            // first press selects and a second one replaces.
            if (string.Compare(m_editor.Selection.SelectedText, txtFind.Text, !chkMatchCase.Checked) == 0 && txtFind.Text.Length > 0)
                m_editor.Selection.SelectedText = txtReplace.Text;
            FindText(false);
        }

        private Regex SearchPattern()
        {
            // The find text is escaped so it is matched literally: "a.b" matches only "a.b", not
            // "axb".
            string pattern = Regex.Escape(txtFind.Text);
            if (chkWholeWord.Checked)
                pattern = @"\b" + pattern + @"\b";
            return new Regex(pattern, chkMatchCase.Checked ? RegexOptions.None : RegexOptions.IgnoreCase);
        }

        /// <summary>Bookmarks each line that holds a match and says how many lines that is.</summary>
        public int MarkAll()
        {
            if (txtFind.Text.Length == 0)
                return 0;
            var marks = m_editor.Source.BookMarks;
            int count = 0;
            // count counts matches, not lines: find text "x" over a line "x x" gives a count of 2
            // but a single bookmark.
            foreach (Match match in SearchPattern().Matches(m_editor.Source.Text))
            {
                int line = m_editor.Source.AbsolutePositionToTextPoint(match.Index).Y;
                // Lines that already carry a bookmark, from this or an earlier run, are not added
                // twice.
                if (!marks.Contains(line))
                    marks.Add(line);
                count++;
            }
            // Redraws so the gutter shows the new bookmarks.
            m_editor.Refresh();
            lblStatus.Text = count == 0 ? string.Format("\"{0}\" was not found.", txtFind.Text) : string.Format("{0} marked.", count);
            return count;
        }

        /// <summary>Replaces every match in one edit and says how many there were.</summary>
        public int ReplaceAll()
        {
            if (txtFind.Text.Length == 0)
                return 0;
            var regex = SearchPattern();
            // The count is taken before replacing, so the status reports how many matches were
            // changed.
            int count = regex.Matches(m_editor.Source.Text).Count;
            if (count > 0)
            {
                // The whole text is swapped through the selection so the change lands as one edit.
                // Each "$" in the replacement is doubled so Regex.Replace inserts it literally:
                // "$1" stays "$1" rather than naming a group.
                m_editor.Selection.SelectAll();
                m_editor.Selection.SelectedText = regex.Replace(m_editor.Source.Text, txtReplace.Text.Replace("$", "$$"));
                m_editor.Selection.Clear();
            }
            lblStatus.Text = count == 0 ? string.Format("\"{0}\" was not found.", txtFind.Text) : string.Format("{0} replaced.", count);
            return count;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The editor keeps this dialog: closing only hides it.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Only a close by the user becomes a hide; other reasons, such as the owner
                // closing, still close the form.
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }

        private void InitializeComponent()
        {
            var lblFind = new Label { Text = "Find what:", Location = new Point(8, 12), AutoSize = true };
            txtFind = new TextBox { Location = new Point(96, 8), Width = 220 };
            lblReplace = new Label { Text = "Replace with:", Location = new Point(8, 40), AutoSize = true };
            txtReplace = new TextBox { Location = new Point(96, 36), Width = 220 };
            chkMatchCase = new CheckBox { Text = "Match case", Location = new Point(8, 68), AutoSize = true };
            chkWholeWord = new CheckBox { Text = "Whole word", Location = new Point(120, 68), AutoSize = true };
            lblStatus = new Label { Location = new Point(8, 96), Size = new Size(308, 20) };
            btnFindNext = new Button { Text = "Find next", Location = new Point(328, 6), Width = 100 };
            btnFindPrevious = new Button { Text = "Find previous", Location = new Point(328, 34), Width = 100 };
            btnReplace = new Button { Text = "Replace", Location = new Point(328, 62), Width = 100 };
            btnReplaceAll = new Button { Text = "Replace all", Location = new Point(328, 90), Width = 100 };
            btnMarkAll = new Button { Text = "Mark all", Location = new Point(224, 62), Width = 92 };
            btnFindNext.Click += (s, e) => FindText(false);
            btnFindPrevious.Click += (s, e) => FindText(true);
            btnReplace.Click += (s, e) => ReplaceText();
            btnReplaceAll.Click += (s, e) => ReplaceAll();
            btnMarkAll.Click += (s, e) => MarkAll();
            AcceptButton = btnFindNext;
            ClientSize = new Size(436, 124);
            Controls.AddRange(new Control[] { lblFind, txtFind, lblReplace, txtReplace, chkMatchCase, chkWholeWord, lblStatus, btnFindNext, btnFindPrevious, btnReplace, btnReplaceAll, btnMarkAll });
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
