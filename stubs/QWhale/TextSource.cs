// Replacement for the syntax-editor component: the document (QWhale.Editor.TextSource).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using QWhale.Common;
using QWhale.Syntax;
using QWhale.Syntax.Lexer;

namespace QWhale.Editor.TextSource
{
    [Flags]
    public enum BracesOptions { None = 0, Highlight = 1, HighlightBounds = 2, ForeColor = 4, InsertBrace = 8 }

    [Flags]
    public enum IndentOptions { None = 0, AutoIndent = 1, SmartIndent = 2 }

    [Flags]
    public enum NavigateOptions { None = 0, UpAtLineBegin = 1, DownAtLineEnd = 2, Hyperlink = 4, Control = 8, Email = 16 }

    /// <summary>Turns a document into the text of a file format.</summary>
    public interface IStringExport
    {
        string Export(TextSource source);
    }

    public interface ITextStrings : IList<string>
    {
        int[] TabStops { get; set; }
        bool UseSpaces { get; set; }
        Point AbsolutePositionToTextPoint(int position);
    }

    /// <summary>The document's lines; changes go through the TextSource so that they can be undone.</summary>
    public class TextStrings : List<string>, ITextStrings
    {
        private readonly TextSource m_owner;

        internal TextStrings(TextSource owner)
        {
            m_owner = owner;
            Add("");
            TabStops = new[] { 4 };
        }

        public int[] TabStops { get; set; }
        public bool UseSpaces { get; set; }

        public Point AbsolutePositionToTextPoint(int position)
        {
            return m_owner.AbsolutePositionToTextPoint(position);
        }
    }

    /// <summary>One style index a line: 0 active, 1 inactive, 2 invalid breakpoint.</summary>
    public class LineStyles
    {
        private readonly SortedDictionary<int, int> m_styles = new SortedDictionary<int, int>();
        /// <summary>Raised with the line whose style changed.</summary>
        internal event Action<int> Changed;

        public int GetLineStyle(int line)
        {
            int style;
            return m_styles.TryGetValue(line, out style) ? style : -1;
        }

        public void SetLineStyle(int line, int style)
        {
            m_styles[line] = style;
            if (Changed != null) Changed(line);
        }

        public void RemoveLineStyle(int line)
        {
            m_styles.Remove(line);
            if (Changed != null) Changed(line);
        }

        /// <summary>Keeps each style on its line when lines are inserted or removed above it.</summary>
        internal void Shift(int fromLine, int delta)
        {
            var moved = new List<KeyValuePair<int, int>>(m_styles);
            m_styles.Clear();
            foreach (var pair in moved)
                if (pair.Key < fromLine)
                    m_styles[pair.Key] = pair.Value;
                else if (pair.Key + delta >= fromLine)
                    m_styles[pair.Key + delta] = pair.Value;
        }
    }

    /// <summary>Marked lines, such as search results.</summary>
    public class BookMarks : List<int>
    {
        internal event EventHandler Changed;

        public void ClearAllBookMarks()
        {
            Clear();
            if (Changed != null) Changed(this, EventArgs.Empty);
        }
    }

    /// <summary>The text of a document, its caret position, line styles and undo history.</summary>
    public class TextSource : Component
    {
        internal const string NewLine = "\r\n";
        private readonly TextStrings m_lines;
        private readonly Stack<KeyValuePair<string, Point>> m_undo = new Stack<KeyValuePair<string, Point>>();
        private readonly Stack<KeyValuePair<string, Point>> m_redo = new Stack<KeyValuePair<string, Point>>();
        private ILexer m_lexer;
        private bool m_modified;
        private Point m_position;
        internal readonly List<IRange> m_outlineRanges = new List<IRange>();

        public TextSource()
        {
            m_lines = new TextStrings(this);
            LineStyles = new LineStyles();
            BookMarks = new BookMarks();
        }

        public TextSource(IContainer container) : this()
        {
            if (container != null)
                container.Add(this);
        }

        /// <summary>Raised after every change of the text.</summary>
        public event EventHandler TextChanged;
        public event EventHandler ModifiedChanged;
        public event EventHandler PositionChanged;

        /// <summary>Counts the changes of the text.</summary>
        public int Version { get; private set; }

        public ITextStrings Lines { get { return m_lines; } }
        public LineStyles LineStyles { get; private set; }
        public BookMarks BookMarks { get; private set; }

        public ILexer Lexer
        {
            get { return m_lexer; }
            set
            {
                m_lexer = value;
                if (value is SyntaxParser)
                    ((SyntaxParser)value).Source = this;
            }
        }

        public bool CheckSpelling { get; set; }
        public bool HighlightHyperText { get; set; }
        public bool OptimizedForMemory { get; set; }
        public NavigateOptions NavigateOptions { get; set; }
        public BracesOptions BracesOptions { get; set; }
        public IndentOptions IndentOptions { get; set; }

        /// <summary>Setting it loads new content: the caret goes to the start and the edit history is cleared.</summary>
        public string Text
        {
            get { return string.Join(NewLine, m_lines); }
            set
            {
                m_undo.Clear();
                m_redo.Clear();
                m_outlineRanges.Clear();
                SetLines(value ?? "");
                Position = Point.Empty;
                Modified = true;
            }
        }

        public bool Modified
        {
            get { return m_modified; }
            set
            {
                if (m_modified == value)
                    return;
                m_modified = value;
                if (ModifiedChanged != null) ModifiedChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>The caret: column X, line Y, zero-based, kept inside the text.</summary>
        public Point Position
        {
            get { return m_position; }
            set
            {
                int y = Math.Max(0, Math.Min(value.Y, m_lines.Count - 1));
                var clamped = new Point(Math.Max(0, Math.Min(value.X, m_lines[y].Length)), y);
                if (clamped == m_position)
                    return;
                m_position = clamped;
                if (PositionChanged != null) PositionChanged(this, EventArgs.Empty);
            }
        }

        public int TextPointToAbsolutePosition(Point point)
        {
            int y = Math.Max(0, Math.Min(point.Y, m_lines.Count - 1));
            int position = 0;
            for (int i = 0; i < y; i++)
                position += m_lines[i].Length + NewLine.Length;
            return position + Math.Max(0, Math.Min(point.X, m_lines[y].Length));
        }

        public Point AbsolutePositionToTextPoint(int position)
        {
            for (int y = 0; y < m_lines.Count; y++)
            {
                if (position <= m_lines[y].Length || y == m_lines.Count - 1)
                    return new Point(Math.Max(0, Math.Min(position, m_lines[y].Length)), y);
                position -= m_lines[y].Length + NewLine.Length;
            }
            return Point.Empty;
        }

        /// <summary>Inserts text at the caret and moves the caret behind it.</summary>
        public void Insert(string text)
        {
            int at = TextPointToAbsolutePosition(m_position);
            string all = Text;
            string normal = Normalize(text);
            Replace(all.Substring(0, at) + normal + all.Substring(at), at + normal.Length);
        }

        /// <summary>Inserts text at the caret, the caret stays before it.</summary>
        public void InsertBlock(string text)
        {
            Point before = m_position;
            Insert(text);
            Position = before;
        }

        public void InsertBlock(string[] lines, bool select)
        {
            InsertBlock(string.Join(NewLine, lines));
        }

        public void Undo()
        {
            Restore(m_undo, m_redo);
        }

        public void Redo()
        {
            Restore(m_redo, m_undo);
        }

        private void Restore(Stack<KeyValuePair<string, Point>> from, Stack<KeyValuePair<string, Point>> to)
        {
            if (from.Count == 0)
                return;
            to.Push(new KeyValuePair<string, Point>(Text, m_position));
            var state = from.Pop();
            SetLines(state.Key);
            Position = state.Value;
            Modified = true;
        }

        /// <summary>Replaces the whole text as one undoable edit; the caret goes to the absolute position.</summary>
        internal void Replace(string text, int caret)
        {
            string old = Text;
            if (old != Normalize(text))
            {
                m_undo.Push(new KeyValuePair<string, Point>(old, m_position));
                m_redo.Clear();
                SetLines(text);
                Modified = true;
            }
            Position = AbsolutePositionToTextPoint(caret);
        }

        private static string Normalize(string text)
        {
            return text.Replace("\r\n", "\n").Replace('\r', '\n').Replace("\n", NewLine);
        }

        private void SetLines(string text)
        {
            string[] lines = Normalize(text).Split(new[] { NewLine }, StringSplitOptions.None);
            int firstChange = 0;
            while (firstChange < lines.Length && firstChange < m_lines.Count && lines[firstChange] == m_lines[firstChange])
                firstChange++;
            int delta = lines.Length - m_lines.Count;
            // A line that only moved keeps its style: shift from it, else from the line after the edit.
            bool moved = firstChange < m_lines.Count && firstChange + delta >= 0 && firstChange + delta < lines.Length && lines[firstChange + delta] == m_lines[firstChange];
            if (delta != 0)
            {
                int from = moved ? firstChange : firstChange + 1;
                LineStyles.Shift(from, delta);
                // A collapsed range below the edit moves with its lines; one the edit reaches into opens.
                m_outlineRanges.RemoveAll(r => r.StartPoint.Y < from && r.EndPoint.Y >= firstChange);
                foreach (Range r in m_outlineRanges)
                    if (r.StartPoint.Y >= from)
                    {
                        r.StartPoint = new Point(r.StartPoint.X, r.StartPoint.Y + delta);
                        r.EndPoint = new Point(r.EndPoint.X, r.EndPoint.Y + delta);
                    }
            }
            m_lines.Clear();
            m_lines.AddRange(lines);
            Position = m_position;
            Version++;
            if (TextChanged != null) TextChanged(this, EventArgs.Empty);
        }
    }
}
