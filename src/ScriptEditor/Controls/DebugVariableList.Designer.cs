using System;
using System.Collections.Generic;
namespace ScriptEditor.Controls {
    partial class DebugVariableList {

        private System.Windows.Forms.ImageList iconDataType;
        private System.Windows.Forms.ToolStripButton btnNextStatement;
        private System.Windows.Forms.ToolStripButton btnNextBreakPoint;
        private System.Windows.Forms.ToolStripButton btnRunToEnd;
        protected System.Windows.Forms.ToolStrip DebugToolbar;
        private System.Windows.Forms.ContextMenuStrip mnuTree;
        private System.Windows.Forms.ToolStripMenuItem mnuCollapseAll;
        private System.Windows.Forms.ToolStripMenuItem mnuExpandAll;
        private System.Windows.Forms.ToolStripMenuItem mnuExpandTopLevel;
        private System.Windows.Forms.Panel Panel1;
        public System.Windows.Forms.TreeView tvwVariableList;
        private ColumnBar colBar;

        // UserControl overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DebugVariableList));
            this.iconDataType = new System.Windows.Forms.ImageList(this.components);
            this.btnNextStatement = new System.Windows.Forms.ToolStripButton();
            this.btnNextBreakPoint = new System.Windows.Forms.ToolStripButton();
            this.btnRunToEnd = new System.Windows.Forms.ToolStripButton();
            this.mnuTree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuCollapseAll = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExpandAll = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExpandTopLevel = new System.Windows.Forms.ToolStripMenuItem();
            this.DebugToolbar = new System.Windows.Forms.ToolStrip();
            this.Panel1 = new System.Windows.Forms.Panel();
            this.tvwVariableList = new System.Windows.Forms.TreeView();
            this.colBar = new ScriptEditor.Controls.ColumnBar();
            GUI.ColumnBarBlock columnBarBlock1 = new GUI.ColumnBarBlock();
            GUI.ColumnBarBlock columnBarBlock2 = new GUI.ColumnBarBlock();
            GUI.ColumnBarBlock columnBarBlock3 = new GUI.ColumnBarBlock();
            this.mnuTree.SuspendLayout();
            this.DebugToolbar.SuspendLayout();
            this.Panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // iconDataType
            // 
            this.iconDataType.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("iconDataType.ImageStream")));
            this.iconDataType.TransparentColor = System.Drawing.Color.Magenta;
            this.iconDataType.Images.SetKeyName(0, "UnknownVariable2.png");
            this.iconDataType.Images.SetKeyName(1, "LocalVariable.png");
            this.iconDataType.Images.SetKeyName(2, "GlobalVariable.png");
            this.iconDataType.Images.SetKeyName(3, "ParameterVariable.png");
            this.iconDataType.Images.SetKeyName(4, "MemberVariable.png");
            // 
            // mnuTree
            // 
            this.mnuTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuCollapseAll,
            this.mnuExpandAll,
            this.mnuExpandTopLevel});
            this.mnuTree.Name = "mnuTree";
            this.mnuTree.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.mnuTree.ShowImageMargin = false;
            this.mnuTree.ShowItemToolTips = false;
            resources.ApplyResources(this.mnuTree, "mnuTree");
            // 
            // mnuCollapseAll
            // 
            this.mnuCollapseAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.mnuCollapseAll.Name = "mnuCollapseAll";
            resources.ApplyResources(this.mnuCollapseAll, "mnuCollapseAll");
            this.mnuCollapseAll.Click += new System.EventHandler(this.CollapseAllMenuClickEvent);
            // 
            // mnuExpandAll
            // 
            this.mnuExpandAll.Name = "mnuExpandAll";
            resources.ApplyResources(this.mnuExpandAll, "mnuExpandAll");
            this.mnuExpandAll.Click += new System.EventHandler(this.ExpandAllMenuClickEvent);
            // 
            // mnuExpandTopLevel
            // 
            this.mnuExpandTopLevel.Name = "mnuExpandTopLevel";
            resources.ApplyResources(this.mnuExpandTopLevel, "mnuExpandTopLevel");
            this.mnuExpandTopLevel.Click += new System.EventHandler(this.ExpandTopLevelMenuClickEvent);
            // 
            // DebugToolbar
            // 
            this.DebugToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.DebugToolbar.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.DebugToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnNextStatement,
            this.btnNextBreakPoint,
            this.btnRunToEnd});
            resources.ApplyResources(this.DebugToolbar, "DebugToolbar");
            this.DebugToolbar.Name = "DebugToolbar";
            this.DebugToolbar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.DebugToolbar.Stretch = true;
            // 
            // btnNextStatement
            // 
            this.btnNextStatement.Image = global::ScriptEditor.Properties.Resources.StepIntoNextStatement;
            resources.ApplyResources(this.btnNextStatement, "btnNextStatement");
            this.btnNextStatement.Name = "btnNextStatement";
            this.btnNextStatement.Click += new System.EventHandler(this.NextStatementButtonClickEvent);
            // 
            // btnNextBreakPoint
            // 
            this.btnNextBreakPoint.Image = global::ScriptEditor.Properties.Resources.StepToNextBreakPoint;
            resources.ApplyResources(this.btnNextBreakPoint, "btnNextBreakPoint");
            this.btnNextBreakPoint.Name = "btnNextBreakPoint";
            this.btnNextBreakPoint.Click += new System.EventHandler(this.NextBreakPointButtonClickEvent);
            // 
            // btnRunToEnd
            // 
            this.btnRunToEnd.Image = global::ScriptEditor.Properties.Resources.RunToEndOfFile;
            resources.ApplyResources(this.btnRunToEnd, "btnRunToEnd");
            this.btnRunToEnd.Name = "btnRunToEnd";
            this.btnRunToEnd.Click += new System.EventHandler(this.RunToEndButtonClickEvent);
            // 
            // Panel1
            // 
            resources.ApplyResources(this.Panel1, "Panel1");
            this.Panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Panel1.Controls.Add(this.tvwVariableList);
            this.Panel1.Controls.Add(this.colBar);
            this.Panel1.Name = "Panel1";
            // 
            // tvwVariableList
            // 
            this.tvwVariableList.BackColor = System.Drawing.SystemColors.Window;
            this.tvwVariableList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tvwVariableList.ContextMenuStrip = this.mnuTree;
            resources.ApplyResources(this.tvwVariableList, "tvwVariableList");
            this.tvwVariableList.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.tvwVariableList.FullRowSelect = true;
            this.tvwVariableList.HideSelection = false;
            this.tvwVariableList.ImageList = this.iconDataType;
            this.tvwVariableList.LabelEdit = true;
            this.tvwVariableList.Name = "tvwVariableList";
            this.tvwVariableList.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tvwVariableList.Nodes"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tvwVariableList.Nodes1"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tvwVariableList.Nodes2")))});
            this.tvwVariableList.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.VariableListDrawNodeEvent);
            // 
            // colBar
            // 
            columnBarBlock1.Header = "Name";
            columnBarBlock1.MinWidth = 100;
            columnBarBlock1.Width = 30;
            columnBarBlock2.Header = "Value";
            columnBarBlock2.MinWidth = 50;
            columnBarBlock2.Width = 45;
            columnBarBlock3.Header = "Type";
            columnBarBlock3.MinWidth = 2;
            columnBarBlock3.Width = 25;
            this.colBar.ColumnCollection = new GUI.ColumnBarBlock[] {
        columnBarBlock1,
        columnBarBlock2,
        columnBarBlock3};
            resources.ApplyResources(this.colBar, "colBar");
            this.colBar.Name = "colBar";
            this.colBar.ColumnLayoutChanged += new ScriptEditor.Controls.ColumnBar.ColumnLayoutChangedEventHandler(this.ColumnLayoutChangedEvent);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Panel1);
            this.Controls.Add(this.DebugToolbar);
            this.DoubleBuffered = true;
            this.Name = "DebugVariableList";
            this.mnuTree.ResumeLayout(false);
            this.DebugToolbar.ResumeLayout(false);
            this.DebugToolbar.PerformLayout();
            this.Panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
