/*
 * Runs a text search over every open script document and lists each match as a row in a tool
 * window. The toolbar buttons move the selection and restore the selected row's result. The search
 * box shows a gray "<Search>" placeholder, and that exact string appears in the designer setup,
 * both focus handlers and the search click, so all four must agree. Button states are recomputed
 * from the row count after load, after each search and after each clear. Accepted search terms go
 * into a static history that feeds the box's autocomplete.
 */
using System;
using System.Windows.Forms;

using RhinoWindows.Forms;

using ScriptEditor.Model;

namespace ScriptEditor.Forms
{
    internal class FindInFilesResults : Form
    {
        /// <summary>
        /// Static, so the search history is shared by every results window and lasts as long as the
        /// type is loaded. Each accepted term is appended without a duplicate check.
        /// </summary>
        protected static System.Collections.Generic.
                    List<string> m_AutoCompleteSource =
                                    new System.Collections.Generic.
                                        List<string>();

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip FindInFilesToolbar;
        private System.Windows.Forms.ToolStripButton btnHighlightCurrent;
        private System.Windows.Forms.ToolStripSeparator ToolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnHighlightPrev;
        private System.Windows.Forms.ToolStripButton btnHighlightNext;
        private System.Windows.Forms.ToolStripSeparator ToolStripSeparator2;
        private System.Windows.Forms.ToolStripButton btnClearResults;
        private System.Windows.Forms.ToolStripSeparator ToolStripSeparator3;
        private System.Windows.Forms.ToolStripButton btnNewSearch;
        private System.Windows.Forms.ToolStripTextBox txtNewSearch;
        private System.Windows.Forms.ListView lstResults;
        private System.Windows.Forms.ColumnHeader colFileName;
        private System.Windows.Forms.ColumnHeader colLine;
        private System.Windows.Forms.ToolStripButton btnIgnoreCase;
        private System.Windows.Forms.ToolStripSeparator ToolStripSeparator4;

        public FindInFilesResults()
        {
            this.InitializeComponent();

            // The placeholder handlers are attached here, not in InitializeComponent. Without them
            // the "<Search>" text would stay in the box while the user types.
            this.txtNewSearch.GotFocus +=
                new EventHandler(this.NewSearchTextBoxGotFocus);
            this.txtNewSearch.LostFocus +=
                new EventHandler(this.NewSearchTextBoxLostFocus);

            FormUtilities.InitializeForm(this, EditScriptPlugIn.LocalizeWinForms);
        }

        /// <summary>
        /// The three highlight buttons and the clear button are enabled only while the list has at
        /// least one row. The click handlers' own count checks act as a second guard.
        /// </summary>
        private void FixActiveStates()
        {
            bool bResults = (this.lstResults.Items.Count > 0);
            this.btnClearResults.Enabled = bResults;
            this.btnHighlightCurrent.Enabled = bResults;
            this.btnHighlightNext.Enabled = bResults;
            this.btnHighlightPrev.Enabled = bResults;
        }

        private void RestoreActiveItem()
        {
            // Make sure there are results to handle
            if (this.lstResults.Items.Count == 0)
            {
                return;
            }

            // If there are results, but one isn't selected, select the first
            // one.
            if (this.lstResults.SelectedIndices.Count == 0)
            {
                // With no selection, the first row is the one restored, so Highlight Current works
                // before the user clicks any row.
                this.lstResults.SelectedIndices.Add(0);
            }

            // Restore the active item
            ListViewItem item = this.lstResults.SelectedItems[0];
            // Only the first selected row is used. Rows with a null Tag are skipped; any other Tag
            // must be a FindInFilesResultItem, or the cast throws.
            if (item.Tag == null)
            {
                return;
            }

            ((GUI.FindInFilesResultItem)item.Tag).RestoreResult();
        }

        /// <summary>
        /// Steps the selection one row without wrapping: with 5 rows and row 4 selected, forward
        /// gives 5 and Math.Min(5, 4) keeps 4, while back from row 0 gives -1, which Math.Max
        /// raises to 0.
        /// </summary>
        private void SelectAdjacentItem(bool bForward)
        {
            // Make sure there are results to handle
            if (this.lstResults.Items.Count == 0)
            {
                return;
            }

            // If there are results, but one isn't selected, select the first
            // one.
            if (this.lstResults.SelectedIndices.Count == 0)
            {
                this.lstResults.SelectedIndices.Add(0);
                // When nothing was selected, selecting row 0 counts as the step, so the first Next
                // or Prev lands on row 0, not row 1.
                return;
            }

            // Get info about current item and figure out the next/previous
            // item information.
            int index = this.lstResults.SelectedIndices[0];
            if (bForward)
            {
                index += 1;
            }
            else
            {
                index -= 1;
            }

            // Make sure we didn't go over/under
            index = Math.Max(index, 0);
            index = Math.Min(index, this.lstResults.Items.Count - 1);

            // Make sure we select the correct new item.
            this.lstResults.SelectedIndices.Clear();
            // The old selection is cleared first. Otherwise Next would leave the old, lower row
            // selected ahead of the new one, and RestoreActiveItem would restore the old row.
            this.lstResults.SelectedIndices.Add(index);
        }

        private void LoadEvent(System.Object sender, System.EventArgs e)
        {
            this.FixActiveStates();
        }

        private void HighlightCurrentButtonClick(System.Object sender, System.EventArgs e)
        {
            // Check to see if there are any results.
            if (this.lstResults.Items.Count == 0)
            {
                return;
            }

            // Select the current item.
            this.RestoreActiveItem();
        }

        private void HighlightPrevButtonClick(System.Object sender, System.EventArgs e)
        {
            // Check to see if there are any results.
            if (this.lstResults.Items.Count == 0)
            {
                return;
            }

            // Select the adjacent item and handle it.
            this.SelectAdjacentItem(false);
            this.RestoreActiveItem();
        }

        private void HighlightNextButtonClick(System.Object sender, System.EventArgs e)
        {
            // Check to see if there are any results.
            if (this.lstResults.Items.Count == 0)
            {
                return;
            }

            // Select the adjacent item and handle it.
            this.SelectAdjacentItem(true);
            this.RestoreActiveItem();
        }

        private void ListResultsDoubleClick(System.Object sender, System.EventArgs e)
        {
            // Select the current item.
            this.RestoreActiveItem();
        }

        /// <summary>
        /// Replaces all rows with a new search over the open documents. Pressing Enter in the
        /// search box also lands here.
        /// </summary>
        private void NewSearchButtonClick(System.Object sender, System.EventArgs e)
        {
            // Make sure we have some text to search with.
            if (this.txtNewSearch.Text.Length == 0)
            {
                return;
            }

            // If the user didn't enter any text, just ignore this click.
            if (this.txtNewSearch.Text == "<Search>")
            {
                // Text equal to the placeholder means nothing was typed, because the focus handler
                // clears the placeholder on entry.
                return;
            }

            // Add the new item to our search.
            FindInFilesResults.m_AutoCompleteSource.Add(this.txtNewSearch.Text);
            // The autocomplete source is rebuilt from the whole shared history, so terms entered
            // in other results windows show up too.
            this.txtNewSearch.AutoCompleteCustomSource.Clear();
            this.txtNewSearch.AutoCompleteCustomSource.
                AddRange(FindInFilesResults.m_AutoCompleteSource.ToArray());

            // Clear out old list items.
            this.lstResults.Items.Clear();

            // The list is already cleared, so with no documents open it stays empty. Otherwise
            // each document is searched from index 0, and every match is appended. The next search
            // resumes at CharIndex plus the term length, so matches never overlap: "aa" in "aaaa"
            // finds 0, resumes at 2, finds 2, resumes at 4 and stops. A new result object follows
            // each append, so FindNext never reuses the one just added.
            if (Documents.DocumentCount > 0)
            {
                // New search item.
                var resultItem = new GUI.FindInFilesResultItem();

                // Shorthand for the search item.
                string strSearch = this.txtNewSearch.Text;
                // The toggle is labelled case-sensitive and starts checked. Searches therefore
                // match case by default and ignore case only when it is unchecked.
                bool bIgnoreCase = this.btnIgnoreCase.Checked == false;

                // Process each open document.
                foreach (ScriptDocument doc in Documents.OpenDocuments)
                {
                    // Start the search from the top of the document.
                    int charStart = 0;

                    // Loop while we have a valid search item.
                    while (resultItem.FindNext(doc, charStart, strSearch, bIgnoreCase))
                    {
                        // Add the item and proceed.
                        resultItem.AppendToList(this.lstResults);

                        // Start at the end of the found result.
                        charStart = (resultItem.CharIndex + strSearch.Length);

                        // Build a new result item.
                        resultItem = new GUI.FindInFilesResultItem();
                    }
                }
            }

            // Fix toolbar buttons.
            this.FixActiveStates();
        }

        private void ClearResultsButtonClick(System.Object sender, System.EventArgs e)
        {
            // Clear out the results.
            this.lstResults.Items.Clear();

            // Fix the button states.
            this.FixActiveStates();
        }

        private void NewSearchTextBoxKeyDown(System.Object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Cancel:
                // Escape or Cancel empties the box. The placeholder returns only when focus leaves
                // and the box is still empty.
                case Keys.Escape:
                    {
                        this.txtNewSearch.Text = "";
                        break;
                    }
                case Keys.Enter:
                    {
                        // Runs the same path as the search button, including its empty and
                        // placeholder checks.
                        this.btnNewSearch.PerformClick();
                        break;
                    }
            }
        }

        private void NewSearchTextBoxGotFocus(System.Object sender, System.EventArgs e)
        {
            // Fix our colors for text.
            this.txtNewSearch.ForeColor = System.Drawing.SystemColors.WindowText;

            // If our text is our default placeholder, clear it now.
            if (this.txtNewSearch.Text == "<Search>")
            {
                this.txtNewSearch.Text = "";
            }
        }

        private void NewSearchTextBoxLostFocus(System.Object sender, System.EventArgs e)
        {
            // Fix the colors, and restore the placeholder if the text box
            // is empty.
            this.txtNewSearch.ForeColor = System.Drawing.SystemColors.ControlDark;

            if (this.txtNewSearch.Text.Length == 0)
            {
                // The placeholder comes back only for an empty box, so typed text survives focus
                // changes.
                this.txtNewSearch.Text = "<Search>";
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The list fills the area below the toolbar in details view, with a File column and a wide
        /// Line column. The case toggle starts checked, and the search box starts with the gray
        /// placeholder.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(FindInFilesResults));
            this.FindInFilesToolbar = new System.Windows.Forms.ToolStrip();
            this.btnHighlightCurrent = new System.Windows.Forms.ToolStripButton();
            this.ToolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnHighlightPrev = new System.Windows.Forms.ToolStripButton();
            this.btnHighlightNext = new System.Windows.Forms.ToolStripButton();
            this.ToolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnClearResults = new System.Windows.Forms.ToolStripButton();
            this.ToolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnIgnoreCase = new System.Windows.Forms.ToolStripButton();
            this.txtNewSearch = new System.Windows.Forms.ToolStripTextBox();
            this.btnNewSearch = new System.Windows.Forms.ToolStripButton();
            this.ToolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.lstResults = new System.Windows.Forms.ListView();
            this.colFileName = new System.Windows.Forms.ColumnHeader();
            this.colLine = new System.Windows.Forms.ColumnHeader();
            this.FindInFilesToolbar.SuspendLayout();
            this.SuspendLayout();
            //
            // FindInFilesToolbar
            //
            this.FindInFilesToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.FindInFilesToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.btnHighlightCurrent,
                this.ToolStripSeparator1,
                this.btnHighlightPrev,
                this.btnHighlightNext,
                this.ToolStripSeparator2,
                this.btnClearResults,
                this.ToolStripSeparator3,
                this.btnIgnoreCase,
                this.txtNewSearch,
                this.btnNewSearch,
                this.ToolStripSeparator4});
            this.FindInFilesToolbar.Location = new System.Drawing.Point(0, 0);
            this.FindInFilesToolbar.Name = "FindInFilesToolbar";
            this.FindInFilesToolbar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.FindInFilesToolbar.Size = new System.Drawing.Size(603, 31);
            this.FindInFilesToolbar.TabIndex = 0;
            this.FindInFilesToolbar.Text = "ToolStrip1";
            //
            // btnHighlightCurrent
            //
            this.btnHighlightCurrent.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnHighlightCurrent.Image = ((System.Drawing.Image)(resources.GetObject("btnHighlightCurrent.Image")));
            this.btnHighlightCurrent.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnHighlightCurrent.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnHighlightCurrent.Name = "btnHighlightCurrent";
            this.btnHighlightCurrent.Size = new System.Drawing.Size(28, 28);
            this.btnHighlightCurrent.Text = "ToolStripButton1";
            this.btnHighlightCurrent.ToolTipText = "Restore current result";
            this.btnHighlightCurrent.Click += new System.EventHandler(this.HighlightCurrentButtonClick);
            //
            // ToolStripSeparator1
            //
            this.ToolStripSeparator1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.ToolStripSeparator1.Name = "ToolStripSeparator1";
            this.ToolStripSeparator1.Size = new System.Drawing.Size(6, 31);
            //
            // btnHighlightPrev
            //
            this.btnHighlightPrev.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnHighlightPrev.Image = ((System.Drawing.Image)(resources.GetObject("btnHighlightPrev.Image")));
            this.btnHighlightPrev.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnHighlightPrev.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnHighlightPrev.Name = "btnHighlightPrev";
            this.btnHighlightPrev.Size = new System.Drawing.Size(28, 28);
            this.btnHighlightPrev.Text = "ToolStripButton2";
            this.btnHighlightPrev.ToolTipText = "Restore previous result";
            this.btnHighlightPrev.Click += new System.EventHandler(this.HighlightPrevButtonClick);
            //
            // btnHighlightNext
            //
            this.btnHighlightNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnHighlightNext.Image = ((System.Drawing.Image)(resources.GetObject("btnHighlightNext.Image")));
            this.btnHighlightNext.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnHighlightNext.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnHighlightNext.Name = "btnHighlightNext";
            this.btnHighlightNext.Size = new System.Drawing.Size(28, 28);
            this.btnHighlightNext.Text = "ToolStripButton3";
            this.btnHighlightNext.ToolTipText = "Restore next result";
            this.btnHighlightNext.Click += new System.EventHandler(this.HighlightNextButtonClick);
            //
            // ToolStripSeparator2
            //
            this.ToolStripSeparator2.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.ToolStripSeparator2.Name = "ToolStripSeparator2";
            this.ToolStripSeparator2.Size = new System.Drawing.Size(6, 31);
            //
            // btnClearResults
            //
            this.btnClearResults.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnClearResults.Image = ((System.Drawing.Image)(resources.GetObject("btnClearResults.Image")));
            this.btnClearResults.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnClearResults.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnClearResults.Name = "btnClearResults";
            this.btnClearResults.Size = new System.Drawing.Size(28, 28);
            this.btnClearResults.Text = "ToolStripButton4";
            this.btnClearResults.ToolTipText = "Clear all results";
            this.btnClearResults.Click += new System.EventHandler(this.ClearResultsButtonClick);
            //
            // ToolStripSeparator3
            //
            this.ToolStripSeparator3.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.ToolStripSeparator3.Name = "ToolStripSeparator3";
            this.ToolStripSeparator3.Size = new System.Drawing.Size(6, 31);
            //
            // btnIgnoreCase
            //
            this.btnIgnoreCase.Checked = true;
            this.btnIgnoreCase.CheckOnClick = true;
            this.btnIgnoreCase.CheckState = System.Windows.Forms.CheckState.Checked;
            this.btnIgnoreCase.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnIgnoreCase.Image = ((System.Drawing.Image)(resources.GetObject("btnIgnoreCase.Image")));
            this.btnIgnoreCase.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnIgnoreCase.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnIgnoreCase.Margin = new System.Windows.Forms.Padding(5, 1, 5, 2);
            this.btnIgnoreCase.Name = "btnIgnoreCase";
            this.btnIgnoreCase.Size = new System.Drawing.Size(28, 28);
            this.btnIgnoreCase.Text = "ToolStripButton1";
            this.btnIgnoreCase.ToolTipText = "Case sensitive search";
            //
            // txtNewSearch
            //
            this.txtNewSearch.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.txtNewSearch.AutoSize = false;
            this.txtNewSearch.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.txtNewSearch.Name = "txtNewSearch";
            this.txtNewSearch.Size = new System.Drawing.Size(150, 21);
            this.txtNewSearch.Text = "<Search>";
            this.txtNewSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NewSearchTextBoxKeyDown);
            //
            // btnNewSearch
            //
            this.btnNewSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnNewSearch.Image = ((System.Drawing.Image)(resources.GetObject("btnNewSearch.Image")));
            this.btnNewSearch.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnNewSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnNewSearch.Name = "btnNewSearch";
            this.btnNewSearch.Size = new System.Drawing.Size(28, 28);
            this.btnNewSearch.Text = "ToolStripButton5";
            this.btnNewSearch.ToolTipText = "Search all files";
            this.btnNewSearch.Click += new System.EventHandler(this.NewSearchButtonClick);
            //
            // ToolStripSeparator4
            //
            this.ToolStripSeparator4.Name = "ToolStripSeparator4";
            this.ToolStripSeparator4.Size = new System.Drawing.Size(6, 31);
            //
            // lstResults
            //
            this.lstResults.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                this.colFileName,
                this.colLine});
            this.lstResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstResults.GridLines = true;
            this.lstResults.Location = new System.Drawing.Point(0, 31);
            this.lstResults.Name = "lstResults";
            this.lstResults.Size = new System.Drawing.Size(603, 195);
            this.lstResults.TabIndex = 1;
            this.lstResults.UseCompatibleStateImageBehavior = false;
            this.lstResults.View = System.Windows.Forms.View.Details;
            this.lstResults.DoubleClick += new System.EventHandler(this.ListResultsDoubleClick);
            //
            // colFileName
            //
            this.colFileName.Text = "File";
            this.colFileName.Width = 151;
            //
            // colLine
            //
            this.colLine.Text = "Line";
            this.colLine.Width = 1000;
            //
            // FindInFilesResults
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(603, 226);
            this.Controls.Add(this.lstResults);
            this.Controls.Add(this.FindInFilesToolbar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FindInFilesResults";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Find Results";
            this.Load += new System.EventHandler(this.LoadEvent);
            this.FindInFilesToolbar.ResumeLayout(false);
            this.FindInFilesToolbar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
