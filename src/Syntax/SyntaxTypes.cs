using System;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using Microsoft.VisualBasic;
using QWhale.Syntax.Parsers;

namespace Syntax
{
	/// <summary>
	/// Represents a VBScript function/procedure/method.
	/// </summary>
	internal class SyntaxMember : ActiveTreeItem, IXMLCapableData
	{
		#region Protected Variables
		protected string m_Name;
		protected SyntaxCategory m_Category;
		protected SyntaxReturnValue m_Return;
		protected List<SyntaxParameter> m_Params = new List<SyntaxParameter>();
		#endregion

		#region Constructor
		public SyntaxMember(SyntaxCategory nCategory)
		{
			// This goes through the property setter, which replaces null with a new
			// SyntaxReturnValue, so m_Return is never null after construction.
			this.ReturnValue = null;
			m_Category = nCategory;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the name of this member.
		/// </summary>
		[Description("The name of this procedure")]
		[Category("Procedure signature")]
		[RefreshProperties(RefreshProperties.All)]
		public override string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}
		/// <summary>
		/// Gets a collection of parameters for this member.
		/// </summary>
		[Description("The parameters for this procedure")]
		[Category("Procedure signature")]
		[RefreshProperties(RefreshProperties.All)]
		public List<SyntaxParameter> Parameters
		{
			get { return m_Params; }
		}
		/// <summary>
		/// Gets or sets the return value options.
		/// </summary>
		[Description("The return value of this procedure")]
		[Category("Procedure signature")]
		[RefreshProperties(RefreshProperties.All)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public SyntaxReturnValue ReturnValue
		{
			get { return m_Return; }
			// Null is turned into a fresh instance, so callers of m_Return elsewhere need no null
			// check.
			set { m_Return = value ?? new SyntaxReturnValue(); }
		}
		#endregion

		#region Public Read-only Properties
		/// <summary>
		/// Gets the number of parameters contained in the signature.
		/// </summary>
		[Description("Number of parameters in the procedure signature")]
		[Category("Info")]
		public int ParameterCount
		{
			get { return m_Params.Count; }
		}
		/// <summary>
		/// Gets whether this member is a subroutine.
		/// </summary>
		[Description("True if this definition is considered a Subroutine in VBS")]
		[Category("Info")]
		public bool IsSubroutine
		{
			get
			{
				// Null and Empty both mean "no return value". Read and the Signature setter use
				// Null for that, and every other type is treated as a Function. This flag decides
				// between Sub and Function in the generated code and whether Write emits a
				// returnvalue node.
				if (m_Return.Type == VariantType.Null)
					return true;
				if (m_Return.Type == VariantType.Empty)
					return true;

				// All other types are considered Functions
				return false;
			}
		}

		[Browsable(false)]
		public SyntaxCategory Category { get { return m_Category; } }
		
		[Browsable(false)]
		public string ReturnTypeName
		{
			get
			{
				if (m_Return.IsArray)
					return m_Return.TypeName + "()";
				else
					return m_Return.TypeName;
			}
		}
		[Browsable(false)]
		public string SnippetSignature
		{
			get
			{
				string paramsString = "";
				foreach (SyntaxParameter pInfo in m_Params)
					paramsString += String.Format("«{0}», ", pInfo.ParameterVBSignature(true));
				// This trims the trailing ", " left by the loop. With no parameters, the result is
				// the empty string and the output is "Tree.Name()".
				paramsString = paramsString.TrimEnd(", ".ToCharArray());

				// Visual Basic for Rhino (and QWhale's VBS Editor) don't seem to have problems with parameter arrays...
				return string.Format("{0}.{1}({2})", Category.Tree.Name, Name, paramsString).Replace("[", "").Replace("]", "");
			}
		}
		/// <summary>
		/// Get the return value and signature structured as VBScript code
		/// </summary>
		[Browsable(false)]
		public string VBScriptSignature
		{
			get
			{
				string paramsString = "";
				foreach (SyntaxParameter pInfo in m_Params)
					paramsString += String.Format("{0}, ", pInfo.ParameterVBSignature(false));
				paramsString = paramsString.TrimEnd(", ".ToCharArray());

				// Visual Basic for Rhino (and QWhale's VBS Editor) don't seem to have problems with parameter arrays...
				return string.Format("{0}.{1}({2})", Category.Tree.Name, m_Name, paramsString);
			}
		}
		/// <summary>
		/// Gets or sets the member signature.
		/// </summary>
		[Description("String representation of procedure signature.")]
		[Category("Procedure signature")]
		[RefreshProperties(RefreshProperties.All)]
		public string Signature
		{
			get
			{
				string paramSignature = "";
				foreach (SyntaxParameter param in m_Params)
					paramSignature += String.Format("{0}, ", param.Signature);
				paramSignature = paramSignature.TrimEnd(", ".ToCharArray());

				if (!IsSubroutine)
					return string.Format("{0}({1}){2}", m_Name, paramSignature, m_Return.Signature);
				else
					return string.Format("{0}({1})", m_Name, paramSignature);
			}
			set
			{
				// Make sure optional parentheses start with a comma too...
				value = value.Replace("[,", ",[");

				string procedureName = ExtractProcedureNameFromSignature(value);
				string procedureParams = ExtractProcedureParametersFromSignature(value);
				string procedureReturnVal = ExtractProcedureReturnValueFromSignature(value);

				// Strip all whitespace from procedure name portion
				m_Name = ParserUtil.StripAllWhiteSpace(procedureName);
				// An empty name comes from a signature with no "(" or one that starts with "(",
				// since the extractors then return "". The name falls back to "undefined" so the
				// member is never left nameless.
				if (m_Name.Length == 0) m_Name = "undefined";

				// Enumerate the procedure parameters
				m_Params.Clear();
				// An empty parameter text leaves the member with no parameters.
				if (procedureParams.Length > 0)
				{
					// Each comma-separated piece is parsed independently by
					// SyntaxParameter.Signature. RemoveEmptyEntries drops the empty pieces left by
					// doubled or trailing commas.
					string[] paramsList = procedureParams.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
					foreach (string param in paramsList)
					{
						SyntaxParameter Param = new SyntaxParameter();
						Param.Signature = param;
						m_Params.Add(Param);
					}
				}

				// If no return parameter, update the return value...
				if (procedureReturnVal.Trim().Length == 0)
				{
					m_Return.Type = VariantType.Null;
					m_Return.TypeName = "";
					m_Return.IsArray = false;
					return;
				}

				// Remainder is the return value...
				m_Return.ParseSignature(procedureReturnVal);
			}
		}
		#endregion

		public string VBDotNETMethodCode()
		{
			return VBDotNETMethodCode(false);
		}
		/// <summary>
		/// Get the Visual Basic.NET code representation of this syntax definition.
		/// </summary>
		///<param name="DeclarationOnly">Code contained in method bodies will be omitted if set to True</param>
		[Browsable(false)]
		public string VBDotNETMethodCode(bool DeclarationOnly)
		{
			// Parameters...
			string sParams = "";
			foreach (SyntaxParameter pInfo in m_Params)
				sParams += string.Format("{0}, ", pInfo.ParameterVBDotNETSyntax);
			sParams = sParams.TrimEnd(", ".ToCharArray());

			string sMethodName = m_Name;
			// A method name that is a VB.NET keyword is escaped as [Name] so the generated
			// declaration still compiles.
			if (ParserUtil.IsDotNETKeyword(sMethodName))
				sMethodName = string.Format("[{0}]", sMethodName);

			string sMethodSig =
				IsSubroutine
				? string.Format("Public Sub {0}({1})", sMethodName, sParams)
				: string.Format("Public Function {0}({1}){2}", sMethodName, sParams, m_Return.Signature);

			if (DeclarationOnly)
				return sMethodSig;

			// The body only shows a message box naming the method. Functions return Nothing so
			// every code path yields a value.
			sMethodSig += "\n\tMsgBox(\"You should never see this message.\", _";
			sMethodSig += "\n\tMsgBoxStyle.OkOnly Or MsgBoxStyle.Exclamation, \"" + m_Name + "\")";
			if (IsSubroutine)
				sMethodSig += "\nEnd Sub";
			else
				sMethodSig += "\n\tReturn Nothing\nEnd Function";

			return sMethodSig;
		}

		#region Helper methods
		protected string ExtractProcedureNameFromSignature(string signature)
		{
			int parenthesisStart = signature.IndexOf("(");
			if (parenthesisStart < 1) return "";
			return signature.Substring(0, parenthesisStart);
		}
		protected string ExtractProcedureParametersFromSignature(string signature)
		{
			int parenthesisStart = signature.IndexOf("(");
			if (parenthesisStart < 1) return "";
			// Some procedures may contain parentheses inside their parameter signature...
			int parenthesisEnd = ParserUtil.FindMatchingBracket(signature, parenthesisStart);
			if (parenthesisEnd < 0) return "";
			// "()" with nothing inside yields an empty parameter string.
			if (parenthesisEnd == (parenthesisStart + 1)) return "";
			return signature.Substring(parenthesisStart + 1, parenthesisEnd - parenthesisStart - 1);
		}
		protected string ExtractProcedureReturnValueFromSignature(string signature)
		{
			int parenthesisStart = signature.IndexOf("(");
			if (parenthesisStart < 1) return "";
			// Some procedures may contain parentheses inside their parameter signature...
			int parenthesisEnd = ParserUtil.FindMatchingBracket(signature, parenthesisStart);
			if (parenthesisEnd < 0) return "";
			// Everything after the matching ")" is the return part. It is empty for a Sub.
			return signature.Substring(parenthesisEnd + 1);
		}
		#endregion

		#region Implementation of IGhostClassOffspring
		/// <summary>
		/// Appends all outstanding types that couldn't be resolved by the C# string parser.
		/// </summary>
		/// <param name="iGhostCollection"></param>
		public void AppendGhostClasses(List<string> iGhostCollection)
		{
			m_Return.AppendGhostClass(iGhostCollection);
			foreach (SyntaxParameter param in m_Params)
				param.AppendGhostClass(iGhostCollection);
		}
		#endregion

		#region Overriden Implementation
		/// <summary>
		/// Create a treenode that represents this procedure declaration.
		/// </summary>
		/// <returns></returns>
		protected override TreeNode CreateTreeViewNode()
		{
			TreeNode tNode = new TreeNode(Name, 3, 3);
			tNode.Tag = this;
			return tNode;
		}

		public override bool AppendToList(List<string> iList)
		{
			iList.Add(Name);
			return true;
		}
		#endregion

		#region Public Overrides
		[Description("Example of snippet code")]
		[Category("Info")]
		public override string VBSSource
		{ get { return this.SnippetSignature; } }

		[Description("Example of tooltip description")]
		[Category("Info")]
		public override string ToolTipDescription
		{ get { return this.VBScriptSignature; } }

		public override bool DisplayHelp()
		{
			if (Category == null)
				return false;
			if (Category.Tree == null)
				return false;
			// The tree name is compared case-insensitively. Only the tree named RHINO uses the
			// built-in help. Other trees need a help file path, and help is reported as
			// unavailable when that path is null.
			if (Category.Tree.Name.ToUpperInvariant() == "RHINO")
        AttemptLaunchRhinoScriptHelp(Name);
			else
			{
        string sourceFile = Category.Tree.ParseHelpFilePath();
        if (sourceFile == null)
          return false;
				AttemptLaunchCustomHelp(sourceFile, Name);
			}
			return true;
		}
		#endregion

		#region Implementation of IXMLCapableData
		/// <summary>
		/// Extract data from the given XML node.
		/// </summary>
		/// <param name="xNode"></param>
		/// <param name="Log"></param>
		/// <returns></returns>
		public bool Read(XmlNode xNode, XMLLog Log)
		{
			// Name
			XmlNode nameNode = XML_Util.GetNode(xNode, "name", Log);
			if (nameNode == null)
				return false;
			string procName = nameNode.InnerText;
			if (String.IsNullOrEmpty(procName))
			{
				Log.AddEntry("ScriptSyntaxMember", "Name data is invalid", XMLLogEntryType.Error);
				return false;
			}

			// Return value
			m_Name = procName;
			// The return value is reset to Null before reading, so a definition without a
			// returnvalue node loads as a subroutine. This mirrors Write, which skips that node
			// for subroutines.
			m_Return = new SyntaxReturnValue();
			m_Return.Type = VariantType.Null;
			XmlNode returnNode = XML_Util.GetNode(xNode, "returnvalue");
			if (returnNode != null)
			{
				// Our data may contain a node of no type definitions from native scripts...
				SyntaxReturnValue returnValue = new SyntaxReturnValue();
				// A failing return value aborts the whole read. The name has already been assigned
				// by then.
				if (!returnValue.Read(returnNode, Log))
					return false;
				this.ReturnValue = returnValue;
			}

			// Read parameters
			XmlNodeList parameterNodes = xNode.SelectNodes("parameter");
			if (parameterNodes != null)
			{
				foreach (XmlNode pNode in parameterNodes)
				{
					SyntaxParameter Param = new SyntaxParameter();
					if (Param.Read(pNode, Log))
						m_Params.Add(Param);
					else
						return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Append the data descriptor to the given node.
		/// </summary>
		/// <param name="xNode"></param>
		/// <param name="Log"></param>
		/// <returns></returns>
		public bool Write(XmlNode xNode, XMLLog Log)
		{
			// Name
			if (XML_Util.AppendNode(xNode, "name", m_Name, Log) == null)
				return false;

			// Return value
			if (!IsSubroutine)
			{
				// The returnvalue node is written only for functions. A Sub round-trips through
				// Read as type Null.
				XmlElement rValueNode = XML_Util.AppendNode(xNode, "returnvalue", null, Log);
				if (rValueNode == null)
					return false;
				if (!m_Return.Write(rValueNode, Log))
					return false;
			}

			// Params
			foreach (SyntaxParameter pVar in m_Params)
			{
				XmlElement pNode = XML_Util.AppendNode(xNode, "parameter");
				if (!pVar.Write(pNode, Log))
					return false;
			}
			return true;
		}
		#endregion

		public void RegisterWithPropertyGrid(PropertyGrid grid)
		{
			grid.SelectedObject = this;
		}
	}

	/// <summary>
	/// Extends QWhaleEngine.Syntax.COM_Variable with more options.
	/// </summary>
	internal class SyntaxParameter : COM_Variable, IXMLCapableData
	{
		private string m_Name = "param";
		private string m_DefaultValue = null;
		private bool m_IsByReference = false;
		private bool m_Optional = false;

		#region Public Properties
		/// <summary>
		/// Gets or sets whether this parameter is considered optional.
		/// </summary>
		[Description("True if parameter is considered optional")]
		[Category("Signature")]
		[RefreshProperties(RefreshProperties.All)]
		public bool IsOptional
		{
			get { return m_Optional; }
			set { m_Optional = value; }
		}
		/// <summary>
		/// Gets or sets whether this parameter is passed by reference or by value.
		/// </summary>
		[Description("True if parameter is passed by reference")]
		[Category("Signature")]
		[RefreshProperties(RefreshProperties.All)]
		public bool IsByReference
		{
			get { return m_IsByReference; }
			set { m_IsByReference = value; }
		}
		/// <summary>
		/// Gets or sets the name of this parameter.
		/// </summary>
		[Description("Parameter name")]
		[Category("Signature")]
		[RefreshProperties(RefreshProperties.All)]
		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}
		/// <summary>
		/// In some cases we may be missing the default value for optional parameters. 
		/// This property will provide a default for those cases, the user enters an 
		/// empty string, or the entered default matches that of the parameter type.
		/// </summary>
		[Description("Represents the default value for optional parameters")]
		[Category("Signature")]
		[RefreshProperties(RefreshProperties.All)]
		public string DefaultParameterValue
		{
			get
			{
				string defaultValue = null;
				// Arrays always default to Nothing, whatever was stored.
				if (IsArray)
					return "Nothing";

				switch (m_Type)
				{
					case VariantType.Boolean: defaultValue = "False"; break;
					case VariantType.Byte:
					case VariantType.Short:
					case VariantType.Integer:
					case VariantType.Long: defaultValue = "0"; break;
					case VariantType.Single:
					case VariantType.Double:
					case VariantType.Currency:
					case VariantType.Decimal: defaultValue = "0.0"; break;
					case VariantType.Char:
					case VariantType.String: defaultValue = "\"\""; break;
					default: defaultValue = "Nothing"; break;
				}

				if (m_DefaultValue == null)
					return defaultValue;
				// A stored default equal to the type's own default (compared case-insensitively)
				// is dropped. From then on the type default is reported, so "false" on a Boolean
				// comes back as "False".
				if (m_DefaultValue.Equals(defaultValue, StringComparison.InvariantCultureIgnoreCase))
				{
					this.m_DefaultValue = null;
					return defaultValue;
				}
				return m_DefaultValue;
			}
			set
			{
				m_DefaultValue = value;
				// An empty string clears the custom default but leaves IsOptional unchanged. Any
				// other value also marks the parameter optional.
				if (value.Length == 0)
				{
					m_DefaultValue = null;
					return;
				}
				m_Optional = true;
			}
		}
		#endregion

		public void AppendGhostClass(List<string> iGhostCollection)
		{
			// Only user-defined type names are collected, and each name is added once. The
			// parameter version uses TypeName and the return value version uses m_CustomTypeName.
			if (Type != VariantType.UserDefinedType)
				return;
			if (iGhostCollection.Contains(TypeName))
				return;
			iGhostCollection.Add(TypeName);
		}

		#region Read-only Properties
		/// <summary>
		/// Gets or sets the parameter signature. [XYZ] suggests that parameter is optional.
		/// </summary>
		[Browsable(false)]
		public string Signature
		{
			get
			{
				string refByString = "ByVal";
				if (IsByReference)
					refByString = "ByRef";
				string arrayString = "";
				if (IsArray)
					arrayString = "()";

				if (!IsOptional)
					return string.Format("{0} {1} As {2}{3}", refByString, Name, TypeName, arrayString);
				return string.Format("Optional {0} {1} As {2}{3} = {4}", refByString, Name, TypeName, arrayString, DefaultParameterValue);
			}
			set
            {
				string Signature = ParserUtil.StripWhiteSpace(value);
				// Optional is detected either by the keyword or by VB-style brackets such as
				// "[strName]". This must run before the brackets are stripped further down.
				this.IsOptional = Signature.ToUpperInvariant().Contains("OPTIONAL ") | Signature.Contains("[") | Signature.Contains("]");
				if (IsOptional)
				{
					Signature = ParserUtil.ReplaceIgnoreCase(Signature, "Optional ", "");
					Signature = ParserUtil.StripWhiteSpace(Signature);
					// The default value is cut off at "=" before the type is parsed. Otherwise "As
					// Integer = 0" would leave "Integer=0" as the type text. The default is only
					// captured for optional parameters.
					int equalsBegin = Signature.IndexOf("=");
					if (equalsBegin < 0)
						m_DefaultValue = null;
					else
					{
						m_DefaultValue = ParserUtil.StripAllWhiteSpace(Signature.Substring(equalsBegin + 1));
						Signature = Signature.Substring(0, equalsBegin);
					}
				}

				// Parameters surrounded by right brackets are visual basic optionals
				Signature = Signature.Replace("[", "");
				Signature = Signature.Replace("]", "");

				// ByRef is detected before the ByRef/ByVal keywords are removed. A parameter with
				// neither keyword counts as ByVal.
				IsByReference  = Signature.ToUpperInvariant().Contains("BYREF ");
				Signature = ParserUtil.ReplaceIgnoreCase(Signature, "ByRef ", "");
				Signature = ParserUtil.ReplaceIgnoreCase(Signature, "ByVal ", "");
				// A "()" anywhere marks the parameter as an array. It is removed so that the type
				// name parses cleanly.
				IsArray = Signature.Contains("()");
				Signature = Signature.Replace("()", "");

				// " as " is normalised to " AS " so that the split below works whatever its case.
				// Exactly one name part and one type part are required. Anything else falls
				// through to guessing from the name.
				Signature = ParserUtil.ReplaceIgnoreCase(Signature, " as ", " AS ");
				string[] signatureParts = Signature.Split(new string[1]{ " AS " }, StringSplitOptions.RemoveEmptyEntries);
				if (signatureParts.Length == 2)
				{
					m_Name = signatureParts[0].Trim();
					m_Type = ParseTypeName(signatureParts[1]);
					// The type name text is kept only for user-defined types. For built-in types,
					// TypeName is left unchanged here.
					if (m_Type == VariantType.UserDefinedType)
						TypeName = signatureParts[1].Trim();
				}
				else
				{
					// We didn't receive an "As" string, typically true when bringing in Rhino cs syntax...
					Signature = ParserUtil.StripAllWhiteSpace(Signature);
					this.m_Name = Signature;
					// Without an "As" clause, the type starts as Null and is guessed from the
					// Hungarian-style name prefix. For example, "dblRadius" becomes Double, and a
					// name matching no prefix stays Null.
					Type = VariantType.Null; this.TypeName = null;

					// Do some guessing as to the type of parameter input based on names...
					if (Signature.ToLowerInvariant().StartsWith("dbl"))
						Type = VariantType.Double;
					if (Signature.ToLowerInvariant().StartsWith("int"))
						Type = VariantType.Integer;
					if (Signature.ToLowerInvariant().StartsWith("lng"))
						Type = VariantType.Long;
					if (Signature.ToLowerInvariant().StartsWith("bln"))
						Type = VariantType.Boolean;
					if (Signature.ToLowerInvariant().StartsWith("str"))
					{
						// Names starting with "str" that mention object, curve or surface map to
						// RhObject. Those mentioning a view map to RhView, and those mentioning a
						// layer map to RhLayer. Any other "str" name is a String.
						if (Signature.ToLowerInvariant().Contains("object") | Signature.ToLowerInvariant().Contains("curve") | Signature.ToLowerInvariant().Contains("surface"))
						{ Type = VariantType.UserDefinedType; m_CustomTypeName = "RhObject"; }
						else if (Signature.ToLowerInvariant().Contains("view"))
						{ Type = VariantType.UserDefinedType; m_CustomTypeName = "RhView"; }
						else if (Signature.ToLowerInvariant().Contains("layer"))
						{ Type = VariantType.UserDefinedType; m_CustomTypeName = "RhLayer"; }
						else
							m_Type = VariantType.String;
					}
					if (Signature.ToLowerInvariant().StartsWith("arr"))
					{
						// "points" is tested before "point", because every plural name would also
						// match the singular test and lose its array flag. "Pts" is matched
						// case-sensitively.
						if (Signature.ToLowerInvariant().Contains("points") || Signature.Contains("Pts"))
						{ Type = VariantType.UserDefinedType; m_CustomTypeName = "RhPoint"; IsArray = true; return; }
						// The "pt" test also matches many names containing those letters, so it
						// runs only after the plural point check.
						if (Signature.ToLowerInvariant().Contains("point") || Signature.ToLowerInvariant().Contains("pt") || Signature.ToLowerInvariant().Contains("origin"))
						{ Type = VariantType.UserDefinedType; m_CustomTypeName = "RhPoint"; IsArray = false; return; }
						if (Signature.ToLowerInvariant().Contains("plane"))
						{ Type = VariantType.UserDefinedType; m_CustomTypeName = "RhPlane"; IsArray = false; return; }
						if (Signature.ToLowerInvariant().Contains("parameter"))
						{ Type = VariantType.Double; IsArray = true; return; }
						if (Signature.ToLowerInvariant().Contains("vector") || Signature.ToLowerInvariant().Contains("direction"))
						{ Type = VariantType.UserDefinedType; m_CustomTypeName = "RhVector"; IsArray = false; return; }
						if (Signature.ToLowerInvariant().Contains("xform") || Signature.ToLowerInvariant().Contains("transform"))
						{ Type = VariantType.UserDefinedType; m_CustomTypeName = "RhXForm"; IsArray = false; return; }
						if (Signature.ToLowerInvariant().Contains("object") || Signature.ToLowerInvariant().Contains("curves") || Signature.ToLowerInvariant().Contains("surfaces"))
						{ Type = VariantType.UserDefinedType; m_CustomTypeName = "RhObject"; IsArray = true; return; }
						// An "arr" name matching none of the keywords becomes the generic Array
						// type, not an array of some element type.
						this.Type = VariantType.Array;
						this.IsArray = false;
					}
				}
            }
		}
		/// <summary>
		/// Gets the same signature as the Signature property but with all VB specific language support removed.
		/// </summary>
		[Browsable(false)]
		public string ParameterCHMSignature
		{
			get
			{
				string arrBracket = "";
				if (IsArray)
					arrBracket = "()";
				// The help-file form shows optional parameters in square brackets and has no
				// ByVal/ByRef or default.
				if (m_Optional)
					return string.Format("[{0} As {1}{2}]", m_Name, TypeName, arrBracket);
				return string.Format("{0} As {1}{2}", m_Name, TypeName, arrBracket);
			}
		}
		/// <summary>
		/// Gets the VB signature.
		/// </summary>
		[Browsable(false)]
		public string ParameterVBSignature(bool stripArrayBrackets)
		{
			string arrBracket = "";
			if (IsArray)
				arrBracket = "()";
			if (stripArrayBrackets)
				arrBracket = "";
			if (m_Optional)
				return string.Format("[{0}{1}]", m_Name, arrBracket);
			return string.Format("{0}{1}", m_Name, arrBracket);
		}

		/// <summary>
		/// Gets the VB.NET syntax representation of this parameter.
		/// </summary>
		[Browsable(false)]
		public string ParameterVBDotNETSyntax
		{
			get
			{
				// The VB.NET form always uses ByVal, even for ByRef parameters. Optional
				// parameters get their default, or the type's default when none is stored.
				string sSyntaxString = IsOptional ? "Optional ByVal " : "ByVal ";
				string arrayString = "";
				if (IsArray)
					arrayString = "()";

				sSyntaxString += string.Format("{0} As {1}{2}", m_Name, TypeName, arrayString);
				if (IsOptional)
					sSyntaxString += string.Format(" = {0}", DefaultParameterValue);
				return sSyntaxString;
			}
		}
		#endregion

		#region Implementation of IXMLCapableData
		/// <summary>
		/// Attempts to extract relevant data from the given node.
		/// </summary>
		/// <param name="xNode"></param>
		/// <param name="Log"></param>
		/// <returns></returns>
		public bool Read(XmlNode xNode, XMLLog Log)
		{
			XmlNode nameNode = XML_Util.GetNode(xNode, "name", Log);
			if (nameNode == null)
				return false;
			string parmName = nameNode.InnerText;
			if (String.IsNullOrEmpty(parmName))
			{
				Log.AddEntry("LocalNode", "{" + xNode.InnerXml + "}", XMLLogEntryType.Error);
				Log.AddEntry("ParentNode", "{" + xNode.ParentNode.InnerXml + "}", XMLLogEntryType.Error);
				Log.AddEntry("ScriptSyntaxParameter", "Name data is invalid", XMLLogEntryType.Error);
				return false;
			}

			m_Name = parmName;
			XmlNode typeNode = XML_Util.GetNode(xNode, "type", Log);
			if (typeNode == null)
			{
				Log.AddEntry("ScriptSyntaxParameter", "Type data is invalid", XMLLogEntryType.Error);
				return false;
			}

			// Enum.Parse throws on a type name that is not a VariantType member, so a bad type
			// aborts the whole load with an exception rather than returning false.
			m_Type = (VariantType)Enum.Parse(typeof(VariantType), typeNode.InnerText);

			XmlNode typeNameNode = XML_Util.GetNode(xNode, "typename");
			if (typeNameNode != null)
				TypeName = typeNameNode.InnerText;

			// Only the presence of the optional, array and byref attributes matters. Their values
			// are ignored, and Write always stores "yes".
			if (xNode.Attributes["optional"] == null)
				m_Optional = false;
			else
			{
				// Some Optionals exist with no provided return type...
				m_Optional = true;
				// An optional parameter without a default node falls back to the type default
				// through DefaultParameterValue.
				XmlNode defaultNode = XML_Util.GetNode(xNode, "default");
				if (defaultNode != null)
					m_DefaultValue = defaultNode.InnerText;
				else
					m_DefaultValue = null;
			}
			if (xNode.Attributes["array"] == null)
				IsArray = false;
			else
				IsArray = true;
			if (xNode.Attributes["byref"] == null)
				IsByReference = false;
			else
				IsByReference = true;

			return true;
		}
		/// <summary>
		/// Appends relevant data to the given node.
		/// </summary>
		/// <param name="xNode"></param>
		/// <param name="Log"></param>
		/// <returns></returns>
		public bool Write(XmlNode xNode, XMLLog Log)
		{
			if (IsArray)
			{
				XmlAttribute xAttr = xNode.OwnerDocument.CreateAttribute("array");
				xAttr.Value = "yes";
				xNode.Attributes.Append(xAttr);
			}
			if (IsOptional)
			{
				XmlAttribute xAttr = xNode.OwnerDocument.CreateAttribute("optional");
				xAttr.Value = "yes";
				xNode.Attributes.Append(xAttr);
				// The default written is the effective one, so a missing custom default is saved
				// as the type's default.
				if (XML_Util.AppendNode(xNode, "default", DefaultParameterValue, Log) == null)
					return false;
			}
			if (IsByReference)
			{
				XmlAttribute xAttr = xNode.OwnerDocument.CreateAttribute("byref");
				xAttr.Value = "yes";
				xNode.Attributes.Append(xAttr);
			}
			if (XML_Util.AppendNode(xNode, "name", m_Name, Log) == null)
				return false;
			if (XML_Util.AppendNode(xNode, "type", m_Type.ToString(), Log) == null)
				return false;
			// A null TypeName means no typename node is written, and Read leaves TypeName
			// unchanged when that node is absent.
			if (TypeName != null)
				if (XML_Util.AppendNode(xNode, "typename", TypeName, Log) == null)
					return false;

			return true;
		}
		#endregion

		public void RegisterWithPropertyGrid(PropertyGrid grid)
		{
			grid.SelectedObject = this;
		}
	}

	/// <summary>
	/// Extends a RhinoScript return value to add additional XML support.
	/// </summary>
	internal class SyntaxReturnValue : COM_Variable, IXMLCapableData
    {
		#region Implementation of IGhostClassOffspring
		/// <summary>
		/// Appends the UserDefinedType if it couldn't be resolved by the C# string parser.
		/// </summary>
		/// <param name="iGhostCollection"></param>
		public void AppendGhostClass(List<string> iGhostCollection)
		{
			if (Type != VariantType.UserDefinedType)
				return;
			string typeName = m_CustomTypeName;
			if (iGhostCollection.Contains(typeName))
				return;
			iGhostCollection.Add(typeName);
		}
		#endregion

		#region Read-only Properties
		/// <summary>
		/// Gets or sets the return value as a VB signature.
		/// </summary>
		[Browsable(false)]
		public string Signature
		{
			get
			{
				if (IsArray)
					return string.Format(" As {0}()", TypeName);
				return string.Format(" As {0}", TypeName);
			}
			set
			{
				// "As " is removed case-sensitively before all whitespace is stripped. For
				// example, " As Double()" gives "Double" with IsArray true.
				string tmpSignature = value.Replace("As ", "");
				tmpSignature = ParserUtil.StripAllWhiteSpace(tmpSignature);

				IsArray = tmpSignature.Contains("()");
				tmpSignature = tmpSignature.Replace("()", "");

				m_Type = ParseTypeName(tmpSignature);
				// TypeName is set only for user-defined types and is cleared to null for built-in
				// ones.
				TypeName = (
					m_Type == VariantType.UserDefinedType ? tmpSignature : null);
			}
		}
		#endregion

		#region Implementation of IXMLCapableData
		/// <summary>
		/// Reads data needed to restore this instance.
		/// </summary>
		/// <param name="xNode"></param>
		/// <param name="Log"></param>
		/// <returns></returns>
		public bool Read(XmlNode xNode, XMLLog Log)
        {
			// Type
			XmlNode typeNode = XML_Util.GetNode(xNode, "type", Log);
			if (typeNode == null)
			{
				Log.AddEntry("ScriptSyntaxParameter", "Type data is invalid", XMLLogEntryType.Error);
				return false;
			}

			m_Type = (VariantType)Enum.Parse(typeof(VariantType), typeNode.InnerText);
			// A missing typestring node leaves m_CustomTypeName unchanged. Write emits that node
			// only when a custom name exists.
			XmlNode typeString = XML_Util.GetNode(xNode, "typestring");
			if (typeString != null)
				m_CustomTypeName = typeString.InnerText;
			XmlAttribute arrayAttr = xNode.Attributes["array"];
			m_Array = arrayAttr != null;
            return true;
        }
		/// <summary>
		/// Adds relevant data to the given node.
		/// </summary>
		/// <param name="xNode"></param>
		/// <param name="Log"></param>
		/// <returns></returns>
		public bool Write(XmlNode xNode, XMLLog Log)
		{
			// Append Type
			if (IsArray)
			{
				XmlAttribute xAttr = xNode.OwnerDocument.CreateAttribute("array");
				xAttr.Value = "yes";
				xNode.Attributes.Append(xAttr);
			}
			if (XML_Util.AppendNode(xNode, "type", m_Type.ToString(), Log) == null)
				return false;
			if (m_CustomTypeName != null)
				if (XML_Util.AppendNode(xNode, "typestring", m_CustomTypeName, Log) == null)
					return false;
			return true;
		}
		#endregion

		public void RegisterWithPropertyGrid(PropertyGrid grid)
		{
			grid.SelectedObject = this;
		}
	}
}
