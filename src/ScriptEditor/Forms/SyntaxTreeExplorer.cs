/*
 * Tool window that shows the current script's parsed syntax tree in a TreeView and selects the
 * matching source text in the editor when a node is picked. ParseSyntaxTree clears the view, adds
 * a root and walks the syntax nodes recursively through IterateSyntaxNode. For each node this adds
 * a branch and a "Type" child that lists the node's attributes, and stores its start and end
 * coordinates as text in both Tags. Selecting a node parses that text back into two points and
 * sets a stream selection in ScriptServer.TextEditor. The Reload button rebuilds the whole tree
 * from ScriptServer.CurrentParser.
 */
using System;
using System.Windows.Forms;
using QWhale.Editor;
using QWhale.Syntax;
using QWhale.Syntax.CodeCompletion;
using static ScriptEditor.Controls.FileServer;

namespace ScriptEditor.Forms
{
	internal class SyntaxTreeExplorer : Form
	{
		private System.ComponentModel.IContainer components;
		private TreeView tvwSyntaxTree;
		private Panel Panel1;
		private Button btnReload;
		private ImageList imgSyntaxTree;

		#region UI design 

		/// <summary>
		/// The values double as image indexes into imgSyntaxTree: root 0, node 1, prop 2 and type
		/// 3, matching the key names set in InitializeComponent.
		/// </summary>
		public enum ScriptSyntaxTreeNodeKind
		{
			root,
			node,
			prop,
			type

		}

		public static void ParseSyntaxTree(ISyntaxTree syntax, TreeView tree)
		{

			// Clearing first also removes the placeholder node the designer loads from resources,
			// along with any expansion state from a previous load.
			tree.Nodes.Clear();

			// create the root
			var root = tree.Nodes.Add("RhinoScript", "RhinoScript", (int)ScriptSyntaxTreeNodeKind.root, (int)ScriptSyntaxTreeNodeKind.root);

			// parse entire syntax-tree!
			IterateSyntaxNode(syntax.Root, root);

			// expand to first layer
			root.Expand();
		}

		/// <summary>
		/// Recursion depth equals the depth of the syntax tree.
		/// </summary>
		static void IterateSyntaxNode(ISyntaxNode node, TreeNode branch)
		{

			// The Tag text has the form "startX;startY;endX;endY". A node from (0,3) to (12,3)
			// gives "0;3;12;3".
			var coords = string.Format("{0};{1};",node.Range.StartPoint.X, node.Range.StartPoint.Y) + string.Format("{0};{1}", node.Range.EndPoint.X, node.Range.EndPoint.Y);
			var type = (NetNodeType)node.NodeType;


			var node_branch = branch.Nodes.Add(node.Name, node.Name, (int)ScriptSyntaxTreeNodeKind.node, (int)ScriptSyntaxTreeNodeKind.node);
			var node_type = node_branch.Nodes.Add(string.Format("Type: {0}", type), string.Format("Type: {0}", type), (int)ScriptSyntaxTreeNodeKind.type, (int)ScriptSyntaxTreeNodeKind.type);

			node_branch.Tag = coords;
			node_type.Tag = coords;

			// Node branches open while their Type children stay closed, so the structure is
			// visible and the attribute lists stay hidden until expanded.
			node_branch.Expand();
			node_type.Collapse();


			// Attributes appear under the Type child as "name = value"; a node with a null list
			// gets only the Type line.
			var node_attributes = node.AttributeList;
			if (node_attributes != null)
				foreach (var attribute in node_attributes)
				{
					var name = string.Format("{0} = {1}", attribute.Name, attribute.Value);
					node_type.Nodes.Add(name, name, (int)ScriptSyntaxTreeNodeKind.prop, (int)ScriptSyntaxTreeNodeKind.prop);
				}

			// handle child-nodes recursively
			if (node.HasChildren)
				foreach (var children in node.Childs)
					IterateSyntaxNode(children, node_branch);

		}

		void SyntaxTreeViewAfterSelectEvent(object sender, TreeViewEventArgs e)
		{


				// The root and the attribute entries carry no Tag, so selecting them leaves the
				// editor selection unchanged.
				if (e.Node.Tag != null)
				{
					// Parse vector from treenode-tag string
					var line = Convert.ToString(e.Node.Tag).Split(new[] {';'}, StringSplitOptions.RemoveEmptyEntries);

					if (line == null)
						return;
					// Only a Tag with exactly four parts is used; anything else is ignored.
					if (line.Length != 4)
						return;


					// Selection in TextEditor
					ScriptServer.TextEditor.Selection.SetSelection(SelectionType.Stream,
						new System.Drawing.Point(Convert.ToInt32(line[0]), Convert.ToInt32(line[1])),
						new System.Drawing.Point(Convert.ToInt32(line[2]), Convert.ToInt32(line[3])));

				}
			

		}

		void ReloadButtonClickEvent(object sender, EventArgs e)
		{
			// Rebuilds from the parser's current syntax tree, which replaces all nodes and loses
			// the current expansion and selection.
			ParseSyntaxTree(((SyntaxParser)ScriptServer.CurrentParser).SyntaxTree,tvwSyntaxTree);
		}
		#endregion



		public SyntaxTreeExplorer()
		{
			InitializeComponent();
			RhinoWindows.Forms.FormUtilities.InitializeForm(this, EditScriptPlugIn.LocalizeWinForms);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(SyntaxTreeExplorer));
			tvwSyntaxTree = new TreeView();
			imgSyntaxTree = new ImageList(components);
			Panel1 = new Panel();
			btnReload = new Button();
			Panel1.SuspendLayout();
			SuspendLayout();
			// 
			// tvwSyntaxTree
			// 
			resources.ApplyResources(tvwSyntaxTree, "tvwSyntaxTree");
			tvwSyntaxTree.ImageList = imgSyntaxTree;
			tvwSyntaxTree.Name = "tvwSyntaxTree";
			tvwSyntaxTree.Nodes.AddRange(new TreeNode[] { ((TreeNode)(resources.GetObject("tvwSyntaxTree.Nodes"))) });
			tvwSyntaxTree.ShowNodeToolTips = true;
			tvwSyntaxTree.AfterSelect += SyntaxTreeViewAfterSelectEvent;
			// 
			// imgSyntaxTree
			// 
			imgSyntaxTree.ImageStream = ((ImageListStreamer)(resources.GetObject("imgSyntaxTree.ImageStream")));
			imgSyntaxTree.TransparentColor = System.Drawing.Color.Fuchsia;
			imgSyntaxTree.Images.SetKeyName(0, "Root.png");
			imgSyntaxTree.Images.SetKeyName(1, "Node.png");
			imgSyntaxTree.Images.SetKeyName(2, "Attribute.png");
			imgSyntaxTree.Images.SetKeyName(3, "Type.png");
			// 
			// Panel1
			// 
			Panel1.Controls.Add(btnReload);
			resources.ApplyResources(Panel1, "Panel1");
			Panel1.Name = "Panel1";
			// 
			// btnReload
			// 
			resources.ApplyResources(btnReload, "btnReload");
			btnReload.Name = "btnReload";
			btnReload.UseVisualStyleBackColor = true;
			btnReload.Click += ReloadButtonClickEvent;
			// 
			// SyntaxTreeExplorer
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(tvwSyntaxTree);
			Controls.Add(Panel1);
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "SyntaxTreeExplorer";
			ShowIcon = false;
			ShowInTaskbar = false;
			SizeGripStyle = SizeGripStyle.Hide;
			Panel1.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
