/*
 * Previews the code a snippet generates in a read-only syntax editor, with an optional
 * snippet-supplied control above it. LoadSnippet must run before the form is shown, because
 * LoadEvent uses m_Snippet. Once loaded, each SnippetSourceChanged event from the snippet rebuilds
 * the preview through OnSnippetSourceChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Utility;
using Syntax.Snippets;

namespace ScriptEditor.Forms
{
    internal class SnippetEditor : Form
    {
        private System.ComponentModel.IContainer                   components;
        /// <summary>
        /// Set by LoadSnippet and dereferenced by LoadEvent without a null check.
        /// </summary>
        protected Syntax.Snippets.IRhinoSnippet       m_Snippet;

        private Panel                       pnlButtons;
        private Button                      btnOK;
        private Button                      btnCancel;
        private QWhale.Editor.SyntaxEdit    snipPreview;
        private Panel                       pnlSnippetEditor;

        public SnippetEditor()
        {
            InitializeComponent();

            RhinoWindows.Forms.FormUtilities.InitializeForm(this, EditScriptPlugIn.LocalizeWinForms);
        }

        public void LoadSnippet(IRhinoSnippet iSnippet)
        {
            m_Snippet = iSnippet;
            m_Snippet.SnippetSourceChanged += OnSnippetSourceChanged;
        }

        private void LoadEvent(object sender, EventArgs e)
        {
            // Stored editor settings are applied before the lexer is set, so the lexer assignment
            // comes last.
            PersistentSettings.LoadEditorSettings(snipPreview);

            snipPreview.Lexer = EditScriptPlugIn.CreateDefaultVBScriptParser(false);
            pnlSnippetEditor.Controls.Clear();

            BaseSnippetControl ctrl = m_Snippet.SnippetFrontend();

            if (ctrl == null)
            {
                // no frontend available
                pnlSnippetEditor.Height = 0;
                pnlSnippetEditor.Visible = false;
            }
            else
            {
                // The form grows by the control's height plus 10 pixels, and the panel takes the
                // same height. For example, a 120-pixel control adds 130 to the form and makes the
                // panel 130 tall.
                Height += ctrl.Height + 10;
                pnlSnippetEditor.Height = ctrl.Height + 10 ;

                ctrl.Dock = DockStyle.Fill;
                pnlSnippetEditor.Controls.Add(ctrl);
            }

            // The source is refactored and shown before the control runs TransposeBackEndData and
            // UpdateUI, so the control is already docked in its panel when those run.
            m_Snippet.RefactorSnippetSource();
            snipPreview.Text = m_Snippet.SnippetSource.CompleteString;
            snipPreview.Selection.SmartFormatDocument();

            if (ctrl != null)
            {
                ctrl.TransposeBackEndData();
                ctrl.UpdateUI();
            }
        }

        private void OnSnippetSourceChanged(object sender, EventArgs e)
        {
            IRhinoSnippet snippet = sender as IRhinoSnippet;

            if (snippet != null)
            {
                // When refactoring fails, a single comment line replaces the preview instead of
                // showing partial code.
                if (snippet.RefactorSnippetSource())
                {
                    snipPreview.Text = snippet.SnippetSource.CompleteString;
                    snipPreview.Selection.SmartFormatDocument();
                }
                else
                    snipPreview.Text = "'Invalid snippet code";
            }
        }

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
            this.components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(SnippetEditor));
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.snipPreview = new QWhale.Editor.SyntaxEdit(this.components);
            this.pnlSnippetEditor = new System.Windows.Forms.Panel();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            //
            // pnlButtons
            //
            this.pnlButtons.Controls.Add(this.btnOK);
            this.pnlButtons.Controls.Add(this.btnCancel);
            resources.ApplyResources(this.pnlButtons, "pnlButtons");
            this.pnlButtons.Name = "pnlButtons";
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
            // snipPreview
            //
            this.snipPreview.BackColor = System.Drawing.SystemColors.Window;
            this.snipPreview.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.snipPreview, "snipPreview");
            this.snipPreview.Name = "snipPreview";
            this.snipPreview.Outlining.ImageSize = 8;
            this.snipPreview.ReadOnly = true;
            this.snipPreview.SearchGlobal = false;
            //
            // pnlSnippetEditor
            //
            resources.ApplyResources(this.pnlSnippetEditor, "pnlSnippetEditor");
            this.pnlSnippetEditor.Name = "pnlSnippetEditor";
            //
            // SnippetEditor
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.snipPreview);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.pnlSnippetEditor);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SnippetEditor";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.LoadEvent);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
