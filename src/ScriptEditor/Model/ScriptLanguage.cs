namespace ScriptEditor.Model
{
	/// <summary>
	/// Language of a script document
	/// </summary>
	internal enum ScriptLanguage
	{
		/// <summary>
		/// A script document is in one of these two languages.
		/// </summary>
		RhinoScript,
		IronPython
	}
}
