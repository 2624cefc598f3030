// Replacement for the syntax-editor component: the editor's selection and the edits made on it.
using System;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using QWhale.Syntax.Parsers;

namespace QWhale.Editor
{
    /// <summary>The selection in absolute positions of the source's text; edits go to the source.</summary>
    internal class EditSelection : ISelection
    {
        private readonly SyntaxEdit m_owner;

        public EditSelection(SyntaxEdit owner)
        {
            m_owner = owner;
        }

        private TextSource.TextSource Source { get { return m_owner.Source; } }

        public Color BackColor { get; set; }
        public Color BorderColor { get; set; }
        public Color ForeColor { get; set; }
        public SelectionOptions Options { get; set; }

        public int SelectionStart
        {
            get { return Source.TextPointToAbsolutePosition(m_owner.BoxPoint(m_owner.m_box.SelectionStart)); }
            set { Select(value, 0); }
        }

        public int SelectionLength
        {
            get { return Source.TextPointToAbsolutePosition(m_owner.BoxPoint(m_owner.m_box.SelectionStart + m_owner.BoxSelectionLength)) - SelectionStart; }
            set { Select(SelectionStart, value); }
        }

        public bool IsEmpty { get { return m_owner.BoxSelectionLength == 0; } }

        public string SelectedText
        {
            get { return Source.Text.Substring(SelectionStart, SelectionLength); }
            set
            {
                int start = SelectionStart, length = SelectionLength;
                string all = Source.Text;
                Source.Replace(all.Substring(0, start) + value + all.Substring(start + length), start);
                Select(start, Source.Text.Length - all.Length + length);
            }
        }

        /// <summary>Selects length characters from an absolute position; the caret goes to the start.</summary>
        private void Select(int start, int length)
        {
            Point a = Source.AbsolutePositionToTextPoint(start);
            Point b = Source.AbsolutePositionToTextPoint(start + Math.Max(0, length));
            m_owner.Reveal(a, b);
            Source.Position = a;
            m_owner.MoveBoxCaret(a, b);
        }

        public void Clear() { Select(SelectionStart, 0); }

        public void SelectAll() { Select(0, Source.Text.Length); }

        public void SelectLine()
        {
            int line = Source.Position.Y;
            SetSelection(SelectionType.Stream, new Point(0, line), new Point(Source.Lines[line].Length, line));
        }

        public void SetSelection(SelectionType type, Point start, Point end)
        {
            int a = Source.TextPointToAbsolutePosition(start);
            Select(a, Source.TextPointToAbsolutePosition(end) - a);
        }

        public void Cut() { Copy(); Delete(); }

        public void Copy()
        {
            if (!IsEmpty)
                Clipboard.SetText(SelectedText);
        }

        public void Paste()
        {
            if (Clipboard.ContainsText())
            {
                SelectedText = Clipboard.GetText();
                Select(SelectionStart + SelectionLength, 0);
            }
        }

        public void Delete()
        {
            if (!IsEmpty)
                SelectedText = "";
        }

        public void LowerCase() { Transform(s => s.ToLowerInvariant()); }
        public void UpperCase() { Transform(s => s.ToUpperInvariant()); }
        public void Capitalize() { Transform(s => CultureInfo.InvariantCulture.TextInfo.ToTitleCase(s.ToLowerInvariant())); }

        private void Transform(Func<string, string> change)
        {
            if (!IsEmpty)
                SelectedText = change(SelectedText);
        }

        private string IndentUnit
        {
            get { return Source.Lines.UseSpaces ? new string(' ', TabSize) : "\t"; }
        }

        private int TabSize
        {
            get { return m_owner.TabSize; }
        }

        public void Indent() { TransformLines(false, (line, i) => IndentUnit + line); }
        public void UnIndent() { TransformLines(false, (line, i) => Regex.Replace(line, @"^(\t| {1," + TabSize + "})", "")); }
        public void CommentSelection() { TransformLines(false, (line, i) => "'" + line); }
        public void UncommentSelection() { TransformLines(false, (line, i) => Regex.Replace(line, @"^(\s*)'", "$1")); }
        public void Tabify() { TransformLines(false, (line, i) => Regex.Replace(line, @"^ +", m => new string('\t', m.Length / TabSize) + new string(' ', m.Length % TabSize))); }
        public void UnTabify() { TransformLines(false, (line, i) => Regex.Replace(line, @"^[\t ]+", m => m.Value.Replace("\t", new string(' ', TabSize)))); }

        /// <summary>Re-indents the selected lines (or the caret's line) by the block structure.</summary>
        public void SmartFormat()
        {
            int[] levels = VbScriptParser.IndentLevels(Source.Lines);
            TransformLines(false, (line, i) => Reindent(line, levels[i]));
        }

        public void SmartFormatDocument()
        {
            int[] levels = VbScriptParser.IndentLevels(Source.Lines);
            TransformLines(true, (line, i) => Reindent(line, levels[i]));
        }

        private string Reindent(string line, int level)
        {
            string code = line.TrimStart();
            return code.Length == 0 ? line : string.Concat(System.Linq.Enumerable.Repeat(IndentUnit, level)) + code;
        }

        /// <summary>Changes the selected lines, the caret's line when nothing is selected, or all lines when wholeText; the changed lines stay selected.</summary>
        private void TransformLines(bool wholeText, Func<string, int, string> change)
        {
            Point a = Source.AbsolutePositionToTextPoint(SelectionStart);
            Point b = Source.AbsolutePositionToTextPoint(SelectionStart + SelectionLength);
            int first = wholeText ? 0 : a.Y;
            int last = wholeText ? Source.Lines.Count - 1 : (b.Y > a.Y && b.X == 0 ? b.Y - 1 : b.Y);
            string[] lines = new string[Source.Lines.Count];
            Source.Lines.CopyTo(lines, 0);
            for (int i = first; i <= last; i++)
                lines[i] = change(lines[i], i);
            Point caret = Source.Position;
            bool empty = IsEmpty;
            Source.Replace(string.Join(TextSource.TextSource.NewLine, lines), 0);
            if (empty || wholeText)
                Source.Position = caret;
            else
                SetSelection(SelectionType.Stream, new Point(0, first), new Point(lines[last].Length, last));
        }
    }
}
