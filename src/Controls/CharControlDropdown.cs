using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RhinoWindows.Forms;
using Rhino;

namespace Controls
{
    /// <summary>
    ///     Provide a dropdown control for selecting a character with checkboxes.
    /// </summary>
    internal class CharControlDropdown : UserControl
    {
        /// <summary>
        /// Parallel by index with m_Desc; SetupChar reads both arrays with one index, so they must
        /// keep the same length.
        /// </summary>
        private readonly char[] m_Chars = "·•●□¶§»«~×¬#◊".ToCharArray();
        private readonly string[] m_Desc =
            new[]
            {
                "Dot", "Bullet", "Circle", "Square",
                "Pilcrow", "Section", "Quatation R", "Quotation L",
                "Tilde", "Multiplication", "Not sign", "Hash", "Lozenge"
            };

        private char m_NewChar;
        private char m_OldChar;

        public CharControlDropdown()
        {
            InitializeComponent();

            FormUtilities.InitializeUserControl(this);
        }

        /// <summary>
        /// The value passed to SetupChar. NewChar starts there and then follows the last box the
        /// user checked.
        /// </summary>
        public char OldChar
        {
            get { return m_OldChar; }
        }

        public char NewChar
        {
            get { return m_NewChar; }
        }

        /// <summary>
        ///     Build a checkbox for each selectable character
        /// </summary>
        /// <param name="Enumeration"></param>
        public void SetupChar(Type Enumeration, char iValueTag)
        {
            // Get the current state
            m_OldChar = iValueTag;
            m_NewChar = iValueTag;
            // Add all the check boxes in
            for (int i = m_Chars.Length - 1; i >= 0; i--)
            {
                // Boxes are added last to first. Top docking places later-added boxes above
                // earlier ones, so the list shows m_Chars in order from the top.
                var a_Checkbox = new CheckBox();
                a_Checkbox.Font = Font;
                a_Checkbox.Text = string.Format(
                    "{0} {1}",
                    m_Chars[i], m_Desc[i]
                );
                a_Checkbox.Tag = m_Chars[i];
                // Shows the label literally instead of treating '&' as an access-key marker.
                a_Checkbox.UseMnemonic = false;
                a_Checkbox.Height = 18;
                // A value not in m_Chars checks no box, yet NewChar still holds it until the user
                // checks one.
                if (m_Chars[i] == iValueTag)
                    a_Checkbox.Checked = true;
                a_Checkbox.Dock = DockStyle.Top;
                a_Checkbox.CheckedChanged += Checkbox_Check;
                Controls.Add(a_Checkbox);
            }
            // Compute height.
            int MaxHeight = 0;
            foreach (Control ctl in Controls)
                MaxHeight = Math.Max(MaxHeight, ctl.Bottom);
            Height = MaxHeight + 4;
            // Setup Color
            BackColor = SystemColors.Control;
        }

        protected void Checkbox_Check(object sender, EventArgs e)
        {
            // Unchecking leaves NewChar as it is, so unchecking the current box shows none checked
            // but keeps the value. The unchecks below re-enter this handler and return at the
            // Checked test.
            var a_Checkbox = (CheckBox) sender;
            // Only react when a box gets checked.
            if (!a_Checkbox.Checked)
                return;

            // Store the selected character.
            m_NewChar = (char) a_Checkbox.Tag;

            foreach (CheckBox ctl in Controls)
            {
                if (ctl.Checked && (char) (ctl.Tag) != m_NewChar)
                {
                    // Remove the old selection
                    ctl.Checked = false;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        #region "Component Designer generated code"

        /// <summary>
        ///     Required by the Windows Form Designer
        /// </summary>
        private IContainer components;

        /// <summary>
        ///     NOTE: The following procedure is required by the Windows Form Designer.
        /// </summary>
        /// <remarks>
        ///     Do not modify it using the code editor. You can modify it using the Windows Form Designer.
        /// </remarks>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(CharControlDropdown));
            this.SuspendLayout();
            componentResourceManager.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Margin = new Padding(4);
            this.Name = "CharControlDropdown";
            this.Padding = new Padding(2);
            this.Size = new Size(124, 146);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
