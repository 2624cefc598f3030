/*
 * Generates a VBScript For…Next header and body placeholders from its public fields. The fields
 * control the variable name, the bounds and step, integer or decimal formatting, an optional Dim
 * line, and an option that widens the end bound. RefactorSnippetSource rewrites m_Source each time
 * it runs. SnippetFrontend hands back a ForNextFrontEnd bound to this instance.
 */
using ScriptEditor.Controls;

namespace Syntax.Snippets
{
    /// <summary>
    /// Custom Rhino.Snippet to create a For…Next iteration
    /// </summary>
    internal class ForNextSnippet : AbstractRhinoSnippet
    {
        #region metadata

        public override string Category => "Syntax";

        public override string Description => "Create a simple For…Next loop";

        public override string Name => "For…Next";

        #endregion

        #region member variables

        public string m_VariableName = "i";
        public double m_StartValue = 0;
        public double m_EndValue = 100;
        public double m_StepValue = 1;
        public bool m_IsInteger = true;
        public bool m_DeclareVariable = false;
        public bool m_EnsureLastIteration = false;

        #endregion

        #region create the snippet source code

        public override bool RefactorSnippetSource()
        {
            m_Source.Clear();

            if (m_DeclareVariable)
            {
                m_Source.Add($"Dim {m_VariableName}");
            }

            string formattedText;
            // This option takes precedence over m_IsInteger for the bounds and raises the end by
            // half a step. That way, a counter that builds up slight rounding error still runs its
            // final intended value. For example, start 0, end 10 and step 2 give "For i = 0.0 To
            // 10.0 + 0.5*2 Step 2".
            if (m_EnsureLastIteration)
            {
                formattedText = $"For {m_VariableName} = {m_StartValue:#0.0####} To {m_EndValue:#0.0####} + 0.5*{m_StepValue}";
            }
            else if (m_IsInteger)
            {
                // Default double formatting prints whole numbers without decimals: start 0 and end
                // 100 give "For i = 0 To 100".
                formattedText = $"For {m_VariableName} = {m_StartValue} To {m_EndValue}";
            }
            else
            {
                // "#0.0####" prints at least one decimal place and up to the front end's five: 2
                // becomes "2.0" and 2.25 stays "2.25".
                formattedText = $"For {m_VariableName} = {m_StartValue:#0.0####} To {m_EndValue:#0.0####}";
            }


            // The Step clause is omitted only when the step is exactly 1, which is the VBScript
            // default. For example, integer step 2 appends " Step 2".
            if (!m_StepValue.Equals(1))
            {
                if (m_IsInteger)
                {
                    formattedText += $" Step {m_StepValue}";
                }
                else
                {
                    formattedText += $" Step {m_StepValue:#0.0####}";
                }
            }

            m_Source.Add(formattedText);
            m_Source.Add("'If <CustomEvaluation> Then Exit For");
            m_Source.Add("'<Add loop code>");
            m_Source.Add("Next");

            return true;
        }

        #endregion

        #region user interface creation

        public override BaseSnippetControl SnippetFrontend()
        {
            ForNextFrontEnd frontEnd = new ForNextFrontEnd();
            frontEnd.LoadSnippet(this);
            return frontEnd;
        }

        #endregion
    }
}
