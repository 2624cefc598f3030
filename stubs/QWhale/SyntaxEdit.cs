// Replacement for the syntax-editor component: the editor control (QWhale.Editor.SyntaxEdit).
// It shows its TextSource in a hosted RichTextBox, coloured by the lexer's styles, with a gutter;
// the lines of a collapsed range stay out of the box, behind the range's first line, and tabs show
// as spaces up to the next tab stop (Mono's text box places text after a tab wrongly).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using QWhale.Common;
using QWhale.Editor.Dialogs;
using QWhale.Editor.TextSource;
using QWhale.Syntax;
using QWhale.Syntax.Lexer;
using QWhale.Syntax.Parsers;

namespace QWhale.Editor
{
    public class SyntaxEdit : Control
    {
        internal readonly TextArea m_box = new TextArea();
        internal readonly GutterPanel m_gutter;
        private readonly ListBox m_completion = new ListBox();
        private readonly TextSource.TextSource m_ownSource = new TextSource.TextSource();
        private TextSource.TextSource m_source;
        private ILexer m_lexer;
        private bool m_syncing;
        /// <summary>The source line each line of the box shows.</summary>
        internal List<int> m_shown = new List<int> { 0 };

        private static string s_searchText = "";
        private static bool s_matchCase;
        private static bool s_wholeWord;

        public SyntaxEdit() : this(null)
        {
        }

        public SyntaxEdit(IContainer container)
        {
            if (container != null)
                container.Add(this);
            m_gutter = new GutterPanel(this);
            Braces = new BracesSettings();
            CodeCompletionBox = new CodeCompletionBoxSettings();
            CodeCompletionHint = new CodeCompletionHintSettings();
            EditMargin = new EditMarginSettings();
            Gutter = new GutterSettings(this);
            HyperText = new HyperTextSettings();
            LineSeparator = new LineSeparatorSettings(this);
            LineStyles = new LineStyleList();
            Outlining = new OutliningSettings(this);
            Printing = new PrintingSettings(this);
            Scrolling = new ScrollingSettings(this);
            Selection = new EditSelection(this);
            SyntaxPaint = new SyntaxPaintSettings();
            WhiteSpace = new WhiteSpaceSettings(this);

            m_box.Dock = DockStyle.Fill;
            m_box.AcceptsTab = true;
            m_box.WordWrap = false;
            m_box.HideSelection = false;
            m_box.DetectUrls = false;
            m_box.Font = new Font(FontFamily.GenericMonospace, 10f);
            m_box.TextChanged += BoxTextChanged;
            m_box.SelectionChanged += BoxSelectionChanged;
            m_box.KeyDown += BoxKeyDown;
            m_box.KeyPress += BoxKeyPress;
            m_box.VScroll += (s, e) => m_gutter.Invalidate();
            m_box.Resize += (s, e) => m_gutter.Invalidate();
            m_box.Painted += BoxPainted;
            m_box.MouseDown += (s, e) => OnMouseDown(e);
            m_box.DragEnter += (s, e) => OnDragEnter(e);
            m_box.DragLeave += (s, e) => OnDragLeave(e);
            m_completion.Visible = false;
            m_completion.DoubleClick += (s, e) => AcceptCompletion();
            Controls.Add(m_completion);
            Controls.Add(m_box);
            Controls.Add(m_gutter);
            Source = m_ownSource;
        }

        #region events and settings

        public event CustomDrawEvent CustomDraw;
        public event EventHandler GutterClick;
        public event EventHandler ModifiedChanged;
        public event NotifyEvent SourceStateChanged;

        public BracesSettings Braces { get; private set; }
        public CodeCompletionBoxSettings CodeCompletionBox { get; private set; }
        public CodeCompletionHintSettings CodeCompletionHint { get; private set; }
        public EditMarginSettings EditMargin { get; private set; }
        public GutterSettings Gutter { get; private set; }
        public HyperTextSettings HyperText { get; private set; }
        public LineSeparatorSettings LineSeparator { get; private set; }
        public LineStyleList LineStyles { get; private set; }
        public OutliningSettings Outlining { get; private set; }
        public PrintingSettings Printing { get; private set; }
        public ScrollingSettings Scrolling { get; private set; }
        public ISelection Selection { get; private set; }
        public SyntaxPaintSettings SyntaxPaint { get; private set; }
        public WhiteSpaceSettings WhiteSpace { get; private set; }

        public bool AutoCorrection { get; set; }
        public EditBorderStyle BorderStyle { get; set; }
        public char[] CodeCompletionChars { get; set; }
        public IndentOptions IndentOptions { get { return Source.IndentOptions; } set { Source.IndentOptions = value; } }
        public NavigateOptions NavigateOptions { get { return Source.NavigateOptions; } set { Source.NavigateOptions = value; } }
        public bool SearchGlobal { get; set; }
        public bool UseDefaultMenu { get; set; }
        public bool WrapAtMargin { get; set; }
        public bool ReadOnly { get { return m_box.ReadOnly; } set { m_box.ReadOnly = value; } }
        public bool WordWrap { get { return m_box.WordWrap; } set { m_box.WordWrap = value; } }
        public ISearchDialog SearchDialog { get; set; }
        public IGotoLineDialog GotoLineDialog { get; set; }

        public ITextStrings Lines { get { return Source.Lines; } }
        public Point Position { get { return Source.Position; } }

        public ILexer Lexer
        {
            get { return m_lexer ?? Source.Lexer; }
            set
            {
                m_lexer = value;
                Source.Lexer = value;
                PushToBox();
            }
        }

        internal SyntaxParser Parser { get { return Lexer as SyntaxParser; } }

        /// <summary>The document shown; null shows an empty, idle editor.</summary>
        public TextSource.TextSource Source
        {
            get { return m_source ?? m_ownSource; }
            set
            {
                if (m_source != null)
                {
                    m_source.TextChanged -= SourceTextChanged;
                    m_source.ModifiedChanged -= SourceModifiedChanged;
                    m_source.PositionChanged -= SourcePositionChanged;
                    m_source.LineStyles.Changed -= SourceLineStylesChanged;
                    m_source.BookMarks.Changed -= SourceBookMarksChanged;
                }
                m_source = value;
                if (m_source != null)
                {
                    m_source.TextChanged += SourceTextChanged;
                    m_source.ModifiedChanged += SourceModifiedChanged;
                    m_source.PositionChanged += SourcePositionChanged;
                    m_source.LineStyles.Changed += SourceLineStylesChanged;
                    m_source.BookMarks.Changed += SourceBookMarksChanged;
                    if (m_source.Lexer is SyntaxParser)
                        ((SyntaxParser)m_source.Lexer).Source = m_source;
                }
                PushToBox();
                RaiseState(NotifyState.PositionChanged);
            }
        }

        public override string Text
        {
            get { return Source.Text; }
            set { Source.Text = value; }
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            m_box.BackColor = BackColor;
        }

        /// <summary>Colours the text anew by the lexer's styles of now, and repaints.</summary>
        public override void Refresh()
        {
            Colour(0, m_box.Lines.Length - 1);
            base.Refresh();
        }

        public int LinesInHeight { get { return Math.Max(1, m_box.ClientSize.Height / Math.Max(1, m_box.Font.Height)); } }

        #endregion

        #region keeping the text box and the source in step

        private void PushToBox()
        {
            m_syncing = true;
            try
            {
                m_shown = Outlining.ShownLines();
                // Not Lines: under Mono that drops a last empty line.
                m_box.Text = string.Join("\n", m_shown.ConvertAll(i => Expand(Source.Lines[i])));
                Colour(0, m_shown.Count - 1);
                // A caret that a collapsed range hides goes to the range's first line.
                Source.Position = BoxPoint(BoxIndex(Source.Position));
                MoveBoxCaret(Source.Position, Source.Position);
            }
            finally { m_syncing = false; }
            UpdateGutter();
        }

        /// <summary>Shows the lines anew after ranges were collapsed or expanded.</summary>
        internal void Refold()
        {
            PushToBox();
            RaiseState(NotifyState.PositionChanged);
        }

        /// <summary>Opens the collapsed ranges that hide the points, so that they can be shown.</summary>
        internal void Reveal(Point start, Point end)
        {
            if (Outlining.Expand(start.Y, false) | Outlining.Expand(end.Y, false))
                PushToBox();
        }

        private void BoxTextChanged(object sender, EventArgs e)
        {
            if (m_syncing)
                return;
            bool reshow;
            m_syncing = true;
            try
            {
                List<int> shown;
                Point caret;
                int line = m_box.GetLineFromCharIndex(m_box.SelectionStart);
                string text = Unfold(m_box.Lines, new Point(m_box.SelectionStart - m_box.GetFirstCharIndexFromLine(line), line), out shown, out caret, out reshow);
                Source.Replace(text, 0);
                m_shown = shown;
                Source.Position = caret;
                Colour(line, line);
            }
            finally { m_syncing = false; }
            // An edit that reached into a collapsed range opened it; a typed tab, or text before a tab, shows anew.
            if (reshow || !m_shown.SequenceEqual(Outlining.ShownLines()))
                PushToBox();
            UpdateGutter();
            RaiseState(NotifyState.TextChanged | NotifyState.PositionChanged);
        }

        /// <summary>
        /// The source text after an edit of the box: the edited box lines replace the lines they
        /// showed, and the lines hidden behind those stay behind the last of them. shown gets the
        /// source line of each box line, caret the source point of the box's caret; reshow is set
        /// when an edited line shows otherwise than it was typed (a typed tab, text before a tab).
        /// </summary>
        private string Unfold(string[] box, Point boxCaret, out List<int> shown, out Point caret, out bool reshow)
        {
            if (box.Length == 0)
                box = new[] { "" };
            List<int> old = m_shown;
            int count = Source.Lines.Count;
            int same = 0, sameAtEnd = 0;
            while (same < box.Length && same < old.Count && box[same] == Expand(Source.Lines[old[same]]))
                same++;
            while (sameAtEnd < box.Length - same && sameAtEnd < old.Count - same && box[box.Length - 1 - sameAtEnd] == Expand(Source.Lines[old[old.Count - 1 - sameAtEnd]]))
                sameAtEnd++;
            int firstKept = old.Count - sameAtEnd;
            Func<int, int> start = b => b < old.Count ? old[b] : count;

            var lines = new List<string>();
            shown = old.GetRange(0, same);
            for (int i = 0; i < start(same); i++)
                lines.Add(Source.Lines[i]);
            var edited = new List<string>();
            for (int b = same; b < firstKept; b++)
                edited.Add(Source.Lines[old[b]]);
            // The caret, when among the edited lines, as a position in them joined by line breaks.
            int at = -1, firstEdited = lines.Count;
            if (boxCaret.Y >= same && boxCaret.Y < box.Length - sameAtEnd)
            {
                at = boxCaret.X;
                for (int b = same; b < boxCaret.Y; b++)
                    at += box[b].Length + 1;
            }
            reshow = false;
            foreach (string line in Retype(edited, new List<string>(box).GetRange(same, box.Length - sameAtEnd - same), ref at))
            {
                reshow |= Expand(line) != box[same + lines.Count - firstEdited];
                shown.Add(lines.Count);
                lines.Add(line);
            }
            int caretLine = firstEdited;
            while (at >= 0 && at > lines[caretLine].Length)
                at -= lines[caretLine++].Length + 1;
            for (int b = same; b < firstKept; b++)
                for (int i = old[b] + 1; i < start(b + 1); i++)
                    lines.Add(Source.Lines[i]);
            int delta = lines.Count - start(firstKept);
            for (int i = start(firstKept); i < count; i++)
                lines.Add(Source.Lines[i]);
            for (int b = firstKept; b < old.Count; b++)
                shown.Add(old[b] + delta);
            if (at < 0)
                caretLine = shown[Math.Min(boxCaret.Y, shown.Count - 1)];
            caret = new Point(at < 0 ? SourceColumn(lines[caretLine], boxCaret.X) : at, caretLine);
            return string.Join(TextSource.TextSource.NewLine, lines);
        }

        /// <summary>
        /// The source lines after the box lines that showed them were edited into the new ones: the
        /// source keeps its tabs outside the edit, and an edit that only deletes within a tab's
        /// spaces deletes the tab. caret goes from a position in the new box lines to one in the
        /// source lines, each joined by line breaks.
        /// </summary>
        private List<string> Retype(List<string> source, List<string> box, ref int caret)
        {
            if (source.Count == 0 || box.Count == 0)
                return box;
            string oldSource = string.Join("\n", source), oldBox = string.Join("\n", source.ConvertAll(Expand)), newBox = string.Join("\n", box);
            var starts = new List<int>();
            foreach (string line in source)
            {
                int offset = starts.Count == 0 ? 0 : starts[starts.Count - 1] + 1, column = 0;
                starts.Add(offset);
                foreach (char c in line)
                    starts.Add(offset + (column = NextColumn(column, c)));
            }
            int same = 0, sameAtEnd = 0;
            while (same < oldBox.Length && same < newBox.Length && oldBox[same] == newBox[same])
                same++;
            while (sameAtEnd < oldBox.Length - same && sameAtEnd < newBox.Length - same && oldBox[oldBox.Length - 1 - sameAtEnd] == newBox[newBox.Length - 1 - sameAtEnd])
                sameAtEnd++;
            int first = starts.FindLastIndex(x => x <= same), last = starts.FindIndex(x => x >= oldBox.Length - sameAtEnd);
            int typedEnd = newBox.Length - (oldBox.Length - starts[last]);
            string typed = same == newBox.Length - sameAtEnd ? "" : newBox.Substring(starts[first], typedEnd - starts[first]);
            int at = caret;
            if (at >= 0)
                caret = at <= starts[first] ? starts.FindLastIndex(x => x <= at)
                    : at <= typedEnd ? first + Math.Min(at - starts[first], typed.Length)
                    : first + typed.Length + starts.FindLastIndex(x => x <= at - typedEnd + starts[last]) - last;
            return new List<string>((oldSource.Substring(0, first) + typed + oldSource.Substring(last)).Split('\n'));
        }

        /// <summary>The spaces of the next tab stop.</summary>
        internal int TabSize
        {
            get { return Source.Lines.TabStops == null || Source.Lines.TabStops.Length == 0 ? 4 : Math.Max(1, Source.Lines.TabStops[0]); }
        }

        /// <summary>The box column after a character shown from a box column: a tab reaches the next tab stop.</summary>
        internal int NextColumn(int boxColumn, char c)
        {
            return c == '\t' ? boxColumn + TabSize - boxColumn % TabSize : boxColumn + 1;
        }

        /// <summary>A source line as the box shows it: each tab spread to spaces up to the next tab stop.</summary>
        internal string Expand(string line)
        {
            var text = new StringBuilder();
            foreach (char c in line)
                if (c == '\t')
                    text.Append(' ', NextColumn(text.Length, c) - text.Length);
                else
                    text.Append(c);
            return text.ToString();
        }

        /// <summary>The box column where a column of a source line is shown.</summary>
        internal int BoxColumn(string line, int column)
        {
            int box = 0;
            for (int i = 0; i < column && i < line.Length; i++)
                box = NextColumn(box, line[i]);
            return box;
        }

        /// <summary>The column of a source line shown at a box column: within a tab's spaces, the tab's.</summary>
        internal int SourceColumn(string line, int boxColumn)
        {
            int column = 0, box = 0;
            while (column < line.Length && (box = NextColumn(box, line[column])) <= boxColumn)
                column++;
            return column;
        }

        private void BoxSelectionChanged(object sender, EventArgs e)
        {
            if (m_syncing)
                return;
            m_syncing = true;
            try { Source.Position = BoxPoint(m_box.SelectionStart); }
            finally { m_syncing = false; }
            RaiseState(NotifyState.PositionChanged);
        }

        private void SourceTextChanged(object sender, EventArgs e)
        {
            if (!m_syncing)
                PushToBox();
        }

        private void SourcePositionChanged(object sender, EventArgs e)
        {
            if (m_syncing)
                return;
            Reveal(Source.Position, Source.Position);
            m_syncing = true;
            try { MoveBoxCaret(Source.Position, Source.Position); }
            finally { m_syncing = false; }
            RaiseState(NotifyState.PositionChanged);
        }

        private void SourceModifiedChanged(object sender, EventArgs e)
        {
            if (ModifiedChanged != null) ModifiedChanged(this, EventArgs.Empty);
        }

        private void SourceLineStylesChanged(int line)
        {
            m_box.Invalidate();
            m_gutter.Invalidate();
        }

        private void SourceBookMarksChanged(object sender, EventArgs e)
        {
            m_gutter.Invalidate();
        }

        private void RaiseState(NotifyState state)
        {
            if (SourceStateChanged != null) SourceStateChanged(this, new NotifyEventArgs(state));
        }

        /// <summary>The source line that a line of the box shows.</summary>
        internal int SourceLine(int boxLine)
        {
            return m_shown[Math.Max(0, Math.Min(boxLine, m_shown.Count - 1))];
        }

        /// <summary>The line of the box that shows a source line, or the first line of the collapsed range hiding it.</summary>
        internal int BoxLine(int line)
        {
            int found = m_shown.BinarySearch(line);
            return Math.Max(0, Math.Min(found >= 0 ? found : ~found - 1, m_box.Lines.Length - 1));
        }

        /// <summary>The first line of the box in view.</summary>
        internal int TopBoxLine { get { return m_box.GetLineFromCharIndex(m_box.GetCharIndexFromPosition(new Point(1, 1))); } }

        /// <summary>The selection's length in the box; its SelectionLength counts a line break twice under Mono.</summary>
        internal int BoxSelectionLength { get { return m_box.SelectedText.Length; } }

        /// <summary>The text point (column, line) of an index into the text box.</summary>
        internal Point BoxPoint(int index)
        {
            int line = m_box.GetLineFromCharIndex(index);
            int source = SourceLine(line);
            return new Point(SourceColumn(Source.Lines[source], index - m_box.GetFirstCharIndexFromLine(line)), source);
        }

        internal int BoxIndex(Point point)
        {
            int line = BoxLine(point.Y);
            int first = m_box.GetFirstCharIndexFromLine(line);
            return first < 0 ? m_box.TextLength : first + BoxColumn(Source.Lines[SourceLine(line)], point.X);
        }

        internal void MoveBoxCaret(Point start, Point end)
        {
            int a = BoxIndex(start);
            m_box.Select(a, Math.Max(0, BoxIndex(end) - a));
        }

        /// <summary>Colours the lines first..last of the box by the lexer's style runs.</summary>
        private void Colour(int first, int last)
        {
            SyntaxParser parser = Parser;
            bool wasSyncing = m_syncing;
            m_syncing = true;
            int start = m_box.SelectionStart, length = BoxSelectionLength;
            try
            {
                string[] lines = m_box.Lines;
                Color plain = parser == null ? ForeColor : parser.Scheme.Styles[0].ForeColor;
                for (int i = Math.Max(0, first); i <= last && i < lines.Length; i++)
                {
                    int lineStart = m_box.GetFirstCharIndexFromLine(i);
                    if (lineStart < 0)
                        break;
                    m_box.Select(lineStart, lines[i].Length);
                    m_box.SelectionColor = plain;
                    if (parser == null)
                        continue;
                    foreach (int[] run in parser.Tokenize(lines[i]))
                    {
                        m_box.Select(lineStart + run[0], run[1]);
                        m_box.SelectionColor = parser.Scheme.Styles[run[2]].ForeColor;
                    }
                }
            }
            finally
            {
                m_box.Select(start, length);
                m_syncing = wasSyncing;
            }
        }

        #endregion

        #region keys and code completion

        private void BoxKeyDown(object sender, KeyEventArgs e)
        {
            if (!m_completion.Visible)
                OnKeyDown(e);
            if (e.Handled)
                e.SuppressKeyPress = true;
            else if (m_completion.Visible)
            {
                if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up)
                {
                    int index = m_completion.SelectedIndex + (e.KeyCode == Keys.Down ? 1 : -1);
                    m_completion.SelectedIndex = Math.Max(0, Math.Min(m_completion.Items.Count - 1, index));
                    e.Handled = e.SuppressKeyPress = true;
                }
                else if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Tab)
                {
                    AcceptCompletion();
                    e.Handled = e.SuppressKeyPress = true;
                }
                else if (e.KeyCode == Keys.Escape)
                {
                    m_completion.Visible = false;
                    e.Handled = e.SuppressKeyPress = true;
                }
            }
            else if (e.Control && (e.KeyCode == Keys.Z || e.KeyCode == Keys.Y))
            {
                if (e.KeyCode == Keys.Z) Source.Undo(); else Source.Redo();
                e.Handled = e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Tab && e.Modifiers == Keys.None && !ReadOnly)
            {
                // The box shows a tab as spaces: the tab goes to the source.
                Selection.SelectedText = "\t";
                Selection.SelectionStart = Selection.SelectionStart + 1;
                e.Handled = e.SuppressKeyPress = true;
            }
        }

        /// <summary>After "Name." the members of the object registered as Name are offered.</summary>
        private void BoxKeyPress(object sender, KeyPressEventArgs e)
        {
            SyntaxParser parser = Parser;
            if (e.KeyChar != '.' || parser == null || parser.CompletionRepository == null || (parser.Options & SyntaxOptions.CodeCompletion) == 0)
                return;
            string before = Source.Lines[Source.Position.Y].Substring(0, Source.Position.X);
            Match word = Regex.Match(before, @"(\w+)$");
            List<string> members = word.Success ? parser.CompletionRepository.GetMembers(word.Groups[1].Value) : null;
            if (members == null || members.Count == 0)
                return;
            m_completion.Items.Clear();
            m_completion.Items.AddRange(members.ToArray());
            m_completion.SelectedIndex = 0;
            Point at = m_box.GetPositionFromCharIndex(m_box.SelectionStart);
            m_completion.SetBounds(m_box.Left + at.X, m_box.Top + at.Y + m_box.Font.Height * 2, 200, 120);
            m_completion.Visible = true;
            m_completion.BringToFront();
        }

        private void AcceptCompletion()
        {
            m_completion.Visible = false;
            if (m_completion.SelectedItem != null)
                Source.Insert(m_completion.SelectedItem.ToString());
            m_box.Focus();
        }

        #endregion

        #region painting

        private void BoxPainted(object sender, PaintEventArgs e)
        {
            DrawLineStyles(e.Graphics);
            if (WhiteSpace.Visible)
                DrawWhiteSpace(e.Graphics);
            if ((LineSeparator.Options & SeparatorOptions.Content) != 0 && Parser != null)
                using (var pen = new Pen(LineSeparator.ContentDividerColor.IsEmpty ? SystemColors.ControlDark : LineSeparator.ContentDividerColor))
                    foreach (ISyntaxNode node in OutliningSettings.Procedures(Parser.SyntaxTree.Root))
                    {
                        int y = TextToScreen(new Point(0, node.Range.StartPoint.Y)).Y - m_box.Top;
                        e.Graphics.DrawLine(pen, 0, y, m_box.Width, y);
                    }
            if (CustomDraw != null)
                CustomDraw(this, new CustomDrawEventArgs(DrawStage.After, DrawState.Control, new Painter(e.Graphics, m_box.Location)));
        }

        /// <summary>Paints each styled line in view, such as a breakpoint, in its style's colours across the box.</summary>
        private void DrawLineStyles(Graphics graphics)
        {
            string[] lines = m_box.Lines;
            int top = TopBoxLine;
            for (int i = top; i < lines.Length && i <= top + LinesInHeight; i++)
            {
                LineStyleList.LineStyle style = LineStyles.Style(Source.LineStyles.GetLineStyle(SourceLine(i)));
                if (style == null)
                    continue;
                int lineStart = m_box.GetFirstCharIndexFromLine(i);
                using (var back = new SolidBrush(style.BackColor))
                    graphics.FillRectangle(back, 0, m_box.GetPositionFromCharIndex(lineStart).Y, m_box.ClientSize.Width, m_box.Font.Height);
                for (int c = 0; c < lines[i].Length; c++)
                    if (!char.IsWhiteSpace(lines[i][c]))
                        TextRenderer.DrawText(graphics, lines[i][c].ToString(), m_box.Font, m_box.GetPositionFromCharIndex(lineStart + c), style.ForeColor, TextFormatFlags.NoPadding);
            }
        }

        /// <summary>Draws the white space symbols over the spaces and tabs of the lines in view.</summary>
        private void DrawWhiteSpace(Graphics graphics)
        {
            string[] lines = m_box.Lines;
            int top = TopBoxLine;
            using (var brush = new SolidBrush(WhiteSpace.SymbolColor))
                for (int i = top; i < lines.Length && i <= top + LinesInHeight; i++)
                {
                    int lineStart = m_box.GetFirstCharIndexFromLine(i);
                    string line = Source.Lines[SourceLine(i)];
                    for (int c = 0, column = 0; c < line.Length; column = NextColumn(column, line[c++]))
                        if (line[c] == ' ' || line[c] == '\t')
                            graphics.DrawString((line[c] == ' ' ? WhiteSpace.SpaceSymbol : WhiteSpace.TabSymbol).ToString(), m_box.Font, brush, m_box.GetPositionFromCharIndex(lineStart + column));
                }
        }

        internal void UpdateGutter()
        {
            m_gutter.UpdateWidth();
            m_gutter.Invalidate();
        }

        internal void OnGutterClick()
        {
            if (GutterClick != null) GutterClick(this, EventArgs.Empty);
        }

        /// <summary>The text point at a point of this control.</summary>
        public Point ScreenToText(Point point)
        {
            int index = m_box.GetCharIndexFromPosition(new Point(Math.Max(1, point.X - m_box.Left), point.Y - m_box.Top));
            return BoxPoint(index);
        }

        /// <summary>The point of this control where a text point is drawn.</summary>
        public Point TextToScreen(Point point)
        {
            Point at = m_box.GetPositionFromCharIndex(BoxIndex(point));
            return new Point(at.X + m_box.Left, at.Y + m_box.Top);
        }

        public void MakeVisible(Point point)
        {
            MakeVisible(point, false);
        }

        /// <summary>Scrolls the point into view; the caret stays where it is.</summary>
        public void MakeVisible(Point point, bool centerLine)
        {
            Reveal(point, point);
            m_syncing = true;
            int start = m_box.SelectionStart, length = BoxSelectionLength;
            try
            {
                m_box.Select(BoxIndex(point), 0);
                m_box.ScrollToCaret();
                m_box.Select(start, length);
            }
            finally { m_syncing = false; }
            m_gutter.Invalidate();
        }

        #endregion

        #region dialogs, search and files

        public void DisplaySearchDialog()
        {
            if (SearchDialog != null)
                SearchDialog.Execute(this, false);
        }

        public void DisplayReplaceDialog()
        {
            if (SearchDialog != null)
                SearchDialog.Execute(this, true);
        }

        /// <summary>Asks the goto-line dialog for a line and moves the caret there.</summary>
        public void DisplayGotoLineDialog()
        {
            if (GotoLineDialog == null)
                return;
            int line = Position.Y;
            if (GotoLineDialog.Execute(this, Lines.Count, ref line, FindForm()) != DialogResult.OK)
                return;
            Source.Position = new Point(0, line);
            MakeVisible(Source.Position);
        }

        /// <summary>Selects the next (or previous) match after (before) the selection, wrapping round.</summary>
        public bool Find(string text, bool matchCase, bool wholeWord, bool backward)
        {
            if (string.IsNullOrEmpty(text))
                return false;
            s_searchText = text;
            s_matchCase = matchCase;
            s_wholeWord = wholeWord;
            string pattern = Regex.Escape(text);
            if (wholeWord)
                pattern = @"\b" + pattern + @"\b";
            var regex = new Regex(pattern, (matchCase ? RegexOptions.None : RegexOptions.IgnoreCase) | (backward ? RegexOptions.RightToLeft : RegexOptions.None));
            string all = Source.Text;
            int start = Selection.SelectionStart;
            Match m = backward ? regex.Match(all, 0, start) : regex.Match(all, Math.Min(all.Length, start + Selection.SelectionLength));
            if (!m.Success)
                m = regex.Match(all);
            if (!m.Success)
                return false;
            Selection.SelectionStart = m.Index;
            Selection.SelectionLength = m.Length;
            MakeVisible(Source.AbsolutePositionToTextPoint(m.Index));
            return true;
        }

        public void FindNextSelected()
        {
            Find(Selection.IsEmpty ? s_searchText : Selection.SelectedText, s_matchCase, s_wholeWord, false);
        }

        public void FindPreviousSelected()
        {
            Find(Selection.IsEmpty ? s_searchText : Selection.SelectedText, s_matchCase, s_wholeWord, true);
        }

        public void SaveFile(string fileName, Encoding encoding)
        {
            File.WriteAllText(fileName, Source.Text, encoding);
        }

        public void SaveFile(string fileName, IStringExport export)
        {
            File.WriteAllText(fileName, export.Export(Source), Encoding.UTF8);
        }

        #endregion

        /// <summary>The hosted text box; it reports when it has painted (the text box paints itself, so only WM_PAINT tells).</summary>
        internal class TextArea : RichTextBox
        {
            public event PaintEventHandler Painted;

            protected override void WndProc(ref Message m)
            {
                base.WndProc(ref m);
                if (m.Msg == 0x000F && Painted != null && IsHandleCreated)
                    using (Graphics g = CreateGraphics())
                        Painted(this, new PaintEventArgs(g, ClientRectangle));
            }
        }

        /// <summary>
        /// Line numbers, the gutter image of each line's style and of each bookmarked line, and a
        /// mark on the first line of each collapsed range that opens it.
        /// </summary>
        internal class GutterPanel : Panel
        {
            private const int MarkWidth = 12;
            private readonly SyntaxEdit m_owner;

            public GutterPanel(SyntaxEdit owner)
            {
                m_owner = owner;
                Dock = DockStyle.Left;
                Width = 20;
                DoubleBuffered = true;
            }

            internal void UpdateWidth()
            {
                int width = m_owner.Gutter.MinimumWidth;
                if ((m_owner.Gutter.Options & GutterOptions.PaintLineNumbers) != 0)
                    width = Math.Max(width, TextRenderer.MeasureText(m_owner.Source.Lines.Count.ToString(), m_owner.m_box.Font).Width + 20);
                Width = width + MarkWidth;
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                int line = m_owner.ScreenToText(new Point(m_owner.m_box.Left, e.Y)).Y;
                if (e.X >= Width - MarkWidth && m_owner.Outlining.IsCollapsedAt(line) && m_owner.Outlining.Expand(line, true))
                    m_owner.Refold();
                else
                    m_owner.OnGutterClick();
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                GutterSettings gutter = m_owner.Gutter;
                e.Graphics.Clear(gutter.LineNumbersBackColor);
                int first = m_owner.TopBoxLine;
                int last = Math.Min(m_owner.m_shown.Count - 1, first + m_owner.LinesInHeight + 1);
                int height = m_owner.m_box.Font.Height;
                using (var pen = new Pen(m_owner.Outlining.OutlineColor.IsEmpty ? SystemColors.ControlDark : m_owner.Outlining.OutlineColor))
                    for (int b = first; b <= last; b++)
                    {
                        int i = m_owner.m_shown[b];
                        int y = m_owner.TextToScreen(new Point(0, i)).Y;
                        // A bookmarked line shows highlighted, with its bookmark image.
                        bool marked = m_owner.Source.BookMarks.Contains(i);
                        if (marked)
                            e.Graphics.FillRectangle(SystemBrushes.Highlight, 0, y, Width - MarkWidth, height);
                        if ((gutter.Options & GutterOptions.PaintLineNumbers) != 0)
                            TextRenderer.DrawText(e.Graphics, (i + 1).ToString(), m_owner.m_box.Font, new Rectangle(16, y, Width - 18 - MarkWidth, height), marked ? SystemColors.HighlightText : gutter.LineNumbersForeColor, TextFormatFlags.Right);
                        int style = m_owner.Source.LineStyles.GetLineStyle(i);
                        int image = m_owner.LineStyles.ImageIndex(style);
                        if (marked)
                            image = style = gutter.BookMarkImageIndex;
                        if (gutter.Images != null && style >= 0 && image >= 0 && image < gutter.Images.Images.Count)
                            e.Graphics.DrawImage(gutter.Images.Images[image], 1, y);
                        if (m_owner.Outlining.IsCollapsedAt(i))
                        {
                            var box = new Rectangle(Width - MarkWidth + 1, y + (height - 9) / 2, 8, 8);
                            e.Graphics.DrawRectangle(pen, box);
                            e.Graphics.DrawLine(pen, box.Left + 2, box.Top + 4, box.Right - 2, box.Top + 4);
                            e.Graphics.DrawLine(pen, box.Left + 4, box.Top + 2, box.Left + 4, box.Bottom - 2);
                        }
                    }
            }
        }
    }
}
