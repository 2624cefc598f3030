using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using ScriptEditor;
using Syntax;

namespace ScriptEditor.Controls
{
    partial class SyntaxTreeView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
		TreeNode HLCache_Node;

        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyntaxTreeView));
			this.pnlSearch = new System.Windows.Forms.Panel();
			this.txtLibrarySearch = new System.Windows.Forms.TextBox();
			this.btnAdvancedSearch = new System.Windows.Forms.Button();
			this.mnuContext = new System.Windows.Forms.ContextMenu();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.mnuInsert = new System.Windows.Forms.MenuItem();
			this.MenuItem3 = new System.Windows.Forms.MenuItem();
			this.mnuExpandAll = new System.Windows.Forms.MenuItem();
			this.mnuCollapseAll = new System.Windows.Forms.MenuItem();
			this.lblSep = new System.Windows.Forms.Label();
			this.tvwLibrary = new System.Windows.Forms.TreeView();
			this.pnlSearch.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlSearch
			// 
			this.pnlSearch.BackColor = System.Drawing.SystemColors.Window;
			this.pnlSearch.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlSearch.Controls.Add(this.txtLibrarySearch);
			this.pnlSearch.Controls.Add(this.btnAdvancedSearch);
			resources.ApplyResources(this.pnlSearch, "pnlSearch");
			this.pnlSearch.Name = "pnlSearch";
			// 
			// txtLibrarySearch
			// 
			this.txtLibrarySearch.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.txtLibrarySearch, "txtLibrarySearch");
			this.txtLibrarySearch.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.txtLibrarySearch.Name = "txtLibrarySearch";
			this.txtLibrarySearch.TextChanged += new System.EventHandler(this.LibrarySearchTextBoxTextChangedEvent);
			this.txtLibrarySearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.LibrarySearchTextBoxKeyDownEvent);
			// 
			// btnAdvancedSearch
			// 
			this.btnAdvancedSearch.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.btnAdvancedSearch, "btnAdvancedSearch");
			this.btnAdvancedSearch.FlatAppearance.BorderColor = System.Drawing.Color.Black;
			this.btnAdvancedSearch.FlatAppearance.BorderSize = 0;
            this.btnAdvancedSearch.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Window;
			this.btnAdvancedSearch.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
			this.btnAdvancedSearch.Name = "btnAdvancedSearch";
			this.btnAdvancedSearch.UseVisualStyleBackColor = false;
			this.btnAdvancedSearch.Click += new System.EventHandler(this.AdvancedSearchButtonClickEvent);
			// 
			// mnuContext
			// 
			this.mnuContext.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuHelp,
            this.mnuInsert,
            this.MenuItem3,
            this.mnuExpandAll,
            this.mnuCollapseAll});
			// 
			// mnuHelp
			// 
			this.mnuHelp.DefaultItem = true;
			this.mnuHelp.Index = 0;
			resources.ApplyResources(this.mnuHelp, "mnuHelp");
			this.mnuHelp.Click += new System.EventHandler(this.HelpMenuClickEvent);
			// 
			// mnuInsert
			// 
			this.mnuInsert.Index = 1;
			resources.ApplyResources(this.mnuInsert, "mnuInsert");
			this.mnuInsert.Click += new System.EventHandler(this.MenuInsertClickEvent);
			// 
			// MenuItem3
			// 
			this.MenuItem3.Index = 2;
			resources.ApplyResources(this.MenuItem3, "MenuItem3");
			// 
			// mnuExpandAll
			// 
			this.mnuExpandAll.Index = 3;
			resources.ApplyResources(this.mnuExpandAll, "mnuExpandAll");
			this.mnuExpandAll.Click += new System.EventHandler(this.ExpandAllMenuClickEvent);
			// 
			// mnuCollapseAll
			// 
			this.mnuCollapseAll.Index = 4;
			resources.ApplyResources(this.mnuCollapseAll, "mnuCollapseAll");
			this.mnuCollapseAll.Click += new System.EventHandler(this.CollapseAllMenuClickEvent);
			// 
			// lblSep
			// 
			resources.ApplyResources(this.lblSep, "lblSep");
			this.lblSep.Name = "lblSep";
			// 
			// tvwLibrary
			// 
			this.tvwLibrary.BackColor = System.Drawing.Color.White;
			this.tvwLibrary.ContextMenu = this.mnuContext;
			resources.ApplyResources(this.tvwLibrary, "tvwLibrary");
			this.tvwLibrary.HideSelection = false;
			this.tvwLibrary.Name = "tvwLibrary";
			this.tvwLibrary.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tvwLibrary.Nodes")))});
			this.tvwLibrary.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.LibraryTreeViewAfterCollapseEvent);
			this.tvwLibrary.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.LibraryTreeViewAfterExpandEvent);
			this.tvwLibrary.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.LibraryTreeViewItemDragEvent);
			this.tvwLibrary.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.LibraryMouseDoubleClickEvent);
			this.tvwLibrary.MouseDown += new System.Windows.Forms.MouseEventHandler(this.LibraryMouseDownEvent);
			// 
			// SyntaxTreeView
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tvwLibrary);
			this.Controls.Add(this.lblSep);
			this.Controls.Add(this.pnlSearch);
			this.Name = "SyntaxTreeView";
			this.Load += new System.EventHandler(this.LoadEvent);
			this.pnlSearch.ResumeLayout(false);
			this.pnlSearch.PerformLayout();
			this.ResumeLayout(false);

		}
		private Panel pnlSearch;
		private TextBox txtLibrarySearch;
		public Button btnAdvancedSearch;
		private ContextMenu mnuContext;
		private MenuItem mnuHelp;
		private MenuItem mnuInsert;
		private MenuItem MenuItem3;
		private MenuItem mnuExpandAll;
		private MenuItem mnuCollapseAll;
		private Label lblSep;
		public TreeView tvwLibrary;
        #endregion
    }
}
