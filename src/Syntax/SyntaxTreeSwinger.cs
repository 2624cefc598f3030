/*
 * Answers questions about a parsed script syntax tree through one generic pre-order walk,
 * IterateTree. At each node, a callback decides whether to descend, skip that subtree, or stop the
 * whole walk. On top of this walk, instance methods report whether Option Explicit is present and
 * list global Field names and the names of Function procedures enclosing a line. They also list
 * Dim and Parameter names of the Sub enclosing that line, using the line stored by SetCurrentLine.
 * The static IsValidBreakPointLine combines a line-continuation test on the raw text with two
 * range-pruned searches over the tree, and reports why a breakpoint may not go on a line.
 */
using System.Collections.Generic;
using QWhale.Syntax;
using QWhale.Syntax.CodeCompletion;
using QWhale.Editor.TextSource;

namespace Syntax
{
    sealed class SyntaxTreeSwinger
    {
        #region private member variables

        /// <summary>
        /// This tree is the root for every instance search; it is fixed at construction.
        /// </summary>
        readonly ISyntaxTree m_Tree;
        /// <summary>
        /// ParseMemberVariables uses this text to convert node ranges to offsets and read the
        /// node's source text.
        /// </summary>
        readonly TextSource m_Source;

        // In case we have an existing document and call one of the search routines with
        // text modifications, we need to pass the correct zero based text line number through
        // to the node parsing routines (FindLocalVariables() and FindParameterVariables()) so we can compare
        // with the node range start and end lines.
        private int m_TreeLine;

        #endregion

        #region construction and properties

        public SyntaxTreeSwinger(ISyntaxTree newTree, TextSource newSource)
        {
            this.m_Tree = newTree;
            this.m_Source = newSource;
        }

        public TextSource Source
        {
            get { return this.m_Source; }
        }

        #endregion

        #region generic routine to navigate the syntax tree

        /// <summary>
        /// Continue descends into the node's children. AbortBranch skips only that node's children,
        /// so its siblings are still visited. AbortProcess unwinds the entire walk.
        /// </summary>
        public enum IterationPropagation
        {
            Continue = 0,
            AbortBranch = 1,
            AbortProcess = 2
        }

        public delegate IterationPropagation RecursionController(ISyntaxNode iNode);

        public delegate IterationPropagation CollectingRecursionController(ISyntaxNode iNode, object iObject);

        /// <summary>
        /// The line-scoped searches (FindMemberVariables, FindLocalVariables,
        /// FindParameterVariables) compare node ranges against this value. Without a call, they use
        /// 0.
        /// </summary>
        public void SetCurrentLine(int line)
        {
            m_TreeLine = line;
        }

        /// <summary>
        /// Works in pre-order, calling the controller on a node before visiting its children. Class
        /// nodes with an empty name are not passed to the controller, but their children are still
        /// walked. The result is AbortProcess only when some callback stopped the walk.
        /// </summary>
        public IterationPropagation IterateTree(ISyntaxNode node, RecursionController iController)
        {
            IterationPropagation funcReturn;

            bool skipUnnamed = (NodeType(node) == NetNodeType.Class) && (string.IsNullOrEmpty(node.Name));

            if (skipUnnamed)
            {
                funcReturn = IterationPropagation.Continue;
            }
            else
            {
                funcReturn = iController(node);
            }

            switch (funcReturn)
            {
                case IterationPropagation.Continue:
                    {
                        if (node.HasChildren)
                        {

                            foreach (ISyntaxNode child in node.Childs)
                            {

                                // Only AbortProcess propagates upward. An AbortBranch from a child
                                // ends just that child's subtree, and the loop moves on to the
                                // next sibling.
                                if ((IterateTree(child, iController) == IterationPropagation.AbortProcess))
                                {

                                    return IterationPropagation.AbortProcess;

                                }

                            }


                        }
                        return IterationPropagation.Continue;

                    }

                case IterationPropagation.AbortBranch:		// Abort this branch
                    return IterationPropagation.AbortBranch;



                case IterationPropagation.AbortProcess:		// Abort
                    return IterationPropagation.AbortProcess;
                default:
                    return IterationPropagation.Continue;

            }



        }

        /// <summary>
        /// Mirrors the overload above, with iObject passed unchanged to every callback so they can
        /// share one accumulator. Callers here pass a List&lt;string&gt;.
        /// </summary>
        public IterationPropagation IterateTree(ISyntaxNode node, CollectingRecursionController iController, object iObject)
        {

            IterationPropagation funcReturn;

            bool skipUnnamed = NodeType(node) == NetNodeType.Class && string.IsNullOrEmpty(node.Name);

            if ((skipUnnamed))
            {

                funcReturn = IterationPropagation.Continue;

            }

            else
            {

                funcReturn = iController(node, iObject);

            }

            switch (funcReturn)
            {
                case IterationPropagation.Continue:
                    {
                        if (node.HasChildren)
                        {

                            foreach (ISyntaxNode child in node.Childs)
                            {

                                if ((IterateTree(child, iController, iObject) == IterationPropagation.AbortProcess))
                                {

                                    return IterationPropagation.AbortProcess;

                                }

                            }


                        }
                        return IterationPropagation.Continue;

                    }

                case IterationPropagation.AbortBranch:		// Abort this branch
                    return IterationPropagation.AbortBranch;


                case IterationPropagation.AbortProcess:		// Abort
                    return IterationPropagation.AbortProcess;
                default:
                    return IterationPropagation.Continue;

            }



        }



        public static NetNodeType NodeType(ISyntaxNode iNode)
        {
            return NodeType(iNode.NodeType);
        }

        /// <summary>
        /// A plain cast with no range check; an integer that is not defined in NetNodeType simply
        /// matches none of the switch cases below.
        /// </summary>
        public static NetNodeType NodeType(int iInteger)
        {
            return (NetNodeType)iInteger;
        }

        #endregion

        #region code retrieval and analysis

        /// <summary>
        /// Each read walks the whole tree again. The walk ends with AbortProcess only when
        /// ParseOptionExplicit found a matching Option node.
        /// </summary>
        public bool IsOptionExplicitDefined
        {
            get
            {
                return IterateTree(this.m_Tree.Root, ParseOptionExplicit) == IterationPropagation.AbortProcess;
            }
        }

        private IterationPropagation ParseOptionExplicit(ISyntaxNode iNode)
        {

            // The name comparison is case-insensitive through ToUpperInvariant, so "Explicit" and
            // "explicit" both count.
            if (NodeType(iNode) == NetNodeType.Option && iNode.Name.ToUpperInvariant() == "EXPLICIT")
            {
                return IterationPropagation.AbortProcess;
            }
            else
            {
                return IterationPropagation.Continue;
            }
        }

        /// <summary>
        /// Every finder builds a fresh list for each call, so results never build up across calls.
        /// </summary>
        public List<string> FindGlobalVariables()
        {
            List<string> list = new List<string>();
            IterateTree(this.m_Tree.Root, ParseGlobalVariables, list);
            return list;
        }

        public List<string> FindMemberVariables()
        {
            List<string> list = new List<string>();
            IterateTree(this.m_Tree.Root, ParseMemberVariables, list);
            return list;
        }

        public List<string> FindLocalVariables()
        {
            List<string> list = new List<string>();
            IterateTree(this.m_Tree.Root, ParseLocalVariables, list);
            return list;
        }

        public List<string> FindParameterVariables()
        {
            List<string> list = new List<string>();
            IterateTree(this.m_Tree.Root, ParseParameterVariables, list);

            return list;
        }

        private IterationPropagation ParseGlobalVariables(ISyntaxNode iNode, object iObject)
        {
            switch (NodeType(iNode))
            {
                // Fields nested inside Class, Enum or Sub nodes are never reached. Fields at the
                // top level, or under other node types, are collected.
                case NetNodeType.Class:
                case NetNodeType.Enum:
                case NetNodeType.Sub:
                    {
                        // We do not want local variables to be included here
                        return SyntaxTreeSwinger.IterationPropagation.AbortBranch;
                    }
                case NetNodeType.Field:
                    {
                        List<string> list = iObject as List<string>;
                        // Duplicates are skipped, so the list keeps names in order of first
                        // appearance.
                        if (!list.Contains(iNode.Name))
                        {
                            list.Add(iNode.Name);
                        }

                        break;
                    }
            }

            return SyntaxTreeSwinger.IterationPropagation.Continue;
        }

        /// <summary>
        /// Collects the names of Sub or Property nodes whose line range contains m_TreeLine and
        /// whose source text has FUNCTION before any SUB or PROPERTY. Names are not de-duplicated.
        /// </summary>
        private IterationPropagation ParseMemberVariables(ISyntaxNode iNode, object iObject)
        {
            List<string> list = iObject as List<string>;

            NetNodeType nodeType = NodeType(iNode);
            switch (nodeType)
            {
                case NetNodeType.Sub:
                case NetNodeType.Property:
                    {
                        if (iNode.Range.StartPoint.Y <= this.m_TreeLine)
                        {
                            if (iNode.Range.EndPoint.Y >= this.m_TreeLine)
                            {
                                // Positions are converted to absolute offsets to slice the node's
                                // own text, which is uppercased so the keyword search ignores
                                // case.
                                int start = this.Source.TextPointToAbsolutePosition(iNode.Range.StartPoint);
                                int end = this.Source.TextPointToAbsolutePosition(iNode.Range.EndPoint);

                                string text = m_Source.Text.Substring(start, end - start).ToUpperInvariant();
                                // For "PRIVATE FUNCTION GETSUBTOTAL()", FUNCTION is at 8 and SUB
                                // at 20, so the name is added. For "SUB DOFUNCTION()", SUB is at 0
                                // and wins, so it is not.
                                int subIndex = text.IndexOf("SUB");
                                int functionIndex = text.IndexOf("FUNCTION");
                                int propertyIndex = text.IndexOf("PROPERTY");
                                if (functionIndex >= 0)
                                {
                                    if (subIndex < 0)
                                    {
                                        // A missing keyword is set to int.MaxValue so it never
                                        // comes before FUNCTION in the comparisons below.
                                        subIndex = int.MaxValue;
                                    }
                                    if (propertyIndex < 0)
                                    {
                                        propertyIndex = int.MaxValue;
                                    }
                                    if (functionIndex < subIndex && functionIndex < propertyIndex)
                                    {
                                        list.Add(iNode.Name);
                                    }
                                }

                                // Once an enclosing procedure is found, whether or not it was
                                // added, the walk does not look at nodes nested inside it.
                                return SyntaxTreeSwinger.IterationPropagation.AbortBranch;

                            }
                        }

                        break;
                    }
            }

            return SyntaxTreeSwinger.IterationPropagation.Continue;
        }

        /// <summary>
        /// When a Sub contains the current line, a separate walk over that Sub gathers its Dim
        /// names. AbortBranch then stops the outer walk from descending into the same Sub again,
        /// while other siblings are still checked.
        /// </summary>
        private IterationPropagation ParseLocalVariables(ISyntaxNode iNode, object iObject)
        {
            if (NodeType(iNode) == NetNodeType.Sub)
            {
                if (iNode.Range.StartPoint.Y <= this.m_TreeLine)
                {
                    if (iNode.Range.EndPoint.Y >= this.m_TreeLine)
                    {
                        this.IterateTree(iNode, ParseLocalVariablesInBlock, iObject);

                        return SyntaxTreeSwinger.IterationPropagation.AbortBranch;
                    }
                }
            }
            return SyntaxTreeSwinger.IterationPropagation.Continue;
        }

        private IterationPropagation ParseLocalVariablesInBlock(ISyntaxNode iNode, object iObject)
        {
            List<string> list = iObject as List<string>;
            // Dim nodes anywhere in the Sub's subtree are collected, and duplicate names are
            // skipped.
            if (NodeType(iNode) == NetNodeType.Dim && !list.Contains(iNode.Name))
            {
                list.Add(iNode.Name);
            }
            return SyntaxTreeSwinger.IterationPropagation.Continue;
        }

        /// <summary>
        /// Follows the same pattern as ParseLocalVariables, but collects Parameter nodes in the
        /// enclosing Sub's subtree.
        /// </summary>
        private IterationPropagation ParseParameterVariables(ISyntaxNode iNode, object iObject)
        {
            if (NodeType(iNode) == NetNodeType.Sub && iNode.Range.StartPoint.Y <= this.m_TreeLine)
            {

                if (iNode.Range.EndPoint.Y >= this.m_TreeLine)
                {
                    this.IterateTree(iNode, ParseParameterListVariables, iObject);

                    return SyntaxTreeSwinger.IterationPropagation.AbortBranch;
                }
            }
            return SyntaxTreeSwinger.IterationPropagation.Continue;
        }

        private IterationPropagation ParseParameterListVariables(ISyntaxNode iNode, object iObject)
        {
            List<string> list = iObject as List<string>;
            if (NodeType(iNode) == NetNodeType.Parameter)
            {

                // Unlike the Dim collector, this step does not check for duplicates.
                list.Add(iNode.Name);
            }
            return SyntaxTreeSwinger.IterationPropagation.Continue;
        }

        #endregion

        #region utility nodes code

        /// <summary>
        /// Any value other than NoObjection means the line should not take a breakpoint.
        /// Declarations use values from 10, class-level items from 20, and structural statements
        /// 30.
        /// </summary>
        public enum BreakPointObjection
        {
            NoObjection,
            NonExecutingLine,
            OptionStatement,
            ContinuedLine,
            ProcedureDeclaration = 10,
            ProcedureBlockEnd = 11,
            ClassDeclaration = 20,
            ClassBlockEnd = 21,
            StructuralStatement = 30
        }

        /// <summary>
        /// The checks run in a fixed order and the first objection wins: line continuation first,
        /// then declarations, then structural statements. The text entry just before iLine is read,
        /// and if it ends with "_", iLine continues that statement. The guard skips this test for
        /// iLine 0, for null text, and for an iLine not below the line count.
        /// </summary>
        public static BreakPointObjection IsValidBreakPointLine(ISyntaxTree iSyntaxTree, ITextStrings iText, int iLine)
        {
            if (iLine > 0 && iText != null && iLine < ((ICollection<string>)iText).Count)
            {
                string token = ((IList<string>)iText)[iLine - 1].Trim();
                if (token.EndsWith("_"))
                {
                    return SyntaxTreeSwinger.BreakPointObjection.ContinuedLine;
                }
            }
            BreakPointObjection objection = FindMetaStructure(iSyntaxTree.Root, iLine);
            if (objection != SyntaxTreeSwinger.BreakPointObjection.NoObjection)
            {
                return objection;
            }
            objection = FindStructure(iSyntaxTree.Root, iLine);
            if (objection != SyntaxTreeSwinger.BreakPointObjection.NoObjection)
            {
                return objection;
            }
            return SyntaxTreeSwinger.BreakPointObjection.NoObjection;
        }

        /// <summary>
        /// If, Do, While and For nodes object on the first line of their range, block nodes on the
        /// last line, and Option Explicit on its own line. The search is depth-first and returns
        /// the first objection found.
        /// </summary>
        private static BreakPointObjection FindStructure(ISyntaxNode iNode, int iLine)
        {
            switch (NodeType(iNode))
            {
                case NetNodeType.If:
                case NetNodeType.Do:
                case NetNodeType.While:
                case NetNodeType.For:
                    {
                        if (iNode.Range.StartPoint.Y == iLine)
                        {
                            return BreakPointObjection.StructuralStatement;
                        }

                        break;
                    }
                case NetNodeType.Block:
                case NetNodeType.IfBlock:
                case NetNodeType.DoBlock:
                case NetNodeType.SubBlock:
                case NetNodeType.WhileBlock:
                case NetNodeType.ForBlock:
                    {
                        if (iNode.Range.EndPoint.Y == iLine)
                        {
                            return BreakPointObjection.StructuralStatement;
                        }

                        break;
                    }
                case NetNodeType.Option:
                    {
                        if (iNode.Name.ToUpperInvariant() == "EXPLICIT")
                        {

                            if (iNode.Range.StartPoint.Y == iLine)
                            {
                                return BreakPointObjection.OptionStatement;
                            }

                        }
                        break;
                    }
            }

            // Only nodes whose line range contains iLine are searched further, so subtrees on
            // other lines are never visited.
            if (iNode.Range.StartPoint.Y <= iLine)
            {
                if (iNode.Range.EndPoint.Y >= iLine)
                {
                    foreach (ISyntaxNode child in iNode.Childs)
                    {
                        BreakPointObjection objection = FindStructure(child, iLine);
                        if (objection != SyntaxTreeSwinger.BreakPointObjection.NoObjection)
                        {
                            return objection;
                        }
                    }
                }
            }
            return SyntaxTreeSwinger.BreakPointObjection.NoObjection;
        }

        /// <summary>
        /// Class and Enum nodes object on their first line, Sub and Property nodes likewise. This
        /// search runs before FindStructure, so a declaration line reports its declaration
        /// objection first.
        /// </summary>
        private static BreakPointObjection FindMetaStructure(ISyntaxNode iNode, int iLine)
        {
            switch (NodeType(iNode))
            {
                case NetNodeType.Class:
                case NetNodeType.Enum:
                    {
                        if (iNode.Range.StartPoint.Y == iLine)
                        {
                            return BreakPointObjection.ClassDeclaration;
                        }

                        break;
                    }
                case NetNodeType.Sub:
                case NetNodeType.Property:
                    {
                        if (iNode.Range.StartPoint.Y == iLine)
                        {
                            return BreakPointObjection.ProcedureDeclaration;
                        }

                        break;
                    }
            }

            // Uses the same range pruning as FindStructure, so the search only descends toward
            // iLine.
            if (iNode.Range.StartPoint.Y <= iLine)
            {
                if (iNode.Range.EndPoint.Y >= iLine)
                {
                    foreach (ISyntaxNode child in iNode.Childs)
                    {
                        BreakPointObjection objection = FindMetaStructure(child, iLine);
                        if (objection != SyntaxTreeSwinger.BreakPointObjection.NoObjection)
                        {
                            return objection;
                        }
                    }
                }
            }
            return SyntaxTreeSwinger.BreakPointObjection.NoObjection;
        }

        #endregion

    }
}
