using System;

namespace ScriptEditor.Controls
{
  partial class ForNextFrontEnd
  {
    /// <summary>
    /// Copies the front end's values into the snippet, which then rebuilds its source.
    /// </summary>
    public override void TransposeFrontEndData()
    {
      try
      {
        m_Snippet.m_IsInteger = chkIntegerLoop.Checked;
        m_Snippet.m_EnsureLastIteration = chkEnsureLastIteration.Checked;
        m_Snippet.m_StartValue = Convert.ToDouble(numStart.Value);
        m_Snippet.m_EndValue = Convert.ToDouble(numStop.Value);
        m_Snippet.m_StepValue = Convert.ToDouble(numStep.Value);
        m_Snippet.m_VariableName = txtIterationVariable.Text;
        m_Snippet.OnSnippetSourceChanged();
      }
      catch (Exception)
      {
      }
    }
  }
}
