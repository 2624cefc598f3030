/*
 * Collects lines of text one by one, with optional composite-format arguments, then hands them
 * back either as one string or as an array. The order of the lines is the order of the Add calls.
 */
using System.Collections.Specialized;
using System.Text;
using System;

namespace Syntax
{
  /// <summary>
  /// StringStream allows for the easy concatenation of code.
  /// </summary>
  class StringStream
  {
    readonly StringCollection m_Lines = new StringCollection();

    public void Add(string iLine)
    {
      m_Lines.Add(iLine);
    }

    /// <summary>
    /// Uses string.Format, which throws FormatException if a placeholder index exceeds the
    /// arguments supplied; literal braces must be written as {{ and }}.
    /// </summary>
    public void Add(string iLine, object iParam1)
    {
      Add(string.Format(iLine, iParam1));
    }

    public void Add(string iLine, object iParam1, object iParam2)
    {
      Add(string.Format(iLine, iParam1, iParam2));
    }

    public void Add(string iLine, object iParam1, object iParam2, object iParam3)
    {
      Add(string.Format(iLine, iParam1, iParam2, iParam3));
    }

    public string CompleteString
    {
      get
      {
        StringBuilder Result = new StringBuilder();

        for (int i = 0; i < m_Lines.Count; i++)
        {
          // AppendLine ends every line with Environment.NewLine, including the last, so two lines
          // "a" and "b" give "a", newline, "b", newline. An empty collection gives an empty
          // string.
          Result.AppendLine(m_Lines[i]);
        }

        return Result.ToString();
      }
    }

    public string[] StringArray
    {
      get
      {
        var Result = new string[m_Lines.Count];
        // Returns a new array each time, so changing it does not affect the stored lines.
        m_Lines.CopyTo(Result, 0);
        return Result;
      }
    }
    public int LineCount
    {
      get
      {
        return m_Lines.Count;
      }
    }

    public void Clear()
    {
      m_Lines.Clear();
    }
  }
}
