/*
 * Loads syntax trees at construction and later exposes them to a parser's code completion. The
 * constructor first adds the core tree, then every readable "*.syntaxml" file in the plug-in's
 * resource folder, sorting and instantiating each tree. IncludeAllTrees then wraps the instances
 * in a reflection repository and hands it to a parser, so it can be called repeatedly on the same
 * loaded list.
 */
using System.Collections.Generic;
using QWhale.Syntax;






namespace Syntax
{
  class ScriptSyntaxServer
  {

    #region Members

    public List<SyntaxTree> m_Trees = new List<SyntaxTree>();

    public int TreeCount { get { return m_Trees.Count; } }

    #endregion



    public ScriptSyntaxServer()
    {
      LoadAllTrees();
    }



    #region Loading

    private void LoadAllTrees()
    {
      XMLLog log = new XMLLog();

      // Core Tree
      SyntaxTree CoreTree = SyntaxTree.CreateCoreTree(log);
      if (CoreTree != null)
      {
        CoreTree.SortContent();
        m_Trees.Add(CoreTree);
      }

      // Custom Trees
      System.IO.DirectoryInfo Folder = EditScriptPlugIn.ResourceFolder;
      if (Folder.Exists)
        foreach (System.IO.FileInfo file in Folder.GetFiles("*.syntaxml"))
        {
          SyntaxTree tree = SyntaxTree.Read(file.FullName, log);
          if (tree != null)
          {
            tree.SortContent();
            m_Trees.Add(tree);
          }
        }


      // Instantiate trees
      foreach (SyntaxTree tree in m_Trees)
      {
        tree.InstantiateInstance();
      }
    }





    public int IncludeAllTrees(SyntaxParser parser)
    {

      // With no trees the parser's CompletionRepository is left untouched and 0 is returned.
      if (TreeCount == 0) return 0;
      QWhale.Syntax.CodeCompletion.ReflectionRepository repository
        = new QWhale.Syntax.CodeCompletion.ReflectionRepository(false, parser.SyntaxTree);

      int index = 0;
      foreach (SyntaxTree tree in m_Trees)
      {
        // A tree whose instance failed during loading gets one more try here; if it still has no
        // instance it is skipped and not counted, so the result can be lower than TreeCount.
        if (tree.Instance == null) tree.InstantiateInstance();
        if (tree.Instance != null)
        {
          repository.RegisterObject(tree.Name, tree.Instance);
          ++index;
        }
      }
      parser.CompletionRepository = repository;
      return index;
    }
    #endregion
  }
}
