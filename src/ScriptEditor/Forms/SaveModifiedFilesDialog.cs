/*
 * Asks which modified script documents to save before closing, and reports whether closing may go
 * ahead. RequestSaveAllModified gets the modified documents, drops one skipped by id, and skips
 * prompting when the set of ids equals the set prompted for last time. Otherwise it builds the
 * dialog, whose list rows follow m_files_to_save index by index. Every button stores the
 * prompt-on-close checkbox in persistent settings, saves the checked files or none, and ends the
 * dialog with OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ScriptEditor.Model;

namespace ScriptEditor.Forms
{
    internal class SaveModifiedFilesDialog : Form
    {
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel                 TableLayoutPanel1;
        private Button                           btnCloseAll;
        private Button                           btnSaveSelected;
        private Label                            lblInfo;
        private CheckedListBox                   lstFiles;
        private CheckBox                         chkPromptOnScriptEditorClose;
        private Button                           btnSaveAs;
        readonly List<ScriptDocument>            m_files_to_save;
        /// <summary>
        /// Static, so shared by every call: ids of the documents in the last prompt made without a
        /// skip id.
        /// </summary>
        static List<Guid>                        m_last_prompt_list;

        #region Public Members

        public static bool RequestSaveAllModified(bool bCalledFromPlugInShutDown)
        {
            return RequestSaveAllModified(bCalledFromPlugInShutDown, Guid.Empty);
        }

        /// <summary>
        /// Returns true when nothing is left to save, the same set was prompted for before, or a
        /// dialog button was used; closing the window any other way gives Cancel and returns false.
        /// </summary>
        public static bool RequestSaveAllModified(bool bCalledFromPlugInShutDown, Guid doc_to_skip)
        {
            var modified = Documents.ModifiedFiles;

            if (modified == null)
                return true;

            // Only the first document with the given id is removed.
            if (doc_to_skip != Guid.Empty)
            {
                for (int i = 0; i < modified.Count; i++)
                {
                    if (modified[i].Id == doc_to_skip)
                    {
                        modified.RemoveAt(i);
                        break;
                    }
                }
            }

            if (modified.Count < 1)
                return true;

            // Repeat suppression applies only when nothing is skipped. Example: last prompt {A,B},
            // now {B,A}: counts match and each id is found, so true is returned with no dialog;
            // now {A,C}: C is not found, so the dialog shows and {A,C} is remembered.
            if (doc_to_skip == Guid.Empty)
            {
                if (m_last_prompt_list != null)
                {
                    if (m_last_prompt_list.Count == modified.Count)
                    {
                        bool match_prompt = true;
                        for (int i = 0; i < modified.Count; i++)
                        {
                            bool bFoundMatch = false;
                            Guid docId = modified[i].Id;
                            for(int j=0; j<m_last_prompt_list.Count; j++)
                            {
                                if (docId == m_last_prompt_list[j])
                                {
                                    bFoundMatch = true;
                                    break;
                                }
                            }
                            if (!bFoundMatch)
                            {
                                match_prompt = false;
                                break;
                            }
                        }
                        if (match_prompt)
                            return true;
                    }
                }
                m_last_prompt_list = new List<Guid>();
                for (int i = 0; i < modified.Count; i++)
                    m_last_prompt_list.Add(modified[i].Id);
            }

            using var form = new SaveModifiedFilesDialog(modified);
            // The dialog gets a taskbar button only when called during plug-in shutdown.
            form.ShowInTaskbar = bCalledFromPlugInShutDown;

            // With no documents the dialog is never shown and closing is allowed.
            if (!form.SetupList())
                return true;

            return (form.ShowDialog() == DialogResult.OK);
        }

        #endregion

        #region Constructor

        public SaveModifiedFilesDialog(List<ScriptDocument> files)
        {
            InitializeComponent();

            m_files_to_save = files;
            RhinoWindows.Forms.FormUtilities.InitializeForm(this, EditScriptPlugIn.LocalizeWinForms);
        }

        #endregion

        #region Dialog UI

        /// <summary>
        /// Clears the placeholder rows from the resources, then adds one checked row per document,
        /// so row i always refers to m_files_to_save[i]. A document with a null or empty path is
        /// listed as "~untitled.rvb". Returns false when there is nothing to list.
        /// </summary>
        private bool SetupList()
        {
            lstFiles.Items.Clear();
            // add scripts to ask for.
            foreach (ScriptDocument document in m_files_to_save)
            {
                string name = "~untitled.rvb";
                string title = document.FullPath;
                if (!String.IsNullOrEmpty(title))
                    name = title;
                lstFiles.Items.Add(name, true);
            }

            return m_files_to_save.Count > 0;
        }

        #endregion

        #region Event Handlers

        private void LoadEvent(object sender, EventArgs e)
        {
            chkPromptOnScriptEditorClose.Checked = Utility.PersistentSettings.PromptSaveAllOnClose;
        }

        /// <summary>
        /// Saves nothing; it only stores the checkbox and returns OK, so RequestSaveAllModified
        /// reports true.
        /// </summary>
        private void CloseAllButtonClickEvent(object sender, EventArgs e)
        {
            Utility.PersistentSettings.PromptSaveAllOnClose = chkPromptOnScriptEditorClose.Checked;

            DialogResult = DialogResult.OK;
        }

        private void SaveSelectedButtonClickEvent(object sender, EventArgs e)
        {
            Utility.PersistentSettings.PromptSaveAllOnClose = chkPromptOnScriptEditorClose.Checked;

            for (int i = 0; i < lstFiles.Items.Count; i++)
            {
                if (lstFiles.GetItemChecked(i))
                {
                    // A document with a null path has no file yet, so it gets SaveAs instead of
                    // Save.
                    if (m_files_to_save[i].FullPath == null)
                        m_files_to_save[i].SaveAs();
                    else
                        m_files_to_save[i].Save();
                }
            }

            DialogResult = DialogResult.OK;
        }

        private void SaveAsButtonClickEvent(object sender, EventArgs e)
        {
            Utility.PersistentSettings.PromptSaveAllOnClose = chkPromptOnScriptEditorClose.Checked;

            // Every checked file goes through SaveAs, even one that already has a path.
            for (int i = 0; i < lstFiles.Items.Count; i++)
            {
                if (lstFiles.GetItemChecked(i))
                    m_files_to_save[i].SaveAs();
            }

            DialogResult = DialogResult.OK;
        }

        #endregion

        #region Windows Form Designer generated code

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
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveModifiedFilesDialog));
            this.TableLayoutPanel1               = new System.Windows.Forms.TableLayoutPanel();
            this.btnSaveAs = new System.Windows.Forms.Button();
            this.btnCloseAll                     = new System.Windows.Forms.Button();
            this.btnSaveSelected                 = new System.Windows.Forms.Button();
            this.lblInfo                         = new System.Windows.Forms.Label();
            this.lstFiles = new System.Windows.Forms.CheckedListBox();
            this.chkPromptOnScriptEditorClose    = new System.Windows.Forms.CheckBox();
            this.TableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            //
            // TableLayoutPanel1
            //
            resources.ApplyResources(this.TableLayoutPanel1, "TableLayoutPanel1");
            this.TableLayoutPanel1.Controls.Add(this.btnSaveAs, 1, 0);
            this.TableLayoutPanel1.Controls.Add(this.btnCloseAll, 3, 0);
            this.TableLayoutPanel1.Controls.Add(this.btnSaveSelected, 2, 0);
            this.TableLayoutPanel1.Name = "TableLayoutPanel1";
            //
            // btnSaveAs
            //
            resources.ApplyResources(this.btnSaveAs, "btnSaveAs");
            this.btnSaveAs.Name = "btnSaveAs";
            this.btnSaveAs.UseVisualStyleBackColor = true;
            this.btnSaveAs.Click += new System.EventHandler(this.SaveAsButtonClickEvent);
            //
            // btnCloseAll
            //
            resources.ApplyResources(this.btnCloseAll, "btnCloseAll");
            this.btnCloseAll.Name = "btnCloseAll";
            this.btnCloseAll.UseVisualStyleBackColor = true;
            this.btnCloseAll.Click += new System.EventHandler(this.CloseAllButtonClickEvent);
            //
            // btnSaveSelected
            //
            resources.ApplyResources(this.btnSaveSelected, "btnSaveSelected");
            this.btnSaveSelected.Name = "btnSaveSelected";
            this.btnSaveSelected.UseVisualStyleBackColor = true;
            this.btnSaveSelected.Click += new System.EventHandler(this.SaveSelectedButtonClickEvent);
            //
            // lblInfo
            //
            resources.ApplyResources(this.lblInfo, "lblInfo");
            this.lblInfo.Name = "lblInfo";
            //
            // lstFiles
            //
            this.lstFiles.CheckOnClick = true;
            resources.ApplyResources(this.lstFiles, "lstFiles");
            this.lstFiles.FormattingEnabled = true;
            this.lstFiles.Items.AddRange(new object[] {resources.GetString("lstFiles.Items"),
            resources.GetString("lstFiles.Items1"),
            resources.GetString("lstFiles.Items2"),
            resources.GetString("lstFiles.Items3"),
            resources.GetString("lstFiles.Items4"),
            resources.GetString("lstFiles.Items5"),
            resources.GetString("lstFiles.Items6"),
            resources.GetString("lstFiles.Items7"),
            resources.GetString("lstFiles.Items8"),
            resources.GetString("lstFiles.Items9"),
            resources.GetString("lstFiles.Items10"),
            resources.GetString("lstFiles.Items11"),
            resources.GetString("lstFiles.Items12"),
            resources.GetString("lstFiles.Items13")});
            this.lstFiles.Name = "lstFiles";
            //
            // chkPromptOnScriptEditorClose
            //
            resources.ApplyResources(this.chkPromptOnScriptEditorClose, "chkPromptOnScriptEditorClose");
            this.chkPromptOnScriptEditorClose.Name = "chkPromptOnScriptEditorClose";
            this.chkPromptOnScriptEditorClose.UseVisualStyleBackColor = true;
            //
            // SaveModifiedFilesDialog
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lstFiles);
            this.Controls.Add(this.chkPromptOnScriptEditorClose);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.TableLayoutPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SaveModifiedFilesDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.LoadEvent);
            this.TableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
