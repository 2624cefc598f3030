using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Collections;
using System.Windows.Forms;

using QWhale.Common;
using QWhale.Editor;
using QWhale.Editor.TextSource;
using ScriptEditor.Controls;
using Rhino;

namespace ScriptEditor.Model
{
  class ScriptDocument
  {
    //Guid associated with this document...
    private readonly Guid m_id = Guid.NewGuid();
    //NULL when this type of file has been created inside the editor and hasn't been saved...
    private FileInfo m_file = null;
    //List of outlined regions in this file...
    protected List<IRange> m_OutlineRanges = new List<IRange>();
    //This is the hot data. The TextSource is the interface that holds the actual text 
    //that has been read/created/edited, and contains the status flag that says wether or not the
    //text has been edited in any way. This flag is used to enable/disable the UI "SAVE" button, and
    //to ask the user if they intended to save their changes if the editor is closing.
    public TextSource m_source = null;

    #region Constructor/creators........
    /// <summary>
    /// The constructor is private, so instances come only from CreateNewFile or Load, which always
    /// set m_source.
    /// </summary>
    ScriptDocument()
    { }

    public static ScriptDocument CreateNewFile(string initialText)
    {
      ScriptDocument doc = new ScriptDocument();
      doc.m_source = new TextSource();
      doc.m_source.Lexer = FileServer.ScriptServer.CurrentParser;
      LoadSourceSettings(doc.m_source);
      doc.m_source.Text = initialText;
      doc.m_source.Modified = false;
      return doc;
    }

    public static ScriptDocument Load(string path)
    {
      if (String.IsNullOrEmpty(path) || !File.Exists(path))
        return null;

      ScriptDocument doc = new ScriptDocument();
      doc.m_file = new FileInfo(path);
      doc.m_source = new TextSource();
      LoadSourceSettings(doc.m_source);

      // read file into a string
      String[] lines = File.ReadAllLines(path);
      StringBuilder sb = new StringBuilder();
      ArrayList lineList = new ArrayList();

      for (int i = 0; i < lines.Length; i++)
      {
        string tLine = lines[i];
        // Breakpoint tag lines are removed from the text. Active and plain tags both become
        // breakpoints, while inactive tags are dropped. A line with no numbers after its tag still
        // counts as a tag, because Split never returns null.
        if (!ParseBreakPointLine(tLine, "'<ScriptEditor/ActiveBreakpoints>", lineList)
        && !ParseBreakPointLine(tLine, "'<ScriptEditor/Breakpoints>", lineList)
        && !ParseBreakPointLine(tLine, "'<ScriptEditor/InactiveBreakpoints>", null)
        )
        {
          sb.AppendLine(tLine);
        }
      }
      // TrimEnd removes the trailing newline from AppendLine, together with any trailing
      // whitespace in the file.
      doc.m_source.Text = sb.ToString().TrimEnd();

      // set breakpoints
      foreach (int i in lineList)
        doc.m_source.LineStyles.SetLineStyle(i, 0);

      doc.m_source.Lexer = FileServer.ScriptServer.CurrentParser;
      // Loading and styling lines mark the source as modified, so it is reset to unmodified here.
      doc.m_source.Modified = false;
      return doc;
    }

    static bool ParseBreakPointLine(string iLine, string iCode, ArrayList iList)
    {
      // A null list collects the numbers into a throwaway list. They are still parsed, but
      // ignored.
      if (iList == null)
        iList = new ArrayList();

      if (iLine.StartsWith(iCode))
      {
        // Replace removes every occurrence of the tag, not just the prefix. A non-numeric entry
        // makes Convert.ToInt32 throw, which fails the whole load.
        iLine = iLine.Replace(iCode, "");
        string[] tArray = iLine.Split(
          new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

        if (tArray != null)
        {
          foreach (string tS in tArray)
            iList.Add(Convert.ToInt32(tS));
          return true;
        }
      }
      return false;
    }

    public bool IsEmpty()
    {
      return String.IsNullOrEmpty(m_source.Text);
    }
    #endregion

    #region Accessors...................
    public Guid Id
    {
      get{return m_id;}
    }

    public bool Modified
    {
      get{return m_source.Modified;}
      set
      {
        // The event fires only on an actual change, not on every assignment.
        if(m_source.Modified != value)
        {
          m_source.Modified = value;
          DocumentEvents.FireDocumentModifiedStateChange(this.Id);
        }
      }
    }
    
    public string FullPath
    {
      get
      {
        if( m_file == null ) return string.Empty;
        return m_file.FullName;
      }
      set
      {
        // The name-change event fires only when the path differs case-insensitively. A new
        // FileInfo is still made either way.
        bool modified = (m_file == null || !m_file.FullName.Equals(value, StringComparison.InvariantCultureIgnoreCase));
        m_file = new FileInfo(value);
        if(modified)
          DocumentEvents.FireDocumentNameChange(m_id);
      }
    }

    public string DisplayName
    {
      get
      {
        string name = FullPath;
        if (String.IsNullOrEmpty(name))
          name = "{untitled}";
        else
          name = System.IO.Path.GetFileName(name);
        if (Modified)
          name += "*";
        return name;
      }
    }

    public bool IsUntitledAndEmpty
    {
      get 
      {
        if (!String.IsNullOrEmpty(FullPath)) 
          return false;

        // An untouched new script is untitled and not modified, as the Open dialog tells it, so it
        // can be replaced however long ago its header's date and time were filled in.
        return !Modified;
      }
    }
    #endregion

    #region Methods.....................
    /// <summary>
    /// Saves a script.
    /// </summary>
    /// <param name="onlyIfModified">If true, then only save if it is modified...</param>
    /// <returns>Success or failure...</returns>
    public bool Save(bool onlyIfModified)
    {
      if (onlyIfModified && !Modified)
        return false;

      return Save();
    }

    /// <summary>Saves the current file to the same location</summary>
    /// <returns>Success or failure....</returns>
    public bool Save()
    {
      //Sanity check....
      if (m_source == null)
        return false;

      // An untitled doc, or one whose folder no longer exists, falls back to the dialog.
      if (m_file == null || !m_file.Directory.Exists)
        return SaveAs();

      bool ok = false;

      try
      {
        // Written as SaveAs writes: with the breakpoint tags, in UTF-8.
        ok = WriteStreamToFile();
      }
      catch (Exception)
      {
      }

      if (ok)
      {
        Modified = false;
        DocumentEvents.FireSaveDocument(m_id);
      }
      
      return ok;
    }

    public bool SaveAs()
    {
      // Get the initial folder ot display in dialog
      if (m_file == null)
        return SaveAs(String.Empty);
      else
        return SaveAs(m_file.FullName);
    }

    public bool SaveAs(string path)
    {
      string initPath = null;
      if (String.IsNullOrEmpty(path))
      {
        initPath = String.Empty;
      }
      else
      {
        try
        {
          initPath = System.IO.Path.GetDirectoryName(path);
          // The loop walks up the parents until it finds an existing folder. At the root,
          // GetParent returns null, so .FullName throws and initPath ends up empty.
          while (true)
          {
            if (Directory.Exists(initPath)) break;
            try
            {
              initPath = Directory.GetParent(initPath).FullName;
            }
            catch
            {
              initPath = null;
              break;
            }
          }
        }
        catch
        {
          initPath = String.Empty;
        }
        finally
        {
          if (initPath == null)
            initPath = String.Empty;
        }
      }

      // Show the save file dialog...
      SaveFileDialog saveDlg = new SaveFileDialog();
      saveDlg.Title = "Save the RhinoScript file as...";
      saveDlg.FileName = System.IO.Path.GetFileNameWithoutExtension(FullPath);
      saveDlg.Filter = "RhinoScript files (*.rvb)|*.rvb" + "|" + "Visual Basic files (*.vbs)|*.vbs" + "|" + "Text files (*.txt)|*.txt";

      try
      {
        // An empty initPath falls back to the last save location.
        string saveFolder = initPath.Length == 0 ? Utility.PersistentSettings.MostRecentSaveFolder : initPath;
        if (Directory.Exists(saveFolder))
          saveDlg.InitialDirectory = saveFolder;
      }
      catch { }

      if (DialogResult.OK != saveDlg.ShowDialog())
        return false;

      Utility.PersistentSettings.MostRecentSaveFolder = saveDlg.FileName;
      path = saveDlg.FileName;

      // Try to write the file... A write that fails or throws keeps the old path.
      string oldPath = FullPath;
      FullPath = path;
      bool written = false;
      try
      {
        written = WriteStreamToFile();
      }
      catch (Exception)
      {
      }
      if (!written)
      {
        if (oldPath.Length > 0)
          FullPath = oldPath;
        return false;
      }

      Modified = false;
      DocumentEvents.FireSaveDocument(m_id);
      return true;
    }
    #endregion

    #region Helper functions.............

    public static Encoding FormatEncoding()
    {
      return Encoding.UTF8;
    }

    public bool WriteStreamToFile()
    {
      if (m_source == null || m_file == null || !m_file.Directory.Exists)
        return false;

      StreamWriter sw = new StreamWriter(FullPath, false, FormatEncoding());

      // On this return the StreamWriter is left open.
      if (!sw.BaseStream.CanWrite)
      {
        return false;
      }

      // read any editor bookmarks we have
      string text = m_source.Text;
      AppendBreakPointTags(ref text);

      sw.Write(text);
      sw.Close();

      return true;
    }

    void AppendBreakPointTags(ref string iStream)
    {
      if (!Utility.PersistentSettings.BreakPoint_Store)
        return;

      string toAppend = "'<ScriptEditor/Breakpoints>";

      for (int i = 0; i < m_source.Lines.Count; i++)
      {
        int ls = m_source.LineStyles.GetLineStyle(i);
        // Line styles 0 and 2 are both saved as breakpoints. Example output:
        // "'<ScriptEditor/Breakpoints>3;7;".
        if (ls == 0 || ls == 2)
          toAppend += String.Format("{0};", i);
      }

      // If no lines were added, the tag still ends in ">" and nothing is appended.
      if (!toAppend.EndsWith(">")) // we added some breakpoints
        iStream += "\n" + toAppend;
    }

    #endregion

    #region Store the GUI specifics

    public void Store_GUI_Specifics(SyntaxEdit iEditor)
    {
      // retrieve the state of outlined text
      iEditor.Outlining.GetOutlineRanges(m_OutlineRanges);
    }

    public void Recall_GUI_Specifics(SyntaxEdit iEditor)
    {
      // restore the state of outlined text
      iEditor.Outlining.SetOutlineRanges(m_OutlineRanges, false);
    }

    /// <summary>Reloads and updates our internal source settings related to syntax highlighting</summary>
    public static void LoadSourceSettings(TextSource source)
    {
      // If reading any setting fails, the rest are skipped silently and the defaults already on
      // the source remain.
      try
      {
        source.CheckSpelling = false;
        source.NavigateOptions = Utility.PersistentSettings.ParseEnum<NavigateOptions>("Editor.NavigateOptions", NavigateOptions.UpAtLineBegin | NavigateOptions.DownAtLineEnd);
        source.BracesOptions = Utility.PersistentSettings.ParseEnum<BracesOptions>("Editor.Braces.BracesOptions", BracesOptions.Highlight | BracesOptions.HighlightBounds);
        source.HighlightHyperText = Utility.PersistentSettings.Editor_HyperText_HighlightUrls;
        source.IndentOptions = Utility.PersistentSettings.ParseEnum<IndentOptions>("Editor.IndentOptions", IndentOptions.AutoIndent | IndentOptions.SmartIndent);
        source.Lines.TabStops = new int[] { Utility.PersistentSettings.Editor_SyntaxSettings_TabStops };
      }
      catch (Exception)
      {
      }
    }
    #endregion
  }
}
