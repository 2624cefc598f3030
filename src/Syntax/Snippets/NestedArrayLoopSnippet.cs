/*
 * Generates a VBScript pair of nested For loops over one array, for comparing elements with each
 * other. One mode runs both indices over the whole array and can skip equal indices. The other
 * mode visits each unordered pair once. RefactorSnippetSource rewrites m_Source from the public
 * fields. SnippetFrontend returns a NestedArrayFrontEnd bound to this instance.
 */
using ScriptEditor.Controls;

namespace Syntax.Snippets
{
    /// <summary>
    /// Create a nested array iteration loop
    /// </summary>
    internal class NestedArrayLoopSnippet : AbstractRhinoSnippet
    {
        #region metadata

        public override string Category => "Syntax";

        public override string Description => "Array iteration with nested loops";

        public override string Name => "Nested array iteration";

        #endregion

        #region member variables

        public string m_IterationVariableA = "i";
        public string m_IterationVariableB = "j";
        public string m_ArrayName = "<YourArrayVariable>";
        public bool m_DeclareVariables = false;
        public bool m_FullIteration = false;
        public bool m_PreventSimilar = true;

        #endregion

        #region create the code

        public override bool RefactorSnippetSource()
        {
            m_Source.Clear();
            if (m_DeclareVariables)
            {
                m_Source.Add($"Dim {m_IterationVariableA}, {m_IterationVariableB}");
            }

            // With UBound 2, which means three elements, the full mode visits 9 index pairs, or 6
            // when m_PreventSimilar wraps the body in If i <> j.
            if (m_FullIteration)
            {
                m_Source.Add($"For {m_IterationVariableA} = 0 To UBound({m_ArrayName})");
                m_Source.Add($"For {m_IterationVariableB} = 0 To UBound({m_ArrayName})");
                if (m_PreventSimilar)
                {
                    m_Source.Add($"If {m_IterationVariableA} <> {m_IterationVariableB} Then");
                }

                m_Source.Add("'<Add optional exit statements>");
                m_Source.Add("'<Add comparison code>");
                // End If must come before both Next lines so that the If closes inside the inner
                // loop.
                if (m_PreventSimilar)
                {
                    m_Source.Add("End If");
                }

                m_Source.Add("Next");
                m_Source.Add("Next");
            }
            else
            {
                m_Source.Add($"For {m_IterationVariableA} = 0 To UBound({m_ArrayName})-1");
                m_Source.Add($"For {m_IterationVariableB} = {m_IterationVariableA}+1 To UBound({m_ArrayName})");
                m_Source.Add("'<Add optional exit statements>");
                m_Source.Add("'<Add comparison code>");
                m_Source.Add("Next");
                m_Source.Add("Next");
            }
            return true;
        }

        public override BaseSnippetControl SnippetFrontend()
        {
            NestedArrayFrontEnd frontEnd = new NestedArrayFrontEnd();
            frontEnd.LoadSnippet(this);
            return frontEnd;
        }

        #endregion
    }
}
