/*
 * Four option pages built on the shared base. The editor page shows a property grid bound to the
 * script server's text editor, while the header, debugger and help pages each create their page
 * control on first request and keep it. SaveSettings on the editor page refreshes the source
 * settings of every open file. On the other three pages it passes the call to the page control,
 * but only if that control was ever created, so a page that was never opened saves nothing.
 */
using System.ComponentModel;
using System.Windows.Forms;
using ScriptEditor.Controls;
using ScriptEditor.Model;
using ScriptEditor.Properties;
using QWhale.Common;
using QWhale.Editor;
using Syntax;

namespace ScriptEditor.Controls
{
    internal class EditorOptionsPage:IScriptEditorOptionPage
    {

        public override string Name
        {
            get { return "Editor"; }
        }
        public override string Description
        {
            get { return "Text Editor Options"; }
        }
        public override Control Page
        {
            get
            {

                // Unlike the other pages, each read of Page builds a new grid and a new
                // EditorProperties wrapper, so no grid is kept between calls.
                PropertyGrid gr = CreateStandardPropertyGrid();

                //Set the grid to change the text editor object
                gr.SelectedObject = new Syntax.EditorProperties( FileServer.ScriptServer.TextEditor );
                //mark all the grid items collapsed
                gr.CollapseAllGridItems();
                return gr;
            }
        }
        public override void SaveSettings()
        {
            //Update all the file editors
            Documents.UpdateAllFileSourceSettings();
        }

    }

    internal class HeaderOptions : IScriptEditorOptionPage
    {

        private HeaderOptionsPage m_Page;

        public override string Name
        {
            get { return "Header"; }
        }
        public override string Description
        {
            get { return "Default Script Header"; }
        }
        public override Control Page
        {
            get
            {
                // The page is made once and then reused, so edits made in it are still there when
                // SaveSettings runs.
                if (m_Page == null) m_Page = new HeaderOptionsPage();
                return m_Page;
            }
        }
        public override void SaveSettings()
        {
            // If Page was never read, no page exists and nothing is saved.
            if (m_Page != null) m_Page.SaveSettings();
        }
    }


    internal class BreakpointOptions:IScriptEditorOptionPage
    {
        private DebuggerOptionsPage m_Page;

        public override string Name
        {
            get { return "Run & Debug"; }
        }
        public override string Description
        {
            get { return "Run & Debug Options"; }
        }
        public override Control Page
        {
            get
            {
                if (m_Page == null) m_Page = new DebuggerOptionsPage();
                return m_Page;
            }
        }
        public override void SaveSettings()
        {
            // Same rule as the header page: saving is skipped when the page was never requested.
            if (m_Page != null) m_Page.SaveSettings();
        }
    }

    internal class HelpOptions : IScriptEditorOptionPage
    {
        private HelpOptionsPage m_Page;

        public override string Name
        {
            get { return "Help"; }
        }
        public override string Description
        {
            get { return "Help Options"; }
        }
        public override Control Page
        {
            get
            {
                if (m_Page == null) m_Page = new HelpOptionsPage();
                return m_Page;
            }
        }
        public override void SaveSettings()
        {
            if (m_Page != null) m_Page.SaveSettings();
        }
    }


}
