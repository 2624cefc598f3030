using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QWhale.Editor;
using ScriptEditor.Controls;
using ScriptEditor.Model;

namespace GUI
{
  /// <summary>
  /// One find-in-files hit: its document, character index, length, line position and the text of
  /// that line.
  /// </summary>
  class FindInFilesResultItem
  {
    public int CharIndex { get { return m_CharIndex; } }
    /// <summary>
    /// searches a string. if found: assigns values but does not select it.
    /// </summary>
    /// <param name="iSource"></param>
    /// <param name="iStart"></param>
    /// <param name="iSearch"></param>
    /// <param name="bIgnoreCase"></param>
    /// <returns></returns>
    public bool FindNext(ScriptDocument iSource, int iStart, string iSearch, bool bIgnoreCase)
    {
      System.StringComparison lSearchType = System.StringComparison.CurrentCulture;
      if (bIgnoreCase) { lSearchType = System.StringComparison.CurrentCultureIgnoreCase; }
      // A culture-aware comparison is used. With ignore-case, the length of the match in the text
      // can differ from iSearch.Length, which is stored below.
      int c = iSource.m_source.Text.IndexOf(iSearch, iStart, lSearchType);
      if (c < 0) { return false; }
      m_CharIndex = c;
      m_Length = iSearch.Length;
      m_Position = iSource.m_source.AbsolutePositionToTextPoint(m_CharIndex);
      // The position's Y value is the zero-based line index. AppendToList adds 1 to it for
      // display.
      m_Line = ((IList<string>)iSource.m_source.Lines)[m_Position.Y];
      m_File = iSource;
      return true;
    }

    /// <summary>
    /// Appends result information to a listview. Info is stored as a tag in the embedded ListViewItem
    /// </summary>
    /// <param name="list"></param>
    public void AppendToList(ListView list)
    {
      string DocTitle = "untitled";
      // Documents that have never been saved have no path and are listed as "untitled".
      string fName = m_File.FullPath;
      if (!string.IsNullOrEmpty(fName)) { DocTitle = System.IO.Path.GetFileNameWithoutExtension(fName); }
      ListViewItem lNew = new ListViewItem(new string[] { string.Format("{0} ({1}):", DocTitle, m_Position.Y + 1), string.Format("{0}", m_Line) });
      lNew.Tag = this;
      list.Items.Add(lNew);
    }

    /// <summary>
    /// attempts to restore a result item that has been assigned through FindNext() or AppendToList().
    /// </summary>
    /// <returns></returns>
    public bool RestoreResult()
    {
      // Returns false when the document is gone or the stored index no longer fits the edited
      // text.
      try
      {
        // Makes the document active before the shared editor is read, so the selection is applied
        // to this file.
        Documents.SetActiveDoc(m_File.Id);
        SyntaxEdit scriptEditor = FileServer.ScriptServer.TextEditor;
        // Activation may reformat the script, so the hit is found again on its line.
        string line = ((IList<string>)m_File.m_source.Lines)[m_Position.Y];
        int column = line.IndexOf(m_Line.Substring(m_Position.X, m_Length), System.Math.Max(0, m_Position.X - (m_Line.Length - line.Length)));
        int index = m_File.m_source.TextPointToAbsolutePosition(new Point(column, m_Position.Y));
        scriptEditor.Selection.SelectionStart = index;
        scriptEditor.Selection.SelectionLength = m_Length;
        scriptEditor.MakeVisible(scriptEditor.Lines.AbsolutePositionToTextPoint(index));
        scriptEditor.Refresh();
        return true;
      }
      catch (System.Exception)
      {
        return false;
      }
    }

    #region fields
    /// <summary>
    /// file this came from
    /// </summary>
    protected ScriptDocument m_File;

    /// <summary>
    /// position of the result
    /// </summary>
    protected Point m_Position;

    /// <summary>
    /// index of result
    /// </summary>
    protected int m_CharIndex;

    /// <summary>
    /// length of result, should always be search size
    /// </summary>
    protected int m_Length;

    /// <summary>
    /// the line the result was in
    /// </summary>
    protected string m_Line;
    #endregion
  }
}
