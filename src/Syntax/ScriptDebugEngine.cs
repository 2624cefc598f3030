using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.Runtime.InteropServices;
using Microsoft.VisualBasic;



namespace Syntax
{
  /// <summary>
  /// Provides automation functions for building a debug interface. These functions
  /// are exposed through the Active Scripting DebugOutput interface.
  /// </summary>
  [ComVisible(true)]
  public class ScriptDebugEngine
  {
    /// <summary>
    /// State shared with the running script through COM calls. The caches are filled between
    /// ClearDebugCache and DisplayDebugFrontEnd.
    /// </summary>
    private bool m_BreakOnAutoPoints;
    private List<string> m_Globals_names = new List<string>();
    private List<object> m_Globals_values = new List<object>();
    private List<string> m_Locals_names = new List<string>();
    private List<object> m_Locals_values = new List<object>();
    private List<string> m_Parameters_names = new List<string>();
    private List<object> m_Parameters_values = new List<object>();
    private List<string> m_Procedure_names = new List<string>();
    private List<object> m_Procedure_values = new List<object>();
    private bool m_Enabled = true;
    private int m_LineNumber;

    #region Properties
    /// <summary>
    /// True if all auto points should hit, false if the script should only hit
    /// manual breakpoints.
    /// </summary>
    public bool BreakOnAutoPoints
    {
      get { return m_BreakOnAutoPoints; }
      set { m_BreakOnAutoPoints = value; }
    }
    /// <summary>
    /// True if the debug engine is enabled
    /// </summary>
    public bool EngineEnabled
    {
      get { return m_Enabled; }
      set { m_Enabled = value; }
    }

    /// <summary>
    /// The current executing code line
    /// </summary>
    public int LineNumber
    {
      get { return m_LineNumber; }
    }
    #endregion

    public bool BreakOnAuto()
    {
      return m_BreakOnAutoPoints;
    }

    public bool Enabled()
    {
      return m_Enabled;
    }

    public bool ClearDebugCache()
    {
      // -1 marks that no line is set, which stops DisplayDebugFrontEnd from showing the viewer
      // until SetCurrentLine runs.
      m_LineNumber = -1;
      m_Globals_names.Clear();
      m_Globals_values.Clear();
      m_Locals_names.Clear();
      m_Locals_values.Clear();
      m_Parameters_names.Clear();
      m_Parameters_values.Clear();
      m_Procedure_names.Clear();
      m_Procedure_values.Clear();
      return true;
    }
    public bool SetCurrentLine(object iLine)
    {
      try
      {
        // Val takes leading numeric text from a string or variant, so "12abc" gives 12 and
        // non-numeric text gives 0. The cast truncates, so 7.9 becomes 7.
        m_LineNumber = (int)Conversion.Val(iLine);
        return true;
      }
      catch (Exception)
      {
        m_LineNumber = -1;
        return false;
      }
    }
    /// <summary>
    /// The Cache methods append rather than replace, so ClearDebugCache must run first or the lists
    /// accumulate.
    /// </summary>
    public bool CacheGlobals(object vNames, object vValues)
    {
      return ParseCOMArrays(m_Globals_names, m_Globals_values, vNames, vValues);
    }
    public bool CacheLocals(object vNames, object vValues)
    {
      return ParseCOMArrays(m_Locals_names, m_Locals_values, vNames, vValues);
    }
    public bool CacheParameters(object vNames, object vValues)
    {
      return ParseCOMArrays(m_Parameters_names, m_Parameters_values, vNames, vValues);
    }
    public bool CacheProcedures(object vNames, object vValues)
    {
      return ParseCOMArrays(m_Procedure_names, m_Procedure_values, vNames, vValues);
    }
    /// <summary>
    /// Display the debugger
    /// </summary>
    /// <returns>Return true if the user resumed execution</returns>
    public bool DisplayDebugFrontEnd()
    {
      // Returning false without showing the viewer means no line is known or the engine is
      // disabled.
      if (m_LineNumber < 0) return false;
      if (m_Enabled == false) return false;

      ScriptEditor.Forms.BreakpointViewer viewer = new ScriptEditor.Forms.BreakpointViewer();
      viewer.BreakPointList.tvwVariableList.Nodes.Clear();
      viewer.BreakPointList.RegisterMembers(m_Procedure_names, m_Procedure_values);
      viewer.BreakPointList.RegisterLocals(m_Locals_names, m_Locals_values);
      viewer.BreakPointList.RegisterParameters(m_Parameters_names, m_Parameters_values);
      viewer.BreakPointList.RegisterGlobals(m_Globals_names, m_Globals_values);

      viewer.InheritFromMainWindow();
      viewer.SetLineNumber(m_LineNumber);
      viewer.ShowDialog(EditScriptPlugIn.ThePlugIn.MainForm);

      // A flag outside these three leaves both engine settings unchanged. RunToEndOfScript
      // disables the engine, so later breakpoints return false straight away.
      switch (viewer.DebuggingFlag)
      {
        case ScriptEditor.Controls.DebugVariableList.DebuggingContinuationFlag.StepToNextStatement:
          m_Enabled = true;
          m_BreakOnAutoPoints = true;
          break;
        case ScriptEditor.Controls.DebugVariableList.DebuggingContinuationFlag.StepToNextBreakPoint:
          m_Enabled = true;
          m_BreakOnAutoPoints = false;
          break;
        case ScriptEditor.Controls.DebugVariableList.DebuggingContinuationFlag.RunToEndOfScript:
          m_Enabled = false;
          m_BreakOnAutoPoints = false;
          break;
      }

      // Clean up !!! Also in case of X !!
      viewer.Hide();
      viewer.Dispose();

      // True is returned whatever the user picked, including closing the window.
      return true;
    }

    /// <summary>
    /// Parse the COM arrays into something usable. Never, EVER change this!
    /// </summary>
    /// <param name="net_names">Collection of Strings</param>
    /// <param name="net_values">Collection of Objects</param>
    /// <param name="com_names">Collection of Strings in COM format</param>
    /// <param name="com_values">Collection of Objects in COM format</param>
    /// <returns>True if successfull. False otherwise</returns>
    private bool ParseCOMArrays(List<string> net_names, List<Object> net_values, Object com_names, Object com_values)
    {
      try
      {
        // The casts, the string cast of each name, and the length check all fall into the catch,
        // which empties the lists.
        Array cnames = (Array)com_names;
        Array cvalues = (Array)com_values;

        if (cnames.Length != cvalues.Length)
          throw new Exception("Name and Value arrays do not match");

        // A bad name found partway through throws after some items were added. The catch clears
        // both lists, keeping names and values aligned by index.
        foreach (string iName in cnames) net_names.Add(iName);
        foreach (object iValue in cvalues) net_values.Add(iValue);

        return true;
      }
      catch (Exception)
      {
        net_names.Clear();
        net_values.Clear();
        return false;
      }
    }
  }
}
