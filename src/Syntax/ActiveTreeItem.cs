using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Syntax
{
  abstract class ActiveTreeItem : IActiveTreeItem
  {
    public abstract string Name { get; set; }

    public virtual bool AppendToList(List<string> iList)            { return false; }

    /// <summary> Creates the tree view control and sets the target's node property to the
    /// node.  The virtual CreateTreeViewNode() method is overridden by derived call to create the
    /// tree view node and fill it with the corresponding data. </summary>
    public bool AppendToNode(TreeNode iNode)
    {
      // The replacement node is created before m_Node changes, so it can copy the expansion state
      // of the node it replaces.
      TreeNode nNode = InternalCreateNode();
      if (nNode == null) return false;
      iNode.Nodes.Add(nNode);
      // Selects the new node only if the node it replaces was selected and the new node is already
      // inside a TreeView, which is why this follows Nodes.Add.
      InternalSelectNode(nNode);
      m_Node = nNode;
      return true;
    }
    
    /// <summary> Creates the tree view control and sets the target's node property to the
    /// tree node.  The virtual CreateTreeViewNode() method is overridden by derived call to create the
    /// tree view node and fill it with the corresponding data. </summary>
    public bool AppendToTree(TreeView iTree)
    {
      TreeNode nNode = InternalCreateNode();
      if (nNode == null) return false;
      iTree.Nodes.Add(nNode);
      InternalSelectNode(nNode);
      m_Node = nNode;
      return true;
    }

    private TreeNode InternalCreateNode()
    {
      TreeNode rc = CreateTreeViewNode();
      if (rc == null) return null;
      if (m_Node != null)
      { // Carry over the expansion state from the last node
        if (m_Node.IsExpanded) rc.Expand(); else rc.Collapse();
      }
      return rc;
    }

    private void InternalSelectNode(TreeNode nNode)
    {
      if (m_Node == null || !m_Node.IsSelected || nNode == null || nNode.TreeView == null) return;
      nNode.TreeView.SelectedNode = nNode;
    }

    protected virtual TreeNode CreateTreeViewNode()
    {
      return null;
    }

    public virtual bool DisplayHelp()
    {
      return false;
    }

    protected void AttemptLaunchRhinoScriptHelp(string iHelpPath)
    {
        Form form = EditScriptPlugIn.ThePlugIn.MainForm;
        // No help is shown at all when the RhinoScript help file cannot be found.
        string rsHelpFile = Utility.PersistentSettings.FindDefaultRhinoScriptHelpFile();
        // Fall back if help is not installed
        if (!string.IsNullOrEmpty(rsHelpFile) && System.IO.File.Exists(rsHelpFile))
            Help.ShowHelp(form, rsHelpFile, HelpNavigator.KeywordIndex, iHelpPath);
    }
    
    protected void AttemptLaunchCustomHelp(string iHelpPath, string iTopic)
    {
      Form form = EditScriptPlugIn.ThePlugIn.MainForm;
      Help.ShowHelp(form, iHelpPath, HelpNavigator.KeywordIndex, iTopic);
    }

    /// <value> The VBscript tree item from this node. </value>
    [Browsable(false)]
    public virtual string VBSSource
    {
      get { return null; }
    }

    [Browsable(false)]
    public virtual string ToolTipDescription
    {
      get { return null; }
    }

    /// <value> Return True if the corresponding tree view node exists. </value>
    [Browsable(false)]
    public bool IsTreeNodeAvailable
    {
      get { return m_Node != null; }
    }

    /// <value> Tree node stores the active tree view node that corresponds
    /// to this tree item. </value>
    [Browsable(false)]
    public TreeNode TreeNode
    {
      get { return m_Node; }
    }
    
    /// <summary>
    /// Overwrites the existing node's display fields in place, so its position, children and
    /// expansion state stay the same. Child nodes are not rebuilt.
    /// </summary>
    public bool UpdateTreeNode()
    {
      if (m_Node == null) return false;
      TreeNode rc = CreateTreeViewNode();
      if (rc==null) return false;
      m_Node.Text           = rc.Text;
      m_Node.Tag            = rc.Tag;
      m_Node.ImageIndex     = rc.ImageIndex;
      m_Node.SelectedImageIndex = rc.SelectedImageIndex;
      m_Node.ToolTipText    = rc.ToolTipText;
      m_Node.Name           = rc.Name;
      return true;
    }

    protected TreeNode   m_Node;
  }
}
