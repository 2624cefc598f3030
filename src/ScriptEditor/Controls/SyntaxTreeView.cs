/*
 * Shows the syntax trees loaded by the plug-in in a TreeView and lets the user find, read about,
 * insert or drag their entries. Typing in the search box does not select a node: it paints the
 * best match with highlight colours and remembers it in HLCache_Node, and the arrow keys then move
 * that painted node. The context menu and double-click act on the tree's real selected node, which
 * a mouse-down sets under the cursor. Each loaded tree is also kept in m_items so the advanced
 * search dialog can search the same items.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Rhino.Runtime;

using Syntax;
using ScriptEditor.Model;
using ScriptEditor.Forms;

namespace ScriptEditor.Controls
{
	internal partial class SyntaxTreeView : UserControl
	{
		bool m_bAllowDrag = true;
		public SyntaxTreeView()
		{
            InitializeComponent();

			// These handlers are attached here rather than in the designer code, so
			// InitializeComponent must run first to create the text box.
			txtLibrarySearch.LostFocus += LibrarySearchTextBoxLostFocusEvent;
			txtLibrarySearch.GotFocus += LibrarySearchTextBoxGotFocusEvent;

			RhinoWindows.Forms.FormUtilities.InitializeUserControl(this);

		}

		[Category("Behavior")]
		public bool AllowDrag
		{
			get
			{
				return m_bAllowDrag;
			}
			set
			{
				m_bAllowDrag = value;
			}

		}

		/// <summary>
		/// Forwards to the inner tree view, so drops land on the tree and not on the bare user
		/// control.
		/// </summary>
		[Category("Behavior")]
		public override bool AllowDrop
		{
			get
			{
				return tvwLibrary.AllowDrop;
			}
			set
			{
				tvwLibrary.AllowDrop = value;
			}

		}

		/// <summary>
		/// Hides the text box and separator but leaves the panel and advanced-search button as they
		/// are, and removes any search highlight colours.
		/// </summary>
		[Category("Appearance")]
		public bool SearchBox
		{
			get
			{
				return txtLibrarySearch.Visible;
			}
			set
			{
				txtLibrarySearch.Visible = value;
				txtLibrarySearch.Enabled = value;
				lblSep.Visible = value;
				ResetHLCacheNode();
			}
		}

		public void CollapseAllNodes()
		{
			tvwLibrary.CollapseAll();
		}

		public void ExpandAllNodes()
		{
			tvwLibrary.ExpandAll();
		}

		/// <summary>
		/// Returns false for a null item, no active document, or empty source. Otherwise it inserts
		/// the source followed by an empty line and smart-formats the editor selection.
		/// </summary>
		protected bool InsertSnippetSource(Syntax.IActiveTreeItem item)
		{
			if (item == null)
				return false;

			var doc = ScriptEditor.Model.Documents.ActiveDocument;
			if (doc != null)
			{
                string qText = item.VBSSource;

                if (string.IsNullOrEmpty(qText))
                    return false;

                doc.m_source.InsertBlock(new[] { qText, "" }, true);

                FileServer.ScriptServer.TextEditor.Selection.SmartFormat();

                return true;
			}
			return false;
		}

		/// <summary>
		/// Leaf nodes keep their icon. Parent nodes get an icon by depth: roots 1, their children
		/// 2, anything deeper 3.
		/// </summary>
		void SetExpandedCollapsedLibraryNodeIcon(TreeNode node)
		{
			if (node.Nodes.Count == 0)
				return;
			else switch (node.Level)
				{
					case 0:
						node.ImageIndex = 1;
						break;
					case 1:
						node.ImageIndex = 2;
						break;
					default:
						node.ImageIndex = 3;
						break;
				}
		}

		/// <summary>
		/// Depth-first hit test that selects the first node whose bounds hold the point. It
		/// descends only into expanded nodes, because collapsed children are not on screen.
		/// </summary>
		bool SelectNodeByCoordinate(TreeNode iNode, Point iPos)
		{
			if (iNode.Bounds.Contains(iPos))
			{
				iNode.TreeView.SelectedNode = iNode;
				return true;
			}
			if (iNode.Nodes.Count == 0)
				return false;

			if (iNode.IsExpanded == false)
				return false;
			foreach (TreeNode node in iNode.Nodes)
			{
				if (SelectNodeByCoordinate(node, iPos))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Restores the previous node's colours first, so only one node looks highlighted. It then
		/// clears the real selection and scrolls the new node into view.
		/// </summary>
		void SetHLCacheNode(TreeNode nNode)
		{
			ResetHLCacheNode();
			nNode.BackColor = SystemColors.Highlight;
			nNode.ForeColor = SystemColors.HighlightText;
			nNode.TreeView.SelectedNode = null;
			HLCache_Node = nNode;
			nNode.EnsureVisible();
		}

		/// <summary>
		/// Only resets colours and keeps the reference, so later arrow keys still move from this
		/// node.
		/// </summary>
		void ResetHLCacheNode()
		{
			if (HLCache_Node == null)
				return;
			HLCache_Node.BackColor = tvwLibrary.BackColor;
			HLCache_Node.ForeColor = tvwLibrary.ForeColor;
		}

		/// <summary>
		/// A node matches if any one section occurs in its text, ignoring case. For sections
		/// {"ADD","LINE"}, "AddLine" is added once with length 7 in the parallel list. It recurses
		/// into every child, whether expanded or not.
		/// </summary>
		public static void FindAllMatchingNodes(string[] iSections, TreeNode iBaseNode, List<TreeNode> iMatchList, List<int> iTextList)
		{
			foreach (string section in iSections)
			{
				if (iBaseNode.Text.IndexOf(section, StringComparison.OrdinalIgnoreCase) != -1)
				{
					iMatchList.Add(iBaseNode);
					iTextList.Add(iBaseNode.Text.Length);
					break;
				}
			}
			if (iBaseNode.GetNodeCount(false) == 0)
				return;

			foreach (TreeNode subNode in iBaseNode.Nodes)
			{
				FindAllMatchingNodes(iSections, subNode, iMatchList, iTextList);
			}
		}

		/// <summary>
		/// Every section must occur in the upper-cased node text, and the sections are not
		/// upper-cased here, so callers must pass upper-case text. The split keeps empty entries,
		/// and IndexOf returns 0 for an empty string, so doubled spaces do not block a match.
		/// Returns the first match in pre-order.
		/// </summary>
		public static TreeNode FindFirstMatchingNode(string SearchString, TreeNode iBaseNode)
		{
			string[] sections = SearchString.Split(new[] { ' ' });
			bool bMatchesAllFilters = true;
			foreach (string section in sections)
			{
				if (iBaseNode.Text.ToUpperInvariant().IndexOf(section) == -1)
				{
					bMatchesAllFilters = false;
					break;
				}
			}
			if (bMatchesAllFilters)
				return iBaseNode;
			if (iBaseNode.GetNodeCount(false) == 0)
				return null;

			foreach (TreeNode subNode in iBaseNode.Nodes)
			{
				TreeNode trueMatch = FindFirstMatchingNode(SearchString, subNode);
				if (trueMatch != null)
					return trueMatch;
			}

			return null;
		}

		/// <summary>
		/// Returns the first node, in pre-order, whose text equals the search string ignoring case.
		/// </summary>
		public static TreeNode FindFirstExactMatch(string SearchString, TreeNode iBaseNode)
		{
			if (iBaseNode.Text.ToUpperInvariant() == SearchString.ToUpper())
				return iBaseNode;

			if (iBaseNode.GetNodeCount(false) == 0)
				return null;

			foreach (TreeNode subNode in iBaseNode.Nodes)
			{
				TreeNode trueMatch = FindFirstExactMatch(SearchString, subNode);
				if (trueMatch != null)
					return trueMatch;
			}
			return null;
		}


		/// <summary>
		/// Items handed to the advanced search dialog. AddItem removes an item before adding it, so
		/// each one appears once.
		/// </summary>
		readonly List<IActiveTreeItem> m_items = new List<IActiveTreeItem>();

		public void AddItem(IActiveTreeItem iItem)
		{
			this.RemoveItem(iItem);
			m_items.Add(iItem);
		}

		public void RemoveItem(IActiveTreeItem iItem)
		{
			if (!m_items.Contains(iItem))
				return;
			m_items.Remove(iItem);
		}


		#region event handlers

		void LoadEvent(object sender, EventArgs e)
		{
			// Clearing only at run time keeps the sample node from the resources visible in the
			// designer.
			if (!this.DesignMode)
				tvwLibrary.Nodes.Clear();
			if (!this.DesignMode)
			{
				try
				{
					tvwLibrary.BeginUpdate();
					foreach (SyntaxTree tree in EditScriptPlugIn.ThePlugIn.SyntaxServer.m_Trees)
					{
						tree.AppendToTree(tvwLibrary);
						AddItem(tree);
					}
					// Collapsing everything and then expanding only the roots shows just the first
					// level of each tree.
					this.CollapseAllNodes();

					foreach (TreeNode node in tvwLibrary.Nodes)
					{
						node.Expand();
					}
					tvwLibrary.EndUpdate();
				}
				catch (Exception)
				{
				}
			}
		}


		/// <summary>
		/// Only nodes tagged with an IActiveTreeItem that has source can be dragged. A newline is
		/// appended so the dropped text ends its own line.
		/// </summary>
		void LibraryTreeViewItemDragEvent(object sender, ItemDragEventArgs e)
		{
			if (!m_bAllowDrag)
				return;

			string text = null;
			var node = e.Item as TreeNode;
			if (node != null)
			{
				var tag = node.Tag as IActiveTreeItem;
				if (tag != null)
				{
					text = tag.VBSSource;
				}
			}

			if (string.IsNullOrEmpty(text))
				return;
			if (!text.EndsWith("\n"))
				text += "\n";
			DoDragDrop(text, DragDropEffects.Move);
		}

		/// <summary>
		/// Relies on the selection made by LibraryMouseDownEvent. Only SyntaxMember tags show help
		/// here.
		/// </summary>
		void LibraryMouseDoubleClickEvent(object sender, MouseEventArgs e)
		{
			var node = tvwLibrary.SelectedNode;
			if (node != null)
			{
				var tag = node.Tag as SyntaxMember;
				if (tag != null)
				{
					tag.DisplayHelp();
				}
			}
		}

		void LibraryTreeViewAfterCollapseEvent(object sender, TreeViewEventArgs e)
		{
			SetExpandedCollapsedLibraryNodeIcon(e.Node);
		}

		void LibraryTreeViewAfterExpandEvent(object sender, TreeViewEventArgs e)
		{
			SetExpandedCollapsedLibraryNodeIcon(e.Node);
		}

		/// <summary>
		/// Selects the node under the cursor for any button, so the context menu acts on the
		/// right-clicked node. The position comes from Cursor.Position, not from the event
		/// arguments.
		/// </summary>
		void LibraryMouseDownEvent(object sender, MouseEventArgs e)
		{
			Point myClickPos = tvwLibrary.PointToClient(Cursor.Position);
			foreach (TreeNode node in tvwLibrary.Nodes)
			{
				if (SelectNodeByCoordinate(node, myClickPos))
				{
					break;
				}
			}
		}

		void HelpMenuClickEvent(object sender, EventArgs e)
		{
			var node = tvwLibrary.SelectedNode;
			if (node != null)
			{
				var tag = node.Tag as Syntax.IActiveTreeItem;
				if (tag != null)
				{
					tag.DisplayHelp();
				}
			}
		}

		void MenuInsertClickEvent(object sender, EventArgs e)
		{
			var node = tvwLibrary.SelectedNode;
			if (node != null)
			{
				var tag = node.Tag as Syntax.IActiveTreeItem;
				if (tag != null)
				{
					InsertSnippetSource(tag);
				}
			}
		}

		void ExpandAllMenuClickEvent(object sender, EventArgs e)
		{
			ExpandAllNodes();
		}

		void CollapseAllMenuClickEvent(object sender, EventArgs e)
		{
			CollapseAllNodes();
		}

		void LibrarySearchTextBoxGotFocusEvent(object sender, EventArgs e)
		{
			// "<Search>" is the placeholder text, cleared when the box gains focus.
			if (txtLibrarySearch.Text == "<Search>")
			{
				txtLibrarySearch.Text = "";
			}
			txtLibrarySearch.ForeColor = SystemColors.WindowText;
		}

		void LibrarySearchTextBoxLostFocusEvent(object sender, EventArgs e)
		{
			// Setting the placeholder raises TextChanged, which ignores that exact text.
			txtLibrarySearch.Text = "<Search>";
			txtLibrarySearch.ForeColor = SystemColors.ControlDark;
			ResetHLCacheNode();
		}

		/// <summary>
		/// Does nothing until a search has highlighted a node. Right expands the node and then
		/// moves to the next visible node, which is the first child if there is one. Left collapses
		/// the node and then moves back. Other keys leave nNode null.
		/// </summary>
		void LibrarySearchTextBoxKeyDownEvent(object sender, KeyEventArgs e)
		{
			if (HLCache_Node == null)
				return;

			TreeNode nNode = null;
			switch (e.KeyCode)
			{
				case Keys.Down:
					nNode = HLCache_Node.NextVisibleNode;
					break;
				case Keys.Right:
					HLCache_Node.Expand();
					nNode = HLCache_Node.NextVisibleNode;
					break;
				case Keys.Up:
					nNode = HLCache_Node.PrevVisibleNode;
					break;
				case Keys.Left:
					HLCache_Node.Collapse();
					nNode = HLCache_Node.PrevVisibleNode;
					break;
			}

			if (nNode == null)
				return;

			SetHLCacheNode(nNode);
			tvwLibrary.Update();
		}

		void LibrarySearchTextBoxTextChangedEvent(object sender, EventArgs e)
		{
			if (string.IsNullOrEmpty(txtLibrarySearch.Text))
				return;
			if (txtLibrarySearch.Text == "<Search>")
				return;

			List<TreeNode> list = new List<TreeNode>();
			List<int> textlengthlist = new List<int>();
			string uSearchString = txtLibrarySearch.Text.ToUpperInvariant();
			// Words are upper-cased and split on spaces, dropping empty entries.
			string[] sections = uSearchString.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			if (sections == null || sections.Length == 0)
				return;

			foreach (TreeNode node in tvwLibrary.Nodes)
			{
				FindAllMatchingNodes(sections, node, list, textlengthlist);
			}
			if (list.Count == 0)
				return;

			// find best match:
			var listarray = list.ToArray();
            // Sorts the nodes by text length, shortest first. Array.Sort is not stable, so the
            // order of nodes with equal lengths is not fixed.
            Array.Sort(textlengthlist.ToArray(), listarray);
            foreach (var node in listarray)
            {
                // The comparison is case-sensitive against the upper-cased first letter. For
                // "line", "Line" (4) and "AddLine" (7) both match, and "Line" wins because it
                // starts with 'L'. With no such node, the shortest match is used.
                if (node.Text.StartsWith(uSearchString[0].ToString()))
                {
                    SetHLCacheNode(node);
                    tvwLibrary.Update();
                    return;
                }
            }
			SetHLCacheNode(listarray[0]);
			tvwLibrary.Update();
		}

		void AdvancedSearchButtonClickEvent(object sender, EventArgs e)
		{
			using Forms.GroupLibraryAdvancedSearch frm = new GroupLibraryAdvancedSearch();
			frm.SetBaseItems(m_items);
			if (frm.ShowDialog() == DialogResult.OK)
			{
				// The dialog's chosen result is turned into text and found by exact,
				// case-insensitive name among the root trees.
				string txt = string.Format("{0}", frm.SelectedResult());
				foreach (TreeNode node in tvwLibrary.Nodes)
				{
					TreeNode trueNode = FindFirstExactMatch(txt, node);
					if (trueNode != null)
					{
						SetHLCacheNode(trueNode);
						tvwLibrary.Update();
						return;
					}
				}
			}
		}
		#endregion
	}
}
