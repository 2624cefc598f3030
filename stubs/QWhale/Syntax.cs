// Replacement for the syntax-editor component: syntax trees, the lexer's styles and the VBScript
// parser (QWhale.Syntax, QWhale.Syntax.Lexer, QWhale.Syntax.CodeCompletion, QWhale.Syntax.Parsers).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Text.RegularExpressions;
using QWhale.Common;
using QWhale.Editor.TextSource;
using QWhale.Syntax.CodeCompletion;
using QWhale.Syntax.Lexer;

namespace QWhale.Syntax
{
    /// <summary>Node kinds; the block kinds carry the numbers that get a bracket in the editor.</summary>
    public enum NetNodeType
    {
        Class = 1, Enum = 2, Sub = 3, Field = 4, Property = 5, Option = 6, Dim = 7, Parameter = 8,
        If = 9, Do = 10, While = 11, For = 12,
        Block = 76, IfBlock = 81, DoBlock = 82, SubBlock = 84, WhileBlock = 88, ForBlock = 137
    }

    [Flags]
    public enum SyntaxOptions
    {
        None = 0, Outline = 1, SmartIndent = 2, CodeCompletion = 4, QuickInfoTips = 8, FormatCase = 16,
        FormatSpaces = 32, CodeCompletionTabs = 64, EvaluateConditionals = 128, SyntaxErrors = 256,
        AutoCompletion = 512, RecognizedType = 1024
    }

    public interface ISyntaxNode
    {
        string Name { get; }
        int NodeType { get; }
        SyntaxOptions Options { get; }
        IRange Range { get; }
        Point Position { get; }
        bool HasChildren { get; }
        int ChildCount { get; }
        IEnumerable<ISyntaxNode> Childs { get; }
        IEnumerable<ISyntaxNode> ChildList { get; }
        IEnumerable<SyntaxAttribute> AttributeList { get; }
    }

    public class SyntaxAttribute
    {
        public SyntaxAttribute(string name, string value) { Name = name; Value = value; }
        public string Name { get; private set; }
        public string Value { get; private set; }
    }

    public interface ISyntaxTree
    {
        ISyntaxNode Root { get; }
    }

    internal class SyntaxNode : ISyntaxNode
    {
        internal readonly List<ISyntaxNode> m_childs = new List<ISyntaxNode>();
        internal readonly Range m_range;

        internal SyntaxNode(NetNodeType type, string name, Point start, Point end)
        {
            NodeType = (int)type;
            Name = name;
            m_range = new Range(start, end);
        }

        public string Name { get; private set; }
        public int NodeType { get; internal set; }
        public SyntaxOptions Options { get { return SyntaxOptions.RecognizedType; } }
        public IRange Range { get { return m_range; } }
        public Point Position { get { return m_range.StartPoint; } }
        public bool HasChildren { get { return m_childs.Count > 0; } }
        public int ChildCount { get { return m_childs.Count; } }
        public IEnumerable<ISyntaxNode> Childs { get { return m_childs; } }
        public IEnumerable<ISyntaxNode> ChildList { get { return m_childs; } }
        public IEnumerable<SyntaxAttribute> AttributeList { get { return null; } }

        internal SyntaxNode Add(NetNodeType type, string name, Point start, Point end)
        {
            var node = new SyntaxNode(type, name, start, end);
            m_childs.Add(node);
            return node;
        }
    }

    internal class SyntaxTree : ISyntaxTree
    {
        public ISyntaxNode Root { get; internal set; }
    }

    /// <summary>
    /// Parses the text of the source it is attached to into a syntax tree, again whenever that
    /// text has changed, and colours it by its scheme's styles.
    /// </summary>
    public class SyntaxParser : ILexer
    {
        private TextSource m_source;
        private int m_parsedVersion = -1;
        private SyntaxTree m_tree;

        public SyntaxParser()
        {
            Scheme = new LexScheme();
        }

        public SyntaxOptions Options { get; set; }

        public LexScheme Scheme { get; private set; }

        public ReflectionRepository CompletionRepository { get; set; }

        /// <summary>The source whose text the tree describes.</summary>
        public TextSource Source
        {
            get { return m_source; }
            set
            {
                m_source = value;
                m_parsedVersion = -1;
            }
        }

        public ISyntaxTree SyntaxTree
        {
            get
            {
                int version = m_source == null ? 0 : m_source.Version;
                if (m_tree == null || version != m_parsedVersion)
                {
                    m_tree = Parse(m_source == null ? new List<string>() : new List<string>(m_source.Lines));
                    m_parsedVersion = version;
                }
                return m_tree;
            }
        }

        internal virtual SyntaxTree Parse(IList<string> lines)
        {
            return new SyntaxTree();
        }

        /// <summary>Splits a line into (start, length, style index) runs.</summary>
        public virtual List<int[]> Tokenize(string line)
        {
            return new List<int[]>();
        }
    }
}

namespace QWhale.Syntax.Lexer
{
    public interface ILexStyle
    {
        string Name { get; }
        Color ForeColor { get; set; }
    }

    public interface ILexer
    {
        LexScheme Scheme { get; }
    }

    public class LexStyle : ILexStyle
    {
        public LexStyle(string name, Color foreColor) { Name = name; ForeColor = foreColor; }
        public string Name { get; private set; }
        public Color ForeColor { get; set; }
    }

    public class LexScheme
    {
        public LexScheme()
        {
            Styles = new ILexStyle[]
            {
                new LexStyle("Idents", Color.Black), new LexStyle("Reswords", Color.Blue),
                new LexStyle("Directives", Color.Purple), new LexStyle("Strings", Color.Maroon),
                new LexStyle("Numbers", Color.DarkCyan), new LexStyle("Comments", Color.Green),
                new LexStyle("HyperText", Color.Blue)
            };
        }

        public ILexStyle[] Styles { get; private set; }
    }
}

namespace QWhale.Syntax.CodeCompletion
{
    /// <summary>Objects whose public members are offered after "Name." is typed.</summary>
    public class ReflectionRepository
    {
        private readonly Dictionary<string, object> m_objects = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public ReflectionRepository(bool includeDefaults, ISyntaxTree tree)
        {
        }

        public void RegisterObject(string name, object instance)
        {
            m_objects[name] = instance;
        }

        /// <summary>The sorted public member names of the object registered under name, or null.</summary>
        public List<string> GetMembers(string name)
        {
            object instance;
            if (name == null || !m_objects.TryGetValue(name, out instance) || instance == null)
                return null;
            var names = new SortedSet<string>();
            foreach (MemberInfo member in instance.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                if (member.MemberType == MemberTypes.Method || member.MemberType == MemberTypes.Property)
                    if (!member.Name.StartsWith("get_") && !member.Name.StartsWith("set_"))
                        names.Add(member.Name);
            return new List<string>(names);
        }
    }
}
