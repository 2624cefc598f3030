/*
 * Drives the editor's real windows and option pages through the test Gui helpers. Gui.Run executes
 * the work on the UI side. Gui.OnDialog receives each form that opens: it returns false to leave a
 * form alone, or fills in the form and closes it and returns true. Each test that sets OnDialog
 * clears it again in a finally block, so a failed test does not leave its handler in place for the
 * next one. Documents and other state made during a test are closed again, so the shared plug-in
 * stays usable for the rest of the collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Rhino.Runtime;
using ScriptEditor.Controls;
using ScriptEditor.Forms;
using ScriptEditor.Model;
using Xunit;

namespace EditScript.Tests
{
    /// <summary>The dialogs, windows and option pages that the editor's jobs open.</summary>
    [Collection("PlugIn")]
    public class WindowsAndPagesTests
    {
        /// <summary>
        /// The static field is set once, when the class is first used. The Guid in "N" format (32
        /// hex digits, no hyphens) gives a folder name that a previous run cannot already have
        /// taken.
        /// </summary>
        private static readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "EditScriptPages" + Guid.NewGuid().ToString("N"))).FullName;

        /// <summary>A mouse button pressed and let go at x on the editor's tab strip.</summary>
        internal static void ClickTabStrip(MouseButtons button, int x)
        {
            // OnMouseDown and OnMouseUp are protected on Control, so reflection is used to call
            // them the way a real click would. The strip is refreshed first, and DoEvents
            // afterwards lets the messages queued by the click run before the caller checks the
            // result.
            var strip = Gui.Field<Control>(FileServer.ScriptServer, "FileTab");
            strip.Refresh();
            // One click, wheel delta 0, at the vertical middle of the strip.
            var args = new MouseEventArgs(button, 1, x, strip.Height / 2, 0);
            foreach (string handler in new[] { "OnMouseDown", "OnMouseUp" })
                typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(strip, new object[] { args });
            Application.DoEvents();
        }

        [Fact]
        public void HostShutdownWithAModifiedScriptListsItInTheSavePrompt()
        {
            string path = Path.Combine(Folder, "modified.rvb");
            File.WriteAllText(path, "Dim a");
            var listed = new List<string>();
            // Only the save prompt is handled: the handler records the file names it lists and
            // then presses Close All.
            Gui.OnDialog = form =>
            {
                if (!(form is SaveModifiedFilesDialog))
                    return false;
                listed.AddRange(Gui.Field<CheckedListBox>(form, "lstFiles").Items.Cast<string>());
                Gui.Field<Button>(form, "btnCloseAll").PerformClick();
                return true;
            };
            try
            {
                Gui.Run(() =>
                {
                    Gui.OpenEditor();
                    Guid id = Documents.OpenDocument(path);
                    // Changing the text marks the document as modified, which puts it on the list
                    // shown at shutdown.
                    Documents.ActiveDocument.m_source.Text = "Dim b";
                    // The finally block writes the shared plug-in back into the static singleton
                    // field, whatever Shutdown did to it, so later tests still find it.
                    try { HostSide.Shutdown(HostJoin.PlugIn); }
                    finally { typeof(EditScriptPlugIn).GetField("m_theSinglePlugIn", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, HostJoin.PlugIn); }
                    // The modified flag is cleared before closing, so no modified script is left
                    // behind.
                    Documents.ActiveDocument.Modified = false;
                    Documents.CloseDocument(id);
                });
            }
            finally { Gui.OnDialog = null; }
            // The assert runs after Gui.Run has returned and the handler has been removed.
            Assert.Contains(path, listed);
        }

        [Fact]
        public void TheTabStripHasATabPerScriptThatActivatesIt()
        {
            Gui.Run(() =>
            {
                Gui.OpenEditor();
                Guid first = Documents.NewDocument("Dim a", true);
                Guid second = Documents.NewDocument("Dim b", true);
                var strip = Gui.Field<Control>(FileServer.ScriptServer, "FileTab");
                Assert.Equal(DockStyle.Top, strip.Dock);
                Assert.True(strip.Height >= 20);

                // The click position works out as 5 + index × 100: index 0 gives x = 5 and index 1
                // gives x = 105, just inside that slot.
                int index = Documents.OpenDocuments.FindIndex(d => d.Id == first);
                ClickTabStrip(MouseButtons.Left, 5 + index * 100);
                Assert.Equal(first, Documents.ActiveDocumentId);
                Documents.CloseDocument(second);
                Documents.CloseDocument(first);
            });
        }

        [Fact]
        public void PickObjectsSnippetFromTheMenuInsertsTheChosenFilter()
        {
            // Acts only on a visible SnippetEditor. It turns off "all objects", checks only
            // Curves, and accepts the dialog.
            Gui.OnDialog = form =>
            {
                if (!(form is SnippetEditor) || !form.Visible)
                    return false;
                ((CheckBox)form.Controls.Find("chkAllObjects", true)[0]).Checked = false;
                var filter = (ListView)form.Controls.Find("lstFilter", true)[0];
                filter.Items.Cast<ListViewItem>().Single(i => i.Text == "Curves").Checked = true;
                form.DialogResult = DialogResult.OK;
                return true;
            };
            try
            {
                Gui.Run(() =>
                {
                    MainWindow window = Gui.OpenEditor();
                    Guid id = Documents.NewDocument("", true);
                    var snippets = Gui.Field<ToolStripMenuItem>(window, "SnippetsToolStripMenuItem");
                    var interfaceMenu = (ToolStripMenuItem)snippets.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Interface");
                    interfaceMenu.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Pick objects").PerformClick();

                    // The Curves choice appears as the 4 in the inserted GetObject call.
                    Assert.Contains("Rhino.GetObject(\"Select an object\", 4,", Documents.ActiveDocument.m_source.Text);
                    Documents.ActiveDocument.Modified = false;
                    Documents.CloseDocument(id);
                });
            }
            finally { Gui.OnDialog = null; }
        }

        /// <summary>
        /// Climbs from the selected item to the root and returns the labels of the root's children,
        /// which are the top-level categories. If nothing is selected, the list is empty.
        /// </summary>
        private static List<string> Categories(PropertyGrid grid)
        {
            GridItem item = grid.SelectedGridItem;
            while (item != null && item.Parent != null)
                item = item.Parent;
            return item == null ? new List<string>() : item.GridItems.Cast<GridItem>().Select(c => c.Label).ToList();
        }

        [Fact]
        public void PropertyGridsListTheirCategories()
        {
            Gui.Run(() =>
            {
                Gui.OpenEditor();
                using (var options = new OptionsServer())
                {
                    options.Show();
                    options.GotoPage("Editor");
                    // Single requires exactly one PropertyGrid on the Editor page.
                    var grid = options.Controls.Find("pnlPageContainer", true)[0].Controls.OfType<PropertyGrid>().Single();
                    Assert.Contains("White space", Categories(grid));
                    Assert.Contains("Navigation options", Categories(grid));
                    options.Close();
                }

                using (var editor = new SyntaxTreeEditor())
                {
                    editor.Show();
                    // Adding a new member gives the grid a selected object, so it has categories
                    // to show.
                    Gui.Click(editor, "btnNewMember");
                    var grid = Gui.Field<PropertyGrid>(editor, "gridProperties");
                    Assert.Contains("Procedure signature", Categories(grid));
                    editor.Close();
                }
            });
        }

        [Fact]
        public void BreakpointViewerShowsTheVariablesAndEveryButtonAtItsDefaultSize()
        {
            var engine = HostJoin.PlugIn.DebugEngine;
            int treeHeight = 0;
            var overflowing = new List<string>();
            // Measures the variable tree and collects every toolbar button that did not fit on the
            // main bar (its placement is overflow or none), then closes the viewer.
            Gui.OnDialog = form =>
            {
                var viewer = form as BreakpointViewer;
                if (viewer == null || !viewer.Visible)
                    return false;
                treeHeight = viewer.BreakPointList.tvwVariableList.Height;
                foreach (ToolStripItem button in Gui.Field<ToolStrip>(viewer.BreakPointList, "DebugToolbar").Items)
                    if (button.Placement != ToolStripItemPlacement.Main)
                        overflowing.Add(button.Text);
                viewer.Close();
                return true;
            };
            try
            {
                Gui.Run(() =>
                {
                    // Clearing the stored size makes the viewer open at its default size, which is
                    // the size under test.
                    HostJoin.PlugIn.Settings.SetString("BreakPointViewerSize", "");
                    engine.EngineEnabled = true;
                    engine.ClearDebugCache();
                    // A current line must be set, because with no line the front end is not shown;
                    // one global is cached so the variable tree has something to list.
                    engine.SetCurrentLine(0);
                    engine.CacheGlobals(new object[] { "g" }, new object[] { 1 });
                    engine.DisplayDebugFrontEnd();
                });
            }
            finally { Gui.OnDialog = null; }
            // The tree must have real height and no button may overflow at the default size.
            Assert.True(treeHeight > 40);
            Assert.Empty(overflowing);
        }
    }
}
