using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;

using QWhale.Editor.TextSource;
using ScriptEditor.Controls;
using Utility;

namespace ScriptEditor.Model
{
  /// <summary>
  /// Static functions for creating, opening, closing and searching in active documents.
  /// </summary>
  static class Documents
  {
    /// <summary>
    /// Open documents in tab order. Index 0 is the one activated when the active document closes or
    /// when cycling wraps around.
    /// </summary>
    static readonly List<ScriptDocument> m_docs = new List<ScriptDocument>();
    /// <summary>
    /// Guid.Empty means no document is active. Every path that removes the active document resets
    /// this before choosing another.
    /// </summary>
    static Guid m_active_doc_id = Guid.Empty;
    #region Static functions.............
    /// <returns>The new document ID</returns>
    public static Guid NewDefaultRhinoScript(bool setAsActive)
    {
      string s = FileServer.CustomScriptHeader(true);
      return NewDocument(s, setAsActive);
    }

    /// <returns>The new document ID</returns>
    public static Guid NewDocument(string initialText, bool setAsActive)
    {
      // The new document starts unmodified, so the Modified check below holds for a fresh default
      // doc.
      ScriptDocument doc = ScriptDocument.CreateNewFile(initialText);
      m_docs.Add(doc);
      DocumentEvents.FireNewDocument(doc.Id);
      if(setAsActive)
        SetActiveDoc(doc.Id);
      //If we just created a second doc, and the first is an empty new doc, then close it!
      if( m_docs.Count == 2 )
      {
        // Only the first document is tested, and only when the count reaches exactly two. This
        // clears away a startup placeholder without touching documents the user made later.
        ScriptDocument doc0 = m_docs[0];    //Get the first one...
        if( String.IsNullOrEmpty(doc0.FullPath) &&        //If its a new doc (i.e. never saved)
            !doc0.Modified &&               //AND if it hasn't been modified (after startup, it will always be unmodified since the doc has to be empty)
            String.IsNullOrEmpty(doc0.m_source.Text))   //Then close it.
          CloseDocument(doc0.Id);
      }
      return doc.Id;
    }

    /// <summary>
    /// Returns the id of the opened or already open file, or Guid.Empty if the dialog was cancelled
    /// or the load failed.
    /// </summary>
    public static Guid OpenDocument(ScriptLanguage filetype, Form parentForm)
    {
      Guid docIDToClose = Guid.Empty;
      Guid fileID = Guid.Empty;
      
      OpenFileDialog openDlg = new OpenFileDialog();
      openDlg.Title = "Open an existing script file";

      // setup file type filters
      if (ScriptLanguage.IronPython == filetype)
      {
        openDlg.Filter = "python scripts (*.py)|*.py"
            + "|" + "All files (*.*)|*.*"
              ;
      }
      else if (ScriptLanguage.RhinoScript == filetype)
      {
        openDlg.Filter = "RhinoScript files (*.rvb)|*.rvb"     // strings used for
            + "|" + "vbScript files (*.vbs)|*.vbs"            // Rhino's script
            + "|" + "Basic files (*.bas)|*.bas"               // editor
            + "|" + "Textfiles (*.txt)|*.txt"
            + "|" + "All files (*.*)|*.*"
          ;

        // Only the VbScript branch restores the last folder. The python filter opens wherever the
        // dialog defaults.
        string mostRecentFolder = PersistentSettings.MostRecentOpenFolder;
        if (Directory.Exists(mostRecentFolder))
          openDlg.InitialDirectory = mostRecentFolder;
      }

      if (DialogResult.OK == openDlg.ShowDialog(parentForm))
      {
        // The setting keeps the selected file's folder for the next open.
        PersistentSettings.MostRecentOpenFolder = openDlg.FileName;
        //Is this one of the documents already opened?...
        for (int i = 0; i < m_docs.Count; i++)
          if (String.Compare(openDlg.FileName, m_docs[i].FullPath, StringComparison.InvariantCultureIgnoreCase) == 0)
          {
            fileID = m_docs[i].Id;
            break;
          }

        //Nope, so open it...
        if (fileID == Guid.Empty)
        {
          // Load returns null for a missing file. The dialog result is then dropped and nothing is
          // activated.
          ScriptDocument doc = ScriptDocument.Load(openDlg.FileName);
          if (doc != null)
          {
            // see if we need to close the active untitled doc
            ScriptDocument active = DocumentFromId(m_active_doc_id);
            // The untitled doc is only marked here. It is closed after the new doc is activated,
            // so CloseDocument never sees it as active and never spawns a replacement default doc.
            if (active != null)
              if (String.IsNullOrEmpty(active.FullPath) && !active.Modified)
                docIDToClose = active.Id;

            m_docs.Add(doc);
            fileID = doc.Id;
            DocumentEvents.FireOpenDocument(doc.Id);
          }
        }
      }
      if (fileID != Guid.Empty)
        SetActiveDoc(fileID);

      // close the active document now
      if (docIDToClose != Guid.Empty)
        Documents.CloseDocument(docIDToClose);
        
      return fileID;
    }

    public static Guid OpenDocument(string path)
    {
      if (String.IsNullOrEmpty(path))
        return Guid.Empty;

      //See if we have this document already open...
      for (int i = 0; i < m_docs.Count; i++)
        if (String.Compare(m_docs[i].FullPath, path, StringComparison.InvariantCultureIgnoreCase) == 0)
        {
          Guid id = m_docs[i].Id;
          SetActiveDoc(id);
          return id;
        }

      //Otherwise, open a new one...
      ScriptDocument doc = ScriptDocument.Load(path);
      if (doc == null)
        return Guid.Empty;

      // Is active doc untitled/empty and free to be closed below?
      // If so save it's id.
      Guid closeIdAfterInsert = Guid.Empty;
      // The placeholder is only closed when it is the sole document. With more documents open, an
      // untitled one is kept.
      if (m_docs.Count == 1)
      {
        ScriptDocument activeDoc = m_docs[0];
        if (activeDoc.IsUntitledAndEmpty)
        {
          // we've got an empty, untitled document in the editor.
          // Insert our new doc, there first. Then close the active
          closeIdAfterInsert = m_docs[0].Id;
        }
      }

      // Insert our new doc at the front of the array of matches what the UI shows
      m_docs.Insert(0, doc);
      DocumentEvents.FireOpenDocument(doc.Id);
      SetActiveDoc(doc.Id);


      // it's possible the new document is identical etc - needs to be set here
      // as even changing the active flags causes docment to be modified.
      doc.Modified = false;

      // Now do closing if needed
      if (closeIdAfterInsert != Guid.Empty)
        CloseDocument(closeIdAfterInsert);

      return doc.Id;
    }

    public static void CloseDocument(Guid scriptId)
    {
      // Unknown ids are ignored, so closing twice is harmless.
      int index = IndexFromId(scriptId);
      if (index < 0)
        return;
      ScriptDocument doc = m_docs[index];
      if (doc == null)
        return;
      m_docs.RemoveAt(index);
      // Handlers run after removal, so lookups by this id inside them return null.
      DocumentEvents.FireCloseDocument(scriptId);
      //If this was the active document...
      if (m_active_doc_id == doc.Id)
      {
        // This is cleared first, so SetActiveDoc below does not try to store outlining for the
        // closed doc.
        m_active_doc_id = Guid.Empty;
        // The list never stays empty after closing the active doc. A fresh header-only document
        // takes its place.
        if (m_docs.Count == 0)      //If we just closed the last doc
          NewDocument(FileServer.CustomScriptHeader(true), false);   //Then change the active to a new one.
        if (m_docs.Count > 0)
          SetActiveDoc(m_docs[0].Id); //Set the first one to be active.
      }
    }

    /// <summary>
    /// Helper function for script close
    /// </summary>
    /// <param name="scriptId">script id</param>
    public static void ScriptCloseEventHelper(Guid scriptId)
    {
      ScriptDocument doc = Documents.DocumentFromId(scriptId);
      if (doc == null)
        return;

      if (doc.Modified)
      {
        DialogResult result = MessageBox.Show("Save changes to " + doc.DisplayName + "?", "Save Changes?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        // Cancel keeps the document open. Answering No closes it and discards the edits.
        if (result == DialogResult.Cancel)
          return;
        // A save that was cancelled or failed keeps the document open with its edits.
        if (result == DialogResult.Yes)
        {
          Documents.SaveDocument(scriptId, false);
          if (doc.Modified)
            return;
        }
      }

      //Close it...
      Documents.CloseDocument(scriptId);
    }

    public static void SaveDocument(Guid scriptId, bool showSaveDialog)
    {
      ScriptDocument doc = Documents.DocumentFromId(scriptId);
      if (doc == null)
        return;

      //No full path, so show the save dlg...
      string fullpath = doc.FullPath;
      // A document that was never saved always goes through the dialog.
      if (String.IsNullOrEmpty(fullpath))
        showSaveDialog = true;
      if (showSaveDialog)
      {
        SaveFileDialog saveDlg = new SaveFileDialog();
        saveDlg.Title = "Save Script";
        saveDlg.Filter = "RhinoScript files (*.rvb)|*.rvb"     // strings used for
                    + "|" + "vbScript files (*.vbs)|*.vbs"            // Rhino's script
                    + "|" + "Basic files (*.bas)|*.bas"               // editor
                    + "|" + "Textfiles (*.txt)|*.txt"
                    + "|" + "All files (*.*)|*.*"
          ;
        if (DialogResult.OK != saveDlg.ShowDialog())
          return;
        fullpath = saveDlg.FileName;
      }

      //Shouldn't happen, but if they don't have a file specified, then get out.
      if (String.IsNullOrEmpty(fullpath))
        return;

      //Save it...
      try
      {
        // A write that fails keeps the document modified and, if it had one, its old path.
        string oldpath = doc.FullPath;
        doc.FullPath = fullpath;
        if (!doc.Save() && oldpath.Length > 0)
          doc.FullPath = oldpath;
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Finds a script in the list.
    /// </summary>
    /// <param name="fullpath"></param>
    /// <returns>The document ID of the script if it was found, otherwise Guid.Empty.</returns>
    public static Guid FindScript(string fullpath)
    {
      //Go through the list of files and find the one with this full path and return it's GUID...
      for (int i = 0; i < m_docs.Count; i++)
      {
        string path = m_docs[i].FullPath;
        // Untitled docs have an empty FullPath and are skipped, so an empty argument returns
        // Guid.Empty.
        if (!String.IsNullOrEmpty(path) && String.Compare(path, fullpath, StringComparison.InvariantCultureIgnoreCase) == 0)
          return m_docs[i].Id;
      }
      return Guid.Empty;
    }

    public static ScriptDocument DocumentFromId(Guid id)
    {
      int index = IndexFromId(id);
      if (index >= 0)
        return m_docs[index];
      return null;
    }

    /// <summary>Reloads and updates our internal source settings related to syntax highlighting</summary>
    public static void UpdateAllFileSourceSettings()
    {
      for(int i=0; i<m_docs.Count; i++)
        ScriptDocument.LoadSourceSettings(m_docs[i].m_source);
    }

    #endregion
    #region Private.....................
    static int IndexFromId(Guid id)
    {
      for( int i=0; i<m_docs.Count; i++ )
        if(m_docs[i].Id == id)
          return i;
      return -1;
    }
    #endregion
    #region Accessors...................
    public static int DocumentCount
    {
      get {return m_docs.Count;}
    }
    /// <summary>
    /// This returns the live list, not a copy. Callers that add or remove items bypass the events
    /// and the active-id bookkeeping.
    /// </summary>
    public static List<ScriptDocument> OpenDocuments
    {
      get {return m_docs;}
    }
    public static List<ScriptDocument> ModifiedFiles
    {
      get
      {
        List<ScriptDocument> list = new List<ScriptDocument>();
        for(int i=0; i<m_docs.Count; i++)
          if(m_docs[i].Modified)
            list.Add(m_docs[i]);
        return list;
      }
    }
    public static ScriptDocument ActiveDocument
    {
      get{ return DocumentFromId(m_active_doc_id); }
    }
    public static Guid ActiveDocumentId
    {
      get {return m_active_doc_id;}
    }
    /// <param name="id">Pass Guid.Empty to deselect all too....</param>
    public static void SetActiveDoc(Guid id)
    {
      // An unknown id leaves no document active, and the change event fires with Guid.Empty.
      ScriptDocument oldDoc = DocumentFromId(m_active_doc_id);
      ScriptDocument newDoc = null;
      for( int i=0; i<m_docs.Count; i++ )
        if(m_docs[i].Id == id)
        {
          newDoc = m_docs[i];
          break;
        }
      m_active_doc_id = (newDoc == null) ? Guid.Empty : newDoc.Id;
      // Re-activating the current doc fires nothing. The outgoing doc's outlining is only saved on
      // a real switch.
      if( oldDoc != newDoc )
      {
        if(oldDoc != null)
          oldDoc.Store_GUI_Specifics(FileServer.ScriptServer.TextEditor);
        DocumentEvents.FireSetActiveDocument(m_active_doc_id);
      }
    }
    public static void SetActiveFileToNext()
    {
      ScriptDocument cur = ActiveDocument;
      if (cur == null)
      {
        if(m_docs.Count > 0)
          SetActiveDoc(m_docs[0].Id);
        return;
      }

      for (int i = 0; i < m_docs.Count; i++)
        if (m_docs[i].Id == m_active_doc_id)
        {
          Guid newId = Guid.Empty;
          // Cycling wraps around. For example, with 3 docs and index 2 active, the next one is
          // index 0.
          if (i < m_docs.Count - 1)
            newId = m_docs[i + 1].Id;
          else
            newId = m_docs[0].Id;

          if (newId != Guid.Empty)
            SetActiveDoc(newId);
          break;
        }
    }
    public static void ClearDocumentList()
    {
      // No close events fire and no default document is created, so the list can stay empty.
      m_docs.Clear();
      m_active_doc_id = Guid.Empty;
    }
    /// <summary>Saves all files that are currently being edited</summary>
    /// <param name="onlyIfModified">If true, then only save files if they are modified</param>
    /// <returns>The number of files saved....</returns>
    public static int SaveAll(bool onlyIfModified)
    {
      int count = 0;
      for( int i=0; i<m_docs.Count; i++)
        if(m_docs[i].Save(onlyIfModified) )
          count++;
      return count;
    }
    #endregion
  }

  static class DocumentEvents
  {
    public static event Action<Guid> OnSetActiveDocument;
    public static event Action<Guid> OnDocumentModifiedStateChange;
    public static event Action<Guid> OnCloseDocument;
    public static event Action<Guid> OnOpenDocument;
    public static event Action<Guid> OnSaveDocument;
    public static event Action<Guid> OnNewDocument;
    public static event Action<Guid> OnDocumentNameChange;

    public static void FireSetActiveDocument(Guid scriptId)
    {
      if (OnSetActiveDocument != null)
        OnSetActiveDocument(scriptId);
    }
    public static void FireDocumentModifiedStateChange(Guid scriptId)
    {
      if (OnDocumentModifiedStateChange != null)
        OnDocumentModifiedStateChange(scriptId);
    }
    public static void FireCloseDocument(Guid scriptId)
    {
      if (OnCloseDocument != null)
        OnCloseDocument(scriptId);
    }
    public static void FireOpenDocument(Guid scriptId)
    {
      if (OnOpenDocument != null)
        OnOpenDocument(scriptId);
    }
    public static void FireSaveDocument(Guid scriptId)
    {
      if (OnSaveDocument != null)
        OnSaveDocument(scriptId);
    }
    public static void FireNewDocument(Guid scriptId)
    {
      if (OnNewDocument != null)
        OnNewDocument(scriptId);
    }
    public static void FireDocumentNameChange(Guid scriptId)
    {
      if (OnDocumentNameChange != null)
        OnDocumentNameChange(scriptId);
    }
  }

  /// <summary>
  /// Allows external entities to programmatically drive the Script Editor UI
  /// </summary>
  public class NewScriptUserInterfaceArgs : EventArgs
  {
    bool m_create_script;
    string m_filename;
    string m_script;

    #region Accessors...................
    /// <summary>
    /// If false, i.e do not create a script after ScriptEditorForm is created
    /// </summary>
    public bool CreateScript 
    {
      get { return m_create_script; } 
      set { m_create_script = value; }
    }
    /// <summary>
    /// File name to open after ScriptEditorForm is created
    /// </summary>
    public String FileName
    {
      get { return m_filename; }
      set { m_filename = value; }
    }
    /// <summary>
    /// Script text to put into editor after ScriptEditorForm is created
    /// </summary>
    public String Script
    {
      get { return m_script; }
      set { m_script = value; }
    }
    #endregion
  }
}
