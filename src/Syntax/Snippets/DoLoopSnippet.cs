/*
 * Generates a VBScript Do…Loop snippet from its public fields, with an optional iteration counter
 * and an optional fail-safe exit. RefactorSnippetSource rewrites m_Source from these fields.
 * SnippetFrontend returns a DoLoopFrontEnd already loaded with this instance.
 */
using ScriptEditor.Controls;

namespace Syntax.Snippets
{
    /// <summary>
    /// Create a simple Do…Loop statement
    /// </summary>
    internal class DoLoopSnippet : AbstractRhinoSnippet
    {
        #region metadata

        public override string Category => "Syntax";

        public override string Description => "Create a potentially infinite loop";

        public override string Name => "Do…Loop";

        #endregion

        #region member variables

        public string m_VariableName = "intCount";
        public int m_FailSafeThreshold = 1000;
        public bool m_DeclareVariable = false;
        public bool m_IterationCounter = false;
        /// <summary>
        /// This field is read only when m_IterationCounter is set; without a counter there is
        /// nothing to compare against the threshold.
        /// </summary>
        public bool m_EnableFailSafe;

        #endregion

        #region create the snippet

        /// <summary>
        /// With the counter, declaration and fail-safe all on, the defaults give "Dim intCount",
        /// "intCount = -1", "Do", "intCount = intCount + 1" and "If intCount &gt; 1000 Then Exit
        /// Do", followed by the two placeholder comments and "Loop". Starting at -1 makes the first
        /// pass run with the counter at 0.
        /// </summary>
        public override bool RefactorSnippetSource()
        {
            m_Source.Clear();
            if (m_IterationCounter)
            {
                if (m_DeclareVariable)
                {
                    m_Source.Add($"Dim {m_VariableName}");
                }

                m_Source.Add($"{m_VariableName} = -1");
            }

            m_Source.Add("Do");
            if (m_IterationCounter)
            {
                m_Source.Add($"{m_VariableName} = {m_VariableName} + 1");
                if (m_EnableFailSafe)
                {
                    m_Source.Add($"If {m_VariableName} > {m_FailSafeThreshold} Then Exit Do");
                }
            }

            m_Source.Add("'<Add loop code here>");
            m_Source.Add("'<Add additional exit statement>");
            m_Source.Add("Loop");
            return true;
        }

        #endregion

        #region boilerplate to create user controls

        public override BaseSnippetControl SnippetFrontend()
        {
            DoLoopFrontEnd frontEnd = new DoLoopFrontEnd();
            frontEnd.LoadSnippet(this);
            return frontEnd;
        }

        #endregion
    }
}
