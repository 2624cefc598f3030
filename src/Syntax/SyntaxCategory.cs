/*
 * Holds a named group of SyntaxMember entries that belong to one SyntaxTree. It fills the tree
 * view, the completion list and a PropertyGrid from those entries. Read loads the name from
 * properties/name and one member per direct member child, and Write emits the same shape, so the
 * two round-trip. DisplayHelp uses the owning tree's name to choose between the built-in help and
 * the tree's own help file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using QWhale.Syntax;

namespace Syntax
{
  class SyntaxCategory : ActiveTreeItem, IXMLCapableData
  {
    protected string m_Name;
    protected SyntaxTree m_Tree;
    protected List<SyntaxMember> m_Members = new List<SyntaxMember>();

    public SyntaxCategory(SyntaxTree nTree)
    {
      m_Tree = nTree;
    }

    /// <summary>
    /// Sorts members by name using parallel key and value arrays; Array.Sort moves each value along
    /// with its key. For example, members named b and a give keys [b, a], which sort to [a, b] with
    /// the members reordered to match. The order of members with equal names is not preserved.
    /// </summary>
    public void SortContent()
    {
      // Lists of zero or one members are already in order.
      if (m_Members.Count < 2)
        return;
      var KeyList = new string[m_Members.Count];
      for (int i = 0; i < m_Members.Count; i++)
      {
        KeyList[i] = m_Members[i].Name;
      }
      var ValueList = m_Members.ToArray();
      Array.Sort(KeyList, ValueList);
      m_Members.Clear();
      m_Members.AddRange(ValueList);
    }

    public SyntaxTree Tree { get { return m_Tree; } }

    /// <summary>
    /// the hidden members reference
    /// </summary>
    [Browsable(false)]
    public List<SyntaxMember> Members { get { return m_Members; } }

    #region Parsed Properties

    /// <summary>
    /// The name of the category
    /// </summary>
    [Description("Category name")]
    [Category("Properties")]
    public override string Name
    {
      get { return m_Name; }
      set { m_Name = value; }
    }

    /// <summary>
    /// The number of methods in the category
    /// </summary>
    [Description("Number of defined procedures in this category")]
    [Category("Properties")]
    public int MethodCount { get { return m_Members.Count; } }

    #endregion

    public override bool AppendToList(List<string> iList)
    {
      foreach (SyntaxMember M in m_Members)
      {
        M.AppendToList(iList);
      }
      return true;
    }

    public override string ToolTipDescription
    {
      // Produces a tooltip of the form "TreeName » CategoryName".
      get { return string.Format("{0} » {1}", m_Tree.Name, Name); }
    }

    protected override TreeNode CreateTreeViewNode()
    {
      // Uses image index 2 for both the normal and the selected state. Tag points back to this
      // category so that a handler can recover it from the node.
      TreeNode Node = new TreeNode(Name, 2, 2) { Tag = this };
      foreach (SyntaxMember M in m_Members)
      {
        M.AppendToNode(Node);
      }
      return Node;
    }

    public override bool DisplayHelp()
    {
      if (Tree == null)
      {
        return false;
      }
      // A tree named RHINO, in any letter case, opens the built-in help by category name. Any
      // other tree needs a help file path, and without one the method returns false. The method
      // returns true once a launch has been attempted.
      if (Tree.Name.Equals("RHINO", StringComparison.InvariantCultureIgnoreCase))
      {
        AttemptLaunchRhinoScriptHelp(Name);
      }
      else
      {
        string FilePath = Tree.ParseHelpFilePath();
        if (FilePath==null)
        {
          return false;
        }
        AttemptLaunchCustomHelp(FilePath, Name);
      }

      return true;
    }

    #region IXMLDataCategory methods

    /// <summary>
    /// The name is required, while a missing member list only logs a warning. The first member that
    /// fails to read aborts with false, leaving the name and the members read so far already
    /// stored. Members are appended, so reading twice into the same instance duplicates them.
    /// </summary>
    public bool Read(XmlNode xNode, XMLLog Log)
    {
      XmlNode SubNode = XML_Util.GetNode(xNode, "properties", Log);
      if (SubNode == null)
      {
        return false;
      }
      XmlNode PropertyNode = XML_Util.GetNode(SubNode, "name", Log);
      if (PropertyNode == null)
      {
        return false;
      }
      string Value = PropertyNode.InnerText;
      if (string.IsNullOrEmpty(Value))
      {
        Log.AddEntry("IntellisenseCategory", "Property.Name data is invalid", XMLLogEntryType.Error);
        return false;
      }

      m_Name = Value;

      // Selects only direct member children of xNode, not deeper descendants.
      XmlNodeList Nodes = xNode.SelectNodes("member");
      if (Nodes == null || Nodes.Count == 0)
      {
        Log.AddEntry("IntellisenseCategory", "No member nodes found", XMLLogEntryType.Warning);
      }
      else
      {
        foreach (XmlNode N in Nodes)
        {
          SyntaxMember SMember = new SyntaxMember(this);
          if (SMember.Read(N, Log))
          {
            m_Members.Add(SMember);
          }
          else
          {
            return false;
          }
        }
      }

      return true;
    }

    /// <summary>
    /// A failure to write properties or name stops at once. A failing member only marks the result
    /// false, so the remaining members are still written.
    /// </summary>
    public bool Write(XmlNode xNode, XMLLog Log)
    {
      XmlElement PropertiesNode = XML_Util.AppendNode(xNode, "properties", null, Log);
      if (PropertiesNode == null)
      {
        return false;
      }
      if (XML_Util.AppendNode(PropertiesNode, "name", m_Name, Log) == null)
      {
        return false;
      }
      bool Result = true;
      foreach (SyntaxMember M in m_Members)
      {
        // Member elements are appended to xNode next to properties, which is where Read looks for
        // them.
        XmlElement SubNode = XML_Util.AppendNode(xNode, "member");
        if (!M.Write(SubNode, Log))
        {
          Result = false;
        }
      }

      return Result;
    }

    #endregion


    public void RegisterWithPropertyGrid(PropertyGrid grid)
    {
      // Displays this category's attributed properties in the given grid.
      grid.SelectedObject = this;
    }
  }
}
