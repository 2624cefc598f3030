/*
 * Filters a list of strings by keywords and returns the user's pick. SetBaseItems gathers the
 * strings from tree items. Every edit of the search box reruns the filter and refills the list
 * box. After the dialog closes with OK, the caller reads the choice through SelectedResult. An
 * entry matches only if it contains every space-separated keyword, ignoring case.
 */
using System.Windows.Forms;

using RhinoWindows.Forms;

namespace ScriptEditor.Forms
{
    internal class GroupLibraryAdvancedSearch : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel Panel1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TextBox txtSearchTerms;
        private System.Windows.Forms.ListBox lstResult;
        private System.Windows.Forms.Label lblResult;

        /// <summary>
        /// All candidate strings. SetBaseItems appends to this list, so calling it twice keeps both
        /// sets.
        /// </summary>
        private readonly System.Collections.Generic.List<string> m_listIn =
            new System.Collections.Generic.List<string>();

        /// <summary>
        /// Matches for the current text. FindAllMatchingStrings appends to it, and the text-changed
        /// handler clears it before each run.
        /// </summary>
        private readonly System.Collections.Generic.List<string> m_listOut =
            new System.Collections.Generic.List<string>();

        public GroupLibraryAdvancedSearch()
        {
            this.InitializeComponent();

            FormUtilities.InitializeForm(this, EditScriptPlugIn.LocalizeWinForms);
        }

        public void SetBaseItems(System.Collections.Generic.
                                    List<Syntax.IActiveTreeItem> items)
        {
            // Make sure we have items to handle
            if (items == null)
            {
                return;
            }

            // Cycle through the items and add them to our list
            foreach (Syntax.IActiveTreeItem item in items)
            {
                item.AppendToList(this.m_listIn);
            }
        }

        /// <summary>
        /// Returns the selected entry's text, or null when nothing is selected, such as after OK
        /// with an empty result list.
        /// </summary>
        public string SelectedResult()
        {
            // Make sure the list has an item selected
            var result = this.lstResult.SelectedItem;
            if (result == null)
            {
                return null;
            }

            return result.ToString();
        }

        /// <summary>
        /// Expects SearchString already in upper case, since entries are upper-cased with the
        /// invariant culture but keywords are not. Example: "FOO BAR" matches "my_foo_bar" but not
        /// "foo_baz". Text of spaces only yields no keywords, so every entry matches.
        /// </summary>
        protected void FindAllMatchingStrings(string SearchString)
        {
            // Break this down into keywords
            string[] keywords =
                SearchString.Split(" ".ToCharArray(),
                    System.StringSplitOptions.RemoveEmptyEntries);

            // Start cycling through our input items
            foreach (string item in this.m_listIn)
            {
                // Set our flags off
                bool bFound = true;

                // Start cycling through our keywords
                foreach (string keyword in keywords)
                {
                    // Check to see if this keyword was found
                    if (item.ToUpperInvariant().IndexOf(keyword) == -1)
                    {
                        bFound = false;
                        break;
                    }
                }

                // If this item matched our criteria, add it to the list
                if (bFound)
                {
                    this.m_listOut.Add(item);
                }
            }
        }

        /// <summary>
        /// Focuses the search box when the dialog appears, so typing starts filtering at once.
        /// </summary>
        private void LoadEvent(System.Object sender, System.EventArgs e)
        {
            // Force and update of our user input handle
            this.txtSearchTerms.Select();
        }

        private void SearchTermsTextBoxTextChangedEvent(System.Object sender,
                                                        System.EventArgs e)
        {
            // Clear out any old search.
            this.lstResult.Items.Clear();
            // The label is reset before the early returns, so an empty box or no match still reads
            // "Found 0 out of N".
            this.lblResult.Text = string.Format("Found 0 out of {0}", this.m_listIn.Count);

            // Make sure we have search terms to cycle through
            if (string.IsNullOrEmpty(this.txtSearchTerms.Text))
            {
                return;
            }

            // Clear out our old matches
            this.m_listOut.Clear();

            // Find all the matching pieces.
            this.FindAllMatchingStrings(this.txtSearchTerms.
                                            Text.ToUpperInvariant());

            if (this.m_listOut.Count == 0)
            {
                return;
            }

            // Set up the listbox for a fast update
            this.lstResult.BeginUpdate();

            // Add the new items to the list and give us a nice indicator
            // of our search results.
            foreach (string item in this.m_listOut)
            {
                this.lstResult.Items.Add(item);
            }

            this.lblResult.Text = string.Format("Found {0} out of {1}",
                                                this.m_listOut.Count,
                                                this.m_listIn.Count);
            // Pairs with BeginUpdate above. The no-match return comes before BeginUpdate, so it
            // never leaves the list suspended.
            this.lstResult.EndUpdate();
        }

        private void ResultListBoxMouseDoubleClickEvent(object sender,
                                                        MouseEventArgs e)
        {
            // Setting DialogResult closes the modal dialog with OK, like the OK button, and the
            // double-clicked row stays selected for SelectedResult.
            this.DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(GroupLibraryAdvancedSearch));
            this.Panel1 = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.txtSearchTerms = new System.Windows.Forms.TextBox();
            this.lstResult = new System.Windows.Forms.ListBox();
            this.lblResult = new System.Windows.Forms.Label();
            this.Panel1.SuspendLayout();
            this.SuspendLayout();
            //
            // Panel1
            //
            this.Panel1.Controls.Add(this.btnOK);
            this.Panel1.Controls.Add(this.btnCancel);
            resources.ApplyResources(this.Panel1, "Panel1");
            this.Panel1.Name = "Panel1";
            //
            // btnOK
            //
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            //
            // btnCancel
            //
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            //
            // txtSearchTerms
            //
            resources.ApplyResources(this.txtSearchTerms, "txtSearchTerms");
            this.txtSearchTerms.Name = "txtSearchTerms";
            this.txtSearchTerms.TextChanged += new System.EventHandler(this.SearchTermsTextBoxTextChangedEvent);
            //
            // lstResult
            //
            resources.ApplyResources(this.lstResult, "lstResult");
            this.lstResult.Name = "lstResult";
            this.lstResult.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ResultListBoxMouseDoubleClickEvent);
            //
            // lblResult
            //
            resources.ApplyResources(this.lblResult, "lblResult");
            this.lblResult.Name = "lblResult";
            //
            // GroupLibraryAdvancedSearch
            //
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.lstResult);
            this.Controls.Add(this.lblResult);
            this.Controls.Add(this.txtSearchTerms);
            this.Controls.Add(this.Panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "GroupLibraryAdvancedSearch";
            this.Load += new System.EventHandler(this.LoadEvent);
            this.Panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
