// Replacement for the syntax-editor component: the editor control (QWhale.Editor.SyntaxEdit).
// It shows its TextSource in a hosted RichTextBox, coloured by the lexer's styles, with a gutter.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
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
            WhiteSpace = new WhiteSpaceSettings();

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
                }
                m_source = value;
                if (m_source != null)
                {
                    m_source.TextChanged += SourceTextChanged;
                    m_source.ModifiedChanged += SourceModifiedChanged;
                    m_source.PositionChanged += SourcePositionChanged;
                    m_source.LineStyles.Changed += SourceLineStylesChanged;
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

        public int LinesInHeight { get { return Math.Max(1, m_box.ClientSize.Height / Math.Max(1, m_box.Font.Height)); } }

        #endregion

        #region keeping the text box and the source in step

        private void PushToBox()
        {
            m_syncing = true;
            try
            {
                m_box.Lines = new List<string>(Source.Lines).ToArray();
                Colour(0, Source.Lines.Count - 1);
                MoveBoxCaret(Source.Position, Source.Position);
            }
            finally { m_syncing = false; }
            m_gutter.Invalidate();
        }

        private void BoxTextChanged(object sender, EventArgs e)
        {
            if (m_syncing)
                return;
            m_syncing = true;
            try
            {
                Point caret = BoxPoint(m_box.SelectionStart);
                Source.Replace(string.Join(TextSource.TextSource.NewLine, m_box.Lines), 0);
                Source.Position = caret;
                Colour(caret.Y, caret.Y);
            }
            finally { m_syncing = false; }
            m_gutter.Invalidate();
            RaiseState(NotifyState.TextChanged | NotifyState.PositionChanged);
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
            m_syncing = true;
            try { MoveBoxCaret(Source.Position, Source.Position); }
            finally { m_syncing = false; }
            RaiseState(NotifyState.PositionChanged);
        }

        private void SourceModifiedChanged(object sender, EventArgs e)
        {
            if (ModifiedChanged != null) ModifiedChanged(this, EventArgs.Empty);
        }

        private void SourceLineStylesChanged(object sender, EventArgs e)
        {
            m_gutter.Invalidate();
        }

        private void RaiseState(NotifyState state)
        {
            if (SourceStateChanged != null) SourceStateChanged(this, new NotifyEventArgs(state));
        }

        /// <summary>The text point (column, line) of an index into the text box.</summary>
        internal Point BoxPoint(int index)
        {
            int line = m_box.GetLineFromCharIndex(index);
            return new Point(index - m_box.GetFirstCharIndexFromLine(line), line);
        }

        internal int BoxIndex(Point point)
        {
            int line = Math.Max(0, Math.Min(point.Y, m_box.Lines.Length - 1));
            int first = m_box.GetFirstCharIndexFromLine(line);
            return first < 0 ? m_box.TextLength : first + Math.Min(point.X, m_box.Lines.Length == 0 ? 0 : m_box.Lines[line].Length);
        }

        internal void MoveBoxCaret(Point start, Point end)
        {
            int a = BoxIndex(start);
            m_box.Select(a, Math.Max(0, BoxIndex(end) - a));
        }

        /// <summary>Colours the lines first..last by the lexer's style runs.</summary>
        private void Colour(int first, int last)
        {
            SyntaxParser parser = Parser;
            bool wasSyncing = m_syncing;
            m_syncing = true;
            int start = m_box.SelectionStart, length = m_box.SelectionLength;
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
            m_syncing = true;
            int start = m_box.SelectionStart, length = m_box.SelectionLength;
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

        /// <summary>Line numbers and the gutter image of each line's style.</summary>
        internal class GutterPanel : Panel
        {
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
                Width = width;
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                m_owner.OnGutterClick();
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                GutterSettings gutter = m_owner.Gutter;
                e.Graphics.Clear(gutter.LineNumbersBackColor);
                int first = m_owner.Scrolling.WindowOriginY;
                int last = Math.Min(m_owner.Source.Lines.Count - 1, first + m_owner.LinesInHeight + 1);
                using (var brush = new SolidBrush(gutter.LineNumbersForeColor))
                    for (int i = first; i <= last; i++)
                    {
                        int y = m_owner.TextToScreen(new Point(0, i)).Y;
                        if ((gutter.Options & GutterOptions.PaintLineNumbers) != 0)
                            TextRenderer.DrawText(e.Graphics, (i + 1).ToString(), m_owner.m_box.Font, new Rectangle(16, y, Width - 18, m_owner.m_box.Font.Height), gutter.LineNumbersForeColor, TextFormatFlags.Right);
                        int style = m_owner.Source.LineStyles.GetLineStyle(i);
                        int image = m_owner.LineStyles.ImageIndex(style);
                        if (gutter.Images != null && style >= 0 && image >= 0 && image < gutter.Images.Images.Count)
                            e.Graphics.DrawImage(gutter.Images.Images[image], 1, y);
                    }
            }
        }
    }
}
