/*
 * Describes the type of a script parameter or return value as a VariantType plus an array flag,
 * with a free-form type name kept for UserDefinedType. Text comes in through the TypeName setter
 * or ParseSignature, which both map names through ParseTypeName. The TypeName getter maps the enum
 * back to a display name. The category and refresh attributes let a property grid edit Type,
 * TypeName and IsArray together.
 */
using System.ComponentModel;
using System;
using Microsoft.VisualBasic;

namespace Syntax
{
  class COM_Variable
  {
    /// <summary>
    /// Only the IsArray property writes this; ParseSignature sets it from whether "()" appears in
    /// the signature.
    /// </summary>
    protected bool m_Array;
    /// <summary>
    /// Starts as Null, which TypeName displays as "Null".
    /// </summary>
    protected VariantType m_Type = VariantType.Null;
    /// <summary>
    /// Used only while m_Type is UserDefinedType; the TypeName setter and ParseSignature clear it
    /// whenever the parsed type is a known one.
    /// </summary>
    protected string m_CustomTypeName = "";

    public COM_Variable()
    {
    }

    public COM_Variable(VariantType nType)
    {
      m_Type = nType;
    }

    /// <summary>
    /// The name is stored unparsed, so even a known name such as "Double" stays UserDefinedType
    /// until the TypeName getter reparses it.
    /// </summary>
    public COM_Variable(string nName)
    {
      m_Type = VariantType.UserDefinedType;
      m_CustomTypeName = nName;
    }

    [Description("Parameter variant type")]
    [Category("Signature")]
    [RefreshProperties(RefreshProperties.All)]
    public VariantType Type
    {
      get { return m_Type; }
      set { m_Type = value; }
    }

    [Description("If the Type flag is custom, a custom type name")]
    [Category("Signature")]
    [RefreshProperties(RefreshProperties.All)]
    public string TypeName
    {
      get
      {
        // Reading can change state: a custom name that now parses to a known type, say "int",
        // switches m_Type to Integer and clears the name, so the getter returns "Integer".
        if (m_Type == VariantType.UserDefinedType)
        {
          VariantType newType = ParseTypeName(m_CustomTypeName);
          if (newType != VariantType.UserDefinedType)
          {
            m_Type = newType;
            m_CustomTypeName = "";
          }
          else return m_CustomTypeName;
        }

        switch (m_Type)
        {
          case VariantType.Boolean:       return "Boolean";
          case VariantType.Byte:          return "Byte";
          case VariantType.Short:         return "Short";
          case VariantType.Integer:       return "Integer";
          case VariantType.Long:          return "Long";
          case VariantType.Decimal:       return "Decimal";
          case VariantType.Double:        return "Double";
          case VariantType.Single:        return "Single";
          case VariantType.Currency:      return "Currency";
          case VariantType.Date:          return "Date";
          // Char shares the "String" label and DataObject shares "Object"; enum values with no
          // case here, such as Variant, fall through to "unspecified".
          case VariantType.String:
          case VariantType.Char:          return "String";
          case VariantType.Array:         return "Array";
          case VariantType.Object:
          case VariantType.DataObject:    return "Object";
          case VariantType.Error:         return "Err";
          case VariantType.Null:          return "Null";
          case VariantType.Empty:         return "Empty";
        }
        return "unspecified";
      }
      set
      {
        // Null or empty text resets to the Null type instead of storing a custom name.
        if (value == null) value = "";
        if (value.Length == 0)
        {
          m_Type = VariantType.Null;
          m_CustomTypeName = "";
          return;
        }

        // Known names are normalized, e.g. "Int32" becomes Integer and reads back as "Integer";
        // any other text is kept verbatim as the custom name.
        VariantType ntype = ParseTypeName(value);
        if (ntype == VariantType.UserDefinedType)
        {
          m_Type = VariantType.UserDefinedType;
          m_CustomTypeName = value;
        }
        else
        {
          m_Type = ntype;
          m_CustomTypeName = "";
        }
      }
    }

    public void ParseSignature(string sig)
    {
      sig = ParserUtil.StripWhiteSpace(sig);
      // Any "()" anywhere in the signature marks an array, and every occurrence is removed. For
      // example, the return part " As Double()" becomes "As Double"; runs of spaces are kept as one.
      if(sig.Contains("()"))
      {
        sig = sig.Replace("()", "");
        IsArray = true;
      }
      else
        IsArray = false;

      // StripWhiteSpace keeps single spaces, so "as " matches the keyword before the type name.
      sig = ParserUtil.ReplaceIgnoreCase(sig, "as ", "");
      
      m_Type = ParseTypeName(sig);
      // The custom name is whatever text remains after stripping, e.g. "As Point3d()" leaves
      // "Point3d" with IsArray true.
      m_CustomTypeName = (m_Type == VariantType.UserDefinedType) ? sig : "";
    }

    protected static VariantType ParseTypeName(string type)
    {
      // Matching is case-insensitive on the trimmed text, and several aliases share one type:
      // "FLOAT" gives Double, "SBYTE" gives Byte and "VARIANT" gives Object.
      type = type.ToUpperInvariant().Trim();
      if (type != null)
      {
        switch (type)
        {
          case "NULL":
          case "NOTHING": return VariantType.Null;
          case "BOOLEAN":
          case "BOOL": return VariantType.Boolean;
          case "BYTE":
          case "SBYTE": return VariantType.Byte;
          case "SHORT":
          case "INT16": return VariantType.Short;
          case "INTEGER":
          case "INT32":
          case "INT": return VariantType.Integer;
          case "LONG":
          case "INT64": return VariantType.Long;
          case "DOUBLE":
          case "FLOAT": return VariantType.Double;
          case "SINGLE": return VariantType.Single;
          case "DATE":
          case "TIME":
          case "DATETIME": return VariantType.Date;
          case "STRING":
          case "CHAR": return VariantType.String;
          case "ARRAY": return VariantType.Array;
          case "OBJECT":
          case "OBJ":
          case "COMOBJECT":
          case "VARIANT":
          case "DATAOBJECT": return VariantType.Object;
          case "EMPTY": return VariantType.Empty;
          case "ERR":
          case "ERROR": return VariantType.Error;
        }
      }
      // Any unrecognized name reports UserDefinedType, which callers treat as a signal to keep the
      // text as a custom type name.
      return VariantType.UserDefinedType;
    }

    [Description("True if parameter is an array")]
    [Category("Signature")]
    [RefreshProperties(RefreshProperties.All)]
    public bool IsArray
    {
      get { return m_Array; }
      set { m_Array = value; }
    }
  }
}
