/*
 * Forms the shared base for code snippets. A subclass fills the protected line buffer m_Source in
 * RefactorSnippetSource, and callers read it back through GetSnippet or SnippetSource. A snippet
 * is valid once the buffer holds at least one line. The subclass may supply an editing control
 * through SnippetFrontend. OnSnippetSourceChanged raises SnippetSourceChanged so listeners can
 * react after an edit.
 */
using System;

namespace Syntax.Snippets
{
    /// <summary>
    /// Class for a simple snippet
    /// </summary>
    internal abstract class AbstractRhinoSnippet : IRhinoSnippet
    {
        #region accessor functions for base class initialization

        public abstract string Name { get; }
        public abstract string Description { get; }
        /// <summary>
        /// Implementations clear m_Source and rebuild it from their settings.
        /// </summary>
        public abstract bool RefactorSnippetSource();

        public virtual string Organization => "Robert TelteRa & Associates";

        public virtual string Category => "Misc";

        // This is virtual so that custom snippet classes can override it
        public virtual string[] GetSnippet()
        {
            return m_Source.StringArray;
        }

        public StringStream SnippetSource => m_Source;

        public virtual bool IsValidSnippet => m_Source.LineCount > 0;

        /// <summary>
        /// Null by default, meaning the snippet has no editing control.
        /// </summary>
        public virtual BaseSnippetControl SnippetFrontend()
        {
            return null;
        }

        public void OnSnippetSourceChanged()
        {
            SnippetSourceChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region initialization

        protected StringStream m_Source = new StringStream();

        public event EventHandler SnippetSourceChanged;

        #endregion

        #region helper functions

        /// <summary>
        /// Accepts names that start with a letter and continue with letters, digits or underscores.
        /// For example, "x_1" passes, while "1x", "my var" and "" fail. char.IsLetter accepts
        /// Unicode letters, not only ASCII.
        /// </summary>
        public static bool IsValidVBScriptField(string Field)
        {
            if (string.IsNullOrEmpty(Field))
            {
                return false;
            }

            if (char.IsLetter(Field[0]) == false)
            {
                return false;
            }

            foreach (char c in Field)
            {
                if (char.IsLetterOrDigit(c) || c == '_')
                {
                    continue;
                }

                return false;
            }

            return true;
        }

        #endregion
    }
}
