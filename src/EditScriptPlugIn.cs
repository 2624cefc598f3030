/*
 * Registers the script editor as a Rhino plug-in and keeps a static reference to the one live
 * instance. Static helpers use that reference to reach settings and the shared syntax, snippet and
 * debug services, which are created on first access. On shutdown it asks the user to save modified
 * scripts and then clears the reference. It also builds VBScript parsers set up from persistent
 * settings and stored lexer colors, and works out the per-user, common and resource folders under
 * the application data folders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Rhino.PlugIns;
using Rhino.UI;
using ScriptEditor.Forms;
using Utility;
using Rhino;

public class EditScriptPlugIn : PlugIn
{
    /// <summary>
    /// Set by the constructor and cleared in OnShutdown; outside that window ThePlugIn throws,
    /// while LocalizeWinForms falls back to its default.
    /// </summary>
    private static EditScriptPlugIn m_theSinglePlugIn;

    public static EditScriptPlugIn ThePlugIn
    {
        get
        {
            if (m_theSinglePlugIn == null)
                throw (new ApplicationException("attempted access to static EdistScriptPlugIn before plugin constructed or after OnUnloadPlugIn called"));

            return m_theSinglePlugIn;
        }
    }

    public EditScriptPlugIn()
    {
        MainForm = null;
        // The newest constructed instance becomes the shared one that every static member reads.
        m_theSinglePlugIn = this;
    }

    public static bool LocalizeWinForms
    {
        get
        {
            // With no live plug-in there are no settings to read, so localization defaults to on.
            if (null != m_theSinglePlugIn)
                return m_theSinglePlugIn.Settings.GetBool("LocalizeForms", true);
            return true;
        }
    }
    protected override void OnShutdown()
    {
        // The save prompt appears only when at least one script is modified; the shared reference
        // is cleared afterwards, so any later ThePlugIn access throws.
        List<ScriptEditor.Model.ScriptDocument> modifieds = ScriptEditor.Model.Documents.ModifiedFiles;
        if (null != modifieds && modifieds.Count > 0)
            SaveModifiedFilesDialog.RequestSaveAllModified(true);

        m_theSinglePlugIn = null;
    }

    public override object GetPlugInObject()
    {
        // Each call returns the same lazily created engine after resetting it: the debug cache is
        // cleared, the engine is enabled and automatic break points are turned off.
        var engine = DebugEngine;
        engine.ClearDebugCache();
        engine.EngineEnabled = true;
        engine.BreakOnAutoPoints = false;

        return engine;
    }

    private void AttemptToLaunchScriptCompiler()
    {
        string compiler_path = ScriptCompilerPath;
        // A missing compiler produces an error dialog that shows the expected path; failures while
        // starting the process are ignored.
        if (!System.IO.File.Exists(compiler_path))
        {
            string msg = Localization.LocalizeString("The Script compiler could not be found.\nIt should be here:\n", 3) + compiler_path;
            string caption = Localization.LocalizeString("Script Compiler Not Found", 4);
            Rhino.UI.Dialogs.ShowMessage(msg, caption, Rhino.UI.ShowMessageButton.OK, Rhino.UI.ShowMessageIcon.Error);
        }
        else
        {
            try { System.Diagnostics.Process.Start(compiler_path); }
            catch (Exception) { }
        }
    }

    /// <summary>
    /// Although static, this reads ThePlugIn for the syntax trees and colors, so it throws unless
    /// the plug-in is constructed and not yet shut down.
    /// </summary>
    internal static QWhale.Syntax.Parsers.VbScriptParser CreateDefaultVBScriptParser(bool iIncludeRhinoScriptTree)
    {
        QWhale.Syntax.Parsers.VbScriptParser parser = new QWhale.Syntax.Parsers.VbScriptParser();
        if (iIncludeRhinoScriptTree)
        {
            ThePlugIn.SyntaxServer.IncludeAllTrees(parser);
        }
        // These options are always on; auto-completion and syntax-error hints are added only when
        // the matching persistent settings are true.
        QWhale.Syntax.SyntaxOptions options = QWhale.Syntax.SyntaxOptions.Outline | QWhale.Syntax.SyntaxOptions.SmartIndent | QWhale.Syntax.SyntaxOptions.CodeCompletion |
            QWhale.Syntax.SyntaxOptions.QuickInfoTips | QWhale.Syntax.SyntaxOptions.FormatCase | QWhale.Syntax.SyntaxOptions.FormatSpaces |
            QWhale.Syntax.SyntaxOptions.CodeCompletionTabs | QWhale.Syntax.SyntaxOptions.EvaluateConditionals;
        if (Utility.PersistentSettings.Editor_AutoCompletion)
        {
            options |= QWhale.Syntax.SyntaxOptions.AutoCompletion;
        }
        if (Utility.PersistentSettings.Editor_SyntaxErrorsHints)
        {
            options |= QWhale.Syntax.SyntaxOptions.SyntaxErrors;
        }
        parser.Options = options;

        if (null != parser.Scheme)
        {
            // Each style's color is looked up under a key built from its name, for example
            // Editor.Lexer.Comment.ForeColor for a style named Comment; the scheme's own color is
            // the default when no value is stored.
            foreach (QWhale.Syntax.Lexer.ILexStyle cur in parser.Scheme.Styles)
            {
                cur.ForeColor = ThePlugIn.Settings.GetColor(String.Format("Editor.Lexer.{0}.ForeColor", cur.Name), cur.ForeColor);
            }
        }

        return parser;
    }

    /// <summary>
    /// The common and per-user roots use the same sub-path and differ only in the base special
    /// folder.
    /// </summary>
    private static string CommonDataDirectory()
    {
        string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        char ch = Path.DirectorySeparatorChar;
        return Path.Combine(path, "TelteRa" + ch + "Rhinoceros" + ch + "5.0" + ch + "Monkey");
    }
    private static string CurrentUserDataDirectory()
    {
        string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        char ch = Path.DirectorySeparatorChar;
        return Path.Combine(path, "TelteRa" + ch + "Rhinoceros" + ch + "5.0" + ch + "Monkey");
    }
    /// <summary>
    /// For example, ConfigDirectory(true) gives
    /// ApplicationData/TelteRa/Rhinoceros/5.0/Monkey/config; the folder is not created here.
    /// </summary>
    public static string ConfigDirectory(bool currentUser)
    {
        return Path.Combine(currentUser ? CurrentUserDataDirectory() : CommonDataDirectory(), "config");
    }

    public Form MainForm { get; set; }

    /// <summary>
    /// A new DirectoryInfo is built on each access and is not checked for existence; it sits under
    /// MonkeyEditor/Resources rather than the Monkey folder used for config.
    /// </summary>
    public static DirectoryInfo ResourceFolder
    {
        get
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            char ch = System.IO.Path.DirectorySeparatorChar;
            string resource_folder = System.IO.Path.Combine(path, "TelteRa" + ch + "Rhinoceros" + ch + "5.0");
            resource_folder = System.IO.Path.Combine(resource_folder, "MonkeyEditor");
            resource_folder = System.IO.Path.Combine(resource_folder, "Resources");
            return new DirectoryInfo(resource_folder);
        }
    }

    private string ScriptCompilerPath
    {
        get
        {
            return System.IO.Path.Combine(ResourceFolder.FullName, "MonkeyScriptCompiler.exe");
        }
    }

    /// <summary>
    /// This field and the two service fields below are created on first property access and kept
    /// for the life of the plug-in instance.
    /// </summary>
    private Syntax.ScriptDebugEngine m_debugEngine;

    public Syntax.ScriptDebugEngine DebugEngine
    {
        get { return m_debugEngine ?? (m_debugEngine = new Syntax.ScriptDebugEngine()); }
    }

    private Syntax.ScriptSyntaxServer m_syntaxServer;
    internal Syntax.ScriptSyntaxServer SyntaxServer
    {
        get { return m_syntaxServer ?? (m_syntaxServer = new Syntax.ScriptSyntaxServer()); }
    }

    private Syntax.RhinoScriptSnippetServer m_snippetServer;
    internal Syntax.RhinoScriptSnippetServer SnippetServer
    {
        get { return m_snippetServer ?? (m_snippetServer = new Syntax.RhinoScriptSnippetServer()); }
    }
}
