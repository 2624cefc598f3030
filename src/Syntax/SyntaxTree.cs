using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System;
using System.Text;
using System.Reflection;
using Rhino.Runtime;
using Rhino;
using Microsoft.Win32;

namespace Syntax
{
  /// <summary>Every RhinoScript drives a syntax tree with all the known script methods and syntax
  /// rules. This class is the root node of syntax tree.</summary>
  class SyntaxTree : ActiveTreeItem, IXMLCapableData
  {
    [Browsable(false)]
    public List<SyntaxCategory> Categories
    {
      get { return m_Categories; }
    }

    /// <returns> Gets a list of all the method for this syntax tree illustrated as
    /// a one dimensional list (as opposed to the categorized method tree structure).
    /// </returns>
    [Browsable(false)]
    public List<SyntaxMember> Members
    {
      get
      {
        // Builds a new flat list on every call, in category order, so adding to or removing from
        // the result never changes the tree.
        var rc = new List<SyntaxMember>();
        foreach (SyntaxCategory cat in m_Categories)
        {
          rc.AddRange(cat.Members);
        }
        return rc;
      }
    }

    /// <returns> If this syntax tree has been loaded, this object contains the
    /// instance of the FOUC dll. </returns>
    [Browsable(false)]
    public object Instance
    {
      get { return m_Instance; }
    }

    /// <returns>True if the method library has been compiled and is ready. </returns>
    [Browsable(false)]
    public bool IsInstance
    {
      get { return m_Instance != null; }
    }

    /// <returns> Name of the root syntax tree. Exge VBS, Rhino or FlamingoNXG. </returns>
    [Description("Name of this method library definition")]
    [Category("Properties")]
    public override string Name
    {
      get { return m_Name; }
      set { m_Name = value; }
    }

    /// <returns> The version of the root tree. If -1, no version is defined. </returns>
    [Description("Version code for this method library definition")]
    [Category("Properties")]
    public int Version
    {
      get { return m_Version; }
      set { m_Version = value; }
    }

    /// <summary>A purely VBScript Xml tree that marks the full path of a dll
    /// or *.syntaxml file that contains the full member tree.</summary>
    [Browsable(false)]
    public string Path
    {
      get { return m_Path; }
      set { m_Path = value; }
    }

    /// <returns>Absolute path name to a potential helpfile. </returns>
    [Description("Specify an absolute path to a helpfile if you know it.")]
    [Category("Properties")]
    public string HelpFilePath
    {
      get { return m_HelpFilePath; }
      set
      {
        // Null is stored as an empty string so IsHelpFileSpecified and Write can read Length
        // without a null check.
        if (value == null) value = "";
        m_HelpFilePath = value;
      }
    }

    /// <returns>Name of the registry key to containing the absolute path of a helpfile. </returns>
    [Description(
       "Specify an absolute path to a registry key containing the absolute path of the helpfile. " + 
       "If you specify the registry key you must also specify the value name.")]
    [Category("Properties")]
    public string HelpFileRegKey
    {
      get { return m_HelpFileRegKey; }
      set
      {
        if (value == null) value = "";
        m_HelpFileRegKey = value;
      }
    }

    /// <returns>Name of the registry value containing the absolute path of a helpfile. </returns>
    [Description(
      "Specify an absolute path to a registry key containing the absolute path of the helpfile. " +
      "If you specify the registry key you must also specify the value name.")]
    [Category("Properties")]
    public string HelpFileRegValue
    {
      get { return m_HelpFileRegValue; }
      set
      {
        if (value == null) value = "";
        m_HelpFileRegValue = value;
      }
    }

    /// <summary>True if either the helpfile absolute path OR registry reference has been set.</summary>
    public bool IsHelpFileSpecified
    {
      get
      {
        // A set absolute path counts even when the file does not exist; ParseHelpFilePath does the
        // existence check.
        if (m_HelpFilePath.Length > 0) return true;
        if (m_HelpFileRegKey.Length > 0 && m_HelpFileRegValue.Length > 0) return true;
        return false;
      }
    }

    /// <summary>Searches for a help file in either the filepath or registry key.
    /// If found, the absolute path to the file is returned.</summary>
    public string ParseHelpFilePath()
    {
      try
      {
        // When an absolute path is set, the registry is never consulted, even if that file is
        // missing.
        if (!String.IsNullOrEmpty(m_HelpFilePath)) // attempt to locate help file 
        { if (File.Exists(m_HelpFilePath)) return m_HelpFilePath; }
        else if (!String.IsNullOrEmpty(m_HelpFileRegKey) && !String.IsNullOrEmpty(m_HelpFileRegValue))
        {
          // Registry.GetValue returns null when the key or value is absent, and the "as string"
          // cast yields null for non-string values.
          string fname = Registry.GetValue(m_HelpFileRegKey, m_HelpFileRegValue, null) as string;
          if (fname != null && File.Exists(fname)) return fname;
        }
      }
      catch (Exception ex)
      {
        // Any failure, such as a malformed key root or denied registry access, is reported and
        // treated as "not found".
        HostUtils.ExceptionReport(ex);
      }
      return null;
    }

    public void SortContent()
    {
      // Members inside each category are sorted first, so this runs even when there are fewer than
      // two categories.
      foreach (SyntaxCategory cat in m_Categories) cat.SortContent();

      if (m_Categories.Count < 2) return;

      var names = new string[m_Categories.Count];
      for (int i=0; i<m_Categories.Count; i++) names[i] = m_Categories[i].Name;

      var categories = m_Categories.ToArray();
      // Sorts the category array by the parallel name array, so categories end up ordered by name.
      // The original list is only replaced after the sort finishes.
      Array.Sort(names, categories);
      m_Categories.Clear();
      m_Categories.AddRange(categories);
    }

    /// <summary>Gets the absolute path to the compile location of this tree.</summary>
    public string CompilePath
    {
      get
      {
        // With no Path the tree has no compile location, and callers get null instead of a temp
        // file name.
        string fname = System.IO.Path.GetFileNameWithoutExtension(m_Path);
        if (String.IsNullOrEmpty(fname)) return null;
        // The Rhino version is appended so each Rhino version gets its own dll. For example, a
        // Path ending "Foo.syntaxml" maps to "Foo" + version + ".dll" in the temp folder.
        fname += RhinoApp.ExeVersion.ToString();
        return System.IO.Path.Combine(System.IO.Path.GetTempPath(), fname + ".dll");
      }
    }

    /// <summary>Compiles and/or instantiates the FOUC dll.</summary>
    public bool InstantiateInstance()
    {
      // Leaves m_Instance null on failure, so IsInstance reports false afterwards.
      m_Instance = CustomSyntaxCompiler.LoadOrCompileShellObject(this);
      return (m_Instance != null);
    }

    public override bool AppendToList(List<string> iList)
    {
      bool rc = true;
      foreach (SyntaxCategory cat in m_Categories)
        rc &= cat.AppendToList(iList);
      return rc;
    }

    protected override TreeNode CreateTreeViewNode()
    {
      var node = new TreeNode(Name, 1, 1);
      node.Tag = this;

      foreach (SyntaxCategory cat in m_Categories)
        cat.AppendToNode(node);

      return node;
    }

    public override string ToolTipDescription { get { return String.Format("Syntax Tree for {0}", Name); } }

    /// <summary>
    /// Fields are assigned as they are read, so a failed read can leave this tree partly filled,
    /// with some categories already added.
    /// </summary>
    public bool Read(XmlNode xNode, XMLLog Log)
    {
      XmlNode pNode = XML_Util.GetNode(xNode, "properties", Log);
      if (pNode == null) return false;
      XmlNode nodeOfInterest = XML_Util.GetNode(pNode, "name", Log);
      if (nodeOfInterest == null) return false;
      string test = nodeOfInterest.InnerText;
      if (String.IsNullOrEmpty(test))
      {
        Log.AddEntry("IntellisenseTree", "Property.Name data is invalid", XMLLogEntryType.Error);
        return false;
      }
      m_Name = test;
      nodeOfInterest = XML_Util.GetNode(pNode, "version", Log);
      if (nodeOfInterest == null) return false;
      test = nodeOfInterest.InnerText;
      if (String.IsNullOrEmpty(test))
      {
        Log.AddEntry("IntellisenseTree", "Property.Version data is invalid", XMLLogEntryType.Error);
        return false;
      }
      // Convert.ToInt32 throws on non-numeric text instead of logging and returning false.
      m_Version = Convert.ToInt32(test);

      // Read helpfile information
      nodeOfInterest = XML_Util.GetNode(pNode, "helpfile_absolutepath");
      HelpFilePath = (nodeOfInterest == null) ? "" : nodeOfInterest.InnerText;
      nodeOfInterest = XML_Util.GetNode(pNode, "helpfile_registrykey");
      HelpFileRegKey = (nodeOfInterest == null) ? "" : nodeOfInterest.InnerText;
      nodeOfInterest = XML_Util.GetNode(pNode, "helpfile_registryvalue");
      HelpFileRegValue = (nodeOfInterest == null) ? "" : nodeOfInterest.InnerText;

      // Read Categories
      XmlNodeList catNodeList = xNode.SelectNodes("category");
      // An empty tree is rejected: at least one category must be present and every category must
      // read successfully.
      if (catNodeList == null || catNodeList.Count==0)
      {
        Log.AddEntry("IntellisenseTree", "No category nodes found", XMLLogEntryType.Error);
        return false;
      }
      foreach (XmlNode catNode in catNodeList)
      {
        var catReader = new SyntaxCategory(this);
        if (catReader.Read(catNode, Log))
          m_Categories.Add(catReader);
        else
          return false;
      }
      return true;
    }

    public bool Write(XmlNode xNode, XMLLog Log)
    {
      XmlElement pNode = XML_Util.AppendNode(xNode, "properties", null, Log);
      if (pNode == null) return false;

      XmlElement xTest = XML_Util.AppendNode(pNode, "name", this.Name, Log);
      if (xTest == null) return false;
      xTest = XML_Util.AppendNode(pNode, "version", string.Format("{0}", this.Version), Log);
      if (xTest == null) return false;

      // Optional helpfile information
      if (m_HelpFilePath.Length > 0)
        if (XML_Util.AppendNode(pNode, "helpfile_absolutepath", m_HelpFilePath, Log) == null) return false;
      if (m_HelpFileRegKey.Length > 0)
        if (XML_Util.AppendNode(pNode, "helpfile_registrykey", m_HelpFileRegKey, Log) == null) return false;
      if (m_HelpFileRegValue.Length > 0)
        if (XML_Util.AppendNode(pNode, "helpfile_registryvalue", m_HelpFileRegValue, Log) == null) return false;

      bool rc = true;
      foreach (SyntaxCategory cat in m_Categories)
      {
        // Categories are written as siblings of "properties", which is where Read looks for them
        // with SelectNodes("category").
        XmlElement catNode = XML_Util.AppendNode(xNode, "category");
        if (!cat.Write(catNode, Log))
          rc = false;
      }
      return rc;
    }

    /// <summary>Creates the core tree from the embedded *.mtml file in the syntax editor dll.</summary>
    /// <param name="log">log file to copy error messages to.</param>
    public static SyntaxTree CreateCoreTree(XMLLog log)
    {
      Assembly lib = Assembly.GetExecutingAssembly();
      string[] resNames = lib.GetManifestResourceNames();
      if (resNames == null) return null;
      string resName = null;
      for (int i = 0; i < resNames.Length; i++)
      {
        // Takes the first resource whose name ends with this file name, ignoring case, so the
        // namespace prefix added to the name does not matter.
        if (resNames[i].EndsWith("RhinoScript.syntaxml", StringComparison.InvariantCultureIgnoreCase))
        {
          resName = resNames[i];
          break;
        }
      }
      if (String.IsNullOrEmpty(resName)) return null;
      Stream s = lib.GetManifestResourceStream(resName);
      if (s == null) return null;
      var sr = new StreamReader(s);
      string vmtml = sr.ReadToEnd();
      sr.Close();
      var stream = new StringReader(vmtml);
      var doc = new XmlDocument();
      doc.Load(stream);
      stream.Close();
      XmlNode node = doc.SelectSingleNode("syntaxtree");
      if (node == null)
      {
        log.AddEntry("SyntaxTree", "No syntax trees defined in the xml stream", XMLLogEntryType.Error);
        return null;
      }
      var tree = new SyntaxTree();
      if (tree.Read(node, log))
      {
        // Path points next to the assembly even though the content came from the embedded
        // resource; CompilePath uses only its file name.
        string core = System.IO.Path.GetDirectoryName(lib.Location);
        tree.Path = core + System.IO.Path.DirectorySeparatorChar + "RhinoScript.syntaxml";
        return tree;
      }
      return null;
    }

    /// <summary>Reads a tree from a *.syntaxml file.</summary>
    /// <param name="filePath">Absolute path to a *.mtml file.</param>
    /// <param name="iLog">log file to copy error messages to.</param>
    public static SyntaxTree Read(string filePath, XMLLog iLog)
    {
      var doc = new XmlDocument();
      // A null resolver means external DTDs and entities referenced by the file are not fetched.
      doc.XmlResolver = null;
      // Load throws on a missing file or malformed XML; only structural problems are logged and
      // returned as null.
      doc.Load(filePath);
      XmlNode tree = doc.SelectSingleNode("syntaxtree");
      if (tree == null)
      {
        iLog.AddEntry("SyntaxTree", "No syntax trees defined in the xml stream", XMLLogEntryType.Error);
        return null;
      }
      var rc = new SyntaxTree();
      if (rc.Read(tree, iLog))
      {
        rc.Path = filePath;
        return rc;
      }
      return null;
    }

    /// <summary>Writes a version tree to a *.syntaxml file.</summary>
    /// <param name="iTree">an instance of a version tree.</param>
    /// <param name="iPath">destination path.</param>
    /// <param name="iLog">log file to copy error messages to.</param>
    public static bool Write(string iPath, SyntaxTree iTree, XMLLog iLog)
    {
      var doc = new XmlDocument();
      XmlElement eTree = doc.CreateElement("syntaxtree");
      // The root element is only attached to the document when the whole tree writes successfully,
      // so nothing is saved after a failed write.
      if (iTree.Write(eTree, iLog))
        doc.AppendChild(eTree);
      else
        return false;
      doc.Save(iPath);
      return true;
    }

    protected string DotNETSourceIncludes()
    {
      var ghosts = new List<string>();
      foreach (SyntaxMember member in this.Members)
        member.AppendGhostClasses(ghosts);
      for (int i = 0; i < ghosts.Count; i++)
      { // Drop intended base class dependency
        // Only the first ghost name matching the tree's own class name is removed, because the
        // generated source declares that class itself.
        if (ghosts[i].Equals(Name, StringComparison.InvariantCultureIgnoreCase))
        {
          ghosts.RemoveAt(i);
          break;
        }
      }
      if (ghosts.Count == 0) return "'*.syntaxml file contains no special classes...\n";
      string rc = "#Region \"Ghost classes\"\n";
      foreach (string ghost in ghosts)
      {
        // Names of one character or less get no stub class.
        if(ghost.Length>1)
          rc += String.Format("\tPublic Class {0} : End Class\n", ghost);
      }
      return rc + "#End Region\n\n";
    }

    /// <summary>
    /// Generates the VB source and also writes it beside CompilePath with a .vb extension. If Path
    /// is unset, CompilePath is null and no file is written.
    /// </summary>
    public string DotNETSource()
    {
      //Created a string that with contain all the syntax for the feature.
      var script = new StringBuilder();
      
      //A default header format will be used for every file generated
      script.AppendLine("'Runtime compile code generated by code copyrighted by Robert TelteRa & Associates");
      script.AppendLine("Option Strict On");
      script.AppendLine("Option Explicit On");
      script.AppendLine();
      script.AppendLine("Imports System");
      script.AppendLine("Imports Microsoft.VisualBasic");
      script.Append(this.DotNETSourceIncludes());
      script.AppendLine();

      // Start the class
      script.AppendLine("Public Class " + this.m_Name);
      foreach (SyntaxMember member in this.Members)
      {
        script.AppendLine();
        script.Append(member.VBDotNETMethodCode());
        script.AppendLine();
      }
      // End the class
      script.AppendLine("End Class");
      // Write a file, beside the compiled library of a tree that has a path
      if (CompilePath != null)
      {
        var file = new StreamWriter(System.IO.Path.ChangeExtension(CompilePath, ".vb"));
        file.Write(script.ToString());
        file.Close();
      }
      return script.ToString();
    }

    public void RegisterWithPropertyGrid(PropertyGrid grid)
    {
      grid.SelectedObject = this;
    }

    protected List<SyntaxCategory> m_Categories = new List<SyntaxCategory>();
    protected object m_Instance = null;
    protected string m_Name;
    protected int m_Version = -1;
    protected string m_Path;
    protected string m_HelpFilePath = "";
    protected string m_HelpFileRegKey = "";
    protected string m_HelpFileRegValue = "";
  }
}
