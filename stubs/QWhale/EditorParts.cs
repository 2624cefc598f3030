// Replacement for the syntax-editor component: the editor's enums, events, option objects,
// dialogs' interfaces and exports (QWhale.Editor, .Dialogs, .CodeCompletion, .Serialization).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using QWhale.Common;
using QWhale.Editor.TextSource;
using QWhale.Syntax;

namespace QWhale.Editor
{
    [Flags]
    public enum GutterOptions
    {
        None = 0, PaintLineNumbers = 1, PaintLineModificators = 2, PaintBookMarks = 4, PaintLinesOnGutter = 8,
        Background = 16, Marker = 32, LineNumbers = PaintLineNumbers
    }

    /// <summary>Content draws a divider above each procedure.</summary>
    [Flags]
    public enum SeparatorOptions { None = 0, SeparateLines = 1, SeparateWrapLines = 2, HighlightCurrentLine = 4, Content = 16 }

    [Flags]
    public enum SelectionOptions { None = 0, BlockSelection = 256, SmartParser = 512, SmartFormat = 1024, SelectionStartsLine = 4096 }

    [Flags]
    public enum ScrollingOptions { None = 0, All = 1 }

    [Flags]
    public enum OutlineOptions { None = 0, DrawOutlines = 2, DrawButtons = 4, ShowHints = 8 }

    [Flags]
    public enum LineStyleOptions { None = 0, BeyondEol = 1 }

    public enum SelectionType { None, Stream, Block }

    public enum DrawStage { Before, After }

    public enum DrawState { Control, Gutter }

    [Flags]
    public enum NotifyState { None = 0, PositionChanged = 1, TextChanged = 2 }

    public class NotifyEventArgs : EventArgs
    {
        public NotifyEventArgs(NotifyState state) { State = state; }
        public NotifyState State { get; private set; }
    }

    public delegate void NotifyEvent(object sender, NotifyEventArgs e);

    public class CustomDrawEventArgs : EventArgs
    {
        public CustomDrawEventArgs(DrawStage stage, DrawState state, IPainter painter)
        {
            DrawStage = stage;
            DrawState = state;
            Painter = painter;
        }

        public DrawStage DrawStage { get; private set; }
        public DrawState DrawState { get; private set; }
        public IPainter Painter { get; private set; }
    }

    public delegate void CustomDrawEvent(object sender, CustomDrawEventArgs e);

    internal class Painter : IPainter
    {
        private readonly Graphics m_graphics;
        private readonly Point m_offset;

        public Painter(Graphics graphics, Point offset)
        {
            m_graphics = graphics;
            m_offset = offset;
        }

        public void DrawLine(int x1, int y1, int x2, int y2, Color color, int width, System.Drawing.Drawing2D.DashStyle style)
        {
            using (var pen = new Pen(color, width) { DashStyle = style })
                m_graphics.DrawLine(pen, x1 - m_offset.X, y1 - m_offset.Y, x2 - m_offset.X, y2 - m_offset.Y);
        }
    }

    public interface ISelection
    {
        int SelectionStart { get; set; }
        int SelectionLength { get; set; }
        string SelectedText { get; set; }
        bool IsEmpty { get; }
        Color BackColor { get; set; }
        Color BorderColor { get; set; }
        Color ForeColor { get; set; }
        SelectionOptions Options { get; set; }
        void Clear();
        void SelectLine();
        void SelectAll();
        void SetSelection(SelectionType type, Point start, Point end);
        void SmartFormat();
        void SmartFormatDocument();
        void Cut();
        void Copy();
        void Paste();
        void Delete();
        void Indent();
        void UnIndent();
        void CommentSelection();
        void UncommentSelection();
        void LowerCase();
        void UpperCase();
        void Capitalize();
        void Tabify();
        void UnTabify();
    }

    #region option objects: they keep what is set; the editor reads what it draws

    public class BracesSettings
    {
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public BracesOptions BracesOptions { get; set; }
    }

    public class CodeCompletionBoxSettings
    {
        public bool AutoSize { get; set; }
        public CodeCompletion.CodeCompletionFlags CompletionFlags { get; set; }
    }

    public class CodeCompletionHintSettings
    {
        public bool AutoHide { get; set; }
        public bool AutoSize { get; set; }
        public bool Sizeable { get; set; }
    }

    public class EditMarginSettings
    {
        public Color PenColor { get; set; }
        public int Position { get; set; }
    }

    public class GutterSettings
    {
        private readonly SyntaxEdit m_owner;
        private GutterOptions m_options = GutterOptions.PaintLineNumbers;
        private int m_width = 20;

        internal GutterSettings(SyntaxEdit owner) { m_owner = owner; Visible = true; LineNumbersBackColor = SystemColors.Control; LineNumbersForeColor = SystemColors.ControlText; }

        public int BookMarkImageIndex { get; set; }
        public ImageList Images { get; set; }
        public StringAlignment LineNumbersAlignment { get; set; }
        public Color LineNumbersBackColor { get; set; }
        public Color LineNumbersForeColor { get; set; }
        public int LineNumbersLeftIndent { get; set; }
        public int LineNumbersRightIndent { get; set; }
        public int OutliningLeftIndent { get; set; }
        public int OutliningRightIndent { get; set; }
        public Color UserMarginBackColor { get; set; }
        public int WrapImageIndex { get; set; }
        public bool Visible { get { return m_owner.m_gutter.Visible; } set { m_owner.m_gutter.Visible = value; } }
        public GutterOptions Options { get { return m_options; } set { m_options = value; m_owner.UpdateGutter(); } }

        /// <summary>Set: the least width; get: the width shown, wide enough for the line numbers.</summary>
        public int Width { get { return m_owner.m_gutter.Visible ? m_owner.m_gutter.Width : 0; } set { m_width = value; m_owner.UpdateGutter(); } }

        internal int MinimumWidth { get { return m_width; } }
    }

    public class HyperTextSettings
    {
        public bool HighlightHyperText { get; set; }
        public Color UrlColor { get; set; }
    }

    public class LineSeparatorSettings
    {
        private readonly SyntaxEdit m_owner;
        private SeparatorOptions m_options;
        internal LineSeparatorSettings(SyntaxEdit owner) { m_owner = owner; }

        public Color ContentDividerColor { get; set; }
        public Color HighlightBackColor { get; set; }
        public Color HighlightForeColor { get; set; }
        public Color LineColor { get; set; }
        public SeparatorOptions Options { get { return m_options; } set { m_options = value; m_owner.m_box.Invalidate(); } }
    }

    /// <summary>
    /// The editor's named line styles; a line's style index picks one: the line is painted in its
    /// colours, and its image index picks a gutter image.
    /// </summary>
    public class LineStyleList
    {
        internal class LineStyle
        {
            public Color ForeColor;
            public Color BackColor;
            public int ImageIndex;
        }

        internal readonly List<LineStyle> m_styles = new List<LineStyle>();

        public void Clear() { m_styles.Clear(); }

        /// <summary>
        /// In this stub the name, border colour and options are ignored, so BeyondEol has no effect
        /// and styles are found only by their place in the list. The library uses these arguments
        /// when painting styled lines, including the border colour and painting beyond the end of
        /// the line.
        /// </summary>
        public void AddLineStyle(string name, Color foreColor, Color backColor, Color borderColor, int imageIndex, LineStyleOptions options)
        {
            m_styles.Add(new LineStyle { ForeColor = foreColor, BackColor = backColor, ImageIndex = imageIndex });
        }

        /// <summary>The style of a line's style index, or null.</summary>
        internal LineStyle Style(int style)
        {
            return style >= 0 && style < m_styles.Count ? m_styles[style] : null;
        }

        internal int ImageIndex(int style)
        {
            LineStyle found = Style(style);
            return found != null ? found.ImageIndex : style;
        }
    }

    /// <summary>Collapsed ranges, kept by each source; a collapsed range shows only its first line.</summary>
    public class OutliningSettings
    {
        private readonly SyntaxEdit m_owner;
        private bool m_allowOutlining;
        internal OutliningSettings(SyntaxEdit owner) { m_owner = owner; }

        /// <summary>While false nothing folds: the commands do nothing and every line shows.</summary>
        public bool AllowOutlining { get { return m_allowOutlining; } set { m_allowOutlining = value; m_owner.Refold(); } }
        public int ImageSize { get; set; }
        public Color OutlineColor { get; set; }
        public OutlineOptions OutlineOptions { get; set; }

        private List<IRange> Ranges { get { return m_owner.Source.m_outlineRanges; } }

        public void GetOutlineRanges(List<IRange> ranges)
        {
            ranges.Clear();
            ranges.AddRange(Ranges);
        }

        public void SetOutlineRanges(List<IRange> ranges, bool update)
        {
            Ranges.Clear();
            Ranges.AddRange(ranges);
            m_owner.Refold();
        }

        public void FullExpand()
        {
            Ranges.Clear();
            m_owner.Refold();
        }

        /// <summary>Collapses every procedure.</summary>
        public void CollapseToDefinitions()
        {
            if (!AllowOutlining)
                return;
            Ranges.Clear();
            foreach (ISyntaxNode node in Procedures(m_owner.Parser == null ? null : m_owner.Parser.SyntaxTree.Root))
                Ranges.Add(new Range(node.Range.StartPoint, node.Range.EndPoint));
            m_owner.Refold();
        }

        /// <summary>Expands the collapsed range at the caret, or collapses the procedure around it.</summary>
        public void ToggleOutlining()
        {
            if (!AllowOutlining)
                return;
            int line = m_owner.Position.Y;
            if (Ranges.RemoveAll(r => r.StartPoint.Y <= line && r.EndPoint.Y >= line) == 0)
                foreach (ISyntaxNode node in Procedures(m_owner.Parser == null ? null : m_owner.Parser.SyntaxTree.Root))
                    if (node.Range.StartPoint.Y <= line && node.Range.EndPoint.Y >= line)
                        Ranges.Add(new Range(node.Range.StartPoint, node.Range.EndPoint));
            m_owner.Refold();
        }

        /// <summary>Opens the collapsed ranges that hide a line, or that start on it when first is set; true if there was one.</summary>
        internal bool Expand(int line, bool first)
        {
            return AllowOutlining && Ranges.RemoveAll(r => (first ? r.StartPoint.Y <= line : r.StartPoint.Y < line) && r.EndPoint.Y >= line) > 0;
        }

        internal bool IsCollapsedAt(int line)
        {
            return AllowOutlining && Ranges.Exists(r => r.StartPoint.Y == line && r.EndPoint.Y > line);
        }

        /// <summary>The source lines shown: all but those a collapsed range hides behind its first line.</summary>
        internal List<int> ShownLines()
        {
            int count = m_owner.Source.Lines.Count;
            var hidden = new bool[count];
            if (AllowOutlining)
                foreach (IRange r in Ranges)
                    for (int i = r.StartPoint.Y + 1; i <= r.EndPoint.Y && i < count; i++)
                        hidden[i] = true;
            var shown = new List<int>();
            for (int i = 0; i < count; i++)
                if (!hidden[i])
                    shown.Add(i);
            return shown;
        }

        internal static IEnumerable<ISyntaxNode> Procedures(ISyntaxNode node)
        {
            if (node == null)
                yield break;
            if (node.NodeType == (int)NetNodeType.Sub || node.NodeType == (int)NetNodeType.Property)
                yield return node;
            foreach (ISyntaxNode child in node.Childs)
                foreach (ISyntaxNode inner in Procedures(child))
                    yield return inner;
        }
    }

    /// <summary>Prints the source's lines in the editor's font.</summary>
    public class PrintingSettings
    {
        private readonly SyntaxEdit m_owner;
        private readonly PrintDocument m_document = new PrintDocument();
        private int m_line;

        internal PrintingSettings(SyntaxEdit owner)
        {
            m_owner = owner;
            m_document.BeginPrint += (s, e) => m_line = 0;
            m_document.PrintPage += PrintPage;
        }

        /// <summary>
        /// This stub prints plain black text, one source line per row, with tabs as four spaces, no
        /// line numbers and no colouring; lines wider than the page run past the margin. The
        /// library prints with the editor's syntax colours.
        /// </summary>
        private void PrintPage(object sender, PrintPageEventArgs e)
        {
            ITextStrings lines = m_owner.Source.Lines;
            float y = e.MarginBounds.Top;
            float height = m_owner.Font.GetHeight(e.Graphics);
            while (m_line < lines.Count && y + height <= e.MarginBounds.Bottom)
            {
                e.Graphics.DrawString(lines[m_line++].Replace("\t", "    "), m_owner.Font, Brushes.Black, e.MarginBounds.Left, y);
                y += height;
            }
            e.HasMorePages = m_line < lines.Count;
        }

        public void ExecutePageSetupDialog()
        {
            using (var dialog = new PageSetupDialog { Document = m_document })
                dialog.ShowDialog();
        }

        public void ExecutePrintPreviewDialog()
        {
            using (var dialog = new PrintPreviewDialog { Document = m_document })
                dialog.ShowDialog();
        }

        public void Print()
        {
            using (var dialog = new PrintDialog { Document = m_document })
                if (dialog.ShowDialog() == DialogResult.OK)
                    m_document.Print();
        }
    }

    public class ScrollingSettings
    {
        private readonly SyntaxEdit m_owner;
        internal ScrollingSettings(SyntaxEdit owner) { m_owner = owner; }

        public ScrollingOptions Options { get; set; }
        public RichTextBoxScrollBars ScrollBars { get { return m_owner.m_box.ScrollBars; } set { m_owner.m_box.ScrollBars = value; } }

        /// <summary>The first line shown.</summary>
        public int WindowOriginY { get { return m_owner.SourceLine(m_owner.TopBoxLine); } }
    }

    public class SyntaxPaintSettings
    {
        public bool SyntaxErrorsHints { get; set; }
    }

    /// <summary>While Visible, spaces and tabs show their symbols in the symbol colour.</summary>
    public class WhiteSpaceSettings
    {
        private readonly SyntaxEdit m_owner;
        private bool m_visible;
        internal WhiteSpaceSettings(SyntaxEdit owner) { m_owner = owner; }

        public bool Visible { get { return m_visible; } set { m_visible = value; m_owner.m_box.Invalidate(); } }
        public Color SymbolColor { get; set; }
        public char TabSymbol { get; set; }
        public char SpaceSymbol { get; set; }
        public char EolSymbol { get; set; }
        public char EofSymbol { get; set; }
        public char WordWrapSymbol { get; set; }
    }

    #endregion
}

namespace QWhale.Editor.CodeCompletion
{
    [Flags]
    public enum CodeCompletionFlags { None = 0 }
}

namespace QWhale.Editor.Dialogs
{
    public interface IGotoLineDialog
    {
        event HelpEventHandler HelpRequested;
        DialogResult Execute(object sender, int lines, ref int line);
        DialogResult Execute(object sender, int lines, ref int line, IWin32Window owner);
    }

    /// <summary>The find and replace dialog the editor shows.</summary>
    public interface ISearchDialog
    {
        void Execute(SyntaxEdit editor, bool replace);
    }
}

namespace QWhale.Editor.Serialization
{
    /// <summary>
    /// This stub writes the text HTML-encoded in one pre block with no colours, whereas the
    /// library's export carries the syntax highlighting.
    /// </summary>
    public class HtmlExport : IStringExport
    {
        public string Export(TextSource.TextSource source)
        {
            return "<html>\r\n<body>\r\n<pre>\r\n" + System.Net.WebUtility.HtmlEncode(source.Text) + "\r\n</pre>\r\n</body>\r\n</html>\r\n";
        }
    }

    public class RtfExport : IStringExport
    {
        /// <summary>
        /// This stub writes every line in 10 pt Courier New, since fs20 counts half-points, with no
        /// colour table, whereas the library's RTF export keeps the syntax colours.
        /// </summary>
        public string Export(TextSource.TextSource source)
        {
            var rtf = new StringBuilder(@"{\rtf1\ansi{\fonttbl{\f0\fmodern Courier New;}}\f0\fs20 ");
            foreach (string line in source.Lines)
            {
                foreach (char c in line)
                    rtf.Append(c == '\\' || c == '{' || c == '}' ? "\\" + c : c > 127 ? "\\u" + (int)c + "?" : c.ToString());
                rtf.Append("\\par\r\n");
            }
            return rtf.Append("}").ToString();
        }
    }

    public class XmlExport : IStringExport
    {
        public string Export(TextSource.TextSource source)
        {
            var xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<source>\r\n");
            foreach (string line in source.Lines)
                xml.Append("  <line>").Append(System.Security.SecurityElement.Escape(line)).Append("</line>\r\n");
            return xml.Append("</source>\r\n").ToString();
        }
    }

    /// <summary>Copies one editor's settings onto another.</summary>
    public class XmlSyntaxEditInfo
    {
        /// <summary>
        /// This stub writes no XML. Load copies the readable and writable property values of the
        /// source editor's setting objects, plus BackColor and WordWrap, into memory, and
        /// FixupReferences sets them on the destination; FixupReferences therefore needs Load to
        /// have run first. The library's class serializes editor settings to XML.
        /// </summary>
        private readonly SyntaxEdit m_source;
        private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

        public XmlSyntaxEditInfo(SyntaxEdit source)
        {
            m_source = source;
        }

        private static IEnumerable<KeyValuePair<string, object>> Parts(SyntaxEdit edit)
        {
            yield return new KeyValuePair<string, object>("Braces", edit.Braces);
            yield return new KeyValuePair<string, object>("Gutter", edit.Gutter);
            yield return new KeyValuePair<string, object>("HyperText", edit.HyperText);
            yield return new KeyValuePair<string, object>("LineSeparator", edit.LineSeparator);
            yield return new KeyValuePair<string, object>("Outlining", edit.Outlining);
            yield return new KeyValuePair<string, object>("WhiteSpace", edit.WhiteSpace);
            yield return new KeyValuePair<string, object>("SyntaxPaint", edit.SyntaxPaint);
        }

        public void Load()
        {
            m_values.Clear();
            foreach (var part in Parts(m_source))
                foreach (PropertyInfo p in part.Value.GetType().GetProperties())
                    if (p.CanRead && p.CanWrite)
                        m_values[part.Key + "." + p.Name] = p.GetValue(part.Value, null);
            m_values["BackColor"] = m_source.BackColor;
            m_values["WordWrap"] = m_source.WordWrap;
        }

        public void FixupReferences(SyntaxEdit destination)
        {
            foreach (var part in Parts(destination))
                foreach (PropertyInfo p in part.Value.GetType().GetProperties())
                {
                    object value;
                    if (p.CanWrite && m_values.TryGetValue(part.Key + "." + p.Name, out value))
                        p.SetValue(part.Value, value, null);
                }
            destination.BackColor = (Color)m_values["BackColor"];
            destination.WordWrap = (bool)m_values["WordWrap"];
        }
    }
}
