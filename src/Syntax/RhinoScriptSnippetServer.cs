/*
 * Builds a catalogue of snippet classes by reflecting over the executing assembly once, in the
 * constructor. Each call to RunSnippet or PopulateMenu then creates fresh instances of every
 * catalogued type. PopulateMenu groups the snippets into category submenus that all share one
 * click handler. RunSnippet finds a snippet by name, lets the user edit it in a modal dialog, and
 * returns the generated text.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Syntax.Snippets;

namespace Syntax
{
  class RhinoScriptSnippetServer
  {
    /// <summary>
    /// Concrete, non-generic class types that implement IRhinoSnippet. The array is never null; it
    /// is empty when none are found.
    /// </summary>
    readonly Type[] m_Snippets;

    public RhinoScriptSnippetServer()
    {
      m_Snippets = FindDerivedTypes(typeof(IRhinoSnippet));
    }

    /// <summary>
    /// Wraps the assembly scan so that its null "none found" result becomes an empty array.
    /// </summary>
    private static Type[] FindDerivedTypes(Type BaseType)
    {
      List<Type> Types = new List<Type>();
      Type[] Derived = FindDerivedTypes(Assembly.GetExecutingAssembly(),
        BaseType);
      if (Derived != null)
      {
        Types.AddRange(Derived);
      }
      return Types.ToArray();
    }

    /// <summary>
    /// Skips abstract, generic and non-class types. An interface is matched by its simple name
    /// through GetInterface, so any interface with the same name also counts. Count starts at -1 so
    /// that each hit grows the array by one and writes to the new last slot; -1 at the end means no
    /// hits and yields null.
    /// </summary>
    private static Type[] FindDerivedTypes(Assembly a, Type BaseType)
    {
      Type[] AllTypes = null;
      int Count = -1;
      Type[] Found = a.GetTypes();
      if (Found == null)
      {
        return null;
      }
      foreach (Type T in Found)
      {
        if (!T.IsClass || T.IsAbstract || T.IsGenericType) continue;
        if (BaseType.IsInterface)
        {
          if (T.GetInterface(BaseType.Name) != null)
          {
            Count += 1;
            Array.Resize(ref AllTypes, Count + 1);
            AllTypes[Count] = T;
          }
        }
        else if (BaseType.IsClass && T.IsSubclassOf(BaseType))
        {
          Count += 1;
          Array.Resize(ref AllTypes, Count + 1);
          AllTypes[Count] = T;
        }
      }
      if (Count == -1)
      {
        return null;
      }
      return AllTypes;
    }

    private IRhinoSnippet[] CreateInstanceList()
    {
      IRhinoSnippet[] Snippets = new IRhinoSnippet[m_Snippets.Length];
      for (int i = 0; i <= m_Snippets.GetUpperBound(0); i++)
      {
        // Every snippet type needs a public parameterless constructor, or Activator.CreateInstance
        // throws and the whole list fails.
        Snippets[i] = (IRhinoSnippet)Activator.CreateInstance(m_Snippets[i]);
      }
      return Snippets;
    }

    /// <summary>
    /// The first snippet whose Name matches wins. An unknown name and a cancelled dialog both
    /// return an empty string.
    /// </summary>
    public string RunSnippet(string iName)
    {
      var Snippets = CreateInstanceList();
      foreach (IRhinoSnippet I in Snippets)
      {
        if (I.Name == iName)
        {
          using ScriptEditor.Forms.SnippetEditor SnippetEditor = new ScriptEditor.Forms.SnippetEditor();
          SnippetEditor.LoadSnippet(I);
          if (SnippetEditor.ShowDialog() == DialogResult.OK)
          {
            return I.SnippetSource.CompleteString;
          }
          else
          {
            return "";
          }
        }
      }
      return "";
    }

    /// <summary>
    /// Categories are created in the order snippets are first met and appended to iBase in that
    /// order. The SortedList serves only as a lookup, so the menu itself is not sorted. Items are
    /// labelled with the snippet Name, so the shared handler can identify the clicked item by its
    /// text.
    /// </summary>
    public void PopulateMenu(ToolStripMenuItem iBase, EventHandler handler)
    {
      var Snippets = CreateInstanceList();
      var Cats = new SortedList<string, ToolStripMenuItem>();
      foreach (IRhinoSnippet I in Snippets)
      {
        ToolStripMenuItem Cat;
        if (Cats.ContainsKey(I.Category))
        {
          Cat = Cats[I.Category];
        }
        else
        {
          Cat = new ToolStripMenuItem(I.Category);
          Cats.Add(I.Category, Cat);
          iBase.DropDownItems.Add(Cat);
        }
        Cat.DropDownItems.Add(I.Name, null, handler);
      }
    }
  }
}
