/*
 * Keeps the QWhale SyntaxEdit pointed at whichever script document Documents reports as active,
 * and builds on it the script editor's run, debug, breakpoint, drawing and status-bar features.
 * The constructor subscribes to the active-document event and publishes the instance through
 * ScriptServer. LoadEvent, at run time only, builds CurrentParser, loads settings and opens a
 * first document. That opening fires DocumentEvents_OnScriptSetActive, which swaps the editor's
 * Source, reformats the text and revalidates breakpoints. CurrentParser's SyntaxTree is shared by
 * the bracket drawing, the status-bar procedure lookup, the procedure/variable popup and the debug
 * composer, which copies each line and prefixes the breakpoint lines with VBScript breakpoint
 * calls. Breakpoints live as integer line styles in the active document's source, with -1 for
 * none, 0 for active, 1 for inactive and 2 for a marked invalid line.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Rhino;
using Rhino.Commands;
using RhinoWindows.Forms;
using RhinoWindows.Runtime;

using QWhale.Syntax;
using QWhale.Syntax.Parsers;
using QWhale.Syntax.CodeCompletion;
using Syntax;
using QWhale.Editor;
using QWhale.Editor.TextSource;

using Utility;
using PersistentSettings = Utility.PersistentSettings;

using ScriptEditor.Model;
using System.Reflection;
using System.Diagnostics;

namespace ScriptEditor.Controls
{
    /// <summary>
    /// A custom Windows user control managing a tab control and actively
    /// displaying one text editor to the user.
    /// </summary>
    partial class FileServer
    {
        protected enum BreakPoint
        {
            NoBreakPoint = 0,
            FindMark = 1,
            ActiveBreakPoint = 2,
            InActiveBreakpoint = 3
        }

        #region variables
        // VbScriptParser
        public VbScriptParser CurrentParser = new VbScriptParser();

        /// <summary>
        /// Vertical pixel offset added to bracket end points. DrawStructures recomputes it on every
        /// paint, so 10 only applies until the first paint.
        /// </summary>
        int m_lineheight = 10;
        /// <summary>
        /// int.MinValue is the sentinel for "no selection saved". EditorDragEnterEvent stores the
        /// selection only for copy drags, and EditorDragLeaveEvent restores it only when the
        /// sentinel has been replaced.
        /// </summary>
        int dragdrop_SelStart = int.MinValue;
        int dragdrop_SelLength = int.MinValue;

        /// <summary>
        /// Given by SetMenuStrip and attached to the editor on the first right-click that finds the
        /// editor without a context menu.
        /// </summary>
        private ContextMenuStrip m_editmenustrip;
        /// <summary>
        /// Tint derived from the editor's back colour on every DrawStructures call and used for all
        /// bracket lines in that paint.
        /// </summary>
        private Color m_proc_bracket_color;

        // Status Bar Scrolling
        protected bool m_IsScrollingStatusBar;
        /// <summary>
        /// Line index and screen Y recorded when a drag on the line label starts. The pixel origin
        /// is shifted whenever the cursor is wrapped to the opposite screen edge, so the computed
        /// line offset stays continuous.
        /// </summary>
        protected int m_ScrollStartIndex = -1;
        protected int m_ScrollStartPixel = -1;
        #endregion // variables

        /// <summary>
        /// Holds the most recently constructed FileServer. Any later instance replaces the
        /// reference.
        /// </summary>
        public static FileServer ScriptServer { get; private set; }
        public FileServer()
        {
            ImeMode = System.Windows.Forms.ImeMode.NoControl;

            // Must run before any use of m_text_editor, because the designer code is what creates
            // the editor and the other child controls.
            InitializeComponent();

            m_text_editor.ImeMode = ImeMode.NoControl;

            ScriptServer = this;

            // From here on, every change of active document drives
            // DocumentEvents_OnScriptSetActive, which attaches that document's source to this
            // editor.
            DocumentEvents.OnSetActiveDocument += DocumentEvents_OnScriptSetActive;

            FormUtilities.InitializeUserControl(this);
        }

        /// <summary>
        /// Wired to Load by the designer code. At design time nothing further happens, so the
        /// parser, settings and documents are never touched inside the designer.
        /// </summary>
        private void LoadEvent(object sender, EventArgs e)
        {
            // Kept in a separate method so that nothing is loaded at design time,
            // which could crash Visual Studio.
            if (!DesignMode)
            {
                LoadEventNotDesignMode();
            }
        }

        public QWhale.Editor.SyntaxEdit TextEditor
        {
            get
            {
                return m_text_editor;
            }
        }

        /// <summary>
        /// Order matters here. The parser and settings are set up before any document is opened,
        /// because opening a document raises the active-document event, which reformats and
        /// revalidates breakpoints against CurrentParser.
        /// </summary>
        private void LoadEventNotDesignMode()
        {
            CurrentParser = CreateDefaultVBScriptParser(true);

            LoadEditorSettings();

            // Gives the gutter the designer image list, so markers can draw the breakpoint bitmaps
            // keyed at indices 0 to 3.
            m_text_editor.Gutter.Images = m_gutter_icons;

            // The document manager makes a new default document when
            // there are absolutely no documents in the manager
            if (Documents.DocumentCount == 0)
            {
                MRUFileServer.InitializeMRUFileServer();

                if (MRUFileServer.MruRecordCount() > 0)
                {
                    List<System.IO.FileInfo> fileList = MRUFileServer.GetMRURecords();

                    // Equals min(Count, 1) - 1, so at most one file is opened: fileList[0]. For
                    // example, Count 5 gives 0 and opens one file, while Count 0 gives -1 and the
                    // loop does not run.
                    int upperBound = (fileList.Count < 1 ? fileList.Count : 1) - 1;
                    for (int i = upperBound; i >= 0; i--)
                    {
                        Documents.OpenDocument(fileList[i].FullName);
                    }
                }
                else
                {
                    // Runs only when no MRU records exist and the manager holds no documents, so
                    // the user always starts with one document.
                    Documents.NewDefaultRhinoScript(true);
                }
            }

            // Transfer focus to the text editor:
            m_text_editor.Select();

            // Adjust keyboard mappings
            SetupEditorKeyboardMappings(m_text_editor);

            // Replaces the editor's own search and goto dialogs with this plug-in's forms.
            // DisplayFindDialog, DisplayReplaceDialog and DisplayGotoLineDialog then show these.
            m_text_editor.SearchDialog = new Forms.SearchDialog();
            m_text_editor.GotoLineDialog = new Forms.GotoDialog();
        }

        /// <summary>
        /// The editor's own keys for the jobs the menus' shortcut keys name; the menus take a key
        /// first, so these act only where no menu item did.
        /// </summary>
        private void SetupEditorKeyboardMappings(SyntaxEdit editor)
        {
            // Removing before adding keeps exactly one subscription, however often this runs.
            // DocumentEvents_OnScriptSetActive calls it on every document switch.
            editor.KeyDown -= EditorKeyDownEvent;
            editor.KeyDown += EditorKeyDownEvent;
        }

        /// <summary>
        /// Marks the key handled up front and clears the flag only in the default branch, so only
        /// the listed combinations are consumed. KeyData includes modifiers: Shift+F3 reaches
        /// FindPrevious rather than FindNext, and a combination such as Ctrl+Shift+F matches no
        /// case.
        /// </summary>
        private void EditorKeyDownEvent(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            switch (e.KeyData)
            {
                case Keys.F3: FindNext(); break;
                case Keys.Shift | Keys.F3: FindPrevious(); break;
                case Keys.F5: RunScript(); break;
                case Keys.F9: DefaultBreakPointToggle(); break;
                case Keys.Control | Keys.F: DisplayFindDialog(); break;
                case Keys.Control | Keys.H: DisplayReplaceDialog(); break;
                case Keys.Control | Keys.G: DisplayGotoLineDialog(); break;
                case Keys.Control | Keys.Z: Undo(); break;
                case Keys.Control | Keys.Y: Redo(); break;
                default: e.Handled = false; break;
            }
        }

        /// <summary>
        /// The strip is not shown here. EditorMouseDownEvent attaches it to the editor on a
        /// right-click.
        /// </summary>
        public void SetMenuStrip(ContextMenuStrip strip)
        {
            m_editmenustrip = strip;
        }

        /// <summary>
        /// Create a parser that recognizes VB keywords and functions.
        /// </summary>
        public static VbScriptParser CreateDefaultVBScriptParser(bool iIncludeRhinoScriptTree)
        {
            // Passing true asks for the RhinoScript tree as well as the VB keywords.
            // LoadEventNotDesignMode builds CurrentParser this way.
            return EditScriptPlugIn.CreateDefaultVBScriptParser(iIncludeRhinoScriptTree);
        }

        #region Main Editor Proxy Functions
        /// <summary>
        /// With no active document this yields a one-line VBScript that prints a notice. RunScript
        /// never runs it, because it returns false first, but ComposeUniqueVariableName does search
        /// it.
        /// </summary>
        public string ActiveText
        {
            get
            {                
                // Get the active document's text.
                ScriptDocument document = Documents.ActiveDocument;
                if (document != null)
                    return document.m_source.Text;

                return "Call Rhino.Print(\"No active script...\" & vbCrLf)";
            }
        }

        /// <summary>
        /// Wraps the content in a no-echo RunScript command line. For example, content "x = 1"
        /// gives "! -_NoEcho -_RunScript ( x = 1 )".
        /// </summary>
        public static string GetCommandLineScript(string content)
        {
            return "! -_NoEcho -_RunScript ( " + content + " )";
        }

        /// <summary>
        /// This is clean when not inside the script runner, or when the command stack is empty.
        /// More than one command is never clean. A single command is clean only when it is
        /// CmdRunActiveScript itself.
        /// </summary>
        protected bool IsCleanCommandStack()
        {
            // Outside the script runner nothing is running, so any command stack counts as clean.
            if (Command.InScriptRunnerCommand() == false)
                return true;

            Guid[] commandStack = Command.GetCommandStack();
            if (commandStack == null || commandStack.Length < 1)
                return true;
            if (commandStack.Length > 1)
                return false;

            // The type's GUID is what identifies CmdRunActiveScript on the command stack, so a
            // stack holding only that command counts as clean.
            Guid me = typeof(Commands.CmdRunActiveScript).GUID;
            return commandStack[0] == me;
        }

        /// <summary>
        /// Executes a script with the Rhino script runner.
        /// </summary>
        public bool RunScript()
        {
            return RunScript(null);
        }

        /// <summary>
        /// Needs an active document even when script text is passed in. A null or empty script
        /// falls back to the active document's whole text, and the conflict prompt proceeds only on
        /// Yes.
        /// </summary>
        public bool RunScript(string script)
        {
            ScriptDocument document = Documents.ActiveDocument;
            if (document == null)
                return false;

            if (!IsCleanCommandStack())
            {
                DialogResult result = System.Windows.Forms.MessageBox.Show("It appears a script is already active.\nDo you want to start another one regardless?\n\nRunning multiple scripts at the same time\ncan lead to unexpected results.", "Potential script conflict", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result != DialogResult.Yes)
                    return false;
            }

            if (string.IsNullOrEmpty(script))
                script = ActiveText;

            return HostUtils.RunRhinoScript(script);
        }
        
        /// <summary>
        /// Menu dispatch to run a script in a debugging session
        /// </summary>
        public bool RunDebugScript()
        {
            ScriptDocument document = Documents.ActiveDocument;
            if (document == null)
                return false;

            if (!IsCleanCommandStack())
            { 
                DialogResult result = System.Windows.Forms.MessageBox.Show("It appears a script is already active.\nDo you want to start another one regardless?\n\nRunning multiple scripts at the same time\ncan lead to unexpected results.", "Potential script conflict", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (result != DialogResult.Yes)
                    return false;
            }

            string script_content = ComposeBreakPointScript(Utility.PersistentSettings.BreakPoint_PerLine);
            if (script_content == null)
            {
                System.Windows.Forms.MessageBox.Show("Breakpoint code was not successfully added\nto the script. Debug mode will not run.", "Debug precompiler error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            // The engine is set up before the run: auto points do not stop execution, the cache
            // from earlier sessions is cleared, and the engine is enabled.
            EditScriptPlugIn.ThePlugIn.DebugEngine.BreakOnAutoPoints = false;
            EditScriptPlugIn.ThePlugIn.DebugEngine.ClearDebugCache();
            EditScriptPlugIn.ThePlugIn.DebugEngine.EngineEnabled = true;

            // Unlike RunScript, this path sends the instrumented text through RhinoApp's command
            // line, wrapped by GetCommandLineScript.
            return RhinoApp.RunScript(GetCommandLineScript(script_content), true);
        }

        #endregion // main editor proxy functions

        #region debugger
        /// <summary>
        /// Collects the recognized syntax nodes of the current parse tree.
        /// </summary>
        /// <param name="line">Line of code in document (zero-based)</param>
        /// <returns>A list of syntax nodes</returns>
        public ArrayList IterateSyntaxNodes(int line)
        {
            // Walks the whole tree from its root, independent of the line argument.
            ISyntaxTree tree = CurrentParser.SyntaxTree;

            ArrayList rlist = new ArrayList();
            IterateNodes(tree.Root, rlist);

            return rlist;
        }

        /// <summary>
        /// Pre-order walk. A node without RecognizedType is neither added nor descended into, so an
        /// unrecognized root yields an empty list.
        /// </summary>
        private void IterateNodes(ISyntaxNode node, ArrayList list)
        {
            if ((node.Options & SyntaxOptions.RecognizedType) != SyntaxOptions.RecognizedType)
                return;

            list.Add(node);
            if (node.HasChildren)
                foreach (ISyntaxNode child in node.Childs)
                    IterateNodes(child, list);
        }

        /// <summary>
        /// Returns null when there is no active document, when Option Explicit is missing, or when
        /// the embedded BreakPoint.source resource is absent. Otherwise it returns the document
        /// text plus a banner and that resource's code.
        /// </summary>
        private string ComposeBreakPointScript(bool breakAllLines)
        {
            if (Documents.ActiveDocument == null)
                return null;

            SyntaxTreeSwinger tree = new SyntaxTreeSwinger(CurrentParser.SyntaxTree, Documents.ActiveDocument.m_source);

            // Check if file should have breakpoint code added
            if (!tree.IsOptionExplicitDefined)
            {
                System.Windows.Forms.MessageBox.Show("Only scripts which declare Option Explicit can be debugged.\nDebugging will be aborted.", "RhinoScript Debugger", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return null;
            }

            // Get all the lines...
            string script_content = "";

            ISyntaxTree syntax_tree = CurrentParser.SyntaxTree;
            ITextStrings text_lines = Documents.ActiveDocument.m_source.Lines;
            // Lines are zero-based, and that same index is passed as the line number in each
            // breakpoint call.
            for (int i = 0; i < ((ICollection<string>)tree.Source.Lines).Count; i++)
            {
                // A non-zero result marks a line that cannot hold a breakpoint; that line is
                // copied unchanged, whatever its style.
                if (SyntaxTreeSwinger.IsValidBreakPointLine(syntax_tree, text_lines, i) != 0)
                {
                    script_content += ((IList<string>)tree.Source.Lines)[i] + "\n";
                    continue;
                }
                
                int line_style = tree.Source.LineStyles.GetLineStyle(i);
                if (line_style == 0 || line_style == 2)
                {
                    string break_call = ConstructBreakPointCall(i, Forms.BreakPointType.CustomBreakPoint, tree);
                    if (break_call != null)
                        script_content += break_call + " : ";
                }
                else if (breakAllLines)
                {
                    string break_call = ConstructBreakPointCall(i, Forms.BreakPointType.AutoExecPoint, tree);
                    if (break_call != null)
                        script_content += break_call + " : ";
                }

                script_content += ((IList<string>)tree.Source.Lines)[i] + "\n";
            }
            script_content += "\n";

            // Append the breakpoint code...
            script_content += "\n" + "'" + new string('-',100);
            script_content += "\n" + "'" + new string('-',10) + " RhinoScript debugging code... Added at Runtime by the RhinoScript editor";
            script_content += "\n" + "'" + new string('-', 100);
            script_content += "\n\n";
            
            System.IO.Stream inStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("ScriptEditor.Resources.BreakPoint.source");
            if (inStream == null)
                return null;

            System.IO.StreamReader reader = new System.IO.StreamReader(inStream);
            string source = reader.ReadToEnd();
            // Puts the plug-in's Id in place of the {{PLUGINUUID}} token in the appended
            // breakpoint code.
            source = source.Replace("{{PLUGINUUID}}", EditScriptPlugIn.ThePlugIn.Id.ToString());
            reader.Close();

            script_content += source;
            return script_content;
        }

        /// <summary>
        /// Returns null for any type other than the two handled, and callers then add only the
        /// original line. SetCurrentLine must run before the Find calls, because they answer for
        /// the current line. The arguments are the line, then two arrays each for globals, locals,
        /// parameters and members, in that order, which is nine arguments in all.
        /// </summary>
        private string ConstructBreakPointCall(int lineNumber, Forms.BreakPointType breakPointType, SyntaxTreeSwinger syntaxTree)
        {
            string call;
            switch (breakPointType)
            {
                case Forms.BreakPointType.CustomBreakPoint:
                    call = string.Format("Call RhinoScriptUserBreakPoint({0}, ", lineNumber);
                    break;
                case Forms.BreakPointType.AutoExecPoint:
                    call = string.Format("Call RhinoScriptAutoBreakPoint({0}, ", lineNumber);
                    break;
                default:
                    return null;
            }

            syntaxTree.SetCurrentLine(lineNumber);
            List<string> globals = syntaxTree.FindGlobalVariables();
            List<string> member_vars = syntaxTree.FindMemberVariables();
            List<string> locals = syntaxTree.FindLocalVariables();
            List<string> parameters = syntaxTree.FindParameterVariables();

            call += ConstructBreakPointParameterCombo(globals) + ", ";
            call += ConstructBreakPointParameterCombo(locals) + ", ";
            call += ConstructBreakPointParameterCombo(parameters) + ", ";
            call += ConstructBreakPointParameterCombo(member_vars) + ")";
            return call; 
        }

        /// <summary>
        /// Produces two VBScript arguments: the names as string literals, then the same names as
        /// expressions, so the breakpoint routine receives label and value side by side. For
        /// example, ["a", "b"] gives Array("a", "b"), Array(a, b), while null or empty gives Null,
        /// Null.
        /// </summary>
        private string ConstructBreakPointParameterCombo(List<string> list)
        {
            if ((list == null) || (list.Count == 0))
                return "Null, Null";

            List<string> val = new List<string>();
            val.AddRange(list);
            // The unquoted list is joined before the quoting loop below rewrites val, so src keeps
            // the bare names.
            string src = string.Join(", ", val.ToArray());

            for (int i = 0; i < list.Count; i++)
                val[i] = string.Format("\"{0}\"", val[i]);

            string lbl = string.Join(", ", val.ToArray());

            return string.Format("Array({0}), Array({1})", lbl, src);
        }
        #endregion // debugger

        #region misc functions

        /// <summary>
        /// Returns true if the text string starts with a the parameter
        /// keyword, and if the string is followed by a non-letter.
        /// </summary>
        public static bool CodeStringStartsWith(string iString, string iKeyword)
        {
            // Leading whitespace is trimmed and both sides compared upper-cased, so case never
            // matters. For example, "  dim x" matches "Dim" but "Dimension" does not, because a
            // letter follows the keyword. A following '_' or space still matches.
            iString = iString.ToUpperInvariant();
            iString = iString.TrimStart();
            if (!iString.StartsWith(iKeyword.ToUpperInvariant()))
                return false;
            // The keyword must not be followed by a letter or digit
            if (iString.Length > iKeyword.Length)
                if (System.Char.IsLetterOrDigit(System.Convert.ToChar(iString.Substring(iKeyword.Length, 1))))
                    return false;
            return true;
        }

        /// <summary>
        /// True when any keyword matches as in the single-keyword overload; an empty array gives
        /// false.
        /// </summary>
        public static bool CodeStringStartsWith(string iString, string[] iKeywords)
        {
            foreach (string str in iKeywords)
                if (CodeStringStartsWith(iString, str))
                    return true;
            return false;
        }

        /// <summary>
        /// Runs FixBreakPoint on every line of the active document.
        /// DocumentEvents_OnScriptSetActive calls it after each document switch.
        /// </summary>
        public void FixAllBreakPoints()
        {
            if (Documents.ActiveDocument == null)
                return;

            for (int i = 0; i < ((ICollection<string>)Documents.ActiveDocument.m_source.Lines).Count; i++)
                FixBreakPoint(i);
        }

        /// <summary>
        /// Performs a check to see if a script breakpoint can be placed
        /// for the given line, and then stores the breakpoint state.
        /// </summary>
        public void FixBreakPoint(int iLine)
        {
            if (Documents.ActiveDocument == null)
                return;

            // Only styles 0 and 1 are checked. Unstyled lines and lines already marked 2 are left
            // alone, so running this again changes nothing further.
            int state = Documents.ActiveDocument.m_source.LineStyles.GetLineStyle(iLine);
            if (state < 0 || state > 1)
                return;

            var tree = CurrentParser.SyntaxTree;
            var text = Documents.ActiveDocument.m_source.Lines;
            // Zero means the line may hold a breakpoint, and the style is kept.
            if (SyntaxTreeSwinger.IsValidBreakPointLine(tree, text, iLine) == 0)
                return;

            // A breakpoint on a line that cannot hold one is removed. With
            // BreakPoint_PreventInvalid off, it is replaced by the warning style 2.
            Documents.ActiveDocument.m_source.LineStyles.RemoveLineStyle(iLine);
            if (!Utility.PersistentSettings.BreakPoint_PreventInvalid)
                Documents.ActiveDocument.m_source.LineStyles.SetLineStyle(iLine, 2);
        }

        public void DefaultBreakPointToggle()
        {
            // The aim here is to toggle the presence of a breakpoint marker
            // at the cursor position. This is accomplished using the line styles
            // container in a source object.
            // 
            // The line styles container holds an integer over each line
            // For line index i: LineStyleContainer[i] = int
            //          int = -1: line carries no breakpoint
            //          int = 0: breakpoint is active
            //          int = 1: breakpoint is inactive
            // In this routine, line styles will hold the "is-breakpoint-active" state

            // Thus, breakpoint states will follow a consistent cycle if on same line:
            //      no breakpoint -> active breakpoint -> inactive breakpoint -> no breakpoint

            if (Documents.ActiveDocument == null)
                return;

            // Set even though the text does not change, so toggled breakpoints count as an edit to
            // the document.
            Documents.ActiveDocument.m_source.Modified = true;
            int iLine = Documents.ActiveDocument.m_source.Position.Y;

            switch (Documents.ActiveDocument.m_source.LineStyles.GetLineStyle(iLine))
            {
                case -1: // Set active BP state where there is noBP
                    Documents.ActiveDocument.m_source.LineStyles.SetLineStyle(iLine, 0);
                    // The newly set style is checked at once. On an invalid line it is removed or
                    // becomes 2, and the next toggle on a style-2 line reaches the default branch
                    // and clears it.
                    FixBreakPoint(iLine);
                    break;
                case 0: // Set disabled BP state where BP is active
                    Documents.ActiveDocument.m_source.LineStyles.SetLineStyle(iLine, 1);
                    FixBreakPoint(iLine);
                    break;
                case 1:
                    Documents.ActiveDocument.m_source.LineStyles.RemoveLineStyle(iLine);
                    break;
                default: // Remove any other line style
                    Documents.ActiveDocument.m_source.LineStyles.RemoveLineStyle(iLine);
                    break;
            }
        }

        public void ClearAllSearchMarkers()
        {
            if (Documents.ActiveDocument == null)
                return;

            // Search markers are kept as bookmarks in the source, so this clears every bookmark of
            // the active document.
            Documents.ActiveDocument.m_source.BookMarks.ClearAllBookMarks();
        }

        /// <summary>
        /// Returns a variable name not currently in use in the script.
        /// </summary>
        public string ComposeUniqueVariableName(string iPrefix)
        {
            // The check is a plain substring search, not a whole-word match, so "x" counts as used
            // if "max" appears. For example, with "obj" and "obj_1" present but not "obj_2", the
            // result is "obj_2". After 1000 taken suffixes a GUID suffix is used.
            string source = ActiveText;
            if (source.IndexOf(iPrefix) == -1)
                return iPrefix;

            int counter = 0;
            while (counter < 1000)
            {
                counter++;
                string tryit = iPrefix + "_" + counter.ToString();
                if (source.IndexOf(tryit) == -1)
                    return tryit;
            }

            Guid unique = System.Guid.NewGuid();
            return iPrefix + "_" + unique.ToString();
        }

        public void DisplayFindDialog()
        {
            if (Documents.ActiveDocument != null)
                m_text_editor.DisplaySearchDialog();
        }
        public void DisplayReplaceDialog()
        {
            if (Documents.ActiveDocument != null)
                m_text_editor.DisplayReplaceDialog();
        }
        public void DisplayGotoLineDialog()
        {
            if (Documents.ActiveDocument == null)
                return;

            // The editor is given focus before the dialog opens.
            m_text_editor.Select(); // transfer focus to editor
            m_text_editor.DisplayGotoLineDialog();
        }
        public void Undo()
        {
            if (Documents.ActiveDocument != null)
                Documents.ActiveDocument.m_source.Undo();
        }
        public void Redo()
        {
            if (Documents.ActiveDocument != null)
                Documents.ActiveDocument.m_source.Redo();
        }
        /// <summary>
        /// Works on the editor directly, with no active-document check, unlike the other commands
        /// here.
        /// </summary>
        public void FindNext()
        {
            m_text_editor.FindNextSelected();
        }
        public void FindPrevious()
        {
            m_text_editor.FindPreviousSelected();
        }
        public void RemoveLeadingWhiteSpace()
        {
            if (Documents.ActiveDocument == null)
                return;

            string text = m_text_editor.Selection.SelectedText;
            if (String.IsNullOrEmpty(text))
                return;

            // Splitting on "\n" alone leaves a '\r' at the end of every line but the last. Joining
            // with "\n" restores the original breaks.
            string[] lines = text.Split(new string[] { "\n" }, StringSplitOptions.None );
            if (lines == null)
                return;

            // Only spaces are removed; leading tabs stay.
            for (int i = 0; i < lines.Length; i++)
                lines[i] = lines[i].TrimStart(" ".ToCharArray());

            text = string.Join("\n", lines);
            m_text_editor.Selection.SelectedText = text;
        }
        public void RemoveTrailingWhiteSpace()
        {
            if (Documents.ActiveDocument == null)
                return;

            string text = m_text_editor.Selection.SelectedText;
            if (String.IsNullOrEmpty(text))
                return;

            string[] lines = text.Split(new string[] { "\n" }, StringSplitOptions.None);
            if (lines == null)
                return;

            // Only spaces are trimmed, those before the '\r' that the "\n" split leaves on each
            // line but the last.
            for (int i = 0; i < lines.Length; i++)
                lines[i] = lines[i].TrimEnd('\r').TrimEnd(" ".ToCharArray()) + (lines[i].EndsWith("\r") ? "\r" : "");

            text = string.Join("\n", lines);
            m_text_editor.Selection.SelectedText = text;
        }

        public void ReformatActiveFile()
        {
            if (Documents.ActiveDocument == null)
                return;

            // Formats the whole document, not just the selection. DocumentEvents_OnScriptSetActive
            // runs this on every switch.
            m_text_editor.Selection.SmartFormatDocument();
        }
        #endregion // misc functions

        #region Editor Events

        /// <summary>
        /// Brackets are drawn only after the control has been painted, so they lie over the
        /// finished text.
        /// </summary>
        private void EditorCustomDrawEvent(object sender, CustomDrawEventArgs e)
        {
            // Use custom drawing events to have the editor
            // highlight block structures in some way.
            if (e.DrawStage == DrawStage.After)
                if (e.DrawState == DrawState.Control)
                    DrawStructures(e.Painter);
        }

        /// <summary>
        /// The visible window runs from line i0 to i1, and nothing is drawn when no line fits. For
        /// example, Height 400 with 20 lines gives m_lineheight = 0.5 * 400 / 20 = 10 pixels. The
        /// tint moves 40 per channel away from the back colour and is clamped, so white 255 gives
        /// 215 and black 0 gives 40.
        /// </summary>
        protected void DrawStructures(QWhale.Common.IPainter p)
        {
            if (Documents.ActiveDocument == null)
                return;

            // Compute drawing window bounds
            int i0 = m_text_editor.Scrolling.WindowOriginY;
            int i1 = i0 + m_text_editor.LinesInHeight;
            if (i1 - i0 < 1)
                return;

            m_lineheight = System.Convert.ToInt32(0.5 * m_text_editor.Height / (i1 - i0));

            // Compute tint color
            Color std_color = m_text_editor.BackColor;
            int red = std_color.R;
            int green = std_color.G;
            int blue = std_color.B;

            if (std_color.GetBrightness() < 0.5)
            {
                red += 40;
                green += 40;
                blue += 40;
            }
            else
            {
                red -= 40;
                green -= 40;
                blue -= 40;
            }
            red = RhinoMath.Clamp(red, 0, 255);
            green = RhinoMath.Clamp(green, 0, 255);
            blue = RhinoMath.Clamp(blue, 0, 255);

            m_proc_bracket_color = Color.FromArgb(red, green, blue);

            // Recursive descent of parse tree to draw brackets
            ISyntaxTree tree = CurrentParser.SyntaxTree;
            DrawStructuresRecursive(p, tree.Root, i0, i1);
        }

        /// <summary>
        /// A node is skipped, along with all its children, when its lines lie wholly outside i0..i1
        /// or when it spans a single line. Only the listed block kinds draw a bracket; every other
        /// kind just passes the walk on to its children.
        /// </summary>
        protected void DrawStructuresRecursive (QWhale.Common.IPainter g, ISyntaxNode node, int i0, int i1)
        {
            // Break operation if node is outside draw window
            if (node.Range.EndPoint.Y < i0 || node.Range.StartPoint.Y > i1)
                return;
            // or has no draw-able height.
            if (node.Range.Size.Height == 0)
                return;

            // Device context operation for this node
            switch (node.NodeType)
            {
                case (int)NetNodeType.Block:
                case (int)NetNodeType.IfBlock:
                case (int)NetNodeType.DoBlock:
                case (int)NetNodeType.SubBlock:
                case (int)NetNodeType.WhileBlock:
                case (int)NetNodeType.ForBlock:
                    DrawStructuralBracket(g, node.Range.StartPoint, node.Range.EndPoint);
                    break;

                default:
                    break;
            }

            // Recursively decend...
            if (node.ChildList != null)
                foreach (ISyntaxNode childnode in node.ChildList)
                    DrawStructuresRecursive(g, childnode, i0, i1);
        }

        /// <summary>
        /// Draws a "[" shape: a 3-pixel tick at the start line, a vertical line and a tick at the
        /// end line, 3 pixels left of the start column. pt1.X is forced to pt0.X, so the vertical
        /// stays straight when the end column differs.
        /// </summary>
        protected void DrawStructuralBracket(QWhale.Common.IPainter g, Point pos_0, Point pos_1)
        {
            Point pt0 = m_text_editor.TextToScreen(pos_0);
            Point pt1 = m_text_editor.TextToScreen(pos_1);

            pt0.Y += m_lineheight;
            pt1.Y += m_lineheight;
            pt0.X -= 3;
            pt1.X = pt0.X;

            g.DrawLine(pt0.X, pt0.Y, pt0.X + 3, pt0.Y, m_proc_bracket_color, 1, System.Drawing.Drawing2D.DashStyle.Solid);
            g.DrawLine(pt0.X, pt0.Y, pt0.X, pt1.Y, m_proc_bracket_color, 1, System.Drawing.Drawing2D.DashStyle.Solid);
            g.DrawLine(pt1.X, pt1.Y, pt1.X + 3, pt1.Y, m_proc_bracket_color, 1, System.Drawing.Drawing2D.DashStyle.Solid);
        }

        private void EditorSourceStateChangedEvent(object sender, NotifyEventArgs e)
        {
            // Only cursor moves refresh the status bar; other source notifications are ignored
            // here.
            if ((e.State & NotifyState.PositionChanged) == NotifyState.PositionChanged)
                UpdateStatusBar();
        }

        private void EditorMouseDownEvent(object sender, MouseEventArgs e)
        {
            // The strip is attached only while the editor has none. Once one is attached, a later
            // SetMenuStrip does not replace it.
            if (e.Button == MouseButtons.Right)
                if (m_text_editor.ContextMenuStrip == null)
                    m_text_editor.ContextMenuStrip = m_editmenustrip;
        }

        private void EditorDragEnterEvent(object sender, DragEventArgs e)
        {
            // Only copy-only drags save and collapse the selection. Any other drag resets the
            // sentinel, so EditorDragLeaveEvent leaves the selection alone.
            if (e.AllowedEffect == DragDropEffects.Copy)
            {
                m_text_editor.Select();
                dragdrop_SelStart = m_text_editor.Selection.SelectionStart;
                dragdrop_SelLength = m_text_editor.Selection.SelectionLength;
                m_text_editor.Selection.SelectionLength = 0;
            }
            else
                dragdrop_SelStart = int.MinValue;
        }

        private void EditorDragLeaveEvent(object sender, EventArgs e)
        {
            // Any other drag saved no selection, and leaves the selection as it is.
            if (dragdrop_SelStart == int.MinValue)
                return;
            m_text_editor.Selection.SelectionStart = dragdrop_SelStart;
            m_text_editor.Selection.SelectionLength = dragdrop_SelLength;
        }

        private void EditorModifiedChangedEvent(object sender, EventArgs e)
        {
            ScriptDocument document = Documents.ActiveDocument;
            if (document == null)
                return;

            // Forwards the change with the document's Id, so listeners elsewhere can update that
            // document's state.
            DocumentEvents.FireDocumentModifiedStateChange(document.Id);
        }

        /// <summary>
        /// The designer wires this to both GutterClick and the editor's Click. Every click comes
        /// here and is filtered by the cursor's X against the gutter width, read from
        /// Cursor.Position because EventArgs carries no location.
        /// </summary>
        private void EditorGutterClickEvent(object sender, EventArgs e)
        {
            if (Documents.ActiveDocument == null)
                return;

            // Make sure click was in the gutter
            Point mouse_pos_abs = new System.Drawing.Point(Cursor.Position.X, Cursor.Position.Y);
            Point mouse_pos = m_text_editor.PointToClient(mouse_pos_abs);
            if (mouse_pos.X > m_text_editor.Gutter.Width)
                return;

            Point new_pos = m_text_editor.ScreenToText(mouse_pos);
            // Column 0 puts the caret at the start of the clicked line. DefaultBreakPointToggle
            // then acts on that line through the source Position.
            new_pos.X = 0;
            Documents.ActiveDocument.m_source.Position = new_pos;

            DefaultBreakPointToggle();
        }
        #endregion // text editor events

        #region Menu Actions
        /// <summary>
        /// With replaceTags, {DATE} and {TIME} become the current local date and time in long
        /// format; otherwise the stored template is returned as is.
        /// </summary>
        public static string CustomScriptHeader(bool replaceTags)
        {
            string source = PersistentSettings.DefaultHeader;

            // Apply date system string where required
            if (replaceTags)
            {
                source = source.Replace("{DATE}", System.DateTime.Now.ToLongDateString());
                source = source.Replace("{TIME}", System.DateTime.Now.ToLongTimeString());
            }

            return source;
        }


        public void LoadEditorSettings()
        {
            PersistentSettings.LoadEditorSettings(m_text_editor);
        }

        public static void MatchEditors(SyntaxEdit Source, SyntaxEdit Destination)
        {
            var info = new QWhale.Editor.Serialization.XmlSyntaxEditInfo(Source);
            info.Load();
            info.FixupReferences(Destination);
        }

        protected int CursorColumn
        {
            get
            {
                return CursorPoint.X;
            }
        }

        protected int CursorLine
        {
            get
            {
                return CursorPoint.Y;
            }
        }

        /// <summary>
        /// Zero-based, with X the column and Y the line. The status bar adds one to each for
        /// display.
        /// </summary>
        protected Point CursorPoint
        {
            get
            {
                return m_text_editor.Position;
            }
        }

        /// <summary>
        /// Despite the name, this returns absolute start and end positions, not a size. For
        /// example, start 10 and length 5 give (10, 15).
        /// </summary>
        protected Point SelectionSize
        {
            get
            {
                return new Point(m_text_editor.Selection.SelectionStart,
                    m_text_editor.Selection.SelectionStart + m_text_editor.Selection.SelectionLength);
            }
        }

        /// <summary>
        /// Primary status bar update call. Updates all text and
        /// status indicator fields on the status bar.
        /// </summary>
        public void UpdateStatusBar()
        {
            // With no source or no text, the labels show placeholders and no parse-tree lookup is
            // made.
            if (m_text_editor.Source == null || m_text_editor.Text.Length == 0)
            {
                lblLine.Text = "Line #";
                lblCol.Text = "Column #";
                lblProcBlock.Text = "…";
                return;
            }
            
            UpdateStatusBarCoordinateFields();
            UpdateStatusBarBlockField();
        }

        public void UpdateStatusBarCoordinateFields()
        {
            Point pt = CursorPoint;
            lblLine.Text = string.Format("Line {0}", pt.Y + 1);
            lblCol.Text = string.Format("Column {0}", pt.X + 1);
        }

        public void UpdateStatusBarBlockField()
        {
            if (CurrentParser == null || CurrentParser.SyntaxTree == null || 
                m_text_editor == null || m_text_editor.Selection == null)
            {
                lblProcBlock.Text = "…";
                return;
            }

            // Compute the current procedure block, if any
            ISyntaxNode tNode = CurrentParser.SyntaxTree.Root;
            if (tNode == null)
            {
                lblProcBlock.Text = "…";
                return;
            }

            Point pos = CursorPoint;
            string block = FindProcedureBlock(tNode, pos);

            // Null from FindProcedureBlock means the cursor line is in no Sub node, which is
            // reported as global scope.
            if (block == null)
            {
                lblProcBlock.Text = "Global Scope";
                return;
            }

            lblProcBlock.Text = string.Format("Proc: {0}", block);
        }
        
        /// <summary>
        /// Depth-first search that returns the first Sub node whose line range holds the cursor
        /// line. A child is searched only when its parent covers that line, and columns are
        /// ignored.
        /// </summary>
        protected string FindProcedureBlock(ISyntaxNode tNode, Point pos)
        {
            // Find if this node extends over cursor
            if (!(IsInRange(tNode.Range.StartPoint, tNode.Range.EndPoint, pos)))
                return null;

            // Return name if return value is sub or function...
            if (tNode.NodeType == (int)NetNodeType.Sub)
                return tNode.Name;

            // Recursively drill down if there are deeper options
            if (tNode.ChildCount == 0)
                return null;

            foreach(ISyntaxNode childnode in tNode.Childs)
            {
                string inner = FindProcedureBlock(childnode, pos);
                if (inner != null)
                    return inner;
            }

            return null;
        }

        /// <summary>
        /// Both end lines count as inside and X is not compared. For example, A.Y 3 and B.Y 7 hold
        /// any S.Y from 3 to 7.
        /// </summary>
        protected bool IsInRange(Point A, Point B, Point S)
        {
            if (A.Y > S.Y)
                return false;
            if (B.Y < S.Y)
                return false;
            return true;
        }

        /// <summary>
        /// Adds every Sub node in the tree, in pre-order, wherever the cursor is. Each item's Tag
        /// keeps the node Position for RespondToProcBlockMenuClick.
        /// </summary>
        protected void AppendProcedureBlocks(ISyntaxNode tNode, System.Windows.Forms.ToolStripDropDownMenu tMenu)
        {
            // Item found: add it to the drop-down menu!
            if (tNode.NodeType == (int)NetNodeType.Sub)
            {
                var item = tMenu.Items.Add(tNode.Name, null /*image*/, RespondToProcBlockMenuClick);
                item.Tag = tNode.Position;
            }

            // Drill to child nodes...
            foreach (ISyntaxNode childnode in tNode.Childs)
                AppendProcedureBlocks(childnode, tMenu);
        }


        protected void RespondToProcBlockMenuClick(object sender, EventArgs e)
        {
            // Set focus through selection to new position...
            try
            {
                // The Tag holds the Point set by AppendProcedureBlocks. Any failure in moving the
                // selection is written to the Rhino command line instead of being thrown.
                Point loc = (Point)((ToolStripItem)sender).Tag;
                m_text_editor.Selection.SelectionStart = m_text_editor.Source.TextPointToAbsolutePosition(loc);
                m_text_editor.MakeVisible(loc, true);
                m_text_editor.Selection.Clear();
                m_text_editor.Selection.SelectLine();
                m_text_editor.Refresh();
            }
            catch (Exception error)
            {
                RhinoApp.WriteLine("Goto ProcBlock delegate failed.");
                RhinoApp.WriteLine("Error " + error.Message);
            }
        }

        /// <summary>
        /// Needs Documents.ActiveDocument non-null, and ProcBlockLabelMouseDownEvent checks that
        /// before calling. A submenu is added only for a non-empty list, and its items carry no
        /// click handler.
        /// </summary>
        protected void AppendScopeVariables(int iLine, System.Windows.Forms.ToolStripDropDownMenu tMenu)
        {
            SyntaxTreeSwinger lvsTree = new SyntaxTreeSwinger(
                CurrentParser.SyntaxTree, Documents.ActiveDocument.m_source);

            lvsTree.SetCurrentLine(iLine);
            List<string> globals = lvsTree.FindGlobalVariables();
            List<string> locals = lvsTree.FindLocalVariables();

            // Append globals
            if (globals != null && globals.Count > 0)
            {
                var global_items = (ToolStripMenuItem)tMenu.Items.Add("Global variables");
                foreach (string var in globals)
                    global_items.DropDownItems.Add(var);
            }

            // Append locals
            if (locals != null && locals.Count > 0)
            {
                var local_items = (ToolStripMenuItem)tMenu.Items.Add("Local variables");
                foreach (string var in locals)
                    local_items.DropDownItems.Add(var);
            }
        }

        /// <summary>
        /// The handler reads Documents.ActiveDocument rather than using script_id. With no active
        /// document, the editor is disabled, made read-only, detached and greyed; the status bar is
        /// refreshed in both cases.
        /// </summary>
        void DocumentEvents_OnScriptSetActive(Guid script_id)
        {
            ScriptDocument toBeSetActive = Documents.ActiveDocument;
            if (toBeSetActive == null)
            {
                m_text_editor.Enabled = false;
                m_text_editor.ReadOnly = true;
                m_text_editor.Source = null;
                m_text_editor.BackColor = SystemColors.Control;
            }
            else
            {
                m_text_editor.Enabled = true;
                m_text_editor.ReadOnly = false;

                // The document's GUI state is recalled once its source is attached. Reformatting
                // and breakpoint checks run only after Source points at the document.
                m_text_editor.Source = toBeSetActive.m_source; // set the source pointer to the document

                toBeSetActive.Recall_GUI_Specifics(m_text_editor);

                // Back colour is taken from the settings on every switch, after the document's GUI
                // state has been recalled.
                m_text_editor.BackColor = PersistentSettings.Editor_BackColor;

                ReformatActiveFile();
                FixAllBreakPoints();

                SetupEditorKeyboardMappings(m_text_editor); // fallback for rich key mapping dispatch
            }

            UpdateStatusBar();
        }

        #endregion // Menu Actions

        #region Status Bar Events
        /// <summary>
        /// A left press on the line label starts a drag that scrubs through lines. No drag starts
        /// for an empty editor, and the starting line is selected and scrolled into view.
        /// </summary>
        private void LineLabelMouseDownEvent(object sender, MouseEventArgs e)
        {
            m_IsScrollingStatusBar = false;
            if (e.Button != MouseButtons.Left || m_text_editor.Source == null || m_text_editor.Source.Text.Length == 0)
                return;
            
            m_ScrollStartPixel = Cursor.Position.Y;
            m_ScrollStartIndex = CursorLine;
            m_IsScrollingStatusBar = true;

            m_text_editor.Selection.SelectLine();
            m_text_editor.MakeVisible(CursorPoint);
        }

        private void LineLabelMouseMoveEvent(object sender, MouseEventArgs e)
        {
            if (m_IsScrollingStatusBar == false)
                return;

            if (e.Button != MouseButtons.Left)
            {
                m_IsScrollingStatusBar = false;
                return;
            }

            // Clamp cursor to screen bounds
            int y = Cursor.Position.Y;
            int x = Cursor.Position.X;
            Rectangle bounds = Screen.FromPoint(Cursor.Position).Bounds;
            // Near a screen edge the cursor is warped to the opposite edge. The start pixel is
            // shifted by the same distance, so the computed offset stays continuous and the drag
            // can run past the screen's height.
            if (y < (bounds.Top + 2))
            {
                Cursor.Position = new Point(x, bounds.Bottom - 3);
                m_ScrollStartPixel += bounds.Height - 3;
            }
            if (y > (bounds.Bottom - 2))
            {
                Cursor.Position = new Point(x, bounds.Top + 3);
                m_ScrollStartPixel -= bounds.Height - 3;
            }

            // Invoke scrolling operation
            int irel = (y - m_ScrollStartPixel) / 4;
            int abs_index = m_text_editor.Source.TextPointToAbsolutePosition(new Point(0, m_ScrollStartIndex + irel));

            m_text_editor.Selection.Clear();
            m_text_editor.Selection.SelectionStart = abs_index;
            m_text_editor.Selection.SelectLine();
            m_text_editor.MakeVisible(new Point(0, m_ScrollStartIndex + irel));
            m_text_editor.Refresh();
            lblLine.Refresh();
        }

        private void LineLabelMouseUpEvent(object sender, MouseEventArgs e)
        {
            m_IsScrollingStatusBar = false;
        }

        /// <summary>
        /// A new popup is built on every click from the current tree: procedure names first, then
        /// variables in scope at the cursor line. It opens at the label's top-left only when it has
        /// at least one item.
        /// </summary>
        private void ProcBlockLabelMouseDownEvent(object sender, MouseEventArgs e)
        {
            if (Documents.ActiveDocument == null)
                return;

            // New popup menu for procedure blocks
            ToolStripDropDownMenu tMenu = new ToolStripDropDownMenu();

            // Top level item is the syntax tree root node
            ISyntaxNode tNode = CurrentParser.SyntaxTree.Root;
            if (tNode == null)
                return;

            AppendProcedureBlocks(tNode, tMenu);
            AppendScopeVariables(CursorPoint.Y, tMenu);

            tMenu.ShowImageMargin = false;
            tMenu.ShowCheckMargin = false;
            if (tMenu.Items.Count > 0)
                tMenu.Show(lblProcBlock, new Point(0, 0));
        }
        #endregion // Status Bar Events
    }
}
