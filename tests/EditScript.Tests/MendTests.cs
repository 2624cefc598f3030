using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
        public void SaveKeepsTheBreakPointTagsWhenTheOptionPageStoresThem()
        {
            string path = Path.Combine(Folder, "tags.rvb");
            File.WriteAllText(path, "Option Explicit\r\nDim a\r\na = 1");
            Gui.Run(() =>
            {
                Gui.OpenEditor();
                Documents.OpenDocument(path);
                ScriptDocument doc = Documents.ActiveDocument;
                var page = new DebuggerOptionsPage();
                page.CreateControl();
                page.Show();
                ((System.Windows.Forms.CheckBox)page.Controls.Find("chkStoreBreakpoints", true)[0]).Checked = true;
                page.SaveSettings();
                doc.m_source.LineStyles.SetLineStyle(2, 0);
                doc.Modified = true;
                Assert.True(doc.Save());
                Documents.CloseDocument(doc.Id);
            });
            Assert.EndsWith("a = 1\n'<ScriptEditor/Breakpoints>2;", File.ReadAllText(path));
        }

        [Fact]
        public void AutoCompletionSettingReachesTheParser()
        {
            Assert.NotNull(HostJoin.PlugIn);
            PersistentSettings.Editor_AutoCompletion = true;
            Assert.True((EditScriptPlugIn.CreateDefaultVBScriptParser(false).Options & QWhale.Syntax.SyntaxOptions.AutoCompletion) != 0);
            PersistentSettings.Editor_AutoCompletion = false;
            Assert.True((EditScriptPlugIn.CreateDefaultVBScriptParser(false).Options & QWhale.Syntax.SyntaxOptions.AutoCompletion) == 0);
        }

        [Fact]
        public void GlobalsAndLocalsShowTheirOwnIcons()
        {
            Gui.Run(() =>
            {
                var list = new DebugVariableList();
                list.RegisterLocals(new List<string> { "l" }, new List<object> { 1 });
                list.RegisterGlobals(new List<string> { "g" }, new List<object> { 2 });
                // The image list holds the local icon at 1 and the global icon at 2.
                var nodes = list.tvwVariableList.Nodes.Cast<System.Windows.Forms.TreeNode>();
                Assert.Equal(1, nodes.Single(n => n.Text == "l").ImageIndex);
                Assert.Equal(2, nodes.Single(n => n.Text == "g").ImageIndex);
            });
        }

        [Fact]
        public void ViewOptionsAndFindNextWorkFromTheMenusAndSurviveARestart()
        {
            Gui.Run(() =>
            {
                var window = Gui.OpenEditor();
                var editor = FileServer.ScriptServer.TextEditor;
                Guid id = Documents.NewDocument("apple pear apple", true);
                Func<string, System.Windows.Forms.ToolStripMenuItem> item = name => (System.Windows.Forms.ToolStripMenuItem)window.GetType()
                    .GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(window);

                var before = editor.LineSeparator.Options & (QWhale.Editor.SeparatorOptions)16;
                item("ProcedureSeperatorsToolStripMenuItem").PerformClick();
                Assert.NotEqual(before, editor.LineSeparator.Options & (QWhale.Editor.SeparatorOptions)16);
                item("ProcedureSeperatorsToolStripMenuItem").PerformClick();
                Assert.Equal(before, editor.LineSeparator.Options & (QWhale.Editor.SeparatorOptions)16);

                editor.Selection.SetSelection(QWhale.Editor.SelectionType.Stream, new System.Drawing.Point(0, 0), new System.Drawing.Point(5, 0));
                item("FindNextToolStripMenuItem").PerformClick();
                Assert.Equal(11, editor.Selection.SelectionStart);

                HostJoin.PlugIn.Settings.SetBool("Editor.WordWrap", true);
                PersistentSettings.LoadEditorSettings(editor);
                Assert.True(editor.WordWrap);
                HostJoin.PlugIn.Settings.SetBool("Editor.WordWrap", false);
                PersistentSettings.LoadEditorSettings(editor);
                Documents.CloseDocument(id);
            });
        }

        [Fact]
        public void CollapsedRegionsStayWithTheirDocumentAcrossTabs()
        {
            Gui.Run(() =>
            {
                Gui.OpenEditor();
                var editor = FileServer.ScriptServer.TextEditor;
                Guid first = Documents.NewDocument("Sub A()\r\n  x = 1\r\nEnd Sub", true);
                editor.Outlining.CollapseToDefinitions();
                Guid second = Documents.NewDocument("Dim b", true);
                Documents.SetActiveDoc(first);

                var ranges = new List<QWhale.Common.IRange>();
                editor.Outlining.GetOutlineRanges(ranges);
                Assert.Single(ranges);
                Documents.CloseDocument(second);
                Documents.CloseDocument(first);
            });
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
