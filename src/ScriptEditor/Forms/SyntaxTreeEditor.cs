/*
 * A Windows Forms editor for a SyntaxTree of categories and members: it shows the tree in a
 * TreeView and edits the selected item in a PropertyGrid. It can create, open and save .syntaxml
 * files, generate source from the tree and try to compile it. The form holds one current tree in
 * m_Tree and an unsaved flag in m_Saved. Every structural edit changes the model first and then
 * calls RebuildTree, which recreates all tree nodes and clears m_Saved. New, Open and closing the
 * form first go through the save-changes prompt, which may save and which can cancel the action.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using RhinoWindows.Forms;
using Syntax;

namespace ScriptEditor.Forms
{
  /// <summary>
  /// The form keeps the TreeView in step with m_Tree by rebuilding the nodes from the model after
  /// each change; node Tags point back to the model objects.
  /// </summary>
  class SyntaxTreeEditor : Form
  {
    /// <summary>
    /// Null until New, Open, Add Category or Add Member creates a tree; most handlers check for
    /// null before use.
    /// </summary>
    SyntaxTree m_Tree;
    /// <summary>
    /// Starts true so an empty editor never prompts; RebuildTree and grid edits set it false, and
    /// new, open and save set it true.
    /// </summary>
    bool m_Saved = true;

    /// <summary>
    /// Builds the controls first, then passes the form to FormUtilities.InitializeForm with the
    /// plug-in's WinForms localizer.
    /// </summary>
    public SyntaxTreeEditor()
    {
      InitializeComponent();
      FormUtilities.InitializeForm(this, EditScriptPlugIn.LocalizeWinForms );
    }

    /// <summary>
    /// A new empty tree counts as saved, so replacing it later raises no prompt until something is
    /// added and edited.
    /// </summary>
    void UI_CreateNewTree()
    {
      if ( IsCurrentTreeVulnerable ) {
        if ( !UI_SaveChangesPrompt() ) return;
      }
      m_Tree = new SyntaxTree();
      m_Tree.Name = "untitled";
      tvwTree.Nodes.Clear();
      m_Tree.AppendToTree(tvwTree);
      tvwTree.ExpandAll();
      FixPathLabel();
      m_Saved = true;
    }

    /// <summary>
    /// Returns false when there is no tree or the Save As dialog is cancelled; callers such as
    /// UI_SaveChangesPrompt use that to abort.
    /// </summary>
    bool UI_SaveTree()
    {
      if ( m_Tree == null ) return false;
      if ( m_Tree.Path == null ) m_Tree.Path = "";
      // A blank path goes through Save As, which stores the chosen file in Path and calls back
      // here; that second call then passes these checks.
      if ( m_Tree.Path.Length == 0 ) return UI_SaveTreeAs();
      // A bare name such as "a.syntaxml" has an empty directory part, which Directory.Exists
      // rejects, so it also goes through Save As.
      if ( !Directory.Exists(Path.GetDirectoryName(m_Tree.Path)) ) return UI_SaveTreeAs();

      XMLLog log = new XMLLog();
      SyntaxTree.Write(m_Tree.Path, m_Tree, log);
      FixPathLabel();
      UI_OfferLog ( log, "saving" );
      m_Saved = true;
      return true;
    }

    bool UI_SaveTreeAs()
    {
      if ( m_Tree == null ) return false;
      if ( m_Tree.Path == null ) m_Tree.Path = "";
      SaveFileDialog sd = new SaveFileDialog();
      sd.Title = "Save Script Syntax Tree definition";
      sd.Filter = "Script Syntax Tree Definition (*.syntaxml)|*.syntaxml";
      // The dialog opens on the current path; an empty path leaves the file name box blank.
      sd.FileName = m_Tree.Path;
      if ( sd.ShowDialog() != DialogResult.OK ) return false;

      m_Tree.Path = sd.FileName;

      // Saving goes back through UI_SaveTree, so the directory check and the log offer apply here
      // too.
      return UI_SaveTree();
    }

    /// <summary>
    /// The new tree replaces the current one only after the file has been read.
    /// </summary>
    void UI_OpenNewTree()
    {
      if ( IsCurrentTreeVulnerable ) {
        if ( !UI_SaveChangesPrompt() ) return;
      }

      OpenFileDialog od = new OpenFileDialog();
      od.Title = "Open Script Syntax Tree definition";
      od.Filter = "Script Syntax Tree Definition (*.syntaxml)|*.syntaxml";
      if ( od.ShowDialog() != DialogResult.OK ) return;

      XMLLog log = new XMLLog();
      // The log is offered before the null check, so a failed read still lets the user see why.
      SyntaxTree st = SyntaxTree.Read(od.FileName, log);
      UI_OfferLog(log, "loading");
      // On a failed read the current tree, its nodes and m_Saved stay as they were.
      if ( st == null ) return;

      m_Tree = st;
      tvwTree.Nodes.Clear();
      m_Tree.AppendToTree(tvwTree);
      tvwTree.ExpandAll();
      FixPathLabel();
      m_Saved = true;
    }

    /// <summary>
    /// Used only for user-initiated closing; false keeps the form open.
    /// </summary>
    bool UI_IsOKToCloseEditor()
    {
      if ( IsCurrentTreeVulnerable ) {
        if ( !UI_SaveChangesPrompt() ) return false;
      }
      return true;
    }

    /// <summary>
    /// Shows the message, warning and error counts, then opens the log viewer modally if the user
    /// answers Yes.
    /// </summary>
    void UI_OfferLog(XMLLog iLog, string description)
    {
      // An empty log is skipped silently.
      if ( iLog.Count > 0 ) {
        if ( MessageBox.Show(
            string.Format("The {0} log contains {1} entries:\n", description, iLog.Count) +
            string.Format(" {0} messages\n", iLog.MessageCount) +
            string.Format(" {0} warnings\n", iLog.WarningCount) +
            string.Format(" {0} errors\n\n", iLog.ErrorCount) +
            "Would you like to view the log?",
            "Script Syntax Tree Editor", MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.Yes ) {
          SyntaxLogViewer slv = new SyntaxLogViewer();
          slv.LoadLog(iLog);
          slv.ShowDialog();
        }
      }
    }

    /// <summary>
    /// True only when a tree exists, has unsaved changes and holds at least one category; a tree
    /// with no categories is dropped without asking.
    /// </summary>
    bool IsCurrentTreeVulnerable
    {
      get
      {
        if ( m_Tree == null ) return false;
        if ( m_Saved ) return false;
        if ( m_Tree.Categories.Count == 0 ) return false; // Dont worry about losing empties
        return true;
      }
    }

    /// <summary>
    /// Returns true when the caller may go on. Yes saves, and the result is false if Save As is
    /// cancelled. No discards the changes. Cancel, or closing the box, aborts.
    /// </summary>
    bool UI_SaveChangesPrompt()
    {
      DialogResult dr = MessageBox.Show(string.Format("Save changes to Syntax Tree \"{0}\"?", m_Tree.Name),
        "Save?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question );
      if ( dr == DialogResult.Yes ) return UI_SaveTree();
      if ( dr == DialogResult.No ) return true;
      return false;
    }

    /// <summary>
    /// Needs a non-null m_Tree; an empty path shows as "&lt;&gt;".
    /// </summary>
    void FixPathLabel()
    {
      lblPath.Text = string.Format("<{0}>", m_Tree.Path);
    }
    
    /// <summary>
    /// Rebuilds every node from the model and then restores the scroll position. Because all nodes
    /// are replaced, callers must select through the model item's TreeNode rather than a node held
    /// from before.
    /// </summary>
    void RebuildTree()
    {
      // The top node's Tag is the model object, which survives the rebuild; the node itself does
      // not.
      TreeNode topVisible = tvwTree.TopNode;
      object   toRestore = (( topVisible == null) ? null : topVisible.Tag);
      tvwTree.BeginUpdate();
      tvwTree.Nodes.Clear();                   // Must clear so that we get back new guys
      m_Tree.AppendToTree(tvwTree);
      if ( toRestore != null ) {
        IActiveTreeItem item = toRestore as IActiveTreeItem;
        // After the rebuild, item.TreeNode returns the fresh node for the same model object.
        if ( item != null ) tvwTree.TopNode = item.TreeNode;
      }
      tvwTree.EndUpdate();
      // Every rebuild counts as an unsaved change, including one caused only by sorting or
      // reordering.
      m_Saved = false;
    }

    #region ---------------------------------------------------------------------- CATEGORY & MEMBERS
    /// <summary>
    /// Creates a tree on demand, so Add Category works before New or Open has been used.
    /// </summary>
    void AddCategory()
    {
      if ( m_Tree == null ) {
        m_Tree = new SyntaxTree();
        m_Tree.Name = "NewSyntaxTree";
      }
      SyntaxCategory newCat = new SyntaxCategory(m_Tree);
      newCat.Name = "NewCategory";
      m_Tree.Categories.Add(newCat);

      RebuildTree();
      if ( newCat.IsTreeNodeAvailable ) tvwTree.SelectedNode = newCat.TreeNode;
    }

    /// <summary>
    /// Adds an "_unnamed_" member to the category found by FindActiveCategory and selects it.
    /// </summary>
    void AddMember()
    {
      if ( m_Tree == null ) {
        m_Tree = new SyntaxTree();
        m_Tree.Name = "NewSyntaxTree";
      }

      // Creating and selecting a category here means FindActiveCategory below finds it through the
      // selection.
      if ( m_Tree.Categories.Count == 0 ) {
        SyntaxCategory newCat = new SyntaxCategory(m_Tree);
        newCat.Name = "NewCategory";

        m_Tree.Categories.Add(newCat);
        RebuildTree();
        tvwTree.SelectedNode = newCat.TreeNode;
      }

      // We have at least one category
      // Go find the currently selected category
      SyntaxCategory cat = FindActiveCategory();

      // Null only when there is no tree or no category, which the steps above rule out here.
      if ( cat == null ) return;
      SyntaxMember sm = new SyntaxMember(cat);
      sm.Name = "_unnamed_";
      cat.Members.Add(sm);

      RebuildTree();
      tvwTree.SelectedNode = sm.TreeNode;
    }

    /// <summary>
    /// Walks up from the selected node to its nearest category ancestor. If nothing is selected, or
    /// no ancestor is a category, it picks the last category and selects it. For example, with a
    /// member selected, the result is that member's parent category.
    /// </summary>
    SyntaxCategory FindActiveCategory()
    {
      if ( m_Tree == null ) return null;
      if ( m_Tree.Categories.Count == 0 ) return null;

      TreeNode tn = tvwTree.SelectedNode;
      SyntaxCategory sc = null;

      // If no selected node, select the last category in the tree
      if ( tn == null ) {
        sc = m_Tree.Categories[m_Tree.Categories.Count - 1];
        tvwTree.SelectedNode = sc.TreeNode;
      } else {
        // The loop ends either on a category, with tn still set, or after passing the root, with
        // tn null.
        do {
          if ( tn.Tag is SyntaxCategory ) {
            sc = (SyntaxCategory)tn.Tag;
            break;
          }
          tn = tn.Parent;
        } while ( tn != null );
        if ( tn == null ) {
          sc = m_Tree.Categories[m_Tree.Categories.Count - 1]; // Pick the last guy...
          tvwTree.SelectedNode = sc.TreeNode;
        }
      }
      return sc;
    }
    #endregion ---------------------------------------------------------------------- CATEGORY & MEMBERS

    #region ---------------------------------------------------------------------- FORM & BUTTON EVENTS
    /// <summary>
    /// Only closes started by the user are checked; other close reasons skip the prompt.
    /// </summary>
    void FormClosingEvent(object sender, FormClosingEventArgs e)
    {
      if ( e.CloseReason == CloseReason.UserClosing) {
        if ( !UI_IsOKToCloseEditor() ) e.Cancel = true;
      }
    }

    void NewTreeButtonClickEvent(object sender, EventArgs e)
    {
      UI_CreateNewTree();
    }

    void OpenButtonClickEvent(object sender, EventArgs e)
    {
      UI_OpenNewTree();
    }

    void SaveButtonClickEvent(object sender, EventArgs e)
    {
      UI_SaveTree();
    }

    /// <summary>
    /// Acts on the visible tab: Syntax Tree saves the tree under a new name, while Source and Build
    /// Log write their text box out to a file.
    /// </summary>
    void SaveAsButtonClickEvent(object sender, EventArgs e)
    {
      // With no tree loaded there is nothing to save, on any tab.
      if ( m_Tree == null ) return;
      // With no selected tab, this is a plain save to the current path.
      if (tabFields.SelectedTab == null) {
        UI_SaveTree();
        return;
      }
      // Matches on the tab caption, so these labels must stay equal to the captions loaded from
      // resources.
      switch (tabFields.SelectedTab.Text) {
        case "Syntax Tree":
          UI_SaveTreeAs();
          return;

        // Writes the text last generated into the Source tab; it does not regenerate the source.
        case "Source":
          {
            SaveFileDialog sd = new SaveFileDialog();
            sd.Title = "Script Syntax Editor";
            sd.FileName = string.Format("{0}_Source.vb", m_Tree.Name);
            sd.Filter = "VB.NET Source Files (*.vb)|*.vb";
            if (sd.ShowDialog() != DialogResult.OK) return;
            StreamWriter sw = new StreamWriter(sd.FileName);
            sw.Write(txtTreeSource.Text);
            sw.Close();
          }
          return;

        case "Build Log":
          {
            SaveFileDialog sd = new SaveFileDialog();
            sd.Title = "Script Syntax Editor";
            sd.FileName = string.Format("{0}_BuildLog.txt", m_Tree.Name);
            sd.Filter = "Text Files (*.txt)|*.txt";
            if (sd.ShowDialog() != DialogResult.OK) return;
            StreamWriter sw = new StreamWriter(sd.FileName);
            sw.Write(txtCompileLog.Text);
            sw.Close();
          }
          return;

      }
    }

    void NewCategoryButtonClickEvent(object sender, EventArgs e)
    {
      AddCategory();
    }

    void NewMemberClickEvent(object sender, EventArgs e)
    {
      AddMember();
    }

    /// <summary>
    /// Deletes the selected category or member after a Yes answer; No or Cancel leave the tree
    /// untouched.
    /// </summary>
    void DeleteItemClickEvent(object sender, EventArgs e)
    {
      TreeNode currNode = tvwTree.SelectedNode;
      if ( currNode == null || currNode.Tag == null ) return;
      if ( currNode.Tag is SyntaxCategory ) {
        if ( MessageBox.Show("Are you sure you want to delete\nthe entire category?",
          "Script Syntax Tree Editor", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) != DialogResult.Yes ) return;
        // Removing a category also removes its members from the tree.
        m_Tree.Categories.Remove((SyntaxCategory)currNode.Tag);
        RebuildTree();
        tvwTree.SelectedNode = null;
        return;
      }
      if ( currNode.Tag is SyntaxMember ) {
        if ( MessageBox.Show("Are you sure you want to delete\nthis procedure definition?",
          "Script Syntax Tree Editor", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) != DialogResult.Yes ) return;
        // The member's own category is not looked up; removal is tried in every category, and
        // lists without it are left unchanged.
        foreach ( SyntaxCategory cat in m_Tree.Categories ) {
          cat.Members.Remove( (SyntaxMember)currNode.Tag );
        }
        RebuildTree();
        tvwTree.SelectedNode = null;
      }
    }

    /// <summary>
    /// Moves the selected category or member one place earlier within its own list.
    /// </summary>
    void MoveUpButtonClickEvent(object sender, EventArgs e)
    {
      TreeNode currNode = tvwTree.SelectedNode;
      if ( currNode == null || currNode.Tag == null ) return;
      if ( currNode.Tag is SyntaxCategory ) {
        SyntaxCategory category = (SyntaxCategory)currNode.Tag;
        int idx = m_Tree.Categories.IndexOf(category);
        if ( idx < 0 ) return;
        m_Tree.Categories.Remove(category);
        // Math.Max keeps the first item at index 0; for example, idx 0 gives Max(-1, 0) = 0, so
        // the item stays first.
        m_Tree.Categories.Insert(Math.Max(idx - 1, 0), category);
        RebuildTree();
        // Selects through category.TreeNode because RebuildTree replaced currNode with a new node.
        tvwTree.SelectedNode = category.TreeNode;
        return;
      }
      if ( currNode.Tag is SyntaxMember ) {
        SyntaxMember member = (SyntaxMember)currNode.Tag;
        foreach ( SyntaxCategory cat in m_Tree.Categories ) {
          if ( cat.Members.Contains(member) ) {
            int idx = cat.Members.IndexOf(member);
            if ( idx < 0 ) return;
            cat.Members.Remove(member);
            cat.Members.Insert(Math.Max(idx - 1, 0), member);
            RebuildTree();
            tvwTree.SelectedNode = member.TreeNode;
            return;
          }
        }
      }
    }

    /// <summary>
    /// The same as moving up, but one place later within the list.
    /// </summary>
    void MoveDownButtonClickEvent(object sender, EventArgs e)
    {
      TreeNode currNode = tvwTree.SelectedNode;
      if ( currNode == null || currNode.Tag == null ) return;
      if ( currNode.Tag is SyntaxCategory ) {
        SyntaxCategory category = (SyntaxCategory)currNode.Tag;
        int idx = m_Tree.Categories.IndexOf(category);
        if ( idx < 0 ) return;
        m_Tree.Categories.Remove(category);
        // Count is already one less after Remove. With 3 categories and the last at idx 2, the
        // count is 2 and Min(3, 2) = 2, so the item goes back to the end.
        m_Tree.Categories.Insert(Math.Min(idx + 1, m_Tree.Categories.Count), category);
        RebuildTree();
        tvwTree.SelectedNode = category.TreeNode;
        return;
      }
      if ( currNode.Tag is SyntaxMember ) {
        SyntaxMember member = (SyntaxMember)currNode.Tag;
        foreach ( SyntaxCategory cat in m_Tree.Categories ) {
          if ( cat.Members.Contains(member) ) {
            int idx = cat.Members.IndexOf(member);
            if ( idx < 0 ) return;
            cat.Members.Remove(member);
            cat.Members.Insert(Math.Min(idx + 1, cat.Members.Count), member);
            RebuildTree();
            tvwTree.SelectedNode = member.TreeNode;
            return;
          }
        }
      }
    }

    /// <summary>
    /// Sorts the category found by FindActiveCategory, which falls back to the last category when
    /// the selection is not inside one.
    /// </summary>
    void SortButton_Click(object sender, EventArgs e)
    {
      SyntaxCategory sc = FindActiveCategory();
      if ( sc == null ) return;
      sc.SortContent();
      RebuildTree();
    }

    /// <summary>
    /// Compiles the whole tree, writes a success or failure heading followed by the compiler log
    /// into the Build Log tab, and switches to that tab.
    /// </summary>
    void AttemptCompileButtonClickEvent(object sender, EventArgs e)
    {
      // With no tree, the Source tab shows its no-tree placeholder text instead.
      if ( m_Tree == null ) { // Show the source tab...
        tabFields.SelectedTab = tabSource;
        return;
      }
      string log = "";
      if ( CustomSyntaxCompiler.CompileSyntaxTree(m_Tree, true, ref log) ) {
        txtCompileLog.Text = "Source successfully compiled:\n" + log;
      } else {
        txtCompileLog.Text = "Source could not be compiled:\n" + log;
      }
      tabFields.SelectedTab = tabBuildLog;
    }

    /// <summary>
    /// Enables only Compile and Save As outside the Syntax Tree tab, so tree edits and file
    /// switching happen only there.
    /// </summary>
    void TabFieldsSelectedIndexChangedEvent(object sender, EventArgs e)
    {
      switch (tabFields.SelectedTab.Text) {
        case "Syntax Tree":
          btnAttemptCompile.Enabled = true;
          btnDeleteItem.Enabled = true;
          btnMoveDown.Enabled = true;
          btnMoveUp.Enabled = true;
          btnNewCategory.Enabled = true;
          btnNewTree.Enabled = true;
          btnOpen.Enabled = true;
          btnSave.Enabled = true;
          btnSaveAs.Enabled = true;
          break;

        case "Source":
        case "Build Log":
          btnAttemptCompile.Enabled = true;
          btnDeleteItem.Enabled = false;
          btnMoveDown.Enabled = false;
          btnMoveUp.Enabled = false;
          btnNewCategory.Enabled = false;
          btnNewTree.Enabled = false;
          btnOpen.Enabled = false;
          btnSave.Enabled = false;
          btnSaveAs.Enabled = true;
          break;
      }
      // The source is regenerated each time the Source tab is shown, so it always reflects the
      // current tree.
      if ( tabFields.SelectedTab == tabSource ) {
        txtTreeSource.Text = ( m_Tree == null ) ? "<source cannot be displayed, no tree loaded>" : m_Tree.DotNETSource();
      }
    }

    /// <summary>
    /// Refreshes the node's text from the edited item and marks the tree unsaved; only items
    /// implementing IActiveTreeItem count.
    /// </summary>
    void GridPropertiesPropertyValueChangedEvent(object s, PropertyValueChangedEventArgs e)
    {
      IActiveTreeItem item = gridProperties.SelectedObject as IActiveTreeItem;
      if ( item != null ) {
        item.UpdateTreeNode();
        m_Saved = false;
      }
    }

    /// <summary>
    /// Cancels each in-place label edit as it starts.
    /// </summary>
    void TreeViewBeforeLabelEditEvent(object sender, NodeLabelEditEventArgs e)
    {
      e.CancelEdit = true;
    }

    void TreeViewAfterLabelEditEvent(object sender, NodeLabelEditEventArgs e)
    {
      if ( e.Node.Tag == null ) return;
      // An empty or unchanged label is rejected, so the item keeps its name.
      if ( string.IsNullOrEmpty(e.Label) ) {
        e.CancelEdit = true;
        return;
      }
      IActiveTreeItem item = e.Node.Tag as IActiveTreeItem;
      if ( item != null ) item.Name = e.Label;
    }

    /// <summary>
    /// Clears the grid first, so a node whose Tag is not IXMLCapableData leaves the grid empty.
    /// </summary>
    void TreeViewAfterSelectEvent(object sender, TreeViewEventArgs e)
    {
      gridProperties.SelectedObject = null;
      IXMLCapableData ixml = e.Node.Tag as IXMLCapableData;
      if ( ixml != null ) {
        ixml.RegisterWithPropertyGrid(gridProperties);
        // Mono's grid raises PropertyValueChanged, and shows the other properties anew, only when
        // a property reads back the very text typed, and a signature reads back normalised, so
        // each property's own change notice runs the handler and shows the grid anew too.
        foreach ( PropertyDescriptor pd in TypeDescriptor.GetProperties(ixml) ) {
          // Removing before adding keeps one subscription per property even when the same node is
          // selected again.
          pd.RemoveValueChanged(ixml, GridItemValueChangedEvent);
          pd.AddValueChanged(ixml, GridItemValueChangedEvent);
        }
      }
    }

    /// <summary>
    /// Runs the property-changed handler (whose event argument it ignores), then repaints the grid
    /// so values re-read from the item appear.
    /// </summary>
    void GridItemValueChangedEvent(object sender, EventArgs e)
    {
      GridPropertiesPropertyValueChangedEvent(sender, null);
      gridProperties.Refresh();
    }
    #endregion ---------------------------------------------------------------------- FORM & BUTTON EVENTS

    /// <summary>
    /// Controls built by InitializeComponent.
    /// </summary>
    System.ComponentModel.IContainer components;
    System.Windows.Forms.TreeView tvwTree;
    System.Windows.Forms.GroupBox grpItemEditor;
    System.Windows.Forms.PropertyGrid gridProperties;
    System.Windows.Forms.ToolStrip tlbNavigation;
    System.Windows.Forms.ToolStripButton btnNewCategory;
    System.Windows.Forms.ToolStripButton btnDeleteItem;
    System.Windows.Forms.ToolStripButton btnMoveUp;
    System.Windows.Forms.ToolStripButton btnMoveDown;
    System.Windows.Forms.ToolStripSeparator ToolStripSeparator5;
    System.Windows.Forms.ToolStripSeparator ToolStripSeparator6;
    System.Windows.Forms.Label lblPath;
    System.Windows.Forms.ToolStripButton btnAttemptCompile;
    System.Windows.Forms.TabControl tabFields;
    System.Windows.Forms.TabPage tabTree;
    System.Windows.Forms.TabPage tabSource;
    System.Windows.Forms.Splitter Splitter1;
    System.Windows.Forms.ToolStripSeparator ToolStripSeparator7;
    System.Windows.Forms.TabPage tabBuildLog;
    System.Windows.Forms.TextBox txtTreeSource;
    System.Windows.Forms.TextBox txtCompileLog;
    System.Windows.Forms.ToolStripButton btnNewTree;
    System.Windows.Forms.ToolStripButton btnOpen;
    System.Windows.Forms.ToolStripButton btnSave;
    System.Windows.Forms.ToolStripButton btnSaveAs;
    System.Windows.Forms.ToolStripButton btnNewMember;
    System.Windows.Forms.ImageList imgSyntaxTree;
    System.Windows.Forms.ToolStripButton SortButton;

    /// <summary>
    /// Disposing the components container also releases the image list, which was created with it.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if ( disposing && (components != null) ) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds and lays out the controls from resources and wires the form's event handlers.
    /// GridItemValueChangedEvent is the exception; it is attached per property when a node is
    /// selected. Tab captions come from resources and must match the case labels used by the tab
    /// and Save As handlers.
    /// </summary>
    void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyntaxTreeEditor));
      this.tvwTree = new System.Windows.Forms.TreeView();
      this.imgSyntaxTree = new System.Windows.Forms.ImageList(this.components);
      this.grpItemEditor = new System.Windows.Forms.GroupBox();
      this.gridProperties = new System.Windows.Forms.PropertyGrid();
      this.tlbNavigation = new System.Windows.Forms.ToolStrip();
      this.btnNewTree = new System.Windows.Forms.ToolStripButton();
      this.btnOpen = new System.Windows.Forms.ToolStripButton();
      this.btnSave = new System.Windows.Forms.ToolStripButton();
      this.btnSaveAs = new System.Windows.Forms.ToolStripButton();
      this.ToolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
      this.btnNewCategory = new System.Windows.Forms.ToolStripButton();
      this.btnNewMember = new System.Windows.Forms.ToolStripButton();
      this.btnDeleteItem = new System.Windows.Forms.ToolStripButton();
      this.ToolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
      this.btnMoveUp = new System.Windows.Forms.ToolStripButton();
      this.btnMoveDown = new System.Windows.Forms.ToolStripButton();
      this.SortButton = new System.Windows.Forms.ToolStripButton();
      this.ToolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
      this.btnAttemptCompile = new System.Windows.Forms.ToolStripButton();
      this.lblPath = new System.Windows.Forms.Label();
      this.tabFields = new System.Windows.Forms.TabControl();
      this.tabTree = new System.Windows.Forms.TabPage();
      this.Splitter1 = new System.Windows.Forms.Splitter();
      this.tabSource = new System.Windows.Forms.TabPage();
      this.txtTreeSource = new System.Windows.Forms.TextBox();
      this.tabBuildLog = new System.Windows.Forms.TabPage();
      this.txtCompileLog = new System.Windows.Forms.TextBox();
      this.grpItemEditor.SuspendLayout();
      this.tlbNavigation.SuspendLayout();
      this.tabFields.SuspendLayout();
      this.tabTree.SuspendLayout();
      this.tabSource.SuspendLayout();
      this.tabBuildLog.SuspendLayout();
      this.SuspendLayout();
      // 
      // tvwTree
      // 
      resources.ApplyResources(this.tvwTree, "tvwTree");
      this.tvwTree.ImageList = this.imgSyntaxTree;
      this.tvwTree.LabelEdit = true;
      this.tvwTree.Name = "tvwTree";
      this.tvwTree.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.TreeViewBeforeLabelEditEvent);
      this.tvwTree.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.TreeViewAfterLabelEditEvent);
      this.tvwTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TreeViewAfterSelectEvent);
      // 
      // imgSyntaxTree
      // 
      this.imgSyntaxTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgSyntaxTree.ImageStream")));
      this.imgSyntaxTree.TransparentColor = System.Drawing.Color.Transparent;
      this.imgSyntaxTree.Images.SetKeyName(0, "NullItem.png");
      this.imgSyntaxTree.Images.SetKeyName(1, "ClosedCategory.png");
      this.imgSyntaxTree.Images.SetKeyName(2, "OpenCategory.png");
      this.imgSyntaxTree.Images.SetKeyName(3, "Member_32bit.png");
      // 
      // grpItemEditor
      // 
      this.grpItemEditor.Controls.Add(this.gridProperties);
      resources.ApplyResources(this.grpItemEditor, "grpItemEditor");
      this.grpItemEditor.Name = "grpItemEditor";
      this.grpItemEditor.TabStop = false;
      // 
      // gridProperties
      // 
      this.gridProperties.BackColor = System.Drawing.SystemColors.Window;
      resources.ApplyResources(this.gridProperties, "gridProperties");
      this.gridProperties.Name = "gridProperties";
      this.gridProperties.ToolbarVisible = false;
      this.gridProperties.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.GridPropertiesPropertyValueChangedEvent);
      // 
      // tlbNavigation
      // 
      this.tlbNavigation.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.tlbNavigation.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnNewTree,
            this.btnOpen,
            this.btnSave,
            this.btnSaveAs,
            this.ToolStripSeparator7,
            this.btnNewCategory,
            this.btnNewMember,
            this.btnDeleteItem,
            this.ToolStripSeparator5,
            this.btnMoveUp,
            this.btnMoveDown,
            this.SortButton,
            this.ToolStripSeparator6,
            this.btnAttemptCompile});
      resources.ApplyResources(this.tlbNavigation, "tlbNavigation");
      this.tlbNavigation.Name = "tlbNavigation";
      this.tlbNavigation.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
      // 
      // btnNewTree
      // 
      this.btnNewTree.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.btnNewTree, "btnNewTree");
      this.btnNewTree.Name = "btnNewTree";
      this.btnNewTree.Click += new System.EventHandler(this.NewTreeButtonClickEvent);
      // 
      // btnOpen
      // 
      this.btnOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.btnOpen, "btnOpen");
      this.btnOpen.Name = "btnOpen";
      this.btnOpen.Click += new System.EventHandler(this.OpenButtonClickEvent);
      // 
      // btnSave
      // 
      this.btnSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.btnSave, "btnSave");
      this.btnSave.Name = "btnSave";
      this.btnSave.Click += new System.EventHandler(this.SaveButtonClickEvent);
      // 
      // btnSaveAs
      // 
      this.btnSaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.btnSaveAs, "btnSaveAs");
      this.btnSaveAs.Name = "btnSaveAs";
      this.btnSaveAs.Click += new System.EventHandler(this.SaveAsButtonClickEvent);
      // 
      // ToolStripSeparator7
      // 
      this.ToolStripSeparator7.Name = "ToolStripSeparator7";
      resources.ApplyResources(this.ToolStripSeparator7, "ToolStripSeparator7");
      // 
      // btnNewCategory
      // 
      this.btnNewCategory.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.btnNewCategory, "btnNewCategory");
      this.btnNewCategory.Name = "btnNewCategory";
      this.btnNewCategory.Click += new System.EventHandler(this.NewCategoryButtonClickEvent);
      // 
      // btnNewMember
      // 
      this.btnNewMember.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.btnNewMember, "btnNewMember");
      this.btnNewMember.Name = "btnNewMember";
      this.btnNewMember.Click += new System.EventHandler(this.NewMemberClickEvent);
      // 
      // btnDeleteItem
      // 
      this.btnDeleteItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.btnDeleteItem, "btnDeleteItem");
      this.btnDeleteItem.Name = "btnDeleteItem";
      this.btnDeleteItem.Click += new System.EventHandler(this.DeleteItemClickEvent);
      // 
      // ToolStripSeparator5
      // 
      this.ToolStripSeparator5.Name = "ToolStripSeparator5";
      resources.ApplyResources(this.ToolStripSeparator5, "ToolStripSeparator5");
      // 
      // btnMoveUp
      // 
      this.btnMoveUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.btnMoveUp, "btnMoveUp");
      this.btnMoveUp.Name = "btnMoveUp";
      this.btnMoveUp.Click += new System.EventHandler(this.MoveUpButtonClickEvent);
      // 
      // btnMoveDown
      // 
      this.btnMoveDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.btnMoveDown, "btnMoveDown");
      this.btnMoveDown.Name = "btnMoveDown";
      this.btnMoveDown.Click += new System.EventHandler(this.MoveDownButtonClickEvent);
      // 
      // SortButton
      // 
      this.SortButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      resources.ApplyResources(this.SortButton, "SortButton");
      this.SortButton.Name = "SortButton";
      this.SortButton.Click += new System.EventHandler(this.SortButton_Click);
      // 
      // ToolStripSeparator6
      // 
      this.ToolStripSeparator6.Name = "ToolStripSeparator6";
      resources.ApplyResources(this.ToolStripSeparator6, "ToolStripSeparator6");
      // 
      // btnAttemptCompile
      // 
      this.btnAttemptCompile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.btnAttemptCompile, "btnAttemptCompile");
      this.btnAttemptCompile.Name = "btnAttemptCompile";
      this.btnAttemptCompile.Click += new System.EventHandler(this.AttemptCompileButtonClickEvent);
      // 
      // lblPath
      // 
      resources.ApplyResources(this.lblPath, "lblPath");
      this.lblPath.ForeColor = System.Drawing.SystemColors.ControlDark;
      this.lblPath.Name = "lblPath";
      // 
      // tabFields
      // 
      this.tabFields.Controls.Add(this.tabTree);
      this.tabFields.Controls.Add(this.tabSource);
      this.tabFields.Controls.Add(this.tabBuildLog);
      resources.ApplyResources(this.tabFields, "tabFields");
      this.tabFields.Name = "tabFields";
      this.tabFields.SelectedIndex = 0;
      this.tabFields.SelectedIndexChanged += new System.EventHandler(this.TabFieldsSelectedIndexChangedEvent);
      // 
      // tabTree
      // 
      this.tabTree.Controls.Add(this.tvwTree);
      this.tabTree.Controls.Add(this.Splitter1);
      this.tabTree.Controls.Add(this.grpItemEditor);
      resources.ApplyResources(this.tabTree, "tabTree");
      this.tabTree.Name = "tabTree";
      this.tabTree.UseVisualStyleBackColor = true;
      // 
      // Splitter1
      // 
      resources.ApplyResources(this.Splitter1, "Splitter1");
      this.Splitter1.Name = "Splitter1";
      this.Splitter1.TabStop = false;
      // 
      // tabSource
      // 
      this.tabSource.Controls.Add(this.txtTreeSource);
      resources.ApplyResources(this.tabSource, "tabSource");
      this.tabSource.Name = "tabSource";
      this.tabSource.UseVisualStyleBackColor = true;
      // 
      // txtTreeSource
      // 
      this.txtTreeSource.BackColor = System.Drawing.SystemColors.Window;
      resources.ApplyResources(this.txtTreeSource, "txtTreeSource");
      this.txtTreeSource.Name = "txtTreeSource";
      this.txtTreeSource.ReadOnly = true;
      // 
      // tabBuildLog
      // 
      this.tabBuildLog.Controls.Add(this.txtCompileLog);
      resources.ApplyResources(this.tabBuildLog, "tabBuildLog");
      this.tabBuildLog.Name = "tabBuildLog";
      this.tabBuildLog.UseVisualStyleBackColor = true;
      // 
      // txtCompileLog
      // 
      resources.ApplyResources(this.txtCompileLog, "txtCompileLog");
      this.txtCompileLog.Name = "txtCompileLog";
      this.txtCompileLog.ReadOnly = true;
      // 
      // SyntaxTreeEditor
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tabFields);
      this.Controls.Add(this.lblPath);
      this.Controls.Add(this.tlbNavigation);
      this.Name = "SyntaxTreeEditor";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormClosingEvent);
      this.grpItemEditor.ResumeLayout(false);
      this.tlbNavigation.ResumeLayout(false);
      this.tlbNavigation.PerformLayout();
      this.tabFields.ResumeLayout(false);
      this.tabTree.ResumeLayout(false);
      this.tabSource.ResumeLayout(false);
      this.tabSource.PerformLayout();
      this.tabBuildLog.ResumeLayout(false);
      this.tabBuildLog.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

}
}
