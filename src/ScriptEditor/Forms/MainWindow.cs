/*
 * Builds and runs the main script-editor window inside Rhino: menus, toolbar, a docked method
 * browser and a FileServer control that hosts the text editor and runs scripts. A single instance
 * is created lazily through TheMainWindow; closing it only hides it, so its state lasts for the
 * session. Most menu and toolbar handlers pass straight to the FileServer, the static Documents
 * model, or the DialogShepard in WindowServer, which opens and closes named tool windows. Events
 * from DocumentEvents and the menus' DropDownOpening handlers keep Save states and check marks in
 * line with the live editor. Highlight colours are read from and written to the lexer scheme of
 * the current parser and stored in the plug-in settings. The constructor has to call
 * InitializeComponent before it scales or loads icons; LoadEvent then builds the method browser
 * tree and restores the docked panel layout.
 */
using System;
using QWhale;
using QWhale.Editor;
using QWhale.Editor.Serialization;
using QWhale.Syntax.Lexer;
using QWhale.Syntax.Parsers;
using Rhino;
using Rhino.UI;
using ScriptEditor.Controls;
using ScriptEditor.Forms;
using GUI;
using ScriptEditor.Model;
using Utility;
using PersistentSettings = Utility.PersistentSettings;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics;
using RhinoWindows.Forms;

namespace ScriptEditor.Forms
{
    /// <summary>
    /// TheMainWindow creates the one instance that the rest of the code uses.
    /// MainWindowClosingEvent always cancels the close and hides the form instead, so that
    /// instance, its editor host and its event subscriptions stay alive between showings.
    /// </summary>
    internal class MainWindow : Form
    {
        private ToolStripMenuItem ClearAllInactiveToolStripMenuItem;
        private ToolStripMenuItem ClearAllInvalidToolStripMenuItem;
        private ToolStripMenuItem ClearAllToolStripMenuItem;
        private ToolStripMenuItem DeactivateAllToolStripMenuItem;
        private ToolStripMenuItem ReactivateAllToolStripMenuItem;
        private ToolStripMenuItem btnFindNext;
        private ToolStripMenuItem btnFindPrevious;
        /// <summary>
        /// Split button: the button part opens the find dialog through btnFind_ButtonClick, and its
        /// drop-down holds Find Next and Find Previous, which are wired to FindNextClickEvent and
        /// FindPreviousClickEvent.
        /// </summary>
        private ToolStripSplitButton btnFind;
        /// <summary>
        /// Split button: the button part toggles a breakpoint through DefaultBreakPointToggle. Its
        /// drop-down holds the clear, deactivate and reactivate items. The Source menu's breakpoint
        /// entries click these toolbar items, so each action has a single handler.
        /// </summary>
        private ToolStripSplitButton btnToggleBreakPoint;
        private ToolStripMenuItem FileToolStripMenuItem;
        private ToolStripMenuItem NewToolStripMenuItem;
        private ToolStripMenuItem RecentFilesToolStripMenuItem;
        private ToolStripMenuItem OpenToolStripMenuItem;
        private ToolStripMenuItem CloseToolStripMenuItem;
        private ToolStripMenuItem SaveToolStripMenuItem;
        private ToolStripMenuItem SaveAllToolStripMenuItem;
        private ToolStripMenuItem SaveAsToolStripMenuItem;
        private ToolStripMenuItem ExitToolStripMenuItem;
        private ToolStripMenuItem EditToolStripMenuItem;
        private ToolStripMenuItem ViewToolStripMenuItem;
        private ToolStripMenuItem SourceToolStripMenuItem;
        private ToolStripMenuItem ToolsToolStripMenuItem;
        private ToolStripMenuItem HelpToolStripMenuItem;
        private ToolStripMenuItem EraseMRURecordToolStripMenuItem;
        private ToolStripMenuItem LinkToRhinoToolStripMenuItem;
        private ToolStripMenuItem HideDuringExecutionToolStripMenuItem;
        private ToolStripMenuItem ToolbarsToolStripMenuItem;
        private ToolStripMenuItem WhiteSpaceToolStripMenuItem;
        private ToolStripMenuItem ProcedureSeperatorsToolStripMenuItem;
        private ToolStripMenuItem CodeBlocksToolStripMenuItem;
        private ToolStripMenuItem LineNumbersToolStripMenuItem;
        private ToolStripMenuItem RunToolStripMenuItem;
        private ToolStripMenuItem DebugToolStripMenuItem;
        private ToolStripMenuItem OptionsToolStripMenuItem;
        private ToolStripMenuItem RhinoScriptHelpToolStripMenuItem;
        private ToolStripMenuItem CustomHelpToolStripMenuItem;
        private ToolStripMenuItem VbScriptOnlineToolStripMenuItem;
        private ToolStripMenuItem RhinoScript101ToolStripMenuItem;
        private ToolStripMenuItem PrintToolStripMenuItem;
        /// <summary>
        /// One ContextMenuStrip serves two roles. LoadEvent makes it the drop-down of the Edit
        /// menu, and the constructor passes it to the FileServer through SetMenuStrip, so an item
        /// added here shows up in both places.
        /// </summary>
        private ContextMenuStrip m_menuEdit;
        private ToolStripMenuItem UndoToolStripMenuItem;
        private ToolStripMenuItem RedoToolStripMenuItem;
        private ToolStripMenuItem CutToolStripMenuItem;
        private ToolStripMenuItem CopyToolStripMenuItem;
        private ToolStripMenuItem PasteToolStripMenuItem;
        private ToolStripMenuItem DeleteToolStripMenuItem;
        private ToolStripMenuItem SelectAllToolStripMenuItem;
        private ToolStripMenuItem SelectNoneToolStripMenuItem;
        private ToolStripMenuItem FindInFilesToolStripMenuItem;
        private ToolStripMenuItem ExportToolStripMenuItem;
        private ToolStripMenuItem SyntaxTreeExplorerToolStripMenuItem;
        private ToolStripMenuItem SelectionToolStripMenuItem;
        private ToolStripMenuItem IndentBlockToolStripMenuItem;
        private ToolStripMenuItem UnindentBlockToolStripMenuItem;
        private ToolStripMenuItem CommentToolStripMenuItem;
        private ToolStripMenuItem UncommentToolStripMenuItem;
        private ToolStripMenuItem ToLowerCaseToolStripMenuItem;
        private ToolStripMenuItem ToUpperCaseToolStripMenuItem;
        private ToolStripMenuItem ToPascalCaseToolStripMenuItem;
        private ToolStripMenuItem RemoveLeadingSpacesToolStripMenuItem;
        private ToolStripMenuItem RemoveTrailingSpacesToolStripMenuItem;
        private ToolStripMenuItem ConvertSpacesToTabsToolStripMenuItem;
        private ToolStripMenuItem ConvertTabsToSpacesToolStripMenuItem;
        private ToolStripMenuItem ReformatDocumentToolStripMenuItem;
        private ToolStripMenuItem SnippetsToolStripMenuItem;
        private ToolStripMenuItem FindToolStripMenuItem;
        private ToolStripMenuItem FindNextToolStripMenuItem;
        private ToolStripMenuItem FindPreviousToolStripMenuItem;
        private ToolStripMenuItem ReplaceToolStripMenuItem;
        private ToolStripMenuItem GotoLineToolStripMenuItem;
        private ToolStripMenuItem PrintSetupToolStripMenuItem;
        private ToolStripSeparator ToolStripSeparator1;
        private ToolStripSeparator ToolStripSeparator2;
        private ToolStripSeparator ToolStripSeparator3;
        private ToolStripSeparator ToolStripSeparator4;
        private ToolStripSeparator ToolStripSeparator5;
        private ToolStripSeparator ToolStripSeparator6;
        private ToolStripSeparator ToolStripSeparator7;
        private ToolStripSeparator ToolStripSeparator11;
        private ToolStripSeparator ToolStripSeparator12;
        private ToolStripSeparator ToolStripSeparator14;
        private ToolStripSeparator ToolStripSeparator15;
        private ToolStripSeparator ToolStripSeparator18;
        private ToolStripSeparator ToolStripSeparator19;
        private ToolStripSeparator ToolStripSeparator16;
        private ToolStripSeparator ToolStripSeparator17;
        private ToolStripMenuItem ColoursToolStripMenuItem;
        private ToolStripMenuItem DefaultColourToolStripMenuItem;
        private ToolStripMenuItem KeywordColourToolStripMenuItem;
        private ToolStripMenuItem StringColourToolStripMenuItem;
        private ToolStripMenuItem NumericColourToolStripMenuItem;
        private ToolStripMenuItem CommentColourToolStripMenuItem;
        private ToolStripMenuItem HyperlinkColourToolStripMenuItem;
        private ToolStripMenuItem DirectiveColourToolStripMenuItem;
        private ToolStripSeparator ToolStripSeparator20;
        private ToolStripMenuItem WhitespaceColourToolStripMenuItem;
        private ToolStripMenuItem ClearAllMarkersToolStripMenuItem;
        private ToolStripSeparator ToolStripSeparator21;
        private ToolStripMenuItem OutliningToolStripMenuItem;
        private ToolStripMenuItem ToggleAllOutliningToolStripMenuItem;
        private ToolStripMenuItem StopOutliningToolStripMenuItem;
        private ToolStripMenuItem CollapseToDefinitionsToolStripMenuItem;
        private ToolStripMenuItem PrintPreviewToolStripMenuItem;
        private ToolStripSeparator ToolStripSeparator22;
        private ToolStripSeparator ToolStripSeparator23;
        private ToolStripSeparator ToolStripSeparator24;
        private ToolStripMenuItem ToggleBreakpointToolStripMenuItem;
        private ToolStripMenuItem ClearAllBreakpointsToolStripMenuItem;
        private ToolStripMenuItem ClearInactiveBreakpointsToolStripMenuItem;
        private ToolStripMenuItem ClearInvalidBreakpointsToolStripMenuItem;
        private ToolStripSeparator ToolStripSeparator25;
        private ToolStripMenuItem DeactivateBreakpointsToolStripMenuItem;
        private ToolStripMenuItem ReactivateBreakpointsToolStripMenuItem;
        /// <summary>
        /// Owns the components created with it in InitializeComponent (m_menuEdit and
        /// imgSyntaxTree). Dispose releases it together with the form.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Names the colourable parts of the editor. HighlightTypeString maps the first seven to
        /// lexer style names. Whitespace and Background have no lexer style, so GetHighlighterColor
        /// and SetHighlighterColor handle them first through the editor and the settings.
        /// </summary>
        public enum HighlightType
        {
            Default,
            Keywords,
            StringLiterals,
            NumericLiterals,
            Comments,
            Hyperlinks,
            Directives,
            Whitespace,
            Background
        }
        /// <summary>
        /// Per-line style values stored in the active document's LineStyles. The breakpoint
        /// handlers below compare and set lines against these three numbers: 0 plain, 1 inactive, 2
        /// invalid.
        /// </summary>
        private const int LINE_PLAIN = 0;
        private const int LINE_INACTIVE_BP = 1;
        private const int LINE_INVALID_BP = 2;
        /// <summary>
        /// InitializeComponent sets this up as a one-shot timer (AutoReset false, 1000 ms).
        /// SynchronizingObject is the form, so Elapsed would be raised on the form's UI thread.
        /// </summary>
        private System.Timers.Timer StatusBarExpireTimer;
        /// <summary>
        /// Docked panel that holds the SyntaxTreeView built in LoadEvent. Its Width and Closed
        /// state are written to PersistentSettings when the window closes and read back on load.
        /// </summary>
        private DockedContent m_docked_content;
        /// <summary>
        /// Backing field for the lazily created instance in TheMainWindow. It stays null until that
        /// getter runs for the first time, which is what TheMainWindowExists reports.
        /// </summary>
        private static MainWindow g_main_window;
        /// <summary>
        /// Optional editor that takes the place of the FileServer's editor for the Selection
        /// commands that go through ActiveEditor. SetTemporaryActiveEditor sets it, and
        /// OptionsMenuItemClickEvent clears it after the options dialog closes.
        /// </summary>
        private SyntaxEdit m_active_editor;
        /// <summary>
        /// Filled from the form's resources in InitializeComponent with five images keyed by name.
        /// LoadEvent builds a separate ImageList for the method browser tree at the scaled icon
        /// size.
        /// </summary>
        private ImageList imgSyntaxTree;
        private ToolStripMenuItem BackgroundColourToolStripMenuItem;
        private ToolStripSeparator ToolStripSeparator26;
        private ToolStripMenuItem ResetToDefaultsToolStripMenuItem;
        private ToolStripMenuItem MethodBrowserToolStripMenuItem;
        private ToolStripMenuItem RunSelectedToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem ResetScriptEngineToolStripMenuItem;
        private ToolStripMenuItem ConstantTableToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripSeparator toolStripMenuItem4;
        /// <summary>
        /// The toolbar's ImageScalingSize starts at 24 by 24 in InitializeComponent and is scaled
        /// in the constructor. EnableMainwindow disables and enables it while a script runs.
        /// </summary>
        private ToolStrip m_standard_toolbar;
        private ToolStripButton btnOpenFile;
        private ToolStripButton btnSaveFile;
        private ToolStripButton btnSaveAllFiles;
        private ToolStripButton btnSaveFileAs;
        private ToolStripButton btnNewFile;
        private ToolStripButton btnHelp;
        private ToolStripSeparator toolStripSeparator9;
        /// <summary>
        /// Split button: the button part runs the script through RunScriptButtonClickEvent, and its
        /// single drop-down item starts a debug run.
        /// </summary>
        private ToolStripSplitButton btnRunScriptNew;
        private ToolStripMenuItem debugScriptToolStripMenuItem;
        /// <summary>
        /// The FileServer control hosts the text editor (TextEditor), the current parser, search,
        /// reformatting and the run and debug entry points. Almost every editing handler in this
        /// class forwards to it.
        /// </summary>
        private FileServer m_scriptserver_control;
        private ToolStripMenuItem rhinoScriptDiscussionOnDiscourseToolStripMenuItem;
        /// <summary>
        /// The form's MainMenuStrip. MainWindowKeyDownEvent passes it to MenuShortcutManager, so
        /// menu shortcuts are matched against its items.
        /// </summary>
        private MenuStrip m_main_menu;

        //
        // ---------------------------------------------------------
        // LoadEvent : 
        // ---------------------------------------------------------
        private void LoadEvent(object sender, EventArgs e)
        {
            // Tree building and icon loading are skipped in the designer. The panel width, snippet
            // menu and check marks below still run in both cases.
            if (!DesignMode) {
                // 16 logical pixels converted by ScaleInt, so the tree icons follow the screen
                // scale.
                int icon_size = ScaleInt(16);
                SyntaxTreeView syntax_tree = new SyntaxTreeView();
                syntax_tree.Cursor = Cursors.Arrow;
                ImageList syntax_tree_images = new ImageList
                {
                    ImageSize = new Size(icon_size, icon_size)
                };
                // The five images are added in a fixed order, so they get indexes 0 to 4: Help,
                // Folder, FolderOpen, Method, Find. Any tree node that picks its image by index
                // depends on this order.
                syntax_tree_images.Images.Add(DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.Help.ico", icon_size));
                syntax_tree_images.Images.Add(DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.Folder.ico", icon_size));
                syntax_tree_images.Images.Add(DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.FolderOpen.ico", icon_size));
                syntax_tree_images.Images.Add(DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.Method.ico", icon_size));
                syntax_tree_images.Images.Add(DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.Find.ico", icon_size));
                syntax_tree.tvwLibrary.ImageList = syntax_tree_images;
                syntax_tree.tvwLibrary.ShowLines = false;
                // Calls the native uxtheme SetWindowTheme with the "Explorer" class, which gives
                // the tree view the Windows Explorer style. Because it uses Handle, the tree's
                // window handle is created at this point.
                SetWindowTheme(syntax_tree.tvwLibrary.Handle, "Explorer", null);
                syntax_tree.btnAdvancedSearch.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.Find.ico", icon_size);
                // Puts the finished tree into the docked panel. Until this runs, FrameContent is
                // null, as InitializeComponent left it.
                m_docked_content.FrameContent = syntax_tree;
            }
            // Restores the layout saved by MainWindowClosingEvent. The panel is closed when the
            // saved visibility flag is false.
            m_docked_content.Width = PersistentSettings.MainWindow_LibTreeWidth;
            m_docked_content.Closed = !PersistentSettings.MainWindow_LibTreeVisible;
            // Fills the Snippets submenu and sends every item's click to SnippetMenuClick.
            EditScriptPlugIn.ThePlugIn.SnippetServer.PopulateMenu(SnippetsToolStripMenuItem, SnippetMenuClick);
            // Sets the View menu check marks from the stored settings before the menu is first
            // opened.
            FixMenu();
            // The Edit menu has no items of its own in InitializeComponent and gets the shared
            // m_menuEdit strip as its drop-down here.
            EditToolStripMenuItem.DropDown = m_menuEdit;
            if (!DesignMode) {
                // The window icon uses the system small-icon width instead of ScaleInt, so it
                // matches the title-bar size Windows reports.
                int icon_size = SystemInformation.SmallIconSize.Width;
                Icon = DrawingUtilities.LoadIconWithScaleDown("ScriptEditor.Icons.Main.ico", icon_size);
            }
        }

        //
        // ---------------------------------------------------------
        // FixMenu : 
        // ---------------------------------------------------------
        public void FixMenu()
        {
            // Copies persisted flags into the check marks. ViewMenuItemDropDownOpening later
            // overwrites several of them with live editor and toolbar state, so for those items
            // the marks set here last only until the View menu opens.
            LinkToRhinoToolStripMenuItem.Checked = PersistentSettings.LinkToRhinoMainWnd;
            HideDuringExecutionToolStripMenuItem.Checked = PersistentSettings.HideDuringExecution;
            CodeBlocksToolStripMenuItem.Checked = PersistentSettings.ShowCodeBlocks;
            WhiteSpaceToolStripMenuItem.Checked = PersistentSettings.ShowWhiteSpace;
            LineNumbersToolStripMenuItem.Checked = PersistentSettings.ShowLineNumbers;
            ToolbarsToolStripMenuItem.Checked = PersistentSettings.ShowToolbars;
            MethodBrowserToolStripMenuItem.Checked = PersistentSettings.ShowMethodBrowser;
        }

        //
        // ---------------------------------------------------------
        // SnippetMenuClick : 
        // ---------------------------------------------------------
        protected void SnippetMenuClick(object sender, EventArgs e)
        {
            // Without an active document there is nowhere to insert, so the click is ignored.
            if (Documents.ActiveDocument == null)
                return;
            // The cast expects every sender to be one of the ToolStripMenuItems built by
            // PopulateMenu. The item's caption is the snippet name sent back to the snippet
            // server.
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            string snippet_name = item.Text;
            // RunSnippet returns the text to insert for that name. A null or empty result inserts
            // nothing and skips the reformat.
            string script_content = EditScriptPlugIn.ThePlugIn.SnippetServer.RunSnippet(snippet_name);
            if (string.IsNullOrEmpty(script_content))
                return;
            // A newline is appended so that the text following the insertion point begins on its
            // own line.
            Documents.ActiveDocument.m_source.InsertBlock(script_content + "\n");
            // Reformats the active file after the insertion so the inserted block is laid out like
            // the code around it.
            m_scriptserver_control.ReformatActiveFile();
        }

        //
        // ---------------------------------------------------------
        // MainWindowKeyDownEvent : 
        // ---------------------------------------------------------
        private void MainWindowKeyDownEvent(object sender, KeyEventArgs e)
        {
            // Return and Space leave before any other check, so they never go through the Ctrl+Tab
            // step or the menu shortcut lookup.
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Space)
                return;
            // Ctrl+Tab moves to the next open document. The method does not return here, so the
            // same key also goes on to the shortcut lookup below, because a modifier is held.
            if (e.Control && e.KeyCode == Keys.Tab) {
                Documents.SetActiveFileToNext();
            }
            // Unmodified keys reach the shortcut lookup only for F1, F3, F5, F9, Delete and
            // Backspace, so plain typing is never matched against menu shortcuts. KeyPreview is
            // set in InitializeComponent, so the form sees these keys before the editor, and a key
            // that a menu item took ends here: the editor does not act on it again.
            if (Control.ModifierKeys == Keys.None && e.KeyCode != Keys.F1 && e.KeyCode != Keys.F3 && e.KeyCode != Keys.F5 && e.KeyCode != Keys.F9 && e.KeyCode != Keys.Delete && e.KeyCode != Keys.Back)
                return;
            // GenerateShortcutCommand returns whether a menu item took the key. Both Handled and
            // SuppressKeyPress take that value, so a false result leaves the key with the focused
            // control.
            e.Handled = e.SuppressKeyPress = MenuShortcutManager.GenerateShortcutCommand(e.KeyData, m_main_menu);
        }

        //
        // ---------------------------------------------------------
        // MainWindowClosingEvent : 
        // ---------------------------------------------------------
        private void MainWindowClosingEvent(object sender, FormClosingEventArgs e)
        {
            // The close is always cancelled. The form only hides, so TheMainWindow can show the
            // same instance again later.
            e.Cancel = true;
            if (PersistentSettings.PromptSaveAllOnClose) {
                // If the user cancels the save-all prompt, the method returns with the close still
                // cancelled. The window stays visible and the layout is not stored.
                if (!SaveModifiedFilesDialog.RequestSaveAllModified(false))
                    return;
            }
            // Stores the docked panel layout before hiding; LoadEvent reads it back on the next
            // load.
            PersistentSettings.MainWindow_LibTreeWidth = m_docked_content.Width;
            PersistentSettings.MainWindow_LibTreeVisible = !m_docked_content.Closed;
            // Hiding instead of closing keeps the form and its controls undisposed.
            Hide();
        }

        //
        // ---------------------------------------------------------
        // Constructor : 
        // ---------------------------------------------------------
        public MainWindow()
        {
            // Must run first: every control the code below uses is created here.
            InitializeComponent();
            // At a scale of one the 24-by-24 designer size is kept. Otherwise both sides go
            // through ScaleInt so the toolbar image slots match the icons LoadIcons loads.
            if (!DpiScaleIsOne()) {
                int standard_toolbar_icon_size_x = ScaleInt(m_standard_toolbar.ImageScalingSize.Width);
                int standard_toolbar_icon_size_y = ScaleInt(m_standard_toolbar.ImageScalingSize.Height);
                m_standard_toolbar.ImageScalingSize = new Size(standard_toolbar_icon_size_x, standard_toolbar_icon_size_y);
            }
            // Loads icons after the toolbar scaling, using the same ScaleInt(24) size for toolbar
            // images.
            LoadIcons();
            // The window server and the shared edit menu are set up only at run time, not in the
            // designer.
            if (!DesignMode) {
                // WindowServer shows and hides this form and keeps the named tool windows opened
                // through AddSheep.
                WindowServer = new DialogShepard(this);
                // Passes the shared edit strip to the FileServer as well, so the FileServer uses
                // the same items as the Edit menu.
                m_scriptserver_control.SetMenuStrip(m_menuEdit);
            }

            // Subscribes to static document events. Since the form is hidden, never closed, these
            // handlers stay attached for the session.
            DocumentEvents.OnSetActiveDocument += DocumentEvents_OnScriptSetActive;
            DocumentEvents.OnDocumentModifiedStateChange += DocumentEvents_OnScriptModifyStateChange;
            // Sets up the recent-files server before the File menu can ask it to build items.
            MRUFileServer.InitializeMRUFileServer();
            // Applies the plug-in's WinForms localization routine to the form and its controls.
            FormUtilities.InitializeForm(this, EditScriptPlugIn.LocalizeWinForms);
        }

        //
        // ---------------------------------------------------------
        // LoadIcons : 
        // ---------------------------------------------------------
        private void LoadIcons()
        {
            // Toolbar buttons and the items in the toolbar split buttons' drop-downs use the
            // 24-pixel size. Main-menu items use 16. Both are converted by ScaleInt.
            int sizeA = ScaleInt(24);
            int sizeB = ScaleInt(16);
            btnNewFile.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.New.ico", sizeA);
            btnOpenFile.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.Open.ico", sizeA);
            btnSaveFile.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.Save.ico", sizeA);
            btnSaveFileAs.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.SaveAs.ico", sizeA);
            btnSaveAllFiles.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.SaveAll.ico", sizeA);
            btnFind.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.Find.ico", sizeA);
            btnRunScriptNew.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.Run.ico", sizeA);
            btnToggleBreakPoint.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.Breakpoint.ico", sizeA);
            btnHelp.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.Help.ico", sizeA);
            debugScriptToolStripMenuItem.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.Debug.ico", sizeA);
            ClearAllToolStripMenuItem.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.ClearAllBreakpoints.ico", sizeA);
            DeactivateAllToolStripMenuItem.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.DisableAllBreakpoints.ico", sizeA);
            btnFindNext.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.FindNext.ico", sizeA);
            btnFindPrevious.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.FindPrevious.ico", sizeA);
            NewToolStripMenuItem.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.New.ico", sizeB);
            OpenToolStripMenuItem.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.Open.ico", sizeB);
            SaveToolStripMenuItem.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.Save.ico", sizeB);
            SaveAsToolStripMenuItem.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.SaveAs.ico", sizeB);
            SaveAllToolStripMenuItem.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.SaveAll.ico", sizeB);
            PrintToolStripMenuItem.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.Print.ico", sizeB);
            UndoToolStripMenuItem.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.Undo.ico", sizeB);
            RedoToolStripMenuItem.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.Redo.ico", sizeB);
            CutToolStripMenuItem.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.Cut.ico", sizeB);
            CopyToolStripMenuItem.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.Copy.ico", sizeB);
            PasteToolStripMenuItem.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.Paste.ico", sizeB);
            DeleteToolStripMenuItem.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.Delete.ico", sizeB);
            FindToolStripMenuItem.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.Find.ico", sizeB);
            FindNextToolStripMenuItem.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.FindNext.ico", sizeB);
            FindPreviousToolStripMenuItem.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.FindPrevious.ico", sizeB);
            RunToolStripMenuItem.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.Run.ico", sizeB);
            DebugToolStripMenuItem.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.Debug.ico", sizeB);
            ToggleBreakpointToolStripMenuItem.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.Breakpoint.ico", sizeB);
            ClearAllBreakpointsToolStripMenuItem.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.ClearAllBreakpoints.ico", sizeB);
            OptionsToolStripMenuItem.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.Options.ico", sizeB);
            ResetScriptEngineToolStripMenuItem.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.Reset.ico", sizeB);
            RhinoScriptHelpToolStripMenuItem.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.Help.ico", sizeB);
            CustomHelpToolStripMenuItem.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.Web.ico", sizeB);
            VbScriptOnlineToolStripMenuItem.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.GitHub.ico", sizeB);
            RhinoScript101ToolStripMenuItem.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.Web.ico", sizeB);
            rhinoScriptDiscussionOnDiscourseToolStripMenuItem.Image = DrawingUtilities.LoadBitmapWithScaleDown("ScriptEditor.Icons.Discourse.ico", sizeB);
        }

        //
        // ---------------------------------------------------------
        // DocumentEvents_OnScriptModifyStateChange : 
        // ---------------------------------------------------------
        private void DocumentEvents_OnScriptModifyStateChange(Guid script_id)
        {
            // Runs when a document's modified state changes. For the active document, Save is
            // enabled if the document is modified or has no path yet, for example a new script
            // that was never saved.
            ScriptDocument active_script = Documents.ActiveDocument;
            if (active_script != null && active_script.Id == script_id)
            {
                btnSaveFile.Enabled = active_script.Modified || string.IsNullOrEmpty(active_script.FullPath) ? true : false;
            }
            else
            {
                // When the event is about a document that is not active, or there is no active
                // document, Save is enabled without any check.
                btnSaveFile.Enabled = true;
            }
            // Save All is enabled as soon as one open document is modified or has no path; the
            // loop stops at the first match.
            List<ScriptDocument> open_scripts = Documents.OpenDocuments;
            bool save_all_enabled = false;
            // A null list leaves Save All disabled, the same as an empty list.
            if (open_scripts != null) {
                for (int i = 0; i < open_scripts.Count; i++)
                    if (open_scripts[i].Modified || string.IsNullOrEmpty(open_scripts[i].FullPath))
                    {
                        save_all_enabled = true;
                        break;
                    }
            }
            btnSaveAllFiles.Enabled = save_all_enabled;
        }

        //
        // ---------------------------------------------------------
        // DocumentEvents_OnScriptSetActive : 
        // ---------------------------------------------------------
        private void DocumentEvents_OnScriptSetActive(Guid script_id)
        {
            // Same rules as DocumentEvents_OnScriptModifyStateChange, run when the active document
            // changes, so the toolbar matches the newly active script.
            ScriptDocument active_script = Documents.ActiveDocument;
            if (active_script != null && active_script.Id == script_id)
            {
                btnSaveFile.Enabled = active_script.Modified || string.IsNullOrEmpty(active_script.FullPath) ? true : false;
            }
            else
            {
                btnSaveFile.Enabled = true;
            }
            List<ScriptDocument> open_scripts = Documents.OpenDocuments;
            bool save_all_enabled = false;
            if (open_scripts != null) {
                for (int i = 0; i < open_scripts.Count; i++)
                    if (open_scripts[i].Modified || string.IsNullOrEmpty(open_scripts[i].FullPath))
                    {
                        save_all_enabled = true;
                        break;
                    }
            }
            btnSaveAllFiles.Enabled = save_all_enabled;
        }

        //
        // ---------------------------------------------------------
        // SpoolMessage : 
        // ---------------------------------------------------------
        static private void SpoolMessage(string message)
        {
            // Shows the message on Rhino's command prompt. RhinoApp.Wait then lets Rhino process
            // pending messages so the prompt repaints at once.
            RhinoApp.SetCommandPrompt(message);
            RhinoApp.Wait();
        }

        //
        // ---------------------------------------------------------
        // ToolBarStandardMouseEnterEvent : 
        // ---------------------------------------------------------
        private void ToolBarStandardMouseEnterEvent(object sender, EventArgs e)
        {
            // Activates this form as soon as the pointer enters the toolbar, so the form is active
            // before a toolbar button is clicked.
            Select();
        }
        //
        // ---------------------------------------------------------
        // NewFileButtonClickEvent : 
        // ---------------------------------------------------------
        private void NewFileButtonClickEvent(object sender, EventArgs e)
        {
            // Creates a new default script; the New menu item does the same through
            // NewMenuItemClickEvent.
            Documents.NewDefaultRhinoScript(true);
        }
        //
        // ---------------------------------------------------------
        // OpenFileButtonClickEvent : 
        // ---------------------------------------------------------
        private void OpenFileButtonClickEvent(object sender, EventArgs e)
        {
            // Opens a document as RhinoScript with this form as the owner of the open dialog.
            Documents.OpenDocument(ScriptLanguage.RhinoScript, this);
        }
        //
        // ---------------------------------------------------------
        // SaveFileButtonClickEvent : 
        // ---------------------------------------------------------
        private void SaveFileButtonClickEvent(object sender, EventArgs e)
        {
            // Without an active document the click does nothing; otherwise the document saves
            // itself.
            if (Documents.ActiveDocument != null)
                Documents.ActiveDocument.Save();
        }
        //
        // ---------------------------------------------------------
        // SaveAllFilesButtonClickEvent : 
        // ---------------------------------------------------------
        private void SaveAllFilesButtonClickEvent(object sender, EventArgs e)
        {
            // Saves every open document; the File menu's Save All passes the same argument.
            Documents.SaveAll(false);
        }
        //
        // ---------------------------------------------------------
        // SaveFileAsButtonClickEvent : 
        // ---------------------------------------------------------
        private void SaveFileAsButtonClickEvent(object sender, EventArgs e)
        {
            if (Documents.ActiveDocument != null)
                Documents.ActiveDocument.SaveAs();
        }
        //
        // ---------------------------------------------------------
        public static MainWindow TheMainWindow
        {
            get
            {
                // The first read creates the window and registers it as the plug-in's MainForm.
                // Later reads return the same instance, because closing only hides it.
                if (g_main_window == null)
                {
                    g_main_window = new MainWindow();
                    EditScriptPlugIn.ThePlugIn.MainForm = g_main_window;
                }
                return g_main_window;
            }
        }
        //
        // ---------------------------------------------------------
        public static bool TheMainWindowExists
        {
            // Lets callers check for the window without creating it through TheMainWindow.
            get { return g_main_window != null; }
        }
        //
        // ---------------------------------------------------------
        public DialogShepard WindowServer { get; private set; }
        //
        // ---------------------------------------------------------
        public static int ScreenDpi()
        {
            // This helper and DpiScale, DpiScaleIsOne and ScaleInt below pass straight through to
            // RhinoWindows.Forms.Dpi, so every size in this class follows the same scale rules.
            return RhinoWindows.Forms.Dpi.ScreenDpi();
        }
        //
        // ---------------------------------------------------------
        public static int DpiScale()
        {
            return RhinoWindows.Forms.Dpi.DpiScale();
        }
        //
        // ---------------------------------------------------------
        public static bool DpiScaleIsOne()
        {
            return RhinoWindows.Forms.Dpi.DpiScaleIsOne();
        }
        //
        // ---------------------------------------------------------
        public static int ScaleInt(int x)
        {
            return RhinoWindows.Forms.Dpi.ScaleInt(x);
        }
        //
        // ---------------------------------------------------------
        private static int MulDiv(int number, int numerator, int denominator)
        {
            // Returns -1 when the denominator is zero or the result does not fit in an int.
            if (denominator == 0)
                return -1;

            // XOR of the three values has its sign bit set when an odd number of them are
            // negative, and that is the sign of the result. For example, 10, -3, 4 gives a
            // negative sign.
            int sign = number ^ numerator ^ denominator; // sign of the result
            long absNumber = Math.Abs(number);
            long absNumerator = Math.Abs(numerator);
            long absDenominator = Math.Abs(denominator);
            // Multiplies in long so the product cannot overflow, then adds half the divisor before
            // dividing, which rounds to the nearest value. MulDiv(10, 3, 4): 30 + 2 = 32, and 32 /
            // 4 = 8, which rounds 7.5 up.
            long result = (absNumber * absNumerator + (absDenominator >> 1)) / absDenominator;

            // A rounded result above int.MaxValue, for example from MulDiv(int.MaxValue, 2, 1),
            // returns -1.
            if (result > int.MaxValue)
                return -1;

            // Puts the sign back on the absolute result, so MulDiv(-10, 3, 4) gives -8.
            return (int)(sign < 0 ? -result : result);
        }
        //
        // ---------------------------------------------------------
        // EnableMainwindow : 
        // ---------------------------------------------------------
        public void EnableMainwindow(bool Enable)
        {
            // Turns the toolbar, the editor host and the main menu on or off together. The run
            // handlers turn them off while a script runs in a visible window.
            m_standard_toolbar.Enabled = Enable;
            m_scriptserver_control.Enabled = Enable;
            m_main_menu.Enabled = Enable;
        }
        //
        // ---------------------------------------------------------
        // RunScriptButtonClickEvent : 
        // ---------------------------------------------------------
        private void RunScriptButtonClickEvent(object sender, EventArgs e)
        {
            // Releases Rhino's mouse capture before running, so the script can take input from
            // Rhino.
            RhinoApp.ReleaseMouseCapture();
            // With HideDuringExecution on, the editor is hidden for the run and comes back only if
            // ReturnPromptResult returns true. Otherwise it stays visible but disabled.
            if (PersistentSettings.HideDuringExecution)
            {
                WindowServer.HideShepard();
                m_scriptserver_control.RunScript();                
                // ReturnPromptResult returns false when the user picks HideEditor, and then the
                // window stays hidden after the run.
                if (ReturnPromptResult())
                    WindowServer.ShowShepard();
            }
            else
            {
                // The window is disabled before the run and enabled again as soon as RunScript
                // returns.
                EnableMainwindow(false);
                m_scriptserver_control.RunScript();
                EnableMainwindow(true);
            }
        }
        //
        // ---------------------------------------------------------
        public static bool ReturnPromptResult()
        {
            // When DisplayReturnPrompt is off, the method returns true at once and the caller
            // shows the editor again.
            if (PersistentSettings.DisplayReturnPrompt)
            {
                var gt = new Rhino.Input.Custom.GetOption();
                // UndoScript is added once, before the loop. HideEditor is added again on every
                // pass.
                gt.AddOption("UndoScript");
                while (true)
                {
                    // AcceptNothing lets Enter end the prompt with no option picked. Any result
                    // other than an option, such as Enter or Escape, leaves the loop and returns
                    // true.
                    gt.SetCommandPrompt("RhinoScript completed… Press any key to return to the script editor.");
                    gt.AcceptNothing(true);
                    gt.AddOption("HideEditor");
                    if (gt.Get() != Rhino.Input.GetResult.Option)
                        break;
                    var result = gt.Option().EnglishName;
                    switch (result)
                    {
                        case "UndoScript":
                            // Runs Rhino's Undo with echo on. The loop then prompts again so the
                            // user can still choose how to go back.
                            RhinoApp.RunScript("_Undo", true);
                            // Removes every option, UndoScript included. The next pass adds only
                            // HideEditor, so a run can be undone once from this prompt.
                            gt.ClearCommandOptions();
                            break;
                        case "HideEditor":
                            // Returning false tells the caller to keep the editor hidden.
                            return false;
                    }
                }
                return true;
            }
            return true;
        }
        //
        // ---------------------------------------------------------
        // DebugScriptButtonClickEvent : 
        // ---------------------------------------------------------
        private void DebugScriptButtonClickEvent(object sender, EventArgs e)
        {
            // Same steps as RunScriptButtonClickEvent, with RunDebugScript in place of RunScript.
            RhinoApp.ReleaseMouseCapture();
            if (PersistentSettings.HideDuringExecution)
            {
                WindowServer.HideShepard();
                m_scriptserver_control.RunDebugScript();
                if (ReturnPromptResult())
                    WindowServer.ShowShepard();
            }
            else
            {
                EnableMainwindow(false);
                m_scriptserver_control.RunDebugScript();
                EnableMainwindow(true);
            }
        }
        //
        // ---------------------------------------------------------
        // ClearAllInactiveClickEvent : 
        // ---------------------------------------------------------
        private void ClearAllInactiveClickEvent(object sender, EventArgs e)
        {
            // Every breakpoint handler below does nothing without an active document and walks
            // every line index of its source.
            if (Documents.ActiveDocument == null)
                return;
            for (int i = 0; i < Documents.ActiveDocument.m_source.Lines.Count; i++) {
                // Removes the style only from lines set to LINE_INACTIVE_BP (1). Plain and invalid
                // lines keep theirs.
                if (Documents.ActiveDocument.m_source.LineStyles.GetLineStyle(i) == LINE_INACTIVE_BP)
                    Documents.ActiveDocument.m_source.LineStyles.RemoveLineStyle(i);
            }
        }
        //
        // ---------------------------------------------------------
        // ClearAllInvalidClickEvent : 
        // ---------------------------------------------------------
        private void ClearAllInvalidClickEvent(object sender, EventArgs e)
        {
            if (Documents.ActiveDocument == null)
                return;
            for (int i = 0; i < Documents.ActiveDocument.m_source.Lines.Count; i++) {
                // Removes the style only from lines set to LINE_INVALID_BP (2).
                if (Documents.ActiveDocument.m_source.LineStyles.GetLineStyle(i) == LINE_INVALID_BP)
                    Documents.ActiveDocument.m_source.LineStyles.RemoveLineStyle(i);
            }
        }
        //
        // ---------------------------------------------------------
        // ClearAllClickEvent : 
        // ---------------------------------------------------------
        private void ClearAllClickEvent(object sender, EventArgs e)
        {
            if (Documents.ActiveDocument == null)
                return;
            // Removes the style from every line, whatever its value.
            for (int i = 0; i < Documents.ActiveDocument.m_source.Lines.Count; i++)
                Documents.ActiveDocument.m_source.LineStyles.RemoveLineStyle(i);
        }
        //
        // ---------------------------------------------------------
        // DeactivateAllClickEvent : 
        // ---------------------------------------------------------
        private void DeactivateAllClickEvent(object sender, EventArgs e)
        {
            if (Documents.ActiveDocument == null)
                return;
            for (int i = 0; i < Documents.ActiveDocument.m_source.Lines.Count; i++) {
                // Only lines at LINE_PLAIN (0) become LINE_INACTIVE_BP (1). Invalid lines (2) are
                // left alone.
                if (Documents.ActiveDocument.m_source.LineStyles.GetLineStyle(i) == LINE_PLAIN)
                    Documents.ActiveDocument.m_source.LineStyles.SetLineStyle(i, LINE_INACTIVE_BP);
            }
        }
        //
        // ---------------------------------------------------------
        // ReactivateAllClickEvent : 
        // ---------------------------------------------------------
        private void ReactivateAllClickEvent(object sender, EventArgs e)
        {
            if (Documents.ActiveDocument == null)
                return;
            for (int i = 0; i < Documents.ActiveDocument.m_source.Lines.Count; i++) {
                // The reverse of DeactivateAllClickEvent: lines at 1 go back to 0. For lines
                // styled 0, 1, 2, deactivating gives 1, 1, 2 and reactivating then gives 0, 0, 2,
                // so lines that were inactive before also come back active.
                int attribute = Documents.ActiveDocument.m_source.LineStyles.GetLineStyle(i);
                if (LINE_INACTIVE_BP == attribute)
                    Documents.ActiveDocument.m_source.LineStyles.SetLineStyle(i, LINE_PLAIN);
            }
        }
        //
        // ---------------------------------------------------------
        // ReplaceClickEvent : 
        // ---------------------------------------------------------
        private void ReplaceClickEvent(object sender, EventArgs e)
        {
            m_scriptserver_control.DisplayReplaceDialog();
        }
        //
        // ---------------------------------------------------------
        // GotoLineClickEvent : 
        // ---------------------------------------------------------
        private void GotoLineClickEvent(object sender, EventArgs e)
        {
            m_scriptserver_control.DisplayGotoLineDialog();
        }
        //
        // ---------------------------------------------------------
        // FindNextClickEvent : 
        // ---------------------------------------------------------
        private void FindNextClickEvent(object sender, EventArgs e)
        {
            // Wired to the toolbar Find drop-down. The Edit menu's Find Next has its own handler
            // that calls the same FileServer method.
            m_scriptserver_control.FindNext();
        }

        //
        // ---------------------------------------------------------
        // FindPreviousClickEvent : 
        // ---------------------------------------------------------
        private void FindPreviousClickEvent(object sender, EventArgs e)
        {
            m_scriptserver_control.FindPrevious();
        }
        //
        // ---------------------------------------------------------
        // NewMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void NewMenuItemClickEvent(object sender, EventArgs e)
        {
            Documents.NewDefaultRhinoScript(true);
        }
        //
        // ---------------------------------------------------------
        // OpenMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void OpenMenuItemClickEvent(object sender, EventArgs e)
        {
            Documents.OpenDocument(ScriptLanguage.RhinoScript, this);
        }
        //
        // ---------------------------------------------------------
        // RecentMenuItemDropDownOpeningEvent : 
        // ---------------------------------------------------------
        private void RecentMenuItemDropDownOpeningEvent(object sender, EventArgs e)
        {
            // Rebuilds the recent-file items each time the submenu opens, limited to
            // PersistentSettings.MRUCount entries.
            MRUFileServer.BuildMRUMenuItems(RecentFilesToolStripMenuItem, PersistentSettings.MRUCount);
        }
        //
        // ---------------------------------------------------------
        // EraseMRUMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void EraseMRUMenuItemClickEvent(object sender, EventArgs e)
        {
            int record_count = MRUFileServer.MruRecordCount();
            // With no records there is nothing to erase, so the user sees a notice and no
            // confirmation is asked.
            if (record_count == 0) {
                MessageBox.Show("MRU record list is empty.", "MRU server", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // Only Yes clears the records; No and Cancel both leave them in place.
            if (MessageBox.Show(string.Format("You are about to erase {0} MRU\n(Most Recently Used) records\n\n", record_count) + "Are you sure you want to continue?", "MRU server", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes) {
                MRUFileServer.ClearAllMruRecords();
            }
        }
        //
        // ---------------------------------------------------------
        // CloseMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void CloseMenuItemClickEvent(object sender, EventArgs e)
        {
            ScriptDocument script = Documents.ActiveDocument;
            // Closes the active script through the Documents helper, identified by its Id.
            if (script != null)
                Documents.ScriptCloseEventHelper(script.Id);
        }
        //
        // ---------------------------------------------------------
        // SaveMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void SaveMenuItemClickEvent(object sender, EventArgs e)
        {
            if (Documents.ActiveDocument != null)
                Documents.ActiveDocument.Save();
        }
        //
        // ---------------------------------------------------------
        // SaveAllMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void SaveAllMenuItemClickEvent(object sender, EventArgs e)
        {
            Documents.SaveAll(false);
        }
        //
        // ---------------------------------------------------------
        // SaveAsMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void SaveAsMenuItemClickEvent(object sender, EventArgs e)
        {
            if (Documents.ActiveDocument != null)
                Documents.ActiveDocument.SaveAs();
        }
        //
        // ---------------------------------------------------------
        // ExportMenuItemClickEvent : 
        // ---------------------------------------------------------
        //ReSharper disable InconsistentNaming
        private void ExportMenuItemClickEvent(object sender, EventArgs e)
        //ReSharper restore InconsistentNaming
        {
            // Without an active document there is nothing to export.
            ScriptDocument script = Documents.ActiveDocument;
            if (script == null)
                return;
            using SaveFileDialog dialogue = new SaveFileDialog
            {
                Title = "Export the script source"
            };
            // A saved script fills the dialog with its own name (without extension) and folder. A
            // script with no path leaves the dialog's defaults.
            string file_path = script.FullPath;
            if (!string.IsNullOrEmpty(file_path)) {
                dialogue.FileName = System.IO.Path.GetFileNameWithoutExtension(file_path);
                dialogue.InitialDirectory = System.IO.Path.GetDirectoryName(file_path);
            }
            // The four filter entries match the four branches below. The format is chosen from how
            // the chosen file name ends, not from the filter index.
            dialogue.Filter = "Hypertext Markup file (*.html)|*.html;*.htm" + "|Rich Text Format file (*.rtf)|*.rtf" + "|eXtensible Markup Language (*.xml)|*.xml" + "|Unicode Plain Text file (*.txt)|*.txt";
            if (dialogue.ShowDialog() == DialogResult.OK) {
                QWhale.Editor.TextSource.IStringExport exporter = null;
                // Both .html and .htm endings pick the HTML exporter; .rtf and .xml pick their
                // own.
                if (dialogue.FileName.EndsWith("html") || dialogue.FileName.EndsWith("htm")) {
                    exporter = new HtmlExport();
                } else if (dialogue.FileName.EndsWith("rtf")) {
                    exporter = new RtfExport();
                } else if (dialogue.FileName.EndsWith("xml")) {
                    exporter = new XmlExport();
                } else if (dialogue.FileName.EndsWith("txt")) {
                    // noop
                } else {
                    MessageBox.Show("unknown file format specified:\n" + dialogue.FileName, "uanble to export");
                    return;
                }
                // The .txt branch leaves exporter null, and that selects the plain-text save
                // below.
                if (exporter == null) {
                    // Encoding.Unicode writes UTF-16 little-endian text.
                    m_scriptserver_control.TextEditor.SaveFile(dialogue.FileName, System.Text.Encoding.Unicode);
                } else {
                    // The exporter decides the output markup for the HTML, RTF and XML choices.
                    m_scriptserver_control.TextEditor.SaveFile(dialogue.FileName, exporter);
                }
            }
        }
        //
        // ---------------------------------------------------------
        // PrintSetupMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void PrintSetupMenuItemClickEvent(object sender, EventArgs e)
        {
            try {
                // Any exception from the page setup dialog is caught and shown in a message box
                // instead of reaching Rhino.
                m_scriptserver_control.TextEditor.Printing.ExecutePageSetupDialog();
            } catch (Exception ex) {
                MessageBox.Show("Printer setup failed with the following error:\n" + ex.Message, "Script printing", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        //
        // ---------------------------------------------------------
        // PrintPreviewMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void PrintPreviewMenuItemClickEvent(object sender, EventArgs e)
        {
            try {
                // Errors from the preview dialog are shown in a message box, as in the other two
                // print handlers.
                m_scriptserver_control.TextEditor.Printing.ExecutePrintPreviewDialog();
            } catch (Exception ex) {
                MessageBox.Show("Print preview failed with the following error:\n" + ex.Message, "Script printing", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        //
        // ---------------------------------------------------------
        // PrintMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void PrintMenuItemClickEvent(object sender, EventArgs e)
        {
            try {
                // Errors from printing are shown in a message box with the exception text.
                m_scriptserver_control.TextEditor.Printing.Print();
            } catch (Exception ex) {
                MessageBox.Show("Printing failed with the following error:\n" + ex.Message, "Script printing", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        //
        // ---------------------------------------------------------
        // ExitMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void ExitMenuItemClickEvent(object sender, EventArgs e)
        {
            // Close raises FormClosing, so this exits through MainWindowClosingEvent, which hides
            // the window rather than closing it.
            Close();
        }
        //
        // ---------------------------------------------------------
        // UndoMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void UndoMenuItemClickEvent(object sender, EventArgs e)
        {
            // Undo and Redo go through the FileServer, while the clipboard commands below act on
            // its editor's Selection directly.
            m_scriptserver_control.Undo();
        }
        //
        // ---------------------------------------------------------
        // RedoMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void RedoMenuItemClickEvent(object sender, EventArgs e)
        {
            m_scriptserver_control.Redo();
        }
        //
        // ---------------------------------------------------------
        // CutMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void CutMenuItemClickEvent(object sender, EventArgs e)
        {
            m_scriptserver_control.TextEditor.Selection.Cut();
        }
        //
        // ---------------------------------------------------------
        // CopyMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void CopyMenuItemClickEvent(object sender, EventArgs e)
        {
            m_scriptserver_control.TextEditor.Selection.Copy();
        }
        //
        // ---------------------------------------------------------
        // PasteMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void PasteMenuItemClickEvent(object sender, EventArgs e)
        {
            m_scriptserver_control.TextEditor.Selection.Paste();
        }
        //
        // ---------------------------------------------------------
        // DeleteMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void DeleteMenuItemClickEvent(object sender, EventArgs e)
        {
            m_scriptserver_control.TextEditor.Selection.Delete();
        }
        //
        // ---------------------------------------------------------
        // SelectAllMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void SelectAllMenuItemClickEvent(object sender, EventArgs e)
        {
            m_scriptserver_control.TextEditor.Selection.SelectAll();
        }
        //
        // ---------------------------------------------------------
        // SelectNoneMenuItemClickEvent : 
        // ---------------------------------------------------------
        //ReSharper disable InconsistentNaming
        private void SelectNoneMenuItemClickEvent(object sender, EventArgs e)
        //ReSharper restore InconsistentNaming
        {
            // Setting the length to zero clears the selection without moving the start position.
            m_scriptserver_control.TextEditor.Selection.SelectionLength = 0;
        }
        //
        // ---------------------------------------------------------
        private SyntaxEdit ActiveEditor
        {
            // Returns the temporary editor if one is set, otherwise the FileServer's editor.
            get { return m_active_editor ?? m_scriptserver_control.TextEditor; }
        }
        //
        // ---------------------------------------------------------
        // IndentBlockMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void IndentBlockMenuItemClickEvent(object sender, EventArgs e)
        {
            // Indent, unindent, comment, uncomment and the case commands go through ActiveEditor,
            // so they act on a temporary editor while one is set. Tabify, untabify and the
            // clipboard commands always use the FileServer's editor.
            ActiveEditor.Selection.Indent();
        }
        //
        // ---------------------------------------------------------
        // UnindentBlockMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void UnindentBlockMenuItemClickEvent(object sender, EventArgs e)
        {
            ActiveEditor.Selection.UnIndent();
        }
        //
        // ---------------------------------------------------------
        // CommentMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void CommentMenuItemClickEvent(object sender, EventArgs e)
        {
            ActiveEditor.Selection.CommentSelection();
        }
        //
        // ---------------------------------------------------------
        // UncommentMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void UncommentMenuItemClickEvent(object sender, EventArgs e)
        {
            ActiveEditor.Selection.UncommentSelection();
        }
        //
        // ---------------------------------------------------------
        // ToLowerCaseMenuItemClickEvent : 
        // ---------------------------------------------------------
        //ReSharper disable InconsistentNaming
        private void ToLowerCaseMenuItemClickEvent(object sender, EventArgs e)
        //ReSharper restore InconsistentNaming
        {
            ActiveEditor.Selection.LowerCase();
        }
        //
        // ---------------------------------------------------------
        // ToUpperCaseMenuItemClickEvent : 
        // ---------------------------------------------------------
        //ReSharper disable InconsistentNaming
        private void ToUpperCaseMenuItemClickEvent(object sender, EventArgs e)
        //ReSharper restore InconsistentNaming
        {
            ActiveEditor.Selection.UpperCase();
        }
        //
        // ---------------------------------------------------------
        // ToPascalCaseMenuItemClickEvent : 
        // ---------------------------------------------------------
        //ReSharper disable InconsistentNaming
        private void ToPascalCaseMenuItemClickEvent(object sender, EventArgs e)
        //ReSharper restore InconsistentNaming
        {
            ActiveEditor.Selection.Capitalize();
        }
        //
        // ---------------------------------------------------------
        // RemoveLeadingSpacesMenuItemClickEvent : 
        // ---------------------------------------------------------
        //ReSharper disable InconsistentNaming
        private void RemoveLeadingSpacesMenuItemClickEvent(object sender, EventArgs e)
        //ReSharper restore InconsistentNaming
        {
            // Leading and trailing whitespace removal is done by the FileServer, not by the
            // editor's Selection.
            m_scriptserver_control.RemoveLeadingWhiteSpace();
        }
        //
        // ---------------------------------------------------------
        // RemoveTrailingSpacesMenuItemClickEvent : 
        // ---------------------------------------------------------
        //ReSharper disable InconsistentNaming
        private void RemoveTrailingSpacesMenuItemClickEvent(object sender, EventArgs e)
        //ReSharper restore InconsistentNaming
        {
            m_scriptserver_control.RemoveTrailingWhiteSpace();
        }
        //
        // ---------------------------------------------------------
        // ConvertSpacesToTabsMenuItemClickEvent : 
        // ---------------------------------------------------------
        //ReSharper disable InconsistentNaming
        private void ConvertSpacesToTabsMenuItemClickEvent(object sender, EventArgs e)
        //ReSharper restore InconsistentNaming
        {
            // Always acts on the FileServer's editor, even while a temporary editor is set.
            m_scriptserver_control.TextEditor.Selection.Tabify();
        }
        //
        // ---------------------------------------------------------
        // ConvertTabsToSpacesMenuItemClickEvent : 
        // ---------------------------------------------------------
        //ReSharper disable InconsistentNaming
        private void ConvertTabsToSpacesMenuItemClickEvent(object sender, EventArgs e)
        //ReSharper restore InconsistentNaming
        {
            m_scriptserver_control.TextEditor.Selection.UnTabify();
        }
        //
        // ---------------------------------------------------------
        // ReformatDocumentMenuItemClickEvent : 
        // ---------------------------------------------------------
        //ReSharper disable InconsistentNaming
        private void ReformatDocumentMenuItemClickEvent(object sender, EventArgs e)
        //ReSharper restore InconsistentNaming
        {
            m_scriptserver_control.ReformatActiveFile();
        }
        //
        // ---------------------------------------------------------
        // FindMenuItemClickEvent : 
        // ---------------------------------------------------------
        //ReSharper disable InconsistentNaming
        private void FindMenuItemClickEvent(object sender, EventArgs e)
        //ReSharper restore InconsistentNaming
        {
            // The Edit menu's Find opens the editor's own search dialog, while the toolbar Find
            // button calls the FileServer's DisplayFindDialog.
            m_scriptserver_control.TextEditor.DisplaySearchDialog();
        }
        //
        // ---------------------------------------------------------
        // FindNextMenuItemClickEvent : 
        // ---------------------------------------------------------
        //ReSharper disable InconsistentNaming
        private void FindNextMenuItemClickEvent(object sender, EventArgs e)
        //ReSharper restore InconsistentNaming
        {
            m_scriptserver_control.FindNext();
        }
        //
        // ---------------------------------------------------------
        // FindPreviousMenuItemClickEvent : 
        // ---------------------------------------------------------
        //ReSharper disable InconsistentNaming
        private void FindPreviousMenuItemClickEvent(object sender, EventArgs e)
        //ReSharper restore InconsistentNaming
        {
            m_scriptserver_control.FindPrevious();
        }
        //
        // ---------------------------------------------------------
        // ReplaceMenuItemClickEvent : 
        // ---------------------------------------------------------
        //ReSharper disable InconsistentNaming
        private void ReplaceMenuItemClickEvent(object sender, EventArgs e)
        //ReSharper restore InconsistentNaming
        {
            m_scriptserver_control.DisplayReplaceDialog();
        }
        //
        // ---------------------------------------------------------
        // GotoLineMenuItemClickEvent : 
        // ---------------------------------------------------------
        //ReSharper disable InconsistentNaming
        private void GotoLineMenuItemClickEvent(object sender, EventArgs e)
        //ReSharper restore InconsistentNaming
        {
            m_scriptserver_control.DisplayGotoLineDialog();
        }
        //
        // ---------------------------------------------------------
        // ToggleAllOutliningMenuItemClickEvent : 
        // ---------------------------------------------------------
        //ReSharper disable InconsistentNaming
        private void ToggleAllOutliningMenuItemClickEvent(object sender, EventArgs e)
        //ReSharper restore InconsistentNaming
        {
            // Switches the expanded or collapsed state of the outlining in the FileServer's
            // editor.
            m_scriptserver_control.TextEditor.Outlining.ToggleOutlining();
        }
        //
        // ---------------------------------------------------------
        // StopOutliningMenuItemClickEvent : 
        // ---------------------------------------------------------
        //ReSharper disable InconsistentNaming
        private void StopOutliningMenuItemClickEvent(object sender, EventArgs e)
        //ReSharper restore InconsistentNaming
        {
            // Stop Outlining expands every region fully instead of turning outlining off; the Code
            // Blocks item sets AllowOutlining.
            m_scriptserver_control.TextEditor.Outlining.FullExpand();
        }
        //
        // ---------------------------------------------------------
        // CollapseToDefinitionsMenuItemClickEvent : 
        // ---------------------------------------------------------
        //ReSharper disable InconsistentNaming
        private void CollapseToDefinitionsMenuItemClickEvent(object sender, EventArgs e)
        //ReSharper restore InconsistentNaming
        {
            // Collapses the outlining down to the definitions in the FileServer's editor.
            m_scriptserver_control.TextEditor.Outlining.CollapseToDefinitions();
        }
        //
        // ---------------------------------------------------------
        // ViewMenuItemDropDownOpeningEvent : 
        // ---------------------------------------------------------
        private void ViewMenuItemDropDownOpeningEvent(object sender, EventArgs e)
        {
            // Check marks are read from live state each time the View menu opens, so they reflect
            // changes made elsewhere, such as in the options dialog.
            LinkToRhinoToolStripMenuItem.Checked = PersistentSettings.LinkToRhinoMainWnd;
            HideDuringExecutionToolStripMenuItem.Checked = PersistentSettings.HideDuringExecution;
            ToolbarsToolStripMenuItem.Checked = m_standard_toolbar.Visible;
            // Checked while the DialogShepard has a tool window under the name "Constant Browser".
            ConstantTableToolStripMenuItem.Checked = WindowServer.IsSheep("Constant Browser");
            // Checked while the docked method browser panel is open.
            MethodBrowserToolStripMenuItem.Checked = !m_docked_content.Closed;

            SeparatorOptions separator_options = m_scriptserver_control.TextEditor.LineSeparator.Options;
            // Checked when the Content flag is set in the separator options;
            // SeparatorsMenuItemClickEvent toggles that same flag.
            ProcedureSeperatorsToolStripMenuItem.Checked = (separator_options & SeparatorOptions.Content) == SeparatorOptions.Content;

            GutterOptions gutter_options = m_scriptserver_control.TextEditor.Gutter.Options;
            // Line Numbers is checked when PaintLineNumbers is set in the gutter options.
            // LineNumbersMenuItemClickEvent toggles that same flag.
            LineNumbersToolStripMenuItem.Checked = (gutter_options & GutterOptions.PaintLineNumbers) == GutterOptions.PaintLineNumbers;

            // The Code Blocks mark follows whether the editor allows outlining.
            CodeBlocksToolStripMenuItem.Checked = m_scriptserver_control.TextEditor.Outlining.AllowOutlining;
            WhiteSpaceToolStripMenuItem.Checked = m_scriptserver_control.TextEditor.WhiteSpace.Visible;
        }
        //
        // ---------------------------------------------------------
        // ColoursMenuItemDropDownOpeningEvent : 
        // ---------------------------------------------------------
        //ReSharper disable InconsistentNaming
        private void ColoursMenuItemDropDownOpeningEvent(object sender, EventArgs e)
        //ReSharper restore InconsistentNaming
        {
            // Each colour item gets a new swatch from the current colour every time the submenu
            // opens, so changes made elsewhere show up.
            DefaultColourToolStripMenuItem.Image = CreateMenuIconColourTag(GetHighlighterColor(HighlightType.Default));
            KeywordColourToolStripMenuItem.Image = CreateMenuIconColourTag(GetHighlighterColor(HighlightType.Keywords));
            DirectiveColourToolStripMenuItem.Image = CreateMenuIconColourTag(GetHighlighterColor(HighlightType.Directives));
            StringColourToolStripMenuItem.Image = CreateMenuIconColourTag(GetHighlighterColor(HighlightType.StringLiterals));
            NumericColourToolStripMenuItem.Image = CreateMenuIconColourTag(GetHighlighterColor(HighlightType.NumericLiterals));
            CommentColourToolStripMenuItem.Image = CreateMenuIconColourTag(GetHighlighterColor(HighlightType.Comments));
            WhitespaceColourToolStripMenuItem.Image = CreateMenuIconColourTag(GetHighlighterColor(HighlightType.Whitespace));
            BackgroundColourToolStripMenuItem.Image = CreateMenuIconColourTag(GetHighlighterColor(HighlightType.Background));
        }
        //
        // ---------------------------------------------------------
        // CreateMenuIconColourTag : 
        // ---------------------------------------------------------
        public static Bitmap CreateMenuIconColourTag(Color iColour)
        {
            // Draws a black square with the colour inside. At a scale of one: a 16 by 16 black
            // fill, then the colour in a 12 by 12 square at (2, 2).
            int size = ScaleInt(16);
            Bitmap mapout = new Bitmap(size, size, PixelFormat.Format32bppArgb);
            using Graphics image = Graphics.FromImage(mapout);
            Rectangle rectOutter = new Rectangle(0, 0, size, size);
            image.FillRectangle(Brushes.Black, rectOutter); //Outter Rectangle
            int gap = ScaleInt(2);
            // Inflating by minus gap moves each edge inward by gap, so the black border is gap
            // pixels wide on every side.
            rectOutter.Inflate(new Size(-gap, -gap));
            using (SolidBrush middle = new SolidBrush(iColour)) image.FillRectangle(middle, rectOutter); //Middle Rectangle
            // The Graphics object is disposed by the using declaration; the bitmap goes to the
            // caller, who keeps it as a menu image.
            return mapout;
        }
        //
        // ---------------------------------------------------------
        // HighlightTypeString : 
        // ---------------------------------------------------------
        public static string HighlightTypeString(HighlightType type)
        {
            // Maps a HighlightType to the upper-case name its lexer style is matched against.
            // Whitespace and Background fall to "NONE".
            switch (type) {
                case HighlightType.Default:
                    return "IDENTS";
                case HighlightType.Keywords:
                    return "RESWORDS";
                case HighlightType.Directives:
                    return "DIRECTIVES";
                case HighlightType.StringLiterals:
                    return "STRINGS";
                case HighlightType.NumericLiterals:
                    return "NUMBERS";
                case HighlightType.Comments:
                    return "COMMENTS";
                case HighlightType.Hyperlinks:
                    return "HYPERTEXT";
                default:
                    return "NONE";
            }
        }
        //
        // ---------------------------------------------------------
        // GetHighlighterColor : 
        // ---------------------------------------------------------
        public Color GetHighlighterColor(HighlightType type)
        {
            // The whitespace colour comes from the editor itself, not from the lexer scheme.
            if (type == HighlightType.Whitespace) {
                return m_scriptserver_control.TextEditor.WhiteSpace.SymbolColor;
            }
            // The background colour comes from the stored setting, not from the editor's current
            // BackColor.
            if (type == HighlightType.Background) {
                return PersistentSettings.Editor_BackColor;
            }
            VbScriptParser parser = m_scriptserver_control.CurrentParser;
            string type_string = HighlightTypeString(type);
            // Names are compared after ToUpperInvariant, so a style named "Strings" matches
            // "STRINGS". The first match wins.
            foreach (ILexStyle style in ((ILexer)parser).Scheme.Styles) {
                if (style.Name.ToUpperInvariant() == type_string) {
                    return style.ForeColor;
                }
            }
            // When no style name matches, Transparent is returned.
            return Color.Transparent;
        }
        //
        // ---------------------------------------------------------
        // SetHighlighterColor : 
        // ---------------------------------------------------------
        public void SetHighlighterColor(HighlightType type, Color c)
        {
            if (type == HighlightType.Whitespace) {
                // Applies the whitespace colour to the editor and stores it under
                // "Editor.WhiteSpace.SymbolColor".
                m_scriptserver_control.TextEditor.WhiteSpace.SymbolColor = c;
                EditScriptPlugIn.ThePlugIn.Settings.SetColor("Editor.WhiteSpace.SymbolColor", c);
                return;
            }
            if (type == HighlightType.Background) {
                // The editor shows the new background only while a document is active. With none
                // it shows SystemColors.Control, but the chosen colour is still saved below.
                if (Documents.ActiveDocument != null) {
                    ((Control)m_scriptserver_control.TextEditor).BackColor = c;
                } else {
                    ((Control)m_scriptserver_control.TextEditor).BackColor = SystemColors.Control;
                }
                EditScriptPlugIn.ThePlugIn.Settings.SetColor("Editor.BackColor", c);
                return;
            }
            // Other types change the ForeColor of the first lexer style whose upper-case name
            // matches. If no style matches, nothing is changed or saved.
            VbScriptParser parser = m_scriptserver_control.CurrentParser;
            string type_string = HighlightTypeString(type);
            foreach (ILexStyle style in ((ILexer)parser).Scheme.Styles) {
                if (style.Name.ToUpperInvariant() != type_string) {
                    continue;
                }
                style.ForeColor = c;
                // The key uses the style's own spelling, so a style named "Strings" is saved as
                // "Editor.Lexer.Strings.ForeColor".
                EditScriptPlugIn.ThePlugIn.Settings.SetColor(string.Format("Editor.Lexer.{0}.ForeColor", style.Name), c);
                // Stops at the first match, as GetHighlighterColor does, so both methods read and
                // write the same style.
                break;
            }
        }
        //
        // ---------------------------------------------------------
        // LinkToRhinoMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void LinkToRhinoMenuItemClickEvent(object sender, EventArgs e)
        {
            PersistentSettings.LinkToRhinoMainWnd = !PersistentSettings.LinkToRhinoMainWnd;
            // The window is hidden and shown again right after the flag flips. Unlinked, it keeps
            // its owner until the next start, which shows it with none: under Mono, clearing the
            // owner of a shown window moves it out of sight.
            WindowServer.HideShepard();
            WindowServer.ShowShepard();
        }
        //
        // ---------------------------------------------------------
        // HideDuringExecutionMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void HideDuringExecutionMenuItemClickEvent(object sender, EventArgs e)
        {
            // Flips the setting that the run, debug and run-selected handlers read at the start of
            // each run.
            PersistentSettings.HideDuringExecution = !PersistentSettings.HideDuringExecution;
        }
        //
        // ---------------------------------------------------------
        // ToolbarsMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void ToolbarsMenuItemClickEvent(object sender, EventArgs e)
        {
            // Changes visibility only; ViewMenuItemDropDownOpening reads it back for the check
            // mark.
            m_standard_toolbar.Visible = !m_standard_toolbar.Visible;
        }
        //
        // ---------------------------------------------------------
        // MethodBrowserMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void MethodBrowserMenuItemClickEvent(object sender, EventArgs e)
        {
            // Opens or closes the docked method browser. The state is saved when the window
            // closes.
            m_docked_content.Closed = !m_docked_content.Closed;
        }
        //
        // ---------------------------------------------------------
        // WhiteSpaceMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void WhiteSpaceMenuItemClickEvent(object sender, EventArgs e)
        {
            // Flips whitespace display and stores the new value under "Editor.WhiteSpace.Visible".
            m_scriptserver_control.TextEditor.WhiteSpace.Visible = !m_scriptserver_control.TextEditor.WhiteSpace.Visible;
            EditScriptPlugIn.ThePlugIn.Settings.SetBool("Editor.WhiteSpace.Visible", m_scriptserver_control.TextEditor.WhiteSpace.Visible);
        }
        //
        // ---------------------------------------------------------
        // SeparatorsMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void SeparatorsMenuItemClickEvent(object sender, EventArgs e)
        {
            SeparatorOptions options = m_scriptserver_control.TextEditor.LineSeparator.Options;
            // Flips only the Content flag and keeps the other separator flags.
            if ((options & SeparatorOptions.Content) == SeparatorOptions.Content) {
                options &= ~SeparatorOptions.Content;
            } else {
                options |= SeparatorOptions.Content;
            }
            m_scriptserver_control.TextEditor.LineSeparator.Options = options;
            // Stores the options in the enum's text form from string.Format under
            // "Editor.LineSeparator.Options".
            EditScriptPlugIn.ThePlugIn.Settings.SetString("Editor.LineSeparator.Options", string.Format("{0}", m_scriptserver_control.TextEditor.LineSeparator.Options));
        }
        //
        // ---------------------------------------------------------
        // CodeBlocksMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void CodeBlocksMenuItemClickEvent(object sender, EventArgs e)
        {
            // Flips outlining and stores the new value under "Editor.Outlining.AllowOutlining".
            m_scriptserver_control.TextEditor.Outlining.AllowOutlining = !m_scriptserver_control.TextEditor.Outlining.AllowOutlining;
            EditScriptPlugIn.ThePlugIn.Settings.SetBool("Editor.Outlining.AllowOutlining", m_scriptserver_control.TextEditor.Outlining.AllowOutlining);
        }
        //
        // ---------------------------------------------------------
        // LineNumbersMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void LineNumbersMenuItemClickEvent(object sender, EventArgs e)
        {
            GutterOptions options = m_scriptserver_control.TextEditor.Gutter.Options;
            // Flips only PaintLineNumbers and keeps the other gutter flags. The result is stored in
            // the enum's text form.
            if ((options & GutterOptions.PaintLineNumbers) == GutterOptions.PaintLineNumbers) {
                options &= ~GutterOptions.PaintLineNumbers;
            } else {
                options |= GutterOptions.PaintLineNumbers;
            }
            m_scriptserver_control.TextEditor.Gutter.Options = options;
            EditScriptPlugIn.ThePlugIn.Settings.SetString("Editor.Gutter.Options", string.Format("{0}", m_scriptserver_control.TextEditor.Gutter.Options));
        }
        //
        // ---------------------------------------------------------
        // ClearAllMarkersMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void ClearAllMarkersMenuItemClickEvent(object sender, EventArgs e)
        {
            // Removes the search markers that the FileServer has placed in the editor.
            m_scriptserver_control.ClearAllSearchMarkers();
        }
        //
        // ---------------------------------------------------------
        // DefaultColourMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void DefaultColourMenuItemClickEvent(object sender, EventArgs e)
        {
            // Each colour item passes its dialog title and HighlightType to
            // HighlighterColorPrompt, which does the work.
            HighlighterColorPrompt("Default color", HighlightType.Default);
        }
        //
        // ---------------------------------------------------------
        // KeywordColourMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void KeywordColourMenuItemClickEvent(object sender, EventArgs e)
        {
            HighlighterColorPrompt("Keyword color", HighlightType.Keywords);
        }
        //
        // ---------------------------------------------------------
        // DirectiveColourMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void DirectiveColourMenuItemClickEvent(object sender, EventArgs e)
        {
            HighlighterColorPrompt("Directive color", HighlightType.Directives);
        }
        //
        // ---------------------------------------------------------
        // StringColourMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void StringColourMenuItemClickEvent(object sender, EventArgs e)
        {
            HighlighterColorPrompt("String literal color", HighlightType.StringLiterals);
        }
        //
        // ---------------------------------------------------------
        // NumericColourMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void NumericColourMenuItemClickEvent(object sender, EventArgs e)
        {
            HighlighterColorPrompt("Numeric literal color", HighlightType.NumericLiterals);
        }
        //
        // ---------------------------------------------------------
        // HyperlinkMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void HyperlinkMenuItemClickEvent(object sender, EventArgs e)
        {
            HighlighterColorPrompt("Hyperlink color", HighlightType.Hyperlinks);
        }
        //
        // ---------------------------------------------------------
        // CommentColourMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void CommentColourMenuItemClickEvent(object sender, EventArgs e)
        {
            HighlighterColorPrompt("Comment color", HighlightType.Comments);
        }
        //
        // ---------------------------------------------------------
        // WhitespaceColourMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void WhitespaceColourMenuItemClickEvent(object sender, EventArgs e)
        {
            HighlighterColorPrompt("Whitespace color", HighlightType.Whitespace);
        }
        //
        // ---------------------------------------------------------
        // HighlighterColorPrompt : 
        // ---------------------------------------------------------
        private void HighlighterColorPrompt(string iPrompt, HighlightType iType)
        {
            // The dialog opens on the current colour. A type with no matching lexer style starts
            // from Transparent.
            Color color = GetHighlighterColor(iType);
            // ShowColorDialog updates color through the ref argument and returns true only when
            // the user accepts. A cancel changes nothing.
            if (Rhino.UI.Dialogs.ShowColorDialog(ref color, true, iPrompt)) {
                // Applies and saves the colour, then refreshes the editor so the new colour is
                // drawn at once.
                SetHighlighterColor(iType, color);
                ((Control)m_scriptserver_control.TextEditor).Refresh();
            }
        }
        //
        // ---------------------------------------------------------
        // BackgroundColourMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void BackgroundColourMenuItemClickEvent(object sender, EventArgs e)
        {
            HighlighterColorPrompt("Background color", HighlightType.Background);
        }
        //
        // ---------------------------------------------------------
        // ResetToDefaultsMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void ResetToDefaultsMenuItemClickEvent(object sender, EventArgs e)
        {
            // Sets eight of the nine types to fixed system or literal colours, and each one is
            // saved through SetHighlighterColor. Hyperlinks keeps its current colour.
            SetHighlighterColor(HighlightType.Background, SystemColors.Window);
            SetHighlighterColor(HighlightType.Default, SystemColors.WindowText);
            SetHighlighterColor(HighlightType.NumericLiterals, SystemColors.Highlight);
            SetHighlighterColor(HighlightType.Keywords, SystemColors.HotTrack);
            SetHighlighterColor(HighlightType.Directives, SystemColors.HotTrack);
            SetHighlighterColor(HighlightType.Whitespace, SystemColors.Control);
            SetHighlighterColor(HighlightType.StringLiterals, Color.FromArgb(128, 0, 0));
            SetHighlighterColor(HighlightType.Comments, Color.FromArgb(0, 125, 0));
            ((Control)m_scriptserver_control.TextEditor).Refresh();
        }
        //
        // ---------------------------------------------------------
        // RunMenuItemClickEvent : 
        // ---------------------------------------------------------
        //ReSharper disable InconsistentNaming
        private void RunMenuItemClickEvent(object sender, EventArgs e)
        //ReSharper restore InconsistentNaming
        {
            // Routes the Source menu's Run through the toolbar handler; that handler does not use
            // sender.
            RunScriptButtonClickEvent(btnRunScriptNew, e);
        }
        //
        // ---------------------------------------------------------
        // DebugMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void DebugMenuItemClickEvent(object sender, EventArgs e)
        {
            // Routes the Source menu's Debug through the toolbar debug handler.
            DebugScriptButtonClickEvent(debugScriptToolStripMenuItem, e);
        }
        //
        // ---------------------------------------------------------
        // ToggleBreakpointMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void ToggleBreakpointMenuItemClickEvent(object sender, EventArgs e)
        {
            // PerformButtonClick raises the split button's ButtonClick, which reaches
            // btnToggleBreakPoint_ButtonClick.
            btnToggleBreakPoint.PerformButtonClick();
        }
        //
        // ---------------------------------------------------------
        // ClearAllBreakpointsMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void ClearAllBreakpointsMenuItemClickEvent(object sender, EventArgs e)
        {
            // This handler and the three below click the matching toolbar drop-down items, so the
            // breakpoint logic lives only in those items' handlers.
            ClearAllToolStripMenuItem.PerformClick();
        }
        //
        // ---------------------------------------------------------
        // ClearInactiveBreakpointsMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void ClearInactiveBreakpointsMenuItemClickEvent(object sender, EventArgs e)
        {
            ClearAllInactiveToolStripMenuItem.PerformClick();
        }
        //
        // ---------------------------------------------------------
        // ClearInvalidBreakpointsMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void ClearInvalidBreakpointsMenuItemClickEvent(object sender, EventArgs e)
        {
            ClearAllInvalidToolStripMenuItem.PerformClick();
        }
        //
        // ---------------------------------------------------------
        // DeactivateBreakpointsMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void DeactivateBreakpointsMenuItemClickEvent(object sender, EventArgs e)
        {
            DeactivateAllToolStripMenuItem.PerformClick();
        }
        //
        // ---------------------------------------------------------
        // ReactivateBreakpointsMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void ReactivateBreakpointsMenuItemClickEvent(object sender, EventArgs e)
        {
            ReactivateAllToolStripMenuItem.PerformClick();
        }

        //
        // ---------------------------------------------------------
        // SetTemporaryActiveEditor : 
        // ---------------------------------------------------------
        public void SetTemporaryActiveEditor(SyntaxEdit editor)
        {
            // Until it is cleared, the Selection commands that go through ActiveEditor act on this
            // editor instead of the FileServer's.
            m_active_editor = editor;
        }

        //
        // ---------------------------------------------------------
        // OptionsMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void OptionsMenuItemClickEvent(object sender, EventArgs e)
        {
            using OptionsServer options_server = new OptionsServer();
            // Modal: the lines below run only after the options dialog closes.
            options_server.ShowDialog(this);
            // Clears any temporary editor so the Selection commands go back to the FileServer's
            // editor.
            m_active_editor = null;
            // Re-reads the persisted flags into the check marks, since the dialog may have changed
            // them.
            MainWindow.TheMainWindow.FixMenu();
        }
        //
        // ---------------------------------------------------------
        // ConstantTableMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void ConstantTableMenuItemClickEvent(object sender, EventArgs e)
        {
            // Acts as a toggle: if a window named "Constant Browser" is open it is closed,
            // otherwise a new browser is added.
            if (WindowServer.IsSheep("Constant Browser")) {
                WindowServer.SlaughterSheep("Constant Browser");
                return;
            }
            WindowServer.AddSheep(new ConstantBrowser());
        }
        //
        // ---------------------------------------------------------
        // RhinoScriptHelpMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void RhinoScriptHelpMenuItemClickEvent(object sender, EventArgs e)
        {
            try {
                // Any failure, whether finding the help file or opening it, is silently ignored.
                string path_name = PersistentSettings.FindDefaultRhinoScriptHelpFile();
                Help.ShowHelp(m_scriptserver_control, path_name);
            } catch {
            }
        }
        //
        // ---------------------------------------------------------
        // OnLineHelpMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void OnLineHelpMenuItemClickEvent(object sender, EventArgs e)
        {
            try {
                // A failure to start the link is silently ignored, as in the other online help
                // handlers.
                Process.Start("https://developer.example/guides/scripting/");
            } catch {
            }
        }
        //
        // ---------------------------------------------------------
        // OnLineSamplesMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void OnLineSamplesMenuItemClickEvent(object sender, EventArgs e)
        {
            try {
                Process.Start("https://samples.example/scripting");
            } catch {
            }
        }
        //
        // ---------------------------------------------------------
        // RhinoScript101MenuItemClickEvent : 
        // ---------------------------------------------------------
        private void RhinoScript101MenuItemClickEvent(object sender, EventArgs e)
        {
            try {
                Process.Start("https://learn.example/scripting101");
            } catch {
            }
        }
        //
        // ---------------------------------------------------------
        // FindInFilesMenuItemClickEvent : 
        // ---------------------------------------------------------
        private void FindInFilesMenuItemClickEvent(object sender, EventArgs e)
        {
            // Only opens the results window. If one named "Find Results" is already there, nothing
            // happens; it is not closed.
            if (WindowServer.IsSheep("Find Results"))
                return;
            WindowServer.AddSheep(new FindInFilesResults());
        }
        //
        // ---------------------------------------------------------
        // RunSelectedEvent : 
        // ---------------------------------------------------------
        //ReSharper disable InconsistentNaming
        private void RunSelectedEvent(object sender, EventArgs e)
        //ReSharper restore InconsistentNaming
        {
            // Widens the selection to whole lines and runs that text.
            ISelection selection = m_scriptserver_control.TextEditor.Selection;
            string script_content = ((Control)m_scriptserver_control.TextEditor).Text;
            int selection_start = selection.SelectionStart;
            // A start at 0 or at the end of the text is left as it is. Otherwise the start moves
            // to just after the previous newline, which is the start of its line.
            if (selection_start > 0 && selection_start < script_content.Length) {
                int new_line_index = script_content.LastIndexOf('\n', selection_start);
                if (new_line_index != -1 && new_line_index < selection_start) {
                    selection_start = new_line_index + 1;
                }
            }
            // The end is the index of the last selected character, taken from the selection's
            // original start.
            int selection_end = selection.SelectionStart + selection.SelectionLength - 1;
            // If the end does not lie past the widened start, nothing is run.
            if (selection_end <= selection_start)
                return;
            // An end at or past the text length is clamped to the length, so the substring runs to
            // the end of the text.
            if (selection_end >= script_content.Length) {
                selection_end = script_content.Length;
            } else {
                // Otherwise the end moves forward to the next newline. If the last selected
                // character is itself a newline, the end stays there.
                int new_line_index = script_content.IndexOf('\n', selection_end);
                if (new_line_index > selection_end) {
                    selection_end = new_line_index;
                }
            }
            // The newline at the end index is left out. In "a=1\nb=2\nc=3", selecting "=2" (start
            // 5, length 2) widens the start to 4 and the end to 7, which gives "b=2".
            string selected_text_source = script_content.Substring(selection_start, (selection_end - selection_start));
            if (string.IsNullOrEmpty(selected_text_source)) {
                return;
            }
            // Same hide-or-disable run path as RunScriptButtonClickEvent, passing the selected
            // lines to RunScript.
            RhinoApp.ReleaseMouseCapture();
            if (PersistentSettings.HideDuringExecution) {
                WindowServer.HideShepard();
                m_scriptserver_control.RunScript(selected_text_source);
                if (ReturnPromptResult()) {
                    WindowServer.ShowShepard();
                }
            } else {
                EnableMainwindow(false);
                m_scriptserver_control.RunScript(selected_text_source);
                EnableMainwindow(true);
            }
        }
        //
        // ---------------------------------------------------------
        // SourceToolStripMenuItem_DropDownOpening : 
        // ---------------------------------------------------------
        //ReSharper disable InconsistentNaming
        private void SourceToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        //ReSharper restore InconsistentNaming
        {
            // Run Selected is enabled only while the editor has a selection.
            RunSelectedToolStripMenuItem.Enabled = !m_scriptserver_control.TextEditor.Selection.IsEmpty;
        }
        //
        // ---------------------------------------------------------
        // ResetScriptEngineToolStripMenuItem_Click : 
        // ---------------------------------------------------------
        private void ResetScriptEngineToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Runs Rhino's ResetRhinoScript command. The underscore and hyphen prefixes select the
            // English, dialog-free form; echo is off.
            RhinoApp.RunScript("_-ResetRhinoScript", false);
        }
        //
        // ---------------------------------------------------------
        // ConstantTableToolStripMenuItem_Click : 
        // ---------------------------------------------------------
        private void ConstantTableToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same toggle as ConstantTableMenuItemClickEvent. This is the handler the View menu
            // item is wired to.
            if (WindowServer.IsSheep("Constant Browser")) {
                WindowServer.SlaughterSheep("Constant Browser");
                return;
            }
            WindowServer.AddSheep(new ConstantBrowser());
        }
        //
        // ---------------------------------------------------------
        // SyntaxTreeExplorerToolStripMenuItem_Click : 
        // ---------------------------------------------------------
        private void SyntaxTreeExplorerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Toggle: closes the "Syntax Tree Explorer" window if it is open, otherwise opens a
            // new one.
            if (WindowServer.IsSheep("Syntax Tree Explorer")) {
                WindowServer.SlaughterSheep("Syntax Tree Explorer");
                return;
            }
            WindowServer.AddSheep(new SyntaxTreeExplorer());
        }
        //
        // ---------------------------------------------------------
        // FileToolStripMenuItem_DropDownOpening : 
        // ---------------------------------------------------------
        //ReSharper disable InconsistentNaming
        private void FileToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        //ReSharper restore InconsistentNaming
        {
            // Uses the same rules as the toolbar: Save All when any open script is modified or has
            // no path.
            List<ScriptDocument> open_scripts = Documents.OpenDocuments;
            bool save_all_enabled = false;
            if (open_scripts != null) {
                for (int i = 0; i < open_scripts.Count; i++)
                    if (open_scripts[i].Modified || string.IsNullOrEmpty(open_scripts[i].FullPath))
                    {
                        save_all_enabled = true;
                        break;
                    }
            }
            SaveAllToolStripMenuItem.Enabled = save_all_enabled;

            ScriptDocument active_script = Documents.ActiveDocument;
            // The same variable is reused for Save, which depends only on the active script being
            // modified or unsaved.
            save_all_enabled = false;
            if (active_script != null) {
                if (active_script.Modified || string.IsNullOrEmpty(active_script.FullPath)) {
                    save_all_enabled = true;
                }
            }
            SaveToolStripMenuItem.Enabled = save_all_enabled;
        }

        /// <summary>
        /// Runs when the button part of the breakpoint split button is clicked, including clicks
        /// started by PerformButtonClick.
        /// </summary>
        private void btnToggleBreakPoint_ButtonClick(object sender, EventArgs e)
        {
            // The FileServer decides which line is toggled.
            m_scriptserver_control.DefaultBreakPointToggle();
        }

        private void btnFind_ButtonClick(object sender, EventArgs e)
        {
            // Opens the FileServer's find dialog, not the editor's own search dialog that the Edit
            // menu uses.
            m_scriptserver_control.DisplayFindDialog();
        }

        //
        // ---------------------------------------------------------
        // rhinoScriptDiscussionOnDiscourseToolStripMenuItem_Click : 
        // ---------------------------------------------------------
        private void rhinoScriptDiscussionOnDiscourseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try {
                // A failure to start the link is silently ignored.
                Process.Start("https://forum.example/c/scripting");
            } catch {
            }
        }

        //
        // ---------------------------------------------------------
        // Dispose : from VS generated code
        // ---------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            // The container disposes the components created with it. base.Dispose then disposes
            // the form and its child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region VS generated code

        // ---------------------------------------------------------
        // InitializeComponent : 
        // ---------------------------------------------------------
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(MainWindow));
            StatusBarExpireTimer = new System.Timers.Timer();
            m_standard_toolbar = new ToolStrip();
            btnNewFile = new ToolStripButton();
            btnOpenFile = new ToolStripButton();
            btnSaveFile = new ToolStripButton();
            btnSaveFileAs = new ToolStripButton();
            btnSaveAllFiles = new ToolStripButton();
            ToolStripSeparator11 = new ToolStripSeparator();
            btnFind = new ToolStripSplitButton();
            btnFindNext = new ToolStripMenuItem();
            btnFindPrevious = new ToolStripMenuItem();
            toolStripSeparator9 = new ToolStripSeparator();
            btnRunScriptNew = new ToolStripSplitButton();
            debugScriptToolStripMenuItem = new ToolStripMenuItem();
            btnToggleBreakPoint = new ToolStripSplitButton();
            ClearAllToolStripMenuItem = new ToolStripMenuItem();
            ClearAllInactiveToolStripMenuItem = new ToolStripMenuItem();
            ClearAllInvalidToolStripMenuItem = new ToolStripMenuItem();
            ToolStripSeparator22 = new ToolStripSeparator();
            DeactivateAllToolStripMenuItem = new ToolStripMenuItem();
            ReactivateAllToolStripMenuItem = new ToolStripMenuItem();
            ToolStripSeparator12 = new ToolStripSeparator();
            btnHelp = new ToolStripButton();
            m_main_menu = new MenuStrip();
            FileToolStripMenuItem = new ToolStripMenuItem();
            NewToolStripMenuItem = new ToolStripMenuItem();
            OpenToolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            CloseToolStripMenuItem = new ToolStripMenuItem();
            ToolStripSeparator1 = new ToolStripSeparator();
            SaveToolStripMenuItem = new ToolStripMenuItem();
            SaveAsToolStripMenuItem = new ToolStripMenuItem();
            SaveAllToolStripMenuItem = new ToolStripMenuItem();
            ToolStripSeparator2 = new ToolStripSeparator();
            ExportToolStripMenuItem = new ToolStripMenuItem();
            PrintSetupToolStripMenuItem = new ToolStripMenuItem();
            PrintPreviewToolStripMenuItem = new ToolStripMenuItem();
            PrintToolStripMenuItem = new ToolStripMenuItem();
            ToolStripSeparator3 = new ToolStripSeparator();
            RecentFilesToolStripMenuItem = new ToolStripMenuItem();
            EraseMRURecordToolStripMenuItem = new ToolStripMenuItem();
            ToolStripSeparator20 = new ToolStripSeparator();
            toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            ExitToolStripMenuItem = new ToolStripMenuItem();
            EditToolStripMenuItem = new ToolStripMenuItem();
            ViewToolStripMenuItem = new ToolStripMenuItem();
            LinkToRhinoToolStripMenuItem = new ToolStripMenuItem();
            HideDuringExecutionToolStripMenuItem = new ToolStripMenuItem();
            ToolStripSeparator4 = new ToolStripSeparator();
            ToolbarsToolStripMenuItem = new ToolStripMenuItem();
            ConstantTableToolStripMenuItem = new ToolStripMenuItem();
            SyntaxTreeExplorerToolStripMenuItem = new ToolStripMenuItem();
            MethodBrowserToolStripMenuItem = new ToolStripMenuItem();
            ToolStripSeparator5 = new ToolStripSeparator();
            WhiteSpaceToolStripMenuItem = new ToolStripMenuItem();
            ProcedureSeperatorsToolStripMenuItem = new ToolStripMenuItem();
            CodeBlocksToolStripMenuItem = new ToolStripMenuItem();
            LineNumbersToolStripMenuItem = new ToolStripMenuItem();
            ToolStripSeparator6 = new ToolStripSeparator();
            ColoursToolStripMenuItem = new ToolStripMenuItem();
            DefaultColourToolStripMenuItem = new ToolStripMenuItem();
            KeywordColourToolStripMenuItem = new ToolStripMenuItem();
            DirectiveColourToolStripMenuItem = new ToolStripMenuItem();
            StringColourToolStripMenuItem = new ToolStripMenuItem();
            NumericColourToolStripMenuItem = new ToolStripMenuItem();
            CommentColourToolStripMenuItem = new ToolStripMenuItem();
            WhitespaceColourToolStripMenuItem = new ToolStripMenuItem();
            HyperlinkColourToolStripMenuItem = new ToolStripMenuItem();
            BackgroundColourToolStripMenuItem = new ToolStripMenuItem();
            ToolStripSeparator26 = new ToolStripSeparator();
            ResetToDefaultsToolStripMenuItem = new ToolStripMenuItem();
            ClearAllMarkersToolStripMenuItem = new ToolStripMenuItem();
            SourceToolStripMenuItem = new ToolStripMenuItem();
            RunToolStripMenuItem = new ToolStripMenuItem();
            RunSelectedToolStripMenuItem = new ToolStripMenuItem();
            DebugToolStripMenuItem = new ToolStripMenuItem();
            ToolStripSeparator24 = new ToolStripSeparator();
            ToggleBreakpointToolStripMenuItem = new ToolStripMenuItem();
            ClearAllBreakpointsToolStripMenuItem = new ToolStripMenuItem();
            ClearInactiveBreakpointsToolStripMenuItem = new ToolStripMenuItem();
            ClearInvalidBreakpointsToolStripMenuItem = new ToolStripMenuItem();
            ToolStripSeparator25 = new ToolStripSeparator();
            DeactivateBreakpointsToolStripMenuItem = new ToolStripMenuItem();
            ReactivateBreakpointsToolStripMenuItem = new ToolStripMenuItem();
            ToolsToolStripMenuItem = new ToolStripMenuItem();
            OptionsToolStripMenuItem = new ToolStripMenuItem();
            ToolStripSeparator7 = new ToolStripSeparator();
            ResetScriptEngineToolStripMenuItem = new ToolStripMenuItem();
            HelpToolStripMenuItem = new ToolStripMenuItem();
            RhinoScriptHelpToolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            CustomHelpToolStripMenuItem = new ToolStripMenuItem();
            VbScriptOnlineToolStripMenuItem = new ToolStripMenuItem();
            rhinoScriptDiscussionOnDiscourseToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            RhinoScript101ToolStripMenuItem = new ToolStripMenuItem();
            m_menuEdit = new ContextMenuStrip(components);
            UndoToolStripMenuItem = new ToolStripMenuItem();
            RedoToolStripMenuItem = new ToolStripMenuItem();
            ToolStripSeparator14 = new ToolStripSeparator();
            CutToolStripMenuItem = new ToolStripMenuItem();
            CopyToolStripMenuItem = new ToolStripMenuItem();
            PasteToolStripMenuItem = new ToolStripMenuItem();
            DeleteToolStripMenuItem = new ToolStripMenuItem();
            ToolStripSeparator15 = new ToolStripSeparator();
            SelectAllToolStripMenuItem = new ToolStripMenuItem();
            SelectNoneToolStripMenuItem = new ToolStripMenuItem();
            SelectionToolStripMenuItem = new ToolStripMenuItem();
            CommentToolStripMenuItem = new ToolStripMenuItem();
            UncommentToolStripMenuItem = new ToolStripMenuItem();
            ToolStripSeparator18 = new ToolStripSeparator();
            IndentBlockToolStripMenuItem = new ToolStripMenuItem();
            UnindentBlockToolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            ToLowerCaseToolStripMenuItem = new ToolStripMenuItem();
            ToUpperCaseToolStripMenuItem = new ToolStripMenuItem();
            ToPascalCaseToolStripMenuItem = new ToolStripMenuItem();
            ToolStripSeparator19 = new ToolStripSeparator();
            RemoveLeadingSpacesToolStripMenuItem = new ToolStripMenuItem();
            RemoveTrailingSpacesToolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            ConvertSpacesToTabsToolStripMenuItem = new ToolStripMenuItem();
            ConvertTabsToSpacesToolStripMenuItem = new ToolStripMenuItem();
            ToolStripSeparator16 = new ToolStripSeparator();
            ReformatDocumentToolStripMenuItem = new ToolStripMenuItem();
            SnippetsToolStripMenuItem = new ToolStripMenuItem();
            ToolStripSeparator17 = new ToolStripSeparator();
            FindToolStripMenuItem = new ToolStripMenuItem();
            FindNextToolStripMenuItem = new ToolStripMenuItem();
            FindPreviousToolStripMenuItem = new ToolStripMenuItem();
            ToolStripSeparator23 = new ToolStripSeparator();
            ReplaceToolStripMenuItem = new ToolStripMenuItem();
            FindInFilesToolStripMenuItem = new ToolStripMenuItem();
            GotoLineToolStripMenuItem = new ToolStripMenuItem();
            ToolStripSeparator21 = new ToolStripSeparator();
            OutliningToolStripMenuItem = new ToolStripMenuItem();
            ToggleAllOutliningToolStripMenuItem = new ToolStripMenuItem();
            StopOutliningToolStripMenuItem = new ToolStripMenuItem();
            CollapseToDefinitionsToolStripMenuItem = new ToolStripMenuItem();
            imgSyntaxTree = new ImageList(components);
            m_scriptserver_control = new FileServer();
            m_docked_content = new DockedContent();
            ((ISupportInitialize)StatusBarExpireTimer).BeginInit();
            m_standard_toolbar.SuspendLayout();
            m_main_menu.SuspendLayout();
            m_menuEdit.SuspendLayout();
            SuspendLayout();
            // 
            // StatusBarExpireTimer
            // 
            StatusBarExpireTimer.AutoReset = false;
            StatusBarExpireTimer.Interval = 1000;
            StatusBarExpireTimer.SynchronizingObject = this;
            // 
            // m_standard_toolbar
            // 
            m_standard_toolbar.GripStyle = ToolStripGripStyle.Hidden;
            m_standard_toolbar.ImageScalingSize = new Size(24, 24);
            m_standard_toolbar.Items.AddRange(new ToolStripItem[] { btnNewFile, btnOpenFile, btnSaveFile, btnSaveFileAs, btnSaveAllFiles, ToolStripSeparator11, btnFind, toolStripSeparator9, btnRunScriptNew, btnToggleBreakPoint, ToolStripSeparator12, btnHelp });
            resources.ApplyResources(m_standard_toolbar, "m_standard_toolbar");
            m_standard_toolbar.Name = "m_standard_toolbar";
            m_standard_toolbar.RenderMode = ToolStripRenderMode.System;
            m_standard_toolbar.Stretch = true;
            m_standard_toolbar.MouseEnter += ToolBarStandardMouseEnterEvent;
            // 
            // btnNewFile
            // 
            btnNewFile.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(btnNewFile, "btnNewFile");
            btnNewFile.Name = "btnNewFile";
            btnNewFile.Click += NewFileButtonClickEvent;
            // 
            // btnOpenFile
            // 
            btnOpenFile.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(btnOpenFile, "btnOpenFile");
            btnOpenFile.Name = "btnOpenFile";
            btnOpenFile.Click += OpenFileButtonClickEvent;
            // 
            // btnSaveFile
            // 
            btnSaveFile.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(btnSaveFile, "btnSaveFile");
            btnSaveFile.Name = "btnSaveFile";
            btnSaveFile.Click += SaveFileButtonClickEvent;
            // 
            // btnSaveFileAs
            // 
            btnSaveFileAs.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(btnSaveFileAs, "btnSaveFileAs");
            btnSaveFileAs.Name = "btnSaveFileAs";
            btnSaveFileAs.Click += SaveFileAsButtonClickEvent;
            // 
            // btnSaveAllFiles
            // 
            btnSaveAllFiles.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(btnSaveAllFiles, "btnSaveAllFiles");
            btnSaveAllFiles.Name = "btnSaveAllFiles";
            btnSaveAllFiles.Click += SaveAllFilesButtonClickEvent;
            // 
            // ToolStripSeparator11
            // 
            ToolStripSeparator11.Margin = new Padding(2, 0, 2, 0);
            ToolStripSeparator11.Name = "ToolStripSeparator11";
            resources.ApplyResources(ToolStripSeparator11, "ToolStripSeparator11");
            // 
            // btnFind
            // 
            btnFind.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnFind.DropDownItems.AddRange(new ToolStripItem[] { btnFindNext, btnFindPrevious });
            resources.ApplyResources(btnFind, "btnFind");
            btnFind.Name = "btnFind";
            btnFind.ButtonClick += btnFind_ButtonClick;
            // 
            // btnFindNext
            // 
            btnFindNext.Name = "btnFindNext";
            resources.ApplyResources(btnFindNext, "btnFindNext");
            btnFindNext.Click += FindNextClickEvent;
            // 
            // btnFindPrevious
            // 
            btnFindPrevious.Name = "btnFindPrevious";
            resources.ApplyResources(btnFindPrevious, "btnFindPrevious");
            btnFindPrevious.Click += FindPreviousClickEvent;
            // 
            // toolStripSeparator9
            // 
            toolStripSeparator9.Name = "toolStripSeparator9";
            resources.ApplyResources(toolStripSeparator9, "toolStripSeparator9");
            // 
            // btnRunScriptNew
            // 
            btnRunScriptNew.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnRunScriptNew.DropDownItems.AddRange(new ToolStripItem[] { debugScriptToolStripMenuItem });
            resources.ApplyResources(btnRunScriptNew, "btnRunScriptNew");
            btnRunScriptNew.Name = "btnRunScriptNew";
            btnRunScriptNew.ButtonClick += RunScriptButtonClickEvent;
            // 
            // debugScriptToolStripMenuItem
            // 
            debugScriptToolStripMenuItem.Name = "debugScriptToolStripMenuItem";
            resources.ApplyResources(debugScriptToolStripMenuItem, "debugScriptToolStripMenuItem");
            debugScriptToolStripMenuItem.Click += DebugScriptButtonClickEvent;
            // 
            // btnToggleBreakPoint
            // 
            btnToggleBreakPoint.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnToggleBreakPoint.DropDownItems.AddRange(new ToolStripItem[] { ClearAllToolStripMenuItem, ClearAllInactiveToolStripMenuItem, ClearAllInvalidToolStripMenuItem, ToolStripSeparator22, DeactivateAllToolStripMenuItem, ReactivateAllToolStripMenuItem });
            resources.ApplyResources(btnToggleBreakPoint, "btnToggleBreakPoint");
            btnToggleBreakPoint.Name = "btnToggleBreakPoint";
            btnToggleBreakPoint.ButtonClick += btnToggleBreakPoint_ButtonClick;
            // 
            // ClearAllToolStripMenuItem
            // 
            resources.ApplyResources(ClearAllToolStripMenuItem, "ClearAllToolStripMenuItem");
            ClearAllToolStripMenuItem.Name = "ClearAllToolStripMenuItem";
            ClearAllToolStripMenuItem.Click += ClearAllClickEvent;
            // 
            // ClearAllInactiveToolStripMenuItem
            // 
            resources.ApplyResources(ClearAllInactiveToolStripMenuItem, "ClearAllInactiveToolStripMenuItem");
            ClearAllInactiveToolStripMenuItem.Name = "ClearAllInactiveToolStripMenuItem";
            ClearAllInactiveToolStripMenuItem.Click += ClearAllInactiveClickEvent;
            // 
            // ClearAllInvalidToolStripMenuItem
            // 
            resources.ApplyResources(ClearAllInvalidToolStripMenuItem, "ClearAllInvalidToolStripMenuItem");
            ClearAllInvalidToolStripMenuItem.Name = "ClearAllInvalidToolStripMenuItem";
            ClearAllInvalidToolStripMenuItem.Click += ClearAllInvalidClickEvent;
            // 
            // ToolStripSeparator22
            // 
            ToolStripSeparator22.Name = "ToolStripSeparator22";
            resources.ApplyResources(ToolStripSeparator22, "ToolStripSeparator22");
            // 
            // DeactivateAllToolStripMenuItem
            // 
            resources.ApplyResources(DeactivateAllToolStripMenuItem, "DeactivateAllToolStripMenuItem");
            DeactivateAllToolStripMenuItem.Name = "DeactivateAllToolStripMenuItem";
            DeactivateAllToolStripMenuItem.Click += DeactivateAllClickEvent;
            // 
            // ReactivateAllToolStripMenuItem
            // 
            resources.ApplyResources(ReactivateAllToolStripMenuItem, "ReactivateAllToolStripMenuItem");
            ReactivateAllToolStripMenuItem.Name = "ReactivateAllToolStripMenuItem";
            ReactivateAllToolStripMenuItem.Click += ReactivateAllClickEvent;
            // 
            // ToolStripSeparator12
            // 
            ToolStripSeparator12.Margin = new Padding(2, 0, 4, 0);
            ToolStripSeparator12.Name = "ToolStripSeparator12";
            resources.ApplyResources(ToolStripSeparator12, "ToolStripSeparator12");
            // 
            // btnHelp
            // 
            btnHelp.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(btnHelp, "btnHelp");
            btnHelp.Name = "btnHelp";
            btnHelp.Click += RhinoScriptHelpMenuItemClickEvent;
            // 
            // m_main_menu
            // 
            m_main_menu.Items.AddRange(new ToolStripItem[] { FileToolStripMenuItem, EditToolStripMenuItem, ViewToolStripMenuItem, SourceToolStripMenuItem, ToolsToolStripMenuItem, HelpToolStripMenuItem });
            resources.ApplyResources(m_main_menu, "m_main_menu");
            m_main_menu.Name = "m_main_menu";
            // 
            // FileToolStripMenuItem
            // 
            FileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { NewToolStripMenuItem, OpenToolStripMenuItem, toolStripMenuItem2, CloseToolStripMenuItem, ToolStripSeparator1, SaveToolStripMenuItem, SaveAsToolStripMenuItem, SaveAllToolStripMenuItem, ToolStripSeparator2, ExportToolStripMenuItem, PrintSetupToolStripMenuItem, PrintPreviewToolStripMenuItem, PrintToolStripMenuItem, ToolStripSeparator3, RecentFilesToolStripMenuItem, toolStripMenuItem1, ExitToolStripMenuItem });
            resources.ApplyResources(FileToolStripMenuItem, "FileToolStripMenuItem");
            FileToolStripMenuItem.Name = "FileToolStripMenuItem";
            FileToolStripMenuItem.DropDownOpening += FileToolStripMenuItem_DropDownOpening;
            // 
            // NewToolStripMenuItem
            // 
            NewToolStripMenuItem.Name = "NewToolStripMenuItem";
            resources.ApplyResources(NewToolStripMenuItem, "NewToolStripMenuItem");
            NewToolStripMenuItem.Click += NewMenuItemClickEvent;
            // 
            // OpenToolStripMenuItem
            // 
            OpenToolStripMenuItem.Name = "OpenToolStripMenuItem";
            resources.ApplyResources(OpenToolStripMenuItem, "OpenToolStripMenuItem");
            OpenToolStripMenuItem.Click += OpenMenuItemClickEvent;
            // 
            // toolStripMenuItem2
            // 
            toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // CloseToolStripMenuItem
            // 
            CloseToolStripMenuItem.Name = "CloseToolStripMenuItem";
            resources.ApplyResources(CloseToolStripMenuItem, "CloseToolStripMenuItem");
            CloseToolStripMenuItem.Click += CloseMenuItemClickEvent;
            // 
            // ToolStripSeparator1
            // 
            ToolStripSeparator1.Margin = new Padding(0, 5, 0, 5);
            ToolStripSeparator1.Name = "ToolStripSeparator1";
            resources.ApplyResources(ToolStripSeparator1, "ToolStripSeparator1");
            // 
            // SaveToolStripMenuItem
            // 
            SaveToolStripMenuItem.Name = "SaveToolStripMenuItem";
            resources.ApplyResources(SaveToolStripMenuItem, "SaveToolStripMenuItem");
            SaveToolStripMenuItem.Click += SaveMenuItemClickEvent;
            // 
            // SaveAsToolStripMenuItem
            // 
            SaveAsToolStripMenuItem.Name = "SaveAsToolStripMenuItem";
            resources.ApplyResources(SaveAsToolStripMenuItem, "SaveAsToolStripMenuItem");
            SaveAsToolStripMenuItem.Click += SaveAsMenuItemClickEvent;
            // 
            // SaveAllToolStripMenuItem
            // 
            SaveAllToolStripMenuItem.Name = "SaveAllToolStripMenuItem";
            resources.ApplyResources(SaveAllToolStripMenuItem, "SaveAllToolStripMenuItem");
            SaveAllToolStripMenuItem.Click += SaveAllMenuItemClickEvent;
            // 
            // ToolStripSeparator2
            // 
            ToolStripSeparator2.Margin = new Padding(0, 5, 0, 5);
            ToolStripSeparator2.Name = "ToolStripSeparator2";
            resources.ApplyResources(ToolStripSeparator2, "ToolStripSeparator2");
            // 
            // PrintSetupToolStripMenuItem
            // 
            ExportToolStripMenuItem.Name = "ExportToolStripMenuItem";
            resources.ApplyResources(ExportToolStripMenuItem, "ExportToolStripMenuItem");
            ExportToolStripMenuItem.Click += ExportMenuItemClickEvent;
            PrintSetupToolStripMenuItem.Name = "PrintSetupToolStripMenuItem";
            resources.ApplyResources(PrintSetupToolStripMenuItem, "PrintSetupToolStripMenuItem");
            PrintSetupToolStripMenuItem.Click += PrintSetupMenuItemClickEvent;
            // 
            // PrintPreviewToolStripMenuItem
            // 
            PrintPreviewToolStripMenuItem.Name = "PrintPreviewToolStripMenuItem";
            resources.ApplyResources(PrintPreviewToolStripMenuItem, "PrintPreviewToolStripMenuItem");
            PrintPreviewToolStripMenuItem.Click += PrintPreviewMenuItemClickEvent;
            // 
            // PrintToolStripMenuItem
            // 
            PrintToolStripMenuItem.Name = "PrintToolStripMenuItem";
            resources.ApplyResources(PrintToolStripMenuItem, "PrintToolStripMenuItem");
            PrintToolStripMenuItem.Click += PrintMenuItemClickEvent;
            // 
            // ToolStripSeparator3
            // 
            ToolStripSeparator3.Margin = new Padding(0, 5, 0, 5);
            ToolStripSeparator3.Name = "ToolStripSeparator3";
            resources.ApplyResources(ToolStripSeparator3, "ToolStripSeparator3");
            // 
            // RecentFilesToolStripMenuItem
            // 
            RecentFilesToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { EraseMRURecordToolStripMenuItem, ToolStripSeparator20 });
            RecentFilesToolStripMenuItem.Name = "RecentFilesToolStripMenuItem";
            resources.ApplyResources(RecentFilesToolStripMenuItem, "RecentFilesToolStripMenuItem");
            RecentFilesToolStripMenuItem.DropDownOpening += RecentMenuItemDropDownOpeningEvent;
            // 
            // EraseMRURecordToolStripMenuItem
            // 
            EraseMRURecordToolStripMenuItem.Name = "EraseMRURecordToolStripMenuItem";
            resources.ApplyResources(EraseMRURecordToolStripMenuItem, "EraseMRURecordToolStripMenuItem");
            EraseMRURecordToolStripMenuItem.Click += EraseMRUMenuItemClickEvent;
            // 
            // ToolStripSeparator20
            // 
            ToolStripSeparator20.Margin = new Padding(0, 5, 0, 5);
            ToolStripSeparator20.Name = "ToolStripSeparator20";
            resources.ApplyResources(ToolStripSeparator20, "ToolStripSeparator20");
            // 
            // toolStripMenuItem1
            // 
            toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // ExitToolStripMenuItem
            // 
            ExitToolStripMenuItem.Name = "ExitToolStripMenuItem";
            resources.ApplyResources(ExitToolStripMenuItem, "ExitToolStripMenuItem");
            ExitToolStripMenuItem.Click += ExitMenuItemClickEvent;
            // 
            // EditToolStripMenuItem
            // 
            EditToolStripMenuItem.Name = "EditToolStripMenuItem";
            resources.ApplyResources(EditToolStripMenuItem, "EditToolStripMenuItem");
            // 
            // ViewToolStripMenuItem
            // 
            ViewToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { LinkToRhinoToolStripMenuItem, HideDuringExecutionToolStripMenuItem, ToolStripSeparator4, ToolbarsToolStripMenuItem, ConstantTableToolStripMenuItem, SyntaxTreeExplorerToolStripMenuItem, MethodBrowserToolStripMenuItem, ToolStripSeparator5, WhiteSpaceToolStripMenuItem, ProcedureSeperatorsToolStripMenuItem, CodeBlocksToolStripMenuItem, LineNumbersToolStripMenuItem, ToolStripSeparator6, ColoursToolStripMenuItem, ClearAllMarkersToolStripMenuItem });
            ViewToolStripMenuItem.Name = "ViewToolStripMenuItem";
            resources.ApplyResources(ViewToolStripMenuItem, "ViewToolStripMenuItem");
            ViewToolStripMenuItem.DropDownOpening += ViewMenuItemDropDownOpeningEvent;
            // 
            // LinkToRhinoToolStripMenuItem
            // 
            LinkToRhinoToolStripMenuItem.Name = "LinkToRhinoToolStripMenuItem";
            resources.ApplyResources(LinkToRhinoToolStripMenuItem, "LinkToRhinoToolStripMenuItem");
            LinkToRhinoToolStripMenuItem.Click += LinkToRhinoMenuItemClickEvent;
            // 
            // HideDuringExecutionToolStripMenuItem
            // 
            HideDuringExecutionToolStripMenuItem.Name = "HideDuringExecutionToolStripMenuItem";
            resources.ApplyResources(HideDuringExecutionToolStripMenuItem, "HideDuringExecutionToolStripMenuItem");
            HideDuringExecutionToolStripMenuItem.Click += HideDuringExecutionMenuItemClickEvent;
            // 
            // ToolStripSeparator4
            // 
            ToolStripSeparator4.Margin = new Padding(0, 5, 0, 5);
            ToolStripSeparator4.Name = "ToolStripSeparator4";
            resources.ApplyResources(ToolStripSeparator4, "ToolStripSeparator4");
            // 
            // ToolbarsToolStripMenuItem
            // 
            ToolbarsToolStripMenuItem.Name = "ToolbarsToolStripMenuItem";
            resources.ApplyResources(ToolbarsToolStripMenuItem, "ToolbarsToolStripMenuItem");
            ToolbarsToolStripMenuItem.Click += ToolbarsMenuItemClickEvent;
            // 
            // ConstantTableToolStripMenuItem
            // 
            ConstantTableToolStripMenuItem.Name = "ConstantTableToolStripMenuItem";
            resources.ApplyResources(ConstantTableToolStripMenuItem, "ConstantTableToolStripMenuItem");
            ConstantTableToolStripMenuItem.Click += ConstantTableToolStripMenuItem_Click;
            SyntaxTreeExplorerToolStripMenuItem.Name = "SyntaxTreeExplorerToolStripMenuItem";
            resources.ApplyResources(SyntaxTreeExplorerToolStripMenuItem, "SyntaxTreeExplorerToolStripMenuItem");
            SyntaxTreeExplorerToolStripMenuItem.Click += SyntaxTreeExplorerToolStripMenuItem_Click;
            // 
            // MethodBrowserToolStripMenuItem
            // 
            MethodBrowserToolStripMenuItem.Name = "MethodBrowserToolStripMenuItem";
            resources.ApplyResources(MethodBrowserToolStripMenuItem, "MethodBrowserToolStripMenuItem");
            MethodBrowserToolStripMenuItem.Click += MethodBrowserMenuItemClickEvent;
            // 
            // ToolStripSeparator5
            // 
            ToolStripSeparator5.Margin = new Padding(0, 5, 0, 5);
            ToolStripSeparator5.Name = "ToolStripSeparator5";
            resources.ApplyResources(ToolStripSeparator5, "ToolStripSeparator5");
            // 
            // WhiteSpaceToolStripMenuItem
            // 
            WhiteSpaceToolStripMenuItem.Name = "WhiteSpaceToolStripMenuItem";
            resources.ApplyResources(WhiteSpaceToolStripMenuItem, "WhiteSpaceToolStripMenuItem");
            WhiteSpaceToolStripMenuItem.Click += WhiteSpaceMenuItemClickEvent;
            // 
            // ProcedureSeperatorsToolStripMenuItem
            // 
            ProcedureSeperatorsToolStripMenuItem.Name = "ProcedureSeperatorsToolStripMenuItem";
            resources.ApplyResources(ProcedureSeperatorsToolStripMenuItem, "ProcedureSeperatorsToolStripMenuItem");
            ProcedureSeperatorsToolStripMenuItem.Click += SeparatorsMenuItemClickEvent;
            // 
            // CodeBlocksToolStripMenuItem
            // 
            CodeBlocksToolStripMenuItem.Name = "CodeBlocksToolStripMenuItem";
            resources.ApplyResources(CodeBlocksToolStripMenuItem, "CodeBlocksToolStripMenuItem");
            CodeBlocksToolStripMenuItem.Click += CodeBlocksMenuItemClickEvent;
            // 
            // LineNumbersToolStripMenuItem
            // 
            LineNumbersToolStripMenuItem.Name = "LineNumbersToolStripMenuItem";
            resources.ApplyResources(LineNumbersToolStripMenuItem, "LineNumbersToolStripMenuItem");
            LineNumbersToolStripMenuItem.Click += LineNumbersMenuItemClickEvent;
            // 
            // ToolStripSeparator6
            // 
            ToolStripSeparator6.Margin = new Padding(0, 5, 0, 5);
            ToolStripSeparator6.Name = "ToolStripSeparator6";
            resources.ApplyResources(ToolStripSeparator6, "ToolStripSeparator6");
            // 
            // ColoursToolStripMenuItem
            // 
            ColoursToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { DefaultColourToolStripMenuItem, KeywordColourToolStripMenuItem, DirectiveColourToolStripMenuItem, StringColourToolStripMenuItem, NumericColourToolStripMenuItem, CommentColourToolStripMenuItem, WhitespaceColourToolStripMenuItem, HyperlinkColourToolStripMenuItem, BackgroundColourToolStripMenuItem, ToolStripSeparator26, ResetToDefaultsToolStripMenuItem });
            ColoursToolStripMenuItem.Name = "ColoursToolStripMenuItem";
            resources.ApplyResources(ColoursToolStripMenuItem, "ColoursToolStripMenuItem");
            ColoursToolStripMenuItem.DropDownOpening += ColoursMenuItemDropDownOpeningEvent;
            // 
            // DefaultColourToolStripMenuItem
            // 
            DefaultColourToolStripMenuItem.Name = "DefaultColourToolStripMenuItem";
            resources.ApplyResources(DefaultColourToolStripMenuItem, "DefaultColourToolStripMenuItem");
            DefaultColourToolStripMenuItem.Click += DefaultColourMenuItemClickEvent;
            // 
            // KeywordColourToolStripMenuItem
            // 
            KeywordColourToolStripMenuItem.Name = "KeywordColourToolStripMenuItem";
            resources.ApplyResources(KeywordColourToolStripMenuItem, "KeywordColourToolStripMenuItem");
            KeywordColourToolStripMenuItem.Click += KeywordColourMenuItemClickEvent;
            // 
            // DirectiveColourToolStripMenuItem
            // 
            DirectiveColourToolStripMenuItem.Name = "DirectiveColourToolStripMenuItem";
            resources.ApplyResources(DirectiveColourToolStripMenuItem, "DirectiveColourToolStripMenuItem");
            DirectiveColourToolStripMenuItem.Click += DirectiveColourMenuItemClickEvent;
            // 
            // StringColourToolStripMenuItem
            // 
            StringColourToolStripMenuItem.Name = "StringColourToolStripMenuItem";
            resources.ApplyResources(StringColourToolStripMenuItem, "StringColourToolStripMenuItem");
            StringColourToolStripMenuItem.Click += StringColourMenuItemClickEvent;
            // 
            // NumericColourToolStripMenuItem
            // 
            NumericColourToolStripMenuItem.Name = "NumericColourToolStripMenuItem";
            resources.ApplyResources(NumericColourToolStripMenuItem, "NumericColourToolStripMenuItem");
            NumericColourToolStripMenuItem.Click += NumericColourMenuItemClickEvent;
            // 
            // CommentColourToolStripMenuItem
            // 
            CommentColourToolStripMenuItem.Name = "CommentColourToolStripMenuItem";
            resources.ApplyResources(CommentColourToolStripMenuItem, "CommentColourToolStripMenuItem");
            CommentColourToolStripMenuItem.Click += CommentColourMenuItemClickEvent;
            // 
            // WhitespaceColourToolStripMenuItem
            // 
            WhitespaceColourToolStripMenuItem.Name = "WhitespaceColourToolStripMenuItem";
            resources.ApplyResources(WhitespaceColourToolStripMenuItem, "WhitespaceColourToolStripMenuItem");
            WhitespaceColourToolStripMenuItem.Click += WhitespaceColourMenuItemClickEvent;
            // 
            // HyperlinkColourToolStripMenuItem
            // 
            resources.ApplyResources(HyperlinkColourToolStripMenuItem, "HyperlinkColourToolStripMenuItem");
            HyperlinkColourToolStripMenuItem.Name = "HyperlinkColourToolStripMenuItem";
            HyperlinkColourToolStripMenuItem.Click += HyperlinkMenuItemClickEvent;
            // 
            // BackgroundColourToolStripMenuItem
            // 
            BackgroundColourToolStripMenuItem.Name = "BackgroundColourToolStripMenuItem";
            resources.ApplyResources(BackgroundColourToolStripMenuItem, "BackgroundColourToolStripMenuItem");
            BackgroundColourToolStripMenuItem.Click += BackgroundColourMenuItemClickEvent;
            // 
            // ToolStripSeparator26
            // 
            ToolStripSeparator26.Name = "ToolStripSeparator26";
            resources.ApplyResources(ToolStripSeparator26, "ToolStripSeparator26");
            // 
            // ResetToDefaultsToolStripMenuItem
            // 
            ResetToDefaultsToolStripMenuItem.Name = "ResetToDefaultsToolStripMenuItem";
            resources.ApplyResources(ResetToDefaultsToolStripMenuItem, "ResetToDefaultsToolStripMenuItem");
            ResetToDefaultsToolStripMenuItem.Click += ResetToDefaultsMenuItemClickEvent;
            // 
            // ClearAllMarkersToolStripMenuItem
            // 
            ClearAllMarkersToolStripMenuItem.Name = "ClearAllMarkersToolStripMenuItem";
            resources.ApplyResources(ClearAllMarkersToolStripMenuItem, "ClearAllMarkersToolStripMenuItem");
            ClearAllMarkersToolStripMenuItem.Click += ClearAllMarkersMenuItemClickEvent;
            // 
            // SourceToolStripMenuItem
            // 
            SourceToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { RunToolStripMenuItem, RunSelectedToolStripMenuItem, DebugToolStripMenuItem, ToolStripSeparator24, ToggleBreakpointToolStripMenuItem, ClearAllBreakpointsToolStripMenuItem, ClearInactiveBreakpointsToolStripMenuItem, ClearInvalidBreakpointsToolStripMenuItem, ToolStripSeparator25, DeactivateBreakpointsToolStripMenuItem, ReactivateBreakpointsToolStripMenuItem });
            SourceToolStripMenuItem.Name = "SourceToolStripMenuItem";
            resources.ApplyResources(SourceToolStripMenuItem, "SourceToolStripMenuItem");
            SourceToolStripMenuItem.DropDownOpening += SourceToolStripMenuItem_DropDownOpening;
            // 
            // RunToolStripMenuItem
            // 
            RunToolStripMenuItem.Name = "RunToolStripMenuItem";
            resources.ApplyResources(RunToolStripMenuItem, "RunToolStripMenuItem");
            RunToolStripMenuItem.Click += RunMenuItemClickEvent;
            // 
            // RunSelectedToolStripMenuItem
            // 
            RunSelectedToolStripMenuItem.Name = "RunSelectedToolStripMenuItem";
            resources.ApplyResources(RunSelectedToolStripMenuItem, "RunSelectedToolStripMenuItem");
            RunSelectedToolStripMenuItem.Click += RunSelectedEvent;
            // 
            // DebugToolStripMenuItem
            // 
            DebugToolStripMenuItem.Name = "DebugToolStripMenuItem";
            resources.ApplyResources(DebugToolStripMenuItem, "DebugToolStripMenuItem");
            DebugToolStripMenuItem.Click += DebugMenuItemClickEvent;
            // 
            // ToolStripSeparator24
            // 
            ToolStripSeparator24.Margin = new Padding(0, 5, 0, 5);
            ToolStripSeparator24.Name = "ToolStripSeparator24";
            resources.ApplyResources(ToolStripSeparator24, "ToolStripSeparator24");
            // 
            // ToggleBreakpointToolStripMenuItem
            // 
            ToggleBreakpointToolStripMenuItem.Name = "ToggleBreakpointToolStripMenuItem";
            resources.ApplyResources(ToggleBreakpointToolStripMenuItem, "ToggleBreakpointToolStripMenuItem");
            ToggleBreakpointToolStripMenuItem.Click += ToggleBreakpointMenuItemClickEvent;
            // 
            // ClearAllBreakpointsToolStripMenuItem
            // 
            ClearAllBreakpointsToolStripMenuItem.Name = "ClearAllBreakpointsToolStripMenuItem";
            resources.ApplyResources(ClearAllBreakpointsToolStripMenuItem, "ClearAllBreakpointsToolStripMenuItem");
            ClearAllBreakpointsToolStripMenuItem.Click += ClearAllBreakpointsMenuItemClickEvent;
            // 
            // ClearInactiveBreakpointsToolStripMenuItem
            // 
            ClearInactiveBreakpointsToolStripMenuItem.Name = "ClearInactiveBreakpointsToolStripMenuItem";
            resources.ApplyResources(ClearInactiveBreakpointsToolStripMenuItem, "ClearInactiveBreakpointsToolStripMenuItem");
            ClearInactiveBreakpointsToolStripMenuItem.Click += ClearInactiveBreakpointsMenuItemClickEvent;
            // 
            // ClearInvalidBreakpointsToolStripMenuItem
            // 
            ClearInvalidBreakpointsToolStripMenuItem.Name = "ClearInvalidBreakpointsToolStripMenuItem";
            resources.ApplyResources(ClearInvalidBreakpointsToolStripMenuItem, "ClearInvalidBreakpointsToolStripMenuItem");
            ClearInvalidBreakpointsToolStripMenuItem.Click += ClearInvalidBreakpointsMenuItemClickEvent;
            // 
            // ToolStripSeparator25
            // 
            ToolStripSeparator25.Margin = new Padding(0, 5, 0, 5);
            ToolStripSeparator25.Name = "ToolStripSeparator25";
            resources.ApplyResources(ToolStripSeparator25, "ToolStripSeparator25");
            // 
            // DeactivateBreakpointsToolStripMenuItem
            // 
            DeactivateBreakpointsToolStripMenuItem.Name = "DeactivateBreakpointsToolStripMenuItem";
            resources.ApplyResources(DeactivateBreakpointsToolStripMenuItem, "DeactivateBreakpointsToolStripMenuItem");
            DeactivateBreakpointsToolStripMenuItem.Click += DeactivateBreakpointsMenuItemClickEvent;
            // 
            // ReactivateBreakpointsToolStripMenuItem
            // 
            ReactivateBreakpointsToolStripMenuItem.Name = "ReactivateBreakpointsToolStripMenuItem";
            resources.ApplyResources(ReactivateBreakpointsToolStripMenuItem, "ReactivateBreakpointsToolStripMenuItem");
            ReactivateBreakpointsToolStripMenuItem.Click += ReactivateBreakpointsMenuItemClickEvent;
            // 
            // ToolsToolStripMenuItem
            // 
            ToolsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { OptionsToolStripMenuItem, ToolStripSeparator7, ResetScriptEngineToolStripMenuItem });
            ToolsToolStripMenuItem.Name = "ToolsToolStripMenuItem";
            resources.ApplyResources(ToolsToolStripMenuItem, "ToolsToolStripMenuItem");
            // 
            // OptionsToolStripMenuItem
            // 
            OptionsToolStripMenuItem.Name = "OptionsToolStripMenuItem";
            resources.ApplyResources(OptionsToolStripMenuItem, "OptionsToolStripMenuItem");
            OptionsToolStripMenuItem.Click += OptionsMenuItemClickEvent;
            // 
            // ToolStripSeparator7
            // 
            ToolStripSeparator7.Margin = new Padding(0, 5, 0, 5);
            ToolStripSeparator7.Name = "ToolStripSeparator7";
            resources.ApplyResources(ToolStripSeparator7, "ToolStripSeparator7");
            // 
            // ResetScriptEngineToolStripMenuItem
            // 
            ResetScriptEngineToolStripMenuItem.Name = "ResetScriptEngineToolStripMenuItem";
            resources.ApplyResources(ResetScriptEngineToolStripMenuItem, "ResetScriptEngineToolStripMenuItem");
            ResetScriptEngineToolStripMenuItem.Click += ResetScriptEngineToolStripMenuItem_Click;
            // 
            // HelpToolStripMenuItem
            // 
            HelpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { RhinoScriptHelpToolStripMenuItem, toolStripMenuItem3, CustomHelpToolStripMenuItem, VbScriptOnlineToolStripMenuItem, rhinoScriptDiscussionOnDiscourseToolStripMenuItem, toolStripSeparator8, RhinoScript101ToolStripMenuItem });
            HelpToolStripMenuItem.Name = "HelpToolStripMenuItem";
            resources.ApplyResources(HelpToolStripMenuItem, "HelpToolStripMenuItem");
            // 
            // RhinoScriptHelpToolStripMenuItem
            // 
            RhinoScriptHelpToolStripMenuItem.Name = "RhinoScriptHelpToolStripMenuItem";
            resources.ApplyResources(RhinoScriptHelpToolStripMenuItem, "RhinoScriptHelpToolStripMenuItem");
            RhinoScriptHelpToolStripMenuItem.Click += RhinoScriptHelpMenuItemClickEvent;
            // 
            // toolStripMenuItem3
            // 
            toolStripMenuItem3.Name = "toolStripMenuItem3";
            resources.ApplyResources(toolStripMenuItem3, "toolStripMenuItem3");
            // 
            // CustomHelpToolStripMenuItem
            // 
            CustomHelpToolStripMenuItem.Name = "CustomHelpToolStripMenuItem";
            resources.ApplyResources(CustomHelpToolStripMenuItem, "CustomHelpToolStripMenuItem");
            CustomHelpToolStripMenuItem.Click += OnLineHelpMenuItemClickEvent;
            // 
            // VbScriptOnlineToolStripMenuItem
            // 
            VbScriptOnlineToolStripMenuItem.Name = "VbScriptOnlineToolStripMenuItem";
            resources.ApplyResources(VbScriptOnlineToolStripMenuItem, "VbScriptOnlineToolStripMenuItem");
            VbScriptOnlineToolStripMenuItem.Click += OnLineSamplesMenuItemClickEvent;
            // 
            // rhinoScriptDiscussionOnDiscourseToolStripMenuItem
            // 
            rhinoScriptDiscussionOnDiscourseToolStripMenuItem.Name = "rhinoScriptDiscussionOnDiscourseToolStripMenuItem";
            resources.ApplyResources(rhinoScriptDiscussionOnDiscourseToolStripMenuItem, "rhinoScriptDiscussionOnDiscourseToolStripMenuItem");
            rhinoScriptDiscussionOnDiscourseToolStripMenuItem.Click += rhinoScriptDiscussionOnDiscourseToolStripMenuItem_Click;
            // 
            // toolStripSeparator8
            // 
            toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(toolStripSeparator8, "toolStripSeparator8");
            // 
            // RhinoScript101ToolStripMenuItem
            // 
            RhinoScript101ToolStripMenuItem.BackColor = Color.Transparent;
            resources.ApplyResources(RhinoScript101ToolStripMenuItem, "RhinoScript101ToolStripMenuItem");
            RhinoScript101ToolStripMenuItem.Name = "RhinoScript101ToolStripMenuItem";
            RhinoScript101ToolStripMenuItem.Click += RhinoScript101MenuItemClickEvent;
            // 
            // m_menuEdit
            // 
            m_menuEdit.Items.AddRange(new ToolStripItem[] { UndoToolStripMenuItem, RedoToolStripMenuItem, ToolStripSeparator14, CutToolStripMenuItem, CopyToolStripMenuItem, PasteToolStripMenuItem, DeleteToolStripMenuItem, ToolStripSeparator15, SelectAllToolStripMenuItem, SelectNoneToolStripMenuItem, SelectionToolStripMenuItem, ToolStripSeparator16, ReformatDocumentToolStripMenuItem, SnippetsToolStripMenuItem, ToolStripSeparator17, FindToolStripMenuItem, FindNextToolStripMenuItem, FindPreviousToolStripMenuItem, ToolStripSeparator23, ReplaceToolStripMenuItem, FindInFilesToolStripMenuItem, GotoLineToolStripMenuItem, ToolStripSeparator21, OutliningToolStripMenuItem });
            m_menuEdit.Name = "EditMenuStrip";
            resources.ApplyResources(m_menuEdit, "m_menuEdit");
            // 
            // UndoToolStripMenuItem
            // 
            UndoToolStripMenuItem.Name = "UndoToolStripMenuItem";
            resources.ApplyResources(UndoToolStripMenuItem, "UndoToolStripMenuItem");
            UndoToolStripMenuItem.Click += UndoMenuItemClickEvent;
            // 
            // RedoToolStripMenuItem
            // 
            RedoToolStripMenuItem.Name = "RedoToolStripMenuItem";
            resources.ApplyResources(RedoToolStripMenuItem, "RedoToolStripMenuItem");
            RedoToolStripMenuItem.Click += RedoMenuItemClickEvent;
            // 
            // ToolStripSeparator14
            // 
            ToolStripSeparator14.Margin = new Padding(0, 5, 0, 5);
            ToolStripSeparator14.Name = "ToolStripSeparator14";
            resources.ApplyResources(ToolStripSeparator14, "ToolStripSeparator14");
            // 
            // CutToolStripMenuItem
            // 
            CutToolStripMenuItem.Name = "CutToolStripMenuItem";
            resources.ApplyResources(CutToolStripMenuItem, "CutToolStripMenuItem");
            CutToolStripMenuItem.Click += CutMenuItemClickEvent;
            // 
            // CopyToolStripMenuItem
            // 
            CopyToolStripMenuItem.Name = "CopyToolStripMenuItem";
            resources.ApplyResources(CopyToolStripMenuItem, "CopyToolStripMenuItem");
            CopyToolStripMenuItem.Click += CopyMenuItemClickEvent;
            // 
            // PasteToolStripMenuItem
            // 
            PasteToolStripMenuItem.Name = "PasteToolStripMenuItem";
            resources.ApplyResources(PasteToolStripMenuItem, "PasteToolStripMenuItem");
            PasteToolStripMenuItem.Click += PasteMenuItemClickEvent;
            // 
            // DeleteToolStripMenuItem
            // 
            DeleteToolStripMenuItem.Name = "DeleteToolStripMenuItem";
            resources.ApplyResources(DeleteToolStripMenuItem, "DeleteToolStripMenuItem");
            DeleteToolStripMenuItem.Click += DeleteMenuItemClickEvent;
            // 
            // ToolStripSeparator15
            // 
            ToolStripSeparator15.Margin = new Padding(0, 5, 0, 5);
            ToolStripSeparator15.Name = "ToolStripSeparator15";
            resources.ApplyResources(ToolStripSeparator15, "ToolStripSeparator15");
            // 
            // SelectAllToolStripMenuItem
            // 
            SelectAllToolStripMenuItem.Name = "SelectAllToolStripMenuItem";
            resources.ApplyResources(SelectAllToolStripMenuItem, "SelectAllToolStripMenuItem");
            SelectAllToolStripMenuItem.Click += SelectAllMenuItemClickEvent;
            SelectNoneToolStripMenuItem.Name = "SelectNoneToolStripMenuItem";
            resources.ApplyResources(SelectNoneToolStripMenuItem, "SelectNoneToolStripMenuItem");
            SelectNoneToolStripMenuItem.Click += SelectNoneMenuItemClickEvent;
            // 
            // SelectionToolStripMenuItem
            // 
            SelectionToolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
            SelectionToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { CommentToolStripMenuItem, UncommentToolStripMenuItem, ToolStripSeparator18, IndentBlockToolStripMenuItem, UnindentBlockToolStripMenuItem, toolStripMenuItem5, ToLowerCaseToolStripMenuItem, ToUpperCaseToolStripMenuItem, ToPascalCaseToolStripMenuItem, ToolStripSeparator19, RemoveLeadingSpacesToolStripMenuItem, RemoveTrailingSpacesToolStripMenuItem, toolStripMenuItem4, ConvertSpacesToTabsToolStripMenuItem, ConvertTabsToSpacesToolStripMenuItem });
            SelectionToolStripMenuItem.Name = "SelectionToolStripMenuItem";
            resources.ApplyResources(SelectionToolStripMenuItem, "SelectionToolStripMenuItem");
            // 
            // CommentToolStripMenuItem
            // 
            CommentToolStripMenuItem.Name = "CommentToolStripMenuItem";
            resources.ApplyResources(CommentToolStripMenuItem, "CommentToolStripMenuItem");
            CommentToolStripMenuItem.Click += CommentMenuItemClickEvent;
            // 
            // UncommentToolStripMenuItem
            // 
            UncommentToolStripMenuItem.Name = "UncommentToolStripMenuItem";
            resources.ApplyResources(UncommentToolStripMenuItem, "UncommentToolStripMenuItem");
            UncommentToolStripMenuItem.Click += UncommentMenuItemClickEvent;
            // 
            // ToolStripSeparator18
            // 
            ToolStripSeparator18.Margin = new Padding(0, 5, 0, 5);
            ToolStripSeparator18.Name = "ToolStripSeparator18";
            resources.ApplyResources(ToolStripSeparator18, "ToolStripSeparator18");
            // 
            // IndentBlockToolStripMenuItem
            // 
            IndentBlockToolStripMenuItem.Name = "IndentBlockToolStripMenuItem";
            resources.ApplyResources(IndentBlockToolStripMenuItem, "IndentBlockToolStripMenuItem");
            IndentBlockToolStripMenuItem.Click += IndentBlockMenuItemClickEvent;
            // 
            // UnindentBlockToolStripMenuItem
            // 
            UnindentBlockToolStripMenuItem.Name = "UnindentBlockToolStripMenuItem";
            resources.ApplyResources(UnindentBlockToolStripMenuItem, "UnindentBlockToolStripMenuItem");
            UnindentBlockToolStripMenuItem.Click += UnindentBlockMenuItemClickEvent;
            // 
            // toolStripMenuItem5
            // 
            toolStripMenuItem5.Name = "toolStripMenuItem5";
            resources.ApplyResources(toolStripMenuItem5, "toolStripMenuItem5");
            // 
            // ToLowerCaseToolStripMenuItem
            // 
            ToLowerCaseToolStripMenuItem.Name = "ToLowerCaseToolStripMenuItem";
            resources.ApplyResources(ToLowerCaseToolStripMenuItem, "ToLowerCaseToolStripMenuItem");
            ToLowerCaseToolStripMenuItem.Click += ToLowerCaseMenuItemClickEvent;
            // 
            // ToUpperCaseToolStripMenuItem
            // 
            ToUpperCaseToolStripMenuItem.Name = "ToUpperCaseToolStripMenuItem";
            resources.ApplyResources(ToUpperCaseToolStripMenuItem, "ToUpperCaseToolStripMenuItem");
            ToUpperCaseToolStripMenuItem.Click += ToUpperCaseMenuItemClickEvent;
            // 
            // ToPascalCaseToolStripMenuItem
            // 
            ToPascalCaseToolStripMenuItem.Name = "ToPascalCaseToolStripMenuItem";
            resources.ApplyResources(ToPascalCaseToolStripMenuItem, "ToPascalCaseToolStripMenuItem");
            ToPascalCaseToolStripMenuItem.Click += ToPascalCaseMenuItemClickEvent;
            // 
            // ToolStripSeparator19
            // 
            ToolStripSeparator19.Margin = new Padding(0, 5, 0, 5);
            ToolStripSeparator19.Name = "ToolStripSeparator19";
            resources.ApplyResources(ToolStripSeparator19, "ToolStripSeparator19");
            // 
            // RemoveLeadingSpacesToolStripMenuItem
            // 
            RemoveLeadingSpacesToolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
            RemoveLeadingSpacesToolStripMenuItem.Name = "RemoveLeadingSpacesToolStripMenuItem";
            resources.ApplyResources(RemoveLeadingSpacesToolStripMenuItem, "RemoveLeadingSpacesToolStripMenuItem");
            RemoveLeadingSpacesToolStripMenuItem.Click += RemoveLeadingSpacesMenuItemClickEvent;
            // 
            // RemoveTrailingSpacesToolStripMenuItem
            // 
            RemoveTrailingSpacesToolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
            RemoveTrailingSpacesToolStripMenuItem.Name = "RemoveTrailingSpacesToolStripMenuItem";
            resources.ApplyResources(RemoveTrailingSpacesToolStripMenuItem, "RemoveTrailingSpacesToolStripMenuItem");
            RemoveTrailingSpacesToolStripMenuItem.Click += RemoveTrailingSpacesMenuItemClickEvent;
            // 
            // toolStripMenuItem4
            // 
            toolStripMenuItem4.Name = "toolStripMenuItem4";
            resources.ApplyResources(toolStripMenuItem4, "toolStripMenuItem4");
            // 
            // ConvertSpacesToTabsToolStripMenuItem
            // 
            ConvertSpacesToTabsToolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
            ConvertSpacesToTabsToolStripMenuItem.Name = "ConvertSpacesToTabsToolStripMenuItem";
            resources.ApplyResources(ConvertSpacesToTabsToolStripMenuItem, "ConvertSpacesToTabsToolStripMenuItem");
            ConvertSpacesToTabsToolStripMenuItem.Click += ConvertSpacesToTabsMenuItemClickEvent;
            // 
            // ConvertTabsToSpacesToolStripMenuItem
            // 
            ConvertTabsToSpacesToolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
            ConvertTabsToSpacesToolStripMenuItem.Name = "ConvertTabsToSpacesToolStripMenuItem";
            resources.ApplyResources(ConvertTabsToSpacesToolStripMenuItem, "ConvertTabsToSpacesToolStripMenuItem");
            ConvertTabsToSpacesToolStripMenuItem.Click += ConvertTabsToSpacesMenuItemClickEvent;
            // 
            // ToolStripSeparator16
            // 
            ToolStripSeparator16.Margin = new Padding(0, 5, 0, 5);
            ToolStripSeparator16.Name = "ToolStripSeparator16";
            resources.ApplyResources(ToolStripSeparator16, "ToolStripSeparator16");
            // 
            // ReformatDocumentToolStripMenuItem
            // 
            ReformatDocumentToolStripMenuItem.Name = "ReformatDocumentToolStripMenuItem";
            resources.ApplyResources(ReformatDocumentToolStripMenuItem, "ReformatDocumentToolStripMenuItem");
            ReformatDocumentToolStripMenuItem.Click += ReformatDocumentMenuItemClickEvent;
            // 
            // SnippetsToolStripMenuItem
            // 
            SnippetsToolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
            SnippetsToolStripMenuItem.Name = "SnippetsToolStripMenuItem";
            resources.ApplyResources(SnippetsToolStripMenuItem, "SnippetsToolStripMenuItem");
            // 
            // ToolStripSeparator17
            // 
            ToolStripSeparator17.Margin = new Padding(0, 5, 0, 5);
            ToolStripSeparator17.Name = "ToolStripSeparator17";
            resources.ApplyResources(ToolStripSeparator17, "ToolStripSeparator17");
            // 
            // FindToolStripMenuItem
            // 
            FindToolStripMenuItem.Name = "FindToolStripMenuItem";
            resources.ApplyResources(FindToolStripMenuItem, "FindToolStripMenuItem");
            FindToolStripMenuItem.Click += FindMenuItemClickEvent;
            // 
            // FindNextToolStripMenuItem
            // 
            FindNextToolStripMenuItem.Name = "FindNextToolStripMenuItem";
            resources.ApplyResources(FindNextToolStripMenuItem, "FindNextToolStripMenuItem");
            FindNextToolStripMenuItem.Click += FindNextMenuItemClickEvent;
            // 
            // FindPreviousToolStripMenuItem
            // 
            FindPreviousToolStripMenuItem.Name = "FindPreviousToolStripMenuItem";
            resources.ApplyResources(FindPreviousToolStripMenuItem, "FindPreviousToolStripMenuItem");
            FindPreviousToolStripMenuItem.Click += FindPreviousMenuItemClickEvent;
            // 
            // ToolStripSeparator23
            // 
            ToolStripSeparator23.Margin = new Padding(0, 5, 0, 5);
            ToolStripSeparator23.Name = "ToolStripSeparator23";
            resources.ApplyResources(ToolStripSeparator23, "ToolStripSeparator23");
            // 
            // ReplaceToolStripMenuItem
            // 
            ReplaceToolStripMenuItem.Name = "ReplaceToolStripMenuItem";
            resources.ApplyResources(ReplaceToolStripMenuItem, "ReplaceToolStripMenuItem");
            ReplaceToolStripMenuItem.Click += ReplaceMenuItemClickEvent;
            FindInFilesToolStripMenuItem.Name = "FindInFilesToolStripMenuItem";
            resources.ApplyResources(FindInFilesToolStripMenuItem, "FindInFilesToolStripMenuItem");
            FindInFilesToolStripMenuItem.Click += FindInFilesMenuItemClickEvent;
            // 
            // GotoLineToolStripMenuItem
            // 
            GotoLineToolStripMenuItem.Name = "GotoLineToolStripMenuItem";
            resources.ApplyResources(GotoLineToolStripMenuItem, "GotoLineToolStripMenuItem");
            GotoLineToolStripMenuItem.Click += GotoLineMenuItemClickEvent;
            // 
            // ToolStripSeparator21
            // 
            ToolStripSeparator21.Margin = new Padding(0, 5, 0, 5);
            ToolStripSeparator21.Name = "ToolStripSeparator21";
            resources.ApplyResources(ToolStripSeparator21, "ToolStripSeparator21");
            // 
            // OutliningToolStripMenuItem
            // 
            OutliningToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { ToggleAllOutliningToolStripMenuItem, StopOutliningToolStripMenuItem, CollapseToDefinitionsToolStripMenuItem });
            OutliningToolStripMenuItem.Name = "OutliningToolStripMenuItem";
            resources.ApplyResources(OutliningToolStripMenuItem, "OutliningToolStripMenuItem");
            // 
            // ToggleAllOutliningToolStripMenuItem
            // 
            ToggleAllOutliningToolStripMenuItem.Name = "ToggleAllOutliningToolStripMenuItem";
            resources.ApplyResources(ToggleAllOutliningToolStripMenuItem, "ToggleAllOutliningToolStripMenuItem");
            ToggleAllOutliningToolStripMenuItem.Click += ToggleAllOutliningMenuItemClickEvent;
            // 
            // StopOutliningToolStripMenuItem
            // 
            StopOutliningToolStripMenuItem.Name = "StopOutliningToolStripMenuItem";
            resources.ApplyResources(StopOutliningToolStripMenuItem, "StopOutliningToolStripMenuItem");
            StopOutliningToolStripMenuItem.Click += StopOutliningMenuItemClickEvent;
            // 
            // CollapseToDefinitionsToolStripMenuItem
            // 
            CollapseToDefinitionsToolStripMenuItem.Name = "CollapseToDefinitionsToolStripMenuItem";
            resources.ApplyResources(CollapseToDefinitionsToolStripMenuItem, "CollapseToDefinitionsToolStripMenuItem");
            CollapseToDefinitionsToolStripMenuItem.Click += CollapseToDefinitionsMenuItemClickEvent;
            // 
            // imgSyntaxTree
            // 
            imgSyntaxTree.ImageStream = (ImageListStreamer)resources.GetObject("imgSyntaxTree.ImageStream");
            imgSyntaxTree.TransparentColor = Color.Transparent;
            imgSyntaxTree.Images.SetKeyName(0, "NullItem.png");
            imgSyntaxTree.Images.SetKeyName(1, "ClosedCategory.png");
            imgSyntaxTree.Images.SetKeyName(2, "OpenCategory.png");
            imgSyntaxTree.Images.SetKeyName(3, "Member_32bit.png");
            imgSyntaxTree.Images.SetKeyName(4, "AdvancedSearch.png");
            // 
            // m_scriptserver_control
            // 
            m_scriptserver_control.AllowDrop = true;
            m_scriptserver_control.AutoValidate = AutoValidate.EnableAllowFocusChange;
            m_scriptserver_control.BackColor = SystemColors.Control;
            m_scriptserver_control.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(m_scriptserver_control, "m_scriptserver_control");
            m_scriptserver_control.Name = "m_scriptserver_control";
            // 
            // m_docked_content
            // 
            m_docked_content.BackColor = SystemColors.Control;
            m_docked_content.Closed = false;
            resources.ApplyResources(m_docked_content, "m_docked_content");
            m_docked_content.FrameContent = null;
            m_docked_content.MaximumBreadth = 500;
            m_docked_content.Name = "m_docked_content";
            // 
            // MainWindow
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(m_scriptserver_control);
            Controls.Add(m_docked_content);
            Controls.Add(m_standard_toolbar);
            Controls.Add(m_main_menu);
            KeyPreview = true;
            MainMenuStrip = m_main_menu;
            Name = "MainWindow";
            ShowInTaskbar = true;
            SizeGripStyle = SizeGripStyle.Hide;
            FormClosing += MainWindowClosingEvent;
            Load += LoadEvent;
            KeyDown += MainWindowKeyDownEvent;
            ((ISupportInitialize)StatusBarExpireTimer).EndInit();
            m_standard_toolbar.ResumeLayout(false);
            m_standard_toolbar.PerformLayout();
            m_main_menu.ResumeLayout(false);
            m_main_menu.PerformLayout();
            m_menuEdit.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        //
        // ---------------------------------------------------------
        // SetWindowTheme : 
        // ---------------------------------------------------------
        [DllImport("uxtheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
        private static extern int SetWindowTheme(IntPtr hWnd, string pszSubAppName, string pszSubIdList);
    }
}
