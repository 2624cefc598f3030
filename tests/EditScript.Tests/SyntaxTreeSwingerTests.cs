/*
 * Parses a fixed VBScript sample with the QWhale VbScriptParser and asks SyntaxTreeSwinger which
 * variables are in scope at a given line, whether Option Explicit is declared, and why a line
 * cannot take a breakpoint. The Parse helper attaches the parser to a TextSource as its lexer,
 * sets the text, and wraps the parser's SyntaxTree and the source together. The variable queries
 * depend on SetCurrentLine being called first. IsValidBreakPointLine is static and needs only the
 * tree and the source's lines.
 */
using System.Collections.Generic;
using QWhale.Editor.TextSource;
using QWhale.Syntax.Parsers;
using Syntax;
using Xunit;
using Objection = Syntax.SyntaxTreeSwinger.BreakPointObjection;

namespace EditScript.Tests
{
    public class SyntaxTreeSwingerTests
    {
        internal const string Script =
            "Option Explicit\r\n" +          // 0
            "Dim g_count, g_names(3)\r\n" +  // 1
            "Private g_hidden\r\n" +         // 2
            "Call Main()\r\n" +              // 3
            "Sub Main()\r\n" +               // 4
            "  Dim i\r\n" +                  // 5
            "  For i = 0 To 3\r\n" +         // 6
            "    g_count = g_count + _\r\n" +// 7
            "      i\r\n" +                  // 8
            "  Next\r\n" +                   // 9
            "End Sub\r\n" +                  // 10
            "Function Twice(ByVal x, y)\r\n" +// 11
            "  Dim r\r\n" +                  // 12
            "  If x > 0 Then\r\n" +          // 13
            "    r = x\r\n" +                // 14
            "  Else\r\n" +                   // 15
            "    r = y\r\n" +                // 16
            "  End If\r\n" +                 // 17
            "  Twice = 2 * r\r\n" +          // 18
            "End Function";                  // 19

        /// <summary>
        /// The parser becomes the source's lexer before the text is assigned, and the tree is read
        /// from the parser only after that; the swinger is given both the tree and the source.
        /// </summary>
        internal static SyntaxTreeSwinger Parse(string script)
        {
            var source = new TextSource();
            var parser = new VbScriptParser();
            source.Lexer = parser;
            source.Text = script;
            return new SyntaxTreeSwinger(parser.SyntaxTree, source);
        }

        [Fact]
        public void FindsGlobalsLocalsAndParametersAtALine()
        {
            SyntaxTreeSwinger tree = Parse(Script);
            tree.SetCurrentLine(14);
            // Globals come back in declaration order and include the Private one; the array bounds
            // of g_names are not part of the name.
            Assert.Equal(new List<string> { "g_count", "g_names", "g_hidden" }, tree.FindGlobalVariables());
            Assert.Equal(new List<string> { "r" }, tree.FindLocalVariables());
            Assert.Equal(new List<string> { "x", "y" }, tree.FindParameterVariables());
            // Inside a Function, the function's own name is reported as a member variable, since
            // assigning to it sets the return value.
            Assert.Equal(new List<string> { "Twice" }, tree.FindMemberVariables());

            tree.SetCurrentLine(6);
            Assert.Equal(new List<string> { "i" }, tree.FindLocalVariables());
            Assert.Empty(tree.FindParameterVariables());
            Assert.Empty(tree.FindMemberVariables());
        }

        [Fact]
        public void GlobalsAreThoseOfEachScript()
        {
            Assert.Equal(new List<string> { "g_count", "g_names", "g_hidden" }, Parse(Script).FindGlobalVariables());
            // A second, separate parse reports only its own global, so nothing is carried over
            // from the earlier script.
            Assert.Equal(new List<string> { "other" }, Parse("Dim other\r\nother = 1").FindGlobalVariables());
        }

        [Fact]
        public void OptionExplicitIsFoundOnlyWhenDeclared()
        {
            Assert.True(Parse(Script).IsOptionExplicitDefined);
            // A script with no Option statement reports false.
            Assert.False(Parse("Dim a\r\na = 1").IsOptionExplicitDefined);
        }

        [Fact]
        public void BreakPointLinesObjectToDeclarationsBlockEndsAndContinuations()
        {
            // The tree is built by hand here because the check is static and needs the raw tree
            // and the source lines, not a swinger.
            var source = new TextSource();
            var parser = new VbScriptParser();
            source.Lexer = parser;
            source.Text = Script;
            var tree = parser.SyntaxTree;

            Assert.Equal(Objection.OptionStatement, SyntaxTreeSwinger.IsValidBreakPointLine(tree, source.Lines, 0));
            Assert.Equal(Objection.ProcedureDeclaration, SyntaxTreeSwinger.IsValidBreakPointLine(tree, source.Lines, 4));
            Assert.Equal(Objection.StructuralStatement, SyntaxTreeSwinger.IsValidBreakPointLine(tree, source.Lines, 6));
            Assert.Equal(Objection.ContinuedLine, SyntaxTreeSwinger.IsValidBreakPointLine(tree, source.Lines, 8));
            Assert.Equal(Objection.StructuralStatement, SyntaxTreeSwinger.IsValidBreakPointLine(tree, source.Lines, 10));
            Assert.Equal(Objection.StructuralStatement, SyntaxTreeSwinger.IsValidBreakPointLine(tree, source.Lines, 15));
            Assert.Equal(Objection.NoObjection, SyntaxTreeSwinger.IsValidBreakPointLine(tree, source.Lines, 3));
            Assert.Equal(Objection.NoObjection, SyntaxTreeSwinger.IsValidBreakPointLine(tree, source.Lines, 14));
            Assert.Equal(Objection.NoObjection, SyntaxTreeSwinger.IsValidBreakPointLine(tree, source.Lines, 18));
        }
    }
}
