/*
 * Implements a go-to-line dialog. The editor calls Execute with its line count and a zero-based
 * current line. A spin box shows 1-based numbers bounded to the document, and a read-only box
 * previews the chosen line's text. On OK the choice is written back through the ref parameter as a
 * zero-based index.
 */
#region Using Directives

using System;
using System.Windows.Forms;

using QWhale.Editor;
using QWhale.Editor.Dialogs;

using RhinoWindows.Forms;

#endregion // Using Directives

namespace ScriptEditor.Forms
{
    internal class GotoDialog : Form, IGotoLineDialog
    {
        #region Fields

        /// <summary>
        /// The editor passed to Execute. It stays null until then, and the preview handler checks
        /// for that.
        /// </summary>
        private SyntaxEdit Source;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel Panel1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TableLayoutPanel tblLayout;
        private System.Windows.Forms.Label lblCurrentLine;
        private System.Windows.Forms.Label lblCurrentLineNumber;
        private System.Windows.Forms.Label lblGotoLine;
        private System.Windows.Forms.NumericUpDown numGotoLine;
        private System.Windows.Forms.TextBox txtExample;

        #endregion // Fields

        public delegate void HelpRequested1EventHandler(object sender, HelpEventArgs hlpevent);

        #region Internal members - GotoLineDialog

        event HelpEventHandler IGotoLineDialog.HelpRequested
        {
            add { throw new Exception("The method or operation is not implemented."); }
            remove { throw new Exception("The method or operation is not implemented."); }
        }

        public GotoDialog()
        {
            this.InitializeComponent();

            FormUtilities.InitializeForm(this, EditScriptPlugIn.LocalizeWinForms);
        }

        /// <summary>
        /// With fewer than two lines the dialog is not shown, and OK is returned with line
        /// unchanged.
        /// </summary>
        public DialogResult Execute(object sender, int lines, ref int line)
        {
            // If we have no lines, just exit immediately.
            if (lines < 2)
            {
                return DialogResult.OK;
            }
            
            // Handle the user passing a bad first line (tile numbers).
            if (line >= lines)
            {
                line = lines - 1;
            }
            
            // Source is set before Value so the ValueChanged handler, fired by the next
            // assignments, can already read line text.
            this.Source = (SyntaxEdit)sender;

            // Set up the control information
            this.numGotoLine.Maximum = (decimal)lines;
            this.numGotoLine.Value = line + 1;
            this.lblCurrentLineNumber.Text = string.Format("{0}", line + 1);

            // Select the text area.
            this.numGotoLine.Select();

            if (this.ShowDialog() == DialogResult.OK)
            {
                line = this.LineNumber - 1;

                return DialogResult.OK;
            }

            // On Cancel, line keeps its clamped input value.
            return DialogResult.Cancel;
        }

        /// <summary>
        /// The owner is not used; the dialog opens through the three-argument overload.
        /// </summary>
        public DialogResult Execute(object sender, int lines,
                                    ref int line, IWin32Window owner)
        {
            return this.Execute(sender, lines, ref line);
        }

        #endregion // Internal members - GotoLineDialog

        #region Private members

        private int LineNumber
        {
            get
            {
                // Minimum 1 from the designer and Maximum lines from Execute keep this in
                // 1..lines, so LineNumber - 1 indexes within the line count given.
                return Convert.ToInt32(this.numGotoLine.Value);
            }
        }

        private void GotoLineValueChangedEvent(object sender, EventArgs e)
        {
            // Make sure we have data to work with.
            if (this.Source == null)
            {
                return;
            }

            // Get text from the source.
            string source = this.Source.Source.Lines[this.LineNumber - 1];

            // Update our preview window.
            this.txtExample.Text =
                string.Format("{0}: {1}", this.LineNumber, source);
        }

        /// <summary>Keyup with always fire the textchanged event, using to
        /// update the selected line display</summary>
        private void GotoLineKeyUpEvent(object sender, KeyEventArgs e)
        {
            this.GotoLineValueChangedEvent(sender, e);
        }

        #endregion // Private members

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout and text come from the form's resources. The spin box starts at 1 and drives the
        /// preview through ValueChanged and KeyUp.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(GotoDialog));
            this.Panel1 = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tblLayout = new System.Windows.Forms.TableLayoutPanel();
            this.lblGotoLine = new System.Windows.Forms.Label();
            this.lblCurrentLineNumber = new System.Windows.Forms.Label();
            this.lblCurrentLine = new System.Windows.Forms.Label();
            this.numGotoLine = new System.Windows.Forms.NumericUpDown();
            this.txtExample = new System.Windows.Forms.TextBox();
            this.Panel1.SuspendLayout();
            this.tblLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numGotoLine)).BeginInit();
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
            this.btnOK.UseVisualStyleBackColor = true;
            //
            // btnCancel
            //
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            //
            // tblLayout
            //
            resources.ApplyResources(this.tblLayout, "tblLayout");
            this.tblLayout.Controls.Add(this.lblGotoLine, 0, 1);
            this.tblLayout.Controls.Add(this.lblCurrentLineNumber, 1, 0);
            this.tblLayout.Controls.Add(this.lblCurrentLine, 0, 0);
            this.tblLayout.Controls.Add(this.numGotoLine, 1, 1);
            this.tblLayout.Controls.Add(this.txtExample, 0, 2);
            this.tblLayout.Name = "tblLayout";
            //
            // lblGotoLine
            //
            resources.ApplyResources(this.lblGotoLine, "lblGotoLine");
            this.lblGotoLine.Name = "lblGotoLine";
            //
            // lblCurrentLineNumber
            //
            resources.ApplyResources(this.lblCurrentLineNumber, "lblCurrentLineNumber");
            this.lblCurrentLineNumber.Name = "lblCurrentLineNumber";
            //
            // lblCurrentLine
            //
            resources.ApplyResources(this.lblCurrentLine, "lblCurrentLine");
            this.lblCurrentLine.Name = "lblCurrentLine";
            //
            // numGotoLine
            //
            resources.ApplyResources(this.numGotoLine, "numGotoLine");
            this.numGotoLine.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numGotoLine.Name = "numGotoLine";
            this.numGotoLine.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numGotoLine.ValueChanged += new System.EventHandler(this.GotoLineValueChangedEvent);
            this.numGotoLine.KeyUp += new System.Windows.Forms.KeyEventHandler(this.GotoLineKeyUpEvent);
            //
            // txtExample
            //
            this.tblLayout.SetColumnSpan(this.txtExample, 2);
            resources.ApplyResources(this.txtExample, "txtExample");
            this.txtExample.Name = "txtExample";
            this.txtExample.ReadOnly = true;
            //
            // GotoDialog
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tblLayout);
            this.Controls.Add(this.Panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "GotoDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Panel1.ResumeLayout(false);
            this.tblLayout.ResumeLayout(false);
            this.tblLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numGotoLine)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion // Designer
    }
}
