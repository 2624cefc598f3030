/*
 * Helpers for building and reading XML trees. They report failure by returning null and, when a
 * log is supplied, by recording an Error entry in it. The shorter overloads pass a null log, so
 * their failures are not recorded.
 */
using System.Xml;

namespace Syntax
{
  static class XML_Util
  {
    public static XmlElement AppendNode(XmlNode baseNode, string childName)
    {
      return AppendNode(baseNode, childName, null);
    }

    public static XmlElement AppendNode(XmlNode baseNode, string childName, string text)
    {
      return AppendNode(baseNode, childName, text, null);
    }

    public static XmlElement AppendNode(XmlNode baseNode, string childName, string text, XMLLog log)
    {
      // The child is created by the base node's owner document, so a base node whose OwnerDocument
      // is null cannot receive children here.
      XmlDocument doc = (baseNode == null) ? null : baseNode.OwnerDocument;
      XmlElement cNode = (doc == null) ? null : doc.CreateElement(childName);
      if (baseNode == null || doc == null || cNode == null)
      {
        if (log != null)
        {
          if (baseNode == null) log.AddEntry("XML_Util", "AppendNode() failed because BaseNode is not an instance of an object", XMLLogEntryType.Error);
          else if (doc == null) log.AddEntry("XML_Util", "AppendNode() failed because BaseNode.OwnerDocument() is null", XMLLogEntryType.Error);
          else if (cNode == null) log.AddEntry("XML_Util", "AppendNode() failed because no childcode could be created", XMLLogEntryType.Error);
        }
        return null;
      }
      // Null or empty text leaves the new element without inner text.
      if (!string.IsNullOrEmpty(text)) cNode.InnerText = text;
      baseNode.AppendChild(cNode);
      return cNode;
    }

    public static XmlNode GetNode(XmlNode baseNode, string name)
    {
      return GetNode(baseNode, name, null);
    }

    public static XmlNode GetNode(XmlNode baseNode, string name, XMLLog log)
    {
      // SelectSingleNode takes an XPath expression, so a plain name matches the first child
      // element with that name under the base node.
      XmlNode rc = (baseNode == null) ? null : baseNode.SelectSingleNode(name);
      if (baseNode == null || rc == null)
      {
        if (log != null)
        {
          if (baseNode == null) log.AddEntry("XML_Util", "GetNode() failed because BaseNode is not an instance of an object", XMLLogEntryType.Error);
          else if (rc == null) log.AddEntry("XML_Util", string.Format("GetNode() failed because no childcode with the name {0} could be found", name), XMLLogEntryType.Error);
        }
        return null;
      }
      return rc;
    }
  }
}
