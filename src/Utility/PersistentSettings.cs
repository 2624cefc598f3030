/*
 * Exposes the script editor's user options as static properties, each backed by a string key in
 * the plug-in's Rhino persistent settings. Getters pass a default that is returned when the key
 * has never been stored, and most setters write the value through unchanged. MostRecentOpenFolder
 * and MostRecentSaveFolder combine several keys, so the same stored folder can be shared between
 * opening and saving. The RhinoScript help path is resolved once and cached in a static field.
 * LoadEditorSettings applies fixed colours plus the stored "Editor.*" keys to a SyntaxEdit
 * control, and ParseEnum reads the enum-valued ones back by name.
 */
using System;
using System.IO;

using System.Drawing;
using System.Windows.Forms;

using Rhino.UI;
using Rhino.Runtime;
using Rhino.PlugIns;
using Rhino;
using QWhale.Editor;

namespace Utility
{
    /// <summary>
    /// Static and stateless apart from the cached help path; every read goes back to the settings
    /// store, so a value written by one caller is seen by the next read anywhere.
    /// </summary>
    internal static class PersistentSettings
    {
        /// <summary>
        /// Default script header.
        /// </summary>
        public const String BaseDefaultHeader = "Option Explicit\r\n'Script written by <insert name>\r\n'Script copyrighted by <insert company name>\r\n'Script version {DATE} {TIME}\r\n\r\nCall Main()\r\nSub Main()\r\n\r\nEnd Sub";
        /// <summary>
        /// Boolean
        /// </summary>
        public static Boolean LinkToRhinoMainWnd
        {
            // Defaults to true until a value has been stored under this key.
            get
            { return EditScriptPlugIn.ThePlugIn.Settings.GetBool("LinkToRhinoMainWnd", true); }
            set
            { EditScriptPlugIn.ThePlugIn.Settings.SetBool("LinkToRhinoMainWnd", value); }
        }
        /// <summary>
        /// Boolean
        /// </summary>
        public static Boolean HideDuringExecution
        {
            get { return EditScriptPlugIn.ThePlugIn.Settings.GetBool("HideDuringExecution", true); }
            set { EditScriptPlugIn.ThePlugIn.Settings.SetBool("HideDuringExecution", value); }
        }
        /// <summary>
        /// Boolean
        /// </summary>
        public static Boolean DisplayReturnPrompt
        {
            // This default is false, unlike most flags here.
            get { return EditScriptPlugIn.ThePlugIn.Settings.GetBool("DisplayReturnPrompt", false); }
            set { EditScriptPlugIn.ThePlugIn.Settings.SetBool("DisplayReturnPrompt", value); }
        }
        /// <summary>
        /// Boolean
        /// </summary>
        public static Boolean BreakPoint_PerLine
        {
            get { return EditScriptPlugIn.ThePlugIn.Settings.GetBool("BreakPoint_PerLine", true); }
            set { EditScriptPlugIn.ThePlugIn.Settings.SetBool("BreakPoint_PerLine", value); }
        }
        /// <summary>
        /// Boolean
        /// </summary>
        public static Boolean BreakPoint_Store
        {
            // Defaults to false like BreakPoint_PreventInvalid below.
            get { return EditScriptPlugIn.ThePlugIn.Settings.GetBool("BreakPoint_Store", false); }
            set { EditScriptPlugIn.ThePlugIn.Settings.SetBool("BreakPoint_Store", value); }
        }
        /// <summary>
        /// Boolean
        /// </summary>
        public static Boolean BreakPoint_PreventInvalid
        {
            get { return EditScriptPlugIn.ThePlugIn.Settings.GetBool("BreakPoint_PreventInvalid", false); }
            set { EditScriptPlugIn.ThePlugIn.Settings.SetBool("BreakPoint_PreventInvalid", value); }
        }
        /// <summary>
        /// Boolean
        /// </summary>
        public static Boolean LocalOpenHistory
        {
            // Also read directly, under the same key and default, by the MostRecentOpenFolder
            // getter.
            get { return EditScriptPlugIn.ThePlugIn.Settings.GetBool("LocalOpenHistory", true); }
            set { EditScriptPlugIn.ThePlugIn.Settings.SetBool("LocalOpenHistory", value); }
        }
        /// <summary>
        /// Boolean
        /// </summary>
        public static Boolean LocalSaveHistory
        {
            // Also read directly, under the same key and default, by the MostRecentSaveFolder
            // getter.
            get { return EditScriptPlugIn.ThePlugIn.Settings.GetBool("LocalSaveHistory", true); }
            set { EditScriptPlugIn.ThePlugIn.Settings.SetBool("LocalSaveHistory", value); }
        }
        /// <summary>
        /// Boolean
        /// </summary>
        public static Boolean SynchronizeFolderHistory
        {
            // When true, both folder getters return the shared "MostRecentIOFolder" key instead of
            // their own keys.
            get { return EditScriptPlugIn.ThePlugIn.Settings.GetBool("SynchronizeFolderHistory", false); }
            set { EditScriptPlugIn.ThePlugIn.Settings.SetBool("SynchronizeFolderHistory", value); }
        }
        /// <summary>
        /// Boolean
        /// </summary>
        public static Boolean PromptSaveAllOnClose
        {
            get { return EditScriptPlugIn.ThePlugIn.Settings.GetBool("PromptSaveAllOnClose", true); }
            set { EditScriptPlugIn.ThePlugIn.Settings.SetBool("PromptSaveAllOnClose", value); }
        }
        /// <summary>
        /// Integer
        /// </summary>
        public static Int32 MRUCount
        {
            // The getter returns whatever integer is stored; only values written through the
            // setter are clamped.
            get { return EditScriptPlugIn.ThePlugIn.Settings.GetInteger("MRUCount", 15); }
            set
            {
                // Clamps into 1..50 before storing: 0 becomes 1, 80 becomes 50, 15 stays 15.
                value = Rhino.RhinoMath.Clamp(value, 1, 50);
                EditScriptPlugIn.ThePlugIn.Settings.SetInteger("MRUCount", value);
            }
        }

        /// <summary>
        /// String
        /// </summary>
        public static String DefaultHeader
        {
            // Falls back to BaseDefaultHeader, whose lines are separated by CRLF and whose {DATE}
            // and {TIME} tokens are returned as literal text by this getter.
            get { return EditScriptPlugIn.ThePlugIn.Settings.GetString("DefaultHeader", BaseDefaultHeader); }
            set { EditScriptPlugIn.ThePlugIn.Settings.SetString("DefaultHeader", value); }
        }
        /// <summary>
        /// Some Point.
        /// </summary>
        public static Point BreakPointViewerLocation
        {
            // Defaults to the origin (0, 0) when no location was saved.
            get { return EditScriptPlugIn.ThePlugIn.Settings.GetPoint("BreakPointViewerLocation", new Point(0, 0)); }
            set { EditScriptPlugIn.ThePlugIn.Settings.SetPoint("BreakPointViewerLocation", value); }
        }
        /// <summary>
        /// Some Size.
        /// </summary>
        public static Size BreakPointViewerSize
        {
            // Defaults to 520 by 380 when no size was saved.
            get { return EditScriptPlugIn.ThePlugIn.Settings.GetSize("BreakPointViewerSize", new Size(520, 380)); }
            set { EditScriptPlugIn.ThePlugIn.Settings.SetSize("BreakPointViewerSize", value); }
        }
        /// <summary>
        /// Integer
        /// </summary>
        public static Int32 BreakPointViewerTextArea
        {
            // Defaults to 100 when nothing is stored.
            get { return EditScriptPlugIn.ThePlugIn.Settings.GetInteger("BreakPointViewerTextArea", 100); }
            set { EditScriptPlugIn.ThePlugIn.Settings.SetInteger("BreakPointViewerTextArea", value); }
        }
        /// <summary>
        /// Cached default helpfile path.
        /// </summary>
        private static string g_rhinoscripthelp_path;
        /// <summary>
        /// Default Helpfile location.
        /// </summary>
        public static String FindDefaultRhinoScriptHelpFile()
        {
            // The null check makes this run at most once per process: a missing file is cached as
            // "" (not null), so the error dialog is shown only on the first call.
            if (g_rhinoscripthelp_path == null)
            {
                // The path is the Rhino install folder joined with "Plug-ins" and then the help
                // file name.
                String helpPath = Path.Combine(Rhino.ApplicationSettings.FileSettings.InstallFolder.FullName, "Plug-ins");
                helpPath = Path.Combine(helpPath, "RhinoScript.chm");
                if (File.Exists(helpPath) == false)
                {
                    Dialogs.ShowMessage("RhinoScript helpfile could not be found\nat this location:\n" + helpPath, "RhinoScript Error", ShowMessageButton.OK, ShowMessageIcon.Error);
                    helpPath = "";
                }
                // Cached whether found or not, so later calls skip the File.Exists check entirely.
                g_rhinoscripthelp_path = helpPath;
            }
            return g_rhinoscripthelp_path;
        }
        /// <summary>
        /// String. Default parameter not accessible. Use method.
        /// </summary>
        public static String RhinoScriptHelpPath
        {
            // The default argument is evaluated before GetString runs, so
            // FindDefaultRhinoScriptHelpFile is called on every read even when a path is stored;
            // on the first read this can show the not-found dialog.
            get { return EditScriptPlugIn.ThePlugIn.Settings.GetString("RhinoScriptHelpPath", FindDefaultRhinoScriptHelpFile()); }
            set { EditScriptPlugIn.ThePlugIn.Settings.SetString("RhinoScriptHelpPath", value); }
        }
        /// <summary>
        /// String.
        /// </summary>
        public const String DefaultMSDNHelpUrl = "http://msdn.microsoft.com/library/en-us/script56/html/ddfa5183-d458-41bc-a489-070296ced968.asp";
        /// <summary>
        /// String
        /// </summary>
        public static String MSDNHelpUrl
        {
            get
            {
                // Falls back to the DefaultMSDNHelpUrl constant when no URL is stored.
                return EditScriptPlugIn.ThePlugIn.Settings.GetString("MSDNHelpUrl", DefaultMSDNHelpUrl);
            }
            set
            {
                EditScriptPlugIn.ThePlugIn.Settings.SetString("MSDNHelpUrl", value);
            }
        }
        /// <summary>
        /// String
        /// </summary>
        public static String CustomHelpPath
        {
            // An empty string is the default, so callers see "" rather than null when no custom
            // path is set.
            get
            { return EditScriptPlugIn.ThePlugIn.Settings.GetString("CustomHelpPath", ""); }
            set
            { EditScriptPlugIn.ThePlugIn.Settings.SetString("CustomHelpPath", value); }
        }
        /// <summary>
        /// String
        /// </summary>
        public static String CustomHelpTag
        {
            // The default is the label text "Custom help...".
            get { return EditScriptPlugIn.ThePlugIn.Settings.GetString("CustomHelpTag", "Custom help..."); }
            set { EditScriptPlugIn.ThePlugIn.Settings.SetString("CustomHelpTag", value); }
        }
        /// <summary>
        /// Double
        /// </summary>
        public static Double VariableListColumn1_Width
        {
            // The three column width defaults, 30, 45 and 25, add up to 100.
            get { return EditScriptPlugIn.ThePlugIn.Settings.GetDouble("VariableListColumn1_Width", 30d); }
            set { EditScriptPlugIn.ThePlugIn.Settings.SetDouble("VariableListColumn1_Width", value); }
        }
        /// <summary>
        /// Double
        /// </summary>
        public static Double VariableListColumn2_Width
        {
            get { return EditScriptPlugIn.ThePlugIn.Settings.GetDouble("VariableListColumn2_Width", 45d); }
            set { EditScriptPlugIn.ThePlugIn.Settings.SetDouble("VariableListColumn2_Width", value); }
        }
        /// <summary>
        /// Double
        /// </summary>
        public static Double VariableListColumn3_Width
        {
            get { return EditScriptPlugIn.ThePlugIn.Settings.GetDouble("VariableListColumn3_Width", 25d); }
            set { EditScriptPlugIn.ThePlugIn.Settings.SetDouble("VariableListColumn3_Width", value); }
        }
        /// <summary>
        /// Color
        /// </summary>
        public static Color Editor_BackColor
        {
            // The dotted key "Editor.BackColor" differs from the underscore style of most keys
            // here; LoadEditorSettings assigns SystemColors.Window directly and does not read it.
            get
            { return EditScriptPlugIn.ThePlugIn.Settings.GetColor("Editor.BackColor", SystemColors.Window); }
            set
            { EditScriptPlugIn.ThePlugIn.Settings.SetColor("Editor.BackColor", value); }
        }
        /// <summary>
        /// Most recent folder used to open files.
        /// </summary>
        public static String MostRecentOpenFolder
        {
            get
            {
                // Reads the two history flags straight from the store with the same keys and
                // defaults as LocalOpenHistory and SynchronizeFolderHistory.
                Rhino.PersistentSettings ss = EditScriptPlugIn.ThePlugIn.Settings;
                Boolean local_io_history = ss.GetBool("LocalOpenHistory", true);
                Boolean sync_io_history = ss.GetBool("SynchronizeFolderHistory", false);

                // Three cases: history off gives "", history on with sync gives the shared folder,
                // history on without sync gives the open-only folder.
                if (local_io_history)
                {
                    if (sync_io_history) return ss.GetString("MostRecentIOFolder", "");
                    return ss.GetString("MostRecentOpenFolder", "");
                }
                return "";
            }
            set
            {
                // The value is a file path, not a folder: "C:\\Scripts\\a.rvb" stores
                // "C:\\Scripts"; a root path gives null and nothing is written.
                string folder = Path.GetDirectoryName(value);
                if (folder != null)
                    if (Directory.Exists(folder))
                    {
                        // Both the shared and the open-only keys are written, so the folder is
                        // remembered whichever sync mode the getter later uses.
                        EditScriptPlugIn.ThePlugIn.Settings.SetString("MostRecentIOFolder", folder);
                        EditScriptPlugIn.ThePlugIn.Settings.SetString("MostRecentOpenFolder", folder);
                    }
            }
        }
        /// <summary>
        /// Most recent folder used to save files.
        /// </summary>
        public static String MostRecentSaveFolder
        {
            get
            {
                // Mirrors MostRecentOpenFolder but gates on LocalSaveHistory and falls back to the
                // save-only key.
                Rhino.PersistentSettings ss = EditScriptPlugIn.ThePlugIn.Settings;
                Boolean local_io_history = ss.GetBool("LocalSaveHistory", true);
                Boolean sync_io_history = ss.GetBool("SynchronizeFolderHistory", false);

                if (local_io_history)
                {
                    if (sync_io_history) return ss.GetString("MostRecentIOFolder", "");
                    return ss.GetString("MostRecentSaveFolder", "");
                }
                return "";
            }
            set
            {
                // As in the open setter, the directory part of the given file path is stored, and
                // only if that directory currently exists.
                string folder = Path.GetDirectoryName(value);
                if (folder != null)
                    if (Directory.Exists(folder))
                    {
                        // Writing the shared key means a later open also starts here when
                        // SynchronizeFolderHistory is on.
                        EditScriptPlugIn.ThePlugIn.Settings.SetString("MostRecentIOFolder", folder);
                        EditScriptPlugIn.ThePlugIn.Settings.SetString("MostRecentSaveFolder", folder);
                    }
            }
        }

        /// <summary>
        /// Boolean
        /// </summary>
        public static Boolean Editor_AutoCompletion
        {
            get
            { return EditScriptPlugIn.ThePlugIn.Settings.GetBool("Editor_AutoCompletion", true); }
            set
            { EditScriptPlugIn.ThePlugIn.Settings.SetBool("Editor_AutoCompletion", value); }
        }
        /// <summary>
        /// Boolean
        /// </summary>
        public static Boolean Editor_HyperText_HighlightUrls
        {
            get
            { return EditScriptPlugIn.ThePlugIn.Settings.GetBool("Editor_HyperText_HighlightUrls", true); }
            set
            { EditScriptPlugIn.ThePlugIn.Settings.SetBool("Editor_HyperText_HighlightUrls", value); }
        }
        /// <summary>
        /// Boolean
        /// </summary>
        public static Boolean Editor_SyntaxErrorsHints
        {
            // Stored under "Editor_SyntaxErrorsHints", a separate key from
            // "Editor.SyntaxErrorsHints", which LoadEditorSettings reads; writing one does not
            // change the other.
            get
            { return EditScriptPlugIn.ThePlugIn.Settings.GetBool("Editor_SyntaxErrorsHints", true); }
            set
            { EditScriptPlugIn.ThePlugIn.Settings.SetBool("Editor_SyntaxErrorsHints", value); }
        }
        /// <summary>
        /// Boolean
        /// </summary>
        public static Boolean Editor_Reformat
        {
            get
            { return EditScriptPlugIn.ThePlugIn.Settings.GetBool("Editor_Reformat", true); }
            set
            { EditScriptPlugIn.ThePlugIn.Settings.SetBool("Editor_Reformat", value); }
        }
        /// <summary>
        /// Boolean
        /// </summary>
        public static Boolean MainWindow_LibTreeVisible
        {
            get { return EditScriptPlugIn.ThePlugIn.Settings.GetBool("MainWindow_LibTreeVisible", true); }
            set { EditScriptPlugIn.ThePlugIn.Settings.SetBool("MainWindow_LibTreeVisible", value); }
        }
        /// <summary>
        /// Boolean
        /// </summary>
        public static Boolean ShowCodeBlocks
        {
            get { return EditScriptPlugIn.ThePlugIn.Settings.GetBool("ShowCodeBlocks", true); }
            set { EditScriptPlugIn.ThePlugIn.Settings.SetBool("ShowCodeBlocks", value); }
        }
        /// <summary>
        /// Boolean
        /// </summary>
        public static Boolean ShowWhiteSpace
        {
            get { return EditScriptPlugIn.ThePlugIn.Settings.GetBool("ShowWhiteSpace", false); }
            set { EditScriptPlugIn.ThePlugIn.Settings.SetBool("ShowWhiteSpace", value); }
        }
        /// <summary>
        /// Boolean
        /// </summary>
        public static Boolean ShowLineNumbers
        {
            get { return EditScriptPlugIn.ThePlugIn.Settings.GetBool("ShowLineNumbers", true); }
            set { EditScriptPlugIn.ThePlugIn.Settings.SetBool("ShowLineNumbers", value); }
        }
        /// <summary>
        /// Boolean
        /// </summary>
        public static Boolean ShowToolbars
        {
            get { return EditScriptPlugIn.ThePlugIn.Settings.GetBool("ShowToolbars", true); }
            set { EditScriptPlugIn.ThePlugIn.Settings.SetBool("ShowToolbars", value); }
        }
        /// <summary>
        /// Boolean
        /// </summary>
        public static Boolean ShowMethodBrowser
        {
            get { return EditScriptPlugIn.ThePlugIn.Settings.GetBool("ShowMethodBrowser", true); }
            set { EditScriptPlugIn.ThePlugIn.Settings.SetBool("ShowMethodBrowser", value); }
        }
        /// <summary>
        /// Integer
        /// </summary>
        public static Int32 MainWindow_LibTreeWidth
        {
            get { return EditScriptPlugIn.ThePlugIn.Settings.GetInteger("MainWindow_LibTreeWidth", 250); }
            set
            {
                // Values below 20 are reset to the default instead of clamped: 10 stores 250, 20
                // stores 20.
                if (value < 20) value = 250;
                EditScriptPlugIn.ThePlugIn.Settings.SetInteger("MainWindow_LibTreeWidth", value);
            }
        }

        /// <summary>
        /// Integer
        /// </summary>
        public static Int32 Editor_SyntaxSettings_TabStops
        {
            get
            { return EditScriptPlugIn.ThePlugIn.Settings.GetInteger("Editor.SyntaxSettings.TabStops", 4); }
            set
            {
                // Clamped into 1..16: 0 becomes 1, 32 becomes 16.
                value = Rhino.RhinoMath.Clamp(value, 1, 16);
                EditScriptPlugIn.ThePlugIn.Settings.SetInteger("Editor.SyntaxSettings.TabStops", value);
            }
        }

        /// <summary>
        /// Reads a stored enumeration value by its name.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="StorageID">A unique string for this enumeration</param>
        /// <param name="Default">If empty, this default value is returned.</param>
        /// <returns>If everything is O.K. a valid T instance is returned.</returns>
        public static T ParseEnum<T>(String StorageID, T Default)
        {
            // The enum is stored as its name string, so "" here means nothing was stored.
            String text = EditScriptPlugIn.ThePlugIn.Settings.GetString(StorageID, "");

            // Whitespace-only text is treated the same as an empty string and yields Default.
            if (!String.IsNullOrEmpty(text))
                if (text.Trim().Length != 0)
                {
                    // Enum.Parse is case-sensitive in this overload and throws for a name that is
                    // not a member; the exception is not caught here, so callers receive it.
                    object res = Enum.Parse(typeof(T), text);
                    if (res != null)
                        return (T)res;
                }
            // Reached only when no non-blank text is stored.
            return Default;
        }

        /// <summary>
        /// Load a predefined set of Editor Options (Colors, Characters, etc.)
        /// </summary>
        /// <param name="iControl"></param>
        public static void LoadEditorSettings(SyntaxEdit iControl)
        {
            // A single try covers every assignment, so the first exception stops all later ones
            // while earlier assignments stay applied; the error is reported through HostUtils and
            // not rethrown.
            try
            {
                // These base colours come from the current Windows system colours and are not read
                // from stored settings.
                iControl.BackColor = SystemColors.Window;               
                iControl.Gutter.LineNumbersBackColor = SystemColors.Control;
                iControl.Gutter.LineNumbersForeColor = SystemColors.ControlText;
                
                iControl.LineSeparator.ContentDividerColor = SystemColors.ControlDark;
                iControl.LineSeparator.HighlightBackColor = SystemColors.Highlight;
                iControl.LineSeparator.HighlightForeColor = SystemColors.HighlightText;
                
                iControl.Selection.BackColor = SystemColors.Highlight;
                iControl.Selection.BorderColor = Color.Red;
                iControl.Selection.ForeColor = SystemColors.HighlightText;

                iControl.AllowDrop = true;
                // Indentation uses tab characters rather than spaces.
                iControl.Lines.UseSpaces = false;
                iControl.Gutter.Visible = true;

                iControl.WrapAtMargin = false;

                iControl.CodeCompletionBox.AutoSize = true;
                // The completion flags are set from a fixed numeric value cast to the enum, with
                // no stored override.
                iControl.CodeCompletionBox.CompletionFlags = (QWhale.Editor.CodeCompletion.CodeCompletionFlags)1835;

                iControl.CodeCompletionHint.AutoHide = false;
                iControl.CodeCompletionHint.AutoSize = true;
                iControl.CodeCompletionHint.Sizeable = false;
                
                // The outline options are likewise a fixed numeric value with no stored override.
                iControl.Outlining.OutlineOptions = (OutlineOptions)14;
           
                // These keys are the ones Tools > Options > Editor (EditorProperties) writes.
                Rhino.PersistentSettings ss = EditScriptPlugIn.ThePlugIn.Settings;
                // Each stored value falls back to the given default when its key is missing.
                iControl.HyperText.UrlColor = ss.GetColor("Editor.HyperText.UrlColor", SystemColors.HotTrack);
                iControl.AutoCorrection = ss.GetBool("Editor.AutoCorrection", true);
                iControl.SyntaxPaint.SyntaxErrorsHints = ss.GetBool("Editor.SyntaxErrorsHints", true);
                // Reads the stored enum name through ParseEnum; an unrecognised name throws and,
                // through the outer catch, skips every assignment after this one.
                iControl.Gutter.Options = PersistentSettings.ParseEnum("Editor.Gutter.Options", (GutterOptions)11);
                iControl.WordWrap = ss.GetBool("Editor.WordWrap", false);
                
                iControl.Braces.BackColor = ss.GetColor("Editor.Braces.BackColor", Color.OrangeRed);
                iControl.Braces.ForeColor = ss.GetColor("Editor.Braces.ForeColor", Color.Black);
                
                // Same pattern as the gutter options: a stored name wins, otherwise the numeric
                // default cast to the enum is used.
                iControl.LineSeparator.Options = PersistentSettings.ParseEnum("Editor.LineSeparator.Options", (SeparatorOptions)16);
                
                iControl.Outlining.AllowOutlining = ss.GetBool("Editor.Outlining.AllowOutlining", true);
                iControl.Outlining.OutlineColor = ss.GetColor("Editor.Outlining.OutlineColor", SystemColors.ControlDark);
                
                // An invalid stored name here would skip the whitespace and line style setup
                // below.
                iControl.Selection.Options = PersistentSettings.ParseEnum("Editor.Selection.Options", (SelectionOptions)4864);
                
                iControl.WhiteSpace.Visible = ss.GetBool("Editor.WhiteSpace.Visible", false);
                iControl.WhiteSpace.SymbolColor = ss.GetColor("Editor.WhiteSpace.SymbolColor", SystemColors.Control);
                // Each visible whitespace symbol is a single character, with its default given
                // inline.
                iControl.WhiteSpace.EofSymbol = ss.GetChar("Editor.WhiteSpace.EofSymbol", '□');
                iControl.WhiteSpace.EolSymbol = ss.GetChar("Editor.WhiteSpace.EolSymbol", '¶');
                iControl.WhiteSpace.SpaceSymbol = ss.GetChar("Editor.WhiteSpace.SpaceSymbol", '·');
                iControl.WhiteSpace.TabSymbol = ss.GetChar("Editor.WhiteSpace.TabSymbol", '»');
                iControl.WhiteSpace.WordWrapSymbol = ss.GetChar("Editor.WhiteSpace.WordWrapSymbol", '◊');

                // Clearing first keeps repeated calls on the same control from adding each style
                // twice.
                iControl.LineStyles.Clear();
                // Each style is added under its name with foreground, background and border
                // colours, followed by an integer and an options value.
                iControl.LineStyles.AddLineStyle("Breakpoint", Color.White, Color.Maroon, Color.Transparent, 1, (LineStyleOptions)1);
                iControl.LineStyles.AddLineStyle("InactiveBreakpoint", Color.Black, Color.White, Color.Transparent, 2, LineStyleOptions.None);
                iControl.LineStyles.AddLineStyle("InvalidBreakPoint", Color.Black, Color.DarkOrange, Color.Transparent, 3, (LineStyleOptions)1);
                iControl.LineStyles.AddLineStyle("AutomaticField", Color.Black, Color.PaleVioletRed, Color.Transparent, -1, LineStyleOptions.None);
                
                // The Lexer and its Scheme are checked before use; without them only the per-style
                // colour overrides are skipped.
                if ((iControl.Lexer != null) && (iControl.Lexer.Scheme != null))
                    foreach (var item in iControl.Lexer.Scheme.Styles)
                        item.ForeColor = EditScriptPlugIn.ThePlugIn.Settings.GetColor("Editor.Lexer." + item.Name + ".ForeColor", item.ForeColor);
            }
            catch (Exception e) { HostUtils.ExceptionReport(e); }
        }
    }
}
