using System;
using System.Collections.Generic;

using System.Windows.Forms;

namespace Syntax
{
	/// <summary>
	/// Generic interface for most items in the Active Tree
	/// </summary>
	interface IActiveTreeItem
	{
		/// <summary>
		/// Appends the current node and/or its children to a given base node
		/// </summary>
		bool AppendToNode(TreeNode iNode);

		/// <summary>
		/// Appends the current node and/or its children to a given main tree
		/// </summary>
		bool AppendToTree(TreeView iTree);

		/// <summary>
		/// Appends the current node and/or its children to a list of strings
		/// </summary>
		bool AppendToList(List<string> iList);

		/// <summary>
		/// Initializes and updates the current tree node
		/// </summary>
		bool UpdateTreeNode();

		/// <summary>
		/// Returns true when the TreeNode is available
		/// </summary>
		bool IsTreeNodeAvailable { get; }

		/// <summary>
		/// treenode of the associated object
		/// </summary>
		TreeNode TreeNode { get; }

		/// <summary>
		/// function to display the help for the current data
		/// </summary>
		bool DisplayHelp();

		/// <summary>
		/// Name of the current item
		/// </summary>
		String Name { get; set; }
	

		/// <summary>
		/// Descriptions of the current item
		/// </summary>
		String ToolTipDescription { get; }

		/// <summary>
		/// Source code containing the script in VBS form
		/// </summary>
		String VBSSource { get; }
	}
}
