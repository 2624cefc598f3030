/*
 * Keeps a most-recently-used list of script paths in mrurecords.txt inside the current user's
 * config directory, with one full path per line and the newest first. After
 * InitializeMRUFileServer, every open, save or rename event moves that document's path to the top
 * of the file. GetMRURecords rereads the file on every call and drops blank, missing and duplicate
 * entries. BuildMRUMenuItems turns those records into menu items that reopen the file when
 * clicked. File errors are swallowed, so on failure the list on disk stays as it was.
 */
using System.IO;
using System.Collections.Generic;
using System;

namespace Utility
{
    static class MRUFileServer
    {
        /// <summary>
        /// Stops the handlers from being subscribed twice, which would make each document event
        /// write the file twice.
        /// </summary>
        static bool m_bInitialized;

        static private string ConfigDirectory()
        {
            return EditScriptPlugIn.ConfigDirectory(true);
        }

        static public void InitializeMRUFileServer()
        {
            if (m_bInitialized) return;
            m_bInitialized = true;
            ScriptEditor.Model.DocumentEvents.OnDocumentNameChange += UpdateMruEvent;
            ScriptEditor.Model.DocumentEvents.OnOpenDocument += UpdateMruEvent;
            ScriptEditor.Model.DocumentEvents.OnSaveDocument += UpdateMruEvent;
        }

        /// <summary>
        /// Once the file is deleted, GetMRURecords returns null; a failed delete is ignored.
        /// </summary>
        static public void ClearAllMruRecords()
        {
            string path = Path.Combine(ConfigDirectory(), "mrurecords.txt");
            if (File.Exists(path))
            {
                try { File.Delete(path); }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// GetMRURecords reports an empty list as null, which is why the count defaults to 0.
        /// </summary>
        static public int MruRecordCount()
        {
            int count = 0;
            List<FileInfo> list = GetMRURecords();
            if (null != list)
                count = list.Count;
            return count;
        }

        static public void BuildMRUMenuItems(System.Windows.Forms.ToolStripDropDownItem dropdown, int maxCount)
        {
            if (null == dropdown) return;
            // Keeps the first two dropdown entries as fixed items and removes the rest, working
            // backwards so that a removal never shifts an index still to be visited; with 7 items,
            // indices 6 down to 2 are removed.
            for (int i = dropdown.DropDownItems.Count - 1; i > 1; i--)
            {
                dropdown.DropDownItems.RemoveAt(i);
            }

            List<FileInfo> files = GetMRURecords();
            if (null != files)
            {
                // Caps the list at maxCount; for example, 12 records with maxCount 10 give items
                // numbered "1 name" through "10 name".
                int count = files.Count > maxCount ? maxCount : files.Count;
                for (int i = 0; i < count; i++)
                {
                    System.Windows.Forms.ToolStripMenuItem item = new System.Windows.Forms.ToolStripMenuItem(string.Format("{0} {1}", i + 1, files[i].Name), null, MruClickHandler);
                    item.Tag = files[i].FullName;
                    item.ToolTipText = files[i].FullName;
                    // A script that is already open has a non-empty id, so its entry is shown
                    // disabled.
                    bool enabled = ScriptEditor.Model.Documents.FindScript(files[i].FullName) == Guid.Empty;
                    item.Enabled = enabled;
                    dropdown.DropDownItems.Add(item);
                }
            }
        }


        static private void MruClickHandler(object sender, EventArgs e)
        {
            var item = sender as System.Windows.Forms.ToolStripMenuItem;
            if (null != item && null != item.Tag)
            {
                // The Tag holds the full path set when the menu was built.
                ScriptEditor.Model.Documents.OpenDocument(item.Tag.ToString());
            }
        }

        static private void UpdateMruEvent(Guid script_id)
        {
            ScriptEditor.Model.ScriptDocument doc = ScriptEditor.Model.Documents.DocumentFromId(script_id);
            if (null == doc) return;
            string path = doc.FullPath;
            // Documents that have never been saved, or whose file no longer exists, leave the list
            // unchanged.
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return;
            WriteMruFile(path);
        }

        static private void WriteMruFile(string latestAddition)
        {
            if (string.IsNullOrEmpty(latestAddition) || !File.Exists(latestAddition)) return;
            List<FileInfo> info = GetMRURecords();
            if (null == info)
            {
                info = new List<FileInfo>();
                info.Add(new FileInfo(latestAddition));
            }
            else
            {
                // A case-insensitive match removes the old entry, and then the path is put at the
                // front; for example, adding b to [a, b, c] gives [b, a, c]. The list is never
                // trimmed, so every distinct path stays in the file.
                for (int i = 0; i < info.Count; i++)
                {
                    if (info[i].FullName.Equals(latestAddition, StringComparison.InvariantCultureIgnoreCase))
                    {
                        info.RemoveAt(i);
                        break;
                    }
                }
                info.Insert(0, new FileInfo(latestAddition));
            }

            try
            {
                string ConfigDir = ConfigDirectory();
                // The config directory is created on the first write.
                if (!Directory.Exists(ConfigDir))
                    Directory.CreateDirectory(ConfigDir);

                string mru_file = Path.Combine(ConfigDir, "mrurecords.txt");
                string[] files = new string[info.Count];
                for (int i = 0; i < info.Count; i++) files[i] = info[i].FullName;

                // WriteAllLines replaces the whole file with the reordered list.
                File.WriteAllLines(mru_file, files);
            }
            catch (Exception) { }
        }


        static public List<FileInfo> GetMRURecords()
        {
            string path = Path.Combine(ConfigDirectory(), "mrurecords.txt");
            List<FileInfo> info = null;
            if (File.Exists(path))
            {
                try
                {
                    string[] files = File.ReadAllLines(path);
                    if (null != files && files.Length > 0)
                    {
                        info = new List<FileInfo>();
                        for (int i = 0; i < files.Length; i++)
                        {
                            if (!String.IsNullOrEmpty(files[i]))
                            {
                                FileInfo goodfile = new FileInfo(files[i]);
                                if (goodfile.Exists)
                                {
                                    bool add = true;
                                    // Only the first occurrence of a path is kept, so the
                                    // newest-first order survives duplicates that differ only in
                                    // case.
                                    for (int j = 0; j < info.Count; j++)
                                    {
                                        if (goodfile.FullName.Equals(info[j].FullName, StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            add = false;
                                            break;
                                        }
                                    }
                                    if (add) info.Add(goodfile);
                                }
                            }
                        }
                    }
                }
                catch (Exception) { }
            }
            // An absent, unreadable or fully filtered file all give null, never an empty list.
            if (null == info || info.Count < 1) return null;
            return info;
        }
    }
}
