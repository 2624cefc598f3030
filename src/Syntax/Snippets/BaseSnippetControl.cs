/*
 * Serves as the common base for snippet editing controls. Its virtual load, refresh and
 * data-transfer hooks do nothing here, so subclasses override only the ones they need. Its
 * HighlightControl overloads paint an input red when its text fails
 * AbstractRhinoSnippet.IsValidVBScriptField, and restore the default window colour otherwise.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RhinoWindows.Forms;

namespace Syntax.Snippets
{
    /// <summary>
    /// Here to assert that all snippet user controls inherit from a common type
    /// </summary>
    partial class BaseSnippetControl : UserControl
    {
        public BaseSnippetControl()
        {
            InitializeComponent();
            FormUtilities.InitializeUserControl(this);
        }

        public virtual void LoadSnippet(IRhinoSnippet iSnippet)
        {
        }

        public virtual void UpdateUI()
        {
        }

        public virtual void TransposeBackEndData()
        {
        }

        public virtual void TransposeFrontEndData()
        {
        }

        protected void HighlightControl(TextBox tb)
        {
            HighlightControl(tb, tb.Text);
        }

        /// <summary>
        /// Highlighting is the inverse of validity: an invalid identifier turns the control red.
        /// </summary>
        protected void HighlightControl(Control ctrl, string syntax)
        {
            HighlightControl(ctrl, !AbstractRhinoSnippet.IsValidVBScriptField(syntax));
        }

        protected void HighlightControl(Control ctrl, bool highlight)
        {
            ctrl.BackColor = highlight ? Color.Red : SystemColors.Window;
        }

        /// <summary>
        /// Disposes the designer's component container, if one was created, before the base
        /// disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
