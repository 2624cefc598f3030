/*
 * Exposes the SyntaxEdit control's display and editing options, together with application and file
 * settings, as attributed properties that a PropertyGrid can list by category with a description.
 * Editor-backed setters apply the value to the live control first and then record it in one of two
 * stores: Utility.PersistentSettings, or the plug-in's Settings under a dotted key that mirrors
 * the control's property path. Getters read the control wherever one backs the value, and read the
 * store otherwise. Enum values are stored as text produced by string.Format, colours through
 * SetColor and characters through SetChar. The application, file-management, TabSize and popup
 * properties never touch the control.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Label = System.Windows.Forms.Label;
using Syntax.PropertyComponents;
using TabPage = System.Windows.Forms.TabPage;

namespace Syntax
{
  /// <summary>
  /// User friendly access point for the SyntaxEdit control.
  /// </summary>
  /// <remarks>
  /// To support the <see cref="PropertyGrid"/> control, detailed
  /// descriptions and category names should be assigned to each property.
  /// </remarks>
  class EditorProperties
  {
    /// <summary>
    /// The one control that every editor-backed property reads and writes; it is set once in the
    /// constructor and never replaced.
    /// </summary>
    readonly QWhale.Editor.SyntaxEdit m_Editor;

    /// <summary>
    /// The control must not be null, because the editor-backed accessors dereference it without
    /// checking.
    /// </summary>
    public EditorProperties(QWhale.Editor.SyntaxEdit iControl)
    {
      // Remember the control.
      m_Editor = iControl;
    }

    // Application properties
    [Description("Hide the script editor while running scripts")]
    [Category("Application")]
    public bool HideDuringRuntime
    {
      // Neither accessor touches the editor control; the value lives only in
      // Utility.PersistentSettings.
      get { return Utility.PersistentSettings.HideDuringExecution; }
      set { Utility.PersistentSettings.HideDuringExecution = value; }
    }

    [Description("Display dialog return prompt upon script completion")]
    [Category("Application")]
    public bool ReturnPrompt
    {
      get { return Utility.PersistentSettings.DisplayReturnPrompt; }
      set { Utility.PersistentSettings.DisplayReturnPrompt = value; }
    }

    /// <summary>
    /// The count is passed through with no range check, so zero or a negative number reaches the
    /// settings store unchanged.
    /// </summary>
    [Description("Number of files in the Most Recent menu")]
    [Category("File management")]
    public int RecentFiles
    {
      get { return Utility.PersistentSettings.MRUCount; }
      set { Utility.PersistentSettings.MRUCount = value; }
    }
    [Description("When opening files, start browsing at the last used location")]
    [Category("File management")]
    public bool RememberOpenFolder { get { return Utility.PersistentSettings.LocalOpenHistory; } set { Utility.PersistentSettings.LocalOpenHistory = value; } }

    [Description("When saving files for the first time, start browsing at the last used folder")]
    [Category("File management")]
    public bool RememberSaveFolder { get { return Utility.PersistentSettings.LocalSaveHistory; } set { Utility.PersistentSettings.LocalSaveHistory = value; } }

    /// <summary>
    /// Only the flag is stored here; nothing in this class merges the open and save paths.
    /// </summary>
    [Description("When open and save folder history is enabled, this setting will force them both to use the same path")]
    [Category("File management")]
    public bool SynchronizeFolderHistory { get { return Utility.PersistentSettings.SynchronizeFolderHistory; } set { Utility.PersistentSettings.SynchronizeFolderHistory = value; } }

    [Description("Display a Save All Files dialog when the script editor closes")]
    [Category("File management")]
    public bool SaveAllOnClose { get { return Utility.PersistentSettings.PromptSaveAllOnClose; } set { Utility.PersistentSettings.PromptSaveAllOnClose = value; } }

    // Appearance properties
    [Description("Hyperlink highlighting")]
    [Category("Appearance")]
    public bool HyperlinkDisplay
    {
      // The getter reflects the control while the setter writes both the control and the
      // persistent settings, so the two can disagree if the setting is changed elsewhere.
      get { return m_Editor.HyperText.HighlightHyperText; }
      set
      {
        m_Editor.HyperText.HighlightHyperText = value;
        Utility.PersistentSettings.Editor_HyperText_HighlightUrls = value;
      }
    }
    [Description("Display line numbers in the gutter")]
    [Category("Appearance")]
    public bool LineNumbers
    {
      // Casts the flag set to int and tests its lowest bit, rather than testing the named
      // PaintLineNumbers flag that the setter uses.
      get { return ((int)m_Editor.Gutter.Options & 1) == 1; }
      set
      {
        // Sets or clears only the line-number flag with bitwise operations, so any other gutter
        // flags already set are left alone.
        if (value) m_Editor.Gutter.Options |= QWhale.Editor.GutterOptions.PaintLineNumbers;
        else m_Editor.Gutter.Options &= ~QWhale.Editor.GutterOptions.PaintLineNumbers;
        // These two flags are forced on by every assignment, including false, so turning line
        // numbers off still leaves the gutter painting lines and modification marks.
        m_Editor.Gutter.Options |= QWhale.Editor.GutterOptions.PaintLinesOnGutter | QWhale.Editor.GutterOptions.PaintLineModificators;
        // Saves the whole flag set after both changes. For example, assigning false stores a text
        // that lacks PaintLineNumbers but includes the two forced flags.
        EditScriptPlugIn.ThePlugIn.Settings.SetString("Editor.Gutter.Options", string.Format("{0}", m_Editor.Gutter.Options));
      }
    }
    [Description("Wrap lines")]
    [Category("Appearance")]
    public bool WrapLines
    {
      get { return m_Editor.WordWrap; }
      set
      {
        m_Editor.WordWrap = value;
        // The key spells out the control property it mirrors, which keeps the stored value tied to
        // the member it restores.
        EditScriptPlugIn.ThePlugIn.Settings.SetBool("Editor.WordWrap", value);
      }
    }
    [Description("The separator options for divider lines")]
    [Category("Appearance"),
    Editor(typeof(EnumControlDropdownEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public QWhale.Editor.SeparatorOptions SeparatorOptions
    {
      get { return m_Editor.LineSeparator.Options; }
      set
      {
        m_Editor.LineSeparator.Options = value;
        // Formats the value read back from the control rather than the incoming value, so the
        // stored text is whatever the control kept.
        EditScriptPlugIn.ThePlugIn.Settings.SetString("Editor.LineSeparator.Options", string.Format("{0}", m_Editor.LineSeparator.Options));
      }
    }
    [Description("Enable outlining of code blocks")]
    [Category("Appearance")]
    public bool Outlining
    {
      get { return m_Editor.Outlining.AllowOutlining; }
      set
      {
        m_Editor.Outlining.AllowOutlining = value;
        EditScriptPlugIn.ThePlugIn.Settings.SetBool("Editor.Outlining.AllowOutlining", value);
      }
    }

    // Color properties
    [Description("Hyperlink color")]
    [Category("Colors")]
    public Color Hyperlinks
    {
      get { return m_Editor.HyperText.UrlColor; }
      set
      {
        m_Editor.HyperText.UrlColor = value;
        // Colours go through SetColor instead of text formatting, unlike the enum-valued
        // properties.
        EditScriptPlugIn.ThePlugIn.Settings.SetColor(
          "Editor.HyperText.UrlColor", value);
      }
    }
    [Description("WhiteSpace character color")]
    [Category("Colors")]
    public Color WhiteSpace
    {
      get { return m_Editor.WhiteSpace.SymbolColor; }
      set
      {
        m_Editor.WhiteSpace.SymbolColor = value;
        EditScriptPlugIn.ThePlugIn.Settings.SetColor(
          "Editor.WhiteSpace.SymbolColor", value);
      }
    }
    [Description("Color of the outlining structures")]
    [Category("Colors")]
    public Color Outlines
    {
      get { return m_Editor.Outlining.OutlineColor; }
      set
      {
        m_Editor.Outlining.OutlineColor = value;
        EditScriptPlugIn.ThePlugIn.Settings.SetColor(
          "Editor.Outlining.OutlineColor", value);
      }
    }

    // WhiteSpace properties
    [Description("Enable or disable whitespace display")]
    [Category("White space")]
    public bool Active
    {
      // Turns the whole whitespace display on or off; the symbol properties below only choose the
      // glyphs it draws.
      get { return m_Editor.WhiteSpace.Visible; }
      set
      {
        m_Editor.WhiteSpace.Visible = value;
        EditScriptPlugIn.ThePlugIn.Settings.SetBool(
          "Editor.WhiteSpace.Visible", value);
      }
    }
    [Description("The character used to represent tabs")]
    [Category("White space"),
    Editor(typeof(CharControlDropdownEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public char Symbol_Tab
    {
      // Each symbol property follows the same pattern: assign the character to the control, then
      // store it with SetChar under a matching key.
      get { return m_Editor.WhiteSpace.TabSymbol; }
      set
      {
        m_Editor.WhiteSpace.TabSymbol = value;
        EditScriptPlugIn.ThePlugIn.Settings.SetChar(
          "Editor.WhiteSpace.TabSymbol", value);
      }
    }
    [Description("The character used to represent spaces")]
    [Category("White space"),
    Editor(typeof(CharControlDropdownEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public char Symbol_Space
    {
      get { return m_Editor.WhiteSpace.SpaceSymbol; }
      set
      {
        m_Editor.WhiteSpace.SpaceSymbol = value;
        EditScriptPlugIn.ThePlugIn.Settings.SetChar(
          "Editor.WhiteSpace.SpaceSymbol", value);
      }
    }
    [Description("The character used to represent linefeeds")]
    [Category("White space"),
    Editor(typeof(CharControlDropdownEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public char Symbol_Eol
    {
      get { return m_Editor.WhiteSpace.EolSymbol; }
      set
      {
        m_Editor.WhiteSpace.EolSymbol = value;
        EditScriptPlugIn.ThePlugIn.Settings.SetChar(
          "Editor.WhiteSpace.EolSymbol", value);
      }
    }
    [Description("The character used to represent file terminators")]
    [Category("White space"),
    Editor(typeof(CharControlDropdownEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public char Symbol_Eof
    {
      get { return m_Editor.WhiteSpace.EofSymbol; }
      set
      {
        m_Editor.WhiteSpace.EofSymbol = value;
        EditScriptPlugIn.ThePlugIn.Settings.SetChar(
          "Editor.WhiteSpace.EofSymbol", value);
      }
    }
    [Description("The character used to represent word wraps")]
    [Category("White space"),
    Editor(typeof(CharControlDropdownEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public char Symbol_WordWrap
    {
      get { return m_Editor.WhiteSpace.WordWrapSymbol; }
      set
      {
        m_Editor.WhiteSpace.WordWrapSymbol = value;
        EditScriptPlugIn.ThePlugIn.Settings.SetChar(
          "Editor.WhiteSpace.WordWrapSymbol", value);
      }
    }

    // Braces properties
    [Description("Matching braces")]
    [Category("Braces"),
    Editor(typeof(EnumControlDropdownEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public QWhale.Editor.TextSource.BracesOptions BraceMatching
    {
      get { return m_Editor.Braces.BracesOptions; }
      set
      {
        m_Editor.Braces.BracesOptions = value;
        // Stores the incoming value's text, and the plug-in settings keep it under the dotted key.
        EditScriptPlugIn.ThePlugIn.Settings.SetString(
          "Editor.Braces.BracesOptions", string.Format("{0}", value));
      }
    }
    [Description("The background color for matching braces")]
    [Category("Braces")]
    public Color Background
    {
      get { return m_Editor.Braces.BackColor; }
      set
      {
        m_Editor.Braces.BackColor = value;
        EditScriptPlugIn.ThePlugIn.Settings.SetColor(
          "Editor.Braces.BackColor", value);
      }
    }
    [Description("The foreground color for matching braces")]
    [Category("Braces")]
    public Color Foreground
    {
      get { return m_Editor.Braces.ForeColor; }
      set
      {
        m_Editor.Braces.ForeColor = value;
        EditScriptPlugIn.ThePlugIn.Settings.SetColor(
          "Editor.Braces.ForeColor", value);
      }
    }

    // CodeCompletion Properties
    [Description("Display method dropdown list while typing")]
    [Category("Intellisense")]
    public bool CodeCompletionBox
    {
      // The editor control is not changed here, so whatever later reads this key decides its
      // effect. True is passed to GetBool alongside the key.
      get { return EditScriptPlugIn.ThePlugIn.Settings.GetBool("Editor.CodeCompletionBox.Active", true); }
      set
      { EditScriptPlugIn.ThePlugIn.Settings.SetBool("Editor.CodeCompletionBox.Active", value); }
    }
    [Description("Display parameter popup list while typing")]
    [Category("Intellisense")]
    public bool CodeCompletionHint
    {
      get { return EditScriptPlugIn.ThePlugIn.Settings.GetBool("Editor.CodeCompletionHint.Active", true); }
      set
      { EditScriptPlugIn.ThePlugIn.Settings.SetBool("Editor.CodeCompletionHint.Active", value); }
    }
    [Description("Display hints on errors in the syntax")]
    [Category("Intellisense")]
    public bool SyntaxErrorsHints
    {
      // Applied to the control's SyntaxPaint part rather than to the editor itself, then stored in
      // the plug-in settings.
      get { return m_Editor.SyntaxPaint.SyntaxErrorsHints; }
      set
      {
        m_Editor.SyntaxPaint.SyntaxErrorsHints = value;
        EditScriptPlugIn.ThePlugIn.Settings.SetBool("Editor.SyntaxErrorsHints", value);
      }
    }
    [Description("Enable autocorrection for syntactic keywords")]
    [Category("Intellisense")]
    public bool AutoCorrection
    {
      get { return m_Editor.AutoCorrection; }
      set
      {
        m_Editor.AutoCorrection = value;
        EditScriptPlugIn.ThePlugIn.Settings.SetBool("Editor.AutoCorrection", value);
      }
    }
    [Description("Enable autocompletion for language elements")]
    [Category("Intellisense")]

    public bool AutoCompletion { get { return Utility.PersistentSettings.Editor_AutoCompletion; }
      // CurrentParser must be a QWhale.Syntax.SyntaxParser or the cast throws. Options is an enum,
      // so the local variable is a copy, and the change only takes effect once it is assigned back
      // two lines later.
      set { QWhale.Syntax.SyntaxOptions options = ((QWhale.Syntax.SyntaxParser)ScriptEditor.Controls.FileServer.ScriptServer.CurrentParser).Options;
        // Sets or clears only the AutoCompletion bit, keeping the parser's other options.
        if (value) options |= QWhale.Syntax.SyntaxOptions.AutoCompletion;
        else options &= ~QWhale.Syntax.SyntaxOptions.AutoCompletion;
        ((QWhale.Syntax.SyntaxParser)ScriptEditor.Controls.FileServer.ScriptServer.CurrentParser).Options = options;
        // Recorded only after the parser accepted the change, so a failed cast leaves the stored
        // flag untouched.
        Utility.PersistentSettings.Editor_AutoCompletion = value; } }

    // Navigation properties
    [Description("Selection behaviour")]
    [Category("Navigation options"),
    Editor(typeof(EnumControlDropdownEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public QWhale.Editor.SelectionOptions Selection
    {
      get { return m_Editor.Selection.Options; }
      set
      {
        m_Editor.Selection.Options = value;
        EditScriptPlugIn.ThePlugIn.Settings.SetString(
          "Editor.Selection.Options", string.Format("{0}", value));
      }
    }
    [Description("The number of spaces per Tab")]
    [Category("Navigation options")]
    public int TabSize
    {
      // The value lives only in PersistentSettings and is not applied to m_Editor here. No range
      // check is made, so zero or a negative number is stored as given.
      get { return Utility.PersistentSettings.Editor_SyntaxSettings_TabStops; }
      set
      {
        Utility.PersistentSettings.Editor_SyntaxSettings_TabStops = value;
      }
    }
    [Description("Change how indenting works")]
    [Category("Navigation options"),
    Editor(typeof(EnumControlDropdownEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public QWhale.Editor.TextSource.IndentOptions Indentation
    {
      get { return m_Editor.IndentOptions; }
      set
      {
        m_Editor.IndentOptions = value;
        // Stores the enum's text form, as the other enum-valued properties do.
        EditScriptPlugIn.ThePlugIn.Settings.SetString(
          "Editor.IndentOptions", string.Format("{0}", value));
      }
    }
    [Description("Change how navigation works")]
    [Category("Navigation options"),
    Editor(typeof(EnumControlDropdownEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public QWhale.Editor.TextSource.NavigateOptions Navigation
    {
      get { return m_Editor.NavigateOptions; }
      set
      {
        // The options are applied to the control before they are stored.
        m_Editor.NavigateOptions = value;
        EditScriptPlugIn.ThePlugIn.Settings.SetString(
          "Editor.NavigateOptions", string.Format("{0}", value));
      }
    }
  }
}
