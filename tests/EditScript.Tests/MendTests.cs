using System;
using System.Collections.Generic;
using System.IO;
using Commands;
using Rhino.Commands;
using Rhino.Runtime;
using ScriptEditor.Controls;
using ScriptEditor.Model;
using Syntax;
using Utility;
using Xunit;

namespace EditScript.Tests
{
    /// <summary>The rules the editor's jobs rest on, each where a slip once gave a wrong result.</summary>
    [Collection("PlugIn")]
    public class MendTests
    {
        private static readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "EditScriptMends" + Guid.NewGuid().ToString("N"))).FullName;

        [Fact]
        public void RunActiveScriptCommandRunsWithoutAskingAboutAnotherScript()
        {
            var output = new List<string>();
            Action<string> capture = output.Add;
            Gui.Run(() =>
            {
                Gui.OpenEditor();
                Documents.NewDocument("Call Rhino.Print(\"hi\")", true);
                Gui.Answered.Clear();
                HostSide.Output += capture;
                try { Assert.Equal(Result.Success, HostJoin.Run(new CmdRunActiveScript(), RunMode.Scripted)); }
                finally { HostSide.Output -= capture; }
                Documents.CloseDocument(Documents.ActiveDocumentId);
            });
            Assert.Empty(Gui.Answered);
            Assert.Contains("Call Rhino.Print(\"hi\")", output);
        }

        [Fact]
        public void InvalidBreakPointIsRemovedWhenPreventedAndMarkedOtherwise()
        {
            Gui.Run(() =>
            {
                Gui.OpenEditor();
                Documents.NewDocument("Option Explicit\r\nSub Main()\r\n  Main = 1\r\nEnd Sub", true);
                var styles = Documents.ActiveDocument.m_source.LineStyles;
                try
                {
                    PersistentSettings.BreakPoint_PreventInvalid = true;
                    styles.SetLineStyle(1, 0);
                    FileServer.ScriptServer.FixBreakPoint(1);
                    Assert.Equal(-1, styles.GetLineStyle(1));

                    PersistentSettings.BreakPoint_PreventInvalid = false;
                    styles.SetLineStyle(1, 0);
                    FileServer.ScriptServer.FixBreakPoint(1);
                    Assert.Equal(2, styles.GetLineStyle(1));

                    styles.SetLineStyle(2, 0);
                    FileServer.ScriptServer.FixBreakPoint(2);
                    Assert.Equal(0, styles.GetLineStyle(2));
                }
                finally { PersistentSettings.BreakPoint_PreventInvalid = true; }
                Documents.CloseDocument(Documents.ActiveDocumentId);
            });
        }

        [Fact]
        public void SaveKeepsTheBreakPointTagsWhenTheyAreStored()
        {
            string path = Path.Combine(Folder, "tags.rvb");
            File.WriteAllText(path, "Option Explicit\r\nDim a\r\na = 1");
            Gui.Run(() =>
            {
                Gui.OpenEditor();
                Documents.OpenDocument(path);
                ScriptDocument doc = Documents.ActiveDocument;
                PersistentSettings.BreakPoint_Store = true;
                doc.m_source.LineStyles.SetLineStyle(2, 0);
                doc.Modified = true;
                Assert.True(doc.Save());
                Documents.CloseDocument(doc.Id);
            });
            Assert.EndsWith("a = 1\n'<ScriptEditor/Breakpoints>2;", File.ReadAllText(path));
        }

        [Fact]
        public void AMemberKeepsItsOnlyOneLetterParameter()
        {
            var member = new SyntaxMember(null);
            member.Signature = "Foo(x)";
            Assert.Single(member.Parameters);
            Assert.Equal("x", member.Parameters[0].Name);
            member.Signature = "Foo()";
            Assert.Empty(member.Parameters);
        }

        [Fact]
        public void CompilingATreeThatDoesNotCompileFailsWithTheCompilersMessage()
        {
            Assert.NotNull(HostJoin.PlugIn);
            string path = Path.Combine(Folder, "Broken.syntaxml");
            File.WriteAllText(path, "<syntaxtree><properties><name>Broken</name><version>1</version></properties>" +
                "<category><properties><name>Misc</name></properties><member><name>Bad Name</name>" +
                "<returnvalue><type>String</type></returnvalue></member></category></syntaxtree>");
            var tree = SyntaxTree.Read(path, new XMLLog());

            string log = "";
            Assert.False(CustomSyntaxCompiler.CompileSyntaxTree(tree, true, ref log));
            Assert.Contains("Compiler error", log);
            Assert.Contains("Message: ", log);
        }
    }
}
