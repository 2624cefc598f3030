/*
 * Shows a settings dialog whose pages are found by reflection in this assembly, lists them by name
 * in a tree, and hosts the chosen page in a panel. On Load, GetAllOptionPageObjects fills
 * PageList, PopulateOptionTree adds one child node per page under the tree's first node, and
 * GotoPage shows the "Editor" page. Selecting a node passes its text to GotoPage. Closing the form
 * by any route calls SaveSettings on every page in PageList. The bold font made for the root node
 * is not owned by components, so Dispose frees it separately.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ScriptEditor.Controls;

namespace ScriptEditor.Forms
{
    internal class OptionsServer : Form
    {
        /// <summary>
        /// Native uxtheme call, used once to give the page tree the Explorer visual style.
        /// </summary>
        [DllImport("uxtheme.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
        private static extern int SetWindowTheme(IntPtr hWnd, string pszSubAppName, string pszSubIdList);

        private IContainer           components;
        /// <summary>
        /// Holds the page objects; filled on each Load and read by GotoPage, the tree builder and
        /// the closing handler.
        /// </summary>
        private readonly ArrayList   PageList = new ArrayList();
        private DockedContent        DockTree;
        private TreeView             PageTree;
        private TableLayoutPanel     tableButtons;
        private Panel                pnlPageContainer;
        private Button               btnOK;

        public OptionsServer()
        {
            InitializeComponent();

            PageTree.ShowLines = false;
            // Reading Handle creates the tree's native window if it does not exist yet, so the
            // theme call has a window to apply to.
            SetWindowTheme(PageTree.Handle, "Explorer", null);

            RhinoWindows.Forms.FormUtilities.InitializeForm(this, EditScriptPlugIn.LocalizeWinForms);
        }

        private void LoadEvent(object sender, EventArgs e)
        {
            GetAllOptionPageObjects();

            PopulateOptionTree();
            // Populating the tree selects the root node, which already calls GotoPage with the
            // root's text; this call runs afterwards, so the Editor page is the one left on
            // screen.
            GotoPage("Editor");
        }

        /// <summary>
        /// Matches names case-insensitively and does not stop at the first match, so if two pages
        /// share a name the last one in PageList is shown. An unknown name leaves the title and
        /// panel unchanged.
        /// </summary>
        public void GotoPage(string name)
        {
            foreach (IScriptEditorOptionPage page in PageList)
            {
                if (!page.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                    continue;

                Text = page.Description;

                // Clearing first keeps exactly one page hosted in the panel.
                pnlPageContainer.Controls.Clear();

                Control control = page.Page;
                control.Dock    = DockStyle.Fill;

                pnlPageContainer.Controls.Add(control);
            }
        }

        private void PopulateOptionTree()
        {
            var node        = PageTree.Nodes[0];
            var PageNames   = new string[PageList.Count];
            int index       = 0;

            foreach (IScriptEditorOptionPage page in PageList)
                PageNames[index++] = page.Name;

            // Sorting the names gives the child nodes alphabetical order, independent of the order
            // reflection returned the types.
            Array.Sort(PageNames);

            foreach (string name in PageNames)
                {
                    // The name serves as both key and text, and image index 2 is used for both
                    // normal and selected state of a page node.
                    node.Nodes.Add(name, name,2,2);
                }

            PageTree.ExpandAll();
            PageTree.SelectedNode = node;

            var font = new Font(PageTree.Font, FontStyle.Bold);

            node.NodeFont = font;
            // Reassigning the same text makes the tree re-measure the node, so the wider bold text
            // is not clipped.
            node.Text = node.Text;
        }

        private void GetAllOptionPageObjects()
        {
            PageList.Clear();

            Type[] types = Assembly.GetAssembly(GetType()).GetTypes();

            foreach (Type type in types)
                if (type.IsClass && !type.IsAbstract &&  type.IsSubclassOf(typeof(IScriptEditorOptionPage)))
                {
                    var page = (IScriptEditorOptionPage)Activator.CreateInstance(type);
                    PageList.Add(page);
                }
        }

        private void PageTreeAfterCollapseEvent(object sender, TreeViewEventArgs e)
        {
            // Image 0 is shown for a collapsed node and image 1 for an expanded one.
            e.Node.ImageIndex = 0;
            e.Node.SelectedImageIndex = 0;
        }

        private void PageTreeAfterExpandEvent(object sender, TreeViewEventArgs e)
        {
            e.Node.ImageIndex = 1;
            e.Node.SelectedImageIndex = 1;
        }

        private void PageTreeAfterSelectEvent(object sender, TreeViewEventArgs e)
        {
            GotoPage(e.Node.Text);
        }

        private void CloseButtonClickEvent(object sender, EventArgs e)
        {
            // Closing saves the settings.
            Close();
        }

        private void FormClosingEvent(object sender, FormClosingEventArgs e)
        {
            // make sure all settings are saved! Every page saves its settings, not just the one on
            // screen.
            foreach (IScriptEditorOptionPage page in PageList)
                page.SaveSettings();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
                // The root page's bold font.
                if (PageTree?.Nodes.Count > 0)
                    PageTree.Nodes[0].NodeFont?.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsServer));
            this.tableButtons   = new System.Windows.Forms.TableLayoutPanel();
            this.btnOK          = new System.Windows.Forms.Button();
            this.pnlPageContainer  = new System.Windows.Forms.Panel();
            this.DockTree = new ScriptEditor.Controls.DockedContent();
            this.PageTree               = new System.Windows.Forms.TreeView();
            this.tableButtons.SuspendLayout();
            this.DockTree.SuspendLayout();
            this.SuspendLayout();
            //
            // tableButtons
            //
            resources.ApplyResources(this.tableButtons, "tableButtons");
            this.tableButtons.Controls.Add(this.btnOK, 0, 0);
            this.tableButtons.Name = "tableButtons";
            //
            // btnOK
            //
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.CloseButtonClickEvent);
            //
            // pnlPageContainer
            //
            this.pnlPageContainer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.pnlPageContainer, "pnlPageContainer");
            this.pnlPageContainer.Name = "pnlPageContainer";
            //
            // DockTree
            //
            this.DockTree.Closed = false;
            this.DockTree.Controls.Add(this.PageTree);
            resources.ApplyResources(this.DockTree, "DockTree");
            this.DockTree.FrameContent = this.PageTree;
            this.DockTree.MaximumBreadth = 200;
            this.DockTree.Name = "DockTree";
            //
            // PageTree
            //
            this.PageTree.BackColor = System.Drawing.Color.White;
            this.PageTree.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.PageTree, "PageTree");
            this.PageTree.Name = "PageTree";
            this.PageTree.Nodes.AddRange(new TreeNode[] {(TreeNode)resources.GetObject("PageTree.Nodes")});
            this.PageTree.AfterCollapse += new TreeViewEventHandler(this.PageTreeAfterCollapseEvent);
            this.PageTree.AfterExpand  += new TreeViewEventHandler(this.PageTreeAfterExpandEvent);
            this.PageTree.AfterSelect  += new TreeViewEventHandler(this.PageTreeAfterSelectEvent);

            //
            // OptionsServer
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pnlPageContainer);
            this.Controls.Add(this.tableButtons);
            this.Controls.Add(this.DockTree);
            this.MaximizeBox      = false;
            this.MinimizeBox      = false;
            this.Name             = "OptionsServer";
            this.ShowIcon         = false;
            this.ShowInTaskbar    = false;
            this.SizeGripStyle    = SizeGripStyle.Hide;
            this.FormClosing     += new FormClosingEventHandler(this.FormClosingEvent);
            this.Load            += new EventHandler(this.LoadEvent);
            this.tableButtons.ResumeLayout(false);
            this.DockTree.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
