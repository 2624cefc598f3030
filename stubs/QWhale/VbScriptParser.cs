// Replacement for the syntax-editor component: the VBScript parser (QWhale.Syntax.Parsers).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using QWhale.Syntax;

namespace QWhale.Syntax.Parsers
{
    /// <summary>A line-based VBScript parser: declarations, procedures and block statements.</summary>
    public class VbScriptParser : SyntaxParser
    {
        private const RegexOptions I = RegexOptions.IgnoreCase;
        private static readonly Regex OptionExplicit = new Regex(@"^Option\s+Explicit\b", I);
        private static readonly Regex ClassHeader = new Regex(@"^(?:(?:Public|Private)\s+)?Class\s+(\w+)", I);
        private static readonly Regex ProcHeader = new Regex(@"^(?:(?:Public(?:\s+Default)?|Private)\s+)?(Sub|Function|Property\s+(?:Get|Let|Set))\s+(\w+)\s*(?:\((.*)\))?", I);
        private static readonly Regex DimStatement = new Regex(@"^Dim\s+(.+)", I);
        private static readonly Regex FieldStatement = new Regex(@"^(?:Public|Private)\s+(?!(?:Sub|Function|Property|Class|Const|Default)\b)(.+)", I);
        private static readonly Regex BlockIf = new Regex(@"^If\b.*\bThen$", I);
        private static readonly Regex Keywords = new Regex(@"^(?:And|As|ByRef|ByVal|Call|Case|Class|Const|Default|Dim|Do|Each|Else|ElseIf|Empty|End|Erase|Error|Eqv|Execute|Exit|Explicit|False|For|Function|Get|GoTo|If|Imp|In|Is|Let|Loop|Mod|New|Next|Not|Nothing|Null|On|Option|Or|Preserve|Private|Property|Public|Randomize|ReDim|Rem|Resume|Select|Set|Step|Sub|Then|To|True|Until|Wend|While|With|Xor)$", I);

        private class Frame
        {
            public SyntaxNode Owner;
            public SyntaxNode Body;
            public NetNodeType BodyType;
            public Regex End;
            public Regex Section;
            public bool IsProcedure;
        }

        private static Regex R(string pattern) { return new Regex(pattern, I); }

        /// <summary>The code of a line without its comment.</summary>
        public static string StripComment(string line)
        {
            bool inString = false;
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == '"')
                    inString = !inString;
                else if (!inString && line[i] == '\'')
                    return line.Substring(0, i);
            }
            return Regex.IsMatch(line, @"^\s*Rem\b", I) ? "" : line;
        }

        internal override SyntaxTree Parse(IList<string> lines)
        {
            int last = Math.Max(0, lines.Count - 1);
            var root = new SyntaxNode(0, "", Point.Empty, new Point(lines.Count == 0 ? 0 : lines[last].Length, last));
            var stack = new List<Frame>();

            for (int i = 0; i < lines.Count; i++)
            {
                int first = i;
                string code = StripComment(lines[i]).Trim();
                while (code.EndsWith("_") && i + 1 < lines.Count)
                    code = code.Substring(0, code.Length - 1) + " " + StripComment(lines[++i]).Trim();
                if (code.Length == 0)
                    continue;

                int indent = lines[first].Length - lines[first].TrimStart().Length;
                var start = new Point(indent, first);
                var end = new Point(lines[i].Length, i);
                Frame top = stack.Count > 0 ? stack[stack.Count - 1] : null;
                SyntaxNode parent = top == null ? root : top.Body;
                bool inProcedure = stack.Exists(f => f.IsProcedure);

                int closing = stack.FindLastIndex(f => f.End.IsMatch(code));
                if (closing >= 0)
                {
                    while (stack.Count > closing)
                    {
                        Close(stack[stack.Count - 1], end);
                        stack.RemoveAt(stack.Count - 1);
                    }
                    continue;
                }
                if (top != null && top.Section != null && top.Section.IsMatch(code))
                {
                    top.Body.m_range.EndPoint = end;
                    top.Body = top.Owner.Add(top.BodyType, "", new Point(0, i + 1), end);
                    continue;
                }

                Match m;
                if (OptionExplicit.IsMatch(code))
                    parent.Add(NetNodeType.Option, "Explicit", start, end);
                else if ((m = ClassHeader.Match(code)).Success)
                    Open(stack, parent.Add(NetNodeType.Class, m.Groups[1].Value, start, end), NetNodeType.Block, @"^End\s+Class\b", null, false);
                else if ((m = ProcHeader.Match(code)).Success)
                {
                    bool isProperty = m.Groups[1].Value.StartsWith("P", StringComparison.OrdinalIgnoreCase);
                    SyntaxNode proc = parent.Add(isProperty ? NetNodeType.Property : NetNodeType.Sub, m.Groups[2].Value, start, end);
                    foreach (string name in Names(m.Groups[3].Value))
                        proc.Add(NetNodeType.Parameter, name, start, end);
                    Open(stack, proc, NetNodeType.SubBlock, isProperty ? @"^End\s+Property\b" : @"^End\s+(Sub|Function)\b", null, true);
                }
                else if ((m = DimStatement.Match(code)).Success || (!inProcedure && (m = FieldStatement.Match(code)).Success))
                {
                    foreach (string name in Names(m.Groups[1].Value))
                        parent.Add(inProcedure ? NetNodeType.Dim : NetNodeType.Field, name, start, end);
                }
                else if (BlockIf.IsMatch(code))
                    Open(stack, parent.Add(NetNodeType.If, "", start, end), NetNodeType.IfBlock, @"^End\s+If\b", @"^Else(If\b|$|\s)", false);
                else if (R(@"^Do\b").IsMatch(code))
                    Open(stack, parent.Add(NetNodeType.Do, "", start, end), NetNodeType.DoBlock, @"^Loop\b", null, false);
                else if (R(@"^While\b").IsMatch(code))
                    Open(stack, parent.Add(NetNodeType.While, "", start, end), NetNodeType.WhileBlock, @"^Wend\b", null, false);
                else if (R(@"^For\b").IsMatch(code))
                    Open(stack, parent.Add(NetNodeType.For, "", start, end), NetNodeType.ForBlock, @"^Next\b", null, false);
                else if (R(@"^Select\s+Case\b").IsMatch(code))
                    Open(stack, parent.Add(NetNodeType.Block, "", start, end), NetNodeType.Block, @"^End\s+Select\b", @"^Case\b", false);
                else if (R(@"^With\b").IsMatch(code))
                    Open(stack, parent.Add(NetNodeType.Block, "", start, end), NetNodeType.Block, @"^End\s+With\b", null, false);
            }

            var endOfText = root.m_range.EndPoint;
            for (int f = stack.Count - 1; f >= 0; f--)
                Close(stack[f], endOfText);
            return new SyntaxTree { Root = root };
        }

        private static void Open(List<Frame> stack, SyntaxNode owner, NetNodeType bodyType, string end, string section, bool isProcedure)
        {
            var body = owner.Add(bodyType, "", new Point(0, owner.Range.EndPoint.Y + 1), owner.Range.EndPoint);
            stack.Add(new Frame { Owner = owner, Body = body, BodyType = bodyType, End = R(end), Section = section == null ? null : R(section), IsProcedure = isProcedure });
        }

        private static void Close(Frame frame, Point end)
        {
            frame.Body.m_range.EndPoint = end;
            frame.Owner.m_range.EndPoint = end;
        }

        /// <summary>The declared names of a Dim or parameter list: "ByVal a, b(2, 3)" gives a, b.</summary>
        private static List<string> Names(string list)
        {
            var names = new List<string>();
            list = Regex.Replace(list, @"\([^)]*\)", "");
            foreach (string part in list.Split(','))
            {
                Match m = Regex.Match(part, @"^\s*(?:(?:ByVal|ByRef|Optional)\s+)*(\w+)", I);
                if (m.Success)
                    names.Add(m.Groups[1].Value);
            }
            return names;
        }

        /// <summary>Style runs: 1 reserved words, 3 strings, 4 numbers, 5 comments.</summary>
        public override List<int[]> Tokenize(string line)
        {
            var runs = new List<int[]>();
            int i = 0;
            while (i < line.Length)
            {
                char c = line[i];
                int start = i;
                if (c == '\'')
                {
                    runs.Add(new[] { i, line.Length - i, 5 });
                    break;
                }
                if (c == '"')
                {
                    i = line.IndexOf('"', i + 1);
                    i = i < 0 ? line.Length : i + 1;
                    runs.Add(new[] { start, i - start, 3 });
                }
                else if (char.IsLetter(c) || c == '_')
                {
                    while (i < line.Length && (char.IsLetterOrDigit(line[i]) || line[i] == '_'))
                        i++;
                    string word = line.Substring(start, i - start);
                    if (string.Equals(word, "Rem", StringComparison.OrdinalIgnoreCase) && line.Substring(0, start).Trim().Length == 0)
                    {
                        runs.Add(new[] { start, line.Length - start, 5 });
                        break;
                    }
                    if (Keywords.IsMatch(word))
                        runs.Add(new[] { start, i - start, 1 });
                }
                else if (char.IsDigit(c))
                {
                    while (i < line.Length && (char.IsLetterOrDigit(line[i]) || line[i] == '.'))
                        i++;
                    runs.Add(new[] { start, i - start, 4 });
                }
                else
                    i++;
            }
            return runs;
        }

        /// <summary>The block depth of each line, for re-indenting by the block structure.</summary>
        public static int[] IndentLevels(IList<string> lines)
        {
            var opens = R(@"^((Public(\s+Default)?|Private)\s+)?(Class|Sub|Function|Property)\b|^(Do|While|For|With|Select\s+Case)\b");
            var closes = R(@"^(End\s+(Class|Sub|Function|Property|If|With|Select)|Loop|Wend|Next)\b");
            var middles = R(@"^(Else|ElseIf|Case)\b");
            var levels = new int[lines.Count];
            int depth = 0;
            bool continued = false;
            for (int i = 0; i < lines.Count; i++)
            {
                string code = StripComment(lines[i]).Trim();
                if (continued)
                {
                    levels[i] = depth + 1;
                    continued = code.EndsWith("_");
                    continue;
                }
                continued = code.EndsWith("_");
                if (closes.IsMatch(code))
                    depth = Math.Max(0, depth - 1);
                levels[i] = middles.IsMatch(code) ? Math.Max(0, depth - 1) : depth;
                if (opens.IsMatch(code) || BlockIf.IsMatch(code))
                    depth++;
            }
            return levels;
        }
    }
}
