using System;

using System.Windows.Forms;
using System.ComponentModel;

namespace Syntax.Snippets {
	/// <summary>
	/// Generic snippet interface
	/// </summary>
	internal interface IRhinoSnippet {
		/// <summary>
		/// Return the name of the current snippet
		/// </summary>
		String Name { get; }

		/// <summary>
		/// Return the description of the snippet
		/// </summary>
		String Description { get; }

		/// <summary>
		/// The category of the current snippet
		/// </summary>
		String Category { get; }

		/// <summary>
		/// organization or the solution of the current snippet
		/// </summary>
		String Organization { get; }

		/// <summary>
		/// If the SnippetSource is valid, then returns true
		/// otherwise returns false
		/// </summary>
		bool IsValidSnippet { get; }

		/// <summary>
		/// StringStreamObject containing the input to the snippet
		/// </summary>
		StringStream SnippetSource { get; }

		/// <summary>
		/// Returns the snippet of code
		/// </summary>
		String[] GetSnippet();

		/// <summary>
		/// Opens the snippet to see if it can be refactored.
		/// </summary>
		bool RefactorSnippetSource();

		/// <summary>
		/// Returns a snippet which can be refactored from the frontend
		/// </summary>
		BaseSnippetControl SnippetFrontend();
		/// <summary>
		/// Event returning notification of source being modified.
		/// </summary>
		event EventHandler SnippetSourceChanged;

		/// <summary>
		/// Function to relay snippet code that is changed.
		/// </summary>
		void OnSnippetSourceChanged();
	}
}
